using UnityEngine;
using Xunit;

public class NetworkTests
{
    const string SelfInfo = "12410004 u64 1 u64 42 str Hero1 u8 1 u16 30 u32 1000 u32 50 u64 0 u64 0 u64 0 u16 1 u8 0 u8 0 u8 0 u8 0 u8 0 u8 0 u32 0 u32 0 u16 300 str \"\" u16 2566 u8 0 u8 0 u8 0 u8 3 u16 1 u32 0";

    [Fact]
    public void AMessageHandedToAddCmdIsParsedByItsGroupOnTheNextFrame()
    {
        GameRun.Start(1);
        Host.LoadLevel("Login");
        GlobalRef.s_ml.AddCmd(ReplyServer.Message(SelfInfo, 0));
        Assert.Equal(string.Empty, GlobalRef.s_ri.m_myBase.charname);

        Host.Frame();

        CharBase me = GlobalRef.s_ri.m_myBase;
        Assert.Equal("Hero1", me.charname);
        Assert.Equal(42UL, me.charid);
        Assert.Equal(1000U, me.gold);
        Assert.Equal(30, me.stamina);
        Assert.False(me.bOpenNewbieGuide);
    }
}

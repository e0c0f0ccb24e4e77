/*
 * Tests Main's panels after login: the stamina countdown, the daily reward, the notices, buying
 * stamina and VIP, the ranking grid and the guide step. Tap sends a message to the Main root and,
 * when given a path, passes the object found at that full scene path. Most tests use the base
 * class's server; the countdown test starts its own server with a changed script and stops it
 * itself. Pushed messages change the UI only after a Host.Frame, while taps go through SendMessage
 * synchronously, so their local effects can be asserted at once.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainTests : ServerTest
{
    /// <summary>
    /// arg_ here is a full path resolved by Host.Find, not one relative to Main.
    /// </summary>
    static void Tap(string method_, string arg_ = null) { Host.Find("Main").SendMessage(method_, arg_ == null ? null : Host.Find(arg_)); }

    [Fact]
    public void TheCountdownFromTheLoginReplyReachingZeroAddsOneStamina()
    {
        // The login reply gives 2 s to the next stamina.
        ReplyServer server = new ReplyServer(0, System.IO.File.ReadAllText(System.IO.Path.Combine(GameRun.Root, "stubs", "GameServer", "default.txt")).Replace("u16 300 str", "u16 2 str"));
        server.Start();
        GameRun.LoginToMain(server);
        // The timer reads 00:01 before it runs out. At zero, stamina goes from 25 to 26 and the
        // renewal time is set to 300.
        Assert.True(GameRun.RunUntil(() => GameRun.Label("Main/m_objPower/lib_time") == "00:01"));
        Assert.True(GameRun.RunUntil(() => GameRun.Label("Main/m_objPower/lib_num") == "26/30"));
        Assert.Equal(300, GlobalRef.s_ri.m_renewStaminaTime);
        // This server is not m_server, so the test stops it here.
        server.Stop();
    }

    [Fact]
    public void TheDailyRewardReplyMarksTheDayTakenAndShowsItsReward()
    {
        GameRun.LoginToMain(m_server);
        GlobalRef.s_ri.m_myBase.dayCount += 7;   // a week later: the same slot
        Assert.True(GameRun.Active("Main/m_dailyLoginRewardObj/obj_day2/spr_chooseLight"));
        Assert.False(GameRun.Active("Main/m_rewardAmi"));

        Tap("GetDailyRewardClick");
        Assert.True(GameRun.RunUntil(() => GameRun.Active("Main/m_rewardAmi")));
        // Exactly one reward request must be sent, and its whole body is compared.
        Assert.Equal(new byte[] { 8, 0, 0x41, 0x12, 2, 0 }, GameRun.Sent(m_server, 0x12410008).Single());
        Assert.Equal("200", GameRun.Label("Main/m_rewardAmi/lbl_number"));
        Assert.True(GameRun.Active("Main/m_dailyLoginRewardObj/obj_day2/spr_choose"));
        Assert.False(GameRun.Active("Main/m_dailyLoginRewardObj/btn_Get"));
        // Gold rises from 1000 to 1200, matching the 200 shown.
        Assert.True(GameRun.RunUntil(() => GameRun.Label("Main/m_objGold") == "1200"));
    }

    [Fact]
    public void ClosingTheRewardShowsTheNoticesOnce()
    {
        GameRun.LoginToMain(m_server);
        // Closing the reward opens the first notice, closing that opens the second, and closing
        // the second clears m_bSysInfo.
        Tap("CloseDaliyReward");
        Assert.True(GameRun.Active("Main/m_sysInfo"));
        Tap("CloseSysInfo");
        Assert.True(GameRun.Active("Main/m_sysInfo1"));
        Tap("CloseSysInfo1");
        Assert.False(GameRun.Active("Main/m_sysInfo1"));
        Assert.False(GlobalRef.s_ri.m_bSysInfo);
    }

    [Fact]
    public void BuyingStaminaChecksDiamondsThenShowsEachReply()
    {
        GameRun.LoginToMain(m_server);
        // With 29 diamonds the confirm fails locally: the diamond tip shows and the box closes.
        // The later Single check on 0x12410507 shows this attempt sent nothing.
        Push("12410009 u32 29");
        Host.Frame();
        Tap("OnBuyPowerClick");
        Assert.True(GameRun.Active("Main/m_boxBuyPower/obj_OneDayBuyPower"));
        Tap("OnBoxSureClick");
        Assert.True(GameRun.Active("Main/m_main/BuyPowerTips/spr_diamondLack"));
        Assert.False(GameRun.Active("Main/m_boxBuyPower"));

        // With 500 diamonds the purchase is requested, and stamina reaching 30/30 comes from the
        // server's reply.
        Push("12410009 u32 500");
        Host.Frame();
        Tap("OnBuyPowerClick");
        Tap("OnBoxSureClick");
        Assert.True(GameRun.RunUntil(() => GameRun.Active("Main/m_main/BuyPowerTips/spr_PowerRecover")));
        Assert.Single(GameRun.Sent(m_server, 0x12410507));
        Assert.False(GameRun.Active("Main/m_boxBuyPower"));
        Assert.True(GameRun.RunUntil(() => GameRun.Label("Main/m_objPower/lib_num") == "30/30"));

        // The box is opened at 20 stamina, and the refusal pushed afterwards replaces it with
        // m_buyPowerMore.
        Push("12410005 u16 20 u16 300");
        Host.Frame();
        Tap("OnBuyPowerClick");
        Push("12410507 u8 1");
        Host.Frame();
        Host.Frame();
        Assert.True(GameRun.Active("Main/m_buyPowerMore"));
        Assert.False(GameRun.Active("Main/m_boxBuyPower/obj_OneDayBuyPower"));
    }

    [Fact]
    public void BuyingVipAndItsDailyGoldUpdateTheVipPanel()
    {
        GameRun.LoginToMain(m_server);
        Tap("VIPOnClick");
        Assert.Equal("40", GameRun.Label("Main/m_VIPObj/obj_before/lbl_maxPower"));
        // The buy button is passed as found under m_VIPObj, so the handler receives that exact
        // child.
        Host.Find("Main").SendMessage("VIPBuy", Host.Find("Main/m_VIPObj").transform.Find("obj_before/btn_buy_2").gameObject);
        Assert.True(GameRun.RunUntil(() => GameRun.Active("Main/m_VIPObj/obj_after")));
        Assert.Equal(new byte[] { 9, 5, 0x41, 0x12, 2, 0 }, GameRun.Sent(m_server, 0x12410509).Single());
        Assert.Equal("30", GameRun.Label("Main/m_VIPObj/obj_after/lbl_remainingDay"));
        Assert.Equal("200", GameRun.Label("Main/m_VIPObj/obj_after/lbl_money"));
        // Buying raises the stamina cap from 30 to 50 while current stamina stays 25.
        Assert.Equal("25/50", GameRun.Label("Main/m_objPower/lib_num"));
        Assert.True(GameRun.Active("Main/m_VIPObj/obj_after/btn_getMoney"));

        // Taking the daily gold hides the take button and shows the taken mark.
        Tap("ClickOnGetMoney");
        Assert.True(GameRun.RunUntil(() => GameRun.Active("Main/m_getMoneyTip")));
        Assert.False(GameRun.Active("Main/m_VIPObj/obj_after/btn_getMoney"));
        Assert.True(GameRun.Active("Main/m_VIPObj/obj_after/spr_haveGetMoney"));
    }

    [Fact]
    public void TheRankingListsItsRowsAndADemandReplyDisablesThatRow()
    {
        GameRun.LoginToMain(m_server);
        // The pushed row for id 7 joins the rows already held; the grid must then hold 7, 100, 42
        // and 101 in that child order, with row 101 ranked 4.
        Push("1241030A u8 0 u16 1 u64 7 str Late u32 0 u16 1 u32 9000 u8 0 u8 0 u8 1");
        Host.Frame();
        Host.Frame();
        const string grid = "Main/m_rankInfo/obj_valueGridePanel/obj_valueGrid/";
        Assert.Equal(new[] { "7", "100", "42", "101" }, Enumerable.Range(0, 4).Select(i => Host.Find(grid.TrimEnd('/')).transform.GetChild(i).name));
        Assert.Equal("Late", GameRun.Label(grid + "7/lib_RoleName"));
        Assert.Equal("4", GameRun.Label(grid + "101/lib_rankNum"));
        // Row 42 is the player's own, and its demand button starts disabled, while row 100's
        // starts enabled.
        Assert.False(Host.Find(grid + "42/DemanStamina").GetComponent<UIImageButton>().isEnabled);
        Assert.True(Host.Find(grid + "100/DemanStamina").GetComponent<UIImageButton>().isEnabled);

        // Demanding from row 101 sends that id at offset 4, disables only that row's button once
        // answered, and counts one demand.
        Tap("OnDemandStamina", grid + "101/DemanStamina");
        Assert.True(GameRun.RunUntil(() => !Host.Find(grid + "101/DemanStamina").GetComponent<UIImageButton>().isEnabled));
        Assert.Equal(101UL, BitConverter.ToUInt64(GameRun.Sent(m_server, 0x12410606).Single(), 4));
        Assert.True(Host.Find(grid + "100/DemanStamina").GetComponent<UIImageButton>().isEnabled);
        Assert.Equal(1, GlobalRef.s_ri.m_myBase.demandNum);

        // The own row's gift switch, off in the ranking, is turned on.
        Push("1241030A u8 0 u16 1 u64 42 str Hero1 u32 0 u16 1 u32 5000 u8 0 u8 0 u8 0");
        Host.Frame();
        Tap("OnPresentStamina", grid + "42/PresentStamina");
        Assert.True(GameRun.RunUntil(() => GameRun.Sent(m_server, 0x12410006).Length == 1));
        // Byte 4, right after the message id, must be 1: the switch goes out as on.
        Assert.Equal(1, GameRun.Sent(m_server, 0x12410006)[0][4]);
    }

    [Fact]
    public void AGuideStepChangeSendsItsRequest()
    {
        GameRun.LoginToMain(m_server);
        Tap("AgainNG");
        // AgainNG must send exactly one guide request, and its whole body is compared.
        Assert.True(GameRun.RunUntil(() => GameRun.Sent(m_server, 0x12410801).Length == 1));
        Assert.Equal(new byte[] { 1, 8, 0x41, 0x12, 1, 1 }, GameRun.Sent(m_server, 0x12410801)[0]);
    }
}

/*
 * Drives the Instance scene through Host and GameRun against a scripted reply server. Each test
 * logs in to Main and opens Instance with Main's ClickInstance, then checks labels, active
 * objects, static parser state or the requests the client sent. Messages injected with Push take
 * effect only after a Host.Frame. Tests set such state, along with config edits, before calling
 * OpenInstance.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The constructor's Replace swaps the default script's plain reply to 12410202 for one that adds a
/// u16 1002. string.Replace does nothing when the pattern is absent, so if the default script's
/// text changes, the refusal tests would see an accepted challenge.
/// </summary>
public class InstanceTests : ServerTest
{
    // The default replies, but a stage challenge is refused: too few diamonds (tip 1002).
    public InstanceTests() : base(System.IO.File.ReadAllText(System.IO.Path.Combine(GameRun.Root, "stubs", "GameServer", "default.txt")).Replace("reply 12410202 u8 0", "reply 12410202 u8 1 u16 1002")) { }

    /// <summary>
    /// arg_ is a path relative to the Instance root, resolved with transform.Find. A wrong path
    /// makes .gameObject throw rather than pass null.
    /// </summary>
    static void Tap(string method_, string arg_ = null)
    {
        GameObject instance = Host.Find("Instance");
        instance.SendMessage(method_, arg_ == null ? null : instance.transform.Find(arg_).gameObject);
    }

    /// <summary>Opens the Instance scene from Main and waits out the start button's two seconds.</summary>
    void OpenInstance()
    {
        Host.Find("Main").SendMessage("ClickInstance");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Instance"));
        // RunUntil with a condition that never holds just runs the given number of frames, here
        // 70, which covers the start button's delay.
        GameRun.RunUntil(() => false, 70);
    }

    [Fact]
    public void AScoredStageThatOpensAPassedGeneralStageAddsNoScore()
    {
        GameRun.LoginToMain(m_server);
        // The shared config singleton is edited before the scene opens, so stage 3's second unlock
        // id points at stage 5 while the general score count must stay 9.
        InstanceConfigManager.Instance().m_generalInstances[3].unlockId[1] = 5;
        OpenInstance();
        Assert.Equal(9, ParseInstance.s_generalScore.Count);
    }

    [Fact]
    public void AnInstanceInfoMessageGivesTheListItsScoresStarsAndLocks()
    {
        GameRun.LoginToMain(m_server);
        // Two pushed entries, each a u32 score followed by a u8. After one frame the last general
        // id is 2, so stage 3 shows as chosen and no entry 04 is created.
        Push("12410201 u16 2 u32 2500 u8 1 u32 800 u8 1 u16 0 u16 0 u16 0");
        Host.Frame();
        Assert.Equal(2, GlobalRef.s_ri.m_lastGeneralId);
        OpenInstance();

        Assert.Equal("2500", GameRun.Label("Instance/m_objGrid/01/obj_score/lbl_value"));
        Assert.True(GameRun.Active("Instance/m_objGrid/01/spr_star3"));
        Assert.Equal("800", GameRun.Label("Instance/m_objGrid/02/obj_score/lbl_value"));
        Assert.True(GameRun.Active("Instance/m_objGrid/02/spr_star1"));
        Assert.True(GameRun.Active("Instance/m_objGrid/03/spr_choosedBG"));
        Assert.Null(Host.Find("Instance/m_objGrid/04"));
        Assert.Equal(3, GlobalRef.s_ri.m_currClickInstanceId);
        Assert.True(GameRun.Active("Instance/m_difficultButton/spr_lock"));
    }

    [Fact]
    public void TwoPropsGoOutWithTheChallengeAndARefusalStaysOnInstanceWithItsTip()
    {
        GameRun.LoginToMain(m_server);
        OpenInstance();
        Tap("OnFightItemClick", "m_selectToolSurface/obj_item_10001/btn_item");
        Tap("OnFightItemClick", "m_selectToolSurface/obj_item_10003/btn_item");
        // Each selected prop changes the gold label, and it must read 700 before starting.
        Assert.True(GameRun.RunUntil(() => GameRun.Label("Instance/m_giveGold") == "700"));
        Tap("OnStartFightClick", "btn_start");
        Assert.True(GameRun.Active("MainLogic/m_loadingWait"));

        Assert.True(GameRun.RunUntil(() => GameRun.Active("Instance/m_objErrorMsg")));
        Assert.Equal("钻石不足", GameRun.Label("Instance/m_objErrorMsg/lbl_errorMsg"));
        byte[] challenge = GameRun.Sent(m_server, 0x12410202).Single();
        // The whole challenge body is compared byte for byte, so any change to prop order or
        // encoding fails here.
        Assert.Equal(new byte[] { 2, 2, 0x41, 0x12, 10, 0, 2, 0, 0x11, 0x27, 0x13, 0x27 }, challenge);
        // Sixty more frames after the refusal show the client stays on Instance with the loading
        // overlay off.
        GameRun.RunUntil(() => false, 60);
        Assert.Equal("Instance", Application.loadedLevelName);
        Assert.False(GameRun.Active("MainLogic/m_loadingWait"));
    }

    [Fact]
    public void TooLittleStaminaShowsTip1005AndSendsNothing()
    {
        GameRun.LoginToMain(m_server);
        // With stamina pushed as 4 the check fails on the client, so the tip is asserted with no
        // frame run, and no 12410202 request appears even after 30 frames.
        Push("12410005 u16 4 u16 300");
        OpenInstance();
        Tap("OnStartFightClick", "btn_start");
        Assert.True(GameRun.Active("Instance/m_objErrorMsg"));
        Assert.Equal("体力不足", GameRun.Label("Instance/m_objErrorMsg/lbl_errorMsg"));
        GameRun.RunUntil(() => false, 30);
        Assert.Empty(GameRun.Sent(m_server, 0x12410202));
    }
}

/*
 * Follows the king ranking from Main into Instance and Fight against the scripted reply server. A
 * pushed ranking fills Main's grid. LookUpAKing taps the watch button on the second row of the
 * server's own ranking, and the lookup request and reply load Instance with that player's levels
 * and scores. The tower list comes from a separate all-levels request sent when Instance's
 * difficulty button is tapped. The last test starts a fight against a looked-up player, pushes a
 * win and follows the result panel back to Instance.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class KingTests : ServerTest
{
    [Fact]
    public void AKingRankingListsItsRowsOnMain()
    {
        GameRun.LoginToMain(m_server);
        // One row with count 1: the assertions tie 40 to the value label and 5 to the rank label,
        // and no row 1 is created.
        Push("12410905 u16 1 u64 7 str Solo u16 3 u16 40 u32 5");
        Host.Find("Main").SendMessage("KingRankClick");
        Host.Frame();
        Host.Frame();
        const string row = "Main/m_rankInfo/obj_kingGridePanel/obj_kingGrid/0/";
        Assert.Equal("Solo", GameRun.Label(row + "lib_RoleName"));
        Assert.Equal("40", GameRun.Label(row + "lib_value"));
        Assert.Equal("5", GameRun.Label(row + "lib_rankNum"));
        Assert.True(GameRun.Active(row + "obj_watch"));
        Assert.Null(Host.Find("Main/m_rankInfo/obj_kingGridePanel/obj_kingGrid/1"));
    }

    /// <summary>From Main's king ranking, the second row's player looked up: Instance on that player's levels.</summary>
    void LookUpAKing()
    {
        GameRun.LoginToMain(m_server);
        Host.Find("Main").SendMessage("KingRankClick");
        // This ranking comes from the server's reply rather than a push, so the second row is
        // waited for instead of assumed.
        Assert.True(GameRun.RunUntil(() => Host.Find("Main/m_rankInfo/obj_kingGridePanel/obj_kingGrid/1/obj_watch") != null));
        Host.Find("Main").SendMessage("ClickKingWatch", Host.Find("Main/m_rankInfo/obj_kingGridePanel/obj_kingGrid/1/obj_watch"));
        // Both the scene load and row 03 of the overlord grid are waited for, so callers start
        // with a filled list.
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Instance" && Host.Find("Instance/m_overlordGrid/03") != null));
    }

    [Fact]
    public void LookingAKingUpOpensInstanceWithThatPlayersLevels()
    {
        LookUpAKing();
        // ToUInt64 at offset 4 reads the eight bytes after the four-byte message id, which must
        // hold the looked-up player's id.
        Assert.Equal(42UL, BitConverter.ToUInt64(GameRun.Sent(m_server, 0x12410901)[0], 4));
        Assert.Equal("Hero1", GlobalRef.s_ri.m_lookUpKingName);
        Assert.Equal("2600", GameRun.Label("Instance/m_overlordGrid/02/lbl_score"));
        Assert.True(GameRun.Active("Instance/m_overlordGrid/01/spr_choose"));
        Assert.Equal("2500", GameRun.Label("Instance/m_lblMyScoreObj"));
    }

    [Fact]
    public void AnAllLevelsReplyBuildsTheTowerList()
    {
        GameRun.LoginToMain(m_server);
        Host.Find("Main").SendMessage("ClickInstance");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Instance"));
        // Thirty frames let Instance settle before the difficulty button is tapped; that tap must
        // send exactly one 0x12410904 request.
        GameRun.RunUntil(() => false, 30);
        Host.Find("Instance").SendMessage("OnDiffirenceClick", Host.Find("Instance/m_difficultButton"));
        Assert.True(GameRun.RunUntil(() => Host.Find("Instance/m_overlordGrid/10") != null));
        Assert.Single(GameRun.Sent(m_server, 0x12410904));
        Assert.Equal("Friend2", GameRun.Label("Instance/m_overlordGrid/10/lbl_name"));
        Assert.False(Host.Find("Instance/m_overlordGrid/10/obj_challange").GetComponent<UIImageButton>().isEnabled);
        Assert.True(Host.Find("Instance/m_overlordGrid/09/obj_challange").GetComponent<UIImageButton>().isEnabled);
    }

    [Fact]
    public void AKingFightsResultForYourWinShowsTheWinPanelWithTheScore()
    {
        LookUpAKing();
        GameRun.RunUntil(() => false, 70);
        Host.Find("Instance").SendMessage("OnStartFightClick", Host.Find("Instance/btn_start"));
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Fight"));
        // Only the first six bytes of the fight request are compared, and the rest is not checked.
        Assert.Equal(new byte[] { 2, 9, 0x41, 0x12, 1, 0 }, GameRun.Sent(m_server, 0x12410902).Single().Take(6));
        Host.Frame();
        // The win result is pushed after Fight has run one frame, and two more frames let
        // KingResult(Clone) appear under MainPanel.
        Push("12410903 u8 1");
        Host.Frame();
        Host.Frame();
        Assert.Equal(GlobalRef.s_ri.m_currScore.ToString(), GameRun.Label("MainPanel/KingResult(Clone)/win/lbl_score"));
        Assert.Equal("Hero1", GameRun.Label("MainPanel/KingResult(Clone)/win/lbl_name"));
        Assert.False(ParseKing.s_isKingSelf);
        // KingResultSure on the Fight object is what returns the client to Instance.
        Host.Find("Fight").SendMessage("KingResultSure");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Instance"));
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests : ServerTest
{
    /// <summary>
    /// Looked up on every use, so it always reads the Fight scene of the game the current test
    /// started.
    /// </summary>
    static ChessPlate Board { get { return Host.Find("Fight").GetComponent<ChessPlate>(); } }

    /// <summary>
    /// Cells are named chess_x_y; TheDestroyColumnSkillClearsTheMovesColumn reads x back out of
    /// this name at index 1 after splitting on '_'.
    /// </summary>
    static GameObject Cell(int x_, int y_) { return Host.Find("Fight/obj_chess/chess_" + x_ + "_" + y_); }

    /// <summary>
    /// A null heroList_ keeps the heroes of the default reply script; each entry of props_ is a
    /// prop id that becomes part of an obj_item_&lt;id&gt; button path.
    /// </summary>
    void StartFight(string heroList_ = null, params string[] props_)
    {
        GameRun.LoginToMain(m_server);
        Challenge(heroList_, props_);
    }

    /// <summary>From Main: stage 9 and the props chosen on Instance and its challenge accepted, then the Fight scene.</summary>
    void Challenge(string heroList_, params string[] props_)
    {
        // Pushed while still on Main, so the list is handled in the frames before the stage is
        // chosen.
        if (heroList_ != null) Push(heroList_);
        Host.Find("Main").SendMessage("ClickInstance");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Instance"));
        // The condition never holds, so this is a fixed pause of 70 frames whose result is
        // ignored, letting the new scene run before its buttons are tapped.
        GameRun.RunUntil(() => false, 70);
        GameObject instance = Host.Find("Instance");
        instance.SendMessage("OnInstanceClick", Host.Find("Instance/m_objGrid/09"));
        // Props are tapped in the order given, each through its btn_item child.
        foreach (string prop in props_) instance.SendMessage("OnFightItemClick", Host.Find("Instance/m_selectToolSurface/obj_item_" + prop + "/btn_item"));
        instance.SendMessage("OnStartFightClick", instance.transform.Find("btn_start").gameObject);
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Fight"));
        // One more frame after the level name changes, as LoginToMain does for Main, before the
        // scene's objects are looked up.
        Host.Frame();
    }

    /// <summary>Waits for the board's hint and plays it: the two marked pieces tapped in turn.</summary>
    static GameObject[] PlayHint()
    {
        GameObject[] tips = null;
        // The hint is ready once exactly two active spr_tips markers exist under obj_chess; the
        // lambda assigns tips, so the last lookup is the one used below.
        Assert.True(GameRun.RunUntil(() => (tips = Host.Find("Fight/obj_chess").GetComponentsInChildrenNamed("spr_tips")).Length == 2));
        // Each marker sits under its cell, so its parent is the piece to tap.
        GameObject[] move = tips.Select(t => t.transform.parent.gameObject).ToArray();
        move[0].SendMessage("OnClick");
        move[1].SendMessage("OnClick");
        // The two tapped cells are returned so callers can check them after the clear.
        return move;
    }

    [Fact]
    public void AMoveThatMakesARunClearsItScoresAndRefills()
    {
        StartFight();
        // Zero because GameRun.Start puts the game's static state back to launch values for each
        // test.
        Assert.Equal(0u, GlobalRef.s_ri.m_currScore);
        GameObject[] move = PlayHint();
        // Right after the move, cleared cells are those whose data is not Valid, counted over all
        // 49.
        int cleared = Board.MChessesData.Cast<ChessData>().Count(d => !d.Valid);
        // A run is at least three cells, and 49 is the whole board.
        Assert.InRange(cleared, 3, 49);
        // At least one swapped cell is hidden, so the swap itself took part in the clear.
        Assert.Contains(move, m => !m.activeSelf);
        // The refill is done when the plate is steady and every cell is valid again.
        Assert.True(GameRun.RunUntil(() => Board.SteadyChessPlate() && Board.MChessesData.Cast<ChessData>().All(d => d.Valid)));
        Assert.True(GlobalRef.s_ri.m_currScore > 0);
        Assert.True(Host.Find("Fight/obj_chess").transform.GetChildren().All(c => c.gameObject.activeSelf));
    }

    [Fact]
    public void AMoveThatMakesNoRunIsUndone()
    {
        StartFight();
        // A fixed 10-frame pause before the board is read.
        GameRun.RunUntil(() => false, 10);
        ChessData[,] board = Board.MChessesData;
        // x stops at 5 because each candidate swaps (x, y) with (x + 1, y); y covers all seven
        // rows.
        for (int x = 0; x < 6; x++)
            for (int y = 0; y < 7; y++)
            {
                // Only pairs that MayRunAfterSwap rules out are tried, so the first such pair is
                // the one tapped.
                if (MayRunAfterSwap(board, x, y)) continue;
                // Types are taken before the taps, to compare once the swap has been undone.
                EChessType a = board[x, y].ChessType, b = board[x + 1, y].ChessType;
                Cell(x, y).SendMessage("OnClick");
                Cell(x + 1, y).SendMessage("OnClick");
                Assert.Equal(a, Board.MChessesData[x, y].ChessType);
                Assert.Equal(b, Board.MChessesData[x + 1, y].ChessType);
                // The sprite name is the type's number, so the shown piece is checked as well as
                // the data.
                Assert.Equal(((int)a).ToString(), Cell(x, y).GetComponent<UISprite>().spriteName);
                Assert.Equal(0u, GlobalRef.s_ri.m_currScore);
                // One pair is enough.
                return;
            }
        Assert.Fail("no move without a run on this board");
    }

    /// <summary>Whether swapping (x, y) with its right neighbour could line up three: at most one colour among them, or skulls.</summary>
    static bool MayRunAfterSwap(ChessData[,] board_, int x_, int y_)
    {
        // The check works on a copy of the types, so the live board is not changed.
        EChessType[,] t = new EChessType[7, 7];
        for (int x = 0; x < 7; x++) for (int y = 0; y < 7; y++) t[x, y] = board_[x, y].ChessType;
        (t[x_, y_], t[x_ + 1, y_]) = (t[x_ + 1, y_], t[x_, y_]);
        for (int x = 0; x < 7; x++)
            for (int y = 0; y < 7; y++)
                foreach ((int dx, int dy) in new[] { (1, 0), (0, 1) })
                {
                    // Triples that would leave the board are skipped: x = 5 with dx = 1 needs
                    // column 7, past the last index 6.
                    if (x + 2 * dx > 6 || y + 2 * dy > 6) continue;
                    EChessType[] three = { t[x, y], t[x + dx, y + dy], t[x + 2 * dx, y + 2 * dy] };
                    // CHESS_COMMON is left out as a wildcard, so RED, COMMON, RED gives one
                    // distinct colour and counts, and so do three commons (zero colours).
                    if (three.Where(c => c != EChessType.CHESS_COMMON).Distinct().Count() <= 1) return true;
                    // Any mix of red and gray skulls also counts as a line.
                    if (three.All(c => c == EChessType.CHESS_REDSKULL || c == EChessType.CHESS_GRAYSKULL)) return true;
                }
        return false;
    }

    [Fact]
    public void PropsPickedOnInstanceActWhenTheirButtonsAreTapped()
    {
        StartFight(null, "10001", "10002");
        // Stage 9 with the two props, at its cost of 8 stamina.
        Assert.Equal(new byte[] { 2, 2, 0x41, 0x12, 9, 0, 2, 0, 0x11, 0x27, 0x12, 0x27 }, GameRun.Sent(m_server, 0x12410202).Single());
        Assert.Equal(8, GlobalRef.s_ri.m_currentDeductPower);
        RoleInfo ri = GlobalRef.s_ri;
        // The trigger bomb clears at least a corner's four cells and scores them.
        Host.Find("Fight").SendMessage("BtnProp2");
        // The sum of all nine cleared-piece counters, so any mix of colours, coins, skulls and
        // wildcards can make up the four.
        Assert.True(ri.m_totalYellowNum + ri.m_totalGreenNum + ri.m_totalBlueNum + ri.m_totalRedNum + ri.m_totalPurpleNum + ri.m_totalCoinNum
            + ri.m_totalRedSkullNum + ri.m_totalGraySkullNum + ri.m_totalCommonNum >= 4);
        Assert.True(ri.m_currScore > 0);
        Assert.Equal("2", GameRun.Label("Fight/m_mainPanel/btn_prop2/lbl_propNum2"));
        // The hint finger shows a move at once.
        Assert.True(GameRun.RunUntil(() => Board.SteadyChessPlate()));
        Host.Find("Fight").SendMessage("BtnProp1");
        // Counted at once, with no frames run, so the markers must appear in the same call as the
        // tap.
        Assert.Equal(2, Host.Find("Fight/obj_chess").GetComponentsInChildrenNamed("spr_tips").Length);
        Assert.Equal("2", GameRun.Label("Fight/m_mainPanel/btn_prop1/lbl_propNum1"));
    }

    /// <summary>A board in five colours on which no run stands and no swap makes one.</summary>
    static ChessData[,] DeadBoard()
    {
        // The live board array is returned and written in place, so the scene sees the change.
        ChessData[,] board = Board.MChessesData;
        // Types run 1 to 5 by (x + 2y) % 5 + 1: row 0 reads 1, 2, 3, 4, 5, 1, 2. Side neighbours
        // differ by 1 and vertical ones by 2 (mod 5), so no two adjacent cells match.
        for (int x = 0; x < 7; x++) for (int y = 0; y < 7; y++) board[x, y].ChessType = (EChessType)((x + 2 * y) % 5 + 1);
        return board;
    }

    [Fact]
    public void ABoardWithNoMoveLeftIsDealtAgain()
    {
        StartFight();
        ChessData[,] board = DeadBoard();
        // Copied to a new array, since board is the live data that the check may change.
        EChessType[] dead = board.Cast<ChessData>().Select(d => d.ChessType).ToArray();
        // The check after a clear.
        Host.Find("Fight").SendMessage("CheckAllChess");
        // Any difference counts as a redeal.
        Assert.NotEqual(dead, board.Cast<ChessData>().Select(d => d.ChessType).ToArray());
        // The new board must also offer a hint that can be played.
        PlayHint();
    }

    [Fact]
    public void AWildcardScoresAsTheRunItIsJoinedTo()
    {
        StartFight();
        ChessData[,] board = DeadBoard();
        // Two runs: red at column 0 first, then blue, wildcard, blue at column 4.
        for (int y = 0; y < 3; y++) board[0, y].ChessType = EChessType.CHESS_RED;
        // Blue, wildcard, blue go down column 4 at rows 0 to 2.
        board[4, 0].ChessType = board[4, 2].ChessType = EChessType.CHESS_BLUE;
        board[4, 1].ChessType = EChessType.CHESS_COMMON;
        Host.Find("Fight").SendMessage("CheckAllChess");
        RoleInfo ri = GlobalRef.s_ri;
        // Blue is 3 and common 0, so the wildcard was counted as blue, the colour of its run.
        Assert.Equal((3, 3, 0), ((int)ri.m_totalRedNum, (int)ri.m_totalBlueNum, (int)ri.m_totalCommonNum));
    }

    [Fact]
    public void TheDestroyColumnSkillClearsTheMovesColumn()
    {
        // Hero 1 with its fourth skill (4, DESTROY_COL1) at level 90: a 100 % chance.
        StartFight("12410101 u8 0 u16 1 u16 1 u16 5 u16 4 u16 0 u16 0 u16 0 u16 90");
        GameObject[] move = PlayHint();
        // For one of the two swapped cells, every cell of its column is cleared.
        Assert.Contains(move, m => Enumerable.Range(0, 7).All(y => !Board.MChessesData[int.Parse(m.name.Split('_')[1]), y].Valid));
        // The skill's flag is back to false once it has fired.
        Assert.False(Board.BDestroyCol1);
    }

    [Fact]
    public void ARedSkullOddsSkillWhoseMaskHoldsRedRaisesRedAndLeavesTheSkullOdds()
    {
        // Logging in first loads the configs edited below.
        GameRun.LoginToMain(m_server);
        // Skill 8, whose mask is red (4), made a red skull odds skill; hero 1 holds it at level 1.
        SkillConf skill = SkillConfigManager.Instance().m_localSkillConf[8];
        skill.skillType = (byte)ESkillType.ADDREDSKULLPROBABILITY;
        // The entry is read, changed and stored back, so the change holds whether the list hands
        // out a copy or the shared object.
        SkillConfigManager.Instance().m_localSkillConf[8] = skill;
        // Stage 9's odds in the skill's units, which move them by hundreds.
        ushort[] odds = InstanceConfigManager.Instance().m_generalInstances[9].chessRandom;
        for (int i = 0; i < odds.Length; i++) odds[i] *= 1000;
        // Challenge is called directly because this test has already logged in.
        Challenge("12410101 u8 0 u16 1 u16 1 u16 5 u16 8 u16 0 u16 0 u16 0 u16 0 u16 0 u16 0 u16 0 u16 1");
        FightScore score = Host.Find("Fight").GetComponent<FightScore>();
        Assert.True(score.ChessRatioRed > 15000f);
        Assert.Equal(5000f, score.ChessRatioRedSkull);
    }

    [Fact]
    public void TheFightsEndSendsTheScoreAndCountersThenShowsSurpass()
    {
        StartFight();
        for (int i = 0; i < 5; i++)
        {
            // Five hinted moves, each clearing at least three cells.
            PlayHint();
            // Each move's first clear counts its combo from the start.
            Assert.StartsWith("0 / ", GameRun.Label("Fight/m_lblCombo"));
        }
        // Up to 5000 frames for exactly one result request.
        Assert.True(GameRun.RunUntil(() => GameRun.Sent(m_server, 0x12410203).Length == 1, 5000));
        byte[] result = GameRun.Sent(m_server, 0x12410203)[0];
        RoleInfo ri = GlobalRef.s_ri;
        // The score is a u32 at offset 5, and 14 u16 counters start at offset 9 and end at 9 + 2 ×
        // 14 = 37, the whole message.
        Assert.Equal(37, result.Length);
        Assert.Equal(ri.m_currScore, BitConverter.ToUInt32(result, 5));
        ushort[] counters = Enumerable.Range(0, 14).Select(i => BitConverter.ToUInt16(result, 9 + 2 * i)).ToArray();
        Assert.Equal(new ushort[] { ri.m_totalYellowNum, ri.m_totalGreenNum, ri.m_totalBlueNum, ri.m_totalRedNum, ri.m_totalPurpleNum, ri.m_totalCoinNum,
            ri.m_totalRedSkullNum, ri.m_totalGraySkullNum, ri.m_totalCommonNum, ri.m_totalTenComboNum, 4, 4, 4, 4 }, counters);
        // Five moves of three or more cells give at least 15 across the nine piece counters.
        Assert.True(counters.Take(9).Sum(c => c) >= 15);

        // The reply: the fight's score is the stage's best; total 9000 passes Friend1 (8000), who was
        // ahead: Surpass shows it, then back to Instance.
        uint score = ri.m_currScore;
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Surpass"));
        Host.Frame();
        Assert.Equal("Friend1", GameRun.Label("Surpass/m_mainPanel/m_aniPref(Clone)/obj_down/lbl_nameDown"));
        // Index 8 is checked for stage 9.
        Assert.Equal(score, ParseInstance.s_generalScore[8]);
        Host.Find("Surpass").SendMessage("BtnSure");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Instance"));
        // Achievement 2, finished with the result, pops up on Instance.
        Assert.True(GameRun.RunUntil(() => GameRun.Active("MainLogic/m_finishAchieve")));
        Assert.Equal("a2", GameRun.Label("MainLogic/m_finishAchieve/lbl_name"));
        Assert.True(GameRun.RunUntil(() => !GameRun.Active("MainLogic/m_finishAchieve")));
        Assert.Empty(GlobalRef.s_ri.m_fightingFinishAchieve);
    }

    [Fact]
    public void AResultThatPassesNoFriendGoesBackToInstance()
    {
        StartFight();
        // A result reply is pushed without any move being played.
        Push("12410203 u8 0 u8 0 u8 0 u32 700 u32 700 u16 0 u32 100 u64 6000");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Instance"));
        Assert.Equal(0, GlobalRef.s_ri.m_fightWinOrFailed);
        Assert.Equal(700u, GlobalRef.s_ri.m_currScore);
    }
}

static class Children
{
    /// <summary>
    /// Yields only the direct children, in index order, and lazily.
    /// </summary>
    public static IEnumerable<Transform> GetChildren(this Transform t_) { for (int i = 0; i < t_.childCount; i++) yield return t_.GetChild(i); }

    /// <summary>The active descendants with this name.</summary>
    public static GameObject[] GetComponentsInChildrenNamed(this GameObject go_, string name_)
    {
        List<GameObject> found = new List<GameObject>();
        foreach (Transform t in go_.transform.GetChildren())
        {
            if (t.name == name_ && t.gameObject.activeSelf) found.Add(t.gameObject);
            found.AddRange(t.gameObject.GetComponentsInChildrenNamed(name_));
        }
        return found.ToArray();
    }
}

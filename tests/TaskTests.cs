/*
 * Tests cover the task, challenge, achievement and activity flows of the client against a test
 * server. Most open the Task scene from Main through OpenTask, which logs in, optionally pushes a
 * task list and waits for the Task level before rows under Grid are checked. The tests then read
 * row names, labels and active flags, the bytes sent, and fields of GlobalRef.s_ri. Two tests take
 * other paths: one edits activity.xml during login, and one asks Main for activity data.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TaskTests : ServerTest
{
    /// <summary>
    /// Each row under this grid is named by its task id, so a row's path is Grid plus the id, and
    /// its claim child repeats the id.
    /// </summary>
    const string Grid = "Task/m_itemFatherGrid/";

    /// <summary>The Task scene from Main, on the tasks pushed at login or on the list given.</summary>
    void OpenTask(string taskList_ = null)
    {
        GameRun.LoginToMain(m_server);
        // The list is pushed before the frame so the client holds it before the Task scene opens;
        // with null, the lists pushed at login are used.
        if (taskList_ != null) Push(taskList_);
        Host.Frame();
        Host.Find("Main").SendMessage("ClickTask");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Task"));
        Host.Frame();
    }

    [Fact]
    public void ATaskListGivesFourRowsWithTheirProgressAndAClaimOnTheFinishedOne()
    {
        // Four entries give rows named 1 to 4 in order. Row 1 shows its claim child, row 3 its
        // already-claimed mark, and progress labels read done over target, such as "2/3" on row 4.
        OpenTask("12410406 u8 0 u16 4 u8 1 u32 1 u32 1 u32 0 u8 0 u32 2 u32 0 u32 0 u8 0 u32 3 u32 1 u32 0 u8 0 u32 4 u32 2 u32 0");
        Transform grid = Host.Find(Grid.TrimEnd('/')).transform;
        Assert.Equal(new[] { "1", "2", "3", "4" }, Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name));
        Assert.True(GameRun.Active(Grid + "1/1"));
        Assert.Equal("0/1", GameRun.Label(Grid + "2/sld_march/lbl_doneNum"));
        Assert.Equal("2/3", GameRun.Label(Grid + "4/sld_march/lbl_doneNum"));
        Assert.False(GameRun.Active(Grid + "4/4"));
        Assert.True(GameRun.Active(Grid + "3/obj_haveBeenGet"));
        Assert.Equal("task_name_4", GameRun.Label(Grid + "4/lbl_name"));
        Assert.Equal(1, GlobalRef.s_ri.m_taskRewardNum);
    }

    [Fact]
    public void ClaimingSendsTheTaskAndTheReplyShowsItsRewardAndClearsTheClaim()
    {
        OpenTask();
        // Challenge 101, then the next challenge 102 is the only one left.
        Host.Find("Task").SendMessage("ClickItem", Host.Find(Grid + "101/101"));
        Assert.True(GameRun.RunUntil(() => GameRun.Active("Task/m_taskRewardAmi")));
        // The claim sends one message of this id; the reward panel shows 300 and a coin, and only
        // 102 is left in the challenge list.
        Assert.Equal(new byte[] { 3, 4, 0x41, 0x12, 101, 0, 0, 0 }, GameRun.Sent(m_server, 0x12410403).Single());
        Assert.Equal("300", GameRun.Label("Task/m_taskRewardAmi/lbl_num"));
        Assert.Equal(new uint[] { 102 }, GlobalRef.s_ri.m_challengeTaskInfoList.Select(t => t.taskId));
        Assert.True(GameRun.Active("Task/m_taskRewardAmi/spr_coin"));
        Assert.Equal(1, GlobalRef.s_ri.m_taskRewardNum);
        // The claimed row slides out below and 102 slides into its place.
        Assert.True(GameRun.RunUntil(() => GameRun.Active(Grid + "102")));
        // After the swap, row 101 is gone while the normal row 4 stays.
        Assert.Null(Host.Find(Grid + "101"));
        Assert.True(GameRun.Active(Grid + "4"));
    }

    [Fact]
    public void ClaimingTheOnlyChallengeRefreshesTheListAndEndsTheClaim()
    {
        // A fifth entry adds challenge 101 as the only challenge. The wait needs both the reward
        // panel and m_reciveTaskId back at 0, and row 101 must then be gone.
        OpenTask("12410406 u8 0 u16 5 u8 1 u32 1 u32 1 u32 0 u8 0 u32 2 u32 0 u32 0 u8 0 u32 3 u32 1 u32 0 u8 0 u32 4 u32 2 u32 0 u8 1 u32 101 u32 1 u32 0");
        Host.Find("Task").SendMessage("ClickItem", Host.Find(Grid + "101/101"));
        Assert.True(GameRun.RunUntil(() => GameRun.Active("Task/m_taskRewardAmi") && GlobalRef.s_ri.m_reciveTaskId == 0));
        Assert.Null(Host.Find(Grid + "101"));
    }

    [Fact]
    public void MainsQueryFillsTheAchievementList()
    {
        GameRun.LoginToMain(m_server);
        // Logging in alone is enough here; the test waits for two achievement entries and checks
        // the second one's count.
        Assert.True(GameRun.RunUntil(() => GlobalRef.s_ri.m_achieveInfoList.Count == 2));
        Assert.Equal(5u, GlobalRef.s_ri.m_achieveInfoList[1].achieveidCount);
    }

    [Fact]
    public void TheDialActivityIsKeptWhenAnotherEntryFollowsIt()
    {
        GameRun.StartAtLogin(m_server.Port);
        string file = Path.Combine(GameRun.Dir, "bsm", "Config", "activity.xml");
        // The file is rewritten after start and before the login wait, adding an empty sibling
        // inside randomActivity; BszzlActivity must still load with id 7001.
        File.WriteAllText(file, File.ReadAllText(file).Replace("</randomActivity>", "<other/></randomActivity>"));
        Assert.True(GameRun.RunUntil(() => MainLogic.s_loginLobbyOk));
        Assert.Equal(7001u, ActivityConfigManager.Instance().BszzlActivity.id);
    }

    [Fact]
    public void AnActivityListReplyFillsTheActivityList()
    {
        GameRun.LoginToMain(m_server);
        // ClickActivity loads the Activity level, and the test waits for one list entry, then
        // checks its fields and that the refresh flag is set.
        Host.Find("Main").SendMessage("ClickActivity");
        Assert.True(GameRun.RunUntil(() => GlobalRef.s_ri.m_ActivityInfoList.Count == 1));
        Assert.Equal("Activity", Application.loadedLevelName);
        ClientActivityInfo activity = GlobalRef.s_ri.m_ActivityInfoList[0];
        Assert.Equal(2001u, activity.activityId);
        Assert.Equal(new uint[] { 3 }, activity.reachedNum);
        Assert.True(GlobalRef.s_ri.m_bDataReflashFlag);
    }
}

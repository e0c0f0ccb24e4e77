/*
 * Covers the friend scene. Each test logs in, waits until RoleInfo holds the two friends of the
 * default reply script, and opens the list from Main (OpenFriends). It then calls the scene's
 * click handlers and reads rows under Grid, which are children named by friend id. Pushed server
 * messages stand in for later lists, replies and notices, and GameRun.Sent checks each request,
 * whose target id is a u64 read at offset 4, right after the 4-byte command id.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FriendTests : ServerTest
{
    /// <summary>
    /// Friend rows are children of obj_grid named by id; "-1" and "-2" are the paging rows used in
    /// the second-page test.
    /// </summary>
    const string Grid = "InviteFriend/m_myFriendSurface/obj_friend/obj_gridePanel/obj_grid/";

    static GameObject Friend { get { return Host.Find("InviteFriend"); } }

    void OpenFriends()
    {
        GameRun.LoginToMain(m_server);
        // The list is opened only once both friends are known, so it opens filled.
        Assert.True(GameRun.RunUntil(() => GlobalRef.s_ri.m_friendInfoList.Count == 2));
        Host.Find("Main").SendMessage("ClickFriendList");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "InviteFriend"));
        Host.Frame();
    }

    [Fact]
    public void AFriendListShowsItsRowsAndTheCount()
    {
        OpenFriends();
        Push("12410308 u64 500 str Late u32 700000 u16 1 u16 9");
        // Two frames let the pushed friend be handled and shown before the labels are read.
        Host.Frame();
        Host.Frame();
        // Three: the two from login plus the pushed one.
        Assert.Equal("3/200", GameRun.Label("InviteFriend/m_myFriendSurface/lbl_friendNumber"));
        Assert.Equal("Friend1", GameRun.Label(Grid + "100/lbl_roleName"));
        Assert.Equal("2天内", GameRun.Label(Grid + "101/lbl_lastTime"));
        Assert.Equal("2周内", GameRun.Label(Grid + "500/lbl_lastTime"));
        Assert.Equal("9", GameRun.Label(Grid + "500/lbl_roleLv"));
    }

    [Fact]
    public void ADemandFromTheFriendPageSendsItAndItsReplyDisablesThatRow()
    {
        OpenFriends();
        Assert.True(Host.Find(Grid + "101/Demand").GetComponent<UIImageButton>().isEnabled);
        Friend.SendMessage("OnDemandClick", Host.Find(Grid + "101/Demand"));
        Assert.True(GameRun.RunUntil(() => !Host.Find(Grid + "101/Demand").GetComponent<UIImageButton>().isEnabled));
        Assert.Equal(101UL, BitConverter.ToUInt64(GameRun.Sent(m_server, 0x12410606).Single(), 4));
        // Only the row that was asked is disabled; friend 100's button stays enabled.
        Assert.True(Host.Find(Grid + "100/Demand").GetComponent<UIImageButton>().isEnabled);
    }

    [Fact]
    public void DeletingAFriendSendsItsIdAndTheReplyRemovesTheRow()
    {
        OpenFriends();
        // Delete mode must show each row's Delete button before one can be tapped.
        Friend.SendMessage("OnMyFriendDeleteClick");
        Assert.True(GameRun.Active(Grid + "100/Delete"));
        Friend.SendMessage("OnSingleDeleteClick", Host.Find(Grid + "100/Delete"));
        Assert.True(GameRun.RunUntil(() => Host.Find(Grid + "100") == null));
        Assert.NotNull(Host.Find(Grid + "101"));
        Assert.Equal(100UL, BitConverter.ToUInt64(GameRun.Sent(m_server, 0x12410304).Single(), 4));
        // The count drops from two to one.
        Assert.Equal("1/200", GameRun.Label("InviteFriend/m_myFriendSurface/lbl_friendNumber"));
    }

    [Fact]
    public void DeletingTheOnlyFriendOfTheSecondPageLeavesTheWayBack()
    {
        OpenFriends();
        // Eleven friends with ids 100 to 110 are pushed, enough for a load-more row named "-2" to
        // appear.
        Push("12410301 u8 0 u16 11" + string.Concat(Enumerable.Range(100, 11).Select(id => " u64 " + id + " str F u32 0 u16 1 u16 1")));
        Assert.True(GameRun.RunUntil(() => Host.Find(Grid + "-2") != null));
        Friend.SendMessage("OnMyFriendLoadMore", Host.Find(Grid + "-2"));
        Friend.SendMessage("OnMyFriendDeleteClick");
        Assert.True(GameRun.Active(Grid + "110/Delete"));
        Friend.SendMessage("OnSingleDeleteClick", Host.Find(Grid + "110/Delete"));
        Assert.True(GameRun.RunUntil(() => Host.Find(Grid + "110") == null));
        // With friend 110 gone, the row "-1" is still there to go back with.
        Assert.NotNull(Host.Find(Grid + "-1"));
    }

    [Fact]
    public void SearchingAFriendShowsTheTipAndSendsNothing()
    {
        OpenFriends();
        Friend.SendMessage("OnMyFriendInviteClick");
        Assert.Equal("42", GameRun.Label("InviteFriend/m_searchSurface/lbl_myId"));
        Host.Find("InviteFriend/m_searchSurface/friendId").GetComponent<UIInput>().text = "100";
        Friend.SendMessage("OnStartSearchClick");
        // Friend 100 is already on the list, so the tip shows instead of a search.
        Assert.True(GameRun.Active("InviteFriend/m_searchSurface/spr_TipIsYourFriend"));
        // A fixed 20-frame pause, so a request sent late would still be counted below.
        GameRun.RunUntil(() => false, 20);
        Assert.Empty(GameRun.Sent(m_server, 0x12410306));
    }

    [Fact]
    public void ASearchReplyShowsThePlayerAndInvitingDisablesTheButton()
    {
        OpenFriends();
        Friend.SendMessage("OnMyFriendInviteClick");
        Host.Find("InviteFriend/m_searchSurface/friendId").GetComponent<UIInput>().text = "500";
        Friend.SendMessage("OnStartSearchClick");
        const string row = "InviteFriend/m_searchResultSurface/obj_searchResult/obj_gridePanel/obj_grid/500/";
        Assert.True(GameRun.RunUntil(() => GameRun.Active(row + "lbl_roleName")));
        Assert.Equal(500UL, BitConverter.ToUInt64(GameRun.Sent(m_server, 0x12410306).Single(), 4));
        Assert.Equal("Finder", GameRun.Label(row + "lbl_roleName"));
        // The search result replaces the friend surface.
        Assert.False(GameRun.Active("InviteFriend/m_myFriendSurface"));

        Friend.SendMessage("OnInviteBackClick", Host.Find(row + "Button_clickInvite"));
        // The invite button's collider is turned off at once, and the request is then waited for
        // over frames.
        Assert.False(Host.Find(row + "Button_clickInvite").GetComponent<BoxCollider>().enabled);
        Assert.True(GameRun.Active("InviteFriend/m_searchResultSurface/spr_tips"));
        Assert.True(GameRun.RunUntil(() => GameRun.Sent(m_server, 0x12410303).Length == 1));
        Assert.Equal(500UL, BitConverter.ToUInt64(GameRun.Sent(m_server, 0x12410303)[0], 4));
    }

    [Fact]
    public void AnApplicationRaisesMainsMailBadge()
    {
        GameRun.LoginToMain(m_server);
        Assert.True(GameRun.RunUntil(() => GameRun.Label("Main/m_rankInfo/btn_message/lbl_Num") == "3"));
        Push("12410304 u64 201 str Other u32 0 u32 0 u16 1 u16 1");
        // Pushing one application takes the badge from 3 to 4.
        Assert.True(GameRun.RunUntil(() => GameRun.Label("Main/m_rankInfo/btn_message/lbl_Num") == "4"));
        Assert.True(GameRun.Active("Main/m_rankInfo/btn_message/spr_numBg"));
    }
}

/*
 * Covers the hero scene. Tests log in, sometimes replace the hero list with a pushed message or
 * edit the loaded hero config, then open the scene from Main through Open. They call its handlers
 * on grid tiles named by hero id and check each tile's ring, level, lock and element markers,
 * RoleInfo and the change and unlock requests the server received. Refused unlocks are checked by
 * pausing a fixed number of frames and finding no request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTests : ServerTest
{
    const string Grid = "Hero/m_heroListSurface/obj_gridePanel/obj_grid/";

    /// <summary>
    /// method_ is the Main handler that opens the scene.
    /// </summary>
    static void Open(string method_)
    {
        Host.Find("Main").SendMessage(method_);
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Hero"));
        Host.Frame();
    }

    [Fact]
    public void TheListShowsOwnedHeroesAndTheLockedOnesOfTheRolesSex()
    {
        GameRun.LoginToMain(m_server);
        Push("12410101 u8 0 u16 2 u16 1 u16 25 u16 0 u16 6 u16 4 u16 0");
        // One frame to handle the pushed list before the config is edited.
        Host.Frame();
        // Hero 1 with a zero attack value: its element is that of its largest one (earth).
        HeroConfigManager.Instance().m_localAllHeroConf[0].attack[0] = 0;
        Open("OnChangeHeroClick");
        Transform grid = Host.Find(Grid.TrimEnd('/')).transform;
        // Tile names are compared in order, so an extra, missing or reordered tile fails.
        Assert.Equal(new[] { "1", "3", "5", "6", "7", "9" }, Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name));
        Assert.True(GameRun.Active(Grid + "1/spr_ring"));
        Assert.Equal("4", GameRun.Label(Grid + "6/obj_lv/lbl_lv"));
        // Hero 6 is owned, so its lock block is hidden while its level shows.
        Assert.False(GameRun.Active(Grid + "6/obj_unlock"));
        Assert.True(GameRun.Active(Grid + "3/obj_unlock"));
        Assert.Equal("2000", GameRun.Label(Grid + "3/obj_unlock/lbl_value"));
        Assert.Equal("5", GameRun.Label(Grid + "9/obj_unlock/lbl_break"));
        Assert.True(GameRun.Active(Grid + "1/obj_propety/spr_erath"));
    }

    [Fact]
    public void AHeroWithNoConfigDoesNotShiftTheHeroesAfterIt()
    {
        GameRun.LoginToMain(m_server);
        Push("12410101 u8 0 u16 2 u16 99 u16 5 u16 2 u16 7 u16 7 u16 3 u16 10 u16 1 u16 2");
        Host.Frame();
        HeroInfo hero = new HeroInfo();
        // Returns true when the hero is found and fills hero through the ref argument.
        Assert.True(GlobalRef.s_ri.GetHeroInfoById(3, ref hero));
        Assert.Equal(10, hero.level);
        // Hero 3's level and first skill level come out as pushed, even though hero 99 comes
        // before it in the message.
        Assert.Equal(2, hero.generalSkillsLv[0]);
    }

    [Fact]
    public void AChangeReplyWithNoTileForTheOldHeroStillMovesTheRing()
    {
        GameRun.LoginToMain(m_server);
        // The pushed list holds hero 3 only.
        Push("12410101 u8 0 u16 1 u16 3 u16 10 u16 0");
        Host.Frame();
        Open("OnChangeHeroClick");
        Host.Find("Hero").SendMessage("ChangeCurrenHero", Host.Find(Grid + "3"));
        Assert.True(GameRun.RunUntil(() => GameRun.Active(Grid + "3/spr_ring")));
    }

    [Fact]
    public void TappingAnotherOwnedHeroSendsTheChangeAndTheReplyMovesTheRing()
    {
        GameRun.LoginToMain(m_server);
        Open("OnChangeHeroClick");
        Host.Find("Hero").SendMessage("ChangeCurrenHero", Host.Find(Grid + "3"));
        Assert.True(GameRun.RunUntil(() => GameRun.Active(Grid + "3/spr_ring")));
        Assert.Equal(new byte[] { 9, 1, 0x41, 0x12, 3, 0 }, GameRun.Sent(m_server, 0x12410109).Single());
        // The ring has left hero 1's tile, and RoleInfo's current hero is 3.
        Assert.False(GameRun.Active(Grid + "1/spr_ring"));
        Assert.Equal(3, GlobalRef.s_ri.m_myBase.heroId);
    }

    [Fact]
    public void UnlockingChecksTheConditionsThenTheRepliesMakeTheTileOwned()
    {
        GameRun.LoginToMain(m_server);
        Open("OnChangeHeroClick");
        GameObject hero = Host.Find("Hero");
        // With the default role the unlock is refused: the go-shop panel opens, and no unlock
        // request follows.
        hero.SendMessage("UnLock", Host.Find(Grid + "5/obj_unlock/btn_unLock"));
        Assert.True(GameRun.Active("Hero/m_heroListSurface/obj_goShop"));
        Assert.Equal("亲，你的银币不够噢", GameRun.Label("Hero/m_heroListSurface/obj_goShop/lbl_descript"));
        GameRun.RunUntil(() => false, 20);
        Assert.Empty(GameRun.Sent(m_server, 0x1241010A));

        // Hero 7 asking for hero 5 at level 1 too, after its 100 diamonds: hero 5 is not owned.
        List<HeroConf> confs = HeroConfigManager.Instance().m_localAllHeroConf;
        // Found by id rather than by position in the list.
        int seven = confs.FindIndex(c => c.id == 7);
        HeroConf conf = confs[seven];
        conf.unLockType = new ushort[] { 3, 4, 5 };
        conf.unLockCondition = new uint[] { 100, 5, 1 };
        // Stored back so the edited entry is the one read by UnLock.
        confs[seven] = conf;
        hero.SendMessage("UnLock", Host.Find(Grid + "7/obj_unlock/btn_unLock"));
        Assert.True(GameRun.Active("Hero/m_heroListSurface/obj_goShop/lbl_heroGradeTips"));
        // Hero 9 with 5 stamina: its stage 5 is passed, but not the stamina 10 it asks first.
        Push("12410005 u16 5 u16 300");
        Host.Frame();
        hero.SendMessage("UnLock", Host.Find(Grid + "9/obj_unlock/btn_unLock"));
        Assert.Equal("亲，你的体力不够噢", GameRun.Label("Hero/m_heroListSurface/obj_goShop/lbl_descript"));
        GameRun.RunUntil(() => false, 20);
        Assert.Empty(GameRun.Sent(m_server, 0x1241010A));
        // Stamina is raised to 25 before the unlock that must succeed.
        Push("12410005 u16 25 u16 300");
        Host.Frame();

        // Hero 9: stamina 10 and stage 5 passed.
        hero.SendMessage("UnLock", Host.Find(Grid + "9/obj_unlock/btn_unLock"));
        // The level block shows once the unlock reply is handled.
        Assert.True(GameRun.RunUntil(() => GameRun.Active(Grid + "9/obj_lv")));
        Assert.Equal(new byte[] { 0x0A, 1, 0x41, 0x12, 9, 0 }, GameRun.Sent(m_server, 0x1241010A).Single());
        // Once unlocked, the tile shows the detail button instead of its lock.
        Assert.False(GameRun.Active(Grid + "9/obj_unlock"));
        Assert.True(GameRun.Active(Grid + "9/btn_detail"));
    }

    [Fact]
    public void ATilesDetailButtonOpensTheDetailSurfaceOnThatHero()
    {
        GameRun.LoginToMain(m_server);
        Open("OnChangeHeroClick");
        Host.Find("Hero").SendMessage("OnDetail", Host.Find(Grid + "3/btn_detail"));
        Assert.True(GameRun.RunUntil(() => GameRun.Active("Hero/m_heroDetailSurface")));
        Assert.Equal(3, GlobalRef.s_ri.m_goToDetailHeroId);
        // Returning from the detail surface leads to the hero list.
        Assert.Equal(EPetSurfaceEnum.HERO_LIST_SURFACE, HeroDetailSurface.s_heroDetailReturnState);
    }
}

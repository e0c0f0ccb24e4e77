/*
 * Checks how pushed mail and skill messages change the role state in GlobalRef.s_ri and the
 * message badge on Main. Mail builds one mail entry with a fixed sender and fixed trailing fields,
 * so tests vary only the id and the template. Each test logs in to Main, pushes messages, then
 * either runs one frame or waits on the badge label.
 */
using System;
using UnityEngine;
using Xunit;

public class MailTests : ServerTest
{
    const string Badge = "Main/m_rankInfo/btn_message/lbl_Num";

    /// <summary>
    /// The template picks the list: in the test below 2001 and 2002 land in m_MailList, 2007 in the
    /// system list, and 9999 in neither.
    /// </summary>
    static string Mail(int id_, int template_) { return "u16 " + id_ + " u64 42 str Friend1 u16 " + template_ + " u32 0 u8 1 u8 0 u8 0 u8 0 u16 0 u32 0"; }

    [Fact]
    public void AMailListFillsBothListsDropsUnknownTemplatesAndShowsOnMainsBadge()
    {
        GameRun.LoginToMain(m_server);
        // The friend application from login is waited for before the mail list is pushed.
        Assert.True(GameRun.RunUntil(() => GlobalRef.s_ri.m_applyFriendList.Count == 1));
        Push("12410601 u8 1 u16 4 " + Mail(11, 2001) + " " + Mail(12, 2002) + " " + Mail(13, 2007) + " " + Mail(14, 9999));
        Host.Frame();
        Assert.Equal(new ushort[] { 11, 12 }, GlobalRef.s_ri.m_MailList.ConvertAll(m => m.mailId));
        Assert.Equal(new ushort[] { 13 }, GlobalRef.s_ri.m_systemMailInfoList.ConvertAll(m => m.mailId));
        Assert.True(ParseFriend.s_messageListUpdate);
        Assert.True(GameRun.RunUntil(() => GameRun.Label(Badge) == "4"));
    }

    [Fact]
    public void ANewMailRaisesTheCountByOne()
    {
        GameRun.LoginToMain(m_server);
        Assert.True(GameRun.RunUntil(() => GameRun.Label(Badge) == "3"));
        Push("12410607 " + Mail(20, 2003));
        Assert.True(GameRun.RunUntil(() => GameRun.Label(Badge) == "4"));
        // The same mail id pushed a second time leaves the badge at 4 after 40 frames, so a
        // duplicate is not counted again.
        Push("12410607 " + Mail(20, 2003));
        GameRun.RunUntil(() => false, 40);
        Assert.Equal("4", GameRun.Label(Badge));
        // A 12410608 message with template 2007 raises the badge and adds to the system mail list.
        Push("12410608 " + Mail(21, 2007));
        Assert.True(GameRun.RunUntil(() => GameRun.Label(Badge) == "5"));
        Assert.Contains(GlobalRef.s_ri.m_systemMailInfoList, m => m.mailId == 21);
    }

    [Fact]
    public void AnAddedSkillJoinsItsHerosSkills()
    {
        GameRun.LoginToMain(m_server);
        // Hero 1 must be in the hero list before 12410708 adds a skill to it.
        Push("12410101 u8 0 u16 1 u16 1 u16 25 u16 3 u16 0 u16 0 u16 0");
        Push("12410708 u16 1 u16 2 u16 4");
        Host.Frame();
        HeroInfo hero = new HeroInfo();
        Assert.True(GlobalRef.s_ri.GetHeroInfoById(1, ref hero));
        Assert.Equal(4, hero.generalSkillsLv[1]);
        SkillInfo skill = new SkillInfo();
        Assert.True(GlobalRef.s_ri.GetSkillInfoById(2, ref skill));
        Assert.Equal(14f, skill.skillValue);
        Assert.True(ParseSkill.s_AddLockSkillResult);
    }

    [Fact]
    public void ASkillUpdateChangesOnlyThatHerosEntry()
    {
        GameRun.LoginToMain(m_server);
        Push("12410101 u8 0 u16 2 u16 1 u16 25 u16 1 u16 3 u16 3 u16 10 u16 1 u16 2");
        // Only hero 1's skill 1 moves to level 5. Hero 3's entry keeps level 2, and the list order
        // is unchanged.
        Push("12410709 u16 1 u16 1 u8 5");
        Host.Frame();
        Assert.Equal(new[] { "1:1:5", "3:1:2" }, GlobalRef.s_ri.m_skillList.ConvertAll(s => s.heroId + ":" + s.skillId + ":" + s.level));
        Assert.True(ParseSkill.s_updateSkillInfo);
    }
}

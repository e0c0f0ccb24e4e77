/*
 * Checks the settings popup on the Login scene and the loading spinner, with no server behind the
 * client. The first test switches music and sound off and checks the stored flags and the volume
 * on the loading-wait AudioSource. It then checks that a second popup opens with both switches
 * off. The second test times the spinner's first step against game time.
 */
using System;
using UnityEngine;
using Xunit;

public class SettingsTests : IDisposable
{
    public void Dispose() { Host.Reset(); }

    [Fact]
    public void MusicAndSoundSwitchedOffAreStoredAndANewPopupShowsThemOff()
    {
        GameRun.StartAtLogin(1);
        GameObject login = Host.Find("ActionLogic");
        login.SendMessage("ClickSet");
        Host.Frame();
        // The popup is found by its instantiated name under m_mainPanelObj, and its music switch
        // starts on.
        GameObject popup = Host.Find("ActionLogic/m_mainPanelObj/SetGame(Clone)");
        Assert.True(GameRun.Active("ActionLogic/m_mainPanelObj/SetGame(Clone)/set_body/set_music/spr_yes"));
        popup.SendMessage("SetMusic");
        popup.SendMessage("SetSound");
        popup.SendMessage("CloseSetGame", popup);
        Assert.False(popup.activeSelf);
        Assert.True(GlobalRef.MusicClose);
        Assert.True(GlobalRef.SoundClose);
        Assert.Equal(0f, GlobalRef.MusicVolume);
        // The muted music volume reaches the AudioSource on MainLogic's loading-wait object.
        Assert.Equal(0f, Host.Find("MainLogic/m_loadingWait").GetComponent<AudioSource>().volume);

        Host.Setup(Application.dataPath, Application.persistentDataPath);
        // Renaming the closed popup keeps the lookups below from matching it, so they can only
        // find the new one.
        popup.name = "closed";
        login.SendMessage("ClickSet");
        Host.Frame();
        Assert.False(GameRun.Active("ActionLogic/m_mainPanelObj/SetGame(Clone)/set_body/set_music/spr_yes"));
        Assert.False(GameRun.Active("ActionLogic/m_mainPanelObj/SetGame(Clone)/set_body/set_sound/spr_yes"));
    }

    [Fact]
    public void TheWaitSpinnerTurnsThirtyDegreesAfterATenthOfASecond()
    {
        GameRun.StartAtLogin(1);
        GameRun.RunUntil(() => false, 10);
        // After 10 frames the overlay is switched on directly through GlobalRef rather than by a
        // request.
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        Transform spinner = Host.Find("MainLogic/m_loadingWait/m_target").transform;
        float start = Time.time;
        // Just before 0.1 s the spinner has not turned. Its first step is 30 degrees and must land
        // between 0.1 and 0.15 s after start.
        GameRun.RunUntil(() => Time.time - start >= 0.09f);
        Assert.Equal(0f, spinner.localEulerAngles.z);
        Assert.True(GameRun.RunUntil(() => spinner.localEulerAngles.z != 0f));
        Assert.Equal(30f, spinner.localEulerAngles.z);
        Assert.InRange(Time.time - start, 0.1f, 0.15f);
    }
}

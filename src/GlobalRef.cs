using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Service hub on the kept "MainLogic" object: the player's RoleInfo, the MainLogic connection,
/// the wait/timeout/reconnect overlays, scene loading, config loading, atlases and music.
/// </summary>
public class GlobalRef : MonoBehaviour
{
    public static GlobalRef s_gr;
    public static RoleInfo s_ri;
    public static MainLogic s_ml;
    public static bool s_updateResOk = false;
    public static float MusicVolume = 1f;

    //全局遮罩：等待、超时、断线重连
    public GameObject m_loadingWait;
    public GameObject m_waitMsgTimeout;
    public GameObject m_reconnectErr;
    public GameObject m_finishAchieve;

    private bool m_xmlLoaded = false;
    private bool m_playThemeMelody = false;
    private Dictionary<string, UIAtlas> m_atlases = new Dictionary<string, UIAtlas>();

    /// <summary>
    /// Stored settings: music and sound switched off.
    /// </summary>
    public static bool MusicClose
    {
        get { return PlayerPrefs.GetString("MusicClose") == "1"; }
        set { PlayerPrefs.SetString("MusicClose", value ? "1" : "0"); }
    }

    public static bool SoundClose
    {
        get { return PlayerPrefs.GetString("SoundClose") == "1"; }
        set { PlayerPrefs.SetString("SoundClose", value ? "1" : "0"); }
    }

    void Awake()
    {
        s_gr = this;
        s_ml = GetComponent<MainLogic>();
        s_ri = new RoleInfo();
        DontDestroyOnLoad(gameObject);
        OnLevelWasLoaded();
    }

    /// <summary>
    /// Shows or hides one overlay; showing one hides the other two.
    /// </summary>
    public static void SetActive(ELoadingType type_, bool active_)
    {
        GameObject[] overlays = { s_gr.m_loadingWait, s_gr.m_reconnectErr, s_gr.m_waitMsgTimeout };
        if (active_)
        {
            foreach (GameObject overlay in overlays)
            {
                overlay.SetActive(false);
            }
        }
        overlays[(int)type_ - 1].SetActive(active_);
    }

    public static void LoadSceneLevel(string levelName_)
    {
        Application.LoadLevel(levelName_);
    }

    /// <summary>
    /// Path of a config file in the runtime Config folder, e.g. "task.xml".
    /// </summary>
    public static string AbsFilePath(string relativePath_)
    {
        return ResourcePath.ApplicationResourceConfigDir + relativePath_;
    }

    /// <summary>
    /// Reports a visit to a screen; nothing waits for an answer.
    /// </summary>
    public static void DoUILogReq(EUILog uiLogId_)
    {
        ByteBuffer buf = new ByteBuffer();
        buf.FormatCmd_UILogReq((ushort)uiLogId_);
        s_ml.Send(buf.ToBytes(), false);
    }

    /// <summary>
    /// A new level is up: no overlay stays over it.
    /// </summary>
    public void OnLevelWasLoaded()
    {
        m_loadingWait.SetActive(false);
        m_waitMsgTimeout.SetActive(false);
        m_reconnectErr.SetActive(false);
        m_finishAchieve.SetActive(false);
    }

    void OnLevelWasLoaded(int level_)
    {
        OnLevelWasLoaded();
    }

    /// <summary>
    /// Loads every config file once; a second call (a new server choice) keeps what is loaded.
    /// </summary>
    public void LoadXml()
    {
        if (m_xmlLoaded)
        {
            return;
        }
        m_xmlLoaded = true;
        TipsConfigManager.Instance().LoadTipsConf(AbsFilePath("tips.xml"), true);
        TextConfigManager.Instance().Load(AbsFilePath("textConfig.xml"), true);
        TaskConfigManage.Instance().Load(AbsFilePath("task.xml"), true);
        AchieveConfigManager.Instance().Load(AbsFilePath("achieve.xml"), true);
        ActivityConfigManager.Instance().Load(AbsFilePath("activity.xml"), true);
        SkillConfigManager.Instance().LoadSkillConf(AbsFilePath("passiveSkill.xml"), true);
        ShopConfigManager.Instance().Load(AbsFilePath("shopConf.xml"), true);
        HeroConfigManager.Instance().Load(AbsFilePath("cardInfoConf.xml"), true);
        InstanceConfigManager.Instance().Load(AbsFilePath("instance.xml"), true);
        MonsterConfigManager.Instance().Load(AbsFilePath("monsterConf.xml"), true);
        MissionConfigManager.Instance().Load(AbsFilePath("missionConf.xml"), true);
        MailConfigManager.Instance().Load(AbsFilePath("mailConf.xml"), true);
    }

    /// <summary>
    /// Pops each achievement finished in the fight for two seconds, then empties the list.
    /// </summary>
    public IEnumerator ShowFinishAchieve(List<ushort> achieveIds_)
    {
        foreach (ushort id in achieveIds_.ToArray())
        {
            AchieveConf conf;
            if (AchieveConfigManager.Instance().achieveDic.TryGetValue(id, out conf))
            {
                m_finishAchieve.transform.FindChild("lbl_name").GetComponent<UILabel>().text = conf.name;
                m_finishAchieve.SetActive(true);
                yield return new WaitForSeconds(2f);
            }
        }
        m_finishAchieve.SetActive(false);
        achieveIds_.Clear();
    }

    /// <summary>
    /// Stars for a stage score: none without a score, then 1, 2 at the stage's star score and 3 at
    /// twice it.
    /// </summary>
    public byte GetStar(ushort instanceId_, uint score_)
    {
        InstanceConf conf;
        if (score_ == 0 || !InstanceConfigManager.Instance().getConfbyId(instanceId_, out conf))
        {
            return 0;
        }
        if (score_ >= conf.star * 2)
        {
            return 3;
        }
        return (byte)(score_ >= conf.star ? 2 : 1);
    }

    /// <summary>
    /// The atlas holding the icons of one item type; the sprite name is the icon id.
    /// </summary>
    public void GetAtlas(ushort iconName_, EItemType type_, out UIAtlas atlas_)
    {
        atlas_ = LoadAtlas("Atlas/" + type_);
    }

    public void GetBigAtlas(ushort iconName_, EItemType type_, out UIAtlas atlas_)
    {
        atlas_ = LoadAtlas("Atlas/Big" + type_);
    }

    private UIAtlas LoadAtlas(string path_)
    {
        UIAtlas atlas;
        if (!m_atlases.TryGetValue(path_, out atlas))
        {
            atlas = (Resources.Load(path_) as GameObject).GetComponent<UIAtlas>();
            m_atlases[path_] = atlas;
        }
        return atlas;
    }

    public void ReleaseAtlas()
    {
        m_atlases.Clear();
        Resources.UnloadUnusedAssets();
    }

    //音乐
    public bool IsPlayThemeMelody()
    {
        return m_playThemeMelody;
    }

    public void PlayThemeMelody()
    {
        m_playThemeMelody = !MusicClose;
    }

    /// <summary>
    /// The fight's music stops; the theme plays again when a screen asks for it.
    /// </summary>
    public void StopFight()
    {
        m_playThemeMelody = false;
    }

    public void DestroyLoginAS()
    {
        m_playThemeMelody = false;
    }

    public void SetThemeMelodyVolume()
    {
        m_playThemeMelody = m_playThemeMelody && MusicVolume > 0f;
    }

    /// <summary>
    /// The sandglass ticks on the wait overlay, as loud as the sound effects.
    /// </summary>
    public void SetSandglassVolume(float volume_)
    {
        m_loadingWait.GetComponent<AudioSource>().volume = volume_;
    }
}

/*
 * Drives the fight screen alongside a ChessPlate component on the same GameObject. Awake loads the
 * piece-generation weights from the clicked instance's config, or from endless mission entry 1.
 * Start then gathers enemy stats, fills both portraits, applies the hero's passive skills and
 * equipped props, and preloads skill effect prefabs. During play, TriggerPetSkill rolls the hero's
 * skills against a piece type and sets trigger flags on ChessPlate, while the two prop buttons
 * queue UseProp entries. Update watches a static flag to build the king-challenge result panel,
 * and OnDestroy drops prefab references before unloading assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the state one fight needs: skill lists built in Start, element and score modifiers, prop
/// counters and loaded effect prefabs. Much of it is exposed through plain public properties with
/// no validation.
/// </summary>
public class FightScore : MonoBehaviour {
    /// <summary>
    /// Fetched in Start from the same GameObject. Every method that touches ChessPlate relies on
    /// Start having assigned it first, including InitPetHeadSelf, InitPropStatus, TriggerPetSkill
    /// and the prop buttons. This covers ChangeHeroBaseScore and PropAddRatio, which add to its
    /// per-type scores.
    /// </summary>
    private ChessPlate m_chessPlate;
    public GameObject m_mainPanel;
    public GameObject m_self;
    public GameObject m_monster;
    /// <summary>
    /// Cooldown overlays for the two prop buttons. CoolDownProp1/2 toggle them. InitPropStatus
    /// destroys the one for a slot that is empty or holds a passive prop, so after that the
    /// coroutine for that slot has no overlay to show.
    /// </summary>
    public GameObject m_coolDownPref1;
    public GameObject m_coolDownPref2;
    /// <summary>
    /// Clips played through NGUITools.PlaySound by the Play*AC helpers. TriggerPetSkill picks which
    /// helper to call per skill type: column/row and make-common skills use m_triggerSkillAC,
    /// bomb-style skills m_createBombAC, card-changing skills m_flashCardAC, and the col/row chess
    /// skills m_createFlame.
    /// </summary>
    public AudioClip m_triggerSkillAC;
    public AudioClip m_flashCardAC;
    public AudioClip m_createBombAC;
    public AudioClip m_createFlame;

    /// <summary>
    /// Result panel prefab and its instance, both assigned only in KingSurfaceRef. Each raise of
    /// the static update flag instantiates a new panel into m_kingResultObj.
    /// </summary>
    private GameObject m_kingResultPref;
    private GameObject m_kingResultObj;
    /// <summary>
    /// Per-skill "flag" effect prefabs, filled by LoadSkillEffect when bFlag_ is true; the number
    /// suffix pairs each field with one skill type. InitPropStatus may also fill m_flag12 and
    /// m_flag21 for the bomb props. Any field stays null when nothing was loaded for it.
    /// </summary>
    private GameObject m_flag4;
    private GameObject m_flag5;
    private GameObject m_flag6;
    private GameObject m_flag7;
    private GameObject m_flag9;
    private GameObject m_flag11;
    private GameObject m_flag12;
    private GameObject m_flag13;
    private GameObject m_flag19;
    private GameObject m_flag20;
    private GameObject m_flag21;
    private GameObject m_flag22;
    private GameObject m_flag23;
    
    /// <summary>
    /// Per-skill "release" effect prefabs, filled by LoadSkillEffect when bFlag_ is false, using
    /// the same numbering as the flag fields. m_release12Row and m_release12Col are always loaded
    /// from fixed paths together with m_release12, never from a config path.
    /// </summary>
    private GameObject m_release4;
    private GameObject m_release5;
    private GameObject m_release6;
    private GameObject m_release7;
    private GameObject m_release9;
    private GameObject m_release11;
    private GameObject m_release12;
    private GameObject m_release12Col;
    private GameObject m_release12Row;
    private GameObject m_release19;
    private GameObject m_release20;
    private GameObject m_release21;
    private GameObject m_release22;
    private GameObject m_release23;
    private GameObject m_release24;

    /// <summary>
    /// Plain accessors over the effect prefab fields. A setter can replace a prefab that
    /// LoadSkillEffect or InitPropStatus already loaded, and SkillEffectNull clears every backing
    /// field when the scene is destroyed.
    /// </summary>
    public GameObject Flag4 
    {
        get { return m_flag4; }
        set { m_flag4 = value; }
    }
    public GameObject Flag5 
    {
        get { return m_flag5; }
        set { m_flag5 = value; }
    }
    public GameObject Flag6 
    {
        get { return m_flag6; }
        set { m_flag6 = value; }
    }
    public GameObject Flag7
    {
        get { return m_flag7; }
        set { m_flag7 = value; }
    }
    public GameObject Flag9 
    {
        get { return m_flag9; }
        set { m_flag9 = value; }
    }
    public GameObject Flag11
    {
        get { return m_flag11; }
        set { m_flag11 = value; }
    }
    public GameObject Flag12
    {
        get { return m_flag12; }
        set { m_flag12 = value; }
    }
    public GameObject Flag13 
    {
        get { return m_flag13; }
        set { m_flag13 = value; }
    }
    public GameObject Flag19 
    {
        get { return m_flag19; }
        set { m_flag19 = value; }
    }
    public GameObject Flag20 
    {
        get { return m_flag20; }
        set { m_flag20 = value; }
    }
    public GameObject Flag21 
    {
        get { return m_flag21; }
        set { m_flag21 = value; }
    }
    public GameObject Flag22 
    {
        get { return m_flag22; }
        set { m_flag22 = value; }
    }
    public GameObject Flag23 
    {
        get { return m_flag23; }
        set { m_flag23 = value; }
    }
    
    public GameObject Release4 
    {
        get { return m_release4; }
        set { m_release4 = value; }
    }
    public GameObject Release5 
    {
        get { return m_release5; }
        set { m_release5 = value; }
    }
    public GameObject Release6 
    {
        get { return m_release6; }
        set { m_release6 = value; }
    }
    public GameObject Release7 
    {
        get { return m_release7; }
        set { m_release7 = value; }
    }
    public GameObject Release9 
    {
        get { return m_release9; }
        set { m_release9 = value; }
    }
    public GameObject Release11 
    {
        get { return m_release11; }
        set { m_release11 = value; }
    }
    public GameObject Release12 
    {
        get { return m_release12; }
        set { m_release12 = value; }
    }

    public GameObject Release12Row
    {
        get { return m_release12Row; }
        set { m_release12Row = value; }
    }
    public GameObject Release12Col
    {
        get { return m_release12Col; }
        set { m_release12Col = value; }
    }

    public GameObject Release19 
    {
        get { return m_release19; }
        set { m_release19 = value; }
    }
    public GameObject Release20 
    {
        get { return m_release20; }
        set { m_release20 = value; }
    }
    public GameObject Release21 
    {
        get { return m_release21; }
        set { m_release21 = value; }
    }
    public GameObject Release22 
    {
        get { return m_release22; }
        set { m_release22 = value; }
    }
    public GameObject Release23 
    {
        get { return m_release23; }
        set { m_release23 = value; }
    }
    public GameObject Release24 
    {
        get { return m_release24; }
        set { m_release24 = value; }
    }

    /// <summary>
    /// Read-only views of the two cooldown lengths. The same values are copied into cdTime of every
    /// UseProp that the buttons and UsePurplusProp queue.
    /// </summary>
    public float HintFingerTime
    {
        get { return m_hintFingerTime; }
    }
    public float TriggerExplodeTime
    {
        get { return m_triggerExplodeTime; }
    }
    /// <summary>
    /// Prop button roots and their icon objects, found under m_mainPanel in Start. InitPropStatus
    /// and the button handlers enable, disable or hide them per slot.
    /// </summary>
    private GameObject m_objBtnProp1;
    private GameObject m_objBtnProp2;
    private GameObject m_sprProp1;
    private GameObject m_sprProp2;
    public GameObject ObjBtnProp1
    {
        get { return m_objBtnProp1; }
        set { m_objBtnProp1 = value; }
    }
    public GameObject ObjBtnProp2
    {
        get { return m_objBtnProp2; }
        set { m_objBtnProp2 = value; }
    }
    #region vars
    /// <summary>
    /// UI widgets looked up once in Start by child path. If a child is renamed in the panel,
    /// FindChild returns null and the chained GetComponent or gameObject access throws.
    /// </summary>
    private UILabel m_lblTowerNum;
    private UILabel m_lblPropNum1;
    private UILabel m_lblPropNum2;
    private UISprite m_sprType1;
    private UISprite m_sprType2;
    private UISprite m_sprTxtTower;
    private UISprite m_sprTxtCeng;
    /// <summary>
    /// Relative weights for each piece type, in the same order as indices 0 to 8 of a config's
    /// chessRandom: yellow, green, blue, red, purple, coin, red skull, gray skull, common. Awake
    /// replaces these defaults from config, and ChangeRedSkullProbability may shift them afterward.
    /// </summary>
    private float m_chessRatioCommon = 0.0f;
    private float m_chessRatioYellow = 15.0f;
    private float m_chessRatioGreen = 15.0f;
    private float m_chessRatioBlue = 15.0f;
    private float m_chessRatioRed = 15.0f;
    private float m_chessRatioPurple = 12.0f;
    private float m_chessRatioCoin = 12.0f;
    private float m_chessRatioRedSkull = 4.0f;
    private float m_chessRatioGraySkull = 12.0f;
    /// <summary>
    /// Running bonus total. ExtraScore1, ExtraScore2 and the EXTRA_SCORE3 branch add to it across
    /// calls. Nothing in this class resets it.
    /// </summary>
    private float m_skillExtraScore = 0.0f;
    /// <summary>
    /// Count used by a make-common trigger. TriggerPetSkill sets it to 5 in the flag-3 branch, or
    /// to the skill's value cast to byte otherwise.
    /// </summary>
    private byte m_makeCommonNum = 5;
    /// <summary>
    /// Fixed multipliers in GetEnemyOnceScore. Together with the quality coefficient they scale
    /// each enemy term by 5 × 3 × 1 = 15 before the random divisor is applied.
    /// </summary>
    private float m_enemyQualityCoef = 1.0f;
    private float m_enemyBascScore = 5.0f;
    private float m_enemyDestroyNum = 3.0f;
    /// <summary>
    /// Only exposed through EnemyRollInterval; nothing in this class reads it.
    /// </summary>
    private float m_enemyRollInterval = 1.5f;

    /// <summary>
    /// Hero element values. InitPetHeadSelf copies them from HeroInfo, applies passive skill
    /// boosts, then scales them by 0.35, so the public getters return the scaled figures.
    /// </summary>
    private float m_heroYellowWind = 0.0f;
    private float m_heroGreenEarth = 0.0f;
    private float m_heroBlueWater = 0.0f;
    private float m_heroRedFire = 0.0f;

    /// <summary>
    /// Parallel enemy lists. Start appends to all five together, and only for monsters whose config
    /// is found, so one index refers to the same monster in every list. GetEnemyOnceScore walks
    /// them by the count of m_enemyId.
    /// </summary>
    List<EChessType> m_enemyChessType = new List<EChessType>();
    List<ushort> m_enemyBaseAttack = new List<ushort>();
    List<ushort> m_enemyId = new List<ushort>();
    List<ushort> m_petSkillType = new List<ushort>();
    List<float> m_enemyStep = new List<float>();
    List<byte> m_enemyLv = new List<byte>();
    List<string> m_skillEffectPath = new List<string>();

    private string m_txtInitiative = "initiativeProp";
    private string m_txtPassive = "passiveProp";

    private Dictionary<ushort, byte> m_skillIdTypeDic = new Dictionary<ushort, byte>();
    private Dictionary<ushort, float> m_skillIdValueDic = new Dictionary<ushort, float>();
    /// <summary>
    /// Four parallel skill lists that share an index j: the id, its config type, the player's skill
    /// value, and the config preAndValue flag. InitPetHeadSelf builds them once. TriggerPetSkill
    /// walks them in list order, so order decides which skill claims the single board-altering
    /// trigger in a call. Helper lookups by id take the last matching entry when an id repeats.
    /// </summary>
    private List<ushort> m_skillIdList = new List<ushort>();
    private List<byte> m_skillTypeList = new List<byte>();
    private List<float> m_skillValuesList = new List<float>();
    private List<byte> m_skillFlagValueList = new List<byte>();
    /// <summary>
    /// Overwritten by every successful trigger, so it holds the id of the most recently triggered
    /// skill.
    /// </summary>
    private ushort m_releaseSkillId; 
    /// <summary>
    /// 预知出现技能的英雄信息，点击前的技能消除
    /// </summary>
    private ushort m_currHeroId;
    /// <summary>
    /// 避免Missin中的ChessPlate中的技能的重复发动
    /// </summary>
    private bool m_bTriggerSkill = false;

    /// <summary>
    /// Cooldown seconds for the hint-finger and trigger-explode props. They are stored into each
    /// queued UseProp's cdTime.
    /// </summary>
    private float m_hintFingerTime = 3.0f;
    private float m_triggerExplodeTime = 3.0f;
    /// <summary>
    /// 主动道具默认数量
    /// </summary>
    private byte m_surplusHintFinger = 2;
    /// <summary>
    /// InitPropStatus replaces this default from the shop config. When both slots hold
    /// trigger-explode they share this single counter, and m_surplusHintFinger is shared the same
    /// way.
    /// </summary>
    private byte m_surplusExplode = 2;
    /// <summary>
    /// 防御成长得分
    /// </summary>
    private byte m_strongHeartScore = 1;
    /// <summary>
    /// 道具使用顺序控制
    /// </summary>
    public List<UseProp> m_usePropList = new List<UseProp>();
    /// <summary>
    /// 使用道具的种类
    /// </summary>
    private EPropType m_currPropType1;
    private EPropType m_currPropType2;
    /// <summary>
    /// 设置智慧提示的时间
    /// </summary>
    private float m_intelligenceTipsTime = 3f;
    /// <summary>
    /// 技能效果
    /// </summary>
    private byte m_destoryChessCol = 1;

    /// <summary>
    ///得到转换为普通卡率
    /// </summary>
    private int m_turnCommonRatio = 30;

    /// <summary>
    /// m_turnCommonRatio and m_turnRedSkullRatio are only exposed through their properties; this
    /// class never reads them.
    /// </summary>
    private int m_turnRedSkullRatio = 25;

    public float IntelligenceTipsTime 
    {
        get { return m_intelligenceTipsTime; }
        set { m_intelligenceTipsTime = value; }
    }
    public byte MakeCommonNum 
    {
        get { return m_makeCommonNum; }
        set { m_makeCommonNum = value; }
    }
    public float ChessRatioYello 
    {
        get { return m_chessRatioYellow; }
        set { m_chessRatioYellow = value; }
    }
    public float ChessRatioGreen 
    {
        get { return m_chessRatioGreen; }
        set { m_chessRatioGreen = value; }
    }
    public float ChessRatioBlue 
    {
        get { return m_chessRatioBlue; }
        set { m_chessRatioBlue = value; }
    }
    public float ChessRatioRed 
    {
        get { return m_chessRatioRed; }
        set { m_chessRatioRed = value; }
    }
    public float ChessRatioPurple 
    {
        get { return m_chessRatioPurple; }
        set { m_chessRatioPurple = value; }
    }
    public float ChessRatioCoin 
    {
        get { return m_chessRatioCoin; }
        set { m_chessRatioCoin = value; }
    }
    public float ChessRatioRedSkull 
    {
        get { return m_chessRatioRedSkull; }
        set { m_chessRatioRedSkull = value; }
    }
    public float ChessRatioGraySkull 
    {
        get { return m_chessRatioGraySkull; }
        set { m_chessRatioGraySkull = value; }
    }
    public float ChessRatioCommon 
    {
        get { return m_chessRatioCommon; }
        set { m_chessRatioCommon = value; }
    }
    public float SkillExtraScore 
    {
        get { return m_skillExtraScore; }
        set { m_skillExtraScore = value; }
    }
    public float EnemyRollInterval 
    {
        get { return m_enemyRollInterval; }
        set { m_enemyRollInterval = value; }
    }
    public byte SurplusHintFinger 
    {
        get { return m_surplusHintFinger; }
        set { m_surplusHintFinger = value; }
    }
    public byte SurplusExplode 
    {
        get { return m_surplusExplode; }
        set { m_surplusExplode = value; }
    }
    public byte StrongHeartScore 
    {
        get { return m_strongHeartScore; }
        set { m_strongHeartScore = value; }
    }
    public byte DestoryChessCol 
    {
        get { return m_destoryChessCol; }
        set { m_destoryChessCol = value; }
    }

    public float HeroYellowWind
    {
        get { return m_heroYellowWind; }
        set { m_heroYellowWind = value; }
    }
    public float HeroGreenEarth
    {
        get { return m_heroGreenEarth; }
        set { m_heroGreenEarth = value; }
    }
    public float HeroBlueWater
    {
        get { return m_heroBlueWater; }
        set { m_heroBlueWater = value; }
    }
    public float HeroRedFire
    {
        get { return m_heroRedFire; }
        set { m_heroRedFire = value; }
    }

    public int TurnCommonRatio
    {
        get { return m_turnCommonRatio; }
        set { m_turnCommonRatio = value; }
    }

    public int TurnRedSkullRatio
    {
        get { return m_turnRedSkullRatio; }
        set { m_turnRedSkullRatio = value; }
    }

    /// <summary>
    /// Start forces this to 1 in endless mode, overwriting any earlier assignment. InitPetHeadEnemy
    /// then uses it as the index into the mission table and shows it on the tower label.
    /// </summary>
    private ushort m_endlessCurrentPassNum = 1;
    public ushort EndlessCurrentPassNum
    {
        get { return m_endlessCurrentPassNum; }
        set { m_endlessCurrentPassNum = value; }
    }
    #endregion
    public bool BTriggerSkill 
    {
        get { return m_bTriggerSkill; }
        set { m_bTriggerSkill = value; }
    }

    public EPropType CurrPropType1 
    {
        get { return m_currPropType1; }
        set { m_currPropType1 = value; }
    }
    public EPropType CurrPropType2 
    {
        get { return m_currPropType2; }
        set { m_currPropType2 = value; }
    }

    /// <summary>
    /// Filled by Awake from the clicked instance id. Start reads its monster list and non-endless
    /// weights from it. InitPetHeadEnemy reads monsters[0] from it even in endless mode, for the
    /// level label.
    /// </summary>
    private InstanceConf currInstanceConf;

    /// <summary>
    /// Runs before Start, so the weights are in place before InitPetHeadSelf can shift them through
    /// ChangeRedSkullProbability. A failed config lookup is only logged; execution continues and
    /// later code still reads currInstanceConf.
    /// </summary>
    void Awake()
    {
        if (!InstanceConfigManager.Instance().getConfbyId(GlobalRef.s_ri.m_currClickInstanceId, out currInstanceConf))
        {
            Debug.Log("CurrInstanceConf....Erroe!!!");
        }
        // Endless mode always reads mission entry 1, whatever pass is being played.
        if (GlobalRef.s_ri.m_currentFightType == (byte)EFightType.ENDLESS)
        {
            m_chessRatioYellow = MissionConfigManager.Instance().m_mission[1].chessRandom[0];
            m_chessRatioGreen = MissionConfigManager.Instance().m_mission[1].chessRandom[1];
            m_chessRatioBlue = MissionConfigManager.Instance().m_mission[1].chessRandom[2];
            m_chessRatioRed = MissionConfigManager.Instance().m_mission[1].chessRandom[3];
            m_chessRatioPurple = MissionConfigManager.Instance().m_mission[1].chessRandom[4];
            m_chessRatioCoin = MissionConfigManager.Instance().m_mission[1].chessRandom[5];
            m_chessRatioRedSkull = MissionConfigManager.Instance().m_mission[1].chessRandom[6];
            m_chessRatioGraySkull = MissionConfigManager.Instance().m_mission[1].chessRandom[7];
            m_chessRatioCommon = MissionConfigManager.Instance().m_mission[1].chessRandom[8];
        }
        else
        {
            // Copies indices 0 to 8 in weight order. A chessRandom shorter than nine entries
            // throws IndexOutOfRangeException here.
            m_chessRatioYellow = currInstanceConf.chessRandom[0];
            m_chessRatioGreen = currInstanceConf.chessRandom[1];
            m_chessRatioBlue = currInstanceConf.chessRandom[2];
            m_chessRatioRed = currInstanceConf.chessRandom[3];
            m_chessRatioPurple = currInstanceConf.chessRandom[4];
            m_chessRatioCoin = currInstanceConf.chessRandom[5];
            m_chessRatioRedSkull = currInstanceConf.chessRandom[6];
            m_chessRatioGraySkull = currInstanceConf.chessRandom[7];
            m_chessRatioCommon = currInstanceConf.chessRandom[8];
        }
       
    }
    // Use this for initialization
	void Start () {

        // ChessPlate must sit on this same GameObject. Otherwise GetComponent returns null and the
        // Init calls below throw as soon as they touch it.
        m_chessPlate = this.gameObject.GetComponent<ChessPlate>();
        m_currHeroId = GlobalRef.s_ri.m_myBase.heroId;
        //获取将对战的怪物属性
        for (byte i = 0; i < currInstanceConf.monsters.Length; i++)
        {
            // Adds a monster only when its config is found, which keeps the five enemy lists
            // index-aligned. The byte loop counter limits this to monster arrays shorter than 256
            // entries.
            MonsterConf monsterconf = new MonsterConf();
            if (MonsterConfigManager.Instance().GetMonsterConf((ushort)currInstanceConf.monsters[i].id, out monsterconf))
            {
                m_enemyId.Add(currInstanceConf.monsters[i].id);
                m_enemyStep.Add(currInstanceConf.monsters[i].stepLimit);
                m_enemyChessType.Add((EChessType)monsterconf.element);
                m_enemyBaseAttack.Add(monsterconf.attack);
                m_enemyLv.Add(currInstanceConf.monsters[i].level);
            }
        }

        //获取无尽比赛的短期
        if (GlobalRef.s_ri.m_currentFightType == (byte)EFightType.ENDLESS)
        {
            //暂时设置
            m_endlessCurrentPassNum = 1;
        }


        // Widget paths are relative to m_mainPanel and the two button roots. The button-related
        // ones must be resolved before InitPropStatus, which reads and toggles them.
        m_sprTxtTower = ((this.m_mainPanel.transform.FindChild("obj_frameBg1/spr_txtTower"))).gameObject.GetComponent<UISprite>();
        m_sprTxtCeng = ((this.m_mainPanel.transform.FindChild("obj_frameBg1/spr_ceng"))).gameObject.GetComponent<UISprite>();
        m_objBtnProp1 = (this.m_mainPanel.transform.FindChild("btn_prop1")).gameObject;
        m_objBtnProp2 = (this.m_mainPanel.transform.FindChild("btn_prop2")).gameObject;
        m_lblPropNum1 = (m_objBtnProp1.transform.FindChild("lbl_propNum1")).GetComponent<UILabel>();
        m_lblPropNum2 = (m_objBtnProp2.transform.FindChild("lbl_propNum2")).GetComponent<UILabel>();
        m_sprProp1 = (m_objBtnProp1.transform.FindChild("spr_head1")).gameObject;
        m_sprProp2 = (m_objBtnProp2.transform.FindChild("spr_head2")).gameObject;
        m_sprType1 = (m_objBtnProp1.transform.FindChild("spr_type1")).GetComponent<UISprite>();
        m_sprType2 = (m_objBtnProp2.transform.FindChild("spr_type2")).GetComponent<UISprite>();
        m_lblTowerNum = ((this.m_mainPanel.transform.FindChild("obj_towerNum/lbl_num"))).GetComponent<UILabel>();

        // In non-endless mode, chapter is passed by ref to GetInstanceType, and whatever value it
        // holds afterward is what m_lblTowerNum shows. For example, if the call rewrites it to a
        // number within its chapter, that number is displayed rather than the raw instance id.
        ushort chapter = GlobalRef.s_ri.m_currClickInstanceId;
        if (GlobalRef.s_ri.m_currentFightType == (byte)EFightType.ENDLESS)
        {
            //add sprTxtTower sprTxtCeng spriteName
            m_sprTxtTower.spriteName = "txt-wujin";
            m_sprTxtCeng.spriteName = "txt-guan";
            // Shows the endless pass number, which is always 1 at this point because of the reset
            // above.
            m_lblTowerNum.text = m_endlessCurrentPassNum.ToString();
        }
        else
        {
            // Picks the title sprite by instance type. A type other than the three listed leaves
            // the sprite name as the prefab set it.
            byte instanceType = GlobalRef.s_ri.GetInstanceType(ref chapter);
            if (instanceType == (byte)EInstanceType.CHAPTER_NORMAL)
            {
                m_sprTxtTower.spriteName = "txt1";
            }
            else if (instanceType == (byte)EInstanceType.CHAPTER_ELITE)
            {
                m_sprTxtTower.spriteName = "txt2";
            }
            else if (instanceType == (byte)EInstanceType.CHAPTER_MISSION)
            {
                m_sprTxtTower.spriteName = "txt3";
            }
            m_lblTowerNum.text = chapter.ToString();
        }
        // The order matters. InitPetHeadSelf fills the skill lists and shifts weights and scores.
        // InitPetHeadEnemy needs m_lblTowerNum, which was found above. InitPropStatus preloads
        // prop effects only into null slots, and InitSkillEffect runs last, so a hero skill with a
        // flag or release effect for the same type replaces the preloaded prefab.
        InitPetHeadSelf();
        InitPetHeadEnemy();
        InitPropStatus();
        InitSkillEffect();

        // Rebuilds the shared friend list every time this fight component starts.
        SaveTopMeFriend();
	}
    /// <summary>
    /// Polls a static flag raised elsewhere. Clearing it before calling KingSurfaceRef means each
    /// raise builds exactly one result panel.
    /// </summary>
    private void Update()
    {
        if (ParseKing.s_KingResultUpDate)
        {
            ParseKing.s_KingResultUpDate = false;
            KingSurfaceRef();
        }
    }
    /// <summary>
    /// Fills the player's portrait and name from the hero config, then builds the four skill lists
    /// from the hero's general skills. Passive skills of the four base types are applied here and
    /// never again. The element values are then scaled.
    /// </summary>
    private void InitPetHeadSelf()
    {
        //self头像名称初始化
        UIAtlas atlas = null;
        HeroConf conf = new HeroConf();
        if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_myBase.heroId, out conf))
        {
            // The hero id string is passed by ref to GetHeroName, and the label is localized with
            // whatever key that call leaves in it.
            UILocalize langLabel = (m_mainPanel.transform.FindChild("lbl_nameRole")).GetComponent<UILocalize>();
            if (langLabel != null)
            {
                string key = conf.id.ToString();
                HeroConfigManager.Instance().GetHeroName(ref key);
                langLabel.key = key;
                langLabel.Localize();
            }
            // The atlas is swapped only when one is found, but the sprite name is always set. A
            // missing atlas therefore leaves the previous atlas paired with the new sprite name.
            GlobalRef.s_gr.GetBigAtlas(conf.iconName, EItemType.HERO, out atlas);
            if (atlas != null)
            {
                (m_self.transform.FindChild("obj_head/spr_head")).GetComponent<UISprite>().atlas = atlas;
            }
            (m_self.transform.FindChild("obj_head/spr_head")).GetComponent<UISprite>().spriteName = conf.iconName.ToString();
        }

        //获取己方方英雄的信息
        HeroInfo heroinfo2 = new HeroInfo();
        // Zero entries are skipped. Each id is resolved to the player's SkillInfo, and the config
        // is then looked up by that SkillInfo's skillId. A skill is left out of all four lists if
        // either lookup fails, which keeps the lists aligned.
        if (GlobalRef.s_ri.GetHeroInfoById(m_currHeroId, ref heroinfo2))
        {
            foreach (ushort skill in heroinfo2.generalSkills)
            {
                if (skill != 0)
                {
                    SkillConf skillconf = new SkillConf();
                    SkillInfo skillinfo = new SkillInfo();
                    if (GlobalRef.s_ri.GetSkillInfoById(skill, ref skillinfo))
                    {
                        if (SkillConfigManager.Instance().getSkillConfById(skillinfo.skillId, out skillconf))
                        {
                            m_skillIdList.Add(skillinfo.skillId);
                            m_skillTypeList.Add(skillconf.skillType);
                            m_skillValuesList.Add(skillinfo.skillValue);
                            m_skillFlagValueList.Add(skillconf.preAndValue);
                        }
                    }
                }
            }
            //加入Hero属性
            m_heroYellowWind = heroinfo2.eWind;
            m_heroGreenEarth = heroinfo2.eEarth;
            m_heroBlueWater = heroinfo2.eWater;
            m_heroRedFire = heroinfo2.eFire;
            // Passives run after the raw element values are copied, so percentage boosts act on
            // the hero's own numbers. The byte count assumes fewer than 256 skills.
            byte count = (byte)m_skillIdList.Count;
            ushort skillid = 0;
            // Only these four types are applied at setup. Every other type is left for
            // TriggerPetSkill to roll during play, or ignored.
            for (byte j = 0; j < count; j++)
            {
                skillid = m_skillIdList[j];
                switch ((ESkillType)m_skillTypeList[j])
                {
                    case ESkillType.BASE_VALUE1:
                        {
                            ChangeHeroBaseScore(1, skillid);
                        }
                        break;
                    case ESkillType.BASE_VALUE2:
                        {
                            ChangeHeroBaseScore(2, skillid);
                        }
                        break;
                    case ESkillType.AddINTELLIGENCETIME:
                        {
                            ChangeIntellignceTime(skillid);
                        }
                        break;
                    case ESkillType.ADDREDSKULLPROBABILITY:
                        {
                            ChangeRedSkullProbability(skillid);
                        }
                        break;
                    default:
                        {
                        }
                        break;
                }
            }
            // Scaling comes after the passives, so flat bonuses are scaled too. For example, eWind
            // 100 with a flat +20 skill gives (100 + 20) × 0.35 = 42. A 10% boost gives 100 × 1.1
            // × 0.35 = 38.5.
            m_heroYellowWind *= 0.35f;
            m_heroGreenEarth *= 0.35f;
            m_heroBlueWater *= 0.35f;
            m_heroRedFire *= 0.35f;
        }
    }

    /// <summary>
    /// Fills the opponent portrait. King fights show the challenged player's hero. Otherwise a
    /// monster is shown: endless mode takes it from the mission entry for the current pass, and
    /// other modes use the instance's first monster.
    /// </summary>
    public void InitPetHeadEnemy()
    {
        //enemy头像名称初始化
        UIAtlas atlas = null;
        ushort monsterId = 0;
        // In king mode only the opponent's name and icon change, and the boss marker is always
        // hidden.
        if (GlobalRef.s_ri.m_currentFightType == (byte)EFightType.KING)
        {
            //只有对方头像需要改变
            HeroConf kingHero = new HeroConf();
            if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_currentChallengeKing.heroId, out kingHero))
            {
                (m_mainPanel.transform.FindChild("lbl_nameEnemy")).GetComponent<UILabel>().text = GlobalRef.s_ri.m_currentChallengeKing.name;
                GlobalRef.s_gr.GetBigAtlas(kingHero.iconName, EItemType.HERO, out atlas);
                if (atlas != null)
                {
                    (m_monster.transform.FindChild("obj_head/spr_head")).GetComponent<UISprite>().atlas = atlas;
                }
                (m_monster.transform.FindChild("obj_head/spr_head")).GetComponent<UISprite>().spriteName = kingHero.iconName.ToString();
                (m_monster.transform.FindChild("spr_boss")).gameObject.SetActive(false);
            }
        }
        else
        {
            // Endless mode picks the monster from the mission entry at the current pass number and
            // refreshes the tower label with that number.
            if (GlobalRef.s_ri.m_currentFightType == (byte)EFightType.ENDLESS)
            {
                monsterId = MissionConfigManager.Instance().m_mission[m_endlessCurrentPassNum].monsterId;
                m_lblTowerNum.text = m_endlessCurrentPassNum.ToString();
            }
            else
            {
                monsterId = currInstanceConf.monsters[0].id;
            }
            
            
            MonsterConf conf = new MonsterConf();
            // A monster id of 0 updates nothing, leaving the enemy portrait and labels as the
            // prefab set them.
            if (monsterId != 0)
            {
                if (MonsterConfigManager.Instance().GetMonsterConf(monsterId, out conf))
                {
                    UILocalize langLabel = ((m_mainPanel.transform.FindChild("lbl_nameEnemy"))).GetComponent<UILocalize>();
                    if (langLabel != null)
                    {
                        string key = conf.id.ToString();
                        MonsterConfigManager.Instance().GetMonsterName(ref key);
                        langLabel.key = key;
                        langLabel.Localize();
                    }
                    GlobalRef.s_gr.GetBigAtlas(conf.iconName, EItemType.MONSTER, out atlas);
                    if (atlas != null)
                    {
                        (m_monster.transform.FindChild("obj_head/spr_head")).GetComponent<UISprite>().atlas = atlas;
                    }
                    (m_monster.transform.FindChild("obj_head/spr_head")).GetComponent<UISprite>().spriteName = conf.iconName.ToString();
                    (m_monster.transform.FindChild("lbl_lv")).GetComponent<UILabel>().text = currInstanceConf.monsters[0].level.ToString();
                    // The boss marker shows only outside endless mode, on instance ids that are
                    // multiples of 5. For example, id 10 shows it and id 12 hides it.
                    if (GlobalRef.s_ri.m_currClickInstanceId % 5 == 0 && GlobalRef.s_ri.m_currentFightType != (byte)EFightType.ENDLESS)
                    {
                        (m_monster.transform.FindChild("spr_boss")).gameObject.SetActive(true);
                    }
                    else
                    {
                        (m_monster.transform.FindChild("spr_boss")).gameObject.SetActive(false);
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Preloads effect prefabs for each of the hero's general skills. Each nonzero entry is used
    /// directly as a config id. A config can supply a flag effect, a release effect, or both, and
    /// an empty or null path skips that load.
    /// </summary>
    private void InitSkillEffect()
    {
        HeroInfo heroinfo2 = new HeroInfo();
        if (GlobalRef.s_ri.GetHeroInfoById(m_currHeroId, ref heroinfo2))
        {
            foreach (ushort skill in heroinfo2.generalSkills)
            {
                if (skill != 0)
                {
                    SkillConf skillconf = new SkillConf();
                    if (SkillConfigManager.Instance().getSkillConfById(skill, out skillconf))
                    {
                        if (!System.String.IsNullOrEmpty(skillconf.effectFlag))
                        {
                            LoadSkillEffect(skillconf.skillType, skillconf.effectFlag, true);
                        }
                        if (!System.String.IsNullOrEmpty(skillconf.effectRelease))
                        {
                            LoadSkillEffect(skillconf.skillType, skillconf.effectRelease, false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads one prefab from the "Particle/SkillPrefab/" folder into the flag slot or the release
    /// slot for the skill type. Resources.Load returns null for a missing path, and the "as
    /// GameObject" cast gives null for a non-GameObject asset, so a bad path silently leaves the
    /// slot null.
    /// </summary>
    private void LoadSkillEffect(byte skillType_, string effectPath_, bool bFlag_)
    {
        if (bFlag_)
        {
            switch (skillType_)
            {
                case (byte)ESkillType.DESTROY_COL1:
                    {
                        // Each case overwrites the slot, so when two skills share a type the one
                        // loaded last wins.
                        m_flag4 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.DESTROY_COL24:
                    {
                        m_flag5 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.DESTROY_ROW1:
                    {
                        m_flag6 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.DESTROY_ROW24:
                    {
                        m_flag7 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.MAKE_COMMON:
                    {
                        m_flag9 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.MAKE_BOMB:
                    {
                        m_flag11 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.MAKE_CROSS_BOMB:
                    {
                        m_flag12 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.MAKE_SPECIAL_BOMB:
                    {
                        m_flag13 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.RANDOM6_DESTROY:
                    {
                        m_flag19 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.RANDOM_CHANGE_CHESS:
                    {
                        m_flag20 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.DESTROY_TYPE_CHESS:
                    {
                        m_flag21 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.DESTROY_COL_CHESS:
                    {
                        m_flag22 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.DESTROY_ROW_CHESS:
                    {
                        m_flag23 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                // Types without a flag slot only log their type number.
                default:
                    {
                        Debug.Log("Effect ChessType: " + skillType_);
                    }
                    break;
            }
        }
        else
        {
            switch (skillType_)
            {
                case (byte)ESkillType.DESTROY_COL1:
                    {
                        Release4 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.DESTROY_COL24:
                    {
                        Release5 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.DESTROY_ROW1:
                    {
                        Release6 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.DESTROY_ROW24:
                    {
                        Release7 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.MAKE_COMMON:
                    {
                        Release9 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.MAKE_BOMB:
                    {
                        Release11 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.MAKE_CROSS_BOMB:
                    {
                        // The cross-bomb release ignores effectPath_ and always loads the same
                        // three fixed prefabs. This is the same set InitPropStatus loads for the
                        // cross-bomb prop.
                        Release12 = Resources.Load("Particle/SkillPrefab/" + "lightning_xy") as GameObject;
                        m_release12Row = Resources.Load("Particle/SkillPrefab/LineLighting") as GameObject; 
                        Release12Col = Resources.Load("Particle/SkillPrefab/RowLighting") as GameObject;
                    }
                    break;
                case (byte)ESkillType.RANDOM6_DESTROY:
                    {
                        Release19 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.RANDOM_CHANGE_CHESS:
                    {
                        Release20 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.DESTROY_TYPE_CHESS:
                    {
                        Release21 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.DESTROY_COL_CHESS:
                    {
                        Release22 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                case (byte)ESkillType.DESTROY_ROW_CHESS:
                    {
                        Release23 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                // Random chess card has a release slot only; its flag path falls into the default
                // log above.
                case (byte)ESkillType.RANDOM_CHESS_CARD:
                    {
                        Release24 = Resources.Load("Particle/SkillPrefab/" + effectPath_) as GameObject;
                    }
                    break;
                default:
                    {
                        Debug.Log("Effect ChessType: " + skillType_);
                    }
                    break;
            }
        }
    }


    /// <summary>
    /// Estimates one enemy attack. Each enemy adds attack × level × step × 5 × 3 × 1, divided by
    /// one random divisor from 30 to 59 that is shared by all enemies in the call. For example,
    /// attack 20, level 2 and step 10 give 6000; divided by 40 that is 150. The result then falls
    /// between 150 and 164.
    /// </summary>
    public int GetEnemyOnceScore()
    {
        int enemyBaseAttack = 0;
        // The int overload of Random.Range excludes its upper bound, so the divisor is 30 to 59
        // and never 0.
        int randomCoefficient = UnityEngine.Random.Range(30, 60);
        for (byte i = 0; i < m_enemyId.Count; i++)
        {
            // Each enemy's term is truncated to int separately before summing, so small terms can
            // drop to 0.
            enemyBaseAttack += (int)(m_enemyBaseAttack[i] * m_enemyLv[i] * m_enemyStep[i] * m_enemyBascScore * m_enemyDestroyNum * m_enemyQualityCoef / randomCoefficient);
        }
        // The upper bound is exclusive: a sum of 150 gives Range(150, 165), which returns 150 to
        // 164. A sum of 0 gives Range(0, 0), which returns 0.
        return UnityEngine.Random.Range(enemyBaseAttack, (int)(enemyBaseAttack * 1.1f));
    }

    /// <summary>
    /// Rolls every hero skill against the piece type the plate records as clicked. At most one
    /// board-altering skill fires per call; score skills are not limited. A successful roll sets a
    /// flag on ChessPlate, records the skill id, marks a trigger and plays a sound.
    /// </summary>
    public void TriggerPetSkill(List<ushort> chessList_, List<ushort> clickList_)
    {
        // Cleared by the first board-altering skill that succeeds, which blocks every later one in
        // this call. The extra-score cases ignore it.
        bool isSure = true;
        byte count = (byte)m_skillIdList.Count;
        ushort skillid = 0;
        for (byte j = 0; j < count; j++)
        {
            skillid = m_skillIdList[j];
            switch ((ESkillType)m_skillTypeList[j])
            {
                case ESkillType.DESTROY_COL1:
                    {
                        if (isSure)
                        {
                            // The config chessType is a bit mask, and TriggerChessType checks the
                            // clicked type's bit.
                            if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                // Random.Range(1, 100) yields 1 to 99. A value of 30 succeeds on
                                // 30 of 99 rolls, a value of 100 or more always succeeds, and 0
                                // never does.
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    isSure = false;
                                    
                                    m_chessPlate.BDestroyCol1 = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayTriggerSkillAC();
                                }
                            }
                        }
                    }
                    break;
                case ESkillType.DESTROY_COL24:
                    {
                       
                        if (isSure)
                        {
                            if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    isSure = false;
                                    m_chessPlate.BDestroyCol24 = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayTriggerSkillAC();
                                }
                            }
                        }
                    }
                    break;
                case ESkillType.DESTROY_ROW1:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    isSure = false;
                                    m_chessPlate.BDestroyRow1 = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayTriggerSkillAC();
                                }
                            }
                        }
                    }
                    break;
                case ESkillType.DESTROY_ROW24:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    isSure = false;
                                    m_chessPlate.BDestroyRow24 = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayTriggerSkillAC();
                                }
                            }
                        }
                    }
                    break;
                case ESkillType.MAKE_COMMON:
                    {
                        if (isSure)
                        {
                            // Two modes, chosen by the config flag. With flag 3 the skill value is
                            // the chance and the count is fixed at 5. Otherwise the config
                            // skillProbability is the chance and the skill value becomes the
                            // count.
                            float skillProbability = SkillConfigManager.Instance().m_localSkillConf[skillid].skillProbability;
                            if (m_skillFlagValueList[j] == 3)
                            {
                                //全换成普通
                                if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                                {
                                    if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                    {
                                        isSure = false;
                                        m_chessPlate.BMakeCommon = true;
                                        m_releaseSkillId = skillid;
                                        m_makeCommonNum = 5;
                                        m_bTriggerSkill = true;
                                        PlayTriggerSkillAC();
                                    }
                                }
                            }
                            else
                            {
                                if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                                {
                                    if (UnityEngine.Random.Range(1, 100) <= skillProbability)
                                    {
                                        isSure = false;
                                        m_chessPlate.BMakeCommon = true;
                                        m_releaseSkillId = skillid;
                                        // Casting to byte truncates the fraction, so a value of
                                        // 8.7 becomes 8.
                                        m_makeCommonNum = (byte)m_skillValuesList[j];
                                        m_bTriggerSkill = true;
                                        PlayTriggerSkillAC();
                                    }
                                }
                            }
                        }
                    }
                    break;
                case ESkillType.MAKE_BOMB:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    isSure = false;
                                    m_chessPlate.BSkillBomb = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayCreateBombAC();
                                }
                            }
                        }
                    }
                    break;
                case ESkillType.MAKE_CROSS_BOMB:
                    {
                        if (isSure)
                        {
                            // The probability is rolled before the type check, and the 3-star flag
                            // is required. Whatever the outcome, the flag is cleared here, but
                            // only if no earlier skill already claimed the trigger; otherwise it
                            // stays set.
                            if (m_chessPlate.BTriggerRowCol3Star && UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                            {
                                if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                                {
                                    isSure = false;
                                    m_chessPlate.BCrossBomb = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayCreateBombAC();
                                }
                            }
                            m_chessPlate.BTriggerRowCol3Star = false;
                        }
                    }
                    break;
                case ESkillType.MAKE_SPECIAL_BOMB:
                    {
                        if (isSure)
                        {
                            // Same pattern as the cross bomb, but it needs the 5-star flag.
                            // Clearing that flag here also hides it from an EXTRA_SCORE2 entry
                            // that comes later in the list.
                            if (m_chessPlate.BTrigger5Star && UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                            {
                                if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                                {
                                    isSure = false;
                                    m_chessPlate.BSpecialBomb = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayCreateBombAC();
                                }
                            }
                            m_chessPlate.BTrigger5Star = false;
                        }
                    }
                    break;
                // Adds its bonus whenever the type matches, even after another skill has fired,
                // and it never touches isSure.
                case ESkillType.EXTRA_SCORE1:
                    {
                        ExtraScore1(m_chessPlate.ClickChessType, skillid);
                    }
                    break;
                case ESkillType.EXTRA_SCORE2:
                    {
                        // Needs either the 4-star or the 5-star flag. An earlier MAKE_SPECIAL_BOMB
                        // entry may already have cleared the 5-star one.
                        if (m_chessPlate.BTrigger4Star || m_chessPlate.BTrigger5Star)
                        {
                            ExtraScore2(skillid);
                        }
                    }
                    break;
                case ESkillType.RANDOM6_DESTROY:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    isSure = false;
                                    m_chessPlate.BRandom6Destroy = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayCreateBombAC();
                                }
                            }
                        }
                    }
                    break;
                case ESkillType.RANDOM_CHANGE_CHESS:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    isSure = false;
                                    m_chessPlate.BRandomChangeChess = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayFlashCardAC();
                                }
                            }
                        }
                    }
                    break;
                case ESkillType.DESTROY_TYPE_CHESS:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    isSure = false;
                                    m_chessPlate.BDestroyTypeChess = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayCreateBombAC();
                                }
                            }
                        }
                    }
                    break;
                case ESkillType.DESTROY_COL_CHESS:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    isSure = false;
                                    m_chessPlate.BDestroyColChess = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayCreateFlameAC();
                                }
                            }
                        }
                    }
                    break;
                case ESkillType.DESTROY_ROW_CHESS:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)m_chessPlate.ClickChessType, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    isSure = false;
                                    m_chessPlate.BDestroyRowChess = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayCreateFlameAC();
                                }
                            }
                        }
                    }
                    break;
                case ESkillType.EXTRA_SCORE3:
                    {
                        if (m_chessPlate.BTrigger4Star)
                        {
                            // clickList_[0] packs the row into its high byte and the column into
                            // its low byte. For example, 0x0304 is row 3, column 4. clickList_
                            // must be non-empty whenever the 4-star flag is set and the hero has
                            // this skill.
                            byte Row = (byte)(clickList_[0] >> 8);
                            byte Col = (byte)clickList_[0];
                            // Compares the clicked cell's type to the config chessType by plain
                            // equality, not as a bit mask.
                            if ((int)m_chessPlate.MChessesData[Row, Col].ChessType == SkillConfigManager.Instance().m_localSkillConf[skillid].chessType)
                            {
                                if(UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    m_chessPlate.BExtraScore3 = true;
                                    // The bonus is a flat 10 no matter what the skill value is;
                                    // the skill value only sets the chance.
                                    m_skillExtraScore += 10;
                                }
                            }
                        }
                    }
                    break;
                default:
                    {
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Same rolls as the first overload, but it tests the given chessType_ and reports which skills
    /// fired. It also handles two more types: CREATE_COMMON_RATIO and RANDOM_CHESS_CARD.
    /// </summary>
    public void TriggerPetSkill(List<ushort> chessList_, List<ushort> clickList_, EChessType chessType_, out ushort[] triggerSkillId)
    {
        // A fresh 42-slot array on each call. A slot stays 0 unless its skill fired. Most slots
        // share the number suffix of the matching effect fields, for example 4 for DESTROY_COL1.
        triggerSkillId = new ushort[42];
        bool isSure = true;
        byte count = (byte)m_skillIdList.Count;
        ushort skillid = 0;
        for (byte j = 0; j < count; j++)
        {
            skillid = m_skillIdList[j];
            switch ((ESkillType)m_skillTypeList[j])
            {
                case ESkillType.DESTROY_COL1:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    // Slot 4 pairs with m_flag4 and Release4. The other cases
                                    // follow the same number scheme up to 24, then 37 and 41.
                                    triggerSkillId[4] = skillid;
                                    isSure = false;
                                    m_chessPlate.BDestroyCol1 = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayTriggerSkillAC();
                                }
                            }
                        }
                    }
                    break;
                case ESkillType.DESTROY_COL24:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    triggerSkillId[5] = skillid;
                                    isSure = false;
                                    m_chessPlate.BDestroyCol24 = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayTriggerSkillAC();
                                }
                            }
                        }
                        break;
                    }
                case ESkillType.DESTROY_ROW1:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    triggerSkillId[6] = skillid;
                                    isSure = false;
                                    m_chessPlate.BDestroyRow1 = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayTriggerSkillAC();
                                }
                            }
                        }
                        break;
                    }
                case ESkillType.DESTROY_ROW24:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    triggerSkillId[7] = skillid;
                                    isSure = false;
                                    m_chessPlate.BDestroyRow24 = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayTriggerSkillAC();
                                }
                            }
                        }
                        break;
                    }
                case ESkillType.MAKE_COMMON:
                    {
                        if (isSure)
                        {
                            // As in the first overload: flag 3 uses the skill value as the chance
                            // and 5 as the count. Otherwise the config probability is the chance
                            // and the skill value is the count.
                            float skillProbability = SkillConfigManager.Instance().m_localSkillConf[skillid].skillProbability;
                            if (m_skillFlagValueList[j] == 3)
                            {
                                //全换成普通
                                if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                                {
                                    if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                    {
                                        triggerSkillId[9] = skillid;
                                        isSure = false;
                                        m_chessPlate.BMakeCommon = true;
                                        m_releaseSkillId = skillid;
                                        m_makeCommonNum = 5;
                                        m_bTriggerSkill = true;
                                        PlayTriggerSkillAC();
                                    }
                                }
                            }
                            else
                            {
                                if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                                {
                                    if (UnityEngine.Random.Range(1, 100) <=skillProbability)
                                    {
                                        triggerSkillId[9] = skillid;
                                        isSure = false;
                                        m_chessPlate.BMakeCommon = true;
                                        m_releaseSkillId = skillid;
                                        m_makeCommonNum = (byte)m_skillValuesList[j];
                                        m_bTriggerSkill = true;
                                        PlayTriggerSkillAC();
                                    }
                                }
                            }
                        }
                        break;
                    }
                case ESkillType.MAKE_BOMB:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    triggerSkillId[11] = skillid;
                                    isSure = false;
                                    m_chessPlate.BSkillBomb = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayCreateBombAC();
                                }
                            }
                        }
                        break;
                    }
                case ESkillType.MAKE_CROSS_BOMB:
                    {
                        if (isSure)
                        {
                            // The 3-star flag is consumed here after the roll whenever no earlier
                            // skill has claimed the trigger.
                            if (m_chessPlate.BTriggerRowCol3Star && UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                            {
                                if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                                {
                                    triggerSkillId[12] = skillid;
                                    isSure = false;
                                    m_chessPlate.BCrossBomb = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayCreateBombAC();
                                }
                            }
                            m_chessPlate.BTriggerRowCol3Star = false;
                        }
                        break;
                    }
                case ESkillType.MAKE_SPECIAL_BOMB:
                    {
                        if (isSure)
                        {
                            // The checks are nested in the order flag, roll, type. The 5-star flag
                            // is cleared afterward, as long as no earlier skill claimed the
                            // trigger.
                            if (m_chessPlate.BTrigger5Star)
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                                    {
                                        triggerSkillId[13] = skillid;
                                        isSure = false;
                                        m_chessPlate.BSpecialBomb = true;
                                        m_releaseSkillId = skillid;
                                        m_bTriggerSkill = true;
                                        PlayCreateBombAC();
                                    }
                                }
                            }
                            m_chessPlate.BTrigger5Star = false;
                        }
                        break;
                    }
                case ESkillType.EXTRA_SCORE1:
                    {
                        // Slot 14 is filled whenever the hero has this skill, even when
                        // ExtraScore1 adds nothing because the type does not match.
                        triggerSkillId[14] = skillid;
                        ExtraScore1(chessType_, skillid);
                        break;
                    }
                case ESkillType.EXTRA_SCORE2:
                    {
                        if (m_chessPlate.BTrigger4Star || m_chessPlate.BTrigger5Star)
                        {
                            // Slot 15 is recorded only when a 4-star or 5-star flag is still set
                            // at this point in the loop.
                            triggerSkillId[15] = skillid;
                            ExtraScore2(skillid);
                        }
                        break;
                    }
                case ESkillType.RANDOM6_DESTROY:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    triggerSkillId[19] = skillid;
                                    isSure = false;
                                    m_chessPlate.BRandom6Destroy = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayCreateBombAC();
                                }
                            }
                        }
                        break;
                    }
                case ESkillType.RANDOM_CHANGE_CHESS:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    triggerSkillId[20] = skillid;
                                    isSure = false;
                                    m_chessPlate.BRandomChangeChess = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayFlashCardAC();
                                }
                            }
                        }
                        break;
                    }
                case ESkillType.DESTROY_TYPE_CHESS:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    triggerSkillId[21] = skillid;
                                    isSure = false;
                                    m_chessPlate.BDestroyTypeChess = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayCreateBombAC();
                                }
                            }
                        }
                        break;
                    }
                case ESkillType.DESTROY_COL_CHESS:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    triggerSkillId[22] = skillid;
                                    isSure = false;
                                    m_chessPlate.BDestroyColChess = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayCreateFlameAC();
                                }
                            }
                        }
                        break;
                    }
                case ESkillType.DESTROY_ROW_CHESS:
                    {
                        if (isSure)
                        {
                            if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    triggerSkillId[23] = skillid;
                                    isSure = false;
                                    m_chessPlate.BDestroyRowChess = true;
                                    m_releaseSkillId = skillid;
                                    m_bTriggerSkill = true;
                                    PlayCreateFlameAC();
                                }
                            }
                        }
                        break;
                    }
                case ESkillType.EXTRA_SCORE3:
                    {
                        if (m_chessPlate.BTrigger4Star)
                        {
                            byte Row = (byte)(clickList_[0] >> 8);
                            byte Col = (byte)clickList_[0];
                            if ((int)m_chessPlate.MChessesData[Row, Col].ChessType == SkillConfigManager.Instance().m_localSkillConf[skillid].chessType)
                            {
                                if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                                {
                                    triggerSkillId[24] = skillid;
                                    m_chessPlate.BExtraScore3 = true;
                                    m_skillExtraScore += 10;
                                }
                            }
                        }
                        break;
                    }
                // Not gated by isSure, so it can fire after another skill has fired, yet it still
                // blocks any later gated skill. It always reads clickList_[0], which must
                // therefore be non-empty whenever the hero has this skill.
                case ESkillType.CREATE_COMMON_RATIO:
                    {
                        byte Row = (byte)(clickList_[0] >> 8);
                        byte Col = (byte)clickList_[0];
                        if ((int)m_chessPlate.MChessesData[Row, Col].ChessType == SkillConfigManager.Instance().m_localSkillConf[skillid].chessType)
                        {
                            if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                            {
                                triggerSkillId[37] = skillid;
                                isSure = false;
                                // Sets BPurpleDestroy on the plate and records slot 37.
                                m_chessPlate.BPurpleDestroy = true;
                                m_releaseSkillId = skillid;
                                m_bTriggerSkill = true;
                                PlayFlashCardAC();
                            }
                        }

                        break;
                    }
                // Also ungated by isSure, and it still clears it, so it can fire alongside an
                // earlier skill. Its flag is BRandomChessCard and its slot is 41.
                case ESkillType.RANDOM_CHESS_CARD:
                    {
                        if (TriggerChessType((int)chessType_, SkillConfigManager.Instance().m_localSkillConf[skillid].chessType))
                        {
                            if (UnityEngine.Random.Range(1, 100) <= m_skillValuesList[j])
                            {
                                triggerSkillId[41] = skillid;
                                isSure = false;
                                m_chessPlate.BRandomChessCard = true;
                                m_releaseSkillId = skillid;
                                m_bTriggerSkill = true;
                                PlayFlashCardAC();
                            }
                        }
                        break;
                    }
                default:
                    {
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Each Play helper is a single NGUITools.PlaySound call on an inspector-assigned clip.
    /// </summary>
    private void PlayTriggerSkillAC()
    {
        NGUITools.PlaySound(m_triggerSkillAC);
    }

    private void PlayFlashCardAC()
    {
        NGUITools.PlaySound(m_flashCardAC);
    }
    private void PlayCreateBombAC()
    {
        NGUITools.PlaySound(m_createBombAC);
    }
    /// <summary>
    /// Public, unlike the other three sound helpers, so other components can play the flame sound
    /// directly.
    /// </summary>
    public void PlayCreateFlameAC()
    {
        NGUITools.PlaySound(m_createFlame);
    }


    /// <summary>
    /// Applies one base-value passive. Only skillType_ 1 does anything here. preAndValue 1 treats
    /// the value as a percent and 2 treats it as a flat amount. Types 1 to 4 raise the hero's
    /// element values, and types 5 to 9 raise ChessPlate's per-type scores.
    /// </summary>
    private void ChangeHeroBaseScore(byte skillType_, ushort skillId_)
    {
        byte flagValue = SkillConfigManager.Instance().m_localSkillConf[skillId_].preAndValue;
        float value = 0.0f;
        // Looks up the skill's value by scanning the list; the last entry with a matching id wins.
        // An id that is not found leaves the value at 0, which changes nothing.
        for (byte i = 0; i < m_skillIdList.Count; i++)
        {
            if (m_skillIdList[i] == skillId_)
            {
                value = m_skillValuesList[i];
            }
        }
        if (skillType_ == 1)
        {
            // Percent mode scales each selected element by its own value. For example, value 20
            // turns m_heroRedFire 50 into 60. Piece scores instead grow by a share of
            // ChessBaseScore: with ChessBaseScore 10 and value 20, PurpleScore gains 2.
            if (flagValue == 1)
            {
                if (TriggerChessType(1, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_heroYellowWind += (m_heroYellowWind * (value / 100));
                }
                if (TriggerChessType(2, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_heroGreenEarth += (m_heroGreenEarth * (value / 100));
                }
                if (TriggerChessType(3, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_heroBlueWater += (m_heroBlueWater * (value / 100));
                }
                if (TriggerChessType(4, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_heroRedFire += (m_heroRedFire * (value / 100));
                }
                if (TriggerChessType(5, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessPlate.PurpleScore += m_chessPlate.ChessBaseScore * (value / 100);
                }
                if (TriggerChessType(6, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessPlate.CoinScore += m_chessPlate.ChessBaseScore * (value / 100);
                }
                if (TriggerChessType(7, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessPlate.RedSkullScore += m_chessPlate.ChessBaseScore * (value / 100);
                }
                if (TriggerChessType(8, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessPlate.GraySkullScore += m_chessPlate.ChessBaseScore * (value / 100);
                }
                if (TriggerChessType(9, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessPlate.CommonScore += m_chessPlate.ChessBaseScore * (value / 100);
                }
            }
            else if (flagValue == 2)
            {
                // Flat mode adds the raw value to each type whose bit is set in the config mask.
                // The hero element values are scaled by 0.35 only later.
                if (TriggerChessType(1, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_heroYellowWind += value;
                }
                if (TriggerChessType(2, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_heroGreenEarth += value;
                }
                if (TriggerChessType(3, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_heroBlueWater += value;
                }
                if (TriggerChessType(4, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_heroRedFire += value;
                }
                if (TriggerChessType(5, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessPlate.PurpleScore += value;
                }
                if (TriggerChessType(6, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessPlate.CoinScore += value;
                }
                if (TriggerChessType(7, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessPlate.RedSkullScore += value;
                }
                if (TriggerChessType(8, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessPlate.GraySkullScore += value;
                }
                if (TriggerChessType(9, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessPlate.CommonScore += value;
                }
            }
        }
    }

    /// <summary>
    /// Lowers every enemy's base attack by the skill's value; the last matching id supplies the
    /// value.
    /// </summary>
    private void ChangeEnemyBaseScore(ushort skillId_)
    {
        ushort value = 0;
        for (byte i = 0; i < m_skillIdList.Count; i++)
        {
            if (m_skillIdList[i] == skillId_)
            {
                value = (ushort)m_skillValuesList[i];
            }
        }
        for (byte j = 0; j < m_enemyBaseAttack.Count; j++)
        {
            // This is ushort arithmetic. In the default unchecked context, a value larger than an
            // attack wraps around to a large number instead of stopping at 0.
            m_enemyBaseAttack[j] -= value;
        }
    }
    /// <summary>
    /// Shortens the hint delay by the skill's value, with a floor of 1 second. For example, 3 − 2.5
    /// = 0.5, which is raised to 1.0.
    /// </summary>
    private void ChangeIntellignceTime(ushort skillId_)
    {
        for (byte i = 0; i < m_skillIdList.Count; i++)
        {
            if (m_skillIdList[i] == skillId_)
            {
                m_intelligenceTipsTime -= m_skillValuesList[i];
            }
            // The floor is checked on every loop pass, so it holds even if the id appears more
            // than once.
            if(m_intelligenceTipsTime < 1.0f)
            {
                m_intelligenceTipsTime = 1.0f;
            }
        }
    }

    /// <summary>
    /// Takes weight evenly from the four colour weights and gives it to each type in the skill's
    /// mask. With the default float weights this can push the colour weights below zero.
    /// </summary>
    private void ChangeRedSkullProbability(ushort skillId_)
    {
        for (byte i = 0; i < m_skillIdList.Count; i++)
        {
            if (m_skillIdList[i] == skillId_)
            {
                // A skill value of 5 gives (5 / 100) × 10000 = 500. Integer division gives 500 / 4
                // = 125, so each colour loses 125 and each masked type gains 500. The uint casts
                // drop fractions; 502 would give 125, with the remainder lost.
                uint value = (uint)((m_skillValuesList[i] / 100) * 10000);
                uint tyValue = value / (uint)4;
                m_chessRatioYellow -= tyValue;
                m_chessRatioGreen -= tyValue;
                m_chessRatioBlue -= tyValue;
                m_chessRatioRed -= tyValue;
            
                if (TriggerChessType(1, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessRatioYellow += value;
                }
                if (TriggerChessType(2, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessRatioGreen += value;
                }
                if (TriggerChessType(3, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessRatioBlue += value;
                }
                if (TriggerChessType(4, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessRatioRed += value;
                }
                if (TriggerChessType(5, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessRatioPurple += value;
                }
                if (TriggerChessType(6, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessRatioCoin += value;
                }
                if (TriggerChessType(7, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessRatioRedSkull += value;
                }
                if (TriggerChessType(8, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessRatioGraySkull += value;
                }
                if (TriggerChessType(9, SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType))
                {
                    m_chessRatioCommon += value;
                }
            }
        }
    }

    /// <summary>
    /// Adds the skill's value, truncated to int, when the piece type equals the config chessType.
    /// The comparison is plain equality, not a bit-mask test. The last matching id supplies the
    /// value.
    /// </summary>
    private void ExtraScore1(EChessType chessType_, ushort skillId_)
    {
        int skillvalue = 0;
        for (byte i = 0; i < m_skillIdList.Count; i++)
        {
            if (m_skillIdList[i] == skillId_)
            {
                skillvalue = (int)m_skillValuesList[i];
            }
        }
        // Because this compares whole values, a mask that covers several types matches only when
        // its raw number equals the enum value.
        if (chessType_ == (EChessType)SkillConfigManager.Instance().m_localSkillConf[skillId_].chessType)
        {
            m_skillExtraScore += skillvalue;
        }
    }

    /// <summary>
    /// Adds the skill's value with no condition. Callers only invoke it when a 4-star or 5-star
    /// flag is set.
    /// </summary>
    private void ExtraScore2(ushort skillId_)
    {
        int skillvalue = 0;
        for (byte i = 0; i < m_skillIdList.Count; i++)
        {
            if (m_skillIdList[i] == skillId_)
            {
                skillvalue = (int)m_skillValuesList[i];
            }
        }
        m_skillExtraScore += skillvalue;
    }

    /// <summary>
    /// 返回类型的结果
    /// </summary>
    /// <param name="chessType_">比较的类型</param>
    /// <param name="skillChessType_">技能对应的卡片类型的位运算的值</param>
    /// <returns></returns>
    private bool TriggerChessType(int chessType_, int skillChessType_)
    {
        // For i from 1 to 30, the test holds only when i equals chessType_ and that bit is set in
        // the mask. For example, mask 22 (binary 10110) matches types 1, 2 and 4. Type 0 and types
        // above 30 never match.
        for (int i = 1; i < 31; i++)
        {
            if (1 << chessType_ == ((1 << i) & skillChessType_))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Init Prop Status
    /// </summary>
    private void InitPropStatus()
    {
        // The starting counts come from the diamond field of shop entries 10001 and 10002, cast to
        // byte. Both replace the field defaults.
        m_surplusHintFinger = (byte)ShopConfigManager.Instance().m_saleItems[10001].diamond;
        m_surplusExplode = (byte)ShopConfigManager.Instance().m_saleItems[10002].diamond;
        // An id of 0 skips the mapping, so the slot keeps its current type, which is the enum
        // default on a new component.
        if (GlobalRef.s_ri.m_currProp[0] != 0)
        {
            m_currPropType1 = GetPropTypeById(GlobalRef.s_ri.m_currProp[0]);
        }
        if (GlobalRef.s_ri.m_currProp[1] != 0)
        {
            m_currPropType2 = GetPropTypeById(GlobalRef.s_ri.m_currProp[1]);
        }
        
        // An empty slot disables its button, hides its icons and destroys its cooldown overlay.
        if (m_currPropType1 == EPropType.NONE)
        {
            m_objBtnProp1.GetComponent<UIButton>().isEnabled = false;
            m_sprProp1.SetActive(false);
            m_sprType1.gameObject.SetActive(false);
            Object.Destroy(m_coolDownPref1);
        }
        else
        {
            m_sprProp1.GetComponent<UISprite>().spriteName = GlobalRef.s_ri.m_currProp[0].ToString();
            // The three passive props take effect once at setup. Their button is turned into an
            // inert icon and their type badge is hidden.
            if (m_currPropType1 == EPropType.ADDRATIO || m_currPropType1 == EPropType.STRONGHEART || m_currPropType1 == EPropType.DRAGONTEAR)
            {
                SetPassivePropsStatus(1);
                m_sprType1.gameObject.SetActive(false);
            }
            else
            {
                m_sprType1.gameObject.SetActive(true);
            }
        }

        if (m_currPropType2 == EPropType.NONE)
        {
            m_objBtnProp2.GetComponent<UIButton>().isEnabled = false;
            m_sprProp2.SetActive(false);
            m_sprType2.gameObject.SetActive(false);
            Object.Destroy(m_coolDownPref2);
        }
        else
        {
            m_sprProp2.GetComponent<UISprite>().spriteName = GlobalRef.s_ri.m_currProp[1].ToString();
            if (m_currPropType2 == EPropType.ADDRATIO || m_currPropType2 == EPropType.STRONGHEART || m_currPropType2 == EPropType.DRAGONTEAR)
            {
                SetPassivePropsStatus(2);
                m_sprType2.gameObject.SetActive(false);
            }
            else
            {
                m_sprType2.gameObject.SetActive(true);
            }
        }

        // The checks use OR, so ADDRATIO is applied once even if both slots hold it.
        if (m_currPropType1 == EPropType.ADDRATIO || m_currPropType2 == EPropType.ADDRATIO)
        {
            PropAddRatio(0.1f);
        } 
        if (m_currPropType1 == EPropType.STRONGHEART || m_currPropType2 == EPropType.STRONGHEART)
        {
            // Holding STRONGHEART in either slot raises the score to 2.
            m_strongHeartScore = 2;
        }
        // Loads the cross-bomb effects only into empty slots, so prefabs already loaded are kept.
        // InitSkillEffect runs afterward and can still replace them.
        if (m_currPropType1 == EPropType.CROSSBOMB || m_currPropType2 == EPropType.CROSSBOMB)
        {
            //初始化特效
            if (m_flag12 == null)
            {
                m_flag12 = Resources.Load("Particle/SkillPrefab/CrossLightingFlag") as GameObject;
            }
            if (m_release12 == null)
            {
                m_release12 = Resources.Load("Particle/SkillPrefab/" + "lightning_xy") as GameObject;
                m_release12Row = Resources.Load("Particle/SkillPrefab/LineLighting") as GameObject; 
                m_release12Col = Resources.Load("Particle/SkillPrefab/RowLighting") as GameObject;
            }
        }
        if (m_currPropType1 == EPropType.SAMECHESSBOMB || m_currPropType2 == EPropType.SAMECHESSBOMB)
        {
            //初始化特效
            if (m_flag21 == null)
            {
                m_flag21 = Resources.Load("Particle/SkillPrefab/SameDestoryFlag") as GameObject;
            }
            if (m_release21 == null)
            {
                m_release21 = Resources.Load("Particle/SkillPrefab/Normal") as GameObject;
            }
        }
        // Both slots are refreshed. Only hint-finger and trigger-explode write a number; other
        // types leave the label as it was.
        SetPropNum(m_currPropType1);
        SetPropNum(m_currPropType2);
    }

    /// <summary>
    /// Disables the button's click components and destroys its sound component for slot 1 or 2.
    /// Unlike SetPassivePropsStatus, it keeps the cooldown overlay.
    /// </summary>
    private void SetAddRatioStatus(byte type_)
    {
        if (type_ == 1)
        {
            m_objBtnProp1.GetComponent<UIButton>().enabled = false;
            m_objBtnProp1.GetComponent<UIButtonMessage>().enabled = false;
            Object.Destroy(m_objBtnProp1.GetComponent<UIButtonSound>());
        }
        else if (type_ == 2)
        {
            m_objBtnProp2.GetComponent<UIButton>().enabled = false;
            m_objBtnProp2.GetComponent<UIButtonMessage>().enabled = false;
            Object.Destroy(m_objBtnProp2.GetComponent<UIButtonSound>());
        }
    }

    /// <summary>
    /// Makes the slot inert: the UIButton and UIButtonMessage components are disabled, and the
    /// sound and the cooldown overlay are destroyed. Object.Destroy takes effect at the end of the
    /// frame. Any other type_ does nothing.
    /// </summary>
    private void SetPassivePropsStatus(byte type_)
    {
        if (type_ == 1)
        {
            m_objBtnProp1.GetComponent<UIButton>().enabled = false;
            m_objBtnProp1.GetComponent<UIButtonMessage>().enabled = false;
            Object.Destroy(m_objBtnProp1.GetComponent<UIButtonSound>());
            Object.Destroy(m_coolDownPref1);
        }
        else if (type_ == 2)
        {
            m_objBtnProp2.GetComponent<UIButton>().enabled = false;
            m_objBtnProp2.GetComponent<UIButtonMessage>().enabled = false;
            Object.Destroy(m_objBtnProp2.GetComponent<UIButtonSound>());
            Object.Destroy(m_coolDownPref2);
        }

    }

    /// <summary>
    /// Adds ratio_ × ChessBaseScore to all nine per-type scores. For example, 0.1 with
    /// ChessBaseScore 10 adds 1 to each.
    /// </summary>
    private void PropAddRatio(float ratio_)
    {
        m_chessPlate.YellowScore += m_chessPlate.ChessBaseScore * ratio_;
        m_chessPlate.GreenScore += m_chessPlate.ChessBaseScore * ratio_;
        m_chessPlate.BlueScore += m_chessPlate.ChessBaseScore * ratio_;
        m_chessPlate.RedScore += m_chessPlate.ChessBaseScore * ratio_;
        m_chessPlate.PurpleScore += m_chessPlate.ChessBaseScore * ratio_;
        m_chessPlate.CoinScore += m_chessPlate.ChessBaseScore * ratio_;
        m_chessPlate.GraySkullScore += m_chessPlate.ChessBaseScore * ratio_;
        m_chessPlate.RedSkullScore += m_chessPlate.ChessBaseScore * ratio_;
        m_chessPlate.CommonScore += m_chessPlate.ChessBaseScore * ratio_;
    }

    /// <summary>
    /// Handles slot 1. It spends one charge, disables the button once the count reaches 0, and
    /// queues a UseProp tagged with id 1 and the prop's cooldown. Passive types fall through to the
    /// empty default.
    /// </summary>
    private void BtnProp1() 
    {
        // Resets the intelligence tips before any prop work, so even a press on a passive slot
        // resets them.
        m_chessPlate.ResetIntelligenceTips();
        switch (m_currPropType1)
        {
            
            case EPropType.HINTFINGER:
                {
                    // The counter is a byte and the button is disabled when it reaches 0. If both
                    // slots hold hint-finger, a press on either spends from the shared count.
                    m_surplusHintFinger--;
                    if (m_surplusHintFinger < 1)
                    {
                        m_objBtnProp1.GetComponent<UIButton>().isEnabled = false;
                    }
                    UseProp useprop1 = new UseProp();
                    useprop1.id = 1;
                    useprop1.propType = EPropType.HINTFINGER;
                    useprop1.cdTime = m_hintFingerTime;
                    m_usePropList.Add(useprop1);
                    // The prop is processed at once only while the plate is steady; otherwise the
                    // entry waits in m_usePropList.
                    if (m_chessPlate.SteadyChessPlate())
                    {
                        m_chessPlate.CheckProp();
                    }
                    SetPropNum1(EPropType.HINTFINGER);
                }
                break;
            case EPropType.TRIGGEREXPLODE:
                {
                    m_surplusExplode--;
                    if (m_surplusExplode < 1)
                    {
                        m_objBtnProp1.GetComponent<UIButton>().isEnabled = false;
                    }
                    UseProp useprop = new UseProp();
                    useprop.id = 1;
                    useprop.propType = EPropType.TRIGGEREXPLODE;
                    useprop.cdTime = m_triggerExplodeTime;
                    m_usePropList.Add(useprop);
                    if(m_chessPlate.SteadyChessPlate())
                    {
                        m_chessPlate.CheckProp();
                    }
                    SetPropNum1(EPropType.TRIGGEREXPLODE);
                }
                break;
            default:
                {
                }
                break;
        }
    }

    /// <summary>
    /// Mirror of BtnProp1 for slot 2: entries carry id 2, and the slot 2 button and label are
    /// updated.
    /// </summary>
    private void BtnProp2() 
    {
        m_chessPlate.ResetIntelligenceTips();
        switch (m_currPropType2)
        {
            case EPropType.HINTFINGER:
                {
                    m_surplusHintFinger--;
                    if (m_surplusHintFinger < 1)
                    {
                        m_objBtnProp2.GetComponent<UIButton>().isEnabled = false;
                    }
                    UseProp useprop1 = new UseProp();
                    useprop1.id = 2;
                    useprop1.propType = EPropType.HINTFINGER;
                    useprop1.cdTime = m_hintFingerTime;
                    m_usePropList.Add(useprop1);
                    if (m_chessPlate.SteadyChessPlate())
                    {
                        m_chessPlate.CheckProp();
                    }
                    SetPropNum2(EPropType.HINTFINGER);
                }
                break;
            case EPropType.TRIGGEREXPLODE:
                {
                    m_surplusExplode--;
                    if (m_surplusExplode < 1)
                    {
                        m_objBtnProp2.GetComponent<UIButton>().isEnabled = false;
                    }
                    UseProp useprop = new UseProp();
                    useprop.id = 2;
                    useprop.propType = EPropType.TRIGGEREXPLODE;
                    useprop.cdTime = m_triggerExplodeTime;
                    m_usePropList.Add(useprop);
                    if (m_chessPlate.SteadyChessPlate())
                    {
                        m_chessPlate.CheckProp();
                    }
                    SetPropNum2(EPropType.TRIGGEREXPLODE);
                }
                break;
            default:
                {
                }
                break;
        }
    }

    /// <summary>
    /// Shows the remaining count for the given type on slot 1's label. Other types leave the label
    /// unchanged.
    /// </summary>
    private void SetPropNum1(EPropType propType_)
    {
        if (propType_ == EPropType.HINTFINGER)
        {
            m_lblPropNum1.text = m_surplusHintFinger.ToString();
        }
        else if (propType_ == EPropType.TRIGGEREXPLODE)
        {
            m_lblPropNum1.text = m_surplusExplode.ToString();
        }
    }

    private void SetPropNum2(EPropType propType_)
    {
        if (propType_ == EPropType.HINTFINGER)
        {
            m_lblPropNum2.text = m_surplusHintFinger.ToString();
        }
        else if (propType_ == EPropType.TRIGGEREXPLODE)
        {
            m_lblPropNum2.text = m_surplusExplode.ToString();
        }
    }
    /// <summary>
    /// Refreshes whichever slots hold the given type, so both labels are updated when both slots
    /// share it.
    /// </summary>
    public void SetPropNum(EPropType propType_)
    {
        if (m_currPropType1 == propType_)
        {
            SetPropNum1(propType_);
        }
        if (m_currPropType2 == propType_)
        {
            SetPropNum2(propType_);
        }
    }

    /// <summary>
    /// Queues one UseProp for every remaining charge in each matching slot, without lowering the
    /// counters. For example, a hint-finger count of 2 in both slots queues 4 entries.
    /// </summary>
    public void UsePurplusProp()
    {
        if (m_currPropType1 == EPropType.HINTFINGER)
        {
            for (byte i = 0; i < m_surplusHintFinger; i++)
            {
                UseProp useprop = new UseProp();
                useprop.id = 1;
                useprop.propType = EPropType.HINTFINGER;
                useprop.cdTime = m_hintFingerTime;
                m_usePropList.Add(useprop);
            }
        }
        if (m_currPropType2 == EPropType.HINTFINGER)
        {
            for (byte i = 0; i < m_surplusHintFinger; i++)
            {
                UseProp useprop = new UseProp();
                useprop.id = 2;
                useprop.propType = EPropType.HINTFINGER;
                useprop.cdTime = m_hintFingerTime;
                m_usePropList.Add(useprop);
            }
        }
        if (m_currPropType1 == EPropType.TRIGGEREXPLODE)
        {
            for (byte i = 0; i < m_surplusExplode; i++)
            {
                UseProp useprop = new UseProp();
                useprop.id = 1;
                useprop.propType = EPropType.TRIGGEREXPLODE;
                useprop.cdTime = m_triggerExplodeTime;
                m_usePropList.Add(useprop);
            }
        }
        if (m_currPropType2 == EPropType.TRIGGEREXPLODE)
        {
            for (byte i = 0; i < m_surplusExplode; i++)
            {
                UseProp useprop = new UseProp();
                useprop.id = 2;
                useprop.propType = EPropType.TRIGGEREXPLODE;
                useprop.cdTime = m_triggerExplodeTime;
                m_usePropList.Add(useprop);
            }
        }
    }
    /// <summary>
    /// Despite the name, this disables the button of each slot that holds the given type.
    /// </summary>
    public void SetBtnEnable(EPropType propType_)
    {
        if (m_currPropType1 == propType_)
        {
            m_objBtnProp1.GetComponent<UIButton>().isEnabled = false;
        }
        if (m_currPropType2 == propType_)
        {
            m_objBtnProp2.GetComponent<UIButton>().isEnabled = false;
        }
    }

    /// <summary>
    /// Must be started with StartCoroutine. It shows slot 1's overlay, waits time_ seconds of
    /// scaled time, then hides it.
    /// </summary>
    public IEnumerator CoolDownProp1(float time_)
    {
        m_coolDownPref1.SetActive(true);
        yield return new WaitForSeconds(time_);
        m_coolDownPref1.SetActive(false);
    }
    public IEnumerator CoolDownProp2(float time_)
    {
        m_coolDownPref2.SetActive(true);
        yield return new WaitForSeconds(time_);
        m_coolDownPref2.SetActive(false);
    }

    /// <summary>
    /// Maps a prop id to its type. NOPROP and any unknown id give NONE.
    /// </summary>
    public EPropType GetPropTypeById(ushort prop_)
    {
        EPropType type;
        switch (prop_)
        {
            case (ushort)EPropId.CROSSBOMB:
                type = EPropType.CROSSBOMB;
                break;
            case (ushort)EPropId.SAMECHESSBOMB:
                type = EPropType.SAMECHESSBOMB;
                break;
            case (ushort)EPropId.ADDRATIO:
                type = EPropType.ADDRATIO;
                break;
            case (ushort)EPropId.STRONGHEART:
                type = EPropType.STRONGHEART;
                break;
            case (ushort)EPropId.DRAGONTEAR:
                type = EPropType.DRAGONTEAR;
                break;
            case (ushort)EPropId.NOPROP:
                type = EPropType.NONE;
                break;
            case (ushort)EPropId.HINTFINGER:
                type = EPropType.HINTFINGER;
                break;
            case (ushort)EPropId.TRIGGEREXPLODE:
                type = EPropType.TRIGGEREXPLODE;
                break;
            default:
                type = EPropType.NONE;
                break;
        }
        return type;
    }
    /// <summary>
    /// Maps an element constant to a sprite name. Anything else returns "error".
    /// </summary>
    private string GetPropertyStr(byte type_)
    {
        switch (type_)
        {
            case SkillConfigManager.WIND:
                return "wind";
            case SkillConfigManager.EARTH:
                return "earth";
            case SkillConfigManager.WATER:
                return "water";
            case SkillConfigManager.FIRE:
                return "fire";
            default:
                break;
        }
        return "error";
    }
    /// <summary>
    /// Same mapping as GetPropertyStr, with "Bg" appended for the enemy side.
    /// </summary>
    private string GetPropertyStrEnemy(byte type_)
    {
        switch (type_)
        {
            case SkillConfigManager.WIND:
                return "windBg";
            case SkillConfigManager.EARTH:
                return "earthBg";
            case SkillConfigManager.WATER:
                return "waterBg";
            case SkillConfigManager.FIRE:
                return "fireBg";
            default:
                break;
        }
        return "error";
    }

    /// <summary>
    /// Folds a piece name into the base of its block of seven consecutive ids. For example, EARTH +
    /// 3 returns EARTH. Ids in the first block return 0, and ids outside all seven blocks return
    /// 0xffff. Blocks are tested in order, so the first match wins.
    /// </summary>
    private ushort ChessOriginName(ushort chessName_)
    {
        if ((chessName_ >= (ushort)EChessName.WIND) && (chessName_ <= (ushort)(EChessName.WIND + 6)))
        {
            return 0;
        }
        else if ((chessName_ >= (ushort)EChessName.EARTH) && (chessName_ <= (ushort)(EChessName.EARTH + 6)))
        {
            return (ushort)EChessName.EARTH;
        }
        else if ((chessName_ >= (ushort)EChessName.WATER) && (chessName_ <= (ushort)(EChessName.WATER + 6)))
        {
            return (ushort)EChessName.WATER;
        }
        else if ((chessName_ >= (ushort)EChessName.FIRE) && (chessName_ <= (ushort)(EChessName.FIRE + 6)))
        {
            return (ushort)EChessName.FIRE;
        }
        else if ((chessName_ >= (ushort)EChessName.PURPLE) && (chessName_ <= (ushort)(EChessName.PURPLE + 6)))
        {
            return (ushort)EChessName.PURPLE;
        }
        else if ((chessName_ >= (ushort)EChessName.COIN) && (chessName_ <= (ushort)(EChessName.COIN + 6)))
        {
            return (ushort)EChessName.COIN;
        }
        else if ((chessName_ >= (ushort)EChessName.REDSKULL) && (chessName_ <= (ushort)(EChessName.REDSKULL + 6)))
        {
            return (ushort)EChessName.REDSKULL;
        }
        return 0xffff;
    }

    /// <summary>
    /// 清除特技的特效
    /// </summary>
    private void SkillEffectNull()
    {
        // Dropping these references lets Resources.UnloadUnusedAssets in OnDestroy free the
        // prefabs, because assets still referenced from a live object are not unloaded.
        m_flag4 = null;
        m_flag5 = null;
        m_flag6 = null;
        m_flag7 = null;
        m_flag9 = null;
        m_flag11 = null;
        m_flag12 = null;
        m_flag13 = null;
        m_flag19 = null;
        m_flag20 = null;
        m_flag21 = null;
        m_flag22 = null;
        m_flag23 = null;
        
        m_release4 = null;
        m_release5 = null;
        m_release6 = null;
        m_release7 = null;
        m_release9 = null;
        m_release11 = null;
        m_release12 = null;
        m_release12Row = null;
        m_release12Col = null;
        m_release19 = null;
        m_release20 = null;
        m_release21 = null;
        m_release22 = null;
        m_release23 = null;
        m_release24 = null;
    }

    //save Top5 & Me friend 
    private void SaveTopMeFriend()
    {
        // Copies the ranking entries that come before the player's own entry, stopping at it and
        // leaving it out, then reverses them. For example, [A, B, Me, C] becomes [B, A]. If the
        // player is not in the list, every entry is copied. No count limit is applied here.
        GlobalRef.s_ri.m_topMeList.Clear();
        foreach (FriendRankInfo info in GlobalRef.s_ri.m_friendValueRankList)
        {
            if (GlobalRef.s_ri.m_myBase.charid == info.charId)
            {
                break;
            }
            GlobalRef.s_ri.m_topMeList.Add(info);
        }
        GlobalRef.s_ri.m_topMeList.Reverse();
    }

    /// <summary>
    /// Teardown. It stops the fight, resumes the theme if it is not already playing, clears the
    /// prefab references and releases atlases. Only after that does it unload unused assets and
    /// force a garbage collection.
    /// </summary>
    void OnDestroy()
    {
        GlobalRef.s_gr.StopFight();
        if (!GlobalRef.s_gr.IsPlayThemeMelody())
        {
            GlobalRef.s_gr.PlayThemeMelody();
        }

        SkillEffectNull();
        GlobalRef.s_gr.ReleaseAtlas();
        // Runs after SkillEffectNull and ReleaseAtlas so that the assets they held count as
        // unused.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        Debug.Log("Fight Scene Destroy!!!");
    }


    /// <summary>
    /// Shows the waiting overlay, then loads the "Instance" scene.
    /// </summary>
    private void KingResultSure()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Instance");
    }
    

    /// <summary>
    /// Only logs the click.
    /// </summary>
    private void KingResultShare()
    {
        Debug.Log("ClickShare");
    }

    /// <summary>
    /// Builds the king-challenge result panel from a prefab and parents it under the object named
    /// "MainPanel". It is filled only in king fights. When the player won, the player goes in the
    /// "win" half and the challenged king in the "lose" half; otherwise the halves swap.
    /// </summary>
    private void KingSurfaceRef()
    {
        m_kingResultPref = Resources.Load("prefabs/Fight/KingResult") as GameObject;
        m_kingResultObj = Instantiate(m_kingResultPref, Vector3.zero, Quaternion.identity) as GameObject;
        // GameObject.Find returns null if no active object has this name, and the transform access
        // then throws.
        m_kingResultObj.transform.parent = GameObject.Find("MainPanel").transform;
        m_kingResultObj.transform.localScale = new Vector3(1f, 1f, 1f);
        m_kingResultObj.transform.localPosition = new Vector3(0.0f, 0.0f, -40f);
        // Both buttons send their messages to this GameObject, where KingResultShare and
        // KingResultSure are defined.
        m_kingResultObj.transform.FindChild("btn_share").GetComponent<UIButtonMessage>().target = gameObject;
        m_kingResultObj.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = gameObject;
        // In other fight types the panel is still created and parented, but its labels are left as
        // the prefab set them.
        if (GlobalRef.s_ri.m_currentFightType == (byte)EFightType.KING)
        {
            if (ParseKing.s_isKingSelf)
            {
                // The static win flag is consumed here, so a later panel shows the losing layout
                // unless the flag is raised again.
                ParseKing.s_isKingSelf = false;
                m_kingResultObj.transform.FindChild("win/lbl_score").GetComponent<UILabel>().text =
                    GlobalRef.s_ri.m_currScore.ToString();
                UIAtlas atlas = null;
                HeroConf conf = new HeroConf();
                if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_myBase.heroId, out conf))
                {
                    GlobalRef.s_gr.GetBigAtlas(conf.iconName, EItemType.HERO, out atlas);
                    if (atlas != null)
                    {
                        m_kingResultObj.transform.FindChild("win/spr_roleIcon").GetComponent<UISprite>().atlas = atlas;
                    }
                    m_kingResultObj.transform.FindChild("win/spr_roleIcon").GetComponent<UISprite>().spriteName = conf.iconName.ToString();
                    m_kingResultObj.transform.FindChild("win/lbl_name").GetComponent<UILabel>().text = GlobalRef.s_ri.m_myBase.charname;
                    HeroInfo info = new HeroInfo();
                    if (GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_myBase.heroId, ref info))
                    {
                        m_kingResultObj.transform.FindChild("win/lbl_lv").GetComponent<UILabel>().text = info.level.ToString();
                    }
                }

                // The challenged king's score, name and level go in the losing half. Its icon is
                // set only if its hero config is found.
                m_kingResultObj.transform.FindChild("lose/lbl_score").GetComponent<UILabel>().text =
                    GlobalRef.s_ri.m_currentChallengeKing.score.ToString();
                m_kingResultObj.transform.FindChild("lose/lbl_name").GetComponent<UILabel>().text = GlobalRef.s_ri.m_currentChallengeKing.name;
                m_kingResultObj.transform.FindChild("lose/lbl_lv").GetComponent<UILabel>().text =
                    GlobalRef.s_ri.m_currentChallengeKing.level.ToString();
                if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_currentChallengeKing.heroId, out conf))
                {
                    GlobalRef.s_gr.GetBigAtlas(conf.iconName, EItemType.HERO, out atlas);
                    if (atlas != null)
                    {
                        m_kingResultObj.transform.FindChild("lose/spr_roleIcon").GetComponent<UISprite>().atlas = atlas;
                    }
                    m_kingResultObj.transform.FindChild("lose/spr_roleIcon").GetComponent<UISprite>().spriteName = conf.iconName.ToString();
                }
            }
            else
            {
                // The player lost: the player's score, icon, name and level go in the "lose" half,
                // and the challenged king goes in the "win" half.
                m_kingResultObj.transform.FindChild("lose/lbl_score").GetComponent<UILabel>().text =
                    GlobalRef.s_ri.m_currScore.ToString();

                UIAtlas atlas = null;
                HeroConf conf = new HeroConf();
                if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_myBase.heroId, out conf))
                {
                    GlobalRef.s_gr.GetBigAtlas(conf.iconName, EItemType.HERO, out atlas);
                    if (atlas != null)
                    {
                        m_kingResultObj.transform.FindChild("lose/spr_roleIcon").GetComponent<UISprite>().atlas = atlas;
                    }
                    m_kingResultObj.transform.FindChild("lose/spr_roleIcon").GetComponent<UISprite>().spriteName = conf.iconName.ToString();
                    m_kingResultObj.transform.FindChild("lose/lbl_name").GetComponent<UILabel>().text = GlobalRef.s_ri.m_myBase.charname;
                    HeroInfo info = new HeroInfo();
                    if (GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_myBase.heroId, ref info))
                    {
                        m_kingResultObj.transform.FindChild("lose/lbl_lv").GetComponent<UILabel>().text = info.level.ToString();
                    }
                }

                m_kingResultObj.transform.FindChild("win/lbl_score").GetComponent<UILabel>().text =
                    GlobalRef.s_ri.m_currentChallengeKing.score.ToString();
                m_kingResultObj.transform.FindChild("win/lbl_name").GetComponent<UILabel>().text = GlobalRef.s_ri.m_currentChallengeKing.name;
                m_kingResultObj.transform.FindChild("win/lbl_lv").GetComponent<UILabel>().text =
                                    GlobalRef.s_ri.m_currentChallengeKing.level.ToString();
                if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_currentChallengeKing.heroId, out conf))
                {
                    GlobalRef.s_gr.GetBigAtlas(conf.iconName, EItemType.HERO, out atlas);
                    if (atlas != null)
                    {
                        m_kingResultObj.transform.FindChild("win/spr_roleIcon").GetComponent<UISprite>().atlas = atlas;
                    }
                    m_kingResultObj.transform.FindChild("win/spr_roleIcon").GetComponent<UISprite>().spriteName = conf.iconName.ToString();
                }

            }
        }
    }
}

/*
 * Runs the main hub screen. It shows the player's gold, diamonds, stamina and current hero, lists
 * the friend and king rankings, and drives the stamina-purchase, VIP and daily-login panels. Start
 * caches UI nodes by child path, reads the shared player record in GlobalRef.s_ri and sends a task
 * query. Update then polls static flags raised by the ParseLogon, ParseMail, ParseFriend,
 * ParseKing and ParseShop handlers, and resets most of them after reacting. FixedUpdate runs the
 * stamina regeneration countdown kept on GlobalRef.s_ri. Button handlers wired through
 * UIButtonMessage either load another scene, toggle panels, or build a ByteBuffer command and send
 * it through GlobalRef.s_ml; server answers reach this class only through those polled flags and
 * shared lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Main : MonoBehaviour
{
    //左侧原型框
    public GameObject m_objHero;  //角色

    /// <summary>
    /// Holder whose UILabel shows gold. Start reads the component directly from this object, so the
    /// label must sit on it and not on a child.
    /// </summary>
    public GameObject m_objGold;
    public GameObject m_objDiamond;
    /// <summary>
    /// Stamina holder. It needs a UISlider on itself plus children lib_num, lib_time,
    /// obj_powerLeftPosition and obj_powerCenterPosition, which every stamina refresh looks up by
    /// name.
    /// </summary>
    public GameObject m_objPower;

    //按钮
    public GameObject m_objCloud2Av;	//全局觉醒动画
    //商店
    public GameObject m_main;
    /// <summary>
    /// Shop page that OnShopReturnClick hides when it brings m_main back.
    /// </summary>
    public GameObject m_shop;
    /// <summary>
    /// Buy-stamina dialog for players without VIP. OnBuyPowerClick opens it only when m_typeVIP is
    /// 0, and it also serves as the null gate for the VIP dialog's branch.
    /// </summary>
    public GameObject m_boxBuyPower;
    /// <summary>
    /// Buy-stamina dialog for VIP players. It has two children, obj_vipBuyPower and
    /// obj_buyPowerMore, and BuyPowerTipsMessage swaps from the first to the second.
    /// </summary>
    public GameObject m_VIPBoxBuyPower;
    /// <summary>
    /// Sound played through NGUITools.PlaySound each time a buy-stamina dialog opens.
    /// </summary>
    public AudioClip m_boxPoputAC;
    /// <summary>
    /// Notice shown instead of a buy dialog when stamina already equals or exceeds the current cap;
    /// DonotBuyPowerSureClick hides it.
    /// </summary>
    public GameObject m_donotBuyPower;
    /// <summary>
    /// Panel that BuyPowerTipsMessage and ShowBuyMorePowerSurface open for players without VIP.
    /// </summary>
    public GameObject m_buyPowerMore;
    public GameObject m_sysInfo;     //新手引导进来 系统通知提示
    public GameObject m_sysInfo1;    //V1.1系统通知
	/// <summary>
	/// Daily login panel. Start shows it only when isGetDailyReward is 1 and the newbie guide is
	/// not at its first step; PlayAniForReward swaps its btn_Get for btn_close.
	/// </summary>
	public GameObject m_dailyLoginRewardObj;
    /// <summary>
    /// One slot per day of the seven-day login cycle. Slot i pairs with entry i of
    /// m_sevenDailyLoginTask, and the current day is dayCount % 7.
    /// </summary>
    public List<GameObject> m_severRewardObj;
    /// <summary>
    /// Reward pop-up animated by PlayAniForReward. It holds spr_coin, spr_diamond, spr_power and
    /// lbl_number children.
    /// </summary>
    public GameObject m_rewardAmi;
    /// <summary>
    /// Prefab and instance for the lucky draw display. MoveTheAward loads both and destroys the
    /// instance after two seconds.
    /// </summary>
    private GameObject m_luckyDrawPre;
    private GameObject m_luckyDraw;
    private GameObject m_objBefore;
    private GameObject m_objAfter;

    private UILocalize m_lblHeroName;   //角色名
    private UILabel m_lblHeroLv;        //角色等级
    private UILabel m_lblGold;          //银币/金币
    private UILabel m_lblDiamond;       //钻石
    private UISprite m_sprHeroIcon;     //英雄图标
    private UILabel m_lblPower;         //体力
    private UISlider m_sldPower;        //体力滑块
    private UILabel m_lblPowerTimer;    //体力计时器
    private UILabel m_lblWater;         //水属性
    private UILabel m_lblEarth;         //地属性
    private UILabel m_lblFire;          //火属性
    private UILabel m_lblWind;          //风属性
    private UISlider m_sldWater;        //水 进度条
    private UISlider m_sldEarth;        //地 进度条
    private UISlider m_sldFire;         //火 进度条
    private UISlider m_sldWind;         //风 进度条

    private UILabel m_lblFinishNum;     //任务完成数量
    private GameObject m_objNumBg;      //任务数量背景

    private UILabel m_lblFriendNum;     //新朋友通知
    private GameObject m_objFriendNumBg;//新朋友通知 背景

    private uint m_currLv;          //当前等级
    /// <summary>
    /// Cached copies of gold, diamonds and stamina. RefRoleInfo compares them with GlobalRef.s_ri
    /// and rewrites a label only when the value changed.
    /// </summary>
    private uint m_currGold;        //当前银币/金币
    private uint m_currDiamond;     //当前钻石
    /// <summary>
    /// FixedUpdate reads this copy, not the live stamina, to decide whether the regeneration timer
    /// runs, so it lags the real value until RefRoleInfo next refreshes it.
    /// </summary>
    private ushort m_currPower;     //当前剩余体力
    /// <summary>
    /// Divisor for the stamina slider and the right side of the "n/max" label. It is 30 by default
    /// and replaced by the VIP item's maxStaminaLimit for VIP players.
    /// </summary>
    private ushort m_currMaxPower;  //当前最大体力
    /// <summary>
    /// Zero means no VIP cap has been loaded. Update only reads the cap from ShopConfigManager when
    /// this is still 0, and resets it to 0 when VIP expires.
    /// </summary>
    private ushort m_VIPMaxPower;    //vip体力
    private ushort m_intervalSeconds;//体力回复时间间隔
    private uint m_currRenewStaminaTime;    //体力回复时间
    private ushort m_minutes;       //分
    private ushort m_seconds;       //秒
    /// <summary>
    /// Time.time of the last timer tick. FixedUpdate advances the countdown only once a whole
    /// second has passed since this value.
    /// </summary>
    private float m_lastTime;       //体力回复

    //战力排行
    private List<DailyRewardConf> m_sevenDailyLoginTask = new List<DailyRewardConf>();
    /// <summary>
    /// Row and button prefabs, loaded from Resources only when a list has entries and the prefab is
    /// null. The rebuild methods null them again afterwards so Resources.UnloadUnusedAssets can
    /// release them.
    /// </summary>
    private GameObject m_loadMorePref;
    private GameObject m_friendRankPref;
    private GameObject m_inviteFriendPref;
    private GameObject m_kingRankPref;
    /// <summary>
    /// Root of the ranking UI; Start finds the rank buttons, the grid panels and the message
    /// counter under it.
    /// </summary>
    public Transform m_rankInfo;
	/// <summary>
	/// Parent transforms for the value, star and king rows. Rows are parented here and laid out
	/// either by hand or by the matching UIGrid.
	/// </summary>
	private Transform m_ItemFather;
    private Transform m_starItemFather;
    private Transform m_kingItemFather;
    /// <summary>
    /// Scroll panels around the grids. The rebuilds move them and resize their clip range when a
    /// "previous page" row is inserted at the top.
    /// </summary>
    private UIPanel m_valuePanel;
	private UIPanel m_starPanel;
    private UIPanel m_kingPanel;

	/// <summary>
	/// Clip heights read in Start. They are the baselines the rebuilds shrink by one cell height
	/// and later restore.
	/// </summary>
	private float m_valuePanelHeight;
	private float m_starPanelHeight;
    private float m_kingPanelHeight;

	/// <summary>
	/// Local y positions read in Start. They are the baselines the panels return to when the list
	/// starts at its first page.
	/// </summary>
	private float m_valuePanelPosy;
	private float m_starPanelPosy;
    private float m_kingPanelPosy;
    private float m_kingGridPosy;

	/// <summary>
	/// UIGrid components whose cellWidth, cellHeight, maxPerLine and arrangement drive the manual
	/// row layout in the friend rank rebuilds.
	/// </summary>
	private UIGrid m_grid;
	private UIGrid m_starGrid;
    private UIGrid m_kingGrid;
    
    /// <summary>
    /// Ranking tab buttons and markers. Each tab has a plain button and a "Show" variant, and the
    /// click handlers toggle one of each pair on and the other off.
    /// </summary>
    private GameObject m_leftPosition;
    private GameObject m_rightPosition;
    private GameObject m_moveTheBG;
    private GameObject m_numRankBtn;
    private GameObject m_numRankShowBtn;
    private GameObject m_starRankBtn;
    private GameObject m_starRankShowBtn;
    private GameObject m_kingRankBtn;
    private GameObject m_kingRankShowBtn;
    //0:红榜 1:金榜
    public List<GameObject> m_allItem;
	/// <summary>
	/// Rows currently under m_starItemFather, named the same way as m_allItem.
	/// </summary>
	public List<GameObject> m_starAllItem;
    /// <summary>
    /// Active ranking view. 0 is the friend view and 1 is the king view. Update rebuilds king rows
    /// only while it is 1, and the friend tab handlers do nothing while it is 0.
    /// </summary>
    private byte m_currentType;

    static public bool s_needGainFriendList = true;
    /// <summary>
    /// Start records these positions; the tab handlers tween the grids between them.
    /// </summary>
    private Vector3 m_rightPos = new Vector3();
    private Vector3 m_leftPos = new Vector3();
    private Vector3 m_centrePos = new Vector3();
    /// <summary>
    /// Time of the last accepted tab click. Clicks within 0.5 seconds of it are ignored.
    /// </summary>
    private float m_lastClickTime;

	/// <summary>
	/// "Not enough diamonds" tip, shown for two seconds by HideMessage.
	/// </summary>
	private GameObject m_diamondLackObj;
    /// <summary>
    /// Index of the first friend entry on the current page. For example, with an index of 10 and 25
    /// entries, RefFriendValueRank shows entries 10 to 19 and adds both page buttons.
    /// </summary>
    private int m_currentValueMaxIndex;
	private int m_currentStarMaxIndex;
    /// <summary>
    /// Rows per friend-rank page. OnRankLoadMore steps the start index by this amount.
    /// </summary>
    private int m_maxListNum = 10;

    /// <summary>
    /// Rows and page buttons currently under m_kingItemFather. RefreshKingRank destroys and
    /// rebuilds all of them.
    /// </summary>
    public List<GameObject> m_kingAllItems;
    public int m_defaultKingGridRow;

    /// <summary>
    /// King entry chosen by ClickKingWatch. Update copies its charId and name into GlobalRef.s_ri
    /// when the query reply arrives.
    /// </summary>
    private KingRankInfo m_curKingInfo;

    private GameObject msgBuyPowerTipsObj;
	private GameObject msgPowerRecoverObj;

	private GameObject m_taskObj;
    public GameObject m_VIPObj;
    public GameObject m_goShopObj;
	public GameObject m_getMoneyTip;
    /// <summary>
    /// Zero-based king page of ten rows. Page 0 holds entries 0 to 9 and page 1 holds 10 to 19.
    /// </summary>
    public int m_curKingPageId;
    /// <summary>
    /// When true, the next king refresh opens on the page holding the player's own entry rather
    /// than on m_curKingPageId.
    /// </summary>
    public bool m_bFirstKingPage;

	//新增背景面板
	GameObject m_Tips;

	/// <summary>
	/// Time of the last accepted daily-reward claim. GetDailyRewardClick ignores clicks for 7
	/// seconds after it.
	/// </summary>
	private float m_getLastTimeClick;

	// Use this for initialization
	IEnumerator Start()
	{
		// With the newbie guide on, the system notice flag is cleared while the guide is at or
		// before step ONE, so the notice branch below stays hidden. Then the NewbieGuide component
		// on the MainLogic object starts.
		if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide)
		{
            if(GlobalRef.s_ri.m_myBase.newbieGuideBigStep <= ENewbieGuideStep.ONE && GlobalRef.s_ri.m_bSysInfo)
            {
                GlobalRef.s_ri.m_bSysInfo = false;
            }
			GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
		}

		// isGetDailyReward 1 opens the login reward panel, except during the guide's first step.
		// In every other case the state becomes 3 and the panel is hidden. Moving the state off 0
		// also keeps Update from playing the reward animation.
		if(GlobalRef.s_ri.m_myBase.isGetDailyReward == 1 && !(GlobalRef.s_ri.m_myBase.newbieGuideBigStep <= ENewbieGuideStep.ONE && GlobalRef.s_ri.m_myBase.bOpenNewbieGuide))
        {
            m_dailyLoginRewardObj.SetActive(true);
            DailyLoginRewardShow();
        }
        else
        {
            GlobalRef.s_ri.m_myBase.isGetDailyReward = 3;
            m_dailyLoginRewardObj.SetActive(false);
            if(m_sysInfo != null && GlobalRef.s_ri.m_bSysInfo)
            {
                m_sysInfo.SetActive(true);
            }
        }
        // Clears the minute and second fields that FixedUpdate fills before formatting the
        // countdown text.
        m_seconds = 0;
        m_minutes = 0;

        GlobalRef.s_gr.DestroyLoginAS();

        // Marks the player as out of battle while the hub is shown.
        GlobalRef.s_ri.m_bFightingState = false;
        // Each tip starts hidden. The coroutines HideMessage and PowerReccoverMessage show one for
        // two seconds when a purchase result arrives.
        msgBuyPowerTipsObj = m_main.transform.FindChild("BuyPowerTips/spr_BuyPowerTips").gameObject;
		msgBuyPowerTipsObj.SetActive (false);
		msgPowerRecoverObj = m_main.transform.FindChild ("BuyPowerTips/spr_PowerRecover").gameObject;
		msgPowerRecoverObj.SetActive (false);

        m_diamondLackObj = m_main.transform.FindChild ("BuyPowerTips/spr_diamondLack").gameObject;
        m_diamondLackObj.SetActive (false);

        m_taskObj = m_main.transform.FindChild("btn_task").gameObject;

		//获取UI组件
		//左侧原型框
		m_Tips=GameObject.Find("UI Root (2D)").transform.FindChild("Camera/Anchor/MainPanel/Tips").gameObject;
		m_lblHeroName = m_objHero.transform.FindChild("lib_name").GetComponent<UILocalize>();
		m_lblHeroLv = m_objHero.transform.FindChild("lib_lv").GetComponent<UILabel>();
		m_sprHeroIcon = m_objHero.transform.FindChild("spr_icon").GetComponent<UISprite>();

		m_lblGold = m_objGold.GetComponent<UILabel>();
		m_lblDiamond = m_objDiamond.GetComponent<UILabel>();

		m_lblWater = m_objHero.transform.FindChild("obj_element/water/lib_water").GetComponent<UILabel>();
		m_lblEarth = m_objHero.transform.FindChild("obj_element/earth/lib_earth").GetComponent<UILabel>();
		m_lblWind = m_objHero.transform.FindChild("obj_element/wind/lib_wind").GetComponent<UILabel>();
		m_lblFire = m_objHero.transform.FindChild("obj_element/fire/lib_fire").GetComponent<UILabel>();

		m_sldWater = m_objHero.transform.FindChild("obj_element/water").GetComponent<UISlider>();
		m_sldEarth = m_objHero.transform.FindChild("obj_element/earth").GetComponent<UISlider>();
		m_sldWind = m_objHero.transform.FindChild("obj_element/wind").GetComponent<UISlider>();
		m_sldFire = m_objHero.transform.FindChild("obj_element/fire").GetComponent<UISlider>();

		m_lblPower = m_objPower.transform.FindChild("lib_num").GetComponent<UILabel>();
        m_lblPowerTimer = m_objPower.transform.FindChild("lib_time").GetComponent<UILabel>();
        m_lblPowerTimer.gameObject.SetActive(false);
        m_sldPower = m_objPower.GetComponent<UISlider>();
        m_numRankBtn = m_rankInfo.FindChild("btn_numRank").gameObject;
        m_numRankShowBtn = m_rankInfo.FindChild("btn_numRankShow").gameObject;

		m_lblFinishNum = m_main.transform.FindChild("btn_task/lbl_finishNum").GetComponent<UILabel>();
		m_objNumBg = m_main.transform.FindChild("btn_task/spr_numBg").gameObject;

		m_lblFriendNum = m_rankInfo.FindChild("btn_message/lbl_Num").GetComponent<UILabel>();
		m_objFriendNumBg = m_rankInfo.FindChild("btn_message/spr_numBg").gameObject;
        m_leftPosition = m_rankInfo.FindChild("obj_leftPosition").gameObject;
        m_rightPosition = m_rankInfo.FindChild("obj_rightPosition").gameObject;
        m_moveTheBG = m_rankInfo.FindChild("spr_moveBg").gameObject;
        m_kingRankBtn = m_rankInfo.FindChild("btn_kingRank").gameObject;
        m_kingRankShowBtn = m_rankInfo.FindChild("btn_kingRankShow").gameObject;
        
		// Grid parents and their panels. The y positions and clip heights read here are the
		// baselines the rebuilds restore.
		m_ItemFather = m_rankInfo.FindChild("obj_valueGridePanel/obj_valueGrid");
		m_kingItemFather = m_rankInfo.FindChild("obj_kingGridePanel/obj_kingGrid");
		m_valuePanel = m_rankInfo.FindChild("obj_valueGridePanel").GetComponent<UIPanel>();
		m_kingPanel = m_rankInfo.FindChild("obj_kingGridePanel").GetComponent<UIPanel>();
		m_valuePanelPosy = m_rankInfo.FindChild("obj_valueGridePanel").localPosition.y;
		m_kingGridPosy = m_rankInfo.FindChild("obj_kingGridePanel/obj_kingGrid").localPosition.y;
        m_kingPanelPosy = m_rankInfo.FindChild("obj_kingGridePanel").localPosition.y;
		m_valuePanelHeight = m_valuePanel.clipRange.y;
        m_kingPanelHeight = m_kingPanel.clipRange.y;
        // m_rightPos is the king grid's starting spot and m_centrePos the value grid's. The tab
        // handlers tween grids to the centre to show them and to the right to hide them.
        m_rightPos = m_kingItemFather.localPosition;
        m_leftPos = m_rankInfo.FindChild("obj_valueGridePanel/LeftPos").localPosition;
        m_centrePos = m_ItemFather.localPosition;
		if(m_ItemFather != null)
		{
			m_grid = m_ItemFather.GetComponent<UIGrid>();
		}
        if(m_kingItemFather != null)
        {
            m_kingGrid = m_kingItemFather.GetComponent<UIGrid>();
        }

        // The first king refresh after entering the scene centres on the player's own rank.
        m_bFirstKingPage = true;

		// Zeroed caches let RefRoleInfo treat any nonzero value as a change. The labels are also
		// written directly below, so a value of 0 is still shown.
		m_currLv = 0;
		m_currGold = 0;
		m_currDiamond = 0;
		m_currPower = 0;
		// Default stamina cap. A player with VIP type n gets m_vipItems[n].maxStaminaLimit
		// instead, and m_VIPMaxPower remembers that so Update does not reload it.
		m_currMaxPower = 30;
        if(GlobalRef.s_ri.m_myBase.m_typeVIP > 0)
        {
			m_VIPMaxPower = ShopConfigManager.Instance ().m_vipItems [GlobalRef.s_ri.m_myBase.m_typeVIP].maxStaminaLimit;
			m_currMaxPower = m_VIPMaxPower;
        }

		// Starts the one-second tick window for FixedUpdate.
		m_lastTime = Time.time;
        m_intervalSeconds = GlobalRef.s_ri.m_renewStaminaTime;
        m_currRenewStaminaTime = GlobalRef.s_ri.m_renewStaminaTime;

		//查询玩家任务信息
		ByteBuffer buf = new ByteBuffer ();
		buf.FormatCmd_QueryAchieve ();
		GlobalRef.s_ml.Send (buf.ToBytes ());

		m_lblGold.text = GlobalRef.s_ri.m_myBase.gold.ToString();
		m_lblDiamond.text = GlobalRef.s_ri.m_myBase.diamond.ToString();

		// The label reads "stamina/cap". m_currPower is still 0 here, so the label takes the left
		// position whenever the cap is above 0, and RefRoleInfo moves it once the real stamina
		// differs.
		m_lblPower.text = GlobalRef.s_ri.m_myBase.stamina.ToString() + "/" + m_currMaxPower;
		if(m_currPower < m_currMaxPower)
		{
			m_lblPower.transform.localPosition = m_objPower.transform.FindChild ("obj_powerLeftPosition").transform.localPosition;
		}
		else
		{
			m_lblPower.transform.localPosition = m_objPower.transform.FindChild ("obj_powerCenterPosition").transform.localPosition;
		}
		// Slider fill is stamina over cap; for example, 15 of 30 gives 0.5.
		m_sldPower.sliderValue = (float)GlobalRef.s_ri.m_myBase.stamina/(float)m_currMaxPower;

		// First refresh of the header, task badge and message badge. The item lists are then
		// cleared without destroying anything in them, so the value rank rebuild starts from an
		// empty list.
		RefRoleInfo();
		ShowFinishNum ();
		NewFriendMessage ();
        m_allItem.Clear();
        m_starAllItem.Clear();
        m_kingAllItems.Clear();
        RefFriendValueRank();

        // Waits 0.1 seconds before starting the theme, and only starts it if it is not already
        // playing.
        yield return new WaitForSeconds(0.1f);
		if(!GlobalRef.s_gr.IsPlayThemeMelody())
		{
			GlobalRef.s_gr.PlayThemeMelody();
		}
        // Another scene raises this flag so the VIP panel opens on arrival. It is cleared first so
        // the panel opens once.
        if( GlobalRef.s_ri.m_TongTianTaGoToBuyVip )
        {
            GlobalRef.s_ri.m_TongTianTaGoToBuyVip = false;
            VIPOnClick();
        }
	}
	
	// Update is called once per frame
	void Update()
	{
        // State 0 means a login reward was just granted. It moves to 2 before the animation plays,
        // so the animation runs once per grant.
        if(GlobalRef.s_ri.m_myBase.isGetDailyReward == 0)
        {
            GlobalRef.s_ri.m_myBase.isGetDailyReward = 2;
            PlayAniForReward();
        }
        // Re-reads the shared player data on every 30th frame, about twice a second at 60 frames
        // per second, instead of on every frame.
        if(Time.frameCount % 30 == 0)
        {
            RefRoleInfo();
            ShowFinishNum();
            NewFriendMessage();
        }

        // Each server flag below triggers a refresh of the rows it affects and is then cleared, so
        // each update is handled once.
        if( ParseLogon.s_bRankInfoChange == true )
        {
            UpdateStaminaState();
            ParseLogon.s_bRankInfoChange = false;
        }

        if ( ParseMail.s_staminaDemandUpdate )
        {
            UpdateDemandStaminaState();
            ParseMail.s_staminaDemandUpdate = false;
        }

        if(ParseFriend.s_rankListUpdate)
        {
            RefFriendValueRank();
            ParseFriend.s_rankListUpdate = false;
        }

        // Reply to a ClickKingWatch query. The watched player is stored, the entry is marked as
        // coming from the main screen with barrier type 1, and the Instance scene loads.
        if(ParseKing.s_queryKingInfoUpdate)
        {
            GlobalRef.s_ri.m_lookUpKingCharId = m_curKingInfo.charId;
            GlobalRef.s_ri.m_lookUpKingName = m_curKingInfo.name;

            GlobalRef.s_ri.m_mainToInstanceKingClick = 1;
            GlobalRef.s_ri.barrierType = 1;
            GlobalRef.LoadSceneLevel("Instance");

            ParseKing.s_queryKingInfoUpdate = false;
        }

        // King rows are rebuilt only while the king view is active; otherwise the flag stays
        // raised until the view is shown. Only the first rebuild jumps to the player's own page.
        if(ParseKing.s_rankListUpdate && m_currentType == 1)
        {
            if(m_bFirstKingPage)
            {
                RefreshKingRank(true);
                m_bFirstKingPage = false;
            }
            else
                RefreshKingRank(false);

            ParseKing.s_rankListUpdate = false;
        }

        // Purchase result from ParseShop. 2 opens the buy-more view through BuyPowerTipsMessage,
        // and 1 closes both buy dialogs and shows the recovery tip. The field is reset to 0 before
        // acting.
        if(ParseShop.s_BuyPowerRet == 2)
        {
            ParseShop.s_BuyPowerRet = 0;
            BuyPowerTipsMessage ();
        }

        if(ParseShop.s_BuyPowerRet == 1)
        {
            ParseShop.s_BuyPowerRet = 0;
            m_boxBuyPower.gameObject.SetActive(false);
            m_VIPBoxBuyPower.gameObject.SetActive (false);
            StartCoroutine(PowerReccoverMessage ());
        }

        // The coroutine clears m_luckySuccess before its first yield, and StartCoroutine runs code
        // up to that yield immediately, so one award starts one coroutine.
        if(GlobalRef.s_ri.m_luckySuccess)
        {
            StartCoroutine ("MoveTheAward");
        }

        // Once the VIP daily gold is collected, the collect button is swapped for the "collected"
        // sprite. The activeSelf check keeps the swap from repeating every frame.
        if(GlobalRef.s_ri.m_isGetDailyGold == 1)
        {
            if(m_VIPObj.transform.FindChild ("obj_after/btn_getMoney").gameObject.activeSelf == true)
            {
                m_VIPObj.transform.FindChild ("obj_after/btn_getMoney").gameObject.SetActive (false);
                m_VIPObj.transform.FindChild ("obj_after/spr_haveGetMoney").gameObject.SetActive (true);
            }
        }

        // Shows the gold-received tip once per server notice.
        if(GlobalRef.s_ri.m_GetVipMoney == true)
        {
            GlobalRef.s_ri.m_GetVipMoney = false;
            if(m_getMoneyTip != null)
            {
                m_getMoneyTip.SetActive (true);
            }
        }

        // Fresh VIP purchase. The panel switches to the member view, and the stamina cap is
        // reloaded only if no VIP cap is cached. Types 1 to 3 map to their config item; any other
        // type only logs.
        if(GlobalRef.s_ri.m_becomeVIP == true)
        {
            GlobalRef.s_ri.m_becomeVIP = false;

            ShowVipInfomation ();

            if(m_VIPMaxPower == 0)
            {
    			switch(GlobalRef.s_ri.m_myBase.m_typeVIP)
    			{
				case 1:
					m_VIPMaxPower = ShopConfigManager.Instance ().m_vipItems[1].maxStaminaLimit;
					break;
				case 2:
					m_VIPMaxPower = ShopConfigManager.Instance ().m_vipItems[2].maxStaminaLimit;
					break;
				case 3:
					m_VIPMaxPower = ShopConfigManager.Instance ().m_vipItems[3].maxStaminaLimit;
					break;
				default:
					Debug.Log (" do not find the type");
					break;
    			}

				m_currMaxPower = m_VIPMaxPower;
				m_lblPower.text = GlobalRef.s_ri.m_myBase.stamina.ToString() + "/" + m_currMaxPower;
				if(m_currPower < m_currMaxPower)
				{
					m_lblPower.transform.localPosition = m_objPower.transform.FindChild ("obj_powerLeftPosition").transform.localPosition;
				}
				else
				{
					m_lblPower.transform.localPosition = m_objPower.transform.FindChild ("obj_powerCenterPosition").transform.localPosition;
				}
				m_sldPower.sliderValue = (float)GlobalRef.s_ri.m_myBase.stamina / (float)m_currMaxPower;
            }
        }

		// VIP expired. The cap returns to 30, m_VIPMaxPower is zeroed so a later purchase reloads
		// it, and the panel goes back to its "before" state.
		if(GlobalRef.s_ri.m_outTimeVIP == true)
		{
			GlobalRef.s_ri.m_outTimeVIP = false;
			m_currMaxPower = 30;
			m_VIPMaxPower = 0;
			m_lblPower.text = GlobalRef.s_ri.m_myBase.stamina.ToString () + "/" + m_currMaxPower;
			
			m_VIPObj.transform.FindChild ("obj_before").gameObject.SetActive (true);
			m_VIPObj.transform.FindChild ("obj_after").gameObject.SetActive (false);
			if(m_currPower < m_currMaxPower)
			{
				m_lblPower.transform.localPosition = m_objPower.transform.FindChild ("obj_powerLeftPosition").transform.localPosition;
			}
			else
			{
				m_lblPower.transform.localPosition = m_objPower.transform.FindChild ("obj_powerCenterPosition").transform.localPosition;
			}
			m_sldPower.sliderValue = (float)GlobalRef.s_ri.m_myBase.stamina / (float)m_currMaxPower;
		}
	}

    /// <summary>
    /// Re-applies stamina gift and request states to rows already built, without rebuilding them.
    /// For each star row and then each value row, the row name is parsed as a charId, the matching
    /// rank entry is found, and the PresentStamina and DemanStamina children are toggled. The first
    /// match ends the inner search.
    /// </summary>
    void UpdateStaminaState()
    {
        for (int i = 0, iMax = m_starAllItem.Count; i < iMax; i++)
        {
            if (null != m_starAllItem[i])
            {
                ulong iCharID = 0;
                // The page buttons named -1 and -2 fail the unsigned parse, so they are skipped.
                bool isUlong = ulong.TryParse(m_starAllItem[i].name, out iCharID);

                if (isUlong)
                {
                    for (int iStar = 0, iStarMax = GlobalRef.s_ri.m_friendStarRankList.Count; iStar < iStarMax; iStar++)
                    {
                        if (GlobalRef.s_ri.m_friendStarRankList[iStar].charId == iCharID)
                        {
                            if (GlobalRef.s_ri.m_friendStarRankList[iStar].charId == GlobalRef.s_ri.m_myBase.charid)//处理自己
                            {
                                // On the player's own row, isPresent 1 lights spr_On and 0 lights
                                // spr_Off. spr_left is hidden in both cases.
                                if (GlobalRef.s_ri.m_friendStarRankList[iStar].isPresent == 1)
                                {
                                    m_starAllItem[i].transform.FindChild("PresentStamina/spr_On").gameObject.SetActive(true);
                                    m_starAllItem[i].transform.FindChild("PresentStamina/spr_Off").gameObject.SetActive(false);
                                    m_starAllItem[i].transform.FindChild("PresentStamina/spr_left").gameObject.SetActive(false);

                                    m_starAllItem[i].transform.FindChild("PresentStamina").GetComponent< UIImageButton >().isEnabled = true;
                                    m_starAllItem[i].transform.FindChild("PresentStamina").GetComponent<UIImageButton>().UpdateImage();
                                    break;
                                }
                                else if (GlobalRef.s_ri.m_friendStarRankList[iStar].isPresent == 0)
                                {
                                    m_starAllItem[i].transform.FindChild("PresentStamina/spr_On").gameObject.SetActive(false);
                                    m_starAllItem[i].transform.FindChild("PresentStamina/spr_Off").gameObject.SetActive(true);
                                    m_starAllItem[i].transform.FindChild("PresentStamina/spr_left").gameObject.SetActive(false);

                                    m_starAllItem[i].transform.FindChild("PresentStamina").GetComponent< UIImageButton >().isEnabled = true;
                                    m_starAllItem[i].transform.FindChild("PresentStamina").GetComponent<UIImageButton>().UpdateImage();
                                    break;
                                }
                            }
                            else//处理其他
                            {
                                // For another player, isPresent 1 with presentNum 1 shows
                                // spr_left. Any other combination where neither value is 0, such
                                // as presentNum 2, leaves the row unchanged.
                                if (GlobalRef.s_ri.m_friendStarRankList[iStar].isPresent == 1 && GlobalRef.s_ri.m_friendStarRankList[iStar].presentNum == 1)
                                {
                                    m_starAllItem[i].transform.FindChild("PresentStamina/spr_On").gameObject.SetActive(false);
                                    m_starAllItem[i].transform.FindChild("PresentStamina/spr_Off").gameObject.SetActive(false);
                                    m_starAllItem[i].transform.FindChild("PresentStamina/spr_left").gameObject.SetActive(true);

                                    m_starAllItem[i].transform.FindChild("PresentStamina").GetComponent< UIImageButton >().isEnabled = true;
                                    m_starAllItem[i].transform.FindChild("PresentStamina").GetComponent<UIImageButton>().UpdateImage();
                                    break;
                                }
                                else if (GlobalRef.s_ri.m_friendStarRankList[iStar].isPresent == 0 || GlobalRef.s_ri.m_friendStarRankList[iStar].presentNum == 0)
                                {
                                    m_starAllItem[i].transform.FindChild("PresentStamina").gameObject.SetActive(false);
                                    m_starAllItem[i].transform.FindChild("DemanStamina").gameObject.SetActive(true);

                                    // A request is allowed only when the friend is flagged
                                    // isDemand 1 and the player has made fewer than 10 requests.
                                    // Otherwise the button is disabled and its spr_left hidden.
                                    if (GlobalRef.s_ri.m_friendStarRankList[iStar].isDemand == 1 && GlobalRef.s_ri.m_myBase.demandNum < 10)
                                    {
                                        m_starAllItem[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().isEnabled = true;
                                    }
                                    else
                                    {
                                        m_starAllItem[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().isEnabled = false;
                                        m_starAllItem[i].transform.FindChild("DemanStamina/spr_left").gameObject.SetActive(false);
                                    }
                                    m_starAllItem[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().UpdateImage();
                                    break;
                                }
                            }
                        }
                    }
                    
                }
            }
        }

        // Same pass for the value list, matched against m_friendValueRankList.
        for (int i = 0, iMax = m_allItem.Count; i < iMax; i++)
        {
            if (null != m_allItem[i])
            {
                ulong iCharID = 0;
                bool isUlong = ulong.TryParse(m_allItem[i].name, out iCharID);

                if (isUlong)
                {
                    for (int iValue = 0, iValueMax = GlobalRef.s_ri.m_friendValueRankList.Count; iValue < iValueMax; iValue++)
                    {
                        if (GlobalRef.s_ri.m_friendValueRankList[iValue].charId == iCharID)
                        {
                            if (GlobalRef.s_ri.m_friendValueRankList[iValue].charId == GlobalRef.s_ri.m_myBase.charid)//自身
                            {
                                if (GlobalRef.s_ri.m_friendValueRankList[iValue].isPresent == 1)
                                {
                                    m_allItem[i].transform.FindChild("PresentStamina/spr_On").gameObject.SetActive(true);
                                    m_allItem[i].transform.FindChild("PresentStamina/spr_Off").gameObject.SetActive(false);
                                    m_allItem[i].transform.FindChild("PresentStamina/spr_left").gameObject.SetActive(false);

                                    m_allItem[i].transform.FindChild("PresentStamina").GetComponent< UIImageButton >().isEnabled = true;
                                    m_allItem[i].transform.FindChild("PresentStamina").GetComponent<UIImageButton>().UpdateImage();
                                    break;
                                }
                                else if (GlobalRef.s_ri.m_friendValueRankList[iValue].isPresent == 0)
                                {
                                    m_allItem[i].transform.FindChild("PresentStamina/spr_On").gameObject.SetActive(false);
                                    m_allItem[i].transform.FindChild("PresentStamina/spr_Off").gameObject.SetActive(true);
                                    m_allItem[i].transform.FindChild("PresentStamina/spr_left").gameObject.SetActive(false);

                                    m_allItem[i].transform.FindChild("PresentStamina").GetComponent<UIImageButton>().isEnabled = true;
                                    m_allItem[i].transform.FindChild("PresentStamina").GetComponent<UIImageButton>().UpdateImage();
                                    break;
                                }
                            }
                            else//其他
                            {
                                if (GlobalRef.s_ri.m_friendValueRankList[iValue].isPresent == 1 && GlobalRef.s_ri.m_friendValueRankList[iValue].presentNum == 1)
                                {
                                    m_allItem[i].transform.FindChild("PresentStamina/spr_On").gameObject.SetActive(false);
                                    m_allItem[i].transform.FindChild("PresentStamina/spr_Off").gameObject.SetActive(false);
                                    m_allItem[i].transform.FindChild("PresentStamina/spr_left").gameObject.SetActive(true);

                                    m_allItem[i].transform.FindChild("PresentStamina").GetComponent< UIImageButton >().isEnabled = true;
                                    m_allItem[i].transform.FindChild("PresentStamina").GetComponent<UIImageButton>().UpdateImage();
                                    break;
                                }
                                else if (GlobalRef.s_ri.m_friendValueRankList[iValue].isPresent == 0 || GlobalRef.s_ri.m_friendValueRankList[iValue].presentNum == 0)
                                {
                                    m_allItem[i].transform.FindChild("PresentStamina").gameObject.SetActive(false);
                                    m_allItem[i].transform.FindChild("DemanStamina").gameObject.SetActive(true);
                                    if (GlobalRef.s_ri.m_friendValueRankList[iValue].isDemand == 1 && GlobalRef.s_ri.m_myBase.demandNum < 10)
                                    {
                                        m_allItem[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().isEnabled = true;
                                    }
                                    else
                                    {
                                        m_allItem[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().isEnabled = false;
                                        m_allItem[i].transform.FindChild("DemanStamina/spr_left").gameObject.SetActive(false);
                                    }
                                    m_allItem[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().UpdateImage();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Narrower refresh after a mail update. Only rows of other players whose gift state is off
    /// (isPresent 0 or presentNum 0) get their request button re-enabled or disabled. Own rows and
    /// rows still offering a gift are left alone.
    /// </summary>
    void UpdateDemandStaminaState()
    {
        for (int i = 0, iMax = m_starAllItem.Count; i < iMax; i++)
        {
            if (null != m_starAllItem[i])
            {
                ulong iCharID = 0;
                bool isUlong = ulong.TryParse(m_starAllItem[i].name, out iCharID);

                if (isUlong)
                {
                    for (int iStar = 0, iStarMax = GlobalRef.s_ri.m_friendStarRankList.Count; iStar < iStarMax; iStar++)
                    {
                        if (GlobalRef.s_ri.m_friendStarRankList[iStar].charId == iCharID)
                        {
                            if (GlobalRef.s_ri.m_friendStarRankList[iStar].charId != GlobalRef.s_ri.m_myBase.charid)//处理其他
                            {
                                if (GlobalRef.s_ri.m_friendStarRankList[iStar].isPresent == 0 || GlobalRef.s_ri.m_friendStarRankList[iStar].presentNum == 0)
                                {
                                    m_starAllItem[i].transform.FindChild("PresentStamina").gameObject.SetActive(false);
                                    m_starAllItem[i].transform.FindChild("DemanStamina").gameObject.SetActive(true);

                                    if (GlobalRef.s_ri.m_friendStarRankList[iStar].isDemand == 1 && GlobalRef.s_ri.m_myBase.demandNum < 10)
                                    {
                                        m_starAllItem[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().isEnabled = true;
                                    }
                                    else
                                    {
                                        m_starAllItem[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().isEnabled = false;
                                        m_starAllItem[i].transform.FindChild("DemanStamina/spr_left").gameObject.SetActive(false);
                                    }
                                    m_starAllItem[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().UpdateImage();
                                    break;
                                }
                            }
                        }
                    }

                }
            }
        }

        for (int i = 0, iMax = m_allItem.Count; i < iMax; i++)
        {
            if (null != m_allItem[i])
            {
                ulong iCharID = 0;
                bool isUlong = ulong.TryParse(m_allItem[i].name, out iCharID);

                if (isUlong)
                {
                    for (int iValue = 0, iValueMax = GlobalRef.s_ri.m_friendValueRankList.Count; iValue < iValueMax; iValue++)
                    {
                        if (GlobalRef.s_ri.m_friendValueRankList[iValue].charId == iCharID)
                        {
                            if (GlobalRef.s_ri.m_friendValueRankList[iValue].charId != GlobalRef.s_ri.m_myBase.charid)//其他
                            {
                                if (GlobalRef.s_ri.m_friendValueRankList[iValue].isPresent == 0 || GlobalRef.s_ri.m_friendValueRankList[iValue].presentNum == 0)
                                {
                                    m_allItem[i].transform.FindChild("PresentStamina").gameObject.SetActive(false);
                                    m_allItem[i].transform.FindChild("DemanStamina").gameObject.SetActive(true);
                                    if (GlobalRef.s_ri.m_friendValueRankList[iValue].isDemand == 1 && GlobalRef.s_ri.m_myBase.demandNum < 10)
                                    {
                                        m_allItem[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().isEnabled = true;
                                    }
                                    else
                                    {
                                        m_allItem[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().isEnabled = false;
                                        m_allItem[i].transform.FindChild("DemanStamina/spr_left").gameObject.SetActive(false);
                                    }
                                    m_allItem[i].transform.FindChild("DemanStamina").GetComponent<UIImageButton>().UpdateImage();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Checked on the fixed timestep, so the one-second gate below, not the call rate, sets the
	/// countdown speed.
	/// </summary>
	void FixedUpdate()
    {
        //检查体力是否满
        if (m_currPower >= m_currMaxPower)
        {
            // Hides the countdown once stamina reaches the cap; the block below never re-shows it
            // while that holds.
            m_lblPowerTimer.gameObject.SetActive (false);
        }

		//自动体力恢复
		if(m_currPower < m_currMaxPower && (Time.time - m_lastTime) >= 1.0f)
		{
            m_lblPowerTimer.gameObject.SetActive(true);
			//刷新上次时间
			m_lastTime = Time.time;

            //计算体力恢复时间
            if(GlobalRef.s_ri.m_renewStaminaTime > 300)
            {
                GlobalRef.s_ri.m_renewStaminaTime = 300;
            }
            GlobalRef.s_ri.m_renewStaminaTime--;
            // Worked example: 125 becomes 124 after the decrement, so minutes are 124 / 60 = 2 and
            // seconds are 124 - 120 = 4, and the label reads "02:04". Values of 59 or less go
            // straight into the seconds.
            if(GlobalRef.s_ri.m_renewStaminaTime > 59 )
            {
                m_minutes = (ushort)(GlobalRef.s_ri.m_renewStaminaTime / 60);
                m_seconds = (ushort)(GlobalRef.s_ri.m_renewStaminaTime - (m_minutes * 60));
            }
            else
            {
                m_minutes = 0;
                m_seconds = (System.Convert.ToByte(GlobalRef.s_ri.m_renewStaminaTime));
            }
            string min = m_minutes.ToString ();
            string sec = m_seconds.ToString ();
            // Pads single digits with a leading zero so the label always has the mm:ss shape.
            if(m_minutes < 10)
            {
                min = "0" + min;
            }
            if(m_seconds < 10)
            {
                sec = "0" + sec;
            }
            m_lblPowerTimer.text = min + ":" + sec;
            // When the countdown hits zero it restarts at 300, and stamina gains one point plus
            // RecoverPowerSkill's value.
            if (GlobalRef.s_ri.m_renewStaminaTime <= 0)
            {
                GlobalRef.s_ri.m_renewStaminaTime = 300;
                GlobalRef.s_ri.m_myBase.stamina += (byte)(1 + RecoverPowerSkill());
            }
		}
	}

    /// <summary>
    /// The system notice is a two-step sequence. Closing the first page opens m_sysInfo1, and
    /// closing that clears m_bSysInfo so Start and CloseDaliyReward stop showing the notice.
    /// </summary>
    void CloseSysInfo()
    {
        m_sysInfo.SetActive(false);
        m_sysInfo1.SetActive(true);
    }
    void CloseSysInfo1()
    {
        m_sysInfo1.SetActive(false);
        GlobalRef.s_ri.m_bSysInfo = false;
    }
	/// <summary>
	/// Syncs the header with GlobalRef.s_ri. Gold, diamonds and stamina are written only when they
	/// differ from the cached copies. The hero block is rebuilt on every call when a hero is
	/// selected: level, four element values with skill bonuses, name and icon.
	/// </summary>
	void RefRoleInfo()
	{
		if(m_currGold != GlobalRef.s_ri.m_myBase.gold)
		{
			m_currGold = GlobalRef.s_ri.m_myBase.gold;
			m_lblGold.text = m_currGold.ToString();
		}

		if(m_currDiamond != GlobalRef.s_ri.m_myBase.diamond)
		{
			m_currDiamond = GlobalRef.s_ri.m_myBase.diamond;
			m_lblDiamond.text = m_currDiamond.ToString();
		}

		// A heroId of 0 means no hero is selected, and the level, element and icon widgets keep
		// their last values.
		if(GlobalRef.s_ri.m_myBase.heroId != 0)
		{
			HeroInfo hi = new HeroInfo();
			if(GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_myBase.heroId, ref hi))
			{
				m_lblHeroLv.text = hi.level.ToString();

				HeroConf hc = new HeroConf();
				if(HeroConfigManager.Instance().getHeroConfById(hi.heroId, out hc))
				{
					// attr holds the element values at the hero's maximum level, in the order
					// wind, earth, water, fire. They are the divisors for the four sliders below.
					ushort[] attr = GlobalRef.s_ri.GetHeroCurrentAtrribute(hc.maxLevel, hi.heroId);
					ushort wind_1 = hi.eWind;
					ushort earth_1 = hi.eEarth;
					ushort water_1 = hi.eWater;
					ushort fire_1 = hi.eFire;

					//把技能属性累计
					for(ushort i = 0; i < hi.generalSkills.Length; i++)
					{
						ushort skillId = hi.generalSkills[i];
						ushort skillLv = hi.generalSkillsLv[i];
						if(skillId != 0 && skillLv != 0)
						{
							SkillConf sc = new SkillConf();
							SkillInfo si = new SkillInfo();
							if(GlobalRef.s_ri.GetSkillInfoById(skillId, ref si))
							{
								if(SkillConfigManager.Instance().getSkillConfById(si.skillId, out sc))
								{
									//加数值是百分比加
									if(sc.preAndValue == 1)
									{
										if(IncludeChessType(1, sc.chessType))
										{
											wind_1 += (ushort)((float)wind_1 * ((si.skillValue/100.0f)));
										}
										if(IncludeChessType(2, sc.chessType))
										{
											earth_1 += (ushort)((float)earth_1 * ((si.skillValue/100.0f)));
										}
										if(IncludeChessType(3, sc.chessType))
										{
											water_1 += (ushort)((float)water_1 * ((si.skillValue/100.0f)));
										}
										if(IncludeChessType(4, sc.chessType))
										{
											fire_1 += (ushort)((float)fire_1 * ((si.skillValue/100.0f)));
										}
									}
									else if(sc.preAndValue == 2)//加数值
									{
										if(IncludeChessType(1, sc.chessType))
										{
											wind_1 += (ushort)((float)si.skillValue);
										}
										if(IncludeChessType(2, sc.chessType))
										{
											earth_1 += (ushort)((float)si.skillValue);
										}
										if(IncludeChessType(3, sc.chessType))
										{
											water_1 += (ushort)((float)si.skillValue);
										}
										if(IncludeChessType(4, sc.chessType))
										{
											fire_1 += (ushort)((float)si.skillValue);
										}
									}
								}
							}
						}
					}
					m_lblWind.text = wind_1.ToString();
					m_lblEarth.text = earth_1.ToString();
					m_lblWater.text = water_1.ToString();
					m_lblFire.text = fire_1.ToString();

					// Each slider shows the boosted value over its max-level value. For example,
					// 220 of 400 fills 0.55, and a skill can push the ratio past 1.
					m_sldWind.sliderValue = (float)(wind_1*1.0f/attr[0]);
					m_sldEarth.sliderValue = (float)(earth_1*1.0f/attr[1]);
					m_sldWater.sliderValue = (float)(water_1*1.0f/attr[2]);
					m_sldFire.sliderValue = (float)(fire_1*1.0f/attr[3]);

					if(m_lblHeroName != null)
					{
						// GetHeroName rewrites the id string into a localisation key through its
						// ref parameter, and UILocalize then resolves that key.
						string name = hi.heroId.ToString();
						HeroConfigManager.Instance().GetHeroName(ref name);

						m_lblHeroName.key = name;
						m_lblHeroName.Localize();
					}

					// The icon atlas is swapped only when GetBigAtlas returns one; otherwise the
					// sprite name is set on the current atlas.
					UIAtlas atlas_ = null;
					GlobalRef.s_gr.GetBigAtlas(hi.heroId, EItemType.HERO, out atlas_);
					if(atlas_ != null)
					{
						m_sprHeroIcon.atlas = atlas_;
					}
					m_sprHeroIcon.spriteName = hc.iconName.ToString();
				}
			}
		}

		// Moves the stamina label left while below the cap and centres it at or above the cap,
		// then refills the slider.
		if(m_currPower != GlobalRef.s_ri.m_myBase.stamina)
		{
			m_currPower = GlobalRef.s_ri.m_myBase.stamina;
			m_lblPower.text = m_currPower.ToString() + "/" + m_currMaxPower.ToString();

			if(m_currPower < m_currMaxPower)
			{
				m_lblPower.transform.localPosition = m_objPower.transform.FindChild ("obj_powerLeftPosition").transform.localPosition;
			}
			else
			{
				m_lblPower.transform.localPosition = m_objPower.transform.FindChild ("obj_powerCenterPosition").transform.localPosition;
			}

			m_sldPower.sliderValue = (float)m_currPower / (float)m_currMaxPower;
		}
	}

	/// <summary>
	/// Returns true when bit chessType_ is set in skillChessType_. Only k equal to chessType_ can
	/// make both sides equal, and only when that bit is set. For example, chessType_ 2 and
	/// skillChessType_ 6 (binary 110) match at k = 2, since 4 &amp; 6 = 4. Bits above 30 are never
	/// checked.
	/// </summary>
	private bool IncludeChessType(int chessType_, int skillChessType_)
	{
		//因为 chessType_ 是 1，所以从1开始
		for(int k = 1; k < 31; k++)
		{
			if((1 << chessType_) == ((1 << k) & skillChessType_))
			{
				return true;
			}
		}

		return false;
	}

    private ushort RecoverPowerSkill()
    {
        ushort extraRecoverSkill = 0;
        if(GlobalRef.s_ri.m_myBase.heroSubId != 0)
        {
        }
        return extraRecoverSkill;
    }

	/// <summary>
	/// Badge for finished tasks. Counts from 1 to 99 are shown as is, larger counts read "99+", and
	/// 0 or below hides the badge and blanks the label.
	/// </summary>
	void ShowFinishNum()
	{
		if(GlobalRef.s_ri.m_taskRewardNum > 0 && GlobalRef.s_ri.m_taskRewardNum <= 99)
		{
			m_objNumBg.SetActive(true);
			m_lblFinishNum.text = GlobalRef.s_ri.m_taskRewardNum.ToString();
		}
		else if(GlobalRef.s_ri.m_taskRewardNum > 99)
		{
			m_objNumBg.SetActive(true);
			m_lblFinishNum.text = "99+";
		}
		else
		{
			m_objNumBg.SetActive(false);
			m_lblFinishNum.text = " ";
		}
	}

	/// <summary>
	/// Each scene button shows the wait overlay before loading its scene.
	/// </summary>
	void ClickTask()
	{
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);

		// 新手指引
		if( GlobalRef.s_ri.m_myBase.bOpenNewbieGuide )
		{
			// At guide step TWO, small step THREE, the guide's small step moves to FOUR before the
			// Task scene loads.
			if( GlobalRef.s_ri.m_myBase.newbieGuideBigStep	==  ENewbieGuideStep.TWO
			 && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.THREE )
			{
				GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FOUR;
			}
		}

		GlobalRef.LoadSceneLevel("Task");
		Debug.Log("ClickTask: "+gameObject.name);
	}

	void ClickInstance()
	{
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		
		GlobalRef.LoadSceneLevel("Instance");
	}

	void ClickSocial()
	{
	}
	
	void ClickAchieve()
	{
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);

		GlobalRef.LoadSceneLevel("Achieve");
		Debug.Log("ClickAchieve: Achieve");
	}

	void ClickActivity()
	{
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);

		// Sends the activity query right after requesting the Activity scene.
		GlobalRef.LoadSceneLevel("Activity");
        queryActivity();
		Debug.Log("ClickActivity: Activity");
	}
    void queryActivity()
    {
        ByteBuffer buf = new ByteBuffer();
        buf.FormatCmd_QueryActivity();
        GlobalRef.s_ml.Send(buf.ToBytes ());
    }

	void ClickMessageList()
	{
		GlobalRef.SetActive (ELoadingType.LOADING_WAIT, true);
		
		GlobalRef.LoadSceneLevel ("Message");
		Debug.Log ("ClickMessageList: MessageList");
	}

	/// <summary>
	/// Unlike the other scene buttons, this one loads without the wait overlay.
	/// </summary>
	void ClickFriendList()
	{
		GlobalRef.LoadSceneLevel("InviteFriend");
	}

	void ClickShop()
	{
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);

		GlobalRef.LoadSceneLevel ("Lottery");
	}

	/// <summary>
	/// Press-and-hold helpers. The pressed object's spr_msg or obj_tips child is shown on press and
	/// hidden on release.
	/// </summary>
	void ClickRankPress(GameObject obj_)
	{
        obj_.transform.FindChild("spr_msg").gameObject.SetActive(true);
	}

	void ClickRankRelease(GameObject obj_)
	{
        obj_.transform.FindChild("spr_msg").gameObject.SetActive(false);
	}

	void ClickPropertyPress(GameObject Obj_)
	{
		Obj_.transform.FindChild("obj_tips").gameObject.SetActive(true);
	}

	void ClickPropertyRelease(GameObject Obj_)
	{
		Obj_.transform.FindChild("obj_tips").gameObject.SetActive(false);
	}

	void ClickGift()
	{
		Debug.Log ("ClickGift: "+gameObject.name);
	}

    void OnHeroIconClick()
    {
        // Does nothing when no hero is selected.
        if (GlobalRef.s_ri.m_myBase.heroId != 0)
        {
            #region 类型检查
            // At guide step THREE, small step TWO, clicking the hero icon advances the small step
            // to THREE.
            if( GlobalRef.s_ri.m_myBase.bOpenNewbieGuide
             && GlobalRef.s_ri.m_myBase.newbieGuideBigStep    == ENewbieGuideStep.THREE
             && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.TWO )
            {
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.THREE;
            }

            GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
            // The statics tell the Hero scene which hero to show, which surface to open and that
            // "back" returns to the main scene.
            HeroDetailSurface.s_currentHeroId = GlobalRef.s_ri.m_myBase.heroId;
            HeroDetailSurface.s_heroDetailReturnState = EPetSurfaceEnum.MAIN_SCENE;
            HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_DETAIL_SURFACE;

            GlobalRef.s_ri.m_goToDetailHeroId = GlobalRef.s_ri.m_myBase.heroId;
            GlobalRef.LoadSceneLevel("Hero");
            #endregion
        }
    }

    void OnChangeHeroClick()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        // Opens the Hero scene on its list surface, with "back" set to return to the main scene.
        HeroListSurface.s_heroListReturnState = EPetSurfaceEnum.MAIN_SCENE;
        HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_LIST_SURFACE;
        GlobalRef.LoadSceneLevel("Hero");
    }

    /// <summary>
    /// Rebuilds one page of the king ranking. Old rows are destroyed, FindMyCharPosition picks the
    /// slice and page buttons, rows are built from m_kingInfoList, and the grid is scrolled so the
    /// player's row is visible. With firstMyChar true the page is the one holding the player;
    /// otherwise it is m_curKingPageId.
    /// </summary>
    void RefreshKingRank(bool firstMyChar)
    {
        HeroInfo heroInfo = new HeroInfo();
        // The player's own hero level decides below whether other players' rows get a watch
        // button.
        if (GlobalRef.s_ri.m_myBase.heroId != 0)
        {
            GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_myBase.heroId, ref heroInfo);
        }

        for (int i = 0; i < m_kingAllItems.Count; i++)
        {
			DestroyImmediate(m_kingAllItems[i].gameObject);
        }
        m_kingAllItems.Clear();
        // Resets the grid to its starting offset so a previous scroll shift does not add up across
        // rebuilds.
        m_kingItemFather.transform.localPosition = new Vector3(0, -53, 0);
        m_kingItemFather.transform.localScale = new Vector3(1, 1, 1);

        int iMax = GlobalRef.s_ri.m_kingInfoList.Count;

        // Prefabs load only when there are entries and the row prefab is unset. The row prefab is
        // nulled at the end, so each rebuild loads it again.
        if(iMax > 0 && m_kingRankPref == null)
        {
            m_kingRankPref = Resources.Load("prefabs/ItemKingRank") as GameObject;
            m_loadMorePref = Resources.Load("prefabs/ItemVertical") as GameObject;
            m_inviteFriendPref = Resources.Load("prefabs/ItemVertical") as GameObject;
        }

        int posStart = 0;
        int posEnd = 0;
        int offsetRowNum = 0;
        bool bPageUp = false;
        bool bPageDown = false;
        int maxPageNum = 0;

        if (firstMyChar)
        {
            if (GlobalRef.s_ri.m_kingInfoList.Count > 0)
            {
                int iMyCharIndex = FindMyCharIndex();
                // If the player is not ranked, the first page is used. Otherwise the page is the
                // index divided by 10; for example, index 37 opens page 3.
                if (iMyCharIndex < 0)
                {
                    m_curKingPageId = 0;
                    iMyCharIndex = 0;
                }
                else
                    m_curKingPageId = iMyCharIndex / 10;

                FindMyCharPosition(m_curKingPageId, iMyCharIndex, out offsetRowNum, out posStart, out posEnd, out bPageUp, out bPageDown, out maxPageNum);
            }
        }
        else
        {
            FindMyCharPosition(m_curKingPageId, 0, out offsetRowNum, out posStart, out posEnd, out bPageUp, out bPageDown, out maxPageNum);
            // Page changes clear the scroll offset, so the page opens at its top.
            offsetRowNum = 0;
        }

        int verticalPos = 0;
        int posY = verticalPos;
        // The page-up button sits at y -100, which pushes the first row down to -200. Its name "0"
        // is not parsed by any handler here.
        if (bPageUp)
        {
            // 插入上一页按钮
            posY = posY - 100;

            GameObject loadButton = UnityEngine.Object.Instantiate(m_inviteFriendPref, Vector3.zero, Quaternion.identity) as GameObject;
            loadButton.name = "0";
            loadButton.transform.parent = m_kingItemFather; ;
            loadButton.transform.localPosition = new Vector3(loadButton.transform.localPosition.x, posY, 0);
            loadButton.transform.localScale = new Vector3(1, 1, 1);
            loadButton.GetComponent<UIButtonMessage>().target = this.gameObject;
            loadButton.GetComponent<UIButtonMessage>().functionName = "BtnPageUp";

            m_kingAllItems.Add(loadButton);
        }

        int row = posY;
        int top = 1;

        // Rows are stacked 100 units apart below the starting row. Each is named with its list
        // index, which ClickKingWatch parses back to find the entry.
        for (int i = posStart; i < posEnd; i++)
        {
            // The rank: 0, 1 and 2 get the medal sprites, and other values
            // appear as the number itself.
            uint rank = GlobalRef.s_ri.m_kingInfoList[i].rank;

            posY = row - 100 * top;
            GameObject go = UnityEngine.Object.Instantiate(m_kingRankPref, Vector3.zero, Quaternion.identity) as GameObject;
            go.name = i.ToString();

            go.transform.FindChild("spr_star").gameObject.SetActive(true);
            // The watch button appears only when the player's hero is above level 20 and a hero is
            // selected.
            if (heroInfo.level <= 20 || (heroInfo.heroId) <= 0)
            {
                go.transform.FindChild("obj_watch").gameObject.SetActive(false);
            }
            else
            {
                go.transform.FindChild("obj_watch").gameObject.SetActive(true);
                go.transform.FindChild("obj_watch").GetComponent<UIImageButton>().isEnabled = true;
                go.transform.FindChild("obj_watch").GetComponent<UIButtonMessage>().target = this.gameObject;
            }
            
            if (rank == 0)
            {
                go.transform.FindChild("lib_rankNum").gameObject.SetActive(false);
                go.transform.FindChild("spr_rankNum").gameObject.SetActive(true);
                go.transform.FindChild("spr_rankNum").GetComponent<UISprite>().spriteName = "icon_no1";
            }
            else if (rank == 1)
            {
                go.transform.FindChild("lib_rankNum").gameObject.SetActive(false);
                go.transform.FindChild("spr_rankNum").gameObject.SetActive(true);
                go.transform.FindChild("spr_rankNum").GetComponent<UISprite>().spriteName = "icon_no2";
            }
            else if (rank == 2)
            {
                go.transform.FindChild("lib_rankNum").gameObject.SetActive(false);
                go.transform.FindChild("spr_rankNum").gameObject.SetActive(true);
                go.transform.FindChild("spr_rankNum").GetComponent<UISprite>().spriteName = "icon_no3";
            }
            // 不是前三名，则显示名次
            else
            {
                go.transform.FindChild("lib_rankNum").gameObject.SetActive(true);
                go.transform.FindChild("spr_rankNum").gameObject.SetActive(false);
                go.transform.FindChild("lib_rankNum").GetComponent<UILabel>().text = rank + "";
            }
            
            go.transform.FindChild("lib_RoleName").GetComponent<UILabel>().text = GlobalRef.s_ri.m_kingInfoList[i].name;
            go.transform.FindChild("lib_value").GetComponent<UILabel>().text = GlobalRef.s_ri.m_kingInfoList[i].levelCount.ToString();

            HeroConf hc = new HeroConf();
            if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_kingInfoList[i].heroId, out hc))
            {
                UIAtlas atlas_ = null;
                GlobalRef.s_gr.GetAtlas(hc.iconName, EItemType.HERO, out atlas_);
                if (atlas_ != null)
                {
                    go.transform.FindChild("spr_heroIcon").GetComponent<UISprite>().atlas = atlas_;
                }
                go.transform.FindChild("spr_heroIcon").GetComponent<UISprite>().spriteName = hc.iconName.ToString();
            }

            go.transform.parent = m_kingItemFather;
            go.transform.localScale = new Vector3(1, 1, 1);

            // Any UIPanel on the prefab is removed so the row draws inside the scroll panel.
            UIPanel panel = go.GetComponent<UIPanel>();
            if (panel != null)
            {
                Destroy(panel);
            }

            go.gameObject.SetActive(true);
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, posY, 0);

            m_kingAllItems.Add(go);
            top++;
        }

        // The page-down button goes one step below the last row. Its arrow sprite is turned -90
        // degrees, and its name (entry count + 1) is outside the row index range.
        if (bPageDown)
        {
            // 插入下一页按钮
            posY = posY - 100;

            GameObject loadButton = UnityEngine.Object.Instantiate(m_inviteFriendPref, Vector3.zero, Quaternion.identity) as GameObject;
            loadButton.name = (GlobalRef.s_ri.m_kingInfoList.Count + 1).ToString();
            loadButton.transform.parent = m_kingItemFather; ;
            loadButton.transform.localPosition = new Vector3(loadButton.transform.localPosition.x, posY, 0);
            loadButton.transform.localScale = new Vector3(1, 1, 1);
            Transform traSpr = loadButton.transform.FindChild("spr_value");
            if (traSpr)
            {
                traSpr.localEulerAngles = new Vector3(0, 0, -90);
            }
            loadButton.GetComponent<UIButtonMessage>().target = this.gameObject;
            loadButton.GetComponent<UIButtonMessage>().functionName = "BtnPageDown";

            m_kingAllItems.Add(loadButton);
        }

        m_kingRankPref = null;
        m_loadMorePref = null;

        Resources.UnloadUnusedAssets();

        if (m_kingGrid)
        {
            m_kingGrid.repositionNow = true;
        }

        // Lifts the grid by whole cells so the player's row sits a few rows from the top. For
        // example, an offset of 4 raises it by 4 * cellHeight above its stored y.
        if (offsetRowNum > 0)
        {
            m_kingItemFather.localPosition = new Vector3(m_kingItemFather.localPosition.x, m_kingGridPosy + m_kingGrid.cellHeight * offsetRowNum, m_kingItemFather.localPosition.z);
        }
    }

    /// <summary>
    /// Rebuilds the star ranking page. The list is sorted descending, up to m_maxListNum entries
    /// from m_currentStarMaxIndex become rows, page buttons are added, the panel is shifted for a
    /// leading "previous" row, and then every row is laid out by hand using the grid's settings.
    /// </summary>
    void RefFriendStarRank()
	{
		for(int i = 0; i < m_starAllItem.Count; i++)
		{
			DestroyImmediate(m_starAllItem[i].gameObject);
		}
		m_starAllItem.Clear();
		GlobalRef.s_ri.SortByDesc(GlobalRef.s_ri.m_friendStarRankList);
        int iMax = GlobalRef.s_ri.m_friendStarRankList.Count;
		if(iMax > 0 && m_friendRankPref == null)
		{
			m_friendRankPref = Resources.Load("prefabs/ItemRoleRank") as GameObject;
			m_loadMorePref = Resources.Load("prefabs/ItemVertical") as GameObject;
            m_inviteFriendPref = Resources.Load("prefabs/ItemInviteFriend") as GameObject;
		}

        for (int i = m_currentStarMaxIndex; i < m_currentStarMaxIndex + m_maxListNum && i < iMax; i++)
        {
            GameObject go = UnityEngine.Object.Instantiate(m_friendRankPref, Vector3.zero, Quaternion.identity) as GameObject;
			go.name = GlobalRef.s_ri.m_friendStarRankList[i].charId.ToString();
			go.transform.FindChild ("PresentStamina").GetComponent<UIButtonMessage> ().target = gameObject;
			go.transform.FindChild ("DemanStamina").GetComponent<UIButtonMessage> ().target = gameObject;
			go.transform.FindChild("spr_star").gameObject.SetActive (true);
			// On the player's own row, only the gift on/off indicator is shown. The request logic
			// applies to other players.
			if(GlobalRef.s_ri.m_friendStarRankList[i].charId == GlobalRef.s_ri.m_myBase.charid)
			{
				if(GlobalRef.s_ri.m_friendStarRankList[i].isPresent == 1)
				{
					go.transform.FindChild ("PresentStamina/spr_On").gameObject.SetActive (true);
					go.transform.FindChild ("PresentStamina/spr_Off").gameObject.SetActive (false);
					go.transform.FindChild ("PresentStamina/spr_left").gameObject.SetActive (false);
				}
				else if(GlobalRef.s_ri.m_friendStarRankList[i].isPresent == 0)
				{
					go.transform.FindChild ("PresentStamina/spr_On").gameObject.SetActive (false);
					go.transform.FindChild ("PresentStamina/spr_Off").gameObject.SetActive (true);
					go.transform.FindChild ("PresentStamina/spr_left").gameObject.SetActive (false);
				}
			}
			else
			{
				if(GlobalRef.s_ri.m_friendStarRankList[i].isPresent == 1 && GlobalRef.s_ri.m_friendStarRankList[i].presentNum == 1)
				{
					go.transform.FindChild ("PresentStamina/spr_On").gameObject.SetActive (false);
					go.transform.FindChild ("PresentStamina/spr_Off").gameObject.SetActive (false);
					go.transform.FindChild ("PresentStamina/spr_left").gameObject.SetActive (true);
				}
				else if(GlobalRef.s_ri.m_friendStarRankList[i].isPresent == 0 || GlobalRef.s_ri.m_friendStarRankList[i].presentNum == 0)
				{
					go.transform.FindChild ("PresentStamina").gameObject.SetActive (false);
					go.transform.FindChild ("DemanStamina").gameObject.SetActive (true);
					if(GlobalRef.s_ri.m_friendStarRankList[i].isDemand == 1 && GlobalRef.s_ri.m_myBase.demandNum < 10)
					{
						go.transform.FindChild ("DemanStamina").GetComponent<UIImageButton>().isEnabled = true;
					}
					else
					{
						go.transform.FindChild ("DemanStamina").GetComponent<UIImageButton>().isEnabled = false;
						go.transform.FindChild ("DemanStamina/spr_left").gameObject.SetActive (false);
					}
					go.transform.FindChild ("DemanStamina").GetComponent<UIImageButton>().UpdateImage();
				}
			}

            // Ranks here are one-based positions in the sorted list, so entries 0, 1 and 2 get the
            // medal sprites and later entries show i + 1. The king list instead uses its stored
            // rank field.
            if (i + 1 == 1)
            {
                go.transform.FindChild("lib_rankNum").gameObject.SetActive(false);
                go.transform.FindChild("spr_rankNum").gameObject.SetActive(true);
                go.transform.FindChild("spr_rankNum").GetComponent<UISprite>().spriteName = "icon_no1";
            }
            else if (i+1 == 2)
            {
                go.transform.FindChild("lib_rankNum").gameObject.SetActive(false);
                go.transform.FindChild("spr_rankNum").gameObject.SetActive(true);
                go.transform.FindChild("spr_rankNum").GetComponent<UISprite>().spriteName = "icon_no2";
            }
            else if(i+1 == 3)
            {
                go.transform.FindChild("lib_rankNum").gameObject.SetActive(false);
                go.transform.FindChild("spr_rankNum").gameObject.SetActive(true);
                go.transform.FindChild("spr_rankNum").GetComponent<UISprite>().spriteName = "icon_no3";
            }
            // 不是前三名，则显示名次
            else
            {
                go.transform.FindChild("lib_rankNum").gameObject.SetActive(true);
                go.transform.FindChild("spr_rankNum").gameObject.SetActive(false);
                go.transform.FindChild("lib_rankNum").GetComponent<UILabel>().text = (i + 1) + "";
            }

            go.transform.FindChild("lib_RoleName").GetComponent<UILabel>().text = GlobalRef.s_ri.m_friendStarRankList[i].name;

            go.transform.FindChild("lib_value").GetComponent<UILabel>().text = GlobalRef.s_ri.m_friendStarRankList[i].Value.ToString();

            HeroConf hc = new HeroConf();
            if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_friendStarRankList[i].heroId, out hc))
            {
                UIAtlas atlas_ = null;
                GlobalRef.s_gr.GetAtlas(hc.iconName, EItemType.HERO, out atlas_);
                if (atlas_ != null)
                {
                    go.transform.FindChild("spr_heroIcon").GetComponent<UISprite>().atlas = atlas_;
                }
                go.transform.FindChild("spr_heroIcon").GetComponent<UISprite>().spriteName = hc.iconName.ToString();
            }

            go.transform.parent = m_starItemFather;
			go.transform.localScale = new Vector3(1, 1, 1);

			UIPanel panel = go.GetComponent<UIPanel>();
			if(panel != null)
			{
				Destroy(panel);
			}

			go.gameObject.SetActive(true);
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0);
			
			m_starAllItem.Add (go);
        }
		if(m_starAllItem.Count > 0)
		{
            // A "next" button (named -2) is appended when entries remain beyond this page; its
            // arrow is turned -90 degrees.
            if(iMax > m_currentStarMaxIndex+m_maxListNum)
            {
                GameObject loadButton = UnityEngine.Object.Instantiate(m_loadMorePref, Vector3.zero, Quaternion.identity) as GameObject;
                loadButton.name = (-2).ToString();
                loadButton.GetComponent<UIButtonMessage>().target = gameObject;
                loadButton.GetComponent<UIButtonMessage>().functionName = "OnRankLoadMore";

                loadButton.transform.parent = m_starItemFather;
                loadButton.transform.localScale = new Vector3(1, 1, 1);

                UIPanel panel = loadButton.GetComponent<UIPanel>();
                if (panel != null)
                {
                    Destroy(panel);
                }

                loadButton.gameObject.SetActive(true);
                Transform traSpr = loadButton.transform.FindChild("spr_value");
                traSpr.localEulerAngles = new Vector3(0, 0, -90);
                loadButton.transform.localPosition = new Vector3(loadButton.transform.localPosition.x, loadButton.transform.localPosition.y, 0);
                m_starAllItem.Add(loadButton);
            }
            // When the page does not start at 0, a "previous" button (named -1) goes first. The
            // panel is raised by one cell height and its clip height shrunk by the same amount,
            // and the spring target is moved too so it does not pull the panel back.
            if(m_currentStarMaxIndex != 0)
			{
				GameObject loadButton_ = UnityEngine.Object.Instantiate(m_loadMorePref, Vector3.zero, Quaternion.identity) as GameObject;
				loadButton_.name = (-1).ToString();
				loadButton_.GetComponent<UIButtonMessage>().target = gameObject;
				loadButton_.GetComponent<UIButtonMessage>().functionName = "OnRankLoadMore";
				
				loadButton_.transform.parent = m_starItemFather;
				loadButton_.transform.localScale = new Vector3(1, 1, 1);
				
				UIPanel panel = loadButton_.GetComponent<UIPanel>();
				if(panel != null)
				{
					Destroy(panel);
				}
				
				loadButton_.gameObject.SetActive(true);
				loadButton_.transform.localPosition = new Vector3(loadButton_.transform.localPosition.x, loadButton_.transform.localPosition.y, 0);
				m_starAllItem.Insert(0, loadButton_);

				m_starPanel.transform.localPosition = new Vector3 (m_starPanel.transform.localPosition.x, m_starGrid.cellHeight + m_starPanelPosy, 0);
				m_starPanel.clipRange = new Vector4 (m_starPanel.clipRange.x, m_starPanelHeight - m_starGrid.cellHeight, m_starPanel.clipRange.z, m_starPanel.clipRange.w);

				SpringPanel panel_ = m_starPanel.GetComponent<SpringPanel>();
				if(panel_ != null)
				{
					panel_.target = new Vector3(panel_.target.x, m_starGrid.cellHeight + m_starPanelPosy, panel_.target.z);
				}
			}
			else
			{
				// On the first page the panel position, clip height and spring target return to
				// the values recorded in Start.
				m_starPanel.transform.localPosition = new Vector3 (m_starPanel.transform.localPosition.x, m_starPanelPosy, 0);
				m_starPanel.clipRange = new Vector4(m_starPanel.clipRange.x, m_starPanelHeight, m_starPanel.clipRange.z, m_starPanel.clipRange.w);

				SpringPanel panel = m_starPanel.GetComponent<SpringPanel>();
				if(panel != null)
				{
					panel.target = new Vector3 (panel.target.x, m_starPanelPosy, panel.target.z);
				}
			}
		}
		
		m_friendRankPref = null;
        m_inviteFriendPref = null;
        m_loadMorePref = null;
        
        Resources.UnloadUnusedAssets();
		
		// Lays rows out in list order, which is why the "previous" button was inserted at index 0.
		// With arrangement 0 and maxPerLine 1, item i lands at (0, -cellHeight * i). Inactive rows
		// are skipped when the grid hides inactive children.
		int row = 0;
		int col = 0;
		for(int i = 0, c = m_starAllItem.Count; i < c; ++i)
		{
			Transform t = m_starAllItem[i].transform;

			if (!NGUITools.GetActive(t.gameObject) && m_starGrid.hideInactive) continue;
			float depth = t.localPosition.z;
			t.localPosition = (int)m_starGrid.arrangement == 0 ? new Vector3(m_starGrid.cellWidth * col, -m_starGrid.cellHeight * row, depth) :
					new Vector3(m_starGrid.cellWidth * row, -m_starGrid.cellHeight * col, depth);
			
			if (++col >= m_starGrid.maxPerLine && m_starGrid.maxPerLine > 0)
			{
				col = 0;
				++row;
			}
		}
	}

	/// <summary>
	/// Rebuilds the value ranking page the same way as RefFriendStarRank, from
	/// m_friendValueRankList into m_allItem under m_ItemFather. Gift buttons are always hidden
	/// here, and only request buttons are shown.
	/// </summary>
	void RefFriendValueRank()
	{
		for(int i = 0; i < m_allItem.Count; i++)
		{
			DestroyImmediate(m_allItem[i].gameObject);
		}
		m_allItem.Clear();
		GlobalRef.s_ri.SortByDesc(GlobalRef.s_ri.m_friendValueRankList);
		int iMax = GlobalRef.s_ri.m_friendValueRankList.Count;
		if(iMax > 0 && m_friendRankPref == null)
        {
			m_friendRankPref = Resources.Load("prefabs/ItemRoleRank") as GameObject;
			m_loadMorePref = Resources.Load("prefabs/ItemVertical") as GameObject;
            m_inviteFriendPref = Resources.Load("prefabs/ItemInviteFriend") as GameObject;
        }

        for (int i = m_currentValueMaxIndex; i < m_currentValueMaxIndex + m_maxListNum && i < iMax; i++)
        {
            GameObject go = UnityEngine.Object.Instantiate(m_friendRankPref, Vector3.zero, Quaternion.identity) as GameObject;
			go.name = GlobalRef.s_ri.m_friendValueRankList[i].charId.ToString();
			go.transform.FindChild ("PresentStamina").GetComponent<UIButtonMessage> ().target = gameObject;
            go.transform.FindChild("DemanStamina").GetComponent<UIButtonMessage>().target = gameObject;
			go.transform.FindChild("spr_star").gameObject.SetActive (false);
			// The player's own entry takes the currently selected hero, so its icon matches the
			// header. The entry is read, changed and stored back into the list, which a list of
			// structs needs for the change to stick.
			if(GlobalRef.s_ri.m_friendValueRankList[i].charId == GlobalRef.s_ri.m_myBase.charid)
			{
				if(GlobalRef.s_ri.m_friendValueRankList[i].heroId != GlobalRef.s_ri.m_myBase.heroId)
				{
					FriendRankInfo fri = GlobalRef.s_ri.m_friendValueRankList[i];
					fri.heroId = GlobalRef.s_ri.m_myBase.heroId;
					GlobalRef.s_ri.m_friendValueRankList[i] = fri;
				}
				// The player's own row shows a disabled request button with its spr_left hidden.
				go.transform.FindChild ("DemanStamina").gameObject.SetActive (true);
				go.transform.FindChild ("DemanStamina").GetComponent<UIImageButton>().isEnabled = false;
				go.transform.FindChild ("DemanStamina/spr_left").gameObject.SetActive (false);
				go.transform.FindChild ("DemanStamina").GetComponent<UIImageButton>().UpdateImage();
				
				go.transform.FindChild ("PresentStamina").gameObject.SetActive (false);
			}
			else
			{
				go.transform.FindChild ("PresentStamina").gameObject.SetActive (false);
				go.transform.FindChild ("DemanStamina").gameObject.SetActive (true);
				// Other players' request buttons depend only on isDemand here. The request-count
				// limit is checked later by UpdateStaminaState.
				if(GlobalRef.s_ri.m_friendValueRankList[i].isDemand == 1)
				{
					go.transform.FindChild ("DemanStamina").GetComponent<UIImageButton>().isEnabled = true;
				}
				else
				{
					go.transform.FindChild ("DemanStamina").GetComponent<UIImageButton>().isEnabled = false;
					go.transform.FindChild ("DemanStamina/spr_left").gameObject.SetActive (false);
				}
				go.transform.FindChild ("DemanStamina").GetComponent<UIImageButton>().UpdateImage();
			}

            if (i + 1 == 1)
            {
                go.transform.FindChild("lib_rankNum").gameObject.SetActive(false);
                go.transform.FindChild("spr_rankNum").gameObject.SetActive(true);
                go.transform.FindChild("spr_rankNum").GetComponent<UISprite>().spriteName = "icon_no1";
            }
            else if (i+1 == 2)
            {
                go.transform.FindChild("lib_rankNum").gameObject.SetActive(false);
                go.transform.FindChild("spr_rankNum").gameObject.SetActive(true);
                go.transform.FindChild("spr_rankNum").GetComponent<UISprite>().spriteName = "icon_no2";
            }
            else if(i+1 == 3)
            {
                go.transform.FindChild("lib_rankNum").gameObject.SetActive(false);
                go.transform.FindChild("spr_rankNum").gameObject.SetActive(true);
                go.transform.FindChild("spr_rankNum").GetComponent<UISprite>().spriteName = "icon_no3";
            }
            // 不是前三名，则显示名次
            else
            {
                go.transform.FindChild("lib_rankNum").gameObject.SetActive(true);
                go.transform.FindChild("spr_rankNum").gameObject.SetActive(false);
                go.transform.FindChild("lib_rankNum").GetComponent<UILabel>().text = (i + 1) + "";
            }

            go.transform.FindChild("lib_RoleName").GetComponent<UILabel>().text = GlobalRef.s_ri.m_friendValueRankList[i].name;

            go.transform.FindChild("lib_value").GetComponent<UILabel>().text = GlobalRef.s_ri.m_friendValueRankList[i].Value.ToString();
            // The value label is moved to x = 20 on this list.
            go.transform.FindChild("lib_value").localPosition = new Vector3(20, go.transform.FindChild("lib_value").localPosition.y, go.transform.FindChild("lib_value").localPosition.z);

            HeroConf hc = new HeroConf();
            if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_friendValueRankList[i].heroId, out hc))
            {
                UIAtlas atlas_ = null;
                GlobalRef.s_gr.GetAtlas(hc.iconName, EItemType.HERO, out atlas_);
                if (atlas_ != null)
                {
                    go.transform.FindChild("spr_heroIcon").GetComponent<UISprite>().atlas = atlas_;
                }
                go.transform.FindChild("spr_heroIcon").GetComponent<UISprite>().spriteName = hc.iconName.ToString();
            }

            go.transform.parent = m_ItemFather;
			go.transform.localScale = new Vector3(1, 1, 1);

			UIPanel panel = go.GetComponent<UIPanel>();
			if(panel != null)
			{
				Destroy(panel);
			}

			go.gameObject.SetActive(true);
			go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0);
			
			m_allItem.Add (go);
        }
        if (m_allItem.Count > 0)
        {
            if (iMax > m_currentValueMaxIndex + m_maxListNum)
            {
                GameObject loadButton = UnityEngine.Object.Instantiate(m_loadMorePref, Vector3.zero, Quaternion.identity) as GameObject;
                loadButton.name = (-2).ToString();
                loadButton.GetComponent<UIButtonMessage>().target = gameObject;
                loadButton.GetComponent<UIButtonMessage>().functionName = "OnRankLoadMore";

                loadButton.transform.parent = m_ItemFather;
                loadButton.transform.localScale = new Vector3(1, 1, 1);

                UIPanel panel = loadButton.GetComponent<UIPanel>();
                if (panel != null)
                {
                    Destroy(panel);
                }

                loadButton.gameObject.SetActive(true);
                Transform traSpr = loadButton.transform.FindChild("spr_value");
                traSpr.localEulerAngles = new Vector3(0, 0, -90);
                loadButton.transform.localPosition = new Vector3(loadButton.transform.localPosition.x, loadButton.transform.localPosition.y, 0);
                m_allItem.Add(loadButton);
            }
            if (m_currentValueMaxIndex != 0)
            {
				GameObject loadButton_ = UnityEngine.Object.Instantiate(m_loadMorePref, Vector3.zero, Quaternion.identity) as GameObject;
				loadButton_.name = (-1).ToString();
				loadButton_.GetComponent<UIButtonMessage>().target = gameObject;
				loadButton_.GetComponent<UIButtonMessage>().functionName = "OnRankLoadMore";
				
				loadButton_.transform.parent = m_ItemFather;
				loadButton_.transform.localScale = new Vector3(1, 1, 1);
				
				UIPanel panel = loadButton_.GetComponent<UIPanel>();
				if(panel != null)
				{
					Destroy(panel);
				}
				
				loadButton_.gameObject.SetActive(true);
				loadButton_.transform.localPosition = new Vector3(loadButton_.transform.localPosition.x, loadButton_.transform.localPosition.y, 0);
				m_allItem.Insert(0, loadButton_);

				m_valuePanel.transform.localPosition = new Vector3 (m_valuePanel.transform.localPosition.x, m_grid.cellHeight + m_valuePanelPosy, 0);
				m_valuePanel.clipRange = new Vector4 (m_valuePanel.clipRange.x, m_valuePanelHeight - m_grid.cellHeight, m_valuePanel.clipRange.z, m_valuePanel.clipRange.w);

				SpringPanel panel_ = m_valuePanel.GetComponent<SpringPanel>();
				if(panel_ != null)
				{
					panel_.target = new Vector3(panel_.target.x, m_grid.cellHeight + m_valuePanelPosy, panel_.target.z);
				}
            }
            else
            {
				m_valuePanel.transform.localPosition = new Vector3 (m_valuePanel.transform.localPosition.x, m_valuePanelPosy, 0);
				m_valuePanel.clipRange = new Vector4(m_valuePanel.clipRange.x, m_valuePanelHeight, m_valuePanel.clipRange.z, m_valuePanel.clipRange.w);

				SpringPanel panel = m_valuePanel.GetComponent<SpringPanel>();
				if(panel != null)
				{
					panel.target = new Vector3 (panel.target.x, m_valuePanelPosy, panel.target.z);
				}
            }
        }
		
		m_friendRankPref = null;
        m_inviteFriendPref = null;
        m_loadMorePref = null;
        
        Resources.UnloadUnusedAssets();

		int row = 0;
		int col = 0;
		for(int i = 0, c = m_allItem.Count; i < c; ++i)
		{
			Transform t = m_allItem[i].transform;
			
			if (!NGUITools.GetActive(t.gameObject) && m_grid.hideInactive) continue;
			float depth = t.localPosition.z;
			t.localPosition = (int)m_grid.arrangement == 0 ? new Vector3(m_grid.cellWidth * col, -m_grid.cellHeight * row, depth) :
					new Vector3(m_grid.cellWidth * row, -m_grid.cellHeight * col, depth);
			
			if (++col >= m_grid.maxPerLine && m_grid.maxPerLine > 0)
			{
				col = 0;
				++row;
			}
		}
	}

	/// <summary>
	/// Orders entries by Value with larger values first.
	/// </summary>
	public int SortByRegulation(FriendRankInfo a, FriendRankInfo b)
	{
		uint x = a.Value;
		uint y = b.Value;
		
		if(x > y)
		{
			return -1;
		}
		else if(x == y)
		{
			return -1;
		}
		return 1;
	}
	
	/// <summary>
	/// Compares two star rows by looking up their charId names in m_friendStarRankList and putting
	/// the larger Value first. A failed name parse only logs, leaving that id 0. If either id is
	/// not in the list, the result is 0.
	/// </summary>
	public int SortByStar(GameObject a, GameObject b)
	{
		ulong charIdA = 0;
		ulong charIdB = 0;

		// The && stops after a failed first parse, so charIdB then stays 0 as well.
		if( !(ulong.TryParse(a.name, out charIdA) && ulong.TryParse(b.name, out charIdB))  )
		{
			Debug.Log("SortByStar Error");
		}

		FriendRankInfo aInfo = new FriendRankInfo();
		FriendRankInfo bInfo = new FriendRankInfo();

		bool findA = false;
		bool findB = false;
		for (int i = 0, iMax = GlobalRef.s_ri.m_friendStarRankList.Count; i < iMax; i++)
		{
			if (GlobalRef.s_ri.m_friendStarRankList[i].charId == charIdA)
			{
				aInfo = GlobalRef.s_ri.m_friendStarRankList[i];
				findA = true;
				break;
			}
		}

		for (int i = 0, iMax = GlobalRef.s_ri.m_friendStarRankList.Count; i < iMax; i++)
		{
			if (GlobalRef.s_ri.m_friendStarRankList[i].charId == charIdB)
			{
				bInfo = GlobalRef.s_ri.m_friendStarRankList[i];
				findB = true;
				break;
			}
		}

		if (findA && findB)
		{
			uint x = aInfo.Value;
			uint y = bInfo.Value;

			if (x > y)
			{
				return -1;
			}
			else if (x == y)
			{
				return 0;
			}
			return 1;
		}
		return 0;
	}
	
	/// <summary>
	/// Same comparison as SortByStar, but against m_friendValueRankList.
	/// </summary>
	public int SordByValue(GameObject a, GameObject b)
	{
		ulong charIdA = 0;
		ulong charIdB = 0;
		
		if( !(ulong.TryParse(a.name, out charIdA) && ulong.TryParse(b.name, out charIdB))  )
		{
			Debug.Log("SordByValue Error");
		}

		FriendRankInfo aInfo = new FriendRankInfo();
		FriendRankInfo bInfo = new FriendRankInfo();
		
		bool findA = false;
		bool findB = false;
		for(int i = 0, iMax = GlobalRef.s_ri.m_friendValueRankList.Count; i < iMax; i++)
		{
			if(GlobalRef.s_ri.m_friendValueRankList[i].charId == charIdA)
			{
				aInfo = GlobalRef.s_ri.m_friendValueRankList[i];
				findA = true;
				break;
			}
		}
		
		for(int i = 0, iMax = GlobalRef.s_ri.m_friendValueRankList.Count; i < iMax; i++)
		{
			if(GlobalRef.s_ri.m_friendValueRankList[i].charId == charIdB)
			{
				bInfo = GlobalRef.s_ri.m_friendValueRankList[i];
				findB = true;
				break;
			}
		}
		
		if(findA && findB)
		{
			uint x = aInfo.Value;
			uint y = bInfo.Value;
			
			if(x > y)
			{
				return -1;
			}
			else if(x == y)
			{
				return 0;
			}
			return 1;
		}
		return 0;
	}

    void KingRankClick()
    {
		// The king ranking is the current list now: Update shows the one the role holds, and its updates.
		m_currentType = 1;
		ParseKing.s_rankListUpdate = true;
		// Also opens the m_Tips background panel, which CloseTips hides.
		m_Tips.SetActive (true);
    }

    void CloseTips(GameObject obj)
	{
		m_Tips.SetActive (false);
	}

	/// <summary>
	/// Acts only while the king view is active (m_currentType 1), because the friend view returns
	/// at once.
	/// </summary>
	void StarRankClick()
    {
        if (m_currentType == 0)
        {
            return;
        }
        //屏蔽连续点击
        if (Time.time  - m_lastClickTime < 0.5f)
        {
            return;
        }
        m_lastClickTime = Time.time;

        m_currentType = 0;
        m_numRankBtn.SetActive(true);
        m_numRankShowBtn.SetActive(false);

        m_kingRankBtn.SetActive(false);
        m_kingRankShowBtn.SetActive(true);

        // Slides the tab background to the left marker and swaps the grids: the star rows move to
        // the centre and the value rows to the right.
        TweenTransform.Begin(m_moveTheBG, 0.5f, m_moveTheBG.transform, m_leftPosition.transform);
        
        iTween.MoveTo(m_starItemFather.gameObject, iTween.Hash("position", m_centrePos, "islocal", true, "time", 0.4f));
        iTween.MoveTo(m_ItemFather.gameObject, iTween.Hash("position", m_rightPos, "islocal", true, "time", 0.4f));
    }

    void ValueRankClick()
    {
        if (m_currentType == 0)
        {
            return;
        }
        //屏蔽连续点击
        if (Time.time - m_lastClickTime < 0.5f)
        {
            return;
        }
        m_lastClickTime = Time.time;

        m_currentType = 0;
        m_numRankBtn.SetActive(false);
        m_numRankShowBtn.SetActive(true);

        m_kingRankBtn.SetActive(true);
        m_kingRankShowBtn.SetActive(false);

        // The value list is rebuilt only if it has no rows. Otherwise the rows built earlier are
        // slid back into view unchanged.
        if (m_allItem.Count == 0)
        {
            RefFriendValueRank();
        }
        TweenTransform.Begin(m_moveTheBG, 0.5f, m_moveTheBG.transform, m_leftPosition.transform);
        iTween.MoveTo(m_ItemFather.gameObject, iTween.Hash("position", m_centrePos, "islocal", true, "time", 0.4f));
        iTween.MoveTo(m_kingItemFather.gameObject, iTween.Hash("position", m_rightPos, "islocal", true, "time", 0.4f));
    }

    /// <summary>
    /// At or above the cap, only the "cannot buy" notice opens. Below the cap, VIP players get the
    /// VIP dialog with their remaining purchase count and others get the plain dialog. Neither
    /// opens if m_boxBuyPower is unset.
    /// </summary>
    void OnBuyPowerClick()
	{
        if( GlobalRef.s_ri.m_myBase.stamina >= m_currMaxPower )
        {
			if( m_donotBuyPower != null )
				m_donotBuyPower.SetActive(true);
        }
        else
        {
            if (m_boxBuyPower != null)
            {
                if (GlobalRef.s_ri.m_myBase.m_typeVIP > 0)
                {
                    m_VIPBoxBuyPower.SetActive(true);
                    m_VIPBoxBuyPower.transform.FindChild("obj_vipBuyPower").gameObject.SetActive(true);
                    m_VIPBoxBuyPower.transform.FindChild("obj_buyPowerMore").gameObject.SetActive(false);
                    m_VIPBoxBuyPower.transform.FindChild("obj_vipBuyPower/Info/lbl_buyPowerTime").GetComponent<UILabel>().text = GlobalRef.s_ri.m_buyStaminaCount.ToString();
                }
                else
                {
                    m_boxBuyPower.SetActive(true);
                    m_boxBuyPower.transform.FindChild("obj_OneDayBuyPower").gameObject.SetActive(true);
                    m_buyPowerMore.gameObject.SetActive (false);
                }
                if (m_boxPoputAC != null)
                {
                    NGUITools.PlaySound(m_boxPoputAC);
                    Debug.Log(m_boxPoputAC.name);
                }
            }
        }
        Debug.Log("将消耗 "+"30" + " 砖石恢复全部体力。");
	}

	void OnBoxCancel()
	{
		// && binds tighter than ||, so either active dialog passes, and then both dialogs are
		// hidden.
		if(m_boxBuyPower != null && m_boxBuyPower.activeSelf || (m_VIPBoxBuyPower != null && m_VIPBoxBuyPower.activeSelf) )
		{
			m_boxBuyPower.SetActive(false);
            m_VIPBoxBuyPower.SetActive(false);
		}
	}

	void OnBoxSureClick()
	{
		// The 30-diamond check runs only while a buy dialog is open. Too few diamonds shows the
		// tip for two seconds, closes both dialogs and sends nothing. When no dialog is active,
		// the request is sent without the check.
		if((m_boxBuyPower != null && m_boxBuyPower.activeSelf) ||(m_VIPBoxBuyPower != null && m_VIPBoxBuyPower.activeSelf) )
		{
			if( 30 > GlobalRef.s_ri.m_myBase.diamond )
			{
				StartCoroutine(HideMessage ());
				m_boxBuyPower.SetActive(false);
				m_VIPBoxBuyPower.SetActive(false);
				return;
			}
		}
		SendBuyPowerMessage();
	}

	/// <summary>
	/// The result comes back through ParseShop.s_BuyPowerRet, which Update polls.
	/// </summary>
	void SendBuyPowerMessage()
	{
		ByteBuffer buf = new ByteBuffer();
		buf.FormatCmd_PowerBuy();
		GlobalRef.s_ml.Send(buf.ToBytes());
	}

	IEnumerator HideMessage()
	{
		m_diamondLackObj.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		m_diamondLackObj.SetActive(false);
	}

    /// <summary>
    /// Plays the two cloud exit clips and hides the cloud object 1.5 seconds later.
    /// </summary>
    IEnumerator PlayAv()
    {
        m_objCloud2Av.transform.FindChild("Cloud1").GetComponent<Animation>().Play("Cloud1Out");
        m_objCloud2Av.transform.FindChild("Cloud2").GetComponent<Animation>().Play("Cloud2Out");
        yield return new WaitForSeconds(1.5f);
        m_objCloud2Av.SetActive(false);
    }

    void OnAddDiamond()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        // Shop.s_shopType picks the shop tab: 0 here and 1 for gold. A return level of 0 is set
        // for both buttons.
        Shop.s_shopType = 0;
        Shop.s_shopReturnLevel = 0;
        GlobalRef.LoadSceneLevel("Shop");
    }

    void OnAddGold()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        Shop.s_shopType = 1;
        Shop.s_shopReturnLevel = 0;
        GlobalRef.LoadSceneLevel("Shop");
    }

    void OnShopReturnClick()
    {
        m_shop.SetActive(false);
        m_main.SetActive(true);
    }

    /// <summary>
    /// Unity calls this after a scene load; it frees assets that nothing references any more.
    /// </summary>
    void OnLevelWasLoaded()
    {
        Resources.UnloadUnusedAssets();
    }

    //战力加载更多
    void OnRankLoadMore(GameObject obj_)
    {
        int value = 0;
        // The button's name gives the direction: -1 goes back a page and -2 forward. Only the
        // value list is paged, and only while the friend view is active.
        if (int.TryParse(obj_.name, out value))
        {
            if (value == -1)
            {

                if (m_currentType == 0)
                {
					// Stepping back is skipped below one full page, so the index never goes
					// negative. For example, 10 becomes 0, while 0 stays 0.
					if(m_currentValueMaxIndex >= m_maxListNum) {
						m_currentValueMaxIndex = m_currentValueMaxIndex - m_maxListNum;
					}
                    RefFriendValueRank();
                }
            }
            else if (value == -2)
            {

                if (m_currentType == 0)
                {
					m_currentValueMaxIndex = m_currentValueMaxIndex + m_maxListNum;
                    RefFriendValueRank();
                }
            }
        }
    }

    void OnPresentStamina(GameObject obj_)
	{
		ulong charId = 0;

		// The button's parent is the row, whose name is the charId.
		if(ulong.TryParse(obj_.transform.parent.name, out charId))
		{
			if(charId == GlobalRef.s_ri.m_myBase.charid)//点击自身
			{
				for(int i = 0, iMax = GlobalRef.s_ri.m_friendValueRankList.Count; i < iMax; i++)
				{
					if(GlobalRef.s_ri.m_friendValueRankList[i].charId == charId)
					{
						// Clicking your own gift button sends the opposite of the current state:
						// isPresent 1 sends 0 and 0 sends 1. The list is updated later, when the
						// server answers.
						byte state = (byte)(1 - GlobalRef.s_ri.m_friendValueRankList[i].isPresent);
						ByteBuffer buf = new ByteBuffer ();
						buf.FormatCmd_ReqTurnOnOffStamina (state);
						GlobalRef.s_ml.Send (buf.ToBytes ());
						break;
					}
				}
			}
			else
			{
				for(int i = 0, iMax = GlobalRef.s_ri.m_friendValueRankList.Count; i < iMax; i++)
				{
					if(GlobalRef.s_ri.m_friendValueRankList[i].charId == charId)
					{
						// For another player, the gift is sent only if that friend's entry has
						// isPresent 1.
						if(GlobalRef.s_ri.m_friendValueRankList[i].isPresent == 1)
						{
							ByteBuffer buf = new ByteBuffer ();
							buf.FormatCmd_PresentStamina (charId);
							GlobalRef.s_ml.Send (buf.ToBytes ());
							break;
						}
					}
				}
			}
		}
	}

	void OnDemandStamina(GameObject obj_)
	{
		ulong charId = 0;
		
		if(ulong.TryParse(obj_.transform.parent.name, out charId))
		{
			// Your own row cannot request stamina. Another player is asked only when their entry
			// has isDemand 1.
			if(charId == GlobalRef.s_ri.m_myBase.charid)
			{
				return;
			}

			for(int i = 0, iMax = GlobalRef.s_ri.m_friendValueRankList.Count; i < iMax; i++)
			{
				if(GlobalRef.s_ri.m_friendValueRankList[i].charId == charId)
				{
					if(GlobalRef.s_ri.m_friendValueRankList[i].isDemand == 1)
					{
						ByteBuffer buf = new ByteBuffer ();
						buf.FormatCmd_DemandStamina (charId);
						GlobalRef.s_ml.Send (buf.ToBytes (), true);
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// The message badge counts mails, system mails and friend applications together, capped at 30.
	/// For example, 25 + 10 + 2 = 37 shows "30", and 0 hides the badge.
	/// </summary>
	void NewFriendMessage()
	{
		int mailNum = 0;
        mailNum += GlobalRef.s_ri.m_MailList.Count;
		mailNum += GlobalRef.s_ri.m_systemMailInfoList.Count;
		mailNum += GlobalRef.s_ri.m_applyFriendList.Count;

		if(mailNum > 0)
		{
            if(mailNum > 30)
            {
                mailNum = 30;
            }
			if (m_lblFriendNum != null)
			{
                m_lblFriendNum.text = mailNum.ToString();
			}
			if(m_objFriendNumBg != null)
			{
				m_objFriendNumBg.SetActive(true);
			}
		}
		else
		{
			if (m_lblFriendNum != null)
			{
				m_lblFriendNum.text = " ";
			}
			if(m_objFriendNumBg != null)
			{
				m_objFriendNumBg.SetActive(false);
			}
		}
	}

	public void InviteMoveFriend()
	{
		ByteBuffer buf = new ByteBuffer ();
		buf.FormatCmd_ReqMoreFriend ();
		GlobalRef.s_ml.Send (buf.ToBytes (), true);
	}

	/// <summary>
	/// Releases atlases when the hub is torn down, because the ranking rows and hero icon load them
	/// through GlobalRef.s_gr.
	/// </summary>
	void OnDestroy()
    {
        GlobalRef.s_gr.ReleaseAtlas();
    }
	/// <summary>
	/// If the VIP dialog is open, its buy-more view is shown with the buy-VIP button disabled,
	/// since that dialog only opens for VIP players. Otherwise the plain dialog's one-day view
	/// gives way to m_buyPowerMore.
	/// </summary>
	void BuyPowerTipsMessage()
	{
		if( m_VIPBoxBuyPower != null && m_VIPBoxBuyPower.activeSelf)
		{
			m_VIPBoxBuyPower.transform.FindChild("obj_buyPowerMore").gameObject.SetActive(true);
			m_VIPBoxBuyPower.transform.FindChild("obj_buyPowerMore/btn_buyVIP").GetComponent<UIImageButton>().isEnabled = false;
			m_VIPBoxBuyPower.transform.FindChild("obj_buyPowerMore/btn_buyVIP").GetComponent<UIImageButton>().UpdateImage();
			m_VIPBoxBuyPower.transform.FindChild("obj_vipBuyPower").gameObject.SetActive (false);
			return;
		}

		if(m_buyPowerMore != null)
		{
			m_boxBuyPower.transform.FindChild("obj_OneDayBuyPower").gameObject.SetActive(false);
			m_buyPowerMore.SetActive (true);
		}
	}
	/// <summary>
	/// Shows the "stamina recovered" tip for two seconds after a successful purchase.
	/// </summary>
	IEnumerator PowerReccoverMessage()
	{
		msgPowerRecoverObj.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		msgPowerRecoverObj.SetActive(false);
	}

	/// <summary>
	/// Shows the heroes a lucky draw won (m_luckyHeroId) for two seconds, then takes them away.
	/// The flag is cleared first, so Update starts this once per award.
	/// </summary>
	IEnumerator MoveTheAward()
	{
		GlobalRef.s_ri.m_luckySuccess = false;
		m_luckyDrawPre = Resources.Load("prefabs/LuckyDraw") as GameObject;
		m_luckyDraw = Instantiate(m_luckyDrawPre) as GameObject;
		m_luckyDraw.transform.parent = m_main.transform;
		// Heroes are placed in children named spr_hero0, spr_hero1 and so on, so the prefab needs
		// one such child per hero won.
		for (int i = 0; i < GlobalRef.s_ri.m_luckyHeroId.Count; i++)
		{
			HeroConf hc = new HeroConf();
			if (HeroConfigManager.Instance().getHeroConfById(GlobalRef.s_ri.m_luckyHeroId[i], out hc))
			{
				m_luckyDraw.transform.FindChild("spr_hero" + i).GetComponent<UISprite>().spriteName = hc.iconName.ToString();
			}
		}
		// The shared list is emptied so the next award starts fresh.
		GlobalRef.s_ri.m_luckyHeroId.Clear();
		yield return new WaitForSeconds(2.0f);
		Destroy(m_luckyDraw);
		m_luckyDrawPre = null;
	}

	void DonotBuyPowerSureClick()
	{
		if( m_donotBuyPower != null )
			m_donotBuyPower.SetActive(false);
	}

	/// <summary>
	/// Players without VIP see the offer page and VIP players see their member page.
	/// </summary>
	void VIPOnClick()
	{
		if(m_VIPObj != null)
		{
			m_VIPObj.SetActive (true);
			if (GlobalRef.s_ri.m_myBase.m_typeVIP == 0)
			{
				ShowBuyVipInfomation();
			}
			else
			{
				ShowVipInfomation();
			}
		}
	}

	void ShowVipInfomation()
	{
		m_VIPObj.transform.FindChild ("obj_before").gameObject.SetActive (false);
		m_VIPObj.transform.FindChild ("obj_after").gameObject.SetActive (true);
		m_VIPObj.transform.FindChild ("obj_after/lbl_buyPower").GetComponent <UILabel>().text =  GlobalRef.s_ri.m_buyStaminaCount.ToString ();
        // The discount is stored ten times larger and shown times 0.1; for example, 85 displays as
        // 8.5.
        m_VIPObj.transform.FindChild("obj_after/lbl_disCount").GetComponent<UILabel>().text = (ShopConfigManager.Instance().m_vipItems[GlobalRef.s_ri.m_myBase.m_typeVIP].itemPriceDiscount * 0.1).ToString ();
		m_VIPObj.transform.FindChild ("obj_after/lbl_holdPowerNum").GetComponent <UILabel>().text = GlobalRef.s_ri.m_holdStaminaCount.ToString ();
		m_VIPObj.transform.FindChild ("obj_after/lbl_maxPower").GetComponent <UILabel>().text = ShopConfigManager.Instance().m_vipItems[GlobalRef.s_ri.m_myBase.m_typeVIP].maxStaminaLimit.ToString ();
		m_VIPObj.transform.FindChild ("obj_after/lbl_money").GetComponent <UILabel>().text = ShopConfigManager.Instance().m_vipItems[GlobalRef.s_ri.m_myBase.m_typeVIP].dailyGold.ToString ();
		m_VIPObj.transform.FindChild ("obj_after/lbl_toolFreeTime").GetComponent <UILabel>().text = ShopConfigManager.Instance().m_vipItems[GlobalRef.s_ri.m_myBase.m_typeVIP].freeItemCount.ToString ();

		ushort tian,shi,fen;
		// Splits the remaining seconds into days, hours and minutes. For example, 93784 seconds
		// gives 1 day (86400), then 7384 left, which is 2 hours (7200), then 184 left, which is 3
		// minutes, shown "03".
		tian = (ushort)(GlobalRef.s_ri.m_VIPRemainingTime / (24*3600));
		shi = (ushort)((GlobalRef.s_ri.m_VIPRemainingTime - tian * 24 * 3600) / 3600);
		fen = (ushort)((GlobalRef.s_ri.m_VIPRemainingTime - tian * 24 * 3600 - shi *3600)/60);
		m_VIPObj.transform.FindChild ("obj_after/lbl_remainingDay").GetComponent <UILabel>().text = tian.ToString ();
		m_VIPObj.transform.FindChild ("obj_after/lbl_remainingHour").GetComponent <UILabel>().text = shi.ToString ();
		if(fen < 10)
		{
			m_VIPObj.transform.FindChild ("obj_after/lbl_remainingMin").GetComponent <UILabel>().text = "0" + fen.ToString ();
		}
		else
		{
			m_VIPObj.transform.FindChild ("obj_after/lbl_remainingMin").GetComponent <UILabel>().text = fen.ToString ();
		}

        // The collect button shows only while today's VIP gold has not been claimed.
        if(GlobalRef.s_ri.m_isGetDailyGold == 1)
		{
			m_VIPObj.transform.FindChild ("obj_after/btn_getMoney").gameObject.SetActive (false);
			m_VIPObj.transform.FindChild ("obj_after/spr_haveGetMoney").gameObject.SetActive (true);
		}
		else
		{
			m_VIPObj.transform.FindChild ("obj_after/btn_getMoney").gameObject.SetActive (true);
			m_VIPObj.transform.FindChild ("obj_after/spr_haveGetMoney").gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// The offer page always shows VIP type 1's terms.
	/// </summary>
	void ShowBuyVipInfomation()
	{
		m_VIPObj.transform.FindChild ("obj_before").gameObject.SetActive (true);
		m_VIPObj.transform.FindChild ("obj_after").gameObject.SetActive (false);
		m_VIPObj.transform.FindChild ("obj_before/lbl_buyPower").GetComponent <UILabel>().text = ShopConfigManager.Instance().m_vipItems[1].buyStaminacount.ToString ();
		m_VIPObj.transform.FindChild ("obj_before/lbl_disCount").GetComponent <UILabel>().text = (ShopConfigManager.Instance().m_vipItems[1].itemPriceDiscount * 0.1).ToString ();
		m_VIPObj.transform.FindChild ("obj_before/lbl_holdPowerNum").GetComponent <UILabel>().text =  ShopConfigManager.Instance().m_vipItems[1].holdStaminaCount.ToString ();
		m_VIPObj.transform.FindChild ("obj_before/lbl_maxPower").GetComponent <UILabel>().text =  ShopConfigManager.Instance().m_vipItems[1].maxStaminaLimit.ToString ();
		m_VIPObj.transform.FindChild ("obj_before/lbl_toolFreeTime").GetComponent <UILabel>().text =  ShopConfigManager.Instance().m_vipItems[1].freeItemCount.ToString ();
	}

	void ClickOnGetMoney()
	{
		// Asks for the daily VIP gold only while it is unclaimed. Update reacts to the reply flags
		// m_isGetDailyGold and m_GetVipMoney.
		if (GlobalRef.s_ri.m_isGetDailyGold == 0)
			{
				ByteBuffer buf = new ByteBuffer ();
				buf.FormatCmd_GetVIPDailygoldReq ();
				GlobalRef.s_ml.Send (buf.ToBytes (), true);
			}
	}

	void VIPOnCancelClick()
	{
		if( m_VIPObj != null )
        {
            m_VIPObj.SetActive (false);
        }
	}

	void VIPBuy(GameObject btnBuyObj)
	{
		// The button name is split on '_' and its third part is the VIP type; for example, a name
		// like "btn_vip_2" buys type 2. A name with fewer than three parts, or a non-numeric third
		// part, throws.
		string[] btnNameArray = btnBuyObj.name.Split (new char[]{
			'_'
		});

		uint needBuyVipItemPrice = 0;

		// Types other than 1 to 3 leave the price at 0, so the diamond check below passes for
		// them.
		switch (ushort.Parse (btnNameArray [2])) {
		case 1:
			needBuyVipItemPrice = ShopConfigManager.Instance ().m_vipItems [1].diamond;
			break;
		case 2:
			needBuyVipItemPrice = ShopConfigManager.Instance ().m_vipItems [2].diamond;
			break;
		case 3:
			needBuyVipItemPrice = ShopConfigManager.Instance ().m_vipItems [3].diamond;
			break;
		default:
			break;
		}

		if (GlobalRef.s_ri.m_myBase.diamond >= needBuyVipItemPrice)
		{
			ByteBuffer buf = new ByteBuffer ();
			buf.FormatCmd_BuyVipReq (ushort.Parse (btnNameArray [2]));
			GlobalRef.s_ml.Send (buf.ToBytes (), true);
		}
		else
		{
			// Too few diamonds opens the go-to-shop prompt instead of sending the purchase.
			if(m_goShopObj != null)
			{
				m_goShopObj.SetActive (true);
			}
		}
	}

	public void GoShopCancel()
	{
		if(m_goShopObj != null)
		{
			m_goShopObj.SetActive (false);
		}
	}

	void ShowGetMoneySureClick()
	{
		if(m_getMoneyTip != null)
		{
			m_getMoneyTip.SetActive (false);
		}
	}

	void ShowBuyMorePowerSurface()
	{
		if(m_buyPowerMore != null)
		{
			m_buyPowerMore.SetActive (true);
		}
		// Also reveals the btn_suoYaoPower button on the buy-more panel.
		m_buyPowerMore.transform.FindChild ("btn_suoYaoPower").gameObject.SetActive (true);
	}

	void GoToBuyVIPClick()
	{
		// Closes any buy dialog first, so only the VIP panel stays open.
		OnBoxCancel ();
		VIPOnClick ();
	}

	void GoSuoYaoPower()
	{
		OnBoxCancel ();
	}

	/// <summary>
	/// Fills the seven reward slots only when the config has exactly 7 entries. Types 4, 5 and 6
	/// show the coin, diamond and stamina sprites. Today's slot (dayCount % 7) is highlighted and
	/// earlier slots are marked. For example, dayCount 9 highlights slot 2 and marks slots 0 and 1.
	/// </summary>
	void DailyLoginRewardShow()
	{
		m_sevenDailyLoginTask = TaskConfigManage.Instance ().dailyRewardList;
        for (int i = 0; i < m_severRewardObj.Count; i++)
        {
            if (m_sevenDailyLoginTask.Count == 7)
            {
                switch (m_sevenDailyLoginTask[i].rewardType)
                {
                case 4:
                    m_severRewardObj[i].transform.FindChild("spr_coin").gameObject.SetActive(true);
                    break;
                case 5:
                    m_severRewardObj[i].transform.FindChild("spr_diamond").gameObject.SetActive(true);
                    break;
                case 6:
                    m_severRewardObj[i].transform.FindChild("spr_power").gameObject.SetActive(true);
                    break;
                default:
                    Debug.Log("do not find the rewardType");
                    break;
                }
                m_severRewardObj[i].transform.FindChild("lbl_rewardNum").GetComponent<UILabel>().text = m_sevenDailyLoginTask[i].rewardNum.ToString();
                if (i == (GlobalRef.s_ri.m_myBase.dayCount % 7))
                {
                    m_severRewardObj[i].transform.FindChild("spr_chooseLight").gameObject.SetActive(true);
                }
                else if (i < (GlobalRef.s_ri.m_myBase.dayCount % 7))
                {
                    m_severRewardObj[i].transform.FindChild("spr_choose").gameObject.SetActive(true);
                }
            }
        }
	}

	void GetDailyRewardClick()
	{
		// Accepts a claim only more than 7 seconds after the last accepted one. Because the last
		// time starts at 0, the first claim also waits until Time.time passes 7.
		if( (Time.time - m_getLastTimeClick ) > 7.0f )// 7秒超时后可以重新点击
		{
			m_getLastTimeClick = Time.time;

			// Sends the config id of today's reward, picked by dayCount % 7.
			int getRewardDay = GlobalRef.s_ri.m_myBase.dayCount % 7;
			ByteBuffer buf = new ByteBuffer ();
			buf.FormatCmd_CommitLoginRewardReq (m_sevenDailyLoginTask[getRewardDay].id);
			GlobalRef.s_ml.Send (buf.ToBytes (), true);
		}
	}

	void PlayAniForReward()
	{
		// Checks that today's index exists in the config before using it.
		if (m_sevenDailyLoginTask.Count > 0 && m_sevenDailyLoginTask.Count > GlobalRef.s_ri.m_myBase.dayCount % 7  && m_rewardAmi != null)
		{
			// Marks today's slot as claimed, then shows the pop-up with the reward's sprite and
			// amount.
			m_severRewardObj[GlobalRef.s_ri.m_myBase.dayCount %7].transform.FindChild("spr_choose").gameObject.SetActive(true);
			m_rewardAmi.gameObject.SetActive(true);
			switch (m_sevenDailyLoginTask[GlobalRef.s_ri.m_myBase.dayCount %7].rewardType)
			{
			case 4:
				m_rewardAmi.transform.FindChild("spr_coin").gameObject.SetActive(true);
				break;
			case 5:
				m_rewardAmi.transform.FindChild("spr_diamond").gameObject.SetActive(true);
				break;
			case 6:
				m_rewardAmi.transform.FindChild("spr_power").gameObject.SetActive(true);
				break;
			default:
				Debug.Log("do not find the rewardType");
				break;
			}
			m_rewardAmi.transform.FindChild("lbl_number").GetComponent<UILabel>().text = m_sevenDailyLoginTask[GlobalRef.s_ri.m_myBase.dayCount %7].rewardNum.ToString();
			m_rewardAmi.GetComponent<Animation>().Play();

			//action按钮
			m_dailyLoginRewardObj.transform.FindChild("btn_close").gameObject.SetActive(true);
			m_dailyLoginRewardObj.transform.FindChild("btn_Get").gameObject.SetActive(false);
		}
	}

	void CloseDaliyReward()
	{
		// Closing the reward panel is the point where a pending system notice gets shown.
		if(m_dailyLoginRewardObj != null)
        {
            m_dailyLoginRewardObj.SetActive(false);
            if(m_sysInfo != null && GlobalRef.s_ri.m_bSysInfo)
            {
                m_sysInfo.SetActive(true);
            }
        }
	}

    void AgainNG()
    {
        // Resets the guide to step ONE/ONE and saves the step through UpdateNewbieGuideStep.
        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.ONE;
        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;

        GlobalRef.s_ri.UpdateNewbieGuideStep();
        Debug.Log("AgainNG: 从新开始新手引导!");
    }

    void EndNG()
    {
        // Jumps the guide to step FOUR/SIXTEEN and saves it the same way.
        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.FOUR;
        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIXTEEN;

        GlobalRef.s_ri.UpdateNewbieGuideStep();
        Debug.Log("EndNG: 结束新手引导!");
    }

    void ClickKingWatch(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        // The button's parent row is named with its index in m_kingInfoList, as RefreshKingRank
        // names them. Names that are not numbers, or indexes out of range, are ignored.
        string goName = go.transform.parent.name;
        if(!Util.isNum(goName))
        {
            return;
        }
        int index = int.Parse(goName);
        if (index >= 0 && index < GlobalRef.s_ri.m_kingInfoList.Count)
        {
            m_curKingInfo = GlobalRef.s_ri.m_kingInfoList[index];

            ByteBuffer buf = new ByteBuffer();
            // The reply raises ParseKing.s_queryKingInfoUpdate, and Update then loads the Instance
            // scene with the entry stored here.
            buf.FormatCmd_QueryKingReq(m_curKingInfo.charId);
            GlobalRef.s_ml.Send(buf.ToBytes(), true);
        }
    }

    /// <summary>
    /// Works out one page of the king list. It returns the slice [posStart, posEnd), whether
    /// page-up and page-down buttons are needed, the page count, and how many rows to scroll so the
    /// player's row shows. With no entries every output is 0 and maxPageNum is -1.
    /// </summary>
    void FindMyCharPosition(int curPageId, int myCharIndex, out int offsetRowNum,
        out int posStart, out int posEnd, out bool bPageUp, out bool bPageDown, out int maxPageNum)
    {
        #region 变量初始化
        if (GlobalRef.s_ri.m_kingInfoList.Count <= 0)
        {
            offsetRowNum = 0;
            posStart = 0;
            posEnd = 0;
            bPageUp = false;
            bPageDown = false;
            maxPageNum = -1;
            return;
        }
        // 排行榜人数<10
        if (GlobalRef.s_ri.m_kingInfoList.Count < 10)
        {
            posStart = 0;
            posEnd = GlobalRef.s_ri.m_kingInfoList.Count;
            if (myCharIndex > 3)
            {
                offsetRowNum = myCharIndex - 3;
            }
            else
                offsetRowNum = 0;
            bPageUp = false;
            bPageDown = false;
            maxPageNum = 1;
            return;
        }

        // 每页显示10个
        // 简化算法，方便理解，一页显示(0~9)共10个
        if (GlobalRef.s_ri.m_kingInfoList.Count % 10 == 0)
        {
            maxPageNum = GlobalRef.s_ri.m_kingInfoList.Count / 10;
        }
        else
            maxPageNum = GlobalRef.s_ri.m_kingInfoList.Count / 10 + 1;
        
        // A player who is not ranked falls back to page 0. Only the local copy changes, not
        // m_curKingPageId.
        if (myCharIndex < 0)
        {
            myCharIndex = 0;
            curPageId = 0;
        }
        // 第一页 BtnPageUp 置空
        if (curPageId == 0)
        {
            bPageUp = false;
            bPageDown = maxPageNum > 1;
        }
        // 第二页至倒数第二页
        else if (curPageId > 0 && curPageId < maxPageNum - 1)
        {
            bPageUp = true;
            bPageDown = true;
        }
        // 最后一页 BtnPageDown 置空
        else
        {
            bPageUp = true;
            bPageDown = false;
        }
        int myCharPosIndex = myCharIndex % 10;
        posStart = curPageId * 10;
        // 检查前面的排名
        if (bPageUp)
        {
            if (myCharPosIndex > 3)
            {
                offsetRowNum = myCharPosIndex - 2;
            }
            else
                offsetRowNum = 1;
        }
        else
        {
            if (myCharPosIndex > 3)
            {
                offsetRowNum = myCharPosIndex - 3;
            }
            else
                offsetRowNum = 0;
        }
        // 检查最后一个位置
        if (curPageId < maxPageNum - 1)
        {
            posEnd = (curPageId + 1) * 10;
        }
        else
        {
            posEnd = GlobalRef.s_ri.m_kingInfoList.Count;
        }
        #endregion
    }

    //找到自己的位置
    int FindMyCharIndex()
    {
        // Linear search by charId; -1 means the player is not ranked.
        for (int i = 0; i < GlobalRef.s_ri.m_kingInfoList.Count; i++)
        {
            if (GlobalRef.s_ri.m_kingInfoList[i].charId == GlobalRef.s_ri.m_myBase.charid)
            {
                return i;
            }
        }
        return -1;
    }

    public void BtnPageDown()
    {
        int posPageId = m_curKingPageId;
        int iMaxPageNum = 0;
        if (GlobalRef.s_ri.m_kingInfoList.Count % 10 == 0)
        {
            iMaxPageNum = GlobalRef.s_ri.m_kingInfoList.Count / 10;
        }
        else
            iMaxPageNum = GlobalRef.s_ri.m_kingInfoList.Count / 10 + 1;

        // A stored page beyond the count is pulled back to the count before stepping.
        if (posPageId > iMaxPageNum)
        {
            posPageId = iMaxPageNum;
        }

        // 目前页数(这边简化算法方便理解，实际的m_curKingPage是页数-1)
        // 前10个为第【0】页
        // (10~19)为第【1】页
        // 最大页数 iMaxPageNum
        if (iMaxPageNum <= 0)
        {
            return;
        }
        // Moves to the next page and wraps the last page back to the first. For example, with 3
        // pages, page 2 becomes (2 + 3 + 1) % 3 = 0.
        posPageId = (posPageId + iMaxPageNum + 1) % iMaxPageNum;
        m_curKingPageId = posPageId;
        RefreshKingRank(false);
        SpringPanel spr = m_kingItemFather.parent.GetComponent<SpringPanel>();
        if (spr && spr.gameObject != null)
        {
            // Picks one of two fixed spring targets, depending on whether the new page is the
            // first, and enables the spring to scroll there.
            if (posPageId == 0)
            {
                spr.target = new Vector3(0, 92, 0);
            }
            else
            {
                spr.target = new Vector3(0, 192, 0);
            }
            spr.enabled = true;
        }
    }

    public void BtnPageUp()
    {
        int posPageId = m_curKingPageId;
        int iMaxPageNum = 0;
        if (GlobalRef.s_ri.m_kingInfoList.Count % 10 == 0)
        {
            iMaxPageNum = GlobalRef.s_ri.m_kingInfoList.Count / 10;
        }
        else
            iMaxPageNum = GlobalRef.s_ri.m_kingInfoList.Count / 10 + 1;

        if (posPageId > iMaxPageNum)
        {
            posPageId = iMaxPageNum;
        }

        // 目前页数(这边简化算法方便理解，实际的m_curKingPage是页数-1)
        // 前10个为第【0】页
        // (10~19)为第【1】页
        // 最大页数 iMaxPageNum
        if (iMaxPageNum <= 0)
        {
            return;
        }
        // Moves to the previous page and wraps the first page to the last. For example, with 3
        // pages, page 0 becomes (0 + 3 - 1) % 3 = 2.
        posPageId = (posPageId + iMaxPageNum - 1) % iMaxPageNum;
        m_curKingPageId = posPageId;
        RefreshKingRank(false);
        SpringPanel spr = m_kingItemFather.parent.GetComponent<SpringPanel>();
        if (spr && spr.gameObject != null)
        {
            if (posPageId == 0)
            {
                spr.target = new Vector3(0, 92, 0);
            }
            else
            {
                spr.target = new Vector3(0, 192, 0);
            }
            spr.enabled = true;
        }
    }
}

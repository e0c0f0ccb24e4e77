/*
 * Drives the stage-selection screen: three stage lists (general, difficult and purgatory), a king
 * tower ranking list, the gold, diamond and stamina header, a picker for up to two fight items,
 * and the requests that start a fight. Start reads progress from the ParseInstance score and pass
 * lists and the shared GlobalRef.s_ri state to choose which list opens and which stage is
 * selected, prices the items, parks the unused grids off to the right and builds the first list.
 * Update and FixedUpdate poll flags set by network parsers, refresh the header, tick the stamina
 * timer and roll the gold label toward its target. Clicks come in through UIButtonMessage
 * callbacks. These change GlobalRef.s_ri and rebuild a list through Init*InstanceList,
 * GetShowThePageIndex, the InitInstances coroutine and OnSetPnaelPosition. Each handler that
 * changes scene sets bSwitchScene first, so only one scene load is ever started from this screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start stores this component in GlobalRef.s_ri.m_objInstance. This class sets the callbacks
/// CountChooseClick, UpPageClick, DownPageClick, KingUpPageClick and KingDownPageClick by name in
/// UIButtonMessage.functionName, so renaming any of them silently breaks the matching button.
/// </summary>
public class Instance : MonoBehaviour
{	
	/// <summary>
	/// Its child obj_selectedNum is looked up in Start and cached in m_selectToolNumObj, which
	/// RefUseToolNum uses to show how many item slots are filled.
	/// </summary>
	public GameObject m_selectToolSurface;                                      // 关卡界面
	
	/// <summary>
	/// Indexed in step with GlobalRef.s_ri.m_myBase.toolFirstFree by OnShowCoinValue1Or2, so it
	/// needs at least as many entries as that array has.
	/// </summary>
	public List<UILabel> m_coinValue1 = new List<UILabel>();							// 选择物品上的免费值
	/// <summary>
	/// Entry i gets the price m_itemCost(i+1) written into its child lbl_goldValue2 by
	/// GetToolPrice. OnShowCoinValue1Or2 shows it only while the matching item is not free.
	/// </summary>
	public List<GameObject> m_coinValue2 = new List<GameObject>();						// 选择物品上的价格值
	/// <summary>
	/// GetToolName reads exactly six entries. Entry i is given the localization key props_name_
	/// followed by 10001 + i.
	/// </summary>
	public List<UILabel> m_toolName = new List<UILabel>();								// 道具名称
	public GameObject m_instPanel;                                             
	public GameObject m_objGrid;
	public GameObject m_giveGold;
	public GameObject m_numDiamond;
	public GameObject m_power;
	/// <summary>
	/// Its child lbl_power holds the stamina cost of the selected stage, copied in OnInstanceClick.
	/// OnStartFightClick and DeductPowerAndStartFight parse it with ushort.Parse, so it must always
	/// hold a plain number.
	/// </summary>
	public GameObject m_deductionPowerEffect;
	/// <summary>
	/// Popup that offers two boss items when a boss stage is started with no items selected.
	/// ShowBossTipTool fills it, and BossTipSureClick or BossTipCancelClick sends the challenge.
	/// </summary>
	public GameObject m_bossTips;
	/// <summary>
	/// Stamina purchase box for players without VIP. m_VIPBoxPower is the VIP variant. Update,
	/// OnBoxSureClick and BuyPowerTipsMessage decide which one is open by checking activeSelf.
	/// </summary>
	public GameObject m_boxBuyPower;
	public GameObject m_VIPBoxPower;
	public GameObject m_objErrorMsg;
    public AudioClip m_boxPoputAC;
    public AudioClip m_itemSelectAC;
    public AudioClip m_PopupFrameAC;
	/// <summary>
	/// Its Animation is played as feedback when OnFightItemClick rejects an item the player can't
	/// afford.
	/// </summary>
	public GameObject m_libNumAmi;                                               //美术字出现抖动效果
	public GameObject m_BuyPowerTipsObj;
	public GameObject m_donotBuyPower;
	public GameObject m_goShopObj;
	public GameObject m_overlordPanel;
	public GameObject m_overlordGrid;
	public GameObject m_scoreGrid;
	public GameObject m_overlordObj;
	public GameObject m_lblMyScoreObj;
	public GameObject m_lblWuObj;
	public GameObject m_overlordMsg;
	public GameObject m_challengeMsg;
	public AudioClip m_unLockAC;
	public AudioClip m_unLockLianAC;
	
	public GameObject m_generalButton;
	public GameObject m_difficultButton;
	public GameObject m_purgatoryButton;
	public Transform m_overlordGridCenterPosition;
	public Transform m_overlordGridRightPosition;
	public Transform m_scoreGridCenterPosition;
	public Transform m_scoreGridRightPosition;
	public Transform m_purgatoryCenterPosition;
	public Transform m_purgatoryRightPosition;
	public Transform m_generalGridRightPosition;
	public GameObject m_InstanceSurface;
	public GameObject m_difficultPanel;
	public GameObject m_difficultGrid;
	public GameObject m_purgatoryPanel;
	public GameObject m_purgatoryGrid;
	/// <summary>
	/// Tab button whose word sprites are currently in the selected state. OnChangeTheWord
	/// dereferences it before reassigning it, so the scene must set it to one of the three tab
	/// buttons.
	/// </summary>
	public GameObject currentButton;
	
	public GameObject m_moveTheBG;
	public GameObject m_firstPosition;
	public GameObject m_secondPosition;
	public GameObject m_thirdPosition;
	public GameObject m_objLeftPostion;
	public GameObject m_objCenterPostion;
	
	public GameObject m_difficultTag;
	public GameObject m_purgatoryTag;
	
	/// <summary>
	/// Markers switched on in Start only for VIP players, next to item prices that include the VIP
	/// discount.
	/// </summary>
	public List<GameObject> m_VIPMark;

    /// <summary>
    /// The six item slots, in item id order 10001 to 10006. OnSelectFloorFinished tints each slot
    /// white when the player owns that item and gray when not.
    /// </summary>
    public GameObject m_haveAttacth_1;
    public GameObject m_haveAttacth_2;
    public GameObject m_haveAttacth_3;
    public GameObject m_haveAttacth_4;
    public GameObject m_haveAttacth_5;
    public GameObject m_haveAttacth_6;
	public GameObject m_fightItemDesc;

	private string m_jumpTo = string.Empty;
	
	private GameObject m_clickedInst = null;
	private UILabel m_lblGiveGold;
	private UILabel m_lblNumDiamond;
	private UILabel m_sprPower;

    /// <summary>
    /// Gold the header should end up showing once all item charges and refunds are applied.
    /// FixedUpdate moves m_goldNumTemp toward it in steps of m_rollCoef.
    /// </summary>
    private int m_goldNum = 0;
    /// <summary>
    /// Gold value currently shown by the rolling animation in FixedUpdate.
    /// </summary>
    private int m_goldNumTemp = 0;
    /// <summary>
    /// Step size of the gold roll, always set to a price divided by 9. A price of 90 gives steps of
    /// 10, so the label reaches the target after 9 physics steps.
    /// </summary>
    private int m_rollCoef = 0;
    /// <summary>
    /// Price read from the lbl_goldValue2 label of the item most recently clicked in
    /// OnFightItemClick.
    /// </summary>
    private int m_tempMoney = 0;

	/// <summary>
	/// Discount fraction from PropsCostCoef. Every price is multiplied by (1 - m_itemCostCoef), so
	/// 0.15 removes 15 percent.
	/// </summary>
	private float m_itemCostCoef = 0f;
	/// <summary>
	/// Prices of items 10001 to 10006, computed once in Start. Casting to ushort drops any
	/// fraction.
	/// </summary>
	private ushort m_itemCost1 = 0;
	private ushort m_itemCost2 = 0;
	private ushort m_itemCost3 = 0;
	private ushort m_itemCost4 = 0;
	private ushort m_itemCost5 = 0;
	private ushort m_itemCost6 = 0;
	/// <summary>
	/// Ids of the two items offered in the boss popup. tool2 is always tool1 + 1.
	/// </summary>
	private int tool1;
	private int tool2;
	
	#region <General Variable>
	/// <summary>
	/// Stage object last highlighted in each list. OnInstanceClick uses the general one to switch
	/// off the previous highlight.
	/// </summary>
	private GameObject m_ObjGeneralClicked;
	private GameObject m_ObjDifficultClicked;
	private GameObject m_ObjpurgatoryClicked;
	/// <summary>
	/// Grid positions captured in Start before anything moves. OnGeneralClick tweens the general
	/// grid back to m_centerPostion, and OnMoveGrid(1) parks the difficult grid at m_rightPosition.
	/// </summary>
	private Vector3 m_letfPosition;
	private Vector3 m_centerPostion;
	private Vector3 m_rightPosition;
	private int m_generalNum = 0;
	private int m_difficultNum = 0;
	private int m_purgatoryNum = 0;
	/// <summary>
	/// Clip-range y of the general panel at Start. OnSetPnaelPosition uses it as the base clip
	/// offset for all three stage panels.
	/// </summary>
	private float m_PanelHeight = 0f;
	#endregion

	#region <Power Variable>
	/// <summary>
	/// Mirror of the player's stamina, refreshed by ReUserInfo. It starts at 0 so the first refresh
	/// always rewrites the label and slider.
	/// </summary>
	private ushort m_currPower = 0;
	/// <summary>
	/// Stamina cap shown in the header: 30 by default, or the VIP level's maxStaminaLimit. Start,
	/// Update and FixedUpdate compare stamina against it.
	/// </summary>
	private ushort m_currMaxPower = 0;
	private ushort m_VIPMaxPower = 0;
	private ushort m_intervalSeconds = 0;
	private uint m_currRenewStaminaTime = 0;
	/// <summary>
	/// Minutes and seconds of the stamina countdown, split out in FixedUpdate for the m:ss label.
	/// </summary>
	private ushort m_minutes = 0;
	private ushort m_seconds = 0;
	/// <summary>
	/// Time.time of the last countdown tick. FixedUpdate ticks only when at least one second has
	/// passed since then.
	/// </summary>
	private float m_lastTime = 0f;
	private UILabel m_lblPowerTimer = null;
	#endregion

	#region <Top Info Variable>
	/// <summary>
	/// Last gold and diamond values written to the header. ReUserInfo rewrites a label only when
	/// the shared value differs from these.
	/// </summary>
	private uint m_currGold = 0;
	private uint m_currDiamond = 0;
	#endregion

	private UISlider m_sldPower;

	#region <Instance Variable>
	/// <summary>
	/// Number of stages on one page of a stage list. All paging arithmetic divides or multiplies by
	/// it.
	/// </summary>
	private ushort m_pagePerNum = 20;
	/// <summary>
	/// Holds (page - 1) * m_pagePerNum for the page on screen, e.g. 40 on page 3. The
	/// Init*InstanceList methods overwrite it from the page index on every rebuild.
	/// </summary>
	private int m_generalCurrentMaxIndex;
	private int m_difficultCurrentMaxIndex;
	private int m_purgatoryCurrentMaxIndex;
	#endregion
	
	#region <Three Barrier Pre>
    private GameObject actionLogic;
    /// <summary>
    /// Page buttons created by UpPageLoadPre, DownPageLoadPre and their king tower versions. Each
    /// newly created button replaces the reference held here.
    /// </summary>
    private GameObject m_objUpPage;
    private GameObject m_upPagePre;
    private GameObject m_objDownPage;
    private GameObject m_downPagePre;
    
    private GameObject m_generalBarrier;
    private GameObject m_difficultBarrier;
    private GameObject m_purgatoryBarrier;
	#endregion
	
	#region <General Var>
    private bool m_startNextBarrier;

    

    /// <summary>
    /// Fight items chosen in the picker, with 0 meaning an empty slot. Slot 1 is always filled
    /// before slot 2, and removing slot 1 moves slot 2 into it.
    /// </summary>
    public ushort m_selectedItemId1;
    public ushort m_selectedItemId2;
	#endregion
	
	#region <Use Magic>
    /// <summary>
    /// How many item slots are filled, from 0 to 2. OnFightItemClick keeps it in step with
    /// m_selectedItemId1 and m_selectedItemId2, and RefUseToolNum draws it.
    /// </summary>
    private ushort m_useToolNum;
    private Transform m_selectToolNumObj = null;
    /// <summary>
    /// Parallel to m_toolId: index i holds the clicked button for item m_toolId[i]. Index 1 is the
    /// most recent pick, which is the one replaced when a third item is chosen.
    /// </summary>
    private List<GameObject> m_toolGameObjs = new List<GameObject>();
    private List<ushort> m_toolId = new List<ushort>();
    /// <summary>
    /// Gold charged for each selected item id, or 0 when the item was free. OnFightItemClick adds
    /// up the values to learn how much gold is already committed.
    /// </summary>
    private Dictionary<ushort, int> m_toolMoney = new Dictionary<ushort, int>();
    /// <summary>
    /// Items ticked in the boss popup. BossTipSureClick sends this list with the challenge request.
    /// </summary>
    private List<ushort> m_bossToolId = new List<ushort>();
    #endregion
	
	#region <Deal Barrier>
    /// <summary>
    /// Page-change flags. CountChooseClick, UpPageClick and DownPageClick set them.
    /// GetShowThePageIndex reads them to pick the page, and OnSetPnaelPosition reads them to pick
    /// the scroll offset, then clears them.
    /// </summary>
    private bool m_UpPress;
    private bool m_DownPress;
    private bool m_countBarriePress;
    
    /// <summary>
    /// Six lineup slots shared across scenes. RefNewLineup moves s_newLineupPetId into the slot
    /// recorded by OnLineupClick.
    /// </summary>
    public static FormationInfo[] s_newLineup = new FormationInfo[6];
    /// <summary>
    /// When another scene sets this to false, Start calls OnSelectFloorFinished once and then sets
    /// it back to true.
    /// </summary>
    public static bool s_showFirst = true;
    public static ushort s_newLineupPetId = 0;
    /// <summary>
    /// Zero-based lineup slot last clicked, or -1 when none is pending.
    /// </summary>
    private static int s_clickIconIndex = -1;

    /// <summary>
    /// Page on screen for each of the three lists. GetShowThePageIndex steps from these when paging
    /// up or down.
    /// </summary>
    private int m_genYeShu = 1;
    private int m_diffYeShu = 1;
    private int m_purYeShu = 1;

    /// <summary>
    /// Page picked in the chapter list. InitGeneralInstanceList uses it instead of
    /// GetShowThePageIndex while m_countBarriePress is set.
    /// </summary>
    private int m_countBarrierNum = 1;
    
    
    
    #endregion
	
	#region <Page Show>
	private GameObject m_powerLeftPostion;
	private GameObject m_powerCenterPostion;
	//***************************************
	private int m_lastGeneralBarrierPageIndex;
	//***************************************
	#endregion
	
	#region < Nagetive Barrier>
	public GameObject m_colider;
	
	private int faileId;
	#endregion
	
	#region <Update Gold>
	/// <summary>
	/// Direction locks for the gold roll in FixedUpdate. Once a roll starts counting down it can't
	/// switch to counting up, and the reverse also holds, until the snap branch clears both.
	/// </summary>
	private bool m_haveBeenReduce = false;
	private bool m_haveBeenAdd = false;
	#endregion
	
	/// <summary>
	/// SetInstanceCanStar sets it before selecting a stage from code, so OnInstanceClick doesn't
	/// advance the newbie guide for a selection the player didn't make. OnInstanceClick clears it.
	/// </summary>
	private bool m_firstInit = false;   // Default to false
	/// <summary>
	/// Same role as m_firstInit for king tower rows: CreateOverLordList sets it before selecting
	/// from code, and KingInstanceClick clears it.
	/// </summary>
	private bool m_overlordFirstInit = false;   // Default to false
	
	/// <summary>
	/// Gold needed for the items ticked in the boss popup. BossTipSureClick compares it with the
	/// player's gold.
	/// </summary>
	private float m_useToolMoney = 0;
	
	
	//*******************************
	private GameObject msgBuyPowerTipsObj;
	private GameObject msgPowerRecoverObj;  // 提示体力恢复了
	private GameObject m_diamondLackObj;    // 钻石不足
	//*******************************
	private List<ushort> itemList;

    private GameObject m_kingPrefab;
    /// <summary>
    /// King tower row currently highlighted. It is static, so it keeps its value across instances
    /// of this component.
    /// </summary>
    private static GameObject s_currentChosedKingObj;
    /// <summary>
    /// In king mode 1 only the first row created is selected from code. This flag records that the
    /// row has been chosen; ReturnBack resets it.
    /// </summary>
    private bool m_isTheFirstKingObj = false;
    private ushort m_challengekingLevel = 0;
    private ushort m_challengeClickLevel;
    /// <summary>
    /// Click throttles. Tab clicks need more than 0.6 s between them, and fight clicks need more
    /// than 2 s.
    /// </summary>
    private float m_tagLastClickTime;
    private float m_startFightLastClickTime;
    /// <summary>
    /// Every object in the king tower grid, rows and page buttons alike. LookUpOverload and
    /// ReturnBack destroy them before rebuilding or leaving.
    /// </summary>
    private List<GameObject> m_showKingInfoList = new List<GameObject>();
    private bool m_kingUpPress = false;
    private bool m_kingDownPress = false;
    /// <summary>
    /// King tower rows per page. The 20 used directly in LookUpOverload and MovePanel must stay
    /// equal to it.
    /// </summary>
    private int m_kingPageNum = 20;
    private int m_kingCurrentPage = 1;
    /// <summary>
    /// King panel clip range and y position as first laid out. Tab switches and ReturnBack restore
    /// them after MovePanel has scrolled the panel.
    /// </summary>
    Vector4 m_kingPanelStartPostion = new Vector4();
    float m_kingPanelYValue;
	GameObject m_curPlayAnimGO = null;
	
	/// <summary>
	/// Set by every scene-changing handler before it loads a scene, so a second tap can't start a
	/// second load.
	/// </summary>
	bool bSwitchScene = false;
	
    #region <UnityEvent>
    void Start()
    {
        // Registered first so other code can reach this screen through GlobalRef.s_ri as soon as
        // it starts.
        GlobalRef.s_ri.m_objInstance = this;
		bSwitchScene = false;
        // 保存起始坐标
        m_kingPanelStartPostion = m_overlordPanel.GetComponent<UIPanel>().clipRange;
        m_kingPanelYValue = m_overlordPanel.transform.localPosition.y;
        #region <Level Info>
        //如果是从主界面的闯荡塔进来的，那么等级索引应该是其本身id
        if (GlobalRef.s_ri.m_mainToInstanceKingClick == 0 && !GlobalRef.s_ri.m_barrierHaveBeenInit)
        {
            // 默认带进普通难度
            if (ParseInstance.s_difficultScore.Count > 0)
            {
                if (ParseInstance.s_purgatoryScore.Count > 0)
                {
                    GlobalRef.s_ri.barrierType = 2;
                    GlobalRef.s_ri.m_barrierIndex = (ushort)ParseInstance.s_purgatoryScore.Count;
                }
                else
                {
                    GlobalRef.s_ri.barrierType = 1;
                    GlobalRef.s_ri.m_barrierIndex = (ushort)ParseInstance.s_difficultScore.Count;
                }
                switch (GlobalRef.s_ri.barrierType)
                {
                    case 1:
                        // The list opened here gets the computed index, and the other two lists
                        // fall back to stage 1.
                        GlobalRef.s_ri.m_genrealBarrierIndex = 1;
                        GlobalRef.s_ri.m_difficultBarrierIndex = GlobalRef.s_ri.m_barrierIndex;
                        GlobalRef.s_ri.m_purgatoryBarrierIndex = 1;
                        break;
                    case 2:
                        GlobalRef.s_ri.m_genrealBarrierIndex = 1;
                        GlobalRef.s_ri.m_difficultBarrierIndex = 1;
                        GlobalRef.s_ri.m_purgatoryBarrierIndex = GlobalRef.s_ri.m_barrierIndex;
                        break;
                    default:
                        Debug.Log("don't find the barrierType");
                        break;
                }
                GlobalRef.s_ri.m_barrierHaveBeenInit = true;
            }
            else
            {
                // General list: selects the next unplayed stage. With 12 scores and every pass
                // flag 1 that is stage 13. With any pass flag 0 it is stage 12, the last played
                // one.
                GlobalRef.s_ri.barrierType = 0;
                if (ParseInstance.s_generalScore.Count == 0)
                {
                    GlobalRef.s_ri.m_barrierIndex = 1;
                    GlobalRef.s_ri.m_genrealBarrierIndex = 1;
                }
                else
                {
                    GlobalRef.s_ri.m_barrierIndex = (ushort)(ParseInstance.s_generalScore.Count + 1);
                    GlobalRef.s_ri.m_genrealBarrierIndex = (ushort)(ParseInstance.s_generalScore.Count + 1);
                    for (int i = 0; i < ParseInstance.s_passGeneral.Count; i++)
                    {
                        if (ParseInstance.s_passGeneral[i] == 0 )
                        {
                            GlobalRef.s_ri.m_barrierIndex = (ushort)ParseInstance.s_generalScore.Count;
                            GlobalRef.s_ri.m_genrealBarrierIndex = (ushort)ParseInstance.s_generalScore.Count;
                        }
                    } 
                }
                GlobalRef.s_ri.m_barrierHaveBeenInit = true;
            }
        }
		// A stage jump requested from a task overrides the general selection. The value is cleared
		// so the jump happens only once. barrierType is left as it was.
		if(GlobalRef.s_ri.m_taskGoBreakId != 0)
		{
			GlobalRef.s_ri.m_barrierIndex = GlobalRef.s_ri.m_taskGoBreakId;
			GlobalRef.s_ri.m_genrealBarrierIndex = GlobalRef.s_ri.m_taskGoBreakId;
			GlobalRef.s_ri.m_taskGoBreakId = 0;
		}
        #endregion

        #region <gameObject>
        // StartNewbieGuide needs an object named MainLogic with a NewbieGuide component in the
        // scene.
        GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        // Stage and king row prefabs loaded from Resources. The InitInstances coroutine and
        // CreateOverLordList instantiate from these references.
        m_generalBarrier = Resources.Load("Prefabs/obj_generalBarrier") as GameObject;
        m_difficultBarrier = Resources.Load("Prefabs/obj_difficultBarrier") as GameObject;
        m_purgatoryBarrier = Resources.Load("Prefabs/obj_purgatoryBarrier") as GameObject;
        m_kingPrefab = Resources.Load("Prefabs/obj_lookUpOverlord") as GameObject;
        // The three popup messages are children of m_BuyPowerTipsObj with these exact names. All
        // three start hidden.
        msgBuyPowerTipsObj = m_BuyPowerTipsObj.transform.FindChild("spr_BuyPowerTips").gameObject;
        msgBuyPowerTipsObj.SetActive(false);
        msgPowerRecoverObj = m_BuyPowerTipsObj.transform.FindChild("spr_PowerRecover").gameObject;
        msgPowerRecoverObj.SetActive(false);
        m_diamondLackObj = m_BuyPowerTipsObj.transform.FindChild("spr_diamondLack").gameObject;
        m_diamondLackObj.SetActive(false);
        // Drops references to stage objects left over from an earlier build.
        m_instancesList.Clear();
        GetToolName();
        // The discount must be known before the prices below are computed.
        m_itemCostCoef = PropsCostCoef();
        // VIP price = money * (1 - discount) * VIP percent / 100 + 1, truncated. With money 200,
        // no discount and 50 percent that gives 101, while the same item costs 200 without VIP.
        if (GlobalRef.s_ri.m_myBase.m_typeVIP > 0)
        {
            float toolCoef = ShopConfigManager.Instance().m_vipItems[GlobalRef.s_ri.m_myBase.m_typeVIP].itemPriceDiscount;
            toolCoef = toolCoef * 0.01f;
            m_itemCost1 = (ushort)((ShopConfigManager.Instance().m_saleItems[10001].money * (1 - m_itemCostCoef)) * toolCoef + 1);
            m_itemCost2 = (ushort)((ShopConfigManager.Instance().m_saleItems[10002].money * (1 - m_itemCostCoef)) * toolCoef + 1);
            m_itemCost3 = (ushort)((ShopConfigManager.Instance().m_saleItems[10003].money * (1 - m_itemCostCoef)) * toolCoef + 1);
            m_itemCost4 = (ushort)((ShopConfigManager.Instance().m_saleItems[10004].money * (1 - m_itemCostCoef)) * toolCoef + 1);
            m_itemCost5 = (ushort)((ShopConfigManager.Instance().m_saleItems[10005].money * (1 - m_itemCostCoef)) * toolCoef + 1);
            m_itemCost6 = (ushort)((ShopConfigManager.Instance().m_saleItems[10006].money * (1 - m_itemCostCoef)) * toolCoef + 1);
            for (int i = 0; i < m_VIPMark.Count; i++)
            {
                m_VIPMark[i].gameObject.SetActive(true);
            }
        }
        else
        {
            m_itemCost1 = (ushort)(ShopConfigManager.Instance().m_saleItems[10001].money * (1 - m_itemCostCoef));
            m_itemCost2 = (ushort)(ShopConfigManager.Instance().m_saleItems[10002].money * (1 - m_itemCostCoef));
            m_itemCost3 = (ushort)(ShopConfigManager.Instance().m_saleItems[10003].money * (1 - m_itemCostCoef));
            m_itemCost4 = (ushort)(ShopConfigManager.Instance().m_saleItems[10004].money * (1 - m_itemCostCoef));
            m_itemCost5 = (ushort)(ShopConfigManager.Instance().m_saleItems[10005].money * (1 - m_itemCostCoef));
            m_itemCost6 = (ushort)(ShopConfigManager.Instance().m_saleItems[10006].money * (1 - m_itemCostCoef));
            for (int i = 0; i < m_VIPMark.Count; i++)
            {
                m_VIPMark[i].gameObject.SetActive(false);
            }
        }
        // Writes m_itemCost1..6 into the labels, so it must run after the prices are set.
        GetToolPrice();
        // Clears the two item slots that a fight request carries.
        GlobalRef.s_ri.m_currProp[0] = 0;
        GlobalRef.s_ri.m_currProp[1] = 0;
        m_PanelHeight = m_instPanel.transform.GetComponent<UIPanel>().clipRange.y;
        m_deductionPowerEffect.SetActive(false);
        // Grid positions are captured here, before the switch below moves any grid.
        m_letfPosition = m_objLeftPostion.transform.localPosition;
        m_centerPostion = m_objGrid.transform.localPosition;
        m_rightPosition = m_difficultGrid.transform.localPosition;
        // Stage 1 is the default click target until a stage is selected.
        GlobalRef.s_ri.m_currClickInstanceId = 1;
        #endregion

        OnShowCoinValue1Or2();
        // Centers the grid of the opening list and parks the others at their right-hand positions.
        // Each case also sets the fight type and the start button art for that list.
        switch (GlobalRef.s_ri.barrierType)
        {
            case 0:
                InitGeneralInstanceList();
                m_moveTheBG.transform.localPosition = m_firstPosition.transform.localPosition;
                m_purgatoryGrid.transform.localPosition = m_purgatoryRightPosition.transform.localPosition;
                m_overlordGrid.transform.localPosition = m_overlordGridRightPosition.transform.localPosition;
                m_scoreGrid.transform.localPosition = m_scoreGridRightPosition.transform.localPosition;
                GlobalRef.s_ri.m_currentFightType = (byte)EFightType.FIGHTING_GENERAL;
                m_difficultPanel.transform.parent.FindChild("btn_start/spr_challenge").gameObject.SetActive(false);
                m_difficultPanel.transform.parent.FindChild("btn_start/spr_txt").gameObject.SetActive(true);
                m_difficultButton.transform.FindChild("spr_word2").gameObject.SetActive(false);
                m_difficultButton.transform.FindChild("spr_word1").gameObject.SetActive(true);
                m_purgatoryButton.transform.FindChild("spr_word2").gameObject.SetActive(false);
                m_purgatoryButton.transform.FindChild("spr_word1").gameObject.SetActive(true);
                break;
            // The difficult tab shows the king tower. Mode 2 (the full tower) is forced unless the
            // screen was entered with mode 1. No stage list is built in this case.
            case 1:
                m_overlordGrid.transform.localPosition = m_overlordGridCenterPosition.transform.localPosition;
                m_scoreGrid.transform.localPosition = m_scoreGridCenterPosition.transform.localPosition;
                m_moveTheBG.transform.localPosition = m_secondPosition.transform.localPosition;
                m_objGrid.transform.localPosition = m_generalGridRightPosition.transform.localPosition;
                m_purgatoryGrid.transform.localPosition = m_purgatoryRightPosition.transform.localPosition;
                GlobalRef.s_ri.m_currentFightType = (byte)EFightType.FIGHTING_SUPERATOR;
                if (GlobalRef.s_ri.m_mainToInstanceKingClick != 1)
                {
                    GlobalRef.s_ri.m_mainToInstanceKingClick = 2;
                }
                LookUpOverload();//不能删除 用以显示按钮然后点击
				
                m_difficultPanel.transform.parent.FindChild("btn_start/spr_challenge").gameObject.SetActive(true);
                m_difficultPanel.transform.parent.FindChild("btn_start/spr_txt").gameObject.SetActive(false);
                m_generalButton.transform.FindChild("spr_word2").gameObject.SetActive(false);
                m_generalButton.transform.FindChild("spr_word1").gameObject.SetActive(true);
                m_purgatoryButton.transform.FindChild("spr_word2").gameObject.SetActive(false);
                m_purgatoryButton.transform.FindChild("spr_word1").gameObject.SetActive(true);
                break;
            // Purgatory opening: fight type and grid positions only. No stage list is built here.
            case 2:
                GlobalRef.s_ri.m_currentFightType = (byte)EFightType.FIGHTING_INFINITE;
                m_purgatoryGrid.transform.localPosition = m_purgatoryCenterPosition.transform.localPosition;
                m_objGrid.transform.localPosition = m_generalGridRightPosition.transform.localPosition;
                m_overlordGrid.transform.localPosition = m_overlordGridRightPosition.transform.localPosition;
                m_scoreGrid.transform.localPosition = m_scoreGridRightPosition.transform.localPosition;
                m_moveTheBG.transform.localPosition = m_thirdPosition.transform.localPosition;
                m_difficultPanel.transform.parent.FindChild("btn_start/spr_challenge").gameObject.SetActive(true);
                m_difficultPanel.transform.parent.FindChild("btn_start/spr_txt").gameObject.SetActive(false);
                m_generalButton.transform.FindChild("spr_word2").gameObject.SetActive(false);
                m_generalButton.transform.FindChild("spr_word1").gameObject.SetActive(true);
                m_difficultButton.transform.FindChild("spr_word2").gameObject.SetActive(false);
                m_difficultButton.transform.FindChild("spr_word1").gameObject.SetActive(true);
                break;
            default:
                Debug.Log("Error. don't find the barrierType");
                break;
        }
        // Base stamina cap of 30, replaced by the VIP level's limit when the player has VIP.
        m_currPower = 0;
        m_currMaxPower = 30;
        if (GlobalRef.s_ri.m_myBase.m_typeVIP > 0)
        {
            m_VIPMaxPower = ShopConfigManager.Instance().m_vipItems[GlobalRef.s_ri.m_myBase.m_typeVIP].maxStaminaLimit;
            m_currMaxPower = m_VIPMaxPower;
        }
        
        m_lastTime = Time.time;
        m_intervalSeconds = GlobalRef.s_ri.m_renewStaminaTime;
        m_currRenewStaminaTime = GlobalRef.s_ri.m_renewStaminaTime;
        m_lblPowerTimer = m_power.transform.FindChild("lib_time").GetComponent<UILabel>();
		m_lblPowerTimer.gameObject.SetActive(false);
        m_lblGiveGold = m_giveGold.GetComponent<UILabel>();
        // Both gold roll values are parsed from the same label, so they start equal and no roll
        // runs until an item changes the target.
        m_lblGiveGold.text = GlobalRef.s_ri.m_myBase.gold.ToString();
        m_goldNumTemp = int.Parse(m_lblGiveGold.text);
        m_goldNum = int.Parse(m_lblGiveGold.text);
        m_lblNumDiamond = m_numDiamond.GetComponent<UILabel>();
        m_lblNumDiamond.text = GlobalRef.s_ri.m_myBase.diamond.ToString();
        m_sprPower = m_power.transform.FindChild("lib_num").GetComponent<UILabel>();
        m_powerLeftPostion = m_power.transform.FindChild("obj_powerLeftPosition").gameObject;
        m_powerCenterPostion = m_power.transform.FindChild("obj_powerCenterPosition").gameObject;
        m_sldPower = m_power.GetComponent<UISlider>();
        // Header reads "stamina/max", and the slider holds the ratio, e.g. 15 of 30 gives 0.5.
        m_sprPower.text = GlobalRef.s_ri.m_myBase.stamina.ToString() + "/" + m_currMaxPower.ToString();
        m_sldPower.sliderValue = (float)GlobalRef.s_ri.m_myBase.stamina / (float)m_currMaxPower;
		// At or above the cap the countdown is hidden and the number moves to the center position.
		if(GlobalRef.s_ri.m_myBase.stamina >= m_currMaxPower) 
		{
			m_lblPowerTimer.gameObject.SetActive(false);	
			m_sprPower.transform.localPosition = m_powerCenterPostion.transform.localPosition;	
		}
        m_jumpTo = "1";
        m_selectToolNumObj = m_selectToolSurface.transform.FindChild("obj_selectedNum");
        if (!s_showFirst)
        {
            OnSelectFloorFinished();
            s_showFirst = true;
        }

        // Shows achievements earned in the last fight and clears the fighting state.
        if(GlobalRef.s_ri.m_fightingFinishAchieve.Count > 0)
        {
            StartCoroutine(GlobalRef.s_gr.ShowFinishAchieve(GlobalRef.s_ri.m_fightingFinishAchieve));
            GlobalRef.s_ri.m_bFightingState = false;
        }

        // The tab locks open by general progress: difficult needs more than 100 general scores and
        // purgatory more than 5. InitInstances can also open them when a stage unlocks a stage in
        // those lists.
        if (ParseInstance.s_generalScore.Count > 100)
        {
            m_difficultTag.transform.FindChild("spr_lock").gameObject.SetActive(false);
        }
        if (ParseInstance.s_generalScore.Count > 5)
        {
            m_purgatoryTag.transform.FindChild("spr_lock").gameObject.SetActive(false);
        }
        // Starts the throttle window, so a fight click within 2 s of Start is ignored.
        m_startFightLastClickTime = Time.time;
    }
    void Update()
    {
        // Polls the shared gold, diamond and stamina every 30th frame instead of every frame.
        if (Time.frameCount % 30 == 0)
        {
            ReUserInfo();
        }
        //显示恢复体力
        if (ParseShop.s_BuyPowerRet == 2)
        {
            // s_BuyPowerRet is reset before it is acted on, so each server answer is handled only
            // once. A value of 2 shows the buy-more panel.
            ParseShop.s_BuyPowerRet = 0;
            BuyPowerTipsMessage();
        }
        //--显示体力恢复   只有这个时候才表示真正的购买体力成功
        if (ParseShop.s_BuyPowerRet == 1)
        {

            //清空服务器返回的BUFFER   
            ParseShop.s_BuyPowerRet = 0;
            //将购买界面隐藏
            if (m_VIPBoxPower != null && m_VIPBoxPower.activeSelf == true)
            {  
                m_VIPBoxPower.SetActive(false);
            }
            else
            {
                m_boxBuyPower.SetActive(false);
            }
            StartCoroutine(PowerReccoverMessage());
        }
        //当玩家判断购买了VIP
        if (GlobalRef.s_ri.m_becomeVIP)
        {
            // Runs once after becoming VIP: a nonzero m_VIPMaxPower blocks later frames. The cap
            // then comes from VIP level 1, 2 or 3.
            if (m_VIPMaxPower == 0)
            {
                switch (GlobalRef.s_ri.m_myBase.m_typeVIP)
                {
                    case 1:
                        m_VIPMaxPower = ShopConfigManager.Instance().m_vipItems[1].maxStaminaLimit;
                        break;
                    case 2:
                        m_VIPMaxPower = ShopConfigManager.Instance().m_vipItems[2].maxStaminaLimit;
                        break;
                    case 3:
                        m_VIPMaxPower = ShopConfigManager.Instance().m_vipItems[3].maxStaminaLimit;
                        break;
                    default:
                         Debug.Log(" do not find the type");
                        break;
                }
                m_currMaxPower = m_VIPMaxPower;
                m_sprPower.text = GlobalRef.s_ri.m_myBase.stamina.ToString() + "/" + m_currMaxPower.ToString();
                m_sldPower.sliderValue = (float)GlobalRef.s_ri.m_myBase.stamina / (float)m_currMaxPower;
				if(GlobalRef.s_ri.m_myBase.stamina >= m_currMaxPower) 
				{
					m_lblPowerTimer.gameObject.SetActive(false);	
					m_sprPower.transform.localPosition = m_powerCenterPostion.transform.localPosition;	
				}
            }
        }
        //当玩家vip过期
        if (GlobalRef.s_ri.m_outTimeVIP)
        {
            // While m_outTimeVIP is set, each frame puts the cap back to 30 and redraws the
            // header.
            m_VIPMaxPower = 0;
            m_currMaxPower = 30;
            m_sprPower.text = GlobalRef.s_ri.m_myBase.stamina.ToString() + "/" + m_currMaxPower.ToString();
            m_sldPower.sliderValue = (float)GlobalRef.s_ri.m_myBase.stamina / (float)m_currMaxPower;
			if(GlobalRef.s_ri.m_myBase.stamina >= m_currMaxPower) 
			{
				m_lblPowerTimer.gameObject.SetActive(false);	
				m_sprPower.transform.localPosition = m_powerCenterPostion.transform.localPosition;	
			}
        }
        if (ParseKing.m_haveBeenAnalysis)
        {
            // The flag is cleared first. The king list is then rebuilt from the fresh ParseKing
            // data with the challenge art on the start button.
            ParseKing.m_haveBeenAnalysis = false;
            
            m_instPanel.transform.parent.FindChild("btn_start").FindChild("spr_challenge").gameObject.SetActive(true);
           
            m_instPanel.transform.parent.FindChild("btn_start").FindChild("spr_txt").gameObject.SetActive(false);
            LookUpOverload();
        }
    }

    private void FixedUpdate()
    {
		// Runs every physics step. At or above the cap the countdown label is hidden and the
		// number is centered.
		if(m_currPower >= m_currMaxPower) 
		{
			if(m_lblPowerTimer != null && m_sprPower != null) 
			{
				m_lblPowerTimer.gameObject.SetActive(false);
                m_sprPower.transform.localPosition = m_powerCenterPostion.transform.localPosition;
			}
		}
        // Below the cap, each full second decrements the shared renew time and redraws it as m:ss.
        // For example, 125 becomes 124 and shows 2:04, and 65 shows 1:05.
        if (m_currPower < m_currMaxPower && ((Time.time - m_lastTime) >= 1) )
        {
			if(m_lblPowerTimer != null && m_sprPower != null) 
			{
				m_lblPowerTimer.gameObject.SetActive(true);
                m_sprPower.transform.localPosition = m_powerLeftPostion.transform.localPosition;
				m_lastTime = Time.time;
				GlobalRef.s_ri.m_renewStaminaTime--;
	            if (GlobalRef.s_ri.m_renewStaminaTime > 59)
	            {
	                m_minutes = (ushort)(GlobalRef.s_ri.m_renewStaminaTime / 60);
	                m_seconds = (ushort)(GlobalRef.s_ri.m_renewStaminaTime - m_minutes * 60);
	            }
	            else
	            {
	                m_minutes = 0;
	                m_seconds = System.Convert.ToByte(GlobalRef.s_ri.m_renewStaminaTime);
	            }
	            if (m_seconds < 10)
	            {
	                m_lblPowerTimer.text = m_minutes + ":0" + m_seconds;
	            }
	            else
	            {
	                m_lblPowerTimer.text = m_minutes + ":" + m_seconds;
					
	            }
	            // When the countdown reaches 0, one stamina point is added locally and the
	            // countdown restarts at 300 seconds.
	            if (GlobalRef.s_ri.m_renewStaminaTime <= 0)
	            {
	                GlobalRef.s_ri.m_renewStaminaTime = 300;
					GlobalRef.s_ri.m_myBase.stamina ++;
	            }
			}
        }
        // Rolls the shown gold toward m_goldNum. Example: target 1000, shown 1095, step 10: it
        // shows 1085, 1075 and so on down to 995. On the next step the direction lock blocks
        // counting back up, so the third branch snaps the label to 1000 and clears both locks.
        if (m_goldNumTemp > m_goldNum && !m_haveBeenAdd)
        {  
            m_haveBeenReduce = true;
            m_goldNumTemp -= m_rollCoef;
            m_lblGiveGold.text = m_goldNumTemp.ToString();
        }
        else if (m_goldNumTemp < m_goldNum && !m_haveBeenReduce)
        {
            m_haveBeenAdd = true;
            m_goldNumTemp += m_rollCoef;
            m_lblGiveGold.text = m_goldNumTemp.ToString();
        }
        else if(m_goldNumTemp != m_goldNum)
        {
            m_haveBeenAdd = false;
            m_haveBeenReduce = false;
            m_goldNumTemp = m_goldNum;
            m_lblGiveGold.text = m_goldNumTemp.ToString();
        }
    }
    #endregion
    #region <unity event>
    void OnHomeClick()
    {
		// Ignores taps once a scene change has started.
		if(bSwitchScene)
		{
			return;
		}
		
		bSwitchScene = true;
		
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);

        // 家园可点击

        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TWO
                    && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.TWO)
        {
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.THREE;
        }
        GlobalRef.LoadSceneLevel("Main");
    }
    void OnInstanceClick(GameObject root_)
    {
        ushort instValue = 0;
        switch (GlobalRef.s_ri.barrierType)
        {
            case 0:
                // Stage objects are named by id, zero padded below 10, e.g. "07". Convert.ToUInt16
                // reads "07" as 7, so the padding doesn't change the id.
                if((root_).name.Substring(0).Equals("0"))
                {
                    instValue = System.Convert.ToUInt16((root_ ).name.Substring(1));
                }
                else
                {
                    instValue = System.Convert.ToUInt16((root_ ).name);
                }
				
                GlobalRef.s_ri.m_currGeneralId = instValue;
                // Only played stages and the one after them can be selected. With 12 scores,
                // stages 1 to 13 respond.
                if (instValue <= (ParseInstance.s_generalScore.Count + 1))
                {
                    if ((faileId != 0 && instValue - 1 != faileId) || faileId == 0)
                    {
                        GlobalRef.s_ri.m_genrealBarrierIndex = instValue;
                        GlobalRef.s_ri.m_barrierIndex = instValue;
                        // Moves the highlight from the previous stage to this one.
                        if (((m_ObjGeneralClicked != root_) && m_ObjGeneralClicked != null))
                        {
                            m_ObjGeneralClicked.transform.FindChild("spr_choosedBG").gameObject.SetActive(false);
                        }
                        root_.transform.FindChild("spr_choosedBG").gameObject.SetActive(true);
                        m_ObjGeneralClicked = root_;
                        // Copies the stage's stamina cost into the deduction label.
                        // OnStartFightClick compares stamina against this label, and
                        // DeductPowerAndStartFight subtracts it.
                        m_deductionPowerEffect.transform.FindChild("lbl_power").GetComponent<UILabel>().text = root_.transform.FindChild("obj_power").FindChild("lbl_value").GetComponent<UILabel>().text;
                        GlobalRef.s_ri.m_currClickInstanceId = instValue;
                        #region <New Player Guide>
						// Advances the guide from 4.2 to 4.3 only when the player taps stage 3. A
						// selection made from code by SetInstanceCanStar has m_firstInit set and
						// is skipped.
						if(!m_firstInit && GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.FOUR &&
								GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.TWO && instValue == 3) 
						{
							GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.THREE;
                            GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
						}
                        #endregion
                    }
                }
                break;
            // Difficult and purgatory stage clicks do nothing here.
            case 1:
                break;
            case 2:
                break;
            default:
                Debug.Log("Erorr, don't find the barrier type");
                break;
        }
        m_firstInit = false;
    }
    void OnSelectFloorFinished()
    {
        // The floor label is found by name anywhere in the scene, so exactly one object may be
        // named lbl_floorNum.
        GameObject.Find("lbl_floorNum").GetComponent<UILabel>().text = (GlobalRef.s_ri.m_currClickInstanceId)+string.Empty;

        bool hasSpeedUpItemLocal = false;
        bool hasJewelItemLocal = false;
        bool hasStrongItemLocal = false;
        bool hasSkillAssistItemLocal = false;
        bool hasPropsItem10005Local = false;
        bool hasPropsItem10006Local = false;

        // Scans the owned fight props for ids 10001 to 10006 and records which ones the player
        // has.
        foreach (PropsInfo propInfo in GlobalRef.s_ri.m_fightPropList)
        {
            ushort prop_id = propInfo.propsId;
            if (prop_id == 10001)
            {
                hasSpeedUpItemLocal = true;
            }
            else if (prop_id == 10002)
            {
                hasJewelItemLocal = true;
            }
            else if (prop_id == 10003)
            {
                hasStrongItemLocal = true;
            }
            else if (prop_id == 10004)
            {
                hasSkillAssistItemLocal = true;
            }
            else if (prop_id == 10005)
            {
                hasPropsItem10005Local = true;
            }
            else if (prop_id == 10006)
            {
                hasPropsItem10006Local = true;
            }
        }

        // For each of the six slots the selection marker is cleared, and the icon is tinted white
        // when the item is owned or gray when not.
        m_haveAttacth_1.transform.FindChild("spr_selected").gameObject.SetActive(false);
        UISprite skillSprite = m_haveAttacth_1.transform.FindChild("spr_rewardItem").gameObject.GetComponent<UISprite>();
        if (hasSpeedUpItemLocal)
        {
            skillSprite.color = Color.white;
        }
        else
        {
            skillSprite.color = Color.gray;
        }

        m_haveAttacth_2.transform.FindChild("spr_selected").gameObject.SetActive(false);
        skillSprite = m_haveAttacth_2.transform.FindChild("spr_rewardItem").gameObject.GetComponent<UISprite>();
        if (hasJewelItemLocal)
        {
            skillSprite.color = Color.white;
        }
        else
        {
            skillSprite.color = Color.gray;
        }

        m_haveAttacth_3.transform.FindChild("spr_selected").gameObject.SetActive(false);
        skillSprite = m_haveAttacth_3.transform.FindChild("spr_rewardItem").gameObject.GetComponent<UISprite>();
        if (hasStrongItemLocal)
        {
            skillSprite.color = Color.white;
        }
        else
        {
            skillSprite.color = Color.gray;
        }

        m_haveAttacth_4.transform.FindChild("spr_selected").gameObject.SetActive(false);
        skillSprite = m_haveAttacth_4.transform.FindChild("spr_rewardItem").gameObject.GetComponent<UISprite>();
        if (hasSkillAssistItemLocal)
        {
            skillSprite.color = Color.white;
        }
        else
        {
            skillSprite.color = Color.gray;
        }

        m_haveAttacth_5.transform.FindChild("spr_selected").gameObject.SetActive(false);
        skillSprite = m_haveAttacth_5.transform.FindChild("spr_rewardItem").gameObject.GetComponent<UISprite>();
        if (hasPropsItem10005Local)
        {
            skillSprite.color = Color.white;
        }
        else
        {
            skillSprite.color = Color.gray;
        }

        m_haveAttacth_6.transform.FindChild("spr_selected").gameObject.SetActive(false);
        skillSprite = m_haveAttacth_6.transform.FindChild("spr_rewardItem").gameObject.GetComponent<UISprite>();
        if (hasPropsItem10006Local)
        {
            skillSprite.color = Color.white;
        }
        else
        {
            skillSprite.color = Color.gray;
        }
    }
    void OnStartFightClick(GameObject start_)
    {
        // Ignores fight clicks less than 2 s apart, and acts only while the start button shows its
        // active background.
        if (Time.time - m_startFightLastClickTime > 2)
        {
            m_startFightLastClickTime = Time.time;
			
            if (start_.transform.FindChild("spr_startBackGround").gameObject.activeSelf)
            {
                // Endless mode sends the selected items straight away. No stamina check is made
                // and no boss offer is shown.
                if ((EFightType)GlobalRef.s_ri.m_currentFightType == EFightType.FIGHTING_INFINITE)
                {
                    if (m_selectedItemId1 != 0)
                    {
                        GlobalRef.s_ri.m_currProp[0] = m_selectedItemId1;
                    }
                    if (m_selectedItemId2 != 0)
                    {
                        GlobalRef.s_ri.m_currProp[1] = m_selectedItemId2;
                    }
                    ByteBuffer bb = new ByteBuffer();
                    bb.FormatCmd_ReqEndlessChallenge(GlobalRef.s_ri.m_currProp);
                    GlobalRef.s_ml.Send(bb.ToBytes());

                    if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.SEVEN
                                && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.SIX)
                    {
                        GlobalRef.s_ri.UpdateNewbieGuideStep();
                        GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.SEVEN;
                        GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SEVEN;
                    }
                }
                else
                {
                    // Other modes require stamina at least equal to the stage cost in the
                    // deduction label.
                    if(GlobalRef.s_ri.m_myBase.stamina >= ushort.Parse(m_deductionPowerEffect.transform.FindChild("lbl_power").GetComponent<UILabel>().text))
                    {  
                        // Builds a fresh list of the selected items and copies them into the two
                        // shared prop slots that the fight reads.
                        itemList = new List<ushort>();
                        if (m_selectedItemId1 != 0)
                        {
                            itemList.Add(m_selectedItemId1);
                            GlobalRef.s_ri.m_currProp[0] = m_selectedItemId1;
                        }
                        if (m_selectedItemId2 != 0)
                        {
                            itemList.Add(m_selectedItemId2);
                            GlobalRef.s_ri.m_currProp[1] = m_selectedItemId2;
                        }
                        //--BOSS关卡提示选择道具
                        if( !GlobalRef.s_ri.m_myBase.bOpenNewbieGuide &&
                            GlobalRef.s_ri.m_currClickInstanceId % 5 == 0 
                            && GlobalRef.s_ri.m_mainToInstanceKingClick == 0 
                            && m_selectedItemId1 == 0
                            && m_selectedItemId2 == 0  )
                        {
                            if (GlobalRef.s_ri.m_currClickInstanceId > 0 && GlobalRef.s_ri.m_currClickInstanceId < 101)
                            {
                                // A stage with no score, or a score of 0, gets the boss offer. A
                                // stage already beaten is challenged right away, with its button
                                // collider switched off so it can't be tapped twice.
                                if (ParseInstance.s_generalScore.Count < GlobalRef.s_ri.m_currClickInstanceId)
                                {
                                    m_bossTips.SetActive(true);
                                }
                                else
                                {
                                    if (ParseInstance.s_generalScore[GlobalRef.s_ri.m_currClickInstanceId - 1] == 0)
                                    {
                                        m_bossTips.SetActive(true);
                                    }
                                    else
                                    {
                                        ByteBuffer bb = new ByteBuffer();
                                        bb.FormatCmd_ReqChallengeInstance(GlobalRef.s_ri.m_currClickInstanceId, itemList);
                                        GlobalRef.s_ml.Send(bb.ToBytes());
                                        start_.GetComponent<BoxCollider>().enabled = false;
                                        Debug.Log("GlobalRef.s_ri.m_currClickInstanceId :" + GlobalRef.s_ri.m_currClickInstanceId);
                                        Debug.Log("Selected item: " + m_selectedItemId1 + "," + m_selectedItemId2);
                                        return;
                                    }
                                }
                            }
                            else if (GlobalRef.s_ri.m_currClickInstanceId > 1000 
                                && GlobalRef.s_ri.m_currClickInstanceId < 2000)
                            {
                                int GetBarrierIndex_ = (int)GlobalRef.s_ri.m_currClickInstanceId - 1000;
                                if (ParseInstance.s_difficultScore.Count < GetBarrierIndex_)
                                {
                                    m_bossTips.SetActive(true);
                                }
                                else
                                {
                                    if (ParseInstance.s_difficultScore[GetBarrierIndex_ - 1] == 0)
                                    {
                                        m_bossTips.SetActive(true);
                                    }
                                    else
                                    {
                                        ByteBuffer bb = new ByteBuffer();
                                        bb.FormatCmd_ReqChallengeInstance(GlobalRef.s_ri.m_currClickInstanceId, itemList);
                                        GlobalRef.s_ml.Send(bb.ToBytes());
                                        start_.GetComponent<BoxCollider>().enabled = false;
                                        Debug.Log("GlobalRef.s_ri.m_currClickInstanceId :" + GlobalRef.s_ri.m_currClickInstanceId);
                                        Debug.Log("Selected item: " + m_selectedItemId1 + "," + m_selectedItemId2);
                                        return;
                                    }
                                }
                            }
                            else if (GlobalRef.s_ri.m_currClickInstanceId > 2000
                                 && GlobalRef.s_ri.m_currClickInstanceId < 3000)
                            {
                                int GetBarrierIndex_ = (int)GlobalRef.s_ri.m_currClickInstanceId - 2000;
                                if (ParseInstance.s_purgatoryScore.Count < GetBarrierIndex_)
                                {
                                    m_bossTips.SetActive(true);
                                }
                                else
                                {
                                    if (ParseInstance.s_purgatoryScore[GetBarrierIndex_ - 1] == 0)
                                    {
                                        m_bossTips.SetActive(true);
                                    }
                                    else
                                    {
                                        ByteBuffer bb = new ByteBuffer();
                                        bb.FormatCmd_ReqChallengeInstance(GlobalRef.s_ri.m_currClickInstanceId, itemList);
                                        GlobalRef.s_ml.Send(bb.ToBytes());
                                        start_.GetComponent<BoxCollider>().enabled = false;
                                        Debug.Log("GlobalRef.s_ri.m_currClickInstanceId :" + GlobalRef.s_ri.m_currClickInstanceId);
                                        Debug.Log("Selected item: " + m_selectedItemId1 + "," + m_selectedItemId2);
                                        return;
                                    }
                                }
                            }
                            // The offer is filled and the method returns. The request is sent
                            // later by BossTipSureClick or BossTipCancelClick. Example: stage 15
                            // with 14 scores shows the offer.
                            ShowBossTipTool();
                            return;
                        }
                        //--Select Item Send Network Proc
                        if (GlobalRef.s_ri.m_mainToInstanceKingClick != 0)
                        {
                            KingInfo tempKingInfo = new KingInfo();
                            if (GlobalRef.s_ri.m_mainToInstanceKingClick == 1)
                            {
                               
                                for (int i = 0; i < ParseKing.QueryKingList.Count; i++)
                                {
                                    tempKingInfo = ParseKing.QueryKingList[i];
                                    if (tempKingInfo.level == GlobalRef.s_ri.m_currClickInstanceId)
                                    {
                                        GlobalRef.s_ri.m_currentChallengeKing = tempKingInfo;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                               
                                GlobalRef.s_ri.m_currentChallengeKing = ParseKing.QueryAllKingList[GlobalRef.s_ri.m_currClickInstanceId - 1];

                            }
                            ByteBuffer bb = new ByteBuffer();
                            bb.FormatCmd_ChallengeKingStartReq(GlobalRef.s_ri.m_currClickInstanceId, itemList);
                            GlobalRef.s_ml.Send(bb.ToBytes());
							// Moves the guide from 10.4 to 10.5 after the first king challenge
							// request.
							if(GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && 
								GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TEN &&
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FOUR)
							{
								GlobalRef.s_ri.UpdateNewbieGuideStep();
                                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FIVE;
							}
                        }
                        else
                        {
                            // Outside the king tower, only the general fight type sends a
                            // challenge from here.
                            if (GlobalRef.s_ri.m_currentFightType == (byte)EFightType.FIGHTING_GENERAL)
                            {
                                ByteBuffer bb = new ByteBuffer();
                                bb.FormatCmd_ReqChallengeInstance(GlobalRef.s_ri.m_currClickInstanceId, itemList);
                                GlobalRef.s_ml.Send(bb.ToBytes());
                            }
                        }
                        Debug.Log("GlobalRef.s_ri.m_currClickInstanceId :" + GlobalRef.s_ri.m_currClickInstanceId);
                        Debug.Log("Selected item: " + m_selectedItemId1 + "," + m_selectedItemId2);
                        // Every temp colour count is set to id / 3 + 1, e.g. 4 for stage 10.
                        ushort a = (ushort)(GlobalRef.s_ri.m_currClickInstanceId / 3 + 1);
                        GlobalRef.s_ri.m_totalBlueNum_temp = a;
                        GlobalRef.s_ri.m_totalRedNum_temp = a;
                        GlobalRef.s_ri.m_totalGreenNum_temp = a;
                        GlobalRef.s_ri.m_totalYellowNum_temp = a;
                    }
                    else
                    {
                        // Not enough stamina: the error box shows tip 1005 and nothing is sent.
                        if (m_objErrorMsg != null)
                        {
                            m_objErrorMsg.gameObject.SetActive(true);
                            m_objErrorMsg.transform.FindChild("lbl_errorMsg").GetComponent<UILabel>().text = TipsConfigManager.Instance().GetTipsInfoById(1005);
                        }
                    }
                }
            }
        }
    }
	
	/// <summary>
	/// Public entry that loads the fight scene with the loading overlay, guarded by bSwitchScene
	/// like the other scene changes.
	/// </summary>
	public void LoadFightScene()
	{
		if(bSwitchScene)
			return;
		
		bSwitchScene = true;
		
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		GlobalRef.LoadSceneLevel("Fight");	
	}
	
    void OnFightItemClick(GameObject item_)
    {
        // The item id is the last "_" part of the parent's name, e.g. a parent ending in "_10003"
        // gives 10003.
        string[] sArray = item_.transform.parent.name.Split(new char[] { '_' });
        ushort itemIdTemp = ushort.Parse(sArray[sArray.Length - 1]);
        int countTemp = 0;
        GameObject selectGameObject_ = item_.transform.parent.FindChild("spr_selected").gameObject;

        if (m_itemSelectAC != null)
        {
            NGUITools.PlaySound(m_itemSelectAC);
        }
        // Sums the gold already committed to selected items.
        Dictionary<ushort, int>.ValueCollection valueColl = m_toolMoney.Values;
        foreach (int value in valueColl)
        {
            countTemp += value;
        }
        //--判断金币是否足够或是该道具是否为第一次免费
        if ((item_.transform.parent.transform.FindChild("lbl_goldValue1")).gameObject.activeSelf || 
            uint.Parse((item_.transform.parent.transform.FindChild("obj_money").FindChild("lbl_goldValue2")).GetComponent<UILabel>().text) < (uint)(GlobalRef.s_ri.m_myBase.gold - countTemp) 
            || selectGameObject_.activeSelf )
        {
            //--加入
            //--道具存储LIST列表
            if (m_toolId.Count < 2)
            {
                if (m_toolId.Count == 0)
                {
                    m_toolId.Add(itemIdTemp);
                    m_toolGameObjs.Add(item_);
                }
                else if (m_toolId.Count == 1 && m_toolId[0] != itemIdTemp)
                {
                    m_toolId.Add(itemIdTemp);
                    m_toolGameObjs.Add(item_);
                }
            }
            m_tempMoney = int.Parse(item_.transform.parent.FindChild("obj_money").FindChild("lbl_goldValue2").GetComponent<UILabel>().text);
            // Characters from position 4 of the id give the slot number, e.g. "10003" gives 3,
            // used as toolFirstFree[2].
            int temp_ = int.Parse(sArray[sArray.Length - 1].ToString().Substring(4));

            // 判断是否已经选中，如果选中，则取消选中，否则，选中此项
            if (selectGameObject_.activeSelf)
            {

                if (m_toolId[0] == itemIdTemp && m_toolId.Count > 1)
                {
                    m_toolId[0] = m_toolId[1];
                    m_toolGameObjs[0] = m_toolGameObjs[1];
                    m_toolId.RemoveAt(1);
                    m_toolGameObjs.RemoveAt(1);
                }
                else if (m_toolId[0] == itemIdTemp)
                {
                    m_toolId.RemoveAt(0);
                    m_toolGameObjs.RemoveAt(0);
                }
                else
                {
                    m_toolId.RemoveAt(1);
                    m_toolGameObjs.RemoveAt(1);
                }
                // Clearing slot 1 pulls slot 2 into it. A paid item refunds its price by raising
                // the gold target and starting a roll from the current value.
                if (m_selectedItemId1 == itemIdTemp)
                {
                    if (m_selectedItemId2 != 0)
                    {
                        m_selectedItemId1 = m_selectedItemId2;
                        m_selectedItemId2 = 0;
                    }
                    else
                    {
                        m_selectedItemId1 = 0;
                    }
                    m_useToolNum--;
                    if (GlobalRef.s_ri.m_myBase.toolFirstFree[temp_ - 1] == 0)
                    {
                        m_goldNumTemp = m_goldNum;
                        m_goldNum += m_tempMoney;
                        m_rollCoef = m_tempMoney / 9;
                    }
                    m_toolMoney.Remove(itemIdTemp);
                }
                else if (m_selectedItemId2 == itemIdTemp)
                {
                    m_selectedItemId2 = 0;
                    
                    m_useToolNum--;
                    if (GlobalRef.s_ri.m_myBase.toolFirstFree[temp_ - 1] == 0)
                    {
                        m_goldNumTemp = m_goldNum;
                        m_goldNum += m_tempMoney;
                        m_rollCoef = m_tempMoney / 9;
                        
                    }
                    m_toolMoney.Remove(itemIdTemp);
                }
                selectGameObject_.SetActive(false);
                item_.transform.parent.FindChild("spr_choosedBG").gameObject.SetActive(false);
            }
            else
            {
                //防止只点击一次
                if (m_selectedItemId1 != 0 && m_selectedItemId2 != 0)
                {
                    m_toolGameObjs[1].transform.parent.transform.FindChild("spr_choosedBG").gameObject.SetActive(false);
                    m_toolGameObjs[1].transform.parent.transform.FindChild("spr_selected").gameObject.SetActive(false);
                    m_useToolNum--;
                    if (m_selectedItemId1 == m_toolId[1])
                    {
                        m_goldNumTemp = m_goldNum;
                        m_goldNum += m_toolMoney[m_selectedItemId1];
                        m_rollCoef = m_toolMoney[m_selectedItemId1] / 9;
                        m_toolMoney.Remove(m_selectedItemId1);
                        m_selectedItemId1 = 0;
                    }
                    else
                    {
                        m_goldNumTemp = m_goldNum;
                        m_goldNum += m_toolMoney[m_selectedItemId2];
                        m_rollCoef = m_toolMoney[m_selectedItemId2] / 9;
                        m_toolMoney.Remove(m_selectedItemId2);
                        m_selectedItemId2 = 0;
                        
                    }
                    m_toolId[1] = itemIdTemp;
                    m_toolGameObjs[1] = item_;
                }

                // Fills the first empty slot. A paid item lowers the gold target and records its
                // price. A free one records 0. Dictionary.Add throws if the id is already a key,
                // so the id must have been removed on deselect.
                if (m_selectedItemId1 == 0)
                {
                    m_selectedItemId1 = itemIdTemp;
                    m_useToolNum++;
                    if (GlobalRef.s_ri.m_myBase.toolFirstFree[temp_ - 1] == 0)
                    {
                        m_goldNumTemp = m_goldNum;
                        m_toolMoney.Add(itemIdTemp, m_tempMoney);
                        m_goldNum -= m_tempMoney;
                        m_rollCoef = m_tempMoney / 9;
                    }
                    else
                    {
                        m_toolMoney.Add(itemIdTemp, 0);
                    }
					
                }
                else if (m_selectedItemId2 == 0)
                {

                    
                    m_selectedItemId2 = itemIdTemp;
                    m_useToolNum++;
                    if (GlobalRef.s_ri.m_myBase.toolFirstFree[temp_ - 1] == 0)
                    {
                        m_goldNumTemp = m_goldNum;
                        m_toolMoney.Add(itemIdTemp, m_tempMoney);
                        m_goldNum -= m_tempMoney;
                        m_rollCoef = m_tempMoney / 9;
                    }
                    else
                    {
                        m_toolMoney.Add(itemIdTemp, 0);
                    }
					
                }
                // Moves the guide from 4.3 to 4.4 when an item is picked at that step.
                if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.FOUR &&
										GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.THREE) 
				{
					GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FOUR;
                    GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
				}
				
                 selectGameObject_.SetActive(true);
                 item_.transform.parent.FindChild("spr_choosedBG").gameObject.SetActive(true);
            }
            // Redraws the slot count and shows the description of the most recent pick.
            RefUseToolNum();
            GetToolDescribe();
        }
        else
        {
            // Rejected pick: only the popup sound and the shake animation play, and no state
            // changes.
            if (m_PopupFrameAC != null)
            {
                NGUITools.PlaySound(m_PopupFrameAC);
            }
            if (m_libNumAmi != null)
            {
                m_libNumAmi.GetComponent<Animation>().Play();
            }
        }
    }
    void OnLineupClick(GameObject pet_)
    {
        // The lineup icon name ends in a one-based slot number, e.g. "_3", stored as zero-based
        // slot 2.
        string[] sArray = pet_.name.Split(new char[] { '_' });
        s_clickIconIndex = int.Parse(sArray[sArray.Length - 1]);
        s_clickIconIndex--;
    }
    #endregion
    #region <public method>
    void RefNewLineup()
    {
        // Moves the pending pet into the clicked slot. The slot that already held that pet is
        // cleared first so the pet appears only once. An out-of-range slot only clears. Both
        // pending values are then reset.
        if (s_newLineupPetId != 0)
        {
            for (int i = 0; i < s_newLineup.Length; i++)
            {
                if (s_newLineup[i].SubId == s_newLineupPetId)
                {
                    s_newLineup[i].SubId = 0;
                    break;
                }
            }
            if (s_clickIconIndex >= 0 && s_clickIconIndex < s_newLineup.Length)
            {
                s_newLineup[s_clickIconIndex].SubId = s_newLineupPetId;
            }
            s_newLineupPetId = 0;
            s_clickIconIndex = -1;
        }
    }
    void RefUseToolNum()
    {
        if(m_selectToolNumObj == null)
		{
			return;
		}
		
        // Two markers, with other_daoju1 for a filled slot and other_daoju2 for an empty one.
        // Counts above 2 show both as empty.
        switch (m_useToolNum)
        {
            case 0:
                m_selectToolNumObj.FindChild("spr_selected1").GetComponent<UISprite>().spriteName = "other_daoju2";
                m_selectToolNumObj.FindChild("spr_selected2").GetComponent<UISprite>().spriteName = "other_daoju2";
                break;
            case 1:
                m_selectToolNumObj.FindChild("spr_selected1").GetComponent<UISprite>().spriteName = "other_daoju1";
                m_selectToolNumObj.FindChild("spr_selected2").GetComponent<UISprite>().spriteName = "other_daoju2";
                break;
            case 2:
                m_selectToolNumObj.FindChild("spr_selected1").GetComponent<UISprite>().spriteName = "other_daoju1";
                m_selectToolNumObj.FindChild("spr_selected2").GetComponent<UISprite>().spriteName = "other_daoju1";
                break;
            default:
                m_selectToolNumObj.FindChild("spr_selected1").GetComponent<UISprite>().spriteName = "other_daoju2";
                m_selectToolNumObj.FindChild("spr_selected2").GetComponent<UISprite>().spriteName = "other_daoju2";
                break;

        }
    }
    void OnLanuchLight(GameObject barrier_)
    {
        barrier_.transform.FindChild("spr_selected").transform.gameObject.SetActive(true);
    }
    #endregion
    #region <Instance logicall>
    /// <summary>
    /// Every object currently in the stage grid, page buttons included. DestoryLastInstanceObj
    /// destroys them all before a rebuild.
    /// </summary>
    private List<GameObject> m_instancesList = new List<GameObject>();      
    private bool m_firstShowInstance = true;
    /// <summary>
    /// These point at the ParseInstance lists for the type last built by InitInstances. Adding to
    /// ParseInstance lists therefore also changes what these fields see.
    /// </summary>
    private List<uint> barrierScores = new List<uint>();
    private List<byte> passBarrier = new List<byte>();

    public void InitGeneralInstanceList()
    {
        DestoryLastInstanceObj();

        int thePageIndex_ = 0;
        // A chapter pick from CountChooseClick chooses the page once. Otherwise the page follows
        // the selected stage and the paging flags.
        if (m_countBarriePress == true)
        {
            thePageIndex_ = m_countBarrierNum;
            m_countBarriePress = false;
        }
        else
        {
            thePageIndex_ = GetShowThePageIndex();
        }

        m_lastGeneralBarrierPageIndex = thePageIndex_;
        m_genYeShu = thePageIndex_;
        int temp_ = thePageIndex_ * m_pagePerNum;
        // E.g. page 3 gives 40, the number of stages before this page.
        m_generalCurrentMaxIndex = temp_ - m_pagePerNum;

        // During the newbie guide, with three or fewer scores, the list can't be dragged.
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide)
        {
            if (ParseInstance.s_generalScore.Count <= 3)
            {
                m_instPanel.GetComponent<UIDraggablePanel>().enabled = false;
            }
            else
            {
                m_instPanel.GetComponent<UIDraggablePanel>().enabled = true;
            }
        }
        else
        {
            m_instPanel.GetComponent<UIDraggablePanel>().enabled = true;
        }

        // StartCoroutine runs InitInstances up to its first yield at once. barrierScores therefore
        // already points at the general scores when the page checks below read its Count.
        StartCoroutine(InitInstances(thePageIndex_, 0, GlobalRef.s_ri.m_genrealBarrierIndex,m_objGrid));

        // Up button on pages after the first. Down button when the page is full of played stages,
        // e.g. page 2 with 45 scores gives 40 <= 45.
        if ((ushort)(m_generalCurrentMaxIndex + 1) > m_pagePerNum
			&& thePageIndex_ * m_pagePerNum <= barrierScores.Count)
        {
            UpPageLoadPre();
            DownPageLoadPre();
        }
        else if (thePageIndex_ * m_pagePerNum <= barrierScores.Count)
        {
            DownPageLoadPre();
        }
        else if ((ushort)(m_generalCurrentMaxIndex + 1) > m_pagePerNum)
        {  
            UpPageLoadPre();
        }
        // Number of rows on this page: the full 20, or whatever is left of the config, e.g. 47
        // stages on page 3 leaves 7.
        if ((m_generalCurrentMaxIndex + m_pagePerNum) > InstanceConfigManager.Instance().m_generalInstances.Count)
        {
            int len = InstanceConfigManager.Instance().m_generalInstances.Count - m_generalCurrentMaxIndex;
            OnSetPnaelPosition(m_instPanel, m_objGrid, 0, len, thePageIndex_);
        }
        else
        {
            OnSetPnaelPosition(m_instPanel, m_objGrid, 0, m_pagePerNum, thePageIndex_);
        }
    }

    public void GeneralCountChoose(){

        // Replaces the stage page with a chapter list.
        DestoryLastInstanceObj();

        GameObject countGameObj = Resources.Load("prefabs/MoreBarrierList") as GameObject;

        int theCount = 0;
        // One chapter per 20 scores, rounding up, so 45 scores give 3 chapters named "1" to "3".
        if (ParseInstance.s_generalScore.Count % m_pagePerNum > 0)
        {
            theCount = (ParseInstance.s_generalScore.Count / m_pagePerNum) + 1;
        }
        else
        {
            theCount = ParseInstance.s_generalScore.Count / m_pagePerNum;
        }
        for (int i = 1; i <= theCount; i++)
        {
            GameObject charpterItem = Object.Instantiate(countGameObj, Vector3.zero, Quaternion.identity) as GameObject;
            charpterItem.name = i.ToString();
            charpterItem.GetComponent<UIButtonMessage>().target = this.gameObject;
            charpterItem.GetComponent<UIButtonMessage>().functionName = "CountChooseClick";
            // The prefab must have a child spr_txt<i> for every chapter number.
            charpterItem.transform.FindChild("spr_txt" + i).gameObject.SetActive(true);
            charpterItem.transform.parent = m_objGrid.transform;
            charpterItem.transform.localPosition = new Vector3(0, 0f, -1f);
            charpterItem.transform.localScale = new Vector3(1, 1f, 1f);
            m_instancesList.Add(charpterItem);
        }
        m_objGrid.GetComponent<UIGrid>().Reposition();
        UIGrid grid = m_objGrid.GetComponent<UIGrid>();
        UIPanel panel = m_instPanel.GetComponent<UIPanel>();
        panel.transform.localPosition = new Vector3(0f, 0f, 0f);
        // The panel is reset to a fixed origin and clip window. A leftover SpringPanel is removed
        // so an earlier drag doesn't pull the view away.
        panel.clipRange = new Vector4(-231f, -13.2f,455f,483f);
        SpringPanel spPanel = panel.GetComponent<SpringPanel>();
        if (spPanel != null)
        {
            Destroy(spPanel);
        }
        grid.repositionNow = true;
    }

    // 关卡数选择

    public void CountChooseClick(GameObject obj){

        // The chapter button's name is its page number. Comparing it with the page on screen
        // chooses the scroll direction for OnSetPnaelPosition.
        m_countBarrierNum = int.Parse(obj.name);
        if (m_countBarrierNum > m_lastGeneralBarrierPageIndex)
        {
            m_DownPress = true;// 往下翻
        }
        else if (m_countBarrierNum < m_lastGeneralBarrierPageIndex)
        {
            m_UpPress = true;
        }
        // Makes InitGeneralInstanceList use m_countBarrierNum. GetShowThePageIndex is not called,
        // so the direction flags last until OnSetPnaelPosition clears them.
        m_countBarriePress = true;
        InitGeneralInstanceList();
    }






    /// <summary>
    /// Difficult list built the same way as the general one. A page change always goes through
    /// GetShowThePageIndex.
    /// </summary>
    public void InitDifficultInstanceList()
    {
        DestoryLastInstanceObj();

        int thePageIndex_ = GetShowThePageIndex();
        m_diffYeShu = thePageIndex_;
        int temp_ = thePageIndex_ * m_pagePerNum;
        m_difficultCurrentMaxIndex = temp_ - m_pagePerNum;
        // A single placeholder score of 0 means only stage 1 is open, so the selection is forced
        // there.
        if (ParseInstance.s_difficultScore.Count == 1 && ParseInstance.s_difficultScore[0] == 0)
        {
            GlobalRef.s_ri.m_difficultBarrierIndex = 1;
        }
        StartCoroutine(InitInstances(thePageIndex_, 1, GlobalRef.s_ri.m_difficultBarrierIndex,m_difficultGrid));
        if ((ushort)(m_difficultCurrentMaxIndex + 1) > m_pagePerNum 
			&& thePageIndex_ * m_pagePerNum <= barrierScores.Count)
        {
            UpPageLoadPre();
            DownPageLoadPre();
        }
        else if (thePageIndex_ * m_pagePerNum <= barrierScores.Count)
        {
            DownPageLoadPre();
        }
        else if ((ushort)(m_difficultCurrentMaxIndex + 1) > m_pagePerNum)
        {
            UpPageLoadPre();
        }
        if ((m_difficultCurrentMaxIndex + m_pagePerNum) > InstanceConfigManager.Instance().m_diffcultInstances.Count)
        {
            int len = InstanceConfigManager.Instance().m_diffcultInstances.Count - m_difficultCurrentMaxIndex;
            OnSetPnaelPosition(m_difficultPanel, m_difficultGrid, 1, len, thePageIndex_);
        }
        else
        {
            OnSetPnaelPosition(m_difficultPanel, m_difficultGrid, 1, m_pagePerNum, thePageIndex_);
        }
    }

    /// <summary>
    /// Purgatory list built the same way as the difficult list.
    /// </summary>
    public void InitPurgatoryInstanceList()
    {
        DestoryLastInstanceObj();

        int thePageIndex_ = GetShowThePageIndex();
        m_purYeShu = thePageIndex_;
        int temp_ = thePageIndex_ * m_pagePerNum;
        m_purgatoryCurrentMaxIndex = temp_ - m_pagePerNum;
        if (ParseInstance.s_purgatoryScore.Count == 1 && ParseInstance.s_purgatoryScore[0] == 0)
        {
            GlobalRef.s_ri.m_purgatoryBarrierIndex = 1;
        }
        StartCoroutine(InitInstances(thePageIndex_, 2, GlobalRef.s_ri.m_purgatoryBarrierIndex,m_purgatoryGrid));
        if ((ushort)(m_purgatoryCurrentMaxIndex + 1) > m_pagePerNum 
			&& thePageIndex_ * m_pagePerNum <= barrierScores.Count)
        {
            UpPageLoadPre();
            DownPageLoadPre();
        }
        else if (thePageIndex_ * m_pagePerNum <= barrierScores.Count )
        {
            DownPageLoadPre();
        }
        else if ((ushort)(m_purgatoryCurrentMaxIndex + 1) > m_pagePerNum)
        {
            UpPageLoadPre();
        }
        if ((m_purgatoryCurrentMaxIndex + m_pagePerNum) > InstanceConfigManager.Instance().m_purgatoryInstances.Count)
        {
            int len = InstanceConfigManager.Instance().m_purgatoryInstances.Count - m_purgatoryCurrentMaxIndex;
            OnSetPnaelPosition(m_purgatoryPanel, m_purgatoryGrid, 2, len, thePageIndex_);
        }
        else
        {
            OnSetPnaelPosition(m_purgatoryPanel, m_purgatoryGrid, 2, m_pagePerNum, thePageIndex_);
        }
    }
    /// <summary>
    /// Coroutine that fills currentGrid with the stage objects for one page of one list.
    /// barrierType selects the config, score list, pass list and id offset: difficult ids start
    /// after 1000 and purgatory ids after 2000.
    /// </summary>
    public IEnumerator InitInstances(int initPageNum,int barrierType,int chooseIndex,GameObject currentGrid)
    {
		int failedId = 0;
		Dictionary<ushort,InstanceConf>.ValueCollection instanceValueCollection = InstanceConfigManager.Instance().m_generalInstances.Values;
		int nameFirstnum = 0;
		int nameLastNum = 0;
        int currentIndex = 0;
		switch (barrierType)
		{
		    case 0:
		        instanceValueCollection = InstanceConfigManager.Instance().m_generalInstances.Values;
		        nameFirstnum = 1000;
		        nameLastNum = 0;
		        barrierScores = ParseInstance.s_generalScore;
		        passBarrier = ParseInstance.s_passGeneral;
		        currentIndex = GlobalRef.s_ri.m_genrealBarrierIndex;
		        break;
		    case 1:
		        instanceValueCollection = InstanceConfigManager.Instance().m_diffcultInstances.Values;
		        nameFirstnum = 2000;
		        nameLastNum = 1000;
		        barrierScores = ParseInstance.s_difficultScore;
		        passBarrier = ParseInstance.s_passDifficult;
		        currentIndex = GlobalRef.s_ri.m_difficultBarrierIndex;
		        break;
		    case 2:
		        instanceValueCollection = InstanceConfigManager.Instance().m_purgatoryInstances.Values;
		        nameFirstnum = 3000;
		        nameLastNum = 2000;
		        barrierScores = ParseInstance.s_purgatoryScore;
		        passBarrier = ParseInstance.s_passPurgatory;
		        currentIndex = GlobalRef.s_ri.m_purgatoryBarrierIndex;
		        break;
		    default:
		        Debug.Log("don't find the barrierType");
		        break;
		}
		
		// failedId is the first stage on this page with pass flag 0. Without one it is the stage
		// after the last score. Example: page 1 with flags 1,1,0,1 gives 3.
		for(int index = (initPageNum-1)*m_pagePerNum + 1;index <= initPageNum*m_pagePerNum && index <= passBarrier.Count;index ++)
		{
			if(passBarrier[index - 1] == 0)
			{
				failedId = index;
				break;
			}
		}
		if(failedId == 0)
		{
			failedId = barrierScores.Count + 1;
		}
        foreach (InstanceConf conf in instanceValueCollection)
        {
            int loadIndex = (conf.id - nameLastNum);

            // A stage is shown when it lies on this page, is at most one past the scores, and is
            // not beyond failedId. With 12 scores all passed, page 1 shows stages 1 to 13.
            if (loadIndex > (initPageNum - 1) * m_pagePerNum && loadIndex <= initPageNum * m_pagePerNum
				&& loadIndex <= barrierScores.Count + 1 && loadIndex <= failedId)
            {
                GameObject instance = null;

                switch (barrierType)
                {
                    case 0:
                        instance = Instantiate(m_generalBarrier) as GameObject;
                        break;
                    case 1:
                        instance = Instantiate(m_difficultBarrier) as GameObject;
                        break;
                    case 2:
                        instance = Instantiate(m_purgatoryBarrier) as GameObject;
                        break;
                    default:
                        Debug.Log("don't find the barrierType");
                        break;
                }

                // Ids 1 to 9 get a leading zero. OnInstanceClick parses the name back to the id.
                if (conf.id > 0 && conf.id < 10)
                {
                    instance.name = "0" + conf.id;
                }
                else
                {
                    instance.name = (conf.id) + string.Empty;
                }

                instance.transform.FindChild("obj_power/lbl_value").gameObject.GetComponent<UILabel>().text = (conf.stamina) + string.Empty;
                instance.transform.FindChild("lbl_level").gameObject.GetComponent<UILabel>().text = loadIndex.ToString();

                instance.transform.localScale = new Vector3(1, 1, 1);
                instance.transform.parent = currentGrid.transform;
                instance.GetComponent<UIButtonMessage>().target = actionLogic;

                instance.transform.localScale = new Vector3(1, 1, 1f);
                instance.transform.localPosition = new Vector3(instance.transform.localPosition.x, instance.transform.localPosition.y, 0f);
                (instance.transform).GetComponent<UIButtonMessage>().target = this.gameObject;

                // With no scores only stage 1 passes the filter. It is selected, and the coroutine
                // yields for a frame.
                if (barrierScores.Count == 0)
                {
                    if (loadIndex == 1)
                    {
                        SetInstanceCanStar(instance, loadIndex, GlobalRef.s_ri.barrierType, true);
						m_instancesList.Add(instance);
						yield return new WaitForSeconds(0.0f);
                    }
                }
else if (barrierScores.Count >= loadIndex)
                {
                    if (barrierScores[loadIndex - 1] >= 0)
                    {
                        // A played stage whose config lists more than one unlock id opens the
                        // stages named after the first entry. Below 1000 is general, 1001 to 1999
                        // difficult and 2001 to 2999 purgatory.
                        if (conf.unlockId.Length > 1 && barrierScores[loadIndex - 1] !=0 && faileId == 0)
                        {
                            for (int i = 0; i < conf.unlockId.Length; i++)
                            {
                                if (i != 0)
                                {
                                    if (conf.unlockId[i] > 0 && conf.unlockId[i]< 1000)
                                    {
                                        ushort ScoreIndex_ = (ushort)conf.unlockId[i];
                                        // A placeholder zero score is appended only when the
                                        // general list is shorter than the target index, as for
                                        // the difficult list below.
                                        if (ParseInstance.s_generalScore.Count < ScoreIndex_)
                                        {
                                            ParseInstance.s_generalScore.Add(0);
                                        }                                
                                    }
                                    else if (conf.unlockId[i] > 1000 && conf.unlockId[i]< 2000)
                                    {
                                        // Example: difficult has 2 scores and stage 1005 is
                                        // unlocked: one 0 score is appended, giving 3 entries, and
                                        // the difficult tab lock is hidden.
                                        int ScoreIndex_ = (int)conf.unlockId[i] - 1000;
                                        if (ParseInstance.s_difficultScore.Count < ScoreIndex_)
                                        {
                                            ParseInstance.s_difficultScore.Add(0);
                                            m_difficultTag.transform.FindChild("spr_lock").gameObject.SetActive(false);
                                        }
                                        GlobalRef.s_ri.m_openDiffcultBarrier = true;
                                    }else if(conf.unlockId[i] > 2000 && conf.unlockId[i] < 3000){
                                        int ScoreIndex_ = (int)conf.unlockId[i] - 2000;
                                        if (ParseInstance.s_purgatoryScore.Count < ScoreIndex_)
                                        {
                                            ParseInstance.s_purgatoryScore.Add(0);
                                            m_purgatoryTag.transform.FindChild("spr_lock").gameObject.SetActive(false);
                                        }
                                        GlobalRef.s_ri.m_openPurgatoryBarrier = true;
                                    } 
                                }
                            }
                        }
                        // Played stage: the empty star and lock are hidden and its score is shown.
                        instance.transform.FindChild("spr_star0").gameObject.SetActive(false);
                        instance.transform.FindChild("spr_lock").gameObject.SetActive(false);
                        instance.transform.FindChild("obj_score/lbl_value").GetComponent<UILabel>().text = barrierScores[loadIndex - 1] + string.Empty;
                        // A score of 0 shows no boss icon. Otherwise the icon is set from the
                        // first monster, except on the first unpassed stage.
                        if (barrierScores[loadIndex - 1] == 0)
                        {
                            //--no NO Have Cur Barrier CUR Icon

                        }
                        else
                        {
                            if (failedId != 0)
                            {
                                if (loadIndex == failedId)
                                {
                                    //--no NO Have Cur Barrier CUR Icon

                                }
                                else
                                {
                                    GetBossCoin(instance, conf);
                                }
                            }
                            else 
                            {
                                GetBossCoin(instance, conf);
                            }
                            
                        }
                        // GetStar turns the stage id and score into a star count, which
                        // ShowStarNum draws.
                        byte starNum = GlobalRef.s_gr.GetStar(conf.id, barrierScores[loadIndex - 1]);
                        ShowStarNum(starNum, instance);
                        if (conf.unlockId[0] > 0 && barrierScores[loadIndex - 1] != 0 && failedId > loadIndex)
                        {
                            m_startNextBarrier = true;
                        }
                        else
                        {
                            m_startNextBarrier = false;
                        }
                        // The stage matching the list's current index is selected, which also runs
                        // OnInstanceClick for it.
                        if (loadIndex == currentIndex)
                        {
                            SetInstanceCanStar(instance, loadIndex, GlobalRef.s_ri.barrierType,true);
                        }
                    }
                }
                else {
                    // The stage just past the scores is opened and selected only when it is the
                    // current index. Unless the unlock animation has already played, both unlock
                    // sounds play one second apart.
                    if (currentIndex == barrierScores.Count + 1)
                    {
                        if(currentIndex == loadIndex && failedId != 0)
                        {
                            SetInstanceCanStar(instance, loadIndex, GlobalRef.s_ri.barrierType, true);
                            if (!GlobalRef.s_ri.m_haveBeenPlanAmi)
                            {
                                if (m_unLockLianAC != null)
                                {
                                    NGUITools.PlaySound(m_unLockLianAC);
                                }
                                yield return new WaitForSeconds(1.0F) ;
                                if (m_unLockAC != null)
                                {
                                    NGUITools.PlaySound(m_unLockAC);
                                }
                            }
                            
                        }
                    }
                    
                }
                m_instancesList.Add(instance);
            }
        }
    }
    public void ShowStarNum(byte num, GameObject instance_)
    {
        // Each count has its own sprite. Counts 2 and 3 hide the lower star sprites, and 0 shows
        // only spr_star0.
        switch (num)
        {
            case 0:
                instance_.transform.FindChild("spr_star0").gameObject.SetActive(true);
                instance_.transform.FindChild("spr_star1").gameObject.SetActive(false);
                instance_.transform.FindChild("spr_star2").gameObject.SetActive(false);
                instance_.transform.FindChild("spr_star3").gameObject.SetActive(false);
                break;
            case 1:
                instance_.transform.FindChild("spr_star1").gameObject.SetActive(true);
                break;
            case 2:
                instance_.transform.FindChild("spr_star1").gameObject.SetActive(false);
                instance_.transform.FindChild("spr_star2").gameObject.SetActive(true);
                break;
            case 3:
                instance_.transform.FindChild("spr_star1").gameObject.SetActive(false);
                instance_.transform.FindChild("spr_star2").gameObject.SetActive(false);
                instance_.transform.FindChild("spr_star3").gameObject.SetActive(true);
                break;
            default:
                Debug.Log("sorry , it is the error");
                break;

        }

    }
    void OnDiffirenceClick(GameObject root_)
    {
		// A locked tab only shows the locked message.
		if(!root_.transform.FindChild("spr_lock").gameObject.activeSelf)
		{
	        // Switches to the difficult tab, which shows the king tower. Mode 2, the full tower,
	        // is the default for this tab.
	        if (Time.time - m_tagLastClickTime > 0.6)
	        {
	            GlobalRef.s_ri.m_currentFightType = (byte)EFightType.FIGHTING_SUPERATOR;
	            m_tagLastClickTime = Time.time;
	            OnChangeTheWord(root_);
	            GlobalRef.s_ri.m_mainToInstanceKingClick = 2;    // 点击非普通关卡按钮，默认非王层
	
	            TweenTransform.Begin(m_moveTheBG, 0.5f, m_moveTheBG.transform, m_secondPosition.transform);
	            m_objGrid.transform.localPosition = m_generalGridRightPosition.transform.localPosition;
	            m_purgatoryGrid.transform.localPosition = m_purgatoryRightPosition.transform.localPosition;
	            
	            iTween.MoveTo(m_overlordGrid, iTween.Hash("position", m_overlordGridCenterPosition.localPosition, "islocal", true, "time", 0.5f));
	            iTween.MoveTo(m_scoreGrid, iTween.Hash("position", m_scoreGridCenterPosition.localPosition, "islocal", true, "time", 0.5f));
	            // 先屏蔽显示关卡，用闯荡塔的显示
	            if (GlobalRef.s_ri.barrierType != 1)
	            {
	                OnMoveGrid(GlobalRef.s_ri.barrierType);
	                GlobalRef.s_ri.barrierType = 1;
	            }
	            root_.transform.parent.FindChild("btn_start").FindChild("spr_startBackGround").gameObject.SetActive(true);
	            root_.transform.parent.FindChild("btn_start").FindChild("spr_challenge").gameObject.SetActive(true);
	            root_.transform.parent.FindChild("btn_start").FindChild("spr_txt").gameObject.SetActive(false);
	            root_.transform.parent.FindChild("btn_babelEffect").gameObject.SetActive(true);//用以控制菜单显示
	            // 闯荡塔界面
	            if (GlobalRef.s_ri.m_mainToInstanceKingClick == 1)
	            {
	                LookUpOverload();
	            }
	            else if (GlobalRef.s_ri.m_mainToInstanceKingClick == 2)
	            {
	                // With no king data yet the list is requested from the server. Update rebuilds
	                // it once ParseKing reports the parsed result.
	                if (ParseKing.QueryAllKingList.Count == 0)
	                {
	                    GlobalRef.s_ri.m_overlordBarrierIndex = 1;
	                    OverloadClick();
	                }
	                else
	                {
	                    LookUpOverload();//创建闯荡塔列表
	                }
	            }
	            m_overlordObj.gameObject.SetActive(true);
	            // Moves the guide from 10.2 to 10.3 when the tab is opened in mode 2 at that step.
	            if (GlobalRef.s_ri.m_mainToInstanceKingClick == 2 && GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && 
				GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TEN &&
                            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.TWO)
	            {
	                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.THREE;
                    GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
	            }
	        }
		}else
		{
			if(m_overlordMsg != null)
			{
				m_overlordMsg.SetActive(true);
			}
		}
    }
    void OnPurgatoryClick(GameObject root_)
    {
		if(!root_.transform.FindChild("spr_lock").gameObject.activeSelf)
		{
	        // Switches to purgatory. The king panel goes back to its saved layout, the other grids
	        // are parked, and the purgatory grid slides to the center.
	        if (Time.time - m_tagLastClickTime > 0.6)
	        {
	            GlobalRef.s_ri.m_currentFightType = (byte)EFightType.FIGHTING_INFINITE;
	            GlobalRef.s_ri.m_mainToInstanceKingClick = 0;
	            m_overlordPanel.transform.localPosition = new Vector3(m_overlordPanel.transform.localPosition.x, m_kingPanelYValue, m_overlordPanel.transform.localPosition.z);
	            m_overlordPanel.GetComponent<UIPanel>().clipRange = m_kingPanelStartPostion;
	            m_overlordGrid.transform.localPosition = m_overlordGridRightPosition.transform.localPosition;
	            m_scoreGrid.transform.localPosition = m_scoreGridRightPosition.transform.localPosition;
	            m_objGrid.transform.localPosition = m_generalGridRightPosition.transform.localPosition;
	            m_tagLastClickTime = Time.time;
	            // The shared index takes the purgatory selection so paging and centering refer to
	            // that list.
	            GlobalRef.s_ri.m_barrierIndex = GlobalRef.s_ri.m_purgatoryBarrierIndex;
	            m_firstShowInstance = true;
	            OnChangeTheWord(root_);
	            TweenTransform.Begin(m_moveTheBG, 0.2f, m_moveTheBG.transform, m_thirdPosition.transform);
	            m_purgatoryPanel.SetActive(true);
	            iTween.MoveTo(m_purgatoryGrid, iTween.Hash("position", m_purgatoryCenterPosition.transform.localPosition, "islocal", true, "time", 0.5f));
	            if (GlobalRef.s_ri.barrierType != 2)
	            {
	                OnMoveGrid(GlobalRef.s_ri.barrierType);
	                GlobalRef.s_ri.barrierType = 2;
	
	            }
	            m_difficultPanel.transform.parent.FindChild("btn_start").FindChild("spr_challenge").gameObject.SetActive(true);
	            m_difficultPanel.transform.parent.FindChild("btn_start").FindChild("spr_txt").gameObject.SetActive(false);
	            root_.transform.parent.FindChild("btn_start").FindChild("spr_startBackGround").gameObject.SetActive(true);
	            root_.transform.parent.FindChild("btn_babelEffect").gameObject.SetActive(true);//用以控制菜单显示
	            // Moves the guide from 7.4 to 7.5 when this tab opens at that step.
	            if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.SEVEN
	                    && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FOUR)
	            {
	                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FIVE;
                    GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
	            }
	        }
		}else
		{
			if(m_challengeMsg != null)
			{
				m_challengeMsg.SetActive(true);
			}	
		}
	}
    void OnGeneralClick(GameObject root_)
    {
        // The general tab has no lock. The list is rebuilt only when coming from another list,
        // since otherwise its grid still holds the current page.
        if (Time.time - m_tagLastClickTime > 0.6)
        {
            GlobalRef.s_ri.m_currentFightType = (byte)EFightType.FIGHTING_GENERAL; ;
            GlobalRef.s_ri.m_mainToInstanceKingClick = 0;
            m_overlordPanel.transform.localPosition = new Vector3(m_overlordPanel.transform.localPosition.x, m_kingPanelYValue, m_overlordPanel.transform.localPosition.z);
            m_overlordPanel.GetComponent<UIPanel>().clipRange = m_kingPanelStartPostion;
            m_tagLastClickTime = Time.time;
            GlobalRef.s_ri.m_barrierIndex = GlobalRef.s_ri.m_genrealBarrierIndex;
            m_firstShowInstance = true;
            OnChangeTheWord(root_);

            TweenTransform.Begin(m_moveTheBG, 0.2f, m_moveTheBG.transform, m_firstPosition.transform);
            m_overlordGrid.transform.localPosition = m_overlordGridRightPosition.transform.localPosition;
            m_scoreGrid.transform.localPosition = m_scoreGridRightPosition.transform.localPosition;
            m_purgatoryGrid.transform.localPosition = m_purgatoryRightPosition.transform.localPosition;
            iTween.MoveTo(m_objGrid, iTween.Hash("position", m_centerPostion, "islocal", true, "time", 0.5f));
            if (GlobalRef.s_ri.barrierType != 0)
            {
                OnMoveGrid(GlobalRef.s_ri.barrierType);
                GlobalRef.s_ri.barrierType = 0;
                InitGeneralInstanceList();
            }
            root_.transform.parent.FindChild("btn_start").FindChild("spr_startBackGround").gameObject.SetActive(true);//用以控制战斗按钮显示
            root_.transform.parent.FindChild("btn_start").FindChild("spr_txt").gameObject.SetActive(true);
            root_.transform.parent.FindChild("btn_start").FindChild("spr_challenge").gameObject.SetActive(false);
            root_.transform.parent.FindChild("btn_babelEffect").gameObject.SetActive(true);//用以控制菜单显示
        }
    }
    #endregion 
    #region <辅助方法>
    void OnShowCoinValue1Or2()
    {
        // toolFirstFree[i] == 1 shows the free label for item 10001 + i in place of its price.
        for (int i = 0; i < GlobalRef.s_ri.m_myBase.toolFirstFree.Length; i++)
        {
            if (GlobalRef.s_ri.m_myBase.toolFirstFree[i] == 1)
            {
                m_coinValue1[i].gameObject.SetActive(true);
                m_coinValue2[i].SetActive(false);
            }
            else
            {
                m_coinValue1[i].gameObject.SetActive(false);
                m_coinValue2[i].SetActive(true);
            }
        }
    }

    void OnChangeTheWord(GameObject root_)
    {
		// Clicking the current tab changes nothing. Otherwise the old tab's word sprites go back
		// to the normal state and the clicked tab's to the selected state.
		if(currentButton != root_) 
		{
			if( m_clickedInst != null ) 
			{	
				m_clickedInst.transform.FindChild("spr_choosedBG").gameObject.SetActive(false);
			}
            currentButton.transform.FindChild("spr_word2").gameObject.SetActive(false);
            currentButton.transform.FindChild("spr_word1").gameObject.SetActive(true);
            root_.transform.FindChild("spr_word2").gameObject.SetActive(true);
            root_.transform.FindChild("spr_word1").gameObject.SetActive(false);
            currentButton = root_;
		}
    }
	/// <summary>
	/// Init the instance panel.
	/// </summary>
    void OnSetPnaelPosition(GameObject panel_, GameObject grid_, int type,int len,int thePageIndex_)
    {
        // isFull is true on the last page of the list, e.g. page 3 when the config has 47 stages.
        bool isFull = false;
        int temp_ = thePageIndex_ * m_pagePerNum;
        switch (type)
        {
            case 0:
                if (temp_ >= InstanceConfigManager.Instance().m_generalInstances.Count)
                {
                    isFull = true;
                }
                break;
            case 1:
                if (temp_ >= InstanceConfigManager.Instance().m_diffcultInstances.Count)
                {
                    isFull = true;
                }
                break;
            case 2:
                if (temp_ >= InstanceConfigManager.Instance().m_purgatoryInstances.Count)
                {
                    isFull = true;
                }
                break;
            default:
                break;
        }
        UIGrid grid = grid_.GetComponent<UIGrid>();
        UIPanel panel = panel_.GetComponent<UIPanel>();
		//******************************************
		int moveIndex_ = 0;
        // Up: the top row on the last page or page 1, or one row higher on other pages where the
        // up button also sits in the grid. Down always scrolls 14 rows.
        if (m_UpPress)
        {
            if (isFull)// Full the last page
            {
                moveIndex_ = 0;
            }
            else if(thePageIndex_ > 1)
            {
                moveIndex_ = -1;
            }
			else
			{
				moveIndex_ = 0;
			}
            m_UpPress = false;
        }
        else if (m_DownPress)
        {
            moveIndex_ = 14;
            m_DownPress = false;
        }
        else
        {
            // 判断当前应该显示的关卡位置，让关卡显示在屏幕正中
            int showIndex = 1;
            // Otherwise the selected stage is centered. showIndex is its position on the page,
            // e.g. stage 27 gives 7. A multiple of 20 gives 0 and keeps the top.
            if (GlobalRef.s_ri.m_barrierIndex >= m_pagePerNum)
            {
                showIndex = GlobalRef.s_ri.m_barrierIndex % m_pagePerNum;
            }
            else
            {
                showIndex = GlobalRef.s_ri.m_barrierIndex;
            }
            if (showIndex == 0)
            {
                if (isFull)
                {
                    moveIndex_ = -1;
                }
                else if (thePageIndex_ > 1)
                {
                    moveIndex_ = -1;
                }
                else
                {
                    moveIndex_ = 0;
                }
            }
			else if((thePageIndex_ - 1) * m_pagePerNum + 5 >= GlobalRef.s_ri.m_barrierIndex)
			{
				if(thePageIndex_ > 1)
				{
					moveIndex_ = m_pagePerNum - 6;
				}
				else
				{
					moveIndex_ = m_pagePerNum - 5;
				}
			}
            else if (thePageIndex_ > 1)
            {
                moveIndex_ = m_pagePerNum - 1 - showIndex;
            }
            else
            {
                moveIndex_ = m_pagePerNum - showIndex;
            }
        }
		//******************************************
		//调整显示的界面
        panel.transform.localPosition = new Vector3(panel.transform.localPosition.x,
                    grid.cellHeight * (len - moveIndex_ - 5) - 10f, 0f);
        panel.clipRange = new Vector4(panel.clipRange.x, m_PanelHeight - grid.cellHeight * (len - moveIndex_ - 5) + 11f,
          panel.clipRange.z, panel.clipRange.w);
        SpringPanel spPanel = panel.GetComponent<SpringPanel>();
        // A SpringPanel left from a drag would keep pulling the panel, so it is removed.
        if (spPanel != null)
        {
            Destroy(spPanel);
        }
		//*****************************************
        grid.repositionNow = true;
    }
    void ReUserInfo()
    {
        // Each label is rewritten only when its shared value changed since the last check.
        if (m_currGold != GlobalRef.s_ri.m_myBase.gold)
        {
            m_currGold = GlobalRef.s_ri.m_myBase.gold;
            m_lblGiveGold.text = m_currGold.ToString();
        }
        if (m_currDiamond != GlobalRef.s_ri.m_myBase.diamond)
        {
            m_currDiamond = GlobalRef.s_ri.m_myBase.diamond;
            m_lblNumDiamond.text = m_currDiamond.ToString();
        }
        if (m_currPower != GlobalRef.s_ri.m_myBase.stamina)
        {
            m_currPower = GlobalRef.s_ri.m_myBase.stamina;
            m_sprPower.text = m_currPower.ToString() + "/" + m_currMaxPower.ToString();
            m_sldPower.sliderValue = (float)m_currPower / (float)m_currMaxPower;
        }
    }
	void OnMoveGrid(int type)
	{
		// Parks the grid of the list being left, so only the new list's grid is in view.
		switch (type)
        {
		    case 0:
		        m_objGrid.transform.localPosition = m_generalGridRightPosition.transform.localPosition;
		        break;
		    case 1:
		        m_difficultGrid.transform.localPosition = m_rightPosition;
		        break;
		    case 2:
		        m_purgatoryGrid.transform.localPosition = m_purgatoryRightPosition.transform.localPosition;
		        break;
		    default:
		        Debug.Log("Error , the type is not find");
		        break;
		}
	}
    public void GetBossCoin(GameObject instance_, InstanceConf conf_)
    {
        MonsterConf monsterInfo_ = new MonsterConf();
        // The stage icon uses the first monster in the stage config. The sprite name is set even
        // when no atlas was found.
        if (MonsterConfigManager.Instance().GetMonsterConf(conf_.monsters[0].id, out monsterInfo_))
        {
            UIAtlas atlas_ = null;
            GlobalRef.s_gr.GetAtlas(monsterInfo_.iconName, EItemType.MONSTER, out atlas_);
            {
                if (atlas_ != null)
                {
                    (instance_.transform.FindChild("spr_pet")).GetComponent<UISprite>().atlas = atlas_;
                }
            }
            (instance_.transform.FindChild("spr_pet")).GetComponent<UISprite>().spriteName = monsterInfo_.iconName.ToString();
        }

        // Removes the stage item's own UIPanel component, as CreateOverLordList does for king
        // rows.
        Destroy(instance_.transform.GetComponent<UIPanel>());
    }
	public void GetToolName()
	{
		// m_toolName needs six entries. A label without UILocalize keeps its text.
		for(int i = 0; i < 6; i ++)
		{
			UILocalize localize_ = m_toolName[i].GetComponent<UILocalize>();
			string str = "props_name_";
			if(localize_ != null)
			{
				switch(i)
				{
					case 0:
						str += 10001;
						break;
					case 1:
						str += 10002;
						break;
					case 2:
						str += 10003;
						break;
					case 3:
						str += 10004;
						break;
					case 4:
						str += 10005;
						break;
					case 5:
						str += 10006;
						break;
					default:
						break;
				}
				localize_.key = str;
				localize_.Localize();
			}
		}
	}
	public void GetToolDescribe()
	{
		int itemKey = 0;
		// Describes the most recent pick: index 1 when two are tracked, otherwise index 0. With
		// none tracked the key is empty.
		switch(m_toolId.Count)
		{
			case 0:
				itemKey = 0;
				break;
			case 1:
				itemKey = m_toolId[0];
				break;
			case 2:
				itemKey = m_toolId[1];
				break;
			default:
				break;
		}
		UILocalize localize_ = m_fightItemDesc.GetComponent<UILocalize>();
		if(localize_ != null)
		{
			string str = "props_desc_";
			switch(itemKey)
			{
				case 0:
					str = string.Empty;
					break;
				case 10001:
					str += 10001;
					break;
				case 10002:
					str += 10002;
					break;	
				case 10003:
					str += 10003;
					break;
				case 10004:
					str += 10004;
					break;
				case 10005:
					str += 10005;
					break;
				case 10006:
					str += 10006;
					break;	
				default:
					Debug.Log("Error , don't find the itemId");
					break;
			}
			localize_.key = str;
			localize_.Localize();
		}
	}
	public void GetToolPrice()
	{
		// Only six slots have a price field. Extra or null entries are skipped.
		for(int i = 0; i < m_coinValue2.Count; i ++)
		{
			if(m_coinValue2[i] != null)
			{
			switch (i)
            {
                case 0:
                    m_coinValue2[i].transform.FindChild("lbl_goldValue2").GetComponent<UILabel>().text = m_itemCost1.ToString();
			        break;
			    case 1:
                    m_coinValue2[i].transform.FindChild("lbl_goldValue2").GetComponent<UILabel>().text = m_itemCost2.ToString();
			        break;
			    case 2:
                    m_coinValue2[i].transform.FindChild("lbl_goldValue2").GetComponent<UILabel>().text = m_itemCost3.ToString();
			        break;
			    case 3:
                    m_coinValue2[i].transform.FindChild("lbl_goldValue2").GetComponent<UILabel>().text = m_itemCost4.ToString();
			        break;
			    case 4:
                    m_coinValue2[i].transform.FindChild("lbl_goldValue2").GetComponent<UILabel>().text = m_itemCost5.ToString();
			        break;
			    case 5:
                    m_coinValue2[i].transform.FindChild("lbl_goldValue2").GetComponent<UILabel>().text = m_itemCost6.ToString();
			        break;
			    default:
			        break;
			}
		  }
	    }
	}
	/// <summary>
	/// Builds the up-page button in the grid of the current list. The name "0" keeps it apart from
	/// stage names, and it is tracked in m_instancesList so it is destroyed with the page.
	/// </summary>
	public void UpPageLoadPre() {
        GameObject pagePrefab = Resources.Load("prefabs/MoreBarrier") as GameObject;
        m_objUpPage = Instantiate(pagePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        m_objUpPage.name = "0";
        m_objUpPage.GetComponent<UIButtonMessage>().target = this.gameObject;
        m_objUpPage.GetComponent<UIButtonMessage>().functionName = "UpPageClick";
        switch (GlobalRef.s_ri.barrierType)
        {
            case 0:
                m_objUpPage.transform.parent = m_objGrid.transform;
                break;
            case 1:
                m_objUpPage.transform.parent = m_difficultGrid.transform;
                break;
            case 2:
                m_objUpPage.transform.parent = m_purgatoryGrid.transform;
                break;
            default:
                break;
        }
        m_objUpPage.transform.localScale = new Vector3(1, 1, 1);
        m_objUpPage.gameObject.SetActive(true);
        Transform tempChild_1 = m_objUpPage.transform.FindChild("spr_bg");
        tempChild_1.localPosition = new Vector3(-10f, -8f, -2f);
        Transform tempChild_2 = m_objUpPage.transform.FindChild("spr_txt");
        tempChild_2.localPosition = new Vector3(-8f, -9f, -2f);
        m_objUpPage.transform.localPosition = new Vector3(m_objUpPage.transform.localPosition.x, m_objUpPage.transform.localPosition.y, -2);
        m_instancesList.Add(m_objUpPage);
    }
    public void UpPageClick()
    {
        // When more than 40 general stages are scored, or exactly 40 with the last one passed,
        // paging opens the chapter list instead. This check reads the general lists whatever the
        // current list is.
        if (ParseInstance.s_passGeneral[ParseInstance.s_generalScore.Count - 1] > 0
                && ParseInstance.s_generalScore.Count + 1 > 40 || ParseInstance.s_generalScore.Count > 40)
        {

            GeneralCountChoose();
        }
        else
        {
            // Otherwise the up flag makes GetShowThePageIndex return the previous page. The
            // decrement here is replaced when the list method recomputes it from that page.
            m_UpPress = true;
            switch (GlobalRef.s_ri.barrierType)
            {
                case 0:
                    if (m_generalCurrentMaxIndex > 0)
                    {
                        m_generalCurrentMaxIndex = m_generalCurrentMaxIndex - m_pagePerNum;
                        InitGeneralInstanceList();
                    }
                    break;
                case 1:
                    if (m_difficultCurrentMaxIndex > 0)
                    {
                        m_difficultCurrentMaxIndex = m_difficultCurrentMaxIndex - m_pagePerNum;
                        InitDifficultInstanceList();
                    }
                    break;
                case 2:
                    if (m_purgatoryCurrentMaxIndex > 0)
                    {
                        m_purgatoryCurrentMaxIndex = m_purgatoryCurrentMaxIndex - m_pagePerNum;
                        InitPurgatoryInstanceList();
                    }
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Builds the down-page button named "99999". Its x is mirrored compared with the up button.
    /// </summary>
    public void DownPageLoadPre() {
        GameObject pagePrefab = Resources.Load("prefabs/MoreBarrier") as GameObject;
        m_objDownPage = Instantiate(pagePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        m_objDownPage.name = "99999";
        m_objDownPage.GetComponent<UIButtonMessage>().target = this.gameObject;
        m_objDownPage.GetComponent<UIButtonMessage>().functionName = "DownPageClick";
        switch (GlobalRef.s_ri.barrierType)
        {
            case 0:
                m_objDownPage.transform.parent = m_objGrid.transform;
                break;
            case 1:
                m_objDownPage.transform.parent = m_difficultGrid.transform;
                break;
            case 2:
                m_objDownPage.transform.parent = m_purgatoryGrid.transform;
                break;
            default:
                break;
        }
        m_objDownPage.transform.localScale = new Vector3(1, 1, 1);
        m_objDownPage.gameObject.SetActive(true);
        Transform tempChild_1 = m_objDownPage.transform.FindChild("spr_bg");
        tempChild_1.localPosition = new Vector3(-10f, 6f, -2f);
        Transform tempChild_2 = m_objDownPage.transform.FindChild("spr_txt");
        tempChild_2.localPosition = new Vector3(-8f, 3f, -2f);
        m_objDownPage.transform.localPosition = new Vector3(-m_objDownPage.transform.localPosition.x, m_objDownPage.transform.localPosition.y, -2);
        m_instancesList.Add(m_objDownPage);
    }
    public void DownPageClick()
    {
        // Same chapter-list rule as UpPageClick.
        if (ParseInstance.s_passGeneral[ParseInstance.s_generalScore.Count - 1] > 0
                && ParseInstance.s_generalScore.Count + 1 > 40 || ParseInstance.s_generalScore.Count > 40)
        {

            GeneralCountChoose();
        }
        else
        {
            // The down flag makes GetShowThePageIndex return the next page, if the config has one.
            m_DownPress = true;
            switch (GlobalRef.s_ri.barrierType)
            {
                case 0:
                    if (m_generalCurrentMaxIndex < InstanceConfigManager.Instance().m_generalInstances.Count)
                    {
                        m_generalCurrentMaxIndex = m_generalCurrentMaxIndex + m_pagePerNum;
                        InitGeneralInstanceList();
                    }
                    break;
                case 1:
                    if (m_difficultCurrentMaxIndex < InstanceConfigManager.Instance().m_diffcultInstances.Count)
                    {
                        m_difficultCurrentMaxIndex = m_difficultCurrentMaxIndex + m_pagePerNum;
                        InitDifficultInstanceList();
                    }
                    break;
                case 2:
                    if (m_purgatoryCurrentMaxIndex < InstanceConfigManager.Instance().m_purgatoryInstances.Count)
                    {
                        m_purgatoryCurrentMaxIndex = m_purgatoryCurrentMaxIndex + m_pagePerNum;
                        InitPurgatoryInstanceList();
                    }
                    break;
                default:
                    break;
            }
        }
    }
    public void DestoryLastInstanceObj()
    {
        for (int i = 0; i < m_instancesList.Count; i++)
        {
            // DestroyImmediate removes the objects now rather than at the end of the frame, so the
            // grid doesn't lay them out again during the rebuild.
            DestroyImmediate(m_instancesList[i]);
        }
        m_instancesList.Clear();
    }
    public void SetInstanceCanStar(GameObject instance, int index, int type, bool choosed)
    {
        // Every fifth stage is a boss. Until it has a score, the boss background shows instead of
        // the monster icon.
        if (index % 5 == 0 && index != 0)
        {
            if (barrierScores.Count < index)
            {
                instance.transform.FindChild("spr_bossBG").gameObject.SetActive(true);
                instance.transform.FindChild("spr_pet").gameObject.SetActive(false);
            }
            else
            {
                instance.transform.FindChild("spr_bossBG").gameObject.SetActive(false);
                instance.transform.FindChild("spr_pet").gameObject.SetActive(true);
            }
        }
        else
        {
            instance.transform.FindChild("spr_bossBG").gameObject.SetActive(false);
            instance.transform.FindChild("spr_pet").gameObject.SetActive(true);
        }
        instance.transform.FindChild("spr_lock").gameObject.SetActive(false);
        // A chosen stage becomes the list's highlighted object and is selected through
        // OnInstanceClick. m_firstInit marks that selection as made from code.
        switch (type)
        {
            case 0:
                if (choosed)
                {
                    m_ObjGeneralClicked = instance;
                }                
                break;
            case 1:
                if (choosed)
                {
                    m_ObjDifficultClicked = instance;
                }                
                break;
            case 2:
                if (choosed)
                {
                    m_ObjpurgatoryClicked = instance;
                }                
                break;
            default:
                break;
        }
        if (choosed)
        {
            instance.transform.FindChild("spr_choosedBG").gameObject.SetActive(true);
            m_firstInit = true;
            OnInstanceClick(instance);
        }
        else
        {
          instance.transform.FindChild("spr_star0").gameObject.SetActive(true);
        }
    }
    #endregion
    #region <新方式闯荡塔>
    void OnBuyPowerClick()
    {
        // At full stamina a message is shown instead of a buy box. Passing this.gameObject to
        // SetActive converts to true while the object exists.
        if (GlobalRef.s_ri.m_myBase.stamina >= m_currMaxPower)
        {
            if (m_donotBuyPower != null)
            {
                m_donotBuyPower.SetActive(this.gameObject);
            }
        }
        else
        {
            if (m_boxBuyPower != null)
            {
                // VIP players get the VIP box with their remaining purchase count. Others get the
                // plain box. Only one box is open at a time.
                if (GlobalRef.s_ri.m_myBase.m_typeVIP > 0)
                {
                    m_VIPBoxPower.SetActive(true);
                    m_VIPBoxPower.transform.FindChild("obj_vipBuyPower").gameObject.SetActive(true);
                    m_VIPBoxPower.transform.FindChild("obj_buyPowerMore").gameObject.SetActive(false);
                    m_VIPBoxPower.transform.FindChild("obj_vipBuyPower/Info/lbl_buyPowerTime").GetComponent<UILabel>().text
                             = GlobalRef.s_ri.m_buyStaminaCount.ToString();
                    m_boxBuyPower.SetActive(false);
                }
                else
                {
                    m_boxBuyPower.SetActive(true);
                    m_boxBuyPower.transform.FindChild("obj_buyPower").gameObject.SetActive(true);
                    m_boxBuyPower.transform.FindChild("obj_buyPowerMore").gameObject.SetActive(false);
                    m_VIPBoxPower.SetActive(false);
                }
                if (m_boxPoputAC != null)
                {
                    NGUITools.PlaySound(m_boxPoputAC);
                }
            }
        }
        Debug.Log("将消耗 " + 30 + " 砖石恢复全部体力。");
    }
    void OnBoxSureClick()
    {
        // A purchase needs 30 diamonds while a buy box is open. Short of that, tip 1002 is shown
        // and the plain box is closed.
        if ((m_boxBuyPower != null && m_boxBuyPower.activeSelf == true) 
            || (m_VIPBoxPower != null && m_VIPBoxPower.activeSelf == true))
        {
            // A price of 30 diamonds is checked. When diamonds fall short an error is shown and
            // nothing is sent.
            if (30 > GlobalRef.s_ri.m_myBase.diamond)
            {
                if (m_objErrorMsg != null)
                {
                    m_objErrorMsg.gameObject.SetActive(true);
                    m_objErrorMsg.transform.GetComponent<UIPanel>().Refresh();
                    m_objErrorMsg.transform.FindChild("lbl_errorMsg").GetComponent<UILabel>().text = TipsConfigManager.Instance().GetTipsInfoById(1002);
                }
                m_boxBuyPower.transform.GetComponent<UIPanel>().Refresh();
                m_boxBuyPower.SetActive(false);
                return;
            }
        }
		//******************************
        SendBuyPowerMessage();
		//******************************
    }
    void OnBoxCancel()
    {
        // Either open box closes both. Both references must be set in the scene.
        if ((m_boxBuyPower != null && m_boxBuyPower.activeSelf == true) || 
            (m_VIPBoxPower != null && m_VIPBoxPower.activeSelf == true))
        {
            m_boxBuyPower.SetActive(false);
            m_VIPBoxPower.SetActive(false);
        }
    }
    //-----网络发送买体力的包
    void SendBuyPowerMessage()
    {
        // The result comes back through ParseShop.s_BuyPowerRet, which Update handles.
        ByteBuffer bb = new ByteBuffer();
        bb.FormatCmd_PowerBuy();
        GlobalRef.s_ml.Send(bb.ToBytes(), false);
    }
	
	void OnAddDiamond()
	{
		if(bSwitchScene)
		{
			return;
		}
		
		bSwitchScene = true;
		
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        // Shop type 0 opens diamonds and type 1 gold. Return level 1 lets the shop return to this
        // screen.
        Shop.s_shopType = 0;
        Shop.s_shopReturnLevel = 1;
        GlobalRef.LoadSceneLevel("Shop");
    }
    void OnAddGold()
    {
		if(bSwitchScene)
		{
			return;
		}
			
		bSwitchScene = true;
		
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        Shop.s_shopType = 1;
        Shop.s_shopReturnLevel = 1;
        GlobalRef.LoadSceneLevel("Shop");
    }

    void OnSureClick()
    {
        if (m_objErrorMsg != null)
        {
            m_objErrorMsg.gameObject.SetActive(false);
        }
    }
    private float PropsCostCoef()
    {    
        List<ushort> generalSkills = new List<ushort>();
        List<byte> preSkillType = new List<byte>();
        List<float> preValue = new List<float>();
        List<byte> skillCh = new List<byte>();
        HeroInfo heroInfo_; 
        heroInfo_ = new HeroInfo();
        // Looks through the hero's general skills for the first skill of type 36. Its value is a
        // percentage, e.g. 15 gives a discount of 0.15. Without one, or if the hero is missing,
        // the result is 0.
        if (GlobalRef.s_ri.GetHeroInfoById(GlobalRef.s_ri.m_myBase.heroId, ref heroInfo_))
        {
            foreach (ushort skillId in heroInfo_.generalSkills)
            {
                if (skillId != 0)
                {
                    SkillConf skillConfigInfo_;
                    skillConfigInfo_ = new SkillConf();
                    SkillInfo skillInfo_;
                    skillInfo_ = new SkillInfo();
                    if (GlobalRef.s_ri.GetSkillInfoById(skillId, ref skillInfo_) && SkillConfigManager.Instance().getSkillConfById(skillInfo_.skillId, out skillConfigInfo_))
                    {
                        generalSkills.Add(skillInfo_.skillId);
                        preSkillType.Add(skillConfigInfo_.skillType);
                        preValue.Add(skillInfo_.skillValue);
                        skillCh.Add(skillConfigInfo_.preAndValue);
                    }
                }
            }

            int skillLength = generalSkills.Count;
            for (byte i = 0; i < skillLength; i++)
            {
                if (preSkillType[i] == 36)
                {
                    return preValue[i] / 100f;
                }
            }
        }
        return 0;
    }

    private int GetShowThePageIndex()
    {
        int createTowerInfoPage = 1;        // 创建闯荡塔页数
        // The page holding the current stage rounds up: stage 41 is on page 3, and stage 40 on
        // page 2.
        if (GlobalRef.s_ri.m_barrierIndex % m_pagePerNum > 0)
        {
            createTowerInfoPage = (GlobalRef.s_ri.m_barrierIndex / m_pagePerNum) + 1;
        }
        else
        {
            createTowerInfoPage = GlobalRef.s_ri.m_barrierIndex / m_pagePerNum;
        }

        // Up returns the page before the one on screen, never below 1. These flags are not cleared
        // here; OnSetPnaelPosition clears them.
        if (m_UpPress)
        {
            switch (GlobalRef.s_ri.barrierType)
            {
                case 0:
                    if(m_genYeShu > 1)
                    {
                        createTowerInfoPage = m_genYeShu - 1;
                    }
                    break;
                case 1:
                    if(m_diffYeShu > 1)
                    {
                        createTowerInfoPage = m_diffYeShu - 1;
                    }
                    break;
                case 2:
                    if(m_purYeShu > 1)
                    {
                        createTowerInfoPage = m_purYeShu - 1;
                    }
                    break;
                default:
                    Debug.Log("don't find the barrierType");
                    break;
            }
        }
        else if (m_DownPress)
        {
            // Down returns the page after the one on screen, if the config has that many pages,
            // e.g. 47 stages give 3 pages.
            int PageNum = 0;
            int PageRemainder = 0;
            switch (GlobalRef.s_ri.barrierType)
            {
                case 0:
                    PageNum = InstanceConfigManager.Instance().m_generalInstances.Count / m_pagePerNum;
                    PageRemainder = InstanceConfigManager.Instance().m_generalInstances.Count % m_pagePerNum;
                    if (PageRemainder > 0)
                    {
                        PageNum = PageNum + 1;
                    }

                    if (PageNum > m_genYeShu)
                    {
                        createTowerInfoPage = m_genYeShu + 1;
                    }
                    break;
                case 1:
                    PageNum = InstanceConfigManager.Instance().m_diffcultInstances.Count / m_pagePerNum;
                    PageRemainder = InstanceConfigManager.Instance().m_diffcultInstances.Count % m_pagePerNum;
                    if (PageRemainder > 0)
                    {
                        PageNum = PageNum + 1;
                    }
                    if (PageNum > m_diffYeShu)
                    {
                        createTowerInfoPage = m_diffYeShu + 1;
                    }
                    break;
                case 2:
                    PageNum = InstanceConfigManager.Instance().m_purgatoryInstances.Count / m_pagePerNum;
                    PageRemainder = InstanceConfigManager.Instance().m_purgatoryInstances.Count % m_pagePerNum;
                    if (PageRemainder > 0)
                    {
                        PageNum = PageNum + 1;
                    }
                    if (PageNum > m_purYeShu)
                    {
                        createTowerInfoPage = m_purYeShu + 1;
                    }
                    break;
                default:
                    break;
            }
        }
        // A stage index of 0 means none was chosen. The page becomes 1 and the general selection
        // is reset from progress: the stage after the last score if it was passed, otherwise the
        // last score.
        if (GlobalRef.s_ri.m_barrierIndex == 0)
        {
            createTowerInfoPage = 1;
            if (ParseInstance.s_passGeneral.Count > 0)
            {
                if (ParseInstance.s_passGeneral[ParseInstance.s_passGeneral.Count - 1] == 1)
                {
                    GlobalRef.s_ri.m_genrealBarrierIndex = (ushort)(ParseInstance.s_generalScore.Count + 1);
                    GlobalRef.s_ri.m_barrierIndex = (ushort)(ParseInstance.s_generalScore.Count + 1);
                }
                else
                {
                    GlobalRef.s_ri.m_genrealBarrierIndex = (ushort)ParseInstance.s_generalScore.Count;
                    GlobalRef.s_ri.m_barrierIndex = (ushort)ParseInstance.s_generalScore.Count;
                }
            }
            else
            {
                GlobalRef.s_ri.m_genrealBarrierIndex = (ushort)1;
                GlobalRef.s_ri.m_barrierIndex = (ushort)1;
            }
        }
        return createTowerInfoPage;
    }

    private void LoadSceneDelay(float secondTime, string Scene)
    {
    }

    #endregion

    void OnDestroy()
    {
        // On leaving the screen, atlases are released, unused assets unloaded and a garbage
        // collection forced, so stage and page art doesn't carry into the next scene.
        Destroy(GlobalRef.s_ri.m_objInstance);
        m_generalBarrier = null;
        m_difficultBarrier = null;
        m_purgatoryBarrier = null;
        m_upPagePre = null;
        m_downPagePre = null;
        if (GlobalRef.s_gr != null)
        {
            GlobalRef.s_gr.ReleaseAtlas();
        }

        Resources.UnloadUnusedAssets(); //释放上下翻页材质

        System.GC.Collect();
    }
    #region <Start Fight, Popups and King Tower>
    public void DeductPowerAndStartFight()
    {
		// Public entry for starting a fight. The guard stops a second tap from starting a second
		// load.
		if(bSwitchScene)
		{
			return;
		}
		
		bSwitchScene = true;
		
		if(m_deductionPowerEffect != null) 
		{
			m_deductionPowerEffect.SetActive(true);
		}
		if(m_sldPower != null) 
		{
			// Shows stamina after the stage cost, e.g. 20 minus 6 out of 30 is about 0.47. The
			// cost is kept in m_currentDeductPower for the fight.
			m_sldPower.sliderValue = (float)(m_currPower - ushort.Parse(m_deductionPowerEffect.transform.FindChild("lbl_power").GetComponent<UILabel>().text)) / (float)m_currMaxPower;
            GlobalRef.s_ri.m_currentDeductPower = ushort.Parse(m_deductionPowerEffect.transform.FindChild("lbl_power").GetComponent<UILabel>().text);
		}
		
	    StartCoroutine( StartFight() );
    }
	
	IEnumerator StartFight()
	{  
        // Waits 1.4 s for the deduction effect before changing scene.
        yield return new WaitForSeconds(1.4f);
		if(m_deductionPowerEffect != null) 
		{
			m_deductionPowerEffect.SetActive(false);
		}
        // Advances the guide for fights started at set steps. Keep each branch's order of
        // UpdateNewbieGuideStep and the step assignment as written, since swapping them changes
        // which step is current when the call runs.
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide)
        {
            if (GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.THREE
                            && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FOUR)
            {
                GlobalRef.s_ri.UpdateNewbieGuideStep();
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FIVE;
            }
            else if (GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.THREE
                            && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.SIX)
            {
                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.FOUR;
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
                GlobalRef.s_ri.UpdateNewbieGuideStep();
            }
            else if (GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.FOUR
                && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FOUR)
            {
                GlobalRef.s_ri.UpdateNewbieGuideStep();
                GlobalRef.s_ri.m_myBase.newbieGuideBigStep = ENewbieGuideStep.FIVE;
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.ONE;
            }
            else if (GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.SIX
                && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.TWO)
            {
                GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.THREE;
            }
        }

        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.EIGHT
                    && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FOUR)
        {
            GlobalRef.s_ri.UpdateNewbieGuideStep();
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FIVE;
        }

        GlobalRef.LoadSceneLevel("Fight");
    }
	void BuyPowerTipsMessage()
	{
		// Switches the open box to its buy-more panel. In the VIP box, VIP players have the
		// buy-VIP button disabled.
		if(m_boxBuyPower != null && m_boxBuyPower.activeSelf == true) 
		{
			m_boxBuyPower.transform.FindChild("obj_buyPower").gameObject.SetActive(false);
			m_boxBuyPower.transform.FindChild("obj_buyPowerMore").gameObject.SetActive(true);
		}else
		{
			m_VIPBoxPower.transform.FindChild("obj_vipBuyPower").gameObject.SetActive(false);
			m_VIPBoxPower.transform.FindChild("obj_buyPowerMore").gameObject.SetActive(true);
            if (GlobalRef.s_ri.m_myBase.m_typeVIP > 0)
			{
				m_VIPBoxPower.transform.FindChild("obj_buyPowerMore/btn_buyVIP").GetComponent<UIImageButton>().isEnabled = false;
				m_VIPBoxPower.transform.FindChild("obj_buyPowerMore/btn_buyVIP").GetComponent<UIImageButton>().UpdateImage();
			}	
		}
	}
	IEnumerator PowerReccoverMessage()
	{
		// Shows the recovered message for one second.
		msgPowerRecoverObj.SetActive(true);
		yield return new WaitForSeconds(1f);
		msgPowerRecoverObj.SetActive(false);
	}
	IEnumerator HideMessage()
	{
		m_diamondLackObj.SetActive(true);
 		yield return new WaitForSeconds(1f);
		m_diamondLackObj.SetActive(false);
	}
	void DonotBuyPowerSureClick()
	{
		if(m_donotBuyPower != null) 
		{
			m_donotBuyPower.SetActive(false);
		}
	}
	public void BossTipSureClick()
	{  
        // Sends only if the boss item total is strictly below the player's gold. Otherwise the
        // shop prompt opens on its coin panel.
        if (m_useToolMoney < GlobalRef.s_ri.m_myBase.gold)
        {
            // Copies up to two ticked items into the shared prop slots. An empty list leaves them
            // as they are.
            if (m_bossToolId.Count == 1)//道具列表
            {
                GlobalRef.s_ri.m_currProp[0] = m_bossToolId[0]; 
            }
            else if (m_bossToolId.Count == 2)
            {
                GlobalRef.s_ri.m_currProp[0] = m_bossToolId[0];
                GlobalRef.s_ri.m_currProp[1] = m_bossToolId[1];
            }
            if (m_bossTips != null)
            {
                m_bossTips.SetActive(false);
            }
            ByteBuffer bb = new ByteBuffer();
            bb.FormatCmd_ReqChallengeInstance(GlobalRef.s_ri.m_currClickInstanceId, m_bossToolId);
            GlobalRef.s_ml.Send(bb.ToBytes());
            Debug.Log("GlobalRef.s_ri.m_currClickInstanceId :" + GlobalRef.s_ri.m_currClickInstanceId);
            Debug.Log("Selected item: " + m_selectedItemId1 + "," + m_selectedItemId2);
        }
        else
        {
            if (m_goShopObj != null)
            {
                m_goShopObj.SetActive(true);
                m_goShopObj.transform.FindChild("obj_coin").gameObject.SetActive(true);
                m_goShopObj.transform.FindChild("obj_power").gameObject.SetActive(false);
            }
        }
	}
	public void OnCoinNotEnoghSure()
	{
		if(bSwitchScene)
			return;
		
		bSwitchScene = true;
		
	    // Return level 4 is the value used for coming back from the coin prompt on this screen.
	    Shop.s_shopType = 1;
        Shop.s_shopReturnLevel = 4;
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Shop");
	}
	public void OnNotEnoghCancel()
	{
		if(m_goShopObj != null) 
		{
			m_goShopObj.SetActive(false);
		}
	}
    public void ShowBossTipTool()
    {
        // Each offer starts a new total and item list.
        m_useToolMoney = 0;
        m_bossToolId.Clear();
        // Price factor without VIP is 100 percent. VIP levels 1 to 3 use their discount percent,
        // so 50 halves the price.
        float toolCoef = 100;
        switch (GlobalRef.s_ri.m_myBase.m_typeVIP)
        {
            case 1:
                toolCoef = ShopConfigManager.Instance().m_vipItems[1].itemPriceDiscount;
                break;
            case 2:
                toolCoef = ShopConfigManager.Instance().m_vipItems[2].itemPriceDiscount;
                break;
            case 3:
                toolCoef = ShopConfigManager.Instance().m_vipItems[3].itemPriceDiscount;
                break;
            default:
                Debug.Log("do not find the type");
                break;
        }
        toolCoef = toolCoef * 0.01f;
        // Random.Range with ints excludes the upper bound. tool1 is therefore 10001 to 10004 and
        // tool2 the next id, 10002 to 10005.
        int randomTool = Random.Range(1, 5);
        tool1 = 10000 + randomTool;
        tool2 = tool1 + 1;
        GameObject tool1GameObj = m_bossTips.transform.FindChild("obj_tool1").gameObject;
        tool1GameObj.name = tool1.ToString();
        (tool1GameObj.transform.FindChild("spr_tool")).GetComponent<UISprite>().spriteName = tool1.ToString();
        if (GlobalRef.s_ri.m_myBase.m_typeVIP > 0)
        {
            tool1GameObj.transform.FindChild("spr_markVIP").gameObject.SetActive(true);
        }
        else
        {
            tool1GameObj.transform.FindChild("spr_markVIP").gameObject.SetActive(false);
        }
        // Finds the toolFirstFree slot for tool1 (index id - 10001). A free item shows its free
        // label. A paid item adds its price to the total, with +1 for VIP, e.g. 200 at 50 percent
        // adds 101.
        for (int n = 0; n < GlobalRef.s_ri.m_myBase.toolFirstFree.Length; n++)
        {
            int item_j_1 = n + 10001;
            if (item_j_1 == tool1)
            {
                if (GlobalRef.s_ri.m_myBase.toolFirstFree[n] == 1)
                {
                    tool1GameObj.transform.FindChild("lbl_goldValue1").gameObject.SetActive(true);
                    tool1GameObj.transform.FindChild("obj_money").gameObject.SetActive(false);
                }
                else
                {
                    tool1GameObj.transform.FindChild("lbl_goldValue1").gameObject.SetActive(false);
                    tool1GameObj.transform.FindChild("obj_money").gameObject.SetActive(true);
                    if (GlobalRef.s_ri.m_myBase.m_typeVIP > 0)
                    {
                        m_useToolMoney += (ShopConfigManager.Instance().m_saleItems[(ushort)tool1].money * (1 - m_itemCostCoef)) * toolCoef + 1;
                    }
                    else
                    {
                        m_useToolMoney += ShopConfigManager.Instance().m_saleItems[(ushort)tool1].money * (1 - m_itemCostCoef)*toolCoef ;
                    }
                }
                // The offered item starts ticked, so accepting without changes takes both.
                if (!m_bossToolId.Contains((ushort)tool1))
                {
                    m_bossToolId.Add((ushort)tool1);
                }
            }
        }
        tool1GameObj.transform.FindChild("spr_tool").localScale = new Vector3(80, 80, 1f);
        // The label shows the price as a float without the VIP +1, e.g. "100".
        tool1GameObj.transform.FindChild("obj_money/lbl_goldValue2").GetComponent<UILabel>().text = (ShopConfigManager.Instance().m_saleItems[(ushort)tool1].money * (1 - m_itemCostCoef) * toolCoef).ToString();


        GameObject tool2GameObj = m_bossTips.transform.FindChild("obj_tool2").gameObject;
        tool2GameObj.name = tool2.ToString();
        if (GlobalRef.s_ri.m_myBase.m_typeVIP > 0)
        {
            tool2GameObj.transform.FindChild("spr_markVIP").gameObject.SetActive(true);
        }
        else
        {
            tool2GameObj.transform.FindChild("spr_markVIP").gameObject.SetActive(false);
        }
        // Same pricing and pre-ticking for tool2.
        for (int n = 0; n < GlobalRef.s_ri.m_myBase.toolFirstFree.Length; n++)
        {
            int item_j_1 = n + 10001;
            if (item_j_1 == tool2)
            {
                if (GlobalRef.s_ri.m_myBase.toolFirstFree[n] == 1)
                {
                    (tool2GameObj.transform.FindChild("lbl_goldValue1")).gameObject.SetActive(true);
                    (tool2GameObj.transform.FindChild("obj_money")).gameObject.SetActive(false);
                }
                else
                {
                    (tool2GameObj.transform.FindChild("lbl_goldValue1")).gameObject.SetActive(false);
                    (tool2GameObj.transform.FindChild("obj_money")).gameObject.SetActive(true);
                    if (GlobalRef.s_ri.m_myBase.m_typeVIP > 0)
                    {
                        m_useToolMoney += (ShopConfigManager.Instance().m_saleItems[(ushort)tool2].money * (1 - m_itemCostCoef)) * toolCoef + 1;
                    }
                    else
                    {
                        m_useToolMoney += ShopConfigManager.Instance().m_saleItems[(ushort)tool2].money * (1 - m_itemCostCoef) * toolCoef;
                    }
                }
                if (!m_bossToolId.Contains((ushort)tool2))
                {
                    m_bossToolId.Add((ushort)tool2);
                }
            }
        }
        (tool2GameObj.transform.FindChild("spr_tool")).GetComponent<UISprite>().spriteName = tool2.ToString();
        (tool2GameObj.transform.FindChild("spr_tool")).localScale = new Vector3(80, 80, 1f);
        tool2GameObj.transform.FindChild("obj_money/lbl_goldValue2").GetComponent<UILabel>().text = (ShopConfigManager.Instance().m_saleItems[(ushort)tool2].money * (1 - m_itemCostCoef) * toolCoef).ToString();
    }
    public void BossTipCancelClick()
    {
        if (m_bossTips != null)
        {
            m_bossTips.SetActive(false);
        }
        // Declining the offer sends the challenge with the items chosen before the offer, from
        // itemList.
        ByteBuffer bb = new ByteBuffer();
        bb.FormatCmd_ReqChallengeInstance(GlobalRef.s_ri.m_currClickInstanceId, itemList);
        GlobalRef.s_ml.Send(bb.ToBytes());
        Debug.Log("GlobalRef.s_ri.m_currClickInstanceId :" + GlobalRef.s_ri.m_currClickInstanceId);
        Debug.Log("Selected item: " + m_selectedItemId1 + "," + m_selectedItemId2);
    }
    public void BossToolClick(GameObject obj_)
    {
        GameObject inBossObj = obj_.transform.parent.gameObject;
        // The row's name was set to the item id by ShowBossTipTool.
        ushort inBossId = ushort.Parse(inBossObj.name);
        if (inBossObj.transform.FindChild("spr_selected").gameObject.activeSelf)
        {
            inBossObj.transform.FindChild("spr_selected").gameObject.SetActive(false);
            inBossObj.transform.FindChild("spr_choosedBG").gameObject.SetActive(false);
            // Unticking subtracts money * (1 - discount). The VIP factor and +1 added by
            // ShowBossTipTool are not part of this amount.
            m_useToolMoney -= ShopConfigManager.Instance().m_saleItems[inBossId].money * (1-m_itemCostCoef);
            if (m_bossToolId.Contains(inBossId))
            {
                m_bossToolId.Remove(inBossId);
                // With nothing ticked the use button is disabled. Ticking an item enables it
                // again.
                if (m_bossToolId.Count == 0)
                {
                    m_bossTips.transform.FindChild("btn_use").GetComponent<UIImageButton>().isEnabled = false;
                    m_bossTips.transform.FindChild("btn_use").GetComponent<UIImageButton>().UpdateImage();
                }
            }
        }
        else
        {
            inBossObj.transform.FindChild("spr_selected").gameObject.SetActive(true);
            inBossObj.transform.FindChild("spr_choosedBG").gameObject.SetActive(true);
            m_useToolMoney += ShopConfigManager.Instance().m_saleItems[inBossId].money * (1 - m_itemCostCoef);
            if (!m_bossToolId.Contains(inBossId))
            {
                m_bossToolId.Add(inBossId);
                m_bossTips.transform.FindChild("btn_use").GetComponent<UIImageButton>().isEnabled = true;
                m_bossTips.transform.FindChild("btn_use").GetComponent<UIImageButton>().UpdateImage();
            }
        }
    }

    void GoToBuyVIPClick()
    {
		
		if(bSwitchScene)
			return;
		
		bSwitchScene = true;
		
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		
        // Tells the Main scene to open the VIP purchase on arrival.
        GlobalRef.s_ri.m_TongTianTaGoToBuyVip = true;

        GlobalRef.LoadSceneLevel("Main");
    }

    private void LookUpOverload()
    {
        m_overlordObj.SetActive(true);
        // Rows and page buttons are unparented before being destroyed, so the grid stops counting
        // them right away, even though Destroy finishes later.
        for (int i = 0; i < m_showKingInfoList.Count; i++)
        {
            m_showKingInfoList[i].transform.parent = null;
            Destroy(m_showKingInfoList[i]);
        }
        m_showKingInfoList.Clear();
		//******************************
		//判断是否上下翻页
        if (!m_kingUpPress && !m_kingDownPress)
        {
            m_kingCurrentPage = GlobalRef.s_ri.m_overlordBarrierIndex % m_kingPageNum > 0 ? GlobalRef.s_ri.m_overlordBarrierIndex / m_kingPageNum + 1 : GlobalRef.s_ri.m_overlordBarrierIndex / m_kingPageNum;
        }
        m_kingUpPress = false;
        m_kingDownPress = false;
		//******************************
		//判断需要显示的数量
        int theMaxShow = m_kingPageNum * (m_kingCurrentPage - 1) + 20;
        int theMinShow = m_kingPageNum * (m_kingCurrentPage - 1) + 1;
        int theAllShow = 0;
        List<KingInfo> tempKingList = new List<KingInfo>();
        if (GlobalRef.s_ri.m_mainToInstanceKingClick == 1)
        {
            theAllShow = ParseKing.QueryKingList.Count;
            tempKingList = ParseKing.QueryKingList;
        }
        else
        {
            theAllShow = ParseKing.QueryAllKingList.Count;
            tempKingList = ParseKing.QueryAllKingList;
        }
		//******************************
		//根据判断调用创建闯荡列表
        for (int i = theMinShow; i <= theMaxShow && i <= theAllShow; i++)
        {
            CreateOverLordList(tempKingList[i - 1]);
        }
        // Up button from page 2 on, down button while rows remain beyond this page.
        if (theMinShow > 20 && theMaxShow < theAllShow)
        {
            KingUpPageLoadPre();
            KingDownPageLoadPre();
        }
        else if (theMaxShow < theAllShow)
        {
            KingDownPageLoadPre();
        }
        else if (theMinShow > 20)
        {
            KingUpPageLoadPre();
        }  
        MovePanel();
        m_overlordGrid.GetComponent<UIGrid>().Reposition();
    }
    private void ShowAllOverLordInfo()
    {

    }
    private void OverloadClick()//--王层特殊
    {
        // Asks the server for every king level. ParseKing answers through m_haveBeenAnalysis,
        // which Update handles.
        ByteBuffer bb = new ByteBuffer();
        bb.FormatCmd_QueryAllKingLevelReq();
        GlobalRef.s_ml.Send(bb.ToBytes());
    }
    private void CreateOverLordList(KingInfo overlordInfo)
    {
        GameObject tempGameObj = Instantiate(m_kingPrefab) as GameObject;
        // Rows are named by level, zero padded below 10, and parsed back by KingInstanceClick.
        if (overlordInfo.level < 10)
        {
            tempGameObj.name = "0" + overlordInfo.level;
        }
        else
        {
            tempGameObj.name = overlordInfo.level + string.Empty;
        }
        (tempGameObj.transform.FindChild("lbl_level")).GetComponent<UILabel>().text = overlordInfo.level.ToString();
        (tempGameObj.transform.FindChild("lbl_name")).GetComponent<UILabel>().text = overlordInfo.name;
        (tempGameObj.transform.FindChild("lbl_score")).GetComponent<UILabel>().text = overlordInfo.score.ToString();
        HeroConf heroInfo_ = new HeroConf();
        if (HeroConfigManager.Instance().getHeroConfById(overlordInfo.heroId, out heroInfo_))
        {
            UIAtlas atlas_ = null;
            GlobalRef.s_gr.GetAtlas(heroInfo_.iconName, EItemType.HERO, out atlas_);
            {
                if (atlas_ != null)
                {
                    (tempGameObj.transform.FindChild("spr_heroHead")).GetComponent<UISprite>().atlas = atlas_;
                }
            }
            (tempGameObj.transform.FindChild("spr_heroHead")).GetComponent<UISprite>().spriteName = heroInfo_.iconName.ToString();
        }

        tempGameObj.transform.FindChild("obj_challange").GetComponent<UIButtonMessage>().target = this.gameObject;
        tempGameObj.GetComponent<UIButtonMessage>().target = this.gameObject;
        // Levels beyond the player's general scores can't be challenged from the row button.
        if (overlordInfo.level > ParseInstance.s_generalScore.Count)
        {
            tempGameObj.transform.FindChild("obj_challange").GetComponent<UIImageButton>().isEnabled = false;
            tempGameObj.transform.FindChild("obj_challange").GetComponent<UIImageButton>().UpdateImage();
        }
        tempGameObj.transform.parent = m_overlordGrid.transform;
        tempGameObj.transform.localScale = new Vector3(1, 1, 1);
        UIPanel tempPanel = tempGameObj.GetComponent<UIPanel>();
        if (tempPanel != null)
        {
            Destroy(tempPanel);
        }
        m_showKingInfoList.Add(tempGameObj);

        // In mode 1 only the first row created is selected, once. In mode 2 the row at the stored
        // level is selected each time the list is built.
        if (GlobalRef.s_ri.m_mainToInstanceKingClick == 1)
        {
            if (!m_isTheFirstKingObj)
            {
                m_isTheFirstKingObj = true;
                s_currentChosedKingObj = tempGameObj;
                s_currentChosedKingObj.transform.FindChild("spr_choose").gameObject.SetActive(true);
                KingInstanceClick(s_currentChosedKingObj);
            }
        }
        else if (GlobalRef.s_ri.m_mainToInstanceKingClick == 2 && GlobalRef.s_ri.m_overlordBarrierIndex == overlordInfo.level)
        {
            s_currentChosedKingObj = tempGameObj;
            s_currentChosedKingObj.transform.FindChild("spr_choose").gameObject.SetActive(true);
            m_overlordFirstInit = true;
            KingInstanceClick(s_currentChosedKingObj);
        }
    }
    public void KingUpPageLoadPre()
    {
        GameObject overlordPrefab = Resources.Load("prefabs/MoreOverlord") as GameObject;
        m_objUpPage = Instantiate(overlordPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        m_objUpPage.name = "0";
        m_objUpPage.GetComponent<UIButtonMessage>().target = this.gameObject;
        m_objUpPage.GetComponent<UIButtonMessage>().functionName = "KingUpPageClick";
        m_objUpPage.transform.parent = m_overlordGrid.transform;
        m_objUpPage.transform.localScale = new Vector3(1, 1, 1);
        m_objUpPage.gameObject.SetActive(true);
        m_objUpPage.transform.localPosition = new Vector3(-10f, m_objUpPage.transform.localPosition.y, -2);
        m_showKingInfoList.Add(m_objUpPage);
    }
    public void KingUpPageClick()
    {
        // Steps back one page and rebuilds. The flag keeps LookUpOverload from recomputing the
        // page from the selected level.
        m_kingUpPress = true;
        m_kingCurrentPage--;
        LookUpOverload();
    }
    public void KingDownPageLoadPre()
    {
        GameObject overlordPrefab = Resources.Load("prefabs/MoreOverlord") as GameObject;
        m_objDownPage = Instantiate(overlordPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        m_objDownPage.name = "99999";
        m_objDownPage.GetComponent<UIButtonMessage>().target = this.gameObject;
        m_objDownPage.GetComponent<UIButtonMessage>().functionName = "KingDownPageClick";
        m_objDownPage.transform.parent = m_overlordGrid.transform;
        m_objDownPage.transform.localScale = new Vector3(1, 1, 1);
        m_objDownPage.gameObject.SetActive(true);
        m_objDownPage.transform.localPosition = new Vector3(-10f, m_objDownPage.transform.localPosition.y, -2);
        m_showKingInfoList.Add(m_objDownPage);
    }
    public void KingDownPageClick()
    {
        // Steps forward one page, with the same flag rule.
        m_kingDownPress = true;
        m_kingCurrentPage++;
        LookUpOverload();
    }
    void KingInstanceClick(GameObject obj)
    {
        m_challengekingLevel = 0;
        if ((obj.transform.parent).name.Substring(0).Equals("0"))
        {
            m_challengekingLevel = System.Convert.ToUInt16((obj).name.Substring(1));
        }
        else
        {
            m_challengekingLevel = System.Convert.ToUInt16((obj).name);
        }
        // Moves the highlight when a different row is clicked.
        if (s_currentChosedKingObj != null && s_currentChosedKingObj.name != obj.name)
        {
            obj.transform.FindChild("spr_choose").gameObject.SetActive(true);
            s_currentChosedKingObj.transform.FindChild("spr_choose").gameObject.SetActive(false);
            s_currentChosedKingObj = obj.gameObject;
        }
        // The chosen level becomes both the click target and the stored king index.
        GlobalRef.s_ri.m_currClickInstanceId = m_challengekingLevel;
        GlobalRef.s_ri.m_overlordBarrierIndex = m_challengekingLevel;
        // Shows the player's score for that level if it has been played, otherwise the no-score
        // label.
        if (ParseInstance.s_generalScore.Count >= m_challengekingLevel)
        {
            m_lblWuObj.SetActive(false);
            m_lblMyScoreObj.SetActive(true);
            m_lblMyScoreObj.GetComponent<UILabel>().text = ParseInstance.s_generalScore[m_challengekingLevel - 1].ToString();
        }
        else
        {
            m_lblWuObj.SetActive(true);
            m_lblMyScoreObj.SetActive(false);
        }
        //---判断王层关卡是否已开启
        int temp_ = ParseInstance.s_generalScore.Count;
        if (temp_ > 0)
        {
            if (ParseInstance.s_passGeneral[temp_ - 1] > 0)
            {
                temp_ = temp_ + 1;
            }
        }
        else
        {
            temp_ =1;
        }
        if (m_challengekingLevel > temp_  )
        {
            m_instPanel.transform.parent.FindChild("btn_start").FindChild("spr_stopBackGround").gameObject.SetActive(true);
            m_instPanel.transform.parent.FindChild("btn_start").FindChild("spr_startBackGround").gameObject.SetActive(false);
        }
        else
        {
            m_instPanel.transform.parent.FindChild("btn_start").FindChild("spr_stopBackGround").gameObject.SetActive(false);
            m_instPanel.transform.parent.FindChild("btn_start").FindChild("spr_startBackGround").gameObject.SetActive(true);

        }
        // Moves the guide from 10.3 to 10.4 when the player taps a row at that step. Rows selected
        // from code don't advance it.
        if (!m_overlordFirstInit && GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.THREE
                    && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.TEN)
        {
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.FOUR;
            GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        }
        m_overlordFirstInit = false;
    }
    /// <summary>
    /// 移动闯荡列表
    /// </summary>
    void MovePanel()
    {
        int moveIndex_ = 0;
		//******************************
		//计算需要上移的数量
        if (GlobalRef.s_ri.m_mainToInstanceKingClick == 2)
        {
            UIGrid grid = m_overlordGrid.GetComponent<UIGrid>();
            UIPanel panel = m_overlordPanel.GetComponent<UIPanel>();
            // Levels at page positions 5 to 19, or exactly on a multiple of 20, scroll down:
            // position 0 scrolls 16 rows and position 7 scrolls 3. Lower positions go back to the
            // saved layout, shifted by 6.
            if (GlobalRef.s_ri.m_overlordBarrierIndex % m_kingPageNum > 4 || GlobalRef.s_ri.m_overlordBarrierIndex % m_kingPageNum == 0)
            {
                if (GlobalRef.s_ri.m_overlordBarrierIndex % m_kingPageNum == 0)
                {
                    moveIndex_ = 20 - 4;
                }
                else
                {
                    moveIndex_ = GlobalRef.s_ri.m_overlordBarrierIndex % m_kingPageNum - 4;
                }
                panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, grid.cellHeight * moveIndex_ - 10f - 36, 0f);
                panel.clipRange = new Vector4(panel.clipRange.x, panel.clipRange.y - grid.cellHeight * moveIndex_ + 4f, panel.clipRange.z, panel.clipRange.w);
            }
            else
            {
                panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, m_kingPanelYValue - 6, 0f);
                panel.clipRange = new Vector4(m_kingPanelStartPostion.x, m_kingPanelStartPostion.y + 6, m_kingPanelStartPostion.z, m_kingPanelStartPostion.w);
            }
            SpringPanel spPanel = panel.GetComponent<SpringPanel>();
            if (spPanel != null)
            {
                Destroy(spPanel);
            }
            grid.repositionNow = true;
        }
    }
    void ReturnBack()
    {
        // Rows and page buttons are removed first in both modes.
        for (int i = 0; i < m_showKingInfoList.Count; i++)
        {
            m_showKingInfoList[i].transform.parent = null;
            Destroy(m_showKingInfoList[i]);
        }
        m_showKingInfoList.Clear();
        // Mode 1 came from the main screen, so it returns there. Mode 2 goes back to the stage
        // list on this screen with the king panel restored.
        if (GlobalRef.s_ri.m_mainToInstanceKingClick == 1)
        {

            if(!bSwitchScene){

                GlobalRef.s_ri.m_mainToInstanceKingClick = 0;
                GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
                GlobalRef.LoadSceneLevel("Main");

                bSwitchScene = true;
            }

        }
        else if (GlobalRef.s_ri.m_mainToInstanceKingClick == 2)
        {
            GlobalRef.s_ri.m_mainToInstanceKingClick = 0;
            m_overlordPanel.transform.localPosition = new Vector3(m_overlordPanel.transform.localPosition.x, m_kingPanelYValue, m_overlordPanel.transform.localPosition.z);
            m_overlordPanel.GetComponent<UIPanel>().clipRange = m_kingPanelStartPostion;
            m_instPanel.SetActive(true);
            m_overlordObj.SetActive(false);
            m_instPanel.transform.parent.FindChild("btn_start").FindChild("spr_challenge").gameObject.SetActive(false);
            m_instPanel.transform.parent.FindChild("btn_start").FindChild("spr_txt").gameObject.SetActive(true);
            m_isTheFirstKingObj = false;
        }
    }
    //--挑战无尽闯荡
    void InfiniteClick(GameObject root)
    {
        // Marks the endless entry as chosen and sets the fight type that OnStartFightClick checks.
        // The guide moves from 7.5 to 7.6 at that step.
        root.transform.FindChild("spr_choosed").gameObject.SetActive(true);
        GlobalRef.s_ri.m_currentFightType = (byte)EFightType.FIGHTING_INFINITE;
        if (GlobalRef.s_ri.m_myBase.bOpenNewbieGuide && GlobalRef.s_ri.m_myBase.newbieGuideBigStep == ENewbieGuideStep.SEVEN
                    && GlobalRef.s_ri.m_myBase.newbieGuideSmallStep == ENewbieGuideStep.FIVE)
        {
            GlobalRef.s_ri.m_myBase.newbieGuideSmallStep = ENewbieGuideStep.SIX;
            GameObject.Find("MainLogic").GetComponent<NewbieGuide>().StartNewbieGuide();
        }
    }
	void OnOverlordSureClick()
	{
		if(m_overlordMsg != null) 
		{
			m_overlordMsg.SetActive(false);
		}
	}
	
	void OnChallengeSureClick()
	{
		if(m_challengeMsg != null) 
		{
			m_challengeMsg.SetActive(false);
		}
	}
	
    #endregion
}

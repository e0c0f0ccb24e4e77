/*
 * Builds and runs a paged list of hero tiles. Each page shows up to ten entries from the local
 * hero configuration list: an owned tile with level and detail button when the player has that
 * hero, or a locked tile listing its unlock conditions when not. Init finds the panel, grid and
 * popup under the scene's list surface and builds the first page, and the page buttons move
 * m_currentMaxIndex by the page size and rebuild. Tile objects are named by hero id, and click
 * handlers parse that name back to find the hero. Unlocking and switching the current hero send a
 * command, and Update finishes each action once the matching ParseHero result flags are raised. A
 * failed unlock shows a shared popup whose confirm action depends on m_currentUnLockType.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the same GameObject as HeroScene; tile and popup buttons have their click messages
/// routed to this object.
/// </summary>
public class HeroListSurface : MonoBehaviour {
    public static EPetSurfaceEnum s_heroListReturnState = EPetSurfaceEnum.DEFAUTL_SURFACE;
    GameObject m_currentSurface = null;
    HeroScene m_heroSceneCs = null;
    /// <summary>
    /// Tiles on the current page; RefHeroList destroys each listed tile before building the next
    /// page.
    /// </summary>
    public List<GameObject> m_allItem = new List<GameObject>();
    /// <summary>
    /// Tile prefab cloned by both tile builders; it carries the locked overlay, the element icons
    /// and the level and detail parts, which each builder shows or hides.
    /// </summary>
    public GameObject m_heroItemPref = null;
    Transform m_ItemFather = null;
    UIGrid m_grid = null;
    UIPanel m_panel = null;

    /// <summary>
    /// Index into m_localAllHeroConf of the first entry on the page; within this class it starts at
    /// 0 and moves only in steps of m_maxListNum.
    /// </summary>
    int m_currentMaxIndex = 0;
    int m_maxListNum = 10;
    float m_panelWide = 0f;
    float m_panelPosx = 0f;
    GameObject m_loadMorePref = null;

    /// <summary>
    /// Set by UnLock before the request is sent, and read when the unlock result arrives to fill in
    /// the converted tile.
    /// </summary>
    ushort justUnlockHeroId = 0;
    GameObject justUnlockObj = null;

    /// <summary>
    /// Tile asked to become current by ChangeCurrenHero; Update moves the ring and used marks to it
    /// once the change result arrives, then makes it m_currentHeroObj.
    /// </summary>
    GameObject m_changHeroObj = null;
    GameObject m_currentHeroObj = null;

    /// <summary>
    /// Anchor positions for the unlock cost icon, one per digit count. CreateLockHero reads them
    /// from a tile's obj_positions children, and ShowUnlockConditionPos uses them.
    /// </summary>
    Vector3 m_objOnePositon = Vector3.zero;
    Vector3 m_objThreePositon = Vector3.zero;
    Vector3 m_objFivePostion = Vector3.zero;
    Vector3 m_objSixPostion = Vector3.zero;
    Vector3 m_objSevenPostion = Vector3.zero;

    GameObject m_objErrorMsg = null;
    /// <summary>
    /// Type of the last unlock condition UnLock checked; it starts at 0, which neither the popup
    /// switch nor OnSure handles.
    /// </summary>
    ushort m_currentUnLockType = 0;
    // Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
        // Both ParseHero flags must be set; if only one has arrived, this code leaves it set and
        // waits. Both are cleared before use so the tile is converted once.
        if (ParseHero.s_UnlockResult && ParseHero.s_justAddHeroResult) {
            ParseHero.s_UnlockResult = false;
            ParseHero.s_justAddHeroResult = false;
            HeroInfo tmpHeroInfo = new HeroInfo();
            // Needs the new hero in the player's hero list and in the config; if either lookup
            // fails, the flags are still cleared and the tile stays locked.
            if (GlobalRef.s_ri.GetHeroInfoById(justUnlockHeroId, ref tmpHeroInfo)) {
                HeroConf tmpHeroConf = new HeroConf();
                if (HeroConfigManager.Instance().getHeroConfById(justUnlockHeroId, out tmpHeroConf)) {
                    ShowJustUnlockHero(tmpHeroInfo, tmpHeroConf);
                }
            }
        }
        // Runs after ChangeCurrenHero's request. The old current tile loses its ring and used
        // marks, the requested tile gains them, and it becomes the current tile. Unity's bool test
        // on each object skips a null or destroyed tile.
        if (ParseHero.s_changHeroResult) {
            ParseHero.s_changHeroResult = false;
            if (m_currentHeroObj) {
                m_currentHeroObj.transform.FindChild("spr_ring").gameObject.SetActive(false);
                m_currentHeroObj.transform.FindChild("spr_used").gameObject.SetActive(false);
            }
            if (m_changHeroObj) {
                m_changHeroObj.transform.FindChild("spr_ring").gameObject.SetActive(true);
                m_changHeroObj.transform.FindChild("spr_used").gameObject.SetActive(true);
            }
            m_currentHeroObj = m_changHeroObj;
        }
	}

    /// <summary>
    /// Start is empty, so the UI references are found here. The component must share its GameObject
    /// with HeroScene; m_currentSurface is that scene's list surface root, and the panel, grid
    /// parent and popup are found by child path under it.
    /// </summary>
    public void Init() {
        if (this.gameObject != null) {
            m_heroSceneCs = this.gameObject.GetComponent<HeroScene>();
        }
        if (m_heroSceneCs != null) {
            m_currentSurface = m_heroSceneCs.GetHeroListSurface();

            m_panel = m_currentSurface.transform.FindChild("obj_gridePanel").GetComponent<UIPanel>();
            m_ItemFather = m_currentSurface.transform.FindChild("obj_gridePanel/obj_grid");
            m_panelPosx = m_currentSurface.transform.FindChild("obj_gridePanel").localPosition.x;
            // The panel width is taken from clipRange.z.
            m_panelWide = m_panel.clipRange.z;

            m_objErrorMsg = m_currentSurface.transform.FindChild("obj_goShop").gameObject;

            // Routes the popup buttons' click messages to this object.
            m_objErrorMsg.transform.FindChild("btn_cancel").GetComponent<UIButtonMessage>().target = gameObject;
            m_objErrorMsg.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = gameObject;

            if (m_ItemFather != null) {
                m_grid = m_ItemFather.GetComponent<UIGrid>();
            }
        }
        // The page is rebuilt from m_currentMaxIndex, which keeps whatever value it already had on
        // this component.
        m_allItem.Clear();
        RefHeroList();
    }

    /// <summary>
    /// An active ring marks the current hero, so clicking that tile does nothing. Otherwise the
    /// tile name is parsed as the hero id. A name that does not parse, or id 0, sends nothing but
    /// still records the tile in m_changHeroObj.
    /// </summary>
    void ChangeCurrenHero(GameObject obj_) {
        if (!obj_.transform.FindChild("spr_ring").gameObject.activeSelf) {
            m_changHeroObj = obj_;
            ushort temp = 0;
            bool bUshort = ushort.TryParse(obj_.transform.name, out temp);
            if (bUshort && temp != 0) {
                // The local current-hero id is set before the server answers; Update moves the
                // marks when ParseHero.s_changHeroResult is raised.
                GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
                GlobalRef.s_ri.m_myBase.heroId = temp;
                ByteBuffer buf = new ByteBuffer();
                buf.FormatCmd_ChangeCurrentHero(temp);
                GlobalRef.s_ml.Send(buf.ToBytes(), true);
            }
        }
    }
    void OnHeroListIconClick(GameObject obj_) {
    }
    void OnHeroListBackClick() {
        // Shows the waiting indicator, then leaves for the Main scene.
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        HideTheNew();
        GlobalRef.LoadSceneLevel("Main");
    }

    /// <summary>
    /// The page buttons are told apart by their object names: "-1" goes back a page and "-2"
    /// forward. Any other name, numeric or not, is ignored.
    /// </summary>
    void OnHeroListLoadMore(GameObject obj_) {
        int index = 0;
        bool bResult = int.TryParse(obj_.name, out index);
        if (bResult) {
            if (index == -1) {
                // Going back from the first page keeps index 0 and just rebuilds it. Example: 20
                // becomes 10.
                if (m_currentMaxIndex >= m_maxListNum) {
                    m_currentMaxIndex = m_currentMaxIndex - m_maxListNum;
                }
                RefHeroList();
            } else if (index == -2) {
                // No upper limit is checked here; a start at or past the config count builds an
                // empty page because RefHeroList's loop stops at total.
                m_currentMaxIndex = m_currentMaxIndex + m_maxListNum;
                RefHeroList();
            }
        }
    }

    void HideTheNew() { 
    }
    /// <summary>
    /// Same steps as OnHeroListBackClick.
    /// </summary>
    void OnHome() {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        HideTheNew();
        GlobalRef.LoadSceneLevel("Main");
    }
    /// <summary>
    /// DestroyImmediate removes the old tiles at once, so the grid's Reposition below lays out only
    /// the new ones.
    /// </summary>
    public void RefHeroList() {
        for (int i = 0; i < m_allItem.Count; i++) {
            DestroyImmediate(m_allItem[i].gameObject);
        }
        m_allItem.Clear();
        int total = HeroConfigManager.Instance().m_localAllHeroConf.Count;

        // Covers at most m_maxListNum configs. Example: with 23 configs and m_currentMaxIndex 20,
        // indices 20, 21 and 22 are built.
        for (int start = m_currentMaxIndex; start < (m_currentMaxIndex + m_maxListNum) && start < total; start++) {
            bool hadUnlock = false;
            // Looks the config id up in the player's hero list; the scan does not stop at a match,
            // so each matching entry adds an owned tile.
            for (int j = 0; j < GlobalRef.s_ri.m_heroInfoList.Count; j++) {
                if (GlobalRef.s_ri.m_heroInfoList[j].heroId == HeroConfigManager.Instance().m_localAllHeroConf[start].id) {
                    
                    CreateUnlockHero(GlobalRef.s_ri.m_heroInfoList[j], HeroConfigManager.Instance().m_localAllHeroConf[start]);
                    hadUnlock = true;
                }
            }
            // A hero the player lacks goes through DifficultLockHero, which may skip it, so a page
            // can hold fewer than ten tiles.
            if (!hadUnlock) {
                DifficultLockHero(HeroConfigManager.Instance().m_localAllHeroConf[start]);
            }
        }
        // Lays out the newly parented tiles in the grid.
        m_grid.Reposition();
    }

    /// <summary>
    /// Builds an owned tile. The tile is named by the config id, which ChangeCurrenHero and the
    /// other click handlers parse back.
    /// </summary>
    public void CreateUnlockHero(HeroInfo tmpHeroInfo, HeroConf tmpHeroConf) {
        GameObject obj_iemChild = Instantiate(m_heroItemPref, Vector3.zero, Quaternion.identity) as GameObject;
        obj_iemChild.transform.parent = m_ItemFather;
        // Setting parent keeps the world transform, so z is set to 0 and scale to 1 under the
        // grid.
        obj_iemChild.transform.localPosition = new Vector3(obj_iemChild.transform.localPosition.x, obj_iemChild.transform.localPosition.y, 0);
        obj_iemChild.transform.localScale = new Vector3(1, 1, 1);
        obj_iemChild.name = tmpHeroConf.id.ToString();
        // Hides the locked overlay, since the prefab carries both states.
        obj_iemChild.transform.FindChild("obj_unlock").gameObject.SetActive(false);

        obj_iemChild.GetComponent<UIButtonMessage>().target = this.gameObject;

        UILocalize lblname = obj_iemChild.transform.FindChild("lbl_name").GetComponent<UILocalize>();
        if (lblname != null) {
            // The name key starts as the id as text; GetHeroName rewrites it through ref before it
            // becomes the localization key.
            string str_heroName = tmpHeroConf.id.ToString();
            HeroConfigManager.Instance().GetHeroName(ref str_heroName);
            lblname.key = str_heroName;
            lblname.Localize();
        }
        // The element index picks one icon under obj_propety: 0 to 4 map to spr_wind, spr_erath,
        // spr_water, spr_fire and spr_balance. OnCalculateProperty returns no other value.
        ushort type = OnCalculateProperty(tmpHeroConf);
        switch (type) {
            case 0:
                obj_iemChild.transform.FindChild("obj_propety/spr_wind").gameObject.SetActive(true);
            break;
            case 1:
                obj_iemChild.transform.FindChild("obj_propety/spr_erath").gameObject.SetActive(true);
            break;
            case 2:
                obj_iemChild.transform.FindChild("obj_propety/spr_water").gameObject.SetActive(true);
            break;
            case 3:
                obj_iemChild.transform.FindChild("obj_propety/spr_fire").gameObject.SetActive(true);

            break;
            case 4:
                obj_iemChild.transform.FindChild("obj_propety/spr_balance").gameObject.SetActive(true);

            break;
            default:
            break;
        }
        UIAtlas tmpAtlas = null;

        // If no atlas is found, the sprite keeps the prefab's atlas but still gets the icon name.
        GlobalRef.s_gr.GetBigAtlas(tmpHeroConf.iconName, EItemType.HERO, out tmpAtlas);
        if (tmpAtlas != null) {
            obj_iemChild.transform.FindChild("spr_hero").GetComponent<UISprite>().atlas = tmpAtlas;
        }

        obj_iemChild.transform.FindChild("spr_hero").GetComponent<UISprite>().spriteName = tmpHeroConf.iconName.ToString();
        
        obj_iemChild.transform.FindChild("obj_lv/lbl_lv").GetComponent<UILabel>().text = tmpHeroInfo.level.ToString();

        obj_iemChild.transform.FindChild("lbl_maxLv").GetComponent<UILabel>().text = tmpHeroConf.maxLevel.ToString();

        obj_iemChild.transform.FindChild("obj_UnlockMaxLv").gameObject.SetActive(false);
        obj_iemChild.transform.FindChild("btn_detail").gameObject.SetActive(true);

        obj_iemChild.transform.FindChild("btn_detail").GetComponent<UIButtonMessage>().target = this.gameObject;

        // The player's current hero gets the used and ring marks and is kept as m_currentHeroObj,
        // so Update can later clear them. Other tiles leave spr_ring as the prefab has it, which
        // is what ChangeCurrenHero tests.
        if (tmpHeroInfo.heroId == GlobalRef.s_ri.m_myBase.heroId) {
            obj_iemChild.transform.FindChild("spr_used").gameObject.SetActive(true);
            obj_iemChild.transform.FindChild("spr_ring").gameObject.SetActive(true);
            m_currentHeroObj = obj_iemChild;
        } else {
            obj_iemChild.transform.FindChild("spr_used").gameObject.SetActive(false);
        }
        if (!m_allItem.Contains(obj_iemChild)) {
            m_allItem.Add(obj_iemChild);
        }
    }
    /// <summary>
    /// Filters locked heroes by the player's sex value and the parity of the hero id. Sex 0 shows
    /// only even ids and sex 1 only odd ids. Example: id 7 is skipped with sex 0 and built with sex
    /// 1. Any other sex value builds no locked tile.
    /// </summary>
    public void DifficultLockHero(HeroConf tmpHeroConf) {
        if (GlobalRef.s_ri.m_myBase.sex == 0) {
            if (tmpHeroConf.id % 2 != 0) {
                return;
            } else {
                CreateLockHero(tmpHeroConf);
            }
        } else if (GlobalRef.s_ri.m_myBase.sex == 1) {
            if (tmpHeroConf.id % 2 == 0) {
                return;
            } else {
                CreateLockHero(tmpHeroConf);
            }
        }
    }
    /// <summary>
    /// Builds a locked tile that lists the hero's unlock conditions. It has the same name, element,
    /// icon and max level as an owned tile, but its level and detail parts are hidden.
    /// </summary>
    public void CreateLockHero(HeroConf tmpHeroConf) {
        GameObject obj_iemChild = Instantiate(m_heroItemPref, Vector3.zero, Quaternion.identity) as GameObject;
        uint secondId = 0;
        obj_iemChild.transform.parent = m_ItemFather;
        obj_iemChild.transform.localPosition = new Vector3(obj_iemChild.transform.localPosition.x, obj_iemChild.transform.localPosition.y, 0);
        obj_iemChild.transform.localScale = new Vector3(1, 1, 1);
        // The anchors are read from this tile before the loop because ShowUnlockConditionPos
        // places the cost icon from these fields; each new locked tile overwrites them.
        m_objOnePositon = obj_iemChild.transform.FindChild("obj_unlock/obj_positions/obj_onePositon").transform.localPosition;
        m_objThreePositon = obj_iemChild.transform.FindChild("obj_unlock/obj_positions/obj_threePositon").transform.localPosition;
        m_objFivePostion = obj_iemChild.transform.FindChild("obj_unlock/obj_positions/obj_fivePostion").transform.localPosition;
        m_objSixPostion = obj_iemChild.transform.FindChild("obj_unlock/obj_positions/obj_sixPostion").transform.localPosition;
        m_objSevenPostion = obj_iemChild.transform.FindChild("obj_unlock/obj_positions/obj_sevenPostion").transform.localPosition;
        obj_iemChild.name = tmpHeroConf.id.ToString();
        GameObject obj_unlock = obj_iemChild.transform.FindChild("obj_unlock").gameObject;

        // The overlay background and the unlock button both send their clicks here. Both sit two
        // levels below the tile, which UnLock and ShowUnlockHeroDetail rely on when they read
        // parent.parent.name.
        obj_unlock.transform.FindChild("spr_bg").GetComponent<UIButtonMessage>().target = this.gameObject;

        obj_unlock.SetActive(true);

        GameObject go_unlockButton = obj_iemChild.transform.FindChild("obj_unlock/btn_unLock").gameObject;
        go_unlockButton.GetComponent<UIButtonMessage>().target = this.gameObject;
        go_unlockButton.GetComponent<UIImageButton>().isEnabled = true;
        go_unlockButton.GetComponent<UIImageButton>().UpdateImage();
        // unLockType[i] gives the kind of condition and unLockCondition[i] its value. The loop
        // length comes from unLockCondition, so unLockType needs at least as many entries. Types 1
        // to 3 share lbl_value, so when several appear the last one sets the text.
        for (int i = 0; i < tmpHeroConf.unLockCondition.Length; i++) {
            switch (tmpHeroConf.unLockType[i]) {
                case 1:

                    obj_unlock.transform.FindChild("spr_power").gameObject.SetActive(true);
                    // The icon is placed by the digit count of the cost.
                    ShowUnlockConditionPos(obj_unlock.transform.FindChild("spr_power").gameObject, tmpHeroConf.unLockCondition[i].ToString());
                    obj_unlock.transform.FindChild("lbl_value").gameObject.SetActive(true);
                    obj_unlock.transform.FindChild("lbl_value").GetComponent<UILabel>().text = tmpHeroConf.unLockCondition[i].ToString();
                break;
                case 2:
                    obj_unlock.transform.FindChild("spr_coin").gameObject.SetActive(true);
                    ShowUnlockConditionPos(obj_unlock.transform.FindChild("spr_coin").gameObject, tmpHeroConf.unLockCondition[i].ToString());
                    obj_unlock.transform.FindChild("lbl_value").gameObject.SetActive(true);
                    obj_unlock.transform.FindChild("lbl_value").GetComponent<UILabel>().text = tmpHeroConf.unLockCondition[i].ToString();
                break;
                case 3:
                    obj_unlock.transform.FindChild("spr_diamond").gameObject.SetActive(true);
                    ShowUnlockConditionPos(obj_unlock.transform.FindChild("spr_diamond").gameObject, tmpHeroConf.unLockCondition[i].ToString());
                    obj_unlock.transform.FindChild("lbl_value").gameObject.SetActive(true);
                    obj_unlock.transform.FindChild("lbl_value").GetComponent<UILabel>().text = tmpHeroConf.unLockCondition[i].ToString();
                break;
                case 4:
                    obj_unlock.transform.FindChild("lbl_second").gameObject.SetActive(true);

                    UILocalize lbl_secondName = obj_unlock.transform.FindChild("lbl_second").GetComponent<UILocalize>();
                    if (lbl_secondName != null) {
                        string str_secondName = string.Empty;
                        // For sex 0 the named hero is the condition value plus one, matching
                        // canFindId in UnLock. Example: value 5 builds the key from "6".
                        if(GlobalRef.s_ri.m_myBase.sex == 0){
                            str_secondName = (tmpHeroConf.unLockCondition[i] + 1).ToString();
                        }else{
                            str_secondName = tmpHeroConf.unLockCondition[i].ToString();
                        }
                        
                        HeroConfigManager.Instance().GetHeroName(ref str_secondName);
                        
                        lbl_secondName.key = str_secondName;
                        lbl_secondName.Localize();
                    }
                    secondId = tmpHeroConf.unLockCondition[i];
                break;
                // The number shown is the level that UnLock requires of the hero found through
                // type 4.
                case 5:
                    obj_unlock.transform.FindChild("lbl_third").gameObject.SetActive(true);
                    obj_unlock.transform.FindChild("lbl_third").GetComponent<UILabel>().text = tmpHeroConf.unLockCondition[i].ToString();
                    obj_unlock.transform.FindChild("spr_third").gameObject.SetActive(true);
                break;
                case 6:
                    obj_unlock.transform.FindChild("lbl_breakTip").gameObject.SetActive(true);
                    obj_unlock.transform.FindChild("lbl_break").gameObject.SetActive(true);
                    // Type 6 values come in three bands: 1 to 100, 1001 to 1100 and 2001 to 2100.
                    // Each is shown as its offset within the band; for example 1035 shows 35.
                    // Values outside the bands leave the prefab's text. UnLock compares these
                    // offsets with m_lastGeneralId, m_lastDifficultId and m_lastPurgatoryId.
                    if (100 >= tmpHeroConf.unLockCondition[i] && tmpHeroConf.unLockCondition[i] >0) {
                        obj_unlock.transform.FindChild("lbl_break").GetComponent<UILabel>().text = tmpHeroConf.unLockCondition[i].ToString();
                    }else if (1100 >= tmpHeroConf.unLockCondition[i] && tmpHeroConf.unLockCondition[i] > 1000) {
                        obj_unlock.transform.FindChild("lbl_break").GetComponent<UILabel>().text = (tmpHeroConf.unLockCondition[i]-1000).ToString();
                    } else if (2100 >= tmpHeroConf.unLockCondition[i] && tmpHeroConf.unLockCondition[i] > 2000) {
                        obj_unlock.transform.FindChild("lbl_break").GetComponent<UILabel>().text = (tmpHeroConf.unLockCondition[i] - 2000).ToString();
                    }
                break;
            default:
            break;
            }
        }

        UILocalize lblname = obj_iemChild.transform.FindChild("lbl_name").GetComponent<UILocalize>();
        if (lblname != null) {
            string str_heroName = tmpHeroConf.id.ToString();
            HeroConfigManager.Instance().GetHeroName(ref str_heroName);
            lblname.key = str_heroName;
            lblname.Localize();
        }
        ushort type = OnCalculateProperty(tmpHeroConf);
        switch (type) {
            case 0:
                obj_iemChild.transform.FindChild("obj_propety/spr_wind").gameObject.SetActive(true);
                break;
            case 1:
                obj_iemChild.transform.FindChild("obj_propety/spr_erath").gameObject.SetActive(true);
                break;
            case 2:
                obj_iemChild.transform.FindChild("obj_propety/spr_water").gameObject.SetActive(true);
                break;
            case 3:
                obj_iemChild.transform.FindChild("obj_propety/spr_fire").gameObject.SetActive(true);

                break;
            case 4:
                obj_iemChild.transform.FindChild("obj_propety/spr_balance").gameObject.SetActive(true);

                break;
            default:
                break;
        }
        UIAtlas tmpAtlas = null;

        GlobalRef.s_gr.GetBigAtlas(tmpHeroConf.iconName, EItemType.HERO, out tmpAtlas);
        if (tmpAtlas != null) {
            obj_iemChild.transform.FindChild("spr_hero").GetComponent<UISprite>().atlas = tmpAtlas;
        }
        obj_iemChild.transform.FindChild("spr_hero").GetComponent<UISprite>().spriteName = tmpHeroConf.iconName.ToString();
        // The max level moves into obj_UnlockMaxLv, and the level and detail parts stay hidden
        // until ShowJustUnlockHero turns them back on.
        obj_iemChild.transform.FindChild("lbl_maxLv").gameObject.SetActive(false);
        obj_iemChild.transform.FindChild("obj_UnlockMaxLv").gameObject.SetActive(true);
        obj_iemChild.transform.FindChild("obj_UnlockMaxLv/lbl_maxLv").GetComponent<UILabel>().text = tmpHeroConf.maxLevel.ToString();

        obj_iemChild.transform.FindChild("obj_lv").gameObject.SetActive(false);
        obj_iemChild.transform.FindChild("btn_detail").gameObject.SetActive(false);
        if (!m_allItem.Contains(obj_iemChild)) {
            m_allItem.Add(obj_iemChild);
        }
    }

    /// <summary>
    /// Places an icon by the character count of its value. One or two characters use the first
    /// anchor and three or four the second, then one anchor each for 5, 6 and 7. Example: "1500"
    /// has 4 and uses m_objThreePositon. Other lengths log and leave the icon where it is.
    /// </summary>
    public void ShowUnlockConditionPos(GameObject objUnlock_, string value_) {
        switch (value_.Length) {
            case 1:
            case 2:
            objUnlock_.transform.localPosition = m_objOnePositon;
            break;
            case 3:
            case 4:
            objUnlock_.transform.localPosition = m_objThreePositon;
            break;
            case 5:
            objUnlock_.transform.localPosition = m_objFivePostion;
            break;
            case 6:
            objUnlock_.transform.localPosition = m_objSixPostion;
            break;
            case 7:
            objUnlock_.transform.localPosition = m_objSevenPostion;
            break;
            default:
            Debug.Log("Don't find the value");
            break;
        }
    }
    /// <summary>
    /// The clicked object sits two levels below its tile, whose name is the hero id; ushort.Parse
    /// throws if that name is not a number. The id and tile are kept so Update can finish the
    /// unlock when the server result flags arrive.
    /// </summary>
    public void UnLock(GameObject objLock) {
        bool canUnlock = false;
        justUnlockHeroId = ushort.Parse(objLock.transform.parent.parent.name);
        justUnlockObj = objLock.transform.parent.parent.gameObject;
        HeroConf tmpHeroConf = new HeroConf();
        uint canFindId = 0;
        // If the config is missing, no condition runs, canUnlock stays false and
        // m_currentUnLockType keeps its previous value for the popup.
        if (HeroConfigManager.Instance().getHeroConfById(justUnlockHeroId, out tmpHeroConf)) {
            // Each condition sets canUnlock in turn, and the first that fails ends the loop. Type
            // 4 does not set canUnlock; it only stores the id that type 5 checks. That means type
            // 4 must appear before type 5 in the arrays.
            for (int i = 0; i < tmpHeroConf.unLockCondition.Length; i++) {
                // After the loop this holds the failed (or last) condition's type, and it selects
                // the popup text and the OnSure action.
                m_currentUnLockType = tmpHeroConf.unLockType[i];
                switch (tmpHeroConf.unLockType[i]) {
                    case 1:
                        // Stamina is compared against the condition cast to ushort.
                        if (GlobalRef.s_ri.m_myBase.stamina >= (ushort)tmpHeroConf.unLockCondition[i]) {
                            canUnlock = true;
                        } else {
                            canUnlock = false;
                        }
                        break;
                    case 2:
                        if (GlobalRef.s_ri.m_myBase.gold >= tmpHeroConf.unLockCondition[i]) {
                            canUnlock = true;
                        } else {
                            canUnlock = false;
                        }
                        break;
                    case 3:
                        if (GlobalRef.s_ri.m_myBase.diamond >= tmpHeroConf.unLockCondition[i]) {
                            canUnlock = true;
                        } else {
                            canUnlock = false;
                        }
                        break;
                    case 4:
                        if (GlobalRef.s_ri.m_myBase.sex == 0) {
                            canFindId = tmpHeroConf.unLockCondition[i] + 1;
                        } else {
                            canFindId = tmpHeroConf.unLockCondition[i];
                        }
                        break;
                    case 5:
                        HeroInfo tmpPreiousInfo = new HeroInfo();
                        // If the required hero is not owned, the condition fails.
                        if (GlobalRef.s_ri.GetHeroInfoById((ushort)canFindId, ref tmpPreiousInfo)) {
                            if (tmpPreiousInfo.level >= tmpHeroConf.unLockCondition[i]) {
                                canUnlock = true;
                            } else {
                                canUnlock = false;
                            }
                        } else {
                            canUnlock = false;
                        }
                        break;
                    case 6:
                        // A value outside the three bands leaves canUnlock as the previous
                        // condition set it.
                        if (0 < tmpHeroConf.unLockCondition[i] && tmpHeroConf.unLockCondition[i] < 101) {
                            if (tmpHeroConf.unLockCondition[i] <= GlobalRef.s_ri.m_lastGeneralId) {
                                canUnlock = true;
                            } else {
                                canUnlock = false;
                            }
                        } else if (1000 < tmpHeroConf.unLockCondition[i] && tmpHeroConf.unLockCondition[i] < 1101) {
                            if (tmpHeroConf.unLockCondition[i] - 1000 <= GlobalRef.s_ri.m_lastDifficultId) {
                                canUnlock = true;
                            } else {
                                canUnlock = false;
                            }
                        } else if (2000 < tmpHeroConf.unLockCondition[i] && tmpHeroConf.unLockCondition[i] < 2101) {
                            if (tmpHeroConf.unLockCondition[i] - 2000 <= GlobalRef.s_ri.m_lastPurgatoryId) {
                                canUnlock = true;
                            } else {
                                canUnlock = false;
                            }
                        }
                        break;
                    default:
                        Debug.Log("Don't find the unlockType");
                        break;
                }
                if (!canUnlock && m_currentUnLockType != 4) {
                    break;
                }
            }
        }
        // On success only the request is sent; the tile changes later, in Update through
        // ShowJustUnlockHero.
        if (canUnlock) {
            ByteBuffer buf = new ByteBuffer();
            buf.FormatCmd_UNLOCK_CARD(justUnlockHeroId);
            GlobalRef.s_ml.Send(buf.ToBytes(), true);
        } else {
            // Each failure case shows the shared popup with the labels for its condition type.
            // Cancel is hidden in every case, so only the confirm button remains, and OnSure acts
            // on the same m_currentUnLockType. Type 4, or a value left from an earlier call,
            // reaches the default and only logs.
            switch (m_currentUnLockType) {
                    case 1:
                    // lbl_descript carries the text for types 1 to 3. Types 2 and 3 also show
                    // lbl_buyTips, while type 1 shows lbl_toAsk instead.
                    m_objErrorMsg.gameObject.SetActive(true);

                    m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(true);
                    m_objErrorMsg.transform.FindChild("lbl_descript").GetComponent<UILabel>().text = "亲，你的体力不够噢";
                    m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(true);
                    m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
                    break;
                    case 2:
                    m_objErrorMsg.gameObject.SetActive(true);

                    m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(true);
                    m_objErrorMsg.transform.FindChild("lbl_descript").GetComponent<UILabel>().text = "亲，你的银币不够噢";
                    m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(true);
                    m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
                    break;
                    case 3:
                    m_objErrorMsg.gameObject.SetActive(true);

                    m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(true);
                    m_objErrorMsg.transform.FindChild("lbl_descript").GetComponent<UILabel>().text = "亲，你的钻石不够噢";
                    m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(true);
                    m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
                    break;
                    // Types 5 and 6 hide lbl_descript and show one fixed tip label each.
                    case 5:
                    m_objErrorMsg.gameObject.SetActive(true);

                    m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(true);
                    m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
                    break;
                    case 6:
                    m_objErrorMsg.gameObject.SetActive(true);

                    m_objErrorMsg.transform.FindChild("lbl_descript").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_toAsk").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_buyTips").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("btn_cancel").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("lbl_breakTips").gameObject.SetActive(true);
                    m_objErrorMsg.transform.FindChild("lbl_heroGradeTips").gameObject.SetActive(false);
                    m_objErrorMsg.transform.FindChild("btn_sure").gameObject.SetActive(true);
                    break;
                default:
                    Debug.Log("Don't find the UnlockType");
                break;
            }
        }
    }
    /// <summary>
    /// Turns the locked tile kept by UnLock into an owned tile in place, without rebuilding the
    /// page. It hides the overlay and shows the level, max level and detail button; name, element
    /// and icon were already set when the tile was built. Nothing happens if no unlock was started.
    /// </summary>
    public void ShowJustUnlockHero(HeroInfo heroInfo_, HeroConf heroConf_) {
        if(justUnlockObj != null){
            justUnlockObj.transform.FindChild("obj_unlock").gameObject.SetActive(false);
            // The tile's own click message now also comes here, as on an owned tile.
            justUnlockObj.GetComponent<UIButtonMessage>().target = this.gameObject;
            justUnlockObj.transform.FindChild("btn_detail").gameObject.SetActive(true);

            justUnlockObj.transform.FindChild("btn_detail").GetComponent<UIButtonMessage>().target = this.gameObject;
            justUnlockObj.transform.FindChild("obj_lv").gameObject.SetActive(true);
            justUnlockObj.transform.FindChild("obj_lv/lbl_lv").GetComponent<UILabel>().text = heroInfo_.level.ToString();
            justUnlockObj.transform.FindChild("lbl_maxLv").gameObject.SetActive(true);
            justUnlockObj.transform.FindChild("lbl_maxLv").GetComponent<UILabel>().text = heroConf_.maxLevel.ToString();
            justUnlockObj.transform.FindChild("obj_UnlockMaxLv").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The detail button is a direct child of its tile, so its parent's name is the hero id. The
    /// return state makes the detail surface come back to this list, and the Hero scene is loaded
    /// with the detail surface selected.
    /// </summary>
    public void OnDetail(GameObject heroObj_) {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.s_ri.m_goToDetailHeroId = ushort.Parse(heroObj_.transform.parent.name);
        HeroDetailSurface.s_heroDetailReturnState = EPetSurfaceEnum.HERO_LIST_SURFACE;
        HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_DETAIL_SURFACE;
        GlobalRef.LoadSceneLevel("Hero");
    }
    /// <summary>
    /// Picks the element from the first four attack values. If the largest value is at least twice
    /// the smallest, the index of the largest is returned; otherwise 4 is returned. The division is
    /// integer division. For example, {10,25,12,11} gives 25/10 = 2, which returns 1. {10,15,12,11}
    /// gives 15/10 = 1, which returns 4. On ties, the first largest index is kept. A smallest value
    /// of 0 returns the largest's index, or 4 when all four are 0.
    /// </summary>
    public ushort OnCalculateProperty(HeroConf heroConf) { 
        ushort maxValue = heroConf.attack[0];
        ushort minValue = heroConf.attack[0];
        ushort maxValueIndex = 0;
        // attack needs at least four entries; only the first four count.
        for (int i = 1; i < 4; i++) {
            if (heroConf.attack[i] < minValue) {
                minValue = heroConf.attack[i];
            }
            if (heroConf.attack[i] > maxValue) {
                maxValue = heroConf.attack[i];
                maxValueIndex = (ushort)i;
            }
        }
        if (minValue == 0 ? maxValue > 0 : maxValue / minValue >= 2) {
            return maxValueIndex;
        }
        return 4;
    }
    /// <summary>
    /// Hides the popup.
    /// </summary>
    public void OnCancel() {
        m_objErrorMsg.gameObject.SetActive(false);
    }
    /// <summary>
    /// Acts on the condition type that opened the popup. Types 1, 5 and 6 only close it. Types 2
    /// and 3 load the Shop scene with s_shopType 1 or 0 and return level 2, so the scene change
    /// removes the popup. Other types do nothing.
    /// </summary>
    public void OnSure() {
        switch (m_currentUnLockType) {
            case 1:
            case 5:
            case 6:
                m_objErrorMsg.SetActive(false);
            break;
            case 2:
                Shop.s_shopType = 1;
                Shop.s_shopReturnLevel = 2;
                GlobalRef.LoadSceneLevel("Shop");
                GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
            break;
            case 3:
                Shop.s_shopType = 0;
                Shop.s_shopReturnLevel = 2;
                GlobalRef.LoadSceneLevel("Shop");
                GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
            break;
            default:
            break;
        }
    }
    /// <summary>
    /// Same steps as OnDetail, but for an object two levels below its tile.
    /// </summary>
    public void ShowUnlockHeroDetail(GameObject obj_) {
        ushort heroId = ushort.Parse(obj_.transform.parent.parent.name);
        GlobalRef.s_ri.m_goToDetailHeroId = heroId;
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        HeroDetailSurface.s_heroDetailReturnState = EPetSurfaceEnum.HERO_LIST_SURFACE;
        HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_DETAIL_SURFACE;
        GlobalRef.LoadSceneLevel("Hero");
    }
}

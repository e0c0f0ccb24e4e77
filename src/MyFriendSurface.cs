/*
 * Shows the player's friend list as a paged NGUI grid. The grid is rebuilt from
 * GlobalRef.s_ri.m_friendInfoList whenever Init, a button handler, or a flag set by ParseFriend or
 * ParseMail leads to Refresh. Each rebuild destroys everything in m_allFriend and creates rows for
 * the window that starts at m_currentMaxIndex. It then adds arrow items named -2 and -1 that route
 * back to OnMyFriendLoadMore, and places every cell by hand. Button handlers read a friend's role
 * id back from the row's object name and send requests through GlobalRef.s_ml. Init resolves the
 * child transforms and buttons the rebuild uses, so it needs to run before the first Refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyFriendSurface : MonoBehaviour
{
    #region private member
    private FriendMainSurface   m_friendMainSurfaceCS;
    private SearchFriendSurface m_searchCs;
    #endregion

    #region public member
    public GameObject m_searchSurface;
    public GameObject m_currentSurface;
    private GameObject m_deleteBut;
    private GameObject m_sureBut;

    public  GameObject          m_myFriendItemPref;
    private Transform           m_myFriendItemFather;
    private UIGrid              m_gridFriendInfo;
    /// <summary>
    /// Every object currently placed under the grid, friend rows and arrow items alike;
    /// ReFreshMyFriendItem empties and refills it on each rebuild, and RefMyFriendState walks it.
    /// </summary>
    public  List<GameObject>    m_allFriend;
    private UIPanel             m_panel;
    /// <summary>
    /// Index into m_friendInfoList of the first row shown; paging moves it in steps of
    /// m_maxListNum, so with 25 friends and a page size of 10 the pages start at 0, 10 and 20.
    /// </summary>
    private int                 m_currentMaxIndex = 0;
    /// <summary>
    /// Baseline values captured in Init; the rebuild restores them when no up arrow is shown and
    /// offsets them by one cellWidth when it is.
    /// </summary>
    private float               m_panelWide = 0;
    private float               m_panelPosx = 0;
    private GameObject          m_loadMorePref;
    private Transform           m_friendOwnedNumber;
    /// <summary>
    /// 0 is the normal view; 1 is the delete view, where each row shows its Delete button and hides
    /// its last-time and level labels.
    /// </summary>
    private byte                m_currentType = 0;
    private int                 m_maxListNum = 10;

    /// <summary>
    /// Static so SearchFriendSurface.Init can read it: set when the search screen is opened from
    /// here, cleared by the back and close handlers.
    /// </summary>
    public static bool m_invitePress = false;
    /// <summary>
    /// Thresholds in seconds, compared against each friend's roleOnlineTime to choose the
    /// last-online label.
    /// </summary>
    private uint m_oneWeekSecondNum = 604800u;       //一周以内
    private uint m_oneDaySecondNum = 86400u;         //一天以内
    private uint m_oneMonthSecondNum = 2592000u;     //一个月内

    private GameObject m_searchPre;
    private GameObject m_searchFace;
    #endregion

    void Start()
    {
    }

    public void Init()
    {
        m_myFriendItemFather = m_currentSurface.transform.FindChild("obj_friend/obj_gridePanel/obj_grid");

        m_panel = m_currentSurface.transform.FindChild("obj_friend/obj_gridePanel").GetComponent<UIPanel>();
        m_panelPosx = m_currentSurface.transform.FindChild("obj_friend/obj_gridePanel").localPosition.x;
        // The clip range's x value is kept as a baseline; the rebuild adds one cellWidth to it
        // while the up arrow takes the first cell.
        m_panelWide = m_panel.clipRange.x;

        if (m_myFriendItemFather != null)
        {
            m_gridFriendInfo = m_myFriendItemFather.GetComponent<UIGrid>();
        }
        m_friendOwnedNumber = m_currentSurface.transform.FindChild("lbl_friendNumber");
        m_deleteBut = m_currentSurface.transform.FindChild("btn_deleteFriend").gameObject;
        m_sureBut = m_currentSurface.transform.FindChild("btn_sure").gameObject;
        Refresh();
    }

    void Update()
    {
        // The flag is cleared only when this surface is active, so an update that arrives while it
        // is hidden stays pending and refreshes the list once it is shown.
        if (ParseFriend.s_friendListUpdate == true)
        {
            if (null != m_currentSurface && m_currentSurface.activeSelf)
            {
                Refresh();
                ParseFriend.s_friendListUpdate = false;
            }
        }

        if (ParseMail.s_staminaDemandUpdate == true)
        {
            if (null != m_currentSurface && m_currentSurface.activeSelf)
            {
                Refresh();
                ParseMail.s_staminaDemandUpdate = false;
            }
        }
    }

    public void Refresh()
    {
        RefFriendOwneNumber();
        ReFreshMyFriendItem();
    }

    private void OnMyFriendBackClick()
    {
        // Expects an InviteFriend component on the same GameObject; returning hands control back
        // to its surface.
        InviteFriend inviteCs = gameObject.GetComponent<InviteFriend>();
        inviteCs.m_currentSurface.SetActive(true);
        m_currentSurface.SetActive(false);
        m_invitePress = false;
    }

    private void OnMyFriendHomeClick()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }

    private void OnMyFriendInviteClick(GameObject inviteObj_)
    {
        // Set before Init so SearchFriendSurface rewires its back button to close only the search
        // screen.
        m_invitePress = true;
        m_searchSurface.SetActive(true);
        m_searchCs = gameObject.GetComponent<SearchFriendSurface>();
        m_searchCs.Init();
    }

    private void OnSingleDeleteClick(GameObject obj_)
    {
        // obj_ is the button inside a row, and the row's name is the friend's role id set during
        // the rebuild; ulong.Parse throws if that name is not numeric.
        string idStr = obj_.transform.parent.name;

        ulong id = ulong.Parse(idStr);

        ByteBuffer bytebuf = new ByteBuffer();

        bytebuf.FormatCmd_ReqDeleteFriend(id);

        GlobalRef.s_ml.Send(bytebuf.ToBytes(), false);
    }

    private void OnDemandClick(GameObject obj_)
    {
        string idStr = obj_.transform.parent.name;

        ulong id = ulong.Parse(idStr);

        FriendRankInfo friendRankInfo = new FriendRankInfo();
        // Sends only when the friend is flagged isDemand 1 and the player's demandNum is below 10,
        // which is the same condition that enables the Demand button during the rebuild.
        if (GlobalRef.s_ri.GetFriendRankInfoByCharId(id, ref friendRankInfo))
        {
            if (1 == friendRankInfo.isDemand && GlobalRef.s_ri.m_myBase.demandNum < 10)
            {
                ByteBuffer bytebuf = new ByteBuffer();

                bytebuf.FormatCmd_DemandStamina(id);

                GlobalRef.s_ml.Send(bytebuf.ToBytes(), true);
            }
        }
    }

    private void RefFriendOwneNumber()
    {
        if (null != m_friendOwnedNumber)
        {
            string str = string.Empty;
            str = GlobalRef.s_ri.m_friendInfoList.Count.ToString();
            // The count is shown against a fixed cap of 200, for example "37/200".
            str += "/200";
            m_friendOwnedNumber.GetComponent<UILabel>().text = str;
        }
    }

    public void ReFreshMyFriendItem()
    {
        if (m_currentSurface == null)
        {
            return;
        }

        for (int i = 0; i < m_allFriend.Count; ++i)
        {
            // DestroyImmediate removes old rows at once, so they are gone before the new rows are
            // parented and laid out in this same call.
            GameObject.DestroyImmediate(m_allFriend[i].gameObject);
        }
        m_allFriend.Clear();

        int count = GlobalRef.s_ri.m_friendInfoList.Count;

        // With an empty list the delete button is disabled, and UpdateImage refreshes its sprite
        // to match.
        if (count <= 0)
        {
            m_deleteBut.GetComponent<UIImageButton>().isEnabled = false;
            m_deleteBut.GetComponent<UIImageButton>().UpdateImage();
        }
        else
        {
            m_deleteBut.GetComponent<UIImageButton>().isEnabled = true;
            m_deleteBut.GetComponent<UIImageButton>().UpdateImage();
        }

        // Builds at most m_maxListNum rows from the current window: with index 10 and 25 friends
        // this covers entries 10 to 19, and with index 20 it covers entries 20 to 24.
        for (int i = m_currentMaxIndex; i < m_currentMaxIndex + m_maxListNum && i < count; i++)
        {
            ushort dataId = GlobalRef.s_ri.m_friendInfoList[i].cardId;
            HeroConf heroConf = new HeroConf();
            // A friend whose cardId has no HeroConf gets no row, so a page can hold fewer rows
            // than the page size.
            if (HeroConfigManager.Instance().getHeroConfById(dataId, out heroConf))
            {
                //添加条目
                GameObject friendItem = Instantiate(m_myFriendItemPref, Vector3.zero, Quaternion.identity) as GameObject;
                // The role id in the name is what OnSingleDeleteClick and OnDemandClick parse back
                // out.
                friendItem.name = GlobalRef.s_ri.m_friendInfoList[i].roleId.ToString();
                friendItem.transform.FindChild("Delete").GetComponent<UIButtonMessage>().target = gameObject;
                friendItem.transform.FindChild("Demand").GetComponent<UIButtonMessage>().target = gameObject;

                // New rows follow the current mode; in delete mode they get the same toggles
                // RefMyFriendState would apply.
                if (1 == m_currentType)
                {
                    friendItem.transform.FindChild("Delete").gameObject.SetActive(true);
                    friendItem.transform.FindChild("lbl_lastTime").gameObject.SetActive(false);
                    friendItem.transform.FindChild("lbl_lastTimeDs").gameObject.SetActive(false);
                    friendItem.transform.FindChild("lbl_roleLv").gameObject.SetActive(false);
                    friendItem.transform.FindChild("lbl_roleLvDs").gameObject.SetActive(false);
                }

                FriendRankInfo friendRankInfo = new FriendRankInfo();
                // The Demand button is enabled only when a rank entry exists for this friend with
                // isDemand 1 and the player's demandNum is below 10; without a rank entry the
                // prefab's own state is left as is.
                if (GlobalRef.s_ri.GetFriendRankInfoByCharId(GlobalRef.s_ri.m_friendInfoList[i].roleId, ref friendRankInfo))
                {
                    if (1 == friendRankInfo.isDemand && GlobalRef.s_ri.m_myBase.demandNum < 10)
                    {
                        friendItem.transform.FindChild("Demand/spr_demand").gameObject.SetActive(true);
                        friendItem.transform.FindChild("Demand").GetComponent<UIImageButton>().isEnabled = true;
                    }
                    else
                    {
                        friendItem.transform.FindChild("Demand/spr_demand").gameObject.SetActive(false);
                        friendItem.transform.FindChild("Demand").GetComponent<UIImageButton>().isEnabled = false;
                    }

                    friendItem.transform.FindChild("Demand").GetComponent<UIImageButton>().UpdateImage();
                }

                // 头像
                UIAtlas atlas = null;
                GlobalRef.s_gr.GetBigAtlas( heroConf.iconName , EItemType.HERO , out atlas );
                if (null != atlas)
                {
                    friendItem.transform.FindChild("spr_cardIcon").GetComponent<UISprite>().atlas = atlas;
                }

                friendItem.transform.FindChild("spr_cardIcon").GetComponent<UISprite>().spriteName = heroConf.iconName.ToString();
                friendItem.transform.FindChild("lbl_roleLv").GetComponent<UILabel>().text = GlobalRef.s_ri.m_friendInfoList[i].cardLevel.ToString();
                friendItem.transform.FindChild("lbl_roleName").GetComponent<UILabel>().text = GlobalRef.s_ri.m_friendInfoList[i].roleName;

                // Example: 100000 s gives 100000/86400 = 1, plus 1, so "2天内"; 1000000 s gives
                // 1000000/604800 = 1, plus 1, so "2周内"; 2592000 s or more stays "1个月前"; 0 gives
                // "1小时内".
                string timeStr = "1个月前";
                if (GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime > 0)
                {
                    if (GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime < m_oneWeekSecondNum)
                    {
                        uint onLineTime = GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime / m_oneDaySecondNum;
                        ++onLineTime;
                        timeStr = onLineTime.ToString() + "天内";
                    }
                    else if (GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime >= m_oneWeekSecondNum && GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime < m_oneMonthSecondNum)
                    {
                        uint onLineTime = GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime / m_oneWeekSecondNum;
                        ++onLineTime;
                        timeStr = onLineTime.ToString() + "周内";
                    }
                    else if (GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime >= m_oneMonthSecondNum)
                    {
                        timeStr = "1个月前";
                    }
                }
                else if (GlobalRef.s_ri.m_friendInfoList[i].roleOnlineTime == 0)
                {
                    timeStr = "1小时内";
                }

                friendItem.transform.FindChild("lbl_lastTime").GetComponent<UILabel>().text = timeStr;
                // The row is parented under the grid; its scale and z are then reset so the
                // parent's transform does not distort it.
                friendItem.transform.parent = m_myFriendItemFather;
                friendItem.transform.localScale = new Vector3(1, 1, 1);
                friendItem.transform.localPosition = new Vector3(friendItem.transform.localPosition.x, friendItem.transform.localPosition.y, 0);

                // Any UIPanel on the prefab root is removed, so the row is drawn by the list panel
                // rather than its own panel.
                UIPanel itemPanel = friendItem.GetComponent<UIPanel>();
                if (itemPanel != null)
                {
                    Destroy(itemPanel);
                }
                friendItem.SetActive(true);
                m_allFriend.Add(friendItem);
            }
        }

        // Arrows and panel offsets are handled only when rows exist or the view is past the first
        // page.
        if (m_allFriend.Count > 0 || m_currentMaxIndex != 0)
        {
            //添加向下滚动
            if (count > m_currentMaxIndex + m_maxListNum)
            {
                // The down arrow is added only when more friends remain: with 25 friends, index 10
                // passes (25 > 20) but index 20 does not (25 > 30 is false).
                m_loadMorePref = Resources.Load("prefabs/ItemHorizontal") as GameObject;
                GameObject loadMore = Instantiate(m_loadMorePref, Vector3.zero, Quaternion.identity) as GameObject;
                // The name "-2" is what OnMyFriendLoadMore parses to page forward.
                loadMore.name = (-2).ToString() + string.Empty;

                loadMore.GetComponent<UIButtonMessage>().target = gameObject;
                loadMore.GetComponent<UIButtonMessage>().functionName = "OnMyFriendLoadMore";
                loadMore.transform.parent = m_myFriendItemFather;
                loadMore.transform.localScale = new Vector3(1, 1, 1);
                UIPanel loadPanel = loadMore.GetComponent<UIPanel>();
                if (loadPanel != null)
                {
                    Destroy(loadPanel);
                }
                loadMore.SetActive(true);
                loadMore.transform.localPosition = new Vector3(loadMore.transform.localPosition.x, loadMore.transform.localPosition.y, 0);
                m_allFriend.Add(loadMore);
            }
            //添加向上滚动
            if (m_currentMaxIndex != 0)
            {
                // The up arrow is named "-1" to page back. It is inserted at index 0 so the layout
                // below gives it the first cell, and its spr_value child is turned 180 degrees to
                // point the other way.
                m_loadMorePref = Resources.Load("prefabs/ItemHorizontal") as GameObject;
                GameObject loadMore = Instantiate(m_loadMorePref, Vector3.zero, Quaternion.identity) as GameObject;
                loadMore.name = (-1).ToString() + string.Empty;

                loadMore.GetComponent<UIButtonMessage>().target = gameObject;
                loadMore.GetComponent<UIButtonMessage>().functionName = "OnMyFriendLoadMore";
                loadMore.transform.parent = m_myFriendItemFather;
                loadMore.transform.localScale = new Vector3(1, 1, 1);
                UIPanel loadPanel = loadMore.GetComponent<UIPanel>();
                if (loadPanel != null)
                {
                    Destroy(loadPanel);
                }
                loadMore.SetActive(true);
                Transform up = loadMore.transform.FindChild("spr_value");
                up.localEulerAngles = new Vector3(0, 0, 180);
                loadMore.transform.localPosition = new Vector3(loadMore.transform.localPosition.x, loadMore.transform.localPosition.y, 0);
                m_allFriend.Insert(0, loadMore);

                // Shifts the panel left by one cellWidth and widens the clip x by the same amount
                // to account for the extra leading cell. The SpringPanel target is moved as well,
                // so an active spring settles on the new position.
                m_panel.transform.localPosition = new Vector3(m_panelPosx - m_gridFriendInfo.cellWidth, m_panel.transform.localPosition.y, 0);
                m_panel.clipRange = new Vector4(m_panelWide + m_gridFriendInfo.cellWidth, m_panel.clipRange.y, m_panel.clipRange.z, m_panel.clipRange.w);
                SpringPanel springPanel = m_panel.GetComponent<SpringPanel>();
                if (null != springPanel)
                {
                    springPanel.target = new Vector3(m_panelPosx - m_gridFriendInfo.cellWidth, springPanel.target.y, springPanel.target.z);
                }
            }
            else
            {
                // Without an up arrow, the panel and clip go back to the baseline captured in
                // Init.
                m_panel.transform.localPosition = new Vector3(m_panelPosx, m_panel.transform.localPosition.y, 0);
                m_panel.clipRange = new Vector4(m_panelWide, m_panel.clipRange.y, m_panel.clipRange.z, m_panel.clipRange.w);
                SpringPanel springPanel = m_panel.GetComponent<SpringPanel>();
                if (null != springPanel)
                {
                    springPanel.target = new Vector3(m_panelPosx, springPanel.target.y, springPanel.target.z);
                }
            }
        }

        // Lays the items out by hand in the same way as UIGrid, keeping each z. In Horizontal
        // arrangement with maxPerLine 4, items 0 to 3 sit at x = 0, cellWidth, 2·cellWidth and
        // 3·cellWidth, and item 4 wraps to (0, -cellHeight). A maxPerLine of 0 never wraps.
        int x = 0;
        int y = 0;

        for (int i = 0, imax = m_allFriend.Count; i < imax; ++i)
        {
            Transform t = m_allFriend[i].transform;
            // Inactive items take no cell when the grid's hideInactive is set.
            if (!NGUITools.GetActive(t.gameObject) && m_gridFriendInfo.hideInactive) continue;

            float depth = t.localPosition.z;
            t.localPosition = (m_gridFriendInfo.arrangement == UIGrid.Arrangement.Horizontal) ? new Vector3(m_gridFriendInfo.cellWidth * x, -m_gridFriendInfo.cellHeight * y, depth) : new Vector3(m_gridFriendInfo.cellWidth * y, -m_gridFriendInfo.cellHeight * x, depth);

            if (++x >= m_gridFriendInfo.maxPerLine && m_gridFriendInfo.maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }

    }

    private void OnMyFriendDeleteClick()
    {
        // Switches to delete mode by toggling the existing rows in place, without rebuilding.
        m_sureBut.SetActive(true);
        m_deleteBut.SetActive(false);
        m_currentType = 1;
        RefMyFriendState();
    }

    private void OnMyFriendSureClick()
    {
        m_sureBut.SetActive(false);
        m_deleteBut.SetActive(true);
        m_currentType = 0;
        RefMyFriendState();
    }

    /// <summary>
    /// Applies m_currentType to every non-null item in m_allFriend, showing either the Delete
    /// button or the time and level labels.
    /// </summary>
    private void RefMyFriendState()
    {
        if (m_currentSurface != null)
        {
            for (int i = 0; i < m_allFriend.Count; i++)
            {
                if (m_allFriend[i] != null)
                {
                    if (0 == m_currentType)
                    {
                        m_allFriend[i].transform.FindChild("Delete").gameObject.SetActive(false);
                        m_allFriend[i].transform.FindChild("lbl_lastTime").gameObject.SetActive(true);
                        m_allFriend[i].transform.FindChild("lbl_lastTimeDs").gameObject.SetActive(true);
                        m_allFriend[i].transform.FindChild("lbl_roleLv").gameObject.SetActive(true);
                        m_allFriend[i].transform.FindChild("lbl_roleLvDs").gameObject.SetActive(true);
                    }
                    else
                    {
                        m_allFriend[i].transform.FindChild("Delete").gameObject.SetActive(true);
                        m_allFriend[i].transform.FindChild("lbl_lastTime").gameObject.SetActive(false);
                        m_allFriend[i].transform.FindChild("lbl_lastTimeDs").gameObject.SetActive(false);
                        m_allFriend[i].transform.FindChild("lbl_roleLv").gameObject.SetActive(false);
                        m_allFriend[i].transform.FindChild("lbl_roleLvDs").gameObject.SetActive(false);
                    }

                }
            }
        }
    }

    private void OnMyFriendLoadMore(GameObject obj_)
    {
        int num = 0;
        // Only the arrow names -1 and -2 match. -1 steps back one page, clamped so the index never
        // drops below 0 (10 becomes 0, while 5 stays 5). -2 steps forward one page. Both rebuild
        // the list.
        if (int.TryParse(obj_.name, out num))
        {
            if (-1 == num)
            {
                //上
                if (m_currentMaxIndex >= m_maxListNum)
                {
                    m_currentMaxIndex = m_currentMaxIndex - m_maxListNum;
                }
                ReFreshMyFriendItem();
                
            }
            else if (-2 == num)
            {
                //下
                m_currentMaxIndex = m_currentMaxIndex + m_maxListNum;
                ReFreshMyFriendItem();
            }
        }
    }

    public GameObject GetSearchFace()
    {
        if (null != m_searchFace)
        {
            return m_searchFace;
        }
        return null;
    }
}

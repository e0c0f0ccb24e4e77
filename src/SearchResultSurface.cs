/*
 * Shows the one player found by a friend search as an item in an NGUI grid and lets the user send
 * a friend request, go back, or go home. Init caches the tip sprite and the grid parent under
 * m_currentSurface and then builds the item. Update rebuilds it each time
 * ParseFriend.s_searchFriendRetType is 1 while the view is active. All shown data comes from the
 * static FriendMainSurface.s_searchFriendInfo, which the back button zeroes. The item's name
 * carries the role id, which the invite click parses back into the add-friend request.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class SearchResultSurface : MonoBehaviour {
    FriendMainSurface m_friendMainSurfaceCS;    //朋友界面脚本

    public GameObject m_currentSurface;     //当前界面
    public GameObject m_inviteSurface;      //邀请好友界面
    public GameObject m_myFriendSurface;      //我的好友界面

    public GameObject m_searchResultItemPref;       //搜索到的朋友的item预设

    Transform m_searchResultItemFather;     //所有搜索到的朋友结果的父物体
    UIGrid m_gridSearchResultInfo;          //表格信息

    /// <summary>
    /// Holds at most one item, because RefSearchResultItem empties it before adding at most one.
    /// </summary>
    public List<GameObject> m_allSearchResult = new List<GameObject>();     //装载所有搜索到的朋友信息的list

    GameObject msgObj;              //搜索成功提示“好友申请已发送”

	void Start () {

	}

    /// <summary>
    /// Does nothing when m_currentSurface is unassigned. msgObj is looked up without a null check,
    /// so the spr_tips child must exist; HideMessage also depends on it being set here.
    /// </summary>
    public void Init() {
        if (m_currentSurface != null) {
            msgObj = m_currentSurface.transform.FindChild("spr_tips").gameObject;
            msgObj.SetActive(false);
            m_searchResultItemFather = m_currentSurface.transform.FindChild("obj_searchResult/obj_gridePanel/obj_grid");

            // If the grid parent is missing, m_gridSearchResultInfo stays null, yet
            // RefSearchResultItem still sets repositionNow on it whenever it builds an item.
            if (m_searchResultItemFather != null) {
                m_gridSearchResultInfo = m_searchResultItemFather.GetComponent<UIGrid>();
            }

            RefSearchResultItem();
        }

    }

    void Update() {
        // The search reply sets this flag to 1; while the result view is open it is cleared here
        // before the rebuild so one reply triggers exactly one refresh. Otherwise the search
        // screen takes it and opens this view.
        if (ParseFriend.s_searchFriendRetType == 1 && m_currentSurface != null && m_currentSurface.activeInHierarchy) {
            ParseFriend.s_searchFriendRetType = 0;

            RefSearchResultItem();
        }
    }

    //***************************************************************按钮方法
    //搜索结果界面返回按钮
    void OnSearchResultBackClick() {
        // With roleId back at 0, the next RefSearchResultItem builds no item.
        FriendMainSurface.s_searchFriendInfo.roleId = 0;
        FriendMainSurface.s_searchFriendInfo.roleName = string.Empty;
        FriendMainSurface.s_searchFriendInfo.roleOnlineTime = 0;
        FriendMainSurface.s_searchFriendInfo.cardId = 0;
        FriendMainSurface.s_searchFriendInfo.cardLevel = 0;

        // The static m_invitePress flag picks the screen to return to, either the friend list or
        // the invite screen, and is cleared on both paths. Both screen components are fetched from
        // this same GameObject.
        if (MyFriendSurface.m_invitePress) {
            MyFriendSurface.m_invitePress = false;
            m_myFriendSurface.SetActive(true);
            m_currentSurface.SetActive(false);

            MyFriendSurface myfrisCS = gameObject.GetComponent<MyFriendSurface>();
            myfrisCS.Init();
        }
        else {
            MyFriendSurface.m_invitePress = false;
            m_inviteSurface.SetActive(true);
            m_currentSurface.SetActive(false);

            InviteFriend invifrisCS = gameObject.GetComponent<InviteFriend>();
        }
    }

    //点击搜索结果面板的加好友按钮
    void OnInviteBackClick(GameObject obj_) {
        // The button's parent is the item named with the role id, so ulong.Parse throws if that
        // name is not numeric.
        ulong frisId = ulong.Parse(obj_.transform.parent.name);

        ByteBuffer bufferAddFriend = new ByteBuffer();
        bufferAddFriend.FormatCmd_ReqAddFriend(frisId);
        GlobalRef.s_ml.Send(bufferAddFriend.ToBytes(), false);

        // Turning off the collider stops repeat requests from this item until the list is rebuilt.
        obj_.transform.GetComponent<BoxCollider>().enabled = false;
        StartCoroutine(HideMessage());
    }

    //提示消息
    IEnumerator HideMessage() {
        // Shows the "request sent" tip for two seconds; each click starts its own coroutine.
        msgObj.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        msgObj.SetActive(false);
    }

    //刷新搜索到朋友信息
    public void RefSearchResultItem() {

        if (m_currentSurface == null) {
            return;
        }

        // DestroyImmediate removes the old items in this frame, so the grid does not still count
        // them when it repositions around the new one.
        for (int i = 0; i < m_allSearchResult.Count; i++) {
            Object.DestroyImmediate(m_allSearchResult[i].gameObject);
        }
        m_allSearchResult.Clear();

        // A roleId of 0 means there is no result. An item is built only when a hero config exists
        // for the card id.
        if (FriendMainSurface.s_searchFriendInfo.roleId != 0) {

            ushort cardId = FriendMainSurface.s_searchFriendInfo.cardId;
            HeroConf roleHeroConf = new HeroConf();

            if (HeroConfigManager.Instance().getHeroConfById(cardId, out roleHeroConf)) {
                GameObject goSearchResult = Instantiate(m_searchResultItemPref, Vector3.zero, Quaternion.identity) as GameObject;
                // OnInviteBackClick reads this name to recover the id it sends.
                goSearchResult.name = FriendMainSurface.s_searchFriendInfo.roleId.ToString();

                // Routes the invite button's message to this component.
                goSearchResult.transform.FindChild("Button_clickInvite").GetComponent<UIButtonMessage>().target = this.gameObject;

                UIAtlas atalRef = null;
                // If no atlas is returned, the sprite keeps the prefab's atlas but still gets the
                // new sprite name.
                GlobalRef.s_gr.GetBigAtlas(roleHeroConf.iconName, EItemType.HERO, out atalRef);

                if (atalRef != null) {
                    goSearchResult.transform.FindChild("spr_cardIcon").GetComponent<UISprite>().atlas = atalRef;
                }
                goSearchResult.transform.FindChild("spr_cardIcon").GetComponent<UISprite>().spriteName = roleHeroConf.iconName.ToString();

                goSearchResult.transform.FindChild("lbl_roleLv").GetComponent<UILabel>().text = FriendMainSurface.s_searchFriendInfo.cardLevel.ToString();
                goSearchResult.transform.FindChild("lbl_roleName").GetComponent<UILabel>().text = FriendMainSurface.s_searchFriendInfo.roleName;

                string olTime = "1月前";

                // Elapsed seconds are bucketed as hours under one day, days under seven, weeks
                // under four weeks, and otherwise one month, each counted up to the next whole
                // unit; for example 90000 seconds gives 2 days and 3000 seconds gives 1 hour.
                if (FriendMainSurface.s_searchFriendInfo.roleOnlineTime > 0 && FriendMainSurface.s_searchFriendInfo.roleOnlineTime < 24 * 3600) {
                    olTime = ((FriendMainSurface.s_searchFriendInfo.roleOnlineTime / 3600) + 1).ToString() + "小时内";
                }
                else if (FriendMainSurface.s_searchFriendInfo.roleOnlineTime >= 24 * 3600 &&
                        FriendMainSurface.s_searchFriendInfo.roleOnlineTime < 24 * 3600 * 7) {
                    uint dayTime = FriendMainSurface.s_searchFriendInfo.roleOnlineTime / (24 * 3600) + 1;
                    olTime = (dayTime.ToString() + "天内");
                }
                else if (FriendMainSurface.s_searchFriendInfo.roleOnlineTime >= 24 * 3600 * 7 &&
                        FriendMainSurface.s_searchFriendInfo.roleOnlineTime < 24 * 3600 * 7 * 4) {
                    // For example, 700000 seconds / 604800 gives 1, plus 1 makes "2周内".
                    uint wTime = FriendMainSurface.s_searchFriendInfo.roleOnlineTime / (24 * 3600 * 7) + 1;
                    olTime = (wTime.ToString() + "周内");
                }
                else if (FriendMainSurface.s_searchFriendInfo.roleOnlineTime >= 24 * 3600 * 7 * 4) {
                    olTime = "1月前";
                }
                else if (FriendMainSurface.s_searchFriendInfo.roleOnlineTime == 0) {
                    olTime = "1小时内";
                }

                goSearchResult.transform.FindChild("lbl_lastTime").GetComponent<UILabel>().text = olTime;

                // The item is re-parented under the grid with unit scale and z set to 0, so it
                // lines up with the other grid children.
                goSearchResult.transform.parent = m_searchResultItemFather;
                goSearchResult.transform.localScale = Vector3.one;
                goSearchResult.transform.localPosition = new Vector3(goSearchResult.transform.localPosition.x, goSearchResult.transform.localPosition.y, 0);

                // A UIPanel on the prefab root is removed, so the item is drawn by the panel above
                // the grid.
                UIPanel search_friend_panel = goSearchResult.GetComponent<UIPanel>();

                if (search_friend_panel != null) {
                    Destroy(search_friend_panel);
                }

                goSearchResult.gameObject.SetActive(true);
                // Tells the grid to lay out its children again on its next update.
                m_gridSearchResultInfo.repositionNow = true;
                m_allSearchResult.Add(goSearchResult);
            }
        }

    }

    //主页面
    void OnSearchResultHomeClick() {
        // Shows the loading-wait overlay before the Main scene loads.
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }

}

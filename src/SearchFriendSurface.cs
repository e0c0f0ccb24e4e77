/*
 * Drives the friend search screen. Init looks up the ID labels, tip sprites and input under
 * m_currentSurface. OnStartSearchClick checks the typed ID locally before sending a search
 * request. The reply arrives through ParseFriend.s_searchFriendRetType, which Update polls and
 * clears: 1 switches to the result screen, and 2 shows a two-second tip. It expects
 * MyFriendSurface, InviteFriend and SearchResultSurface components on the same GameObject.
 */
using UnityEngine;
using System.Collections;

public class SearchFriendSurface : MonoBehaviour
{
    #region private member
    private FriendMainSurface   m_friendMainSurfaceCS;
    private MyFriendSurface     m_friendFaceCS;
    private InviteFriend        m_inviteFriendCS;
    private MyFriendSurface     m_myFriendSurfaceCS;
    #endregion

    void Start()
    {
    }

    #region public member
    public GameObject m_searchResultSurface;
    public GameObject m_currentSurface;

    private Transform m_myId;
    private Transform m_friendiD;

    private GameObject msgObj;
    private GameObject msgObjIsYourFriend;
    #endregion

    public void Init()
    {
        // Update uses these components, so Init needs to run before a search reply is polled.
        m_myFriendSurfaceCS = gameObject.GetComponent<MyFriendSurface>();
        m_inviteFriendCS = gameObject.GetComponent<InviteFriend>();
        // When opened from the friends list, the back button is rewired to OnCloseSearchFriend,
        // which only closes this screen.
        if (!MyFriendSurface.m_invitePress)
        {
            if (null != m_currentSurface)
            {
                m_myId = m_currentSurface.transform.FindChild("lbl_myId");
                m_friendiD = m_currentSurface.transform.FindChild("friendId");
                msgObj = m_currentSurface.transform.FindChild("spr_Tips").gameObject;
                msgObjIsYourFriend = m_currentSurface.transform.FindChild("spr_TipIsYourFriend").gameObject;
                msgObjIsYourFriend.SetActive(false);
                msgObj.SetActive(false);
                RefMyId();
            }
        }
        else
        {
            if (null != m_currentSurface)
            {
                m_myId = m_currentSurface.transform.FindChild("lbl_myId");
                m_friendiD = m_currentSurface.transform.FindChild("friendId");
                msgObj = m_currentSurface.transform.FindChild("spr_Tips").gameObject;
                msgObjIsYourFriend = m_currentSurface.transform.FindChild("spr_TipIsYourFriend").gameObject;
                m_currentSurface.transform.FindChild("btn_back").GetComponent<UIButtonMessage>().functionName = "OnCloseSearchFriend";
                msgObjIsYourFriend.SetActive(false);
                msgObj.SetActive(false);
                RefMyId();
            }
        }

    }

    void Update()
    {
        // The flag is cleared before the surface check, so if InviteFriend has no surface the
        // result is consumed without switching screens.
        if (1 == ParseFriend.s_searchFriendRetType)
        {
            ParseFriend.s_searchFriendRetType = 0;
            if (null != m_inviteFriendCS.m_currentSurface)
            {
                m_inviteFriendCS.m_currentSurface.SetActive(false);
                m_myFriendSurfaceCS.m_currentSurface.SetActive(false);
                m_currentSurface.SetActive(false);
                m_searchResultSurface.SetActive(true);
                SearchResultSurface searchResultCS = gameObject.GetComponent<SearchResultSurface>();
                searchResultCS.Init();
            }
        }

        if (2 == ParseFriend.s_searchFriendRetType)
        {
            ParseFriend.s_searchFriendRetType = 0;
            StartCoroutine(SearchTipsMessage());
        }
    }

    /// <summary>
    /// Shows the tip for two seconds; if msgObj is null the coroutine ends at once.
    /// </summary>
    IEnumerator SearchTipsMessage()
    {
        if (null != msgObj)
        {
            msgObj.SetActive(true);
            yield return new WaitForSeconds(2);
            msgObj.SetActive(false);
        }
    }

    IEnumerator PlayerIsYourFriend()
    {
        if (null != msgObjIsYourFriend)
        {
            msgObjIsYourFriend.SetActive(true);
            yield return new WaitForSeconds(2);
            msgObjIsYourFriend.SetActive(false);
        }
    }

    #region 刷新数据
    void RefMyId()
    {
        if (null != m_myId)
        {
            // Shows the player's own character id.
            m_myId.GetComponent<UILabel>().text = GlobalRef.s_ri.m_myBase.charid.ToString();
        }
    }
    #endregion

    private void OnSearchFriendBackClick()
    {
        
        InviteFriend inviteCs = gameObject.GetComponent<InviteFriend>();
        m_currentSurface.SetActive(false);
        UIInput input = m_friendiD.GetComponent<UIInput>();
        // Puts the input text back to its prompt before returning to the invite screen.
        input.text = "请输入需要搜索的ID";
        inviteCs.m_currentSurface.SetActive(true);
    }

    private void OnCloseSearchFriend()
    {
        // Used when the search was opened from the friend list: it closes only this screen, resets
        // the input and clears the flag.
        m_currentSurface.SetActive(false);
        UIInput input = m_friendiD.GetComponent<UIInput>();
        input.text = "请输入需要搜索的ID";
        MyFriendSurface.m_invitePress = false;
    }

    private void OnStartSearchClick()
    {
        UIInput input = m_friendiD.GetComponent<UIInput>();
        if (null != input)
        {
            ulong playerId = 0;
            // If the text does not parse, playerId stays 0. The checks run in order: the player's
            // own id returns silently, an id already in the friend list shows the "is your friend"
            // tip, and 0 shows the search tip.
            ulong.TryParse(input.text, out playerId);
            if (playerId == GlobalRef.s_ri.m_myBase.charid)
            {
                return;
            }
            for (int i = 0; i < GlobalRef.s_ri.m_friendInfoList.Count; ++i)
            {
                if (playerId == GlobalRef.s_ri.m_friendInfoList[i].roleId)
                {
                    StartCoroutine("PlayerIsYourFriend");
                    return;
                }
            }
            if (playerId == 0)
            {
                StartCoroutine(SearchTipsMessage());
                Debug.Log("Please Input Right role ID");
            }
            else
            {
                ByteBuffer bytebuf = new ByteBuffer();

                // Any other non-zero id goes to the server; the reply later sets
                // s_searchFriendRetType, which Update picks up.
                bytebuf.FormatCmd_ReqSearchFriend(playerId);

                GlobalRef.s_ml.Send(bytebuf.ToBytes(), true);
            }
        }
    }

    private void OnSearchFriendHomeClick()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        GlobalRef.LoadSceneLevel("Main");
    }
}

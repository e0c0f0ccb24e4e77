using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script of the InviteFriend scene: its root panel, shown again when a sub-surface closes, and the
/// invite list that ParseFriend merges into. The scene opens on the friend list.
/// </summary>
public class InviteFriend : MonoBehaviour
{
    public static List<FriendInfo> s_inviteFriendInfo = new List<FriendInfo>();
    public GameObject m_currentSurface;

    void Start()
    {
        GetComponent<MyFriendSurface>().Init();
    }
}

using UnityEngine;

/// <summary>
/// Friend-scene script; holds the last player found by a search (ParseFriend fills it).
/// </summary>
public class FriendMainSurface : MonoBehaviour
{
    public static FriendInfo s_searchFriendInfo;
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Decodes king-channel (tower) messages: looked-up and all-floor king lists, the king ranking and
/// king-fight results, published in flags the screens poll.
/// </summary>
public class ParseKing
{
    public static List<KingInfo> QueryKingList = new List<KingInfo>();
    public static List<KingInfo> QueryAllKingList = new List<KingInfo>();
    public static bool m_haveBeenAnalysis = false;
    public static bool s_KingResultUpDate = false;
    public static bool s_isKingSelf = false;
    public static bool s_queryKingInfoUpdate = false;
    public static bool s_rankListUpdate = false;

    public static bool Parse(byte[] cmd_)
    {
        Debug.Log("Get unknown king param: " + cmd_[0]);
        return true;
    }
}

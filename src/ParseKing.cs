using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Decodes king-channel (tower) messages: looked-up and all-floor king lists, the king ranking and
/// king-fight results, published in flags the screens poll.
/// </summary>
public class ParseKing
{
    // Sub-types (byte 0): a reply takes the sub-type of the request it answers, a push the next
    // free value. A king is {str name, u16 level, u32 score, u16 heroId}.
    // QUERY_KING (QueryKingReq 0x01): u16 n, n kings, the tower levels of the player looked up.
    public const byte QUERY_KING = 1;
    // CHALLENGE_KING (ChallengeKingStartReq 0x02): as ParseInstance's challenge start.
    public const byte CHALLENGE_KING = 2;
    // KING_RESULT (ReqChallengeKingResult 0x03): u8 1 when the player is now that level's king.
    public const byte KING_RESULT = 3;
    // ALL_KING (QueryAllKingLevelReq 0x04): u16 n, n kings, the king of each level in order.
    public const byte ALL_KING = 4;
    // KING_RANK (pushed): u16 n, n x {u64 charId, str name, u16 heroId, u16 levelCount, u32 rank}.
    public const byte KING_RANK = 5;

    public static List<KingInfo> QueryKingList = new List<KingInfo>();
    public static List<KingInfo> QueryAllKingList = new List<KingInfo>();
    public static bool m_haveBeenAnalysis = false;
    public static bool s_KingResultUpDate = false;
    public static bool s_isKingSelf = false;
    public static bool s_queryKingInfoUpdate = false;
    public static bool s_rankListUpdate = false;

    public static bool Parse(byte[] cmd_)
    {
        byte type = cmd_[0];
        int index = MsgStruct.MSGHEAD_LEN;

        switch (type)
        {
            case QUERY_KING:
                ReadKings(cmd_, index, QueryKingList);
                s_queryKingInfoUpdate = true;
                break;
            case CHALLENGE_KING:
                ParseInstance.StartChallenge(cmd_);
                return true;
            case KING_RESULT:
                s_isKingSelf = cmd_[index] == 1;
                s_KingResultUpDate = true;
                break;
            case ALL_KING:
                ReadKings(cmd_, index, QueryAllKingList);
                m_haveBeenAnalysis = true;
                break;
            case KING_RANK:
                {
                    GlobalRef.s_ri.m_kingInfoList.Clear();
                    ushort count = System.BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    for (ushort i = 0; i < count; i++)
                    {
                        KingRankInfo info = new KingRankInfo();
                        info.charId = System.BitConverter.ToUInt64(cmd_, index);
                        index += 8;
                        ushort nameLen = System.BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        info.name = nameLen > 0 ? System.Text.Encoding.UTF8.GetString(cmd_, index, nameLen) : string.Empty;
                        index += nameLen;
                        info.heroId = System.BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        info.levelCount = System.BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        info.rank = System.BitConverter.ToUInt32(cmd_, index);
                        index += 4;
                        GlobalRef.s_ri.m_kingInfoList.Add(info);
                    }
                    s_rankListUpdate = true;
                    return true;
                }
            default:
                Debug.Log("Get unknown king param: " + type);
                return true;
        }
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
        GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
        return true;
    }

    private static void ReadKings(byte[] cmd_, int index_, List<KingInfo> kings_)
    {
        kings_.Clear();
        ushort count = System.BitConverter.ToUInt16(cmd_, index_);
        index_ += 2;
        for (ushort i = 0; i < count; i++)
        {
            KingInfo king = new KingInfo();
            ushort nameLen = System.BitConverter.ToUInt16(cmd_, index_);
            index_ += 2;
            king.name = nameLen > 0 ? System.Text.Encoding.UTF8.GetString(cmd_, index_, nameLen) : string.Empty;
            index_ += nameLen;
            king.level = System.BitConverter.ToUInt16(cmd_, index_);
            index_ += 2;
            king.score = System.BitConverter.ToUInt32(cmd_, index_);
            index_ += 4;
            king.heroId = System.BitConverter.ToUInt16(cmd_, index_);
            index_ += 2;
            kings_.Add(king);
        }
    }
}

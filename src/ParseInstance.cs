using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Decodes instance-channel messages: per-stage best scores and pass flags, index = stage - 1,
/// and the replies that start a challenge.
/// </summary>
public class ParseInstance
{
    // Sub-types (byte 0): a reply takes the sub-type of the request it answers.
    // INSTANCE_INFO (pushed at login, and the reply to ReqInstance 0x01): for the general, the
    //   difficult and the purgatory stages in turn u16 n, n x {u32 score, u8 pass}; then u16 n,
    //   n x {u16 propsId, u16 propsNum}, the fight props held.
    public const byte INSTANCE_INFO = 1;
    // CHALLENGE_INSTANCE (ReqChallengeInstance 0x02) and ENDLESS_CHALLENGE (ReqEndlessChallenge
    //   0x08): u8 result, 0 = the fight starts; otherwise u16 the tips id of the refusal.
    public const byte CHALLENGE_INSTANCE = 2;
    public const byte ENDLESS_CHALLENGE = 8;
    // CHALLENGE_RESULT (ReqChallengeResult 0x03): u8 result (0 = recorded), u8 won, u8 three
    //   stars, u32 the fight's score, u32 the stage's best score, u16 extra gold, u32 gold, u64 the
    //   player's new total score.
    // ENDLESS_RESULT (ReqEndlessChallengeResult 0x09): u8 result, u32 the run's score, u64 the new
    //   total score.
    // Either then shows Surpass when the new total passes a friend who was ahead, else Instance.
    public const byte CHALLENGE_RESULT = 3;
    public const byte ENDLESS_RESULT = 9;

    public static List<uint> s_generalScore = new List<uint>();
    public static List<uint> s_difficultScore = new List<uint>();
    public static List<uint> s_purgatoryScore = new List<uint>();
    public static List<byte> s_passGeneral = new List<byte>();
    public static List<byte> s_passDifficult = new List<byte>();
    public static List<byte> s_passPurgatory = new List<byte>();

    public static bool Parse(byte[] cmd_)
    {
        byte type = cmd_[0];

        switch (type)
        {
            case INSTANCE_INFO:
                {
                    int index = MsgStruct.MSGHEAD_LEN;
                    GlobalRef.s_ri.m_lastGeneralId = ReadStages(cmd_, ref index, s_generalScore, s_passGeneral);
                    GlobalRef.s_ri.m_lastDifficultId = ReadStages(cmd_, ref index, s_difficultScore, s_passDifficult);
                    GlobalRef.s_ri.m_lastPurgatoryId = ReadStages(cmd_, ref index, s_purgatoryScore, s_passPurgatory);

                    GlobalRef.s_ri.m_fightPropList.Clear();
                    ushort propCount = System.BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    for (ushort i = 0; i < propCount; i++)
                    {
                        PropsInfo prop = new PropsInfo();
                        prop.propsId = System.BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        prop.propsNum = System.BitConverter.ToUInt16(cmd_, index);
                        index += 2;
                        GlobalRef.s_ri.m_fightPropList.Add(prop);
                    }

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case CHALLENGE_INSTANCE:
            case ENDLESS_CHALLENGE:
                StartChallenge(cmd_);
                break;
            case CHALLENGE_RESULT:
                {
                    int index = MsgStruct.MSGHEAD_LEN;
                    RoleInfo ri = GlobalRef.s_ri;
                    ri.m_instanceResult.ret = cmd_[index++];
                    ri.m_fightWinOrFailed = cmd_[index++];
                    ri.m_passThreeStar = cmd_[index++] != 0;
                    ri.m_currScore = System.BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                    uint best = System.BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                    ri.m_instanceResult.extraGold = System.BitConverter.ToUInt16(cmd_, index);
                    index += 2;
                    ri.m_instanceResult.gold = System.BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                    // The stage's slot in its mode's lists, index = stage - 1.
                    ushort stage = ri.m_currClickInstanceId;
                    byte mode = ri.GetInstanceType(ref stage);
                    List<uint> scores = mode == 2 ? s_difficultScore : mode == 3 ? s_purgatoryScore : s_generalScore;
                    List<byte> passes = mode == 2 ? s_passDifficult : mode == 3 ? s_passPurgatory : s_passGeneral;
                    while (scores.Count < stage)
                    {
                        scores.Add(0);
                        passes.Add(0);
                    }
                    scores[stage - 1] = best;
                    if (ri.m_fightWinOrFailed != 0)
                    {
                        passes[stage - 1] = 1;
                        if (mode == 1 && stage > ri.m_lastGeneralId) ri.m_lastGeneralId = stage;
                        if (mode == 2 && stage > ri.m_lastDifficultId) ri.m_lastDifficultId = stage;
                        if (mode == 3 && stage > ri.m_lastPurgatoryId) ri.m_lastPurgatoryId = stage;
                    }
                    ShowResult(System.BitConverter.ToUInt64(cmd_, index));
                    break;
                }
            case ENDLESS_RESULT:
                {
                    int index = 5;
                    GlobalRef.s_ri.m_currScore = System.BitConverter.ToUInt32(cmd_, index);
                    index += 4;
                    ShowResult(System.BitConverter.ToUInt64(cmd_, index));
                    break;
                }
            default:
                Debug.Log("Get unknown instance param: " + type);
                break;
        }
        return true;
    }

    /// <summary>
    /// A challenge-start reply (a stage, an endless run or a king level): u8 result, 0 = the
    /// stamina deduction is shown and the Fight scene loads; otherwise u16 the tips id of the
    /// refusal, shown on the Instance screen.
    /// </summary>
    public static void StartChallenge(byte[] cmd_)
    {
        byte type = cmd_[0];
        int index = MsgStruct.MSGHEAD_LEN;
        byte ret = cmd_[index++];
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
        GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
        Instance instance = GlobalRef.s_ri.m_objInstance;
        if (ret == 0)
        {
            // The stamina deduction is shown, then the Fight scene loads.
            if (instance != null)
            {
                instance.DeductPowerAndStartFight();
            }
        }
        else
        {
            MainLogic.NetErrCode(type, ret);
            if (instance != null && instance.m_objErrorMsg != null)
            {
                instance.m_objErrorMsg.SetActive(true);
                instance.m_objErrorMsg.transform.FindChild("lbl_errorMsg").GetComponent<UILabel>().text = TipsConfigManager.Instance().GetTipsInfoById(System.BitConverter.ToUInt16(cmd_, index));
            }
        }
    }

    /// <summary>
    /// The player's new total score goes into the ranking; Surpass follows when it passes a friend
    /// who was ahead at the fight's start (RoleInfo.m_topMeList), else Instance.
    /// </summary>
    private static void ShowResult(ulong totalScore_)
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
        GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
        RoleInfo ri = GlobalRef.s_ri;
        ri.m_myBase.totleScore = totalScore_;
        for (int i = 0; i < ri.m_friendValueRankList.Count; i++)
        {
            if (ri.m_friendValueRankList[i].charId == ri.m_myBase.charid)
            {
                FriendRankInfo me = ri.m_friendValueRankList[i];
                me.Value = (uint)totalScore_;
                ri.m_friendValueRankList[i] = me;
            }
        }
        GlobalRef.LoadSceneLevel(ri.m_topMeList.Exists(friend => friend.Value < totalScore_) ? "Surpass" : "Instance");
    }

    /// <summary>
    /// Reads one mode's scores and pass flags; returns the last stage passed, 0 for none.
    /// </summary>
    private static ushort ReadStages(byte[] cmd_, ref int index_, List<uint> scores_, List<byte> passes_)
    {
        scores_.Clear();
        passes_.Clear();
        ushort lastPassed = 0;
        ushort count = System.BitConverter.ToUInt16(cmd_, index_);
        index_ += 2;
        for (ushort i = 0; i < count; i++)
        {
            scores_.Add(System.BitConverter.ToUInt32(cmd_, index_));
            index_ += 4;
            passes_.Add(cmd_[index_++]);
            if (passes_[i] != 0)
            {
                lastPassed = (ushort)(i + 1);
            }
        }
        return lastPassed;
    }
}

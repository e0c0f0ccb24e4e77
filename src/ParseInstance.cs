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
                    int index = 4;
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
                {
                    int index = 4;
                    byte ret = cmd_[index++];
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    Instance instance = GlobalRef.s_ri.m_objInstance;
                    if (ret == 0)
                    {
                        // The stamina deduction is shown, then the Fight scene loads.
                        if (instance != null)
                        {
                            instance.Test();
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
                    break;
                }
            default:
                Debug.Log("Get unknown instance param: " + type);
                break;
        }
        return true;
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

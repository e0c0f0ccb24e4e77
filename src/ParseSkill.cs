/*
 * Dispatches skill-related server replies on the command byte at cmd_[0] and reads payloads from
 * MsgStruct.MSGHEAD_LEN. Outcomes are written to this class's static fields, which other code can
 * poll, and to the shared GlobalRef.s_ri skill list and hero skill levels. Most result flags are
 * only ever set to true here; s_UnlockSkillResult and s_skillDevoursResult are also set false on a
 * failure status. InitSkillInfo, UpdateSkillInfo, ReqSkillHeroUpgate and AckSkillHeroUpgate are
 * accepted and ignored. Parse returns true in every case.
 */
using UnityEngine;
public class ParseSkill 
{
   /// <summary>
   /// The devour fields hold the last successful AckSkillDevour payload. Type and level start at 1
   /// until the first such reply.
   /// </summary>
   public static uint s_devourCurrentExp;
   public static bool s_bDevourResult;
   public static byte s_devourResultType = 1;
   public static ushort s_devourCurrentLv = 1;
   public static bool s_bSkillUpdate;
   public static bool s_bChangeSkill;
   public static bool s_sellSucess;

   public static bool s_UnlockSkillResult;
   public static bool s_AddLockSkillResult;
   public static bool s_skillDevoursResult;
   public static bool s_updateSkillInfo;
   public static bool s_skillLvGrowFailed;
    /// <summary>
    /// Uses the same framing as the other parsers: command byte at index 0, payload at MSGHEAD_LEN,
    /// and no length check. A short payload therefore throws before the case's cleanup runs.
    /// </summary>
    public static bool Parse(byte[]cmd_)
    {
        byte cmd = cmd_[0];
        switch (cmd)
        {
            case SkillPROTOCOL.InitSkillInfo:
                {
                    break;
                }
            case SkillPROTOCOL.UpdateSkillInfo:
                {
                    break;
                }
            case SkillPROTOCOL.UnlockLockSkill:
                {
                    ushort i = MsgStruct.MSGHEAD_LEN;
                    // The reply is only a status byte. A non-zero code clears s_UnlockSkillResult
                    // and is forwarded to MainLogic.NetErrCode.
                    byte erro = cmd_[i++];
                    if (erro == 0)
                    {
                        s_UnlockSkillResult = true;
                        
                    }
                    else
                    {
                        s_UnlockSkillResult = false;
                        MainLogic.NetErrCode(cmd, erro);
                    }

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }

            case SkillPROTOCOL.AddLockSkill:
                {
                    // The payload has no status byte. It holds three ushorts for hero id, skill id
                    // and level, six bytes in all. This case never touches the wait indicator or
                    // the timeout coroutine.
                    ushort j = MsgStruct.MSGHEAD_LEN;
                    ushort heroId = System.BitConverter.ToUInt16(cmd_, j);
                    j = (ushort)(j + 2);
                    ushort skillId = System.BitConverter.ToUInt16(cmd_, j);
                    j = (ushort)(j + 2);

                    ushort skillLevel = System.BitConverter.ToUInt16(cmd_, j);
                    j = (ushort)(j + 2);

                    SkillInfo skillInfo = new SkillInfo();
                    skillInfo.heroId = heroId;
                    skillInfo.level = skillLevel;
                    skillInfo.skillId = skillId;
                    // skillValue is computed locally from the skill id and level through
                    // GetSkillCurrentAttack, not read from the message.
                    skillInfo.skillValue = GlobalRef.s_ri.GetSkillCurrentAttack(skillId, skillLevel);
                    // Contains compares with SkillInfo's equality, so the new entry is added only
                    // when no equal entry is already listed.
                    if (!GlobalRef.s_ri.m_skillList.Contains(skillInfo))
                    {
                        GlobalRef.s_ri.m_skillList.Add(skillInfo);
                    }


                    HeroInfo hero = new HeroInfo();
                    // GetHeroInfoById reports through its return value whether the hero was found.
                    // An unknown hero id leaves the levels untouched, but s_AddLockSkillResult is
                    // still set.
                    if (GlobalRef.s_ri.GetHeroInfoById(heroId, ref hero))
                    {

                        // Every slot of the hero's generalSkills that matches skillId gets the new
                        // level. With generalSkills {12, 30, 12} and skillId 12, slots 0 and 2
                        // change.
                        for (int z = 0; z < hero.generalSkills.Length; z++)
                        {
                            if (hero.generalSkills[z] == skillId)
                            {
                                hero.generalSkillsLv[z] = skillLevel;
                            }
                        }
                    }   
                    s_AddLockSkillResult = true;
                    break;
                }
            case SkillPROTOCOL.CostSkillDevours:
                {
                    // A failure also raises s_skillLvGrowFailed, which this method never clears,
                    // alongside the error report.
                    ushort j = MsgStruct.MSGHEAD_LEN;
                    byte erro = cmd_[j++];
                    if (erro == 0)
                    {
                        s_skillDevoursResult = true;
                    }
                    else
                    {
                        s_skillDevoursResult = false;
                        s_skillLvGrowFailed = true;
                        MainLogic.NetErrCode(cmd, erro);
                    }

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            // Unlike AddLockSkill, the level here is a single byte, so the payload is 5 bytes. A
            // skill with no entry of this hero in m_skillList is dropped and s_updateSkillInfo
            // stays unset.
            case SkillPROTOCOL.UpdateLockSkill:
                {
                    ushort j = MsgStruct.MSGHEAD_LEN;
                    ushort heroId = System.BitConverter.ToUInt16(cmd_, j);
                    j = (ushort)(j + 2);
                    ushort skillId = System.BitConverter.ToUInt16(cmd_, j);
                    j = (ushort)(j + 2);

                    ushort skillLevel = cmd_[j];
                    j = (ushort)(j + 1);

                    SkillInfo skillInfo = new SkillInfo();
                    skillInfo.heroId = heroId;
                    skillInfo.level = skillLevel;
                    skillInfo.skillId = skillId;
                    skillInfo.skillValue = GlobalRef.s_ri.GetSkillCurrentAttack(skillId, skillLevel);

                    // Only this hero's entry of the skill is replaced.
                    for (int z = 0; z < GlobalRef.s_ri.m_skillList.Count; z++)
                    {
                        // The loop does not stop at the first match. Every entry with the same
                        // skill and hero is replaced and its hero levels updated.
                        if (GlobalRef.s_ri.m_skillList[z].skillId == skillInfo.skillId && GlobalRef.s_ri.m_skillList[z].heroId == skillInfo.heroId)
                        {
                            GlobalRef.s_ri.m_skillList[z] = skillInfo;
                            HeroInfo hero = new HeroInfo();
                            if (GlobalRef.s_ri.GetHeroInfoById(heroId, ref hero))
                            {

                                 for (int w = 0; w < hero.generalSkills.Length; w++)
                                 {
                                     if (hero.generalSkills[w] == skillId)
                                     {
                                            hero.generalSkillsLv[w] = skillLevel;
                                        }
                                    }
                                }   

                            // s_updateSkillInfo is raised once per matched entry, and only when
                            // some entry matched.
                            s_updateSkillInfo = true;
                        }
                        
                    }
                    break;
                }

            case SkillPROTOCOL.ReqSkillHeroUpgate:
                {

                    break;
                }
            case SkillPROTOCOL.AckSkillHeroUpgate:
                {
                    break;
                }
            case SkillPROTOCOL.AckSkillDevour:
                {
                    // The success payload after the status is a result type byte, a uint
                    // experience and a ushort level, seven bytes in all. On failure the previous
                    // devour fields and s_bDevourResult stay as they were.
                    ushort i = MsgStruct.MSGHEAD_LEN;
                    byte erro = cmd_[i++];
                    if (erro == 0)
                    {
                        s_bDevourResult = true;
                        s_devourResultType = cmd_[i++];
                        s_devourCurrentExp = System.BitConverter.ToUInt32(cmd_, i);
                        i += 4;
                        s_devourCurrentLv = System.BitConverter.ToUInt16(cmd_, i);
                        i += 2;
                    }
                    else
                    {
                        MainLogic.NetErrCode(cmd, erro);
                    }


                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case SkillPROTOCOL.SellSkill:
                {
                    ushort i = MsgStruct.MSGHEAD_LEN;
                    // The sell reply carries only a status. Any non-zero code, 1 or higher, goes
                    // to MainLogic.NetErrCode.
                    byte erro = cmd_[i++];
                    if (erro == 0)
                    {
                        s_sellSucess = true;
                       
                    }
                    else if (erro == 1)
                    {
                        MainLogic.NetErrCode(cmd, erro);
                    }
                    else
                    {
                        MainLogic.NetErrCode(cmd, erro);
                    }

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            case SkillPROTOCOL.AckSkillChange:
                {
                    ushort i = MsgStruct.MSGHEAD_LEN;
                    // On success s_bChangeSkill is raised. The wait indicator is hidden and the
                    // timeout coroutine stopped after either branch.
                    byte erro = cmd_[i++];
                    if (erro == 0)
                    {
                        s_bChangeSkill = true;
                        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
                    }
                    else if (erro == 1)
                    {
                         MainLogic.NetErrCode(cmd, erro);
                    }
                    else
                    {
                        MainLogic.NetErrCode(cmd, erro);
                    }

                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
                    break;
                }
            default:
                Debug.Log("Get unknown skill param: " + cmd);
                break;
        }

        return true;
    }
}

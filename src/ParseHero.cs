/*
 * Decodes hero-related server messages, dispatched on the first byte and read from
 * MsgStruct.MSGHEAD_LEN through an advancing index. Hero records become HeroInfo entries: skill
 * ids come from HeroConfigManager, and the four element values come from
 * GlobalRef.s_ri.GetHeroCurrentAtrribute. The entries are stored in the shared hero and skill
 * lists. Result replies set static flags for other code to poll and end the loading wait, and
 * several kinds are accepted and ignored.
 */
using UnityEngine;

public class ParseHero {
	public static bool s_bHeroInfoUndate = false;
	public static bool s_bCardEquipUndate = false;
	public static byte s_devourResultType = 1;
	public static uint s_devourCurrentExp = 0;
	public static ushort s_devourCurrentLv = 1;
	public static bool s_bDevourResult = false;
	public static bool s_bEvolutionResult = false;
	public static bool s_UnlockResult = false;
	public static bool s_justAddHeroResult = false;
	public static bool s_DevourResult = false;
	public static bool s_updateDervourInfo = false;
	public static bool s_changHeroResult = false;
	/// <summary>
	/// Raised on a failed devour reply and never cleared here.
	/// </summary>
	public static bool s_whetherGroupUpFailed = false;
	/// <summary>
	/// Counts heroes added by cases 1 and 18; it is never reset, even when case 1 clears the list.
	/// </summary>
	public static ushort m_heroAddTimeIndex = 0;


	public static bool Parse(byte[] cmd_)
	{
		byte type = cmd_[0];

		switch (type)
		{	
	    case 1:			// ALLHEROLIST
		{
			// Hero and skill caches are both cleared before rebuilding. Each record is a 2-byte
			// id, a 2-byte level, a 2-byte skill count, then one 2-byte level per skill.
			GlobalRef.s_ri.m_heroInfoList.Clear();
			GlobalRef.s_ri.m_skillList.Clear();
			
			ushort index = MsgStruct.MSGHEAD_LEN;
			byte retType = cmd_[index++];

			ushort heroCount = System.BitConverter.ToUInt16(cmd_, index);
			index += 2;
			
			Debug.Log("Hero Num: " + heroCount);

			for (ushort i = 0; i < heroCount; i++) 
			{
				HeroInfo it = new HeroInfo(4);
				it.heroId = System.BitConverter.ToUInt16(cmd_, index);
				index += 2;
				
				it.level = System.BitConverter.ToUInt16(cmd_, index);
				index += 2;
				
				ushort ListSkillLvCount = System.BitConverter.ToUInt16(cmd_, index);
				index += 2;

				HeroConf hConf = new HeroConf();
				if (HeroConfigManager.Instance().getHeroConfById( it.heroId, out hConf))
				{
					for (int j = 0; j < ListSkillLvCount; j++ )
					{
						ushort skillLv = System.BitConverter.ToUInt16(cmd_, index);
						index += 2;

						// The level is read before the bounds check, so skipped slots still
						// consume their two bytes and later records stay aligned.
						if (j >= it.generalSkillsLv.Length || j >= it.generalSkills.Length || j >= hConf.allSkillId.Length)
						{
							continue;
						}
						it.generalSkillsLv[j] = skillLv;

						// A level-0 skill still gets its configured id in generalSkills but no
						// SkillInfo entry.
						if (it.generalSkillsLv[j] > 0) 
						{
							SkillInfo skillInfo = new SkillInfo();
							skillInfo.heroId = it.heroId;
							skillInfo.level = it.generalSkillsLv[j];
							skillInfo.skillId = hConf.allSkillId[ j ];
							it.generalSkills[j] = hConf.allSkillId[ j ];
							skillInfo.skillValue = GlobalRef.s_ri.GetSkillCurrentAttack( skillInfo.skillId, skillInfo.level);
							
							if (!GlobalRef.s_ri.m_skillList.Contains (skillInfo)) 
							{
								GlobalRef.s_ri.m_skillList.Add (skillInfo);
							}
						}
						else
						{
							it.generalSkills[j] = hConf.allSkillId[ j ];
						}
					}
				}
				else
				{
					// With no configuration the levels are skipped unread; a count of 3 advances
					// the index by 6.
					index += (ushort)(ListSkillLvCount * 2);	//无配置的武将 跳过技能等级
				}

				HeroConf heroConf = new HeroConf();
				if (HeroConfigManager.Instance().getHeroConfById( it.heroId, out heroConf))
				{
					// Element values are set only when the configuration lookup succeeds;
					// otherwise they keep HeroInfo's initial values.
					ushort[] skillDestiny = GlobalRef.s_ri.GetHeroCurrentAtrribute(it.level, it.heroId);
					it.eWind = skillDestiny[0];
					it.eEarth = skillDestiny[1];
					it.eWater = skillDestiny[2];
					it.eFire = skillDestiny[3];
				}
				//Add a new hero to the info list
				if (!GlobalRef.s_ri.m_heroInfoList.Contains (it)) 
				{
					GlobalRef.s_ri.m_heroInfoList.Add (it);
					m_heroAddTimeIndex ++;
				}
			}
			break;
		}

		case 18:			// HERO_ADD
		{
			//- 新获取的武将信息
			//BASE头
			//NS：message code=18
			//USHORT武将ID
			//BYTE武将等级
			//USHORT(n)武将技能1级-(n)级
			ushort index = MsgStruct.MSGHEAD_LEN;
			// Unlike case 1, the level and each skill level are single bytes, so a hero with 3
			// skills takes 2 + 1 + 2 + 3 = 8 bytes after the header.
			HeroInfo it = new HeroInfo(4);
			it.heroId = System.BitConverter.ToUInt16(cmd_, index);
			index += 2;
			
			it.level = cmd_[index];
			index ++;
			ushort ListSkillLvCount = System.BitConverter.ToUInt16(cmd_, index);
			index += 2;
			
			HeroConf hConf = new HeroConf();
			if (HeroConfigManager.Instance().getHeroConfById( it.heroId, out hConf))
			{
				for (int j = 0; j < ListSkillLvCount; j++ )
				{
					byte skillLv = cmd_[index];
					index ++;

					if (j >= it.generalSkillsLv.Length || j >= it.generalSkills.Length || j >= hConf.allSkillId.Length)
					{
						continue;
					}
					it.generalSkillsLv[j] = skillLv;

					if (it.generalSkillsLv[j] > 0) 
					{
						SkillInfo skillInfo = new SkillInfo();
						skillInfo.heroId = it.heroId;
						skillInfo.level = it.generalSkillsLv[j];
						skillInfo.skillId = hConf.allSkillId[j];
						skillInfo.skillValue = GlobalRef.s_ri.GetSkillCurrentAttack( skillInfo.skillId, skillInfo.level);
						if (!GlobalRef.s_ri.m_skillList.Contains (skillInfo)) 
						{
							GlobalRef.s_ri.m_skillList.Add (skillInfo);
						}
						it.generalSkills[j] = skillInfo.skillId;
					}
					else
					{
						it.generalSkills[j] = hConf.allSkillId[j];
					}
				}
				
			}

			HeroConf heroConf = new HeroConf();
			if (HeroConfigManager.Instance().getHeroConfById( it.heroId, out heroConf))
			{
				ushort[] skillDestiny = GlobalRef.s_ri.GetHeroCurrentAtrribute(it.level, it.heroId);
				it.eWind = skillDestiny[0];
				it.eEarth = skillDestiny[1];
				it.eWater = skillDestiny[2];
				it.eFire = skillDestiny[3];
			}

			if (!GlobalRef.s_ri.m_heroInfoList.Contains (it)) 
			{
				GlobalRef.s_ri.m_heroInfoList.Add (it);
				s_justAddHeroResult = true;
				m_heroAddTimeIndex ++;
			}
			break;
		}

		case 17:			// HERO_FRAG_UNLOCK_ANSWER
		{
			//解锁武将回应
			ushort index = MsgStruct.MSGHEAD_LEN;
			byte retType = cmd_[index++];
			// Result 0 means success. The flag is overwritten either way, so it holds only the
			// latest reply.
			if (retType == 0)
			{
				s_UnlockResult = true;
			}
			else
			{
				s_UnlockResult = false;
			}
			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
			GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			break;
		}

		case 19:			// DEVOUR_ANSWER
		{
			ushort index = MsgStruct.MSGHEAD_LEN;
			byte retType = cmd_[index++];
			if (retType == 0)
			{
				s_DevourResult = true;
			}
			else
			{
				s_DevourResult = false;
				// A later success does not clear this failure flag.
				s_whetherGroupUpFailed = true;
			}
			
			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
			GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			break;
		}
			
		case 20:			// DEVOUR_UPDATE_HERO
		{
			ushort index = MsgStruct.MSGHEAD_LEN;
			//USHORT 武将ID
			ushort heroId = System.BitConverter.ToUInt16(cmd_, index);
			index += 2;
			//USHORT 武将等级
			ushort level = System.BitConverter.ToUInt16(cmd_, index);
			index += 2;
			HeroInfo tempHeroInfo = new HeroInfo();
			// Only a hero already cached is updated. Its new level and recomputed element values
			// are written into every list slot with that heroId.
			if (GlobalRef.s_ri.GetHeroInfoById (heroId, ref tempHeroInfo)) 
			{
				tempHeroInfo.level = level;
				ushort[] skillDestiny = GlobalRef.s_ri.GetHeroCurrentAtrribute(level, heroId);
				tempHeroInfo.eWind = skillDestiny[0];
				tempHeroInfo.eEarth = skillDestiny[1];
				tempHeroInfo.eWater = skillDestiny[2];
				tempHeroInfo.eFire = skillDestiny[3];
				
				for(int i = 0;i < GlobalRef.s_ri.m_heroInfoList.Count;i ++)
				{
					if(GlobalRef.s_ri.m_heroInfoList[i].heroId == tempHeroInfo.heroId)
					{
						GlobalRef.s_ri.m_heroInfoList[i] = tempHeroInfo;
						s_updateDervourInfo = true;
					}
				}

			}
			break;
		}

		// Kinds 8, 9, 16 and 4 are ignored without reading their payload.
		case 8:			// ATTACK_COST_UPDATE
			break;

		case 9:			// C_GOLD_POINT
			break;

		case 16:
			break;
			
		case 13:			// TURN_HERO_ANSWER
		{
			//message code=13 
			//- BYTE 结果，0：成功，1：失败
			ushort index = MsgStruct.MSGHEAD_LEN;
			byte resultType = cmd_[index++];
			
			if (resultType == 0) 
			{
				s_changHeroResult = true;
			} 
			else 
			{
				s_changHeroResult = false;
				Debug.Log ("切换英雄失败！");
			}
			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
			GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			break;
		}

		case 4:			// HERO_EVOLUTION
			break;
			
		case 5:			// EVOLUTION_ANSWER
		{
			ushort index = MsgStruct.MSGHEAD_LEN;
			byte retType = cmd_[index++];
			// This flag is only set to true here, so a failed reply leaves an earlier true value
			// in place.
			if (retType == 0)
			{
				s_bEvolutionResult = true;
			}
			byte newHeroType = cmd_[index++];
			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
			GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
			break;
		}

	    default:
		{
			Debug.Log ("Get unknown hero param: " + type);
			break;
		}
	    }
	    return true;
	}
}

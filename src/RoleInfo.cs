/*
 * Holds the client's state for one player role: progress counters, flags, IDs, and lists of cards,
 * equipment, props, heroes, skills, friends, rankings, mail, tasks and activities. The lookup
 * methods scan one of these lists and return the first match through a ref parameter, with a bool
 * saying whether one was found. GetDevourCost and the attribute and attack methods combine those
 * lookups with hero and skill tables from HeroConfigManager and SkillConfigManager. SortByDesc
 * orders a friend ranking list in place. UpdateNewbieGuideStep reads the guide progress from
 * m_myBase and sends it as a command through GlobalRef.s_ml.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class RoleInfo
{
	public CharBase m_myBase = new CharBase(6);

	public ushort m_renewStaminaTime;

	public ushort m_currClickInstanceId = 1;

	public ushort m_currGeneralId = 1;

	public ushort m_currDiffrenceId = 1;

	public ushort m_currPurgatoryId = 1;

	public bool m_bLastInstanceId;

	public ushort m_lastGeneralId;

	public ushort m_lastDifficultId;

	public ushort m_lastPurgatoryId;

	public ushort[] m_currProp = new ushort[2];

	public uint m_currScore;

	public uint m_masterScore;

	public uint m_exitFightByUser;

	public ushort m_totalYellowNum;

	public ushort m_totalYellowNum_temp;

	public ushort m_totalGreenNum;

	public ushort m_totalGreenNum_temp;

	public ushort m_totalBlueNum;

	public ushort m_totalBlueNum_temp;

	public ushort m_totalRedNum;

	public ushort m_totalRedNum_temp;

	public ushort m_totalPurpleNum;

	public ushort m_totalCoinNum;

	public ushort m_totalRedSkullNum;

	public ushort m_totalGraySkullNum;

	public ushort m_totalCommonNum;

	public ushort m_totalTenComboNum;

	public ushort m_overlordBarrierIndex = 1;

	public ushort m_assistPetLvInstanceId;

	public ushort barrierType;

	public ushort m_barrierIndex;

	public bool m_barrierHaveBeenInit;

	public ushort m_genrealBarrierIndex;

	public ushort m_difficultBarrierIndex;

	public ushort m_purgatoryBarrierIndex;

	public bool m_haveBeenFight;

	public bool m_TongTianTaGoToBuyVip;

	public bool m_bSysInfo = true;

	public ushort m_haveBeenUnlockSkillNum;

	public bool m_openDiffcultBarrier;

	public bool m_openPurgatoryBarrier;

	public ushort m_cardMaxNum;

	public ushort m_propMaxNum;

	public bool[] used = new bool[6];

	public ushort m_fightWinOrFailed;

	public bool m_passThreeStar;

	public bool m_haveBeenPlanAmi = true;

	public ushort m_taskGoBreakId;

	public List<CardInfo> m_cardInfoList = new List<CardInfo>();

	public List<EquipInfo> m_weaponList = new List<EquipInfo>();

	public List<EquipInfo> m_armorList = new List<EquipInfo>();

	public List<EquipInfo> m_accessoryList = new List<EquipInfo>();

	public List<EquipInfo> m_skillbookList = new List<EquipInfo>();

	public List<PropsInfo> m_materialPropList = new List<PropsInfo>();

	public List<PropsInfo> m_fightPropList = new List<PropsInfo>();

	public InstanceInfo[] m_instances = new InstanceInfo[3];

	public bool m_instanceInited;

	public ChallengeInstanceResultInfo m_instanceResult = new ChallengeInstanceResultInfo(7);

	public Instance m_objInstance;

	public byte m_reliveResult = byte.MaxValue;

	public ushort m_currentDeductPower;

	public bool m_bChooseSkill;

	public List<ushort> m_lotteryList = new List<ushort>();

	public byte m_lotteryType;

	public List<AchieveInfo> m_achieveInfoList = new List<AchieveInfo>();

	public List<TaskInfo> m_taskInfoList = new List<TaskInfo>();

	public List<TaskInfo> m_challengeTaskInfoList = new List<TaskInfo>();

	public List<ushort> m_fightingFinishAchieve = new List<ushort>();

	public bool m_bRefreshTask;

	public bool m_bRefreshAchieve;

	public bool m_bFightingState;

	public uint m_reciveAchieveId;

	public uint m_reciveTaskId;

	public ushort m_taskRewardNum;

	public bool m_bDataReflashFlag;

	public bool m_bDataReflashDHSD;

	public bool m_bDataReflashFlagBSZZL;

	public bool m_bDataReflashSJYJ;

	public bool m_bDataReflashTZGK;

	public bool m_bDataReflashYXLB;

	public bool m_bDataReflashDLYL;

	public List<ClientActivityInfo> m_ActivityInfoList = new List<ClientActivityInfo>();

	public List<ClientActivityInfo> m_CommitActivityInfoList = new List<ClientActivityInfo>();

	public List<uint> m_ReturnFailedActivity = new List<uint>();

	public List<FriendInfo> m_friendInfoList = new List<FriendInfo>();

	public List<ApplyFriendInfo> m_applyFriendList = new List<ApplyFriendInfo>();

	public List<FriendRankInfo> m_friendStarRankList = new List<FriendRankInfo>();

	public List<FriendRankInfo> m_friendValueRankList = new List<FriendRankInfo>();

	public List<FriendRankInfo> m_topMeList = new List<FriendRankInfo>();

	public List<KingRankInfo> m_kingInfoList = new List<KingRankInfo>();

	public List<HeroInfo> m_heroInfoList = new List<HeroInfo>();

	public List<SkillInfo> m_skillList = new List<SkillInfo>();

	public List<MailInfo> m_MailList = new List<MailInfo>();

	public List<MailInfo> m_systemMailInfoList = new List<MailInfo>();

	public KingInfo m_currentChallengeKing;

	public ushort m_goToDetailHeroId;

	public bool m_luckySuccess;

	public bool m_becomeVIP;

	public bool m_outTimeVIP;

	public ushort m_holdStaminaCount;

	public ushort m_buyStaminaCount;

	public uint m_VIPRemainingTime;

	public byte m_isGetDailyGold;

	public bool m_GetVipMoney;

	public float m_volumeMusic = 1f;

	public float m_volumeSound = 1f;

	public List<ushort> m_choosedAndMiniType = new List<ushort>();

	public List<ulong> m_chooseSubId = new List<ulong>();

	public ulong m_lookUpKingCharId;

	public string m_lookUpKingName;

	public ushort m_mainToInstanceKingClick;

	public List<ushort> m_luckyHeroId = new List<ushort>();

	public bool m_roleNameIsTrue = true;

	public byte m_currentFightType = 1;

	public ushort m_endLessPassNum = 1;

	public int GetAllCardNum()
	{
		return m_cardInfoList.Count;
	}

	/// <summary>
	/// Linear scan of m_cardInfoList. If two cards share a subId, the one earlier in the list wins.
	/// On a miss, data_ is left exactly as the caller passed it, so callers must check the returned
	/// bool before using it.
	/// </summary>
	public bool GetCardInfoBySubId(int subId_, ref CardInfo data_)
	{
		foreach (CardInfo cardInfo in m_cardInfoList)
		{
			if (cardInfo.subId == subId_)
			{
				data_ = cardInfo;
				return true;
			}
		}
		return false;
	}

	public bool GetFriendRankInfoByCharId(ulong charId_, ref FriendRankInfo data_)
	{
		// The friend ranking the server sends (FRIEND_RANK_DATA) is the value ranking.
		foreach (FriendRankInfo friendRankInfo in m_friendValueRankList)
		{
			if (friendRankInfo.charId == charId_)
			{
				data_ = friendRankInfo;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Same first-match scan as the card lookup, over m_heroInfoList. GetDevourCost relies on a
	/// miss leaving its freshly constructed HeroInfo untouched.
	/// </summary>
	public bool GetHeroInfoById(ushort heroId_, ref HeroInfo data_)
	{
		foreach (HeroInfo heroInfo in m_heroInfoList)
		{
			if (heroInfo.heroId == heroId_)
			{
				data_ = heroInfo;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// First-match scan over m_skillList; a miss leaves data_ unchanged and returns false.
	/// </summary>
	public bool GetSkillInfoById(ushort skillId_, ref SkillInfo data_)
	{
		foreach (SkillInfo skillInfo in m_skillList)
		{
			if (skillInfo.skillId == skillId_)
			{
				data_ = skillInfo;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// type 0 prices the devour from the gold tables, and any other value uses the diamond tables.
	/// The price is the table entry for the owned level times the next level.
	/// </summary>
	public uint GetDevourCost(ushort DveourerID_, EItemType itemType_, byte type)
	{
		// Stays 0 when the item type is unknown, which is why that case still yields a cost of 1.
		float baseCost = 0f;
		// Remains 1 when the item is not owned, so an unowned item is charged exactly its base
		// cost plus 1.
		ushort nextLevel = 1;
		switch (itemType_)
		{
		case EItemType.HERO:
		{
			// The new instance is replaced by the out argument; a false return exits with 0 before
			// any table is read.
			HeroConf heroConf = new HeroConf();
			if (!HeroConfigManager.Instance().getHeroConfById(DveourerID_, out heroConf))
			{
				return 0u;
			}
			HeroInfo heroInfo = new HeroInfo();
			if (this.GetHeroInfoById(DveourerID_, ref heroInfo))
			{
				nextLevel = (ushort)(heroInfo.level + 1);
			}
			if (type == 0)
			{
				// The tables are indexed by current level minus one, so level 1 reads the first
				// entry; a hero not owned yet reads it too.
				baseCost = heroConf.baseSyntheticCostGold[System.Math.Max(heroInfo.level - 1, 0)];
			}
			else
			{
				baseCost = heroConf.diamondBaseLine[System.Math.Max(heroInfo.level - 1, 0)];
			}
			break;
		}
		case EItemType.SKILL:
		{
			SkillConf skillConf = new SkillConf();
			if (!SkillConfigManager.Instance().getSkillConfById(DveourerID_, out skillConf))
			{
				return 0u;
			}
			SkillInfo skillInfo = new SkillInfo();
			if (this.GetSkillInfoById(DveourerID_, ref skillInfo))
			{
				nextLevel = (ushort)(skillInfo.level + 1);
			}
			if (type == 0)
			{
				// Skills use syntheticCost for gold where heroes use baseSyntheticCostGold; the
				// indexing by level minus one is the same.
				baseCost = skillConf.syntheticCost[System.Math.Max(skillInfo.level - 1, 0)];
			}
			else
			{
				baseCost = skillConf.diamondBaseLine[System.Math.Max(skillInfo.level - 1, 0)];
			}
			break;
		}
		default:
			// The error is reported through MainLogic.NetErrCode, and execution then falls through
			// to the shared return instead of exiting early.
			MainLogic.NetErrCode("GetDevourCost ItemType Error" + itemType_.ToString());
			break;
		}
		// The product is truncated to a whole number before 1 is added, e.g. a base cost of 100 at
		// level 3 gives 100 * 4 + 1 = 401. An unknown item type leaves baseCost at 0 and so costs 1,
		// while a missing config returns 0.
		return (uint)(baseCost * nextLevel) + 1u;
	}

	public uint GetEvolutionCost(ushort EvoluttionID_)
	{
		return 0u;
	}

	public uint GetSaleReceipts(ushort subID_)
	{
		return 0u;
	}

	public void GetDevourExp(ulong devourerID_, ulong devourItemID_, EItemType itemType_)
	{
	}

	/// <summary>
	/// Only formulaType 1 produces a value; any other formula type, or a preAndValue outside 1 to
	/// 3, returns 0. The level multiplies increaseLv directly, not level minus one, e.g. values 10,
	/// increaseLv 2 and level 3 give 16.
	/// </summary>
	public float GetSkillCurrentAttack(ushort skillID_, ushort currentLv_)
	{
		float result = 0f;
		SkillConf skillConf = new SkillConf();
		if (SkillConfigManager.Instance().getSkillConfById(skillID_, out skillConf))
		{
			byte formulaType = skillConf.formulaType;
			if (formulaType == 1)
			{
				if (skillConf.preAndValue == 1)
				{
					result = skillConf.values + currentLv_ * skillConf.increaseLv;
				}
				else if (skillConf.preAndValue == 2)
				{
					result = skillConf.values + currentLv_ * skillConf.increaseLv;
				}
				else if (skillConf.preAndValue == 3)
				{
					// preAndValue 3 grows from skillProbability instead of values.
					result = skillConf.skillProbability + currentLv_ * skillConf.increaseLv;
				}
			}
		}
		else
		{
			return 0f;
		}
		return result;
	}

	public bool SkillContains(ulong heroSubID_, ulong skillSubID_)
	{
		return false;
	}

	/// <summary>
	/// Maps an encoded floor to an instance type and rewrites floor_ to the floor inside that type.
	/// For example, 1005 returns 2 and leaves floor_ at 5. A value of 0, 1000, 2000 or 3000 and
	/// above returns 0 and leaves floor_ unchanged.
	/// </summary>
	public byte GetInstanceType(ref ushort floor_)
	{
		if (floor_ > 0 && floor_ < 1000)
		{
			return 1;
		}
		if (floor_ > 1000 && floor_ < 2000)
		{
			floor_ = (ushort)(floor_ - 1000);
			return 2;
		}
		if (floor_ > 2000 && floor_ < 3000)
		{
			floor_ = (ushort)(floor_ - 2000);
			return 3;
		}
		return 0;
	}

	/// <summary>
	/// Each of the four attributes is its base value plus (level − 1) × its coefficient, so level 1
	/// returns the bare base values. For example, base 50 with coefficient 5 at level 4 gives 65.
	/// If the hero config is missing, all four entries stay 0.
	/// </summary>
	public ushort[] GetHeroCurrentAtrribute(ushort currLv_, ushort heroId_)
	{
		ushort[] attribute = new ushort[4];
		HeroConf heroConf = new HeroConf();
		if (HeroConfigManager.Instance().getHeroConfById(heroId_, out heroConf))
		{
			// The sum is cast to ushort, so any fractional part is dropped.
			attribute[0] = (ushort)(heroConf.attack[0] + (currLv_ - 1) * heroConf.attackCoefficient[0]);
			attribute[1] = (ushort)(heroConf.attack[1] + (currLv_ - 1) * heroConf.attackCoefficient[1]);
			attribute[2] = (ushort)(heroConf.attack[2] + (currLv_ - 1) * heroConf.attackCoefficient[2]);
			attribute[3] = (ushort)(heroConf.attack[3] + (currLv_ - 1) * heroConf.attackCoefficient[3]);
		}
		return attribute;
	}

	public float[] GetSkillDevourValAdd(ushort currLv, ushort devourLv, ulong heroId_)
	{
		return new float[4];
	}

	/// <summary>
	/// Bubble sort in place, highest Value first. Pass i pushes the i-th smallest entry to index
	/// Count − i, and a pass with no swap ends the sort early. Because equal values are never
	/// swapped, ties keep their order. Empty and one-element lists are left untouched.
	/// </summary>
	public void SortByDesc(List<FriendRankInfo> rankList_)
	{
		bool sorted = false;
		// The !sorted test is what allows the early exit once a full pass has found the list
		// already in order.
		for (int i = 1; i < rankList_.Count && !sorted; i++)
		{
			sorted = true;
			for (int j = 0; j < rankList_.Count - i; j++)
			{
				if (rankList_[j].Value < rankList_[j + 1].Value)
				{
					sorted = false;
					FriendRankInfo temp = rankList_[j];
					rankList_[j] = rankList_[j + 1];
					rankList_[j + 1] = temp;
				}
			}
		}
	}

	public void SortLordByDesc(List<KingRankInfo> kingList_)
	{
	}

	/// <summary>
	/// Packs the guide progress into one code, with the big step in the high byte and the small
	/// step in the low byte. For example, big step 3 and small step 7 give 0x0307, which is 775.
	/// </summary>
	public void UpdateNewbieGuideStep()
	{
		// Both steps are cast to byte before packing, so any value above 255 loses its upper bits.
		byte bigStep = (byte)this.m_myBase.newbieGuideBigStep;
		byte smallStep = (byte)this.m_myBase.newbieGuideSmallStep;
		ushort code = (ushort)((bigStep << 8) + smallStep);
		ByteBuffer byteBuffer = new ByteBuffer();
		byteBuffer.FormatCmd_ChangeNewbieGuideStep(code);
		GlobalRef.s_ml.Send(byteBuffer.ToBytes(), false);
	}
}

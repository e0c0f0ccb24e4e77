/*
 * Loads achievement definitions from XML into one lazily created shared instance. Each entry is
 * indexed by id in achieveDic, and its id is collected under its branchType group in
 * bigGroupToGroupList, whose keys bigGroupIds lists in first-seen order. On Android the argument
 * is fetched through WWW and its text is parsed; elsewhere loadfile picks between loading a path
 * and parsing a string. Each group's id list is then sorted ascending, and the getters read these
 * tables, so Load must run first.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class AchieveConfigManager
{
	public Dictionary<ushort, AchieveConf> achieveDic = new Dictionary<ushort, AchieveConf>();

	public List<ushort> bigGroupIds = new List<ushort>();

	public Dictionary<ushort, List<ushort>> bigGroupToGroupList = new Dictionary<ushort, List<ushort>>();

	public Dictionary<string, List<AchieveConf>> achieveGroup = new Dictionary<string, List<AchieveConf>>();

	public List<AchieveConf> achieveList = new List<AchieveConf>();

	private AchieveConfigManager()
	{
	}

	private static AchieveConfigManager s_instance = null;

	public static AchieveConfigManager Instance()
	{
		if (AchieveConfigManager.s_instance == null)
		{
			AchieveConfigManager.s_instance = new AchieveConfigManager();
		}
		return AchieveConfigManager.s_instance;
	}

	public bool Load(string xmlFile_, bool loadfile)
	{
		XDocument xDocument = null;
		if (Application.platform == RuntimePlatform.Android)
		{
			WWW www = new WWW(xmlFile_);
			// Spins on isDone, blocking the calling thread until the request finishes.
			while (!www.isDone)
			{
			}
			// An empty response leaves the argument and loadfile as they were passed.
			if (www.text.Length > 0)
			{
				xmlFile_ = www.text;
				loadfile = false;
				UnityEngine.Debug.Log("achieve xml length:" + xmlFile_.Length);
			}
			www.Dispose();
		}
		if (!loadfile)
		{
			xDocument = XDocument.Parse(xmlFile_);
		}
		else
		{
			xDocument = XDocument.Load(xmlFile_);
		}
		if (xDocument == null)
		{
			return false;
		}
		ushort currentGroupType = 0;
		List<ushort> groupIds = null;
		foreach (XElement element in xDocument.Root.Elements())
		{
			AchieveConf achieveConf = new AchieveConf();
			// Only Achieve children are read; a missing attribute throws NullReferenceException.
			if (element.Name == "Achieve")
			{
				achieveConf.id = Convert.ToUInt16(element.Attribute("id").Value);
				achieveConf.groupType = Convert.ToUInt16(element.Attribute("branchType").Value);
				achieveConf.name = element.Attribute("name").Value;
				achieveConf.type = Convert.ToByte(element.Attribute("prerequisiteType").Value);
				achieveConf.completeCondition = Convert.ToUInt32(element.Attribute("prerequisiteValue").Value);
				achieveConf.rewardType = Convert.ToByte(element.Attribute("rewardType").Value);
				achieveConf.rewardNumber = Convert.ToUInt16(element.Attribute("rewardValue").Value);
				achieveConf.describe = element.Attribute("achieveDesc").Value;
				achieveConf.iconId = Convert.ToUInt16(element.Attribute("iconId").Value);
				// A group seen for the first time gets its own new id list; later members are
				// appended to that list.
				if (!this.bigGroupIds.Contains(achieveConf.groupType))
				{
					this.bigGroupIds.Add(achieveConf.groupType);
					if (currentGroupType != achieveConf.groupType)
					{
						currentGroupType = achieveConf.groupType;
					}
					groupIds = new List<ushort>();
					groupIds.Add(achieveConf.id);
					this.bigGroupToGroupList.Add(achieveConf.groupType, groupIds);
				}
				else
				{
					this.bigGroupToGroupList[achieveConf.groupType].Add(achieveConf.id);
				}
				// Nothing is cleared, so a repeated id, in one document or on a second Load, makes
				// Add throw.
				this.achieveDic.Add(achieveConf.id, achieveConf);
			}
		}
		for (int i = 0; i < this.bigGroupIds.Count; i++)
		{
			ushort bigGroupId = this.GetBigGroupIdByIndex(i);
			List<ushort> groupItemList = this.GetGroupItemListByIndex(bigGroupId);
			// ushort operands widen to int, so x - y cannot wrap: 3 and 10 give -7, which places 3
			// first.
			groupItemList.Sort(delegate(ushort x, ushort y)
			{
				return x - y;
			});
		}
		return true;
	}

	public void GetAchieveName(ref string name_)
	{
		name_ = "achieve_name_" + name_;
	}

	public void GetAchieveDescribe(ref string desc_)
	{
		desc_ = "achieve_desc_" + desc_;
	}

	/// <summary>
	/// Returns 0 only when nothing is loaded; otherwise an unknown id throws KeyNotFoundException.
	/// </summary>
	public ushort GetIconIdById(ushort id_)
	{
		if (this.achieveDic != null && this.achieveDic.Count > 0)
		{
			return this.achieveDic[id_].iconId;
		}
		return 0;
	}

	public string GetAchieveTitle(ushort id_)
	{
		// Uses the prerequisite type, not the id: every achievement of type 3 gets title_3.
		return "title_" + this.achieveDic[id_].type;
	}

	public uint GetCompleteConditionById(ushort id_)
	{
		if (this.achieveDic != null && this.achieveDic.Count > 0)
		{
			return this.achieveDic[id_].completeCondition;
		}
		return 0u;
	}

	public ushort GetBigGroupIdByIndex(int index)
	{
		// An empty list or a negative index gives 0; an index at or past Count throws.
		if (this.bigGroupIds != null && this.bigGroupIds.Count > 0 && index >= 0)
		{
			return this.bigGroupIds[index];
		}
		return 0;
	}

	/// <summary>
	/// Takes a group id as the key, as Load passes it; an empty map gives null, and an unknown key
	/// throws.
	/// </summary>
	public List<ushort> GetGroupItemListByIndex(ushort index)
	{
		if (this.bigGroupToGroupList != null && this.bigGroupToGroupList.Count > 0 && index >= 0)
		{
			return this.bigGroupToGroupList[index];
		}
		return null;
	}
}

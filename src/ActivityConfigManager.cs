/*
 * Reads activity configuration from one XML document with three required sections. commonActivity
 * entries go into activityDic by id, heroActivity sale entries go into heroActivityList in
 * document order, and the randomActivity dial entry goes into BszzlActivity. On Android the
 * argument is fetched through WWW and its text is parsed; elsewhere loadfile picks between loading
 * a path and parsing a string. Most numeric attributes are colon-separated lists that become
 * arrays. The Find methods then answer existence, count-by-type and position queries against what
 * Load stored.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Single shared instance. A reload clears activityDic and heroActivityList, and reloads the dial
/// activity.
/// </summary>
public class ActivityConfigManager
{
	/// <summary>
	/// Keyed by activity id; a repeated id in one document makes Add throw.
	/// </summary>
	public Dictionary<uint, ActivityConf> activityDic = new Dictionary<uint, ActivityConf>();

	/// <summary>
	/// Keeps document order, and FindInHeroActivityIndexById reports positions in that order.
	/// </summary>
	public List<HeroActivityConf> heroActivityList = new List<HeroActivityConf>();

	public BSZZLActivityConf BszzlActivity = default(BSZZLActivityConf);

	private ActivityConfigManager()
	{
	}

	private static ActivityConfigManager s_instance = null;

	public static ActivityConfigManager Instance()
	{
		if (ActivityConfigManager.s_instance == null)
		{
			ActivityConfigManager.s_instance = new ActivityConfigManager();
		}
		return ActivityConfigManager.s_instance;
	}

	public bool Load(string xmlFile_, bool loadfile)
	{
		XDocument xDocument = null;
		if (Application.platform == RuntimePlatform.Android)
		{
			WWW www = new WWW(xmlFile_);
			// Blocks the calling thread until the request finishes; an empty response leaves the
			// argument and loadfile as they were passed.
			while (!www.isDone)
			{
			}
			if (www.text.Length > 0)
			{
				xmlFile_ = www.text;
				loadfile = false;
				UnityEngine.Debug.Log("Task Config xml length:" + xmlFile_.Length);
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
		// Element returns null when a section is absent, and the Elements call that follows then
		// throws, so all three sections must exist.
		XElement commonActivity = xDocument.Root.Element("commonActivity");
		// Cleared before parsing, so an exception partway through leaves a partly filled
		// dictionary.
		this.activityDic.Clear();
		foreach (XElement element in commonActivity.Elements())
		{
			ActivityConf activityConf = new ActivityConf();
			if (element.Name == "activity")
			{
				activityConf.id = Convert.ToUInt32(element.Attribute("id").Value);
				// Lists use colons: "3:5" gives {3, 5}. An empty attribute splits into one empty
				// string, and Parse throws FormatException.
				string[] itemType = element.Attribute("itemType").Value.Split(':');
				activityConf.itemType = new ushort[itemType.Length];
				for (byte i = 0; i < itemType.Length; ++i)
				{
					activityConf.itemType[i] = ushort.Parse(itemType[i]);
				}
				activityConf.type = Convert.ToByte(element.Attribute("type").Value);
				activityConf.title = element.Attribute("title").Value;
				activityConf.titleDesc = element.Attribute("titleDesc").Value;
				activityConf.startTime = element.Attribute("startTime").Value;
				activityConf.finishTime = element.Attribute("finishTime").Value;
				activityConf.finishType = Convert.ToByte(element.Attribute("finishType").Value);
				// finishCondition entries are int here, so negative values parse.
				string[] finishCondition = element.Attribute("finishCondition").Value.Split(':');
				activityConf.finishCondition = new int[finishCondition.Length];
				for (byte i = 0; i < finishCondition.Length; ++i)
				{
					activityConf.finishCondition[i] = int.Parse(finishCondition[i]);
				}
				// rewardType and rewardNum are sized separately, and nothing checks that their
				// lengths match, so code pairing entry i of each must check both.
				string[] rewardType = element.Attribute("rewardType").Value.Split(':');
				activityConf.rewardType = new byte[rewardType.Length];
				for (byte i = 0; i < rewardType.Length; ++i)
				{
					activityConf.rewardType[i] = byte.Parse(rewardType[i]);
				}
				string[] rewardNum = element.Attribute("rewardNum").Value.Split(':');
				activityConf.rewardValue = new int[rewardNum.Length];
				for (byte i = 0; i < rewardNum.Length; ++i)
				{
					activityConf.rewardValue[i] = int.Parse(rewardNum[i]);
				}
				activityConf.activityDesc = element.Attribute("activityDesc").Value;
				this.activityDic.Add(activityConf.id, activityConf);
			}
		}
		XElement heroActivity = xDocument.Root.Element("heroActivity");
		this.heroActivityList.Clear();
		foreach (XElement element in heroActivity.Elements())
		{
			HeroActivityConf heroActivityConf = new HeroActivityConf();
			// Only saleActivity children are read; other children of heroActivity are skipped.
			if (element.Name == "saleActivity")
			{
				heroActivityConf.id = Convert.ToUInt32(element.Attribute("id").Value);
				heroActivityConf.type = Convert.ToByte(element.Attribute("type").Value);
				heroActivityConf.title = element.Attribute("title").Value;
				heroActivityConf.titleDesc = element.Attribute("titleDesc").Value;
				heroActivityConf.startTime = element.Attribute("startTime").Value;
				heroActivityConf.finishTime = element.Attribute("finishTime").Value;
				string[] itemType = element.Attribute("itemType").Value.Split(':');
				heroActivityConf.itemType = new ushort[itemType.Length];
				for (byte i = 0; i < itemType.Length; ++i)
				{
					heroActivityConf.itemType[i] = ushort.Parse(itemType[i]);
				}
				heroActivityConf.finishType = Convert.ToByte(element.Attribute("finishType").Value);
				string[] finishCondition = element.Attribute("finishCondition").Value.Split(':');
				heroActivityConf.finishCondition = new int[finishCondition.Length];
				for (byte i = 0; i < finishCondition.Length; ++i)
				{
					heroActivityConf.finishCondition[i] = int.Parse(finishCondition[i]);
				}
				string[] rewardType = element.Attribute("rewardType").Value.Split(':');
				heroActivityConf.rewardType = new byte[rewardType.Length];
				for (byte i = 0; i < rewardType.Length; ++i)
				{
					heroActivityConf.rewardType[i] = byte.Parse(rewardType[i]);
				}
				string[] rewardNum = element.Attribute("rewardNum").Value.Split(':');
				heroActivityConf.rewardValue = new int[rewardNum.Length];
				for (byte i = 0; i < rewardNum.Length; ++i)
				{
					heroActivityConf.rewardValue[i] = int.Parse(rewardNum[i]);
				}
				heroActivityConf.activityDesc = element.Attribute("activityDesc").Value;
				// Hero sales also carry two price lists, e.g. "1:2" and "100:250", each parsed as
				// ushort, so a value above 65535 throws OverflowException.
				string[] priceType = element.Attribute("priceType").Value.Split(':');
				heroActivityConf.priceType = new ushort[priceType.Length];
				for (byte i = 0; i < priceType.Length; ++i)
				{
					heroActivityConf.priceType[i] = ushort.Parse(priceType[i]);
				}
				string[] priceNum = element.Attribute("priceNum").Value.Split(':');
				heroActivityConf.priceNum = new ushort[priceNum.Length];
				for (byte i = 0; i < priceNum.Length; ++i)
				{
					heroActivityConf.priceNum[i] = ushort.Parse(priceNum[i]);
				}
				heroActivityConf.activityDesc = element.Attribute("activityDesc").Value;
				// Appended without a duplicate check, so ids may repeat; the Find methods then
				// report the first match.
				this.heroActivityList.Add(heroActivityConf);
			}
		}
		XElement randomActivity = xDocument.Root.Element("randomActivity");
		// Reset once; the dialActivity child fills it, whatever other children follow.
		this.BszzlActivity = default(BSZZLActivityConf);
		foreach (XElement element in randomActivity.Elements())
		{
			// Each dialActivity child overwrites every field, so when there are several, the last
			// one wins.
			if (element.Name == "dialActivity")
			{
				this.BszzlActivity.id = Convert.ToUInt32(element.Attribute("id").Value);
				this.BszzlActivity.type = Convert.ToByte(element.Attribute("type").Value);
				this.BszzlActivity.title = element.Attribute("title").Value;
				this.BszzlActivity.titleDesc = element.Attribute("titleDesc").Value;
				this.BszzlActivity.startTime = element.Attribute("startTime").Value;
				this.BszzlActivity.finishTime = element.Attribute("finishTime").Value;
				this.BszzlActivity.finishType = Convert.ToByte(element.Attribute("finishType").Value);
				string[] itemType = element.Attribute("itemType").Value.Split(':');
				this.BszzlActivity.itemType = new ushort[itemType.Length];
				for (byte i = 0; i < itemType.Length; ++i)
				{
					this.BszzlActivity.itemType[i] = ushort.Parse(itemType[i]);
				}
				string[] finishCondition = element.Attribute("finishCondition").Value.Split(':');
				// Here finishCondition is ushort and rewardNum is uint, unlike the int arrays
				// above, so a negative entry throws OverflowException.
				this.BszzlActivity.finishCondition = new ushort[finishCondition.Length];
				for (byte i = 0; i < finishCondition.Length; ++i)
				{
					this.BszzlActivity.finishCondition[i] = ushort.Parse(finishCondition[i]);
				}
				string[] rewardType = element.Attribute("rewardType").Value.Split(':');
				this.BszzlActivity.rewardType = new byte[rewardType.Length];
				for (byte i = 0; i < rewardType.Length; ++i)
				{
					this.BszzlActivity.rewardType[i] = byte.Parse(rewardType[i]);
				}
				string[] rewardNum = element.Attribute("rewardNum").Value.Split(':');
				this.BszzlActivity.rewardNum = new uint[rewardNum.Length];
				for (byte i = 0; i < rewardNum.Length; ++i)
				{
					this.BszzlActivity.rewardNum[i] = uint.Parse(rewardNum[i]);
				}
				// Probabilities are stored as given; nothing here checks their count against
				// rewardNum or their sum.
				string[] rewardProbability = element.Attribute("rewardProbability").Value.Split(':');
				this.BszzlActivity.rewardProbability = new uint[rewardProbability.Length];
				for (byte i = 0; i < rewardProbability.Length; ++i)
				{
					this.BszzlActivity.rewardProbability[i] = uint.Parse(rewardProbability[i]);
				}
				// priceType and priceNum are single values here, so a colon-separated value throws
				// FormatException.
				this.BszzlActivity.priceType = byte.Parse(element.Attribute("priceType").Value);
				this.BszzlActivity.priceNum = int.Parse(element.Attribute("priceNum").Value);
				this.BszzlActivity.activityDesc = element.Attribute("activityDesc").Value;
			}
		}
		return true;
	}

	/// <summary>
	/// Same result as activityDic.ContainsKey(id).
	/// </summary>
	public bool FindInCommonById(uint id)
	{
		// Linear scan over all pairs.
		foreach (KeyValuePair<uint, ActivityConf> pair in this.activityDic)
		{
			if (pair.Key == id)
			{
				return true;
			}
		}
		return false;
	}

	public bool FindInZZLActiviityById(uint id)
	{
		// Only the single stored dial activity is compared.
		return this.BszzlActivity.id == id;
	}

	public int FindCountByType(uint typeId)
	{
		int count = 0;
		foreach (KeyValuePair<uint, ActivityConf> pair in this.activityDic)
		{
			// type is a byte compared against the widened uint argument, so a typeId above 255
			// counts nothing.
			if (pair.Value.type == typeId)
			{
				count++;
			}
		}
		return count;
	}

	public bool FindInHeroActivityById(uint id)
	{
		// Linear search in list order that returns at the first matching id.
		foreach (HeroActivityConf conf in this.heroActivityList)
		{
			if (conf.id == id)
			{
				return true;
			}
		}
		return false;
	}

	public int FindHeroActivityCountByType(uint typeId)
	{
		int count = 0;
		foreach (HeroActivityConf conf in this.heroActivityList)
		{
			// Counts hero activities whose byte type equals typeId.
			if (conf.type == typeId)
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Zero-based position of the first match, or -1: with ids [7, 9], id 9 gives 1 and id 4 gives
	/// -1.
	/// </summary>
	public int FindInHeroActivityIndexById(uint id)
	{
		int index = 0;
		foreach (HeroActivityConf conf in this.heroActivityList)
		{
			if (conf.id == id)
			{
				return index;
			}
			index++;
		}
		return -1;
	}
}

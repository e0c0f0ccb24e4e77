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
	public Dictionary<uint, ActivityConf> activityDic = new Dictionary<uint, ActivityConf>();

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
		// On Android the path is fetched through WWW and busy-waited. Non-empty text is parsed as
		// XML content instead of a path.
		if (Application.platform == RuntimePlatform.Android)
		{
			WWW wWW = new WWW(xmlFile_);
			while (!wWW.isDone)
			{
			}
			if (wWW.text.Length > 0)
			{
				xmlFile_ = wWW.text;
				loadfile = false;
				UnityEngine.Debug.Log("Task Config xml length:" + xmlFile_.Length);
			}
			wWW.Dispose();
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
		// The root must contain commonActivity, heroActivity and randomActivity. A missing section
		// is null, and its foreach throws.
		XElement xElement = xDocument.Root.Element("commonActivity");
		this.activityDic.Clear();
		foreach (XElement current in xElement.Elements())
		{
			ActivityConf activityConf = new ActivityConf();
			if (current.Name == "activity")
			{
				activityConf.id = Convert.ToUInt32(current.Attribute("id").Value);
				string value = current.Attribute("itemType").Value;
				char[] separator = new char[]
				{
					':'
				};
				// Lists are colon-separated, so "1:2:3" becomes [1, 2, 3]. An empty attribute
				// splits to one empty string and Parse throws FormatException.
				string[] array = value.Split(separator);
				activityConf.itemType = new ushort[array.Length];
				// Each list must hold fewer than 256 entries. The byte index wraps after 255 and
				// the loop never ends.
				for (byte b = 0; b < array.Length; b += 1)
				{
					activityConf.itemType[(int)b] = ushort.Parse(array[(int)b]);
				}
				activityConf.type = Convert.ToByte(current.Attribute("type").Value);
				activityConf.title = current.Attribute("title").Value;
				activityConf.titleDesc = current.Attribute("titleDesc").Value;
				activityConf.startTime = current.Attribute("startTime").Value;
				activityConf.finishTime = current.Attribute("finishTime").Value;
				activityConf.finishType = Convert.ToByte(current.Attribute("finishType").Value);
				string value2 = current.Attribute("finishCondition").Value;
				char[] separator2 = new char[]
				{
					':'
				};
				string[] array2 = value2.Split(separator2);
				// Nothing here makes the lists the same length. Code pairing them by index has to
				// allow for that.
				activityConf.finishCondition = new int[array2.Length];
				for (byte b2 = 0; b2 < array2.Length; b2 += 1)
				{
					activityConf.finishCondition[(int)b2] = int.Parse(array2[(int)b2]);
				}
				string value3 = current.Attribute("rewardType").Value;
				char[] separator3 = new char[]
				{
					':'
				};
				string[] array3 = value3.Split(separator3);
				activityConf.rewardType = new byte[array3.Length];
				for (byte b3 = 0; b3 < array3.Length; b3 += 1)
				{
					// Each reward type must fit in 0..255, otherwise this throws
					// OverflowException.
					activityConf.rewardType[(int)b3] = byte.Parse(array3[(int)b3]);
				}
				string value4 = current.Attribute("rewardNum").Value;
				char[] separator4 = new char[]
				{
					':'
				};
				string[] array4 = value4.Split(separator4);
				activityConf.rewardValue = new int[array4.Length];
				for (byte b4 = 0; b4 < array4.Length; b4 += 1)
				{
					activityConf.rewardValue[(int)b4] = int.Parse(array4[(int)b4]);
				}
				activityConf.activityDesc = current.Attribute("activityDesc").Value;
				// A duplicate activity id throws ArgumentException.
				this.activityDic.Add(activityConf.id, activityConf);
			}
		}
		XElement xElement2 = xDocument.Root.Element("heroActivity");
		// Cleared so that a reload does not repeat hero entries.
		this.heroActivityList.Clear();
		foreach (XElement current2 in xElement2.Elements())
		{
			HeroActivityConf heroActivityConf = new HeroActivityConf();
			if (current2.Name == "saleActivity")
			{
				heroActivityConf.id = Convert.ToUInt32(current2.Attribute("id").Value);
				heroActivityConf.type = Convert.ToByte(current2.Attribute("type").Value);
				heroActivityConf.title = current2.Attribute("title").Value;
				heroActivityConf.titleDesc = current2.Attribute("titleDesc").Value;
				heroActivityConf.startTime = current2.Attribute("startTime").Value;
				heroActivityConf.finishTime = current2.Attribute("finishTime").Value;
				string value5 = current2.Attribute("itemType").Value;
				char[] separator5 = new char[]
				{
					':'
				};
				string[] array5 = value5.Split(separator5);
				heroActivityConf.itemType = new ushort[array5.Length];
				for (byte b5 = 0; b5 < array5.Length; b5 += 1)
				{
					heroActivityConf.itemType[(int)b5] = ushort.Parse(array5[(int)b5]);
				}
				heroActivityConf.finishType = Convert.ToByte(current2.Attribute("finishType").Value);
				string value6 = current2.Attribute("finishCondition").Value;
				char[] separator6 = new char[]
				{
					':'
				};
				string[] array6 = value6.Split(separator6);
				heroActivityConf.finishCondition = new int[array6.Length];
				for (byte b6 = 0; b6 < array6.Length; b6 += 1)
				{
					heroActivityConf.finishCondition[(int)b6] = int.Parse(array6[(int)b6]);
				}
				string value7 = current2.Attribute("rewardType").Value;
				char[] separator7 = new char[]
				{
					':'
				};
				string[] array7 = value7.Split(separator7);
				heroActivityConf.rewardType = new byte[array7.Length];
				for (byte b7 = 0; b7 < array7.Length; b7 += 1)
				{
					heroActivityConf.rewardType[(int)b7] = byte.Parse(array7[(int)b7]);
				}
				string value8 = current2.Attribute("rewardNum").Value;
				char[] separator8 = new char[]
				{
					':'
				};
				string[] array8 = value8.Split(separator8);
				heroActivityConf.rewardValue = new int[array8.Length];
				for (byte b8 = 0; b8 < array8.Length; b8 += 1)
				{
					heroActivityConf.rewardValue[(int)b8] = int.Parse(array8[(int)b8]);
				}
				heroActivityConf.activityDesc = current2.Attribute("activityDesc").Value;
				string value9 = current2.Attribute("priceType").Value;
				char[] separator9 = new char[]
				{
					':'
				};
				string[] array9 = value9.Split(separator9);
				heroActivityConf.priceType = new ushort[array9.Length];
				for (byte b9 = 0; b9 < array9.Length; b9 += 1)
				{
					heroActivityConf.priceType[(int)b9] = ushort.Parse(array9[(int)b9]);
				}
				string value10 = current2.Attribute("priceNum").Value;
				char[] separator10 = new char[]
				{
					':'
				};
				string[] array10 = value10.Split(separator10);
				// Prices must fit in 0..65535.
				heroActivityConf.priceNum = new ushort[array10.Length];
				for (byte b10 = 0; b10 < array10.Length; b10 += 1)
				{
					heroActivityConf.priceNum[(int)b10] = ushort.Parse(array10[(int)b10]);
				}
				heroActivityConf.activityDesc = current2.Attribute("activityDesc").Value;
				// List.Add does not check ids, so duplicates are kept in file order.
				this.heroActivityList.Add(heroActivityConf);
			}
		}
		XElement xElement3 = xDocument.Root.Element("randomActivity");
		// Reset once; the dialActivity child fills it, whatever other children follow.
		this.BszzlActivity = default(BSZZLActivityConf);
		foreach (XElement current3 in xElement3.Elements())
		{
			if (current3.Name == "dialActivity")
			{
				this.BszzlActivity.id = Convert.ToUInt32(current3.Attribute("id").Value);
				this.BszzlActivity.type = Convert.ToByte(current3.Attribute("type").Value);
				this.BszzlActivity.title = current3.Attribute("title").Value;
				this.BszzlActivity.titleDesc = current3.Attribute("titleDesc").Value;
				this.BszzlActivity.startTime = current3.Attribute("startTime").Value;
				this.BszzlActivity.finishTime = current3.Attribute("finishTime").Value;
				this.BszzlActivity.finishType = Convert.ToByte(current3.Attribute("finishType").Value);
				string value11 = current3.Attribute("itemType").Value;
				char[] separator11 = new char[]
				{
					':'
				};
				string[] array11 = value11.Split(separator11);
				this.BszzlActivity.itemType = new ushort[array11.Length];
				for (byte b11 = 0; b11 < array11.Length; b11 += 1)
				{
					this.BszzlActivity.itemType[(int)b11] = ushort.Parse(array11[(int)b11]);
				}
				string value12 = current3.Attribute("finishCondition").Value;
				char[] separator12 = new char[]
				{
					':'
				};
				string[] array12 = value12.Split(separator12);
				// Unlike the other sections, conditions here are ushort, so negative values throw.
				this.BszzlActivity.finishCondition = new ushort[array12.Length];
				for (byte b12 = 0; b12 < array12.Length; b12 += 1)
				{
					this.BszzlActivity.finishCondition[(int)b12] = ushort.Parse(array12[(int)b12]);
				}
				string value13 = current3.Attribute("rewardType").Value;
				char[] separator13 = new char[]
				{
					':'
				};
				string[] array13 = value13.Split(separator13);
				this.BszzlActivity.rewardType = new byte[array13.Length];
				for (byte b13 = 0; b13 < array13.Length; b13 += 1)
				{
					this.BszzlActivity.rewardType[(int)b13] = byte.Parse(array13[(int)b13]);
				}
				string value14 = current3.Attribute("rewardNum").Value;
				char[] separator14 = new char[]
				{
					':'
				};
				string[] array14 = value14.Split(separator14);
				this.BszzlActivity.rewardNum = new uint[array14.Length];
				for (byte b14 = 0; b14 < array14.Length; b14 += 1)
				{
					this.BszzlActivity.rewardNum[(int)b14] = uint.Parse(array14[(int)b14]);
				}
				string value15 = current3.Attribute("rewardProbability").Value;
				char[] separator15 = new char[]
				{
					':'
				};
				string[] array15 = value15.Split(separator15);
				this.BszzlActivity.rewardProbability = new uint[array15.Length];
				for (byte b15 = 0; b15 < array15.Length; b15 += 1)
				{
					this.BszzlActivity.rewardProbability[(int)b15] = uint.Parse(array15[(int)b15]);
				}
				// Price type and price number are single values here, not lists.
				this.BszzlActivity.priceType = byte.Parse(current3.Attribute("priceType").Value);
				this.BszzlActivity.priceNum = int.Parse(current3.Attribute("priceNum").Value);
				this.BszzlActivity.activityDesc = current3.Attribute("activityDesc").Value;
			}
		}
		return true;
	}

	/// <summary>
	/// Same result as activityDic.ContainsKey(id). The int casts keep equality for every uint.
	/// </summary>
	public bool FindInCommonById(uint id)
	{
		foreach (KeyValuePair<uint, ActivityConf> current in this.activityDic)
		{
			if ((int)current.Key == (int)id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only one dial activity is held. When none loaded, its id is 0.
	/// </summary>
	public bool FindInZZLActiviityById(uint id)
	{
		uint id2 = this.BszzlActivity.id;
		return id2 == id;
	}

	/// <summary>
	/// type is a byte, so a typeId above 255 never matches.
	/// </summary>
	public int FindCountByType(uint typeId)
	{
		int num = 0;
		foreach (KeyValuePair<uint, ActivityConf> current in this.activityDic)
		{
			if ((int)current.Value.type == (int)typeId)
			{
				num++;
			}
		}
		return num;
	}

	public bool FindInHeroActivityById(uint id)
	{
		foreach (HeroActivityConf current in this.heroActivityList)
		{
			if ((int)current.id == (int)id)
			{
				return true;
			}
		}
		return false;
	}

	public int FindHeroActivityCountByType(uint typeId)
	{
		int num = 0;
		foreach (HeroActivityConf current in this.heroActivityList)
		{
			if ((int)current.type == (int)typeId)
			{
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Returns the position in file order of the first entry with this id, or -1 if there is none.
	/// </summary>
	public int FindInHeroActivityIndexById(uint id)
	{
		int num = 0;
		foreach (HeroActivityConf current in this.heroActivityList)
		{
			if ((int)current.id == (int)id)
			{
				return num;
			}
			num++;
		}
		return -1;
	}
}

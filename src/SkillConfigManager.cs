/*
 * Loads skill definitions from an XML document into a lazily created single instance and serves
 * lookups and text-key prefixes. LoadSkillConf reads each Skill child of the root, parses its
 * attributes (several of them colon-separated lists) into a SkillConf, stores the first config
 * seen for each id in m_localSkillConf, and appends every id it reads to m_skillIdList. Neither
 * collection is cleared, so repeated loads accumulate. getSkillConfById reads the dictionary, and
 * the three name methods rewrite a string into a prefixed key.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
public class SkillConfigManager
{
	/// <summary>
	/// Byte copies of the element enum values, usable wherever a constant byte is required, such as
	/// case labels.
	/// </summary>
	public const byte WIND = (byte)ElementEnum.WIND;
	public const byte EARTH = (byte)ElementEnum.EARTH;
	public const byte WATER = (byte)ElementEnum.WATER;
	public const byte FIRE = (byte)ElementEnum.FIRE;
	/// <summary>
	/// 技能列表 ， key：技能id  value ：技能配置
	/// </summary>
	public Dictionary<UInt16, SkillConf> m_localSkillConf = new Dictionary<UInt16, SkillConf>();
	/// <summary>
	/// Id列表，用来存储读取出来的技能 ，包含重复的
	/// </summary>
	public List<UInt16> m_skillIdList = new List<UInt16>();

	private SkillConfigManager()
	{
	}

	static SkillConfigManager s_instance = null;

	public static SkillConfigManager Instance()
	{
		// No locking is used: the first call creates the instance and later calls return it.
		if (s_instance == null)
		{
			s_instance = new SkillConfigManager();
		}
		return s_instance;
	}

	public bool getSkillConfById(UInt16 id_, out SkillConf data)
	{
		return m_localSkillConf.TryGetValue(id_, out data);
	}
	public void GetSkillName(ref string strName_)
	{
		// Rewrites the caller's string in place: "12" becomes "skill_name_12". The two methods
		// below work the same way with their own prefixes.
		strName_ = "skill_name_" + strName_;
	}

	public void GetSkilldescName(ref string strName_)
	{
		strName_ = "skill_desc_" + strName_;
	}

	public void GetSkillTitleName(ref string strName_)
	{
		strName_ = "skill_title_" + strName_;
	}

	public bool LoadSkillConf(string xmlFile_, bool loadfile)
	{
		XDocument xdoc = null;
		// On WP8, the argument is fetched with WWW in a busy wait that blocks the caller until it
		// finishes. A non-empty body replaces the argument and forces parsing as text; an empty
		// body leaves xmlFile_ and loadfile as they were passed.
		if (Application.platform == RuntimePlatform.WP8Player)
		{
			WWW w = new WWW(xmlFile_);
			while (!w.isDone) { }
			if(w.text.Length>0)
			{
				xmlFile_ = w.text;
				loadfile = false;
				Debug.Log("Skill Config xml length:"+xmlFile_.Length);
			}
			w.Dispose();
		}
		// When loadfile is false, xmlFile_ is the XML text itself; when true, it is a path or URI
		// for XDocument.Load.
		if(!loadfile)
		{
			xdoc = XDocument.Parse(xmlFile_);	
		}
		else
		{
			xdoc = XDocument.Load(xmlFile_);
		}

		if (xdoc == null)
		{
			return false;
		}

		XElement root = xdoc.Root;
		// Children other than Skill are skipped. Every attribute read below must be present: a
		// missing one gives null, .Value throws, and the load stops with the earlier skills
		// already stored.
		foreach (XElement element in root.Elements())
		{
			if (element.Name == "Skill")
			{
				SkillConf st = new SkillConf();		
					
				st.id = Convert.ToUInt16(element.Attribute("id").Value);
				st.skillType = Convert.ToByte(element.Attribute("skillType").Value);
                st.skillProbability = Convert.ToSingle(element.Attribute("skillProbability").Value);		
				st.preAndValue = Convert.ToByte(element.Attribute("PerAndValue").Value);
				st.values = Convert.ToSingle(element.Attribute("Value").Value);

				string str1 = element.Attribute("ChessType").Value;
				// Each colon-separated number sets that bit in chessType, so "0:2" gives 1 | 4 =
				// 5.
				string[] chessBits = str1.Split(':');
				for(byte i = 0;i<chessBits.Length;i++)
				{
					st.chessType |= (1 << (int.Parse(chessBits[i])));
				}

                st.maxLevel = Convert.ToByte(element.Attribute("MaxLevel").Value);
				st.increaseLv = Convert.ToSingle(element.Attribute("IncreaseLevel").Value);
				st.formulaType = Convert.ToByte(element.Attribute("FormulaType").Value);

				// Each colon-separated list becomes one array element per part, so "10:20:30"
				// gives three entries. An empty attribute splits into one empty part, which the
				// parse calls reject.
				string strSyntheticCardGold = element.Attribute("SyntheticCardGold").Value;
				string[] syntheticCost = strSyntheticCardGold.Split(':');
				st.syntheticCost = new float[syntheticCost.Length];
                for (int i = 0; i < syntheticCost.Length; i++)
				{
					st.syntheticCost[i] = float.Parse(syntheticCost[i]);
				}

				st.atlasName = element.Attribute("AtlasName").Value;
                st.iconName = Convert.ToUInt16(element.Attribute("IconName").Value);
				st.skillDesc = element.Attribute("SkillDesc").Value;
				st.effectFlag = element.Attribute("EffectFlag").Value;
				st.effectRelease = element.Attribute("EffectRelease").Value;

				// A repeated id is still parsed in full but is not stored, so the first definition
				// for an id wins; the id is still appended to m_skillIdList in XML order.
				bool isExist = m_localSkillConf.ContainsKey(st.id);

				string str3 = element.Attribute("UnlockType").Value;
				string[] unlockType = str3.Split(':');
				st.unlockType = new UInt16[unlockType.Length];
                for (int i = 0; i < unlockType.Length; i++)
				{
                    st.unlockType[i] = UInt16.Parse(unlockType[i]);
				}

				string str4 = element.Attribute("UnlockCondition").Value;
				string[] unlockCondition = str4.Split(':');
				st.unlockCondition = new UInt32[unlockCondition.Length];
                for (int i = 0; i < unlockCondition.Length; i++)
				{
                    st.unlockCondition[i] = UInt32.Parse(unlockCondition[i]);
				}

				string str5 = element.Attribute("SuccessRateGold").Value;
				string[] successRGold = str5.Split(':');
				st.successRateGold = new UInt16[successRGold.Length];
                for (int i = 0; i < successRGold.Length; i++)
				{
					st.successRateGold[i] = UInt16.Parse(successRGold[i]);
				}

				string str6 = element.Attribute("DiamondBaseLine").Value;
				string[] diamondBL = str6.Split(':');
				st.diamondBaseLine = new float[diamondBL.Length];
                for (int i = 0; i < diamondBL.Length; i++)
				{
					st.diamondBaseLine[i] = float.Parse(diamondBL[i]);
				}

			    string str7 = element.Attribute("SkillEffect").Value;
			    string[] effectChess = str7.Split(':');
				st.effectChess = new byte[effectChess.Length];
			    for (int i = 0; i < effectChess.Length; i++)
			    {
					st.effectChess[i] = Convert.ToByte(effectChess[i]);
			    }

					
                st.effectChessNum = Convert.ToByte(element.Attribute("EffectChessNum").Value);
				if (!isExist)
				{
                    m_localSkillConf.Add(st.id,st);
				}

				m_skillIdList.Add(st.id);
				
			}
		}
		return true;
	}
}

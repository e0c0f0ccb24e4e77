/*
 * Reads the hero rows of cardInfoConf.xml into one list kept in file order, on the single instance
 * that Instance() creates on first use. Load fills the list and getHeroConfById searches it by id;
 * GetHeroName only builds a text key from an id string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// Holds the heroes read from cardInfoConf.xml (Hero rows; lists are colon-separated), in file
/// order.
/// </summary>
public class HeroConfigManager
{
	public List<HeroConf> m_localAllHeroConf = new List<HeroConf>();

	private HeroConfigManager()
	{
	}

	static HeroConfigManager s_instance = null;

	public static HeroConfigManager Instance()
	{
		if (s_instance == null)
		{
			s_instance = new HeroConfigManager();
		}
		return s_instance;
	}

	public bool getHeroConfById(ushort id_, out HeroConf data_)
	{
		// The search is linear, so when two rows share an id the first one in file order wins.
		int index = m_localAllHeroConf.FindIndex(conf => conf.id == id_);
		// A miss yields a fresh HeroConf rather than null, so callers must test the return value.
		data_ = index >= 0 ? m_localAllHeroConf[index] : new HeroConf();
		return index >= 0;
	}

	/// <summary>
	/// Turns a hero id into its text key, e.g. "3" becomes "hero_name_3".
	/// </summary>
	public void GetHeroName(ref string strName_)
	{
		strName_ = "hero_name_" + strName_;
	}

	public bool Load(string xmlFile_, bool loadfile)
	{
		XDocument xdoc = loadfile ? XDocument.Load(xmlFile_) : XDocument.Parse(xmlFile_);
		// Clearing first makes a reload replace the whole list. A row with a missing attribute or
		// an unparsable number throws, and only the rows read before it stay.
		m_localAllHeroConf.Clear();
		foreach (XElement element in xdoc.Root.Elements("Hero"))
		{
			HeroConf st = new HeroConf();
			st.id = Convert.ToUInt16(element.Attribute("id").Value);
			st.initLevel = Convert.ToByte(element.Attribute("initLevel").Value);
			st.maxLevel = Convert.ToByte(element.Attribute("maxLevel").Value);
			// Colon lists become arrays, e.g. "5:10:15" gives {5, 10, 15}.
			st.attack = Array.ConvertAll(element.Attribute("attack").Value.Split(':'), Convert.ToUInt16);
			st.attackCoefficient = Array.ConvertAll(element.Attribute("attackCoefficient").Value.Split(':'), Convert.ToSingle);
			st.unLockType = Array.ConvertAll(element.Attribute("unLockType").Value.Split(':'), Convert.ToUInt16);
			st.unLockCondition = Array.ConvertAll(element.Attribute("unLockCondition").Value.Split(':'), Convert.ToUInt32);
			st.diamondBaseLine = Array.ConvertAll(element.Attribute("diamondBaseLine").Value.Split(':'), Convert.ToSingle);
			st.baseSyntheticCostGold = Array.ConvertAll(element.Attribute("baseSyntheticCostGold").Value.Split(':'), Convert.ToSingle);
			st.successRateGold = new List<ushort>(Array.ConvertAll(element.Attribute("successRateGold").Value.Split(':'), Convert.ToUInt16));
			st.allSkillId = Array.ConvertAll(element.Attribute("allSkillId").Value.Split(':'), Convert.ToUInt16);
			st.iconName = Convert.ToUInt16(element.Attribute("iconName").Value);
			m_localAllHeroConf.Add(st);
		}
		return true;
	}
}

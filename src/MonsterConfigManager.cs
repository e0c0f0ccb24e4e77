/*
 * Reads the monsters of monsterConf.xml into a private map keyed by id, on the single instance
 * that Instance() creates. GetMonsterConf looks one up and GetMonsterName builds its text key.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// Holds the monsters read from monsterConf.xml (Monster rows).
/// </summary>
public class MonsterConfigManager
{
	Dictionary<ushort, MonsterConf> m_monsters = new Dictionary<ushort, MonsterConf>();

	private MonsterConfigManager()
	{
	}

	static MonsterConfigManager s_instance = null;

	public static MonsterConfigManager Instance()
	{
		if (s_instance == null)
		{
			s_instance = new MonsterConfigManager();
		}
		return s_instance;
	}

	public bool GetMonsterConf(ushort id_, out MonsterConf conf_)
	{
		// Returns false on a miss, with conf_ at its default.
		return m_monsters.TryGetValue(id_, out conf_);
	}

	/// <summary>
	/// Turns a monster id into its text key, e.g. "3" becomes "monster_name_3".
	/// </summary>
	public void GetMonsterName(ref string strName_)
	{
		strName_ = "monster_name_" + strName_;
	}

	public bool Load(string xmlFile_, bool loadfile)
	{
		XDocument xdoc = loadfile ? XDocument.Load(xmlFile_) : XDocument.Parse(xmlFile_);
		// Each row must carry all six attributes. A missing one throws at .Value and stops the
		// load, keeping the rows already stored.
		foreach (XElement element in xdoc.Root.Elements("Monster"))
		{
			MonsterConf st = new MonsterConf();
			st.id = Convert.ToUInt16(element.Attribute("id").Value);
			st.level = Convert.ToByte(element.Attribute("level").Value);
			st.element = Convert.ToByte(element.Attribute("element").Value);
			st.attack = Convert.ToUInt16(element.Attribute("attack").Value);
			st.skillId = Convert.ToUInt16(element.Attribute("skillId").Value);
			st.iconName = Convert.ToUInt16(element.Attribute("iconName").Value);
			// A repeated id keeps the last row read.
			m_monsters[st.id] = st;
		}
		return true;
	}
}

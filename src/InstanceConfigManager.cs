/*
 * Reads the stage rows of instance.xml, each with its Monster children, and files each stage into
 * one of three maps by id range, on the single instance that Instance() creates. A lookup by id
 * tries the general, difficult and purgatory maps in that order; GlobalRef.GetStar reads a stage's
 * star score through it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// Holds the stages read from instance.xml (Instance rows with Monster children): ids below 1000
/// are general stages, 1001-1999 difficult ones and 2001-2999 purgatory ones.
/// </summary>
public class InstanceConfigManager
{
	public Dictionary<ushort, InstanceConf> m_generalInstances = new Dictionary<ushort, InstanceConf>();
	public Dictionary<ushort, InstanceConf> m_diffcultInstances = new Dictionary<ushort, InstanceConf>();
	public Dictionary<ushort, InstanceConf> m_purgatoryInstances = new Dictionary<ushort, InstanceConf>();

	private InstanceConfigManager()
	{
	}

	static InstanceConfigManager s_instance = null;

	public static InstanceConfigManager Instance()
	{
		if (s_instance == null)
		{
			s_instance = new InstanceConfigManager();
		}
		return s_instance;
	}

	public bool getConfbyId(ushort id_, out InstanceConf conf_)
	{
		// The || short-circuits, so the first map that holds the id answers. On a miss, conf_
		// comes out as the default left by the last TryGetValue.
		return m_generalInstances.TryGetValue(id_, out conf_) || m_diffcultInstances.TryGetValue(id_, out conf_) || m_purgatoryInstances.TryGetValue(id_, out conf_);
	}

	public bool Load(string xmlFile_, bool loadfile)
	{
		XDocument xdoc = loadfile ? XDocument.Load(xmlFile_) : XDocument.Parse(xmlFile_);
		// Nothing is cleared first, so a second Load overwrites stages that share an id and keeps
		// the others.
		foreach (XElement element in xdoc.Root.Elements("Instance"))
		{
			InstanceConf st = new InstanceConf();
			st.id = Convert.ToUInt16(element.Attribute("id").Value);
			st.type = Convert.ToByte(element.Attribute("type").Value);
			st.stamina = Convert.ToByte(element.Attribute("stamina").Value);
			st.star = Convert.ToUInt32(element.Attribute("star").Value);
			st.gold = Convert.ToUInt16(element.Attribute("gold").Value);
			List<EnemyMonsterConf> monsters = new List<EnemyMonsterConf>();
			foreach (XElement m in element.Elements("Monster"))
			{
				EnemyMonsterConf monster = new EnemyMonsterConf();
				monster.id = Convert.ToUInt16(m.Attribute("id").Value);
				monster.level = Convert.ToByte(m.Attribute("level").Value);
				monster.stepLimit = Convert.ToSingle(m.Attribute("stepLimit").Value);
				monsters.Add(monster);
			}
			// Monsters keep their file order, and a stage with no Monster children gets an empty
			// array.
			st.monsters = monsters.ToArray();
			st.chessRandom = Array.ConvertAll(element.Attribute("chessRandom").Value.Split(':'), Convert.ToUInt16);
			st.startRewardType = Convert.ToUInt16(element.Attribute("startRewardType").Value);
			st.startRewardNum = Convert.ToUInt32(element.Attribute("startRewardNum").Value);
			st.unlockId = Array.ConvertAll(element.Attribute("unlockId").Value.Split(':'), Convert.ToUInt16);
			st.frozenSpreadTime = Convert.ToSingle(element.Attribute("frozenSpreadTime").Value);
			st.frozenSpreadDirection = Convert.ToByte(element.Attribute("frozenSpreadDirection").Value);
			st.frozenStrikeProbability = Convert.ToUInt16(element.Attribute("frozenStrikeProbability").Value);
			st.frozenMaxNum = Convert.ToUInt16(element.Attribute("frozenMaxNum").Value);
			// By this code, id 1000 itself goes to the difficult map, and every id from 2000 up,
			// e.g. 2500 or 3001, goes to the purgatory map.
			if (st.id < 1000)
			{
				m_generalInstances[st.id] = st;
			}
			else if (st.id < 2000)
			{
				m_diffcultInstances[st.id] = st;
			}
			else
			{
				m_purgatoryInstances[st.id] = st;
			}
		}
		return true;
	}
}

/*
 * Reads the tower floors of missionConf.xml into the public m_mission map, keyed by floor id, on
 * the single instance that Instance() creates. Callers read the map directly, since the class has
 * no lookup method.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// Holds the endless-tower floors read from missionConf.xml (Mission rows), keyed by floor number
/// from 1.
/// </summary>
public class MissionConfigManager
{
	public Dictionary<ushort, MissionConf> m_mission = new Dictionary<ushort, MissionConf>();

	private MissionConfigManager()
	{
	}

	static MissionConfigManager s_instance = null;

	public static MissionConfigManager Instance()
	{
		if (s_instance == null)
		{
			s_instance = new MissionConfigManager();
		}
		return s_instance;
	}

	public bool Load(string xmlFile_, bool loadfile)
	{
		// When loadfile is true, xmlFile_ is a path; when it is false, xmlFile_ is the XML text
		// itself.
		XDocument xdoc = loadfile ? XDocument.Load(xmlFile_) : XDocument.Parse(xmlFile_);
		foreach (XElement element in xdoc.Root.Elements("Mission"))
		{
			MissionConf st = new MissionConf();
			st.id = Convert.ToUInt16(element.Attribute("id").Value);
			st.monsterId = Convert.ToUInt16(element.Attribute("monsterId").Value);
			// limitTime is a byte, so a value above 255 makes Convert throw OverflowException and
			// stops the load at that row.
			st.limitTime = Convert.ToByte(element.Attribute("limitTime").Value);
			st.passGrade = Convert.ToUInt32(element.Attribute("passGrade").Value);
			st.rewardType = Convert.ToByte(element.Attribute("rewardType").Value);
			st.rewardNum = Convert.ToUInt16(element.Attribute("rewardNum").Value);
			st.chessRandom = Array.ConvertAll(element.Attribute("chessRandom").Value.Split(':'), Convert.ToUInt16);
			st.frozenSpreadTime = Convert.ToSingle(element.Attribute("frozenSpreadTime").Value);
			st.frozenSpreadDirection = Convert.ToByte(element.Attribute("frozenSpreadDirection").Value);
			st.frozenStrikeProbability = Convert.ToUInt16(element.Attribute("frozenStrikeProbability").Value);
			st.frozenMaxNum = Convert.ToUInt16(element.Attribute("frozenMaxNum").Value);
			// With the indexer, a repeated floor id keeps the last row, and a reload overwrites
			// entries without clearing the map.
			m_mission[st.id] = st;
		}
		return true;
	}
}

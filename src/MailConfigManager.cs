/*
 * Reads the mail templates of mailConf.xml into a private map keyed by mailId, on the single
 * instance that Instance() creates; GetMailConfById is the only read path.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// Holds the mail templates read from mailConf.xml (Mail rows), keyed by template id.
/// </summary>
public class MailConfigManager
{
	Dictionary<ushort, MailConf> m_mails = new Dictionary<ushort, MailConf>();

	private MailConfigManager()
	{
	}

	static MailConfigManager s_instance = null;

	public static MailConfigManager Instance()
	{
		if (s_instance == null)
		{
			s_instance = new MailConfigManager();
		}
		return s_instance;
	}

	public bool GetMailConfById(ushort id_, out MailConf conf_)
	{
		// A miss returns false with conf_ left at its default.
		return m_mails.TryGetValue(id_, out conf_);
	}

	public bool Load(string xmlFile_, bool loadfile)
	{
		XDocument xdoc = loadfile ? XDocument.Load(xmlFile_) : XDocument.Parse(xmlFile_);
		foreach (XElement element in xdoc.Root.Elements("Mail"))
		{
			MailConf st = new MailConf();
			st.mailId = Convert.ToUInt16(element.Attribute("mailId").Value);
			st.mailType = Convert.ToByte(element.Attribute("mailType").Value);
			st.strContent = element.Attribute("strContent").Value;
			st.Type = Convert.ToByte(element.Attribute("Type").Value);
			st.mailNumber = Convert.ToUInt32(element.Attribute("mailNumber").Value);
			// This is an indexer assignment, so a later row with the same mailId replaces the
			// earlier one instead of throwing, and a reload does the same.
			m_mails[st.mailId] = st;
		}
		return true;
	}
}

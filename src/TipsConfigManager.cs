/*
 * Loads tip entries (id, type and text) from the Tips children of an XML root into a dictionary on
 * a lazily created single instance, and returns a tip's text by its id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class TipsConfigManager
{
	public Dictionary<UInt16, TipsConf> m_tipsConfs = new Dictionary<UInt16, TipsConf>();

	private TipsConfigManager()
	{
	}
	
	public static TipsConfigManager s_instance = null;
	public static TipsConfigManager Instance()
	{
		if (s_instance == null)
		{
			s_instance = new TipsConfigManager();
		}
		return s_instance;
	}
	
	public bool LoadTipsConf(string xmlFile_, bool loadfile)
	{
		XDocument xdoc = null;
		// On WP8, a blocking WWW fetch whose non-empty body is parsed as text; otherwise loadfile
		// chooses between a path and XML text.
		if (Application.platform == RuntimePlatform.WP8Player)
		{
			WWW w = new WWW(xmlFile_);
			while (!w.isDone) { }
			if(w.text.Length>0)
			{
				xmlFile_ = w.text;
				loadfile = false;
				Debug.Log("tips xml length:"+xmlFile_.Length);
			}
			w.Dispose();
		}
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
		foreach (XElement element in root.Elements())
		{
			if (element.Name == "Tips")
			{
                TipsConf st = new TipsConf();
				st.id = UInt16.Parse(element.Attribute("id").Value);
				st.TipsType = byte.Parse(element.Attribute("TipsType").Value);
				st.TipsInfo = element.Attribute("TipsInfo").Value;
				// Add throws on a repeated id, and the dictionary is never cleared, so loading the
				// same data twice throws at its first entry.
				m_tipsConfs.Add(st.id,st);
			
			}
		}
		
		return true;
	}

	public string GetTipsInfoById(ushort tipsId_)
	{
		// An unknown id throws KeyNotFoundException rather than returning a default.
		return m_tipsConfs[tipsId_].TipsInfo;
	}
}

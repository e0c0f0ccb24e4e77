/*
 * Collects first-name and second-name strings from the Txt children of an XML root into two
 * dictionaries, keyed by separate running indexes that start at zero, on a lazily created single
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;
public class TextConfigManager
{
    public Dictionary<int, string> m_localFirstNameInfo = new Dictionary<int, string>();
    public Dictionary<int, string> m_localSecNameInfo = new Dictionary<int, string>();

	private TextConfigManager()
	{
	}

	static TextConfigManager s_instance = null;

	public static TextConfigManager Instance()
	{
		if (s_instance == null) s_instance = new TextConfigManager();
		return s_instance;
	}

	public bool Load(string xmlFile_, bool loadfile)
	{
		XDocument xdoc = null;
		// On WP8, a blocking WWW fetch whose non-empty body is parsed as text. Otherwise, loadfile
		// chooses between a path (true) and XML text (false).
		if (Application.platform == RuntimePlatform.WP8Player)
		{
			WWW w = new WWW(xmlFile_);
			while (!w.isDone) { }
			if(w.text.Length>0)
			{
				xmlFile_ = w.text;
				loadfile = false;
				Debug.Log("Text Config xml length:"+xmlFile_.Length);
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

		// Each counter advances only when its attribute is present, so the keys stay dense. For
		// example, a Txt with only firstName and then a Txt with both give first names at 0 and 1
		// and a second name at 0.
		int i_first = 0, i_sec = 0;
		XElement root = xdoc.Root;
		foreach (XElement element in root.Elements())
		{
			if (element.Name == "Txt")
			{
                if (element.Attribute("firstName") != null)
                {
                    // The counters restart at zero on each call, so on a later call key 0 is
                    // already present, nothing is added and the counter never moves; a non-empty
                    // dictionary stays unchanged.
                    bool isExistfirst = m_localFirstNameInfo.ContainsKey(i_first);
                    if (!isExistfirst)
                    {
                        m_localFirstNameInfo.Add(i_first, element.Attribute("firstName").Value);
                        i_first++;
                    }
                }
				if (element.Attribute("secName")!=null)
				{
					bool isExistsec = m_localSecNameInfo.ContainsKey(i_sec);
					if (!isExistsec)
					{
						m_localSecNameInfo.Add(i_sec, element.Attribute("secName").Value);
						i_sec++;
					}
				}				
			}
		}
		return true;
	}
}

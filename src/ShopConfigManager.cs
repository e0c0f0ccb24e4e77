/*
 * Reads the shop's Item rows and Vip rows from one XML document into two dictionaries keyed by
 * itemId, on a single instance created on first use. Callers get that instance through Instance(),
 * call Load, then look rows up with GetShopConf or read the dictionaries directly.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// Holds the shop items (Item rows: diamond packs 1011-1016, gold packs 7001-7006, fight props
/// 10001-10006) and the VIP packages (Vip rows, levels 1-3) read from shopConf.xml.
/// </summary>
public class ShopConfigManager
{
	public Dictionary<ushort, ShopConf> m_saleItems = new Dictionary<ushort, ShopConf>();
	public Dictionary<ushort, ShopVipConf> m_vipItems = new Dictionary<ushort, ShopVipConf>();

	private ShopConfigManager()
	{
	}

	static ShopConfigManager s_instance = null;

	public static ShopConfigManager Instance()
	{
		if (s_instance == null)
		{
			s_instance = new ShopConfigManager();
		}
		return s_instance;
	}

	/// <summary>
	/// Returns false, with conf_ left at its type's default, when no Item row with this itemId has
	/// been loaded.
	/// </summary>
	public bool GetShopConf(ushort id_, out ShopConf conf_)
	{
		return m_saleItems.TryGetValue(id_, out conf_);
	}

	/// <summary>
	/// With loadfile true, xmlFile_ is a path; with false, it is the XML text itself. Rows are
	/// added to what is already there, and a repeated itemId keeps the last row read. A missing
	/// attribute or a non-numeric value throws, so the result is true or an exception, never false.
	/// </summary>
	public bool Load(string xmlFile_, bool loadfile)
	{
		XDocument xdoc = loadfile ? XDocument.Load(xmlFile_) : XDocument.Parse(xmlFile_);
		foreach (XElement element in xdoc.Root.Elements("Item"))
		{
			ShopConf st = new ShopConf();
			st.itemId = Convert.ToUInt16(element.Attribute("itemId").Value);
			st.type = Convert.ToByte(element.Attribute("type").Value);
			st.money = Convert.ToSingle(element.Attribute("money").Value);
			st.diamond = Convert.ToUInt32(element.Attribute("diamond").Value);
			st.label = Convert.ToByte(element.Attribute("label").Value);
			m_saleItems[st.itemId] = st;
		}
		foreach (XElement element in xdoc.Root.Elements("Vip"))
		{
			ShopVipConf st = new ShopVipConf();
			st.itemId = Convert.ToUInt16(element.Attribute("itemId").Value);
			st.dailyGold = Convert.ToUInt16(element.Attribute("dailyGold").Value);
			st.holdStaminaCount = Convert.ToUInt16(element.Attribute("holdStaminaCount").Value);
			st.freeItemCount = Convert.ToUInt16(element.Attribute("freeItemCount").Value);
			st.buyStaminacount = Convert.ToUInt16(element.Attribute("buyStaminacount").Value);
			st.maxStaminaLimit = Convert.ToUInt16(element.Attribute("maxStaminaLimit").Value);
			st.itemPriceDiscount = Convert.ToSingle(element.Attribute("itemPriceDiscount").Value);
			st.day = Convert.ToUInt16(element.Attribute("day").Value);
			st.diamond = Convert.ToUInt16(element.Attribute("diamond").Value);
			m_vipItems[st.itemId] = st;
		}
		return true;
	}
}

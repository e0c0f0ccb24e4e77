/*
 * Runs the shop screen, which shows either a diamond shop or a gold shop chosen by the static
 * s_shopType. It fills each item's amount and price labels from ShopConfigManager and keeps the
 * player's gold and diamond counters current. Gold purchases go through a confirm window: the item
 * id, parsed from the clicked object's name, is sent as a gold-buy command, and ShowBuyGoldOk then
 * hides the wait overlay and shows a result popup. OC_ConfirmBuy forwards a receipt string to the
 * server as a buy request. The m_BuySthPressed flag blocks a second gold purchase while one is
 * pending.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class Shop : MonoBehaviour {
	
	public UILabel m_gold;
	public UILabel m_diamond;
	public GameObject m_diamondShop;
	public GameObject m_goldShop;

	#region Portion of diamond shop
	#region Diamond label
	public UILabel m_diamondNum_1011;
	public UILabel m_diamondPrice_1011;
	public UILabel m_diamondNum_1012;
	public UILabel m_diamondPrice_1012;
	public UILabel m_diamondNum_1013;
	public UILabel m_diamondPrice_1013;
	public UILabel m_diamondNum_1014;
	public UILabel m_diamondPrice_1014;
	public UILabel m_diamondNum_1015;
	public UILabel m_diamondPrice_1015;
	public UILabel m_diamondNum_1016;
	public UILabel m_diamondPrice_1016;
	#endregion

	#region iAP Functions
	/// <summary>
	/// Resolved against native code linked into the player itself ("__Internal"), the way iOS
	/// native plugins are bound.
	/// </summary>
	[DllImport ("__Internal", EntryPoint = "BuyProduct")]
	private static extern void BuyProduct(int itemId_);
	
	[DllImport ("__Internal", EntryPoint = "BuyDiamondOk")]
	private static extern void BuyDiamondOk();
	#endregion
	#endregion

	#region Portion of gold shop
	#region Gold label
	public UILabel m_goldNum_7001;
	public UILabel m_goldPrice_7001;
	public UILabel m_goldNum_7002;
	public UILabel m_goldPrice_7002;
	public UILabel m_goldNum_7003;
	public UILabel m_goldPrice_7003;
	public UILabel m_goldNum_7004;
	public UILabel m_goldPrice_7004;
	public UILabel m_goldNum_7005;
	public UILabel m_goldPrice_7005;
	public UILabel m_goldNum_7006;
	public UILabel m_goldPrice_7006;

	/// <summary>
	/// Item id awaiting confirmation; 0 means none is selected, and OnConfirmBuyGoldClick sends
	/// nothing in that case.
	/// </summary>
	private ushort m_selectedItemId;
	#endregion

	public GameObject m_confirmBuyWindow;

	public GameObject m_buyGoldOk;
	/// <summary>
	/// Time.time when a successful gold-buy popup appeared; 0 means no auto-hide timer is running,
	/// and Update hides the popup 2 seconds later.
	/// </summary>
	private float m_buyOkStartTime;
	#endregion

	/// <summary>
	/// Static, so it keeps its value across scene loads and is read once in Start; 0 shows
	/// diamonds, 1 shows gold, and any other value leaves both panels as they are.
	/// </summary>
	public static byte s_shopType = 0; // Default shop type.
	/// <summary>
	/// Chooses the scene OnReturnClick loads: 0 loads Main, 1 and 4 load Instance, 2 and 3 load
	/// Hero on the list or detail surface; other values load nothing.
	/// </summary>
	public static byte s_shopReturnLevel; // Return lavel.

	/// <summary>
	/// Guards the gold purchase flow: set when the confirm window opens or a successful result
	/// shows, and cleared on confirm, cancel, popup dismissal, the 2 second timeout or
	/// OC_StopLoading.
	/// </summary>
	private bool m_BuySthPressed;

	/// <summary>
	/// Found by path in Start and refreshed both when a gold purchase is confirmed and when its
	/// result arrives.
	/// </summary>
	private UIPanel m_panel;

	void Start () {		
		m_BuySthPressed = false;
		RefShopRoleInfo();
		SwitchShopType();
		InitShopData();	

		if(s_shopType == 0)
		{
			GlobalRef.DoUILogReq(EUILog.UILOG_BUY_DIAMOND);
		}
		else
		{
			GlobalRef.DoUILogReq(EUILog.UILOG_BUY_GOLD);
		}

		GameObject mainPanel = GameObject.Find ("UI Root (2D)/Camera/Anchor/MainPanel");
		if (mainPanel != null) {
						m_panel = mainPanel.transform.GetComponent<UIPanel> ();
				}
		
	}

	void Update() 
	{
		// Polls every 60th frame, so the counters can trail a change to the cached role data by
		// about a second at 60 fps.
		if(Time.frameCount % 60 == 0)
		{
			RefShopRoleInfo();
		}
		// A zero start time means no timer; once 2 seconds pass, the success popup closes and
		// purchases are unlocked again.
		if (m_buyOkStartTime > 0 && Time.time - m_buyOkStartTime > 2.0f) 
		{
			m_BuySthPressed = false;
			m_buyGoldOk.SetActive(false);
			m_buyOkStartTime = 0;
		}
	}
	
	void InitShopData()
	{
		ShopConf shopConf;
		#region Get & fill diamond value to label
		shopConf = new ShopConf();
		// GetShopConf reports whether the id exists, and labels for missing ids keep their
		// existing text. Diamond items show the diamond field as the amount and money as the
		// price.
		if ( ShopConfigManager.Instance().GetShopConf(1011, out shopConf) ) 
		{
			m_diamondNum_1011.text = shopConf.diamond + " ";
			m_diamondPrice_1011.text = shopConf.money + " ";
		}

		if ( ShopConfigManager.Instance().GetShopConf(1012, out shopConf) ) 
		{
			m_diamondNum_1012.text = shopConf.diamond + " ";
			m_diamondPrice_1012.text = shopConf.money + " ";
		}
		
		if ( ShopConfigManager.Instance().GetShopConf(1013, out shopConf) ) 
		{
			m_diamondNum_1013.text = shopConf.diamond + " ";
			m_diamondPrice_1013.text = shopConf.money + " ";
		}
		
		if ( ShopConfigManager.Instance().GetShopConf(1014, out shopConf) ) 
		{
			m_diamondNum_1014.text = shopConf.diamond + " ";
			m_diamondPrice_1014.text = shopConf.money + " ";
		}
		
		if ( ShopConfigManager.Instance().GetShopConf(1015, out shopConf) ) 
		{
			m_diamondNum_1015.text = shopConf.diamond + " ";
			m_diamondPrice_1015.text = shopConf.money + " ";
		}
		
		if ( ShopConfigManager.Instance().GetShopConf(1016, out shopConf) ) 
		{
			m_diamondNum_1016.text = shopConf.diamond + " ";
			m_diamondPrice_1016.text = shopConf.money + " ";
		}
		#endregion

		#region Get & fill gold value to label
		// Gold items swap the fields: money fills the amount label and diamond fills the price
		// label.
		if ( ShopConfigManager.Instance().GetShopConf(7001, out shopConf) ) 
		{
			m_goldNum_7001.text = shopConf.money + " ";
			m_goldPrice_7001.text = shopConf.diamond + " ";
		}

		if ( ShopConfigManager.Instance().GetShopConf(7002, out shopConf) ) 
		{
			m_goldNum_7002.text = shopConf.money + " ";
			m_goldPrice_7002.text = shopConf.diamond + " ";
		}
		
		if ( ShopConfigManager.Instance().GetShopConf(7003, out shopConf) ) 
		{
			m_goldNum_7003.text = shopConf.money + " ";
			m_goldPrice_7003.text = shopConf.diamond + " ";
		}
		
		if ( ShopConfigManager.Instance().GetShopConf(7004, out shopConf) ) 
		{
			m_goldNum_7004.text = shopConf.money + " ";
			m_goldPrice_7004.text = shopConf.diamond + " ";
		}
		
		if ( ShopConfigManager.Instance().GetShopConf(7005, out shopConf) ) 
		{
			m_goldNum_7005.text = shopConf.money + " ";
			m_goldPrice_7005.text = shopConf.diamond + " ";
		}
		
		if ( ShopConfigManager.Instance().GetShopConf(7006, out shopConf) ) 
		{
			m_goldNum_7006.text = shopConf.money + " ";
			m_goldPrice_7006.text = shopConf.diamond + " ";
		}
		#endregion
	}
	
	void RefShopRoleInfo() {
		// Reads the role data cached in GlobalRef, so the counters show only what has already been
		// received there.
		m_gold.text = (GlobalRef.s_ri.m_myBase.gold).ToString();
		m_diamond.text = (GlobalRef.s_ri.m_myBase.diamond).ToString();
	}

	public void OnBuyProductClick(GameObject item_) 
	{
		// The id is the third underscore-separated part of the object name; for example, a name
		// like a_b_1011 yields 1011, and a name with fewer parts or a non-numeric third part
		// throws.
		int itemId = int.Parse(item_.name.Split('_')[2]);
		if(itemId > 0) 
		{
			Debug.Log("Buy product: " + itemId);
		}
		else 
		{
			Debug.Log("item id <= 0!");
			m_BuySthPressed = false;
		}
	}
	// Buy gold function
	public void OnBuyGoldClick(GameObject item_)
	{
		// Ignores clicks while a previous gold purchase is awaiting confirmation or its result.
		if(!m_BuySthPressed) {
			// Parsed as ushort, so ids must fit 0 to 65535; the gold ids 7001 to 7006 do.
			m_selectedItemId = ushort.Parse(item_.name.Split('_')[2]);
			m_confirmBuyWindow.SetActive(true);

			m_BuySthPressed = true;
		}
	}

	public void OnConfirmBuyGoldClick()
	{
		m_panel.Refresh ();

		// The lock is released as soon as the request goes out; the wait overlay shown below stays
		// until ShowBuyGoldOk or OC_StopLoading hides it.
		m_BuySthPressed = false;

		if(m_selectedItemId != 0) 
		{
			Debug.Log("Buy Gold: " + m_selectedItemId);
			ByteBuffer bbBuyGold = new ByteBuffer();
			bbBuyGold.FormatCmd_GoldBuy(m_selectedItemId);
			GlobalRef.s_ml.Send(bbBuyGold.ToBytes(), false);
            GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
		} 
		else 
		{ 
			Debug.Log ("Buy Gold Item id == 0!");
		}
		m_confirmBuyWindow.SetActive(false);
	}

	public void OnCancelBuyGoldClick()
	{
		m_BuySthPressed = false;
		m_selectedItemId = 0;
		m_confirmBuyWindow.SetActive(false);
	}
	//=============================================================

	#region iAP function
	public void ShowAlertOk()
	{
		// Call diamond shop stuff here.
		BuyDiamondOk();
	}

	public void ShowBuyGoldOk(bool flag)
	{
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
				m_panel.Refresh ();
        m_buyGoldOk.SetActive(true);
		// On success, both the result text and the purchase lock stay until Update's 2 second
		// timeout or OnConfirmBuyGoldOk. On failure no timer starts, so the popup stays until it
		// is dismissed.
		if (flag) 
		{
			m_buyGoldOk.transform.FindChild("Info/lbl_des1").gameObject.SetActive (true);
			m_buyGoldOk.transform.FindChild("Info/lbl_des2").gameObject.SetActive (false);
			m_buyOkStartTime = Time.time;
			m_BuySthPressed = true;
		} 
		else 
		{
			m_buyGoldOk.transform.FindChild("Info/lbl_des1").gameObject.SetActive (false);
			m_buyGoldOk.transform.FindChild("Info/lbl_des2").gameObject.SetActive (true);
		}
	}
	public void OnConfirmBuyGoldOk() 
	{
		m_buyGoldOk.SetActive(false);
		m_BuySthPressed = false;
	}
	#endregion

	// Return click.
	public void OnReturnClick() 
	{
		GlobalRef.SetActive (ELoadingType.LOADING_WAIT, true);
		if (s_shopReturnLevel == 0) 
		{
			GlobalRef.LoadSceneLevel ("Main");
		} 
		else if (s_shopReturnLevel == 1) 
		{
			GlobalRef.LoadSceneLevel ("Instance");
		} 
		else if (s_shopReturnLevel == 2) 
		{
			GlobalRef.LoadSceneLevel ("Hero");
			// A static field, so the value is still set when the Hero scene starts; level 3
			// differs only by choosing the detail surface.
			HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_LIST_SURFACE;
		} 
		else if (s_shopReturnLevel == 3) 
		{
			GlobalRef.LoadSceneLevel ("Hero");
			HeroScene.s_currentSurfaceType = EPetSurfaceEnum.HERO_DETAIL_SURFACE;
		}
		else if (s_shopReturnLevel == 4) 
		{
			GlobalRef.LoadSceneLevel ("Instance");
		}
		
	}
	
	// Home click
	public void OnHomeClick()
	{
		GlobalRef.SetActive (ELoadingType.LOADING_WAIT, true);
		GlobalRef.LoadSceneLevel("Main") ;
	}

	// === Functions from obj-c part
	// Stop Loading
	public void OC_StopLoading()
	{
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
		m_BuySthPressed = false;
	}
	
	/// <summary>
	/// Confirms the buy. MAIN SHOP FUNCTION
	/// </summary>
	/// <param name="receipt_">_.</param>
	public void OC_ConfirmBuy(string receipt_)
	{
		// Clears the purchase lock, then sends the receipt as a buy request with the true flag,
		// where the gold-buy send passes false.
		m_BuySthPressed = false;
        ByteBuffer bbBuyCommon = new ByteBuffer();
        bbBuyCommon.FormatCmd_ReqBuy(receipt_);
		GlobalRef.s_ml.Send(bbBuyCommon.ToBytes(), true);
	}

	/// <summary>
	/// Switchs the type of the shop.
	/// </summary>
	void SwitchShopType () 
	{
		if(s_shopType == 0)
		{
			// Each panel is toggled only when its state differs, and null panels are skipped.
			if(m_diamondShop != null && m_diamondShop.activeSelf == false)
			{
				m_diamondShop.SetActive(true);
			}
			if(m_goldShop != null && m_goldShop.activeSelf == true)
			{
				m_goldShop.SetActive(false);
			}
		}
		else if(s_shopType == 1)
		{
			if(m_diamondShop != null && m_diamondShop.activeSelf == true)
			{
				m_diamondShop.SetActive (false);
			}
			if(m_goldShop != null && m_goldShop.activeSelf == false)
			{
				m_goldShop.SetActive (true);
			}
		}
	}
}

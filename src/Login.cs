/*
 * Drives the login scene: it picks a login server address, waits on flags set elsewhere, and moves
 * the player through server-area selection, role creation and entry into the main scene. Start and
 * SelectServerClicked set MainLogic's login server fields and raise GlobalRef.s_updateResOk.
 * Update polls that flag and flags from ParseLogon and MainLogic once per frame, clears each one
 * before acting, and starts the matching connect, role-creation or scene-change step. The
 * role-creation path runs createButtonClick, then OnCreateRole, which sends the create request. A
 * separate group of methods hashes local config files into s_localConfigMd5, compares them with
 * s_serverConfigMd5, and downloads and rewrites each file whose hash differs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;  //用于计算md5
using System.Text;                   //获取content时使用
using System.IO;                     //用于两个格式化转换和文件存储 、文件入流
using System.Xml;
using System.Xml.Linq;               //解析xml文件       
public class Login : MonoBehaviour
{
	public GameObject m_areaGrid;//服务器列表的Grid
	public GameObject m_areaRoot;
	public GameObject m_selectedArea;
	public GameObject m_enterBut;
	public GameObject m_sprBg;
	public GameObject m_login1OutEffect;
	public GameObject m_createRoleObj;
	public GameObject m_loginSurfaceObj;
	public GameObject m_mainPanelObj;			//登录界面
	private bool m_initOk = false;
	/// <summary>
	/// Time.time of the last accepted enter click; OnEnterClick ignores clicks that come within 2
	/// seconds of it.
	/// </summary>
	private float m_enterClickTime;
	/// <summary>
	/// Earliest Time.time at which OnCreateRole will send another create request; each accepted
	/// request pushes it 2 seconds ahead.
	/// </summary>
	private float m_nextTimeCanclick;

	private GameObject m_effectObj;
	private bool m_bAccount;
	/// <summary>
	/// Error popup currently shown on the create-role panel, kept so OnClickSure can hide it.
	/// </summary>
	private GameObject m_objErrorMsg = null;
	/// <summary>
	/// Sex sent with the create request: SelectWomen sets 0 and SelectMan sets 1, so the default of
	/// 1 matches the man selection.
	/// </summary>
	private byte m_roleSex = 1;
	private string m_roleName = string.Empty;
	private string m_entertainCode = string.Empty;

	/// <summary>
	/// Base address for config downloads; DownloadServerConfig appends the config key to it.
	/// </summary>
	private string url = "http://192.168.0.214/";
	
	/// <summary>
	/// Raised by OnCreateRole just before the create request is sent; it is never cleared in this
	/// class.
	/// </summary>
	public static bool m_newRole = false;
	//以下两个md5数字字典在ParseLogon中被声明 ，解析服务器配置xml时会更新服务器端固件MD5 在更新资源之前会更新本地固件
	internal static Dictionary<string, string> s_localConfigMd5 = new Dictionary<string, string>();//本地固件所有md5
	/// <summary>
	/// Filled from the server's config list; CompareMd5 only looks at keys that also exist in
	/// s_localConfigMd5.
	/// </summary>
	internal static Dictionary<string, string> s_serverConfigMd5 = new Dictionary<string, string>();//服务器固件所有md5

	IEnumerator Start()
	{
		// When there is no network, the Android activity is asked to show its notice dialog, and
		// nothing else in Start runs, so s_updateResOk is not raised from here.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"); 
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");   

			jo.Call("ShowNetReachNoticeDialog");
		}
		else
		{
			Debug.Log("Reachable");
		m_loginSurfaceObj.SetActive(true);
		m_createRoleObj.SetActive(false);

		// The login surface stays on screen for 2 seconds before the server fields are set and the
		// connect step is triggered.
		yield return new WaitForSeconds(2f);


		m_selectServerRoot.SetActive(false);
		MainLogic.s_loginServerIp = "login.gameserver.example";
		// Picks one of two ports for the default login server, chosen at random by
		// NGUITools.RandomRange.
		if (NGUITools.RandomRange(0, 1) > 0)
		{
			MainLogic.s_loginServerPort = 18002;
		}
		else
		{
			MainLogic.s_loginServerPort = 18004;
		}
		// A saved server overrides the default. PlayerPrefs.GetInt returns 0 if only the IP key
		// was saved and the port key is missing.
		if (PlayerPrefs.HasKey("LoginServerIp"))	//本机设置
		{
			MainLogic.s_loginServerIp = PlayerPrefs.GetString("LoginServerIp");
			MainLogic.s_loginServerPort = PlayerPrefs.GetInt("LoginServerPort");
		}
		// Update sees this flag on the next frame, clears it and starts loading and connecting.
		GlobalRef.s_updateResOk = true;
		}
	}
	void Update()
	{
		// Runs once, when the lobby flag first becomes true; m_initOk keeps it from running again
		// and also gates OnEnterClick.
		if (m_initOk == false)//登陆界面初始化 必须LoginLobby的List里面有东西
		{
			if (MainLogic.s_loginLobbyOk)
			{


                // The enter button is shown and made clickable only when at least one area is
                // listed; the waiting overlay and the WaitMsgTimeout coroutine are stopped here.
                if (GlobalRef.s_ml.m_areaList.Count > 0)
                {
                    //dirty code
                    GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
                    GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");

                    m_selectedArea.SetActive(true);
                    m_enterBut.SetActive(true);
                    m_enterBut.GetComponent<Collider>().enabled = true;
                    m_enterBut.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
                }
                else
                {
                    m_enterBut.SetActive(false);
                }

                string tmpName = string.Empty;
                // Fills m_selectedIp and m_selectedPort by reference; the return value is not
                // used.
                if (GlobalRef.s_ml.GetAreaInfoById(ref tmpName, ref GlobalRef.s_ml.m_selectedIp, ref GlobalRef.s_ml.m_selectedPort))
                {
                    //服务器选择的顺序 配置>lastLogined
                }

				Resources.UnloadUnusedAssets();
				m_areaGrid.GetComponent<UIGrid>().Reposition();
				m_initOk = true;
				StartCoroutine("Init");
				m_login1OutEffect.SetActive(true);
				m_login1OutEffect.GetComponent<Animation>().Play("Login1In");
			}
		}

		// Each flag below is raised elsewhere and cleared here before acting, so each action runs
		// once for each time the flag is set.
		if (ParseLogon.s_bEnterCreateRole)
		{
			ParseLogon.s_bEnterCreateRole = false;
			StartCoroutine("EnterCreateRole");
		}
		if (ParseLogon.s_bEnterMain)
		{
			ParseLogon.s_bEnterMain = false;
			StartCoroutine("EnterMain");
		}
		// Raised by Start, SelectServerClicked or onLoginSuc. It reloads scene-level state and
		// XML, then connects after ConnectServer's delay.
		if (GlobalRef.s_updateResOk)//执行初始化
		{
			GlobalRef.s_gr.OnLevelWasLoaded();
			GlobalRef.s_updateResOk = false;
			GlobalRef.s_gr.LoadXml();
			StartCoroutine(ConnectServer());
		}
		// Shows the entertain-code error in the shared popup and points its OK button at this
		// object, so OnClickSure closes it.
		if (ParseLogon.s_zhaoDaiMaError)
		{
			ParseLogon.s_zhaoDaiMaError = false;

			m_objErrorMsg = m_createRoleObj.transform.FindChild("obj_errorMsg").gameObject;
			m_objErrorMsg.transform.FindChild("lbl_errorMsg").GetComponent<UILabel>().text = "找不到该招代码，输入有错";
			m_objErrorMsg.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = gameObject;
			m_objErrorMsg.SetActive(true);
		}
		// Same popup, used for the invalid-name result; the flag is set back to true so the popup
		// opens only once for each rejection.
		if(GlobalRef.s_ri.m_roleNameIsTrue == false)
		{
			GlobalRef.s_ri.m_roleNameIsTrue = true;
			m_objErrorMsg = m_createRoleObj.transform.FindChild("obj_errorMsg").gameObject;
			m_objErrorMsg.transform.FindChild("lbl_errorMsg").GetComponent<UILabel>().text = "名字不合法，请重新输入";
			m_objErrorMsg.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = gameObject;
			m_objErrorMsg.SetActive(true);
		}
	}

	void Init()
	{
		// Both controls are hidden first, and the enter button comes back only if the area list
		// has entries.
		m_enterBut.SetActive(false);
		m_selectedArea.SetActive(false);
        if (GlobalRef.s_ml.m_areaList.Count > 0)
        {
            m_enterBut.SetActive(true);
        }
        
	}

	IEnumerator ConnectServer()
	{
		// Waits 3 seconds before asking MainLogic to connect to the login server.
		yield return new WaitForSeconds(3f);
		StartCoroutine(GlobalRef.s_ml.ConnectToLoginServer());
	}

	void OncAccountChangeClick()
	{
		//change account
	}
	void OncAccountSureClick()
	{
		//accountSure or accountEnter
	}
    /// <summary>
    /// Opens the server list: it removes any effect object, shows the area controls and plays the
    /// list-in animation together with the login-out animation.
    /// </summary>
    void OnOpenAreaList()
	{
        if(m_effectObj != null)
        {
            Destroy(m_effectObj);
        }
        m_enterBut.SetActive(true);
        m_selectedArea.SetActive(true);
        m_areaRoot.SetActive(true);
		m_login1OutEffect.GetComponent<Animation>().Play("Login1Out");
        m_areaRoot.GetComponent<Animation>().Play("ServerListIn");
    }
    /// <summary>
    /// Plays the close animations, then copies the clicked item's lbl_areaName and lbl_State texts
    /// into the selected-area display. Each label is updated only if the component is found.
    /// </summary>
    void OnSelectArea(GameObject area_)
	{
		//enter it
		m_login1OutEffect.GetComponent<Animation>().Play("Login1In");
        m_areaRoot.GetComponent<Animation>().Play("ServerListOut");
 
		// modify the selected
		UILabel label_ = m_selectedArea.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
		if (label_)
		{
			label_.text = area_.transform.FindChild("lbl_areaName").gameObject.GetComponent<UILabel>().text;
		}

		UILabel area_state = m_selectedArea.transform.FindChild("lbl_State").gameObject.GetComponent<UILabel>();
		if (area_state)
		{
			area_state.text = area_.transform.FindChild("lbl_State").gameObject.GetComponent<UILabel>().text;
		}
	}
	void OnAreaListBack()
	{
		//back to the menu
		m_login1OutEffect.GetComponent<Animation>().Play("Login1In");
        m_areaRoot.GetComponent<Animation>().Play("ServerListOut");
	}
	void OnEnterClick()
	{
		// Debounce: connects to the gateway only after initialisation, and at most once every 2
		// seconds.
		if (m_initOk && Time.time - m_enterClickTime > 2f)
		{
			GlobalRef.s_ml.ConnectToGatewayServer();
			m_enterClickTime = Time.time;
		}	
	}
	/// <summary>
	/// Moves from login to role creation. It logs the UI step, drops the wait overlay and timeout,
	/// plays the surface animation, waits 0.5 seconds, then slides the background and hides the
	/// surface.
	/// </summary>
	IEnumerator EnterCreateRole()
	{
		if (m_effectObj != null)
		{
			Destroy(m_effectObj);
		}
		GlobalRef.DoUILogReq(EUILog.UILOG_CREATEROLE);
		GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
		GlobalRef.s_ml.StopMyCoroutine("WaitMsgTimeout");
		m_loginSurfaceObj.GetComponent<Animation>().Play();
		yield return new WaitForSeconds(0.5f);
		m_sprBg.GetComponent<Animation>().Play("LoginBgLeftMove");
		m_loginSurfaceObj.SetActive(false);
		StartCoroutine("CreatRoleObjShow");
		
	}

	/// <summary>
	/// After another 0.5 seconds the create-role panel appears, and its name field is pre-filled
	/// with a random name.
	/// </summary>
	IEnumerator CreatRoleObjShow()
	{
		yield return new WaitForSeconds(0.5f);
		m_createRoleObj.SetActive(true);
		randomButtonClick();
	}
	/// <summary>
	/// Hides the area controls and loads the "Main" scene; there is no animation delay.
	/// </summary>
	void EnterMain()
	{
		if (m_effectObj != null)
		{
			Destroy(m_effectObj);
		}
		m_enterBut.SetActive(false);
		m_selectedArea.SetActive(false);
		GlobalRef.LoadSceneLevel("Main");
	}
	/// <summary>
	/// Checks both inputs and returns with an error popup at the first failure; OnCreateRole runs
	/// only when both pass.
	/// </summary>
	void createButtonClick()
	{
		//get name
		GameObject objName = m_createRoleObj.transform.FindChild("Info/obj_name").gameObject;
		if (null != objName)
		{
			UIInput nameInput = objName.GetComponent<UIInput>();
			if (null != nameInput)
			{
				//限定角色名字为2-8位长度字符
				int len = nameInput.text.Length;
				// Length counts UTF-16 chars, so a 2-char name passes and a 9-char name shows the
				// error.
				if(len > 8 || len < 2)
				{
					m_objErrorMsg = m_createRoleObj.transform.FindChild("obj_errorMsg").gameObject;
					m_objErrorMsg.transform.FindChild("lbl_errorMsg").GetComponent<UILabel>().text = "名字仅限输入2-8位字符";
					m_objErrorMsg.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = gameObject;
					m_objErrorMsg.SetActive(true);
					Debug.Log("new role name is too long");
					return;
				}
				m_roleName = nameInput.text;
			}
		}
		//get receive
		GameObject objReceive = m_createRoleObj.transform.FindChild("Info/obj_receive").gameObject;
		if (null != objReceive)
		{
			UIInput receiveInput = objReceive.GetComponent<UIInput>();
			if (null != receiveInput)
			{
				//限定招待码为10位长度字符
				int len= Encoding.Default.GetBytes(receiveInput.text).Length;
				// The code length is counted in bytes under Encoding.Default, not in chars. An
				// empty field (0 bytes), the placeholder text, or exactly 10 bytes passes; for
				// example "ABCDE12345" is 10 bytes and passes.
				if(len != 10 && receiveInput.text != "请输入招待码" && len != 0)
				{
					m_objErrorMsg = m_createRoleObj.transform.FindChild("obj_errorMsg").gameObject;
					m_objErrorMsg.transform.FindChild("lbl_errorMsg").GetComponent<UILabel>().text = "招待码长度不对，长度必须是10位";
					m_objErrorMsg.transform.FindChild("btn_sure").GetComponent<UIButtonMessage>().target = gameObject;
					m_objErrorMsg.SetActive(true);
					Debug.Log("new role receive is error");
					return;
				}
				m_entertainCode = receiveInput.text;
			}
		}
		OnCreateRole();
	}
	/// <summary>
	/// Pre-fills the name input only when both name lists are non-empty. Random.Range with int
	/// bounds excludes the upper bound, so each index lies in 0..Count-1. For example, with 5 first
	/// names the index is 0 to 4.
	/// </summary>
	void randomButtonClick()
	{
		//random first and second name
		if (TextConfigManager.Instance().m_localFirstNameInfo.Count > 0 && TextConfigManager.Instance().m_localSecNameInfo.Count > 0)
		{
			int firstIndex = UnityEngine.Random.Range(0,TextConfigManager.Instance().m_localFirstNameInfo.Count);
			string name = TextConfigManager.Instance().m_localFirstNameInfo[firstIndex];

			int secIndex = UnityEngine.Random.Range(0,TextConfigManager.Instance().m_localSecNameInfo.Count);
			name+=TextConfigManager.Instance().m_localSecNameInfo[secIndex];

			GameObject nameObj = m_createRoleObj.transform.FindChild("Info/obj_name").gameObject;
			if (null != nameObj)
			{
				UIInput nameInput = nameObj.GetComponent<UIInput>();
				if (null != nameInput)
				{
					nameInput.text = name;
				}
			}
		}
	}
	/// <summary>
	/// Points the login server fields at a fixed address and port; nothing here triggers a connect.
	/// </summary>
	void Server1()//内网1服务器
	{
		MainLogic.s_loginServerIp = "192.168.0.96";
        MainLogic.s_loginServerPort = 16300;
		Debug.Log("Select server ip: " + MainLogic.s_loginServerIp);
	}
	/// <summary>
	/// Same as Server1 but with a different fixed address and port 18004.
	/// </summary>
	void Server2()  //外网
	{
		MainLogic.s_loginServerIp = "login.gameserver.example";
        MainLogic.s_loginServerPort = 18004;
		Debug.Log("Select server ip:" + MainLogic.s_loginServerIp + ",port:" + MainLogic.s_loginServerPort);
	}
	
	/// <summary>
	/// Turns off the newbie guide flag on the current role's base data.
	/// </summary>
	void BNewbieGuide()   //新手开关
	{
		GlobalRef.s_ri.m_myBase.bOpenNewbieGuide = false;
		Debug.Log("NewbieGuide: Close!");
	}
	
	/// <summary>
	/// Debounced: a request goes out only if 2 seconds have passed since the last one. Saved
	/// barrier and fail progress keys are deleted first, so a new role starts without them.
	/// </summary>
	void OnCreateRole()
	{
		float minClickTime = 2.0f;
		if(m_nextTimeCanclick < Time.time)
		{
			GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
			if (PlayerPrefs.HasKey("BarrierType"))
			{
				PlayerPrefs.DeleteKey("BarrierType");

			}
			if (PlayerPrefs.HasKey("BarrierIndex"))
			{
				PlayerPrefs.DeleteKey("BarrierIndex");
			}
			if (PlayerPrefs.HasKey("faileId"))
			{
				PlayerPrefs.DeleteKey("faileId");
			}
			if (PlayerPrefs.HasKey("faileScore"))
			{
				PlayerPrefs.DeleteKey("faileScore");
			}
			m_newRole = true;
			// Builds the create-role packet from the chosen sex, name and entertain code and sends
			// it through MainLogic.
			ByteBuffer bb = new ByteBuffer();
			bb.FormatCmd_ReqCreateRole(m_roleSex, m_roleName, m_entertainCode);
			GlobalRef.s_ml.Send(bb.ToBytes(), true);
			m_nextTimeCanclick = Time.time + minClickTime;
		}
	}
	/// <summary>
	/// Swaps the two role slots to the women layout: both current sprites play their out
	/// animations, then the new sprites play their in animations, 0.3 seconds apart. It ends with
	/// role_1 showing women and role_2 showing man.
	/// </summary>
	IEnumerator SelectWomen()
	{
		m_roleSex = 0;
        m_createRoleObj.transform.FindChild("role_1/spr_man").gameObject.SetActive(true);
        m_createRoleObj.transform.FindChild("role_2/spr_women").gameObject.SetActive(true);
        m_createRoleObj.transform.FindChild("role_1/spr_man").GetComponent<Animation>().Play("SelectRole1ManOut");
        m_createRoleObj.transform.FindChild("role_2/spr_women").GetComponent<Animation>().Play("SelectRole2WomenOut");
        yield return new WaitForSeconds(0.3f);
        m_createRoleObj.transform.FindChild("role_1/spr_women").gameObject.SetActive(true);
        m_createRoleObj.transform.FindChild("role_2/spr_man").gameObject.SetActive(true);
        m_createRoleObj.transform.FindChild("role_1/spr_women").GetComponent<Animation>().Play("SelectRole1WomenIn");
        m_createRoleObj.transform.FindChild("role_2/spr_man").GetComponent<Animation>().Play("SelectRole2ManIn");
        yield return new WaitForSeconds(0.3f);
        m_createRoleObj.transform.FindChild("role_1/spr_man").gameObject.SetActive(false);
        m_createRoleObj.transform.FindChild("role_1/spr_women").gameObject.SetActive(true);
        m_createRoleObj.transform.FindChild("role_2/spr_man").gameObject.SetActive(true);
        m_createRoleObj.transform.FindChild("role_2/spr_women").gameObject.SetActive(false);
	}
	/// <summary>
	/// Mirror of SelectWomen: it ends with role_1 showing man and role_2 showing women, and sets
	/// sex 1.
	/// </summary>
	IEnumerator SelectMan()
	{
		m_roleSex = 1;
		m_createRoleObj.transform.FindChild("role_1/spr_women").gameObject.SetActive(true);
		m_createRoleObj.transform.FindChild("role_2/spr_man").gameObject.SetActive(true);
		m_createRoleObj.transform.FindChild("role_1/spr_women").GetComponent<Animation>().Play("SelectRole1WomenOut");
		m_createRoleObj.transform.FindChild("role_2/spr_man").GetComponent<Animation>().Play("SelectRole2ManOut");
		yield return new WaitForSeconds(0.3f);
		m_createRoleObj.transform.FindChild("role_1/spr_man").gameObject.SetActive(true);
		m_createRoleObj.transform.FindChild("role_2/spr_women").gameObject.SetActive(true);
		m_createRoleObj.transform.FindChild("role_1/spr_man").GetComponent<Animation>().Play("SelectRole1ManIn");
		m_createRoleObj.transform.FindChild("role_2/spr_women").GetComponent<Animation>().Play("SelectRole2WomenIn");
		yield return new WaitForSeconds(0.3f);
		m_createRoleObj.transform.FindChild("role_1/spr_man").gameObject.SetActive(true);
		m_createRoleObj.transform.FindChild("role_1/spr_women").gameObject.SetActive(false);
		m_createRoleObj.transform.FindChild("role_2/spr_man").gameObject.SetActive(false);
		m_createRoleObj.transform.FindChild("role_2/spr_women").gameObject.SetActive(true);
	}
	
	void OnDestroy()
	{
	}
	
	//计算本地固件的所有MD5存储在s_localConfigMd5的字典里面 key是文件名 value是MD5值
	void CreateMd5Hash()
	{
		//下面的格式是固件在沙盒中的格式
		//App相关的配置
		GetMd5Hash(GlobalRef.AbsFilePath("config.xml"));
		//卡牌相关的配置
		GetMd5Hash(GlobalRef.AbsFilePath("Card/cardInfoConf.xml"));
		//角色等级  昵称
		GetMd5Hash(GlobalRef.AbsFilePath("RoleLimit/textConfig.xml"));
		// Each call adds one key to s_localConfigMd5, and Dictionary.Add throws on a key that is
		// already present. The dictionary must therefore not already hold these keys.
		GetMd5Hash(GlobalRef.AbsFilePath("RoleLimit/roleLimit.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("Tribute/suit.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("Tribute/tribute.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("Card/passiveSkill.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("Instance/instance.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("Task/task.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("Task/achieve.xml"));
		GetMd5Hash(GlobalRef.AbsFilePath("shopConf.xml"));
	}
	//写入MD5 写在了上面代码里
	string GetMd5Hash(string pathName)
	{
		// Stays String.Empty if opening or hashing the file fails, because the catch below
		// swallows the exception. That empty value is still stored and returned.
		string strResult = String.Empty;//结果赋空
		string strHashData = String.Empty;//哈希值赋空
		
		byte[] arrbytHashValue;
		System.IO.FileStream oFileStream = null;//为文件实例开辟空间
		
		System.Security.Cryptography.MD5CryptoServiceProvider oMD5Hasher =
			new System.Security.Cryptography.MD5CryptoServiceProvider();
		try
		{
			//给文件实例分配内存 后面流方式打开文件
			//System.IO.FileMode.Open-->Specifies that the operating system should open an existing file.
			//The ability to open the file is dependent on the value specified by the
			//System.IO.FileAccess enumeration. A System.IO.FileNotFoundException exception is
			//thrown if the file specified by path does not exist.
			//System.IO.FileAccess.Read-->Read access to the file. Data can be read from the file.
			//Combine this with Write for read/write access.
			
			oFileStream = new System.IO.FileStream(pathName,System.IO.FileMode.Open,
			                                       System.IO.FileAccess.Read,System.IO.FileShare.ReadWrite);
			//将文件流交给方法处理 得到一个值
			arrbytHashValue = oMD5Hasher.ComputeHash(oFileStream);
			oFileStream.Close();//关闭文件流
			// BitConverter gives "A1-B2-..." form; removing the dashes leaves 32 uppercase hex
			// chars for a 16-byte MD5.
			strHashData = BitConverter.ToString(arrbytHashValue);
			strHashData = strHashData.Replace("-", "");
			strResult = strHashData;//返回结果
		}
		catch (System.Exception)
		{
		}
		// The key is the path from "Config" onward. For example,
		// ".../Config/Card/cardInfoConf.xml" gives "Config/Card/cardInfoConf.xml". Without
		// "/Config", LastIndexOf returns -1 and Substring(0) keeps the whole path.
		int index = pathName.LastIndexOf ("/Config");
		string key = pathName.Substring (index + 1);
		s_localConfigMd5.Add (key, strResult);
		return strResult;
	}
	void SaveMd5Xml()
	{
	}
	//对比MD5
	void CompareMd5()
	{
		//服务器md5的所有key和value-->本地md5key
		foreach (KeyValuePair<String, String> item in s_serverConfigMd5)
		{
			string localV;
			// A server key with no local entry is skipped, so only files hashed locally and
			// changed on the server are downloaded.
			bool flag = s_localConfigMd5.TryGetValue ( item.Key, out localV);//取出本地MD5所有key和value对应的值 存到localV 有对应的返回T
			if (flag && localV != item.Value) //表示存在且服务器端md5和本地不一样
			{
				// Each differing file gets its own download coroutine, so downloads run side by
				// side.
				StartCoroutine(DownloadServerConfig(item.Key));
			}
		}
	}
	
	//覆盖下载对比不同的文件
	IEnumerator DownloadServerConfig(string path_)//参数是 key
	{
		//得到不同的所有文件
		string tmpUrl = url + path_;//根据路径链接
		WWW configWWW = new WWW(tmpUrl);
		yield return configWWW;
		// A failed request leaves the local file untouched; only a download without an error
		// overwrites it.
		if (configWWW.error == null)	//下载出错不覆盖本地文件
		{
			// The file is written under streamingAssetsPath using the same key, so a "Config/..."
			// key lands in a Config subfolder.
			FormatTransform(configWWW.text, Application.streamingAssetsPath +"/"+  path_);
		}
		// Any asset bundle on the request is unloaded, and the WWW is disposed after the body has
		// been used.
		if (configWWW.assetBundle != null)
		{
			configWWW.assetBundle.Unload(true);
		}
		configWWW.Dispose();
	}
	//更换编码格式
	void FormatTransform(string stream_, string filePath)
	{
		StreamWriter mysw = null;
		try
		{
			// UTF8Encoding(false) writes UTF-8 without a byte-order mark. append=false replaces
			// the whole file.
			UTF8Encoding utf = new UTF8Encoding(false);//默认格式
			using (mysw = new StreamWriter(filePath, false, utf))//重新写入有编码格式的文件
			{
				mysw.Write(stream_);
			}
		}
		catch
		{
			// Any write failure is rethrown as a plain Exception whose message includes the path;
			// the original exception is not kept.
			throw new Exception("存储路径错误,请检查路径" + filePath + "是否纯在！");
		}
		finally
		{
			if (mysw != null)
			{
				mysw.Close();
			}
		}
	}

	void OnClickSure()//开关关闭
	{
		if(m_objErrorMsg != null)
		{
			m_objErrorMsg.SetActive(false);
		}
	}
	//打开设置界面
	void ClickSet()
	{
		// Loads the settings prefab and parents a new instance under the main panel at local (0,
		// 50, -3) with unit scale.
		GameObject obj = Resources.Load("Prefabs/SetGame") as GameObject;
		GameObject tempObj = Instantiate(obj)as GameObject;

		tempObj.transform.parent = m_mainPanelObj.transform;
		tempObj.transform.localPosition = new Vector3(0f, 50f, -3f);
		tempObj.transform.localScale = Vector3.one;

		obj = null;

		Resources.UnloadUnusedAssets();
	}
	//点击选服
	public void SelectServerClicked(GameObject btn_)
	{
		// The server group comes from the part of the button name after the first '_'; for
		// example, "btn_3" gives 3. A name without '_' or a non-numeric part throws.
		int serverType = int.Parse(btn_.name.Split('_')[1]);
		if(1 == serverType)	//内网1组服务器
		{
			MainLogic.s_loginServerIp = "192.168.0.214";
			// Picks one of two ports for this group, chosen at random by NGUITools.RandomRange.
			if(NGUITools.RandomRange(0, 1) > 0)
			{
				MainLogic.s_loginServerPort = 16000;
			}
			else
			{
				MainLogic.s_loginServerPort = 16001;
			}
		}
		else if(2 == serverType)	//内网2组服务器
		{
			MainLogic.s_loginServerIp = "192.168.0.96";
			if(NGUITools.RandomRange(0, 1) > 0)
			{
				MainLogic.s_loginServerPort = 16000;
			}
			else
			{
				MainLogic.s_loginServerPort = 16001;
			}
		}
		else if(3 == serverType)	//外网服务器
		{
			MainLogic.s_loginServerIp = "login.gameserver.example";
			if (NGUITools.RandomRange(0, 1) > 0)
			{
				MainLogic.s_loginServerPort = 18002;
			}
			else
			{
				MainLogic.s_loginServerPort = 18004;
			}
		}
		//选服完毕
		m_selectServerRoot.SetActive(false);
		GlobalRef.s_updateResOk = true;
	}

	public GameObject m_selectServerRoot;	//选服界面

	private void onSystemError(string arg)
	{
		DlBillingAndroid.Instance.Log(arg);
	}
	
	private void onLoginSuc(string arg)
	{
		DlBillingAndroid.Instance.Log(arg);
		
		// Expects "memberId|username|nickname|token". Empty fields are removed before counting, so
		// "1|user||tok" gives 3 parts and is rejected.
		string[] content = arg.Split(new char[]{'|'},StringSplitOptions.RemoveEmptyEntries);	//memberId|username|nickname|token
		// Acts only when no connect is already pending, so a repeated success callback does not
		// trigger a second connect.
		if(null != content && 4 == content.Length && false == GlobalRef.s_updateResOk)
		{
			string memberId = content[0];
			string username = content[1];
			string nickname = content[2];
			string token = content[3];
			Debug.Log("memberId:" + memberId + " username:" + username + " nickname:" + nickname);
			
			// Only the username is kept, as the open id; it is also saved to PlayerPrefs under
			// "OpenId".
			MainLogic.s_openId = username;
			GlobalRef.s_updateResOk = true;
			PlayerPrefs.SetString("OpenId", username);
		}
	}
	
	private void onLoginFail(string arg)
	{
		DlBillingAndroid.Instance.Log(arg);
	}
	
	private void logoutsuc(string arg)
	{
	}
	
	private void logoutfail(string arg)
	{
	}
	
	private void logoutsysfail(string arg)
	{
	}

	private void dopaysuc(string arg)
	{
	}
	
	private void dopayfail(string arg)
	{
	}
	
	private void dopaysysfail(string arg)
	{
	}
}

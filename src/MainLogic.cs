/*
 * Drives the client's network session inside a Unity component: it opens TCP connections first to
 * a login server and then to a selected gateway, sends requests, replays the last request after a
 * reconnect, and dispatches received commands to per-category parsers. Connection state lives in
 * static fields (the client, the receive thread, the ids and the login flags), while the pending
 * message and the command queue belong to each instance. Received byte arrays enter through AddCmd
 * and are parsed in LateUpdate. A request that awaits an answer shows a loading state and starts a
 * named ten-second timeout coroutine, which StopMyCoroutine can cancel.
 */
using System;
using System.Collections;
using Debug = UnityEngine.Debug;
using UnityEngine;

public class MainLogic : MonoBehaviour
{
    /// <summary>
    /// Shared by the login and gateway connections. It is replaced on each new connect and set to
    /// null when a connect fails.
    /// </summary>
    static TCPClient s_client;
    /// <summary>
    /// Receive thread started after each successful connect. Reset finalizes it and clears this
    /// reference, but leaves s_client as it is.
    /// </summary>
    static NetThread s_thread;
    internal static string s_token;
    internal static UInt32 s_accountId = 0;
    internal static UInt32 s_roleId = 0;
	/// <summary>
	/// Chooses the reconnect path in OnReconnectClick: true goes to the gateway through Resend, and
	/// false goes back to the login server.
	/// </summary>
	internal static bool s_loginLobbyOk = false;
    internal static Int32 s_loginServerPort;
    
    /// <summary>
    /// Holds AreaInfo entries, which GetAreaInfoById reads.
    /// </summary>
    internal System.Collections.ArrayList m_areaList = new System.Collections.ArrayList();
    /// <summary>
    /// Zero means no remembered area, so GetAreaInfoById falls through to choosing an area by its
    /// state.
    /// </summary>
    internal byte m_lastArea = 0;
    internal string m_selectedIp = "0.0.0.0";
    
    internal Int32 m_selectedPort = 24444;

    /// <summary>
    /// Copy of the last message given to Send, kept so that Resend can send it again after
    /// reconnecting.
    /// </summary>
    private byte[] m_cacheMsg;
    private System.Collections.ArrayList m_cmdList = new System.Collections.ArrayList();
    /// <summary>
    /// Tells Resend whether the cached message expects a reply, which decides between starting the
    /// timeout and hiding the loading state.
    /// </summary>
    private bool m_waitResponse = true;


    /// <summary>
    /// Gates both NetErrCode overloads; while it is false, they log nothing.
    /// </summary>
    public static bool s_NGUILog = false;
    internal static string s_openId = "123456";
    internal static string s_openKey = "openkey_example";
    internal static string s_loginServerIp = string.Empty;

	void Start () 
	{
		if (PlayerPrefs.HasKey("OpenId"))
		{			
			string appId = @"YOUR_APP_ID";
			string appKey = @"YOUR_APP_KEY";
			string channel = @"1";
			string pKey = @"YOUR_PAYMENT_KEY";
			
			DlBillingAndroid.Instance.InitDownjoy("ActionLogic",appId,appKey,channel,pKey);  
			
			DlBillingAndroid.Instance.doLogin("onLoginSuc","onLoginFail","onSystemError"); 
		}
		else
		{
			string appId = @"YOUR_APP_ID";
			string appKey = @"YOUR_APP_KEY";
			string channel = @"1";
			string pKey = @"YOUR_PAYMENT_KEY";
			
			DlBillingAndroid.Instance.InitDownjoy("ActionLogic",appId,appKey,channel,pKey);  
			
			DlBillingAndroid.Instance.doLogin("onLoginSuc","onLoginFail","onSystemError"); 
		}
    }

    void LateUpdate()
    {
        // The lock stays held while the whole batch is parsed, so AddCmd callers wait until the
        // batch is done. Clearing inside the same lock means no command can slip in between the
        // loop and Clear and be dropped.
        lock (m_cmdList)
        {
            if (m_cmdList.Count > 0)
            {
                foreach (byte[] cmd_ in m_cmdList)
                {
                    DoCmdParse(cmd_);
                }
                m_cmdList.Clear();
            }
        }
    }

    /// <summary>
    /// The command waits in the queue until the next LateUpdate. The lock lets this be called from
    /// threads other than the one running LateUpdate.
    /// </summary>
    public void AddCmd(byte[] cmd_)
    {
        lock (m_cmdList)
        {
            m_cmdList.Add(cmd_);
        }
    }

    private void DoCmdParse(byte[] cmd_)
    {
        // Byte 1 selects the category and byte 0 is logged beside it, so a command must be at
        // least two bytes long. For example, {5, 2} logs "[2,5]" and dispatches on 2.
        Debug.Log("Recv and parse cmd:[" + cmd_[1] + "," + cmd_[0] + "]");
        switch (cmd_[1])
        {
            case (byte)ECmd.eCmdLogon: ParseLogon.Parse(cmd_); break;
            case (byte)ECmd.eCmdInstance: ParseInstance.Parse(cmd_); break;
            case (byte)ECmd.eCmdFriend: ParseFriend.Parse(cmd_); break;
            case (byte)ECmd.eCmdTask: ParseTask.Parse(cmd_); break;
            case (byte)ECmd.eCmdShop: ParseShop.Parse(cmd_); break;
            case (byte)ECmd.eCmdMail: ParseMail.Parse(cmd_); break;
            case (byte)ECmd.eCmdSkill: ParseSkill.Parse(cmd_); break;
            case (byte)ECmd.eCmdKing: ParseKing.Parse(cmd_); break;
            case (byte)ECmd.eCmdHero: ParseHero.Parse(cmd_); break;
            default: Debug.Log("Recv unknown cmd!!!"); break;
        }
    }    

    void OnDestroy()
    {
        Reset();
    }

    public void Reset()
    {
        // Does nothing when no thread is running, so it can be called repeatedly.
        if (s_thread != null)
        {
            s_thread.Final();
            s_thread = null;
        }
    }  
	
	public bool GetAreaInfoById(ref string name_, ref string ip_, ref int port_)
	{
        // This is the only path that returns false.
        if (m_areaList.Count <= 0) return false;
        // A remembered area wins if its id is in the list. If it is not found, selection falls
        // through to the state scan below.
        if (m_lastArea != 0)
        {
            foreach (AreaInfo info in m_areaList)
            {
                if (info.id == m_lastArea)
                {
                    name_ = info.name;
                    ip_ = info.ip;
                    port_ = info.port;
                    return true;
                }
            }
        }

        // Keeps the lowest state, taking the first of any tie because the comparison is strict,
        // and stops at the first state of 1. For example, states 3, 1, 2 take 3, then take 1 and
        // stop. If every state is 0xFF, nothing is assigned and the ref arguments keep their
        // incoming values, yet the method still returns true.
        byte minState = 0xFF;
        foreach (AreaInfo info in m_areaList)
        {
            if (info.state < minState)
            {
                minState = info.state;
                name_ = info.name;
                ip_ = info.ip;
                port_ = info.port;
                if (minState == 1) break;
            }
        }
        return true;
	}

	public static void NetErrCode(string errorCode)
	{
		if(s_NGUILog)
		{
			NGUIDebug.Log("errorcode:" + errorCode);
		}
	}
    
	public static void NetErrCode(byte cmd, byte errCode)
	{
        if (s_NGUILog)
		{
            // The command is printed in lowercase hex: cmd 26 with errCode 3 gives
            // "[net]cmd:1a,errCode:3".
            string str = string.Format("[net]cmd:{0:x},errCode:{1}", cmd, errCode);
			NGUIDebug.Log(str);
        }
	}

    /// <summary>
    /// Callers start this by name because Unity's StopCoroutine with a string stops only coroutines
    /// started with that same string. That is how StopMyCoroutine("WaitMsgTimeout") cancels it
    /// before the ten seconds pass.
    /// </summary>
    public IEnumerator WaitMsgTimeout()
    {
        yield return new WaitForSeconds(10.0f);
        GlobalRef.SetActive(ELoadingType.WAIT_MSG_TIMEOUT, true);
    }

    public void StopMyCoroutine(string coroutineName_)
    {
        StopCoroutine(coroutineName_);
    }

    public IEnumerator ConnectToLoginServer()
    {
        Debug.Log("Connect Dir server:" + s_loginServerIp + ":" + s_loginServerPort);
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        yield return new WaitForSeconds(1f);
        // Finalizes any previous receive thread before the new client is made; the old s_client is
        // simply replaced.
        Reset();
        s_client = new TCPClient(s_loginServerIp, s_loginServerPort);
        if (s_client.Connect())
        {
            ByteBuffer buf = new ByteBuffer();
            // The logon request is sent before the receive thread starts and before the timeout
            // begins.
            buf.FormatCmd_ReqLogon(s_openId, s_openKey);
            s_client.Send(buf.ToBytes());
            s_thread = new NetThread(s_client);
            s_thread.start();
            StartCoroutine("WaitMsgTimeout");
        }
        else
        {
            GlobalRef.SetActive(ELoadingType.RECONNECT_ERR, true);
            s_client = null;
        }
    }

    public void ConnectToGatewayServer()
    {
        Debug.Log("Connect Lobby server:" + m_selectedIp + ":" + m_selectedPort);
        // Resend connects to m_selectedIp and m_selectedPort only when no live connection exists,
        // then sends the cached message.
        StartCoroutine(Resend());
    }

    public bool Send(byte[] msg_)
    {
        return Send(msg_, true);
    }

    public bool Send(byte[] msg_, bool waitResponse_)
    {
        // Returns false only for a null message. It returns true even when the link is down and
        // nothing is sent, and the copy is cached first so that Resend can replay it.
        if (msg_ == null) return false;
        m_cacheMsg = new byte[msg_.Length];
        System.Array.Copy(msg_, m_cacheMsg, msg_.Length);
        m_waitResponse = waitResponse_;
        
        if (s_client.Connected())
        {
            s_client.Send(msg_);
            if (m_waitResponse)
            {
                GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
                StartCoroutine("WaitMsgTimeout");
            }
        }
        else
        {
            // The message stays cached, so a reconnect through Resend still delivers it.
            GlobalRef.SetActive(ELoadingType.RECONNECT_ERR, true);
            Reset();
        }
        return true;
    }

    public IEnumerator Resend()
    {
        GlobalRef.SetActive(ELoadingType.LOADING_WAIT, true);
        yield return new WaitForSeconds(1f);
        // Reuses a live connection; otherwise it connects anew and sends the gateway logon request
        // before the cached message.
        if (s_client == null || !s_client.Connected())
        {
            s_client = new TCPClient(m_selectedIp, m_selectedPort);
            if (s_client.Connect())
            {
                ByteBuffer buf = new ByteBuffer();
                buf.FormatCmd_ReqLogonGW();
                s_client.Send(buf.ToBytes());
                s_thread = new NetThread(s_client);
                s_thread.start();
            }
            else
            {
                GlobalRef.SetActive(ELoadingType.RECONNECT_ERR, true);
                s_client = null;
                // Yielding only pauses the coroutine for one frame; the check below then skips
                // sending because s_client is null.
                yield return true;
            }
        }

        if (s_client != null && s_client.Connected())
        {
            s_client.Send(m_cacheMsg);
            if (m_waitResponse)
            {
                StartCoroutine("WaitMsgTimeout");
            }
            else
            {
                // No reply is expected, so the loading state shown at the start is hidden here.
                GlobalRef.SetActive(ELoadingType.LOADING_WAIT, false);
            }
        }
    }

    public void OnReconnectClick()
    {
        if (s_loginLobbyOk)
        {
            StartCoroutine(Resend());
        }
        else
        {
            StartCoroutine(ConnectToLoginServer());
        }       
    }
}

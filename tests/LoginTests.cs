/*
 * Runs the login flow from the Login scene against a ReplyServer that each test starts with its
 * own script, or against no server at all. LoginAndEnter waits for the login lobby and taps Enter,
 * after which the client connects to the area the login reply selected, here the same local
 * server. Tests then check the scene reached, labels, and the ordered ids and bodies of the
 * requests the server recorded. Dispose resets the host and stops whichever server Serve last
 * started.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class LoginTests : IDisposable
{
    ReplyServer m_server;

    /// <summary>
    /// Port 0 lets the server pick a free port, read back through Port. A fixed port is passed only
    /// to serve on one the client is already trying.
    /// </summary>
    ReplyServer Serve(string script_, int port_ = 0)
    {
        m_server = new ReplyServer(port_, script_);
        m_server.Start();
        return m_server;
    }

    /// <summary>
    /// Scripts are read from stubs/GameServer under the repository root.
    /// </summary>
    static string Script(string name_) { return File.ReadAllText(Path.Combine(GameRun.Root, "stubs", "GameServer", name_)); }

    public void Dispose()
    {
        Host.Reset();
        // m_server stays null in tests that never call Serve, hence the check.
        if (m_server != null) m_server.Stop();
    }

    /// <summary>Logs in to the login server and taps Enter once the area is chosen.</summary>
    void LoginAndEnter()
    {
        GameRun.StartAtLogin(m_server.Port);
        Assert.True(GameRun.RunUntil(() => MainLogic.s_loginLobbyOk));
        Host.Frame();
        Assert.True(GameRun.Active("ActionLogic/m_enterBut"));
        // The selected area must point at the local test server so that the gateway connection
        // reaches the same ReplyServer.
        Assert.Equal("127.0.0.1", GlobalRef.s_ml.m_selectedIp);
        Assert.Equal(m_server.Port, GlobalRef.s_ml.m_selectedPort);
        Host.Find("ActionLogic").SendMessage("OnEnterClick");
    }

    [Fact]
    public void LoginThroughTheServerReachesMainWithTheRolesValues()
    {
        Serve(Script("default.txt"));
        LoginAndEnter();

        // Waiting on the gold label as well as the scene ensures Main shows the role's values
        // before they are checked.
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Main" && GameRun.Label("Main/m_objGold") == "1000"));
        Assert.Equal("Hero1", GlobalRef.s_ri.m_myBase.charname);
        Assert.Equal("25/30", GameRun.Label("Main/m_objPower/lib_num"));
        Assert.False(GameRun.Active("MainLogic/m_reconnectErr"));
        // Login server, then gateway; the login reply is reported as a UI log (id 1).
        uint[] requests = m_server.Requests;
        // Only the first three request ids are checked, in order; later requests are allowed.
        Assert.Equal(new uint[] { 0x12440000, 0x12410009, 0x12410000 }, requests.Take(3).ToArray());
        // RequestBodies is indexed like Requests, so index 1 is the body of the 0x12410009
        // request.
        Assert.Equal(new byte[] { 9, 0, 0x41, 0x12, 1, 0 }, m_server.RequestBodies[1]);
    }

    [Fact]
    public void CreateRoleRefusesAShortNameThenSendsAGoodOne()
    {
        Serve(Script("newrole.txt"));
        LoginAndEnter();
        Assert.True(GameRun.RunUntil(() => GameRun.Active("ActionLogic/m_createRoleObj")));
        GameObject login = Host.Find("ActionLogic");
        UIInput name = Host.Find("ActionLogic/m_createRoleObj/Info/obj_name").GetComponent<UIInput>();
        // The name field is already filled when the panel opens.
        Assert.NotEqual(string.Empty, name.text);

        // A one-character name breaks the client's length rule, so the tip shows and no create
        // request goes out even after 30 frames.
        name.text = "A";
        login.SendMessage("createButtonClick");
        Assert.Equal("名字仅限输入2-8位字符", GameRun.Label("ActionLogic/m_createRoleObj/obj_errorMsg/lbl_errorMsg"));
        Assert.True(GameRun.Active("ActionLogic/m_createRoleObj/obj_errorMsg"));
        GameRun.RunUntil(() => false, 30);
        Assert.DoesNotContain(0x12410002u, m_server.Requests);

        name.text = "Abc";
        login.SendMessage("createButtonClick");
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Main"));
        Assert.Equal("Abc", GlobalRef.s_ri.m_myBase.charname);
        // The create request is found by the message id in its first four bytes, and its first ten
        // bytes, ending with the name's characters, are compared.
        byte[] create = m_server.RequestBodies.First(b => BitConverter.ToUInt32(b, 0) == 0x12410002);
        Assert.Equal(new byte[] { 2, 0, 0x41, 0x12, 1, 3, 0, (byte)'A', (byte)'b', (byte)'c' }, create.Take(10).ToArray());
    }

    [Fact]
    public void CreateRoleErrorsShowTheirPopups()
    {
        // The server refuses every name.
        Serve(Script("newrole.txt").Replace("on 12410002", "on 12410002\nreply 12410001 u8 1\non 0"));
        LoginAndEnter();
        Assert.True(GameRun.RunUntil(() => GameRun.Active("ActionLogic/m_createRoleObj")));
        const string error = "ActionLogic/m_createRoleObj/obj_errorMsg/lbl_errorMsg";

        // A three-character invite code fails the client's length check before anything is sent.
        Host.Find("ActionLogic/m_createRoleObj").transform.FindChild("Info/obj_receive").GetComponent<UIInput>().text = "123";
        Host.Find("ActionLogic").SendMessage("createButtonClick");
        Assert.Equal("招待码长度不对，长度必须是10位", GameRun.Label(error));
        Assert.DoesNotContain(0x12410002u, m_server.Requests);

        // A code 2 refusal is queued straight into the client with AddCmd rather than through the
        // server, and two frames let it be handled and shown.
        GlobalRef.s_ml.AddCmd(ReplyServer.Message("12410002 u8 2", 0));
        Host.Frame();
        Host.Frame();
        Assert.Equal("找不到该招代码，输入有错", GameRun.Label(error));

        // With the code cleared the request goes out: the wait overlay shows at once, and the
        // server's refusal brings the next tip.
        Host.Find("ActionLogic/m_createRoleObj").transform.FindChild("Info/obj_receive").GetComponent<UIInput>().text = "";
        Host.Find("ActionLogic").SendMessage("createButtonClick");
        Assert.True(GameRun.Active("MainLogic/m_loadingWait"));
        Assert.True(GameRun.RunUntil(() => GameRun.Label(error) == "名字不合法，请重新输入"));
        // The refusal ends the wait: no overlay, and no timeout over the panel.
        Assert.False(GameRun.Active("MainLogic/m_loadingWait"));
        // Four hundred frames give any wait timer still armed the chance to show the timeout
        // overlay.
        GameRun.RunUntil(() => false, 400);
        Assert.False(GameRun.Active("MainLogic/m_waitMsgTimeout"));
        Assert.Equal("Login", Application.loadedLevelName);
    }

    [Fact]
    public void NoReplyWithinTenSecondsShowsTheTimeoutOverlay()
    {
        // The script holds no reply line, so the client's first request goes unanswered.
        Serve("on 12345678\n");
        GameRun.StartAtLogin(m_server.Port);
        Assert.True(GameRun.RunUntil(() => m_server.Requests.Length == 1));
        float asked = Time.time;
        Assert.True(GameRun.RunUntil(() => GameRun.Active("MainLogic/m_waitMsgTimeout")));
        // The overlay must appear between 9 and 11 seconds of game time after the request was
        // recorded.
        Assert.InRange(Time.time - asked, 9f, 11f);
    }

    [Fact]
    public void ARefusedConnectionShowsReconnectAndTheButtonTriesAgain()
    {
        // Binding port 0 and stopping again gives a port free at that moment, so the client's
        // first connection is refused.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameRun.StartAtLogin(port);
        Assert.True(GameRun.RunUntil(() => GameRun.Active("MainLogic/m_reconnectErr")));

        // The server starts on that same port only after the reconnect panel shows, so the retry
        // sent by OnReconnectClick can succeed.
        Serve(Script("default.txt"), port);
        Host.Find("MainLogic").SendMessage("OnReconnectClick");

        Assert.True(GameRun.RunUntil(() => MainLogic.s_loginLobbyOk));
        Assert.False(GameRun.Active("MainLogic/m_reconnectErr"));
    }

    [Fact]
    public void TheDebugServerChoiceSetsTheLoginServerAndLogsInAgain()
    {
        GameRun.StartAtLogin(1);
        GameObject login = Host.Find("ActionLogic");
        login.SendMessage("SelectServerClicked", new GameObject("x_2"));
        Assert.Equal("192.168.0.96", MainLogic.s_loginServerIp);
        // Either of two ports is accepted for this choice.
        Assert.Contains(MainLogic.s_loginServerPort, new[] { 16000, 16001 });
        Assert.True(GlobalRef.s_updateResOk);
        Assert.False(GameRun.Active("ActionLogic/m_selectServerRoot"));

        // Server2 switches to a fixed login host and port.
        login.SendMessage("Server2");
        Assert.Equal("login.gameserver.example", MainLogic.s_loginServerIp);
        Assert.Equal(18004, MainLogic.s_loginServerPort);
    }
}

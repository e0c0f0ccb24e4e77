// Starts the game afresh for each test, as the host does: the engine stand-in emptied, the game's
// static state as at launch, paths in a temporary folder, the settings pointing at this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class GameRun
{
    public static readonly string Root = FindRoot();
    public static string Dir;

    static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "Assets", "StreamingAssets"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    /// <summary>A fresh game whose login server setting is 127.0.0.1:loginPort_.</summary>
    public static void Start(int loginPort_)
    {
        Host.Reset();
        ResetStatics();
        if (Dir != null) Directory.Delete(Dir, true);
        Dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(Dir, "Assets"));
        Directory.CreateSymbolicLink(Path.Combine(Dir, "Assets", "StreamingAssets"), Path.Combine(Root, "Assets", "StreamingAssets"));
        Host.Setup(Path.Combine(Dir, "Assets"), Path.Combine(Dir, "bsm"));
        PlayerPrefs.SetString("LoginServerIp", "127.0.0.1");
        PlayerPrefs.SetInt("LoginServerPort", loginPort_);
        Host.Seed(1);
        Scenes.Register();
    }

    static Dictionary<FieldInfo, object> s_initial;

    /// <summary>Puts the game's static fields back to their values at launch; collections come back empty as they started.</summary>
    static void ResetStatics()
    {
        if (s_initial == null)
        {
            s_initial = new Dictionary<FieldInfo, object>();
            foreach (Assembly a in new[] { typeof(GlobalRef).Assembly, typeof(UILabel).Assembly })
                foreach (Type t in a.GetTypes())
                {
                    if (t.IsGenericTypeDefinition || t.Name.Contains('<')) continue;
                    RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral) s_initial[f] = Copy(f.GetValue(null));
                }
        }
        foreach (KeyValuePair<FieldInfo, object> kv in s_initial)
        {
            if (!kv.Key.IsInitOnly) kv.Key.SetValue(null, Copy(kv.Value));
            else if (kv.Key.GetValue(null) is IList list && !(list is Array)) list.Clear();
            else if (kv.Key.GetValue(null) is IDictionary dict) dict.Clear();
        }
    }

    static object Copy(object value_)
    {
        if (value_ is Array array) return array.Clone();
        return value_ is ICollection ? Activator.CreateInstance(value_.GetType(), value_) : value_;
    }

    /// <summary>The runtime Config folder as the first run's copy leaves it, then the Login scene.</summary>
    public static void StartAtLogin(int loginPort_)
    {
        Start(loginPort_);
        Directory.CreateDirectory(Path.Combine(Dir, "bsm", "Config"));
        foreach (string file in Directory.GetFiles(Path.Combine(Root, "Assets", "StreamingAssets", "Config")))
            File.Copy(file, Path.Combine(Dir, "bsm", "Config", Path.GetFileName(file)));
        Host.LoadLevel("Login");
    }

    /// <summary>Logs in through the server stand-in, taps Enter once the area is chosen and waits for the Main screen.</summary>
    public static void LoginToMain(ReplyServer server_)
    {
        StartAtLogin(server_.Port);
        Assert.True(RunUntil(() => MainLogic.s_loginLobbyOk));
        Host.Frame();
        Host.Find("ActionLogic").SendMessage("OnEnterClick");
        Assert.True(RunUntil(() => Application.loadedLevelName == "Main"));
        Host.Frame();
    }


    /// <summary>The requests with this command id that the server has received.</summary>
    public static byte[][] Sent(ReplyServer server_, uint id_)
    {
        return Array.FindAll(server_.RequestBodies, b => BitConverter.ToUInt32(b, 0) == id_);
    }

    /// <summary>Runs frames until done_ holds (network replies get a moment between frames); false if it never does.</summary>
    public static bool RunUntil(Func<bool> done_, int maxFrames_ = 3000)
    {
        for (int i = 0; i < maxFrames_; i++)
        {
            Host.Frame();
            if (done_()) return true;
            Thread.Sleep(1);
        }
        return false;
    }

    /// <summary>The text of a label under a path.</summary>
    public static string Label(string path_) { return Host.Find(path_).GetComponent<UILabel>().text; }

    public static bool Active(string path_) { GameObject go = Host.Find(path_); return go != null && go.activeInHierarchy; }
}

/// <summary>A test of the game against the server stand-in on a reply script (the default one unless given), pushing messages of its own.</summary>
public abstract class ServerTest : IDisposable
{
    protected readonly ReplyServer m_server;

    protected ServerTest(string script_ = null)
    {
        m_server = new ReplyServer(0, script_ ?? File.ReadAllText(Path.Combine(GameRun.Root, "stubs", "GameServer", "default.txt")));
        m_server.Start();
    }

    public void Dispose()
    {
        Host.Reset();
        m_server.Stop();
    }

    /// <summary>A message from the server, handed in as the network thread does.</summary>
    protected static void Push(string message_) { GlobalRef.s_ml.AddCmd(ReplyServer.Message(message_, 0)); }
}

using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

public class ResourceTests : IDisposable
{
    public void Dispose() { Host.Reset(); }

    [Fact]
    public void AFileThatDiffersFromTheManifestIsDownloadedThenLoginFollows()
    {
        string tips = "<TipsList><Tips id=\"1002\" TipsType=\"1\" TipsInfo=\"new\"/></TipsList>";
        byte[] bytes = Encoding.UTF8.GetBytes(tips);
        // Md5Code is the hex MD5 of exactly the bytes written below, and FileSize is their length,
        // so the served file matches its manifest entry.
        string md5 = Convert.ToHexString(MD5.HashData(bytes));
        string res = ServeVersion("<Version appVer=\"1.0\" appUrl=\"\" forceUpdate=\"0\"><ResElement Name=\"tips.xml\" Type=\"0\" FileSize=\"" + bytes.Length + "\" Path=\"Config\" Md5Code=\"" + md5 + "\" Ver=\"1.0\"/></Version>");
        Directory.CreateDirectory(Path.Combine(res, "Config"));
        File.WriteAllText(Path.Combine(res, "Config", "tips.xml"), tips);

        Host.LoadLevel(Scenes.First);
        // Up to 5000 frames are allowed for the download and the step to Login.
        Assert.True(GameRun.RunUntil(() => Application.loadedLevelName == "Login", 5000));

        string dir = Path.Combine(GameRun.Dir, "bsm", "Config");
        // The downloaded file lands in bsm/Config under the game folder. task.xml there equals the
        // StreamingAssets copy, and no Temp folder is left behind.
        Assert.Equal(tips, File.ReadAllText(Path.Combine(dir, "tips.xml")));
        Assert.Equal(File.ReadAllText(Path.Combine(GameRun.Root, "Assets", "StreamingAssets", "Config", "task.xml")), File.ReadAllText(Path.Combine(dir, "task.xml")));
        Assert.False(Directory.Exists(Path.Combine(GameRun.Dir, "bsm", "Temp")));
    }

    [Fact]
    public void AServerConfigThatCannotBeHadShowsTheDownloadFailure()
    {
        GameRun.Start(1);
        // ResourceUrl points at a folder that is never created, so version.xml cannot be fetched.
        PlayerPrefs.SetString("ResourceUrl", "file://" + Path.Combine(GameRun.Dir, "none") + "/");

        Host.LoadLevel(Scenes.First);
        Assert.True(GameRun.RunUntil(() => GameRun.Active("MainPanel/obj_notify/obj_notifyErr"), 500));
        Assert.Equal("下载资源出错,请重新再试!!!", GameRun.Label("MainPanel/obj_notify/obj_notifyErr/lbl_msg"));
        Assert.NotEqual("Login", Application.loadedLevelName);
    }

    /// <summary>A fresh game whose resource folder holds this version config; the folder.</summary>
    static string ServeVersion(string version_)
    {
        GameRun.Start(1);
        string res = Path.Combine(GameRun.Dir, "res");
        // version.xml sits under android/Config below the URL root.
        Directory.CreateDirectory(Path.Combine(res, "android", "Config"));
        File.WriteAllText(Path.Combine(res, "android", "Config", "version.xml"), version_);
        PlayerPrefs.SetString("ResourceUrl", "file://" + res + "/");
        return res;
    }

    [Fact]
    public void ATruncatedServerConfigShowsTheDownloadFailure()
    {
        // The version element has no forceUpdate and no ResElement entries, and the client must
        // report this as a download failure.
        ServeVersion("<Version appVer=\"1.0\" appUrl=\"\"/>");
        Host.LoadLevel(Scenes.First);
        Assert.True(GameRun.RunUntil(() => GameRun.Active("MainPanel/obj_notify/obj_notifyErr"), 3000));
        Assert.Equal("下载资源出错,请重新再试!!!", GameRun.Label("MainPanel/obj_notify/obj_notifyErr/lbl_msg"));
    }

    [Fact]
    public void AForcedUpdateWithASecureLinkAsksForTheNewApp()
    {
        ServeVersion("<Version appVer=\"2.0\" appUrl=\"https://app.example/new\" forceUpdate=\"1\"/>");
        Host.LoadLevel(Scenes.First);
        Assert.True(GameRun.RunUntil(() => GameRun.Active("MainPanel/obj_notify/obj_needUpdater"), 3000));
        // Sixty more frames after the update notice confirm that Login is not loaded.
        GameRun.RunUntil(() => false, 60);
        Assert.NotEqual("Login", Application.loadedLevelName);
    }
}

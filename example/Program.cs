// The host: starts the game in the engine stand-in. It sets the paths and the settings that point
// the client at this machine (the server stand-in and the file:// resource folder), loads the
// first scene (or the scene named after the port on its command line) and runs frames in real
// time. Each line on standard input plays the user:
//   <object path> <method> [<object path>]   sends that message, as a tap on a scene button does
//   show <object path>                       prints that object's tree (and its place): the game's screen here
//   type <object path> <text>                sets the text of that object's input field, as typing does
//   quit
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        string root = Directory.GetCurrentDirectory();
        while (!Directory.Exists(Path.Combine(root, "Assets", "StreamingAssets")))
        {
            root = Path.GetDirectoryName(root) ?? throw new DirectoryNotFoundException("Assets/StreamingAssets not found above the current folder");
        }
        int port = args.Length > 0 ? int.Parse(args[0]) : 18100;
        Host.Setup(Path.Combine(root, "Assets"), Path.Combine(root, "bsm"));
        PlayerPrefs.SetString("LoginServerIp", "127.0.0.1");
        PlayerPrefs.SetInt("LoginServerPort", port);
        PlayerPrefs.SetString("ResourceUrl", "file://" + Path.Combine(root, "example", "res") + "/");
        Scenes.Register();
        Host.LoadLevel(args.Length > 1 ? args[1] : Scenes.First);

        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() => { string line; while ((line = Console.ReadLine()) != null) lines.Add(line); lines.Add("quit"); }) { IsBackground = true }.Start();
        while (true)
        {
            Host.Frame();
            string command;
            while (lines.TryTake(out command))
            {
                if (command.Trim() == "quit") return;
                Run(command);
            }
            Thread.Sleep((int)(Host.FrameStep * 1000));
        }
    }

    static void Run(string command)
    {
        string[] parts = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length < 2) return;
        if (parts[0] == "show")
        {
            GameObject shown = Host.Find(parts[1]);
            if (shown == null) Console.WriteLine("no object " + parts[1]);
            else Show(shown, "");
            return;
        }
        if (parts[0] == "type")
        {
            GameObject typed = SceneObject(parts[1]);
            string[] words = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (typed == null) Console.WriteLine("no object " + parts[1]);
            else typed.GetComponent<UIInput>().text = words.Length > 2 ? words[2] : string.Empty;
            return;
        }
        GameObject target = Host.Find(parts[0]);
        GameObject arg = parts.Length > 2 ? SceneObject(parts[2]) : null;
        if (target == null) Console.WriteLine("no object " + parts[0]);
        else target.SendMessage(parts[1], arg);
    }

    /// <summary>An object under a root object: a field or button is in the scene even before the game first looks it up.</summary>
    static GameObject SceneObject(string path)
    {
        int slash = path.IndexOf('/');
        GameObject root = Host.Find(slash < 0 ? path : path.Substring(0, slash));
        return root == null || slash < 0 ? root : Host.Find(path) ?? root.transform.Find(path.Substring(slash + 1)).gameObject;
    }

    static void Show(GameObject go, string indent)
    {
        string line = indent + go.name + (go.activeSelf ? "" : " (inactive)");
        UILabel label = Host.Existing<UILabel>(go);
        UISprite sprite = Host.Existing<UISprite>(go);
        UISlider slider = Host.Existing<UISlider>(go);
        UIInput input = Host.Existing<UIInput>(go);
        if (label != null) line += " label=\"" + label.text + "\"";
        if (input != null) line += " input=\"" + input.text + "\"";
        if (sprite != null) line += " sprite=\"" + sprite.spriteName + "\"";
        if (slider != null) line += " slider=" + slider.sliderValue;
        UIImageButton button = Host.Existing<UIImageButton>(go);
        if (button != null && !button.isEnabled) line += " disabled";
        // The object shown itself also tells where it is and how it is turned, when moved.
        string place = go.transform.localPosition + " turned " + go.transform.localEulerAngles;
        if (indent.Length == 0 && place != Vector3.zero + " turned " + Vector3.zero) line += " at " + place;
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++) Show(go.transform.GetChild(i).gameObject, indent + "  ");
    }
}

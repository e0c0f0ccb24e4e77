// Stand-in for the Unity engine: the value types, services and platform classes the game's
// scripts call (time, random, logging, paths, PlayerPrefs, Resources, WWW, audio and animation
// as plain objects). Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Vector4
    {
        public float x, y, z, w;
        public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { Quaternion q = new Quaternion(); q.w = 1; return q; } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        public bool isDone { get { return m_done; } }
    }

    public sealed class Time
    {
        internal static float s_time;
        internal static int s_frameCount;
        public static float time { get { return s_time; } }
        /// <summary>
        /// Gives the same value as time, so it follows the stepped clock; in Unity it counts real
        /// time and ignores timeScale.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_time; } }
        public static int frameCount { get { return s_frameCount; } }
    }

    public sealed class Random
    {
        internal static System.Random s_random = new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
    }

    public sealed class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, IPhonePlayer, Android, LinuxPlayer, WP8Player }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public sealed class Application
    {
        internal static string s_dataPath = ".";
        internal static string s_persistentDataPath = ".";
        /// <summary>
        /// Always LinuxPlayer, whatever the host; Unity reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string dataPath { get { return s_dataPath; } }
        public static string persistentDataPath { get { return s_persistentDataPath; } }
        public static string streamingAssetsPath { get { return s_dataPath + "/StreamingAssets"; } }
        /// <summary>
        /// Fixed as reachable over the local network; Unity reports the device's current state.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string loadedLevelName { get { return Engine.s_loadedLevel; } }
        public static void LoadLevel(string name) { Engine.s_pendingLevel = name; }
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            Engine.s_pendingLevel = levelName;
            return Engine.s_pendingOp = new AsyncOperation();
        }
        /// <summary>
        /// Handled as a plain level load; Unity keeps the current scene's objects and adds the new
        /// level.
        /// </summary>
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return LoadLevelAsync(levelName); }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    /// <summary>Key/value settings kept in a file under persistentDataPath.</summary>
    public sealed class PlayerPrefs
    {
        internal static Dictionary<string, string> s_values;
        static string FilePath { get { return Application.persistentDataPath + "/PlayerPrefs.txt"; } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values != null) return s_values;
                s_values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) s_values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return s_values;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(FilePath, lines);
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key) { string v; return Values.TryGetValue(key, out v) ? v : string.Empty; }
        /// <summary>
        /// A value stored by SetString parses here as an int; Unity keeps ints and strings apart,
        /// so there GetInt on a string key gives 0.
        /// </summary>
        public static int GetInt(string key) { int v; return int.TryParse(GetString(key), out v) ? v : 0; }
        /// <summary>
        /// Each set rewrites the whole file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
    }

    public sealed class AudioClip : Object { }
    /// <summary>No audio device here: the volume is kept, nothing is heard.</summary>
    public sealed class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
    }
    public sealed class AssetBundle : Object { public void Unload(bool unloadAllLoadedObjects) { } }

    /// <summary>Resources.Load gives a blank placeholder: a prefab named after a game script carries that script; sounds are silent clips.</summary>
    public sealed class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(GameObject)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance == typeof(AudioClip)) return new AudioClip { name = last };
            GameObject go = new GameObject(last, true);
            Type script = Engine.FindScriptType(last);
            if (script != null) go.AddComponent(script);
            return go;
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
    }

    /// <summary>Downloads for file:// (read at once) and http:// (fetched in the background).</summary>
    public sealed class WWW : IDisposable
    {
        byte[] m_bytes;
        string m_error;
        readonly Task m_task;

        public WWW(string url)
        {
            if (url.StartsWith("file://"))
            {
                try { m_bytes = File.ReadAllBytes(url.Substring(7)); }
                catch (Exception e) { m_error = e.Message; }
                m_task = Task.CompletedTask;
            }
            else
            {
                m_task = Task.Run(async () =>
                {
                    try
                    {
                        using (HttpClient client = new HttpClient())
                        {
                            HttpResponseMessage r = await client.GetAsync(url);
                            if (r.IsSuccessStatusCode) m_bytes = await r.Content.ReadAsByteArrayAsync();
                            else m_error = ((int)r.StatusCode) + " " + r.ReasonPhrase;
                        }
                    }
                    catch (Exception e) { m_error = e.Message; }
                });
            }
        }

        public bool isDone { get { return m_task.IsCompleted; } }
        /// <summary>
        /// Only 0 or 1; Unity's progress rises during the download.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? m_error : null; } }
        public byte[] bytes { get { return m_bytes; } }
        public string text { get { return m_bytes == null ? string.Empty : Encoding.UTF8.GetString(m_bytes).TrimStart('\uFEFF'); } }
        /// <summary>
        /// Always null; Unity builds a bundle from the downloaded bytes.
        /// </summary>
        public AssetBundle assetBundle { get { return null; } }
        public void Dispose() { }
    }

    /// <summary>Animation clips are not here: play requests are accepted and ignored.</summary>
    public sealed class Animation : Behaviour
    {
        public bool Play() { return true; }
        public bool Play(string animation) { return true; }
        public void Stop() { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class BoxCollider : Collider { }

    /// <summary>
    /// The immediate-mode GUI drawn to standard output: a frame's labels and [buttons], a line each
    /// (a horizontal group on one line), printed when it differs from the last frame's. No pointer
    /// here, so a button is never pressed.
    /// </summary>
    public sealed class GUILayout
    {
        static readonly StringBuilder s_frame = new StringBuilder();
        static string s_shown = string.Empty;
        static bool s_horizontal;

        static void Add(string text) { s_frame.Append(text).Append(s_horizontal ? " " : "\n"); }
        public static void Label(string text) { Add(text); }
        public static bool Button(string text) { Add("[" + text + "]"); return false; }
        public static void BeginHorizontal() { s_horizontal = true; }
        public static void EndHorizontal() { s_horizontal = false; s_frame.Append('\n'); }

        internal static void Draw()
        {
            string frame = s_frame.ToString();
            s_frame.Clear();
            if (frame.Length > 0 && frame != s_shown) Console.Write(frame);
            s_shown = frame;
        }
    }

    /// <summary>No Android device here: Java calls are logged and return the default value.</summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly string m_className;
        public AndroidJavaObject(string className) { m_className = className; }
        public void Call(string methodName, params object[] args) { Debug.Log("Android call " + m_className + "." + methodName); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { Call(methodName, args); return default(ReturnType); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { Call(methodName, args); return default(ReturnType); }
        public FieldType GetStatic<FieldType>(string fieldName) { return default(FieldType); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

// Stand-in for the Unity engine: the player loop that Unity runs natively (frames, script
// messages, coroutines, destroys and level loads), and Host, the calls a host program uses to
// set it up and drive it. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_method;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_waitFor;
        internal float m_until;
        internal int m_frame;
        internal bool m_done;
    }

    internal static class Engine
    {
        internal static List<GameObject> s_roots = new List<GameObject>();
        internal static List<Object> s_pendingDestroy = new List<Object>();
        internal static List<Coroutine> s_coroutines = new List<Coroutine>();
        internal static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static List<string> s_sceneOrder = new List<string>();
        internal static string s_pendingLevel;
        internal static AsyncOperation s_pendingOp;
        internal static string s_loadedLevel = string.Empty;
        static readonly string[] s_standIns = { "UnityEngine", "NGUI", "iTween", "Downjoy" };

        internal static bool IsGameScript(Type t) { return !s_standIns.Contains(t.Assembly.GetName().Name); }

        internal static void Log(Exception e, string where)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.WriteLine("Exception in " + where + ": " + e);
        }

        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            MethodInfo best = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.GetParameters().Length > 1) continue;
                    if (best == null || (m.GetParameters().Length == 1) == withArg) best = m;
                }
                if (best != null) return best;
            }
            return null;
        }

        /// <summary>Calls a script method by name, with its one parameter when it has one; an IEnumerator result runs as a coroutine.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, withArg);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine, name);
            }
            catch (Exception e) { Log(e, mb.GetType().Name + "." + name); }
            return true;
        }

        /// <summary>
        /// What loading a scene gives a game script: its public fields that are still null get the
        /// serializer's empty string, array or list, and a blank child object named after the field
        /// for a GameObject or component (the scene's wiring).
        /// </summary>
        internal static void FillFields(Component c)
        {
            if (!IsGameScript(c.GetType())) return;
            for (Type t = c.GetType(); t != null && IsGameScript(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) { f.SetValue(c, string.Empty); continue; }
                    if (f.FieldType.IsArray) { f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0)); continue; }
                    if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(c, Activator.CreateInstance(f.FieldType)); continue; }
                    bool isGo = f.FieldType == typeof(GameObject);
                    if (!isGo && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
                    GameObject child = c.transform.Find(f.Name).gameObject;
                    f.SetValue(c, isGo ? child : f.FieldType == typeof(Transform) ? child.transform : (object)GetOrAdd(child, f.FieldType));
                }
            }
        }

        static Component GetOrAdd(GameObject go, Type type)
        {
            foreach (Component c in go.m_components) if (type.IsInstanceOfType(c)) return c;
            return go.AddComponent(type);
        }

        /// <summary>Awake once, then OnEnable each time the behaviour comes into an active tree.</summary>
        internal static void Awake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null) return;
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Call(mb, "Awake", null, false);
            }
            Call(mb, "OnEnable", null, false);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy || !go.InScene) return;
            foreach (Component c in go.m_components.ToArray()) Awake(c);
            foreach (Transform t in go.transform.m_children.ToArray()) AwakeTree(t.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            Coroutine co = new Coroutine();
            co.m_owner = owner;
            co.m_method = method;
            co.m_stack.Push(routine);
            Advance(co);
            if (!co.m_done) s_coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                while (true)
                {
                    IEnumerator top = co.m_stack.Peek();
                    if (!top.MoveNext())
                    {
                        co.m_stack.Pop();
                        if (co.m_stack.Count == 0) { co.m_done = true; return; }
                        continue;
                    }
                    object current = top.Current;
                    if (current is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                    co.m_waitFor = current;
                    co.m_frame = Time.frameCount;
                    if (current is WaitForSeconds w) co.m_until = Time.time + w.m_seconds;
                    return;
                }
            }
            catch (Exception e) { co.m_done = true; Log(e, "coroutine of " + co.m_owner.GetType().Name); }
        }

        static bool Ready(Coroutine co)
        {
            object w = co.m_waitFor;
            if (w is WaitForSeconds) return Time.time >= co.m_until;
            if (w is Coroutine c) return c.m_done;
            if (w is WWW www) return www.isDone;
            if (w is AsyncOperation op) return op.isDone;
            return co.m_frame < Time.frameCount;
        }

        static void Collect(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.m_active || go.m_destroyed) return;
            foreach (Component c in go.m_components)
                if (c is MonoBehaviour mb && mb.enabled && !mb.m_destroyed) list.Add(mb);
            foreach (Transform t in go.transform.m_children.ToArray()) Collect(t.gameObject, list);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_roots.ToArray()) Collect(go, list);
            return list;
        }

        internal static void Frame()
        {
            Time.s_frameCount++;
            Time.s_time += Host.FrameStep;
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.m_started) { mb.m_started = true; Call(mb, "Start", null, false); }
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it on its own fixed
            // timestep, which can be zero or several times in one frame.
            foreach (MonoBehaviour mb in Behaviours()) if (!mb.m_destroyed) Call(mb, "FixedUpdate", null, false);
            foreach (MonoBehaviour mb in Behaviours()) if (!mb.m_destroyed && mb.m_started) Call(mb, "Update", null, false);
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                GameObject go = co.m_owner.m_go;
                if (co.m_owner.m_destroyed || go == null || !go.activeInHierarchy) co.m_done = true;
                if (!co.m_done && Ready(co)) Advance(co);
            }
            s_coroutines.RemoveAll(c => c.m_done);
            foreach (MonoBehaviour mb in Behaviours()) if (!mb.m_destroyed && mb.m_started) Call(mb, "LateUpdate", null, false);
            // OnGUI runs once per frame here, whereas Unity calls it once per GUI event, usually
            // several times a frame.
            foreach (MonoBehaviour mb in Behaviours()) if (!mb.m_destroyed && mb.m_started) Call(mb, "OnGUI", null, false);
            GUILayout.Draw();
            foreach (Object o in s_pendingDestroy.ToArray()) DestroyNow(o);
            s_pendingDestroy.Clear();
            if (s_pendingLevel != null) LoadPendingLevel();
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.m_children.ToArray()) DestroyNow(t.gameObject);
                foreach (Component c in go.m_components.ToArray()) DestroyNow(c);
                go.m_destroyed = true;
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                s_roots.Remove(go);
            }
            else if (obj is Component c)
            {
                c.m_destroyed = true;
                // Only OnDestroy is sent here; Unity also sends OnDisable first to an enabled
                // behaviour on an active object that is being destroyed.
                if (c is MonoBehaviour mb && mb.m_awoken) Call(mb, "OnDestroy", null, false);
                if (!(c is Transform)) c.m_go.m_components.Remove(c);
            }
            else obj.m_destroyed = true;
        }

        internal static void LoadPendingLevel()
        {
            string level = s_pendingLevel;
            s_pendingLevel = null;
            Action build;
            if (!s_scenes.TryGetValue(level, out build))
            {
                Console.WriteLine("Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in s_roots.ToArray()) if (!go.m_keep) DestroyNow(go);
            s_loadedLevel = level;
            build();
            if (s_pendingOp != null) { s_pendingOp.m_done = true; s_pendingOp = null; }
            int index = s_sceneOrder.IndexOf(level);
            foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnLevelWasLoaded", index, true);
        }

        internal static GameObject FindPath(string path, bool activeOnly)
        {
            string[] parts = path.Split('/');
            foreach (GameObject root in s_roots.ToArray())
            {
                if (activeOnly && !root.m_active) continue;
                GameObject hit = parts.Length == 1 ? FindByName(root, parts[0], activeOnly) : (root.name == parts[0] ? Descend(root, parts, activeOnly) : null);
                if (hit != null) return hit;
            }
            return null;
        }

        static GameObject FindByName(GameObject go, string name, bool activeOnly)
        {
            if (go.name == name) return go;
            foreach (Transform t in go.transform.m_children)
            {
                if (activeOnly && !t.gameObject.m_active) continue;
                GameObject hit = FindByName(t.gameObject, name, activeOnly);
                if (hit != null) return hit;
            }
            return null;
        }

        static GameObject Descend(GameObject go, string[] parts, bool activeOnly)
        {
            for (int i = 1; i < parts.Length && go != null; i++)
            {
                Transform next = go.transform.m_children.Find(c => c.name == parts[i] && (!activeOnly || c.gameObject.m_active));
                go = next == null ? null : next.gameObject;
            }
            return go;
        }

        static readonly Dictionary<string, Type> s_scriptTypes = new Dictionary<string, Type>();

        internal static Type FindScriptType(string name)
        {
            Type found;
            if (s_scriptTypes.TryGetValue(name, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(name);
                if (t != null && typeof(MonoBehaviour).IsAssignableFrom(t) && IsGameScript(t)) found = t;
            }
            s_scriptTypes[name] = found;
            return found;
        }

        /// <summary>Deep copy of an object tree, as Instantiate makes it: children, components and field values, with references inside the tree pointing at the copies.</summary>
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform)) Remap(c, map);
            AwakeTree(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, parent != null);
            go.m_active = src.m_active;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            if (parent != null) { go.transform.m_parent = parent; parent.m_children.Add(go.transform); go.m_asset = false; }
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component cc = (Component)c.ShallowCopy();
                cc.m_go = go;
                if (cc is MonoBehaviour mb) { mb.m_awoken = false; mb.m_started = false; }
                go.m_components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform t in src.transform.m_children.ToArray()) CloneTree(t.gameObject, go.transform, map);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    Object mapped;
                    if (v is Object o && map.TryGetValue(o, out mapped)) f.SetValue(c, mapped);
                    else if (v is IList list && f.FieldType.IsGenericType && !f.IsInitOnly)
                    {
                        IList fresh = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list) fresh.Add(item is Object io && map.TryGetValue(io, out mapped) ? mapped : item);
                        f.SetValue(c, fresh);
                    }
                }
            }
        }
    }

    /// <summary>What a host program calls to set the engine up and run it (Unity's player does this natively).</summary>
    public static class Host
    {
        /// <summary>
        /// Time.time goes up by exactly this step each frame, whatever real time has passed,
        /// whereas Unity uses elapsed real time.
        /// </summary>
        public static float FrameStep = 1f / 30f;

        public static void Setup(string dataPath, string persistentDataPath)
        {
            Application.s_dataPath = dataPath;
            Application.s_persistentDataPath = persistentDataPath;
            PlayerPrefs.s_values = null;
        }

        public static void RegisterScene(string name, Action build)
        {
            Engine.s_scenes[name] = build;
            if (!Engine.s_sceneOrder.Contains(name)) Engine.s_sceneOrder.Add(name);
        }

        public static void LoadLevel(string name) { Engine.s_pendingLevel = name; Engine.LoadPendingLevel(); }

        public static void Frame() { Engine.Frame(); }

        /// <summary>Looks an object up by path without creating it, an active one where there is one (as a user only taps what shows), else one under an active parent; null when it is not there.</summary>
        public static GameObject Find(string path)
        {
            GameObject hit = Engine.FindPath(path, true);
            int cut = path.LastIndexOf('/');
            GameObject parent = hit != null || cut < 0 ? null : Engine.FindPath(path.Substring(0, cut), true);
            Transform under = parent == null ? null : parent.transform.m_children.Find(c => c.name == path.Substring(cut + 1) && !c.m_go.m_destroyed);
            return hit ?? (under != null ? under.gameObject : Engine.FindPath(path, false));
        }

        /// <summary>The object's component of type T, or null: unlike GetComponent, never adds one.</summary>
        public static T Existing<T>(GameObject go) where T : Component
        {
            foreach (Component c in go.m_components) if (c is T && !c.m_destroyed) return (T)c;
            return null;
        }

        public static void Seed(int seed) { Random.s_random = new System.Random(seed); }

        /// <summary>Destroys every object and stops every coroutine; time starts again from zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.s_roots.ToArray()) Engine.DestroyNow(go);
            Engine.s_roots.Clear();
            Engine.s_coroutines.Clear();
            Engine.s_pendingDestroy.Clear();
            Engine.s_pendingLevel = null;
            Engine.s_loadedLevel = string.Empty;
            Time.s_time = 0;
            Time.s_frameCount = 0;
            PlayerPrefs.s_values = null;
        }
    }
}

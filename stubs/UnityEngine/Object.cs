// Stand-in for the Unity engine (UnityEngine.dll): not Unity's code. The object tree, components,
// their lifecycle and coroutines, played in a console process; scenes and prefabs are not written,
// so lookups that find nothing create blank objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        string m_name = string.Empty;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }
        public static implicit operator bool(Object exists) { return Alive(exists); }
        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { if (Alive(obj)) Engine.s_pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.m_keep = true;
        }

        public static Object Instantiate(Object original) { return Engine.Clone(original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Engine.Clone(original);
            GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
            // The rotation argument is dropped and the position is set as localPosition, so under
            // a parent it is not a world position; Unity places the copy at that world position
            // and rotation.
            if (go != null) go.transform.localPosition = position;
            return copy;
        }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
        public override string ToString() { return name; }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_active = true;
        internal bool m_asset;
        internal bool m_keep;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_asset = asset;
            Transform t = new Transform();
            t.m_go = this;
            m_components.Add(t);
            if (!asset) Engine.s_roots.Add(this);
        }

        public Transform transform { get { return (Transform)m_components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && (transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy); }
        }
        internal bool InScene
        {
            get { Transform t = transform; while (t.m_parent != null) t = t.m_parent; return !t.gameObject.m_asset; }
        }

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            if (value) Engine.AwakeTree(this);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in m_components)
                if (c is T && !c.m_destroyed) return (T)c;
            // When the object lacks the component, a non-abstract type is added and returned, so
            // this never gives null; Unity's GetComponent returns null and adds nothing.
            if (typeof(T).IsAbstract) return null;
            return (T)AddComponent(typeof(T));
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_go = this;
            m_components.Add(c);
            Engine.FillFields(c);
            if (activeInHierarchy && InScene) Engine.Awake(c);
            return c;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null) continue;
                received |= Engine.Call(mb, methodName, value, true);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.Log("SendMessage " + methodName + " has no receiver on " + name);
        }

        public static GameObject Find(string name)
        {
            // When nothing matches, a blank object is created along the path; Unity's
            // GameObject.Find returns null.
            GameObject found = Engine.FindPath(name, true);
            if (found != null) return found;
            string[] parts = name.Split('/');
            GameObject root = new GameObject(parts[0]);
            return parts.Length == 1 ? root : root.transform.Find(name.Substring(parts[0].Length + 1)).gameObject;
        }
    }

    public class Component : Object
    {
        internal GameObject m_go;
        public GameObject gameObject { get { return m_go; } }
        public Transform transform { get { return m_go.transform; } }
        public override string name { get { return m_go.name; } set { m_go.name = value; } }
        public T GetComponent<T>() where T : Component { return m_go.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                if (m_parent != null) m_parent.m_children.Remove(this);
                else Engine.s_roots.Remove(gameObject);
                // localPosition is left as it was, so the world position moves with the new
                // parent; Unity's parent setter keeps the world position and changes the local
                // one.
                m_parent = value;
                if (value != null) value.m_children.Add(this);
                else if (!gameObject.m_asset) Engine.s_roots.Add(gameObject);
                if (value != null && gameObject.activeInHierarchy && gameObject.InScene) Engine.AwakeTree(gameObject);
            }
        }

        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }

        /// <summary>Finds a child by a path of names; a part that is missing is created blank, as the scene would hold it.</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = t.m_children.Find(c => c.name == part && !c.m_go.m_destroyed);
                if (next == null)
                {
                    GameObject child = new GameObject(part, true);
                    child.transform.parent = t;
                    child.m_asset = false;
                    next = child.transform;
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, false);
            if (m == null) { Debug.Log("Coroutine '" + methodName + "' couldn't be started"); return null; }
            object result = m.Invoke(this, null);
            IEnumerator routine = result as IEnumerator;
            return routine == null ? null : Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Engine.s_coroutines)
                if (c.m_owner == this && c.m_method == methodName) c.m_done = true;
        }
    }
}

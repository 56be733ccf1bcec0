// Stand-in for UnityEngine.GameObject: components, activation, tags, Find and messages.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;      // DontDestroyOnLoad (meaningful on roots)
        internal bool asset;     // prefab/asset root: no lifecycle, not found in the scene
        Transform tf;
        string tagName = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tf = new Transform();
            tf.go = this;
            this.components.Add(tf);
            asset = Engine.creatingAssets > 0;
            Engine.Register(this);
            if (components != null) foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool rectTransform)
        {
            this.name = name;
            tf = rectTransform ? new RectTransform() : new Transform();
            tf.go = this;
            components.Add(tf);
            asset = Engine.creatingAssets > 0;
            Engine.Register(this);
        }

        public Transform transform { get { return tf; } }
        internal void ReplaceTransform(Transform t) { components[0] = t; tf = t; t.go = this; }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here; Unity throws for a tag that is not defined in the
        /// tag manager.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value; } }
        /// <summary>
        /// Any value is kept here; Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = tf; t != null; t = t.parentTf) if (!t.go.active) return false;
                return true;
            }
        }
        internal bool IsAsset { get { return tf.root.go.asset; } }
        /// <summary>
        /// This is always the active scene here; in Unity it is the scene that holds the object,
        /// and DontDestroyOnLoad objects sit in a separate scene.
        /// </summary>
        public Scene scene { get { return SceneManager.GetActiveScene(); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activated(this);
            else if (was && !now) Engine.Deactivated(this);
        }
        public bool CompareTag(string t) { return tagName == t; }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return tf;
            if (type == typeof(RectTransform))
            {
                if (tf is RectTransform) return tf;
                RectTransform rt = new RectTransform();
                rt.CopyFrom(tf);
                ReplaceTransform(rt);
                return rt;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                RequireComponent rc = (RequireComponent)a;
                foreach (Type rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (rt != null && GetComponent(rt) == null && !rt.IsAbstract) AddComponent(rt);
            }
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { object c = GetComponent(typeof(T)); return c == null ? default(T) : (T)c; }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public T[] GetComponents<T>() { List<T> r = new List<T>(); Collect(typeof(T), false, true, r); return r.ToArray(); }
        public Component[] GetComponents(Type type) { List<Component> r = new List<Component>(); Collect(type, false, true, r); return r.ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); Collect(typeof(T), false, true, results); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { object c = GetComponentInChildren(typeof(T), includeInactive); return c == null ? default(T) : (T)c; }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> r = new List<Component>();
            Collect(type, true, includeInactive, r);
            return r.Count > 0 ? r[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { List<T> r = new List<T>(); Collect(typeof(T), true, includeInactive, r); return r.ToArray(); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { List<Component> r = new List<Component>(); Collect(type, true, includeInactive, r); return r.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); Collect(typeof(T), true, includeInactive, results); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

        public T GetComponentInParent<T>() { object c = GetComponentInParent(typeof(T)); return c == null ? default(T) : (T)c; }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = tf; t != null; t = t.parentTf)
            {
                if (!t.go.activeInHierarchy) continue;
                Component c = t.go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> r = new List<T>();
            for (Transform t = tf; t != null; t = t.parentTf)
            {
                if (!includeInactive && !t.go.activeInHierarchy) continue;
                foreach (Component c in t.go.components) if (!c.destroyed && c is T) r.Add((T)(object)c);
            }
            return r.ToArray();
        }

        internal void Collect<T>(Type type, bool children, bool includeInactive, List<T> r)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) r.Add((T)(object)c);
            if (!children) return;
            foreach (Transform ch in tf.children.ToArray()) if (!ch.go.destroyed) ch.go.Collect(type, true, includeInactive, r);
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool any = Engine.SendMessageTo(this, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = Broadcast(methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName, object parameter)
        {
            if (!activeInHierarchy) return false;
            bool any = Engine.SendMessageTo(this, methodName, parameter);
            foreach (Transform ch in tf.children.ToArray()) any |= ch.go.Broadcast(methodName, parameter);
            return any;
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            for (Transform t = tf; t != null; t = t.parentTf) any |= Engine.SendMessageTo(t.go, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }

        // ---- static find ----
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string path = name.TrimStart('/');
            bool rooted = name.StartsWith("/");
            string[] parts = path.Split('/');
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                if (parts.Length == 1 && !rooted) return go;
                Transform t = go.tf;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.parentTf;
                    if (t == null || t.go.name != parts[i]) { ok = false; break; }
                }
                if (ok && rooted && t.parentTf != null) ok = false;
                if (ok) return go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // An undefined tag simply gives null here, unlike Unity, which throws.
            foreach (GameObject go in Engine.LiveObjects()) if (go.activeInHierarchy && go.tagName == tag) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects()) if (go.activeInHierarchy && go.tagName == tag) r.Add(go);
            return r.ToArray();
        }
    }
}

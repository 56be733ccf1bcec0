// Stand-in for the Unity engine's player loop: objects, lifecycle messages, frames, scene loads (host hooks in Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- host-facing contract ----
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        /// <summary>Scene names in build order (index = buildIndex); scenes not listed get the next free index when first loaded.</summary>
        public static readonly List<string> SceneList = new List<string>();
        /// <summary>User layer names; index 0 is layer 8.</summary>
        public static readonly List<string> Layers = new List<string>();
        /// <summary>Every message logged through Debug (also printed to stdout).</summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>Exceptions thrown by scripts inside engine callbacks (logged, as Unity does, and kept here).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static event Action Ticked;
        public static event Action Resetting;
        public static bool QuitRequested { get; internal set; }

        public static void Step(float dt) { Frame(dt); }
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            if (frames < 1) frames = 1;
            for (int i = 0; i < frames; i++) Frame(1f / 60f);
        }
        /// <summary>Runs frames of 1/60 s until the condition holds (true) or the time runs out (false).</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int frames = (int)Math.Round(maxSeconds * 60.0);
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return true;
                Frame(1f / 60f);
            }
            return condition();
        }

        public static string ServerUrl(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server) || string.IsNullOrEmpty(url)) return url;
            Uri u;
            if (!Uri.TryCreate(url, UriKind.Absolute, out u) || (u.Scheme != "http" && u.Scheme != "https")) return url;
            return server.TrimEnd('/') + u.PathAndQuery;
        }

        /// <summary>Creates objects as a scene does: Awake/OnEnable run after the builder returns, once every field is set.</summary>
        public static void Build(Action builder)
        {
            deferDepth++;
            try { builder(); }
            finally { EndDefer(); }
        }
        /// <summary>A new prefab (asset) root: its scripts get no messages and it is not part of any scene; Instantiate gives live copies.</summary>
        public static GameObject NewPrefab(string name)
        {
            creatingAssets++;
            try { return new GameObject(name); }
            finally { creatingAssets--; }
        }
        /// <summary>Builds a prefab with a builder (children created inside become part of it).</summary>
        public static GameObject NewPrefab(string name, Action<GameObject> builder)
        {
            creatingAssets++;
            try { GameObject go = new GameObject(name); builder(go); return go; }
            finally { creatingAssets--; }
        }
        /// <summary>Loads a scene now (outside the frame loop), as the player does for the first scene.</summary>
        public static void LoadScene(string name) { pendingScene = null; DoLoad(name); }
        public static void SendApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void SendApplicationFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }
        public static void SendApplicationQuit() { Broadcast("OnApplicationQuit", null); }
        /// <summary>Sends a message (by method name) to every active script, as Unity does for application events.</summary>
        public static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.go.activeInHierarchy) CallWithOptionalArg(b, message, arg);
        }

        public static void Reset()
        {
            foreach (GameObject go in allObjects) MarkDestroyed(go);
            allObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            timers.Clear();
            destroyQueue.Clear();
            deferred.Clear();
            deferDepth = 0;
            creatingAssets = 0;
            pendingScene = null;
            Scenes.Clear();
            Resources.Clear();
            SceneList.Clear();
            Layers.Clear();
            Logs.Clear();
            Errors.Clear();
            QuitRequested = false;
            inFrame = false;
            Time.ResetClock();
            Input.ResetState();
            PlayerPrefs.ClearCache();
            SceneManager.ResetState();
            Physics2D.ResetState();
            Application.ResetState();
            Random.ResetState();
            Camera.ResetState();
            EventSystems.EventSystem.PointerOverUI = false;
            if (Resetting != null) Resetting();
        }

        // ---- state ----
        static readonly List<GameObject> allObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        internal static int deferDepth;
        internal static int creatingAssets;
        internal static string pendingScene;
        static bool inFrame;

        sealed class Timer
        {
            public float due, repeat;
            public MonoBehaviour owner;
            public string method;
            public Action action;
            public bool dead;
        }

        internal static void Register(GameObject go) { allObjects.Add(go); }
        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in allObjects.ToArray()) if (!go.destroyed && !go.IsAsset) yield return go;
        }
        internal static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(Object) || type.IsInterface)
            {
                foreach (GameObject go in LiveObjects())
                {
                    if (!includeInactive && !go.activeInHierarchy) continue;
                    if (type.IsAssignableFrom(typeof(GameObject))) yield return go;
                    foreach (Component c in go.components.ToArray())
                    {
                        if (c.destroyed || !type.IsInstanceOfType(c)) continue;
                        yield return c;
                    }
                }
            }
            else if (type == typeof(GameObject))
            {
                foreach (GameObject go in LiveObjects()) if (includeInactive || go.activeInHierarchy) yield return go;
            }
            else
            {
                // Types that are neither components nor GameObjects are looked up only among the
                // Resources values here; Unity's find covers every loaded object of the type.
                foreach (Object o in Resources.Values) if (Object.Alive(o) && type.IsInstanceOfType(o)) yield return o;
            }
        }
        internal static int RootIndex(Transform t)
        {
            int i = 0;
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.parentTf != null) continue;
                if (go.transform == t) return i;
                i++;
            }
            return -1;
        }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.go.IsAsset) return;
            if (deferDepth > 0) { deferred.Add(mb); return; }
            if (c.go.activeInHierarchy) Awaken(mb);
        }
        internal static void EndDefer()
        {
            deferDepth--;
            if (deferDepth > 0) return;
            while (deferred.Count > 0)
            {
                MonoBehaviour[] list = deferred.ToArray();
                deferred.Clear();
                foreach (MonoBehaviour mb in list)
                    if (!mb.destroyed && !mb.awoken && !mb.go.IsAsset && mb.go.activeInHierarchy) Awaken(mb);
            }
        }
        static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            behaviours.Add(mb);
            Call(mb, "Awake");
            if (!mb.destroyed && mb.enabledFlag && mb.go.activeInHierarchy && !mb.enabledState) Enable(mb);
        }
        static void Enable(MonoBehaviour mb) { mb.enabledState = true; Call(mb, "OnEnable"); }
        static void Disable(MonoBehaviour mb) { mb.enabledState = false; Call(mb, "OnDisable"); }

        internal static void Activated(GameObject go)
        {
            if (go.IsAsset) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !go.activeInHierarchy) continue;
                if (!mb.awoken) { if (deferDepth == 0) Awaken(mb); }
                else if (mb.enabledFlag && !mb.enabledState) Enable(mb);
            }
            foreach (Transform ch in go.transform.children.ToArray())
                if (!ch.go.destroyed && ch.go.active && go.activeInHierarchy) Activated(ch.go);
        }
        internal static void Deactivated(GameObject go)
        {
            if (go.IsAsset) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                mb.StopAllCoroutines();
                if (mb.enabledState) Disable(mb);
            }
            foreach (Transform ch in go.transform.children.ToArray())
                if (!ch.go.destroyed && ch.go.active) Deactivated(ch.go);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.destroyed || mb.go == null || mb.go.IsAsset) return;
            if (!mb.awoken || !mb.go.activeInHierarchy) return;
            if (mb.enabledFlag && !mb.enabledState) Enable(mb);
            else if (!mb.enabledFlag && mb.enabledState) Disable(mb);
        }
        static void StartIfNeeded(MonoBehaviour mb)
        {
            if (mb.started || !mb.enabledState || mb.destroyed) return;
            mb.started = true;
            Call(mb, "Start");
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object o)
        {
            if (!destroyQueue.Exists(x => ReferenceEquals(x, o))) destroyQueue.Add(o);
        }
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject go = o as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            Component c = o as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !c.go.IsAsset)
                {
                    if (mb.enabledState) Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                    mb.StopAllCoroutines();
                }
                c.destroyed = true;
                c.go.components.RemoveAll(x => ReferenceEquals(x, c));
                return;
            }
            o.destroyed = true;
        }
        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> all = new List<GameObject>();
            Collect(go, all);
            if (!go.IsAsset)
            {
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && !mb.destroyed && mb.enabledState) Disable(mb);
                    }
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && !mb.destroyed && mb.awoken) { mb.StopAllCoroutines(); Call(mb, "OnDestroy"); }
                    }
            }
            Transform p = go.transform.parentTf;
            if (p != null) p.children.RemoveAll(x => ReferenceEquals(x, go.transform));
            go.transform.parentTf = null;
            foreach (GameObject g in all) MarkDestroyed(g);
        }
        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform ch in go.transform.children.ToArray()) Collect(ch.go, all);
        }
        static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) { foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop(); }
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        // ---- coroutines and timers ----
        internal static void AddCoroutine(Coroutine c) { coroutines.Add(c); }
        internal static void AddTimer(float delay, Action action)
        {
            timers.Add(new Timer { due = Time.time + delay, repeat = -1f, action = action });
        }
        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
        {
            timers.Add(new Timer { due = Time.time + Math.Max(0f, delay), repeat = repeat, owner = mb, method = method });
        }
        internal static void CancelInvokes(MonoBehaviour mb, string method)
        {
            foreach (Timer t in timers) if (t.owner == (object)mb && (method == null || t.method == method)) t.dead = true;
        }
        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            foreach (Timer t in timers) if (!t.dead && t.owner == (object)mb && (method == null || t.method == method)) return true;
            return false;
        }
        static void RunTimers()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (t.dead || Time.time < t.due - 1e-5f) continue;
                if ((object)t.owner != null)
                {
                    if (t.owner.destroyed) { t.dead = true; continue; }
                    if (t.repeat > 0f) t.due += t.repeat; else t.dead = true;
                    MethodInfo m = Messages.Find(t.owner.GetType(), t.method, 0);
                    if (m == null) { Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called."); t.dead = true; continue; }
                    Invoke(t.owner, m, null);
                }
                else
                {
                    t.dead = true;
                    try { t.action(); } catch (Exception ex) { ReportException(ex); }
                }
            }
            timers.RemoveAll(t => t.dead);
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Ready(endOfFrame)) c.Advance();
            coroutines.RemoveAll(c => c.done);
        }

        // ---- the frame ----
        static void Frame(float dt)
        {
            if (inFrame) throw new InvalidOperationException("Engine.Step called from inside a frame");
            inFrame = true;
            try
            {
                Time.Advance(dt);
                MonoBehaviour[] list = behaviours.ToArray();
                foreach (MonoBehaviour mb in list) if (Runnable(mb)) StartIfNeeded(mb);
                list = behaviours.ToArray();
                // FixedUpdate runs exactly once per frame here, stepped by the frame's own delta;
                // Unity runs it zero or more times per frame on a fixed timestep.
                foreach (MonoBehaviour mb in list) if (Runnable(mb) && mb.started) Call(mb, "FixedUpdate");
                Physics2D.Simulate(Time.deltaTime);
                foreach (MonoBehaviour mb in list) if (Runnable(mb)) { StartIfNeeded(mb); Call(mb, "Update"); }
                // The plug-ins' own Updates (skeletons, sprite animators, tweens, the network) run
                // with the scripts' Updates, before coroutines and Invoke timers, as in Unity.
                if (Ticked != null)
                    foreach (Action a in Ticked.GetInvocationList())
                    {
                        try { a(); } catch (Exception ex) { ReportException(ex); }
                    }
                RunCoroutines(false);
                RunTimers();
                list = behaviours.ToArray();
                foreach (MonoBehaviour mb in list) if (Runnable(mb) && mb.started) Call(mb, "LateUpdate");
                RunCoroutines(true);
                while (destroyQueue.Count > 0)
                {
                    Object[] q = destroyQueue.ToArray();
                    destroyQueue.Clear();
                    foreach (Object o in q) DestroyNow(o);
                }
                if (pendingScene != null) { string s = pendingScene; pendingScene = null; DoLoad(s); }
                behaviours.RemoveAll(b => b.destroyed);
                allObjects.RemoveAll(g => g.destroyed);
                Input.EndFrame();
            }
            finally { inFrame = false; }
        }
        static bool Runnable(MonoBehaviour mb) { return !mb.destroyed && mb.enabledState && mb.go.activeInHierarchy && !mb.go.IsAsset; }

        internal static void RequestLoad(string name) { pendingScene = name; }
        static void DoLoad(string name)
        {
            foreach (GameObject go in LiveObjects())
            {
                if (go.destroyed || go.transform.parentTf != null || go.keep) continue;
                DestroyGameObject(go);
            }
            destroyQueue.RemoveAll(o => o.destroyed);
            allObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            int index = SceneList.IndexOf(name);
            // A scene not in SceneList is appended and loaded here; Unity logs an error and loads
            // nothing for a scene missing from the build settings.
            if (index < 0) { SceneList.Add(name); index = SceneList.Count - 1; }
            SceneManager.SetActive(new SceneManagement.Scene(name, index));
            Time.SceneLoaded();
            Console.WriteLine("[scene] " + name);
            Action builder;
            if (Scenes.TryGetValue(name, out builder))
            {
                try { Build(builder); }
                catch (Exception ex) { ReportException(ex); }
            }
            else Debug.Log("Scene '" + name + "' has no builder: it loads empty.");
            Broadcast("OnLevelWasLoaded", index);
            SceneManager.RaiseLoaded();
        }

        // ---- messages ----
        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Messages.Find(mb.GetType(), name, 0);
            if (m == null) return null;
            return Invoke(mb, m, null);
        }
        internal static bool CallWithOptionalArg(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Messages.Find(mb.GetType(), name, 1) ?? Messages.Find(mb.GetType(), name, 0);
            if (m == null) return false;
            Invoke(mb, m, m.GetParameters().Length == 0 ? null : new object[] { Messages.Convert(arg, m.GetParameters()[0].ParameterType) });
            return true;
        }
        internal static bool SendMessageTo(GameObject go, string name, object arg)
        {
            if (!go.activeInHierarchy) return false;
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (CallWithOptionalArg(mb, name, arg)) any = true;
            }
            return any;
        }
        static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object r;
            try { r = m.Invoke(mb, args); }
            catch (TargetInvocationException ex) { ReportException(ex.InnerException ?? ex); return null; }
            catch (ArgumentException ex) { ReportException(ex); return null; }
            IEnumerator e = r as IEnumerator;
            if (e != null && !mb.destroyed && mb.go.activeInHierarchy) mb.StartCoroutine(e);
            return r;
        }
        internal static void ReportException(Exception ex)
        {
            Errors.Add(ex);
            Debug.LogException(ex);
        }
    }

    // Reflection cache for messages found by name (private methods included, base classes searched).
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
        public static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo m;
            if (cache.TryGetValue(key, out m)) return m;
            m = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argCount && !mi.IsGenericMethodDefinition) { m = mi; break; }
            }
            cache[key] = m;
            return m;
        }
        public static object Convert(object value, Type target)
        {
            if (value == null || target.IsInstanceOfType(value)) return value;
            try { return System.Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture); }
            catch (Exception) { return value; }
        }
    }
}

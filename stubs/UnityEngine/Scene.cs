// Stand-in for UnityEngine.SceneManagement: scenes are loaded through Engine (builders in Engine.Scenes) at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string sceneName;
        readonly int index;
        internal Scene(string name, int buildIndex) { sceneName = name; index = buildIndex; }
        public string name { get { return sceneName ?? ""; } }
        public int buildIndex { get { return sceneName == null ? -1 : index; } }
        public string path { get { return "Assets/Scenes/" + name + ".unity"; } }
        public bool isLoaded { get { return sceneName != null; } }
        public bool IsValid() { return sceneName != null; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject go in Engine.LiveObjects()) if (go.transform.parent == null && !go.keep) r.Add(go);
            return r.ToArray();
        }
        public static bool operator ==(Scene a, Scene b) { return a.sceneName == b.sceneName; }
        public static bool operator !=(Scene a, Scene b) { return a.sceneName != b.sceneName; }
        public override bool Equals(object o) { return o is Scene && this == (Scene)o; }
        public override int GetHashCode() { return sceneName == null ? 0 : sceneName.GetHashCode(); }
    }

    public static class SceneManager
    {
        static Scene active;
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        internal static void ResetState() { active = default(Scene); pendingOps.Clear(); }
        internal static void SetActive(Scene s)
        {
            Scene old = active;
            active = s;
            if (old.IsValid() && sceneUnloaded != null) sceneUnloaded(old);
            if (activeSceneChanged != null) activeSceneChanged(old, s);
        }
        internal static void RaiseLoaded()
        {
            foreach (AsyncOperation op in pendingOps.ToArray()) op.Complete();
            pendingOps.Clear();
            if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
        }

        public static int sceneCount { get { return active.IsValid() ? 1 : 0; } }
        public static int sceneCountInBuildSettings { get { return Engine.SceneList.Count; } }
        public static Scene GetActiveScene() { return active; }
        public static Scene GetSceneAt(int index) { return active; }
        public static Scene GetSceneByName(string name) { return active.name == name ? active : default(Scene); }

        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.RequestLoad(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(NameOf(sceneBuildIndex)); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Async(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Async(sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Async(NameOf(sceneBuildIndex)); }
        static AsyncOperation Async(string name)
        {
            AsyncOperation op = new AsyncOperation();
            pendingOps.Add(op);
            Engine.RequestLoad(name);
            return op;
        }
        static string NameOf(int index)
        {
            if (index >= 0 && index < Engine.SceneList.Count) return Engine.SceneList[index];
            throw new ArgumentException("Scene with build index " + index + " is not in Engine.SceneList");
        }
    }
}

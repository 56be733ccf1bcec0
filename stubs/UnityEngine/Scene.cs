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
        public bool isLoaded { get { return sceneName != null; } }
        public bool IsValid() { return sceneName != null; }
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> r = new List<GameObject>();
            // Lists live root objects whatever scene this value names, even an invalid one; Unity
            // throws for a scene not loaded.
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
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void ResetState() { active = default(Scene); }
        internal static void SetActive(Scene s)
        {
            active = s;
        }
        internal static void RaiseLoaded()
        {
            if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
        }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestLoad(NameOf(sceneBuildIndex)); }
        static string NameOf(int index)
        {
            if (index >= 0 && index < Engine.SceneList.Count) return Engine.SceneList[index];
            throw new ArgumentException("Scene with build index " + index + " is not in Engine.SceneList");
        }
    }
}

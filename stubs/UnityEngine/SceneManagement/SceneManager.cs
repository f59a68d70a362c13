// Stand-in for UnityEngine.SceneManagement.SceneManager (the engine is not available here): the repository holds no
// scenes, so loading a scene gives an empty one: at the end of the frame every object is destroyed except those kept
// with DontDestroyOnLoad.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }

        /// <summary>The top-level objects of the scene (those kept with DontDestroyOnLoad belong to no loaded scene).</summary>
        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            if (name == null || name != SceneManager.GetActiveSceneName())
                return roots.ToArray();
            foreach (var go in GameObject.SceneObjects())
                if (!go.m_destroyed && go.transform.parent == null && !go.m_dontDestroyOnLoad)
                    roots.Add(go);
            return roots.ToArray();
        }
    }

    public static class SceneManager
    {
        static readonly List<(string name, AsyncOperation op)> s_pending = new List<(string, AsyncOperation)>();
        static Scene s_activeScene = new Scene("");

        /// <summary>The loaded scene of that name, or an invalid scene.</summary>
        public static Scene GetSceneByName(string name) => s_activeScene.name == name ? s_activeScene : default;

        /// <summary>Loads the named scene at the end of the current frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            s_pending.Add((sceneName, op));
            return op;
        }

        internal static string GetActiveSceneName() => s_activeScene.name;

        internal static void RunPendingLoad()
        {
            if (s_pending.Count == 0) return;
            var pending = s_pending.ToArray();
            s_pending.Clear();
            foreach (var (name, op) in pending)
            {
                foreach (var go in GameObject.SceneObjects())
                    if (!go.m_destroyed && go.transform.parent == null && !go.m_dontDestroyOnLoad)
                        go.DestroyNow();
                s_activeScene = new Scene(name);
                Debug.Log($"Scene '{name}' loaded (empty: no scene data in this build).");
                op.Complete();
            }
        }

        internal static void Reset()
        {
            s_pending.Clear();
            s_activeScene = new Scene("");
        }
    }
}

// The host's part for scenes: the stand-in loads every scene empty (the repository holds no scene files), so this
// component puts in what a named scene holds, in the first Update after the scene has loaded. It is made before the
// program's root, so its Update comes before those of the engine's scripts (JScheduler runs the code that awaited the
// load there) and the scene's objects are in place when that code goes on.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    public class SceneContents : MonoBehaviour
    {
        readonly Dictionary<string, Func<GameObject>> _builders = new Dictionary<string, Func<GameObject>>();
        readonly Dictionary<string, GameObject> _built = new Dictionary<string, GameObject>();

        public static SceneContents Create()
        {
            var go = new GameObject("SceneContents");
            DontDestroyOnLoad(go);
            return go.AddComponent<SceneContents>();
        }

        /// <summary>What the scene of that name holds: build makes its top object (with everything under it).</summary>
        public void Add(string sceneName, Func<GameObject> build) => _builders[sceneName] = build;

        void Update()
        {
            foreach (var scene in _builders)
            {
                // A load destroys what the previous scene held, so a scene loaded again is filled again.
                if (SceneManager.GetSceneByName(scene.Key).name != scene.Key) continue;
                if (_built.TryGetValue(scene.Key, out var top) && top != null) continue;
                _built[scene.Key] = scene.Value();
            }
        }
    }
}

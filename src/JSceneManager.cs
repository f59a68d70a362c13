/*
 * Keeps the app's scenes, keyed by Guid, and decides which one to open first. On a client, Awake
 * can collect the JScene children and deactivate all but the start scene. Start then changes to
 * the start scene: by name for Unity or addressable scenes when a name is set, otherwise to the
 * JScene that StartScene resolves. The scene changes themselves are passed to the client app
 * instance. ActiveScene is whichever scene was enabled last, read through JScene.ClientInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator
{
    public class JSceneManager : JEntity
    {
        public static JSceneManager Instance;

        [Serializable]
        public class NBaseSetting
        {
            public eSceneSettingType SceneType;
            public string[] SceneNames;
            public string[] SceneAddressableNames;
            public string StartSceneName = "";
        }

        public NBaseSetting BaseSetting = new NBaseSetting();
        public eSceneSettingType SceneType { get => BaseSetting.SceneType; }

        [Serializable]
        public class NGameObjectSceneSetting
        {
            public bool AutoSearch;
            public GameObject[] SceneLinks;
            public JScene StartScene;
        }

        public NGameObjectSceneSetting GameObjectSceneSetting = new NGameObjectSceneSetting();

        protected JScene _startScene;
        public IDictionary<long, JScene> _scenes = new Dictionary<long, JScene>();
        public IDictionary<long, JScene> Scenes { get => _scenes; }

        public override JScene ActiveScene
        {
            get
            {
                return JScene.ClientInstance;
            }
        }

        public JScene StartScene
        {
            get
            {
                // The start scene is resolved once and cached. An explicit scene object wins, then
                // a scene found by name, then the first registered scene. A null result is not
                // cached, so the lookup is tried again on the next read.
                if (null == _startScene)
                {
                    if (null != GameObjectSceneSetting.StartScene)
                        _startScene = GameObjectSceneSetting.StartScene;
                    else if (!string.IsNullOrEmpty(BaseSetting.StartSceneName))
                        _startScene = FindScene(BaseSetting.StartSceneName);
                    else
                        _startScene = GetFirstScene();
                }

                return _startScene;
            }
        }

        public Vector3 ExchangeCameraPosition { get; set; }

        public override void Awake()
        {
            JLogger.WriteWarning("[JSceneManager] Awake");
            Guid = -2L;
            base.Awake();
            Instance = this;

            // Scenes are collected in Awake, so Start, which runs after every Awake, finds them
            // already registered.
            InitializeAllScenes();
        }

        public virtual void Start()
        {
            JLogger.WriteWarning("[JSceneManager] Start");

            changeStartScenes();
        }

        protected virtual void InitializeAllScenes()
        {
            if (JEngineBase.IsNetClient && GameObjectSceneSetting.AutoSearch && eSceneSettingType.GameObject == SceneType)
            {
                collect_scenes();
            }
        }

        protected virtual void changeStartScenes()
        {
            if (JEngineBase.IsNetClient)
            {
                if (SceneType == eSceneSettingType.UnityScene || SceneType == eSceneSettingType.AddressableScene)
                {
                    // For these types a set start name takes priority, and the return skips the
                    // StartScene fallback.
                    if (!string.IsNullOrEmpty(BaseSetting.StartSceneName))
                    {
                        ChangeScene(BaseSetting.StartSceneName).WrapErrors();
                        return;
                    }
                }

                if (null != StartScene)
                {
                    ChangeScene(StartScene).WrapErrors();
                }
            }
        }

        public virtual T AddScene<T>() where T : JScene
        {
            var scene = NewEntity<T>();
            AddScene(scene);

            return scene;
        }

        public virtual void AddScene(JScene scene)
        {
            scene.transform.parent = this.transform;
            // The map is keyed by Guid, so adding a second scene with the same Guid replaces the
            // first.
            _scenes[scene.Guid] = scene;
        }

        public virtual void RemoveScene(JScene scene)
        {
            if (null == scene)
            {
                return;
            }

            // The scene is dropped from the map before it is destroyed. A scene that was never
            // added is still destroyed.
            _scenes.TryRemove(scene.Guid);
            scene.Destroy();
        }

        public JScene FindScene(long key)
        {
            _scenes.TryGetValue(key, out var target);
            return target;
        }

        public JScene FindScene(string sceneName)
        {
            // This matches the Name property, which for a JScene with network data is that data's
            // name.
            var target = _scenes.Values.FirstOrDefault(s => s.Name == sceneName);
            return target;
        }

        public T FindScene<T>() where T : JScene
        {
            // The lookup uses the type's simple name, so it finds only a scene whose Name equals
            // that class name.
            return FindScene(typeof(T).Name) as T;
        }

        public JScene GetFirstScene()
        {
            // Dictionary order is not defined, so the first scene returned is not necessarily the
            // first one added.
            return _scenes.Values.FirstOrDefault();
        }

        public string GetAddressableName(string sceneName)
        {
            // The two name arrays are parallel: a scene's addressable name sits at the same index
            // as its name in SceneNames.
            var index = BaseSetting.SceneNames.FindIndex(m => m == sceneName);
            var target = BaseSetting.SceneAddressableNames.Get(index);

            return target;
        }

        protected void collect_scenes()
        {
            // Search Scene
            JScene[] scens = GetComponentsInChildren<JScene>(true);
            // The search includes inactive children, so scenes that are disabled in the hierarchy
            // are registered too.
            foreach (var scene in scens)
            {
                AddScene(scene);
            }

            // This runs after every child has been added, so StartScene, which may fall back on
            // the first registered scene, sees the full map.
            foreach (var scene in _scenes.Values)
            {
                if (StartScene != scene)
                {
                    scene.gameObject.SetActive(false);
                }
            }
        }

        public async Task<bool> ChangeScene(string scene_name, Action fun_changed = null, Action<float> fun_progress = null, bool use_fade = false)
        {
            var result = await JAppInstance.ClientInstance.ChangeScene(scene_name, fun_changed, fun_progress, use_fade);
            return result;
        }

        public async Task<bool> ChangeScene<T>(Action fun_changed = null, Action<float> fun_progress = null, bool use_fade = false) where T : JScene
        {
            var result = await JAppInstance.ClientInstance.ChangeScene<T>(fun_changed, fun_progress, use_fade);
            return result;
        }

        public async Task<bool> ChangeScene(JScene scene, Action fun_changed = null, Action<float> fun_progress = null, bool use_fade = false)
        {
            var result = await JAppInstance.ClientInstance.ChangeScene(scene, fun_changed, fun_progress, use_fade);
            return result;
        }

        /// <summary>
        /// Changes the scene of the requesting user's app instance, then answers with that
        /// instance's active scene object once the change has finished.
        /// </summary>
        public async void RpcCS_ChangeScene(JUser user, string scene_name)
        {
            var gameInstance = user.AppInstance;
            await gameInstance.ChangeScene(scene_name);

            RpcResponse(gameInstance.ActiveScene.gameObject);
        }

        #region  Scene Control Module
        public void RunSceneUpdateThread(bool bRun)
        {

        }

        public void SetFocusCharacterPosition(Vector3 vecPosition)
        {

        }

        public void SetFocusCharacter(bool bFocus)
        {

        }

        public void LoadViewAllObject()
        {

        }

        public void UpdateRenderScene()
        {

        }

        public void DestroyScene()
        {

        }

        public void UnloadCollisionWater()
        {

        }

        public void LoadCollisionWater()
        {

        }

        #endregion

        public JScene Editor_changeScene(string sceneName)
        {
            // FindObjectsOfType returns only active objects, so every scene that is active now is
            // switched off. The named scene, looked up among the registered scenes, is then
            // switched on. If the name is not found, all scenes stay off and null is returned.
            var scenes = GameObject.FindObjectsOfType<JScene>();
            foreach (var obj in scenes)
            {
                obj.gameObject.SetActive(false);
            }

            var target = JSceneManager.Instance.FindScene(sceneName);
            if (null != target)
            {
                target.gameObject.SetActive(true);
            }

            return target;
        }
	}
}

/*
 * Manages field scenes on the server: Awake gathers the children of ScenePrefabRoot as deactivated
 * prefabs keyed by name, and InstantiateFieldAsync clones one under SceneRoot, attaches a
 * JFieldScene with fresh net data and records it in the scene table. When the server root uses a
 * content server, field creation and field end are first posted to it, and a non-empty reply
 * aborts that step. InitDefaultFields creates the default open field, and LoadClearFieldAsync ends
 * MainField, removes it and changes to a clear scene.
 */
using System;
using System.Collections;
using System.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Zensator.Network;
 
namespace Zensator.Game
{
    public class JfsFieldManager : JSceneManager
    {
        #region Contents
        [Serializable]
        public class NServerSetting 
        {
            public Transform ScenePrefabRoot;
            public Transform SceneRoot;
        }
        public NServerSetting  ServerSetting  = new NServerSetting();
        #endregion
        
        #region Properties
        /// <summary>
        /// Null when EngineRoot is not a JfsServerRoot.
        /// </summary>
        public JfsServerRoot ServerRoot => EngineRoot as JfsServerRoot;

        protected JFieldScene _defaultOpenField = null;
        public JFieldScene    DefaultOpenField => _defaultOpenField;

        protected JFieldScene _mainField = null;
        public JFieldScene    MainField { get => _mainField; set => _mainField = value; }

        protected IDictionary<string, GameObject> _scenePrefabs = new Dictionary<string, GameObject>();
        /// <summary>
        /// Dereferences _defaultOpenField, so it is only usable after InitDefaultFields has set a
        /// non-null field.
        /// </summary>
        public long           DefaultOpenFieldID => _defaultOpenField.Guid;
        #endregion
        #region Startup System
        public override void Awake()
        {
            base.Awake();
            loadScenePrefabs();
        }

        /// <summary>
        /// Templates are deactivated so they stay hidden; for duplicate child names TryAdd keeps
        /// the first one found.
        /// </summary>
        protected void loadScenePrefabs()
        {
            var root = ServerSetting.ScenePrefabRoot.transform;
            for (int i = 0; i < root.childCount; ++i)
            {
                var prefab = root.GetChild(i);
                prefab.gameObject.SetActive(false);
                _scenePrefabs.TryAdd(prefab.name, prefab.gameObject);
            }
        }

        /// <summary>
        /// Returns null for names with no prefab.
        /// </summary>
        public GameObject GetScenePrefab(string name)
        {
            _scenePrefabs.TryGetValue(name, out var go);
            return go;
        }

        public async Task InitDefaultFields()
        {
            // Stays null if the prefab is missing or the content server rejects the creation.
            _defaultOpenField = await InstantiateFieldAsync("DinoAdventureVillage");
        }
        #endregion
        #region Field
        public JFieldScene FindField(long fieldID)
        {
            return FindScene(fieldID) as JFieldScene;
        }

        public async Task<JFieldScene> InstantiateFieldAsync(string fieldName)
        {
            var prefab = GetScenePrefab(fieldName);
            if (null == prefab)
            {
                JLogger.WriteError($"[ERROR] InstantiateFieldAsync:{fieldName}");
                return null;
            }

            // A fresh unique ID is made locally, and the name, map and Unity scene all take the
            // field name.
            var netData = new JNetData_Field()
            {
                FieldID = JUniqueID.NewID(),
                Name = fieldName,
                MapName = fieldName,
                UnitySceneName = fieldName,
            };

            // 생성
            if (ServerRoot.UsingContentServer)
            {
                // An empty Result means success, and the server's returned field data then
                // replaces the local one.
                var resVal = await JBestWebRequest.PostWebMessage<JNetData_Field>("Field/New", netData);
                if (resVal.Result != "")
                {
                    JLogger.WriteError($"[ERROR] InstantiateFieldAsync");
                    return null;
                }
                netData = resVal.Value;
            }
            // The clone is placed at the origin under SceneRoot and activated, since its template
            // was deactivated at load.
            var newGo = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity, ServerSetting.SceneRoot);
            newGo.SetActive(true);
            var newField = newGo.GetOrAddComponent<JFieldScene>();
            newField.NetData = netData;
            // Keyed by the scene's Guid; TryAdd ignores a key already present.
            _scenes.TryAdd(newField.Guid, newField);

            return newField;
        }

        /// <summary>
        /// Does nothing without a MainField; with a content server the field is marked End and that
        /// state posted, and any non-empty reply stops before the scene is removed.
        /// </summary>
        public async Task LoadClearFieldAsync()
        {
            var currentField = MainField;
            if (null == currentField)
            {
                return;
            }

            if (ServerRoot.UsingContentServer)
            {
                currentField.NetData.GameState = eFieldGameState.End;
                var hr = await JBestWebRequest.PostWebMessage("Field/UpdateFieldState", req =>
                {
                    req.AddField("FieldID",    currentField.NetData.FieldID.ToString());
                    req.AddField("FieldState", currentField.NetData.GameState.ToString());
                });
                if (hr != "")
                {
                    JLogger.WriteError($"[ERROR] C2FS_ForceEndBattle");
                    return;
                }
            }

            var clearField = "DivergentServerClearField";
            // MainField is removed from the scene manager before the change to the clear-field
            // scene.
            SceneManager.RemoveScene(MainField);
            await SceneManager.ChangeScene(clearField);
        }
        #endregion
    }

    public class JfsField_Temp : JEntity
    {
    }
}

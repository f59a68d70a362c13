/*
 * Server-side field manager that keeps one scene per field group and field name. Field templates
 * are the children of FieldPrefabRoot, keyed by object name; FindOrMakeField clones one under
 * FieldRoot, attaches a JFieldScene and records it by field ID. When a content server is used, the
 * field is first registered through Field/New, and concurrent requests for the same pair wait on
 * one shared pending task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game.DinoAdventure
{
    public class DafsFieldManager : JSceneManager
    {
        [System.Serializable]
        public class NServerSetting
        {
            public Transform FieldPrefabRoot;
            public Transform FieldRoot;
        }
        public NServerSetting ServerSetting = new NServerSetting();
        public DafsServerRoot ServerRoot { get { return EngineRoot as DafsServerRoot; } }

        protected IDictionary<string, GameObject> _fieldPrefabs = new Dictionary<string, GameObject>();
        protected IDictionary<long, JFieldScene> _fields = new Dictionary<long, JFieldScene>();
        /// <summary>
        /// Keyed by (field group ID, field name); an entry exists only while a Field/New request
        /// for that pair is in flight.
        /// </summary>
        private IDictionary<(long, string), TaskCompletionSource<JFieldScene>> _pendingFields = new Dictionary<(long, string), TaskCompletionSource<JFieldScene>>();

        public override void Awake()
        {
            base.Awake();
            loadFieldPrefabs();
        }
        protected void loadFieldPrefabs()
        {
            Transform root = ServerSetting.FieldPrefabRoot.transform;
            for (int i = 0; i < root.childCount; i++)
            {
                Transform ch = root.GetChild(i);
                // Templates are deactivated so they stay inert; if child names repeat, TryAdd
                // keeps the first.
                ch.gameObject.SetActive(false);
                _fieldPrefabs.TryAdd(ch.name, ch.gameObject);
            }
        }
        public GameObject GetFieldPrefab(string name)
        {
            _fieldPrefabs.TryGetValue(name, out GameObject prefab);
            return prefab;
        }
        public JFieldScene FindField(long fieldID)
        {
            return _fields.GetValue(fieldID);
        }
        public JFieldScene FindField(long schoolClassID, string fieldName)
        {
            return _fields.Values.FirstOrDefault(f => f.FieldGroupID == schoolClassID && f.FieldName == fieldName);
        }
        public async Task<JFieldScene> FindOrMakeField(long schoolClassID, string fieldName)
        {
            var ret = FindField(schoolClassID, fieldName);
            if (ret != null) return ret;
            // A second caller for the same pair, e.g. (5, "Forest") while the first call awaits
            // Field/New, gets the same scene, or null, as the first call.
            if (_pendingFields.TryGetValue((schoolClassID, fieldName), out var pending)) return await pending.Task;

            var prefab = GetFieldPrefab(fieldName);

            if (null == prefab)
            {
                JLogger.WriteError("[ERROR] InstantiateFieldAsync:" + fieldName);
                return null;
            }

            var netField = new JNetData_Field()
            {
                FieldID = JUniqueID.NewID(),
                FieldGroupID = schoolClassID,
                Name = fieldName,
                MapName = fieldName,
                UnitySceneName = fieldName,
            };
            // This stays null without a content server: then no await happens between the lookups
            // above and the _fields.Add below, so no other caller can slip in.
            TaskCompletionSource<JFieldScene> pendingField = null;
            if (ServerRoot.UsingContentServer)
            {
                pendingField = new TaskCompletionSource<JFieldScene>();
                _pendingFields.Add((schoolClassID, fieldName), pendingField);
                var request = JBestWebRequest.PostWebMessage<JNetData_Field>("Field/New", netField);
                // On an exception, waiters get null and the error is rethrown; the pending entry
                // is removed in every outcome, before the result is published.
                try { await request; }
                catch { pendingField.SetResult(null); throw; }
                finally { _pendingFields.Remove((schoolClassID, fieldName)); }
                var (err, field) = request.Result;
                if (err != "")
                {
                    pendingField.SetResult(null);
                    JLogger.WriteError("[ERROR] InstantiateFieldAsync");
                    return null;
                }
                // The server's reply replaces the locally built record, including its field ID.
                netField = field;
            }
            GameObject obj = GameObject.Instantiate(prefab, Vector3.zero, Quaternion.identity, ServerSetting.FieldRoot);
            // Clones inherit the template's inactive state, so each must be activated explicitly.
            obj.SetActive(true);

            ret = obj.GetOrAddComponent<JFieldScene>();
            ret.NetData = netField;
            _fields.Add(ret.FieldID, ret);
            pendingField?.SetResult(ret);
            return ret;
        }
        public override void RemoveScene(JScene scene)
        {
            var fieldScene = scene as JFieldScene;
            // Scenes that are not field scenes are ignored.
            if (null == fieldScene) return;

            _fields.TryRemove(fieldScene.FieldID);
            fieldScene.Destroy();
        }
    }
}

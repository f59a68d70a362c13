/*
 * Manages the server's field scenes. On Awake it hides each child under FieldPrefabRoot and
 * indexes it by name as a prefab. FindOrMakeField returns an existing field for a group ID and
 * name, or builds one by cloning the prefab under FieldRoot. When the content server is used, the
 * new field's data comes back from a Field/New post; otherwise a locally made ID is kept.
 * Concurrent requests for the same group and name share one pending task. Fields are indexed by
 * FieldID, and RemoveScene drops a field and destroys it.
 */
using Zensator.Network;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Zensator.Game.DreamFantasia
{
    public class DffsFieldManager : JSceneManager
    {
        /////////////////
        // Properties
        /////////////////////////////////////////////
        public DffsServerRoot ServerRoot { get { return EngineRoot as DffsServerRoot; } }

        /////////////////
        // Serialize Fields
        /////////////////////////////////////////////
        public NServerSetting ServerSetting = new NServerSetting();
        [System.Serializable]
        public class NServerSetting
        {
            public Transform FieldPrefabRoot;
            public Transform FieldRoot;
        }

        /// <summary>
        /// Maps a prefab name to an inactive child of FieldPrefabRoot. TryAdd keeps the first child
        /// when two children share a name.
        /// </summary>
        protected IDictionary<string, GameObject> _fieldPrefabs = new Dictionary<string, GameObject>();
        protected IDictionary<long, JFieldScene> _fields = new Dictionary<long, JFieldScene>();
        /// <summary>
        /// Holds the pending creation task for each (group ID, field name) pair. An entry exists
        /// only while that creation is running.
        /// </summary>
        private readonly Dictionary<(long, string), Task<JFieldScene>> _makingFields = new Dictionary<(long, string), Task<JFieldScene>>();

        public override void Awake()
        {
            base.Awake();

            loadFieldPrefabs();
        }

        protected void loadFieldPrefabs()
        {
            var root = ServerSetting.FieldPrefabRoot.transform;
            for (int i = 0; i < root.childCount; i++)
            {
                var child = root.GetChild(i);
                // Templates are deactivated so they stay hidden. Clones are switched on after
                // instantiation.
                child.gameObject.SetActive(false);
                _fieldPrefabs.TryAdd(child.name, child.gameObject);
            }
        }

        public GameObject GetFieldPrefab(string name)
        {
            // Returns null when no prefab has that name.
            _fieldPrefabs.TryGetValue(name, out var prefab);
            return prefab;
        }

        public JFieldScene FindField(long fieldID)
        {
            return _fields.GetValue(fieldID);
        }
        public JFieldScene FindField(long schoolClassID, string fieldName)
        {
            // schoolClassID==0인지때문에 fieldName으로도 찾도록 작성한다.
            return _fields.Values.FirstOrDefault(f => { return f.FieldGroupID == schoolClassID && f.FieldName == fieldName; });
        }

        public async Task<JFieldScene> FindOrMakeField(long schoolClassID, string fieldName)
        {
            var field = FindField(schoolClassID, fieldName);
            if (field != null)
                return field;

            var key = (schoolClassID, fieldName);
            // No await lies between this lookup and storing the new task below, so a second caller
            // that arrives while creation is pending finds the entry and awaits the same task.
            if (_makingFields.TryGetValue(key, out var making))
                return await making;

            making = makeField(schoolClassID, fieldName);
            _makingFields[key] = making;
            try
            {
                return await making;
            }
            finally
            {
                // The entry is removed whether creation succeeded, returned null or threw. A null
                // result is not cached, so the next call tries to create the field again.
                _makingFields.Remove(key);
            }
        }

        private async Task<JFieldScene> makeField(long schoolClassID, string fieldName)
        {
            JFieldScene field;

            GameObject prefab = GetFieldPrefab(fieldName);
            if (null == prefab)
            {
                // A missing prefab logs an error and yields null, and nothing is registered.
                JLogger.WriteError($"[ERROR] InstantiateFieldAsync:{fieldName}");
                return null;
            }

            // 서버에 추가하여 FieldID를 만들어야 한다.
            JNetData_Field netInfo = new JNetData_Field
            {
                FieldID = JUniqueID.NewID(),
                FieldGroupID = schoolClassID,
                Name = fieldName,
                MapName = fieldName,
                UnitySceneName = fieldName
            };
            if (ServerRoot.UsingContentServer)
            {
                var result = await JBestWebRequest.PostWebMessage<JNetData_Field>("Field/New", netInfo);
                if (result.Item1 != "")
                {
                    JLogger.WriteError($"[ERROR] InstantiateFieldAsync");
                    return null;
                }

                // The server's reply replaces the locally built data, including its FieldID. Any
                // non-empty error string aborts with null.
                netInfo = result.Item2;
            }

            // Calls for the same group and name made while this one is pending wait for its result.
            var fieldObject = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity, ServerSetting.FieldRoot);
            fieldObject.SetActive(true);
            field = fieldObject.GetOrAddComponent<JFieldScene>();
            field.NetData = netInfo;

            // Dictionary.Add throws on a FieldID that is already present.
            _fields.Add(field.FieldID, field);

            return field;
        }

        public override void RemoveScene(JScene scene)
        {
            JFieldScene field = scene as JFieldScene;
            // Scenes that are not field scenes are ignored.
            if (null == field)
                return;

            _fields.TryRemove(field.FieldID);
            field.Destroy();
        }
    }
}

/*
 * Manages field scenes on the server side. Awake gathers the children under FieldPrefabRoot as
 * inactive templates keyed by name. FindOrMakeField clones a template under FieldRoot into a
 * JFieldScene and registers it by field ID. When the content server is used, the field is first
 * created through a "Field/New" request, and concurrent calls for the same class ID and field name
 * share one pending task. RemoveScene removes the field from the registry and destroys it.
 */
using UnityEngine;
using Zensator;
using System.Collections.Generic;
using System.Linq;
using Zensator.Network;
using System.Threading.Tasks;

namespace Zensator.Game.MetaCampus
{
    public class McfsFieldManager : JSceneManager
    {
        [System.Serializable]
        public class NServerSetting
        {
            // GameObject 환경에서 쉽게 스폰팅하여 참조하기 위한 리스트
            public Transform FieldPrefabRoot;
            public Transform FieldRoot;
        }
        public NServerSetting ServerSetting = new();

        protected IDictionary<string, GameObject> _fieldPrefabs = new Dictionary<string, GameObject>();

        protected IDictionary<long, JFieldScene> _fields = new Dictionary<long, JFieldScene>();

        // Fields still awaiting the content server reply, keyed by class ID and field name.
        private readonly Dictionary<(long, string), Task<JFieldScene>> _pendingFields = new();

        /// <summary>
        /// "new" hides the inherited ServerRoot. The cast yields null when EngineRoot is not an
        /// McfsServerRoot.
        /// </summary>
        public new McfsServerRoot ServerRoot => EngineRoot as McfsServerRoot;

        public override void Awake()
        {
            base.Awake();

            loadFieldPrefabs();
        }

        protected void loadFieldPrefabs()
        {
            Transform fieldPrefabRoot = ServerSetting.FieldPrefabRoot;

            Transform trans = fieldPrefabRoot.transform;

            for (int i = 0; i < trans.childCount; i++)
            {
                var childTrans = trans.GetChild(i);

                // Templates are deactivated so they stay inert; clones are activated after
                // instantiation.
                childTrans.gameObject.SetActive(false);

                // TryAdd keeps the first child of a given name and ignores later duplicates.
                _fieldPrefabs.TryAdd(childTrans.name, childTrans.gameObject);
            }
        }

        public GameObject GetFieldPrefab(string name)
        {
            _fieldPrefabs.TryGetValue(name, out var prefab);
            return prefab;
        }

        public JFieldScene FindField(long fieldID)
        {
            return _fields.GetValue(fieldID);
        }

        public JFieldScene FindField(long schoolClassID, string fieldName)
        {
            // Linear scan over all fields; the first match on both class ID and name wins.
            return _fields.Values.FirstOrDefault(f => f.FieldGroupID == schoolClassID && f.FieldName == fieldName);
        }

        public async Task<JFieldScene> FindOrMakeField(long schoolClassID, string fieldName)
        {
            var fieldScene = FindField(schoolClassID, fieldName);
            if (fieldScene != null)
            {
                return fieldScene;
            }

            var pendingKey = (schoolClassID, fieldName);
            // A second caller for the same key awaits the first caller's task, so it gets the same
            // scene, or null if that attempt failed, without sending another request.
            if (_pendingFields.TryGetValue(pendingKey, out var pendingTask))
            {
                return await pendingTask;
            }
            TaskCompletionSource<JFieldScene> pendingField = null;

            // 1. 필드 프리팹
            GameObject fieldPrefab = GetFieldPrefab(fieldName);
            // A missing template returns null before any pending entry is registered, so
            // concurrent callers with that name each log and return null.
            if (fieldPrefab == null)
            {
                JLogger.WriteError($"[ERROR] InstantiateFieldAsync:{fieldName}");
                return null;
            }

            // 2. 필드 생성
            JNetData_Field m_netField = new JNetData_Field()
            {
                FieldID       = JUniqueID.NewID(),
                FieldGroupID  = schoolClassID,
                Name          = fieldName,
                MapName       = fieldName,
                UnitySceneName= fieldName,
            };

            // Without the content server, the locally generated FieldID is kept. With it,
            // m_netField is replaced by the server's reply.
            if (ServerRoot.UsingContentServer)
            {
                pendingField = new TaskCompletionSource<JFieldScene>();
                _pendingFields[pendingKey] = pendingField.Task;
                string result;
                JNetData_Field json;
                try
                {
                    (result, json) = await JBestWebRequest.PostWebMessage<JNetData_Field>("Field/New", m_netField);
                }
                catch
                {
                    // The entry is removed before waiters are released, so a later call retries.
                    // Waiters receive null, while this caller gets the rethrown exception.
                    _pendingFields.Remove(pendingKey);
                    pendingField.SetResult(null);
                    throw;
                }
                // Any non-empty result string is treated as failure and handled like the exception
                // path, but without throwing.
                if (result != "")
                {
                    _pendingFields.Remove(pendingKey);
                    pendingField.SetResult(null);
                    JLogger.WriteError($"[ERROR] InstantiateFieldAsync");
                    return null;
                }
                m_netField = json;
            }

            GameObject fieldGroup = MonoBehaviour.Instantiate<GameObject>(fieldPrefab, Vector3.zero, Quaternion.identity, ServerSetting.FieldRoot);
            fieldGroup.SetActive(true);

            fieldScene = fieldGroup.GetOrAddComponent<JFieldScene>();
            fieldScene.NetData = m_netField;

            // Add throws if this FieldID is already registered.
            _fields.Add(fieldScene.FieldID, fieldScene);

            // The pending entry is resolved only after the scene is in _fields, so later calls
            // find it through FindField.
            if (pendingField != null)
            {
                _pendingFields.Remove(pendingKey);
                pendingField.SetResult(fieldScene);
            }

            return fieldScene;
        }

		public override void RemoveScene(JScene scene)
		{
            var field = scene as JFieldScene;
            // Scenes that are not JFieldScene are ignored and left intact.
            if (null == field)
            {
                return;
            }

            _fields.TryRemove(field.FieldID);

            field.Destroy();
        }
	}
}

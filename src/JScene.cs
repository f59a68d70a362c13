/*
 * Base for scenes. It names itself from its network data when there is any, creates default
 * network data and an app mode on Start, and registers as the current client scene whenever it is
 * enabled. It also keeps named child group objects, so other objects can be parented under a group
 * by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator
{
    public class JScene : JEntity
    {
        public static JScene ClientInstance;

        public UnityEngine.Camera MainCamera;
        [SerializeField]
        protected JAppMode _appMode;
        protected Dictionary<string, GameObject> _groupGameObjects = new Dictionary<string, GameObject>();

        /// <summary>
        /// Until network data exists, the name falls back to the base entity's name.
        /// </summary>
        public override string Name 
            { get => NetData == null ? base.Name : NetData.Name; }

        public JNetData_Scene NetData { get => _netdata_value as JNetData_Scene; set => SetNetData(value); }
        public eSceneType SceneType { get => NetData.SceneType; }

        public override JAppMode AppMode { get => _appMode; set => _appMode = value; }

        public virtual void Start()
        {
            // Network data set before Start is kept; only a scene without any gets new data named
            // after its GameObject.
            if (null == _netdata_value)
            {
                initDefaultNetData();
            }

            NewDefaultEntity(ref _appMode, this);
        }

        private void initDefaultNetData()
        {
            NetData = new JNetData_Scene();
            NetData.Guid = JUniqueID.NewID();
            NetData.Name = NetData.UnitySceneName = gameObject.name;
        }

        public virtual void OnEnable()
        {
            ClientInstance = this;
        }

        public void AddGroupGameObject(string groupName)
        {
            var go = new GameObject(groupName);
            go.transform.parent = this.transform;

            // Reusing a group name replaces the map entry and leaves the earlier GameObject in
            // place but no longer tracked.
            _groupGameObjects[groupName] = go;
        }

        public GameObject GetGroupGameObject(string groupName)
        {
            if (_groupGameObjects.ContainsKey(groupName) == true)
            {
                return _groupGameObjects[groupName];
            }

            return null;
        }

        public void AttachToGroup(string groupName, GameObject go)
        {
            var groupGo = GetGroupGameObject(groupName);

            // The group must have been added first. For an unknown name GetGroupGameObject returns
            // null, and this line throws.
            go.transform.parent = groupGo.transform;
        }

        public void ClearGroups()
        {
            foreach (var go in _groupGameObjects.Values)
            {
                Destroy(go);
            }

            _groupGameObjects.Clear();
        }

        [ContextMenu("Active Scene")]
        public void NewSingleScene()
        {
            JSceneManager.Instance.ChangeScene(this).WrapErrors();
        }
    }
}

/*
 * Per-mode setup of the local pawn and camera, plus switching between camera controllers kept by
 * type. On a network client, Start can instantiate the pawn asset at StartPosition. It then calls
 * NewDefaultEntity for the pawn and camera controller and raises OnAppModeInitialized.
 * ChangeCameraController builds its type-keyed cache from child components on first use and
 * creates missing controllers as child objects. It then deactivates the previous controller and
 * binds a Unity camera to the new one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Zensator
{
    public class JAppMode : JEntity
    {
        /// <summary>
        /// Serializable, so these fields can be set in the inspector.
        /// </summary>
        [Serializable]
        public class NSetting
        {
            public bool AutoCreatePawn;
            public eAssetType PawnAssetType;
            public string PawnAssetName;
            public Transform StartPosition;
        }

        public NSetting Setting = new NSetting();

        public JPawn MyPawn;
        public JCameraController CameraController;
        public JPawnController MyPawnController { 
            get { return MyPawn.GetComponent<JPawnController>(); }
        }

        protected IDictionary<Type, JCameraController> _camera_controllers;
        protected JCameraController _active_camera_controller;
        public JCameraController ActiveCameraController
        {
            get { return _active_camera_controller; }
        }

        /// <summary>
        /// Non-client processes do nothing here, not even the initialized event; a MyPawn that is
        /// already assigned skips instantiation.
        /// </summary>
        public virtual async void Start() {
            if (JEngineBase.IsNetClient)
            {
                if (Setting.AutoCreatePawn)
                {
                    if (false == string.IsNullOrEmpty(Setting.PawnAssetName) && null == MyPawn)
                    {
                        if (Setting.StartPosition != null)
                        {
                            MyPawn = await JAssetManager.InstantiateAsync<JPawn>(Setting.PawnAssetType, Setting.PawnAssetName, Setting.StartPosition.position, Setting.StartPosition.rotation, null, false);
                        }
                        else
                        {
                            MyPawn = await JAssetManager.InstantiateAsync<JPawn>(Setting.PawnAssetType, Setting.PawnAssetName);
                        }
                    }
                    // Passed by ref so the call can assign the field.
                    NewDefaultEntity<JPawn>(ref MyPawn, this);
                    NewDefaultEntity<JCameraController>(ref CameraController, this);
                }
                // Raised on every client, including when AutoCreatePawn is false.
                JEventHandler.ExecuteEvent<JAppMode>(JEvents.OnAppModeInitialized, this);
            }
        }

        public T ChangeCameraController<T>(Camera unity_camera = null) where T : JCameraController
        {
            if (null == _camera_controllers)
            {
                // Unity's default leaves out inactive children. Two children of the same concrete
                // type make Dictionary.Add throw.
                var camera_controllers = gameObject.GetComponentsInChildren<JCameraController>();
                _camera_controllers = new Dictionary<Type, JCameraController>();
                camera_controllers.ForEach(cc =>
                {
                    _camera_controllers.Add(cc.GetType(), cc);
                });
            }

            var type = typeof(T);
            var prev_controller = _active_camera_controller;
            // Matching is by exact type, so asking for a base type does not return an active
            // subclass.
            if (null != prev_controller && prev_controller.GetType() == type)
            {
                return prev_controller as T;
            }

            if (false == _camera_controllers.ContainsKey(type))
            {
                // A missing controller gets its own child object named after the type, with its
                // transform reset under this one.
                var new_cont = new GameObject(type.Name);
                new_cont.transform.parent = transform;
                new_cont.transform.ResetTransform();
                _camera_controllers[type] = new_cont.AddComponent<T>();
            }

            if (null != prev_controller)
            {
                prev_controller.gameObject.SetActive(false);
            }
            if (null == unity_camera)
            {
                // With no camera given, the scene's main camera is used.
                unity_camera = Camera.main;
            }
            _active_camera_controller = _camera_controllers[type];
            _active_camera_controller.UnityCamera = unity_camera;
            _active_camera_controller.SetActive(true, null);

            return _active_camera_controller as T;
        }
    }
}

/*
 * Moves the camera from mouse input each LateUpdate. A right- or middle-button drag that starts
 * off the UI pans the camera, and the scroll wheel dollies it along its view direction unless the
 * pointer is over the UI. updateInput runs first, so the capture flag is current when
 * updateCameraMovement reads it. Both moves pass through RefindCameraClamp, which returns the
 * position unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

using DG.Tweening;

namespace Zensator.Game.DinoEcosystem
{
    public class DeCameraController : DeBaseObject
    {
        [Serializable]
        public class NSetting
        {
            public float MoveSpeed = 6.0f;
            /// <summary>
            /// Units per second per scroll unit; for example, a scroll of 0.1 over a 0.016 s frame
            /// moves 4000 × 0.016 × 0.1 = 6.4 units.
            /// </summary>
            public float ZoomSpeed = 4000.0f;
            public float ZoomMin = -100.0f;
            public float ZoomMax = 100.0f;
        }

        public NSetting Setting;

        private bool _mouseCapture;

        protected Camera                _unityCamera;
        protected float                 _zoomValue;

        public void Awake()
        {
            this._unityCamera = this.gameObject.GetComponentInChildren<Camera>(true);
        }

        public void ResetCamera()
        {
        }

        public void LateUpdate()
        {
            updateInput();
            updateCameraMovement();
        }

        private void updateInput()
        {
            if (Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
            {
                // Capture starts only when the press is off the UI, so drags begun on a panel do
                // not pan.
                if (false == JInputSystem.Instance.IsPointerOverUIObject(Input.mousePosition))
                    _mouseCapture = true;
            }

            if (Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2))
            {
                _mouseCapture = false;
            }
        }

        private void updateCameraMovement()
        {
            if (false == JInputSystem.Instance.IsPointerOverUI)
            {
                updateCameraZoomControl();
            }

            if (_mouseCapture && (Input.GetMouseButton(1) || Input.GetMouseButton(2)))
            {
                Vector3 mouseMovement = JInputSystem.Instance.MouseMovement;
                float mouseMagnitudeSquared = mouseMovement.magnitude;

                if (mouseMagnitudeSquared > 0)
                {
                    Vector3 campos = _unityCamera.transform.localPosition;
                    Vector3 direct = _unityCamera.transform.up;
                    Vector3 transRight = _unityCamera.transform.right;
                    // Camera up is flattened onto the ground plane, so vertical mouse motion pans
                    // forward and back without changing height.
                    direct.y = 0.0f; direct.Normalize();

                    Vector3 dir;
                    float speed = Setting.MoveSpeed;

                    // Negated so the scene follows the pointer like a drag.
                    dir = -mouseMovement.x * _unityCamera.transform.right * speed * Time.deltaTime;
                    dir -= mouseMovement.y * direct * speed * Time.deltaTime;
                    campos += dir;

                    // Local height floor of 2 units.
                    if (campos.y < 2.0f)
                        campos.y = 2.0f;

                    _unityCamera.transform.localPosition = RefindCameraClamp(campos);
                }
            }
        }

        private void updateCameraZoomControl()
        {
            float speed = Setting.ZoomSpeed;
            float sca = JInputSystem.Instance.MouseScroll;
            if (sca != 0.0f)
            {
                Vector3 campos = _unityCamera.transform.position + _unityCamera.transform.forward * Time.deltaTime * speed * sca;
                // A step that would leave the ZoomMin to ZoomMax height band is dropped entirely
                // rather than clamped.
                if (campos.y > Setting.ZoomMax || campos.y < Setting.ZoomMin)
                    return;
                _unityCamera.transform.position = RefindCameraClamp(campos);
            }
        }

        public Vector3 RefindCameraClamp(Vector3 campos)
        {
            return campos;
        }
    }
}

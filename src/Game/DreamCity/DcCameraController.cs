/*
 * Pans and zooms a camera from mouse input after other updates each frame. LateUpdate first
 * updates a drag-capture flag from right or middle button presses and releases. It then applies
 * scroll zoom to the camera's orthographic size. While a captured button is held, it moves the
 * camera's local position across the ground plane. A drag can only start when the press lands
 * outside UI, but releasing the button anywhere ends it.
 */
using UnityEngine;

namespace Zensator.Game.DreamCity
{
    public class DcCameraController : MonoBehaviour
    {
        [System.Serializable]
        public class NSetting
        {
            /// <summary>
            /// Distance per unit of mouse movement per second; each frame's pan step is movement ×
            /// MoveSpeed × deltaTime.
            /// </summary>
            public float MoveSpeed = 6;
            /// <summary>
            /// Scroll multiplier per second applied to orthographicSize; e.g. a scroll of 0.1 in a
            /// 0.016 s frame adds 4000 × 0.016 × 0.1 = 6.4.
            /// </summary>
            public float ZoomSpeed = 4000.0f;
            /// <summary>
            /// Limits that scrolling snaps orthographicSize to once it has reached or passed them.
            /// </summary>
            public float ZoomMin = -100.0f;
            public float ZoomMax = 100.0f;
        }
        public NSetting Setting;



        public Camera UnityCamera
        {
            get
            {
                // Awake already searches the children, including inactive ones; this lookup on the
                // same GameObject only runs if that search found nothing.
                if (null == _unityCamera)
                {
                    _unityCamera = this.GetComponent<Camera>();
                }
                return _unityCamera;
            }
        }

        public void Awake()
        {
            _unityCamera = this.gameObject.GetComponentInChildren<Camera>(true);
        }

        public void ResetCamera()
        {

        }
        public void LateUpdate()
        {
            // Capture is updated before movement, so a drag pans in the same frame it begins.
            updateInput();
            updateCameraMovement();
        }

        bool _mouseCapture = false;
        protected Camera _unityCamera;
        protected float _zoomValue;

        void updateInput()
        {
            if (Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2))
            {
                // The UI test happens only on the press, so a drag begun in the scene keeps
                // panning when the pointer later crosses UI.
                if (JInputSystem.Instance.IsPointerOverUIObject(Input.mousePosition) == false)
                {
                    _mouseCapture = true;
                }
            }
            if (Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2))
            {
                _mouseCapture = false;
            }
        }

        void updateCameraMovement()
        {
            // Zoom is skipped while the pointer is over UI; panning below is not.
            if (JInputSystem.Instance.IsPointerOverUI == false)
            {
                updateCameraZoomControl();
            }

            if (_mouseCapture)
            {
                if (Input.GetMouseButton(1) || Input.GetMouseButton(2))
                {
                    Vector3 movement = JInputSystem.Instance.MouseMovement;
                    if (movement.magnitude <= 0)
                    {
                        return;
                    }
                    var campos = _unityCamera.transform.localPosition;
                    var camUp = _unityCamera.transform.up;
                    var camRight = _unityCamera.transform.right;
                    var speed = Setting.MoveSpeed;



                    // Flattening the camera's up vector onto XZ makes vertical mouse motion slide
                    // a tilted camera across the ground instead of raising or lowering it.
                    camUp.y = 0;
                    camUp.Normalize();
                    // Subtracting moves the camera opposite to the mouse motion.
                    campos -= movement.x * _unityCamera.transform.right * speed * Time.deltaTime;
                    campos -= movement.y * camUp * speed * Time.deltaTime;
                    // Keeps the camera's local height at 2 or more.
                    if (campos.y < 2)
                    {
                        campos.y = 2;
                    }
                    
                    _unityCamera.transform.localPosition = RefindCameraClamp(campos);
                }
            }
        }
        void updateCameraZoomControl()
        {
            var speed = Setting.ZoomSpeed;

            float z = JInputSystem.Instance.MouseScroll;
            if (z != 0)
            {
                {
                    // Zoom
                    if (_unityCamera.orthographicSize <= Setting.ZoomMin && z < 0)
                    {
                        _unityCamera.orthographicSize = Setting.ZoomMin;
                        return;
                    }
                    if (_unityCamera.orthographicSize >= Setting.ZoomMax && z > 0)
                    {
                        _unityCamera.orthographicSize = Setting.ZoomMax;
                        return;
                    }
                    var size = _unityCamera.orthographicSize + Time.deltaTime * speed * z;
                    // A result of zero or below is dropped and the size stays; a step can pass a
                    // limit once, e.g. 98 + 6.4 = 104.4 with ZoomMax 100, and the next outward
                    // scroll snaps it to 100.
                    if (size > 0)
                    {
                        _unityCamera.orthographicSize = size;
                    }
                }
            }
        }


        public Vector3 RefindCameraClamp(Vector3 campos)
        {


            return campos;
        }
    }

}

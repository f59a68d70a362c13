/*
 * Keeps a head-up display element following a target transform each frame. Depending on its
 * canvas's HUD type, it either projects the element to screen coordinates or places it in the
 * world facing the camera. Initialize must run first, because LateUpdate dereferences the canvas;
 * it stores the canvas, target and height offset, parents the object and raises an event. Destroy
 * goes through the canvas's Remove, and the canvas's distance fade calls SetAlpha every frame.
 */
using UnityEngine;

namespace Zensator
{
    public class JHeadUpDisplay : JEntity
    {
        [SerializeField]
        protected eHudBillboardType _billboardType;

        public eHudBillboardType Billboard_type { get { return _billboardType; } }

        protected JHeadUpDisplayCanvas _hudCanvas = null;
        public JHeadUpDisplayCanvas HudCanvas { get { return _hudCanvas; } }

        protected Transform _targetTM = null;
        public Transform TargetTM { get { return _targetTM; } }

        public static string _default_path = "SharedData/GUI/Prefabs/HUD/";
        protected float _height = 0f;

        public eHudType HudType { get { return _hudCanvas.HudType; } }

        protected CanvasGroup _canvas_group;
        public bool IsShow { get; set; } = true;

        public virtual void Initialize(JHeadUpDisplayCanvas hudCanvas, Transform targetTM, float height = 0.0f, Transform parentTM = null)
        {
            _hudCanvas = hudCanvas;
            _targetTM = targetTM;
            _height = height;

            // Without an explicit parent, the HUD goes under its canvas's transform.
            if (null == parentTM)
            {
                parentTM = _hudCanvas.transform;
            }

            transform.SetParent(parentTM);

            JEventHandler.ExecuteEvent(this, "OnHeadUpDisplayInitialized");
        }

        public override void Destroy()
        {
            _hudCanvas.Remove(this);

            base.Destroy();
        }

        /// <summary>
        /// Runs after Update, so the target's movement for this frame is already applied. It does
        /// nothing until a target and a camera exist, and reading UnityCamera also caches
        /// Camera.main in the canvas.
        /// </summary>
        public virtual void LateUpdate()
        {
            if (null == _targetTM || null == _hudCanvas.UnityCamera)
            {
                return;
            }

            Camera camera = _hudCanvas.UnityCamera;

            Vector3 posLook = _targetTM.position;
            // Offset above the target's pivot; for example, a height of 2 puts the label 2 units
            // higher.
            posLook.y += _height;

            eHudType hudType = HudType;
            switch (hudType)
            {
                case eHudType.Overlay2D:
                {
                    Vector3 posScreen = camera.WorldToScreenPoint(posLook);
                    // A z below 0 means the point is behind the camera. The HUD is then pushed far
                    // off-screen instead of being deactivated, and the same is done when IsShow is
                    // false.
                    if ((posScreen.z < 0f) || !IsShow)
                        posScreen.x = -10000.0f;

                    transform.localScale = Vector3.one;
                    transform.localRotation = Quaternion.identity;
                    transform.position = posScreen;
                }
                break;

                case eHudType.World3D:
                {
                    transform.position = posLook;

                    // CameraLook copies the camera's full rotation, while RotationY copies only
                    // its yaw so the label stays upright. Other values leave the rotation
                    // unchanged.
                    switch (_billboardType)
                    {
                        case eHudBillboardType.CameraLook:
                        transform.rotation = camera.transform.rotation;
                        break;
                        case eHudBillboardType.RotationY:
                        transform.rotation = Quaternion.Euler(0f, camera.transform.eulerAngles.y, 0f);
                        break;
                    }
                }
                break;
            }
        }

        /// <summary>
        /// An alpha of 0 or less deactivates the object, which also stops its LateUpdate. The
        /// canvas still calls SetAlpha each frame, so a later positive alpha reactivates it.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            if(null == _canvas_group)
            {
                _canvas_group = gameObject.GetOrAddComponent<CanvasGroup>();
            }
            _canvas_group.alpha = alpha;
            gameObject.SetActive(alpha > 0);
        }
    }
}

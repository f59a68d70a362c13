/*
 * Shows a screen-space info panel for one selected DeFieldUnit through a static Instance set in
 * Awake. Setting Target marks the previous unit untouched and the new one touched, restarts a
 * four-second timer and switches the panel on or off. Update clears the target when the timer runs
 * out, and LateUpdate projects the target's world position, plus Offset, into canvas coordinates
 * each frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
    public class DeFieldUnitInfo : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so the last instance to wake becomes the one reached through
        /// Instance.
        /// </summary>
        public static DeFieldUnitInfo Instance;

        public RectTransform RectTransform;

        public Vector3 Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                _offset = value;
            }
        }

        private DeFieldUnit _target;
        public DeFieldUnit Target
        {
            get
            {
                return _target;
            }

            set
            {
                // The previous target is released with SetTouch(false) before the new one gets
                // SetTouch(true), so at most one unit is touched through this panel.
                if (null != _target)
                {
                    _target.SetTouch(false);
                }
                _target = value;
                if (null != _target)
                {
                    _target.SetTouch(true);
                }

                _isShow = (null != _target);

                // Each new assignment, null included, restarts the auto-hide timer.
                _delay = 0f;
                gameObject.SetActive((null != _target));
            }
        }

        private bool _isShow = false;
        private float _delay = 0f;

        private float _width = 0f;
        private float _height = 0f;

        private float _halfWidth = 0f;
        private float _halfHeight = 0f;

        public void Awake()
        {
            Instance = this;

            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.identity;

            gameObject.SetActive(false);

            _width = Screen.width;
            _height = Screen.height;

            _halfWidth = _width * 0.5f;
            _halfHeight = _height * 0.5f;
        }

        // Update is called once per frame
        public void Update()
        {
            if (_isShow)
            {
                _delay += Time.deltaTime;
                // After more than four seconds of display, clearing Target hides the panel and
                // untouches the unit.
                if (4f < _delay)
                {
                    Target = null;
                }
            }
        }

        // Control UI Space..
        public void LateUpdate()
        {
            if (null == Target)
            {
                return;
            }

            Vector3 pos = Target.transform.position + Offset;
            Vector3 rt = Camera.main.WorldToScreenPoint(pos);

            // A negative z means the point lies behind the camera; x is pushed far off the left
            // edge so the panel is not drawn there.
            if (rt.z < 0)
            {
                rt.x = -10000f;
            }

            // Normalizes to 0 to 1 of the real screen and rescales to the canvas reference size,
            // minus half so the origin is the center. With a 2560x1440 screen, a point at (1280,
            // 720) gives (0.5, 0.5), then (960, 540), then (0, 0).
            Vector2 invert = new Vector2(rt.x / DeRoot.OriginWidth, rt.y / DeRoot.OriginHeight);

            RectTransform.anchoredPosition3D = new Vector3(invert.x * DeRoot.NewWidth, invert.y * DeRoot.NewHeight, rt.z) - new Vector3(DeRoot.NewHalfWidth, DeRoot.NewHalfHeight, 0f);
        }

        public void Destroy()
        {
            GameObject.Destroy(gameObject);
        }

        /// <summary>
        /// Defaults to one unit below the target's pivot.
        /// </summary>
        private Vector3 _offset = new Vector3(0f, -1f, 0f);

        public void OnClick_RemoveTarget()
        {
            if (null != Target)
            {
                // Marks the unit not live before the panel lets go of it, so the unit's
                // FieldUpdate then returns false.
                Target.Live = false;
            }

            Target = null;
        }
    }
}

/*
 * Keeps the list of HUD elements on one canvas and, when a fade distance is set, fades each one by
 * its distance from the camera every frame. HUDs are registered with Add and taken out with Remove
 * or Clear, which also destroy their game objects; JHeadUpDisplay.Destroy goes through Remove.
 * Lookups work by list index or by target transform.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator
{
    public class JHeadUpDisplayCanvas : MonoBehaviour
    {
        [SerializeField]
        protected eHudType _hudType;

        [SerializeField]
        protected float _fadeDistance = 0f;

        [SerializeField]
        protected Canvas _canvas = null;

        [SerializeField]
        protected Camera _camera = null;

        public eHudType HudType { get { return _hudType; } }

        public float FadeDistance { get { return _fadeDistance; } }

        public Canvas Canvas { get { return _canvas; } }

        /// <summary>
        /// Falls back to Camera.main on the first read and caches it.
        /// </summary>
        public Camera UnityCamera
        {
            get
            {
                if( null == _camera )
                {
                    _camera = Camera.main;
                }

                return _camera;
            }
            set { _camera = value; }
        }

        public void Initialize(eHudType hud_type, Canvas canvas, Camera camera)
        {
            _hudType = hud_type;
            _canvas = canvas;
            _camera = camera;
        }

        public virtual void LateUpdate()
        {
            // Checks the field rather than UnityCamera, so fading waits until a camera has been
            // assigned or cached by a read of UnityCamera, as each HUD's LateUpdate does.
            if (null == _canvas || null == _camera)
            {
                return;
            }

            if(_hudType == eHudType.World3D)
            {
                sort_huds();
            }

            // A fade distance of 0 or less turns fading off and leaves each HUD's alpha as it is.
            if( _fadeDistance >0f )
            {
                Vector3 camera_position = _camera.transform.position;

                foreach (JHeadUpDisplay hud in _huds)
                {
                    float distance = (hud.transform.position - camera_position).magnitude;
                    // Alpha falls from 1 at _fadeDistance to 0 at two units beyond it. With 10,
                    // for example, a label 11 units away gets alpha 0.5.
                    float value = Mathf.InverseLerp(_fadeDistance + 2.0f, _fadeDistance, distance);
                    // SetAlpha also deactivates any HUD whose alpha reaches 0, meaning any HUD
                    // beyond _fadeDistance + 2.
                    hud.SetAlpha(value);
                }
            }
        }

        /// <summary>
        /// A null HUD is ignored and null is returned. There is no duplicate check, so adding a HUD
        /// twice lists it twice.
        /// </summary>
        public JHeadUpDisplay Add(JHeadUpDisplay hud)
        {
            if (null == hud)
            {
                return null;
            }

            _huds.Add(hud);
            return hud;
        }

        /// <summary>
        /// Destroys the HUD's object and drops it from the list; returns true for any non-null HUD,
        /// whether or not it was listed.
        /// </summary>
        public bool Remove(JHeadUpDisplay hud)
        {
            if (null == hud)
            {
                return false;
            }

            GameObject.Destroy(hud.gameObject);
            _huds.Remove(hud);
            return true;
        }

        public void Clear()
        {
            foreach (var hud in _huds)
            {
                GameObject.Destroy(hud.gameObject);
            }

            _huds.Clear();
        }

        /// <summary>
        /// An index at or past the end gives null.
        /// </summary>
        public JHeadUpDisplay GetHud(int idx)
        {
            if (_huds.Count <= idx)
            {
                return null;
            }

            return _huds[idx];
        }

        /// <summary>
        /// Returns the first HUD whose target is this transform; a null argument never matches,
        /// because HUDs without a target are skipped.
        /// </summary>
        public JHeadUpDisplay FindHud(Transform transform)
        {
            foreach (JHeadUpDisplay hud in _huds)
            {
                if (null != hud.TargetTM && hud.TargetTM == transform)
                {
                    return hud;
                }
            }

            return null;
        }

        protected void sort_huds()
        {
        }

        protected List<JHeadUpDisplay> _huds = new List<JHeadUpDisplay>();
    }
}

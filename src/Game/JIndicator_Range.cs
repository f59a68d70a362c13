/*
 * Spinning area indicator that draws its sprites at a default size, optionally growing from zero
 * on Show. Each frame it can scroll a distortion offset on its first child sprite's material and
 * turn at a constant yaw rate. Every Scale change goes through the base setter, which resizes the
 * renderers and reapplies progress.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Zensator.Game
{
    public class JIndicator_Range : JIndicator_base
    {
        public override eScalingType ScalingType  => eScalingType.LengthAndHeight;

        [Serializable]
        public class RadialDistort
        {
            public bool _distort;
            public Material _material;
            public float _speed = 10f;
        }
        public RadialDistort _radial_distort = new RadialDistort();

        public bool _radial_fade_in;    //<-- ui 연출 - 범위 페이드 인 ( 이펙트에 사용될때 활용)
        public float _radial_anim_speed = 50f;

        public float _default_scale = 5f;
        public float _rotate_speed = 10f;

        //----------------------------------

        public override void Awake()
        {
            base.Awake();
            // Takes the material of the first SpriteRenderer found in the children, or null if
            // there is none; Update skips the distortion while it is null.
            _radial_distort._material = GetComponentInChildren<SpriteRenderer>()?.material;
        }

        public override void OnEnable()
        {
            // Replaces the base OnEnable and sizes the sprites from the current Scale and Width.
            JTextureScaler.Resize(_sprite_renderers, ScalingType, Scale, Width);
        }

        public void Update()
        {
            if (_radial_distort._distort && _radial_distort._material != null) // 거리 왜곡 ( 날개 짓 )
            {
                // Mathf.Repeat wraps the offset into [0, 1), so with speed 10 the texture scrolls
                // through a full cycle ten times per second.
                _radial_distort._material.SetFloat("_Offset", Mathf.Repeat(Time.time * _radial_distort._speed, 1f));
            }
        }

        public override void LateUpdate()
        {
            // The base call turns the indicator toward the skill direction; the next line then
            // replaces that rotation with a yaw of Time.time * _rotate_speed, wrapped to 0–360
            // degrees.
            base.LateUpdate();
            //각도
            transform.eulerAngles = (new Vector3(0f, Mathf.Repeat(Time.time * _rotate_speed, 360f), 0f));
        }

        public override void Show()
        {
            update_indicator_size();
        }

        public override void Scaling(float scale)
        {
            base.Scaling(scale);
        }

        private void update_indicator_size()
        {
            // With fade-in, the size grows over several frames; otherwise Scale jumps straight to
            // _default_scale, which resizes the sprites at once.
            if (_radial_fade_in)
            {
                StartCoroutine(FadeIn());
            }
            else
            {
                Scale = _default_scale;
            }
        }

        /// <summary>
        /// Grows Scale from 0 by _radial_anim_speed per second until it reaches _default_scale. For
        /// example, with default 5, speed 50 and 0.02 s frames the values are 0, 1, 2, 3 and 4,
        /// then 5 is set once the loop ends.
        /// </summary>
        private IEnumerator FadeIn()
        {
            var final = _default_scale;
            var current = 0f;
            foreach (var renderer in Renderers)
            {
                renderer.enabled = true;
            }
            while (current < final)
            {
                Scale = current;
                current += _radial_anim_speed * Time.deltaTime;
                yield return null;
            }
            // This final value can pass _default_scale by up to one frame's step; with 0.03 s
            // frames the steps are 1.5 and the last Scale is 6.
            Scale = current;
            yield return null;
        }
    }
}

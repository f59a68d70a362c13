/*
 * Fixed-length line indicator that can scroll its first child sprite's texture along X and Y and
 * sets its rotation every Update from the skill indicator's direction.
 */
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// 선형 인디케이터
    /// </summary>
    public class JIndicator_StaticLine : JIndicator_base
    {
        public override eScalingType ScalingType => eScalingType.LengthOnly;

        public bool _linear_distort;
        public float _xspeed;
        public float _yspeed;

        Material _material;

        public override void Awake()
        {
            base.Awake();
            // Null when there is no child SpriteRenderer, which turns off the scrolling in Update.
            _material = GetComponentInChildren<SpriteRenderer>()?.material;
        }

        public void Update()
        {
            if (_linear_distort && _material != null)
            {
                // Each axis wraps into [0, 1), so a speed of 0.5 gives one full scroll every two
                // seconds.
                _material.SetFloat("_OffsetX", Mathf.Repeat(Time.time * _xspeed, 1f));
                _material.SetFloat("_OffsetY", Mathf.Repeat(Time.time * _yspeed, 1f));
            }

            // The components of Direction are passed to Quaternion.Euler as angles in degrees.
            transform.rotation = Quaternion.Euler(SkillIndicator.Direction);
        }
    }
}

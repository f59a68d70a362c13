/*
 * Line indicator made of a head sprite and a body sprite that stretches from the skill indicator's
 * position toward the last point set. The distance is clamped to a min and max range. If it is
 * longer than the head, the head keeps its length and the body fills the rest. If not, the head
 * alone shrinks to the distance.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// 가변 선형 인디케이터
    /// </summary>
    public class JIndicator_VariableLine : JIndicator_base
    {
        public override eScalingType ScalingType => eScalingType.LengthOnly;

        Vector3 _target_position;

        public float _min_range;
        public float _max_range;

        protected SpriteRenderer Head { get { return _sprite_renderers[_head_index]; } }
        protected SpriteRenderer Body { get { return _sprite_renderers[_body_index]; } }

        public GameObject _head;
        public GameObject _body;
        int _head_index;
        int _body_index;

        protected float HeadLength { get; set; }

        public override void Initialize()
        {
            base.Initialize();

            // Both GameObjects must carry SpriteRenderers that are among the children Awake
            // collected; otherwise FindIndex returns -1 and the Head and Body accessors fail.
            _head_index = Array.FindIndex(_sprite_renderers, r => r == _head.GetComponent<SpriteRenderer>());
            _body_index = Array.FindIndex(_sprite_renderers, r => r == _body.GetComponent<SpriteRenderer>());

            Head.transform.position = Vector3.zero;
            // The head's initial Y scale becomes its fixed length for the long-distance case in
            // LateUpdate.
            HeadLength = _sprite_renderers[_head_index].transform.localScale.y;
        }

        public override void LateUpdate()
        {
            base.LateUpdate();

            if (SkillIndicator == null)
            {
                return;
            }

            Vector3 fromTo = _target_position - SkillIndicator.transform.position;
            // Example: with min 2 and max 8, a point 10 units away gives range 8 and one 1 unit
            // away gives range 2.
            var range = Mathf.Clamp(fromTo.magnitude, _min_range, _max_range);

            var bodyLength = range - HeadLength;
            // With HeadLength 1 and range 4, the body is sized to 3 and the head sits at z = 3 ×
            // 0.5 + 1 × 0.4 = 1.9 in local space.
            if (bodyLength >= 0)
            {
                JTextureScaler.Resize(Head, eScalingType.LengthOnly, HeadLength, Width);
                JTextureScaler.Resize(Body, eScalingType.LengthOnly, bodyLength, Width);

                // Reads Body's localScale.y right after the resize above, so it is the new body
                // length.
                _head.transform.localPosition = new Vector3(0f, 0f, (Body.transform.localScale.y * 0.5f) + (HeadLength * 0.4f));
            }
            else
            {
                // Short case: with range 0.6 and HeadLength 1 the head is sized to 0.6, the body
                // collapses to 0, and the head is placed at z = 0.3.
                JTextureScaler.Resize(Head, eScalingType.LengthOnly, range, Width);    //헤드 스케일 조절
                JTextureScaler.Resize(Body, eScalingType.LengthOnly, 0, Width);

                _head.transform.localPosition = new Vector3(0f, 0f, (Head.transform.localScale.y * 0.5f));
            }
        }

        public override void SetPoint(Vector3 position)
        {
            // Stores the world point as given; LateUpdate measures from the skill indicator to it
            // on the next frame.
            _target_position = position;
        }
    }
}

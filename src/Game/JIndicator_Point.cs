/*
 * Point indicator that follows the last position given to SetPoint, held just above the ground
 * plane.
 */
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// 범위 인디케이터
    /// </summary>
    public class JIndicator_Point : JIndicator_base
    {
        [SerializeField]
        protected bool restrictCursorToRange;

        public override eScalingType ScalingType  => eScalingType.LengthAndHeight;

        Vector3 _target_position;

        /// <summary>
        /// Replaces the base LateUpdate without calling it, so this indicator is moved each frame
        /// but never turned toward the skill direction.
        /// </summary>
        public override void LateUpdate()
        {
            transform.position = _target_position;
        }

        public override void SetPoint(Vector3 position)
        {
            _target_position = position;
            _target_position.y = 0.1f; //mouse_position이 바닥에서 위로 떠있어서 그
        }
    }
}

/*
 * Input and output of the movement system. JAvatarMovementData carries the control position,
 * direction and range that each step's end point is computed from. JAvatarMovementResult is the
 * per-frame combination, and its defaults are the starting values for the smallest-value merge in
 * JAvatarMovementSequence.Update.
 */
using UnityEngine;

namespace Zensator.Game
{
    public struct JAvatarMovementData
    {
        public Vector3 _control_position;
        public Vector3 _control_direction;
        public float _range;

        public JAvatarMovementData(Vector3 control_position, Vector3 control_direction, float range)
        {
            _control_position = control_position;
            _control_direction = control_direction;
            _range = range;
        }
    }

    public class JAvatarMovementResult
    {
        public Vector3 _velocity = Vector3.zero;
        public eMovementPassType _pass_type = eMovementPassType.IgnoreAll;
        public eMovementColReactType _col_type = eMovementColReactType.Slide;
    }
}

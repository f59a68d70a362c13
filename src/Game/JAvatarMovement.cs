/*
 * Drives one step of a movement sequence for a pawn. Initialize fixes the start and end points
 * from the step's data and the shared control data, and returns the end so the next step can start
 * there. MovementStart sets the heading and activates the step, and Update then runs once per
 * frame. Each Update advances a 0-to-1 progress indicator by delta time over Duration. It then
 * converts the eased progress gained this frame into a distance along the start-to-end length, and
 * the step finishes when the indicator reaches 1.
 */
using DG.Tweening;
using UnityEngine;

namespace Zensator.Game
{

    public class JAvatarMovement
    {
        private JAvatarController Controller => _field_unit.PawnController as JAvatarController;

        private bool _is_active = false;
        public bool IsActive => _is_active;

        private bool _is_finish = false;
        public bool IsFinish => _is_finish;

        private float _delta_time = 0f;
        /// <summary>
        /// _prev_indicator and _indicator bracket the progress covered during the current frame.
        /// </summary>
        private float _prev_indicator = 0f;
        private float _indicator = 0f;
        private Vector3 _force = Vector3.zero;

        public eChangingFactor ChangingFactor => _csv_movement._changing_factor;
        public eMovementColReactType ColReactType => _csv_movement._col_react_type;

        private JGamePawn _field_unit;
        private JDataInfo_Movement _csv_movement;
        private JAvatarMovementData _movement_data;
        /// <summary>
        /// Marks the first step of a sequence, which starts from the pawn's live position and heads
        /// along ControlDir; JAvatarMovementSequence reads this flag too.
        /// </summary>
        public bool _first_move;

        private Vector3 _start_position;
        private Vector3 _end_position;
        /// <summary>
        /// Total length that the ease spreads over the whole step.
        /// </summary>
        private float _start_end_magnitude;
        /// <summary>
        /// Distance covered during the latest Update only; it is overwritten each call, not
        /// accumulated.
        /// </summary>
        private float _distance;
        public Vector3 _direction = Vector3.forward;
        private bool _pass_wall = false;

        public Ease EaseType => _csv_movement._ease_type;
        public float Value => _csv_movement._value;
        public float Duration => _csv_movement._duration;
        public float Delay => _csv_movement._delay;
        public float MoveRatio => _csv_movement._move_ratio;
        public float RotateRatio => _csv_movement._rotate_ratio;
        public bool Movable => _csv_movement._movable;
        public eMovementRotateType RotateType => _csv_movement._rotate_type;
        public eMovementPassType PassType => _csv_movement._pass_type;

        public Vector3 ControlPos => _movement_data._control_position;
        public Vector3 ControlDir => _movement_data._control_direction;
        private float Range => _movement_data._range;

        public JAvatarMovement(JGamePawn unit, JDataInfo_Movement csv_data, JAvatarMovementData movement_data, bool first_move)
        {
            _field_unit = unit;
            _csv_movement = csv_data;
            _movement_data = movement_data;

            _first_move = first_move;
        }

        public Vector3 Initialize(Vector3 start_position)
        {
            // The start_position argument is ignored for the first move, so the chain begins
            // wherever the pawn currently is.
            if (_first_move)
            {
                _start_position = _field_unit.Position;
            }
            else
            {
                _start_position = start_position;
            }
            // With start (0,0,0), ControlDir (0,0,1) and Value 3, ToDirection ends at (0,0,3), and
            // ToRange with Range 2 ends at (0,0,5). ToPosition ignores the start and measures from
            // ControlPos. Any other factor leaves _end_position as it was, which is zero on a new
            // instance.
            switch (ChangingFactor)
            {
                case eChangingFactor.ToDirection:
                    _end_position = _start_position + ControlDir * Value;
                    break;
                case eChangingFactor.ToPosition:
                    _end_position = ControlPos + ControlDir * Value;
                    break;
                case eChangingFactor.ToRange:
                    _end_position = _start_position + ControlDir * (Value + Range);
                    break;
            }
            // Zero when start equals end, in which case every frame's distance is zero too.
            _start_end_magnitude = ((_end_position - _start_position)).magnitude;
            return _end_position;
        }

        /// <summary>
        /// Non-first steps take the heading supplied by the caller. Calling this again re-arms
        /// IsActive but does not reset the progress indicator.
        /// </summary>
        public void MovementStart(Vector3 direction)
        {
            if (_first_move)
                _direction = ControlDir;
            else
                _direction = direction;

            _is_active = true;
            _is_finish = false;
        }

        public Vector3 Update(float delta_time)
        {
            _delta_time = delta_time;
            // _force is cleared on every call, and it is the value handed back to the caller.
            _force = Vector3.zero;

            // Order matters: the indicator must advance before update_distance reads it.
            update_indicator();
            update_distance();
            update_direction();

            return _force;
        }

        private void update_indicator()
        {
            // A zero Duration completes in one call: progress jumps from 0 to 1, so the whole
            // length is covered at once and the step finishes.
            if (Duration == 0f)
            {
                _prev_indicator = 0f;
                _indicator = 1f;
                _is_finish = true;
                return;
            }
            // Example: Duration 0.5 with a delta of 0.1 adds 0.2 per call and finishes on the
            // fifth call, with any overshoot clamped to 1. Once progress is at 1 this branch still
            // runs but clamps back, leaving both values at 1, so later distances are zero.
            if (_indicator <= 1f)
            {
                _prev_indicator = _indicator;
                _indicator += _delta_time / Duration;
                if (_indicator >= 1f)
                {
                    _indicator = 1f;
                    _is_finish = true;
                }
            }
        }
        
        protected void update_distance()
        {
            // These are the eased positions at both ends of the frame, and their difference times
            // the total length gives this frame's distance. With Linear ease, a length of 3 and
            // progress from 0.2 to 0.4, that is 0.6 units. The frames sum to the full length, and
            // eases that overshoot can give negative frames.
            float prev_eased = DOVirtual.EasedValue(0f, 1f, _prev_indicator, EaseType);
            float curr_eased = DOVirtual.EasedValue(0f, 1f, _indicator, EaseType);
            float dist_eased = curr_eased - prev_eased;
            _distance = _start_end_magnitude * dist_eased;
        }
        
        private void update_direction()
        {
        }

        /// <summary>
        /// Flattens the vector onto the horizontal plane and normalizes it; a vertical or zero
        /// input gives a zero vector.
        /// </summary>
        private Vector3 xz_dir(Vector3 direction)
        {
            return new Vector3(direction.x, 0f, direction.z).normalized;
        }
    }
}

/*
 * Runs a list of movement steps built from sequence data as one combined motion. Initialize
 * creates each step, chains their positions and starts the ones without delay. Update, called once
 * per frame, starts steps whose delay has elapsed and sums the vectors the active steps return. It
 * also drops finished steps and merges their pass and collision types into a fresh
 * JAvatarMovementResult, which it keeps for the next frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    public class JAvatarMovementSequence
    {
        private List<JAvatarMovement> _movements = new List<JAvatarMovement>();

        /// <summary>
        /// One timer serves the whole sequence, so each step's Delay is measured from the first
        /// Update, not from the end of the previous step.
        /// </summary>
        private float _delay_timer = 0f;
        private Vector3 _direction = Vector3.zero;
        /// <summary>
        /// The previous frame's combined result; its velocity direction sets the heading of steps
        /// that start late.
        /// </summary>
        private JAvatarMovementResult _prev_result = new JAvatarMovementResult();

        /// <summary>
        /// Finished steps are removed in Update, so the sequence ends when none remain; an empty
        /// data list counts as finished at once.
        /// </summary>
        public bool IsFinish => _movements.Count == 0;

        public void Initialize(JGamePawn field_unit, JDataInfo_Sequence csv_sequence, JAvatarMovementData movement_data)
        {
            List<JDataInfo_Movement> movements = csv_sequence._movements;

            Vector3 start_position = Vector3.zero;
            bool first_move = true;

            // Each step's returned end position becomes the next step's start, so the steps chain
            // one after another.
            foreach (JDataInfo_Movement d in movements)
            {
                JAvatarMovement mov = new JAvatarMovement(field_unit, d, movement_data, first_move);
                start_position = mov.Initialize(start_position);
                // Steps without a delay start immediately with ControlDir; the others wait for
                // Update.
                if (mov.Delay == 0f)
                {
                    mov.MovementStart(mov.ControlDir);
                }
                _movements.Add(mov);
                first_move = false;
            }
        }

        public JAvatarMovementResult Update(float delta_time)
        {
            _delay_timer += delta_time;
            JAvatarMovementResult result = new JAvatarMovementResult();
            // Iterating backward lets RemoveAt drop the current element without skipping the next
            // one.
            for (int i = _movements.Count - 1; i >= 0; i--)
            {
                JAvatarMovement movement = _movements[i];
                if (!movement.IsActive && _delay_timer >= movement.Delay)
                {
                    if (!movement._first_move && _prev_result != null)
                    {
                        // A late non-first step heads along the previous frame's combined
                        // velocity; if that velocity was zero, the normalized heading is zero too.
                        movement.MovementStart(_prev_result._velocity.normalized);
                    }
                    else
                    {
                        movement.MovementStart(movement.ControlDir);
                    }
                }

                if (movement.IsActive)
                {
                    // The vectors of all active steps are summed into one velocity.
                    result._velocity += movement.Update(delta_time);

                    if (movement.IsFinish)
                    {
                        _movements.RemoveAt(i);
                    }

                    // Pass and collision types are merged by keeping the smallest enum value,
                    // starting from IgnoreAll and Slide. A step that finished this frame still
                    // counts, because these checks come after RemoveAt and use the local
                    // reference.
                    if (result._pass_type > movement.PassType)
                        result._pass_type = movement.PassType;

                    if (result._col_type > movement.ColReactType)
                        result._col_type = movement.ColReactType;
                }
            }

            _prev_result = result;
            return result;
        }
    }
}

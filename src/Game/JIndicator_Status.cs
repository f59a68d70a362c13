/*
 * Status gauge that can snap its progress to a fixed number of steps before showing it and
 * resizing its sprites.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JIndicator_Status : JIndicator_base
    {
        public override eScalingType ScalingType => eScalingType.LengthAndHeight;

        public int _progress_steps; //루모스 전용>> 최대 루모폭 10구간이라 10

        public override void ChangeValue()
        {
            float progress = _progress_steps == 0 ? _progress : step_progress();

            UpdateProgress(progress);
            JTextureScaler.Resize(Renderers, ScalingType, _scale, _width);
        }

        float step_progress()
        {
            var _step = 1f / _progress_steps;

            // Rounds to the nearest step and pulls it back by a fifteenth of a step. With 10 steps
            // and progress 0.34: 3.4 rounds to 3, giving 0.3 − 0.0067 ≈ 0.293; progress 0 gives
            // about −0.0067.
            return Mathf.RoundToInt(_progress / _step) * _step - (_step / 15);
        }
    }
}

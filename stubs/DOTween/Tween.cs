// Stand-in for DOTween's Tween (DG.Tweening; the package is not available here): one running
// animation of a Transform. The DOTween updater steps it every frame by Time.deltaTime; the start
// value is read on its first step, as DOTween does, and the tween ends after its duration or when
// its target is destroyed.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        readonly Transform _target;
        readonly float _duration;
        readonly Action _startup;
        readonly Action<float> _apply;
        float _elapsed;
        bool _started;

        /// <param name="startup">reads the start values</param>
        /// <param name="apply">sets the target for a position 0..1 in the tween's time</param>
        internal Tween(Transform target, float duration, Action startup, Action<float> apply)
        {
            _target = target;
            _duration = duration;
            _startup = startup;
            _apply = apply;
            DOTweenComponent.Add(this);
        }

        /// <summary>Advances the tween; false once it has finished or its target is gone.</summary>
        internal bool Step(float deltaTime)
        {
            if (_target == null)
                return false;

            if (!_started)
            {
                _started = true;
                _startup();
            }

            _elapsed += deltaTime;
            float t = _duration > 0f ? Mathf.Clamp01(_elapsed / _duration) : 1f;
            _apply(t);
            return t < 1f;
        }
    }
}

// Stand-in for DOTween's Tween (DG.Tweening; the package is not available here): one running
// animation of a Transform. The DOTween updater steps it every frame by Time.deltaTime; the start
// value is read on its first step, as DOTween does, and the tween ends after its duration or when
// its target is destroyed or it is killed. A tween made with an ease of its own (DOScale, DOAnchorPos, DOText) is
// eased by SetEase, DOTween's default OutQuad when none is set; onUpdate runs after each step and onComplete at the end.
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
        readonly bool _useEase;
        float _elapsed;
        bool _started;
        bool _killed;

        internal Ease ease = Ease.Unset;

        /// <summary>What DOKill finds the tween by: its Transform, or the component it animates.</summary>
        internal object id;

        public TweenCallback onUpdate;
        public TweenCallback onComplete;

        /// <param name="startup">reads the start values</param>
        /// <param name="apply">sets the target for a position 0..1 in the tween's time</param>
        internal Tween(Transform target, float duration, Action startup, Action<float> apply)
        {
            _target = target;
            _duration = duration;
            _startup = startup;
            _apply = apply;
            id = target;
            DOTweenComponent.Add(this);
        }

        /// <param name="apply">sets the target for a position 0..1 already eased by the tween's ease</param>
        internal Tween(Transform target, object id, float duration, Action startup, Action<float> apply)
            : this(target, duration, startup, apply)
        {
            this.id = id;
            _useEase = true;
        }

        /// <summary>Stops the tween where it is, or at its end value (with onComplete) when complete is set.</summary>
        public void Kill(bool complete = false)
        {
            if (_killed)
                return;

            if (complete && _target != null)
            {
                _elapsed = _duration;
                Step(0f);
            }
            _killed = true;
        }

        /// <summary>Advances the tween; false once it has finished or its target is gone.</summary>
        internal bool Step(float deltaTime)
        {
            if (_killed || _target == null)
                return false;

            if (!_started)
            {
                _started = true;
                _startup();
            }

            _elapsed += deltaTime;
            float t = _duration > 0f ? Mathf.Clamp01(_elapsed / _duration) : 1f;
            _apply(_useEase ? DOVirtual.EasedValue(0f, 1f, t, ease == Ease.Unset ? Ease.OutQuad : ease) : t);
            onUpdate?.Invoke();
            if (t < 1f)
                return true;

            // Marked ended before onComplete runs, so a Kill from inside it does nothing more.
            _killed = true;
            onComplete?.Invoke();
            return false;
        }
    }
}

/*
 * Each Update returns a rotation slerped from start to target, advancing the blend by deltaTime. A
 * full transition therefore takes one unit of accumulated time, whatever the angle. NewTarget
 * restarts the blend from the last returned rotation.
 */
using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// 일정 속도 Slert
    /// </summary>
    public class JLinearSlert
    {
        Quaternion _current = Quaternion.identity;

        Quaternion _start;
        Quaternion _target;

        float _time;

        public Quaternion Update(float deltaTime)
        {
            if (_current.Equals(default(Quaternion)))
                return Quaternion.identity;

            // The blend uses _time before it advances, so the first call returns _start. With
            // deltaTime 0.4, the calls blend at 0, 0.4, 0.8, then 1, where they stay.
            _current = Quaternion.Slerp(_start, _target, _time);

            _time += deltaTime;
            if (_time>1)
                _time = 1;

            return _current;
        }

        public void Set(Quaternion start, Quaternion target)
        {
            _start = start;
            _target = target;
            _time = 0;
        }

        public void NewTarget(Quaternion target)
        {
            _start = _current;
            _target = target;
            _time = 0;
        }
    }
}

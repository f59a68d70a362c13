/*
 * Serializable movement data: a sequence is an ordered list of movement entries. Each entry holds
 * what JAvatarMovement reads through its properties, such as how the end point is found, its
 * value, duration, delay, ease, heading and collision reaction.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Zensator.Game
{
    [System.Serializable]
    public class JDataInfo_Sequence : JDataInfo
    {
        public List<JDataInfo_Movement> _movements = new List<JDataInfo_Movement>();
    }
    [System.Serializable]
    public class JDataInfo_Movement: JDataInfo
    {
        public eTransformType _transform_type;
        public eChangingFactor _changing_factor;
        public float _value = 0f;
        public float _duration = 0f;
        public float _delay = 0f;
        public eMovementPassType _pass_type;
        public bool _movable;
        public float _move_ratio;
        public eMovementRotateType _rotate_type;
        public float _rotate_ratio;
        public eMovementColReactType _col_react_type;
        public Ease _ease_type;
    }
}

// Stand-in for DOTween's Sequence: a tween made of several steps (DOLocalJump returns one: the
// jumps run one after another while the position moves to the end value).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Sequence : Tween
    {
        internal Sequence(Transform target, float duration, Action startup, Action<float> apply)
            : base(target, duration, startup, apply)
        {
        }
    }
}

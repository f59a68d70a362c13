// Stand-in for DOTween's Tweener: a tween of one value of a Transform (position, rotation).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener : Tween
    {
        internal Tweener(Transform target, float duration, Action startup, Action<float> apply)
            : base(target, duration, startup, apply)
        {
        }

        internal Tweener(Transform target, object id, float duration, Action startup, Action<float> apply)
            : base(target, id, duration, startup, apply)
        {
        }
    }
}

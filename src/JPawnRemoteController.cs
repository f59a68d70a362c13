/*
 * Declares a pawn controller holding a target object and transform, a current and a set speed, and
 * a JNetMoveInterpolation reference, with Activate and Deactivate entry points.
 */
using UnityEngine;
using DG.Tweening;
using Zensator.Network;
using Zensator;

namespace Zensator
{
        public class JPawnRemoteController : JPawnController
        {
                protected GameObject _targetObject;
                protected Transform _targetTransform;
                protected float _currentSpeed;
                public JNetMoveInterpolation _movement;
                public float _speed;

                public void Activate(GameObject targetObject)
                {
                }

                public void Deactivate()
                {
                }
        }
}

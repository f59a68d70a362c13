using System;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// One part of an avatar's physics body: a jointed rigidbody that follows a bone (target) of
    /// the animated character. Read takes the bone's pose, Update drives the rigidbody toward it
    /// as a muscle, Map writes the simulated pose back onto the bone.
    /// </summary>
    [Serializable]
    public class JAvatarPhysicsBodyPart
    {
        public string name;
        public Joint joint;
        public Rigidbody rigidbody;
        [NonSerialized] public Transform target;
        /// <summary>
        /// Bone followed by the part this part's joint is connected to.
        /// </summary>
        [NonSerialized] public Transform connectedBodyTarget;

        protected Vector3 _targetPosition;
        protected Quaternion _targetRotation = Quaternion.identity;

        /// <summary>
        /// Finds the rigidbody on the joint when none is set and the bone of the connected part.
        /// The ground layer is the body's ground for support; a part does not use it.
        /// </summary>
        public void Initiate(JAvatarPhysicsBodyPart[] parts, LayerMask groundLayer)
        {
            if (rigidbody == null && joint != null)
                rigidbody = joint.GetComponent<Rigidbody>();

            connectedBodyTarget = null;
            if (joint != null && joint.connectedBody != null)
            {
                foreach (var part in parts)
                {
                    if (part != this && part.rigidbody == joint.connectedBody)
                    {
                        connectedBodyTarget = part.target;
                        break;
                    }
                }
            }
            Read();
        }

        public void Read()
        {
            if (target == null)
                return;
            _targetPosition = target.position;
            _targetRotation = target.rotation;
        }

        /// <summary>
        /// muscleSpring is the share of the distance to the bone closed in one fixed step (1 reaches
        /// it), muscleDamper the share of the old velocity dropped (1 drops all of it).
        /// </summary>
        public void Update(float muscleSpring, float muscleDamper)
        {
            if (rigidbody == null || target == null)
                return;
            float spring = Mathf.Clamp01(muscleSpring);
            float damper = Mathf.Clamp01(muscleDamper);
            float deltaTime = Time.fixedDeltaTime > 0 ? Time.fixedDeltaTime : 0.02f;

            Vector3 error = _targetPosition - rigidbody.transform.position;
            rigidbody.velocity = rigidbody.velocity * (1 - damper) + error * (spring / deltaTime);
            rigidbody.MoveRotation(Quaternion.Slerp(rigidbody.rotation, _targetRotation, spring));
        }

        public void Map()
        {
            if (rigidbody == null || target == null)
                return;
            target.position = rigidbody.transform.position;
            target.rotation = rigidbody.transform.rotation;
        }
    }
}

/*
 * Drives a set of jointed physics body parts tied to an avatar's transforms. On Start each part is
 * matched to the avatar transform whose name equals its joint's name, then initiated with the
 * whole part list and the ground layer. Callers run BeforeFixedUpdate, where each part reads and
 * then applies the muscle spring and damper, and AfterFixedUpdate, where each part maps back. In
 * the editor BeforeFixedUpdate also draws the target pose, and GetGroundPos raycasts down from the
 * first part.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Zensator.Game
{
    public class JAvatarPhysicsBody : MonoBehaviour
    {
        /// <summary>
        /// _state is never assigned in this class, so LeadState stays at the enum default,
        /// Character.
        /// </summary>
        public enum eLeadState
        {
            Character,
            PhysicsBody,
        }

        [Serializable]
        public class NSetting
        {
            // Determines the ground for the supporting foot, and the direction which forces are applied
            public LayerMask GroundLayer;
            public Transform AvatarRoot;
            /// <summary>
            /// Passed unchanged to every part's Update on each BeforeFixedUpdate.
            /// </summary>
            public float MuscleSpring = 1f;
            public float MuscleDamper = 1f;
        }

        /*-------------------
            프라이빗 필드
        -------------------*/
        protected eLeadState _state;
        public NSetting Setting = new NSetting();

        [SerializeField]
        protected JAvatarPhysicsBodyPart[] _bodyParts = new JAvatarPhysicsBodyPart[0];



        /*-------------------
            프로퍼티
        -------------------*/
        public eLeadState LeadState => _state;
        public JAvatarPhysicsBodyPart[] BodyParts => _bodyParts;

        /*-------------------
            유니티 이벤트
        -------------------*/
        private void Start()
        {
            initialize();
        }

        /*-------------------
            프라이빗 메서드
        -------------------*/
        private void initialize()
        {
            // Matching layers only log an error; initialization continues.
            if (Setting.AvatarRoot.gameObject.layer == base.gameObject.layer)
            {
                JLogger.WriteError("캐릭터와 물리바디의 레이어가 같음.");
            }

            // Every part's target is resolved before any part is initiated.
            findBodyParts();

            foreach (JAvatarPhysicsBodyPart bp in _bodyParts)
            {
                bp.Initiate(_bodyParts, Setting.GroundLayer);
            }
        }

        private void findBodyParts()
        {
            Transform avatarTransform = Setting.AvatarRoot;

            foreach (JAvatarPhysicsBodyPart bp in _bodyParts)
                bp.target = JUtil.FindTransform(avatarTransform, bp.joint.name);
        }

        public virtual void BeforeFixedUpdate()
        {
            foreach (JAvatarPhysicsBodyPart bp in _bodyParts)
            {
                bp.Read();
                bp.Update(Setting.MuscleSpring, Setting.MuscleDamper);
            }

            if (Application.isEditor)
                visualizeTargetPose();
        }

        public virtual void AfterFixedUpdate()
        {
            foreach (JAvatarPhysicsBodyPart bp in _bodyParts)
            {
                bp.Map();
            }
        }

        private UnityEngine.Vector3 GetCenterOfMass()
        {
            UnityEngine.Vector3 CoM = UnityEngine.Vector3.zero;
            float totalMass = 0;

            // Only parts whose joint object is active in the hierarchy count. Example: mass 1 at
            // (0,0,0) and mass 3 at (4,0,0) give (12,0,0) / 4 = (3,0,0).
            _bodyParts.Where(bp => bp.joint.gameObject.activeInHierarchy)
                .ForEach(bp =>
                         {
                             CoM += bp.rigidbody.worldCenterOfMass * bp.rigidbody.mass;
                             totalMass += bp.rigidbody.mass;
                         });

            // With no active parts, or zero total mass, this returns Vector3.zero instead of
            // dividing by zero.
            if (totalMass == 0)
                return UnityEngine.Vector3.zero;
            else
                return CoM / totalMass;
        }

        public Vector3 GetGroundPos()
        {
            Vector3 pos = Vector3.zero;
            RaycastHit hit;

            // The ray starts one unit above the first part along its up axis and runs 4 units down
            // that axis, so it reaches 3 units below the part; _bodyParts must not be empty.
            if (Physics.Raycast(
                new Ray(_bodyParts[0].rigidbody.transform.position + (_bodyParts[0].rigidbody.transform.up), -_bodyParts[0].rigidbody.transform.up),
                out hit, 4, Setting.GroundLayer))
            {
                (float, float, float) floats = (hit.point.x, hit.point.y, hit.point.z);

                // A NaN coordinate is rejected and logged; a miss or a rejected hit returns
                // Vector3.zero.
                if (!float.IsNaN(floats.Item1) && !float.IsNaN(floats.Item2) && !float.IsNaN(floats.Item3))
                {
                    pos = hit.point;
                }
                else
                {
                    Debug.LogWarning("Raycasting against a large collider has produced a NaN hit point.", base.transform);
                }
            }

            return pos;
        }



        private void visualizeTargetPose()
        {
            foreach (JAvatarPhysicsBodyPart bodyPart in this._bodyParts)
            {
                if (bodyPart.joint == null || bodyPart.joint.connectedBody == null || bodyPart.connectedBodyTarget == null)
                    continue;

                Debug.DrawLine(
                    bodyPart.target.position,
                    bodyPart.connectedBodyTarget.position,
                    Color.blue);

                // Draws the cyan subtree only for parts that another part's joint connects to.
                if (this._bodyParts.Any(m2 => m2 != null && bodyPart != m2 && m2.joint.connectedBody == bodyPart.rigidbody))
                    this.visualizeHierarchy(bodyPart.target, Color.cyan);
            }
        }

        private void visualizeHierarchy(Transform t, Color color)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Debug.DrawLine(t.position, t.GetChild(i).position, color);
                // Depth-first recursion draws every descendant, not only direct children.
                this.visualizeHierarchy(t.GetChild(i), color);
            }
        }

        private void OnDrawGizmosSelected()
        {
            // Only in edit mode: labels each part with its index and joint name, e.g. "2: "
            // followed by the joint's name.
            if (Application.isPlaying)
                return;

            for (int i = 0; i < this._bodyParts.Length; i++)
            {
                this._bodyParts[i].name = i.ToString() + ": " + (this._bodyParts[i].joint != null ? this._bodyParts[i].joint.name : "Missing Joint reference!");
            }
        }
    } // end of class
} //end of namespace

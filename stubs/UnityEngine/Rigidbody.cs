// Stand-in for UnityEngine's Rigidbody, Joint, ForceMode and RigidbodyConstraints (the engine is not available here):
// the physics step moves a non-kinematic body by its velocity (Physics.Simulate), and a joint only names the body it is connected to. A force
// changes the velocity of a non-kinematic body at once (as one physics step of the given mode would); MoveRotation
// turns the transform; the centre of mass is the object's position.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        float m_Mass = 1f;
        Vector3 m_Velocity;

        public float mass
        {
            get { return m_Mass; }
            set { m_Mass = Math.Max(value, 1E-07f); }
        }

        public bool isKinematic { get; set; }

        public bool useGravity { get; set; } = true;

        /// <summary>Kept as set; nothing turns the body.</summary>
        public Vector3 angularVelocity { get; set; }

        public RigidbodyConstraints constraints { get; set; }

        /// <summary>The body's velocity; a frozen position axis stays 0.</summary>
        public Vector3 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = Constrain(value); }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public Vector3 worldCenterOfMass => transform.position;

        internal override void SyncState() => PhysicsContacts.Track(this);

        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / m_Mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / m_Mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }

        /// <summary>The force's linear part; the turn it would give about the centre of mass is not simulated.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);

        Vector3 Constrain(Vector3 v)
        {
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            return v;
        }
    }

    /// <summary>Links its object's rigidbody to another; nothing is simulated, so it holds nothing together.</summary>
    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
    }
}

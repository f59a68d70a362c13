/*
 * Gives a pawn access to its Unity Rigidbody and to the field object it belongs to, and records a
 * pending wake-up velocity together with a flag.
 */
using Zensator.Network;
using UnityEngine;

namespace Zensator.Game
{
    public class JGamePawnRigidbody : JGamePawnComponent
    {
        public JFieldObject m_pObjectScene;
        /// <summary>
        /// Must be assigned before the velocity getters are called, because they read it without a
        /// null check.
        /// </summary>
        public Rigidbody m_pActor;

        Vector3 m_vecRegistWakeupVelocity = Vector3.zero;
        bool m_bRegistWakeup = false;

        /// <summary>
        /// Returns speed only, the magnitude of the velocity vector: (3, 0, 4) gives 5.
        /// </summary>
        public float GetLinearVelocity()
        {
            return m_pActor.velocity.magnitude;
        }

        public Vector3 GetLinearVelocityVector()
        {
            return m_pActor.velocity;
        }

        public JFieldObject GetObjectScene()
        {
            return m_pObjectScene;
        }

        public Rigidbody GetActor()
        {
            return m_pActor;
        }

        public bool GetRegistWakeup()
        {
            return m_bRegistWakeup;
        }

        public bool CreateRigidBody()
        {
            return true;
        }

        public void DestroyRigidBody()
        {

        }

        public void SetMass(float fMass)
        {

        }

        public void WakeUp(bool bWakeGroup = true)
        {

        }

        public void WakeUpGroup()
        {

        }

        public void RegistWakeUp()
        {

        }

        public void SetVelocity(Vector3 vecLinear, Vector3 vecAngular)
        {

        }

        public void ApplyImpulse(Vector3 vecLinear, Vector3 vecAngular)
        {

        }

        /// <summary>
        /// Stores the velocity and raises the flag that GetRegistWakeup reports.
        /// </summary>
        public void SetRegistWakeUp(Vector3 vecPower)
        {
            m_vecRegistWakeupVelocity = vecPower;
            m_bRegistWakeup = true;
        }

        public void SetCharacterMove()
        {

        }

        public Matrix4x4 GetTransform()
        {
            return default(Matrix4x4);
        }

        public void SetTransform(Matrix4x4 matTransform)
        {

        }
    }
}

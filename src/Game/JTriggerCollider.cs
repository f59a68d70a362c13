using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// A trigger volume that reports what enters it to the handlers of OnTriggerEnterCollision.
    /// </summary>
    public class JTriggerCollider : MonoBehaviour
    {
        public event OnTriggerEnterCollisionHandler OnTriggerEnterCollision;

        public void OnTriggerEnter(Collider other)
        {
            OnTriggerEnterCollision?.Invoke(this, other);
        }
    }
}

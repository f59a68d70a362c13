using UnityEngine;

namespace Zensator
{
    /// <summary>
    /// Input of the local player, read from Unity's Input. It sits on the player's pawn, and
    /// ClientInstance is the one that woke last, or null once that one is destroyed.
    /// </summary>
    public class JPlayerInput : MonoBehaviour
    {
        public static JPlayerInput ClientInstance;

        public virtual void Awake()
        {
            ClientInstance = this;
        }

        public virtual void OnDestroy()
        {
            if (ClientInstance == this)
            {
                ClientInstance = null;
            }
        }

        /// <summary>
        /// True while the key is held down.
        /// </summary>
        public bool GetKey(KeyCode key)
        {
            return Input.GetKey(key);
        }
    }
}

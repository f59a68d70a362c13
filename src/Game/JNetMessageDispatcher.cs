using UnityEngine;

namespace Zensator.Game
{
    public class JNetMessageDispatcher : JEntity
    {
        /// <summary>
        /// Always returns true, whatever the message.
        /// </summary>
        public static bool UpdateMessage(JMESSAGE_DATA pData)
        {
            return true;
        }

    } // end of class
} // end of namespace

/*
 * Collects up to ten summon keys to preload, in the order they are added.
 */
using UnityEngine;
using System;

namespace Zensator.Game
{
    public class JMESSAGE_SUMMON_PRELOAD_LIST : JMESSAGE_DATA
    {
        public int[] m_KeyList = new int[10];

        public int m_iCount;

        /// <summary>
        /// After ten keys it logs an error and drops the key; each accepted key raises both
        /// inherited send flags.
        /// </summary>
        public void AddKey(int dwKey)
        {
            if (m_iCount >= 10)
            {
                JLogger.WriteError("Error - C9_MESSAGE_SUMMON_PRELOAD_LIST class  , AddKey Function");
                return;
            }

            m_KeyList[m_iCount++] = dwKey;
            m_bFromNetOk = Convert.ToByte(true);
            m_bSendTCP = Convert.ToByte(true);
        }

        /// <summary>
        /// Only the count goes back to zero; earlier keys stay in the array until AddKey overwrites
        /// them, and GetKey still returns them.
        /// </summary>
        public void ResetSummonCount()
        {
            m_iCount = 0;
        }

        public int GetKey(int i)
        {
            return m_KeyList[i];
        }
    }

}

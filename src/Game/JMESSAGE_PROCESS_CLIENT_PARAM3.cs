/*
 * Follows the same pattern with three slot holders: each Set method writes m_iMesType and chosen
 * slots of UnionData1 to UnionData3, and getters read them back, so a reader checks GetMessageType
 * before picking a getter. A position spans two holders, with x and y in UnionData2.m_fData2 and z
 * in UnionData3.m_fData3[0].
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Each holder class has two long IDs and five two-element arrays allocated with it, so all
    /// slots start at zero or false and only indexes 0 and 1 are valid.
    /// </summary>
    public class JMESSAGE_PROCESS_CLIENT_PARAM3_Data1
    {
        public long m_CharacterID1;

        public long m_ItemID1;

        public int[] m_dwData1 = new int[2];

        public bool[] m_bData1 = new bool[2];

        public int[] m_iData1 = new int[2];

        public float[] m_fData1 = new float[2];

        public int[] m_uiData1 = new int[2];
    }

    public class JMESSAGE_PROCESS_CLIENT_PARAM3_Data2
    {
        public long m_CharacterID2;

        public long m_ItemID2;

        public long m_dw64Data2;

        public int[] m_dwData2 = new int[2];

        public bool[] m_bData2 = new bool[2];

        public int[] m_iData2 = new int[2];

        public float[] m_fData2 = new float[2];

        public int[] m_uiData2 = new int[2];
    }

    public class JMESSAGE_PROCESS_CLIENT_PARAM3_Data3
    {
        public long m_CharacterID3;

        public long m_ItemID3;

        public long m_i64Data3;

        public int[] m_dwData3 = new int[2];

        public bool[] m_bData3 = new bool[2];

        public int[] m_iData3 = new int[2];

        public float[] m_fData3 = new float[2];

        public int[] m_uiData3 = new int[2];
    }

    public class JMESSAGE_PROCESS_CLIENT_PARAM3 : JMESSAGE_DATA
    {
        public int m_iMesType;
        /// <summary>
        /// Type 0: the rotation goes to m_fData3[1] for RotationY, while Position and GetViewToward
        /// read the same three position floats.
        /// </summary>
        public void SetRevivalPlayer(long playerID, Vector3 vecPosition, float fRotation)
        {
            m_iMesType = 0;
            UnionData1.m_CharacterID1 = playerID;
            UnionData2.m_fData2[0] = vecPosition.x;
            UnionData2.m_fData2[1] = vecPosition.y;
            UnionData3.m_fData3[0] = vecPosition.z;
            UnionData3.m_fData3[1] = fRotation;
        }

        /// <summary>
        /// Type 1: the item UID is kept in m_CharacterID2 and the count is cast to int, so
        /// GetItemCount returns an int; both inherited send flags are raised.
        /// </summary>
        public void SetPlayerPickItemMessage(long characterID, long itemUid, int dwItemKey, long nCount)
        {
            m_iMesType = 1;
            UnionData1.m_CharacterID1 = characterID;
            UnionData2.m_CharacterID2 = itemUid;
            UnionData3.m_dwData3[0] = dwItemKey;
            UnionData3.m_uiData3[1] = (int)nCount;
            m_bSendTCP = Convert.ToByte(true);
            m_bFromNetOk = Convert.ToByte(true);
        }

        /// <summary>
        /// Type 2: spreads five keys over the holders, two in m_dwData1, two in m_dwData2 and one
        /// in m_dwData3[0]; dwKey needs at least five elements or an IndexOutOfRangeException is
        /// thrown.
        /// </summary>
        public void SetRandomItemResult(int[] dwKey)
        {
            m_iMesType = 2;
            UnionData1.m_dwData1[0] = dwKey[0];
            UnionData1.m_dwData1[1] = dwKey[1];
            UnionData2.m_dwData2[0] = dwKey[2];
            UnionData2.m_dwData2[1] = dwKey[3];
            UnionData3.m_dwData3[0] = dwKey[4];
        }

        /// <summary>
        /// Reverses SetRandomItemResult by filling the caller's array in place, so that array also
        /// needs at least five elements.
        /// </summary>
        public void GetRandomItemResult(int[] dwItemKey)
        {
            dwItemKey[0] = UnionData1.m_dwData1[0];
            dwItemKey[1] = UnionData1.m_dwData1[1];
            dwItemKey[2] = UnionData2.m_dwData2[0];
            dwItemKey[3] = UnionData2.m_dwData2[1];
            dwItemKey[4] = UnionData3.m_dwData3[0];
        }

        public long GetCharacterID()
        {
            return UnionData1.m_CharacterID1;
        }

        public Vector3 Position
        {
            get
            {
                return new Vector3(UnionData2.m_fData2[0], UnionData2.m_fData2[1], UnionData3.m_fData3[0]);
            }
        }

        public float RotationY
        {
            get
            {
                return UnionData3.m_fData3[1];
            }
        }

        public Vector3 GetViewToward()
        {
            return new Vector3(UnionData2.m_fData2[0], UnionData2.m_fData2[1], UnionData3.m_fData3[0]);
        }

        public long GetPickItemUID()
        {
            return UnionData2.m_CharacterID2;
        }

        public int GetItemKey()
        {
            return UnionData3.m_dwData3[0];
        }

        public int GetItemCount()
        {
            return UnionData3.m_uiData3[1];
        }

        public eC9_MESSAGE_PROCESS_CLIENT_PARAM3_TYPE GetMessageType()
        {
            return (eC9_MESSAGE_PROCESS_CLIENT_PARAM3_TYPE)m_iMesType;
        }

        /// <summary>
        /// All three holders are created with the message and shared by every setter, which
        /// overwrites only its own slots.
        /// </summary>
        public JMESSAGE_PROCESS_CLIENT_PARAM3_Data1 UnionData1 = new JMESSAGE_PROCESS_CLIENT_PARAM3_Data1();

        public JMESSAGE_PROCESS_CLIENT_PARAM3_Data2 UnionData2 = new JMESSAGE_PROCESS_CLIENT_PARAM3_Data2();

        public JMESSAGE_PROCESS_CLIENT_PARAM3_Data3 UnionData3 = new JMESSAGE_PROCESS_CLIENT_PARAM3_Data3();
    }
}

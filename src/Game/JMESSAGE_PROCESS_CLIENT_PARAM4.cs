/*
 * Internal four-holder variant: each Set method writes m_iMesType and slots across UnionData1 to
 * UnionData4, and getters read them back, so callers check GetMessageType first. Movement and
 * damage messages both keep the target in UnionData1.m_CharacterID1, but their other slots differ.
 * A getter meant for one type therefore returns leftover or zero values on the other.
 */
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Each holder has two long IDs and five two-element arrays allocated with it, so every slot
    /// starts at zero or false.
    /// </summary>
    public class JMESSAGE_PROCESS_CLIENT_PARAM4_Data1
    {
        public long m_CharacterID1;

        public long m_ItemID1;

        public int[] m_dwData1 = new int[2];

        public bool[] m_bData1 = new bool[2];

        public int[] m_iData1 = new int[2];

        public float[] m_fData1 = new float[2];

        public int[] m_uiData1 = new int[2];
    }

    public class JMESSAGE_PROCESS_CLIENT_PARAM4_Data2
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

    public class JMESSAGE_PROCESS_CLIENT_PARAM4_Data3
    {
        public long m_CharacterID3;

        public long m_ItemID3;

        public int m_i64Data3;

        public int[] m_dwData3 = new int[2];

        public bool[] m_bData3 = new bool[2];

        public int[] m_iData3 = new int[2];

        public float[] m_fData3 = new float[2];

        public int[] m_uiData3 = new int[2];
    }

    public class JMESSAGE_PROCESS_CLIENT_PARAM4_Data4
    {
        public long m_CharacterID4;

        public long m_ItemID4;

        public int m_i64Data4;

        public int[] m_dwData4 = new int[2];

        public bool[] m_bData4 = new bool[2];

        public int[] m_iData4 = new int[2];

        public float[] m_fData4 = new float[2];

        public int[] m_uiData4 = new int[2];
    }

    internal class JMESSAGE_PROCESS_CLIENT_PARAM4 : JMESSAGE_DATA
    {
        public int m_iMesType;

        /// <summary>
        /// Type 3: the five experience values fill m_iData1, m_iData2 and m_iData3[0] in argument
        /// order; GetExp, GetExtraExp and GetWeeklyExp read the first three.
        /// </summary>
        public void SetGetExpMessage(int iExp, int iExtraExp = 0, int nWeeklyExp = 0, int nGameEventExp = 0, int nPersistentEventExp = 0)
        {
            m_iMesType = 3;
            UnionData1.m_iData1[0] = iExp;
            UnionData1.m_iData1[1] = iExtraExp;
            UnionData2.m_iData2[0] = nWeeklyExp;
            UnionData2.m_iData2[1] = nGameEventExp;
            UnionData3.m_iData3[0] = nPersistentEventExp;
        }

        /// <summary>
        /// Type 0: x and y go to m_fData2, z and rotation to m_fData3, and the action is cast to
        /// int in m_uiData4[1]. Position, RotationY and GetAction rebuild these, so (5, 0, 7) with
        /// 180 and 3 reads back unchanged.
        /// </summary>
        public void SetMoveAI(long characterID, Vector3 vecPosition, float fRotation, long uiAction)
        {
            m_iMesType = 0;
            UnionData1.m_CharacterID1 = characterID;
            UnionData2.m_fData2[0] = vecPosition.x;
            UnionData2.m_fData2[1] = vecPosition.y;
            UnionData3.m_fData3[0] = vecPosition.z;
            UnionData3.m_fData3[1] = fRotation;
            UnionData4.m_uiData4[1] = (int)uiAction;
        }

        /// <summary>
        /// Type 2: target and attacker IDs go to the two ID slots, HP and mana damage to m_iData3,
        /// and the critical and attribute flags to m_bData4[0] and [1]; GetDamageInfoType returns
        /// the critical flag.
        /// </summary>
        public void SetDamageInfo(long characterID, long attackerID, bool bCritical, int iHpDamage, int iManaDamage, bool bAttrDamage)
        {
            m_iMesType = 2;
            UnionData1.m_CharacterID1 = characterID;
            UnionData2.m_CharacterID2 = attackerID;
            UnionData3.m_iData3[0] = iHpDamage;
            UnionData3.m_iData3[1] = iManaDamage;
            UnionData4.m_bData4[0] = bCritical ? true : false;
            UnionData4.m_bData4[1] = bAttrDamage;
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

        public int GetAction()
        {
            return UnionData4.m_uiData4[1];
        }

        public long GetAttackerID()
        {
            return UnionData2.m_CharacterID2;
        }

        public bool IsAttrDamage()
        {
            return UnionData4.m_bData4[1];
        }

        public bool GetDamageInfoType()
        {
            return UnionData4.m_bData4[0];
        }

        public int GetHpDamage()
        {
            return UnionData3.m_iData3[0];
        }

        public int GetManaDamage()
        {
            return UnionData3.m_iData3[1];
        }

        public int GetExp()
        {
            return UnionData1.m_iData1[0];
        }

        public int GetExtraExp()
        {
            return UnionData1.m_iData1[1];
        }

        public int GetWeeklyExp()
        {
            return UnionData2.m_iData2[0];
        }

        /// <summary>
        /// The cast does not check the number, so an unmatched value comes back as a plain number
        /// of the enum type.
        /// </summary>
        public eC9_MESSAGE_PROCESS_CLIENT_PARAM4_TYPE GetMessageType()
        {
            return (eC9_MESSAGE_PROCESS_CLIENT_PARAM4_TYPE)m_iMesType;
        }

        /// <summary>
        /// The four holders live as long as the message, and a setter does not clear the slots it
        /// leaves out.
        /// </summary>
        public JMESSAGE_PROCESS_CLIENT_PARAM4_Data1 UnionData1 = new JMESSAGE_PROCESS_CLIENT_PARAM4_Data1();

        public JMESSAGE_PROCESS_CLIENT_PARAM4_Data2 UnionData2 = new JMESSAGE_PROCESS_CLIENT_PARAM4_Data2();

        public JMESSAGE_PROCESS_CLIENT_PARAM4_Data3 UnionData3 = new JMESSAGE_PROCESS_CLIENT_PARAM4_Data3();

        public JMESSAGE_PROCESS_CLIENT_PARAM4_Data4 UnionData4 = new JMESSAGE_PROCESS_CLIENT_PARAM4_Data4();
    }
}

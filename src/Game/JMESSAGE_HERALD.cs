/*
 * Packs one herald announcement into a message; the constructor copies its arguments into public
 * fields, and value, flag and serial ID default to 0, false and 0 when omitted.
 */
namespace Zensator.Game
{
    public class JMESSAGE_HERALD : JMESSAGE_DATA
    {
        public JMESSAGE_HERALD(int iHeraldType, string pSzName1, string pSzName2, int dwItemID, int iValue = 0, bool bValue = false, long ddwSerialID = 0L)
        {
            m_iHeraldType = iHeraldType;
            m_wstrName1 = pSzName1;
            m_wstrName2 = pSzName2;
            m_dwItemID = dwItemID;
            m_iValue = iValue;
            m_bBoolValue = bValue;
            m_ddwSerialID = ddwSerialID;
        }

        public int m_iHeraldType;

        public int m_dwItemID;

        public long m_ddwSerialID;

        public int m_iValue;

        public bool m_bBoolValue;

        public string m_wstrName1;

        public string m_wstrName2;
    }
}

/*
 * Carries the same summon details as the plain summon message plus a mercenary record, with long
 * parent and item IDs and a required lifetime and rate. The record is kept by reference, so
 * GetMercenaryInfo returns the caller's own object and any later change to it shows through.
 */
namespace Zensator.Game
{
    public class JMESSAGE_SET_SUMMON_MERCENARY_INFO : JMESSAGE_DATA
    {
        public JMESSAGE_SET_SUMMON_MERCENARY_INFO(long characterID, long parentID, long useItemID, int dwUseItemKey, int dwSkillKey, float fLifeTime, float fParentRate, PSMercenaryInfoComplex aMcInfoX)
        {
            m_CharacterID = characterID;
            m_ParentID = parentID;
            m_UseItemID = useItemID;
            m_dwUseItemKey = dwUseItemKey;
            m_dwSkillKey = dwSkillKey;
            m_fLifeTime = fLifeTime;
            m_fParentRate = fParentRate;

            m_McInfoX = aMcInfoX;
        }
        public PSMercenaryInfoComplex GetMercenaryInfo()
        {
            return m_McInfoX;
        }

        public PSMercenaryInfoComplex m_McInfoX;

        public long m_CharacterID;

        public long m_ParentID;

        public long m_UseItemID;

        public int m_dwUseItemKey;

        public int m_dwSkillKey;

        public float m_fLifeTime;

        public float m_fParentRate;
    }

}

/*
 * Carries one summoned character's details: its ID, its creator, the item and skill used, and an
 * optional lifetime and parent rate that default to 0; the constructor only copies them.
 */
namespace Zensator.Game
{
    public class JMESSAGE_SET_SUMMON_INFO : JMESSAGE_DATA
    {
        public JMESSAGE_SET_SUMMON_INFO(long characterID, long createrID, int useItemID, int dwUseItemKey, int dwSkillKey, float fLifeTime = 0f, float fParentRate = 0f)
        {
            m_CharacterID = characterID;
            m_CreateID = createrID;
            m_UseItemID = useItemID;
            m_dwUseItemKey = dwUseItemKey;
            m_dwSkillKey = dwSkillKey;
            m_fLifeTime = fLifeTime;
            m_fParentRate = fParentRate;
        }
        public long m_CharacterID;

        public long m_CreateID;

        public int m_UseItemID;

        public int m_dwUseItemKey;

        public int m_dwSkillKey;

        public float m_fLifeTime;

        public float m_fParentRate;
    }
}

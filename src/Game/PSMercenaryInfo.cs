/*
 * Defines a mercenary record and an extended form that adds combat stats. The extended form can
 * only be built inside its own class, through a private constructor that copies each base field
 * and, when asked, runs the stat step; the static factory always asks for it.
 */
using UnityEngine;

namespace Zensator.Game
{
    //! 용병 기본 정보.
    public class PSMercenaryInfo
    {
        public const int PLAYER_MERCENARY_MAX = 100;
	    public const int MERCENARY_SKILL_MAX = 6;
        public const int MERCENARY_NAME_SIZE = 20;
	    public long m_McNo; //!< 용병번호
	    public long m_McId;	//!< 용병ID
	    public string m_McNm;  //!< 용병명
	    public long m_AccNo; //!<사용자번호
	    public short m_Lev;	//!<레벨
	    public long m_Exp; //!<경험치
	    public long m_Friendship;	//!<우호도
	    public long m_Sympathy;	//!<호감도
	    public short m_Str;	//!<힘
	    public short m_Int;	//!<지능
	    public short m_Con;	//!<건강
	    public short m_Wis;	//!<현명
	    public long[] m_SkillList;	//!<스킬목록
    };

    //! 확장된 용병 정보.
    public class PSMercenaryInfoComplex : PSMercenaryInfo
    {
        /// <summary>
        /// Copies field by field, but the skill list array is shared, not duplicated, so edits to
        /// its elements show in both objects.
        /// </summary>
        private PSMercenaryInfoComplex(PSMercenaryInfo basic_info, bool bCalcExtStat = false)
        {
		    m_McNo = basic_info.m_McNo;
		    m_McId = basic_info.m_McId;
		    m_McNm = basic_info.m_McNm;
		    m_AccNo = basic_info.m_AccNo;
		    m_Lev = basic_info.m_Lev;
		    m_Exp = basic_info.m_Exp;
		    m_Friendship = basic_info.m_Friendship;
		    m_Sympathy = basic_info.m_Sympathy;
		    m_Str = basic_info.m_Str;
		    m_Int = basic_info.m_Int;
		    m_Con = basic_info.m_Con;
		    m_Wis = basic_info.m_Wis;
		    m_SkillList = basic_info.m_SkillList;

            if (bCalcExtStat)
            { 
                CalculateExtensionStatus();
            }
        }

        public void Reset()
        {

        }

        private PSMercenaryInfoComplex CalculateExtensionStatus()
        {
            return this;
        }

        private static PSMercenaryInfoComplex CreateFromMercenaryInfo(PSMercenaryInfo basic_info)
        {
            return new PSMercenaryInfoComplex(basic_info, true);
        }

        /// <summary>
        /// The constructor does not set these extended stats, so they start at zero when an object
        /// is built.
        /// </summary>
        public long m_MaxHp;
	    public long m_MaxMp;
	    public long m_MinDD;
	    public long m_MaxDD;
	    public long m_MinMD;
	    public long m_MaxMD;
	    public long m_DDV;
	    public long m_MDV;
	    public short m_Cri;
	    public long m_MSP;
	    public short m_ASP;
    };
}

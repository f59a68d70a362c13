/*
 * Describes one abnormal status effect by its instance id, the key of its data row and the key of
 * the causing skill. The DataInfo properties look up rows on every access and cache nothing.
 */
using System;

namespace Zensator.Game
{
	[Serializable]
	public class JNetData_AbnormalState : JNetData
	{
        public long   AbnormalStateID     = 0;
        public int	AbnormalKey				= 0;  // 상태이상 고유키
        public int	SkillKey				= 0;  // 원인이 되는 스킬 고유키 None(0) 없음

		public eAbnormalStateType	AbnormalStateType		= eAbnormalStateType.NONE;

        /// <summary>
        /// Guid is mapped onto AbnormalStateID, so setting either changes both.
        /// </summary>
        public override long Guid
        {
            get => AbnormalStateID;
            set => AbnormalStateID = value;
        }
        /// <summary>
        /// Goes through DataInfoAbnormal, so each read repeats the lookup by AbnormalKey.
        /// </summary>
        public int GroupID => DataInfoAbnormal.Group;

        public JDataInfo_Abnormal DataInfoAbnormal  => JGameDataInfoManager.FindAbnormal(AbnormalKey);

        public JDataInfo_Skill	DataInfoSkill => JGameDataInfoManager.FindSkill(SkillKey);

        public JDataInfo_AbnormalType DataInfoAbnormalType => DataInfoAbnormal.AbnormalType;
	}
}

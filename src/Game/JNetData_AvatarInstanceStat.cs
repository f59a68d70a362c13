using System;

namespace Zensator.Game
{
	/// <summary>
	/// Temporary combat modifiers. The constructor sets the same values as the field initializers.
	/// </summary>
	[Serializable]
	public class JNetData_AvatarInstanceStat
	{
        public int 		DamageReduceRate       = 0 ;     // 받는 피해감소 뎀감
        public int 		ManaReduceRate         = 0 ;     // 소모되는 마나 감소
        public int		ShootRangeRate         = 0;      // 사거리
        public int		CastingRate            = 0;      // (시전, 이속)
        public int 		PiercingRate           = 0;      // 관통률 증가
		public int 		Skill_CoolTimeRate     = 0 ;     // 스킬 쿨타임 상승 %
        public bool 		DisableSkill           = false;  // 스킬 사용불능 상태 처리
        public bool 		SuperArmor             = false;  // 슈퍼아머
        public bool 		Invincible             = false;  // 무적
        public int 		IncGuardValue          = 0;      // 가드치 증가량
        public int 		IncRecvGuard           = 0;      // 받는 가드치 증가량
        public bool 		ManaShield             = false ;  // 공격 마나 보호막( 데미지 대신 MP 차감 )

		public JNetData_AvatarInstanceStat()
		{
			DamageReduceRate    = 0  ;
			ManaReduceRate      = 0  ;
			ShootRangeRate      = 0 ;
			CastingRate         = 0 ;
			PiercingRate        = 0 ;
			Skill_CoolTimeRate  = 0  ;
			DisableSkill        = false ;
			SuperArmor          = false ;
			Invincible          = false ;
			IncGuardValue       = 0 ;
			IncRecvGuard        = 0 ;
			ManaShield          = false  ;
		}

        /// <summary>
        /// Shallow copy; every field is a value type, so the copy is independent.
        /// </summary>
        public JNetData_AvatarInstanceStat Clone()
        {
	        return (JNetData_AvatarInstanceStat)MemberwiseClone();
        }
        }
}

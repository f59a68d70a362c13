/*
 * Carries a flat set of per-instance combat modifiers as stored values;
 * JNetData_Avatar.CopyInstanceStatusFrom copies eight of them into a JNetData_AvatarInstanceStat,
 * widening the 16-bit fields to int.
 */
using System;

namespace Zensator.Game
{
    public class JDBData_AvatarInstanceStatus
    {
        public Int16 TotalDamageDecRate			= 0;
        public Int16 ManaReduceRate				= 0;
        public bool   UnableSkill					= false;
        public Int16 CastRate						= 0;
        public Int16 SkillCollRate					= 0;
        public bool   Invincible					= false;
        public bool   SuperArmor					= false;
        public Int32 ShootRangeRate				= 0;
        public Int16 PierceRate					= 0;
        public Int16 IncGuardValue					= 0;
        public Int16 IncRecvGuard					= 0;
    }
}

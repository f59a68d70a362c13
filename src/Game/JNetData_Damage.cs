/*
 * Describes one damage event: the attacker's id, the target ids, and the skill or item used.
 * TargetAvatars starts null rather than empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_Damage : JNetData
    {
        public long		Attacker        = 0;
        public List<long>	TargetAvatars   = null;
        public int		UseSkillKey     = 0;
        public long	UseItemID       = 0;
        public bool IsRangeAttack   = false;
    }
}

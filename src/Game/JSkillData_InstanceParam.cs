/*
 * Skill data type whose static Apply entry point takes a skill memento.
 */
using UnityEngine;

namespace Zensator.Game
{
	public class JSkillData_InstanceParam : JSkillData_Base
	{
		public static void Apply(JSkillMemento skill_info)
		{
		}
	}
}

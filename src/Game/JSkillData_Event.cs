/*
 * Skill data with a lifetime countdown that calls Finish once its wait time runs out; Start sets
 * the duration and extends the wait time to cover it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
	public class JSkillData_Event : JSkillData_Base
	{
		public float _duration;
		public float _wait_time; /// 만들어진 시간부터 사라지는 시간까지의 총 시간

		public override void Apply()
		{
			base.Apply();
		}

		private void Apply(JAvatar target)
		{
			if(target == null)
			{
				return;
			}
		}

		private void TryApply(JAvatar target)
		{
			if(target == null)
			{
				return;
			}
		}

		private void ApplyNone()
		{
		}

		private void ApplyAura()
		{
		}

		private void ApplyDefault()
		{
			RegisterEvent();
		}

		private void RegisterEvent()
		{
		}

		private void UnregisterEvent()
		{
		}

		public virtual void Start(float duration)
		{
			this._duration = duration;
			// Raises the remaining time to the duration but never shortens it: wait 3 and duration
			// 5 give 5; wait 8 and duration 5 stay 8.
			if (this._wait_time < duration)
			{
				this._wait_time = duration;
			}
		}

		public override void Update(float delta_time)
		{
			this._wait_time -= delta_time;
			// The countdown keeps running after reaching zero, so Finish runs on each Update that
			// follows.
			if (_wait_time <= 0)
			{
				Finish();
			}
		}

		private void OnEventHandler_impl()
		{
		}

		private void OnEventHandler_impl(long target_guid)
		{
		}

		private void OnEventHandler_impl(JAvatar target)
		{
		}

		private void OnEventHandler_impl(HashSet<JAvatar> targets)
		{
		}

		public static void Apply(JSkillMemento skill_info, List<JSkillData_Base> skill_list = null)
		{
		}

		public override void Stop()
		{
			base.Stop();
		}

		public override void Finish()
		{
			base.Finish();
		}
	}
}

/*
 * Periodic effect tied to an abnormal state that accumulates time and works out how many whole
 * periods have passed. The static Apply creates it for a target and registers it with the state so
 * that the state's Update ticks it. It drops itself from that list when it has no usable apply
 * limit.
 */
using UnityEngine;

namespace Zensator.Game
{
	public class JSkillData_DelayParam : JSkillData_Base
	{
		protected JSkillData_AbnormalState _abnormal_state;
		protected float _delay_duration;
		protected float _delay_running_time;
		protected int _max_apply_count;
		protected int _apply_count;

		/// <summary>
		/// Runtime parameter built with the Active allocator and 0.
		/// </summary>
		protected JAvatarRuntimeParameter _param = new JAvatarRuntimeParameter(eUnitParamAllocator.Active, 0);

		public override void Apply()
		{
			base.Apply();

			// Each Apply restarts the count of applications at zero.
			_apply_count = 0;
		}

		public void ApplyInstanceParam(int multiply = 1)
		{
			if(_max_apply_count < _apply_count + multiply)
			{
				// Trims the local multiply to what remains under the limit: max 5, count 3,
				// multiply 4 gives 7 − 5 = 2 removed, leaving 2.
				multiply -= ((_apply_count + multiply) - _max_apply_count);
			}
		}


		public override void Update(float delta_time)
		{
			if (_max_apply_count <= 0)
			{
				JLogger.WriteWarning("JSkillData_DelayParam::Update - 잘못 된 진입");
				// Queues removal rather than removing directly, because this runs inside the
				// abnormal state's update loop.
				_abnormal_state.RemoveDelayParamUpdater(this);
				return;
			}

			_delay_running_time += delta_time;

			if (_delay_running_time < _delay_duration)
			{
				return;
			}

			// Reached only once the accumulated time is at least the duration, so a zero or
			// negative duration counts as one application per Update.
			if (_delay_duration <= 0)
			{
				//주기가 없을 경우 1
				ApplyInstanceParam(1);
				return;
			}

			// Whole periods elapsed, with the remainder kept for later: duration 0.5 and 1.3
			// seconds accumulated give 2, leaving 0.3.
			int multiply_count = (int)(_delay_running_time / _delay_duration);
			_delay_running_time -= _delay_duration * multiply_count;

			ApplyInstanceParam(multiply_count);
		}

		public static void Apply(JSkillMemento skill_info, JSkillData_AbnormalState abnormal_state)
		{
		}

		public static JSkillData_DelayParam Apply(JSkillMemento skill_info, JAvatar target, JSkillData_AbnormalState abnormal_state)
		{	
			if (target == null)
			{
				return null;
			}

			// The state is linked and registered before Apply runs; abnormal_state must not be
			// null, as it is used right away and later during removal.
			JSkillData_DelayParam delay_param = JSkillHelper.Create<JSkillData_DelayParam>(skill_info, target);
			delay_param._abnormal_state = abnormal_state;

			abnormal_state.AddDelayParam(delay_param);

			delay_param.Apply();

			return delay_param;
		}

		public override void Stop()
		{
			base.Stop();
		}

		public override void Finish()
		{
			//스킬 종료
			base.Finish();
		}
	}
}

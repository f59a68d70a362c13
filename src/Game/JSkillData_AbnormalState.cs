/*
 * Timed status effect on a pawn that ticks the delay parameters linked to it and counts down a
 * wait time. When the wait time runs out, it raises an OnAbnormalStateChangeStack event on the
 * target pawn. Delay parameters join through AddDelayParam and ask to leave through
 * RemoveDelayParamUpdater. Removals are queued and applied after each tick, so a parameter can
 * drop out from inside its own Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
	public class JSkillData_AbnormalState : JSkillData_Base
	{
		protected int _stack;
		protected bool _init;
		protected float _wait_time;
		protected bool _infinite;

		/// <summary>
		/// Parameters ticked in Update; changed only outside the foreach.
		/// </summary>
		List<JSkillData_DelayParam> _delay_params_updater = new List<JSkillData_DelayParam>();
		/// <summary>
		/// Removals requested during a tick, applied and cleared after the loop.
		/// </summary>
		List<JSkillData_DelayParam> _remove_delay_params_updater = new List<JSkillData_DelayParam>();
		
		List<JSkillData_Base> _link_skill_datas = new List<JSkillData_Base>();

		public int Stack => _stack;
		public float WaitTime { get => _wait_time; set => _wait_time = value; }
		public bool IsInfinite => _infinite;

		public static void Apply(JSkillMemento skill_info, List<JSkillData_Base> skill_list = null)
		{
		}

		public override void Apply()
		{
			base.Apply();
		}

		public virtual void Start()
		{
		}

		public override void Update(float delta_time)
		{
			// A delay parameter may call RemoveDelayParamUpdater during this loop; removing from
			// the list here would throw InvalidOperationException, hence the separate queue.
			foreach (JSkillData_DelayParam delay_param in _delay_params_updater)
			{
				delay_param.Update(delta_time);
			}

			if (_remove_delay_params_updater.Count > 0)
			{
				foreach (JSkillData_DelayParam remove_target in _remove_delay_params_updater)
				{
					_delay_params_updater.Remove(remove_target);
				}
				_remove_delay_params_updater.Clear();
			}

			// Infinite states still tick their delay parameters but never count down or change
			// stack.
			if (_infinite == true)
			{
				return;
			}

			_wait_time -= delta_time;
			// _wait_time is not reset here, so the event is raised again on every Update until
			// something resets it.
			if (_wait_time <= 0)
			{
				AbnormalStateChangeStack();
			}
		}

		public void AddDelayParam(JSkillData_DelayParam delay_param)
		{
			// The parameter is kept both as linked skill data and in the tick list.
			_link_skill_datas.Add(delay_param);
			_delay_params_updater.Add(delay_param);
		}

		public void RemoveDelayParamUpdater(JSkillData_DelayParam delay_param)
		{
			_remove_delay_params_updater.Add(delay_param);
		}

		public virtual void AbnormalStateChangeStack()
		{
			if (TargetPawn == null)
			{
				return;
			}

			// Passes this state as the event argument so handlers on the pawn can read Stack and
			// WaitTime.
			JEventHandler.ExecuteEvent(TargetPawn, "OnAbnormalStateChangeStack", this);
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

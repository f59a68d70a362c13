/*
 * Keeps an avatar's numeric stats as a chain of layers and handles its status effects, level,
 * experience, regeneration and equipment stat totals. A stat starts as an origin value and then
 * passes through item, passive and active layers. Each layer adds the flat values and ratio
 * bonuses of the runtime parameters filed under it, and the last stage adds a free change value to
 * give the result. Every recompute runs from the starting layer down to the result and raises an
 * "OnChangeValue_" event on the pawn. Status effects live in one list; adding one checks
 * resistances, stacks by type and group, and spawns effects. Removing one undoes its effect before
 * taking it out of the list.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zensator.Game
{
	/// <summary>
	/// Most HP, MP, level and experience values are read from and written to NetData, while the
	/// float arrays below hold the layered stat values indexed by eAvatarStatParamType.
	/// </summary>
	public class JAvatarStatus : JAvatarComponent, IPawnState
	{
		public JDataInfo_Avatar DataInfo_Avatar;

		/// <summary>
		/// Size of every per-stat array; every accessor returns 0 for a stat index at or above
		/// this.
		/// </summary>
		public const int _max_param_type = 34;
		/// <summary>
		/// Number of layers, matching the item, passive and active slots used to index
		/// _dependency_params and each list array in _runtime_params.
		/// </summary>
		public const int _max_allocator_type = 3;

		public const int _allocator_item_idx = 0;
		public const int _allocator_passive_idx = 1;
		public const int _allocator_active_idx = 2;
		/// <summary>
		/// Base values that the item layer starts from on every recompute.
		/// </summary>
		public float[] _origin_params = new float[_max_param_type];
		/// <summary>
		/// Free adjustment on top of the active layer; result = active + change.
		/// </summary>
		public float[] _change_params = new float[_max_param_type];
		protected float _current_speed = 1f;
		public float InitMoveSpeed { get { return GetOriginParam(eAvatarStatParamType.MOV_SPD); } }
		public float MaxMoveSpeed { get { return GetParam(eAvatarStatParamType.MOV_SPD); } }
		public float Acceleration { get { return 100f; } }
		/// <summary>
		/// Each layer array is overwritten from the layer before it on recompute, so writing one
		/// directly lasts only until the next update.
		/// </summary>
		public float[] _item_params = new float[_max_param_type];
		public float[] _passive_params = new float[_max_param_type];
		public float[] _active_params = new float[_max_param_type];
		public float[] _result_params = new float[_max_param_type];
		/// <summary>
		/// Per stat, an array of parameter lists indexed by allocator (0 item, 1 passive, 2
		/// active); a stat missing from the dictionary skips all runtime additions.
		/// </summary>
		protected Dictionary<eAvatarStatParamType, List<JAvatarRuntimeParameter>[]> _runtime_params = new Dictionary<eAvatarStatParamType, List<JAvatarRuntimeParameter>[]>();
		/// <summary>
		/// Per layer, pairs of another status and its parameter that must recompute that same layer
		/// when this status recomputes it.
		/// </summary>
		protected List<(JAvatarStatus, JAvatarRuntimeParameter)>[] _dependency_params = new List<(JAvatarStatus, JAvatarRuntimeParameter)>[_max_allocator_type];
		/// <summary>
		/// Fills each dependency slot with an empty list; until this runs, the slots are null and
		/// registering a dependency would fail.
		/// </summary>
		protected void initRuntimeParameters()
		{
			for (int i = 0, length = _dependency_params.Length; i < length; i++)
			{
				_dependency_params[i] = new List<(JAvatarStatus, JAvatarRuntimeParameter)>();
			}
		}

		/// <summary>
		/// Keeps the caller's array itself as the origin layer, so later SetOriginParam and
		/// AddOriginParam calls write into that same array.
		/// </summary>
		public virtual void Initialize(float[] origin_params)
		{
			_origin_params = origin_params;

			Clear();
		}
		/// <summary>
		/// Drops all runtime parameters, zeroes the change layer and copies origin into every layer
		/// and the result, then reports all stats.
		/// </summary>
		public virtual void Clear()
		{
			_runtime_params.Clear();

			int length;
			for (int i = 0; i < _change_params.Length; i++)
			{
				_change_params[i] = 0;
			}
			length = _origin_params.Length;
			for (int i = 0; i < length; i++)
			{
				// Chained assignment makes item, passive, active and result all equal to origin
				// for this stat.
				_result_params[i] = _active_params[i] = _passive_params[i] = _item_params[i] = _origin_params[i];
			}

			// After Clear the change layer is zero, so every event here carries 0 as its second
			// argument.
			ExecuteChangeValueEvents();
		}
		/// <summary>
		/// Raises one event for each of the 34 stat indices, with the event name built from the
		/// enum member name and the payload being the result and the current change value.
		/// </summary>
		public void ExecuteChangeValueEvents()
		{
			for (int i = 0; i < _max_param_type; i++)
			{
				string function_name = "OnChangeValue_" + Enum.GetName(typeof(eAvatarStatParamType), i);
				JEventHandler.ExecuteEvent(GamePawn, function_name, _result_params[i], _change_params[i]);
			}

		}

		/// <summary>
		/// Records that `group` depends on this status for the layer named by param._allocator; an
		/// allocator value past the last layer is ignored.
		/// </summary>
		public void RegistDependencyParam(JAvatarStatus group, JAvatarRuntimeParameter param)
		{
			if ((int)param._allocator >= _max_allocator_type)
			{
				return;
			}
			_dependency_params[(int)param._allocator].Add((group, param));
		}
		/// <summary>
		/// Removes every entry whose status and parameter are both the same references as the
		/// arguments, so duplicates registered earlier all go.
		/// </summary>
		public void UnregistDependencyParam(JAvatarStatus group, JAvatarRuntimeParameter param)
		{
			if ((int)param._allocator >= _max_allocator_type)
			{
				return;
			}
			_dependency_params[(int)param._allocator].RemoveAll((item) => { return item.Item1 == group && item.Item2 == param; });
		}

		public float GetOriginParam(eAvatarStatParamType param_type)
		{
			if ((int)param_type >= _max_param_type)
			{
				return 0f;
			}
			return _origin_params[(int)param_type];
		}
		/// <summary>
		/// Replaces the base value and reruns the whole chain from the item layer; the return value
		/// is how far the result moved.
		/// </summary>
		public float SetOriginParam(eAvatarStatParamType param_type, float value)
		{
			if ((int)param_type >= _max_param_type)
			{
				return 0f;
			}
			_origin_params[(int)param_type] = value;

			return UpdateItemParam(param_type);
		}
		/// <summary>
		/// Same as SetOriginParam but adds to the base; for example, origin 5 plus 2 gives 7 before
		/// layers are reapplied.
		/// </summary>
		public float AddOriginParam(eAvatarStatParamType param_type, float value)
		{
			if ((int)param_type >= _max_param_type)
			{
				return 0f;
			}
			_origin_params[(int)param_type] += value;

			return UpdateItemParam(param_type);
		}

		public float GetParam(eAvatarStatParamType param_type)
		{
			if ((int)param_type >= _max_param_type)
			{
				return 0f;
			}
			return _result_params[(int)param_type];
		}
		/// <summary>
		/// Sets the final result to `value` by storing value minus the active layer as the change.
		/// For example, active 10 and value 15 stores change 5 and yields result 15, unless
		/// UpdateLimit supplies another value.
		/// </summary>
		public float SetParam(eAvatarStatParamType param_type, float value)
		{
			if ((int)param_type >= _max_param_type)
			{
				return 0f;
			}
			_change_params[(int)param_type] = value - _active_params[(int)param_type];

			return UpdateChangeParam(param_type, false);
		}
		/// <summary>
		/// Adds to the change layer only, leaving origin and the layers untouched. A value of 0
		/// returns 0 early, with no event raised.
		/// </summary>
		public float AddParam(eAvatarStatParamType param_type, float value)
		{
			if ((int)param_type >= _max_param_type)
			{
				return 0f;
			}
			if (value == 0)
				return 0f;

			int param_index = (int)param_type;
			float oldValue = _change_params[param_index];
			_change_params[param_index] += value;

			return UpdateChangeParam(param_type, false);
		}
		public void AddParam(eAvatarStatParamType param_type, JAvatarRuntimeParameter param)
		{
		}

		/// <summary>
		/// Takes a runtime parameter out of the list for its allocator, drops the cross-pawn
		/// dependency link when it targets another pawn's different stat, and recomputes from that
		/// parameter's layer down.
		/// </summary>
		public void RemoveParam(eAvatarStatParamType param_type, JAvatarRuntimeParameter param)
		{
			if (!_runtime_params.ContainsKey(param_type))
			{
				return;
			}

			// Assumes the stat's list array has an entry at the parameter's allocator index; a
			// stat absent from the dictionary was already returned from above.
			_runtime_params[param_type][(int)param._allocator].Remove(param);

			if (param._target != null && param._target != GamePawn)
			{
				if (param_type != param._param_type)
				{
					// Tells the other pawn's status that this status no longer needs to recompute
					// when that pawn's layer changes.
					param._target.AvatarStatus.UnregistDependencyParam(this, param);
				}
			}

			UpdateParam(param_type, param);
		}

		/// <summary>
		/// Starts the chain at the named layer, so layers above it keep their current values; an
		/// allocator outside the three cases returns 0 without recomputing.
		/// </summary>
		public float UpdateParam(eAvatarStatParamType param_type, eUnitParamAllocator param_allocator)
		{
			if ((int)param_type >= _max_param_type)
			{
				return 0f;
			}
			switch (param_allocator)
			{
				case eUnitParamAllocator.Item: return UpdateItemParam(param_type);
				case eUnitParamAllocator.Passive: return UpdatePassiveParam(param_type);
				case eUnitParamAllocator.Active: return UpdateActiveParam(param_type);
			}
			return 0f;
		}
		public float UpdateParam(eAvatarStatParamType param_type, JAvatarRuntimeParameter param)
		{
			if ((int)param_type >= _max_param_type)
			{
				return 0f;
			}
			return UpdateParam(param_type, param._allocator);
		}

		/// <summary>
		/// With no layer given, the whole chain is rebuilt from origin.
		/// </summary>
		public float UpdateParam(eAvatarStatParamType param_type)
		{
			if ((int)param_type >= _max_param_type)
			{
				return 0f;
			}
			return UpdateItemParam(param_type);
		}
		/// <summary>
		/// Rebuilds the item layer as origin plus flat values, then adds the ratio bonuses and
		/// continues into the passive layer. When event_call is true the call came from another
		/// status's dependency pass, so it does not notify its own dependents; this stops two
		/// linked statuses from calling each other forever.
		/// </summary>
		private float UpdateItemParam(eAvatarStatParamType param_type, bool event_call = false)
		{
			int param_index = (int)param_type;

			// Resetting from origin first means bonuses never pile up across repeated recomputes.
			_item_params[param_index] = _origin_params[param_index];
			if (_runtime_params.ContainsKey(param_type))
			{
				List<JAvatarRuntimeParameter> runtime_params = _runtime_params[param_type][0];
				foreach (JAvatarRuntimeParameter param in runtime_params)
				{
					_item_params[param_index] += param._value;
				}
				if (!event_call)
				{
					// Dependents recompute before the ratio sum is added below, so they see this
					// layer with flat values only.
					var dependency_params = _dependency_params[0];
					foreach (var dependency in dependency_params)
					{
						if (dependency.Item1 != null )
						{
							dependency.Item1.UpdateItemParam(dependency.Item2._param_type, true);
						}
					}
				}

				// Ratios are summed and added as one amount after all flat values; for example,
				// origin 5, flat +2 and ratios 1.5 give 8.5.
				float ratio = 0;
				foreach (JAvatarRuntimeParameter param in runtime_params)
				{
					ratio += param.CalcRatio();
				}
				_item_params[param_index] += ratio;
			}

			// Each layer ends by calling the next, so one call always reaches UpdateChangeParam
			// and the event.
			return UpdatePassiveParam(param_type);
		}
		/// <summary>
		/// Same steps as the item layer, starting from the item result and using list index 1 and
		/// dependency slot 1.
		/// </summary>
		private float UpdatePassiveParam(eAvatarStatParamType param_type, bool event_call = false)
		{
			int param_index = (int)param_type;

			_passive_params[param_index] = _item_params[param_index];
			if (_runtime_params.ContainsKey(param_type))
			{
				List<JAvatarRuntimeParameter> runtime_params = _runtime_params[param_type][1];
				foreach (JAvatarRuntimeParameter param in runtime_params)
				{
					_passive_params[param_index] += param._value;
				}

				if (!event_call)
				{
					var dependency_params = _dependency_params[1];
					foreach (var dependency in dependency_params)
					{
						if (dependency.Item1 != null)
						{
							dependency.Item1.UpdatePassiveParam(dependency.Item2._param_type, true);
						}
					}
				}

				float ratio = 0;
				foreach (JAvatarRuntimeParameter param in runtime_params)
				{
					ratio += param.CalcRatio();
				}
				_passive_params[param_index] += ratio;
			}
			return UpdateActiveParam(param_type);
		}
		/// <summary>
		/// Same steps again for the last layer, using list index 2 and dependency slot 2, then
		/// hands the result to UpdateChangeParam.
		/// </summary>
		private float UpdateActiveParam(eAvatarStatParamType param_type, bool event_call = false)
		{
			int param_index = (int)param_type;

			_active_params[param_index] = _passive_params[param_index];
			if (_runtime_params.ContainsKey(param_type))
			{
				List<JAvatarRuntimeParameter> runtime_params = _runtime_params[param_type][2];
				foreach (JAvatarRuntimeParameter param in runtime_params)
				{
					_active_params[param_index] += param._value;
				}
				if (!event_call)
				{
					var dependency_params = _dependency_params[2];
					foreach (var dependency in dependency_params)
					{
						if (dependency.Item1 != null)
						{
							dependency.Item1.UpdateActiveParam(dependency.Item2._param_type, true);
						}
					}
				}

				float ratio = 0;
				foreach (JAvatarRuntimeParameter param in runtime_params)
				{
					ratio += param.CalcRatio();
				}
				_active_params[param_index] += ratio;
			}
			return UpdateChangeParam(param_type);
		}
		/// <summary>
		/// Combines active and change into the result, lets UpdateLimit replace the value, raises
		/// the event with the result and its difference from the previous result, and returns that
		/// difference. With caller_is_param (from the layer chain), the result is limited first and
		/// the change is then rebuilt from it. Otherwise (from SetParam and AddParam), the limited
		/// value rewrites the change and the result follows.
		/// </summary>
		protected virtual float UpdateChangeParam(eAvatarStatParamType param_type, bool caller_is_param = true)
		{
			int param_index = (int)param_type;
			float oldValue = _result_params[param_index];

			if (caller_is_param)
			{
				_result_params[param_index] = _active_params[param_index] + _change_params[param_index];
				float limit_value;
				if (UpdateLimit(param_type, _result_params[param_index], out limit_value))
				{
					_result_params[param_index] = limit_value;
				}
				// Keeps the invariant change = result - active after any limiting. For example,
				// active 8, change 3, limit 10 gives result 10 and change 2.
				_change_params[param_index] = _result_params[param_index] - _active_params[param_index];
			}
			else
			{
				float limit_value;
				if (UpdateLimit(param_type, _active_params[param_index] + _change_params[param_index], out limit_value))
				{
					_change_params[param_index] = limit_value - _active_params[param_index];
				}
				_result_params[param_index] = _active_params[param_index] + _change_params[param_index];
			}

			// The difference is taken against the result before this call, so a recompute that
			// changes nothing still raises the event with 0.
			float diffValue = _result_params[param_index] - oldValue;
			{
				string function_name = "OnChangeValue_" + Enum.GetName(typeof(eAvatarStatParamType), param_type);
				JEventHandler.ExecuteEvent(GamePawn, function_name, _result_params[param_index], diffValue);
			}

			return diffValue;
		}

		public bool UpdateLimit(eAvatarStatParamType param_type, float limit_value, out float result_value)
		{
			result_value = 0;
			return false;
		}

		public int Level
		{
			get
			{
				return this.NetData.Level;
			}
		}
		public virtual eLoadingState LoadingState { get { return BaseState._loadingState; } set { BaseState._loadingState = value; } }
		/// <summary>
		/// Setter truncates toward zero and never stores a negative; for example, 12.7 becomes 12
		/// and -3 becomes 0.
		/// </summary>
		public virtual float HP
		{
			get
			{
				return this.NetData.HP;
			}
			set
			{
				this.NetData.HP = (Mathf.Max(0, (int)value));
			}
		}

		/// <summary>
		/// MaxHP, MP and MaxMP setters truncate to int but do not clamp.
		/// </summary>
		public virtual float MaxHP
		{
			get
			{
				return this.NetData.BaseStat.HP;
			}
			set
			{
				this.NetData.BaseStat.HP = ((int)value);
			}
		}

		public virtual float MP
		{
			get
			{
				return this.NetData.MP;
			}
			set
			{
				this.NetData.MP = ((int)value);
			}
		}

		public virtual float MaxMP
		{
			get
			{
				return this.NetData.BaseStat.MP;
			}
			set
			{
				this.NetData.BaseStat.MP = ((int)value);
			}
		}

		/// <summary>
		/// Alive is judged only from HP, independent of DeadState.m_bDead.
		/// </summary>
		public override bool IsLive
		{
			get
			{
				return (this.HP > 0.0f);
			}
		}
		/// <summary>
		/// Current speed, defaulting to 1, is kept apart from MaxMoveSpeed, which is the MOV_SPD
		/// result.
		/// </summary>
		public virtual float MoveSpeed { get { return (_current_speed); } set { _current_speed = value; } }
		public float RotSpeed { get; set; } = 30f;

		public bool IsJumpable { get { return ActionScript.Locomotion.Jumpable; } }
		public bool IsJumping { get { return FlyState.m_bJump; } }
		public bool IsWallRideable { get { return ActionScript.Locomotion.WallRideable; } }
		public bool IsPitchRotateable { get { return ActionScript.Locomotion.PitchRotateAble; } }
		public eAvatarActionState ActionStatus { get { return this.BaseState.ActionStatus; } set { this.BaseState.ActionStatus = value; } }
		public eAvatarBodyState ActionSituation { get { return this.BaseState.ActionSituation; } set { this.BaseState.ActionSituation = value; } }
		public eAvatarDamageState DamageState { get { return this.DamageStatus.m_DamageState; } set { this.DamageStatus.m_DamageState = value; } }
		public bool IsDead { get { return DeadState.m_bDead; } }


		/// <summary>
		/// Overwrites every flag bit at once, including the ones SetStartActionOk and
		/// IsObserverMode read.
		/// </summary>
		public void SetCharacterFlag(int dwFlag)
		{
			BaseState.m_dwFlag = dwFlag;
		}

		/// <summary>
		/// Sets or clears only the bit with mask value 2 and leaves the other flags unchanged.
		/// </summary>
		public void SetStartActionOk(bool bOk)
		{
			if (bOk)
			{
				JBitMask.SetMask(ref BaseState.m_dwFlag, 2);
			}
			else
			{
				JBitMask.UnsetMask(ref BaseState.m_dwFlag, 2);
			}
		}

		public bool IsStartActionOk()
		{
			return JBitMask.IsMaskSet((long)BaseState.m_dwFlag, 2L);
		}

		/// <summary>
		/// Reads the bit with mask value 64, which only SetCharacterFlag in this class can set.
		/// </summary>
		public bool IsObserverMode()
		{
			return JBitMask.IsMaskSet((long)BaseState.m_dwFlag, 64L);
		}

		public bool IsExit()
		{
			return DeadState.m_bExit;
		}

		/// <summary>
		/// Setting or clearing exit always restarts the exit timer at 0.
		/// </summary>
		public void SetExit(bool bExit)
		{
			DeadState.m_bExit = bExit;
			DeadState.m_fExitTime = 0;
		}

		public void SetExitTime(float fTime) { DeadState.m_fExitTime = fTime; }
		public float GetExitTime() { return DeadState.m_fExitTime; }
		public int GetObjectEventID() { return this.NetData.ObjectEventID; }
		public void SetObjectEventID(int dwObjectEventID) { this.NetData.ObjectEventID = dwObjectEventID; }
		public bool IsShowEventHp() { return this.ActionScript.RenderOption.ShowEventHp; }

		public JDataInfo_Avatar ExChangeCharacterType { get { return this.DataInfo_Avatar; } set { this.DataInfo_Avatar = value; } }
		public int GetFuryValue() { return BaseState.m_iFuryValue; }
		public void SetFuryValue(int iFuryValue) { BaseState.m_iFuryValue = iFuryValue; }

		/// <summary>
		/// Caps fury at 1000 after adding; only the upper bound is enforced, so negative additions
		/// can take it below 0.
		/// </summary>
		public void AddFuryValue(int iAddFuryValue)
		{
			BaseState.m_iFuryValue += iAddFuryValue;

			if (BaseState.m_iFuryValue > 1000)
				BaseState.m_iFuryValue = 1000;
		}

		/// <summary>
		/// Status effects are undone before the base component is disabled, so their removal still
		/// runs while the component is active.
		/// </summary>
		public override void OnDisable()
		{
			RemoveAllAbnormalStates();
			base.OnDisable();
		}


		/// <summary>
		/// Serializable groups of per-avatar state that the properties above read and write.
		/// </summary>
		[Serializable]
		public class NBaseState
		{
			public int m_dwFlag;
			public eLoadingState _loadingState;
			public eAvatarActionState ActionStatus;
			public eAvatarBodyState ActionSituation;
			public int m_iFuryValue = 0;
		}

		public NBaseState BaseState = new NBaseState();


		[Serializable]
		public class NDamageStatus
		{
			public eAvatarDamageState m_DamageState;
			public eAvatarDamageState m_PreIcedDamaegeState;

			public bool IsSlamming;
			public float m_fSlamSpeed;
			public float m_fSlamFloatHeight;
			public float m_fSlamFloatTime;
			public float m_fGroundBoundDelay;

			public bool m_bSpining;

			public eAvatarKnockDownTargetType m_KnockDownOtherType;
			public byte m_ucDownDamageCount;
			public int m_nDownTime;

			public float m_fIceTotalTime;
			public float m_fIceRemainTime;

			public float m_fStunRemainTime;
			public float m_fRigidRemainTime;
		}

		public NDamageStatus DamageStatus = new NDamageStatus();

		[Serializable]
		public class NDeadState
		{
			public bool m_bDead;
			public bool m_bExit;
			public float m_fExitTime;
			public bool m_bSetDeadAction;
			public bool m_bFindDeadAction;
			public bool m_bDeadFadingAction;
		}

		public NDeadState DeadState = new NDeadState();

		[Serializable]
		public class NFlyState
		{
			public float m_fFlyFirstHeight;
			public float m_fFlyFinalHeight;
			/// <summary>
			/// -0.1 marks float timing as not started; SetFlyValues sets the current time to 0 to
			/// begin.
			/// </summary>
			public float m_fFlyFloatTime = -0.1f;
			public float m_fFlyNowTime = -0.1f;

			public byte m_ucFlyInDamageCount;
			public bool m_bFlyWallBounded;

			public bool FloatingMove;
			public Vector3 FloatingPosition;
			public Vector3 FloatingPosition2;

			public bool m_bJump;
			public Vector3 JumpDirection;
		}

		public NFlyState FlyState = new NFlyState();

		protected List<JAvatarAbnormalState> _abnormalStateList = new List<JAvatarAbnormalState>();
		public List<JAvatarAbnormalState> AbnormalStateList { get { return _abnormalStateList; } }





		/// <summary>
		/// Clamps the rise height to at least 0.1 and the float time to at least 0.05, then records
		/// start and peak heights. For example, start 2 with height 0.03 gives a peak of 2.1.
		/// </summary>
		public void SetFlyValues(float fFlyStartHeight, float fMaxFloatHeight, float fFloatTime)
		{
			if (fMaxFloatHeight < 0.1f)
			{
				fMaxFloatHeight = 0.1f;
			}

			if (fFloatTime < 0.05f)
			{
				fFloatTime = 0.05f;
			}

			FlyState.m_fFlyFirstHeight = fFlyStartHeight;
			FlyState.m_fFlyFinalHeight = fFlyStartHeight + fMaxFloatHeight;
			FlyState.m_fFlyFloatTime = fFloatTime;
			FlyState.m_fFlyNowTime = 0.0f;
		}

		/// <summary>
		/// The prior damage state is saved only when not already iced, so icing twice still
		/// restores the pre-ice state. Re-icing resets both total and remaining time to the new
		/// duration.
		/// </summary>
		public void SetIceState(float fIceTime)
		{
			if (DamageState != eAvatarDamageState.ICED)
			{
				DamageStatus.m_PreIcedDamaegeState = DamageState;
			}

			DamageState = eAvatarDamageState.ICED;

			DamageStatus.m_fIceTotalTime = fIceTime;
			DamageStatus.m_fIceRemainTime = fIceTime;
			AvatarRenderer.SetAnimationFreeze(true);
			AvatarRenderer.SetIceRate(1.0f);
		}

		/// <summary>
		/// Restores whatever SetIceState saved, even if another state was set while frozen.
		/// </summary>
		public void MeltIceState()
		{
			DamageState = DamageStatus.m_PreIcedDamaegeState;
			AvatarRenderer.SetAnimationFreeze(false);
			AvatarRenderer.SetIceRate(0.0f);
		}

		public void SetStun()
		{
			DamageStatus.m_DamageState = eAvatarDamageState.STUN;
		}

		/// <summary>
		/// Applies an abnormal state from this avatar onto `target`. The state is added to the
		/// target's list, with this avatar's guid, position and rotation as the source. An
		/// applyRate of 0 skips the roll. Otherwise the state is refused when the rate is at or
		/// below the roll; for example, rate 30 with roll 45 refuses and roll 10 applies.
		/// </summary>
		public async Task<JAvatarAbnormalState> AddAbnormalState(JAvatar target, int abnormalKey, float duration, float applyRate)
		{
			if (applyRate != 0f && applyRate <= JUtil.RandomRange(0, 99))
			{
				return null;
			}

			JAvatarStatus status = target.AvatarStatus;
			// An unknown key or a resistance on the target returns null before anything is
			// created.
			JDataInfo_Abnormal dataInfoAbnormal = JGameDataInfoManager.FindAbnormal(abnormalKey);
			if (dataInfoAbnormal == null || !status.CanAddAttackAbnormalState(dataInfoAbnormal.AbnormalType))
			{
				return null;
			}

			var abnormalState = await status.AddAbnormalState((eAbnormalStateType)dataInfoAbnormal.AbnormalTypeKey, dataInfoAbnormal.Group, dataInfoAbnormal.Level, dataInfoAbnormal.MaxStackCount, duration);
			if (abnormalState != null)
			{
				abnormalState.DataInfoAbnormal = dataInfoAbnormal;
				abnormalState.TargetAvatar = target;
				abnormalState.AttackerID = AvatarGuid;
				abnormalState.DotItv = dataInfoAbnormal.CustomParam3;

				abnormalState.Position = Position;
				abnormalState.Rotation = RotationY;

				abnormalState.DataInfoSkill = null;

				// The effect is applied only when the stack count is at most 1; further stacks
				// refresh duration and level without calling Apply again.
				if (abnormalState.CurrentStack <= 1)
				{
					abnormalState.Apply(true);
				}
			}

			return abnormalState;
		}

		/// <summary>
		/// Finds an existing state of the same type data and group, or creates a new one, and then
		/// resets its duration, level, group, icon and spawned effects. A lower level than the
		/// existing one is refused with null; an equal or higher level adds a stack.
		/// </summary>
		public async Task<JAvatarAbnormalState> AddAbnormalState(eAbnormalStateType abnormalStateType, int groupID, int level, int maxStackCount, float duration)
		{
			JDataInfo_AbnormalType dataInfoAbnormalType = JGameDataInfoManager.FindAbnormalType(abnormalStateType);
			if (dataInfoAbnormalType == null)
			{
				return null;
			}

			JAvatarAbnormalState abnormalState = FindAbnormalState(dataInfoAbnormalType, groupID);
			if (abnormalState == null)
			{
				abnormalState = new JAvatarAbnormalState();
				// With maxStackCount 0 or less the new state is returned and filled in, but it is
				// never put in the list, so updates and removals here never see it.
				if (0 < maxStackCount)
				{
					_abnormalStateList.Add(abnormalState);
				}
			}
			else
			{
				if (level < abnormalState.Level)
				{
					return null;
				}
				// Stack count is kept within 1 and maxStackCount. For example, stack 3 with max 3
				// stays 3, and max 0 forces 1.
				abnormalState.CurrentStack = Mathf.Max(1, Mathf.Min(maxStackCount, abnormalState.CurrentStack + 1));
			}

			if (abnormalState != null)
			{
				abnormalState.DataInfoAbnormalType = dataInfoAbnormalType;
				abnormalState.RemainTime = abnormalState.Duration = duration;
				abnormalState.Level = level;
				abnormalState.GroupID = groupID;
				abnormalState.Icon = await JGuiHelper.LoadIconAsync(dataInfoAbnormalType.Icon);

				var dataInfoAbnormalEffectList = dataInfoAbnormalType.Effects;
				// Effects are spawned one after another with each awaited; EffectIDs already held
				// count toward the cap of 10, so a restacked state adds effects only until it
				// reaches 10.
				foreach (var dataInfoEffect in dataInfoAbnormalEffectList)
				{
					if (abnormalState.EffectIDs.Count >= 10)
					{
						break;
					}

					var eff_info = new JEffectCreateOption();
					eff_info.EffectName = dataInfoEffect.EffectFile;
					eff_info.ParentTM = transform;
					eff_info.Position = dataInfoEffect.Position;
					eff_info.Rotation = dataInfoEffect.Rotation.ToQuaternion();
					eff_info.Scale = dataInfoEffect.Scale;

					eff_info.OwnerPawn = Avatar;
					eff_info.BoneName = dataInfoEffect.BoneName;
					eff_info.eAddType = EFF_ADD_TYPE.EFF_ADD_ONCE;
					var fieldEffect = await JFieldEffectManager.Instance.SpawnAsync(eff_info);
					abnormalState.EffectIDs.Add(fieldEffect.Guid);
				}
			}

			return abnormalState;
		}


		/// <summary>
		/// Adds each fixed option of the item as a status effect on this avatar, skipping options
		/// this avatar resists. Apply(true) is called on every state returned, including restacks.
		/// </summary>
		public async Task AddItemAbnoraml(JDataInfo_Item dataItem, long attackerID, Vector3 position)
		{
			var dataInfoItemOptionList = dataItem.FixedOptionList;
			foreach (var dataInfoItemOption in dataInfoItemOptionList)
			{
				if (CanAddAttackAbnormalState(dataInfoItemOption.AbnormalType))
				{
					var abnormalState = await AddAbnormalState((eAbnormalStateType)dataInfoItemOption.AbnormalTypeKey, dataInfoItemOption.Group, dataInfoItemOption.AbnormalLevel, dataInfoItemOption.MaxStackCount, dataInfoItemOption.Duration);
					if (abnormalState != null)
					{
						abnormalState.DataInfoItemOption = dataInfoItemOption;
						abnormalState.TargetAvatar = Avatar;
						abnormalState.DotItv = dataInfoItemOption.DotTerm;
						abnormalState.AttackerID = attackerID;
						abnormalState.Position = position;

						abnormalState.Apply(true);
					}
				}
			}
		}

		/// <summary>
		/// Rolls the skill's hit rate once for all its abnormals, and a HitRate of 100 or more
		/// always passes. Every abnormal then uses the skill's duration, and the damage is passed
		/// into Apply.
		/// </summary>
		public async Task AddSkillAbnormal(JDataInfo_Skill dataSkill, long attackerID, int damage = 0)
		{
			if (dataSkill == null || (dataSkill.HitRate < 100 && dataSkill.HitRate <= JUtil.RandomRange(0, 99)))
			{
				return;
			}

			var dataInfoAbnormalList = dataSkill.Abnormals;
			foreach (var dataInfoAbnormal in dataInfoAbnormalList)
			{
				if (CanAddAttackAbnormalState(dataInfoAbnormal.AbnormalType))
				{
					var abnormalState = await AddAbnormalState((eAbnormalStateType)dataInfoAbnormal.AbnormalTypeKey, dataInfoAbnormal.Group, dataInfoAbnormal.Level, dataInfoAbnormal.MaxStackCount, dataSkill.Duration);
					if (abnormalState != null)
					{
						abnormalState.DataInfoAbnormal = dataInfoAbnormal;
						abnormalState.TargetAvatar = Avatar;
						abnormalState.DotItv = dataInfoAbnormal.CustomParam3;
						abnormalState.AttackerID = attackerID;

						abnormalState.Position = Position;
						abnormalState.Rotation = RotationY;

						abnormalState.DataInfoSkill = dataSkill;
						abnormalState.Apply(true, false, damage);
					}
				}
			}
		}

		/// <summary>
		/// Adds each listed abnormal to this avatar with the same duration, this avatar as its own
		/// attacker and a damage-over-time interval of 0.
		/// </summary>
		public async Task AddTriggerAbnoraml(float duration, List<JDataInfo_Abnormal> lstAbnormal)
		{
			for (int i = 0; i < lstAbnormal.Count; ++i)
			{
				JDataInfo_Abnormal dataInfoAbnormal = lstAbnormal[i];
				if (CanAddAttackAbnormalState(dataInfoAbnormal.AbnormalType))
				{
					var abnormalState = await AddAbnormalState((eAbnormalStateType)dataInfoAbnormal.AbnormalTypeKey, dataInfoAbnormal.Group, dataInfoAbnormal.Level, dataInfoAbnormal.MaxStackCount, duration);
					if (abnormalState != null)
					{
						abnormalState.DataInfoAbnormal = dataInfoAbnormal;
						abnormalState.TargetAvatar = Avatar;
						abnormalState.AttackerID = AvatarGuid;
						abnormalState.DotItv = 0f;
							
						abnormalState.Position = Position;
						abnormalState.Rotation = RotationY;

						abnormalState.DataInfoSkill = null;
						abnormalState.Apply(true);
					}
				}
			}
		}

		/// <summary>
		/// Replays abnormals cached in NetData for one trigger type. The two SELF types always
		/// target this avatar; the two TARGET types need a target from the caller and return when
		/// none is given. Each entry passes CustomParam1 as the abnormal key, CustomParam2 as the
		/// duration and CustomParam3 as the apply rate. These calls are not awaited, and errors are
		/// only wrapped.
		/// </summary>
		public void AddCachedAbnormalState(eAbnormalStateType abnormalStateType, JAvatar target = null)
		{
			List<JNetData_AbnormalState> listAbnState = null;
			switch (abnormalStateType)
			{
				case eAbnormalStateType.ABN_ATTACK_TARGET: listAbnState = NetData.AttackTargetAbnormalStates; break;
				case eAbnormalStateType.ABN_DAMAGE_TARGET: listAbnState = NetData.DamageTargetAbnormalStates; break;
				case eAbnormalStateType.ABN_ATTACK_SELF: listAbnState = NetData.AttackSelfAbnormalStates; target = Avatar; break;
				case eAbnormalStateType.ABN_DAMAGE_SELF: listAbnState = NetData.DamageSelfAbnormalStates; target = Avatar; break;
			}

			if (listAbnState == null || null == target)
			{
				return;
			}

			foreach (var abnState in listAbnState)
			{
				if (abnState.AbnormalStateType == abnormalStateType)
				{
					JDataInfo_Abnormal dataAbnormal = abnState.DataInfoAbnormal;
					JDataInfo_Skill dataSkill = abnState.DataInfoSkill;
					if (dataAbnormal != null && dataSkill != null)
					{
						AddAbnormalState(target, (int)dataAbnormal.CustomParam1, dataAbnormal.CustomParam2, dataAbnormal.CustomParam3).WrapErrors();
					}
				}
			}
		}

		public void RemoveAbnormalState(int abnKey, int groupID)
		{
			RemoveAbnormalState(FindAbnormalState((eAbnormalStateType)abnKey, groupID));
		}

		public void RemoveAbnormalState(eAbnormalStateType abnKey, int groupID)
		{
			RemoveAbnormalState(FindAbnormalState(abnKey, groupID));
		}

		/// <summary>
		/// Undoes the state before dropping it: on a network session through
		/// ApplyProcessClient(0f), otherwise through Apply() with no arguments. A null state, such
		/// as a failed lookup from the overloads above, does nothing.
		/// </summary>
		public void RemoveAbnormalState(JAvatarAbnormalState abnState)
		{
			if (abnState == null)
			{
				return;
			}

			if (JMessageManager.IsNetwork())
			{
				abnState.ApplyProcessClient(0f);
			}
			else
			{
				abnState.Apply();
			}

			_abnormalStateList.Remove(abnState);
		}

		/// <summary>
		/// The index advances only when nothing was removed, because removing shifts the next state
		/// into position i.
		/// </summary>
		public void RemoveBuffAbnormalStates(bool buff)
		{
			for (int i = 0; i < _abnormalStateList.Count;)
			{
				if (_abnormalStateList[i].DataInfoAbnormalType.IsBuff == buff)
				{
					RemoveAbnormalState(_abnormalStateList[i]);
				}
				else
				{
					++i;
				}
			}
		}

		/// <summary>
		/// Undoes each state the same way as RemoveAbnormalState, then clears the list in one step
		/// instead of removing while iterating.
		/// </summary>
		public void RemoveAllAbnormalStates()
		{
			foreach (var abnormalState in _abnormalStateList)
			{
				if (JMessageManager.IsNetwork())
				{
					abnormalState.ApplyProcessClient(0f);
				}
				else
				{
					abnormalState.Apply();
				}
			}

			_abnormalStateList.Clear();
		}

		/// <summary>
		/// Returns the first state matching both type and group, or null when none matches.
		/// </summary>
		public JAvatarAbnormalState FindAbnormalState(eAbnormalStateType abnType, int dwGroup)
		{
			return _abnormalStateList.FirstOrDefault(an => an.AbnormalStateType == abnType && an.GroupID == dwGroup);
		}

		public JAvatarAbnormalState FindAbnormalState(JDataInfo_AbnormalType abnormalType, int dwGroup)
		{
			return _abnormalStateList.FirstOrDefault(an => (an.DataInfoAbnormalType == abnormalType) && an.GroupID == dwGroup);
		}


		/// <summary>
		/// Checks run in a fixed order: resistance to all, to buffs, to debuffs, then to this
		/// type's key. Any key being present blocks, whatever its stored count. Last comes a random
		/// resist rate: 100 or more always blocks, and otherwise a roll below the rate blocks, so
		/// rate 25 blocks rolls 0 through 24.
		/// </summary>
		public bool CanAddAttackAbnormalState(JDataInfo_AbnormalType abnormalType)
		{
			var antiAbnormalStates = NetData.AntiAbnormalStates;

			if (antiAbnormalStates.TryGetValue(eAbnormalStateAntiType.All, out var nCount))
			{
				return false; // 모든 상태 이상에 저항
			}

			if (antiAbnormalStates.TryGetValue(eAbnormalStateAntiType.Buff, out nCount) && abnormalType.IsBuff)
			{
				return false; // 버프에 대한 저항
			}

			if (antiAbnormalStates.TryGetValue(eAbnormalStateAntiType.Debuff, out nCount) && !abnormalType.IsBuff)
			{
				return false; // 디버프에 대한 저항
			}

			if (antiAbnormalStates.TryGetValue((eAbnormalStateAntiType)abnormalType.Key, out nCount))
			{
				return false; // 특정 상태 이상에 대한 저항
			}

			float rate;
			if (NetData.DataInfo.ResistAbnormalTypeKeys.TryGetValue(abnormalType.Key, out rate))
			{
				var _rand = JUtil.RandomRange(0, 99);
				if (rate >= 100 || _rand < rate)
				{
					return false; // 상태이상 확률에 실패
				}
			}

			return true;
		}


		/// <summary>
		/// Ticks only states that report IsUpdate; a state whose Update returns false is removed,
		/// and the index stays put so the shifted-in state is checked next.
		/// </summary>
		public void UpdateAbnormalStates()
		{
			var deltaTime = Time.deltaTime;
			int count = _abnormalStateList.Count;
			for (int i = 0; i < count; )
			{
				if (_abnormalStateList[i].IsUpdate)
				{
					if (!_abnormalStateList[i].Update(deltaTime))
					{
						_abnormalStateList.RemoveAt(i);
						count = _abnormalStateList.Count;
						continue;
					}
				}
				++i;
			}
		}




		/// <summary>
		/// Regeneration runs for non-player avatars, for players without control authority and for
		/// any avatar on a map type where attack actions are not allowed. Every time more than 3
		/// seconds have built up, it adds MPR and HPR once, capped at the maximums. For example, HP
		/// 95, max 100 and HPR 10 give 100.
		/// </summary>
		public void UpdateHPMP()
		{
			if (DeadState.m_bDead)
			{
				return;
			}

			if (!(IsPlayerObjectType && HasControlAuthority) || CurrentField.DataInfoMap.IsMapTypeNotAttackAction())
			{
				// The timer keeps building while already at full HP and MP, and is reset only when
				// the 3 seconds pass.
				this.NetData.UpdateHPMPTime += Time.deltaTime;

				if (this.NetData.UpdateHPMPTime > 3.0f)
				{
					this.NetData.UpdateHPMPTime = 0.0f;

					if (this.NetData.MP < this.NetData.BaseStat.MP)
					{
						if (this.NetData.BaseStat.MPR > 0)
						{
							this.NetData.MP += this.NetData.BaseStat.MPR;

							if (this.NetData.MP > this.NetData.BaseStat.MP)
							{
								this.NetData.MP = this.NetData.BaseStat.MP;
							}
						}
					}

					if (this.NetData.HP < this.NetData.BaseStat.HP)
					{
						if (this.NetData.BaseStat.HPR > 0)
						{
							this.NetData.HP += this.NetData.BaseStat.HPR;

							if (this.NetData.HP > this.NetData.BaseStat.HP)
							{
								this.NetData.HP = this.NetData.BaseStat.HP;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Levels below 1 are ignored. Experience is reset to 0 before stats are recomputed with HP
		/// and MP, and network clients also send the new level and refresh the field UI.
		/// </summary>
		public void LevelUp(int iLevel)
		{
			if (iLevel < 1)
			{
				return;
			}
			this.NetData.Exp = 0;
			this.NetData.Level = iLevel;
			this.AvatarStatus.ComputeCharacterState(true);

			this.AvatarAnimator.SetChangeFrameEventActionName("LEVEL_UP");

			if (JEngineBase.IsNetClient)
			{
				JGameNetClient.UpdateLevel(this.NetData.AvatarID, iLevel).WrapErrors();
				JEventHandler.ExecuteEvent(JGameEvents.OnUpdateFieldUI);
			}
		}

		/// <summary>
		/// Adds experience and raises the level by at most one per call, returning true only when
		/// it does. Leftover experience is dropped because LevelUp zeroes it; for example, 90 of
		/// 100 plus 30 levels up with 0 left. At the class maximum level the experience is held at
		/// MaxExp instead.
		/// </summary>
		public bool IncreateExp(int exp)
		{
			JNetData_Avatar netData = this.NetData;
			netData.Exp += exp;
			if (netData.Exp >= netData.MaxExp)
			{
				if (netData.Level >= netData.DataInfo_AvatarClass.MaxLevel)
				{
					netData.Exp = netData.MaxExp;
				}
				else
				{
					this.LevelUp(netData.Level + 1);
					// Returns before the sync below because LevelUp already sent the update.
					return true;
				}
			}

			if (JEngineBase.IsNetClient)
			{
				JEventHandler.ExecuteEvent(JGameEvents.OnUpdateFieldUI);
				JGameNetClient.UpdateLevel(this.NetData.AvatarID, this.NetData.Level, (int)this.NetData.Exp).WrapErrors();
			}
			return false;
		}


		/// <summary>
		/// Recomputes stats through NetData and then, for a summoned avatar whose parent is found
		/// in the current field, replaces its damage and defense stats. Each comes from the
		/// parent's base value, this avatar's SummonParentRate and the parent's percent stat scaled
		/// by 0.01.
		/// </summary>
		public void ComputeCharacterState(bool bComputeHPMP)
		{
			this.NetData.ComputeCharacterState(bComputeHPMP);

			if (Avatar.m_ParentID != 0 && this.NetData.SummonParentRate > 0f)
			{
				JAvatarActionScriptController acsParent = CurrentField.FindAvatarActionScriptController(Avatar.m_ParentID);
				if (acsParent != null)
				{
					this.NetData.BaseStat.MinDD = JGameStatFormula.ComputeChildDamagePercentValue(acsParent.NetData.BaseStat.MinDD, this.NetData.SummonParentRate, acsParent.NetData.PercentStat.MinDD * 0.01f);
					this.NetData.BaseStat.MaxDD = JGameStatFormula.ComputeChildDamagePercentValue(acsParent.NetData.BaseStat.MaxDD, this.NetData.SummonParentRate, acsParent.NetData.PercentStat.MaxDD * 0.01f);
					// Both hand slots get the same min and max physical damage as the base stat.
					this.NetData.MinDD[1] = this.NetData.MinDD[0] = this.NetData.BaseStat.MinDD;
					this.NetData.MaxDD[1] = this.NetData.MaxDD[0] = this.NetData.BaseStat.MaxDD;

					this.NetData.BaseStat.MinMD = JGameStatFormula.ComputeChildDamagePercentValue(acsParent.NetData.BaseStat.MinMD, this.NetData.SummonParentRate, acsParent.NetData.PercentStat.MinMD * 0.01f);
					this.NetData.BaseStat.MaxMD = JGameStatFormula.ComputeChildDamagePercentValue(acsParent.NetData.BaseStat.MaxMD, this.NetData.SummonParentRate, acsParent.NetData.PercentStat.MaxMD * 0.01f);
					this.NetData.BaseStat.DDV = JGameStatFormula.ComputeChildDamagePercentValue(acsParent.NetData.BaseStat.DDV, this.NetData.SummonParentRate, acsParent.NetData.PercentStat.DDV * 0.01f);
					this.NetData.BaseStat.MDV = JGameStatFormula.ComputeChildDamagePercentValue(acsParent.NetData.BaseStat.MDV, this.NetData.SummonParentRate, acsParent.NetData.PercentStat.MDV * 0.01f);
				}
			}
		}

		public void SetGuardValue(int iGuardValue, int iMaxGuardValue)
		{
			NetData.GuardValue = iGuardValue;
			NetData.Max_GuardValue = iMaxGuardValue;
		}

		/// <summary>
		/// Regenerates guard each frame at 5% of its maximum per second, plus IncRecvGuard percent,
		/// capped at the maximum. For example, max 200 and IncRecvGuard 10 give 30 per second, or
		/// 0.6 at a frame time of 0.02. Dead avatars do not regenerate.
		/// </summary>
		public void UpdateGuardValue()
		{
			if (AvatarStatus.DamageState == eAvatarDamageState.DEAD)
			{
				return;
			}

			if (NetData.GuardValue < NetData.MaxGuardValue)
			{
				float fRecvRate = 0.05f;

				if (NetData.InstanceInfo.IncRecvGuard > 0)
				{
					fRecvRate += NetData.InstanceInfo.IncRecvGuard * 0.01f;
				}
				float fIncAmount = NetData.MaxGuardValue * fRecvRate * Time.deltaTime;

				NetData.GuardValue += fIncAmount;

				if (NetData.GuardValue > NetData.MaxGuardValue)
				{
					NetData.GuardValue = NetData.MaxGuardValue;
				}
			}
		}

		/// <summary>
		/// Recomputes a player's stats and then adds equipment on top: MaxExp comes from the level
		/// table, and each of 14 equip slots adds its damage and defense, an enchant bonus and
		/// socket element values. Ends by flagging the inventory for update.
		/// </summary>
		public void ComputePCCharacterState(bool bComputeHPMP)
		{
			this.NetData.ComputeCharacterState(bComputeHPMP);

			this.NetData.MaxExp = JGameDataInfoManager.LevelUpExps[this.NetData.Level];

			for (int i = 0; i < 14; ++i)
			{
				var netItem = this.NetItemInventory.EquipItems[i];
				var dataInfo = netItem?.DataInfo;

				// Left-hand weapons add to slot 1 of MinDD and MaxDD, right-hand weapons to slot
				// 0, and any other item adds to both.
				if (netItem != null)
				{
					if (dataInfo.IsLeftHandWeapon)
					{
						NetData.MinDD[1] += (dataInfo.MinDD);
						NetData.MaxDD[1] += (dataInfo.MaxDD);
					}
					else if (dataInfo.IsRightHandWeapon)
					{
						NetData.MinDD[0] += (dataInfo.MinDD);
						NetData.MaxDD[0] += (dataInfo.MaxDD);
					}
					else
					{
						NetData.MinDD[1] += (dataInfo.MinDD);
						NetData.MaxDD[1] += (dataInfo.MaxDD);
						NetData.MinDD[0] += (dataInfo.MinDD);
						NetData.MaxDD[0] += (dataInfo.MaxDD);
					}
					NetData.BaseStat.MinDD += dataInfo.MinDD;
					NetData.BaseStat.MaxDD += dataInfo.MaxDD;

					NetData.BaseStat.MinMD += dataInfo.MinMD;
					NetData.BaseStat.MaxMD += dataInfo.MaxMD;

					NetData.BaseStat.DDV += dataInfo.DDV;
					NetData.BaseStat.MDV += dataInfo.MDV;

					// Enchant bonuses use the enchant table's DamageRate scaled by 0.01 and are
					// added per hand the same way as the base values.
					if (netItem.EnchantLevel > 0)
					{
						var enfc_info = GameInstance.GetEnfcBaseInfo(netItem);
						var _rate = enfc_info.DamageRate * 0.01f;

						if (dataInfo.IsLeftHandWeapon)
						{
							NetData.MinDD[1] += dataInfo.MinDD * (int)_rate;
							NetData.MaxDD[1] += dataInfo.MaxDD * (int)_rate;
						}
						else if (dataInfo.IsRightHandWeapon)
						{
							NetData.MinDD[0] += dataInfo.MinDD * (int)_rate;
							NetData.MaxDD[0] += dataInfo.MaxDD * (int)_rate;
						}
						else
						{
							NetData.MinDD[1] += dataInfo.MinDD * (int)_rate;
							NetData.MaxDD[1] += dataInfo.MaxDD * (int)_rate;
							NetData.MinDD[0] += dataInfo.MinDD * (int)_rate;
							NetData.MaxDD[0] += dataInfo.MaxDD * (int)_rate;
						}

						NetData.BaseStat.MinMD += dataInfo.MinMD * (int)_rate;
						NetData.BaseStat.MaxMD += dataInfo.MaxMD * (int)_rate;

						NetData.BaseStat.DDV += dataInfo.DDV * (int)_rate;
						NetData.BaseStat.MDV += dataInfo.MDV * (int)_rate;
					}


					// Only sockets holding a nonzero value count. The low byte of the value picks
					// the element; weapons add element damage and other items add element defense.
					for (int _s = 0, socket_num = dataInfo.SocketNum; _s < socket_num; _s++)
					{
						if (netItem.StoneSockets[_s] != 0)
						{
							var _item_attr_base_info = GameInstance.GetItemAttrBaseInfo(_s, netItem);
							eItemEnchantAttrType _enchant_attr_type = (eItemEnchantAttrType)(netItem.StoneSockets[_s] & 0xFF);

							if (dataInfo.IsWeapon)
							{
								switch (_enchant_attr_type)
								{
									case eItemEnchantAttrType.Fire: NetData.BaseStat.FDD += (_item_attr_base_info.AddDamage); break;
									case eItemEnchantAttrType.Water: NetData.BaseStat.WDD += (_item_attr_base_info.AddDamage); break;
									case eItemEnchantAttrType.Earth: NetData.BaseStat.EDD += (_item_attr_base_info.AddDamage); break;
									case eItemEnchantAttrType.Sky: NetData.BaseStat.SDD += (_item_attr_base_info.AddDamage); break;
								}
							}
							else
							{
								switch (_enchant_attr_type)
								{
									case eItemEnchantAttrType.Fire: NetData.BaseStat.FDV += (_item_attr_base_info.AddDefense); break;
									case eItemEnchantAttrType.Water: NetData.BaseStat.WDV += (_item_attr_base_info.AddDefense); break;
									case eItemEnchantAttrType.Earth: NetData.BaseStat.EDV += (_item_attr_base_info.AddDefense); break;
									case eItemEnchantAttrType.Sky: NetData.BaseStat.SDV += (_item_attr_base_info.AddDefense); break;
								}
							}
						}
					}
				}
			}



			// Called once after all slots are summed, not per item.
			GameInstance.SetInvenItemUpdate();
		}
	}
}

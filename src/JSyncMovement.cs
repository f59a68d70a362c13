/*
 * Smooths a transform toward positions and rotations received as sync targets. Assigning
 * _sync_position records the currently shown _position as the start point and stamps the time.
 * Each Update then moves _position toward the target, either by lerping over _sync_duration or by
 * stepping at _move_speed through MoveTowards. It optionally eases _rotation and writes both
 * values to the target transform. The first Update, or one called with reset, snaps straight to
 * the sync values.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Zensator
{
	public class JSyncMovement
	{
		public enum eInterpolationType
		{
			Time,
			Speed,
			/// <summary>
			/// With None, Update leaves _position where the initial snap put it.
			/// </summary>
			None,
		}

		public enum eRotationType
		{
			None,
			PositionBase,
			Angle,
		}

		public Vector3 _sync_prev_position;  // 뱡향 산출을 위해서
		private long _sync_time { get; set; }
		private Vector3 _sync_position_private; 
		public Vector3 _sync_position
		{ 
			set
			{
				// Starting from the shown position rather than the old target keeps a new sync
				// from making the object jump.
				_sync_prev_position = _position;	// postion = 현재의 위치를 프리뷰로

				_sync_position_private = value;
				_sync_time = JTimer.GetCurrentTick();
			}

			get	{ return _sync_position_private; }
		}
		private Vector3 _last_rot_check_position;	// 방향 전환시에만 체크 하기 위해서

		bool	_init_value = false;
		
		public eInterpolationType _interp_type;

		public float _move_speed = 0.0f;
		public float _sync_duration = 0.2f; // 시간 선형 보간시 이동하는 시간 값
		Transform _targetTM = null;
		
		public Vector3 _position;
		
		eRotationType _rotation_type = eRotationType.None;
		public float _sync_angle;
		public Quaternion _sync_rotation;
		public Quaternion _rotation;
		
		

		public JSyncMovement(Transform targetTM, eInterpolationType interp_type = eInterpolationType.Time, eRotationType rot_type = eRotationType.None)
		{
			_targetTM = targetTM;
			_interp_type = interp_type;
			_rotation_type = rot_type;
		}


		public void Update(bool fixed_deltaTime = false,bool reset=false)
		{
			float interval_time = fixed_deltaTime == true ? Time.fixedDeltaTime : Time.deltaTime;
			if (reset == true || _init_value == false)
			{
				_position = _sync_prev_position = _last_rot_check_position = _sync_position;
				_rotation = _sync_rotation;
				_init_value = true;

				if(_rotation_type == eRotationType.Angle)
				{
					_rotation = Quaternion.AngleAxis(_sync_angle , Vector3.up);
				}
			}
			else
			{
				if (_interp_type == eInterpolationType.Speed)
				{
					// 너무 많이 틀어진 경우 한방에 이동 
					if (Vector3.Distance(_sync_position, _sync_prev_position) > 3.0f)
					{
						// A gap of more than 3 units is jumped instantly instead of crawled.
						_position = _sync_prev_position = _sync_position;
					}

					// 최종위치로 이동
					MoveTowards(_sync_position, _move_speed * interval_time);
				}
				else if (_interp_type == eInterpolationType.Time)
				{
					// 동기화 시켜야할 시간을 현재 시간에서 뺀다 그리고 약간의 시간 오차는 무시한다. 
					float t = JTimer.GetElaspedTime(_sync_time) / (float)_sync_duration;
					// With elapsed time half of _sync_duration, t is 0.5 and the object sits
					// midway; past 1 it snaps to the target and makes it the new start.
					if(t > 1.0f)
					{
						_position = _sync_prev_position = _sync_position;
						t = 1.0f;
					}
					else
					{
						_position = Vector3.Lerp(_sync_prev_position, _sync_position, t);
					}
				}

				//=============================================================
				// 방향을 계산 하지 않는다면 스킵 필요 없다.
				if(_rotation_type == eRotationType.PositionBase)
				{
					Vector3 dir = _sync_position - _last_rot_check_position;
					// Only a target more than 5 units from the last checked point re-aims the
					// heading, so small corrections don't turn the object.
					if(dir.magnitude > 5.0f)    // 캐릭터가 진짜 이동한것
					{
						_sync_rotation = Quaternion.LookRotation(dir , Vector3.up);
						_last_rot_check_position = _sync_position;			
					}
					// At 60 fps the factor is about 0.17, closing roughly a sixth of the remaining
					// angle each frame; the Angle mode uses twice that rate.
					_rotation = Quaternion.Slerp(_rotation , _sync_rotation , interval_time * 10.0f);
					
				}else if(_rotation_type == eRotationType.Angle)
				{
					Quaternion q = Quaternion.AngleAxis(_sync_angle ,Vector3.up);
					_rotation = Quaternion.Slerp(_rotation , q , interval_time * 20.0f);
					
				}

			}
			
			//============================================
			// 움직임 적용
			if(_targetTM != null)
			{
				_targetTM.position = _position;
				if(_rotation_type != eRotationType.None)
				{
					_targetTM.rotation = _rotation;
				}
			}

		}
		
		public bool IsArriveDestination(Vector3 finalDest, Vector3 nextPos, float checkDist = 0.1f)
		{
			//  - 최종 도착지까지의 남은 거리를 계산
			Vector3 remainDist = finalDest - _position;

			//  - 남은 거리 길이가 0에 가까우면 도착.
			if (remainDist.magnitude < checkDist)
			{
				return true;
			}

			//  - 남은 거리 vs. 이번에 이동할 거리(마지막 프레임 처럼 짧을 수도 있음)
			Vector3 nowDist = finalDest - nextPos;
			// Example: moving from 0 toward 1 with a step landing at 1.5, the two vectors point
			// opposite ways (180 degrees), so an overshooting step counts as arrival.
			if (Vector3.Angle(remainDist, nowDist) > 90.0f)
			{
				return true;
			}

			return false;
		}

		public virtual bool MoveTowards(Vector3 target, float movement, float checkDist = 0.1f,bool lookAt = false)
		{
			Vector3 dir = target - _position;
			dir.Normalize();
			Vector3 next_pos = _position + (dir * movement);

			if (IsArriveDestination(target, next_pos, checkDist))
			{
				// 도착 했네염~
				_position = target;
				return true;
			}

			if(lookAt == true)
			{
				_rotation = Quaternion.LookRotation(dir);
			}
			
			_position = next_pos;
			return false;
		}
		
	}
}

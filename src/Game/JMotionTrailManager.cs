/*
 * Pools motion trails and updates every active one each frame. A request takes the first inactive
 * trail, or instantiates the prefab from Resources. It fills any colour or rim value left null
 * with defaults read from _mat in Awake, starts the trail in count or delay mode and moves it to
 * the active list. Trails hand themselves back through EndMotionTrail when finished and leave both
 * lists through RemoveMotionTrail when destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zensator.Game
{
	public class JMotionTrailManager : JObject
	{
		protected static JMotionTrailManager _inst_impl;
        public static bool make_inst = false;
        public static JMotionTrailManager Instance
		{
			get
			{
				// This is set in Awake, so it is null until this component has awoken, and the
				// last manager to awake replaces it.
				return _inst_impl;
			}
		}

		protected List<JMotionTrail> _active_trails = new List<JMotionTrail>();
		protected List<JMotionTrail> _inactive_trails = new List<JMotionTrail>();

		public Material _mat;
		private Color _color1;
		private Color _color2;
		private float _rim_mul;
		private float _rim_pow;
        public override void Awake()
		{
			base.Awake();
			_inst_impl = this;
			// Defaults for requests that leave a value null, so every trail passes all four values
			// on to its ghosts.
			_color1 = _mat.GetColor("_Color");
			_color2 = _mat.GetColor("_Color2");
			_rim_mul = _mat.GetFloat("_RimLightMul");
			_rim_pow = _mat.GetFloat("_RimLightPow");
		}
		override public void OnDestroy()
		{
			base.OnDestroy();
		}
		public void Update()
		{
			float delta = Time.deltaTime;
			// Loops over a copy because UpdateTrail may call EndMotionTrail, which removes entries
			// from _active_trails.
			foreach (JMotionTrail trail in _active_trails.ToArray())
			{
				trail.UpdateTrail(delta);
			}
		}

		/// <summary>
		/// 잔상 효과 생성, 생성 완료 후 JMotionTrail 객체를 반환
		/// </summary>
		/// <param name="target_object">타겟 스킨메쉬를 가진 오브젝트</param>
		/// <param name="ghost_time">잔상 실제 생성 시간</param>
		/// <param name="ghost_count">잔상 생성 숫자</param>
		/// <param name="trail_uselife">잔상 효과 유지 시간</param>
		public JMotionTrail RequestMotionTrailCount(GameObject target_object, int ghost_count, float ghost_time, float trail_uselife = 0.0f, Color? color1 = null, Color? color2 = null, float? rim_mul = null, float? rim_pow = null)
		{
			JMotionTrail select_trail = MotionTrailSetting(ref color1, ref color2, ref rim_mul, ref rim_pow);
			if (select_trail == null)
				return null;

			// The argument order differs: this request takes ghost_count before ghost_time, while
			// StartTrailCount takes ghost_time first.
			select_trail.StartTrailCount(target_object, ghost_time, ghost_count, trail_uselife, color1, color2, rim_mul, rim_pow);

			_active_trails.Add(select_trail);
			_inactive_trails.Remove(select_trail);

			return select_trail;
		}
		/// <summary>
		/// 잔상 효과 생성, 생성 완료 후 JMotionTrail 객체를 반환
		/// </summary>
		/// <param name="target_object">타겟 스킨메쉬를 가진 오브젝트</param>
		/// <param name="ghost_delay">잔상 실제 생성 딜레이</param>
		/// <param name="ghost_time">잔상 실제 생성 시간</param>
		/// <param name="trail_uselife">잔상 효과 유지 시간</param>
		public JMotionTrail RequestMotionTrailDelay(GameObject target_object, float ghost_delay, float ghost_time, float trail_uselife = 0.0f, Color? color1 = null, Color? color2 = null, float? rim_mul = null, float? rim_pow = null)
		{
			JMotionTrail select_trail = MotionTrailSetting(ref color1, ref color2, ref rim_mul, ref rim_pow);
			if (select_trail == null)
				return null;

			// Here the request takes ghost_delay first, while StartTrailDelay takes ghost_time
			// first; a trail_uselife of 0 means no time limit in this mode.
			select_trail.StartTrailDelay(target_object, ghost_time, ghost_delay, trail_uselife, color1, color2, rim_mul, rim_pow);

			_active_trails.Add(select_trail);
			_inactive_trails.Remove(select_trail);

			return select_trail;
		}
		private JMotionTrail MotionTrailSetting(ref Color? color1, ref Color? color2, ref float? rim_mul, ref float? rim_pow)
		{
			JMotionTrail select_trail;
			if (_inactive_trails.Count != 0)
			{
				select_trail = _inactive_trails[0];
			}
			else
			{
				GameObject prefab = Resources.Load("SharedData/Effect/00_Common/MotionTrail") as GameObject;

				// 프리팹이 없을 경우
				if (prefab == null)
					return null;

				// 생성
				GameObject trail_object = GameObject.Instantiate(prefab);

				// 생성시 오류
				if (trail_object == null)
					return null;

				// A newly instantiated trail is in neither list until the caller adds it to the
				// active list.
				select_trail = trail_object.GetComponent<JMotionTrail>();
			}

			// Null values are replaced through ref, so the caller passes concrete values on to the
			// trail.
			if (color1 == null)
			{
				color1 = _color1;
			}
			if (color2 == null)
			{
				color2 = _color2;
			}
			if (rim_mul == null)
			{
				rim_mul = _rim_mul;
			}
			if (rim_pow == null)
			{
				rim_pow = _rim_pow;
			}

			return select_trail;
		}
		public void EndMotionTrail(JMotionTrail trail)
		{
			_inactive_trails.Add(trail);
			_active_trails.Remove(trail);
		}
		public void RemoveMotionTrail(JMotionTrail trail)
		{
			_inactive_trails.Remove(trail);
			_active_trails.Remove(trail);
		}
	}
}

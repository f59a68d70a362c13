/*
 * Gives an entity movement helpers that step toward a point or turn toward a target, plus a static
 * snapshot store that records transforms' position, rotation and scale and later restores them.
 * The store is one dictionary keyed by Transform and shared by all instances; the first snapshot
 * for a transform is the one Reset restores.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator
{
	public class JEntityTransform : JEntityComponent
	{
		public class NCache
		{
			public bool Local;
			public Vector3 Position;
			public Quaternion Rotation;
			public Vector3 Scale;
		}

		public static Dictionary<Transform, NCache> Caches = new Dictionary<Transform, NCache>();

		/// <summary>
		/// Also reports arrival when the step overshoots. For cur (0,0,0), dest (1,0,0), next
		/// (1.5,0,0), the vectors (1,0,0) and (-0.5,0,0) differ by 180 degrees, which is over 90,
		/// so the result is true.
		/// </summary>
		public static bool IsArriveDestination(Vector3 cur_pos, Vector3 dest_pos, Vector3 nextPos, float checkDist = 0.1f)
		{
			Vector3 normal = dest_pos - cur_pos;
			if (normal.magnitude < checkDist)
			{
				return true;
			}

			var v = dest_pos - nextPos;
			if (Vector3.Angle(normal, v) > 90)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Works in local space with movement as the distance per call. From (0,0,0) toward (0,0,2)
		/// with movement 0.5, next is (0,0,0.5) and false is returned. If target equals the
		/// position, dir stays zero and the distance check reports arrival.
		/// </summary>
		public virtual bool MoveTowards(Vector3 target, float movement, bool lookAt = false, float checkDist = 0.1f)
		{
			Vector3 dir = target - LocalPosition;
			dir.Normalize();
			Vector3 next = LocalPosition + dir * movement;

			//새로운 다음위치(next)가 목표지점(target)에 도달하였거나 곧 도달할 예정이면
			if (IsArriveDestination(LocalPosition, target, next, checkDist))
			{
				LocalPosition = target; //목표지점이 곧 현재위치
				return true;
			}

			// Rotation changes only on non-arriving steps.
			if (lookAt) LocalRotation = Quaternion.LookRotation(dir);
			LocalPosition = next;
			return false;
		}

		/// <summary>
		/// Zeroing y keeps only the horizontal direction; a horizontal distance under 0.1 leaves
		/// rotation unchanged. t is the Slerp fraction, so 1 snaps fully.
		/// </summary>
		public void RotateTowards(Vector3 target, float t)
		{
			Vector3 dir = target - Position;
			dir.y = 0;
			if (dir.magnitude < 0.1) return;

			LocalRotation = Quaternion.Slerp(LocalRotation, Quaternion.LookRotation(dir), t);
		}

		public void LookAt(JEntity target, bool interpolate = false)
		{
			// Faces the target directly in world space, including any height difference.
			Quaternion rot = Quaternion.LookRotation((target.Position - this.Position).normalized);
			Rotation = rot;
		}

		public void LookRotation(Quaternion rotation, bool interpolate = false)
		{
			Rotation = rotation;
		}

		/// <summary>
		/// A transform already stored keeps its first snapshot. Scale is always local because
		/// Unity's world scale cannot be assigned.
		/// </summary>
		public static void Add(Transform tm, bool local = true)
		{
			if (Caches.ContainsKey(tm))
				return;

			NCache data = new NCache();
			data.Local = local;
			if (local)
			{
				data.Position = tm.localPosition;
				data.Rotation = tm.localRotation;
				data.Scale = tm.localScale;
			}
			else
			{
				data.Position = tm.position;
				data.Rotation = tm.rotation;
				data.Scale = tm.localScale;
			}
			Caches.Add(tm, data);
		}

		public static void Add(GameObject go, bool local = true)
		{
			Add(go.transform, local);
		}

		public static void Add(GameObject[] gos, bool local = true)
		{
			foreach (var g in gos)
				Add(g.transform, local);
		}

		public static void Add(Transform[] tms, bool local = true)
		{
			foreach (var t in tms)
				Add(t, local);
		}

		/// <summary>
		/// The entry is kept, so the same snapshot can be restored repeatedly; untracked transforms
		/// are left alone.
		/// </summary>
		public static void Reset(Transform tm)
		{
			if (!Caches.ContainsKey(tm))
				return;

			var data = Caches[tm];
			if (data.Local)
			{
				tm.localPosition = data.Position;
				tm.localRotation = data.Rotation;
				tm.localScale = data.Scale;
			}
			else
			{
				tm.position = data.Position;
				tm.rotation = data.Rotation;
				tm.localScale = data.Scale;
			}
		}

		public static void Reset(GameObject go)
		{
			Reset(go.transform);
		}

		public static void Reset(GameObject[] gos)
		{
			foreach (var go in gos)
				Reset(go.transform);
		}

		public static void Reset(Transform[] tms)
		{
			foreach (var tm in tms)
				Reset(tm);
		}
	}
}

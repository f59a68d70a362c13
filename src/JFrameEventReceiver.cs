/*
 * Receives animation frame events on the object that carries the JAnimator and relays each one to
 * the JPawnAnimator on this object or a parent, by the same method name and with the same
 * argument. Awake must run before any event arrives, because it caches that animator. When no
 * animator is found, every handler does nothing.
 */
using UnityEngine;

namespace Zensator
{
	[RequireComponent(typeof(JAnimator))]
	public class JFrameEventReceiver : JObject
	{
		private JPawnAnimator _pawnAnimator;

		public override void Awake()
		{
			base.Awake();
			// GetComponentInParent checks this object first and then its ancestors, so the
			// animator may sit on the same object or higher up.
			_pawnAnimator = GetComponentInParent<JPawnAnimator>();
		}

		public void OnFrame_Effect(string effect_name)
		{
			_pawnAnimator?.InvokeMethod("OnFrame_Effect", effect_name);
		}

		public void OnFrame_EffectPos(string param)
		{
			_pawnAnimator?.InvokeMethod("OnFrame_EffectPos", param);
		}

		public void OnFrame_Sound(string message)
		{
			_pawnAnimator?.InvokeMethod("OnFrame_Sound", message);
		}

		public void OnFrame_Camera(int shake_type)
		{
			_pawnAnimator?.InvokeMethod("OnFrame_Camera", shake_type);
		}

		public void OnFrame_CameraShake(string message)
		{
			_pawnAnimator?.InvokeMethod("OnFrame_CameraShake", message);
		}

		public void OnFrame_CameraZoom(string message)
		{
			_pawnAnimator?.InvokeMethod("OnFrame_CameraZoom", message);
		}

		public void OnFrame_CollisionVolume(string message)
		{
			_pawnAnimator?.InvokeMethod("OnFrame_CollisionVolume", message);
		}

		public void OnFrame_MotionTrail(string data)
		{
			_pawnAnimator?.InvokeMethod("OnFrame_MotionTrail", data);
		}

		public void OnFrame_Movement(string sequence_id)
		{
			_pawnAnimator?.InvokeMethod("OnFrame_Movement", sequence_id);
		}

		public void OnFrame_ExecuteEvent(string event_name)
		{
			_pawnAnimator?.InvokeMethod("OnFrame_ExecuteEvent", event_name);
		}
	}
}

/*
 * Shows a gauge that follows a field unit on screen. Init parents it under the HUD root and, with
 * UseAutoHide, starts it hidden; SetHide(false) turns both images back on at full opacity and
 * restarts the timer. Update keeps it visible for AutoHideDelay seconds, then fades it and hides
 * it once alpha reaches zero. LateUpdate projects the target's HUD point plus Offset into HUD
 * coordinates and eases the main fill toward the animal's food rate or the plant's HP.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game.DinoEcosystem
{
	public class DeHudInfo : MonoBehaviour 
	{
		public bool UseAutoHide = true;
		public float AutoHideDelay = 3f;
		
		public RectTransform RectTransform;

		public Image BackGaugeImage;
		public Image MainGaugeImage;
		
		private float _delay;
		
		private bool _isHide;
		public bool IsHide => _isHide;
		
		private DeFieldUnit _target;

		private Vector3 _offset = Vector3.zero;

		public Vector3 Offset { get => _offset; set => _offset = value; }
		
		public void Init(DeFieldUnit target)
		{
			Init(target, Vector3.zero);
		}
		
		public void Init(DeFieldUnit target, Vector3 offset)
		{
			_target = target;
			_offset = offset;

			transform.SetParent(DeRoot.Instance.HudSetting.HudRoot);
			transform.localScale = Vector3.one;
			transform.localRotation = Quaternion.identity;

			if (true == UseAutoHide)
			{
				SetHide(true);
			}
		}

		public void Update()
		{
			if (UseAutoHide && false == _isHide)
			{
				_delay += Time.deltaTime;

				if (AutoHideDelay < _delay)
				{
					// The time past the delay is capped at 1 before it goes through the ease-out
					// curve, so the curve is read over at most one second. Hiding through SetHide
					// also resets _delay to 0.
					float per = JUtil.GetEaseCurveValue(eEaseCurveType.EaseOutQuint, Mathf.Min(_delay - AutoHideDelay, 1f), 1f, 0f);

					float alpha = 1f - per;

					if (alpha <= 0f)
					{
						SetHide(true);
						return;
					}

					Color startColor = new Color(0f, 0f, 0f, alpha);
					Color endColor = new Color(1f, 1f, 1f, alpha);
					
					BackGaugeImage.color = startColor;
					MainGaugeImage.color = endColor;
				}
			}
		}

		public void LateUpdate()
		{
			if (null == _target)
			{
				return;
			}

			Vector3 worldPos = _target.HudTM.position + _offset;
			
			Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
			// A negative z means the point is behind the camera. Pushing x far to the left keeps
			// the gauge off screen instead of showing a mirrored position.
			if (screenPos.z < 0.0f)
			{
				screenPos.x = -10000f;
			}

			// Screen pixels are divided by the original resolution and scaled to the new one, then
			// shifted by half the new size so the result is relative to the centre. For example, x
			// = 960 with origin width 1920 and new width 1280 gives 640 - 640 = 0.
			Vector2 viewPos = new Vector2(screenPos.x / DeRoot.OriginWidth, screenPos.y / DeRoot.OriginHeight);

			RectTransform.anchoredPosition3D = new Vector3(viewPos.x * DeRoot.NewWidth, viewPos.y * DeRoot.NewHeight, screenPos.z) - new Vector3(DeRoot.NewHalfWidth, DeRoot.NewHalfHeight, 0f);

			switch (_target.FieldUnitType)
			{
				case eFieldUnitType.Animal:
					// A lerp of 0.2 each frame moves the fill a fifth of the remaining gap, so
					// changes ease in. Plant HP is capped at 1 because the fill only spans 0 to 1.
					MainGaugeImage.fillAmount = Mathf.Lerp(MainGaugeImage.fillAmount, ((DeAnimal)_target).FoodGaugeRate, 0.2f);
					break;
				
				case eFieldUnitType.Plant:
					MainGaugeImage.fillAmount = Mathf.Lerp(MainGaugeImage.fillAmount, Mathf.Min(((DePlant)_target).HP, 1f), 0.2f);
					break;
			}
		}

		public void Destroy()
		{
			Destroy(gameObject);
		}

		public void SetHide(bool isHide, bool direct = false)
		{
			// With direct, the timer starts at AutoHideDelay, so a shown gauge skips the wait and
			// begins fading on the next frame.
			_delay = (true == direct) ? AutoHideDelay : 0f;
			_isHide = isHide;

			if (true == _isHide)
			{
				BackGaugeImage.gameObject.SetActive(false);
				MainGaugeImage.gameObject.SetActive(false);
			}
			else
			{
				BackGaugeImage.gameObject.SetActive(true);
				BackGaugeImage.color = Color.black;
								
				MainGaugeImage.gameObject.SetActive(true);
				MainGaugeImage.color = Color.white;
			}
		}
	}
}

/*
 * Coordinates skill indicators for the local avatar. Indicators are stored by avatar GUID, then
 * mount slot, then skill GUID, and there is one range indicator per avatar. At most one indicator
 * is running: ShowIndicator picks it, the setters forward point, scale, angle, progress and color
 * to it, and HideIndicator deactivates and clears it. Direction is stored here and read by every
 * indicator's LateUpdate. SetupIndicators must register an avatar and set OwnerUnit before showing
 * anything. The range and color calls look up OwnerAvatar's GUID, so OwnerUnit must be a JAvatar
 * by then.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// 인디케이터 클래스
    /// </summary>
    public class JSkillIndicator : JObject
	{
        protected static JSkillIndicator _inst_impl = null;
        public static bool make_inst = false;

        public static JSkillIndicator Instance
        {
            get
            {
                return _inst_impl;
            }
        }

        /// <summary>
        /// 인디케이터 정보 { 아바타GUID, { 슬롯, { 스킬GUID, 데이터 } } }
        /// </summary>
        Dictionary<long/*AvatarGuid*/, Dictionary<int/*slot guid*/, Dictionary<long/*skill guid*/, JIndicator_base>>> _indicators = new Dictionary<long, Dictionary<int, Dictionary<long, JIndicator_base>>>();
        /// <summary>
        /// One range indicator per avatar GUID, found through OwnerAvatar.
        /// </summary>
        Dictionary<long/*AvatarGuid*/, JIndicator_base> _range_indicators = new Dictionary<long, JIndicator_base>();

        public JGamePawn OwnerUnit { get; set; }
        /// <summary>
        /// Null when OwnerUnit is not a JAvatar.
        /// </summary>
        public JAvatar OwnerAvatar { get => OwnerUnit as JAvatar; }

        JIndicator_base _running_indicator;

        /// <summary>
        /// 마우스 커서의 방향.
        /// </summary>
        Vector3 _direction;
        /// <summary>
        /// Set only through SetDirection; JIndicator_base.LateUpdate aims along it and
        /// JIndicator_StaticLine uses it as Euler angles.
        /// </summary>
        public Vector3 Direction => _direction;

        public void SetupIndicators(JAvatar avatar)
        {
            //넷유닛이 아니고, auth가 아닌애들은 
            if (avatar.NetRole < eNetRole.AutonomousProxy)
            {
                return;
            }

            // Each qualifying call replaces the owner, so the last avatar set up is the one the
            // range and color calls use.
            OwnerUnit = avatar;

            //등록 되지 않았을 경우 Dictionary 추가
            if (_indicators.ContainsKey(avatar.Guid) == false)
            {
                _indicators.Add(avatar.Guid, new Dictionary<int, Dictionary<long, JIndicator_base>>());
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void SetPoint(Vector3 position)
        {
            _running_indicator?.SetPoint(position);
        }

        public void SetDirection(Vector3 dir)
        {
            _direction = dir;
        }

        public void SetScale(float scale)
        {
            if (_running_indicator != null)
            {
                // Goes through the Scale setter, so the running indicator resizes at once.
                _running_indicator.Scale = scale;
            }
        }

        public void SetAngle(float angle)
        {
            _running_indicator?.SetAngle(angle);
        }

        public void SetProgress(float progress)
        {
            if (_running_indicator != null)
            {
                // Clamped here because the base Progress setter does not clamp.
                _running_indicator.Progress = Mathf.Clamp(progress, 0f, 1f);
            }
        }

        public void SetColorActive(bool active)
        {
            // Applies the same active or gray state to the running indicator and to the owner's
            // range indicator.
            _running_indicator?.ActiveColor(active);

            if (_range_indicators.ContainsKey(OwnerAvatar.Guid))
            {
                _range_indicators[OwnerAvatar.Guid].ActiveColor(active);
            }
        }

        #region show indicator
        public void ShowIndicator(JSkill_prev skill)
        {
            //등록되지 않았다면 리턴
            if (_indicators.ContainsKey(skill.Caster.Guid) == false)
            {
                return;
            }

            //해당 슬롯에 해당 스킬의 인디케이터를 가지고 있지 않다면 리턴
            if (_indicators[skill.Caster.Guid].ContainsKey(skill.MountSlot) == true &&
                _indicators[skill.Caster.Guid][skill.MountSlot].ContainsKey(skill.Guid))
            {
                // Any indicator that was running before is not hidden here; it just stops
                // receiving the forwarded calls.
                _running_indicator = _indicators[skill.Caster.Guid][skill.MountSlot][skill.Guid];
            }
            else
            {
                return;
            }


            _running_indicator.gameObject.SetActive(true);
            _running_indicator.Show();
        }

        public void ShowRangeIndicator(float scale)
        {
            if (_range_indicators.ContainsKey(OwnerAvatar.Guid))
            {
                _range_indicators[OwnerAvatar.Guid].gameObject.SetActive(true);
                _range_indicators[OwnerAvatar.Guid].Show();
                // Runs after Show and replaces any Scale set there. For example, scale 5 with a
                // distance ratio of 1 gives 5 × 2 × 1.05 = 10.5, treating scale as a radius and
                // adding 5% margin.
                _range_indicators[OwnerAvatar.Guid].Scale = (scale * 2.0f) * JEngineBase._game_distance_ratio * 1.05f;
            }
        }
        #endregion

        #region hide indicator
        public void HideIndicator()
        {
            if (_running_indicator != null)
            {
                _running_indicator.Hide();
                _running_indicator.gameObject.SetActive(false);
                // Clearing the reference turns the forwarding setters into no-ops until the next
                // ShowIndicator.
                _running_indicator = null;
            }
        }

        public void HideRangeIndicator()
        {
            if (_range_indicators.ContainsKey(OwnerAvatar.Guid))
            {
                _range_indicators[OwnerAvatar.Guid].Hide();
                _range_indicators[OwnerAvatar.Guid].gameObject.SetActive(false);
            }
        }
        #endregion
    }
}

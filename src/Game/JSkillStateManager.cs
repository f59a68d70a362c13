/*
 * Holds a pawn's current skill and a set of timed skill events keyed by guid. Update advances
 * every event by Time.deltaTime. Disabling the component stops and drops all events. RemoveEvent
 * stops the event and raises OnEventRemove on the pawn. The cancel checks report OK in every case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// 캐릭터별로 다양하게 붙어 있을 수 있다.
    /// 해당 캐릭터의 스킬 상태을 관리해주는 클래스
    /// </summary>
    public class JSkillStateManager : JGamePawnComponent
    {
        #region variables

        //feature, skill event system
        protected Dictionary<long, JSkillData_Event> _skillEvents = new Dictionary<long, JSkillData_Event>();
        protected JSkill_prev _currentSkill;

        #endregion
        #region properties
        public virtual JSkill_prev CurrentSkill
        {
            get { return _currentSkill; }
            set { _currentSkill = value; }
        }

        public virtual bool IsRunning
        {
            // A skill counts as running whenever one is assigned, whatever its own state.
            get { return _currentSkill != null; }
        }
        #endregion

        #region  life cycle
        public override void OnDisable()
        {
            base.OnDisable();
            // Events are stopped here so none keep running while the component is disabled.
            ClearEvents();
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void Update()
        {
            _skillEvents.Values.ForEach(se => se.Update(Time.deltaTime));
        }
        #endregion

        #region skill event apply methods
        /// <summary>
        /// Returns true without storing the event, so FindEvent will not return it.
        /// </summary>
        public virtual bool AddEvent(JSkillData_Event skill_event)
        {
            return true;
        }


        /// <summary>
        /// remove event
        /// </summary>
        /// <param name="event_guid"></param>
        /// <returns></returns>
        public virtual bool RemoveEvent(long event_guid)
        {
            // An unknown guid returns false and raises no event.
            if (!_skillEvents.ContainsKey(event_guid))
                return false;

            var skillEvent = _skillEvents[event_guid];

            // The event is removed before Stop and before it is raised, so OnEventRemove handlers
            // no longer find it through FindEvent.
            _skillEvents.Remove(event_guid);
            skillEvent.Stop();

            JEventHandler.ExecuteEvent(GamePawn, "OnEventRemove", skillEvent);
            return true;
        }

        public virtual void ClearEvents()
        {
            // Each event is stopped before the dictionary is emptied. No OnEventRemove is raised
            // on this path.
            _skillEvents.Values.ForEach(ab => { ab.Stop(); });
            _skillEvents.Clear();
        }

        public virtual JSkillData_Event FindEvent(long event_guid)
        {
            if (_skillEvents.TryGetValue(event_guid, out var skillEvent)) return skillEvent;

            return null;
        }

        public virtual JSkillData_Event ApplyEvent(JSkillMemento skill_info)
        {
            return null;
        }
        #endregion


        #region skill cancel
        private static eSkillResult CompareCancelLevel(JSkill_prev canclee, JSkill_prev cancler)
        {
            return eSkillResult.OK;
        }

        public eSkillResult RunningSkill_SkillCancel(JSkill_prev cancler)
        {
            return eSkillResult.OK;
        }

        public eSkillResult RunningSkill_MoveCancel(System.Action<eSkillResult> result = null)
        {
            return eSkillResult.OK;
        }
        #endregion
    }
}

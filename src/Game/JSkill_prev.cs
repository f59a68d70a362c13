/*
 * Represents one skill owned by a caster avatar, joining its static data, its network data and two
 * scheduled timers. The cool time comes from a timer built in the constructor with the data's
 * CoolTime. When that timer ends, OnScheduledEvent_CoolTimeEnd stops it, returns a CoolTime state
 * to Wait and broadcasts OnSkillCoolTimeEnd. Events go through ExecuteSkillEvent, which sends each
 * one first to the caster and then to the skill itself. Level changes are written to the network
 * data and announced with OnChangeSkillLevel.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using StringBuilder = System.Text.StringBuilder;

namespace Zensator.Game
{
    #region JSkill_prev

    /// <summary>
    /// <para> avatar my skill </para>
    /// </summary>
    public class JSkill_prev
    {
        #region variables
        protected JAvatar _caster;
        protected JAvatar _active_target;
        protected JSkill_prev _mainSkill;
        protected JNetData_Skill _netdata;
        protected JDataInfo_Skill _dataInfo;

        /// <summary>
        /// Lifecycle state. It starts at Wait and is set back to Wait from CoolTime when the cool
        /// time timer ends.
        /// </summary>
        protected eSkillRunningState _running_state = eSkillRunningState.Wait;

        // if value 0, player click mouse position
        protected Vector3 _active_position;
        // if value 0, player current direction
        protected Vector3 _active_direction;
        protected float _active_time = 0f;
        /// <summary>
        /// Default cap of 4 seconds, which MaxDuration can change.
        /// </summary>
        protected float _maxDuration = 4f;

        protected Vector3 _controlPosition; // if value 0, player click mouse position
        protected Vector3 _controlDirection; // if value 0, player current direction
        protected JAvatar _controlTarget; // caster's target

        protected bool _isCritical;
        protected int _comboIndex;

        private const bool c_writeLog = true;
        // skill cool time apply timer
        protected JScheduledEvent _cool_time_timer;

        protected JScheduledEvent _running_timer;

        public Vector3 _targetPosition = Vector3.zero;

        #endregion

        #region properties

        public JAvatar Caster
        {
            get { return this._caster; }
        }

        /// <summary>
        /// Read from the network data, so it reflects SetLevel and any other writer of
        /// SkillLevelSet.
        /// </summary>
        public int Level { get { return this.NetData.SkillLevelSet; } }

        public Vector3 ControlPosition { set { this._controlPosition = value; } get { return this._controlPosition; } }
        public Vector3 ControlDirection { set { this._controlDirection = value; } get { return this._controlDirection; } }
        public JAvatar ControlTarget { set { this._controlTarget = value; } get { return this._controlTarget; } }

        /// <summary>
        /// <para> 스킬 사용시점 </para>
        /// </summary>
        public Vector3 ActivePosition { set { this._active_position = value; } get { return this._active_position; } }
        public Vector3 ActiveDirection { set { this._active_direction = value; } get { return this._active_direction; } }
        public JAvatar ActiveTarget { set { this._active_target = value; } get { return this._active_target; } }

        /// <summary>
        /// The slot index lives in the network data, so reading or writing it needs the constructor
        /// to have run with a non-null record.
        /// </summary>
        public int MountSlot
        {
            get
            {
                return this._netdata.SlotIndex;
            }
            set
            {
                this._netdata.SlotIndex = value;
            }
        }
        public JSkill_prev MainSkill { set { this._mainSkill = value; } }
        /// <summary>
        /// Null when there is no caster.
        /// </summary>
        public JSkillStateManager SkillStateManager { get { return _caster?.SkillStateManager; } }

        public bool IsCoolTimePlay
        {
            get { return this._cool_time_timer.IsPlay; }
        }

        public JNetData_Skill NetData
        {
            get { return this._netdata; }
        }

        public float RunningTime
        {
            get { return this._running_timer.CurrentTime; }
        }

        public float RemainingTime
        {
            get { return this._cool_time_timer.RemainingTime; }
        }

        public float RunningCoolTime
        {
            get { return this._cool_time_timer.CurrentTime; }
            set { this._cool_time_timer.SetTime(value); }
        }

        public float RemainingCoolTime
        {
            get { return this._cool_time_timer.RemainingTime; }
            // Converts remaining time to elapsed time: with a Duration of 10, setting 3 calls
            // SetTime(7), the same elapsed scale the RunningCoolTime setter uses.
            set { this._cool_time_timer.SetTime(this._cool_time_timer.Duration - value); }
        }

        public float ActiveTime
        {
            get { return this._active_time; }
        }

        public bool IsRunSkill
        {
            get
            {
                // A skill counts as timed whenever its running timer has a nonzero duration.
                return !(this._running_timer.Duration == 0);
            }
        }

        public eSkillRunningState RunningState
        {
            get { return this._running_state; }
        }

        public JDataInfo_Skill DataInfo
        {
            get { return this._dataInfo; }
        }

        public string Name
        {
            get { return this._dataInfo.Name; }
        }

        public string IconName
        {
            get { return this._dataInfo.IconName; }
        }

        public long Guid
        {
            // Taken from the data info's Key, so all instances built from the same skill data
            // share this value.
            get { return this._dataInfo.Key; }
        }

        public float CoolTime
        {
            get
            {
                return this._dataInfo.CoolTime;
            }
        }

        public float MaxDuration
        {
            set { this._maxDuration = value; }
            get { return this._maxDuration; }
        }

        public Vector3 TargetPosition
        {
            get { return _targetPosition; }
            set { _targetPosition = value; }
        }

        public JDataInfo_MotionFrameEvent DataInfo_ChannellingMotionFrameEvent
        {
            get
            {
                return null;
            }
        }
        #endregion
        #region public methods

        /// <param name="caster">owner</param>
        public JSkill_prev(JAvatar caster, JNetData_Skill netskill)
        {
            _caster = caster;
            // The data info must be set before the timer is created, because CoolTime reads
            // _dataInfo to give the timer its length.
            _dataInfo = netskill.DataInfo_Skill;

            _cool_time_timer = new JScheduledEventInst(CoolTime, this.OnScheduledEvent_CoolTimeEnd);

            _netdata = netskill;
        }

        #region skill internal process

        /// <summary>
        /// 해당 스킬에 대한 쿨타임의 종료 처리.
        /// </summary>
        public virtual void OnScheduledEvent_CoolTimeEnd()
        {
            // Stops the timer if it is still playing, so the handler also works when invoked while
            // the cool time is running.
            if (this._cool_time_timer.IsPlay)
                this._cool_time_timer.Stop();

            // Only CoolTime goes back to Wait; any other state is left as it is.
            if (_running_state == eSkillRunningState.CoolTime)
            {
                _running_state = eSkillRunningState.Wait;
            }

            ExecuteSkillEvent("OnSkillCoolTimeEnd");
        }
        #endregion
        #endregion
        #region skill internal event
        /// <summary>
        /// The caster is notified before the skill's own handlers. A null caster is skipped, and
        /// only the skill receives the event.
        /// </summary>
        public void ExecuteSkillEvent(string event_name)
        {
            if (this._caster != null)
                JEventHandler.ExecuteEvent(_caster, event_name, this);

            JEventHandler.ExecuteEvent(this, event_name, this);
        }
        public void ExecuteSkillEvent<T>(string event_name, T arg1)
        {
            if (this._caster != null)
                JEventHandler.ExecuteEvent<JSkill_prev, T>(_caster, event_name, this, arg1);

            JEventHandler.ExecuteEvent<JSkill_prev, T>(this, event_name, this, arg1);
        }

        /// <summary>
        /// Sends both arguments, typed as T, to the caster and then to the skill.
        /// </summary>
        public void ExecuteSkillEvent<T, U>(string event_name, T arg1, T arg2)
        {
            JEventHandler.ExecuteEvent<JSkill_prev, T, T>(_caster, event_name, this, arg1, arg2);
            JEventHandler.ExecuteEvent<JSkill_prev, T, T>(this, event_name, this, arg1, arg2);
        }

        public void ExecuteSkillEvent<T, U, V>(string event_name, T arg1, T arg2, T arg3)
        {
            JEventHandler.ExecuteEvent<JSkill_prev, T, T, T>(_caster, event_name, this, arg1, arg2, arg3);
            JEventHandler.ExecuteEvent<JSkill_prev, T, T, T>(this, event_name, this, arg1, arg2, arg3);
        }
        #endregion

        /// <summary>
        /// Goes through SetLevel so the change is announced: level 2 becomes 3 and
        /// OnChangeSkillLevel fires.
        /// </summary>
        public void AddLevel()
        {
            SetLevel(NetData.SkillLevelSet + 1);
        }
        public void SetLevel(int level)
        {
            // Setting the current level again does nothing and raises no event.
            if (NetData.SkillLevelSet == level)
                return;

            NetData.SkillLevelSet = level;
            ExecuteSkillEvent("OnChangeSkillLevel");
        }
    }
    #endregion
}

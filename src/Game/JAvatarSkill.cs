/*
 * Runs a toggled skill for the local player avatar: while IsOn, it charges MP and applies its
 * effect every three seconds, and it advances cool time on every call. JSkillManager.Update calls
 * Update on each stored skill. Update hands off to updateCurrentSkillState, which counts down
 * _skillTimer and calls applySkill when the timer reaches zero. applySkill charges MP. It then
 * either applies an abnormal state to the caster or uses the static SearchAttackTarget to collect
 * targets in range and send damage to them. The skill's level, keys and data tables all live in
 * one JNetData_Skill record.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using StringBuilder = System.Text.StringBuilder;

namespace Zensator.Game
{
    public class JAvatarSkill : JInvenSlotElement
    {
        #region variables

        /// <summary>
        /// This is the same object as the base _netInvenSlot, so the slot and the skill properties
        /// read and write one shared record.
        /// </summary>
        protected JNetData_Skill _netSkill;
        /// <summary>
        /// Seconds until the next MP charge and effect. It starts at 0, so the first tick after
        /// IsOn applies the skill at once.
        /// </summary>
        protected float _skillTimer = 0;
        #endregion
        #region porperties
        // 스킬 리스트 타입
        public C9_SKILL_LIST_TYPE SkillListType { get => _netSkill.SkillListType; }
        // 스킬 GUID
        public long SkillKey { get => _netSkill.SkillKey; }
        // 스킬 타입 GUID
        public long SkillTypeKey { get => _netSkill.SkillTypeKey; }
        // 스킬 데이터
        public JDataInfo_Skill DataInfoSkill { get => _netSkill.DataInfo_Skill; }
        // 스킬 타입 데이터
        public JDataInfo_SkillType DataInfoSkillType { get => _netSkill.DataInfo_SkillType; }
        public bool IsCommandEnable { get => _netSkill.IsCommandEnable; set => _netSkill.IsCommandEnable = value; }


        public int SkillLevel
        {
            get { return _netSkill.SkillLevelSet; }
            set { _netSkill.SkillLevelSet = value; }
        }

        public int SubLevel { get => _netSkill.SubLevel; }
        #endregion
        #region method
        #region skill apply functions

        //Calcurate Real Cool Time
        public void ComputeCoolTime(int iSkillCoolTimeRate)
        {
            _netSkill.ComputeCoolTime(false, iSkillCoolTimeRate);
        }

        public void AddSubLevel(int iLevel) 
        {
            _netSkill.AddSubLevel(iLevel);
        }
        #endregion

        #region initialize
        public JAvatarSkill(JDataInfo_Skill di_Skill, int iLevel)
        {
            _netInvenSlot = _netSkill = new JNetData_Skill(di_Skill, iLevel);

            SkillLevel = iLevel;
        }

        #endregion
        #region base skill loop

        public void Update()
        {
            // Effect processing runs only while the skill is toggled on, but the cool time below
            // advances on every call.
            if(IsOn) 
            {
                updateCurrentSkillState();
            }
            
            UpdateCoolTime();
        }

        protected void updateCurrentSkillState() 
        {
            var avatar = JAvatarActionScriptPCController.Instance;
            if(null == avatar) 
            {
                return;
            }

            // A dead avatar switches the skill off and zeroes its cool time before any MP is
            // spent.
            if(avatar.IsDead) 
            {
                IsOn = false;
                SetCoolTimeZero();
                return;
            }

            // At 60 fps each call subtracts about 0.0167, so after applySkill resets the timer to
            // 3 the next application comes about 180 frames later.
            _skillTimer -= Time.deltaTime;

            if(_skillTimer <= 0) 
            {
                applySkill();
            }
        }

        protected void applySkill() 
        {
            var avatar = JAvatarActionScriptPCController.Instance;
            // The timer is reset before the MP check, so the interval restarts even when the skill
            // is then switched off.
            _skillTimer = 3f;

            avatar.AvatarStatus.MP -= DataInfoSkill.CostMP;
            // The cost is taken before the check, and reaching exactly zero also ends the skill
            // without applying it: MP 10 with CostMP 10 leaves 0, switches the skill off and skips
            // the effect.
            if(avatar.AvatarStatus.MP <= 0) 
            {
                avatar.AvatarStatus.MP = 0;
                IsOn = false;
                SetCoolTimeZero();
                return;
            }

            // 본인에게 사용하는 스킬.
            if(DataInfoSkillType.eUseType == eActionTargetType.Self) 
            {
                avatar.AvatarStatus.AddSkillAbnormal(DataInfoSkill, avatar.Avatar.Guid, 0).WrapErrors();
                return;
            }

            // Enemy is the default filter. Alliance stays Alliance and All maps to Any; any other
            // use type searches enemies.
            eActionTargetType target_skill_filter_type = eActionTargetType.Enemy;

            switch(DataInfoSkillType.eUseType) 
            {
                case eActionTargetType.Alliance:
                    target_skill_filter_type = eActionTargetType.Alliance;
                    break;
                case eActionTargetType.All:
                    target_skill_filter_type = eActionTargetType.Any;
                    break;
            }

            List<long> found_enemy_list = new List<long>();
            // The list form gathers every attackable pawn in range. The returned guid only shows
            // whether anything was found, and the whole list is sent as damage targets.
            long found_target_guid = SearchAttackTarget(avatar, target_skill_filter_type, DataInfoSkill.AdjRange, found_enemy_list);

            if(found_target_guid != 0) 
            {
                avatar.NetSendAttackDamage(
                    found_enemy_list,
                    0,
                    new JActionFrameEventAttackNormal(),
                    0,
                    null,
                    false,
                    null
                    );
            }
        }

        /// <summary>
        /// Distances ignore height (y is zeroed) and must be strictly less than fSearchRange. With
        /// pTargetList, every match is appended in field order and the first appended Guid is
        /// returned. Without it, only the nearest match is kept and its AvatarGuid is returned. For
        /// example, with range 5 and pawns at 3 then 2, list mode returns the pawn at 3 and null
        /// mode returns the pawn at 2. Returns 0 when nothing matches.
        /// </summary>
        public static long SearchAttackTarget(JAvatarActionScriptController pAttacker, eActionTargetType attackTargetType, float fSearchRange, List<long> pTargetList)
        {
            var fMinDistance = fSearchRange;
            JAvatarActionScriptController pFindTarget = null;

            // Clearing first means the caller's list holds only this search's results.
            if (pTargetList != null) pTargetList.Clear();

            foreach (var pEnemy in pAttacker.CurrentField.FindAllAvatarActionScriptController())
            {
                if(pAttacker.IsAttackable(pEnemy, attackTargetType) == false) continue;

                Vector3 vDest = pAttacker.Position - pEnemy.Position;
                vDest.y = 0.0f;

                float fMag = vDest.magnitude;
                if (fMag < fMinDistance)
                {
                    if (pTargetList != null)
                    {
                        pTargetList.Add(pEnemy.Guid);
                    }
                    else
                    {
                        pFindTarget = pEnemy;
                        fMinDistance = fMag;
                    }
                }
            }

            if (pTargetList != null)
            {

                if (pTargetList.Count > 0)
                    return pTargetList[0];
            }
            else if (pFindTarget)
                return pFindTarget.AvatarGuid;

            return 0;
        }
        #endregion
        #endregion
    }


}

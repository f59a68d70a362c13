/*
 * Keeps the list of JAvatarSkill objects and ticks them all from Update, so skill effects and cool
 * times advance only when that Update runs. CreateSkill builds skills and rejects any level above
 * the number of skills in the type. AddSkill stores them, and lookups go by skill type.
 */
using System.Collections.Generic;
using UnityEngine;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using log4net.Core;

namespace Zensator.Game
{
    /// <summary>
    /// Skill Management
    /// </summary>
    public class JSkillManager : JEntitySingleton<JSkillManager>
    {
        private List<JAvatarSkill> _skillList = new List<JAvatarSkill>();

        #region life cycle
        public void Update()
        {
            foreach (var skill in _skillList)
            {
                skill.Update();
            }
        }
        #endregion
        #region skill public methods
        public JAvatarSkill CreateSkill(JDataInfo_Skill diSkill, int iLevel = 1)
        {
            JAvatarSkill skill = null;

            // The level is checked against the count of skills in the skill's type: with 3
            // entries, level 3 is accepted and level 4 yields null.
            if(diSkill != null && diSkill.SkillType.Skills.Count >= iLevel) 
            {
                skill = new JAvatarSkill(diSkill, iLevel);
            }

            return skill;
        }

        /// <summary>
        /// Always creates at level 1 and adds the skill only when creation succeeded; otherwise it
        /// returns null.
        /// </summary>
        public JAvatarSkill CreateAndAddSkill(JDataInfo_Skill diSkill)
        {
            JAvatarSkill skill = CreateSkill(diSkill);
            if(skill != null) 
            {
                AddSkill(skill);
            }

            return skill;
        }

        /// <summary>
        /// Logs an error for an unknown skill type key. In every path it returns false and adds
        /// nothing.
        /// </summary>
        public bool AddLearnSkill(int skillTypeKey, int iLevel) 
        {
            JDataInfo_SkillType diSkillType = JGameDataInfoManager.FindSkillType(skillTypeKey);
            if(diSkillType == null) 
            {
                JLogger.WriteError($"스킬 습득 실패!! [키가 없습니다. SkillTypeKey: {skillTypeKey}]");
                return false;
            }

            
            return false;
        }


        public bool CheckInSkillList(JDataInfo_SkillType pSkillType, int iLevel, int piFindIndex) 
        {
            return false;
        }

        /// <summary>
        /// Matches by reference to the type data object, while the overload below compares Key
        /// instead. Both return the first match or null.
        /// </summary>
        public JAvatarSkill FindSkill(JDataInfo_SkillType skillType) 
        {
            return _skillList.Find(e => e.DataInfoSkillType == skillType);
        }

        public JAvatarSkill FindSkill(int skillTypeID)
        {
            return _skillList.Find(e => e.DataInfoSkillType.Key == skillTypeID);
        }

        /// <summary>
        /// There is no duplicate check, so the same skill added twice is updated twice per frame.
        /// </summary>
        public void AddSkill(JAvatarSkill skill) 
        {
            _skillList.Add(skill);
        }

        public void ResetCoolTime() 
        {
            foreach (var skill in _skillList)
                skill.ResetCoolTime();
        }

        public void ResetStanceSkill(int dwStanceSkillKey) 
        {
        }

        /// <summary>
        /// Only the CancelSkill usage is restricted: it needs a nonzero cancel type that is present
        /// in the list. Every other usage returns true.
        /// </summary>
        public bool IsLearnCancelSkill(eActionChartSkillUsable useSkillType, int dwCancelSkillType) 
        {
            if (useSkillType == eActionChartSkillUsable.CancelSkill)
            {
                if(dwCancelSkillType == 0 || FindSkill(dwCancelSkillType) == null) 
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}

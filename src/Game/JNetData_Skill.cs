/*
 * Skill instance data: a key and level plus a cached data row found by SkillKey. Changing the
 * level or sub-level picks a row from the skill type's Skills list, which also rewrites SkillKey
 * and reloads the cooldown, so the cached row follows the level.
 */
using System;

namespace Zensator.Game
{
    [Serializable]
    public class JNetData_Skill : JNetData_InvenSlotElement
    {
        public long SkillID;
        /// <summary>
        /// Guid has no storage of its own here; reading or writing it goes to SkillID.
        /// </summary>
        public override long Guid { get { return SkillID; } set { SkillID = value; } }
        public int SkillKey;
        public int SkillLevel;
        public int SubLevel;
        public C9_SKILL_LIST_TYPE SkillListType;

        protected bool IsON;

        public override eInvenSlotType SlotType => eInvenSlotType.Skill;
        public override long SlotID => SkillID;
        public override string Name => DataInfo_Skill.Name;
        /// <summary>
        /// True when the row's MP cost is at most iCurMP: cost 20 passes with 20 MP and fails with
        /// 19.
        /// </summary>
        public override bool IsUseMana(int iCurMP)
        {
            return DataInfo_Skill.CostMP <= iCurMP;
        }
        public override bool IsOn
        {
            get => IsON;
            set { IsON = value; }
        }

        public override bool SlotEnable => DataInfo_Skill.SlotEnable;
        public override string IconName => DataInfo_Skill.IconName;
        public override string Desc => DataInfo_Skill.Desc;

        //-------------------------------------------
        [NonSerialized] protected JDataInfo_Skill _dataInfo = null;
        public JDataInfo_Skill DataInfo => DataInfo_Skill;
        [JNonSerialized] // the row is looked up by SkillKey on each side
        public JDataInfo_Skill DataInfo_Skill
        {
            // Same lazy lookup as the item row: cached, not serialized, and found again from
            // SkillKey; assigning a row rewrites SkillKey.
            get
            {
                if (_dataInfo == null)
                {
                    _dataInfo = JGameDataInfoManager.FindSkill(SkillKey);
                }

                return _dataInfo;
            }
            set
            {
                _dataInfo = value;
                if (_dataInfo != null)
                {
                    SkillKey = _dataInfo.Key;
                }
            }
        }

        public virtual eSkillType eSkillType
        {
            get { return DataInfo_Skill.eSkillType; }
        }
        public JDataInfo_SkillType DataInfo_SkillType
        {
            get { return DataInfo_Skill.SkillType; }
        }
        public int SkillTypeKey => DataInfo_SkillType.Key;

        /// <summary>
        /// Level 1 maps to Skills[0]. Without a skill type only SkillLevel changes; otherwise the
        /// row is swapped and the timer filled, leaving IsFullCoolTime true.
        /// </summary>
        public int SkillLevelSet
        {
            get => SkillLevel;
            set
            {
                SkillLevel = value;

                if (DataInfo_SkillType == null)
                {
                    return;
                }
                this.DataInfo_Skill = DataInfo_SkillType.Skills[SkillLevel - 1];
                
                this.MaxCoolTime = DataInfo_Skill.CoolTime;
                this.CurrentCoolTime = this.MaxCoolTime;
            }
        }
        //=========================================== 
        public JNetData_Skill()
        {
        }

        /// <summary>
        /// DataInfo_Skill must be assigned first, because SkillLevelSet reaches the level list
        /// through the row's SkillType.
        /// </summary>
        public JNetData_Skill(JDataInfo_Skill pSkillInfo, int iLevel)
        {
            DataInfo_Skill = pSkillInfo;
            this.SkillLevelSet = iLevel;
        }

        public bool IsCommandEnable = true;
        //=========================================== 

        public void ComputeCoolTime(bool pvpMap, int iSkillCoolTimeRate)
        {
            // iSkillCoolTimeRate is a percent change: CoolTime 10 with rate -30 gives 10 + 10 ×
            // -30 × 0.01 = 7, and rate -150 would give -5, clamped to 0. On a PvP map the base is
            // first multiplied by PvpCoolTimeRate. CurrentCoolTime is left unchanged.
            float fMaxCoolTime = 0.0f;
            if (pvpMap)
            {
                fMaxCoolTime = this.DataInfo_Skill.CoolTime * this.DataInfo_Skill.SkillType.PvpCoolTimeRate;
            }
            else
            {
                fMaxCoolTime = DataInfo_Skill.CoolTime;
            }

            if (iSkillCoolTimeRate != 0)
            {
                fMaxCoolTime += fMaxCoolTime * iSkillCoolTimeRate * 0.01f;
                if (fMaxCoolTime < 0.0f)
                {
                    fMaxCoolTime = 0.0f;
                }
            }

            MaxCoolTime = fMaxCoolTime;
        }

        /// <summary>
        /// SubLevel accumulates across calls and offsets the index from SkillLevel, clamped to the
        /// last row: SkillLevel 3, SubLevel 2 and four rows give index 4, clamped to 3. The timer
        /// is then filled.
        /// </summary>
        public void AddSubLevel(int iLevel)
        {
            this.SubLevel += iLevel;
            int iIndex = this.SkillLevelSet + this.SubLevel - 1;
            if (iIndex >= this.DataInfo_SkillType.Skills.Count)
            {
                iIndex = this.DataInfo_SkillType.Skills.Count - 1;
            }

            this.DataInfo_Skill = this.DataInfo_SkillType.Skills[iIndex];

            this.MaxCoolTime = this.DataInfo_Skill.CoolTime;
            this.CurrentCoolTime = this.MaxCoolTime;
        }
    }
}

/*
 * Computes combat numbers: attack damage, critical hits, percent adjustments, durability-loss
 * rolls and per-level character stats. C9AttackParam.Make copies attacker and target stats from
 * avatar data into one parameter object. ComputeAttackDamage reads that object to roll weapon
 * damage, weigh it against defense, and apply skill scaling, elemental bonuses and resistances,
 * damage reduction and a critical roll. Percentages are stored as whole numbers, scaled by 0.01
 * and truncated to int at each step. Several helpers draw from JUtil.RandomRange, so repeated
 * calls can give different results.
 */
using log4net;
using System;
using System.Collections.Generic;

namespace Zensator.Game
{
    public static class JGameStatFormula
    {
        public static int ComputeAttackDamage(C9AttackParam attackParam, ref bool isCritical)
        {

            // A skill step index above the skill's step count aborts with -1. This return skips
            // the later floor of 1 and leaves isCritical untouched, so callers must check for it.
            if (attackParam.AttackSkill != null &&
                attackParam.AttackSkill.SkillIndices.Count > 0 &&
                attackParam.AttackSkill.SkillIndices.Count < attackParam.SkillIndex) return -1;

            int targetDef = 0;
            int attackerDamage = 0;

            // Only player attackers that use a ranged or skill attack with a sub-shoot item get an
            // extra roll, from the item's physical or magic range, added before the base roll.
            if (attackParam.PlayerObject == true)
            {
                if (attackParam.RangeAttack == true ||	// Range Attack, Skill Attack
                    attackParam.AttackSkill != null)
                {
                    if (attackParam.SubShootItem != null)
                    {
                        switch (attackParam.DamageType)
                        {
                            case eAvatarDamageElementType.Normal:
                                attackerDamage += JUtil.RandomRange(attackParam.SubShootItem.MinDD, attackParam.SubShootItem.MaxDD);
                                break;
                            case eAvatarDamageElementType.Magic:
                            case eAvatarDamageElementType.FD:
                            case eAvatarDamageElementType.WD:
                            case eAvatarDamageElementType.ED:
                            case eAvatarDamageElementType.SD:
                                attackerDamage += JUtil.RandomRange(attackParam.SubShootItem.MinMD, attackParam.SubShootItem.MaxMD);
                                break;
                        }
                    }
                }
            }

            switch (attackParam.DamageType)
            {
                case eAvatarDamageElementType.Normal:
                    // The variable holds a rolled value between the attacker's min and max, not
                    // the minimum. A nonzero percent rate then scales it: a roll of 80 with rate
                    // 25 gives 80 + 20 = 100.
                    int minDD = JUtil.RandomRange(attackParam.AttackerMinDD, attackParam.AttackerMaxDD);
                    if (0 < minDD && 0 != attackParam.AttackerDDRate)
                    {
                        minDD += (int)((minDD * attackParam.AttackerDDRate) * 0.01f);
                    }
                    attackerDamage += minDD;


                    // Negative defense is clamped to 0 before its percent rate is applied, so
                    // defense never raises damage.
                    targetDef = 0 < attackParam.TargetDDV ? attackParam.TargetDDV : 0;
                    if (0 < targetDef && 0 != attackParam.TargetDDVRate)
                    {
                        targetDef += (int)((targetDef * attackParam.TargetDDVRate) * 0.01f);
                    }
                    break;
                case eAvatarDamageElementType.Magic:
                case eAvatarDamageElementType.FD:
                case eAvatarDamageElementType.WD:
                case eAvatarDamageElementType.ED:
                case eAvatarDamageElementType.SD:
                    // All magic and elemental types roll the magic range and use magic defense,
                    // matching the physical branch step for step.
                    int minMD = JUtil.RandomRange(attackParam.AttackerMinMD, attackParam.AttackerMaxMD);
                    if (0 < minMD && 0 != attackParam.AttackerMDRate)
                    {
                        minMD += (int)((minMD * attackParam.AttackerMDRate) * 0.01f);
                    }
                    attackerDamage += minMD;


                    targetDef = 0 < attackParam.TargetMDV ? attackParam.TargetMDV : 0;
                    if (0 < targetDef && 0 != attackParam.TargetMDVRate)
                    {
                        targetDef += (int)((targetDef * attackParam.TargetMDVRate) * 0.01f);
                    }
                    break;
            }

            // Damage is attack squared over attack plus defense. Attack 100 against defense 100
            // gives 10000 / 200 = 50, and defense 0 leaves it at 100. The divisor becomes 1 when
            // the sum is 0, which avoids division by zero.
            int total = attackerDamage + targetDef == 0 ? 1 : attackerDamage + targetDef;

            // 대미지
            int realDamage = attackerDamage * attackerDamage / total;

            if (attackParam.AttackSkill != null)
            {
                // With a skill, the result becomes a flat AddDamage plus AddDamageRate percent of
                // the base. Base 50, AddDamage 10 and rate 120 give 10 + 60 = 70. A rate of 0
                // leaves only the flat part.
                realDamage = attackParam.AttackSkill.AddDamage + (int)((realDamage * attackParam.AttackSkill.AddDamageRate) * 0.01f);

                if (attackParam.AttackSkill.SkillType.IsActionSkill
                    && attackParam.AttackSkill.SkillIndices.Count > 0
                    && attackParam.SkillIndex > 0)
                {
                    // SkillIndex is 1-based, so index 1 reads the first step. The guard at the top
                    // keeps it within the step count. Zero or less skips this scaling.
                    float wDamageRate = attackParam.AttackSkill.SkillIndices[attackParam.SkillIndex - 1].DamageRate * 0.01f;
                    realDamage = (int)(realDamage * wDamageRate);
                }
            }

            int addElementDamage = 0;
            if (attackParam.UseItem == null) // 총은 속성 영향 안받는다.
            {
                int selfFire = attackParam.AttackerAttr.Fire;
                int selfWater = attackParam.AttackerAttr.Water;
                int selfEarth = attackParam.AttackerAttr.Earth;
                int selfSky = attackParam.AttackerAttr.Sky;

                // For elemental damage, the damage computed so far is folded into the matching
                // element, so it meets that element's resistance below.
                switch (attackParam.DamageType)
                {
                    case eAvatarDamageElementType.FD:
                        selfFire += realDamage;
                        break;
                    case eAvatarDamageElementType.WD:
                        selfWater += realDamage;
                        break;
                    case eAvatarDamageElementType.ED:
                        selfEarth += realDamage;
                        break;
                    case eAvatarDamageElementType.SD:
                        selfSky += realDamage;
                        break;
                }
                // The target resistance percent reduces the element proportionally, truncated after
                // scaling: resistance 50 against 40 fire gives 40 - 20 = 20.
                addElementDamage = (selfFire - (int)(selfFire * ((float)attackParam.TargetAttr.Fire) * 0.01f));
                addElementDamage += (selfWater - (int)(selfWater * ((float)attackParam.TargetAttr.Water) * 0.01f));
                addElementDamage += (selfEarth - (int)(selfEarth * ((float)attackParam.TargetAttr.Earth) * 0.01f));
                addElementDamage += (selfSky - (int)(selfSky * ((float)attackParam.TargetAttr.Sky) * 0.01f));
            }

            int totalDamage = realDamage + addElementDamage;

            // Elemental types keep only the element sum, because the damage was already added into
            // one element above. Counting it again would apply it twice.
            switch (attackParam.DamageType)
            {
                case eAvatarDamageElementType.FD:
                case eAvatarDamageElementType.WD:
                case eAvatarDamageElementType.ED:
                case eAvatarDamageElementType.SD:
                    totalDamage = addElementDamage;
                    break;
            }

            // Reduction is a percent of the current total. 200 with rate 25 gives 150. The floor
            // of 1 here applies only when a reduction rate is set.
            if (attackParam.TargetDamageDecRate != 0)
            {
                totalDamage -= (int)(totalDamage * ((float)attackParam.TargetDamageDecRate * 0.01f));
                totalDamage = Math.Max(1, totalDamage);
            }

            // isCritical is reset on every path past the -1 check. AttackerCri acts as a chance
            // within the 0 to 99 roll, and values of 0 or below skip the roll entirely.
            isCritical = false;
            if (attackParam.AttackerCri > 0 &&
                JUtil.RandomRange(0, 99) < attackParam.AttackerCri)
            {
                isCritical = true;
                totalDamage = CalculateCriticalDamage(totalDamage);
            }

            // Final floor of 1 also covers negative sums from resistances above 100.
            totalDamage = Math.Max(1, totalDamage);

            return totalDamage;
        }

        // Final Value
        public static int CalculateCriticalDamage(int nDamage)
        {
            // Critical damage is 1.5 times the damage, truncated, with a minimum of 1. For
            // example, 7 becomes 10.
            int wDamage = (int)(((float)nDamage) * 1.5f);
            wDamage = Math.Max(1, wDamage);
            return wDamage;
        }

        // Final Value
        public static int ComputeDamagePercentValue(int iOrg, int iRate)
        {
            // Subtracts iRate percent of iOrg: 200 with rate 30 gives 200 - 60 = 140. There is no
            // floor, so a rate above 100 gives a negative result.
            return iOrg - (int)(iOrg * ((float)iRate * 0.01f));
        }

        // 기본 값에 Percent
        public static int ComputeChildDamagePercentValue(int iBaseValue, float fParentRate, float fAddRate)
        {
            // Unlike the other helpers, these rates are fractions, not whole-number percents. Base
            // 100, parent 0.5 and add 0.2 give 50 + 10 = 60.
            int wRet = (int)(iBaseValue * fParentRate);
            return wRet + (int)(wRet * fAddRate);
        }

        public static float ComputeMDamageByMaxMp(int iMaxMP, bool bPvp)
        {
            // The result is half a percent of max MP in PvP and one percent otherwise, so 1000 MP
            // gives 5 or 10.
            if (bPvp) return iMaxMP * 0.005f;
            return iMaxMP * 0.01f;
        }

        public static bool ComputeAttackWeaponDurability(JDataInfo_Skill pAttackSkill)
        {
            // A skill's own rate replaces the game-wide attack rate rather than adding to it. The
            // result is true when a 0 to 100 roll falls below that rate.
            float wWeaponDurabilityDecreaseRate = JGameDataInfoManager.GameBase.AttackDurabilityDecreaseRate;
            if (pAttackSkill != null)
            {
                wWeaponDurabilityDecreaseRate = pAttackSkill.SkillType.DurabilityDecreaseRate;
            }
            if (JUtil.RandomRange(0f, 100f) < wWeaponDurabilityDecreaseRate)
            {
                return true;
            }
            return false;
        }

        public static eEquipItemSlot ComputeAttackDefanceDurability(eEquipItemSlot shieldSlot)
        {
            // If the durability roll hits, one slot is picked at random from the six armor slots
            // plus the shield slot when one is given. PS_CE_NONE serves both as the no-shield
            // input and as the no-loss result.
            float wDurabilityDecreaseRate = JGameDataInfoManager.GameBase.DamageDurabilityDecreaseRate;
            if (JUtil.RandomRange(0f, 100f) < wDurabilityDecreaseRate)
            {
                List<eEquipItemSlot> slotArray = new List<eEquipItemSlot>();
                slotArray.Add(eEquipItemSlot.Head);
                slotArray.Add(eEquipItemSlot.Chest);
                slotArray.Add(eEquipItemSlot.Shoulder);
                slotArray.Add(eEquipItemSlot.Palm);
                slotArray.Add(eEquipItemSlot.Leg);
                slotArray.Add(eEquipItemSlot.Foot);
                if (shieldSlot != eEquipItemSlot.PS_CE_NONE)
                {
                    slotArray.Add(shieldSlot);
                }
                // RandomRange excludes its maximum, so Count gives each slot equal odds.
                return slotArray[JUtil.RandomRange(0, slotArray.Count)];
            }
            return eEquipItemSlot.PS_CE_NONE;
        }

        public static void ComputeCharacterState(
                int iLevel,
                JDataInfo_AvatarClass pClassInfo,
                ref int iOutStr,
                ref int iOutInt,
                ref int iOutCon,
                ref int iOutWis)
        {
            iOutStr = pClassInfo.Str;
            iOutInt = pClassInfo.Int;
            iOutCon = pClassInfo.Con;
            iOutWis = pClassInfo.Wis;

            // A positive level replaces the class base values with level times the per-level
            // increase instead of adding to them, so the bases appear only at level 0 or below.
            if (iLevel > 0)
            {
                iOutStr = (iLevel * pClassInfo.StrIncrease);
                iOutInt = (iLevel * pClassInfo.IntIncrease);
                iOutCon = (iLevel * pClassInfo.ConIncrease);
                iOutWis = (iLevel * pClassInfo.WisIncrease);
            }
        }
    }

    /// <summary>
    /// Four element values. On the attacker they add elemental damage, and on the target
    /// ComputeAttackDamage reads them as percent resistances.
    /// </summary>
    public class C9AttackAttrParam
    {
        public int Fire;
        public int Water;
        public int Earth;
        public int Sky;

        public void SetData(int iF, int iW, int iE, int iS)
        {
            this.Fire = iF;
            this.Water = iW;
            this.Earth = iE;
            this.Sky = iS;
        }
    }

    public class C9AttackParam
    {
        /// <summary>
        /// Make overwrites this default with its skill argument, which may be null.
        /// ComputeAttackDamage checks for null before reading skill data.
        /// </summary>
        public JDataInfo_Skill AttackSkill = new JDataInfo_Skill();
        public JDataInfo_Item SubShootItem;
        /// <summary>
        /// UseItem is never assigned by Make, so params built there stay null and count as
        /// non-item attacks that receive elemental damage.
        /// </summary>
        public JDataInfo_Item UseItem;
        public int SkillIndex;
        public bool RangeAttack;
        public bool PlayerObject;
        public int AttackerMinDD;
        public int AttackerMaxDD;
        public int AttackerMinMD;
        public int AttackerMaxMD;
        public C9AttackAttrParam AttackerAttr = new C9AttackAttrParam();
        public int TargetDDV;
        public int TargetMDV;
        public int TargetDamageDecRate;
        public C9AttackAttrParam TargetAttr = new C9AttackAttrParam();
        public int AttackerCri;
        public int AttackerDDRate;
        public int AttackerMDRate;
        public int TargetDDVRate;
        public int TargetMDVRate;

        public eAvatarDamageElementType DamageType;

        /// <summary>
        /// Make reads all stats at call time, so later changes to either avatar do not affect the
        /// returned object.
        /// </summary>
        public static C9AttackParam Make(JNetData_Avatar pAttackInfo, JNetData_Avatar pTargetInfo, bool bPlayerAttacker, JDataInfo_Skill pAttackSkill, JNetData_Item pItemInfo, eHandType iHandType, bool bRangeAttack)
        {
            C9AttackParam wParam = new C9AttackParam();

            wParam.AttackSkill = pAttackSkill;
            wParam.RangeAttack = bRangeAttack;
            wParam.PlayerObject = bPlayerAttacker;

            // Sub-shoot items are recorded only for player attackers. For others the item argument
            // is ignored.
            if (wParam.PlayerObject == true)
            {
                if (null != pItemInfo)
                {
                    wParam.SubShootItem = pItemInfo.DataInfo;
                }
            }

            // Physical damage comes from the per-hand arrays indexed by hand type. Magic damage
            // comes from base stats whatever the hand.
            wParam.AttackerMinDD = pAttackInfo.MinDD[(int)iHandType];
            wParam.AttackerMaxDD = pAttackInfo.MaxDD[(int)iHandType];
            wParam.AttackerMinMD = pAttackInfo.BaseStat.MinMD;
            wParam.AttackerMaxMD = pAttackInfo.BaseStat.MaxMD;

            wParam.AttackerAttr.SetData(pAttackInfo.BaseStat.FDD, pAttackInfo.BaseStat.WDD, pAttackInfo.BaseStat.EDD, pAttackInfo.BaseStat.SDD);
            wParam.AttackerCri = pAttackInfo.BaseStat.CRI;

            wParam.TargetDDV = pTargetInfo.BaseStat.DDV;
            wParam.TargetMDV = pTargetInfo.BaseStat.MDV;
            wParam.TargetAttr.SetData(pTargetInfo.BaseStat.FDV, pTargetInfo.BaseStat.WDV, pTargetInfo.BaseStat.EDV, pTargetInfo.BaseStat.SDV);
            wParam.TargetDamageDecRate = pTargetInfo.InstanceInfo.DamageReduceRate;

            // The percent stats named MinDD and MinMD become the damage rates applied to the
            // rolled damage in ComputeAttackDamage.
            wParam.AttackerDDRate = pAttackInfo.PercentStat.MinDD;
            wParam.AttackerMDRate = pAttackInfo.PercentStat.MinMD;
            wParam.TargetDDVRate = pTargetInfo.PercentStat.DDV;
            wParam.TargetMDVRate = pTargetInfo.PercentStat.MDV;

            return wParam;
        }
    }

    public class JFieldEventDefinition
    {
        public const int C9EXECUTE_RANDOM_VALUE = 1000;
        public const int C9TEAM_TYPE_MONSTER_TEAM = 10003;
        public const C9StageGamePanelType C9_CLICK_CLOSE_PANEL_START = C9StageGamePanelType.C9SGPT_INVENTORY_PANEL;
        public const C9StageGamePanelType C9_CLICK_CLOSE_PANEL_END = C9StageGamePanelType.C9SGPT_SELECT_PCFUNC_PANEL;
        public const C9StageGamePanelType C9_CLICK_NOT_CLOSE_PANEL_START = C9StageGamePanelType.C9SGPT_ENCHANT_PANEL;
        public const C9StageGamePanelType C9_CLICK_NOT_CLOSE_PANEL_END = C9StageGamePanelType.C9SGPT_STAGE_MAP_PANEL;
    }
}

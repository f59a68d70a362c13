/*
 * Tracks one timed status effect on an avatar and writes its effect into the avatar's network stat
 * data. Update counts RemainTime down each frame and, when DotItv is positive, re-runs Apply as a
 * periodic tick, returning false once the state has expired or has no target. Apply(true) adds the
 * configured values and Apply(false) runs the same switch with the values negated, so stat changes
 * are undone by the same arithmetic. Cases that break then go through ApplyProcessClient and
 * refresh animation speed, character state, cooldowns and, for the local player, the stat panel.
 * SpawnRemoveEffects plays the one-shot removal effects.
 */
using Zensator.Network;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq.Expressions;
using System;
using UnityEngine;


namespace Zensator.Game
{
    public class JAvatarAbnormalState
    {
        public const int MAX_ABN_EFFECT_COUNT = 10;

        /// <summary>
        /// Avatar whose NetData and AvatarStatus Apply mutates; Update, Apply and
        /// ApplyProcessClient stop early when it is null, and SpawnRemoveEffects then spawns
        /// nothing.
        /// </summary>
        public JAvatar TargetAvatar;
        
        /// <summary>
        /// Its Key is cast to eAbnormalStateType to pick the branch in Apply and
        /// ApplyProcessClient, so it must be set before either runs.
        /// </summary>
        public JDataInfo_AbnormalType DataInfoAbnormalType;
        /// <summary>
        /// Supplies the Value*Min values for value1 to value3 only when DataInfoAbnormal is null,
        /// since Apply overwrites them from DataInfoAbnormal afterwards.
        /// </summary>
        public JDataInfo_ItemOption DataInfoItemOption;
        /// <summary>
        /// AbnormalKey and MaxStackCount read through this without a null check, so it must be
        /// assigned before they are read.
        /// </summary>
        public JDataInfo_Abnormal DataInfoAbnormal;
        public JDataInfo_Skill DataInfoSkill;
        
        public int Level;
        /// <summary>
        /// Together with DataInfoAbnormalType, picks which entry to remove from the attack abnormal
        /// lists when an ABN_ATTACK_* state is undone.
        /// </summary>
        public int GroupID;

        public int AbnormalKey { get { return DataInfoAbnormal.Key; } }
        public int MaxStackCount { get { return DataInfoAbnormal.MaxStackCount; } }
        /// <summary>
        /// Starts at 1 and multiplies the bleed damage in Apply, so a stack of 3 deals three times
        /// the single-stack amount.
        /// </summary>
        public int CurrentStack = 1;

        public eAbnormalStateType AbnormalStateType { get { return (eAbnormalStateType)DataInfoAbnormalType.Key; } }
        
        /// <summary>
        /// Looked up in TargetAvatar.CurrentField to find the source avatar for the drain cases.
        /// </summary>
        public long AttackerID;
        
        public float Duration;
        public float RemainTime;
        /// <summary>
        /// Seconds between periodic ticks; zero or negative disables ticking in Update.
        /// </summary>
        public float DotItv;
        /// <summary>
        /// Time accumulated since the last tick; reset to 0 on each tick.
        /// </summary>
        protected float _dotDelay;
        
        public Vector3 Position;
        public float Rotation;
        public Sprite Icon;

        public List<long> EffectIDs = new List<long>();
        
        /// <summary>
        /// A non-positive Duration means no running timer, which also keeps Progress from dividing
        /// by zero.
        /// </summary>
        public bool IsUpdate { get { return 0f < Duration; } }
        public float Progress { 
            get 
            {

                if (IsUpdate == false)
                    return 0f;
                // Fraction elapsed: Duration 10 and RemainTime 4 give 1 - 0.4 = 0.6.
                return 1f - (RemainTime / Duration);
            }
        }

        /// <summary>
        /// Advances the timer by deltaTime and fires a tick when due; returns false when there is
        /// no target or the time has run out, true while the state should stay active.
        /// </summary>
        public bool Update(float deltaTime)
        {
            if (TargetAvatar == null)
                return false;
            
            RemainTime -= deltaTime;
            // Expiry is checked before the tick, so the frame that ends the duration fires no
            // final tick.
            if (RemainTime <= 0f)
                return false;

            if (0f < DotItv)
            {
                _dotDelay += deltaTime;
                if (DotItv <= _dotDelay)
                {
                    // Ticks re-apply with bContinueSet true so ApplyProcessClient neither restarts
                    // nor melts the frozen state, and with iDamage 0 so ABS_HP does nothing.
                    Apply(true, true, 0);
                    // The delay is reset rather than reduced by DotItv, so overshoot is dropped:
                    // with DotItv 1 and frames of 0.6 s, ticks fire at 1.2 s and 2.4 s.
                    _dotDelay = 0f;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds (bDoApply true) or removes (false) this state's effect on the target; removal
        /// reruns the same arithmetic with negated values, so stat cases return to their prior
        /// values when the same data and base stats are used. iDamage is consulted only by ABS_HP.
        /// </summary>
        public void Apply(bool bDoApply = true, bool bContinueSet = false, int iDamage = 0)
        {
            if (TargetAvatar == null)
                return;

            // NetData holds the stat blocks edited below; AvatarStatus supplies live HP and the
            // state-removal calls.
            var netAvatar = TargetAvatar.NetData;
            var avatarStatus = TargetAvatar.AvatarStatus;
            
            var value1 = 0;
            var value2 = 0;
            var value3 = 0f;
            // Item-option values are the fallback; abnormal data, when present, overrides all
            // three.
            if (DataInfoItemOption != null)
            {
                value1 = DataInfoItemOption.Value1Min;
                value2 = DataInfoItemOption.Value2Min;
                value3 = DataInfoItemOption.Value3Min;
                
            }
            if (DataInfoAbnormal != null)
            {
                // CustomParam1 and CustomParam2 are truncated to int; CustomParam3 keeps its
                // fraction.
                value1 = (int)DataInfoAbnormal.CustomParam1;
                value2 = (int)DataInfoAbnormal.CustomParam2;
                value3 =      DataInfoAbnormal.CustomParam3;
            }

            // Negating here turns every "+=" below into the matching undo, and every "-=" in a
            // DEC_ case into an add back.
            if (bDoApply == false)
            {
                value1 *= -1;
                value2 *= -1;
                value3 *= -1;
            }

            switch (AbnormalStateType)
            {
                case eAbnormalStateType.DEC_TOTDMGRATE:
                    netAvatar.InstanceInfo.DamageReduceRate += value1;
                    break;

                case eAbnormalStateType.INC_DD:
                    netAvatar.PercentStat.MinDD += value1;
                    // With a 0 percent, AddTargetPercentValue2 takes nothing from the base stats
                    // and just adds value2 flat to both PlusStat.MinDD and MaxDD.
                    AddTargetPercentValue2(ref netAvatar.PlusStat.MinDD,
                        ref netAvatar.PlusStat.MaxDD,
                        netAvatar.BaseStat.MinDD,
                        netAvatar.BaseStat.MaxDD,
                        0f,
                        value2);
                    break;

                case eAbnormalStateType.DEC_DD:
                    netAvatar.PercentStat.MinDD -= value1;
                    AddTargetPercentValue2(ref netAvatar.PlusStat.MinDD,
                        ref netAvatar.PlusStat.MaxDD,
                        netAvatar.BaseStat.MinDD,
                        netAvatar.BaseStat.MaxDD,
                        0f,
                        -value2);
                    break;

                case eAbnormalStateType.INC_DDV:
                    netAvatar.PercentStat.DDV += value1;
                    // Adds value1 percent of BaseStat.DDV plus value2 flat: base 200, value1 10,
                    // value2 5 adds 20 + 5 = 25.
                    AddTargetPercentValue1(ref netAvatar.PlusStat.DDV,
                        netAvatar.BaseStat.DDV,
                        value1,
                        value2);
                    break;

                case eAbnormalStateType.DEC_DDV:
                    netAvatar.PercentStat.DDV -= value1;
                    // Negated arguments make the shared helper subtract; on removal value1 and
                    // value2 are already negative, so these become positive.
                    AddTargetPercentValue1(ref netAvatar.PlusStat.DDV,
                        netAvatar.BaseStat.DDV,
                        -value1,
                        -value2);
                    break;

                case eAbnormalStateType.INC_MDV:
                    netAvatar.PercentStat.MDV += value1;
                    AddTargetPercentValue1(ref netAvatar.PlusStat.MDV,
                        netAvatar.BaseStat.MDV,
                        value1,
                        value2);
                    break;

                case eAbnormalStateType.DEC_MDV:
                    netAvatar.PercentStat.MDV -= value1;
                    AddTargetPercentValue1(ref netAvatar.PlusStat.MDV,
                        netAvatar.BaseStat.MDV,
                        -value1,
                        -value2);
                    break;

                // Cases that return skip ApplyProcessClient and all refresh steps at the end of
                // Apply.
                case eAbnormalStateType.APL_DMG:
                    return;

                // These change no stats here but break, so ApplyProcessClient still runs; APL_SDD
                // sends a stun there.
                case eAbnormalStateType.APL_FDD:
                case eAbnormalStateType.APL_WDD:
                case eAbnormalStateType.APL_EDD:
                case eAbnormalStateType.APL_SDD:
                    break;

                case eAbnormalStateType.INC_MSP:
                    // value1 is scaled by 0.1 before use as a percent: value1 50 gives 5 percent,
                    // so a base MSP of 100 gains 5.
                    AddTargetPercentValue1(ref netAvatar.PlusStat.MSP,netAvatar.BaseStat.MSP, (((float)value1) * .1f), 0);
                    break;

                case eAbnormalStateType.DEC_MSP:
                    AddTargetPercentValue1(ref netAvatar.PlusStat.MSP, netAvatar.BaseStat.MSP, (((float)-value1) * .1f), 0);
                    break;

                case eAbnormalStateType.INC_ASP:
                    AddTargetPercentValue1(ref netAvatar.PlusStat.ASP, netAvatar.BaseStat.ASP, (((float)value1) * .1f), 0);
                    break;

                case eAbnormalStateType.DEC_ASP:
                    AddTargetPercentValue1(ref netAvatar.PlusStat.ASP, netAvatar.BaseStat.ASP, (((float)-value1) * .1f), 0);
                    break;

                case eAbnormalStateType.INC_STR:
                    // Attribute cases add value1 directly with no scaling; the DEC_ cases subtract
                    // it.
                    netAvatar.PlusStr += value1;
                    break;

                case eAbnormalStateType.DEC_STR:
                    netAvatar.PlusStr -= value1;
                    break;

                case eAbnormalStateType.INC_INT:
                    netAvatar.PlusInt += value1;
                    break;

                case eAbnormalStateType.DEC_INT:
                    netAvatar.PlusInt -= value1;
                    break;

                case eAbnormalStateType.INC_CON:
                    netAvatar.PlusCon += value1;
                    break;

                case eAbnormalStateType.DEC_CON:
                    netAvatar.PlusCon -= value1;
                    break;

                case eAbnormalStateType.INC_WIS:
                    netAvatar.PlusWis += value1;
                    break;

                case eAbnormalStateType.DEC_WIS:
                    netAvatar.PlusWis -= value1;
                    break;

                case eAbnormalStateType.INC_MAXHP:
                    // Only PlusStat changes here; the current HP and MP fields are not touched by
                    // the max-value cases.
                    netAvatar.PlusStat.HP += value1;
                    break;

                case eAbnormalStateType.DEC_MAXHP:
                    netAvatar.PlusStat.HP -= value1;
                    break;

                case eAbnormalStateType.INC_MAXMP:
                    netAvatar.PlusStat.MP += value1;
                    break;

                case eAbnormalStateType.DEC_MAXMP:
                    netAvatar.PlusStat.MP -= value1;
                    break;

                case eAbnormalStateType.INC_RCVHP:
                    netAvatar.PlusStat.HPR += value1;
                    break;

                case eAbnormalStateType.DEC_RCVHP:
                    netAvatar.PlusStat.HPR -= value1;
                    break;

                case eAbnormalStateType.INC_RCVMP:
                    netAvatar.PlusStat.MPR += value1;
                    break;

                    // 회복.
                case eAbnormalStateType.RCV_HP:
                    {
                        // Recovery is one-way: removal does nothing, and no refresh steps run.
                        if (bDoApply == false)
                            return;
                        // Percent of base HP plus flat: base 1000, value1 5, value2 20 heals 50 +
                        // 20 = 70, after which HP is capped at BaseStat.HP.
                        var iUp = ((int)((netAvatar.BaseStat.HP * value1) * 0.01f)) + value2;
                        netAvatar.HP += iUp;
                        if (netAvatar.BaseStat.HP < netAvatar.HP)
                            netAvatar.HP = netAvatar.BaseStat.HP;
                        JLogger.WriteFormat("AbnormalState::Apply - RCV_HP 체력회복량: [{0}]", iUp);
                        return;
                    }

                case eAbnormalStateType.RCV_MP:
                    {
                        if (bDoApply == false)
                            return;
                        // Same formula for MP, capped at BaseStat.MP.
                        var iUp = ((int)((netAvatar.BaseStat.MP * value1) * 0.01f)) + value2;
                        netAvatar.MP += iUp;
                        if (netAvatar.BaseStat.MP < netAvatar.MP)
                            netAvatar.MP = netAvatar.BaseStat.MP;
                        JLogger.WriteFormat("AbnormalState::Apply - RCV_MP 마나회복량: [{0}]", iUp);
                        return;
                    }

                // Element
                case eAbnormalStateType.INC_FDV:
                    netAvatar.PlusStat.FDV += value1;
                    break;

                case eAbnormalStateType.DEC_FDV:
                    netAvatar.PlusStat.FDV -= value1;
                    break;

                case eAbnormalStateType.INC_WDV:
                    netAvatar.PlusStat.WDV += value1;
                    break;

                case eAbnormalStateType.DEC_WDV:
                    netAvatar.PlusStat.WDV -= value1;
                    break;

                case eAbnormalStateType.INC_EDV:
                    netAvatar.PlusStat.EDV += value1;
                    break;

                case eAbnormalStateType.DEC_EDV:
                    netAvatar.PlusStat.EDV -= value1;
                    break;

                case eAbnormalStateType.INC_SDV:
                    netAvatar.PlusStat.SDV += value1;
                    break;

                case eAbnormalStateType.DEC_SDV:
                    netAvatar.PlusStat.SDV -= value1;
                    break;

                case eAbnormalStateType.APL_POISON:
                    {
                        JGameStatFormula.ComputeDamagePercentValue(value1, netAvatar.BaseStat.EDV);
                    }
                    return;

                case eAbnormalStateType.APL_BLEED:
                    {
                        // Bleed deals damage only on apply, which includes each tick from Update;
                        // removal changes nothing.
                        if (bDoApply)
                        {
                            // The int cast covers percent of MaxHP plus flat, then the stack
                            // multiplies: MaxHP 2000, value1 3, value2 10, stack 2 gives (60 + 10)
                            // * 2 = 140.
                            var tDamage = (int)((((float)avatarStatus.MaxHP * value1) * 0.01f) + value2) * CurrentStack;
                            avatarStatus.HP -= tDamage;
                            JEventHandler.ExecuteEvent(TargetAvatar, "OnDamage");

                            // Zero or below marks the target dead through its action controller.
                            if (avatarStatus.HP <= 0)
                            {
                                TargetAvatar.ActionScriptController.SetDead(true, 0);
                                TargetAvatar.CurrentField.FindAvatar(AttackerID);
                            }                            
                        }
                    }
                    return;

                    // status and action 
                case eAbnormalStateType.APL_CURSE:
                    {
                        // Shifts all four attributes by value1 together; removal shifts them back
                        // through the negation above.
                        netAvatar.PlusStr += value1;
                        netAvatar.PlusInt += value1;
                        netAvatar.PlusCon += value1;
                        netAvatar.PlusWis += value1;
                    }
                    break;

                case eAbnormalStateType.RMV_ABN:
                    {
                        // Removing states is a one-shot action; undoing it does nothing.
                        if (bDoApply == false)
                            return;
                        // value1 0, 1 and 2 select bulk removals; any other value1 goes with
                        // value2 to RemoveAbnormalState.
                        switch (value1)
                        {
                            case 0:
                                avatarStatus.RemoveAllAbnormalStates();
                                break;

                            case 1:
                                avatarStatus.RemoveBuffAbnormalStates(true);
                                break;

                            case 2:
                                avatarStatus.RemoveBuffAbnormalStates(false);
                                break;

                            default:
                                avatarStatus.RemoveAbnormalState(value1, value2);
                                break;
                        }
                    }
                    return;

                case eAbnormalStateType.UBL_SKILL:
                    {
                        // Flag cases set the flag to bDoApply: true on apply, false on removal.
                        netAvatar.InstanceInfo.DisableSkill = bDoApply;
                    }
                    break;

                case eAbnormalStateType.INC_COOLTIME:
                    netAvatar.InstanceInfo.Skill_CoolTimeRate += value1;
                    break;

                case eAbnormalStateType.DEC_COOLTIME:
                    netAvatar.InstanceInfo.Skill_CoolTimeRate -= value1;
                    break;

                case eAbnormalStateType.APL_INVINCIBLE:
                    {
                        netAvatar.InstanceInfo.Invincible = bDoApply;
                    }
                    break;

                case eAbnormalStateType.APL_SUPERARMOR:
                    {
                        netAvatar.InstanceInfo.SuperArmor = bDoApply;
                    }
                    break;

                case eAbnormalStateType.IMN_ABN:
                    {
                        var eAntiType = eAbnormalStateAntiType.Debuff;
                        // value1 was negated on removal, so it is negated back here to select the
                        // same anti type as on apply.
                        switch (bDoApply ? value1 : -value1)
                        {
                            case 0:
                                eAntiType = eAbnormalStateAntiType.All;
                                break;
                            case 1:
                                eAntiType = eAbnormalStateAntiType.Buff;
                                break;
                            case 2:
                                eAntiType = eAbnormalStateAntiType.Debuff;
                                break;
                            default:
                                // For codes other than 0 to 2, value2, restored the same way, is
                                // cast to the anti type itself.
                                eAntiType = (eAbnormalStateAntiType)(bDoApply ? value2 : -value2);
                                break;
                        }

                        var dictionary = netAvatar.AntiAbnormalStates;
                        // The dictionary holds a count per anti type: each apply increments it,
                        // each removal decrements it and deletes the entry at zero, so two
                        // overlapping immunities of one type last until both are removed.
                        var antiType = dictionary.GetValue<eAbnormalStateAntiType, int>(eAntiType, 0);
                        if (bDoApply == true)
                        {
                            netAvatar.AntiAbnormalStates[eAntiType] = ++antiType;
                        }
                        else
                        {
                            // Removing a type with no entry is ignored, so the count never goes
                            // below zero.
                            if (dictionary.ContainsKey(eAntiType))
                            {
                                if (--antiType <= 0)
                                {
                                    dictionary.Remove(eAntiType);
                                }
                                else
                                {
                                    dictionary[eAntiType] = antiType;
                                }
                            }
                        }
                    }
                    break;

                case eAbnormalStateType.ABS_HP:
                    {
                        var attacker = TargetAvatar.CurrentField.FindAvatarActionScriptController(AttackerID);
                        // Requires a found attacker that is not the target and a positive iDamage;
                        // ticks from Update pass 0.
                        if (bDoApply == true && attacker && 0 < iDamage && attacker != TargetAvatar)
                        {
                            JGameStatFormula.ComputeDamagePercentValue(value1, netAvatar.BaseStat.MDV);
                        }
                    }
                    return;

                case eAbnormalStateType.ABS_MP:
                    {
                        var attacker = TargetAvatar.CurrentField.FindAvatarActionScriptController(AttackerID);
                        // Moves value1 MP on apply only: the target's MP is floored at 0 and the
                        // attacker's gain is capped at its BaseStat.MP.
                        if (bDoApply == true && attacker)
                        {
                            var attackerNetAvatar = attacker.NetData;
                            netAvatar.MP -= value1;
                            if (netAvatar.MP < 0)
                                netAvatar.MP = 0;
                            attackerNetAvatar.MP += value1;
                            if (attackerNetAvatar.MP > attackerNetAvatar.BaseStat.MP)
                                attackerNetAvatar.MP = attackerNetAvatar.BaseStat.MP;
                        }
                    }
                    break;

                case eAbnormalStateType.CHG_TARGETRNG:
                    // The CHG_ cases add value1 to a rate, so a negative data value lowers it.
                    netAvatar.InstanceInfo.ShootRangeRate += value1;
                    break;

                case eAbnormalStateType.CHG_PIERCE:
                    netAvatar.InstanceInfo.PiercingRate += value1;
                    break;

                case eAbnormalStateType.CHG_MPSPRATE:
                    netAvatar.InstanceInfo.ManaReduceRate += value1;
                    break;

                case eAbnormalStateType.CHG_CSPRATE:
                    netAvatar.InstanceInfo.CastingRate += value1;
                    break;

                case eAbnormalStateType.SUMMON_NPC:
                    {
                        TargetAvatar.CurrentField.FindAvatarActionScriptController(AttackerID);
                    }
                    return;

                case eAbnormalStateType.NPC_DEATH:
                    return;

                case eAbnormalStateType.INC_CRI:
                    netAvatar.PlusStat.CRI += value1;
                    break;

                case eAbnormalStateType.INC_MD:
                    netAvatar.PercentStat.MinMD += value1;
                    break;

                case eAbnormalStateType.DEC_MD:
                    netAvatar.PercentStat.MinMD -= value1;
                    break;

                case eAbnormalStateType.INC_GUARD:
                    netAvatar.InstanceInfo.IncGuardValue += value1;
                    break;

                case eAbnormalStateType.INC_RCV_GUARD:
                    netAvatar.InstanceInfo.IncRecvGuard += value1;
                    break;

                case eAbnormalStateType.RETURN_POSITION:
                    return;

                case eAbnormalStateType.INC_FDD:
                    netAvatar.PlusStat.FDD += value1;
                    break;

                case eAbnormalStateType.DEC_FDD:
                    netAvatar.PlusStat.FDD -= value1;
                    break;

                case eAbnormalStateType.INC_WDD:
                    netAvatar.PlusStat.WDD += value1;
                    break;

                case eAbnormalStateType.DEC_WDD:
                    netAvatar.PlusStat.WDD -= value1;
                    break;

                case eAbnormalStateType.INC_EDD:
                    netAvatar.PlusStat.EDD += value1;
                    break;

                case eAbnormalStateType.DEC_EDD:
                    netAvatar.PlusStat.EDD -= value1;
                    break;

                case eAbnormalStateType.INC_SDD:
                    netAvatar.PlusStat.SDD += value1;
                    break;

                case eAbnormalStateType.DEC_SDD:
                    netAvatar.PlusStat.SDD -= value1;
                    break;

                case eAbnormalStateType.ABN_ATTACK_TARGET:
                case eAbnormalStateType.ABN_ATTACK_SELF:
                    {
                        // ABN_ATTACK_TARGET and ABN_ATTACK_SELF share this logic and differ only
                        // in which NetData list they edit.
                        var list = AbnormalStateType == eAbnormalStateType.ABN_ATTACK_TARGET ? netAvatar.AttackTargetAbnormalStates : netAvatar.AttackSelfAbnormalStates;
                        if (bDoApply == true)
                        {
                            // DataInfoAbnormal and DataInfoSkill are dereferenced here, so both
                            // must be set for these types.
                            list.Add(new JNetData_AbnormalState
                            {
                                AbnormalKey = DataInfoAbnormal.Key,
                                SkillKey = DataInfoSkill.Key,
                                AbnormalStateType = AbnormalStateType
                            });
                        }
                        else
                        {
                            // Removes only the first entry matching both type data and GroupID, so
                            // one removal undoes one apply.
                            for (var i=0; i<list.Count; i++)
                            {
                                if (list[i].DataInfoAbnormalType == DataInfoAbnormalType && list[i].GroupID == GroupID)
                                {
                                    list.RemoveAt(i);
                                    break;
                                }
                            }
                        }
                    }
                    break;

                case eAbnormalStateType.ABN_DAMAGE_SELF:
                    {
                    }
                    break;

                case eAbnormalStateType.ETN_MAXHP:
                    {
                    }
                    break;
               
                case eAbnormalStateType.ETN_MAXMP:
                    {
                    }
                    break;

                case eAbnormalStateType.SET_MANA_SHIELD:
                    {
                    }
                    break;
            }
            // Passes RemainTime as the duration, so a freeze applied to a partly elapsed state
            // lasts only the time still left.
            ApplyProcessClient(RemainTime, bDoApply, bContinueSet);

            // These refresh steps run after every case that breaks, removals included, so
            // animation speed, character state and cooldowns follow the new values.
            var appearance = TargetAvatar.AvatarAnimator;
            var animationSpeedRate = appearance.GetAddAnimationSpeedRate();
            appearance.ResetCharacterSceneAniSpeed(animationSpeedRate);
            avatarStatus.ComputeCharacterState(false);
            TargetAvatar.SkillController.ComputeCoolTime(netAvatar.InstanceInfo.Skill_CoolTimeRate);   
            // Only the locally controlled player's stat panel is told to refresh.
            if (TargetAvatar.AvatarID == JMessageManager.GetControlPlayerID())
            {
                JEventHandler.ExecuteEvent(JGameEvents.OnProcessClientTypeType_RefreshCharacterStatPanel, (int)eCommandType.COMMAND_ABNORMAL);
            }
        }

        /// <summary>
        /// Handles the client-visible part of a state after Apply's stat switch; duration is used
        /// only for the ice state.
        /// </summary>
        public void ApplyProcessClient(float duration, bool bDoApply = true, bool bContinueSet = false)
        {
            if (TargetAvatar == null)
                return;

            var netAvatar = TargetAvatar.NetData;
            var actionController = TargetAvatar.ActionScriptController;
            var avatarStatus = TargetAvatar.AvatarStatus;
            
            switch (AbnormalStateType)
            {
                case eAbnormalStateType.APL_SDD:
                    {
                        // The stun is sent only on apply, for a living target this client has
                        // control authority over, with a fixed 5f argument.
                        if (bDoApply && TargetAvatar.IsLive && TargetAvatar.HasControlAuthority)
                        {
                            JAvatarActionScriptController.SendStunValue(actionController, (int)eNetActionTypeType.STUN_2, 5f);
                        }
                    }
                    break;

                case eAbnormalStateType.APL_STUN:
                    break;

                case eAbnormalStateType.APL_FROZEN:
                    {
                        if (TargetAvatar.IsLive)
                        {
                            if (bDoApply)
                            {
                                // bContinueSet true, as on periodic ticks, skips this so an
                                // ongoing freeze is neither restarted nor melted.
                                if (bContinueSet == false)
                                    avatarStatus.SetIceState(duration);
                            }
                            else
                            {
                                if (bContinueSet == false)
                                    avatarStatus.MeltIceState();
                            }
                        }
                    }
                    break;

                case eAbnormalStateType.SET_MANA_SHIELD:
                    // The mana shield flag is set here; Apply's case for it is empty and only
                    // breaks into this call.
                    netAvatar.InstanceInfo.ManaShield = bDoApply;
                    break;
            }
        }

        /// <summary>
        /// Adds fPercentValue percent of iOrgValue, truncated toward zero, then iPlusValue: base 95
        /// at 5 percent adds 4 (4.75 truncated). Truncation is symmetric, so apply then removal
        /// with the same base cancels exactly.
        /// </summary>
        public void AddTargetPercentValue1(ref int iNewValue, int iOrgValue, float fPercentValue, int iPlusValue)
        {
            var iPlus = (int)(((float)iOrgValue * fPercentValue) * 0.01f);
            iNewValue += iPlus;

            iNewValue += iPlusValue;
        }

        /// <summary>
        /// Float overload, chosen when the target field is float: same formula without truncation,
        /// so base 95 at 5 percent adds 4.75.
        /// </summary>
        public void AddTargetPercentValue1(ref float fNewValue, float fOrgValue, float fPercentValue, int iPlusValue)
        {
            var fPlus = (float)(((float)fOrgValue * fPercentValue) * 0.01f);
            fNewValue += fPlus;

            fNewValue += iPlusValue;
        }

        /// <summary>
        /// Applies one percent separately to two base values, each truncated, and the same flat
        /// amount to both, keeping a min/max pair in step.
        /// </summary>
        public void AddTargetPercentValue2(ref int iNewValue1, ref int iNewValue2, int iOrgValue1, int iOrgValue2, float fPercentValue, int iPlusValue)
        {
            var iPlus1 = (int)(((float)iOrgValue1 * fPercentValue) * 0.01f);
            var iPlus2 = (int)(((float)iOrgValue2 * fPercentValue) * 0.01f);
            iNewValue1 += iPlus1;
            iNewValue2 += iPlus2;

            iNewValue1 += iPlusValue;
            iNewValue2 += iPlusValue;
        }

        /// <summary>
        /// Clears EffectIDs, then spawns each configured removal effect on the target once,
        /// awaiting each spawn before starting the next; nothing is spawned without type data or a
        /// target.
        /// </summary>
        public async Task SpawnRemoveEffects()
        {
            EffectIDs.Clear();
            if (DataInfoAbnormalType != null && TargetAvatar != null)
            {
                for (var i = 0; i < DataInfoAbnormalType.RemoveEffects.Count; i++)
                {
                    var item = DataInfoAbnormalType.RemoveEffects[i];
                    var option = new JEffectCreateOption();
                    option.EffectName = item.EffectFile;
                    option.Position = item.Position;
                    option.Rotation = item.Rotation.ToQuaternion();
                    option.Scale = item.Scale;
                    option.OwnerPawn = TargetAvatar;
                    option.BoneName = item.BoneName;
                    option.eAddType = EFF_ADD_TYPE.EFF_ADD_ONCE;
                    
                    await JFieldEffectManager.Instance.SpawnAsync(option);
                }
            }
        }
    }
}

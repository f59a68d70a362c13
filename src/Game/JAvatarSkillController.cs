/*
 * Keeps an avatar's learned skills in one list and handles learning, lookup, use checks, use,
 * cooldowns and cast timing. Learning goes through AddLearnSkill, which either creates a
 * JAvatarSkill or raises the level of an entry of the same type, running ApplyPassiveSkill around
 * the change. Use runs TryUseSkill, then CanUseSkill (mana, cooldown and supply items), then the
 * action-chart lookup, then UseSkill. In network mode UseSkill sends server events; offline it
 * spends MP and applies effects locally. Either way it then sets the cooldown and starts a cast.
 * SetCastingTime starts the cast, UpdateCastingTime advances it and IsCastingTimeEnd reads it,
 * while Update ticks every skill.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

namespace Zensator.Game
{
    public class JAvatarSkillController : JAvatarComponent
    {
        /// <summary>
        /// This is a lazy LINQ query, re-run against the current list on each enumeration, and it
        /// yields the skills whose cooldown is not full.
        /// </summary>
        public IEnumerable<JAvatarSkill> CurrentCoolTimeSkills
        {
            get { return _learnSkillList.Where(s => !s.IsFullCoolTime); }
        }

        /// <summary>
        /// AddLearnSkill keeps one entry per skill type by raising an existing entry's level, while
        /// AddPlayerSkill appends with no such check. Order is insertion order unless
        /// LearnAllSkills sorts it in editor mode.
        /// </summary>
        private List<JAvatarSkill> _learnSkillList = new List<JAvatarSkill>();

        public C9ManaShieldInfo _manaShieldInfo = new C9ManaShieldInfo();

        public eActionChartSkillUsable UseSkillType;

        public int _currentRoundSkillIndex;
        public float _castingTime, _maxCastingTime;
        string _skillInfoFile;

        public int SkillCount
        {
            get { return _learnSkillList.Count; }
        }

        /// <summary>
        /// Ticks every learned skill once per call, in list order.
        /// </summary>
        public void Update()
        {
            _learnSkillList.ForEach(s => s.Update());
        }

        public void AddPlayerSkill(JAvatarSkill pSkill)
        {
            _learnSkillList.Add(pSkill);
        }
        
        public JAvatarSkill CreateSkillInfo(string skillName, int iLevel)
        {
            return CreateSkillInfo(JGameDataInfoManager.FindSkill(skillName), iLevel);
        }

        /// <summary>
        /// The level is checked against how many levels the skill type lists. With three levels,
        /// iLevel 3 passes, but iLevel 4 logs an error and returns null.
        /// </summary>
        public JAvatarSkill CreateSkillInfo(JDataInfo_Skill diSkill, int iLevel)
        {
            List<JDataInfo_Skill> listSkillInfo = diSkill?.SkillType?.Skills;
            // The null-conditionals above keep a null diSkill, or a skill without a skill type,
            // from throwing before this check reports it.
            if (diSkill == null || listSkillInfo == null || listSkillInfo.Count < iLevel)
            {
                JLogger.WriteError("C9SkillInfo CreateSkillInfo Create error");
                return null;
            }
            return new JAvatarSkill(diSkill, iLevel);
        }

        public JAvatarSkill FindSkill(JDataInfo_SkillType pSkillType)
        {
            return _learnSkillList.FirstOrDefault(s => s.DataInfoSkillType == pSkillType);
        }

        /// <summary>
        /// Matches on SlotID, not on a data key.
        /// </summary>
        public JAvatarSkill FindSkill(long skillGuid)
        {
            return _learnSkillList.FirstOrDefault(s => s.SlotID == skillGuid);
        }

        public JAvatarSkill FindSkillByKey(int dwSkillKey)
        {
            return _learnSkillList.FirstOrDefault(s => s.SkillKey == dwSkillKey);
        }

        public JAvatarSkill FindSkillByType(int dwSkillTypeKey)
        {
            return _learnSkillList.FirstOrDefault(s => s.SkillTypeKey == dwSkillTypeKey);
        }

        /// <summary>
        /// Only the upper bound is checked, so an index past the end returns null; the index must
        /// not be negative.
        /// </summary>
        public JAvatarSkill GetSkill(int index)
        {
            if (index >= _learnSkillList.Count) return null;
            return _learnSkillList[index];
        }

        /// <summary>
        /// With onlyPCSkill true it keeps guild skills and removes every other entry;
        /// ResetGuildSkills does the opposite.
        /// </summary>
        public void ClearSkills(bool onlyPCSkill = false)
        {
            if (onlyPCSkill)
            {
                _learnSkillList.RemoveAll(s => s.SkillListType != C9_SKILL_LIST_TYPE.C9SLT_GUILD_SKILL);
                return;
            }
            _learnSkillList.Clear();
        }

        public void ResetGuildSkills()
        {
            _learnSkillList.RemoveAll(s => s.SkillListType == C9_SKILL_LIST_TYPE.C9SLT_GUILD_SKILL);
        }

        public bool HaveLearnedSkill(JDataInfo_Skill pSkill, out int foundIdx)
        {
            return HaveLearnedSkill(pSkill.SkillType, pSkill.Level, out foundIdx);
        }

        public bool HaveLearnedSkill(JDataInfo_Skill pSkill)
        {
            int foundIdx;
            return HaveLearnedSkill(pSkill.SkillType, pSkill.Level, out foundIdx);
        }

        /// <summary>
        /// Returns false in two cases: the type is not learned (foundIdx -1), or it is learned
        /// below iLevel (foundIdx gives its position). AddLearnSkill uses that index to upgrade in
        /// place. Example: with level 2 learned, asking for level 3 gives false with foundIdx set,
        /// and asking for level 2 gives true.
        /// </summary>
        public bool HaveLearnedSkill(JDataInfo_SkillType pSkillType, int iLevel, out int foundIdx)
        {
            foundIdx = _learnSkillList.FindIndex(s => s.DataInfoSkillType == pSkillType);
            if (foundIdx == -1) return false;
            return iLevel <= _learnSkillList[foundIdx].SkillLevel;
        }

        /// <summary>
        /// True only when the use type is CancelSkill, the cancel type key is non-zero, and a skill
        /// with that type key is learned.
        /// </summary>
        public bool HaveLearnedCancelSkill(eActionChartSkillUsable useSkillType, int dwCancelSkillType)
        {
            if (useSkillType == eActionChartSkillUsable.CancelSkill && dwCancelSkillType != 0)
                if (FindSkillByType(dwCancelSkillType) != null) return true;
            return false;
        }

        /// <summary>
        /// Learns a skill or raises an already learned type to diSkill's level. It returns false
        /// when the same or a higher level is already learned.
        /// </summary>
        bool AddLearnSkill(JDataInfo_Skill diSkill, int dwClassKey, int skillCoolTimeRate)
        {
            int outIdx = -1;

            if (HaveLearnedSkill(diSkill, out outIdx))
                return false;

            JAvatarSkill c9Skill = null;
            if (outIdx == -1)
            {
                c9Skill = CreateSkillInfo(diSkill, diSkill.Level);
                if (c9Skill != null)
                {
                    _learnSkillList.Add(c9Skill);
                }
            }
            else
            {
                c9Skill = _learnSkillList[outIdx];
                // ApplyPassiveSkill runs with false before SkillLevel changes and with true after
                // it, so the level change sits between the two calls.
                ApplyPassiveSkill(c9Skill, false);

                c9Skill.SkillLevel = diSkill.Level;
            }

            if (c9Skill != null)
            {
                ApplyPassiveSkill(c9Skill, true);
                // The cooldown is recomputed with the given rate; the public overload passes 0.
                c9Skill.ComputeCoolTime(skillCoolTimeRate);
            }

            return true;
        }

        /// <summary>
        /// Looks up the skill data for iLevel through FindSkillListData_ContainerIndex; a missing
        /// type or entry returns false. The skill is learned with a cooldown rate of 0.
        /// </summary>
        public bool AddLearnSkill(int dwSkillTypeKey, int dwClassKey, int iLevel)
        {
            JDataInfo_SkillType pSkillType = JGameDataInfoManager.FindSkillType(dwSkillTypeKey);
            if (pSkillType == null) return false;
            JDataInfo_Skill diSkill = pSkillType.FindSkillListData_ContainerIndex(iLevel);
            if (diSkill == null) return false;
            return AddLearnSkill(diSkill, dwClassKey, 0);
        }

        /// <summary>
        /// Removes every entry whose skill type key matches.
        /// </summary>
        public void RemoveLearnSkill(int dwSkillTypeKey)
        {
            _learnSkillList.RemoveAll(s => s.DataInfoSkillType.Key == dwSkillTypeKey);
        }

        /// <summary>
        /// Runs only outside network mode: it walks every skill data entry and learns it with the
        /// avatar's cooldown rate. Since AddLearnSkill upgrades in place and skips lower levels,
        /// each type ends with one entry at the highest level met, whatever the data order.
        /// </summary>
        public void LearnAllSkills(JDataInfo_AvatarClass pClassInfo)
        {
            if (!JMessageManager.IsNetwork())
            {
                int dwCoolTimeRate = Avatar.NetData.InstanceInfo.Skill_CoolTimeRate;
                IEnumerable<JDataInfo_Skill> skills = JGameDataInfoManager.GetDataInfos<JDataInfo_Skill>(eDataInfoType.Skill);
                foreach (var skill in skills)
                {
                    AddLearnSkill(skill, pClassInfo.Key, dwCoolTimeRate);
                }
            }

            // 스킬창에서 출력될 순서를 고려하여 정렬시킴.
            if (JUserSetting.m_ClientMode == (int)eUserClientMode.Editor)
            {
                _learnSkillList.Sort((l, r) => l.DataInfoSkillType.Order.CompareTo(r.DataInfoSkillType.Order));
            }
        }

        /// <summary>
        /// Turns off every active stance skill except the type keyed exceptStanceSkillKey and
        /// zeroes its cooldown. In network mode it also tells the server each of these is now off.
        /// </summary>
        public void ResetStanceSkill(int exceptStanceSkillKey)
        {
            _learnSkillList.Where(s => s.DataInfoSkillType.IsStanceSkill && s.IsOn && s.DataInfoSkillType.Key != exceptStanceSkillKey)
                .ForEach(s =>
                {
                    s.IsOn = false;
                    s.SetCoolTimeZero();
                    if (JMessageManager.IsNetwork())
                        JEventHandler.ExecuteNetworkEvent<int, bool>(JGameEvents.OnNetWorkSendServerType_SkillOnOff, s.DataInfoSkill.Key, false);
                });
        }

        public List<int> DisabledCommandSkills { get { return _disabledCommandSkills; } }

        private List<int> _disabledCommandSkills = new List<int>();

        /// <summary>
        /// Records the data keys of skills whose command is disabled. SetDisabledCommandSkills
        /// later sets the flag again, by key, on whatever skill objects the list holds then, so the
        /// pair carries it across replaced skill objects.
        /// </summary>
        public void UpdateDisabledCommandSkills()
        {
            _disabledCommandSkills.Clear();
            _disabledCommandSkills.AddRange(_learnSkillList.Where(s => !s.IsCommandEnable).Select(s => s.DataInfoSkill.Key));
        }

        public void SetDisabledCommandSkills()
        {
            _learnSkillList.Where(s => _disabledCommandSkills.Contains(s.DataInfoSkill.Key)).ForEach(s => s.IsCommandEnable = false);
        }
        
        /// <summary>
        /// Checks run in order: mana, then cooldown, then required supply items, and the first
        /// failure returns false. Mana is checked only when the skill is not on, so switching an
        /// active skill off needs no MP. A null skill or the cheat flag passes everything, and the
        /// mana and cooldown checks are called with messages on.
        /// </summary>
        public bool CanUseSkill(JAvatarSkill pSkillInfo, bool bSendMessage)
        {
            if (JGameBase.SkillCheat || pSkillInfo == null)
            {
                return true;
            }

            JDataInfo_Skill di_skill = pSkillInfo.DataInfoSkill;
            JDataInfo_SkillType pSkillType = pSkillInfo.DataInfoSkillType;

            // 자신의 마나보다 크면 못쓰지~
            if (pSkillInfo.IsOn == false)
            {
                if(!CheckSkillMana(di_skill, NetData.MP, true))
                {
                    return false;
                }
            }

            // 스킬의 타일(쿨)타임이 이미 지났는가
            if(!CheckSkillCoolTime(pSkillInfo, true))
                return false;


            // 아이템을 봉인하여 사용할 수 없도록 합니다
            bool bCheckByItemSeal = true;

            // 스킬 서포트 아이템을 확인한다. 
            JNetData_Item pEquipSubMagicItem = ActionScriptPCController.NetItemInventory.GetEquipItem(eEquipItemSlot.PS_CE_SUBMAGIC);
            JNetData_Item pEquipSubShootItem = ActionScriptPCController.NetItemInventory.GetEquipItem(eEquipItemSlot.PS_CE_SUBSHOOT);

            int iSubMagicStackCount = 0;
            int iSubShootStackCount = 0;

            JDataInfo_Item subMagicDI = null;
            JDataInfo_Item subShootDI = null;
            if (pEquipSubMagicItem != null)
            {
                subMagicDI = pEquipSubMagicItem.DataInfo;
                iSubMagicStackCount = pEquipSubMagicItem.CurStackCount;
            }
            if (pEquipSubShootItem != null)
            {
                subShootDI = pEquipSubShootItem.DataInfo;
                iSubShootStackCount = pEquipSubShootItem.CurStackCount;
            }

            // On the net server the item-seal check is skipped.
            if (JEngineBase.IsNetServer)
                bCheckByItemSeal = false;

            eItemErrorMessage eSkillItemCheck = JGameDataInfoManager.CheckSkillReqSupplyItem(di_skill, subMagicDI, iSubMagicStackCount, subShootDI, iSubShootStackCount, bCheckByItemSeal);    // 스킬에 필요한 서포트 아이템
            // Any supply error shows its message. A short sub-magic or sub-shoot stack also raises
            // the event that opens that slot's item change.
            if (eSkillItemCheck != eItemErrorMessage.ERROR_NO_ERROR)
            {
                JGameInstance.CheckMessageType(eSkillItemCheck);
                if (eSkillItemCheck == eItemErrorMessage.ERROR_NOTENOUGH_SUBMAGIC_ITEM_USE_SKILL)  //스킵서포트 마법 카드 수량 부족 
                {
                    // 수량이 부족하므로 장비창에 새 아이템 등록창을 보이게 한다.
                    JEventHandler.ExecuteEvent<int>(JGameEvents.OnProcessClientParam1Type_ChangeStackItem, (int)eSubItemSlot.PS_CE_SUBMAGIC);
                }
                else if (eSkillItemCheck == eItemErrorMessage.ERROR_NOTENOUGH_SUBSHOOT_ITEM_USE_SKILL)  //스킵서포트 화살(총알) 수량 부족 
                {
                    // 수량이 부족하므로 장비창에 새 아이템 등록창을 보이게 한다.
                    JEventHandler.ExecuteEvent<int>(JGameEvents.OnProcessClientParam1Type_ChangeStackItem, (int)eSubItemSlot.PS_CE_SUBSHOOT);
                }
                return false;
            }

            return true;
        }

        public bool TryUseSkill(long skillGuid, bool bAttackMapType)
        {
            return TryUseSkill(NetSkillInventory.GetSkill(skillGuid), bAttackMapType);
        }

        /// <summary>
        /// The gates run in this order: dead or observer; skill disabled by the instance, or a
        /// non-attack map; missing cancel skill; CanUseSkill; then the action chart. UseSkill runs
        /// and true is returned only when all of them pass.
        /// </summary>
        public bool TryUseSkill(JNetData_Skill netSkill, bool bAttackMapType)
        {
            if (netSkill == null) return false;

            JDataInfo_Skill pSkillInfo = netSkill.DataInfo_Skill;
            JDataInfo_SkillType pSkillType = netSkill.DataInfo_SkillType;

            // 아바타가 죽어 있고, 맵속성이 공격일수 없고, UseSkillType과 Skill Type의 CancelSkillType가 같지 않으면 리턴.
            JAvatarSkill cSkillInfo = FindSkill(pSkillType);

            if (AvatarStatus.IsDead || AvatarStatus.IsObserverMode())
            {
                return false;
            }

            // NPC 명령에 의해서 스킬이 정지되어 있는지 확인
            if (NetData.InstanceInfo.DisableSkill || (bAttackMapType == false))
            {
                return false;
            }

            // Applies only in CancelSkill mode, where the skill's CancelSkillType must be learned
            // or use is refused.
            if (eActionChartSkillUsable.CancelSkill == UseSkillType && !HaveLearnedCancelSkill(UseSkillType, pSkillType.CancelSkillType))
            {
                return false;
            }

            //쓸수 있는지 3가지 Check(스킬workvector, STP, 쿨타임 예약관련)
            if (!CanUseSkill(cSkillInfo, true))
            {
                return false;
            }

            // The chart is found by the hash of the skill's action name; when there is no chart,
            // an error is logged and use is refused.
            JActionChart pChart = ActionScriptController.FindActionChart(JGameUtil.ComputeHashCode( pSkillInfo.ActionName ));
            if (pChart != null)
            {
                // For player avatars, the equipped items must suit the chart before the
                // frame-event action name is set.
                if (IsPlayerObjectType && false == ActionScriptPCController.CheckEquipItemActionChart(pChart, cSkillInfo))
                {
                    JLogger.WriteFormat("장착아이템을 확인하세요 !!");
                    return false;
                }
                AvatarAnimator.SetChangeFrameEventActionName(pChart.ActionName, (int)eChangeFrameEventMsg.CFEM_USE_SKILL);
            }
            else
            {
                JLogger.WriteError("[{0}]스킬의 [{1}]액션을 찾을수 없습니다.", pSkillInfo.Name, pSkillInfo.ActionName);
                return false;
            }

            // If the skill type was not learned, cSkillInfo is null here: CanUseSkill let it pass,
            // and UseSkill returns at once on null.
            UseSkill(cSkillInfo);
            return true;
        }

        /// <summary>
        /// In network mode it only sends the request for the skill's category and updates IsOn
        /// locally. Offline it spends CostMP and applies effects directly. Either way the cooldown
        /// is then set and casting restarts with the skill's CastingTime.
        /// </summary>
        public void UseSkill(JAvatarSkill skillInfo)
        {
            if (skillInfo == null) return;

            var dataInfo = skillInfo.DataInfoSkill;
            var typeInfo = skillInfo.DataInfoSkillType;

            if (JMessageManager.IsNetwork())
            {
                switch ((eSkillType)dataInfo.LargeCategory)
                {
                    case eSkillType.UseImmediate:
                    case eSkillType.UseDelay:
                        JEventHandler.ExecuteNetworkEvent<eC9_NETWORK_SEND_SERVER_ATTACK_TYPE, long, int, Vector3, float>(JGameEvents.OnNetWorkSendServerAttackType_UseSkill1, eC9_NETWORK_SEND_SERVER_ATTACK_TYPE.C9NSSAT_USE_SKILL_1, AvatarGuid, dataInfo.Key, Position, RotationY);
                        break;

                    case eSkillType.Action:
                        JEventHandler.ExecuteNetworkEvent<long, int>(JGameEvents.OnNetWorkSendServerAttackType_ActionSkillStart, AvatarGuid, dataInfo.Key);
                        break;

                    case eSkillType.OnOff:
                        // Asks the server for the opposite state and flips IsOn here too, so the
                        // action clears and the cooldown starts once the skill is off.
                        JEventHandler.ExecuteNetworkEvent<int, bool>(JGameEvents.OnNetWorkSendServerType_SkillOnOff, dataInfo.Key, !skillInfo.IsOn);
                        skillInfo.IsOn = !skillInfo.IsOn;
                        if(!skillInfo.IsOn)
                            AvatarAnimator.NextActionChartName = string.Empty;
                        break;

                    // A Stance skill only switches on: one that is already on stays on and sends
                    // nothing.
                    case eSkillType.Stance:
                        if (skillInfo.IsOn == false)
                        {
                            JEventHandler.ExecuteNetworkEvent<int, bool>(JGameEvents.OnNetWorkSendServerType_SkillOnOff, dataInfo.Key, true);
                            skillInfo.IsOn = true;
                        }
                        break;
                }
            }
            else
            {
                // MP is spent before the category switch, whatever the category.
                AvatarStatus.MP -= dataInfo.CostMP;
                switch ((eSkillType)typeInfo.LargeCategory)
                {
                    case eSkillType.UseImmediate:
                        // UseImmediate applies the skill's abnormal to this avatar right away;
                        // offline, UseDelay and Action only spend MP.
                        AvatarStatus.AddSkillAbnormal(dataInfo, Avatar.AvatarID, 0).WrapErrors();
                        break;

                    case eSkillType.OnOff:
                        skillInfo.IsOn = !skillInfo.IsOn;
                        if (!skillInfo.IsOn)
                            AvatarAnimator.NextActionChartName = string.Empty;
                        break;

                    case eSkillType.Stance:
                        if (skillInfo.IsOn == false)
                        {
                            skillInfo.IsOn = true;
                        }
                        break;
                }
            }

            // OnOff and Stance skills get SetCoolTimeZero only when they end up off; every other
            // category gets it on each use.
            switch ((eSkillType)typeInfo.LargeCategory)
            {
                case eSkillType.OnOff:
                case eSkillType.Stance:
                    if(skillInfo.IsOn == false)
                        skillInfo.SetCoolTimeZero();
                    break;
                default:
                    skillInfo.SetCoolTimeZero();
                    break;
            }

            // Restarts cast progress at 0 with the new maximum, so a CastingTime of 0 makes
            // IsCastingTimeEnd true at once.
            SetCastingTime(dataInfo.CastingTime);
        }

        // CheckSkillCoolTime
        public bool CheckSkillCoolTime(JAvatarSkill pSkillInfo, bool bSendMessage)
        {
            // Ready only when the cooldown is full. Otherwise it returns false, and shows the
            // not-ready message when bSendMessage is set.
            if (pSkillInfo.IsFullCoolTime == false)
            {
                if (bSendMessage)
                {
                    JGameInstance.CheckMessageType(eItemErrorMessage.ERROR_NOT_READY_COOLTIME);
                }
                return false;
            }

            return true;
        }

        public void ResetCoolTime()
        {
            _learnSkillList.ForEach(s => s.ResetCoolTime());
        }

        /// <summary>
        /// Recomputes every skill's cooldown with the rate; with reset true, each one is then reset
        /// after the recompute.
        /// </summary>
        public void ComputeCoolTime(int skillCoolTimeRate, bool reset = false)
        {
            for (var i = 0; i < _learnSkillList.Count; ++i )
            {
                JAvatarSkill c9SkillInfo = _learnSkillList[i];
                c9SkillInfo.ComputeCoolTime(skillCoolTimeRate);
                if(reset)
                {
                    c9SkillInfo.ResetCoolTime();
                }
            }
        }

        /// <summary>
        /// Passes when CostMP equals the MP given: a cost of 30 with 30 MP passes, and 31 fails.
        /// </summary>
        public bool CheckSkillMana(JDataInfo_Skill di_skill, int iMP, bool bSendMessage)
        {
            if(di_skill.CostMP > iMP)
            {
                if (bSendMessage)
                {
                    JGameInstance.CheckMessageType(eItemErrorMessage.ERROR_NOT_ENOUGH_MANA);
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only Passive skills are affected. One abnormal state is built against this avatar for
        /// each abnormal in the skill data, and Apply gets doApply for each.
        /// </summary>
        public void ApplyPassiveSkill(JAvatarSkill avatarSkill, bool doApply)
        {
            if (avatarSkill.DataInfoSkillType.LargeCategory != (int)eSkillType.Passive)
                return;

            foreach (JDataInfo_Abnormal i in avatarSkill.DataInfoSkill.Abnormals)
            {
                var abn = new JAvatarAbnormalState()
                {
                    DataInfoAbnormalType = i.AbnormalType,
                    Level = i.Level,
                    GroupID = i.Group,
                    TargetAvatar = Avatar,
                    DotItv = 0.0f,
                    DataInfoAbnormal = i,
                    DataInfoSkill = avatarSkill.DataInfoSkill
                };
                abn.Apply(doApply, true);
            }
        }

        public void SetCastingTime(float fTime)
        {
            _castingTime = 0;
            _maxCastingTime = fTime;
        }

        /// <summary>
        /// A maximum of 0 or less counts as no cast, so the cast is reported as ended.
        /// </summary>
        public bool IsCastingTimeEnd()
        {
            if (_maxCastingTime <= 0f || _castingTime >= _maxCastingTime)
                return true;

            return false;
        }

        public float GetCastingTime()
        {
            return _castingTime;
        }

        public float GetMaxCastingTime()
        {
            return _maxCastingTime;
        }

        /// <summary>
        /// Advances by frame time raised by the CastingRate percentage and stops at the maximum.
        /// For example, deltaTime 0.02 with CastingRate 50 adds 0.02 + 0.02 × 50 × 0.01 = 0.03.
        /// </summary>
        public void UpdateCastingTime()
        {
            if (_maxCastingTime > 0)
            {
                float fCastingAddTime = Time.deltaTime;
                fCastingAddTime += fCastingAddTime * NetData.InstanceInfo.CastingRate * 0.01f;
                _castingTime += fCastingAddTime;
                if (_castingTime >= _maxCastingTime)
                    _castingTime = _maxCastingTime;
            }
        }
    }
}

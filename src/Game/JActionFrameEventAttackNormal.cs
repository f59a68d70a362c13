/*
 * Holds the settings of a normal attack frame event and the helper objects it loads from the same
 * XML node. LoadXML first runs the base frame-event loader, then resolves the skill type and reads
 * targeting, range, channelling and catch options. It then fills the AttackEffect and AttackValue
 * helpers from the same node, and finally loads or drops the camera shake and field-of-view
 * sub-events. For copied events, LoadXMLCopyActionValue reads per-level increments into
 * Copy_ActionValue, and CopyActionValue later adds them, scaled by level, to this instance's
 * range, effect scale and attack values.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    public class JActionFrameEventAttackNormal : JActionFrameEvent
    {
        public eAvatarDamageDirection DamageDirection;
        /// <summary>
        /// The 10 survives only if LoadXML never reaches the range read; a loaded event with no
        /// AttackRange attribute gets 1.
        /// </summary>
        public float AttackRange = 10f;
        public eAvatarAttackType AttackType;
        public eHandType UseAttackItemType;
        public float AttackHeightRate;
        public JActionFrameEventAttackValue AttackValue = new JActionFrameEventAttackValue();
        public JActionFrameEventAttackEffect AttackEffect = new JActionFrameEventAttackEffect();
        public int SkillType;
        /// <summary>
        /// Set to 1 to 4 when the XML names MonsterSkillKey1 to MonsterSkillKey4 as its SkillType;
        /// otherwise it stays 0 and SkillType holds the parsed number instead.
        /// </summary>
        public int UseMonsterSkillKeyIndex;
        /// <summary>
        /// Stays 1 unless the skill type is an action skill, in which case the XML value is read
        /// and must be at least 1.
        /// </summary>
        public int SkillIndex = 1;
        public bool AutoTargeting;
        public float AutoTargetingAngle;
        public int CatchIndex;
        public bool CatchTypeHold;
        public Vector3 AttackPositionOffset;
        public int EndFrame;
        public bool Channeling;
        public float ChannelingInterval;
        public float ChannelingAttackRangeEnd;
        public float ChannelingAttackRangeMoveVelocity;
        public bool UseShake;
        /// <summary>
        /// Both sub-events are created up front, and LoadXML sets each to null when its enabling
        /// attribute read returns false, so readers must null-check them.
        /// </summary>
        public JActionFrameEventCameraShake SubFrameEventCameraShake = new JActionFrameEventCameraShake();
        public bool UseFov;
        public JActionFrameEventSetClientCameraMode SubFrameEventClientCameraMode = new JActionFrameEventSetClientCameraMode();

        /// <summary>
        /// Per-level increments for a copied event, read by LoadXMLCopyActionValue and applied by
        /// CopyActionValue; every field starts at zero, so a field that is never read adds nothing.
        /// </summary>
        public class C9CopyActionValue
        {
            public float fAttackRange;
            public float DefenseCrashRate;
            public float StunValue;
            public float StunTime;
            public Vector3 EffectScale;
            public float AttackDamageVelocity;
            public float AttackFlyFinalHeight;
            public float AttackFloatTime;
            public float FAttackDamageVelocity;
            public float FAttackFlyFinalHeight;
            public float FAttackFloatTime;
        };
        public C9CopyActionValue Copy_ActionValue = new C9CopyActionValue();

        public override eActionScriptFrameEventType FrameEventType
        {
            get
            {
                return eActionScriptFrameEventType.AttackNormal;
            }
        }

        public override bool LoadXML(XmlNode pXmlNode, List<string> lstPreloadEffect, List<string> lstPreloadSound, string pszClassName)
        {
            if (!base.LoadXML(pXmlNode, lstPreloadEffect, lstPreloadSound, (!string.IsNullOrEmpty(pszClassName)) ? pszClassName : "JActionFrameEventAttackNormal"))
            {
                return false;
            }

            // The four MonsterSkillKey names select a key slot, and any other non-empty value is
            // taken as a numeric skill type. A missing or empty attribute skips this whole block,
            // leaving SkillType 0 and SkillIndex 1.
            string str = pXmlNode.GetAttr("SkillType");
            if (!string.IsNullOrEmpty(str))
            {
                if (str == "MonsterSkillKey1")
                {
                    UseMonsterSkillKeyIndex = 1;
                }
                else if (str == "MonsterSkillKey2")
                {
                    UseMonsterSkillKeyIndex = 2;
                }
                else if (str == "MonsterSkillKey3")
                {
                    UseMonsterSkillKeyIndex = 3;
                }
                else if (str == "MonsterSkillKey4")
                {
                    UseMonsterSkillKeyIndex = 4;
                }
                else
                {
                    // int.Parse throws on text that is not an integer, so an unrecognised key name
                    // raises an exception here instead of returning false.
                    SkillType = int.Parse(str);
                    // Zero or negative skill types skip the table lookup; a positive one must
                    // exist in the game data, or the whole load fails.
                    if (0 < SkillType)
                    {
                        JDataInfo_SkillType pType = JGameDataInfoManager.FindSkillType(SkillType);
                        if (pType == null)
                        {
                            JLogger.WriteError(string.Format("SkillType[{0}]을 찾을수 없습니다.({1})\n", SkillType, pszClassName));
                            return false;
                        }

                        if (pType.IsActionSkill)
                        {
                            // Only action skills read SkillIndex: a value of 0 here fails the
                            // load, while an absent attribute gives 1.
                            SkillIndex = pXmlNode.GetAttrInt("SkillIndex", 1);
                            if (SkillIndex < 1)
                            {
                                JLogger.WriteError(string.Format("SkillType[{0}]의 스킬인덱스값은 1보다 커야 합니다.({1})\n", SkillType, pszClassName));
                                return false;
                            }
                        }
                    }
                }
            }

            DamageDirection = JGameUtil.StringToActionDamageDirection(pXmlNode.GetAttr("DamageDirection"));
            AttackType = JGameUtil.StringToActionAttackType(pXmlNode.GetAttr("AttackType"));
            AttackRange = pXmlNode.GetAttrFloat("AttackRange", 1f);
            AutoTargeting = pXmlNode.GetAttrBool("AutoTargeting", false);
            AutoTargetingAngle = pXmlNode.GetAttrFloat("AutoTargetingAngle", 30f);
            // Falls back to the base class Frame value when the XML has no EndFrame attribute.
            EndFrame = pXmlNode.GetAttrInt("EndFrame", Frame);
            Channeling = pXmlNode.GetAttrBool("Channeling", false);
            ChannelingInterval = pXmlNode.GetAttrFloat("ChannelingInterval", 0.2f);
            // Must come after the AttackRange read: an absent end range equals the start range
            // just loaded, so AttackRange 3 gives ChannelingAttackRangeEnd 3.
            ChannelingAttackRangeEnd = pXmlNode.GetAttrFloat("ChannelingAttackRangeEnd", AttackRange);
            ChannelingAttackRangeMoveVelocity = pXmlNode.GetAttrFloat("ChannelingAttackRangeMoveVelocity", 0f);
            UseAttackItemType = JGameUtil.StringToHandType(pXmlNode.GetAttr("UseAttackItemType"));
            pXmlNode.GetAttrFloat("AttackHeightRate", ref AttackHeightRate);
            CatchIndex = pXmlNode.GetAttrInt("CatchIndex", 0);
            CatchTypeHold = pXmlNode.GetAttrBool("CatchTypeHold", false);
            AttackPositionOffset = pXmlNode.GetAttrVector3("AttackPosOffset");

            // A false return from the effect loader aborts the whole event load.
            if (!AttackEffect.LoadXML(pXmlNode))
            {
                return false;
            }

            // AttackType must already be set, because the value loader takes its missing-attribute
            // defaults from it; the return value of this call is not checked.
            AttackValue.LoadXML(pXmlNode, AttackType);

            if (pXmlNode.GetAttrBool("UseCameraShake", ref UseShake))
            {
                // The sub-event reuses this same XML node with null preload lists and a fixed
                // class name, and its own load result is ignored.
                SubFrameEventCameraShake.LoadXML(pXmlNode, null, null, "AttackNormal - SubCameraShake");
            }
            else
            {
                SubFrameEventCameraShake = null;
            }
            if (pXmlNode.GetAttrBool("UseCameraFovEffect", ref UseFov))
            {
                SubFrameEventClientCameraMode.LoadXML(pXmlNode, null, null, "AttackNormal - UseCameraFovEffect");
            }
            else
            {
                SubFrameEventClientCameraMode = null;
            }

            return true;
        }

        /// <summary>
        /// Returns true for this class; it is virtual, so a subclass may override it.
        /// </summary>
        public virtual bool IsAttackFrameEvent()
        {
            return true;
        }

        public override void LoadXMLCopyActionValue(XmlNode pXmlNode)
        {
            // Copy increments are read only when the event is copied more than once; EffectScale
            // defaults to zero like the others, so the effect keeps its scale unless set.
            if (CopyCount > 1)
            {
                Copy_ActionValue.fAttackRange = pXmlNode.GetAttrFloat("CopyAddAttackRange", 0f);
                Copy_ActionValue.DefenseCrashRate = pXmlNode.GetAttrFloat("CopyAddDefenseCrashRate", 0f);
                Copy_ActionValue.StunValue = pXmlNode.GetAttrFloat("CopyAddStunValue", 0f);
                Copy_ActionValue.StunTime = pXmlNode.GetAttrFloat("CopyAddStunTime", 0f);
                Copy_ActionValue.EffectScale = pXmlNode.GetAttrVector3("CopyAddEffectScale", Vector3.zero);
                Copy_ActionValue.AttackDamageVelocity = pXmlNode.GetAttrFloat("CopyAddAttackDamageVelocity", 0f);
                Copy_ActionValue.AttackFlyFinalHeight = pXmlNode.GetAttrFloat("CopyAddAttackFlyFinalHeight", 0f);
                Copy_ActionValue.AttackFloatTime = pXmlNode.GetAttrFloat("CopyAddAttackFloatTime", 0f);
                Copy_ActionValue.FAttackDamageVelocity = pXmlNode.GetAttrFloat("CopyAddFAttackDamageVelocity", 0f);
                Copy_ActionValue.FAttackFlyFinalHeight = pXmlNode.GetAttrFloat("CopyAddFAttackFlyFinalHeight", 0f);
                Copy_ActionValue.FAttackFloatTime = pXmlNode.GetAttrFloat("CopyAddFAttackFloatTime", 0f);
            }
        }

        /// <summary>
        /// Modifies this instance in place, adding each increment times iLevel to its field:
        /// AttackRange 2 with CopyAddAttackRange 0.5 at level 3 becomes 3.5. Nothing changes for a
        /// single-copy event or for a level of zero or below. pFrameEvent must be an attack event
        /// of this type or a subclass, or the cast throws.
        /// </summary>
        public override void CopyActionValue(JActionFrameEvent pFrameEvent, int iLevel)
        {
            base.CopyActionValue(pFrameEvent, iLevel);
            JActionFrameEventAttackNormal pActionAttack = (JActionFrameEventAttackNormal)pFrameEvent;
            if (CopyCount > 1 && iLevel > 0)
            {
                AttackRange = AttackRange + Copy_ActionValue.fAttackRange * iLevel;
                AttackValue.DefenseCrashRate = AttackValue.DefenseCrashRate + Copy_ActionValue.DefenseCrashRate * iLevel;
                // StunValue is an int, so the scaled increment is truncated before it is added:
                // 1.5 per level at level 3 gives 4.5, of which 4 is added.
                AttackValue.StunValue = AttackValue.StunValue + (int)(Copy_ActionValue.StunValue * iLevel);
                AttackValue.StunTime = AttackValue.StunTime + Copy_ActionValue.StunTime * iLevel;
                // The scale is adjusted per axis, starting from the effect scale loaded from XML,
                // which is one on each axis by default.
                AttackEffect.AttackEffectScale.x = AttackEffect.AttackEffectScale.x + Copy_ActionValue.EffectScale.x * iLevel;
                AttackEffect.AttackEffectScale.y = AttackEffect.AttackEffectScale.y + Copy_ActionValue.EffectScale.y * iLevel;
                AttackEffect.AttackEffectScale.z = AttackEffect.AttackEffectScale.z + Copy_ActionValue.EffectScale.z * iLevel;
                AttackValue.AttackDamageVelocity = AttackValue.AttackDamageVelocity + Copy_ActionValue.AttackDamageVelocity * iLevel;
                AttackValue.AttackFlyFinalHeight = AttackValue.AttackFlyFinalHeight + Copy_ActionValue.AttackFlyFinalHeight * iLevel;
                AttackValue.AttackFloatTime = AttackValue.AttackFloatTime + Copy_ActionValue.AttackFloatTime * iLevel;
                AttackValue.FlyAttackDamageVelocity = AttackValue.FlyAttackDamageVelocity + Copy_ActionValue.FAttackDamageVelocity * iLevel;
                AttackValue.FlyAttackFlyFinalHeight = AttackValue.FlyAttackFlyFinalHeight + Copy_ActionValue.FAttackFlyFinalHeight * iLevel;
                AttackValue.FlyAttackFloatTime = AttackValue.FlyAttackFloatTime + Copy_ActionValue.FAttackFloatTime * iLevel;
            }
        }
    }

    /// <summary>
    /// Holds attack physics and reaction values, which the owning attack event loads through the
    /// two-argument LoadXML below; the fly variants use attribute names prefixed with F. It reports
    /// None as its own event type.
    /// </summary>
    public class JActionFrameEventAttackValue : JActionFrameEvent
    {
        public float AttackDamageVelocity;
        public float AttackDamageAcceleration;
        public float AttackFlyFinalHeight;
        public float AttackFloatTime;
        public float AttackAngle;
        public eActionTargetType AttackTargetType;
        public float DefenseCrashRate;
        public int StunValue;
        public float StunTime;
        public float GuardCrash;
        public eAvatarReactDirection ReactDirectionType;
        public bool BreakSemiSuperArmor;
        public bool CatchReversePosition;
        public float FlyAttackDamageVelocity;
        public float FlyAttackDamageAcceleration;
        public float FlyAttackFlyFinalHeight;
        public float FlyAttackFloatTime;
        public float SlamSpeed;
        public bool DownAttack;
        public bool SpinAttack;
        public eAvatarKnockDownTargetType KnockDownOtherType;
        public float DelayTimeScale;
        public float DelayFrame;
        public float RigidTime;

        /// <summary>
        /// Default damage velocity per attack type: DamageOnly and Down get 3, Push 10, KnockDown
        /// 5, DownFly 2, and any other type 0. It is used only when the XML omits the matching
        /// velocity attribute.
        /// </summary>
        public float GetDefaultDamageVelocity(eAvatarAttackType attackType)
        {
            if (attackType == eAvatarAttackType.DamageOnly || attackType == eAvatarAttackType.Down)
            {
                return 3f;
            }
            else if (attackType == eAvatarAttackType.Push)
            {
                return 10f;
            }
            else if (attackType == eAvatarAttackType.KnockDown)
            {
                return 5f;
            }
            else if (attackType == eAvatarAttackType.DownFly)
            {
                return 2f;
            }
            else
            {
                return 0f;
            }
        }

        /// <summary>
        /// Default acceleration, paired with the velocity defaults: Push -35, KnockDown -3.5,
        /// DownFly -4, and others 0. For example, a Push with neither attribute set gets velocity
        /// 10 and acceleration -35.
        /// </summary>
        public float GetDefaultDamageAcceleration(eAvatarAttackType attackType)
        {
            if (attackType == eAvatarAttackType.Push)
            {
                return -35f;
            }
            else if (attackType == eAvatarAttackType.KnockDown)
            {
                return -3.5f;
            }
            else if (attackType == eAvatarAttackType.DownFly)
            {
                return -4f;
            }
            else
            {
                return 0f;
            }
        }

        /// <summary>
        /// KnockDown and Fire default to 0.7, DownFly to 2, and every other type to 0.
        /// </summary>
        public float GetDefaultFlyFinalHeight(eAvatarAttackType attackType)
        {
            if (attackType == eAvatarAttackType.KnockDown || attackType == eAvatarAttackType.Fire)
            {
                return 0.7f;
            }
            else if (attackType == eAvatarAttackType.DownFly)
            {
                return 2f;
            }
            else
            {
                return 0f;
            }
        }

        /// <summary>
        /// KnockDown, DownFly and Fire share 0.3, and every other type gets 0.
        /// </summary>
        public float GetDefaultFloatTime(eAvatarAttackType attackType)
        {
            if ((attackType == eAvatarAttackType.KnockDown || attackType == eAvatarAttackType.DownFly) || attackType == eAvatarAttackType.Fire)
            {
                return 0.3f;
            }
            else
            {
                return 0f;
            }
        }

        /// <summary>
        /// Plain settings use fixed fallbacks. Each velocity, acceleration, final height and float
        /// time value, in both the ground and the fly form, first checks whether its attribute
        /// exists and otherwise takes the attack type default. An attribute that is present is used
        /// as written, even 0, so it can switch a type default off. The method always returns true.
        /// </summary>
        public bool LoadXML(XmlNode pXmlNode, eAvatarAttackType attackType)
        {
            DownAttack = pXmlNode.GetAttrBool("DownAttack", false);
            SpinAttack = pXmlNode.GetAttrBool("SpinAttack", false);
            BreakSemiSuperArmor = pXmlNode.GetAttrBool("BreakSemiSuperArmor", false);
            CatchReversePosition = pXmlNode.GetAttrBool("CatchReversePosition", false);
            StunValue = pXmlNode.GetAttrInt("StunValue", 0);
            DefenseCrashRate = pXmlNode.GetAttrFloat("DefenseCrashRate", 0f);
            GuardCrash = pXmlNode.GetAttrFloat("GuardCrash", 1f);
            // GuardCrash defaults to 1, StunTime to 5 and DelayTimeScale to 0.1 when their
            // attributes are absent.
            StunTime = pXmlNode.GetAttrFloat("StunTime", 5f);
            RigidTime = pXmlNode.GetAttrFloat("RigidTime", 0f);
            DelayTimeScale = pXmlNode.GetAttrFloat("DelayTimeScale", 0.1f);
            DelayFrame = pXmlNode.GetAttrFloat("DelayFrame", 0f);

            // For example, a KnockDown attack with no float-time attributes gets 0.3 for both the
            // ground and the fly float time.
            if (!pXmlNode.HasAttribute("AttackFloatTime"))
            {
                AttackFloatTime = GetDefaultFloatTime(attackType);
            }
            else
            {
                AttackFloatTime = pXmlNode.GetAttrFloat("AttackFloatTime", 0f);
            }

            if (!pXmlNode.HasAttribute("FAttackFloatTime"))
            {
                FlyAttackFloatTime = GetDefaultFloatTime(attackType);
            }
            else
            {
                FlyAttackFloatTime = pXmlNode.GetAttrFloat("FAttackFloatTime", 0f);
            }

            SlamSpeed = pXmlNode.GetAttrFloat("SlamSpeed", 0f);
            if (!pXmlNode.HasAttribute("AttackDamageVelocity"))
            {
                AttackDamageVelocity = GetDefaultDamageVelocity(attackType);
            }
            else
            {
                AttackDamageVelocity = pXmlNode.GetAttrFloat("AttackDamageVelocity", 0f);
            }

            if (!pXmlNode.HasAttribute("AttackDamageAcceleration"))
            {
                AttackDamageAcceleration = GetDefaultDamageAcceleration(attackType);
            }
            else
            {
                AttackDamageAcceleration = pXmlNode.GetAttrFloat("AttackDamageAcceleration", 0f);
            }

            if (!pXmlNode.HasAttribute("FAttackDamageVelocity"))
            {
                FlyAttackDamageVelocity = GetDefaultDamageVelocity(attackType);
            }
            else
            {
                FlyAttackDamageVelocity = pXmlNode.GetAttrFloat("FAttackDamageVelocity", 0f);
            }

            if (!pXmlNode.HasAttribute("FAttackDamageAcceleration"))
            {
                FlyAttackDamageAcceleration = GetDefaultDamageAcceleration(attackType);
            }
            else
            {
                FlyAttackDamageAcceleration = pXmlNode.GetAttrFloat("FAttackDamageAcceleration", 0f);
            }

            if (!pXmlNode.HasAttribute("AttackFlyFinalHeight"))
            {
                AttackFlyFinalHeight = GetDefaultFlyFinalHeight(attackType);
            }
            else
            {
                AttackFlyFinalHeight = pXmlNode.GetAttrFloat("AttackFlyFinalHeight", 0f);
            }

            if (!pXmlNode.HasAttribute("FAttackFlyFinalHeight"))
            {
                FlyAttackFlyFinalHeight = GetDefaultFlyFinalHeight(attackType);
            }
            else
            {
                FlyAttackFlyFinalHeight = pXmlNode.GetAttrFloat("FAttackFlyFinalHeight", 0f);
            }

            // AttackAngle defaults to 90; the three enum fields come from JGameUtil string
            // converters, which are given the raw attribute text.
            AttackAngle = pXmlNode.GetAttrFloat("AttackAngle", 90f);
            KnockDownOtherType = JGameUtil.StringToKnockDownOtherType(pXmlNode.GetAttr("KnockDownOther"));
            AttackTargetType = JGameUtil.StringToAttackTargetType(pXmlNode.GetAttr("AttackTargetType"));
            ReactDirectionType = JGameUtil.StringToReactDirectionType(pXmlNode.GetAttr("ReactDirection"));

            return true;
        }

        public override eActionScriptFrameEventType FrameEventType
        {
            get
            {
                return eActionScriptFrameEventType.None;
            }
        }
    }

    /// <summary>
    /// Visual side of an attack: only the local position, scale (one per axis by default), pool
    /// level and effect name are read from XML here. The colour, effect and sound ids, attach flag
    /// and bone keep their initial values unless they are set elsewhere.
    /// </summary>
    public class JActionFrameEventAttackEffect : JActionFrameEvent
    {
        public Color AttackColor = Color.white;
        public int AttackEffect = -1;
        public int AttackSound = -1;
        public eEffectPoolLevel AttackEffectPoolLevel = eEffectPoolLevel.None;
        public Vector3 AttackEffectLocalPosition = Vector3.zero;
        public bool EffectAttachTarget;
        public string DamageEffectAttachBone;
        public string AttackEffectName;
        public Vector3 AttackEffectScale;

        public override bool LoadXML(XmlNode pXmlNode)
        {
            AttackEffectLocalPosition = pXmlNode.GetAttrVector3("AttackEffectLocalPosition");
            AttackEffectScale = pXmlNode.GetAttrVector3("AttackEffectScale", Vector3.one);
            AttackEffectPoolLevel = JUtil.ParseEnum(pXmlNode.GetAttr("AttackEffectPoolLevel"), eEffectPoolLevel.None);
            AttackEffectName = pXmlNode.GetAttr("AttackEffectName");
            return true;
        }

        public override eActionScriptFrameEventType FrameEventType
        {
            get
            {
                return eActionScriptFrameEventType.None;
            }
        }
    }

    public class C9AddAttackValue
    {
        public int VarType, Key;
        public int VarCode;
    }
}

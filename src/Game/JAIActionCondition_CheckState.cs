/*
 * Loads state-check conditions for self, target, group and enemies from XML attributes. The State
 * attribute picks a state kind, and a switch on that kind reads only the attributes that kind uses
 * into a small set of shared fields whose meaning changes with the kind. The three subclasses
 * reuse this parsing: CheckTargetStates changes only the condition type, while CheckOurStates and
 * CheckOtherStates first read a range and an inclusion flag and then call the same LoadXML. Every
 * LoadXML ends by calling the JAIActionCondition base, whose result becomes the load result.
 */
using System;
using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// 자신의 스텟을 비교한다.
    /// <ConditionType>CheckSelfStates</ConditionType>
    /// <StatesType>Hp</StatesType>
    /// <MinValue>10</MinValue>
    /// <MaxValue>20</MaxValue>
    /// </summary>
    public class JAIActionCondition_CheckSelfStates : JAIActionCondition
    {
        /// <summary>
        /// Chosen by the State attribute; with no State attribute it keeps its default enum value,
        /// and the switch below runs for that value.
        /// </summary>
        public eActionScriptStateType StatesType;
        /// <summary>
        /// Read for Hp and Sight; MaxValue is also read alone for SummonLimit.
        /// </summary>
        public int MinValue;
        public int MaxValue;
        /// <summary>
        /// Holds an eActionScriptDamageType value for Damage, or the BoneIndex attribute for Catch.
        /// </summary>
        public int State;       // Damage, skill
        /// <summary>
        /// Holds an eActionScriptActionChartType value, set only for the Action kind.
        /// </summary>
        public int _State;      // Action
        /// <summary>
        /// Meaning depends on the state kind: true for Jump, false for Attack, CheckObstacle for
        /// Sight, AllBone for Catch and Attackable for OrderWait.
        /// </summary>
        public bool IsState;    // Jump,Ar
        /// <summary>
        /// Set from the Percent attribute, and only for Hp.
        /// </summary>
        public bool RateType;
        public bool SetTarget;
        public override eActionScriptAIConditionType ConditionType
        {
            get { return eActionScriptAIConditionType.CheckSelfStates; }
        }

        public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
        {
            string strProperty;

            strProperty = pXMLNode.GetAttr("State");
            // An empty attribute skips parsing; any other text is handed to Parse_GetStates.
            if (strProperty.Length > 0)
                StatesType = JAIActionCondition.Parse_GetStates(strProperty);

            // Read for every state kind, before the switch.
            SetTarget = pXMLNode.GetAttrBool("SetTarget", false);
            switch (StatesType)
            {
                case eActionScriptStateType.Hp:
                    {
                        MinValue = pXMLNode.GetAttrInt("MinValue", 0);
                        MaxValue = pXMLNode.GetAttrInt("MaxValue", 0);
                        RateType = pXMLNode.GetAttrBool("Percent", false);
                    }
                    break;
                case eActionScriptStateType.Damage:
                    {
                        // Only the first token of DamageState is matched; an unknown or missing
                        // token leaves State at its prior value, which is 0 on a new instance.
                        strProperty = pXMLNode.GetAttr("DamageState");
                        string strType = strProperty.GetToken(0);
                        if (strType == "None")
                            State = (int)eActionScriptDamageType.C9A_ADT_NONE;
                        else if (strType == "Normal")
                            State = (int)eActionScriptDamageType.Normal;
                        else if (strType == "Skill")
                            State = (int)eActionScriptDamageType.Skill;
                        else if (strType == "Pull")
                            State = (int)eActionScriptDamageType.Pull;
                        else if (strType == "Catch")
                            State = (int)eActionScriptDamageType.Catch;
                        else if (strType == "Down")
                            State = (int)eActionScriptDamageType.Down;
                        else if (strType == "Standup")
                            State = (int)eActionScriptDamageType.Standup;
                        else if (strType == "KnockDown")
                            State = (int)eActionScriptDamageType.KnockDown;
                        else if (strType == "Defence_Push")
                            State = (int)eActionScriptDamageType.Defence_Push;
                        else if (strType == "Dead")
                            State = (int)eActionScriptDamageType.Dead;
                        else if (strType == "Iced")
                            State = (int)eActionScriptDamageType.Iced;
                        else if (strType == "Stun")
                            State = (int)eActionScriptDamageType.Stun;
                        else if (strType == "Rigid")
                            State = (int)eActionScriptDamageType.Rigid;
                        else if (strType == "WallStun")
                            State = (int)eActionScriptDamageType.WallStun;
                    }
                    break;
                case eActionScriptStateType.Jump:
                    IsState = true;
                    break;
                case eActionScriptStateType.Attack:
                    IsState = false;
                    break;
                case eActionScriptStateType.Sight:
                    // For Sight, IsState carries CheckObstacle, and MinValue and MaxValue default
                    // to 0 when their attributes are absent.
                    IsState = pXMLNode.GetAttrBool("CheckObstacle", false);
                    MinValue = pXMLNode.GetAttrInt("MinValue", 0);
                    MaxValue = pXMLNode.GetAttrInt("MaxValue", 0);
                    break;
                case eActionScriptStateType.Action:
                    {
                        // Same first-token matching as DamageState; an unmatched token leaves
                        // _State unchanged.
                        strProperty = pXMLNode.GetAttr("ActionState");
                        string strType = strProperty.GetToken(0);
                        if (strType == "Wait")
                            _State = (int)eActionScriptActionChartType.Wait;
                        else if (strType == "Move")
                            _State = (int)eActionScriptActionChartType.Move;
                        else if (strType == "Attack")
                            _State = (int)eActionScriptActionChartType.Attack;
                        else if (strType == "Skill")
                            _State = (int)eActionScriptActionChartType.Skill;
                        else if (strType == "Damage")
                            _State = (int)eActionScriptActionChartType.Damage;
                        else if (strType == "Dead")
                            _State = (int)eActionScriptActionChartType.Dead;
                        else if (strType == "Fly")
                            _State = (int)eActionScriptActionChartType.Fly;
                        else if (strType == "AttackNormal")
                            _State = (int)eActionScriptActionChartType.AttackNormal;
                        else if (strType == "AttackRange")
                            _State = (int)eActionScriptActionChartType.AttackRange;
                        else if (strType == "AttackHard3")
                            _State = (int)eActionScriptActionChartType.AttackHard3;
                        else if (strType == "AttackHard2")
                            _State = (int)eActionScriptActionChartType.AttackHard2;
                        else if (strType == "AttackHard1")
                            _State = (int)eActionScriptActionChartType.AttackHard1;
                        else if (strType == "MoveLeft")
                            _State = (int)eActionScriptActionChartType.MoveLeft;
                        else if (strType == "MoveRight")
                            _State = (int)eActionScriptActionChartType.MoveRight;
                        else if (strType == "MoveForward")
                            _State = (int)eActionScriptActionChartType.MoveForward;
                        else if (strType == "MoveBack")
                            _State = (int)eActionScriptActionChartType.MoveBack;
                    }
                    break;
                case eActionScriptStateType.Catch:
                    State = 0;
                    IsState = false;

                    // BoneIndex and AllBone overwrite the values just assigned, so when both
                    // attributes are absent the result is still 0 and false.
                    State = pXMLNode.GetAttrInt("BoneIndex", 0);
                    IsState = pXMLNode.GetAttrBool("AllBone", false);
                    break;
                // Only MaxValue is read here, and MinValue keeps its current value.
                case eActionScriptStateType.SummonLimit:
                    MaxValue = pXMLNode.GetAttrInt("MaxValue", 0);
                    break;
                case eActionScriptStateType.OrderWait:
                    IsState = pXMLNode.GetAttrBool("Attackable", false);
                    break;
            }
            // Base loading runs after the state fields are filled; a false result there still
            // fails the whole condition.
            return base.LoadXML(pXMLNode, pActionData);
        }
    }

    /// <summary>
    /// 타겟의 스텟을 비교한다 (CheckSelfStates와 같다). 대상의 타겟
    /// <ConditionType>CheckTargetStates</ConditionType>
    /// <StatesType>Hp</StatesType>
    /// <MinValue>10</MinValue>
    /// <MaxValue>20</MaxValue>
    /// </summary>
    public class JAIActionCondition_CheckTargetStates : JAIActionCondition_CheckSelfStates
    {
        public override eActionScriptAIConditionType ConditionType
        {
            get { return eActionScriptAIConditionType.CheckTargetStates; }
        }

        /// <summary>
        /// Parses exactly like CheckSelfStates; only ConditionType differs.
        /// </summary>
        public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
        {
            return base.LoadXML(pXMLNode, pActionData);
        }
    }

    /// <summary>
    /// 같은 무리의 스텟을 비교한다. <예 마우쉴드>
    /// <ConditionType>CheckOurStates</ConditionType>
    /// <StatesType>Hp</StatesType>
    /// <MinValue>10</MinValue>
    /// <MaxValue>20</MaxValue>
    /// <CheckSelf>True</CheckSelf> : 자신도 포함 하지 않은 무리 중에 <StatesType>를 만족하면 SUCCESS
    /// </summary>
    public class JAIActionCondition_CheckOurStates : JAIActionCondition_CheckSelfStates
    {
        public float MinRange;
        public float MaxRange;
        /// <summary>
        /// LoadXML overwrites this initializer, so a node without CheckSelf ends with false.
        /// </summary>
        public bool IncludeSelf = true;

        public override eActionScriptAIConditionType ConditionType
        {
            get { return eActionScriptAIConditionType.CheckOurStates; }
        }

        public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
        {
            // The range is resolved through pActionData.FindAIBaseInfo with 0 as its second
            // argument, whereas CheckOtherStates reads its range as plain floats.
            MinRange = pActionData.FindAIBaseInfo(pXMLNode.GetAttr("MinRange"), 0);
            MaxRange = pActionData.FindAIBaseInfo(pXMLNode.GetAttr("MaxRange"), 0);
            IncludeSelf = pXMLNode.GetAttrBool("CheckSelf", false);

            return base.LoadXML(pXMLNode, pActionData);
        }
    }

    /// <summary>
    /// 적의 스텟을 비교한다.
    /// <ConditionType>CheckOtherStates</ConditionType>
    /// <StatesType>Hp</StatesType>
    /// <MinValue>10</MinValue>
    /// <MaxValue>20</MaxValue>
    /// <CheckTarget>True</CheckTarget> : 자신의 타겟도 포함 하지 않은 적 중에 <StatesType>를 만족하면 SUCCESS
    /// </summary>
    public class JAIActionCondition_CheckOtherStates : JAIActionCondition_CheckSelfStates
    {
        public float MinRange;
        public float MaxRange;
        /// <summary>
        /// As in CheckOurStates, LoadXML replaces the initializer, so an absent CheckTarget yields
        /// false.
        /// </summary>
        public bool IncludeTarget = true;

        public override eActionScriptAIConditionType ConditionType
        {
            get { return eActionScriptAIConditionType.CheckOtherStates; }
        }

        public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
        {
            // Read directly as numbers with a default of 0, not through FindAIBaseInfo.
            MinRange = pXMLNode.GetAttrFloat("MinRange", 0);
            MaxRange = pXMLNode.GetAttrFloat("MaxRange", 0);
            IncludeTarget = pXMLNode.GetAttrBool("CheckTarget", false);

            return base.LoadXML(pXMLNode, pActionData);
        }
    }
}

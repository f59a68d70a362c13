/*
 * Reads one action-chart branch from an XML element into grouped condition objects and later tests
 * its player-variable condition at run time. JActionBranch.LoadXML is the entry point. It fills
 * the target action, input, state, timing, variable and output groups from the element's
 * attributes. It calls ParingInputTiming when InputTiming is non-empty, packs the Input attribute
 * into a bit mask through parse_GetInput, and finally passes the same element to
 * NActionsScriptAnimatorParameter.Load. Action, timer and player-value names are kept as hash
 * codes from JGameUtil.ComputeHashCode, so later checks compare integers rather than strings.
 */
namespace Zensator.Game
{
    using System;
    using System.Globalization;
    using UnityEngine;
    using System.Collections.Generic;

    [System.Serializable]
    public class C9EquipmentMaterial
    {
        /// <summary>
        /// Being static readonly, this is set before any instance exists, so the array initializer
        /// below always gets 5 slots.
        /// </summary>
        public static readonly int MATERIAL_SOUND_NUM = 5;
        /// <summary>
        /// Each of the 5 slots starts as null until a file name is assigned.
        /// </summary>
        public string[] ArrayStrSoundFile = new string[MATERIAL_SOUND_NUM];
        public string EffectFile;

        public void Clear()
        {

        }
    }

    [System.Serializable]
    public class JDataSheet
    {

    }
    [System.Serializable]
    public class JActionBaseNode
    {
        /// <summary>
        /// Excluded from serialization, so a deserialized node holds no script reference here until
        /// one is assigned at run time.
        /// </summary>
        [System.NonSerialized]
        public JActionScript ActionScript;

    }


    /// <summary>
    /// Unlike the neighbouring classes, this one has no Serializable attribute, so Unity will not
    /// serialize it when it appears as a field.
    /// </summary>
    public class C9BoneLightEvent
    {
        public int BoneID;
        public Vector3 StartColor;
        public Vector3 EndColor;
        public Vector3 LocalPos;
        public float LightRange;
        public float LightRate;
        public float AddRate;
    }

    /// <summary>
    /// Values are grouped by type, so one name may appear in more than one dictionary. Every insert
    /// uses TryAdd, so the first value stored for a name in a dictionary wins and later duplicates
    /// are ignored.
    /// </summary>
    [System.Serializable]
    public class NActionsScriptAnimatorParameter
    {
        public Dictionary<string, float> SingleValues = new Dictionary<string, float>();
        public Dictionary<string, int> IntValues = new Dictionary<string, int>();
        public Dictionary<string, bool> BoolValues = new Dictionary<string, bool>();

        /// <summary>
        /// Reads AnimParam-prefixed attributes on the branch element itself, then unprefixed
        /// attributes on each direct Execute child. Because the parent is read first and TryAdd
        /// keeps the first entry, the parent wins a name clash. For example, parent
        /// AnimParamName="Speed" AnimParamValue="2" with child Name="Speed" Value="3" leaves
        /// SingleValues["Speed"] at 2.
        /// </summary>
        public void Load(System.Xml.XmlNode parentNode)
        {
            var executes = parentNode.SelectNodes("Execute");
            loadAniParamAttribute(parentNode, "AnimParam");
            for (int i = 0; i < executes.Count; i++)
            {
                loadAniParamAttribute(executes[i], "");
            }
        }
        /// <summary>
        /// The prefix is prepended to every attribute name, so an empty prefix reads Name,
        /// ValueInt, ValueBool and Value. A node with no name, or an empty one, adds nothing.
        /// </summary>
        void loadAniParamAttribute(System.Xml.XmlNode xmlNode, string prefix)
        {
            string name = "";
            if (xmlNode.HasAttribute(prefix + "Name"))
                name = xmlNode.GetAttr(prefix + "Name");
            if (string.IsNullOrEmpty(name))
                return;

            if (xmlNode.HasAttribute(prefix + "ValueInt"))
                IntValues.TryAdd(name, xmlNode.GetAttrInt(prefix + "ValueInt", 0));

            // ValueBool is stored before Value is examined, so if both hold a bool for the same
            // name, the ValueBool one is kept.
            if (xmlNode.HasAttribute(prefix + "ValueBool"))
                BoolValues.TryAdd(name, xmlNode.GetAttrBool(prefix + "ValueBool", false));

            if (xmlNode.HasAttribute(prefix + "Value"))
            {
                string valueStr = xmlNode.GetAttr(prefix + "Value");
                bool valueBool;
                // Bool parsing is tried first, so "true" or "False" is stored as a bool while "1"
                // or "0.5" is stored as a float. float.TryParse uses the invariant culture, so a
                // dot is always the decimal separator. A value that parses as
                // neither is dropped.
                if (bool.TryParse(valueStr, out valueBool))
                {
                    BoolValues.TryAdd(name, valueBool);
                }
                else if (float.TryParse(valueStr, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                {
                    SingleValues.TryAdd(name, value);
                }
            }
        }
    }
    public class C9ValueParam
    {
        public string Name;
        public float Value;
        public string IconName;
        public int HashCode;
    }



    /// <summary>
    /// Holds the target action and all the conditions for one branch, with each group in its own
    /// nested object that is created with the instance. ActionChart, like the inherited
    /// ActionScript, is not serialized.
    /// </summary>
    [System.Serializable]
    public class JActionBranch : JActionBaseNode
    {
        [System.NonSerialized]
        public JActionChart ActionChart;

        [System.Serializable]
        public class NTargetAction
        {
            public eActionBranchExecuteType Execute;
            public string ActionName;
            public int ActionCode;

            /// <summary>
            /// Loaded from the BlendTime attribute, not BlendFrame, with 5 when that attribute is
            /// not given.
            /// </summary>
            public int BlendFrame;
            public string AIActionName;
            public int AIActionCode;
            /// <summary>
            /// LoadXML leaves -1 here when the CustomIndex attribute is not given.
            /// </summary>
            public int CustomIndex;

            /// <summary>
            /// Nullable so that a missing attribute stays null and can be told apart from an
            /// explicit 0.
            /// </summary>
            public float? MoveSpeed;
            public float? MoveDirection;
        }

        [System.Serializable]
        public class NInputCondition
        {
            /// <summary>
            /// Bitwise OR of JInputCheck flags built by parse_GetInput, one flag per recognised
            /// token.
            /// </summary>
            public long Input;
            public bool IgnoreInput;
            /// <summary>
            /// A single flag for the whole mask, not one per token; parse_GetInput sets it when any
            /// token is negated.
            /// </summary>
            public bool ReverseCondition;
            public int HitCount;
            /// <summary>
            /// This initializer only survives on a branch that never goes through LoadXML, because
            /// LoadXML assigns the field unconditionally.
            /// </summary>
            public float CatchDistance = 100.0f;
        }
        [System.Serializable]
        public class NStateCondition
        {
            public int ClassKey;
            public int SkillTypeKey;
            public eWeaponType WeaponType;
            public bool CheckSkill;
            public bool CheckCancelSkill;
            public bool WaitActionEnd;
            /// <summary>
            /// Defaults to true, and LoadXML puts it back to true whenever reading the attribute
            /// reports failure.
            /// </summary>
            public bool UseSkillLevelName = true;
        }
        [System.Serializable]
        public class NTimingCondition
        {
            public eActionChartBranch_InputTiming InputTiming;
            /// <summary>
            /// Start and end are set only for Section timing, and a token that is not an integer
            /// gives -1.
            /// </summary>
            public int InputStartTime;
            public int InputEndTime;
            /// <summary>
            /// Hash of the TimerName attribute. An empty name is hashed as well, not skipped.
            /// </summary>
            public int TimerNameHashCode;
            public float TimerTime;

            /// <summary>
            /// LoadXML always overwrites this from TimerOperation, so the initializer applies only
            /// to branches built without it.
            /// </summary>
            public eActionScriptVariableCompare TimerCompareType = eActionScriptVariableCompare.BiggerThan;
        }
        [System.Serializable]
        public class NVariableCondition
        {
            /// <summary>
            /// Used as the key into the variables dictionary passed to CheckPlayerVariable.
            /// </summary>
            public int PlayerValueNameHashCode;
            public int PlayerValue;
            public eActionScriptVariableCompare PlayerValueCompareType;
        }

        [System.Serializable]
        public class NOutput
        {
            public eActionScriptMoveDirection MoveDirection;
        }

        public NTargetAction TargetAction = new NTargetAction();
        public NActionsScriptAnimatorParameter AnimatorParameter = new NActionsScriptAnimatorParameter();
        public NInputCondition InputCondition = new NInputCondition();
        public NStateCondition StateCondition = new NStateCondition();
        public NTimingCondition TimingCondition = new NTimingCondition();
        public NVariableCondition VariableCondition = new NVariableCondition();
        public NOutput Output = new NOutput();

        public string Condition;
        public string Execute;
        public string ExecuteUpper;

        public bool ShowGuide;
        public string ControlKeyForGuide;
        public int DescForGuide;

        /// <summary>
        /// Fills every condition group from one element and always returns true. The element's own
        /// value is the target action name, and its hash becomes ActionCode.
        /// </summary>
        public bool LoadXML(System.Xml.XmlNode pXMLNode)
        {
            // Falls back to ActionChart when the Execute attribute is missing or does not name an
            // enum member.
            TargetAction.Execute = JUtil.ParseEnum(pXMLNode.GetAttr("Execute"), eActionBranchExecuteType.ActionChart);

            TargetAction.ActionName = pXMLNode.GetNodeValue();
            TargetAction.ActionCode = JGameUtil.ComputeHashCode(TargetAction.ActionName);
            if (pXMLNode.HasAttribute("MoveSpeed"))
                TargetAction.MoveSpeed = pXMLNode.GetAttrFloat("MoveSpeed", 0);
            if (pXMLNode.HasAttribute("MoveDirection"))
                TargetAction.MoveDirection = pXMLNode.GetAttrFloat("MoveDirection", 0);

            string buf;
            // An empty InputTiming skips parsing, leaving InputTiming, InputStartTime and
            // InputEndTime at their current values.
            if ((buf = pXMLNode.GetAttr("InputTiming")) != "")
                ParingInputTiming(buf);

            // ReverseCondition is passed by reference, so the parser first clears it and then sets
            // it from the tokens.
            InputCondition.Input = parse_GetInput(pXMLNode.GetAttr("Input"), ref InputCondition.ReverseCondition);

            InputCondition.IgnoreInput = pXMLNode.GetAttrBool("IgnoreInput");
            TargetAction.CustomIndex = pXMLNode.GetAttrInt("CustomIndex", -1);
            TargetAction.BlendFrame = pXMLNode.GetAttrInt("BlendTime", 5);
            InputCondition.HitCount = pXMLNode.GetAttrInt("HitCount");

            StateCondition.ClassKey = pXMLNode.GetAttrInt("ClassKey");
            StateCondition.SkillTypeKey = pXMLNode.GetAttrInt("SkillType");

            StateCondition.WeaponType = JUtil.ParseEnum<eWeaponType>(pXMLNode.GetAttr("WeaponType"), eWeaponType.Anything);

            StateCondition.CheckSkill = pXMLNode.GetAttrBool("CheckSkill");
            StateCondition.CheckCancelSkill = pXMLNode.GetAttrBool("CheckCancelSkill");

            // This overload writes through the reference and returns a success flag. On failure
            // the field is forced back to true instead of keeping whatever was written.
            if (!pXMLNode.GetAttrBool("UseSkillLevelName", ref StateCondition.UseSkillLevelName))
                StateCondition.UseSkillLevelName = true;

            InputCondition.CatchDistance = pXMLNode.GetAttrFloat("CatchDistance");

            StateCondition.WaitActionEnd = pXMLNode.GetAttrBool("WaitActionEnd");

            // An absent PValueName is still hashed, so it yields the hash of whatever GetAttr
            // returns for a missing attribute.
            VariableCondition.PlayerValueNameHashCode = JGameUtil.ComputeHashCode(pXMLNode.GetAttr("PValueName"));
            VariableCondition.PlayerValueCompareType = JGameUtil.StringToValueCompareType(pXMLNode.GetAttr("POperation"));
            VariableCondition.PlayerValue = pXMLNode.GetAttrInt("PValue");

            TimingCondition.TimerNameHashCode = JGameUtil.ComputeHashCode(pXMLNode.GetAttr("TimerName"));
            TimingCondition.TimerCompareType = JGameUtil.StringToValueCompareType(pXMLNode.GetAttr("TimerOperation"));
            TimingCondition.TimerTime = pXMLNode.GetAttrFloat("TimerTime");

            TargetAction.AIActionName = pXMLNode.GetAttr("NextAIAction");
            // When there is no NextAIAction, AIActionCode keeps its current value, which is 0 for
            // a newly created branch.
            if (!string.IsNullOrEmpty(TargetAction.AIActionName))
            {
                TargetAction.AIActionCode = JGameUtil.ComputeHashCode(TargetAction.AIActionName);
            }
            Output.MoveDirection = JUtil.ParseEnum<eActionScriptMoveDirection>(pXMLNode.GetAttr("OutMoveDirection"), eActionScriptMoveDirection.None);

            // Runs last and reads the same element again, picking up the AnimParam attributes and
            // the Execute children.
            AnimatorParameter.Load(pXMLNode);
            return true;
        }

        /// <summary>
        /// Only the first token picks the timing mode. Only Section reads the second and third
        /// space-separated tokens as start and end. For example, "Section 3 10" gives 3 and 10,
        /// "Section 3 x" gives 3 and -1, and "Section 3" has fewer than three tokens, so both
        /// values are left unchanged. A double space creates an empty token, so "Section  3 10"
        /// gives -1 and 3.
        /// </summary>
        public void ParingInputTiming(string strAttr)
        {
            TimingCondition.InputTiming = JGameUtil.StringToActionInputTiming(StringExtensions.GetToken(strAttr, 0));
            if (TimingCondition.InputTiming == eActionChartBranch_InputTiming.Section)
            {
                var Tokenkeys = strAttr.Split(' ');

                if (Tokenkeys.Length >= 3)
                {
                    if (!int.TryParse(Tokenkeys[1], out TimingCondition.InputStartTime))
                        TimingCondition.InputStartTime = -1;

                    if (!int.TryParse(Tokenkeys[2], out TimingCondition.InputEndTime))
                        TimingCondition.InputEndTime = -1;
                }
            }
        }

        /// <summary>
        /// Splits on space, comma, dot, colon, tab and plus, and ORs the flag for each token into
        /// the result. For example, "W+M1" gives FORWARD | MOUSE1, and repeating a token changes
        /// nothing. Matching is case-sensitive. Adjacent separators or an empty string produce
        /// empty tokens, which match no name and fall through to the final branch.
        /// </summary>
        private long parse_GetInput(string branch, ref bool reverse)
        {
            long ret = 0;
            reverse = false;
            string[] tokens = branch.Split(new char[] { ' ', ',', '.', ':', '\t', '+' });

            foreach (string token in tokens)
            {
                string str_input = token;
                // reverse ends true if any token starts with '!'. For "!W M1" and "W !M1" it
                // ends true.
                bool negated = (str_input.Length > 0 && str_input[0] == '!');
                reverse |= negated;
                // The '!' is stripped before lookup, so "!W" sets the same FORWARD bit as "W";
                // only the shared reverse flag records the negation.
                if (negated)
                    str_input = str_input.Substring(1);

                //#010.이동 관련
                if (str_input == "W") { ret |= JInputCheck.FORWARD; }
                else if (str_input == "WW") { ret |= JInputCheck.FORWARDFORWARD; }
                else if (str_input == "W_UP") { ret |= JInputCheck.W_UP; }
                else if (str_input == "A") { ret |= JInputCheck.LEFT; }
                else if (str_input == "AA") { ret |= JInputCheck.LEFTLEFT; }
                else if (str_input == "A_UP") { ret |= JInputCheck.A_UP; }
                else if (str_input == "D") { ret |= JInputCheck.RIGHT; }
                else if (str_input == "DD") { ret |= JInputCheck.RIGHTRIGHT; }
                else if (str_input == "D_UP") { ret |= JInputCheck.D_UP; }
                else if (str_input == "S") { ret |= JInputCheck.BACKWARD; }
                else if (str_input == "SS") { ret |= JInputCheck.BACKBACK; }
                else if (str_input == "S_UP") { ret |= JInputCheck.S_UP; }
                else if (str_input == "Q") { ret |= JInputCheck.Q; }
                else if (str_input == "Q_UP") { ret |= JInputCheck.Q_UP; }
                else if (str_input == "F") { ret |= JInputCheck.F; }
                else if (str_input == "F_UP") { ret |= JInputCheck.F_UP; }
                else if (str_input == "E") { ret |= JInputCheck.E; }
                else if (str_input == "R") { ret |= JInputCheck.R; }
                else if (str_input == "SPACE") { ret |= JInputCheck.SPACE; }
                else if (str_input == "SPACESPACE") { ret |= JInputCheck.SPACESPACE; }
                else if (str_input == "SPACE_UP") { ret |= JInputCheck.SPACE_UP; }
                else if (str_input == "SHIFT") { ret |= JInputCheck.SHIFT; }
                else if (str_input == "INSERT") { ret |= JInputCheck.INSERT; }
                else if (str_input == "CAPSLOCK") { ret |= JInputCheck.CAPSLOCK; }
                else if (str_input == "TAB") { ret |= JInputCheck.TAB; }
                else if (str_input == "M1") { ret |= JInputCheck.MOUSE1; }
                else if (str_input == "M1_UP") { ret |= JInputCheck.MOUSE1_UP; }
                else if (str_input == "M2") { ret |= JInputCheck.MOUSE2; }
                else if (str_input == "M2_UP") { ret |= JInputCheck.MOUSE2_UP; }

                //#030.상태 관련
                else if (str_input == "LAND") { ret |= JInputCheck.LAND; }
                else if (str_input == "WALL") { ret |= JInputCheck.WALL; }
                else if (str_input == "WATERSINK") { ret |= JInputCheck.WATERSINK; }
                else if (str_input == "HIT") { ret |= JInputCheck.HIT; }
                else if (str_input == "DAMAGEHIT") { ret |= JInputCheck.DAMAGEHIT; }
                else if (str_input == "CATCH") { ret |= JInputCheck.CATCH; }
                else if (str_input == "NOCATCH") { ret |= JInputCheck.NOCATCH; }
                else if (str_input == "BIGCATCH") { ret |= JInputCheck.BIGCATCH; }
                else if (str_input == "HOOK") { ret |= JInputCheck.CASTING; }
                else if (str_input == "CASTING") { ret |= JInputCheck.CASTING; }
                else if (str_input == "DEFHIT") { ret |= JInputCheck.DEFHIT; }
                else if (str_input == "DEFHITKO") { ret |= JInputCheck.DEFHITKO; }
                else if (str_input == "NEARITEM") { ret |= JInputCheck.NEARITEM; }
                else if (str_input == "NEARPHYSICS") { ret |= JInputCheck.NEARPHYSICS; }
                else if (str_input == "ROTATIONLEFT") { ret |= JInputCheck.ROTATIONLEFT; }
                else if (str_input == "ROTATIONRIGHT") { ret |= JInputCheck.ROTATIONRIGHT; }
                else if (str_input == "EVENT") { ret |= JInputCheck.EVENT; }
                else if (str_input == "ACTION") { ret |= JInputCheck.ACTION; }
                else if (str_input == "TOGGLE") { ret |= JInputCheck.TOGGLE; }
                else if (str_input == "PVALUE") { ret |= JInputCheck.PVALUE; }
                else if (str_input == "PTIMER") { ret |= JInputCheck.PTIMER; }
                else if (str_input == "ShortClimb") { ret |= JInputCheck.CLIMBUP; }
                else if (str_input == "WallClimb") { ret |= JInputCheck.CLIMBWALL; }
                else if (str_input == "AvatarGrab") { ret |= JInputCheck.CATCH; }
                else if (str_input == "Custom") { ret |= JInputCheck.CUSTOM; }
                else if (str_input == "NUM0") { ret |= JInputCheck.NUM0; }
                else if (str_input == "NUM1") { ret |= JInputCheck.NUM1; }
                else if (str_input == "NUM2") { ret |= JInputCheck.NUM2; }
                else if (str_input == "NUM3") { ret |= JInputCheck.NUM3; }
                else if (str_input == "NUM4") { ret |= JInputCheck.NUM4; }
                else if (str_input == "NUM5") { ret |= JInputCheck.NUM5; }
                else if (str_input == "NUM6") { ret |= JInputCheck.NUM6; }
                else if (str_input == "NUM7") { ret |= JInputCheck.NUM7; }
                else if (str_input == "NUM8") { ret |= JInputCheck.NUM8; }
                else if (str_input == "NUM9") { ret |= JInputCheck.NUM9; }
                else if (str_input == "NUM0_UP") { ret |= JInputCheck.NUM0_UP; }
                else if (str_input == "NUM1_UP") { ret |= JInputCheck.NUM1_UP; }
                else if (str_input == "NUM2_UP") { ret |= JInputCheck.NUM2_UP; }
                else if (str_input == "NUM3_UP") { ret |= JInputCheck.NUM3_UP; }
                else if (str_input == "NUM4_UP") { ret |= JInputCheck.NUM4_UP; }
                else if (str_input == "NUM5_UP") { ret |= JInputCheck.NUM5_UP; }
                else if (str_input == "NUM6_UP") { ret |= JInputCheck.NUM6_UP; }
                else if (str_input == "NUM7_UP") { ret |= JInputCheck.NUM7_UP; }
                else if (str_input == "NUM8_UP") { ret |= JInputCheck.NUM8_UP; }
                else if (str_input == "NUM9_UP") { ret |= JInputCheck.NUM9_UP; }

                else if (str_input == "KEYPAD0") { ret |= JInputCheck.KEYPAD0; }
                else if (str_input == "KEYPAD1") { ret |= JInputCheck.KEYPAD1; }
                else if (str_input == "KEYPAD2") { ret |= JInputCheck.KEYPAD2; }
                else if (str_input == "KEYPAD3") { ret |= JInputCheck.KEYPAD3; }
                else if (str_input == "KEYPAD4") { ret |= JInputCheck.KEYPAD4; }
                else if (str_input == "KEYPAD5") { ret |= JInputCheck.KEYPAD5; }
                else if (str_input == "KEYPAD6") { ret |= JInputCheck.KEYPAD6; }
                else if (str_input == "KEYPAD7") { ret |= JInputCheck.KEYPAD7; }
                else if (str_input == "KEYPAD8") { ret |= JInputCheck.KEYPAD8; }
                else if (str_input == "KEYPAD9") { ret |= JInputCheck.KEYPAD9; }
                else if (str_input == "KEYPAD0_UP") { ret |= JInputCheck.KEYPAD0_UP; }
                else if (str_input == "KEYPAD1_UP") { ret |= JInputCheck.KEYPAD1_UP; }
                else if (str_input == "KEYPAD2_UP") { ret |= JInputCheck.KEYPAD2_UP; }
                else if (str_input == "KEYPAD3_UP") { ret |= JInputCheck.KEYPAD3_UP; }
                else if (str_input == "KEYPAD4_UP") { ret |= JInputCheck.KEYPAD4_UP; }
                else if (str_input == "KEYPAD5_UP") { ret |= JInputCheck.KEYPAD5_UP; }
                else if (str_input == "KEYPAD6_UP") { ret |= JInputCheck.KEYPAD6_UP; }
                else if (str_input == "KEYPAD7_UP") { ret |= JInputCheck.KEYPAD7_UP; }
                else if (str_input == "KEYPAD8_UP") { ret |= JInputCheck.KEYPAD8_UP; }
                else if (str_input == "KEYPAD9_UP") { ret |= JInputCheck.KEYPAD9_UP; }
                else if (str_input == "QGrab") { ret |= JInputCheck.Q; }
                else if (str_input == "None") { ret |= 0; }
                else { JDebug.ShowMessageBox(str_input, "키가없습니다.",eMessageBoxType.OK); }
            }

            // The result is a union of flags with no order, so "M1 W" and "W M1" give the same
            // mask.
            return ret;
        }

        /// <summary>
        /// value1 is the left operand, so BiggerThan with 5 and 3 is true. An enum value without a
        /// case returns false.
        /// </summary>
        static public bool ValueCompare(eActionScriptVariableCompare type, int value1, int value2)
        {
            switch (type)
            {
                case eActionScriptVariableCompare.Equal: return value1 == value2;
                case eActionScriptVariableCompare.NotEqual: return value1 != value2;
                case eActionScriptVariableCompare.LessThan: return value1 < value2;
                case eActionScriptVariableCompare.BiggerThan: return value1 > value2;
                case eActionScriptVariableCompare.LessEqual: return value1 <= value2;
                case eActionScriptVariableCompare.BiggerEqual: return value1 >= value2;
            }
            return false;
        }

        /// <summary>
        /// Returns false when the variable named by PlayerValueNameHashCode is missing. The stored
        /// float is cast to int, which truncates toward zero: with BiggerEqual, PValue 3 and a
        /// stored 2.9, the test is 2 &gt;= 3, which is false.
        /// </summary>
        public bool CheckPlayerVariable(Dictionary<int, float> variables)
        {
            float variableValue;

            if (!variables.TryGetValue(VariableCondition.PlayerValueNameHashCode, out variableValue)) return false;
            return ValueCompare(VariableCondition.PlayerValueCompareType, (int)variableValue, VariableCondition.PlayerValue);
        }
    }
}

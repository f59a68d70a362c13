/*
 * Loads AI executes, the steps attached to an AI action chart, each guarded by a list of
 * conditions. Create_AIExecute and Parse_GetExecuteType turn a Type string into a concrete
 * subclass. Each subclass LoadXML reads its own attributes and then calls the base LoadXML, which
 * reads the shared attributes and builds lstCondition from the Condition children through
 * JAIActionCondition's factory. A false return from a subclass, from the base or from a
 * condition's LoadXML stops loading and is passed up, while an unknown or missing type produces
 * None and so no instance.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Base of the executes; its shared fields hold the condition list, how the conditions are
    /// combined, and the action index hashes.
    /// </summary>
    public abstract class JAIActionExecute
    {
        [Header("C9AIExecute")]
        public List<JAIActionCondition> lstCondition = new List<JAIActionCondition>();
        /// <summary>
        /// Only the exact text "Or" in CheckType sets this; any other value, or a missing
        /// attribute, leaves it false.
        /// </summary>
        public bool ConditionCheckOR = false;
        public bool WaitActionEnd = false;
        public bool RefreshSetAction;

        public List<int> lstActionIndexHashCode = new List<int>();

        public abstract eActionScriptAI_ActionExecute ExecuteType { get; }

        public virtual bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
        {
            // Condition
            string strProperty = "";
            if (pXMLNode.GetAttr("CheckType", ref strProperty))
            {
                if ("Or" == strProperty)
                    ConditionCheckOR = true;
            }

            WaitActionEnd = pXMLNode.GetAttrBool("WaitActionEnd", false);
            // Forced to true when the ref overload returns false, so an execute without the
            // attribute refreshes by default.
            if (pXMLNode.GetAttrBool("RefreshSetAction", ref RefreshSetAction) == false)
                RefreshSetAction = true;

            // ActionIndex is a space-separated list, so "Atk01 Atk02" adds two hashes; because it
            // splits on a single space, two adjacent spaces also add the hash of an empty string.
            // These codes come from string.GetHashCode, not JGameUtil.ComputeHashCode, so anything
            // compared against them must be hashed the same way.
            strProperty = pXMLNode.GetAttr("ActionIndex");
            if (strProperty != "")
            {
                string[] strMultiData = strProperty.Split(' ');
                for (int n = 0; n < strMultiData.Length; ++n)
                {
                    lstActionIndexHashCode.Add(strMultiData[n].GetHashCode());
                }
            }

            // Conditions load last, and any one that fails fails the whole execute.
            if (LoadCondition(pXMLNode.SelectNodes("Condition"), pActionData) == false)
                return false;

            return true;
        }

        public bool LoadCondition(XmlNodeList nodes, JActionScript pActionData)
        {
            for (int n = 0; n < nodes.Count; n++)
            {
                // Unknown condition types make the factory return null, so they are skipped: they
                // neither fail loading nor appear in lstCondition.
                JAIActionCondition pAICondition = JAIActionCondition.Create_AICondition(
                    JAIActionCondition.Parse_GetConditionType(nodes[n].GetAttr("Type")));

                if (pAICondition != null)
                {
                    if (pAICondition.LoadXML(nodes[n], pActionData) == false)
                    {
                        JLogger.WriteError("LoadCondition error({0})\n", "C9AIExecute");
                        return false;
                    }

                    lstCondition.Add(pAICondition);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns null for None or any unlisted type; LoadExecute relies on this to skip the node.
        /// </summary>
        public static JAIActionExecute Create_AIExecute(eActionScriptAI_ActionExecute type)
        {
            switch (type)
            {
                case eActionScriptAI_ActionExecute.RunAIAction:
                    return new JAIActionExecute_RunAIAction();
                case eActionScriptAI_ActionExecute.SkipExecute:
                    return new JAIActionExecute_SkipExecute();
                case eActionScriptAI_ActionExecute.RunTimer:
                    return new JAIActionExecute_RunTimer();
                case eActionScriptAI_ActionExecute.SetValue:
                    return new JAIActionExecute_SetValue();
                case eActionScriptAI_ActionExecute.SetSkillCoolTime:
                    return new JAIActionExecute_SetSkillCoolTime();
                case eActionScriptAI_ActionExecute.AISpeech:
                    return new JAIActionExecute_AISpeech();
            }
            return null;
        }

        public static eActionScriptAI_ActionExecute Parse_GetExecuteType(string strParameter)
        {
            if (strParameter.Length > 0)
            {
                // Only the first token is matched, case-sensitively; unknown text logs an error
                // naming it and empty text logs a missing-type error, and both return None.
                string strType = strParameter.GetToken(0);
                if (strType == "RunAIAction")
                    return eActionScriptAI_ActionExecute.RunAIAction;
                else if (strType == "SkipExecute")
                    return eActionScriptAI_ActionExecute.SkipExecute;
                else if (strType == "RunTimer")
                    return eActionScriptAI_ActionExecute.RunTimer;
                else if (strType == "SetValue")
                    return eActionScriptAI_ActionExecute.SetValue;
                else if (strType == "SetSkillCoolTime")
                    return eActionScriptAI_ActionExecute.SetSkillCoolTime;
                else if (strType == "AISpeech")
                    return eActionScriptAI_ActionExecute.AISpeech;
                else
                    JLogger.WriteError(string.Format("알수없는 타입({0}) -> AIExecuteType", strParameter));
            }
            else
                JLogger.WriteError(string.Format("타입이 없습니다.-> AIExecuteType"));

            return eActionScriptAI_ActionExecute.None;
        }
    }

    /// <summary>
    /// 특정 AIAction실행, Fail일 경우 FailAIAction실행
    /// <AIExecute CheckType="Or">
    ///     <Condition ... />
    ///     <ExecuteRunAIAction WaitActionEnd="True" >
    ///         AIActionName
    ///         <AIActionFail>AIActionName</AIActionFail>
    ///     </AIExecute>
    ///   </Condition>
    /// </summary>
    public class JAIActionExecute_RunAIAction : JAIActionExecute
    {
        [Header("JAIActionExecute_RunAIAction")]
        public string RunActionName;
        public string FailActionName;
        public int RunAIActionCode = 0; //캐쉬 해쉬코드
        public int FailAIActionCode = 0; //캐쉬 해쉬코드
        public int BlendTime = 0;   // Action변경 Blend time
        public bool CheckNextAIActionExecute = false;   // 해당 파라메터 값이 true 이면 다음 AIActionExecute 실행(RunAIActionName 실행)

        public override eActionScriptAI_ActionExecute ExecuteType
        {
            get { return eActionScriptAI_ActionExecute.RunAIAction; }
        }

        public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
        {

            // The action name is the node's text, not an attribute, and it is required; if it is
            // missing, the base LoadXML never runs and no conditions are loaded.
            RunActionName = pXMLNode.GetNodeValue();
            if (RunActionName.IsEmpty())
            {
                JLogger.Write("ActionName값이 없습니다.(ExecuteRunAction)\n");
                return false;
            }

            BlendTime = pXMLNode.GetAttrInt("BlendTime");
            CheckNextAIActionExecute = pXMLNode.GetAttrBool("CheckNextAIActionExecute", false);

            // Optional child; without it FailActionName stays null.
            XmlNode _FailNode = pXMLNode.GetChild("AIActionFail");
            if (null != _FailNode)
                FailActionName = _FailNode.GetNodeValue();

            return base.LoadXML(pXMLNode, pActionData);
        }
    }

    /// <summary>
    /// C9AIExecute 내에서의 실행 중단 상태 설정 (C9AIExecute 진행을 중단한다.)
    /// <AIExecute CheckType="Or">
    ///     <Condition ... />
    ///     <ExecuteSkipExecute />
    ///   </Condition>
    /// </summary>
    public class JAIActionExecute_SkipExecute : JAIActionExecute
    {
        /// <summary>
        /// Reads no attributes of its own; only the inherited base LoadXML runs, filling the shared
        /// fields and conditions.
        /// </summary>
        public override eActionScriptAI_ActionExecute ExecuteType
        {
            get { return eActionScriptAI_ActionExecute.SkipExecute; }
        }
    }

    /// <summary>
    /// Timer의 구동
    /// <AIExecute>
    ///     <Condition ... />
    ///     <ExecuteRunTimer SetRun="True" />
    ///   </Condition>
    /// </summary>
    public class JAIActionExecute_RunTimer : JAIActionExecute
    {
        public bool Run;
        public bool Reset;

        public override eActionScriptAI_ActionExecute ExecuteType
        {
            get { return eActionScriptAI_ActionExecute.RunTimer; }
        }

        public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
        {
            // Both flags default to false when their attributes are absent.
            Run = pXMLNode.GetAttrBool("SetRun", false);
            Reset = pXMLNode.GetAttrBool("ResetTime", false);

            return base.LoadXML(pXMLNode, pActionData);
        }
    }

    /// <summary>
    /// 특정값 찾아서 Set 이나 Inc 나 Dec
    /// <AIExecute>
    ///     <Condition ... />
    ///     <ExecuteSetValue Name="TestValue" Type="int" Value="10 | 10.0f" Operation="Set | Inc | Dec" />
    ///   </Condition>
    /// </summary>
    public class JAIActionExecute_SetValue : JAIActionExecute
    {
        [Header("JAIActionExecute_SetValue")]
        public int NameCode;
        public int Value;
        public eActionScriptVariableOperation OperationType;

        public override eActionScriptAI_ActionExecute ExecuteType
        {
            get { return eActionScriptAI_ActionExecute.SetValue; }
        }

        public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
        {
            string strProperty;

            strProperty = pXMLNode.GetAttr("Name");
            // Hashed with JGameUtil.ComputeHashCode, as CheckValue does for the same Name
            // attribute.
            NameCode = JGameUtil.ComputeHashCode(strProperty);
            // A missing Value attribute gives 1, so Operation="Inc" with no Value carries a step
            // of 1.
            if (!(pXMLNode.GetAttrInt("Value", ref Value)))
            {
                Value = 1;
            }

            strProperty = pXMLNode.GetAttr("Operation");
            // Only Set, Inc and Dec are matched, exactly; any other text leaves OperationType at
            // its default enum value.
            switch (strProperty)
            {
                case "Set":
                    OperationType = eActionScriptVariableOperation.Set;
                    break;
                case "Inc":
                    OperationType = eActionScriptVariableOperation.Inc;
                    break;
                case "Dec":
                    OperationType = eActionScriptVariableOperation.Dec;
                    break;
            }

            return base.LoadXML(pXMLNode, pActionData);
        }
    }
    /// <summary>
    /// 특정 스킬의 쿨타임을 제어하기 위한 Execute
    /// </summary>
    public class JAIActionExecute_SetSkillCoolTime : JAIActionExecute
    {
        [Header("JAIActionExecute_SetSkillCoolTime")]
        public eActionScriptAISkillCoolTimeSetType SetType;
        public int SkillKey;

        public override eActionScriptAI_ActionExecute ExecuteType
        {
            get { return eActionScriptAI_ActionExecute.SetSkillCoolTime; }
        }

        public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
        {
            // Unknown or missing SetType text falls back to ADD, and SkillKey below defaults to 0
            // when absent.
            SetType = StringToAISkillCoolTimeSetType(pXMLNode.GetAttr("SetType"));
            SkillKey = pXMLNode.GetAttrInt("SkillKey", 0);

            return base.LoadXML(pXMLNode, pActionData);
        }
        /// <summary>
        /// Maps "All" to ADD, "Delete" to DELETE, "DeleteAll" to DELETE_ALL and "Reset" to RESET;
        /// any other string, including an empty one, also returns ADD.
        /// </summary>
        public eActionScriptAISkillCoolTimeSetType StringToAISkillCoolTimeSetType(string strType)
        {
            switch (strType)
            {
                case "All":
                    return eActionScriptAISkillCoolTimeSetType.ADD;
                case "Delete":
                    return eActionScriptAISkillCoolTimeSetType.DELETE;
                case "DeleteAll":
                    return eActionScriptAISkillCoolTimeSetType.DELETE_ALL;
                case "Reset":
                    return eActionScriptAISkillCoolTimeSetType.RESET;
            }
            return eActionScriptAISkillCoolTimeSetType.ADD;
        }
    }

    /// <summary>
    /// 기본 AI 말풍선 관리
    /// </summary>
    public class JAIActionExecute_AISpeech : JAIActionExecute
    {
        [Header("JAIActionExecute_AISpeech")]
        public List<int> lstSpeechIndex = null;

        public override eActionScriptAI_ActionExecute ExecuteType
        {
            get { return eActionScriptAI_ActionExecute.AISpeech; }
        }

        public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
        {

            string strIndex = pXMLNode.GetAttr("SpeechIndex");
            return base.LoadXML(pXMLNode, pActionData);
        }
    }
}

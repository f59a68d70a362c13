using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// 넘어온 값들의 비교 <예 외부 값 (CSV 테이블 값 DB 값 ...) 비교>
    /// <ConditionType>CheckValue</ConditionType>
    /// <Value>10</Value>
    /// <Operation>Equal or Less or LessEuqal or More or MoreEquql</Operation>
    /// </summary>
    public class JAIActionCondition_CheckValue : JAIActionCondition
    {
        public int NameCode;
        public int Value;
        public eActionScriptVariableCompare m_OperationType;

        public override eActionScriptAIConditionType ConditionType
        {
            get { return eActionScriptAIConditionType.CheckValue; }
        }

        public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
        {
            string strProperty;

            strProperty = pXMLNode.GetAttr("Name");
            // The name is stored as its hash code, so it must be hashed with the same function
            // wherever the value is set or looked up.
            NameCode = JGameUtil.ComputeHashCode(strProperty);
            Value = pXMLNode.GetAttrInt("Value", 0);
            strProperty = pXMLNode.GetAttr("Operation");
            // If Operation is missing, m_OperationType keeps the enum default.
            if (strProperty.Length > 0)
                m_OperationType = JGameUtil.StringToValueCompareType(strProperty);

            return base.LoadXML(pXMLNode, pActionData);
        }
    }

    /// <summary>
    /// 넘어온 튜토리얼 관련 값들의 비교 (Scenario Manager ...)
    /// <ConditionType>CheckTutorialValue</ConditionType>
    /// <Value>10</Value>
    /// <Operation>Equal or Less or LessEuqal or More or MoreEquql</Operation>
    /// </summary>
    public class JAIActionCondition_CheckTutorialValue : JAIActionCondition_CheckValue
    {
        /// <summary>
        /// Loads exactly as CheckValue; only the reported condition type differs.
        /// </summary>
        public override eActionScriptAIConditionType ConditionType
        {
            get { return eActionScriptAIConditionType.CheckTutorialValue; }
        }
    }

    /// <summary>
    /// 넘어온 값들의 비교 <예 외부 값 (CSV 테이블 값 DB 값 ...) 비교>
    /// <ConditionType>CheckEventValue</ConditionType>
    /// <Value>10</Value>
    /// <Operation>Equal or Less or LessEuqal or More or MoreEquql</Operation>
    /// </summary>
    public class JAIActionCondition_CheckEventValue : JAIActionCondition_CheckValue
    {
        public override eActionScriptAIConditionType ConditionType
        {
            get { return eActionScriptAIConditionType.CheckEventValue; }
        }
    }
}

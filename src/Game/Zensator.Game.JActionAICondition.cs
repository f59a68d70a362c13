/*
 * Provides the base AI condition for action scripts and several concrete conditions.
 * Parse_GetConditionType turns a condition name into an enum value, and Create_AICondition turns
 * that value into an unloaded instance; both use the same sixteen names, so every name the parser
 * accepts produces a non-null object. Each subclass's LoadXML reads its own attributes, many
 * resolved through JActionScript.FindAIBaseInfo, and then calls the base LoadXML, which reads
 * CheckReturn. Parse_GetStates separately maps state names to eActionScriptStateType.
 */
using System;
using System.Xml;

namespace Zensator.Game
{
	public abstract class JAIActionCondition
	{
		/// <summary>
		/// Starts as true, and the base LoadXML sets it back to true whenever GetAttrBool reports
		/// failure.
		/// </summary>
		public bool CheckReturn = true;

		/// <summary>
		/// Assigned from JUtil.CreateUniqueId32 as each instance is constructed; NonSerialized
		/// keeps it out of serializers that honour that attribute.
		/// </summary>
		[NonSerialized]
		public int UniqueId = JUtil.CreateUniqueId32();

		public abstract eActionScriptAIConditionType ConditionType { get; }

		/// <summary>
		/// Compares the whole string exactly and case-sensitively, with no token split, unlike
		/// Parse_GetConditionType. Empty and unknown names both log an error and return Hp, so a
		/// caller cannot tell a failed parse from a real "Hp". A null argument throws at the Length
		/// check instead of logging.
		/// </summary>
		public static eActionScriptStateType Parse_GetStates(string strState)
		{
			if (strState.Length <= 0)
			{
				JLogger.WriteError("타입이 맞지 않습니다( {0} )", strState);
				return eActionScriptStateType.Hp;
			}
			if (strState == "Hp")
			{
				return eActionScriptStateType.Hp;
			}
			if (strState == "Damage")
			{
				return eActionScriptStateType.Damage;
			}
			if (strState == "Jump")
			{
				return eActionScriptStateType.Jump;
			}
			if (strState == "Attack")
			{
				return eActionScriptStateType.Attack;
			}
			if (strState == "Sight")
			{
				return eActionScriptStateType.Sight;
			}
			if (strState == "Action")
			{
				return eActionScriptStateType.Action;
			}
			if (strState == "Catch")
			{
				return eActionScriptStateType.Catch;
			}
			if (strState == "Wall")
			{
				return eActionScriptStateType.Wall;
			}
			if (strState == "SummonLimit")
			{
				return eActionScriptStateType.SummonLimit;
			}
			if (strState == "OrderWait")
			{
				return eActionScriptStateType.OrderWait;
			}
			JLogger.WriteError("알수없는 타입  ->  " + strState);
			return eActionScriptStateType.Hp;
		}

		/// <summary>
		/// Returns a new instance whose fields are still at their initializers; LoadXML has to be
		/// called on it afterwards. None, and any value without a case, give null.
		/// </summary>
		public static JAIActionCondition Create_AICondition(eActionScriptAIConditionType type)
		{
			switch (type)
			{
				case eActionScriptAIConditionType.SearchAttackTarget:
					return new JAIActionCondition_SearchAttackTarget();
				case eActionScriptAIConditionType.Random:
					return new JAIActionCondition_Random();
				case eActionScriptAIConditionType.CheckTargetRange:
					return new JAIActionCondition_CheckTargetRange();
				case eActionScriptAIConditionType.SearchTargetAngle:
					return new JAIActionCondition_SearchTargetAngle();
				case eActionScriptAIConditionType.CheckRunTimer:
					return new JAIActionCondition_CheckRunTimer();
				case eActionScriptAIConditionType.CheckSelfStates:
					return new JAIActionCondition_CheckSelfStates();
				case eActionScriptAIConditionType.CheckTargetStates:
					return new JAIActionCondition_CheckTargetStates();
				case eActionScriptAIConditionType.CheckValue:
					return new JAIActionCondition_CheckValue();
				case eActionScriptAIConditionType.CheckTutorialValue:
					return new JAIActionCondition_CheckTutorialValue();
				case eActionScriptAIConditionType.CheckOurStates:
					return new JAIActionCondition_CheckOurStates();
				case eActionScriptAIConditionType.CheckOtherStates:
					return new JAIActionCondition_CheckOtherStates();
				case eActionScriptAIConditionType.CheckEventValue:
					return new JAIActionCondition_CheckEventValue();
				case eActionScriptAIConditionType.CheckSpawnRange:
					return new JAIActionCondition_CheckSpawnRange();
				case eActionScriptAIConditionType.CheckSkill:
					return new JAIActionCondition_CheckSkill();
				case eActionScriptAIConditionType.CheckSkillType:
					return new JAIActionCondition_CheckSkillType();
				case eActionScriptAIConditionType.CheckFrame:
					return new JAIActionCondition_CheckFrame();
				default:
					return null;
			}
		}

		/// <summary>
		/// Matches the token from GetToken(0) against a fixed set of names with no Enum.TryParse
		/// step, so numeric text such as "1" is logged as unknown and returns None. Null throws at
		/// Length; empty input logs a separate error and also returns None.
		/// </summary>
		public static eActionScriptAIConditionType Parse_GetConditionType(string strParameter)
		{
			if (strParameter.Length > 0)
			{
				string token = strParameter.GetToken(0);
				if (token == "SearchAttackTarget")
				{
					return eActionScriptAIConditionType.SearchAttackTarget;
				}
				if (token == "Random")
				{
					return eActionScriptAIConditionType.Random;
				}
				if (token == "CheckTargetRange")
				{
					return eActionScriptAIConditionType.CheckTargetRange;
				}
				if (token == "SearchTargetAngle")
				{
					return eActionScriptAIConditionType.SearchTargetAngle;
				}
				if (token == "CheckRunTimer")
				{
					return eActionScriptAIConditionType.CheckRunTimer;
				}
				if (token == "CheckSelfStates")
				{
					return eActionScriptAIConditionType.CheckSelfStates;
				}
				if (token == "CheckTargetStates")
				{
					return eActionScriptAIConditionType.CheckTargetStates;
				}
				if (token == "CheckValue")
				{
					return eActionScriptAIConditionType.CheckValue;
				}
				if (token == "CheckTutorialValue")
				{
					return eActionScriptAIConditionType.CheckTutorialValue;
				}
				if (token == "CheckOurStates")
				{
					return eActionScriptAIConditionType.CheckOurStates;
				}
				if (token == "CheckOtherStates")
				{
					return eActionScriptAIConditionType.CheckOtherStates;
				}
				if (token == "CheckEventValue")
				{
					return eActionScriptAIConditionType.CheckEventValue;
				}
				if (token == "CheckSpawnRange")
				{
					return eActionScriptAIConditionType.CheckSpawnRange;
				}
				if (token == "CheckSkill")
				{
					return eActionScriptAIConditionType.CheckSkill;
				}
				if (token == "CheckSkillType")
				{
					return eActionScriptAIConditionType.CheckSkillType;
				}
				if (token == "CheckFrame")
				{
					return eActionScriptAIConditionType.CheckFrame;
				}
				JLogger.WriteError(string.Format("알수없는 타입({0}) -> AIConditionType", strParameter));
			}
			else
			{
				JLogger.WriteError(string.Format("타입이 없습니다.-> AIConditionType"));
			}
			return eActionScriptAIConditionType.None;
		}

		/// <summary>
		/// Runs after a subclass has read its own attributes. GetAttrBool writes into CheckReturn
		/// through ref, and whenever it returns false the field is forced back to true, whatever
		/// the call left in it. The method always reports success.
		/// </summary>
		public virtual bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
		{
			if (!pXMLNode.GetAttrBool("CheckReturn", ref CheckReturn))
			{
				CheckReturn = true;
			}
			return true;
		}
	}

	public class JAIActionCondition_Random : JAIActionCondition
	{
		public int Value;

		public bool OnceCheck;

		public override eActionScriptAIConditionType ConditionType
		{
			get
			{
				return eActionScriptAIConditionType.Random;
			}
		}

		public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
		{
			// Value and OnceCheck are parsed directly from the node, with 0 and false as
			// fallbacks, before the base reads CheckReturn.
			Value = pXMLNode.GetAttrInt("Value", 0);
			OnceCheck = pXMLNode.GetAttrBool("OnceCheck", false);
			return base.LoadXML(pXMLNode, pActionData);
		}
	}

	public class JAIActionCondition_CheckRunTimer : JAIActionCondition
	{
		public float MinValue;

		public float MaxValue;

		/// <summary>
		/// The -1 initializer lasts only until LoadXML, which overwrites Cycle with
		/// FindAIBaseInfo's result for the Cycle attribute, using 0 as the fallback.
		/// </summary>
		public float Cycle = -1f;

		public bool OnceCheck;

		public override eActionScriptAIConditionType ConditionType
		{
			get
			{
				return eActionScriptAIConditionType.CheckRunTimer;
			}
		}

		public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
		{
			// These three timing values are resolved from the raw attribute text by
			// pActionData.FindAIBaseInfo rather than parsed directly, each with 0 as the fallback.
			MinValue = pActionData.FindAIBaseInfo(pXMLNode.GetAttr("MinValue"), 0f);
			MaxValue = pActionData.FindAIBaseInfo(pXMLNode.GetAttr("MaxValue"), 0f);
			Cycle = pActionData.FindAIBaseInfo(pXMLNode.GetAttr("Cycle"), 0f);
			OnceCheck = pXMLNode.GetAttrBool("OnceCheck", false);
			return base.LoadXML(pXMLNode, pActionData);
		}
	}

	public class JAIActionCondition_SearchAttackTarget : JAIActionCondition
	{
		public float SearchRange;

		public float MinSearchRange;

		public float SearchHeight;

		public eActionScript_SEARCHTARGET_SEARCHTYPE SearchType;

		public eActionScriptSearchTargetType TargetType;

		public int TargetNum;

		public override eActionScriptAIConditionType ConditionType
		{
			get
			{
				return eActionScriptAIConditionType.SearchAttackTarget;
			}
		}

		public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
		{
			// Range and MinRange are resolved through FindAIBaseInfo while Height is parsed as a
			// plain float. The XML names differ from the fields: Range feeds SearchRange and
			// MinRange feeds MinSearchRange.
			SearchRange = pActionData.FindAIBaseInfo(pXMLNode.GetAttr("Range"), 0f);
			MinSearchRange = pActionData.FindAIBaseInfo(pXMLNode.GetAttr("MinRange"), 0f);
			SearchHeight = pXMLNode.GetAttrFloat("Height", 0f);
			string attr = pXMLNode.GetAttr("SearchType");
			SearchType = StringToSearchTarget_SearchType(attr);
			attr = pXMLNode.GetAttr("TargetType");
			TargetType = StringToSearchTargetType(attr);
			// The count comes from the StandardTargetNum attribute, not from an attribute named
			// TargetNum.
			TargetNum = pXMLNode.GetAttrInt("StandardTargetNum", 0);
			return base.LoadXML(pXMLNode, pActionData);
		}

		/// <summary>
		/// Exact, case-sensitive match. Anything else, including null, empty or "single", falls
		/// back to SINGLE, which is the same result as "Single".
		/// </summary>
		public eActionScript_SEARCHTARGET_SEARCHTYPE StringToSearchTarget_SearchType(string strType)
		{
			if (strType == "Single")
			{
				return eActionScript_SEARCHTARGET_SEARCHTYPE.SINGLE;
			}
			if (strType == "TargetNum")
			{
				return eActionScript_SEARCHTARGET_SEARCHTYPE.TARGET_NUM;
			}
			return eActionScript_SEARCHTARGET_SEARCHTYPE.SINGLE;
		}

		/// <summary>
		/// Four names map explicitly, and every other string, null included, yields Enemy, so a
		/// typo such as "player" silently becomes Enemy.
		/// </summary>
		public eActionScriptSearchTargetType StringToSearchTargetType(string strType)
		{
			if (strType == "Player")
			{
				return eActionScriptSearchTargetType.Player;
			}
			if (strType == "Owner")
			{
				return eActionScriptSearchTargetType.Owner;
			}
			if (strType == "Event")
			{
				return eActionScriptSearchTargetType.Event;
			}
			if (strType == "Other")
			{
				return eActionScriptSearchTargetType.Other;
			}
			return eActionScriptSearchTargetType.Enemy;
		}
	}

	public class JAIActionCondition_CheckTargetRange : JAIActionCondition
	{
		public eActionScriptSearchTargetType TargetType;

		public float MinRange;

		public float MaxRange;

		public bool CalcAxisY;

		public bool ClosestPosMode;

		public int TargetCount;

		public override eActionScriptAIConditionType ConditionType
		{
			get
			{
				return eActionScriptAIConditionType.CheckTargetRange;
			}
		}

		public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
		{
			// Unlike SearchAttackTarget's fixed string table, the target type here goes through
			// JUtil.ParseEnum with Enemy as the fallback.
			TargetType = JUtil.ParseEnum<eActionScriptSearchTargetType>(pXMLNode.GetAttr("TargetType"), eActionScriptSearchTargetType.Enemy);
			MinRange = pActionData.FindAIBaseInfo(pXMLNode.GetAttr("MinRange"), 0f);
			// MaxRange is passed 10 as its fallback while MinRange gets 0, so the two default
			// bounds differ.
			MaxRange = pActionData.FindAIBaseInfo(pXMLNode.GetAttr("MaxRange"), 10f);
			// The XML attributes CalcY and CheckClosestMode feed the fields CalcAxisY and
			// ClosestPosMode.
			CalcAxisY = pXMLNode.GetAttrBool("CalcY", false);
			ClosestPosMode = pXMLNode.GetAttrBool("CheckClosestMode", false);
			TargetCount = pXMLNode.GetAttrInt("TargetCount", 0);
			return base.LoadXML(pXMLNode, pActionData);
		}
	}

	public class JAIActionCondition_SearchTargetAngle : JAIActionCondition
	{
		public float MinAngle;

		/// <summary>
		/// True only until LoadXML runs, which reads Direction with false as its fallback, so the
		/// field initializer and the loaded default disagree.
		/// </summary>
		public bool Direction = true;

		public float MinDistance;

		public override eActionScriptAIConditionType ConditionType
		{
			get
			{
				return eActionScriptAIConditionType.SearchTargetAngle;
			}
		}

		public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
		{
			MinAngle = pXMLNode.GetAttrFloat("MinAngle", 0f);
			Direction = pXMLNode.GetAttrBool("Direction", false);
			MinDistance = pXMLNode.GetAttrFloat("MinDistance", 0f);
			return base.LoadXML(pXMLNode, pActionData);
		}
	}

	public class JAIActionCondition_CheckSpawnRange : JAIActionCondition
	{
		public float MaxRange;

		public override eActionScriptAIConditionType ConditionType
		{
			get
			{
				return eActionScriptAIConditionType.CheckSpawnRange;
			}
		}

		public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
		{
			// The only value this condition loads, resolved through FindAIBaseInfo with 0 as the
			// fallback.
			MaxRange = pActionData.FindAIBaseInfo(pXMLNode.GetAttr("MaxRange"), 0f);
			return base.LoadXML(pXMLNode, pActionData);
		}
	}

	public class JAIActionCondition_CheckSkill : JAIActionCondition
	{
		public int SkillKey;

		public override eActionScriptAIConditionType ConditionType
		{
			get
			{
				return eActionScriptAIConditionType.CheckSkill;
			}
		}

		public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
		{
			// SkillKey is parsed directly as an integer, whereas CheckSkillType resolves its key
			// through FindAIBaseInfo.
			SkillKey = pXMLNode.GetAttrInt("SkillKey", 0);
			return base.LoadXML(pXMLNode, pActionData);
		}
	}

	public class JAIActionCondition_CheckSkillType : JAIActionCondition
	{
		public int SkillTypeKey;

		public override eActionScriptAIConditionType ConditionType
		{
			get
			{
				return eActionScriptAIConditionType.CheckSkillType;
			}
		}

		public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
		{
			// FindAIBaseInfo returns a float, and the cast truncates it toward zero, so 3.7
			// becomes 3 and -2.5 becomes -2.
			SkillTypeKey = (int)pActionData.FindAIBaseInfo(pXMLNode.GetAttr("SkillTypeKey"), 0f);
			return base.LoadXML(pXMLNode, pActionData);
		}
	}

	public class JAIActionCondition_CheckFrame : JAIActionCondition
	{
		public enum eCheckType
		{
			Range,
			Frame,
			FirstFrame,
			Max
		}

		public eCheckType CheckType;

		public int StartFrame;

		public int EndFrame;

		public override eActionScriptAIConditionType ConditionType
		{
			get
			{
				return eActionScriptAIConditionType.CheckFrame;
			}
		}

		public override bool LoadXML(XmlNode pXMLNode, JActionScript pActionData)
		{
			// CheckType is parsed with Range as the fallback.
			CheckType = JUtil.ParseEnum<eCheckType>(pXMLNode.GetAttr("CheckType"), eCheckType.Range);
			StartFrame = pXMLNode.GetAttrInt("StartFrame", -1);
			// Any negative StartFrame, whether the attribute is absent or given explicitly, falls
			// back to the Frame attribute. For example, with no StartFrame and Frame="12",
			// StartFrame becomes 12; if both are missing it stays -1.
			if (StartFrame < 0)
			{
				StartFrame = pXMLNode.GetAttrInt("Frame", -1);
			}
			// EndFrame has no alternate attribute and keeps -1 as its fallback.
			EndFrame = pXMLNode.GetAttrInt("EndFrame", -1);
			return base.LoadXML(pXMLNode, pActionData);
		}
	}
}

using System.Xml;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// <Attack > // eAIActionChartType
    ///   <SetTagetDirection>True</SetTagetDirection>
    ///   <SetTargetFollow>True</SetTargetFollow>
    ///   <SetTargetHold>True</SetTargetHold>
    ///   <RotationType>Snap</RotationType>
    ///   <LookAtTarget>True</LookAtTarget>  // 일정 시간 거리 유지를 하면서 타겟을 바라본다.
    /// </Attack>
    /// </summary>
    public class C9AIActionChart_Attack : JAIActionChart
    {
        public bool SetTargetDirection;
        public bool SetTargetFollow;
        public bool SetTargetHold;

        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.Attack; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            // The attribute is spelled "SetTagetDirection", so the XML must use that exact
            // spelling.
            SetTargetDirection = node.GetAttrBool("SetTagetDirection");
            SetTargetFollow = node.GetAttrBool("SetTargetFollow");
            SetTargetHold = node.GetAttrBool("SetTargetHold");
            // RotType and LookAtTarget are members of the base chart class; Smooth is used when
            // RotationType is missing or does not parse.
            RotType = JUtil.ParseEnum<eAIActionChartRotType>(node.GetAttr("RotationType"), eAIActionChartRotType.Smooth);
            LookAtTarget = node.GetAttrBool("LookAtTarget", false);
            return true;
        }
    }

    /// <summary>
    /// <Skill > // eAIActionChartType
    ///   <Type>Normal|Range|Critical|Alert</Type>
    ///   <Range>50</Range>   // 최대 전투 범위 Type="Aleat" 만 해당
    /// </Skill>
    /// </summary>
    public class C9AIActionChart_Skill : JAIActionChart
    {
        public eActionScriptAI_SkillType SkillType;
        public float Range;
        public int SummonLimit;

        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.Skill; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            SkillType = Parse_GetAISkillType(node.GetAttr("Type"));
            // Range is read only for Alert and SummonLimit only for Summon; every other skill type
            // leaves both at 0.
            if (SkillType == eActionScriptAI_SkillType.Alert)
                Range = name.FindAIBaseInfo(node.GetAttr("Range"), 0);
            else if (SkillType == eActionScriptAI_SkillType.Summon)
                SummonLimit = (int)(name.FindAIBaseInfo(node.GetAttr("SummonLimit"), 0));

            return true;
        }
    }

    /// <summary>
    /// <Order > // eAIActionChartType
    ///   <ForceAIActionChart>OrderWait</ForceAIActionChart> // OrderStart, OrderWait
    ///   <ForceArray>True</ForceArray>   // ForceAIActionChart 으로 강제로 설정할 것인지 유무
    ///   <ForceGroup>Midget</ForceGroup>   // 명령을 우선적으로 받기 위한 테이블의 GroupName 이름
    /// </Order>
    /// </summary>
    public class C9AIActionChart_Order : JAIActionChart
    {
        public string ForceAIActionChart;
        public int ForceArray;
        public int ForceGroupHashCode;
        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.Order; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            ForceAIActionChart = node.GetAttr("ForceAIActionChart");
            ForceArray = node.GetAttrInt("ForceArray");
            // A missing ForceGroup still gives a hash: the hash of whatever GetAttr returns for an
            // absent attribute.
            ForceGroupHashCode = node.GetAttr("ForceGroup").GetHashCode();
            return true;
        }
    }

    /// <summary>
    /// <Threat > // eAIActionChartType
    ///   <ThreatValue>1000</ThreatValue>
    ///   <Range>300</Range>  // 위협하기 위한 최대 체크할 거리
    /// </Threat>
    /// </summary>
    public class C9AIActionChart_Threat : JAIActionChart
    {
        public int ThreatValue;
        /// <summary>
        /// Time is never set by ParseXmlNode.
        /// </summary>
        public float Time;
        public float Range;
        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.Threat; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            ThreatValue = (int)name.FindAIBaseInfo(node.GetAttr("ThreatValue"), 0);
            Range = name.FindAIBaseInfo(node.GetAttr("Range"), 0);
            return true;
        }
    }

    /// <summary>
    /// <Defence > // eAIActionChartType
    /// </Defence>
    /// </summary>
    public class C9AIActionChart_Defence : JAIActionChart
    {
        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.Defence; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            return true;
        }
    }

    /// <summary>
    /// <Damage > // eAIActionChartType
    /// </Damage>
    /// </summary>
    public class C9AIActionChart_Damage : JAIActionChart
    {
        /// <summary>
        /// Does not override ParseXmlNode, so it uses the base class's version.
        /// </summary>
        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.Damage; }
        }
    }

    /// <summary>
    /// <Move > // eAIActionChartType
    ///   <RotationType>Snap</RotationType> // Snap|Direct|ToTargetAngle|BasePos
    ///   <AIMoveType>Target</AIMoveType> // Target|Opposition|Left|Right|Forward|Back
    ///   <LookAtTarget>True</LookAtTarget>  // 일정 시간 거리 유지를 하면서 타겟을 바라본다.
    ///   <MinRange>50</MinRange>   // AIMoveType="Target" 최소 범위
    ///   <MaxRange>300</MaxRange>  // 최대 범위
    ///   <MoveSpeed>5</MoveSpeed>  // 비행체 강제 설정 값
    ///   <CurvedPath>True</CurvedPath>  // 목표지점을 중간 지점을 만들어서 우회 한다.
    ///   <RotationSpeed>100</RotationSpeed> : 타겟방향으로 회전시켜줄때 회전 시키는 속도
    ///   <AreaIndex>1</AreaIndex>  // 적과 대치하고 있는 상황 아니라고 판단했을 때, 이동할 위치의 인덱스
    /// </Move>
    /// </summary>
    public class JAIActionChart_Move : JAIActionChart
    {
        public eAIActionChartMoveType AIMoveType;
        public float MinRange;
        public float MaxRange;
        public float MoveSpeed;
        public bool CurvedPath;
        /// <summary>
        /// RotationSpeed keeps 100 when the attribute is absent, because the ref overload writes it
        /// only when the attribute is found.
        /// </summary>
        public float RotationSpeed = 100.0f;
        public int AreaIndex;
        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.Move; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            RotType = JUtil.ParseEnum<eAIActionChartRotType>(node.GetAttr("RotationType"), eAIActionChartRotType.Smooth);
            // AIMoveType falls back to Target when the attribute is missing or does not parse.
            AIMoveType = JUtil.ParseEnum<eAIActionChartMoveType>(node.GetAttr("AIMoveType"), eAIActionChartMoveType.Target);
            LookAtTarget = node.GetAttrBool("LookAtTarget", false);
            MinRange = name.FindAIBaseInfo(node.GetAttr("MinRange"), 0);
            MaxRange = name.FindAIBaseInfo(node.GetAttr("MaxRange"), 0);
            MoveSpeed = node.GetAttrFloat("MoveSpeed");
            CurvedPath = node.GetAttrBool("CurvedPath", false);
            node.GetAttrFloat("RotationSpeed", ref RotationSpeed);
            AreaIndex = (int)name.FindAIBaseInfo(node.GetAttr("AreaIndex"), 0);
            return true;
        }
    }

    /// <summary>
    /// 공격후 제자리에 무빙하는 차트
    /// </summary>
    public class C9AIActionChart_AttackWaitWalk : JAIActionChart
    {
        public eActionScriptAIAttackWailWalkType MoveType; // 좌|우
        public float MoveSpeed;
        public float TargetDistance;
        public bool CurvedPath;

        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.AttackWaitWalk; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            var moveTypeStr = node.GetAttr("MoveType");
            // An empty or missing MoveType means left; any other value that is not "Left" means
            // right.
            switch (moveTypeStr)
            {
                case "":
                    MoveType = eActionScriptAIAttackWailWalkType.C9AIAWWT_LEFT;
                    break;
                case "Left":
                    MoveType = eActionScriptAIAttackWailWalkType.C9AIAWWT_LEFT;
                    break;
                default:
                    MoveType = eActionScriptAIAttackWailWalkType.C9AIAWWT_RIGHT;
                    break;
            }

            RotType = JUtil.ParseEnum<eAIActionChartRotType>(node.GetAttr("RotationType"), eAIActionChartRotType.Smooth);
            CurvedPath = node.GetAttrBool("CurvedPath", false);
            MoveSpeed = node.GetAttrFloat("MoveSpeed");
            TargetDistance = node.GetAttrFloat("TargetRange");
            // RotType is parsed twice from the same attribute, so the second read gives the same
            // result as the first.
            RotType = JUtil.ParseEnum<eAIActionChartRotType>(node.GetAttr("RotationType"), eAIActionChartRotType.Smooth);
            LookAtTarget = node.GetAttrBool("LookAtTarget", false);
            return true;
        }
    }

    /// <summary>
    /// <LandTarget > // eAIActionChartType
    ///   <MinRange>50</MinRange> // 최소 범위 0 이면 타겟 위치로
    ///   <MaxRange>300</MaxRange>  // 최대 범위
    ///   <MoveSpeed>5</MoveSpeed>  // 비행체 강제 설정 값
    /// </LandTarget>
    /// </summary>
    public class C9AIActionChart_LandTarget : JAIActionChart
    {
        public float MinRange;
        public float MaxRange;
        public float MoveSpeed;
        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.LandTarget; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            MinRange = name.FindAIBaseInfo(node.GetAttr("MinRange"), 0);
            MaxRange = name.FindAIBaseInfo(node.GetAttr("MaxRange"), 0);
            MoveSpeed = name.FindAIBaseInfo(node.GetAttr("MoveSpeed"), 0);
            return true;
        }
    }

    /// <summary>
    /// <Teleport > // eAIActionChartType
    ///   <MinRange>50</MinRange>   // MoveTarget 옵션이 있을 경우만
    ///   <MaxRange>300</MaxRange>  // MoveTarget 옵션이 있을 경우만
    ///   <MoveTarget>True</MoveTarget> // Target위치를 찾아서 이동한다.
    /// </Teleport>
    /// </summary>
    public class C9AIActionChart_Teleport : JAIActionChart
    {
        public float MinRange;
        public float MaxRange;
        public bool ByTarget;
        public bool ByParent;

        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.Teleport; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            // Plain float reads, not FindAIBaseInfo lookups, so named base-info values do not work
            // here.
            MinRange = node.GetAttrFloat("MinRange", 0);
            MaxRange = node.GetAttrFloat("MaxRange", 0);
            ByTarget = node.GetAttrBool("MoveTarget");
            ByParent = node.GetAttrBool("MoveParent");
            return true;
        }
    }

    /// <summary>
    /// 점프 하여 이동하는 기능
    /// </summary>
    public class C9AIActionChart_MoveJump : JAIActionChart
    {
        public float MinRange;
        public float MaxRange;
        public float FallVelocity;
        public bool ByTarget;
        public bool EndMove;
        public string LandActionName;
        /// <summary>
        /// Filled in elsewhere from LandActionName; ParseXmlNode leaves it null.
        /// </summary>
        public JActionChart LandActionChart = null;
        public string JumpActionName;
        public JActionChart JumpActionChart = null;

        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.MoveJump; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            // Only the action names and FallVelocity are read; MinRange, MaxRange, ByTarget and
            // EndMove keep their defaults.
            LandActionName = node.GetAttr("LandAction");
            JumpActionName = node.GetAttr("AirAction");
            FallVelocity = node.GetAttrFloat("FallVelocity", 0);
            return true;
        }
    }

    /// <summary>
    /// <FlyTurning > // eAIActionChartType
    ///   <AIMoveType>Target</AIMoveType> // 처음으로 회전할 방향 Target|Opposition|Left|Right|Forward|Back
    ///   <DetectHeight>50</DetectHeight> // 바닥 또는 공중에서 충돌하지 않기 위한 비행고도 (DetectHeight보다 같거나 크면 비행체 모드)
    ///   <Angle>90</Angle>   // 전진위주의 비행체에만 해당 (가로로 얼마만큼 움직이게 할껀지 각도, 반원)
    ///   <AIMoveType>Target</AIMoveType> // Target|Opposition|Left|Right|Forward|Back
    ///   <MinRange>50</MinRange>   // AIMoveType="Target" 최소 범위
    ///   <MaxRange>300</MaxRange>  // 최대 범위
    ///   <MoveSpeed>5</MoveSpeed>  // 비행체 강제 설정 값
    /// </FlyTurning>
    /// </summary>
    public class C9AIActionChart_FlyTurning : JAIActionChart
    {
        /// <summary>
        /// DetectHeight is never read by ParseXmlNode.
        /// </summary>
        public float DetectHeight;
        public float AngleOfTurning;
        public bool BasePosMove;
        public float MinRange;
        public float MaxRange;
        public float MoveSpeed;
        public bool LandingSpot;    // 지상으로 착륙
        public bool TakingOff;      // 공중으로 이륙

        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.FlyTurning; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            AngleOfTurning = node.GetAttrFloat("Angle", 0);
            MinRange = name.FindAIBaseInfo(node.GetAttr("MinRange"), 0);
            MaxRange = name.FindAIBaseInfo(node.GetAttr("MaxRange"), 0);
            MoveSpeed = name.FindAIBaseInfo(node.GetAttr("MoveSpeed"), 0);

            BasePosMove = node.GetAttrBool("BasePosMove", false);
            // The attribute name is "Landing", not "LandingSpot".
            LandingSpot = node.GetAttrBool("Landing");
            TakingOff = node.GetAttrBool("TakingOff");
            return true;
        }
    }

    /// <summary>
    /// <FlyTarget > // eAIActionChartType
    ///   <DetectHeight>50</DetectHeight> // 바닥 또는 공중에서 충돌하지 않기 위한 비행고도 (DetectHeight보다 같거나 크면 비행체 모드)
    ///   <Angle>90</Angle>   // 전진위주의 비행체에만 해당 (가로로 얼마만큼 움직이게 할껀지 각도, 반원)
    ///   <MinRange>50</MinRange>   // 최소 범위
    ///   <MaxRange>300</MaxRange>  // 최대 범위
    ///   <MoveSpeed>5</MoveSpeed>  // 비행체 강제 설정 값
    /// </FlyTarget>
    /// </summary>
    public class C9AIActionChart_FlyTarget : JAIActionChart
    {
        /// <summary>
        /// DetectHeight is never read by ParseXmlNode.
        /// </summary>
        public float DetectHeight;
        public float AngleOfTurning;
        public float MinRange;
        public float MaxRange;
        public float MoveSpeed;

        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.FlyTarget; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            AngleOfTurning = node.GetAttrFloat("Angle", 0);
            MinRange = name.FindAIBaseInfo(node.GetAttr("MinRange"), 0);
            MaxRange = name.FindAIBaseInfo(node.GetAttr("MaxRange"), 0);
            MoveSpeed = name.FindAIBaseInfo(node.GetAttr("MoveSpeed"), 0);
            return true;
        }
    }

    /// <summary>
    /// <ToCelling > // eAIActionChartType
    ///   <MinRange>50</MinRange> // 최소 범위 0 이면 타겟 위치로
    ///   <MaxRange>300</MaxRange>  // 최대 범위
    ///   <MoveSpeed>5</MoveSpeed>  // 비행체 강제 설정 값
    /// </ToCelling>
    /// </summary>
    public class C9AIActionChart_ToCelling : JAIActionChart
    {
        public float MinRange;
        public float MaxRange;
        public float MoveSpeed;
        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.ToCelling; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            MinRange = name.FindAIBaseInfo(node.GetAttr("MinRange"), 0);
            MaxRange = name.FindAIBaseInfo(node.GetAttr("MaxRange"), 0);
            MoveSpeed = name.FindAIBaseInfo(node.GetAttr("MoveSpeed"), 0);

            return true;
        }
    }

    public class C9AIActionChart_AirMoving : JAIActionChart
    {
        public Vector3 AddMove;
        public float MoveSpeed;
        public override eAIActionChartType AIActionChartType
        {
            get { return eAIActionChartType.AirMoving; }
        }

        public override bool ParseXmlNode(XmlNode node, JActionScript name)
        {
            // The offset is read as a Vector3 from AddMovePosition, while MoveSpeed may be a
            // base-info name.
            AddMove = node.GetAttrVector3("AddMovePosition");
            MoveSpeed = name.FindAIBaseInfo(node.GetAttr("MoveSpeed"), 0);

            return true;
        }
    }
}

/*
 * Builds one character action from an XML action node and later supplies per-frame movement speed
 * for it. JActionChart.LoadXML fills six grouped settings objects (ActionProperty, Movement,
 * Condition, Animation, Attack and the copy settings), then adds action branches and frame events.
 * Those come first from the node's own ActionBranch and FrameEvent children, then as copies taken
 * from shared modules named by ActionBranchFunction children. A final pass links each
 * light-intensity frame event to the next one. Flags are kept as bits in ActionProperty.ActionAttr
 * and ActionStatus, and Condition.InputMask collects the input bits of every branch added during
 * loading.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using Zensator.Network;

namespace Zensator.Game
{
    /// <summary>
    /// An action chart: the inherited ActionBranches and FrameEvents lists are filled by LoadXML,
    /// and the nested objects below hold the action's settings, grouped by topic.
    /// </summary>
    public class JActionChart : JActionModule
    {
        /// <summary>
        /// Holds a value only after LoadXML has hashed ActionName. It is the code that every frame
        /// event receives through SetActionCode.
        /// </summary>
        public int         Hashcode { get { return ActionProperty.Hashcode; } }
        public string      ActionName { get { return ActionProperty.ActionName; } }

        //Movement 
        public bool        UsingRootMotion { get { return Movement.MovementType == eActionChartMovementType.RootMotion; } }

        /// <summary>
        /// ORs the given bits into ActionProperty.ActionAttr and leaves the other bits as they are.
        /// </summary>
        public void SetActionAttr(int dwAttr)
        {
            JBitMask.SetMask(ref ActionProperty.ActionAttr, dwAttr);
        }

        /// <summary>
        /// Clears only the given bits in ActionProperty.ActionAttr.
        /// </summary>
        public void ResetActionAttr(int dwAttr)
        {
            JBitMask.UnsetMask(ref ActionProperty.ActionAttr, dwAttr);
        }

        /// <summary>
        /// Returns what JBitMask.IsMaskSet reports for the given bits in ActionProperty.ActionAttr.
        /// </summary>
        public bool IsActionAttr(int dwAttr)
        {
            return JBitMask.IsMaskSet(ActionProperty.ActionAttr, dwAttr);
        }

        /// <summary>
        /// Either sets or clears the flag, so the result does not depend on what was stored before.
        /// An absent or false attribute clears the bit. Returns the boolean that was read.
        /// </summary>
        public bool LoadXMLActionAttr(XmlNode pXMLNode, string pStrName, eAvatarStatusFlag attrType)
        {
            if (pXMLNode.GetAttrBool(pStrName))
            {
                SetActionAttr((int)attrType);
                return true;
            }
            else
            {
                ResetActionAttr((int)attrType);
                return false;
            }
        }
        /// <summary>
        /// Returns false and stops at the first failure: a missing AnimationName, or a branch or
        /// frame event that fails to load. Fields already assigned at that point stay assigned.
        /// mapActionFunction maps hashed function names to shared modules whose branches and events
        /// are copied in. The two preload lists are passed on to the frame-event loaders.
        /// </summary>
        public bool LoadXML(XmlNode pXMLNode, XmlNode pRootNode, Dictionary<int, JActionModule> mapActionFunction, List<string> lstPreloadEffect, List<string> lstPreloadSound)
        {
            // The render options only ever set these UI flags. Nothing in this method clears them.
            if (ActionScript.RenderOption.ShowName == true)
                this.SetActionAttr((int)eAvatarStatusFlag.CROSSUI);
            if (ActionScript.RenderOption.ShowHp == true)
                this.SetActionAttr((int)eAvatarStatusFlag.HP_CROSSUI);
            if (ActionScript.RenderOption.ShowCrossUI == true)
                this.SetActionAttr((int)eAvatarStatusFlag.ACTIONEFFECT_CROSSUI);

            // The mask is rebuilt from scratch as the union of every branch's input bits added
            // below.
            Condition.InputMask = 0;
            ActionProperty.ActionName = Name = pXMLNode.GetNodeValue();
            // The hash must be computed here, before any frame event is created, because each
            // event copies this value through SetActionCode.
            ActionProperty.Hashcode = JGameUtil.ComputeHashCode(ActionName);
            Animation.AnimationFilename = pXMLNode.GetAttr("AnimationName");
            
            // Name and hash are already stored when this check fails, so a rejected chart can
            // still be identified in the warning.
            if (pXMLNode.GetAttr("AnimationName") == "")
            {
                JLogger.WriteWarning("애니메이션 이름 정보가 없습니다.{0} : AnimationName = \n", ActionName);
                return false;
            }

            AnimatorParameter.Load(pXMLNode);

            // Fills ActionProperty.ActionIndexHashCodes in place through the ref argument.
            JActionScript.LoadXmlActionIndex(pXMLNode, ref ActionProperty.ActionIndexHashCodes);

            // EffectSet is cleared first. It is set again only if a SwordTrail or AttackChanneling
            // event is added, either from this node or from a branch function.
            this.ResetActionAttr((int)eAvatarStatusFlag.EffectSet);
            // MoveSpeed is nullable and stays null when the attribute is absent.
            // FindCurrentMovement then leaves the caller's movement value unchanged.
            if (pXMLNode.HasAttribute("MoveSpeed"))
            {
                Movement.MoveSpeed = pXMLNode.GetAttrFloat("MoveSpeed");
            }

            // Must run before any frame event is created, because every event takes
            // CopyActionChartValue.CopyCount.
            CopyActionChartValue.LoadXML(pXMLNode, this);
            Movement.FlyFallSpeed = pXMLNode.GetAttrFloat("FlyFallSpeed");

            string pStrTemp;
            pStrTemp = pXMLNode.GetAttr("ActionType");
            if (pStrTemp != "")
            {
                // The attribute is a space-separated list. Each recognized token ORs its fixed
                // mask into ActionStatus, so several tokens combine. Unknown tokens, and empty
                // tokens from doubled spaces, are ignored. The status is never cleared here.
                string[] tempType = pStrTemp.Split(' ');
                foreach (var type in tempType)
                {
                    if (type == "Attack")
                        JBitMask.SetMask(ref ActionProperty.ActionStatus, 8);
                    else if (type == "AttackNormal")
                        JBitMask.SetMask(ref ActionProperty.ActionStatus, 264);
                    else if (type == "AttackRange")
                        JBitMask.SetMask(ref ActionProperty.ActionStatus, 520);
                    else if (type == "AttackHard3")
                        JBitMask.SetMask(ref ActionProperty.ActionStatus, 1032);
                    else if (type == "AttackHard2")
                        JBitMask.SetMask(ref ActionProperty.ActionStatus, 2056);
                    else if (type == "AttackHard1")
                        JBitMask.SetMask(ref ActionProperty.ActionStatus, 4104);
                    else if (type == "Move")
                        JBitMask.SetMask(ref ActionProperty.ActionStatus, 4);
                    else if (type == "Wait")
                        JBitMask.SetMask(ref ActionProperty.ActionStatus, 2);
                    else if (type == "MoveLeft")
                        JBitMask.SetMask(ref ActionProperty.ActionStatus, 8196);
                    else if (type == "MoveRight")
                        JBitMask.SetMask(ref ActionProperty.ActionStatus, 16388);
                    else if (type == "MoveForward")
                        JBitMask.SetMask(ref ActionProperty.ActionStatus, 32772);
                    else if (type == "MoveBack")
                        JBitMask.SetMask(ref ActionProperty.ActionStatus, 65540);
                }
            }

            Animation.MotionBlurRate = pXMLNode.GetAttrFloat("MotionBlurRate");

            pStrTemp = pXMLNode.GetAttr("CollisionType");
            if (pStrTemp != "")
            {
                Attack.CollisionType = JGameUtil.StringToCollisionGroup(pStrTemp, false);
            }
            // When present, the attribute gives the start frame, end frame and speed at positions
            // 1 to 3 of the string. When absent, all three are reset to -1, -1 and 0, and the -1
            // start frame turns the frame-speed window off in FindCurrentMovement.
            pStrTemp = pXMLNode.GetAttr("FrameMoveSpeed");
            if (pStrTemp != "")
            {
                JUtil.Sscanf(pStrTemp, 1, ref Movement.FrameMoveSpeedStartFrame);
                JUtil.Sscanf(pStrTemp, 2, ref Movement.FrameMoveSpeedEndFrame);
                JUtil.Sscanf(pStrTemp, 3, ref Movement.FrameMoveSpeed);
                //그뒤로는 무시
            }
            else
            {
                Movement.FrameMoveSpeedStartFrame = -1;
                Movement.FrameMoveSpeedEndFrame = -1;
                Movement.FrameMoveSpeed = 0;
            }
            Movement.MoveTargetRotation = pXMLNode.GetAttrBool("TurnTarget");
            Attack.AddAttackDirection = pXMLNode.GetAttrFloat("AddAttackDirection");
            // The ref overload reports whether the attribute was read. When it was not, the speed
            // falls back to the normal rate of 1.
            if (!pXMLNode.GetAttrFloat("AnimationSpeed", ref Animation.AnimationSpeed))
            {
                Animation.AnimationSpeed = 1.0f;
            }
            Movement.Rotation = pXMLNode.GetAttrFloat("TurnAngle");
            Movement.CameraRotationSpeed = pXMLNode.GetAttrFloat("CameraRotationSpeed");
            // A camera rotation speed of exactly 1 is stored as 0.
            if (Movement.CameraRotationSpeed == 1.0f)
                Movement.CameraRotationSpeed = 0.0f;
            pStrTemp = pXMLNode.GetAttr("MoveAngle");
            if (pStrTemp != "")
            {
                // FromDamageDirection is not a number. It stores 1000000 in place of a parsed
                // angle. If MoveAngle is absent, the field keeps its previous value, which starts
                // as null.
                if (pStrTemp == "FromDamageDirection")
                {
                    Movement.MoveAngle = 1000000.0f;
                }
                else
                {
                    Movement.MoveAngle = pXMLNode.GetAttrFloat("MoveAngle");
                }
            }

            // The current AnimationLoop value is passed as the fallback to ParseEnum.
            ActionProperty.AnimationLoop = JUtil.ParseEnum<eActionChartAnimationLoop>(pXMLNode.GetAttr("AnimationLoop"), ActionProperty.AnimationLoop);

            pStrTemp = pXMLNode.GetAttr("MovementType");
            if (pStrTemp != "")
            {
                Movement.MovementType = JGameUtil.StringToMovementType(pStrTemp);
            }
            pStrTemp = pXMLNode.GetAttr("RotationType");
            if (pStrTemp != "")
            {
                Movement.RotationType = JGameUtil.StringToRotationType(pStrTemp);
            }
            pStrTemp = pXMLNode.GetAttr("MoveDirection");
            if (pStrTemp != "")
            {
                Movement.MoveDirection = JGameUtil.StringToAddDirection(pStrTemp);
            }
            pStrTemp = pXMLNode.GetAttr("ActionSituation");
            if (pStrTemp != "")
            {
                ActionProperty.ActionSituation = JGameUtil.StringToActionSituation(pStrTemp);
            }
            pStrTemp = pXMLNode.GetAttr("FallCancel");
            if (pStrTemp != "")
            {
                ActionProperty.FallCancelType = JGameUtil.StringToActionFallCancelType(pStrTemp);
            }
            pStrTemp = pXMLNode.GetAttr("AddSpeedRate");
            if (pStrTemp != "")
            {
                ActionProperty.AddSpeedRate = JGameUtil.StringToActionAddSpeedRateType(pStrTemp);
            }
            pStrTemp = pXMLNode.GetAttr("CheckItem");
            if (pStrTemp != "")
            {
                ActionProperty.ActionCheckItem = JGameUtil.StringToActionChackItemType(pStrTemp);
            }
            // Unlike the attributes around it, UseSkill is converted without checking for an empty
            // string.
            pXMLNode.GetAttr("UseSkill", ref pStrTemp);
            ActionProperty.UseSkillType = JGameUtil.StringToActionUseSkillType(pStrTemp);
            
            Movement.FixRotation = pXMLNode.GetAttrInt("FixRotation");
            // The value is converted from degrees to radians. For example, 90 degrees gives 1.5708.
            Movement.FixRotation = Movement.FixRotation * Mathf.Deg2Rad;
            
            // ChangeSpeed gives the acceleration start frame, acceleration and limit speed at
            // positions 1 to 3. Any rotation type other than NoneRotation or CameraRotation is
            // then forced to FirstRotation.
            pStrTemp = pXMLNode.GetAttr("ChangeSpeed");
            if (pStrTemp != "")
            {
                JUtil.Sscanf(pStrTemp, 1, ref Movement.AccelerationStartFrame);
                JUtil.Sscanf(pStrTemp, 2, ref Movement.Acceleration);
                JUtil.Sscanf(pStrTemp, 3, ref Movement.LimitSpeed);
                if (Movement.RotationType != eActionChartRotationType.NoneRotation && Movement.RotationType != eActionChartRotationType.CameraRotation)
                {
                    Movement.RotationType = eActionChartRotationType.FirstRotation;
                }
                
            }

            Attack.HoldMeBoneIndex = pXMLNode.GetAttrInt("HoldMeBoneIndex");
            Attack.PhysBoneActorGroup = pXMLNode.GetAttrInt("BoneActorGroup");
            // The same rule applies to FromAnimation movement. It runs after MovementType and
            // ChangeSpeed have been parsed, so it sees their final values.
            if (Movement.MovementType == eActionChartMovementType.FromAnimation && Movement.RotationType != eActionChartRotationType.NoneRotation && Movement.RotationType != eActionChartRotationType.CameraRotation)
            {
                Movement.RotationType = eActionChartRotationType.FirstRotation;
            }

            // ActionEnd is optional. Without it, the end-action fields keep their defaults,
            // including EndActionName "None".
            XmlNode pNode = pXMLNode.GetChild("ActionEnd");

            if (pNode != null)
            {
                int nEndFrame = pNode.GetAttrInt("EndFrame");

                // 블론딩시간 읽음
                ActionProperty.EndActionBlendFrame = pNode.GetAttrInt("BlendTime");

                // A positive EndFrame takes priority and is converted from frames to time.
                // Otherwise the Timer value is used directly. A timer of 0 or less gives an end
                // condition of Not, and on the network server that case is also logged.
                ActionProperty.EndActionTimer = nEndFrame > 0 ? JUtil.FrameToTime(nEndFrame) : pNode.GetAttrFloat("Timer");
                ActionProperty.EndActionName = pNode.GetNodeValue();
                ActionProperty.EndActionType = (ActionProperty.EndActionTimer > 0.0f ? eActionChartBranch_EndCondition.Timer : eActionChartBranch_EndCondition.Not);
                if (JEngineBase.IsNetServer == true && ActionProperty.EndActionType == eActionChartBranch_EndCondition.Not)
                    Debug.Log("[Error]Server Need EndActionTimer:" + ActionProperty.ActionName);
                ActionProperty.EndActionSkillType = pNode.GetAttrInt("SkillType");
            }
            
            
            
            pStrTemp = pXMLNode.GetAttr("AnimationInputType");
            if (pStrTemp != "")
            {
                // Only the exact strings Upper and Lower are recognized. Any other value leaves
                // AnimationInputType unchanged.
                if (pStrTemp == "Upper")
                {
                    Animation.AnimationInputType = eActionChartAnimationBodyMask.Upper;
                }
                else if (pStrTemp == "Lower")
                {
                    Animation.AnimationInputType = eActionChartAnimationBodyMask.Lower;
                }
            }

            Attack.StanceSkillKey = pXMLNode.GetAttrInt("StanceSkill");
            pStrTemp = pXMLNode.GetAttr("ShowCrossCheckAction");
            // The first token is the action name, which is also stored as a hash. An optional
            // second token is parsed as the skill type, and int.TryParse writes 0 to it if that
            // token is not a number. If the first token is empty, none of these three fields is
            // touched.
            if (pStrTemp != "")
            {
                string str = "";
                if (GetStrParam(pStrTemp, 0, out str))
                {
                    Attack.ShowCrossCheckAction = str;
                    Attack.ShowCrossCheckActionCode = JGameUtil.ComputeHashCode(str);
                    if (GetStrParam(pStrTemp, 1, out str))
                        int.TryParse(str, out Attack.ShowCrossCheckActionSkillType);
                }
            }
            // Each of these attributes sets or clears one ActionAttr bit independently of the
            // others.
            LoadXMLActionAttr(pXMLNode, "ContinueUseItem", eAvatarStatusFlag.CONTINUE_USEITEM);
            LoadXMLActionAttr(pXMLNode, "FootIKAble", eAvatarStatusFlag.FOOTIKABLE);
            LoadXMLActionAttr(pXMLNode, "LookIKAble", eAvatarStatusFlag.LOOKIKABLE);
            LoadXMLActionAttr(pXMLNode, "UseCastingTime", eAvatarStatusFlag.USE_CASTINGTIME);
            LoadXMLActionAttr(pXMLNode, "AirAction", eAvatarStatusFlag.AIR_ACTION);
            LoadXMLActionAttr(pXMLNode, "CatchNotFocus", eAvatarStatusFlag.CATCH_NOT_FOCUS);
            LoadXMLActionAttr(pXMLNode, "InvisibleTarget", eAvatarStatusFlag.Invisible);
            LoadXMLActionAttr(pXMLNode, "IgnoreCatch", eAvatarStatusFlag.IgnoreCatch);
            LoadXMLActionAttr(pXMLNode, "SingleHit", eAvatarStatusFlag.SingleHit);
            LoadXMLActionAttr(pXMLNode, "IgnoreHook", eAvatarStatusFlag.IngnoreHook);

            // The node's own branches are added before any branch-function copies, so they come
            // first in ActionBranches.
            XmlNodeList pNodes = pXMLNode.SelectNodes("ActionBranch");
            if (LoadActionBranch(pNodes) == false)
            {
                JLogger.WriteWarning("LoadActionBranch error{0}\n", ActionName);
                return false;
            }

            pNodes = pXMLNode.SelectNodes("FrameEvent");
            if (LoadFrameEvent(pNodes, lstPreloadEffect, lstPreloadSound) == false)
            {
                JLogger.WriteWarning("LoadEventFrame error{0}\n", ActionName);
                return false;
            }

            // Each ActionBranchFunction child names a shared module by hash. A name that is not
            // found is logged and skipped without failing the load. A non-empty FunctionParam1 is
            // passed to ParingInputTiming on every copied branch.
            XmlNodeList pList = pXMLNode.SelectNodes("ActionBranchFunction");
            for (int i = 0; i < pList.Count; i++)
            {
                string pStrName = pList[i].GetNodeValue();
                string pStrParam1 = pList[i].GetAttr("FunctionParam1");

                int Hashcode = JGameUtil.ComputeHashCode(pStrName);
                if (mapActionFunction.ContainsKey(Hashcode) == false)
                {
                    JLogger.WriteWarning("{0}액션브랜치함수를 찾을수 없습니다.{1}", pStrName, ActionName);
                    continue;
                }
                JActionModule module = mapActionFunction[Hashcode];
                for (int j = 0; j < module.ActionBranches.Count; j++)
                {
                    // The branch is cloned so that setting ActionChart and input timing changes
                    // only this chart's copy, not the shared module.
                    JActionBranch actionBranch = JUtil.Clone(module.ActionBranches[j]) as JActionBranch;
                    actionBranch.ActionChart = this;
                    if (pStrParam1.IsEmpty() == false)
                        actionBranch.ParingInputTiming(pStrParam1);
                    Condition.InputMask |= actionBranch.InputCondition.Input;
                    ActionBranches.Add(actionBranch);
                }
                for (int j = 0; j < module.FrameEvents.Count; j++)
                {
                    JActionFrameEvent frameEvent = module.FrameEvents[j];
                    eActionScriptFrameEventType frameEventType = frameEvent.FrameEventType;
                    // Passing the module's event as the source creates a copy of the same type.
                    // The copy is then given this chart's copy count, hash and index.
                    var eventcopy = JActionFrameEvent.Create_FrameEvent(frameEventType, ActionScript, frameEvent);
                    eventcopy.CopyCount = this.CopyActionChartValue.CopyCount;
                    if (frameEventType == eActionScriptFrameEventType.SwordTrail || frameEventType == eActionScriptFrameEventType.AttackChanneling)
                    {
                        this.SetActionAttr((int)eAvatarStatusFlag.EffectSet);
                    }
                    eventcopy.SetActionCode(this.Hashcode);
                    // The index is the list count before the Add, so each event's index equals its
                    // position in FrameEvents.
                    eventcopy.SetFrameEventIndex(FrameEvents.Count);
                    FrameEvents.Add(eventcopy);
                }
            }

            // This pass runs after all events, including those from branch functions, are in the
            // list. Each EffectLightIntensity event is linked to the next such event in list
            // order. For events at frames 10 (0.2) and 30 (0.8), the first gets 0.8 at frame 30.
            // The last one has no successor, so it points to its own intensity and frame.
            for (int i = 0; i < FrameEvents.Count; i++)
            {
                JActionFrameEvent frameEvent = FrameEvents[i];
                if (frameEvent.FrameEventType == eActionScriptFrameEventType.EffectLightIntensity)
                {
                    var findEffectLightInstensity = false;
                    for (int j = i + 1; j < FrameEvents.Count; j++)
                    {
                        JActionFrameEvent eventcheck = FrameEvents[j];
                        if (eventcheck.FrameEventType == eActionScriptFrameEventType.EffectLightIntensity)
                        {
                            (frameEvent as JActionFrameEventEffectLightIntensity).EffectLightNextIntensity = (eventcheck as JActionFrameEventEffectLightIntensity).EffectLightIntensity;
                            (frameEvent as JActionFrameEventEffectLightIntensity).EffectLightNextFrame = eventcheck.Frame;
                            findEffectLightInstensity = true;
                            break;
                        }
                    }
                    if (!findEffectLightInstensity)
                    {
                        (frameEvent as JActionFrameEventEffectLightIntensity).EffectLightNextIntensity = (frameEvent as JActionFrameEventEffectLightIntensity).EffectLightIntensity;
                        (frameEvent as JActionFrameEventEffectLightIntensity).EffectLightNextFrame = frameEvent.Frame;
                    }
                }
            }

            Attack.TargetActionName = pXMLNode.GetAttr("CatchTargetAction");
            return true;
        }

        /// <summary>
        /// Adds one branch per node and records its input bits in Condition.InputMask. Returns
        /// false on the first branch that fails to load. Branches added before that failure stay in
        /// the list.
        /// </summary>
        public bool LoadActionBranch(XmlNodeList nodes)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                JActionBranch branch = new JActionBranch();
                if (branch.LoadXML(nodes[i]) == false)
                {
                    branch = null;
                    return false;
                }
                Condition.InputMask |= branch.InputCondition.Input;
                branch.ActionChart = this;
                ActionBranches.Add(branch);
            }
            return true;
        }

        /// <summary>
        /// 스트링 파싱
        /// </summary>
        /// <param name="pStrString"> : 분석할 스트링</param>
        /// <param name="iIndex"> : 찾고자 하는 인덱스</param>
        /// <param name="pStrParam"> : 결과값</param>
        public bool GetStrParam(string pStrString, int iIndex, string pStrParam)
        {
            return GetStrParam(pStrString, iIndex, out pStrParam);
        }

        /// <summary>
        /// Returns the token at iIndex (0-based) from a string split on spaces and tabs. Double
        /// quotes group words and are dropped from the result. For 'a "b c" d', index 1 gives "b
        /// c". Each separator raises the count, so for "a  b" index 1 is empty and returns false,
        /// while index 2 gives "b". A '\0' character ends the scan.
        /// </summary>
        private bool GetStrParam(string pStrString, int iIndex, out string pStrParam)
        {
            pStrParam = "";
            var p = pStrString;
            int count = 0;
            bool bQuotation = false;
            int i = 0;

            // The loop stops once the count passes iIndex, so the rest of the string is not
            // scanned.
            for (int j = 0; j < p.Length && p[j] != '\0' && count <= iIndex; j++)
            {
                // The quote character itself is never appended to the result.
                if (p[j] == '\"') bQuotation = !bQuotation ? true : false;
                else
                {
                    if (!bQuotation && (p[j] == ' ' || p[j] == '\t'))
                    {
                        count++;
                        continue;
                    }

                    if (count == iIndex)
                    {
                        pStrParam += p[j];
                        i++;
                    }
                }
            }

            // i counts the characters that were appended, so this keeps the whole result. A result
            // of i == 0 means the requested token was missing or empty.
            pStrParam = pStrParam.Substring(0, i);
            if (i == 0)
                return false;
            return true;
        }

        /// <summary>
        /// An unknown Type value is logged and skipped, and loading continues. An event whose own
        /// LoadXML fails makes this method return false at once. Events added before that failure
        /// stay in FrameEvents.
        /// </summary>
        public bool LoadFrameEvent(XmlNodeList nodes, List<string> lstPreloadEffect, List<string> lstPreloadSound)
        {
            for (int i = 0; i < nodes.Count; i++)
            {
                string pStrName = nodes[i].GetAttr("Type");
                eActionScriptFrameEventType frameEventType = JActionFrameEvent.Parse_GetFrameEventType(pStrName);

                var actionFrameEvent = JActionFrameEvent.Create_FrameEvent(frameEventType, ActionScript, null);
                if (actionFrameEvent == null)
                {
                    JLogger.WriteError("Unknown FrameEventType:{0}", pStrName);
                    continue;
                }
                actionFrameEvent.CopyCount = this.CopyActionChartValue.CopyCount;

                if (actionFrameEvent.LoadXML(nodes[i], lstPreloadEffect, lstPreloadSound, "") == false)
                {
                    actionFrameEvent = null;
                    // 발견되는 즉시 파일 전체 읽기를 실패함으로 처리하여 사용할 수 없게 된다.
                    return false;
                }

                // These two event types mark the chart with EffectSet, the same bit that LoadXML
                // clears before loading events.
                if (frameEventType == eActionScriptFrameEventType.SwordTrail ||
                    frameEventType == eActionScriptFrameEventType.AttackChanneling)
                {
                    this.SetActionAttr((int)eAvatarStatusFlag.EffectSet);
                }

                actionFrameEvent.SetActionCode(this.Hashcode);
                actionFrameEvent.SetFrameEventIndex(FrameEvents.Count);
                FrameEvents.Add(actionFrameEvent);
            }
            return true;
        }

        /// <summary>
        /// General action data. EndActionTimer, EndActionName, EndActionType, EndActionSkillType
        /// and EndActionBlendFrame are filled from the optional ActionEnd child.
        /// </summary>
        [System.Serializable]
        public class NActionProperty
        {
            public string ActionName;
            public eAvatarBodyState ActionSituation;
            public eAvatarFlyState FallCancelType;
            public eActionChartAddSpeedRate AddSpeedRate;
            /// <summary>
            /// Bit set built from the ActionType tokens in LoadXML.
            /// </summary>
            public int ActionStatus;
            /// <summary>
            /// Bit set of eAvatarStatusFlag values, changed only through SetActionAttr and
            /// ResetActionAttr.
            /// </summary>
            public int ActionAttr;
            public int Hashcode;
            public List<int> ActionIndexHashCodes = new List<int>();
            public eActionChartAnimationLoop AnimationLoop;
            public eActionChartBranch_ItemCheck ActionCheckItem;
            public eActionChartSkillUsable UseSkillType;
            public eActionChartBranch_EndCondition EndActionType;
            public float EndActionTimer;
            public int EndActionCode = 0;
            public int EndActionSkillType = 0;
            public int EndActionBlendFrame = 0;
            public string EndActionName = "None";
        }
        /// <summary>
        /// Movement settings. A frame or start value of -1 turns off the frame-speed window or the
        /// acceleration mode.
        /// </summary>
        [System.Serializable]
        public class NMovement
        {
            public eActionChartMovementType MovementType;
            public eActionChartRotationType RotationType;
            public float CameraRotationSpeed;
            public eActionChartMoveDirectionType MoveDirection;
            /// <summary>
            /// Null when no MoveAngle attribute has been read.
            /// </summary>
            public float? MoveAngle = null;
            public float? MoveSpeed = null;
            public int FrameMoveSpeedStartFrame = -1;
            public int FrameMoveSpeedEndFrame = -1;
            public float FrameMoveSpeed = 0.0f;
            public int AccelerationStartFrame = -1;
            public int Acceleration = -1;
            public int LimitSpeed = -1;
            public float FlyFallSpeed; // 궁극기용 공중 낙하속도
            public float Rotation;
            public bool MoveTargetRotation = false;
            public float FixRotation = 0;
            /// <summary>
            /// Picks one source of movement per call, in this order. First, if the frame-speed
            /// window is on, FrameMoveSpeed is used, but only inside the window. Otherwise, without
            /// acceleration, MoveSpeed is used if it is set. Otherwise the acceleration step runs.
            /// In every case the movement value is then capped at 10. The method always returns
            /// true.
            /// </summary>
            public bool FindCurrentMovement(int currentFrame, ref float movement, ref float moveSpeed)
            {
                if (FrameMoveSpeedStartFrame > -1)
                {
                    // Outside the window, movement keeps whatever value the caller passed in.
                    if (JUtil.InRangeFrame(FrameMoveSpeedStartFrame, FrameMoveSpeedEndFrame, currentFrame))
                    {
                        movement = FrameMoveSpeed;
                    }
                }
                else
                {
                    if (AccelerationStartFrame == -1)
                    {
                        if (MoveSpeed.HasValue)
                            movement = MoveSpeed.Value;
                    }
                    else
                    {
                        applyAccelerationMovement(currentFrame, ref movement, ref moveSpeed);
                    }
                }

                if (movement > 10.0f)
                    movement = 10.0f;
                return true;
            }
            /// <summary>
            /// moveSpeed is the running speed carried between calls through the ref argument. After
            /// the start frame, movement is the average of the speeds at the start and end of one
            /// fixed step. For example, with acceleration 20, step 0.02 and speed 2, movement is
            /// 2.2 and the speed becomes 2.4. The speed is then clamped to LimitSpeed, from above
            /// for positive acceleration and from below for negative.
            /// </summary>
            void applyAccelerationMovement(int curFrame, ref float movement, ref float moveSpeed)
            {
                float acceleration = (float)Acceleration;
                float applyTime = Time.fixedDeltaTime;
                // Up to and including the start frame, the current speed is used unchanged and not
                // increased.
                if (curFrame > AccelerationStartFrame)
                {
                    movement = moveSpeed + (acceleration * applyTime * 0.5f);
                    moveSpeed += acceleration * applyTime;

                    // An acceleration of 0 takes the upper-limit branch.
                    if (Acceleration >= 0)
                    {
                        if (moveSpeed > LimitSpeed)
                        {
                            moveSpeed = LimitSpeed;
                            movement = moveSpeed;
                            return;
                        }
                    }
                    else
                    {
                        if (moveSpeed < LimitSpeed)
                        {
                            moveSpeed = LimitSpeed;
                            movement = moveSpeed;
                            return;
                        }
                    }
                }
                else
                {
                    movement = moveSpeed;
                }
            }

        }
        [System.Serializable]
        public class NCondition
        {
            /// <summary>
            /// Union of the input bits of every branch added to the chart.
            /// </summary>
            public long InputMask;
        }
        [System.Serializable]
        public class NAnimation
        {
            public eActionChartAnimationBodyMask AnimationInputType;
            public string AnimationFilename;
            /// <summary>
            /// LoadXML resets this to 1 whenever the AnimationSpeed attribute is missing.
            /// </summary>
            public float AnimationSpeed = 1.0f;
            public float MotionBlurRate;
            public eActionScriptGpuInstanceType GPUInstanceType;
        }
        [System.Serializable]
        public class NAttack
        {
            public float AddAttackDirection;
            public string TargetActionName;
            public int HoldMeBoneIndex;
            public int PhysBoneActorGroup;
            public int StanceSkillKey;
            public eGameObjectLayer CollisionType;
            /// <summary>
            /// Hash of ShowCrossCheckAction, computed with the same function used for the chart's
            /// own Hashcode.
            /// </summary>
            public int ShowCrossCheckActionCode = 0;
            public int ShowCrossCheckActionSkillType = 0;
            public string ShowCrossCheckAction;
        }
        public NActionProperty ActionProperty = new NActionProperty();
        public NActionsScriptAnimatorParameter AnimatorParameter = new NActionsScriptAnimatorParameter();
        public NMovement Movement = new NMovement();
        public NCondition Condition = new NCondition();
        public NAnimation Animation = new NAnimation();
        public NAttack Attack = new NAttack();

        /// <summary>
        /// A CopyCount below 2 is stored as 0. The three CopyAdd values are read only when the
        /// count is 2 or more, and otherwise keep their earlier values. LoadXML passes the count on
        /// to every frame event it creates.
        /// </summary>
        public class C9CopyActionChartValue
        {
            public int CopyCount = 0;
            public float MoveSpeed;
            public float AnimationSpeed;
            public float FrameMoveSpeed;
            public void LoadXML(XmlNode pXMLNode, JActionChart pActionChart)
            {
                CopyCount = pXMLNode.GetAttrInt("CopyCount");
                if (CopyCount < 2)
                    CopyCount = 0;
                if (CopyCount > 1)
                {
                    MoveSpeed = pXMLNode.GetAttrFloat("CopyAddMoveSpeed");
                    AnimationSpeed = pXMLNode.GetAttrFloat("CopyAddAnimationSpeed");
                    FrameMoveSpeed = pXMLNode.GetAttrFloat("CopyAddFrameMoveSpeed");
                }
            }
        }
        public C9CopyActionChartValue CopyActionChartValue = new C9CopyActionChartValue();
        // 개발툴 hidden
        public string CBlendingType = "Slope";
        public string CCamera = "CharacterRotation";
        public string CMoveDirection = "Foward_Direction";
        public string CMoveSpeed = "296";
        public string CAnimationSpeed = "0.64";
        public string CLookAt = "1";
        public string CApplySpeedBuffType = "Move";
        public string CInteractable = "True";
        public string CNavigationType = "under_water ground";
        public string CEnableBumpReaction = "True";
    }
}

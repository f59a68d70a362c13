/*
 * Turns player input into action chart transitions and movement for the player controller.
 * GetNowInputState packs keys and mouse buttons into a bitmask. updateActionScript_AllBranches
 * tests the active chart's branches in list order against timing and input conditions and executes
 * the first that passes. The condition checks share BranchTempState and may rewrite the frame's
 * NowInputState to steer later exact-match tests. updateActionScript_Movement then combines mouse,
 * chart data and input into AvatarLocomotion.InputForce, and updateActionScript_Fallcancel sets
 * gravity and queues landing or falling charts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
    public partial class JAvatarActionScriptPCController : JAvatarActionScriptController
    {
        /// <summary>
        /// Scratch state for one action script pass. The controller keeps a single instance and
        /// calls Reset at the start of each pass.
        /// </summary>
        [System.Serializable]
        public class NCurrentFrameTempState
        {
            public long NowInputState;

            public string NextActionName = string.Empty;
            public string NetworkSendNextActionName;

            public Vector2 InputDirection;
            public Vector2 PrevInputDirection;

            /// <summary>
            /// True when this frame's direction input differs from last frame's. This gates the
            /// left-right rotation push in updateActionScript_AddRotation.
            /// </summary>
            public bool IsChangeDirection => InputDirection != PrevInputDirection;

            public float AddRotation;
            public float MoveRotation;

            public Vector3 ViewToward;

            /// <summary>
            /// Leaves NextActionName and ViewToward untouched. A queued name therefore survives
            /// into the next frame, and fly movement without control authority reuses the last
            /// ViewToward.
            /// </summary>
            public void Reset()
            {
                AddRotation = 0;
                MoveRotation = 0;
                NowInputState = 0;
                NetworkSendNextActionName = string.Empty;

                PrevInputDirection = InputDirection;
                InputDirection = Vector2.zero;
            }
        }

        [System.Serializable]
        public class NPCLocomotion
        {
            /// <summary>
            /// RotationBlock marks a pending camera-driven turn, which updateRotationBlock folds
            /// into the avatar's yaw before clearing it. AutoMovePath blocks chart changes and
            /// character rotation while auto-moving.
            /// </summary>
            public bool RotationBlock;
            public bool AutoMovePath;
        }

        [System.Serializable]
        public class NPCActionState
        {
            /// <summary>
            /// m_vecCrossHairLockPoint is written by ComputeCrossHairTypeAndSetTarget. The other
            /// fields hold checkScriptBranch_Toggle's count, the side pressed last, the required
            /// count and the decay timer.
            /// </summary>
            public Vector3 m_vecCrossHairLockPoint;
            public int m_iHitToggleCount;
            public int m_iHitSuccessCount;
            public bool m_bHitToggle;
            public float m_fToggleTime;
        }

        [System.Serializable]
        public class NAvatarCustomizing
        {
            /// <summary>
            /// m_bSetCustomInfo requests applying and m_bLoadCustomInfo says the info is loaded.
            /// Both must hold, with bones loaded, before updateAction_CharacterCustomizing applies
            /// it.
            /// </summary>
            public bool m_bSetCustomInfo;
            public bool m_bLoadCustomInfo;
            public JNetData_AvatarCustomizing m_CharacterCustomInfo = new JNetData_AvatarCustomizing();
        }

        /// <summary>
        /// fTime grows by the frame delta while bRun is set. Player timer branches compare it after
        /// truncating it to an int.
        /// </summary>
        public class NPlayerTimer
        {
            public string strName;
            public bool bRun;
            public float fTime;
        }

        /// <summary>
        /// Action Branch
        /// </summary>
        [System.Serializable]
        public class NBranchTempState
        {
            /// <summary>
            /// Per-branch scratch shared by every condition check. Reset runs at the start of each
            /// branch's input check, so nothing carries from one branch to the next; a branch that
            /// fails timing keeps the previous branch's values.
            /// </summary>
            public bool bSendNetwork = false;           // 조건이 만족될 경우 입력된 액션을 서버로 보낼지
            public bool bInputCorrect = false;          // 이 프레임에서 유효한 입력이 들어왓는지
            public long inputData;                      // 입력변수
            public eBranchReturn result;                // variable을 이부분에 넣어 return 강제화
            public JAvatarActionScriptController pCatchTargetControl;    // 잡기 조건 확인시 발견한 자동 잡기 대상
            public JFieldItem pChatchTargetObject;    // 잡기 조건 확인시 발견한 자동 잡기 대상 오브젝트

            /// <summary>
            /// Stores the branch's input mask in inputData; most checks compare the frame input
            /// against it.
            /// </summary>
            public void Reset(long input)
            {
                bSendNetwork = bInputCorrect = false;
                inputData = input;
                result = eBranchReturn.None;
                pCatchTargetControl = null;
                pChatchTargetObject = null;
            }
        }

        public enum eBranchReturn
        {
            None,
            Continue,
            Break
        }

        /// <summary>
        /// One shared instance, overwritten for every branch tested in a frame.
        /// </summary>
        public NBranchTempState BranchTempState = new NBranchTempState();

        /// <summary>
        /// A value of -1 means no custom input has been set. executeActionBranch_UseSkill
        /// subtracts one from it to get a slot index.
        /// </summary>
        private int _customInputIndex = -1;

        /// <summary>
        /// Keeps its value after the input flag has been consumed. checkScriptBranch_Input compares
        /// it with a branch's CustomIndex, and executeActionBranch_UseSkill derives a slot from it.
        /// </summary>
        public int CustomInputIndex => _customInputIndex;

        /// <summary>
        /// Arms a one-shot IS_CUST0M_INPUT flag for the next GetNowInputState call that reaches the
        /// key section, which needs mouse processing on and the avatar alive.
        /// </summary>
        public void SetCustomInput(int inputIndex = 0)
        {
            _customInputEvent = true;
            _customInputIndex = inputIndex;
        }

        /// <summary>
        /// Frame count of the last updateAction_CollisionNPC call, used to handle a click only once
        /// per Unity frame.
        /// </summary>
        private int _lastFrameCount;
        private bool _customInputEvent;

        private void updateActionScript_InputState()
        {
            // Without control authority or a field, the input stays at the zero Reset left, unless
            // something writes it through the NowInputState property.
            if (HasControlAuthority && CurrentField != null)
            {
                _currentFrameTempState.NowInputState = GetNowInputState();
            }
        }

        /// <summary>
        /// 키보드 컨트롤 처리
        /// </summary>
        /// <returns></returns>
        public long GetNowInputState()
        {
            // Returns 0 when dead, when input is disabled, or when a text field has focus. Of W
            // and S only W counts when both are held, and of A and D only A; the double-tap and
            // release flags follow the same rule. The direction vector follows the held keys, so W
            // with A gives (-1, 1).
            if (AvatarStatus.IsDead)
                return 0;

            JUnityInput playerInput = PlayerInput;

            if (playerInput.enabled == false || JUtil.IsAnyInputFieldFocus())
                return 0;

            long nowInputState = 0;

            // --------------------------
            // Arrow :  Forward, Left, Right, Back
            if (false == AvatarStatus.IsDead)
            {
                Vector2 vecInputDirection = Vector2.zero;

                if ( /*프렙 연출 가능*/ playerInput.GetKey(KeyCode.W))
                {
                    nowInputState |= (int)eInputState.IS_UP;
                    vecInputDirection.y = 1;
                }
                else if ( /*프렙 연출 가능*/ playerInput.GetKey(KeyCode.S))
                {
                    nowInputState |= (int)eInputState.IS_DOWN;
                    vecInputDirection.y = -1;
                }

                if ( /*프렙 연출 가능*/ playerInput.GetKeyDouble(KeyCode.W))
                {
                    nowInputState |= (int)eInputState.IS_UP_DOUBLE;
                }
                else if ( /*프렙 연출 가능*/ playerInput.GetKeyDouble(KeyCode.S))
                {
                    nowInputState |= (int)eInputState.IS_DOWN_DOUBLE;
                }

                if ( /*프렙 연출 가능*/ playerInput.GetKeyUp(KeyCode.W))
                {
                    nowInputState |= (int)eInputState.IS_UP_UP;
                }
                else if ( /*프렙 연출 가능*/ playerInput.GetKeyUp(KeyCode.S))
                {
                    nowInputState |= (int)eInputState.IS_DOWN_UP;
                }

                if ( /*프렙 연출 가능*/ playerInput.GetKey(KeyCode.A))
                {
                    nowInputState |= (int)eInputState.IS_LEFT;
                    vecInputDirection.x = -1;
                }
                else if ( /*프렙 연출 가능*/ playerInput.GetKey(KeyCode.D))
                {
                    nowInputState |= (int)eInputState.IS_RIGHT;
                    vecInputDirection.x = 1;
                }

                if ( /*프렙 연출 가능*/ playerInput.GetKeyDouble(KeyCode.A))
                {
                    nowInputState |= (int)eInputState.IS_LEFT_DOUBLE;
                }
                else if ( /*프렙 연출 가능*/ playerInput.GetKeyDouble(KeyCode.D))
                {
                    nowInputState |= (int)eInputState.IS_RIGHT_DOUBLE;
                }

                if ( /*프렙 연출 가능*/ playerInput.GetKeyUp(KeyCode.A))
                {
                    nowInputState |= (int)eInputState.IS_LEFT_UP;
                }
                else if ( /*프렙 연출 가능*/ playerInput.GetKeyUp(KeyCode.D))
                {
                    nowInputState |= (int)eInputState.IS_RIGHT_UP;
                }

                // Writing the direction into the frame state is a side effect that climb and
                // QuarterView movement read later.
                _currentFrameTempState.InputDirection = vecInputDirection;
            }

            #region [left_weapon_character]
            // Action keys are read only when mouse processing is on. The mouse buttons below are
            // read there as well, even for a dead avatar.
            if (IsMouseProcessInput == true)
            {
                if (false == AvatarStatus.IsDead)
                {
                    // 공격, 아이템, 스킬 셀 1,2,3
                    // PC 공격
                    if (playerInput.GetKey(KeyCode.Q))
                    {
                        nowInputState |= (int)eInputState.IS_ATTACK;
                    }

                    if (playerInput.GetKeyUp(KeyCode.Q))
                    {
                        nowInputState |= (int)eInputState.IS_ATTACK_RELEASE;
                    }

                    if (playerInput.GetKey(KeyCode.F))
                    {
                        nowInputState |= (int)eInputState.IS_ATTACK_SPECIAL;
                    }

                    if (playerInput.GetKeyUp(KeyCode.F))
                    {
                        nowInputState |= (int)eInputState.IS_ATTACK_SPECIAL_RELEASE;
                    }

                    if (playerInput.GetKey(KeyCode.E))
                    {
                        nowInputState |= (int)eInputState.IS_BLOCK;
                    }

                    if (playerInput.GetKeyDown(KeyCode.R))
                    {
                        nowInputState |= (int)eInputState.IS_PICK;
                    }

                    // Jump
                    // 0308 - Dodge, Jump가 리소스로 처리가 되어, 입력값은 일단 있게끔
                    if (playerInput.GetKey(KeyCode.Space))
                    {
                        nowInputState |= (int)eInputState.IS_DODGE;
                    }

                    if (playerInput.GetKeyDouble(KeyCode.Space))
                    {
                        nowInputState |= (int)eInputState.IS_DODGE_DOUBLE;
                    }

                    if (playerInput.GetKeyUp(KeyCode.Space))
                    {
                        nowInputState |= (int)eInputState.IS_DODGE_UP;
                    }

                    // Guard
                    // 0308 - Guard가 리소스에 없어서, 입력값을 Shift로 임시 변경
                    if (playerInput.GetKey(KeyCode.LeftShift))
                    {
                        nowInputState |= (int)eInputState.IS_GUARD;
                    }

                    if (playerInput.GetKeyDown(KeyCode.Insert) || playerInput.GetKeyDown(KeyCode.Keypad0))
                    {
                        nowInputState |= (int)eInputState.IS_SKILL_CANCEL;
                    }

                    if (playerInput.GetKeyDown(KeyCode.CapsLock))
                    {
                        nowInputState |= (int)eInputState.IS_CAPSLOCK;
                    }

                    if (playerInput.GetKeyDown(KeyCode.Tab))
                    {
                        nowInputState |= (int)eInputState.IS_TARGET_NEXT;
                    }

                    // 커스텀 입력은 마지막에 체크
                    if (_customInputEvent == true)
                    {
                        // Clearing the flag makes a custom input count for exactly one read.
                        nowInputState |= (int)eInputState.IS_CUST0M_INPUT;
                        _customInputEvent = false;
                    }
                }
                // 마우스 입력 처리

                // 공격
                if (playerInput.GetMouseButton(0))
                {
                    nowInputState |= (int)eInputState.IS_LB;
                }

                if (playerInput.GetMouseButtonUp(0))
                {
                    nowInputState |= (int)eInputState.IS_LB_UP;
                }

                #region [8===================D 스킬 시전은 계속 막았었음. (광차가 스킬을 막으면서 스킬이 안나갔었음.)

                // 스킬 시전
                if (playerInput.GetMouseButton(1))
                {
                    nowInputState |= (int)eInputState.IS_RB;
                }

                if (playerInput.GetMouseButtonUp(1))
                {
                    nowInputState |= (int)eInputState.IS_RB_UP;
                }

                #endregion
            }

            // Any non-zero input turns mouse processing on. Since the action and mouse sections
            // already need it on, only the movement keys can trigger this.
            if (IsMouseProcessInput == false && nowInputState > 0)
                SetMouseProcessInput(true);
            #endregion

            return nowInputState;
        }

        public void InputProcess_CheckDirection()
        {
            // For the three FIXED move direction types, sets FixedAddRotation from this frame's
            // left or right input, pushes it to locomotion and adds it to AddRotation. TOWARDFIXED
            // gives -45 for A and +45 for D, and BACKFIXED the reverse. ALLFIXED looks at up or
            // down first: W with A gives +45, S with A gives -45, and neither up nor down gives 0.
            // Other types are left unchanged.
            if (ActiveActionChart == null)
                return;

            // 방향전환 속성이 없다면 처리 안함
            eActionChartMoveDirectionType eMoveDirection = ActiveActionChart.Movement.MoveDirection;

            if (eMoveDirection == eActionChartMoveDirectionType.LEFTRIGHT_TOWARDFIXED)
            {
                if (JBitMask.IsMaskSet(NowInputState, (long)eInputState.IS_LEFT))
                {
                    ActionLocomotionState.FixedAddRotation = -45.0f;
                }
                else if (JBitMask.IsMaskSet(NowInputState, (long)eInputState.IS_RIGHT))
                {
                    ActionLocomotionState.FixedAddRotation = 45.0f;
                }
                else
                {
                    ActionLocomotionState.FixedAddRotation = 0;
                }

                if (AvatarLocomotion)
                {
                    AvatarLocomotion.SetAdditionalTargetLocalRotation(ActionLocomotionState.FixedAddRotation);
                }

                _currentFrameTempState.AddRotation += ActionLocomotionState.FixedAddRotation;
            }
            else if (eMoveDirection == eActionChartMoveDirectionType.LEFTRIGHT_BACKFIXED)
            {
                if (JBitMask.IsMaskSet(NowInputState, (long)eInputState.IS_LEFT))
                {
                    ActionLocomotionState.FixedAddRotation = 45.0f;
                }
                else if (JBitMask.IsMaskSet(NowInputState, (long)eInputState.IS_RIGHT))
                {
                    ActionLocomotionState.FixedAddRotation = -45.0f;
                }
                else
                {
                    ActionLocomotionState.FixedAddRotation = 0;
                }

                if (AvatarLocomotion)
                {
                    AvatarLocomotion.SetAdditionalTargetLocalRotation(ActionLocomotionState.FixedAddRotation);
                }

                _currentFrameTempState.AddRotation += ActionLocomotionState.FixedAddRotation;
            }
            else if (eMoveDirection == eActionChartMoveDirectionType.LEFTRIGHT_ALLFIXED)
            {
                if (JBitMask.IsMaskSet(NowInputState, (long)eInputState.IS_UP))
                {
                    if (JBitMask.IsMaskSet(NowInputState, (long)eInputState.IS_LEFT))
                    {
                        ActionLocomotionState.FixedAddRotation = 45.0f;
                    }
                    else if (JBitMask.IsMaskSet(NowInputState, (long)eInputState.IS_RIGHT))
                    {
                        ActionLocomotionState.FixedAddRotation = -45.0f;
                    }
                    else
                    {
                        ActionLocomotionState.FixedAddRotation = 0;
                    }
                }
                else if (JBitMask.IsMaskSet(NowInputState, (long)eInputState.IS_DOWN))
                {
                    if (JBitMask.IsMaskSet(NowInputState, (long)eInputState.IS_LEFT))
                    {
                        ActionLocomotionState.FixedAddRotation = -45.0f;
                    }
                    else if (JBitMask.IsMaskSet(NowInputState, (long)eInputState.IS_RIGHT))
                    {
                        ActionLocomotionState.FixedAddRotation = 45.0f;
                    }
                    else
                    {
                        ActionLocomotionState.FixedAddRotation = 0;
                    }
                }
                else
                {
                    ActionLocomotionState.FixedAddRotation = 0;
                }

                if (AvatarLocomotion)
                {
                    AvatarLocomotion.SetAdditionalTargetLocalRotation(ActionLocomotionState.FixedAddRotation);
                }

                _currentFrameTempState.AddRotation += ActionLocomotionState.FixedAddRotation;
            }
        }

        /// <summary>
        /// 자유로운 분기들
        /// </summary>
        private void updateActionScript_AllBranches()
        {
            // Under control authority, the field's event control ID is reset to 0 before any
            // branch is tested.
            if (HasControlAuthority)
            {
                CurrentField.SetCurrentEventControlID(0);
            }

            List<JActionBranch> actionBranches = ActiveActionChart.ActionBranches;
            long inputBackup = _currentFrameTempState.NowInputState;
            JActionBranch validBranch = null;

            bool isBranchChecked = false;

            for (int i = 0; i < actionBranches.Count; i++)
            {
                JActionBranch actionBranch = actionBranches[i];
                // Each branch starts from the input captured for the frame, because checks may
                // rewrite NowInputState. The winning branch's rewrite is kept for the movement
                // steps.
                _currentFrameTempState.NowInputState = inputBackup;

                // Timing is tested first; when it fails, the input check and its side effects do
                // not run for that branch.
                bool isValid = checkBranch_InAniFrame(actionBranch) && checkBranch_InputCondition(actionBranch);

                // ReverseCondition inverts the combined timing and input result, so such a branch
                // fires when its condition fails.
                if (actionBranch.InputCondition.ReverseCondition)
                    isValid = !isValid;

                // The first passing branch in list order wins, and later branches are not tested.
                if (isValid)
                {
                    validBranch = actionBranch;
                    isBranchChecked = true;
                    break;
                }
            }

            if (isBranchChecked && validBranch != null)
            {
                executeActionBranch(validBranch);
            }
        }

        protected bool checkBranch_InAniFrame(JActionBranch actionBranch)
        {
            // Section timing passes inside the inclusive window, or when the window was skipped
            // between frames. With a window of 10 to 12, PreFrame 9 and CurrentFrame 14, the
            // second test holds since 12 ≤ 14 and 10 ≥ 9. Entire and None always pass, and any
            // other timing fails.
            eActionChartBranch_InputTiming timing = actionBranch.TimingCondition.InputTiming;

            switch (timing)
            {
                case eActionChartBranch_InputTiming.Section:
                {
                    var currentFrame = AvatarAnimator.CurrentFrame;

                    var startTime = actionBranch.TimingCondition.InputStartTime;
                    var endTime = actionBranch.TimingCondition.InputEndTime;

                    if (startTime <= currentFrame && endTime >= currentFrame)
                    {
                        return true;
                    }
                    else if (endTime <= currentFrame && startTime >= AvatarAnimator.PreFrame)
                    {
                        return true;
                    }
                }
                    break;
                case eActionChartBranch_InputTiming.Entire:
                case eActionChartBranch_InputTiming.None:
                {
                    return true;
                }
            }

            return false;
        }

        #region [Input Data 처리]
        protected bool checkBranch_InputCondition(JActionBranch actionBranch)
        {
            // Runs the checks selected by the branch's input mask in a fixed order, each only
            // while all earlier ones have passed. Class key and weapon are hard gates, and the
            // next group runs only under control authority. Land, hit, wall, rotation and water
            // checks run for every avatar.
            bool returnValue = true;
            long iMask = actionBranch.InputCondition.Input;
            
            BranchTempState.Reset(iMask);

            if (checkScriptBranch_ClassKey(actionBranch) == false)
                return false;

            if (checkScriptBranch_Weapon(actionBranch) == false)
                return false;

            if (HasControlAuthority)
            {
                if (returnValue && JBitMask.IsMaskSet(iMask, (long)eInputState.IS_CONTROL_CLIMB_DOWN))
                {
                    if (checkScriptBranch_ShortClimb(actionBranch) == false)
                        returnValue = false;
                }

                if (returnValue && JBitMask.IsMaskSet(iMask, (long)eInputState.IS_CONTROL_CLIMB_UP))
                {
                    if (checkScriptBranch_Climb(actionBranch) == false)
                        returnValue = false;
                }

                if (returnValue && JBitMask.IsMaskSet(iMask, (long)eInputState.IS_PLAYER_VARIABLE))
                {
                    if (checkScriptBranch_PlayerVariable(actionBranch) == false)
                        returnValue = false;
                }

                if (returnValue && JBitMask.IsMaskSet(iMask, (long)eInputState.IS_PLAYER_TIMER))
                {
                    if (checkScriptBranch_PlayerTimer(actionBranch) == false)
                        returnValue = false;
                }

                if (returnValue && JBitMask.IsMaskSet(iMask, (long)eInputState.IS_ACTION))
                {
                    if (checkScriptBranch_Action(actionBranch) == false)
                        returnValue = false;
                }

                if (returnValue && JBitMask.IsMaskSet(iMask, (long)eInputState.IS_NEAR_ITEM))
                {
                    if (checkScriptBranch_NearItem(actionBranch) == false)
                    {
                        returnValue = false;
                    }
                }

                if (returnValue && JBitMask.IsMaskSet(iMask, (long)eInputState.IS_EVENT_ACTION))
                {
                    if (checkScriptBranch_EventAction(actionBranch) == false)
                        returnValue = false;
                }

                if (returnValue && JBitMask.IsMaskSet(iMask, (long)eInputState.IS_NEARPHYSICS))
                {
                    if (checkScriptBranch_NearPhysics(actionBranch) == false)
                    {
                        returnValue = false;
                    }
                }

                if (returnValue && JBitMask.IsMaskSet(iMask, (long)eInputState.IS_TOGGLE))
                {
                    if (checkScriptBranch_Toggle(actionBranch) == false)
                        returnValue = false;
                }

                if (returnValue && JBitMask.IsMaskSet(iMask, (long)eInputState.IS_STATE_SKILL_CASTING))
                {
                    if (checkScriptBranch_Hook(actionBranch) == false)
                        returnValue = false;
                }

                if (returnValue && JBitMask.IsMaskSet(iMask, (long)eInputState.IS_GRAB))
                {
                    if (checkScriptBranch_NextTargetCatch(actionBranch) == false)
                        returnValue = false;
                }

                // Casting and no-catch checks also require the casting time to have ended.
                if (returnValue && SkillController.IsCastingTimeEnd() && JBitMask.IsMaskSet(iMask, (long)eInputState.IS_STATE_SKILL_CASTING))
                {
                    if (checkScriptBranch_Casting(actionBranch) == false)
                        returnValue = false;
                }

                if (returnValue && SkillController.IsCastingTimeEnd() && JBitMask.IsMaskSet(iMask, (long)eInputState.IS_NOCATCH))
                {
                    if (checkScriptBranch_NoCatch(actionBranch) == false)
                        returnValue = false;
                }
            }

            if (returnValue &&
                JBitMask.IsMaskSet(iMask, (long)eInputState.IS_LAND))
            {
                if (checkScriptBranch_Land(actionBranch) == false)
                    returnValue = false;
            }

            if (returnValue &&
                JBitMask.IsMaskSet(iMask, (long)eInputState.IS_HIT))
            {
                if (checkScriptBranch_Hit(actionBranch) == false)
                    returnValue = false;
            }

            if (returnValue &&
                JBitMask.IsMaskSet(iMask, (long)eInputState.IS_WALL))
            {
                if (checkScriptBranch_Wall(actionBranch) == false)
                    returnValue = false;
            }

            if (returnValue &&
                (JBitMask.IsMaskSet(iMask, (long)eInputState.IS_ANGLES_OR_RIGHTMOST_OVER)))
            {
                if (checkScriptBranch_Rotation((long)eInputState.IS_ANGLES_OR_RIGHTMOST_OVER) == false)
                    returnValue = false;
            }

            if (returnValue &&
                (JBitMask.IsMaskSet(iMask, (long)eInputState.IS_ANGLES_OR_LEFTMOST_OVER)))
            {
                if (checkScriptBranch_Rotation((long)eInputState.IS_ANGLES_OR_LEFTMOST_OVER) == false)
                    returnValue = false;
            }

            if (returnValue &&
                JBitMask.IsMaskSet(iMask, (long)eInputState.IS_CONTROL_SINK_WATER))
            {
                if (checkScriptBranch_WaterSink(actionBranch) == false)
                    returnValue = false;
            }

            if (returnValue)
            {
                // Either grab flag starts the grab search, and checkScriptBranch_Catch stores what
                // it finds in BranchTempState.
                if (JBitMask.IsMaskSet(iMask, (long)eInputState.IS_GRAB) || JBitMask.IsMaskSet(iMask, (long)eInputState.IS_GRAB_LAST))
                {
                    if (checkScriptBranch_Catch() == false)
                        returnValue = false;
                }
            }

            if (returnValue)
            {
                // Only the avatar with control authority does the raw input match.
                if (HasControlAuthority)
                {
                    if (checkScriptBranch_Input(actionBranch) == false)
                        returnValue = false;
                }
            }

            // 다른 곳에서 Action Change 이루어짐 -> 아래 컨디션을 확인 안함
            if(returnValue)
            {
                if (ActionManager.NextActionChart != null)
                {
                    return true;
                }
            }

            if (returnValue)
            {
                // A WaitActionEnd branch does not switch now. It queues its target chart, which
                // updateAction_EndAction takes once the current action ends.
                if (actionBranch.StateCondition.WaitActionEnd)
                {
                    ActionManager.NextActionChart = ActionScript.FindActionChart(actionBranch.TargetAction.ActionName);
                    returnValue = true;
                }
            }

            return returnValue;
        }

        private bool checkScriptBranch_ClassKey(JActionBranch pActionBranch)
        {
            // A class key of 0 accepts any class, and an avatar without class data passes as well.
            int nClassKey = pActionBranch.StateCondition.ClassKey;
            JDataInfo_AvatarClass dataInfoAvatarClass = NetData.DataInfo_AvatarClass;

            if (nClassKey == 0 || dataInfoAvatarClass == null || nClassKey == dataInfoAvatarClass.Key)
            {
                return true;
            }

            return false;
        }

        private bool checkScriptBranch_Weapon(JActionBranch pActionBranch)
        {
            // Anything matches every weapon; otherwise the equipped weapon type must be the same.
            eWeaponType WeaponType = pActionBranch.StateCondition.WeaponType;

            if (WeaponType == eWeaponType.Anything || WeaponType == ItemInventory.CurrentWeaponType)
            {
                return true;
            }

            return false;
        }

        void executeActionBranch(JActionBranch actionBranch)
        {
            // 자동 변경, 고유 코드 실행
            switch (actionBranch.TargetAction.Execute)
            {
                // Only these three execute types act here. The movement output below is applied
                // for every executed branch, whatever its type.
                case eActionBranchExecuteType.ActionChart:
                    executeActionBranch_ActionChart(actionBranch);
                    break;
                case eActionBranchExecuteType.DropItem:
                    executeActionBranch_DropItem(actionBranch);
                    break;
                case eActionBranchExecuteType.UseSkill:
                    executeActionBranch_UseSkill(actionBranch);
                    break;
            }

            // 이동
            executeActionBranch_Movement(actionBranch);
        }

        private void executeActionBranch_ActionChart(JActionBranch actionBranch)
        {
            // Only names the next chart. The switch happens later in
            // updateActionScript_ChangeNextAction, where the blend time set here is used.
            _currentFrameTempState.NextActionName = actionBranch.TargetAction.ActionName;

            AvatarAnimator.AnimationBlendTime = actionBranch.TargetAction.BlendFrame;
            AvatarAnimator.ApplyActionScriptParameter(actionBranch.AnimatorParameter, _deltaTime);


            // Locomotion 속도 적용
            if (actionBranch.TargetAction.MoveSpeed.HasValue)
            {
                // Optional speed and direction from the branch override the chart's own values for
                // this frame.
                ActionLocomotionState.Movement = actionBranch.TargetAction.MoveSpeed.Value;
            }

            // Locomotion 방향 적용
            if (actionBranch.TargetAction.MoveDirection.HasValue)
            {
                AvatarLocomotion.SetTargetLocalRotation(actionBranch.TargetAction.MoveDirection.Value, true);
            }
        }

        private void executeActionBranch_DropItem(JActionBranch actionBranch)
        {
            // The drop runs without being awaited, with errors routed through WrapErrors, and the
            // avatar returns to the default chart at once.
            AwaitExtensions.WrapErrors(ItemInventory.DropCurrentWeapon());
            ChangeDefaultActionChart();
        }

        private void executeActionBranch_UseSkill(JActionBranch actionBranch)
        {
            // Converts the 1-based custom index to a 0-based slot without modifying the field.
            int slotIndex = _customInputIndex - 1;

            // A custom index of 1 uses slot 0, and an index of 3 uses slot 2.
            Avatar.TryUseFixedSkillSlot(slotIndex);
        }

        private void executeActionBranch_Movement(JActionBranch actionBranch)
        {
            // Turns the avatar toward the branch's camera-relative direction and takes speed from
            // the movement of the branch's ActionChart, or 0 when its MoveSpeed is unset.
            if (actionBranch.Output.MoveDirection != eActionScriptMoveDirection.None)
            {
                float angle = ClientCamera.FindDirectionAngle(actionBranch.Output.MoveDirection);

                AvatarLocomotion.SetTargetLocalRotation(angle);
                _currentFrameTempState.MoveRotation = angle;

                ActionLocomotionState.Movement = actionBranch.ActionChart.Movement.MoveSpeed ?? 0;
            }
        }

        private bool checkScriptBranch_Input(JActionBranch pActionBranch)
        {
            // Compares the low 30 bits of the branch mask with the frame input. A branch without
            // low bits matches an empty input; otherwise the input must carry the mask, as tested
            // by JBitMask.IsMaskSet. A branch whose CustomIndex is 0 or more also needs the same
            // current custom index.
            long localUnsetedMask = BranchTempState.inputData & 0x3fffffff;

            // Local 입력 얻기 - 기본 입력 없는 Input1과 이벤트는 바로 바꾸기.
            if (localUnsetedMask == 0 && NowInputState == 0 ||
                JBitMask.IsMaskSet(NowInputState, localUnsetedMask))
            {
                if (pActionBranch.TargetAction.CustomIndex >= 0 &&
                    pActionBranch.TargetAction.CustomIndex != _customInputIndex)
                    return false;

                BranchTempState.bInputCorrect = true;
                BranchTempState.bSendNetwork = true;
                return true;
            }
            else
            {
                // On charts with a move direction, left and right are stripped from the frame
                // input, and the full branch mask must then equal it exactly, so strafing keys do
                // not block the branch.
                if (eActionChartMoveDirectionType.None != ActiveActionChart.Movement.MoveDirection)
                {
                    JBitMask.UnsetMask(ref _currentFrameTempState.NowInputState, (long)eInputState.IS_LEFT);
                    JBitMask.UnsetMask(ref _currentFrameTempState.NowInputState, (long)eInputState.IS_RIGHT);

                    if (BranchTempState.inputData == NowInputState)
                    {
                        BranchTempState.bInputCorrect = true;
                        BranchTempState.bSendNetwork = true;
                        return true;
                    }
                }
                else if (pActionBranch.InputCondition.Input == _currentFrameTempState.NowInputState)
                {
                    if (pActionBranch.TargetAction.Execute == eActionBranchExecuteType.ActionChart)
                        ActionManager.NextActionChart = ActionScript.FindActionChart(pActionBranch.TargetAction.ActionName);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        ///  입력 방향으로 추가적인 로테이션이 필요한 경우.
        ///  datatable flag 원소 중 ++ : IS_ANGLES_OR_RIGHTMOST_OVER, -- : IS_ANGLES_OR_LEFTMOST_OVER 칸도 존재한다 
        /// </summary>
        /// <param name="rotationType"></param>
        /// <returns></returns>
        private bool checkScriptBranch_Rotation(long rotationType)
        {
            // Passes for the right-over flag when CheckRotationNeed returns 1, and for the
            // left-over flag when it returns 2.
            if (rotationType == (long)eInputState.IS_ANGLES_OR_RIGHTMOST_OVER)
            {
                if (CheckRotationNeed() == 1) // => 문제 확인시 원복(Rotation 시점)
                {
                    BranchTempState.bInputCorrect = true;
                    return true;
                }
            }
            else if (rotationType == (long)eInputState.IS_ANGLES_OR_LEFTMOST_OVER)
            {
                if (CheckRotationNeed() == 2) // => 문제 확인시 원복(Rotation 시점)
                {
                    BranchTempState.bInputCorrect = true;
                    return true;
                }
            }
            return false;
        }

        private bool checkScriptBranch_ShortClimb(JActionBranch pActionBranch)
        {
            // Because this returns false, any branch that requires IS_CONTROL_CLIMB_DOWN fails
            // under control authority.
            return false;
        }

        private bool checkScriptBranch_Climb(JActionBranch pActionBranch)
        {
            return ConditionCheck_Climb();
        }

        private bool checkScriptBranch_Land(JActionBranch pActionBranch)
        {
            // 기본 액션이 추락하는 중이고 유닛이 땅에 닿으면 WAIT 로 바꿈.
            if (AvatarLocomotion.IsGround)
            {
                // On the ground the frame input is replaced by IS_LAND alone, so later exact-match
                // checks see only that flag.
                _currentFrameTempState.NowInputState = (long)eInputState.IS_LAND;
                BranchTempState.bInputCorrect = true;
                return true;
            }

            return false;
        }

        private bool checkScriptBranch_Hit(JActionBranch pActionBranch)
        {
            // Requires the branch mask to be IS_HIT alone or IS_HIT plus the current input. It
            // then passes when an attack frame event for this avatar's action index has run with a
            // successful result and its frame has been reached. The executed-flag and result lists
            // are indexed in the same order as FrameEvents.
            if (BranchTempState.inputData == (long)eInputState.IS_HIT ||
                BranchTempState.inputData == (NowInputState | (long)eInputState.IS_HIT))
            {
                List<bool> atkFrameEventExecutedFlags = AvatarAnimator.FrameEventInfo.FrameEventExecutedFlags;
                List<bool> atkFrameEventExecutedResults = AvatarAnimator.FrameEventInfo.FrameEventExecutedResults;

                for (int i = 0; i < ActiveActionChart.FrameEvents.Count; i++)
                {
                    JActionFrameEvent fe = ActiveActionChart.FrameEvents[i];

                    if (!JGameUtil.FindActionIndex(NetData.DataInfo.ActionIndexHashCode, fe.lstActionIndexHashCode))
                    {
                        continue;
                    }

                    eActionScriptFrameEventType eType = fe.FrameEventType;
                    if (eType == eActionScriptFrameEventType.AttackNormal || eType == eActionScriptFrameEventType.AttackChanneling || eType == eActionScriptFrameEventType.AttackBomb)
                    {
                        if (atkFrameEventExecutedFlags[i] && atkFrameEventExecutedResults[i] && fe.Frame <= AvatarAnimator.CurrentFrame)
                        {
                            BranchTempState.bInputCorrect = true;
                            BranchTempState.bSendNetwork = true;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private bool checkScriptBranch_Wall(JActionBranch pActionBranch)
        {
        
            // Requires the mask to equal IS_WALL plus the input. The last collision normal must
            // have every component at least -10 and an absolute dot with up below 0.5, so it lies
            // more than 60 degrees from vertical. A normal of (1,0,0) passes and a floor normal of
            // (0,1,0) fails.
            if (BranchTempState.inputData == ((long)eInputState.IS_WALL|NowInputState))
            {
                Vector3 vecCollisionNormal = CollisionDetector.GetLastCollisionNormal();
                if(vecCollisionNormal.x >= -10.0f && vecCollisionNormal.y >= -10.0f && vecCollisionNormal.z >= -10.0f && Mathf.Abs(Vector3.Dot(vecCollisionNormal, new Vector3(0.0f, 1.0f, 0.0f))) < 0.5f)
                {
                    BranchTempState.bInputCorrect = true;
                    return true;
                }  
            }

            return false;
        }

        /// <summary>
        /// 전방에 픽업 가능한(?) 오브젝트
        /// </summary>
        /// <param name="pActionBranch"></param>
        /// <returns></returns>
        private bool checkScriptBranch_NearItem(JActionBranch pActionBranch)
        {
            // Requires an exact IS_NEAR_ITEM mask match and a pickable field item at the avatar's
            // position.
            if (BranchTempState.inputData == ((long)eInputState.IS_NEAR_ITEM| NowInputState) &&
                CurrentField.GetPickableItem(Position) != null)
            {
                BranchTempState.bInputCorrect = true;
                BranchTempState.bSendNetwork = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 전방에 픽업 가능한(?) 오브젝트
        /// </summary>
        /// <param name="pActionBranch"></param>
        /// <returns></returns>
        private bool checkScriptBranch_NearPhysics(JActionBranch pActionBranch)
        {
            // Passes on the exact mask match alone, without setting the input flags.
            if (BranchTempState.inputData == ((long)eInputState.IS_NEARPHYSICS| NowInputState))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 캐릭터간 -> 캐릭터 간
        /// </summary>
        /// <param name="pActionBranch"></param>
        /// <returns></returns>
        private bool checkScriptBranch_NextTargetCatch(JActionBranch pActionBranch)
        {         
            // 타겟이 없으면 걍 액션 진행가능하도록 처리한다.
            if (BranchTempState.pCatchTargetControl == null)
                return true;

            // With a grab target, the next name is cleared first. A target that disables catching
            // sends the controlling avatar to its base chart, with that name also set for the
            // network. Otherwise the branch's target chart must exist by code.
            _currentFrameTempState.NextActionName = string.Empty;
            if (BranchTempState.pCatchTargetControl.ActionScript.ActionOption.CatchDisable && HasControlAuthority)
            {
                _currentFrameTempState.NextActionName = BaseActionChart.Name;
                _currentFrameTempState.NetworkSendNextActionName = _currentFrameTempState.NextActionName;
                AvatarAnimator.AnimationBlendTime = pActionBranch.TargetAction.BlendFrame;
                return true;
            }

            if (pActionBranch.TargetAction.ActionCode != 0 && FindActionChart(pActionBranch.TargetAction.ActionCode) != null)
            {
                _currentFrameTempState.NextActionName = pActionBranch.TargetAction.ActionName;
                AvatarAnimator.AnimationBlendTime = pActionBranch.TargetAction.BlendFrame;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 마우스(or 컨트롤픽업) 좌클릭에 의한 다른 캐릭터 잡기, 아이템 집기
        /// </summary>
        /// <returns></returns>
        private bool checkScriptBranch_Catch()
        {
            // bFront is set when all IS_CONTROL bits are in the mask, and bControl when
            // IS_GRAB_LAST is. A grabbable avatar is tried before a grabbable object, and
            // whichever is found is kept in BranchTempState.
            bool bFront = (BranchTempState.inputData & (long)eInputState.IS_CONTROL) == (long)eInputState.IS_CONTROL;
            bool bControl = (BranchTempState.inputData & (long)eInputState.IS_GRAB_LAST) == (long)eInputState.IS_GRAB_LAST;

            // 결과값 널가능 : 근처에 잡기가 가능한 타게ID 찾아서 담는 

            BranchTempState.pCatchTargetControl = FindGrabbableAvatar(bFront, bControl);
            if (BranchTempState.pCatchTargetControl)
            {
                BranchTempState.bInputCorrect = true;
                BranchTempState.bSendNetwork = true;
                return true;
            }

            BranchTempState.pChatchTargetObject = FindGrabbableObject(bFront, bControl);
            if (BranchTempState.pChatchTargetObject)
            {
                BranchTempState.bInputCorrect = true;
                BranchTempState.bSendNetwork = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 키를 번갈아서 누르는 경우
        /// </summary>
        /// <param name="pActionBranch"></param>
        /// <returns></returns>
        private bool checkScriptBranch_Toggle(JActionBranch pActionBranch)
        {
            // Counts alternations between A-only and D-only presses; m_bHitToggle true means D was
            // pressed last, so the next count needs A. Reaching HitCount passes and resets the
            // count. While the count is above zero, every 2 seconds of delta time removes one, so
            // a HitCount of 4 needs D, A, D, A before decay eats the progress.
            JUnityInput pPlayerInput = PlayerInput;
            
            if (PCActionState.m_bHitToggle == true)
            {
                if (pPlayerInput.GetKey(KeyCode.A) && pPlayerInput.GetKey(KeyCode.D) == false)
                {
                    PCActionState.m_iHitToggleCount++;
                    PCActionState.m_bHitToggle = false;
                }
            }
            else
            {
                if (pPlayerInput.GetKey(KeyCode.D) && pPlayerInput.GetKey(KeyCode.A) == false)
                {
                    PCActionState.m_iHitToggleCount++;
                    PCActionState.m_bHitToggle = true;
                }
            }

            PCActionState.m_iHitSuccessCount = pActionBranch.InputCondition.HitCount;
            
            if (PCActionState.m_iHitToggleCount >= pActionBranch.InputCondition.HitCount)
            {
                PCActionState.m_iHitToggleCount = 0;
                PCActionState.m_fToggleTime = 0.0f;
                BranchTempState.bInputCorrect = true;
                BranchTempState.bSendNetwork = true;
                return true;
            }

            if (PCActionState.m_iHitToggleCount > 0)
            {
                PCActionState.m_fToggleTime += _deltaTime;
                if (PCActionState.m_fToggleTime >= 2.0f)
                {
                    PCActionState.m_fToggleTime -= 2.0f;

                    if (PCActionState.m_iHitToggleCount > 0)
                    {
                        PCActionState.m_iHitToggleCount--;
                    }
                }
            }
            else
            {
                PCActionState.m_fToggleTime = 0;
            }

            return false;
        }

        private bool checkScriptBranch_Action(JActionBranch pActionBranch)
        {
            // Passes unconditionally and marks the input as valid and to be sent over the network.
            BranchTempState.bInputCorrect = true;
            BranchTempState.bSendNetwork = true;
            return true;
        }

        /// <summary>
        /// Returns true when there is no grab target and false when there is one. The input flags
        /// are only set in the no-target case.
        /// </summary>
        private bool checkScriptBranch_NoCatch(JActionBranch pActionBranch)
        {
            bool bValidBranch = true;
            for (int i = 0; i < ActionGrab.TargetAvatarIDs.Count; i++)
            {
                if (ActionGrab.TargetAvatarIDs[i] != 0)
                {
                    bValidBranch = false;
                    return false;
                }
            }

            if (bValidBranch == true)
            {
                BranchTempState.bInputCorrect = true;
                BranchTempState.bSendNetwork = true;
            }

            return true;
        }

        private bool checkScriptBranch_Hook(JActionBranch pActionBranch)
        {
            // Passes while a hooked target ID is set and that avatar exists and is alive.
            if (HookTargetControl != 0)
            {
                JAvatarActionScriptController targetController = CurrentField.FindAvatarActionScriptController(HookTargetControl);
                if (targetController != null && targetController.AvatarStatus.IsDead == false)
                {
                    BranchTempState.bInputCorrect = true;
                    BranchTempState.bSendNetwork = true;
                    return true;
                }
            }
            return false;
        }

        private bool checkScriptBranch_WaterSink(JActionBranch pActionBranch)
        {
            float fWaterSinkBasisPositionY = 0.0f;
            if (Avatar != null && AvatarRenderer.IsSinkWater() && AvatarRenderer.GetWaterSinkBasisPositionY(fWaterSinkBasisPositionY) &&
                fWaterSinkBasisPositionY < AvatarRenderer.GetSinkWaterSurfaceHeight())
            {
                BranchTempState.bInputCorrect = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// 캐릭터쪽 스킬 + 장식 체크(Radial, Needle, Forbidden, Bio Venom 등)
        /// </summary>
        /// <param name="pActionBranch"></param>
        /// <returns></returns>
        bool checkScriptBranch_PlayerSkill(JActionBranch pActionBranch)
        {
            // 인풋 조건 체크
            JAvatarSkill skill = null;

            // 스킬 타입체크
            if (pActionBranch.StateCondition.SkillTypeKey > 0)
            {
                // Case영향 받지 않는 것 찾기.
                skill = SkillController.FindSkillByType(pActionBranch.StateCondition.SkillTypeKey);

                // 스킬 맞는거 있는지 체크 (어쩔수 없이 순회)
                if (skill == null)
                {
                    // For a branch with a skill type, a missing skill, a command not yet enabled,
                    // a missing cancel skill, or a failed CanUseSkill each clear the next name and
                    // fail the branch.
                    _currentFrameTempState.NextActionName = "";
                    return false;
                }

                // 스킬 채워지고 있는지 체크
                if (skill.IsCommandEnable == false)
                {
                    _currentFrameTempState.NextActionName = "";
                    return false;
                }

                // Skill과 SkillType 가져옴.
                JDataInfo_Skill pSkillInfo = skill.DataInfoSkill;
                JDataInfo_SkillType typeInfo = skill.DataInfoSkillType;

                // 연속기 시 현재 스킬이 실행 여부(캔슬 스킬 쿨타임 여부)
                if (pActionBranch.StateCondition.CheckCancelSkill && typeInfo.CancelSkillType > 0)
                {
                    if (SkillController.FindSkillByType(typeInfo.CancelSkillType) == null)
                    {
                        _currentFrameTempState.NextActionName = "";
                        return false;
                    }
                }

                // 스킬타입 실행 체크
                if (pActionBranch.StateCondition.CheckSkill && !SkillController.CanUseSkill(skill, true))
                {
                    _currentFrameTempState.NextActionName = "";
                    return false;
                }
            }

            // Action Chart 찾기
            JActionChart pNextActionChart = FindActionChart(pActionBranch.TargetAction.ActionCode);

            // Skill 레벨별의 액션이 존재하고 Skill이 존재할 때
            if (skill != null && pActionBranch.StateCondition.UseSkillLevelName)
            {
                // With a skill and UseSkillLevelName, the level is appended to the current next
                // name: SKILL_A at level 2 becomes SKILL_A_Lv2, the chart is looked up by that
                // name, and the result is marked for network sending.
                string addLevelString = string.Format(@"_Lv{0}", skill.SkillLevel);

                _currentFrameTempState.NextActionName += addLevelString;
                pNextActionChart = FindActionChart(_currentFrameTempState.NextActionName);

                BranchTempState.bSendNetwork = true;
            }

            if (pNextActionChart == null)
            {
                _currentFrameTempState.NextActionName = "";
                return false;
            }

            // A missing chart or a failed equip check clears the name and fails the branch.
            if (CheckEquipItemActionChart(pNextActionChart, skill) == false)
            {
                _currentFrameTempState.NextActionName = "";
                return false;
            }

            // 사실 필요없는데 잘못들어가는경우가 있으니까
            if (HasControlAuthority && SkillController.IsCastingTimeEnd() == false)
            {
                // Under control authority the branch also fails while casting has not ended; in
                // that case the name is not cleared.
                return false;
            }

            if (BranchTempState.bSendNetwork)
            {
                // In EventSync mode, the next name is copied to the network name.
                if (JEngineBase.NetSyncMode == eNetSyncMode.EventSync)
                {
                    _currentFrameTempState.NetworkSendNextActionName = _currentFrameTempState.NextActionName;
                }
            }

            if (skill != null && pActionBranch.StateCondition.CheckSkill)
            {
                // With CheckSkill, the skill is used and the branch passes at once.
                SkillController.UseSkill(skill);
                return true;
            }

            // 디폴트가 없고 스킬액션 인 경우 즉시 사용 하면 동일한 액션을 하는 문제가 있어서 처리함
            if (_currentFrameTempState.NextActionName.Length > 0 && _currentFrameTempState.NextActionName == ActiveActionChart.ActionName)
            {
                _currentFrameTempState.NextActionName = string.Empty;
                _currentFrameTempState.NetworkSendNextActionName = string.Empty;
            }

            return true;
        }

        /// <summary>
        /// cube 캐릭터가 스킬 사용조건을 충족시킴
        /// 스킬 슬롯 아무거나 발동. 지정 불가
        /// </summary>
        private bool checkScriptBranch_Casting(JActionBranch pActionBranch)
        {
            // Passes unconditionally and marks the input as valid and to be sent over the network.
            BranchTempState.bInputCorrect = true;
            BranchTempState.bSendNetwork = true;
            return true;
        }

        /// <summary>
        /// 전역 변수
        /// </summary>
        /// <param name="pActionBranch"></param>
        /// <returns></returns>
        bool checkScriptBranch_PlayerVariable(JActionBranch pActionBranch)
        {
            // When the variable condition holds and IS_PLAYER_VARIABLE is the only bit in the
            // mask, the input counts as valid. With other bits present, the flag is added to the
            // frame input instead, so the later exact-match input check can equal a mask that
            // contains it.
            if (pActionBranch.CheckPlayerVariable(ScriptVariable._playerScriptVariables))
            {
                long branchMask = BranchTempState.inputData;
                JBitMask.UnsetMask(ref branchMask, (long)eInputState.IS_PLAYER_VARIABLE);

                if (branchMask == 0)
                {
                    BranchTempState.bInputCorrect = true;
                    BranchTempState.bSendNetwork = true;
                }
                else
                {
                    JBitMask.SetMask(ref _currentFrameTempState.NowInputState, (long)eInputState.IS_PLAYER_VARIABLE);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// 지역 타이머 조건
        /// </summary>
        /// <param name="pActionBranch"></param>
        /// <returns></returns>
        bool checkScriptBranch_PlayerTimer(JActionBranch pActionBranch)
        {
            NPlayerTimer pPlayerTimer;

            // Follows the same pattern as the variable check, for the named timer. Both sides are
            // truncated to int before ValueCompare, so 2.9 seconds compares as 2.
            if (m_mapPlayerTimer.TryGetValue(pActionBranch.TimingCondition.TimerNameHashCode, out pPlayerTimer))
            {
                if (true == JActionBranch.ValueCompare(pActionBranch.TimingCondition.TimerCompareType, (int)pPlayerTimer.fTime, (int)pActionBranch.TimingCondition.TimerTime))
                {
                    long nBranchMask = BranchTempState.inputData;
                    JBitMask.UnsetMask(ref nBranchMask, (long)eInputState.IS_PLAYER_TIMER);

                    if (nBranchMask == 0)
                    {
                        BranchTempState.bInputCorrect = true;
                        BranchTempState.bSendNetwork = true;
                    }
                    else
                    {
                        JBitMask.SetMask(ref _currentFrameTempState.NowInputState, (long)eInputState.IS_PLAYER_TIMER);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 이벤트 오브젝트의 입력 조건
        /// </summary>
        /// <param name="pActionBranch"></param>
        /// <returns></returns>
        bool checkScriptBranch_EventAction(JActionBranch pActionBranch)
        {
            // Every path returns false, so branches that require this flag act only through side
            // effects. In client mode 1 shrine characters are skipped; online, artisan tools, mail
            // boxes and NPC or event characters raise their events, and a chest queues the name of
            // the chart found by code 0.
            if (CurrentField.CheckEventControl(this, JBitMask.IsMaskSet(NowInputState, (long)eInputState.IS_LB)))
            {
                JAvatarActionScriptController eventController = CurrentField.FindAvatarActionScriptController(0);

                // 상점 monster shrine (제물을 바치면 전투 가능)
                if (JUserSetting.m_ClientMode == 1 && eventController && eventController.Avatar.IsShrineCharacter)
                {
                    return false;
                }

                if (JMessageManager.IsNetwork() == false)
                {
                    if (eventController && eventController.Avatar.IsChestCharacter)
                    {
                        // 오프라인에서 의미 없음.
                    }
                }
                else // 온라인
                {
                    if (eventController)
                    {
                        // 무기제작대(T1~T11) Construction400
                        if (eventController.Avatar.IsArtisanTool)
                        {
                            JEventHandler.ExecuteNetworkEvent<int, long>(JGameEvents.OnProcessClientParam2Type_ArtisanTool, eventController.NetData.AvatarKey, eventController.AvatarGuid);
                            return false;
                        }
                        // 우편함
                        else if (eventController.Avatar.IsMailBox)
                        {
                            JEventHandler.ExecuteNetworkEvent<int, bool>(JGameEvents.OnProcessClientParam2Type_ShowGamePanel, (int)eGamePanel.POST_BOX, true);
                            return false;
                        }
                        // NPC 메뉴
                        else if (eventController.Avatar.IsVillageNPCCharacter || eventController.Avatar.IsEventCharacter)
                        {
                            JEventHandler.ExecuteNetworkEvent<int>(JGameEvents.OnMessageType_ProcessClientType, (int)NSEGCT_TYPE.NSEGCT_SHOW_NPC_MENU);
                            return false;
                        }
                        else if (eventController.Avatar.IsChestCharacter)
                        {
                            JActionChart targetActionChart = FindActionChart(0);
                            if (targetActionChart != null)
                            {
                                _currentFrameTempState.NextActionName = targetActionChart.ActionName;
                                _currentFrameTempState.NetworkSendNextActionName = _currentFrameTempState.NextActionName;
                            }
                            return false;
                        }
                    }
                }

                // 그 외 서버 이벤트는 서버에서 담당.
                return false;
            }

            return false;
        }

        public bool GetNoneRotation()
        {
            // Reports whether a camera-driven turn is pending in RotationBlock.
            return PCLocomotion.RotationBlock;
        }

        public float GetDeltaYawRotation()
        {
            return 0.0f;
        }

        /***********************************************
         *           Update Movement (Locomotion)
        ***********************************************/

        public void updateActionScript_Movement()
        {
            // Order matters: rotation sets the target yaw first, and the chart curve then sets
            // speed. AddRotation must run before AddMovement, because AddMovement adds AddRotation
            // into MoveRotation. FinalMovement then turns the result into InputForce.
            updateAction_Scripts_Rotation();
            updateActionScript_FindMovement();
            updateActionScript_AddRotation();
            updateActionScript_AddMovement();
            updateActionScript_QuarterViewMode();
            updateActionScript_FinalMovement();
        }

        private void updateAction_Scripts_Rotation()
        {
            // Under control authority, nothing here runs unless mouse input is in use.
            if (HasControlAuthority == true && false == UsingMouseProcessInput)
                return;

            JUnityInput playerInput = PlayerInput;
            JClientCamera cam = ClientCamera;

            // Mouse x movement is converted with DegreesToRadians for the camera rotation paths
            // below.
            float camRotationXAxisDelta = playerInput.MouseMovement.x * JUtil.DegreesToRadians;
            eActionChartRotationType eRotationType = ActiveActionChart.Movement.RotationType;

            switch (eRotationType)
            {
                case eActionChartRotationType.QuarterView:
                    {
                        // QuarterView faces the chart's MoveAngle only when the chart has both a
                        // speed and an angle.
                        if (ActiveActionChart.Movement.MoveSpeed != null && ActiveActionChart.Movement.MoveAngle != null)
                        {
                            AvatarLocomotion.SetTargetLocalRotation(ActiveActionChart.Movement.MoveAngle.Value, true);
                        }
                    }
                    break;

                case eActionChartRotationType.CameraRotation:
                    {
                        if (IsMouseProcessInput && playerInput.GetMouseButton(2) == false)
                        {
                            // A negative m_fRotateDeltaTime means the camera may accumulate. The
                            // mouse delta, scaled by CameraRotationSpeed when that is non-zero, is
                            // subtracted from the camera's accumulated rotation, and RotationBlock
                            // is set.
                            if (cam.m_MouseKeyboardData.m_fRotateDeltaTime < 0.0f)
                            {
                                // 필요시 Action Script로 Camera rotation Speed 조절가능
                                float speed = camRotationXAxisDelta;
                            
                                if (ActiveActionChart.Movement.CameraRotationSpeed != 0.0f)
                                {
                                    speed = camRotationXAxisDelta * ActiveActionChart.Movement.CameraRotationSpeed;
                                }

                                cam.m_MouseKeyboardData.m_fAddRotationXAxis -= speed;
                                cam.m_MouseKeyboardData.m_fRotateDeltaTime = -1.0f;
                                PCLocomotion.RotationBlock = true;
                            }
                        }

                    }
                    break;

                case eActionChartRotationType.CharacterRotation:
                case eActionChartRotationType.FirstRotation:
                case eActionChartRotationType.FirstSetCamera:
                    {
                        // 자동 이동중에는 카메라를 돌려도 소용없다
                        if (PCLocomotion.AutoMovePath)
                        {
                            // Rotation Block이 켜지는 경우도 있어서... autoMovePath 캐릭터 안돈다.
                            return;
                        }

                        // [CameraRotationBlock]
                        #region > 캐릭터 카메라가 의도치 않게 돌고 있을 경우 딜레이를 추가해주는 처리 <
                        updateRotationBlock();
                        #endregion

                        /********************************************
                         *              Update Camera FirstRotation
                        ********************************************/
                        // 발동 조건은 CharacterRotation, FirstRotation, FirstSetCamera 이 3조건 따름.

                        // FirstSetCamera - 1회성
                        // TargetLocal을 카메라(로컬) 각도값으로 설정

                        // FirstRotation - 1프레임당 1회
                        // [move]에서 사용, 캐릭터가 진행하는 방향을 해당 방향으로 틀어주는 역활

                        // CharacterRotation - 여러 번 가능
                        // 카메라를 로컬각도로 움직여서, 그 방향대로 액션을 진행하는 역할
                        // 액션 진행중이라도 실시간으로 조작 반영됨

                        if (IsMouseProcessInput && AvatarStatus.DamageState != eAvatarDamageState.ICED &&
                                AvatarStatus.DamageState != eAvatarDamageState.DEAD &&
                                AvatarStatus.DamageState != eAvatarDamageState.STUN && 
                                playerInput.GetMouseButton(2) == false)
                        {
                            // Frames with almost no delta time are skipped.
                            if (false == (_deltaTime < 0.0000001f))
                            {
                                // [camera_rotate] FirstRotation || (CharacterRotation && FirstSetCamera)
                                #region > 구 FIRST ROTATION <
                                if (AvatarAnimator.FrameEventInfo.IsStartActionChartFrame ||
                                    eRotationType != eActionChartRotationType.FirstRotation)
                                {
                                    // 최초 회전 처리
                                    if ((AvatarAnimator.FrameEventInfo.IsStartActionChartFrame &&
                                         eRotationType == eActionChartRotationType.FirstSetCamera) ||
                                        eRotationType == eActionChartRotationType.FirstRotation)
                                    {
                                        // FirstSetCamera on the first frame, and FirstRotation,
                                        // snap the target yaw to the camera yaw. Without a move
                                        // direction, any fixed left-right offset is cleared first.
                                        float localCamRotationY = cam.RotationY;

                                        if (eActionChartMoveDirectionType.None == ActiveActionChart.Movement.MoveDirection)
                                        {
                                            ActionLocomotionState.FixedAddRotation = 0.0f;
                                            AvatarLocomotion.SetAdditionalTargetLocalRotation(0);
                                        }

                                        AvatarLocomotion.SetTargetLocalRotation(localCamRotationY);
                                    }
                                    // CharacterRotation
                                    else
                                    {
                                        // CharacterRotation adds the mouse delta in degrees to the
                                        // target yaw; when CameraRotationSpeed is set, it adds
                                        // minus the delta times that speed instead.
                                        float fValue = camRotationXAxisDelta * JUtil.RadiansToDegree;

                                        // 4방향 이동이 불가능한 경우 카메라 회전에 대한 보정 수치 필요
                                        if (eRotationType != eActionChartRotationType.FirstRotation &&
                                            ActiveActionChart.Movement.CameraRotationSpeed != 0.0f)
                                        {
                                            fValue = -(camRotationXAxisDelta * ActiveActionChart.Movement.CameraRotationSpeed);
                                        }

                                        fValue += AvatarLocomotion.TargetLocalRotationY;
                                        AvatarLocomotion.SetTargetLocalRotation(fValue);
                                    }

                                    // Clearing the flag keeps the one-shot types from firing again
                                    // in this chart.
                                    AvatarAnimator.FrameEventInfo.IsStartActionChartFrame = false;
                                }
                                #endregion
                            }
                        }
                    }
                    break;
                case eActionChartRotationType.SlowCharacterRotation:
                    if (IsMouseProcessInput == true)
                    {
                        // SlowCharacterRotation moves the yaw by a fixed 3 per frame toward the
                        // accumulated rotation. Starting from 7.5 with no further mouse input, the
                        // accumulation goes to 4.5, then 1.5, then is clamped to 0, turning the
                        // avatar 9 in total.
                        float fValue = camRotationXAxisDelta;
                        cam.m_MouseKeyboardData.m_fAddRotationXAxis -= fValue;

                        const float fClampBase = 3;

                        if (cam.m_MouseKeyboardData.m_fAddRotationXAxis > 0.001f)
                        {
                            AvatarLocomotion.SetTargetLocalRotation(AvatarLocomotion.TargetLocalRotationY + fClampBase);
                            cam.m_MouseKeyboardData.m_fAddRotationXAxis -= fClampBase;

                            if (cam.m_MouseKeyboardData.m_fAddRotationXAxis < 0.0f)
                                cam.m_MouseKeyboardData.m_fAddRotationXAxis = 0.0f;
                        }
                        else if (cam.m_MouseKeyboardData.m_fAddRotationXAxis < -0.001f)
                        {
                            AvatarLocomotion.SetTargetLocalRotation(AvatarLocomotion.TargetLocalRotationY - fClampBase);
                            cam.m_MouseKeyboardData.m_fAddRotationXAxis += fClampBase;

                            if (cam.m_MouseKeyboardData.m_fAddRotationXAxis > 0.0f)
                                cam.m_MouseKeyboardData.m_fAddRotationXAxis = 0.0f;
                        }

                        PCLocomotion.RotationBlock = true;
                    }
                    break;
            }

            // AimRotationMove also turns the controlling avatar along the shot direction while
            // aiming.
            if (ActiveActionChart.Movement.MovementType == eActionChartMovementType.AimRotationMove)
            {
                updateRotationBlock();

                if (HasControlAuthority && cam.GetShotAim())
                {
                    Vector3 shotDirection = cam.ShotTarget - cam.ShotSource;

                    AvatarLocomotion.SetTargetLocalRotation(shotDirection, true);
                }
            }
        }

        void updateRotationBlock()
        {
            // When a block is pending, folds the camera's accumulated rotation into the target yaw
            // and clears the camera's rotation state. The block flag is cleared either way.
            JClientCamera cam = ClientCamera;

            if (PCLocomotion.RotationBlock && cam)
            {
                float fValue = cam.m_MouseKeyboardData.m_fAddRotationXAxis;
                fValue += AvatarLocomotion.TargetLocalRotationY;
                AvatarLocomotion.SetTargetLocalRotation(fValue);

                cam.m_MouseKeyboardData.m_fRotateDeltaTime = -1.0f;
                cam.m_MouseKeyboardData.m_qtFirstRotate = Quaternion.identity;
                cam.m_MouseKeyboardData.m_fAddRotationXAxis = 0.0f;
            }

            PCLocomotion.RotationBlock = false;
        }

        void updateActionScript_ResetMovement()
        {
            // Each frame starts with AddRotation set to the chart's MoveAngle (or 0) and
            // MoveRotation set to the current target yaw. Fly and up types use 0, so their yaw is
            // taken relative to the camera or avatar forward in updateActionScript_FinalMovement.
            eActionChartMovementType eMovementType = ActiveActionChart.Movement.MovementType;
            float? MoveAngle = ActiveActionChart.Movement.MoveAngle;
            float localRotationY = AvatarLocomotion.TargetLocalRotationY;

            if (eMovementType == eActionChartMovementType.FlyRotation || eMovementType == eActionChartMovementType.UpRotation ||
                eMovementType == eActionChartMovementType.FlyUpRotation)
            {
                localRotationY = 0;
            }

            _currentFrameTempState.AddRotation = MoveAngle ?? 0;
            _currentFrameTempState.MoveRotation = localRotationY;
        }

        /// <summary>
        /// ActionChart Movement(속도)
        /// </summary>
        private void updateActionScript_FindMovement()
        {
            // Reads the movement and speed for the current animation frame from the chart's
            // movement data.
            ActiveActionChart.Movement.FindCurrentMovement(AvatarAnimator.CurrentFrame,
                ref ActionLocomotionState.Movement, ref ActionLocomotionState.MoveSpeed);
        }

        /// <summary>
        /// Locomotion - Rotation
        /// (회전력) 현재 입력 + Action Data의 회전의 합쳐진 - 추가치
        /// </summary>
        public void updateActionScript_AddRotation()
        {
            eActionChartMoveDirectionType eMoveDirType = ActiveActionChart.Movement.MoveDirection;
            long inputData = _currentFrameTempState.NowInputState;
            float addRotation = _currentFrameTempState.AddRotation;

            // None clears the offset. TOWARD and BACK set a ±45 offset from left or right and push
            // it to locomotion only when the direction input changed. The NOROTATE types add the
            // offset to AddRotation instead. The FIXED types add the offset that
            // InputProcess_CheckDirection stored at the last chart change.
            if (eActionChartMoveDirectionType.None == eMoveDirType)
            {
                ActionLocomotionState.FixedAddRotation = 0;
            }
            else if (eMoveDirType == eActionChartMoveDirectionType.LEFTRIGHT_TOWARD)
            {
                if (JBitMask.IsMaskSet(inputData, (long)eInputState.IS_LEFT))
                {
                    ActionLocomotionState.FixedAddRotation = -45.0f;
                }
                else if (JBitMask.IsMaskSet(inputData, (long)eInputState.IS_RIGHT))
                {
                    ActionLocomotionState.FixedAddRotation = 45.0f;
                }
                else
                {
                    ActionLocomotionState.FixedAddRotation = 0;
                }

                if (_currentFrameTempState.IsChangeDirection)
                {
                    AvatarLocomotion.SetAdditionalTargetLocalRotation(ActionLocomotionState.FixedAddRotation);
                }
            }
            else if (eMoveDirType == eActionChartMoveDirectionType.LEFTRIGHT_BACK)
            {
                if (JBitMask.IsMaskSet(inputData, (long)eInputState.IS_LEFT))
                {
                    ActionLocomotionState.FixedAddRotation = 45.0f;
                }
                else if (JBitMask.IsMaskSet(inputData, (long)eInputState.IS_RIGHT))
                {
                    ActionLocomotionState.FixedAddRotation = -45.0f;
                }
                else
                {
                    ActionLocomotionState.FixedAddRotation = 0;
                }

                if (_currentFrameTempState.IsChangeDirection)
                {
                    AvatarLocomotion.SetAdditionalTargetLocalRotation(ActionLocomotionState.FixedAddRotation);
                }
            }
            else if (eMoveDirType == eActionChartMoveDirectionType.LEFTRIGHT_TOWARD_NOROTATE)
            {
                if (JBitMask.IsMaskSet(inputData, (long)eInputState.IS_LEFT))
                {
                    ActionLocomotionState.FixedAddRotation = 45.0f;
                    addRotation += ActionLocomotionState.FixedAddRotation;
                }
                else if (JBitMask.IsMaskSet(inputData, (long)eInputState.IS_RIGHT))
                {
                    ActionLocomotionState.FixedAddRotation = -45.0f;
                    addRotation += ActionLocomotionState.FixedAddRotation;
                }
                else
                {
                    ActionLocomotionState.FixedAddRotation = 0;
                }
            }
            else if (eMoveDirType == eActionChartMoveDirectionType.LEFTRIGHT_BACK_NOROTATE)
            {
                if (JBitMask.IsMaskSet(inputData, (long)eInputState.IS_LEFT))
                {
                    ActionLocomotionState.FixedAddRotation = -45.0f;
                    addRotation += ActionLocomotionState.FixedAddRotation;
                }
                else if (JBitMask.IsMaskSet(inputData, (long)eInputState.IS_RIGHT))
                {
                    ActionLocomotionState.FixedAddRotation = 45.0f;
                    addRotation += ActionLocomotionState.FixedAddRotation;
                }
                else
                {
                    ActionLocomotionState.FixedAddRotation = 0;
                }
            }
            else if (eMoveDirType == eActionChartMoveDirectionType.LEFTRIGHT_TOWARDFIXED)
            {
                addRotation += ActionLocomotionState.FixedAddRotation;
            }
            else if (eMoveDirType == eActionChartMoveDirectionType.LEFTRIGHT_BACKFIXED)
            {
                addRotation += ActionLocomotionState.FixedAddRotation;
            }
            else if (eMoveDirType == eActionChartMoveDirectionType.LEFTRIGHT_ALLFIXED)
            {
                addRotation += ActionLocomotionState.FixedAddRotation;
            }

            _currentFrameTempState.AddRotation = addRotation;
        }

        // 무브 에드 기능은 스왑무기에서 사용함.
        private void updateActionScript_AddMovement()
        {
            eActionChartMovementType eMovementType = ActiveActionChart.Movement.MovementType;
            long nowInput = _currentFrameTempState.NowInputState;
            float moveRotation = _currentFrameTempState.MoveRotation;

            // Applies only to charts without a movement type and with add movement on. For Front
            // with a small fixed offset, W with A adds 45, W with D subtracts 45, S with A adds
            // 135 and S with D subtracts 135; speed is applied only with W. Left adds 90, Right
            // subtracts 90 and Back subtracts 180, each setting speed only while A, D or S is
            // held.
            if (eActionChartMovementType.None == eMovementType && ActionLocomotionState.UsingAddMovement)
            {
                if (ActionLocomotionState.AddMovementDirection == eActionScriptMoveDirection.Front)
                {
                    if (Mathf.Abs(ActionLocomotionState.FixedAddRotation) < 17.1887f)
                    {
                        if (JBitMask.IsMaskSet(nowInput, (long)eInputState.IS_UP))
                        {
                            if (JBitMask.IsMaskSet(nowInput, (long)eInputState.IS_LEFT))
                            {
                                moveRotation += 45.0f;
                            }
                            else if (JBitMask.IsMaskSet(nowInput, (long)eInputState.IS_RIGHT))
                            {
                                moveRotation -= 45.0f;
                            }
                        }
                        else if (JBitMask.IsMaskSet(nowInput, (long)eInputState.IS_DOWN))
                        {
                            if (JBitMask.IsMaskSet(nowInput, (long)eInputState.IS_LEFT))
                            {
                                moveRotation += 135.0f;
                            }
                            else if (JBitMask.IsMaskSet(nowInput, (long)eInputState.IS_RIGHT))
                            {
                                moveRotation -= 135.0f;
                            }
                        }
                    }

                    if (JBitMask.IsMaskSet(nowInput, (long)eInputState.IS_UP))
                    {
                        ActionLocomotionState.Movement = ActionLocomotionState.AddMovementSpeed;
                    }
                }
                else if (ActionLocomotionState.AddMovementDirection == eActionScriptMoveDirection.Left)
                {
                    if (JBitMask.IsMaskSet(nowInput, (long)eInputState.IS_LEFT))
                    {
                        moveRotation += 90.0f;
                        ActionLocomotionState.Movement = ActionLocomotionState.AddMovementSpeed;
                    }
                }
                else if (ActionLocomotionState.AddMovementDirection == eActionScriptMoveDirection.Right)
                {
                    if (JBitMask.IsMaskSet(nowInput, (long)eInputState.IS_RIGHT))
                    {
                        moveRotation -= 90.0f;
                        ActionLocomotionState.Movement = ActionLocomotionState.AddMovementSpeed;
                    }
                }
                else if (ActionLocomotionState.AddMovementDirection == eActionScriptMoveDirection.Back)
                {
                    if (JBitMask.IsMaskSet(nowInput, (long)eInputState.IS_DOWN))
                    {
                        moveRotation -= 180.0f;
                        ActionLocomotionState.Movement = ActionLocomotionState.AddMovementSpeed;
                    }
                }
            }

            // AddRotation is added last, so chart and direction offsets stack on top of the
            // input-based yaw.
            moveRotation += _currentFrameTempState.AddRotation;

            _currentFrameTempState.MoveRotation = moveRotation;
        }

        private void updateActionScript_QuarterViewMode()
        {
            // The climb updates receive InputDirection by ref and may change it before root-motion
            // QuarterView charts pass it, with the camera transform, to locomotion.
            UpdateShortClimb();
            UpdateClimb(ref _currentFrameTempState.InputDirection);

            if (ActiveActionChart.UsingRootMotion)
            {
                if (ActiveActionChart.Movement.RotationType == eActionChartRotationType.QuarterView)
                {
                    AvatarLocomotion.UpdateQuarterViewMode(ClientCamera.transform, _currentFrameTempState.InputDirection);
                }
            }
        }

        public void updateActionScript_FinalMovement()
        {
            // Pulled, hooked and knocked-down avatars keep their current InputForce.
            switch (AvatarStatus.DamageState)
            {
                case eAvatarDamageState.PULL:
                case eAvatarDamageState.HOOK:
                    return;
                case eAvatarDamageState.KNOCKDOWN:
                    return;
            }

            // Charts without an end code, or a character still loading, also get no new force.
            if (ActiveActionChart.ActionProperty.EndActionCode == 0 || AvatarRenderer.IsCompleteCharacterLoading() == false)
            {
                return;
            }

            JClientCamera cam = ClientCamera;
            Vector3 moveInputForce = AvatarLocomotion.InputForce;
            float moveRotation = _currentFrameTempState.MoveRotation;

            if (ActionLocomotionState.Movement != 0.0f)
            {
                eActionChartMovementType eMovementType = ActiveActionChart.Movement.MovementType;

                // 비영 대각선 발사용
                if (eMovementType == eActionChartMovementType.FlyRotation)
                {
                    // Fly types rotate the camera's forward by MoveRotation around the camera's
                    // up, while UpRotation uses the avatar's own axes. Only the controlling avatar
                    // recomputes ViewToward; others reuse the last one.
                    if (HasControlAuthority)
                    {
                        Quaternion directionRotation = Quaternion.AngleAxis(moveRotation, cam.UpDirection);
                        _currentFrameTempState.ViewToward = directionRotation * cam.ForwardDirection;
                    }

                    moveInputForce = _currentFrameTempState.ViewToward * ActionLocomotionState.Movement;
                }
                // 광차 전용
                else if (eMovementType == eActionChartMovementType.UpRotation)
                {
                    if (HasControlAuthority)
                    {
                        Quaternion directionRotation = Quaternion.AngleAxis(moveRotation, Avatar.UpDirection);
                        _currentFrameTempState.ViewToward = directionRotation * Avatar.ForwardDirection;
                    }

                    moveInputForce = _currentFrameTempState.ViewToward * ActionLocomotionState.Movement;
                }
                // 은설풍 스킬2, 체력 궁수 스킬2
                else if (eMovementType == eActionChartMovementType.FlyUpRotation)
                {
                    if (HasControlAuthority)
                    {
                        Quaternion directionRotation = Quaternion.AngleAxis(moveRotation, cam.UpDirection);
                        _currentFrameTempState.ViewToward = directionRotation * cam.ForwardDirection;
                    }

                    moveInputForce = _currentFrameTempState.ViewToward * ActionLocomotionState.Movement;
                }
                // 체력 궁수 스킬1~4
                else if (eMovementType == eActionChartMovementType.FromCamera)
                {
                    moveInputForce = AvatarLocomotion.ForwardDirection * ActionLocomotionState.Movement;
                }
                else if (moveRotation < 100000.0f)
                {
                    // A yaw below 100000 rotates forward, so a MoveRotation of 90 with a Movement
                    // of 5 gives (5, 0, 0). Larger values push along the damage direction on the
                    // XZ plane.
                    moveInputForce = Quaternion.Euler(0, moveRotation, 0) * Vector3.forward * ActionLocomotionState.Movement;
                }
                else
                {
                    moveInputForce.x = AvatarLocomotion.BodyState.DamageDirection.x * ActionLocomotionState.Movement;
                    moveInputForce.z = AvatarLocomotion.BodyState.DamageDirection.z * ActionLocomotionState.Movement;
                    moveInputForce.y = 0;
                }
            }

            // Fly charts set both the vertical speed and FallVelocity to the chart's FlyFallSpeed.
            if (ActiveActionChart.ActionProperty.FallCancelType == eAvatarFlyState.Fly)
            {
                moveInputForce.y = FallVelocity = ActiveActionChart.Movement.FlyFallSpeed;
            }
            else if (ActiveActionChart.ActionProperty.FallCancelType == eAvatarFlyState.Swim)
            {
                float fWaterSinkBasisPositionY = 0.0f;
                if (Avatar != null && AvatarRenderer.GetWaterSinkBasisPositionY(fWaterSinkBasisPositionY))
                {
                    moveInputForce.y = FallVelocity = (AvatarRenderer.GetSinkWaterSurfaceHeight() - fWaterSinkBasisPositionY) * 3.0f;
                }
                else
                {
                    moveInputForce.y = FallVelocity = 0;
                }
            }

            if (ActiveActionChart.Movement.MovementType == eActionChartMovementType.FromAnimation)
            {
                // FromAnimation adds the animation's root yaw to MoveRotation and adds its root
                // offset rotated by that yaw. The animation's vertical offset wins whenever it is
                // non-zero.
                Vector3 animaionPosition = AvatarAnimator.GetAnimationMovementPosition();
                moveRotation += AvatarAnimator.GetAnimationMovementRotation();
                AvatarLocomotion.SetTargetLocalRotation(moveRotation);
                animaionPosition = animaionPosition.RotateY(moveRotation);

                moveInputForce += animaionPosition;
                moveInputForce.y = animaionPosition.y != 0 ? animaionPosition.y : moveInputForce.y;
            }

            // A positive animation delay cancels vertical force.
            if (AvatarAnimator.CurrentAnimationDelayTime > 0)
            {
                moveInputForce.y = 0;
            }

            // The move speed rate scales the whole force, vertical part included.
            Vector3 finalForce = moveInputForce * GetAddMoveSpeedRate();
            AvatarLocomotion.InputForce = finalForce;
            AvatarLocomotion.SetCurrentFallStartPositionY();
        }

        private  void updateAction_Scripts_Gravity(ref Vector3 vecToward)
        {
        }

        private void updateActionScript_Fallcancel()
        {
            // Charts without an end code, or a character still loading, are left untouched.
            // Gravity is off for fly and up movement types and while climbing.
            if (ActiveActionChart.ActionProperty.EndActionCode == 0 || AvatarRenderer.IsCompleteCharacterLoading() == false)
                return;

            eActionChartMovementType eMovementType = ActiveActionChart.Movement.MovementType;
            bool bGravity = !(eMovementType == eActionChartMovementType.FlyRotation || eMovementType == eActionChartMovementType.UpRotation ||
                            eMovementType == eActionChartMovementType.FlyUpRotation);

            if (Climb.ClimbState != eClimbState.None)
                bGravity = false;

            if (bGravity == false)
            {
                AvatarLocomotion.SettingPhysics.UseGravity = false;
                return;
            }

            AvatarLocomotion.SettingPhysics.UseGravity = true;

            // 안움직일 액션까지만 추락을 하는데 실질적으론 낙하 -> 착지로 바뀌니까 발생한문제여서
            // 어차피 추가된 액션 까지만 수행하고 끝나니까 괜찮게 처리.
            if (AvatarLocomotion.IsGround && FallVelocity <= 600.0f &&
                ActiveActionChart.ActionName.Contains("JUMP_B"))
            {
                // A JUMP_B chart that touches the ground at a fall velocity of 600 or less queues
                // JUMP_C with a blend time of 10.
                AvatarAnimator.AnimationBlendTime = 10;
                _currentFrameTempState.NextActionName = "JUMP_C"; // 땅에 닿으면 기본 포즈로 바꿈.
            }

            // 네트워크 딜레이때문에 위치가 엇나가는 경우가 발생해서
            // 하강속도가 -800 이하일 때만 하강으로 전환
            if (AvatarLocomotion.IsGround == false && FallVelocity <= -800.0f)
            {
                // Being airborne at a fall velocity of -800 or below switches to the chart
                // matching the active chart's fall cancel type.
                eAvatarFlyState nFallCancelType = ActiveActionChart.ActionProperty.FallCancelType;

                // 추락하는 경우
                // 내려가는 거니까 로컬에서 바로 변경. -> Fall Cancel에는 BACK 방향이 없음 따라서 넣지 않았음.
                if (HasControlAuthority && nFallCancelType >= eAvatarFlyState.Fly && nFallCancelType <= eAvatarFlyState.JumpFallRight)
                {
                    // Before falling, the controlling avatar throws every held target when the
                    // fall cancel type lies between Fly and JumpFallRight.
                    AvatarAnimator.AnimationBlendTime = 10;
                    for (int index = 0; index < ActionGrab.TargetAvatarIDs.Count; index++)
                    {
                        ThrowGrabbedAvatar(index, null, true);
                    }
                }

                string actionName = ActiveActionChart.ActionName;
                // Without control authority, run and walk charts keep their action instead of
                // switching to a fall.
                if (!HasControlAuthority)
                {
                    if (actionName == "RUN" || actionName == "WALKLEFT" || actionName == "WALKRIGHT" || actionName == "WALKBACK" ||
                        actionName == "Move_Front" || actionName == "Move_Left" || actionName == "Move_Right" || actionName == "Move_Back")
                    {
                        return;
                    }
                }

                if (nFallCancelType == eAvatarFlyState.JumpFall)
                {
                    _currentFrameTempState.NextActionName = "JUMP_FALL";
                }
                else if (nFallCancelType == eAvatarFlyState.JumpFallFront)
                {
                    _currentFrameTempState.NextActionName = "JUMP_FALL_FRONT";
                }
                else if (nFallCancelType == eAvatarFlyState.JumpFallLeft)
                {
                    _currentFrameTempState.NextActionName = "JUMP_FALL_LEFT";
                }
                else if (nFallCancelType == eAvatarFlyState.JumpFallRight)
                {
                    _currentFrameTempState.NextActionName = "JUMP_FALL_RIGHT";
                }
                else if (nFallCancelType == eAvatarFlyState.JumpFallBack)
                {
                    _currentFrameTempState.NextActionName = "JUMP_FALL_BACK";
                }
            }
        }
        #endregion

        // 액션 체인저 부분에서 우클릭으로 회전 중에 커서를 최초화면으로 돌리면 로컬 캡처할 보정을 계산 해주는 함수.
        public void InputProcess_FixRotation()
        {
            // 없으면 무시. 보정 값이 있으면 각을 적용..
            if (ActiveActionChart.Movement.FixRotation == 0)
            {
                return;
            }

            // Adds the chart's FixRotation to the target yaw. The controlling avatar also adds it
            // to the camera's accumulated rotation, rebuilds the first-rotate quaternion from it
            // in degrees, and sets m_fRotateDeltaTime to 70% of the frame delta; a non-negative
            // value keeps CameraRotation charts from accumulating.
            AvatarLocomotion.SetTargetLocalRotation(AvatarLocomotion.TargetLocalRotationY + ActiveActionChart.Movement.FixRotation);

            if (HasControlAuthority)
            {
                JClientCamera cam = ClientCamera;

                cam.m_MouseKeyboardData.m_fAddRotationXAxis += ActiveActionChart.Movement.FixRotation;
                cam.m_MouseKeyboardData.m_qtFirstRotate = Quaternion.Euler(0, cam.m_MouseKeyboardData.m_fAddRotationXAxis * JUtil.RadiansToDegree, 0);

                cam.m_MouseKeyboardData.m_fRotateDeltaTime = _deltaTime * 0.7f;
            }
        }

        #region Shot Target
        public void UpdateShotSourceAndTarget(Vector2 mouseAxisMoveDelta)
        {
            // Turns the current aim by the mouse x, converted with RadiansToDegree and scaled by
            // delta time and 1.10, and raises it by the mouse y times delta time and 1.25. It then
            // raycasts terrain and objects up to 30 units, and a miss places the target 50 units
            // along _shotRay. The shot source and avatar yaw are rebuilt afterwards.
            JClientCamera cam = ClientCamera;
            if (null == cam)
                return;

            Vector3 destination = cam.ShotTarget;
            Vector3 ShotSource = cam.ShotSource;

            float deltaTime = _deltaTime;

            Vector3 direction = destination - ShotSource;
            direction.Normalize();

            direction = direction.RotateY(mouseAxisMoveDelta.x * JUtil.RadiansToDegree * deltaTime * 1.10f);
            direction.y += mouseAxisMoveDelta.y * deltaTime * 1.25f;

            direction.Normalize();

            ShotRayPoint = ShotSource;
            ShotRayDirection = direction;

            // 중복코드 (국제화에서 수정가능성)
            Vector3 targetPos = new Vector3(0.0f, 0.0f, 0.0f);
            Vector3 iHittedPosition = new Vector3(0.0f, 0.0f, 0.0f);
            float maxDistance = 30.0f;

            bool bHit = FieldPhysics.RaycastObject(new Ray(ShotSource, direction), maxDistance, eCollisionGroupMask.CCGM_RAY_TERRAIN_OBJECT, out targetPos, out iHittedPosition, out maxDistance);
            if (bHit == false)
            {
                targetPos = _shotRay.GetPoint(50.0f);
            }

            ClientCamera.ShotTarget = targetPos;

            UpdateShotSourceAndCharacterRotation();
        }
        #endregion
    }
}

/*
 * Ties an avatar's action script (a map of action charts with branches, frame events and script
 * variables) to its pawn controller, and switches the avatar between those charts at runtime.
 * SetActionScript installs the script's chart map into ActionManager and makes the "WAIT" chart
 * the base. It then validates chart links, tags damage and fall charts with attribute bits, seeds
 * the variable dictionaries and calls Avatar.OnActionScriptInit. Once the renderer reports that
 * loading is complete, updateAction_LoadResource applies the pending chart through
 * ChangeActionChart and builds the catch-bone tables. ChangeActionChart records the previous and
 * active charts, resets per-action lists, and pushes the chart's settings into the animator,
 * locomotion, skill, collision and camera components. Most properties forward to the avatar, so
 * they assume LegacyEntity is a JAvatar.
 */
namespace Zensator.Game
{
    using Zensator.Network;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public partial class JAvatarActionScriptController : JPawnController
    {
        /// <summary>
        /// Backing field for ActionScript, replaced only by SetActionScript; CreateCatchBoneInfo
        /// and ChangeActionChart return false while it is null.
        /// </summary>
        public JActionScript _actionScript;
        /// <summary>
        /// Copied from the script's ActionScriptHashCode only when SetActionScript runs with
        /// bCheckData; otherwise SetActionScript leaves it at 0.
        /// </summary>
        public int _actionScriptHashCode;
        /// <summary>
        /// Null when LegacyEntity is not a JAvatar; most forwarding properties below dereference it
        /// without a check, and only AvatarID, AvatarGuid and PathFinder tolerate a null avatar.
        /// </summary>
        public virtual JAvatar Avatar => LegacyEntity as JAvatar;
        public virtual JAvatarRenderer AvatarRenderer => Avatar.AvatarRenderer;
        public virtual JAvatarAnimator AvatarAnimator => Avatar.AvatarAnimator;
        public virtual JSkillStateManager SkillStateManager => Avatar.SkillStateManager;
        public virtual JAvatarLocomotion AvatarLocomotion => Avatar.AvatarLocomotion;
        public virtual JAvatarItemInventory ItemInventory => Avatar.ItemInventory;
        public virtual JAvatarStatus AvatarStatus => Avatar.AvatarStatus;
        public virtual JAvatarCollisionDetector CollisionDetector => Avatar.CollisionDetector;
        public virtual JAvatarSkillController SkillController => Avatar.SkillController;
        public virtual JGameInstance GameInstance => Avatar.GameInstance;
        public virtual JGameClientRoot GameClientRoot => EngineRoot as JGameClientRoot;
        public virtual bool IsInitialized => Avatar.IsInitialized;
        public virtual bool HasControlAuthority => Avatar.HasControlAuthority;
        public virtual bool IsLive => AvatarStatus.IsLive;
        public virtual JFieldScene CurrentField => Avatar.CurrentField;
        public virtual JFieldTile CurrentFieldTile => Avatar.CurrentFieldTile;
        public virtual JGamePawn NetworkOwner => Avatar.NetworkOwner;
        public virtual long NetworkOwnerGuid => Avatar.NetworkOwnerGuid;
        public virtual JGamePawnRigidbody PawnRigidbody => Avatar.PawnRigidbody;
        /// <summary>
        /// ProjectileManager and FieldPhysics yield null while the avatar has no current field.
        /// </summary>
        public virtual JProjectileManager ProjectileManager => CurrentField?.ProjectileManager;
        public virtual JFieldPhysics FieldPhysics => CurrentField?.FieldPhysics;
        public virtual JAvatarPathFinder PathFinder => Avatar?.PathFinder;
        public virtual JAvatarPlayerInput_NetSnapshot PlayerInput_NetSnapshot => Avatar.PlayerInput_NetSnapshot;
        public virtual JUnityInput PlayerInput => Avatar.PlayerInput;
        public virtual JClientCamera ClientCamera => Avatar.ClientCamera;
        /// <summary>
        /// AvatarID and AvatarGuid use -1 as the value when there is no avatar.
        /// </summary>
        public long AvatarID => Avatar != null ? Avatar.AvatarID : -1L;
        public long AvatarGuid => Avatar != null ? Avatar.Guid : -1L;
        public bool IsPlayerObjectType => Avatar.IsPlayerControllerType;
        public bool IsAIObjectType => Avatar.IsAIControllerType;
        public bool IsMyAvatar => Avatar.IsMyAvatar;
        public virtual int AvatarKey => Avatar.AvatarKey;
        public eAvatarControllerType ControllerType => Avatar.ControllerType;
        /// <summary>
        /// Reads the controller reference kept in ActionTarget; CreateCharacterInfo clears the
        /// target ID but does not touch this reference.
        /// </summary>
        public JAvatarActionScriptController TargetAvatarController => ActionTarget._targetAvatarController;
        public virtual eWeaponType SelectedWeapon => Avatar.SelectedWeapon;

        /// <summary>
        /// CreateCharacterInfo overwrites NetData.TeamID from Avatar.TeamId, so a team set before
        /// that call does not survive it.
        /// </summary>
        public void SetTeam(int teamID)
        {
            NetData.TeamID = teamID;
        }

        /// <summary>
        /// The int team ID is widened to long on return.
        /// </summary>
        public long GetTeam()
        {
            return NetData.TeamID;
        }

        public bool IsDead => AvatarStatus.IsDead;

        public eAvatarBodyState ActionSituation
        {
            get => AvatarStatus.ActionSituation;
            set => AvatarStatus.ActionSituation = value;
        }

        public eAvatarActionState ActionStatus
        {
            get => AvatarStatus.ActionStatus;
            set => AvatarStatus.ActionStatus = value;
        }

        public bool IsPCCharacter => DataInfo.IsPCCharacter;
        public bool IsNPCCharacter => NetData.DataInfo.IsNPCCharacter;
        public bool IsVillageNPCCharacter => NetData.DataInfo.IsVillageNPCCharacter;
        public bool IsShrineCharacter => NetData.DataInfo.IsShrineCharacter;
        public bool IsGMKCharacter => NetData.DataInfo.IsGMKCharacter;
        public bool IsMonsterCharacter => NetData.DataInfo.IsMonsterCharacter;
        public bool IsMonsterBossCharacter => NetData.DataInfo.IsMonsterBossCharacter;
        public bool IsChestCharacter => NetData.DataInfo.IsChestCharacter;
        public bool IsGMKNormalCharacter => NetData.DataInfo.IsGMKNormalCharacter;
        public bool IsGMKTrapCharacter => NetData.DataInfo.IsGMKTrapCharacter;
        public bool IsArtisanTool => NetData.DataInfo.IsArtisanTool;
        public bool IsMailBox => NetData.DataInfo.IsMailBox;
        public bool IsEventCharacter => NetData.DataInfo.IsEventCharacter;
        /// <summary>
        /// Reads through ActionScript, so it needs a script to have been set by SetActionScript.
        /// </summary>
        public bool IsBigMonster => ActionScript.AvatarProperty.IsBigMonster;

        /// <summary>
        /// Base initialisation runs first, then CreateCharacterInfo fills the net data from the
        /// avatar.
        /// </summary>
        public override void OnNetDataInit()
        {
            base.OnNetDataInit();
            CreateCharacterInfo();
        }

        /// <summary>
        /// Sets up the modifier-key table, copies the display name onto the avatar and recomputes
        /// render distances from the current script and field.
        /// </summary>
        public virtual void OnActionScriptInit()
        {
            // The eight left and right modifier keys, kept in _checkCompositeKey; the field stays
            // null until this method runs.
            _checkCompositeKey = new KeyCode[]
            {
                KeyCode.LeftAlt, KeyCode.LeftShift, KeyCode.LeftControl, KeyCode.LeftCommand,
                KeyCode.RightAlt, KeyCode.RightShift, KeyCode.RightControl, KeyCode.RightCommand
            };
            Avatar.AvatarName = NetData.DataInfo.DisplayName;
            ComputeObjectDistance();
            // Without a network session the start action is marked OK at once; with a network
            // session the flag is left as it is here.
            if (!JMessageManager.IsNetwork())
            {
                AvatarStatus.SetStartActionOk(true);
            }
            JLogger.Write("ActionScriptController OnActionScriptInit , AvatarType : " + AvatarKey.ToString(), Array.Empty<object>());
        }

        /// <summary>
        /// Resets per-spawn state. It records the current position and yaw as the origin and as the
        /// locomotion target yaw, so the avatar does not turn on spawn. It then copies key, team
        /// and data records into NetData, resets custom scale to 1, recomputes character state,
        /// sets action status 2 and empties the grab target list.
        /// </summary>
        public virtual void CreateCharacterInfo()
        {
            ActionTarget._targetAvatarID = 0L;
            ProcessControlID = 0L;
            Avatar.OriginPosition = Position;
            Avatar.OriginRotation = LocalRotationY;
            AvatarLocomotion.TargetLocalRotationY = LocalRotationY;
            NetData.AvatarKey = Avatar.DataInfo.Key;
            NetData.TeamID = Avatar.TeamId;
            NetData.DataInfo_Avatar = Avatar.DataInfo;
            NetData.DataInfo_AvatarClass = JGameDataInfoManager.FindAvatarClass(NetData.DataInfo.AvatarClassKey);
            Avatar.m_fCustomScale = 1f;
            NetData.ComputeCharacterState(true);
            SetActionStatus(2);
            ActionGrab.TargetAvatarIDs.Resize(0, 0L);
        }

        /// <summary>
        /// Runs until the renderer reports that character loading is complete and a script exists;
        /// until then it returns without changing anything.
        /// </summary>
        protected void updateAction_LoadResource()
        {
            if (!AvatarRenderer.IsSendCompleteCharacterLoading())
            {
                return;
            }
            if (ActionScript == null)
            {
                return;
            }
            // Falls back to ActionManager.BaseActionChart, the "WAIT" chart chosen in
            // SetActionScript.
            if (ActionManager.ActiveActionChart == null)
            {
                ActionManager.ActiveActionChart = ActionManager.BaseActionChart;
            }
            JActionChart loadChart = ActionManager.ActiveActionChart;
            // ChangeActionChart returns false when asked for the chart that is already active, so
            // the active chart is cleared first to force a full apply of its settings.
            ActionManager.ActiveActionChart = null;
            if (!ChangeActionChart(loadChart, true, 0))
            {
                // If the change is refused (for example when the dead state's exit flag is set),
                // the chart is put back so the next call retries it.
                ActionManager.ActiveActionChart = loadChart;
            }
            // Runs after the chart change; it returns false and builds nothing if bones are not
            // loaded yet.
            CreateCatchBoneInfo();
            JLogger.WriteFormat("[{0}]ResourceLoad and SetControlAction[{1}]\n", new object[]
            {
                Avatar._avatarName, ActionManager.ActiveActionChart.ActionName
            });
        }

        /// <summary>
        /// Sets render, load and release distances. A client starts from the global render
        /// distance, and the map's distance replaces it for scripts marked NotUnloadCharacterSecene
        /// or for GMK avatars. The script's extra distance is then added. Example: render 40 plus
        /// 10 extra gives 50, load 75 (x1.5) and release 100 (x2).
        /// </summary>
        public void ComputeObjectDistance()
        {
            if (JEngineBase.IsNetClient)
            {
                AvatarRenderer.Setting.m_fRenderDistance = GameClientRoot.ObjectRenderDistance;
            }
            // Without a script only the client base distance is written; load and release
            // distances keep their previous values.
            if (ActionScript == null)
            {
                return;
            }
            if (CurrentField?.DataInfoMap != null && (ActionScript.AvatarProperty.NotUnloadCharacterSecene || Avatar.IsGMKCharacter))
            {
                AvatarRenderer.Setting.m_fRenderDistance = CurrentField.DataInfoMap.ObjectRenderDistance;
            }
            AvatarRenderer.Setting.m_fRenderDistance += ActionScript.RenderOption.AddRenderDistance;
            AvatarRenderer.Setting.m_fLoadDistance = AvatarRenderer.Setting.m_fRenderDistance * 1.5f;
            AvatarRenderer.Setting.m_fReleaseDistance = AvatarRenderer.Setting.m_fRenderDistance * 2f;
        }

        /// <summary>
        /// These three getters return whatever ComputeObjectDistance last stored.
        /// </summary>
        public float GetObjectRenderDistance()
        {
            return AvatarRenderer.Setting.m_fRenderDistance;
        }

        public float GetObjectLoadDistance()
        {
            return AvatarRenderer.Setting.m_fLoadDistance;
        }

        public float GetObjectReleaseDistance()
        {
            return AvatarRenderer.Setting.m_fReleaseDistance;
        }

        /// <summary>
        /// Fills the animator's catch and hold-me bone lists from the names in the script. It
        /// returns false until a script exists and the skeleton is loaded. Lists are rebuilt only
        /// when their length differs from the script's name count, so lists of equal length keep
        /// their old entries. Each matrix starts as identity.
        /// </summary>
        public bool CreateCatchBoneInfo()
        {
            if (_actionScript == null)
            {
                return false;
            }
            if (AvatarRenderer == null || !AvatarAnimator.IsLoadBone())
            {
                return false;
            }
            List<int> catchBoneIndexList = AvatarAnimator.GetCatchBoneIndexList();
            List<Matrix4x4> catchPositionBoneList = AvatarAnimator.GetCatchPositionBoneList();
            int count = ActionScript.Catch.CatchBoneNames.Count;
            // Example: the script names 2 catch bones and the animator list is empty. The grab
            // target IDs, bone indices and matrices are all resized to 2, the IDs are zeroed, and
            // each index is looked up by bone name.
            if (catchBoneIndexList.Count != count)
            {
                ActionGrab.TargetAvatarIDs.Resize(count, 0L);
                catchBoneIndexList.Resize(count, 0);
                catchPositionBoneList.Resize(count, default(Matrix4x4));
                for (int i = 0; i < count; i++)
                {
                    ActionGrab.TargetAvatarIDs[i] = 0L;
                    catchBoneIndexList[i] = AvatarAnimator.GetBoneIndex(ActionScript.Catch.CatchBoneNames[i]);
                    catchPositionBoneList[i] = Matrix4x4.identity;
                }
            }
            // Hold-me bones follow the same rebuild-on-length-mismatch rule but have no grab
            // target list.
            List<int> holdMeBoneIndexList = AvatarAnimator.GetHoldMeBoneIndexList();
            List<Matrix4x4> holdMePositionBoneList = AvatarAnimator.GetHoldMePositionBoneList();
            count = ActionScript.Catch.HoldMeBoneNames.Count;
            if (holdMeBoneIndexList.Count != count)
            {
                holdMeBoneIndexList.Resize(count, 0);
                holdMePositionBoneList.Resize(count, default(Matrix4x4));
                for (int j = 0; j < count; j++)
                {
                    holdMeBoneIndexList[j] = AvatarAnimator.GetBoneIndex(ActionScript.Catch.HoldMeBoneNames[j]);
                    holdMePositionBoneList[j] = Matrix4x4.identity;
                }
                // The first hold-me bone falls back to "Bip01 CatchMe" when its name is not found
                // in the skeleton. This is skipped when the script lists no hold-me bones.
                if (count > 0 && holdMeBoneIndexList[0] == -1)
                {
                    holdMeBoneIndexList[0] = AvatarAnimator.GetBoneIndex("Bip01 CatchMe");
                }
            }
            return true;
        }

        /// <summary>
        /// Without a current field it returns before storing the delta, so _deltaTime keeps its
        /// last value; UpdateAction runs only once the avatar is initialised.
        /// </summary>
        public void UpdateNetSync(float deltaTime)
        {
            if (null == CurrentField)
            {
                return;
            }
            _deltaTime = deltaTime;
            if (IsInitialized)
            {
                UpdateAction(deltaTime);
            }
        }

        /// <summary>
        /// Empty per-frame hook; UpdateNetSync calls it with the frame delta.
        /// </summary>
        public virtual void UpdateAction(float deltaTime)
        {
        }

        /// <summary>
        /// Chart map keyed by the hash code of the action name; SetActionScript assigns it from the
        /// script's ActionChartMap.
        /// </summary>
        public Dictionary<int, JActionChart> ActionCharts
        {
            get => ActionManager.ActionCharts;
            set => ActionManager.ActionCharts = value;
        }

        public JActionScript ActionScript => _actionScript;

        public JActionChart ActiveActionChart => ActionManager.ActiveActionChart;
        public JActionChart PrevActionChart => ActionManager.PrevActionChart;
        public JActionChart NextActionChart => ActionManager.NextActionChart;

        /// <summary>
        /// Prefers a chart named "Start_Action" when the script has one, otherwise the "WAIT" base;
        /// updateAction_LoadResource reads ActionManager.BaseActionChart directly, not this
        /// property.
        /// </summary>
        public JActionChart BaseActionChart
        {
            get
            {
                JActionChart jactionChart = FindActionChart("Start_Action");
                if (jactionChart != null)
                {
                    return jactionChart;
                }
                return ActionManager.BaseActionChart;
            }
        }

        /// <summary>
        /// Variables are keyed by JGameUtil.ComputeHashCode of the name, the same hashing used for
        /// chart codes, and lookups pass 0 as the default for an unknown name.
        /// </summary>
        public float GetPlayerVariable(string name)
        {
            return ScriptVariable._playerScriptVariables.GetValue(JGameUtil.ComputeHashCode(name), 0f);
        }

        public float GetAIScriptVariable(string name)
        {
            return ScriptVariable._aiScriptVariables.GetValue(JGameUtil.ComputeHashCode(name), 0f);
        }

        public float GetAIScriptParam(string name)
        {
            return ScriptVariable._aiScriptParams.GetValue(JGameUtil.ComputeHashCode(name), 0f);
        }

        /// <summary>
        /// Writes under the hashed name; the AI dictionaries are only reseeded by SetActionScript
        /// for AI-controlled avatars.
        /// </summary>
        public void SetPlayerVariable(string name, float value)
        {
            ScriptVariable._playerScriptVariables.SetValue(JGameUtil.ComputeHashCode(name), value);
        }

        public void SetAIScriptVariable(string name, float value)
        {
            ScriptVariable._aiScriptVariables.SetValue(JGameUtil.ComputeHashCode(name), value);
        }

        public void SetAIScriptParam(string name, float value)
        {
            ScriptVariable._aiScriptParams.SetValue(JGameUtil.ComputeHashCode(name), value);
        }

        public void SetMouseProcessInput(bool bProcess)
        {
            ActionLocomotionState.UsingMouseProcessInput = bProcess;
        }

        /// <summary>
        /// The server always treats mouse input as processed; clients follow the flag set by
        /// SetMouseProcessInput.
        /// </summary>
        public bool UsingMouseProcessInput => JEngineBase.IsNetServer || ActionLocomotionState.UsingMouseProcessInput;

        /// <summary>
        /// Installs a script and its charts. It returns false when given the script already set,
        /// with no reinitialisation. It also returns false when validation or the AI chart reset
        /// fails, and by then _actionScript and the chart map are already replaced. Passing null
        /// clears the script and hash and returns true, leaving ActionManager's charts untouched.
        /// </summary>
        public bool SetActionScript(JActionScript pActionData, bool bCheckData = true)
        {
            if (_actionScript == pActionData)
            {
                return false;
            }
            _actionScriptHashCode = 0;
            _actionScript = pActionData;
            if (_actionScript != null)
            {
                if (bCheckData)
                {
                    _actionScriptHashCode = pActionData.ActionScriptHashCode;
                }
                ActionManager.ActionCharts = _actionScript.ActionChartMap;
                // The base chart is the one named "WAIT", looked up by hash code.
                ActionManager.BaseActionChart = FindActionChart(JGameUtil.ComputeHashCode("WAIT"));
                // With bCheckData false, checkLoadActionChart is skipped entirely, so end-action
                // codes, damage attribute bits and the guard-crash chart are not set up.
                if (bCheckData && !checkLoadActionChart())
                {
                    return false;
                }
                // The base chart is made active directly, without ChangeActionChart, so no
                // component settings are applied here; updateAction_LoadResource applies them
                // after loading.
                ActionManager.ActiveActionChart = ActionManager.BaseActionChart;
                if (!ResetAIActionChartList(bCheckData))
                {
                    return false;
                }
                // ToDictionary throws if two variables share a hash code, so duplicate names in a
                // script fail here.
                ScriptVariable._playerScriptVariables = _actionScript.PlayerScriptVariables.ToDictionary(ac => ac.HashCode, ac => ac.Value);
                // Non-AI avatars keep whatever AI dictionaries they already had.
                if (IsAIObjectType)
                {
                    ScriptVariable._aiScriptVariables = _actionScript.AIScriptVariables.ToDictionary(ac => ac.HashCode, ac => ac.Value);
                    ScriptVariable._aiScriptParams = _actionScript.AIScriptBaseVariables.ToDictionary(ac => ac.HashCode, ac => ac.Value);
                }
                Avatar.OnActionScriptInit();
            }
            return true;
        }

        /// <summary>
        /// Resolves each chart's end action to a hash code, 0 when the name is empty or "None", and
        /// warns about end actions and branch targets that do not exist. It then requires a "WAIT"
        /// chart, sets the damage and fall attribute bits and checks that expected companion charts
        /// exist. Only a missing "WAIT" chart makes it return false; every other gap only logs a
        /// warning.
        /// </summary>
        private bool checkLoadActionChart()
        {
            foreach (JActionChart actionChart in ActionManager.ActionCharts.Values)
            {
                string endActionName = actionChart.ActionProperty.EndActionName;
                actionChart.ActionProperty.EndActionCode = 0;
                if (endActionName.Length > 0 && endActionName != "None")
                {
                    actionChart.ActionProperty.EndActionCode = JGameUtil.ComputeHashCode(endActionName);
                    // Outside release builds, a missing end action without an end skill type is
                    // reported, and continue skips that chart's branch checks.
                    if (!JEngineBase.GameRelease && FindActionChart(actionChart.ActionProperty.EndActionCode) == null && actionChart.ActionProperty.EndActionSkillType == 0)
                    {
                        JLogger.WriteWarning("[{0}]액션 종료시 종료액션명[{1}]을 찾을수 없습니다.({2})", new object[]
                        {
                            actionChart.ActionName, actionChart.ActionProperty.EndActionName, _actionScript.Resource.Filename
                        });
                        continue;
                    }
                }
                for (int i = 0; i < actionChart.ActionBranches.Count; i++)
                {
                    JActionBranch jactionBranch = actionChart.ActionBranches[i];
                    if (!string.IsNullOrEmpty(jactionBranch.TargetAction.ActionName))
                    {
                        // Branches that choose their target by skill level are skipped, since
                        // their real targets are the "_Lv" variants resolved in
                        // SetDamageActionChart.
                        if (jactionBranch.StateCondition.SkillTypeKey == 0 || !jactionBranch.StateCondition.UseSkillLevelName)
                        {
                            if (FindActionChart(jactionBranch.TargetAction.ActionName) == null)
                            {
                                JLogger.WriteWarning("[{0}]액션에서 [{1}]번째 브랜치의 변경액션명[{2}]을 찾을수 없습니다.({3})", new object[]
                                {
                                    actionChart.ActionName, i + 1, jactionBranch.TargetAction.ActionName, _actionScript.Resource.Filename
                                });
                            }
                        }
                    }
                }
            }
            if (ActionManager.BaseActionChart == null)
            {
                JLogger.WriteWarning("기본액션 (WAIT) 가 존재하지 않습니다.({0})", new object[]
                {
                    _actionScript.Resource.Filename
                });
                return false;
            }
            // Stays null when the script has no "DAMAGE_GUARDCRASH" chart.
            ActionManager.GuardCrashActionChart = FindActionChart(JGameUtil.ComputeHashCode("DAMAGE_GUARDCRASH"));
            // Hit and throw charts whose branch targets SetDamageActionChart tags.
            List<string> list = new List<string>();
            list.Add("DAMAGE_D");
            list.Add("DAMAGE_L");
            list.Add("DAMAGE_R");
            list.Add("DAMAGE_U");
            list.Add("DAMAGE_THROW_A");
            list.Add("DAMAGE_THROW_B");
            list.Add("DAMAGE_THROW2_A");
            list.Add("DAMAGE_THROW2_B");
            list.Add("DAMAGE_THROW3_A");
            list.Add("DAMAGE_THROW3_B");
            SetDamageActionChart(list);
            // Throw and jump-fall charts that all receive attribute 262144; names the script lacks
            // are skipped.
            list.Clear();
            list.Add("DAMAGE_THROW_A");
            list.Add("DAMAGE_THROW_B");
            list.Add("DAMAGE_THROW2_A");
            list.Add("DAMAGE_THROW2_B");
            list.Add("DAMAGE_THROW3_A");
            list.Add("DAMAGE_THROW3_B");
            list.Add("JUMP_FALL");
            list.Add("JUMP_FALL_FRONT");
            list.Add("JUMP_FALL_LEFT");
            list.Add("JUMP_FALL_RIGHT");
            list.Add("JUMP_FALL_BACK");
            SetActionAttrActionChartList(list, 262144);
            // The list is emptied and reused for the companion-chart check below.
            list.Resize(0, null);
            // Each group is expected only when its first chart exists, and that gate chart is not
            // added itself unless listed. For example, a script with "JUMP_A" must also have
            // "JUMP_B" and "JUMP_C".
            if (FindActionChart("DAMAGE_D") != null)
            {
                list.Add("DAMAGE_L");
                list.Add("DAMAGE_R");
                list.Add("DAMAGE_U");
                if (Avatar.IsPlayerControllerType)
                {
                    // "DEAD_END" is expected only from player-controlled avatars that have
                    // "DAMAGE_D".
                    list.Add("DEAD_END");
                }
            }
            if (FindActionChart("DAMAGE_THROW_A") != null)
            {
                list.Add("DAMAGE_THROW_A");
                list.Add("DAMAGE_THROW_B");
                list.Add("DAMAGE_THROW_C");
                list.Add("STAND_UP");
                list.Add("DOWN_A");
                list.Add("DOWN_DAMAGE");
            }
            if (FindActionChart("DAMAGE_THROW2_A") != null)
            {
                list.Add("DAMAGE_THROW2_A");
                list.Add("DAMAGE_THROW2_B");
                list.Add("DAMAGE_THROW2_C");
                list.Add("STAND_UP2");
                list.Add("DOWN2_A");
            }
            if (FindActionChart("DAMAGE_THROW3_A") != null)
            {
                list.Add("DAMAGE_THROW3_A");
                list.Add("DAMAGE_THROW3_B");
                list.Add("DAMAGE_THROW3_C");
            }
            // Player avatars are expected to have these three charts whatever else the script
            // contains.
            if (IsPlayerObjectType)
            {
                list.Add("LEVEL_UP");
                list.Add("PICK_ITEM");
                list.Add("EVENT_ACTION");
            }
            if (FindActionChart("JUMP_FALL") != null)
            {
                list.Add("JUMP_FALL_FRONT");
                list.Add("JUMP_FALL_LEFT");
                list.Add("JUMP_FALL_RIGHT");
                list.Add("JUMP_FALL_BACK");
            }
            if (FindActionChart("JUMP_A") != null)
            {
                list.Add("JUMP_B");
                list.Add("JUMP_C");
            }
            checkExistActionList(list);
            return true;
        }

        /// <summary>
        /// Only logs a warning for each name with no chart; nothing is removed or failed.
        /// </summary>
        private void checkExistActionList(List<string> actionList)
        {
            for (int i = 0; i < actionList.Count; i++)
            {
                if (FindActionChart(actionList[i]) == null)
                {
                    JLogger.WriteWarning("기본 액션[{0}]을 찾을수 없습니다. ({1})", new object[]
                    {
                        actionList[i], _actionScript.Resource.Filename
                    });
                }
            }
        }

        /// <summary>
        /// Each listed chart that exists gets attribute 32768, and every chart its branches lead to
        /// gets 65536. For a skill-level branch the targets are "&lt;name&gt;_Lv1" up to
        /// "&lt;name&gt;_LvN", where N is the skill type's skill count. Example: target "SHOT" with
        /// 3 skills tags SHOT_Lv1, SHOT_Lv2 and SHOT_Lv3, skipping any that are missing.
        /// </summary>
        private void SetDamageActionChart(List<string> actionList)
        {
            for (int i = 0; i < actionList.Count; i++)
            {
                JActionChart jactionChart = FindActionChart(actionList[i]);
                if (jactionChart != null)
                {
                    for (int j = 0; j < jactionChart.ActionBranches.Count; j++)
                    {
                        JActionBranch jactionBranch = jactionChart.ActionBranches[j];
                        if (jactionBranch.StateCondition.SkillTypeKey > 0 && jactionBranch.StateCondition.UseSkillLevelName)
                        {
                            JDataInfo_SkillType jdataInfo_SkillType = JGameDataInfoManager.FindSkillType(jactionBranch.StateCondition.SkillTypeKey);
                            if (jdataInfo_SkillType != null)
                            {
                                for (int k = 0; k < jdataInfo_SkillType.Skills.Count; k++)
                                {
                                    string actionName = string.Format("{0}_Lv{1}", jactionBranch.TargetAction.ActionName, k + 1);
                                    JActionChart jactionChart2 = FindActionChart(actionName);
                                    if (jactionChart2 != null)
                                    {
                                        jactionChart2.SetActionAttr(65536);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Plain branches are resolved by the target's ActionCode rather than
                            // by name.
                            JActionChart jactionChart3 = FindActionChart(jactionBranch.TargetAction.ActionCode);
                            if (jactionChart3 != null)
                            {
                                jactionChart3.SetActionAttr(65536);
                            }
                        }
                    }
                    jactionChart.SetActionAttr(32768);
                }
            }
        }

        /// <summary>
        /// Sets the same attribute bits on each named chart; names with no chart are skipped
        /// silently.
        /// </summary>
        private void SetActionAttrActionChartList(List<string> actionList, int dwAttr)
        {
            for (int i = 0; i < actionList.Count; i++)
            {
                JActionChart jactionChart = FindActionChart(actionList[i]);
                if (jactionChart != null)
                {
                    jactionChart.SetActionAttr(dwAttr);
                }
            }
        }

        /// <summary>
        /// The name overload logs a warning when the chart is missing, whereas the hash overload
        /// passes a null chart on and the chart overload rejects it silently.
        /// </summary>
        public virtual bool ChangeActionChart(string actionName, bool netSendMessage = true, int nBlendTime = 0)
        {
            JActionChart jactionChart = FindActionChart(actionName);
            if (jactionChart != null)
            {
                return ChangeActionChart(jactionChart, netSendMessage, nBlendTime);
            }
            JLogger.WriteWarning("{0}액션을 찾을수 없습니다.- {1}\n", new object[]
            {
                actionName, _actionScript.Resource.Filename
            });
            return false;
        }

        public virtual bool ChangeActionChart(int uiHashCode, bool netSendMessage = true, int nBlendTime = 0)
        {
            return ChangeActionChart(FindActionChart(uiHashCode), netSendMessage, nBlendTime);
        }

        /// <summary>
        /// Sets action status 2 and asks for "WAIT" with blend time 3; the damage state is cleared
        /// even when the change is refused, for example because "WAIT" is already active.
        /// </summary>
        public virtual void ChangeDefaultActionChart()
        {
            SetActionStatus(2);
            ChangeActionChart("WAIT", true, 3);
            AvatarStatus.DamageState = eAvatarDamageState.NONE;
        }

        /// <summary>
        /// Switches the active chart and applies its settings, in order: item bookkeeping,
        /// animator, root motion, skill, collision, status, locomotion, jump, then camera and
        /// effect on clients. It refuses with false when there is no script, the chart is null, the
        /// dead state's exit flag is set, or the chart is already active.
        /// </summary>
        public virtual bool ChangeActionChart(JActionChart actionChart, bool netSendMessage = true, int nBlendTime = 0)
        {
            if (_actionScript == null || actionChart == null || AvatarStatus.DeadState.m_bExit)
            {
                return false;
            }
            if (ActiveActionChart == actionChart)
            {
                return false;
            }
            // Used-item data survives only when the new chart is the item's action or carries
            // attribute 4096; any other chart clears it.
            if (actionChart.ActionName != NetData.UsedItemActionName && !actionChart.IsActionAttr(4096))
            {
                NetData.UsedItemActionName = string.Empty;
                NetData.UsedItemID = 0L;
                NetData.UsedItemData = null;
            }
            ActionManager.NextActionChart = null;
            // The lists of target and physics-object IDs recorded during the previous action are
            // emptied for the new one.
            ActionTarget.m_lstCheckAlreadyTargetID.Resize(0, 0L);
            ActionTarget.m_lstCheckAlreadyPhysicsObjectID.Resize(0, 0L);
            ActionManager.PrevActionChart = ActiveActionChart;
            ActionManager.ActiveActionChart = actionChart;
            // Start time of the new chart, taken from Unity's game clock.
            ActionState.ActiveActionTimer = Time.time;
            // From here ActiveActionChart is the new chart, so the settings below come from
            // actionChart.
            AvatarAnimator.OnActionChartChanged(nBlendTime);
            AvatarAnimator.AnimationState.CurrentAnimationLoop = ActiveActionChart.ActionProperty.AnimationLoop;
            AvatarLocomotion.SettingRootMotion.UseRootMotion = ActiveActionChart.Movement.MovementType == eActionChartMovementType.RootMotion;
            changeActionChartImpl_Skill(actionChart);
            CollisionDetector.SetCharacterCollisionType(ActiveActionChart.Attack.CollisionType, false);
            changeActionChartImpl_ActionStatus();
            changeActionChartImpl_Locomotion();
            changeActionChartImpl_Jump();
            // Camera and effect updates run only on network clients, never on the server.
            if (JEngineBase.IsNetClient)
            {
                changeActionChartImpl_Camera();
                changeActionChartImpl_Effect(actionChart);
            }
            if (netSendMessage)
            {
                // The chart is sent by hash code, with 0 as the second argument.
                NetSendActionChart(actionChart.Hashcode, 0L);
            }
            return true;
        }

        /// <summary>
        /// Every avatar takes the chart's UseSkillType. Only with control authority does it reset
        /// the stance skill and clear casting time unless the chart has attribute 16384. It then
        /// resets the bow shoot range to 12 and replaces it from a single-shot frame event.
        /// </summary>
        private void changeActionChartImpl_Skill(JActionChart actionChart)
        {
            SkillController.UseSkillType = ActiveActionChart.ActionProperty.UseSkillType;
            if (HasControlAuthority)
            {
                SkillController.ResetStanceSkill(actionChart.Attack.StanceSkillKey);
                if (!ActiveActionChart.IsActionAttr(16384))
                {
                    SkillController.SetCastingTime(0f);
                }
                ActionState.m_fAttackBowShootRange = 12f;
                JActionChart pActiveActionChart = ActiveActionChart;
                if (ActiveActionChart.Attack.ShowCrossCheckActionCode > 0)
                {
                    // Example: cross-check action "SHOT" with a skill at level 2 is looked up as
                    // the hash of "SHOT_Lv2"; if no such chart exists, the active chart itself is
                    // used.
                    int num = ActiveActionChart.Attack.ShowCrossCheckActionCode;
                    if (ActiveActionChart.Attack.ShowCrossCheckActionSkillType > 0)
                    {
                        JAvatarSkill javatarSkill = SkillController.FindSkillByType(ActiveActionChart.Attack.ShowCrossCheckActionSkillType);
                        if (javatarSkill != null)
                        {
                            num = JGameUtil.ComputeHashCode(string.Format("{0}_Lv{1}", ActiveActionChart.Attack.ShowCrossCheckAction, javatarSkill.SkillLevel));
                        }
                    }
                    JActionChart jactionChart = FindActionChart(num);
                    if (jactionChart != null)
                    {
                        pActiveActionChart = jactionChart;
                    }
                }
                GetShowCrossCheckActionValue(pActiveActionChart, ref ActionState.m_fAttackBowShootRange);
            }
        }

        /// <summary>
        /// Scans frame events in order. The first AttackSingleShot event whose action-index list
        /// contains the avatar's ActionIndexHashCode sets the range to its ShootRange plus the
        /// AddDataValue bonus and returns true. When none matches, the range is left untouched (12
        /// from the caller) and it returns false.
        /// </summary>
        public bool GetShowCrossCheckActionValue(JActionChart pActiveActionChart, ref float fAttackBowShootRange)
        {
            for (int i = 0; i < pActiveActionChart.FrameEvents.Count; i++)
            {
                JActionFrameEvent jactionFrameEvent = pActiveActionChart.FrameEvents[i];
                if (JGameUtil.FindActionIndex(NetData.DataInfo.ActionIndexHashCode, jactionFrameEvent.lstActionIndexHashCode) && jactionFrameEvent.FrameEventType == eActionScriptFrameEventType.AttackSingleShot)
                {
                    JActionFrameEventAttackSingleShot jactionFrameEventAttackSingleShot = jactionFrameEvent as JActionFrameEventAttackSingleShot;
                    fAttackBowShootRange = jactionFrameEventAttackSingleShot.ShootRange;
                    fAttackBowShootRange += AvatarAnimator.AddDataValue(jactionFrameEventAttackSingleShot.AddShootRange, jactionFrameEventAttackSingleShot.UseAttackItemType);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The body state comes from the new chart. Entering an avoid or super-armor chart
        /// downgrades a NORMAL damage state to NONE, while other damage states are kept.
        /// </summary>
        private void changeActionChartImpl_ActionStatus()
        {
            ActionSituation = ActiveActionChart.ActionProperty.ActionSituation;
            ActionState.m_bAnimationKeep = false;
            if (ActionSituation == eAvatarBodyState.Avoid || IsSuperArmorSituation(false, true))
            {
                if (AvatarStatus.DamageState == eAvatarDamageState.NORMAL)
                {
                    AvatarStatus.DamageState = eAvatarDamageState.NONE;
                }
            }
            // Only in non-release builds without a network session, and only when the avatar is
            // not iced, are animation freeze and ice rate reset.
            if (!JEngineBase.GameRelease && !JMessageManager.IsNetwork() && AvatarStatus.DamageState != eAvatarDamageState.ICED)
            {
                AvatarRenderer.SetAnimationFreeze(false);
                AvatarRenderer.SetIceRate(0f);
            }
        }

        /// <summary>
        /// A chart with a fixed MoveSpeed sets it directly; otherwise the animator's current frame
        /// is stored in m_nSpeedFetchLastAnimationFrame.
        /// </summary>
        private void changeActionChartImpl_Locomotion()
        {
            if (ActiveActionChart.Movement.MoveSpeed != null)
            {
                ActionLocomotionState.MoveSpeed = ActiveActionChart.Movement.MoveSpeed.Value;
                return;
            }
            ActionState.m_nSpeedFetchLastAnimationFrame = AvatarAnimator.CurrentFrame;
        }

        /// <summary>
        /// Each of the three jump movement types sets its own ForceHold (0.12, 0.27 or 0.18) before
        /// TryStartJump; other movement types leave the jump settings alone.
        /// </summary>
        private void changeActionChartImpl_Jump()
        {
            switch (ActiveActionChart.Movement.MovementType)
            {
                case eActionChartMovementType.NormalJump:
                    AvatarLocomotion.SettingJump.ForceHold = 0.12f;
                    AvatarLocomotion.TryStartJump();
                    break;
                case eActionChartMovementType.Jump:
                    AvatarLocomotion.SettingJump.ForceHold = 0.27f;
                    AvatarLocomotion.TryStartJump();
                    break;
                case eActionChartMovementType.ShortJump:
                    AvatarLocomotion.SettingJump.ForceHold = 0.18f;
                    AvatarLocomotion.TryStartJump();
                    break;
            }
        }

        /// <summary>
        /// Only the controlling avatar with a live camera is affected: the four fly and up-rotation
        /// movement types use the fly Y-axis limit, and every other type restores the normal limit.
        /// </summary>
        private void changeActionChartImpl_Camera()
        {
            eActionChartMovementType movementType = ActiveActionChart.Movement.MovementType;
            JClientCamera avatarCamera = ClientCamera;
            // Unity's object truth test is also false for a destroyed camera, not only a null one.
            if (HasControlAuthority && avatarCamera)
            {
                if (movementType == eActionChartMovementType.FlyRotation || movementType == eActionChartMovementType.UpRotation || movementType == eActionChartMovementType.FlyUpRotation || movementType == eActionChartMovementType.NoneFlyRotation)
                {
                    avatarCamera.SetFlyYAxisLimit();
                    return;
                }
                avatarCamera.SetNormalYAxisLimit();
            }
        }

        /// <summary>
        /// Zeroed by CreateCharacterInfo.
        /// </summary>
        public long ProcessControlID;
        /// <summary>
        /// Last delta stored by UpdateNetSync, which does not update it while there is no field.
        /// </summary>
        protected float _deltaTime;
        public JAvatar OwnerAvatar;
        /// <summary>
        /// Static, so one value is shared by every controller instance.
        /// </summary>
        public static int m_AttackHitType = 0;
        protected Ray _shotRay;
        protected KeyCode[] _checkCompositeKey;
        private int _currentMotionFrame;
    }
}

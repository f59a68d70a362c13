/*
 * Applies the follow-up effects of a landed hit and runs the hook projectiles for an avatar
 * controller. Damage first goes through the mana-shield split. It then reaches the event dispatch,
 * which raises the damage events, adds AI threat and updates the target's hit tally. A kill leads
 * to experience gain and item drops, which are applied locally in single mode and sent as a
 * network message otherwise. IsAttackable, validCheckAttackType and computeAttackDirection filter
 * and shape an attack before it is applied. Hook elements live in this controller's
 * m_lstHookElement: AddAttackHookElement creates them, and each UpdateHookElement call moves them
 * forward by Time.deltaTime and retires them through the attacker's SetHookComplete.
 */
using Zensator.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
	public partial class JAvatarActionScriptController : JPawnController
	{
		/// <summary>
		/// Moves part of the HP damage onto the target's MP while its mana shield is in use.
		/// Example: iHpDamage 100, ApplyRate 0.3 and ManaRate 2 give iManaDamage 30 and iHpDamage
		/// 70, then a mana cost of 60. If MP was 40 it drops to -20, so 20 goes back onto HP (90)
		/// and MP is clamped to 0.
		/// </summary>
		private void applyAttackDamage_ManaShield(JAvatarActionScriptController target, JNetData_Avatar targetNetData, ref int iHpDamage, ref int iManaDamage)
		{
			C9ManaShieldInfo manaShieldInfo = target.SkillController._manaShieldInfo;
			if (manaShieldInfo != null && manaShieldInfo.Use)
			{
				iManaDamage = (int)((float)iHpDamage * manaShieldInfo.ApplyRate);
				iHpDamage -= iManaDamage;
				// The share taken off HP is rescaled into a mana cost, so the HP saved and the MP
				// spent differ unless ManaRate is 1; casts truncate toward zero at each step.
				iManaDamage = (int)((float)iManaDamage * manaShieldInfo.ManaRate);
				if (0 < iManaDamage)
				{
					targetNetData.MP -= iManaDamage;
					if (targetNetData.MP < 0)
					{
						// Any MP shortfall is added back to HP damage, so the shield never absorbs
						// more than the MP it has.
						iHpDamage += -targetNetData.MP;
						targetNetData.MP = 0;
					}
				}
				if (manaShieldInfo != null)
				{
					// A HitCount of zero or less means no hit limit. Otherwise every shielded hit
					// counts toward the limit, including hits whose mana cost truncates to 0.
					if (manaShieldInfo.HitCount > 0)
					{
						manaShieldInfo.CurHitCount++;
						if (manaShieldInfo.CurHitCount >= manaShieldInfo.HitCount)
						{
							manaShieldInfo.CurHitCount = 0;
							// At the limit the counter resets and the first SET_MANA_SHIELD
							// abnormal state gets zero remaining time, rather than being removed
							// from the list here.
							foreach (JAvatarAbnormalState abnormalState in target.AvatarStatus.AbnormalStateList)
							{
								if (abnormalState.AbnormalStateType == eAbnormalStateType.SET_MANA_SHIELD)
								{
									abnormalState.RemainTime = 0f;
									break;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Reports damage from this controller to target. It raises the generic OnDamage event and
		/// a damage-info event that carries the target and attacker GUIDs plus the HP/MP split,
		/// then adds AI threat and bumps the target's hit tally.
		/// </summary>
		private void applyAttackDamage_ExecuteEvent(JAvatarActionScriptController target, bool critical, int iDamage, int iHpDamage, int iManaDamage, bool bMessage = false)
		{
			JEventHandler.ExecuteEvent(target.Avatar, "OnDamage");
			JMESSAGE_PROCESS_CLIENT_PARAM4 clientParam = new JMESSAGE_PROCESS_CLIENT_PARAM4();
			JEventHandler.ExecuteEvent(JGameEvents.OnProcessClientParam4Type_DamageInfo, target.AvatarGuid, AvatarGuid, critical, iHpDamage, iManaDamage, false);
			// Threat is added only when the target is an AI object that counts this controller as
			// an enemy. The cast relies on every AI object type being a
			// JAvatarActionScriptAIController.
			if (target.IsAIObjectType && target.IsAttackable(this, eActionTargetType.Enemy))
			{
				(target as JAvatarActionScriptAIController).AddThreat(AvatarGuid, iDamage);
			}
			// The tally belongs to the target and only grows while its m_bCountDamageHit flag is
			// set.
			target.IncreaseHitAndDamageCount(iDamage);
			// The debug line prints only on a network server and only when the caller passes
			// bMessage.
			if (JEngineBase.IsNetServer & bMessage)
			{
				string message = $"[{NetData.DataInfo.Name} . {target.NetData.DataInfo.Name}] 데미지-.({iDamage})";
				JEventHandler.ExecuteEvent(JGameEvents.OnMessageType_PrintMessage, message);
			}
		}

		/// <summary>
		/// Credits the dead target's Exp only to a player-controlled avatar on its authoritative
		/// side, so a kill is counted once rather than on every peer. A target with Exp 0 grants
		/// nothing.
		/// </summary>
		private void applyAttackDamage_TargetDeadExp(JNetData_Avatar pTargetInfo)
		{
			if (Avatar.IsPlayerControllerType && HasControlAuthority && pTargetInfo.DataInfo.Exp > 0)
			{
				AvatarStatus.IncreateExp(pTargetInfo.DataInfo.Exp);
			}
		}

		private void applyAttackDamage_TargetDeadItemDrop(JAvatarActionScriptController target)
		{
			// Only the authoritative side rolls drops, and player targets never drop.
			if (!HasControlAuthority || target.IsPlayerObjectType)
			{
				return;
			}
			int dropGroupKey = target.DataInfo.DropGroupKey;
			// A DropGroupKey of 0 is treated as having no drop table.
			if (dropGroupKey == 0)
			{
				return;
			}
			List<int> lstItemKey = new List<int>();
			List<int> lstItemCount = new List<int>();
			// Requests one roll with a zero ratio multiplier. FindDropItem fills the two lists in
			// step, so lstItemCount[i] is the count for lstItemKey[i].
			int resultCount = 1;
			float dropRatioMultiple = 0f;
			JGameDataInfoManager.FindDropItem(dropGroupKey, ref lstItemKey, ref lstItemCount, resultCount, dropRatioMultiple);
			for (int i = 0; i < lstItemKey.Count; i++)
			{
				// Each item gets its own random XZ offset within ItemDropRadius and a random yaw,
				// so several drops spread out. Each also gets a fresh unique ID and this attacker
				// as owner.
				Vector3 dropOffset = JUtil.RandomVectorXZ(target.DataInfo.ItemDropRadius, false);
				Vector3 position = target.Position + dropOffset;
				JNetData_FieldItem netFieldItem = new JNetData_FieldItem
				{
					NetItem = new JNetData_Item
					{
						ItemID = JUniqueID.NewID(),
						ItemKey = lstItemKey[i],
						ItemCount = lstItemCount[i],
						OwnerID = AvatarID
					},
					Position = position,
					RotationY = JUtil.RandomRange(0f, 360f)
				};
				// In single mode the drop goes straight through the same handler used for received
				// messages. Otherwise it is sent as message 1007; the authority check above
				// already holds, so that branch always sends.
				if (JEngineBase.IsSingleMode)
				{
					OnNetRecv_ItemDrop(netFieldItem);
				}
				else if (HasControlAuthority)
				{
					NetSendMessage(JNetMessage.Make(1007, netFieldItem));
				}
			}
		}

		/// <summary>
		/// Adds a received field item to the current field; the item is added with control
		/// authority only when running as the network server.
		/// </summary>
		public void OnNetRecv_ItemDrop(JNetData_FieldItem netFieldItem)
		{
			bool hasControlAuthority = JEngineBase.IsNetServer;
			CurrentField.AddFieldItem(netFieldItem, hasControlAuthority).WrapErrors();
		}

		/// <summary>
		/// Wears down a non-player target's stun gauge and stuns the target when the gauge reaches
		/// zero. Example: Stun 30 hit by iStunValue 50 leaves -20, so the target is stunned for
		/// fStunTime. The gauge stays non-positive until UpdateResetStun refills it.
		/// </summary>
		public static void SendStunValue(JAvatarActionScriptController target, int iStunValue, float fStunTime)
		{
			if (iStunValue <= 0 || target.IsPlayerObjectType)
			{
				return;
			}
			JNetData_Avatar netData = target.NetData;
			eAvatarDamageState damageState = target.AvatarStatus.DamageState;
			// Stun damage only applies while the gauge is positive and the target is in the NONE,
			// NORMAL or PULL damage state, so an already-stunned or knocked-down target is not
			// stunned again.
			if (netData.Stun > 0 && (damageState == eAvatarDamageState.NONE || damageState == eAvatarDamageState.NORMAL || damageState == eAvatarDamageState.PULL))
			{
				netData.Stun -= iStunValue;
				int stunResult = 0;
				if (netData.Stun <= 0)
				{
					target.AvatarStatus.SetStun();
					stunResult = 1;
					target.AvatarStatus.DamageStatus.m_fStunRemainTime = fStunTime;
					// stunResult is 1 for a normal stun. It is 2 when the target is in super armor
					// against AI, and in that case the STUN chart and status are forced here. The
					// result is broadcast together with the stun time.
					if (target.IsSuperArmorSituation(bBreakSemi: false, bAttackerIsAI: true))
					{
						stunResult = 2;
						target.ChangeActionChart("STUN");
						target.SetActionStatus(eAvatarActionStatus.Stun);
					}
					JEventHandler.ExecuteNetworkEvent(JGameEvents.OnProcessEngineParam2Type_SetStunValue, target.AvatarGuid, stunResult, fStunTime);
				}
			}
		}

		/// <summary>
		/// Prints a damage line with the attacker, the target and the attacker's active action name
		/// ("None" when it has no chart). Skill attacks show the skill key and name; other attacks
		/// show a distance label chosen by bRangeAttack.
		/// </summary>
		public static void WriteLog_AttackDamage(JAvatarActionScriptController pAttackControlManager, JAvatarActionScriptController target, JDataInfo_Skill pAttackSkill, bool bRangeAttack, int iDamage)
		{
			string actionName = "None";
			if (pAttackControlManager.ActiveActionChart != null)
			{
				actionName = pAttackControlManager.ActiveActionChart.ActionName;
			}
			string attackDesc;
			if (pAttackSkill != null)
			{
				attackDesc = $"({pAttackSkill.Key}){pAttackSkill.Name}";
			}
			else
			{
				string rangeDesc = "근거리";
				if (bRangeAttack)
				{
					rangeDesc = "원거리";
				}
				attackDesc = $"{rangeDesc}";
			}
			string message = $"[{pAttackControlManager.NetData.DataInfo.Name} . {target.NetData.DataInfo.Name}] [{actionName}] [{attackDesc}]   데미지-.({iDamage})";
			JEventHandler.ExecuteEvent(JGameEvents.OnMessageType_PrintMessage, message);
		}

		/// <summary>
		/// Attack and damage positions are stored on CollisionDetector; these properties only
		/// forward to it.
		/// </summary>
		public Vector3 AttackPosition
		{
			get
			{
				return CollisionDetector.AttackPosition;
			}
			set
			{
				CollisionDetector.AttackPosition = value;
			}
		}

		public Vector3 DamagePosition
		{
			get
			{
				return CollisionDetector.DamagePosition;
			}
			set
			{
				CollisionDetector.DamagePosition = value;
			}
		}

		public void AddAttackPositionOffset(Vector3 vecOffset)
		{
			CollisionDetector.AddAttackPositionOffset(vecOffset);
		}

		/// <summary>
		/// Reads the cached target ID, which SetTargetCharacterID keeps in step with the cached
		/// target controller.
		/// </summary>
		public long TargetCharacterID => ActionTarget._targetAvatarID;

		/// <summary>
		/// GUID of the avatar this attacker's hook has latched onto. It is set when a hook latches
		/// and reset to 0 by SetHookComplete or after a successful reel-in.
		/// </summary>
		public long HookTargetControl
		{
			get
			{
				return ActionState.m_uidHookTarget;
			}
			set
			{
				ActionState.m_uidHookTarget = value;
			}
		}

		public virtual bool HasPlayerControlAuthority => IsPlayerObjectType && HasControlAuthority;

		public List<long> GetCatchTargetList()
		{
			return ActionGrab.TargetAvatarIDs;
		}

		public long GetCatchSourceID()
		{
			return ActionGrab.SourceAvatarID;
		}

		public long GetUseItemUID()
		{
			return NetData.UsedItemID;
		}

		public void SetUseItemUID(long useItemID)
		{
			NetData.UsedItemID = useItemID;
		}

		public JDataInfo_Item GetUseItemData()
		{
			return NetData.UsedItemData;
		}

		/// <summary>
		/// Returns 0 when no item data is set.
		/// </summary>
		public int GetUseItemKey()
		{
			if (GetUseItemData() == null)
			{
				return 0;
			}
			return GetUseItemData().Key;
		}

		public void SetUseItemData(JDataInfo_Item pItemData)
		{
			NetData.UsedItemData = pItemData;
		}

		/// <summary>
		/// Runs its checks in order, and the first one that fails decides the result. Enemy and
		/// Alliance add a team test at the end; any other target type passes once the general
		/// checks succeed.
		/// </summary>
		public bool IsAttackable(JAvatarActionScriptController targetControl, eActionTargetType attackTargetType = eActionTargetType.Enemy, bool bAttackGMK = false, bool bChackAlreadyTarget = false)
		{
			if (null == targetControl)
			{
				return false;
			}
			// A target held in this controller's grab cannot be hit, and neither can one already
			// in the per-attack hit list when bChackAlreadyTarget is set.
			if (targetControl.ActionGrab.SourceAvatarID == AvatarGuid || (bChackAlreadyTarget && ActionTarget.m_lstCheckAlreadyTargetID.Contains(targetControl.AvatarGuid)))
			{
				return false;
			}
			if (CurrentField.DataInfoMap.IsMapTypeNotAttackAction())
			{
				return false;
			}
			// GMK characters cannot attack, except GMK traps.
			if (Avatar.IsGMKCharacter && !Avatar.IsGMKTrapCharacter)
			{
				return false;
			}
			JNetData_Avatar netData = targetControl.AvatarStatus.NetData;
			if (targetControl == null || this == targetControl)
			{
				return false;
			}
			// For a GMK target, bAttackGMK alone decides, ahead of the dead, invincible and state
			// checks below.
			if (targetControl.Avatar.IsGMKCharacter)
			{
				return bAttackGMK;
			}
			if (targetControl.AvatarStatus.IsDead)
			{
				return false;
			}
			if (targetControl.Avatar.IsVillageNPCCharacter)
			{
				return false;
			}
			// Targets that are not yet ready to act, are leaving, or are in observer mode are
			// excluded.
			if (!targetControl.AvatarStatus.IsStartActionOk() || targetControl.AvatarStatus.IsExit() || targetControl.AvatarStatus.IsObserverMode())
			{
				return false;
			}
			if (targetControl.IsInvincibleSituation())
			{
				return false;
			}
			switch (attackTargetType)
			{
			case eActionTargetType.Enemy:
			{
				long myTeam = GetTeam();
				long targetTeam = targetControl.GetTeam();
				// Team 0 counts as no team. Enemy only rejects a shared nonzero team, so two
				// team-0 avatars can attack each other.
				if (myTeam != 0L && myTeam == targetTeam)
				{
					return false;
				}
				break;
			}
			case eActionTargetType.Alliance:
			{
				// Alliance needs exactly equal teams, including both being 0.
				if (GetTeam() != targetControl.GetTeam())
				{
					return false;
				}
				break;
			}
			}
			return true;
		}

		/// <summary>
		/// Tests whether two vertical extents overlap, each centred on its position's y with half
		/// its height above and below. Example: a source at y 100 with height 40 spans 80..120; a
		/// target at y 130 with height 10 spans 125..135. The gap gives false. Touching ends count
		/// as overlap.
		/// </summary>
		private bool CheckFlyInAttack(Vector3 vecSourcePosition, float fSourceHeight, Vector3 vecTargetPosition, float fTargetHeight)
		{
			Vector2 sourceRange = new Vector2(vecSourcePosition.y - fSourceHeight * 0.5f, vecSourcePosition.y + fSourceHeight * 0.5f);
			Vector2 targetRange = new Vector2(vecTargetPosition.y - fTargetHeight * 0.5f, vecTargetPosition.y + fTargetHeight * 0.5f);
			if (sourceRange.x > targetRange.y || sourceRange.y < targetRange.x)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Downgrades an attack type to Normal when the target's action options disable that
		/// reaction. CatchDisable covers Catch and TagetCatch; Push, Rigid and KnockDown each have
		/// their own flag. Any other type is returned unchanged.
		/// </summary>
		private eAvatarAttackType validCheckAttackType(JAvatarActionScriptController target, eAvatarAttackType attackType)
		{
			JActionScript.NActionOption actionOption = target.NetData.DataInfo.ActionScript.ActionOption;
			if (actionOption.CatchDisable)
			{
				if (attackType == eAvatarAttackType.Catch)
				{
					return eAvatarAttackType.Normal;
				}
				if (attackType == eAvatarAttackType.TagetCatch)
				{
					return eAvatarAttackType.Normal;
				}
			}
			if (actionOption.PushDamageDisable && attackType == eAvatarAttackType.Push)
			{
				return eAvatarAttackType.Normal;
			}
			if (actionOption.RigidDamageDisable && attackType == eAvatarAttackType.Rigid)
			{
				return eAvatarAttackType.Normal;
			}
			if (actionOption.KnockdownDisable && attackType == eAvatarAttackType.KnockDown)
			{
				return eAvatarAttackType.Normal;
			}
			return attackType;
		}

		/// <summary>
		/// Computes the horizontal unit direction in which this avatar, the one being hit, reacts.
		/// The HitDir modes use the two positions. The Attacker and Sufferer modes rotate forward
		/// by that avatar's target yaw, and the Back variants negate the result. An unlisted mode
		/// leaves plain forward, and a null attacker gives a random yaw.
		/// </summary>
		private Vector3 computeAttackDirection(JAvatarActionScriptController Attacker, JActionFrameEventAttackValue pAttackValue)
		{
			Vector3 direction = Vector3.forward;
			if (Attacker != null)
			{
				Vector3 position = base.Position;
				float attackerRotationY = Attacker.AvatarLocomotion.RotationalPhysics.TargetLocalRotationY;
				float suffererRotationY = AvatarLocomotion.RotationalPhysics.TargetLocalRotationY;
				switch (pAttackValue.ReactDirectionType)
				{
				case eAvatarReactDirection.HitDirFront:
					direction = position - Attacker.Position;
					break;
				case eAvatarReactDirection.HitDirBack:
					direction = Attacker.Position - position;
					break;
				case eAvatarReactDirection.AttackerFront:
					direction = direction.RotateY(attackerRotationY);
					break;
				case eAvatarReactDirection.AttackerBack:
					direction = direction.RotateY(attackerRotationY);
					direction = -direction;
					break;
				case eAvatarReactDirection.SuffererFront:
					direction = direction.RotateY(suffererRotationY);
					break;
				case eAvatarReactDirection.SuffererBack:
					direction = direction.RotateY(suffererRotationY);
					direction = -direction;
					break;
				}
			}
			else
			{
				int randomAngle = JUtil.RandomRange(0, 360);
				direction = direction.RotateY(randomAngle);
			}
			// y is zeroed before normalizing so height differences never tilt the result. When
			// attacker and sufferer share an XZ position, the HitDir modes normalize to a zero
			// vector.
			direction.y = 0f;
			direction.Normalize();
			return direction;
		}

		public bool CheckItemNormalRangeFire(JActionFrameEventAttackSingleShot pFrameEventAttackBow, bool bOnlyRangeCheck)
		{
			// True only for a normal-skill shot whose weapon in the selected hand has a nonzero
			// ReqShoot_ItemType.
			if (pFrameEventAttackBow.SkillType == eAvatarSkillType.Normal)
			{
				JNetData_Item weaponItem = null;
				if (pFrameEventAttackBow.UseAttackItemType == eHandType.Right)
				{
					weaponItem = NetItemInventory.GetEquipItem(eEquipItemSlot.RightHand);
				}
				else if (pFrameEventAttackBow.UseAttackItemType == eHandType.Left)
				{
					weaponItem = NetItemInventory.GetEquipItem(eEquipItemSlot.LeftHand);
				}
				if (weaponItem != null && weaponItem.DataInfo.ReqShoot_ItemType != 0)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// On the authoritative side the skill comes from this avatar's SkillController, so it is
		/// null when the controller has no skill of that type. Other sides read the shared skill
		/// table by type key.
		/// </summary>
		public JDataInfo_Skill GetSkillInfo(int skillTypeKey)
		{
			JDataInfo_Skill skillInfo = null;
			if (HasControlAuthority)
			{
				JAvatarSkill avatarSkill = SkillController.FindSkillByType(skillTypeKey);
				if (avatarSkill != null)
				{
					skillInfo = avatarSkill.DataInfoSkill;
				}
			}
			else
			{
				skillInfo = JGameDataInfoManager.FindSkillByType(skillTypeKey);
			}
			return skillInfo;
		}

		public void RefreshSummonedCharacterID()
		{
			// Walks backwards so that RemoveAt does not shift the entries still to be visited. It
			// drops IDs whose controller or status is missing, or whose avatar is dead.
			for (int index = ActionState.m_lstSummonedCharacterID.Count - 1; index >= 0; index--)
			{
				JAvatarActionScriptController summonedController = CurrentField.FindAvatarActionScriptController(ActionState.m_lstSummonedCharacterID[index]);
				JAvatarStatus summonedStatus = summonedController == null ? null : summonedController.AvatarStatus;
				if (summonedStatus == null || summonedStatus.IsDead)
				{
					ActionState.m_lstSummonedCharacterID.RemoveAt(index);
				}
			}
		}

		/// <summary>
		/// Keeps the target ID and the cached controller consistent: ID 0 clears the controller,
		/// and any other ID looks it up in the current field. With bSavePreTarget set, the old ID
		/// is kept first as the previous target.
		/// </summary>
		public void SetTargetCharacterID(long characterID, bool bSavePreTarget = true)
		{
			if (bSavePreTarget)
			{
				ActionTarget._prevTargetAvatarID = ActionTarget._targetAvatarID;
			}
			ActionTarget._targetAvatarID = characterID;
			if (characterID == 0L)
			{
				ActionTarget._targetAvatarController = null;
			}
			else
			{
				ActionTarget._targetAvatarController = CurrentField.FindAvatarActionScriptController(characterID);
			}
		}

		public void IncreaseHitAndDamageCount(int iDamage)
		{
			if (ActionState.m_bCountDamageHit)
			{
				ActionState.m_iHitCount++;
				ActionState.m_iDamageCount += iDamage;
			}
		}

		public void AddSummonedCharacterID(long summonedCharacterID)
		{
			ActionState.m_lstSummonedCharacterID.Add(summonedCharacterID);
		}

		public int SummonedCharacterCount => ActionState.m_lstSummonedCharacterID.Count;

		public void UpdateHookPosition()
		{
		}

		/// <summary>
		/// Ends the hook on the attacker's side. UpdateHookElement calls this each time a hook
		/// element ends.
		/// </summary>
		public void SetHookComplete()
		{
			ActionState.m_bHookComplete = true;
			ActionState.m_uidHookTarget = 0L;
		}

		/// <summary>
		/// True for full super armor, whether from the body state or the instance flag.
		/// SemiSuperArmor counts unless bBreakSemi is set, and SuperArmorVsAI counts only when the
		/// attacker is AI.
		/// </summary>
		public bool IsSuperArmorSituation(bool bBreakSemi, bool bAttackerIsAI)
		{
			if (ActionSituation != eAvatarBodyState.SuperArmor && !NetData.InstanceInfo.SuperArmor && (bBreakSemi || ActionSituation != eAvatarBodyState.SemiSuperArmor))
			{
				return bAttackerIsAI && ActionSituation == eAvatarBodyState.SuperArmorVsAI;
			}
			return true;
		}

		public bool IsInvincibleSituation()
		{
			return ActionSituation == eAvatarBodyState.Invincible || ActionScript.AvatarProperty.Invincible || NetData.InstanceInfo.Invincible;
		}

		/// <summary>
		/// Refills the stun gauge to its base value once it is used up and the stun state has
		/// ended. An avatar with base Stun 0 is never refilled.
		/// </summary>
		public void UpdateResetStun()
		{
			bool stunDepleted = NetData.Stun <= 0;
			bool hasBaseStun = NetData.BaseStat.Stun > 0;
			bool notStunned = AvatarStatus.DamageState != eAvatarDamageState.STUN;
			if (stunDepleted && hasBaseStun && notStunned)
			{
				NetData.Stun = NetData.BaseStat.Stun;
			}
		}

		public void Act_ObjectDetach(Vector3? pVecLinearVelocity, Vector3? pVecAngularVelocity, bool bThrow, bool bNetSend)
		{
		}

		/// <summary>
		/// Starts a hook from attacker uidAttacker toward vecEndPos with a 3-second lifetime. It is
		/// refused when the attacker or its renderer is missing, or when the list already holds a
		/// hook fired by that attacker or latched onto it.
		/// </summary>
		public void AddAttackHookElement(JActionFrameEventAttackHook pFrameEventAttackHook, Vector3 vecEndPos, long uidAttacker)
		{
			JAvatarActionScriptController attacker = CurrentField.FindAvatarActionScriptController(uidAttacker);
			if (!(attacker == null) && !(attacker.AvatarRenderer == null))
			{
				foreach (C9HookElement item in m_lstHookElement)
				{
					if (item.m_uidAttacker == uidAttacker || item.m_uidHookTarget == uidAttacker)
					{
						return;
					}
				}
				C9HookElement hookElement = new C9HookElement();
				hookElement.m_fLiveTime = 3f;
				hookElement.m_pFrameEventAttackHook = pFrameEventAttackHook;
				if (hookElement.m_nBoneIndexForMesh >= 0)
				{
					hookElement.m_bNotHookAttack = true;
					hookElement.m_fMeshRotateSpeed = pFrameEventAttackHook.MeshRotateSpeed;
					hookElement.m_vRotateAxis = pFrameEventAttackHook.RotateAxis;
				}
				else
				{
					hookElement.m_bNotHookAttack = false;
				}
				// Start, current and return positions are measured from the location of an
				// identity matrix, and the shot direction is the unit vector from there to
				// vecEndPos.
				Matrix4x4 origin = Matrix4x4.identity;
				hookElement.m_vecStartPosition = origin.GetLoc();
				hookElement.m_vecNowPosition = hookElement.m_vecStartPosition;
				hookElement.m_fNowSpeed = pFrameEventAttackHook.AttackSpeed;
				hookElement.m_vecEndPosition = vecEndPos;
				hookElement.m_fReturnDistTime = 0f;
				hookElement.m_vecShotDir = hookElement.m_vecEndPosition - hookElement.m_vecStartPosition;
				hookElement.m_vecShotDir.Normalize();
				hookElement.m_fHookRange = pFrameEventAttackHook.ShotRange;
				hookElement.m_iPhase = pFrameEventAttackHook.Phase;
				// Particle IDs are resolved through the attacker's renderer, which is why a
				// missing renderer refuses the hook.
				hookElement.m_dwEffectID = attacker.AvatarRenderer.GetBaseC9ParticleID(pFrameEventAttackHook.ParticleID);
				hookElement.m_dwTrailID = attacker.AvatarRenderer.GetBaseC9ParticleID(pFrameEventAttackHook.TailParticleID);
				hookElement.m_uidAttacker = uidAttacker;
				hookElement.m_uidHookTarget = 0L;
				hookElement.m_pFrameEventAttackHook = pFrameEventAttackHook;
				m_lstHookElement.Add(hookElement);
			}
		}

		public void UpdateHookElement()
		{
			// Loops over a copy so elements can be removed mid-loop. Each element is in one of
			// three phases: outgoing (no target, not returning) moves and tests for hits; latched
			// moves or drags its target; plain return flies back to the attacker. Elements whose
			// attacker or renderer is missing are skipped for the frame, and their lifetime does
			// not tick.
			foreach (C9HookElement item in new List<C9HookElement>(m_lstHookElement))
			{
				C9HookElement hookElement = item;
				JAvatarActionScriptController attacker = CurrentField.FindAvatarActionScriptController(hookElement.m_uidAttacker);
				if (attacker == null || attacker.AvatarRenderer == null)
				{
					continue;
				}
				hookElement.m_fLiveTime -= Time.deltaTime;
				// An expired lifetime ends the hook in any phase.
				if (hookElement.m_fLiveTime <= 0f)
				{
					attacker.SetHookComplete();
					m_lstHookElement.Remove(item);
					continue;
				}
				if (!hookElement.m_bHookReturn && hookElement.m_uidHookTarget == 0L)
				{
					hookElement.m_vecNowPosition += hookElement.m_vecShotDir * hookElement.m_fNowSpeed * Time.deltaTime;
					bool returnHook = false;
					bool isGarbage = false;
					JAvatarActionScriptController hitTarget = attacker.AttackAllCharacterByHook(hookElement.m_pFrameEventAttackHook, hookElement, isGarbage);
					if ((bool)hitTarget)
					{
						bool hookedBack = false;
						// If the hit avatar's own hook in this list has already latched onto this
						// attacker, the two hooks cancel and this one ends at once.
						foreach (C9HookElement other in m_lstHookElement)
						{
							if (other.m_uidAttacker == hitTarget.AvatarGuid && other.m_uidHookTarget == attacker.AvatarGuid)
							{
								attacker.SetHookComplete();
								m_lstHookElement.Remove(item);
								hookedBack = true;
								break;
							}
						}
						if (hookedBack)
						{
							continue;
						}
						// Latching needs a hooking element, a target whose active chart lacks
						// action attribute 1024, no IgnoreHookAttack option, SmallCategory other
						// than 4, and at least one hold-me bone. Otherwise the hook turns back.
						if (!hookElement.m_bNotHookAttack && !hitTarget.ActiveActionChart.IsActionAttr(1024) && !hitTarget.ActionScript.ActionOption.IgnoreHookAttack && hitTarget.NetData.DataInfo.SmallCategory != 4 && hitTarget.AvatarAnimator.GetHoldMeBoneIndexList().Count > 0)
						{
							hookElement.m_uidHookTarget = hitTarget.AvatarGuid;
							attacker.HookTargetControl = hookElement.m_uidHookTarget;
						}
						else
						{
							returnHook = true;
						}
					}
					// The outgoing hook turns back after a bounce, or once it is farther out than
					// either vecEndPos or m_fHookRange. Example: end 600 away, range 800, speed
					// 2000 and deltaTime 0.05 give 100 per frame, so it turns at 700. Return time
					// is then 700/2000 = 0.35 s.
					float lens = (hookElement.m_vecStartPosition - hookElement.m_vecNowPosition).GetLens();
					if (returnHook || (hookElement.m_vecEndPosition - hookElement.m_vecStartPosition).GetLens() < lens || hookElement.m_fHookRange < lens)
					{
						hookElement.m_bHookReturn = true;
						Matrix4x4 origin = Matrix4x4.identity;
						Vector3 loc = origin.GetLoc();
						hookElement.m_vecShotDir = hookElement.m_vecNowPosition - loc;
						hookElement.m_fReturnDistTime = hookElement.m_vecShotDir.GetLens() / hookElement.m_fNowSpeed;
						hookElement.m_vecShotDir.Normalize();
					}
				}
				else if (hookElement.m_uidHookTarget != 0L)
				{
					// Latched phase. A target that no longer exists has its ID cleared, but
					// hookTarget stays null for the rest of this frame.
					JAvatarActionScriptController hookTarget = CurrentField.FindAvatarActionScriptController(hookElement.m_uidHookTarget);
					hookElement.m_fReturnDistTime -= Time.deltaTime;
					if (hookTarget == null)
					{
						hookElement.m_uidHookTarget = 0L;
					}
					if (hookElement.m_bHookReturn)
					{
						Matrix4x4 origin = Matrix4x4.identity;
						Vector3 returnDir = hookElement.m_vecNowPosition - origin.GetLoc();
						returnDir.Normalize();
						bool arrived = false;
						// While reeling in, the hook moves back along the stored shot direction.
						// With a target, it arrives when the return time runs out or when it is
						// within half the two widths plus 100 units of the attacker. The target is
						// moved so its hold-me bone sits on the hook.
						hookElement.m_vecNowPosition -= hookElement.m_vecShotDir * hookElement.m_fNowSpeed * Time.deltaTime;
						if ((bool)hookTarget)
						{
							if (hookElement.m_fReturnDistTime <= 0f || (hookElement.m_vecNowPosition - attacker.Position).GetLens() < (attacker.Avatar.AvatarWidth + hookTarget.Avatar.AvatarWidth) * 0.5f + 100f)
							{
								arrived = true;
							}
							if (hookTarget.AvatarRenderer != null)
							{
								List<Matrix4x4> holdMePositionBoneList = hookTarget.AvatarAnimator.GetHoldMePositionBoneList();
								if (hookTarget.ActiveActionChart.Attack.HoldMeBoneIndex >= 0 && holdMePositionBoneList.Count > hookTarget.ActiveActionChart.Attack.HoldMeBoneIndex)
								{
									Matrix4x4 holdMeBone = holdMePositionBoneList[hookTarget.ActiveActionChart.Attack.HoldMeBoneIndex];
									hookTarget.Position = hookElement.m_vecNowPosition - holdMeBone.GetLoc();
								}
							}
						}
						else
						{
							// Without a target the hook also moves along its current direction
							// back toward the origin. It arrives on timeout, within 50 units of
							// the attacker's edge, or once any axis of the direction to the
							// attacker has flipped sign against the shot direction.
							hookElement.m_vecNowPosition -= returnDir * hookElement.m_fNowSpeed * Time.deltaTime;
							Vector3 toAttacker = hookElement.m_vecNowPosition - attacker.Position;
							float gap = toAttacker.GetLens() - attacker.Avatar.AvatarWidth;
							toAttacker.Normalize();
							if (hookElement.m_fReturnDistTime <= 0f || gap < 50f || toAttacker.x * hookElement.m_vecShotDir.x < 0f || toAttacker.y * hookElement.m_vecShotDir.y < 0f || toAttacker.z * hookElement.m_vecShotDir.z < 0f)
							{
								arrived = true;
							}
						}
						if (arrived)
						{
							// On arrival with a target, the attacker switches to its chart's end
							// action if one is set. A hook-return frame event, found by
							// m_uiActionCodeHookReturn and its index, plays its sound. The target
							// is raised to at least the attacker's height, knocked down and put
							// into DAMAGE_THROW2_A. Fall velocity comes from the event, or 500
							// when there is none.
							if ((bool)hookTarget)
							{
								if (attacker.ActiveActionChart != null && attacker.ActiveActionChart.ActionProperty.EndActionCode != 0)
								{
									attacker.AvatarAnimator.SetChangeFrameEventActionName(attacker.ActiveActionChart.ActionProperty.EndActionName, attacker.ActiveActionChart.ActionProperty.EndActionBlendFrame);
								}
								_ = hookTarget.ControllerType;
								JActionChart throwChart = hookTarget.FindActionChart("DAMAGE_THROW2_A");
								JActionChart returnChart = attacker.FindActionChart(hookElement.m_uiActionCodeHookReturn);
								JActionFrameEventHookReturn hookReturnEvent = null;
								if (returnChart != null && returnChart.FrameEvents.Count > hookElement.m_iHookReturnFrameEventIndex)
								{
									JActionFrameEvent frameEvent = returnChart.FrameEvents[hookElement.m_iHookReturnFrameEventIndex];
									if (frameEvent != null && frameEvent.FrameEventType == eActionScriptFrameEventType.HookReturn)
									{
										hookReturnEvent = (JActionFrameEventHookReturn)frameEvent;
										JSoundManager.Instance.PlayEffect(hookReturnEvent.AttackSoundName, hookElement.m_vecNowPosition);
									}
								}
								if (throwChart != null)
								{
									if (hookTarget.Position.y < attacker.Position.y)
									{
										Vector3 position = hookTarget.Position;
										position.y = attacker.Position.y;
										hookTarget.Position = position;
									}
									hookTarget.AvatarStatus.DamageState = eAvatarDamageState.KNOCKDOWN;
									hookTarget.ChangeActionChart(throwChart);
									if (hookReturnEvent != null)
									{
										hookTarget.AvatarLocomotion.JumpState.FallVelocity = hookReturnEvent.FallVelocity;
									}
									else
									{
										hookTarget.AvatarLocomotion.JumpState.FallVelocity = 500f;
									}
								}
								attacker.HookTargetControl = 0L;
							}
							attacker.SetHookComplete();
							m_lstHookElement.Remove(item);
							continue;
						}
					}
					else if ((bool)hookTarget)
					{
						// Latched but not returning: the hook position follows the target's
						// hold-me bone in world space instead of moving on its own.
						List<Matrix4x4> holdMePositionBoneList2 = hookTarget.AvatarAnimator.GetHoldMePositionBoneList();
						if (hookTarget.ActiveActionChart.Attack.HoldMeBoneIndex >= 0 && holdMePositionBoneList2.Count > hookTarget.ActiveActionChart.Attack.HoldMeBoneIndex)
						{
							Matrix4x4 holdMeWorld = holdMePositionBoneList2[hookTarget.ActiveActionChart.Attack.HoldMeBoneIndex] * hookTarget.transform.localToWorldMatrix;
							Matrix4x4 origin = Matrix4x4.identity;
							Vector3 offset = hookElement.m_vecNowPosition - origin.GetLoc();
							_ = offset.GetLens();
							_ = hookTarget.Avatar.AvatarWidth;
							_ = attacker.Avatar.AvatarWidth;
							offset.Normalize();
							hookElement.m_vecNowPosition = holdMeWorld.GetLoc();
						}
					}
				}
				else if (hookElement.m_bHookReturn)
				{
					// Plain return homes on the attacker's current world position each frame, so
					// it follows a moving attacker. It ends on timeout or within 50 units of the
					// attacker's edge.
					Matrix4x4 attackerMatrix = attacker.transform.localToWorldMatrix;
					hookElement.m_fReturnDistTime -= Time.deltaTime;
					Vector3 toAttacker = hookElement.m_vecNowPosition - attackerMatrix.GetLoc();
					float gap = toAttacker.GetLens() - attacker.Avatar.AvatarWidth;
					toAttacker.Normalize();
					hookElement.m_vecNowPosition -= toAttacker * hookElement.m_fNowSpeed * Time.deltaTime;
					if (hookElement.m_fReturnDistTime <= 0f || gap < 50f)
					{
						attacker.SetHookComplete();
						m_lstHookElement.Remove(item);
						continue;
					}
				}
				// Non-hooking elements spin. The angle grows by m_fMeshRotateSpeed per second and
				// wraps to 0 past 2π, and a rotation-then-translation matrix is composed from the
				// angle and the current position.
				if (hookElement.m_bNotHookAttack)
				{
					Matrix4x4 matT = Matrix4x4.identity;
					Matrix4x4 matR = Matrix4x4.identity;
					hookElement.m_fRotateAngle += hookElement.m_fMeshRotateSpeed * Time.deltaTime;
					if (hookElement.m_fRotateAngle > (float)Math.PI * 2f)
					{
						hookElement.m_fRotateAngle = 0f;
					}
					matR.Rotation(hookElement.m_vRotateAxis, hookElement.m_fRotateAngle);
					matT.Translation(hookElement.m_vecNowPosition);
					matT = matR * matT;
				}
			}
		}
	}
}

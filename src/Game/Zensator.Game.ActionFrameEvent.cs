/*
 * Defines the base for action-script frame events, along with a factory that turns a type name
 * into an enum value and that value into a concrete subclass instance. Parse_GetFrameEventType
 * resolves the type string. Create_FrameEvent then either clones a given event or creates the
 * matching subclass. The LoadXML overload that takes preload lists reads the shared Frame, ID and
 * NeedID attributes and the action-index hashes, then hands off to the LoadXMLCopyActionValue
 * hook. Cloning uses MemberwiseClone, so it is shallow: a clone and its source share
 * reference-typed fields such as lstActionIndexHashCode.
 */
namespace Zensator.Game
{
	public abstract class JActionFrameEvent
	{
		/// <summary>
		/// Starts at -1, which is also the fallback LoadXML passes when reading the ID attribute.
		/// </summary>
		public int ID = -1;

		/// <summary>
		/// Starts at -1, matching the fallback LoadXML passes for the NeedID attribute.
		/// </summary>
		public int NeedID = -1;
		
		public int FrameEventID;
		
		/// <summary>
		/// LoadXML returns false for a node without a Frame attribute before assigning anything, so
		/// any event whose LoadXML succeeded has this set from XML.
		/// </summary>
		public int Frame;
		
		/// <summary>
		/// FrameEventIndex and ActionCode are plain storage: the Set methods below write them and
		/// the Get methods return them unchanged.
		/// </summary>
		public int FrameEventIndex;
		
		public int ActionCode;
		
		/// <summary>
		/// Filled by JActionScript.LoadXmlActionIndex during LoadXML. Because Clone is a
		/// MemberwiseClone, a clone refers to this same list object, so adding to it through one
		/// event also changes the other.
		/// </summary>
		public System.Collections.Generic.List<int> lstActionIndexHashCode = new System.Collections.Generic.List<int>();
		
		public int CopyCount;

		/// <summary>
		/// The base returns None, so an instance reports a specific type only if its subclass
		/// overrides this property.
		/// </summary>
		public virtual eActionScriptFrameEventType FrameEventType
		{
			get
			{
				return eActionScriptFrameEventType.None;
			}
		}

		public void SetActionCode(int uiActionCode)
		{
			ActionCode = uiActionCode;
		}

		public void SetFrameEventIndex(int iIndex)
		{
			FrameEventIndex = iIndex;
		}

		public int GetActionCode()
		{
			return ActionCode;
		}

		public int GetFrameEventIndex()
		{
			return FrameEventIndex;
		}

		/// <summary>
		/// Makes a shallow copy and casts it to T. The cast throws InvalidCastException when T is
		/// not the instance's runtime type or one of its base types.
		/// </summary>
		public virtual T Clone<T>() where T : JActionFrameEvent
		{
			return (T)this.MemberwiseClone();
		}

		/// <summary>
		/// Non-generic shallow copy used by Create_FrameEvent. The as-cast cannot produce null
		/// here, because MemberwiseClone returns an object of this instance's own runtime type,
		/// which derives from JActionFrameEvent.
		/// </summary>
		public virtual JActionFrameEvent Clone()
		{
			return this.MemberwiseClone() as JActionFrameEvent;
		}

		/// <summary>
		/// Maps the token GetToken(0) yields to a frame-event type. Enum.TryParse is tried first;
		/// it is case-sensitive in this form and also accepts numeric text, so "3" gives the value
		/// 3 whether or not that value is defined. Only tokens that fail that parse reach the alias
		/// checks below. Null or empty input and unmatched tokens each log an error and return
		/// None.
		/// </summary>
		public static eActionScriptFrameEventType Parse_GetFrameEventType(string strParameter)
		{
			if (!string.IsNullOrEmpty(strParameter))
			{
				string token = strParameter.GetToken(0);
				eActionScriptFrameEventType _enumValue;
				if (System.Enum.TryParse<eActionScriptFrameEventType>(token, out _enumValue))
				{
					return _enumValue;
				}
				// Alternate names mapped onto other members: AttackRound becomes AttackChanneling,
				// AttackRange becomes AttackChannelingMonster, AttackBow becomes AttackSingleShot,
				// and PullTarget becomes PushPull. These checks run only when the token is not
				// itself an enum name.
				if (token == "AttackRound")
				{
					return eActionScriptFrameEventType.AttackChanneling;
				}
				if (token == "AttackRange")
				{
					return eActionScriptFrameEventType.AttackChannelingMonster;
				}
				if (token == "AttackBow")
				{
					return eActionScriptFrameEventType.AttackSingleShot;
				}
				if (token == "PullTarget")
				{
					return eActionScriptFrameEventType.PushPull;
				}
				// Logs the whole parameter string rather than just the token, then falls through
				// to return None.
				JLogger.WriteError(string.Format("알수없는 타입({0}) . FrameEventType", strParameter));
			}
			else
			{
				JLogger.WriteError(string.Format("타입이 없습니다.. FrameEventType", strParameter));
			}
			return eActionScriptFrameEventType.None;
		}

		/// <summary>
		/// Builds a frame event. When pOriginal is given, type and actionData are ignored and a
		/// shallow clone of pOriginal is returned, sharing its list fields. Otherwise the switch
		/// creates a fresh subclass instance, and only the Sound and ChangeCollisionType cases pass
		/// actionData to their constructors. A type with no case, None included, leaves the result
		/// null, so callers have to check for null.
		/// </summary>
		public static JActionFrameEvent Create_FrameEvent(eActionScriptFrameEventType type, JActionScript actionData, JActionFrameEvent pOriginal = null)
		{
			JActionFrameEvent jActionFrameEvent = null;
			if (pOriginal != null)
			{
				jActionFrameEvent = pOriginal.Clone();
				return jActionFrameEvent;
			}
			switch (type)
			{
				case eActionScriptFrameEventType.AttackNormal:
					jActionFrameEvent = new JActionFrameEventAttackNormal();
					break;
				case eActionScriptFrameEventType.AttackChanneling:
					jActionFrameEvent = new JActionFrameEventAttackChanneling();
					break;
				case eActionScriptFrameEventType.AttackChannelingMonster:
					jActionFrameEvent = new JActionFrameEventAttackChannelingMonster();
					break;
				case eActionScriptFrameEventType.AttackBomb:
					jActionFrameEvent = new JActionFrameEventAttackBomb();
					break;
				case eActionScriptFrameEventType.AttackSingleShot:
					jActionFrameEvent = new JActionFrameEventAttackSingleShot();
					break;
				case eActionScriptFrameEventType.AttackMove:
					jActionFrameEvent = new JActionFrameEventAttackMove();
					break;
				case eActionScriptFrameEventType.AttackBone:
					jActionFrameEvent = new JActionFrameEventAttackBone();
					break;
				case eActionScriptFrameEventType.AttackRigidBody:
					jActionFrameEvent = new JActionFrameEventAttackRigidBody();
					break;
				case eActionScriptFrameEventType.CameraShake:
					jActionFrameEvent = new JActionFrameEventCameraShake();
					break;
				case eActionScriptFrameEventType.Decal:
					jActionFrameEvent = new JActionFrameEventDecal();
					break;
				case eActionScriptFrameEventType.Throw:
					jActionFrameEvent = new JActionFrameEventThrow();
					break;
				case eActionScriptFrameEventType.FrameDelay:
					jActionFrameEvent = new JActionFrameEventFrameDelay();
					break;
				case eActionScriptFrameEventType.SetRotation:
					jActionFrameEvent = new JActionFrameEventSetRotation();
					break;
				case eActionScriptFrameEventType.ResetCheckTargetID:
					jActionFrameEvent = new JActionFrameEventResetCheckTargetID();
					break;
				case eActionScriptFrameEventType.SetClientCameraMode:
					jActionFrameEvent = new JActionFrameEventSetClientCameraMode();
					break;
				case eActionScriptFrameEventType.SwordTrail:
					jActionFrameEvent = new JActionFrameEventSwordTrail();
					break;
				case eActionScriptFrameEventType.SwordTrailTexture:
					jActionFrameEvent = new JActionFrameEventSwordTrailTexture();
					break;
				case eActionScriptFrameEventType.SwordTrailColor:
					jActionFrameEvent = new JActionFrameEventSwordTrailColor();
					break;
				case eActionScriptFrameEventType.SwordTrailScale:
					jActionFrameEvent = new JActionFrameEventSwordTrailScale();
					break;
				case eActionScriptFrameEventType.Effect:
					jActionFrameEvent = new JActionFrameEventEffect();
					break;
				case eActionScriptFrameEventType.EffectActive:
					jActionFrameEvent = new JActionFrameEventEffectActive();
					break;
				case eActionScriptFrameEventType.Weather:
					jActionFrameEvent = new JActionFrameEventWeather();
					break;
				case eActionScriptFrameEventType.Sound:
					jActionFrameEvent = new JActionFrameEventSound(actionData);
					break;
				case eActionScriptFrameEventType.MeshSlotShow:
					jActionFrameEvent = new JActionFrameEventMeshSlotShow();
					break;
				case eActionScriptFrameEventType.BowStringShow:
					jActionFrameEvent = new JActionFrameEventBowStringShow();
					break;
				case eActionScriptFrameEventType.PickItem:
					jActionFrameEvent = new JActionFrameEventPickItem();
					break;
				case eActionScriptFrameEventType.CreateObjectScene:
					jActionFrameEvent = new JActionFrameEventCreateObjectScene();
					break;
				case eActionScriptFrameEventType.DeleteObjectScene:
					jActionFrameEvent = new JActionFrameEventDeleteObjectScene();
					break;
				case eActionScriptFrameEventType.EffectLightIntensity:
					jActionFrameEvent = new JActionFrameEventEffectLightIntensity();
					break;
				case eActionScriptFrameEventType.Summon:
					jActionFrameEvent = new JActionFrameEventSummon();
					break;
				case eActionScriptFrameEventType.Skill:
					jActionFrameEvent = new JActionFrameEventSkill();
					break;
				case eActionScriptFrameEventType.PushPull:
					jActionFrameEvent = new JActionFrameEventPushPull();
					break;
				case eActionScriptFrameEventType.RangeAreaAttack:
					jActionFrameEvent = new JActionFrameEventRangeAreaAttack();
					break;
				case eActionScriptFrameEventType.RangeAreaDamage:
					jActionFrameEvent = new JActionFrameEventRangeAreaDamage();
					break;
				case eActionScriptFrameEventType.BoneScale:
					jActionFrameEvent = new JActionFrameEventBoneScale();
					break;
				case eActionScriptFrameEventType.BoneLight:
					jActionFrameEvent = new JActionFrameEventBoneLight();
					break;
				case eActionScriptFrameEventType.CustomBoneLight:
					jActionFrameEvent = new JActionFrameEventCustomBoneLight();
					break;
				case eActionScriptFrameEventType.SelfRemove:
					jActionFrameEvent = new JActionFrameEventSelfRemove();
					break;
				case eActionScriptFrameEventType.Visible:
					jActionFrameEvent = new JActionFrameEventVisible();
					break;
				case eActionScriptFrameEventType.PickupPhysics:
					jActionFrameEvent = new JActionFrameEventPickupPhysics();
					break;
				case eActionScriptFrameEventType.PutdownPhysics:
					jActionFrameEvent = new JActionFrameEventPutdownPhysics();
					break;
				case eActionScriptFrameEventType.ThrowPhysics:
					jActionFrameEvent = new JActionFrameEventThrowPhysics();
					break;
				case eActionScriptFrameEventType.Situation:
					jActionFrameEvent = new JActionFrameEventSituation();
					break;
				case eActionScriptFrameEventType.ObstacleEnable:
					jActionFrameEvent = new JActionFrameEventObstacleEnable();
					break;
				case eActionScriptFrameEventType.MotionBlurRate:
					jActionFrameEvent = new JActionFrameEventMotionBlurRate();
					break;
				case eActionScriptFrameEventType.ChangeCollisionType:
					jActionFrameEvent = new JActionFrameEventChangeCollisionType(actionData);
					break;
				// The class name here differs from the enum member: ChangeBonePhysShape creates
				// JActionFrameEventChangeBonePhysShapeType.
				case eActionScriptFrameEventType.ChangeBonePhysShape:
					jActionFrameEvent = new JActionFrameEventChangeBonePhysShapeType();
					break;
				case eActionScriptFrameEventType.PhysAnimation:
					jActionFrameEvent = new JActionFrameEventPhysAnimation();
					break;
				case eActionScriptFrameEventType.CenterBlur:
					jActionFrameEvent = new JActionFrameEventCenterBlur();
					break;
				case eActionScriptFrameEventType.LocalOffsetEffect:
					jActionFrameEvent = new JActionFrameEventLocalOffsetEffect();
					break;
				case eActionScriptFrameEventType.LocalOffsetEnvironmentFire:
					jActionFrameEvent = new JActionFrameEventLocalOffsetEnvironmentFire();
					break;
				case eActionScriptFrameEventType.LocalOffsetEnvironmentIce:
					jActionFrameEvent = new JActionFrameEventLocalOffsetEnvironmentIce();
					break;
				case eActionScriptFrameEventType.ScreenEffectBlurRate:
					jActionFrameEvent = new JActionFrameEventScreenEffectBlurRate();
					break;
				case eActionScriptFrameEventType.ShowMouseCursor:
					jActionFrameEvent = new JActionFrameEventShowMouseCursor();
					break;
				case eActionScriptFrameEventType.UseSkill:
					jActionFrameEvent = new JActionFrameEventUseSkill();
					break;
				case eActionScriptFrameEventType.Force:
					jActionFrameEvent = new JActionFrameEventForce();
					break;
				case eActionScriptFrameEventType.CharacterAlpha:
					jActionFrameEvent = new JActionFrameEventCharacterAlpha();
					break;
				case eActionScriptFrameEventType.SlowMotion:
					jActionFrameEvent = new JActionFrameEventSlowMotion();
					break;
				case eActionScriptFrameEventType.LockTargetPosition:
					jActionFrameEvent = new JActionFrameEventLockTargetPosition();
					break;
				case eActionScriptFrameEventType.AttackHook:
					jActionFrameEvent = new JActionFrameEventAttackHook();
					break;
				case eActionScriptFrameEventType.HookReturn:
					jActionFrameEvent = new JActionFrameEventHookReturn();
					break;
				case eActionScriptFrameEventType.Outline:
					jActionFrameEvent = new JActionFrameEventOutline();
					break;
				case eActionScriptFrameEventType.SetFallSpeed:
					jActionFrameEvent = new JActionFrameEventSetFallSpeed();
					break;
				case eActionScriptFrameEventType.GiveOrder:
					jActionFrameEvent = new JActionFrameEventGiveOrder();
					break;
				case eActionScriptFrameEventType.ColorChange_Skin:
					jActionFrameEvent = new JActionFrameEventColorChange_Skin();
					break;
				case eActionScriptFrameEventType.ColorChange_Hair:
					jActionFrameEvent = new JActionFrameEventColorChange_Hair();
					break;
				case eActionScriptFrameEventType.ColorChange_C1:
					jActionFrameEvent = new JActionFrameEventColorChange_C1();
					break;
				case eActionScriptFrameEventType.ColorChange_C2:
					jActionFrameEvent = new JActionFrameEventColorChange_C2();
					break;
				case eActionScriptFrameEventType.ColorChange_C3:
					jActionFrameEvent = new JActionFrameEventColorChange_C3();
					break;
				case eActionScriptFrameEventType.ColorChange_C4:
					jActionFrameEvent = new JActionFrameEventColorChange_C4();
					break;
				case eActionScriptFrameEventType.ColorChange_C5:
					jActionFrameEvent = new JActionFrameEventColorChange_C5();
					break;
				case eActionScriptFrameEventType.ColorChange_C6:
					jActionFrameEvent = new JActionFrameEventColorChange_C6();
					break;
				case eActionScriptFrameEventType.EnableCharacterShadow:
					jActionFrameEvent = new JActionFrameEventEnableCharacterShadow();
					break;
				case eActionScriptFrameEventType.PlayerValue:
					jActionFrameEvent = new JActionFrameEventPlayerValue();
					break;
				case eActionScriptFrameEventType.FootstepEffect:
					jActionFrameEvent = new JActionFrameEventFootstepEffect();
					break;
				case eActionScriptFrameEventType.GroundHitEffect:
					jActionFrameEvent = new JActionFrameEventGroundHitEffect();
					break;
				case eActionScriptFrameEventType.PlayerTimer:
					jActionFrameEvent = new JActionFrameEventPlayerTimer();
					break;
				case eActionScriptFrameEventType.OpenChest:
					jActionFrameEvent = new JActionFrameEventOpenChest();
					break;
				case eActionScriptFrameEventType.Fury:
					jActionFrameEvent = new JActionFrameEventFury();
					break;
				case eActionScriptFrameEventType.ProductionEquipment:
					jActionFrameEvent = new JActionFrameEventProductionEquipment();
					break;
				case eActionScriptFrameEventType.AvatarGrabSetting:
					jActionFrameEvent = new JActionFrameEventAvatarGrabSetting();
					break;
				// The wall-climbing members create JActionFrameEventClimbingStart and
				// JActionFrameEventClimbingEnd, without the Wall prefix, while the short-climbing
				// members keep theirs.
				case eActionScriptFrameEventType.WallClimbingStart:
					jActionFrameEvent = new JActionFrameEventClimbingStart();
					break;
				case eActionScriptFrameEventType.WallClimbingEnd:
					jActionFrameEvent = new JActionFrameEventClimbingEnd();
					break;
				case eActionScriptFrameEventType.ShortClimbingStart:
					jActionFrameEvent = new JActionFrameEventShortClimbingStart();
					break;
				case eActionScriptFrameEventType.ShortClimbingEnd:
					jActionFrameEvent = new JActionFrameEventShortClimbingEnd();
					break;
			}
			return jActionFrameEvent;
		}

		public void LoadDataVarList(string pStrMessage, System.Collections.Generic.List<C9AddAttackValue> varList)
		{
		}

		/// <summary>
		/// Reads the attributes shared by all frame events. A node without Frame logs an error
		/// naming pszClassName and returns false before any field changes, so a failed call leaves
		/// the event as it was. On success it reads Frame, ID and NeedID, fills the action-index
		/// list, and calls LoadXMLCopyActionValue last, so an override of that hook already sees
		/// these base fields loaded.
		/// </summary>
		public virtual bool LoadXML(System.Xml.XmlNode pXmlNode, System.Collections.Generic.List<string> lstPreloadEffect, System.Collections.Generic.List<string> lstPreloadSound, string pszClassName = "")
		{
			if (!pXmlNode.HasAttribute("Frame"))
			{
				JLogger.WriteError(string.Format("{0} ( {1} )", "Frame값이 없습니다.", pszClassName));
				return false;
			}
			Frame = pXmlNode.GetAttrInt("Frame", -1);
			ID = pXmlNode.GetAttrInt("ID", -1);
			NeedID = pXmlNode.GetAttrInt("NeedID", -1);
			// The list is passed by ref, so LoadXmlActionIndex may add to it or replace the list
			// object this event holds.
			JActionScript.LoadXmlActionIndex(pXmlNode, ref lstActionIndexHashCode);
			LoadXMLCopyActionValue(pXmlNode);
			return true;
		}

		/// <summary>
		/// Overload without preload lists or a class name; the base version reads nothing from
		/// pXmlNode and simply returns true.
		/// </summary>
		public virtual bool LoadXML(System.Xml.XmlNode pXmlNode)
		{
			return true;
		}

		/// <summary>
		/// Hook called at the end of the main LoadXML; it is empty in the base, so only subclasses
		/// that override it read extra values.
		/// </summary>
		public virtual void LoadXMLCopyActionValue(System.Xml.XmlNode pXmlNode)
		{
		}

		/// <summary>
		/// Virtual hook taking another event and a level; the base does nothing, so on a type that
		/// does not override it neither event changes.
		/// </summary>
		public virtual void CopyActionValue(JActionFrameEvent pFrameEvent, int iLevel)
		{
		}
	}
}

/*
 * Message payload classes derived from JMESSAGE_DATA; a sender fills each one through its setter
 * methods or constructor, and a receiver reads it back through getters.
 * JMESSAGE_NETWORK_SEND_SERVER has no separate field per value: each setter writes a type code to
 * m_iSendType and spreads its values over small arrays in four sub-objects. Several setters share
 * the same slots, so a reader must check GetSendType before choosing which getters to trust. The
 * attack and use-item messages collect up to twelve target IDs through AddTarget, counting with a
 * field that their setters or ResetSize set back to zero.
 */
using System;
using UnityEngine;

namespace Zensator.Game
{
	public class JMESSAGE_REMOVE_ITEM : JMESSAGE_DATA
	{
		public int m_MessageType;
		public JMESSAGE_REMOVE_ITEM_Data Union_Data = new JMESSAGE_REMOVE_ITEM_Data();
		public Int64 m_ItemUID;
		public Int32 m_nDecrCnt;
		public Int32 m_nLeftCnt;
		public Int32 m_nSlot;

		public Int32 m_nGuildStoreTab;
		public byte m_byGrade;

		/// <summary>
		/// Fills the message for removing an item from the inventory. The character UID goes into
		/// Union_Data, and the decrement and remaining counts go into the plain fields.
		/// </summary>
		public void RemoveItemInven(eC9_MESSAGE_REMOVEITEM_TYPE Type, Int64 CharacterUID, Int64 ItemUID, Int32 nDecrCnt, Int32 nLeftCnt)
		{
			m_MessageType = (Int32)Type;
			Union_Data.m_CharacterUID = CharacterUID;
			m_ItemUID = ItemUID;
			m_nDecrCnt = nDecrCnt;
			m_nLeftCnt = nLeftCnt;
		}

		/// <summary>
		/// Reuses the removal fields with other meanings. m_ItemUID holds the destination item,
		/// Union_Data.m_MoveItemUID holds the source item, m_nDecrCnt holds the source count and
		/// m_nLeftCnt holds the destination count.
		/// </summary>
		public void MoveItemStore(eC9_MESSAGE_REMOVEITEM_TYPE Type, Int64 FromItemUID, Int64 ToItemUID, Int32 nFromCnt, Int32 nToCnt, Int32 nSlot)
		{
			m_MessageType = (Int32)Type;
			m_ItemUID = ToItemUID;
			Union_Data.m_MoveItemUID = FromItemUID;
			m_nLeftCnt = nToCnt;
			m_nDecrCnt = nFromCnt;
			m_nSlot = nSlot;
		}

		/// <summary>
		/// Sets only the tab and grade, without touching the message type, so it is meant to be
		/// called alongside one of the setters above.
		/// </summary>
		public void SetGuildStoreInfo(Int32 nTab, byte byGrade)
		{
			m_nGuildStoreTab = nTab;
			m_byGrade = byGrade;
		}
	};

	public class JMESSAGE_GUILD_INVENTORY_ADD_ITEM : JMESSAGE_DATA
	{
		public int m_MessageType;
		public byte m_btTabNo;
		public Int64 m_ItemUID;
		public int m_dwItemKey;
		public Vector3 m_vecPosition;
		public Quaternion m_qt;

		/// <summary>
		/// m_MessageType is always 0 here, whatever the caller passes.
		/// </summary>
		public void SetItem(byte btTabNo, Int64 ItemUID, int dwItemKey, Vector3 vecPosition, Quaternion qt)
		{
			m_MessageType = 0;
			m_btTabNo = btTabNo;
			m_ItemUID = ItemUID;
			m_dwItemKey = dwItemKey;
			m_vecPosition = vecPosition;
			m_qt = qt;
		}
	};

	public class JMESSAGE_GUILD_INVENTORY_REMOVE_ITEM : JMESSAGE_DATA
	{
		public int m_MessageType;
		public Int64 m_ItemUID;
		public bool m_bTakeItem;

		/// <summary>
		/// bTakeItem defaults to false when omitted.
		/// </summary>
		public void SetItem(Int64 ItemUID, bool bTakeItem = false)
		{
			m_MessageType = 0;
			m_ItemUID = ItemUID;
			m_bTakeItem = bTakeItem;
		}
	};

	#region NetworkSendServer
	/// <summary>
	/// Each of the four Data classes has the same shape: two IDs and five two-element arrays. A
	/// single setter uses only a few of these slots.
	/// </summary>
	public class JMESSAGE_NETWORK_SEND_SERVER_DATA1
	{
		public Int64 m_objectID1;
		public Int64 m_itemID1;
		public float[] m_fData1 = new float[2];
		public Int32[] m_iData1 = new Int32[2];
		public bool[] m_bData1 = new bool[2];
		public Int32[] m_dwData1 = new Int32[2];
		public Int32[] m_uiData1 = new Int32[2];
	}

	public class JMESSAGE_NETWORK_SEND_SERVER_Data2
	{
		public Int64 m_objectID2;
		public Int64 m_itemID2;
		public float[] m_fData2 = new float[2];
		public Int32[] m_iData2 = new Int32[2];
		public bool[] m_bData2 = new bool[2];
		public Int32[] m_dwData2 = new Int32[2];
		public Int32[] m_uiData2 = new Int32[2];
	}

	public class JMESSAGE_NETWORK_SEND_SERVER_Data3
	{
		public Int64 m_objectID3;
		public Int64 m_itemID3;
		public float[] m_fData3 = new float[2];
		public Int32[] m_iData3 = new Int32[2];
		public bool[] m_bData3 = new bool[2];
		public Int32[] m_dwData3 = new Int32[2];
		public Int32[] m_uiData3 = new Int32[2];
	}

	public class JMESSAGE_NETWORK_SEND_SERVER_Data4
	{
		public Int64 m_objectID4;
		public Int64 m_itemID4;
		public float[] m_fData4 = new float[2];
		public Int32[] m_iData4 = new Int32[2];
		public bool[] m_bData4 = new bool[2];
		public Int32[] m_dwData4 = new Int32[2];
		public Int32[] m_uiData4 = new Int32[2];
	}

	/// <summary>
	/// A setter overwrites only the slots it uses and leaves earlier values in the others. A getter
	/// that is not paired with the current m_iSendType can therefore return data from a previous
	/// message.
	/// </summary>
	public class JMESSAGE_NETWORK_SEND_SERVER: JMESSAGE_DATA
	{
		public JMESSAGE_NETWORK_SEND_SERVER_DATA1 Data1 = new JMESSAGE_NETWORK_SEND_SERVER_DATA1();
		public JMESSAGE_NETWORK_SEND_SERVER_Data2 Data2 = new JMESSAGE_NETWORK_SEND_SERVER_Data2();
		public JMESSAGE_NETWORK_SEND_SERVER_Data3 Data3 = new JMESSAGE_NETWORK_SEND_SERVER_Data3();
		public JMESSAGE_NETWORK_SEND_SERVER_Data4 Data4 = new JMESSAGE_NETWORK_SEND_SERVER_Data4();

		public Int32 m_iSendType;

		/// <summary>
		/// Send type 0. For a position (1, 2, 3), x and y go to Data1.m_fData1[0] and [1], z goes
		/// to Data2.m_fData2[0], and the rotation goes to Data2.m_fData2[1]. Position and RotationY
		/// read the same slots back.
		/// </summary>
		public void SetMovePC(Vector3 vecPosition, float fRotation, Int32 uiAction)
		{
			m_iSendType = 0;

			Data1.m_fData1[0] = vecPosition.x;
			Data1.m_fData1[1] = vecPosition.y;
			Data2.m_fData2[0] = vecPosition.z;
			Data2.m_fData2[1] = fRotation;
			Data4.m_uiData4[0] = uiAction;
		}

		/// <summary>
		/// Send type 1. The position uses the same slots as SetMovePC, so Position works for this
		/// type too. The object ID is cast to Int32 before it is stored.
		/// </summary>
		public void SetDestroyPhysicsObject(Int64 dwObjectID, Vector3 vecPosition)
		{
			m_iSendType = 1;

			Data1.m_fData1[0] = vecPosition.x;
			Data1.m_fData1[1] = vecPosition.y;
			Data2.m_fData2[0] = vecPosition.z;
			Data4.m_dwData4[0] = (Int32)dwObjectID;
		}

		/// <summary>
		/// Send type 2. The object ID lands in Data4.m_objectID4, which SetTriggerEvent and
		/// SetGMKChangeAction also use for a character ID.
		/// </summary>
		public void SetPickUpItem(Int64 itemObjectID, Int32 dwItemKey)
		{
			m_iSendType = 2;
			
			Data4.m_objectID4 = itemObjectID;
			Data2.m_dwData2[0] = dwItemKey;
		}

		/// <summary>
		/// Send type 3. Convert.ToInt32 stores true as 1 and false as 0. IsSkillActive and
		/// GetItemTYPE both read this slot.
		/// </summary>
		public void SetSkillOnOff(Int32 dwSkillID, bool bActive)
		{
			m_iSendType = 3;

			Data3.m_dwData3[0] = dwSkillID;
			Data2.m_iData2[0] = Convert.ToInt32(bActive);
		}

		/// <summary>
		/// Send type 4. The trigger ID shares Data1.m_dwData1[0] with the item key written by
		/// SetUseSpecialItem.
		/// </summary>
		public void SetTriggerEvent(Int64 characterID, Int32 dwTriggerID, bool bTrigger)
		{
			m_iSendType = 4;
			
			Data1.m_dwData1[0] = dwTriggerID;
			Data4.m_objectID4 = characterID;
			Data2.m_bData2[0] = bTrigger;
		}

		public void SetGMKChangeAction(Int64 characterID, Int32 uiGMKAction, Int32 uiPlayerAction)
		{
			m_iSendType = 5;

			Data4.m_objectID4 = characterID;
			Data1.m_uiData1[0] = uiGMKAction;
			Data1.m_uiData1[1] = uiPlayerAction;
		}

		public void SetUseSpecialItem(Int64 uiItemID, Int32 dwItemKey) //지상에서 특수 아이템을 사용할때
		{
			m_iSendType = 6;
			
			Data1.m_dwData1[0] = dwItemKey;
			Data4.m_itemID4 = uiItemID;
		}

		/// <summary>
		/// Send type 7. The distance occupies Data1.m_fData1[0], which also holds the x coordinate
		/// for types 0 and 1.
		/// </summary>
		public void SetFallDamage(float fFallDistance)
		{
			m_iSendType = 7;
			Data1.m_fData1[0] = fFallDistance;
		}


		/// <summary>
		/// Casts the stored integer straight to the enum, so setter codes 0 to 7 must match the
		/// enum values in that order.
		/// </summary>
		public eC9_NETWORK_SEND_SERVER_TYPE GetSendType()
		{
			return (eC9_NETWORK_SEND_SERVER_TYPE) m_iSendType;
		}

		public Vector3 Position
		{
			get { return new Vector3(Data1.m_fData1[0], Data1.m_fData1[1], Data2.m_fData2[0]); }
		}

		public float RotationY { get { return Data2.m_fData2[1]; } }
		/// <summary>
		/// Widens the Int32 action code stored by SetMovePC to Int64.
		/// </summary>
		public Int64 GetAction() { return Data4.m_uiData4[0]; }

		public Int32 GetPhysicsObjectID() { return Data4.m_dwData4[0]; }

		public Int64 GetItemObjectID() { return Data4.m_objectID4; }
		/// <summary>
		/// Returns the same field as GetItemObjectID.
		/// </summary>
		public Int64 GetObjectID() { return Data4.m_objectID4; }
		public Int32 GetItemCount() { return Data3.m_iData3[0]; }
		public Int64 GetItemID() { return Data4.m_itemID4; }
		public bool IsItemEquip() { return Data3.m_bData3[0]; }
		public Int32 GetItemTYPE() { return Data2.m_iData2[0]; }

		/// <summary>
		/// Reads the slot that SetSkillOnOff fills with the skill ID, so it shares storage with
		/// GetSkillID.
		/// </summary>
		public Int32 GetPortalKey() { return Data3.m_dwData3[0]; }

		public Int32 GetSkillID() { return Data3.m_dwData3[0]; }
		/// <summary>
		/// Convert.ToBoolean maps any nonzero value to true.
		/// </summary>
		public bool IsSkillActive() { return Convert.ToBoolean(Data2.m_iData2[0]); }

		public Int32 GetGMKAction() { return Data1.m_uiData1[0]; }
		public Int32 GetPlayerAction() { return Data1.m_uiData1[1]; }

		public Int32 GetPickItemKey() { return Data2.m_dwData2[0]; }

		public Int32 GetItemKey() { return Data1.m_dwData1[0]; }
	
		public Int32 GetTriggerID() {return Data1.m_dwData1[0];}
		public bool IsTrigger() {return Data2.m_bData2[0];}

		public float GetFallDistance() { return Data1.m_fData1[0]; }
	}

	/// <summary>
	/// 마을에서 사용
	/// </summary>
	class JMESSAGE_NETWORK_SEND_SERVER_VILLAGE_ACTION: JMESSAGE_DATA
	{
		public Vector3 m_vecPostion;
		public float m_fRotation;
		public Int64 m_uiActionCode;
		public Vector3 m_vecViewToward;
		public Int64 m_ddNowInputState;
		public bool m_bAction;

		/// <summary>
		/// bAction defaults to false. The other values are copied into fields one to one.
		/// </summary>
		public JMESSAGE_NETWORK_SEND_SERVER_VILLAGE_ACTION(Vector3 vecPosition, float fRotation, Int64 uiAction, Vector3 vecViewToward, Int64 ddwNowInputState ,bool bAction = false)
		{
			m_vecPostion = vecPosition;
			m_fRotation = fRotation;
			m_uiActionCode = uiAction;
			m_vecViewToward = vecViewToward;
			m_ddNowInputState = ddwNowInputState;
			m_bAction = bAction;
		}
	}

	/// <summary>
	/// In the attack message, the four floats hold a position and a rotation for SetUseSkill. Int
	/// slot 0 holds the hand type and int slot 1 holds the skill index.
	/// </summary>
	public class JMESSAGE_NETWORK_SEND_SERVER_ATTACK_Data
	{
		public float[] m_fData = new float[4];
		public Int32[] m_iData = new Int32[4];
	}

	class JMESSAGE_NETWORK_SEND_SERVER_ATTACK : JMESSAGE_DATA		
	{
		public Int64 m_AttackerID;
		/// <summary>
		/// Fixed capacity of twelve targets, of which the first m_iCount entries are valid.
		/// </summary>
		public Int64[] m_TargetList = new Int64[12]; 
		public Int32 m_dwSkillID;
		public JMESSAGE_NETWORK_SEND_SERVER_ATTACK_Data Union_Data = new JMESSAGE_NETWORK_SEND_SERVER_ATTACK_Data();

		public byte m_bAttack;
		/// <summary>
		/// Holds the enum member's name as text, produced by ToString in the setters and parsed
		/// back by GetAttackType.
		/// </summary>
		public String m_AttackType;  // eC9_NETWORK_SEND_SERVER_ATTACK_TYPE
		public byte m_iCount;
		public byte m_HitType;

		/// <summary>
		/// Convert.ToByte throws OverflowException for values outside 0 to 255.
		/// </summary>
		public void SetHitType(Int32 iType)
		{
			m_HitType = Convert.ToByte(iType);
		}

		public void SetAttackNormalAttack(Int64 attackerID, Int32 iHandType)
		{
			m_AttackType = eC9_NETWORK_SEND_SERVER_ATTACK_TYPE.C9NSSAT_NORMAL_ATTACK.ToString();			
			m_AttackerID = attackerID;
			Union_Data.m_iData[0] = iHandType;
			m_iCount = 0;
			m_HitType = 0;
		}

		public void ResetSize()
		{
			m_iCount = 0;
		}

		/// <summary>
		/// Writes at index m_iCount and then increments it. Call it after a setter or ResetSize has
		/// zeroed the count. A thirteenth target throws IndexOutOfRangeException.
		/// </summary>
		public void AddTarget(Int64 uid)
		{
			m_TargetList[(Int32)m_iCount] = uid;
			m_iCount++;
		}

		/// <summary>
		/// Unlike the other attack setters, this one does not zero m_iCount, so targets added
		/// before remain counted.
		/// </summary>
		public void SetAttackNormalRangeStart(Int64 attackerID, Int32 iHandType)
		{
			m_AttackType = eC9_NETWORK_SEND_SERVER_ATTACK_TYPE.C9NSSAT_NORMAL_RANGE_START.ToString();
			m_AttackerID = attackerID;
			Union_Data.m_iData[0] = iHandType;
			m_HitType = 0;
		}

		public void SetAttackNormalRangeAttack(Int64 attackerID, Int32 iHandType)
		{
			m_AttackType = eC9_NETWORK_SEND_SERVER_ATTACK_TYPE.C9NSSAT_NORMAL_RANGE_ATTACK.ToString();
			m_AttackerID = attackerID;
			Union_Data.m_iData[0] = iHandType;
			m_iCount = 0;
			m_HitType = 0;
		}

		public void SetAttackActionSkillStart(Int64 attackerID, Int32 dwSkillID)
		{
			m_AttackType = eC9_NETWORK_SEND_SERVER_ATTACK_TYPE.C9NSSAT_ACTION_SKILL_START.ToString();
			m_AttackerID = attackerID;
			m_iCount = 0;
			m_dwSkillID = dwSkillID;
			m_HitType = 0;
		}

		public void SetAttackActionSkillAttack(Int64 attackerID, Int32 dwSkillID, Int32 iSkillIndex)
		{
			m_AttackType = eC9_NETWORK_SEND_SERVER_ATTACK_TYPE.C9NSSAT_ACTION_SKILL_ATTACK.ToString();
			m_AttackerID = attackerID;
			m_iCount = 0;
			m_dwSkillID = dwSkillID;
			Union_Data.m_iData[1] = iSkillIndex;
			m_HitType = 0;
		}

		/// <summary>
		/// Packs the position into float slots 0 to 2 and the rotation into slot 3, which Position
		/// and RotationY read.
		/// </summary>
		public void SetUseSkill(eC9_NETWORK_SEND_SERVER_ATTACK_TYPE skillType, Int64 attackerID, Int32 dwSkillID, Vector3 vecPosition, float fRotation)
		{
			m_AttackType = skillType.ToString();
			m_AttackerID = attackerID;
			Union_Data.m_fData[0] = vecPosition.x;
			Union_Data.m_fData[1] = vecPosition.y;
			Union_Data.m_fData[2] = vecPosition.z;
			Union_Data.m_fData[3] = fRotation;
			m_iCount = 0;
			m_dwSkillID = dwSkillID;
			m_HitType = 0;
		}

		public eC9_NETWORK_SEND_SERVER_ATTACK_TYPE GetAttackType()
		{
			eC9_NETWORK_SEND_SERVER_ATTACK_TYPE attackType = eC9_NETWORK_SEND_SERVER_ATTACK_TYPE.C9NSSAT_NONE;
			// If the string is null or is not a member name, TryParse returns false and sets
			// attackType to the enum's zero value.
			Enum.TryParse(m_AttackType, out attackType);
			return attackType;
		}
		public Int32 GetHandType() { return Union_Data.m_iData[0]; }

		public Int32 GetSkillIndex() { return Union_Data.m_iData[1]; }

		public Vector3 Position
		{
			get { return new Vector3(Union_Data.m_fData[0], Union_Data.m_fData[1], Union_Data.m_fData[2]); }
		}

		public float RotationY { get { return Union_Data.m_fData[3]; } }
	}

	/// <summary>
	/// USE_ITEM 용으로 사용
	/// </summary>
	class JMESSAGE_NETWORK_SEND_SERVER_USE_ITEM : JMESSAGE_DATA
	{
		public Int64 m_ItemUID;
		public Int32 m_dwItemKey;
		public Vector3 m_vecPosition;
		public float m_fDir;
		/// <summary>
		/// Same twelve-slot limit as the attack message. m_iCount here is a short.
		/// </summary>
		public Int64[] m_TargetList = new Int64[12];
		public short m_UseType;
		public short m_iCount;
		public bool m_bUseSpecialItem;

		/// <summary>
		/// Stores the enum as a short, and GetUseType casts it back. The target count starts at
		/// zero, so AddTarget can be called right after construction.
		/// </summary>
		public JMESSAGE_NETWORK_SEND_SERVER_USE_ITEM(eC9_NETWORK_SEND_SERVER_ATTACK_TYPE useType, Int64 ItemUID, Int32 dwItemKey, Vector3 vecPosition, float fRoation, bool bUseSpecialItem = false)
		{
			m_UseType = (short)useType;
			m_ItemUID = ItemUID;
			m_dwItemKey = dwItemKey;
			m_iCount = 0;
			m_vecPosition = vecPosition;
			m_fDir = fRoation;
			m_bUseSpecialItem = bUseSpecialItem;
		}

		public void ResetSize()
		{
			m_iCount = 0;
		}
		
		/// <summary>
		/// Behaves like the attack message's AddTarget: it writes at the current count, then
		/// increments, and throws past twelve targets.
		/// </summary>
		public void AddTarget(Int64 uid)
		{
			m_TargetList[(Int32)m_iCount] = uid;
			m_iCount++;
		}

		public eC9_NETWORK_SEND_SERVER_ATTACK_TYPE GetUseType()
		{
			return (eC9_NETWORK_SEND_SERVER_ATTACK_TYPE)m_UseType;
		}
	}
	#endregion
}

/*
 * Defines the message payloads that game code passes around as JMESSAGE_DATA objects: a
 * mission-result tally, a match popup toggle, item equip and add records, and four "process
 * engine" messages with one to four parameter blocks. Each engine message holds an integer type
 * code plus blocks of fixed two-element arrays. A Set method writes the type code and certain
 * slots, and the matching Get methods read those same slots back, so a setter and its getters must
 * agree on slot positions. Getters for different message types often read the same slot, so a
 * receiver has to check GetMessageType before choosing which getters to call. Setters write only
 * their own slots, so a reused instance keeps every other slot as it was.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JMESSAGE_MISSION_RESULT : JMESSAGE_DATA
    {
        /// <summary>
        /// Each field holds its constructor argument unchanged; nothing here is computed from other
        /// fields, so m_iTotalExp and m_iTotalGold are whatever the caller passed, not sums of the
        /// bonus fields.
        /// </summary>
        public int m_iKillCount;
        public int m_iSKillCount;
        public int m_iSpeedKillCount;
        public int m_iComboCount;
        public int m_iStyleCount;
        public int m_iRank;
        public int m_iPcZone;
        public int m_iGuildBonus;
        public int m_iArtisanBonus;
        public int m_iIntrusionBonus;
        public int m_iMentorBonus;
        public int m_iBaseExp;
        public int m_iTotalExp;
        public int m_iTotalGold;

        /// <summary>
        /// Fourteen int parameters are copied by position. Because they all share one type, passing
        /// two in swapped order still compiles and silently mislabels the values, so call sites
        /// must follow this exact order.
        /// </summary>
        public JMESSAGE_MISSION_RESULT(int iKill, int iSkill, int iSpeedKill, int iCombo, int iStyle, int iRank, int iPcZone, int iGuildBonus, int iArtisanBonus, int iIntrusionBonus, int iMentorBonus,
                                        int iBaseExp, int iTotalExp, int iTotalGold)
        {
            this.m_iKillCount = iKill;
            this.m_iSKillCount = iSkill;
            this.m_iSpeedKillCount = iSpeedKill;
            this.m_iComboCount = iCombo;
            this.m_iStyleCount = iStyle;
            this.m_iRank = iRank;
            this.m_iPcZone = iPcZone;
            this.m_iGuildBonus = iGuildBonus;
            this.m_iArtisanBonus = iArtisanBonus;
            this.m_iIntrusionBonus = iIntrusionBonus;
            this.m_iMentorBonus = iMentorBonus;
            this.m_iBaseExp = iBaseExp;
            this.m_iTotalExp = iTotalExp;
            this.m_iTotalGold = iTotalGold;
        }
    }
    
    public class JMESSAGE_MATCH_UI : JMESSAGE_DATA // 멀티 UI 팝업 메시지
    {
        public bool m_bShow;	// 출력/비출력 설정
        public string m_wstrTitle;	// 팝업 타이틀 내용
        /// <summary>
        /// Stores both values as given; a null title is kept as null.
        /// </summary>
        public JMESSAGE_MATCH_UI(bool bShow, string pTitle)
        {
            m_bShow = bShow;
            m_wstrTitle = pTitle;
        }
    }

    /// <summary>
    /// Carries only a type code and has no payload blocks, so a receiver learns everything from
    /// GetMessageType.
    /// </summary>
    internal class JMESSAGE_PROCESS_ENGINE_TYPE : JMESSAGE_DATA
    {
        public int	m_iMesType; // protobuf 처리시 문제수정을 위해
        /// <summary>
        /// Casting an int to an enum is unchecked in C#, so a code with no matching member is
        /// returned as that raw number rather than throwing.
        /// </summary>
        public eC9_MESSAGE_PROCESS_ENGINE_TYPE_TYPE GetMessageType() { return (eC9_MESSAGE_PROCESS_ENGINE_TYPE_TYPE)m_iMesType; }
    }
    
    /// <summary>
    /// Single parameter block for JMESSAGE_PROCESS_ENGINE_PARAM1. Every array has exactly two
    /// elements, so only indices 0 and 1 are valid and index 2 throws IndexOutOfRangeException.
    /// </summary>
    public class JMESSAGE_PROCESS_ENGINE_PARAM1_Data1
    {
        public long m_CharacterID1;
        public long m_ItemID1;

        public int[] m_dwData1 = new int[2];
        public bool[] m_bData1 = new bool[2];
        public int[] m_iData1 = new int[2];
        public float[] m_fData1 = new float[2];
    }

    internal class JMESSAGE_PROCESS_ENGINE_PARAM1 : JMESSAGE_DATA
    {
        public int m_iMesType;

        /// <summary>
        /// Sets the type code first so a receiver dispatching on GetMessageType knows to read the
        /// count through GetFuryValue. For example, SetFuryValue(3) on a fresh instance leaves
        /// m_iData1 as {3, 0}.
        /// </summary>
        public void SetFuryValue(int iFuryCount)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM1_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM1_TYPE_RECEIVE_C2S_UPDATE_FURY_COUNT;
            Union_Data1.m_iData1[0] = iFuryCount;
        }

        /// <summary>
        /// Returns Union_Data1.m_CharacterID1. No method of this class writes that slot, so it is 0
        /// on a new instance unless outside code assigns the field directly.
        /// </summary>
        public long GetCharacterID()
        {
            return Union_Data1.m_CharacterID1;
        }

        public int GetFuryValue()
        {
            return Union_Data1.m_iData1[0];
        }

        public eC9_MESSAGE_PROCESS_ENGINE_PARAM1_TYPE GetMessageType()
        {
            return (eC9_MESSAGE_PROCESS_ENGINE_PARAM1_TYPE)m_iMesType;
        }

        /// <summary>
        /// Created by a field initializer, which runs before any constructor body, so the setters
        /// above can write into it even though it is declared after them.
        /// </summary>
        public JMESSAGE_PROCESS_ENGINE_PARAM1_Data1 Union_Data1 = new JMESSAGE_PROCESS_ENGINE_PARAM1_Data1();
    }

    /// <summary>
    /// First of the two PARAM2 blocks. It adds a long slot and an m_uiData1 array to the PARAM1
    /// layout, and each array is again fixed at two elements.
    /// </summary>
    public class JMESSAGE_PROCESS_ENGINE_PARAM2_Data1
    {
        public long m_CharacterID1;
        public long m_ItemID1;
        public long m_ddwData1;

        public int[] m_dwData1 = new int[2];
        public bool[] m_bData1 = new bool[2];
        public int[] m_iData1 = new int[2];
        public float[] m_fData1 = new float[2];
        public int[] m_uiData1 = new int[2];
    }

    public class JMESSAGE_PROCESS_ENGINE_PARAM2_Data2
    {
        public long m_CharacterID2;
        public long m_ItemID2;
        public long m_ddwData2;

        public int[] m_dwData2 = new int[2];
        public bool[] m_bData2 = new bool[2];
        public int[] m_iData2 = new int[2];
        public float[] m_fData2 = new float[2];
        public int[] m_uiData2 = new int[2];
    }

    /// <summary>
    /// Two-block engine message. Each Set method picks one type code and writes particular slots of
    /// Union_Data1 and Union_Data2. The getters are positional views over those slots, so several
    /// alias one slot: GetTargetID, GetAttackerID, GetProcessID and GetTeamID all read
    /// m_CharacterID2, and only the one matching the current type code is meaningful.
    /// </summary>
    internal class JMESSAGE_PROCESS_ENGINE_PARAM2 : JMESSAGE_DATA
    {
        public int m_iMesType;
        /// <summary>
        /// The long action code is narrowed to int before storage, and GetActionCode widens it
        /// back. Only values inside int range round-trip; in an unchecked context 4,294,967,297 is
        /// stored as 1. The default 0 stores 0.
        /// </summary>
        public void SetDeadAction(long characterID, long uiActionCode = 0)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_DEAD_CHARACTER_ACTION;
            Union_Data1.m_CharacterID1 = characterID;
            Union_Data2.m_uiData2[0] = (int)uiActionCode;
        }

        public void SetCheckTargetID(long characterID, long targetID)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_C2S_START_COUNTATTACK;
            Union_Data1.m_CharacterID1 = characterID;
            Union_Data2.m_CharacterID2 = targetID;
            // Convert.ToByte(true) yields 1. This setter marks both inherited flags, m_bFromNetOk
            // and m_bSendTCP, whereas several other setters pair m_bFromNetOk with m_iSendCount
            // instead.
            m_bFromNetOk = System.Convert.ToByte(true);
            m_bSendTCP = System.Convert.ToByte(true);
        }

        /// <summary>
        /// Writes no character ID. The object ID goes to m_dwData1[0], which GetPhysicsObjectID
        /// reads, and the rotation goes to m_fData2[0], which GetYRotatioin reads.
        /// </summary>
        public void SetDestroyPhysicsObject(int objectID, float fYRotatioin)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_C2S_REQ_BREAKABLE_OBJ;
            Union_Data1.m_dwData1[0] = objectID;
            Union_Data2.m_fData2[0] = fYRotatioin;
            m_bFromNetOk = System.Convert.ToByte(true);
            // Sets the inherited m_iSendCount to 2 alongside m_bFromNetOk. The pickup, stun,
            // stand-up and throw setters use the same pair.
            m_iSendCount = 2;
        }

        /// <summary>
        /// The character ID goes to the first block and the object ID to the second block's
        /// m_dwData2[0]. It uses the same inherited flag pair as SetDestroyPhysicsObject.
        /// </summary>
        public void SetPickPhysicsObject(long characterID, int objectID)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_C2S_REQ_PICKUP_PHYSICS_OBJ;
            Union_Data1.m_CharacterID1 = characterID;
            Union_Data2.m_dwData2[0] = objectID;
            m_bFromNetOk = System.Convert.ToByte(true);
            m_iSendCount = 2;
        }

        /// <summary>
        /// Booleans are stored as ints through Convert.ToInt32, giving 1 for true and 0 for false.
        /// IsSkillActive and IsSkillFailed convert back with Convert.ToBoolean, which treats any
        /// nonzero value as true. For example, SetSkillOnOff(50, true) leaves m_iData2 as {1, 0};
        /// these are also the slots GetHp, GetMp and GetItemSealCnt read.
        /// </summary>
        public void SetSkillOnOff(int dwSkillID, bool bActive, bool bFailed = false)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_S2C_ANI_SKILL_APPLIED;
            Union_Data1.m_dwData1[0] = dwSkillID;
            Union_Data2.m_iData2[0] = System.Convert.ToInt32(bActive);
            Union_Data2.m_iData2[1] = System.Convert.ToInt32(bFailed);
        }

        public void SetStunValue(long characterID, int iStunType, float fStunRemainTime)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_C2S_RESULT_FOR_STUN;
            Union_Data1.m_CharacterID1 = characterID;
            // The stun type is an int held in a float slot, and GetStunType casts it back by
            // truncation. This is exact for whole numbers up to 16,777,216 in magnitude, the limit
            // of a float's 24-bit significand.
            Union_Data2.m_fData2[0] = iStunType;
            Union_Data2.m_fData2[1] = fStunRemainTime;
            m_bFromNetOk = System.Convert.ToByte(true);
            m_iSendCount = 2;
        }

        public void SetChangeTeamID(long characterID, long teamID)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_S2C_CHANGE_TEAM;
            Union_Data1.m_CharacterID1 = characterID;
            // The team ID shares m_CharacterID2 with the target, attacker and process IDs;
            // GetTeamID reads it back.
            Union_Data2.m_CharacterID2 = teamID;
        }

        public void SetDeleteCharacter(long characterID, bool bExit = false)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_S2C_GAME_ERASE_OBJECT;
            Union_Data1.m_CharacterID1 = characterID;
            // IsExit reads this flag back. When the default is used it stays false.
            Union_Data2.m_bData2[0] = bExit;
        }

        public void SetChangeItemFlag(long ItemID, int nFlag)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_S2C_CHANGE_ITEM_FLAG;
            Union_Data1.m_ItemID1 = ItemID;
            // The flag shares m_uiData2[0] with the action code from SetDeadAction, so GetItemFlag
            // and GetActionCode return the same number on any instance.
            Union_Data2.m_uiData2[0] = nFlag;
        }

        public void SetChangeItemSealCount(long ItemID, int nSealCnt)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_S2C_CHANGE_ITEM_SEALCOUNT;
            Union_Data1.m_ItemID1 = ItemID;
            // GetItemSealCnt reads this slot back. It is also m_iData2[0], where SetSkillOnOff
            // stores its active flag.
            Union_Data2.m_iData2[0] = nSealCnt;
        }
        // 기간테이프 개봉시 아이템 만료일 갱신
        public void SetChangeItemDateEnd(long ItemID, int nEndDate64)
        {
            // The int end date is widened into the long m_ItemID2 slot of the second block, so
            // GetEndDate returns the same value as a long. The item UID stays in the first block
            // for GetItemUID.
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE_RECEIVE_S2C_CHANGE_ITEM_END_DATE;
            Union_Data1.m_ItemID1 = ItemID;
            Union_Data2.m_ItemID2 = nEndDate64;
        }

        public long GetItemUID()
        {
            return Union_Data1.m_ItemID1;
        }
        public int GetItemFlag()
        {
            return Union_Data2.m_uiData2[0];
        }
        public int GetItemSealCnt()
        {
            return Union_Data2.m_iData2[0];
        }


        public long GetCharacterID()
        {
            return Union_Data1.m_CharacterID1;
        }

        public long GetTargetID()
        {
            return Union_Data2.m_CharacterID2;
        }

        /// <summary>
        /// Reads the same slot as GetTargetID, so after SetCheckTargetID both return the target ID.
        /// </summary>
        public long GetAttackerID()
        {
            return Union_Data2.m_CharacterID2;
        }

        public long GetProcessID()
        {
            return Union_Data2.m_CharacterID2;
        }

        public int GetPhysicsObjectID()
        {
            return Union_Data1.m_dwData1[0];
        }

        public float GetYRotatioin()
        {
            return Union_Data2.m_fData2[0];
        }

        public long GetActionCode()
        {
            return Union_Data2.m_uiData2[0];
        }

        public int GetHp()
        {
            return Union_Data2.m_iData2[0];
        }

        public int GetMp()
        {
            return Union_Data2.m_iData2[1];
        }

        public int GetAbnormalType()
        {
            return Union_Data2.m_dwData2[0];
        }

        public int GetSkillID()
        {
            return Union_Data1.m_dwData1[0];
        }

        public bool IsSkillActive()
        {
            return System.Convert.ToBoolean(Union_Data2.m_iData2[0]);
        }

        public bool IsSkillFailed()
        {
            return System.Convert.ToBoolean(Union_Data2.m_iData2[1]);
        }

        public int GetStunType()
        {
            return (int)Union_Data2.m_fData2[0];
        }

        public float GetStunRemainTime()
        {
            return Union_Data2.m_fData2[1];
        }

        /// <summary>
        /// GetFrameEventIndex and GetBlendTime both read m_uiData2[1], so they always return the
        /// same number.
        /// </summary>
        public int GetFrameEventIndex()
        {
            return Union_Data2.m_uiData2[1];
        }

        public int GetBlendTime()
        {
            return Union_Data2.m_uiData2[1];
        }

        public long GetTeamID()
        {
            return Union_Data2.m_CharacterID2;
        }

        public long GetEndDate()
        {
            return Union_Data2.m_ItemID2;
        }

        public bool IsExit()
        {
            return Union_Data2.m_bData2[0];
        }

        /// <summary>
        /// Uses the same unchecked enum cast as the other GetMessageType methods, so an undefined
        /// code comes back as its raw number.
        /// </summary>
        public eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE GetMessageType()
        {
            return (eC9_MESSAGE_PROCESS_ENGINE_PARAM2_TYPE)m_iMesType;
        }

        /// <summary>
        /// Both blocks are allocated per instance by initializers, so a new message never has null
        /// blocks. A reused instance keeps any slots that earlier Set calls wrote.
        /// </summary>
        public JMESSAGE_PROCESS_ENGINE_PARAM2_Data1 Union_Data1 = new JMESSAGE_PROCESS_ENGINE_PARAM2_Data1();
        public JMESSAGE_PROCESS_ENGINE_PARAM2_Data2 Union_Data2 = new JMESSAGE_PROCESS_ENGINE_PARAM2_Data2();
    }

    /// <summary>
    /// PARAM3 blocks follow the same two-element layout. Data3 adds m_CharacterID3, which only
    /// SetProcessTargetID fills.
    /// </summary>
    public class JMESSAGE_PROCESS_ENGINE_PARAM3_Data1
    {
        public long m_CharacterID1;
        public long m_ItemID1;

        public int[] m_dwData1 = new int[2];
        public bool[] m_bData1 = new bool[2];
        public int[] m_iData1 = new int[2];
        public float[] m_fData1 = new float[2];
        public int[] m_uiData1 = new int[2];
    }

    public class JMESSAGE_PROCESS_ENGINE_PARAM3_Data2
    {
        public long m_CharacterID2;
        public long m_ItemID2;

        public int[] m_dwData2 = new int[2];
        public bool[] m_bData2 = new bool[2];
        public int[] m_iData2 = new int[2];
        public float[] m_fData2 = new float[2];
        public int[] m_uiData2 = new int[2];
    }

    public class JMESSAGE_PROCESS_ENGINE_PARAM3_Data3
    {
        public  long m_CharacterID3;
        public  long m_ItemID3;

        public int[] m_dwData3 = new int[2];
        public bool[] m_bData3 = new bool[2];
        public int[] m_iData3 = new int[2];
        public float[] m_fData3 = new float[2];
        public int[] m_uiData3 = new int[2];
    }

    /// <summary>
    /// Three-block engine message. Setters spread up to five values across the blocks, two per
    /// array, and getters rebuild them. GetPos, for example, joins m_fData2[0], m_fData2[1] and
    /// m_fData3[0] into one Vector3.
    /// </summary>
    internal class JMESSAGE_PROCESS_ENGINE_PARAM3 : JMESSAGE_DATA
    {
        public int m_iMesType;

        /// <summary>
        /// The current key goes to m_dwData2[0] and the previous key to m_dwData2[1], which
        /// GetEquipSupplyItemKey and GetEquipPreSupplyItemKey read. The count and supply type go to
        /// m_iData3 for GetEquipSupplyItemCnt and GetEquipSupplyItemTYPE.
        /// </summary>
        public void SetChangeEquipStackItem(long characterID, int dwItemKey, int nItemCnt, byte SupplyItemType, int dwpreItemKey)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_CHANGE_EQUIP_STACK_ITEM;
            Union_Data1.m_CharacterID1 = characterID;
            Union_Data2.m_dwData2[0] = dwItemKey;
            Union_Data2.m_dwData2[1] = dwpreItemKey;
            Union_Data3.m_iData3[0] = nItemCnt;
            // The byte supply type widens to int here, and GetEquipSupplyItemTYPE narrows it to
            // short. Every byte value from 0 to 255 fits both types, so it comes back unchanged.
            Union_Data3.m_iData3[1] = SupplyItemType;
        }

        /// <summary>
        /// Keys and counts are laid out across blocks: keys in m_dwData2[0] and [1], counts in
        /// m_iData3[0] and [1]. These match GetMagicItemKey, GetShootItemKey, GetMagicItemCnt and
        /// GetShootItemCnt.
        /// </summary>
        public void SetChangeCountStackItem(long characterID, int dwMagicItemKey, int nMagicItemCnt, int dwShootItemKey, int nShootItemCnt)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_CHANGE_COUNT_STACK_ITEM;
            Union_Data1.m_CharacterID1 = characterID;
            Union_Data2.m_dwData2[0] = dwMagicItemKey;
            Union_Data2.m_dwData2[1] = dwShootItemKey;
            Union_Data3.m_iData3[0] = nMagicItemCnt;
            Union_Data3.m_iData3[1] = nShootItemCnt;
        }

        public void SetEventObjectAction(long eventObjectId, long eventPlayerID, long uiEventAIAction, long uiPlayerAction)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_C2S_REQ_EVENT_ACTION;
            Union_Data1.m_CharacterID1 = eventObjectId;
            Union_Data2.m_CharacterID2 = eventPlayerID;
            // Both long action codes are narrowed to int, and GetEventAIAction and GetPlayerAction
            // widen them back, so values outside int range do not round-trip.
            Union_Data3.m_uiData3[0] = (int)uiEventAIAction;
            Union_Data3.m_uiData3[1] = (int)uiPlayerAction;
        }

        public void SetTargetDamage(long attackerId, long targetID, int iDamage)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_PUBLIC_ACTION_HIT_REACT;
            Union_Data1.m_CharacterID1 = attackerId;
            Union_Data2.m_CharacterID2 = targetID;
            // Damage sits in m_uiData3[0], the same slot GetEventAIAction reads; GetDamage returns
            // it unchanged.
            Union_Data3.m_uiData3[0] = iDamage;
        }

        /// <summary>
        /// HP and MP go to the second block and their maxima to the third, so GetHp, GetMp,
        /// GetMaxHp and GetMaxMp read m_iData2[0], m_iData2[1], m_iData3[0] and m_iData3[1]. The
        /// same slots back GetLevel, GetExp and GetMaxExp.
        /// </summary>
        public void SetHPMP(long characterID, int iHP, int iMP, int iMaxHP, int iMaxMP)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_RESP_INITIAL_STATUS;
            Union_Data1.m_CharacterID1 = characterID;
            Union_Data2.m_iData2[0] = iHP;
            Union_Data2.m_iData2[1] = iMP;
            Union_Data3.m_iData3[0] = iMaxHP;
            Union_Data3.m_iData3[1] = iMaxMP;
        }

        public void SetProcessTargetID(long characterID, long targetID, long processID)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_TARGET_CHANGE;
            Union_Data1.m_CharacterID1 = characterID;
            Union_Data2.m_CharacterID2 = targetID;
            Union_Data3.m_CharacterID3 = processID;
            // Marks both inherited flags with 1, the same pair that SetCheckTargetID,
            // SetCatchAction and SetPushPullAction set.
            m_bSendTCP = System.Convert.ToByte(true);
            m_bFromNetOk = System.Convert.ToByte(true);
        }

        /// <summary>
        /// A position and heading fill four float slots. SetMovePosition(id, (1, 2, 3), 90) stores
        /// m_fData2 = {1, 2} and m_fData3 = {3, 90}, so GetPos returns (1, 2, 3) and GetDir returns
        /// 90.
        /// </summary>
        public void SetMovePosition(long characterID, Vector3 vecPos, float fDir)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_MOVE_POS_TYPE;
            Union_Data1.m_CharacterID1 = characterID;
            Union_Data2.m_fData2[0] = vecPos.x;
            Union_Data2.m_fData2[1] = vecPos.y;
            Union_Data3.m_fData3[0] = vecPos.z;
            Union_Data3.m_fData3[1] = fDir;
        }

        public void SetThreat(long characterID, long attackerID, int iThreat)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_C2S_REQ_ADD_THREAT;
            Union_Data1.m_CharacterID1 = characterID;
            Union_Data2.m_CharacterID2 = attackerID;
            // GetThreatID reads the attacker from m_CharacterID2, and GetAddThreat reads the
            // amount from m_iData3[0].
            Union_Data3.m_iData3[0] = iThreat;
        }

        public void SetCatchAction(long characterID, long attackerID, int nCatchIndex)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_S2C_CATCH_ACTION;
            // The roles are swapped relative to the parameter order: the attacker goes to the
            // first block and the caught character to the second. As a result GetAttackerID
            // returns attackerID, GetTargetID returns characterID, and GetCatchIndex reads the
            // index from m_iData3[0].
            Union_Data1.m_CharacterID1 = attackerID;
            Union_Data2.m_CharacterID2 = characterID;
            Union_Data3.m_iData3[0] = nCatchIndex;
            m_bFromNetOk = System.Convert.ToByte(true);
            m_bSendTCP = System.Convert.ToByte(true);
        }

        /// <summary>
        /// The 2D direction fills m_fData2, and the fall velocity and move speed fill m_fData3.
        /// GetPushPullDir, GetPushPullFallVelocity and GetPushPullMoveSpeed read them back.
        /// </summary>
        public void SetPushPullAction(long characterID, Vector2 vecDir, float fFallVelocity, float fMoveSpeed)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE_RECEIVE_C2S_PUSHPULL_ACTION;
            Union_Data1.m_CharacterID1 = characterID;
            Union_Data2.m_fData2[0] = vecDir.x;
            Union_Data2.m_fData2[1] = vecDir.y;
            Union_Data3.m_fData3[0] = fFallVelocity;
            Union_Data3.m_fData3[1] = fMoveSpeed;
            m_bFromNetOk = System.Convert.ToByte(true);
            m_bSendTCP = System.Convert.ToByte(true);
        }

        public long GetCharacterID()
        {
            return Union_Data1.m_CharacterID1;
        }

        public int GetLevel()
        {
            return Union_Data2.m_iData2[0];
        }

        public int GetExp()
        {
            return Union_Data2.m_iData2[1];
        }

        public int GetMaxExp()
        {
            return Union_Data3.m_iData3[0];
        }

        public int GetPrevItemKey()
        {
            return Union_Data2.m_dwData2[0];
        }

        public int GetItemKey()
        {
            return Union_Data2.m_dwData2[1];
        }

        public int GetSlotIndex()
        {
            return Union_Data3.m_iData3[0];
        }

        public int GetMagicItemKey()
        {
            return Union_Data2.m_dwData2[0];
        }

        public int GetShootItemKey()
        {
            return Union_Data2.m_dwData2[1];
        }

        public int GetMagicItemCnt()
        {
            return Union_Data3.m_iData3[0];
        }

        public int GetShootItemCnt()
        {
            return Union_Data3.m_iData3[1];
        }

        /// <summary>
        /// Reads the same slot as GetShootItemCnt, GetMaxMp and GetEquipSupplyItemTYPE; which
        /// meaning applies depends on the type code.
        /// </summary>
        public int GetItemEnchantLV()
        {
            return Union_Data3.m_iData3[1];
        }

        public int GetEquipSupplyItemKey()
        {
            return Union_Data2.m_dwData2[0];
        }

        public int GetEquipSupplyItemCnt()
        {
            return Union_Data3.m_iData3[0];
        }

        public short GetEquipSupplyItemTYPE()
        {
            return (short)Union_Data3.m_iData3[1];
        }

        public int GetEquipPreSupplyItemKey()
        {
            return Union_Data2.m_dwData2[1];
        }

        public long GetEventObjectID()
        {
            return Union_Data1.m_CharacterID1;
        }


        public long GetEventPlayerID()
        {
            return Union_Data2.m_CharacterID2;
        }

        public long GetEventAIAction()
        {
            return Union_Data3.m_uiData3[0];
        }

        public long GetPlayerAction()
        {
            return Union_Data3.m_uiData3[1];
        }

        public long GetAttackerID()
        {
            return Union_Data1.m_CharacterID1;
        }

        public long GetTargetID()
        {
            return Union_Data2.m_CharacterID2;
        }

        public long GetProcessID()
        {
            return Union_Data3.m_CharacterID3;
        }

        public int GetDamage()
        {
            return Union_Data3.m_uiData3[0];
        }

        public int GetHp()
        {
            return Union_Data2.m_iData2[0];
        }

        public int GetMp()
        {
            return Union_Data2.m_iData2[1];
        }

        public int GetMaxHp()
        {
            return Union_Data3.m_iData3[0];
        }

        public int GetMaxMp()
        {
            return Union_Data3.m_iData3[1];
        }

        /// <summary>
        /// Rebuilds the vector across two blocks in the order SetMovePosition wrote it.
        /// </summary>
        public Vector3 GetPos()
        {
            return new Vector3(Union_Data2.m_fData2[0], Union_Data2.m_fData2[1], Union_Data3.m_fData3[0]);
        }

        public float GetDir()
        {
            return Union_Data3.m_fData3[1];
        }

        public long GetThreatID()
        {
            return Union_Data2.m_CharacterID2;
        }

        public int GetAddThreat()
        {
            return Union_Data3.m_iData3[0];
        }

        public int GetCatchIndex()
        {
            return Union_Data3.m_iData3[0];
        }

        public Vector2 GetPushPullDir()
        {
            return new Vector2(Union_Data2.m_fData2[0], Union_Data2.m_fData2[1]);
        }

        public float GetPushPullFallVelocity()
        {
            return Union_Data3.m_fData3[0];
        }

        public float GetPushPullMoveSpeed()
        {
            return Union_Data3.m_fData3[1];
        }

        public eC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE GetMessageType()
        {
            return (eC9_MESSAGE_PROCESS_ENGINE_PARAM3_TYPE)m_iMesType;
        }

        /// <summary>
        /// Three blocks are allocated per instance. The setters never replace a block; they only
        /// write into its arrays.
        /// </summary>
        public JMESSAGE_PROCESS_ENGINE_PARAM3_Data1 Union_Data1 = new JMESSAGE_PROCESS_ENGINE_PARAM3_Data1();
        public JMESSAGE_PROCESS_ENGINE_PARAM3_Data2 Union_Data2 = new JMESSAGE_PROCESS_ENGINE_PARAM3_Data2();
        public JMESSAGE_PROCESS_ENGINE_PARAM3_Data3 Union_Data3 = new JMESSAGE_PROCESS_ENGINE_PARAM3_Data3();
    }

    /// <summary>
    /// Four-block layout for PARAM4, with two elements per array as in the other blocks.
    /// </summary>
    public class JMESSAGE_PROCESS_ENGINE_PARAM4_Data1
    {
        public long m_CharacterID1;
        public long m_ItemID1;

        public int[] m_dwData1 = new int[2];
        public bool[] m_bData1 = new bool[2];
        public int[] m_iData1 = new int[2];
        public float[] m_fData1 = new float[2];
        public int[] m_uiData1 = new int[2];
    }

    public class JMESSAGE_PROCESS_ENGINE_PARAM4_Data2
    {
        public long m_CharacterID2;
        public long m_ItemID2;

        public int[] m_dwData2 = new int[2];
        public bool[] m_bData2 = new bool[2];
        public int[] m_iData2 = new int[2];
        public float[] m_fData2 = new float[2];
        public int[] m_uiData2 = new int[2];
    }

    public class JMESSAGE_PROCESS_ENGINE_PARAM4_Data3
    {
        public long m_CharacterID3;
        public long m_ItemID3;

        public int[] m_dwData3 = new int[2];
        public bool[] m_bData3 = new bool[2];
        public int[] m_iData3 = new int[2];
        public float[] m_fData3 = new float[2];
        public int[] m_uiData3 = new int[2];
    }

    public class JMESSAGE_PROCESS_ENGINE_PARAM4_Data4
    {
        public long m_CharacterID4;
        public long m_ItemID4;

        public int[] m_dwData4 = new int[2];
        public bool[] m_bData4 = new bool[2];
        public int[] m_iData4 = new int[2];
        public float[] m_fData4 = new float[2];
        public int[] m_uiData4 = new int[2];
    }

    /// <summary>
    /// Four-block engine message. Vector3 values are split across block boundaries, two floats per
    /// array, so x and y sit in one block and z in the next, and getters must reassemble them in
    /// that same order.
    /// </summary>
    internal class JMESSAGE_PROCESS_ENGINE_PARAM4 : JMESSAGE_DATA
    {
        public int m_iMesType;

        /// <summary>
        /// The position is split so that x and y land in m_fData3 and z lands in m_fData4[0].
        /// GetItemPosition and the Position property both rebuild it from those three slots.
        /// </summary>
        public void SetCreateItem(long uID, int ItemID, Vector3 vecPosition)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE_RECEIVE_S2C_CREATE_ITEM_S2C_O;
            Union_Data1.m_CharacterID1 = uID;
            Union_Data2.m_dwData2[0] = ItemID;
            Union_Data3.m_fData3[0] = vecPosition.x;
            Union_Data3.m_fData3[1] = vecPosition.y;
            Union_Data4.m_fData4[0] = vecPosition.z;
        }

        /// <summary>
        /// Group, type and level use dwData slots in different blocks: group in m_dwData2[0]
        /// (GetAbnGroup), type in m_dwData3[0] (GetAbnormalType) and level in m_dwData3[1]
        /// (GetAbnLevel).
        /// </summary>
        public void SetAbnormal(long CharacterUID, int abnType, int dwGroup, int dwLevel, float fKeepTime, bool bSet = true)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE_RECEIVE_S2C_ANI_ABNORMAL;
            Union_Data1.m_CharacterID1 = CharacterUID;
            Union_Data2.m_dwData2[0] = dwGroup;
            Union_Data3.m_dwData3[0] = abnType;
            Union_Data3.m_dwData3[1] = dwLevel;
            Union_Data4.m_fData4[0] = fKeepTime;
            // The flag is stored as 1 or 0 in m_iData4[1]. IsAbnSet reads it, and IsEquip reads
            // the same slot.
            Union_Data4.m_iData4[1] = System.Convert.ToInt32(bSet);
        }

        /// <summary>
        /// The action code goes to m_uiData2[0] for GetActionCode. The position uses the same split
        /// slots as SetCreateItem, so GetItemPosition and Position also return it.
        /// </summary>
        public void SetStandupAction(long characterID, int uiActionCode, Vector3 vecPosition)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE_RECEIVE_S2C_FORCE_ACTION;
            Union_Data1.m_CharacterID1 = characterID;
            Union_Data2.m_uiData2[0] = uiActionCode;
            Union_Data3.m_fData3[0] = vecPosition.x;
            Union_Data3.m_fData3[1] = vecPosition.y;
            Union_Data4.m_fData4[0] = vecPosition.z;
            m_bFromNetOk = System.Convert.ToByte(true);
            m_iSendCount = 2;
        }

        /// <summary>
        /// Six floats fill two slots in each of three blocks. Velocities (1, 2, 3) and (4, 5, 6)
        /// give m_fData2 = {1, 2}, m_fData3 = {3, 4} and m_fData4 = {5, 6}, so GetVecVelocity1
        /// returns (1, 2, 3) and GetVecVelocity2 returns (4, 5, 6).
        /// </summary>
        public void SetThrowPhysicsObject(long characterID, Vector3 vecVecVelocity1, Vector3 vecVecVelocity2)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE.EC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE_RECEIVE_C2S_RESULT_OF_HIT_TO_CATAPULT;
            Union_Data1.m_CharacterID1 = characterID;
            Union_Data2.m_fData2[0] = vecVecVelocity1.x;
            Union_Data2.m_fData2[1] = vecVecVelocity1.y;
            Union_Data3.m_fData3[0] = vecVecVelocity1.z;
            Union_Data3.m_fData3[1] = vecVecVelocity2.x;
            Union_Data4.m_fData4[0] = vecVecVelocity2.y;
            Union_Data4.m_fData4[1] = vecVecVelocity2.z;
            m_bFromNetOk = System.Convert.ToByte(true);
            m_iSendCount = 2;
        }

        public long GetuID()
        {
            return Union_Data1.m_CharacterID1;
        }

        public int GetItemID()
        {
            return Union_Data2.m_dwData2[0];
        }

        public Vector3 GetItemPosition()
        {
            return new Vector3(Union_Data3.m_fData3[0], Union_Data3.m_fData3[1], Union_Data4.m_fData4[0]);
        }

        /// <summary>
        /// Expression-bodied property that is computed anew on each read from the same slots as
        /// GetItemPosition, so the two always agree.
        /// </summary>
        public Vector3 Position => new Vector3(Union_Data3.m_fData3[0], Union_Data3.m_fData3[1], Union_Data4.m_fData4[0]);

        public long GetCharacterID()
        {
            return Union_Data1.m_CharacterID1;
        }

        public long GetItemUID()
        {
            return Union_Data2.m_ItemID2;
        }

        public int GetItemKey()
        {
            return Union_Data3.m_dwData3[0];
        }

        public int GetItemEnchantLV()
        {
            return Union_Data3.m_dwData3[1];
        }

        public short GetItemEquipType()
        {
            return (short)Union_Data2.m_iData2[0];
        }

        public int GetEquipSlot()
        {
            return Union_Data4.m_iData4[0];
        }

        public bool IsEquip()
        {
            return System.Convert.ToBoolean(Union_Data4.m_iData4[1]);
        }

        public bool IsAbnSet()
        {
            return System.Convert.ToBoolean(Union_Data4.m_iData4[1]);
        }

        public int GetAbnormalType()
        {
            return Union_Data3.m_dwData3[0];
        }

        public int GetAbnLevel()
        {
            return Union_Data3.m_dwData3[1];
        }

        public int GetAbnGroup()
        {
            return Union_Data2.m_dwData2[0];
        }

        public float GetKeepTime()
        {
            return Union_Data4.m_fData4[0];
        }

        /// <summary>
        /// True only for a strictly positive keep time; 0 or a negative value gives false.
        /// </summary>
        public bool IsContinue()
        {
            return GetKeepTime() > 0;
        }

        public long GetActionCode()
        {
            return Union_Data2.m_uiData2[0];
        }

        public Vector3 GetVecVelocity1()
        {
            return new Vector3(Union_Data2.m_fData2[0], Union_Data2.m_fData2[1], Union_Data3.m_fData3[0]);
        }

        public Vector3 GetVecVelocity2()
        {
            return new Vector3(Union_Data3.m_fData3[1], Union_Data4.m_fData4[0], Union_Data4.m_fData4[1]);
        }

        public eC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE GetMessageType()
        {
            return (eC9_MESSAGE_PROCESS_ENGINE_PARAM4_TYPE)m_iMesType;
        }

        /// <summary>
        /// All four blocks are allocated per instance by field initializers.
        /// </summary>
        public JMESSAGE_PROCESS_ENGINE_PARAM4_Data1 Union_Data1 = new JMESSAGE_PROCESS_ENGINE_PARAM4_Data1();
        public JMESSAGE_PROCESS_ENGINE_PARAM4_Data2 Union_Data2 = new JMESSAGE_PROCESS_ENGINE_PARAM4_Data2();
        public JMESSAGE_PROCESS_ENGINE_PARAM4_Data3 Union_Data3 = new JMESSAGE_PROCESS_ENGINE_PARAM4_Data3();
        public JMESSAGE_PROCESS_ENGINE_PARAM4_Data4 Union_Data4 = new JMESSAGE_PROCESS_ENGINE_PARAM4_Data4();
    }

    /// <summary>
    /// Plain field record. Each of the two setters writes only its own subset, so fields that a
    /// later call skips keep the values from an earlier call.
    /// </summary>
    public class JMESSAGE_EQUIP_ITEM : JMESSAGE_DATA
    {
        public long m_CharacterUID;

        public long m_ItemUID;
        public int m_dwItemKey;
        public int m_dwItemEnfcLV;
        public int m_nEquipSlot;
        public int m_nColor;
        public int m_nEquipType;
        public bool m_bEquip;

        /// <summary>
        /// Fills every field except m_nEquipType.
        /// </summary>
        public void SetEquipItem(long CharacterUID, long ItemUID, int dwItemKey, int dwItemEnfcLV, int nEquipSlot, int nColor, bool bEquip)
        {
            m_CharacterUID = CharacterUID;
            m_ItemUID = ItemUID;
            m_dwItemKey = dwItemKey;
            m_dwItemEnfcLV = dwItemEnfcLV;
            m_nEquipSlot = nEquipSlot;
            m_nColor = nColor;
            m_bEquip = bEquip;
        }

        /// <summary>
        /// Leaves m_ItemUID, m_dwItemEnfcLV and m_nColor untouched; on a fresh instance they stay
        /// 0.
        /// </summary>
        public void SetUnEquipItem(long CharacterUID, int dwItemKey, int nEquipType, int nEquipSlot, bool bEquip)
        {
            m_CharacterUID = CharacterUID;
            m_dwItemKey = dwItemKey;
            m_nEquipSlot = nEquipSlot;
            m_nEquipType = nEquipType;
            m_bEquip = bEquip;
        }
    }

    /// <summary>
    /// m_MessageType tells how the other fields are to be read: it is 0 after AddItmeInven, 1 after
    /// AddItmeExchg and 2 after UpdateEnchantItem.
    /// </summary>
    public class JMESSAGE_ADD_ITEM : JMESSAGE_DATA
    {
        public long m_CharacterUID;

        public long m_ItemUID;
        public int m_dwItemKey;
        public int m_nItemCount;
        public short m_MessageType;
        public short m_nTabID;
        public int m_nSlotID;



        public void AddItmeInven(long CharacterUID, long ItemUID, int dwItemKey, int nItemCount, int nTabID, int nSlotID)
        {
            m_MessageType = 0;
            m_CharacterUID = CharacterUID;
            m_ItemUID = ItemUID;
            m_dwItemKey = dwItemKey;
            m_nItemCount = nItemCount;
            m_nSlotID = nSlotID;
            // The tab ID is narrowed to short, so values outside -32,768 to 32,767 wrap; in an
            // unchecked context 70000 becomes 4464.
            m_nTabID = (short)nTabID;
        }

        /// <summary>
        /// Sets no tab or slot, so m_nTabID and m_nSlotID keep whatever an earlier call left.
        /// </summary>
        public void AddItmeExchg(long CharacterUID, long ItemUID, int dwItemKey, int nItemCount)
        {
            m_MessageType = 1;

            m_CharacterUID = CharacterUID;
            m_ItemUID = ItemUID;
            m_dwItemKey = dwItemKey;
            m_nItemCount = nItemCount;
        }

        // 아이템 강화결과 갱신.
        public void UpdateEnchantItem(long ItemUID, int nEncResult, int nEncAttrResult)
        {
            // Enchant updates reuse the count and slot fields: m_nItemCount holds the enchant
            // result and m_nSlotID the attribute result. m_CharacterUID is not written.
            m_MessageType = 2;
            m_ItemUID = ItemUID;
            m_nItemCount = nEncResult;
            m_nSlotID = nEncAttrResult;
        }
    }

    /// <summary>
    /// Two-field record that, unlike the message classes above, does not derive from JMESSAGE_DATA.
    /// </summary>
    public class JMESSAGE_REMOVE_ITEM_Data
    {
        public long m_CharacterUID;
        public long m_MoveItemUID;
    }
}

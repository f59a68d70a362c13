/*
 * Defines the message classes that carry game events between the engine and the network layer.
 * There is a wire header of type, count and size, and a base JMESSAGE_DATA with type, send-count,
 * TCP and origin flags that every event class here extends. Each event constructor copies its
 * arguments into public fields and usually marks the message as coming from the network and sets a
 * send count, but none of them assigns m_iType or m_iSize. Client UI events use
 * JMESSAGE_PROCESS_CLIENT_PARAM1, whose setters pick a sub-type in m_iMesType and write arguments
 * into fixed slots of a shared data object; paired getters read those slots back by index, so
 * writer and reader must agree on the slot. Booleans travel as bytes, shorts or ints and are
 * turned back with Convert.ToBoolean, which treats any nonzero value as true.
 */
using UnityEngine;
using System;
using System.Text; // Encoding
using System.Net.Sockets;
using Zensator.Game;

namespace Zensator.Game
{
    /// <summary>
    /// Fixed header of a wire message: one byte of type, one byte of count and a 16-bit size. The
    /// setters narrow their int arguments with plain casts, so out-of-range values wrap instead of
    /// failing.
    /// </summary>
    public class JNETWORK_HEADER
    {
        /// <summary>
        /// Raw type byte that GetMessageType casts back to eC9_MESSAGE_TYPE, so only enum values
        /// from 0 to 255 survive SetType unchanged.
        /// </summary>
        public byte m_iType;  // eC9_MESSAGE_TYPE. EngineServer.EngineMessage 과 일치 시키도록 해동. eG9_MESSAGE_TYPE : ClientNetwork.cs
        public byte m_iCount; // Obsolete
        public short m_iSize;

        /// <summary>
        /// Virtual, so a derived header can report its type another way; this version just casts
        /// the stored byte.
        /// </summary>
        public virtual eC9_MESSAGE_TYPE GetMessageType()
        {
            return (eC9_MESSAGE_TYPE)m_iType;
        }

        public void SetType(eC9_MESSAGE_TYPE iType)
        {
            // The byte cast keeps the low 8 bits: an enum value of 260 would be stored as 4.
            m_iType = (byte)iType;
        }
        public void SetCount(int iCount)
        {
            // Same low-byte cast as SetType, so 300 is stored as 44.
            m_iCount = (byte)iCount;
        }
        public void SetSize(int iSize)
        {
            // The short cast keeps the low 16 bits, so sizes above 32767 turn negative; 40000 is
            // stored as -25536.
            m_iSize = (short)iSize;
        }

    }

    // OnReceiveMessage() 에서 Data를 Cast 해서 읽어서 각 상황에 맞게 처리한다.

    public class JMESSAGE_DATA
    {
        /// <summary>
        /// Raw message type byte read through GetMessageType. No constructor in this document
        /// assigns it, so it stays 0 until something sets it on the instance.
        /// </summary>
        public byte m_iType;        // eC9_MESSAGE_TYPE
        /// <summary>
        /// Holds an eG9_MESSAGE_COUNT_TYPE value as a byte. The AI, damage, player-action and
        /// attack-ray constructors set it to G9_2TIMES, and the other classes leave it at 0.
        /// </summary>
        public byte m_iSendCount; // 보내기 성공 되었는지. 서버에 퍼질때. // eG9_MESSAGE_COUNT_TYPE
        /// <summary>
        /// Size field, 16 bits like the header's, and not assigned by any class here.
        /// </summary>
        public short m_iSize;
        /// <summary>
        /// Byte flag where nonzero means TCP. The detach constructor sets it, as do two PARAM1
        /// setters, SetMissionRouting and SetRequestMonsterValue.
        /// </summary>
        public byte m_bSendTCP;
        /// <summary>
        /// Byte flag where nonzero means the message came from the network. Most event constructors
        /// set it to 1, while JMESSAGE_CREATE_CHARACTER and JMESSAGE_PROCESS_CLIENT_TYPE leave it
        /// at 0.
        /// </summary>
        public byte m_bFromNetOk;
        /// <summary>
        /// Counter raised by PlusProcessCount; as a short it wraps from 32767 to -32768.
        /// </summary>
        public short m_iProcessCount;

        /// <summary>
        /// Not virtual. Derived classes below that declare their own GetMessageType hide this one,
        /// so which method runs depends on the static type of the reference.
        /// </summary>
        public eC9_MESSAGE_TYPE GetMessageType()
        {
            return (eC9_MESSAGE_TYPE)m_iType;
        }
        public bool IsSendTCP()
        {
            // Convert.ToBoolean on a byte is true for any nonzero value, not only for 1.
            return Convert.ToBoolean(m_bSendTCP);
        }

        public bool IsFromNetOK()
        {
            // Same nonzero test as IsSendTCP, applied to the from-network flag.
            return Convert.ToBoolean(m_bFromNetOk);
        }

        // 20180508. AI_SETACT 꼬여서 경험치 중복문제
        public void PlusProcessCount()
        {
            m_iProcessCount++;
        }
    }

    /// <summary>
    /// AI action event for one character: action code, status bits, current and target position, Y
    /// rotation and blend time, sent with the two-times send count.
    /// </summary>
    public class JMESSAGE_SET_AI_ACTION : JMESSAGE_DATA
    {
        public long m_characterID;
        public Int32 m_uiAIActionCode;
        public int m_dwActionStatus;        // 4바이트 정수. Bit Set 계산 가능. 
        public Vector3 m_vecPostion;
        // 행동 방향을 결정할 목표위치에 대한 값
        public Vector3 m_vecTargetPostion;
        /// <summary>
        /// A single angle about the Y axis rather than a full rotation.
        /// </summary>
        public float m_fRotationY;
        public int m_iBlendTime;            // 20180320 Network

        /// <summary>
        /// Copies each argument into its field, then marks the message as coming from the network
        /// and sets the two-times send count; m_iType and m_iSize are left untouched.
        /// </summary>
        public JMESSAGE_SET_AI_ACTION(long characterID, Int32 uiAIActionCode, int dwActionStatus, Vector3 vecPostion, Vector3 vecTargetPostion, float fRotationY, int iBlendTime)
        {
            m_characterID = characterID;
            m_uiAIActionCode = uiAIActionCode;  // 행동 패턴 번호
            m_dwActionStatus = dwActionStatus;
            m_vecPostion = vecPostion;
            m_vecTargetPostion = vecTargetPostion;
            m_fRotationY = fRotationY;
            m_iBlendTime = iBlendTime;


            m_bFromNetOk = Convert.ToByte(true);    // Server Only
            m_iSendCount = (byte)eG9_MESSAGE_COUNT_TYPE.G9_2TIMES;      // 팩이 꼬여서 안들어가는 일이 생겨서 1 대신 2
        }
    }

    // C9::OnDamageAction
    public class JMESSAGE_SET_DAMAGE_ACTION : JMESSAGE_DATA
    {
        /// <summary>
        /// Filled from the constructor's TargetID argument, so it identifies the character that
        /// receives the damage action; the attacker id goes to m_attackerID.
        /// </summary>
        public long m_characterID;      // Attacker
        public long m_attackerID;       // Attacker
        /// <summary>
        /// Filled from the ActionCode argument.
        /// </summary>
        public int m_uiActionCode;      // Defense Action Code
        /// <summary>
        /// Filled from the FrameIndex argument.
        /// </summary>
        public int m_iFrameEventIndex;
        public Vector3 m_vecTargetPosition;
        /// <summary>
        /// Single rotation angle for the target, filled from TargetRotation.
        /// </summary>
        public float m_fTargetRotation;

        /// <summary>
        /// Filled from AttakerPosition and kept apart from m_vecTargetPosition.
        /// </summary>
        public Vector3 m_vecAttackerPosition;  // Attacker

        // 20180321 Network
        // 가변 데이터 처리
        public NDamageAction_VariableData ActionVariable_Data = new NDamageAction_VariableData(
            (int)C9ActorAttack.eC9_ATTACK_NONE          // int m_iActionAttackType
            , (int)eC9_ACTION_DIRECTION.AD_NONE         // int m_iActionDamageDirection
            , 1                                         // int m_bGuardCrashDamage
            , 1);                                       // int m_bNeedTargetActionUpdate


        /// <summary>
        /// Groups the four int values that vary per hit. Two of them are booleans stored as 0 or 1
        /// and are read through the outer class's properties.
        /// </summary>
        public class NDamageAction_VariableData
        {
            public int m_iActionAttackType;             // C9ActorAttack.eC9_ATTACK_TYPE
            public int m_iActionDamageDirection;        // eC9_ACTION_DIRECTION
            /// <summary>
            /// 1 or 0, read and written through the GuardCrashDamage property.
            /// </summary>
            public int m_bGuardCrashDamage;             // 방어 여부
            /// <summary>
            /// 1 or 0, read and written through the NeedTargetActionUpdate property.
            /// </summary>
            public int m_bNeedTargetActionUpdate;

            /// <summary>
            /// All parameters have defaults, so a call with no arguments gives no attack type, no
            /// direction and both flags set to 1. Guard crash comes before target update in this
            /// parameter list.
            /// </summary>
            public NDamageAction_VariableData(int iActionAttackType = (int)C9ActorAttack.eC9_ATTACK_NONE, int iActionDamageDirection = (int)eC9_ACTION_DIRECTION.AD_NONE, int bGuardCrashDamage = 1, int bNeedTargetActionUpdate = 1)
            {
                m_iActionAttackType = iActionAttackType;
                m_iActionDamageDirection = iActionDamageDirection;
                m_bGuardCrashDamage = bGuardCrashDamage;
                m_bNeedTargetActionUpdate = bNeedTargetActionUpdate;
            }
        }

        /// <summary>
        /// The ActionVariable_Data field initializer runs before this body, so its defaults are
        /// replaced here in full. NeedTargetUpdate comes before GardCrashDamage here, the opposite
        /// of the nested constructor's order, so positional calls must follow each signature.
        /// </summary>
        public JMESSAGE_SET_DAMAGE_ACTION(long TargetID, long AttakerID, int ActionCode, int FrameIndex,
             Vector3 TargetPosition, Vector3 AttakerPosition, float TargetRotation, int AttackType,
            int ActionDamageDirection, bool NeedTargetUpdate, bool GardCrashDamage)
        {
            // Target and attacker ids have the same type, so swapping the first two arguments
            // compiles and silently swaps the roles.
            m_characterID = TargetID;
            m_attackerID = AttakerID;
            m_uiActionCode = ActionCode;
            m_iFrameEventIndex = FrameIndex;
            m_vecTargetPosition = TargetPosition;
            m_vecAttackerPosition = AttakerPosition;
            m_fTargetRotation = TargetRotation;

            // 20180321 Network
            ActionVariable_Data.m_iActionAttackType = AttackType;
            ActionVariable_Data.m_iActionDamageDirection = ActionDamageDirection;
            // Convert.ToInt32 on a bool gives 1 for true and 0 for false.
            ActionVariable_Data.m_bNeedTargetActionUpdate = Convert.ToInt32(NeedTargetUpdate);
            ActionVariable_Data.m_bGuardCrashDamage = Convert.ToInt32(GardCrashDamage);

            m_bFromNetOk = Convert.ToByte(true);        // Server Only
            m_iSendCount = (byte)eG9_MESSAGE_COUNT_TYPE.G9_2TIMES;      // 팩이 꼬여서 안들어가는 일이 생겨서 1 대신 2
        }


        // 모델 업데이트의 강제 처리는 이뤄진다. 얼마만큼 중요한지는 알 수 없다.
        // 최소한의 부하로 중요한 부분만 처리하도록.

        // Network Only
        public bool NeedTargetActionUpdate
        {
            // The getter returns true for any nonzero stored int, and the setter writes 1 or 0.
            get { return Convert.ToBoolean(ActionVariable_Data.m_bNeedTargetActionUpdate); }
            set { ActionVariable_Data.m_bNeedTargetActionUpdate = Convert.ToInt32(value); }
        }
        public bool GuardCrashDamage    // 방어 파훼 데미지인지 확인
        {
            // Same conversion as NeedTargetActionUpdate, applied to m_bGuardCrashDamage.
            get { return Convert.ToBoolean(ActionVariable_Data.m_bGuardCrashDamage); }
            set { ActionVariable_Data.m_bGuardCrashDamage = Convert.ToInt32(value); }
        }
    };

    // C9::OnDetachCharacterAction, OnDetachCharacterActionInLocal, SetDeatchEnd

    public class JMESSAGE_SET_DETACH_ACTION : JMESSAGE_DATA
    {
        /// <summary>
        /// The catching character; m_targetID holds the character being released.
        /// </summary>
        public long m_characterID;      // Catcher(Attacker)
        public long m_targetID;         // Target
        public int m_uiActionCode;      // Defense Action Code
        public int m_iFrameEventIndex;
        public Vector3 m_vecPosition;
        public float m_fRotation;
        /// <summary>
        /// Copied as passed and kept separate from m_fRotation.
        /// </summary>
        public float m_fFixedAddRotation;
        /// <summary>
        /// Full transform of the catch bone. Matrix4x4 is a struct, so the value is copied on
        /// assignment.
        /// </summary>
        public Matrix4x4 m_matCatchBone;

        /// <summary>
        /// The parameter order differs from the field order: position and both rotations come
        /// before the action code and frame index. Unlike the other action events, this one marks
        /// itself for TCP and leaves the send count at 0.
        /// </summary>
        public JMESSAGE_SET_DETACH_ACTION(long characterID, long targetID, Vector3 vecPosition, float fRotation, float fFixedAddRotation, int uiActionCode, int iFrameEventIndex, Matrix4x4 matCatchBone)
        {
            m_characterID = characterID;
            m_targetID = targetID;
            m_uiActionCode = uiActionCode;
            m_iFrameEventIndex = iFrameEventIndex;
            m_vecPosition = vecPosition;
            m_fRotation = fRotation;
            m_fFixedAddRotation = fFixedAddRotation;
            m_matCatchBone = matCatchBone;

            m_bFromNetOk = Convert.ToByte(true);    // Server Only
            m_bSendTCP = Convert.ToByte(true);
        }
    }

    /// <summary>
    /// Spawn event for a character, carrying its key, type, team, spawn pose, creator and an
    /// optional name check.
    /// </summary>
    public class JMESSAGE_CREATE_CHARACTER : JMESSAGE_DATA
    {
        public long m_characterID;
        public int m_dwCharacterKey;
        public Vector3 m_vecPosition;
        public Vector3 m_vecTerrainNormal;
        public float m_fRotationY;
        public long m_createrID;
        public int m_uiAction;
        /// <summary>
        /// Stored as a short. The constructor casts iCharacterType, so values outside -32768 to
        /// 32767 wrap.
        /// </summary>
        public short m_iCharacterType;
        /// <summary>
        /// A bool kept as a short 0 or 1, read and written through IsProcessClient.
        /// </summary>
        public short m_bProcessClient;          // 이 Create_Character 에 대한 Client 처리 여부.
        /// <summary>
        /// The = 0 initializer is always overwritten by the constructor's teamID.
        /// </summary>
        public long m_TeamID = 0;
        public int m_dwEventID;
        /// <summary>
        /// Stays false unless SetCompareName is called with a non-null name.
        /// </summary>
        public bool m_bUseCompareName;
        public int m_dwFlag;
        /// <summary>
        /// Null until SetCompareName receives a non-null name.
        /// </summary>
        public string m_wstrCharacterName;
        public int m_iPcHp;

        /// <summary>
        /// The trailing parameters default to 0 or false, so a minimal call gives no event, no
        /// creator, client processing off, no flags and 0 HP. This constructor sets neither the
        /// from-network flag nor the send count.
        /// </summary>
        public JMESSAGE_CREATE_CHARACTER(long characterID, Vector3 vecPosition, Vector3 vecTerrainNormal, float fRotationY,
                                    int iCharacterType, int dwCharacterKey, int uiAction, long teamID, int dwEventID = 0, long createrID = 0, bool bClient = false, int dwFlag = 0, int iPcHp = 0)
        {
            m_characterID = characterID;
            m_iPcHp = iPcHp;
            m_iCharacterType = (short)iCharacterType;
            m_dwCharacterKey = dwCharacterKey;
            m_TeamID = teamID;
            m_vecPosition = vecPosition;
            m_createrID = createrID;
            m_fRotationY = fRotationY;
            m_vecTerrainNormal = vecTerrainNormal;
            m_uiAction = uiAction;
            m_dwEventID = dwEventID;
            // false gives 0 and true gives 1.
            m_bProcessClient = (short)Convert.ToInt32(bClient);
            m_dwFlag = dwFlag;
            // Name comparison starts off, and only SetCompareName can turn it on.
            m_bUseCompareName = false;
        }

        public bool IsProcessClient
        {
            // True for any nonzero short.
            get { return Convert.ToBoolean(m_bProcessClient); }
            set { m_bProcessClient = (short)Convert.ToInt32(value); }
        }

        /// <summary>
        /// Sets the name check flag and stores the name. A null name forces the flag off and keeps
        /// any earlier name, so SetCompareName(true, null) leaves m_bUseCompareName false. With
        /// bUse false and a non-null name, the name is still stored while the flag stays false.
        /// </summary>
        public void SetCompareName(bool bUse, string wstrCharacterName)
        {
            m_bUseCompareName = bUse;
            if ( null != wstrCharacterName)
            {
                m_wstrCharacterName = wstrCharacterName;
            }
            else
            {
                m_bUseCompareName = false;
            }

        }
    }

    // OnUpdatePlayerPosition

    // OnUpdatePlayerPosition, OnSetMovement_Player
    public class JMESSAGE_SET_PLAYER_POS : JMESSAGE_DATA
    {
        /// <summary>
        /// Id of the character whose position is being reported.
        /// </summary>
        public long m_characterID;
        public Vector3 m_vecPosition;       // Position
        /// <summary>
        /// View direction sent along with the position.
        /// </summary>
        public Vector3 m_vecViewToward;
        public float m_fRotation;
        public long m_ddwNowInputState;    // 20150319 Long으로. Input Device가 DeviceID를 넘겨주기 때문에 Device가 늘어나면 Bit Set 이 꼬일 수 있다. Skill이 계속 추가됨.
        public int m_uiActionCode;
        public bool m_bSetPos;              // 20180320 Network
        public bool m_bSetRot;              // 20180320 Network
        /// <summary>
        /// Rotation comes before the view direction in this parameter list, though the fields list
        /// the view direction first. Only the from-network flag is set here, so the send count and
        /// TCP flag stay at 0.
        /// </summary>
        public JMESSAGE_SET_PLAYER_POS(long characterID, Vector3 vecPosition, float fRotation, Vector3 vecViewToward, long ddwNowInputState, int uiActionCode, bool bSetPos, bool bSetRot)
        {
            m_characterID = characterID;
            m_vecPosition = vecPosition;
            m_fRotation = fRotation;
            m_vecViewToward = vecViewToward;
            m_ddwNowInputState = ddwNowInputState;
            m_uiActionCode = uiActionCode;
            m_bSetPos = bSetPos;
            m_bSetRot = bSetRot;

            m_bFromNetOk = Convert.ToByte(true);    // Server Only. 
        }

    }

    /// <summary>
    /// Player action event: an action code and blend time at a given pose, together with the input
    /// state bits.
    /// </summary>
    public class JMESSAGE_SET_PLAYER_ACTION : JMESSAGE_DATA
    {
        public long m_characterID;
        public Vector3 m_vecPosition;
        public float m_fRotation;
        /// <summary>
        /// 64-bit input state bits, the same kind of value as in JMESSAGE_SET_PLAYER_POS.
        /// </summary>
        public long m_ddwNowInputState;
        public int m_uiActionCode;
        public int m_iBlendTime;

        /// <summary>
        /// ddwNowInputState is the last parameter but sits before the action code among the fields,
        /// so positional arguments must follow this signature. Sets the from-network flag and the
        /// two-times send count.
        /// </summary>
        public JMESSAGE_SET_PLAYER_ACTION(long characterID, Vector3 vecPosition, float fRotation, int uiActionCode, int iBlendTime, long ddwNowInputState)
        {
            m_characterID = characterID;
            m_vecPosition = vecPosition;
            m_fRotation = fRotation;
            m_ddwNowInputState = ddwNowInputState;
            m_uiActionCode = uiActionCode;
            m_iBlendTime = iBlendTime;

            m_bFromNetOk = Convert.ToByte(true);    // Server Only
            m_iSendCount = (byte)eG9_MESSAGE_COUNT_TYPE.G9_2TIMES;
        }
    }

    /// <summary>
    /// Attack ray event for one frame of an action, running from a start point to an end point,
    /// with range, speed and pierce settings and a target id.
    /// </summary>
    public class JMESSAGE_FIRE_ATTACK_RAY : JMESSAGE_DATA
    {
        public long m_characterID;
        /// <summary>
        /// Filled from the sixth constructor argument, targetID.
        /// </summary>
        public long m_TargetID;
        public Vector3 m_vecStart;
        public Vector3 m_vecEnd;
        /// <summary>
        /// The action is identified here by a hash code rather than by the action code used in the
        /// other events.
        /// </summary>
        public int m_uiActionHashCode;
        public int m_iFrameIndex;
        public float m_fAttackRange;
        public float m_fAttackSpeed;
        public float m_fShootRange;
        public bool m_bPierce;

        /// <summary>
        /// fShootRange comes before fAttackSpeed in the parameter list, the reverse of the field
        /// order. A positional call with the two floats swapped still compiles and puts each value
        /// in the other field. Sets the from-network flag and the two-times send count.
        /// </summary>
        public JMESSAGE_FIRE_ATTACK_RAY(long characterID, Vector3 vecStart, Vector3 vecEnd, int uiActionHashCode, int iFrameIndex, long targetID, float fAttackRange, float fShootRange, float fAttackSpeed, bool bPierce)
        {
            m_characterID = characterID;
            m_vecStart = vecStart;
            m_vecEnd = vecEnd;
            m_uiActionHashCode = uiActionHashCode;
            m_iFrameIndex = iFrameIndex;
            m_TargetID = targetID;
            m_fAttackRange = fAttackRange;
            m_fAttackSpeed = fAttackSpeed;
            m_fShootRange = fShootRange;
            m_bPierce = bPierce;

            m_bFromNetOk = Convert.ToByte(true);    // Server Only
            m_iSendCount = (byte)eG9_MESSAGE_COUNT_TYPE.G9_2TIMES;
        }
    }

    // 20180323 Network
    // eG9_MESSAGE_PROCESS_CLIENT_TYPE_TYPE
    //       공용으로 쓰일 Process Client Message 타입  UI 
    public class JMESSAGE_PROCESS_CLIENT_TYPE : JMESSAGE_DATA
    {
        /// <summary>
        /// Sub-type stored as an int and read back through this class's GetMessageType.
        /// </summary>
        public int m_iMesType;  // eC_MESSAGE_PROCESS_CLIENT_TYPE_TYPE
        /// <summary>
        /// Sets only the sub-type, so the from-network flag, TCP flag and send count all stay at 0.
        /// </summary>
        public JMESSAGE_PROCESS_CLIENT_TYPE(int iMesType)
        {
            m_iMesType = iMesType;
        }
        /// <summary>
        /// Hides JMESSAGE_DATA.GetMessageType. Through this class it returns the client sub-type
        /// from m_iMesType; through a JMESSAGE_DATA reference it returns the base type from
        /// m_iType.
        /// </summary>
        public eC9_MESSAGE_PROCESS_CLIENT_TYPE_TYPE GetMessageType()
        {
            return (eC9_MESSAGE_PROCESS_CLIENT_TYPE_TYPE)m_iMesType;
        }
    }

    // 20180323 Network
    // eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE
    //       공용으로 쓰일 Process Client Message 타입. Data 1 개 UI 
    public class JMESSAGE_PROCESS_CLIENT_PARAM1_Data
    {
        /// <summary>
        /// Shared payload for every PARAM1 sub-type. Each setter writes only the slots it needs and
        /// the getters read fixed slots, so a value has meaning only under the sub-type that wrote
        /// it.
        /// </summary>
        public long m_CharacterID1;
        public long m_ItemID1;
        /// <summary>
        /// m_dwData1 and m_iData1 both use the MAX_INT_PARAM length. Setters write indexes 0 and 1,
        /// so that constant must be at least 2 or those writes throw IndexOutOfRangeException.
        /// </summary>
        public int[] m_dwData1 = new int[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_MAX_INT_PARAM];
        /// <summary>
        /// Allocated but never written or read by any method of JMESSAGE_PROCESS_CLIENT_PARAM1.
        /// </summary>
        public bool[] m_bData1 = new bool[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_MAX_BOOL_PARAM];
        public int[] m_iData1 = new int[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_MAX_INT_PARAM];
        /// <summary>
        /// Written at indexes 0 and 1 by SetLearnPcGuildBuffOk and read by GetItemID2 and
        /// GetItemKey2.
        /// </summary>
        public long[] m_i64Data1 = new long[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_MAX_INT64_PARAM];
        /// <summary>
        /// Written at index 0 by SetShowEnemyPlayerOnMap.
        /// </summary>
        public float[] m_fData1 = new float[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_MAX_FLOAT_PARAM];
        /// <summary>
        /// Tutorial text from SetAddTutorialMessage; null until that setter runs.
        /// </summary>
        public string m_wstrData1;
    }
    /// <summary>
    /// Client UI message. Each Set method chooses the sub-type in m_iMesType and fills slots of
    /// UnionVariable, and the matching Get method reads the same slot. Setters never clear other
    /// slots, so on a reused instance any slot the last setter did not write keeps its earlier
    /// value.
    /// </summary>
    public class JMESSAGE_PROCESS_CLIENT_PARAM1 : JMESSAGE_DATA
    {
        public int m_iMesType;  // eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE
        /// <summary>
        /// A new payload is created with each message, so its arrays start zeroed and its string
        /// starts null.
        /// </summary>
        public JMESSAGE_PROCESS_CLIENT_PARAM1_Data UnionVariable = new JMESSAGE_PROCESS_CLIENT_PARAM1_Data();

        public void SetPrintMessageFromEngine(int dwMesKey)         // 20200126 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_PRINT_MES_FROM_ENGINE;
            // Slot m_dwData1[0], read by GetMesKey.
            UnionVariable.m_dwData1[0] = dwMesKey;
        }

        public void SetExchangOK(long playerID) // 유예있다.      // 20200126 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_EXCHANG_OK;
            // Read by GetExChgPlayerID, which returns the same field as GetPlayerID and GetShopID.
            UnionVariable.m_CharacterID1 = playerID;
        }
        public void SetOpenShop(long NPCID) // 유예있다.
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_OPEN_SHOP;
            UnionVariable.m_CharacterID1 = NPCID;
        }
        public void SetOpenEnchant(int nEnchantMode)    // 제련 // 20200126 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_OPEN_ENCHANT;
            // Read by GetEnchantMode.
            UnionVariable.m_iData1[0] = nEnchantMode;
        }
        public void SetCreateGuildHouse()   // 길드레이드. 필요가 없다. 길드레이드    // 20200126 AUI
        {
            // Sets only the sub-type and carries no payload.
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_CREATE_GUILDHOUSE;
        }
        public void SetUpgradeGuildHouse(byte btGrade)  // 요거 있다. 길드레이드  // 20200126 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_UPGRADE_GUILDHOUSE;
            // The byte widens to int, so the stored grade lies between 0 and 255.
            UnionVariable.m_iData1[0] = btGrade;
        }
        public void SetLearnSkillOk(int dwSkillTypeKey, int dwLevel)    // 스킬 // 요건 AUI에 포함되어 있고, 스킬창 하나 띄우는 데, 웹툰에서는 2개를 띄운다
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_LEARN_SKILL_OK;
            UnionVariable.m_dwData1[0] = dwSkillTypeKey;
            // The key goes in slot 0 and the level in slot 1, read by GetLearnSkillTypeKey and
            // GetLearnSkillLevel. The two guild skill setters below use the same layout.
            UnionVariable.m_dwData1[1] = dwLevel;
        }
        public void SetGuildPoint()
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_GUILD_POINT;
        }

        public void SetLearnGuildSkillOk(int dwSkillTypeKey, int dwLevel)   // 길드 스킬 // 구현
        {
            // Same slot layout as SetLearnSkillOk under a different sub-type.
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_RECEIVE_TYPE_LEARN_GUILDTREE_OK;
            UnionVariable.m_dwData1[0] = dwSkillTypeKey;
            UnionVariable.m_dwData1[1] = dwLevel;
        }
        public void SetLearnPcGuildSkillOk(int dwSkillTypeKey, int dwLevel) // 스킬  // 구현. 요건 똑같지만 처리 내용은 다름.
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_RECEIVE_TYPE_LEARN_PCTREE_OK;
            UnionVariable.m_dwData1[0] = dwSkillTypeKey;
            UnionVariable.m_dwData1[1] = dwLevel;
        }
        public void SetLearnPcGuildBuffOk(int dwSerialNo, int dwItemKey) // 스킬      // 요건 똑같지만 처리 내용은 다름.
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_RECEIVE_TYPE_LEARN_PC_GUILD_BUFF_OK;
            // Both ints widen to long. GetItemID2 returns the serial, and GetItemKey2 narrows the
            // key back with Convert.ToInt32, which cannot overflow here because the value came
            // from an int.
            UnionVariable.m_i64Data1[0] = dwSerialNo;       //  UnionVariable.m_CharacterID1: dwKey -> dwSerialNo
            UnionVariable.m_i64Data1[1] = dwItemKey;
        }
        public void SetRemovePcGuildSkill(int dwSkillTypeKey)   // 스킬       // 구현.
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_RECEIVE_TYPE_REMOVE_PCTREE;
            UnionVariable.m_dwData1[0] = dwSkillTypeKey;
        }
        public void SetRemovePcGuildBuff(int dwSerialNo)    // 스킬        // 구현. 요건 똑같지만 처리 내용은 다름.
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_RECEIVE_TYPE_REMOVE_GUILD_BUFF;
            // The serial goes to m_ItemID1, read by GetItemID, rather than to the 64-bit array
            // that SetLearnPcGuildBuffOk uses.
            UnionVariable.m_ItemID1 = dwSerialNo;       //  UnionVariable.m_ItemKey1: dwKey -> dwSerialNo
        }

        public void SetAddPcGuildSkillSlots()   // 스킬  // 구현
        {
            // Sets only the sub-type and carries no payload.
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_RECEIVE_TYPE_ADD_PCTREE;
        }
        public void SetAddPcGuildBuffSlots()    // 스킬  // 구현
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_RECEIVE_TYPE_ADD_GUILD_BUFF;
        }
        public void SetAddGuildNotice()
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_RECEIVE_TYPE_ADD_GUILD_NOTICE;
        }
        public void SetRemoveGuildNotice()
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_RECEIVE_TYPE_REMOVE_GUILD_NOTICE;
        }

        // 20180329 Network
        public void SetAddSkillPoint(int iSkillPoint)       // 화살표 표시 관련        // 20200126 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_RECEIVE_TYPE_ADD_SKILLPOINT;
            // Read by GetAddSkillPoint.
            UnionVariable.m_iData1[0] = iSkillPoint;
        }

        // 20200126 AUI 돈 버는 거라 전부 필요 
        public void SetMoney_Exchange(bool bIsPlayer, int iAddMoney)    // 거래, 드랍, 사냥(돈코드)
        {
            // The amount goes in slot 0 (GetAddMoney) and the player flag as 1 or 0 in slot 1
            // (IsPlayer). For example, SetMoney_Exchange(true, 500) leaves m_iData1 starting with
            // 500, 1.
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_MONEY;
            UnionVariable.m_iData1[0] = iAddMoney;
            UnionVariable.m_iData1[1] = Convert.ToInt32(bIsPlayer);
        }
        public void SetRepairItem(bool bRepairAll = false)  // 이거 필요 있다.
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_REPAIR_ITEM;
            // Read by IsRepairAll; the default false stores 0.
            UnionVariable.m_iData1[0] = Convert.ToInt32(bRepairAll);
        }

        // 20180706 Network
        public void SetChangeMapChannel(int nChannelNo) // 맵 이동 (winter <-> spring), 이벤트 맵, 지역간 이동   // 20200126 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_CHANGE_MAP_CHANNEL;
            // Read by GetChannelNo.
            UnionVariable.m_iData1[0] = nChannelNo;
        }

        public void ShowMapChannelPanel(int dwMapKey)   // 유예 있다..(지금은 스킵) // 20200126 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SHOW_MAP_CHANNEL;
            // Read by GetMapKey from m_dwData1[0], a different array from the one that holds the
            // channel number.
            UnionVariable.m_dwData1[0] = dwMapKey;
        }

        public void SetChangeStackItem(int nStackItemType)  // 맵에서 줍고 만드는 이벤트          // 20200126 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_CHANGE_STACK_ITEM;
            // Read by GetStackItemType.
            UnionVariable.m_iData1[0] = nStackItemType;
        }
        public void SetAddGoalCharacter(int dwEventID, int iSymbolType) // 20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_ADD_GOAL_CHAR;
            // The event id goes in slot 0 (GetEventID) and the symbol type in slot 1
            // (GetSymbolType).
            UnionVariable.m_dwData1[0] = dwEventID;
            UnionVariable.m_dwData1[1] = iSymbolType;
        }
        public void SetRemoveGoalCharacter(int dwEventID)               // 유예         // 20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_REMOVE_GOAL_CHAR;
            // Writes only slot 0; slot 1 keeps whatever an earlier setter left there.
            UnionVariable.m_dwData1[0] = dwEventID;
        }
        public void SetArtisanResultItem(int dwResultItemKey)       // 요리에서 쓰임        // 20200126 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_ARTISAN_RESULT_ITEM;
            // Read by GetArtisanResultItemKey.
            UnionVariable.m_dwData1[0] = dwResultItemKey;
        }
        public void SetResultMission(int iResultType)                   // 유예         // 20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_RESULT_MISSION;
            // Read by GetResultMission.
            UnionVariable.m_iData1[0] = iResultType;
        }
        public void SetAddTutorialMessage(int dwMessageID, string pwszMessage)  // 챕터퀘스트 가이드          // 20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_ADD_TUTORIAL_MESSAGE;
            UnionVariable.m_dwData1[0] = dwMessageID;
            // The string reference is stored as given and returned by GetTutorialMessageStr.
            UnionVariable.m_wstrData1 = pwszMessage;
        }
        public void SetRemoveTutorialMessage(int dwMessageID, bool bClearAll)   // 챕터퀘스트 가이드. // 20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_REMOVE_TUTORIAL_MESSAGE;
            UnionVariable.m_dwData1[0] = dwMessageID;
            // Stores exactly 1 or 0, and IsTutorialMessageClearAll tests for 1.
            UnionVariable.m_dwData1[1] = Convert.ToInt32(bClearAll ? 1 : 0);
        }

        public void SetMissionRouting(int iRoutingType)             // 이벤트 라우팅.      // 20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_MISSION_ROUTING;
            UnionVariable.m_iData1[0] = iRoutingType;
            // One of two setters that mark the message as TCP and from the network, the other
            // being SetRequestMonsterValue.
            m_bSendTCP = Convert.ToByte(true);
            m_bFromNetOk = Convert.ToByte(true);
        }
        public void SetUpdateChannelInfo(int iDisplayType)          // 광장에서 매우 중요함. 매치에 쓰임.       // 20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_UPDATE_CHANNEL_INFO;
            // Read by GetChannelDisplayType.
            UnionVariable.m_iData1[0] = iDisplayType;
        }
        public void SetPlayerClassUp(int dwClassKey)    // 유예. 아바타 - 의상 탈의 에서 쓰임        // 20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_PLAYER_CLASSUP;
            // Read by the AvatarClassKey property, widened to long.
            UnionVariable.m_dwData1[0] = dwClassKey;
        }
        public void SetUpdateInstanceInfo(long characterID) // 인던 인원 확인                //  20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_RECEIVE_TYPE_UPDATE_INSTANCE_INFO;
            // Read by GetCharacterID or by any other getter over m_CharacterID1.
            UnionVariable.m_CharacterID1 = characterID;
        }
        public void SetGvgProgress(int iGvgProgress)                // gvg 성 정복, 국가 만들기.          // 20200126 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_UPDATE_GVG_PROGRESS;
            // Read by GetGvgProgress.
            UnionVariable.m_iData1[0] = iGvgProgress;
        }
        public void SetDeathmatchProgress(int iDeathmatchProgress)  // 20200126 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_UPDATE_DEATHMATCH_PROGRESS;
            UnionVariable.m_iData1[0] = iDeathmatchProgress;
        }

        public void SetShowNavigationToNpc(int dwNpcKey)        // 유예   // 20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SHOW_NAVIGATION_TO_NPC;
            // Read by GetNpcKey, widened to long.
            UnionVariable.m_dwData1[0] = dwNpcKey;
        }
        public void SetShowStageMapPanel(int iContinentNum)     // 유예  // 20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SHOW_STAGE_MAP;
            // Read by GetContinentNum.
            UnionVariable.m_iData1[0] = iContinentNum;
        }

        public void SetSurvivalRound(int iRound)                // 생존게임        // 20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SURVIVAL_ROUND;
            // Read by GetSurvivalRound.
            UnionVariable.m_iData1[0] = iRound;
        }

        public void SetLadderUIUpdate()         // 유예 Monster - map    // 20200127 AUI
        {
            // Sets only the sub-type and carries no payload.
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_LADDER_UI_UPDATE;
        }
        public void SetInputPanelChatType(int dwChatType)   // 채팅 입력   // 20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_INPUT_PANEL_CHAT_TYPE;
            // Read by GetInputPanelChatType, widened to long.
            UnionVariable.m_dwData1[0] = dwChatType;
        }
        public void SetShowItemBag(int iCount)  //아이템 뒤짐어지는 처리   // 20200127 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SHOW_ITEM_BAG;
            // Read by GetItemCount.
            UnionVariable.m_iData1[0] = iCount;
        }
        public void SetItemCombinationResult(int dwResultItemKey, int dwEnd)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_ITEM_COMBINATION_RESULT;
            UnionVariable.m_dwData1[0] = dwResultItemKey;
            // GetItemCombinationResult reads slot 0. IsItemCombinationEnd is true only when slot 1
            // equals exactly 1, so a dwEnd of 2 reads as not ended.
            UnionVariable.m_dwData1[1] = dwEnd;
        }

        public void SetShowEnemyPlayerOnMap(float fShowTime)
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SHOW_ENEMY_PC_ON_MAP;
            // Float slot read by GetEnemyPCShowTimeOnMap.
            UnionVariable.m_fData1[0] = fShowTime;
        }

        public void SetShowMessageDRWarfareError(int iDRWarfareResultType)              // DR 전장 에러 메시지.     // 20200129 AUI
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_SHOW_DR_ENTER_ERROR;
            // Read by GetDRWarfareResultType.
            UnionVariable.m_iData1[0] = iDRWarfareResultType;
        }
        
        public void SetBattingItem(int dwItemKey)          // MarketBettingTab. 용병 배팅
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_BETTING_ITEM;
            // Uses m_dwData1[0], the slot that GetMesKey, GetEventID and several other getters
            // read.
            UnionVariable.m_dwData1[0] = dwItemKey;
        }

        public void SetRequestMonsterValue(long playerID)               // 몬스터 거래에서 활용. 용병 거래.
        {
            m_iMesType = (int)eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE.eC9_MESSAGE_PROCESS_CLIENT_PARAM1_REQUEST_MONSTER_VALUE;
            // Overwrites m_CharacterID1, the field shared by GetPlayerID, GetShopID and
            // GetExChgPlayerID.
            UnionVariable.m_CharacterID1 = playerID;   // NPCID 만 들어온다. 파티 초대 메시지
            m_bSendTCP = Convert.ToByte(true);
            m_bFromNetOk = Convert.ToByte(true);
        }

        // UI 와 Engine 간의 통신에 필요한 Get 함수.
        // GetPartyPlayerID.
        // GetItemKey, GetPlayerID. 사실상 Kill Player
        // GetExp. 경험치.(Unused)
        // GetMesKey. 시스템 메시지.
        // === UI ===
        // GetExChgPlayerID.	: EXCHG OK
        // GetShopID.			: OPEN SHOP
        // GetPriveteShopMode.	: OPEN PRIVATESHOP
        // GetEnchantMode.		: OPEN ENCHANT
        // GetLearnSkillTypekey、GetLearnSkillLevel : 압류.
        // GetGuildLocalMapKey. 생존왕 게시판.
        // GetAddSkillPoint.	: Skill Level UP..
        // GetAddMoney.     : Money
        // IsRepairAll.		: Repare
        // GetMapKey.			: MAP CHANNEL : PortalMap, winter-spring 이동시 Key값.
        // GetChannelNo.		: MAP CHANNEL : PortalMap, 공용 Channel 변경.
        // GetStackItemType.	: ItemBag
        // GetEventID.
        // GetSymbolType		: USER_FLYING_SYMBOL
        // GetButtonType		: MESSAGE_BOX_TYPE
        // GetResultMission	: Mission Success, Mission Failed
        // GetMessageBoxType	: Cheat
        // GetArtisanResultItemKey : 요리.
        // GetTutorialMessageID	: 유예
        // GetTutorialMessageStr : 유예
        // IsTutorialMessageClearAll： 유예
        // GetRoutingType       : 변신???
        // GetResultMission		: eC9_RESULT_MISSION_TYPE
        // GetChannelDisplayType	: eC9_MATCH_UPDATE_CHANNEL_INFO
        // AvatarClassKey : 궁수반사체... 아바타 - 의상 탈의.
        // GetGvgProgress : 낙엽 진행 현황
        // GetNpcKey		: NPC의 KEY
        // GetCurrentMap	: Map길찾기( Map Key : CurrentMap )
        // GetContinentNum	: 국가 Key( continentnum )
        // GetInputPanelChatType : eC9_CHATTING_TYPE
        // GetItemCombinationResult : Item.
        // GetDRWarfareResultType	: eC9_MESSAGE_PROCESS_CLIENT_PARAM1_DATA.eC9_MATCH_DR_ERROR_
        public long GetPlayerID()       { return UnionVariable.m_CharacterID1; }
        /// <summary>
        /// Returns m_ItemID1, which SetRemovePcGuildBuff writes.
        /// </summary>
        public long GetItemID()         { return UnionVariable.m_ItemID1; }
        /// <summary>
        /// m_iData1[0] is read by many getters, including GetItemKey, GetExp, GetAddMoney and
        /// GetChannelNo; which reading is right depends on GetMessageType.
        /// </summary>
        public int  GetItemKey()        { return UnionVariable.m_iData1[0]; }
        public long GetItemID2()        { return UnionVariable.m_i64Data1[0]; }
        public int  GetItemKey2()       { return Convert.ToInt32(UnionVariable.m_i64Data1[1]); }
        public long GetPartyPlayerID()  { return UnionVariable.m_CharacterID1; }
        public long GetCharacterID()    { return UnionVariable.m_CharacterID1; }
        /// <summary>
        /// GetExp and GetExtraExp read slots 0 and 1 of m_iData1, the same slots as GetAddMoney and
        /// IsPlayer.
        /// </summary>
        public int  GetExp()            { return UnionVariable.m_iData1[0]; }
        public int  GetExtraExp()       { return UnionVariable.m_iData1[1]; }
        public int  GetMesKey()         { return UnionVariable.m_dwData1[0]; }
        public long GetExChgPlayerID()  { return UnionVariable.m_CharacterID1; }
        public long GetShopID()         { return UnionVariable.m_CharacterID1; }
        public int  GetEnchantMode()    { return UnionVariable.m_iData1[0]; }
        public int  GetPriveteShopMode(){ return UnionVariable.m_iData1[0]; }
        public int  GetLearnSkillTypeKey(){ return UnionVariable.m_dwData1[0]; }
        public int  GetLearnSkillLevel(){ return UnionVariable.m_dwData1[1]; }
        public int  GetAddSkillPoint()  { return UnionVariable.m_iData1[0]; }
        public int  GetAddMoney()       { return UnionVariable.m_iData1[0]; }
        /// <summary>
        /// True for any nonzero value in the slot.
        /// </summary>
        public bool IsPlayer()          { return Convert.ToBoolean(UnionVariable.m_iData1[1]); }
        /// <summary>
        /// IsError, IsRepairAll and IsPvP all read m_iData1[0] with the same nonzero test.
        /// </summary>
        public bool IsError()           { return Convert.ToBoolean(UnionVariable.m_iData1[0]); }
        public bool IsRepairAll()       { return Convert.ToBoolean(UnionVariable.m_iData1[0]); }
        public int  GetMapKey()         { return UnionVariable.m_dwData1[0]; }
        public int  GetChannelNo()      { return UnionVariable.m_iData1[0]; }
        public int  GetStackItemType()  { return UnionVariable.m_iData1[0]; }
        public int  GetEventID()        { return UnionVariable.m_dwData1[0]; }
        public int  GetSymbolType()     { return UnionVariable.m_dwData1[1]; }
        /// <summary>
        /// GetButtonType and GetMessageBoxType read slots 0 and 1, the same slots that IsPvP and
        /// IsCheat read.
        /// </summary>
        public int  GetButtonType()     { return UnionVariable.m_iData1[0]; }
        public int  GetMessageBoxType() { return UnionVariable.m_iData1[1]; }
        public int  GetArtisanResultItemKey() { return UnionVariable.m_dwData1[0]; }
        public int  GetResultMission()  { return UnionVariable.m_iData1[0]; }
        public bool IsPvP()             { return Convert.ToBoolean(UnionVariable.m_iData1[0]); }
        public bool IsCheat()           { return Convert.ToBoolean(UnionVariable.m_iData1[1]); }
        public int  GetTutorialMessageID(){ return UnionVariable.m_dwData1[0]; }
        public string  GetTutorialMessageStr()  { return UnionVariable.m_wstrData1; }
        /// <summary>
        /// Compares against Convert.ToInt32(true), which is 1, so only a stored 1 means clear-all.
        /// The outer Convert.ToBoolean wraps a bool and changes nothing.
        /// </summary>
        public bool IsTutorialMessageClearAll()  { return Convert.ToBoolean(UnionVariable.m_dwData1[1] == Convert.ToInt32(true)); }
        public int  GetRoutingType()    { return UnionVariable.m_iData1[0]; }
        public int  GetChannelDisplayType() { return UnionVariable.m_iData1[0]; }
        /// <summary>
        /// A property rather than a method, and it widens the int slot to long.
        /// </summary>
        public long AvatarClassKey      { get { return UnionVariable.m_dwData1[0]; } }
        public int  GetGvgProgress() { return UnionVariable.m_iData1[0]; }
        public long GetNpcKey()    { return UnionVariable.m_dwData1[0]; }
        public int  GetContinentNum()    { return UnionVariable.m_iData1[0]; }
        public int  GetSurvivalRound() { return UnionVariable.m_iData1[0]; }
        public long GetInputPanelChatType() { return UnionVariable.m_dwData1[0]; }
        public int  GetItemCount() { return UnionVariable.m_iData1[0]; }
        public long GetItemCombinationResult() { return UnionVariable.m_dwData1[0]; }
        /// <summary>
        /// Tests for exactly 1, unlike the nonzero tests in the Is methods above.
        /// </summary>
        public bool IsItemCombinationEnd() { if (UnionVariable.m_dwData1[1] == 1) { return true; } return false; }
        public float GetEnemyPCShowTimeOnMap() { return UnionVariable.m_fData1[0]; }
        public int  GetDRWarfareResultType() { return UnionVariable.m_iData1[0]; }

        /// <summary>
        /// Hides JMESSAGE_DATA.GetMessageType, as in JMESSAGE_PROCESS_CLIENT_TYPE, so the result
        /// depends on whether the reference is typed as this class or as the base.
        /// </summary>
        public eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE GetMessageType()
        {
            return (eC9_MESSAGE_PROCESS_CLIENT_PARAM1_TYPE)m_iMesType;
        }
    }


    // AUI Client
    // eC9_MESSAGE_PROCESS_CLIENT_PARAM2_TYPE
    //       공용으로 쓰일 Process Client Message 타입. Data 2 개, UI 
    public class JMESSAGE_PROCESS_CLIENT_PARAM2_Data1
    {
        /// <summary>
        /// First payload block for two-data messages; its arrays are sized by the PARAM2 size enum.
        /// </summary>
        public long m_CharacterID1;
        public long m_ItemID1;
        public long m_ddwData1;
        /// <summary>
        /// m_dwData1 and m_iData1 share the MAX_INT_PARAM length.
        /// </summary>
        public int[] m_dwData1 = new int[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM2_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM2_MAX_INT_PARAM];
        public bool[] m_bData1 = new bool[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM2_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM2_MAX_BOOL_PARAM];
        public int[] m_iData1 = new int[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM2_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM2_MAX_INT_PARAM];
        public float[] m_fData1 = new float[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM2_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM2_MAX_FLOAT_PARAM];
    }
    /// <summary>
    /// Second payload block. Unlike the first, it also has a 64-bit array, m_uiData2.
    /// </summary>
    public class JMESSAGE_PROCESS_CLIENT_PARAM2_Data2
    {
        public long m_CharacterID2;
        public long m_ItemID2;
        public long m_dw64Data2;
        /// <summary>
        /// m_i64Data2 and m_ddwData2 are 32-bit ints; the 64-bit scalar in this class is
        /// m_dw64Data2.
        /// </summary>
        public int m_i64Data2;
        public int m_ddwData2;
        public int[] m_dwData2 = new int[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM2_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM2_MAX_INT_PARAM];
        public bool[] m_bData2 = new bool[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM2_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM2_MAX_BOOL_PARAM];
        public int[] m_iData2 = new int[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM2_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM2_MAX_INT_PARAM];
        public float[] m_fData2 = new float[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM2_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM2_MAX_FLOAT_PARAM];
        /// <summary>
        /// A long array with the same MAX_INT_PARAM length as the int arrays.
        /// </summary>
        public long[] m_uiData2 = new long[(int)eC9_MESSAGE_PROCESS_CLIENT_PARAM2_PARAM_SIZE.eC9_MESSAGE_PROCESS_CLIENT_PARAM2_MAX_INT_PARAM];
    }
}

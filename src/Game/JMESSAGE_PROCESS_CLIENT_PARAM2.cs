/*
 * One message object carries many client events: each Set method stamps a number in m_iMesType and
 * writes its arguments into chosen slots of UnionData1 and UnionData2, and the Get methods read
 * those slots back. Many getters share a slot; m_iData2[0], for example, serves level, durability,
 * animation type, move speed, hair flag, speech index and extra money. What a value means
 * therefore depends on the type, which a reader checks through GetMessageType first. A setter
 * assigns only its own slots and does not clear the rest.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JMESSAGE_PROCESS_CLIENT_PARAM2 : JMESSAGE_DATA
    {
        /// <summary>
        /// Numeric kind written by each Set method, from 0 for level-up to 26 for inventory money;
        /// GetMessageType casts it to the enum.
        /// </summary>
        public int m_iMesType;

        /// <summary>
        /// Type 21: the byte is widened to int, so GetShowHair returns a number from 0 to 255, not
        /// a bool.
        /// </summary>
        public void SetShowHair(long characterID, byte bShow)
        {
            m_iMesType = 21;
            UnionData1.m_CharacterID1 = characterID;
            UnionData2.m_iData2[0] = (int)bShow;
        }

        /// <summary>
        /// Type 0; the character goes to m_CharacterID1 and the level to m_iData2[0], read back by
        /// GetCharacterID and GetLevel.
        /// </summary>
        public void SetLevelup(long characterID, int iLevel)
        {
            m_iMesType = 0;
            UnionData1.m_CharacterID1 = characterID;
            UnionData2.m_iData2[0] = iLevel;
        }

        /// <summary>
        /// Type 1: added and current money go to m_iData1[0] and [1] for GetAddMoney and
        /// GetCurMoney, and the store amount goes to m_i64Data2 for GetStoreMoney.
        /// </summary>
        public void SetMoney_Store(int iAddMoney, int iCurMoney, int iStoreMoney64)
        {
            m_iMesType = 1;
            UnionData1.m_iData1[0] = iAddMoney;
            UnionData1.m_iData1[1] = iCurMoney;
            UnionData2.m_i64Data2 = iStoreMoney64;
        }

        /// <summary>
        /// Type 2: the position is split across both holders, x and y in m_fData1 and z in
        /// m_fData2[0], with the direction in m_fData2[1]; (10, 2, 30) with 90 reads back as GetPos
        /// (10, 2, 30) and GetDir 90.
        /// </summary>
        public void SetMovePortal(Vector3 vecPos, float fDir)
        {
            m_iMesType = 2;
            UnionData1.m_fData1[0] = vecPos.x;
            UnionData1.m_fData1[1] = vecPos.y;
            UnionData2.m_fData2[0] = vecPos.z;
            UnionData2.m_fData2[1] = fDir;
        }

        public void SetItemDur(long itemID, int iDur)
        {
            m_iMesType = 3;
            UnionData1.m_ItemID1 = itemID;
            UnionData2.m_iData2[0] = iDur;
        }

        /// <summary>
        /// Type 4: the show flag is stored as 1 or 0 through Convert.ToInt32, and IsShow turns any
        /// nonzero value back into true.
        /// </summary>
        public void SetShowGamePanel(int iPanelID, bool bShow, int iAniType = 0)
        {
            m_iMesType = 4;
            UnionData1.m_iData1[0] = iPanelID;
            UnionData1.m_iData1[1] = System.Convert.ToInt32(bShow);
            UnionData2.m_iData2[0] = iAniType;
        }

        /// <summary>
        /// Type 6: level and level-up flag share m_iData1 with the panel and money messages, so
        /// GetArtisanLev and IsArtisanLevelUp only mean something after this setter.
        /// </summary>
        public void SetArtisanLevExp(short wArtisanLev, long dw64Exp, bool bLevelUp)
        {
            m_iMesType = 6;
            UnionData1.m_iData1[0] = (int)wArtisanLev;
            UnionData1.m_iData1[1] = System.Convert.ToInt32(bLevelUp);
            UnionData2.m_dw64Data2 = dw64Exp;
        }

        /// <summary>
        /// Type 7: the NPC key is cast to int and written to m_dwData1[0]; the NPC UID goes to
        /// m_CharacterID2 for GetArtisanNpcUid.
        /// </summary>
        public void SetArtisanTool(long dwNpcKey, long uidNpc)
        {
            m_iMesType = 7;
            UnionData1.m_dwData1[0] = (int)dwNpcKey;
            UnionData2.m_CharacterID2 = uidNpc;
        }

        /// <summary>
        /// Type 8: the ask flag is stored as 1 or 0 and IsChangeMapAsk tests for exactly 1; the map
        /// key is cast to int.
        /// </summary>
        public void SetChangeMap(long dwMapKey, bool bAsk, int dwMapLevel = 0)
        {
            m_iMesType = 8;
            UnionData1.m_dwData1[0] = (int)dwMapKey;
            UnionData1.m_dwData1[1] = (bAsk ? 1 : 0);
            UnionData2.m_dwData2[0] = dwMapLevel;
        }

        /// <summary>
        /// Type 9: the value code and the value go to m_uiData2[0] and [1]. The code is cast to int
        /// and GetMonsterValueCode widens it back to long, so 3000000000 comes back as -1294967296.
        /// The setter also raises the inherited m_bFromNetOk flag and sets m_iSendCount to 2.
        /// </summary>
        public void SetMonsterValue(long characterID, long uiValueCode, int iValue)
        {
            m_iMesType = 9;
            UnionData1.m_CharacterID1 = characterID;
            UnionData2.m_uiData2[0] = (int)uiValueCode;
            UnionData2.m_uiData2[1] = iValue;
            m_bFromNetOk = System.Convert.ToByte(true);
            m_iSendCount = 2;
        }

        /// <summary>
        /// Type 10 uses the same slots as type 9, so the monster getters serve both; it raises
        /// m_bSendTCP instead of setting a send count.
        /// </summary>
        public void SetBossMonsterValue(long characterID, long uiValueCode, int iValue)
        {
            m_iMesType = 10;
            UnionData1.m_CharacterID1 = characterID;
            UnionData2.m_uiData2[0] = (int)uiValueCode;
            UnionData2.m_uiData2[1] = iValue;
            m_bFromNetOk = System.Convert.ToByte(true);
            m_bSendTCP = System.Convert.ToByte(true);
        }

        /// <summary>
        /// Type 11: the same x, y and z split as the portal message, read back by
        /// GetDamageIndicateDirection.
        /// </summary>
        public void SetDamageIndicate(Vector3 vecDirection)
        {
            m_iMesType = 11;
            UnionData1.m_fData1[0] = vecDirection.x;
            UnionData1.m_fData1[1] = vecDirection.y;
            UnionData2.m_fData2[0] = vecDirection.z;
        }

        public void SetStartActionOk(long characterID, bool bStartActionOk)
        {
            m_iMesType = 12;
            UnionData1.m_CharacterID1 = characterID;
            UnionData2.m_bData2[0] = bStartActionOk;
        }

        public void SetCharacterFlag(long characterID, int dwFlag)
        {
            m_iMesType = 13;
            UnionData1.m_CharacterID1 = characterID;
            UnionData2.m_dwData2[0] = dwFlag;
        }

        public void SetChangeCharacterSpeed(long characterID, int iMoveSpeed, int iAttackSpeed)
        {
            m_iMesType = 14;
            UnionData1.m_CharacterID1 = characterID;
            UnionData2.m_iData2[0] = iMoveSpeed;
            UnionData2.m_iData2[1] = iAttackSpeed;
        }

        /// <summary>
        /// Type 15: the speech index is cast to int in m_iData2[0] and widened back by
        /// GetSpeechIndex; the setter also raises m_bFromNetOk.
        /// </summary>
        public void SetAddAISpeech(long characterID, long uiSpeechIndex)
        {
            m_iMesType = 15;
            UnionData1.m_CharacterID1 = characterID;
            UnionData2.m_iData2[0] = (int)uiSpeechIndex;
            m_bFromNetOk = System.Convert.ToByte(true);
        }

        /// <summary>
        /// Types 16 and 17 store only the NPC UID, in the same m_CharacterID1 slot that
        /// GetCharacterID reads, so only the type tells a list request from a registration.
        /// </summary>
        public void SetPartyMatchListUID(long NpcUID)
        {
            m_iMesType = 16;
            UnionData1.m_CharacterID1 = NpcUID;
        }

        public void SetPartyMatchRegUID(long NpcUID)
        {
            m_iMesType = 17;
            UnionData1.m_CharacterID1 = NpcUID;
        }

        public void SetPartyItemRoutingInfo(int nType, int nValue)
        {
            m_iMesType = 18;
            UnionData1.m_iData1[0] = nType;
            UnionData1.m_iData1[1] = nValue;
        }

        /// <summary>
        /// Type 19: each char is stored as its numeric code, so (char)3 reads back as 3; the team
        /// ID is cast to int in m_ddwData2.
        /// </summary>
        public void SetPvpProgressInfo(char nProgress, char nRoundCount, long WinTeamID)
        {
            m_iMesType = 19;
            UnionData1.m_iData1[0] = nProgress;
            UnionData1.m_iData1[1] = nRoundCount;
            UnionData2.m_ddwData2 = (int)WinTeamID;
        }

        /// <summary>
        /// Type 20: fade-in as 1 or 0 in m_dwData1[0], color in m_dwData1[1] and duration in
        /// m_fData2[0].
        /// </summary>
        public void SetFadeScreen(bool bFadeIn, int dwColor, float fFadeTime)
        {
            m_iMesType = 20;
            UnionData1.m_dwData1[0] = (bFadeIn ? 1 : 0);
            UnionData1.m_dwData1[1] = dwColor;
            UnionData2.m_fData2[0] = fFadeTime;
        }

        /// <summary>
        /// Types 22 and 23 share a layout: the character goes to m_CharacterID1 and the legend key
        /// to m_dwData2[0], read by GetLegendKey.
        /// </summary>
        public void SetLegendUse(long characterID, int dwLegendKey)
        {
            m_iMesType = 22;
            UnionData1.m_CharacterID1 = characterID;
            UnionData2.m_dwData2[0] = dwLegendKey;
        }

        public void SetLegendRelease(long characterID, int dwLegendKey)
        {
            m_iMesType = 23;
            UnionData1.m_CharacterID1 = characterID;
            UnionData2.m_dwData2[0] = dwLegendKey;
        }

        /// <summary>
        /// Types 24 and 25 share a layout and the GetGvgDestroyCount getters: the team ID is cast
        /// to int in m_ddwData1, and count and team type go to m_dwData2[0] and [1].
        /// </summary>
        public void SetGvgDestroyCount(long TeamID, int nCount, int TeamType)
        {
            m_iMesType = 24;
            UnionData1.m_ddwData1 = (int)TeamID;
            UnionData2.m_dwData2[0] = nCount;
            UnionData2.m_dwData2[1] = TeamType;
        }

        public void SetDeathmatchDestroyCount(long TeamID, int nCount, int TeamType)
        {
            m_iMesType = 25;
            UnionData1.m_ddwData1 = (int)TeamID;
            UnionData2.m_dwData2[0] = nCount;
            UnionData2.m_dwData2[1] = TeamType;
        }

        /// <summary>
        /// Type 26 uses the same two m_iData1 slots as type 1, read through GetInvAddMoney and
        /// GetInvCurMoney, and adds extra money in m_iData2[0].
        /// </summary>
        public void SetMoney_Inve(int iAddMoney, int iCurMoney, int iExtraMoney = 0)
        {
            m_iMesType = 26;
            UnionData1.m_iData1[0] = iAddMoney;
            UnionData1.m_iData1[1] = iCurMoney;
            UnionData2.m_iData2[0] = iExtraMoney;
        }

        public long GetCharacterID()
        {
            return UnionData1.m_CharacterID1;
        }

        public int GetLevel()
        {
            return UnionData2.m_iData2[0];
        }

        public int GetCurMoney()
        {
            return UnionData1.m_iData1[1];
        }

        public int GetAddMoney()
        {
            return UnionData1.m_iData1[0];
        }

        public int GetStoreMoney()
        {
            return UnionData2.m_i64Data2;
        }

        public Vector3 GetPos()
        {
            return new Vector3(UnionData1.m_fData1[0], UnionData1.m_fData1[1], UnionData2.m_fData2[0]);
        }

        public float GetDir()
        {
            return UnionData2.m_fData2[1];
        }

        public long GetItemID()
        {
            return UnionData1.m_ItemID1;
        }

        public int GetItemDur()
        {
            return UnionData2.m_iData2[0];
        }

        public int GetGamePanelID()
        {
            return UnionData1.m_iData1[0];
        }

        public bool IsShow()
        {
            return System.Convert.ToBoolean(UnionData1.m_iData1[1]);
        }

        public int GetUIAniType()
        {
            return UnionData2.m_iData2[0];
        }

        public int GetEventID()
        {
            return UnionData1.m_dwData1[0];
        }

        public long GetArtisanExp()
        {
            return UnionData2.m_dw64Data2;
        }

        public int GetArtisanLev()
        {
            return UnionData1.m_iData1[0];
        }

        public bool IsArtisanLevelUp()
        {
            return System.Convert.ToBoolean(UnionData1.m_iData1[1]);
        }

        public int GetArtisanNpcKey()
        {
            return UnionData1.m_iData1[0];
        }

        public long GetArtisanNpcUid()
        {
            return UnionData2.m_CharacterID2;
        }

        public int GetChangeMapKey()
        {
            return UnionData1.m_dwData1[0];
        }

        public int GetChangeMapLevel()
        {
            return UnionData2.m_dwData2[0];
        }

        public bool IsChangeMapAsk()
        {
            return UnionData1.m_dwData1[1] == 1;
        }

        /// <summary>
        /// Copies four slots into the caller's array, which must hold at least four elements, and
        /// returns that same array, not a new one.
        /// </summary>
        public int[] GetGameGuardAuthData(int[] AuthData)
        {
            AuthData[0] = UnionData1.m_dwData1[0];
            AuthData[1] = UnionData1.m_dwData1[1];
            AuthData[2] = UnionData2.m_dwData2[0];
            AuthData[3] = UnionData2.m_dwData2[1];
            return AuthData;
        }

        /// <summary>
        /// Reads the same m_ddwData2 slot as GetPvpWinTeamID.
        /// </summary>
        public long GetPlayerInput()
        {
            return UnionData2.m_ddwData2;
        }

        /// <summary>
        /// Kill and die IDs come from m_CharacterID1 and m_CharacterID2, the same slots used for
        /// the character and for the artisan NPC UID.
        /// </summary>
        public long GetKillCharacterID()
        {
            return UnionData1.m_CharacterID1;
        }

        public long GetDieCharacterID()
        {
            return UnionData2.m_CharacterID2;
        }

        public long GetMonsterValueCode()
        {
            return UnionData2.m_uiData2[0];
        }

        public long GetMonsterValue()
        {
            return UnionData2.m_uiData2[1];
        }

        public Vector3 GetDamageIndicateDirection()
        {
            return new Vector3(UnionData1.m_fData1[0], UnionData1.m_fData1[1], UnionData2.m_fData2[0]);
        }

        public bool IsStartActionOk()
        {
            return UnionData2.m_bData2[0];
        }

        public int GetMoveSpeed()
        {
            return UnionData2.m_iData2[0];
        }

        public int GetAttackSpeed()
        {
            return UnionData2.m_iData2[1];
        }

        /// <summary>
        /// Reads m_uiData2[0], the slot the monster setters use for the value code.
        /// </summary>
        public long GetPublicIP()
        {
            return UnionData2.m_uiData2[0];
        }

        public long GetSpeechIndex()
        {
            return UnionData2.m_iData2[0];
        }

        public long GetPartyMatchListUID()
        {
            return UnionData1.m_CharacterID1;
        }

        public long GetPartyMatchRegUID()
        {
            return UnionData1.m_CharacterID1;
        }

        public int GetPartyItemRoutingType()
        {
            return UnionData1.m_iData1[0];
        }

        public int GetPartyItemRoutingValue()
        {
            return UnionData1.m_iData1[1];
        }

        public int GetPvpProgress()
        {
            return UnionData1.m_iData1[0];
        }

        public int GetPvpProgressRoundCount()
        {
            return UnionData1.m_iData1[1];
        }

        public long GetPvpWinTeamID()
        {
            return UnionData2.m_ddwData2;
        }

        public int GetCharaterFlag()
        {
            return UnionData2.m_dwData2[0];
        }

        public int GetShowHair()
        {
            return UnionData2.m_iData2[0];
        }

        public bool GetFadeIn()
        {
            return System.Convert.ToBoolean(UnionData1.m_dwData1[0]);
        }

        public int GetFadeColor()
        {
            return UnionData1.m_dwData1[1];
        }

        public float GetFadeTime()
        {
            return UnionData2.m_fData2[0];
        }

        public int GetLegendKey()
        {
            return UnionData2.m_dwData2[0];
        }

        public long GetGvgDestroyCountTeamID()
        {
            return UnionData1.m_ddwData1;
        }

        public int GetGvgDestroyCount()
        {
            return UnionData2.m_dwData2[0];
        }

        public int GetGvgDestroyCountTeamType()
        {
            return UnionData2.m_dwData2[1];
        }

        public int GetInvCurMoney()
        {
            return UnionData1.m_iData1[1];
        }

        public int GetInvAddMoney()
        {
            return UnionData1.m_iData1[0];
        }

        public int GetInvExtraMoney()
        {
            return UnionData2.m_iData2[0];
        }

        /// <summary>
        /// The cast does not check the number, so a value with no enum member still comes back as
        /// that number.
        /// </summary>
        public eC9_MESSAGE_PROCESS_CLIENT_PARAM2_TYPE GetMessageType()
        {
            return (eC9_MESSAGE_PROCESS_CLIENT_PARAM2_TYPE)m_iMesType;
        }

        /// <summary>
        /// Both holders are created with the message and reused by every setter; nothing here
        /// replaces or clears them.
        /// </summary>
        public JMESSAGE_PROCESS_CLIENT_PARAM2_Data1 UnionData1 = new JMESSAGE_PROCESS_CLIENT_PARAM2_Data1();

        public JMESSAGE_PROCESS_CLIENT_PARAM2_Data2 UnionData2 = new JMESSAGE_PROCESS_CLIENT_PARAM2_Data2();


    }
}

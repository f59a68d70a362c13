/*
 * Client-side user that owns the game instance and receives server-pushed RPC multicasts. Setting
 * NetData stores the user record and, when the record has a nonzero UserID, resets the user's guid
 * to that ID. InitializeGameInstance creates the JGameInstance, links it back to this user, and
 * seeds local data for single mode when running as a network client against a virtual content
 * server. Of the RPC handlers, only RPCMulticast_ItemExchangeAccept has a body; it raises two UI
 * events.
 */
using UnityEngine;

namespace Zensator.Game
{
    public class JGameUser : JUser
    {
        /// <summary>
        /// Virtual, so a subclass can return a different root; the default is the singleton
        /// instance.
        /// </summary>
        public virtual JGameClientRoot GameClientRoot => JGameClientRoot.Instance;
        public JNetData_User NetData
        {
            // The record is stored in the base field; the as-cast yields null when that value is
            // not a JNetData_User.
            get { return _netdata_value as JNetData_User; }
            set
            {
                // SetNetData runs for any value, including null. A null record or a UserID of 0
                // skips the guid reset, so the current guid stays as it is.
                SetNetData(value);

                if (value != null && value.UserID != 0)
                {
                    ResetGuid(value.UserID, true);
                }
            }
        }

        public JAvatar ActiveHero
        {
            // The as-cast returns null when the active pawn is not a JAvatar, even if a pawn is
            // set.
            get { return ActivePawn as JAvatar; }
            set { ActivePawn = value; }
        }

        public override void InitializeGameInstance()
        {
            JGameInstance newEntity = null;
            // The new instance comes back through the ref argument, with this user passed in as
            // the second argument.
            JEntity.NewDefaultEntity<JGameInstance>(ref newEntity, this);
            _appInstance = newEntity;
            // The back-link is set before the single-mode seeding below runs.
            _appInstance.MyUser = this;
            // Both conditions are required: a non-client engine, or a client using a real content
            // server, skips the single-mode data setup.
            if (JEngineBase.IsNetClient && EngineRoot.ContentServerSetting.UsingVirtualContentServer)
            {
                GameClientRoot.InitNetDatas_SingleMode();
            }
        }

        public void RPCMulticast_CloseMessageBox() { }

        public void RPCMulticast_MissionComplete() { }

        public void RPCMulticast_RemovePrivateShop() { }

        public void RPCMulticast_DismantleItem() { }

        public void RPCMulticast_MissionScoreInfo() { }

        public void RPCMulticast_MissionFailed() { }

        public void RPCMulticast_Error() { }

        public void RPCMulticast_GameStart() { }

        public void RPCMulticast_PartyMatchIconShow() { }

        public void RPCMulticast_PartyMatchIconHide() { }

        public void RPCMulticast_PartyMatchIconClear() { }

        public void RPCMulticast_PartyChange() { }

        public void RPCMulticast_NPCSpeechOk() { }

        public void RPCMulticast_QuestAcceptOk() { }

        public void RPCMulticast_ItemExchangeWait() { }

        public void RPCMulticast_ItemExchangeReq() { }

        public void RPCMulticast_ItemExchangeAccept() {
            // The panel event is raised first with an int and a bool, then the process-client
            // message event with an int; the two fire in that order.
            JEventHandler.ExecuteEvent<int, bool>(JGameEvents.OnProcessClientParam2Type_ShowGamePanel, 57, true);
            JEventHandler.ExecuteEvent(JGameEvents.OnMessageType_ProcessClientType, 17);
        }

        public void RPCMulticast_ExchgCancel() { }

        public void RPCMulticast_ExchgFinish() { }

        public void RPCMulticast_OpenStore() { }

        public void RPCMulticast_UpdateStore() { }

        public void RPCMulticast_UpdatePrivateShop() { }

        public void RPCMulticast_RegeditPrivateShop() { }

        public void RPCMulticast_PrivateShopItem() { }

        public void RPCMulticast_PrivateShopItemList() { }

        public void RPCMulticast_RemovePrivateShop2() { }

        public void RPCMulticast_UpdateInvenList() { }

        public void RPCMulticast_UpdateOptionList() { }

        public void RPCMulticast_UpdateSocketList() { }

        public void RPCMulticast_ResetSkillList() { }

        public void RPCMulticast_ResetGuildSkillList() { }

        public void RPCMulticast_UpdateSlotInfo() { }

        /// <summary>
        /// The skill type key and level reach this handler as plain ints.
        /// </summary>
        public void RPCMulticast_LearnSkillOk(int dwSkillTypeKey, int dwLevel) { }

        public void RPCMulticast_UpdatePlayerInfo() { }

        public void RPCMulticast_UpdatePlayerExpInfo() { }

        public void RPCMulticast_RefrechCharacterStatPanel() { }

        public void RPCMulticast_RefrechRevivalcoinInfo() { }

        public void RPCMulticast_RequestShrineEvent() { }

        public void RPCMulticast_RequestNPCEvent() { }

        public void RPCMulticast_ShowTutorialMessage() { }

        public void RPCMulticast_CompleteTutorialMessage() { }

        public void RPCMulticast_CancleTutorialMessage() { }

        public void RPCMulticast_FreezeTutorialMessage() { }

        public void RPCMulticast_UnfreezeTutorialMessage() { }

        public void RPCMulticast_CommunityBuddySet() { }

        public void RPCMulticast_CommunityBlockerSet() { }

        public void RPCMulticast_RefreshUIMervenary() { }

        public void RPCMulticast_RefreshMercenaryAddedSkill() { }

        public void RPCMulticast_RefreshUIDrwarfare() { }

        public void RPCMulticast_CWPlayersScore() { }

        public void RPCMulticast_PrintMessageFromEngine(int dwMesKey) { }

        public void RPCMulticast_ExchgOk(long playerID) {}

        public void RPCMulticast_OpenShop(long NPCID) {}

        public void RPCMulticast_OpenEnchant(int nEnchantMode) {}

        public void RPCMulticast_AddSkillPoint(int iSkillPoint) {}

        public void RPCMulticast_AddMoneyExchange(bool bIsPlayer, int iAddMoney) {}

        /// <summary>
        /// A caller that omits the argument passes false.
        /// </summary>
        public void RPCMulticast_RepairItem(bool bRepairAll = false) {}

        public void RPCMulticast_ChangeMapChannel(int nChannelNo) {}

        public void RPCMulticast_ShowMapChannel(int dwMapKey) {}

        public void RPCMulticast_ChangeStackItem(int nStackItemType) {}

        public void RPCMulticast_AddGoalCharacter(int dwEventID, int iSymbolType) {}

        public void RPCMulticast_RemoveGoalCharacter(int dwEventID) {}

        public void RPCMulticast_ArtisanCombination(int dwResultItemKey) {}

        /// <summary>
        /// This name has three overloads, and C# picks one by argument types: (int), (int, string)
        /// or (int, bool).
        /// </summary>
        public void RPCMulticast_ResultMission(int iResultType) {}

        /// <summary>
        /// A string argument selects this overload over the (int, bool) one.
        /// </summary>
        public void RPCMulticast_ResultMission(int dwMessageID, string pwszMessage) {}

        public void RPCMulticast_ResultMission(int dwMessageID, bool bClearAll) {}

        public void RPCMulticast_SetMissionRouting(int iRoutingType) {}

        public void RPCMulticast_UpdateChannelInfo(int iDisplayType) {}

        public void RPCMulticast_PlayerClassUp(int dwClassKey) {}

        public void RPCMulticast_UpdateInstanceInfo(long characterID) {}

        public void RPCMulticast_GvgProgress(int iGvgProgress) {}

        public void RPCMulticast_DeathmatchProgress(int iDeathmatchProgress) {}

        public void RPCMulticast_ShowNpcPath(int dwNpcKey) {}

        public void RPCMulticast_ShowStageMapPanel(int iContinentNum) {}

        /// <summary>
        /// ShowRoundUI has two overloads, one taking a round number and one taking nothing.
        /// </summary>
        public void RPCMulticast_ShowRoundUI(int iRound) {}

        public void RPCMulticast_ShowRoundUI() {}

        public void RPCMulticast_ChatInputPanelTypeSet(int dwChatType) {}

        public void RPCMulticast_ShowItemBag(int iCount) {}

        public void RPCMulticast_ItemCombinationResult(int dwResultItemKey, int dwEnd) {}

        public void RPCMulticast_ShowEnemyPlayerMap(float fShowTime) {}

        public void RPCMulticast_ShowMessageDrwarfareError(int iDRWarfareResultType) {}

        public void RPCMulticast_ShowBattingMessage(int dwItemKey) {}

        public void RPCMulticast_RequestMonsterValue(long playerID) {}

        /// <summary>
        /// This overload takes (long, int) and the earlier one takes (int), so an int argument
        /// alone always reaches the earlier one.
        /// </summary>
        public void RPCMulticast_PrintMessageFromEngine(long characterID, int iLevel) {}

        /// <summary>
        /// AddMoneyStore has three overloads that differ only by parameter types: three ints, a
        /// Vector3 with a float, or a long with an int.
        /// </summary>
        public void RPCMulticast_AddMoneyStore(int iAddMoney, int iCurMoney, int iStoreMoney64) {}

        public void RPCMulticast_AddMoneyStore(Vector3 vecPos, float fDir) {}

        public void RPCMulticast_AddMoneyStore(long itemID, int iDur) {}

        /// <summary>
        /// When iAniType is omitted, 0 is passed.
        /// </summary>
        public void RPCMulticast_ShowGamePanel(int iPanelID, bool bShow, int iAniType = 0) {}

        /// <summary>
        /// The parameterless overload sits beside the (int, int) AddGoalCharacter declared earlier.
        /// </summary>
        public void RPCMulticast_AddGoalCharacter() {}

        public void RPCMulticast_ArtisanLevExp(int wArtisanLev, long dw64Exp, bool bLevelUp) {}

        public void RPCMulticast_ArtisanTool(long dwNpcKey, long uidNpc) {}

        /// <summary>
        /// When dwMapLevel is omitted, 0 is passed.
        /// </summary>
        public void RPCMulticast_ChangeMap(long dwMapKey, bool bAsk, int dwMapLevel = 0) {}

        public void RPCMulticast_MonsterValue(long characterID, long uiValueCode, int iValue) {}

        public void RPCMulticast_BossMonsterValue(long characterID, long uiValueCode, int iValue) {}

        public void RPCMulticast_SetDamageIndicate(Vector3 vecDirection) {}

        public void RPCMulticast_SetStartActionOk(long characterID, bool bStartActionOk) {}

        public void RPCMulticast_SetCharacterFlag(long characterID, int dwFlag) {}

        public void RPCMulticast_ChangeCharacterSpeed(long characterID, int iMoveSpeed, int iAttackSpeed) {}

        public void RPCMulticast_AddAISpeech(long characterID, long uiSpeechIndex) {}

        public void RPCMulticast_PartyMatchListUID(long NpcUID) {}

        public void RPCMulticast_PartyMatchRegUID(long NpcUID) {}

        /// <summary>
        /// PartyMatchListUID has two overloads: a single long, or a pair of ints.
        /// </summary>
        public void RPCMulticast_PartyMatchListUID(int nType, int nValue) {}

        public void RPCMulticast_PvpProgressInfo(string nProgress, string nRoundCount, long WinTeamID) {}

        public void RPCMulticast_FadeScreen(bool bFadeIn, int dwColor, float fFadeTime) {}

        public void RPCMulticast_CustomShowHair(long characterID, byte bShow) {}

        public void RPCMulticast_LegendUse(long characterID, int dwLegendKey) {}

        public void RPCMulticast_LegendRelease(long characterID, int dwLegendKey) {}

        public void RPCMulticast_GvgDestroyCount(long TeamID, int nCount, int TeamType) {}

        public void RPCMulticast_DeathmatchDestroyCount(long TeamID, int nCount, int TeamType) {}

        /// <summary>
        /// When iExtraMoney is omitted, 0 is passed.
        /// </summary>
        public void RPCMulticast_AddMoneyInventory(int iAddMoney, int iCurMoney, int iExtraMoney = 0) {}

        public void RPCMulticast_RevivalPlayer(long playerID, Vector3 vecPosition, float fRotation) {}

        public void RPCMulticast_SetPlayerPickitemMessage(long characterID, long itemUid, int dwItemKey, long nCount) {}

        /// <summary>
        /// This RevivalPlayer overload takes a key array; the other takes an ID, a position and a
        /// rotation.
        /// </summary>
        public void RPCMulticast_RevivalPlayer(int[] dwKey) {}

        public void RPCMulticast_MoveAI(long characterID, Vector3 vecPosition, float fRotation, long uiAction) {}

        public void RPCMulticast_MissionResultInfo() { }

        public void RPCMulticast_DamageInfo(long characterID, long attackerID, bool bCritical, int iHpDamage, int iManaDamage, bool bAttrDamage) {}

        /// <summary>
        /// Only iExp is required; each of the four other amounts defaults to 0 when omitted.
        /// </summary>
        public void RPCMulticast_GetExpMessage(int iExp, int iExtraExp = 0, int nWeeklyExp = 0, int nGameEventExp = 0, int nPersistentEventExp = 0) {}

        public void RPCMulticast_DeathmtachUpdateScore() { }

        public void RPCMulticast_DeathmtachAlarm() { }

        public void RPCMulticast_SvvUpdateScore() { }

        public void RPCMulticast_SvvResult() { }

        public void RPCMulticast_HideCharSlotUI() { }

        public void RPCMulticast_PvpRematch() { }

        public void RPCMulticast_LegendResetList() { }

        public void RPCMulticast_DisablePickupItem() { }

        public void RPCMulticast_CancelMovemapApproval() { }

        public void RPCMulticast_DisconnectP2P() { }

        public void RPCMulticast_PVPObsercerUpdate() { }

        public void RPCMulticast_GVGObsercerUpdate() { }

        public void RPCMulticast_ActiveFury() { }

        public void RPCMulticast_MaxFury() { }

        public void RPCMulticast_WeeklyRelayUpdate() { }

        public void RPCMulticast_GVGUpdateScore() { }

        public void RPCMulticast_GVGAlarm() { }

        public void RPCMulticast_UpdateGuildPoint() { }

        public void RPCMulticast_LearnGuildSkillOk(int dwSkillTypeKey, int dwLevel) { }

        public void RPCMulticast_LearnPcGuildSkillOk(int dwSkillTypeKey, int dwLevel) { }

        public void RPCMulticast_LearnPcGuildBuffOk(int dwSerialNo, int dwItemKey) { }

        public void RPCMulticast_RemovePcGuildSkill(int dwSkillTypeKey) { }

        public void RPCMulticast_RemovePcGuildBuff(int dwSerialNo) { }

        public void RPCMulticast_AddPcGuildSkillSlots() { }

        public void RPCMulticast_AddPcGuildBuffSlots() { }

        public void RPCMulticast_GuildUpdateInfo() { }

        public void RPCMulticast_GuildUpdateIndex() { }

        public void RPCMulticast_GuildUpdateReset() { }

        public void RPCMulticast_GuildPanelHide() { }

        public void RPCMulticast_GuildHouseAddItem() { }

        public void RPCMulticast_EnterGuildHouse() { }

        public void RPCMulticast_GuildStoreUpdate() { }

        public void RPCMulticast_GuildStoreMoneyUpdate() { }

        public void RPCMulticast_CreateGuildHouse() { }

        /// <summary>
        /// CreateGuildHouse has two overloads: this one takes a byte grade, the other takes
        /// nothing.
        /// </summary>
        public void RPCMulticast_CreateGuildHouse(byte btGrade) { }

        public void RPCMulticast_AddGuildNotice() { }

        public void RPCMulticast_RemoveGuildNotice() { }

        /// <summary>
        /// Guild inventory changes arrive as typed message objects rather than as separate scalar
        /// arguments.
        /// </summary>
        public void RPCMulticast_GuildInventoryAdd(JMESSAGE_GUILD_INVENTORY_ADD_ITEM netdata) { }

        public void RPCMulticast_GuildInventoryRemove(JMESSAGE_GUILD_INVENTORY_REMOVE_ITEM netdata) { }

        public void RPCMulticast_SendIngameShopReq() { }

        public void RPCMulticast_OpenIngameShop() { }

        public void RPCMulticast_SetIngameShopItem() { }

        public void RPCMulticast_SetIngameBuyItem() { }

        public void RPCMulticast_SetIngameGiftItem() { }

        public void RPCMulticast_UpdateHanCoin() { }

        public void RPCMulticast_OpenSalePanel() { }

        public void RPCMulticast_UpdateTagPage() { }

        /// <summary>
        /// Equip, add and remove item handlers each take their own message type.
        /// </summary>
        public void RPCMulticast_EquipItem(JMESSAGE_EQUIP_ITEM netdata) { }

        public void RPCMulticast_AddItem(JMESSAGE_ADD_ITEM netdata) { }

        public void RPCMulticast_RemoveItem(JMESSAGE_REMOVE_ITEM netdata) { }

        public void RPCMulticast_PostListUpdate() { }

        public void RPCMulticast_UpdateQuestpanelList() { }

        public void RPCMulticast_ClearQuestpanelLog() { }

        public void RPCMulticast_ReloadQuestpanelLog() { }

        public void RPCMulticast_RefreshDutyquestPanel() { }

        public void RPCMulticast_RefreshNextCompleteQuest() { }

    }
}

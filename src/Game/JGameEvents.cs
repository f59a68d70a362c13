/*
 * Declares a flat table of public static string keys. Each field holds a fixed text value that
 * other code can refer to by field instead of writing the literal. Nothing in this class reads,
 * sends or compares these keys. Its only behaviour is a constructor that passes straight to the
 * base class, so every rule about how a key is used lives with its callers. The keys form three
 * families: a few plain keys, top-level keys whose field names start with OnMessageType_, and
 * sub-keys whose text is a top-level value followed by Type_ and a suffix. Because every field is
 * static, all instances and all callers share one copy of each value.
 */
using UnityEngine;

namespace Zensator.Game
{
	/// <summary>
	/// Inherits from JEvents, so an instance can be passed wherever a JEvents is expected. The keys
	/// declared here are static, so they are reached through the type name, as in
	/// JGameEvents.OnMapLoadStart, not through an instance.
	/// </summary>
	public class JGameEvents : JEvents
	{
        /// <summary>
        /// In these plain keys the value is exactly the field name, so OnMapLoadStart holds
        /// "OnMapLoadStart". The spaces before some literals only line up the text and are not part
        /// of any value. These are static fields, not const, so they cannot appear as case labels
        /// in a switch; matching one needs an if/else chain or a when-clause.
        /// </summary>
        public static string OnMapLoadStart =       "OnMapLoadStart";
        public static string OnMapLoadComplete =    "OnMapLoadComplete";

        /// <summary>
        /// The underscore is part of the text, so this key is "OnField_PawnAdded", not
        /// "OnFieldPawnAdded". A caller building the text by hand must keep the underscore and the
        /// exact letter case, or the result is a different string.
        /// </summary>
        public static string OnFieldLoadComplete =  "OnFieldLoadComplete";
        public static string OnField_PawnAdded =    "OnField_PawnAdded";
        public static string OnField_PawnRemoved =  "OnField_PawnRemoved";

        /// <summary>
        /// Follows the same rule as the plain keys above: the value equals the field name,
        /// underscore included.
        /// </summary>
        public static string OnAvatar_Dead =        "OnAvatar_Dead";

        /// <summary>
        /// No other value in the class starts with "OnUpdateFieldUI", so unlike the message-type
        /// stems below, this key heads no family of sub-keys.
        /// </summary>
        public static string OnUpdateFieldUI =      "OnUpdateFieldUI";


        /// <summary>
        /// From here down to OnMessageType_SummonPreloadList, the value is not the field name. The
        /// OnMessageType_ part is dropped, so OnMessageType_Packge holds "OnPackge". Any code that
        /// compares or logs keys must use the field's value, because the field name would give a
        /// different string.
        /// </summary>
        public static string OnMessageType_Packge = "OnPackge";
        /// <summary>
        /// "OnProcessClientType" is the stem of the family starting at
        /// OnProcessClientTypeType_Error. Adding Type_ gives "OnProcessClientTypeType_", which is
        /// why those field names contain Type twice. The four ParamN values below act as stems in
        /// the same way for the OnProcessClientParam1Type_ to OnProcessClientParam4Type_ families.
        /// </summary>
        public static string OnMessageType_ProcessClientType = "OnProcessClientType";
        public static string OnMessageType_ProcessClientParam1 = "OnProcessClientParam1";
        public static string OnMessageType_ProcessClientParam2 = "OnProcessClientParam2";
        public static string OnMessageType_ProcessClientParam3 = "OnProcessClientParam3";
        public static string OnMessageType_ProcessClientParam4 = "OnProcessClientParam4";

        /// <summary>
        /// The engine stems mirror the client ones. "OnProcessEngineType" plus Type_ begins
        /// OnProcessEngineTypeType_Sample, and each ParamN value begins its
        /// OnProcessEngineParamNType_ family further down. Client and Engine differ in the first
        /// character after "OnProcess", so no engine key starts with a client stem.
        /// </summary>
        public static string OnMessageType_ProcessEngineType = "OnProcessEngineType";
        public static string OnMessageType_ProcessEngineParam1 = "OnProcessEngineParam1";
        public static string OnMessageType_ProcessEngineParam2 = "OnProcessEngineParam2";
        public static string OnMessageType_ProcessEngineParam3 = "OnProcessEngineParam3";
        public static string OnMessageType_ProcessEngineParam4 = "OnProcessEngineParam4";

        /// <summary>
        /// Within this block, only AddItem, RemoveItem, NetWorkSendServer and
        /// NetWorkSendServerAttack serve as stems for later families. The rest stand alone.
        /// OnMessageType_SetSummonInfo ("OnSetSummonInfo") and
        /// OnProcessEngineParam4Type_SetSummonInfo share a suffix but are different strings and
        /// compare unequal.
        /// </summary>
        public static string OnMessageType_EquipItem = "OnEquipItem";
        public static string OnMessageType_SetSummonInfo = "OnSetSummonInfo";
        public static string OnMessageType_SetSummonMercenaryInfo = "OnSetSummonMercenaryInfo";
        public static string OnMessageType_Chat = "OnChat";
        public static string OnMessageType_SetAIAction = "OnSetAIAction";
        public static string OnMessageType_SetDamageAction = "OnSetDamageAction";
        public static string OnMessageType_SetDetachAction = "OnSetDetachAction";
        public static string OnMessageType_CreateCharacter = "OnCreateCharacter";
        public static string OnMessageType_SetPlayerPos = "OnSetPlayerPos";
        public static string OnMessageType_SetPlayerAction = "OnSetPlayerAction";
        public static string OnMessageType_FireAttackRay = "OnFireAttackRay";
        /// <summary>
        /// "OnNetWorkSendServer" is a prefix of the next three message-type values and of every
        /// OnNetWorkSendServerAttackType_ key. Only a full-string comparison can tell these keys
        /// apart; a prefix test on this stem would match all of them.
        /// </summary>
        public static string OnMessageType_NetWorkSendServer = "OnNetWorkSendServer";
        public static string OnMessageType_NetWorkSendServerVillageAction = "OnNetWorkSendServerVillageAction";
        /// <summary>
        /// Its family starts with "OnNetWorkSendServerAttackType_". That text begins with
        /// "OnNetWorkSendServer" but differs from "OnNetWorkSendServerType_" at the first character
        /// after Server ('A' against 'T'). The two send families therefore never overlap as
        /// prefixes.
        /// </summary>
        public static string OnMessageType_NetWorkSendServerAttack = "OnNetWorkSendServerAttack";
        public static string OnMessageType_NetWorkSendServerUseItem = "OnNetWorkSendServerUseItem";
        /// <summary>
        /// "OnDamageInfo" is not equal to the value of OnProcessClientParam4Type_DamageInfo. The
        /// two fields are separate keys even though their names end the same way.
        /// </summary>
        public static string OnMessageType_DamageInfo = "OnDamageInfo";
        /// <summary>
        /// The AddItem and RemoveItem stems lead the OnAddItemType_ and OnRemoveItemType_ families.
        /// "OnAddItem" is not a prefix of "OnGuildInventoryAddItem", so the guild stems below form
        /// families of their own.
        /// </summary>
        public static string OnMessageType_AddItem = "OnAddItem";
        public static string OnMessageType_RemoveItem = "OnRemoveItem";

        /// <summary>
        /// Each of these two stems has exactly one sub-key further down:
        /// OnGuildInventoryAddItemType_AddGuildInventoryItem and
        /// OnGuildInventoryRemoveItemType_RemoveGuildInventoryItem.
        /// </summary>
        public static string OnMessageType_GuildInventoryAddItem = "OnGuildInventoryAddItem";
        public static string OnMessageType_GuildInventoryRemoveItem = "OnGuildInventoryRemoveItem";
        /// <summary>
        /// Like the message types above, these drop OnMessageType_ from their values. None of them
        /// starts any other value in the class, so none of them has sub-keys.
        /// </summary>
        public static string OnMessageType_PrintMessage = "OnPrintMessage";
        public static string OnMessageType_Herald = "OnHerald";
        public static string OnMessageType_MatchUpUI = "OnMatchUpUI";
        public static string OnMessageType_MissionResult = "OnMissionResult";
        public static string OnMessageType_LatterPanel = "OnLatterPanel";
        public static string OnMessageType_SummonPreloadList = "OnSummonPreloadList";
        /// <summary>
        /// The client-type family begins here. Every value in it starts with
        /// "OnProcessClientTypeType_", which is the stem of OnMessageType_ProcessClientType plus
        /// Type_. From this point to the end of the class, each sub-key's value again equals its
        /// field name exactly. Only the OnMessageType_ block above strips part of the name.
        /// </summary>
        public static string OnProcessClientTypeType_Error = "OnProcessClientTypeType_Error";
        public static string OnProcessClientTypeType_GameStart = "OnProcessClientTypeType_GameStart";
        public static string OnProcessClientTypeType_UpdateServerList = "OnProcessClientTypeType_UpdateServerList";
        public static string OnProcessClientTypeType_ChracterSelectChannel = "OnProcessClientTypeType_ChracterSelectChannel";
        public static string OnProcessClientTypeType_UpdatePartyInfo = "OnProcessClientTypeType_UpdatePartyInfo";
        public static string OnProcessClientTypeType_PartyMatchIconShow = "OnProcessClientTypeType_PartyMatchIconShow";
        public static string OnProcessClientTypeType_PartyMatchIconHide = "OnProcessClientTypeType_PartyMatchIconHide";
        public static string OnProcessClientTypeType_PartyMatchIconClear = "OnProcessClientTypeType_PartyMatchIconClear";
        public static string OnProcessClientTypeType_PartyChange = "OnProcessClientTypeType_PartyChange";
        public static string OnProcessClientTypeType_PcInvenUpdate = "OnProcessClientTypeType_PcInvenUpdate";
        public static string OnProcessClientTypeType_NPCSpeechOk = "OnProcessClientTypeType_NPCSpeechOk";
        public static string OnProcessClientTypeType_QuestAcceptOk = "OnProcessClientTypeType_QuestAcceptOk";
        public static string OnProcessClientTypeType_ItemExchangeWait = "OnProcessClientTypeType_ItemExchangeWait";
        public static string OnProcessClientTypeType_ItemExchangeREQ = "OnProcessClientTypeType_ItemExchangeREQ";
        public static string OnProcessClientTypeType_ItemExchangeAccept = "OnProcessClientTypeType_ItemExchangeAccept";
        public static string OnProcessClientTypeType_ExchgCancle = "OnProcessClientTypeType_ExchgCancle";
        public static string OnProcessClientTypeType_ExchgFinish = "OnProcessClientTypeType_ExchgFinish";
        public static string OnProcessClientTypeType_CloseMessegeBox = "OnProcessClientTypeType_CloseMessegeBox";
        public static string OnProcessClientTypeType_OpenStore = "OnProcessClientTypeType_OpenStore";
        public static string OnProcessClientTypeType_UpdateStore = "OnProcessClientTypeType_UpdateStore";
        public static string OnProcessClientTypeType_MissionComplete = "OnProcessClientTypeType_MissionComplete";
        public static string OnProcessClientTypeType_UpdatePrivateShop = "OnProcessClientTypeType_UpdatePrivateShop";
        public static string OnProcessClientTypeType_RegeditPrivateShop = "OnProcessClientTypeType_RegeditPrivateShop";
        public static string OnProcessClientTypeType_AddPrivateShopItem = "OnProcessClientTypeType_AddPrivateShopItem";
        public static string OnProcessClientTypeType_AddPrivateShopItemList = "OnProcessClientTypeType_AddPrivateShopItemList";
        public static string OnProcessClientTypeType_RemovePrivateShop = "OnProcessClientTypeType_RemovePrivateShop";
        public static string OnProcessClientTypeType_UpdateItemMarket = "OnProcessClientTypeType_UpdateItemMarket";
        public static string OnProcessClientTypeType_UpdateInvenList = "OnProcessClientTypeType_UpdateInvenList";
        public static string OnProcessClientTypeType_UpdateOptionList = "OnProcessClientTypeType_UpdateOptionList";
        public static string OnProcessClientTypeType_UpdateSoketList = "OnProcessClientTypeType_UpdateSoketList";
        public static string OnProcessClientTypeType_ResetSkillList = "OnProcessClientTypeType_ResetSkillList";
        public static string OnProcessClientTypeType_ResetGuildSkillList = "OnProcessClientTypeType_ResetGuildSkillList";
        public static string OnProcessClientTypeType_UpdateSlotInfo = "OnProcessClientTypeType_UpdateSlotInfo";
        public static string OnProcessClientTypeType_UpdatePlayerInfo = "OnProcessClientTypeType_UpdatePlayerInfo";
        public static string OnProcessClientTypeType_UpdatePlayerExpInfo = "OnProcessClientTypeType_UpdatePlayerExpInfo";
        public static string OnProcessClientTypeType_RefreshCharacterStatPanel = "OnProcessClientTypeType_RefreshCharacterStatPanel";
        /// <summary>
        /// The trailing whitespace after this declaration is outside the literal and does not
        /// change the value.
        /// </summary>
        public static string OnProcessClientTypeType_RefreshRevivalCoinInfo = "OnProcessClientTypeType_RefreshRevivalCoinInfo"; 
        public static string OnProcessClientTypeType_RequestShrineEvent = "OnProcessClientTypeType_RequestShrineEvent";
        public static string OnProcessClientTypeType_RequestNpcEvent = "OnProcessClientTypeType_RequestNpcEvent";
        public static string OnProcessClientTypeType_ShowTutorialMessage = "OnProcessClientTypeType_ShowTutorialMessage";
        public static string OnProcessClientTypeType_CompleteTutorialMessage = "OnProcessClientTypeType_CompleteTutorialMessage";
        public static string OnProcessClientTypeType_CancleTutorialMessage = "OnProcessClientTypeType_CancleTutorialMessage";
        public static string OnProcessClientTypeType_ScreenFreezeTutorialMessage = "OnProcessClientTypeType_ScreenFreezeTutorialMessage";
        public static string OnProcessClientTypeType_ScreenUnFreezeTutorialMessage = "OnProcessClientTypeType_ScreenUnFreezeTutorialMessage";
        public static string OnProcessClientTypeType_DismantleItem = "OnProcessClientTypeType_DismantleItem";
        public static string OnProcessClientTypeType_GuildUpdateInfo = "OnProcessClientTypeType_GuildUpdateInfo";
        public static string OnProcessClientTypeType_GuildUpateIndex = "OnProcessClientTypeType_GuildUpateIndex";
        public static string OnProcessClientTypeType_GuildUpdateReset = "OnProcessClientTypeType_GuildUpdateReset";
        public static string OnProcessClientTypeType_GuildPanelHide = "OnProcessClientTypeType_GuildPanelHide";
        public static string OnProcessClientTypeType_GuildHouseAddItem = "OnProcessClientTypeType_GuildHouseAddItem";
        public static string OnProcessClientTypeType_EnterGuildHouse = "OnProcessClientTypeType_EnterGuildHouse";
        public static string OnProcessClientTypeType_GuildStoreUpdate = "OnProcessClientTypeType_GuildStoreUpdate";
        public static string OnProcessClientTypeType_GuildStoreMoneyUpdate = "OnProcessClientTypeType_GuildStoreMoneyUpdate";
        public static string OnProcessClientTypeType_MissionScoreInfo = "OnProcessClientTypeType_MissionScoreInfo";
        public static string OnProcessClientTypeType_MissionFailed = "OnProcessClientTypeType_MissionFailed";
        public static string OnProcessClientTypeType_CommunityBuddySet = "OnProcessClientTypeType_CommunityBuddySet";
        public static string OnProcessClientTypeType_CommunityBlockerSet = "OnProcessClientTypeType_CommunityBlockerSet";
        public static string OnProcessClientTypeType_PostListUpdate = "OnProcessClientTypeType_PostListUpdate";
        /// <summary>
        /// The four quest-panel keys that follow carry their own trailing notes. They are ordinary
        /// static string fields, and their values follow the same name-equals-value rule as the
        /// rest of this family.
        /// </summary>
        public static string OnProcessClientTypeType_UpdateQuestPanelList = "OnProcessClientTypeType_UpdateQuestPanelList";
        public static string OnProcessClientTypeType_ClearQuestPanelLog = "OnProcessClientTypeType_ClearQuestPanelLog"; // 퀘스트 패널 리스트 데이터 초기화
        public static string OnProcessClientTypeType_ReloadQuestPanelLog = "OnProcessClientTypeType_ReloadQuestPanelLog"; // 퀘스트 패널 데이터 다시 로그 다시 로딩.
        public static string OnProcessClientTypeType_RefreshDutyQuestPanel = "OnProcessClientTypeType_RefreshDutyQuestPanel"; // 현재 수행하는 퀘스트 보여주기.
        public static string OnProcessClientTypeType_RefreshNextCompleteQuest = "OnProcessClientTypeType_RefreshNextCompleteQuest"; // 다음 단계 컴플리트된 퀘스트 보여주기
        public static string OnProcessClientTypeType_SendIngameShopReq = "OnProcessClientTypeType_SendIngameShopReq";
        public static string OnProcessClientTypeType_OpenIngameShop = "OnProcessClientTypeType_OpenIngameShop";
        public static string OnProcessClientTypeType_SetIngameShopItem = "OnProcessClientTypeType_SetIngameShopItem";
        public static string OnProcessClientTypeType_SetIngameBuyItem = "OnProcessClientTypeType_SetIngameBuyItem";
        public static string OnProcessClientTypeType_SetIngameGiftItem = "OnProcessClientTypeType_SetIngameGiftItem";
        public static string OnProcessClientTypeType_UpdateHanCoin = "OnProcessClientTypeType_UpdateHanCoin";
        public static string OnProcessClientTypeType_OpenSalePanel = "OnProcessClientTypeType_OpenSalePanel";
        public static string OnProcessClientTypeType_UpdateTagPage = "OnProcessClientTypeType_UpdateTagPage";
        public static string OnProcessClientTypeType_GVGUpdateScore = "OnProcessClientTypeType_GVGUpdateScore";
        public static string OnProcessClientTypeType_GVGAlarm = "OnProcessClientTypeType_GVGAlarm";
        public static string OnProcessClientTypeType_DeathMatchUpdateScore = "OnProcessClientTypeType_DeathMatchUpdateScore";
        public static string OnProcessClientTypeType_DeathMatchAlarm = "OnProcessClientTypeType_DeathMatchAlarm";
        public static string OnProcessClientTypeType_SVVUpdateScore = "OnProcessClientTypeType_SVVUpdateScore";
        public static string OnProcessClientTypeType_SVVResult = "OnProcessClientTypeType_SVVResult";
        public static string OnProcessClientTypeType_HideCHarSlotUI = "OnProcessClientTypeType_HideCHarSlotUI";
        public static string OnProcessClientTypeType_PVPRematch = "OnProcessClientTypeType_PVPRematch";
        public static string OnProcessClientTypeType_LegendResetList = "OnProcessClientTypeType_LegendResetList";
        public static string OnProcessClientTypeType_DisablePickUpItem = "OnProcessClientTypeType_DisablePickUpItem";
        public static string OnProcessClientTypeType_CancleMoveMapApproval = "OnProcessClientTypeType_CancleMoveMapApproval";
        public static string OnProcessClientTypeType_DisconnectP2P = "OnProcessClientTypeType_DisconnectP2P";
        public static string OnProcessClientTypeType_PVPObserverUpdate = "OnProcessClientTypeType_PVPObserverUpdate";
        public static string OnProcessClientTypeType_GVGObserverUpdate = "OnProcessClientTypeType_GVGObserverUpdate"; 
        public static string OnProcessClientTypeType_ActiveFury = "OnProcessClientTypeType_ActiveFury";
        public static string OnProcessClientTypeType_MaxFury = "OnProcessClientTypeType_MaxFury";
        public static string OnProcessClientTypeType_WeeklyRelayUpdate = "OnProcessClientTypeType_WeeklyRelayUpdate";
        public static string OnProcessClientTypeType_RefreshUIMercenaryInfoList = "OnProcessClientTypeType_RefreshUIMercenaryInfoList";
        public static string OnProcessClientTypeType_RefreshMercenaryAddedSkill = "OnProcessClientTypeType_RefreshMercenaryAddedSkill";
        public static string OnProcessClientTypeType_RefreshUIDrwarfare = "OnProcessClientTypeType_RefreshUIDrwarfare";
        public static string OnProcessClientTypeType_CWPlayersScore = "OnProcessClientTypeType_CWPlayersScore";


        /// <summary>
        /// The client Param1 family. The digit is part of every value, so a Param1 key and a Param2
        /// key with the same suffix are different strings. A caller must choose the family that
        /// matches the stem it handles.
        /// </summary>
        public static string OnProcessClientParam1Type_PrintMesesageFromEngine = "OnProcessClientParam1Type_PrintMesesageFromEngine";
        public static string OnProcessClientParam1Type_ExchgOk = "OnProcessClientParam1Type_ExchgOk";
        public static string OnProcessClientParam1Type_OpenShop = "OnProcessClientParam1Type_OpenShop";
        public static string OnProcessClientParam1Type_OpenPrivateShop = "OnProcessClientParam1Type_OpenPrivateShop";
        public static string OnProcessClientParam1Type_OpenEnchant = "OnProcessClientParam1Type_OpenEnchant";
        public static string OnProcessClientParam1Type_CreateGuildHouse = "OnProcessClientParam1Type_CreateGuildHouse";
        public static string OnProcessClientParam1Type_UpdateGuildHouse = "OnProcessClientParam1Type_UpdateGuildHouse";
        public static string OnProcessClientParam1Type_LearnSkillOk = "OnProcessClientParam1Type_LearnSkillOk";
        public static string OnProcessClientParam1Type_UpdateGuildPoint = "OnProcessClientParam1Type_UpdateGuildPoint";
        public static string OnProcessClientParam1Type_LearnGuildSkillOk = "OnProcessClientParam1Type_LearnGuildSkillOk";
        public static string OnProcessClientParam1Type_LearnPCGuildSkillOk = "OnProcessClientParam1Type_LearnPCGuildSkillOk";
        public static string OnProcessClientParam1Type_LearnPCGuildBuffOk = "OnProcessClientParam1Type_LearnPCGuildBuffOk";
        public static string OnProcessClientParam1Type_RemovePCGuildSkill = "OnProcessClientParam1Type_RemovePCGuildSkill";
        public static string OnProcessClientParam1Type_RemovePCGuildBuff = "OnProcessClientParam1Type_RemovePCGuildBuff";
        public static string OnProcessClientParam1Type_AddPcGuildSkillSlots = "OnProcessClientParam1Type_AddPcGuildSkillSlots";
        public static string OnProcessClientParam1Type_AddPCGuildBuffSlots = "OnProcessClientParam1Type_AddPCGuildBuffSlots";
        public static string OnProcessClientParam1Type_AddGuildNotice = "OnProcessClientParam1Type_AddGuildNotice";
        public static string OnProcessClientParam1Type_RemoveGuildNotice = "OnProcessClientParam1Type_RemoveGuildNotice";
        public static string OnProcessClientParam1Type_AddSkillPoint = "OnProcessClientParam1Type_AddSkillPoint";
        public static string OnProcessClientParam1Type_AddMoneyExchange = "OnProcessClientParam1Type_AddMoneyExchange";
        public static string OnProcessClientParam1Type_RepairItem = "OnProcessClientParam1Type_RepairItem";
        public static string OnProcessClientParam1Type_ChangeMapChannel = "OnProcessClientParam1Type_ChangeMapChannel";
        public static string OnProcessClientParam1Type_ShowMapChannel = "OnProcessClientParam1Type_ShowMapChannel";
        public static string OnProcessClientParam1Type_ChangeStackItem = "OnProcessClientParam1Type_ChangeStackItem";
        /// <summary>
        /// Shares its suffix with OnProcessClientParam2Type_AddGoalCharacter. The two values differ
        /// only in the digit after Param, 1 against 2, and compare unequal.
        /// </summary>
        public static string OnProcessClientParam1Type_AddGoalCharacter = "OnProcessClientParam1Type_AddGoalCharacter";
        public static string OnProcessClientParam1Type_RemoveGoalCharacter = "OnProcessClientParam1Type_RemoveGoalCharacter";
        public static string OnProcessClientParam1Type_ArtisanCombination = "OnProcessClientParam1Type_ArtisanCombination";
        public static string OnProcessClientParam1Type_ResultMission = "OnProcessClientParam1Type_ResultMission";
        public static string OnProcessClientParam1Type_AddTutorialMessage = "OnProcessClientParam1Type_AddTutorialMessage";
        public static string OnProcessClientParam1Type_RemoveTutorialMessage = "OnProcessClientParam1Type_RemoveTutorialMessage";
        public static string OnProcessClientParam1Type_SetMissionRouting = "OnProcessClientParam1Type_SetMissionRouting";
        public static string OnProcessClientParam1Type_UpdateChannelInfo = "OnProcessClientParam1Type_UpdateChannelInfo";
        public static string OnProcessClientParam1Type_PlayerClassUp = "OnProcessClientParam1Type_PlayerClassUp";
        public static string OnProcessClientParam1Type_UpdateInstanceInfo = "OnProcessClientParam1Type_UpdateInstanceInfo";
        public static string OnProcessClientParam1Type_GVGProgress = "OnProcessClientParam1Type_GVGProgress";
        public static string OnProcessClientParam1Type_DeathMatchProgress = "OnProcessClientParam1Type_DeathMatchProgress";
        public static string OnProcessClientParam1Type_ShowNPCPath = "OnProcessClientParam1Type_ShowNPCPath";
        public static string OnProcessClientParam1Type_SHowStageMapPanel = "OnProcessClientParam1Type_SHowStageMapPanel";        
        public static string OnProcessClientParam1Type_ShowRoundUI = "OnProcessClientParam1Type_ShowRoundUI";
        public static string OnProcessClientParam1Type_UpdateLadderUI = "OnProcessClientParam1Type_UpdateLadderUI";        
        public static string OnProcessClientParam1Type_ChatInputPanelTypeSet = "OnProcessClientParam1Type_ChatInputPanelTypeSet";
        public static string OnProcessClientParam1Type_SHowItemBag = "OnProcessClientParam1Type_SHowItemBag";
        public static string OnProcessClientParam1Type_ItemCombinationResult = "OnProcessClientParam1Type_ItemCombinationResult";
        public static string OnProcessClientParam1Type_ShowEnemyPlayerMap = "OnProcessClientParam1Type_ShowEnemyPlayerMap";
        public static string OnProcessClientParam1Type_ShowMessageDrwarfareError = "OnProcessClientParam1Type_ShowMessageDrwarfareError";
        public static string OnProcessClientParam1Type_ShowBattingMessage = "OnProcessClientParam1Type_ShowBattingMessage";
        public static string OnProcessClientParam1Type_RequestMonsterValue = "OnProcessClientParam1Type_RequestMonsterValue";

        /// <summary>
        /// The client Param2 family. Every value starts with "OnProcessClientParam2Type_", the
        /// Param2 stem plus Type_.
        /// </summary>
        public static string OnProcessClientParam2Type_LevelUp = "OnProcessClientParam2Type_LevelUp";
        public static string OnProcessClientParam2Type_AddMoneyStore = "OnProcessClientParam2Type_AddMoneyStore";
        public static string OnProcessClientParam2Type_MovePotal = "OnProcessClientParam2Type_MovePotal";
        public static string OnProcessClientParam2Type_ItemDUR = "OnProcessClientParam2Type_ItemDUR";
        public static string OnProcessClientParam2Type_ShowGamePanel = "OnProcessClientParam2Type_ShowGamePanel";
        public static string OnProcessClientParam2Type_AddGoalCharacter = "OnProcessClientParam2Type_AddGoalCharacter";
        public static string OnProcessClientParam2Type_ArtisanLevExp = "OnProcessClientParam2Type_ArtisanLevExp";
        public static string OnProcessClientParam2Type_ArtisanTool = "OnProcessClientParam2Type_ArtisanTool";
        public static string OnProcessClientParam2Type_ChangeMap = "OnProcessClientParam2Type_ChangeMap";
        public static string OnProcessClientParam2Type_MonsterValue = "OnProcessClientParam2Type_MonsterValue";
        public static string OnProcessClientParam2Type_BossMonsterValue = "OnProcessClientParam2Type_BossMonsterValue";
        public static string OnProcessClientParam2Type_SetDamageIndicate = "OnProcessClientParam2Type_SetDamageIndicate";
        public static string OnProcessClientParam2Type_SetStartActionOk = "OnProcessClientParam2Type_SetStartActionOk";
        public static string OnProcessClientParam2Type_SetCharacterFlag = "OnProcessClientParam2Type_SetCharacterFlag";
        public static string OnProcessClientParam2Type_ChangeCharacterSpeed = "OnProcessClientParam2Type_ChangeCharacterSpeed";
        public static string OnProcessClientParam2Type_AddAISpeech = "OnProcessClientParam2Type_AddAISpeech";
        public static string OnProcessClientParam2Type_PartyMatchListUID = "OnProcessClientParam2Type_PartyMatchListUID";
        public static string OnProcessClientParam2Type_PartyMatchRegUID = "OnProcessClientParam2Type_PartyMatchRegUID";
        public static string OnProcessClientParam2Type_PartyItemRoutingValue = "OnProcessClientParam2Type_PartyItemRoutingValue";
        public static string OnProcessClientParam2Type_PVPProgressInfo = "OnProcessClientParam2Type_PVPProgressInfo";
        public static string OnProcessClientParam2Type_FadeScreen = "OnProcessClientParam2Type_FadeScreen";
        public static string OnProcessClientParam2Type_CustomShowHair = "OnProcessClientParam2Type_CustomShowHair";
        public static string OnProcessClientParam2Type_LegendUSE = "OnProcessClientParam2Type_LegendUSE";
        public static string OnProcessClientParam2Type_LegendRelease = "OnProcessClientParam2Type_LegendRelease";       
        public static string OnProcessClientParam2Type_GVGDestroyCNT = "OnProcessClientParam2Type_GVGDestroyCNT";
        public static string OnProcessClientParam2Type_DeathMatchDestroyCNT = "OnProcessClientParam2Type_DeathMatchDestroyCNT";        
        public static string OnProcessClientParam2Type_AddMoneyInventory = "OnProcessClientParam2Type_AddMoneyInventory";

        /// <summary>
        /// The client Param3 family has three keys, the fewest of the client families.
        /// </summary>
        public static string OnProcessClientParam3Type_RevivalPlayer = "OnProcessClientParam3Type_RevivalPlayer";
        public static string OnProcessClientParam3Type_SetPlayerPickItemMessage = "OnProcessClientParam3Type_SetPlayerPickItemMessage";
        public static string OnProcessClientParam3Type_ResultRandItem = "OnProcessClientParam3Type_ResultRandItem";

        /// <summary>
        /// The client Param4 family has four keys. Its DamageInfo key is
        /// "OnProcessClientParam4Type_DamageInfo", not the bare "OnDamageInfo" held by
        /// OnMessageType_DamageInfo.
        /// </summary>
        public static string OnProcessClientParam4Type_MoveAI = "OnProcessClientParam4Type_MoveAI";
        public static string OnProcessClientParam4Type_MissionResultInfo = "OnProcessClientParam4Type_MissionResultInfo";
        public static string OnProcessClientParam4Type_DamageInfo = "OnProcessClientParam4Type_DamageInfo";
        public static string OnProcessClientParam4Type_GetExpMessage = "OnProcessClientParam4Type_GetExpMessage";
        


        /// <summary>
        /// The engine-type family holds a single key. Its field name contains TypeType for the same
        /// reason as the client-type family: the stem "OnProcessEngineType" plus Type_.
        /// </summary>
        public static string OnProcessEngineTypeType_Sample = "OnProcessEngineTypeType_Sample";

        /// <summary>
        /// The engine Param1 family also holds a single key. It cannot clash with the client Param1
        /// family because the two prefixes differ right after "OnProcess".
        /// </summary>
        public static string OnProcessEngineParam1Type_SetFuryValue = "OnProcessEngineParam1Type_SetFuryValue";

        /// <summary>
        /// The engine Param2 family has eleven keys, all starting with
        /// "OnProcessEngineParam2Type_".
        /// </summary>
        public static string OnProcessEngineParam2Type_DeadAction = "OnProcessEngineParam2Type_DeadAction";
        public static string OnProcessEngineParam2Type_CheckTarget = "OnProcessEngineParam2Type_CheckTarget";
        /// <summary>
        /// The suffix here is DestroyPhysicsObject with no underscore. The send-server key below
        /// spells it DestroyPhysics_Object, so the two values differ in more than their prefixes.
        /// </summary>
        public static string OnProcessEngineParam2Type_DestroyPhysicsObject = "OnProcessEngineParam2Type_DestroyPhysicsObject";
        public static string OnProcessEngineParam2Type_PickPhysicsObject = "OnProcessEngineParam2Type_PickPhysicsObject";
        public static string OnProcessEngineParam2Type_SetSkillOnOff = "OnProcessEngineParam2Type_SetSkillOnOff";
        public static string OnProcessEngineParam2Type_SetStunValue = "OnProcessEngineParam2Type_SetStunValue";
        public static string OnProcessEngineParam2Type_SetChangeTeamID = "OnProcessEngineParam2Type_SetChangeTeamID";
        public static string OnProcessEngineParam2Type_DeleteCharacter = "OnProcessEngineParam2Type_DeleteCharacter";
        public static string OnProcessEngineParam2Type_SetItemFlag = "OnProcessEngineParam2Type_SetItemFlag";
        public static string OnProcessEngineParam2Type_SetItemSealCNT = "OnProcessEngineParam2Type_SetItemSealCNT";
        public static string OnProcessEngineParam2Type_SetItemEndDate = "OnProcessEngineParam2Type_SetItemEndDate";

        /// <summary>
        /// The engine Param3 family has ten keys, all starting with "OnProcessEngineParam3Type_".
        /// </summary>
        public static string OnProcessEngineParam3Type_ChangeEquipStackItem = "OnProcessEngineParam3Type_ChangeEquipStackItem";
        public static string OnProcessEngineParam3Type_ChangeCountStackItem = "OnProcessEngineParam3Type_ChangeCountStackItem";
        public static string OnProcessEngineParam3Type_EventObjectAction = "OnProcessEngineParam3Type_EventObjectAction";
        public static string OnProcessEngineParam3Type_TargetDamage = "OnProcessEngineParam3Type_TargetDamage";
        public static string OnProcessEngineParam3Type_SetHpMp = "OnProcessEngineParam3Type_SetHpMp";
        public static string OnProcessEngineParam3Type_SetProcessTargetID = "OnProcessEngineParam3Type_SetProcessTargetID";
        public static string OnProcessEngineParam3Type_MovePosition = "OnProcessEngineParam3Type_MovePosition";
        public static string OnProcessEngineParam3Type_AddThreat = "OnProcessEngineParam3Type_AddThreat";
        public static string OnProcessEngineParam3Type_SetCatchAction = "OnProcessEngineParam3Type_SetCatchAction";
        public static string OnProcessEngineParam3Type_SetPushPullAction = "OnProcessEngineParam3Type_SetPushPullAction";

        /// <summary>
        /// The engine Param4 family has five keys. Its SetSummonInfo key is
        /// "OnProcessEngineParam4Type_SetSummonInfo", which does not equal "OnSetSummonInfo" held
        /// by OnMessageType_SetSummonInfo.
        /// </summary>
        public static string OnProcessEngineParam4Type_CreateItem = "OnProcessEngineParam4Type_CreateItem";
        public static string OnProcessEngineParam4Type_SetAbnormal = "OnProcessEngineParam4Type_SetAbnormal";
        public static string OnProcessEngineParam4Type_SetSummonInfo = "OnProcessEngineParam4Type_SetSummonInfo";
        public static string OnProcessEngineParam4Type_SetStandUpAction = "OnProcessEngineParam4Type_SetStandUpAction";
        public static string OnProcessEngineParam4Type_SetThrowPhysicsObject = "OnProcessEngineParam4Type_SetThrowPhysicsObject";

        /// <summary>
        /// Sub-keys of the "OnAddItem" stem: three values, each beginning "OnAddItemType_".
        /// </summary>
        public static string OnAddItemType_Inventory = "OnAddItemType_Inventory";
        public static string OnAddItemType_Exchange = "OnAddItemType_Exchange";
        public static string OnAddItemType_EnchantItem = "OnAddItemType_EnchantItem";

        /// <summary>
        /// Sub-keys of the "OnRemoveItem" stem: eight values, each beginning "OnRemoveItemType_".
        /// </summary>
        public static string OnRemoveItemType_RemoveInventory = "OnRemoveItemType_RemoveInventory";
        public static string OnRemoveItemType_OutInventory = "OnRemoveItemType_OutInventory";
        /// <summary>
        /// "OnRemoveItemType_OutInventory" is a prefix of this value. A prefix or contains test on
        /// the shorter key would also match this one, so only an exact comparison separates the
        /// two.
        /// </summary>
        public static string OnRemoveItemType_OutInventory_Enchant = "OnRemoveItemType_OutInventory_Enchant";
        public static string OnRemoveItemType_MoveStore2Inven = "OnRemoveItemType_MoveStore2Inven";
        public static string OnRemoveItemType_MoveInven2Store = "OnRemoveItemType_MoveInven2Store";
        public static string OnRemoveItemType_OutInven2Exchange = "OnRemoveItemType_OutInven2Exchange";
        public static string OnRemoveItemType_MoveGuildStore2Inven = "OnRemoveItemType_MoveGuildStore2Inven";
        public static string OnRemoveItemType_MoveGuildInven2Store = "OnRemoveItemType_MoveGuildInven2Store";

        /// <summary>
        /// The only sub-key of each guild-inventory stem. Both values repeat the stem text and add
        /// Type_ and a suffix.
        /// </summary>
        public static string OnGuildInventoryAddItemType_AddGuildInventoryItem = "OnGuildInventoryAddItemType_AddGuildInventoryItem";
        public static string OnGuildInventoryRemoveItemType_RemoveGuildInventoryItem = "OnGuildInventoryRemoveItemType_RemoveGuildInventoryItem";

        /// <summary>
        /// Sub-keys of the "OnNetWorkSendServer" stem: eight values, each beginning
        /// "OnNetWorkSendServerType_".
        /// </summary>
        public static string OnNetWorkSendServerType_MovePc = "OnNetWorkSendServerType_MovePc";
        /// <summary>
        /// The underscore inside DestroyPhysics_Object is part of the value. It is the only key in
        /// this family with an underscore after the family prefix.
        /// </summary>
        public static string OnNetWorkSendServerType_DestroyPhysics_Object= "OnNetWorkSendServerType_DestroyPhysics_Object";
        public static string OnNetWorkSendServerType_PickUpItem= "OnNetWorkSendServerType_PickUpItem";
        public static string OnNetWorkSendServerType_SkillOnOff= "OnNetWorkSendServerType_SkillOnOff";
        public static string OnNetWorkSendServerType_TriggerEvent = "OnNetWorkSendServerType_TriggerEvent";
        public static string OnNetWorkSendServerType_GMKChangeAction= "OnNetWorkSendServerType_GMKChangeAction";
        public static string OnNetWorkSendServerType_UseSpecialItem = "OnNetWorkSendServerType_UseSpecialItem";
        public static string OnNetWorkSendServerType_FallDamage = "OnNetWorkSendServerType_FallDamage";

        /// <summary>
        /// The attack family starts here and holds nine keys, counting the three after the blank
        /// line. The None key is an ordinary non-empty string. A test against null or an empty
        /// string never matches it, so it is compared like any other key.
        /// </summary>
        public static string OnNetWorkSendServerAttackType_None = "OnNetWorkSendServerAttackType_None";
        public static string OnNetWorkSendServerAttackType_NormalAttack = "OnNetWorkSendServerAttackType_NormalAttack";
        public static string OnNetWorkSendServerAttackType_NormalRangeStart = "OnNetWorkSendServerAttackType_NormalRangeStart";
        public static string OnNetWorkSendServerAttackType_NormalRangeAttack = "OnNetWorkSendServerAttackType_NormalRangeAttack";
        public static string OnNetWorkSendServerAttackType_ActionSkillStart = "OnNetWorkSendServerAttackType_ActionSkillStart";
        public static string OnNetWorkSendServerAttackType_ActionSkillAttack = "OnNetWorkSendServerAttackType_ActionSkillAttack";

        /// <summary>
        /// The blank line does not start a new family: these three values also begin with
        /// "OnNetWorkSendServerAttackType_". They differ from one another only in their last
        /// character, 1, 2 or 3.
        /// </summary>
        public static string OnNetWorkSendServerAttackType_UseSkill1 = "OnNetWorkSendServerAttackType_UseSkill1";
        public static string OnNetWorkSendServerAttackType_UseSkill2 = "OnNetWorkSendServerAttackType_UseSkill2";
        public static string OnNetWorkSendServerAttackType_UseSkill3 = "OnNetWorkSendServerAttackType_UseSkill3";


		/// <summary>
		/// The constructor only calls the base constructor and sets nothing. The static fields
		/// above are initialized once, when the type is first used, not on each construction.
		/// Creating an instance therefore neither changes nor depends on any key value.
		/// </summary>
		public JGameEvents() : base()
		{

		}
	}
}

namespace Zensator.Game
{
    /// <summary>
    /// Each value is the numeric code that identifies a packet on the wire, so the client and every
    /// server must use the same number for the same name. Renaming a member is harmless, but
    /// changing its number breaks traffic with any peer still using the old one.
    /// </summary>
    public enum PS_PACKETID
    {
        /// <summary>
        /// This marks the start of the block beginning at 3000; 3001 and 3002 have no name here.
        /// Code after this one is grouped by feature, and numbers within a group mostly rise in
        /// steps of one.
        /// </summary>
        EV_PDAT_GMBS_STX = 3000,    /*=<3000>=gmbs stx===================================*/
        /// <summary>
        /// Requests and their answers usually take neighbouring numbers, with the answer one above
        /// the request (3003 and 3004 here). Groups where the order is swapped, or an answer has no
        /// request, keep their numbers as listed.
        /// </summary>
        PS_CreateCharacter_Packet_Req_TYPE = 3003,
        PS_CreateCharacter_Packet_Ack_TYPE = 3004,
        PS_DeleteCharacter_Packet_Req_TYPE = 3005,
        PS_DeleteCharacter_Packet_Ack_TYPE = 3006,
        PS_SelectCharacter_Packet_Req_TYPE = 3007,
        PS_SelectCharacter_Packet_Ack_TYPE = 3008,
        PS_InventoryInfo_Ack_TYPE = 3009,
        PS_Warehouse_List_Ack_TYPE = 3010,//the last gmbs packet ack
        PS_PCMapInfo_Ack_TYPE = 3011,//pc map load start

        PS_PCLoadComplete_Req_TYPE = 3012,
        PS_PCStartAction_Req_TYPE = 3013,//after loading map, pc starts action
        PS_PCStartAction_Ack_TYPE = 3014,//success the request for starting action
        PS_TeamChangedInfo_Ack_TYPE = 3015,//team character list information
        PS_PCMapWeatherTime_Ack_TYPE = 3016,//the first pc map weather setting

        /// <summary>
        /// Values 3017 to 3025 are not used here. Any number placed into a gap must also be free on
        /// every peer.
        /// </summary>
        PS_PositionUpdate_Packet_Req_TYPE = 3026,
        PS_Move_Object_Req_TYPE = 3028,
        PS_ActionData_PC_Req_TYPE = 3031,
        PS_ActionData_PC_Ack_TYPE = 3032,
        PS_ActionData_BGDevice_Req_TYPE = 3033,
        PS_ActionData_BGDevice_Ack_TYPE = 3034,
        PS_DamageObj_Ack_TYPE = 3035,
        PS_DeadObj_Ack_TYPE = 3036,
        PS_Character_FallDamage_Req_TYPE = 3037,
        PS_ENTER_ITEM_Ack_TYPE = 3038,
        PS_AbnormalInfo_Ack_TYPE = 3039,
        PS_Exist_PC_Ack_TYPE = 3040,
        PS_Exist_NPC_Ack_TYPE = 3041,
        PS_Remove_Object_Ack_TYPE = 3042,
        PS_ObjectInfo_Req_TYPE = 3043,
        PS_ChangeClass_Req_TYPE = 3044,
        PS_ChangeClass_Ack_TYPE = 3045,
        PS_MoveSelectCharacter_Packet_Req_TYPE = 3046,
        PS_Char_QSlotRaw_Req_TYPE = 3047,
        PS_Char_QSlotRaw_Ack_TYPE = 3048,
        PS_CharacterFlag_Ack_TYPE = 3049,

        /// <summary>
        /// Character stats start a new block at 3100.
        /// </summary>
        PS_CharacterExp_Ack_TYPE = 3100,
        PS_LevelUp_Ack_TYPE = 3101,
        PS_CharacterStatus_Ack_TYPE = 3102,         //*** Debug Info용 ***//
        PS_InstanceStatus_Ack_TYPE = 3103,          //*** Debug Info용 ***//
        PS_CharHPMP_Ack_TYPE = 3104,
        PS_Char_SpeedInfo_Ack_TYPE = 3105,
        PS_SupplyItemInfo_Ack_TYPE = 3106,
        PS_RevivalCoin_Ack_TYPE = 3107,
        PS_TiredValue_Info_Ack_TYPE = 3108,

        PS_Chat_Req_TYPE = 3109,
        PS_Chat_Ack_TYPE = 3110,
        PS_Chat_World_Req_TYPE = 3111,
        PS_Chat_World_Ack_TYPE = 3112,
        PS_Whisper_Req_TYPE = 3113,
        PS_Whisper_Ack_TYPE = 3114,
        PS_Whisper_SuccessAck_TYPE = 3115,
        PS_Whisper_Nak_TYPE = 3116,
        PS_VoiceChatConnect_Req_TYPE = 3117,
        PS_VoiceChatConnect_Ack_TYPE = 3118,

        PS_PartyInvite_Req_TYPE = 3121,
        PS_PartyInviteAsk_Req_TYPE = 3122,
        PS_PartyInviteAsk_Ack_TYPE = 3123,
        PS_PartyNewPlayerInfo_Ack_TYPE = 3124,
        PS_PartyBeforePlayerInfo_Ack_TYPE = 3125,
        PS_PartyInfo_Req_TYPE = 3126,
        PS_PartyInfo_Ack_TYPE = 3127,
        PS_PartyInfoToClient_Ack_TYPE = 3128,
        PS_PartyEnter_Req_TYPE = 3129,
        PS_PartyEnterAsk_Req_TYPE = 3130,
        PS_PartyEnterAsk_Ack_TYPE = 3131,
        PS_PartyEnter_Ack_TYPE = 3132,
        PS_PartyLeave_Ack_TYPE = 3133,					// 자기 자신이 지울것을 판단하여 전송..
        PS_PartyBanishPlayerInfo_Req_TYPE = 3134,
        PS_PartyLeavePlayerInfo_Ack_TYPE = 3135,
        PS_PartySyncDetail_Ack_TYPE = 3136,
        PS_PartySyncSimple_Ack_TYPE = 3137,
        PS_PartyMissionInfoMessage_Not_TYPE = 3138,		// 파티미션 메세지는 클라이언트에서 변경 하므로 내용은 없다.

        PS_PartyLeaderChange_Req_TYPE = 3139,			// 파티장을 클라이언트에서 임의로 변경할 때 전송
        PS_PartyLeaderChange_Ack_TYPE = 3140,			// 설정 Ack

        PS_TestPartyMoveMapAndMatch_Req_TYPE = 3141,	// script에서 오브젝트와 클릭에 의해 요청된 것을 GM에서 Relay
        PS_TestPartyMoveMapAndMatch_Ack_TYPE = 3142,	// GM이 매치메이킹. Ack는 GM이 Client로 전송
        PS_PartyMoveMapAndMatch_Ack_TYPE = 3143,		// GM이 GS에서 매칭완료 후 보내준 파티원 팀정보

        PS_PartyMatchReg_Req_TYPE = 3144,				// 파티매칭 검색 등록
        PS_PartyMatchUnreg_Req_TYPE = 3145,				// 파티매칭 검색 해제
        PS_PartyMatchList_Req_TYPE = 3146,				// 파티매칭 리스트 요청

        PS_PartyMatchList_Ack_TYPE = 3147,				// 파티매칭 리스트
        PS_PartyMatchReg_Ack_TYPE = 3148,				// 파티매칭 검색 등록 결과
        PS_PartyMatchUnreg_Ack_TYPE = 3149,			// 파티매칭 검색 취소 결과
        PS_PartyMatchPartyInfo_Req_TYPE = 3150,		// 파티매칭 목록에서 파티 선택시 파티장 본인에게 확인 요청
        PS_PartyMatchModify_Req_TYPE = 3151,			// 파티매칭에 등록된 파티 수정. 클라이언트에서 운영하는 파티정보와 파티매칭 파티정보가 다를경우
        PS_PartyMatchModify_Ack_TYPE = 3152,			// 파티매칭 파티 정보수정 ack
        PS_PartyUpdateRoutingInfo_Req_TYPE = 3153,		// 파티원 위치 갱신 정보
        PS_PartyRoutingInfo_Req_TYPE = 3154,			// 파티원 라우팅 정보 요청
        PS_PartyRoutingInfo_Ack_TYPE = 3155,			// 파티원 라우팅 정보 응답

        PS_MatchRequest_Req_TYPE = 3156,				// 대전 요청 게임서버에서 WM으로
        PS_MatchRequestAsk_Req_TYPE = 3157,			// 대전 요청 WM에서 GS로
        PS_MatchRequestAsk_Ack_TYPE = 3158,			// 대전 요청 Ask 응답 답변 GS에서 WM으로

        PS_MatchRegRequest_Req_TYPE = 3159,

        PS_MatchRegist_Ack_TYPE = 3160,				// 대전 등록 완료 WM에서 GS로
        PS_MatchUnregist_Req_TYPE = 3161,				// 대전 등록 취소 GS에서 WM으로
        PS_MatchUnregist_Ack_TYPE = 3162,				// 대전 등록 취소 완료 WM에서 GS로

        PS_MatchRegist_Req_TYPE = 3163,				// 대전 등록 GS에서 WM으로
        PS_MatchCreateRoom_Req_TYPE = 3164,			// 대전방 생성 요청 WM에서 GS로
        PS_MatchCreateRoom_Ack_TYPE = 3165,			// 대전방 생성 완료/실패 GS에서 WM으로
        PS_MatchOk_Ack_TYPE = 3166,					// 대전 신청자 대전방 생성 완료 클라이언트에 보냄..
        PS_LadderScore_Ack_TYPE = 3167,				// 래더점수

        // SMediator와 JGameServer간 전문
        PS_Notice_Req_ToMediatorServer_TYPE = 3168,	// 공지사항 보내기 Mediator Server에 요청

        PS_Info_MessageBox_Ack_TYPE = 3169,

        // 대전 결과 전송
        PS_MatchGameEnd_Ack_TYPE = 3200,				// 대전 결과 GS에서 WM으로
        PS_MatchGameLeave_Req_TYPE = 3201,				// 대전 끝 LeaveMap WM에서 GS으로
        PS_MatchCreateFailed_Not_TYPE = 3202,			// Master에서 파티원 인원 부족등으로 매치 실패 통지
        PS_MatchMoveMap_Ack_TYPE = 3203,				// 매치 구성원 무브알림
        PS_PvpGameResultDetail_Ack_TYPE = 3204,
        PS_PvpGameProgress_Ack_TYPE = 3205,

        PS_LadderWinCnt_Ack_TYPE = 3206,				// 래더 승리수
        PS_LadderLoseCnt_Ack_TYPE = 3207,				// 래더 패배수
        PS_LadderDrawCnt_Ack_TYPE = 3208,				// 래더 무승부수

        // 공성전 
        PS_GvgProgress_Not_TYPE = 3209,				// 진행상황
        PS_GvgScore_Not_TYPE = 3210,					// 점수
        PS_GvgAlarm_Not_TYPE = 3211,					// 게임 시간 임박 알림
        PS_GvgRespawnInfo_Req_TYPE = 3212,				// 사망시 부활정보 요청
        PS_GvgRespawnInfo_Ack_TYPE = 3213,				// 사망시 부활정보
        PS_GvgRespawn_Req_TYPE = 3214,					// 사망자 부활
        PS_GvgResult_Ack_TYPE = 3215,					// GVG 게임결과
        PS_GvgEnd_Not_TYPE = 3216,						// GVG 게임종료
        PS_GvgLeave_Req_TYPE = 3217,					// GS에서 Exit 메시지를 보냄

        // 서바이벌
        PS_SurvivalPoint_Not_TYPE = 3218,				// SVM -> GS 고정시간 지날때마다 현재 포인트 정보 보냄
        PS_SurvivalGameEnd_Not_TYPE = 3219,			// SVM -> GS 서바이벌 게임 종료
        PS_SurvivalResult_Not_TYPE = 3221,				// SVM -> GS 서바이벌 랭킹 정보
        PS_SurvivalRound_Not_TYPE = 3222,				// SVM -> GS 서바이벌 라운드 정보

        PS_NPCSpeech_Query_Req_TYPE = 3234,			// NPC 대사 요청
        PS_NPCSpeech_Query_Ack_TYPE = 3235,			// NPC 대사 답변
        PS_PCQuest_List_Req_TYPE = 3249,				// 퀘스트 리스트 요청
        PS_PCQuest_List_Ack_TYPE = 3250,				// 퀘스트 리스트 응답
        PS_PCQuest_History_List_Req_TYPE = 3251,		// 퀘스트 히스토리 요청
        PS_PCQuest_History_List_Ack_TYPE = 3252,		// 퀘스트 히스토리 응답
        PS_Quest_Acquisition_Ack_TYPE = 3253,			// 퀘스트를 획득
        PS_Update_Quest_Ack_TYPE = 3254,				// PC의 퀘스트가 변경됨
        PS_Delete_Quest_Req_TYPE = 3256,				// 퀘스트 삭제 요청
        PS_Delete_Quest_Ack_TYPE = 3257,				// 퀘스트 삭제 응답
        PS_Complete_Quest_Ack_TYPE = 3259,				// 퀘스트 완료 알림
        PS_Quest_Reward_Req_TYPE = 3261,				// 퀘스트 보상 요청
        PS_Quest_Share_Req_TYPE = 3262,				// 퀘스트 공유 요청
        PS_Quest_Share_Ack_TYPE = 3263,				// 퀘스트 공유 응답
        PS_Quest_Accept_Req_TYPE = 3266,				// 퀘스트 수락 요청
        PS_Quest_Accept_Ack_TYPE = 3267,				// 퀘스트 수락 응답
        PS_Reset_ServerScript_Req_TYPE = 3270,			// 스크립트 리셋 요청 (디버그용)
        PS_SurvivalScore_Not_TYPE = 3273,				// SVM -> GS 서바이벌 킬 카운수 보여주면됨
        PS_SurvivalCoin_Not_TYPE = 3274,				// SVM -> GS 서바이벌 부활코인 수 정보 //서버에서 삭제함
        PS_MatchGameEnd_Req_TYPE = 3275,				// 대전 끝 LeaveMap WM에서 GS으로
        PS_MatchRematch_Not_TYPE = 3276,
        PS_SiegeGameEnd_Not_TYPE = 3277,				// 대전 결과 GS에서 클라이언트로
        PS_SiegeLeave_Req_TYPE = 3278,					// 대전 끝 LeaveBattle
        PS_GvgDestroyCount_Not_TYPE = 3279,			// 파괴 카운트

        // 데스매치 (개인 공성)
        PS_DeathmatchProgress_Not_TYPE = 3280,			// 진행상황
        PS_DeathmatchScore_Not_TYPE = 3281,			// 점수
        PS_DeathmatchAlarm_Not_TYPE = 3282,			// 게임 시간 임박 알림
        PS_DeathmatchRespawnInfo_Req_TYPE = 3283,		// 사망시 부활정보 요청
        PS_DeathmatchRespawnInfo_Ack_TYPE = 3284,		// 사망시 부활정보
        PS_DeathmatchRespawn_Req_TYPE = 3285,			// 사망자 부활
        PS_DeathmatchResult_Ack_TYPE = 3286,			// 게임결과
        PS_DeathmatchEnd_Not_TYPE = 3287,				// 게임종료
        PS_DeathmatchLeave_Req_TYPE = 3288,			// 게임종료
        PS_DeathmatchDestroyCount_Not_TYPE = 3289,		// 파괴 카운트

        // 아이템
        PS_ItemOptionList_Ack_TYPE = 3308,				// 아이템 속성 (L-C) TRUE+FALSE
        PS_ItemSocketList_Ack_TYPE = 3309,				// 아이템 홈 리스트 (L-C) TRUE+FALSE
        PS_UseItem_Req_TYPE = 3311,					// 펫떄문에 복사본 생성
        PS_Use_Special_Item_Req_TYPE = 3312,			// X-TRUE+FALSE
        PS_Use_Sub_Item_Req_TYPE = 3313,				// X-TRUE
        PS_ITEM_PICKUP_Req_TYPE = 3314,				// X-TRUE
        PS_Item_Drop_Req_TYPE = 3315,					// X-TRUE
        PS_Item_Exchange_Call_Req_TYPE = 3316,			// 아이템 교환(범위), 탑승자 출혈
        PS_Item_Exchange_Move_Req_TYPE = 3317,			// 아이템 교환(이동)
        PS_Item_SetInvenSlot_Req_TYPE = 3318,			// 인벤 슬롯 세팅 (가방1->가방2)
        PS_Item_SetWareHouseSlot_Req_TYPE = 3319,		// 창고 슬롯 세팅
        PS_Item_FusionInvenItem_Req_TYPE = 3320,		// 아이템 합치가
        PS_Item_DivisideInvenItem_Req_TYPE = 3321,		// 아이템 나누기
        PS_Item_SortInvenItem_Req_TYPE = 3322,			// 인벤 아이템 정리
        PS_ItemAdd_Ack_TYPE = 3323,					// 아이템 획득
        PS_ItemChange_Ack_TYPE = 3324,					// 아이템 변경
        PS_ItemRemove_Ack_TYPE = 3325,					// 아이템 삭제
        PS_ItemDurability_Ack_TYPE = 3326,				// 아이템 내구도
        PS_ItemEnchant_Req_TYPE = 3329,				// 아이템 인첸트 요청
        PS_ItemEnchant_Ack_TYPE = 3330,				// 아이템 인첸트 결과를 유저에게 보냄
        PS_ItemAttribute_Req_TYPE = 3331,				// ?? 아이템 속성부여 ??
        PS_ItemAttribute_Ack_TYPE = 3332,				// ?? 아이템 속성부여 ??
        PS_Add_Money_Ack_TYPE = 3333,					// 돈 획득
        PS_SkillPointAddAck_TYPE = 3334,				// 플레이어 SP 획득시 클라이언트에게 보냄
        PS_Warehouse_Req_TYPE = 3335,					// 창고 열기
        PS_Warehouse_Ack_TYPE = 3336,					// 창고 리스트 열기
        PS_Warehouse_Money_Req_TYPE = 3337,
        PS_Warehouse_Money_Ack_TYPE = 3338,
        PS_Item_Shop_Buy_Req_TYPE = 3339,
        PS_Item_Shop_Sell_Req_TYPE = 3340,
        PS_Item_SortWarehouseItem_Req_TYPE = 3341,		// 창고 아이템 정리 // 서버에서 미 지원
        PS_CreatePrivateShop_Req_TYPE = 3441,			// 상점 개설 요청
        PS_UpdatePrivateShop_Req_TYPE = 3442,			// 상점 갱신 요청
        PS_DeletePrivateShop_Req_TYPE = 3443,			// 상점 삭제 요청
        PS_GetPrivateShopInfo_Req_TYPE = 3444,			// 상점 정보 요청
        PS_GetPrivateShopList_Req_TYPE = 3445,			// 상점 목록 요청
        PS_GetPrivateShopList_Ask_TYPE = 3446,			// 전체 상점 정보 갱신
        PS_GetPrivateShopInfo_Ask_TYPE = 3447,			// 개별 상점 정보 갱신
        PS_PrivateShopItemList_Ask_TYPE = 3448,		// 상점 진열 아이템 리스트
        PS_PushPrivateShopItem_Ask_TYPE = 3449,		// 상점에 아이템 추가
        PS_PopPrivateShopItem_Ask_TYPE = 3450,			// 상점에 아이템 삭제
        PS_GetPrivateShopItemList_Req_TYPE = 3451,		// 개별상점 손님들이 요청.
        PS_PushPrivateShopItem_Req_TYPE = 3452,		// 개별상점 상점주 요청
        PS_PopPrivateShopItem_Req_TYPE = 3453,			// 개별상점 상점주 요청
        PS_BuyPrivateShopItem_Req_TYPE = 3454,			// 개별상점 손님들 요청.
        PS_GetPrivateShopMoney_Req_TYPE = 3455,		// 개별 상점 매출금 얻기
        PS_Character_HairShow_Req_TYPE = 3456,			// 헬멧 보이기 / 숨기기 토글. Show를 끄는 요청을 하면 내 헤어는 항상 표시
        PS_Character_HairShow_Ack_TYPE = 3457,			// 헬멧 보이기 / 숨기기 알림. Cloack을 쓰는 장비일 경우 Packet의 State가 1일 경우에는 헤어는 Client에서 Hide
        PS_Update_Character_Style_Req_TYPE = 3458,		// 캐릭터 스타일 변경
        // IngameShop 관련 패킷
        PS_IngameShop_Menu_List_Req_TYPE = 3459,		// 인게임샵 메뉴 리스트 요청
        PS_IngameShop_Menu_List_Ack_TYPE = 3460,		// 인게임 샵 메뉴 리스트
        PS_InGameShop_Product_List_Req_TYPE = 3461,	// 인게임샵 메뉴 안의 제품 request
        PS_InGameShop_Product_List_Ack_TYPE = 3462,	// 인게임샵 메뉴 안의 제품 리스트
        PS_InGameShop_Product_Detail_Info_Req_TYPE = 3463,	// 인게임샵 상품 상세정보 요청
        PS_InGameShop_Product_Detail_Info_Ack_TYPE = 3464,	// 인게임샵 상품 상세정보
        PS_InGameShop_Purchase_Product_Req_TYPE = 3465,	// 인게임샵 상품 구매 요청
        PS_InGameShop_Purchase_Product_Ack_TYPE = 3466,	// 인게임샵 상품 구매 성공 응답

        PS_InGameShop_Discount_List_Req_TYPE = 3467,	// 인게임샵 할인 리스트 요청
        PS_InGameShop_Discount_List_Ack_TYPE = 3468,	// 인게임샵 할인 리스트 응답
        PS_InGameShop_Tag_List_Req_TYPE = 3469,		// 인게임샵 해쉬태그 리스트 요청
        PS_InGameShop_Tag_List_Ack_TYPE = 3470,		// 인게임샵 해쉬태그 리스트 응답
        PS_InGameShop_Hancoin_Info_Req_TYPE = 3471,	// 인게임샵 한코인, 한종활 정보 요청
        PS_InGameShop_Hancoin_Info_Ack_TYPE = 3472,	// 인게임샵 한코인, 한종활 정보 응답
        PS_InGameShop_Coupon_List_Req_TYPE = 3473,		// 인게임샵 쿠폰 List 요청
        PS_InGameShop_Coupon_List_Ack_TYPE = 3474,		// 인개임샵 쿠폰 List 응답
        // 스페셜 제품
        PS_InGameShop_SpecialProduct_List_Req_TYPE = 3475,	// 인게임샵 스페셜 한정판 제품 List 요청	
        PS_InGameShop_SpecialProduct_List_Ack_TYPE = 3476,	// 인게임샵 스페셜 한정판 제품 List 응답	
        PS_InGameShop_SpecialProduct_Info_Req_TYPE = 3477,	// 인게임샵 스페셜 한정판 제품 상세 정보 요청	
        PS_InGameShop_SpecialProduct_Info_Ack_TYPE = 3478,	// 인게임샵 스페셜 한정판 제품 상세 정보 응답
        // 프로체인지 관련 패킷
        PS_Artisan_Info_Ack_TYPE = 3479,				// 장인의 난 아이템 활성화 여부(가격, 입수 경로) 응답
        PS_Artisan_Change_Req_TYPE = 3480,				// 장인의 방 가기 요청
        PS_Artisan_Change_Ack_TYPE = 3481,				// 장인의 방 가기 성공 응답
        PS_Artisan_Combination_Item_Req_TYPE = 3482,	// 조합 요청
        PS_Artisan_Combination_Item_Ack_TYPE = 3483,	// 조합 완료 응답
        PS_EQUIP_Req_TYPE = 3484,						// 장비 착용 요청
        PS_EQUIP_Ack_TYPE = 3485,						// 아이템을 장비칸에 착용 
        PS_UNEQUIP_Req_TYPE = 3486,					// 장비 해제 요청
        PS_UNEQUIP_Ack_TYPE = 3487,					// 장비 해제
        PS_SETITEMFLAG_Ack_TYPE = 3488,
        PS_SETITEMSEALCNT_Ack_TYPE = 3493,
        PS_SETITEMENDDATE_Ack_TYPE = 3494,
        PS_Soul_Sel_Option_Req_TYPE = 3495,			// 프로체인지 셀렉트 옵션
        PS_Soul_Random_Option_Req_TYPE = 3496,			// 프로체인지 랜덤선택
        PS_SUPITEM_CHARGE_Req_TYPE = 3501,				// 프로 체인지 충전
        PS_SupplyItemEquip_Ack_TYPE = 3502,			// 프로 체인지 슬롯 착용 (1번슬롯, 2번슬롯)
        //맵 스팟 패스
        PS_PCMapPass_Ack_TYPE = 3505,					// 맵 이답 리스트 응답
        PS_Map_Pass_Add_Ack_TYPE = 3506,				// 맵 이답 발급 ( Map Spot Void 사용 )
        PS_Untrain_Pc_Skill_Ack_TYPE = 3508,			// 캐릭터 스킬 레밸 초기화 요청
        PS_PCSkillInfo_Ack_TYPE = 3509,				// 캐릭터 보유 스킬 리스트 응답
        PS_SkillAdd_Req_TYPE = 3510,					// 캐릭터 스킬 습득 요청
        PS_SkillAdd_Ack_TYPE = 3511,					// 캐릭터 스킬 습득 성공 응답
        PS_UseSkill_Req_TYPE = 3512,					// 스킬 사용
        PS_PCMapClear_Ack_TYPE = 3513,					// 맵 클리어 패킷 ( 현재 나인하임의 생환 목적으로 사용)

        // 이벤트 관련
        PS_MapEventProgress_TYPE = 3517,				// SvrMgr --> GS
        PS_SetMapEventValue_TYPE = 3518,				// SvrMgr --> GS
        PS_SetMapEventValueList_TYPE = 3519,			// SvrMgr --> GS
        PS_SetMapEventTimer_TYPE = 3520,
        PS_RemoveMapEventTimer_TYPE = 3521,
        PS_AttackChar_Req_TYPE = 3522,					// 클라이언트에서 스크립트로
        PS_ActionSkill_Req_TYPE = 3523,				// 클라이언트에서 스크립트로
        // 부활코인 사용 부활 패킷
        PS_ResurrectPc_Req_TYPE = 3524,				// Char 부활
        PS_ResurrectChar_Ack_TYPE = 3525,				// Char 부활 응답
        PS_DestroyBGObject_Req_TYPE = 3526,			// 스크립트로 ..		
        PS_Summon_Info_Ack_TYPE = 3527,				// 소환몬스터

        PS_Tutoral_Complete_Req_TYPE = 3528,			// 튜토리얼 완료 알림
        // 길드
        PS_Create_Guild_Req_TYPE = 3529,				// 길드생성 요청
        PS_Create_Guild_Ack_TYPE = 3530,				// 길드생성 성공 응답
        PS_Delete_Guild_Req_TYPE = 3531,				// 길드삭제 요청
        PS_Delete_Guild_Ack_TYPE = 3532,				// 길드삭제 성공시 자신에게 응답

        PS_Delegate_Guild_Req_TYPE = 3535,				// 길드위임 요청
        PS_Delegate_Guild_Ack_TYPE = 3536,				// 길드위임 성공 시 응답		
        PS_Invite_Guild_Req_TYPE = 3537,				// 길드초대 요청
        PS_Invite_Guild_Ack_TYPE = 3538,				// 길드초대 응답
        PS_Enter_Guild_Req_TYPE = 3539,				// 길드 가입 요청
        PS_Enter_Guild_Ack_TYPE = 3540,				// 길드 가입 성공 응답
        PS_Exit_Guild_Req_TYPE = 3541,					// 길드 탈퇴 요청
        PS_Exit_Guild_Ack_TYPE = 3542,					// 길드 탈퇴 성공 응답

        PS_Exile_Guild_Req_TYPE = 3543,				// 길드 멤버 추방 요청
        PS_Exile_Guild_Ack_TYPE = 3544,				// 길드 멤버 추방 성공 응답
        PS_Change_Guild_Memgrd_Req_TYPE = 3545,		// 길드 멤버 등급 변경 요청
        PS_Change_Guild_Memgrd_Ack_TYPE = 3546,		// 길드 멤버 등급 변경 성공 응답
        PS_Guild_Levelup_Req_TYPE = 3547,				// 길드레벨 업 요청
        PS_Guild_Levelup_Ack_TYPE = 3548,				// 길드레벨 업 성공 응답
        PS_Guild_Member_List_Req_TYPE = 3549,			// 길드맴버리스트 요청
        PS_Guild_Member_List_Ack_TYPE = 3550,			// 길드맴버리스트 응답

        PS_Guild_Info_Req_TYPE = 3553,					// 길드 정보 얻기 요청
        PS_Guild_Info_Ack_TYPE = 3554,					// 길드 정보 얻기 성공 응답
        PS_Add_Guild_Skill_Req_TYPE = 3555,			// 길드 스킬 추가 요청
        PS_Add_Guild_Skill_Ack_TYPE = 3556,			// 길드 스킬 추가 성공 응답
        PS_Add_Guild_Skill_Sync_Ack_TYPE = 3557,		// 길드 스킬 추가 성공 응답(서버 싱크 메시지)
        PS_Add_Pc_Guild_Skill_Req_TYPE = 3558,			// 길드 스킬 적용 추가 요청
        PS_Add_Pc_Guild_Skill_Ack_TYPE = 3559,			// 길드 스킬 적용 추가 성공 응답
        PS_Remove_Pc_Guild_Skill_Req_TYPE = 3560,		// 길드 스킬 적용 제외 요청
        PS_Remove_Pc_Guild_Skill_Ack_TYPE = 3561,		// 길드 스킬 적용 제외 성공 응답
        PS_Pc_Guild_Skill_List_Ack_TYPE = 3562,		// 길드 적용 스킬 리스트 응답
        PS_Guild_Skill_List_Ack_TYPE = 3563,			// 길드 스킬 리스트 응답

        PS_Set_Guild_Mark_Req_TYPE = 3565,				// 길드마크 설정 요청
        PS_Set_Guild_Mark_Ack_TYPE = 3566,				// 길드마크 설정 응답
        PS_Get_Guild_Mark_Req_TYPE = 3567,				// 길드마크 얻기 요청
        PS_Get_Guild_Mark_Ack_TYPE = 3568,				// 길드마크 얻기 응답
        PS_Get_Guild_Mark_NAK_TYPE = 3569,				// 길드마크 얻기 실패 응답

        /////////////////// 길드 하우스 관련 패킷
        PS_Create_Guild_House_Req_TYPE = 3570,			// 길드하우스 생성 요청
        PS_Create_Guild_House_Ack_TYPE = 3571,			// 길드하우스 생성 성공 응답
        PS_Upgrade_Guild_House_Req_TYPE = 3572,		// 길드하우스 진화 요청
        PS_Upgrade_Guild_House_Ack_TYPE = 3573,		// 길드하우스 진화 성공	길드원에게 공지
        PS_Upgrade_Guild_House_Sync_Ack_TYPE = 3574,	// 길드하우스 진화 성공	서버간 싱크용
        PS_Enter_Guild_House_Req_TYPE = 3575,			// 길드하우스 방문 요청
        PS_Enter_Guild_House_Ack_TYPE = 3576,			// 길드하우스 방무 허가 응답	
        PS_Enter_Guild_House_Sync_Req_TYPE = 3577,		// 길드하우스 방문 요청(서버 싱크 메시지)
        PS_Enter_Guild_House_Sync_Ack_TYPE = 3578,		// 길드하우스 방무 허가 응답(서버 싱크 메시지)
        PS_Exit_Guild_House_Req_TYPE = 3579,			// 길드하우스 퇴장 요청
        PS_Exit_Guild_House_Ack_TYPE = 3580,			// 길드하우스 퇴장 응답
        PS_Update_Guild_Point_Req_TYPE = 3581,			// 길드포인트 얻기/소비 요청

        // 길드 창고
        PS_Guild_Store_List_Req_TYPE = 3582,
        PS_Guild_Store_List_Ack_TYPE = 3583,
        PS_Guild_Store_Item_Push_Req_TYPE = 3584,
        PS_Guild_Store_Item_Push_Ack_TYPE = 3585,
        PS_Guild_Store_Item_Pop_Req_TYPE = 3586,
        PS_Guild_Store_Item_Pop_Ack_TYPE = 3587,
        PS_Guild_Store_Item_Move_Req_TYPE = 3588,
        PS_Guild_Store_Item_Move_Ack_TYPE = 3589,

        // 길드 게시판 공지
        PS_Guild_Notice_Req_TYPE = 3590,				// 길드공지 쓰기 요청
        PS_Guild_Notice_Ack_TYPE = 3591,				// 길드공지 쓰기 응답
        PS_Delete_Guild_Notice_Req_TYPE = 3592,		// 길드공지 삭제 요청
        PS_Delete_Guild_Notice_Ack_TYPE = 3593,		// 길드공지 삭제 응답
        PS_Guild_Notice_Sync_Ack_TYPE = 3594,			// 길드공지 쓰기 응답 서버간 싱크용
        PS_Delete_Guild_Notice_Sync_Ack_TYPE = 3595,	// 길드공지 삭제 응답 서버간 싱크용

        PS_Use_Fury_Req_TYPE = 3596,					// 분노모드 시작 
        PS_Update_Fury_Ack_TYPE = 3597,				// 분노모드 에너지 변경 			

        PS_Attack_Error_Req_TYPE = 3598,				// 클라이언트 에러 체크용(현재 몬스터 => PC 공격만 구현)

        PS_BattleRankInfo_Ack_TYPE = 3599,				// 게임중 Player랭킹 정보
        PS_Guild_Inven_List_Ack_TYPE = 3600,			// 길드 하우스 인벤토리

        // 길드 하우스 아이템 설치, 이동, 분해, 획득 Client Script
        PS_Install_Guild_Item_Req_TYPE = 3601,			// 길드 하우스 아이템 설치 요청
        PS_Install_Guild_Item_Ack_TYPE = 3602,			// 길드 하우스 아이템 설치 응답
        PS_Move_Guild_Item_Req_TYPE = 3603,			// 길드 하우스 아이템 이동 요청
        PS_Move_Guild_Item_Ack_TYPE = 3604,			// 길드 하우스 아이템 이동 응답
        PS_Destroy_Guild_Item_Req_TYPE = 3605,			// 길드 하우스 아이템 분해 요청
        PS_Destroy_Guild_Item_Ack_TYPE = 3606,			// 길드 하우스 아이템 분해 응답
        PS_Take_Guild_Item_Req_TYPE = 3607,			// 길드 하우스 아이템 획득 요청
        PS_Take_Guild_Item_Ack_TYPE = 3608,			// 길드 하우스 아이템 획득 응답

        // 서버간 싱크(길드 관련)
        PS_Sync_Delegate_Guild_Req_TYPE = 3609,		// 길드위임 서버간 싱크 요청
        PS_Sync_Delegate_Guild_Ack_TYPE = 3610,		// 길드위임 서버간 싱크 응답
        PS_Sync_Delegate_Guild_Detail_Ack_TYPE = 3611,	// 길드위임 디테일

        PS_Sync_Enter_Guild_Req_TYPE = 3612,			// 길드 가입 서버간 싱크 요청
        PS_Sync_Enter_Guild_Ack_TYPE = 3613,			// 길드 가입 서버간 싱크 응답
        PS_Sync_Enter_Guild_Detail_Ack_TYPE = 3614,	// 길드 가입 서버간 싱크 Detail(내부 싱크)

        PS_Sync_Exit_Guild_Req_TYPE = 3615,			// 길드 탈퇴 서버간 싱크 요청
        PS_Sync_Exit_Guild_Ack_TYPE = 3616,			// 길드 탈퇴 서버간 싱크 응답
        PS_Sync_Exit_Guild_Detail_Ack_TYPE = 3617,		// 길드 탈퇴 서버간 싱크 Detail(내부 싱크)

        PS_Sync_Exile_Guild_Req_TYPE = 3618,			// 길드 멤버 추방 서버간 싱크 요청
        PS_Sync_Exile_Guild_Ack_TYPE = 3619,			// 길드 멤버 추방 서버간 싱크 응답
        PS_Sync_Exile_Guild_Detail_Ack_TYPE = 3620,	// 길드 멤버 추방 서버간 싱크 Detail(내부 싱크)

        PS_Sync_Change_Guild_Memgrd_Req_TYPE = 3621,	// 길드 멤버 등급 변경 서버간 싱크 요청
        PS_Sync_Change_Guild_Memgrd_Ack_TYPE = 3622,	// 길드 멤버 등급 변경 서버간 싱크 응답
        PS_Sync_Change_Guild_Memgrd_Detail_Ack_TYPE = 3623, // 길드 멤버 등급 변경 서버간 싱크 Detail(내부 싱크)

        PS_Sync_LevelUp_Guild_Req_TYPE = 3624,			// 길드레벨 업 서버간 싱크 요청
        PS_Sync_LevelUp_Guild_Ack_TYPE = 3625,			// 길드레벨 업 서버간 싱크 응답
        PS_Sync_LevelUp_Guild_Detail_Ack_TYPE = 3626,	// 길드레벨 업 서버간 싱크 Detail 

        PS_Sync_Guild_Mark_Change_Req_TYPE = 3627,
        PS_Sync_Guild_Mark_Change_Ack_TYPE = 3628,
        PS_Sync_Guild_Mark_Change_Detail_Ack_TYPE = 3629,
        PS_ChangeParty_Ack_TYPE = 3630,
        PS_MoveMap_Ack_TYPE = 3631,

        // 길드 배틀 관련 패킷
        PS_GuildBattleRequest_Req_TYPE = 3632,			// 수성군이 배틀 신청
        PS_GuildBattleTimer_Req_TYPE = 3633,			// 길드 배틀 타이머
        PS_GuildBattleJoinAsk_Req_TYPE = 3634,			// 당사자 길드의 길드장에게 배틀 동의 요청
        PS_GuildBattleJoinAsk_Ack_TYPE = 3635,			// 당사자 길드의 길드장이 배틀 동의 응답
        PS_GuildMemberCount_Req_TYPE = 3636,			// 배틀 참가하는 길드원 수	
        PS_GuildMemberCount_Ack_TYPE = 3637,			// 당사자 길드의 길드원들에게 
        PS_GuildBattleBegin_Req_TYPE = 3638,			// 길드 배틀 시작 요청
        PS_SelectRandomGuild_Req_TYPE = 3639,			// 길드 배틀 랜덤 선택
        PS_SelectRandomGuild_Ack_TYPE = 3640,			// 길드 배틀 랜덤 선택 
        PS_GuildBattleCreateRoom_Req_TYPE = 3641,		// 길드 배틀 방생성 요청
        PS_GuildBattleCreateRoom_Ack_TYPE = 3642,		// 길드 배틀 방생성 Ack
        PS_GuildBattleJoinRoom_Ack_TYPE = 3643,		// 길드 배틀 들어 왔을때 모든 정보 보냄
        PS_GuildBattleResurrectInfo_Req_TYPE = 3644,	// 길드 배틀 참가중 리스폰 가능 정보
        PS_GuildBattleResurrectInfo_Ack_TYPE = 3645,	// 길드 배틀 참가중 리스폰 가능 정보 응답
        PS_GuildBattleResurrect_Req_TYPE = 3646,		// 길드 배틀 참가중 리스폰 요청
        PS_GuildBattleInfo_Ack_TYPE = 3648,			// 길드 배틀 중간 정보
        PS_GuildBattleEnd_Req_TYPE = 3649,				// 길드 배틀 종료 채널서버->마스터
        PS_ItemRepair_Req_TYPE = 3651,					// 아이템 수리
        PS_Character_ResetPosition_Req_TYPE = 3652,	// 캐릭터 위치 초기화 요청
        PS_Character_ResetPosition_Ack_TYPE = 3653,	// 캐릭터 위치 초기화 응답
        PS_TriggerEvent_Req_TYPE = 3654,				// 클라이언트 에서 이벤트 발생 .
        PS_Mission_Result_Ack_TYPE = 3655,				// 결과 ACK
        PS_ItemDismantle_Req_TYPE = 3657,				// 아이템 분해
        PS_MoveChannelInfo_Req_TYPE = 3659,			// 채널 이동 정보 요청
        PS_MoveChannelInfo_Ack_TYPE = 3660,			// 채널 이동 정보 응답
        PS_MissionScore_Ack_TYPE = 3663,				// 미션 스코어 전달
        PS_Sync_Point_Guild_Req_TYPE = 3664,			// 길드포인트 서버간 싱크 요청
        PS_Sync_Point_Guild_Detail_Ack_TYPE = 3665,	// 길드포인트 서버간 싱크 응답
        PS_GuildBattleDestroyRoom_Req_TYPE = 3666,		// 길드 배틀방 삭제(맵타입 강제 변경) 요청
        PS_GuildBattleDestroyRoom_Ack_TYPE = 3667,		// 길드 배틀방 삭제(맵타입 강제 변경) 응답
        PS_ItemBlackStone_Req_TYPE = 3668,				// 아이템 블랙 스톤
        PS_ItemOpenBlackStoneSlot_Req_TYPE = 3669,		// 아이템 블랙스톤 슬롯오픈

        PS_GameGuard_Auth_Ack_TYPE = 3705,				// 게임가드 인증 응답
        PS_Buddy_List_Req_TYPE = 3707,					// Buddy List 요청
        PS_Buddy_List_Ack_TYPE = 3708,					// Buddy List 응답
        PS_Simple_Buddy_List_Req_TYPE = 3709,			// Buddy Simple List 요청
        PS_Simple_Buddy_List_Ack_TYPE = 3710,			// Buddy Simple List 응답
        PS_Register_Buddy_Req_TYPE = 3711,				// Buddy들록 요청
        PS_Register_Buddy_Ack_TYPE = 3712,				// Buddy들록 응답
        PS_Delete_Buddy_Req_TYPE = 3713,				// Buddy 삭제 요청
        PS_Delete_Buddy_Ack_TYPE = 3714,				// Buddy 삭제 응답
        PS_Blocker_List_Req_TYPE = 3715,				// Blocker List 요청
        PS_Blocker_List_Ack_TYPE = 3716,				// Blocker List 응답
        PS_Simple_Blocker_List_Req_TYPE = 3717,		// Blocker Simple List 요청
        PS_Simple_Blocker_List_Ack_TYPE = 3718,		// Blocker Simple List 응답
        PS_Register_Blocker_Req_TYPE = 3719,			// Blocker들록 요청
        PS_Register_Blocker_Ack_TYPE = 3720,			// Blocker들록 응답
        PS_Delete_Blocker_Req_TYPE = 3721,				// Blocker 삭제 요청
        PS_Delete_Blocker_Ack_TYPE = 3722,				// Blocker 삭제 응답
        PS_Check_Pc_Name_Req_TYPE = 3723,				// PC Name 체크 요청
        PS_Check_Pc_Name_Ack_TYPE = 3724,				// PC Name 체크 응답
        PS_Send_Mail_Req_TYPE = 3725,					// 메일 보내기 요청
        PS_Send_Mail_Ack_TYPE = 3726,					// 메일 보내기 응답
        PS_Delete_Mail_Req_TYPE = 3727,				// 메일 삭제 요청
        PS_Delete_Mail_Ack_TYPE = 3728,				// 메일 삭제 응답
        PS_Open_Mail_Req_TYPE = 3729,					// 메일 열기 요청
        PS_Open_Mail_Ack_TYPE = 3730,					// 메일 열기 응답
        PS_Mail_Content_Req_TYPE = 3731,				// 메일 내용 요청
        PS_Mail_Content_Ack_TYPE = 3732,				// 메일 내용 응답
        PS_Mail_List_Req_TYPE = 3733,					// 메일 리스트 요청
        PS_Mail_List_Ack_TYPE = 3734,					// 메일 리스트 응답
        PS_Delete_Mail_Ex_Req_TYPE = 3735,				// 메일 삭제 요청
        PS_Delete_Mail_Ex_Ack_TYPE = 3736,				// 메일 삭제 응답
        PS_Open_Mail_Ex_Req_TYPE = 3737,				// 메일 열기 요청
        PS_Open_Mail_Ex_Ack_TYPE = 3738,				// 메일 열기 응답
        PS_Mail_Ex_Content_Req_TYPE = 3739,			// 메일 내용 요청
        PS_Mail_Ex_Content_Ack_TYPE = 3740,			// 메일 내용 응답
        PS_Mail_Ex_List_Req_TYPE = 3741,				// 메일 리스트 요청
        PS_Mail_Ex_List_Ack_TYPE = 3742,				// 메일 리스트 응답

        PS_Herald_Req_TYPE = 3744,						// 전령 패킷
        PS_Herald_Ack_TYPE = 3745,						// 전령 패킷

        PS_Intrusion_BattleRoom_Req_TYPE = 3746,		// 미참가 유저가 배틀존/데스 매치/길드전투 난입 요청
        PS_Intrusion_BattleRoom_Ack_TYPE = 3747,		// 미참가 유저가 배틀존/데스 매치/길드전투 난입 승인/거부 (전체 서버에 전달)

        PS_Req_Intrusion_Other_Channel = 3748,			// 다른채널 난입 요청            	(채널서버 <- -> 마스터서버)
        PS_Do_Intrusion_My_Channel = 3749,				// 다른채널에서 와서 난입 요청 (채널서버 -> 마스터서버)
        PS_CanNot_Intrusion = 3750,						// 난입 시도하지만 실패함.

        PS_EnterGameRoom_Req_TYPE = 3751,				// 게임방 들어가기
        PS_EnterGameRoom_Ack_TYPE = 3752,				// 게임방 들어가기 승인/거부 (채널서버에 전달)
        PS_CreateGameRoom_Req_TYPE = 3753,				// 게임방 생성
        PS_CreateGameRoom_Ack_TYPE = 3754,				// 게임방 생성 승인/거부 (채널서버에 전달)
        PS_DestroyGameRoom_Req_TYPE = 3755,			// 게임방 삭제
        PS_StartGame_Req_TYPE = 3756,					// 게임방에서 게임 시작 요청
        PS_CreateGameRoomAppoint_Req_TYPE = 3757,		// 지명전 - 방만들고 초대하기
        PS_LeaveGameRoom_Req_TYPE = 3758,				// 게임방 떠나기 요청
        PS_LeaveGameRoom_Ack_TYPE = 3759,				// 게임방 떠나기 응답

        PS_Mail_Ex_Count_Req_TYPE = 3760,				// 읽지 않은 메일 갯수 요청
        PS_Mail_Ex_Count_Ack_TYPE = 3761,				// 읽지 않은 메일 갯수 응답

        PS_Update_Played_Time_Req_TYPE = 3780,			// 플레이시간 갱신요청
        PS_Total_Played_Time_Req_TYPE = 3781,			// 누적 플레이시간 요청	(WorldServer 가기전에인지 많이 해본 컨탠츠입니다.)
        PS_Total_Played_Time_Ack_TYPE = 3782,			// 누적 플레이시간 알림

        PS_Move_Village = 3783,						// 마을로 이동 (목적지가 행크일 경우 행크마을로 이동함)

        PS_Item_Combination_Req_TYPE = 3800,			// 아이템 조합 요청
        PS_Item_Combination_Ack_TYPE = 3801,			// 아이템 조합 응답
        PS_RandomItemResultItem_Ack_TYPE = 3802,		// 컨텐츠 랜덤 아이템 조합
        PS_BattingItemAsk_Ack_TYPE = 3803,				// 컨텐츠 제사장의 정원에서 주사위 짝 맞추기 베팅한 아이템

        // 주사위 - Server에서 결과 계산해서 보냄
        PS_BattingDiceResult_Ack_TYPE = 3804,			// 주사위 베팅후 결과 응답(+100%)
        PS_BattingItem_Req_TYPE = 3805,				// 베팅한 아이템 요청 (배탱 0 - 10000)

        // 길드 창고 추가(2차)
        PS_Guild_Store_Get_Money_Req_TYPE = 3810,		// 길드 창고 돈 찾기 요청
        PS_Guild_Store_Get_Money_Ack_TYPE = 3811,		// 길드 창고 돈 찾기 응답
        PS_Guild_Store_Add_Money_Req_TYPE = 3812,	// 길드 창고 돈 추가 요청
        PS_Guild_Store_Add_Money_Ack_TYPE = 3813,	// 길드 창고 돈 추가 응답
        PS_Guild_Store_Exit_Req_TYPE = 3814,			// 길드 창고 사용후 종료 요청
        PS_Guild_Store_History_Ack_TYPE = 3815,		// 길드 창고 기록

        PS_ResetCharacter_Packet_Ack_TYPE = 3816,		// 캐릭터 리셋
        PS_Progress_Start_Time_Req_TYPE = 3825,		// 스타트 시간 요청. (별로 안중요하지만 일단 클라이언트용으로 번호를 할당합니다.)
        PS_Weekly_Relay_Ack_TYPE = 3830,

        PS_Sell_Error_Req_TYPE = 3831,					// 버그 자동으로 리포트

        /// <summary>
        /// The comment says no answer is expected for this one. It is sent only so the server does
        /// not close an idle connection.
        /// </summary>
        PS_KeepAlivePC_Ack_TYPE = 3832,					// 서버의 자동 연결 끊김을 방지하기 위해 보내는 패킷(ACK 받을 필요 없다.)

        /////////// 경매 Client 입장 패킷 구성 ///////////
        PS_Auction_AddItem_Req_TYPE = 4000,    			// 등록 요청
        PS_Auction_AddItem_Ack_TYPE = 4001,    			// 등록 응답
        PS_Auction_ItemList_Req_TYPE = 4002,    			// 리스트 갱신 신청
        PS_Auction_ItemList_Ack_TYPE = 4003,    			// 리스트 전달
        PS_Auction_PurchaseItem_Req_TYPE = 4004,    		// 아이템 입찰 요청(2]
        PS_Auction_PurchaseItem_Ack_TYPE = 4005,    		// 아이템 입찰 처리
        PS_Auction_RemoveItem_Req_TYPE = 4006,   			// 등록 해지 요청
        PS_Auction_RemoveItem_Ack_TYPE = 4007,   			// 등록 해지 응답
        PS_Auction_GetMyItems_Req_TYPE = 4008,    			// 본인 등록 아이템 목록 요청
        PS_Auction_GetMyItems_Ack_TYPE = 4009,    			// 본인 등록 아이템 목록 응답

        PS_Auction_OnlyServer_AddItem_Req_TYPE = 4010,    	// 등록 요청		(게임서버만 사용하는 쪽(useCommonBase == 0))
        PS_Auction_OnlyServer_AddItem_Ack_TYPE = 4011,    	// 등록 응답		(게임서버만 사용하는 쪽(useCommonBase == 0))
        PS_Auction_OnlyServer_ItemList_Req_TYPE = 4012,    // 리스트 갱신 신청	(게임서버만 사용하는 쪽(useCommonBase == 0))
        PS_Auction_OnlyServer_ItemList_Ack_TYPE = 4013,    // 리스트 전달		(게임서버만 사용하는 쪽(useCommonBase == 0))
        PS_Auction_OnlyServer_PurchaseItem_Req_TYPE = 4014,// 아이템 입찰 요청	(게임서버만 사용하는 쪽(useCommonBase == 0))
        PS_Auction_OnlyServer_PurchaseItem_Ack_TYPE = 4015,// 아이템 입찰 처리	(게임서버만 사용하는 쪽(useCommonBase == 0))
        PS_Auction_OnlyServer_RemoveItem_Req_TYPE = 4016,  // 등록 해지 요청	(게임서버만 사용하는 쪽(useCommonBase == 0))
        PS_Auction_OnlyServer_RemoveItem_Ack_TYPE = 4017,  // 등록 해지 응답	(게임서버만 사용하는 쪽(useCommonBase == 0))
        PS_Auction_OnlyServer_GetMyItems_Req_TYPE = 4018,  // 본인 등록 아이템 목록 요청	(게임서버만 사용하는 쪽(useCommonBase == 0))
        PS_Auction_OnlyServer_GetMyItems_Ack_TYPE = 4019,  // 본인 등록 아이템 목록 응답	(게임서버만 사용하는 쪽(useCommonBase == 0))

        PS_Auction_Ready_Not_TYPE = 4020,					// 경매장 사용 가능 Notice (게임서버만 사용하는 쪽(useCommonBase == 0))


        /*=<6000>= gmsv stx =================================*/
        EV_PDAT_GMSV_STX = 6000,		// 사용자 접속 요청 
        PS_LoginData_Packet_Req_TYPE = 6001,
        PS_LoginData_Packet_Ack_TYPE = 6002,

        // 맵 이동 관련
        PS_MoveMap_PC_Req_TYPE = 6013,  // 2-A C <-> GM
        PS_MoveMap_PC_Nak_TYPE = 6014,  // 2-A GM -> GS
        PS_MoveMap_PC_Ack_TYPE = 6016,  // 2-A GM <-> GS

        PS_MoveMap_Start_PC_Req_TYPE = 6018,			// 2-B GS -> C
        PS_MoveMap_Start_PC_Nak_TYPE = 6019,			// 2-B C  -> GS
        PS_MoveMap_Start_PC_Ack_TYPE = 6020,			// 2-B C  -> GS
        PS_AdminCommand_TYPE = 6022,

        PS_MoveMap_Party_Ask_Req_TYPE = 6024,			// 파티 이동
        PS_MoveMap_Party_Ask_Ack_TYPE = 6025,
        PS_MoveMap_Party_Approval_Req_TYPE = 6026,
        PS_MoveMap_Party_Approval_Ack_TYPE = 6027,

        // Interserver communication
        PS_USER_LIST_Req = 6101,			// 사용자 리스트를 요청 
        PS_USER_LIST_Ack = 6102,			// 사용자 리스트 
        PS_USER_INFO_Req = 6103,			// 사용자 정보를 얻는다 
        PS_USER_INFO_Ack = 6104,			// 사용자 정보  
        PS_CHANNEL_LIST_Req = 6105,			// 서버의 채널 리스트를 요청 
        PS_CHANNEL_LIST_Ack = 6106,			// 서버의 채널 리스트 
        PS_CHANNEL_CONNECT_Req = 6107,	// 지정한 채널로 입장을 요청
        PS_CHANNEL_CONNECT_Ack = 6108,	// 지정한 채널로 입장 	
        PS_CHANNEL_EXIT_Req = 6109,	// 채널서버를 exit한다.
        PS_CHANNEL_EXIT_Ack = 6110,	// 채널 리스트 

        PS_TOWN_LIST_Req = 6111,		// 서버의 타운 리스트를 요청 
        PS_TOWN_LIST_Ack = 6112,		// 서버의 타운 리스트
        PS_TOWN_CONNECT_Req = 6113,	// 지정한 타운으로 입장을 요청
        PS_TOWN_CONNECT_Ack = 6114,	// 지정한 타운으로 입장 
        PS_TOWN_EXIT_Req = 6115,	// 타운 서버를 exit한다.
        PS_TOWN_EXIT_Ack = 6116,	// 타운 리스트 


        PS_BATTLEFIELD_LIST_Req = 6117,		// 서버의 채널 리스트를 요청 
        PS_BATTLEFIELD_LIST_Ack = 6118,		// 서버의 채널 리스트 
        PS_BATTLEFIELD_CONNECT_Req = 6119,	// 지정한 채널로 입장을 요청
        PS_BATTLEFIELD_CONNECT_Ack = 6120,	// 지정한 채널로 입장 
        PS_BATTLEFIELD_CREATE_Req = 6121,	// 배틀필드를 생성한다
        PS_BATTLEFIELD_CREATE_Ack = 6122,	// 생성이 성공적으로 이루어졌다
        PS_BATTLEFIELD_EXIT_Req = 6123,	// 배틀존 서버를 exit한다.
        PS_BATTLEFIELD_EXIT_Ack = 6124,	// 배틀존 리스트 

        PS_NPC_LIST_Req = 6125,		// 서버의 NPC 리스트를 요청
        PS_NPC_LIST_Ack = 6126,		// 서버의 NPC 리스트
        PS_PLAYER_COUNT_Req = 6127,	// 서버의 PLAYER 수를 요청
        PS_PLAYER_COUNT_Ack = 6128,	// 서버의 PLAYER 수
        PS_PLAYER_LIST_Req = 6129,	// 서버의 PLAYER 리스트를 요청
        PS_PLAYER_LIST_Ack = 6130,	// 서버의 PLAYER 리스트
        PS_CHARACTER_INFO_Req = 6131,	// 사용자 캐릭터 정보를 요청
        PS_CHARACTER_INFO_Ack = 6132,	// 사용자 캐릭터 정보 
        PS_CREATE_CHARACTER_Req = 6133,	// 지정한 사용자의 캐릭터를 생성 
        PS_CREATE_CHARACTER_Ack = 6134,	// 생성된 캐릭터 정보를 인터서버 서버로 전송 
        PS_REMOVE_CHARACTER_Req = 6135,	// 사용자의 캐릭터를 삭제
        PS_REMOVE_CHARACTER_Ack = 6136,	// 캐릭터 삭제결과 



        /*=<6201>= WS(world server) <-> GSC(game server main channel)   S <-> S   (game server main channel)===========================*/

        /* 6300 ~ 6399 World Level Packet */
        GSC2WS_StartEvent_CastleWar_TYPE = 6301,      // 이벤트전 시작요청
        WS2GS_StartEvent_CastleWar_Notify_TYPE = 6302,   // 이벤트전 시작 알림 
        GS2WS_ContinentsInfo_Req_TYPE = 6303,        // GS	보유길드, 이벤트 오픈 리스트 요청
        WS2GS_ContinentsInfo_Res_TYPE = 6304,        // WS	보유길드, 이벤트 오픈 리스트 반환
        C2GS_ContinentsInfo_Req_TYPE = 6305,         // Client 보유길드, 이벤트 오픈 리스트 요청
        GS2C_ContinentsInfo_Res_TYPE = 6306,         // Client 보유길드, 이벤트 오픈 리스트 반환
        C2GS_BattleParticipation_Req_TYPE = 6307,      // 배틀 참가 요청 
        GS2C_BattleWaiting_Res_TYPE = 6308,         // 배틀 참가 대기 응답		
        GS2WS_BattleParticipation_Req_TYPE = 6309,      // 배틀 참가	요청
        WS2GS_BattleWaiting_Res_TYPE = 6310,        // 배틀 참가	대기 응답
        WS2GS_StartTowerBattle_Notify_TYPE = 6311,      // 배틀 시작 알림 
        WS2GSC_StartTowerBattle_TYPE = 6312,        // 배틀 시작요청 
        GS2C_StartTowerBattle_Notify_TYPE = 6313,      // 배틀 시작 알림 
        C2GS_TowerBattleParticipation_Req_TYPE = 6314,   // 배틀 참가 요청
        GS2C_TowerBattleParticipation_Res_TYPE = 6315,   // 배틀 참가 응답
        C2GSC_ConnetTowerBattleServer_Req_TYPE = 6316,   // 배틀 중계 서버 접속 요청
        GSC2C_ConnetTowerBattleServer_Res_TYPE = 6317,   // 배틀 중계 서버 접속 완료
        GSC2WS_TowerBattleResult_TYPE = 6318,        // 타워 배틀 결과 
        GSC2C_TowerBattleResult_Notify_TYPE = 6319,     // 타워 배틀 결과 알림

        /* 6320 ~ 6329 */
        GSC2C_StartCastleBattle1_Notify_TYPE = 6320,     // 길드 신청 완료 되어서 쿨다운 시작한다 
        GSC2C_StartCastleBattle2_Notify_TYPE = 6321,     // 길드 배틀 시작
        GSC2WS_CastleBattleResult_1_TYPE = 6322,      // 캐슬 배틀 결과1	
        GSC2C_CastleBattleResult_Notify_1_TYPE = 6323,   // 캐슬 배틀 결과 알림1	
        C2GS_DeclarationOfWar_Req_TYPE = 6324,       // 대전 신청
        GS2WS_DeclarationOfWar_Req_TYPE = 6325,       // 대전 신청
        WS2GS_DeclarationOfWar_Res_TYPE = 6326,       // 대전 신청 결과
        GS2C_DeclarationOfWar_Res_TYPE = 6327,       // 대전 신청 결과
        WS2GSC_CreateCastleMap_TYPE = 6328,        // 캐슬 맵생성 명령
        GSC2WS_CreateCastleMap_Res_TYPE = 6329,       // 캐슬 맵생성 명령

        WS2GS_CreateCastleMap_Notify_TYPE = 6330,      // S->S(GS)    캐슬맵 생성결과 알림 
        GS2C_StartCastleBattle_Notify_TYPE = 6331,      // S->C    길드 배틀 시작
        C2GS_ConnectCastleBattle_Req_TYPE = 6332,      // C->S(GS) 캐슬배틀 접속
        GS2C_ConnectCastleBattle_Res_TYPE = 6333,      // S(GS)->C 캐슬배틀 접속여부결과
        C2GSC_ConnectCastleBattle_Req_TYPE = 6334,      // C->S(GSC) 캐슬배틀 접속
        GSC2C_ConnectCastleBattle_Res_TYPE = 6335,      // S->C 캐슬배틀 접속
        WS2GSC_CastleWarFinish_TYPE = 6336,        // S->S(GSC)    캐슬배틀 종료
        GSC2WS_CastleBattleResult_TYPE = 6337,       // S->S    캐슬배틀 결과 
        GSC2C_CastleBattleResult_Notify_TYPE = 6338,    // S->C   캐슬배틀 결과 전송
        GSC2WS_CastleBattleFieldRemoved_TYPE = 6339,    // 캐슬배틀 종료 후 CE에서 캐슬배틀 종료 후 삭제함

        // 개인 점수 관련 패킷 추가 6340~6343
        WS2GSC_RemoveCastleBattleField_TYPE = 6340,    // 캐슬배틀 종료 후 CE에서 캐슬배틀 종료 후 삭제함
        GSC2C_CastleBattleScore_Notify_TYPE = 6341,    // 캐슬배틀 지역별 거점 점수
        C2GSC_CastleBattlePlayerScore_Req_TYPE = 6342,   // 캐슬배틀 진행중 접속한 캐릭터 점수
        GSC2C_CastleBattlePlayerScore_Notify_TYPE = 6343,	// 캐슬배틀 진행중 접속한 캐릭터 점수


        EV_PDAT_NOTIFY_CHANNEL = 8001,	// 특정채널 NOTIFY	
        EV_PDAT_RELAY_CHANNEL = 8002,				//특정채널을 건너		
        EV_PDAT_WORLD_LOGIN = 8003,
        EV_PDAT_REGISTER_CHANNEL_Req = 8004,
        EV_PDAT_REGISTER_CHANNEL_Ack = 8005,
        EV_PDAT_CHANNELINFO_SHARE_Req = 8006,
        EV_PDAT_CHANNELINFO_SHARE_Ack = 8007,

        EV_PDAT_CHANNEL_MOVE_PC_Req = 8008,
        EV_PDAT_CHANNEL_MOVE_PC_Ack = 8009,

        /* For Interserver communcation */
        PS_WorldPartyInvite_Req_TYPE = 8010,			// WS로 요청
        PS_WorldPartyInviteAsk_Req_TYPE = 8011,// SWS로 요청
        PS_WorldUserInfo_Ack_TYPE = 8012,
        PS_WorldUserInfoState_Ack_TYPE = 8013,
        PS_WorldUserInfoDisconnect_Ack_TYPE = 8014,
        EV_PDAT_REGISTER_RELAYSERVER_Req = 8015,		// 릴레이 서버 접속 
        EV_PDAT_REGISTER_RELAYSERVER_Ack = 8016,
        EV_PDAT_GET_RELAYSERGER_Req = 8017,		// 어떤 릴레이 서버가 있는지 가져온다. 
        EV_PDAT_GET_RELAYSERGER_Ack = 8018,
        PS_WorldBattleRoomInfo_Ack_TYPE = 8019,
        EV_CHECK_MATCHPARTY_Req = 8020,	// 신청한 파티의 정원이 부족한지 체크요청 

        PS_Add_WorldServer_Req_TYPE = 8021,		// World Add WorldServer
        PS_Add_GameServer_Req_TYPE = 8022,			// World Add GameServer
        PS_Update_GameServer_Info_Req_TYPE = 8023,	// World Update GameServer ID, Name, Type
        PS_Remove_GameServer_Req_TYPE = 8024,		// World Remove GameServer
        PS_GameServerList_Req_TYPE = 8025,			// ServerManager -> World
        PS_GameServerList_Ack_TYPE = 8026,			// World -> ServerManager
        PS_GameServerInfo_Req_TYPE = 8027,			// ServerManager -> World
        PS_GameServerInfo_Ack_TYPE = 8028,			// World -> ServerManager
        PS_Execute_GameServer_Req_TYPE = 8029,		// ServerManager -> World
        PS_Execute_GameServer_Ack_TYPE = 8030,		// World -> ServerManager
        PS_ServerInfoList_Req_TYPE = 8031,			// Master -> World
        PS_ServerInfoList_Ack_TYPE = 8032,			// World -> Master
        PS_ServerState_Req_TYPE = 8033,			// 서버 상태 정보 요청. 빈도는?
        PS_ServerState_Ack_TYPE = 8034,			// 서버 상태 정보 응답
        PS_AddServerInfo_Req_TYPE = 8035,			// World Add ServerInfo. 결국 GameServer와 같다.
        PS_AddServerInfo_Ack_TYPE = 8036,			// World Add ServerInfo Result
        PS_RemoveServerInfo_Req_TYPE = 8037,		// World Remove ServerInfo. GameServer와 같다.
        PS_RemoveServerInfo_Ack_TYPE = 8038,		// World Remove ServerInfo Result

        PS_ProfileInfo_Req_TYPE = 8039,			// Resource profiling data 요청.
        PS_ProfileInfo_Ack_TYPE = 8040,
        /// <summary>
        /// This is the end marker of the block that starts at 6000. Any code added to that block
        /// should stay below 8041, so that range checks against these two markers still hold.
        /// </summary>
        EV_PDAT_GMSV_ETX = 8041,		/* gmsv etx */

        /// <summary>
        /// Codes from 9000 up are grouped after this start marker. 9000 itself is a marker, not a
        /// packet.
        /// </summary>
        PS_WORLD_PARTY_START = 9000,			// 이곳부터 World Server 사용
        PS_WorldPartyJoinMember_Ack_TYPE = 9001,		// 그룹 파티원 추가
        PS_WorldPartyExistMember_Ack_TYPE = 9002,		// 그룹 기존 파티원 정보
        PS_WorldPartyLeaveMember_Ack_TYPE = 9003,		// 그룹 파티원 나간 정보

        PS_Account_CheckIn_Req_TYPE = 9004,			// 게임계정 확인 요청
        PS_Account_CheckIn_Ack_TYPE = 9005,			// 게임계정 확인 응답
        PS_Account_CheckOut_Req_TYPE = 9006,			// 게임계정 연결 해제 요청
        PS_Account_CheckOut_Ack_TYPE = 9007,			// 게임계정 연결 해제 응답

        PS_Extend_Inventory_Ack_TYPE = 9008,			// 가방 확장 결과 전송
        PS_Extend_Store_Ack_TYPE = 9009,				// 보관소 확장 결과 전송

        PS_WorldStateUnreg_Ack_TYPE = 9010,
        PS_Failed_MoveMap_Server_PC_Channel_Ack_TYPE = 9011,
        PS_Billing_Event_Ack_TYPE = 9012,				// 사용자는 뭘 받을까 ?
        PS_Begin_InternetCafe_Ack_TYPE = 9013,			// 인터넷 카페 이벤트를 사용자에게 알림
        PS_End_InternetCafe_Ack_TYPE = 9014,			// 사용자는 뭘 받을까 ?
        PS_Legend_Info_Req_TYPE = 9015,				// 전설의 칼 정보 요청 
        PS_Legend_Info_Ack_TYPE = 9016,				// 전설의 칼 정보 응답
        PS_Legend_Update_Req_TYPE = 9017,				// 전설의 칼 Update 요청
        PS_Legend_Update_Ack_TYPE = 9018,				// 전설의 칼 Update에 대한 응답
        PS_Legend_Use_Req_TYPE = 9019,					// 전설의 칼 사용 요청
        PS_Legend_Use_Ack_TYPE = 9020,					// 전설의 칼 사용에 대한 응답
        PS_LadderInfo_Req_TYPE = 9021,					// world <-> w			Ladder서버 랭킹정보 요청 - World Manager -> World Server	201107007 
        PS_LadderInfo_Ack_TYPE = 9022,					// world <-> w
        PS_HackUser_Check_Req_TYPE = 9050,
        PS_Character_Connect_Req_TYPE = 9060,			// 캐릭터 접속 요청
        PS_Character_Connect_Ack_TYPE = 9061,			// 캐릭터 접속 응답
        PS_WorldCommunityInfo_Req_TYPE = 9062,			// 월드 커뮤니티 정보 요청
        PS_WorldCommunityInfo_Ack_TYPE = 9063,			// 월드 커뮤니티 정조 응답
        PS_NeedRefreshCommunityInfo_Ack_TYPE = 9064,	// 월드 커뮤니티 정보 리프레쉬용 응답
        PS_PartyState_Req_TYPE = 9065,					// 파티비윈 수 조회
        PS_WorldUserClassUpdate_Req_TYPE = 9066,		// 어떤 이유에서인지 몰라도 클래스가 수정되면 월드도 이를 아는것 같고..
        PS_MentoBreak_Ack_TYPE = 9067,					// 네..멘토&멘티 그룹은 어떻게 되나요?
        PS_PvpObserverInfo_Ack_TYPE = 9068,			// PVP 대전 옵져버
        PS_GvgObserverInfo_Ack_TYPE = 9069,			// 공성전 옵져버
        PS_MentoToGeneral_Ack_TYPE = 9070,				// 멘토 -> 일반캐릭
        PS_DeathmatchObserverInfo_Ack_TYPE = 9071,		// 데스매치 옵져버
        /// <summary>
        /// This value sits alone at 9999, away from the codes before it, so it cannot clash with
        /// codes added to the 9000 group.
        /// </summary>
        PS_KEEPALIVE_CHANNEL = 9999,

        // 길드 스킬 버프 에이전트 방식 변경.
        PS_Add_Pc_Guild_Buff_Req_TYPE = 10000,			// 길드 스킬 버프> 적용 추가 요청
        PS_Add_Pc_Guild_Buff_Ack_TYPE = 10001,			// 길드 스킬 버프> 적용 추가 성공 응답
        PS_Remove_Pc_Guild_Buff_Req_TYPE = 10002,		// 길드 스킬 버프 적용 제외 요청
        PS_Remove_Pc_Guild_Buff_Ack_TYPE = 10003,		// 길드 스킬 버프 적용 제외 성공 응답
        PS_Pc_Guild_Buff_List_Ack_TYPE = 10004,		// 길드 스킬 버프 적용 리스트 응답

        PS_Extend_Pc_Guild_Skill_Ack_TYPE = 10005,		// 게임 서버 종료 전 길드 스킬 연장
        PS_Extend_Pc_Guild_Buff_Ack_TYPE = 10006,		// 게임 서버 종료 전 길드 스킬 버프 연장

        PS_Reset_Artisan_Ack_TYPE = 10007,             // 장인의 방 리셋.

        // Mission_Counter 관련
        PS_MissionCounterSystemAttackRateLevel_Ack_TYPE = 13000,

        // IX Automata
        PS_MoveMap_PC_Clone_Req_TYPE = 40001,		// 클론 아이 정보

        // 치팅 유저 적발용 - Packet No가 절대룰은 아님. 추가 사항 3~500정도사이로만 맞춰서 맞춰 놓으면 별문제 없을 것임.
        PS_Detect_Client_Invalid_Action_Ack_TYPE = 59999,		// 스크립트에서 물약 사용 시간등을 너무 빠르게 추가 한다든가 액션 패킷을 너무 빠르게 한다든가 유효하기 못한 액션인 남용등 비정상 동작 체크용

        /// <summary>
        /// Values 59999 to 60001 are set apart near the top of the listed range, away from the
        /// feature blocks.
        /// </summary>
        PS_Exist_Invalid_Process_Ack_TYPE = 60000,		// 스필돈 넘는 설정은 무조건 치트 사용으로 간주하는 점 이용.
        PS_Game_Content_Control_Ack_TYPE = 60001,		// GcConfig.scd.assets 파일 리로드 안하기 위해 만든 요청	
    }
}

/*
 * Field (map) row holding entry limits, sector layout, render distance and a list of
 * per-difficulty NMapLevelInfo settings. Its map type comes from LargeCategory and MiddleCategory
 * in the category base. Each IsMapType* instance method forwards those two codes to a static
 * CheckMapType* test, so callers holding only raw codes get the same answer. Most tests read
 * LargeCategory alone, while the PvP, village and mission variants also check MiddleCategory.
 * CheckValidation rejects a field with no level info, which GetMapLevelInfo indexes by map level.
 */
using FlexFramework.Excel;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
	[Serializable]
    [Table(0)]
    public class JDataInfo_Field : JDataInfo_CategoryBase
	{
		[Serializable]
		public class NMapLevelInfo
		{
			public bool EntryCheck;

			/// <summary>
			/// Defaults: time 13, both weather ranges {-1, -1}, both weather times 13 and a check
			/// interval of 120.
			/// </summary>
			public int EnvironmentTime = 13;

			public int WeatherRate_1;

			public int[] WeatherRangeTime_1 = new int[2]
			{
				-1,
				-1
			};

			public int WeatherRate_2;

			public int[] WeatherRangeTime_2 = new int[2]
			{
				-1,
				-1
			};

			public int WeatherEnvironmentTime_1 = 13;

			public int WeatherEnvironmentTime_2 = 13;

			public string BGMFileName;

			public string EntranceConditionDesc;

			public int EnvironmentCheckInterval = 120;

			public int NeedKillCount;
		}

		public string Note = "";

		public eFieldOrganizerType OrganizerType;

		public bool UsingChannel;

		public int BaseFieldCount;

		public int MaxUser;

		public bool Usable;

		public bool ServiceUsable;

		public int PassCharge;

		public int EnterItemKey;

		public int PartyMemberLimitation;

		public int LevelLimitation;

		public List<int> QuestHistoryCharacterKey = new List<int>();

		public List<NMapLevelInfo> MapLevelInfos = new List<NMapLevelInfo>();

		public float ObjectRenderDistance = 1000f;

		public int ClientSectorNumX = 1;

		public int ClientSectorNumZ = 1;

		public float ServerSectorGapX = 100f;

		public float ServerSectorGapZ = 100f;

		public int BaseHeight;

		public int StartSectorX;

		public int StartSectorZ;

		public override eDataInfoType DataInfoType
		{
			get
			{
				return eDataInfoType.Field;
			}
		}

		/// <summary>
		/// Returns null instead of throwing when the index is out of range. With two entries,
		/// indices 0 and 1 return entries, while -1 and 2 return null.
		/// </summary>
		public NMapLevelInfo GetMapLevelInfo(int iMapLevel)
		{
			if (iMapLevel < 0 || iMapLevel >= MapLevelInfos.Count)
			{
				return null;
			}
			return MapLevelInfos[iMapLevel];
		}

		public bool IsMapTypeCheckSector()
		{
			return CheckMapTypeCheckSector(LargeCategory, MiddleCategory);
		}

		/// <summary>
		/// True for LargeCategory 2, 5, 6 or 7; iMiddle is not read.
		/// </summary>
		public static bool CheckMapTypeCheckSector(int iLarge, int iMiddle)
		{
			if (iLarge != 2 && iLarge != 6 && iLarge != 5)
			{
				return iLarge == 7;
			}
			return true;
		}

		public bool IsMapTypeMissionPlay()
		{
			return CheckMapTypeMissionPlay(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypePartyEnable()
		{
			return CheckMapTypePartyEnable(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeNotAttackAction()
		{
			return CheckMapTypeNotAttackAction(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeReviveNoCoin()
		{
			return CheckMapTypeReviveNoCoin(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeNotCollision()
		{
			return CheckMapTypeNotCollision(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeDropItem()
		{
			return CheckMapTypeDropItem(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeReturnMissionPlay()
		{
			return CheckMapTypeReturnMissionPlay(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeChannel()
		{
			return CheckMapTypeChannel(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeTutorial()
		{
			return CheckMapTypeTutorial(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypePvp()
		{
			return CheckMapTypePvp(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeGvg()
		{
			return CheckMapTypeGvg(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeDeathmatch()
		{
			return CheckMapTypeDeathmatch(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeSurvival()
		{
			return CheckMapTypeSurvival(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeSiege()
		{
			return CheckMapTypeSiege(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeRescue()
		{
			return CheckMapTypeRescue(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeUseNPCList()
		{
			return CheckMapTypeUseNPCList(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeNormalVillage()
		{
			return CheckMapTypeNormalVillage(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeVillage()
		{
			return CheckMapTypeVillage(LargeCategory);
		}

		public bool IsMapTypeGuildHouse()
		{
			return CheckMapTypeGuildHouse(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeRunEvent()
		{
			return CheckMapTypeRunEvent(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeWorkShop()
		{
			return CheckMapTypeWorkShop(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeSendRelay()
		{
			return CheckMapTypeSendRelay(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeMatchMissionPlay()
		{
			return CheckMapTypeMatchMissionPlay(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeHiddenMission()
		{
			return CheckMapTypeHiddenMission(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeCheckTiredValue()
		{
			return CheckMapTypeCheckTiredValue(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeAllowIntrusion()
		{
			return CheckMapTypeAllowIntrusion(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeBattleZone()
		{
			return CheckMapTypeBattleZone(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypeUsePvpInfo()
		{
			return CheckMapTypeUsePvpInfo(LargeCategory, MiddleCategory);
		}

		public bool IsMapTypePvpTraining()
		{
			return CheckMapTypePvpTraining(LargeCategory, MiddleCategory);
		}

		/// <summary>
		/// Needs mission play (large 1 or 3), not tutorial (large 1) and not hidden mission (large
		/// 3, middle 2). So large 3 with middle 0 gives true, and any large 1 or large 3 with
		/// middle 2 gives false.
		/// </summary>
		public bool IsHackCheckMap()
		{
			if (IsMapTypeMissionPlay() && !IsMapTypeTutorial())
			{
				return !IsMapTypeHiddenMission();
			}
			return false;
		}

		/// <summary>
		/// Large 1 or 3.
		/// </summary>
		public static bool CheckMapTypeMissionPlay(int iLarge, int iMiddle)
		{
			if (iLarge != 1)
			{
				return iLarge == 3;
			}
			return true;
		}

		/// <summary>
		/// Large 2 only.
		/// </summary>
		public static bool CheckMapTypePartyEnable(int iLarge, int iMiddle)
		{
			return iLarge == 2;
		}

		/// <summary>
		/// Large 1, 2 or 5; NotCollision and Rescue below use the same set.
		/// </summary>
		public static bool CheckMapTypeNotAttackAction(int iLarge, int iMiddle)
		{
			if (iLarge != 1 && iLarge != 2)
			{
				return iLarge == 5;
			}
			return true;
		}

		/// <summary>
		/// True for every LargeCategory except 3 and 6.
		/// </summary>
		public static bool CheckMapTypeReviveNoCoin(int iLarge, int iMiddle)
		{
			if (iLarge != 3)
			{
				return iLarge != 6;
			}
			return false;
		}

		public static bool CheckMapTypeNotCollision(int iLarge, int iMiddle)
		{
			if (iLarge != 1 && iLarge != 2)
			{
				return iLarge == 5;
			}
			return true;
		}

		/// <summary>
		/// Both branches reduce to LargeCategory == 3.
		/// </summary>
		public static bool CheckMapTypeDropItem(int iLarge, int iMiddle)
		{
			if (iLarge != 3)
			{
				return iLarge == 3;
			}
			return true;
		}

		/// <summary>
		/// Any large 3, or large 4 only with middle 5. For example, 4 with middle 0 gives false.
		/// </summary>
		public static bool CheckMapTypeReturnMissionPlay(int iLarge, int iMiddle)
		{
			if (iLarge != 3 && (iLarge != 4 || iMiddle != 5))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Large 7 with any middle, or large 2 with middle 0.
		/// </summary>
		public static bool CheckMapTypeChannel(int iLarge, int iMiddle)
		{
			if (iLarge != 7)
			{
				return iLarge == 2 && iMiddle == 0;
			}
			return true;
		}

		/// <summary>
		/// Reduces to LargeCategory == 1, so every tutorial map also passes
		/// CheckMapTypeMissionPlay.
		/// </summary>
		public static bool CheckMapTypeTutorial(int iLarge, int iMiddle)
		{
			if (iLarge != 1)
			{
				return iLarge == 1;
			}
			return true;
		}

		/// <summary>
		/// The large 4 family splits by middle: 0 PvP, 1 GvG, 2 survival, 3 deathmatch, 5 PvP
		/// training.
		/// </summary>
		public static bool CheckMapTypePvp(int iLarge, int iMiddle)
		{
			if (iLarge != 4)
			{
				return false;
			}
			return iMiddle == 0;
		}

		public static bool CheckMapTypeGvg(int iLarge, int iMiddle)
		{
			if (iLarge != 4)
			{
				return false;
			}
			return iMiddle == 1;
		}

		public static bool CheckMapTypeDeathmatch(int iLarge, int iMiddle)
		{
			if (iLarge != 4)
			{
				return false;
			}
			return iMiddle == 3;
		}

		public static bool CheckMapTypeSurvival(int iLarge, int iMiddle)
		{
			if (iLarge != 4)
			{
				return false;
			}
			return iMiddle == 2;
		}

		public static bool CheckMapTypeSiege(int iLarge, int iMiddle)
		{
			return iLarge == 6;
		}

		public static bool CheckMapTypeRescue(int iLarge, int iMiddle)
		{
			if (iLarge != 1 && iLarge != 2)
			{
				return iLarge == 5;
			}
			return true;
		}

		/// <summary>
		/// Large 1 or 2.
		/// </summary>
		public static bool CheckMapTypeUseNPCList(int iLarge, int iMiddle)
		{
			if (iLarge != 1)
			{
				return iLarge == 2;
			}
			return true;
		}

		/// <summary>
		/// Large 2 with middle 0; CheckMapTypeVillage takes only the large code and accepts any
		/// large 2.
		/// </summary>
		public static bool CheckMapTypeNormalVillage(int iLarge, int iMiddle)
		{
			if (iLarge == 2)
			{
				return iMiddle == 0;
			}
			return false;
		}

		public static bool CheckMapTypeVillage(int iLarge)
		{
			return iLarge == 2;
		}

		public static bool CheckMapTypeGuildHouse(int iLarge, int iMiddle)
		{
			return iLarge == 5;
		}

		/// <summary>
		/// Large 1, 3 or 4.
		/// </summary>
		public static bool CheckMapTypeRunEvent(int iLarge, int iMiddle)
		{
			if (iLarge != 3 && iLarge != 1 && iLarge != 1)
			{
				return iLarge == 4;
			}
			return true;
		}

		public static bool CheckMapTypeWorkShop(int iLarge, int iMiddle)
		{
			if (iLarge != 2)
			{
				return false;
			}
			return iMiddle == 1;
		}

		/// <summary>
		/// Large 3 or 4.
		/// </summary>
		public static bool CheckMapTypeSendRelay(int iLarge, int iMiddle)
		{
			if (iLarge != 3)
			{
				return iLarge == 4;
			}
			return true;
		}

		/// <summary>
		/// Same condition as CheckMapTypePvp (large 4, middle 0); it has no instance wrapper.
		/// </summary>
		public static bool CheckMapTypeUseItem(int iLarge, int iMiddle)
		{
			if (iLarge != 4)
			{
				return false;
			}
			return iMiddle == 0;
		}

		/// <summary>
		/// Large 3 splits by middle: 0 matched mission (also AllowIntrusion), 2 hidden mission.
		/// </summary>
		public static bool CheckMapTypeMatchMissionPlay(int iLarge, int iMiddle)
		{
			if (iLarge != 3)
			{
				return false;
			}
			return iMiddle == 0;
		}

		public static bool CheckMapTypeHiddenMission(int iLarge, int iMiddle)
		{
			if (iLarge != 3)
			{
				return false;
			}
			return iMiddle == 2;
		}

		/// <summary>
		/// Large 3 with middle 0 or 2; middle 1 gives false.
		/// </summary>
		public static bool CheckMapTypeCheckTiredValue(int iLarge, int iMiddle)
		{
			if (iLarge != 3)
			{
				return false;
			}
			if (iMiddle != 0)
			{
				return iMiddle == 2;
			}
			return true;
		}

		public static bool CheckMapTypeAllowIntrusion(int iLarge, int iMiddle)
		{
			if (iLarge != 3)
			{
				return false;
			}
			return iMiddle == 0;
		}

		public static bool CheckMapTypeBattleZone(int iLarge, int iMiddle)
		{
			return iLarge == 7;
		}

		/// <summary>
		/// True for PvP (4/0), PvP training (4/5) or battle zone (large 7).
		/// </summary>
		public static bool CheckMapTypeUsePvpInfo(int iLarge, int iMiddle)
		{
			if (!CheckMapTypePvp(iLarge, iMiddle) && !CheckMapTypePvpTraining(iLarge, iMiddle))
			{
				return CheckMapTypeBattleZone(iLarge, iMiddle);
			}
			return true;
		}

		public static bool CheckMapTypePvpTraining(int iLarge, int iMiddle)
		{
			if (iLarge != 4)
			{
				return false;
			}
			return iMiddle == 5;
		}

		/// <summary>
		/// Fails when no level info is registered: it writes the logged message and returns false.
		/// Any count of one or more passes.
		/// </summary>
		public override bool CheckValidation()
		{
			if (MapLevelInfos.Count < 1)
			{
				JLogger.Write("[ELEMENT_MAP_LEVEL_INFO]맵의 난이도 정보는 하나 이상 등록 되어야 합니다");
				return false;
			}
			return true;
		}
    }
}

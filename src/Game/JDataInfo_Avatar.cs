/*
 * Character definition row, read through column attributes, classified by LargeCategory,
 * MiddleCategory and SmallCategory codes into a tree of Is* predicates. After deserialization it
 * hashes ActionIndex, creates an empty DefaultStat, parses quest start group keys and pairs resist
 * abnormal type keys with their rates in a dictionary. The action script is looked up by Key on
 * every access; the avatar class is looked up by AvatarClassKey and cached. Evolution links are
 * plain properties that nothing in this class fills.
 */
using FlexFramework.Excel;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zensator.Game
{
	[Serializable]
    [Table(0)]
    public class JDataInfo_Avatar : JDataInfo_CategoryBase
	{
		[Column(6)]
		public int AvatarClassKey;

		[Column(7)]
		public int PreAvatarKey;

		[Column(8)]
		public string ActionFileName;

		[Column(9)]
		public string ActionIndex;

		/// <summary>
		/// Starts at 1 and keeps that value unless the column overwrites it.
		/// </summary>
		[Column(11)]
		public int Level = 1;

		[Column(28)]
		public bool ServerControlable;

		[Column(30)]
		public string Icon;

		[Column(31)]
		public string Desc;

		[Column(10)]
		public int AvatarStatKey;

		[Column(12)]
		public int Exp;

		/// <summary>
		/// OnDeserialized creates this as a fresh JNetData_AvatarStat; nothing in this class copies
		/// stat values into it.
		/// </summary>
		[NonSerialized]
		public JNetData_AvatarStat DefaultStat;

		[Column(13)]
		public eAvatarDamageElementType NormalAttackDamageType;

		[Column(14)]
		public eWeaponMaterialType eWeaponMaterialType;

		[Column(15)]
		public eArmorMaterialType eArmorMaterialType;

		[Column(16)]
		public int BaseSkillGroupKey;

		/// <summary>
		/// Read position by position together with TextAbnormalTypeRates; OnDeserialized pairs the
		/// nth key with the nth rate.
		/// </summary>
		[Column(17)]
		public string TextResistAbnormalTypeKeys;

		[Column(18)]
		public string TextAbnormalTypeRates;

		[NonSerialized]
		public int[] SkillKeys;

		/// <summary>
		/// Built in OnDeserialized from the two text columns above.
		/// </summary>
		[NonSerialized]
		public Dictionary<int, float> ResistAbnormalTypeKeys;

		[Column(26)]
		public string TextQuestStartGroupKeys;

		[NonSerialized]
		public int[] QuestStartGroupKey;

		[Column(19)]
		public int DropGroupKey;

		[Column(20)]
		public int QuestDropGroupKey;

		[Column(21)]
		public int SubDropGroupKey1;

		[Column(22)]
		public int SubDropGroupKey2;

		[Column(23)]
		public int SubDropGroupKey3;

		[Column(24)]
		public int SubDropGroupKey4;

		[Column(27)]
		public int SaleGroupKey;

		/// <summary>
		/// Defaults to 1 when the table does not set it.
		/// </summary>
		[Column(25)]
		public float ItemDropRadius = 1f;

		[Column(29)]
		public int NpcGroupNum;

		[NonSerialized]
		public int ActionIndexHashCode;

		/// <summary>
		/// Cache behind AvatarClass; not serialized.
		/// </summary>
		[NonSerialized]
		protected JDataInfo_AvatarClass _avatarClass;

        public override eDataInfoType DataInfoType
		{
			get
			{
				return eDataInfoType.Avatar;
			}
		}

		/// <summary>
		/// Calls JActionScriptManager.Find with Key on every access, so the result is not cached
		/// here.
		/// </summary>
		public JActionScript ActionScript
		{
			get
			{
				return JActionScriptManager.Find(Key);
			}
		}

		/// <summary>
		/// Looks up the class on first read and caches it; if the lookup yields null, the field
		/// stays null and the next read tries again. The setter replaces the cached value directly.
		/// </summary>
		public JDataInfo_AvatarClass AvatarClass
		{
			get
			{
				if (_avatarClass == null)
				{
					_avatarClass = JGameDataInfoManager.FindAvatarClass(AvatarClassKey);
				}
				return _avatarClass;
			}
			set
			{
				_avatarClass = value;
			}
		}

		/// <summary>
		/// LargeCategory codes tested here are 0 PC, 1 NPC, 2 GMK and 3 pet. Every narrower
		/// predicate below first requires one of these, so a MiddleCategory value alone never
		/// matches.
		/// </summary>
		public bool IsPCCharacter
		{
			get
			{
				return LargeCategory == 0;
			}
		}

		public bool IsNPCCharacter
		{
			get
			{
				return LargeCategory == 1;
			}
		}

		public bool IsGMKCharacter
		{
			get
			{
				return LargeCategory == 2;
			}
		}

		public bool IsPetCharacter
		{
			get
			{
				return LargeCategory == 3;
			}
		}

		/// <summary>
		/// Under NPC (large 1), MiddleCategory 0 means monster, 1 village NPC and 3 event; under
		/// GMK (large 2), 0 means normal, 1 trap, 2 shrine and 3 chest.
		/// </summary>
		public bool IsVillageNPCCharacter
		{
			get
			{
				if (IsNPCCharacter)
				{
					return MiddleCategory == 1;
				}
				return false;
			}
		}

		public bool IsShrineCharacter
		{
			get
			{
				if (IsGMKCharacter)
				{
					return MiddleCategory == 2;
				}
				return false;
			}
		}

		public bool IsMonsterCharacter
		{
			get
			{
				if (IsNPCCharacter)
				{
					return MiddleCategory == 0;
				}
				return false;
			}
		}

		public bool IsChestCharacter
		{
			get
			{
				if (IsGMKCharacter)
				{
					return MiddleCategory == 3;
				}
				return false;
			}
		}

		public bool IsGMKTrapCharacter
		{
			get
			{
				if (IsGMKCharacter)
				{
					return MiddleCategory == 1;
				}
				return false;
			}
		}

		public bool IsGMKNormalCharacter
		{
			get
			{
				if (IsGMKCharacter)
				{
					return MiddleCategory == 0;
				}
				return false;
			}
		}

		public bool IsEventCharacter
		{
			get
			{
				if (IsNPCCharacter)
				{
					return MiddleCategory == 3;
				}
				return false;
			}
		}

		/// <summary>
		/// SmallCategory is read only after the village NPC test: 2 artisan tool, 3 task board, 4
		/// vendor, 10 mailbox. For example, large 1, middle 1, small 4 is a vendor.
		/// </summary>
		public bool IsVillageTaskBoard
		{
			get
			{
				if (IsVillageNPCCharacter)
				{
					return SmallCategory == 3;
				}
				return false;
			}
		}

		public bool IsVillageNPCVendor
		{
			get
			{
				if (IsVillageNPCCharacter)
				{
					return SmallCategory == 4;
				}
				return false;
			}
		}

		/// <summary>
		/// Uses &gt;= rather than ==, so a monster with SmallCategory 3, 4 or higher is a boss, and
		/// 2 is not.
		/// </summary>
		public bool IsMonsterBossCharacter
		{
			get
			{
				if (IsMonsterCharacter)
				{
					return SmallCategory >= 3;
				}
				return false;
			}
		}

		/// <summary>
		/// Within chests, SmallCategory 1 is hidden and 2 is reward.
		/// </summary>
		public bool IsRewardChestCharacter
		{
			get
			{
				if (IsChestCharacter)
				{
					return SmallCategory == 2;
				}
				return false;
			}
		}

		public bool IsHiddenChestCharacter
		{
			get
			{
				if (IsChestCharacter)
				{
					return SmallCategory == 1;
				}
				return false;
			}
		}

		public bool IsArtisanTool
		{
			get
			{
				if (IsVillageNPCCharacter)
				{
					return SmallCategory == 2;
				}
				return false;
			}
		}

		public bool IsMailBox
		{
			get
			{
				if (IsVillageNPCCharacter)
				{
					return SmallCategory == 10;
				}
				return false;
			}
		}

		public int EvolutionLevel { get; set; }

		public List<JDataInfo_Avatar> NextEvolutionAvatars { get; set; }

		/// <summary>
		/// Returns the first entry of NextEvolutionAvatars through the Get extension; nothing in
		/// this class assigns that list.
		/// </summary>
		public JDataInfo_Avatar NextEvolutionAvatar
		{
			get
			{
				return NextEvolutionAvatars.Get(0);
			}
		}

		public JDataInfo_Avatar PrevEvolutionAvatar { get; set; }

		/// <summary>
		/// Gives the same answer as IsMonsterCharacter.
		/// </summary>
		public bool IsDinosaur
		{
			get
			{
				return IsMonsterCharacter;
			}
		}

		public override void OnDeserialized()
		{
			// Runs the base class step before this class adds its own.
			base.OnDeserialized();
			// Hashed as the scripts hash their ActionIndex attributes; 0 (no index) matches only unindexed events.
			ActionIndexHashCode = string.IsNullOrEmpty(ActionIndex) ? 0 : ActionIndex.GetHashCode();
			DefaultStat = new JNetData_AvatarStat();
			ResistAbnormalTypeKeys = new Dictionary<int, float>();
			int[] array = JDataInfo.ParseIntArray(TextResistAbnormalTypeKeys);
			float[] array2 = JDataInfo.ParseFloatArray(TextAbnormalTypeRates);
			// Only as many pairs as the shorter array holds are built. With three keys and two
			// rates, two entries result and the third key is dropped.
			int num = Mathf.Min(array.Length, array2.Length);
			QuestStartGroupKey = JDataInfo.ParseIntArray(TextQuestStartGroupKeys);
			ResistAbnormalTypeKeys.Clear();
			for (int i = 0; i < num; i++)
			{
				// With TryAdd, a repeated key keeps its first rate instead of throwing.
				ResistAbnormalTypeKeys.TryAdd(array[i], array2[i]);
			}
		}
    }
}

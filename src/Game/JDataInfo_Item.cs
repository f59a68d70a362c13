/*
 * Describes one item row of a game data table, mapped to sheet columns by the Table and Column
 * attributes, and answers questions about it from the inherited LargeCategory, MiddleCategory and
 * SmallCategory numbers: its kind, equipment slot, weapon traits and the exchange category codes.
 * Each list of linked data (fixed options, special options, sword trails, script variables) has
 * the same set of find, add and remove helpers over a public list. OnDeserialized turns the option
 * keys read from the sheet into option objects through JGameDataInfoManager, and CheckValidation
 * checks the sheet's rules and logs the first one broken. CheckValidation reads FixedOptionList,
 * so its SaveOption rule only has entries to check once OnDeserialized has filled the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FlexFramework.Excel;
using UnityEngine;

namespace Zensator.Game
{
	/// <summary>
	/// Column numbers are not contiguous (38–41 and 47–49 are absent here), and IconName (55) is
	/// declared before PrefabName (54), so the declaration order does not follow the column order.
	/// </summary>
	[Serializable]
	[Table(0)]
	public class JDataInfo_Item : JDataInfo_CategoryBase
	{
		public override eDataInfoType DataInfoType
		{
			get
			{
				return eDataInfoType.Item;
			}
		}

		/// <summary>
		/// Returns the live list, not a copy, so a caller that changes it changes this item; the
		/// same holds for ItemFixedOptions, DataInfoSpecialOptions, ItemSwordTrails and
		/// ItemDataVars.
		/// </summary>
		public List<string> ItemColors
		{
			get
			{
				return this.ItemColor;
			}
		}

		/// <summary>
		/// A plain cast from the inherited int, so a sheet value with no matching enum member still
		/// converts without error and then fails every named comparison below.
		/// </summary>
		public eItemLargeCategory LargeCategoryItem
		{
			get
			{
				return (eItemLargeCategory)this.LargeCategory;
			}
		}

		public eMiddleCategoryEquipItem MiddleCategoryEquipItem
		{
			get
			{
				return (eMiddleCategoryEquipItem)this.MiddleCategory;
			}
		}

		/// <summary>
		/// Covers InstantUse and DelayUse only; SpecialUse and SubUse items are not consumables by
		/// this test.
		/// </summary>
		public bool IsConsumableItem
		{
			get
			{
				return this.LargeCategoryItem == eItemLargeCategory.InstantUse || this.LargeCategoryItem == eItemLargeCategory.DelayUse;
			}
		}

		public bool IsInstantUseItem
		{
			get
			{
				return this.LargeCategoryItem == eItemLargeCategory.InstantUse;
			}
		}

		public bool IsSpecialUseItem
		{
			get
			{
				return this.LargeCategoryItem == eItemLargeCategory.SpecialUse;
			}
		}

		public bool IsMaterialItem
		{
			get
			{
				return this.LargeCategoryItem == eItemLargeCategory.Material;
			}
		}

		public bool IsQuestItem
		{
			get
			{
				return this.LargeCategoryItem == eItemLargeCategory.Quest;
			}
		}

		public bool IsEquipItem
		{
			get
			{
				return this.LargeCategoryItem == eItemLargeCategory.Equip;
			}
		}

		public bool IsSubUseItem
		{
			get
			{
				return this.LargeCategoryItem == eItemLargeCategory.SubUse;
			}
		}

		public bool IsInstallItem
		{
			get
			{
				return this.LargeCategoryItem == eItemLargeCategory.Install;
			}
		}

		/// <summary>
		/// IsArtisanItem, IsCollectionItem and IsLegacyItem split Install items by middle category
		/// 0, 1 and 2; an Install item with any other middle category passes IsInstallItem but none
		/// of these three.
		/// </summary>
		public bool IsArtisanItem
		{
			get
			{
				return this.LargeCategoryItem == eItemLargeCategory.Install && this.MiddleCategory == 0;
			}
		}

		public bool IsCollectionItem
		{
			get
			{
				return this.LargeCategoryItem == eItemLargeCategory.Install && this.MiddleCategory == 1;
			}
		}

		public bool IsLegacyItem
		{
			get
			{
				return this.LargeCategoryItem == eItemLargeCategory.Install && this.MiddleCategory == 2;
			}
		}

		/// <summary>
		/// An empty UseClassKey lets every class use the item; otherwise the key must appear in it,
		/// so {3, 5} with 4 gives false. The array must not be null, because its Length is read
		/// first.
		/// </summary>
		public bool IsValidClassKey(int avatarClassKey)
		{
			return this.UseClassKey.Length == 0 || this.UseClassKey.Contains(avatarClassKey);
		}

		/// <summary>
		/// A CreatePeriod of 0 counts as unset and becomes 10001; any other value, negatives
		/// included, is returned unchanged.
		/// </summary>
		public int GetCreatePeriod()
		{
			return (this.CreatePeriod != 0) ? this.CreatePeriod : 10001;
		}

		/// <summary>
		/// IsDinoPiece and IsDinoFood are Material items with middle category 0 and 1. Other
		/// Material middle categories are used by the exchange methods: 4–9 for materials and 10–14
		/// for supplies.
		/// </summary>
		public bool IsDinoPiece
		{
			get
			{
				return this.IsMaterialItem && this.MiddleCategory == 0;
			}
		}

		public bool IsDinoFood
		{
			get
			{
				return this.IsMaterialItem && this.MiddleCategory == 1;
			}
		}

		/// <summary>
		/// The same test as "equipment in the HEAD part", so every head item counts as a costume.
		/// </summary>
		public bool IsCostumeItem
		{
			get
			{
				return this.IsEquipItem && this.MiddleCategoryEquipItem == eMiddleCategoryEquipItem.HEAD;
			}
		}

		public eEquipItemSlot EquipItemSlot
		{
			get
			{
				// The middle category names an equipment part only for equipment (a potion's 0 is not HEAD).
				if (!this.IsEquipItem)
					return eEquipItemSlot.PS_CE_NONE;
				switch ((eMiddleCategoryEquipItem)this.MiddleCategory)
				{
				case eMiddleCategoryEquipItem.HEAD:
					return eEquipItemSlot.Head;
				case eMiddleCategoryEquipItem.SHOULDER:
					return eEquipItemSlot.Shoulder;
				case eMiddleCategoryEquipItem.JACKET:
					return eEquipItemSlot.Chest;
				case eMiddleCategoryEquipItem.PANTS:
					return eEquipItemSlot.Leg;
				case eMiddleCategoryEquipItem.GLOVE:
					return eEquipItemSlot.Palm;
				case eMiddleCategoryEquipItem.FOOTWEAR:
					return eEquipItemSlot.Foot;
				case eMiddleCategoryEquipItem.BELT:
					return eEquipItemSlot.Waist;
				case eMiddleCategoryEquipItem.BRACELET:
					return eEquipItemSlot.Wrist;
				case eMiddleCategoryEquipItem.RING:
					return eEquipItemSlot.RightFinger;
				case eMiddleCategoryEquipItem.EARRING:
					return eEquipItemSlot.Ear;
				case eMiddleCategoryEquipItem.NECKLACE:
					return eEquipItemSlot.Neck;
				// All four of these weapon groups share the right hand, and IsTwoHandWeapon is a
				// subset of them. Rings always land on RightFinger.
				case eMiddleCategoryEquipItem.WEAPONML2:
				case eMiddleCategoryEquipItem.WEAPONRG2:
				case eMiddleCategoryEquipItem.WEAPONMLR:
				case eMiddleCategoryEquipItem.WEAPONRGR:
					return eEquipItemSlot.RightHand;
				case eMiddleCategoryEquipItem.WEAPONMLL:
				case eMiddleCategoryEquipItem.WEAPONRGL:
				case eMiddleCategoryEquipItem.ARMORL:
					return eEquipItemSlot.LeftHand;
				}
				return eEquipItemSlot.PS_CE_NONE;
			}
		}

		/// <summary>
		/// Reads the raw MiddleCategory without checking LargeCategory, so a non-equipment item
		/// whose middle category falls in 0–17 still gets a category; check IsEquipItem first.
		/// Example: 8 gives Accessary, 18 gives None.
		/// </summary>
		public eEquipItemCategory EquipCategory
		{
			get
			{
				switch (this.MiddleCategory)
				{
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:
					return eEquipItemCategory.Armor;
				case 6:
				case 7:
				case 8:
				case 9:
				case 10:
					return eEquipItemCategory.Accessary;
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
					return eEquipItemCategory.Weapon;
				}
				return eEquipItemCategory.None;
			}
		}

		/// <summary>
		/// SmallCategory is read as a weapon type only for items whose slot is a hand. That
		/// includes the left-hand armor group, whose SmallCategory is then cast too. Everything
		/// else, including every non-equipment item (slot PS_CE_NONE), gets Fighter.
		/// </summary>
		public eWeaponType WeaponType
		{
			get
			{
				eEquipItemSlot equipItemSlot = this.EquipItemSlot;
				if (eEquipItemSlot.RightHand == equipItemSlot || eEquipItemSlot.LeftHand == equipItemSlot)
				{
					return (eWeaponType)this.SmallCategory;
				}
				return eWeaponType.Fighter;
			}
		}

		/// <summary>
		/// 11–17 is the same range that EquipCategory calls Weapon. IsRightHandWeapon (11–14) and
		/// IsLeftHandWeapon (15–17) split it with no overlap.
		/// </summary>
		public bool IsWeapon
		{
			get
			{
				if (this.LargeCategoryItem == eItemLargeCategory.Equip)
				{
					eMiddleCategoryEquipItem middleCategoryEquipItem = this.MiddleCategoryEquipItem;
					if ((int)middleCategoryEquipItem >= 11 && (int)middleCategoryEquipItem <= 17)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsRightHandWeapon
		{
			get
			{
				if (this.LargeCategoryItem == eItemLargeCategory.Equip)
				{
					int middleCategory = this.MiddleCategory;
					if (middleCategory >= 11 && middleCategory <= 14)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsLeftHandWeapon
		{
			get
			{
				if (this.LargeCategoryItem == eItemLargeCategory.Equip)
				{
					int middleCategory = this.MiddleCategory;
					if (middleCategory >= 15 && middleCategory <= 17)
					{
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Middle categories 12, 14 and 16 are exactly the ones for which CheckValidation demands a
		/// ReqShoot_ItemType.
		/// </summary>
		public bool IsRangeWeapon
		{
			get
			{
				if (this.LargeCategoryItem == eItemLargeCategory.Equip)
				{
					switch (this.MiddleCategory)
					{
					case 12:
					case 14:
					case 16:
						return true;
					}
				}
				return false;
			}
		}

		public bool IsShieldWeapon
		{
			get
			{
				return this.LargeCategoryItem == eItemLargeCategory.Equip && this.MiddleCategory == 17;
			}
		}

		public bool IsTwoHandWeapon
		{
			get
			{
				return this.LargeCategoryItem == eItemLargeCategory.Equip && (this.MiddleCategory == 11 || this.MiddleCategory == 12);
			}
		}

		public bool IsCoupleHand
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Decides from the slot value alone, with the same hand test that WeaponType uses, so it
		/// can be called without an item.
		/// </summary>
		public static bool IsWeaponItem(eEquipItemSlot equipItemType)
		{
			return equipItemType == eEquipItemSlot.RightHand || equipItemType == eEquipItemSlot.LeftHand;
		}

		/// <summary>
		/// The tests run in order and the first match wins. Equipment gives 1; consumable, SubUse,
		/// SpecialUse, or Material with middle category 10–14 gives 2; any other Material gives 3;
		/// Install gives 4; Quest and anything unmatched give 0. Example: Material 12 gives 2,
		/// Material 5 gives 3.
		/// </summary>
		public int GetExchangeItemCategory()
		{
			if (this.IsEquipItem)
			{
				return 1;
			}
			if (this.IsConsumableItem || this.IsSubUseItem || this.LargeCategoryItem == eItemLargeCategory.SpecialUse || (this.LargeCategoryItem == eItemLargeCategory.Material && (this.MiddleCategory == 10 || this.MiddleCategory == 11 || this.MiddleCategory == 12 || this.MiddleCategory == 13 || this.MiddleCategory == 14)))
			{
				return 2;
			}
			if (this.LargeCategoryItem == eItemLargeCategory.Material && this.MiddleCategory != 10 && this.MiddleCategory != 11 && this.MiddleCategory != 12 && this.MiddleCategory != 13 && this.MiddleCategory != 14)
			{
				return 3;
			}
			if (this.IsInstallItem)
			{
				return 4;
			}
			return 0;
		}

		/// <summary>
		/// Buckets UseLevel in steps of ten, with inclusive upper bounds: 0 or below up to 10 gives
		/// 1, 11–20 gives 2, and so on to 41–50, which gives 5. Anything above 50 gives 0, so 35
		/// gives 4 and 51 gives 0.
		/// </summary>
		public int GetExchangeUseLevelCategory()
		{
			if (this.UseLevel <= 10)
			{
				return 1;
			}
			if (this.UseLevel <= 20)
			{
				return 2;
			}
			if (this.UseLevel <= 30)
			{
				return 3;
			}
			if (this.UseLevel <= 40)
			{
				return 4;
			}
			if (this.UseLevel <= 50)
			{
				return 5;
			}
			return 0;
		}

		/// <summary>
		/// LargeCategory is not checked. Middle 17 gives 6 whatever the SmallCategory; 11 needs
		/// SmallCategory 2 to give 5; 13 maps SmallCategory 0, 1 and 4 to 1, 2 and 3; 16 needs
		/// SmallCategory 0 to give 4. Anything else, such as middle 13 with SmallCategory 2, falls
		/// through to 0.
		/// </summary>
		public int GetExchangeWeaponCategory()
		{
			if (this.MiddleCategory == 17)
			{
				return 6;
			}
			if (this.MiddleCategory == 11 && this.SmallCategory == 2)
			{
				return 5;
			}
			if (this.MiddleCategory == 13)
			{
				switch (this.SmallCategory)
				{
				case 0:
					return 1;
				case 1:
					return 2;
				case 4:
					return 3;
				}
			}
			if (this.MiddleCategory == 16 && this.SmallCategory == 0)
			{
				return 4;
			}
			return 0;
		}

		/// <summary>
		/// Returns the middle category plus one for the armor range 0–5 (3 gives 4), and 0
		/// otherwise. LargeCategory is not checked.
		/// </summary>
		public int GetExchangeArmorCategory()
		{
			switch (this.MiddleCategory)
			{
			case 0:
				return 1;
			case 1:
				return 2;
			case 2:
				return 3;
			case 3:
				return 4;
			case 4:
				return 5;
			case 5:
				return 6;
			default:
				return 0;
			}
		}

		/// <summary>
		/// Returns the middle category minus five for the accessory range 6–10 (8 gives 3), and 0
		/// otherwise.
		/// </summary>
		public int GetExchangeAccessaryCategory()
		{
			switch (this.MiddleCategory)
			{
			case 6:
				return 1;
			case 7:
				return 2;
			case 8:
				return 3;
			case 9:
				return 4;
			case 10:
				return 5;
			default:
				return 0;
			}
		}

		/// <summary>
		/// InstantUse gives 1 or 2 for middle 0 or 1, and 0 for any other middle, because that
		/// branch never reaches the checks below. DelayUse and SpecialUse give 5. Material 10/11
		/// gives 3, 12 gives 4 and 13/14 gives 5. SubUse gets 0 here, although
		/// GetExchangeItemCategory puts it in group 2.
		/// </summary>
		public int GetExchangeSupplyCategory()
		{
			if (this.LargeCategoryItem == eItemLargeCategory.InstantUse)
			{
				if (this.MiddleCategory == 0)
				{
					return 1;
				}
				if (this.MiddleCategory == 1)
				{
					return 2;
				}
			}
			else
			{
				if (this.LargeCategoryItem == eItemLargeCategory.DelayUse || this.LargeCategoryItem == eItemLargeCategory.SpecialUse)
				{
					return 5;
				}
				if (this.LargeCategoryItem == eItemLargeCategory.Material)
				{
					if (this.MiddleCategory == 10 || this.MiddleCategory == 11)
					{
						return 3;
					}
					if (this.MiddleCategory == 12)
					{
						return 4;
					}
					if (this.MiddleCategory == 14 || this.MiddleCategory == 13)
					{
						return 5;
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns the middle category minus three for the material range 4–9 (7 gives 4), and 0
		/// otherwise.
		/// </summary>
		public int GetExchangeMaterialCategory()
		{
			switch (this.MiddleCategory)
			{
			case 4:
				return 1;
			case 5:
				return 2;
			case 6:
				return 3;
			case 7:
				return 4;
			case 8:
				return 5;
			case 9:
				return 6;
			default:
				return 0;
			}
		}

		/// <summary>
		/// Returns the middle category plus one for 0–2, the same values that pick artisan,
		/// collection and legacy items, and 0 otherwise.
		/// </summary>
		public int GetExchangeInstallCategory()
		{
			switch (this.MiddleCategory)
			{
			case 0:
				return 1;
			case 1:
				return 2;
			case 2:
				return 3;
			default:
				return 0;
			}
		}

		/// <summary>
		/// Only Material items with middle category 14 qualify. SmallCategory 0, 1 and 2 must pair
		/// with Bow, CrossBow and Cannon; any other requested type gives false.
		/// </summary>
		public bool CheckSubShootType(eShootMaterialType eMaterialType)
		{
			if (this.LargeCategoryItem == eItemLargeCategory.Material && this.MiddleCategory == 14)
			{
				switch (eMaterialType)
				{
				case eShootMaterialType.Bow:
					if (this.SmallCategory == 0)
					{
						return true;
					}
					break;
				case eShootMaterialType.CrossBow:
					if (this.SmallCategory == 1)
					{
						return true;
					}
					break;
				case eShootMaterialType.Cannon:
					if (this.SmallCategory == 2)
					{
						return true;
					}
					break;
				}
			}
			return false;
		}

		/// <summary>
		/// Material middle 13 matches only the Stone type, and SmallCategory plays no part, unlike
		/// the shoot check above.
		/// </summary>
		public bool CheckSubMagicType(eMagicMaterialType eMaterialType)
		{
			return this.LargeCategoryItem == eItemLargeCategory.Material && this.MiddleCategory == 13 && eMaterialType == eMagicMaterialType.Stone;
		}

		/// <summary>
		/// False for Quest and Install items. A Material item gives true only with middle category
		/// 13 or 14, and every other large category gives true.
		/// </summary>
		public bool IsPrintLimitLevel()
		{
			return (this.LargeCategoryItem != eItemLargeCategory.Quest && this.LargeCategoryItem != eItemLargeCategory.Install) && (this.LargeCategoryItem != eItemLargeCategory.Material || this.MiddleCategory == 13 || this.MiddleCategory == 14);
		}

		/// <summary>
		/// The armor range (0–5) and the weapon range (11–17) of equipment count; accessories
		/// (6–10) do not.
		/// </summary>
		public bool IsEquipResource()
		{
			if (this.LargeCategoryItem == eItemLargeCategory.Equip)
			{
				int middleCategory = this.MiddleCategory;
				if ((middleCategory >= 0 && middleCategory <= 5) || (middleCategory >= 11 && middleCategory <= 17))
				{
					return true;
				}
			}
			return false;
		}

		public List<JDataInfo_ItemOption> ItemFixedOptions
		{
			get
			{
				return this.FixedOptionList;
			}
		}

		/// <summary>
		/// Returns -1 when the item is absent. The name and key finders return null when nothing
		/// matches and the first entry when several match.
		/// </summary>
		public int FindFixedOptionIndex(JDataInfo_ItemOption FindData)
		{
			return this.FixedOptionList.FindIndex((JDataInfo_ItemOption x) => x == FindData);
		}

		public JDataInfo_ItemOption FindFixedOption(string strName)
		{
			return this.FixedOptionList.Find((JDataInfo_ItemOption x) => x.Name == strName);
		}

		public JDataInfo_ItemOption FindFixedOption(int iKey)
		{
			return this.FixedOptionList.Find((JDataInfo_ItemOption x) => x.Key == iKey);
		}

		/// <summary>
		/// An index out of range gives null instead of an exception, which lets the ByIndex remover
		/// report false.
		/// </summary>
		public JDataInfo_ItemOption FindFixedOptionByIndex(int iIndex)
		{
			if (iIndex < 0 || iIndex >= this.FixedOptionList.Count)
			{
				return null;
			}
			return this.FixedOptionList[iIndex];
		}

		/// <summary>
		/// Nothing stops duplicates or null from being added.
		/// </summary>
		public void AddFixedOptionData(JDataInfo_ItemOption AddData)
		{
			this.FixedOptionList.Add(AddData);
		}

		/// <summary>
		/// A null argument returns false without touching the list, so the name, key and index
		/// overloads return false when their lookup finds nothing. With duplicates, only the first
		/// matching entry is removed.
		/// </summary>
		public bool RemoveFixedOption(JDataInfo_ItemOption RemoveData)
		{
			return RemoveData != null && this.FixedOptionList.Remove(RemoveData);
		}

		public bool RemoveFixedOption(string strName)
		{
			return this.RemoveFixedOption(this.FindFixedOption(strName));
		}

		public bool RemoveFixedOption(int iKey)
		{
			return this.RemoveFixedOption(this.FindFixedOption(iKey));
		}

		public bool RemvoeFixedOptionByIndex(int iIndex)
		{
			return this.RemoveFixedOption(this.FindFixedOptionByIndex(iIndex));
		}

		public void RemoveAllFixedOptions()
		{
			this.FixedOptionList.Clear();
		}

		public List<JDataInfo_SpecialOption> DataInfoSpecialOptions
		{
			get
			{
				return this.lstSpecialOption;
			}
		}

		/// <summary>
		/// Special options, sword trails and script variables repeat the fixed-option helpers, with
		/// the same -1, null and false results on a miss.
		/// </summary>
		public int FindSpecialOptionIndex(JDataInfo_SpecialOption FindData)
		{
			return this.lstSpecialOption.FindIndex((JDataInfo_SpecialOption x) => x == FindData);
		}

		public JDataInfo_SpecialOption FindSpecialOption(string strName)
		{
			return this.lstSpecialOption.Find((JDataInfo_SpecialOption x) => x.Name == strName);
		}

		public JDataInfo_SpecialOption FindSpecialOption(int iKey)
		{
			return this.lstSpecialOption.Find((JDataInfo_SpecialOption x) => x.Key == iKey);
		}

		public JDataInfo_SpecialOption FindSpecialOptionByIndex(int iIndex)
		{
			if (iIndex < 0 || iIndex >= this.lstSpecialOption.Count)
			{
				return null;
			}
			return this.lstSpecialOption[iIndex];
		}

		public void AddSpecialOptionData(JDataInfo_SpecialOption AddData)
		{
			this.lstSpecialOption.Add(AddData);
		}

		public bool RemoveSpecialOption(JDataInfo_SpecialOption RemoveData)
		{
			return RemoveData != null && this.lstSpecialOption.Remove(RemoveData);
		}

		public bool RemoveSpecialOption(string strName)
		{
			return this.RemoveSpecialOption(this.FindSpecialOption(strName));
		}

		public bool RemoveSpecialOption(int iKey)
		{
			return this.RemoveSpecialOption(this.FindSpecialOption(iKey));
		}

		public bool RemvoeSpecialOptionByIndex(int iIndex)
		{
			return this.RemoveSpecialOption(this.FindSpecialOptionByIndex(iIndex));
		}

		public void RemoveAllSpecialOptions()
		{
			this.lstSpecialOption.Clear();
		}

		public List<JDataInfo_Item.ItemSwordTrail> ItemSwordTrails
		{
			get
			{
				return this.lstSwordTrailInfo;
			}
		}

		public int FindSwordTrailIndex(JDataInfo_Item.ItemSwordTrail FindData)
		{
			return this.lstSwordTrailInfo.FindIndex((JDataInfo_Item.ItemSwordTrail x) => x == FindData);
		}

		/// <summary>
		/// Matches the trail's own Index field, while FindSwordTrailByIndex and
		/// RemvoeSwordTrailByIndex use the position in the list.
		/// </summary>
		public JDataInfo_Item.ItemSwordTrail FindSwordTrail(int iTrailIndex)
		{
			return this.lstSwordTrailInfo.Find((JDataInfo_Item.ItemSwordTrail x) => x.Index == iTrailIndex);
		}

		public JDataInfo_Item.ItemSwordTrail FindSwordTrailByIndex(int iIndex)
		{
			if (iIndex < 0 || iIndex >= this.lstSwordTrailInfo.Count)
			{
				return null;
			}
			return this.lstSwordTrailInfo[iIndex];
		}

		public void AddSwordTrailData(JDataInfo_Item.ItemSwordTrail AddData)
		{
			this.lstSwordTrailInfo.Add(AddData);
		}

		public bool RemoveSwordTrail(JDataInfo_Item.ItemSwordTrail RemoveData)
		{
			return RemoveData != null && this.lstSwordTrailInfo.Remove(RemoveData);
		}

		public bool RemoveSwordTrail(int iTrailIndex)
		{
			return this.RemoveSwordTrail(this.FindSwordTrail(iTrailIndex));
		}

		public bool RemvoeSwordTrailByIndex(int iIndex)
		{
			return this.RemoveSwordTrail(this.FindSwordTrailByIndex(iIndex));
		}

		public void RemoveAllSwordTrails()
		{
			this.lstSwordTrailInfo.Clear();
		}

		public List<JActionScriptVariable> ItemDataVars
		{
			get
			{
				return this.DataVarList;
			}
		}

		public int FindDataVarIndex(JActionScriptVariable FindData)
		{
			return this.DataVarList.FindIndex((JActionScriptVariable x) => x == FindData);
		}

		public JActionScriptVariable FindDataVar(string strName)
		{
			return this.DataVarList.Find((JActionScriptVariable x) => x.Name == strName);
		}

		/// <summary>
		/// Matches the variable's HashCode property, not its position or name.
		/// </summary>
		public JActionScriptVariable FindDataVar(int iHashCode)
		{
			return this.DataVarList.Find((JActionScriptVariable x) => x.HashCode == iHashCode);
		}

		public JActionScriptVariable FindDataVarByIndex(int iIndex)
		{
			if (iIndex < 0 || iIndex >= this.DataVarList.Count)
			{
				return null;
			}
			return this.DataVarList[iIndex];
		}

		public void AddDataVarData(JActionScriptVariable AddData)
		{
			this.DataVarList.Add(AddData);
		}

		public bool RemoveDataVar(JActionScriptVariable RemoveData)
		{
			return RemoveData != null && this.DataVarList.Remove(RemoveData);
		}

		public bool RemoveDataVar(string strName)
		{
			return this.RemoveDataVar(this.FindDataVar(strName));
		}

		public bool RemoveDataVar(int iHashCode)
		{
			return this.RemoveDataVar(this.FindDataVar(iHashCode));
		}

		public bool RemvoeDataVarByIndex(int iIndex)
		{
			return this.RemoveDataVar(this.FindDataVarByIndex(iIndex));
		}

		public void RemoveAllDataVars()
		{
			this.DataVarList.Clear();
		}

		/// <summary>
		/// Without a manager instance it returns at once and both lists stay as they were. Both
		/// loops append without clearing first, so running this twice adds the fixed options again,
		/// while special options already present are skipped.
		/// </summary>
		public override void OnDeserialized()
		{
			if (JGameDataInfoManager.Instance == null)
			{
				return;
			}
            if (!StringExtensions.IsEmpty(this.FixedOptions))
			{
				// Each key parsed from the FixedOptions text is looked up, and unknown keys are
				// silently dropped; a key repeated in the text adds the same option twice.
				foreach (int iKey in JDataInfo.ParseIntArray(this.FixedOptions, null))
				{
					JDataInfo_ItemOption JDataInfo_ItemOption = JGameDataInfoManager.FindItemOption(iKey);
					if (JDataInfo_ItemOption != null)
					{
						this.FixedOptionList.Add(JDataInfo_ItemOption);
					}
				}
			}
			if (this.SpecialOptions != null)
			{
				// Special option keys come from an int array rather than text. Unknown keys are
				// dropped and duplicates are kept out by the Contains check.
				foreach (int iKey2 in this.SpecialOptions)
				{
					JDataInfo_SpecialOption JDataInfo_SpecialOption = JGameDataInfoManager.FindSpecialOption(iKey2);
					if (JDataInfo_SpecialOption != null && !this.lstSpecialOption.Contains(JDataInfo_SpecialOption))
					{
						this.lstSpecialOption.Add(JDataInfo_SpecialOption);
					}
				}
			}
		}

		/// <summary>
		/// Returns false at the first broken rule after logging one message, so the order of the
		/// checks decides which message appears. Passing every rule returns true.
		/// </summary>
		public override bool CheckValidation()
		{
            if (this.LargeCategoryItem == eItemLargeCategory.Equip)
            {
                int middleCategory = this.MiddleCategory;
                if (middleCategory == 12 || middleCategory == 14 || middleCategory == 16)
                {
                    if (this.ReqShoot_ItemType == eShootMaterialType.NONE)
                    {
                        JLogger.Write("[ELEMENT_REQ_ST_MT_TYPE]장거리 무기인 경우,\n발사 소모 아이템 타입을 지정해 줘야 합니다");
                        return false;
                    }
                }
            }

            // Applies to every item, not only equipment, so even a material row needs a durability
            // of 1 or more.
            if (this.Durability < 1)
            {
                JLogger.Write("[ELEMENT_DURABILITY]내구도는 1 이상 이어야 합니다");
                return false;
            }

            // An OverlapType of 1 requires OverrlapNum to be at least 2.
            if (this.OverlapType == 1 && this.OverrlapNum < 2)
            {
                JLogger.Write("[ELEMENT_OVRP_TYPE]충접 타입이 스택인 경우,\n중첩 횟수를 2 이상으로 지정해 줘야 합니다");
                return false;
            }

            // For the Alliance, Ally and All target types, DAR and AplRng must both be at least 1,
            // checked in that order.
            if (this.TargetType == eActionTargetType.Alliance || this.TargetType == eActionTargetType.Ally || this.TargetType == eActionTargetType.All)
            {
                if (this.DAR < 1)
                {
                    JLogger.Write("[ELEMENT_DAR]사용 타입이 서버인 경우,\n사용범위가 1 이상 이어야 합니다");
                    return false;
                }
                if (this.AplRng < 1)
                {
                    JLogger.Write("[ELEMENT_APL_RNG]사용 타입이 서버인 경우,\n적용범위가 1 이상 이어야 합니다");
                    return false;
                }
            }

            // With SaveOption set, every resolved fixed option must have EquipType 4. An empty
            // list passes.
            if (this.SaveOption)
            {
                for (int i = 0; i < this.FixedOptionList.Count; i++)
                {
                    if (this.FixedOptionList[i].EquipType != 4)
                    {
                        JLogger.Write("[ELEMENT_SAVEOPTION]옵션저장의 경우 아이템옵션의 적용타입이 자신단독이어야만 합니다");
                        return false;
                    }
                }
            }

            if (this.RandomItemGroupKey != 0 && this.FixedItemPackageKey != 0)
            {
                JLogger.Write("[ELEMENT_RandomItemGroupKey][랜덤 아이템 그룹] 과 [고정 아이템 패키지] 가 둘다 있으면 안됩니다");
                return false;
            }

            // SaveOption is also refused below grade 3, but only after the EquipType loop above,
            // which is reported first if both fail.
            if (this.Grade < 3)
            {
                if (this.SaveOption)
                {
                    JLogger.Write("[ELEMENT_SAVEOPTION][옵션저장] 은 등급이 3이상인경우에만 사용할수 있습니다");
                    return false;
                }
            }

            // BuyPrice may equal SellPrice but not exceed it.
            if (this.BuyPrice > this.SellPrice)
            {
                JLogger.Write("[ELEMENT_BUY_PRICE]구매가격이 판매가격보다 높습니다");
                return false;
            }
            
			return true;
		}

		public List<int> lstItemOptionKey = new List<int>();

		public List<int> lstSpecialOptionKey = new List<int>();

		/// <summary>
		/// Filled by OnDeserialized from the keys in FixedOptions, and read by CheckValidation.
		/// </summary>
		public List<JDataInfo_ItemOption> FixedOptionList = new List<JDataInfo_ItemOption>();

		/// <summary>
		/// Filled by OnDeserialized from SpecialOptions, with no duplicates.
		/// </summary>
		public List<JDataInfo_SpecialOption> lstSpecialOption = new List<JDataInfo_SpecialOption>();

		public List<JActionScriptVariable> DataVarList = new List<JActionScriptVariable>();

		public List<string> ItemColor = new List<string>();

		[Column(6)]
		public eActionTargetType TargetType;

		[Column(7)]
		public int Grade;

		public string UseActionName;

		[Column(8)]
		public int RarityType;

		[Column(9)]
		public float CoolTime;

		[Column(10)]
		public int DAR;

		[Column(11)]
		public int AplRng;

		[Column(12)]
		public int MinDD;

		[Column(13)]
		public int MaxDD;

		[Column(14)]
		public int MinMD;

		[Column(15)]
		public int MaxMD;

		[Column(16)]
		public int DDV;

		[Column(17)]
		public int MDV;

		[Column(18)]
		public int Durability;

		[Column(19)]
		public int GuardValue;

		[Column(20)]
		public int UseLevel;

		[Column(21)]
		public int LinkAvatarKey;

		/// <summary>
		/// Read by IsValidClassKey, where an empty array means no class restriction.
		/// </summary>
		[Column(22)]
		public int[] UseClassKey;

		[Column(23)]
		public int SocketNum;

		[Column(24)]
		public int BlackStoneSocketNum;

		[Column(25)]
		public int OverlapType;

		/// <summary>
		/// Only constrained when OverlapType is 1, where CheckValidation requires 2 or more.
		/// </summary>
		[Column(26)]
		public int OverrlapNum;

		[Column(27)]
		public eItemBelongType BelongType;

		[Column(28)]
		public bool Sealing;

		[Column(29)]
		public bool Searchable;

		[Column(30)]
		public bool SaveOption;

		[Column(31)]
		public bool Reinforce;

		[Column(32)]
		public bool IsGVGOnly;

		[Column(33)]
		public bool UseableInVillage;

		[Column(34)]
		public bool RemoveConfirm;

		[Column(35)]
		public bool CastDice;

		[Column(36)]
		public int BuyPrice;

		[Column(37)]
		public int SellPrice;

		[Column(42)]
		public int GuildSkillKey;

		[Column(43)]
		public bool IsCashItem;

		[Column(44)]
		public int CreatePeriod;

		[Column(45)]
		public int UsePeriod;

		/// <summary>
		/// Text that JDataInfo.ParseIntArray splits into item option keys, and skipped when empty.
		/// </summary>
		[Column(46)]
		public string FixedOptions;

		/// <summary>
		/// Has no Column attribute, and CheckValidation requires it to be set for range weapons.
		/// </summary>
		public eShootMaterialType ReqShoot_ItemType;

		public int SelectableOptionGroupKey;

		public int RandomOptionGroupKey;

		[Column(50)]
		public int RandomItemGroupKey;

		[Column(51)]
		public int FixedItemPackageKey;

		[Column(52)]
		public string SpecDesc;

		[Column(53)]
		public string Desc;

		[Column(55)]
		public string IconName;

		[Column(54)]
		public string PrefabName;

		/// <summary>
		/// Resolved into lstSpecialOption by OnDeserialized, and skipped when null.
		/// </summary>
		public int[] SpecialOptions;

		public eArmorMaterialType Armor_MaterialType;

		public eWeaponMaterialType Weapon_MaterialType;

		public JDataInfo_Item.ItemEquipMeshInfo EquipMeshInfo;

		public JDataInfo_Item.ItemEquipMeshInfo LeftEquipMeshInfo;

		public string ObjectMeshFile;

		public string ItemHairColor;

		public string ItemHairSpecular;

		public float SpecularIntensity;

		public float WederingRate;

		public float ItemEffectLightIntensity;

		public JDataInfo_Item.ItemEquipEffectInfo EquipEffectInfo;

		public JDataInfo_Item.ItemEquipEffectInfo LeftEquipEffectInfo;

		public string ObjectEffectFile;

		public string DropEffectFile;

		public string DropSoundFile;

		public string InstallBeginSoundFile;

		public string InstallFixSoundFile;

		public string InstallEndSoundFile;

		public string InstallRotationSoundFile;

		public List<JDataInfo_Item.ItemSwordTrail> lstSwordTrailInfo = new List<JDataInfo_Item.ItemSwordTrail>();

		public JDataInfo_ItemSet m_pDataInfoItemSet;

		[Serializable]
		public class ItemSwordTrail
		{
			/// <summary>
			/// The key that FindSwordTrail(int) and RemoveSwordTrail(int) match, as distinct from
			/// the trail's position in lstSwordTrailInfo.
			/// </summary>
			public int Index;

			public float StartPos;

			public float EndPos;

			public int Color;

			public string Texture;
		}

		[Serializable]
		public class ItemEquipMeshInfo
		{
			/// <summary>
			/// Always allocated with three entries, each null until set.
			/// </summary>
			public string[] EquipMeshFile = new string[3];
		}

		[Serializable]
		public class ItemEquipEffectInfo
		{
			/// <summary>
			/// Effect names and effect bone names are allocated with the same 4 by 2 shape.
			/// </summary>
			public string[,] EquipEffectName = new string[4, 2];

			public string[,] EquipEffectBoneName = new string[4, 2];
		}
	}
}

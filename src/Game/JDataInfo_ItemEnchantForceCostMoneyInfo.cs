/*
 * Keeps two independent integer lists, ForceCostMoney and AttrCostMoney, alongside an EquipLevel,
 * and gives each list the same helpers for checking, finding, adding and removing values. Adds
 * refuse a value that is already present, so a list filled only through these helpers stays free
 * of duplicates. Positional lookups return -1 when the index is out of range, and removals return
 * false instead of throwing. Neither list has an initializer here, so both must be assigned before
 * any helper runs.
 */
using System;
using System.Collections.Generic;

namespace Zensator.Game
{
	[Serializable]
	public class JDataInfo_ItemEnchantForceCostMoneyInfo
	{
		/// <summary>
		/// True means the index is outside 0..Count-1. Every positional helper below stops and
		/// fails when this returns true.
		/// </summary>
		private bool CheckForceCostMoneyContainerIndex(int iIndex)
		{
			bool result;
			if (iIndex < 0 || iIndex >= ForceCostMoney.Count)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public bool CheckForceCostMoneyData(int iMoney)
		{
			return ForceCostMoney.Contains(iMoney);
		}

		/// <summary>
		/// Returns -1 when the value is not in the list.
		/// </summary>
		public int FindForceCostMoneyContainerIndex(int iMoney)
		{
			return ForceCostMoney.FindIndex((int x) => x == iMoney);
		}

		/// <summary>
		/// With ForceCostMoney = [100, 200], index 1 gives 200 and index 2 gives -1.
		/// </summary>
		public int FindForceCostMoneyData(int iIndex)
		{
			int result;
			if (CheckForceCostMoneyContainerIndex(iIndex))
			{
				result = -1;
			}
			else
			{
				result = ForceCostMoney[iIndex];
			}
			return result;
		}

		public bool AddForceCostMoneyData(int iAddData)
		{
			bool result;
			if (CheckForceCostMoneyData(iAddData))
			{
				result = false;
			}
			else
			{
				ForceCostMoney.Add(iAddData);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Removes only the first occurrence of the value. RemoveForceCostMoneyData_ContainerIndex
		/// removes by position instead.
		/// </summary>
		public bool RemoveForceCostMoneyData(int iRemoveMoney)
		{
			return ForceCostMoney.Remove(iRemoveMoney);
		}

		public bool RemoveForceCostMoneyData_ContainerIndex(int iIndex)
		{
			bool result;
			if (CheckForceCostMoneyContainerIndex(iIndex))
			{
				result = false;
			}
			else
			{
				ForceCostMoney.RemoveAt(iIndex);
				result = true;
			}
			return result;
		}

		public bool RemoveAll_ForceCostMoney()
		{
			ForceCostMoney.Clear();
			return true;
		}
		
		/// <summary>
		/// Same pattern as the ForceCostMoney helpers above, applied to AttrCostMoney.
		/// </summary>
		private bool CheckAttrCostMoneyContainerIndex(int iIndex)
		{
			bool result;
			if (iIndex < 0 || iIndex >= AttrCostMoney.Count)
			{
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}

		public bool CheckAttrCostMoneyData(int iMoney)
		{
			return AttrCostMoney.Contains(iMoney);
		}

		public int FindAttrCostMoneyContainerIndex(int iMoney)
		{
			return AttrCostMoney.FindIndex((int x) => x == iMoney);
		}

		/// <summary>
		/// With AttrCostMoney = [50], index 0 gives 50 and index 1 or -1 gives -1.
		/// </summary>
		public int FindAttrCostMoneyData(int iIndex)
		{
			int result;
			if (CheckAttrCostMoneyContainerIndex(iIndex))
			{
				result = -1;
			}
			else
			{
				result = AttrCostMoney[iIndex];
			}
			return result;
		}

		public bool AddAttrCostMoneyData(int iAddData)
		{
			bool result;
			if (CheckAttrCostMoneyData(iAddData))
			{
				result = false;
			}
			else
			{
				AttrCostMoney.Add(iAddData);
				result = true;
			}
			return result;
		}

		public bool RemoveAttrCostMoneyData(int iRemoveMoney)
		{
			return AttrCostMoney.Remove(iRemoveMoney);
		}

		public bool RemoveAttrCostMoneyData_ContainerIndex(int iIndex)
		{
			bool result;
			if (CheckAttrCostMoneyContainerIndex(iIndex))
			{
				result = false;
			}
			else
			{
				AttrCostMoney.RemoveAt(iIndex);
				result = true;
			}
			return result;
		}

		public bool RemoveAll_AttrCostMoney()
		{
			AttrCostMoney.Clear();
			return true;
		}

		public int EquipLevel;
		public List<int> ForceCostMoney;
		public List<int> AttrCostMoney;
	}
}

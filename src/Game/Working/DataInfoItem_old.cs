/*
 * Holds item definition data as plain public fields: names, category IDs, capacity, price, level,
 * weight, grade and dropped items, plus an equip-item subclass with prefab names and reinforce
 * arrays. The only logic is CategoryIDMatch, which checks an ID against CategoryIDs.
 */
using UnityEngine;

namespace Zensator.Game.Working
{
    public class JDataInfo_Item_old : JDataInfo
    {

        public long ID
        {
            get;
            set;
        }

        public string Name;
        public string IconName;
        public string PrefabName;
        public string Description;
        private int[] _categoryIndices;
        public int[] CategoryIndices
        {
            //CategoryIDs index
            get { return _categoryIndices; }
            set { _categoryIndices = value; }
        }
        public int[] CategoryIDs = new int[1];
        /// <summary>
        /// Returns true when any entry equals id or is 0, so 0 matches every id. The default
        /// CategoryIDs of {0} therefore matches any id, for example 7, while an empty array matches
        /// none.
        /// </summary>
        public bool CategoryIDMatch(int id)
        {
            for (int i = 0; i < this.CategoryIDs.Length; i++)
            {
                if (this.CategoryIDs[i] == id || this.CategoryIDs[i] == 0)
                {
                    return true;
                }
            }
            return false;
        }
        public float Capacity = float.MaxValue;
        public eItemConstraint _constraint;
        public int _reign_count;
        public int[] _price = new int[4];
        public int _level;
        public int _weight;
        public int _grade;
        public int _capacity;
        public JDataInfo_Item_old[] DroppedItemTypes;
    }
    public class JDataInfo_EquipItem_old : JDataInfo_Item
    {
        public string ItemTypePrefab;
        public string SecondHandPrefab;
        public int _status_code;
        public int _max_reinforce;
        public eItemEquipState _state;
        public long _durability;
        public long[] _item_reinforce = new long[5];
        public int[] _cost_reinforce = new int[4];
    }
}

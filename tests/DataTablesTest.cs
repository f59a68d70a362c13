using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Zensator;
using Zensator.Game;

namespace Tests
{
    public class DataTablesTest : IDisposable
    {
        public void Dispose() => Frames.Reset();

        // The shipped DreamFantasiaTable.xlsx has a second Avatar 1001 row and an Item row with key 0.
        [Fact]
        public void DataTablesStartLoadsTheProjectWorkbookAndFindsRowsByKey()
        {
            JGameDataInfoManager.Instance?.Clear();
            using var run = new SceneRun("DataTables", "--find", "Avatar:1001", "--find", "Item:2001", "--find", "Skill:3001",
                "--find", "Quest:4001", "--find", "Item:NoKeyItem").UntilQuit();

            Assert.Contains("[DataInfo]Loaded " + Application.dataPath + "/Data/41. DreamFantasia/01. DataInfo/DreamFantasiaTable.xlsx", run.Output);
            Assert.Contains("[DataTables] Avatar:1001: JDataInfo_Avatar Key=1001 Name=\"Knight\"", run.Output);
            Assert.Contains("[DataTables] Item:2001: JDataInfo_Item Key=2001 Name=\"ShortSword\" DisplayName=\"Short Sword\"", run.Output);
            Assert.Contains("[DataTables] Skill:3001: JDataInfo_Skill Key=3001 Name=\"Slash\"", run.Output);
            Assert.Contains("[DataTables] Quest:4001: JDataInfo_Quest QuestKey=4001 Title=\"First steps\"", run.Output);
            Assert.Contains("[DataTables] Item:NoKeyItem: not found", run.Output);

            Assert.Equal(1, JGameDataInfoManager.FindAvatar(1001).Level);
            Assert.Equal(eQuestType.Normal, JGameDataInfoManager.FindQuest(4001).QuestType);
            Assert.DoesNotContain(JGameDataInfoManager.GetDataInfos<JDataInfo_Item>(eDataInfoType.Item), item => item.Key == 0);
        }

        // RandomRange(int, int) used to include its maximum, so RandomRange(0, Count) could index past a list's end.
        [Fact]
        public void RandomRangeOfWholeNumbersLeavesOutTheMaximum()
        {
            var drawn = Enumerable.Range(0, 2000).Select(_ => JUtil.RandomRange(0, 3)).Distinct().OrderBy(n => n);
            Assert.Equal(new[] { 0, 1, 2 }, drawn);
            Assert.Equal(4, JUtil.RandomRange(4, 4));
        }

        // A monster group of one monster picks it as JFieldZone_MonsterGroup.SpawnMonster does; the pick used to fall
        // past the end half the time and spawn nothing.
        [Fact]
        public void MonsterGroupOfOneMonsterAlwaysPicksIt()
        {
            JGameDataInfoManager.LoadAll();
            var group = new JDataInfo_FieldZone_MonsterGroup { TextMonsterKeys = "1001" };
            group.OnDeserialized();

            for (int i = 0; i < 50; ++i)
            {
                Assert.Equal("Knight", group.GetMonsterDataInfo(JUtil.RandomRange(0, group.MonsterKeys.Length))?.Name);
            }
        }

        // An armor's force enchant cost used to be read from the socket attribute cost list of its row, here shorter
        // than the force cost list, so the second level threw.
        [Fact]
        public void ForceEnchantCostIsReadFromTheForceCostList()
        {
            JGameDataInfoManager.LoadAll();
            var costs = JGameDataInfoManager.Instance.lstItemEnchantForceCostMoneyInfo;
            var loaded = costs[(int)eItemEnchantForceType.Armor];
            costs[(int)eItemEnchantForceType.Armor] = new() { new JDataInfo_ItemEnchantForceCostMoneyInfo { EquipLevel = 10, ForceCostMoney = new() { 100, 200 }, AttrCostMoney = new() { 5 } } };
            try
            {
                var armor = new JDataInfo_Item { UseLevel = 5 };
                var stone = new JDataInfo_Item { MiddleCategory = 11 };
                Assert.Equal(100, JGameDataInfoManager.FindEnchantCost(armor, stone, 0));
                Assert.Equal(200, JGameDataInfoManager.FindEnchantCost(armor, stone, 1));
            }
            finally
            {
                costs[(int)eItemEnchantForceType.Armor] = loaded;
            }
        }
    }
}

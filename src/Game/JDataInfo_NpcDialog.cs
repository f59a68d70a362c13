/*
 * One row of an NPC dialog table. Each public field is filled from the spreadsheet column given by
 * its Column index, 0 through 10. OnDeserialized is empty, so fields keep their parsed values as
 * read.
 */
using System;
using FlexFramework.Excel;

namespace Zensator.Game
{
    [TableAttribute(0)]
    [Serializable]
    public class JDataInfo_NpcDialog : JDataInfo
    {
        [Column(0)]public long NpcID;
        [Column(1)]public int DialogIndex;
        [Column(2)]public string MapPosition;
        [Column(3)]public string MapDetailPosition;
        [Column(4)]public string Name;
        [Column(5)]public string MainScene;
        [Column(6)]public string MainDialog;
        [Column(7)]public string Condition;
        [Column(8)]public string Button;
        [Column(9)]public string Dialog;
        
        [Column(10)]public string Bubble1;
        
        
        public override void OnDeserialized()
        {
        }
    }
}

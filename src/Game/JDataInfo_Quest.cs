/*
 * Maps one quest row from a table, with fields bound to columns 0 through 20. After loading, it
 * splits the semicolon-separated BaseReward text into BaseRewards, and all other fields stay as
 * loaded.
 */
using System;
using FlexFramework.Excel;

namespace Zensator.Game
{
    [TableAttribute(0)]
    [Serializable]
    public class JDataInfo_Quest : JDataInfo
    
    {
        [Column(0)]public int QuestKey;
        [Column(1)]public int QuestGroup;
        [Column(2)]public eQuestType QuestType;
        [Column(3)]public string Title;
        [Column(4)]public string Desc;
        [Column(5)]public int RepeatTime;
        
        [Column(6)]public long StartNpcID;
        [Column(7)]public int StartNpcDialogIndex;
        [Column(8)]public string StartNpcName;
        [Column(9)]public string AcceptConditions;
        
        [Column(10)]public long CompleteNpcID;
        [Column(11)]public int CompleteNpcDialogIndex;
        [Column(12)]public string CompleteDisplay;
        [Column(13)]public string QuestIcon;
        [Column(14)]public string CompleteCondition;
        
        [Column(15)]public string BaseReward;
        [Column(16)]public string SelectReward;
        
        [Column(17)]public string AcceptDialog;
        [Column(18)]public string NotAcceptDialog;
        [Column(19)]public string ProgressDialog;
        [Column(20)]public string CompleteDialog;        
        
        /// <summary>
        /// Filled by OnDeserialized, not read from a column.
        /// </summary>
        public string[] BaseRewards;
        
        
        public override void OnDeserialized()
        {
            // "10;20" becomes two entries, and a trailing semicolon adds an empty last entry.
            // BaseReward must not be null when this runs.
            BaseRewards = BaseReward.Split(';');
        }
    }
}

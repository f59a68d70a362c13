/*
 * Abstract serializable row for a category table: the Column attributes bind spreadsheet columns 0
 * to 5 to the key, two names and three category levels, which start at -1 rather than 0, and each
 * subclass must report its own eDataInfoType.
 */
namespace Zensator.Game {
    using System;
    using FlexFramework.Excel;
    
    
    [Serializable()]
    [TableAttribute(new int[] {
            0})]
    public abstract class JDataInfo_CategoryBase : Zensator.Game.JDataInfo {
        
        [Column(0)]
        public int Key;
        
        [Column(1)]
        public string Name;
        
        [Column(2)]
        public string DisplayName;
        
        [Column(3)]
        public int LargeCategory = -1;
        
        [Column(4)]
        public int MiddleCategory = -1;
        
        [Column(5)]
        public int SmallCategory = -1;
        
        public abstract eDataInfoType DataInfoType {
            get;
        }
    }
}

// Stand-in for FlexFramework.Excel's [Column] attribute: the 0-based sheet column that fills a field
// or property of a [Table] row type, e.g. [Column(6)].
using System;

namespace FlexFramework.Excel
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
    public class ColumnAttribute : Attribute
    {
        public ColumnAttribute(int index)
        {
            Index = index;
        }

        public int Index { get; }
    }
}

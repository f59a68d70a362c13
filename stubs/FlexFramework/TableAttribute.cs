// Stand-in for FlexFramework.Excel's [Table] attribute: marks a class as the row type of a sheet
// and names the sheet rows (0-based) that are headers rather than data, e.g. [Table(0)].
using System;

namespace FlexFramework.Excel
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(params int[] headerRows)
        {
            HeaderRows = headerRows ?? new int[0];
        }

        public int[] HeaderRows { get; }
    }
}

// Stand-in for FlexFramework.Excel's Table: one sheet of a WorkBook, its rows in sheet order
// (row 0 is the sheet's first line, usually the header).
using System.Collections;
using System.Collections.Generic;

namespace FlexFramework.Excel
{
    public class Table : IEnumerable<Row>
    {
        readonly List<Row> _rows;

        public Table(string name, List<Row> rows)
        {
            Name = name;
            _rows = rows;
        }

        /// <summary>The sheet name.</summary>
        public string Name { get; }

        public int Count => _rows.Count;

        public Row this[int index] => _rows[index];

        public IEnumerator<Row> GetEnumerator() => _rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

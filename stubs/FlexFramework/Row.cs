// Stand-in for FlexFramework.Excel's Row: one line of a sheet, its cells by column index. A column
// past the end of the row reads as an empty cell, as a blank cell on the sheet would.
using System.Collections;
using System.Collections.Generic;

namespace FlexFramework.Excel
{
    public class Row : IEnumerable<Cell>
    {
        static readonly Cell _empty = new Cell(null);

        readonly Cell[] _cells;

        public Row(int index, Cell[] cells)
        {
            Index = index;
            _cells = cells;
        }

        /// <summary>Position of the row on its sheet, 0 for the first line.</summary>
        public int Index { get; }

        public int Count => _cells.Length;

        public Cell this[int column] => (column >= 0 && column < _cells.Length) ? _cells[column] : _empty;

        public IEnumerator<Cell> GetEnumerator() => ((IEnumerable<Cell>)_cells).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

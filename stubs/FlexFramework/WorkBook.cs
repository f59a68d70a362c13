// Stand-in for FlexFramework.Excel's WorkBook (the Flex Excel package is not available here): an .xlsx
// (or .xls) workbook read through ExcelDataReader. Every sheet becomes a Table of Rows of text
// Cells; a WorkBook is indexed by sheet name or position.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ExcelDataReader;

namespace FlexFramework.Excel
{
    public class WorkBook : IEnumerable<Table>
    {
        static bool _encodingRegistered;

        readonly List<Table> _tables = new List<Table>();

        /// <summary>Reads every sheet of the workbook file held in data.</summary>
        public WorkBook(byte[] data)
        {
            if (!_encodingRegistered)
            {
                // ExcelDataReader needs the legacy code pages (e.g. 1252) that .NET does not load by default.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                _encodingRegistered = true;
            }

            using (var stream = new MemoryStream(data, false))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                do
                {
                    var rows = new List<Row>();
                    while (reader.Read())
                    {
                        var cells = new Cell[reader.FieldCount];
                        for (int i = 0; i < cells.Length; ++i)
                            cells[i] = new Cell(reader.GetValue(i));
                        rows.Add(new Row(rows.Count, cells));
                    }
                    _tables.Add(new Table(reader.Name, rows));
                }
                while (reader.NextResult());
            }
        }

        public int Count => _tables.Count;

        public Table this[int index] => _tables[index];

        /// <summary>The sheet with this name (exact match first, then ignoring case); null when there is none.</summary>
        public Table this[string name]
        {
            get
            {
                return _tables.Find(t => t.Name == name)
                    ?? _tables.Find(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
            }
        }

        public IEnumerator<Table> GetEnumerator() => _tables.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

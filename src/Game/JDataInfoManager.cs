using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using FlexFramework.Excel;
using UnityEngine;

namespace Zensator.Game
{
    /// <summary>
    /// Base of the data-table managers. LoadExcelDataInfos fills the tables from the workbook
    /// (ImportExcelDatas, one sheet per table) or, when there is no workbook, from the binary
    /// table file (.jbt) written from it, then links them (OnLoad).
    /// Sheets are bound to row classes by [Table] (the header rows to skip) and [Column(n)]
    /// (the 0-based column of a field), see LoadExcelSheet.
    /// </summary>
    [Serializable]
    public class JDataInfoManager : IDataInfoManager
    {
        #region Instance
        /// <summary>
        /// The loaded manager; a subclass installs itself here before loading.
        /// </summary>
        protected static JDataInfoManager _instance;

        public static JDataInfoManager Instance => _instance;
        #endregion

        #region Load
        /// <summary>
        /// Loads every table: from the workbook when the file exists (in the editor the binary
        /// file is then written from it, so a player build can read it), otherwise from the
        /// binary file. The tables are loaded on top of what the manager holds; Clear empties it.
        /// False when neither file could be read.
        /// </summary>
        public bool LoadExcelDataInfos(string excelFilename, string binaryFilename)
        {
            if (!string.IsNullOrEmpty(excelFilename) && File.Exists(excelFilename))
            {
                var workBook = new WorkBook(File.ReadAllBytes(excelFilename));
                ImportExcelDatas(workBook);
                JLogger.Write("[DataInfo]Loaded " + excelFilename);

                if (Application.isEditor && !string.IsNullOrEmpty(binaryFilename))
                {
                    WriteAllBinaryDataInfos(binaryFilename);
                }
            }
            else if (!string.IsNullOrEmpty(binaryFilename) && File.Exists(binaryFilename))
            {
                CloneDataInfos((JDataInfoManager)ReadAllBinaryDataInfos(binaryFilename));
                JLogger.Write("[DataInfo]Loaded " + binaryFilename);
            }
            else
            {
                JLogger.WriteError("[DataInfo]No data table file: " + excelFilename + " / " + binaryFilename);
                return false;
            }

            OnLoad();
            return true;
        }

        /// <summary>
        /// Reads the rows of one sheet into new T objects, in sheet order. Each field marked
        /// [Column(n)] takes the text of column n: numbers, bool (TRUE/1), enums (name or number),
        /// int[]/List&lt;int&gt;/float[] as delimited text (JDataInfo.ParseIntArray) and Vector3 as
        /// "x,y,z". An empty cell leaves the field as the row's constructor set it (a string, array
        /// or list field without a value becomes "" or empty). The header rows named by T's
        /// [Table] and rows whose bound cells are all empty are skipped. A missing sheet gives an
        /// empty list.
        /// </summary>
        public static List<T> LoadExcelSheet<T>(WorkBook workBook, string sheet) where T : new()
        {
            var result = new List<T>();
            Table table = workBook?[sheet];
            if (table == null)
            {
                JLogger.WriteWarning("[DataInfo]No sheet: " + sheet);
                return result;
            }

            var headerRows = typeof(T).GetCustomAttribute<TableAttribute>(true)?.HeaderRows ?? new int[0];
            var columns = getColumnFields(typeof(T));

            foreach (Row row in table)
            {
                if (Array.IndexOf(headerRows, row.Index) >= 0 || isEmptyRow(row, columns))
                {
                    continue;
                }

                object data = new T();
                foreach (var column in columns)
                {
                    setCell(data, column.Key, row[column.Value]);
                }
                result.Add((T)data);
            }
            return result;
        }

        private static List<KeyValuePair<FieldInfo, int>> getColumnFields(Type type)
        {
            var columns = new List<KeyValuePair<FieldInfo, int>>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var column = field.GetCustomAttribute<ColumnAttribute>(true);
                    if (column != null)
                    {
                        columns.Add(new KeyValuePair<FieldInfo, int>(field, column.Index));
                    }
                }
            }
            return columns;
        }

        private static bool isEmptyRow(Row row, List<KeyValuePair<FieldInfo, int>> columns)
        {
            foreach (var column in columns)
            {
                if (!row[column.Value].IsEmpty && row[column.Value].Text.Trim().Length > 0)
                {
                    return false;
                }
            }
            return true;
        }

        private static void setCell(object data, FieldInfo field, Cell cell)
        {
            Type type = field.FieldType;
            string text = cell.Text.Trim();
            if (text.Length == 0)
            {
                // A blank text or list cell gives "" or an empty list rather than null.
                if (field.GetValue(data) == null && (type == typeof(string) || type.IsArray || type == typeof(List<int>) || type == typeof(List<float>)))
                {
                    field.SetValue(data, type == typeof(string) ? "" : type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Activator.CreateInstance(type));
                }
                return;
            }

            object value;
            if (type == typeof(string))
                value = cell.Text;
            else if (type == typeof(int))
                value = parseLong(text, cell) is long l && l >= int.MinValue && l <= int.MaxValue ? (int)l : cell.AsInt;
            else if (type == typeof(long))
                value = parseLong(text, cell);
            else if (type == typeof(short))
                value = (short)cell.AsInt;
            else if (type == typeof(byte))
                value = (byte)cell.AsInt;
            else if (type == typeof(float))
                value = cell.AsFloat;
            else if (type == typeof(double))
                value = (double)cell.AsFloat;
            else if (type == typeof(bool))
                value = cell.AsBool;
            else if (type.IsEnum)
                value = parseEnum(type, text);
            else if (type == typeof(int[]))
                value = JDataInfo.ParseIntArray(text);
            else if (type == typeof(float[]))
                value = JDataInfo.ParseFloatArray(text);
            else if (type == typeof(List<int>))
                value = new List<int>(JDataInfo.ParseIntArray(text));
            else if (type == typeof(List<float>))
                value = new List<float>(JDataInfo.ParseFloatArray(text));
            else if (type == typeof(Vector3))
            {
                var v = JDataInfo.ParseFloatArray(text);
                value = new Vector3(v.Length > 0 ? v[0] : 0f, v.Length > 1 ? v[1] : 0f, v.Length > 2 ? v[2] : 0f);
            }
            else
            {
                JLogger.WriteError("[DataInfo]Column type not supported: " + field.DeclaringType.Name + "." + field.Name);
                return;
            }
            field.SetValue(data, value);
        }

        private static long parseLong(string text, Cell cell)
        {
            return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long value) ? value : (long)cell.AsFloat;
        }

        /// <summary>
        /// An enum cell holds the member name ("Mission", "A|B" for flags) or its number.
        /// </summary>
        private static object parseEnum(Type type, string text)
        {
            if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out long number))
            {
                return Enum.ToObject(type, number);
            }
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double real))
            {
                return Enum.ToObject(type, (long)real);
            }
            if (Enum.TryParse(type, text.Replace('|', ','), true, out object value))
            {
                return value;
            }
            JLogger.WriteWarning("[DataInfo]Unknown " + type.Name + ": " + text);
            return Enum.ToObject(type, 0);
        }
        #endregion

        #region Overridables
        /// <summary>
        /// Empties the tables.
        /// </summary>
        public virtual void Clear()
        {
        }

        /// <summary>
        /// Fills the tables from the sheets of the workbook.
        /// </summary>
        public virtual void ImportExcelDatas(WorkBook workBook)
        {
        }

        /// <summary>
        /// Runs once the tables are filled, from either file: rows finish themselves and tables
        /// are linked to each other.
        /// </summary>
        public virtual void OnLoad()
        {
        }

        /// <summary>
        /// Takes over the tables of s (a manager read from the binary file).
        /// </summary>
        public virtual void CloneDataInfos(JDataInfoManager s)
        {
        }
        #endregion

        #region Binary (.jbt)
        /// <summary>
        /// Writes the whole manager (every field that is not [NonSerialized], see
        /// JNewSerialization) to filename, creating its folder.
        /// </summary>
        public void WriteAllBinaryDataInfos(string filename)
        {
            var folder = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }

            using (var stream = File.Create(filename))
            using (var writer = new BinaryWriter(stream))
            {
                JNewSerialization.Serialize(writer, this);
            }
        }

        /// <summary>
        /// Reads a manager written by WriteAllBinaryDataInfos: a new object of the type that was
        /// written, which CloneDataInfos then takes the tables from.
        /// </summary>
        public object ReadAllBinaryDataInfos(string filename)
        {
            using (var stream = File.OpenRead(filename))
            using (var reader = new BinaryReader(stream))
            {
                return JNewSerialization.Deserialize(reader);
            }
        }
        #endregion
    }
}

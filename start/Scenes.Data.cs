// Data tables: the tables of the active ProjectName (DreamFantasia unless a game root sets another) loaded as the
// roots load them, and rows looked up by key (or by name) the way the game's code finds them.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using FlexFramework.Excel;
using UnityEngine;
using Zensator.Game;

namespace Start
{
    public static partial class Scenes
    {
        // Each --find "Sheet:Key" (or "Sheet:Name") prints the row found in that table, or "not found".
        static Component DataTables(StartOptions options)
        {
            return Host(async host =>
            {
                JGameDataInfoManager.LoadAll();
                var tables = Enum.GetValues(typeof(eDataInfoType)).Cast<eDataInfoType>()
                    .Where(di => di < eDataInfoType.Max && JGameDataInfoManager.GetDataInfoCount(di) > 0)
                    .Select(di => di + " " + JGameDataInfoManager.GetDataInfoCount(di)).ToList();
                Log("[DataTables] " + JGameBase.ProjectName + " tables: " + (tables.Count > 0 ? string.Join(", ", tables) : "none"));

                foreach (var find in options.Finds)
                {
                    Log("[DataTables] " + find + ": " + findRow(find));
                }
                await host.Frames(1);
            });
        }

        static string findRow(string find)
        {
            var parts = find.Split(':', 2);
            if (parts.Length != 2 || !Enum.TryParse(parts[0], out eDataInfoType di) || di >= eDataInfoType.Max)
            {
                return "no such table (Sheet:Key, e.g. Avatar:1001)";
            }
            JDataInfo row = int.TryParse(parts[1], out int key)
                ? JGameDataInfoManager.Find(di, key)
                : JGameDataInfoManager.Find(di, parts[1]);
            return row == null ? "not found" : describeRow(row);
        }

        // The row's class and its sheet columns that hold a value (blank, zero and false ones left out).
        static string describeRow(object row)
        {
            var fields = row.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .Select(f => (field: f, column: f.GetCustomAttribute<ColumnAttribute>(true)))
                .Where(c => c.column != null)
                .OrderBy(c => c.column.Index);
            var values = fields.Select(c => (c.field.Name, text: valueText(c.field.GetValue(row))))
                .Where(v => v.text != null)
                .Select(v => v.Name + "=" + v.text);
            return row.GetType().Name + " " + string.Join(" ", values);
        }

        static string valueText(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return s.Length == 0 ? null : "\"" + s + "\"";
                case bool b: return b ? "true" : null;
                case Enum e: return Convert.ToInt64(e) == 0 ? null : e.ToString();
                case IConvertible n: return Convert.ToDouble(n) == 0 ? null : Convert.ToString(n, System.Globalization.CultureInfo.InvariantCulture);
                case IEnumerable list:
                    var items = list.Cast<object>().Select(i => Convert.ToString(i, System.Globalization.CultureInfo.InvariantCulture)).ToList();
                    return items.Count == 0 ? null : "[" + string.Join(",", items) + "]";
                default: return value.ToString();
            }
        }
    }
}

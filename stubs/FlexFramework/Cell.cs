// Stand-in for FlexFramework.Excel's Cell: the value of one sheet cell, read as text or converted
// to int, float or bool. An empty cell reads as "", 0, 0 and false.
using System;
using System.Globalization;

namespace FlexFramework.Excel
{
    public class Cell
    {
        readonly object _value;

        public Cell(object value)
        {
            _value = value;
        }

        public bool IsEmpty => _value == null || (_value is string s && s.Length == 0);

        /// <summary>The cell as shown on the sheet; numbers in invariant culture (1, 0.5, 1E-05).</summary>
        public string Text
        {
            get
            {
                switch (_value)
                {
                    case null: return "";
                    case string s: return s;
                    case bool b: return b ? "TRUE" : "FALSE";
                    case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                    case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                    default: return _value.ToString();
                }
            }
        }

        /// <summary>A whole number; a fraction is cut towards zero, text that is not a number gives 0.</summary>
        public int AsInt => (int)AsDouble;

        public float AsFloat => (float)AsDouble;

        /// <summary>TRUE/true, or any nonzero number.</summary>
        public bool AsBool
        {
            get
            {
                if (_value is bool b)
                    return b;
                if (bool.TryParse(Text.Trim(), out b))
                    return b;
                return AsDouble != 0.0;
            }
        }

        double AsDouble
        {
            get
            {
                switch (_value)
                {
                    case null: return 0.0;
                    case bool b: return b ? 1.0 : 0.0;
                    case string s:
                        return double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0.0;
                    case DateTime t: return t.ToOADate();
                    default:
                        return Convert.ToDouble(_value, CultureInfo.InvariantCulture);
                }
            }
        }

        public override string ToString() => Text;
    }
}

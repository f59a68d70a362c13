using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zensator.Game
{
    /// <summary>
    /// Base of every data-table row. A row is filled from its sheet ([Column] fields) or from the
    /// binary table file, then JDataInfoManager.OnLoad calls OnDeserialized so the row can build
    /// what it does not store ([NonSerialized] fields parsed from text columns).
    /// Multi-value cells are delimited text such as "1,2,3" (',', ';' or '|').
    /// </summary>
    [Serializable]
    public class JDataInfo
    {
        /// <summary>
        /// Separators of a multi-value cell when the caller names none.
        /// </summary>
        private static readonly char[] DefaultSeparators = { ',', ';', '|' };

        /// <summary>
        /// Called once the row and its table are loaded.
        /// </summary>
        public virtual void OnDeserialized()
        {
        }

        /// <summary>
        /// A copy of the row that shares its lists and other referenced objects.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// False when the row breaks a rule of its table; the row logs the reason.
        /// </summary>
        public virtual bool CheckValidation()
        {
            return true;
        }

        /// <summary>
        /// Splits delimited text into its non-empty, trimmed parts. Null or blank text gives an
        /// empty array, never null.
        /// </summary>
        private static string[] splitText(string text, char[] separators = null)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return new string[0];
            }

            var parts = text.Split(separators ?? DefaultSeparators, StringSplitOptions.RemoveEmptyEntries);
            var result = new List<string>(parts.Length);
            foreach (var part in parts)
            {
                var trimmed = part.Trim();
                if (trimmed.Length > 0)
                {
                    result.Add(trimmed);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// "1, 2,3" gives {1, 2, 3}. A part that is not a whole number (e.g. "2.0") is read as a
        /// number and cut towards zero; text that is no number at all gives 0.
        /// </summary>
        public static int[] ParseIntArray(string text, char[] separators = null)
        {
            var parts = splitText(text, separators);
            var result = new int[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
            {
                if (!int.TryParse(parts[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out result[i]))
                {
                    result[i] = (int)ParseFloat(parts[i]);
                }
            }
            return result;
        }

        /// <summary>
        /// "0.5,1,2.25" gives {0.5, 1, 2.25} (invariant culture); a part that is no number gives 0.
        /// </summary>
        public static float[] ParseFloatArray(string text, char[] separators = null)
        {
            var parts = splitText(text, separators);
            var result = new float[parts.Length];
            for (int i = 0; i < parts.Length; ++i)
            {
                result[i] = ParseFloat(parts[i]);
            }
            return result;
        }

        /// <summary>
        /// One number in invariant culture ("0.5"); text that is no number gives 0.
        /// </summary>
        protected static float ParseFloat(string text)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0f;
        }
    }
}

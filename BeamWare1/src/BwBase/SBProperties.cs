/*
 * Stores every value as text in a key-sorted map: the typed setters write invariant-culture
 * numbers, and the typed getters parse them back or fall back to the default. saveToString escapes
 * each value onto one line and Base64-encodes the whole; loadFromString reverses this, and
 * ValueEquals compares the stored text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Microsoft.Win32;

namespace BwBase
{
    /// <summary>
    /// A flat set of named values, kept as invariant-culture text. saveToString gives one Base64
    /// string of "key=value" lines, the form the project files store.
    /// </summary>
    public class SBProperties
    {
        /// <summary>
        /// Ordinal sorting makes the saved string depend only on the contents, not on the order in
        /// which values were set.
        /// </summary>
        private SortedDictionary<string, string> values = new SortedDictionary<string, string>(StringComparer.Ordinal);

        public void setValue(string key, string value)
        {
            // A null is stored as an empty string, so getValue then returns "" rather than the
            // default.
            values[key] = value ?? "";
        }

        public void setValue(string key, int value)
        {
            setValue(key, value.ToString(CultureInfo.InvariantCulture));
        }

        public void setValue(string key, float value)
        {
            // "R" keeps enough digits for the text to parse back to the same number.
            setValue(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public void setValue(string key, double value)
        {
            setValue(key, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public string getValue(string key, string defaultValue)
        {
            string value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        /// <summary>
        /// A missing key, or text that is no number, gives the default.
        /// </summary>
        public int getValue(string key, int defaultValue)
        {
            double value;
            // Rounding lets number text written by the float or double setters be read as an int;
            // Math.Round rounds halves to even, so "2.5" gives 2 and "2.6" gives 3.
            return TryGet(key, out value) ? (int)Math.Round(value) : defaultValue;
        }

        public float getValue(string key, float defaultValue)
        {
            double value;
            return TryGet(key, out value) ? (float)value : defaultValue;
        }

        public double getValue(string key, double defaultValue)
        {
            double value;
            return TryGet(key, out value) ? value : defaultValue;
        }

        private bool TryGet(string key, out double value)
        {
            value = 0;
            string text;
            return values.TryGetValue(key, out text)
                && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        public string saveToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in values)
            {
                // The backslash is doubled before newlines are escaped, so a value holding a
                // backslash followed by n comes back as those two characters and not as a newline.
                sb.Append(pair.Key).Append('=').Append(pair.Value.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r")).Append('\n');
            }
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(sb.ToString()));
        }

        /// <summary>
        /// Replaces all values with those of a string made by saveToString; text that is not of
        /// that form throws.
        /// </summary>
        public void loadFromString(string data)
        {
            string text = Encoding.UTF8.GetString(Convert.FromBase64String(data));
            // Filling a new map and swapping it in last leaves the old values untouched when a
            // line throws; a later duplicate key overwrites an earlier one.
            SortedDictionary<string, string> loaded = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (string line in text.Split('\n'))
            {
                if (line.Length == 0)
                    continue;
                // The key ends at the first '=', so a value may itself contain '='.
                int eq = line.IndexOf('=');
                if (eq < 0)
                    throw new FormatException("Invalid property line: " + line);
                loaded[line.Substring(0, eq)] = Unescape(line.Substring(eq + 1));
            }
            values = loaded;
        }

        private static string Unescape(string value)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                // A backslash before any other character yields that character, and a final lone
                // backslash is kept.
                if (c == '\\' && i + 1 < value.Length)
                {
                    char n = value[++i];
                    sb.Append(n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Same keys with the same values; a null set is never equal.
        /// </summary>
        public bool ValueEquals(SBProperties other)
        {
            if (other == null || other.values.Count != values.Count)
                return false;
            foreach (KeyValuePair<string, string> pair in values)
            {
                string value;
                // Values are compared as text, so "1.0" and "1" differ.
                if (!other.values.TryGetValue(pair.Key, out value) || value != pair.Value)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Writes every value as a string value under HKEY_CURRENT_USER\subKey.
        /// </summary>
        public void saveToRegistry(string subKey)
        {
            // Names already under the key that this set lacks are left in place.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(subKey))
            {
                foreach (KeyValuePair<string, string> pair in values)
                {
                    key.SetValue(pair.Key, pair.Value);
                }
            }
        }
    }
}

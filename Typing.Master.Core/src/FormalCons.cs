using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Typing.Master.Core
{
    /// <summary>
    /// Fixed values of the program: where its database lives, its language, and the map from
    /// keyboard key names to the text each key types on a US keyboard.
    /// </summary>
    public static class FormalCons
    {
        /// <summary>
        /// The program's folder in the user's local application data.
        /// </summary>
        public static readonly string DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TypingMaster");

        public static readonly string ConnectionString = "Data Source=" + Path.Combine(DataFolder, "TypingMaster.db");

        public const string CULTURE = "en-US";
        public const string TWO_LETTER_ISO_LANGUAGE_NAME = "en";
        public const string API_LANGUAGE = "English";

        /// <summary>
        /// Substitution alphabet for CustomEncode: the n-th of A–Z, 0–9 becomes the n-th here.
        /// </summary>
        public const string replacer = "Q7W3E9R1T5Y2U8I4O6P0ASDFGHJKLZXCVBNM";

        /// <summary>
        /// Key name (as the keyboard's x:Names) to the text it types. Shifted characters carry
        /// the Shift of the other hand before the key: "LeftShift|D1" types "!".
        /// </summary>
        public static readonly Dictionary<string, string> NextCharValue = BuildNextCharValue();

        /// <summary>
        /// Length of the longest text in NextCharValue.
        /// </summary>
        public static int MaxLengthChar => NextCharValue.Values.Max(o => o.Length);

        /// <summary>
        /// The text of a key name, or null when the map has none.
        /// </summary>
        public static string GetValueForKey(string key)
        {
            return key != null && NextCharValue.TryGetValue(key, out string value) ? value : null;
        }

        private static Dictionary<string, string> BuildNextCharValue()
        {
            var map = new Dictionary<string, string> { { "Space", " " } };
            const string leftHand = "QWERTASDFGZXCVB";
            for (char c = 'A'; c <= 'Z'; c++)
            {
                map.Add(c.ToString(), char.ToLower(c).ToString());
                map.Add((leftHand.Contains(c) ? "RightShift|" : "LeftShift|") + c, c.ToString());
            }
            // Key, unshifted text, shifted text; keys left of 6 are shifted with the right hand.
            string[,] keys =
            {
                { "Oem3", "`", "~" }, { "D1", "1", "!" }, { "D2", "2", "@" }, { "D3", "3", "#" },
                { "D4", "4", "$" }, { "D5", "5", "%" }, { "D6", "6", "^" }, { "D7", "7", "&" },
                { "D8", "8", "*" }, { "D9", "9", "(" }, { "D0", "0", ")" }, { "OemMinus", "-", "_" },
                { "OemPlus", "=", "+" }, { "OemOpenBrackets", "[", "{" }, { "Oem6", "]", "}" },
                { "Oem5", "\\", "|" }, { "Oem1", ";", ":" }, { "OemQuotes", "'", "\"" },
                { "OemComma", ",", "<" }, { "OemPeriod", ".", ">" }, { "OemQuestion", "/", "?" }
            };
            for (int i = 0; i < keys.GetLength(0); i++)
            {
                map.Add(keys[i, 0], keys[i, 1]);
                map.Add((i < 6 ? "RightShift|" : "LeftShift|") + keys[i, 0], keys[i, 2]);
            }
            return map;
        }
    }
}

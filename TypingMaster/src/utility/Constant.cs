using System.Collections.Generic;
using Typing.Master.Core;

namespace TypingMaster.utility
{
    /// <summary>
    /// The program's own values; what the core already holds is passed on from FormalCons.
    /// </summary>
    public static class Constant
    {
        public static string ConnectionString => FormalCons.ConnectionString;

        /// <summary>
        /// Index of the Lessons page's open tab, kept while the user moves between pages.
        /// </summary>
        public static int SelectedLesson { get; set; }

        public static Dictionary<string, string> NextCharValue => FormalCons.NextCharValue;

        public static string replacer => FormalCons.replacer;

        public static int GetMaxLengthChar() => FormalCons.MaxLengthChar;

        public static string GetValueForKey(string key) => FormalCons.GetValueForKey(key);
    }
}

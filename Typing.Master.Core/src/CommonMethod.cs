using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows.Input;

namespace Typing.Master.Core
{
    public static class CommonMethod
    {
        /// <summary>
        /// True when an input language with this two-letter code is installed.
        /// </summary>
        public static bool IsKeyBoardInstalled(string twoLetterIso)
        {
            var languages = InputLanguageManager.Current?.AvailableInputLanguages;
            return languages != null && languages.OfType<System.Globalization.CultureInfo>().Any(o => o.TwoLetterISOLanguageName == twoLetterIso);
        }

        /// <summary>
        /// The pressed key's entry in the map: its name, with "LeftShift|" or "RightShift|" before
        /// it while either Shift is down, and the text it types; default when the map has none.
        /// Keys are read by their place on the keyboard whether or not the layout is installed.
        /// </summary>
        public static KeyValuePair<string, string> GetKeyNameAndValue(this KeyEventArgs e, Dictionary<string, string> map, bool isKeyBoardInstalled)
        {
            string name = e.GetKey();
            string[] candidates = (e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0
                ? new[] { "LeftShift|" + name, "RightShift|" + name }
                : new[] { name };
            string found = candidates.FirstOrDefault(map.ContainsKey);
            return found == null ? default : new KeyValuePair<string, string>(found, map[found]);
        }

        /// <summary>
        /// The pressed key's name as the keyboard names it. Some keys have several names
        /// (OemSemicolon and Oem1); the one the keyboard uses is returned.
        /// </summary>
        public static string GetKey(this KeyEventArgs e)
        {
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            return FormalCons.NextCharValue.Keys.Select(o => o.Split('|').Last())
                .FirstOrDefault(o => Enum.TryParse(o, out Key named) && named == key) ?? key.ToString();
        }

        /// <summary>
        /// True for Shift and the other modifiers, which are held for the next key, not typed.
        /// </summary>
        public static bool IsModifier(this KeyEventArgs e)
        {
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            return key is Key.LeftShift or Key.RightShift or Key.LeftCtrl or Key.RightCtrl or Key.LeftAlt or Key.RightAlt or Key.CapsLock;
        }

        /// <summary>
        /// Posts a registration to the maker's server. A failure is logged, never thrown.
        /// </summary>
        public static void PostKey(string key, string info, string language, string email)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
                var form = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    { "key", key }, { "info", info }, { "language", language }, { "email", email }
                });
                client.PostAsync(GlobalCons.REGISTER_URL, form).GetAwaiter().GetResult().EnsureSuccessStatusCode();
            }
            catch (Exception ex)
            {
                GlobalExtensionMethod.WriteLog(ex.Message, "@@ PostKey--", GlobalCons.REGISTER_URL);
            }
        }
    }
}

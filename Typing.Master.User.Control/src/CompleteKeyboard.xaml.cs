using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Typing.Master.Core;
using static Typing.Master.Core.FormalCons;

namespace TypingMasterUserControl.Controls
{
    /// <summary>
    /// Interaction logic for CompleteKeyboard.xaml
    /// </summary>
    public partial class CompleteKeyboard : UserControl
    {
        public CompleteKeyboard()
        {
            InitializeComponent();
        }

        public StackPanel GridKeyboard => gridKeyboard;

        public Grid KeyboardAndHandGrid => keyboardAndHandGrid;

        public void ReloadHand()
        {
            gridKeyboard.Children.ChangeBackColor();
            leftHandControl.ResetColor();
            rightHandControl.ResetColor();
        }
        /// <summary>
        /// Repaints from a clean state so only the next key and finger stay lit. IsChecked.Value
        /// throws if the box is in the indeterminate state.
        /// </summary>
        public void KeyboardHighLight(CheckBox ChkOffKeyboard,string NextChar)
        {
            // it is for entered on text box but the condition is if low visiblity off then keyboard highlighted
            if (ChkOffKeyboard.IsChecked.Value)
            {
                ReloadHand();
                NextChar.ResetButtonColor(gridKeyboard,Brushes.GreenYellow);
                HandelFinger(NextChar);
            }
        }
        public void HandelFinger(string NextChar)
        {
            if (!string.IsNullOrEmpty(NextChar))
            {
                // A piped value names two keys, held key first and pressed key second. Both parts
                // go to both hands; which fingers light is up to the hand controls.
                if (NextChar.Contains("|"))
                {
                    var keyList=NextChar.Split('|');
                    this.leftHandControl.FingerHighlighter(keyList[0]);
                    this.leftHandControl.FingerHighlighter(keyList[1]);
                    this.rightHandControl.FingerHighlighter(keyList[0]);
                    this.rightHandControl.FingerHighlighter(keyList[1]);
                }
                else
                {
                    this.leftHandControl.FingerHighlighter(NextChar);
                    this.rightHandControl.FingerHighlighter(NextChar);
                }
            }
        }
        /// <summary>
        /// Every call counts one mistake, whatever the key.
        /// </summary>
        public void WrongButtonPressed(string key,bool isMusic,string nextChar="")
        {
            WorkbookViewModel.WrongCount++;

            if (isMusic)
                SystemSounds.Hand.Play();
            key.ResetButtonColor_v2(gridKeyboard,Brushes.Tomato );
        }

        /// <summary>
        /// Key names are mapped to their displayed text. An unmapped typed key is reported by its
        /// raw name, while an unmapped required key is reported as null.
        /// </summary>
        private static void GetWrongTypedChar(string typedKey,string requiredKey)
        {
            string alternativeText = FormalCons.GetValueForKey(typedKey);
            string actualText = FormalCons.GetValueForKey(requiredKey);
            string WrongChar = alternativeText ?? typedKey;
            TypingReport.WrongChar(WrongChar, actualText);
        }

        /// <summary>
        /// A correct press is left unhandled so it reaches the text box. Every other press is
        /// marked handled and swallowed.
        /// </summary>
        public void HandleKey(KeyEventArgs e, string NextChar, WorkbookDTO workbookDTO, bool isPipedKey = false)
        {
            Key requiredKey;
            Key? secondRequiredKey = null;

            if (isPipedKey)
            {
                // Split the key into two parts
                var keyComponents = NextChar.Split('|');
                // For "X|Y", X must already be held down and Y is the key whose press arrives.
                requiredKey = EnumHelpers<Key>.Convert(keyComponents[1]);
                secondRequiredKey = EnumHelpers<Key>.Convert(keyComponents[0]);
            }
            else
            {
                requiredKey = EnumHelpers<Key>.Convert(NextChar);
            }

            bool isModifierKeyPressed = IsModifierKeyDown(e);

            if (isPipedKey)
            {
                // Start handling the pipe logic

                if (!isModifierKeyPressed)
                {
                    // Without Shift, RightAlt or LeftCtrl down, the press is swallowed and no
                    // mistake is counted.
                    e.Handled = true;
                    return;
                }

                // Check for the second key requirement
                if (secondRequiredKey != null &&
                    (!e.KeyboardDevice.IsKeyDown(secondRequiredKey.Value) || e.Key != requiredKey))
                {
                    // The target key with another modifier held than the required one is a mistake.
                    if (e.Key == requiredKey)
                    {
                        e.Handled = true;
                        HandleWrongKey(e, NextChar);
                        return;
                    }
                    // The modifiers are excluded so that pressing them never counts as the target
                    // key. Pressing the expected modifier itself is not counted as wrong, because
                    // its name is a part of NextChar.
                    CheckAndHandleKey(e, requiredKey, NextChar, new List<Key> { Key.LeftShift, Key.RightShift, Key.RightAlt });
                    return;
                }
            }
            else
            {
                // Handling non-pipe key
                if (isModifierKeyPressed)
                {
                    // Any modifier held during a plain key counts as a mistake, even if the key
                    // itself matches.
                    e.Handled = true;
                    HandleWrongKey(e, NextChar);
                    return;
                }
                CheckAndHandleKey(e, requiredKey, NextChar);
            }
        }



        // Helper function to check if a modifier key is pressed
        public static bool IsModifierKeyDown(KeyEventArgs e)
        {
            // LeftAlt and RightCtrl are not checked here.
            return e.KeyboardDevice.IsKeyDown(Key.RightShift) || e.KeyboardDevice.IsKeyDown(Key.LeftShift) ||
                   e.KeyboardDevice.IsKeyDown(Key.RightAlt) || e.KeyboardDevice.IsKeyDown(Key.LeftCtrl);
        }

        public void CheckAndHandleKey(KeyEventArgs e, Key targetKey, string NextChar,List<Key> excludedKeys=null)
        {
            if(excludedKeys==null)
            {
                excludedKeys = new List<Key>();
            }    
            if (excludedKeys.Contains(e.Key) || e.Key != targetKey)
            {
                // This is a case-insensitive test on key names. A key whose name is one of the
                // "|"-separated parts of NextChar is swallowed without being counted.
                if (!NextChar.ToLower().Split('|').Contains(e.Key.ToString().ToLower()))
                    HandleWrongKey(e, NextChar);
                e.Handled = true;
            }
        }

        // Helper function to handle wrong key presses
        private void HandleWrongKey(KeyEventArgs e, string expectedKey)
        {
            WrongButtonPressed(e.Key.ToString(), GlobalDatabase.Music.IsChecked.Value, expectedKey);
            GetWrongTypedChar(e.Key.ToString(), expectedKey);
        }

        /// <summary>
        /// Each step consumes at least one character, so the loop ends. Empty text gives an empty
        /// list. If "ab" is a value in NextCharValue, "abc" splits into "ab" and "c".
        /// </summary>
        public List<string> ButtonFindNextWord(string text)
        {
            List<string> result = new List<string>();
            int index = 0;

            while (index < text.Length)
            {
                string substring = text.Substring(index);
                string matchedCharacter = FindLongestMatchingCharacter(substring);
                index += matchedCharacter.Length;
                result.Add(matchedCharacter);
            }
            return result;
        }

        private string FindLongestMatchingCharacter(string text)
        {
            // A single character is always returned as its own token.
            if (text.Length == 1)
                return TryGetCharacterValue(text) ?? text;

            // Loop through possible substring lengths, starting with the max length
            for (int length = Math.Min(FormalCons.MaxLengthChar, text.Length); length >= 1; length--)
            {
                string candidate = text.Substring(0, length);
                string matchedCharacter = TryGetCharacterValueFromSubstring(candidate);

                if (matchedCharacter != null)
                {
                    return matchedCharacter; // Immediately return if a match is found
                }
            }

            return text[0].ToString(); // Fallback to the first character
        }


        private string TryGetCharacterValueFromSubstring(string substring)
        {
            // Try to find a match in the dictionary
            var matchedEntry = FormalCons.NextCharValue.FirstOrDefault(o => o.Value == substring);

            // A missing match gives a default entry whose Key is null. Entries with an empty key
            // are also treated as no match.
            return !string.IsNullOrEmpty(matchedEntry.Key) ? matchedEntry.Value : null;
        }

        // Helper method to find a match for the text
        private string TryGetCharacterValue(string text)
        {

            return !string.IsNullOrEmpty(FormalCons.NextCharValue.FirstOrDefault(o => o.Value == text).Key) ? text : null;
        }
    }
}

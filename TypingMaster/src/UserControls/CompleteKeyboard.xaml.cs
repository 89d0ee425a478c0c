using System;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TypingMaster.utility;
using Typing.Master.Core;
using static Typing.Master.Core.TypingReport;
using static Typing.Master.Core.GlobalConstant;
using static Typing.Master.Core.GlobalDatabase;

namespace TypingMaster.UserControls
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

        #region Public Method

        public void ReloadHand()
        {
            gridKeyboard.Children.ChangeBackColor();
            leftHandControl.ResetColor();
            rightHandControl.ResetColor();
        }

        public void KeyboardHighLight(CheckBox ChkOffKeyboard, string NextChar)
        {
            if ((bool)ChkOffKeyboard.IsChecked)
            {
                // Previous highlights are cleared first so only the current key and finger stay
                // lit.
                ReloadHand();
                NextChar.ResetButtonColor(gridKeyboard, Brushes.GreenYellow);
                HandelFinger(NextChar);
            }
        }

        public void HandelFinger(string NextChar)
        {
            if (!string.IsNullOrEmpty(NextChar))
            {
                if (NextChar.Contains("|"))
                {
                    // For "LeftShift|D1", both LeftShift and D1 are offered to each hand.
                    var dualChar = NextChar.Split(new char[] { '|' });
                    leftHandControl.FingerHighlighter(dualChar[0]);
                    leftHandControl.FingerHighlighter(dualChar[1]);
                    rightHandControl.FingerHighlighter(dualChar[0]);
                    rightHandControl.FingerHighlighter(dualChar[1]);
                }
                else
                {
                    leftHandControl.FingerHighlighter(NextChar);
                    rightHandControl.FingerHighlighter(NextChar);
                }
            }
        }

        public async void WrongButtonPressed(string key, bool isMusic, bool isKeyboard, string nextChar = "")
        {
            // The error count rises even when sound and keyboard feedback are both off.
            WorkbookViewModel.WrongCount++;
            if (isMusic)
                SystemSounds.Hand.Play();
            if (!isKeyboard)
                return;
            // Button x:Names in the XAML match Key enum names (D1, OemMinus), so e.Key.ToString()
            // lines up with a button.
            key.ResetButtonColor(gridKeyboard, Brushes.Tomato);
            // The method is async void, so the caller continues while the red flash lasts 500 ms.
            await Task.Delay(500);
            // If the wrong key is also the next expected one, it goes back to green instead of the
            // default colour.
            if (key == nextChar)
                key.ResetButtonColor(gridKeyboard, Brushes.GreenYellow);
            else
                key.ResetButtonColor(gridKeyboard, EllipseColorBrush);
        }
        #endregion

        #region Private Method
        private static void GetWrongTypedChar(string typedKey, string requiredKey)
        {
            var typedChar = Constant.GetValueForKey(typedKey);
            var requiredChar = Constant.GetValueForKey(requiredKey);
            // A key with no mapped character is logged by its raw Key name.
            if (typedChar == null) { typedChar = typedKey; }
            WrongChar(typedChar, requiredChar);
        }


        /// <summary>
        /// Handles the key press event and validates it against the expected character.
        /// </summary>
        /// <param name="e">The key event args.</param>
        /// <param name="NextChar">The expected character or characters.</param>
        /// <param name="workbookDTO">The workbook DTO.</param>
        /// <param name="isPipedKey">Indicates if the expected key is a piped key.</param>
        public void HandleKey(KeyEventArgs e, string NextChar, WorkbookDTO workbookDTO, bool isPipedKey = false)
        {
            Key targetKey;
            Key? modifierKey = null;

            if (isPipedKey)
            {
                var keys = NextChar.Split('|');
                targetKey = EnumHelpers<Key>.Convert(keys[1]);
                modifierKey = EnumHelpers<Key>.Convert(keys[0]);
            }
            else
            {
                targetKey = EnumHelpers<Key>.Convert(NextChar);
            }

            // In "LeftShift|D1" form the modifier comes first and the target key second.
            var isModifierKeyDown = IsModifierKeyDown(e);

            if (isPipedKey)
            {
                // Ignore piped keys until a modifier key is pressed
                if (!isModifierKeyDown)
                {
                    e.Handled = true;
                    return;
                }

                // Ensure the correct modifier and target keys are pressed
                if (modifierKey.HasValue && (!e.KeyboardDevice.IsKeyDown(modifierKey.Value) || e.Key != targetKey))
                {
                    // The target key with another modifier held than the required one is wrong.
                    if (e.Key == targetKey)
                    {
                        e.Handled = true;
                        HandleWrongKey(e, NextChar, workbookDTO);
                        return;
                    }
                    // Shift and RightAlt presses land here too. When the pressed key's name is a
                    // part of NextChar (LeftShift for "LeftShift|D1") it is swallowed but not
                    // counted as wrong.
                    CheckAndHandleKey(e, targetKey, NextChar, workbookDTO, new List<Key> { Key.LeftShift, Key.RightShift, Key.RightAlt });
                }
            }
            else
            {
                // An unpiped character typed with any modifier held counts as wrong, even when the
                // key itself matches.
                if (isModifierKeyDown)
                {
                    e.Handled = true;
                    HandleWrongKey(e, NextChar, workbookDTO);
                    return;
                }
                CheckAndHandleKey(e, targetKey, NextChar, workbookDTO);
            }
        }

        /// <summary>
        /// Determines if any modifier key is down.
        /// </summary>
        /// <param name="e">The key event args.</param>
        /// <returns>True if any modifier key is down, otherwise false.</returns>
        public static bool IsModifierKeyDown(KeyEventArgs e)
        {
            return e.KeyboardDevice.IsKeyDown(Key.RightShift) ||
                   e.KeyboardDevice.IsKeyDown(Key.LeftShift) ||
                   e.KeyboardDevice.IsKeyDown(Key.RightAlt) ||
                   e.KeyboardDevice.IsKeyDown(Key.LeftCtrl);
        }

        public void CheckAndHandleKey(KeyEventArgs e, Key targetKey, string NextChar, WorkbookDTO workbookDTO, List<Key> excludedKeys = null)
        {
            if (excludedKeys == null)
                excludedKeys = new List<Key>();

            // A press matching the target is left unhandled so the text input still receives it.
            if (excludedKeys.Contains(e.Key) || e.Key != targetKey)
            {
                // This is a case-insensitive test of the Key name against the "|"-separated
                // parts of NextChar.
                if (!NextChar.ToLower().Split('|').Contains(e.Key.ToString().ToLower()))
                {
                    HandleWrongKey(e, NextChar, workbookDTO);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Handles incorrect key presses.
        /// </summary>
        /// <param name="e">The key event args.</param>
        /// <param name="expectedKey">The expected key.</param>
        /// <param name="workbookDTO">The workbook DTO.</param>
        private void HandleWrongKey(KeyEventArgs e, string expectedKey, WorkbookDTO workbookDTO)
        {
            WrongButtonPressed(e.Key.ToString(), Music.IsChecked.Value, workbookDTO.isKeyboardInUse, expectedKey);
            GetWrongTypedChar(e.Key.ToString(), expectedKey);
        }


        #endregion
    }
}

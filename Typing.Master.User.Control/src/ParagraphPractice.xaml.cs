/*
 * Runs a paragraph typing drill: the lesson text is shown in CenterTextBlock and the learner
 * retypes it into ParagraphInputTextBox. After each change to the input, FindNextWord looks up the
 * lesson text at the input's length in FormalCons.NextCharValue and stores the expected key and
 * value, which drive the on-screen keyboard highlight. PreviewKeyDown rejects and logs any key
 * whose mapped value differs from RequiredValue, and KeyDown inserts the mapped value itself when
 * no system keyboard for the language is installed. Setup waits for UserControl_Loaded, which
 * needs a nonzero rendered width before calling Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Typing.Master.Core;


namespace TypingMasterUserControl.Controls
{
    public partial class ParagraphPractice : UserControl
    {
        public ParagraphPractice()
        {
            InitializeComponent();

            GlobalDatabase globalDatabase = new GlobalDatabase(FormalCons.ConnectionString);
            // The stored setting is read once here but applied only when the control loads,
            // through UpdateFont.
            fontSize = Convert.ToInt32(globalDatabase.GetSetting(AllSetting.FontSize.ToString()));
        }

        /// <summary>
        /// Key name of the next expected character, used to colour its keyboard button and show its
        /// finger.
        /// </summary>
        private string NextChar = string.Empty;
        /// <summary>
        /// Text that key must produce; PreviewKeyDown and KeyDown compare each mapped keystroke
        /// against it.
        /// </summary>
        private string RequiredValue = string.Empty;
        /// <summary>
        /// Set on load; when true, KeyDown does nothing and the system keyboard types the
        /// characters.
        /// </summary>
        private bool isKeyBoardInstalled = false;

        private int fontSize = 0;

        private void ParagraphInputTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            string RightWordTyped = ParagraphInputTextBox.Text;
            // Load's clearing of the box is no keystroke.
            if (RightWordTyped.Length > 0)
                TypingReport.TotalWordTyped++;
            
            // Input equal to the whole lesson text marks the lesson as over.
            if (RightWordTyped == CenterTextBlock.Text)
            {
                LessonList.IsLessonOver = true;
            }
            FindNextWord();
        }

        private void FindNextWord()
        {
            // Tries the longest span first, so a multi-character value in NextCharValue wins over
            // its first character alone; for example, a matching two-character value is chosen
            // before the single character is tried.
            for (int length = FormalCons.MaxLengthChar; length >= 1; length--)
            {
                // Skips lengths that would run past the end of the lesson text, which would make
                // Substring throw.
                if (!string.IsNullOrEmpty(CenterTextBlock.Text)&& ParagraphInputTextBox.Text.Length + length <= CenterTextBlock.Text.Length)
                {
                    string maxChar = CenterTextBlock.Text.Substring(ParagraphInputTextBox.Text.Length, length);

                    if (FormalCons.NextCharValue.Any(o => o.Value == maxChar))
                    {
                        KeyValuePair<string, string> NextCharSpecial = FormalCons.NextCharValue.FirstOrDefault(o => o.Value == maxChar);
                        if (!string.IsNullOrEmpty(NextCharSpecial.Key))
                        {
                            NextChar = NextCharSpecial.Key;
                            RequiredValue = NextCharSpecial.Value;
                            KeyboardHighLight();
                            return;
                        }

                        NextChar = string.Empty;
                        RequiredValue = string.Empty;
                    }
                }
            }
        }

        public void KeyboardHighLight()
        {
            // Resets the hand display before the new key is coloured and its finger is shown.
            ucCompleteKeyboard.ReloadHand();
            NextChar.ResetButtonColor(ucCompleteKeyboard.gridKeyboard, Brushes.GreenYellow);
            ucCompleteKeyboard.HandelFinger(NextChar);
        }

        public void Load()
        {
            ParagraphInputTextBox.Text = "";
            CenterTextBlock.Text = "";
            CenterTextBlock.Text = LessonList.SelectedLesson.Content;

            ParagraphInputTextBox.IsEnabled = true;

            // Sets the first expected key and highlight for the new lesson text.
            FindNextWord();
            ParagraphInputTextBox.Focus();
        }

        public void ToggleParagraphTextBox()
        {
            // Toggling pauses or resumes typing; focus returns only when the box is re-enabled.
            ParagraphInputTextBox.IsEnabled = !ParagraphInputTextBox.IsEnabled;
            if (ParagraphInputTextBox.IsEnabled)
                ParagraphInputTextBox.Focus();
        }

        private void ParagraphInputTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys that reach here have already passed the check in PreviewKeyDown.
            if (!isKeyBoardInstalled)
            {
                KeyValuePair<string, string> NextCharSpecial = e.GetKeyNameAndValue(FormalCons.NextCharValue, false);
                if (!string.IsNullOrEmpty(NextCharSpecial.Key))
                {
                    if (NextCharSpecial.Value == RequiredValue)
                    {
                        // Appends the mapped value rather than the raw key and moves the caret to
                        // the end; the append raises TextChanged, which moves on to the next
                        // expected key.
                        ParagraphInputTextBox.AppendText(NextCharSpecial.Value);
                        ParagraphInputTextBox.CaretIndex = ParagraphInputTextBox.Text.Length;
                    }
                    else
                    {
                        e.Handled = true;
                    }
                }
                // Always marks the key handled, so the raw keystroke never reaches the box as
                // well.
                e.Handled = true;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizing uses the rendered width, so nothing is set up while that width is still zero.
            if (RenderSize.Width != 0)
            {
                // Both text controls are made 20 units narrower than the control.
                ParagraphInputTextBox.Width = RenderSize.Width - 20;
                CenterTextBlock.Width = RenderSize.Width - 20;

                ParagraphInputTextBox.SetCulture(FormalCons.CULTURE);
                isKeyBoardInstalled = CommonMethod.IsKeyBoardInstalled(FormalCons.TWO_LETTER_ISO_LANGUAGE_NAME);
                UpdateFont(fontSize);
                Load();
            }
        }
        public void UpdateFont(int size)
        {
            ParagraphInputTextBox.FontSize = size;
            CenterTextBlock.FontSize = size;
        }

        /// <summary>
        /// Runs before KeyDown. Shift and the other modifiers pass, as they are held for the next
        /// key, not typed. Any other key that is unmapped or not the required value is swallowed
        /// and logged as wrong, so KeyDown only sees the correct key.
        /// </summary>
        private void ParagraphInputTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.IsModifier())
                return;
            KeyValuePair<string, string> NextCharSpecial = e.GetKeyNameAndValue(FormalCons.NextCharValue, false);
            if (string.IsNullOrEmpty(NextCharSpecial.Key) || NextCharSpecial.Value != RequiredValue)
            {
                e.Handled = true;
                // The pressed key's name is logged together with the value that was expected, for
                // the typing report.
                string keyName = e.GetKey();
                ucCompleteKeyboard.WrongButtonPressed(keyName, GlobalDatabase.Music.IsChecked.Value, "");
                TypingReport.WrongChar(keyName, RequiredValue);
            }
        }
    }
}

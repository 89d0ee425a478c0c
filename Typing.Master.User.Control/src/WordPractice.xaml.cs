/*
 * Runs a word-typing drill on a lesson: Load splits the selected lesson's content into words and
 * shows the previous, current and next word in three text blocks. Each change in the input box is
 * checked against the current word. A correct prefix is kept, a full match moves to the next word,
 * and a wrong character is reported and removed again. After each key release, FindNextWord finds
 * the key that produces the next expected text and highlights it on the on-screen keyboard. Load
 * must run before any input, because the handlers index into words.
 */
namespace TypingMasterUserControl.Controls
{
    using System;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Typing.Master.Core;

    public partial class WordPractice : UserControl
    {
        #region Private Memeber
        /// <summary>
        /// Filled by Load and indexed by every handler, so it stays null until the control has
        /// loaded.
        /// </summary>
        private string[] words;
        /// <summary>
        /// Position of the current word. It reaches words.Length once the last word is typed, and
        /// the handlers check for that before indexing.
        /// </summary>
        private int currentWordIndex = 0;
        /// <summary>
        /// Key name from FormalCons.NextCharValue whose value matches the upcoming text. It keeps
        /// its old value when no entry matches.
        /// </summary>
        private string NextChar = string.Empty;
        /// <summary>
        /// Set on Loaded. While false, KeyDown maps each key itself and blocks the TextBox's own
        /// input.
        /// </summary>
        private bool isKeyBoardInstalled = false;
        #endregion
        public WordPractice()
        {
            InitializeComponent();
        }
        private void InputTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

            string currentInput = InputTextBox.Text;
            // Only changes that add text count, so Clear and the removal of a rejected character
            // are not counted as keystrokes.
            if (e.Changes.Sum(c => c.AddedLength - c.RemovedLength) > 0)
                TypingReport.TotalWordTyped++;
            // An ordinal prefix test, so "ca" against "cat" waits for more input. The empty input
            // left by Clear is a prefix of any word, so that second event does nothing here.
            if (currentWordIndex < words.Length && words[currentWordIndex].StartsWith(currentInput, StringComparison.Ordinal))
            {
                if (currentInput == words[currentWordIndex])
                {
                    currentWordIndex++;
                    InputTextBox.Clear();

                    // At the end the center block keeps the last word, the side blocks are blanked
                    // and input is disabled until Load runs again.
                    if (currentWordIndex >= words.Length)
                    {
                        LessonList.IsLessonOver = true;
                        LeftTextBlock.Text = "";
                        RightTextBlock.Text = "";
                        InputTextBox.IsEnabled = false;
                    }
                    else
                    {
                        UpdateDisplayText();
                    }
                }
            }
            else
            {
                if (currentInput.Length > 0 && currentWordIndex < words.Length)
                {
                    ucCompleteKeyboard.WrongButtonPressed(currentInput.LastOrDefault().ToString().ToUpper(), GlobalDatabase.Music.IsChecked.Value, string.Empty);
                    // Typed one by one, the input is a correct prefix plus one wrong character, so
                    // the expected character sits at the same position in the current word. Input
                    // longer than the word is set against the word's last character.
                    TypingReport.WrongChar(currentInput.LastOrDefault().ToString(), words[currentWordIndex][Math.Min(currentInput.Length, words[currentWordIndex].Length) - 1].ToString());
                    // Setting Text fires this handler again. Once the shortened input is a prefix
                    // of the word, the mistake is not recorded twice.
                    InputTextBox.Text = currentInput.Substring(0, currentInput.Length - 1);
                    InputTextBox.CaretIndex = InputTextBox.Text.Length; // Adjust the caret position as needed
                }
            }
        }

        /// <summary>
        /// Callers must keep currentWordIndex inside words. The Any check only covers a lesson with
        /// no usable words, which Load would otherwise index at 0.
        /// </summary>
        private void UpdateDisplayText()
        {
            if (words.Any())
            {
                if (currentWordIndex > 0)
                {
                    LeftTextBlock.Text = words[currentWordIndex - 1];
                }
                else
                {
                    LeftTextBlock.Text = "";
                }
                CenterTextBlock.Text = words[currentWordIndex];
                if (currentWordIndex < words.Length - 1)
                {
                    RightTextBlock.Text = words[currentWordIndex + 1];
                }
                else
                {
                    RightTextBlock.Text = "";
                }
            }
        }

        private void FindNextWord()
        {
            // Tries the longest slice first, down to one character, so a multi-character entry
            // wins over a shorter one. With input "ca" and center "cat", the slices start at
            // position 2.
            for (int index = FormalCons.MaxLengthChar; index >= 1; index--)
            {
                if (!string.IsNullOrEmpty(CenterTextBlock.Text) && InputTextBox.Text.Length + index <= CenterTextBlock.Text.Length)
                {
                    string current = CenterTextBlock.Text.Substring(InputTextBox.Text.Length, index);
                    if (FormalCons.NextCharValue.Any(o => o.Value == current))
                    {
                        var matchedEntry = FormalCons.NextCharValue.FirstOrDefault(o => o.Value == current);
                        if (!string.IsNullOrEmpty(matchedEntry.Key))
                        {
                            NextChar = matchedEntry.Key;
                            KeyboardHighLight();
                            return;
                        }
                        // An entry with an empty key clears NextChar, and the loop goes on to try
                        // shorter slices.
                        NextChar = string.Empty;
                    }
                }
            }
        }
        public void KeyboardHighLight()
        {
            // The hand is reloaded first, so that only the new key and finger are shown.
            ucCompleteKeyboard.ReloadHand();
            GlobalExtensionMethod.ResetButtonColor(NextChar, ucCompleteKeyboard.gridKeyboard, Brushes.GreenYellow);
            ucCompleteKeyboard.HandelFinger(NextChar);
        }
        private void WordPracticePage_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            InputTextBox.SetCulture(FormalCons.CULTURE);
            Load();
            isKeyBoardInstalled = CommonMethod.IsKeyBoardInstalled(FormalCons.TWO_LETTER_ISO_LANGUAGE_NAME);
        }
        public void Load()
        {
            currentWordIndex = 0;
            InputTextBox.Text = "";
            LeftTextBlock.Text = "";
            RightTextBlock.Text = "";
            CenterTextBlock.Text = "";
            // Splits on single spaces and drops pieces shorter than two characters. "a cat  sat"
            // gives ["cat", "sat"], because the empty piece and "a" are removed.
            words = LessonList.SelectedLesson.Content.Split(new char[] { ' ' }).Where(o => o.Length > 1).ToArray();
            UpdateDisplayText();
            InputTextBox.IsEnabled = true;
            FindNextWord();
            InputTextBox.Focus();
        }

        public void ToggleWordsTextBox()
        {
            InputTextBox.IsEnabled = !InputTextBox.IsEnabled;
            if (InputTextBox.IsEnabled)
                InputTextBox.Focus();
        }

        private void InputTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (!isKeyBoardInstalled)
            {
                var data = CommonMethod.GetKeyNameAndValue(e, FormalCons.NextCharValue, false);
                if (!string.IsNullOrEmpty(data.Key))
                {
                    InputTextBox.AppendText(data.Value);
                    InputTextBox.CaretIndex = InputTextBox.Text.Length;
                }
                // Every key is marked handled, unmapped ones too, so only mapped text reaches the
                // box. AppendText still raises TextChanged.
                e.Handled = true;
            }
        }

        private void InputTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyUp comes after the TextChanged for the key, so the lookup sees the updated input.
            FindNextWord();
        }
    }
}

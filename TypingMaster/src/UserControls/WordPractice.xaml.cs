/*
 * Word drill that splits the selected lesson into words, shows the previous, current and next
 * word, and checks the text box against the current word. A change that keeps the box a prefix of
 * the current word is accepted; a complete word advances the index and clears the box, while a
 * wrong character is reported, flashed on the on-screen keyboard and removed. After each accepted
 * change FindNextWord works out the next expected key and highlights it and its finger on the
 * shared keyboard. Load must run before typing, since it sets the words and the keyboard reference
 * the handlers use.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Typing.Master.Core;
using TypingMaster.utility;

namespace TypingMaster.UserControls
{
    public partial class WordPractice : UserControl
    {
        /// <summary>
        /// Key name taken from Constant.NextCharValue for the next expected text; empty when the
        /// matched entry has no key.
        /// </summary>
        private string NextChar = string.Empty;
        private string[] words;
        private int currentWordIndex;
        private CompleteKeyboard ucCompleteKeyboard;
        /// <summary>
        /// When false, KeyDown types characters itself from the key map instead of leaving them to
        /// the system layout.
        /// </summary>
        private bool isKeyBoardInstalled;
        public WordPractice()
        {
            InitializeComponent();
        }

        private void InputTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Counts the text changes that add text, not the ones this handler causes by clearing
            // or trimming the box.
            if (e.Changes.Sum(c => c.AddedLength - c.RemovedLength) > 0)
                TypingReport.TotalWordTyped += 1;
            string typedText = InputTextBox.Text;
            // Ordinal comparison, so the typed text must equal the start of the word character for
            // character, with no culture rules.
            if (currentWordIndex < words.Length && words[currentWordIndex].StartsWith(typedText, StringComparison.Ordinal))
            {
                if (typedText == words[currentWordIndex])
                {
                    currentWordIndex++;
                    // Clear re-enters this handler with an empty box, which the prefix test
                    // accepts without advancing the index.
                    InputTextBox.Clear();

                    if (currentWordIndex >= words.Length)
                    {
                        LessonList.IsLessonOver = true;
                        this.LeftTextBlock.Text = "";
                        this.RightTextBlock.Text = "";
                        InputTextBox.IsEnabled = false;
                    }
                    else
                    {
                        UpdateDisplayText();
                    }
                }
                FindNextWord();
            }
            else
            {
                if (typedText.Length > 0)
                {
                    ucCompleteKeyboard.WrongButtonPressed(typedText.Last().ToString().ToUpper(), GlobalDatabase.Music.IsChecked.Value, true, "");
                    // Compares the typed character with the expected one at the same position,
                    // clamped to the word's last character; typing cax for cat compares x with t.
                    TypingReport.WrongChar(typedText.Last().ToString(), words[currentWordIndex][Math.Min(typedText.Length, words[currentWordIndex].Length) - 1].ToString());
                    // Removing the wrong character re-enters this handler with the shortened text,
                    // which matches again.
                    InputTextBox.Text = typedText.Substring(0, typedText.Length - 1);
                    InputTextBox.CaretIndex = InputTextBox.Text.Length;

                }
            }
        }

        private void UpdateDisplayText()
        {
            if(words.Any())
            {
                if(currentWordIndex > 0)
                {
                    this.LeftTextBlock.Text = words[currentWordIndex - 1];
                }
                else
                {
                    this.LeftTextBlock.Text = "";
                }

                this.CenterTextBlock.Text = words[currentWordIndex];

                // The last word has no successor, so the right block is blanked instead of
                // indexing past the end.
                if(currentWordIndex < words.Length -1)
                {
                    this.RightTextBlock.Text = words[currentWordIndex + 1];
                }
                else
                {
                    this.RightTextBlock.Text = "";
                }
            }
        }

        private void FindNextWord()
        {
            // Tries substrings from the longest key-map value length down to one character, taken
            // at the position of the next untyped character, so a longer mapped sequence is chosen
            // before its first character alone.
            for (int length = Constant.GetMaxLengthChar(); length >= 1; length--)
            {
                // Skips lengths that would run past the end of the current word; if no length
                // matches, NextChar and the highlight stay as they were.
                if (!string.IsNullOrEmpty(this.CenterTextBlock.Text) && (this.InputTextBox.Text.Length + length <= this.CenterTextBlock.Text.Length))
                {
                    string maxChar = this.CenterTextBlock.Text.Substring(InputTextBox.Text.Length, length);
                    if (Constant.NextCharValue.Any(o => o.Value == maxChar))
                    {
                        var matchedEntry = Constant.NextCharValue.FirstOrDefault(o => o.Value == maxChar);
                        if (!string.IsNullOrEmpty(matchedEntry.Key))
                        {
                            NextChar = matchedEntry.Key;
                        }
                        else
                        {
                            NextChar = string.Empty;
                        }
                        // The first, longest match is the next key.
                        KeyboardHighLight();
                        return;
                    }
                }
            }
        }

        public void KeyboardHighLight()
        {
            // Does nothing until Load has taken the shared keyboard control.
            if (ucCompleteKeyboard != null)
            {
                ucCompleteKeyboard.ReloadHand();
                this.NextChar.ResetButtonColor(ucCompleteKeyboard.gridKeyboard, Brushes.GreenYellow);
                ucCompleteKeyboard.HandelFinger(NextChar);
            }
        }

        private void WordPracticePage_Loaded(object sender, RoutedEventArgs e)
        {
            GlobalExtensionMethod.SetCulture(InputTextBox, FormalCons.CULTURE);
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
            // Splitting on single spaces and keeping pieces longer than one character drops both
            // the empty pieces left by repeated spaces and one-letter words: a cat  sat gives cat
            // and sat.
            words = LessonList.SelectedLesson.Content.Split(' ').Where(o => o.Length > 1).ToArray(); 
            UpdateDisplayText();
            // as gives null when the shared control is not a CompleteKeyboard, and
            // KeyboardHighLight checks for that.
            ucCompleteKeyboard = GlobalDatabase.CompleteKeyboard as CompleteKeyboard;
            InputTextBox.IsEnabled = true;
            FindNextWord();
            InputTextBox.Focus();
            return;
        }

        public void ToggleWordsTextBox()
        {
            // Enabling also returns focus to the box so typing resumes without a click.
            InputTextBox.IsEnabled = !InputTextBox.IsEnabled;
            if(InputTextBox.IsEnabled)
            {
                InputTextBox.Focus();
            }
        }

        private void InputTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (!isKeyBoardInstalled)
            {
                // Every key is marked handled here, mapped or not; AppendText raises TextChanged,
                // so mapped keys go through the same word check as typed ones.
                var value = e.GetKeyNameAndValue(Constant.NextCharValue, false);
                if (!string.IsNullOrEmpty(value.Key))
                {
                    InputTextBox.AppendText(value.Value);
                    InputTextBox.CaretIndex = InputTextBox.Text.Length;
                }
                e.Handled = true;
            }
        }
    }
}

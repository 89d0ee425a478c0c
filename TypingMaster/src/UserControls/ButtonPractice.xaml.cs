/*
 * Runs a typing drill. RefreshData splits the lesson text into entries, and InitButtons turns each
 * entry into a button, showing twelve at a time in MainStackpanel. HandleKeyDown checks each
 * keystroke against the current entry one character at a time, disables a button once its entry is
 * fully typed, and loads the next twelve buttons at the end of a page. A mistake turns the
 * expected character red, is logged in TypingReport.WrongCharList, and clears isMatched so
 * KeyboardHighLight can flag the wrong key on the on-screen keyboard. RefreshData resets the
 * indexes and page counter that the other methods share, so it has to run before typing starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using TypingMaster.utility;
using Typing.Master.Core;

namespace TypingMaster.UserControls
{
    public partial class ButtonPractice : UserControl
    {
        public delegate void DelegateChangeButtonColor();

        public delegate void WrongButtonPress(string key);

        /// <summary>
        /// Index of the current entry within the visible page of twelve, not within keyValuePairs;
        /// the absolute index is (circle - 1) * 12 + this value.
        /// </summary>
        private int _selectedIndex;

        /// <summary>
        /// Position of the next expected character inside a multi-character entry; it goes back to
        /// 0 when the entry is completed.
        /// </summary>
        private int subIndex;

        /// <summary>
        /// Keystrokes since the last RefreshData, right or wrong, published as
        /// TypingReport.TotalWordTyped.
        /// </summary>
        private int counter;

        private List<Button> buttons = new List<Button>();

        private string selectedKeyValue = string.Empty;

        /// <summary>
        /// 1-based page number: page n shows buttons (n - 1) * 12 through n * 12 - 1.
        /// </summary>
        private int circle = 1;

        /// <summary>
        /// Cleared by HighlightErrorInText and set again at the start of each keystroke, so
        /// KeyboardHighLight can tell whether the latest key was wrong.
        /// </summary>
        private bool isMatched = true;

        public bool isKeyBoardInstalled { get; set; }

        public string NextChar { get; set; }

        /// <summary>
        /// All lesson entries, keyed 0..n-1 by RefreshData; each entry is either a word or a single
        /// space.
        /// </summary>
        public Dictionary<int, string> keyValuePairs { get; set; }

        public Dictionary<int, string> CurrentKeyValuePair { get; set; }

        private int selectedIndex
        {
            get { return _selectedIndex; }
            // Marks the lesson over when the absolute position reaches the entry count, one past
            // the last entry: with 5 entries on page 1, moving to index 5 ends the lesson.
            set
            {
                _selectedIndex = value;
                if (keyValuePairs != null && keyValuePairs.Count == (circle - 1) * 12 + value)
                    LessonList.IsLessonOver = true;
            }
        }

        public ButtonPractice() { InitializeComponent(); }

        /// <summary>
        /// Builds a button for every entry but shows only the first twelve, selects entry 0 and
        /// clears the wrong-character log; any exception is shown in a message box instead of being
        /// thrown.
        /// </summary>
        public void InitButtons()
        {
            isKeyBoardInstalled = CommonMethod.IsKeyBoardInstalled(FormalCons.TWO_LETTER_ISO_LANGUAGE_NAME);

            if (keyValuePairs == null)
                return;

            try
            {
                this.buttons = keyValuePairs.Select((kvp, i) => CreateButtonFromKeyValuePair(i, kvp.Value)).ToList();

                AddButtonsToStackPanel(this.buttons.Take(12).ToList());

                this.CurrentKeyValuePair = keyValuePairs.Take(12).ToDictionary(obj => obj.Key, obj => obj.Value);

                SetSelectedKeyAndIndex(0);

                // Shows the first character to type; subIndex is 0 here after RefreshData.
                CurrentWord.Content = selectedKeyValue[this.subIndex];
                TypingReport.WrongCharList = new List<MiniSummary>();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private Button CreateButtonFromKeyValuePair(int index, string keyValue)
        {
            Button button = new Button();
            TextBlock textBlock = CreateTextBlockForKeyValue(keyValue);
            button.Content = textBlock;
            button.Tag = index;
            button.Width = CalculateButtonWidth(keyValue);
            button.Margin = new Thickness(0, 0, 10, 10);
            button.Height = 40;
            button.Name = "ITEM_" + index;
            button.FontSize = 22;
            return button;
        }

        /// <summary>
        /// One Run per character lets HighlightErrorInText colour a single character by its
        /// position; a space is displayed as the word Space.
        /// </summary>
        private TextBlock CreateTextBlockForKeyValue(string keyValue)
        {
            TextBlock textBlock = new TextBlock();
            int count = 0;
            foreach (var item in keyValue)
            {
                string text = item.ToString() == " " ? "Space" : item.ToString();
                string name = item.ToString() == " " ? "Space" : "Item_" + count;
                Run run = new Run(text) { Name = name, Text = text };
                textBlock.Inlines.Add(run);
                count++;
            }
            return textBlock;
        }

        /// <summary>
        /// Width depends only on whether the entry is the lone space, not on how long the word is.
        /// </summary>
        private double CalculateButtonWidth(string keyValue)
        {
            return keyValue == " " ? 70 : 45;
        }

        private void AddButtonsToStackPanel(List<Button> buttonsToAdd)
        {
            MainStackpanel.Children.Clear();
            foreach (Button button in buttonsToAdd)
            {
                MainStackpanel.Children.Add(button);
            }
        }

        /// <summary>
        /// Below 12 it also loads the entry text. On page 1 it reads the index directly, but only
        /// if that key exists, which covers the step past the last entry. On later pages it reads
        /// the absolute index, skipped once the setter has marked the lesson over. An index of 12
        /// only records the position, so HandleKeyDown can detect the end of the page.
        /// </summary>
        private void SetSelectedKeyAndIndex(int index)
        {
            if (index < 12)
            {
                this.selectedIndex = index;
                if (circle == 1)
                {
                    if (keyValuePairs.ContainsKey(index))
                    { this.selectedKeyValue = keyValuePairs[index]; }
                }
                else
                {
                    if (!LessonList.IsLessonOver)
                    { this.selectedKeyValue = keyValuePairs[((this.circle - 1) * 12) + index]; }
                }
            }
            else
            {
                this.selectedIndex = index;
            }
        }

        /// <summary>
        /// Handles one keystroke against selectedKeyValue; a wrong key is marked, swallowed through
        /// e.Handled, and leaves the position unchanged.
        /// </summary>
        public void HandleKeyDown(KeyEventArgs e)
        {
            isMatched = true;
            counter++;
            TypingReport.TotalWordTyped = counter;
            var key = CommonMethod.GetKeyNameAndValue(e, Constant.NextCharValue, this.isKeyBoardInstalled);
            // Single-character entries include the space entries, which also match on the Space
            // key name.
            bool isSingleType = this.selectedKeyValue.Length == 1;
            bool isValueMatched = key.Value == this.selectedKeyValue;

            if (isSingleType)
            {
                if (isValueMatched || (e.Key.ToString().ToLower() == "space" && this.selectedKeyValue == " "))
                {
                    this.SetButtonState(this.selectedIndex, false);
                    this.SetSelectedKeyAndIndex(selectedIndex + 1);
                }
                else
                {
                    this.HighlightErrorInText(this.selectedIndex, key.Value);
                    e.Handled = true;
                    return;
                }

                // Reaching index 12 means the page is done: show the next twelve buttons, advance
                // circle and select the first of them. RefreshData lays entries out as word, word,
                // space, so index 11 of every page is a space entry and this runs from the
                // single-character branch.
                if (this.selectedIndex != 0 && this.selectedIndex % 12 == 0)
                {
                    var data = this.buttons.Skip(circle * 12).Take(12).ToList();

                    AddButtonsToStackPanel(data);
                    this.circle++;
                    this.SetSelectedKeyAndIndex(0);
                }
            }
            else
            {
                // For a multi-character entry, subIndex walks through the word and the button is
                // disabled only after the last character matches. For "cat", three correct keys
                // move subIndex from 0 to 1 to 2, and then the entry is completed.
                if (this.subIndex == 0)
                {
                    if (this.selectedKeyValue[this.subIndex].ToString() != key.Value)
                    {
                        this.HighlightErrorInText(this.selectedIndex, key.Value);
                        e.Handled = true;
                        return;
                    }

                    this.subIndex++;
                }
                else
                {
                    if (this.selectedKeyValue[this.subIndex].ToString() != key.Value)
                    {
                        this.HighlightErrorInText(this.selectedIndex, key.Value);
                        e.Handled = true;
                        return;
                    }

                    if (this.selectedKeyValue.Count() == this.subIndex + 1)
                    {
                        this.SetButtonState(this.selectedIndex, false);
                        this.subIndex = 0;
                        this.SetSelectedKeyAndIndex(selectedIndex + 1);
                    }
                    else
                    {
                        this.subIndex++;
                    }
                }
            }
            // Shows the next expected character, taken from the newly selected entry if one was
            // just completed.
            this.CurrentWord.Content = this.selectedKeyValue[subIndex];
            this.FocusNextEnabledButton();
        }

        private void SetButtonState(int index, bool isEnabled)
        {
            // index is relative to the visible page, matching selectedIndex.
            Button btn = this.MainStackpanel.Children[index] as Button;
            if (btn != null)
                btn.IsEnabled = isEnabled;
        }

        private void HighlightErrorInText(int index, string pressedKey)
        {
            this.isMatched = false;
            Button btn = this.MainStackpanel.Children[index] as Button;
            if (btn == null)
                return;

            TextBlock tb = btn.Content as TextBlock;
            if (tb == null)
                return;

            // Picks the Run for the expected character. A space entry's Run holds the text Space,
            // so GetValidValue maps the expected character the same way before comparing.
            Run run = tb.Inlines.ElementAtOrDefault(this.subIndex) as Run;
            if (run != null)
            {
                if (run.Text == GetValidValue(this.selectedKeyValue[this.subIndex].ToString()))
                {
                    run.Foreground = new SolidColorBrush(Colors.Red);
                    TypingReport.WrongCharList.Add(new MiniSummary
                    {
                        PressedChar = pressedKey,
                        RequiredChar = selectedKeyValue[this.subIndex].ToString()
                    });
                }
            }
        }

        private string GetValidValue(string value)
        {
            return value == " " ? "Space" : value;
        }

        /// <summary>
        /// Buttons are disabled in order as entries are finished, so the first enabled one is the
        /// current entry.
        /// </summary>
        private void FocusNextEnabledButton()
        {
            Button nextButton = MainStackpanel.Children.OfType<Button>().FirstOrDefault(btn => btn.IsEnabled);
            if (nextButton != null)
            {
                nextButton.Focus();
            }
        }

        /// <summary>
        /// When the on-screen keyboard is in use, looks up the key name for the next expected
        /// character, redraws the hands and highlights that key; a wrong last press is also
        /// reported, along with the music setting.
        /// </summary>
        public void KeyboardHighLight(CompleteKeyboard ucCompleteKeyboard, WorkbookDTO workbookDTO, string key = "")
        {
            if (workbookDTO.isKeyboardInUse)
            {
                GetKeyValue(selectedKeyValue[subIndex].ToString());
                ucCompleteKeyboard.ReloadHand();
                NextChar.ResetButtonColor(ucCompleteKeyboard.gridKeyboard, Brushes.GreenYellow);
                ucCompleteKeyboard.HandelFinger(NextChar);
            }
            if (!isMatched)
            {
                ucCompleteKeyboard.WrongButtonPressed(key, workbookDTO._MusicOnOff.IsChecked.Value, true, "");
            }
        }

        /// <summary>
        /// Walks the whole visual tree under parent depth-first and removes local Foreground and
        /// Background values from every Control, so they fall back to styled or inherited values.
        /// </summary>
        internal static void ClearValueFromControl(DependencyObject parent)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                var control = child as Control;
                if (control != null)
                {
                    control.ClearValue(Control.ForegroundProperty);
                    control.ClearValue(Control.BackgroundProperty);
                }
                ClearValueFromControl(child);
            }
        }

        /// <summary>
        /// Resets all position state, rebuilds keyValuePairs from the text, then calls InitButtons.
        /// Words are grouped in pairs with a space entry between groups, so "ab cd ef gh" becomes
        /// ab, cd, " ", ef, gh; empty pieces from repeated spaces are dropped.
        /// </summary>
        public void RefreshData(string content)
        {
            selectedKeyValue = string.Empty;
            this.selectedIndex = 0;
            this.subIndex = 0;
            this.circle = 1;
            counter = 0;
            this.Visibility = Visibility.Visible;
            this.IsEnabled = true;

            this.keyValuePairs = new Dictionary<int, string>();
            string[] spaceSplitedData = content.Split(' ');
            List<string> data = new List<string>();
            int count = 0;
            foreach (var item in spaceSplitedData)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    // count is the number of words in the current group; a third word starts a new
                    // group after a space entry, so count restarts at 1.
                    if (count < 2)
                    {
                        data.Add(item);
                        count++;
                    }
                    else
                    {
                        data.Add(" ");
                        data.Add(item);
                        count = 1;
                    }
                }
            }
            int i = 0;
            foreach (var item in data)
            {
                this.keyValuePairs.Add(i, item);
                i++;
            }

            this.InitButtons();
        }

        /// <summary>
        /// Reverse lookup in Constant.NextCharValue by value; with no match the default pair has a
        /// null Key, so NextChar becomes empty.
        /// </summary>
        private void GetKeyValue(string value)
        {
            var matchedEntry = Constant.NextCharValue.FirstOrDefault(o => o.Value == value);
            if (!string.IsNullOrEmpty(matchedEntry.Key))
            {
                this.NextChar = matchedEntry.Key;
            }
            else
            {
                this.NextChar = string.Empty;
            }
        }
    }
}

/*
 * Turns a block of text into typing-practice buttons and checks each key press against the current
 * word. RefreshData splits the text into numbered entries in keyValuePairs. InitButtons builds one
 * button per entry and shows them twelve at a time in MainStackpanel. HandleKeyDown moves subIndex
 * through the characters of the selected word, disables a word's button once it is complete, and
 * loads the next page when the twelfth word is done. KeyboardHighLight should run after
 * HandleKeyDown, because it reads the isMatched flag and the current character to light the next
 * key and the finger on ucCompleteKeyboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Typing.Master.Core;

namespace TypingMasterUserControl.Controls
{
    /// <summary>
    /// Interaction logic for ButtonPractice.xaml
    /// </summary>
    public partial class ButtonPractice : UserControl
    {

        public delegate void DelegateChangeButtonColor();
        public delegate void WrongButtonPress(string key); 
        public bool isKeyBoardInstalled { get; set; }
        public string NextChar { get; set; }
        public Dictionary<int, string> keyValuePairs { get; set; }
        public Dictionary<int, string> CurrentKeyValuePair { get; set; }

        private int _selectedIndex;
        /// <summary>
        /// Position of the selected word within the current page, from 0 to 12. Setting it marks
        /// the lesson over when the overall position reaches the entry count. For example, with 14
        /// entries on page 2 (circle 2), the value 2 gives 12 + 2 = 14.
        /// </summary>
        private int selectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                if(keyValuePairs != null && ( ((keyValuePairs.Count) == ((circle-1) * 12 + value))))
                {
                    LessonList.IsLessonOver = true;
                }
            }
        }

        private List<Button> buttons = new List<Button>();
        private List<string> selectedKeyValue = new List<string>();
        /// <summary>
        /// subIndex is the character position inside the selected word, circle is the 1-based page
        /// number, and counter counts every key press, right or wrong.
        /// </summary>
        private int subIndex = 0,circle = 1,counter = 0;
        public ButtonPractice()
        {
            InitializeComponent();
        }
        bool isMatched = true;
        public void InitButtons()
        {
            // The keyboard check is taken on each init and passed on to key-name translation in
            // HandleKeyDown.
            isKeyBoardInstalled = CommonMethod.IsKeyBoardInstalled(FormalCons.TWO_LETTER_ISO_LANGUAGE_NAME);
            if (keyValuePairs == null) return;
            try
            {
                // Create buttons from key-value pairs
                buttons = keyValuePairs
                    .Select((kvp, i) => CreateButtonFromKeyValuePair(i, kvp.Value))
                    .ToList();

                // Add the first 12 buttons to the panel
                AddButtonsToStackPanel(buttons.Take(12).ToList());

                // Update CurrentKeyValuePair
                CurrentKeyValuePair = keyValuePairs
                    .Take(12)
                    .ToDictionary(obj => obj.Key, obj => obj.Value);

                // This must run before selectedKeyValue is read below, because it fills that list.
                // With no words, reading the first character throws and the message box shows the
                // error.
                SetSelectedKeyAndIndex(0);

                // Update CurrentWord
                CurrentWord.Content = selectedKeyValue[subIndex];
                // Starts a fresh list of wrong presses for this lesson.
                TypingReport.WrongCharList = new List<MiniSummary>();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Tag and Name both carry the entry's overall index, not its position on the page.
        /// </summary>
        private Button CreateButtonFromKeyValuePair(int index, string keyValue)
        {
            var button = new Button();
            var textBlock = CreateTextBlockForKeyValue(keyValue);

            button.Content = textBlock;
            button.Tag = index; // Store the original index
            button.Width = CalculateButtonWidth(keyValue);
            button.Margin = new Thickness(0, 0, 10, 10);
            button.Height = 40;
            button.Name = "ITEM_" + index;
            button.FontSize = 22.0;
            return button;
        }

        /// <summary>
        /// Adds one Run per character, so Run positions line up with subIndex. A space is shown and
        /// named as "Space", and any other character is named by its position.
        /// </summary>
        private TextBlock CreateTextBlockForKeyValue(string keyValue)
        {
            var textBlock = new TextBlock();
            var i = 0;
            foreach (var c in keyValue)
            {
                var displayValue = c.ToString() == " " ? "Space" : c.ToString();
                var itemName = c.ToString() == " " ? "Space" : "Item_" + i;
                var run = new Run(displayValue)
                {
                    Name = itemName,
                    Text = displayValue // Ensure Run has the correct text
                };
                textBlock.Inlines.Add(run);
                i++;
            }

            return textBlock;
        }

        private double CalculateButtonWidth(string keyValue)
        {
            // Only an entry that is exactly one space gets the wider button. Every other entry
            // gets 45 regardless of its length.
            return keyValue == " " ? 70 : 45;
        }

        private void AddButtonsToStackPanel(List<Button> buttonsToAdd)
        {
            // The panel only ever holds the current page, so panel indexes used elsewhere are
            // page-relative.
            MainStackpanel.Children.Clear();
            foreach (var button in buttonsToAdd)
            {
                MainStackpanel.Children.Add(button);     
            }
        }

        private void SetSelectedKeyAndIndex(int index)
        {
            // The value 12 means the page is finished. It is stored so that HandleKeyDown can
            // detect the page turn, but no word is looked up for it.
            if( index < 12)
            {
                selectedIndex = index;
                // Once a lesson of one page is over, the branch below skips the lookup past its
                // last item.
                if(circle == 1 && LessonList.IsLessonOver == false)
                {
                    // On the first page the page-relative index is also the overall key.
                    selectedKeyValue = ucCompleteKeyboard.ButtonFindNextWord(keyValuePairs[index]);
                }
                else
                {
                    if(LessonList.IsLessonOver == false)
                    selectedKeyValue = ucCompleteKeyboard.ButtonFindNextWord(keyValuePairs[((circle - 1) * 12) + index]);
                }
                subIndex = 0;
            }
            else
            {
                selectedIndex = index;
            }
        }

        public void HandleKeyDown(KeyEventArgs e)
        {
            isMatched = true;
            // The count increases before matching, so wrong presses count as well.
            counter++;
            TypingReport.TotalWordTyped = counter;
            var value = CommonMethod.GetKeyNameAndValue(e, FormalCons.NextCharValue, isKeyBoardInstalled);

            bool containsItems = selectedKeyValue.Any();
            bool isCharMatched = value.Value == selectedKeyValue[subIndex];
            if (containsItems)
            {
                
                // The Space key is accepted whenever the expected character is a single space,
                // even if the translated value differs.
                if (isCharMatched || ((e.Key.ToString().ToLower() == "space") && (selectedKeyValue[subIndex] == " ")))
                {
                    // A match before the last character moves inside the word. A match on the
                    // last one completes the word, disables its button and selects the next one.
                    if (subIndex < selectedKeyValue.Count - 1)
                    {
                        subIndex++;
                    }
                    else
                    {
                        //button to disbaled
                        SetButtonState(selectedIndex, false);
                        SetSelectedKeyAndIndex(selectedIndex + 1);
                    }
                }
                else
                {
                    // On a mismatch the position does not advance, so the same character must be
                    // typed again. Marking the event handled and returning skips the label and
                    // focus updates.
                    HighlightErrorInText(selectedIndex, value.Value);
                    e.Handled = true;
                    return;
                }
                // For example, with 20 entries, finishing the 12th word sets selectedIndex to 12.
                // The panel then shows entries 12 to 19, circle becomes 2, and entry 12 is loaded
                // as the selected word.
                if (selectedIndex != 0 && ((selectedIndex % 12) == 0))
                {
                    // Clear the existing buttons
                    AddButtonsToStackPanel(buttons.Skip(circle * 12).Take(12).ToList());
                    circle++;
                    SetSelectedKeyAndIndex(0);
                }
            }
            CurrentWord.Content = selectedKeyValue[subIndex];
            FocusNextEnabledButton();

        }

        private void SetButtonState(int index, bool isEnabled)
        {
            // The index is page-relative, matching the panel's current children.
            if (MainStackpanel.Children[index] is Button button)
                button.IsEnabled = isEnabled;
        }

 
        private void HighlightErrorInText(int index, string pressedKey)
        {
            isMatched = false;
            // The whole button turns red, and the pressed character is recorded beside the
            // expected one for the report.
            if (MainStackpanel.Children[index] is Button button)
            {
                button.Foreground = new SolidColorBrush(Colors.Red);
                TypingReport.WrongCharList.Add(new MiniSummary { PressedChar = pressedKey, RequiredChar = selectedKeyValue[subIndex] });
                // Assuming button.Content is a TextBlock with Run children
                if (button.Content is TextBlock)
                {
                    TextBlock textBlock = (TextBlock)button.Content;

                    if (textBlock.Inlines.ElementAtOrDefault(subIndex) is Run)
                    {
                        Run info = (Run)textBlock.Inlines.ElementAtOrDefault(subIndex);

                        if (info.Text == GetValidValue(selectedKeyValue[subIndex]))
                        {
                        }
                    }

                }
            }
        }

        private string GetValidValue(string value) => value == " " ? "Space" : value;

        private void FocusNextEnabledButton()
        {
            // Words are disabled in order, so the first enabled button is the next word to type.
            var stackpanel = (WrapPanel)FindName("MainStackpanel");
            var nextButton = stackpanel.Children.OfType<Button>().FirstOrDefault(btn => btn.IsEnabled);
            if(nextButton != null)
            {
                nextButton.Focus();
            }
        }
        public void KeyboardHighLight(bool isMusicOff, string key = "")
        {
            // Finds the key name for the current character, then resets the keyboard colours so
            // that only that key is green-yellow.
            GetKeyValue(selectedKeyValue[subIndex]);
            ucCompleteKeyboard.ReloadHand();
            GlobalExtensionMethod.ResetButtonColor(NextChar, ucCompleteKeyboard.gridKeyboard,Brushes.GreenYellow);
            ucCompleteKeyboard.HandelFinger(NextChar);
            // The wrong-key signal only fires when the last HandleKeyDown found a mismatch.
            if (!isMatched) ucCompleteKeyboard.WrongButtonPressed(key, isMusicOff, "");
        }
        public void RefreshData(string content)
        {
            // All position and page state is reset before the new entries are built, so
            // InitButtons starts at page 1, word 0.
            selectedKeyValue.Clear();
            selectedIndex = 0;
            subIndex = 0;
            circle = 1;
            counter = 0;

            Visibility = Visibility.Visible;
            IsEnabled = true;
            keyValuePairs = new Dictionary<int, string>();
            var contentList = content.Split(' ');
            List<string> words = new List<string>();
            int count = 0;

            foreach (var item in contentList)
            {
                // Splitting on single spaces leaves empty strings between repeated spaces, and
                // these are skipped.
                if (!string.IsNullOrEmpty(item))
                {
                    // Non-empty tokens are taken in order, with a single-space entry after every
                    // two. For example, "a b c d e" gives a, b, " ", c, d, " ", e.
                    if(count < 2)
                    {
                        words.Add(item);
                        count++;
                    } 
                    else
                    {
                        words.Add(" ");
                        words.Add(item);
                        count = 1;
                    }
                    

                }
            }
            // Keys are 0-based positions, which the paging arithmetic (circle - 1) * 12 + index
            // relies on.
            var index = 0;
            foreach(var word in words)
            {
                keyValuePairs.Add(index, word);
                index++;
            }
            InitButtons();

        }

        private void GetKeyValue(string value)
        {
            // Reverse lookup: finds the key whose value equals the character. When no entry
            // matches, NextChar becomes empty.
            var matchedEntry = Typing.Master.Core.FormalCons.NextCharValue.FirstOrDefault(o => o.Value == value);
            if (!string.IsNullOrEmpty(matchedEntry.Key))
            {
                NextChar = matchedEntry.Key;
            }
            else NextChar = string.Empty;
        }

        /// <summary>
        /// Walks the whole visual tree depth-first and removes locally set colours, such as the red
        /// set on a wrong press, so styled or inherited colours apply again.
        /// </summary>
        internal static void ResetControlColors(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is Control control)
                {
                    control.ClearValue(Control.ForegroundProperty);
                    control.ClearValue(Control.BackgroundProperty);
                }
                ResetControlColors(child);
            }
        }
    }
}

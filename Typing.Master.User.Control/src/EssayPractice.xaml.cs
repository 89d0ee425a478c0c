using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Typing.Master.Core;

namespace TypingMasterUserControl.Controls
{
    /// <summary>
    /// Interaction logic for EssayPractice.xaml
    /// </summary>
    public partial class EssayPractice : UserControl
    {
        GlobalDatabase _globalDatabase;
        private int scrollPosition = 1;
        public int globalChunkSize = 100;
        /// <summary>
        /// Text of the portion currently shown. Empty means the lesson is exhausted.
        /// </summary>
        private string chunks = string.Empty;
        /// <summary>
        /// Index of the next portion to take from completeChunks.
        /// </summary>
        private int chunkCircle = 0;
        private List<string> completeChunks = new List<string>();
        public string NavigationSource { get; set; }
        private bool isKeyBoardInstalled = false;

        public event EventHandler ReportClicked;

        /// <summary>
        /// To hold all the print data that chunk rtb bind with each other.
        /// We will using this data to generate outcome in rtb.
        /// </summary>
        private List<ChunkRecord> ChunkData = new List<ChunkRecord>();
        Color Missed = Colors.DarkOrange;
        Color Wrong = Colors.Red;
        Color Extra = Colors.LightSeaGreen;

        public EssayPractice()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Returning from the report must not call Load, which would reset the portions and
            // clear the result area.
            if (NavigationSource != "Report")
            {
                Load();
            }
        }

        public void Load()
        {
            lblExtra.Background = new SolidColorBrush(Extra);
            lblMissed.Background = new SolidColorBrush(Missed);
            lblWrong.Background = new SolidColorBrush(Wrong);

            _globalDatabase = new GlobalDatabase(FormalCons.ConnectionString);
            //Set Language encoding
            GlobalExtensionMethod.SetCulture(rtbUserContent, FormalCons.CULTURE);

            int fontSize = Convert.ToInt32(_globalDatabase.GetSetting(AllSetting.FontSize.ToString()));
            rtbLessonContent.FontSize = fontSize;
            rtbUserContent.FontSize = fontSize;
            // Cleared so that later Loaded events reload the lesson unless the host sets "Report"
            // again.
            NavigationSource = "";
            rtbUserContent.Visibility = System.Windows.Visibility.Visible;
            //Default Text Clear
            this.rtbUserContent.SelectAll();
            this.rtbUserContent.Text = "";
            rtbUserContent.IsEnabled = true;
            rtbUserContent.Focus();
            
            // Falls back to 30 portions' words when the setting is empty. Convert.ToInt16 throws
            // on non-numeric text or values outside the Int16 range.
            globalChunkSize = (!string.IsNullOrEmpty(_globalDatabase.GetSetting(AllSetting.ChunkSize.ToString()))) ? Convert.ToInt16(_globalDatabase.GetSetting(AllSetting.ChunkSize.ToString())) : 30;
            isKeyBoardInstalled = CommonMethod.IsKeyBoardInstalled(FormalCons.TWO_LETTER_ISO_LANGUAGE_NAME);
            
            // Only single spaces split words here. Runs of spaces yield empty entries that still
            // count toward a portion's size, and newlines stay inside words.
            completeChunks = LessonList.SelectedLesson.Content.Split(' ').ToList();
            // Must be reset before GetContentInChunks, or it would record the previous run's box
            // text as a portion.
            chunkCircle = 0;
            this.ResultText.Document.Blocks.Clear();
            this.spResultArea.Visibility = System.Windows.Visibility.Collapsed;

            GetContentInChunks();
            // Drops records from an earlier run. This call recorded nothing because chunkCircle
            // was 0.
            ChunkData.Clear();
            //Update textbox message
            GlobalExtensionMethod.UpdateContentTextboxMessage(this.rtbUserContent, "", System.Windows.Visibility.Visible);
            // Before the first layout pass RenderSize is zero, so sizing is skipped.
            if (this.RenderSize.Width != 0)
            {
                rtbLessonContent.Height = this.RenderSize.Height / 2 - 10;
                rtbUserContent.Height = this.RenderSize.Height / 2 - 10;
                rtbLessonContent.Width = rtbUserContent.Width;
            }
        }
        /// <summary>
        /// Update font size of lesson 
        /// and typer area
        /// </summary>
        /// <param name="size"></param>
        public void UpdateFont(int size)
        {
            this.rtbLessonContent.FontSize = size;
            this.rtbUserContent.FontSize = size;
        }
        /// <summary>
        /// Show time over popup when time up
        /// Also disable control from user usage
        /// </summary>
        public void DisplayTimeOver(bool IsTimeComplete = false)
        {
            // Input is disabled before the modal message so no typing happens behind it. A false
            // argument shows the lesson-complete message instead of the time-over one.
            this.rtbUserContent.IsEnabled = false;
            if (IsTimeComplete)
            {
                MessageBox.Show(GlobalCons.WB_TIME_OVER, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                MessageBox.Show(GlobalCons.WB_COMPLETE_LSN, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        /// <summary>
        /// When we will able to count time from parent control
        /// We will be able to toggle start and stop of typer text box by using below code
        /// We can resume usage of typer area
        /// and pause usage of typer area
        /// this is optional it depends on requirement of third party control component
        /// </summary>
        public void ToggleEssayTextBox()
        {
            this.rtbUserContent.IsEnabled = !this.rtbUserContent.IsEnabled;
            // Focus is given back only when typing resumes.
            if (this.rtbUserContent.IsEnabled) rtbUserContent.Focus();
        }
        /// <summary>
        /// Update scroll position based on logic of lines completion
        /// It is important because of we have lines in static length
        /// We need to react to next line.
        /// For that we have to scroll it down based on line completion.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RtbUserContent_TextChanged(object sender, TextChangedEventArgs e)
        {
            int txtLen = rtbUserContent.Text.Length;
            if (txtLen > 0)
            {
                TypingReport.TotalWordTyped++;

                // scrollPosition is the line count at which the lesson box next scrolls. Each new
                // typed line moves the lesson view by a further 10 units.
                if (rtbUserContent.LineCount == scrollPosition)
                {
                    scrollPosition++;
                    //we have to scroll to next line
                    //here lines will be decide by rtbLessonContent blocks we have to use same
                    rtbLessonContent.ScrollToVerticalOffset(scrollPosition * 10);
                }
            }
        }
        /// <summary>
        /// We will chunk content
        /// Whenever its release we will increase chunk circle value
        /// This chunk circle value help when we have next chunk iteration
        /// </summary>
        private void GetContentInChunks()
        {
            int chunkSize = globalChunkSize;
            // The current portion must be recorded before the boxes are overwritten below. On the
            // first call (chunkCircle 0) the boxes hold no lesson portion yet, so nothing is
            // recorded.
            if (chunkCircle != 0) { AddChunkRecord(); }

            // With chunkSize 30 and chunkCircle 2 this takes words 60 to 89. Past the end it
            // yields an empty array, which leaves chunks empty and marks the lesson as finished.
            string[] getchunks = completeChunks.Skip(chunkCircle * chunkSize).Take(chunkSize).ToArray();
            chunks = String.Join(" ", getchunks);

            //Initiate cycle only we don't have content with us
            //This logic help whether cycle of chunk ocures or not
            if (chunks.Any())
            {
                //Set master content in lesson block
                this.rtbLessonContent.Text = chunks;

                //Clean all content puit done at typer end
                this.rtbUserContent.Clear();
                // The cleared box starts at its first line again, and so does the scrolling.
                scrollPosition = 1;
                this.rtbUserContent.Focus();

                // ApplicationIdle defers the caret reset until pending input and layout have run,
                // so it lands after the Enter key that triggered this call is fully processed.
                Dispatcher.InvokeAsync(() =>
                {
                    this.rtbUserContent.SelectionStart = 0;
                    this.rtbUserContent.CaretIndex = 0;
                }, DispatcherPriority.ApplicationIdle);
            }

            //Increase chunk circle index
            chunkCircle++;
        }
        /// <summary>
        /// Handle all other keys which are necessary in 
        /// typing test environment
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RtbUserContent_KeyDown(object sender, KeyEventArgs e)
        {
            // When no keyboard layout for the language is installed, keys are mapped by
            // CommonMethod and always appended at the end of the text. The caret is then forced
            // after them.
            if (!isKeyBoardInstalled)
            {
                KeyValuePair<string, string> msgPair = CommonMethod.GetKeyNameAndValue(e, FormalCons.NextCharValue, false);

                if (!string.IsNullOrEmpty(msgPair.Key))
                {
                    rtbUserContent.AppendText(msgPair.Value);
                    //Push cursor to the end
                    rtbUserContent.CaretIndex = rtbUserContent.Text.Length;
                }
                e.Handled = true;
            }
        }

        private void RtbUserContent_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //Show next chunk message when user enters enter after typing accurate message
            //NOTE: Other wise it will cause prob in exercise
            if (e.Key == Key.Return)
            {
                double typedPercent = (double)rtbUserContent.Text.Length / rtbLessonContent.Text.Length * 100;
                if (Convert.ToInt32(typedPercent) > 85)
                {
                    GetContentInChunks();
                    //Collect all typed data for validtion by setting
                    if (string.IsNullOrEmpty(chunks))
                    {
                        //Display time over message and stop practice environment
                        DisplayTimeOver(false);
                        // Reached only after the last portion has been shown and accepted with
                        // Enter.
                        BuildReport();
                    }
                }
                //Make enter inactive as well
                e.Handled = true;
            }
            HandleSpecialKeys(e);
        }
        /// <summary>
        /// This method manage all keys other than enter
        /// which is necessary to handle whether it is backspace or empty lines
        /// Empty lines handle is extremely important here
        /// Otherwise it will come out typer area
        /// and empty statement will be placed in typer area
        /// User will be able to click
        /// </summary>
        private void HandleSpecialKeys(KeyEventArgs e)
        {
            // While the box is empty and no portion has been recorded yet, only Space passes this
            // check.
            if (this.rtbUserContent.Text.Length == 0 && e.Key != Key.Space && !ChunkData.Any())
            {
                e.Handled = true;
            }
            if (e.Key == Key.Back)
            {
                // Counted even when the setting below blocks the deletion.
                TypingReport.Backspace++; //add one backspace infromation to default report

                if (!GlobalDatabase.IsBackSpace.IsChecked.Value)
                {
                    e.Handled = true;
                }
            }

            // The first Space on the first portion hides the textbox prompt message.
            if (this.rtbUserContent.Text.Trim().Length == 0 && e.Key == Key.Space && chunkCircle == 1)
            {
                GlobalExtensionMethod.UpdateContentTextboxMessage(this.rtbUserContent, "", System.Windows.Visibility.Collapsed);
            }
        }

        /// <summary>
        /// Record this chunk data and save in some place for later uses
        /// </summary>
        private void AddChunkRecord()
        {
            ChunkRecord crd = new ChunkRecord();
            crd.LessonChunk = this.rtbLessonContent.Text;
            crd.UserTypedChunk = this.rtbUserContent.Text;

            //Add this record into list
            ChunkData.Add(crd);
        }

        public void BuildReport()
        {
            // Add the portion on screen. After Enter on the last portion chunks is empty and
            // GetContentInChunks has recorded it already.
            if (chunks.Any())
                AddChunkRecord();

            StringBuilder sb = new StringBuilder();//Stringbuilder for lesson content typing report

            //Display score board and result blocks
            this.spResultArea.Visibility = System.Windows.Visibility.Visible;

            //Result need sameheight as those rtb which has master content and user content
            this.rtbUserContent.RenderSize = this.rtbLessonContent.RenderSize;
            this.rtbUserContent.Visibility = System.Windows.Visibility.Collapsed;

            //Clear immedtiate lesson content where everty chunk content will be placed here
            this.rtbLessonContent.Clear();

            foreach (ChunkRecord record in ChunkData)
            {
                //Displlay original lesson content with user typed lesson content
                rtbLessonContent.Text += (record.LessonChunk + "\n");

                //Col all user typed material
                TypingReport.TotalTypedContent += record.UserTypedChunk + "\n";

                //Add chunk contents to report string builder
                sb.Append(record.LessonChunk + "\n");

                // Tokenize both texts into words
                List<Word> masterWords = TokenizeText(record.LessonChunk);
                List<Word> userWords = TokenizeText(record.UserTypedChunk);

                // Compare the words and find errors
                List<Match> matches = CompareTexts(masterWords, userWords);

                // Display the results with highlighted errors
                DisplayResults(matches);

                CompareTexts(masterWords, userWords);
            }

            //Default Height and White adjusment is here 
            ResultText.RenderSize = rtbLessonContent.RenderSize;
            ResultText.Height = rtbLessonContent.Height - 25;

            //Calculate report
            TypingReport.CalculateTypingReport(sb.ToString());
        }

        private void AddRunToDocument(Paragraph paragraph, string text, System.Windows.Media.Color color)
        {
            // Every run ends with a space, so consecutive calls produce space-separated words.
            Run run = new Run(text + " ")
            {
                Foreground = new System.Windows.Media.SolidColorBrush(color),
            };
            paragraph.Inlines.Add(run);
        }

        private void AddRunToDocument1(Paragraph paragraph, string text, System.Windows.Media.Color color)
        {
            Run run1 = new Run(text + " ")
            {
                Foreground = new System.Windows.Media.SolidColorBrush(color),
            };
            paragraph.Inlines.Add(run1);

            Run run2 = new Run(" This text is strikethrough.")
            {
                TextDecorations = System.Windows.TextDecorations.Strikethrough
            };
        }

        /// <summary>
        /// Classic edit distance in which insertion, deletion and substitution each cost 1. It
        /// takes time and memory proportional to the product of the two lengths.
        /// </summary>
        private int LevenshteinDistance(string s1, string s2)
        {
            int[,] dp = new int[s1.Length + 1, s2.Length + 1];

            for (int i = 0; i <= s1.Length; i++)
                dp[i, 0] = i;
            for (int j = 0; j <= s2.Length; j++)
                dp[0, j] = j;

            for (int i = 1; i <= s1.Length; i++)
            {
                for (int j = 1; j <= s2.Length; j++)
                {
                    int cost = (s1[i - 1] == s2[j - 1]) ? 0 : 1;
                    dp[i, j] = Math.Min(Math.Min(dp[i - 1, j] + 1, dp[i, j - 1] + 1), dp[i - 1, j - 1] + cost);
                }
            }

            return dp[s1.Length, s2.Length];
        }

        
        private void btnReport_Click(object sender, RoutedEventArgs e)
        {
            ReportClicked?.Invoke(this, EventArgs.Empty);
        }

        private void CompareButton_Click(object sender, RoutedEventArgs e)
        {
            string masterText = rtbLessonContent.Text;
            string userText = rtbUserContent.Text;
        }

        /// <summary>
        /// Tokenize a text into a list of words, preserving the original index.
        /// </summary>
        /// <param name="text">The text to tokenize.</param>
        /// <returns>A list of words with their original indices.</returns>
        private List<Word> TokenizeText(string text)
        {
            List<Word> words = new List<Word>();
            int index = 0;

            // OriginalIndex counts only kept words. Tokens of only whitespace, such as a lone tab,
            // are dropped and never get an index.
            foreach (var word in text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (!string.IsNullOrWhiteSpace(word))
                {
                    // Add each word with its original index to the list
                    words.Add(new Word { Text = word, OriginalIndex = index++ });
                }
            }

            return words;
        }


        /// <summary>
        /// Compare the words of the master text and the user text, identify matches,
        /// and detect errors, extra words, and missing words.
        /// </summary>
        /// <param name="masterWords">The list of words from the master text.</param>
        /// <param name="userWords">The list of words from the user typed text.</param>
        /// <returns>A list of Match objects representing the comparison results.</returns>
        private List<Match> CompareTexts(List<Word> masterWords, List<Word> userWords)
        {
            List<Match> matches = new List<Match>();
            int masterIndex = 0;
            int userIndex = 0;

            // Iterate through both texts to compare words
            while (userIndex < userWords.Count || masterIndex < masterWords.Count)
            {
                if (userIndex >= userWords.Count)
                {
                    // Remaining master words are missing in the user text
                    while (masterIndex < masterWords.Count)
                    {
                        matches.Add(new Match
                        {
                            MasterText = masterWords[masterIndex].Text,
                            IsMissing = true,
                            MasterIndex = masterIndex
                        });
                        masterIndex++;
                    }
                    break;
                }
                else if (masterIndex >= masterWords.Count)
                {
                    // Remaining user words are extra
                    while (userIndex < userWords.Count)
                    {
                        matches.Add(new Match
                        {
                            UserText = userWords[userIndex].Text,
                            IsExtra = true,
                            UserIndex = userIndex
                        });
                        userIndex++;
                    }
                    break;
                }

                string userWord = userWords[userIndex].Text;
                string masterWord = masterWords[masterIndex].Text;
                bool isMatch = false;

                // Step-by-step logic
                // 1. Check for exact match
                // 2. Check if the user typed word matches a future word in the master text (missing words)
                // 3. Check if the master word matches a future word in the user text (extra words)
                // 4. Check for similarity (typo detection)
                int maxLookAhead = 3; // Limit on the number of future words to check

                // Exact match is case- and punctuation-sensitive. Only the typo check below strips
                // punctuation.
                if (userWord == masterWord)
                {
                    // Exact match
                    matches.Add(new Match
                    {
                        UserText = userWords[userIndex].Text,
                        MasterText = masterWords[masterIndex].Text,
                        IsError = false,
                        UserIndex = userIndex,
                        MasterIndex = masterIndex
                    });
                    userIndex++;
                    masterIndex++;
                    isMatch = true;
                }
                else
                {
                    // Check future words in the master text for missing words
                    for (int k = 1; k <= maxLookAhead && (masterIndex + k) < masterWords.Count; k++)
                    {
                        if (userWord == masterWords[masterIndex + k].Text)
                        {
                            // The current user word matches a future word in the master text (missing words)
                            for (int m = 0; m < k; m++)
                            {
                                matches.Add(new Match
                                {
                                    MasterText = masterWords[masterIndex + m].Text,
                                    IsMissing = true,
                                    MasterIndex = masterIndex + m
                                });
                            }
                            matches.Add(new Match
                            {
                                UserText = userWords[userIndex].Text,
                                MasterText = masterWords[masterIndex + k].Text,
                                IsError = false,
                                UserIndex = userIndex,
                                MasterIndex = masterIndex + k
                            });
                            masterIndex += k + 1;
                            userIndex++;
                            isMatch = true;
                            break;
                        }
                    }

                    // Check future words in the user text for extra words if no match found
                    if (!isMatch)
                    {
                        for (int k = 1; k <= maxLookAhead && (userIndex + k) < userWords.Count; k++)
                        {
                            if (masterWord == userWords[userIndex + k].Text)
                            {
                                // Extra user words do not match, and the next user word matches the current master word
                                for (int m = 0; m < k; m++)
                                {
                                    matches.Add(new Match
                                    {
                                        UserText = userWords[userIndex + m].Text,
                                        IsExtra = true,
                                        UserIndex = userIndex + m
                                    });
                                }
                                matches.Add(new Match
                                {
                                    UserText = userWords[userIndex + k].Text,
                                    MasterText = masterWords[masterIndex].Text,
                                    IsError = false,
                                    UserIndex = userIndex + k,
                                    MasterIndex = masterIndex
                                });
                                userIndex += k + 1;
                                masterIndex++;
                                isMatch = true;
                                break;
                            }
                        }
                    }

                    // Check for similarity (typo) if no match was found by adjusting for future words
                    if (!isMatch)
                    {
                        // Check for similarity with the current master word
                        double similarity = CalculateSimilarity(RemovePunctuation(userWord), RemovePunctuation(masterWord));
                        // Strictly greater than 0.8. "typong" vs "typing" gives 1 - 1/6 = 0.83 and
                        // is a typo. A 5-letter word with one wrong letter gives exactly 0.8 and
                        // is not. "end." vs "end" gives 1.0 after punctuation removal and is
                        // marked as an error.
                        if (similarity > 0.8) // Allow 80% similarity for typos
                        {
                            matches.Add(new Match
                            {
                                UserText = userWords[userIndex].Text,
                                MasterText = masterWords[masterIndex].Text,
                                IsError = true,
                                UserIndex = userIndex,
                                MasterIndex = masterIndex
                            });
                            userIndex++;
                            masterIndex++;
                            isMatch = true;
                        }
                        else
                        {
                            // Count as extra word if no similarity is found
                            matches.Add(new Match
                            {
                                UserText = userWords[userIndex].Text,
                                IsExtra = true,
                                UserIndex = userIndex
                            });
                            // The master index stays put, so the same master word is tried against
                            // the next typed word. If nothing matches it, it later shows as
                            // missing.
                            userIndex++;
                        }
                    }
                }
            }
            return matches;
        }

        /// <summary>
        /// Calculate the similarity between two words using the Levenshtein distance.
        /// </summary>
        private double CalculateSimilarity(string s1, string s2)
        {
            // Guards words that are empty after punctuation removal and avoids dividing by a zero
            // length.
            if (string.IsNullOrWhiteSpace(s1) || string.IsNullOrWhiteSpace(s2))
                return 0;

            int distance = LevenshteinDistance(s1, s2);
            int maxLen = Math.Max(s1.Length, s2.Length);
            // "cat" vs "cut" gives distance 1 and maxLen 3, so similarity is 0.67.
            return 1.0 - (double)distance / maxLen;
        }

        private string RemovePunctuation(string text)
        {
            return new string(text.Where(c => !char.IsPunctuation(c)).ToArray());
        }

        /// <summary>
        /// Display the results by showing the errors, extra words, and missing words.
        /// </summary>
        /// <param name="matches">List of comparison results between master and user words.</param>
        private void DisplayResults(List<Match> matches)
        {
            Paragraph paragraph = new Paragraph();

            foreach (var match in matches)
            {
                if (match.IsMissing)
                {
                    // Missing and extra words are padded on both sides, so they stay separated
                    // from neighbouring runs.
                    Run missingRun = new Run($" {match.MasterText} ")
                    {
                        Foreground = new SolidColorBrush(Missed)
                    };
                    paragraph.Inlines.Add(missingRun);
                }
                else if (match.IsExtra)
                {
                    Run extraRun = new Run($" {match.UserText} ")
                    {
                        Foreground = new SolidColorBrush(Extra),
                        TextDecorations = System.Windows.TextDecorations.Strikethrough
                    };
                    paragraph.Inlines.Add(extraRun);
                }
                else if (match.IsError)
                {
                    // The typed word is shown struck through, followed by the expected word in
                    // parentheses.
                    Run errorRun = new Run(match.UserText)
                    {
                        Foreground = System.Windows.Media.Brushes.Red,
                        TextDecorations = System.Windows.TextDecorations.Strikethrough
                    };
                    paragraph.Inlines.Add(errorRun);
                    // This run supplies the spacing that the error run lacks.
                    paragraph.Inlines.Add(new Run($" ({match.MasterText}) "));
                }
                else
                {
                    paragraph.Inlines.Add(new Run(match.UserText + " "));
                }
            }

            ResultText.Document.Blocks.Add(paragraph);
        }

        // Class to hold word information; this class helps us to identify if the word has any issue
        private class Word
        {
            public string Text { get; set; }
            public bool IsMatched { get; set; }
            public int OriginalIndex { get; set; } // Track the original position in the text
        }

        // Class to hold match information
        private class Match
        {
            public string UserText { get; set; }
            public string MasterText { get; set; }
            public bool IsError { get; set; } = false;
            public bool IsExtra { get; set; } = false;
            public bool IsMissing { get; set; } = false;
            public int UserIndex { get; set; } // Track the user word index
            public int MasterIndex { get; set; } // Track the master word index
        }
        //Class end
    }
}

/*
 * Runs the lesson page: a tab control of lesson tabs whose labels open a timed Workbook, a per-tab
 * link into a GameBook, and a story list with an editor for adding, updating and deleting personal
 * stories. Selections are passed on through static state (GlobalVariable.SelectedTime and
 * SelectedCapter, and LessonList.SelectedLesson, SetNewSelectedLessonID and SelectedGameChar),
 * which is set just before navigating away. Constant.SelectedLesson keeps the chosen tab so the
 * page reopens on it. Without GlobalVariable.HasPermission, the story panel and lesson groups 4 to
 * 9 are disabled while the page is built.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Typing.Master.Core;
using TypingMasterUserControl.utility;
using TypingMasterUserControl.Controls;
using TypingMaster.utility;
using Label = System.Windows.Controls.Label;
using TextBox = System.Windows.Controls.TextBox;

namespace TypingMaster
{
    /// <summary>
    /// Interaction logic for Lessons.xaml
    /// </summary>
    public partial class Lessons
    {
        /// <summary>
        /// Built in the constructor before InitializePage runs, because LoadListbox and the story
        /// handlers all read from it.
        /// </summary>
        readonly GlobalDatabase _globalDatabase;

        public Lessons()
        {
            InitializeComponent();
            _globalDatabase = new GlobalDatabase(Constant.ConnectionString);
            InitializePage();
        }

        /// <summary>
        /// Runs the setup steps in a fixed order: the permission check, lesson info, tab restore,
        /// sizing, then the story list. If any step throws, the exception is logged and the later
        /// steps are skipped.
        /// </summary>
        private void InitializePage()
        {
            try
            {
                GlobalExtensionMethod.WriteLog("Enter into lesson", "@@ InitializePage--", "");

                IsTrail();

                LessonPageMethods.GetLessonInfo(this);
                tbLesson.SelectedIndex = Constant.SelectedLesson;
                SetupUI();
                LessonPageMethods.LoadListbox(listStories, _globalDatabase);
            }
            catch (Exception ex)
            {
                GlobalExtensionMethod.WriteLog(ex.Message, "@@ InitializePage--", ex.StackTrace + ex.InnerException);
            }
        }

        /// <summary>
        /// Splits the page width evenly across the ten lesson tabs, less one unit each. For
        /// example, a width of 1000 gives tabs 99 wide and 990 in total, so they fit on one row.
        /// </summary>
        private void SetupUI()
        {
            tbLesson.SelectedIndex = Constant.SelectedLesson;
            Width = GlobalExtensionMethod.Width;

            foreach (var tabItem in new[] { tiLesson1, tiLesson2, tiLesson3, tiLesson4, tiLesson5, tiLesson6, tiLesson7, tiLesson8, tiLesson9, tiLesson10 })
                tabItem.Width = (GlobalExtensionMethod.Width) / 10 - 1;
        }

        /// <summary>
        /// Takes the time from the first space-separated token of LTime, so "5 min" gives 5. The
        /// sender must be a LessonLabel, or the cast throws. There is no try block here.
        /// </summary>
        private void Label_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GlobalVariable.SelectedCapter = ((UserControl)sender).Name;
            GlobalVariable.SelectedTime = Convert.ToInt32(((LessonLabel)sender).LTime.Split(' ').First().Trim());
            LoadWorkbook(sender, false);
        }

        private void Label_MouseDownGame(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Lessons are numbered from 1 and tabs from 0, so the current tab index plus one
                // picks the lesson. If no lesson with a non-empty Character matches, reading
                // Character throws, and the catch below logs it.
                LessonList.SelectedGameChar = LessonList.Lessons.Where(o => o.Character != string.Empty)
                        .ToList()
                        .Where(o => o.Lesson == tbLesson.SelectedIndex + 1)
                        .FirstOrDefault()
                        .Character;
                this.NavigateTo()?.Navigate(new GameBook());
            }
            catch (Exception ex)
            {
                GlobalExtensionMethod.WriteLog(ex.Message, "@@ Label_MouseDownGame--", ex.StackTrace + ex.InnerException);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Checks both inputs separately, so one message box can appear for each missing
                // input before nothing is loaded.
                if (cbTime.Text == "" || listStories.SelectedItem == null)
                {
                    if (listStories.SelectedItem == null)
                        MessageBox.Show(GlobalCons.LSN_SELECT_ESSAY, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    if (cbTime.Text == "")
                        MessageBox.Show(GlobalCons.LSN_SELECT_TIME, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                        LoadWorkbook(sender, true);
                }
            }
            catch (Exception ex)
            {
                GlobalExtensionMethod.WriteLog(ex.Message, "@@ Label_MouseDownGame--", ex.StackTrace + ex.InnerException);
            }
        }

        /// <summary>
        /// When called from the button, the story is loaded from the database by the list's
        /// selected value, and the time comes from cbTime. When called from a label, the lesson is
        /// matched by Chapter against the sender's Uid, and the time was already set by
        /// Label_MouseDown.
        /// </summary>
        private void LoadWorkbook(object sender, bool isButton)
        {
            var value = listStories.SelectedValue;
            var time = cbTime.Text;

            if (isButton)
            {
                LessonList.SelectedLesson = _globalDatabase.GetStories(Convert.ToInt32(value)).FirstOrDefault();
                GlobalVariable.SelectedTime = Convert.ToInt32(time);
            }
            else
                LessonList.SelectedLesson = LessonList.Lessons.FirstOrDefault(o => o.Chapter == ((UserControl)sender).Uid);

            // Reads SelectedLesson.ID, so a lookup that finds no match throws here before any
            // navigation happens.
            LessonList.SetNewSelectedLessonID = LessonList.SelectedLesson.ID;
            this.NavigateTo()?.Navigate(new Workbook());
        }

        private void TbLesson_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Left) GoLeft();
            if (e.Key == Key.Right) GoRight();
        }

        private void LeftButton_Click(object sender, RoutedEventArgs e)
        {
            GoLeft();
        }

        private void RightButton_Click(object sender, RoutedEventArgs e)
        {
            GoRight();
        }

        private void GoRight()
        {
            tbLesson.SelectedIndex += 1;

        }

        private void GoLeft()
        {
            // Stops at the first tab, while GoRight just adds one.
            if (tbLesson.SelectedIndex > 0)
                tbLesson.SelectedIndex -= 1;
        }

        private void TbLesson_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when no tab is selected. Skipping it keeps
            // Constant.SelectedLesson a valid index.
            if ((sender as TabControl).SelectedIndex != -1)
            {
                // InitializePage and SetupUI read this value back to restore the tab when the page
                // is built again.
                Constant.SelectedLesson = (sender as TabControl).SelectedIndex;
                LessonPageMethods.UpdateCompletedLessons(tbLesson);
            }
        }

        private void IsTrail()
        {
            if (GlobalVariable.HasPermission) return;
            DisableTab();
        }

        /// <summary>
        /// Disables the story panel and groups 4 to 9, and makes Canvas4 through Canvas9 visible.
        /// Lessons 1 to 3 and lesson 10 stay usable.
        /// </summary>
        private void DisableTab()
        {
            stNewStoryPanel.IsEnabled = false;
            GbLesson4.IsEnabled = false;
            GbLesson5.IsEnabled = false;
            GbLesson6.IsEnabled = false;
            GbLesson7.IsEnabled = false;
            GbLesson8.IsEnabled = false;
            GbLesson9.IsEnabled = false;

            Canvas4.Visibility = Visibility.Visible;
            Canvas5.Visibility = Visibility.Visible;
            Canvas6.Visibility = Visibility.Visible;
            Canvas7.Visibility = Visibility.Visible;
            Canvas8.Visibility = Visibility.Visible;
            Canvas9.Visibility = Visibility.Visible;
        }

        #region PErsonalised stories

        private void BtnAddMore_Click(object sender, RoutedEventArgs e)
        {
            LessonPageMethods.AddMore(_globalDatabase, txtStoryContent, txtStoryName, BtnDelete, BtnAddMore, listStories, lblContentLength);
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            var msg = MessageBox.Show(GlobalCons.LSN_ESSAY_DELETE_CONFIRMATION, GlobalCons.MSG_TYPE_QUESTION, MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (msg != MessageBoxResult.Yes) return;
            // The Uid holds the story ID stored by ListStories_MouseDoubleClick. After
            // ChkAddNewStories_Click it is an empty string, and Convert.ToInt32 throws on that.
            _globalDatabase.DeleteLessonStory(Convert.ToInt32(txtStoryContent.Uid));

            MessageBox.Show(GlobalCons.LSN_ESSAY_DELETE_MSG, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Asterisk);

            LessonPageMethods.RefreshContent(txtStoryContent, txtStoryName, BtnDelete, BtnAddMore, listStories, lblContentLength, _globalDatabase);
        }

        private void TxtStoryContent_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Counts pieces split on single spaces, so "a b  c" counts as 4 because the double
            // space adds an empty piece. Text with no space leaves the previous count showing.
            if (txtStoryContent.Text().Contains(' '))
            {
                lblContentLength.Content = txtStoryContent.Text().Split(' ').Length;
            }
        }

        private void ListStories_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ChkAddNewStories.IsChecked != null && (bool)ChkAddNewStories.IsChecked)
            {
                // Only entries from position 30 onward can be loaded for editing. Positions 0 to
                // 29 show the already-exists message instead.
                if (((ListBox)e.Source).SelectedIndex > 29)
                {
                    var doc = new System.Windows.Documents.FlowDocument();
                    var value = ((ListBox)e.Source).SelectedValue;
                    var selectedStory = _globalDatabase.GetStories(Convert.ToInt32(value)).FirstOrDefault();
                    doc.Blocks.Add(new System.Windows.Documents.Paragraph(new System.Windows.Documents.Run(selectedStory.Content)));
                    txtStoryContent.Document = doc;
                    txtStoryName.Text = selectedStory.Name;
                    BtnAddMore.Content = GlobalCons.LSN_ESSAY_UPDATE_BTN;
                    // Storing the ID in Uid links the editor to this story, so Delete removes it
                    // and the button now shows the update label.
                    txtStoryContent.Uid = Convert.ToString(selectedStory.ID);
                    BtnDelete.Visibility = Visibility.Visible;
                }
                else
                    MessageBox.Show(GlobalCons.LSN_ESSAY_EXIST_MSG, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
                MessageBox.Show(GlobalCons.LSN_ESSAY_SELECT_CHECKBOX, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Flips each control's enabled state separately, so the four controls stay in step only if
        /// they start in the same state. The rest of the method resets the editor to add mode with
        /// no story linked.
        /// </summary>
        private void ChkAddNewStories_Click(object sender, RoutedEventArgs e)
        {
            txtStoryContent.IsEnabled = !txtStoryContent.IsEnabled;
            txtStoryName.IsEnabled = !txtStoryName.IsEnabled;
            BtnAddMore.IsEnabled = !BtnAddMore.IsEnabled;
            BtnDelete.IsEnabled = !BtnDelete.IsEnabled;

            txtStoryContent.Document.Blocks.Clear();
            txtStoryName.Text = "";
            lblContentLength.Content = "";
            txtStoryContent.Uid = "";
            BtnAddMore.Content = GlobalCons.LSN_ADD_BTN;
            BtnDelete.Visibility = Visibility.Hidden;
        }

        #endregion

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.NavigateTo().Navigate(new Help());
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Refreshes lesson completion on load, just as a tab change does in
            // TbLesson_SelectionChanged.
            LessonPageMethods.UpdateCompletedLessons(tbLesson);
        }
    }
}

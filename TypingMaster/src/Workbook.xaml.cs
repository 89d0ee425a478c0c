using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Typing.Master.Core;
using TypingMasterUserControl.Controls;
using TypingMaster.utility;

namespace TypingMaster
{
    /// <summary>
    /// Runs the selected lesson: the practice control that fits it, the countdown, and the
    /// report at the end.
    /// </summary>
    public partial class Workbook
    {
        private readonly GlobalDatabase _globalDatabase = new GlobalDatabase(Constant.ConnectionString);
        private readonly DispatcherTimer _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
        private readonly LessonStory _lesson = LessonList.SelectedLesson;
        private ButtonPractice _buttonPractice;
        private WordPractice _wordPractice;
        private ParagraphPractice _paragraphPractice;
        private EssayPractice _essayPractice;
        private int _secondsLeft;
        private DateTime? _pausedAt;

        public Workbook()
        {
            InitializeComponent();
            // Handed over before any practice control reads them.
            GlobalDatabase.Music = ChkSound;
            GlobalDatabase.IsBackSpace = ChkBackSpace;
            TypingReport.Reset();
            LessonList.IsLessonOver = false;
            WorkbookViewModel.WrongCount = 0;

            CbFontSize.ComboSelectedIndex(_globalDatabase.GetSetting(AllSetting.FontSize.ToString()));
            LblLesson.Content = _lesson.Lesson == 10 ? _lesson.Name : $"{_lesson.Chapter} {_lesson.Name}";
            // Only the essay reads the Backspace setting.
            ChkBackSpace.Visibility = _lesson.Lesson == 10 ? Visibility.Visible : Visibility.Collapsed;
            ShowPractice();

            _secondsLeft = GlobalVariable.SelectedTime * 60;
            ShowTimeLeft();
            _timer.Tick += Timer_Tick;
            _timer.Start();
        }

        /// <summary>
        /// Essays (lesson 10) get EssayPractice; lessons by their chapter's row: rows 1–2 key
        /// drills, rows 3–4 words, row 5 a paragraph.
        /// </summary>
        private void ShowPractice()
        {
            if (_lesson.Lesson == 10)
            {
                _essayPractice = new EssayPractice();
                _essayPractice.ReportClicked += (sender, e) => ShowReport();
                PracticeArea.Children.Add(_essayPractice);
                return;
            }
            int row = Convert.ToInt32(_lesson.Chapter.Split('.')[1]);
            if (row <= 2)
            {
                _buttonPractice = new ButtonPractice();
                PracticeArea.Children.Add(_buttonPractice);
                _buttonPractice.RefreshData(_lesson.Content);
                _buttonPractice.KeyboardHighLight(ChkSound.IsChecked == true);
            }
            else if (row <= 4)
            {
                _wordPractice = new WordPractice();
                PracticeArea.Children.Add(_wordPractice);
            }
            else
            {
                _paragraphPractice = new ParagraphPractice();
                PracticeArea.Children.Add(_paragraphPractice);
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // An essay is over once it has built its results.
            if (_essayPractice != null && !string.IsNullOrEmpty(TypingReport.TotalTypedContent))
            {
                _timer.Stop();
                return;
            }
            if (LessonList.IsLessonOver)
            {
                _timer.Stop();
                _globalDatabase.AddCompletedLesson(_lesson.Chapter);
                MessageBox.Show(GlobalCons.WB_COMPLETE_LSN, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                ShowReport();
                return;
            }
            _secondsLeft--;
            ShowTimeLeft();
            if (_secondsLeft > 0)
                return;

            _timer.Stop();
            if (_essayPractice != null)
            {
                _essayPractice.DisplayTimeOver(true);
                _essayPractice.BuildReport();
            }
            else
            {
                PracticeArea.IsEnabled = false;
                MessageBox.Show(GlobalCons.WB_TIME_OVER, GlobalCons.MSG_TYPE_INFO, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            ShowReport();
        }

        private void ShowTimeLeft()
        {
            LblTime.Content = TimeSpan.FromSeconds(Math.Max(_secondsLeft, 0)).ToString(@"mm\:ss");
        }

        /// <summary>
        /// Replaces the practice with the report. Essays have scored themselves in BuildReport.
        /// </summary>
        private void ShowReport()
        {
            _timer.Stop();
            if (_essayPractice == null)
                TypingReport.CalculateTypingReport(_lesson.Content);
            var report = new TypingReportUserControl();
            report.OnEssayClicked += Report_OnEssayClicked;
            PracticeArea.Children.Clear();
            PracticeArea.Children.Add(report);
            PracticeArea.IsEnabled = true;
            report.Load();
            BtnPause.IsEnabled = false;
        }

        /// <summary>
        /// Closing the report returns to an essay's results, or to the lessons.
        /// </summary>
        private void Report_OnEssayClicked(object sender, EventArgs e)
        {
            if (_essayPractice == null)
            {
                this.NavigateTo()?.Navigate(new Lessons());
                return;
            }
            _essayPractice.NavigationSource = "Report";
            PracticeArea.Children.Clear();
            PracticeArea.Children.Add(_essayPractice);
        }

        /// <summary>
        /// The key drill takes its keys from the page; the other practices read their own boxes.
        /// </summary>
        private void Page_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (_buttonPractice == null || !_timer.IsEnabled || LessonList.IsLessonOver)
                return;
            if (e.IsModifier())
                return;
            _buttonPractice.HandleKeyDown(e);
            _buttonPractice.KeyboardHighLight(ChkSound.IsChecked == true, e.GetKey());
            e.Handled = true;
        }

        private void BtnPause_Click(object sender, RoutedEventArgs e)
        {
            // The report's clock leaves out the time spent paused. A finished essay stops the
            // timer too, with no pause to leave out.
            if (_timer.IsEnabled)
            {
                _timer.Stop();
                _pausedAt = DateTime.Now;
            }
            else
            {
                TypingReport.StartTime += DateTime.Now - (_pausedAt ?? DateTime.Now);
                _pausedAt = null;
                _timer.Start();
            }
            BtnPause.Content = _timer.IsEnabled ? "Pause" : "Resume";
            _wordPractice?.ToggleWordsTextBox();
            _paragraphPractice?.ToggleParagraphTextBox();
            _essayPractice?.ToggleEssayTextBox();
            if (_buttonPractice != null)
                _buttonPractice.IsEnabled = _timer.IsEnabled;
        }

        private void CbFontSize_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (!(CbFontSize.SelectedItem is System.Windows.Controls.ComboBoxItem item) || _globalDatabase == null)
                return;
            string size = item.Content.ToString();
            _essayPractice?.UpdateFont(Convert.ToInt32(size));
            _paragraphPractice?.UpdateFont(Convert.ToInt32(size));
            _globalDatabase.SaveSetting(AllSetting.FontSize, size);
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            _timer.Stop();
            this.NavigateTo()?.Navigate(new Lessons());
        }

        /// <summary>
        /// The key drill takes its keys from the page, so the page holds the focus from the start.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            if (_buttonPractice != null)
                Focus();
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e) => _timer.Stop();
    }
}

/*
 * Builds the shell on start: it reads every story from the database into LessonList, loads the
 * registered user, and shows Registration or Lessons in the frame. Each menu item then sends the
 * frame to a freshly made page.
 */
using System.Windows;
using Typing.Master.Core;
using TypingMaster.utility;

namespace TypingMaster {
    /// <summary>
    /// The shell: a menu over the frame that shows the pages.
    /// </summary>
    public partial class MainWindow : Window {

        public MainWindow() {
            InitializeComponent();
            var globalDatabase = new GlobalDatabase(Constant.ConnectionString);
            LessonList.Lessons = globalDatabase.GetStories();
            // Must run before RequiredPage, which picks Registration while
            // GlobalDatabase.UserDetail is still null.
            globalDatabase.LoadUserDetail();
            this.MainFrame.Navigate(PageExtensions.RequiredPage());
        }

        /// <summary>
        /// Goes through RequiredPage as well, so a user who has not registered lands on
        /// Registration instead.
        /// </summary>
        private void Lessons_Click(object sender, RoutedEventArgs e) => this.MainFrame.Navigate(PageExtensions.RequiredPage());

        private void Settings_Click(object sender, RoutedEventArgs e) => this.MainFrame.Navigate(new SettingsPage());

        private void Buy_Click(object sender, RoutedEventArgs e) => this.MainFrame.Navigate(new UPIPayment());

        private void ReportIssue_Click(object sender, RoutedEventArgs e) => this.MainFrame.Navigate(new ReportIssue());

        private void Help_Click(object sender, RoutedEventArgs e) => this.MainFrame.Navigate(new Help());

        private void About_Click(object sender, RoutedEventArgs e) => this.MainFrame.Navigate(new About());
    }
}

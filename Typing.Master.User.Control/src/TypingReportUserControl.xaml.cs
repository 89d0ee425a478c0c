/*
 * Shows the results of a typing session in a printable report. Load copies the date, the user name
 * and the TypingReport figures into the labels and progress bars. Printing hides the two buttons
 * for the capture and then shows them again. Close is passed to the host through OnEssayClicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Typing.Master.Core;

namespace TypingMasterUserControl.Controls
{
    /// <summary>
    /// Interaction logic for TypingReportUserControl.xaml
    /// </summary>
    public partial class TypingReportUserControl : UserControl
    {
        public event EventHandler OnEssayClicked;
        public TypingReportUserControl()
        {
            InitializeComponent();
        }
        private void BtnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Hidden before PrintVisual so that the buttons do not appear on the printed page.
            BtnPrint.Visibility = Visibility.Hidden;
            BtnClose.Visibility = Visibility.Hidden;
            PrintDialog printDlg = new PrintDialog();
            printDlg.PrintVisual(this, GlobalCons.RPT_PRINT_DIALOG);
            BtnPrint.Visibility = Visibility.Visible;
            BtnClose.Visibility = Visibility.Visible;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            OnEssayClicked(this,EventArgs.Empty);
        }
        public void Load()
        {

            // The date is formatted as day/month/year.
            lblDate.Content = DateTime.Now.ToString("dd/MM/yyyy");
            lblUserName.Content = GlobalDatabase.UserDetail.Name;
            // Completion and accuracy are rounded to two decimals for both the bar and the text.
            // Speed is shown unrounded.
            RCompleted.Value = Math.Round(TypingReport.Completed, 2);
            RCompletedText.Text = Math.Round(TypingReport.Completed, 2).ToString();
            RpbAccuracy.Value = Math.Round(TypingReport.Accuracy, 2);
            RAccuracyText.Text = Math.Round(TypingReport.Accuracy, 2).ToString();
            RpbSpeed.Value = TypingReport.Speed;
            RSpeedText.Text = TypingReport.Speed.ToString();
            lblTime.Content = TypingReport.Time;
            lblWordType.Content = TypingReport.TotalWordTyped;
            lblBackSpace.Content = TypingReport.Backspace;
            lblTotalWords.Content = TypingReport.TotalWords;
        }
    }
}

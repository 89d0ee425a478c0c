/*
 * Shows a report page in an embedded WebBrowser beside a connection indicator. On load, script
 * errors are silenced, REPORT_URL is opened and the indicator is set, and each mouse move over the
 * page refreshes the indicator.
 */
using TypingMaster.utility;

namespace TypingMaster {
    /// <summary>
    /// ReportIssue.xaml 的交互逻辑
    /// </summary>
    public partial class ReportIssue {
        public ReportIssue() {
            InitializeComponent();
        }

        private void CheckInternet() {
            if (Typing.Master.Core.GlobalExtensionMethod.IsInternetAvailable()) {
                this.EliCheckInternet.Fill = System.Windows.Media.Brushes.DarkGreen;
                this.LblInternet.Content = "Internet Connected";
            }
            else {
                this.EliCheckInternet.Fill = System.Windows.Media.Brushes.Red;
                this.LblInternet.Content = "No Internet";
            }
        }

        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            // Runs before Navigate so script errors from the first page load are already
            // suppressed.
            this.HideScriptErrors(this.WbReportIssue, true);
            this.WbReportIssue.Navigate(Typing.Master.Core.GlobalCons.REPORT_URL);
            this.CheckInternet();
        }

        private void Page_MouseMove(object sender, System.Windows.Input.MouseEventArgs e) => this.CheckInternet();

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e) => this.MoveToRequiredPage();

        public void HideScriptErrors(System.Windows.Controls.WebBrowser wb, bool Hide) {
            // Reflection reads the browser's non-public COM field; if the field is absent or not
            // yet set, the method returns without changing anything.
            System.Reflection.FieldInfo fiComWebBrowser = typeof(System.Windows.Controls.WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fiComWebBrowser == null)
                return;

            object objComWebBrowser = fiComWebBrowser.GetValue(wb);
            if (objComWebBrowser == null)
                return;

            // Sets the COM object's Silent property late-bound, and the return value is discarded.
            _ = objComWebBrowser.GetType().InvokeMember("Silent", System.Reflection.BindingFlags.SetProperty,
                null, objComWebBrowser, new object[] { Hide });
        }
    }
}

/*
 * Code-behind for the Help page, whose single button handler hands navigation to
 * MoveToRequiredPage.
 */
using TypingMaster.utility;

namespace TypingMaster {
    /// <summary>
    /// Help.xaml 的交互逻辑
    /// </summary>
    public partial class Help {
        public Help() {
            InitializeComponent();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e) => this.MoveToRequiredPage();
    }
}

/*
 * Code-behind for the About page, whose single button handler calls MoveToRequiredPage.
 */
using TypingMaster.utility;

namespace TypingMaster {
    /// <summary>
    /// About.xaml 的交互逻辑
    /// </summary>
    public partial class About {
        public About() {
            InitializeComponent();
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e) => this.MoveToRequiredPage();
    }
}

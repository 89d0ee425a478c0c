/*
 * Hosts ucCharacterGame and answers its ExitClicked event by navigating to a new Lessons page.
 */
using TypingMaster.utility;

namespace TypingMaster {

    /// <summary>
    /// GameBook.xaml 的交互逻辑
    /// </summary>
    public partial class GameBook {

        public GameBook() {
            InitializeComponent();
            this.ucCharacterGame.ExitClicked += this.OnExitClicked;
        }

        /// <summary>
        /// Each exit creates a fresh Lessons instance.
        /// </summary>
        private void OnExitClicked(object sender, System.EventArgs e) => this.NavigateTo().Navigate(new Lessons());
    }
}

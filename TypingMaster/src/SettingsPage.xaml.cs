/*
 * Shows the Settings control and, when it signals exit, moves to Registration or Lessons as
 * RequiredPage picks.
 */
using TypingMaster.utility;

namespace TypingMaster {

    /// <summary>
    /// Hosts the library's Settings control.
    /// </summary>
    public partial class SettingsPage {

        public SettingsPage() {
            InitializeComponent();
            this.ucSettings.ExitClicked += this.OnExitClicked;
        }

        private void OnExitClicked(object sender, System.EventArgs e) => this.MoveToRequiredPage();
    }
}

/*
 * Hosts the UPI payment control; on its ExitClicked event it navigates to Registration when
 * GlobalDatabase.UserDetail is null, otherwise to Lessons.
 */
using TypingMaster.utility;

namespace TypingMaster {

    /// <summary>
    /// UPIPayment.xaml 的交互逻辑
    /// </summary>
    public partial class UPIPayment {

        public UPIPayment() {
            InitializeComponent();
            this.ucUpiPaymentControl.ExitClicked += this.OnExitClicked;
        }

        /// <summary>
        /// A fresh page instance is created on each exit.
        /// </summary>
        private void OnExitClicked(object sender, System.EventArgs e) {
            if (Typing.Master.Core.GlobalDatabase.UserDetail == null)
                this.NavigateTo().Navigate(new Registration());
            else
                this.NavigateTo().Navigate(new Lessons());
        }
    }
}

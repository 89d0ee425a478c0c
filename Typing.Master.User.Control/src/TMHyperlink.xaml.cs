using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Typing.Master.Core;

namespace TypingMasterUserControl.Controls
{
    /// <summary>
    /// Interaction logic for TMHyperlink.xaml
    /// </summary>
    public partial class TMHyperlink : UserControl
    {
        /// <summary>
        /// Property for font-size
        /// </summary>
        public double FontSize { get; set; }

        /// <summary>
        /// Property to enter url
        /// </summary>
        public string NavigateUri { get => Convert.ToString(url); set => url = new Uri(value); }    

        /// <summary>
        /// Property for url name to display
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Font-weight
        /// </summary>
        public FontWeight FontWeight { get; set; }

        /// <summary>
        /// Backing field for NavigateUri. It stays null until a value is set, so the getter then
        /// returns empty text. The setter throws on null or relative text.
        /// </summary>
        private Uri url;

        /// <summary>
        /// Constructor for hyperlink
        /// </summary>
        public TMHyperlink()
        {
            InitializeComponent();
            DataContext = this;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Hands the address to the shell, which opens it in the default browser.
                Process.Start(new ProcessStartInfo(e.Uri.ToString()) { UseShellExecute = true });
                // Marked handled only when the launch succeeded.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed so a bad link never crashes the view.
                GlobalExtensionMethod.WriteLog(ex.Message, "", "");
            }
        }
    }
}

/*
 * Hyperlink control bound to its own properties that opens the requested address with
 * Process.Start when the link asks to navigate. A failure to start the process is written to the
 * log and is not rethrown.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Typing.Master.Core;

namespace TypingMaster.UserControls
{
    public partial class TMHyperlink : UserControl
    {
        private Uri url;
        public double FontSize { get; set; }
        public string NavigateUri
        {
            // Returns an empty string while no address has been set.
            get { return Convert.ToString(url); }
            // new Uri throws on a null or relative string, so a malformed address fails at the
            // moment the property is set.
            set { this.url = new Uri(value); }
        }
        public string Text { get; set; }
        public FontWeight FontWeight { get; set; }

        public TMHyperlink()
        {
            InitializeComponent();
            this.DataContext = this;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                Process.Start(e.Uri.ToString());
                // Only reached when Process.Start returns without throwing; on failure the event
                // stays unhandled.
                e.Handled = true;

            }
            catch (Exception error)
            {
                error.Message.WriteLog("", "");
            }
        }
    }
}

/*
 * Shows the payment view defined in its XAML. Its only handler raises ExitClicked, leaving the
 * host to decide how to close it.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace TypingMasterUserControl.Controls
{
    /// <summary>
    /// Interaction logic for UPIPaymentControl.xaml
    /// </summary>
    public partial class UPIPaymentControl : UserControl
    {
        public UPIPaymentControl()
        {
            InitializeComponent();
        }
        public event EventHandler ExitClicked;
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ExitClicked(this,EventArgs.Empty);
        }
    }
}

/*
 * A key control whose XAML binds to its own ButtonText, because the constructor makes the control
 * its own DataContext.
 */
using System.Windows.Controls;

namespace TypingMaster.UserControls
{
    public partial class KeyboardSystemKeys : UserControl
    {
        public string ButtonText { get; set; }

        public KeyboardSystemKeys()
        {
            InitializeComponent();
            this.DataContext = this;
        }
    }
}

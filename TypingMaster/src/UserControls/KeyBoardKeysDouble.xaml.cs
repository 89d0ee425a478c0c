/*
 * Code-behind for a key with two labels; the control is its own DataContext, so its XAML binds
 * TextBlockFirst and TextBlockSecond.
 */
using System.Windows.Controls;

namespace TypingMaster.UserControls
{
    public partial class KeyBoardKeysDouble : UserControl
    {
        public string TextBlockFirst { get; set; }
        public string TextBlockSecond { get; set; }

        public KeyBoardKeysDouble()
        {
            InitializeComponent();
            this.DataContext = this;
        }
    }
}

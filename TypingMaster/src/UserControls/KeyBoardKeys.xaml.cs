/*
 * Holds four text values for one keyboard key and makes itself its own DataContext, so its XAML
 * can bind to those properties directly.
 */
using System.Windows.Controls;

namespace TypingMaster.UserControls
{
    public partial class KeyBoardKeys : UserControl
    {
        public string TextBlockFirst { get; set; }

        public string TextBlockSecond { get; set; }

        public string TextBlockThird { get; set; }

        public string TextBlockFourth { get; set; }

        public KeyBoardKeys()
        {
            InitializeComponent();
            this.DataContext = this;
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using Typing.Master.Core;

namespace TypingMasterUserControl.Controls
{
    /// <summary>
    /// Interaction logic for KeyboardSystemKeys.xaml
    /// </summary>
    public partial class KeyboardSystemKeys : UserControl
    {
        /// <summary>
        /// Value of button
        /// </summary>
        public string ButtonText { get; set; }

        /// <summary>
        /// Constructor of KeyboardSystemKeys
        /// </summary>
        public KeyboardSystemKeys()
        {
            InitializeComponent();
            // The control is its own binding source, so XAML bindings read ButtonText from this
            // instance.
            DataContext = this;
        }
    }
}

using System.Windows.Controls;
using Typing.Master.Core;

namespace TypingMasterUserControl.Controls
{
    /// <summary>
    /// Interaction logic for KeyBoardKeys.xaml
    /// </summary>
    public partial class KeyBoardKeys : UserControl
    {
        /// <summary>
        /// First text 
        /// </summary>
        public string TextBlockFirst { get; set; }

        /// <summary>
        /// Second text
        /// </summary>
        public string TextBlockSecond { get; set; }

        /// <summary>
        /// Third text
        /// </summary>
        public string TextBlockThird { get; set; }

        /// <summary>
        /// Fourth text
        /// </summary>
        public string TextBlockFourth { get; set; }

        /// <summary>
        /// Check only first value has or not
        /// </summary>
        public bool HasOnlyFirstValue
        {
            get
            {
                // True only when the first label is non-empty and the other three are null or
                // empty, e.g. "A" alone gives true, while "1" with "!" gives false.
                return !string.IsNullOrEmpty(TextBlockFirst) && string.IsNullOrEmpty(TextBlockSecond) && string.IsNullOrEmpty(TextBlockThird) && string.IsNullOrEmpty(TextBlockFourth);
            }
        }

        /// <summary>
        /// Constructor for Keyboardkeys
        /// </summary>
        public KeyBoardKeys()
        {
            InitializeComponent();
            // Set after InitializeComponent so the XAML bindings resolve against this control's
            // own label properties.
            DataContext = this;

            // Applied after InitializeComponent, so it replaces any background set in the XAML.
            Background = GlobalExtensionMethod.BackgroundColorFun("#FFECF2DE");
        }
    }
}

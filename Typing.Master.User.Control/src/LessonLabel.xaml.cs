/*
 * A lesson label control that acts as its own binding source; setting its icon or foreground
 * raises PropertyChanged, so bound elements refresh when those values change.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace TypingMasterUserControl.Controls
{
    /// <summary>
    /// Interaction logic for LessonLabel.xaml
    /// </summary>
    public partial class LessonLabel : UserControl,INotifyPropertyChanged
    {
        public string LIcon { get => _lIcon;
            set
            {
                _lIcon = value;
                NotifyPropertyChange(nameof(LIcon));

            }
        }
        public Brush CustomForeground { get => _customForeground; 
            set
            {
                _customForeground = value;
                NotifyPropertyChange(nameof(CustomForeground));

            }
        }
        public string LTime { get; set; }
        public string LName { get; set; }
        public string LSerialNumber { get; set; }
        private string _lIcon;
        /// <summary>
        /// Labels start black until CustomForeground is assigned.
        /// </summary>
        private Brush _customForeground = Brushes.Black;

        public LessonLabel()
        {
            InitializeComponent();
            // Bindings with no explicit source then resolve against this control's own properties.
            DataContext = this; // Set DataContext to `this` for binding
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChange(string propertyName)
        {
            // The null-conditional call skips raising when nothing has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    



    }
}

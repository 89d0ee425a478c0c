/*
 * Lesson entry control that is its own DataContext, so its XAML binds to the lesson time, name,
 * serial number, icon and foreground brush. Only CustomForeground and LIcon raise PropertyChanged,
 * so only those two update the view when changed after the bindings have been read; the three
 * plain string properties show whatever value they hold when binding takes place.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace TypingMaster.UserControls
{
    public partial class LessonLabel : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Black until a caller assigns another brush.
        /// </summary>
        private Brush _customForeground = Brushes.Black;
        public Brush CustomForeground
        {
            get { return _customForeground; }
            set
            {
                _customForeground = value;
                NotifyPropertyChange("CustomForeground");
            }
        }

        public string LTime { get; set; }
        public string LName { get; set; }
        public string LSerialNumber { get; set; }

        private string _lIcon;
        public string LIcon
        {
            get { return _lIcon; }
            set
            {
                _lIcon = value;
                NotifyPropertyChange("LIcon");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given property name; the null check skips raising when
        /// nothing has subscribed yet.
        /// </summary>
        protected void NotifyPropertyChange(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion INotifyPropertyChanged Members

        public LessonLabel()
        {
            InitializeComponent();
            this.DataContext = this;
        }
    }
}

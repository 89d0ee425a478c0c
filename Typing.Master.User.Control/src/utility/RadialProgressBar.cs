using System.Windows.Controls;

namespace TypingMasterUserControl.utility
{
    /// <summary>
    /// The report's score bar, a plain ProgressBar from 0 to 100.
    /// </summary>
    public class RadialProgressBar : ProgressBar
    {
    }
}

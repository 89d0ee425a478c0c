using System.Windows;

namespace TypingMaster {
    /// <summary>
    /// The program's start: it opens MainWindow.
    /// </summary>
    public partial class App : Application {
    }
}

/*
 * Assigns the keys of a US keyboard to the fingers that type them and gives the on-screen hands
 * their colours. The key names are the on-screen keys' x:Names ("tab", "Caps", "Ctrl2"), not WPF
 * Key names, so a pressed key must be translated before it is looked up here.
 */
using System.Windows.Media;

namespace Typing.Master.Core
{
    /// <summary>
    /// The keys each finger types on a US keyboard, by the keyboard's x:Names, and the colours
    /// of the on-screen hands.
    /// </summary>
    public static class GlobalConstant
    {
        /// <summary>
        /// The left little finger also owns Tab, Caps, LeftShift and the left Ctrl.
        /// </summary>
        public static readonly string[] LFingerLittle = { "Oem3", "D1", "Q", "A", "Z", "tab", "Caps", "LeftShift", "Ctrl" };
        public static readonly string[] LFingerRing = { "D2", "W", "S", "X" };
        public static readonly string[] LFingerMid = { "D3", "E", "D", "C" };
        public static readonly string[] LFingerPointer = { "D4", "D5", "R", "T", "F", "G", "V", "B" };
        public static readonly string[] RThumb = { "Space" };
        public static readonly string[] RFingerPointer = { "D6", "D7", "Y", "U", "H", "J", "N", "M" };
        public static readonly string[] RFingerMid = { "D8", "I", "K", "OemComma" };
        public static readonly string[] RFingerRing = { "D9", "O", "L", "OemPeriod" };
        /// <summary>
        /// The right little finger covers the widest group: the number-row keys from D0 onward, the
        /// punctuation keys, Back, Enter, RightShift and the right Ctrl.
        /// </summary>
        public static readonly string[] RFingerlittle = { "D0", "OemMinus", "OemPlus", "Back", "P", "OemOpenBrackets", "Oem6", "Oem5", "Oem1", "OemQuotes", "Enter", "OemQuestion", "RightShift", "Ctrl2" };

        /// <summary>
        /// The Brushes values are frozen shared instances, so to change a colour, assign a
        /// different brush rather than editing one of these.
        /// </summary>
        public static readonly Brush LittleFingerBrush = Brushes.Orange;
        public static readonly Brush RingFingerBrush = Brushes.MediumPurple;
        public static readonly Brush MidFingerBrush = Brushes.DeepSkyBlue;
        public static readonly Brush PointerFingerBrush = Brushes.LimeGreen;
        public static readonly Brush blueBrush = Brushes.RoyalBlue;
        public static readonly Brush EllipseColorBrush = Brushes.LightGray;
    }
}

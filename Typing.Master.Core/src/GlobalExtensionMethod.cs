using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace Typing.Master.Core
{
    public static class GlobalExtensionMethod
    {
        /// <summary>
        /// Pressed WPF key names whose on-screen key has another x:Name.
        /// </summary>
        private static readonly Dictionary<string, string> KeyboardNames = new Dictionary<string, string>
        {
            { "Return", "Enter" }, { "Tab", "tab" }, { "Capital", "Caps" }, { "CapsLock", "Caps" },
            { "LeftCtrl", "Ctrl" }, { "RightCtrl", "Ctrl2" }, { "LWin", "Win" }, { "RWin", "Win2" },
            { "LeftAlt", "Alt" }, { "System", "Alt" }
        };

        /// <summary>
        /// Width of the screen's work area.
        /// </summary>
        public static double Width => SystemParameters.WorkArea.Width;

        /// <summary>
        /// Appends a line to the program's log file. Logging never throws.
        /// </summary>
        public static void WriteLog(this string message, string where, string trace)
        {
            try
            {
                Directory.CreateDirectory(FormalCons.DataFolder);
                File.AppendAllText(Path.Combine(FormalCons.DataFolder, "TypingMaster.log"), $"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {where} {message} {trace}{Environment.NewLine}");
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        /// <summary>
        /// True when a network connection is up. It calls no outside host.
        /// </summary>
        public static bool IsInternetAvailable()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }

        public static void SetCulture(this TextBox textBox, string culture)
        {
            textBox.Language = XmlLanguage.GetLanguage(culture);
            InputLanguageManager.SetInputLanguage(textBox, new CultureInfo(culture));
        }

        /// <summary>
        /// Shows a prompt behind an empty practice box, "Press Space to begin" when message is
        /// empty, or hides it.
        /// </summary>
        public static void UpdateContentTextboxMessage(TextBox textBox, string message, Visibility visibility)
        {
            if (visibility != Visibility.Visible)
            {
                textBox.ClearValue(Control.BackgroundProperty);
                return;
            }
            var prompt = new TextBlock
            {
                Text = string.IsNullOrEmpty(message) ? "Press Space to begin" : message,
                Foreground = Brushes.Gray,
                FontSize = textBox.FontSize
            };
            textBox.Background = new VisualBrush(prompt) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left, AlignmentY = AlignmentY.Top };
        }

        /// <summary>
        /// Paints the on-screen key of that x:Name; for "X|Y" both keys.
        /// </summary>
        public static void ResetButtonColor(this string keyName, StackPanel keyboard, Brush brush)
        {
            if (string.IsNullOrEmpty(keyName))
                return;
            foreach (string name in keyName.Split('|'))
            {
                Control key = Keys(keyboard.Children).FirstOrDefault(o => o.Name == name);
                if (key != null)
                    key.Background = brush;
            }
        }

        /// <summary>
        /// Paints the on-screen key of a pressed WPF key name (Return, Tab, Capital, LeftCtrl...).
        /// </summary>
        public static void ResetButtonColor_v2(this string keyName, StackPanel keyboard, Brush brush)
        {
            if (keyName != null && KeyboardNames.TryGetValue(keyName, out string name))
                keyName = name;
            keyName.ResetButtonColor(keyboard, brush);
        }

        /// <summary>
        /// Every key of the keyboard's rows back to its normal colour.
        /// </summary>
        public static void ChangeBackColor(this UIElementCollection rows)
        {
            Brush normal = BackgroundColorFun("#FFECF2DE");
            foreach (Control key in Keys(rows))
                key.Background = normal;
        }

        public static SolidColorBrush BackgroundColorFun(string hex)
        {
            return new SolidColorBrush((Color)ColorConverter.ConvertFromString(hex));
        }

        /// <summary>
        /// This machine's id.
        /// </summary>
        public static string GetSerialNo()
        {
            return Environment.MachineName;
        }

        /// <summary>
        /// Replaces each letter and digit by the one at the same place in replacer (A–Z, then
        /// 0–9); letters are taken as capitals and other characters stay.
        /// </summary>
        public static string CustomEncode(string value, string replacer)
        {
            const string plain = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            return new string((value ?? string.Empty).ToUpperInvariant().Select(c => plain.IndexOf(c) is int i && i >= 0 ? replacer[i] : c).ToArray());
        }

        /// <summary>
        /// Selects the item whose text is value; nothing when none is.
        /// </summary>
        public static void ComboSelectedIndex(this ComboBox comboBox, string value)
        {
            comboBox.SelectedIndex = comboBox.Items.Cast<object>().ToList()
                .FindIndex(o => (o is ComboBoxItem item ? Convert.ToString(item.Content) : Convert.ToString(o)) == value);
        }

        /// <summary>
        /// The box's text without the trailing paragraph break.
        /// </summary>
        public static string Text(this RichTextBox richTextBox)
        {
            string text = new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd).Text;
            return text.EndsWith("\r\n") ? text.Substring(0, text.Length - 2) : text;
        }

        /// <summary>
        /// Searches the logical tree, which also holds the content of tabs not shown yet.
        /// </summary>
        public static UIElement FindElementByUid(this DependencyObject parent, string uid)
        {
            foreach (DependencyObject child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                if (child is UIElement element && element.Uid == uid)
                    return element;
                UIElement found = child.FindElementByUid(uid);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static IEnumerable<Control> Keys(UIElementCollection rows)
        {
            return rows.OfType<Panel>().SelectMany(row => row.Children.OfType<Control>());
        }
    }
}

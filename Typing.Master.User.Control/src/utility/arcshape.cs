/*
 * Declares two enums: ArcMode, with Fill, Shape and Pie, and ArcShape, holding only Rectangle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace TypingMasterUserControl.utility
{
    public enum ArcMode
    {
        Fill,
        Shape,
        Pie
    }

    public enum ArcShape
    {
        Rectangle
    }
}

/*
 * Enumerations for how an arc is drawn and its shape.
 */
using System.Windows;
using System.Windows.Shapes;

namespace TypingMaster.utility
{
    public enum ArcMode { Fill, Shape, Pie }
    public enum ArcShape { Rectangle }

    
}

/*
 * Colours the right-hand finger ellipse that matches a typed key and later puts the finger
 * ellipses back to the default colour. The constructor collects the ellipses that ResetColor
 * repaints. FingerHighlighter paints one finger per call. Callers reset between keys, because
 * highlighting never clears an earlier colour.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using Typing.Master.Core;

namespace TypingMasterUserControl.Controls
{
    /// <summary>
    /// Interaction logic for UCRightHand.xaml
    /// </summary>
    public partial class UCRightHand : UserControl
    {
        Delegates delegates = new Delegates();
        List<Ellipse> ellipseList = new List<Ellipse>();
        public UCRightHand()
        {
            InitializeComponent();
            // Takes the Ellipse children in canvas order and drops the first one, so ResetColor
            // never repaints that first ellipse.
            ellipseList = CanvasRightHand.Children.OfType<Ellipse>().Skip(1).ToList();
        }

        public void FingerHighlighter(string keyName)
        {
            // Checks run in this order and the first match wins, so a key mapped to several
            // fingers lights only the earliest. A key that matches no finger changes nothing.
            if (delegates.hasFinger(GlobalConstant.RThumb, keyName))
            {
                EllipseRightThumb.Fill = GlobalConstant.blueBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.RFingerlittle, keyName))
            {
                EllipseRightLittle.Fill = GlobalConstant.LittleFingerBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.RFingerRing, keyName))
            {
                EllipseRightRing.Fill = GlobalConstant.RingFingerBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.RFingerMid, keyName))
            {
                EllipseRightMid.Fill = GlobalConstant.MidFingerBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.RFingerPointer, keyName))
            {
                EllipseRightPointer.Fill = GlobalConstant.PointerFingerBrush;
            }
        }
        public void ResetColor()
        {
            ellipseList.ForEach(item => item.Fill = GlobalConstant.EllipseColorBrush);
        }
    }
}

/*
 * Right hand diagram that colours the thumb or finger used for a given key and clears those
 * colours again. FingerHighlighter tests the thumb, then the little, ring, middle and pointer
 * finger key sets, and fills only the first match; a key in none of them changes nothing.
 * ResetColor restores the default brush on every canvas ellipse after the first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Typing.Master.Core;

namespace TypingMaster.UserControls
{
    public partial class UCRightHand : UserControl
    {
        Delegates delegates = new Delegates();
        List<System.Windows.Shapes.Ellipse> ellipseList = new List<System.Windows.Shapes.Ellipse>();

        public UCRightHand()
        {
            InitializeComponent();
            // Skip(1) leaves the canvas's first ellipse out of the reset list, so ResetColor never
            // recolours it.
            ellipseList = CanvasRightHand.Children.OfType<System.Windows.Shapes.Ellipse>().Skip(1).ToList();
        }

        public void FingerHighlighter(string keyName)
        {
            // The thumb is tested first, so a key listed for both the thumb and a finger lights
            // only the thumb.
            if (delegates.hasFinger(GlobalConstant.RThumb, keyName))
            {
                this.EllipseRightThumb.Fill = GlobalConstant.blueBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.RFingerlittle, keyName))
            {
                this.EllipseRightLittle.Fill = GlobalConstant.LittleFingerBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.RFingerRing, keyName))
            {
                this.EllipseRightRing.Fill = GlobalConstant.RingFingerBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.RFingerMid, keyName))
            {
                this.EllipseRightMid.Fill = GlobalConstant.MidFingerBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.RFingerPointer, keyName))
            {
                this.EllipseRightPointer.Fill = GlobalConstant.PointerFingerBrush;
            }
        }

        public void ResetColor()
        {
            ellipseList.ForEach(item => 
            {
                item.Fill = GlobalConstant.EllipseColorBrush;
            });
        }
    }
}

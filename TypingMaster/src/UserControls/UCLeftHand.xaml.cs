/*
 * Left hand diagram that colours the finger used for a given key and clears those colours again.
 * FingerHighlighter tests the little, ring, middle and pointer finger key sets in that order and
 * fills only the first match; a key in none of them leaves the hand unchanged. ResetColor paints
 * every ellipse in the canvas except the first one back to the default brush.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Typing.Master.Core;

namespace TypingMaster.UserControls
{
    public partial class UCLeftHand : UserControl
    {
        Delegates delegates = new Delegates();
        List<System.Windows.Shapes.Ellipse> ellipseList = new List<System.Windows.Shapes.Ellipse>();

        public UCLeftHand()
        {
            InitializeComponent();
            // Skip(1) leaves the canvas's first ellipse out of the reset list, so ResetColor never
            // recolours it.
            ellipseList = CanvasLeftHand.Children.OfType<System.Windows.Shapes.Ellipse>().Skip(1).ToList();
        }

        public void FingerHighlighter(string keyName)
        {
            if (delegates.hasFinger(GlobalConstant.LFingerLittle, keyName))
            {
                this.EllipseLeftLittle.Fill = GlobalConstant.LittleFingerBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.LFingerRing, keyName))
            {
                this.EllipseLeftRing.Fill = GlobalConstant.RingFingerBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.LFingerMid, keyName))
            {
                this.EllipseLeftMid.Fill = GlobalConstant.MidFingerBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.LFingerPointer, keyName))
            {
                this.EllipseLeftPointer.Fill = GlobalConstant.PointerFingerBrush;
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

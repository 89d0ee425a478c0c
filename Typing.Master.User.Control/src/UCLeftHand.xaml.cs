/*
 * Colours the left-hand finger ellipse tied to a typed key and can restore a default fill.
 * FingerHighlighter checks little, ring, middle, then pointer finger and stops at the first match,
 * so each call fills at most one ellipse. Earlier highlights stay until ResetColor repaints the
 * listed ellipses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Shapes;
using Typing.Master.Core;

namespace TypingMasterUserControl.Controls
{
    /// <summary>
    /// Interaction logic for UCLeftHand.xaml
    /// </summary>
    public partial class UCLeftHand : UserControl
    {
        private Delegates delegates = new Delegates();

        private List<Ellipse> ellipseList = new List<Ellipse>();


        /// <summary>
        /// Constructor for UCLeftHand
        /// </summary>
        public UCLeftHand()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates the canvas children; Skip(1) leaves
            // the canvas's first Ellipse out, so ResetColor never repaints it.
            ellipseList = CanvasLeftHand.Children.OfType<Ellipse>().Skip(1).ToList();
        }

        /// <summary>
        /// To Select finger according to the keyboard value
        /// </summary>
        /// <param name="keyName"></param>
        public void FingerHighlighter(string keyName)
        {
            // A key found in no finger group matches no branch and leaves every fill unchanged.
            if (delegates.hasFinger(GlobalConstant.LFingerLittle, keyName))
            {
                EllipseLeftLittle.Fill = GlobalConstant.LittleFingerBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.LFingerRing, keyName))
            {
                EllipseLeftRing.Fill = GlobalConstant.RingFingerBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.LFingerMid, keyName))
            {
                EllipseLeftMid.Fill = GlobalConstant.MidFingerBrush;
            }
            else if (delegates.hasFinger(GlobalConstant.LFingerPointer, keyName))
            {
                EllipseLeftPointer.Fill = GlobalConstant.PointerFingerBrush;
            }
        }

        /// <summary>
        /// Reset ellipse-color
        /// </summary>
        public void ResetColor()
        {
            ellipseList.ForEach(item => item.Fill = GlobalConstant.EllipseColorBrush);
        }
    }
}

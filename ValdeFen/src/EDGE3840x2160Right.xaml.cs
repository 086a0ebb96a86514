using System.Windows;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// The side menu of the EDGE (3840x2160) product mode: the 2013 side menu's view and rules, built
    /// only in that mode; its pen buttons sync with the canvas through the EDGE bottom menu.
    /// </summary>
    public class EDGE3840x2160Right : FloatingMainRightMenu2013
    {
        public EDGE3840x2160Right() : base(RegHelperCom.enumProductMode.EDGE)
        {
        }

        protected override void rdoFuncPen_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.mainBottomMenuEdgeUD.changePenState();
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// The side menu of the 2013 product mode. The bottom menu hands it every board mode change
    /// (SetBoardMode); the settings clear its pen and eraser buttons when the canvas starts erasing.
    /// Like the bottom menu it is built only in that product mode.
    /// </summary>
    public partial class FloatingMainRightMenu2013 : UserControl
    {
        private MYBOARD_MODE mMyBoardMode;

        public FloatingMainRightMenu2013() : this(RegHelperCom.enumProductMode.SBMODE)
        {
        }

        /// <summary>The menu is built only in the product mode it belongs to.</summary>
        protected FloatingMainRightMenu2013(RegHelperCom.enumProductMode productMode)
        {
            if (RegiHelperSrc.ProductMode == productMode)
                InitializeComponent();
        }

        public MYBOARD_MODE MyBoardMode
        {
            get { return mMyBoardMode; }
        }

        /// <summary>Erasers work on the board only: in windows mode they are disabled and the pens cleared.</summary>
        internal void SetBoardMode(MYBOARD_MODE mode)
        {
            mMyBoardMode = mode;
            if (LayoutRoot == null)
                return;
            grdErasers.IsEnabled = mode != MYBOARD_MODE.WINDOWS;
            if (mode == MYBOARD_MODE.WINDOWS)
                procSbPenNoSelect(true);
        }

        /// <summary>With bForce every pen button is cleared; without it only in windows mode.</summary>
        internal void procSbPenNoSelect(bool bForce = false)
        {
            if (LayoutRoot == null)
                return;
            if (bForce || mMyBoardMode == MYBOARD_MODE.WINDOWS)
            {
                rdoFuncPenNormal.IsChecked = false;
                rdoFuncPenPressure.IsChecked = false;
                rdoFuncPenHighlight.IsChecked = false;
            }
        }

        /// <summary>A pen button syncs with the canvas through the bottom menu, as its own pen buttons do.</summary>
        protected virtual void rdoFuncPen_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.mainBottomMenu2013.changePenState();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            string programMainArray = RegiHelperSrc.Instance.ProgramMainArray;
            if (programMainArray == "Left" || programMainArray == "Right" || programMainArray == "Center")
            {
                HorizontalAlignment = programMainArray == "Left" ? HorizontalAlignment.Left
                    : programMainArray == "Right" ? HorizontalAlignment.Right : HorizontalAlignment.Center;
                Visibility = Visibility.Visible;
            }
        }
    }
}

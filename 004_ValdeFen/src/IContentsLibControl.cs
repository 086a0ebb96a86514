using System.Windows;
using System.Windows.Controls;

namespace ValdeFen
{
    /// <summary>
    /// A content library view (the floating ContentsLibControl, or the library tab of PageNavi2018)
    /// as the main window's library handlers reach it: focus, which list is shown, double-click
    /// state and dragging an item from a list onto the board.
    /// </summary>
    public interface IContentsLibControl
    {
        bool getIsFocused();

        void Focus2();

        /// <summary>True while the contents list (not the clip art list) is shown.</summary>
        bool getGrdCon_Visibility();

        void setIsDoubleClicked(bool v);

        /// <summary>Starts dragging the item of parent under lclPoint; true when it was dropped.</summary>
        bool DragSubProcess_call(RoutedEventArgs e, ListView parent, ref Point lclPoint);
    }
}

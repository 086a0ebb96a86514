using System.Windows;
using System.Windows.Media;

namespace ValdeFen
{
    /// <summary>
    /// What the older page explorer's IWB reader calls on the main window: the new board canvas of a
    /// page read from a document, and the board's start before its first page is shown.
    /// </summary>
    public partial class PowerInkWindow
    {
        /// <summary>A new white board canvas of screen size, for a page read from a document.</summary>
        public PowerInkCanvas CanvasInitial_Create2()
        {
            PowerInkCanvas pc = new PowerInkCanvas();
            pc.Width = SWidth();
            pc.Height = SHeight();
            pc.Background = Brushes.White;
            return pc;
        }

        /// <summary>Before the first page of a document is shown: the board is visible and its view reset.</summary>
        public void CommonInitial_FirstStart()
        {
            inkPresenter.Visibility = Visibility.Visible;
            ZoomViewCallTime = CNativeWIN32.TickMillis();
        }
    }
}

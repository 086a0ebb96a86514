/*
 * Shows a draggable popup with controls for screen recording, created once and reused through
 * getInstance. The constructor places it 300 units above the bottom edge: at x 160 when
 * RegiHelperSrc.Instance.ProgramMainArray is "Left", and otherwise 156 units from the right edge.
 * Dragging its thumb moves it and pauses the multi-touch driver for the duration of the drag. Its
 * buttons forward to CExpendAppLink.Instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using LGMultiTouchDriver;


namespace ValdeFen
{
    /// <summary>
    /// PopupMovieMake.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PopupMovieMake : Popup
    {
        private static PopupMovieMake gMovieMaker = null;
        /// <summary>
        /// The instance is created on first request. Cancelling only sets IsOpen to false, so later
        /// calls return the same popup.
        /// </summary>
        public static PopupMovieMake getInstance()
        {
            if (gMovieMaker == null)
                gMovieMaker = new PopupMovieMake();
            return gMovieMaker;
        }

        private PopupMovieMake()
        {
            InitializeComponent();

            RegiHelperSrc.Instance.bMovieMakerFlag = false;
            double startdIconX = 0;
            if (RegiHelperSrc.Instance.ProgramMainArray == "Left")
            {
                startdIconX = 160;
            }
            else
            {
                // For example, a width of 1920 gives a horizontal offset of 1764.
                startdIconX = PowerInkWindow.SWidth() - ((double)156);
            }
            double startdIconY = PowerInkWindow.SHeight() - ((double)300);
            Point startPos = new Point(startdIconX, startdIconY);

            this.HorizontalOffset = startPos.X;
            this.VerticalOffset = startPos.Y;
        }

        private void pMovieMake_DragStarted(object sender, DragStartedEventArgs e)
        {
            pMovieMakeThumb.CaptureMouse();
            pMovieMakeThumb.CaptureStylus();
            // Touch input is suspended here and resumed in DragCompleted, so the two handlers work
            // as a pair.
            LGMultiTouchDriverAPI.Suspend();
        }
        private void pMovieMake_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            pMovieMakeThumb.ReleaseMouseCapture();
            pMovieMakeThumb.ReleaseStylusCapture();
            LGMultiTouchDriverAPI.Resume();
        }
        
        
        private void pMovieMake_DragDelta(object sender, DragDeltaEventArgs e)
        {
            this.HorizontalOffset += e.HorizontalChange;
            this.VerticalOffset += e.VerticalChange;
        }
        
        private void movOption_Click(object sender, RoutedEventArgs e)
        {
            CExpendAppLink.Instance.SendRecordSwap(false);
        }

        private void movCancel_Click(object sender, RoutedEventArgs e)
        {
            CExpendAppLink.Instance.Close_ScreenRecApp(false);
            RegiHelperSrc.Instance.bMovieMakerFlag = false;

            IsOpen = false;
        }

    }
}

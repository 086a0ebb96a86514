/*
 * Runs a floating navigation panel that scrolls, zooms and pages the ink canvas of the
 * PowerInkWindow singleton, and can be dragged around the screen. A press on an arrow button
 * detaches the zoom view's ScrollChanged handler and writes a direction into the window's shared
 * moveDx and moveDy. It then takes one ExtendCanvas step and starts the window's shared
 * repeatTimer, which ticks into the window's repeatMoveTimer. The matching release stops and
 * clears that timer, syncs the ink presenter size and attaches ScrollChanged again. Two toggles
 * lock the horizontal or vertical arrows, and thumb drags and visibility changes go through
 * doPositon, which clamps the panel on screen and stores its place in ScreenNaviPopup_Offset.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using PenTouchCommon;

namespace ValdeFen
{
    public partial class ScreenNaviControl : UserControl
    {
        /// <summary>
        /// Raised by scrNaviModeChange_Click when the mode toggle becomes checked outside capture
        /// mode; this control only raises it and leaves the storyboard itself to its listeners.
        /// </summary>
        public delegate void changePenStateStoryboardHandler();
        public event changePenStateStoryboardHandler changePenStateStoryboard;
        public double latestZoomScale = 1;

        /// <summary>
        /// Multiplier between ScreenNaviPopup_Offset and screen pixels in doPositon: the stored
        /// offset is the pixel offset divided by 1.3, so an offset of 10 places the panel 13 pixels
        /// from its canvas position.
        /// </summary>
        const double ZOOM_FACTOR = 1.3;

        public ScreenNaviControl()
        {
            InitializeComponent();
        }
        #region settingEvent----------------------------------------------------

        /// <summary>
        /// Both branches start the same way: the long-click lock is cleared, the canvas is set to
        /// Ink before can_ActiveEditingModeChanged is called with null args, so that handler sees
        /// Ink. Both branches end with the cursor setting called with true.
        /// </summary>
        public void scrNaviModeChange_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PowerInkWindow.Instance.bLongClickLock = false; 
                PowerInkWindow.Instance.canvas.EditingMode = InkCanvasEditingMode.Ink;
                PowerInkWindow.Instance.can_ActiveEditingModeChanged(PowerInkWindow.Instance.canvas, null);
                // Checked: wheel mode is turned off, and the storyboard event fires only when the
                // current mode is not capture mode and RegHelperCom.bCapture is false.
                if (scrNaviModeChange.IsChecked == true && scrNaviModeChange.IsChecked != null)
                {
                    PowerInkWindow.Instance.IsWheelMode = false;
                    if (RegHelperCom.Instance.CurrentWindowMode != MYBOARD_MODE.CAPTURE_MODE && RegHelperCom.bCapture == false)
                    {
                        if (changePenStateStoryboard != null)
                            changePenStateStoryboard();
                    }
                }
                else
                {
                    // Unchecked: wheel mode is turned on and the canvas stops taking hit tests, so
                    // the canvas itself receives no pointer input while in this mode.
                    PowerInkWindow.Instance.IsWheelMode = true;
                    PowerInkWindow.Instance.canvas.IsHitTestVisible = false;
                }
                PowerInkWindow.Instance.gridDesignerMouseCursorSetting(null, true);
            }
            catch (Exception ex)
            {
                // Exceptions in these handlers are shown in a Windows Forms message box with the
                // stack trace rather than leaving the WPF event handler.
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        
        /// <summary>
        /// Passes the thumb's drag change straight to doPositon, which adds it to the stored offset
        /// and clamps the result.
        /// </summary>
        private void ScreenNaviThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            double dX = e.HorizontalChange;
            double dY = e.VerticalChange;

            doPositon(dX, dY);
        }

        /// <summary>
        /// Moves the panel by dX and dY while keeping it on screen; the result is written back only
        /// to ScreenNaviPopup_Offset, never to the panel's Canvas.Left or Canvas.Top.
        /// </summary>
        private void doPositon(double dX, double dY)
        {
            double l;
            double t;

            // l and t are the panel's canvas position; in right-to-left layouts the left value is
            // mirrored from the screen's right edge using this control's ActualWidth.
            if (RegiHelperSrc.Instance.ApplicationFlowDirection == FlowDirection.LeftToRight)
            {
                l = Canvas.GetLeft(PowerInkWindow.Instance.ScreenNaviPopup);
                t = Canvas.GetTop(PowerInkWindow.Instance.ScreenNaviPopup);
            }
            else
            {
                l = PowerInkWindow.SWidth() - Canvas.GetLeft(PowerInkWindow.Instance.ScreenNaviPopup) - this.ActualWidth;
                t = Canvas.GetTop(PowerInkWindow.Instance.ScreenNaviPopup);
            }            

            double newX, newY;
            // ZoomFactor includes the panel's current ScaleX and is used only for the size
            // allowance in the clamps below; the offset conversion uses the plain ZOOM_FACTOR.
            double ZoomFactor = ZOOM_FACTOR * ScreenNaviPopup_Scale.ScaleX;

            // Target position is canvas position plus offset in pixels plus the drag delta.
            // Example, left-to-right: l = 100, Offset.X = 0, dX = 50 gives newX = 150.
            newX = l + ScreenNaviPopup_Offset.X * ZOOM_FACTOR + dX;
            newY = t + ScreenNaviPopup_Offset.Y * ZOOM_FACTOR + dY;

            // Right-to-left keeps newX between -50 and SWidth / ratioX - 105 * ZoomFactor - 50;
            // left-to-right keeps it between 0 and SWidth - 105 * ZoomFactor. With ScaleX = 1 the
            // allowance is 105 * 1.3 = 136.5, so on a 1920-wide left-to-right screen newX stays at
            // or below 1783.5.
            if (RegiHelperSrc.Instance.ApplicationFlowDirection == FlowDirection.RightToLeft)
            {
                if (newX < -50) { newX = -50; }
                else if (newX > PowerInkWindow.SWidth() / PowerInkWindow.ratioX - (105 * ZoomFactor) - 50) { newX = PowerInkWindow.SWidth() / PowerInkWindow.ratioX - (105 * ZoomFactor) - 50; }
            }
            else
                if (newX < 0) { newX = 0; }
                else if (newX > PowerInkWindow.SWidth() - (105 * ZoomFactor)) { newX = PowerInkWindow.SWidth() - (105 * ZoomFactor); }

            // newY is kept between 0 and SHeight - 171 * ZoomFactor in both layouts; with ScaleX =
            // 1 on a 1080-high screen the upper bound is 1080 - 222.3 = 857.7.
            if (newY < 0) { newY = 0; }
            else if (newY > PowerInkWindow.SHeight() - (171 * ZoomFactor)) { newY = PowerInkWindow.SHeight() - (171 * ZoomFactor); }


            // Converts the clamped position back into an offset relative to l and t. Continuing
            // the example, (150 - 100) / 1.3 ≈ 38.46 is stored in Offset.X; a call with dX = dY =
            // 0 leaves the offset as it was unless it has to be clamped.
            ScreenNaviPopup_Offset.X = (newX - l) / ZOOM_FACTOR;
            ScreenNaviPopup_Offset.Y = (newY - t) / ZOOM_FACTOR;
        }

        /// <summary>
        /// Clears the long-click lock and forces a layout pass, so ActualWidth, which doPositon
        /// reads for right-to-left layouts, is current when the DragDelta events arrive.
        /// </summary>
        private void ScreenNaviThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            PowerInkWindow.Instance.bLongClickLock = false; 
            this.UpdateLayout();
        }

        /// <summary>
        /// Horizontal lock on: the left and right arrows are hidden, and their press and release
        /// handlers also return early while this toggle is checked.
        /// </summary>
        private void scrNaviMoveHChange_Checked(object sender, RoutedEventArgs e)
        {
            scrNaviLeft.Visibility = System.Windows.Visibility.Hidden;
            scrNaviRight.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Both lock toggles call the cursor setting with false, while the mode toggle always
        /// passes true.
        /// </summary>
        private void scrNaviMoveHChange_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.gridDesignerMouseCursorSetting(null, false);
        }

        /// <summary>
        /// Horizontal lock off: the left and right arrows are shown again and respond to presses.
        /// </summary>
        private void scrNaviMoveHChange_Unchecked(object sender, RoutedEventArgs e)
        {
            scrNaviLeft.Visibility = System.Windows.Visibility.Visible;
            scrNaviRight.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Vertical lock on: the up and down arrows are hidden, and their handlers return early
        /// while it stays checked.
        /// </summary>
        private void scrNaviMoveVChange_Checked(object sender, RoutedEventArgs e)
        {
            scrNaviUp.Visibility = System.Windows.Visibility.Hidden;
            scrNaviDown.Visibility = System.Windows.Visibility.Hidden;
        }

        private void scrNaviMoveVChange_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.gridDesignerMouseCursorSetting(null, false);
        }

        /// <summary>
        /// Vertical lock off: the up and down arrows are shown again.
        /// </summary>
        private void scrNaviMoveVChange_Unchecked(object sender, RoutedEventArgs e)
        {
            scrNaviUp.Visibility = System.Windows.Visibility.Visible;
            scrNaviDown.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion

        #region exentListEvent--------------------------------------------------

        /// <summary>
        /// Marks the press as handled and sets the long-click lock before the checks, so a press
        /// blocked by zoom or by the vertical lock is still handled and still leaves the lock set.
        /// </summary>
        private void scrNaviUp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;
                PowerInkWindow.Instance.bLongClickLock = true;
                if (PowerInkWindow.Instance.IsZoom)
                    return;
                
                if (scrNaviMoveVChange.IsChecked == true && scrNaviMoveVChange.IsChecked != null)
                    return;
                // ScrollChanged is detached while scrolling, and it is attached again on release
                // once the timer is stopped.
                PowerInkWindow.Instance.zoomView.ScrollChanged -= PowerInkWindow.Instance.zoomView_ScrollChanged;

                PowerInkWindow.Instance.moveDx = 0;
                // Up writes a positive vertical step of nScreenNaviSpeed with no horizontal step;
                // down uses the negative value, left a positive moveDx and right a negative one.
                // The immediate ExtendCanvas call gives one step on the press itself, before the
                // first timer tick.
                PowerInkWindow.Instance.moveDy = PowerInkWindow.Instance.nScreenNaviSpeed;
                PowerInkWindow.Instance.ExtendCanvas(PowerInkWindow.Instance.moveDx, PowerInkWindow.Instance.moveDy, true);

                // Capturing the mouse keeps the release event on this arrow even when the pointer
                // leaves it, so the matching MouseLeftButtonUp can stop the timer; AllowDrop set
                // here is cleared on release and on close.
                if (sender != null)
                {
                    ((FrameworkElement)sender).CaptureMouse();
                    ((FrameworkElement)sender).AllowDrop = true;
                }

                // The timer lives on the window and is shared by all four arrows; it is created
                // and started only when none exists, with the counter reset to 0 and
                // repeatMoveTimer called each repeatInterval milliseconds.
                if (PowerInkWindow.Instance.repeatTimer == null)
                {
                    PowerInkWindow.Instance.repeatTimer = new System.Windows.Threading.DispatcherTimer();
                    PowerInkWindow.Instance.repeatTimer.Interval = TimeSpan.FromMilliseconds(PowerInkWindow.Instance.repeatInterval);
                    PowerInkWindow.Instance.repeatTimer.Tick += new EventHandler(PowerInkWindow.Instance.repeatMoveTimer);
                    PowerInkWindow.Instance.repeatTimer.Start();
                    PowerInkWindow.Instance.repeatMoveTimerCnt = 0;
                }
                else
                {
                    // If a timer already exists no second one is made; only the shared counter is
                    // set to 100, and the running timer continues with the moveDx and moveDy just
                    // written.
                    PowerInkWindow.Instance.repeatMoveTimerCnt = 100;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Capture is released on every path, but the timer is stopped only when vertical movement
        /// is not locked and a timer exists.
        /// </summary>
        private void scrNaviUp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    ((FrameworkElement)sender).ReleaseMouseCapture();
                    ((FrameworkElement)sender).AllowDrop = false;
                }

                if (scrNaviMoveVChange.IsChecked == true && scrNaviMoveVChange.IsChecked != null)
                    return;

                if (PowerInkWindow.Instance.repeatTimer == null)
                    return;
                // Stopping and nulling the shared timer lets the next press create a fresh one;
                // the ink presenter size is synced after the timer stops.
                PowerInkWindow.Instance.repeatTimer.Stop();
                PowerInkWindow.Instance.repeatTimer = null;
                PowerInkWindow.Instance.canvasInkPresenterSizeSync();

                // Detaching before attaching avoids adding a second copy of the handler when it is
                // already attached.
                PowerInkWindow.Instance.zoomView.ScrollChanged -= PowerInkWindow.Instance.zoomView_ScrollChanged;
                PowerInkWindow.Instance.zoomView.ScrollChanged += PowerInkWindow.Instance.zoomView_ScrollChanged;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Same flow as the up arrow, with a negative vertical step.
        /// </summary>
        private void scrNaviDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;
                PowerInkWindow.Instance.bLongClickLock = true; 
                if (PowerInkWindow.Instance.IsZoom)
                    return;
                
                if (scrNaviMoveVChange.IsChecked == true && scrNaviMoveVChange.IsChecked != null)
                    return;
                PowerInkWindow.Instance.zoomView.ScrollChanged -= PowerInkWindow.Instance.zoomView_ScrollChanged;

                PowerInkWindow.Instance.moveDx = 0;
                PowerInkWindow.Instance.moveDy = 0 - PowerInkWindow.Instance.nScreenNaviSpeed;
                PowerInkWindow.Instance.ExtendCanvas(PowerInkWindow.Instance.moveDx, PowerInkWindow.Instance.moveDy, true);

                if (sender != null)
                {
                    ((FrameworkElement)sender).CaptureMouse();
                    ((FrameworkElement)sender).AllowDrop = true;
                }

                if (PowerInkWindow.Instance.repeatTimer == null)
                {
                    PowerInkWindow.Instance.repeatTimer = new System.Windows.Threading.DispatcherTimer();
                    PowerInkWindow.Instance.repeatTimer.Interval = TimeSpan.FromMilliseconds(PowerInkWindow.Instance.repeatInterval);
                    PowerInkWindow.Instance.repeatTimer.Tick += new EventHandler(PowerInkWindow.Instance.repeatMoveTimer);
                    PowerInkWindow.Instance.repeatTimer.Start();
                    PowerInkWindow.Instance.repeatMoveTimerCnt = 0;
                }
                else
                {
                    PowerInkWindow.Instance.repeatMoveTimerCnt = 100;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Unlike the up release, the ink presenter size is synced first, before capture is
        /// released and before any early return, so it also runs when the axis is locked or no
        /// timer exists; a second sync follows once the timer stops.
        /// </summary>
        private void scrNaviDown_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                PowerInkWindow.Instance.canvasInkPresenterSizeSync();
                if (sender != null)
                {
                    ((FrameworkElement)sender).ReleaseMouseCapture();
                    ((FrameworkElement)sender).AllowDrop = false;
                }

                if (scrNaviMoveVChange.IsChecked == true && scrNaviMoveVChange.IsChecked != null)
                    return;

                if (PowerInkWindow.Instance.repeatTimer == null)
                    return;
                PowerInkWindow.Instance.repeatTimer.Stop();
                PowerInkWindow.Instance.repeatTimer = null;
                PowerInkWindow.Instance.canvasInkPresenterSizeSync();

                PowerInkWindow.Instance.zoomView.ScrollChanged -= PowerInkWindow.Instance.zoomView_ScrollChanged;
                PowerInkWindow.Instance.zoomView.ScrollChanged += PowerInkWindow.Instance.zoomView_ScrollChanged;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Left and right presses go through inner methods that receive the same sender and args.
        /// </summary>
        private void scrNaviLeft_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            scrNaviLeft_InnerMouseLeftButtonDown(sender, e);
        }

        /// <summary>
        /// Positive horizontal step; returns early while the window is zoomed or horizontal
        /// movement is locked, after the press is already marked handled.
        /// </summary>
        private void scrNaviLeft_InnerMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;
                PowerInkWindow.Instance.bLongClickLock = true;
                if (PowerInkWindow.Instance.IsZoom)
                    return;
                
                if (scrNaviMoveHChange.IsChecked == true && scrNaviMoveHChange.IsChecked != null)
                    return;
                PowerInkWindow.Instance.zoomView.ScrollChanged -= PowerInkWindow.Instance.zoomView_ScrollChanged;

                PowerInkWindow.Instance.moveDx = PowerInkWindow.Instance.nScreenNaviSpeed;
                PowerInkWindow.Instance.moveDy = 0;
                PowerInkWindow.Instance.ExtendCanvas(PowerInkWindow.Instance.moveDx, PowerInkWindow.Instance.moveDy, true);

                if (sender != null)
                {
                    ((FrameworkElement)sender).CaptureMouse();
                    ((FrameworkElement)sender).AllowDrop = true;
                }

                if (PowerInkWindow.Instance.repeatTimer == null)
                {
                    PowerInkWindow.Instance.repeatTimer = new System.Windows.Threading.DispatcherTimer();
                    PowerInkWindow.Instance.repeatTimer.Interval = TimeSpan.FromMilliseconds(PowerInkWindow.Instance.repeatInterval);
                    PowerInkWindow.Instance.repeatTimer.Tick += new EventHandler(PowerInkWindow.Instance.repeatMoveTimer);
                    PowerInkWindow.Instance.repeatTimer.Start();
                    PowerInkWindow.Instance.repeatMoveTimerCnt = 0;
                }
                else
                {
                    PowerInkWindow.Instance.repeatMoveTimerCnt = 100;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        private void scrNaviLeft_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            scrNaviLeft_InnerMouseLeftButtonUp(sender);
        }

        /// <summary>
        /// Release for the left arrow, taking only the sender; the shared timer is stopped unless
        /// horizontal movement is locked or no timer exists.
        /// </summary>
        private void scrNaviLeft_InnerMouseLeftButtonUp(object sender)
        {
            try
            {
                if (sender != null)
                {
                    ((FrameworkElement)sender).ReleaseMouseCapture();
                    ((FrameworkElement)sender).AllowDrop = false;
                }

                if (scrNaviMoveHChange.IsChecked == true && scrNaviMoveHChange.IsChecked != null)
                    return;

                if (PowerInkWindow.Instance.repeatTimer == null)
                    return;
                PowerInkWindow.Instance.repeatTimer.Stop();
                PowerInkWindow.Instance.repeatTimer = null;
                PowerInkWindow.Instance.canvasInkPresenterSizeSync();

                PowerInkWindow.Instance.zoomView.ScrollChanged -= PowerInkWindow.Instance.zoomView_ScrollChanged;
                PowerInkWindow.Instance.zoomView.ScrollChanged += PowerInkWindow.Instance.zoomView_ScrollChanged;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        private void scrNaviRight_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            scrNaviRight_InnerMouseLeftButtonDown(sender, e);
        }

        /// <summary>
        /// Negative horizontal step; otherwise the same flow as the left arrow.
        /// </summary>
        private void scrNaviRight_InnerMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                e.Handled = true;
                PowerInkWindow.Instance.bLongClickLock = true;
                if (PowerInkWindow.Instance.IsZoom)
                    return;
                
                if (scrNaviMoveHChange.IsChecked == true && scrNaviMoveHChange.IsChecked != null)
                    return;
                PowerInkWindow.Instance.zoomView.ScrollChanged -= PowerInkWindow.Instance.zoomView_ScrollChanged;

                PowerInkWindow.Instance.moveDx = 0 - PowerInkWindow.Instance.nScreenNaviSpeed;
                PowerInkWindow.Instance.moveDy = 0;
                PowerInkWindow.Instance.ExtendCanvas(PowerInkWindow.Instance.moveDx, PowerInkWindow.Instance.moveDy, true); 

                if (sender != null)
                {
                    ((FrameworkElement)sender).CaptureMouse();
                    ((FrameworkElement)sender).AllowDrop = true;
                }

                if (PowerInkWindow.Instance.repeatTimer == null)
                {
                    PowerInkWindow.Instance.repeatTimer = new System.Windows.Threading.DispatcherTimer();
                    PowerInkWindow.Instance.repeatTimer.Interval = TimeSpan.FromMilliseconds(PowerInkWindow.Instance.repeatInterval);
                    PowerInkWindow.Instance.repeatTimer.Tick += new EventHandler(PowerInkWindow.Instance.repeatMoveTimer);
                    PowerInkWindow.Instance.repeatTimer.Start();
                    PowerInkWindow.Instance.repeatMoveTimerCnt = 0;
                }
                else
                {
                    PowerInkWindow.Instance.repeatMoveTimerCnt = 100;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        private void scrNaviRight_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            scrNaviRight_InnerMouseLeftButtonUp(sender);
            // This sync runs even when the inner method returned early for a locked axis or a
            // missing timer.
            PowerInkWindow.Instance.canvasInkPresenterSizeSync(); 
        }

        private void scrNaviRight_InnerMouseLeftButtonUp(object sender)
        {
            try
            {
                if (sender != null)
                {
                    ((FrameworkElement)sender).ReleaseMouseCapture();
                    ((FrameworkElement)sender).AllowDrop = false;
                }

                if (scrNaviMoveHChange.IsChecked == true && scrNaviMoveHChange.IsChecked != null)
                    return;

                if (PowerInkWindow.Instance.repeatTimer == null)
                    return;
                PowerInkWindow.Instance.repeatTimer.Stop();
                PowerInkWindow.Instance.repeatTimer = null;
                PowerInkWindow.Instance.canvasInkPresenterSizeSync();

                PowerInkWindow.Instance.zoomView.ScrollChanged -= PowerInkWindow.Instance.zoomView_ScrollChanged;
                PowerInkWindow.Instance.zoomView.ScrollChanged += PowerInkWindow.Instance.zoomView_ScrollChanged;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Hides the panel, leaves wheel mode and resets the window's mouse-moved settings,
        /// recording that the panel was closed by a click. The cursor setting gets false when
        /// IsCursorAutoHide is on and true otherwise.
        /// </summary>
        private void scrNaviClose_MouseLeftButtonDown(object sender, System.Windows.RoutedEventArgs e)
        {
            PowerInkWindow.Instance.bLongClickLock = false;
            this.Visibility = Visibility.Hidden;
            PowerInkWindow.Instance.hideSpotCursor(null);
            PowerInkWindow.Instance.IsWheelMode = false;

            if (RegiHelperSrc.Instance.IsCursorAutoHide)
                PowerInkWindow.Instance.gridDesignerMouseCursorSetting(null, false);
            else
                PowerInkWindow.Instance.gridDesignerMouseCursorSetting(null, true);

            PowerInkWindow.Instance.i_isMouseCurserMovedSettingCompleted = 0;
            PowerInkWindow.Instance.m_isMouseCurserMovedSettingCompleted = false;
            PowerInkWindow.Instance.bFlagClosedScreenNaviByClickAction = true;

            // Clears the AllowDrop that arrow presses set, on all four arrows.
            scrNaviUp.AllowDrop = false;
            scrNaviDown.AllowDrop = false;
            scrNaviLeft.AllowDrop = false;
            scrNaviRight.AllowDrop = false;
        }
        #endregion

        #region advList 3Events-------------------------------------------------

        internal void btnScrNaviZoomP_Click(object sender, RoutedEventArgs e)
        {            
            // The zoom and page buttons forward straight to the window, with no checks of their
            // own.
            PowerInkWindow.Instance.ZoomPlus();
        }

        internal void btnScrNaviZoom1_Click(object sender, RoutedEventArgs e)
        {            
            PowerInkWindow.Instance.Zoom1(true,true);
        }

        private void btnScrNaviPrev_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.PageUp();
        }
        #endregion

        private void ScreenNaviThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Ending a drag clears the long-click lock, as DragStarted does.
            PowerInkWindow.Instance.bLongClickLock = false;
        }

        internal void btnScrNaviZoomM_Click(object sender, RoutedEventArgs e)
        {            
            PowerInkWindow.Instance.ZoomMinus();
        }

        private void btnScrNaviNext_Click(object sender, RoutedEventArgs e)
        {            
            PowerInkWindow.Instance.PageDown();
        }

        /// <summary>
        /// 세로로 보이는 PDF 문서인지 판단한다.
        /// </summary>
        public bool IsVerticalBGDocument(ref double w)
        {
            // Looks only at the first image of background set 0: false when there are none, or
            // when its left edge in canvas coordinates is at or left of 20% of the screen width. w
            // is written only on true, as that image's width; example: left 600, right 1320 on a
            // 1920 screen gives 600 > 384, so true with w = 720.
            System.Windows.Controls.Image[] images = PowerInkWindow.Instance.canvas.getBackgroundImages(0);
            if (images == null || images.Length == 0)
                return false;
            
            Point P = images[0].TranslatePoint(new Point(0, 0), PowerInkWindow.Instance.canvas);

            double left = P.X;

            if (left <= PowerInkWindow.SWidth() * 0.20)
                return false;

            double right = images[0].TranslatePoint(new Point(images[0].ActualWidth, 0), PowerInkWindow.Instance.canvas).X;
            w = right - left;
            return true;
        }

        private void scrNaviSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // The slider value is read as a percent: 75 gives wrapGrid an opacity of 0.75.
                wrapGrid.Opacity = scrNaviSlider.Value * 0.01;
            }
            catch(Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // On becoming visible, doPositon(0, 0) adds no movement and only re-clamps the stored
            // offset to the current screen and scale, pulling back a panel that would lie off
            // screen.
            if ((bool)e.NewValue)
            {
                doPositon(0, 0);
            }
        }

        internal void UpdateButtonState()
        {
            // Scrolls the zoom view to its own current offsets, passing the point by reference to
            // zoomViewScrollTo; this method picks no new position.
            Point scrollPoint = new Point(PowerInkWindow.Instance.zoomView.HorizontalOffset, PowerInkWindow.Instance.zoomView.VerticalOffset);
            PowerInkWindow.Instance.zoomViewScrollTo(ref scrollPoint); 
        }

        public static void doSelectAreaToggle()
        {
            // The flag is flipped before any mode switch. Capture mode goes straight to white
            // mode; desktop mode runs the snapshot command first, and bSkipCapture is true only
            // while the mode switch runs.
            RegiHelperSrc.Instance.isSelectionAreaExpantion = !RegiHelperSrc.Instance.isSelectionAreaExpantion;
            if (PowerInkWindow.Instance.CurrentWindowMode == MYBOARD_MODE.CAPTURE_MODE)
            {
                PowerInkWindow.Instance.ToBeWindowMode = MYBOARD_MODE.WHITE_MODE;
                PowerInkWindow.Instance.cmdbGotoMode_Executed(null, null);
            }
            else if (PowerInkWindow.Instance.CurrentWindowMode == MYBOARD_MODE.DESKTOP_MODE)
            {
                PowerInkWindow.Instance.cmdbSnapshotDesktop.Command.Execute(PowerInkWindow.Instance);
                PowerInkWindow.Instance.ToBeWindowMode = MYBOARD_MODE.WHITE_MODE;
                PowerInkWindow.Instance.bSkipCapture = true;
                PowerInkWindow.Instance.cmdbGotoMode_Executed(null, null);
                PowerInkWindow.Instance.bSkipCapture = false;
                PowerInkWindow.Instance.doPTModeWhenLastPageOfBoardMode = true;
            }

            // bCapture is cleared on both branches; PageZoomExecute runs only when the flag is now
            // on.
            if (RegiHelperSrc.Instance.isSelectionAreaExpantion)
            {
                
                PowerInkWindow.Instance.bCapture = false;
                PowerInkWindow.Instance.PageZoomExecute(null, null);
            }
            else
            {
                PowerInkWindow.Instance.bCapture = false;
            }

        }        

        private void btnSelectionAreaExpanstion_Click(object sender, RoutedEventArgs e)
        {
            doSelectAreaToggle();
        }

        private void btnScaleFix_Click(object sender, RoutedEventArgs e)
        {
            // Only flips the scale-fix flag in RegiHelperSrc; nothing else in this control reads
            // it.
            RegiHelperSrc.Instance.isScaleFixMode = !RegiHelperSrc.Instance.isScaleFixMode;
        }
    }
}

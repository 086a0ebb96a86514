using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// The board's zoom view and screen navigator, the selection (taken off the canvas into a
    /// movable, resizable, rotatable adorner with its menu), and the desktop snapshot.
    /// </summary>
    public partial class PowerInkWindow
    {
        #region zoom view

        /// <summary>Scrolls the board (gridCanvas) when it is zoomed or extended beyond the screen.</summary>
        public ScrollViewer zoomView;

        /// <summary>The board's zoom: the scale of gridCanvas's layout transform (zoomTo sets it).</summary>
        private double ZoomScale
        {
            get
            {
                ScaleTransform scale = gridCanvas.LayoutTransform as ScaleTransform;
                return scale != null ? scale.ScaleX : 1.0;
            }
        }

        private const double ZOOM_STEP = 1.25;
        private const double ZOOM_MAX = 4.0;

        /// <summary>True when the board is zoomed in: the navigator's move buttons then do not extend it.</summary>
        public bool IsZoom
        {
            get { return ZoomScale > 1.0; }
        }

        /// <summary>True while the navigator's wheel mode lets the board be moved instead of drawn on.</summary>
        public bool IsWheelMode;

        /// <summary>True while a navigator button is held (long click), so the board does not take it as a click.</summary>
        public bool bLongClickLock;

        /// <summary>The board's position change of one navigator step.</summary>
        public double moveDx;
        public double moveDy;

        /// <summary>Units the board moves by per navigator step.</summary>
        public double nScreenNaviSpeed = 40;

        /// <summary>Repeats a held navigator button every repeatInterval milliseconds.</summary>
        public DispatcherTimer repeatTimer;
        public double repeatInterval = 100;
        public int repeatMoveTimerCnt;

        private void WrapBoardInZoomView()
        {
            int index = LayoutRoot.Children.IndexOf(gridCanvas);
            LayoutRoot.Children.Remove(gridCanvas);
            gridCanvas.HorizontalAlignment = HorizontalAlignment.Left;
            gridCanvas.VerticalAlignment = VerticalAlignment.Top;
            zoomView = new ScrollViewer();
            zoomView.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            zoomView.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            zoomView.Content = gridCanvas;
            zoomView.ScrollChanged += zoomView_ScrollChanged;
            LayoutRoot.Children.Insert(Math.Max(index, 0), zoomView);
        }

        public double getZoomScale(bool bDevicePixels)
        {
            return bDevicePixels ? ZoomScale * ratioX : ZoomScale;
        }

        /// <summary>The padding of the board's view (zoomView) before the board, which positions on the board allow for.</summary>
        public double getZoomviewPaddingLeft()
        {
            return zoomView.Padding.Left;
        }

        public double getZoomviewPaddingTop()
        {
            return zoomView.Padding.Top;
        }

        /// <summary>The width of the board's view (the window's client width).</summary>
        public static double CWidth()
        {
            return Instance != null && Instance.zoomView != null && Instance.zoomView.ActualWidth > 0 ? Instance.zoomView.ActualWidth : SWidth();
        }

        public static double CHeight()
        {
            return Instance != null && Instance.zoomView != null && Instance.zoomView.ActualHeight > 0 ? Instance.zoomView.ActualHeight : SHeight();
        }

        public void ZoomPlus()
        {
            SetZoom(Math.Min(ZoomScale * ZOOM_STEP, ZOOM_MAX));
        }

        public void ZoomMinus()
        {
            SetZoom(Math.Max(ZoomScale / ZOOM_STEP, 1.0));
        }

        /// <summary>Back to 100 %; bScrollHome also scrolls to the board's top left.</summary>
        public void Zoom1(bool bScrollHome, bool bSync)
        {
            SetZoom(1.0);
            if (bScrollHome)
            {
                zoomView.ScrollToHorizontalOffset(0);
                zoomView.ScrollToVerticalOffset(0);
            }
            if (bSync)
                canvasInkPresenterSizeSync();
        }

        /// <summary>Zooms the board so the page (its background, else the written strokes) fills the view.</summary>
        public void PageZoomExecute(object sender, ExecutedRoutedEventArgs e)
        {
            Rect bounds = canvas.Strokes.Count > 0 ? canvas.Strokes.GetBounds() : Rect.Empty;
            foreach (Image image in canvas.getBackgroundImages(0))
                bounds.Union(new Rect(InkCanvas.GetLeft(image).Equals(double.NaN) ? 0 : InkCanvas.GetLeft(image),
                    InkCanvas.GetTop(image).Equals(double.NaN) ? 0 : InkCanvas.GetTop(image), image.ActualWidth, image.ActualHeight));
            if (bounds.IsEmpty || bounds.Width <= 0 || bounds.Height <= 0)
            {
                Zoom1(true, true);
                return;
            }
            double scale = Math.Min(CWidth() / bounds.Width, CHeight() / bounds.Height);
            SetZoom(Math.Max(1.0, Math.Min(scale, ZOOM_MAX)));
            Point target = new Point(bounds.Left * ZoomScale, bounds.Top * ZoomScale);
            zoomViewScrollTo(ref target);
        }

        private void SetZoom(double scale)
        {
            double centreX = (zoomView.HorizontalOffset + zoomView.ViewportWidth / 2) / ZoomScale;
            double centreY = (zoomView.VerticalOffset + zoomView.ViewportHeight / 2) / ZoomScale;
            zoomTo(scale);
            zoomView.UpdateLayout();
            Point target = new Point(centreX * scale - zoomView.ViewportWidth / 2, centreY * scale - zoomView.ViewportHeight / 2);
            zoomViewScrollTo(ref target);
            if (ScreenNaviPopup != null)
            {
                ScreenNaviPopup.latestZoomScale = scale;
                ScreenNaviPopup.txtScale.Text = Math.Round(scale * 100) + "%";
            }
        }

        /// <summary>Scrolls the view to p, kept inside the scrollable range (p is set to where it went).</summary>
        public void zoomViewScrollTo(ref Point p)
        {
            p.X = Math.Max(0, Math.Min(p.X, zoomView.ExtentWidth - zoomView.ViewportWidth));
            p.Y = Math.Max(0, Math.Min(p.Y, zoomView.ExtentHeight - zoomView.ViewportHeight));
            zoomView.ScrollToHorizontalOffset(p.X);
            zoomView.ScrollToVerticalOffset(p.Y);
        }

        /// <summary>
        /// Moves the board by (dx, dy): a positive value brings the part left of (above) the view
        /// in. Moving right or down past the board's edge extends the board when bExtend is set.
        /// </summary>
        public void ExtendCanvas(double dx, double dy, bool bExtend)
        {
            double x = zoomView.HorizontalOffset - dx;
            double y = zoomView.VerticalOffset - dy;
            if (bExtend)
            {
                double needWidth = (x + zoomView.ViewportWidth) / ZoomScale;
                double needHeight = (y + zoomView.ViewportHeight) / ZoomScale;
                if (needWidth > canvas.Width)
                    canvas.Width = needWidth;
                if (needHeight > canvas.Height)
                    canvas.Height = needHeight;
                zoomView.UpdateLayout();
            }
            Point target = new Point(x, y);
            zoomViewScrollTo(ref target);
        }

        /// <summary>One step of a held navigator button; after ten steps it moves twice as far.</summary>
        public void repeatMoveTimer(object sender, EventArgs e)
        {
            repeatMoveTimerCnt++;
            double factor = repeatMoveTimerCnt > 10 ? 2 : 1;
            ExtendCanvas(moveDx * factor, moveDy * factor, true);
        }

        /// <summary>Keeps the board at least as large as the view, so ink can be written everywhere in it.</summary>
        public void canvasInkPresenterSizeSync()
        {
            if (canvas == null)
                return;
            double width = CWidth() / ZoomScale;
            double height = CHeight() / ZoomScale;
            if (double.IsNaN(canvas.Width) || canvas.Width < width)
                canvas.Width = width;
            if (double.IsNaN(canvas.Height) || canvas.Height < height)
                canvas.Height = height;
        }

        /// <summary>Keeps the view's position (zoomViewInit returns to it) and the board at least as large as the view.</summary>
        public void zoomView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            zoomView_HorizontalOffset = zoomView.HorizontalOffset;
            zoomView_VerticalOffset = zoomView.VerticalOffset;
            if (e.ViewportWidthChange != 0 || e.ViewportHeightChange != 0)
                canvasInkPresenterSizeSync();
        }

        #endregion

        #region screen navigator

        /// <summary>The screen navigator, on the floating layer.</summary>
        public ScreenNaviControl ScreenNaviPopup;

        /// <summary>Set when the navigator was closed by its close button.</summary>
        public bool bFlagClosedScreenNaviByClickAction;

        /// <summary>Cursor auto-hide state: the count of moves since the cursor was set, and whether that is done.</summary>
        public int i_isMouseCurserMovedSettingCompleted;
        public bool m_isMouseCurserMovedSettingCompleted;

        public void ShowScreenNavi()
        {
            bFlagClosedScreenNaviByClickAction = false;
            if (double.IsNaN(Canvas.GetLeft(ScreenNaviPopup)))
            {
                Canvas.SetLeft(ScreenNaviPopup, SWidth() - 200);
                Canvas.SetTop(ScreenNaviPopup, SHeight() / 3);
            }
            ScreenNaviPopup.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The board's cursor: in wheel mode a hand (the board moves), else the pen cursor; bShow
        /// false hides the cursor over the board (cursor auto-hide).
        /// </summary>
        public void gridDesignerMouseCursorSetting(object sender, bool bShow)
        {
            if (!bShow)
                gridCanvas.Cursor = Cursors.None;
            else if (IsWheelMode)
                gridCanvas.Cursor = Cursors.Hand;
            else
                gridCanvas.Cursor = null;
        }

        /// <summary>The spotlight cursor is not shown any more (the navigator closed).</summary>
        public void hideSpotCursor(object sender)
        {
            gridCanvas.Cursor = null;
        }

        /// <summary>
        /// The canvas changed its editing mode: the settings record it (the menus follow) and in
        /// wheel mode the board stops taking ink.
        /// </summary>
        public void can_ActiveEditingModeChanged(object sender, RoutedEventArgs e)
        {
            canvas.IsHitTestVisible = !IsWheelMode;
            RegiHelperSrc.Instance.CanvasEditingMode = canvas.EditingMode;
        }

        #endregion

        #region desktop snapshot

        /// <summary>Takes a picture of the screen as the board's background (cmdbSnapshotDesktop_Executed).</summary>
        public CommandBinding cmdbSnapshotDesktop;

        public static readonly RoutedUICommand SnapshotDesktopCmd = new RoutedUICommand("SnapshotDesktop", "SnapshotDesktopCmd", typeof(PowerInkWindow));

        #endregion

        #region selection

        /// <summary>Holds the strokes taken off the canvas for moving, resizing and rotating.</summary>
        public ContentControl CanvasAdorner;

        /// <summary>The canvas inside CanvasAdorner that draws the taken strokes.</summary>
        public PowerInkCanvas CanvasAdornerInnerCanvas;

        /// <summary>The selection menu (OK, edit, clone, style copy, cancel) beside the selection.</summary>
        public SelectDialog AdornerMenuInvoker;

        /// <summary>Set while a selection was cloned, so committing it keeps the originals.</summary>
        public bool bClone;

        /// <summary>Gesture state of a moved selection, cleared when a new one is taken.</summary>
        public bool hearBeatStrokePivotObject;
        public bool hearBeatStrokeObjectMoveGesture;

        /// <summary>The floating controls: navigator, selection adorner with its thumbs, selection menu.</summary>
        private void CreateBoardControls7()
        {
            ScreenNaviPopup = new ScreenNaviControl();
            ScreenNaviPopup.Visibility = Visibility.Hidden;
            gridFloating.Children.Add(ScreenNaviPopup);

            CanvasAdornerInnerCanvas = new PowerInkCanvas();
            CanvasAdornerInnerCanvas.EditingMode = InkCanvasEditingMode.None;
            CanvasAdornerInnerCanvas.Background = Brushes.Transparent;
            Grid adornerGrid = new Grid();
            adornerGrid.Children.Add(CanvasAdornerInnerCanvas);
            Thumb moveThumb = new Thumb { Opacity = 0, Cursor = Cursors.SizeAll };
            moveThumb.DragDelta += (s, e) =>
            {
                Canvas.SetLeft(CanvasAdorner, Canvas.GetLeft(CanvasAdorner) + e.HorizontalChange);
                Canvas.SetTop(CanvasAdorner, Canvas.GetTop(CanvasAdorner) + e.VerticalChange);
            };
            adornerGrid.Children.Add(moveThumb);
            foreach (VerticalAlignment v in new[] { VerticalAlignment.Top, VerticalAlignment.Bottom })
                foreach (HorizontalAlignment h in new[] { HorizontalAlignment.Left, HorizontalAlignment.Right })
                    adornerGrid.Children.Add(new ResizeThumb { Width = 14, Height = 14, VerticalAlignment = v, HorizontalAlignment = h, Margin = new Thickness(-7), Cursor = Cursors.SizeNWSE });
            adornerGrid.Children.Add(new RotateThumb00 { Width = 14, Height = 14, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, -28, 0, 0) });

            CanvasAdorner = new ContentControl();
            CanvasAdorner.Content = adornerGrid;
            adornerGrid.DataContext = CanvasAdorner;
            CanvasAdorner.RenderTransform = new RotateTransform(0);
            CanvasAdorner.RenderTransformOrigin = new Point(0.5, 0.5);
            CanvasAdorner.BorderBrush = Brushes.DodgerBlue;
            CanvasAdorner.BorderThickness = new Thickness(1);
            CanvasAdorner.Visibility = Visibility.Hidden;
            gridFloating.Children.Add(CanvasAdorner);

            AdornerMenuInvoker = new SelectDialog();
            AdornerMenuInvoker.Visibility = Visibility.Hidden;
            AdornerMenuInvoker.OkClicked += SelectDialog_OkClicked;
            gridFloating.Children.Add(AdornerMenuInvoker);

            cmdbSnapshotDesktop = new CommandBinding(SnapshotDesktopCmd, cmdbSnapshotDesktop_Executed);
            CommandBindings.Add(cmdbSnapshotDesktop);
        }

        /// <summary>A selection made on the canvas in select mode opens the selection menu beside it.</summary>
        internal void Canvas_SelectionChanged7(object sender, EventArgs e)
        {
            StrokeCollection selected = canvas.GetSelectedStrokes();
            if (selected.Count == 0)
            {
                if (CanvasAdorner.Visibility != Visibility.Visible)
                    AdornerMenuInvoker.Visibility = Visibility.Hidden;
                return;
            }
            Rect bounds = canvas.GetSelectionBounds();
            double scale = getZoomScale(false);
            Canvas.SetLeft(AdornerMenuInvoker, bounds.Right * scale - zoomView.HorizontalOffset + 8);
            Canvas.SetTop(AdornerMenuInvoker, bounds.Top * scale - zoomView.VerticalOffset);
            AdornerMenuInvoker.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The selection menu's answer: 1 OK and 9 cancel put the selection back on the canvas,
        /// 2 edit takes it off into the adorner, 3 clone takes a copy and leaves the originals,
        /// 4 style copy makes the selection's pen the current pen.
        /// </summary>
        private void SelectDialog_OkClicked(SelectDialog sender)
        {
            switch (sender.value)
            {
                case 1:
                case 9:
                    flushStrokesAll(sender);
                    canvas.Select(new StrokeCollection());
                    AdornerMenuInvoker.Visibility = Visibility.Hidden;
                    break;
                case 3:
                    StrokeCollection copy = canvas.GetSelectedStrokes().Clone();
                    SelectDialog.newSelection();
                    canvas.Strokes.Add(copy);
                    break;
                case 4:
                    StrokeCollection selected = canvas.GetSelectedStrokes();
                    if (selected.Count > 0)
                    {
                        DrawingAttributes style = selected[0].DrawingAttributes;
                        canvas.DefaultDrawingAttributes = style.Clone();
                        RegHelperCom.MainPaletteDrawingAttributes.Color = style.Color;
                        RegHelperCom.MainPaletteDrawingAttributes.Width = style.Width;
                        RegHelperCom.MainPaletteDrawingAttributes.Height = style.Height;
                    }
                    break;
            }
        }

        /// <summary>
        /// Puts the strokes held by the selection adorner back on the canvas where the adorner
        /// shows them (moved, resized and rotated), and hides the adorner.
        /// </summary>
        public void flushStrokesAll(object sender, object e = null)
        {
            if (CanvasAdorner == null || CanvasAdorner.Visibility != Visibility.Visible)
                return;
            StrokeCollection strokes = CanvasAdornerInnerCanvas.Strokes.Clone();
            double scale = getZoomScale(false);
            RotateTransform rotate = CanvasAdorner.RenderTransform as RotateTransform;
            Matrix matrix = Matrix.Identity;
            if (rotate != null && rotate.Angle != 0)
                matrix.RotateAt(rotate.Angle, CanvasAdorner.ActualWidth / 2, CanvasAdorner.ActualHeight / 2);
            matrix.Translate(Canvas.GetLeft(CanvasAdorner) + zoomView.HorizontalOffset - getZoomviewPaddingLeft(),
                Canvas.GetTop(CanvasAdorner) + zoomView.VerticalOffset - getZoomviewPaddingTop());
            matrix.Scale(1 / scale, 1 / scale);
            strokes.Transform(matrix, true);
            canvas.Strokes.Add(strokes);
            canvas.CommandStack.EndAction();

            CanvasAdornerInnerCanvas.Strokes = new StrokeCollection();
            CanvasAdorner.Visibility = Visibility.Hidden;
            CanvasAdorner.IsHitTestVisible = false;
            if (rotate != null)
                rotate.Angle = 0;
            bClone = false;
        }

        /// <summary>Ends a selection before another tool is taken: the held strokes go back and the canvas selects nothing.</summary>
        public void preSelectedStrokeAndObjectRemove()
        {
            flushStrokesAll(null);
            if (canvas.GetSelectedStrokes().Count > 0 || canvas.GetSelectedElements().Count > 0)
                canvas.Select(new StrokeCollection());
            AdornerMenuInvoker.Visibility = Visibility.Hidden;
        }

        #endregion
    }
}

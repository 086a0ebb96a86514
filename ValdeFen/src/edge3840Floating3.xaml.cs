/*
 * Runs a floating pen palette in which each toggle button opens one flyout panel ("wing") and
 * closes the others, so at most one wing shows at a time. Pen width and colour go into the main
 * palette's shared DrawingAttributes, and the multi flag goes into a static on PowerInkWindow.
 * Dragging the thumb moves only the inner gridMain2013 and adds up the offset in
 * moveDeltaX/moveDeltaY. The next Show() moves that offset onto the outer paletteMenuUD translate
 * and resets the inner one. Both Show overloads call initPalette2013 first, so every wing starts
 * closed when the palette appears.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using MyCtrlLib;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// edge3840Floating.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EDGE3840Floating : UserControl
    {

        /// <summary>
        /// Mirrors chkAct: its Checked/Unchecked handlers set this, and the first Loaded sets
        /// chkAct from the auto-hide setting.
        /// </summary>
        public bool ISActOn =false;

        // drag util
        private double moveDeltaX;
        /// <summary>
        /// Together with moveDeltaX, holds the drag offset since the last Show. Show() folds it
        /// into the outer transform, while Show(Left, Top) discards it.
        /// </summary>
        private double moveDeltaY;

        /// <summary>
        /// Guards userControl_Loaded, since WPF raises Loaded again each time the control re-enters
        /// the visual tree.
        /// </summary>
        bool IsLoadOneTime = false;

        /// <summary>
        /// Hidden, unlike Collapsed, keeps the checkbox's layout slot, so the rest of the palette
        /// does not shift when it is hidden.
        /// </summary>
        internal void showHideChkMulti(bool b )
        {
            if (b )
            {
                chkMulti.Visibility = Visibility.Visible;
            }
            else
            {
                chkMulti.Visibility = Visibility.Hidden;
            }

        }

        public EDGE3840Floating()
        {
            // Loads the XAML only in Basic or EDGE mode. In other modes every named element stays
            // null, and the handlers' empty catch blocks swallow the resulting exceptions.
            if (RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.Basic || RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.EDGE)
            {
                InitializeComponent();
                if ("DalteVex.exe".IndexOf(@"TeldaVan") > -1)
                {
                    Edge_Pen1.Source = RegHelperCom.Instance.OemLogo2013Palette;
                }
            }
        }

        /// <summary>
        /// Wraps a static on PowerInkWindow, so this flag is shared with the main palette rather
        /// than kept per instance.
        /// </summary>
        private bool IsMultiOn
        {
            get
            {
                return PowerInkWindow.MainPaletteIsMultiOn;
            }
            set
            {
                PowerInkWindow.MainPaletteIsMultiOn = value;
            }
        }

        private void chkAct_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                ISActOn = true;
            }
            catch (Exception)
            {
            }
        }

        private void chkAct_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                ISActOn = false;
            }
            catch (Exception)
            {
            }
        }

        private void chkMulti_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                IsMultiOn = false;
            }
            catch (Exception)
            {
            }
        }
        #region Box2012

        // 백그라운드 보기 체크
        private void chkBgBoard_Checked(object sender, RoutedEventArgs e)
        {
            // Opening the background wing unchecks the other five toggles. Their Unchecked
            // handlers hide their grids, which keeps one wing visible at a time.
            try
            {
                gridBgBoards.Visibility = Visibility.Visible;
                chkThick.IsChecked = false;
                chkEraser.IsChecked = false;
                chkLine.IsChecked = false;
                chkPenColor.IsChecked = false;
                chkViewer.IsChecked = false;
                
            }
            catch (Exception)
            {
            }
        }


        private void chkBgBoard_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                gridBgBoards.Visibility = Visibility.Hidden;
               
            }
            catch (Exception)
            {
            }

        }


        // 활성화패널에서 뷰어열기
        private void chkViewer_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                gridViewers.Visibility = Visibility.Visible;
                chkThick.IsChecked = false;
                chkEraser.IsChecked = false;
                chkLine.IsChecked = false;
                chkPenColor.IsChecked = false;
                chkBgBoard.IsChecked = false;

            }
            catch (Exception)
            {
            }
        }


        private void chkViewer_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {

                gridViewers.Visibility = Visibility.Hidden;

            }
            catch (Exception)
            {
            }

        }

        #endregion

        #region GridErase

        private void rtbOptPen_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Radio Checked events can fire inside InitializeComponent before later fields are
                // assigned, so the guard skips the cross-unchecking until the controls exist.
                if (chkEraser != null && chkLine != null && chkPenColor != null && chkThick != null)
                {
                    chkEraser.IsChecked = false;
                    chkLine.IsChecked = false;
                    chkViewer.IsChecked = false;
                    chkBgBoard.IsChecked = false;
                } 

            }
            catch (Exception)
            {
            }
        }


        private void chkEraser_Checked(object sender, RoutedEventArgs e)
        {
            try
            {

                gridErasers.Visibility = Visibility.Visible;
                chkPenColor.IsChecked = false;
                chkLine.IsChecked = false;
                chkThick.IsChecked = false;
                chkViewer.IsChecked = false;
                chkBgBoard.IsChecked = false;
                // Clears all four eraser-size radios when chkSelect is three-state or the ink
                // window is not in erase mode, so the wing does not show a stale eraser choice.
                if (chkSelect.IsThreeState == true
                || !PowerInkWindow.Instance.isEraseMode())
                {
                    rdoEraserNormalHalf.IsChecked = false;
                    rdoEraserNormal.IsChecked = false;
                    rdoEraserNormalDouble.IsChecked = false;
                    rdoEraserObject.IsChecked = false;
                }
            }
            catch (Exception)
            {
            }
        }


        private void chkEraser_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {

                gridErasers.Visibility = Visibility.Hidden;

            }
            catch (Exception)
            {
            }
        }


       

        private void chkPenColor_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
               
                gridColor.Visibility = Visibility.Visible;
                chkLine.IsChecked = false;
                chkThick.IsChecked = false;
                chkEraser.IsChecked = false;
                chkViewer.IsChecked = false;
                chkBgBoard.IsChecked = false;
            }
            catch (Exception)
            {
            }
        }


        private void chkPenColor_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {

                gridColor.Visibility = Visibility.Hidden;

            }
            catch (Exception)
            {
            }
        }


        private void chkLine_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                gridLine.Visibility = Visibility.Visible;
                chkThick.IsChecked = false;
                chkEraser.IsChecked = false;
                chkPenColor.IsChecked = false;
                chkViewer.IsChecked = false;
                chkBgBoard.IsChecked = false;
            }
            catch (Exception)
            {
            }
        }


        private void chkLine_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                gridLine.Visibility = Visibility.Hidden;
            }
            catch (Exception)
            {
            }
        }


        private void chkThick_Checked(object sender, RoutedEventArgs e)
        {
            try
            {

                gridThick.Visibility = Visibility.Visible;
                chkEraser.IsChecked = false;
                chkLine.IsChecked = false;
                chkPenColor.IsChecked = false;
                chkViewer.IsChecked = false;
                chkBgBoard.IsChecked = false;
            }
            catch (Exception)
            {
            }
        }


        private void chkThick_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {

                gridThick.Visibility = Visibility.Hidden;

            }
            catch (Exception)
            {
            }
        }

        #endregion
        #region merged RadioButton Event
        private void rtbHPen_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same construction-time guard as rtbOptPen_Checked. Choosing any pen type only
                // closes the line wing.
                if (chkEraser != null && chkLine != null && chkPenColor != null && chkThick != null)
                {

                    chkLine.IsChecked = false;
                }
            }
            catch (Exception )
            {
            }
        }
        private void rtbCPen_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (chkEraser != null && chkLine != null && chkPenColor != null && chkThick != null)
                {
                    chkLine.IsChecked = false;
                }
            }
            catch (Exception )
            {
            }
        }
        private void rtbPen_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (chkEraser != null && chkLine != null && chkPenColor != null && chkThick != null)
                {
                    chkLine.IsChecked = false;
                }
            }
            catch (Exception )
            {
            }
        }


        #endregion
        #region 이벤트

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Resets the wings before hiding, so a later Show starts from a closed state.
            initPalette();
            Visibility = Visibility.Hidden;
        }

        private void initPalette()
        {
            
            initPalette2013();
        }

        /// <summary>
        /// Unchecking the toggles hides their grids through the Unchecked handlers. allWingClose
        /// then hides all six grids directly, which also covers a grid whose toggle was already
        /// unchecked.
        /// </summary>
        private void initPalette2013()
        {
            chkEraser.IsChecked = false;
            chkLine.IsChecked = false;
            chkPenColor.IsChecked = false;
            chkThick.IsChecked = false;
            chkViewer.IsChecked = false;
            chkBgBoard.IsChecked = false;
            allWingClose();

        }

        

        /// <summary>
        /// Returns the main palette's object, so assigning Width, Height or Color here changes the
        /// pen used by the ink window.
        /// </summary>
        private DrawingAttributes DrawingAttributes
        {
            get
            {
                return PowerInkWindow.MainPaletteDrawingAttributes;
            }
        }


        /// <summary>
        /// Places the palette centred on (Left, Top). It throws away any drag offset, because the
        /// inner translate and the deltas are zeroed before the outer translate is set.
        /// </summary>
        public void Show(double Left, double Top)
        {
            initPalette();
            TransformGroup tg = (TransformGroup)gridMain2013.RenderTransform;
            // The render transforms are expected to be TransformGroups with the ScaleTransform at
            // index 0 and the TranslateTransform at index 3. Any other layout makes these casts
            // throw.
            TranslateTransform tt = (TranslateTransform)tg.Children[3];

            tt.X = 0;
            tt.Y = 0;
            moveDeltaX = 0;
            moveDeltaY = 0;

            tg = (TransformGroup)PowerInkWindow.Instance.paletteMenuUD.RenderTransform;
            TranslateTransform tt2 = (TranslateTransform)tg.Children[3];
            ScaleTransform st2 = (ScaleTransform)tg.Children[0];
            // Scales the 3840-wide design sizes to the current canvas. For example, CWidth 1920
            // gives ratio 0.5, so defWW = 377.5 and defHH = 269.5.
            double ratio2013 = PowerInkWindow.CWidth() / 3840;

            double defWW = 755 * ratio2013;
            double defHH = 539 * ratio2013;


            // Offsets by half the control's size, then shifts back by the part of the design size
            // lost to menu scaling. With ratio 0.5 and MenuSizeRatioUD 0.8, that is 0.2 × 377.5 =
            // 75.5 on X.
            tt2.X = Left - this.ActualWidth / 2
                + (1 - RegiHelperSrc.Instance.MenuSizeRatioUD) * (defWW)
                + (1 - ratio2013) / PowerInkWindow.CWidth();
            tt2.Y = Top - this.ActualHeight / 2
                + (1 - RegiHelperSrc.Instance.MenuSizeRatioUD) * (defHH)
                + (1 - ratio2013) / PowerInkWindow.CHeight();

            Visibility = Visibility.Visible;
            CExpendAppLink.Instance.ShowTopCamIfExists();
        }


        /// <summary>
        /// Shows the palette where the user last dragged it. If that position is at the origin or
        /// outside the computed bounds, it recentres the palette on the canvas.
        /// </summary>
        internal void Show()
        {
            initPalette2013();
            TransformGroup tg = (TransformGroup)gridMain2013.RenderTransform;
            TranslateTransform tt = (TranslateTransform)tg.Children[3];
            double OriginalX = tt.X;
            double OriginalY = tt.Y;

            tg = (TransformGroup)PowerInkWindow.Instance.paletteMenuUD.RenderTransform;
            TranslateTransform tt2 = (TranslateTransform)tg.Children[3];
            ScaleTransform st = (ScaleTransform)tg.Children[0];

            // Moves the accumulated inner drag onto the outer menu. The delta is multiplied by the
            // outer ScaleX/ScaleY because it was measured inside the scaled content. The inner
            // translate is then zeroed, so the palette stays where it was on screen.
            tt2.X = tt2.X + moveDeltaX * st.ScaleX;
            tt2.Y = tt2.Y + moveDeltaY * st.ScaleY;

            tt.X = 0d;
            tt.Y = 0d;
            moveDeltaX = 0;
            moveDeltaY = 0;

            bool isBad = false;
            // A translate of exactly (0,0) is treated as never positioned and forces recentring.
            if (tt2.X == 0 && tt2.Y == 0)
            {
                isBad = true;
            }
            else
            {
                double ratio2013 = PowerInkWindow.CWidth() / 3840;
                double defWW = 755 * ratio2013;
                double defHH = 539 * ratio2013;

                // The lower bound is the same formula Show(Left, Top) uses with Left and Top at 0,
                // converted by ratioX. Both axes are divided by ratioX.
                double currentX = 0 - this.ActualWidth / 2
                    + (1 - RegiHelperSrc.Instance.MenuSizeRatioUD) * (defWW)
                    + (1 - ratio2013) / PowerInkWindow.CWidth();
                double currentY = 0 - this.ActualHeight / 2
                    + (1 - RegiHelperSrc.Instance.MenuSizeRatioUD) * (defHH)
                    + (1 - ratio2013) / PowerInkWindow.CHeight();

                currentX /= PowerInkWindow.ratioX;
                currentY /= PowerInkWindow.ratioX;

                // The upper bound is the same formula at the far canvas edge. X is reduced further
                // by a quarter of the control width, scaled by ratio2013 and ratioX.
                double maxX = PowerInkWindow.CWidth() - this.ActualWidth / 2
                    + (1 - RegiHelperSrc.Instance.MenuSizeRatioUD) * (defWW)
                    + (1 - ratio2013) / PowerInkWindow.CWidth();
                double maxY = PowerInkWindow.CHeight() - this.ActualHeight / 2
                    + (1 - RegiHelperSrc.Instance.MenuSizeRatioUD) * (defHH)
                    + (1 - ratio2013) / PowerInkWindow.CHeight();

                maxX /= PowerInkWindow.ratioX;
                maxX -= (this.ActualWidth / 4) * ratio2013 / PowerInkWindow.ratioX;
                maxY /= PowerInkWindow.ratioX;



                if (tt2.X < currentX
                    || tt2.X > maxX
                    || tt2.Y < currentY
                    || tt2.Y > maxY)
                {
                    isBad = true;

                }
            }

            if (isBad)
            {
                double oneH = PowerInkWindow.CHeight();


                // Centres the scaled palette. For example, CWidth 1920, ratioX 1, ActualWidth 600
                // and MenuSizeRatioUD 0.8 give X = (1920 − 480) / 2 = 720.
                tt2.X = (PowerInkWindow.CWidth() / PowerInkWindow.ratioX - this.ActualWidth * RegiHelperSrc.Instance.MenuSizeRatioUD) / 2;
                tt2.Y = (oneH / PowerInkWindow.ratioX - this.ActualHeight * RegiHelperSrc.Instance.MenuSizeRatioUD) / 2;

                // Top alignment makes the translate measure from the top edge. The invalidations
                // force a new layout pass with the new position.
                this.VerticalAlignment = VerticalAlignment.Top;
                this.InvalidateArrange();
                this.InvalidateMeasure();
                this.InvalidateVisual();
            }

            Visibility = Visibility.Visible;
            CExpendAppLink.Instance.ShowTopCamIfExists();
        }


        private void Thumb_DragCompleted2(object sender, DragCompletedEventArgs e)
        {
            // Releases the mouse and stylus captures taken in Thumb_DragStarted2, so input returns
            // to the other elements.
            dragThumb2.ReleaseMouseCapture();
            dragThumb2.ReleaseStylusCapture();
        }

        private void Thumb_DragDelta2(object sender, DragDeltaEventArgs e)
        {
            TransformGroup tg = (TransformGroup)gridMain2013.RenderTransform;
            TranslateTransform tt = (TranslateTransform)tg.Children[3];

            // Moves only the inner grid during the drag. The same change is added to moveDeltaX/Y
            // so that Show() can later move it onto the outer transform.
            tt.X = tt.X + e.HorizontalChange;
            tt.Y = tt.Y + e.VerticalChange;

            moveDeltaX = moveDeltaX + e.HorizontalChange;
            moveDeltaY = moveDeltaY + e.VerticalChange;
            e.Handled = true;
        }


        private void Thumb_DragStarted2(object sender, DragStartedEventArgs e)
        {
            // Capturing both mouse and stylus keeps DragDelta events coming when the pointer
            // leaves the thumb during a fast pen drag.
            dragThumb2.CaptureMouse();
            dragThumb2.CaptureStylus();
        }

        private void userControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!IsLoadOneTime)
            {
                IsLoadOneTime = true;
                // chkAct is set to the inverse of the auto-hide setting. Its Checked/Unchecked
                // handlers then update ISActOn.
                if (RegiHelperSrc.Instance.CheckedPaletteAutoHide)
                {
                    chkAct.IsChecked = false;
                }
                else
                {
                    chkAct.IsChecked = true;
                }
                OperatingSystem osinfo = System.Environment.OSVersion;
                Version version = osinfo.Version;
                // Hides rdoPenDiagramRevision on systems whose OS major version is below 6.
                if (version.Major < 6)
                {
                    rdoPenDiagramRevision.Visibility = Visibility.Hidden;
                }
                // A Z-index of 100 keeps the palette above sibling elements in the same panel.
                Panel.SetZIndex(this, 100);
            }
        }

        #endregion


        #region 콤보 이벤트

        // 지우개 버튼 클릭
        private void eraseCmd1_Click(object sender, RoutedEventArgs e)
        {
            // Clears all four pen-type radios, so no pen stays selected while the eraser is in
            // use.
            rtbPen.IsChecked = false;
            rtbCPen.IsChecked = false;
            rtbHPen.IsChecked = false;
            rtbOptPen.IsChecked = false;

        }

        // 그리기 부문

        // 커스컴 컬러
        private void customColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            // The colour goes onto the shared pen attributes and is also sent through PenColorCmd
            // with the colour as the parameter.
            DrawingAttributes.Color = e.NewValue;
            Commands.PenColorCmd.Execute(e.NewValue, this);
        }

        // 사전 컬러 9 종
        private void PenColor_Click(object sender, RoutedEventArgs e)
        {
        }

        // 사전 펜두께 6종
        private void PenThickness_Click(object sender, RoutedEventArgs e)
        {
            // CommandParameter must be a numeric string. int.Parse throws on anything else, and
            // this handler has no catch. The value picks a width from the registry helper.
            int parameter = int.Parse((string)((ButtonBase)sender).CommandParameter);
            int width = RegiHelperSrc.Instance.GetPenWidth(parameter);
            // Width and height get the same value, so the stroke tip keeps equal proportions.
            DrawingAttributes.Width = width;
            DrawingAttributes.Height = width;
        }

        #endregion

        #region  백그라운드
        private void BgBoardCmd_Parameter6(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            // Applies the picked colour as the background through the ink window.
            PowerInkWindow.Instance.ApplyCustomBgColor(e.NewValue);
        }
        #endregion

        #region 중복방지
        private void chkSelect_Checked(object sender, RoutedEventArgs e)
        {
            // Selection mode hides every wing first, then unchecks each toggle, leaving no flyout
            // open.
            allWingClose();
            chkPenColor.IsChecked = false;
            chkLine.IsChecked = false;
            chkThick.IsChecked = false;
            chkViewer.IsChecked = false;
            chkBgBoard.IsChecked = false;
            chkEraser.IsChecked = false;
        }

        private void allWingClose()
        {
            gridLine.Visibility = Visibility.Hidden;
            gridColor.Visibility = Visibility.Hidden;
            gridThick.Visibility = Visibility.Hidden;
            gridErasers.Visibility = Visibility.Hidden;
            gridViewers.Visibility = Visibility.Hidden;
            gridBgBoards.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Scales the picker by the inverse of the menu size ratio so it keeps its design size. For
        /// example, a ratio of 0.8 gives 1.25, and 1.875 on canvases wider than 1920.
        /// </summary>
        private void customColorPicker_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if ((bool)e.NewValue == true)
                {
                    ColorPickerCtrl s = sender as ColorPickerCtrl;
                    TransformGroup tg = s.getGrdMain().RenderTransform as TransformGroup;
                    ScaleTransform st1 = tg.Children[0] as ScaleTransform;
                    double dScaleFactor = 1 / RegiHelperSrc.Instance.MenuSizeRatioUD;
                    if (PowerInkWindow.CWidth() > 1920.0) dScaleFactor = dScaleFactor*1.5;
                    st1.ScaleX = dScaleFactor;
                    st1.ScaleY = dScaleFactor;

                }
            }
            catch (Exception)
            {
            }
        }
        private void customColorBGPicker_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // Same inverse scaling as the pen colour picker, applied to the background colour
                // picker each time it becomes visible.
                if ((bool)e.NewValue == true)
                {
                    ColorPickerCtrl s = sender as ColorPickerCtrl;
                    TransformGroup tg = s.getGrdMain().RenderTransform as TransformGroup;
                    ScaleTransform st1 = tg.Children[0] as ScaleTransform;
                    double dScaleFactor = 1 / RegiHelperSrc.Instance.MenuSizeRatioUD;
                    if (PowerInkWindow.CWidth() > 1920.0) dScaleFactor = dScaleFactor * 1.5;
                    st1.ScaleX = dScaleFactor;
                    st1.ScaleY = dScaleFactor;

                }
            }
            catch (Exception)
            {
            }
        }

        private void rdoColorSelect_Click(object sender, RoutedEventArgs e)
        {
            // Calls the ink window's flush with null sender and args whenever a colour radio is
            // clicked.
            PowerInkWindow.Instance.flushStrokesAll(null, null);
        }

        private void btnBgRainbow_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.flushStrokesAll(null, null);
        }
        #endregion

        internal void doPenThickNess(int p)
        {
            // Clears all six thickness radios, so none shows as selected.
            rdoThickness1.IsChecked = false;
            rdoThickness2.IsChecked = false;
            rdoThickness3.IsChecked = false;
            rdoThickness4.IsChecked = false;
            rdoThickness5.IsChecked = false;
            rdoThickness6.IsChecked = false;

        }
    }
}

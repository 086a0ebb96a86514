/*
 * A WPF pen-and-touch tool palette that shows pen type, line type, eraser, background board,
 * colour and thickness buttons, with side "wing" panels that open for the active function.
 * Function button handlers call the Wing* methods, and ButtonNumber remembers which pen button
 * opened the pen wing so that a second click on it closes the wing. A drag thumb moves the palette
 * by writing into the move TranslateTransform of its RenderTransform group, and the result is
 * clamped to the screen size kept in RegHelperCom.Instance. The host drives the buttons through
 * string-keyed setters, which throw NotImplementedException for unknown keys, and through
 * changePenState and setEditMode, which map the shared brush type and InkCanvas editing mode onto
 * button states. setTgOuter must be called before Show(double, double), because that method writes
 * into tgOuter.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Ink;
using MyCtrlLib;
using PenTouchCommon;

namespace PenTouchA01
{
    /// <summary>
    /// ElteRaPalette.xaml の相互作用ロジック
    /// </summary>
    public partial class ElteRaA01Palette : UserControl
    {
        /// <summary>
        /// Unscaled palette height: ShowAutoRange uses its negative as the highest allowed Y
        /// offset, and this_ActualHeight returns it as the body height.
        /// </summary>
        public const double HEIGHT449 = 449d;
        /// <summary>
        /// Unscaled main body width; this_ActualWidth adds 248 to it, so layout calculations in
        /// this class use 529 as the palette width.
        /// </summary>
        public const int MAIN_BODY_WIDTH281 = 281;
        /// <summary>
        /// Unscaled wing width; ShowAutoRange lets the palette slide left by this much times the
        /// menu ratio, so a left wing can sit off screen.
        /// </summary>
        public const int WING_WIDTH124 = 124;
        #region フィールド部

        /// <summary>
        /// Mouse position relative to the main window when the drag started; a drag offset is
        /// firstPos + (current mouse − startMousePoint). For example, firstPos (100,50), start
        /// (300,200) and current (320,190) give (120,40).
        /// </summary>
        Point startMousePoint;
        /// <summary>
        /// Translate offset of the palette when the drag started, which is the base for the drag
        /// arithmetic.
        /// </summary>
        Point firstPos;

        /// <summary>
        /// Transform group supplied by the host through setTgOuter; Show(double, double) writes the
        /// centred position into its move child, so it must be set first.
        /// </summary>
        System.Windows.Media.TransformGroup tgOuter;
        #region delegate
        /// <summary>
        /// Each delegate type below has a private field and a public event wrapper in the region
        /// that follows, and each field is invoked only after a null check.
        /// </summary>
        public delegate void ActedFixHandler(bool isActed);
        ActedFixHandler actedFix;
        public delegate void DoMainArrayByPointHandler(Point pt1);
        DoMainArrayByPointHandler doMainArrayByPoint;
        public delegate void CustomColorChangedHandler(Color colr);
        CustomColorChangedHandler customColorChanged;
        public delegate void BgBoardCustomColorChangedHandler(Color colr);
        BgBoardCustomColorChangedHandler bgBoardCustomColorChanged;
        public delegate void ColorSelectClickedHandler();
        ColorSelectClickedHandler colorSelectClicked;
        public delegate void ShowedHandler();
        ShowedHandler showed;
        public delegate void ViewerClickedHandler();
        ViewerClickedHandler viewerClicked;
        public delegate void MultiOnOffHandler(bool s);
        MultiOnOffHandler multiOnOff;
        #endregion

        /// <summary>
        /// Backing field for ISActOn.
        /// </summary>
        bool mISActOn = false;
        /// <summary>
        /// Both deltas are reset to zero by Show(double, double).
        /// </summary>
        double moveDeltaX;
        double moveDeltaY;

        public double CWidth;
        public double CHeight;

        /// <summary>
        /// Pen button that last opened the pen wing: 1 normal, 2 pressure, 3 highlight, and 4 when
        /// the line type button opened it. 0 means none, and it is set to 0 after the type wing
        /// opens.
        /// </summary>
        int ButtonNumber = 0;
        #endregion
        /// <summary>
        /// Hidden, unlike Collapsed, keeps the checkbox's layout space, so the palette does not
        /// reflow when it is toggled.
        /// </summary>
        public void showHideChkMulti(bool b)
        {
            if (b)
            {
                this.chkMulti.Visibility = Visibility.Visible;
            }
            else
            {
                this.chkMulti.Visibility = Visibility.Hidden;
            }
        }

        #region イベント追加メソッド
        /// <summary>
        /// The event wrappers combine handlers into the private delegate fields, and the class
        /// invokes those fields directly.
        /// </summary>
        public event ActedFixHandler ActedFix
        {
            add { actedFix += value; }
            remove { actedFix -= value; }
        }

        public event DoMainArrayByPointHandler DoMainArrayByPoint
        {
            add { doMainArrayByPoint += value; }
            remove { doMainArrayByPoint -= value; }
        }

        public event CustomColorChangedHandler CustomColorChanged
        {
            add { customColorChanged += value; }
            remove { customColorChanged -= value; }
        }

        public event BgBoardCustomColorChangedHandler BgBoardCustomColorChanged
        {
            add { bgBoardCustomColorChanged += value; }
            remove { bgBoardCustomColorChanged -= value; }
        }

        public event ColorSelectClickedHandler ColorSelectClicked
        {
            add { colorSelectClicked += value; }
            remove { colorSelectClicked -= value; }
        }

        public event ShowedHandler Showed
        {
            add { showed += value; }
            remove { showed -= value; }

        }

        public event ViewerClickedHandler ViewerClicked
        {
            add { viewerClicked += value; }
            remove { viewerClicked -= value; }
        }

        public event MultiOnOffHandler MultiOnOff
        {
            add { multiOnOff += value; }
            remove { multiOnOff -= value; }
        }

        /// <summary>
        /// Stores the outer transform group that Show(double, double) positions.
        /// </summary>
        public void setTgOuter(TransformGroup tg)
        {
            tgOuter = tg;
        }
        #endregion
        /// <summary>
        /// XAML is loaded only in the designer or in the three listed product modes. In any other
        /// mode the generated named controls stay null, and the rest of the class depends on them.
        /// </summary>
        public ElteRaA01Palette()
        {
            // Reading the default value of the IsInDesignMode metadata gives true in the designer
            // and false at run time, without needing an element instance.
            DependencyProperty prop = System.ComponentModel.DesignerProperties.IsInDesignModeProperty;
            bool isInDesignMode
                = (bool)System.ComponentModel.DependencyPropertyDescriptor.FromProperty(prop, typeof(FrameworkElement))
                                                     .Metadata.DefaultValue;
            if (isInDesignMode
                || RegHelperCom.getProductMode() == RegHelperCom.enumProductMode.PenTouch_A01
                || RegHelperCom.getProductMode() == RegHelperCom.enumProductMode.PenTouch_W01
                || RegHelperCom.getProductMode() == RegHelperCom.enumProductMode.PenTouch_B01
                )
            {
                this.InitializeComponent();

                try
                {
                    // When the main window's title equals this fixed string, the four wing backing
                    // rectangles are filled with a light grey (ARGB 255,209,211,212) instead of
                    // their XAML fill.
                    if (Application.Current.MainWindow.Title == "ProSpacePen")
                    {
                        SolidColorBrush col = new SolidColorBrush(Color.FromArgb(255, 209, 211, 212));
                        rectWingRight2EA.Fill = col;
                        rectWingRight1EA.Fill = col;
                        rectWingLeft2EA.Fill = col;
                        rectWingLeft1EA.Fill = col;
                    }
                }
                catch (NullReferenceException)
                {
                    // ちょっとした機能なので、
                    // 万が一、Title指定が抜けて起動しても、影響はないだろう
                }
            }
        }

        /// <summary>
        /// Shared drawing attributes are read from RegHelperCom each time rather than stored in
        /// this control.
        /// </summary>
        DrawingAttributes DrawingAttributes
        {
            get
            {
                return RegHelperCom.MainPaletteDrawingAttributes;
            }
        }

        /// <summary>
        /// The setter raises ActedFix with the new value on every assignment, even when the value
        /// has not changed.
        /// </summary>
        public bool ISActOn
        {
            get
            {
                return mISActOn;
            }

            set
            {
                mISActOn = value;
                if (actedFix != null)
                {
                    actedFix(value);
                }
            }
        }

        /// <summary>
        /// The multi on/off state lives in RegHelperCom.Instance, so every palette that uses it
        /// sees the same value.
        /// </summary>
        private bool IsMultiOn
        {
            get
            {
                return RegHelperCom.Instance.MainPaletteIsMultiOn;
            }

            set
            {
                RegHelperCom.Instance.MainPaletteIsMultiOn = value;
            }
        }

        #region メソッド部
        /// <summary>
        /// パレットの初期化をする
        /// </summary>
        private void initPalette()
        {
            // Both Show overloads and both close handlers go through this reset of function
            // buttons and wings.
            this.initPaletteA01();
        }

        /// <summary>
        /// パレットがおさまるように移動する。
        /// </summary>
        /// <returns></returns>
        public TranslateTransform ShowAutoRange()
        {
            // Clamps this control's own move translation: X stays in [−124·ratio, SWidth −
            // 34·ratio] and Y in [−449·ratio, SHeight − 20·ratio]. With ratio 1 and a
            // 1920-pixel-wide screen, X ends up between −124 and 1886. It assumes RenderTransform
            // is a TransformGroup whose enumGridIndex.move child is a TranslateTransform.
            TransformGroup transformGroup = this.RenderTransform as TransformGroup;
            TranslateTransform tt = transformGroup.Children[(int)enumGridIndex.move] as TranslateTransform;
            var ratio = RegHelperCom.Instance.MenuSizeRatio;
            // Only one side of each axis can be violated per call, so else-if is enough.
            if (tt.X < -WING_WIDTH124 * ratio)
            {
                tt.X = -WING_WIDTH124 * ratio;
            }
            else if (RegHelperCom.Instance.SWidth - 34d * ratio < tt.X)
            {
                tt.X = RegHelperCom.Instance.SWidth - 34d * ratio;
            }

            if (tt.Y < -HEIGHT449 * ratio)
            {
                tt.Y = -HEIGHT449 * ratio;
            }
            else if (RegHelperCom.Instance.SHeight - 20d * ratio < tt.Y)
            {
                tt.Y = RegHelperCom.Instance.SHeight - 20d * ratio;
            }

            // The same TranslateTransform object is returned, so callers can keep writing to it.
            return tt;
        }

        private void dragThumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // This call mainly fetches the translate. Its clamping of the last DragDelta value is
            // overwritten by the recomputation below.
            TranslateTransform tt = ShowAutoRange();
            UIElement drawThumb = sender as UIElement;
            // Releases the mouse and stylus captures taken in dragThumb_DragStarted.
            drawThumb.ReleaseMouseCapture();
            drawThumb.ReleaseStylusCapture();

            // The final offset is recomputed from the mouse with the same formula as DragDelta, so
            // the drop position does not depend on DragDelta's last update.
            Point endMousePoint = System.Windows.Input.Mouse.GetPosition(Application.Current.MainWindow);
            var ptMove = endMousePoint - this.startMousePoint;
            tt.X = ptMove.X + firstPos.X;
            tt.Y = ptMove.Y + firstPos.Y;
            // Clamps the recomputed offset. The return value is ignored because tt is the same
            // object that gets clamped.
            ShowAutoRange();

            // The host gets the same clamped offset that was written to the transform.
            if (doMainArrayByPoint != null)
            {
                doMainArrayByPoint(new Point(tt.X, tt.Y));
            }
        }
        /// <summary>
        /// Records the starting mouse point and offset that DragDelta and DragCompleted measure
        /// against. It then captures mouse and stylus so that moves outside the thumb keep
        /// arriving.
        /// </summary>
        private void dragThumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            UIElement drawThumb = sender as UIElement;
            this.startMousePoint = System.Windows.Input.Mouse.GetPosition(Application.Current.MainWindow);
            TransformGroup transformGroup = this.RenderTransform as TransformGroup;
            TranslateTransform tt = transformGroup.Children[(int)enumGridIndex.move] as TranslateTransform;
            firstPos = new Point(tt.X, tt.Y);

            drawThumb.CaptureMouse();
            drawThumb.CaptureStylus();
        }

        /// <summary>
        /// Ignores the event's own change values and places the palette from the absolute mouse
        /// position relative to the main window. No clamping happens during the drag; ShowAutoRange
        /// runs only on completion.
        /// </summary>
        private void dragThumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            TransformGroup transformGroup = this.RenderTransform as TransformGroup;
            TranslateTransform tt = transformGroup.Children[(int)enumGridIndex.move] as TranslateTransform;

            Point endMousePoint = System.Windows.Input.Mouse.GetPosition(Application.Current.MainWindow);
            Vector ptMove = endMousePoint - this.startMousePoint;
            tt.X = ptMove.X + firstPos.X;
            tt.Y = ptMove.Y + firstPos.Y;
        }

        /// <summary>
        /// (−1,−1) requests centring. Any other point is clamped so that the whole 529×449 body,
        /// scaled by the inner grid's ScaleTransform and the menu ratio, stays inside the screen.
        /// The result is written into this control's RenderTransform.
        /// </summary>
        public void MoveTo(double x, double y)
        {
            TransformGroup layoytRootTransformGroup = gridMainA01.RenderTransform as TransformGroup;
            ScaleTransform scaleTransform = layoytRootTransformGroup.Children[(int)enumGridIndex.A_scale] as ScaleTransform;
            if (x == -1 && y == -1)
            {
                // Centring example with a 1920×1080 screen, ratio 1 and scale 1: x = 960 − 264.5 +
                // 1 = 696.5 and y = 540 − 224.5 = 315.5.
                x = RegHelperCom.Instance.SWidth / 2d - this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio * scaleTransform.ScaleX / 2d + 1;
                y = RegHelperCom.Instance.SHeight / 2d - this_ActualHeight() * RegHelperCom.Instance.MenuSizeRatio * scaleTransform.ScaleY / 2d;
            }

            TransformGroup transformGroup = this.RenderTransform as TransformGroup;
            TranslateTransform tt = transformGroup.Children[(int)enumGridIndex.move] as TranslateTransform;
            double x0 = 0;
            // Right and bottom limits. With the example values, x2 = 1920 − 529 = 1391 and y2 =
            // 1080 − 449 = 631. If the palette is wider than the screen, x2 is negative: a
            // negative x becomes 0 and a positive x becomes x2.
            double x2 = RegHelperCom.Instance.SWidth - this_ActualWidth() * scaleTransform.ScaleY * RegHelperCom.Instance.MenuSizeRatio;
            double y0 = 0;
            double y2 = RegHelperCom.Instance.SHeight - this_ActualHeight() * scaleTransform.ScaleY * RegHelperCom.Instance.MenuSizeRatio;

            // 元の位置に戻してみる
            if (x < x0)
            {
                x = x0;
            }
            else if (x2 < x)
            {
                x = x2;
            }

            // 元の位置に戻してみる
            if (y < y0)
            {
                y = y0;
            }
            else if (y2 < y)
            {
                y = y2;
            }

            tt.X = x;
            tt.Y = y;
        }
        /// <summary>
        /// Returns the fixed 529 (281 + 248), not the control's measured ActualWidth, so positions
        /// do not depend on layout having run.
        /// </summary>
        private double this_ActualWidth()
        {
            return MAIN_BODY_WIDTH281 + 248;
        }

        /// <summary>
        /// Fixed body height of 449 as an integer, independent of the measured height.
        /// </summary>
        private int this_ActualHeight()
        {
            return (int)HEIGHT449;
        }

        /// <summary>
        /// Returns the fixed wing width constant.
        /// </summary>
        double this_WingWidth()
        {
            return WING_WIDTH124;
        }

        /// <summary>
        /// パレットを指定位置に表示する。
        /// </summary>
        /// <param name="Left"></param>
        /// <param name="Top"></param>
        public void Show(double Left, double Top)
        {
            // Resets function buttons and wings, zeroes the inner grid's move translation, and
            // sets the outer transform so the palette's centre lands on (Left, Top). With Left
            // 800, scale 1 and ratio 1, X = 800 − 264.5 = 535.5. It then shows the control, raises
            // Showed, and lets MoveTo clamp that offset into this control's own transform.
            initPalette();

            // The inner grid's group uses the same enumGridIndex layout, with a move translate and
            // an A_scale scale.
            TransformGroup transformGroup = gridMainA01.RenderTransform as TransformGroup;
            TranslateTransform ttMove = transformGroup.Children[(int)enumGridIndex.move] as TranslateTransform;
            ttMove.X = 0d;
            ttMove.Y = 0d;
            this.moveDeltaX = 0d;
            this.moveDeltaY = 0d;

            // Throws if setTgOuter has not supplied a group.
            TranslateTransform ttOter = tgOuter.Children[(int)enumGridIndex.move] as TranslateTransform;

            var scale = (transformGroup.Children[(int)enumGridIndex.A_scale] as ScaleTransform);
            ttOter.X = Left - this_ActualWidth() / 2 * scale.ScaleX * RegHelperCom.Instance.MenuSizeRatio;
            ttOter.Y = Top - this_ActualHeight() / 2d * scale.ScaleX * RegHelperCom.Instance.MenuSizeRatio;

            this.Visibility = Visibility.Visible;
            if (showed != null)
            {
                showed();
            }

            // MoveTo runs after Showed, so handlers of Showed see the unclamped outer offset.
            MoveTo(ttOter.X, ttOter.Y);
        }

        /// <summary>
        /// 中央にメニューを表示する
        /// </summary>
        public void Show()
        {
            // Resets buttons and wings and makes the control visible; the current position is left
            // unchanged.
            initPaletteA01();
            this.Visibility = Visibility.Visible;
            if (showed != null)
            {
                showed();
            }
        }

        /// <summary>
        /// Unchecks the eraser, line type and background board function buttons, then collapses
        /// every wing regardless of what those changes triggered.
        /// </summary>
        private void initPaletteA01()
        {
            rdoFuncEraser.IsChecked = false;
            rdoFuncLineType.IsChecked = false;
            
            rdoFuncBackgroundBoard.IsChecked = false;

            this.WingHide();
        }


        /// <summary>
        /// Any exception from an ActedFix subscriber is swallowed here, so toggling the checkbox
        /// never propagates it.
        /// </summary>
        private void chkAct_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.ISActOn = true;
            }
            catch (Exception)
            {
                //handled
            }
        }

        private void chkAct_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                this.ISActOn = false;
            }
            catch (Exception)
            {
                //handled
            }
        }

        /// <summary>
        /// Same reset-then-hide sequence as btnClose_Click. Hidden keeps the control's layout
        /// space.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            initPalette();
            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Checked can be raised while InitializeComponent is still connecting the XAML, before all
        /// named fields are assigned. The null checks skip rdoFuncLineType in that case.
        /// </summary>
        private void rtbOptPen_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // メモ：A01Palette no Back, Eraserの分岐がない
                if (rdoFuncEraser != null && rdoFuncBackgroundBoard != null)
                {
                    rdoFuncLineType.IsChecked = false;
                }
            }
            catch (Exception)
            {
                //handled
            }
        }
        #endregion

        /// <summary>
        /// xaml.csのStatic Constructorのようなものがほしかったので、設置
        /// </summary>
        /// <param name="chkActIsChecked"></param>
        public void SetFirst(bool chkActIsChecked)
        {
            // chkAct is set to the inverse of the argument. When that changes its state, the
            // Checked or Unchecked handler sets ISActOn and raises ActedFix. For example,
            // SetFirst(true) on a checked box unchecks it and sends ActedFix(false).
            chkAct.IsChecked = !chkActIsChecked;

            var os = System.Environment.OSVersion;
            var ver = os.Version;
            // XPは図形修正なし
            if (ver.Major < 6)
            {
                this.rdoPenDiagramRevision.Visibility = System.Windows.Visibility.Hidden;
            }

            // Puts the palette above siblings with a lower ZIndex in its parent panel.
            System.Windows.Controls.Panel.SetZIndex(this, 100);
        }

        // ■■■■色変更（近日命令）のこと■■■■
        private void customColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            // Forwards the pen colour picker's new colour to CustomColorChanged subscribers.
            if (customColorChanged != null)
            {
                customColorChanged(e.NewValue);
            }
        }

        /// <summary>
        /// Forwards the background board colour picker's new colour to BgBoardCustomColorChanged
        /// subscribers.
        /// </summary>
        private void BgBoardCmd_Parameter6(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            if (this.bgBoardCustomColorChanged != null)
            {
                this.bgBoardCustomColorChanged(e.NewValue);
            }
        }

        /// <summary>
        /// Both this handler and btnBGBoardRainbow_Click raise ColorSelectClicked, so subscribers
        /// cannot tell which button was used.
        /// </summary>
        private void rdoColorSelect_Click(object sender, RoutedEventArgs e)
        {
            if (colorSelectClicked != null)
            {
                colorSelectClicked();
            }
        }


        /// <summary>
        /// Clears all six thickness buttons first, so at most one stays checked even without radio
        /// grouping. An idx outside 1–6 leaves all six unchecked.
        /// </summary>
        public void doPenThickNess(int idx)
        {
            this.rdoThickness1.IsChecked = false;
            this.rdoThickness2.IsChecked = false;
            this.rdoThickness3.IsChecked = false;
            this.rdoThickness4.IsChecked = false;
            this.rdoThickness5.IsChecked = false;
            this.rdoThickness6.IsChecked = false;

            switch (idx)
            {
                case 1: this.rdoThickness1.IsChecked = true; break;
                case 2: this.rdoThickness2.IsChecked = true; break;
                case 3: this.rdoThickness3.IsChecked = true; break;
                case 4: this.rdoThickness4.IsChecked = true; break;
                case 5: this.rdoThickness5.IsChecked = true; break;
                case 6: this.rdoThickness6.IsChecked = true; break;
            }
        }

        private void btnBGBoardRainbow_Click(object sender, RoutedEventArgs e)
        {
            if (colorSelectClicked != null)
            {
                colorSelectClicked();
            }
        }



        private void chkHidePanel_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Checking the background board button opens only the background image wing.
        /// </summary>
        private void rdoFuncBackgroundBoard_Checked(object sender, RoutedEventArgs e)
        {
            this.WingShowBackgroundImgae();

        }

        /// <summary>
        /// The eraser button toggles its wing: it opens the eraser wing when the click leaves it
        /// checked and collapses every wing otherwise.
        /// </summary>
        private void rdoFuncEraser_Click(object sender, RoutedEventArgs e)
        {
            if (this.rdoFuncEraser.IsChecked == true)
            {
                this.WingShowErasers();
            }
            else
            {
                this.WingHide();
            }
        }

        /// <summary>
        /// The first Checked while ButtonNumber is 0 and the pen wing is hidden opens the pen wing
        /// and records 4. The next Checked then finds 4, opens the type wing and resets to 0. If a
        /// pen button already opened the pen wing, it goes straight to the type wing.
        /// </summary>
        private void rdoFuncLineType_Checked(object sender, RoutedEventArgs e)
        {
            if (ButtonNumber == 0 && this.WingPenL.Visibility != System.Windows.Visibility.Visible)
            {
                // メモ：ペン機能の検出
                if (this.rdoFuncLineType.IsChecked == true)
                {
                    this.WingShowPen();
                    ButtonNumber = 4;
                    return;
                }
            }
            this.WingShowType();
            ButtonNumber = 0;
        }

        /// <summary>
        /// A second click on the highlight button while it owns the open pen wing, with line type
        /// unchecked, collapses the wings. ButtonNumber stays 3, so the next click finds the wing
        /// hidden and reopens it.
        /// </summary>
        private void rdoFuncPenHighlight_Click(object sender, RoutedEventArgs e)
        {
            if (ButtonNumber == 3 && this.WingPenL.Visibility == System.Windows.Visibility.Visible)
            {
                // メモ：文字ハイライタ選択時にWing[開]時の処理でWing[閉]にもする
                // ゲタを履かせる
                if (this.rdoFuncPenHighlight.IsChecked == true
                    && this.rdoFuncLineType.IsChecked == false)
                {
                    this.WingHide();
                    return;
                }
            }

            // Opening the pen wing from a pen button also unchecks eraser and line type, so those
            // function buttons do not stay checked beside a pen.
            this.WingShowPen();
            ButtonNumber = 3;
            rdoFuncEraser.IsChecked = false;
            rdoFuncLineType.IsChecked = false;
        }

        /// <summary>
        /// Same toggle logic as the highlight button, with ButtonNumber 1 for the normal pen.
        /// </summary>
        private void rdoFuncPenNormal_Click(object sender, RoutedEventArgs e)
        {
            if (ButtonNumber == 1 && this.WingPenL.Visibility == System.Windows.Visibility.Visible)
            {
                // メモ：文字ハイライタ選択時にWing[開]時の処理でWing[閉]にもする
                // ゲタを履かせる
                if (this.rdoFuncPenNormal.IsChecked == true
                    && this.rdoFuncLineType.IsChecked == false)
                {
                    this.WingHide();
                    return;
                }
            }

            this.WingShowPen();
            ButtonNumber = 1;
            rdoFuncEraser.IsChecked = false;
            rdoFuncLineType.IsChecked = false;
        }

        /// <summary>
        /// Same toggle logic, with ButtonNumber 2 for the pressure pen.
        /// </summary>
        private void rdoFuncPenPressure_Click(object sender, RoutedEventArgs e)
        {
            if (ButtonNumber == 2 && this.WingPenL.Visibility == System.Windows.Visibility.Visible)
            {
                // メモ：文字ハイライタ選択時にWing[開]時の処理でWing[閉]にもする
                if (this.rdoFuncPenPressure.IsChecked == true
                    && this.rdoFuncLineType.IsChecked == false)
                {
                    this.WingHide();
                    return;
                }
            }

            this.WingShowPen();
            ButtonNumber = 2;
            rdoFuncEraser.IsChecked = false;
            rdoFuncLineType.IsChecked = false;
        }

        #region 手前WING系メソッド群
        /// <summary>
        /// Every Wing* method sets all twelve elements (four backing rectangles and eight wing
        /// panels), so the result does not depend on which wing was open before. The pen wing uses
        /// both "2EA" rectangles, and only this method also unchecks the background board button.
        /// </summary>
        public void WingShowPen()
        {
            this.rectWingLeft2EA.Visibility = System.Windows.Visibility.Visible;
            this.rectWingLeft1EA.Visibility = System.Windows.Visibility.Collapsed;
            this.rectWingRight2EA.Visibility = System.Windows.Visibility.Visible;
            this.rectWingRight1EA.Visibility = System.Windows.Visibility.Collapsed;
            this.WingPenL.Visibility = System.Windows.Visibility.Visible;
            this.WingPenR.Visibility = System.Windows.Visibility.Visible;
            this.WingTypeL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingTypeR.Visibility = System.Windows.Visibility.Collapsed;
            this.WingEraserL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingEraserR.Visibility = System.Windows.Visibility.Collapsed;
            this.WingBGImgL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingBGImgR.Visibility = System.Windows.Visibility.Collapsed;

            this.rdoFuncBackgroundBoard.IsChecked = false;
        }

        /// <summary>
        /// The type wing uses the left "2EA" and right "1EA" rectangles.
        /// </summary>
        public void WingShowType()
        {
            this.rectWingLeft2EA.Visibility = System.Windows.Visibility.Visible;
            this.rectWingLeft1EA.Visibility = System.Windows.Visibility.Collapsed;
            this.rectWingRight2EA.Visibility = System.Windows.Visibility.Collapsed;
            this.rectWingRight1EA.Visibility = System.Windows.Visibility.Visible;
            this.WingPenL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingPenR.Visibility = System.Windows.Visibility.Collapsed;
            this.WingTypeL.Visibility = System.Windows.Visibility.Visible;
            this.WingTypeR.Visibility = System.Windows.Visibility.Visible;
            this.WingEraserL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingEraserR.Visibility = System.Windows.Visibility.Collapsed;
            this.WingBGImgL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingBGImgR.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// The eraser wing uses the same rectangle layout as the type wing; only the panels differ.
        /// </summary>
        public void WingShowErasers()
        {
            this.rectWingLeft2EA.Visibility = System.Windows.Visibility.Visible;
            this.rectWingLeft1EA.Visibility = System.Windows.Visibility.Collapsed;
            this.rectWingRight2EA.Visibility = System.Windows.Visibility.Collapsed;
            this.rectWingRight1EA.Visibility = System.Windows.Visibility.Visible;
            this.WingPenL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingPenR.Visibility = System.Windows.Visibility.Collapsed;
            this.WingTypeL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingTypeR.Visibility = System.Windows.Visibility.Collapsed;
            this.WingEraserL.Visibility = System.Windows.Visibility.Visible;
            this.WingEraserR.Visibility = System.Windows.Visibility.Visible;
            this.WingBGImgL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingBGImgR.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// The background image wing uses both "1EA" rectangles.
        /// </summary>
        public void WingShowBackgroundImgae()
        {
            this.rectWingLeft2EA.Visibility = System.Windows.Visibility.Collapsed;
            this.rectWingLeft1EA.Visibility = System.Windows.Visibility.Visible;
            this.rectWingRight2EA.Visibility = System.Windows.Visibility.Collapsed;
            this.rectWingRight1EA.Visibility = System.Windows.Visibility.Visible;
            this.WingPenL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingPenR.Visibility = System.Windows.Visibility.Collapsed;
            this.WingTypeL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingTypeR.Visibility = System.Windows.Visibility.Collapsed;
            this.WingEraserL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingEraserR.Visibility = System.Windows.Visibility.Collapsed;
            this.WingBGImgL.Visibility = System.Windows.Visibility.Visible;
            this.WingBGImgR.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Collapsed removes every wing element from layout. Controls inside then report IsVisible
        /// false, which setEditMode relies on.
        /// </summary>
        public void WingHide()
        {
            this.rectWingLeft2EA.Visibility = System.Windows.Visibility.Collapsed;
            this.rectWingLeft1EA.Visibility = System.Windows.Visibility.Collapsed;
            this.rectWingRight2EA.Visibility = System.Windows.Visibility.Collapsed;
            this.rectWingRight1EA.Visibility = System.Windows.Visibility.Collapsed;
            this.WingPenL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingPenR.Visibility = System.Windows.Visibility.Collapsed;
            this.WingTypeL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingTypeR.Visibility = System.Windows.Visibility.Collapsed;
            this.WingEraserL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingEraserR.Visibility = System.Windows.Visibility.Collapsed;
            this.WingBGImgL.Visibility = System.Windows.Visibility.Collapsed;
            this.WingBGImgR.Visibility = System.Windows.Visibility.Collapsed;
        }
        #endregion

        /// <summary>
        /// Forwards viewer clicks to ViewerClicked subscribers.
        /// </summary>
        private void btnViewer_Click(object sender, RoutedEventArgs e)
        {
            if (this.viewerClicked != null)
            {
                this.viewerClicked();
            }
        }



        /// <summary>
        /// The inner grid's group holds the A_scale ScaleTransform that MoveTo and Show(double,
        /// double) read.
        /// </summary>
        public TransformGroup getLayoutRootRendertransform()
        {
            return gridMainA01.RenderTransform as TransformGroup;
        }

        /// <summary>
        /// Resets the function buttons and wings, then hides the palette.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.initPalette();
            this.Visibility = System.Windows.Visibility.Hidden;
        }

        public Grid getLayoutRoot()
        {
            return this.gridMainA01;
        }

        /// <summary>
        /// String-keyed access so the host can reach named controls. Any key not listed throws
        /// NotImplementedException.
        /// </summary>
        public void setVisibility(String objName, Visibility v)
        {
            switch (objName)
            {
                case "back_bg_pt": this.back_bg_pt.Visibility = v; break;
                case "back_bg_bd": this.back_bg_bd.Visibility = v; break;
                case "chkFuncMagnify": this.chkFuncMagnify.Visibility = v; break;
                case "chkFuncScreenNavi": this.chkFuncScreenNavi.Visibility = v; break;
                case "grd_pages_bd": this.grd_pages_bd.Visibility = v; break;
                case "chkMulti": this.chkMulti.Visibility = v; break;
                default: throw new NotImplementedException("setVisibility");
            }
        }

        /// <summary>
        /// The key "btnZoomViewer" does not set IsDefault; it checks or unchecks chkFuncMagnify.
        /// </summary>
        public void setIsDefault(String p, bool v)
        {
            switch (p)
            {
                case "btnEraserGenuine": this.btnEraserGenuine.IsDefault = v; break;
                case "btnZoomViewer":
                    this.chkFuncMagnify.IsChecked = v;
                    break;
                default: throw new NotImplementedException("setIsDefault");
            }
        }

        /// <summary>
        /// The keys differ from the field names: "btnPageNext" maps to btnNextPage and "btnPagePre"
        /// to btnPrevPage.
        /// </summary>
        public void setIsEnabled(String p, bool v)
        {
            switch (p)
            {
                case "btnPageNext": this.btnNextPage.IsEnabled = v; break;
                case "btnPagePre": this.btnPrevPage.IsEnabled = v; break;
                default: throw new NotImplementedException("setIsEnabled");
            }
        }

        /// <summary>
        /// Only "chkMulti" is recognised; any other key throws before r is returned.
        /// </summary>
        public bool getIsThreeState(String p)
        {
            bool r = false;
            switch (p)
            {
                case "chkMulti": r = this.chkMulti.IsThreeState; break;
                default: throw new NotImplementedException("getIsThreeState");
            }
            return r;
        }

        /// <summary>
        /// Only "chkMulti" is recognised; any other key throws.
        /// </summary>
        public Visibility getVisibility(String p)
        {
            Visibility r;
            switch (p)
            {
                case "chkMulti": r = this.chkMulti.Visibility; break;
                default: throw new NotImplementedException("getVisibility");
            }
            return r;
        }

        /// <summary>
        /// Shape keys also check rdoFuncLineType when v is true. If that changes its state, its
        /// Checked handler runs and may switch wings. "rdoPenVertical" falls through to
        /// rdoPenHorizontal, and rdoPenDottedLine does not touch the line type button.
        /// </summary>
        public void setIsChecked(String p, bool v)
        {
            switch (p)
            {
                case "chkFuncMagnify":
                    this.chkFuncMagnify.IsChecked = v;
                    break;
                case "chkMulti": this.chkMulti.IsChecked = v; break;
                case "rdoPenFree": this.rdoPenFree.IsChecked = v; break;
                case "chkOptPen": this.chkOptPen.IsChecked = v; break;
                case "rdoFuncPenNormal": this.rdoFuncPenNormal.IsChecked = v; break;
                case "rdoFuncPenHighlight": this.rdoFuncPenHighlight.IsChecked = v; break;
                case "rdoFuncPenPressure": this.rdoFuncPenPressure.IsChecked = v; break;
                case "rdoEraserNormal": this.rdoEraserNormal.IsChecked = v; break;
                case "rdoEraserNormalDouble": this.rdoEraserNormalDouble.IsChecked = v; break;
                case "rdoEraserNormalHalf": this.rdoEraserNormalHalf.IsChecked = v; break;
                case "rdoEraserObject": this.rdoEraserObject.IsChecked = v; break;
                case "rdoEraserSelect": this.rdoEraserSelect.IsChecked = v; break;

                case "rdoPenEllipse": this.rdoPenEllipse.IsChecked = v;
                    if (v) this.rdoFuncLineType.IsChecked = true;
                    break;
                case "rdoPenHorizontal":
                case "rdoPenVertical": this.rdoPenHorizontal.IsChecked = v;
                    if (v) this.rdoFuncLineType.IsChecked = true;
                    break;
                case "rdoPenIndicate": this.rdoPenIndicate.IsChecked = v;
                    if (v) this.rdoFuncLineType.IsChecked = true;
                    break;
                case "rdoPenPolygon": this.rdoPenPolygon.IsChecked = v;
                    if (v) this.rdoFuncLineType.IsChecked = true;
                    break;
                case "rdoPenRectangle": this.rdoPenRectangle.IsChecked = v;
                    if (v) this.rdoFuncLineType.IsChecked = true;
                    break;
                case "rdoPenRightAngleTriangle": this.rdoPenRightAngleTriangle.IsChecked = v;
                    if (v) this.rdoFuncLineType.IsChecked = true;
                    break;
                case "rdoPenStrait": this.rdoPenStrait.IsChecked = v;
                    if (v) this.rdoFuncLineType.IsChecked = true;
                    break;
                case "rdoPenTriangle": this.rdoPenTriangle.IsChecked = v;
                    if (v) this.rdoFuncLineType.IsChecked = true;
                    break;
                case "rdoPenWave": this.rdoPenWave.IsChecked = v;
                    if (v) this.rdoFuncLineType.IsChecked = true;
                    break;

                // 透かし色系
                case "rdoColorBlue": this.rdoColorBlue.IsChecked = v; break;
                case "rdoColorRed": this.rdoColorRed.IsChecked = v; break;
                case "rdoColorSelect": this.rdoColorSelect.IsChecked = v; break;
                case "rdoColorWhite": this.rdoColorWhite.IsChecked = v; break;
                case "rdoColorYellow": this.rdoColorYellow.IsChecked = v; break;

                case "rdoPenDiagramRevision": this.rdoPenDiagramRevision.IsChecked = v;
                    if (v) this.rdoFuncLineType.IsChecked = true;
                    break;
                case "rdoColorBlack":
                    this.rdoColorBlack.IsChecked = v;
                    break;
                case "rdoPenDottedLine": this.rdoPenDottedLine.IsChecked = v; break;
                default: throw new NotImplementedException("setIsChecked");
            }

        }

        /// <summary>
        /// Reopens the pen wing only when one of the three pen buttons is checked; otherwise the
        /// wings are left as they are.
        /// </summary>
        public void setNormalWing()
        {
            if (rdoFuncPenNormal.IsChecked == true
                || rdoFuncPenPressure.IsChecked == true
                || rdoFuncPenHighlight.IsChecked == true)
            {
                this.WingShowPen();
            }
        }

        /// <summary>
        /// Unless erase_type is "4", clears the three pen buttons and rdoPenFree. It then maps the
        /// string to an eraser kind: "0.5", "1", "1.5", "2" and "3" each check one eraser radio
        /// plus the eraser function button. Setting IsChecked in code does not raise Click, so the
        /// eraser wing is not opened here.
        /// </summary>
        public void rtbPenCheckedFalse(string erase_type)
        {
            if (erase_type != "4")
            {
                rdoFuncPenNormal.IsChecked = false;
                rdoFuncPenPressure.IsChecked = false;
                rdoFuncPenHighlight.IsChecked = false;
                rdoPenFree.IsChecked = false;
            }

            // The lookup table is rebuilt on every call, pairing each string with an
            // enumEraserThickness value.
            var rt = new StringEnumConverter();
            rt.add("0.5", (int)enumEraserThickness.HALF);
            rt.add("1", (int)enumEraserThickness.NORMAL);
            rt.add("1.5", (int)enumEraserThickness.DOUBLE);
            rt.add("2", (int)enumEraserThickness.SELECT);
            rt.add("3", (int)enumEraserThickness.OBJECT);
            rt.add("4", (int)enumEraserThickness.TYPE);
            rt.add("5", (int)enumEraserThickness.COLOR);

            switch (rt.Convert(erase_type))
            {
                case enumEraserThickness.HALF:
                    rdoEraserNormalHalf.IsChecked = true;
                    rdoFuncEraser.IsChecked = true;
                    break;
                case enumEraserThickness.NORMAL:
                    rdoEraserNormal.IsChecked = true;
                    rdoFuncEraser.IsChecked = true;
                    break;
                case enumEraserThickness.DOUBLE:
                    rdoEraserNormalDouble.IsChecked = true;
                    rdoFuncEraser.IsChecked = true;
                    break;
                case enumEraserThickness.OBJECT:
                    rdoEraserObject.IsChecked = true;
                    rdoFuncEraser.IsChecked = true;
                    break;
                case enumEraserThickness.SELECT:
                    rdoEraserSelect.IsChecked = true;
                    rdoFuncEraser.IsChecked = true;
                    break;
                // TYPE, COLOR and any other result reach this branch. In Ink editing mode it marks
                // the active pen button through setBrushType using the shared brush type.
                default:
                    if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                    {
                        this.setBrushType(RegHelperCom.MainPaletteBrushType);
                    }
                    break;
            }
        }

        /// <summary>
        /// 太さボタンを、有効でも無効でもなく、想定外でもなくisChechedにする
        /// </summary>
        /// <param name="MainPaletteBrushType"></param>
        public void setBrushType(ValdeFen.MyBrushTypes MainPaletteBrushType)
        {
            switch (MainPaletteBrushType)
            {
                case ValdeFen.MyBrushTypes.Normal:
                    this.rdoFuncPenNormal.IsThreeState = true;
                    this.rdoFuncPenPressure.IsThreeState = false;
                    this.rdoFuncPenHighlight.IsThreeState = false;
                    break;
                case ValdeFen.MyBrushTypes.Pressure:
                    this.rdoFuncPenNormal.IsThreeState = false;
                    this.rdoFuncPenPressure.IsThreeState = true;
                    this.rdoFuncPenHighlight.IsThreeState = false;
                    break;
                case ValdeFen.MyBrushTypes.Highlight:
                    this.rdoFuncPenNormal.IsThreeState = false;
                    this.rdoFuncPenPressure.IsThreeState = false;
                    this.rdoFuncPenHighlight.IsThreeState = true;
                    break;
            }

        }

        
        /// <summary>
        /// Returns early until RegHelperCom reports loading complete, unless bForce is true. It
        /// hands onChangePenState_F to CallBackCom.OnChangePenState and then checks the button for
        /// the shared brush type.
        /// </summary>
        public void changePenState(bool bForce = false)
        {
            if (PenTouchCommon.RegHelperCom.Instance != null)
            {
                if (!bForce)
                {
                    if (!PenTouchCommon.RegHelperCom.Instance.isLoadCompleted)
                    {
                        return;
                    }
                }

                PenTouchCommon.CallBackCom.OnChangePenState(this.onChangePenState_F);
                // The three pen types check their button and uncheck the eraser button. Every
                // other type goes to the inner switch on the same value, where Free changes
                // nothing and any unlisted type throws NotImplementedException.
                switch (PenTouchCommon.RegHelperCom.MainPaletteBrushType)
                {
                    case ValdeFen.MyBrushTypes.Normal:
                        rdoFuncPenNormal.IsChecked = true;
                        this.WingCloseEraser();
                        break;
                    case ValdeFen.MyBrushTypes.Pressure:
                        rdoFuncPenPressure.IsChecked = true;
                        this.WingCloseEraser();
                        break;
                    case ValdeFen.MyBrushTypes.Highlight:
                        rdoFuncPenHighlight.IsChecked = true;
                        this.WingCloseEraser();
                        break;
                    default:
                        switch (PenTouchCommon.RegHelperCom.MainPaletteBrushType)
                        {
                            case ValdeFen.MyBrushTypes.Free:
                                break;
                            case ValdeFen.MyBrushTypes.Rectangle:
                                rdoPenRectangle.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.Ellipse:
                                rdoPenEllipse.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.Indicate:
                                rdoPenIndicate.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.Horizontal:
                                rdoPenHorizontal.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.DottedLine:
                                rdoPenDottedLine.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.Straight:
                                rdoPenStrait.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.Wave:
                                rdoPenWave.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.Triangle:
                                rdoPenTriangle.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.RightAngleTriangle:
                                rdoPenRightAngleTriangle.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.Polygon:
                                rdoPenPolygon.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.DiagramCreation:
                                rdoPenDiagramRevision.IsChecked = true;
                                break;
                            default:
                                throw new NotImplementedException();
                        }

                        break;
                }                
            }
        }

        /// <summary>
        /// Receives a button code and checks exactly one of the three pen buttons for NORMAL,
        /// PRESSURE or HIGHT_LIGHT. SHAPE clears all three and checks line type, and each of these
        /// four codes unchecks the background board. Other codes change no buttons.
        /// </summary>
        void onChangePenState_F(int i)
        {
            switch (i)
            {
                case (int)enumButtonNumber.NORMAL:
                    this.rdoFuncPenNormal.IsChecked = true;
                    this.rdoFuncPenPressure.IsChecked = false;
                    this.rdoFuncPenHighlight.IsChecked = false;
                    this.rdoFuncBackgroundBoard.IsChecked = false;
                    break;
                case (int)enumButtonNumber.PRESSURE:
                    this.rdoFuncPenNormal.IsChecked = false;
                    this.rdoFuncPenPressure.IsChecked = true;
                    this.rdoFuncPenHighlight.IsChecked = false;
                    this.rdoFuncBackgroundBoard.IsChecked = false;
                    break;
                case (int)enumButtonNumber.HIGHT_LIGHT:
                    this.rdoFuncPenNormal.IsChecked = false;
                    this.rdoFuncPenPressure.IsChecked = false;
                    this.rdoFuncPenHighlight.IsChecked = true;
                    this.rdoFuncBackgroundBoard.IsChecked = false;
                    break;
                case (int)enumButtonNumber.SHAPE:
                    this.rdoFuncPenNormal.IsChecked = false;
                    this.rdoFuncPenPressure.IsChecked = false;
                    this.rdoFuncPenHighlight.IsChecked = false;
                    this.rdoFuncLineType.IsChecked = true;
                    this.rdoFuncBackgroundBoard.IsChecked = false;
                    break;
            }

            // Wings are switched only while btnBGBoardBlack is visible: the pen wing wins if any
            // pen button is checked, then the type wing if line type is checked, otherwise nothing
            // changes.
            if (btnBGBoardBlack.IsVisible)
            {
                if (rdoFuncPenNormal.IsChecked != true
                    && rdoFuncPenPressure.IsChecked != true
                    && rdoFuncPenHighlight.IsChecked != true)
                {
                }
                else
                {
                    WingShowPen();
                    return;
                }

                if (rdoFuncLineType.IsChecked == true)
                {
                    WingShowType();
                    return;
                }
            }
        }

        /// <summary>
        /// Unchecks the eraser function button only if it is checked, and leaves the wings
        /// untouched.
        /// </summary>
        void WingCloseEraser()
        {
            if (rdoFuncEraser.IsChecked == true)
            {
                rdoFuncEraser.IsChecked = false;
            }
        }
        /// <summary>
        /// Maps the InkCanvas editing mode onto buttons and wings. All seven InkCanvasEditingMode
        /// values have a case, so default throws only for out-of-range casts; its position before
        /// GestureOnly does not affect matching. chkSelFunction.IsThreeState becomes false in every
        /// case except simple select mode and GestureOnly, which changes nothing.
        /// </summary>
        public void setEditMode(InkCanvasEditingMode v)
        {
            switch (v)
            {
                case InkCanvasEditingMode.Ink:
                    if (rdoFuncPenNormal.IsChecked == true
                        || rdoFuncPenPressure.IsChecked == true
                        || rdoFuncPenHighlight.IsChecked == true)
                    {
                        // rdoThickness1 is not visible while the pen wing is collapsed, so this
                        // reopens the pen wing for a checked pen.
                        if (!this.rdoThickness1.IsVisible)
                        {
                            // レイヤが反映されていないのに太さボタンが反応している
                            this.WingShowPen();
                        }
                    }
                    chkSelFunction.IsThreeState = false;
                    break;
                case InkCanvasEditingMode.Select:
                    // Outside simple select mode, Select clears the pens, checks the eraser
                    // function button and opens the eraser wing. In simple select mode only the
                    // three-state flag changes.
                    if (!PenTouchCommon.RegHelperCom.Instance.bSimpleSelectMode)
                    {
                        rdoFuncPenNormal.IsChecked = false;
                        rdoFuncPenPressure.IsChecked = false;
                        rdoFuncPenHighlight.IsChecked = false;
                        rdoPenFree.IsChecked = false;
                        rdoFuncEraser.IsChecked = true;
                        chkSelFunction.IsThreeState = false;
                        WingShowErasers();
                    }
                    else
                    {
                        chkSelFunction.IsThreeState = true;
                    }
                    break;
                // Both erase modes clear the pen buttons and open the eraser wing but leave the
                // eraser function button's state as it was.
                case InkCanvasEditingMode.EraseByPoint:
                    rdoFuncPenNormal.IsChecked = false;
                    rdoFuncPenPressure.IsChecked = false;
                    rdoFuncPenHighlight.IsChecked = false;
                    rdoPenFree.IsChecked = false;

                    WingShowErasers();
                    chkSelFunction.IsThreeState = false;
                    break;
                case InkCanvasEditingMode.EraseByStroke:
                    rdoFuncPenNormal.IsChecked = false;
                    rdoFuncPenPressure.IsChecked = false;
                    rdoFuncPenHighlight.IsChecked = false;
                    rdoPenFree.IsChecked = false;

                    WingShowErasers();
                    chkSelFunction.IsThreeState = false;
                    break;
                case InkCanvasEditingMode.None:
                    chkSelFunction.IsThreeState = false;
                    break;
                // InkAndGesture checks the normal pen and the diagram revision button together.
                case InkCanvasEditingMode.InkAndGesture:
                    rdoFuncPenNormal.IsChecked = true;
                    rdoFuncPenPressure.IsChecked = false;
                    rdoFuncPenHighlight.IsChecked = false;
                    rdoPenFree.IsChecked = false;// この2つは +-
                    rdoPenDiagramRevision.IsChecked = true;

                    chkSelFunction.IsThreeState = false;
                    break;
                default: throw new NotImplementedException("setEditMode");
                case InkCanvasEditingMode.GestureOnly: break;
            }
        }

        /// <summary>
        /// With isDefault true, each colour button gets its own style. Otherwise all five share
        /// styRdoDynamicColor. FindResource throws ResourceNotFoundException if a key is missing
        /// from the reachable resources.
        /// </summary>
        public void changeColorStyle(bool isDefault)
        {
            if (isDefault)
            {
                this.rdoColorRed.Style = (Style)this.FindResource("styRdoColorRed");
                this.rdoColorYellow.Style = (Style)this.FindResource("styRdoColorYellow");
                this.rdoColorBlue.Style = (Style)this.FindResource("styRdoColorBlue");
                this.rdoColorWhite.Style = (Style)this.FindResource("styCdoColorWhite");
                this.rdoColorBlack.Style = (Style)this.FindResource("styRdoColorBlack");
            }
            else
            {
                this.rdoColorRed.Style = (Style)this.FindResource("styRdoDynamicColor");
                this.rdoColorYellow.Style = (Style)this.FindResource("styRdoDynamicColor");
                this.rdoColorBlue.Style = (Style)this.FindResource("styRdoDynamicColor");
                this.rdoColorWhite.Style = (Style)this.FindResource("styRdoDynamicColor");
                this.rdoColorBlack.Style = (Style)this.FindResource("styRdoDynamicColor");
            }
        }
    }
}

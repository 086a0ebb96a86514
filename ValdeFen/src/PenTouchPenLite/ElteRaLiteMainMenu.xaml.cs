#define oemoemlite

using PenTouchCommon;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace PenTouchPenLite
{
    /// <summary>
    /// Lite main bottom panel.
    /// </summary>
    public partial class ElteRaLiteMainMenu : System.Windows.Controls.UserControl
    {
        /// <summary>height64×13 base=832</summary> 
        public const double HEIGHT832 = 64.0 * 13.0;

        /// <summary>If true, F6 position have been fixed to left. F6位置は左に固定されているならtrue。</summary>
        private static bool? mbFromLeftFix = null;
        private static bool m_bFromRightFix = true;
        public delegate void ClickedF6Handler();
        public event ClickedF6Handler ClickedF6 = null;
        public delegate void ClickedF6MaxHandler();
        public event ClickedF6MaxHandler ClickedF6Max = null;

        /// <summary> tooltip start handler.</summary>
        public event EventHandler TooltipStart = null;
        /// <summary>tooltip end handler.</summary>
        public event EventHandler TooltipEnd = null;

        public delegate void IntEventHandler(int i);
        public event IntEventHandler LatestPenBrush = null;
        public delegate void SetMainMenuLocationHandler(Point p);
        public event SetMainMenuLocationHandler SetMainMenuLocation = null;
        public delegate void DoMainArrayByPointHandler();
        public event DoMainArrayByPointHandler DoMainArrayByPoint = null;
        public delegate void DoArrangeFirstHandler();
        public delegate void PenTypeBtnActivateHandler(bool b);
        public delegate void EvtPreSelectedStrokeAndObjectRemoveHandler();
        public delegate void EvtFlushStrokesAllHandler();
        public delegate void EvtIsEraserProcessFalseHandler();
        public delegate void EvtApplyCustomBgColorHandler(System.Windows.Media.Color c);
        public delegate void EvtShowPopupHandler();
        public event DoArrangeFirstHandler DoArrangeFirst = null;
        public event PenTypeBtnActivateHandler PenTypeBtnActivate = null;
        public event EvtPreSelectedStrokeAndObjectRemoveHandler EvtPreSelectedStrokeAndObjectRemove = null;
        public event EvtFlushStrokesAllHandler EvtFlushStrokesAll = null;
        public event EvtIsEraserProcessFalseHandler EvtIsEraserProcessFalse = null;
        public event EvtApplyCustomBgColorHandler EvtApplyCustomBgColor = null;
        public event EvtShowPopupHandler ShowPopup = null;
        static Storyboard myStoryboardTmp = null;

        private Thickness m_Margin;
        private FrameworkElement implementationRoot;
        private Point startMousePoint;
        private Point firstPos;
        private static bool bFirst = true;
        private static bool bFirstMoveTo = true;

        private static bool bFromLeftFix
        {
            set
            {
                mbFromLeftFix = value;
            }
            get
            {
                if (mbFromLeftFix == null)
                {
                    mbFromLeftFix = true;
                }
                return (bool)mbFromLeftFix && mbFromLeftFix != null;
            }
        }
        private bool bFromRightFix
        {
            set
            {
                m_bFromRightFix = value;
            }
            get
            {
                return m_bFromRightFix;
            }
        }
        private long nWingLockTime = 0;
        private bool bSetedArray_1or2 = false;

        /// <summary>constructor. </summary>
        public ElteRaLiteMainMenu()
        {
            try
            {

                if (RegHelperCom.getProductMode() == RegHelperCom.enumProductMode.PenLite)
                {
                    InitializeComponent();

                    implementationRoot = this;

                    Storyboard sb = null;
                    switch (Cmd.firstBoardMode)
                    {
                        case MYBOARD_MODE.WINDOWS:
                            sb = (Storyboard)Resources["sbModeWindows"];
                            break;
                        case MYBOARD_MODE.BOARD:
                            sb = (Storyboard)Resources["sbModeBoard"];
                            break;
                        case MYBOARD_MODE.PRESENTATION:
                            sb = (Storyboard)Resources["sbModePresentation"];
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    if (sb != null)
                    {
                        sb.Begin(this);
                    }

                    UseTooltipEvent(this.LayoutRoot);

                    this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(FloatingMainBottomMenu2013_IsVisibleChanged);
                    this.rdoFuncLineType.Unchecked += new System.Windows.RoutedEventHandler(rdoFuncLineType_Unchecked);

                    switch (RegHelperCom.ProgramMainArray_Static_Lite)
                    {
                        case 1:
                            sb = (Storyboard)Resources["sbF6minedR"];
                            sb.Begin(this);
                            break;
                        case 2:
                            break;
                        default:
                            sb = (Storyboard)Resources["sbF6minedL"];
                            sb.Begin(this);
                            break;
                    }

#if oemoemlite
                    if (Application.Current.MainWindow.Title.IndexOf("Lite") != -1)
                    {
                        if (RegHelperCom.getStrKey().IndexOf("PenLite") == -1)
                        {
                            string s = "oemoemlite error![source code search please 'oemoemlite']";
                            System.Windows.MessageBox.Show(s, RegHelperCom.getStrKey(), MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
#endif
                }
            }
            catch(System.Exception ex)
            {
                if (!System.ComponentModel.LicenseManager.UsageMode.Equals(System.ComponentModel.LicenseUsageMode.Designtime))
                {
                    throw ex;
                }
            }
        }

        private void FloatingMainBottomMenu2013_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (((bool)e.NewValue))
            {
#if !UseVirt3
                if (RegHelperCom.Instance != null)
                {
                    if (!(RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.WINDOWS))
                    {
                        changePenState(false);
                    }
                    if (rdoFuncLineType.IsChecked == true)
                    {
                        myStoryboardTmp = (Storyboard)Resources["sbLeft5"];
                        myStoryboardTmp.Begin(this);
                    }
                    else
                    {
                        DispatcherTimer tmpTimer = new DispatcherTimer();
                        tmpTimer.Tick += new EventHandler(tmpTimer_Tick);
                        tmpTimer.Interval = TimeSpan.FromMilliseconds(100);
                        tmpTimer.Start();
                    }
                }
#endif
            }
        }
        void tmpTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            timer.Stop();
            timer = null;
            if (rdoFuncLineType.IsChecked == true)
            {
                myStoryboardTmp = (Storyboard)Resources["sbLeft5"];
                myStoryboardTmp.Begin(this);
            }
        }

        public void changePenState(bool bForce = false)
        {
            if (RegHelperCom.Instance != null)
            {
                if (!bForce && !RegHelperCom.Instance.isLoadCompleted)
                {
                    return;
                }
                CallBackCom.OnChangePenState(onChangePenState_F);
                switch (RegHelperCom.MainPaletteBrushType)
                {
                    case ValdeFen.MyBrushTypes.Pen:
                        changeStateAndStroyboard1();
                        break;
                    case ValdeFen.MyBrushTypes.PressurePen:
                        changeStateAndStroyboard2();
                        break;
                    case ValdeFen.MyBrushTypes.Highlight:
                        changeStateAndStroyboard3();
                        break;
                    default:
                        switch (RegHelperCom.MainPaletteBrushType)
                        {
                            case ValdeFen.MyBrushTypes.ShapeRectangle:
                                rdoPenRectangle.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.ShapeCircle:
                                rdoPenEllipse.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.ShapeArrows:
                                rdoPenIndicate.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.ShapeLine:
                            case ValdeFen.MyBrushTypes.ShapeLineHorz:
                                rdoPenHorizontal.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.ShapeStraight:
                                rdoPenStrait.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.ShapeWaveLine:
                                rdoPenWave.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.ShapeTriangle:
                                rdoPenTriangle.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.ShapeRecTriangle:
                                rdoPenRightAngleTriangle.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.ShapePolygonStar:
                                rdoPenPolygon.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.DiagramRevision:
                                rdoPenDiagramRevision.IsChecked = true;
                                break;
                            case ValdeFen.MyBrushTypes.ShapeDottedLine:
                                rdoPenDottedLine.IsChecked = true;
                                break;
                            default: throw new NotImplementedException();
                        }
                        break;
                }
            }
        }
        private void onChangePenState_F(int i)
        {
            switch (i)
            {
                case 1:
                    changeStateAndStroyboard1();
                    myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    this.rdoFuncBackgroundBoard.IsChecked = false;
                    break;
                case 2:
                    changeStateAndStroyboard2();
                    myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    this.rdoFuncBackgroundBoard.IsChecked = false;
                    break;
                case 3:
                    changeStateAndStroyboard3();
                    myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    this.rdoFuncBackgroundBoard.IsChecked = false;
                    break;
                case 4:
                    this.rdoFuncLineType.IsChecked = true;
                    break;
            }
        }

        public void changeStateAndStroyboard1()
        {
            rdoPenFree.IsChecked = true;    //Free
            rdoFuncPenNormal.IsThreeState = true;
            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;
            if (LatestPenBrush != null)
            {
                LatestPenBrush(1);
            }
#if !UseVirt3
            if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
            {
                myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                myStoryboardTmp.Begin(this);
                this.rdoFuncBackgroundBoard.IsChecked = false;
            }
#endif
            rdoFuncPenNormal.IsThreeState = true;
            rdoFuncPenPressure.IsThreeState = false;
            rdoFuncPenHighlight.IsThreeState = false;
        }

        public void changeStateAndStroyboard2()
        {
            rdoPenFree.IsChecked = true;    //Free
            rdoFuncPenPressure.IsChecked = true;
            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;

            if (LatestPenBrush != null)
            {
                LatestPenBrush(2);
            }
#if !UseVirt3
            if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
            {
                myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                myStoryboardTmp.Begin(this);
                this.rdoFuncBackgroundBoard.IsChecked = false;
            }
#endif
            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure.IsThreeState = true;
            rdoFuncPenHighlight.IsThreeState = false;
        }

        public void changeStateAndStroyboard3()
        {
            rdoPenFree.IsChecked = true;    //Free
            rdoFuncPenHighlight.IsChecked = true;
            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;

            if (LatestPenBrush != null)
            {
                LatestPenBrush(3);
            }
#if !UseVirt3
            if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
            {
                myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                myStoryboardTmp.Begin(this);
                this.rdoFuncBackgroundBoard.IsChecked = false;
            }
#endif
            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure.IsThreeState = false;
            rdoFuncPenHighlight.IsThreeState = true;
        }

        /// <summary>change pen type unchecked.</summary>
        private void rdoFuncLineType_Unchecked(object sender, RoutedEventArgs e)
        {
            if (PenTypeBtnActivate != null)
            {
                PenTypeBtnActivate(false);
            }
        }

        /// <summary>tooltip of Radiobutton open</summary>
        private void radioButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (TooltipStart != null)
            {
                TooltipStart(this, e);
            }
        }
        /// <summary>tooltip of Radiobutton close</summary>
        private void radioButton_ToolTipClosing(object sender, ToolTipEventArgs e)
        {
            if (TooltipEnd != null)
            {
                TooltipEnd(this, e);
            }
        }

        /// <summary>tooltip(help text) event to "pnl" (child with tooltip event togetter).</summary>
        private void UseTooltipEvent(Panel pnl)
        {
            foreach(UIElement g in pnl.Children)
            {
                if(g is FrameworkElement)
                {
                    ((FrameworkElement)g).ToolTipClosing += new ToolTipEventHandler(radioButton_ToolTipClosing);
                    ((FrameworkElement)g).ToolTipOpening += new ToolTipEventHandler(radioButton_ToolTipOpening);
                }
                if(g is System.Windows.Controls.Panel)
                {
                    UseTooltipEvent((System.Windows.Controls.Panel)g);
                }
                else if(g is System.Windows.Controls.UserControl)
                {
                    if(((System.Windows.Controls.UserControl)g).Content is System.Windows.Controls.Grid)
                    {
                        UseTooltipEvent((System.Windows.Controls.Grid)((System.Windows.Controls.UserControl)g).Content);
                    }
                }
                else if (g is System.Windows.Controls.Expander)
                {
                    if(((System.Windows.Controls.Expander)g).Content is System.Windows.Controls.Grid)
                    {
                        UseTooltipEvent((System.Windows.Controls.Grid)((System.Windows.Controls.Expander)g).Content);
                    }
                }
            }
        }
        public event Action RemoveHookProcedureInvoke = null;
        /// <summary>close the main window.</summary>
        private void btnClose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (RemoveHookProcedureInvoke != null)
            {
                RemoveHookProcedureInvoke();
            }
            if (!System.Environment.HasShutdownStarted)
            {
                Application.Current.ShutdownMode = System.Windows.ShutdownMode.OnMainWindowClose;
            }
            try
            {
                Application.Current.MainWindow.Close();
            }
            catch (InvalidOperationException)
            {
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary> Highlighter pen.</summary>
        private void rdoFuncPenHighlight_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            RegHelperCom.Instance.EditingMode = InkCanvasEditingMode.Ink;
            RegHelperCom.MainPaletteBrushType = ValdeFen.MyBrushTypes.Highlight;
            changePenState();
        }

        /// <summary>Select Pen Type </summary>
        private void rdoFuncLineType_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (PenTypeBtnActivate != null)
            {
                PenTypeBtnActivate(true);
            }
            myStoryboardTmp = (Storyboard)Resources["sbLeft5"];
            myStoryboardTmp.Begin(this);
        }

        /// <summary>pen clicked. </summary>
        private void rdoFuncPenNormal_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            RegHelperCom.Instance.EditingMode = InkCanvasEditingMode.Ink;
            RegHelperCom.MainPaletteBrushType = ValdeFen.MyBrushTypes.Pen;
            this.changePenState();
        }

        /// <summary> eraser checked</summary>
        private void rdoFuncEraser_Checked(object sender, RoutedEventArgs e)
        {
            if (EvtPreSelectedStrokeAndObjectRemove != null)
            {
                EvtPreSelectedStrokeAndObjectRemove();
            }
            bool bFlushNeeded = RegHelperCom.Instance.EditingMode == System.Windows.Controls.InkCanvasEditingMode.InkAndGesture;
            myStoryboardTmp = (Storyboard)Resources["sbLeft6"];
            myStoryboardTmp.Begin(this);
            if (EvtIsEraserProcessFalse != null)
            {
                EvtIsEraserProcessFalse();
            }
            if (bFlushNeeded)
            {
                DispatcherTimer tmpEraserCheckTimer = new DispatcherTimer();
                tmpEraserCheckTimer.Tick += new EventHandler(tmpEraserCheckTimer_Tick);
                tmpEraserCheckTimer.Interval = TimeSpan.FromMilliseconds(100);
                tmpEraserCheckTimer.Start();
            }
            rdoFuncEraser.IsChecked = true;
        }

        /// <remarks>timer tick process</remarks>
        void tmpEraserCheckTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            timer.Tick -= new EventHandler(tmpEraserCheckTimer_Tick);
            timer.Stop();
            timer = null;
            Action act = () => { rdoFuncEraser.IsChecked = true; };
            this.Dispatcher.Invoke(act);
        }

        /// <summary>flush all strokes when the color select is clicked. </summary>
        private void rdoColorSelect_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (EvtFlushStrokesAll != null)
            {
                EvtFlushStrokesAll();
            }
        }

        private void btnBGBoardRainbow_Click(object sender, RoutedEventArgs e)
        {
            if (EvtFlushStrokesAll != null)
            {
                EvtFlushStrokesAll();
            }
        }

        private void chkHidePanel_Click(object sender, RoutedEventArgs e)
        {
            this.checkHidePanel();
        }

        /// <summary>update the layout when the main menu hides automatically. </summary>
        internal void checkHidePanel()
        {
            if (RegHelperCom.Instance.IsMainMenuAutoHide)
            {
                this.UpdateLayout();
            }
        }

        /// <summary>backboard mode.  </summary>
        private void rdoFuncBackgroundBoard_Checked(object sender, RoutedEventArgs e)
        {
            myStoryboardTmp = (Storyboard)Resources["sbLeft9"];
            myStoryboardTmp.Begin(this);
        }

        /// <summary>eraser clicked. </summary>
        private void rdoFuncEraser_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (EvtPreSelectedStrokeAndObjectRemove != null)
            {
                EvtPreSelectedStrokeAndObjectRemove();
            }
        }

        /// <summary>pressure pen.</summary>
        private void rdoFuncPenPressure_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            RegHelperCom.Instance.EditingMode = InkCanvasEditingMode.Ink;
            RegHelperCom.MainPaletteBrushType = ValdeFen.MyBrushTypes.PressurePen;
            this.changePenState();
        }


        #region Drag

        /// <summary>drag ended.</summary>
        private void dragThumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            System.Windows.Media.TranslateTransform transform = ShowAutoRange();
            UIElement thumb = sender as UIElement;
            thumb.ReleaseMouseCapture();
            thumb.ReleaseStylusCapture();
            Point now = Mouse.GetPosition(Application.Current.MainWindow);
            Vector vector = now - startMousePoint;

#if !UseVirt3
            transform.X = vector.X + firstPos.X;
            transform.Y = vector.Y + firstPos.Y;
#endif

            ShowAutoRange();

            WingShowOneProcess(transform.X, true);

            //Align any way. 
            if (DoMainArrayByPoint != null)
            {
                DoMainArrayByPoint();
            }
            if (bSetedArray_1or2)
            {
                if (this.btnHideThisToLeft.IsVisible)
                {
                    //右側に表示されている状態にしておく
                    if (RegHelperCom.Instance.SWidth / 2 < firstPos.X)
                    {
                        bFromLeftFix = true;
                    }
                    else
                    {
                        bFromLeftFix = false;
                    }
                }
                else
                {
                    //左側に表示されている状態にしておく
                    if (firstPos.X < RegHelperCom.Instance.SWidth / 2)
                    {
                        bFromRightFix = true;
                    }
                    else
                    {
                        bFromRightFix = false;
                    }
                }
            }
            else
            {
                //初期化前は常に変更する
                bFromRightFix = true;
                bFromLeftFix = true;
            }
        }

        /// <summary>return hosei.  </summary>
        public System.Windows.Media.TranslateTransform ShowAutoRange()
        {
            if (RegHelperCom.CurrentScreen.Primary)
            {
                this.m_Margin = PenTouchCommon.RegHelperCom.getMarginByWorkingLineRect;
            }
            else
            {
                this.m_Margin = PenTouchCommon.RegHelperCom.Thickness0;
            }
            TransformGroup tg = (TransformGroup)this.RenderTransform;
            TranslateTransform transform = (TranslateTransform)tg.Children[3];

            double im = RegHelperCom.Instance.MenuSizeRatio_Lite;
            //show 1 and 2
            if (btnShowThisFromLeft.IsVisible)
            {
                if (0 < m_Margin.Left)
                {
                    transform.X = m_Margin.Left + 4.0;
                }
                else
                {
                    transform.X = m_Margin.Left;
                }
            }
            else if (btnShowThisFromRight.IsVisible)
            {
                if (0 < m_Margin.Right)
                {
                    transform.X = RegHelperCom.Instance.SWidth - 34.0 * im - m_Margin.Right - 4.0;
                }
                else
                {
                    transform.X = RegHelperCom.Instance.SWidth - 34.0 * im;
                }
            }
            else
            {
                //main不可視の場合は右と左を丸める。
                if (transform.X < -214.0 * im)
                {
                    transform.X = -214.0 * im;
                }
                else if (transform.X > RegHelperCom.Instance.SWidth - 34.0 * im)
                {
                    transform.X = RegHelperCom.Instance.SWidth - 34.0 * im;
                }
            }
            //見えなくなった場合天井と床を丸める。
            if (transform.Y < -283.0 * im)
            {
                transform.Y = -283.0 * im;
            }
            else if (transform.Y > RegHelperCom.Instance.SHeight - 20.0 * im)
            {
                transform.Y = RegHelperCom.Instance.SHeight - 20.0 * im;
            }

            if (SetMainMenuLocation != null)
            {
                SetMainMenuLocation(new Point(transform.X, transform.Y));
            }
            return transform;
        }


        /// <summary>start of drag . Preserve the start position. </summary>
        private void dragThumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            UIElement thumb = sender as UIElement;
            startMousePoint = Mouse.GetPosition(Application.Current.MainWindow);

            TransformGroup tg = (TransformGroup)this.RenderTransform;
            TranslateTransform transform = (TranslateTransform)tg.Children[3];
            firstPos = new Point(transform.X, transform.Y);

            thumb.CaptureMouse();
            thumb.CaptureStylus();
        }

        /// <summary>move while dragging. </summary>
        private void dragThumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            TransformGroup tg = (TransformGroup)this.RenderTransform;
            TranslateTransform transform = (TranslateTransform)tg.Children[3];
            Point now = Mouse.GetPosition(Application.Current.MainWindow);
            Vector vector = now - startMousePoint;
            transform.X = vector.X + firstPos.X;
            transform.Y = vector.Y + firstPos.Y;
            
            bool f2 = false;
            double ax = Math.Abs(((RegHelperCom.Instance.SWidth - this_ActualWidth()) / 2) - transform.X);
            if (RegHelperCom.Instance.SWidth / (double)50 < ax)
            {
                f2 = true;
            }

            WingShowOneProcess(transform.X, f2);
        }

        /// <summary>
        /// Switch the wing side, at most once a second unless forced.
        /// </summary>
        /// <param name="xpos"></param>
        /// <param name="force">always suceeded. </param>
        private void WingShowOneProcess(double xpos ,bool force = false)
        {
            long t = RegHelperCom.TickMillis();
            if (force ||
                nWingLockTime < t)
            {
                nWingLockTime = t + 1000;
                if (RegHelperCom.Instance.SWidth / 2 < xpos + (this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio_Lite * scaleFactorH / 2))
                {
                    if (!btnHideThisToRight.IsVisible)
                    {
                        myStoryboardTmp = (Storyboard)Resources["sbF6maxedL"];//左に寄せ
                        myStoryboardTmp.Begin(this);
                    }
                }
                else
                {
                    if (!btnHideThisToLeft.IsVisible)
                    {
                        myStoryboardTmp = (Storyboard)Resources["sbF6maxedR"];//右に寄せ
                        myStoryboardTmp.Begin(this);
                    }
                }
            }
        }
        #endregion

        #region F6 Show
        /// <summary>if visible, hide if invisible show</summary>
        public void showHideF6()
        {
            if (this.IsVisible)
            {
                if (imgLogo.IsVisible)
                {
                    hideF6();
                }
                else
                {
                    showF6();
                }
            }
        }

        /// <summary>f6 hide</summary>
        public void hideF6()
        {
            if (btnHideThisToLeft.IsVisible)
            {
                btnHideThisToLeft_Click(null, null);
            }
            else if (btnHideThisToRight.IsVisible)
            {
                btnHideThisToRight_Click(null, null);
            }
        }

        /// <summary>f6 show</summary>
        public void showF6()
        {
            if (btnShowThisFromRight.IsVisible)
            {
                btnShowThisFromRight_Click(null, null);
            }
            else if (btnShowThisFromLeft.IsVisible)
            {
                btnShowThisFromLeft_Click(null, null);
            }
        }

        /// <summary>hide to left (hid on right side). </summary>
        private void btnHideThisToLeft_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Storyboard sb = (Storyboard)Resources["sbF6minedL"];
            sb.Begin(this);
            setArray(1);
            if (ClickedF6 != null)
            {
                ClickedF6();
            }
        }

        /// <summary>hide to right.</summary>
        private void btnHideThisToRight_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Storyboard sb = (Storyboard)Resources["sbF6minedR"];
            sb.Begin(this);
            System.Windows.Forms.Application.DoEvents();
            setArray(2);
            if (ClickedF6 != null)
            {
                ClickedF6();
            }
        }

        /// <summary>from the right. </summary>
        private void btnShowThisFromRight_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Storyboard sb = (Storyboard)Resources["sbF6maxedL"];
            sb.Begin(this);
            nLatestSettingPos = 3;

            if (!bFromRightFix)
            {
                setArrayPoint();
            }
            else
            {
                //Will be set right side. 
                TransformGroup tg = (TransformGroup)this.RenderTransform;
                TranslateTransform transform = (TranslateTransform)tg.Children[3];
                transform.X = PenTouchCommon.RegHelperCom.Instance.SWidth + (this_WingWidth() - this_ActualWidth()) * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio_Lite * scaleFactorH;

                if (SetMainMenuLocation != null)
                {
                    SetMainMenuLocation(new Point(transform.X, transform.Y));
                }
            }
            if (ClickedF6Max != null)
            {
                ClickedF6Max();
            }
        }

        /// <summary>from the left.</summary>
        private void btnShowThisFromLeft_Click(object sender, RoutedEventArgs e)
        {
            Storyboard sb = (Storyboard)Resources["sbF6maxedR"];
            sb.Begin(this);
            nLatestSettingPos = 3;

            if (!bFromLeftFix)
            {
                setArrayPoint();
            }
            else
            {
                //Will be set left side.
                TransformGroup tg = (TransformGroup)this.RenderTransform;
                TranslateTransform transform = (TranslateTransform)tg.Children[3];
                transform.X = -1 * this_WingWidth() * RegHelperCom.Instance.MenuSizeRatio_Lite * scaleFactorH;

                if (SetMainMenuLocation != null)
                {
                    SetMainMenuLocation(new Point(transform.X, transform.Y));
                }
            }
            if (ClickedF6Max != null)
            {
                ClickedF6Max();
            }
        }

        #endregion F6 Show

        #region PenMenu
        public void rdoCheckProcess(string p, bool v)
        {
            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure.IsThreeState = false;
            rdoFuncPenHighlight.IsThreeState = false;
            if (p == "rdoFuncPenNormal")
            {
                rdoFuncPenNormal.IsThreeState = v;
                if (RegHelperCom.MainPaletteBrushType == ValdeFen.MyBrushTypes.Pen
                    && RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                {
                    myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    this.rdoFuncBackgroundBoard.IsChecked = false;
                }
            }
            else if (p == "rdoFuncPenPressure")
            {
                rdoFuncPenPressure.IsThreeState = v;
                if (RegHelperCom.MainPaletteBrushType == ValdeFen.MyBrushTypes.PressurePen
                    && RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                {
                    myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    this.rdoFuncBackgroundBoard.IsChecked = false;
                }
            }
            else if (p == "rdoFuncPenHighlight")
            {
                rdoFuncPenHighlight.IsThreeState = v;
                if (RegHelperCom.MainPaletteBrushType == ValdeFen.MyBrushTypes.Highlight
                    && RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                {
                    myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    this.rdoFuncBackgroundBoard.IsChecked = false;
                }
            }
            else if (p == "rdoFuncLineType")
            {
                rdoFuncLineType.IsChecked = v;
            }
            else if (p == "rdoPenDiagramRevision")
            {
                rdoPenDiagramRevision.IsChecked = v;
            }
            else if (p == "rdoPenEllipse")
            {
                rdoPenEllipse.IsChecked = v;
            }
            else if (p == "rdoPenHorizontal")
            {
                rdoPenHorizontal.IsChecked = v;
            }
            else if (p == "rdoPenIndicate")
            {
                rdoPenIndicate.IsChecked = v;
            }
            else if (p == "rdoPenPolygon")
            {
                rdoPenPolygon.IsChecked = v;
            }
            else if (p == "rdoPenRectangle")
            {
                rdoPenRectangle.IsChecked = v;
            }
            else if (p == "rdoPenRightAngleTriangle")
            {
                rdoPenRightAngleTriangle.IsChecked = v;
            }
            else if (p == "rdoPenStrait")
            {
                rdoPenStrait.IsChecked = v;
            }
            else if (p == "rdoPenTriangle")
            {
                rdoPenTriangle.IsChecked = v;
            }
            else if (p == "rdoPenVertical")
            {
                rdoPenDottedLine.IsChecked = v;
            }
            else if (p == "rdoPenWave")
            {
                rdoPenWave.IsChecked = v;
            }
            else if (p == "rdoPenDottedLine")
            {
                rdoPenDottedLine.IsChecked = v;
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>checker false . </summary>
        public void rtbPenCheckedFalse(string erase_type)
        {

            if (erase_type != "4")
            {
                rdoFuncPenNormal.IsThreeState = false;
                rdoFuncPenPressure.IsThreeState = false;
                rdoFuncPenHighlight.IsThreeState = false;

                rdoPenFree.IsChecked = false;
            }
            else
            {
                //Sometimes selecting eraser vanishes. 2014/01/30
                if (rdoPenFree.IsChecked == false &&
                    rdoFuncLineType.IsChecked != null && (bool)rdoFuncLineType.IsChecked)
                {
                    myStoryboardTmp = (Storyboard)Resources["sbLeft5"];
                    myStoryboardTmp.Begin(this);
                }
            }

            #region select every flag
                switch (erase_type)
                {
                    case "0.5":
                        rdoEraserNormalHalf.IsChecked = true;
                        rdoFuncEraser.IsChecked = true;
                        break;
                    case "1":
                        rdoEraserNormal.IsChecked = true;
                        rdoFuncEraser.IsChecked = true;
                        break;
                    case "1.5":
                        rdoEraserNormalDouble.IsChecked = true;
                        rdoFuncEraser.IsChecked = true;
                        break;
                    case "2":
                        rdoEraserObject.IsChecked = true;
                        rdoFuncEraser.IsChecked = true;
                        break;
                    case "3":
                        rdoEraserSelect.IsChecked = true;
                        rdoFuncEraser.IsChecked = true;
                        break;
                    case "4":       //sbLeft5
                        //do nothing
                        break;
                    case "5":       //eltype on
                        if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                        {
                            setBrushType(RegHelperCom.MainPaletteBrushType);
                        }
                        break;
                }
            #endregion
        }
        #endregion PenMenu

        /// <summary> change background mode. </summary>
        public void SetBoardMode(MYBOARD_MODE mYBOARD_MODE)
        {
            switch (mYBOARD_MODE)
            {
                case MYBOARD_MODE.WINDOWS:
                    myStoryboardTmp = (Storyboard)Resources["sbModeWindows"];
                    myStoryboardTmp.Begin(this);
                    myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    this.rdoFuncBackgroundBoard.IsChecked = false;
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure.IsThreeState = false;
                    rdoFuncPenHighlight.IsThreeState = false;
                    rdoFuncEraser.IsChecked = false;
                    this.rdoFuncBackgroundBoard.IsChecked = false;
                    rdoFuncLineType.IsChecked = false;
                    noSelectPenColorAndThickness();
                    break;
                case MYBOARD_MODE.BOARD:
                    //if the menu is on the screen. 
                    myStoryboardTmp = (Storyboard)Resources["sbModeBoard"];
                    myStoryboardTmp.Begin(this);
                    //FreePenLine selected second time or more. 
                    if (RegHelperCom.MainPaletteBrushType != ValdeFen.MyBrushTypes.Pen
                    && RegHelperCom.MainPaletteBrushType != ValdeFen.MyBrushTypes.PressurePen
                    && RegHelperCom.MainPaletteBrushType != ValdeFen.MyBrushTypes.Highlight
                    )
                    {
                        myStoryboardTmp = (Storyboard)Resources["sbLeft5"];
                        myStoryboardTmp.Begin(this);
                        this.rdoFuncLineType.IsChecked = true;
                    }

                    break;
                case MYBOARD_MODE.PRESENTATION:
                    myStoryboardTmp = (Storyboard)Resources["sbModePresentation"];
                    myStoryboardTmp.Begin(this);
                    break;
            }
        }

        /// <remarks> uncheck pen colors and thickness. </remarks>
        private void noSelectPenColorAndThickness()
        {
            try
            {
                this.rdoColorBlack.IsChecked = false;
                this.rdoColorWhite.IsChecked = false;
                this.rdoColorSelect.IsChecked = false;
                this.rdoColorBlue.IsChecked = false;
                this.rdoColorRed.IsChecked = false;
                this.rdoColorYellow.IsChecked = false;
                this.rdoColorSelect.IsChecked = false;
                this.rdoColorSelect.IsChecked = false;
                this.rdoColorSelect.IsChecked = false;
                this.rdoColorSelect.IsChecked = false;
                this.rdoThickness1.IsChecked = false;
                this.rdoThickness2.IsChecked = false;
                this.rdoThickness3.IsChecked = false;
                this.rdoThickness4.IsChecked = false;
                this.rdoThickness5.IsChecked = false;
                this.rdoThickness6.IsChecked = false;
            }
            catch (Exception)
            {
            }
        }


        private static DrawingAttributes m_drawingAttr = new System.Windows.Ink.DrawingAttributes();
        public DrawingAttributes DrawingAttributes
        {
            get
            {
                return m_drawingAttr;
            }
        }
        private void customColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            DrawingAttributes.Color = e.NewValue;
            ValdeFen.Commands.PenColorCmd.Execute(e.NewValue, this);
        }
        private void BgBoardCmd_Parameter6(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            if (EvtApplyCustomBgColor != null)
            {
                EvtApplyCustomBgColor(e.NewValue);
            }
        }

        public void setBrushType(ValdeFen.MyBrushTypes MainPaletteBrushType)
        {
            switch (MainPaletteBrushType)
            {
                case ValdeFen.MyBrushTypes.Pen:
                    rdoFuncPenNormal.IsThreeState = true;
                    rdoFuncPenPressure.IsThreeState = false;
                    rdoFuncPenHighlight.IsThreeState = false;
                    break;
                case ValdeFen.MyBrushTypes.PressurePen:
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure.IsThreeState = true;
                    rdoFuncPenHighlight.IsThreeState = false;
                    break;
                case ValdeFen.MyBrushTypes.Highlight:
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure.IsThreeState = false;
                    rdoFuncPenHighlight.IsThreeState = true;
                    break;
            }
        }

        public System.Windows.Media.TransformGroup getLayoutRootRendertransform()
        {
            return this.LayoutRoot.RenderTransform as System.Windows.Media.TransformGroup;
        }
        public void window8bugfixFocus()
        {
            if (this.rdoWindowMode1.IsVisible)
            {
                this.rdoWindowMode1.Focus();
            }
            else if (this.rdoBoardMode2.IsVisible)
            {
                this.rdoWindowMode2.Focus();
            }
            else if (this.rdoBoardMode3.IsVisible)
            {
                this.rdoWindowMode3.Focus();
            }
            else if (this.rdoBoardMode5.IsVisible)
            {
                rdoWindowMode5.Focus();
            }
        }

        /// <summary>enable the previous and next page buttons. </summary>
        public void SetPageEnabled(bool? b_pre, bool? b_next)
        {
            if (b_pre != null)
            {
                this.btnPagePre.IsEnabled = (bool)b_pre;
                this.btnPagePre.IsHitTestVisible = (bool)b_pre;
            }
            if (b_next != null)
            {
                this.btnPageNext.IsEnabled = (bool)b_next;
                this.btnPageNext.IsHitTestVisible = (bool)b_next;
            }
        }

        public void setColor(Color c)
        {
            if (c == Colors.Black)
            {
                rdoColorBlack.IsChecked = true;
            }
            else if (c == Colors.White)
            {
                rdoColorWhite.IsChecked = true;
            }
            else if (c == Colors.Orange)
            {
                rdoColorSelect.IsChecked = true;
            }
            else if (c == Colors.DodgerBlue)
            {
                rdoColorBlue.IsChecked = true;
            }
            else if (c == Colors.Red)
            {
                rdoColorRed.IsChecked = true;
            }
            else if (c == Colors.Yellow)
            {
                rdoColorYellow.IsChecked = true;
            }
            else if (c == Colors.Green)
            {
                rdoColorSelect.IsChecked = true;
            }
            else if (c == Colors.DarkBlue)
            {
                rdoColorSelect.IsChecked = true;
            }
            else if (c == Colors.Magenta)
            {
                rdoColorSelect.IsChecked = true;
            }
            else
            {
                rdoColorSelect.IsChecked = true;
            }
        }

        public void setPenTichkness(int idx)
        {
            switch (idx)
            {
                case 1:
                    rdoThickness1.IsChecked = true;
                    break;
                case 2:
                    rdoThickness2.IsChecked = true;
                    break;
                case 3:
                    rdoThickness3.IsChecked = true;
                    break;
                case 4:
                    rdoThickness4.IsChecked = true;
                    break;
                case 5:
                    rdoThickness5.IsChecked = true;
                    break;
                case 6:
                    rdoThickness6.IsChecked = true;
                    break;
            }
        }

        public void setRdoEraseObjectChecked(bool p)
        {
            rdoEraserObject.IsChecked = p;
        }

        /// <remarks>change selectbox. 色と太さと線種の選択を消す。</remarks>
        /// <param name="bForce"></param>
        public void procSbPenNoSelect(bool bForce = false)
        {
            if (bForce)
            {
                rdoFuncPenNormal.IsThreeState = false;
                rdoFuncPenPressure.IsThreeState = false;
                rdoFuncPenHighlight.IsThreeState = false;

                this.rdoThickness2.IsChecked = false;
                this.rdoThickness3.IsChecked = false;
                this.rdoThickness4.IsChecked = false;
                this.rdoColorBlack.IsChecked = false;
                this.rdoColorBlue.IsChecked = false;
                this.rdoColorRed.IsChecked = false;
                this.rdoColorSelect.IsChecked = false;
                this.rdoColorWhite.IsChecked = false;
                this.rdoPenFree.IsChecked = false;
                this.rdoPenDiagramRevision.IsChecked = false;
                this.rdoPenEllipse.IsChecked = false;
                this.rdoPenHorizontal.IsChecked = false;
                this.rdoPenIndicate.IsChecked = false;
                this.rdoPenPolygon.IsChecked = false;
                this.rdoPenRectangle.IsChecked = false;
                this.rdoPenRightAngleTriangle.IsChecked = false;
                this.rdoPenStrait.IsChecked = false;
                this.rdoPenTriangle.IsChecked = false;
                this.rdoPenDottedLine.IsChecked = false;
                this.rdoPenWave.IsChecked = false;
            }
            else
            {
                if (RegHelperCom.Instance.EditingMode != InkCanvasEditingMode.Ink)
                {
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure.IsThreeState = false;
                    rdoFuncPenHighlight.IsThreeState = false;
                }
                switch (RegHelperCom.Instance.EditingMode)
                {
                    case InkCanvasEditingMode.Select:
                        {
                            myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                            rdoFuncPenNormal.IsChecked = false;
                            rdoFuncPenPressure.IsChecked = false;
                            rdoFuncPenHighlight.IsChecked = false;
                            myStoryboardTmp.Begin(this);
                            this.rdoFuncEraser.IsChecked = false;
                            this.rdoFuncBackgroundBoard.IsChecked = false;
                            break;
                        }
                }
                if (RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.WINDOWS)
                {
                    this.rdoThickness2.IsChecked = false;
                    this.rdoThickness3.IsChecked = false;
                    this.rdoThickness4.IsChecked = false;
                    this.rdoColorBlack.IsChecked = false;
                    this.rdoColorBlue.IsChecked = false;
                    this.rdoColorRed.IsChecked = false;
                    this.rdoColorSelect.IsChecked = false;
                    this.rdoColorWhite.IsChecked = false;
                    this.rdoPenFree.IsChecked = false;
                    this.rdoPenDiagramRevision.IsChecked = false;
                    this.rdoPenEllipse.IsChecked = false;
                    this.rdoPenHorizontal.IsChecked = false;
                    this.rdoPenIndicate.IsChecked = false;
                    this.rdoPenPolygon.IsChecked = false;
                    this.rdoPenRectangle.IsChecked = false;
                    this.rdoPenRightAngleTriangle.IsChecked = false;
                    this.rdoPenStrait.IsChecked = false;
                    this.rdoPenTriangle.IsChecked = false;
                    this.rdoPenDottedLine.IsChecked = false;
                    this.rdoPenWave.IsChecked = false;
                }
            }
        }
        /// <summary>magnify </summary>
        public void setChkFuncMagnify(bool b)
        {
            this.chkFuncMagnify.IsThreeState = b;
        }

        private double scaleFactorH;
        public void setScaleFactorH(double s)
        {
            this.scaleFactorH = s;
        }

        private int nLatestSettingPos;
        /// <summary>
        /// 最後の調整を探して設定
        /// </summary>
        public void setArray()
        {
            setArray(nLatestSettingPos);
        }

        /// <summary>
        /// set the position by the branch.
        /// </summary>
        /// <param name="p">branch</param>
        public void setArray(int p)
        {
            //f6 may be hided. in case latest hiding. 
            this.UpdateLayout();

            TransformGroup tg = (TransformGroup)this.RenderTransform;
            TranslateTransform transform = (TranslateTransform)tg.Children[3];
            switch (p)
            {
                case 1:
                    transform.X = 0;
                    if (bFirstMoveTo)
                    {
                        bFirstMoveTo = false;
                        transform.Y = (PenTouchCommon.RegHelperCom.Instance.SHeight - this.ActualHeight * scaleFactorH * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio_Lite) / 2;
                    }
                    nLatestSettingPos = 1;
                    bSetedArray_1or2 = true;
                    break;
                case 2:
                    transform.X = PenTouchCommon.RegHelperCom.Instance.SWidth - this_WingWidth() * scaleFactorH * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio_Lite;
                    if (bFirstMoveTo)
                    {
                        bFirstMoveTo = false;
                        transform.Y = (PenTouchCommon.RegHelperCom.Instance.SHeight - this.ActualHeight * scaleFactorH * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio_Lite) / 2;
                    }
                    nLatestSettingPos = 2;
                    bSetedArray_1or2 = true;
                    break;
                case 3:
                    if (DoMainArrayByPoint != null)
                    {
                        DoMainArrayByPoint();
                    }
                    nLatestSettingPos = 3;
                    break;
            }
        }

        public void setArrayPoint()
        {
            if (DoMainArrayByPoint != null)
            {
                DoMainArrayByPoint();
            }
        }

        /// <summary>移動  x=y=-1で右側中央。Force to move without any cnditions. </summary>
        public void MoveTo(double x, double y)
        {
            if (x == -1 && y == -1)
            {
                x = RegHelperCom.Instance.SWidth * 3 / 4 - (this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio_Lite * scaleFactorH / 2) + 1;
                y = RegHelperCom.Instance.SHeight / 2 - (this_ActualHeight() * RegHelperCom.Instance.MenuSizeRatio_Lite * scaleFactorH / 2);

                if (SetMainMenuLocation != null)
                {
                    SetMainMenuLocation(new Point(x, y));
                }

            }
            TransformGroup tg = (TransformGroup)this.RenderTransform;
            TranslateTransform transform = (TranslateTransform)tg.Children[3];

            //Out of sight. 
            double minus_x = 0;

            if (bFirstMoveTo)
            {
                bFirstMoveTo = false;
                if (RegHelperCom.Instance.SWidth / 2 < x + (this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio_Lite * scaleFactorH / 2))
                {
                    myStoryboardTmp = (Storyboard)Resources["sbF6maxedL"];//左に寄せ
                    myStoryboardTmp.Begin(this);
                }
                else
                {
                    myStoryboardTmp = (Storyboard)Resources["sbF6maxedR"];//右に寄せ
                    myStoryboardTmp.Begin(this);
                }
            }

            //Constantの計算
            minus_x = this_WingWidth() * scaleFactorH * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio_Lite * -1;
            double w = PenTouchCommon.RegHelperCom.Instance.SWidth - minus_x - (this_ActualWidth() * scaleFactorH * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio_Lite);
            double minus_y = 0;
            double h = PenTouchCommon.RegHelperCom.Instance.SHeight - (ActualHeight * scaleFactorH * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio_Lite);
            if (x < minus_x)
            {
                x = minus_x;
            }
            else if (w < x)
            {
                x = w;
            }
            if (y < minus_y)
            {
                y = minus_y;
            }
            else if (h < y)
            {
                y = h;
            }

            transform.X = x;
            transform.Y = y;

            WingShowOneProcess(transform.X, true);
        }

        private double this_ActualWidth()
        {
            return 326;
        }
        private double this_WingWidth()
        {
            return 62;
        }

        /// <summary>raise DoArrangeFirst at the first render.</summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (bFirst)
            {
                bFirst = false;
                if (DoArrangeFirst != null)
                {
                    DoArrangeFirst();
                }
            }
        }

        /// <summary>begin the storyboard of the key.</summary>
        public void setStrobyBoard(string p)
        {
            myStoryboardTmp = (Storyboard)Resources[p];
            myStoryboardTmp.Begin(this);
            if (p == "sbPenNoSelectEdit")
            {
                this.rdoFuncBackgroundBoard.IsChecked = false;
            }
        }

        /// <summary>compute array(pull the screen)</summary>
        public double deltaX()
        {
            return -1 * this_ActualWidth() * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio_Lite * scaleFactorH / 2;
        }
        /// <summary>compute array(pull the screen)</summary>
        public double deltaY()
        {
            return -1 * this_ActualHeight() * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio_Lite * scaleFactorH / 2;
        }
        private int this_ActualHeight()
        {
            return (int)HEIGHT832;
        }
        /// <summary>set first menu point. accroding to arg</summary>
        public Point getFirstArrangePoint(int array)
        {
            double tmp_x = 0;
            double tmp_y = 0;
            tmp_y = (PenTouchCommon.RegHelperCom.Instance.SHeight - this_ActualHeight() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio_Lite) / 2;
            switch (array)
            {
                case 1:
                    tmp_x = this_WingWidth() * scaleFactorH * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio_Lite * -1;
                    break;
                case 2:
                    tmp_x = PenTouchCommon.RegHelperCom.Instance.SWidth + (this_WingWidth() - this_ActualWidth()) * scaleFactorH * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio_Lite;
                    break;
            }

            Point w = new Point(tmp_x, tmp_y);

            return w;
        }

        /// <summary>set the color of the pen color circles.</summary>
        public void setCircleColor(Color c)
        {
            SolidColorBrush colorBrush = new SolidColorBrush(c);
            oPenColor1.Fill = colorBrush;
            oPenColor2.Fill = colorBrush;
            oPenColor3.Fill = colorBrush;
            oPenColor4.Fill = colorBrush;
            oPenColor5.Fill = colorBrush;
        }

        /// <summary>get the half width of screen. Scaled. </summary>
        public double getScaledHalfWidth()
        {
            return scaleFactorH * this_ActualWidth() * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio_Lite / 2;
        }

        public void On_Loaded(object sender, RoutedEventArgs e)
        {
            System.OperatingSystem os = System.Environment.OSVersion;
            System.Version verNumber = os.Version;

            if (os.Version.Major < 6)           //If more than Vista ,It doesn‘t matter.
            {
                rdoPenDiagramRevision.Visibility = Visibility.Hidden;
            }
        }


        public Panel getLayoutRoot()
        {
            return LayoutRoot;
        }
        private void pop_menu1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if(ShowPopup != null)
            {
                ShowPopup();
            }
        }
        /// <summary>on/off of page list</summary>
        public void setPageList(bool p)
        {
            btnPageList.IsEnabled = p;
            btnPageList.IsHitTestVisible = p;
        }
        public void setMode(MYBOARD_MODE value)
        {
            if (value == MYBOARD_MODE.WINDOWS || value == MYBOARD_MODE.PRESENTATION)
            {
                btnPageList.Visibility = System.Windows.Visibility.Collapsed;
                btnPageList4WinMode.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                btnPageList.Visibility = System.Windows.Visibility.Visible;
                btnPageList4WinMode.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        private void getXY(ref double x, ref double y)
        {
            TransformGroup tg = (TransformGroup)this.RenderTransform;
            TranslateTransform transform = (TranslateTransform)tg.Children[3];
            x = transform.X;
            y = transform.Y;
        }

        /// <summary>align any way(reccomend) or rightfix or left fix</summary>
        public void Align(int? arg)
        {
            System.Windows.Media.TranslateTransform transform = ShowAutoRange();

            double last_x = 0;
            double last_y = 0;
            this.getXY(ref last_x,ref last_y);

            //4 wing plan. 
            switch (arg)
            {
                case 1:
                    Point w1 = getFirstArrangePoint(1);
                    double bd1 = 0;
                    if (this.imgLogo.IsVisible)
                    {
                        bd1 = -1 * this_WingWidth() * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH;
                    }
                    //f6 left side over erea. 
                    if (transform.X <= bd1)
                    {
                        if (this.imgLogo.IsVisible)
                        {
                            this.hideF6();
                        }
                    }
                    else
                    {
                        //Latest one is not yet appeared. 
                        if (!imgLogo.IsVisible)
                        {
                            this.showF6();
                        }
                        else
                        {
                            MoveTo(w1.X, last_y);
                        }
                    }
                    break;
                case 2:
                    break;
                case 3:
                    Point w3 = getFirstArrangePoint(2);
                    if (RegHelperCom.Instance.SWidth + (this_WingWidth() - this_ActualWidth()) * PenTouchCommon.RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH <= transform.X)
                    {
                        if (this.imgLogo.IsVisible)
                        {
                            this.hideF6();
                        }
                    }
                    else
                    {
                        //Latest one is not yet appeared. 
                        if (!imgLogo.IsVisible)
                        {
                            this.showF6();
                        }
                        else
                        {
                            MoveTo(w3.X, last_y);
                        }
                    }

                    break;
                case 4:
                    break;
                default:
                    //ちょっと移動させ
                    getXY(ref last_x,ref last_y);
                    MoveTo(last_x, last_y);
                    break;
            }
        }
    }
}

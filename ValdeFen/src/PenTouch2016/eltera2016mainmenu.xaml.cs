/*
 * Drives the floating main menu of the ElteRa2016 product mode: radio buttons for pen type, line
 * shapes, eraser, colors, thickness and background board, plus side buttons that fold the menu to
 * a screen edge or unfold it. Position lives in the TranslateTransform at index 3 of the control's
 * RenderTransform group, and drags, edge snaps, MoveTo and ShowAutoRange all write that transform
 * and clamp it against RegHelperCom.Instance.SWidth, SHeight and the menu size ratios. Visual
 * states are storyboards looked up by key in Resources. The control reads and writes shared state
 * in RegHelperCom (EditingMode, MainPaletteBrushType, window mode) and reports to its host through
 * events such as SetMainMenuLocation, DoMainArrayByPoint and LatestPenBrush. Several fields are
 * static and so shared by every instance, and setScaleFactorH must be called before positioning,
 * because every scaled size is multiplied by scaleFactorH, which starts at zero.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using PenTouchCommon;
using MyCtrlLib;
using ValdeFen;
using ValdeFen.Commands;

/**
 * <summary>
 * 파워펜 ElteRa2016 메뉴 클래스
 * ElteRa2016MainMenu가 F6 메뉴이다.
 * 주요기능은 펜 종류 변경, 펜 선굵기 변경, 배경판 활성화, 색깔 변경, 지우개 변경, 경광등 활성(스팟), 배경판 바탕색 변경
 * </summary>
 */
namespace PenTouch2016
{
    /// <summary>
    /// ElteRa2016MainMenu.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ElteRa2016MainMenu : UserControl, IComponentConnector,IStyleConnector 
    {
        /// <summary>
        /// Equals the literal 832 that this_ActualHeight and deltaY use on their own, so changing
        /// this constant alone moves neither of them.
        /// </summary>
        public const double HEIGHT832 = 832;
        /// <summary>
        /// Width of the side wing in unscaled units, used by this_WingWidth and by the left limit
        /// in ShowAutoRange; scaled positions multiply it by the menu size ratio and scaleFactorH.
        /// </summary>
        public const int WING_WIDTH65 = 65;
        /// <summary>
        /// Used only by ShowAutoRange: it decides how large a right or left working-area margin
        /// must be before that margin shifts the free-drag limits.
        /// </summary>
        public const double CENTER_BODY_WIDTH186 = 186d;
        /// <summary>
        /// Refilled on every ShowAutoRange call: the working-area margin on the primary screen,
        /// zero thickness on any other screen.
        /// </summary>
        private Thickness m_Margin;
        public delegate void ClickedF6Handler();
        /// <summary>
        /// Raised after the menu folds to either edge through the hide buttons or hideF6.
        /// </summary>
        public event ClickedF6Handler ClickedF6;

        public delegate void ClickedF6MaxHandler();
        /// <summary>
        /// Raised after the menu unfolds from either edge, whichever positioning branch ran.
        /// </summary>
        public event ClickedF6MaxHandler ClickedF6Max;

        /// <summary>
        /// Forwarded from every element that UseTooltipEvent wired up; the sender passed on is this
        /// menu, not the element whose tooltip opened.
        /// </summary>
        public event EventHandler TooltipStart;
        public event EventHandler TooltipEnd;

        public delegate void IntEventHandler(int i);
        /// <summary>
        /// Receives 1, 2 or 3 from changeStateAndStroyboard1, 2 and 3, matching the basic, pressure
        /// and highlighter pens.
        /// </summary>
        public event IntEventHandler LatestPenBrush;

        public delegate void SetMainMenuLocationHandler(Point p);
        /// <summary>
        /// Receives the translate offset whenever this control moves itself: after ShowAutoRange,
        /// after unfolding to an edge, and for the default position in MoveTo.
        /// </summary>
        public event SetMainMenuLocationHandler SetMainMenuLocation;

        public delegate void DoMainArrayByPointHandler();
        /// <summary>
        /// Lets the host place the menu by its own point logic; raised after a drag, by
        /// setArray(3), by setArrayPoint, and on unfold when the fold flag is false.
        /// </summary>
        public event DoMainArrayByPointHandler DoMainArrayByPoint;

        public delegate void DoArrangeFirstHandler();
        /// <summary>
        /// Raised from OnRender the first time any instance renders, since the guard flag is
        /// static.
        /// </summary>
        public event DoArrangeFirstHandler DoArrangeFirst;

        public delegate void PenTypeBtnActivateHandler(bool b);
        /// <summary>
        /// True when the line-type button becomes checked, false when it is unchecked.
        /// </summary>
        public event PenTypeBtnActivateHandler PenTypeBtnActivate;

        public delegate void EvtPreSelectedStrokeAndObjectRemoveHandler();
        /// <summary>
        /// Raised by both the Checked and the Click handlers of the eraser button, so one click
        /// that checks the button raises it twice.
        /// </summary>
        public event EvtPreSelectedStrokeAndObjectRemoveHandler EvtPreSelectedStrokeAndObjectRemove;

        public delegate void EvtFlushStrokesAllHandler();
        /// <summary>
        /// Raised by the custom color button and the rainbow background button before their
        /// commands go on.
        /// </summary>
        public event EvtFlushStrokesAllHandler EvtFlushStrokesAll;

        public delegate void EvtIsEraserProcessFalseHandler();
        /// <summary>
        /// Raised each time the eraser button becomes checked, after the eraser panel is shown.
        /// </summary>
        public event EvtIsEraserProcessFalseHandler EvtIsEraserProcessFalse;

        public delegate void EvtApplyCustomBgColorHandler(System.Windows.Media.Color c);
        /// <summary>
        /// Carries the color picked for the background board through BgBoardCmd_Parameter6.
        /// </summary>
        public event EvtApplyCustomBgColorHandler EvtApplyCustomBgColor;

        public delegate void EvtShowPopupHandler();
        /// <summary>
        /// Raised on a left mouse press on pop_menu1.
        /// </summary>
        public event EvtShowPopupHandler ShowPopup;


        #region 애니메이션

        private static Storyboard myStoryboard1;
        private static Storyboard myStoryboard2;
        private static Storyboard myStoryboard3;
        /// <summary>
        /// Static slot that holds whichever storyboard was last started through it; all instances
        /// share it.
        /// </summary>
        private static Storyboard myStoryboardTmp;

        /// <summary>
        /// Static, so it points to the most recently constructed instance that ran in ElteRa2016
        /// mode.
        /// </summary>
        private static FrameworkElement implementationRoot;

        #endregion

        #region 멤버 변수

        /// <summary>
        /// Raised by the close button before the shutdown mode is changed and the main window is
        /// closed.
        /// </summary>
        public event Action RemoveHookProcedureInvoke;

        /// <summary>
        /// Static fold flags, both true at start. When true, unfolding from that side snaps the
        /// menu to the screen edge; when false, the host rearranges it through DoMainArrayByPoint.
        /// dragThumb_DragCompleted sets them.
        /// </summary>
        static bool m_bFromLeftFix = true;
        static bool m_bFromRightFix = true;
        static private bool bFromLeftFix
        {
            get { return m_bFromLeftFix; }
            set { m_bFromLeftFix = value; }
        }
        static private bool bFromRightFix
        {
            get { return m_bFromRightFix; }
            set { m_bFromRightFix = value; }
        }
        /// <summary>
        /// Static, so every menu instance shares one DrawingAttributes; the custom color picker
        /// writes its Color.
        /// </summary>
        private static DrawingAttributes m_drawingAttr = new DrawingAttributes();
        /// <summary>
        /// Static one-shot guard for DoArrangeFirst in OnRender.
        /// </summary>
        private static bool bFirst = true;
        /// <summary>
        /// Static one-shot flag taken by whichever of setArray(1 or 2) or MoveTo runs first:
        /// setArray centers the menu vertically only then, and MoveTo picks the wing storyboard by
        /// screen side only then.
        /// </summary>
        private static bool bFirstMoveTo = true;

        /// <summary>
        /// 그리기 색상 및 형식을 지정하는 프로퍼티
        /// </summary>
        public DrawingAttributes DrawingAttributes
        {
            get { return m_drawingAttr; }
        }
        #endregion
        
        #region 생성자
        /// <summary>
        /// Outside ElteRa2016 product mode, InitializeComponent is skipped. Every named element
        /// then stays null, and any member that touches one throws. The initial board mode picks
        /// its storyboard, and an unknown mode throws. Exceptions are rethrown except in the
        /// designer.
        /// </summary>
        public ElteRa2016MainMenu()
        {
            try
            {
                if (RegHelperCom.getProductMode() != RegHelperCom.enumProductMode.ElteRa2016)
                {
                    return;
                }
                InitializeComponent();
                // Records this instance in the static root, which later instances overwrite.
                implementationRoot = this;

                Storyboard sb;
                switch (Cmd.firstBoardMode)
                {
                    case MYBOARD_MODE.WINDOW:
                        sb = (Storyboard)Resources["sbModeWindows"];
                        break;
                    case MYBOARD_MODE.PAINT:
                        sb = (Storyboard)Resources["sbModeBoard"];
                        break;
                    case MYBOARD_MODE.PRESENTATION:
                        sb = (Storyboard)Resources["sbModePresentation"];
                        break;
                    default:
                        throw new NotSupportedException();
                }
                // The Resources indexer gives null for a missing key, so a missing mode storyboard
                // is skipped here instead of throwing.
                if (sb != null)
                {
                    sb.Begin(this);
                }


                // Wires tooltip forwarding once over the tree as it stands after
                // InitializeComponent; elements added later are not wired.
                UseTooltipEvent(LayoutRoot);

                this.IsVisibleChanged += FloatingMainBottomMenu2013_IsVisibleChanged;
                this.rdoFuncLineType.Unchecked += rdoFuncLineType_Unchecked;
                // Initial fold side from the registry: 1 folds right, 2 leaves the menu as it is,
                // and any other value, for example 0, folds left.
                int nSelectMenu = RegHelperCom.ProgramMainArray_Static_Lite;

                switch (nSelectMenu)
                {
                    case 1:
                        sb = (Storyboard)this.Resources["sbF6minedR"];
                        sb.Begin(this);
                        break;
                    case 2:
                        break;
                    default:
                        sb = (Storyboard)this.Resources["sbF6minedL"];
                        sb.Begin(this);
                        break;
                }

                // Warns when the main window title contains "ElteRa2016" while the product key
                // contains "PenLite".
                if(Application.Current.MainWindow.Title.IndexOf("ElteRa2016") != -1 && RegHelperCom.getStrKey().IndexOf("PenLite") != -1)
                {
                    string s = "oemoem2016 error![source code search please 'oemoem2016']";
                    MessageBox.Show(s, RegHelperCom.getStrKey(), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception ex)
            {
                if (LicenseManager.UsageMode != LicenseUsageMode.Designtime) throw ex;
            }
        }

        #endregion

        /// <summary>
        /// On becoming visible, resyncs the pen buttons unless the board is in window mode or a
        /// capture is running; changePenState is called without force, so it does nothing until
        /// loading has completed. If the line-type button is checked, the shape panel storyboard
        /// starts at once; otherwise a 100 ms timer checks again, which catches the case where the
        /// button becomes checked shortly afterwards.
        /// </summary>
        private void FloatingMainBottomMenu2013_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue == true)
            {
                if (RegHelperCom.Instance != null)
                {
                    if (RegHelperCom.Instance.CurrentWindowMode != MYBOARD_MODE.WINDOW && RegHelperCom.bCapture == false)
                    {
                        changePenState(false);
                    }
                    if (this.rdoFuncLineType.IsChecked == true)
                    {
                        myStoryboardTmp = (Storyboard)Resources["sbLeft5"];
                        myStoryboardTmp.Begin(this);
                    }
                    else
                    {
                        // A new timer on each show; its tick handler stops it on the first tick,
                        // so it fires once.
                        DispatcherTimer tmpTimer = new DispatcherTimer();
                        tmpTimer.Tick += tmpTimer_Tick;
                        tmpTimer.Interval = TimeSpan.FromMilliseconds(100);
                        tmpTimer.Start();
                    }
                }
            }
        }

        void tmpTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            timer.Stop();
            timer = null;

            if (this.rdoFuncLineType.IsChecked == true)
            {
                myStoryboardTmp = (Storyboard)Resources["sbLeft5"];
                myStoryboardTmp.Begin(this);
            }
        }

        /// <summary>
        /// Mirrors RegHelperCom.MainPaletteBrushType onto the buttons. Without bForce it returns
        /// early until RegHelperCom.Instance reports loading complete. The three pen types go
        /// through the changeStateAndStroyboard methods and the shape types check their own radio
        /// button. Any other brush type throws NotSupportedException, so a new MyBrushTypes value
        /// must be added here before it is used.
        /// </summary>
        public void changePenState(bool bForce = false)
        {
            if (RegHelperCom.Instance != null)
            {
                if (bForce == false)
                {
                    if (RegHelperCom.Instance.isLoadCompleted == false)
                        return;
                }

                // Hands onChangePenState_F to CallBackCom on every call, before the buttons are
                // synced.
                CallBackCom.OnChangePenState(onChangePenState_F);
                switch (RegHelperCom.MainPaletteBrushType)
                {
                    case MyBrushTypes.Basic:
                        changeStateAndStroyboard1();
                        break;
                    case MyBrushTypes.Pressure:
                        changeStateAndStroyboard2();
                        break;
                    case MyBrushTypes.Highlighter:
                        changeStateAndStroyboard3();
                        break;
                    default:
                        {
                            // Reached only for brush types other than the three pens, so this
                            // inner switch covers the shape tools.
                            switch (RegHelperCom.MainPaletteBrushType)
                            {
                                case MyBrushTypes.Rectangle:
                                    rdoPenRectangle.IsChecked = true;
                                    break;
                                case MyBrushTypes.Ellipse:
                                    rdoPenEllipse.IsChecked = true;
                                    break;
                                case MyBrushTypes.Indicate:
                                    rdoPenIndicate.IsChecked = true;
                                    break;
                                case MyBrushTypes.Horizontal:
                                // Horizontal and Vertical share one button, so the UI cannot tell
                                // them apart.
                                case MyBrushTypes.Vertical:
                                    rdoPenHorizontal.IsChecked = true;
                                    break;
                                case MyBrushTypes.Strait:
                                    rdoPenStrait.IsChecked = true;
                                    break;
                                case MyBrushTypes.Wave:
                                    rdoPenWave.IsChecked = true;
                                    break;
                                case MyBrushTypes.Triangle:
                                    rdoPenTriangle.IsChecked = true;
                                    break;
                                case MyBrushTypes.RightAngleTriangle:
                                    rdoPenRightAngleTriangle.IsChecked = true;
                                    break;
                                case MyBrushTypes.Polygon:
                                    rdoPenPolygon.IsChecked = true;
                                    break;
                                case MyBrushTypes.DiagramRevision2:
                                    rdoPenDiagramRevision.IsChecked = true;
                                    break;
                                case MyBrushTypes.DottedLine:
                                    rdoPenDottedLine.IsChecked = true;
                                    break;
                                default:
                                    throw new NotSupportedException();
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Callback given to CallBackCom: codes 1 to 3 select the basic, pressure and highlighter
        /// pens, and 4 checks the line-type button; any other code is ignored. Unlike the
        /// changeStateAndStroyboard methods alone, codes 1 to 3 always start sbPenNoSelectEdit and
        /// close the background and function panels, whatever the editing mode.
        /// </summary>
        private void onChangePenState_F(int i)
        {
            switch (i)
            {
                case 1:
                    changeStateAndStroyboard1();
                    myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    rdoFuncBackgroundBoard.IsChecked = false;
                    rdoFunctionOpen.IsChecked = false;
                    break;
                case 2:
                    changeStateAndStroyboard2();
                    myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    rdoFuncBackgroundBoard.IsChecked = false;
                    rdoFunctionOpen.IsChecked = false;
                    break;
                case 3:
                    changeStateAndStroyboard3();
                    myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    rdoFuncBackgroundBoard.IsChecked = false;
                    rdoFunctionOpen.IsChecked = false;
                    break;
                case 4:
                    rdoFuncLineType.IsChecked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears every color and thickness radio button; SetBoardMode uses it when entering window
        /// mode so no pen selection remains visible.
        /// </summary>
        private void noSelectPenColorAndThickness()
        {
            rdoColorBlack.IsChecked = false;
            rdoColorWhite.IsChecked = false;
            rdoColorSelect.IsChecked = false;
            rdoColorBlue.IsChecked = false;
            rdoColorRed.IsChecked = false;
            rdoColorYellow.IsChecked = false;
            rdoColorSelect.IsChecked = false;
            rdoColorSelect.IsChecked = false;
            rdoColorSelect.IsChecked = false;
            rdoColorSelect.IsChecked = false;
            rdoThickness1.IsChecked = false;
            rdoThickness2.IsChecked = false;
            rdoThickness3.IsChecked = false;
            rdoThickness4.IsChecked = false;
            rdoThickness5.IsChecked = false;
            rdoThickness6.IsChecked = false;
        }

        /// <summary>
        /// Basic-pen state: checks free drawing, closes the line-type and eraser buttons and
        /// notifies the host with 1. In this control IsThreeState serves as the marker of the
        /// current pen, so exactly one of the three pen buttons ends with it set. Unlike the
        /// pressure and highlighter variants, the normal button's IsChecked is not set here.
        /// RegHelperCom.Instance must be non-null, because EditingMode is read without a check.
        /// </summary>
        public void changeStateAndStroyboard1()
        {
            rdoPenFree.IsChecked = true;
            rdoFuncPenNormal.IsThreeState = true;
            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;

            if (LatestPenBrush != null)
            {
                LatestPenBrush(1);
            }
            // Only in Ink mode is the no-select storyboard started and are the background and
            // function panels closed; other editing modes keep their panels.
            if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
            {
                myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                myStoryboardTmp.Begin(this);
                rdoFuncBackgroundBoard.IsChecked = false;
                rdoFunctionOpen.IsChecked = false;
            }
            rdoFuncPenNormal.IsThreeState = true;

            rdoFuncPenPressure.IsThreeState = false;
            rdoFuncPenHighlight.IsThreeState = false;
        }

        /// <summary>
        /// Pressure-pen counterpart of changeStateAndStroyboard1: checks the pressure button,
        /// reports 2 and moves the pen marker to pressure.
        /// </summary>
        public void changeStateAndStroyboard2()
        {
            rdoPenFree.IsChecked = true;
            rdoFuncPenPressure.IsChecked = true;
            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;
            if (LatestPenBrush != null)
            {
                LatestPenBrush(2);
            }
            if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
            {
                myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                myStoryboardTmp.Begin(this);
                rdoFuncBackgroundBoard.IsChecked = false;
                rdoFunctionOpen.IsChecked = false;
            }

            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure.IsThreeState = true;
            rdoFuncPenHighlight.IsThreeState = false;
        }

        /// <summary>
        /// Highlighter counterpart: checks the highlighter button, reports 3 and moves the pen
        /// marker to highlighter.
        /// </summary>
        public void changeStateAndStroyboard3()
        {
            rdoPenFree.IsChecked = true;
            rdoFuncPenHighlight.IsChecked = true;
            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;

            if (LatestPenBrush != null)
            {
                LatestPenBrush(3);
            }
            if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
            {
                myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                myStoryboardTmp.Begin(this);
                rdoFuncBackgroundBoard.IsChecked = false;
                rdoFunctionOpen.IsChecked = false;
            }
            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure.IsThreeState = false;
            rdoFuncPenHighlight.IsThreeState = true;
        }

        void rdoFuncLineType_Unchecked(object sender, RoutedEventArgs e)
        {
            if (PenTypeBtnActivate != null)
            {
                PenTypeBtnActivate(false);
            }
        }

        private void radioButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (TooltipStart != null) TooltipStart(this, e);
        }

        private void radioButton_ToolTipClosing(object sender, ToolTipEventArgs e)
        {
            if (TooltipEnd != null) TooltipEnd(this, e);
        }

        /// <summary>
        /// Recursively adds both tooltip handlers to every FrameworkElement under the panel. It
        /// descends into nested Panels and into UserControls or Expanders whose Content is a Grid;
        /// other content is not searched. The handlers are added with +=, so running this twice
        /// over the same tree makes each tooltip raise the events twice.
        /// </summary>
        private void UseTooltipEvent(Panel pnl)
        {
            foreach (UIElement c in pnl.Children)
            {
                if (c is FrameworkElement)
                {
                    (c as FrameworkElement).ToolTipClosing += new ToolTipEventHandler(radioButton_ToolTipClosing);
                    (c as FrameworkElement).ToolTipOpening += new ToolTipEventHandler(radioButton_ToolTipOpening);
                }
                if (c is Panel)
                {
                    UseTooltipEvent(c as Panel);
                }
                else
                    if (c is System.Windows.Controls.UserControl)
                    {
                        if ((c as System.Windows.Controls.UserControl).Content is System.Windows.Controls.Grid)
                        {
                            UseTooltipEvent((c as System.Windows.Controls.UserControl).Content as System.Windows.Controls.Grid);
                        }
                    }
                    else
                        if (c is System.Windows.Controls.Expander)
                        {
                            if ((c as System.Windows.Controls.Expander).Content is System.Windows.Controls.Grid)
                            {
                                UseTooltipEvent((c as System.Windows.Controls.Expander).Content as System.Windows.Controls.Grid);
                            }
                        }
            }
        }

        /// <summary>
        /// Lets the host remove its hook first, then switches shutdown to OnMainWindowClose so
        /// closing the main window ends the application. The mode is left alone once shutdown has
        /// started. An InvalidOperationException (for example when the window is already closing)
        /// or a null MainWindow while closing is swallowed.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (RemoveHookProcedureInvoke != null)
            {
                RemoveHookProcedureInvoke();
            }

            if (!Environment.HasShutdownStarted)
                Application.Current.ShutdownMode = System.Windows.ShutdownMode.OnMainWindowClose;
            try
            {
                Application.Current.MainWindow.Close();
            }
            catch (System.InvalidOperationException) { }
            catch (System.NullReferenceException) { }
        }

        #region penFunction01

        /// <summary>
        /// Editing mode and brush type are written before changePenState, because changePenState
        /// chooses its branch from MainPaletteBrushType.
        /// </summary>
        private void rdoFuncPenHighlight_Click(object sender, RoutedEventArgs e)
        {
            RegHelperCom.Instance.EditingMode = System.Windows.Controls.InkCanvasEditingMode.Ink;
            RegHelperCom.MainPaletteBrushType = MyBrushTypes.Highlighter;

            changePenState();
        }

        /// <summary>
        /// Tells the host the shape tools are active and opens their panel; the matching Unchecked
        /// handler sends false.
        /// </summary>
        private void rdoFuncLineType_Checked(object sender, RoutedEventArgs e)
        {
            if (PenTypeBtnActivate != null)
            {
                PenTypeBtnActivate(true);
            }
            myStoryboardTmp = (Storyboard)Resources["sbLeft5"];
            myStoryboardTmp.Begin(this);
        }

        /// <summary>
        /// Same order as the highlighter click: mode and brush type first, then the buttons are
        /// synced from them.
        /// </summary>
        private void rdoFuncPenNormal_Click(object sender, RoutedEventArgs e)
        {
            RegHelperCom.Instance.EditingMode = System.Windows.Controls.InkCanvasEditingMode.Ink;
            RegHelperCom.MainPaletteBrushType = MyBrushTypes.Basic;

            changePenState();
        }

        /// <summary>
        /// Runs host cleanup of the preselected items, then reads the editing mode, so the value
        /// reflects any change made by that handler. The eraser panel opens and the host is told to
        /// reset its eraser flag. When the mode was InkAndGesture, a 100 ms one-shot timer checks
        /// the eraser button again later, which covers the button being unchecked in the meantime.
        /// </summary>
        private void rdoFuncEraser_Checked(object sender, RoutedEventArgs e)
        {
            if (EvtPreSelectedStrokeAndObjectRemove != null)
            {
                EvtPreSelectedStrokeAndObjectRemove.Invoke();
            }
            bool bIsInkAndGesture = (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.InkAndGesture);

            myStoryboardTmp = (Storyboard)Resources["sbLeft6"];
            myStoryboardTmp.Begin(this);
            grdEraser.Visibility = Visibility.Visible;
            if (EvtIsEraserProcessFalse != null)
            {
                EvtIsEraserProcessFalse();
            }

            if (bIsInkAndGesture == true)
            {
                DispatcherTimer tmpEraserCheckTimer = new DispatcherTimer();
                tmpEraserCheckTimer.Tick += tmpEraserCheckTimer_Tick;
                tmpEraserCheckTimer.Interval = TimeSpan.FromMilliseconds(100);
                tmpEraserCheckTimer.Start();
            }
            // Called while the button is already checked, so the value does not change and Checked
            // is not raised again.
            this.rdoFuncEraser.IsChecked = true;
        }

        /// <summary>
        /// One-shot: the handler unsubscribes and stops the timer before doing anything else. The
        /// tick already runs on the dispatcher thread, so Invoke runs the job at once.
        /// </summary>
        void tmpEraserCheckTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            timer.Tick -= tmpEraserCheckTimer_Tick;
            timer.Stop();
            timer = null;

            Action job = new Action(() =>
            {
                this.rdoFuncEraser.IsChecked = true;
            });

            this.Dispatcher.Invoke(job);
        }

        #endregion

        #region colorAndBgBoard02


        private void rdoColorSelect_Click(object sender, RoutedEventArgs e)
        {
            if (EvtFlushStrokesAll != null)
            {
                EvtFlushStrokesAll();
            }
        }

        #endregion

        #region btnBoardColor03
        private void btnBGBoardRainbow_Click(object sender, RoutedEventArgs e)
        {
            if (EvtFlushStrokesAll != null)
            {
                EvtFlushStrokesAll();
            }
        }
        #endregion


        private void chkHidePanel_Click(object sender, RoutedEventArgs e)
        {
            checkHidePanel();
        }

        /// <summary>
        /// Acts only when auto-hide is on: it closes the function panel and forces a layout pass at
        /// once, so callers see the collapsed size straight away.
        /// </summary>
        internal void checkHidePanel()
        {
            if (RegHelperCom.Instance.IsMainMenuAutoHide)
            {
                rdoFunctionOpen.IsChecked = false;
                this.UpdateLayout();//#6.3.3.
            }
        }


        /// <summary>
        /// Opens the background-board panel; nothing here unchecks the button again.
        /// </summary>
        private void rdoFuncBackgroundBoard_Checked(object sender, RoutedEventArgs e)
        {
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft9"];
            myStoryboardTmp.Begin(this);
        }

        private void rdoFuncEraser_Click(object sender, RoutedEventArgs e)
        {
            if (EvtPreSelectedStrokeAndObjectRemove != null)
            {
                EvtPreSelectedStrokeAndObjectRemove.Invoke();
            }
        }

        /// <summary>
        /// Pressure-pen click, with the same order as the other pen clicks: mode and brush type
        /// first, then changePenState.
        /// </summary>
        private void rdoFuncPenPressure_Click(object sender, RoutedEventArgs e)
        {
            RegHelperCom.Instance.EditingMode = System.Windows.Controls.InkCanvasEditingMode.Ink;
            RegHelperCom.MainPaletteBrushType = MyBrushTypes.Pressure;
            changePenState();
        }

        #region touchinfo

        /// <summary>
        /// Sets the menu to the start offset plus the full pointer movement, clamps it through
        /// ShowAutoRange and reports the clamped point. The fold flags are decided from firstPos, where
        /// the drag began, not where it ended.
        /// </summary>
        private void dragThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // The first call only returns the transform, after clamping the position left by the
            // last DragDelta and reporting it; the final position is computed below and clamped
            // again.
            TranslateTransform t = ShowAutoRange();

            System.Windows.UIElement uiEl = sender as System.Windows.UIElement;
            uiEl.ReleaseMouseCapture();
            uiEl.ReleaseStylusCapture();
            System.Windows.Point p1 = Mouse.GetPosition(System.Windows.Application.Current.MainWindow );
            System.Windows.Vector v = p1 - startMousePoint;
            t.X = v.X + firstPos.X;
            t.Y = v.Y + firstPos.Y;
            ShowAutoRange();
            WingShowOneProcess(t.X, true);//윙 메뉴 상황 설정
            if (DoMainArrayByPoint != null)
            {
                DoMainArrayByPoint();
            }
            // Set once setArray(1) or setArray(2) has run; in that case the fold flag for the
            // current side is decided from where the drag began. Example with SWidth 1920: if the
            // hide-left button is visible and firstPos.X is 1200, then 960 < 1200 and bFromLeftFix
            // becomes true.
            if (this.bSetedArray_1or2 == true)
            {

                if (this.btnHideThisToLeft.IsVisible == true)
                {
                    if (RegHelperCom.Instance.SWidth / 2 < this.firstPos.X)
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
                    if (this.firstPos.X < RegHelperCom.Instance.SWidth / 2)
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
                // Without an edge arrangement, both sides go back to snapping to the edge on
                // unfold.
                bFromRightFix = true;
                bFromLeftFix = true;
            }
        }



        /// <summary>
        /// Clamps the menu's translate offset and reports the result. With a show-from-left button
        /// visible, X is pinned one unit inside the left margin; with a show-from-right button
        /// visible, X is 45 scaled units plus the right margin from the right edge. Otherwise X may
        /// range freely. Example with SWidth 1920, ratio 1 and zero margins: right margin 0 is not
        /// above 171, left 0 + (65 - 186) is not above 0, so X is kept within -65 to 1876. Y is
        /// always kept within -283 to SHeight - 20, scaled.
        /// </summary>
        public TranslateTransform ShowAutoRange()
        {
            if (RegHelperCom.CurrentScreen.Primary == true)
            {
                this.m_Margin = RegHelperCom.getMarginByWorkingLineRect;
            }
            else
            {
                this.m_Margin = RegHelperCom.Thickness0;
            }
            TransformGroup transformGroup = (TransformGroup)(this.RenderTransform);
            // The XAML's RenderTransform must be a TransformGroup whose fourth child is a
            // TranslateTransform; otherwise these casts throw.
            TranslateTransform ts = (TranslateTransform)transformGroup.Children[3];
            double scalar = RegHelperCom.Instance.MenuSizeRatio2016;
            if (this.btnShowThisFromLeft.IsVisible == true)
            {
                ts.X = this.m_Margin.Left - 1;
            }
            else
                if (this.btnShowThisFromRight.IsVisible == true)
                {
                    ts.X = RegHelperCom.Instance.SWidth - 45 * scalar - this.m_Margin.Right + 1;
                }
                else
                {
                    double m_right = this.m_Margin.Right;
                    // A right margin counts only when it exceeds 171 units, and then one unit
                    // less; smaller margins are ignored.
                    if (m_right > CENTER_BODY_WIDTH186 - 15)
                    { m_right = m_right - 1; }
                    else
                    { m_right = 0; }

                    double m_left = this.m_Margin.Left;
                    // The left margin counts only when it exceeds the scaled difference between
                    // body and wing width, 121 at ratio 1, and then by that much less.
                    if (m_left + (WING_WIDTH65 - CENTER_BODY_WIDTH186) * scalar > 0)
                    { m_left = m_left + (WING_WIDTH65 - CENTER_BODY_WIDTH186) * scalar; }
                    else
                    { m_left = 0; }

                    if (ts.X < scalar * -1 * WING_WIDTH65 + m_left)
                    {
                        ts.X = scalar * -1 * WING_WIDTH65 + m_left;
                    }
                    else if (ts.X > RegHelperCom.Instance.SWidth - 45 * scalar + 1 - m_right)
                    {
                        ts.X = RegHelperCom.Instance.SWidth - 45 * scalar + 1 - m_right;
                    }
                }
            if (ts.Y < -283 * scalar)
            {
                ts.Y = -283 * scalar;
            }
            else
                if (ts.Y > RegHelperCom.Instance.SHeight - 20 * scalar)
                {
                    ts.Y = RegHelperCom.Instance.SHeight - 20 * scalar;
                }
            if (SetMainMenuLocation != null)
            {
                SetMainMenuLocation(new Point(ts.X, ts.Y));
            }
            return ts;
        }

        #endregion


        #region DragthumbMouseInOut
        /// <summary>
        /// Pointer position in main-window coordinates and the translate offset, both taken when
        /// the drag begins; every later position is firstPos plus the pointer's total movement.
        /// </summary>
        Point startMousePoint;
        Point firstPos;

        /// <summary>
        /// Captures mouse and stylus so the drag keeps reporting when the pointer leaves the thumb;
        /// DragCompleted releases both.
        /// </summary>
        private void dragThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            System.Windows.UIElement uiEl = sender as System.Windows.UIElement;
            startMousePoint = Mouse.GetPosition(System.Windows.Application.Current.MainWindow);
            TransformGroup transformGroup = (TransformGroup)(this.RenderTransform);
            TranslateTransform ts = (TranslateTransform)transformGroup.Children[3];
            firstPos = new Point(ts.X, ts.Y);
            uiEl.CaptureMouse();
            uiEl.CaptureStylus();
        }

        /// <summary>
        /// Moves the menu to the start offset plus the total pointer movement, without clamping
        /// during the drag. The wing side is updated at once when the menu is more than SWidth/50
        /// from the centered X; near the center updates are throttled to once per second. Example
        /// with SWidth 1920: centered X is (1920 - 332)/2 = 794 and the limit is 38.4, so at ts.X
        /// 900 the distance 106 forces an update.
        /// </summary>
        private void dragThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            TransformGroup transformGroup = (TransformGroup)(this.RenderTransform);
            TranslateTransform ts = (TranslateTransform)transformGroup.Children[3];

            System.Windows.Point p1 = Mouse.GetPosition(System.Windows.Application.Current.MainWindow);
            System.Windows.Vector v = p1 - startMousePoint;
            ts.X = v.X + firstPos.X;
            ts.Y = v.Y + firstPos.Y;

            bool forceFlush = false;
            double margin_mid = Math.Abs((RegHelperCom.Instance.SWidth - this_ActualWidth()) / 2 - ts.X);
            if (margin_mid > RegHelperCom.Instance.SWidth / 50)
            {
                forceFlush = true;
            }

            WingShowOneProcess(ts.X, forceFlush);
        }

        /// <summary>
        /// Tick time in milliseconds before which a non-forced WingShowOneProcess call does
        /// nothing.
        /// </summary>
        long nWingLockTime = 0;
        /// <summary>
        /// Unfolds the wing toward the screen center: when the menu's scaled center lies right of
        /// the screen's middle, sbF6maxedL starts unless hide-right is visible; otherwise
        /// sbF6maxedR starts unless hide-left is visible. Each call that passes sets a one-second
        /// lock. Example with SWidth 1920, ratio 1 and scale 1: xpos 900 gives center 900 + 166 =
        /// 1066 &gt; 960, so sbF6maxedL starts.
        /// </summary>
        void WingShowOneProcess(double xpos, bool force = false)
        {
            long nMilliSecond = RegHelperCom.TickMillis();
            if (force == true || nWingLockTime < nMilliSecond)
            {
                nWingLockTime = nMilliSecond + 1000;
                if (RegHelperCom.Instance.SWidth / 2 < xpos + this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio2016 * this.scaleFactorH / 2)
                {
                    if (this.btnHideThisToRight.IsVisible != true)
                    {
                        myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedL"];
                        myStoryboardTmp.Begin(this);
                    }
                }
                else
                {
                    if (this.btnHideThisToLeft.IsVisible != true)
                    {
                        myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedR"];
                        myStoryboardTmp.Begin(this);
                    }
                }
            }
        }
        #endregion


        #region ShowHideF6

        /// <summary>
        /// f6논리모드 값에 따라 f6의 감추기/펼치기 상태 변경
        /// </summary>
        public void showHideF6()
        {
            // Uses imgLogo's visibility as the unfolded state: visible means hide, otherwise show.
            // Does nothing while the control itself is not visible.
            if (this.IsVisible == true)
            {
                if (imgLogo.IsVisible == true)
                {
                    hideF6();
                }
                else
                {
                    showF6();
                }
            }
        }

        /// <summary>
        /// Calls the click handlers directly with null arguments, which those handlers never read;
        /// if neither hide button is visible nothing happens.
        /// </summary>
        public void hideF6()
        {
            if (this.btnHideThisToLeft.IsVisible == true)
            {
                btnHideThisToLeft_Click(null, null);
            }
            else if (this.btnHideThisToRight.IsVisible == true)
            {
                btnHideThisToRight_Click(null, null);
            }
        }

        /// <summary>
        /// Same pattern as hideF6, choosing the show button that is currently visible.
        /// </summary>
        public void showF6()
        {
            if (this.btnShowThisFromRight.IsVisible == true)
            {
                btnShowThisFromRight_Click(null, null);
            }
            else
                if (this.btnShowThisFromLeft.IsVisible == true)
                {
                    btnShowThisFromLeft_Click(null, null);
                }
        }

        /// <summary>
        /// Folds to the left, snaps the menu to X 0 through setArray(1) and tells the host.
        /// </summary>
        private void btnHideThisToLeft_Click(object sender, RoutedEventArgs e)
        {
            Storyboard sb;
            sb = (Storyboard)this.Resources["sbF6minedL"];
            sb.Begin(this);
            setArray(1);                    //#5.2.1.
            if (ClickedF6 != null)
            {
                ClickedF6();
            }
        }

        private void btnHideThisToRight_Click(object sender, RoutedEventArgs e)
        {
            Storyboard sb;

            sb = (Storyboard)this.Resources["sbF6minedR"];
            sb.Begin(this);
            // Processes pending window messages between starting the fold and the relayout done by
            // setArray; the left-hand variant does not do this.
            System.Windows.Forms.Application.DoEvents(); //#5.2.2
            setArray(2);                    //#5.2.1
            if (ClickedF6 != null)
            {
                ClickedF6();
            }
        }

        /// <summary>
        /// Unfolds from the right edge and marks the arrangement as point-based. When the right
        /// fold flag is false the host places the menu; otherwise the menu snaps so its wing hangs
        /// past the right edge. Example with SWidth 1920, ratio 1 and scale 1: X = 1920 + (65 -
        /// 332) = 1653, so the 332-wide body ends at 1985, 65 beyond the screen.
        /// </summary>
        private void btnShowThisFromRight_Click(object sender, RoutedEventArgs e)
        {
            Storyboard sb;
            sb = (Storyboard)this.Resources["sbF6maxedL"];
            sb.Begin(this);
            nLatestSettingPos = 3;
            if (bFromRightFix == false)
            {
                setArrayPoint();
            }
            else
            {
                TransformGroup transformGroup = (TransformGroup)(this.RenderTransform);
                TranslateTransform ts = (TranslateTransform)transformGroup.Children[3];
                ts.X = RegHelperCom.Instance.SWidth + (this_WingWidth() - this_ActualWidth()) * RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH;
                if (SetMainMenuLocation != null)
                {
                    SetMainMenuLocation(new Point(ts.X, ts.Y));
                }
            }
            if (this.ClickedF6Max != null)
            {
                this.ClickedF6Max();
            }
        }

        /// <summary>
        /// Copies the current translate offset into the two references.
        /// </summary>
        private void getXY(ref double x, ref double y)
        {
            TransformGroup transformGroup = (TransformGroup)(this.RenderTransform);
            TranslateTransform ts = (TranslateTransform)transformGroup.Children[3];

            x = ts.X;
            y = ts.Y;
        }

        /// <summary>
        /// Mirror of the right-hand unfold: with the flag true, X = -65 scaled units, so the wing
        /// width sits past the left edge.
        /// </summary>
        private void btnShowThisFromLeft_Click(object sender, RoutedEventArgs e)
        {
            Storyboard sb;
            sb = (Storyboard)this.Resources["sbF6maxedR"];
            sb.Begin(this);
            nLatestSettingPos = 3;
            if (bFromLeftFix == false)
            {
                setArrayPoint();
            }
            else
            {
                TransformGroup transformGroup = (TransformGroup)(this.RenderTransform);
                TranslateTransform ts = (TranslateTransform)transformGroup.Children[3];
                ts.X = this_WingWidth() * -1 * RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH;
                if (SetMainMenuLocation != null)
                {
                    SetMainMenuLocation(new Point(ts.X, ts.Y));
                }
            }
            if (this.ClickedF6Max != null)
            {
                this.ClickedF6Max();
            }
        }
        #endregion

        /// <summary>
        /// Sets one button by its exact, case-sensitive name. All three pen markers are cleared
        /// first, so any call, even for a shape name, leaves no pen marked unless p names a pen.
        /// For pen names the marker takes v, and when that pen is the current brush in Ink mode the
        /// no-select storyboard runs. Shape names set IsChecked to v. Any other name throws
        /// NotSupportedException.
        /// </summary>
        public void rdoCheckProcess(string p, bool v)
        {
            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure.IsThreeState = false;
            rdoFuncPenHighlight.IsThreeState = false;
            if (p == "rdoFuncPenNormal")
            {
                rdoFuncPenNormal.IsThreeState = v;
                if (RegHelperCom.MainPaletteBrushType == MyBrushTypes.Basic)
                {
                    if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                    {
                        myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                        myStoryboardTmp.Begin(this);
                        rdoFuncBackgroundBoard.IsChecked = false;
                        rdoFunctionOpen.IsChecked = false;
                    }
                }
            }
            else
                if (p == "rdoFuncPenPressure")
                {
                    rdoFuncPenPressure.IsThreeState = v;
                    if (RegHelperCom.MainPaletteBrushType == MyBrushTypes.Pressure)
                    {
                        if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                        {
                            myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                            myStoryboardTmp.Begin(this);
                            rdoFuncBackgroundBoard.IsChecked = false;
                            rdoFunctionOpen.IsChecked = false;
                        }
                    }
                }
                else if (p == "rdoFuncPenHighlight")
                {
                    rdoFuncPenHighlight.IsThreeState = v;
                    if (RegHelperCom.MainPaletteBrushType == MyBrushTypes.Highlighter)
                    {
                        if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                        {
                            myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                            myStoryboardTmp.Begin(this);
                            rdoFuncBackgroundBoard.IsChecked = false;
                            rdoFunctionOpen.IsChecked = false;
                        }
                    }
                }
                else
                    if (p == "rdoFuncLineType")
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
                        throw new NotSupportedException();
        }
        /// <summary>
        /// Maps an eraser code string to the eraser buttons. Every code but "4" first clears the
        /// pen markers and free drawing; "4" keeps them and reopens the shape panel when a shape
        /// tool is active. "0.5", "1", "1.5", "2" and "4" check their eraser button and the main
        /// eraser button; "5" does nothing more. Any other string, null included, falls to the
        /// default case.
        /// </summary>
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
                if (this.rdoPenFree.IsChecked == false && this.rdoFuncLineType.IsChecked == true)
                {
                    myStoryboardTmp = (Storyboard)this.Resources["sbLeft5"];
                    myStoryboardTmp.Begin(this);
                }
            }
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
                case "4":
                    rdoEraserSelect.IsChecked = true;
                    rdoFuncEraser.IsChecked = true;
                    break;
                case "5":
                    break;
                default:
                    // For unrecognized codes in Ink mode, the pen marker is restored from the
                    // current brush type, undoing the clearing done above.
                    if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                    {
                        this.setBrushType(RegHelperCom.MainPaletteBrushType);
                    }
                    break;
            }
        }



        /// <summary>
        /// Switches the menu layout for a board mode. Window mode resets the margin, shows
        /// wrapPanel2, clears every pen, color, thickness and panel selection and disables the
        /// eraser. Paint mode keeps the margin, hides wrapPanel2, reopens the shape panel when a
        /// shape tool is the current brush and enables the eraser. Presentation mode zeroes the
        /// margin and enables the eraser. Other values are ignored, unlike the constructor, which
        /// throws.
        /// </summary>
        public void SetBoardMode(MYBOARD_MODE mYBOARD_MODE)
        {
            switch (mYBOARD_MODE)
            {
                case MYBOARD_MODE.WINDOW:
                    this.Margin = new System.Windows.Thickness(0);
                    myStoryboardTmp = (Storyboard)Resources["sbModeWindows"];
                    myStoryboardTmp.Begin(this);

                    // The thickness strip is sized to one thickness button and scrolled back to
                    // its start.
                    this.scrollViewer1.Height = rdoThickness4_2.Height;
                    scrollViewer1.setFastHorzontalOffset(0);
                    wrapPanel2.Visibility = Visibility.Visible;

                    myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    rdoFuncBackgroundBoard.IsChecked = false;
                    rdoFunctionOpen.IsChecked = false;
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure.IsThreeState = false;
                    rdoFuncPenHighlight.IsThreeState = false;
                    rdoFuncEraser.IsChecked = false;
                    rdoFuncBackgroundBoard.IsChecked = false;
                    rdoFunctionOpen.IsChecked = false;
                    rdoFuncLineType.IsChecked = false;
                    noSelectPenColorAndThickness();
                    rdoFuncEraser.IsEnabled = false;
                    break;

                case MYBOARD_MODE.PAINT:
                    myStoryboardTmp = (Storyboard)Resources["sbModeBoard"];
                    myStoryboardTmp.Begin(this);

                    wrapPanel2.Visibility = Visibility.Collapsed;
                    if (RegHelperCom.MainPaletteBrushType != MyBrushTypes.Basic &&
                        RegHelperCom.MainPaletteBrushType != MyBrushTypes.Pressure &&
                        RegHelperCom.MainPaletteBrushType != MyBrushTypes.Highlighter)
                    {
                        myStoryboardTmp = (Storyboard)Resources["sbLeft5"];
                        myStoryboardTmp.Begin(this);
                        rdoFuncLineType.IsChecked = true;
                    }

                    rdoFuncEraser.IsEnabled = true;



                    break;
                case MYBOARD_MODE.PRESENTATION:
                    this.Margin = new System.Windows.Thickness(0);
                    myStoryboardTmp = (Storyboard)Resources["sbModePresentation"];
                    rdoFuncEraser.IsEnabled = true;
                    myStoryboardTmp.Begin(this);
                    wrapPanel2.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }

        #region functions


        /// <summary>
        /// Writes the picked color into the shared DrawingAttributes, then runs PenColorCmd with
        /// this control as the command target.
        /// </summary>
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

        #endregion


        /// <summary>
        /// Moves the pen marker to the given pen; shape types leave all three markers as they were.
        /// </summary>
        public void setBrushType(MyBrushTypes MainPaletteBrushType)
        {
            switch (MainPaletteBrushType)
            {
                case MyBrushTypes.Basic:
                    rdoFuncPenNormal.IsThreeState = true;
                    rdoFuncPenPressure.IsThreeState = false;
                    rdoFuncPenHighlight.IsThreeState = false;
                    break;
                case MyBrushTypes.Pressure:
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure.IsThreeState = true;
                    rdoFuncPenHighlight.IsThreeState = false;
                    break;
                case MyBrushTypes.Highlighter:
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure.IsThreeState = false;
                    rdoFuncPenHighlight.IsThreeState = true;
                    break;
                default:
                    break;
            }
        }

        public System.Windows.Media.TransformGroup getLayoutRootRendertransform()
        {
            // Null when LayoutRoot's RenderTransform is not a TransformGroup.
            return this.LayoutRoot.RenderTransform as System.Windows.Media.TransformGroup;
        }

        /// <summary>
        /// Moves keyboard focus to a mode button picked by which mode buttons are visible, tested
        /// in a fixed order; nothing happens if none is visible.
        /// </summary>
        public void window8bugfixFocus()
        {
            if (this.rdoWindowMode1.IsVisible == true)
            {
                rdoWindowMode1.Focus();
            }
            else if (rdoBoardMode2.IsVisible == true)
            {
                rdoWindowMode2.Focus();
            }
            else if (rdoBoardMode3.IsVisible == true)
            {
                rdoWindowMode3.Focus();
            }
            else if (rdoBoardMode5.IsVisible == true)
            {
                rdoWindowMode5.Focus();
            }
        }

        /// <summary>
        /// 페이지 이동버튼 활성화 설정
        /// </summary>
        /// <param name="b_pre">이전 활성화 여부(null=활성화 변경 하고 싶지 않음, false or true= 활성화 여부 수동 설정)</param>
        /// <param name="b_next">이후 활성화 여부(null=활성화 변경 하고 싶지 않음, false or true= 활성화 여부 수동 설정)</param>
        public void SetPageEnabled(bool? b_pre, bool? b_next)
        {
            // A null argument leaves that button untouched; a value sets both IsEnabled and hit
            // testing, so a disabled button also ignores the pointer.
            if (b_pre.HasValue)
            {
                this.btnPagePre.IsEnabled = (bool)b_pre && b_pre.HasValue;
                this.btnPagePre.IsHitTestVisible = (bool)b_pre && b_pre.HasValue;
            }
            if (b_next.HasValue)
            {
                this.btnPageNext.IsEnabled = (bool)b_next && b_next.HasValue;
                this.btnPageNext.IsHitTestVisible = (bool)b_next && b_next.HasValue;
            }
        }


        /// <summary>
        /// Exact color comparison: Black, White, DodgerBlue, Red and Yellow check their own
        /// buttons, while Orange, Green, DarkBlue, Magenta and any other color check
        /// rdoColorSelect. A color one step off Red therefore selects rdoColorSelect.
        /// </summary>
        public void setColor(System.Windows.Media.Color c)
        {
            if (c == System.Windows.Media.Colors.Black)
            {
                this.rdoColorBlack.IsChecked = true;
            }
            else
                if (c == System.Windows.Media.Colors.White)
                {
                    this.rdoColorWhite.IsChecked = true;
                }
                else
                    if (c == System.Windows.Media.Colors.Orange)
                    {
                        this.rdoColorSelect.IsChecked = true;
                    }
                    else
                        if (c == System.Windows.Media.Colors.DodgerBlue)
                        {
                            this.rdoColorBlue.IsChecked = true;
                        }
                        else
                            if (c == System.Windows.Media.Colors.Red)
                            {
                                this.rdoColorRed.IsChecked = true;
                            }
                            else
                                if (c == System.Windows.Media.Colors.Yellow)
                                {
                                    this.rdoColorYellow.IsChecked = true;
                                }
                                else
                                    if (c == System.Windows.Media.Colors.Green)
                                    {
                                        this.rdoColorSelect.IsChecked = true;
                                    }
                                    else
                                        if (c == System.Windows.Media.Colors.DarkBlue)
                                        {
                                            this.rdoColorSelect.IsChecked = true;
                                        }
                                        else
                                            if (c == System.Windows.Media.Colors.Magenta)
                                            {
                                                this.rdoColorSelect.IsChecked = true;
                                            }
                                            else
                                                this.rdoColorSelect.IsChecked = true;
        }

        /// <summary>
        /// Accepts 1 to 6; any other value, 0 included, leaves the thickness buttons as they are,
        /// unlike doPenThickNess(0), which clears them.
        /// </summary>
        public void setPenTichkness(int idx)
        {
            switch (idx)
            {
                case 1:
                    this.rdoThickness1.IsChecked = true;
                    break;
                case 2:
                    this.rdoThickness2.IsChecked = true;
                    break;
                case 3:
                    this.rdoThickness3.IsChecked = true;
                    break;
                case 4:
                    this.rdoThickness4.IsChecked = true;
                    break;
                case 5:
                    this.rdoThickness5.IsChecked = true;
                    break;
                case 6:
                    this.rdoThickness6.IsChecked = true;
                    break;
                default:
                    break;
            }
        }


        public void setRdoEraseObjectChecked(bool p)
        {
            this.rdoEraserObject.IsChecked = p;
        }


        /// <summary>
        /// With bForce, clears the pen markers, thicknesses 2 to 4, the black, blue, red, select
        /// and white color buttons and every shape button, then returns. Otherwise each
        /// editing-mode condition adds its own clearing: any non-Ink mode drops the pen markers,
        /// Select mode also unchecks the pen and eraser buttons and closes the panels, and window
        /// mode clears the same thickness, color and shape buttons as the forced path.
        /// </summary>
        public void procSbPenNoSelect(bool bForce = false)
        {
            if (bForce == true)
            {
                rdoFuncPenNormal.IsThreeState = false;
                rdoFuncPenPressure.IsThreeState = false;
                rdoFuncPenHighlight.IsThreeState = false;
                rdoThickness2.IsChecked = false;
                rdoThickness3.IsChecked = false;
                rdoThickness4.IsChecked = false;
                rdoColorBlack.IsChecked = false;
                rdoColorBlue.IsChecked = false;
                rdoColorRed.IsChecked = false;
                rdoColorSelect.IsChecked = false;
                rdoColorWhite.IsChecked = false;
                rdoPenFree.IsChecked = false;
                rdoPenDiagramRevision.IsChecked = false;
                rdoPenEllipse.IsChecked = false;
                rdoPenHorizontal.IsChecked = false;
                rdoPenIndicate.IsChecked = false;
                rdoPenPolygon.IsChecked = false;
                rdoPenRectangle.IsChecked = false;
                rdoPenRightAngleTriangle.IsChecked = false;
                rdoPenStrait.IsChecked = false;
                rdoPenTriangle.IsChecked = false;
                rdoPenDottedLine.IsChecked = false;
                rdoPenWave.IsChecked = false;
                return;
            }

            if (RegHelperCom.Instance.EditingMode != InkCanvasEditingMode.Ink)
            {
                rdoFuncPenNormal.IsThreeState = false;
                rdoFuncPenPressure.IsThreeState = false;
                rdoFuncPenHighlight.IsThreeState = false;
            }

            if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Select)
            {
                myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                rdoFuncPenNormal.IsChecked = false;
                rdoFuncPenPressure.IsChecked = false;
                rdoFuncPenHighlight.IsChecked = false;
                myStoryboardTmp.Begin(this);
                rdoFuncEraser.IsChecked = false;
                rdoFuncBackgroundBoard.IsChecked = false;
                rdoFunctionOpen.IsChecked = false;
            }

            if (RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.WINDOW)
            {
                rdoThickness2.IsChecked = false;
                rdoThickness3.IsChecked = false;
                rdoThickness4.IsChecked = false;
                rdoColorBlack.IsChecked = false;
                rdoColorBlue.IsChecked = false;
                rdoColorRed.IsChecked = false;
                rdoColorSelect.IsChecked = false;
                rdoColorWhite.IsChecked = false;
                rdoPenFree.IsChecked = false;
                rdoPenDiagramRevision.IsChecked = false;
                rdoPenEllipse.IsChecked = false;
                rdoPenHorizontal.IsChecked = false;
                rdoPenIndicate.IsChecked = false;
                rdoPenPolygon.IsChecked = false;
                rdoPenRectangle.IsChecked = false;
                rdoPenRightAngleTriangle.IsChecked = false;
                rdoPenStrait.IsChecked = false;
                rdoPenTriangle.IsChecked = false;
                rdoPenDottedLine.IsChecked = false;
                rdoPenWave.IsChecked = false;
            }
        }

        #region setChkFuncMagnify
        public void setChkFuncMagnify(bool b)
        {
            // IsThreeState serves here as an on/off flag for the magnify button.
            this.chkFuncMagnify.IsThreeState = b;
        }

        /// <summary>
        /// Multiplies every scaled size and position; it stays 0 until setScaleFactorH runs, and
        /// then scaled widths vanish. For example, MoveTo(-1, -1) would then place X at SWidth *
        /// 3/4 + 1.
        /// </summary>
        double scaleFactorH;
        public void setScaleFactorH(double s)
        {
            this.scaleFactorH = s;
        }
        #endregion

        /// <summary>
        /// Last arrangement: 1 for left edge, 2 for right edge, 3 for host-chosen point. It starts
        /// at 0, and setArray(0) only refreshes layout.
        /// </summary>
        int nLatestSettingPos;          //해상도 변경 처리
        public void setArray()
        {
            this.setArray(this.nLatestSettingPos);
        }
        /// <summary>
        /// Becomes true on the first setArray(1) or setArray(2) and is never set back to false
        /// here.
        /// </summary>
        bool bSetedArray_1or2 = false;
        /// <summary>
        /// Refreshes layout first so ActualHeight is current, then snaps the translate offset. Case
        /// 1 sets X to 0, and case 2 sets X so only the scaled wing width stays on screen, SWidth -
        /// 65 * scale * ratio. On the very first move the menu is also centered vertically. Example
        /// with SHeight 1080, ActualHeight 832, scale 1 and ratio 1: Y = (1080 - 832) / 2 = 124.
        /// Case 3 defers to the host; other values only relayout.
        /// </summary>
        public void setArray(int p)
        {
            this.UpdateLayout();      //#6.3.3.el
            TransformGroup transformGroup = (TransformGroup)(this.RenderTransform);
            TranslateTransform ts = (TranslateTransform)transformGroup.Children[3];
            switch (p)
            {
                case 1:
                    ts.X = 0;
                    if (bFirstMoveTo == true)
                    {
                        bFirstMoveTo = false;
                        ts.Y = (RegHelperCom.Instance.SHeight - this.ActualHeight * this.scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016) / 2;

                    }
                    this.nLatestSettingPos = 1;
                    this.bSetedArray_1or2 = true;
                    break;
                case 2:
                    ts.X = RegHelperCom.Instance.SWidth - this_WingWidth() * this.scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016;
                    if (bFirstMoveTo == true)
                    {
                        bFirstMoveTo = false;
                        ts.Y = (RegHelperCom.Instance.SHeight - this.ActualHeight * this.scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016) / 2;
                    }
                    this.nLatestSettingPos = 2;
                    this.bSetedArray_1or2 = true;
                    break;
                case 3:
                    if (this.DoMainArrayByPoint != null)
                    {
                        this.DoMainArrayByPoint();
                    }
                    this.nLatestSettingPos = 3;
                    break;
            }
        }

        /// <summary>
        /// Lets the host place the menu by its own point without changing nLatestSettingPos.
        /// </summary>
        public void setArrayPoint()
        {
            if (this.DoMainArrayByPoint != null)
            {
                DoMainArrayByPoint();
            }
        }

        /// <summary>
        /// Moves the menu to (x, y) after clamping. The pair (-1, -1) requests a default spot
        /// centered on three quarters of the screen width, which is reported before clamping.
        /// Example with SWidth 1920, SHeight 1080, ratio 1 and scale 1: x = 1440 - 166 + 1 = 1275,
        /// y = 540 - 416 = 124. X is kept within -65 to SWidth + 65 - 332, 1653 here, and Y within
        /// 0 to SHeight minus the scaled ActualHeight. The clamped point is not reported.
        /// </summary>
        public void MoveTo(double x, double y)//#2018.7.6
        {
            if ((x == -1.0) && (y == -1.0))
            {
                x = RegHelperCom.Instance.SWidth * 3 / 4 - this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH / 2 + 1;
                y = RegHelperCom.Instance.SHeight / 2 - this_ActualHeight() * RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH / 2;
                if (SetMainMenuLocation != null)
                {
                    SetMainMenuLocation(new Point(x, y));
                }
            }

            // Only the first move in the process picks the wing side here; later moves rely on the
            // forced WingShowOneProcess below.
            if (bFirstMoveTo == true)
            {
                bFirstMoveTo = false;
                if (RegHelperCom.Instance.SWidth / 2 < x + this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH / 2)
                {
                    myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedL"];
                    myStoryboardTmp.Begin(this);
                }
                else
                {
                    myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedR"];
                    myStoryboardTmp.Begin(this);
                }
            }
            TransformGroup transformGroup = (TransformGroup)(this.RenderTransform);
            TranslateTransform ts = (TranslateTransform)transformGroup.Children[3];
            double leftMin = 0;
            leftMin = this_WingWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016 * -1;

            double rightMax = RegHelperCom.Instance.SWidth - leftMin - this_ActualWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016;
            double topMin = 0;
            double bottomMax = RegHelperCom.Instance.SHeight - this.ActualHeight * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016;

            if (x < leftMin)
            {
                x = leftMin;
            }
            else
                if (rightMax < x)
                {
                    x = rightMax;
                }

            if (y < topMin)
            {
                y = topMin;
            }
            else if (bottomMax < y)
            {
                y = bottomMax;
            }
            ts.X = x;
            ts.Y = y;
            WingShowOneProcess(ts.X, true);//윙 메뉴 상황 설정
        }

        /// <summary>
        /// A fixed 332 is used in every width calculation, whatever the control's real ActualWidth.
        /// </summary>
        private double this_ActualWidth()
        {
            return 332;
        }

        private double this_WingWidth()
        {
            return ElteRa2016MainMenu.WING_WIDTH65;
        }

        /// <summary>
        /// After the base render, the first render of any instance raises DoArrangeFirst once,
        /// because the guard is static.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (bFirst == true)
            {
                bFirst = false;
                if (this.DoArrangeFirst != null)
                {
                    this.DoArrangeFirst();
                }
            }
        }

        #region setStrobyBoard

        /// <summary>
        /// Starts any storyboard by resource key; the key must name a Storyboard, since a missing
        /// key gives null and Begin then throws. sbPenNoSelectEdit also closes the background and
        /// function panels.
        /// </summary>
        public void setStrobyBoard(string p)
        {
            myStoryboardTmp = (Storyboard)this.Resources[p];
            myStoryboardTmp.Begin(this);
            if (p == "sbPenNoSelectEdit")
            {
                this.rdoFuncBackgroundBoard.IsChecked = false;
                this.rdoFunctionOpen.IsChecked = false;
            }
        }
        #endregion

        /// <summary>
        /// Negative half of the scaled width, using MenuSizeRatio rather than MenuSizeRatio2016.
        /// For example, -332 * 1 * 1 / 2 = -166.
        /// </summary>
        public double deltaX()
        {
            return -1 * this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio * scaleFactorH / 2;
        }

        /// <summary>
        /// Negative half of the scaled 832 height, -416 at ratio 1 and scale 1.
        /// </summary>
        public double deltaY()
        {
            return -1 * 832 * RegHelperCom.Instance.MenuSizeRatio * scaleFactorH / 2;
        }

        private int this_ActualHeight()
        {
            return 832;
        }

        /// <summary>
        /// Gives the starting point for an edge arrangement, using the same X values as unfolding
        /// from each edge and a vertically centered Y. Example with SWidth 1920, SHeight 1080,
        /// scale 1 and ratio 1: array 1 gives (-65, 124) and array 2 gives (1653, 124). Any other
        /// value gives X 0.
        /// </summary>
        public Point getFirstArrangePoint(int array)
        {
            double x = 0, y = 0;
            y = (RegHelperCom.Instance.SHeight - this_ActualHeight() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016) / 2;
            switch (array)
            {
                case 1:
                    x = this_WingWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016 * -1;
                    break;
                case 2:
                    x = RegHelperCom.Instance.SWidth + (this_WingWidth() - this_ActualWidth()) * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016;
                    break;
            }

            return new Point(x, y);
        }

        /// <summary>
        /// 펜 색상 표시 원의 색 설정
        /// </summary>
        /// <param name="c"></param>
        public void setCircleColor(System.Windows.Media.Color c)
        {
            // One brush instance is shared by all five color indicators, so they always show the
            // same color.
            System.Windows.Media.SolidColorBrush sb = new System.Windows.Media.SolidColorBrush(c);
            oPenColor1.Fill = sb;
            oPenColor2.Fill = sb;
            oPenColor3.Fill = sb;
            oPenColor4.Fill = sb;
            oPenColor5.Fill = sb;
        }


        /// <summary>
        /// Positive counterpart of deltaX, again using MenuSizeRatio.
        /// </summary>
        public double getScaledHalfWidth()
        {
            return scaleFactorH * this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio / 2;
        }
        #region On_Loaded2017

        /// <summary>
        /// On systems whose OS major version is below 6, the diagram-revision button is hidden;
        /// Hidden keeps its layout space, so the other buttons do not move.
        /// </summary>
        public void On_Loaded(object sender, RoutedEventArgs e)
        {
            OperatingSystem osInfo = System.Environment.OSVersion;
            System.Version version = osInfo.Version;
            if (version.Major < 6)
            {
                rdoPenDiagramRevision.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        #endregion

        public Panel getLayoutRoot()
        {
            return this.LayoutRoot;
        }

        private void pop_menu1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ShowPopup != null)
            {
                ShowPopup();
            }
        }

        public void setPageList(bool p)
        {
            this.btnPageList.IsEnabled = p;
            this.btnPageList.IsHitTestVisible = p;
        }

        /// <summary>
        /// Window and presentation modes use the separate page-list button; paint mode uses the
        /// regular one.
        /// </summary>
        public void setMode(MYBOARD_MODE value)
        {
            if (value == MYBOARD_MODE.WINDOW || value == MYBOARD_MODE.PRESENTATION)
            {
                btnPageList.Visibility = Visibility.Collapsed;
                btnPageList4WinMode.Visibility = Visibility.Visible;
            }
            else
            {
                btnPageList.Visibility = Visibility.Visible;
                btnPageList4WinMode.Visibility = Visibility.Collapsed;
            }
        }


        /// <summary>
        /// Opens the function panel only when it is exactly unchecked; an indeterminate null state
        /// is left as it is.
        /// </summary>
        public void changeEtcState()
        {
            if (this.rdoFunctionOpen.IsChecked == false)
            {
                rdoFunctionOpen.IsChecked = true;
            }
        }


        private void rdoFuncTool_Checked(object sender, RoutedEventArgs e)
        {
            myStoryboardTmp = (Storyboard)Resources["sbLeft11"];
            myStoryboardTmp.Begin(this);
        }


        /// <summary>
        /// IsThreeState serves as the capture flag; turning capture off also unchecks all three pen
        /// buttons.
        /// </summary>
        public void doChkScreenCaptureProcess(bool bCapture)
        {
            this.chkScreenCapture.IsThreeState = bCapture;
            if (bCapture == false)
            {
                rdoFuncPenNormal.IsChecked = false;
                rdoFuncPenPressure.IsChecked = false;
                rdoFuncPenHighlight.IsChecked = false;
            }
        }

        /// <summary>
        /// True only while the size-change handler runs, so doPenThickNess then jumps straight to
        /// the offset instead of animating from a stale one.
        /// </summary>
        bool onScrollViewerSizeChanged = false;
        private void scrollViewer1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            onScrollViewerSizeChanged = true;
            if (this.IsLoaded == true)
            {
                pageCountInit();
            }
            onScrollViewerSizeChanged = false;

        }

        /// <summary>
        /// Only the default -1 does anything: it rescrolls the thickness strip to the index that
        /// PowerInkWindow reports.
        /// </summary>
        private void pageCountInit(int page_idx = -1)
        {
            if (page_idx == -1)
            {
                doPenThickNess(PowerInkWindow.Instance.getPenthicknessIndex());
            }
        }

        /// <summary>
        /// Scrolls the thickness strip to show thickness p. 0 clears all thickness buttons.
        /// Otherwise 1 and 2 map to page 0, 3 to 1, 4 to 2, 5 and 6 to 3, and other values to 0.
        /// The offset is page * viewport width / 3 + (p - 1). Example with ActualWidth 300 and p 4:
        /// 2 * 100 + 3 = 203.
        /// </summary>
        public void doPenThickNess(int p)
        {
            if (p == 0)
            {
                rdoThickness1.IsChecked = false;
                rdoThickness2.IsChecked = false;
                rdoThickness3.IsChecked = false;
                rdoThickness4.IsChecked = false;
                rdoThickness5.IsChecked = false;
                rdoThickness6.IsChecked = false;
                return;
            }
            int pgIdx = 0;
            double toOffsetMove = 0;
            double nowOffsetMove = scrollViewer1.HorizontalOffset;
            // A strip taller than 100 * ratioX is resized outside window mode: one child's height,
            // and the width of the child count plus one, both scaled by ratioX. This needs at
            // least one child. In window mode the offset stays 0, so the strip returns to its
            // start.
            if (100 * RegHelperCom.ratioX < this.wrapPanel.ActualHeight)
            {
                toOffsetMove = 0;
                if (RegHelperCom.Instance.CurrentWindowMode != MYBOARD_MODE.WINDOW)
                {
                    this.wrapPanel.Height = this.wrapPanel.Children[0].DesiredSize.Height * RegHelperCom.ratioX;
                    this.wrapPanel.Width = this.wrapPanel.Children[0].DesiredSize.Width * (this.wrapPanel.Children.Count + 1) * RegHelperCom.ratioX;
                    this.wrapPanel.UpdateLayout();
                    this.wrapPanel.InvalidateMeasure();    //펜굵기 표시 오류
                    this.wrapPanel.InvalidateArrange();    //펜굵기 표시 오류
                    this.wrapPanel.InvalidateVisual();    //펜굵기 표시 오류

                    switch (p)
                    {
                        case 1:
                        case 2:
                            pgIdx = 0;
                            break;
                        case 3:
                            pgIdx = 1;
                            break;
                        case 4:
                            pgIdx = 2;
                            break;
                        case 5:
                            pgIdx = 3;
                            break;
                        case 6:
                            pgIdx = 3;
                            break;
                        default:
                            break;
                    }
                    toOffsetMove = pgIdx * (this.scrollViewer1.ActualWidth / 3.0) + (p - 1);
                }

                if (this.onScrollViewerSizeChanged == false && this.IsVisible == true)
                {
                    // A 0.1 s animation composed onto any running one when visible and not
                    // resizing; otherwise the offset is set directly.
                    DoubleAnimation dac = new DoubleAnimation(nowOffsetMove, toOffsetMove, new Duration(TimeSpan.FromSeconds(0.1)),
                    FillBehavior.HoldEnd);
                    this.scrollViewer1.BeginAnimation(MyScrollViewer.MyHorizontalOffsetProperty, dac, HandoffBehavior.Compose);
                }
                else
                {
                    scrollViewer1.setFastHorzontalOffset(toOffsetMove);
                }
            }
            else
            {
                switch (p)
                {
                    case 1:
                    case 2:
                        pgIdx = 0;
                        break;
                    case 3:
                        pgIdx = 1;
                        break;
                    case 4:
                        pgIdx = 2;
                        break;
                    case 5:
                        pgIdx = 3;
                        break;
                    case 6:
                        pgIdx = 3;
                        break;
                    default:
                        break;
                }
                toOffsetMove = pgIdx * (this.scrollViewer1.ActualWidth / 3.0) + (p - 1);
                if (this.onScrollViewerSizeChanged == false && this.IsVisible == true)
                {
                    DoubleAnimation dac = new DoubleAnimation(nowOffsetMove, toOffsetMove, new Duration(TimeSpan.FromSeconds(0.1)),
                    FillBehavior.HoldEnd);
                    this.scrollViewer1.BeginAnimation(MyScrollViewer.MyHorizontalOffsetProperty, dac, HandoffBehavior.Compose);
                }
                else
                {
                    scrollViewer1.setFastHorzontalOffset(toOffsetMove);
                }
            }
        }

        private void radioButton2_DragEnter(object sender, DragEventArgs e)
        {

        }

        private void radioButton2_Drop(object sender, DragEventArgs e)
        {

        }

        public void setChkMultiTouchEnable(bool p)
        {
            // IsThreeState serves as the on/off flag for the multi-touch button.
            this.chkMultiTouch.IsThreeState = p;
        }




        /// <summary>
        /// 펜종류에 관한 UI변경(key and Magnetic device 사용시에 호출)
        /// </summary>
        /// <param name="MainPaletteBrushType"></param>
        public void setFirstPenBrush(MyBrushTypes MainPaletteBrushType)
        {
            // Setting IsChecked in code does not raise Click, so RegHelperCom's brush type and
            // editing mode are not written here; shape types change nothing.
            if (MainPaletteBrushType == MyBrushTypes.Basic)
            {
                rdoFuncPenNormal.IsChecked = true;
            }
            else
                if (MainPaletteBrushType == MyBrushTypes.Pressure)
                {
                    rdoFuncPenPressure.IsChecked = true;
                }
                else
                    if (MainPaletteBrushType == MyBrushTypes.Highlighter)
                    {
                        rdoFuncPenHighlight.IsChecked = true;
                    }
        }

        /// <summary>
        /// 좌측/우측 끝중 가까운 쪽으로 보내고 펼치기/감추기 상태 초기화
        /// </summary>
        public void slideSide()
        {
            // Sends the menu to the nearer side's limit through MoveTo, which clamps Y and forces
            // the wing update. Example with SWidth 1920, scale 1 and ratio 1: X 500 goes to -65,
            // and X 1000 goes to 1653.
            double x = 0, y = 0;
            getXY(ref x, ref y);
            double leftMin = this_WingWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016 * -1;
            double rightMax = RegHelperCom.Instance.SWidth - leftMin - this_ActualWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016;

            if (x < RegHelperCom.Instance.SWidth / 2)
            {
                MoveTo(leftMin, y);
            }
            else
            {
                MoveTo(rightMax, y);
            }
        }

        /// <summary>
        /// f6논리모드 값에 따라 f6의 감추기/펼치기 상태 반환
        /// </summary>
        /// <returns></returns>
        public bool CheckF6ShowMode()
        {
            // True only when both the control and imgLogo are visible, the same test showHideF6
            // uses to decide to hide.
            bool bReturn = false;
            if (this.IsVisible == true && imgLogo.IsVisible == true)
            {
                bReturn = true;
            }
            return bReturn;
        }

    }
}

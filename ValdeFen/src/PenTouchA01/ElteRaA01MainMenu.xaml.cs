/*
 * Drives a floating main-menu palette for pen and ink work. It mirrors the brush type and editing
 * mode held in RegHelperCom onto radio and check buttons, starts named storyboards from its
 * Resources to switch panels, and raises events so the host applies strokes, colors and positions.
 * The on-screen position lives in the fourth child of this control's RenderTransform group, and
 * the drag handlers, MoveTo, setArray, ShowAutoRange and the F6 show/hide handlers all read and
 * write that TranslateTransform, scaled by MenuSizeRatio2016 and scaleFactorH. A second path
 * exchanges integer codes with a helper process through EventCommon: incoming codes enable or
 * disable the UCM/UCC buttons, and click handlers send codes through setUClassMSG. Several flags
 * are static, so every instance shares them.
 */
using PenTouchCommon;
using ValdeFen;
using ValdeFen.Commands;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Shapes = System.Windows.Shapes;
using Controls = System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;

namespace PenTouchA01
{
    /// <summary>
    /// ElteRaA01MainMenu.xaml の相互作用ロジック
    /// </summary>
    public partial class ElteRaA01MainMenu : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Fixed unscaled menu height; this_ActualHeight returns it, so vertical centering in
        /// getFirstArrangePoint and MoveTo's default position does not depend on the measured
        /// layout.
        /// </summary>
        public const double HEIGHT1008 = 1008;//レイヤーの高さ
        public const int MAIN_BODY_WIDTH190 = 190;
        /// <summary>
        /// Width of the side wing. this_WingWidth returns it, and the edge-snap formulas use it so
        /// that only the wing part of the menu lies past the screen edge.
        /// </summary>
        public const int WING_WIDTH64 = 64;

        /// <summary>
        /// When true, showing the menu from that side snaps it to the screen edge instead of asking
        /// the host to place it through DoMainArrayByPoint. dragThumb_DragCompleted sets both
        /// flags. They are static, so all instances share them.
        /// </summary>
        static bool m_bFromLeftFix = true;
        static bool m_bFromRightFix = true;

        static bool bFromLeftFix
        {
            get { return m_bFromLeftFix; }
            set { m_bFromLeftFix = value; }
        }

        static bool bFromRightFix
        {
            get { return m_bFromRightFix; }
            set { m_bFromRightFix = value; }
        }

        /// <summary>
        /// Raised by btnSaveMode_Click with the clicked button's Tag, which may be null.
        /// </summary>
        public delegate void SaveDocumentHandler(object tag);
        public event SaveDocumentHandler SaveDocument;


        /// <summary>
        /// Raised after the menu collapses to either side. ClickedF6Max below is raised after it
        /// expands from either side.
        /// </summary>
        public delegate void ClickedF6Handler();
        public event ClickedF6Handler ClickedF6;

        public delegate void ClickedF6MaxHandler();
        public event ClickedF6MaxHandler ClickedF6Max;

        //指を重ねたときのツールチップ挙動変更用
        public event EventHandler TooltipStart;
        /// <summary>
        /// Both tooltip events are raised from handlers that UseTooltipEvent attaches to every
        /// FrameworkElement it reaches under LayoutRoot. The sender passed on is this control, not
        /// the element whose tooltip opened.
        /// </summary>
        public event EventHandler TooltipEnd;

        /// <summary>
        /// Carries 1, 2 or 3 from changeStateAndStroyboard1, 2 or 3, one number per pen kind.
        /// </summary>
        public delegate void IntEventHandler(int i);
        public event IntEventHandler LatestPenBrush;

        /// <summary>
        /// Receives the top-left translate after ShowAutoRange clamps it, after an edge snap in the
        /// show handlers, or the default position computed by MoveTo(-1, -1).
        /// </summary>
        public delegate void SetMainMenuLocationHandler(Point p);
        public event SetMainMenuLocationHandler SetMainMenuLocation;

        /// <summary>
        /// Asks the host to rearrange the menu. It is raised after a drag ends, by setArray(3), by
        /// setArrayPoint, and when a show handler finds its side is not fixed.
        /// </summary>
        public delegate void DoMainArrayByPointHandler();
        public event DoMainArrayByPointHandler DoMainArrayByPoint;

        /// <summary>
        /// Raised from OnRender only on the first render in the process, guarded by the static
        /// bFirst.
        /// </summary>
        public delegate void DoArrangeFirstHandler();
        public event DoArrangeFirstHandler DoArrangeFirst;

        /// <summary>
        /// True when the line-type, UC main or UC config panels open; false when the line-type
        /// radio is unchecked.
        /// </summary>
        public delegate void PenTypeBtnActivateHandler(bool b);
        public event PenTypeBtnActivateHandler PenTypeBtnActivate;

        public delegate void EvtPreSelectedStrokeAndObjectRemoveHandler();
        public event EvtPreSelectedStrokeAndObjectRemoveHandler EvtPreSelectedStrokeAndObjectRemove;

        public delegate void EvtFlushStrokesAllHandler();
        public event EvtFlushStrokesAllHandler EvtFlushStrokesAll;

        public delegate void EvtIsEraserProcessFalseHandler();
        public event EvtIsEraserProcessFalseHandler EvtIsEraserProcessFalse;

        /// <summary>
        /// One DrawingAttributes shared by all instances and exposed through the DrawingAttributes
        /// property. The color picker writes its Color.
        /// </summary>
        static DrawingAttributes m_drawingAttr = new DrawingAttributes();

        public delegate void EvtApplyCustomBgColorHandler(System.Windows.Media.Color c);
        public event EvtApplyCustomBgColorHandler EvtApplyCustomBgColor;

        public delegate void EvtShowPopupHandler();
        public event EvtShowPopupHandler ShowPopup;

        /// <summary>
        /// bFirst lets DoArrangeFirst fire once. bFirstMoveTo makes the first setArray(1 or 2) also
        /// center Y, or makes the first MoveTo choose the wing storyboard; whichever runs first
        /// clears it for the other.
        /// </summary>
        static bool bFirst = true;
        static bool bFirstMoveTo = true;

        /// <summary>
        /// Holds the storyboard most recently looked up and started by name. implementationRoot is
        /// set to the newest instance in the constructor. Both are static.
        /// </summary>
        static Storyboard myStoryboardTmp;
        static FrameworkElement implementationRoot;

        /// <summary>
        /// Milliseconds since system start, as a 64-bit value. TickMillis wraps it for the
        /// one-second wing lock and the two-second UC click lock.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetTickCount64")]
        private static extern long GetTickCount64();

        /// <summary>
        /// Any exception during setup is rethrown at run time. In the designer it is swallowed so
        /// the control can still be shown. An unexpected firstBoardMode throws
        /// NotImplementedException into that same path.
        /// </summary>
        public ElteRaA01MainMenu()
        {
            try
            {

                // Everything, including InitializeComponent, runs only in ElteRaA01 product
                // mode. In any other mode the named elements stay null.
                if (RegHelperCom.getProductMode() == RegHelperCom.enumProductMode.ElteRaA01)
                {
                    InitializeComponent();
                    implementationRoot = this;

                    Storyboard myStoryboard;
                    // Picks the starting panel layout from the board mode the program starts in;
                    // the same storyboard keys are used again by SetBoardMode.
                    switch (PenTouchCommon.Cmd.firstBoardMode)
                    {
                        case PenTouchCommon.MYBOARD_MODE.Window:
                            myStoryboard = (Storyboard)this.Resources["sbModeWindows"];
                            break;
                        case PenTouchCommon.MYBOARD_MODE.WhiteBoard:
                            myStoryboard = (Storyboard)this.Resources["sbModeBoard"];
                            break;
                        case PenTouchCommon.MYBOARD_MODE.Presentation:
                            myStoryboard = (Storyboard)this.Resources["sbModePresentation"];
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                    // Begin(this) resolves the storyboard's target names against this control, so
                    // the storyboard must target elements inside it.
                    if (myStoryboard != null)
                        myStoryboard.Begin(this);

                    // Attach the tooltip relays before any other wiring, walking the whole element
                    // tree from LayoutRoot once.
                    UseTooltipEvent(this.LayoutRoot);

                    this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(FloatingMainBottomMenu2013_IsVisibleChanged);


                    rdoFuncLineType.Unchecked += new RoutedEventHandler(rdoFuncLineType_Unchecked);

                    // Initial collapsed side: 1 starts the right-minimized storyboard, 2 leaves
                    // the layout as is, and any other value, 0 included, starts the left-minimized
                    // one.
                    int array = RegHelperCom.ProgramMainArray_Static_Lite;
                    switch (array)
                    {
                        case 1: myStoryboard = (Storyboard)this.Resources["sbF6minedR"]; myStoryboard.Begin(this); break;
                        case 2: break;
                        default: myStoryboard = (Storyboard)this.Resources["sbF6minedL"]; myStoryboard.Begin(this); break;
                    }

                    // Only a warning box is shown when the main window title contains "ElteRaA01"
                    // and the key string contains "PenLite"; construction then continues normally.
                    if ((System.Windows.Application.Current.MainWindow.Title.IndexOf("ElteRaA01") != -1) && RegHelperCom.getStrKey().IndexOf("PenLite") != -1)
                    {
                        String msg = "oemoem2016 error![source code search please 'oemoem2016']";
                        MessageBox.Show(msg, RegHelperCom.getStrKey(), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                    // Subscribes to the shared singleton event, so the subscription keeps this
                    // instance reachable for as long as EventCommon.Instance lives.
                    EventCommon.Instance.Main_to_A01 += new EventHandler<RoutedEventArgs>(Instance_Main_to_A01);//メインからA01にメッセージを投げるインスタンスイベントへのハンドラ

                }
            }
            catch (Exception e)
            {
                if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
                    throw e;
            }
        }

        /// <summary>
        /// Counts sends since the last incoming message. Instance_Main_to_A01 resets it to 0 and
        /// setUClassMSG increments it, so a second send with no reply in between triggers the
        /// helper-process check.
        /// </summary>
        int sendBufferCount = 0;

        /// <summary>
        /// A01にUclassの状態遷移を知らせる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void Instance_Main_to_A01(object sender, RoutedEventArgs e)
        {
            sendBufferCount = 0;
            int num = Convert.ToInt32(sender);
            if (100 < num && num < 200) num = 100;//通信モード
            else if (200 < num && num < 300) num = 200;//認証モード
            switch (num)
            {
                // The counter was just reset, so the send of 30 below moves it to 1 and skips the
                // process check.
                case 2://認証開始
                    setButtonStateAuthBeforeAfter(true);//ボタンを認証している期間は有効に
                    setUClassMSG(30);
                    break;
                case 9://loged out
                    uclass_end_proc();
                    break;
                case 12://認証OK 1:NO Auth
                    chkUCM02.IsThreeState = true;
                    break;
                case 13://認証NG img1
                    chkUCM02.IsThreeState = false;
                    break;

                // Main lock on: records the flag for the indicator images and blocks the buttons
                // that would conflict while locked. Code 15 reverses every step.
                case 14://MainLock img2
                    on14 = true;
                    chkUCM03.IsThreeState = true;
                    SetUCMainLayerdState();
                    btnUCM01.IsEnabled = false;
                    chkUCM02.IsEnabled = false;

                    btnUCM04.IsEnabled = false;
                    break;
                case 15://MainLock解除 img2
                    on14 = false;
                    chkUCM03.IsThreeState = false;
                    SetUCMainLayerdState();
                    btnUCM01.IsEnabled = true;
                    chkUCM02.IsEnabled = true;
                    btnUCM04.IsEnabled = true;
                    break;
                case 17://ビデオ開始 img4
                    on17 = true;
                    chkUCM05.IsThreeState = true;
                    SetUCMainLayerdState();
                    break;
                case 18://ビデオ停止 img4
                    on17 = false;
                    SetUCMainLayerdState();
                    chkUCM05.IsThreeState = false;
                    break;
                // Voting and reaction are exclusive: starting one disables the other's check, and
                // ending it re-enables the other.
                case 80://投票開始 img8
                    on80 = true;
                    SetUCMainLayerdState();
                    chkUCM08.IsThreeState = true;
                    chkUCM09.IsEnabled = false;
                    break;
                case 81://投票終了 img8
                    on80 = false;
                    SetUCMainLayerdState();
                    chkUCM08.IsThreeState = false;
                    chkUCM09.IsEnabled = true;
                    break;
                case 82://リアクション img16
                    on82 = true;
                    SetUCMainLayerdState();
                    chkUCM09.IsThreeState = true;
                    chkUCM08.IsEnabled = false;
                    break;
                case 83://リアクション終了 img16
                    on82 = false;
                    SetUCMainLayerdState();
                    chkUCM09.IsThreeState = false;
                    chkUCM08.IsEnabled = true;
                    break;
                // While communication runs, chkUCM03 is disabled only if it is not in its locked
                // marker state, so an active lock can still be released.
                case 100://通信開始
                    btnUCM04.IsEnabled = false;
                    btnUCM07.IsEnabled = false;
                    btnUCC01.IsEnabled = false;
                    btnUCC02.IsEnabled = false;
                    btnUCC03.IsEnabled = false;
                    btnUCC04.IsEnabled = false;
                    if (!chkUCM03.IsThreeState)
                        chkUCM03.IsEnabled = false;
                    break;

                // btnUCM04 comes back only when no lock is active, matching the lock branch that
                // disabled it.
                case 200://認証開始
                    btnUCC01.IsEnabled = true;
                    btnUCC02.IsEnabled = true;
                    btnUCC03.IsEnabled = true;
                    btnUCC04.IsEnabled = true;

                    if (!chkUCM03.IsThreeState)
                        btnUCM04.IsEnabled = true;

                    chkUCM03.IsEnabled = true;
                    btnUCM07.IsEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Enables or disables the whole UC button set, both main and config panels plus the voting
        /// and reaction checks, in one step.
        /// </summary>
        private void setButtonStateAuthBeforeAfter(bool v)
        {
            btnUCM01.IsEnabled = v;//フモリくん認証
            chkUCM02.IsEnabled = v;//クイズ有無
            chkUCM03.IsEnabled = v;//素材ロック
            btnUCM04.IsEnabled = v;//素材起動
            chkUCM05.IsEnabled = v;//ビデオ視聴
            btnUCM07.IsEnabled = v;//フモリくん再読込

            //同期 btnUCC01
            //認証 btnUCC02
            //学習 btnUCC03
            //終了 btnUCC04 
            rdoUCConfig.IsEnabled = v;
            btnUCC01.IsEnabled = v;
            btnUCC02.IsEnabled = v;
            btnUCC03.IsEnabled = v;
            btnUCC04.IsEnabled = v;

            chkUCM08.IsEnabled = v;
            chkUCM09.IsEnabled = v;
        }

        /// <summary>
        /// Disables every main and config UC button and unchecks the UC main radio. setStrobyBoard
        /// then also unchecks the other panel radios, but only if rdoUCConfig is unchecked too.
        /// </summary>
        private void uclass_end_proc()
        {
            btnUCM01.IsEnabled = false;
            chkUCM02.IsEnabled = false;
            chkUCM03.IsEnabled = false;
            btnUCM04.IsEnabled = false;
            chkUCM05.IsEnabled = false;
            btnUCM07.IsEnabled = false;
            rdoUCConfig.IsEnabled = false;
            btnUCC01.IsEnabled = false;
            btnUCC02.IsEnabled = false;
            btnUCC03.IsEnabled = false;
            btnUCC04.IsEnabled = false;
            rdoUCMainMenu.IsChecked = false;

            setStrobyBoard("sbPenNoSelectEdit");
        }
        /// <summary>
        /// 通信ボタン押下
        /// </summary>
        /// <param name="p"></param>
        private void setUClassMSG(int p)
        {
            sendBufferCount++;
            if (1 < sendBufferCount) {
                sendBufferCount = 0;

                string strUCname = RegHelperCom.Instance.getUClassAgentName(false);

                //代理アプリが消されている
                Process[] ps = Process.GetProcessesByName(strUCname);
                // GetProcessesByName returns an empty array when nothing matches; the null test
                // adds a second guard.
                if (ps == null || ps.Count() == 0)
                {
                    if(RegHelperCom.IsUClassUsed)
                    EventCommon.Instance.toMain(9);

                    this.uclass_end_proc();
                    if (rdoUCMainMenu.IsChecked == true)
                    {
                        rdoUCMainMenu.IsChecked = false;
                    }
                    return;
                }
            }
            EventCommon.Instance.toMain(p);
        }


        /// <summary>
        /// When the menu becomes visible outside window mode and not during capture, the pen state
        /// is refreshed without force, so nothing happens before loading completes. The line-type
        /// panel is reopened at once if it is checked; otherwise the check is repeated once after
        /// 100 ms, because the radio can become checked in the meantime.
        /// </summary>
        void FloatingMainBottomMenu2013_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

            if ((bool)e.NewValue && RegHelperCom.Instance != null)
            {
                if (RegHelperCom.Instance.CurrentWindowMode != PenTouchCommon.MYBOARD_MODE.Window && !RegHelperCom.bCapture)
                    changePenState(false);

                if (rdoFuncLineType.IsChecked == true)
                {
                    myStoryboardTmp = (Storyboard)this.Resources["sbLeft5"];
                    myStoryboardTmp.Begin(this);
                }
                else
                {
                    DispatcherTimer tmpTimer = new DispatcherTimer();
                    tmpTimer.Tick += new EventHandler(tmpTimer_Tick);
                    tmpTimer.Interval = TimeSpan.FromMilliseconds(100.0);
                    tmpTimer.Start();
                }
            }
        }
        /// <summary>
        /// One-shot: the timer is stopped on its first tick. A new timer is created for every
        /// visibility change.
        /// </summary>
        void tmpTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            timer.Stop();
            timer = null;

            if (rdoFuncLineType.IsChecked == true)
            {
                myStoryboardTmp = (Storyboard)this.Resources["sbLeft5"];
                myStoryboardTmp.Begin(this);
            }
        }

        /// <summary>
        /// Returns early until RegHelperCom reports loading complete, unless bForce is set. Each
        /// call registers onChangePenState_F with CallBackCom again. The three pen kinds go to
        /// their state methods, shape types only check their radio, and any other brush type throws
        /// NotImplementedException.
        /// </summary>
        public void changePenState(bool bForce = false)
        {
            if (RegHelperCom.Instance != null)
            {
                if (!bForce && !RegHelperCom.Instance.isLoadCompleted)
                    return;

                CallBackCom.OnChangePenState(onChangePenState_F);
                switch (RegHelperCom.MainPaletteBrushType) {
                    case MyBrushTypes.ElteRa: changeStateAndStroyboard1();break;
                    case MyBrushTypes.ElteRa2: changeStateAndStroyboard2();break;
                    case MyBrushTypes.DigitalPen: changeStateAndStroyboard3();break;
                    default:
                        switch (RegHelperCom.MainPaletteBrushType)
                        {
                            //線描画時はボタンを赤くする。
                            case ValdeFen.MyBrushTypes.Rectangle: rdoPenRectangle.IsChecked = true; break;
                            case ValdeFen.MyBrushTypes.Ellipse: rdoPenEllipse.IsChecked = true; break;
                            case ValdeFen.MyBrushTypes.FreeHandIndicate: rdoPenIndicate.IsChecked = true; break;
                            case ValdeFen.MyBrushTypes.HorizontalLine: rdoPenHorizontal.IsChecked = true; break;
                            case ValdeFen.MyBrushTypes.VerticalLine: rdoPenHorizontal.IsChecked = true; break;
                            case ValdeFen.MyBrushTypes.Line: rdoPenStrait.IsChecked = true; break;
                            case ValdeFen.MyBrushTypes.Wave: rdoPenWave.IsChecked = true; break;
                            case ValdeFen.MyBrushTypes.Triangle: rdoPenTriangle.IsChecked = true; break;
                            case ValdeFen.MyBrushTypes.RightAngleTriangle: rdoPenRightAngleTriangle.IsChecked = true; break;
                            case ValdeFen.MyBrushTypes.Star: rdoPenPolygon.IsChecked = true; break;
                            case ValdeFen.MyBrushTypes.DiagramRevision: rdoPenDiagramRevision.IsChecked = true; break;
                            case ValdeFen.MyBrushTypes.DottedLine: rdoPenDottedLine.IsChecked = true; break;
                            default: throw new NotImplementedException();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Callback codes from CallBackCom. For 1–3 it applies the pen state and then always
        /// collapses the option panels and unchecks the panel radios, even when a UC panel is open.
        /// 4 checks the line-type radio, which raises PenTypeBtnActivate(true) and opens its panel
        /// through rdoFuncLineType_Checked. Other codes do nothing.
        /// </summary>
        private void onChangePenState_F(int i)
        {
            switch (i) {
                case 1:
                    changeStateAndStroyboard1();
                    myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    rdoFuncBackgroundBoard.IsChecked = false;
                    rdoFuncDocument.IsChecked = false;
                    rdoFunctionOpen.IsChecked = false;
                    rdoUCMainMenu.IsChecked = false;
                    rdoUCConfig.IsChecked = false;

                    break;
                case 2:
                    changeStateAndStroyboard2();
                    myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    rdoFuncBackgroundBoard.IsChecked = false;
                    rdoFuncDocument.IsChecked = false;
                    rdoFunctionOpen.IsChecked = false;
                    rdoUCMainMenu.IsChecked = false;
                    rdoUCConfig.IsChecked = false;
                    break;
                case 3:
                    changeStateAndStroyboard3();
                    myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    rdoFuncBackgroundBoard.IsChecked = false;
                    rdoFuncDocument.IsChecked = false;
                    rdoFunctionOpen.IsChecked = false;
                    rdoUCMainMenu.IsChecked = false;
                    rdoUCConfig.IsChecked = false;
                    break;
                case 4:
                    //線の種類ボタンをアクティベートする
                    rdoFuncLineType.IsChecked = true; 
                    break;
            }
        }

        /// <summary>
        /// Clears every color and thickness radio so that none shows as selected; SetBoardMode
        /// calls it when switching to window mode.
        /// </summary>
        private void noSelectPenColorAndThickness()
        {
            //線の太さ・色の指定をやめる。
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
        /// IsThreeState serves as the active-pen highlight, and by the end exactly one of the three
        /// pen buttons carries it. Unchecking the line-type radio fires rdoFuncLineType_Unchecked,
        /// which raises PenTypeBtnActivate(false). The panels collapse only in Ink mode and only
        /// when neither UC radio is checked, so an open UC panel stays open.
        /// </summary>
        public void changeStateAndStroyboard1()
        {
            rdoPenFree.IsChecked = true;
            rdoFuncPenNormal.IsThreeState = true;

            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;

            if (LatestPenBrush != null) LatestPenBrush(1);

            if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
            {
                if (rdoUCMainMenu.IsChecked == false)
                    if (rdoUCConfig.IsChecked == false)
                    {
                        myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                        myStoryboardTmp.Begin(this);
                        rdoFuncBackgroundBoard.IsChecked = false;
                        rdoFuncDocument.IsChecked = false;
                        rdoFunctionOpen.IsChecked = false;
                        rdoUCMainMenu.IsChecked = false;
                        rdoUCConfig.IsChecked = false;


                    }
            }

            rdoFuncPenNormal.IsThreeState = true;
            rdoFuncPenPressure.IsThreeState = false;
            rdoFuncPenHighlight.IsThreeState = false;
        }

        /// <summary>
        /// Same sequence as changeStateAndStroyboard1 for the pressure pen: it also checks
        /// rdoFuncPenPressure, reports 2 to LatestPenBrush and moves the highlight marker to the
        /// pressure button.
        /// </summary>
        public void changeStateAndStroyboard2()
        {
            rdoPenFree.IsChecked = true;
            rdoFuncPenPressure.IsChecked = true;

            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;

            if (LatestPenBrush != null) LatestPenBrush(2);
            if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
            {
                if (rdoUCMainMenu.IsChecked == false)
                    if (rdoUCConfig.IsChecked == false)
                    {
                        myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                        myStoryboardTmp.Begin(this);
                        rdoFuncBackgroundBoard.IsChecked = false;
                        rdoFuncDocument.IsChecked = false;
                        rdoFunctionOpen.IsChecked = false;
                        rdoUCMainMenu.IsChecked = false;
                        rdoUCConfig.IsChecked = false;

                    }
            }

            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure.IsThreeState = true;
            rdoFuncPenHighlight.IsThreeState = false;

        }

        /// <summary>
        /// Same sequence for the highlight pen: it checks rdoFuncPenHighlight, reports 3 and moves
        /// the marker to the highlight button.
        /// </summary>
        public void changeStateAndStroyboard3()
        {
            rdoPenFree.IsChecked = true;
            rdoFuncPenHighlight.IsChecked = true;

            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;

            if (LatestPenBrush != null) LatestPenBrush(3);
            if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
            {
                if (rdoUCMainMenu.IsChecked == false)
                    if (rdoUCConfig.IsChecked == false)
                    {
                        myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                        myStoryboardTmp.Begin(this);
                        rdoFuncBackgroundBoard.IsChecked = false;
                        rdoFuncDocument.IsChecked = false;
                        rdoFunctionOpen.IsChecked = false;
                        rdoUCMainMenu.IsChecked = false;
                        rdoUCConfig.IsChecked = false;

                    }
            }

            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure.IsThreeState = false;
            rdoFuncPenHighlight.IsThreeState = true;
        }

        /// <summary>
        /// Closing the line-type tool deactivates the host's pen-type buttons; opening it in
        /// rdoFuncLineType_Checked activates them.
        /// </summary>
        void rdoFuncLineType_Unchecked(object sender, RoutedEventArgs e)
        {
            if (PenTypeBtnActivate != null) PenTypeBtnActivate(false);
        }

        void radioButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (TooltipStart != null) TooltipStart(this, e);
        }

        void radioButton_ToolTipClosing(object sender, ToolTipEventArgs e)
        {
            if (TooltipEnd != null) TooltipEnd(this, e);
        }

        /// <summary>
        /// Walks the tree depth-first and attaches both tooltip handlers to every FrameworkElement.
        /// It descends into Panel children, and into a UserControl's or Expander's Content only
        /// when that content is a Grid; other content hosts are not entered. Running it twice on
        /// the same tree attaches the handlers twice.
        /// </summary>
        void UseTooltipEvent(Panel pnl)
        {
            foreach (UIElement ui in pnl.Children)
            {
                if (ui is FrameworkElement)
                {
                    (ui as FrameworkElement).ToolTipClosing += new System.Windows.Controls.ToolTipEventHandler(radioButton_ToolTipClosing);
                    (ui as FrameworkElement).ToolTipOpening += new System.Windows.Controls.ToolTipEventHandler(radioButton_ToolTipOpening);
                }

                if (ui is Panel)
                {
                    UseTooltipEvent(ui as Panel);
                }
                else if (ui is UserControl)
                {
                    if ((ui as UserControl).Content is System.Windows.Controls.Grid)
                        UseTooltipEvent((System.Windows.Controls.Grid)(ui as UserControl).Content);
                }
                else if (ui is Expander)
                {
                    if ((ui as Expander).Content is System.Windows.Controls.Grid)
                        UseTooltipEvent((System.Windows.Controls.Grid)(ui as Expander).Content);
                }
            }
        }

        public event Action RemoveHookProcedureInvoke;

        /// <summary>
        /// Unhooks first so the host can remove its hook before the window goes away. Unless
        /// shutdown has already begun, closing the main window is made to end the application. An
        /// InvalidOperationException or NullReferenceException from Close, such as when there is no
        /// main window, is swallowed.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (RemoveHookProcedureInvoke != null)
                RemoveHookProcedureInvoke();

            if (!System.Environment.HasShutdownStarted)
            {
                Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
            }
            try
            {
                Application.Current.MainWindow.Close();
            }
            catch (System.InvalidOperationException)
            {
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Writes Ink mode and the DigitalPen brush into the shared state first, so that
        /// changePenState reads the new values and mirrors them onto the buttons.
        /// </summary>
        private void rdoFuncPenHighlight_Click(object sender, RoutedEventArgs e)
        {
            RegHelperCom.Instance.EditingMode = System.Windows.Controls.InkCanvasEditingMode.Ink;
            RegHelperCom.MainPaletteBrushType = ValdeFen.MyBrushTypes.DigitalPen;
            this.changePenState();
        }

        /// <summary>
        /// Opens the line-type option panel (sbLeft5) after telling the host to activate its
        /// pen-type buttons.
        /// </summary>
        private void rdoFuncLineType_Checked(object sender, RoutedEventArgs e)
        {
            if (PenTypeBtnActivate != null) PenTypeBtnActivate(true);

            myStoryboardTmp = (Storyboard)this.Resources["sbLeft5"];
            myStoryboardTmp.Begin(this);
        }

        /// <summary>
        /// Same pattern as the highlight handler, selecting the ElteRa brush.
        /// </summary>
        private void rdoFuncPenNormal_Click(object sender, RoutedEventArgs e)
        {
            RegHelperCom.Instance.EditingMode = System.Windows.Controls.InkCanvasEditingMode.Ink;
            RegHelperCom.MainPaletteBrushType = ValdeFen.MyBrushTypes.ElteRa;
            changePenState();
        }

        /// <summary>
        /// The InkAndGesture test is taken before the events run, since the handlers may change the
        /// editing mode. The delayed re-check runs only for that starting mode. The final line
        /// checks the radio again right away.
        /// </summary>
        private void rdoFuncEraser_Checked(object sender, RoutedEventArgs e)
        {
            if (EvtPreSelectedStrokeAndObjectRemove != null) EvtPreSelectedStrokeAndObjectRemove();
            bool b = RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.InkAndGesture;

            myStoryboardTmp = (Storyboard)this.Resources["sbLeft6"];
            myStoryboardTmp.Begin(this);

            if (EvtIsEraserProcessFalse != null) EvtIsEraserProcessFalse();
            if (b)
            {
                //なぜかチェックボタンが外れるので
                DispatcherTimer tmpEraserCheckTimer = new DispatcherTimer();
                tmpEraserCheckTimer.Tick += new EventHandler(tmpEraserCheckTimer_Tick);
                tmpEraserCheckTimer.Interval = TimeSpan.FromMilliseconds(100.0);
                tmpEraserCheckTimer.Start();
            }
            rdoFuncEraser.IsChecked = true;
        }
        /// <summary>
        /// Removes its handler and stops, so it fires once. The tick already runs on this control's
        /// dispatcher, so Invoke runs the lambda synchronously.
        /// </summary>
        void tmpEraserCheckTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            timer.Tick -= new EventHandler(tmpEraserCheckTimer_Tick);
            timer.Stop();
            timer = null;

            Action a = () => { rdoFuncEraser.IsChecked = true; };
            base.Dispatcher.Invoke(a);
        }

        private void rdoColorSelect_Click(object sender, RoutedEventArgs e)
        {
            if (EvtFlushStrokesAll != null) EvtFlushStrokesAll();
        }

        private void btnBGBoardRainbow_Click(object sender, RoutedEventArgs e)
        {
            if (EvtFlushStrokesAll != null) EvtFlushStrokesAll();
        }

        private void chkHidePanel_Click(object sender, RoutedEventArgs e)
        {
            checkHidePanel();
        }

        /// <summary>
        /// Acts only when auto-hide is on. Unchecking rdoFunctionOpen and then UpdateLayout forces
        /// a layout pass before the caller continues.
        /// </summary>
        internal void checkHidePanel()
        {
            if (RegHelperCom.Instance.IsMainMenuAutoHide)
            {
                rdoFunctionOpen.IsChecked = false;

                this.UpdateLayout();
            }
        }

        private void rdoFuncBackgroundBoard_Checked(object sender, RoutedEventArgs e)
        {
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft9"];
            myStoryboardTmp.Begin(this);
        }

        private void rdoFuncEraser_Click(object sender, RoutedEventArgs e)
        {
            if (EvtPreSelectedStrokeAndObjectRemove != null) EvtPreSelectedStrokeAndObjectRemove();
        }

        /// <summary>
        /// Same pattern as the other pen handlers, selecting the ElteRa2 pressure brush.
        /// </summary>
        private void rdoFuncPenPressure_Click(object sender, RoutedEventArgs e)
        {
            RegHelperCom.Instance.EditingMode = System.Windows.Controls.InkCanvasEditingMode.Ink;
            RegHelperCom.MainPaletteBrushType = ValdeFen.MyBrushTypes.ElteRa2;
            changePenState();
        }

        /// <summary>
        /// Recomputes the final offset from the mouse exactly as DragDelta does, then clamps it and
        /// reports it through ShowAutoRange. It forces a wing update and lets the host rearrange.
        /// The fix flags compare the drag's starting X, not the end X, with half the screen width.
        /// For example, with SWidth 1920 and firstPos.X 1200, the result is 1200 &gt; 960, so
        /// bFromLeftFix becomes true while the left-hide button is visible. If no left or right
        /// arrangement was ever set, both flags return to true.
        /// </summary>
        private void dragThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            TranslateTransform dragPosition = ShowAutoRange();

            Thumb thumb = sender as Thumb;
            thumb.ReleaseMouseCapture();
            thumb.ReleaseStylusCapture();

              Point lastPosition = Mouse.GetPosition(System.Windows.Application.Current.MainWindow);

            Vector v = lastPosition - startMousePoint;
            dragPosition.X = v.X + firstPos.X;
            dragPosition.Y = v.Y + firstPos.Y;
            ShowAutoRange();

            WingShowOneProcess(dragPosition.X, true);

            if (DoMainArrayByPoint != null) DoMainArrayByPoint();

            if (bSetedArray_1or2)
            {
                if (this.btnHideThisToLeft.IsVisible)
                {
                    if ((RegHelperCom.Instance.SWidth / 2) < firstPos.X) bFromLeftFix = true;
                    else bFromLeftFix = false;
                }
                else
                {
                    if (firstPos.X < RegHelperCom.Instance.SWidth / 2) bFromRightFix = true;
                    else bFromRightFix = false;
                }
            }
            else
            {
                bFromRightFix = true;
                bFromLeftFix = true;
            }
        }



        /// <summary>
        /// Clamps the translate to X in [-214r, SWidth - 34r] and Y in [-283r, SHeight - 20r],
        /// where r is MenuSizeRatio2016. For example, with r = 1 and SWidth 1920, an X of 2000
        /// becomes 1886. It requires RenderTransform to be a TransformGroup whose fourth child is a
        /// TranslateTransform. SetMainMenuLocation is raised on every call, even when nothing
        /// moved.
        /// </summary>
        public TranslateTransform ShowAutoRange()
        {
            TransformGroup tg = (TransformGroup)this.RenderTransform;
            TranslateTransform dragPosition = (TranslateTransform)tg.Children[3];

            double tmpScaleRatio = RegHelperCom.Instance.MenuSizeRatio2016;
            if (dragPosition.X < -214 * tmpScaleRatio) dragPosition.X = -214 * tmpScaleRatio;
            else if (RegHelperCom.Instance.SWidth - 34 * tmpScaleRatio < dragPosition.X) dragPosition.X = RegHelperCom.Instance.SWidth - 34 * tmpScaleRatio;

            if (dragPosition.Y < -283 * tmpScaleRatio) dragPosition.Y = -283 * tmpScaleRatio;
            else
            {
                if (RegHelperCom.Instance.SHeight - 20 * tmpScaleRatio < dragPosition.Y)
                    dragPosition.Y = RegHelperCom.Instance.SHeight - 20 * tmpScaleRatio;
            }
            if (SetMainMenuLocation != null) SetMainMenuLocation(new Point(dragPosition.X, dragPosition.Y));

            return dragPosition;
        }

        /// <summary>
        /// Drag origin captured in DragStarted: the translate at that moment and the mouse position
        /// relative to the main window. Delta and Completed add the mouse offset to firstPos
        /// instead of using the thumb's own change values.
        /// </summary>
        Point firstPos;
        Point startMousePoint;
        /// <summary>
        /// Capturing both mouse and stylus keeps move and complete events coming when the pointer
        /// leaves the thumb.
        /// </summary>
        private void dragThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            Thumb thumb = sender as Thumb;
            startMousePoint = System.Windows.Input.Mouse.GetPosition(System.Windows.Application.Current.MainWindow);
            TransformGroup myLayoutRootRenderTransform = (TransformGroup)this.RenderTransform;
            TranslateTransform firstTranslateTransform = (TranslateTransform)myLayoutRootRenderTransform.Children[3];
            firstPos = new Point(firstTranslateTransform.X, firstTranslateTransform.Y);
            thumb.CaptureMouse();
            thumb.CaptureStylus();
        }

        /// <summary>
        /// Tick time before which WingShowOneProcess ignores calls that are not forced.
        /// </summary>
        long nWingLockTime = 0;

        /// <summary>
        /// There is no clamping during the drag; clamping happens on completion. The wing update is
        /// forced once the menu is more than SWidth/50 from its centered X. For example, with
        /// SWidth 1920 the centered X is (1920 - 318)/2 = 801 and the threshold is 38.4, so X = 900
        /// gives a difference of 99 and forces an update. Near the center, updates are limited to
        /// one per second.
        /// </summary>
        private void dragThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            TransformGroup myLayoutRootRenderTransform = (TransformGroup)this.RenderTransform;
            TranslateTransform dragPosition = (TranslateTransform)myLayoutRootRenderTransform.Children[3];
            Point lastPosition = System.Windows.Input.Mouse.GetPosition(System.Windows.Application.Current.MainWindow);

            Vector v = lastPosition - startMousePoint;

            dragPosition.X = v.X + firstPos.X;
            dragPosition.Y = v.Y + firstPos.Y;

            bool ff = false;
            double diff = Math.Abs( (RegHelperCom.Instance.SWidth - (this.this_ActualWidth())) / 2 - dragPosition.X);
            if (RegHelperCom.Instance.SWidth / 50 < diff) ff = true;

            WingShowOneProcess(dragPosition.X, ff);
        }

        public static long TickMillis()
        {
            return GetTickCount64();
        }

        /// <summary>
        /// Each accepted call, forced or not, pushes the lock one second ahead. The menu center,
        /// xpos plus the scaled half width, is compared with the screen center. For example, with
        /// both ratios at 1 and SWidth 1920, the half width is 159, so xpos 850 gives 1009 &gt; 960
        /// and starts sbF6maxedL, unless the right-hide button is already visible.
        /// </summary>
        private void WingShowOneProcess(double xpos,bool force = false)
        {
            long l = TickMillis();
            if (force || nWingLockTime < l)
            {
                nWingLockTime = l + 1000;
                double cetx = RegHelperCom.Instance.SWidth / 2;

                double MeanuHalfWidth = this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH / 2;
                if (cetx < xpos + MeanuHalfWidth)
                {
                    //左翼を表示   右翼を表示
                    if (!this.btnHideThisToRight.IsVisible)
                    {
                        myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedL"]; myStoryboardTmp.Begin(this);
                    }
                }
                else
                {
                    //右翼を表示  左翼を表示
                    if (!this.btnHideThisToLeft.IsVisible)
                    {
                        myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedR"]; myStoryboardTmp.Begin(this);
                    }
                }
            }
        }

        /// <summary>
        /// imgLogo being visible marks the expanded state, so the call toggles between the two. It
        /// does nothing while the control itself is hidden.
        /// </summary>
        public void showHideF6()
        {
            if (this.IsVisible)
            {
                if (this.imgLogo.IsVisible)
                    hideF6();
                else
                    showF6();
            }
        }

        /// <summary>
        /// Calls the click handler for whichever hide button is visible, left first, passing null
        /// arguments; neither handler reads them.
        /// </summary>
        public void hideF6()
        {
            if (this.btnHideThisToLeft.IsVisible)
                btnHideThisToLeft_Click(null, null);
            else if (this.btnHideThisToRight.IsVisible)
                btnHideThisToRight_Click(null, null);
        }
        /// <summary>
        /// Mirror of hideF6: tries the show-from-right button first, then the left one.
        /// </summary>
        public void showF6()
        {
            if (this.btnShowThisFromRight.IsVisible)
                btnShowThisFromRight_Click(null, null);
            else if (this.btnShowThisFromLeft.IsVisible)
                btnShowThisFromLeft_Click(null, null);
        
        }




        /// <summary>
        /// Collapses to the left and snaps X to 0 through setArray(1), which also makes later
        /// setArray() calls reuse the left position.
        /// </summary>
        private void btnHideThisToLeft_Click(object sender, RoutedEventArgs e)
        {
            Storyboard myStoryboard;
            myStoryboard = (Storyboard)this.Resources["sbF6minedL"];
            myStoryboard.Begin(this);

            setArray(1);

            //レジストリへの保存はmw_Closingに任せる

            if (ClickedF6 != null)
                ClickedF6();
        }

        /// <summary>
        /// Same as the left version but snaps to the right edge. Application.DoEvents from WinForms
        /// first processes pending window messages.
        /// </summary>
        private void btnHideThisToRight_Click(object sender, RoutedEventArgs e)
        {
            Storyboard myStoryboard;
            myStoryboard = (Storyboard)this.Resources["sbF6minedR"];
            myStoryboard.Begin(this);
            System.Windows.Forms.Application.DoEvents();

            setArray(2);

            if (ClickedF6 != null)
                ClickedF6();
        }

        /// <summary>
        /// Sets the remembered position to 3, so later setArray() calls hand placement to the host.
        /// With the right side fixed, X = SWidth + (64 - 318)·r·s. With SWidth 1920 and both ratios
        /// at 1, X = 1666, so the 318-wide menu ends at 1984 and its 64-pixel wing lies past the
        /// right edge.
        /// </summary>
        private void btnShowThisFromRight_Click(object sender, RoutedEventArgs e)
        {
            Storyboard myStoryboard;
            myStoryboard = (Storyboard)this.Resources["sbF6maxedL"];
            myStoryboard.Begin(this);
            nLatestSettingPos = 3;
            if (!bFromRightFix)
            {
                setArrayPoint();
            }
            else
            {
                TransformGroup tg = (TransformGroup)this.RenderTransform;
                TranslateTransform dragTrans = (TranslateTransform)tg.Children[3];

                dragTrans.X = RegHelperCom.Instance.SWidth +
                    (this_WingWidth() - this_ActualWidth()) * RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH;

                if (SetMainMenuLocation != null) SetMainMenuLocation(new Point(dragTrans.X, dragTrans.Y));

            }

            if (ClickedF6Max != null)
                ClickedF6Max();
        }

        /// <summary>
        /// Reads the current translate, the same fourth child of the TransformGroup that the other
        /// placement methods use.
        /// </summary>
        private void getXY(ref double x,ref double y)
        {
            TransformGroup tg = (TransformGroup)this.RenderTransform;
            TranslateTransform dragTrans = (TranslateTransform)tg.Children[3];
            x = dragTrans.X;
            y = dragTrans.Y;
        }

        /// <summary>
        /// Mirror of the right-side handler. A fixed left placement puts X at -64·r·s, so the wing
        /// lies past the left edge.
        /// </summary>
        private void btnShowThisFromLeft_Click(object sender, RoutedEventArgs e)
        {
            Storyboard myStoryboard;
            myStoryboard = (Storyboard)this.Resources["sbF6maxedR"];
            myStoryboard.Begin(this);
            nLatestSettingPos = 3;
            if (!bFromLeftFix)
            {
                setArrayPoint();
            }
            else
            {
                TransformGroup tg = (TransformGroup)this.RenderTransform;
                TranslateTransform dragTrans = (TranslateTransform)tg.Children[3];

                dragTrans.X = -1 * this_WingWidth() * RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH;

                if (SetMainMenuLocation != null) SetMainMenuLocation(new Point(dragTrans.X, dragTrans.Y));

            }

            if (ClickedF6Max != null)
                ClickedF6Max();
        }

        /// <summary>
        /// p names a button. All three pen highlight markers are cleared first; for a pen name,
        /// only that marker is then set to v. The panels collapse only when the brush type matches
        /// that pen, the mode is Ink, v is true and both UC radios are unchecked. The name
        /// "rdoPenVertical" sets rdoPenHorizontal. An unknown name throws NotImplementedException
        /// after the markers are already cleared.
        /// </summary>
        public void rdoCheckProcess(string p,bool v)      //最大化時の入力デバイスOSDから主画面への反映
        {
            #region from MainWindow.xaml.cs
            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure.IsThreeState = false;
            rdoFuncPenHighlight.IsThreeState = false;

            if (p == "rdoFuncPenNormal")
            {
                this.rdoFuncPenNormal.IsThreeState = v;
                if (RegHelperCom.MainPaletteBrushType == MyBrushTypes.ElteRa &&
                    RegHelperCom.Instance.EditingMode == System.Windows.Controls.InkCanvasEditingMode.Ink)

                    if (v)
                        if (rdoUCMainMenu.IsChecked == false)
                            if (rdoUCConfig.IsChecked == false)
                            {
                                myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                                myStoryboardTmp.Begin(this);
                                rdoFuncBackgroundBoard.IsChecked = false;
                                rdoFuncDocument.IsChecked = false;
                                rdoFunctionOpen.IsChecked = false;
                                rdoUCMainMenu.IsChecked = false;
                                rdoUCConfig.IsChecked = false;
                            }
            }
            else if (p == "rdoFuncPenPressure")
            {
                this.rdoFuncPenPressure.IsThreeState = v;
                if (RegHelperCom.MainPaletteBrushType == MyBrushTypes.ElteRa2 &&
                    RegHelperCom.Instance.EditingMode == System.Windows.Controls.InkCanvasEditingMode.Ink)

                    if (v)
                        if (rdoUCMainMenu.IsChecked == false)
                            if (rdoUCConfig.IsChecked == false)
                            {
                                myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                                myStoryboardTmp.Begin(this);
                                rdoFuncBackgroundBoard.IsChecked = false;
                                rdoFuncDocument.IsChecked = false;
                                rdoFunctionOpen.IsChecked = false;
                                rdoUCMainMenu.IsChecked = false;
                                rdoUCConfig.IsChecked = false;
                            }
            }
            else if (p == "rdoFuncPenHighlight")
            {
                this.rdoFuncPenHighlight.IsThreeState = v;
                if (RegHelperCom.MainPaletteBrushType == MyBrushTypes.DigitalPen &&
                    RegHelperCom.Instance.EditingMode == System.Windows.Controls.InkCanvasEditingMode.Ink)

                    if (v)
                        if (rdoUCMainMenu.IsChecked == false)
                            if (rdoUCConfig.IsChecked == false)
                            {
                                myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                                myStoryboardTmp.Begin(this);
                                rdoFuncBackgroundBoard.IsChecked = false;
                                rdoFuncDocument.IsChecked = false;
                                rdoFunctionOpen.IsChecked = false;
                                rdoUCMainMenu.IsChecked = false;
                                rdoUCConfig.IsChecked = false;
                            }
            }
            else if (p == "rdoFuncLineType")
                this.rdoFuncLineType.IsChecked = v;
            else if (p == "rdoPenDiagramRevision")
                this.rdoPenDiagramRevision.IsChecked = v;
            else if (p == "rdoPenEllipse")
                this.rdoPenEllipse.IsChecked = v;
            else if (p == "rdoPenHorizontal")
                this.rdoPenHorizontal.IsChecked = v;
            else if (p == "rdoPenIndicate")
                this.rdoPenIndicate.IsChecked = v;
            else if (p == "rdoPenPolygon")
                this.rdoPenPolygon.IsChecked = v;
            else if (p == "rdoPenRectangle")
                this.rdoPenRectangle.IsChecked = v;
            else if (p == "rdoPenRightAngleTriangle")
                this.rdoPenRightAngleTriangle.IsChecked = v;
            else if (p == "rdoPenStrait")
                this.rdoPenStrait.IsChecked = v;
            else if (p == "rdoPenTriangle")
                this.rdoPenTriangle.IsChecked = v;
            else if (p == "rdoPenVertical")
                this.rdoPenHorizontal.IsChecked = v;
            else if (p == "rdoPenWave")
                this.rdoPenWave.IsChecked = v;
            else if (p == "rdoPenDottedLine")
                this.rdoPenDottedLine.IsChecked = v;
            #endregion
            else throw new NotImplementedException();
        }

        /// <summary>
        /// Any erase type other than None clears the pen markers and the free-pen radio. With None,
        /// the line-type panel opens unless line type is already checked while free pen is off. The
        /// switch below then runs on the string by itself: "0.5", "1", "1.5", "2" and "3" each
        /// select an eraser radio plus the eraser function, "4" restores the pen marker from the
        /// current brush type, and any other string changes nothing further.
        /// </summary>
        public void rtbPenCheckedFalse(string erase_type)
        {
            if (erase_type != RegHelperCom.ObjecteraserType.None.Value)
            {
                rdoFuncPenNormal.IsThreeState = false;
                rdoFuncPenPressure.IsThreeState = false;
                rdoFuncPenHighlight.IsThreeState = false;
                rdoPenFree.IsChecked = false;
            }
            else
                if (!(rdoPenFree.IsChecked == false && rdoFuncLineType.IsChecked == true))
                {
                    myStoryboardTmp = (Storyboard)this.Resources["sbLeft5"];
                    myStoryboardTmp.Begin(this);
                }

            switch (erase_type)
            {
                case "0.5": rdoEraserNormalHalf.IsChecked = true; rdoFuncEraser.IsChecked = true; break;
                case "1": rdoEraserNormal.IsChecked = true; rdoFuncEraser.IsChecked = true; break;
                case "1.5": rdoEraserNormalDouble.IsChecked = true; rdoFuncEraser.IsChecked = true; break;
                case "2": rdoEraserObject.IsChecked = true; rdoFuncEraser.IsChecked = true; break;
                case "3": rdoEraserSelect.IsChecked = true; rdoFuncEraser.IsChecked = true; break;
                case "4":
                    setBrushType(RegHelperCom.MainPaletteBrushType);
                    break;
            }
        }

        /// <summary>
        /// Window mode disables selection, shows the maximize buttons, scrolls the thickness strip
        /// back to 0, collapses the panels when no UC panel is open, and clears every pen,
        /// function, color and thickness selection. WhiteBoard opens the line-type panel only when
        /// the current brush is a shape rather than one of the three pens. Presentation only
        /// changes the storyboard and visibility. Any other value does nothing.
        /// </summary>
        public void SetBoardMode(MYBOARD_MODE mYBOARD_MODE)
        {
            switch (mYBOARD_MODE)
            {
                case MYBOARD_MODE.Window:
                    rdoFuncSelect.IsEnabled = false;
                    myStoryboardTmp = (Storyboard)this.Resources["sbModeWindows"];
                    myStoryboardTmp.Begin(this);
                    wrapPanel2.Visibility = System.Windows.Visibility.Visible;     //最大化ボタン表示

                    //とりあえず幅4の所を0にスクロールさせる。ここに対応するボタンは幅4と手書き色指定を廃止する
                    scrollViewer1.Height = rdoThickness4_2.Height;
                    scrollViewer1.setFastHorzontalOffset(0);
                    rdoThickness4_2.IsChecked = false;
                    rdoThickness5_2.IsChecked = false;
                    rdoThickness6_2.IsChecked = false;

                    if (rdoUCMainMenu.IsChecked == false)
                        if (rdoUCConfig.IsChecked == false)
                        {
                            myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                            myStoryboardTmp.Begin(this);
                            rdoFuncBackgroundBoard.IsChecked = false;
                            rdoFuncDocument.IsChecked = false;
                            rdoFunctionOpen.IsChecked = false;
                            rdoUCMainMenu.IsChecked = false;
                            rdoUCConfig.IsChecked = false;
                        }

                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure.IsThreeState = false;
                    rdoFuncPenHighlight.IsThreeState = false;

                    rdoFuncEraser.IsChecked = false;
                    rdoFuncBackgroundBoard.IsChecked = false;
                    rdoFuncDocument.IsChecked = false;
                    rdoFunctionOpen.IsChecked = false;
                    rdoFuncLineType.IsChecked = false;

                    noSelectPenColorAndThickness();
                    break;
                case MYBOARD_MODE.WhiteBoard:
                    rdoFuncSelect.IsEnabled = true;
                    myStoryboardTmp = (Storyboard)this.Resources["sbModeBoard"];
                    myStoryboardTmp.Begin(this);
                    wrapPanel2.Visibility = System.Windows.Visibility.Collapsed;   //最大化ボタン非表示
                    if (RegHelperCom.MainPaletteBrushType != MyBrushTypes.ElteRa && RegHelperCom.MainPaletteBrushType != MyBrushTypes.ElteRa2 && RegHelperCom.MainPaletteBrushType != MyBrushTypes.DigitalPen)
                    {
                        myStoryboardTmp = (Storyboard)this.Resources["sbLeft5"];
                        myStoryboardTmp.Begin(this);
                        rdoFuncLineType.IsChecked = true;
                    }
                    break;
                case MYBOARD_MODE.Presentation:
                    rdoFuncSelect.IsEnabled = true;
                    myStoryboardTmp = (Storyboard)this.Resources["sbModePresentation"];
                    myStoryboardTmp.Begin(this);
                    wrapPanel2.Visibility = System.Windows.Visibility.Collapsed;   //最大化ボタン非表示
                    break;

            }


        }

        /// <summary>
        /// Returns the static instance, so a change made through one menu shows in every instance.
        /// </summary>
        public DrawingAttributes DrawingAttributes { get { return m_drawingAttr; } }

        /// <summary>
        /// Updates the shared DrawingAttributes before running PenColorCmd, so command handlers
        /// that read it already see the new color.
        /// </summary>
        void customColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            DrawingAttributes.Color = e.NewValue;
            PenColorCmd.Execute(e.NewValue, this);
        }

        void BgBoardCmd_Parameter6(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            if (EvtApplyCustomBgColor != null) EvtApplyCustomBgColor(e.NewValue);
        }

        /// <summary>
        /// Moves the highlight marker to the matching pen button. Shape brush types leave all three
        /// markers as they were.
        /// </summary>
        public void setBrushType(MyBrushTypes MainPaletteBrushType)
        {
            switch (MainPaletteBrushType)
            {
                case MyBrushTypes.ElteRa:
                    rdoFuncPenNormal.IsThreeState = true;
                    rdoFuncPenPressure.IsThreeState = false;
                    rdoFuncPenHighlight.IsThreeState = false;
                    break;
                case MyBrushTypes.ElteRa2:
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure.IsThreeState = true;
                    rdoFuncPenHighlight.IsThreeState = false;
                    break;
                case MyBrushTypes.DigitalPen:
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure.IsThreeState = false;
                    rdoFuncPenHighlight.IsThreeState = true;
                    break;
            }
        }

        /// <summary>
        /// This is LayoutRoot's transform, not the control's own RenderTransform that holds the
        /// drag position. It is null if LayoutRoot's transform is not a TransformGroup.
        /// </summary>
        public TransformGroup getLayoutRootRendertransform()
        {
            return this.LayoutRoot.RenderTransform as TransformGroup;
        }

        public void window8bugfixFocus()
        {
            //タブレットでの画面外へのドラッグ→たどり着けないバグ回避用
            //他の所に触れた瞬間にスナップしてくれる
            if (rdoWindowMode1.IsVisible) rdoWindowMode1.Focus();
            else if (rdoBoardMode2.IsVisible) rdoWindowMode2.Focus();
            else if (rdoBoardMode3.IsVisible) rdoWindowMode3.Focus();
            else if (rdoBoardMode5.IsVisible) rdoWindowMode5.Focus();
        }


        /// <summary>
        /// A null argument leaves that button unchanged. Otherwise IsEnabled and IsHitTestVisible
        /// are set together to the given value.
        /// </summary>
        public void SetPageEnabled(bool? b_pre, bool? b_next)
        {
            if (b_pre != null)
            {
                this.btnPagePre.IsEnabled = this.btnPagePre.IsHitTestVisible = b_pre == true;
            }
            if (b_next != null)
            {
                this.btnPageNext.IsEnabled = this.btnPageNext.IsHitTestVisible = b_next == true;
            }
        }

        /// <summary>
        /// Uses exact Color equality, alpha included. Only black, white, DodgerBlue, red and yellow
        /// have their own radio; orange, green, DarkBlue, magenta and every other color check
        /// rdoColorSelect.
        /// </summary>
        public void setColor(System.Windows.Media.Color c)
        {
            if (c == Colors.Black)
                rdoColorBlack.IsChecked = true;
            else if (c == Colors.White)
                rdoColorWhite.IsChecked = true;
            else if (c == Colors.Orange)
                rdoColorSelect.IsChecked = true;
            else if (c == Colors.DodgerBlue)
                rdoColorBlue.IsChecked = true;
            else if (c == Colors.Red)
                rdoColorRed.IsChecked = true;
            else if (c == Colors.Yellow)
                rdoColorYellow.IsChecked = true;
            else if (c == Colors.Green)
                rdoColorSelect.IsChecked = true;
            else if (c == Colors.DarkBlue)
                rdoColorSelect.IsChecked = true;
            else if (c == Colors.Magenta)
                rdoColorSelect.IsChecked = true;
            else
                rdoColorSelect.IsChecked = true;
        }

        /// <summary>
        /// Indices 1–6 check the matching radio. Any other value is ignored and the previous
        /// selection stays.
        /// </summary>
        public void setPenTichkness(int idx)
        {
            switch (idx)
            {
                case 1: rdoThickness1.IsChecked = true; break;
                case 2: rdoThickness2.IsChecked = true; break;
                case 3: rdoThickness3.IsChecked = true; break;
                case 4: rdoThickness4.IsChecked = true; break;
                case 5: rdoThickness5.IsChecked = true; break;
                case 6: rdoThickness6.IsChecked = true; break;
            }
        }

        public void setRdoEraseObjectChecked(bool p)
        {
            rdoEraserObject.IsChecked = p;
        }

        /// <summary>
        /// With bForce it clears the pen markers, thickness 2–4, the five color radios and every
        /// shape radio, then returns. Otherwise, outside Ink mode, it clears the markers; in Select
        /// mode with no UC panel open it collapses the pen options and unchecks the pen and
        /// function radios; in window mode it also clears thickness 2–4, colors and shapes.
        /// Thickness radios 1, 5 and 6 are never touched here.
        /// </summary>
        public void procSbPenNoSelect(bool bForce = false)//ツールを選択していない時の挙動
        {
            if (bForce)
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
            if (RegHelperCom.Instance.EditingMode != System.Windows.Controls.InkCanvasEditingMode.Ink)
            {
                rdoFuncPenNormal.IsThreeState = false;
                rdoFuncPenPressure.IsThreeState = false;
                rdoFuncPenHighlight.IsThreeState = false;
            }

            switch (RegHelperCom.Instance.EditingMode)
            {
                case InkCanvasEditingMode.Select:
                    if (rdoUCMainMenu.IsChecked == false)
                        if (rdoUCConfig.IsChecked == false)
                        {
                            myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                            rdoFuncPenNormal.IsChecked = false;
                            rdoFuncPenPressure.IsChecked = false;
                            rdoFuncPenHighlight.IsChecked = false;
                            myStoryboardTmp.Begin(this); //ペンオプションを非表示にする
                            rdoFuncEraser.IsChecked = false;
                            rdoFuncBackgroundBoard.IsChecked = false;
                            rdoFuncDocument.IsChecked = false;
                            rdoFunctionOpen.IsChecked = false;
                            rdoUCMainMenu.IsChecked = false;
                            rdoUCConfig.IsChecked = false;
                        }


                    break;
            }


            if (RegHelperCom.Instance.CurrentWindowMode == PenTouchCommon.MYBOARD_MODE.Window)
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
                rdoPenWave.IsChecked = false;
                rdoPenDottedLine.IsChecked = false;

            }
        }

        /// <summary>
        /// Uses IsThreeState as an on/off marker, as with the pen buttons.
        /// </summary>
        public void setChkFuncMagnify(bool b)
        {
            chkFuncMagnify.IsThreeState = b;
        }

        /// <summary>
        /// Extra scale applied with MenuSizeRatio2016 in every size and position formula; the host
        /// sets it through setScaleFactorH.
        /// </summary>
        double scaleFactorH = 1;
        public void setScaleFactorH(double s)
        {
            scaleFactorH = s;
        }

        /// <summary>
        /// Remembered placement: 1 is the left edge, 2 is the right edge, 3 is placed by the host.
        /// setArray() replays it, and the default is the right edge.
        /// </summary>
        int nLatestSettingPos = 2;

        /// <summary>
        /// Becomes true the first time setArray(1) or setArray(2) runs and stays true. Until then,
        /// a finished drag resets both fix flags to true.
        /// </summary>
        bool bSetedArray_1or2 = false;
        public void setArray()
        {
            setArray(nLatestSettingPos);
        }

        /// <summary>
        /// UpdateLayout runs first so that ActualHeight is current. For 1, X = 0; for 2, X = SWidth
        /// - 64·s·r, so with SWidth 1920 and both ratios at 1, X = 1856. Y is centered only if no
        /// earlier MoveTo or setArray call consumed bFirstMoveTo: SHeight 1080, ActualHeight 1008
        /// and r = 0.5 give (1080 - 504)/2 = 288. No SetMainMenuLocation is raised here, and any
        /// other p is ignored.
        /// </summary>
        public void setArray(int p)
        {
            this.UpdateLayout();
            
            TransformGroup tg = (TransformGroup)this.RenderTransform;
            TranslateTransform dragTrans = (TranslateTransform)tg.Children[3];
            switch (p)
            {
                case 1:
                    //左配置
                    dragTrans.X = 0;
                    if (bFirstMoveTo)
                    {
                        bFirstMoveTo = false;
                        dragTrans.Y = (RegHelperCom.Instance.SHeight - this.ActualHeight * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016) / 2;
                    }
                    nLatestSettingPos = 1;
                    bSetedArray_1or2 = true;

                    break;
                case 2:
                    //右配置
                    dragTrans.X = RegHelperCom.Instance.SWidth - this_WingWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016;
                    if (bFirstMoveTo)
                    {
                        bFirstMoveTo = false;
                        dragTrans.Y = (RegHelperCom.Instance.SHeight - this.ActualHeight * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016) / 2;
                    }

                    nLatestSettingPos = 2;
                    bSetedArray_1or2 = true;
                    break;
                case 3:
                    if (DoMainArrayByPoint != null) DoMainArrayByPoint();
                    nLatestSettingPos = 3;
                    break;
            }
        }

        /// <summary>
        /// Only forwards to the host; it does not update nLatestSettingPos.
        /// </summary>
        public void setArrayPoint()
        {
            if (DoMainArrayByPoint != null) DoMainArrayByPoint();
        }

        /// <summary>
        /// (-1, -1) asks for the default place: the menu center at three quarters of the width and
        /// vertically centered. With SWidth 1920, SHeight 1080 and both ratios at 1, x = 1440 - 159
        /// + 1 = 1282 and y = 540 - 504 = 36, reported before clamping. The first call of the
        /// process picks the wing storyboard. X is then clamped to [-64rs, SWidth + 64rs - 318rs],
        /// which is [-64, 1666] in that example. Y is clamped to [0, SHeight - ActualHeight·s·r].
        /// Finally a forced wing update runs.
        /// </summary>
        public void MoveTo(double x, double y)
        {
            if (x == -1 && y == -1)
            {
                x = RegHelperCom.Instance.SWidth * 3 / 4 - this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH / 2+1;
                y = RegHelperCom.Instance.SHeight / 2 - this_ActualHeight() * RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH / 2;
                if (SetMainMenuLocation != null) SetMainMenuLocation(new Point(x, y));
            }

            if (bFirstMoveTo)
            {
                bFirstMoveTo = false;
                if (RegHelperCom.Instance.SWidth / 2 < x + this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH / 2)
                {
                    //左翼を表示   右翼を表示
                    myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedL"];
                    myStoryboardTmp.Begin(this);
                }
                else
                {
                    //右翼を表示  左翼を表示
                    myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedR"];
                    myStoryboardTmp.Begin(this);
                }
            }

            TransformGroup tg = (TransformGroup)this.RenderTransform;
            TranslateTransform dragTrans = (TranslateTransform)tg.Children[3];

            double minX = 0;
            minX = this_WingWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016 * -1;
            double maxX = RegHelperCom.Instance.SWidth
                    - minX
                    - this_ActualWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016;

            double minY = 0;
            double maxY = RegHelperCom.Instance.SHeight - this.ActualHeight * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016;

            if (x < minX) x = minX;
            else if (x > maxX) x = maxX;

            if (y < minY) y = minY;
            else if (y > maxY) y = maxY;

            dragTrans.X = x;
            dragTrans.Y = y;

            WingShowOneProcess(dragTrans.X ,true);


        }

        /// <summary>
        /// Fixed unscaled menu width used in every placement formula instead of the measured
        /// ActualWidth.
        /// </summary>
        double this_ActualWidth()
        {
            return 318;
        }
        double this_WingWidth()
        {
            return WING_WIDTH64;
        }

        /// <summary>
        /// OnRender runs after layout, so the host's first arrangement starts once the control has
        /// been measured. The static flag makes only the first rendering instance raise
        /// DoArrangeFirst.
        /// </summary>
        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (bFirst)
            {
                bFirst = false;

                if (DoArrangeFirst != null) DoArrangeFirst();
            }
        }

        //ボタンをクリックした時に他のボタンがアクティベートされな状態にする
        public void setStrobyBoard(string p)
        {
            // p must name a Storyboard resource. The extra unchecking runs only for
            // sbPenNoSelectEdit and only when neither UC radio is checked, so an open UC panel
            // keeps its radio.
            myStoryboardTmp = (Storyboard)this.Resources[p];
            myStoryboardTmp.Begin(this);   //ペンオプションを非表示にする
            if (p == "sbPenNoSelectEdit" && rdoUCMainMenu.IsChecked == false && rdoUCConfig.IsChecked == false)
            {
                rdoFuncBackgroundBoard.IsChecked = false;
                rdoFuncDocument.IsChecked = false;
                rdoFunctionOpen.IsChecked = false;
                rdoUCMainMenu.IsChecked = false;
                rdoUCConfig.IsChecked = false;
            }
        }

        /// <summary>
        /// Negative half of the scaled width, and in deltaY of the scaled height. These use
        /// MenuSizeRatio rather than MenuSizeRatio2016. For example, with both ratios at 1 the
        /// width gives -159.
        /// </summary>
        public double deltaX()
        {
            return -1 * this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio * scaleFactorH / 2;
        }
        public double deltaY()
        {
            return -1 * this_ActualHeight() * RegHelperCom.Instance.MenuSizeRatio * scaleFactorH / 2;
        }

        int this_ActualHeight()
        {
            return (int)HEIGHT1008;
        }

        /// <summary>
        /// Y centers the fixed 1008 height. Array 1 puts X at -64rs, with the wing off the left
        /// edge; array 2 puts X at SWidth + (64 - 318)rs; any other value leaves X at 0. With
        /// SWidth 1920, SHeight 1080 and both ratios at 1, array 2 gives (1666, 36).
        /// </summary>
        public Point getFirstArrangePoint(int array)
        {
            double cXt = 0, cY = 0;

            cY = (RegHelperCom.Instance.SHeight - this_ActualHeight() * scaleFactorH *RegHelperCom.Instance.MenuSizeRatio2016) / 2;
            switch (array)
            {
                case 1:
                    cXt = this_WingWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016 * -1;
                    break;
                case 2:
                    cXt = RegHelperCom.Instance.SWidth + (this_WingWidth() -this_ActualWidth()) * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016;
                    break;
            }
            return new Point(cXt, cY);
        }

        /// <summary>
        /// One brush instance is shared by all five color circles.
        /// </summary>
        public void setCircleColor(System.Windows.Media.Color c)
        {
            var sb = new SolidColorBrush(c);
            oPenColor1.Fill = sb;
            oPenColor2.Fill = sb;
            oPenColor3.Fill = sb;
            oPenColor4.Fill = sb;
            oPenColor5.Fill = sb;
        }

        /// <summary>
        /// Same half width that WingShowOneProcess and MoveTo use, based on the fixed 318 width.
        /// </summary>
        public double getScaledHalfWidth()
        {
            return scaleFactorH * this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio2016 / 2;
        }

        /// <summary>
        /// On OS versions with a major number below 6 the diagram-revision radio is hidden; Hidden
        /// keeps its layout space.
        /// </summary>
        public void On_Loaded(object sender, RoutedEventArgs e)
        {

            OperatingSystem os = Environment.OSVersion;
            Version v = os.Version;
            if (v.Major < 6)
                this.rdoPenDiagramRevision.Visibility = Visibility.Hidden;
        }

        public Controls.Panel getLayoutRoot()
        {
            return LayoutRoot;
        }

        private void pop_menu1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ShowPopup != null) ShowPopup();
        }

        public void setPageList(bool p)
        {
            btnPageList.IsEnabled = p;
            btnPageList.IsHitTestVisible = p;
        }

        /// <summary>
        /// Window and presentation modes show the window-mode page-list button; whiteboard mode and
        /// any other value show the regular one.
        /// </summary>
        public void setMode(MYBOARD_MODE value)
        {
            if (value == MYBOARD_MODE.Window || value == MYBOARD_MODE.Presentation)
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
        /// Opens the function panel only if it is currently closed, so an already-open panel does
        /// not raise Checked again.
        /// </summary>
        public void changeEtcState()
        {
            if (rdoFunctionOpen.IsChecked == false)
                rdoFunctionOpen.IsChecked = true;
        }

        /// <summary>
        /// Opens the tool options panel (sbLeft11).
        /// </summary>
        private void rdoFuncTool_Checked(object sender, RoutedEventArgs e)
        {
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft11"];
            myStoryboardTmp.Begin(this);
        }

#region from PenTouchE2012
        /// <summary>
        /// Marks the capture button through IsThreeState. When capture ends, the three pen radios
        /// are unchecked.
        /// </summary>
        public void doChkScreenCaptureProcess(bool bCapture)
        {
            chkScreenCapture.IsThreeState = bCapture;
            if (!bCapture)
            {
                rdoFuncPenNormal.IsChecked = false;
                rdoFuncPenPressure.IsChecked = false;
                rdoFuncPenHighlight.IsChecked = false;
            }
        }
#endregion from PenTouchE2012

        /// <summary>
        /// The flag makes doPenThickNess set the offset at once instead of animating while the size
        /// changes. It is cleared again right after.
        /// </summary>
        private void scrollViewer1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            onScrollViewerSizeChanged = true;
            if (this.IsLoaded) pageCountInit();
            onScrollViewerSizeChanged = false;
        }


        /// <summary>
        /// Only the default argument does anything: it re-applies the current thickness index,
        /// which starts at 1, taken from PowerInkWindow.
        /// </summary>
        private void pageCountInit(int page_idx = -1)
        {
            if (page_idx == -1) doPenThickNess(PowerInkWindow.Instance.getPenthicknessIndex());//1スタート
        }

        /// <summary>
        /// Set only for the duration of scrollViewer1_SizeChanged.
        /// </summary>
        bool onScrollViewerSizeChanged = false;
        /// <summary>
        /// 0 unchecks every thickness radio and returns without scrolling. When wrapPanel is taller
        /// than 100, the offset is 0. Otherwise 1 and 2 map to page 0, 3 to page 1, 4 to page 2,
        /// and 5 and 6 to page 3, at a third of the viewer width per page. For example, with a
        /// width of 300, p = 4 gives 200. Values outside 0–6 give an offset of 0. A visible menu
        /// animates for 0.1 s from the current offset and holds the end value; during a resize or
        /// while hidden, the offset jumps at once.
        /// </summary>
        public void doPenThickNess(int p)//1スタート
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
                int scrollIdx = 0;
                double horzilen = 0;

                double latestHorzilen = (double)scrollViewer1.HorizontalOffset;

                if (wrapPanel.ActualHeight > 100)
                    horzilen = 0;
                else
                {
                    switch (p)
                    {
                        case 1:
                        case 2: scrollIdx = 0; break;
                        case 3: scrollIdx = 1; break;
                        case 4: scrollIdx = 2; break;
                        case 5: scrollIdx = 3; break;
                        case 6: scrollIdx = 3; break;
                    }
                    horzilen = scrollIdx * ((scrollViewer1.ActualWidth) / 3);
                }

                if (!onScrollViewerSizeChanged && this.IsVisible)
                {
                    var animation = new DoubleAnimation(latestHorzilen, horzilen, new Duration(TimeSpan.FromSeconds(0.1)),FillBehavior.HoldEnd);
                    scrollViewer1.BeginAnimation(MyScrollViewer.MyHorizontalOffsetProperty, animation, HandoffBehavior.Compose);
                }
                else
                {
                    scrollViewer1.setFastHorzontalOffset(horzilen);
                }
        }

        private void radioButton2_DragEnter(object sender, DragEventArgs e)
        {
            Debug.WriteLine("RB :" + sender.ToString() + " DragEnter"); ;
        }

        private void radioButton2_Drop(object sender, DragEventArgs e)
        {
            Debug.WriteLine("RB :" + sender.ToString() + " Drop"); ;
        }

        /// <summary>
        /// Uses IsThreeState as the on/off marker for multi-touch.
        /// </summary>
        public void setChkMultiTouchEnable(bool p)
        {
            if (p)
                this.chkMultiTouch.IsThreeState = true;
            else
                this.chkMultiTouch.IsThreeState = false;
        }

#region from UCchange
        /// <summary>
        /// Checks the radio only for the three pen kinds. Shape types leave every radio unchanged.
        /// </summary>
        public void setFirstPenBrush(MyBrushTypes MainPaletteBrushType)
        {
            if (MainPaletteBrushType == MyBrushTypes.ElteRa) rdoFuncPenNormal.IsChecked = true;
            else if (MainPaletteBrushType == MyBrushTypes.ElteRa2) rdoFuncPenPressure.IsChecked = true;
            else if (MainPaletteBrushType == MyBrushTypes.DigitalPen) rdoFuncPenHighlight.IsChecked = true;
        }

        /// <summary>
        /// Snaps to whichever side the current X is on, using the same edge limits as MoveTo. For
        /// example, X 500 &lt; 960 gives MoveTo(-64·r·s, y).
        /// </summary>
        public void slideSide()
        {
            double cXt = 0, cY = 0;
            double minX = 0;
            minX = this_WingWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016 * -1; //ドラッグレイヤに追従

            double maxX = RegHelperCom.Instance.SWidth
                    - minX
                    - this_ActualWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2016;

            getXY(ref  cXt, ref  cY);
            if (cXt < RegHelperCom.Instance.SWidth / 2) MoveTo(minX, cY); else MoveTo(maxX, cY);
        }

        /// <summary>
        /// Tick time until which UC main clicks do not send code 1.
        /// </summary>
        long lockTimeInvokeUClass = 0;

        /// <summary>
        /// While the config radio is disabled, a click sends 1 unless the previous click came
        /// within 2 s. The lock is extended on every click, even a suppressed one: clicks at t,
        /// t+1.5 s and t+3 s send only the first. The main UC buttons stay disabled until an
        /// incoming code enables them again.
        /// </summary>
        private void rdoUCMainMenu_Click(object sender, RoutedEventArgs e)
        {
            if (PenTypeBtnActivate != null) PenTypeBtnActivate(true);
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft21"];
            myStoryboardTmp.Begin(this);

            if (rdoUCConfig.IsEnabled == false)
            {
                //認証後の前ボタン押下処理
                long m = TickMillis();
                if (lockTimeInvokeUClass < m)
                    setUClassMSG(1);
                lockTimeInvokeUClass = m + 2000;
                btnUCM01.IsEnabled = false;//フモリくん認証
                chkUCM02.IsEnabled = false;//クイズ
                chkUCM03.IsEnabled = false;//素材ロック
                btnUCM04.IsEnabled = false;//素材起動
                chkUCM05.IsEnabled = false;//素材視聴
                btnUCM07.IsEnabled = false;//フモリくん再読込
            }
        }

        /// <summary>
        /// Opens the UC config panel (sbLeft22); no code is sent.
        /// </summary>
        private void rdoUCConfig_Click(object sender, RoutedEventArgs e)
        {
            if (PenTypeBtnActivate != null) PenTypeBtnActivate(true);
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft22"];
            myStoryboardTmp.Begin(this);
        }

        /// <summary>
        /// Active states set by Instance_Main_to_A01; SetUCMainLayerdState shows one indicator
        /// image per true flag.
        /// </summary>
        bool on12 = false, on14 = false, on17 = false, on80 = false, on82 = false;

#region from MainWindow.xaml.cs
        /// <summary>
        /// Each plain button sends a fixed code: btnUCM01 11, btnUCM04 16, btnUCM06 20, btnUCM07
        /// 19, and btnUCC01 to btnUCC04 21 to 24.
        /// </summary>
        private void btnUCM01_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(11);
        }

        /// <summary>
        /// Toggle pattern also used by chkUCM03, 05, 08 and 09: without the marker it sends the
        /// start code, with the marker the stop code (here 12 or 13). The marker itself changes
        /// only when the matching code comes back through Instance_Main_to_A01.
        /// </summary>
        private void chkUCM02_Click(object sender, RoutedEventArgs e)
        {
            if (chkUCM02.IsThreeState == false)
                setUClassMSG(12);
            else
                setUClassMSG(13);
        }

        /// <summary>
        /// Lock toggle: 14 requests the lock, 15 releases it.
        /// </summary>
        private void chkUCM03_Click(object sender, RoutedEventArgs e)
        {
            if (chkUCM03.IsThreeState == false)
                setUClassMSG(14);
            else
                setUClassMSG(15);
        }

        private void btnUCM04_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(16);
        }

        /// <summary>
        /// Video toggle: 17 starts, 18 stops.
        /// </summary>
        private void chkUCM05_Click(object sender, RoutedEventArgs e)
        {
            if (chkUCM05.IsThreeState == false)
                setUClassMSG(17);
            else
                setUClassMSG(18);
        }

        private void btnUCM06_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(20);
        }

        private void btnUCM07_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(19);
        }

        private void btnUCC01_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(21);
        }

        private void btnUCC02_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(22);
        }

        private void btnUCC03_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(23);
        }

        private void btnUCC04_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(24);
        }

        /// <summary>
        /// Hides the indicator images while the UC main panel is open. The IsLoaded guard skips
        /// this when the radio is checked during loading.
        /// </summary>
        private void rdoUCMainMenu_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded)
            {
                imgUClassFSig_bg.Visibility = Visibility.Collapsed;
                imgUClassFSig1.Visibility = Visibility.Collapsed;
                imgUClassFSig2.Visibility = Visibility.Collapsed;
                imgUClassFSig4.Visibility = Visibility.Collapsed;
                imgUClassFSig8.Visibility = Visibility.Collapsed;
                imgUClassFSig16.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Closing the panel restores the indicators from the current flags.
        /// </summary>
        private void rdoUCMainMenu_Unchecked(object sender, RoutedEventArgs e)
        {
            SetUCMainLayerdState();
        }

        /// <summary>
        /// Each true flag shows its image, and the background image shows if at least one does.
        /// When UClass is not in use, every image is hidden whatever the flags say.
        /// </summary>
        private void SetUCMainLayerdState()
        {
            if (RegHelperCom.IsUClassUsed)
            {
                bool bLayerUse = false;
                if (on12) { imgUClassFSig1.Visibility = Visibility.Visible; bLayerUse = true; }
                else imgUClassFSig1.Visibility = Visibility.Collapsed;

                if (on14) { imgUClassFSig2.Visibility = Visibility.Visible; bLayerUse = true; }
                else imgUClassFSig2.Visibility = Visibility.Collapsed;

                if (on17) { imgUClassFSig4.Visibility = Visibility.Visible; bLayerUse = true; }
                else imgUClassFSig4.Visibility = Visibility.Collapsed;

                if (on80) { imgUClassFSig8.Visibility = Visibility.Visible; bLayerUse = true; }
                else imgUClassFSig8.Visibility = Visibility.Collapsed;

                if (on82) { imgUClassFSig16.Visibility = Visibility.Visible; bLayerUse = true; }
                else imgUClassFSig16.Visibility = Visibility.Collapsed;

                if (bLayerUse) imgUClassFSig_bg.Visibility = Visibility.Visible;
                else imgUClassFSig_bg.Visibility = Visibility.Collapsed;
            }
            else
            {
                imgUClassFSig_bg.Visibility = Visibility.Collapsed;

                imgUClassFSig1.Visibility = Visibility.Collapsed;
                imgUClassFSig2.Visibility = Visibility.Collapsed;
                imgUClassFSig4.Visibility = Visibility.Collapsed;
                imgUClassFSig8.Visibility = Visibility.Collapsed;
                imgUClassFSig16.Visibility = Visibility.Collapsed;

            }
        }

        /// <summary>
        /// Voting toggle: 80 starts and 81 ends.
        /// </summary>
        private void chkUCM08_Click(object sender, RoutedEventArgs e)
        {
            if (chkUCM08.IsThreeState == false)
                setUClassMSG(80);
            else
                setUClassMSG(81);
        }

        /// <summary>
        /// Reaction toggle: 82 starts and 83 ends.
        /// </summary>
        private void chkUCM09_Click(object sender, RoutedEventArgs e)
        {
            if (chkUCM09.IsThreeState == false)
                setUClassMSG(82);
            else
                setUClassMSG(83);
        }
#endregion
#endregion from UCchange

        /// <summary>
        /// True only when the control is visible and in its expanded state, marked by the logo
        /// image.
        /// </summary>
        public bool CheckF6ShowMode()
        {
            bool f6ShowFlg = false;
            if (this.IsVisible && this.imgLogo.IsVisible) f6ShowFlg = true;
            return f6ShowFlg;
        }

        /// <summary>
        /// Reads rdoUCConfig; isUclassCfgDisabled below reads btnUCC01 instead, and the two can
        /// differ after code 100.
        /// </summary>
        public bool isBtnUClassConfigDisabled()
        {
            return !rdoUCConfig.IsEnabled;
        }

        /// <summary>
        /// Opens the document panel (sbLeft10).
        /// </summary>
        private void rdoFuncDocument_Click(object sender, RoutedEventArgs e)
        {
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft10"];
            myStoryboardTmp.Begin(this);
        }

        /// <summary>
        /// Requires a Button sender; its Tag, which may be null, goes to the host unchanged.
        /// </summary>
        private void btnSaveMode_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
                if (SaveDocument != null)
                    SaveDocument(btn.Tag);
        }

        /// <summary>
        /// ShowAutoRange clamps first and reports the location, so getXY reads the clamped values.
        /// For 1, the threshold is -64·r·s when expanded and 0 when collapsed. At or left of the
        /// threshold an expanded menu collapses; otherwise it expands, or if already expanded moves
        /// to the left arranged X and keeps Y. For example, with both ratios at 1, expanded, X =
        /// -64 collapses. 3 mirrors this on the right with SWidth - 254·r·s. 2 and 4 do nothing,
        /// and null or other values re-run MoveTo at the current position.
        /// </summary>
        public void Align(int? arg)
        {
            TranslateTransform dragPosition = ShowAutoRange();

            double x = 0;
            double y = 0;
            getXY(ref x, ref y);

            Point point;
            double delta;
            switch (arg)
            {
                case 1:
                    delta = 0;
                    if (imgLogo.IsVisible)
                    {
                        delta = -1 * this_WingWidth() * RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH;
                    }
                    point = getFirstArrangePoint(1);

                    if (dragPosition.X <= delta)
                    {
                        if (imgLogo.IsVisible)
                            hideF6();
                    }
                    else
                    {
                        if (!imgLogo.IsVisible)
                            showF6();
                        else
                            this.MoveTo(point.X, y);
                    }
                    break;
                case 2://右端
                case 4://上を基準にすると右端が選択された
                    break;
                case 3:
                    point = getFirstArrangePoint(2);//ウインドウモードの位置に決める
                    delta = RegHelperCom.Instance.SWidth +
                        (this_WingWidth() - this_ActualWidth()) *
                        RegHelperCom.Instance.MenuSizeRatio2016 * scaleFactorH;

                    if (delta <= dragPosition.X)
                    {
                        if (imgLogo.IsVisible)
                            hideF6();
                    }
                    else
                    {
                        if (!imgLogo.IsVisible)
                            showF6();
                        else
                            MoveTo(point.X, y);
                    }
                    break;
                default:
                    getXY(ref x, ref y);
                    MoveTo(x, y);
                    break;
            }
        }

        /// <summary>
        /// Reads btnUCC01, which codes 100 and 200 switch independently of rdoUCConfig.
        /// </summary>
        public bool isUclassCfgDisabled()
        {
            return !btnUCC01.IsEnabled;
        }

    }
}

/*
 * Drives a WPF bottom toolbar whose buttons turn clicks into public events and whose indicator
 * images mirror editing state kept in RegHelperCom. Long presses share one DispatcherTimer whose
 * Tag carries a button code and the press tick. Either the Tick handler or the mouse-up handler
 * then chooses the short or the long action. Placement goes through the TranslateTransform at
 * index 3 of the control's RenderTransform group: setArray, MoveTo, Align and showBottomAlign
 * compute X and Y from screen size, scale factors and AlignMode, and doTransY_AnimationStoryboard
 * applies Y. Integer codes arriving from EventCommon switch the UClass button box, and outgoing
 * codes leave through setUClassMSG.
 */
#region Using directives

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using MyCtrlLib;
using PenTouchCommon;
using ValdeFen;
using System.Windows.Resources;
using Forms=System.Windows.Forms;
using Mouse = System.Windows.Input.Mouse;
using Button = System.Windows.Controls.Button;


#endregion

namespace PenTouchA03
{
    public partial class ElteRaA03BottomMenu : UserControl
    {
        /// <summary>
        /// Serves as the lower bound of the 101–199 code range in Instance_Main_to_A03, as a case
        /// label there, and as the fixed height that this_ActualHeight reports.
        /// </summary>
        public const int N100 = 100;

        /// <summary>
        /// Long-press threshold in milliseconds. A press held longer than 1500 ms, measured with
        /// RegHelperCom.TickMillis32, takes the button's alternate action.
        /// </summary>
        public const int N1500 = 1500;
        #region メンバ変数
        #region public定数
        /// <summary>
        /// ボトムメニューのフルサイズ 高さ
        /// </summary>
        public const double MAIN_BODY_HEIGHT100 = 100d;
        /// <summary>
        /// ボトムメニューのフルサイズ 幅
        /// </summary>
        public const double MAIN_BODY_WIDTH1356 = 1356d;
        /// <summary>
        /// ウィングの幅
        /// </summary>
        public const int WING_WIDTH0 = 0<<1;
        #endregion
        #region メインプロセス
        static System.Diagnostics.Process prc1 = null;

        /// <summary>
        /// 表示してるか,小さくしてるかを維持する性質.
        /// </summary>
        public bool bShowBigger = false;

        public event Action RemoveHookProcedureInvoke;

        #endregion メインプロセス

        static ElteRaA03MainMenu Instance;
        #region public static static メソッド
        /// <summary>
        /// Static, so every instance of this control shares one DrawingAttributes object. The
        /// DrawingAttributes property hands it out, and the custom colour picker writes its Color.
        /// </summary>
        static System.Windows.Ink.DrawingAttributes m_drawingAttr = new DrawingAttributes();
        #endregion

        #region private static メソッド
        static string cboard_path_full, cboard_path;

        /// <summary>
        /// ACEプロジェクト変換時に使いまくってた箇所の名称.
        /// </summary>
        public static string confArchName;
        #endregion private static メソッド

        private static bool bFirst = true;
        /// <summary>
        /// Static, so the first setArray or MoveTo call in the process, on any instance, takes the
        /// first-placement branch and clears the flag. Every later call runs the re-docking
        /// branches instead.
        /// </summary>
        private static bool bFirstMoveTo = true;
        /// <summary>
        /// Zero margin that Margin returns while the control is on a non-primary screen.
        /// </summary>
        private static Thickness Thickness0 = new Thickness(0d, 0d, 0d, 0d);
        /// <summary>
        /// Static holder for the storyboard a method is about to start. Each user reassigns it
        /// right before Begin, so no value is carried from one call to the next.
        /// </summary>
        private static Storyboard myStoryboardTmp;

        /// <summary>
        /// Set by the first IsVisibleChanged to true, so the initial scaling and docking pass runs
        /// only once.
        /// </summary>
        private bool isFirstRenderCompleted;
        /// <summary>
        /// A single timer serves every long-press button. Tag holds "code|pressTick" while a press
        /// is pending and "-1" once it has been handled, and the handlers tell the two apart by how
        /// many parts Split('|') returns.
        /// </summary>
        private DispatcherTimer timer_long_click;
        private Point startMousePoint;
        private Point firstPos;
        /// <summary>
        /// GetTickCount64 deadline. Unforced WingShowOneProcess calls made before this value are
        /// skipped.
        /// </summary>
        private long nWingLockTime;
        private int nLatestSettingPos;
        private bool bSetedArray_1or2;
        /// <summary>
        /// True only while scrollViewer1_SizeChanged runs, so that doPenThickNess jumps straight to
        /// the offset instead of animating during a resize.
        /// </summary>
        private bool onScrollViewerSizeChanged;
        private long lockTimeInvokeUClass;
        /// <summary>
        /// Counts setUClassMSG calls made since the last incoming code. Instance_Main_to_A03 resets
        /// it, and the second call in a row triggers the agent-process check.
        /// </summary>
        private int sendBufferCount;
        private bool on12;
        private bool on14;
        private bool on17;
        private bool on80;
        private bool on82;
        private System.Diagnostics.Process confPrc;
        /// <summary>
        /// Backing store for AlignMode. It starts at 0, and the code sets it to values 1 to 4. The
        /// Y formulas treat 1 and 4 alike, using btnF6's height, and use the 100-unit body height
        /// for every other value, 3 included.
        /// </summary>
        private int m_AlignMode;
        private Thickness? m_Margin;
        /// <summary>
        /// Press tick for the PT button. The C1 and C2 colour buttons also write and read this same
        /// field.
        /// </summary>
        private int mouseDownTimePT;
        /// <summary>
        /// Each mouseDownTime field holds the TickMillis32 value stored by its button's
        /// MouseLeftButtonDown, so the matching MouseLeftButtonUp can measure how long the button
        /// was held.
        /// </summary>
        private int mouseDownTimeWR;
        private int mouseDownTimeWI;
        private int mouseDownTime_PH;
        private int mouseDownTime_PC;
        private int mouseDownTime_ER1;
        private int mouseDownTime_ER2;
        private int mouseDownTime_ER3;
        private int mouseDownTime_ER4;
        private int mouseDownTime_SIDE;
        /// <summary>
        /// Re-entry guards: bOnshowRighAlign for showBottomAlign, bOnAlign for Align, and
        /// onWingShowOneProcess for WingShowOneProcess. Each is set on entry and cleared in a
        /// finally block.
        /// </summary>
        private bool bOnshowRighAlign;
        private bool bOnAlign;
        private bool onWingShowOneProcess;

        /// <summary>
        /// Three states drive doTransY_AnimationStoryboard. It is null before any Y change made
        /// while visible, false after the first such change, and true from the second on. Only true
        /// animates.
        /// </summary>
        private bool? bTrnasY_Experience = null;
        /// <summary>
        /// Last Y target passed to doTransY_AnimationStoryboard. It starts at -1, so any first
        /// target other than -1 counts as new.
        /// </summary>
        private double dToTransY = -1d;
        /// <summary>
        /// Scale applied to LayoutRoot when the screen is narrower than 1356 units.
        /// dragThumb_DragCompleted sets it, and the ShowAutoRange, setArray, showLeftAlignSmall and
        /// showBottomAlign formulas multiply by it.
        /// </summary>
        public double subScale = 1d;
        /// <summary>
        /// True in WINDOW board mode. Placement then subtracts Margin.Bottom from Y; ShowAutoRange
        /// adds it instead when RegHelperCom.isResizeMode is set.
        /// </summary>
        public bool isWindowMode = true;
        /// <summary>
        /// setScaleFactorH assigns 1 to this field. It multiplies widths in the X formulas and in
        /// MoveTo's clamping bounds.
        /// </summary>
        private double scaleFactorH = 1d;
        public string MsgNotInstallPowerConfAgent = "PowerConfAgent Not Installed.";
        #endregion

        #region Event定義  Delgate定義
        public delegate void ClickedF6Handler();
        public delegate void ClickedF6MaxHandler();
        public delegate void DoArrangeFirstHandler();
        public delegate void DoColor_aHandler();
        public delegate void DoColor_bHandler();
        public delegate void DoColor_cHandler();
        public delegate void DoColor_dHandler();
        public delegate void DoEraseAllHandler();
        public delegate void DoMainArrayByPointHandler();
        public delegate void DoMainMenuMoveHandler();
        public delegate void DoNormalEraseHandler();
        public delegate void DoPTModeHandler();
        public delegate void DoPenCaligraphyHandler();
        public delegate void DoPenHighlightHandler();
        public delegate void DoRealEraseHandler();
        public delegate void DoSoftkeyBarMoveHandler();
        public delegate void DoStrokeEraseHandler();
        public delegate void DoWindowModeHandler();
        public delegate void DoWriteModeHandler();
        public delegate void EventFirstViewHandler();
        public delegate void EvtApplyCustomBgColorHandler(Color c);
        public delegate void EvtFlushStrokesAllHandler();
        public delegate void EvtIsEraserProcessFalseHandler();
        public delegate void EvtPreSelectedStrokeAndObjectRemoveHandler();
        public delegate void EvtShowPopupHandler();
        public delegate void IntEventHandler(int i);
        public delegate void PenTypeBtnActivateHandler(bool b);
        public delegate void RdoCBoardCheckedHandler(bool is_checked, string confArchName, int mode, System.Diagnostics.Process prc);
        public delegate void SaveDocumentHandler(object tag);
        public delegate int confModeHandler();

        public event DoPenHighlightHandler DoPenHighlight;
        public event DoPenCaligraphyHandler DoPenCaligraphy;
        public event RdoCBoardCheckedHandler RdoCBoardChecked;
        public event DoWindowModeHandler DoWindowMode;
        public event DoWriteModeHandler DoWriteMode;
        public event DoPTModeHandler DoPTMode;
        public event DoNormalEraseHandler DoNormalErase;
        public event DoStrokeEraseHandler DoStrokeErase;
        public event DoEraseAllHandler DoEraseAll;
        public event DoRealEraseHandler DoRealErase;
        public event DoSoftkeyBarMoveHandler DoSoftkeyBarMove;
        public event DoMainMenuMoveHandler DoMainMenuMove;
        public event SaveDocumentHandler SaveDocument;
        public event ClickedF6Handler ClickedF6;
        public event ClickedF6MaxHandler ClickedF6Max;
        public event EventHandler TooltipStart;
        public event EventHandler TooltipEnd;
        public event IntEventHandler LatestPenBrush;
        public event DoMainArrayByPointHandler DoMainArrayByPoint;
        public event DoArrangeFirstHandler DoArrangeFirst;
        public event PenTypeBtnActivateHandler PenTypeBtnActivate;
        public event EvtPreSelectedStrokeAndObjectRemoveHandler EvtPreSelectedStrokeAndObjectRemove;
        public event EvtFlushStrokesAllHandler EvtFlushStrokesAll;
        public event EvtIsEraserProcessFalseHandler EvtIsEraserProcessFalse;
        public event EvtApplyCustomBgColorHandler EvtApplyCustomBgColor;
        public event EvtShowPopupHandler ShowPopup;
        /// <summary>
        /// A plain delegate field rather than an event, so any holder can replace the whole
        /// invocation list or invoke it directly.
        /// </summary>
        public confModeHandler confMode;

        public event DoColor_aHandler DoColor_a;
        public event DoColor_bHandler DoColor_b;
        public event DoColor_cHandler DoColor_c;
        public event DoColor_dHandler DoColor_d;
        private bool m_colorNameOK;

        public bool colorNameOK {
            get { return m_colorNameOK; }
            set {
                if (value == false) {
                    m_colorNameOK = true;
                    return;
                }
                m_colorNameOK = value;
            }
        }

        /// <summary>
        /// Starts with an empty handler, so the null check in invokeFirstView only matters if every
        /// handler has been removed.
        /// </summary>
        public event EventFirstViewHandler EventFirstView =
            () =>
            {
            };
        #endregion

        #region プロパティ
        /// <summary>
        /// 自分が実行したACEエージェントかどうか
        /// </summary>
        private static bool searchByProcessName=false;


        #region UCLASS 〜 BBB 時のボタン制御

        /// <summary>
        /// Reads as checked when the highlighted image imgcolor1_hv is visible. Setting true shows
        /// slot 1 highlighted and slot 2 plain, and unchecks rdoColorSelect. Setting false touches
        /// only slot 1's images.
        /// </summary>
        private bool rdoColor1_IsChecked
        {
            get
            {
                return imgcolor1_hv.Visibility == System.Windows.Visibility.Visible;
            }
            set
            {
                if (value)
                {
                    imgcolor1_hv.Visibility = Visibility.Visible;
                    imgcolor1.Visibility = Visibility.Collapsed;
                    imgcolor2_hv.Visibility = Visibility.Collapsed;
                    imgcolor2.Visibility = Visibility.Visible;
                    rdoColorSelect.IsChecked = false;
                }
                else
                {
                    imgcolor1_hv.Visibility = Visibility.Collapsed;
                    imgcolor1.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Mirror of rdoColor1_IsChecked for slot 2. Setting true shows slot 1 plain, and setting
        /// false leaves slot 1 unchanged.
        /// </summary>
        private bool rdoColor2_IsChecked
        {
            get
            {
                return imgcolor2_hv.Visibility == System.Windows.Visibility.Visible;
            }
            set
            {
                if (value)
                {
                    imgcolor2_hv.Visibility = Visibility.Visible;
                    imgcolor2.Visibility = Visibility.Collapsed;
                    imgcolor1_hv.Visibility = Visibility.Collapsed;
                    imgcolor1.Visibility = Visibility.Visible;
                    rdoColorSelect.IsChecked = false;
                }
                else
                {
                    imgcolor2_hv.Visibility = Visibility.Collapsed;
                    imgcolor2.Visibility = Visibility.Visible;
                }
            }
        }
        #endregion

        /// <summary>
        /// Plain wrapper over m_AlignMode. getAlignMode exposes it to callers outside the class.
        /// </summary>
        private int AlignMode
        {
            get
            {
                return m_AlignMode;
            }
            set
            {
                m_AlignMode = value;
            }
        }

        public DrawingAttributes DrawingAttributes
        {
            get
            {
                return m_drawingAttr;
            }
        }

        /// <summary>
        /// Hides FrameworkElement.Margin with new, so only code typed as this class reaches it.
        /// Each read recomputes the value: the working-area margin from RegHelperCom on the primary
        /// screen, zero elsewhere. The placement formulas read Margin.Bottom from it.
        /// </summary>
        public new Thickness Margin
        {
            get
            {
                if (RegHelperCom.CurrentScreen.Primary)
                {
                    m_Margin = RegHelperCom.getMarginByWorkingLineRect;
                }
                else
                {
                    m_Margin = Thickness0;
                }
                return m_Margin.Value;
            }
            set
            {
            }
        }

        /// <summary>
        /// Write-only. True shows the highlighter indicator and grdHighlightPen and hides
        /// grdCalligraphyPen, but does nothing if the indicator is already visible. False swaps the
        /// indicator images back and leaves both grids as they are.
        /// </summary>
        private bool rdoFuncPenHighlight_IsDefault
        {
            set
            {
                if (value)
                {
                    if (!swkey_highlighterpen_hv.IsVisible)
                    {
                        swkey_highlighterpen_hv.Visibility = Visibility.Visible;
                        swkey_highlighterpen.Visibility = Visibility.Collapsed;
                        grdHighlightPen.Visibility = Visibility.Visible;
                        grdCalligraphyPen.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    swkey_highlighterpen_hv.Visibility = Visibility.Collapsed;
                    swkey_highlighterpen.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Same pattern for the calligraphy indicator. True shows it and grdCalligraphyPen unless
        /// the indicator is already visible, and false only swaps the indicator images.
        /// </summary>
        private bool rdoFuncPenPressure_IsThreeState
        {
            set
            {
                if (value)
                {
                    if (!swkey_calligraphypen_hv.IsVisible)
                    {
                        swkey_calligraphypen_hv.Visibility = Visibility.Visible;
                        swkey_calligraphypen.Visibility = Visibility.Collapsed;
                        grdCalligraphyPen.Visibility = Visibility.Visible;
                        grdHighlightPen.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    swkey_calligraphypen.Visibility = Visibility.Visible;
                    swkey_calligraphypen_hv.Visibility = Visibility.Collapsed;
                }
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Win32 millisecond tick count since boot, returned as a 64-bit value. TickMillis reads it
        /// for the WingShowOneProcess throttle.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetTickCount64")]
        private static extern long GetTickCount64();

        /// <summary>
        /// Builds the visual tree and subscribes to EventCommon and IsVisibleChanged only in A03
        /// product mode. The tooltip wiring runs in every mode. Any exception from these steps is
        /// caught and ignored.
        /// </summary>
        public ElteRaA03BottomMenu()
        {
            try
            {
                if (RegHelperCom.getProductMode() == RegHelperCom.enumProductMode.A03)
                {
                    InitializeComponent();
                    EventCommon.Instance.Main_to_A01 += new EventHandler<RoutedEventArgs>(Instance_Main_to_A03);
                    this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ElteRaA03BottomMenu_IsVisibleChanged);
                    // Raising change notices for both presentation brushes makes bindings in the
                    // freshly built tree read their current colours.
                    RegHelperCom.Instance.Notify("DynamicColorPresentation1Brush");
                    RegHelperCom.Instance.Notify("DynamicColorPresentation2Brush");
                }
                UseTooltipEvent(LayoutRoot);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region ツールチップ

        /// <summary>
        /// The two tooltip handlers forward opening and closing from every element that
        /// UseTooltipEvent wired, as TooltipStart and TooltipEnd, with this control as sender.
        /// </summary>
        private void radioButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (TooltipStart != null)
            {
                TooltipStart(this, e);
            }
        }

        private void radioButton_ToolTipClosing(object sender, ToolTipEventArgs e)
        {
            if (TooltipEnd != null)
            {
                TooltipEnd(this, e);
            }
        }

        /// <summary>
        /// Walks the tree depth first and gives every FrameworkElement child both tooltip handlers.
        /// It descends into Panels, and into UserControls and Expanders only when their Content is
        /// a Grid. Elements inside other containers, such as a Border, are wired themselves, but
        /// their children are not searched.
        /// </summary>
        private void UseTooltipEvent(Panel pnl)
        {
            foreach (UIElement child in pnl.Children)
            {
                FrameworkElement element = child as FrameworkElement;
                if (element != null)
                {
                    element.ToolTipClosing += new ToolTipEventHandler(radioButton_ToolTipClosing);
                    element.ToolTipOpening += new ToolTipEventHandler(radioButton_ToolTipOpening);
                }
                if (child is Panel)
                {
                    UseTooltipEvent((Panel)child);
                }
                else if (child is UserControl)
                {
                    if (((UserControl)child).Content is Grid)
                    {
                        UseTooltipEvent((Grid)((UserControl)child).Content);
                    }
                }
                else if (child is Expander && ((Expander)child).Content is Grid)
                {
                    UseTooltipEvent((Grid)((Expander)child).Content);
                }
            }
        }

        #endregion

        #region UClass 連携

        /// <summary>
        /// The first time the bar becomes visible, the scaling and docking pass runs once. Both
        /// arguments are null: that handler then releases no capture and does not read e.
        /// </summary>
        private void ElteRaA03BottomMenu_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // e.NewValue is a boxed bool for IsVisibleChanged. The pass runs only on a change to
            // visible while the flag is still unset.
            if (!isFirstRenderCompleted && (bool)e.NewValue)
            {
                isFirstRenderCompleted = true;
                dragThumb_DragCompleted(null, null);
            }
        }

        /// <summary>
        /// Receives an integer code through sender. Codes 101–199 collapse to 100 and 201–299 to
        /// 200 before the switch, while 100 and 200 stay as they are. A code with no case, such as
        /// 300, only resets sendBufferCount.
        /// </summary>
        private void Instance_Main_to_A03(object sender, RoutedEventArgs e)
        {
            // Any incoming code shows the other side is answering, so the outgoing counter
            // restarts here.
            sendBufferCount = 0;
            // Convert.ToInt32 on the sender object; a non-numeric sender throws here before any
            // state changes.
            int code = Convert.ToInt32(sender);
            if (N100 < code && code < 200)
            {
                code = N100;
            }
            else if (200 < code && code < 300)
            {
                code = 200;
            }

            switch (code)
            {
                case 2:
                    setButtonStateAuthBeforeAfter(true);
                    setUClassMSG(30);
                    break;
                case 9:
                    uclass_end_proc();
                    break;
                // Code 14 puts chkUCM03 into its three-state form and disables btnUCM01 and
                // btnUCM04. Code 15 reverses that and also shows the UClass box and hides the
                // function box.
                case 14:
                    on14 = true;
                    chkUCM03.IsThreeState = true;
                    SetUCMainLayerdState();
                    btnUCM01.IsEnabled = false;
                    btnUCM04.IsEnabled = false;
                    break;
                case 15:
                    on14 = false;
                    chkUCM03.IsThreeState = false;
                    SetUCMainLayerdState();
                    btnUCM01.IsEnabled = true;
                    btnUCM04.IsEnabled = true;
                    stpUClassBox.Visibility = Visibility.Visible;
                    stpFunctionBox.Visibility = Visibility.Collapsed;
                    break;
                case 17:
                    on17 = true;
                    SetUCMainLayerdState();
                    break;
                case 18:
                    on17 = false;
                    SetUCMainLayerdState();
                    break;
                case 80:
                    on80 = true;
                    SetUCMainLayerdState();
                    break;
                case 81:
                    on80 = false;
                    SetUCMainLayerdState();
                    break;
                case 82:
                    on82 = true;
                    SetUCMainLayerdState();
                    break;
                case 83:
                    on82 = false;
                    SetUCMainLayerdState();
                    break;
                // In the 100 range btnUCM04 is disabled, and chkUCM03 too unless it is
                // three-state. The 200 range re-enables chkUCM03 and, when it is not three-state,
                // btnUCM04.
                case N100:
                    btnUCM04.IsEnabled = false;
                    if (!chkUCM03.IsThreeState)
                    {
                        chkUCM03.IsEnabled = false;
                    }
                    break;
                case 200:
                    if (!chkUCM03.IsThreeState)
                    {
                        btnUCM04.IsEnabled = true;
                    }
                    chkUCM03.IsEnabled = true;
                    break;
            }
        }

        /// <summary>
        /// Shows stpUClassBox and hides stpFunctionBox while RegHelperCom.IsUClassUsed is true, and
        /// does the reverse otherwise. Each branch writes only when the current visibility differs.
        /// </summary>
        private void SetUCMainLayerdState()
        {
            if (RegHelperCom.IsUClassUsed)
            {
                if (stpUClassBox.Visibility != Visibility.Visible)
                {
                    stpUClassBox.Visibility = Visibility.Visible;
                    stpFunctionBox.Visibility = Visibility.Collapsed;
                }
            }
            else if (stpUClassBox.Visibility == Visibility.Visible)
            {
                stpUClassBox.Visibility = Visibility.Collapsed;
                stpFunctionBox.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Enables or disables the three UClass buttons together; code 2 passes true.
        /// </summary>
        private void setButtonStateAuthBeforeAfter(bool v)
        {
            btnUCM01.IsEnabled = v;
            chkUCM03.IsEnabled = v;
            btnUCM04.IsEnabled = v;
        }

        private void btnUCM01_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(11);
        }

        /// <summary>
        /// chkUCM03 alternates by its three-state flag: it sends 14 while the flag is off and 15
        /// while it is on. Incoming codes 14 and 15 set that flag, so the toggle follows the other
        /// side's reply.
        /// </summary>
        private void chkUCM03_Click(object sender, RoutedEventArgs e)
        {
            if (!chkUCM03.IsThreeState)
            {
                setUClassMSG(14);
                return;
            }
            setUClassMSG(15);
        }

        private void btnUCM04_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(16);
        }

        private void btnUCM06_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(20);
        }

        /// <summary>
        /// On the second call in a row (the counter reaches 2, and Instance_Main_to_A03 zeroes it
        /// on each incoming code), it looks for a running process with the name getUClassAgentName
        /// returns. If none is found, it tells the main side 9 when UClass is in use, runs
        /// uclass_end_proc and drops p. Otherwise p goes out through EventCommon.toMain. Example:
        /// two clicks with no reply in between make the second click check.
        /// </summary>
        private void setUClassMSG(int p)
        {
            // Counting happens before the check, so the first call after a reply sends without
            // checking.
            sendBufferCount++;
            if (1 < sendBufferCount)
            {
                sendBufferCount = 0;
                string agentName = RegHelperCom.Instance.getUClassAgentName(false);
                Process[] agents = Process.GetProcessesByName(agentName);
                if (agents == null || agents.Length == 0)
                {
                    if (RegHelperCom.IsUClassUsed)
                    {
                        EventCommon.Instance.toMain(9);
                    }
                    uclass_end_proc();
                    return;
                }
            }
            EventCommon.Instance.toMain(p);
        }

        /// <summary>
        /// Disables all three UClass buttons, restores the function box and plays
        /// sbPenNoSelectEdit. It is reached from code 9 and from a failed agent check.
        /// </summary>
        private void uclass_end_proc()
        {
            btnUCM01.IsEnabled = false;
            chkUCM03.IsEnabled = false;
            btnUCM04.IsEnabled = false;
            stpUClassBox.Visibility = Visibility.Collapsed;
            stpFunctionBox.Visibility = Visibility.Visible;
            setStrobyBoard("sbPenNoSelectEdit");
        }

        /// <summary>
        /// Looks up a storyboard resource by key and starts it with this control as the containing
        /// object. A missing key yields null, and Begin then throws.
        /// </summary>
        public void setStrobyBoard(string p)
        {
            myStoryboardTmp = (Storyboard)this.Resources[p];
            myStoryboardTmp.Begin(this);
        }

        /// <summary>
        /// Picks confArchName by mode, testing 0, then any odd value, then 2, then 4, each with a
        /// fixed name. Because of that order, 3 and 5 take the odd-value name. Other values, such
        /// as 6, leave the previous name in place.
        /// </summary>
        public void changeACEBoard(int confMode)
        {
            if (confMode == 0)
            {
                confArchName = "ConfManager";
                return;
            }
            if ((confMode & 1) == 1)
            {
                confArchName = "PowerConfAgent";
                return;
            }
            if (confMode == 2)
            {
                confArchName = "EBoardManager";
                return;
            }
            if (confMode == 4)
            {
                confArchName = "PowerIWBAgent";
            }
        }

        #endregion

        #region 長押し判定

        /// <summary>
        /// Creates the shared timer on first use. Later calls disable it first, so a pending press
        /// is replaced, then retag it with the button code and press tick and restart it.
        /// TimeSpan(100L) is 100 ticks, or 10 microseconds, so Tick runs on almost every dispatcher
        /// pass and the 1500 ms comparison does the real timing.
        /// </summary>
        private void doTimerStart(string fm, int t)
        {
            if (timer_long_click == null)
            {
                timer_long_click = new DispatcherTimer();
                timer_long_click.Interval = new TimeSpan(100L);
                timer_long_click.Tick += new EventHandler(timer_long_click_Tick);
            }
            else
            {
                timer_long_click.IsEnabled = false;
            }
            timer_long_click.Tag = fm + "|" + t;
            timer_long_click.Start();
        }

        /// <summary>
        /// While a press is pending and the control is visible, it compares now with the tick
        /// stored in Tag. Past 1500 ms it calls the button's mouse-up handler with a null sender,
        /// which selects the long-press action, then sets Tag to "-1" and stops. Example: a press
        /// at tick 10000 and a Tick at 11600 give 1600 &gt; 1500, so the long action runs. A Tag of
        /// "-1", or a hidden control, just stops the timer.
        /// </summary>
        private void timer_long_click_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            // A Tag of "-1" splits into one part, which the else branch treats as no pending
            // press.
            string[] tagParts = timer.Tag.ToString().Split('|');
            if (tagParts.Length == 2 && this.IsVisible)
            {
                // The stored tick minus now is negative for a normal press; Math.Abs turns it into
                // the elapsed time.
                int elapsed = Math.Abs(Convert.ToInt32(tagParts[1]) - RegHelperCom.TickMillis32());
                if (N1500 < elapsed)
                {
                    switch (tagParts[0])
                    {
                        case "WI":
                            imgLeft_windowmode_MouseLeftButtonUp(null, null);
                            break;
                        case "WR":
                            imgLeft_writingmode_MouseLeftButtonUp(null, null);
                            break;
                        case "PT":
                            imgLeft_ptmode_MouseLeftButtonUp(null, null);
                            break;
                        case "PH":
                            rdoFuncPenHighlight_MouseLeftButtonUp(null, null);
                            break;
                        case "PC":
                            rdoFuncPenPressure_MouseLeftButtonUp(null, null);
                            break;
                        case "ER1":
                            swkey_noma2_eraser_MouseLeftButtonUp(null, null);
                            break;
                        case "ER2":
                            swkey_object_eraser_MouseLeftButtonUp(null, null);
                            break;
                        case "ER4":
                            swkey_total_eraser_MouseLeftButtonUp(null, null);
                            break;
                        case "ER3":
                            swkey_real_eraser_MouseLeftButtonUp(null, null);
                            break;
                        case "SIDE":
                            rightleft_sendkey_MouseLeftButtonUp(null, null);
                            break;
                        case "C1":
                            swkey_total_color1_MouseLeftButtonUp(null, null);
                            break;
                        case "C2":
                            swkey_total_color2_MouseLeftButtonUp(null, null);
                            break;
                    }
                    // Setting "-1" makes the real mouse-up that follows split into one part and do
                    // nothing, so the long action cannot run a second time.
                    timer.Tag = "-1";
                    timer_long_click.Tag = "-1";
                    timer.Stop();
                    timer_long_click.Stop();
                }
            }
            else
            {
                timer.Stop();
                timer_long_click.Stop();
            }
        }

        /// <summary>
        /// Each MouseLeftButtonDown stores its own tick and restarts the shared timer tagged with
        /// the button's code, here "PT".
        /// </summary>
        private void imgLeft_ptmode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownTimePT = RegHelperCom.TickMillis32();
            doTimerStart("PT", mouseDownTimePT);
        }

        /// <summary>
        /// Acts only while the press is still pending, that is, while Tag splits into two parts. A
        /// real release within 1500 ms raises DoWindowMode. A null sender from the timer, or a
        /// longer hold, raises DoWriteMode. Tag is then cleared, so the still-running timer stops
        /// on its next Tick.
        /// </summary>
        private void imgLeft_ptmode_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (timer_long_click == null)
            {
                return;
            }
            int elapsed = Math.Abs(RegHelperCom.TickMillis32() - mouseDownTimePT);
            string[] tagParts = timer_long_click.Tag.ToString().Split('|');
            if (tagParts.Length == 2)
            {
                if (sender != null && elapsed < N1500)
                {
                    if (DoWindowMode != null)
                    {
                        DoWindowMode();
                    }
                }
                else if (DoWriteMode != null)
                {
                    DoWriteMode();
                }
            }
            timer_long_click.Tag = "-1";
        }

        private void imgLeft_writingmode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownTimeWR = RegHelperCom.TickMillis32();
            doTimerStart("WR", mouseDownTimeWR);
        }

        /// <summary>
        /// Short release raises DoWindowMode and a long press DoPTMode, under the same
        /// pending-press rule as the PT button.
        /// </summary>
        private void imgLeft_writingmode_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (timer_long_click == null)
            {
                return;
            }
            int elapsed = Math.Abs(RegHelperCom.TickMillis32() - mouseDownTimeWR);
            string[] tagParts = timer_long_click.Tag.ToString().Split('|');
            if (tagParts.Length == 2)
            {
                if (sender != null && elapsed < N1500)
                {
                    if (DoWindowMode != null)
                    {
                        DoWindowMode();
                    }
                }
                else if (DoPTMode != null)
                {
                    DoPTMode();
                }
            }
            timer_long_click.Tag = "-1";
        }

        private void imgLeft_windowmode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownTimeWI = RegHelperCom.TickMillis32();
            doTimerStart("WI", mouseDownTimeWI);
        }

        /// <summary>
        /// Both actions depend on chkScreenCapture.IsThreeState. When it is set, a short press
        /// gives DoWindowMode and a long press DoWriteMode. When it is clear, a short press gives
        /// DoWriteMode and a long press DoPTMode.
        /// </summary>
        private void imgLeft_windowmode_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (timer_long_click == null)
            {
                return;
            }
            int elapsed = Math.Abs(RegHelperCom.TickMillis32() - mouseDownTimeWI);
            string[] tagParts = timer_long_click.Tag.ToString().Split('|');
            if (tagParts.Length == 2)
            {
                if (sender != null && elapsed < N1500)
                {
                    if (chkScreenCapture.IsThreeState)
                    {
                        if (DoWindowMode != null)
                        {
                            DoWindowMode();
                        }
                    }
                    else if (DoWriteMode != null)
                    {
                        DoWriteMode();
                    }
                }
                else if (chkScreenCapture.IsThreeState)
                {
                    if (DoWriteMode != null)
                    {
                        DoWriteMode();
                    }
                }
                else if (DoPTMode != null)
                {
                    DoPTMode();
                }
            }
            timer_long_click.Tag = "-1";
        }

        private void rdoFuncPenHighlight_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownTime_PH = RegHelperCom.TickMillis32();
            doTimerStart("PH", mouseDownTime_PH);
        }

        /// <summary>
        /// Short press raises DoPenHighlight, long press DoPenCaligraphy.
        /// </summary>
        private void rdoFuncPenHighlight_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (timer_long_click == null)
            {
                return;
            }
            int elapsed = Math.Abs(RegHelperCom.TickMillis32() - mouseDownTime_PH);
            string[] tagParts = timer_long_click.Tag.ToString().Split('|');
            if (tagParts.Length == 2)
            {
                if (sender != null && elapsed < N1500)
                {
                    if (DoPenHighlight != null)
                    {
                        DoPenHighlight();
                    }
                }
                else if (DoPenCaligraphy != null)
                {
                    DoPenCaligraphy();
                }
            }
            timer_long_click.Tag = "-1";
        }

        private void rdoFuncPenPressure_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownTime_PC = RegHelperCom.TickMillis32();
            doTimerStart("PC", mouseDownTime_PC);
        }

        /// <summary>
        /// Reverse of the highlight button: a short press raises DoPenCaligraphy and a long press
        /// DoPenHighlight.
        /// </summary>
        private void rdoFuncPenPressure_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (timer_long_click == null)
            {
                return;
            }
            int elapsed = Math.Abs(RegHelperCom.TickMillis32() - mouseDownTime_PC);
            string[] tagParts = timer_long_click.Tag.ToString().Split('|');
            if (tagParts.Length == 2)
            {
                if (sender != null && elapsed < N1500)
                {
                    if (DoPenCaligraphy != null)
                    {
                        DoPenCaligraphy();
                    }
                }
                else if (DoPenHighlight != null)
                {
                    DoPenHighlight();
                }
            }
            timer_long_click.Tag = "-1";
        }

        private void swkey_noma2_eraser_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownTime_ER1 = RegHelperCom.TickMillis32();
            doTimerStart("ER1", mouseDownTime_ER1);
        }

        /// <summary>
        /// Short press raises DoNormalErase. A long press raises no event and only sets
        /// RegHelperCom.UseEraseA to true through UseStrokeEraser.
        /// </summary>
        private void swkey_noma2_eraser_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (timer_long_click == null)
            {
                return;
            }
            int elapsed = Math.Abs(RegHelperCom.TickMillis32() - mouseDownTime_ER1);
            string[] tagParts = timer_long_click.Tag.ToString().Split('|');
            if (tagParts.Length == 2)
            {
                if (sender != null && elapsed < N1500)
                {
                    if (DoNormalErase != null)
                    {
                        DoNormalErase();
                    }
                }
                else
                {
                    UseStrokeEraser();
                }
            }
            timer_long_click.Tag = "-1";
        }

        private void UseStrokeEraser()
        {
            RegHelperCom.Instance.UseEraseA = true;
        }

        private void swkey_object_eraser_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownTime_ER2 = RegHelperCom.TickMillis32();
            doTimerStart("ER2", mouseDownTime_ER2);
        }

        /// <summary>
        /// Short press raises DoStrokeErase; a long press sets UseEraseA to false through
        /// ReadyNormalEraser.
        /// </summary>
        private void swkey_object_eraser_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (timer_long_click == null)
            {
                return;
            }
            int elapsed = Math.Abs(RegHelperCom.TickMillis32() - mouseDownTime_ER2);
            string[] tagParts = timer_long_click.Tag.ToString().Split('|');
            if (tagParts.Length == 2)
            {
                if (sender != null && elapsed < N1500)
                {
                    if (DoStrokeErase != null)
                    {
                        DoStrokeErase();
                    }
                }
                else
                {
                    ReadyNormalEraser();
                }
            }
            timer_long_click.Tag = "-1";
        }

        private void ReadyNormalEraser()
        {
            RegHelperCom.Instance.UseEraseA = false;
        }

        private void swkey_total_eraser_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownTime_ER4 = RegHelperCom.TickMillis32();
            doTimerStart("ER4", mouseDownTime_ER4);
        }

        /// <summary>
        /// Short press raises DoEraseAll; a long press sets UseEraseC to false.
        /// </summary>
        private void swkey_total_eraser_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (timer_long_click == null)
            {
                return;
            }
            int elapsed = Math.Abs(RegHelperCom.TickMillis32() - mouseDownTime_ER4);
            string[] tagParts = timer_long_click.Tag.ToString().Split('|');
            if (tagParts.Length == 2)
            {
                if (sender != null && elapsed < N1500)
                {
                    if (DoEraseAll != null)
                    {
                        DoEraseAll();
                    }
                }
                else
                {
                    ReadyGenuinEraser();
                }
            }
            timer_long_click.Tag = "-1";
        }

        private void ReadyGenuinEraser()
        {
            RegHelperCom.Instance.UseEraseC = false;
        }

        private void ReadyAllEraser()
        {
            RegHelperCom.Instance.UseEraseC = true;
        }

        private void swkey_real_eraser_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownTime_ER3 = RegHelperCom.TickMillis32();
            doTimerStart("ER3", mouseDownTime_ER3);
        }

        /// <summary>
        /// Short press raises DoRealErase; a long press sets UseEraseC to true.
        /// </summary>
        private void swkey_real_eraser_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (timer_long_click == null)
            {
                return;
            }
            int elapsed = Math.Abs(RegHelperCom.TickMillis32() - mouseDownTime_ER3);
            string[] tagParts = timer_long_click.Tag.ToString().Split('|');
            if (tagParts.Length == 2)
            {
                if (sender != null && elapsed < N1500)
                {
                    if (DoRealErase != null)
                    {
                        DoRealErase();
                    }
                }
                else
                {
                    ReadyAllEraser();
                }
            }
            timer_long_click.Tag = "-1";
        }

        private void rightleft_sendkey_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownTime_SIDE = RegHelperCom.TickMillis32();
            doTimerStart("SIDE", mouseDownTime_SIDE);
        }

        /// <summary>
        /// Short press raises DoMainMenuMove, long press DoSoftkeyBarMove.
        /// </summary>
        private void rightleft_sendkey_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (timer_long_click == null)
            {
                return;
            }
            int elapsed = Math.Abs(RegHelperCom.TickMillis32() - mouseDownTime_SIDE);
            string[] tagParts = timer_long_click.Tag.ToString().Split('|');
            if (tagParts.Length == 2)
            {
                if (sender != null && elapsed < N1500)
                {
                    if (DoMainMenuMove != null)
                    {
                        DoMainMenuMove();
                    }
                }
                else if (DoSoftkeyBarMove != null)
                {
                    DoSoftkeyBarMove();
                }
            }
            timer_long_click.Tag = "-1";
        }

        /// <summary>
        /// Colour presses store their tick in mouseDownTimePT, the field the PT button uses, and
        /// tag the timer "C1" or "C2".
        /// </summary>
        private void swkey_total_color1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownTimePT = RegHelperCom.TickMillis32();
            doTimerStart("C1", mouseDownTimePT);
        }

        /// <summary>
        /// Short press raises DoColor_a, long press DoColor_b.
        /// </summary>
        private void swkey_total_color1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (timer_long_click == null)
            {
                return;
            }
            int elapsed = Math.Abs(RegHelperCom.TickMillis32() - mouseDownTimePT);
            string[] tagParts = timer_long_click.Tag.ToString().Split('|');
            if (tagParts.Length == 2)
            {
                if (sender != null && elapsed < N1500)
                {
                    if (DoColor_a != null)
                    {
                        DoColor_a();
                    }
                }
                else if (DoColor_b != null)
                {
                    DoColor_b();
                }
            }
            timer_long_click.Tag = "-1";
        }

        private void swkey_total_color2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownTimePT = RegHelperCom.TickMillis32();
            doTimerStart("C2", mouseDownTimePT);
        }

        /// <summary>
        /// Short press raises DoColor_c, long press DoColor_d.
        /// </summary>
        private void swkey_total_color2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (timer_long_click == null)
            {
                return;
            }
            int elapsed = Math.Abs(RegHelperCom.TickMillis32() - mouseDownTimePT);
            string[] tagParts = timer_long_click.Tag.ToString().Split('|');
            if (tagParts.Length == 2)
            {
                if (sender != null && elapsed < N1500)
                {
                    if (DoColor_c != null)
                    {
                        DoColor_c();
                    }
                }
                else if (DoColor_d != null)
                {
                    DoColor_d();
                }
            }
            timer_long_click.Tag = "-1";
        }

        #endregion

        #region ペン状態

        /// <summary>
        /// Switches the shared editing state to Ink with the Pen brush, then refreshes the
        /// indicators. changePenState returns early until RegHelperCom reports that loading is
        /// complete.
        /// </summary>
        private void rdoFuncPenNormal_Click(object sender, RoutedEventArgs e)
        {
            RegHelperCom.Instance.EditingMode = InkCanvasEditingMode.Ink;
            RegHelperCom.MainPaletteBrushType = MyBrushTypes.Pen;
            changePenState(false);
        }

        /// <summary>
        /// Without bForce it does nothing until isLoadCompleted is set. It passes
        /// onChangePenState_F to CallBackCom on each run. Then, in Ink or InkAndGesture mode, it
        /// sets the indicators for MainPaletteBrushType; any other brush type only clears the
        /// eraser highlights.
        /// </summary>
        public void changePenState(bool bForce = false)
        {
            if (RegHelperCom.Instance != null)
            {
                if (!bForce && !RegHelperCom.Instance.isLoadCompleted)
                {
                    return;
                }
                CallBackCom.OnChangePenState(new CallBackCom.OnChangePenStateHandler(onChangePenState_F));
                if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink || RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.InkAndGesture)
                {
                    switch (RegHelperCom.MainPaletteBrushType)
                    {
                        case MyBrushTypes.Pen:
                            changeStateAndStroyboard1();
                            break;
                        case MyBrushTypes.Calligraphy:
                            changeStateAndStroyboard2();
                            grdHighlightPen.Visibility = Visibility.Collapsed;
                            grdCalligraphyPen.Visibility = Visibility.Visible;
                            break;
                        case MyBrushTypes.Highlighter:
                            changeStateAndStroyboard3();
                            grdHighlightPen.Visibility = Visibility.Visible;
                            grdCalligraphyPen.Visibility = Visibility.Collapsed;
                            break;
                        default:
                            eraseSelOff();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Callback target: 1, 2 and 3 run changeStateAndStroyboard1, 2 and 3, and other values are
        /// ignored.
        /// </summary>
        private void onChangePenState_F(int i)
        {
            switch (i)
            {
                case 1:
                    changeStateAndStroyboard1();
                    break;
                case 2:
                    changeStateAndStroyboard2();
                    break;
                case 3:
                    changeStateAndStroyboard3();
                    break;
            }
        }

        /// <summary>
        /// Each changeStateAndStroyboardN clears the eraser highlights, raises LatestPenBrush(N)
        /// and leaves exactly one pen indicator on: 1 normal, 2 calligraphy, 3 highlighter. The
        /// second eraseSelOff repeats the clear after the LatestPenBrush handlers have run.
        /// </summary>
        public void changeStateAndStroyboard3()
        {
            eraseSelOff();
            if (LatestPenBrush != null)
            {
                LatestPenBrush(3);
            }
            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure_IsThreeState = false;
            rdoFuncPenHighlight_IsDefault = true;
            eraseSelOff();
        }

        public void changeStateAndStroyboard2()
        {
            eraseSelOff();
            if (LatestPenBrush != null)
            {
                LatestPenBrush(2);
            }
            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure_IsThreeState = true;
            rdoFuncPenHighlight_IsDefault = false;
            eraseSelOff();
        }

        public void changeStateAndStroyboard1()
        {
            eraseSelOff();
            if (LatestPenBrush != null)
            {
                LatestPenBrush(1);
            }
            rdoFuncPenNormal.IsThreeState = true;
            rdoFuncPenPressure_IsThreeState = false;
            rdoFuncPenHighlight_IsDefault = false;
            eraseSelOff();
        }

        /// <summary>
        /// Returns both the object eraser and the normal eraser buttons to their plain images.
        /// </summary>
        public void eraseSelOff()
        {
            swkey_object_eraser_hv.Visibility = Visibility.Collapsed;
            swkey_object_eraser.Visibility = Visibility.Visible;
            swkey_nomal2_eraser_hv.Visibility = Visibility.Collapsed;
            swkey_nomal2_eraser.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Selecting the custom colour entry raises EvtFlushStrokesAll.
        /// </summary>
        private void rdoColorSelect_Click(object sender, RoutedEventArgs e)
        {
            if (EvtFlushStrokesAll != null)
            {
                EvtFlushStrokesAll();
            }
        }

        /// <summary>
        /// Sets only the indicator for the given brush and leaves the others as they are. Brush
        /// types other than these three change nothing.
        /// </summary>
        public void setFirstPenBrush(MyBrushTypes MainPaletteBrushType)
        {
            if (MainPaletteBrushType == MyBrushTypes.Pen)
            {
                rdoFuncPenNormal.IsChecked = true;
                return;
            }
            if (MainPaletteBrushType == MyBrushTypes.Calligraphy)
            {
                rdoFuncPenPressure_IsThreeState = true;
                return;
            }
            if (MainPaletteBrushType == MyBrushTypes.Highlighter)
            {
                rdoFuncPenHighlight_IsDefault = true;
            }
        }

        public void changeEtcState()
        {
        }

        /// <summary>
        /// Resets the eraser images to plain, then turns on exactly one pen indicator for Pen,
        /// Calligraphy or Highlighter. Other brush types leave the pen indicators untouched.
        /// </summary>
        public void setBrushType(MyBrushTypes MainPaletteBrushType)
        {
            swkey_real_eraser.Visibility = Visibility.Visible;
            swkey_object_eraser_hv.Visibility = Visibility.Collapsed;
            swkey_object_eraser.Visibility = Visibility.Visible;
            swkey_nomal2_eraser_hv.Visibility = Visibility.Collapsed;
            swkey_nomal2_eraser.Visibility = Visibility.Visible;
            switch (MainPaletteBrushType)
            {
                case MyBrushTypes.Pen:
                    rdoFuncPenNormal.IsThreeState = true;
                    rdoFuncPenPressure_IsThreeState = false;
                    rdoFuncPenHighlight_IsDefault = false;
                    break;
                case MyBrushTypes.Calligraphy:
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure_IsThreeState = true;
                    rdoFuncPenHighlight_IsDefault = false;
                    break;
                case MyBrushTypes.Highlighter:
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure_IsThreeState = false;
                    rdoFuncPenHighlight_IsDefault = true;
                    break;
            }
        }

        /// <summary>
        /// erase_type is compared as text. Every value other than "4" first clears the pen
        /// indicators. Then "0.5", "1" and "1.5" highlight the normal eraser, "2" the object
        /// eraser, and "3" clears both. "5" restores the pen indicator through setBrushType when
        /// the editing mode is Ink. Unlisted values only clear.
        /// </summary>
        public void rtbPenCheckedFalse(string erase_type)
        {
            if (erase_type != "4")
            {
                rdoFuncPenNormal.IsThreeState = false;
                rdoFuncPenPressure_IsThreeState = false;
                rdoFuncPenHighlight_IsDefault = false;
            }
            switch (erase_type)
            {
                case "0.5":
                case "1":
                case "1.5":
                    swkey_nomal2_eraser_hv.Visibility = Visibility.Visible;
                    swkey_nomal2_eraser.Visibility = Visibility.Collapsed;
                    swkey_object_eraser_hv.Visibility = Visibility.Collapsed;
                    swkey_object_eraser.Visibility = Visibility.Visible;
                    break;
                case "2":
                    swkey_object_eraser_hv.Visibility = Visibility.Visible;
                    swkey_object_eraser.Visibility = Visibility.Collapsed;
                    swkey_nomal2_eraser_hv.Visibility = Visibility.Collapsed;
                    swkey_nomal2_eraser.Visibility = Visibility.Visible;
                    break;
                case "3":
                    swkey_object_eraser_hv.Visibility = Visibility.Collapsed;
                    swkey_object_eraser.Visibility = Visibility.Visible;
                    swkey_nomal2_eraser_hv.Visibility = Visibility.Collapsed;
                    swkey_nomal2_eraser.Visibility = Visibility.Visible;
                    break;
                case "5":
                    if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                    {
                        setBrushType(RegHelperCom.MainPaletteBrushType);
                    }
                    break;
            }
        }

        /// <summary>
        /// True highlights the object eraser, and false restores its plain image. The normal eraser
        /// is left untouched.
        /// </summary>
        public void setRdoEraseObjectChecked(bool p)
        {
            if (p)
            {
                swkey_object_eraser_hv.Visibility = Visibility.Visible;
                swkey_object_eraser.Visibility = Visibility.Collapsed;
                return;
            }
            swkey_object_eraser.Visibility = Visibility.Visible;
            swkey_object_eraser_hv.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Clears all three pen indicators, then sets the one named by control name to v; true also
        /// clears the eraser highlights. An unknown name leaves all three off.
        /// </summary>
        public void rdoCheckProcess(string p, bool v)
        {
            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure_IsThreeState = false;
            rdoFuncPenHighlight_IsDefault = false;
            if (p == "rdoFuncPenNormal")
            {
                rdoFuncPenNormal.IsThreeState = v;
                if (v)
                {
                    eraseSelOff();
                }
            }
            else if (p == "rdoFuncPenPressure")
            {
                rdoFuncPenPressure_IsThreeState = v;
                if (v)
                {
                    eraseSelOff();
                }
            }
            else if (p == "rdoFuncPenHighlight")
            {
                rdoFuncPenHighlight_IsDefault = v;
                if (v)
                {
                    eraseSelOff();
                }
            }
        }

        public void lineTypeUnselect()
        {
        }

        /// <summary>
        /// Stores the capture flag in chkScreenCapture.IsThreeState, which the window-mode button
        /// reads to pick its actions. Turning capture off also unchecks the pen buttons.
        /// </summary>
        public void doChkScreenCaptureProcess(bool bCapture)
        {
            chkScreenCapture.IsThreeState = bCapture;
            if (!bCapture)
            {
                rdoFuncPenNormal.IsChecked = false;
                rdoFuncPenPressure_IsThreeState = false;
                rdoFuncPenHighlight_IsDefault = false;
            }
        }

        /// <summary>
        /// When forced, it clears the pen indicators, thicknesses 2–4 and the colour selections,
        /// then returns. Otherwise the pen indicators clear outside Ink mode. In Select mode with
        /// the UClass box hidden, it also plays sbPenNoSelectEdit and clears the erasers. In WINDOW
        /// mode, thicknesses 2–4 and the colours clear too.
        /// </summary>
        public void procSbPenNoSelect(bool bForce = false)
        {
            if (bForce)
            {
                rdoFuncPenNormal.IsThreeState = false;
                rdoFuncPenPressure_IsThreeState = false;
                rdoFuncPenHighlight_IsDefault = false;
                rdoThickness2.IsChecked = false;
                rdoThickness3.IsChecked = false;
                rdoThickness4.IsChecked = false;
                rdoColor1_IsChecked = false;
                rdoColor2_IsChecked = false;
                rdoColorSelect.IsChecked = false;
                return;
            }
            if (RegHelperCom.Instance.EditingMode != InkCanvasEditingMode.Ink)
            {
                rdoFuncPenNormal.IsThreeState = false;
                rdoFuncPenPressure_IsThreeState = false;
                rdoFuncPenHighlight_IsDefault = false;
            }
            InkCanvasEditingMode editingMode = RegHelperCom.Instance.EditingMode;
            if (editingMode == InkCanvasEditingMode.Select && stpUClassBox.Visibility != Visibility.Visible)
            {
                myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                rdoFuncPenNormal.IsChecked = false;
                rdoFuncPenPressure_IsThreeState = false;
                rdoFuncPenHighlight_IsDefault = false;
                myStoryboardTmp.Begin(this);
                eraseSelOff();
            }
            if (RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.WINDOW)
            {
                rdoThickness2.IsChecked = false;
                rdoThickness3.IsChecked = false;
                rdoThickness4.IsChecked = false;
                rdoColor1_IsChecked = false;
                rdoColor2_IsChecked = false;
                rdoColorSelect.IsChecked = false;
            }
        }

        public void setChkMultiTouchEnable(bool p)
        {
            chkMultiTouch.IsThreeState = p;
        }

        public void doIsSimpleSelectingMode()
        {
        }

        /// <summary>
        /// IsOnCustomColor is true only while PenColorCmd.Execute runs, so code reached from that
        /// command can tell a picker colour from other colour changes. The shared DrawingAttributes
        /// colour is set first.
        /// </summary>
        private void customColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            DrawingAttributes.Color = e.NewValue;
            RegHelperCom.Instance.IsOnCustomColor = true;
            ValdeFen.Commands.PenColorCmd.Execute(e.NewValue, this);
            RegHelperCom.Instance.IsOnCustomColor = false;
        }

        #endregion

        #region 色

        /// <summary>
        /// Indices 1 and 4 light slot 1, and indices 3 and 5 light slot 2. Any other index, 2
        /// included, selects the custom entry and clears both slots. If the slot's presentation
        /// brush differs from the index's colour (DynamicColorN in dynamic mode; Red, DodgerBlue,
        /// White or Black otherwise), that slot's UseSoftkeyCrossColor flag is flipped and its
        /// brush re-notified.
        /// </summary>
        public void setColorIndex(int idx)
        {
            var reg = RegHelperCom.Instance;
            if (reg.DynamicColorMode)
            {
                rdoColorSelect.IsChecked = false;
                switch (idx)
                {
                    case 1:
                        rdoColor1_IsChecked = true;
                        if (reg.DynamicColorPresentation1Brush.Color != reg.DynamicColor1)
                        {
                            reg.UseSoftkeyCrossColor1 = !reg.UseSoftkeyCrossColor1;
                            reg.Notify("DynamicColorPresentation1Brush");
                        }
                        break;
                    case 3:
                        rdoColor2_IsChecked = true;
                        if (reg.DynamicColorPresentation2Brush.Color != reg.DynamicColor3)
                        {
                            reg.UseSoftkeyCrossColor2 = !reg.UseSoftkeyCrossColor2;
                            reg.Notify("DynamicColorPresentation2Brush");
                        }
                        break;
                    case 4:
                        rdoColor1_IsChecked = true;
                        // Example: when index 4 arrives while slot 1 presents DynamicColor1, the
                        // colours compare unequal, so UseSoftkeyCrossColor1 flips.
                        if (reg.DynamicColorPresentation1Brush.Color != reg.DynamicColor4)
                        {
                            reg.UseSoftkeyCrossColor1 = !reg.UseSoftkeyCrossColor1;
                            reg.Notify("DynamicColorPresentation1Brush");
                        }
                        break;
                    case 5:
                        rdoColor2_IsChecked = true;
                        if (reg.DynamicColorPresentation2Brush.Color != reg.DynamicColor5)
                        {
                            reg.UseSoftkeyCrossColor2 = !reg.UseSoftkeyCrossColor2;
                            reg.Notify("DynamicColorPresentation2Brush");
                        }
                        break;
                    default:
                        rdoColorSelect.IsChecked = true;
                        rdoColor1_IsChecked = false;
                        rdoColor2_IsChecked = false;
                        break;
                }
                return;
            }

            // Fixed palette when dynamic colours are off: Red and White share slot 1, and
            // DodgerBlue and Black share slot 2.
            rdoColorSelect.IsChecked = false;
            switch (idx)
            {
                case 1:
                    rdoColor1_IsChecked = true;
                    if (reg.DynamicColorPresentation1Brush.Color != Colors.Red)
                    {
                        reg.UseSoftkeyCrossColor1 = !reg.UseSoftkeyCrossColor1;
                        reg.Notify("DynamicColorPresentation1Brush");
                    }
                    break;
                case 3:
                    rdoColor2_IsChecked = true;
                    if (reg.DynamicColorPresentation2Brush.Color != Colors.DodgerBlue)
                    {
                        reg.UseSoftkeyCrossColor2 = !reg.UseSoftkeyCrossColor2;
                        reg.Notify("DynamicColorPresentation2Brush");
                    }
                    break;
                case 4:
                    rdoColor1_IsChecked = true;
                    if (reg.DynamicColorPresentation1Brush.Color != Colors.White)
                    {
                        reg.UseSoftkeyCrossColor1 = !reg.UseSoftkeyCrossColor1;
                        reg.Notify("DynamicColorPresentation1Brush");
                    }
                    break;
                case 5:
                    rdoColor2_IsChecked = true;
                    if (reg.DynamicColorPresentation2Brush.Color != Colors.Black)
                    {
                        reg.UseSoftkeyCrossColor2 = !reg.UseSoftkeyCrossColor2;
                        reg.Notify("DynamicColorPresentation2Brush");
                    }
                    break;
                default:
                    rdoColorSelect.IsChecked = true;
                    rdoColor1_IsChecked = false;
                    rdoColor2_IsChecked = false;
                    break;
            }
        }

        /// <summary>
        /// Same slot mapping as setColorIndex, keyed by colour: in dynamic mode DynamicColor1 and 4
        /// map to slot 1 and DynamicColor3 and 5 to slot 2. Any other colour selects the custom
        /// entry. Both presentation brushes are notified first, so bound views refresh even when
        /// nothing else changes.
        /// </summary>
        public void setColor(Color c)
        {
            var reg = RegHelperCom.Instance;
            reg.Notify("DynamicColorPresentation1Brush");
            reg.Notify("DynamicColorPresentation2Brush");
            if (reg.DynamicColorMode)
            {
                rdoColorSelect.IsChecked = false;
                if (c == reg.DynamicColor1)
                {
                    rdoColor1_IsChecked = true;
                    if (reg.DynamicColorPresentation1Brush.Color != c)
                    {
                        reg.UseSoftkeyCrossColor1 = !reg.UseSoftkeyCrossColor1;
                        reg.Notify("DynamicColorPresentation1Brush");
                    }
                }
                else if (c == reg.DynamicColor3)
                {
                    rdoColor2_IsChecked = true;
                    if (reg.DynamicColorPresentation2Brush.Color != c)
                    {
                        reg.UseSoftkeyCrossColor2 = !reg.UseSoftkeyCrossColor2;
                        reg.Notify("DynamicColorPresentation2Brush");
                    }
                }
                else if (c == reg.DynamicColor4)
                {
                    rdoColor1_IsChecked = true;
                    if (reg.DynamicColorPresentation1Brush.Color != c)
                    {
                        reg.UseSoftkeyCrossColor1 = !reg.UseSoftkeyCrossColor1;
                        reg.Notify("DynamicColorPresentation1Brush");
                    }
                }
                else if (c == reg.DynamicColor5)
                {
                    rdoColor2_IsChecked = true;
                    if (reg.DynamicColorPresentation2Brush.Color != c)
                    {
                        reg.UseSoftkeyCrossColor2 = !reg.UseSoftkeyCrossColor2;
                        reg.Notify("DynamicColorPresentation2Brush");
                    }
                }
                else
                {
                    rdoColorSelect.IsChecked = true;
                    rdoColor1_IsChecked = false;
                    rdoColor2_IsChecked = false;
                }
            }
            else
            {
                rdoColorSelect.IsChecked = false;
                // Tested in the order DodgerBlue, Red, White, Black. If two of these colours were
                // ever equal, the first match would win.
                if (c == Colors.DodgerBlue)
                {
                    rdoColor2_IsChecked = true;
                    if (reg.DynamicColorPresentation2Brush.Color != Colors.DodgerBlue)
                    {
                        reg.UseSoftkeyCrossColor2 = !reg.UseSoftkeyCrossColor2;
                        reg.Notify("DynamicColorPresentation2Brush");
                    }
                }
                else if (c == Colors.Red)
                {
                    rdoColor1_IsChecked = true;
                    if (reg.DynamicColorPresentation1Brush.Color != Colors.Red)
                    {
                        reg.UseSoftkeyCrossColor1 = !reg.UseSoftkeyCrossColor1;
                        reg.Notify("DynamicColorPresentation1Brush");
                    }
                }
                else if (c == Colors.White)
                {
                    rdoColor1_IsChecked = true;
                    if (reg.DynamicColorPresentation1Brush.Color != Colors.White)
                    {
                        reg.UseSoftkeyCrossColor1 = !reg.UseSoftkeyCrossColor1;
                        reg.Notify("DynamicColorPresentation1Brush");
                    }
                }
                else if (c == Colors.Black)
                {
                    rdoColor2_IsChecked = true;
                    if (reg.DynamicColorPresentation2Brush.Color != Colors.Black)
                    {
                        reg.UseSoftkeyCrossColor2 = !reg.UseSoftkeyCrossColor2;
                        reg.Notify("DynamicColorPresentation2Brush");
                    }
                }
                else
                {
                    rdoColorSelect.IsChecked = true;
                    rdoColor1_IsChecked = false;
                    rdoColor2_IsChecked = false;
                }
            }
        }

        public void setCircleColor(Color c)
        {
        }

        /// <summary>
        /// Only re-notifies both presentation brushes; isDefault is not read.
        /// </summary>
        public void changeColorStyle(bool isDefault)
        {
            RegHelperCom.Instance.Notify("DynamicColorPresentation1Brush");
            RegHelperCom.Instance.Notify("DynamicColorPresentation2Brush");
        }

        /// <summary>
        /// Clears both colour slots, the custom entry and all six thickness buttons. SetBoardMode
        /// calls it when entering WINDOW mode.
        /// </summary>
        private void noSelectPenColorAndThickness()
        {
            rdoColorSelect.IsChecked = false;
            rdoColorSelect.IsChecked = false;
            rdoColor1_IsChecked = false;
            rdoColor2_IsChecked = false;
            rdoThickness1.IsChecked = false;
            rdoThickness2.IsChecked = false;
            rdoThickness3.IsChecked = false;
            rdoThickness4.IsChecked = false;
            rdoThickness5.IsChecked = false;
            rdoThickness6.IsChecked = false;
        }

        #endregion

        #region 太さ

        /// <summary>
        /// p = 0 unchecks every thickness button. Otherwise it scrolls scrollViewer1 so the
        /// button's page is in view: 1–2 give page 0, 3 page 1, 4 page 2, and 5–6 page 3. The
        /// offset is page × ActualWidth / 3. Example: ActualWidth 900 and p = 4 give 2 × 300 = 600.
        /// Values above 6 give page 0.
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
            int page = 0;
            double toOffset = 0d;
            double fromOffset = scrollViewer1.HorizontalOffset;
            // A wrapPanel taller than 100 has wrapped onto more rows. In BOARD mode the layout is
            // refreshed first, in case the height is stale.
            if (MAIN_BODY_HEIGHT100 < wrapPanel.ActualHeight && RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.BOARD)
            {
                wrapPanel.UpdateLayout();
            }
            // If the panel is still taller, then outside WINDOW mode it is forced into one row and
            // laid out again. Its height becomes the first child's height and its width the first
            // child's width times (Count + 2), both times ratioX. In WINDOW mode the offset stays
            // 0.
            if (MAIN_BODY_HEIGHT100 < wrapPanel.ActualHeight)
            {
                toOffset = 0d;
                if (RegHelperCom.Instance.CurrentWindowMode != MYBOARD_MODE.WINDOW)
                {
                    // Example: ten children 80 wide with ratioX 1 give a width of 80 × 12 = 960.
                    wrapPanel.Height = wrapPanel.Children[0].DesiredSize.Height * RegHelperCom.ratioX;
                    wrapPanel.Width = wrapPanel.Children[0].DesiredSize.Width * (wrapPanel.Children.Count + 2) * RegHelperCom.ratioX;
                    wrapPanel.UpdateLayout();
                    wrapPanel.InvalidateMeasure();
                    wrapPanel.InvalidateArrange();
                    wrapPanel.InvalidateVisual();
                    switch (p)
                    {
                        case 1:
                        case 2:
                            page = 0;
                            break;
                        case 3:
                            page = 1;
                            break;
                        case 4:
                            page = 2;
                            break;
                        case 5:
                            page = 3;
                            break;
                        case 6:
                            page = 3;
                            break;
                    }
                    toOffset = page * (scrollViewer1.ActualWidth / 3d);
                }
            }
            else
            {
                switch (p)
                {
                    case 1:
                    case 2:
                        page = 0;
                        break;
                    case 3:
                        page = 1;
                        break;
                    case 4:
                        page = 2;
                        break;
                    case 5:
                        page = 3;
                        break;
                    case 6:
                        page = 3;
                        break;
                }
                toOffset = page * (scrollViewer1.ActualWidth / 3d);
            }
            // Animates over 0.1 s only when the control is visible and no size change is in
            // progress. HoldEnd keeps the final offset, and Compose joins any running scroll
            // animation. Otherwise the offset is set at once through setFastHorzontalOffset.
            if (!onScrollViewerSizeChanged && this.IsVisible)
            {
                DoubleAnimation animation = new DoubleAnimation(fromOffset, toOffset, new Duration(TimeSpan.FromSeconds(0.1)), FillBehavior.HoldEnd);
                scrollViewer1.BeginAnimation(MyScrollViewer.MyHorizontalOffsetProperty, animation, HandoffBehavior.Compose);
                return;
            }
            scrollViewer1.setFastHorzontalOffset(toOffset);
        }

        /// <summary>
        /// The flag around pageCountInit makes the re-scroll after a resize jump instead of
        /// animate. Nothing is done before Loaded.
        /// </summary>
        private void scrollViewer1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            onScrollViewerSizeChanged = true;
            if (this.IsLoaded)
            {
                pageCountInit(-1);
            }
            onScrollViewerSizeChanged = false;
        }

        /// <summary>
        /// Only -1 does anything: it re-scrolls to the thickness index that PowerInkWindow reports.
        /// </summary>
        private void pageCountInit(int page_idx = -1)
        {
            if (page_idx == -1)
            {
                doPenThickNess(PowerInkWindow.Instance.getPenthicknessIndex());
            }
        }

        /// <summary>
        /// Checks the button for 1–6; other values change nothing, and the other buttons are not
        /// unchecked here.
        /// </summary>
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

        #endregion

        #region 配置

        /// <summary>
        /// Centres X and docks Y at the bottom of the screen through the TranslateTransform at
        /// index 3 of the RenderTransform group; any other layout throws on the casts. X = (SWidth
        /// − 1356 × scaleFactorH × ratio × subScale) / 2, which gives (1920 − 1356) / 2 = 282 when
        /// all factors are 1. Y subtracts btnF6's height in modes 1 and 4 and the 100-unit body
        /// otherwise, then subtracts Margin.Bottom in window mode, or adds it in resize mode.
        /// Returns the transform.
        /// </summary>
        public TranslateTransform ShowAutoRange()
        {
            TransformGroup group = (TransformGroup)this.RenderTransform;
            TranslateTransform trans = (TranslateTransform)group.Children[3];
            var reg = RegHelperCom.Instance;
            trans.X = (reg.SWidth - MAIN_BODY_WIDTH1356 * scaleFactorH * reg.MenuSizeRatio2018Sft * subScale) / 2d;
            if (AlignMode == 4 || AlignMode == 1)
            {
                if (isWindowMode)
                {
                    if (RegHelperCom.isResizeMode)
                    {
                        doTransY_AnimationStoryboard(trans, reg.SHeight - btnF6.Height * reg.MenuSizeRatio2018Sft * subScale + Margin.Bottom);
                    }
                    else
                    {
                        doTransY_AnimationStoryboard(trans, reg.SHeight - btnF6.Height * reg.MenuSizeRatio2018Sft * subScale - Margin.Bottom);
                    }
                }
                else
                {
                    doTransY_AnimationStoryboard(trans, reg.SHeight - btnF6.Height * reg.MenuSizeRatio2018Sft * subScale);
                }
            }
            else if (isWindowMode)
            {
                doTransY_AnimationStoryboard(trans, reg.SHeight - MAIN_BODY_HEIGHT100 * reg.MenuSizeRatio2018Sft * subScale - Margin.Bottom);
            }
            else
            {
                // Example: SHeight 1080 with all factors 1 puts Y at 1080 − 100 = 980 outside
                // window mode.
                doTransY_AnimationStoryboard(trans, reg.SHeight - MAIN_BODY_HEIGHT100 * reg.MenuSizeRatio2018Sft * subScale);
            }
            return trans;
        }

        /// <summary>
        /// Raises DoMainArrayByPoint when it has a subscriber.
        /// </summary>
        public void setArrayPoint()
        {
            if (DoMainArrayByPoint != null)
            {
                DoMainArrayByPoint();
            }
        }

        /// <summary>
        /// p = 2 and every other value both dock the bar at the bottom. After the first placement,
        /// p = 2 restyles the bar according to whether btnHideThisToLeft or btnF6 is visible (mode
        /// 3 or 1). Other values turn modes 1 and 4 into 4. The first call in the process sets X
        /// and Y directly; later calls finish with ShowAutoRange, which recomputes both.
        /// UpdateLayout runs first so ActualWidth is current.
        /// </summary>
        public void setArray(int p)
        {
            bool needAutoRange = false;
            this.UpdateLayout();
            TransformGroup group = (TransformGroup)this.RenderTransform;
            TranslateTransform trans = (TranslateTransform)group.Children[3];
            var reg = RegHelperCom.Instance;
            Storyboard sb;
            if (p == 2)
            {
                // Skipped on the first placement, so the first docking keeps the mode it already
                // has.
                if (!bFirstMoveTo)
                {
                    if (btnHideThisToLeft.IsVisible)
                    {
                        sb = (Storyboard)this.Resources["sbF6maxed"];
                        sb.Begin(this);
                        AlignMode = 3;
                    }
                    else if (btnF6.IsVisible)
                    {
                        sb = (Storyboard)this.Resources["sbF6mined"];
                        sb.Begin(this);
                        AlignMode = 1;
                    }
                }
                // Before layout ActualWidth is 0, so the 1356 constant is used for centring
                // instead.
                if (this.ActualWidth == 0d)
                {
                    trans.X = (reg.SWidth - MAIN_BODY_WIDTH1356 * scaleFactorH * reg.MenuSizeRatio2018Sft * subScale) / 2d;
                }
                else
                {
                    trans.X = (reg.SWidth - this.ActualWidth * scaleFactorH * reg.MenuSizeRatio2018Sft * subScale) / 2d;
                }
                if (bFirstMoveTo)
                {
                    bFirstMoveTo = false;
                    if (isWindowMode)
                    {
                        doTransY_AnimationStoryboard(trans, reg.SHeight - MAIN_BODY_HEIGHT100 * reg.MenuSizeRatio2018Sft * subScale - Margin.Bottom);
                    }
                    else
                    {
                        doTransY_AnimationStoryboard(trans, reg.SHeight - MAIN_BODY_HEIGHT100 * reg.MenuSizeRatio2018Sft * subScale);
                    }
                }
                else
                {
                    needAutoRange = true;
                }
                nLatestSettingPos = 2;
                bSetedArray_1or2 = true;
            }
            else
            {
                // Only modes 1 and 4 are restyled here, and mode 1 becomes 4.
                if (!bFirstMoveTo && (AlignMode == 1 || AlignMode == 4))
                {
                    sb = (Storyboard)this.Resources["sbF6mined"];
                    sb.Begin(this);
                    AlignMode = 4;
                }
                if (AlignMode == 4 || AlignMode == 1)
                {
                    if (isWindowMode)
                    {
                        doTransY_AnimationStoryboard(trans, reg.SHeight - btnF6.Height * reg.MenuSizeRatio2018Sft * subScale - Margin.Bottom);
                    }
                    else
                    {
                        doTransY_AnimationStoryboard(trans, reg.SHeight - btnF6.Height * reg.MenuSizeRatio2018Sft * subScale);
                    }
                }
                else if (isWindowMode)
                {
                    doTransY_AnimationStoryboard(trans, reg.SHeight - MAIN_BODY_HEIGHT100 * reg.MenuSizeRatio2018Sft * subScale - Margin.Bottom);
                }
                else
                {
                    doTransY_AnimationStoryboard(trans, reg.SHeight - MAIN_BODY_HEIGHT100 * reg.MenuSizeRatio2018Sft * subScale);
                }
                if (bFirstMoveTo)
                {
                    bFirstMoveTo = false;
                    trans.X = (reg.SWidth - MAIN_BODY_WIDTH1356 * scaleFactorH * reg.MenuSizeRatio2018Sft * subScale) / 2d;
                }
                else
                {
                    needAutoRange = true;
                }
                nLatestSettingPos = 1;
                bSetedArray_1or2 = true;
            }
            // Deferred to the end, so ShowAutoRange sees the mode chosen above.
            if (needAutoRange)
            {
                ShowAutoRange();
            }
        }

        /// <summary>
        /// A target equal to the last one does nothing, except that with state false it is
        /// reapplied directly. Until two distinct targets have been set while visible, Y is
        /// assigned at once; from then on it animates from the current Y over 0.1 s. Example: a
        /// first visible target of 980 sets Y and state false, the next target of 940 sets Y and
        /// state true, and the target after that animates.
        /// </summary>
        private void doTransY_AnimationStoryboard(TranslateTransform trans, double afterTransY)
        {
            if (dToTransY != afterTransY)
            {
                dToTransY = afterTransY;
                if (bTrnasY_Experience != true)
                {
                    // While the control is hidden the state does not advance, so placements made
                    // before the bar is shown do not count toward enabling animation.
                    trans.Y = afterTransY;
                    if (this.IsVisible)
                    {
                        if (!bTrnasY_Experience.HasValue)
                        {
                            bTrnasY_Experience = false;
                        }
                        else
                        {
                            bTrnasY_Experience = true;
                        }
                    }
                }
                else
                {
                    // HandoffBehavior.Compose joins a Y animation already running instead of
                    // replacing it outright.
                    DoubleAnimation animation = new DoubleAnimation(trans.Y, afterTransY, new Duration(TimeSpan.FromSeconds(0.1)), FillBehavior.HoldEnd);
                    trans.BeginAnimation(TranslateTransform.YProperty, animation, HandoffBehavior.Compose);
                }
            }
            else if (bTrnasY_Experience == false)
            {
                trans.Y = afterTransY;
            }
        }

        public void On_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void SetConfButtonCheck(bool is_chkeck)
        {
        }

        /// <summary>
        /// IsEnabled and hit testing move together, so a disabled page-list button also ignores
        /// input.
        /// </summary>
        public void setPageList(bool p)
        {
            btnPageList.IsEnabled = p;
            btnPageList.IsHitTestVisible = p;
        }

        /// <summary>
        /// Pressing the special button raises ShowPopup when it has a subscriber.
        /// </summary>
        private void btnSpecialButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ShowPopup != null)
            {
                ShowPopup();
            }
        }

        public void setScaleFactorH(double s)
        {
            scaleFactorH = 1d;
        }

        /// <summary>
        /// WINDOW sets isWindowMode, plays sbModeWindows, clears the pen, eraser, colour and
        /// thickness selection, re-docks, and hides chkMultiTouch while it is three-state. BOARD
        /// and PRESENTATION clear isWindowMode, play their storyboards, re-dock and show
        /// chkMultiTouch. BOARD also plays sbLeft5 when the brush is none of Pen, Calligraphy or
        /// Highlighter.
        /// </summary>
        public void SetBoardMode(MYBOARD_MODE mYBOARD_MODE)
        {
            switch (mYBOARD_MODE)
            {
                case MYBOARD_MODE.WINDOW:
                    isWindowMode = true;
                    Margin = new Thickness(0d, 0d, 0d, 0d);
                    myStoryboardTmp = (Storyboard)this.Resources["sbModeWindows"];
                    myStoryboardTmp.Begin(this);
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure_IsThreeState = false;
                    rdoFuncPenHighlight_IsDefault = false;
                    eraseSelOff();
                    noSelectPenColorAndThickness();
                    showBottomAlign();
                    if (chkMultiTouch.IsThreeState)
                    {
                        chkMultiTouch.Visibility = Visibility.Collapsed;
                    }
                    break;
                case MYBOARD_MODE.BOARD:
                    isWindowMode = false;
                    myStoryboardTmp = (Storyboard)this.Resources["sbModeBoard"];
                    myStoryboardTmp.Begin(this);
                    if (RegHelperCom.MainPaletteBrushType != MyBrushTypes.Pen && RegHelperCom.MainPaletteBrushType != MyBrushTypes.Calligraphy && RegHelperCom.MainPaletteBrushType != MyBrushTypes.Highlighter)
                    {
                        myStoryboardTmp = (Storyboard)this.Resources["sbLeft5"];
                        myStoryboardTmp.Begin(this);
                    }
                    showBottomAlign();
                    chkMultiTouch.Visibility = Visibility.Visible;
                    break;
                case MYBOARD_MODE.PRESENTATION:
                    isWindowMode = false;
                    myStoryboardTmp = (Storyboard)this.Resources["sbModePresentation"];
                    myStoryboardTmp.Begin(this);
                    showBottomAlign();
                    chkMultiTouch.Visibility = Visibility.Visible;
                    break;
            }
        }

        /// <summary>
        /// If visible, the control is hidden while it is rearranged, with WinForms DoEvents pumping
        /// the thread's pending messages between steps, and shown again afterwards. The order sets
        /// the final state: pos 3 ends with showMaxF6 (AlignMode 3), and any other value ends with
        /// showLeftAlignSmall (AlignMode 4).
        /// </summary>
        public void setAlignModeAuto(int pos)
        {
            bool wasVisible = false;
            if (pos == 3)
            {
                if (this.IsVisible)
                {
                    this.Visibility = Visibility.Collapsed;
                    Forms.Application.DoEvents();
                    wasVisible = true;
                }
                showLeftAlignSmall();
                Forms.Application.DoEvents();
                showMaxF6();
                if (wasVisible)
                {
                    this.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (this.IsVisible)
                {
                    this.Visibility = Visibility.Collapsed;
                    Forms.Application.DoEvents();
                    wasVisible = true;
                }
                showMaxF6();
                Forms.Application.DoEvents();
                showLeftAlignSmall();
                if (wasVisible)
                {
                    this.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Collapses the bar to its small docked form and records that it is no longer in the
        /// bigger state.
        /// </summary>
        private void btnHideThisToLeft_Click(object sender, RoutedEventArgs e)
        {
            showLeftAlignSmall();
            bShowBigger = false;
        }

        /// <summary>
        /// Plays sbF6mined, re-docks through setArray(1), raises ClickedF6, then sets AlignMode 4
        /// and moves Y to SHeight minus btnF6's scaled height, less Margin.Bottom in window mode.
        /// </summary>
        public void showLeftAlignSmall()
        {
            Storyboard sb = (Storyboard)this.Resources["sbF6mined"];
            sb.Begin(this);
            setArray(1);
            if (ClickedF6 != null)
            {
                ClickedF6();
            }
            AlignMode = 4;
            TransformGroup group = (TransformGroup)this.RenderTransform;
            TranslateTransform trans = (TranslateTransform)group.Children[3];
            var reg = RegHelperCom.Instance;
            if (isWindowMode)
            {
                doTransY_AnimationStoryboard(trans, reg.SHeight - btnF6.Height * reg.MenuSizeRatio2018Sft * subScale - Margin.Bottom);
                return;
            }
            doTransY_AnimationStoryboard(trans, reg.SHeight - btnF6.Height * reg.MenuSizeRatio2018Sft * subScale);
        }

        /// <summary>
        /// bShowBigger is set only when ClickedF6Max has a subscriber.
        /// </summary>
        private void btnF6Max_Click(object sender, RoutedEventArgs e)
        {
            if (ClickedF6Max != null)
            {
                bShowBigger = true;
                ClickedF6Max();
            }
        }

        /// <summary>
        /// Sets mode 3 and lets showBottomAlign play sbF6maxed and raise ClickedF6Max.
        /// </summary>
        public void showMaxF6()
        {
            AlignMode = 3;
            showBottomAlign();
        }

        /// <summary>
        /// Keeps mode 3 if it is already set; otherwise it switches to 4, which showBottomAlign
        /// turns into a showLeftAlignSmall call.
        /// </summary>
        public void showMinMaxF6()
        {
            if (AlignMode == 3)
            {
                showMaxF6();
                return;
            }
            AlignMode = 4;
            showBottomAlign();
        }

        /// <summary>
        /// Mode 3 plays sbF6maxed, and every other mode goes through showLeftAlignSmall. Y then
        /// follows the mode: btnF6's height for modes 1 and 4, the 100-unit body otherwise. In
        /// window mode, resize mode drops the margin. ClickedF6Max fires only for mode 3.
        /// </summary>
        public void showBottomAlign()
        {
            try
            {
                if (!bOnshowRighAlign)
                {
                    // Set before any nested call, so a ClickedF6 or ClickedF6Max handler that
                    // calls back into this method returns at once.
                    bOnshowRighAlign = true;
                    if (AlignMode == 3)
                    {
                        Storyboard sb = (Storyboard)this.Resources["sbF6maxed"];
                        sb.Begin(this);
                    }
                    else
                    {
                        // showLeftAlignSmall sets AlignMode 4, so on this path the Y step below
                        // takes the btnF6-height branch.
                        showLeftAlignSmall();
                    }
                    nLatestSettingPos = 2;
                    TransformGroup group = (TransformGroup)this.RenderTransform;
                    TranslateTransform trans = (TranslateTransform)group.Children[3];
                    var reg = RegHelperCom.Instance;
                    if (AlignMode == 4 || AlignMode == 1)
                    {
                        if (isWindowMode)
                        {
                            if (RegHelperCom.isResizeMode)
                            {
                                doTransY_AnimationStoryboard(trans, reg.SHeight - btnF6.Height * reg.MenuSizeRatio2018Sft * subScale);
                            }
                            else
                            {
                                doTransY_AnimationStoryboard(trans, reg.SHeight - btnF6.Height * reg.MenuSizeRatio2018Sft * subScale - Margin.Bottom);
                            }
                        }
                        else
                        {
                            doTransY_AnimationStoryboard(trans, reg.SHeight - btnF6.Height * reg.MenuSizeRatio2018Sft * subScale);
                        }
                    }
                    else if (isWindowMode)
                    {
                        // For mode 3 in window mode the height comes from the current screen's
                        // pixel bounds divided by ratioX. Example: 2160 / 2 = 1080, minus 100 and
                        // the margin.
                        System.Drawing.Rectangle bounds = RegHelperCom.CurrentScreen.Bounds;
                        doTransY_AnimationStoryboard(trans, bounds.Height / RegHelperCom.ratioX - MAIN_BODY_HEIGHT100 * reg.MenuSizeRatio2018Sft * subScale - Margin.Bottom);
                    }
                    else
                    {
                        doTransY_AnimationStoryboard(trans, reg.SHeight - MAIN_BODY_HEIGHT100 * reg.MenuSizeRatio2018Sft * subScale);
                    }
                    if (ClickedF6Max != null && AlignMode == 3)
                    {
                        ClickedF6Max();
                    }
                    this.UpdateLayout();
                }
            }
            finally
            {
                bOnshowRighAlign = false;
            }
        }

        /// <summary>
        /// Guarded against re-entry, so hideF6 and showF6 called from inside run only their own
        /// step and not a nested Align. It re-centres through ShowAutoRange, reads X back, and
        /// treats 0 as the current AlignMode. Modes 2 and 4 compare X with the left edge, and 1 and
        /// 3 with the right arrangement X; then the bar is shown, hidden or switched. 0 collapses
        /// it small. null and values without a case are re-clamped through MoveTo.
        /// </summary>
        public void Align(int? arg)
        {
            try
            {
                if (!bOnAlign)
                {
                    bOnAlign = true;
                    // ShowAutoRange runs first, so the X compared below is the centred value, not
                    // where the bar was.
                    TranslateTransform trans = ShowAutoRange();
                    double x = 0d;
                    double y = 0d;
                    getXY(ref x, ref y);
                    if (arg == 0)
                    {
                        // With AlignMode still 0, as before any placement, this stays 0 and falls
                        // to case 0.
                        arg = getAlignMode();
                    }
                    var reg = RegHelperCom.Instance;
                    if (arg.HasValue)
                    {
                        switch (arg.Value)
                        {
                            case 2:
                            case 4:
                                getFirstArrangePoint(1);
                                double leftEdge = 0d;
                                if (btnHideThisToLeft.IsVisible)
                                {
                                    // this_WingWidth returns 0, so leftEdge is 0. hideF6 then runs
                                    // only when X is at or below 0, which centring produces when
                                    // the scaled body is at least as wide as the screen.
                                    leftEdge = -1d * this_WingWidth() * reg.MenuSizeRatio2018 * scaleFactorH;
                                }
                                if (trans.X <= leftEdge)
                                {
                                    if (btnHideThisToLeft.IsVisible)
                                    {
                                        hideF6();
                                    }
                                }
                                else if (!btnHideThisToLeft.IsVisible)
                                {
                                    if (arg != 4)
                                    {
                                        showF6();
                                    }
                                }
                                else if (AlignMode == 3 && this.IsVisible)
                                {
                                    AlignMode = 4;
                                    showLeftAlign();
                                }
                                return;
                            case 1:
                            case 3:
                                getFirstArrangePoint(2);
                                // The right threshold is SWidth − 1356 × ratio × scaleFactorH; for
                                // example 1920 − 1356 = 564. A centred X of 282 is below it, so
                                // the show or switch branches run.
                                if (reg.SWidth + (this_WingWidth() - this_ActualWidth()) * reg.MenuSizeRatio2018 * scaleFactorH <= trans.X)
                                {
                                    if (btnHideThisToLeft.IsVisible && arg != 3)
                                    {
                                        hideF6();
                                    }
                                }
                                else if (!btnHideThisToLeft.IsVisible)
                                {
                                    if (AlignMode == 4 && this.IsVisible)
                                    {
                                        AlignMode = 2;
                                        showLeftAlign();
                                    }
                                    else
                                    {
                                        showF6();
                                    }
                                }
                                else if ((AlignMode == 4 || AlignMode == 2) && this.IsVisible)
                                {
                                    AlignMode = 3;
                                    showRightAlign();
                                }
                                return;
                            case 0:
                                showLeftAlignSmall();
                                return;
                        }
                    }
                    getXY(ref x, ref y);
                    MoveTo(x, y);
                }
            }
            finally
            {
                bOnAlign = false;
            }
        }

        /// <summary>
        /// Reads the current X and Y from the placement transform into the ref arguments.
        /// </summary>
        private void getXY(ref double x, ref double y)
        {
            TransformGroup group = (TransformGroup)this.RenderTransform;
            TranslateTransform trans = (TranslateTransform)group.Children[3];
            x = trans.X;
            y = trans.Y;
        }

        /// <summary>
        /// Y centres the 100-unit body vertically. Array 1 gives X = 0. Array 2 gives X = SWidth -
        /// 1356 × scale × ratio, for example 1920 - 1356 = 564.
        /// </summary>
        public Point getFirstArrangePoint(int array)
        {
            double x = 0d;
            double y = 0d;
            var reg = RegHelperCom.Instance;
            // Example: SHeight 1080 with all factors 1 gives (1080 − 100) / 2 = 490.
            y = (reg.SHeight - this_ActualHeight() * scaleFactorH * reg.MenuSizeRatio2018 * subScale) / 2d;
            switch (array)
            {
                case 1:
                    x = this_WingWidth() * scaleFactorH * reg.MenuSizeRatio2018 * -1d;
                    break;
                case 2:
                    x = reg.SWidth + (this_WingWidth() - this_ActualWidth()) * scaleFactorH * reg.MenuSizeRatio2018;
                    break;
            }
            return new Point(x, y);
        }

        /// <summary>
        /// (-1, -1) requests the default spot: the body centred at three quarters of the width and
        /// half the height. On 1920 × 1080 that gives x = 1440 − 678 + 1 = 763 and y = 540 − 50 =
        /// 490. The first move in the process picks sbF6maxedL and mode 3 when the body's centre
        /// lies right of the middle, and sbF6maxedR and mode 2 otherwise. X and Y are then clamped
        /// to the screen, and WingShowOneProcess re-docks the bar.
        /// </summary>
        public void MoveTo(double x, double y)
        {
            var reg = RegHelperCom.Instance;
            if (x == -1d && y == -1d)
            {
                x = reg.SWidth * 3d / 4d - this_ActualWidth() * reg.MenuSizeRatio2018 * scaleFactorH / 2d + 1d;
                y = reg.SHeight / 2d - this_ActualHeight() * reg.MenuSizeRatio2018 * scaleFactorH / 2d;
            }
            // Static flag shared with setArray, so whichever runs first decides the
            // first-placement styling.
            if (bFirstMoveTo)
            {
                bFirstMoveTo = false;
                if (reg.SWidth / 2d < x + this_ActualWidth() * reg.MenuSizeRatio2018 * scaleFactorH / 2d)
                {
                    myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedL"];
                    myStoryboardTmp.Begin(this);
                    AlignMode = 3;
                }
                else
                {
                    myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedR"];
                    myStoryboardTmp.Begin(this);
                    AlignMode = 2;
                }
            }
            TransformGroup group = (TransformGroup)this.RenderTransform;
            TranslateTransform trans = (TranslateTransform)group.Children[3];
            double minX = 0d;
            minX = this_WingWidth() * scaleFactorH * reg.MenuSizeRatio2018 * -1d;
            // With zero wing width, maxX is SWidth minus the scaled 1356 width, so the 763 above
            // becomes 564 on a 1920-wide screen. maxY uses the measured ActualHeight, not the
            // fixed 100.
            double maxX = reg.SWidth - minX - this_ActualWidth() * scaleFactorH * reg.MenuSizeRatio2018;
            double minY = 0d;
            double maxY = reg.SHeight - this.ActualHeight * scaleFactorH * reg.MenuSizeRatio2018;
            if (x < minX)
            {
                x = minX;
            }
            else if (maxX < x)
            {
                x = maxX;
            }
            if (y < minY)
            {
                y = minY;
            }
            else if (maxY < y)
            {
                y = maxY;
            }
            trans.X = x;
            doTransY_AnimationStoryboard(trans, y);
            // Forced, so the one-second throttle never skips re-docking after an explicit move.
            WingShowOneProcess(trans.X, true);
        }

        /// <summary>
        /// The flag blocks re-entry. Unforced calls run at most once per 1000 ms. AlignMode 3 is
        /// kept; every other mode becomes 4. The drag pair then takes the drag origin, re-docks the
        /// bar and releases the input it captured.
        /// </summary>
        private void WingShowOneProcess(double xpos, bool force = false)
        {
            if (!onWingShowOneProcess)
            {
                try
                {
                    onWingShowOneProcess = true;
                    // Example: now = 50000 sets the lock to 51000. An unforced call at 50500 is
                    // skipped, and one at 51001 runs.
                    long now = TickMillis();
                    if (force || nWingLockTime < now)
                    {
                        nWingLockTime = now + 1000L;
                        if (AlignMode == 3)
                        {
                            myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedR"];
                            myStoryboardTmp.Begin(this);
                            AlignMode = 3;
                        }
                        else
                        {
                            myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedL"];
                            myStoryboardTmp.Begin(this);
                            AlignMode = 4;
                        }
                        dragThumb_DragStarted(this, null);
                        dragThumb_DragCompleted(this, null);
                    }
                }
                finally
                {
                    onWingShowOneProcess = false;
                }
            }
        }

        /// <summary>
        /// 64-bit milliseconds since boot, so it does not wrap the way a 32-bit count does after
        /// about 49.7 days.
        /// </summary>
        public static long TickMillis()
        {
            return GetTickCount64();
        }

        /// <summary>
        /// Records the pointer position relative to the main window and the current translation,
        /// then captures mouse and stylus on the sender, which must be a UIElement.
        /// </summary>
        private void dragThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            UIElement element = sender as UIElement;
            startMousePoint = Mouse.GetPosition(Application.Current.MainWindow);
            TransformGroup group = (TransformGroup)this.RenderTransform;
            TranslateTransform trans = (TranslateTransform)group.Children[3];
            firstPos = new Point(trans.X, trans.Y);
            element.CaptureMouse();
            element.CaptureStylus();
        }

        /// <summary>
        /// A null or non-UIElement sender skips the capture release. On screens narrower than 1356,
        /// the LayoutRoot ScaleTransform at index 0 and subScale both become width / 1356, for
        /// example 1280 / 1356 ≈ 0.944. An unset Width is then set to ActualWidth / scale. Wider
        /// screens leave subScale as it was. ShowAutoRange then re-docks the bar.
        /// </summary>
        private void dragThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            UIElement element = sender as UIElement;
            if (element != null)
            {
                element.ReleaseMouseCapture();
                element.ReleaseStylusCapture();
            }
            double screenWidth = RegHelperCom.getCurrentScreenWidth();
            if (screenWidth < MAIN_BODY_WIDTH1356)
            {
                double scale = screenWidth / MAIN_BODY_WIDTH1356;
                TransformGroup group = (TransformGroup)LayoutRoot.RenderTransform;
                ScaleTransform scaleTransform = (ScaleTransform)group.Children[0];
                subScale = scale;
                scaleTransform.ScaleY = scale;
                scaleTransform.ScaleX = scale;
                // NaN means no explicit Width was set. Example: ActualWidth 1280 with scale 0.944
                // gives a Width of about 1356.
                if (double.IsNaN(this.Width))
                {
                    this.UpdateLayout();
                    if (this.ActualWidth != 0d)
                    {
                        this.Width = this.ActualWidth / scale;
                    }
                }
            }
            // With subScale 0.944 on a 1280-wide screen, ShowAutoRange computes X = (1280 − 1280)
            // / 2 = 0.
            ShowAutoRange();
        }

        /// <summary>
        /// Fixed metrics used by the placement formulas in place of measured sizes: height 100,
        /// wing width 0, width 1356.
        /// </summary>
        private int this_ActualHeight()
        {
            return N100;
        }

        private double this_WingWidth()
        {
            return 0d;
        }

        private double this_ActualWidth()
        {
            return MAIN_BODY_WIDTH1356;
        }

        public void slideSide()
        {
        }

        /// <summary>
        /// Acts only from mode 4: Align(3), which is skipped when called from inside Align, then
        /// showMaxF6.
        /// </summary>
        public void showF6()
        {
            int alignMode = getAlignMode();
            if (alignMode == 4)
            {
                Align(3);
                showMaxF6();
            }
        }

        /// <summary>
        /// Acts only from mode 3: Align(4), skipped when called from inside Align, then
        /// showLeftAlignSmall.
        /// </summary>
        public void hideF6()
        {
            int alignMode = getAlignMode();
            if (alignMode == 3)
            {
                Align(4);
                showLeftAlignSmall();
            }
        }

        /// <summary>
        /// When the control is visible, it hides the bar if btnHideThisToLeft is showing and shows
        /// it otherwise.
        /// </summary>
        public void showHideF6()
        {
            if (this.IsVisible)
            {
                if (btnHideThisToLeft.IsVisible)
                {
                    hideF6();
                    return;
                }
                showF6();
            }
        }

        /// <summary>
        /// True only when both the control and btnHideThisToLeft are visible.
        /// </summary>
        public bool CheckF6ShowMode()
        {
            bool isShown = false;
            if (this.IsVisible && btnHideThisToLeft.IsVisible)
            {
                isShown = true;
            }
            return isShown;
        }

        public void showRightAlign()
        {
        }

        public void showLeftAlign()
        {
        }

        public int getAlignMode()
        {
            return AlignMode;
        }

        #endregion

        #region その他

        public void invokeFirstView()
        {
            if (EventFirstView != null)
            {
                EventFirstView();
            }
        }

        /// <summary>
        /// Plays the sbOnLoaded storyboard with this control as the containing object.
        /// </summary>
        public void procSbOnLoaded()
        {
            myStoryboardTmp = (Storyboard)this.Resources["sbOnLoaded"];
            myStoryboardTmp.Begin(this);
        }

        public void setChkFuncMagnify(bool b)
        {
            chkFuncMagnify.IsThreeState = b;
        }

        private void chkHidePanel_Click(object sender, RoutedEventArgs e)
        {
            checkHidePanel();
        }

        /// <summary>
        /// Refreshes layout only while the main menu is set to auto-hide.
        /// </summary>
        internal void checkHidePanel()
        {
            if (RegHelperCom.Instance.IsMainMenuAutoHide)
            {
                this.UpdateLayout();
            }
        }

        /// <summary>
        /// A null argument leaves that button unchanged. A value sets IsEnabled and
        /// IsHitTestVisible together.
        /// </summary>
        public void SetPageEnabled(bool? b_pre, bool? b_next)
        {
            if (b_pre.HasValue)
            {
                btnPagePre.IsEnabled = b_pre.Value;
                btnPagePre.IsHitTestVisible = b_pre.Value;
            }
            if (b_next.HasValue)
            {
                btnPageNext.IsEnabled = b_next.Value;
                btnPageNext.IsHitTestVisible = b_next.Value;
            }
        }

        /// <summary>
        /// Gives keyboard focus to the first visible control in this order: the writing-mode,
        /// PT-mode and window-mode keys, then btnF6. Nothing is focused if none of them is visible.
        /// </summary>
        public void window8bugfixFocus()
        {
            if (swkey_writingmode.IsVisible)
            {
                swkey_writingmode.Focus();
                return;
            }
            if (swkey_ptmode.IsVisible)
            {
                swkey_ptmode.Focus();
                return;
            }
            if (swkey_windowmode.IsVisible)
            {
                swkey_windowmode.Focus();
                return;
            }
            if (btnF6.IsVisible)
            {
                btnF6.Focus();
            }
        }

        public Panel getLayoutRoot()
        {
            return LayoutRoot;
        }

        /// <summary>
        /// Focuses the element whose stylus button went down; sender must be a FrameworkElement.
        /// </summary>
        private void OBJ_PreviewStylusButtonDown(object sender, StylusButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            element.Focus();
        }

        #endregion
    }
}

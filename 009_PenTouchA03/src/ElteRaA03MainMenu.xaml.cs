using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Annotations;
using System.Windows.Annotations.Storage;
using System.Windows.Resources;
using System.Runtime.InteropServices;
using System.Timers;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using PenTouchCommon;
using System.Xml.Serialization;
using System.Diagnostics.Eventing.Reader;

using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Windows.Interop;
using System.Runtime.CompilerServices;
using ScreenBoard_SHAPE;
using Microsoft.Win32;

using System.Collections.Concurrent;
using System.Runtime.Remoting.Messaging;
using System.Runtime.InteropServices.ComTypes;
using System.Reflection.Emit;
using System.Windows.Media.TextFormatting;
using static MyCtrlLib.NavController;
using System.Dynamic;
using PowerInkLib;
using static System.Net.Mime.MediaTypeNames;
using MyCtrlLib;
using Locales;
using System.Net.Sockets;

namespace PenTouchA03
{
    /// <summary>
    /// ElteRaA03MainMenu.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ElteRaA03MainMenu : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Returns milliseconds since the system started as a 64-bit count. It does not wrap the
        /// way the 32-bit GetTickCount does after 2^32 ms, about 49.7 days, so the difference
        /// between two readings stays valid on machines that run for a long time. The entry point
        /// exists only on Windows Vista and later, and on older systems the first call throws
        /// EntryPointNotFoundException.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern long GetTickCount64();

        /// <summary>
        /// Public constants are copied into every assembly that uses them when that assembly is
        /// built. Changing a value here is seen by those assemblies only after they are rebuilt.
        /// </summary>
        public const int N100 = 100;
        public const int N1500 = 1500;
        /// <summary>
        /// The value is 0, so adding this constant to a width leaves the width unchanged, whatever
        /// the digits in the name suggest.
        /// </summary>
        public const int WING_WIDTH65 = 0;

        public bool local_conf_system_show = false;

        /// <summary>
        /// Thickness is a struct, so until this is assigned all four sides are 0.
        /// </summary>
        private Thickness m_Margin;

        /// <summary>
        /// The setter stores the value as given, with no range check and no change notification.
        /// Assigning it does not by itself rescale or re-lay out anything, and zero or negative
        /// values are accepted.
        /// </summary>
        public double subScale
        {
            get
            {
                return m_subScale;
            }
            set
            {
                m_subScale = value;
            }
        }

        /// <summary>
        /// Each event below uses explicit accessors over a private delegate field. The += and -=
        /// are plain delegate combines with no locking, so subscribe and unsubscribe from the UI
        /// thread only. Removing a handler that was never added does nothing. Removing the last one
        /// sets the field back to null, so every raise needs a null check.
        /// </summary>
        public delegate void RdoCBoardCheckedHandler(int mode);
        private RdoCBoardCheckedHandler rdoCBoardCheckedHandlers;
        public event RdoCBoardCheckedHandler RdoCBoardChecked
        {
            add { rdoCBoardCheckedHandlers += value; }
            remove { rdoCBoardCheckedHandlers -= value; }
        }

        public delegate void DoWindowModeHandler();
        private DoWindowModeHandler doWindowModeHandlers;
        public event DoWindowModeHandler DoWindowMode
        {
            add { doWindowModeHandlers += value; }
            remove { doWindowModeHandlers -= value; }
        }

        public delegate void DoWriteModeHandler();
        private DoWriteModeHandler doWriteModeHandlers;
        public event DoWriteModeHandler DoWriteMode
        {
            add { doWriteModeHandlers += value; }
            remove { doWriteModeHandlers -= value; }
        }

        public delegate void DoPTModeHandler();
        private DoPTModeHandler doPtModeHandlers;
        public event DoPTModeHandler DoPTMode
        {
            add { doPtModeHandlers += value; }
            remove { doPtModeHandlers -= value; }
        }

        public delegate void SaveDocumentHandler();
        private SaveDocumentHandler saveDocumentHandlers;
        public event SaveDocumentHandler SaveDocument
        {
            add { saveDocumentHandlers += value; }
            remove { saveDocumentHandlers -= value; }
        }

        /// <summary>
        /// The event is ClickedF6, but its handlers live in F6ShownCallback. An event with explicit
        /// add and remove accessors cannot be raised by its own name. Code in this class must
        /// invoke F6ShownCallback, and check it for null first because it is null while no handler
        /// is attached.
        /// </summary>
        public delegate void ClickedF6Handler();
        private ClickedF6Handler F6ShownCallback;
        public event ClickedF6Handler ClickedF6
        {
            add { F6ShownCallback += value; }
            remove { F6ShownCallback -= value; }
        }

        /// <summary>
        /// This works the same way as ClickedF6: ClickedF6Max is raised by invoking
        /// F6MaxedCallback.
        /// </summary>
        public delegate void ClickedF6MaxHandler();
        private ClickedF6MaxHandler F6MaxedCallback;
        public event ClickedF6MaxHandler ClickedF6Max
        {
            add { F6MaxedCallback += value; }
            remove { F6MaxedCallback -= value; }
        }

        public delegate void IntEventHandler(int mode);
        /// <summary>
        /// TooltipStart and TooltipEnd use the standard EventHandler signature. Raise them with a
        /// sender, and pass EventArgs.Empty when there is no data.
        /// </summary>
        private EventHandler tooltipStartHandlers;
        private EventHandler tooltipEndHandlers;
        private IntEventHandler latestPenBrushHandlers;
        public event EventHandler TooltipStart
        {
            add { tooltipStartHandlers += value; }
            remove { tooltipStartHandlers -= value; }
        }
        public event EventHandler TooltipEnd
        {
            add { tooltipEndHandlers += value; }
            remove { tooltipEndHandlers -= value; }
        }
        public event IntEventHandler LatestPenBrush
        {
            add { latestPenBrushHandlers += value; }
            remove { latestPenBrushHandlers -= value; }
        }

        public delegate void confModeHandler();
        private confModeHandler m_confMode;

        /// <summary>
        /// These element references start as null and hold nothing until assigned. Use them only
        /// after the control has been loaded.
        /// </summary>
        internal System.Windows.Controls.Grid grdLayoutRoot;
        internal System.Windows.Controls.Grid grdDC;
        internal System.Windows.Controls.StackPanel stpDC_sub;
        internal System.Windows.Controls.Image image;
        internal System.Windows.Controls.StackPanel stpDC12;
        internal System.Windows.Controls.StackPanel stpDC1;
        internal System.Windows.Controls.RadioButton rdoPenFree;
        internal System.Windows.Controls.RadioButton rdoPenRectangle;
        internal System.Windows.Controls.RadioButton rdoPenEllipse;
        internal System.Windows.Controls.RadioButton rdoPenIndicate;
        internal System.Windows.Controls.RadioButton rdoPenHorizontal;
        internal System.Windows.Controls.RadioButton rdoPenStrait;
        internal System.Windows.Controls.RadioButton rdoPenWave;
        internal System.Windows.Controls.RadioButton rdoPenDottedLine;
        internal System.Windows.Controls.RadioButton rdoPenTriangle;
        internal System.Windows.Controls.RadioButton rdoPenRightAngleTriangle;
        internal System.Windows.Controls.RadioButton rdoPenPolygon;
        internal System.Windows.Controls.RadioButton rdoPenDiagramRevision;
        internal System.Windows.Controls.Grid grdDC2;
        internal System.Windows.Controls.Button btnCloseWingPanel6;
        internal System.Windows.Controls.Grid grid2;
        internal System.Windows.Controls.StackPanel left_pagelist6;
        internal System.Windows.Controls.Image left_page_top_bg_bo6;
        internal System.Windows.Controls.Image image6;
        internal System.Windows.Controls.Grid grdPagePre6;
        internal System.Windows.Controls.Button btnPagePre6;
        internal System.Windows.Controls.Button btnPageList6;
        internal System.Windows.Controls.Button btnPageList4WinMode6;
        internal System.Windows.Controls.Grid grdPageNext6;
        internal System.Windows.Controls.Button btnPageNext6;
        internal System.Windows.Controls.Image image7;
        internal System.Windows.Controls.Image left_page_bottom_bg_b6;
        internal System.Windows.Controls.CheckBox chkWingFunctionFix6;
        internal System.Windows.Controls.Image image1;
        internal System.Windows.Controls.Grid grdDB;
        internal System.Windows.Controls.Grid grdDB_sub;
        internal System.Windows.Controls.StackPanel stpDB_sub;
        internal System.Windows.Controls.StackPanel stpDB12;
        internal System.Windows.Controls.StackPanel stpDB1;
        internal System.Windows.Controls.RadioButton rdoEraserNormalHalf;
        internal System.Windows.Controls.RadioButton rdoEraserNormal;
        internal System.Windows.Controls.RadioButton rdoEraserNormalDouble;
        internal System.Windows.Controls.RadioButton rdoEraserObject;
        internal System.Windows.Controls.RadioButton rdoEraserSelect;
        internal System.Windows.Controls.Button btnEraserGenuine;
        internal System.Windows.Controls.Button btnEraserAll;
        internal System.Windows.Controls.Button btnUndo2;
        internal System.Windows.Controls.Button btnRedo2;
        internal System.Windows.Controls.Grid grdDB2;
        internal System.Windows.Controls.Button btnCloseWingPanel5;
        internal System.Windows.Controls.Grid grid1;
        internal System.Windows.Controls.StackPanel left_pagelist5;
        internal System.Windows.Controls.Image left_page_top_bg_bo5;
        internal System.Windows.Controls.Image image4;
        internal System.Windows.Controls.Grid grdPagePre5;
        internal System.Windows.Controls.Button btnPagePre5;
        internal System.Windows.Controls.Button btnPageList5;
        internal System.Windows.Controls.Button btnPageList4WinMode5;
        internal System.Windows.Controls.Grid grdPageNext5;
        internal System.Windows.Controls.Button btnPageNext5;
        internal System.Windows.Controls.Image image5;
        internal System.Windows.Controls.Image left_page_bottom_bg_b5;
        internal System.Windows.Controls.CheckBox chkWingFunctionFix5;
        internal System.Windows.Controls.Grid grdDA;
        internal System.Windows.Controls.StackPanel stpDA_sub;
        internal System.Windows.Controls.Image left_writing_pen_bg_top;
        internal System.Windows.Controls.StackPanel stpDA12;
        internal System.Windows.Controls.StackPanel stpDA1;
        internal System.Windows.Controls.Image blit_1;
        internal System.Windows.Controls.StackPanel stpColors;
        internal System.Windows.Controls.StackPanel stpDefaultColors;
        internal System.Windows.Controls.RadioButton rdoColorRed;
        internal System.Windows.Controls.RadioButton rdoColorYellow;
        internal System.Windows.Controls.RadioButton rdoColorBlue;
        internal System.Windows.Controls.RadioButton rdoColorWhite;
        internal System.Windows.Controls.RadioButton rdoColorBlack;
        internal System.Windows.Controls.StackPanel stpUserColors;
        internal System.Windows.Controls.RadioButton rdoColor1;
        internal System.Windows.Controls.RadioButton rdoColor2;
        internal System.Windows.Controls.RadioButton rdoColor3;
        internal System.Windows.Controls.RadioButton rdoColor4;
        internal System.Windows.Controls.RadioButton rdoColor5;
        internal System.Windows.Controls.RadioButton rdoColorSelect;
        internal System.Windows.Controls.RadioButton rdoThickness1;
        internal System.Windows.Controls.RadioButton rdoThickness2;
        internal System.Windows.Controls.RadioButton rdoThickness3;
        internal System.Windows.Controls.RadioButton rdoThickness4;
        internal System.Windows.Controls.RadioButton rdoThickness5;
        internal System.Windows.Controls.RadioButton rdoThickness6;
        internal System.Windows.Controls.CheckBox chkEffectInvert;
        internal System.Windows.Controls.CheckBox chkEffectGrayscale;
        internal System.Windows.Controls.Button btnUndo2a;
        internal System.Windows.Controls.Button btnRedo2b;
        internal System.Windows.Controls.CheckBox chkMultiTouch;
        internal System.Windows.Controls.Grid grdDA2;
        internal System.Windows.Controls.Button btnCloseWingPanel4;
        internal System.Windows.Controls.Grid grdDA22;
        internal System.Windows.Controls.StackPanel left_pagelist4;
        internal System.Windows.Controls.Image left_page_top_bg_bo4;
        internal System.Windows.Controls.Image image2;
        internal System.Windows.Controls.Grid grdPagePre4;
        internal System.Windows.Controls.Button btnPagePre4;
        internal System.Windows.Controls.Button btnPageList4;
        internal System.Windows.Controls.Button btnPageList4WinMode4;
        internal System.Windows.Controls.Grid grdPageNext4;
        internal System.Windows.Controls.Button btnPageNext4;
        internal System.Windows.Controls.Image image3;
        internal System.Windows.Controls.Image left_page_bottom_bg_b4;
        internal System.Windows.Controls.CheckBox chkWingFunctionFix4;
        internal System.Windows.Controls.Image left_writing_pen_bg_bottom;
        internal System.Windows.Controls.Grid grdD;
        internal System.Windows.Controls.StackPanel stpD_sub;
        internal System.Windows.Controls.Image left_pen_top_bg;
        internal System.Windows.Controls.RadioButton rdoFuncPenNormal;
        internal System.Windows.Controls.RadioButton rdoFuncPenPressure;
        internal System.Windows.Controls.RadioButton rdoFuncPenHighlight;
        internal System.Windows.Controls.RadioButton rdoFuncEraser;
        internal System.Windows.Controls.RadioButton rdoFuncLineType;
        internal System.Windows.Controls.RadioButton rdoFuncSelect;
        internal System.Windows.Controls.Image left_pen_bottom;
        internal System.Windows.Controls.Grid grdBC;
        internal System.Windows.Controls.StackPanel stpBC_sub;
        internal System.Windows.Controls.StackPanel stpBC12;
        internal System.Windows.Controls.StackPanel stpBC1;
        internal System.Windows.Controls.Button btnPageInit;
        internal System.Windows.Controls.Button btnWebcam;
        internal System.Windows.Controls.Button btnFuncScreenBoard;
        internal System.Windows.Controls.RadioButton rdoFuncBackgroundBoard;
        internal System.Windows.Controls.Button btnFuncScreenNavi;
        internal System.Windows.Controls.CheckBox chkFuncMagnify;
        internal System.Windows.Controls.CheckBox chkScreenCapture;
        internal System.Windows.Controls.Button btnScreenKeyboard;
        internal System.Windows.Controls.Button btnPrinters;
        internal System.Windows.Controls.RadioButton rdoPrintSave;
        internal System.Windows.Controls.RadioButton rdoPrintOrigin;
        internal System.Windows.Controls.Button btnConfigue;
        internal System.Windows.Controls.Grid grdBCTCB;
        internal System.Windows.Controls.StackPanel stpBC2T;
        internal System.Windows.Controls.Button btnBGBoardWhite;
        internal System.Windows.Controls.Button btnBGBoardBlue;
        internal System.Windows.Controls.Button btnBGBoardGreen;
        internal System.Windows.Controls.Button btnBGBoardOrange;
        internal System.Windows.Controls.StackPanel stpFuncFunction2;
        internal System.Windows.Controls.Button btnBGBoardBlack;
        internal System.Windows.Controls.Button btnBGBoardRainbow;
        internal System.Windows.Controls.Button btnBGBoardReserved;
        internal System.Windows.Controls.Button btnBGBoardEducation;
        internal System.Windows.Controls.Grid grdBC2C;
        internal System.Windows.Controls.Button btnCloseWingPanel3;
        internal System.Windows.Controls.Grid grid3;
        internal System.Windows.Controls.StackPanel left_pagelist3;
        internal System.Windows.Controls.Image left_page_top_bg_bo3;
        internal System.Windows.Controls.Image image8;
        internal System.Windows.Controls.Grid grdPagePre3;
        internal System.Windows.Controls.Button btnPagePre3;
        internal System.Windows.Controls.Button btnPageList3;
        internal System.Windows.Controls.Button btnPageList4WinMode3;
        internal System.Windows.Controls.Grid grdPageNext3;
        internal System.Windows.Controls.Button btnPageNext3;
        internal System.Windows.Controls.Image image9;
        internal System.Windows.Controls.Image left_page_bottom_bg_b3;
        internal System.Windows.Controls.CheckBox chkWingFunctionFix3;

        internal System.Windows.Controls.StackPanel stpBC2BPrintsSave;
        internal System.Windows.Controls.Button btnPrintPageSaveOne;
        internal System.Windows.Controls.Button btnPrintPageSaveAll;
        internal System.Windows.Controls.StackPanel stpBC2BPrintsOri;
        internal System.Windows.Controls.Button btnPrintPageOriOne;
        internal System.Windows.Controls.Button btnPrintPageOriAll;
        internal System.Windows.Controls.Grid grdBB;
        internal System.Windows.Controls.StackPanel stpBB_sub;
        internal System.Windows.Controls.StackPanel stpBB12;
        internal System.Windows.Controls.StackPanel stpBB1;
        internal System.Windows.Controls.Button btnUCM01;
        internal System.Windows.Controls.CheckBox chkUCM03;
        internal System.Windows.Controls.Button btnUCM04;
        internal System.Windows.Controls.Button btnUCM06;
        /// <summary>
        /// This is a CheckBox despite the btn prefix, and so are the next two with a chk part in
        /// their names. Read the state from IsChecked, which is bool? and can be null when
        /// IsThreeState is set.
        /// </summary>
        internal System.Windows.Controls.CheckBox btnUCM11_chkUCM02;
        internal System.Windows.Controls.Button btnUCM12;
        internal System.Windows.Controls.CheckBox btnUCM13_chkUCM05;
        internal System.Windows.Controls.CheckBox btnUCM14_chkUCM08;
        internal System.Windows.Controls.CheckBox btnUCM15_chkUCM09;
        internal System.Windows.Controls.Button btnUCC00;
        internal System.Windows.Controls.Button btnUCM16_btnUCC03;
        internal System.Windows.Controls.Button btnUCC01;
        internal System.Windows.Controls.Button btnUCC02;
        internal System.Windows.Controls.Button btnUCC04;
        internal System.Windows.Controls.TextBox txtMouseFocusBugFix;
        internal System.Windows.Controls.Grid grdBB2;
        internal System.Windows.Controls.Button btnCloseWingPanel2;
        internal System.Windows.Controls.Grid grid4;
        internal System.Windows.Controls.StackPanel left_pagelist2;
        internal System.Windows.Controls.Image left_page_top_bg_bo2;
        internal System.Windows.Controls.Image image10;
        internal System.Windows.Controls.Grid grdPagePre2;
        internal System.Windows.Controls.Button btnPagePre2;
        internal System.Windows.Controls.Button btnPageList2;
        internal System.Windows.Controls.Button btnPageList4WinMode2;
        internal System.Windows.Controls.Grid grdPageNext2;
        internal System.Windows.Controls.Button btnPageNext2;
        internal System.Windows.Controls.Image image11;
        internal System.Windows.Controls.Image left_page_bottom_bg_b2;
        internal System.Windows.Controls.CheckBox chkWingFunctionFix2;
        internal System.Windows.Controls.Grid grdBA;
        internal System.Windows.Controls.StackPanel stpBA_sub;
        internal System.Windows.Controls.Image left_doc_fun_bg_bottom;
        internal System.Windows.Controls.StackPanel stpBA12;
        internal System.Windows.Controls.StackPanel stpBA1;
        internal System.Windows.Controls.Image blit_01;
        internal System.Windows.Controls.Button btnOpenDocument;
        internal System.Windows.Controls.Button btnOpenPPT;
        internal System.Windows.Controls.Button btnPowerPPT;

        internal System.Windows.Controls.Button btnOpenXPS;
        internal System.Windows.Controls.Button btnOpenMov;
        internal System.Windows.Controls.Button btnSaveIWB;
        internal System.Windows.Controls.Button btnSaveJPG1;
        internal System.Windows.Controls.Button btnSaveJPGAll;
        internal System.Windows.Controls.Button btnSavePDF;
        internal System.Windows.Controls.Button btnScreenRec;
        internal System.Windows.Controls.Grid grdBA2;
        internal System.Windows.Controls.Button btnCloseWingPanel1;
        internal System.Windows.Controls.Grid grid5;
        internal System.Windows.Controls.StackPanel left_pagelist;
        internal System.Windows.Controls.Image left_page_top_bg_bo1;
        internal System.Windows.Controls.Image left_page_top_bg;
        internal System.Windows.Controls.Grid grdPagePre1;
        internal System.Windows.Controls.Button btnPagePre1;
        internal System.Windows.Controls.Button btnPageList;
        internal System.Windows.Controls.Button btnPageList4WinMode;
        internal System.Windows.Controls.Grid grdPageNext1;
        internal System.Windows.Controls.Button btnPageNext1;
        internal System.Windows.Controls.Image left_page_bottom_bg;
        internal System.Windows.Controls.Image left_page_bottom_bg_b1;
        internal System.Windows.Controls.CheckBox chkWingFunctionFix1;
        internal System.Windows.Controls.Image left_doc_fun_bg_top;
        internal System.Windows.Controls.Grid grdB;
        internal System.Windows.Controls.StackPanel stpB_sub;
        internal System.Windows.Controls.Button btnHideThisToLeft;
        internal System.Windows.Controls.Grid grid;
        internal System.Windows.Controls.Grid grdImgLeft_writingmode;
        internal System.Windows.Controls.Image imgLeft_writingmode;
        internal System.Windows.Controls.Grid grdImgLeft_ptmode;
        internal System.Windows.Controls.Image imgLeft_ptmode;
        internal System.Windows.Controls.Grid grdImgLeft_windowmode;
        internal System.Windows.Controls.Image imgLeft_windowmode;
        internal System.Windows.Controls.RadioButton rdoFuncDocument;
        internal System.Windows.Controls.RadioButton rdoPenEraseMenu;
        internal System.Windows.Controls.RadioButton rdoUCMainMenu;
        internal System.Windows.Controls.RadioButton rdoPenStation;
        /// <summary>
        /// These two are ToggleButton, not RadioButton, despite the prefix. A ToggleButton has no
        /// GroupName, so checking one never unchecks the radio buttons around it or the other
        /// toggle. Each must be cleared explicitly.
        /// </summary>
        internal System.Windows.Controls.Primitives.ToggleButton rdoRunCBoard;
        internal System.Windows.Controls.Primitives.ToggleButton rdoRunWebRTC;
        internal System.Windows.Controls.RadioButton rdoFunctionOpen;
        internal System.Windows.Controls.Button btnClose4;
        internal System.Windows.Controls.Image left_main_exit;
        /// <summary>
        /// This is a Grid despite the stp prefix, so its children are placed by Grid.Row and
        /// Grid.Column rather than stacked.
        /// </summary>
        internal System.Windows.Controls.Grid stpA;
        internal System.Windows.Controls.Button btnF6;

        /// <summary>
        /// Static fields are shared by every instance of this menu. A handler held in
        /// eventFirstViewHandlers keeps its target object alive for as long as it stays attached,
        /// even after that object's window has closed.
        /// </summary>
        private static Storyboard myStoryboardTmp;
        public delegate void EventFirstViewHandler();
        private static EventFirstViewHandler eventFirstViewHandlers;
        private static FrameworkElement implementationRoot;
        private bool _contentLoaded;

        /// <summary>
        /// Each of these private delegate fields is null until a handler is assigned. Invoke them
        /// only after a null check.
        /// </summary>
        private DoMainArrayByPointHandler doMainArrayByPointEvent;
        private DoArrangeFirstHandler doArrangeFirstEvent;

        private PenTypeBtnActivateHandler onPenTypeBtnActivate;
        private EvtPreSelectedStrokeAndObjectRemoveHandler evtPreSelectedStrokeAndObjectRemoveEvent;
        private EvtFlushStrokesAllHandler evtFlushStrokesAllEvent;

        private EvtIsEraserProcessFalseHandler evtIsEraserProcessFalseEvent;
        private EvtApplyCustomBgColorHandler evtApplyCustomBgColorEvent;
        private EvtShowPopupHandler evtShowPopupHandlers;
        private EvtF6AllSmallHandler evtF6AllSmallHandlers;
        private EvtShowPenUserListControlHandler evtShowPenUserListControlEvent;

        private bool isFirstRenderCompleted = false;
        Action wingShowAction = null;

        bool onWingShowOneProcess = false;

        bool bOnshowRighAlign = false;
        bool bOnShowLeftAlign = false;

        /// <summary>
        /// This is null until created. A DispatcherTimer raises Tick on the thread of the
        /// dispatcher it was created with, so Tick handlers may touch the controls directly. It
        /// keeps firing until Stop is called.
        /// </summary>
        System.Windows.Threading.DispatcherTimer timer_long_click = null;
        /// <summary>
        /// Point is a struct, so both of these start at (0,0) rather than null. A zero point cannot
        /// be told apart from an unset one.
        /// </summary>
        System.Windows.Point startMousePoint;
        System.Windows.Point firstPos;

        private long nWingLockTime = 0;
        private int nLatestSettingPos = 0;

        private bool bSetedArray_1or2 = false;

        private bool onScrollViewerSizeChanged = false;
        private long lockTimeInvokeUClass = 0;
        private int sendBufferCount = 0;

        private bool on12;
        private bool on14;
        private bool on17;
        private bool on80;
        private bool on82;
        /// <summary>
        /// There is one static slot for the whole process. Storing a second menu here replaces the
        /// first, and whatever is stored stays reachable until the field is cleared.
        /// </summary>
        private static ElteRaA03MainMenu Instance;
        /// <summary>
        /// These static strings are null until assigned, so check them before building paths from
        /// them. confArchName is public, so code outside this class can change it at any time.
        /// </summary>
        private static string cboard_path_full;
        private static string cboard_path;
        public static string confArchName;
        /// <summary>
        /// This is null until a process is started. A Process object holds an operating-system
        /// handle to the child until it is disposed. Calling Kill on a process that has already
        /// exited throws InvalidOperationException.
        /// </summary>
        Process confPrc = null;

        private int m_AlignMode = 0;
        bool m_colorNameOK = false;
        private bool bOnAlign = false;

        /// <summary>
        /// These hold int values. A millisecond tick fits in them only up to 2^31 - 1 ms, about
        /// 24.8 days of uptime. Narrowing a long reading from GetTickCount64 into them drops the
        /// high bits once that point is passed.
        /// </summary>
        private int mouseDownTimePT = 0;
        private int mouseDownTimeWR = 0;
        private int mouseDownTimeWI = 0;

        /// <summary>
        /// Each list starts empty. ArrayList stores object, so every read needs a cast, and an
        /// element of the wrong type fails only at run time. Nothing in the type keeps positions in
        /// the four lists lined up with each other.
        /// </summary>
        ArrayList arrColor_ko = new ArrayList();
        ArrayList arrColor_en = new ArrayList();
        ArrayList arrColor_ja = new ArrayList();
        ArrayList arrColor_zh = new ArrayList();
    }
}

/*
 * Holds the state of a WPF main-menu user control: a native millisecond tick counter, fixed width
 * constants, a scale property and a set of custom events. Each public event uses explicit add and
 * remove accessors that combine subscribers into a private multicast delegate. Other private
 * delegate fields, timers, mouse positions, lock times, flags and per-language color lists start
 * at their defaults. Static fields hold values that are shared by every instance of the control.
 */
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
using Microsoft.Win32;

using System.Collections.Concurrent;
using System.Runtime.Remoting.Messaging;
using System.Runtime.InteropServices.ComTypes;
using System.Reflection.Emit;
using System.Windows.Media.TextFormatting;
using System.Dynamic;
using static System.Net.Mime.MediaTypeNames;
using MyCtrlLib;
using System.Net.Sockets;

namespace PenTouchA03
{
    /// <summary>
    /// ElteRaA03MainMenu.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ElteRaA03MainMenu : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// GetTickCount64 returns the milliseconds elapsed since system start as a 64-bit count,
        /// and declaring it as long keeps it the same width as the native unsigned value.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern long GetTickCount64();

        public const int N100 = 100;
        public const int N1500 = 1500;
        /// <summary>
        /// The value is 0, so adding this constant to a width leaves the width unchanged.
        /// </summary>
        public const int WING_WIDTH0 = 0;

        public bool local_conf_system_show = false;

        private Thickness m_Margin;

        /// <summary>
        /// The getter and setter read and write m_subScale directly, with no range check and no
        /// change notification, so setting subScale does not by itself trigger a layout or binding
        /// update.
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
        /// Every event in this group follows one pattern: add combines the new subscriber into the
        /// private field, and remove takes it back out. Removing a handler that was never added
        /// leaves the list unchanged. The field stays null until the first subscriber is added, so
        /// it must be null-checked or invoked with ?.Invoke before it is raised.
        /// </summary>
        private RdoCBoardCheckedHandler rdoCBoardCheckedHandlers;
        public event RdoCBoardCheckedHandler RdoCBoardChecked
        {
            add { rdoCBoardCheckedHandlers += value; }
            remove { rdoCBoardCheckedHandlers -= value; }
        }

        private DoWindowModeHandler doWindowModeHandlers;
        public event DoWindowModeHandler DoWindowMode
        {
            add { doWindowModeHandlers += value; }
            remove { doWindowModeHandlers -= value; }
        }

        private DoWriteModeHandler doWriteModeHandlers;
        public event DoWriteModeHandler DoWriteMode
        {
            add { doWriteModeHandlers += value; }
            remove { doWriteModeHandlers -= value; }
        }

        private DoPTModeHandler doPtModeHandlers;
        public event DoPTModeHandler DoPTMode
        {
            add { doPtModeHandlers += value; }
            remove { doPtModeHandlers -= value; }
        }

        private SaveDocumentHandler saveDocumentHandlers;
        public event SaveDocumentHandler SaveDocument
        {
            add { saveDocumentHandlers += value; }
            remove { saveDocumentHandlers -= value; }
        }

        /// <summary>
        /// F6ShownCallback is the backing delegate for the ClickedF6 event, and F6MaxedCallback
        /// backs ClickedF6Max, despite their different naming.
        /// </summary>
        private ClickedF6Handler F6ShownCallback;
        public event ClickedF6Handler ClickedF6
        {
            add { F6ShownCallback += value; }
            remove { F6ShownCallback -= value; }
        }

        private ClickedF6MaxHandler F6MaxedCallback;
        public event ClickedF6MaxHandler ClickedF6Max
        {
            add { F6MaxedCallback += value; }
            remove { F6MaxedCallback -= value; }
        }

        /// <summary>
        /// These three backing fields sit ahead of their events, and each is combined and removed
        /// through the accessors just below it.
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

        private confModeHandler m_confMode;

        /// <summary>
        /// Because these fields are static, every instance of the control shares the same
        /// storyboard, handler list and root element, so a second instance overwrites what the
        /// first stored.
        /// </summary>
        private static Storyboard myStoryboardTmp;
        private static EventFirstViewHandler eventFirstViewHandlers;
        private static FrameworkElement implementationRoot;

        /// <summary>
        /// These private delegates have no add or remove accessor here, and each stays null until
        /// something is assigned to it.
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
        /// timer_long_click is null until a DispatcherTimer is assigned to it, and both points
        /// start at (0,0).
        /// </summary>
        System.Windows.Threading.DispatcherTimer timer_long_click = null;
        System.Windows.Point startMousePoint;
        System.Windows.Point firstPos;

        /// <summary>
        /// Both lock times start at zero, and as longs they can hold values at the width
        /// GetTickCount64 returns.
        /// </summary>
        private long nWingLockTime = 0;
        private int nLatestSettingPos = 0;

        private bool bSetedArray_1or2 = false;

        private bool onScrollViewerSizeChanged = false;
        private long lockTimeInvokeUClass = 0;

        private bool on12;
        private bool on14;
        private bool on17;
        private bool on80;
        private bool on82;
        /// <summary>
        /// Instance, cboard_path_full, cboard_path and confArchName are static and start null, so
        /// they are shared across instances and must be assigned before they are read.
        /// </summary>
        private static ElteRaA03MainMenu Instance;
        private static string cboard_path_full;
        private static string cboard_path;
        public static string confArchName;
        Process confPrc = null;

        private int m_AlignMode = 0;
        bool m_colorNameOK = false;
        private bool bOnAlign = false;

        /// <summary>
        /// The three press-time counters start at zero.
        /// </summary>
        private int mouseDownTimePT = 0;
        private int mouseDownTimeWR = 0;
        private int mouseDownTimeWI = 0;

        /// <summary>
        /// The four lists are created empty with the control; ArrayList stores untyped objects, so
        /// items must be cast when they are read back.
        /// </summary>
        ArrayList arrColor_ko = new ArrayList();
        ArrayList arrColor_en = new ArrayList();
        ArrayList arrColor_ja = new ArrayList();
        ArrayList arrColor_zh = new ArrayList();
    }
}

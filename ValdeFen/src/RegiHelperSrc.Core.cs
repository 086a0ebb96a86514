using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Microsoft.Win32;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// The core of the program's settings: the shared instance, the registry keys (HKCU) every
    /// piece keeps its values under, the change notification the views bind to, the backing
    /// fields of the other pieces, and the start-up values App reads (instances, elevation,
    /// updater). Values live in HKCU\strKey as the other pieces keep them.
    /// </summary>
    public partial class RegiHelperSrc : INotifyPropertyChanged
    {
        public static string strKey = @"Software\ValdeFen";
        /// <summary>Connection settings of the content server (domain, version, key, zone).</summary>
        private static string strKey_tso = strKey + @"\TSO";
        /// <summary>The BIT key of the installation.</summary>
        private static string strKey_bit = strKey + @"\BIT";

        /// <summary>
        /// Content server domains. The program names no outside server: the default is this
        /// machine, the other accepted names are loopback names, and the retired ones are names
        /// that never resolve (RFC 2606 ".invalid").
        /// </summary>
        private const string TSO_DEFAULT_DOMAIN = "localhost";
        private const string TSO_DEFAULT_DOMAIN2 = "127.0.0.1";
        private const string TSO_DEFAULT_DOMAIN3 = "tso3.localhost";
        private const string TSO_DEFAULT_DOMAIN5 = "tso5.localhost";
        private const string TSO_DEFAULT_DOMAIN6 = "tso6.localhost";
        private const string TSO_DEFAULT_DOMAIN7 = "tso7.localhost";
        private const string TSO_DEL_DOMAIN2 = "tso-del2.invalid";
        private const string TSO_DEL_DOMAIN3 = "tso-del3.invalid";
        private const string TSO_DEL_DOMAIN4 = "tso-del4.invalid";

        // Defaults and limits; each name carries its value.
        private const int EMRERASEROPACITY0 = 0;
        private const int LONGCLICKINTERVAL_MIN1500 = 1500;
        private const int LONGCLICKINTERVAL_DEF1500 = 1500;
        private const int LONGCLICKINTERVAL_MAX3000 = 3000;
        private const int EMR_ERASER_SIZE65 = 65;
        private const int EMR_MAX_PX1000 = 1000;
        private const int EMR_ERASER_SIZE50MM = 50;
        internal const int EMR_MIN_MM2 = 2;
        internal const int EMR_MAX_MM200 = 200;
        private const int SysDrvFreeWarningLimitMB10240 = 10240;
        private const double BOARD_INCH75 = 75;

        /// <summary>Whether the program asks for administrator rights when env.ini does not say.</summary>
        public const bool RunAsAdmin_Static_Default = false;

        public static RegiHelperSrc Instance { get; } = new RegiHelperSrc();

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public void notifyProperty(string propertyName)
        {
            NotifyPropertyChanged(propertyName);
        }

        #region backing fields of the other pieces
        // RegiHelperSrc.cs
        private string m_RGInfiniteBlackBoardDistanceSet;
        private bool? m_IsUseRGInfiniteBlackBoardDistanceSet;
        private string m_RGLatestBoardDataGesture;
        private bool readmFtpSitePort, readmFtpSitePassive, readmFtpSiteID, readmFtpSiteIDSave, readmFtpSitePassword, readmFtpSitePasswordSave;
        private string mFtpSitePort = "21";
        private bool mFtpSitePassive = true;
        private string mFtpSiteID = "";
        private bool mFtpSiteIDSave = false;
        private string mFtpSitePassword = "";
        private bool mFtpSitePasswordSave = false;
        private int mCaptureTypeWindows8 = -1;
        private string mOemExecuteFileName = Process.GetCurrentProcess().ProcessName;
        private int mTouchIdleMiliSec = -2;            // below -1: not read yet
        private int mTouchLoadMiliSec1To100 = 0;       // below 1: not read yet
        private bool? mRealTimeFitToCurve, mIsCheckedUnipen, mRealTimeAfterFitToCurve, mPressurePenRetouching,
            mAllowStylusLongClick, mStartAutoBoardMode, mUseBGImgOptimze, mUseGestureBGImgOptimze;
        // RegiHelperSrc.PanelsAndAutoSave.cs
        private int? mMonitorIndex;
        private static int? mScrollbarsUse;
        private bool? mTestMode;
        private bool mIsRightAble, mIsDownAble, mScaleFixMode, mSelectionAreaExpantion;
        private bool? mAllowPaletteByLongTab, mAllowPaletteGesture, mAllowPaletteByTwoFingerTab;
        private int mStrokeBreakOutUnit = 1;           // 1..99: not read yet
        private Visibility m_floatingMainBottomMenuVisible, m_floatingMainBottomMenuEdgeUDVisible, m_floatingMainBottomMenu2013Visible,
            m_screenRecVisible, m_screenNaviPopupVisible, m_screenBoardVisible, m_visualEraserVisible, m_magnifyVisible,
            m_spotlightVisible, m_paletteMenu0Visible, m_paletteMenu2013Visible, m_paletteMenuUDVisible;
        private bool m_bHasAnimation;
        // RegiHelperSrc.DeviceAndServer.cs
        private int? m_EMREraserOpacity100, m_LongClickInterval, m_LongClickSafeCoeff, m_ComNameIndex,
            m_SK2019DrawParamIndex, m_SK2019VelocityParamIndex, m_StylusID;
        private bool? m_TaskbarAutoControl, m_UseWebRTC, m_DotPenUseBG, m_UseLandscapeDotNote;
        // RegiHelperSrc.DotPen.cs
        private string m_DotPenBGImagePath;
        private int? m_DotPenMaxStudentWindows;
        private Brush m_GatherViewLayerBGBrush;
        // RegiSettingII.xaml.cs
        private bool? m_UseMultiWebCam, m_emr_eraser_fix_size_mode, m_ChurchMode, m_UseScreenFitControl,
            m_UseEMRLongClick, m_UseMouseLongClick, m_SupportRightClick, m_IsKillOfficeClickToRun;
        private int? m_emr_eraser_size, m_EMREraserSizeMM, m_SysDrvFreeWarningLimitMB, m_AreaExpantionInitScale250;
        private double m_PageScale = 1.0;
        private double m_CanvasGridScaleX = 1.0;
        private int m_CanvasGridScaleXPro = 100;
        private Visibility m_VisibilityGatherViewLayer = Visibility.Collapsed;
        // RegiHelperSrc.PenAndBoardSize.cs
        private bool mIsRdoPen2013Normal, mIsRdoPen2013Pressure, mIsRdoPen2013Highlight, mMainPaletteIsMultiOn, m_PenTypeBtnActivate;
        private bool? mIsUseStrokeObjectMoveGesture, m_IsHColorMemoryUse;
        private System.Windows.Controls.InkCanvasEditingMode m_CanvasEditingMode = System.Windows.Controls.InkCanvasEditingMode.Ink;
        private double? m_spnEboardSizeInch, m_spnSizeCm, m_spnWriteingDataObjectify, m_spnWriteingObjectInitilize;
        private string m_GestureSetSelectedAreaShow = "";   // "": not read yet
        /// <summary>Pixels per 2 cm and per mm of the board, set when the writing and eraser sizes are computed.</summary>
        private double cm2toPixel, onemmtoPixel;
        #endregion

        private static RegistryKey OpenKey()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
            if (rk == null)
                rk = Registry.CurrentUser.CreateSubKey(strKey);
            return rk;
        }

        private static object ReadValue(string name, object defaultValue)
        {
            using (RegistryKey rk = OpenKey())
                return rk.GetValue(name, defaultValue);
        }

        private static void WriteValue(string name, object value)
        {
            using (RegistryKey rk = OpenKey())
                rk.SetValue(name, value);
        }

        #region product and installation
        /// <summary>The product mode of this installation (see RegHelperCom.getProductMode).</summary>
        public static RegHelperCom.enumProductMode ProductMode
        {
            get { return RegHelperCom.getProductMode(); }
        }

        /// <summary>The installation's product code (registry OemProductCode, "" when none).</summary>
        public static string OemProductCode
        {
            get { return Convert.ToString(ReadValue("OemProductCode", "")); }
        }

        /// <summary>The build number: the program's assembly version.</summary>
        public string OemBuildNumber
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>Folder of the program's executable.</summary>
        public string AppRootPath
        {
            get { return PowerInkConfig.AppRootPath; }
        }

        /// <summary>The board data folder (usage reports, education backgrounds, clip art); the data folder by default.</summary>
        public string BoardDataDirectory
        {
            get { return Convert.ToString(ReadValue("BoardDataDirectory", PowerInkConfig.DataRootPath)); }
            set { WriteValue("BoardDataDirectory", value ?? ""); NotifyPropertyChanged("BoardDataDirectory"); NotifyPropertyChanged("BoardDataDirectoryColor"); }
        }

        public string ContentsLibDirectory
        {
            get { return Convert.ToString(ReadValue("ContentsLibDirectory", "")); }
            set { WriteValue("ContentsLibDirectory", value ?? ""); NotifyPropertyChanged("ContentsLibDirectory"); NotifyPropertyChanged("ContentsLibDirectoryColor"); }
        }

        /// <summary>The program the custom program button starts.</summary>
        public string CustomProgramPath
        {
            get { return Convert.ToString(ReadValue("CustomProgramPath", "")); }
            set { WriteValue("CustomProgramPath", value ?? ""); NotifyPropertyChanged("CustomProgramPath"); NotifyPropertyChanged("CustomProgramPathColor"); }
        }

        /// <summary>The user's logo image (a full path), "" for none.</summary>
        public string UserDefineLogoPng
        {
            get { return Convert.ToString(ReadValue("UserDefineLogoPng", "")); }
            set { WriteValue("UserDefineLogoPng", value ?? ""); NotifyPropertyChanged("UserDefineLogoPng"); NotifyPropertyChanged("ImgUserDefineLogoPng"); }
        }

        /// <summary>What the program button starts: a name of enumRGProgramSelect.</summary>
        public string RGProgramSelect
        {
            get { return Convert.ToString(ReadValue("RGProgramSelect", enumRGProgramSelect.WebBrowser.ToString())); }
            set { WriteValue("RGProgramSelect", value); NotifyPropertyChanged("RGProgramSelect"); NotifyPropertyChanged("Func13IconActive"); NotifyPropertyChanged("Func13IconDeactive"); }
        }

        /// <summary>Grey level (0..255) of the board background the grayscale setting starts from.</summary>
        public int BgInputGrayedLevel
        {
            get { return Convert.ToInt32(ReadValue("BgInputGrayedLevel", 255)); }
            set { WriteValue("BgInputGrayedLevel", value); NotifyPropertyChanged("BgInputGrayedLevel"); NotifyPropertyChanged("BackgroundGrayscale"); }
        }
        #endregion

        /// <summary>Whether strokes and objects can be moved by gesture on the board ("Use" = on).</summary>
        public string RGBoardDataMoveGestureSet
        {
            get { return Convert.ToString(ReadValue("RGBoardDataMoveGestureSet", "Use")); }
            set { WriteValue("RGBoardDataMoveGestureSet", value ?? ""); mIsUseStrokeObjectMoveGesture = null; NotifyPropertyChanged("RGBoardDataMoveGestureSet"); NotifyPropertyChanged("IsUseStrokeObjectMoveGesture"); }
        }

        #region instances and elevation (read by App at start)
        /// <summary>Whether one instance per screen may run (off: a second start exits).</summary>
        public bool AllowNScreenProcess
        {
            get { return Convert.ToInt32(ReadValue("AllowNScreenProcess", 0)) != 0; }
            set { WriteValue("AllowNScreenProcess", value ? 1 : 0); NotifyPropertyChanged("AllowNScreenProcess"); }
        }

        /// <summary>
        /// State of the running instances: 2 lets a further instance start on another screen
        /// even when every screen has one.
        /// </summary>
        public int ProcessState
        {
            get { return Convert.ToInt32(ReadValue("ProcessState", 0)); }
            set { WriteValue("ProcessState", value); }
        }

        /// <summary>Main window handle of the running instance, which a second start signals.</summary>
        public IntPtr ProcessHWND
        {
            get { return new IntPtr(Convert.ToInt64(ReadValue("ProcessHWND", 0L))); }
            set { WriteValue("ProcessHWND", value.ToInt64()); }
        }

        /// <summary>
        /// Whether the program restarts itself with administrator rights: the RunAsAdmin value of
        /// env.ini's Default section, which App reads at start.
        /// </summary>
        public bool RunAsAdmin
        {
            get
            {
                string v = App.inifile == null ? "" : App.inifile.ReadValue(App.DEFAULT_SECTION, "RunAsAdmin");
                return v == "" ? RunAsAdmin_Static_Default : Convert.ToBoolean(v);
            }
            set
            {
                if (App.inifile != null)
                    App.inifile.WriteValue(App.DEFAULT_SECTION, "RunAsAdmin", value.ToString());
                NotifyPropertyChanged("RunAsAdmin");
            }
        }

        /// <summary>Failed elevations on RunAsAdminFailDate.</summary>
        public int RunAsAdminFailCount
        {
            get { return Convert.ToInt32(ReadValue("RunAsAdminFailCount", 0)); }
            set { WriteValue("RunAsAdminFailCount", value); }
        }

        /// <summary>Day (yyyy-MM-dd) of the last failed elevation, "" when none.</summary>
        public string RunAsAdminFailDate
        {
            get { return Convert.ToString(ReadValue("RunAsAdminFailDate", "")); }
            set { WriteValue("RunAsAdminFailDate", value ?? ""); }
        }
        #endregion

        #region updater
        /// <summary>"1" when an update is waiting to be installed at the next elevated start.</summary>
        public string UpdaterStatus
        {
            get { return Convert.ToString(ReadValue("UpdaterStatus", "0")); }
            set { WriteValue("UpdaterStatus", value ?? "0"); NotifyPropertyChanged("UpdaterStatus"); }
        }

        /// <summary>Where the updater comes from; set by updateSiteInfoAction.</summary>
        public static UpdateSiteInfo? updateSiteInfo;

        /// <summary>
        /// Reads the update site (registry UpdateSiteUri, may hold "$$$" for the content server
        /// domain) and the updater's file name (UpdaterApp) into updateSiteInfo. App calls it by
        /// reflection on an elevated start. No site set means no update.
        /// </summary>
        private static void updateSiteInfoAction()
        {
            string site = Convert.ToString(ReadValue("UpdateSiteUri", ""));
            string app = Convert.ToString(ReadValue("UpdaterApp", ""));
            updateSiteInfo = new UpdateSiteInfo(site != "" && app != "", site, app);
        }
        #endregion

        #region view state
        public FlowDirection ApplicationFlowDirection
        {
            get { return mApplicationFlowDirection; }
            set { mApplicationFlowDirection = value; NotifyPropertyChanged("ApplicationFlowDirection"); }
        }
        private FlowDirection mApplicationFlowDirection = FlowDirection.LeftToRight;

        public XmlLanguage ApplicationFlowDirectionLang
        {
            get { return mApplicationFlowDirectionLang; }
            set { mApplicationFlowDirectionLang = value; NotifyPropertyChanged("ApplicationFlowDirectionLang"); }
        }
        private XmlLanguage mApplicationFlowDirectionLang;

        /// <summary>Cursor of scrolling towards the reading direction's end (east in left-to-right).</summary>
        public Cursor ApplicaitonFlowDirectionCursorEast
        {
            get { return mCursorEast; }
            set { mCursorEast = value; NotifyPropertyChanged("ApplicaitonFlowDirectionCursorEast"); }
        }
        private Cursor mCursorEast = Cursors.ScrollE;

        public Cursor ApplicaitonFlowDirectionCursorWest
        {
            get { return mCursorWest; }
            set { mCursorWest = value; NotifyPropertyChanged("ApplicaitonFlowDirectionCursorWest"); }
        }
        private Cursor mCursorWest = Cursors.ScrollW;

        /// <summary>Visible only in window (desktop pen) mode; see ModeChanged.</summary>
        public Visibility WheneverVisibleIfWindowMode
        {
            get { return mWheneverVisibleIfWindowMode; }
            set { mWheneverVisibleIfWindowMode = value; NotifyPropertyChanged("WheneverVisibleIfWindowMode"); }
        }
        private Visibility mWheneverVisibleIfWindowMode = Visibility.Hidden;

        // Shown-state flags mirrored from the visibility properties of RegiHelperSrc.PanelsAndAutoSave.
        public bool IsScreenRecVisible { get; set; }
        public bool IsMagnifyVisible { get; set; }
        public bool IsSpotlightVisible { get; set; }
        public bool IsPalette2013Visible { get; set; }
        public bool IsPaletteUDVisible { get; set; }
        #endregion
    }
}

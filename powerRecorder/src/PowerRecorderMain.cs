/*
 * Declares the state of the main screen-recording window: Win32 message constants, the
 * designer-created controls for video, codec, audio and watermark settings, the screen recorder
 * interface and its timers, and the screen and window rectangles used to size the capture area.
 * Most fields start at their C# defaults or at small explicit values. Dispose releases the
 * designer's component container before handing off to the base Form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using OhSoft.SDK.ScreenCamcoder;
using WPFBorder;
using System.Management;
using System.Threading;

using System.Windows.Forms.Integration; // WindowsFormsIntegration.dll 사용

using System.Security.Permissions;
using System.Security;

namespace powerRecorder
{
   public partial class PowerRecorderMain : Form
   {
      #region open_folder
      /// <summary>
      /// WM_MOVE, WM_USER and WM_SYSCOMMAND are standard Win32 message IDs. WM_USER (1024) is the
      /// lowest value free for private window messages, so a custom message must be WM_USER plus an
      /// offset to stay clear of system messages.
      /// </summary>
      public const int WM_MOVE = 0x0003;
      public const int WM_USER = 0x400; // 1024
      public const int WM_SYSCOMMAND = 0x112;
      /// <summary>
      /// SC_CLOSE is not a message itself but a command code carried in the wParam of
      /// WM_SYSCOMMAND. Windows uses the low four bits of that wParam internally, so it is matched
      /// against wParam &amp; 0xFFF0.
      /// </summary>
      public const int SC_CLOSE = 0xF060;

      private const string FOLDER = "Folder";
      private const string OPEN = "Open";

      #endregion open_folder

      /// <summary>
      /// 0x78 is 120 in decimal, so together with the width below these constants set a minimum
      /// recording size of 160 wide by 120 high.
      /// </summary>
      private const int MIN_HEIGHT_RECORDING = 0x78;
      private const int MIN_WIDHT_RECORDING = 160;
      /// <summary>
      /// N100 and N2000 are Int64, so arithmetic mixing them with int values is done in 64 bits and
      /// cannot overflow at int range.
      /// </summary>
      private const Int32 DEVIDE8 = 0x08;
      private const Int64 N100 = 100;
      private const Int64 N2000 = 2000;
      private const Int64 N500 = 900;

      /// <summary>
      /// Designer container for the form's components; Dispose releases it only when it is
      /// non-null.
      /// </summary>
      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.Button btnStartRecord;
      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.RadioButton rdoAVI;
      private System.Windows.Forms.RadioButton rdoWMV;
      private System.Windows.Forms.RadioButton rdoMP4;
      private System.Windows.Forms.Label lblFPS;
      private System.Windows.Forms.NumericUpDown tbFPS;
      private System.Windows.Forms.Button btnStopRecord;
      private System.Windows.Forms.Button btnPause;
      private System.Windows.Forms.Button btnResume;
      private System.Windows.Forms.TabControl tabControl1;
      private System.Windows.Forms.TabPage tpVideo;
      private System.Windows.Forms.GroupBox groupBox4;
      private System.Windows.Forms.ComboBox cbxResizePreset;
      private NumericTextBox tbResizeHeight;
      private System.Windows.Forms.Label lblResizeHeight;
      private NumericTextBox tbResizeWidth;
      private System.Windows.Forms.Label lblResizeWidth;
      private System.Windows.Forms.GroupBox grpInputVideoSize;
      private System.Windows.Forms.ComboBox cboInputArea;
      private System.Windows.Forms.Label lblRecordFileSize;
      private NumericTextBox txtInputHeight;
      private NumericTextBox txtInputWidth;
      private System.Windows.Forms.Label lblInputHeight;
      private System.Windows.Forms.Label lblInputWidth;
      private System.Windows.Forms.CheckBox chkSameInputSize;
      private System.Windows.Forms.GroupBox groupBox7;
      private System.Windows.Forms.CheckBox chkDisplayGuideLine;
      private System.Windows.Forms.CheckBox chkCursorTrace;
      private System.Windows.Forms.Button btnOpenFolder;
      private System.Windows.Forms.RadioButton rdo2nd;
      private System.Windows.Forms.RadioButton rdo1st;
      private System.Windows.Forms.RadioButton rdoScreenAll;
      private System.Windows.Forms.Label lblBuildNO;
      private System.Windows.Forms.Button btnClose;
      private System.Windows.Forms.Label lblOutputSize;
      private System.Windows.Forms.GroupBox grpTabWatermark;
      private System.Windows.Forms.Button btnWatermarkBrowser;
      private NumericTextBox tbTopBottomMargins;
      private System.Windows.Forms.Label label10;
      private NumericTextBox tbLeftRightMargins;
      private System.Windows.Forms.Label label9;
      private NumericTextBox tbWatermarkOpacity;
      private System.Windows.Forms.Label lblWatermarkOpacity;
      private System.Windows.Forms.TextBox tbWatermarkPath;
      private System.Windows.Forms.Label label8;
      private System.Windows.Forms.CheckBox chkUseWatermark;
      private System.Windows.Forms.GroupBox groupBox6;
      private System.Windows.Forms.RadioButton rbWatermarkRightBottom;
      private System.Windows.Forms.RadioButton rbWatermarkBottomHCenter;
      private System.Windows.Forms.RadioButton rbWatermarkLeftBottom;
      private System.Windows.Forms.RadioButton rbWatermarkRightVCenter;
      private System.Windows.Forms.RadioButton rbWatermarkCenter;
      private System.Windows.Forms.RadioButton rbWatermakrLeftVCenter;
      private System.Windows.Forms.RadioButton rbWatermakrRightTop;
      private System.Windows.Forms.RadioButton rbWatermarkTopHCenter;
      private System.Windows.Forms.RadioButton rbWatermakrLeftTop;
      private System.Windows.Forms.GroupBox grpAudio;
      private System.Windows.Forms.ComboBox cbxMicrophoneInputSource;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.CheckBox chkRecordMicrophone;
      private System.Windows.Forms.CheckBox chkRecordSystemSound;
      private System.Windows.Forms.ComboBox cbxMicrophone;
      private System.Windows.Forms.GroupBox grpCodec;
      private System.Windows.Forms.ComboBox cbxCodecListAvi;
      private System.Windows.Forms.ComboBox cbxCodecListWmv;
      private System.Windows.Forms.ComboBox cbxCodecListMp4;
      private System.Windows.Forms.TrackBar trackBarVideoQuality;
      private System.Windows.Forms.Label lblVideoQuality;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.ComboBox cbxContainerList;
      private System.Windows.Forms.Label label2;
      internal System.Windows.Forms.TabPage tpCodec;
      internal System.Windows.Forms.TabPage tpAudio;
      internal System.Windows.Forms.TabPage tpWatermark;
      private System.Windows.Forms.Panel wpfHostPanel;
      private System.Windows.Forms.Label lblScrollLockEnable;
      private System.Windows.Forms.Label lblMarginInput;
      private System.Windows.Forms.NumericUpDown spnMarginInput;
      private System.Windows.Forms.Label lbWatermarkHeight;
      private System.Windows.Forms.Label lbWatermarkWidth;
      private System.Windows.Forms.CheckBox chkFolderName;
      private WPFBorder.RegionWnd powerRecordRegion;

      /// <summary>
      /// Typed by the SDK interface, so this form depends only on the interface contract and not on
      /// a concrete recorder class.
      /// </summary>
      private IScreenCamcoder ScreenCamcoder_;
      private Loader Loader_;
      private bool m_recording_;
      private System.Windows.Forms.Timer timer;
      private System.Windows.Forms.Timer timer_topmost;
      private int m_RecordSizeWidth;
      private int m_RecordSizeHeight;
      private RECT m_preRect;
      private long LockTime;
      private UpdateRecordRectPtr rectChangeFunction;
      private Rectangle vScreen;
      /// <summary>
      /// Nullable so that null can mean no point is stored, which is different from a stored point
      /// at (0,0).
      /// </summary>
      private Point? ptCursor;
      private int gFPS;

      #region ID_DECLARE

     //! CounfigValue#140225begin
      private string tbOutputFilename_Text;
      private string m_file_or_folder;

      #endregion ID_DECLARE

      private String ProcessName;

      public RECT recentelyRecordRect;
      
      /// <summary>
      /// Starts false explicitly; fields with no initializer also start at false, 0 or null by C#
      /// rules.
      /// </summary>
      private bool IsLoadCompleted = false;

      /// <summary>
      /// ElementHost from WindowsFormsIntegration is the Windows Forms control able to host WPF
      /// elements. With no access modifier this field is private.
      /// </summary>
      System.Windows.Forms.Integration.ElementHost ctrlHost;

     //! SetPosition[Region]
      private bool m_isWndMsgState = false;
      
      private bool OneFocus = false;

      private bool isOnResume = false;
      /// <summary>
      /// Unsigned, so it cannot hold a negative value; it starts at 0.
      /// </summary>
      private uint beforeResumeTime = 0;

    //!SysWindowsFormTrace:PrimaryScreen
      private Rectangle ScreenPrimaryScreen;
      private Rectangle SystemParametersPrimaryScreen;
      private Rectangle AllScreens0;
      private Rectangle AllScreens1;
      private Rectangle SystemInformationVirtualScreen;
      /// <summary>
      /// Index into the screen list, starting at the first entry.
      /// </summary>
      private int PrimaryScreenIndex = 0;

      private System.Windows.Forms.Timer timer_start_record;
      private string gFilename;

      private bool isActivating = false;
      private RECT preRecordRect;
      private bool onFixInputWH = false;

      private bool isOnrdo1st = false;
      private bool isHighDPINotApply = false;
      private int firstWidth = 0;
      private int firstHeight = 0;

      private bool chkCursorTrace_Checked = false;
      private bool isShiftKeyDown = false;
      private bool CaretPosMode = false;
      private Point savedPosCursorPos;
      private long beforeTime;
      /// <summary>
      /// Five hours, built once per form instance.
      /// </summary>
      private TimeSpan Hour5 = new TimeSpan(5, 0, 0);

      /// <summary>
      /// Static, so a single RECT is shared by every instance of this form, and internal, so other
      /// classes in the assembly can read and change it; a change made through one form is seen by
      /// all of them.
      /// </summary>
      internal static CNativeWin32.RECT rectWND = new CNativeWin32.RECT();

        private int prevHWND_width = 0;
        private int prevHWND_height = 0;
        /// <summary>
        /// IntPtr.Zero is the null window handle, so this starts with no previous window stored.
        /// </summary>
        private IntPtr m_prevHWND = IntPtr.Zero;

        /// <summary>
        /// Declared decimal to match the type of NumericUpDown.Value, so values copied from
        /// spnMarginInput need no conversion.
        /// </summary>
        private decimal spnMarginInput_Value = 0;
        private decimal spnMarginInput_hiddenValue = 0;
        private bool OnReFitVScreen_main = false;

        private bool not_opened = false;
        private bool is_donot_save_mode = false;
        private bool isExistSavedFolder = false;
        private bool autoStart = false;
        private string tillmin = "";
        private int readMilisec = 120;

        /// <summary>
        /// Standard Windows Forms dispose pattern: disposing is true when called through Dispose()
        /// and false when called from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed objects such as the component container are released only on the disposing
            // path, because during finalization they may already be finalized. The null check
            // covers a form that never created a container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Runs on both paths and whether or not components exists, so the base Form always
            // releases its own window handle and resources.
            base.Dispose(disposing);
        }
   }
}

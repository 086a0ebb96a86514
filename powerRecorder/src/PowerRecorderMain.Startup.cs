/*
 * Builds the recorder's main window when it loads and restores its saved settings, then keeps it
 * in front while it is open. The load handler first reads the saved folder, the monitor geometry
 * and the DPI ratio, and then the command-line switches. Next it hosts the WPF border window that
 * marks the capture region, starts two timers and fills the size lists, and calls ReadProfile last
 * so that the saved values land on controls that are already set up. Later, a one-second timer
 * pulls focus back to this form or to the region window. Other handlers marshal global key and
 * Scroll Lock notices onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Linq;
using Microsoft.Win32;
using OhSoft;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using OhSoft.SDK;
using OhSoft.SDK.ScreenCamcoder;
using WPFBorder;
using System.Management;
namespace powerRecorder
{
    public partial class PowerRecorderMain : Form
    {
        #region 변수부
        /// <summary>
        /// Size presets shared by the input-area and resize combo boxes. The order of insertion
        /// fixes the indices that ReadProfile relies on: 0 is "Custom", 1 is the full virtual
        /// screen, and on multi-monitor systems 2 is the primary screen.
        /// </summary>
        private List<VideoSizeItem> arrScreen = new List<VideoSizeItem>();
        /// <summary>
        /// Cached result of AuthCheck. Null means the check has not run yet, and after the first
        /// call it holds that first answer for the rest of the run.
        /// </summary>
        private bool? m_AuthCheck = default(bool?);
        private String tbOutputDirectory_Text = "";
        bool isFirst = true;

        /// <summary>
        /// Window found by a "|Title" command-line argument. The topmost timer resets it to zero
        /// once the window no longer exists.
        /// </summary>
        private IntPtr FromHWND = IntPtr.Zero; 

        private string LICENSE_KEY = "<LICENSE_KEY>";

        /// <summary>
        /// Upper bound for the cursor-trace margin spinner. Load also uses it as the spinner's
        /// initial backing value.
        /// </summary>
        private int MARGIN_INPUT_MAX300 = 300;

        bool is_alone_mode = true;
        /// <summary>
        /// Set from the /cursorrec: switch. When false, " Cursor(X)" is added to strTitle.
        /// </summary>
        bool cursorRec = true;

        /// <summary>
        /// Suffixes built from the command-line switches, for example " Cursor(X) AutoStarted
        /// 30Min".
        /// </summary>
        string strTitle = "";
        #endregion

        public PowerRecorderMain()
        {
            InitializeComponent();
        }

        private void PowerRecorderMain_Load(object sender, EventArgs e)
        {
            // The container list comes first: the saved folder's colour reads the chosen container.
            InitCodecControls();
            // Records whether a saved output folder key exists. The label branches below test this
            // before they trust RegHelper.Folder.
            this.isExistSavedFolder = RegHelper.GetContainsName("folder");

            this.VisibleChanged += PowerRecorderMain_VisibleChanged;

            // Three outcomes: with a naming mode set and a folder that exists, the label shows the
            // path plus the mode and gets coloured; with no naming mode but an existing folder,
            // only the path is shown; otherwise the checkbox is unchecked and hidden.
            if (this.isExistSavedFolder && RegHelper.FileNameVideo != 0)
            {
                if (this.isExistSavedFolder && System.IO.Directory.Exists(RegHelper.Folder))
                {
                    // Mode 2 appends "(date time)" to the label. chkFolderColorSetting only acts
                    // on mode 1.
                    this.chkFolderName.Text = "SavePath: " + RegHelper.Folder + " (video file) " + ((RegHelper.FileNameVideo == 2) ? "(date time)" : "");
                    this.chkFolderName.Checked = true;
                    chkFolderColorSetting();
                }
                else
                {
                    this.chkFolderName.Checked = false;
                    this.chkFolderName.Visible = false;
                }
            }
            else if (this.isExistSavedFolder && System.IO.Directory.Exists(RegHelper.Folder))
            {
                this.chkFolderName.Text = "SavePath: " + RegHelper.Folder;
                this.chkFolderName.Checked = true;
            }
            else
            {
                this.chkFolderName.Checked = false;
                this.chkFolderName.Visible = false;
            }

            AutoScaleMode = AutoScaleMode.Dpi;
            AutoSize = false;

            if (HighDPINotApply())
            {
                this.isHighDPINotApply = true;
            }

            // SystemParameters reports the primary width in WPF device-independent units. The WMI
            // check compares this against the physical monitor widths to decide whether DPI
            // scaling is in effect.
            double paramWidth = SystemParameters.PrimaryScreenWidth;
            double p_semiRatioX = 1;

            // When no monitor reports the same width, scaling is assumed and ratioX is derived
            // from the DPI. At 144 DPI it is (1.0416667 × 48 + 100) / 100 = 1.5, and at 120 DPI it
            // is 1.25. At 96 DPI it is 1.0.
            if (!wmiDesktopScreenWidth_isSame(paramWidth, out p_semiRatioX))
            {
                ratioX = (1.0416666666666667 * (RegHelperSrc.AppliedDPI() - 96) + 100.0) / 100.0;
            }

            // The out value from the WMI check is not applied here. Screen-based rectangles are
            // always scaled by 1.0, and only the SystemParameters rectangle uses ratioX.
            semiRatioX = 1.0;

            ScreenPrimaryScreen = getRectangleByRatioX(Screen.PrimaryScreen.Bounds, semiRatioX);
            // Scaled by ratioX because SystemParameters measures in device-independent units,
            // while the other rectangles come from Screen or SystemInformation in pixels.
            SystemParametersPrimaryScreen = getRectangleByRatioX(new Rectangle(0, 0, ToInt(SystemParameters.PrimaryScreenWidth), ToInt(SystemParameters.PrimaryScreenHeight)), ratioX);
            AllScreens0 = getRectangleByRatioX(Screen.AllScreens[0].Bounds, semiRatioX);
            PrimaryScreenIndex = 0;
            // Only the first two monitors are examined. PrimaryScreenIndex becomes 1 only when the
            // second entry is the primary screen.
            if (1 < Screen.AllScreens.Count())
            {
                AllScreens1 = getRectangleByRatioX(Screen.AllScreens[1].Bounds, semiRatioX);

                if (Screen.AllScreens[1].Primary)
                {
                    PrimaryScreenIndex = 1;
                }
            }

            SystemInformationVirtualScreen = getRectangleByRatioX(SystemInformation.VirtualScreen, semiRatioX);

            // The recording size limit is the whole virtual desktop, so on two monitors side by
            // side it spans both.
            MAX_WIDHT_RECORDING = SystemInformationVirtualScreen.Width;
            MAX_HEIGHT_RECORDING = SystemInformationVirtualScreen.Height;

            String[] args = Program.Args;
            // An argument that starts with "|" carries a window title after the bar, and
            // FindWindow looks it up by that title. If several are given, the last one wins.
            foreach(String arg in args)
            {
                if (arg.StartsWith("|"))
                {
                    this.FromHWND = CNativeWin32.FindWindow(null, arg.Substring(1));
                }
            }
            cursorRec = Convert.ToBoolean(getParamValue(args, "/cursorrec:", "true"));
            autoStart = Convert.ToBoolean(getParamValue(args, "/autostart:", "false"));
            // The ready delay defaults to 5500 ms and is clamped to 0–9999. For example,
            // /ready:12000 becomes 9999 and /ready:-5 becomes 0.
            readMilisec = Convert.ToInt32(getParamValue(args, "/ready:", "5500"));
            if(readMilisec < 0)
            {
                readMilisec = 0;
            }
            else if(9999 < readMilisec)
            {
                readMilisec = 9999;
            }
            // With no /tillmin: switch the limit is five hours. /tillmin:30 gives a 30-minute
            // TimeSpan, and Convert.ToInt32 throws on text that is not numeric.
            tillmin = getParamValue(args, "/tillmin:", "");
            if(tillmin == "")
            {
                Hour5 = new TimeSpan(5, 0, 0);
            }
            else
            {
                Hour5 = new TimeSpan(0, Convert.ToInt32(tillmin), 0);
            }
            if (!cursorRec)
            {
                strTitle += " Cursor(X)";
            }
            if (autoStart)
            {
                strTitle += " AutoStarted";
            }
            if (tillmin != "")
            {
                strTitle = strTitle + " " + tillmin + "Min";
            }

            // ElementHost lets the WinForms panel hold the WPF border window, and that window
            // supplies the capture-region object.
            ctrlHost = new System.Windows.Forms.Integration.ElementHost();
            ctrlHost.Dock = DockStyle.Fill;
            wpfHostPanel.Controls.Add(ctrlHost);
            

            WpfBorderWindow thisWon = new WpfBorderWindow();
            ctrlHost.Child = thisWon;

            // Every later step that touches powerRecordRegion depends on this assignment, so the
            // region must be fetched before the event hookups and the ReadProfile call below.
            this.powerRecordRegion = thisWon.GetRegion();

            // The static copies are set only after ratioX is final, so the native helpers and
            // RegionWnd work from the same scale as this form.
            CNativeWin32.ratioX = ratioX;
            RegionWnd.ratioX = ratioX;
            RegionWnd.semiRatioX = semiRatioX;

            lblBuildNO.Text = "20171013054";
            lblOutputSize.Text = "";
            
            this.powerRecordRegion.SizePosChanged += powerRecordRegion_SizePosChanged;
            this.powerRecordRegion.TellResume += powerRecordRegion_TellResume;

            vScreen = SystemParametersPrimaryScreen;

            // 200 ms timer for recording-time updates. It is created here and is not started here.
            timer = new System.Windows.Forms.Timer();
            timer.Interval = 200;
            timer.Tick += new EventHandler(OnTimedEvent);

            // The one-second timer runs timer_topmost_Tick, which keeps this form or the region
            // window in front.
            timer_topmost = new System.Windows.Forms.Timer();
            timer_topmost.Interval = 1000;
            timer_topmost.Tick += new EventHandler(timer_topmost_Tick);

            // recorder
            this.rectChangeFunction = new UpdateRecordRectPtr(UpdateRecordRectCallback);
            
            InitAudioControls();
            
            // Called once by hand before the handler is attached, so the quality labels match the
            // trackbar's starting value.
            trackBarVideoQuality_ValueChanged(this, null);
            trackBarVideoQuality.ValueChanged += new EventHandler(trackBarVideoQuality_ValueChanged);

            btnWatermarkBrowser.Click += btnWatermarkBrowser_Click;

            this.FormClosing += Form1_FormClosing;
            
            arrScreen.Add(new VideoSizeItem("Custom", 0, 0));
            arrScreen.Add(new VideoSizeItem("Full Screen (" + SystemInformationVirtualScreen.Width + "x" + SystemInformationVirtualScreen.Height + ")",
                SystemInformationVirtualScreen.Width, SystemInformationVirtualScreen.Height));

            // On multi-monitor systems the primary screen is added as "1st". The loop then adds
            // the first of screens 0 and 1 that is not primary as "2nd" and stops. With the
            // primary at index 1, i = 0 adds AllScreens0; with the primary at index 0, i = 1 adds
            // AllScreens1.
            if (1 < Screen.AllScreens.Count())
            {
                arrScreen.Add(new VideoSizeItem("1st Screen Size (" + ScreenPrimaryScreen.Width 
                        + "x" + ScreenPrimaryScreen.Height + ")", 
                        ScreenPrimaryScreen.Width, ScreenPrimaryScreen.Height));

                for (int i = 0; i < Screen.AllScreens.Count(); i++)
                {
                    if (i == 0 && i != PrimaryScreenIndex)
                    {
                        arrScreen.Add(new VideoSizeItem("2nd Screen Size (" + AllScreens0.Width 
                            + "x" + AllScreens0.Height + ")", 
                            AllScreens0.Width, AllScreens0.Height));
                        break;
                    }
                    else if (i == 1 && i != PrimaryScreenIndex)
                    {
                        arrScreen.Add(new VideoSizeItem("2nd Screen Size (" + AllScreens1.Width 
                            + "x" + AllScreens1.Height + ")", 
                            AllScreens1.Width, AllScreens1.Height));
                        break;
                    }
                }
            }
            else
            {
                // With a single monitor the per-screen radio buttons are hidden and the whole
                // screen is forced.
                rdo2nd.Visible = false;
                rdo1st.Visible = false;
                rdoScreenAll.Checked = true;
            }

            arrScreen.Add(new VideoSizeItem("320 x 240 QVGA", 320, 240));
            arrScreen.Add(new VideoSizeItem("640 x 480 VGA", 640, 480));
            arrScreen.Add(new VideoSizeItem("768 x 576 PAL", 768, 576));
            arrScreen.Add(new VideoSizeItem("800 x 600 SVGA", 800, 600));
            arrScreen.Add(new VideoSizeItem("960 x 540 qHD", 960, 540));
            arrScreen.Add(new VideoSizeItem("1024 x 768 XGA", 1024, 768));
            arrScreen.Add(new VideoSizeItem("1280 x 720 HDTV", 1280, 720));
            arrScreen.Add(new VideoSizeItem("1280 x 1024 SXGA", 1280, 1024));
            arrScreen.Add(new VideoSizeItem("1366 x 768 HD", 1366, 768));
            arrScreen.Add(new VideoSizeItem("1400 x 1050 SXGA+", 1400, 1050));
            arrScreen.Add(new VideoSizeItem("1440 x 900 WSXGA", 1440, 900));
            arrScreen.Add(new VideoSizeItem("1600 x 900 HD+", 1600, 900));
            arrScreen.Add(new VideoSizeItem("1600 x 1200 UXGA", 1600, 1200));
            arrScreen.Add(new VideoSizeItem("1680 x 945 WXGA++", 1680, 945));
            arrScreen.Add(new VideoSizeItem("1680 x 1050 WSXGA+", 1680, 1050));
            arrScreen.Add(new VideoSizeItem("1920 x 1080 FullHD", 1920, 1080));
            arrScreen.Add(new VideoSizeItem("1920 x 1200 WUXGA", 1920, 1200));
            arrScreen.Add(new VideoSizeItem("2048 x 1536 QXGA", 2048, 1536));
            arrScreen.Add(new VideoSizeItem("2560 x 1440 WQHD", 2560, 1440));
            arrScreen.Add(new VideoSizeItem("2560 x 1600 WQXGA", 2560, 1600));
            arrScreen.Add(new VideoSizeItem("3440 x 1440 UWQHD", 3440, 1440));
            arrScreen.Add(new VideoSizeItem("3840 x 2160 4K UHD", 3840, 2160));
            arrScreen.Add(new VideoSizeItem("3840 x 2400 WQUXGA", 3840, 2400));
            arrScreen.Add(new VideoSizeItem("5120 x 2880 5K", 5120, 2880));

            arrScreen.Add(new VideoSizeItem("7680 x 4320 8K UHD", 7680, 4320));
            
            // Both combo boxes receive the same list, so an index means the same preset in each.
            AddAllBasicItemToCboArea(this.cboInputArea, arrScreen);
            AddAllBasicItemToCboArea(this.cbxResizePreset, arrScreen);

            btnPause.Enabled = false;
            btnStopRecord.Enabled = false;

            ProcessName = Process.GetCurrentProcess().ProcessName;

            // Reading Handle here forces the window handle to be created, and the value is
            // published through RegHelper.MainHWND.
            RegHelper.MainHWND = (int)this.Handle;


            this.Paint += PowerRecorderMain_Paint;
            this.RegionChanged += PowerRecorderMain_RegionChanged;

            this.ResizeBegin += PowerRecorderMain_ResizeBegin;
            this.ResizeEnd += PowerRecorderMain_ResizeEnd;
            this.Shown += PowerRecorderMain_Shown;

            this.StyleChanged += PowerRecorderMain_StyleChanged;

            this.SystemColorsChanged += PowerRecorderMain_SystemColorsChanged;

            this.Validated += PowerRecorderMain_Validated;

            this.cbxContainerList.SelectedIndexChanged += cbxContainerList_SelectedIndexChanged;

            CNativeWin32.ScrollLockLabelVisible += CNativeWin32_ScrollLockLabelVisible;

            // Plain assignment, so this form replaces any earlier global key listener instead of
            // adding to it.
            Program.GlobalKeyDown = this.Program_GlobalKeyDown;

            this.powerRecordRegion.Show();
            // The spinner's Maximum must be 300 before ReadProfile assigns the saved margin,
            // because NumericUpDown throws ArgumentOutOfRangeException for a value above Maximum.
            spnMarginInput_Value = this.MARGIN_INPUT_MAX300;
            this.spnMarginInput.Maximum = this.MARGIN_INPUT_MAX300;

            // Runs after the preset lists, audio controls and region window exist, since it
            // selects items in those lists and sizes that window.
            ReadProfile();
            InitResizeVideoSettings();

            this.powerRecordRegion.windowMove();

            IsLoadCompleted = true;
            this.powerRecordRegion.Topmost = true;

            // The margin input only matters while the cursor is being traced, so it is enabled to
            // match the restored checkbox.
            if (chkCursorTrace.Checked)
            {
                lblMarginInput.Enabled = true;
                spnMarginInput.Enabled = true;
            }
            else
            {
                lblMarginInput.Enabled = false;
                spnMarginInput.Enabled = false;
            }
            TopMost = true;
        }

        /// <summary>
        /// Auto-start fires at most once: the flag is cleared before the click so later visibility
        /// changes do not start another recording. It also requires isFirst to be false and a saved
        /// folder to be checked.
        /// </summary>
        private void PowerRecorderMain_VisibleChanged(object sender, EventArgs e)
        {
            if(autoStart)
            {
                if (!isFirst)
                {
                    if(chkFolderName.Checked)
                    {
                        autoStart = false;
                        btnStartRecord.PerformClick();
                    }
                }
            }
        }

        /// <summary>
        /// Only under naming mode 1 does the label turn red when the target file (folder, separator
        /// and the selected container's extension) already exists, and black otherwise. It assumes
        /// a container item is selected, because a null SelectedItem would make container.Ext
        /// throw.
        /// </summary>
        private void chkFolderColorSetting()
        {
            if (RegHelper.FileNameVideo == 1)
            {
                ContainerItem container = (ContainerItem)cbxContainerList.SelectedItem;
                if (chkFolderName.Checked && System.IO.File.Exists(RegHelper.Folder + CNativeWin32.SEPA + container.Ext))
                {
                    chkFolderName.ForeColor = Color.Red;
                }
                else
                {
                    chkFolderName.ForeColor = Color.Black;
                }

            }
        }
        /// <summary>
        /// The key code arrives outside normal form event handling. BeginInvoke queues
        /// globalKeyDown on the UI thread without waiting for it.
        /// </summary>
        private void Program_GlobalKeyDown(int key)
        {
            this.BeginInvoke((MethodInvoker)delegate
            {
                this.globalKeyDown((Keys)key);
            });
        }

        /// <summary>
        /// Shrinks the cached screen rectangle by the margin on each axis. A 1920×1080 screen with
        /// a margin of 300 becomes 1620×780.
        /// </summary>
        private void ReFitVScreen()
        {
            vScreen.Width = ToInt(vScreen.Width - (int)this.spnMarginInput.Value);
            vScreen.Height = ToInt(vScreen.Height - (int)this.spnMarginInput.Value);
        }
        /// <summary>
        /// Hiding happens unconditionally, but showing needs three things: cursor trace must be on,
        /// the record size must reach the window rectangle's width or height, and it must still be
        /// smaller than vScreen on at least one axis.
        /// </summary>
        private void CNativeWin32_ScrollLockLabelVisible(bool v)
        {
            this.BeginInvoke((MethodInvoker)delegate
            {
                if (!v)
                {
                    this.lblScrollLockEnable.Visible = v;
                }
                else
                {
                    if (this.chkCursorTrace_Checked)
                    {
                        if (this.RecordSizeWidth <= rectWND.Right - rectWND.Left || this.RecordSizeHeight <= rectWND.Bottom - rectWND.Top)
                        {
                            if (this.RecordSizeWidth < vScreen.Width || this.RecordSizeHeight < vScreen.Height)
                            {
                                this.lblScrollLockEnable.Visible = v;
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Builds the executable's path from the assembly folder and process name, then asks
        /// RegHelperSrc whether a "HIGHDPIAWARE" setting applies to it. LastIndexOf assumes the
        /// assembly path contains the separator.
        /// </summary>
        private bool HighDPINotApply()
        {
            String assemblyPath = Assembly.GetExecutingAssembly().Location;
            String assemblyDir = assemblyPath.Remove(assemblyPath.LastIndexOf(CNativeWin32.SEPA));

            String exePath1 = assemblyDir + CNativeWin32.SEPA + Process.GetCurrentProcess().ProcessName + ".exe";
            return RegHelperSrc.HighDPINotApply(exePath1, "HIGHDPIAWARE");
        }

        private void powerRecordRegion_TellResume()
        {
            this.ResumeListenFunc();
        }

        /// <summary>
        /// Convert.ToInt32 of Math.Round uses banker's rounding, so 2.5 becomes 2 and 3.5 becomes
        /// 4.
        /// </summary>
        private int ToInt(double p)
        {
            return Convert.ToInt32(Math.Round(p));
        }

        #region wmiDesktopScreenWidth_isSame(double paramWidth, out double p_semiRatioX)
        /// <summary>
        /// Returns true as soon as a WMI monitor's ScreenWidth equals paramWidth. The out value is
        /// the largest ratio of monitor width to primary-screen pixel width seen before that point,
        /// and never below 1. For example, 1920 over 1280 gives 1.5.
        /// </summary>
        private bool wmiDesktopScreenWidth_isSame(double paramWidth, out double p_semiRatioX)
        {
            bool resultBool = false;
            p_semiRatioX = 1.0;
            double p_maxSemiRatioX = 1;
            double primaryWidth = Screen.PrimaryScreen.Bounds.Width;
            ManagementObjectSearcher searcher;
            double winSize;

            try
            {
                // Win32_DesktopMonitor can report no ScreenWidth for some monitors, and those
                // entries are skipped.
                searcher = new ManagementObjectSearcher(
                    "root\\CIMV2",
                    "SELECT * FROM Win32_DesktopMonitor");

                foreach (ManagementObject queryObj in searcher.Get())
                {
                    if(queryObj["ScreenWidth"] != null && queryObj["ScreenWidth"].ToString() != String.Empty)
                    {
                        winSize = Convert.ToDouble(queryObj["ScreenWidth"].ToString());

                        p_semiRatioX = winSize / primaryWidth;
                        if (p_maxSemiRatioX < p_semiRatioX)
                        {
                            p_maxSemiRatioX = p_semiRatioX;
                        }

                        resultBool = (winSize == paramWidth);
                        if (resultBool)
                        {
                            break;
                        }
                    }
                }
            }
            catch (ManagementException err)
            {
                // A WMI failure is shown to the user and not rethrown. The method then returns
                // false with the ratio gathered so far.
                System.Windows.Forms.MessageBox.Show("An error occurred while querying for WMI data: " + err.Message);
            }

            p_semiRatioX = p_maxSemiRatioX;
            return resultBool;
        }
        #endregion

        private void timer_topmost_Tick(object sender, EventArgs e)
        {
            // While a source window handle is being tracked, the tracking state is dropped once
            // that window has been destroyed.
            if(this.isWndMsgState)
            {
                if(this.FromHWND != IntPtr.Zero && !CNativeWin32.IsWindow(this.FromHWND))
                {
                    this.FromHWND = IntPtr.Zero;
                    this.isWndMsgState = false;
                }
            }

            // Runs only while the form is visible, normal-sized and topmost, and only when some
            // other application holds the foreground.
            if (this.Visible && this.WindowState == FormWindowState.Normal && this.TopMost)
            {
                IntPtr wnd = CNativeWin32.GetForegroundWindow();
                if (wnd != this.Handle && wnd != this.powerRecordRegion.thisHWND)
                {
                    if (!this.recording_)
                    {
                        if (wnd != this.Handle)
                        {
                            // Hit-tests the form's centre and walks up the parent chain. If
                            // another window covers that point, the form and then the region
                            // window are raised, so the region ends up on top.
                            System.Drawing.Point p = this.PointToScreen(new System.Drawing.Point(0, 0));
                            CNativeWin32.POINT pp = new CNativeWin32.POINT();
                            pp.X = p.X + this.Width / 2;
                            pp.Y = p.Y + this.Height / 2;
                            IntPtr wnd2 = CNativeWin32.WindowFromPoint(pp);

                            bool isSame = false;
                            for (; wnd2 != IntPtr.Zero; wnd2 = CNativeWin32.GetParent(wnd2))
                            {
                                if (wnd2 == this.Handle)
                                {
                                    isSame = true;
                                    break;
                                }
                            }

                            if(!isSame)
                            {
                                CNativeWin32.SetForegroundWindow(this.Handle);
                                CNativeWin32.SetForegroundWindow(powerRecordRegion.thisHWND);
                            }
                        }
                    }
                    else
                    {
                        if (this.chkDisplayGuideLine.Checked)
                        {
                            // The probe point sits inside the last recorded rectangle, offset by
                            // the region margin and 100 pixels down.
                            System.Drawing.Point p = new System.Drawing.Point(this.recentelyRecordRect.X + this.powerRecordRegion.globalMargin, this.recentelyRecordRect.Y + this.powerRecordRegion.globalMargin + 100);                            
                            CNativeWin32.POINT pp = new CNativeWin32.POINT();
                            pp.X = p.X;
                            pp.Y = p.Y;
                            IntPtr wnd2 = CNativeWin32.WindowFromPoint(pp);

                            bool isSame = false;
                            for (; wnd2 != IntPtr.Zero; wnd2 = CNativeWin32.GetParent(wnd2))
                            {
                                if (wnd2 == this.powerRecordRegion.thisHWND)
                                {
                                    isSame = true;
                                    break;
                                }
                            }

                            if (!isSame && this.powerRecordRegion.Opacity == 1.0 && !recording_)
                            {
                                CNativeWin32.SetForegroundWindow(powerRecordRegion.thisHWND);
                            }
                        }
                    }
                }
                // OneFocus makes this activation a one-time step: once set, focus is not pulled
                // back again on later ticks.
                if (!ContainsFocus && !OneFocus)
                {
                    OneFocus = true;
                    if (!recording_)
                    {
                        this.Activate();
                    }
                }
            }
        }

        private void Console_WriteLine(String p)
        {
        }

        private void PowerRecorderMain_Validated(object sender, EventArgs e)
        {
            Console_WriteLine("PowerRecorderMain_Validated"+ DateTime.Now.ToString());
        }

        private void PowerRecorderMain_SystemColorsChanged(object sender, EventArgs e)
        {
            Console_WriteLine("PowerRecorderMain_SystemColorsChanged"+ DateTime.Now.ToString());
        }

        private void PowerRecorderMain_StyleChanged(object sender, EventArgs e)
        {
            Console_WriteLine("PowerRecorderMain_StyleChanged"+ DateTime.Now.ToString());
        }

        private void PowerRecorderMain_SizeChanged(object sender, EventArgs e)
        {
            Console_WriteLine("PowerRecorderMain_SizeChanged"+ DateTime.Now.ToString());
        }

        private void PowerRecorderMain_Shown(object sender, EventArgs e)
        {
            Console_WriteLine("PowerRecorderMain_Shown" + DateTime.Now.ToString());
        }

        private void PowerRecorderMain_ResizeEnd(object sender, EventArgs e)
        {
            Console_WriteLine("PowerRecorderMain_ResizeEnd" + DateTime.Now.ToString());
        }

        private void PowerRecorderMain_ResizeBegin(object sender, EventArgs e)
        {
            Console_WriteLine("PowerRecorderMain_ResizeBegin" + DateTime.Now.ToString());
        }

        private void PowerRecorderMain_RegionChanged(object sender, EventArgs e)
        {
            Console_WriteLine("PowerRecorderMain_RegionChanged" + DateTime.Now.ToString());
        }

        private void PowerRecorderMain_Paint(object sender, PaintEventArgs e)
        {
            Console_WriteLine("PowerRecorderMain_Paint" + DateTime.Now.ToString());
        }

        /// <summary>
        /// The check is done once and stored in m_IsDebug. Debug means exactly one
        /// DebuggableAttribute exists with the JIT optimizer disabled and JIT tracking enabled.
        /// </summary>
        static bool IsDebug()
        {
            if (m_IsDebug == default(bool?))
            {
                object[] attribs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(DebuggableAttribute), false);

                if ((attribs != null) && (attribs.Length == 1))
                {
                    DebuggableAttribute debuggableAttribute = attribs[0] as DebuggableAttribute;

                    m_IsDebug = debuggableAttribute.IsJITOptimizerDisabled && debuggableAttribute.IsJITTrackingEnabled;
                }
                else
                {
                    m_IsDebug = false;
                }
            }
            return (bool)m_IsDebug;
        }


        /// <summary>
        /// The first call decides, and later calls return the cached answer without showing the
        /// message again. It passes in a debug build or when either RegHelperSrc process name is
        /// non-empty; otherwise it warns and caches false.
        /// </summary>
        private bool AuthCheck()
        {
            bool _auth = false;

            if (m_AuthCheck == default(bool?))
            {
                if (IsDebug())
                {
                    _auth = true;
                }
                else if (RegHelperSrc.ProcessName != "" || RegHelperSrc.ProcessName2 != "")
                {
                    _auth = true;
                }
                else
                {
                    System.Windows.MessageBox.Show("The prerequisite for the installation and authentication procedures Electronic-whiteboard program.", this.Text, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                }

                m_AuthCheck = _auth;
            }
            else
            {
                return (bool)m_AuthCheck;
            }

            return _auth;
        }

        private void wpf_OnButtonClick(object sender, WpfBorderWindow.MyControlEventArgs args)
        {
            alert(args.CustomName);
        }

        /// <summary>
        /// Copies every saved setting into the controls. Assignments that raise change events run
        /// their handlers here, so the order of steps decides which values those handlers see.
        /// </summary>
        private void ReadProfile()
        {
            // Any container value other than "mp4" or "wmv", including an empty one, falls back to
            // AVI.
            if (RegHelper.Container == "mp4")
            {
                this.rdoMP4.Checked = true;
            }
            else if (RegHelper.Container == "wmv")
            {
                this.rdoWMV.Checked = true;
            }
            else
            {
                this.rdoAVI.Checked = true;
            }

            this.tbFPS.Value = RegHelper.fps;
            this.spnMarginInput.Value = RegHelper.inputMargin;
            this.spnMarginInput_hiddenValue = RegHelper.inputMargin;
            
            this.rdoScreenAll.Checked = RegHelper.ScreenAll;
            // Screen id 0 selects the first screen. Any other id selects the second.
            if (!this.rdoScreenAll.Checked)
            {
                if (RegHelper.ScreenId == 0)
                {
                    this.rdo1st.Checked = true;
                }
                else
                {
                    this.rdo2nd.Checked = true;
                }
            }

            

            this.chkCursorTrace.Checked = RegHelper.CursorTrace;
            this.chkSameInputSize.Checked = RegHelper.SameInputSize;
            this.chkDisplayGuideLine.Checked = RegHelper.DisplayGuideline;

            // With no saved area, index 2 ("1st Screen Size") is chosen on multi-monitor systems
            // and index 1 (full screen) otherwise. This matches the order in which Load filled
            // arrScreen.
            if (RegHelper.InputArea == "")
            {
                if (1 < Screen.AllScreens.Count())
                {
                    this.cboInputArea.SelectedIndex = 2;
                }
                else
                {
                    this.cboInputArea.SelectedIndex = 1;
                }
            }
            else
            {
                ComboBoxSelectText(cboInputArea, RegHelper.InputArea);
            }

            // A saved name with no matching preset leaves the selection at -1, so the code falls
            // back to "Custom".
            if (cboInputArea.SelectedIndex == -1)
            {
                cboInputArea.SelectedIndex = 0;
            }

            ComboBoxSelectText(this.cbxResizePreset, RegHelper.ResizePreset);


            this.txtInputWidth.Text = RegHelper.InputAreaWidth;
            this.txtInputHeight.Text = RegHelper.InputAreaHeight;

            // Empty saved dimensions default to the primary screen's size.
            if (this.txtInputWidth.Text == "")
            {
                this.txtInputWidth.Text = "" + ScreenPrimaryScreen.Width;
                this.RecordSizeWidth = ScreenPrimaryScreen.Width;
            }
            if (this.txtInputHeight.Text == "")
            {
                this.txtInputHeight.Text = "" + ScreenPrimaryScreen.Height;
                this.RecordSizeHeight = ScreenPrimaryScreen.Height;
            }
            powerRecordRegion.windowMove();

            // ToInt(string) throws on saved text that is not numeric.
            this.RecordSizeWidth = ToInt(this.txtInputWidth.Text);
            this.RecordSizeHeight = ToInt(this.txtInputHeight.Text);

            tbResizeWidth.Text = RegHelper.ResizeWidth;
            tbResizeHeight.Text = RegHelper.ResizeHeight;

            // Positions and sizes the region window from the saved origin. vScreen is passed by
            // reference, so SetSize may change it.
            powerRecordRegion.SetSize(RegHelper.posX, RegHelper.posY
                            , RecordSizeWidth, RecordSizeHeight, ref vScreen);


            // When the saved resize preset matches nothing, output size follows input size.
            if (this.cbxResizePreset.SelectedIndex == -1)
            {
                this.chkSameInputSize.Checked = true;
            }

            
            trackBarVideoQuality.Value = RegHelper.TbVideoQuality;
            chkRecordSystemSound.Checked = RegHelper.SoundSystem;
            chkRecordMicrophone.Checked = RegHelper.SoundMicrophone;

            ComboBoxSelectText(this.cbxMicrophone, RegHelper.Microphone);
            ComboBoxSelectText(this.cbxMicrophoneInputSource, RegHelper.MicrophoneInputSource);

            chkUseWatermark.Checked = RegHelper.UseWatermark;
            // Locations 1–9 map row by row onto a 3×3 grid: 1–3 are the top row from left to
            // right, 4–6 the middle row and 7–9 the bottom row. Any other value shows an alert and
            // leaves the radio buttons as they were.
            if (RegHelper.WatermarkLocation == 1)
            {
                this.rbWatermakrLeftTop.Checked = true;
            }
            else if (RegHelper.WatermarkLocation == 2)
            {
                this.rbWatermarkTopHCenter.Checked = true;
            }
            else if (RegHelper.WatermarkLocation == 3)
            {
                this.rbWatermakrRightTop.Checked = true;
            }
            else if (RegHelper.WatermarkLocation == 4)
            {
                this.rbWatermakrLeftVCenter.Checked = true;
            }
            else if (RegHelper.WatermarkLocation == 5)
            {
                this.rbWatermarkCenter.Checked = true;
            }
            else if (RegHelper.WatermarkLocation == 6)
            {
                this.rbWatermarkRightVCenter.Checked = true;
            }
            else if (RegHelper.WatermarkLocation == 7)
            {
                this.rbWatermarkLeftBottom.Checked = true;
            }
            else if (RegHelper.WatermarkLocation == 8)
            {
                this.rbWatermarkBottomHCenter.Checked = true;
            }
            else if (RegHelper.WatermarkLocation == 9)
            {
                this.rbWatermarkRightBottom.Checked = true;
            }
            else
            {
                alert("watermakr location error");
            }
            tbWatermarkOpacity.Text = RegHelper.WatermarkOpacity;
            tbLeftRightMargins.Text = RegHelper.WatermarkMargin1;
            tbTopBottomMargins.Text = RegHelper.WatermarkMargin2;
            // The handler is attached before the saved path is assigned, so that assignment
            // refreshes the size labels whenever it changes the text.
            this.tbWatermarkPath.TextChanged += tbWatermarkPath_TextChanged;

            this.tbWatermarkPath.Text = RegHelper.watermarkFilePath;

            AudioLabelSetting();

            WaterMarkSettingAll();
            // The input size is read again after the watermark setup, using the same
            // empty-means-primary-screen rule, so RecordSizeWidth and RecordSizeHeight end up
            // matching the text boxes.
            this.txtInputWidth.Text = String.IsNullOrEmpty(RegHelper.InputAreaWidth) ? "" + ScreenPrimaryScreen.Width : RegHelper.InputAreaWidth;
            this.txtInputHeight.Text = String.IsNullOrEmpty(RegHelper.InputAreaHeight) ? "" + ScreenPrimaryScreen.Height : RegHelper.InputAreaHeight;

            RecordSizeWidth  = ToInt(txtInputWidth.Text);
            RecordSizeHeight = ToInt(txtInputHeight.Text);
        }

        private void tbWatermarkPath_TextChanged(object sender, EventArgs e)
        {
            DisplayWatermarkWidthHeight();
            WaterMarkSettingAll();
        }

        /// <summary>
        /// Shows the watermark image's pixel size and marks a dimension red when it exceeds the
        /// recording size. A 2000-wide image with a 1920 recording width turns the width label red.
        /// </summary>
        private void DisplayWatermarkWidthHeight()
        {
            String fileName = this.tbWatermarkPath.Text;
            if(0 < fileName.Length)
            {
                if(File.Exists(fileName))
                {
                    // The using block disposes the image, so Image.FromFile does not keep the file
                    // locked after the check.
                    using (Image img = Image.FromFile(fileName))
                    {
                        this.lbWatermarkWidth.Text = "Width: " + img.Width;
                        this.lbWatermarkHeight.Text = "Height: " + img.Height;

                        this.lbWatermarkWidth.Visible = true;
                        this.lbWatermarkHeight.Visible = true;

                        if (RecordSizeWidth < img.Width)
                        {
                            this.lbWatermarkWidth.ForeColor = Color.Red;
                        }
                        else
                        {
                            this.lbWatermarkWidth.ForeColor = Color.Black;
                        }
                        if (RecordSizeHeight < img.Height)
                        {
                            this.lbWatermarkHeight.ForeColor = Color.Red;
                        }
                        else
                        {
                            this.lbWatermarkHeight.ForeColor = Color.Black;
                        }
                    }
                }
                else
                {
                    this.lbWatermarkWidth.Text = "File does not exist!";
                    this.lbWatermarkWidth.ForeColor = Color.Red;
                    this.lbWatermarkWidth.Visible = true;
                    this.lbWatermarkHeight.Visible = false;
                }
            }
            else
            {
                this.lbWatermarkWidth.Visible = false;
                this.lbWatermarkHeight.Visible = false;
            }
        }

        /// <summary>
        /// Parses with the current culture and then rounds. "1280.6" becomes 1281, and an empty
        /// string throws FormatException.
        /// </summary>
        private int ToInt(string p)
        {
            return ToInt(Math.Round(Convert.ToDouble(p)));
        }

        /// <summary>
        /// Selects the first item whose ToString equals the text exactly, comparing case by case.
        /// When nothing matches, the previous selection is kept.
        /// </summary>
        private static void ComboBoxSelectText(ComboBox cbobox, String selectText)
        {
            for (int i = 0; i < cbobox.Items.Count; i++)
            {
                if (cbobox.Items[i].ToString() == selectText)
                {
                    cbobox.SelectedIndex = i;
                    break;
                }
            }
        }
    }
}

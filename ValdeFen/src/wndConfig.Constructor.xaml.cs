/*
 * Builds the settings window and handles its first-level input. The constructor reads
 * RegiHelperSrc.ProductMode and other global state (authentication data, update-site info, admin
 * rights, file presence, OS flags) and shows, hides or disables named XAML controls to match.
 * Later blocks can override visibility set by earlier ones, so the final state of a control is
 * decided by the last block that touches it. After that, the left list and the right tab control
 * are kept in step by index, and each spinner handler clamps its value and writes it straight into
 * RegiHelperSrc.Instance. The six pen-width spinners also call checkSpinThickness, which marks any
 * width that breaks the ascending order in red.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using System.Windows.Ink;
using Microsoft.Office.Interop.PowerPoint;
using PenTouchCommon;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace ValdeFen
{
    /// <summary>
    /// wndConfig.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class wndConfig : Window
    {
        /// <summary>
        /// Recomputed on every read by joining the path separator with the RegiHelperSrc constant,
        /// so it always reflects their current values.
        /// </summary>
        public static String AUTHO_DATA_FILE { get { return Utils.SEPA + RegiHelperSrc.UDATA_P_SO; } }
       
        #region 명령어 라인 
        private String serial_list = "";
        private String g_passcode = "";
        #endregion

        /// <summary>
        /// The constructor is one long sequence of independent visibility blocks; their order
        /// matters because several controls are set more than once, and only the last assignment
        /// counts.
        /// </summary>
        public wndConfig()
        {
            // Must come first: every named control used below is created by InitializeComponent
            // and is null before it runs.
            InitializeComponent();

            #region >> 상품별 기본 메뉴  
            // Per-mode layout. Each branch sets only the controls it cares about, and anything a
            // branch leaves alone keeps its XAML default. Modes not listed fall through to the
            // final else.
            if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScribo)
            {
                //Tab
                ckPaletteFloat.Visibility = Visibility.Collapsed;
                grdCtrlAltFGH.Visibility = Visibility.Collapsed;

                //Visibility
                lblProgramSelect.Content = "■ " + (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.customprogram");
                
                grdPen2013LogoGroup.Visibility = System.Windows.Visibility.Visible;
                
                chkIsMainMenuAutoHideA03.Visibility = Visibility.Collapsed;
                
                spPPTEnv.Visibility = Visibility.Visible;
                ckPtPageSave1.IsEnabled = true;
                stpFontSizeA03.Visibility = Visibility.Collapsed;
            }

            else if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScriboHWP)
            {
                //Tab
                ckPaletteFloat.Visibility = Visibility.Collapsed;
                grdCtrlAltFGH.Visibility = Visibility.Collapsed;
                
                //Visibility
                lblProgramSelect.Content = "■ " + (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.customprogram");

                grdPen2013LogoGroup.Visibility = System.Windows.Visibility.Visible;
                
                // In this mode the plain auto-hide checkbox is collapsed here, but the block that
                // follows makes it visible again for every mode except one, so this line has no
                // lasting effect.
                chkIsMainMenuAutoHide.Visibility = Visibility.Collapsed;
                chkIsMainMenuAutoHideA03.Visibility = Visibility.Collapsed;
                // The size hint text and the preview image dimensions are set together so the
                // label matches the box the logo is drawn in.
                LblUserDefineLogoSize.Content = "(205*30/PNG)";
                imgLogo.Width = 205;
                imgLogo.Height = 30;
                spPPTEnv.Visibility = Visibility.Visible;
                ckPtPageSave1.IsEnabled = true;
                
                stpFontSizeA03.Visibility = Visibility.Collapsed;
            }

            else if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.Penclass)
            {
                //Tab
                ckBackgroundImageEffect.Visibility = Visibility.Collapsed;

                //Visibility    
                spPPTEnv.Visibility = Visibility.Collapsed;
                // In this mode the PowerPoint environment panel is collapsed and its page-save
                // checkbox is disabled. Every other branch re-enables that checkbox.
                ckPtPageSave1.IsEnabled = false;
                grdToolbarWingSetting.Visibility = Visibility.Collapsed;   
                ckUsingAlwaysTray.Visibility = Visibility.Collapsed;

                chkIsMainMenuAutoHideA03.Visibility = Visibility.Collapsed;
                stpFontSizeA03.Visibility = Visibility.Collapsed;
            }
            else if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerIWB_Basic ||
                     RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerIWB ||
                     RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScribo360)
            {
                //Tab
                ckPaletteFloat.Visibility = Visibility.Collapsed;
                grdCtrlAltFGH.Visibility = Visibility.Collapsed;

                //Visibility
                lblProgramSelect.Content = "■ " + (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.customprogram");
                
                grdPen2013LogoGroup.Visibility = System.Windows.Visibility.Visible;
                spPPTEnv.Visibility = Visibility.Visible;
                ckPtPageSave1.IsEnabled = true;
                // Same pairing as above, with this mode's own logo box size shown in the label and
                // applied to imgLogo.
                LblUserDefineLogoSize.Content = "(149x22/PNG)";
                imgLogo.Width = 149;
                imgLogo.Height = 22;

                chkIsMainMenuAutoHideA03.Visibility = Visibility.Collapsed;
                stpFontSizeA03.Visibility = Visibility.Collapsed;
            }
            else if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScribo_Basic)
            {
                //Tab
                ckPaletteFloat.Visibility = Visibility.Collapsed;
                grdCtrlAltFGH.Visibility = Visibility.Collapsed;

                //Visibility
                lblProgramSelect.Content = "■ " + (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.customprogram");

                grdPen2013LogoGroup.Visibility = System.Windows.Visibility.Collapsed;
                spPPTEnv.Visibility = Visibility.Visible;
                ckPtPageSave1.IsEnabled = true;

                chkIsMainMenuAutoHideA03.Visibility = Visibility.Visible;
                chkIsMainMenuAutoHide.Visibility = Visibility.Collapsed;
                lblA03SoftkeySize.Visibility = Visibility.Visible;

                // The autostart option appears only when the main window reports that element as
                // visible; otherwise the checkbox keeps its XAML default.
                if (PowerInkWindow.Instance.mainCenterA03.GetIsVisible("rdoUCMainMenu"))
                {
                    ckPowerOfficeMangerAutoStart.Visibility = Visibility.Visible;
                }

                // Replace removes every case-sensitive ".exe" in the name, so "Agent.exe" becomes
                // "Agent", while "Agent.EXE" is left unchanged.
                lblMHName.Text = PenTouchCommon.RegHelperCom.Instance.getUClassAgentExeName(false).Replace(".exe", "");
                stpFontSizeA03.Visibility = Visibility.Visible;

                // The extended palette panel for the softkey is shown only in developer mode.
                if (PowerInkWindow.GetDevMode == true)
                {
                    stpSoftkeyExtendPalette.Visibility = Visibility.Visible;
                }

                grdPowerIWBWebRTCGroup.Visibility = Visibility.Visible;
            }
            else
            {
                // Unlisted modes get a label without the "■ " prefix and use a different
                // localization key from the branches above.
                lblProgramSelect.Content = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.selectprogram");

                grdPen2013LogoGroup.Visibility = System.Windows.Visibility.Collapsed;

                // Collapsing this menu item here also keeps it out of the stripe numbering done
                // further down.
                ListItemGesture.Visibility = Visibility.Collapsed;                
                spPPTEnv.Visibility = Visibility.Visible;
                ckPtPageSave1.IsEnabled = true;

                chkIsMainMenuAutoHideA03.Visibility = Visibility.Collapsed;
                stpFontSizeA03.Visibility = Visibility.Collapsed;
            }
            #endregion

            #region >> 상품별 기본 메뉴
            // Runs after the per-mode block and decides the final visibility of both auto-hide
            // checkboxes for every mode. Exactly one of the two is visible afterwards.
            if ( RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScribo_Basic)
            {
                chkIsMainMenuAutoHideA03.Visibility = Visibility.Visible;
                chkIsMainMenuAutoHide.Visibility = Visibility.Collapsed;
            }
            else
            {
                chkIsMainMenuAutoHideA03.Visibility = Visibility.Collapsed;
                chkIsMainMenuAutoHide.Visibility = Visibility.Visible;
            }
            #endregion

            #region >> show PPT select menu

            // The PowerPoint executable is looked for directly under the application root.
            String pptPATH = Path.Combine(RegiHelperSrc.Instance.AppRootPath, "PowerPPT.exe");
            // These three modes always hide the PPT method panel, whether or not the executable
            // exists. For other modes, File.Exists is evaluated only after
            // IsAllowPowerPPTUseProduct returns true, because the && short-circuits.
            if (
                RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerIWB ||
                RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScribo360 ||
                RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScribo_Basic )
            {
                spPPTMethod.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (PowerInkWindow.IsAllowPowerPPTUseProduct() && File.Exists(pptPATH))
            {
                spPPTMethod.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                spPPTMethod.Visibility = System.Windows.Visibility.Collapsed;
            }

            #endregion

            #region >> 카드 설정     
            // The && short-circuits, so InitMachinGuidCheck is called only when the user is not
            // authenticated. isBadLoaded is set only when that check also fails and is otherwise
            // left untouched.
            if (Data.bAuth == false && InitMachinGuidCheck() == false)
            {
                isBadLoaded = true;
            }
            #endregion
            // Runs after spPPTMethod has been given its final visibility above.
            PPTMethodProcess();

            InitScreenBoardImg();

            // The update menu item is shown only when update-site info exists and is marked for
            // use. Both status labels start hidden rather than collapsed, so they keep their
            // layout space.
            if (RegiHelperSrc.updateSiteInfo.HasValue && RegiHelperSrc.updateSiteInfo.Value.isUse == true)
            {
                itmUpdate.Visibility = System.Windows.Visibility.Visible;
                lblUpdateConnecting.Visibility = System.Windows.Visibility.Hidden;
                lblUpdateConnectFail.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                itmUpdate.Visibility = System.Windows.Visibility.Hidden;
            }

            // Reading updateSiteInfo.Value is safe here only because itmUpdate becomes Visible in
            // the branch above that already checked HasValue. The item is disabled when
            // firstUpdate is set, unless the no-update command flag is on.
            if (itmUpdate.Visibility == System.Windows.Visibility.Visible && RegiHelperSrc.updateSiteInfo.Value.firstUpdate && !PenTouchCommon.Cmd.CmdNoUpdate)
            {
                itmUpdate.IsEnabled = false;
            }

            // The dynamic colour section exists only in these two modes. Inside it, the colour
            // list follows the DynamicColorMode setting.
            if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScribo_Basic ||
                RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScribo360)
            {
                stpDynamicColor.Visibility = System.Windows.Visibility.Visible;

                if (PenTouchCommon.RegHelperCom.Instance.DynamicColorMode == true)
                {
                    stpDynamicColors.Visibility = Visibility.Visible;
                }
                else
                {
                    stpDynamicColors.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                stpDynamicColor.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Requests a fresh render after the many visibility changes made so far.
            this.InvalidateVisual();

            // cnt is captured before the Penclass block below, but that block only changes
            // visibility and never adds or removes items, so the count stays valid.
            int idx, cnt = this.leftMenu.Items.Count;
            ListBoxItem item;
            // c1 is the lighter of the two brushes and always goes on the first visible row.
            SolidColorBrush c1 = new SolidColorBrush(Color.FromRgb(0xf8, 0xf8, 0xf8));
            SolidColorBrush c2 = new SolidColorBrush(Color.FromRgb(0xe0, 0xe0, 0xe0));

            // This block must run before the striping loop, because it collapses left-menu items
            // that the loop has to skip.
            if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.Penclass)
            {
                lbiOptimizePen.Visibility = System.Windows.Visibility.Collapsed;
                lbiPathSetting.Visibility = System.Windows.Visibility.Collapsed;
                ListItemFTP.Visibility = System.Windows.Visibility.Collapsed;
                ckPaletteFloat.Visibility = System.Windows.Visibility.Collapsed;
                lblPaletteClass.Visibility = System.Windows.Visibility.Visible;
                lblPaletteAce.Visibility = System.Windows.Visibility.Collapsed;
                grdVT1.Visibility = System.Windows.Visibility.Collapsed;
                grdVT2.Visibility = System.Windows.Visibility.Collapsed;
                grdMultiSetting.Visibility = System.Windows.Visibility.Collapsed;
                rectRectMultiSetting.Visibility = System.Windows.Visibility.Collapsed;
                sp4LiteBasic.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                sp4LiteBasic.Visibility = System.Windows.Visibility.Collapsed;
            }

            // visibleIdx counts only the rows that are shown, so stripes alternate among what the
            // user sees. For example, with items visible, hidden, visible, the two shown rows get
            // c1 and then c2 instead of both getting c1.
            int visibleIdx = 0;
            for (idx = 0; idx < cnt; idx++)
            {
                item = (ListBoxItem)this.leftMenu.Items[idx];
                //no visible says nothing, jus skip this
                if (item.Visibility != Visibility.Visible)
                {
                    continue;
                }
                // The post-increment tests the current count and then advances it: counts 0, 2, 4
                // give c1 and counts 1, 3 give c2.
                if ((visibleIdx++) % 2 == 0)
                {
                    item.Background = c1;
                }
                else
                {
                    item.Background = c2;
                }
            }

            // MailSavedSettingAuto runs for any authCode whose length is not exactly one
            // character.
            if (Data.authCode.Length != 1)
            {
                MailSavedSettingAuto();
            }

            // These two tab items are collapsed for every product mode.
            SolidOtherNoteTabItem.Visibility = System.Windows.Visibility.Collapsed;
            ZenithTabItem.Visibility = System.Windows.Visibility.Collapsed;
            
            // Tray options are restricted only when this instance is not on the primary screen.
            // The always-tray checkbox is hidden, while the plain tray checkbox stays visible but
            // disabled.
            if (!PowerInkWindow.isPrimaryScreen)
            {
                ckUsingTray.IsEnabled = false;
                ckUsingAlwaysTray.Visibility = System.Windows.Visibility.Collapsed;
            }

            RegiHelperSrc.Instance.doNofityRunAsAdmin("RunAsAdmin");

            // CompareTo is a culture-aware string comparison. A negative result means the stored
            // schedule value sorts before today's value, and both reservation labels are then
            // hidden rather than collapsed.
            if (RegiHelperSrc.Instance.UpdateScheduleDate.CompareTo(Utils.nowYYYYMMDD()) < 0)
            {
                UpdateReserveDate.Visibility = System.Windows.Visibility.Hidden;
                DateOfWillbeUpdated.Visibility = System.Windows.Visibility.Hidden;
            }

            // When the main window has no stored handle yet, the process's main window handle is
            // stored and brought to the foreground.
            if (PowerInkWindow.Instance.HWND == IntPtr.Zero)
            {
                PowerInkWindow.Instance.HWND = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                CNativeWIN32.SetForegroundWindow(PowerInkWindow.Instance.HWND);
            }

            // In this mode four window-behaviour options are hidden. This runs after the screen
            // check above, so ckUsingTray ends up collapsed here even if it was only disabled
            // there.
            if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerIWB)
            {
                ckRunAsAdmin.Visibility = System.Windows.Visibility.Collapsed;
                ckUsingTray.Visibility = System.Windows.Visibility.Collapsed;
                ckUsingAlwaysTray.Visibility = System.Windows.Visibility.Collapsed;
                ckTopMost.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Only the label text depends on the culture; the check itself is App.IsAdministrator.
            if (App.IsAdministrator())
            {
                string lang;

                lang = Localization.LocalizationManager.CurrentCulture.ToString();


                // An exact match on the culture name: only "ko-KR" gets the Korean label, and
                // every other culture, including other Korean variants, gets the English one.
                if (lang == "ko-KR")
                    txtAdminDesc.Text = "[관리자]";
                else
                    txtAdminDesc.Text = "[Administrator]";
            }
            else
            {
                txtAdminDesc.Text = "";
            }

            // Without admin rights the option is simply hidden. Otherwise, for that one OEM title,
            // an unchecked box is hidden and a checked box is left visible but reset to unchecked.
            if (App.ByNotAdminRights())
            {
                ckRunAsAdmin.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                if (RegiHelperSrc.Instance.OemProductTitle == "PowerConference")
                {
                    if (ckRunAsAdmin.IsChecked == false)
                    {
                        ckRunAsAdmin.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else
                    {
                        ckRunAsAdmin.IsChecked = false;
                    }
                }
            }

            #region >> 팜 에레이져 시작
            // The palm eraser slider is limited to the range 20 to 60 in code, overriding whatever
            // range the XAML sets.
            sldPalmEraser.Maximum = 60;
            sldPalmEraser.Minimum = 20;
            #endregion

            // Stylus handlers are attached to the text boxes in dockFlow only for authenticated
            // users. This is the sole call shown, so the handlers are attached at most once per
            // window.
            if (Data.bAuth)
                doTextStylusDownEventAdd(dockFlow);

            if (Data.bAuth)
            {
                btnGetCode.Visibility = System.Windows.Visibility.Collapsed;

                // The serial info button and the policy label appear only when authCode is not "a"
                // and gbRotateAuth is false. Otherwise they keep their XAML defaults.
                if (Data.authCode != "a" && PowerInkWindow.gbRotateAuth == false)
                {
                    btnGetSerialInfo.Visibility = System.Windows.Visibility.Visible;
                    lblSerialPolicy.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                btnGetCode.Visibility = Visibility.Visible;
            }

            string strPowerRecordPath = null;
            // The recorder executable is expected in a PowerRecorder folder under the application
            // root.
            strPowerRecordPath = PowerInkConfig.AppRootPath + Utils.SEPA + "PowerRecorder" + Utils.SEPA + "PowerRecorder.exe";
            // The recording parameters need both the executable on disk and the Windows 7 or later
            // flag; either one missing collapses the panel.
            if (File.Exists(strPowerRecordPath) && CNativeWIN32.isWindows7over)
            {
                stpRecParams.Visibility = Visibility.Visible;
            }
            else
            {
                stpRecParams.Visibility = Visibility.Collapsed;
            }
            if (CNativeWIN32.isWindows8)
            {
                ckUseCaptureTypeWindows8.Visibility = Visibility.Collapsed;
            }

            #region >> 시리얼
            // Both values are fetched only while s1 is still empty, so a window created after they
            // are filled skips both calls.
            if (s1.Length == 0)
            {
                s1 = PenTouchCommon.Utils.getVolumnSerial();
                s2 = PenTouchCommon.Utils.getIpconifgAll();
            }

            // The debug grids are made visible and the COM port panel is collapsed for every
            // product mode.
            grdDebug1.Visibility = Visibility.Visible;
            grdDebug2.Visibility = Visibility.Visible;
            stpComPort.Visibility = Visibility.Collapsed;

            var lockKeyName = PowerInkWindow.makeLockKeyName();

            // This is a substring test on BIT_key. String.IndexOf returns 0 for an empty search
            // string, so an empty lockKeyName would also show the label.
            if (RegiHelperSrc.Instance.BIT_key.IndexOf(lockKeyName) > -1)
            {
                lblAlreadySerialReturned.Visibility = System.Windows.Visibility.Visible;
            }

            lblBiosDate.Content = strlblBiosDate_Content;
            #endregion

            // Both grids are made visible in every mode, after all the per-mode blocks above.
            grdScribo1.Visibility = Visibility.Visible;
            grdScribo2.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Root 내의 모든 UIElement를 순환하면서 Child Object를 찾아 Stylus Button Up 이벤트 처리
        /// </summary>
        private void doTextStylusDownEventAdd(Panel pnl)
        {
            // The null guard matters because the TabControl branch can pass a null panel when a
            // tab's ScrollViewer holds something other than a Panel; the call then simply returns.
            if (pnl != null)
            {
                // Only direct Children are walked. Containers not matched below, such as a Border,
                // are not entered, so text boxes inside them get no handler.
                foreach (UIElement child in pnl.Children)
                {
                    // Panel is tested first, so Grid, StackPanel, DockPanel and similar panels all
                    // recurse through this branch.
                    if (child is Panel)
                    {
                        doTextStylusDownEventAdd((Panel)child);
                    }
                    else if (child is ScrollViewer)
                    {
                        if (((ScrollViewer)child).Content is Panel)
                        {
                            doTextStylusDownEventAdd((Panel)((ScrollViewer)child).Content);
                        }
                    }
                    else if (child is System.Windows.Controls.Primitives.Popup)
                    {
                        if (((System.Windows.Controls.Primitives.Popup)child).Child is Panel)
                        {
                            doTextStylusDownEventAdd((Panel)((System.Windows.Controls.Primitives.Popup)child).Child);
                        }
                    }
                    else if (child is UserControl)
                    {
                        // UserControl and Expander are entered only when their Content is a Grid.
                        // Any other panel type held there is skipped.
                        if (((UserControl)child).Content is Grid)
                        {
                            doTextStylusDownEventAdd((Grid)((UserControl)child).Content);
                        }
                    }
                    else if (child is Expander)
                    {
                        if (((Expander)child).Content is Grid)
                        {
                            doTextStylusDownEventAdd((Grid)((Expander)child).Content);
                        }
                    }
                    else if (child is GroupBox)
                    {
                        if (((GroupBox)child).Content is Panel)
                        {
                            doTextStylusDownEventAdd((Panel)((GroupBox)child).Content);
                        }
                    }
                    else if (child is TabControl)
                    {
                        // For tabs, both a ScrollViewer wrapping a Panel and a bare Panel are
                        // handled. Other tab content is ignored.
                        foreach (TabItem item in ((TabControl)child).Items)
                        {
                            if (item.Content is ScrollViewer)
                            {
                                ScrollViewer sv = item.Content as ScrollViewer;
                                Panel pnlItem = sv.Content as Panel;
                                doTextStylusDownEventAdd(pnlItem);
                            }
                            else if (item.Content is Panel)
                            {
                                Panel pnlItem = item.Content as Panel;
                                doTextStylusDownEventAdd(pnlItem);
                            }
                        }
                    }
                    else if (child is System.Windows.Controls.TextBox)
                    {
                        // Only named boxes receive the handler; unnamed ones are skipped. The
                        // handler is attached with +=, so walking the same tree twice would attach
                        // it twice.
                        TextBox txtbox = child as TextBox;
                        if (!String.IsNullOrEmpty(txtbox.Name))
                        {
                            // The handler is subscribed to the StylusButtonUp event, even though
                            // the method it points to is named ...Down.
                            txtbox.StylusButtonUp += new StylusButtonEventHandler(txtAnything_StylusButtonDown);
                        }
                    }
                    else if (child is System.Windows.Controls.PasswordBox)
                    {
                        // Password boxes follow the same rule as text boxes: they must have a name
                        // and get the same shared handler.
                        PasswordBox pwdbox = child as PasswordBox;
                        if (!String.IsNullOrEmpty(pwdbox.Name))
                        {
                            pwdbox.StylusButtonUp += new StylusButtonEventHandler(txtAnything_StylusButtonDown);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear interpolation between two byte values in integer arithmetic. For example, from 0
        /// to 100 with idx 1 of cnt 4 gives (100 × 1) / 4 + 0 = 25. cnt must not be zero, because
        /// integer division by zero throws.
        /// </summary>
        byte functionColor(byte fromColor, byte toColor, int idx, int cnt)
        {
            // The multiplication happens before the division, so the step is not rounded away.
            // With idx equal to cnt the result is exactly toColor.
            return (byte)((toColor - fromColor) * idx / cnt + fromColor);
        }

        private void leftMenu_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The left list and the right tab control are paired by index, so item n on the left
            // must correspond to tab n on the right.
            this.DataContext = leftMenu.SelectedItem;
            rightMenu.SelectedIndex = leftMenu.SelectedIndex;
            // The title comes from the newly selected item, and that item's Content must be an
            // AccessText or the cast throws. The two shadow texts are copies of it.
            menuTitle.Text = ((AccessText)((ListBoxItem)e.AddedItems[0]).Content).Text;
            menuTitle_shadow.Text = menuTitle.Text;
            menuTitle_shadow2.Text = menuTitle.Text;

            // On entering the gesture tab, two modes choose the sub-tab: 1 when stroke-move
            // gestures are on and the last board gesture was "Drag", otherwise 0. Other modes keep
            // the sub-tab that was last selected.
            if (rightMenu.Items[rightMenu.SelectedIndex] == TabItemGesture)
            {
                if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScriboHWP)
                {
                    if (RegiHelperSrc.Instance.IsUseStrokeObjectMoveGesture == true && RegiHelperSrc.Instance.RGLatestBoardDataGesture == "Drag")
                    {
                        tabcGesture.SelectedIndex = 1;
                    }
                    else
                    {
                        tabcGesture.SelectedIndex = 0;
                    }
                }
                else if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScribo)
                {
                    if (RegiHelperSrc.Instance.IsUseStrokeObjectMoveGesture == true && RegiHelperSrc.Instance.RGLatestBoardDataGesture == "Drag")
                    {
                        tabcGesture.SelectedIndex = 1;
                    }
                    else
                    {
                        tabcGesture.SelectedIndex = 0;
                    }
                }
            }
        }

        private void btnPaltSize_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            // The starting value comes from the stored setting, not from the spinner. Penclass
            // uses MenuSizeRatio_Lite and every other mode uses MenuSizeRatio.
            double btn_content = 0.0d;
            if (RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.Penclass)
            {
                btn_content = (double)RegiHelperSrc.Instance.MenuSizeRatio_Lite;
            }
            else if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerIWB_Basic || RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerIWB
               || RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScribo360 || RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScribo_Basic)
            {
                btn_content = (double)RegiHelperSrc.Instance.MenuSizeRatio;
            }
            else
            {
                btn_content = (double)RegiHelperSrc.Instance.MenuSizeRatio;
            }

            // Steps of 0.1 are clamped to the range 0.3 to 1.5. For example, 1.45 + 0.1 = 1.55
            // becomes 1.5, and 0.35 − 0.1 = 0.25 becomes 0.3.
            if (e.Direction == SpinDirection.Increase)
            {
                btn_content += 0.1;
                if (btn_content > 1.5)
                    btn_content = 1.5;
            }
            else
            {
                btn_content -= 0.1;
                if (btn_content < 0.3)
                    btn_content = 0.3;
            }

            // The result goes back to the same setting it was read from, so repeated spins build
            // up in the stored value.
            if (RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.Penclass)
            {
                RegiHelperSrc.Instance.MenuSizeRatio_Lite = btn_content;
            }
            else if (RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerIWB_Basic || RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerIWB
               || RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScribo360 || RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.PowerScribo_Basic)
            {
                RegiHelperSrc.Instance.MenuSizeRatio = btn_content;
            }
            else
            {
                RegiHelperSrc.Instance.MenuSizeRatio = btn_content;
            }
        }

        private void btnMonitorCnt_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            // The unboxing cast needs Content to hold a boxed int. Writing btn_content back below
            // keeps that true for the next spin.
            int btn_content = (int)spinner.Content;

            // The monitor count stays between 1 and 5. For example, 5 increased stays 5, and 1
            // decreased stays 1.
            if (e.Direction == SpinDirection.Increase)
            {
                btn_content += 1;
                if (btn_content > 5)
                    btn_content = 5;
            }
            else
            {
                btn_content -= 1;
                if (btn_content < 1)
                    btn_content = 1;
            }

            spinner.Content = btn_content;

            RegiHelperSrc.Instance.MonitorCount = btn_content;
        }

        /// <summary>
        /// The width orientation radio button stores 1 and the height orientation radio button
        /// stores 0.
        /// </summary>
        private void rdoLandscapeWidth_Click(object sender, RoutedEventArgs e)
        {
            RegiHelperSrc.Instance.IsLandscape = 1;
        }

        private void rdoLandscapeHeight_Click(object sender, RoutedEventArgs e)
        {
            RegiHelperSrc.Instance.IsLandscape = 0;
        }

        /// <summary>
        /// The language is applied from the combo box index first. The cached education background
        /// is then cleared and initialized again, so it is rebuilt after the switch.
        /// </summary>
        private void btnLanguage_Click(object sender, RoutedEventArgs e)
        {
            App.SetupLanguage(cbLanguage.SelectedIndex);

            PowerInkWindow.Instance.pEducationBG = null;
            EducationBG.doEducationBackgroundInit();
        }

        /// <summary>
        /// Checks that the six pen widths rise strictly from spinner 1 to spinner 6. Each spinner
        /// is compared only with its left neighbour, so 3, 3, 5 turns spinner 2 red.
        /// Convert.ToInt32 accepts any convertible Content.
        /// </summary>
        private void checkSpinThickness()
        {
            int spin1 = Convert.ToInt32(this.btnSpin1.Content);
            int spin2 = Convert.ToInt32(this.btnSpin2.Content);
            int spin3 = Convert.ToInt32(this.btnSpin3.Content);
            int spin4 = Convert.ToInt32(this.btnSpin4.Content);
            int spin5 = Convert.ToInt32(this.btnSpin5.Content);
            int spin6 = Convert.ToInt32(this.btnSpin6.Content);
            // Above 94 there is no room for five larger whole values under the spinners' cap of
            // 99, because 95 would need 96 through 100. Spinner 1 is therefore flagged on its own.
            if (spin1 > 94)
            {
                btnSpin1.Background = System.Windows.Media.Brushes.Red;
            }
            else
            {
                btnSpin1.Background = System.Windows.Media.Brushes.White;
            }
            // Equal widths also count as an error because the test is <=. Each later spinner
            // repeats this against the one before it.
            if (spin2 <= spin1)
            {
                btnSpin2.Background = System.Windows.Media.Brushes.Red;
            }
            else
            {
                btnSpin2.Background = System.Windows.Media.Brushes.White;
            }
            if (spin3 <= spin2)
            {
                btnSpin3.Background = System.Windows.Media.Brushes.Red;
            }
            else
            {
                btnSpin3.Background = System.Windows.Media.Brushes.White;
            }
            if (spin4 <= spin3)
            {
                btnSpin4.Background = System.Windows.Media.Brushes.Red;
            }
            else
            {
                btnSpin4.Background = System.Windows.Media.Brushes.White;
            }
            if (spin5 <= spin4)
            {
                btnSpin5.Background = System.Windows.Media.Brushes.Red;
            }
            else
            {
                btnSpin5.Background = System.Windows.Media.Brushes.White;
            }
            if (spin6 <= spin5)
            {
                btnSpin6.Background = System.Windows.Media.Brushes.Red;
            }
            else
            {
                btnSpin6.Background = System.Windows.Media.Brushes.White;
            }
        }

        /// <summary>
        /// Each of the six pen-width handlers follows the same pattern: clamp the value to 1..99,
        /// show it, store it in its own PenWidth setting, then recheck the order colours of all six
        /// spinners.
        /// </summary>
        private void btnSpin1_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            int btn_content = (int)spinner.Content;

            if (e.Direction == SpinDirection.Increase)
            {
                // Increasing stops at 99: 98 becomes 99, and 99 stays 99.
                if (btn_content >= 99)
                {
                    btn_content = 99;
                }
                else
                {
                    btn_content += 1;
                }
            }
            else
            {
                // Decreasing from 1 gives 0, and adding 1 back leaves the value at 1. The
                // effective floor is therefore 1.
                btn_content -= 1;
                if (btn_content < 1)
                    btn_content += 1;
            }

            // Writing a boxed int back keeps the (int) cast valid on the next spin.
            spinner.Content = btn_content;

            RegiHelperSrc.Instance.PenWidth1 = btn_content;

            // The colours are recomputed after the new width is stored, so a change here can also
            // clear or set red on spinner 2, its right-hand neighbour.
            checkSpinThickness();
        }

        /// <summary>
        /// Same clamping as spinner 1, but the value is stored in PenWidth2. Changing it can affect
        /// the colours of spinners 2 and 3.
        /// </summary>
        private void btnSpin2_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            int btn_content = (int)spinner.Content;

            if (e.Direction == SpinDirection.Increase)
            {
                if (btn_content >= 99)
                {
                    btn_content = 99;
                }
                else
                {
                    btn_content += 1;
                }
            }
            else
            {
                btn_content -= 1;
                if (btn_content < 1)
                    btn_content += 1;
            }

            spinner.Content = btn_content;

            RegiHelperSrc.Instance.PenWidth2 = btn_content;

            checkSpinThickness();
        }

        /// <summary>
        /// Same clamping, stored in PenWidth3. The colour check compares it with spinners 2 and 4.
        /// </summary>
        private void btnSpin3_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            int btn_content = (int)spinner.Content;

            if (e.Direction == SpinDirection.Increase)
            {
                if (btn_content >= 99)
                {
                    btn_content = 99;
                }
                else
                {
                    btn_content += 1;
                }
            }
            else
            {
                btn_content -= 1;
                if (btn_content < 1)
                    btn_content += 1;
            }

            spinner.Content = btn_content;

            RegiHelperSrc.Instance.PenWidth3 = btn_content;

            checkSpinThickness();
        }

        /// <summary>
        /// Same clamping, stored in PenWidth4. The colour check compares it with spinners 3 and 5.
        /// </summary>
        private void btnSpin4_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            int btn_content = (int)spinner.Content;

            if (e.Direction == SpinDirection.Increase)
            {
                if (btn_content >= 99)
                {
                    btn_content = 99;
                }
                else
                {
                    btn_content += 1;
                }
            }
            else
            {
                btn_content -= 1;
                if (btn_content < 1)
                    btn_content += 1;
            }

            spinner.Content = btn_content;

            RegiHelperSrc.Instance.PenWidth4 = btn_content;

            checkSpinThickness();
        }

        /// <summary>
        /// Same clamping, stored in PenWidth5. The colour check compares it with spinners 4 and 6.
        /// </summary>
        private void btnSpin5_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            int btn_content = (int)spinner.Content;

            if (e.Direction == SpinDirection.Increase)
            {
                if (btn_content >= 99)
                {
                    btn_content = 99;
                }
                else
                {
                    btn_content += 1;
                }
            }
            else
            {
                btn_content -= 1;
                if (btn_content < 1)
                    btn_content += 1;
            }

            spinner.Content = btn_content;

            RegiHelperSrc.Instance.PenWidth5 = btn_content;

            checkSpinThickness();
        }

        /// <summary>
        /// Same clamping, stored in PenWidth6. As the last spinner it only needs to be larger than
        /// spinner 5, and it can reach 99 without turning red.
        /// </summary>
        private void btnSpin6_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            int btn_content = (int)spinner.Content;

            if (e.Direction == SpinDirection.Increase)
            {
                if (btn_content >= 99)
                {
                    btn_content = 99;
                }
                else
                {
                    btn_content += 1;
                }
            }
            else
            {
                btn_content -= 1;
                if (btn_content < 1)
                    btn_content += 1;
            }

            spinner.Content = btn_content;

            RegiHelperSrc.Instance.PenWidth6 = btn_content;

            checkSpinThickness();
        }
    }
}

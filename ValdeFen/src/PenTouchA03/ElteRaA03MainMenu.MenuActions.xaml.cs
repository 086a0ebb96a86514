/*
 * Code-behind for a floating WPF tool menu, a partial class. It plays storyboards from the
 * control's resources and places the menu against the screen edges, using sizes from RegHelperCom
 * scaled by scaleFactorH and the menu size ratios. It also toggles side panels and radio states,
 * and turns clicks into handler calls or setUClassMSG codes. The conference button looks for an
 * agent process and picks a launch path from the confMode bit mask. It then starts ShellExecute on
 * a worker thread, which shares cboard_path, cboard_path_full, Instance and searchByProcessName
 * with it and reports back through rdoCBoardCheckedHandlers. Three mode icons share one
 * DispatcherTimer whose Tag, either "mode|pressTime" or "-1", tells a press-and-hold apart from a
 * short click.
 */
using Localization;
using Microsoft.Win32;
using PenTouchCommon;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;

namespace PenTouchA03
{
    /// <summary>
    /// ElteRaA03MainMenu.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ElteRaA03MainMenu : UserControl
    {
        #region Animation
        ///// Play animation 
        public void setStrobyBoard(string p)
        {
            // The key must name a Storyboard in this control's Resources. A missing key makes the
            // cast yield null, and the Begin call below then throws a NullReferenceException.
            myStoryboardTmp = (Storyboard)this.Resources[p];

            myStoryboardTmp.Begin(this);
            // After the "sbPenNoSelectEdit" animation, the three menu radios are cleared only when
            // the main menu radio is explicitly false. An indeterminate (null) state leaves them
            // untouched.
            if (p == "sbPenNoSelectEdit")
            {
                if (rdoUCMainMenu.IsChecked != null && !(bool)rdoUCMainMenu.IsChecked)
                {
                    this.rdoFuncDocument.IsChecked = false;
                    this.rdoFunctionOpen.IsChecked = false;
                    this.rdoUCMainMenu.IsChecked = false;
                }
            }
        }
        #endregion Animation

        public double deltaX()
        {
            // Half the scaled width, negated, so a caller can offset a point to the menu's centre.
            // For example, width 100, MenuSizeRatio 1 and scaleFactorH 2 give -100.
            return -1.0 * this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio * scaleFactorH / 2;
        }
        public double deltaY()
        {
            // Same centring offset as deltaX, but vertical. The height comes from the fixed
            // HEIGHT808 value cast to int, not from the layout pass.
            return -1 * this_ActualHeight() * RegHelperCom.Instance.MenuSizeRatio * scaleFactorH / 2;
        }
        private int this_ActualHeight()
        {
            return (int)HEIGHT808;
        }        
        public Point getFirstArrangePoint(int array)
        {
            Point fp;
            double leftPos = 0;
            // Centres the menu vertically on the screen. For example, SHeight 1080, height 808 and
            // all scale factors 1 give (1080 - 808) / 2 = 136.
            double topPos = (RegHelperCom.Instance.SHeight - this_ActualHeight() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2018 * subScale) / 2;

            // 1 docks the menu on the left and 2 docks it on the right. Any other value leaves
            // leftPos at 0.
            switch (array)
            {
                // A negative x pushes the wing part of the menu off the left screen edge.
                case 1: leftPos = this_WingWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2018 * -1; break;
                // On the right, only the wing width sticks out past the screen edge. For example,
                // SWidth 1920, wing 40, width 100 and scales 1 give 1920 + (40 - 100) = 1860.
                case 2: leftPos = RegHelperCom.Instance.SWidth + (this_WingWidth() - this_ActualWidth()) * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2018; break;
            }

            fp = new Point(leftPos, topPos);
            return fp;
        }

        public void setCircleColor(Color c)
        {
        }

        public double getScaledHalfWidth()
        {
            // On-screen half width using MenuSizeRatio2018, unlike deltaX, which uses
            // MenuSizeRatio. For example, width 100, scaleFactorH 1.5 and ratio 1 give 75.
            return scaleFactorH * this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio2018 / 2;
        }

        public void On_Loaded(object sender, RoutedEventArgs e)
        {

            OperatingSystem os = Environment.OSVersion;
            Version vs = os.Version;
            // An OS major version below 6 hides the diagram revision button. Hidden keeps its
            // layout slot, unlike Collapsed.
            if (vs.Major < 6)
            {
              rdoPenDiagramRevision.Visibility = Visibility.Hidden;
            }

            }

        public Panel getLayoutRoot()
        {
            return grdLayoutRoot;
        }

        #region Process Function
        private void pop_menu1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Forwards the click only when some handler is subscribed.
            if (evtShowPopupHandlers != null)
                evtShowPopupHandlers();
        }

        public void setPageList(bool p)
        {
            // Toggles both IsEnabled and IsHitTestVisible so the button neither looks active nor
            // takes input.
            this.btnPageList.IsEnabled = p;
            this.btnPageList.IsHitTestVisible = p;
        }

        public void setMode(MYBOARD_MODE value)
        {
            // The two drawing modes swap each of the six page-list buttons for its 4WinMode
            // counterpart. Every other mode shows the plain buttons and collapses the 4WinMode
            // ones.
            if (value == MYBOARD_MODE.DRAWING_1 || value == MYBOARD_MODE.DRAWING_2)
            {
                btnPageList.Visibility = Visibility.Collapsed;
                btnPageList4WinMode.Visibility = Visibility.Visible;

                btnPageList2.Visibility = Visibility.Collapsed;
                btnPageList4WinMode2.Visibility = Visibility.Visible;

                btnPageList3.Visibility = Visibility.Collapsed;
                btnPageList4WinMode3.Visibility = Visibility.Visible;

                btnPageList4.Visibility = Visibility.Collapsed;
                btnPageList4WinMode4.Visibility = Visibility.Visible;

                btnPageList5.Visibility = Visibility.Collapsed;
                btnPageList4WinMode5.Visibility = Visibility.Visible;

                btnPageList6.Visibility = Visibility.Collapsed;
                btnPageList4WinMode6.Visibility = Visibility.Visible;
            }
            else
            {
                btnPageList.Visibility = Visibility.Visible;
                btnPageList4WinMode.Visibility = Visibility.Collapsed;

                btnPageList2.Visibility = Visibility.Visible;
                btnPageList4WinMode2.Visibility = Visibility.Collapsed;

                btnPageList3.Visibility = Visibility.Visible;
                btnPageList4WinMode3.Visibility = Visibility.Collapsed;

                btnPageList4.Visibility = Visibility.Visible;
                btnPageList4WinMode4.Visibility = Visibility.Collapsed;

                btnPageList5.Visibility = Visibility.Visible;
                btnPageList4WinMode5.Visibility = Visibility.Collapsed;

                btnPageList6.Visibility = Visibility.Visible;
                btnPageList4WinMode6.Visibility = Visibility.Collapsed;
            }
        }

        public void changeEtcState()
        {
            // Checks the radio only when it is currently false. A null (indeterminate) state is
            // left as it is.
            if (rdoFunctionOpen.IsChecked != null && !(bool)rdoFunctionOpen.IsChecked)
            {
                rdoFunctionOpen.IsChecked = true;
            }
        }

        private void rdoFuncTool_Checked(object sender, RoutedEventArgs e)
        {
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft11"];
            myStoryboardTmp.Begin(this);
        }

        public void doChkScreenCaptureProcess(bool bCapture)
        { 
            // IsThreeState is used here as a boolean flag for capture, not for a three-state check
            // box.
            chkScreenCapture.IsThreeState = bCapture;
            if (!bCapture)
            {
                rdoFuncPenNormal.IsChecked = false;
                rdoFuncPenPressure.IsChecked = false;
                rdoFuncPenHighlight.IsChecked = false; 
            }
        }

        private void scrollViewer1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The flag is raised around pageCountInit so that code called from there can tell the
            // call came from a size change. It is reset whether or not the control was loaded.
            onScrollViewerSizeChanged = true;
            if (this.IsLoaded)
                pageCountInit();
            onScrollViewerSizeChanged = false;//항상 해줌.
        }

        void pageCountInit(int page_idx = -1)
        {
            // Only the default -1 does anything: it reads the current pen thickness index from
            // PowerInkWindow and applies it.
            if (page_idx == -1)
            {
                doPenThickNess(ValdeFen.PowerInkWindow.Instance.getPenthicknessIndex());
            }
        }

        public void doPenThickNess(int p)
        {
            // 0 unchecks all six thickness radios. Any other value leaves their states as they
            // are.
            if (p == 0)
            {
                rdoThickness1.IsChecked = false;
                rdoThickness2.IsChecked = false;
                rdoThickness3.IsChecked = false;
                rdoThickness4.IsChecked = false;
                rdoThickness5.IsChecked = false;
                rdoThickness6.IsChecked = false;
            }
            else
            {
                switch (p)
                {
                    case 1: break;
                    case 2: break;
                    case 3: break;
                    case 4: break;
                    case 5: break;
                    case 6: break;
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
            // As with screen capture, IsThreeState is used to hold the multi-touch on/off flag.
            chkMultiTouch.IsThreeState = p;
        }

        public void setFirstPenBrush(ValdeFen.MyBrushTypes MainPaletteBrushType)
        {
            // Checks the radio matching the palette brush type. Any other brush type leaves all
            // three pen radios unchanged.
            if (MainPaletteBrushType == ValdeFen.MyBrushTypes.NormalBrush)
            {
                rdoFuncPenNormal.IsChecked = true;

            }
            else if (MainPaletteBrushType == ValdeFen.MyBrushTypes.PressureBrush)
            {
                rdoFuncPenPressure.IsChecked = true;

            }
            else if (MainPaletteBrushType == ValdeFen.MyBrushTypes.MarkerBrush)
            {
                rdoFuncPenHighlight.IsChecked = true;
            }
        }

        public void slideSide()
        {
            double orgx = 0, orgy = 0;
            // The left and right dock x positions match getFirstArrangePoint cases 1 and 2. pos2 =
            // SWidth + wing*scale - width*scale.
            double pos1 = this_WingWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2018 * -1;
            double pos2 = RegHelperCom.Instance.SWidth - pos1 - this_ActualWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2018;
            getXY(ref orgx, ref orgy);
            // The menu snaps to whichever side holds its current x. For example, on a 1920-wide
            // screen x 700 goes left and x 1200 goes right. The y position is kept.
            if (orgx < RegHelperCom.Instance.SWidth / 2)
            {
                MoveTo(pos1, orgy);
            }
            else
            {
                MoveTo(pos2, orgy);
            }
        }

        private void rdoUCMainMenu_Click(object sender, RoutedEventArgs e)
        {
            // Tells listeners that the pen-type button is active before the animation starts.
            if (onPenTypeBtnActivate != null)
                onPenTypeBtnActivate(true);

            myStoryboardTmp = (Storyboard)this.Resources["sbLeft21"];
            myStoryboardTmp.Begin(this);

            // Without UClass, the click only shows message 1 and disables the five UClass
            // controls.
            if (!RegHelperCom.IsUClassUsed)
            {
                // Throttles message 1. Each click pushes the lock to now + 2000, so clicks keep
                // suppressing it while they come within 2000 of the last one. For example, a click
                // at 10000 shows it and sets the lock to 12000. A click at 11000 is suppressed and
                // moves the lock to 13000.
                long tmtmtm = TickMillis();
                if (lockTimeInvokeUClass < tmtmtm)
                    setUClassMSG(1);
                lockTimeInvokeUClass = tmtmtm + 2000;
                btnUCM01.IsEnabled = false;
                btnUCM11_chkUCM02.IsEnabled = false;
                chkUCM03.IsEnabled = false;
                btnUCM04.IsEnabled = false;
                btnUCM13_chkUCM05.IsEnabled = false;
            }
            else
            {
                // With UClass, the click toggles SidePanelTwo. Opening it collapses every other
                // side and option panel so only one panel shows, then realigns the menu.
                if (SidePanelTwo.IsVisible)
                {
                    SidePanelTwo.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    SidePanelTwo.Visibility = Visibility.Visible;
                    SidePanelOne.Visibility = Visibility.Collapsed;
                    SidePanelThree.Visibility = Visibility.Collapsed;
                    ToolPanel.Visibility = Visibility.Collapsed;
                    PenOptionsPanel.Visibility = Visibility.Collapsed;
                    EraserOptionsPanel.Visibility = Visibility.Collapsed;
                    LineTypePanel.Visibility = Visibility.Collapsed;
                    doAlign(0);
                }
            }
        }
        private void btnUCM01_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(11);
        }

        private void chkUCM03_Click(object sender, RoutedEventArgs e)
        {
            // The check box's IsThreeState flag picks message 15 when set and 14 otherwise.
            if (chkUCM03.IsThreeState)
            {
                setUClassMSG(15);
            }
            else
            {
                setUClassMSG(14);
            }
        }

        private void btnUCM04_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(16);
        }

        private void btnUCM06_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(20);
        }

        private void btnUCC01_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(21);
        }

        private void btnUCC02_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(22);
        }

        private void btnUCC04_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(24);
        }


        private void rdoUCMainMenu_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void rdoUCMainMenu_Unchecked(object sender, RoutedEventArgs e)
        {

            SetUCMainLayerdState();
        }

        void SetUCMainLayerdState()
        {
            // Works out whether any of the on12, on14, on17, on80 or on82 flags is set, and only
            // when UClass is in use.
            if (RegHelperCom.IsUClassUsed)
            {
                bool is_chkeck = false;
                if (on12 == true)
                {
                    is_chkeck = true;
                }
                if (on14 == true)
                {
                    is_chkeck = true;
                }
                if (on17 == true)
                {
                    is_chkeck = true;
                }
                if (on80 == true)
                {
                    is_chkeck = true;
                }
                if (on82 == true)
                {
                    is_chkeck = true;
                }
            }

        }

        private void btnSaveMode_Click(object sender, RoutedEventArgs e)
        {
            // Only a Button sender is handled. Its Tag is passed as the save-mode argument to the
            // save handlers.
            Button radbtn = sender as Button;
            if (radbtn != null)
                if (saveDocumentHandlers != null)
                    saveDocumentHandlers(radbtn.Tag);
        }

        private void rdoFuncDocument_Click(object sender, RoutedEventArgs e)
        {
            // The pen options and the other two side panels are always closed first. The document
            // panel then toggles: it opens with its animation, or closes through sbWingOff.
            PenOptionsPanel.Visibility = Visibility.Collapsed;
            SidePanelTwo.Visibility = Visibility.Collapsed;
            SidePanelThree.Visibility = Visibility.Collapsed;
            if (!SidePanelOne.IsVisible)
            {
                myStoryboardTmp = (Storyboard)this.Resources["sbLeft10Docu"];
                myStoryboardTmp.Begin(this);
                rdoFuncDocument.IsChecked = true;
                SidePanelOne.Visibility = Visibility.Visible;
                doAlign(0);
            }
            else
            {
                sbWingOff();
                rdoFuncDocument.IsChecked = false;
            }
        }
        public void setColorIndex(int idx)
        {
            // Dynamic colour mode labels the five radios with names from RegHelperCom's dynamic
            // colours. Otherwise fixed colour radios are used.
            if (RegHelperCom.Instance.DynamicColorMode)
            {
                // colorNameOK makes the labels be filled once per reset. Clearing the flag forces
                // the names to be read again, for example after the language changes.
                if (!colorNameOK) // 언어 변경에 대응
                {
                    rdoColor1.Content = (getColorName(RegHelperCom.Instance.DynamicColor1));
                    rdoColor2.Content = (getColorName(RegHelperCom.Instance.DynamicColor2));
                    rdoColor3.Content = (getColorName(RegHelperCom.Instance.DynamicColor3));
                    rdoColor4.Content = (getColorName(RegHelperCom.Instance.DynamicColor4));
                    rdoColor5.Content = (getColorName(RegHelperCom.Instance.DynamicColor5));
                    colorNameOK = true;
                }
                // Indexes 1 to 5 pick a palette radio. Anything else, including 0 or a negative
                // number, checks the custom colour radio.
                switch (idx)
                {
                    case 1: rdoColor1.IsChecked = true; break;
                    case 2: rdoColor2.IsChecked = true; break;
                    case 3: rdoColor3.IsChecked = true; break;
                    case 4: rdoColor4.IsChecked = true; break;
                    case 5: rdoColor5.IsChecked = true; break;
                    default:
                        rdoColorSelect.IsChecked = true;
                        break;

                }
            }
            else
            {
                switch (idx)
                {
                    case 1: rdoColorRed.IsChecked = true; break;
                    case 2: rdoColorYellow.IsChecked = true; break;
                    case 3: rdoColorBlue.IsChecked = true; break;
                    case 4: rdoColorWhite.IsChecked = true; break;
                    case 5: rdoColorBlack.IsChecked = true; break;
                    default:
                       rdoColorSelect.IsChecked = true;
                        break;

                }
            }
        }

        private void rdoRunCBoard_Click(object sender, RoutedEventArgs e)
        {
            // With admin rights, a Windows service is started through the sc command before the
            // agent is looked up.
            if(RegHelperCom.isAdmin())
                Utils.ExecuteCommandSync("sc start WebLauncherSvc36");

            string name_conf = "PowerConfAgent";
           

            // The process name defaults to the literal below. A non-empty confArchName overrides
            // it.
            if (false == string.IsNullOrEmpty(confArchName))
            {
                name_conf = confArchName;
            }
            Process[] processes = Process.GetProcessesByName(name_conf);

            // The agent is launched only when no process with that name is running. Either way,
            // the window mode handlers fire at the end.
            if (processes == null || (0 >= processes.Count()))
            {
                bool invoked = false;
                int integer_of_conf_mode = 0;
                // With no confMode delegate, nothing is launched and the not-installed message is
                // shown.
                if (confMode != null)
                {
                    integer_of_conf_mode = confMode();
                    // Bit 1 is tested first with a mask, so mode 3 or 5 also takes this branch.
                    // Modes 2 and 4 are matched exactly, so 6 matches no branch and ends in the
                    // not-installed message.
                    if ((integer_of_conf_mode & 1) == 1)
                    {

                        //cboard agent
                        cboard_path_full = RegHelperCom.strPathCBoard;
                        if (File.Exists(cboard_path_full))
                        {
                            // Instance must be set before the thread starts because ShellExecute
                            // reads its handlers through Instance.
                            Instance = this;
                            Thread tt = new Thread(ShellExecute);
                            tt.Start();
                            invoked = true;
                           
                        }
                    }
                    else if (integer_of_conf_mode == 2)
                    {
                        //curix agent
                        string strPath1 = RegHelperCom.GetCurixAgentFullName();
                        if (File.Exists(strPath1))
                        {
                            FileInfo fi = new FileInfo(strPath1);
                            cboard_path_full = strPath1;
                            cboard_path = fi.DirectoryName;
                            Thread thearding = new Thread(ShellExecute);
                            // This branch runs ShellExecute on an STA thread. cboard_path gets the
                            // agent's folder to use as the working directory.
                            thearding.SetApartmentState(ApartmentState.STA);
                            thearding.Start();
                            invoked = true;

                        }
                    }
                    else if (integer_of_conf_mode == 4)
                    {
                        //videooffice

                        string strpath01 = "4nb-agent\\shell\\open\\command";
                        // The agent's path comes from the default value of this HKEY_CLASSES_ROOT
                        // shell open command key.
                        using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(strpath01))
                        {
                            if (key != null)
                            {
                                object o = key.GetValue("");
                                if (o != null)
                                {
                                    cboard_path = o.ToString();


                                    // Strips the "%1" placeholder and all double quotes, then
                                    // trims. For example, "C:\a\agent.exe" "%1" becomes
                                    // C:\a\agent.exe.
                                    cboard_path_full = cboard_path.Replace("%1", "").Replace("\"", "").Trim();
                                    if (File.Exists(cboard_path_full))
                                    {

                                        Instance = this;

                                        FileInfo fi = new FileInfo(cboard_path_full);
                                        cboard_path = fi.DirectoryName;
                                        DirectoryInfo di0 = fi.Directory;
                                        DirectoryInfo di1 = fi.Directory;
                                        string strPath1 = fi.FullName;
                                        if (File.Exists(strPath1))
                                        {
                                            FileInfo fi1 = new FileInfo(strPath1);
                                            cboard_path_full = strPath1;
                                            cboard_path = fi1.DirectoryName;
                                            Thread thearding = new Thread(ShellExecute);
                                            thearding.Start();
                                            invoked = true;

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
               
                // Reached when confMode is missing, matches no branch, or its executable file does
                // not exist.
                if (invoked == false)
                {
                    bool isN3 = false;
                    // For a fixed set of main window titles, the agent name in the message is
                    // replaced with a mode-specific one. The replaced text is stored back into the
                    // field.
                    switch (Application.Current.MainWindow.Title)
                    {
                        case "PowerIWB":
                        case "DigiPen":
                        case "IWBScribo":
                        case "ThinkNote": isN3 = true; break;
                    }
                    if (isN3)
                    {
                        if (integer_of_conf_mode == 4)
                        {
                            MsgNotInstallPowerConfAgent = MsgNotInstallPowerConfAgent.Replace("PowerConfAgent", "VideoOffice PowerIWBAgent");
                        }
                        else if (integer_of_conf_mode == 2)
                        {
                            MsgNotInstallPowerConfAgent = MsgNotInstallPowerConfAgent.Replace("PowerConfAgent", "Eboard PowerIWBAgent");
                        }
                    }
                    MessageBox.Show(MsgNotInstallPowerConfAgent, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    // The button is disabled, unchecked, faded to half opacity and given the
                    // shared grayscale effect.
                    this.rdoRunCBoard.IsEnabled = false;
                    this.rdoRunCBoard.IsChecked = false;
                    this.rdoRunCBoard.Opacity = 0.5;
                    this.rdoRunCBoard.Effect = RegHelperCom.Instance.dsGrayScaleEffect0;
                }
            }
            if (doWindowModeHandlers != null)
                doWindowModeHandlers();

        }

        /// <summary>
        /// Runs on a worker thread, so every rdoCBoardCheckedHandlers call below is made off the UI
        /// thread. Handlers have to marshal UI work themselves.
        /// </summary>
        void ShellExecute()
        {
            {
                // If the agent is already running, its handlers get code 1 and a null process, and
                // nothing is started.
                if (Process.GetProcessesByName(confArchName).Count() > 0)
                {
                    ElteRaA03MainMenu.searchByProcessName = true;
                    if (Instance.rdoCBoardCheckedHandlers != null)
                        rdoCBoardCheckedHandlers(true, confArchName, 1, null);
                    return;
                }
                else
                {
                    ElteRaA03MainMenu.searchByProcessName = false;
                    ProcessStartInfo pInfo = new ProcessStartInfo(cboard_path_full);
                    // UseShellExecute lets the path be opened through the shell.
                    pInfo.UseShellExecute = true;
                    string lanmgrcurrent = LocalizationManager.CurrentCulture.ToString().ToLower();
                    int cmode = confMode();
                    // Under the Korean culture with bit 4 of confMode set, the argument "1" is
                    // passed in quotes.
                    if (lanmgrcurrent == "ko-kr" && (cmode & 4) == (int)4)
                        pInfo.Arguments = "\"1\""; // 한글로 설정하여 실행함.
                    pInfo.WorkingDirectory = cboard_path;
                    penProcess = Process.Start(pInfo);
                    // Blocks this worker thread until the started process exits.
                    penProcess.WaitForExit();
                    // After the exit, a running process named confArchName means the agent now
                    // runs separately. That case reports code 1. Otherwise code 2 is sent along
                    // with the exited process object.
                    if (Process.GetProcessesByName(confArchName).Count() > 0) // 검색해서 있으면 연결
                    {
                        ElteRaA03MainMenu.searchByProcessName = true;
                        if (Instance.rdoCBoardCheckedHandlers != null)
                            rdoCBoardCheckedHandlers(true, confArchName, 1, null);
                        return;
                    }

                    if (Instance.rdoCBoardCheckedHandlers != null)
                        Instance.rdoCBoardCheckedHandlers(true, confArchName, 2, penProcess);
                }
            }
        }

        public bool CheckF6ShowMode()
        {
            bool ret = false;
            // True only when this control is visible and the hide-to-left button is visible too.
            if (this.IsVisible)
            {
                if (btnHideThisToLeft.IsVisible)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// 도구바 정렬
        /// </summary>
        public void Align(int? arg)
        {
            try
            {
                // bOnAlign stops a nested Align call, for example one made from showF6 or MoveTo,
                // from running the body again. The finally block clears the flag on every return
                // path.
                if (!bOnAlign)
                {
                    bOnAlign = true;
                    TranslateTransform t = null;
                    t = ShowAutoRange();
                    double orgx = 0, orgy = 0;
                    double widHide = 0; // hide 되었을 때 도구바의 폭. 왼쪽 몇 픽셀 위치에 있냐.
                    getXY(ref orgx, ref orgy);
                    // 0 means "use the stored mode", so it is replaced by getAlignMode().
                    if (arg == 0)
                    {
                        arg = getAlignMode();
                    }

                    // 2 and 4 handle the left edge, and 1 and 3 the right edge. Any other value,
                    // or null, falls through to re-place the menu at its current coordinates.
                    switch (arg)
                    {
                        case 2:
                        case 4:
                            getFirstArrangePoint(1);
                            widHide = 0;
                            if (btnHideThisToLeft.IsVisible)
                            {
                                // When the hide button shows, the hide threshold is the negative
                                // scaled wing width. For example, wing 40 and scales 1 give -40.
                                widHide = -1 * this_WingWidth() * RegHelperCom.Instance.MenuSizeRatio2018 * scaleFactorH;
                            }
                            // A menu already pushed further left than the threshold is hidden, if
                            // it is not hidden already, and nothing else changes.
                            if (t.X < widHide)
                            {
                                if (btnHideThisToLeft.IsVisible)
                                {
                                    hideF6();
                                }
                                return;
                            }
                            if (!btnHideThisToLeft.IsVisible)
                            {
                                showF6();
                            }
                            else
                            {
                                // Left-edge transition: AlignMode 3 becomes 4 and the left layout
                                // is applied, but only while the control is visible.
                                if (AlignMode == 3)
                                {
                                    if (this.IsVisible)
                                    {
                                        AlignMode = 4;
                                        showLeftAlign();
                                    }
                                }
                            }
                            return;
                        case 1:
                        case 3:
                            getFirstArrangePoint(2);
                            // Right-edge threshold, the same x as getFirstArrangePoint(2). For
                            // example, 1920 + (40 - 100) = 1860: at t.X 1860 or more, arg 1 hides
                            // the menu and arg 3 shows it.
                            if (RegHelperCom.Instance.SWidth + (this_WingWidth() - this_ActualWidth()) * RegHelperCom.Instance.MenuSizeRatio2018 * scaleFactorH <= t.X)
                            {
                                if (arg == 1)
                                {
                                    hideF6();
                                }
                                else
                                {
                                    showF6();
                                }
                                return;
                            }
                            if (!btnHideThisToLeft.IsVisible)
                            {
                                // When the hide button is not visible, AlignMode 4 switches back
                                // to 2 with the left layout. Otherwise the menu is shown.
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
                            else
                            {
                                // When the hide button is visible, AlignMode 4 or 2 becomes 3 and
                                // the right layout is applied, again only while the control is
                                // visible.
                                if ((AlignMode == 4 || AlignMode == 2))
                                {
                                    if (this.IsVisible)
                                    {
                                        AlignMode = 3;
                                        showRightAlign();
                                    }
                                }
                            }
                            return;
                    }
                    getXY(ref orgx, ref orgy);
                    MoveTo(orgx, orgy);
                }
            }
            finally
            {
                bOnAlign = false;
            }
        }

        public void SetConfButtonCheck(bool is_chkeck)
        {
            // A null IsChecked counts as unchecked for each of the four menu radios.
            bool docToolChecked = (this.rdoFuncDocument.IsChecked == null ? false : (bool)this.rdoFuncDocument.IsChecked);
            bool conMenuChecked = (this.rdoUCMainMenu.IsChecked == null ? false : (bool)this.rdoUCMainMenu.IsChecked);
            bool etcMenuChecked = (this.rdoFunctionOpen.IsChecked == null ? false : (bool)this.rdoFunctionOpen.IsChecked);
            bool pentoolChecked = (this.rdoPenEraseMenu.IsChecked == null ? false : (bool)this.rdoPenEraseMenu.IsChecked);
            // The type name must be exactly "RadioButton", so a subclass does not match. In that
            // case, checking is refused while any of the four menus is open.
            if (is_chkeck && rdoRunCBoard.GetType().Name == "RadioButton")
            {
                if (docToolChecked || conMenuChecked || etcMenuChecked || pentoolChecked) {
                    return;
                }
            }
            // Writes IsChecked only when it differs from the requested value.
            if (rdoRunCBoard.IsChecked != is_chkeck)
            {
                rdoRunCBoard.IsChecked = is_chkeck;
            }
        }

        public void SetVisibility(string obnName, bool bVisible)
        {
            // Only these four names are accepted. Any other name throws NotImplementedException.
            switch (obnName)
            {
                case "rdoUCMainMenu": if (bVisible) { rdoUCMainMenu.Visibility = System.Windows.Visibility.Visible; }
                    else { rdoUCMainMenu.Visibility = System.Windows.Visibility.Collapsed; }; break;
                case "rdoRunCBoard": if (bVisible) { rdoRunCBoard.Visibility = System.Windows.Visibility.Visible; }
                    else { rdoRunCBoard.Visibility = System.Windows.Visibility.Collapsed; }; break;
                case "rdoPenStation": if (bVisible) { rdoPenStation.Visibility = System.Windows.Visibility.Visible; }
                    else { rdoPenStation.Visibility = System.Windows.Visibility.Collapsed; }; break;
                case "rdoRunWebRTC": if (bVisible) { rdoRunWebRTC.Visibility = System.Windows.Visibility.Visible; }
                    else { rdoRunWebRTC.Visibility = System.Windows.Visibility.Collapsed; }; break;
                default: throw new NotImplementedException("SetVisibility");
            }
        }
        public bool GetIsVisible(string objName)
        {
            bool tmptmp = false;
            switch (objName)
            {
                // Only the Visible value counts. Hidden and Collapsed both give false, and any
                // other name throws.
                case "rdoUCMainMenu": tmptmp = (this.rdoUCMainMenu.Visibility == System.Windows.Visibility.Visible); break;
                case "rdoRunCBoard": tmptmp = (this.rdoRunCBoard.Visibility == System.Windows.Visibility.Visible); break;
                default: throw new NotImplementedException("SetVisibility");
            }
            return tmptmp;
        }

        private void btnF6Max_Click(object sender, RoutedEventArgs e)
        {
            if (F6MaxedCallback != null)
            {
                F6MaxedCallback();
            }
        }

        private void imgLeft_ptmode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Records the press time and starts the shared long-press timer, tagged with the "PT"
            // mode.
            mouseDownTimePT = RegHelperCom.TickMillis32();
            doTimerStart("PT", mouseDownTimePT);
        }
        void doTimerStart(string fm,int t)
        {
            if (timer_long_click == null)
            {
                timer_long_click = new System.Windows.Threading.DispatcherTimer();
                // The TimeSpan(long) constructor takes 100-nanosecond ticks, so this interval is
                // 100 ticks, or 10 microseconds.
                timer_long_click.Interval = new TimeSpan(100);
                timer_long_click.Tick += new EventHandler(timer_long_click_Tick);
            }
            else
            {
                // The timer is created once and reused. A running timer is stopped before being
                // retagged, so a new press restarts it.
                timer_long_click.IsEnabled = false;
            }
            // The tag holds "mode|pressTime". The tick and release handlers read it back, and "-1"
            // marks that the press was already handled.
            timer_long_click.Tag = fm + "|" + t;
            timer_long_click.Start();
        }
        void timer_long_click_Tick(object sender, EventArgs e)
        {
            DispatcherTimer dtmr = sender as DispatcherTimer;
            string stag = dtmr.Tag.ToString();
            string[] sarr = stag.Split('|');
            // A tag that does not split into two parts, such as "-1" after a release, or a hidden
            // control stops the timer.
            if (sarr.Count() == 2 && this.IsVisible)
            {
                // Elapsed time since the press, in TickMillis32 units, compared against N1500.
                int spMS = Math.Abs(
                    Convert.ToInt32(sarr[1]) - RegHelperCom.TickMillis32());
                if (Convert.ToInt32(N1500) < spMS)
                {
                    // When the hold exceeds N1500, the mode's release handler is called with a
                    // null sender, which sends it down its long-press branch.
                    switch (sarr[0])
                    {
                        case "WI": imgLeft_windowmode_MouseLeftButtonUp(null, null); break;
                        case "WR": imgLeft_writingmode_MouseLeftButtonUp(null, null); break;
                        case "PT": imgLeft_ptmode_MouseLeftButtonUp(null, null); break;
                    }
                    // Setting both tags to "-1" makes the real mouse-up that follows do nothing
                    // but reset the tag again.
                    dtmr.Tag = "-1";
                    timer_long_click.Tag = "-1";
                    dtmr.Stop();
                    timer_long_click.Stop();
                }
            }
            else
            {
                dtmr.Stop();
                timer_long_click.Stop();
            }
        }
        private void imgLeft_ptmode_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // If no press has ever created the timer, the release is ignored.
            if (timer_long_click == null)
                return;
            int tmp = RegHelperCom.TickMillis32();
            int spMS = Math.Abs(tmp - mouseDownTimePT);
            string stag = timer_long_click.Tag.ToString();
            string[] sarr = stag.Split('|');
            // Only a tag still holding "mode|time" means the press is pending. After a long press
            // has already fired, the tag is "-1" and this block is skipped.
            if (2 == sarr.Count())
            {
                // A real click released before N1500 switches to window mode. A null sender from
                // the timer, or a late release, switches to write mode.
                if (sender != null && spMS < N1500)
                {
                    if (doWindowModeHandlers != null)
                    {
                        doWindowModeHandlers();
                    }
                }
                else
                {
                    if (doWriteModeHandlers != null)
                    {
                        doWriteModeHandlers();
                    }
                }
            }
            // Clearing the tag makes the timer's next tick stop it.
            timer_long_click.Tag = "-1";
        }

        private void imgLeft_writingmode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Same long-press scheme as the PT icon, tagged "WR" with its own press time.
            mouseDownTimeWR = RegHelperCom.TickMillis32();
            doTimerStart("WR", mouseDownTimeWR);
           
        }
        private void imgLeft_writingmode_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (timer_long_click == null)
                return;
            int tmp = RegHelperCom.TickMillis32();
            int spMS = Math.Abs(tmp - mouseDownTimeWR);
            string stag = timer_long_click.Tag.ToString();
            string[] sarr = stag.Split('|');
            if (2 == sarr.Count())
            {
                // A short release switches to window mode, and a long press switches to PT mode.
                if (sender != null && spMS < N1500)
                {
                    if (doWindowModeHandlers != null)
                    {
                        doWindowModeHandlers();
                    }
                }
                else
                {
                    if (doPtModeHandlers != null)
                    {
                        doPtModeHandlers();
                    }
                }
            }
            timer_long_click.Tag = "-1";
           
        }

        private void imgLeft_windowmode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starts the long-press timer tagged "WI". On a long press, the tick handler calls
            // imgLeft_windowmode_MouseLeftButtonUp.
            mouseDownTimeWI = RegHelperCom.TickMillis32();
            doTimerStart("WI", mouseDownTimeWI);
           
        }
    }
    #endregion Process Function
}

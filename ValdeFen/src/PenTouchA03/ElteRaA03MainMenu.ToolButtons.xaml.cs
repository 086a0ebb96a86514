/*
 * Code-behind handlers for the main menu control's tool buttons: they show, hide and toggle the
 * pen, eraser, line-type, tool and side panels, and start storyboards from the control's
 * resources. Mode changes are not made here; handlers call delegates such as doWindowModeHandlers,
 * doWriteModeHandlers and doPtModeHandlers, and each call is skipped when no handler is attached.
 * The choice often depends on RegHelperCom.Instance.CurrentWindowMode or a checkbox's IsThreeState
 * flag. Other handlers send numbered messages through setUClassMSG, launch external programs with
 * ShellExecute, or match a color to the nearest named entry in a per-culture table.
 */
namespace PenTouchA03
{
    using MyCtrlLib;
    using Microsoft.Win32;
    using PenTouchCommon;
    using System;
    using System.Collections;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;

    public partial class ElteRaA03MainMenu : System.Windows.Controls.UserControl
    {
        #region --------------------------------                        
               
        /// <summary>
        /// Decides, on release, between a short and a long press, using the tag that the long-click
        /// timer carries. A tag of exactly two '|'-separated parts is needed to act; the method
        /// then resets it to "-1", which splits into one part, so a second release without a new
        /// press does nothing.
        /// </summary>
        private void imgLeft_windowmode_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // No timer means no press was recorded, so there is nothing to classify.
            if (this.timer_long_click == null)
            {
                return;
            }
            int t3 = RegHelperCom.TickMillis32();
            // Absolute difference of the two tick readings, so the sign of the subtraction does
            // not matter.
            int r1 = Math.Abs(t3 - this.mouseDownTimeWI);
            string sTag = this.timer_long_click.Tag.ToString();
            string[]  aLines = sTag.Split(new char[]{'|'});
            if (2 == aLines.Count())
            {
                // Short press with a real sender: the IsThreeState flag chooses window mode or
                // write mode. A long press, or a call with a null sender, chooses write mode or pt
                // mode instead.
                if (sender != null && r1 < N1500)
                {
                    if (this.chkScreenCapture.IsThreeState)
                    {
                        if (this.doWindowModeHandlers != null)
                        {
                            this.doWindowModeHandlers();
                            if (RegHelperCom.CurrentScreen.Primary)
                            {
                                // On the primary screen the bar is pinned to the working-area
                                // margin with top and bottom cleared and one side pulled in by 2.
                                // For example, a right margin of 40 becomes 38. Right is checked
                                // before Left, so only one side is trimmed.
                                Thickness thk = RegHelperCom.getMarginByWorkingLineRect;
                                thk.Bottom = 0;
                                thk.Top = 0;
                                if (0 < thk.Right)
                                {
                                    thk.Right = thk.Right - 2;
                                }
                                else if (0 < thk.Left)
                                {
                                    thk.Left = thk.Left - 2;
                                }
                                // Assigns base.Margin directly, because this class's own Margin
                                // setter would replace the adjusted value with the unadjusted
                                // working-area margin again.
                                base.Margin = thk;
                            }
                        }
                    }
                    else if (this.doWriteModeHandlers != null)
                    {
                        this.doWriteModeHandlers();
                    }
                }
                else if (this.chkScreenCapture.IsThreeState)
                {
                    if (this.doWriteModeHandlers != null)
                    {
                        this.doWriteModeHandlers();
                    }
                }
                else if (this.doPtModeHandlers != null)
                {
                    this.doPtModeHandlers();
                }
            }
            this.timer_long_click.Tag = "-1";
        }

        private void btnCloseWingPanel1_Click(object sender, RoutedEventArgs e)
        {
            sbWingOff();
        }

        /// <summary>
        /// Hides only ToolPanel, with no animation and no change to other panels or buttons.
        /// </summary>
        public void sbWingOff2()
        {
            this.ToolPanel.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Closes all tool wings. It runs the sbToolbarsClose storyboard, unchecks the document
        /// button and hides every option and side panel.
        /// </summary>
        public void sbWingOff()
        {
            Storyboard sboWingOff = (Storyboard)this.Resources["sbToolbarsClose"];
            sboWingOff.Begin(this);
            this.rdoFuncDocument.IsChecked = false;            
            this.PenOptionsPanel.Visibility = Visibility.Hidden;
            this.EraserOptionsPanel.Visibility = Visibility.Hidden;
            this.LineTypePanel.Visibility = Visibility.Hidden;
            this.SidePanelOne.Visibility = Visibility.Hidden;
            this.SidePanelTwo.Visibility = Visibility.Hidden;
            this.SidePanelThree.Visibility = Visibility.Hidden;
            // In these two modes the pen/erase button is checked again after closing, so one tool
            // button stays selected.
            if (PenTouchCommon.RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.USRCLS00 || PenTouchCommon.RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.PEN_STATION)
            {
                if (this.rdoPenEraseMenu.IsChecked == false)
                {
                    this.rdoPenEraseMenu.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Runs sbWingOff first, so in USRCLS00 or PEN_STATION mode this button is already checked
        /// again before the branch below runs.
        /// </summary>
        private void rdoPenEraseMenu_Click(object sender, RoutedEventArgs e)
        {
            sbWingOff();
            // In USRCLS01 mode the button only switches to write mode and does not toggle
            // ToolPanel.
            if (PenTouchCommon.RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.USRCLS01)
            {
                if (this.doWriteModeHandlers != null)
                {
                    this.doWriteModeHandlers();
                }
            }
            else
            {   
                if (this.ToolPanel.IsVisible)
                {
                    this.ToolPanel.Visibility = Visibility.Hidden;
                    this.PenOptionsPanel.Visibility = Visibility.Hidden;
                    changePenState(false);
                }
                else
                {
                    this.ToolPanel.Visibility = Visibility.Visible;
                    // Opening the tool panel outside ink editing mode clears the line-type button,
                    // so it does not look active for another editing mode.
                    if (PenTouchCommon.RegHelperCom.Instance.EditingMode != InkCanvasEditingMode.Ink)
                    {
                        rdoFuncLineType.IsChecked = false;
                    }
                }
            }
        }

        private void grdBA_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // When the grid is hidden, the document button is unchecked so it does not stay
            // checked without its panel.
            if ((bool)e.NewValue == false)
            {
                if (this.rdoFuncDocument.IsChecked==true)
                {
                    this.rdoFuncDocument.IsChecked = false;
                }                
            }     
        }

        /// <summary>
        /// Returns the name of the table color nearest to c by RGB distance, using the Korean,
        /// Japanese or Chinese table for those cultures and the English table for any other
        /// culture.
        /// </summary>
        public string getColorName(Color c)  
        {
            int cr = c.R;
            int cg = c.G;
            int cb = c.B;
            ArrayList arrStrColors = new ArrayList();
            string currentCulture = global::Localization.LocalizationManager.CurrentCulture.ToString();
            
            if (currentCulture == "ko-KR")
            {   // RGb space

                for (int i = 0; i < this.arrColor_ko.Count; i++)
                {
                    StruColor st1 = (StruColor)this.arrColor_ko[i];
                    int tr = st1.Red;
                    int tg = st1.Green;
                    int tb = st1.Blue;
                    double a1 = getDistance(cr, cg, cb, tr, tg, tb);
                    // Each entry is "distance|name|r, g, b". The distance comes first so the
                    // comparer can rank the entries; for (250,0,0) against a (255,0,0) entry it
                    // reads "5|name|255, 0, 0".
                    arrStrColors.Add(a1 + "|" + st1.colorName + "|" + tr + ", " + tg + ", " + tb);
                }
            }
            else if (currentCulture == "ja-JP")
            {
                for (int i = 0; i < this.arrColor_ja.Count; i++)
                {
                    StruColor st1 = (StruColor)this.arrColor_ja[i];
                    int tr = st1.Red;
                    int tg = st1.Green;
                    int tb = st1.Blue;
                    double a1 = getDistance(cr, cg, cb, tr, tg, tb);
                    arrStrColors.Add(a1 + "|" + st1.colorName + "|" + tr + ", " + tg + ", " + tb);
                }            
            }
            else if (currentCulture == "zh-CN")
            {
                for (int i = 0; i < this.arrColor_zh.Count; i++)
                {
                    StruColor st1 = (StruColor)this.arrColor_zh[i];
                    int tr = st1.Red;
                    int tg = st1.Green;
                    int tb = st1.Blue;
                    double a1 = getDistance(cr, cg, cb, tr, tg, tb);
                    arrStrColors.Add(a1 + "|" + st1.colorName + "|" + tr + ", " + tg + ", " + tb);
                }            
            }
            else
            {
                for (int i = 0; i < this.arrColor_en.Count; i++)
                {
                    StruColor st1 = (StruColor)this.arrColor_en[i];
                    int tr = st1.Red;
                    int tg = st1.Green;
                    int tb = st1.Blue;
                    double a1 = getDistance(cr, cg, cb, tr, tg, tb);
                    arrStrColors.Add(a1 + "|" + st1.colorName + "|" + tr + ", " + tg + ", " + tb);
                }
            }         
            SortNumberAsendingHelper myComparer = new SortNumberAsendingHelper();
            // Sorting is skipped for a single entry. Index 0 is read afterward either way, so the
            // table must not be empty.
            if (1 <arrStrColors.Count)
            {
                arrStrColors.Sort(0, arrStrColors.Count, myComparer);
            }
            string[] aLines4 = ((string)arrStrColors[0]).Split(new char[]{ '|' });
            if (Cmd.CmdLog)
            {
                Console.WriteLine("---"+cr+", "+cg+", "+cb+"----");
                Console.WriteLine((string)arrStrColors[0]);
                Console.WriteLine((string)arrStrColors[1]);
                Console.WriteLine((string)arrStrColors[2]);
                Console.WriteLine((string)arrStrColors[3]);
                Console.WriteLine((string)arrStrColors[4]);
                Console.WriteLine("------");
            }
            // Index 1 of the split entry is the color name.
            return aLines4[1];
        }

        /// <summary>
        /// Writes a string to the console through its UTF-8 bytes. Bytes below 128 are printed as
        /// characters. A byte of 128 or more is merged with the byte or bytes after it into one
        /// integer, written as "&amp;#n;", and those bytes are skipped.
        /// </summary>
        private void Console_WriteLineUTF8(string str)
        {
            System.Text.Encoding sjis = System.Text.Encoding.UTF8;
            byte[] bytes = sjis.GetBytes(str);
            int code;
            for (int i = 0; i < bytes.Length; i++)
            {
                code = bytes[i];
                if (128 <= code)
                {
                    if ((code & 0xC0) == 0xC0)
                    {
                        code = (bytes[i] << 6) | 0xC0 | ((bytes[i + 1] & 0x3F) | 0x80);
                        i++;
                    }
                    else if ((code & 0xE0) == 0xE0)
                    {
                        code = (bytes[i] << 12) | 0xE0 | ((bytes[i + 1] & 0x3F) << 6 | 0x80) | (bytes[i + 2] & 0x3F | 0x80);
                        i++;
                        i++;
                    }
                    Console.Write("&#" + code + ";");
                }
                else
                {
                    Console.Write(Convert.ToChar(code));
                }
            }
            Console.WriteLine();
        }

        /// <summary>
        /// Euclidean distance between two points in RGB space; for example, (0,0,0) and (3,4,0) are
        /// 5 apart.
        /// </summary>
        private static double getDistance(double r1, double g1, double b1, double r2, double g2, double b2)                 
        {
            double x = r2 - r1;
            double y = g2 - g1;
            double z = b2 - b1;
            double Distance = Math.Pow(Math.Pow(x, 2) + Math.Pow(y, 2) + Math.Pow(z, 2), 0.5);
            return Distance;
        }       
        
        /// <summary>
        /// Notifies listeners first, then runs the sbLeft5 storyboard through the shared static
        /// myStoryboardTmp. It then swaps between the line-type panel and the pen options panel,
        /// and the eraser panel is hidden in both cases.
        /// </summary>
        private void rdoFuncLineType_Click(object sender, RoutedEventArgs e)
        {
            if (this.onPenTypeBtnActivate != null)
            {
                this.onPenTypeBtnActivate(true);
            }
            ElteRaA03MainMenu.myStoryboardTmp = (Storyboard)this.Resources["sbLeft5"];
            ElteRaA03MainMenu.myStoryboardTmp.Begin(this);

            if (this.LineTypePanel.IsVisible)
            {
                this.PenOptionsPanel.Visibility = Visibility.Visible;
                this.EraserOptionsPanel.Visibility = Visibility.Hidden;
                this.LineTypePanel.Visibility = Visibility.Hidden;
            }
            else
            {
                this.PenOptionsPanel.Visibility = Visibility.Hidden;
                this.EraserOptionsPanel.Visibility = Visibility.Hidden;
                this.LineTypePanel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Toggles the third side panel. When opening, it hides every other panel so only this one
        /// shows, then calls doAlign(0).
        /// </summary>
        private void rdoFunctionOpen_Click(object sender, RoutedEventArgs e)
        {
            if (this.SidePanelThree.IsVisible)
            {
                this.SidePanelThree.Visibility = Visibility.Hidden;
                // Unchecks the radio button as well, so its checked state matches the closed
                // panel.
                this.rdoFunctionOpen.IsChecked = false;
            }
            else
            {
                this.SidePanelThree.Visibility = Visibility.Visible;
                this.SidePanelOne.Visibility = Visibility.Hidden;
                this.SidePanelTwo.Visibility = Visibility.Hidden;
                this.ToolPanel.Visibility = Visibility.Hidden;
                this.PenOptionsPanel.Visibility = Visibility.Hidden;
                this.EraserOptionsPanel.Visibility = Visibility.Hidden;
                this.LineTypePanel.Visibility = Visibility.Hidden;
                doAlign(0);
            }
        }


        
        /// <summary>
        /// Can be used once: it disables itself and shows buttons 01, 02 and 04.
        /// isUclassCfgDisabled reads btnUCC01's enabled state.
        /// </summary>
        private void btnUCC00_Click(object sender, RoutedEventArgs e)
        {
            this.btnUCC00.IsEnabled = false;
            this.btnUCC01.Visibility = Visibility.Visible;  
            this.btnUCC02.Visibility = Visibility.Visible;            
            this.btnUCC04.Visibility = Visibility.Visible;
        }        

        
        /// <summary>
        /// Switching between save and original print options disables printing until one of the
        /// option buttons below is chosen.
        /// </summary>
        private void rdoPrintSave_Click(object sender, RoutedEventArgs e)
        {
            this.stpBC2BPrintsSave.Visibility = Visibility.Visible;
            this.stpBC2BPrintsOri.Visibility = Visibility.Hidden;
            this.btnPrinters.IsEnabled = false;
        }

        private void rdoPrintOrigin_Click(object sender, RoutedEventArgs e)
        {
            this.stpBC2BPrintsSave.Visibility = Visibility.Hidden;
            this.stpBC2BPrintsOri.Visibility = Visibility.Visible;
            this.btnPrinters.IsEnabled = false;
        }

        /// <summary>
        /// Only the "One" choices enable the printers button; the "All" choices disable it.
        /// </summary>
        private void btnPrintPageSaveOne_Click(object sender, RoutedEventArgs e)
        {
            this.btnPrinters.IsEnabled = true;
        }

        private void btnPrintPageSaveAll_Click(object sender, RoutedEventArgs e)
        {
            this.btnPrinters.IsEnabled = false;
        }

        private void btnPrintPageOriOne_Click(object sender, RoutedEventArgs e)
        {
            this.btnPrinters.IsEnabled = true;
        }

        private void btnPrintPageOriAll_Click(object sender, RoutedEventArgs e)
        {
            this.btnPrinters.IsEnabled = false;
        }

        private void rdoFuncBackgroundBoard_Click(object sender, RoutedEventArgs e)
        {
            // The background button cannot stay checked while stpBC2T is visible, so the click is
            // undone.
            if (rdoFuncBackgroundBoard.IsChecked == true && this.stpBC2T.IsVisible)
            {
                this.rdoFuncBackgroundBoard.IsChecked = false;
            }
        }

        public bool isUclassCfgDisabled()
        {
            return !btnUCC01.IsEnabled;
        }

        /// <summary>
        /// Lets outside code trigger a menu click by name. Only "rdoUCMainMenu" is handled, and
        /// other strings are ignored. The handler receives null for sender and args.
        /// </summary>
        public void doClick(string strCmd)
        {
            switch (strCmd)
            {
                case "rdoUCMainMenu":   // uClass 기본설정창을 클릭함으로 보여야함
                    rdoUCMainMenu_Click(null, null);
                    break;
            }
        }

        #region --OK-- Shake Width in  Left/Right Fixed width and Hide Left/Right Size
        /// <summary>
        /// Chooses a layout from AlignMode: 2 or 3 maximizes, 4 aligns right, and 1 does nothing.
        /// Any other value, including 0, aligns left.
        /// </summary>
        public void showMinMaxF6()
        {
            if (2 == AlignMode || 3 == AlignMode)
            {
                showMaxF6();                
            }
            else if (4 == AlignMode)
            {
                showRightAlign();
            }
            else if (1 == AlignMode)
            {
                
            }
            else
            {
                showLeftAlign();
            }
        }
        #endregion
               
        /// <summary>
        /// Copies a color label's content text to the clipboard on right click. Any exception, such
        /// as a failing clipboard or null content, is caught and ignored.
        /// </summary>
        private void rdoColor1_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ContentControl label803 = sender as ContentControl;
                if (label803 != null)
                {
                    Clipboard.SetText(label803.Content.ToString());
                }
            }
            catch (Exception r2)
            {
            }
        }

        public bool isBtnUClassConfigDisabled()
        {
            // Compares with false explicitly, so an indeterminate (null) state counts as not
            // disabled.
            return this.rdoUCMainMenu.IsChecked == false;
        }

        /// <summary>
        /// Hides the inherited Margin without overriding it. Setting through this class on the
        /// primary screen ignores the given value and uses the working-area margin, but code that
        /// goes through a base-class reference bypasses this.
        /// </summary>
        public Thickness Margin
        {
            get
            {
                return base.Margin;
            }
            set
            {
                Thickness margin = value;
                if (RegHelperCom.CurrentScreen.Primary)
                {
                    margin = RegHelperCom.getMarginByWorkingLineRect;
                }
                base.Margin = margin;
            }
        }

        private void btnUCM11_chkUCM02_Click(object sender, RoutedEventArgs e)
        {
            // Each checkbox handler sends one of a pair of message numbers to setUClassMSG, chosen
            // by the box's IsThreeState flag and not by IsChecked.
            if (!btnUCM11_chkUCM02.IsThreeState)
            {
                setUClassMSG(12);
            }
            else
            {
                setUClassMSG(13);
            }
        }

        private void btnUCM12_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(19);
        }

        private void btnUCM13_chkUCM05_Click(object sender, RoutedEventArgs e)
        {
            if (!btnUCM13_chkUCM05.IsThreeState)
            {
                setUClassMSG(17);
            }
            else
            {
                setUClassMSG(18);
            }
        }

        private void btnUCM14_chkUCM08_Click(object sender, RoutedEventArgs e)
        {
            if (!btnUCM14_chkUCM08.IsThreeState)
            {
                setUClassMSG(80);
            }
            else
            {
                setUClassMSG(81);
            }
        }

        private void btnUCM15_chkUCM09_Click(object sender, RoutedEventArgs e)
        {
            if (!btnUCM15_chkUCM09.IsThreeState)
            {
                setUClassMSG(82);
            }
            else
            {
                setUClassMSG(83);
            }
        }

        private void btnUCM16_btnUCC03_Click(object sender, RoutedEventArgs e)
        {
            setUClassMSG(23);
        }

        private void rdoPenStation_Click(object sender, RoutedEventArgs e)
        {
            bool isNew = false;
            string sPenStationPath = PenTouchCommon.RegHelperCom.Instance.PenStationPath;
            // Starts the program from the stored path only when no process named "PenStation" is
            // running, then raises the user-list event in either case.
            if (Process.GetProcessesByName("PenStation").Count() == 0)
            {   // 프로세스 검색 안되면 실행시킴
                isNew = true;                
                PenTouchCommon.Utils.ShellExecute(0, "open", sPenStationPath, null, null, 1);
            }
            if (isNew)
            {
                // SpinWait takes an iteration count, not milliseconds, so this pause is short and
                // does not wait for the new process to be ready.
                System.Threading.Thread.SpinWait(1000);
            }

            if (this.evtShowPenUserListControlEvent != null)
            {
                this.evtShowPenUserListControlEvent();
            }
        }       

        /// <summary>
        /// WebRTC URL에 해당하는 페이지를 바로실행
        /// </summary>
        private void rdoRunWebRTC_Click(object sender, RoutedEventArgs e)
        {
            // Switches to window mode and shrinks the F6 views before opening the page, so the
            // browser is not covered.
            if (this.doWindowModeHandlers != null)
            {
                this.doWindowModeHandlers();
            }
            if (this.evtF6AllSmallHandlers != null)
            {
                this.evtF6AllSmallHandlers();
            }            
            // A path with no ':' is not treated as a full path, and that includes an empty one.
            // The URL is then opened with the system's default handler.
            if (-1 == PenTouchCommon.RegHelperCom.Instance.WebRTCBrowserPath.IndexOf(":"))
            {   // 기본 webbrowser로 바로실행
                PenTouchCommon.Utils.ShellExecute(0, "open", PenTouchCommon.RegHelperCom.Instance.UserWebRTC_URL, null, null, 1);
            }
            else
            {
                // With a full path, the given browser gets the URL as its argument if the file
                // exists; otherwise the default handler opens the URL.
                if (File.Exists(PenTouchCommon.RegHelperCom.Instance.WebRTCBrowserPath))
                {
                    PenTouchCommon.Utils.ShellExecute(0, "open", PenTouchCommon.RegHelperCom.Instance.WebRTCBrowserPath, PenTouchCommon.RegHelperCom.Instance.UserWebRTC_URL, null, 1);
                }
                else
                {
                    PenTouchCommon.Utils.ShellExecute(0, "open", PenTouchCommon.RegHelperCom.Instance.UserWebRTC_URL, null, null, 1);
                }
            }
        }

        /// <summary>
        /// Sets only the inner layout grid's height; the control's own size is unchanged.
        /// </summary>
        public void setInnerHeight(double h)
        {
            this.grdLayoutRoot.Height = h;
        }

        /// <summary>
        /// Moves keyboard focus to the element when a stylus button is pressed on it. The sender
        /// must be a FrameworkElement.
        /// </summary>
        private void OBJ_PreviewStylusButtonDown(object sender, StylusButtonEventArgs e)
        {
            FrameworkElement btn = sender as FrameworkElement;
            btn.Focus();
        }
        #endregion
    }
}

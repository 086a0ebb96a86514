/*
 * Handles the settings window's help button, FTP upload, screen-board stroke import and language
 * switch as one part of the partial wndConfig window. btnHelp_Click picks a help PDF from the
 * product mode, the UI culture and the host process name, opens it through the shell, then closes
 * the window. Window_Loaded shows or hides controls per product mode and fills the fields from the
 * shared RegiHelperSrc.Instance settings; ftpIdPwdSave writes the FTP credentials back there
 * before btnUpload_Click connects. Upload and cancel coordinate through the static
 * UtilFtp.doCancel flag. The stroke import turns each non-empty screen-board canvas into a new
 * page, using copyImageToDatafolder and smartClear.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Windows.Controls;
using PenTouchCommon;
using System.Runtime.InteropServices;
using Localization;
using System.Windows.Media.Animation;
using System.Diagnostics;
using System.Windows.Ink;



namespace ValdeFen
{
    public partial class wndConfig : System.Windows.Window
    {
        /// <summary>
        /// Builds a relative PDF path under the Help folder in helpFilePath and, in the default
        /// case, a fallback in helpFile; if the chosen file is missing, the fallback is opened
        /// instead. Afterwards it fills the BIOS-date text once. When Data.bAuth is false it shuts
        /// the application down; otherwise it may restore the window mode. Finally it closes this
        /// window.
        /// </summary>
        public void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            // Only the default case assigns this, so for every named product mode the value passed
            // to the second ShellExecute is the empty string.
            string helpFile = "";
            string helpFilePath = "";
            // Every case tests the culture by exact, case-sensitive string equality with full
            // names such as ko-KR, so a culture like en-GB or a neutral ko falls to that case's
            // last else branch.
            switch (RegiHelperSrc.ProductMode)
            {
                // Three cultures get their own file; any other culture, en-US included, gets the
                // _us file.
                case RegHelperCom.enumProductMode.WritingSoftware2016:
                    {
                        String strCulture = LocalizationManager.CurrentCulture.ToString();

                        if (strCulture == "ko-KR")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_2016_Manual_kr.pdf";
                        }
                        else if (strCulture == "zh-CN")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_2016_Manual_cn.pdf";
                        }
                        else if (strCulture == "ja-JP")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_2016_Manual_jp.pdf";
                        }
                        else
                        { 
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_2016_Manual_us.pdf";
                        }
                    }
                    break;

                case RegHelperCom.enumProductMode.WritingSoftwareV2016Lite:
                    {
                        String strCulture = LocalizationManager.CurrentCulture.ToString();

                        // A process-name marker is checked before the culture here, so when it
                        // matches, the _kr file is used whatever the culture is.
                        if (AppDomain.CurrentDomain.FriendlyName.IndexOf("FreeBoard.") > -1) //FreeBoardLite 전용 메인
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_FreeBoardLite_Manual_kr.pdf";
                        }
                        else if (strCulture == "ko-KR")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_Lite_Manual_kr.pdf";
                        }
                        else
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_Lite_Manual_us.pdf";
                        }
                    }
                    break;

                case RegHelperCom.enumProductMode.PowerMeetingV2016Enterprise:
                    // The culture is consulted only when the process name contains this marker;
                    // otherwise one _us manual is used for every culture.
                    if (AppDomain.CurrentDomain.FriendlyName.IndexOf("PowerOfficePen") > -1)
                    {
                        String strCulture = LocalizationManager.CurrentCulture.ToString();

                        if (strCulture == "ko-KR")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "PowerOffice_Manual_kr.pdf";
                        }
                        else
                        {
                            helpFilePath = "Help" + Utils.SEPA + "PowerOffice_Manual_us.pdf";
                        }
                    }
                    else
                    {
                        helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_Class_Manual_us.pdf";
                    }
                    break;

                case RegHelperCom.enumProductMode.WritingSoftwareV2017Standard:
                    {
                        String strCulture = LocalizationManager.CurrentCulture.ToString();

                        // The two process-name markers are tested before the culture, so the
                        // generic culture branches at the end of this chain run only when the host
                        // name contains neither marker.
                        if (AppDomain.CurrentDomain.FriendlyName.IndexOf("ProSpacePen") > -1)
                        {
                            if (strCulture == "ja-JP")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "ProspacePen_2017_Manual_jp.pdf";
                            }
                            else if (strCulture == "ko-KR")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "ProspacePen_2017_Manual_kr.pdf";
                            }
                            else if (strCulture == "zh-CN")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "ProspacePen_2017_Manual_cn.pdf";
                            }
                            else
                            {
                                helpFilePath = "Help" + Utils.SEPA + "ProspacePen_2017_Manual_us.pdf";
                            }
                        }

                        // This is an else-if, so after a ProSpacePen match the else-chain is
                        // skipped and the ProSpacePen path is kept.
                        else if (AppDomain.CurrentDomain.FriendlyName.IndexOf("PowerConference") > -1)
                        {
                            if (strCulture == "ko-KR")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "PowerConference_Manual_kr.pdf";
                            }
                            else
                            {
                                helpFilePath = "Help" + Utils.SEPA + "PowerConference_Manual_us.pdf";
                            }
                        }
                        else if (strCulture == "ja-JP")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_2017_Manual_jp.pdf";
                        }
                        else if (strCulture == "ko-KR")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_2017_Manual_kr.pdf";
                        }
                        else if (strCulture == "zh-CN")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_2017_Manual_cn.pdf";
                        }
                        else
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_2017_Manual_us.pdf";
                        } 
                    }
                break;
                case RegHelperCom.enumProductMode.WritingSoftwareClass:
                    {
                        String strCulture = LocalizationManager.CurrentCulture.ToString();

                        // This case uses full words in its file suffixes instead of two-letter
                        // codes, and everything outside the three listed cultures gets the english
                        // file.
                        if (strCulture == "ja-JP")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "Class_Manual_japan.pdf";
                        }
                        else if (strCulture == "ko-KR")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "Class_Manual_korea.pdf";
                        }
                        else if (strCulture == "zh-CN")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "Class_Manual_china.pdf";
                        }
                        else
                        {
                            helpFilePath = "Help" + Utils.SEPA + "Class_Manual_english.pdf";
                        } 
                    }
                break;
                case RegHelperCom.enumProductMode.PenPower:
                    {
                        String strCulture = LocalizationManager.CurrentCulture.ToString();

                        // The OEM title from the settings picks between two manual families, and
                        // each family is then split only into ko-KR and everything else.
                        if (RegiHelperSrc.Instance.OemProductTitle == "Santi")
                        {
                            if (strCulture == "ko-KR")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "Santi_Manual_kr.pdf";
                            }
                            else
                            {
                                helpFilePath = "Help" + Utils.SEPA + "Santi_Manual_us.pdf";
                            }
                        }
                        else
                        {
                            if (strCulture == "ko-KR")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "PowerIWB_Manual_Pen_kr.pdf";
                            }
                            else
                            {
                                helpFilePath = "Help" + Utils.SEPA + "PowerIWB_Manual_Pen_us.pdf";
                            }
                        }
                    }
                    break;
                case RegHelperCom.enumProductMode.PowerOffice:
                    {
                        String strCulture = LocalizationManager.CurrentCulture.ToString();

                        if (strCulture == "ja-JP")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_Manual_jp.pdf";
                        }
                        else if (strCulture == "ko-KR")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_Manual_kr.pdf";
                        }
                        else if (strCulture == "zh-CN")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_Manual_cn.pdf";
                        }
                        else if (strCulture == "mn-MN")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_QuickManual_mn.pdf";
                        }
                        else if (strCulture == "en-US")
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_Manual_en.pdf";
                        }
                        else
                        {
                            helpFilePath = "Help" + Utils.SEPA + "WritingSoftware_QuickManual_en.pdf";
                        } 
                    }
                    break;

                case RegHelperCom.enumProductMode.EdgePen:
                    {
                        String strCulture = LocalizationManager.CurrentCulture.ToString();
                        // The current AppDomain's FriendlyName is normally the executable's file
                        // name, so the IndexOf tests below are case-sensitive substring checks on
                        // that name.
                        string programMode = AppDomain.CurrentDomain.FriendlyName;

                        // The longer marker is tested before its shorter prefix. Any name
                        // containing the longer one also contains the shorter one, so reversing
                        // the order would send it to the shorter branch.
                        if (programMode.IndexOf("D3BoardPlus") > -1)
                        {
                            if (strCulture == "ja-JP")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "D3Board_WritingSW_Manual_jp.pdf";
                            }
                            else if (strCulture == "ko-KR")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "D3BoardPlus_WritingSW_Manual_kr.pdf";
                            }
                            else if (strCulture == "zh-CN")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "D3Board_WritingSW_Manual_cn.pdf";
                            }
                            else
                            {
                                helpFilePath = "Help" + Utils.SEPA + "D3Board_WritingSW_Manual_us.pdf";
                            }
                        }
                        else if (programMode.IndexOf("D3Board") > -1)
                        {
                            if (strCulture == "ja-JP")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "D3Board_WritingSW_Manual_jp.pdf";
                            }
                            else if (strCulture == "ko-KR")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "D3Board_WritingSW_Manual_kr.pdf";
                            }
                            else if (strCulture == "zh-CN")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "D3Board_WritingSW_Manual_cn.pdf";
                            }
                            else
                            {
                                helpFilePath = "Help" + Utils.SEPA + "D3Board_WritingSW_Manual_us.pdf";
                            }
                        }
                        else if (programMode.IndexOf("C2CBoard") > -1)
                        {
                            if (strCulture == "ja-JP")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "C2CBoard_WritingSW_Manual_jp.pdf";
                            }
                            else if (strCulture == "ko-KR")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "C2CBoard_WritingSW_Manual_kr.pdf";
                            }
                            else if (strCulture == "zh-CN")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "C2CBoard_WritingSW_Manual_cn.pdf";
                            }
                            else
                            {
                                helpFilePath = "Help" + Utils.SEPA + "C2CBoard_WritingSW_Manual_us.pdf";
                            }
                        }
                        else
                        {
                            if (strCulture == "ja-JP")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "EdgePen_Manual_jp.pdf";
                            }
                            else if (strCulture == "ko-KR")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "EdgePen_Manual_kr.pdf";
                            }
                            else if (strCulture == "zh-CN")
                            {
                                helpFilePath = "Help" + Utils.SEPA + "EdgePen_Manual_cn.pdf";
                            }
                            else
                            {
                                helpFilePath = "Help" + Utils.SEPA + "EdgePen_Manual_en.pdf";
                            }
                        }
                    }
                    break;
                default:
                    helpFile = "Help" + Utils.SEPA + "Help.pdf";
                    // Only this branch sets both paths. With culture en-US the preferred file is
                    // Help, SEPA, Help_en-US.pdf, and Help, SEPA, Help.pdf is opened if that file
                    // does not exist.
                    helpFilePath = "Help" + Utils.SEPA + "Help_" + LocalizationManager.CurrentCulture +".pdf";

                    break;
            }
            

            // File.Exists resolves the relative path against the current working directory, which
            // need not be the executable's folder. It returns false rather than throwing for an
            // empty or invalid path.
            if (System.IO.File.Exists(helpFilePath))
            {
                // Hands the path to the shell's open verb, so whichever program is registered for
                // .pdf files shows it; the owner window handle is 0, so no owner is given.
                ShellExecute(0, "open", helpFilePath, null, null, 1);
            }
            else
            {
                ShellExecute(0, "open", helpFile, null, null, 1);
            }
            // Computed only while the field is still empty; later clicks reuse the cached OS
            // install date and BIOS release date, joined by a newline.
            if (strlblBiosDate_Content.Length == 0)
                strlblBiosDate_Content = Utils.GetWMIOSInstallDate() + "\n" + Utils.GetWMIBiosReleaseDate();
            // When Data.bAuth is false, the whole application exits here, right after the help
            // file has been launched.
            if (Data.bAuth == false)
            {
                System.Windows.Application.Current.Shutdown();
            }
            else
            {
                // Only when always-on-top is set and the main window is in board mode is it asked
                // to return to window mode. Dispatcher.Invoke runs that request synchronously on
                // this window's UI thread.
                if (RegiHelperSrc.Instance.AlwaysTopMost && PowerInkWindow.Instance.CurrentWindowMode == PenTouchCommon.MYBOARD_MODE.powerboard_mode)
                {
                    Action act = () => { PowerInkWindow.Instance.doTobeWindowMode(); };
                    Dispatcher.Invoke(act);
                }
            }
            

            try
            {
                // Any exception from Close is swallowed, so a failure while closing does not
                // escape the click handler.
                this.Close();
            }
            catch (Exception ex)
            {
                
            }

        }
        /// <summary>
        /// Has no body; the image failure event is wired but takes no action.
        /// </summary>
        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }

        /// <summary>
        /// Has no body, so setting sliderScreenNavi.Value in Window_Loaded triggers nothing
        /// further.
        /// </summary>
        private void sliderScreenNavi_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        /// <summary>
        /// The product-mode branches decide which combo boxes and menu-size panels appear, and the
        /// common steps after them copy the stored settings into the controls. Focus is set only
        /// after the left menu is given a selection.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {          
            if (RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.WritingSoftwareClass)
            {
                // No branch leaves more than one of comboBox1, comboBox_Lite and comboBox_LiteA03
                // visible. This first branch hides all three and also hides the main-menu
                // direction check box.
                ckleftToRightMainMenu.Visibility = System.Windows.Visibility.Collapsed;
                comboBox_LiteA03.Visibility = System.Windows.Visibility.Collapsed;
                comboBox1.Visibility = System.Windows.Visibility.Collapsed;
                comboBox_Lite.Visibility = System.Windows.Visibility.Collapsed;

                lblPaletteAce.Visibility = System.Windows.Visibility.Collapsed;
                lblPaletteClass.Visibility = System.Windows.Visibility.Visible;
                ckBackgroundImageEffect.Visibility = System.Windows.Visibility.Collapsed;

                stpMenuSizeRatio_Lite.Visibility = System.Windows.Visibility.Collapsed;
                stpMenuSizeRatio.Visibility = System.Windows.Visibility.Visible;
                stpMenuSizeRatio2018.Visibility = System.Windows.Visibility.Collapsed;
                stpMenuSizeRatio2018Sft.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.WritingSoftwareV2016Lite)
            {
                // Neither this branch nor the first one sets stpMenuSizeRatio2016, so that panel
                // keeps whatever visibility the XAML gives it.
                comboBox_LiteA03.Visibility = System.Windows.Visibility.Collapsed;
                comboBox_Lite.Visibility = System.Windows.Visibility.Visible;
                comboBox1.Visibility = System.Windows.Visibility.Collapsed;
                stpMenuSizeRatio_Lite.Visibility = System.Windows.Visibility.Visible;
                stpMenuSizeRatio.Visibility = System.Windows.Visibility.Collapsed;
                stpMenuSizeRatio2018.Visibility = System.Windows.Visibility.Collapsed;
                stpMenuSizeRatio2018Sft.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.WritingSoftware2016 || RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.PowerMeetingV2016Enterprise || RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.WritingSoftwareV2017Standard)
            {
                // Three product modes share this layout: the same combo box as the previous
                // branch, plus the standard and 2016 size-ratio panels.
                comboBox_LiteA03.Visibility = System.Windows.Visibility.Collapsed;
                comboBox_Lite.Visibility = System.Windows.Visibility.Visible;
                comboBox1.Visibility = System.Windows.Visibility.Collapsed;
                stpMenuSizeRatio_Lite.Visibility = System.Windows.Visibility.Collapsed;
                stpMenuSizeRatio.Visibility = System.Windows.Visibility.Visible;

                lblPaletteClass.Visibility = System.Windows.Visibility.Visible;
                stpMenuSizeRatio2016.Visibility = System.Windows.Visibility.Visible;
                stpMenuSizeRatio2018.Visibility = System.Windows.Visibility.Collapsed;
                stpMenuSizeRatio2018Sft.Visibility = System.Windows.Visibility.Collapsed;
            }
            else if (RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.PenPower)
            {
                // This is the only branch that shows comboBox_LiteA03 and both 2018 size-ratio
                // panels.
                comboBox_LiteA03.Visibility = System.Windows.Visibility.Visible;
                comboBox_Lite.Visibility = System.Windows.Visibility.Collapsed;
                comboBox1.Visibility = System.Windows.Visibility.Collapsed;
                stpMenuSizeRatio_Lite.Visibility = System.Windows.Visibility.Collapsed;
                stpMenuSizeRatio.Visibility = System.Windows.Visibility.Visible;
                lblPaletteClass.Visibility = System.Windows.Visibility.Visible;
                stpMenuSizeRatio2016.Visibility = System.Windows.Visibility.Collapsed;
                stpMenuSizeRatio2018.Visibility = System.Windows.Visibility.Visible;
                stpMenuSizeRatio2018Sft.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Every product mode not named above lands here and gets comboBox1 with the
                // standard size-ratio panel.
                comboBox_LiteA03.Visibility = System.Windows.Visibility.Collapsed;
                comboBox_Lite.Visibility = System.Windows.Visibility.Collapsed;
                comboBox1.Visibility = System.Windows.Visibility.Visible;
                stpMenuSizeRatio_Lite.Visibility = System.Windows.Visibility.Collapsed;
                stpMenuSizeRatio.Visibility = System.Windows.Visibility.Visible;
                stpMenuSizeRatio2018.Visibility = System.Windows.Visibility.Collapsed;
                stpMenuSizeRatio2018Sft.Visibility = System.Windows.Visibility.Collapsed;
            }
            try
            {
                // The slider coerces an out-of-range stored speed into its Minimum..Maximum range.
                // Any exception is shown with its stack trace instead of stopping the load.
                sliderScreenNavi.Value = RegiHelperSrc.Instance.ScreenNaviSpeed;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
            // IsLandscape is an integer flag: 1 checks the width button, 0 checks the height
            // button, and any other value leaves both unchecked.
            rdoLandscapeWidth.IsChecked = RegiHelperSrc.Instance.IsLandscape == 1;
            rdoLandscapeHeight.IsChecked = RegiHelperSrc.Instance.IsLandscape == 0;

            // The ID is restored only when its save flag is set; otherwise the box keeps its XAML
            // text.
            if (RegiHelperSrc.Instance.FtpSiteIDSave)
            {
                txtFTP_ID.Text = RegiHelperSrc.Instance.FtpSiteID;
            }
            // The stored password is AES-encrypted with Data.authCode as the key, so it is
            // decrypted only when saving is enabled and the stored value is non-empty. If
            // decryption throws, for example because authCode differs from the one used in
            // ftpIdPwdSave, the field is left blank.
            if (RegiHelperSrc.Instance.FtpSitePasswordSave && RegiHelperSrc.Instance.FtpSitePassword != null && RegiHelperSrc.Instance.FtpSitePassword.Length > 0)
            {
                try
                {
                    txtFTP_PW.Password = UtilCrypto.DecryptStringAES(RegiHelperSrc.Instance.FtpSitePassword, Data.authCode);
                }
                catch (Exception ex)
                {
                    txtFTP_PW.Password = "";
                }
            }
            // Guarantees a selection before the cast and Focus below; with none selected, the
            // first menu entry is chosen.
            if (leftMenu.SelectedIndex == -1)
                leftMenu.SelectedIndex = 0;
            ListBoxItem nListItem = leftMenu.SelectedItem as ListBoxItem;
            nListItem.Focus();

            // The top-most check box is disabled whenever a CPPTMake instance and its objApp both
            // exist.
            if (CPPTMake.Instance != null && CPPTMake.objApp != null)
                ckTopMost.IsEnabled = false;
            // These basic panels are made visible for every product mode, after the mode-specific
            // branches have run.
            stpBasic1.Visibility = System.Windows.Visibility.Visible;
            stpBasic2.Visibility = System.Windows.Visibility.Visible;
            stpBasic3.Visibility = System.Windows.Visibility.Visible;
            stpBasic5.Visibility = System.Windows.Visibility.Visible;
            stpBasic6.Visibility = System.Windows.Visibility.Visible;
        }


        /// <summary>
        /// Steps the spinner by 1 within the slider's range and writes the result straight to the
        /// shared setting. The slider itself does not move until the next Window_Loaded.
        /// </summary>
        private void btnScreenNavi_Spin(object sender, SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            // Content is unboxed directly, so it must already hold a boxed double. If Maximum were
            // 10 and Content 10, Increase would give 11, clamped back to 10.
            double value = (double)(spinner.Content);
            if (e.Direction == SpinDirection.Increase)
            {
                value++;
                if (value > sliderScreenNavi.Maximum)
                {
                    value = sliderScreenNavi.Maximum;
                }
            }
            else
            {
                value--;
                if (value < sliderScreenNavi.Minimum)
                {
                    value = sliderScreenNavi.Minimum;
                }
            }
            spinner.Content = value;
            RegiHelperSrc.Instance.ScreenNaviSpeed = value;
        }

        private void TabItem_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void txtAuthSerial_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Acts only on an empty box, so a typed or already-filled serial is never overwritten.
            if (txtAuthSerial.Text.Length > 0)
                return;

            // The file's existence only gates the fill. The text itself comes from the first entry
            // of the cached PowerInkWindow.strFileLine array, not from reading the file again.
            if (System.IO.File.Exists(PowerInkWindow.Instance.AuthPathFile2))
            {
                if (PowerInkWindow.strFileLine[0] != null && PowerInkWindow.strFileLine[0].Length > 0)
                {
                    txtAuthSerial.Text = PowerInkWindow.strFileLine[0];
                }
            }
        }

        /// <summary>
        /// Saves the credentials first, so they persist even if the upload fails. It then validates
        /// the local file, splits the address, checks the server for a same-named file and uploads
        /// after confirmation. The buttons are swapped at the start and swapped back in finally,
        /// unless a cancel was requested, because btnFTP_UploadCancel_Click already restores them.
        /// </summary>
        private void btnUpload_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            ftpIdPwdSave();
            lblFtpMessage.Visibility = System.Windows.Visibility.Collapsed;
            lblFtpCancel.Visibility = System.Windows.Visibility.Collapsed;
            btnFTP_UploadCancel.IsEnabled = true;
            btnFTP_Upload.IsEnabled = false;
            System.IO.FileInfo fi = null;
            // Cleared before each attempt, so a cancel from an earlier upload neither stops this
            // one nor makes finally skip the button reset.
            UtilFtp.doCancel = false;
            try
            {
                try
                {
                    fi = new System.IO.FileInfo(txtFTP_File.Text);
                    // Reading Length is what forces the existence check. The FileInfo constructor
                    // throws ArgumentException for an empty or malformed path, and Length throws
                    // FileNotFoundException when the file is absent. Both handlers clear the box
                    // and return, and the outer finally still restores the buttons.
                    long fleng = fi.Length;
                }
                catch (ArgumentException)
                {
                    String message = null;
                    message = LocalizationManager.LocalizationProvider.GetValue("wndConfig.FtpFileWrong") as String;
                    System.Windows.Forms.MessageBox.Show(message, System.Windows.Application.Current.MainWindow.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtFTP_File.Text = "";
                    return;
                }
                catch (System.IO.FileNotFoundException)
                {
                    String message = null;
                    message = LocalizationManager.LocalizationProvider.GetValue("wndConfig.FtpFileNotExists") as String;
                    System.Windows.Forms.MessageBox.Show(message, System.Windows.Application.Current.MainWindow.Title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    txtFTP_File.Text = "";
                    return;
                }
                String ip = "";
                String serverFolder = "";
                int pos = 0;
                // The text before the first slash is the host and the rest is the server folder.
                // For example, host/lectures/2 gives host "host" and folder "lectures/2", while
                // host alone gives an empty folder.
                pos = txtFTP_IP.Text.IndexOf("/");
                if (pos > -1)
                {
                    ip = txtFTP_IP.Text.Substring(0, pos);
                    serverFolder = txtFTP_IP.Text.Substring(pos + 1);
                }
                else
                {
                    ip = txtFTP_IP.Text;
                }
                // The port is passed as the raw text-box string, and the progress bar is handed
                // over so the upload can report into it.
                UtilFtp utilFtp = new UtilFtp(ip, txtFTP_ID.Text, txtFTP_PW.Password, txtFTP_Port.Text);
                utilFtp.ftpFolder = serverFolder;
                utilFtp.objProgress = pgsFTP;
                utilFtp.usePassive = chkFTPPassive.IsChecked == true;

                DateTime serverFileTime = new DateTime();
                // Only the file-name part of the local path is compared with the server listing;
                // serverFileTime is filled by reference but not used afterwards here.
                bool isDuplicationFile = utilFtp.GetFilesInfo(PowerInkWindow.getOnlyFileName(txtFTP_File.Text), ref serverFileTime);
                // Starts as Yes, so a file not found on the server is uploaded without asking.
                System.Windows.Forms.DialogResult upload = System.Windows.Forms.DialogResult.Yes;
                if (isDuplicationFile)
                {
                    String message = null;
                    message = LocalizationManager.LocalizationProvider.GetValue("wndConfig.FtpFileDuplicate") as String;
                    if (message == null)
                    {
                        message = "The same file already exists on the server. Do you want to overwrite it?";
                    }
                    // Button2, the No button, is the default, so pressing Enter keeps the server's
                    // copy.
                    upload = System.Windows.Forms.MessageBox.Show(message, System.Windows.Application.Current.MainWindow.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                }

                if (upload == System.Windows.Forms.DialogResult.Yes)
                {
                    bool isUpload = false;
                    isUpload = utilFtp.Upload(txtFTP_File.Text);
                    // A false result leaves both labels collapsed, as set at the start, so no
                    // success message appears.
                    if (isUpload)
                    {
                        lblFtpMessage.Visibility = System.Windows.Visibility.Visible;
                        lblFtpCancel.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                else
                {
                    // Declining the overwrite hides both labels and the progress bar.
                    lblFtpMessage.Visibility = System.Windows.Visibility.Hidden;
                    lblFtpCancel.Visibility = System.Windows.Visibility.Hidden;

                    pgsFTP.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                // Any other exception raised inside the try, including from UtilFtp, is reported
                // in a warning box using the main window's title.
                System.Windows.MessageBox.Show(ex.Message, System.Windows.Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                // Once a cancel has been requested, the cancel handler has already swapped the
                // buttons, so they and the progress bar are left as they are.
                if (!UtilFtp.doCancel)
                {
                    btnFTP_UploadCancel.IsEnabled = false;
                    btnFTP_Upload.IsEnabled = true;
                    pgsFTP.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Lets the user pick a local media or lecture file and puts its full path in txtFTP_File;
        /// cancelling the dialog leaves the box unchanged.
        /// </summary>
        private void btnFtpUploadFileSearch_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            lblFtpMessage.Visibility = System.Windows.Visibility.Collapsed;
            lblFtpCancel.Visibility = System.Windows.Visibility.Collapsed;

            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();

            // Filter entries are pairs of display text and patterns separated by |; the first
            // entry lists media and lecture files, the second matches every file.
            fileDialog.Filter = "Movie Files (*.wmv;*.avi;*.mpg;*.mp4;*.mov;*.asf;*.mp3;*.wma;*.wav;*.iwb)|*.wmv;*.avi;*.mpg;*.mov;*.mp4;*.asf;*.mp3;*.wma;*.wav;*.iwb|All Files (*.*)|*.*";
            fileDialog.Title = "Select File for lecture upload";

            // A new OpenFileDialog starts with RestoreDirectory false, so the initial folder is
            // always set to the data root before RestoreDirectory is switched on.
            if (!fileDialog.RestoreDirectory)
            {
                fileDialog.InitialDirectory = PowerInkConfig.DataRootPath;
            }

            fileDialog.RestoreDirectory = true;
            try
            {
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtFTP_File.Text = fileDialog.FileName;
                }
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show("File Open Error : " + ex.Message, System.Windows.Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Sets the shared static flag that btnUpload_Click clears at its start and checks in its
        /// finally. It restores the buttons itself because that finally skips the reset once the
        /// flag is set.
        /// </summary>
        private void btnFTP_UploadCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            UtilFtp.doCancel = true;
            btnFTP_Upload.IsEnabled = true;
            btnFTP_UploadCancel.IsEnabled = false;
            lblFtpCancel.Visibility = System.Windows.Visibility.Visible;
            lblFtpMessage.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Writes the ID and password choices into the shared settings. An unchecked box clears the
        /// stored value. A checked password box with an empty field leaves the stored password
        /// unchanged. An encryption failure stores an empty string, which Window_Loaded treats as
        /// no saved password.
        /// </summary>
        private void ftpIdPwdSave()
        {
            if (chkFTP_SaveID.IsChecked == true)
            {
                RegiHelperSrc.Instance.FtpSiteID = txtFTP_ID.Text;
            }
            else
            {
                RegiHelperSrc.Instance.FtpSiteID = "";
            }

            if (chkFTP_SavePW.IsChecked == true)
            {
                if (txtFTP_PW.Password != null && txtFTP_PW.Password.Length > 0)
                {
                    try
                    {
                        // Uses the same Data.authCode key that Window_Loaded uses to decrypt, so
                        // the saved password comes back only while that key stays the same.
                        RegiHelperSrc.Instance.FtpSitePassword = UtilCrypto.EncryptStringAES(txtFTP_PW.Password, Data.authCode);
                    }
                    catch (Exception ex)
                    {
                        RegiHelperSrc.Instance.FtpSitePassword = "";
                    }
                }
            }
            else
            {
                RegiHelperSrc.Instance.FtpSitePassword = "";
            }

        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Steps the eraser size ratio by 0.1 within 0.6 to 1.2, starting from the stored setting
        /// rather than the spinner's Content. A stored 1.15 plus 0.1 gives 1.25, clamped to 1.2; a
        /// stored 0.65 minus 0.1 gives 0.55, clamped to 0.6.
        /// </summary>
        private void spinRealEraserSize_Spin(object sender, SpinEventArgs e)
        {
            ButtonSpinner spinner = (ButtonSpinner)sender;
            double value = (double)(RegiHelperSrc.Instance.RealEraserSizeRatio);
            if (e.Direction == SpinDirection.Increase)
            {
                value += 0.1;
                if (value > 1.2)
                {
                    value = 1.2;
                }
            }
            else
            {
                value -= 0.1;
                if (value < 0.6)
                {
                    value = 0.6;
                }
            }
            spinner.Content = value;
            RegiHelperSrc.Instance.RealEraserSizeRatio = value;
        }

        /// <summary>
        /// Copies every non-empty screen-board canvas into a new page of the main window's page
        /// list, in array order from getInkCanvas6 down to getInkCanvas0. The current page is saved
        /// first so its edits survive when CurSli moves to the new pages. The main window is
        /// switched to board mode before any page is added.
        /// </summary>
        private void btnScreenBoardStrokeMoveGet_Click(object sender, RoutedEventArgs e)
        {
            // Seven slots, filled only once the main window reports that loading has completed.
            InkCanvas[] nScreenInkCanvas = new InkCanvas[7];

            if (PowerInkWindow.isLoadCompleted)
            {            
                nScreenInkCanvas[0] = PowerInkWindow.Instance.screenBoard.getInkCanvas6();
                nScreenInkCanvas[1] = PowerInkWindow.Instance.screenBoard.getInkCanvas5();
                nScreenInkCanvas[2] = PowerInkWindow.Instance.screenBoard.getInkCanvas4();
                nScreenInkCanvas[3] = PowerInkWindow.Instance.screenBoard.getInkCanvas3();
                nScreenInkCanvas[4] = PowerInkWindow.Instance.screenBoard.getInkCanvas2();
                nScreenInkCanvas[5] = PowerInkWindow.Instance.screenBoard.getInkCanvas1();
                nScreenInkCanvas[6] = PowerInkWindow.Instance.screenBoard.getInkCanvas0();
            }
            String nExtractstrGetFilename = "";

            // 화면판 펜획 가져오기전에 기존페이지 저장하기
            PowerInkWindow.Instance.pageExplorer.SaveCanvas(PowerInkWindow.Instance.CurSli, PowerInkWindow.Instance.canvas);

            // 화면판 펜획 가져오기전에 강제로 쓰기모드로 전환
            if (PowerInkWindow.Instance.CurrentWindowMode != PenTouchCommon.MYBOARD_MODE.powerboard_mode)
            {
                PowerInkWindow.Instance.ToBeWindowMode = PenTouchCommon.MYBOARD_MODE.powerboard_mode;
                // Called with null arguments to run the mode switch directly, after ToBeWindowMode
                // has named the target mode.
                PowerInkWindow.Instance.cmdbGotoMode_Executed(null, null);
            }

            for (int i = 0; i < 7; i++)
            {
                // Canvases without strokes are skipped, so every page created here holds at least
                // one stroke.
                if (nScreenInkCanvas[i].Strokes.Count > 0)
                {
                    PowerInkCanvas nExtractPowerInkCanvas = new PowerInkCanvas();
                    System.Windows.Media.Brush nCopybackground = nScreenInkCanvas[i].Background;
                    // The strokes are cloned, so clearing the screen canvas later leaves the
                    // page's copy intact.
                    nExtractPowerInkCanvas.Strokes = nScreenInkCanvas[i].Strokes.Clone();

                    // The new canvas becomes the current slide. The previous holder is deselected
                    // and the new one selected, so the page list highlights the imported page.
                    PowerInkWindow.Instance.CurSli = PowerInkWindow.Instance.pageExplorer.AddNewCanvas(nExtractPowerInkCanvas);

                    if (PowerInkWindow.Instance.pageExplorer.getSelectedPageHolder() != null)
                    {
                        PowerInkWindow.Instance.pageExplorer.getSelectedPageHolder().IsSelected = false;
                    }

                    PowerInkWindow.Instance.pageExplorer.setSelectedPageHolder(PowerInkWindow.Instance.CurSli);
                    PowerInkWindow.Instance.pageExplorer.getSelectedPageHolder().IsSelected = true;


                    //추출시 이미지 처리 
                    if (nCopybackground is ImageBrush)
                    {
                        nExtractstrGetFilename = ((ImageBrush)nCopybackground).ImageSource.ToString().Replace("file:///", "").Replace("/", Utils.SEPA);
                        // The copy goes under the data root, inside the subfolder belonging to the
                        // current page document.
                        String nExtractdataFolder = PowerInkConfig.DataRootPath + Utils.SEPA + PowerInkWindow.Instance.pageExplorer.getPageDocuFileSubFolder();

                        nExtractstrGetFilename = copyImageToDatafolder(nExtractstrGetFilename, nExtractdataFolder);

                        // An empty result means the copy failed; no image is attached, and the
                        // page keeps only its strokes.
                        if (nExtractstrGetFilename != "")
                        {
                            PowerInkWindow.Instance.viewer_ImageAttachedEvent2(nExtractPowerInkCanvas, nExtractstrGetFilename, 0, new System.Windows.Point(PowerInkWindow.SWidth(), PowerInkWindow.SHeight()), new System.Windows.Point(0, 0), new System.Windows.Point(0, 0),new System.Windows.Point(1, 1), false, true, false, false, false);
                        }
                    }

                    nExtractPowerInkCanvas.IsModified = true;
                    PowerInkWindow.Instance.pageExplorer.SaveCanvas(PowerInkWindow.Instance.CurSli, nExtractPowerInkCanvas);

                    PowerInkWindow.Instance.CopyDesign(PowerInkWindow.Instance.CurSli, false);

                    // 가져오기 성공했을 경우에 화면판에 펜획 지우기
                    if (chkScreenBoardMoveGet.IsChecked == true)
                    {
                        // Clearing is done per canvas, only after that canvas's page has been
                        // saved, and only when the move check box is ticked; otherwise the strokes
                        // also stay on the screen board.
                        smartClear(nScreenInkCanvas[i].Strokes);
                    }
                }
            }

            // The button caption changes to the localized completion text after the loop, even
            // when no canvas had strokes.
            String strbtnGetJsonName = (String)LocalizationManager.LocalizationProvider.GetValue("WinConfig.Complete");
            btnScreenBoardStrokeMoveGet.Content = strbtnGetJsonName;
        }
        /// <summary>
        /// 전체 삭제
        /// </summary>
        private void smartClear(IList p)
        {
            // Walks from the last index down to 0, so each RemoveAt takes the current end and no
            // remaining index shifts. For three items it removes 2, then 1, then 0; an empty list
            // does nothing.
            for(int i = p.Count - 1; -1 < i; i--)
            {
                p.RemoveAt(i);
            }
        }

        /// <summary>
        /// 해당 파일을 데이터 폴더의 img 폴더로 복사한다.
        /// </summary>
        private string copyImageToDatafolder(string p, string dataFolder)
        {
            System.IO.FileInfo fi = new System.IO.FileInfo(p);
            String strGetImgUrl = "";
            System.IO.Directory.CreateDirectory(dataFolder + Utils.SEPA + "img");
            // The copy is named with a yyMMddHHmmss timestamp, an underscore and the source file
            // name. It goes into an img subfolder, which CreateDirectory creates if it is missing
            // and leaves alone if it already exists.
            String dataFileName = dataFolder + Utils.SEPA + "img" + Utils.SEPA + System.DateTime.Now.ToString("yyMMddHHmmss") + "_" + fi.Name;

            try
            {
                // File.Copy does not overwrite, so a second copy of the same file within the same
                // second, or a missing source, throws. The error goes to standard error, and the
                // empty string returned tells the caller to skip the attachment.
                System.IO.File.Copy(p, dataFileName);
                strGetImgUrl = dataFileName;
            }
            catch (Exception x)
            {
                System.Console.Error.WriteLine(x.Message);
                System.Console.Error.WriteLine(x.StackTrace);
                strGetImgUrl = "";
            }
            
            return strGetImgUrl;
        }

        /// <summary>
        /// Applies the language chosen by its combo index, then rebuilds the texts that do not
        /// refresh on their own. The education background is dropped and reinitialized, the title
        /// and its two shadows are retaken from the selected menu item, two label margins are
        /// adjusted, and the program-select label is relocalized.
        /// </summary>
        private void cbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            App.SetupLanguage(cbLanguage.SelectedIndex);
            PowerInkWindow.Instance.pEducationBG = null;
            EducationBG.doEducationBackgroundInit();
            if (leftMenu.SelectedItems.Count > 0)
            {
                // Each menu item must hold an AccessText as its Content; the title and both shadow
                // copies are kept identical.
                menuTitle.Text = ((AccessText)((ListBoxItem)leftMenu.SelectedItems[0]).Content).Text;
                menuTitle_shadow.Text = menuTitle.Text;
                menuTitle_shadow2.Text = menuTitle.Text;
            }

            Thickness nlblThick3_margin = lblThick2_1.Margin;
            Thickness nlblThick4_margin = lblThick2_2.Margin;

            // A label that has grown to its MaxWidth gets top margin 0, and any narrower label
            // gets 4. Thickness is a struct, so the copy is edited and then assigned back to
            // Margin.
            if (lblThick2_1.Width == lblThick2_1.MaxWidth)
            {
                nlblThick3_margin.Top = 0;
                lblThick2_1.Margin = nlblThick3_margin;
            }
            else
            {
                nlblThick3_margin.Top = 4;
                lblThick2_1.Margin = nlblThick3_margin;
            }

            if (lblThick2_2.Width == lblThick2_2.MaxWidth)
            {
                nlblThick4_margin.Top = 0;
                lblThick2_2.Margin = nlblThick4_margin;
            }
            else
            {
                nlblThick4_margin.Top = 4;
                lblThick2_2.Margin = nlblThick4_margin;
            }
 

            // Two product modes prefix the program-select label with a square bullet and use the
            // custom-program text; every other mode uses the select-program text without a bullet.
            if (RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.PowerOffice)
            {
                lblProgramSelect.Content = "■ " + LocalizationManager.LocalizationProvider.GetValue("wndConfig.customprogram");
            }
            else if (RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.EdgePen)
            {
                lblProgramSelect.Content = "■ " + LocalizationManager.LocalizationProvider.GetValue("wndConfig.customprogram");
            }
            else
            {
                lblProgramSelect.Content = LocalizationManager.LocalizationProvider.GetValue("wndConfig.selectprogram");
            }

        }
    }
}

/*
 * Handles the EDMS login, several settings controls and the serial tools of the configuration
 * window. The EDMS login sends the entered credentials through PowerInkWindow and decodes the JSON
 * reply into Hashtables kept in the solid* fields. From that reply and from saved settings it
 * fills the subject combo box and the upload-type radio buttons. Each spinner handler steps a
 * value, clamps it to a range and writes it straight to RegiHelperSrc or RegHelperCom. A press on
 * a label starts a DispatcherTimer whose Tag carries "name|tick", and a long enough press fills
 * the serial box from a decrypted table keyed by computer name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;
using System.Timers;
using System.Management;
using System.Security.Policy;
using System.Runtime;
using System.Windows.Interop;
using System.Windows.Threading;
using System.Management.Instrumentation;
using System.Printing;
using System.Printing.Interop;
using System.Security.Cryptography;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// wndConfig.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class wndConfig : Window
    {
        #region EDMS
        /// <summary>
        /// Saves the ID and encrypted password to the settings before checking them for emptiness,
        /// so ticked save boxes store even empty values. It then sends the request and shows group
        /// 2 only on a SUCCESS reply.
        /// </summary>
        private void btnEdmsLogin_Click(object sender, RoutedEventArgs e)
        {
            // Cleared at the start so that an aborted or failed login leaves the flag false.
            zenithLoginSuccessed_forsave = false;

            // Captures the saved ID before it may be overwritten below; it is compared at the end
            // to detect that a different ID is now stored.
            string bookcode = RegiHelperSrc.Instance.SavedEdmsID;

            if (this.chkEdmsSaveID.IsChecked == true)
            {
                RegiHelperSrc.Instance.SavedEdmsID = this.txtEdmsID.Text;
            }
            if (this.chkEdmsSavePasswd.IsChecked == true)
            {
                // The password reaches the settings only after AES encryption with Data.authCode
                // as key.
                RegiHelperSrc.Instance.SavedEdmsPasswd = UtilCrypto.EncryptStringAES(this.txtEdmsPasswd.Password, Data.authCode);
            }
            // An empty ID or password returns here, after the save steps above, so no request is
            // sent and the group-2 controls keep their current visibility.
            if (this.txtEdmsID.Text == "")
            {
                return;
            }
            if (this.txtEdmsPasswd.Password == "")
            {
                return;
            }

            bool isSerialized = false;
            // An empty reply is treated below as a failed connection, and any other non-JSON text
            // is shown to the user appended to an error message.
            string json = ""; json = PowerInkWindow.Instance.requestOtherNoteSubmit1(this.txtEdmsID.Text, this.txtEdmsPasswd.Password);

            // isSerialized becomes true only when the text parses; for a JSON object solidJson
            // then holds a Hashtable.
            solidJson = JSON.JsonDecode(json, ref isSerialized);
            // Hidden before the reply is inspected, so the subject and upload controls appear only
            // after a SUCCESS response.
            grdEdmsGroup2.Visibility = System.Windows.Visibility.Hidden;

            if (isSerialized)
            {
                solidHashJson = (Hashtable)solidJson;
                if ("SUCCESS".Equals(solidHashJson["response_flag"]))
                {

                    // On success the "res" object supplies the user id, the album list under
                    // "user_photo", the token and its lifetime, all kept in window fields.
                    solidHashRes = (Hashtable)solidHashJson["res"];

                    solidUser_id = (string)solidHashRes["user_id"];
                    solidAlbums = (ArrayList)solidHashRes["user_photo"];
                    solidToken = solidHashRes["user_token"].ToString();
                    solidUser_tokenlife = (string)solidHashRes["user_tokenlife"];

                    grdEdmsGroup2.Visibility = System.Windows.Visibility.Visible;
                    smartClear(cboEdmsSubject.Items);
                    string savedBookCode = RegiHelperSrc.Instance.SavedSolidBookCode;
                    ComboBoxItem cbi = null;
                    // Each album becomes a ComboBoxItem showing book_name, with wr_id as its Tag.
                    // The item whose wr_id equals the saved book code is remembered so the
                    // previous choice is reselected. For example, saved code "12" with albums of
                    // wr_id 7 and 12 reselects the second item.
                    for (int i = 0; i < solidAlbums.Count; i++)
                    {
                        Hashtable ht = (Hashtable)solidAlbums[i];
                        ComboBoxItem cbit = new ComboBoxItem();
                        cbit.Content = (object)ht["book_name"];
                        cbit.Tag = ht["wr_id"];
                        cboEdmsSubject.Items.Add(cbit);

                        if (savedBookCode == ht["wr_id"].ToString())
                        {
                            cbi = cbit;
                        }
                    }
                    // Only a restored selection also restores the saved post body; otherwise the
                    // first album is selected and the body is left as it is.
                    if (cbi != null)
                    {
                        cbi.IsSelected = true;
                        txtEdmsBody.Text = RegiHelperSrc.Instance.SavedSolidPostContent;
                    }
                    else if (0 < cboEdmsSubject.Items.Count)
                    {
                        ComboBoxItem i = cboEdmsSubject.Items[0] as ComboBoxItem;
                        i.IsSelected = true;
                    }

                    // A saved upload type of 1 to 4 maps to JPG, all JPG, PDF and movie. Any other
                    // number, or an empty saved book code, falls back to JPG.
                    if (savedBookCode != "")
                    {
                        int utype = RegiHelperSrc.Instance.SavedSolidUploadType;
                        switch (utype)
                        {
                            case 1: rdoEdmsLecTypeJPG.IsChecked = true; break;
                            case 2: rdoEdmsLecTypeJPGall.IsChecked = true; break;
                            case 3: rdoEdmsLecTypePDF.IsChecked = true; break;
                            case 4: rdoEdmsLecTypeMovs.IsChecked = true; break;
                            default: rdoEdmsLecTypeJPG.IsChecked = true; break;
                        }
                    }
                    else
                    {
                        rdoEdmsLecTypeJPG.IsChecked = true;
                    }

                    // The saved book code is dropped when no ID is saved, or when both save boxes
                    // are ticked and the stored ID differs from the one captured at entry. For
                    // example, with saved ID "a", typing "b" with both boxes ticked stores "b",
                    // which differs from "a", so the code is cleared.
                    if (RegiHelperSrc.Instance.SavedEdmsID.Trim() == ""
                        || (chkEdmsSaveID.IsChecked == true && (chkEdmsSavePasswd.IsChecked == true && bookcode != RegiHelperSrc.Instance.SavedEdmsID))
                        )
                    {
                        RegiHelperSrc.Instance.SavedSolidBookCode = "";
                    }
                }
                else
                {
                    // A non-SUCCESS reply must still carry res.msg, which is shown as a warning;
                    // the user id is blanked.
                    solidUser_id = "";
                    solidHashRes = (Hashtable)solidHashJson["res"];
                    string solidMsg = solidHashRes["msg"].ToString();
                    System.Windows.MessageBox.Show(solidMsg,
                                                    Application.Current.MainWindow.Title,
                                                    System.Windows.MessageBoxButton.OK,
                                                    System.Windows.MessageBoxImage.Warning);

                }
                // Reached for any reply that parses, success or not, so these second copies of the
                // ID and encrypted password are written even after a rejected login.
                this.solidEduLoginSuccessed_forsave = true;
                RegiHelperSrc.Instance.SavedEdmsID2 = this.txtEdmsID.Text;
                RegiHelperSrc.Instance.SavedEdmsPasswd2 = UtilCrypto.EncryptStringAES(this.txtEdmsPasswd.Password, Data.authCode);
            }
            else
            {
                // An empty reply and an unparseable reply use different localized messages, and
                // the latter appends the raw reply text.
                if ("" == json)
                {
                    string errMsg = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SolidOtherNoteErr1");
                    System.Windows.MessageBox.Show(errMsg, Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
                else
                {
                    string errMsg = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SolidOtherNoteErr2");
                    System.Windows.MessageBox.Show(errMsg + json, Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                }
            }
        }

        private void btnEdmsMovUploadFileSearch1_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnEdmsSend_Click(object sender, RoutedEventArgs e)
        {
        }

        private void lblGoToEdms_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void rdoEdmsLecTypePDF_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void rdoEdmsLecTypeMovs_Checked(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// On Windows 8 a stylus button press on a text box calls PowerInkWindow.CtrlAltG; a null
        /// e.Device skips it.
        /// </summary>
        private void txtAnything_StylusButtonDown(object sender, StylusButtonEventArgs e)
        {
            if (CNativeWIN32.isWindows8 && e.Device != null)
            {
                PowerInkWindow.Instance.CtrlAltG();
            }
        }

        /// <summary>
        /// Null input, or input of six characters or fewer, is ignored and leaves both serial
        /// fields unchanged. Otherwise the box shows the masked form while the entered value is
        /// kept in originSerial.
        /// </summary>
        internal void setInputSerial(string p)
        {
            if (p != null && 6 < p.Length)
            {
                this.fakeSerial = this.doMakeFakeSerial(p);
                this.originSerial = p;
                txtAuthSerial.Text = this.fakeSerial;
            }
        }

        /// <summary>
        /// Keeps everything before the last dash and replaces the rest with eight asterisks, adding
        /// a ninth when the input has 24 or more characters. For example, "ABCD-EFGH-12345678" (18
        /// characters) gives "ABCD-EFGH-********". The mask length does not depend on the length of
        /// the last group.
        /// </summary>
        private string doMakeFakeSerial(string p)
        {
            int last_dash_index = p.LastIndexOf('-');
            string masking1 = p.Substring(0, last_dash_index) + "-********";
            int len = p.Length;
            if (24 <= len)
            {
                masking1 = masking1 + "*";
            }
            return masking1;
        }

        private void btnShowFrameworkInfo_Click(object sender, RoutedEventArgs e)
        {
            // Shows, in a WinForms message box, the .NET Framework version text that Utils reads
            // from the registry.
            string verString = Utils.GetNetFrameVersionFromRegistry();
            System.Windows.Forms.MessageBox.Show(verString,
                                             Application.Current.MainWindow.Title,
                                             System.Windows.Forms.MessageBoxButtons.OK,
                                             System.Windows.Forms.MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Steps the eraser size by one pixel, clamped to 2..1000, and writes it to emr_eraser_size
        /// on every spin, even when the clamp leaves it unchanged. Content must hold a boxed int or
        /// the cast throws.
        /// </summary>
        private void spinEMREraserPX_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner spinner = sender as Microsoft.Windows.Controls.ButtonSpinner;
            int px = (int)spinner.Content;
            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                px++;
                if (1000 < px) px = 1000;
            }
            else
            {
                px--;
                if (px < 2) px = 2;
            }
            spinner.Content = px;

            RegiHelperSrc.Instance.emr_eraser_size = px;
        }

        /// <summary>
        /// Increase clamps to EMR_MAX_MM200 from above and to EMR_MIN_MM2+1 from below. Decrease
        /// drops to EMR_MIN_MM2 once the value falls under EMR_MIN_MM2+1. For example, with a
        /// minimum of 2, decreasing 3 gives 2, and increasing from 2 gives 3.
        /// </summary>
        private void spinEMREraserMM_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner spinner = sender as Microsoft.Windows.Controls.ButtonSpinner;
            int mm100 = (int)spinner.Content;
            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                mm100++;
                if (RegiHelperSrc.EMR_MAX_MM200 < mm100)
                {
                    mm100 = RegiHelperSrc.EMR_MAX_MM200;
                }
                else if (mm100 < RegiHelperSrc.EMR_MIN_MM2 + 1)
                {
                    mm100 = RegiHelperSrc.EMR_MIN_MM2 + 1;
                }
            }
            else
            {
                mm100--;
                if (mm100 < RegiHelperSrc.EMR_MIN_MM2 + 1)
                {
                    mm100 = RegiHelperSrc.EMR_MIN_MM2;
                }
            }
            spinner.Content = mm100;

            RegiHelperSrc.Instance.EMREraserSizeMM = mm100;
            // Runs after the new size is stored, the same check the eraser slider triggers.
            this.checkSpinEMREraserDiameter();
        }

        private void sliderScreenNaviArea_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// Steps by the slider's SmallChange and clamps to the slider's Minimum and Maximum, so the
        /// spinner follows the slider's range. The result is stored in AreaExpantionInitScale250
        /// without moving the slider.
        /// </summary>
        private void btnScreenNaviArea_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner spinner = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            int zal = Convert.ToInt32(spinner.Content);
            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                zal += (int)this.sliderScreenNaviArea.SmallChange;
                if (this.sliderScreenNaviArea.Maximum < zal)
                {
                    zal = (int)this.sliderScreenNaviArea.Maximum;
                }
            }
            else
            {
                zal -= (int)this.sliderScreenNaviArea.SmallChange;
                if (zal < this.sliderScreenNaviArea.Minimum)
                {
                    zal = (int)this.sliderScreenNaviArea.Minimum;
                }
            }
            spinner.Content = zal;

            RegiHelperSrc.Instance.AreaExpantionInitScale250 = zal;
        }

        /// <summary>
        /// A second click within 900 ms of the previous one, while the parameter box is empty,
        /// fills it with a default parameter string. The tick is saved on every click, so the
        /// window is measured from the last click.
        /// </summary>
        private void lblRecParams_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Int64 nowTick = CNativeWIN32.GetTickCount64();
            if (nowTick < n_lblRecParams_MouseDownBefore + 900 && this.txtRecParams.Text == "")
            {
                this.txtRecParams.Text = "/cursorrec:true /autostart:true /tillmin:60 /ready:5500";
            }
            n_lblRecParams_MouseDownBefore = nowTick;
        }

        /// <summary>
        /// Steps the long-click interval by 10 within 1500..3000 and stores it as
        /// LongClickInterval.
        /// </summary>
        private void spinEMRResponseMiliSec_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner spinner = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            int mili = (int)spinner.Content;
            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                mili += 10;
                if (3000 < mili) mili = 3000;
            }
            else
            {
                mili -= 10;
                if (mili < 1500) mili = 1500;
            }
            spinner.Content = mili;

            RegiHelperSrc.Instance.LongClickInterval = mili;
        }

        /// <summary>
        /// Writes the port index only when an item is selected (-1 means none) and it differs from
        /// the stored one, which avoids a redundant store when the same selection is set again.
        /// </summary>
        private void cbComNameList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (-1 < cbComNameList.SelectedIndex
                && RegiHelperSrc.Instance.ComNameIndex != cbComNameList.SelectedIndex)
            {
                RegiHelperSrc.Instance.ComNameIndex = cbComNameList.SelectedIndex;
            }
        }

        /// <summary>
        /// Same guard as the port list, but the baud-rate index is kept in RegHelperCom.
        /// </summary>
        private void cbComBausRateList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (-1 < cbComBausRateList.SelectedIndex
                && RegHelperCom.Instance.ComBaudRateIndex != cbComBausRateList.SelectedIndex)
            {
                RegHelperCom.Instance.ComBaudRateIndex = cbComBausRateList.SelectedIndex;
            }
        }

        /// <summary>
        /// Reads the current ratio from the settings rather than from the spinner and steps it by
        /// 0.1 within 0.3..1.2. The spinner content is not updated here, and repeated double steps
        /// can leave values such as 0.7000000000000001.
        /// </summary>
        private void btnPaltSize2018Sft_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner spinner = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            double v = 0;
            v = RegiHelperSrc.Instance.MenuSizeRatio2018Sft;
            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                v = v + 0.1;
                if (1.2 < v)
                {
                    v = 1.2;
                }
            }
            else
            {
                v = v - 0.1;
                if (v < 0.3)
                {
                    v = 0.3;
                }
            }
            RegiHelperSrc.Instance.MenuSizeRatio2018Sft = v;
        }

        /// <summary>
        /// Right-clicking a colour swatch copies its Tag text in upper case to the clipboard; a
        /// null Tag or a clipboard failure is swallowed.
        /// </summary>
        private void ColorPicker1_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ContentControl sd = sender as ContentControl;
                if (null != sd)
                {
                    System.Windows.Clipboard.SetText(sd.Tag.ToString().ToUpper());
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Records the press time and arms the long-click timer tagged "AA", so a long press is
        /// detected either on release or by the timer while the button is still held.
        /// </summary>
        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownTimePT = RegHelperCom.TickMillis32();
            doTimerStart("AA", this.mouseDownTimePT);
        }

        /// <summary>
        /// One timer is created lazily and reused, and a running one is disabled first so that a
        /// new press restarts its interval. A Tag such as "AA|12345" carries the caller code and
        /// the press tick to the Tick handler.
        /// </summary>
        private void doTimerStart(string fm, int t)
        {
            if (null == timer_long_click)
            {
                timer_long_click = new DispatcherTimer();
                timer_long_click.Interval = new TimeSpan(GONG2L);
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
        /// On each tick the time since the press is compared with N2000. Once it is exceeded, the
        /// "AA" case calls the mouse-up handler with null arguments, which that handler treats as a
        /// long press; the Tag is then set to "-1" and the timer stops. A Tag without two parts, or
        /// a hidden window, stops the timer at once.
        /// </summary>
        private void timer_long_click_Tick(object sender, EventArgs e)
        {
            DispatcherTimer t = sender as DispatcherTimer;
            string tt = t.Tag.ToString();
            string[] ttt = tt.Split('|');
            if (ttt.Count<string>() == 2 && this.IsVisible == true)
            {
                int tm = Math.Abs(Convert.ToInt32(ttt[1]) - RegHelperCom.TickMillis32());
                if (N2000 < tm)
                {
                    string fm = ttt[0];
                    switch (fm)
                    {
                        case "AA":
                            Label_MouseLeftButtonUp(null, null);
                            break;
                    }
                    t.Tag = "-1"; timer_long_click.Tag = "-1";
                    t.Stop();
                    timer_long_click.Stop();
                }
            }
            else
            {
                t.Stop();
                timer_long_click.Stop();
            }
        }

        /// <summary>
        /// A null sender marks a call from the timer and forces the long-click action; a real
        /// release counts only if it came N2000 or more ticks after the press. Because the timer
        /// path resets the Tag to "-1", a later real release finds one part and does nothing, so
        /// the action runs once per press.
        /// </summary>
        private void Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.timer_long_click == null)
            {
                return;
            }
            int now = RegHelperCom.TickMillis32();
            int distab = Math.Abs(now - this.mouseDownTimePT);
            string ttt = this.timer_long_click.Tag.ToString();
            string[] tts = ttt.Split('|');
            if (2 == tts.Count<string>())
            {
                if (sender == null || N2000 <= distab)
                {
                    doLongClick();
                }
            }

            this.timer_long_click.Tag = "-1";
        }

        /// <summary>
        /// Fills the serial only when the box is empty, so a serial already entered or masked there
        /// is kept.
        /// </summary>
        private void doLongClick()
        {
            if (this.txtAuthSerial.Text == "")
            {
                getSerial();
            }
            this.timer_long_click.Tag = "-1";
        }

        /// <summary>
        /// Builds the name-to-serial table the first time only; an empty serial_list marks it as
        /// not yet loaded. The decrypted text is split on commas, and each entry on '|' into
        /// computer name, serial and a second value, stored as "serial|value". A duplicate name
        /// makes Dictionary.Add throw, and so does an entry with fewer than three parts when
        /// indexed.
        /// </summary>
        private void getSerial()
        {
            if (serial_list.Length == 0)
            {
                string epw = "<encrypted-serial-list>";
                serial_list = UtilCrypto.DecryptStringAES(epw, "key");
                dict_serial_list = new Dictionary<string, string>();
                string[] ss = serial_list.Split(',');
                for (int i = 0; i < ss.Length; i++)
                {
                    string[] pcname_serial = ss[i].Split('|');
                    dict_serial_list.Add(pcname_serial[0], pcname_serial[1] + "|" + pcname_serial[2]);
                }
            }

            //1. WIN32 API get pc name
            string compname = CNativeWIN32.GetComputerName();
            // A known computer name puts the serial in the box and the second value on the
            // clipboard; an unknown name is shown in lblInfoserialTop instead.
            if (dict_serial_list.ContainsKey(compname))
            {
                string[] serall_copyit = dict_serial_list[compname].Split('|');
                txtAuthSerial.Text = serall_copyit[0];
                try
                {
                    // DoEvents lets pending messages run before the clipboard call, and clipboard
                    // errors are ignored so that the serial still stays in the box.
                    System.Windows.Forms.Application.DoEvents();
                    System.Windows.Clipboard.SetText(serall_copyit[1]);
                }
                catch (Exception)
                {
                }
            }
            else
            {
                lblInfoserialTop.Content = compname;
            }

        }

        /// <summary>
        /// While the window is visible with the grayscale filter on, a slider change clears the
        /// window Background once; later changes see null and do nothing.
        /// </summary>
        private void sliderGrayscaleLevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (this.IsVisible
                && RegiHelperSrc.Instance.IsFilterGrayscale == true && null != this.Background)
            {
                this.Background = null;
            }
        }

        /// <summary>
        /// Steps GrayscaleLevel by one within -100..200, reading the current level from the
        /// settings rather than from the spinner.
        /// </summary>
        private void spinGrayscaleLevel_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner spinner = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            double v = 0;
            v = RegiHelperSrc.Instance.GrayscaleLevel;
            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                v++;
                if (200 < v)
                {
                    v = 200;
                }
            }
            else
            {
                v--;
                if (v < -100)
                {
                    v = -100;
                }
            }
            RegiHelperSrc.Instance.GrayscaleLevel = Convert.ToInt32(v);
        }

        private void sldEMrEraser_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.checkSpinEMREraserDiameter();
        }

        /// <summary>
        /// Toggles the info panel, and opening it also requests the server data. The OS install and
        /// BIOS release dates are queried through WMI only while the cached text is empty, then
        /// reused from strlblBiosDate_Content.
        /// </summary>
        private void btnGetSerialInfo_Click(object sender, RoutedEventArgs e)
        {
            if (stpSerialInfo.IsVisible)
            {
                stpSerialInfo.Visibility = Visibility.Collapsed;
            }
            else
            {
                stpSerialInfo.Visibility = Visibility.Visible;
                this.getSerialInstallDate();
            }
            if (0 == strlblBiosDate_Content.Length)
            {
                strlblBiosDate_Content = Utils.GetWMIOSInstallDate() + "\n" + Utils.GetWMIBiosReleaseDate();
            }
            lblBiosDate.Content = strlblBiosDate_Content;
        }

        /// <summary>
        /// After Yes, a successful return shows a message, sets PowerInkWindow.bSerialReturned and
        /// closes the window. No hides the info panel, its button and the policy label.
        /// </summary>
        private void btnDoReturnSerial_Click(object sender, RoutedEventArgs e)
        {
            string message = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SerialReturnQuestion");
            System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(message, Application.Current.MainWindow.Title, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question);
            if (dr == System.Windows.Forms.DialogResult.Yes)
            {
                bool isSuccess = doReturnSerial();
                if (isSuccess)
                {
                    message = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SerialReturnComplete");
                    PowerInkWindow.Instance.ShowMsg(this, message);
                    PowerInkWindow.bSerialReturned = true;
                    this.Close();
                }
                else
                {
                    message = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SerialReturnError");
                    PowerInkWindow.Instance.ShowMsg(this, message);
                }
            }
            else
            {
                stpSerialInfo.Visibility = Visibility.Collapsed;
                btnGetSerialInfo.Visibility = Visibility.Collapsed;
                lblSerialPolicy.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Expects a JSON object with result, passcode, dt1, dt2, possible and message. The
        /// passcode and dates are taken only on SUCCESS, and the return button appears only when
        /// possible is "OK". A non-empty message is shown whatever the result.
        /// </summary>
        private void getSerialInstallDate()
        {
            bool isSerialized = false;
            string json = ""; json = PowerInkWindow.Instance.requestSerialInfoSubmit1("");

            solidJson = JSON.JsonDecode(json, ref isSerialized);
            if (isSerialized)
            {
                solidHashJson = (Hashtable)solidJson;
                if ("SUCCESS".Equals(solidHashJson["result"]))
                {
                    g_passcode = (string)solidHashJson["passcode"];
                    this.lblDt1.Content = (string)solidHashJson["dt1"];
                    this.lblDt2.Content = (string)solidHashJson["dt2"];

                    if ("OK".Equals((string)solidHashJson["possible"]))
                    {
                        this.btnDoReturnSerial.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.btnDoReturnSerial.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    this.stpSerialInfo.Visibility = Visibility.Collapsed;
                    this.btnDoReturnSerial.Visibility = Visibility.Collapsed;
                }
                string messageA = (string)solidHashJson["message"];
                if (0 < messageA.Length)
                {
                    PowerInkWindow.Instance.ShowMsg(this, messageA);
                }
            }
            else
            {
                // An empty or unparseable reply clears g_passcode, hides the return button and
                // asks for a network adapter.
                g_passcode = "";
                this.btnDoReturnSerial.Visibility = Visibility.Collapsed;
                string msgNetworkAdapter = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.NewrokAdapterNeeded");
                this.ShowMsgA(this, msgNetworkAdapter);
            }
        }

        /// <summary>
        /// Shows a warning box owned by the given window, titled with the main window's title.
        /// </summary>
        private void ShowMsgA(Window w, string msg)
        {
            System.Windows.MessageBox.Show(w, msg,
                                           System.Windows.Application.Current.MainWindow.Title,
                                           System.Windows.MessageBoxButton.OK,
                                           System.Windows.MessageBoxImage.Warning);
        }
    }


}

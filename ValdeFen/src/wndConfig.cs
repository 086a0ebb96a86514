/*
 * Event handlers for a settings window: spinners that step numeric settings within fixed bounds,
 * file pickers, a version check, an SMTP host editor with a live probe of the server, and a form
 * that mails exported board pages or chosen media files. Most state lives in the shared
 * RegiHelperSrc.Instance, which every spinner and save handler reads and writes directly, so the
 * stored setting is the source of truth rather than the control. Saving a host comes first:
 * btnSMTPServerSave_Click stores it and then may run smtpOkTest, which looks the entry up again by
 * domain and may update the stored attachment limit. btnMailSend_Click checks the form, resolves
 * the host the same way, builds the attachment list, checks its total size with getAllFileSize and
 * then hands everything to PowerInkWindow.SendSMTPmail. MailSavedSettingAuto fills the form back
 * from stored values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Media;
using System.Linq;

using System.Net.Sockets;

using PenTouchCommon;

namespace ValdeFen
{
	/// <summary>
	/// Interaction logic for wndConfig.xaml
	/// </summary>
    public partial class wndConfig : Window
    {
        /// <summary>
        /// Lets the user pick one PNG file and stores its full path as the user logo; on cancel the
        /// stored path is left as it was, but the window is redrawn in either case.
        /// </summary>
        private void btnUserDefineLogo_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.Filter = "PNG files|*.png";
            openFileDialog1.Multiselect = false;
            if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                RegiHelperSrc.Instance.UserDefineLogoPng = openFileDialog1.FileName;
            }
            this.InvalidateVisual();
        }

        /// <summary>
        /// The step starts from the stored value, not from the control's Content, and the result is
        /// written to both. The range is 2 to 60 in steps of 1, so pressing increase at 60 keeps 60
        /// and pressing decrease at 2 keeps 2.
        /// </summary>
        private void spnSizeCm_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner spnSizeCm = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            double wk = RegiHelperSrc.Instance.spnSizeCm;
            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                wk++;
                if (wk > 60) wk = 60;
            }
            else
            {
                wk--;
                if (wk < 2) wk = 2;
            }
            spnSizeCm.Content = wk;
            RegiHelperSrc.Instance.spnSizeCm = wk;
        }

        /// <summary>
        /// Same pattern as the size spinner, with a range of 7 to 200 in steps of 1.
        /// </summary>
        private void spnEboardSizeInch_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner spnEboardSizeInch = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            double wk = RegiHelperSrc.Instance.spnEboardSizeInch;
            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                wk++;
                if (wk > 200) wk = 200;
            }
            else
            {
                wk--;
                if (wk < 7) wk = 7;
            }
            spnEboardSizeInch.Content = wk;
            RegiHelperSrc.Instance.spnEboardSizeInch = wk;
        }

        /// <summary>
        /// Steps by 0.1 within 0.5 to 2. Rounding removes binary drift: 1.9 + 0.1 is rounded to one
        /// decimal, giving exactly 2, and 0.6 - 0.1, which yields 0.49999999999999994 in double
        /// arithmetic, rounds to 0.5 at ten decimals and so stays at the lower bound without being
        /// clamped.
        /// </summary>
        private void spnWriteingDataObjectify_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner spnWriteingDataObjectify = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            double wk = RegiHelperSrc.Instance.spnWriteingDataObjectify;
            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                wk = Math.Round((wk+0.1),1);
                if (wk > 2) wk = 2;
            }
            else
            {
                wk = Math.Round((wk-0.1),10);
                if (wk < 0.5) wk = 0.5;
            }
            spnWriteingDataObjectify.Content = wk;
            RegiHelperSrc.Instance.spnWriteingDataObjectify = wk;
        }

        /// <summary>
        /// Steps by whole units within 0 to 4. The rounding to one decimal leaves whole numbers
        /// unchanged, so 3 + 1 gives 4 and 0 - 1 is clamped back to 0.
        /// </summary>
        private void spnWriteingObjectInitilize_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e)
        {
            Microsoft.Windows.Controls.ButtonSpinner spnWriteingObjectInitilize = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            double wk = RegiHelperSrc.Instance.spnWriteingObjectInitilize;
            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                wk = Math.Round((wk + 1), 1);
                if (wk > 4) wk = 4;
            }
            else
            {
                wk = Math.Round((wk - 1), 1);
                if (wk < 0) wk = 0;
            }
            spnWriteingObjectInitilize.Content = wk;
            RegiHelperSrc.Instance.spnWriteingObjectInitilize = wk;
        }

        /// <summary>
        /// Shows the second label of each pair and enables the object-initialization controls;
        /// rdoLastBoardDataSelect_Checked below sets each of the same controls to the opposite
        /// state, so the two handlers must be changed together.
        /// </summary>
        private void rdoLastBoardDataDrag_Checked(object sender, RoutedEventArgs e)
        {
            tabitemGE2.Focus();
            lblSetTimer.Visibility = Visibility.Collapsed;
            lblSetTimer2.Visibility = Visibility.Visible;
            lblWritingDataObjectified.Visibility = Visibility.Collapsed;
            lblWritingDataObjectified2.Visibility = Visibility.Visible;
            lblObjectInitialization.IsEnabled = true;
            spnWriteingObjectInitilize.IsEnabled = true;
            labelsec2.IsEnabled = true;
            lblSelectedAreaSee.IsEnabled = true;
            lblSelectedAreaHide.IsEnabled = true;
        }

        private void rdoLastBoardDataSelect_Checked(object sender, RoutedEventArgs e)
        {
            tabitemGE1.Focus();
            lblSetTimer.Visibility = Visibility.Visible;
            lblSetTimer2.Visibility = Visibility.Collapsed;
            lblWritingDataObjectified.Visibility = Visibility.Visible;
            lblWritingDataObjectified2.Visibility = Visibility.Collapsed;
            lblObjectInitialization.IsEnabled = false;
            spnWriteingObjectInitilize.IsEnabled = false;
            labelsec2.IsEnabled = false;
            lblSelectedAreaSee.IsEnabled = false;
            lblSelectedAreaHide.IsEnabled = false;
        }

        /// <summary>
        /// The button is disabled and greyed while the check runs; only its background is restored
        /// in the finally block.
        /// </summary>
        private void btnUpdateCheck_Click(object sender, RoutedEventArgs e)
        {
            btnUpdateCheck.IsEnabled = false;
            // LastError is cleared before the version is read and tested afterwards, so the labels
            // chosen below depend only on what happens during this read.
            RegiHelperSrc.Instance.LastError = false;

            // The first check in a session makes the update-run area visible, turns off
            // Cmd.CmdCheckMode and resets the colour-change counter; later checks skip this block.
            if (RegiHelperSrc.Instance.UpdateRunVisible != Visibility.Visible)
            {
                RegiHelperSrc.Instance.UpdateRunVisible = Visibility.Visible;
                Cmd.CmdCheckMode = false;
                RegiHelperSrc.Instance.cnt_changed_of_UpdateRunColorBrush = 0;
            }
            Brush _back_btnUpdateCheck = btnUpdateCheck.Background;
            btnUpdateCheck.Background = Brushes.WhiteSmoke;
            try
            {
                lblUpdateCheckNeeded.Visibility = Visibility.Hidden;
                lblUpdateCheckOk.Visibility = Visibility.Hidden;
                lblUpdateConnecting.Visibility = Visibility.Visible;
                lblUpdateConnectFail.Visibility = Visibility.Hidden;
                // DoEvents pumps the message loop so that the "connecting" label is drawn before
                // the version is read, and again after, so the new value is shown before the
                // result labels change.
                System.Windows.Forms.Application.DoEvents();
                lblLatestVerValue.Content = RegiHelperSrc.Instance.UpdateLatestVersion;
                System.Windows.Forms.Application.DoEvents();
                btnUpdateCheck.IsEnabled = true;
                if (RegiHelperSrc.Instance.LastError)
                {
                    lblUpdateCheckNeeded.Visibility = Visibility.Hidden;
                    lblUpdateCheckOk.Visibility = Visibility.Hidden;
                    lblUpdateConnecting.Visibility = Visibility.Hidden;
                    lblUpdateConnectFail.Visibility = Visibility.Visible;
                    lblLatestVerValue.Visibility = Visibility.Hidden;
                }
                else
                {
                    lblUpdateConnecting.Visibility = Visibility.Hidden;
                    lblUpdateConnectFail.Visibility = Visibility.Hidden;
                    lblLatestVerValue.Visibility = Visibility.Visible;
                    // Raising change notifications makes any bindings on UpdateIsLatestVer and
                    // UpdateLatestVersion read the values again.
                    RegiHelperSrc.Instance.notifyProperty("UpdateIsLatestVer");
                    RegiHelperSrc.Instance.notifyProperty("UpdateLatestVersion");
                }
                {
                    // The update-run box is ticked automatically only if it is unticked and
                    // lblUpdateCheckNeeded is visible at this point. That label was hidden at the
                    // top and is not shown again in this method, so it can be visible only if
                    // something else has changed it since.
                    if (chkUpdateRun.IsChecked == false)
                    {
                        if (lblUpdateCheckNeeded.IsVisible == true)
                        {
                            chkUpdateRun.IsChecked = true;
                        }
                    }
                }
            }
            finally
            {
                btnUpdateCheck.Background = _back_btnUpdateCheck;
            }
        }

        /// <summary>
        /// Puts the chosen media file path into the first movie field. Cancelling the dialog clears
        /// the field, so it doubles as a way to remove the file.
        /// </summary>
        private void btnMailMovUploadFileSearch1_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.Filter = "Movie Files (*.wmv;*.avi;*.mpg;*.mp4;*.mov;*.asf;*.mp3;*.wma;*.wav)|*.wmv;*.avi;*.mpg;*.mov;*.mp4;*.asf;*.mp3;*.wma;*.wav|All Files (*.*)|*.*";
            openFileDialog1.Title = "Select File for lecture upload";
            openFileDialog1.RestoreDirectory = true;
            try
            {
                if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtMailMov_File1.Text = openFileDialog1.FileName;
                }
                else
                    txtMailMov_File1.Text = "";
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                MessageBox.Show("File Open Error : " + ex.Message, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }

        }
        /// <summary>
        /// Same as the first picker, but fills txtMailMov_File2.
        /// </summary>
        private void btnMailMovUploadFileSearch2_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.Filter = "Movie Files (*.wmv;*.avi;*.mpg;*.mp4;*.mov;*.asf;*.mp3;*.wma;*.wav)|*.wmv;*.avi;*.mpg;*.mov;*.mp4;*.asf;*.mp3;*.wma;*.wav|All Files (*.*)|*.*";
            openFileDialog1.Title = "Select File for lecture upload";
            openFileDialog1.RestoreDirectory = true;
            try
            {
                if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtMailMov_File2.Text = openFileDialog1.FileName;
                }
                else
                    txtMailMov_File2.Text = "";
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                MessageBox.Show("File Open Error : " + ex.Message, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        /// <summary>
        /// Loads a recipient list from a text file and turns CR, LF and ';' into commas. Cancelling
        /// leaves the current list untouched.
        /// </summary>
        private void btnToMailes_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog1.Filter = "Text Files (*.txt;)|*.txt|All Files (*.*)|*.*";
            openFileDialog1.Title = "Select A Mail List File";
            openFileDialog1.RestoreDirectory = true;
            try
            {
                if (openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string _list = File.ReadAllText(openFileDialog1.FileName);
                    txtMailTo.Text = _list.Replace("\r", ",").Replace("\n", ",").Replace(";", ",").Replace(",,", ",").Replace(",,", ",");
                }
                this.InvalidateVisual();
            }
            catch (Exception ex)
            {
                MessageBox.Show("File Open Error : " + ex.Message, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Validates the domain and server fields in order, stopping at the first failure with its
        /// own message and focusing that field. A value passes if it is not blank, contains a '.'
        /// and contains no '/'.
        /// </summary>
        private void btnSMTPServerSave_Click(object sender, RoutedEventArgs e)
        {
            if (txtSMTPAtDomain.Text.Trim() == "")
            {
                string wk = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail29");
                MessageBox.Show(wk, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                txtSMTPAtDomain.Focus();
                return;
            }
            if (txtSMTPAtDomain.Text.IndexOf('.') == -1 || txtSMTPAtDomain.Text.IndexOf('/') > -1)
            {
                string wk = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail34");
                MessageBox.Show(wk, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                txtSMTPAtDomain.Focus();
                return;
            }
            if (txtSMTPServer.Text.Trim() == "")
            {
                string wk = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail30");
                MessageBox.Show(wk, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                txtSMTPServer.Focus();
                return;
            }
            if (txtSMTPServer.Text.IndexOf('.') == -1 || txtSMTPServer.Text.IndexOf('/') > -1)
            {
                string wk = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail35");
                MessageBox.Show(wk, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                txtSMTPServer.Focus();
                return;
            }
            // A blank port is written back as "0". Text that cannot be parsed, such as "abc" or a
            // number too large for an int, is left in the box, and 0 is stored because the
            // exception is swallowed.
            if (txtSMTPPort.Text.Trim() == "")
                txtSMTPPort.Text = "0";
            int _port = 0;
            try
            {
                if (txtSMTPPort.Text == "")
                    _port = 0;
                else
                    _port = Convert.ToInt32(txtSMTPPort.Text);
            }
            catch (Exception)
            {
            }
            // The attachment limit follows the same rule: empty text becomes "0", and unparsable
            // text is saved as 0.
            int _attach_limit = 0;
            if (txtSMTPattachLimit.Text == "")
                txtSMTPattachLimit.Text = "0";
            try
            {
                _attach_limit = Convert.ToInt32(txtSMTPattachLimit.Text);
            }
            catch (Exception)
            {
            }
            // The host is saved before the optional test, so smtpOkTest finds it by domain. The
            // SSL box's nullable value is passed as it stands.
            RegiHelperSrc.Instance.SMTPHostUpsert(txtSMTPAtDomain.Text, txtSMTPServer.Text, _port, chkSMTPIsUseSSL.IsChecked, _attach_limit);
            {
                string wk = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail25");
                MessageBox.Show(wk, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                if (smtpTestQuestion() == true)
                {
                    smtpOkTest();
                }
            }
        }
        /// <summary>
        /// Opens a TCP connection to the saved host, reads the greeting, sends EHLO and reads the
        /// reply, then in the finally block decides what to report. _result records that a problem
        /// has already been shown, so exceptions set it to true and no analysis of the reply
        /// follows.
        /// </summary>
        void smtpOkTest()
        {
            NetworkStream _stream = null;
            TcpClient _smtp = null;
            string _answer = string.Empty;
            string _errstr = string.Empty;
            bool _result = false;
            PoSMTP.structSMTPHost? _smtpInfo = null;

            try
            {
                _smtpInfo = PowerInkWindow.getSMTPInfoByFromEmailAddress(txtSMTPAtDomain.Text);
                // With no saved entry for the domain the method offers to fill in example values
                // and returns. The finally block still runs, but _answer is empty then, so no
                // reply analysis happens.
                if (_smtpInfo == null)
                {
                    string _line1 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail24");
                    string _line3 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail22");
                    string _line4 = txtSMTPServer.Text;
                    _line1 = _line1 + "\n["+_line3+": " + _line4 + "]";
                    if (MessageBox.Show(_line1, Application.Current.MainWindow.Title, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                    {
                        //メールアドレス欄、SMTPサーバー欄は入力例をセットする、
                        txtSMTPAtDomain.Text = _line4;
                        // The server suggestion swaps '@' for "smtp.", so "@example.com" becomes
                        // "smtp.example.com"; 587 and SSL on are preset alongside it.
                        txtSMTPServer.Text = _line4.Replace("@", "smtp.");
                        txtSMTPPort.Text = "587";
                        txtSMTPattachLimit.Text = "0";
                        chkSMTPIsUseSSL.IsChecked = true;
                        tiSMTPSetting.Focus();
                    }
                    return;
                }

                _smtp = new TcpClient(_smtpInfo.Value.strHost, _smtpInfo.Value.port);
                Byte[] _ary = new Byte[_smtp.ReceiveBufferSize];

                _stream = _smtp.GetStream();
                // Reads and writes time out after 8000 ms. Each Read takes whatever bytes have
                // arrived, up to the buffer size: first the greeting, then the EHLO reply, which
                // overwrites _answer.
                _stream.ReadTimeout = 8000;
                _stream.WriteTimeout = 8000;
                int _len = 0;
                _len = _stream.Read(_ary, 0, _ary.Length);
                _answer = Encoding.ASCII.GetString(_ary, 0, _len);

                _ary = Encoding.ASCII.GetBytes("EHLO\r\n");
                _stream.Write(_ary, 0, _ary.Length);
                _ary = new Byte[_smtp.ReceiveBufferSize];
                // A failure reading the EHLO reply is kept in _errstr instead of being thrown, so
                // it is shown by the finally block after the socket is closed.
                try
                {
                    _len = _stream.Read(_ary, 0, _ary.Length);
                    _answer = Encoding.ASCII.GetString(_ary, 0, _len).ToString().Clone().ToString();
                }
                catch (Exception ex)
                {
                    _errstr = ex.Message;
                }
            }
            catch (ArgumentNullException ex)
            {
                MessageBox.Show(ex.Message, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                _result = true;
            }
            catch (SocketException ex)
            {
                MessageBox.Show(ex.Message, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                _result = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                _result = true;
            }
            finally
            {
                if (_stream != null)
                    try { _stream.Close(); }
                    catch (Exception) { }
                if (_smtp != null)
                    try { _smtp.Close(); }
                    catch (Exception) { }
                // Reply checks, in order: a "250-TLS" line is reported with Mail42. A
                // "250-STARTTLS" line is reported with Mail43 only when SSL is off for this host,
                // and its absence is reported with Mail43 only when SSL is on. Any report leaves
                // the attachment limit at 0.
                if (_result == false)
                {
                    if (_errstr != string.Empty)
                    {
                        MessageBox.Show(_errstr, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                        _result = true;
                    }
                    else if (_answer != string.Empty)
                    {
                        if (_answer.IndexOf("250-TLS") > -1)
                        {
                            string _line1 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail42");
                            MessageBox.Show(_line1, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                            _result = true;
                        }
                        else if (_answer.IndexOf("250-STARTTLS") > -1)
                        {
                            if (!_smtpInfo.Value.isUseSSL)
                            {
                                string _line1 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail43");
                                MessageBox.Show(_line1, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                                _result = true;
                            }
                        }
                        else
                        {
                            if (_smtpInfo.Value.isUseSSL)
                            {
                                string _line1 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail43");
                                MessageBox.Show(_line1, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                                _result = true;
                            }
                        }
                        if (_result == false)
                        {
                            //250-SIZE 34603008
                            string _line1 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail39");
                            MessageBox.Show(_line1, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                            // The SIZE value runs from 9 characters after "250-SIZE " up to the
                            // next CR and is read as bytes. For example, 35882577 / 1024 / 1024 is
                            // about 34.2, which rounds up to 35; 5 is taken off to give 30, or 25
                            // when the host is smtp.gmail.com.
                            int _posi = _answer.IndexOf("250-SIZE ");
                            if (_posi > -1)
                            {
                                int _posiE = _answer.IndexOf("\r", _posi);
                                string _size = _answer.Substring(_posi + 9, _posiE - _posi - 9);
                                double _size_dbl = CNativeWIN32.ToDouble(_size, 0);
                                int _capa = Convert.ToInt32(Math.Ceiling(_size_dbl / 1024 / 1024));
                                _capa = _capa - 5 - ((_smtpInfo.Value.strHost == "smtp.gmail.com") ? 5 : 0);
                                txtSMTPattachLimit.Text = _capa.ToString();
                            }
                            else
                            {
                                txtSMTPattachLimit.Text = "0";
                            }
                            // The host is saved again with the limit shown in the box, so the
                            // value found by the probe replaces what the user typed.
                            RegiHelperSrc.Instance.SMTPHostUpsert(txtSMTPAtDomain.Text, _smtpInfo.Value.strHost, _smtpInfo.Value.port, _smtpInfo.Value.isUseSSL, Convert.ToInt32(txtSMTPattachLimit.Text));
                        }
                        else
                        {
                            // After a reported problem the limit is reset to 0 and the entry saved
                            // again.
                            txtSMTPattachLimit.Text = "0";
                            RegiHelperSrc.Instance.SMTPHostUpsert(txtSMTPAtDomain.Text, _smtpInfo.Value.strHost, _smtpInfo.Value.port, _smtpInfo.Value.isUseSSL, Convert.ToInt32(txtSMTPattachLimit.Text));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks whether to test the connection now; only a Yes answer returns true.
        /// </summary>
        bool smtpTestQuestion()
        {
            string _line4 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail38");
            return (MessageBox.Show(_line4, Application.Current.MainWindow.Title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes);
        }

        /// <summary>
        /// Sends the mail in stages, returning at the first failed stage: attachment type chosen,
        /// sender saved and checked, recipients normalised and checked, host found, attachments
        /// built, size allowed, then send.
        /// </summary>
        private void btnMailSend_Click(object sender, RoutedEventArgs e)
        {
            string _line1;
            if (rdoMailLecTypeJPG.IsChecked == false && rdoMailLecTypeJPGall.IsChecked == false && rdoMailLecTypePDF.IsChecked == false &&  rdoMailLecTypeMovs.IsChecked == false)
            {
                _line1 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SolidOtherNoteWarning01");
                MessageBox.Show(_line1, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The ticked sender, password and recipient list are saved before they are validated
            // or normalised, so the raw text is what is stored; the password only encrypted.
            if (chkMailSaveFrom.IsChecked == true)
            {
                RegiHelperSrc.Instance.SavedMailFrom = txtMailFrom.Text;
            }
            if (chkMailSavePasswd.IsChecked == true)
            {
                RegiHelperSrc.Instance.SavedMailPasswd = UtilCrypto.EncryptStringAES(txtMailPasswd.Password, Data.authCode);
            }
            if (chkMailSaveTo.IsChecked == true)
            {
                RegiHelperSrc.Instance.SavedMailTo = txtMailTo.Text;
            }
            // The sender only needs an '@' and a '.' anywhere in it; a failure here returns before
            // the host lookup.
            if (txtMailFrom.Text.IndexOf("@") == -1 || txtMailFrom.Text.IndexOf(".") == -1)
            {
                _line1 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail31");
                MessageBox.Show(_line1, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                txtMailFrom.Focus();
                return;
            }

            txtMailTo.Text = txtMailTo.Text.Replace('\r', ',').Replace('\n', ',').Replace(';', ',').Replace(' ', ',').Replace(':', ',').Replace(",,", ",").Replace(",,", ",").Replace("\"", "");
            var _to_strs = txtMailTo.Text.Split(',');
            for (int ii = 0; ii < _to_strs.Length; ii++)
            {
                if (_to_strs[ii].Trim() != "")
                {
                    if (_to_strs[ii].IndexOf("@") == -1 || _to_strs[ii].IndexOf(".") == -1)
                    {
                        string _line2 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail32");
                        MessageBox.Show(_line2 + "[" + _to_strs[ii] + "]", Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                        txtMailTo.Focus();
                        // The first invalid entry is selected in the box. IndexOf finds its first
                        // occurrence in the text, which is the entry itself unless the same text
                        // appears earlier.
                        int _pos1 = txtMailTo.Text.IndexOf(_to_strs[ii]);
                        int _pos2 = _to_strs[ii].Length;
                        txtMailTo.Select(_pos1, _pos2);
                        return;
                    }
                }
            }

            PoSMTP.structSMTPHost? _smtpInfo = PowerInkWindow.getSMTPInfoByFromEmailAddress(txtMailFrom.Text);
            if (_smtpInfo == null)
            {
                string _line1x = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail24");
                string _line3x = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail22");
                string _line4x = txtMailFrom.Text.Substring(txtMailFrom.Text.IndexOf('@'));
                _line1x = _line1x + "\n[" + _line3x + ": " + _line4x + "]";
                if (MessageBox.Show(_line1x, Application.Current.MainWindow.Title, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    //メールアドレス欄、SMTPサーバー欄は入力例をセットする、
                    txtSMTPAtDomain.Text = _line4x;
                    txtSMTPServer.Text = _line4x.Replace("@", "smtp.");
                    txtSMTPPort.Text = "587";
                    txtSMTPattachLimit.Text = "0";
                    chkSMTPIsUseSSL.IsChecked = true;
                    tiSMTPSetting.Focus();
                }
                return;
            }

            //添付ファイル指定をチェック
            string[] _att=null;
            // Exactly one attachment source is used. For the single JPEG or PDF, an empty path
            // from the export stops the send, and the path is kept in strMailCacheFileName. For
            // all JPEGs a null array stops it.
            if (rdoMailLecTypeJPG.IsChecked == true)
            {
                _att = new string[1];
                _att[0] = PowerInkWindow.Instance.pageExplorer.ExportToJpegForMail();
                if (_att[0] == "")
                {
                    return ;
                }
                PowerInkWindow.strMailCacheFileName = _att[0];
            }
            else if (rdoMailLecTypePDF.IsChecked == true)
            {
                _att = new string[1];
                _att[0] = PowerInkWindow.Instance.pageExplorer.ExportToPdfForMail();
                if (_att[0] == "")
                {
                    return;
                }
                PowerInkWindow.strMailCacheFileName = _att[0];
            }
            else if (rdoMailLecTypeJPGall.IsChecked == true)
            {
                _att = PowerInkWindow.Instance.pageExplorer.ExportToJPGAllForMail();
                if (_att == null)
                {
                    return;
                }
            }
            else
            {
                // Movie files are gathered from the two fields in order, skipping empty ones. With
                // both fields empty the attachment array is empty, not null, and the mail is sent
                // with no files.
                Dictionary<int, string> _movs = new Dictionary<int, string>();
                int _q = 0;
                if (txtMailMov_File1.Text != "")
                    _movs.Add(++_q, txtMailMov_File1.Text);
                if (txtMailMov_File2.Text != "")
                    _movs.Add(++_q, txtMailMov_File2.Text);
                _att = _movs.Values.ToArray();
            }

            // MaxCapaMB is converted to bytes, so 25 gives 26214400. A limit of 0 means no limit
            // is stored; then a warning appears at 10485760 bytes (10 MiB) or more, and Cancel
            // stops the send after a second message.
            double _smtp_capa, _att_capa, _lim_capa = 10485760.0;
            _smtp_capa = _smtpInfo.Value.MaxCapaMB * 1024 * 1024;
            _att_capa = getAllFileSize(_att);
            if (_smtp_capa == 0)
            {
                if (_att_capa >= _lim_capa)
                {
                    string _line1a = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail46");
                    if (MessageBox.Show(_line1a, Application.Current.MainWindow.Title, MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                    {
                        _line1 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail48");
                        MessageBox.Show(_line1, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                }
            }
            else
            {
                // With a stored limit the send is refused outright when the files are larger, and
                // the message is formatted with the limit in MB.
                if (_att_capa > _smtp_capa)
                {
                    _line1 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail45");
                    string _line2 = String.Format(_line1, _smtpInfo.Value.MaxCapaMB);
                    MessageBox.Show(_line2, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            bool _without_ddos_guard = true;
            // Blank subject and body are replaced by a single space. The recipient list is split
            // again on commas, so it is the normalised text from above.
            PowerInkWindow.SendSMTPmail(txtMailSubject.Text == "" ? " " : txtMailSubject.Text,
                                        txtMailBody.Text == "" ? " " : txtMailBody.Text,
                                        txtMailTo.Text.Split(','),
                                        txtMailFrom.Text,
                                        txtMailPasswd.Password,
                                        _att,
                                        true,
                                        false,
                                        _without_ddos_guard
                                        );
            // After the send call only the subject, body and movie fields are cleared; the sender,
            // password and recipients stay for the next mail.
            txtMailSubject.Text = "";
            txtMailBody.Text = "";
            txtMailMov_File1.Text = "";
            txtMailMov_File2.Text = "";
        }

        /// <summary>
        /// Sums file lengths in bytes as a double. A null or empty array gives 0, and a path that
        /// does not exist makes FileInfo.Length throw.
        /// </summary>
        double getAllFileSize(string[] files)
        {
            double _all = 0;
            if (files != null)
            {
                for (int ii = 0; ii < files.Length; ii++)
                {
                    FileInfo fi = new FileInfo(files[ii]);
                    _all += fi.Length;
                }
            }
            return _all;
        }
        /// <summary>
        /// Restores saved mail settings only when the sender box is empty; the password and
        /// recipient steps are nested inside that case, so they are skipped when a sender is
        /// already typed. Each save box is ticked to match whether a value was restored.
        /// </summary>
        void MailSavedSettingAuto()
        {
            if (txtMailFrom.Text == "")
            {
                txtMailFrom.Text = RegiHelperSrc.Instance.SavedMailFrom;
                // The restored sender is selected as a whole, so typing replaces it.
                txtMailFrom.Select(0,txtMailFrom.Text.Length);
                if (txtMailFrom.Text.Length > 0)
                {
                    chkMailSaveFrom.IsChecked = true;
                }
                else
                {
                    chkMailSaveFrom.IsChecked = false;
                }
                // An encrypted password is used only when the box is empty. If decryption yields
                // an empty string, the stored value is erased and its box unticked, so the same
                // failure does not repeat.
                if (txtMailPasswd.Password == "" && RegiHelperSrc.Instance.SavedMailPasswd != "")
                {
                    txtMailPasswd.Password = UtilCrypto.DecryptStringAES(RegiHelperSrc.Instance.SavedMailPasswd, Data.authCode);
                    if (txtMailPasswd.Password == "")
                    {
                        RegiHelperSrc.Instance.SavedMailPasswd = "";
                        chkMailSavePasswd.IsChecked = false;
                    }
                    else
                    { 
                        chkMailSavePasswd.IsChecked = true;
                    }
                }
                // Gray text is taken as placeholder content and replaced; restored recipients are
                // shown in black so the next call treats them as real input.
                if (txtMailTo.Text == ""  || txtMailTo.Foreground == Brushes.Gray)
                {
                    string _mto = RegiHelperSrc.Instance.SavedMailTo;
                    if ((_mto != ""))
                    {

                        txtMailTo.Text = _mto;
                        txtMailTo.Foreground = Brushes.Black;
                        chkMailSaveTo.IsChecked = true;
                    }
                    else
                    {
                        chkMailSaveTo.IsChecked = false;
                    }

                }
            }
        }

        /// <summary>
        /// The movie file fields are shown only while the movie type is selected; the JPEG and PDF
        /// handlers hide them.
        /// </summary>
        private void rdoMailLecTypeJPG_Checked(object sender, RoutedEventArgs e)
        {
            grdMailMovFiles.Visibility = Visibility.Hidden;
        }
        private void rdoMailLecTypePDF_Checked(object sender, RoutedEventArgs e)
        {
            grdMailMovFiles.Visibility = Visibility.Hidden;
        }
        private void rdoMailLecTypeMovs_Checked(object sender, RoutedEventArgs e)
        {
            grdMailMovFiles.Visibility = Visibility.Visible;
        }

    }
}

/*
 * Handles several tabs of the configuration window: editing the SMTP host list, a recipient box
 * with a gray placeholder, login and upload to the note service, pointer cursor size and opacity
 * spinners, and a used-time report. The login handler parses the server's JSON reply and keeps the
 * user id, token and token life in fields. The send handler reads those fields later, so a
 * successful login has to come before any upload. Settings are read from and written to
 * RegiHelperSrc.Instance. The report reads 8-byte records from the used-time file, filters them by
 * the date pickers and removes duplicates, then writes XML or HTML and opens Explorer on the
 * result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using PenTouchCommon;

namespace ValdeFen {
    public partial class wndConfig : Window {

        #region sendMail

        /// <summary>
        /// Deletes the host behind the first selected SMTP list entry; with nothing selected it
        /// shows a warning and deletes nothing.
        /// </summary>
        private void btnSMTPListDelete_Click(object sender, RoutedEventArgs e)
        {
           
            string sMsg;
            if (this.lstSMTPs.SelectedItems.Count == 0)
            {
                sMsg = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail26");
                MessageBox.Show(sMsg, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            object oitem = this.lstSMTPs.SelectedItems[0];
            string[] vals = oitem.ToString().Split('/');

            // Entry text is slash-separated and only its first field is passed as the key, e.g.
            // "a/b/25/True/10" deletes host "a".
            RegiHelperSrc.Instance.SMTPHostDel(vals[0]);
            string smsg = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail27");
            MessageBox.Show(smsg, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
        }


        /// <summary>
        /// Copies the first selected entry into the edit fields, in this field order: domain,
        /// server, port, SSL flag, optional attachment limit.
        /// </summary>
        private void lstSMTPs_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (this.lstSMTPs.SelectedItems.Count>0){
                object oitem = this.lstSMTPs.SelectedItems[0];
                string[] vals = oitem.ToString().Split('/');
                this.txtSMTPAtDomain.Text = vals[0];
                this.txtSMTPServer.Text = vals[1];
                this.txtSMTPPort.Text = vals[2];
                // A four-field entry has no limit field, so the limit box shows "0"; with five
                // fields, e.g. "a/b/25/True/10", it shows "10".
                if (vals.Length > 4) {
                    this.txtSMTPattachLimit.Text = vals[4];
                } else {
                    this.txtSMTPattachLimit.Text = "0" ;
                }
                // Convert.ToBoolean accepts "True"/"False" in any letter case and throws
                // FormatException for other text.
                this.chkSMTPIsUseSSL.IsChecked = Convert.ToBoolean(vals[3]);                
            }

        }


        /// <summary>
        /// Turns the text black once the user types anything other than the placeholder, then
        /// updates the recipient count label.
        /// </summary>
        private void txtMailTo_TextChanged(object sender, TextChangedEventArgs e) {
            
            // Comparing against Brushes.Gray by reference works because the placeholder path
            // assigns that same shared brush instance.
            if ((this.txtMailTo.Foreground == System.Windows.Media.Brushes.Gray) && (this.txtMailTo.Text != "ooo@ooo,ooo@ooo")) {
                this.txtMailTo.Foreground = System.Windows.Media.Brushes.Black ;
            }

			// TextChanged may fire while the window is still being built, before the count label
			// exists, hence the null check.
			if ( this.lblMaillingListCount != null ) {
                string[] vals;
                vals = this.txtMailTo.Text.Split(',');
                // The count is the number of comma-separated parts, so empty text counts 1, "a,b"
                // counts 2, and the placeholder itself also counts 2.
                this.lblMaillingListCount.Content = vals.Count().ToString();
			}
            return;
        }


        private void btnMailCancelTransmission_Click(object sender, RoutedEventArgs e) {
            string sMsg;

            // Shows the localized Mail37 prompt with OK and Cancel buttons.
            sMsg = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail37");
            System.Windows.MessageBox.Show(sMsg, Application.Current.MainWindow.Title, MessageBoxButton.OKCancel, MessageBoxImage.Question);            
            
        }

        #region SMTP Send

        /// <summary>
        /// Together with GotFocus below this forms the placeholder: leaving an empty box puts the
        /// gray sample text back. The string must match the one tested in both other handlers.
        /// </summary>
        private void txtMailTo_LostFocus(object sender, RoutedEventArgs e) {
            if (this.txtMailTo.Text == "") {
                this.txtMailTo.Text = "ooo@ooo,ooo@ooo";
                this.txtMailTo.Foreground = System.Windows.Media.Brushes.Gray;
            }
        }

        private void txtMailTo_GotFocus(object sender, RoutedEventArgs e) {
            // Entering the box removes the placeholder so the user starts typing on an empty
            // field.
            if (this.txtMailTo.Text == "ooo@ooo,ooo@ooo") {
                this.txtMailTo.Text = "";
                this.txtMailTo.Foreground = System.Windows.Media.Brushes.Black;
            }
        }

        #endregion

        #region solidedu add

        ////// for contents //////
        #region for contents

        private void rdoSolidOtherNoteLecTypePDF_Checked(object sender, RoutedEventArgs e) {
            // The movie file row is only needed for the movie upload type, so choosing PDF hides
            // it.
            this.grdSolidOtherNoteMovFiles.Visibility = Visibility.Hidden;
        }

        private void rdoSolidOtherNoteLecTypeMovs_Checked(object sender, RoutedEventArgs e) {
            this.grdSolidOtherNoteMovFiles.Visibility = Visibility.Visible; ;
        }

        /// <summary>
        /// The chosen path goes into File1, which the send handler reads for the movie upload type.
        /// Cancelling the dialog clears the box, which also drops any earlier choice.
        /// </summary>
        private void btnSolidOtherNoteMovUploadFileSearch1_Click(object sender, RoutedEventArgs e) {
            System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();

            fd.Filter = "Movie Files (*.wmv;*.avi;*.mpg;*.mp4;*.mov;*.asf;*.mp3;*.wma;*.wav)|*.wmv;*.avi;*.mpg;*.mov;*.mp4;*.asf;*.mp3;*.wma;*.wav|All Files (*.*)|*.*";
            fd.Title = "Select File for lecture upload";
            fd.RestoreDirectory = true;

            try {
                if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    this.txtSolidOtherNoteMov_File1.Text = fd.FileName;

                }
                else {
                    this.txtSolidOtherNoteMov_File1.Text = "";
                }
                this.InvalidateVisual();
            }
            catch (Exception e1) {
                MessageBox.Show("File Open Error : " + e1.Message, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void btnSolidOtherNoteMovUploadFileSearch2_Click(object sender, RoutedEventArgs e) {
		    return;
        }

        private void SolidOtherNoteSavedSettingAuto() {
            // Fills in the login only when the ID box is empty; the first-focus handler of the tab
            // calls it once.
            if (this.txtSolidOtherNoteID.Text == "") {
                this.txtSolidOtherNoteID.Text = RegiHelperSrc.Instance.SavedSolidOtherNoteID; // 내마음글터전 ID
                // Selecting the whole ID lets typing replace it straight away.
                this.txtSolidOtherNoteID.Select(0, this.txtSolidOtherNoteID.Text.Length);
                if ((this.txtSolidOtherNotePasswd.Password == "") && (RegiHelperSrc.Instance.SavedSolidOtherNotePasswd != "")) {
                    // The stored password is AES-decrypted with Data.authCode. An empty result is
                    // treated as a failed decode and clears the stored value.
                    this.txtSolidOtherNotePasswd.Password = UtilCrypto.DecryptStringAES(RegiHelperSrc.Instance.SavedSolidOtherNotePasswd, Data.authCode);
                    if (this.txtSolidOtherNotePasswd.Password == "") { // 암호가 틀려서 decode가 실패한경우 , 저장된 암호는 삭제한다.
                        RegiHelperSrc.Instance.SavedSolidOtherNotePasswd = "";
                    }
                }
            }
            // Both save boxes end up checked whether or not anything was restored.
            this.chkSolidOtherNoteSaveID.IsChecked = true;
            this.chkSolidOtherNoteSavePasswd.IsChecked = true;
        }

        private void btnSolidOtherNoteLogin_Click(object sender, RoutedEventArgs e) {

            // Starts the login. The flag is reset first, and the saving below runs before the
            // empty-field checks.
            solidEduLoginSuccessed_forsave = false;// 내마음글터전 login

            // Remembers the stored ID before it may be overwritten; later it is compared with the
            // new value to detect a change of account.
            string backupID = RegiHelperSrc.Instance.SavedSolidOtherNoteID; // 내마음글터전 ID

            // ID store

            if (this.chkSolidOtherNoteSaveID.IsChecked ?? false) {

                RegiHelperSrc.Instance.SavedSolidOtherNoteID = this.txtSolidOtherNoteID.Text; // 내마음글터전 ID

            }

            // Passwd store
            if (this.chkSolidOtherNoteSavePasswd.IsChecked ?? false) {

                RegiHelperSrc.Instance.SavedSolidOtherNotePasswd = UtilCrypto.EncryptStringAES(this.txtSolidOtherNotePasswd.Password, Data.authCode);

            }

            if (this.txtSolidOtherNoteID.Text == "") {

                return;
            }

            if (this.txtSolidOtherNotePasswd.Password == "") { // 암호

                return;
            }

            // login request and decode result
            bool isOK = false;

            // requestOtherNoteSubmit1 returns the raw reply text. JsonDecode reports through isOK
            // whether that text parsed.
            string res = PowerInkWindow.Instance.requestOtherNoteSubmit1(this.txtSolidOtherNoteID.Text, this.txtSolidOtherNotePasswd.Password);

            this.solidJson = JSON.JsonDecode(res, ref isOK);
            // The upload group stays hidden unless the server accepts the login, so send controls
            // only appear after success.
            this.grdSolidOtherNoteGroup2.Visibility = Visibility.Hidden;

            if (isOK) {
                this.solidHashJson = (Hashtable)this.solidJson;

                // The login is accepted only when response_flag equals "SUCCESS". Calling Equals
                // on the literal returns false, rather than throwing, when the key is missing.
                isOK = "SUCCESS".Equals(this.solidHashJson["response_flag"]);

                if (isOK) {
                    // On acceptance "res" supplies user_id, user_token and user_tokenlife, which
                    // the send handler uses. It also supplies user_photo, the list of books for
                    // the subject box.
                    this.solidHashRes = (Hashtable)this.solidHashJson["res"];
                    this.solidUser_id = (string)this.solidHashRes["user_id"];
                    solidAlbums = (ArrayList)this.solidHashRes["user_photo"];
                    this.solidToken = this.solidHashRes["user_token"].ToString();
                    this.solidUser_tokenlife = (string)this.solidHashRes["user_tokenlife"];


                    this.grdSolidOtherNoteGroup2.Visibility = Visibility.Visible;
                    // Rebuilds the subject box. Each item shows book_name and carries wr_id in
                    // Tag, and the send handler passes that Tag as the upload target.
                    smartClear(this.cboSolidOtherNoteSubject.Items); ;
                    Hashtable ho;

                    string savedCode = RegiHelperSrc.Instance.SavedSolidBookCode;

                    ComboBoxItem cboi_preSelect = null;
                    for (int i = 0; i < solidAlbums.Count; i++) {
                        ho = (Hashtable)solidAlbums[i];

                        ComboBoxItem cboi = new ComboBoxItem();
                        cboi.Content = ho["book_name"];
                        cboi.Tag = ho["wr_id"];
                        this.cboSolidOtherNoteSubject.Items.Add(cboi);

                        // The item whose wr_id matches the saved book code is preselected and the
                        // saved post body is restored; otherwise the first item is selected.
                        if (savedCode == ho["wr_id"].ToString()) {
                            cboi_preSelect = cboi;
                        }
                    }

                    if (cboi_preSelect != null) {
                        cboi_preSelect.IsSelected = true;
                        this.txtSolidOtherNoteBody.Text = RegiHelperSrc.Instance.SavedSolidPostContent;
                    }
                    else if (0 < this.cboSolidOtherNoteSubject.Items.Count) {
                        ComboBoxItem cboItem1 = (ComboBoxItem)this.cboSolidOtherNoteSubject.Items[0];

                        cboItem1.IsSelected = true;
                    }

                    if (savedCode != "") {
                        // Restores the upload type only when a book code was saved: 1 JPG, 2 all
                        // pages as JPG, 3 PDF, 4 movie. Any other number, or no saved code,
                        // selects JPG.
                        int rtype = RegiHelperSrc.Instance.SavedSolidUploadType;
                        switch (rtype) {
                            case 1: this.rdoSolidOtherNoteLecTypeJPG.IsChecked = true; break;
                            case 2: this.rdoSolidOtherNoteLecTypeJPGall.IsChecked = true; break;
                            case 3: this.rdoSolidOtherNoteLecTypePDF.IsChecked = true; break;
                            case 4: this.rdoSolidOtherNoteLecTypeMovs.IsChecked = true; break;
                            default: this.rdoSolidOtherNoteLecTypeJPG.IsChecked = true; break;
                        }
                    }
                    else {
                        this.rdoSolidOtherNoteLecTypeJPG.IsChecked = true;
                    }

                    string savedNoteID = RegiHelperSrc.Instance.SavedSolidOtherNoteID.Trim();
                    // Clears the saved book code when no ID is stored, or when both save boxes are
                    // checked and the stored ID changed during this login. For example, backupID
                    // "a" and stored "b" clear it, so the new account does not inherit the
                    // previous account's book.
                    if ((savedNoteID == "") || ((this.chkSolidOtherNoteSaveID.IsChecked == true) && (this.chkSolidOtherNoteSavePasswd.IsChecked == true) && (backupID != RegiHelperSrc.Instance.SavedSolidOtherNoteID))) {
                        RegiHelperSrc.Instance.SavedSolidBookCode = "";
                    }

                }
                else {
                    // A refused login empties solidUser_id, so the ID check in the send handler
                    // blocks uploads; the server's msg is shown.
                    this.solidUser_id = "";
                    this.solidHashRes = (Hashtable)this.solidHashJson["res"];
                    string err = this.solidHashRes["msg"].ToString();

                    MessageBox.Show(err, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);   
                }

                // Reached for any reply that parsed, accepted or refused. The ID and encrypted
                // password go to the second pair of settings whatever the save boxes say.
                this.solidEduLoginSuccessed_forsave=true;

                RegiHelperSrc.Instance.SavedSolidOtherNoteID2 = this.txtSolidOtherNoteID.Text; // 내마음글터전 ID
                RegiHelperSrc.Instance.SavedSolidOtherNotePasswd2 = UtilCrypto.EncryptStringAES(this.txtSolidOtherNotePasswd.Password, Data.authCode);       
                
            }
            else {
                // An empty reply shows Err1. Any other unparsable reply shows Err2 followed by the
                // raw reply text.
                if (res=="") {
                    string msgerr1 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SolidOtherNoteErr1");
                    MessageBox.Show(msgerr1, this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else {
                    string msgerr2 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SolidOtherNoteErr2");
                    MessageBox.Show(msgerr2 + res, this.Title, MessageBoxButton.OK, MessageBoxImage.Warning);   

                }               
            }
		}

        private void btnSolidOtherNoteSend_Click(object sender, RoutedEventArgs e) {

            // The nested checks warn only when none of the four upload types is checked.
            if (this.rdoSolidOtherNoteLecTypeJPG.IsChecked == false) {
                if( this.rdoSolidOtherNoteLecTypePDF.IsChecked == false) {
                    if (this.rdoSolidOtherNoteLecTypeJPGall.IsChecked == false) {
                        if (this.rdoSolidOtherNoteLecTypeMovs.IsChecked == false) {
                            string msgerr1 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SolidOtherNoteWarning01");
                            MessageBox.Show(msgerr1, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                }
            }
            // Without a selected subject there is no wr_id to upload to.
            if (this.cboSolidOtherNoteSubject.SelectedIndex == -1) {
                string msgerr2 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SolidOtherNoteWarning02");
                MessageBox.Show(msgerr2, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                
                return;
            }

            string[] FileName = null;

            if (this.rdoSolidOtherNoteLecTypeJPG.IsChecked == true) {
                FileName = new string[1];
                // Exports the current page as JPEG and returns its path; the path is also kept in
                // strMailCacheFileName. An empty path stops the send.
                FileName[0] = PowerInkWindow.Instance.pageExplorer.ExportToJpegForMail();

                // ExportToJpegForMail returns the saved page's path; an empty name stops the send.
                if (FileName[0] == "") { return; }
                PowerInkWindow.strMailCacheFileName = FileName[0];
            }
            else if (this.rdoSolidOtherNoteLecTypePDF.IsChecked == true) {
                FileName = new string[1];
                // Same flow as JPEG, using the PDF export.
                FileName[0] = PowerInkWindow.Instance.pageExplorer.ExportToPdfForMail();

                if (FileName[0] == "") { return; }   
                PowerInkWindow.strMailCacheFileName = FileName[0];
            }           
            else if (this.rdoSolidOtherNoteLecTypeJPGall.IsChecked == true) {
                // Exporting every page returns an array of paths; null stops the send.
                FileName = PowerInkWindow.Instance.pageExplorer.ExportToJPGAllForMail();

                if (FileName == null) { return; }
            }
            else {
                // The movie type collects at most the one chosen file. An empty box yields an
                // empty array, which the length check below stops.
                Dictionary<int, string> selectedIds = new Dictionary<int, string>();
                int count = 0;


                if (this.txtSolidOtherNoteMov_File1.Text != "") {
                    selectedIds.Add(++ count, this.txtSolidOtherNoteMov_File1.Text);
                }

                FileName = selectedIds.Values.ToArray();
            }


            if (FileName.Length == 0) {
                return;
            }

            // With several files, the folder of the first file is zipped into a sibling archive,
            // e.g. "...\pages" becomes "...\pages.zip", and that single archive is uploaded
            // instead.
            if (FileName.Length > 1){ // 파일이 1개만 첨부된게 아니라면 압축 파일로 만든다.
                System.IO.FileInfo fi = new System.IO.FileInfo(FileName[0]);
                System.IO.DirectoryInfo di = fi.Directory;

                string zipName = di.ToString() + ".zip";

                CNativeWIN32.doZip_move(di.ToString(), zipName);// 본격적으로 압축 처리... 압축후 원본은 삭제..?

                // 압축 완료 기다림...
                for( int i = 0 ; i <= N100; i++) {
                   System.Windows.Forms.Application.DoEvents();
                   System.Threading.Thread.Sleep(10);
                }
               
                    FileName = new string[1] ;
                    FileName[0] = zipName;

            }

            
            
            ComboBoxItem item = (ComboBoxItem)this.cboSolidOtherNoteSubject.Items[this.cboSolidOtherNoteSubject.SelectedIndex];

            // The token belongs to the user who logged in. If the ID box was edited afterwards, or
            // the login was refused and the id is empty, the send is refused until a new login.
            if (this.txtSolidOtherNoteID.Text != solidUser_id) { // 전송시에 강좌 ID 재확인 만약 로그인후에 강좌ID가 바뀌면 다시 로그인 해야함.

                string msgerr3 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SolidOtherNoteWarning03");
                MessageBox.Show(msgerr3, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            
            // Only FileName[0] is sent, which is either the single file or the zip. The combo
            // item's Tag supplies the target wr_id.
            string res = PowerInkWindow.Instance.requestOtherNoteSubmit2(this.solidUser_id, this.solidToken, item.Tag.ToString(), this.txtSolidOtherNoteBody.Text, FileName[0]);

            bool isOK = false;
            this.solidJson = JSON.JsonDecode(res, ref isOK);

            if (isOK) {
                this.solidHashJson = (Hashtable)this.solidJson;

                isOK = "SUCCESS".Equals(this.solidHashJson["response_flag"]);

                if (isOK) {
                    string msgerr4 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SolidOtherNoteInfo01");
                    MessageBox.Show(msgerr4, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                    // tokenlife 조정은 필요없으나, 연속로그인 방지를 위해 다시 로그인하도록 유도
                    if ("1".Equals(this.solidUser_tokenlife) ) { // 토큰 수명이 1회면 다시 로그인을 요구
                         this.grdSolidOtherNoteGroup2.Visibility = Visibility.Hidden;
                    }
                    else { // 토큰 수명이 1회가 아니면 로그인 상태 유지...
                        this.solidUser_tokenlife = (Convert.ToInt32(this.solidUser_tokenlife) - 1).ToString();
                    }
                }
                else {
                    // A refused upload shows Warning04 plus the server's msg and hides the group,
                    // forcing a new login.
                    string msgerr5 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SolidOtherNoteWarning04");
                    string err = msgerr5;
                    this.solidHashRes = (Hashtable)this.solidHashJson["res"];
                   
                    err += this.solidHashRes["msg"];

                    MessageBox.Show(err, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);

                    this.grdSolidOtherNoteGroup2.Visibility = Visibility.Hidden;
                }

            } else {
                // A reply that does not parse also hides the group.
                string msgerr6 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.SolidOtherNoteWarning05");
                MessageBox.Show(msgerr6, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);

                this.grdSolidOtherNoteGroup2.Visibility = Visibility.Hidden;
            }
            return;
        }
        #endregion

        private void SolidOtherNoteTabItem_GotFocus(object sender, RoutedEventArgs e) {
            // GotFocus bubbles up from every child control, so the flag is cleared before the call
            // to make the autofill run only once.
            if (this.isSolidFirstLoaded) {
                this.isSolidFirstLoaded = false;
                SolidOtherNoteSavedSettingAuto();
            }
        }
        #endregion

        private void lblGoToSolidOtherNote_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {

            // Opens the service's web page in a separate browser process.
            System.Diagnostics.Process myBrowser = new System.Diagnostics.Process();
            //별도창으로 띄우기 
            myBrowser.StartInfo.FileName = "http://mynote.example";
            myBrowser.Start();
        }


        #endregion

        #region Pointer

        private void spinPointerCursorSize_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e) {
            Microsoft.Windows.Controls.ButtonSpinner spinner;
           
            // Each spin moves the stored size by 0.1 and clamps it to the range 0.1 to 1. For
            // example, 0.95 increased gives 1.05, clamped to 1; 0.15 decreased gives 0.05, raised
            // to 0.1.
            double sizeModifier = (double)RegiHelperSrc.Instance.PointerCursorSize;
            spinner = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase) {
                sizeModifier += 0.1;
                if (sizeModifier > 1) sizeModifier = 1;
            }
            else {
                sizeModifier -= 0.1;
                if (sizeModifier < 0.1) sizeModifier = 0.1;
            }
            // The new value is both shown on the spinner and saved, so the next spin starts from
            // it.
            spinner.Content = sizeModifier;
            RegiHelperSrc.Instance.PointerCursorSize = sizeModifier;
        }
        private void spinCursorOpacity_Spin(object sender, Microsoft.Windows.Controls.SpinEventArgs e) {
            Microsoft.Windows.Controls.ButtonSpinner spinner;

            // Same stepping and clamping as the size spinner, applied to the cursor opacity
            // setting.
            double sizeModifier = (double)RegiHelperSrc.Instance.CursorOpacity;
            spinner = (Microsoft.Windows.Controls.ButtonSpinner)sender;
            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase) {
                sizeModifier += 0.1;
                if (sizeModifier > 1) sizeModifier = 1;
            }
            else {
                sizeModifier -= 0.1;
                if (sizeModifier < 0.1) sizeModifier = 0.1;
            }
            spinner.Content = sizeModifier;
            RegiHelperSrc.Instance.CursorOpacity = sizeModifier;
        }
        #endregion Pointer

        private void sliderPointerCursorSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            // ValueChanged can fire while the window is loading, so the cursor is rebuilt only
            // after both the window and its content are loaded. Mouse.OverrideCursor then applies
            // the new cursor to the whole application.
            if (this.IsLoaded && IsContentLoaded) {
                CursorHelper.InValidate();
                Mouse.OverrideCursor = CursorHelper.LatestCursor;
            }
        }

        // Usedtime report 로직
        private void doReporting(int cboIdx)
        {
            // bOnReporting prevents a second report from starting while one runs. The finally
            // block clears it on every exit, including the early return when no data is found.
            if (bOnReporting) return;
            bOnReporting = true;

            try
            {
                StringBuilder sbuild = null;
                DateTime nowDate = DateTime.Now;
                int nowYear = nowDate.Year;
                Int64 nowIdx = 0L;
                string nowYearStr = nowYear + "";
                string nowYearLoc = nowYearStr.Substring(0, nowYearStr.Length - 2);
                Int64 nowYearStart = Convert.ToInt64(nowYearLoc) - 1;
                string nowYear1 = nowYearStart + ""; // 올해 시작

                string rowDataFileName = Data.USEDTIMEDB;
                List<Int64> rowData = new List<Int64>();
                List<Int64> resultData = new List<Int64>();

                long nPos, nRead;

                Int64 year, month, day, hour, min;

                // The file is a sequence of Int64 records read with BitConverter; opening it
                // throws if it is missing, and the outer catch reports that.
                using (FileStream fsRead = new FileStream(rowDataFileName, FileMode.Open, FileAccess.Read))
                {
                    byte[] data = new Byte[8];

                    nPos = 0;

                    int selM = 1;

                    // selM picks the filter: 1 no dates, 2 only an end date, 3 only a start date,
                    // 4 both. With both dates set but reversed, the pickers are swapped on screen
                    // so the range is ordered before filtering.
                    if (this.dtFrom.SelectedDate ==null && this.dtTo.SelectedDate == null) {
                        selM = 1;
                     }
                    else if (this.dtFrom.SelectedDate == null && this.dtTo.SelectedDate != null) {
                        selM = 2;
                    }
                    else if (this.dtFrom.SelectedDate != null && this.dtTo.SelectedDate == null) {
                        selM = 3;
                    }
                    else if (this.dtFrom.SelectedDate != null && this.dtTo.SelectedDate != null) {
                        selM = 4;
                        // 시간의 역순일시에 교환처리
                        if ((this.dtTo.SelectedDate < this.dtFrom.SelectedDate)) {                        
                            var temp= this.dtTo.SelectedDate ;
                            this.dtTo.SelectedDate = this.dtFrom.SelectedDate ;
                            this.dtFrom.SelectedDate= temp;
                        }
                    }

                   while (true)
                   {
                        // Each pass seeks to record nPos; the loop ends when Read returns 0 at end
                        // of file.
                        fsRead.Seek(nPos * 8, SeekOrigin.Begin);
                       
                        nRead = fsRead.Read(data, 0, 8);
                        if (nRead == 0)
                        {
                            break;
                        }

                        Int64 ldata = BitConverter.ToInt64(data, 0);

                        // Splits the packed value field by field, dividing the remainder by
                        // GONG8L, GONG6L, GONG4L and GONG2L in turn. The last remainder is cut to
                        // a multiple of 10 by integer division, e.g. 37 becomes 30.
                        year = ldata / GONG8L; // 년도 : 20XX
                        month = Convert.ToInt64((ldata - (year * GONG8L)) / GONG6L);  // 월 : 1-12   
                        day = Convert.ToInt64((ldata - (year * GONG8L) - (month * GONG6L)) / GONG4L);   // 일 : 1-31
                        hour = Convert.ToInt64((ldata- (year * GONG8L) - (month * GONG6L) - (day * GONG4L)) / GONG2L);  // 시간:0-23
                        min = Convert.ToInt64(((ldata- (year * GONG8L) - (month * GONG6L) - (day * GONG4L) - (hour*GONG2L)) / 10)*10);   // 분:0-59

                        // Rebuilding the value from the truncated parts makes records in the same
                        // ten-step slot equal.
                        Int64 time = (year * GONG8L) + (month * GONG6L) + (day * GONG4L) + (hour * GONG2L) + min;
                        // Drops zero and repeats of the value just kept. Repeats that are not
                        // adjacent are removed after sorting below.
                        if (time != nowIdx && time != 0L) // 이렇게 처리하면 초단위가 업는 경우에도 같은 idx는 중복되지 않는다.
                        {
                            nowIdx = time;
                            switch (selM) {

                                case 1:
                                    rowData.Add(time);
                                    break;
                                case 2:

                                    // ConditionDate turns the packed value into a DateTime so it
                                    // can be compared with the picker dates, ends included.
                                    if(this.ConditionDate(time) <= (DateTime)this.dtTo.SelectedDate) {
                                        rowData.Add(time);
                                    }
                                    break;
                                case 3:

                                    if ((DateTime)this.dtFrom.SelectedDate <= this.ConditionDate(time) ) {
                                        rowData.Add(time);
                                    }

                                    break;
                                case 4:

                                    if ((this.dtFrom.SelectedDate <= this.ConditionDate(time) &&
                                        this.ConditionDate(time) <= this.dtTo.SelectedDate)) {
                                        rowData.Add(time);
                                    }

                                    break;

                            }

                        }
                        nPos++;
                    }
                    fsRead.Close();
                }

                // Sorting puts equal values next to each other; keeping only values that differ
                // from the previous one removes them. For example, [30,10,30] sorts to [10,30,30]
                // and gives [10,30].
                rowData.Sort();
                long nIdx = 0;
                for (int i=0; i < rowData.Count; i++)
                {
                    if (nIdx != rowData[i])
                    {
                        nIdx = rowData[i];
                        resultData.Add(nIdx);
                    }
                }

                // 해당 범위에 읽을 데이터가 없다면...

                if (resultData.Count == 0) {
                    // An empty range shows NoDataFound and writes no file.
                    string msgnodata = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("NoDataFound");
                    MessageBox.Show(msgnodata,Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                string filename1 = "";

                string strExt = "";                
                // The XML option uses the XML builder, otherwise HTML. Each builder returns the
                // text and a base file name; an empty name means nothing is written.
                if (this.rdoOT_xml.IsChecked == true) {
                    sbuild = doReportByRowDataXML(resultData, sbuild, cboIdx, out filename1);
                    strExt = ".xml";
                }
                else {
                   sbuild = doReportByRowDataHTML(resultData, sbuild, cboIdx, out filename1);
                   strExt = ".htm";
                }
                if (filename1 != "")
                {
                    filename1 = filename1 + strExt;

                    string rootPath1 = "";

                    try {

                         // Reports go to a UsedTime folder under BoardDataDirectory, which is
                         // created if missing. If that step throws, the bare file name is kept.
                         rootPath1 = RegiHelperSrc.Instance.BoardDataDirectory + Utils.SEPA + "UsedTime";

                        if (!Directory.Exists(rootPath1)) {
                            Directory.CreateDirectory(rootPath1);
                        }

                        filename1 = rootPath1 + Utils.SEPA + filename1;

                    }
                    catch (Exception e) {

                    }

                    File.WriteAllText(filename1, sbuild.ToString());
                    // The /select argument opens Explorer with the new report highlighted.
                    CNativeWIN32.ShellExecute(0, "open", "explorer", "/select," + filename1, null, 1);

                    // Afterwards the main window switches to VIDEO_EXPLORER mode, unless it is
                    // already there, by setting ToBeWindowMode and running the mode command.
                    if (PowerInkWindow.Instance.CurrentWindowMode != PenTouchCommon.MYBOARD_MODE.VIDEO_EXPLORER) {
                        PowerInkWindow.Instance.ToBeWindowMode = PenTouchCommon.MYBOARD_MODE.VIDEO_EXPLORER;
                        PowerInkWindow.Instance.cmdbGotoMode_Executed(null, null);
                    }
                }
            }
            catch (Exception err)
            {
                // Any failure while reading or writing is shown to the user, and the finally block
                // releases the reentry guard.
                MessageBox.Show(err.Message, Application.Current.MainWindow.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally { 
                bOnReporting = false;
            }
        }
    }
}

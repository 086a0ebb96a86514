/*
 * Event handlers and one license routine for the settings dialog, covering license return,
 * dynamic-color pickers, a font-size spinner, draw-model combo boxes and the WebRTC address. Each
 * setting handler writes the new value straight into the RegHelperCom or RegiHelperSrc singleton
 * as soon as the control changes. Three combo handlers share one visibility rule: the two 2019
 * draw-parameter panels are hidden when the draw-model combo is at index 0 and shown for any other
 * index. The license routine posts the passcode, decodes the JSON reply, and records the lock key
 * in the license data before reporting back.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using System.Threading;
using Microsoft.Windows.Controls;
using System.Windows.Controls;
using System.Windows.Media;
using PenTouchCommon;
using MyCtrlLib;


namespace ValdeFen
{
    // 팬터치 설정 다이얼로그
    public partial class wndConfig : Window
    {
        // 라이센스 (인터넷 연결 방식)
        private bool doReturnSerial()
        {
            // Filled in by the JSON decoder through ref, so the return value says only whether the
            // reply parsed, not whether the server answered SUCCESS.
            bool requestResult = false;
            // An empty passcode means there is nothing to return; the else branch hides the return
            // button and the method returns false.
            if (0 < g_passcode.Length)
            {
                string myJsonString = PowerInkWindow.Instance.requestSerialInfoSubmit2(g_passcode);
                // Deserialize Json!
                this.solidJson = PenTouchCommon.JSON.JsonDecode(myJsonString, ref requestResult);
                if (requestResult)
                {
                    // The decoded reply is read as a Hashtable with a "result" key and, on
                    // failure, a "message" key.
                    solidHashJson = (System.Collections.Hashtable)this.solidJson;
                    // Comparing from the literal side means a missing "result" entry yields null,
                    // which is simply unequal rather than a null dereference.
                    if ("SUCCESS".Equals(this.solidHashJson["result"]))
                    {
                        // The lock key is appended only when it is absent, so repeated calls do
                        // not add duplicate copies of it.
                        string strLockKey = PowerInkWindow.makeLockKeyName();
                        // 라이선스 인증파일에 등록하기! 
                        if (-1 == RegiHelperSrc.Instance.BIT_key.IndexOf(strLockKey))
                        {
                            // 1) 임시 라이선스 인증파일에 등록하기!
                            RegiHelperSrc.Instance.BIT_key = RegiHelperSrc.Instance.BIT_key + strLockKey;
                            
                        }
                        // 2) 유효한 라이선스 인증파일에 등록하기!
                        bool success = false;
                        // When the key is present in BIT_key, the server is told success;
                        // otherwise the branch below deletes the auth file and reports whether it
                        // is gone.
                        if (-1 < RegiHelperSrc.Instance.BIT_key.IndexOf(strLockKey))
                        {
                            success = true;
                            PowerInkWindow.Instance.requestSerialInfoSubmit3(success);
                        }
                        else if (System.IO.File.Exists(PowerInkWindow.Instance.AuthPathFile2))
                        {
                            System.IO.File.Delete(PowerInkWindow.Instance.AuthPathFile2);
                            // Pumps pending messages and waits N100 milliseconds before checking
                            // that the auth file no longer exists.
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(N100);

                            // The reported result is whether the file is actually gone after the
                            // delete, not merely that Delete was called.
                            bool deleted = !System.IO.File.Exists(PowerInkWindow.Instance.AuthPathFile2);
                            success = deleted;
                            PowerInkWindow.Instance.requestSerialInfoSubmit3(success);
                        }
                    }
                    else
                    {
                        // The server's own text is shown to the user when the result is anything
                        // other than SUCCESS.
                        string strMessage = (string)this.solidHashJson["message"];
                        PowerInkWindow.Instance.ShowMsg(this, strMessage);
                    }
                }
            }
            else
            {
                this.btnDoReturnSerial.Visibility = Visibility.Hidden;
            }
            return requestResult;
        }
        // 프리드로 툴 색상: 동적색상 사용유무 이벤트 핸들러 
        private void ColorPicker1_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clears the window Background on the first left press in the picker; the null check
            // skips the assignment once it is already cleared.
            if (null != this.Background)
            {
                this.Background = null;
            }
        }

        private void ColorPicker11_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            // The picked color is stored in the shared setting the moment the selection changes.
            RegHelperCom.Instance.DynamicColor11 = e.NewValue;
        }
        private void ColorPicker11_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // The right-clicked control's Tag text is copied to the clipboard in upper case,
                // for example "#ff00aa" becomes "#FF00AA".
                ContentControl c = sender as ContentControl;
                if (c != null)
                {
                    // A null Tag or a clipboard failure raises an exception that the catch below
                    // absorbs, so nothing is copied.
                    System.Windows.Clipboard.SetText(c.Tag.ToString().ToUpper());
                }
            }
            catch (Exception ex)
            {
            }
        }
        private void ColorPicker11_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (null != this.Background)
            {
                this.Background = null;
            }
        }

        private void ColorPicker12_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            // Same as picker 11, but the value goes to the second dynamic color setting.
            RegHelperCom.Instance.DynamicColor12 = e.NewValue;
        }
        private void ColorPicker12_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                ContentControl c = sender as ContentControl;
                if (c != null)
                {
                    // Copies this picker's Tag as upper-case text, in the same way as picker 11.
                    System.Windows.Clipboard.SetText(c.Tag.ToString().ToUpper());
                }
            }
            catch (Exception ex)
            {
            }
        }
        private void ColorPicker12_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (null != this.Background)
            {
                this.Background = null;
            }
        }

        private void sliderFontSizeA03_ValueChanged(Object sender, RoutedPropertyChangedEventArgs<Double> e)
        {
            return;
        }

        private void btnFontSizeA03_Spin(Object sender, SpinEventArgs e)
        {
            ButtonSpinner bs = (ButtonSpinner)sender;
            // The spinner's Content holds the current size as a boxed int, so any other content
            // type would throw here.
            int iSpinValue = (int)bs.Content;
            if (e.Direction == Microsoft.Windows.Controls.SpinDirection.Increase)
            {
                // Increasing stops at 30: at 30 the value stays 30, and at 29 it becomes 30.
                if (30 <= iSpinValue)
                {
                    iSpinValue = 30;
                }
                else
                {
                    iSpinValue += 1;
                }
            }
            else
            {
                // Decreasing is undone when it would drop below 8, so 8 stays 8 and 9 becomes 8,
                // keeping the range 8 to 30.
                iSpinValue -= 1;
                if (iSpinValue < 8)
                {
                    iSpinValue += 1;
                }
            }
            bs.Content = iSpinValue;
            // The clamped size is shown on the spinner and saved to the shared setting at the same
            // time.
            RegHelperCom.Instance.FontSizeA03 = iSpinValue;
        }

        //------------------------------------------//
        // 드로우 MLMV 
        //------------------------------------------//
        private void cbPreDrawColorModelIndex_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and in that case neither the setting
            // nor the panels are touched.
            if (-1 < cbPreDrawModelList.SelectedIndex)
            {
                // Writes the setting only when the index differs from the stored one.
                if (RegHelperCom.Instance.PreDrawColorModelIndex != cbPreDrawModelList.SelectedIndex)
                {
                    RegHelperCom.Instance.PreDrawColorModelIndex = cbPreDrawModelList.SelectedIndex;
                }

                // The named panels can still be null while the XAML is loading, when
                // SelectionChanged may already fire.
                if(null != this.stp_jalletec2019_drawnum)
                {
                    if (cbPreDrawModelList.SelectedIndex == 0) // PRE_DRAW_COLOR_MODEL_COMMON
                    {
                        this.stp_jalletec2019_drawnum.Visibility = System.Windows.Visibility.Hidden;
                        this.stp_jalletec2019_predictnum.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        this.stp_jalletec2019_drawnum.Visibility = System.Windows.Visibility.Visible;
                        this.stp_jalletec2019_predictnum.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
        }

        //------------------------------------------//
        // WEBRTC
        //------------------------------------------//

        private void btnUseWebRTC_Click(object sender, RoutedEventArgs e)
        {
            string strConfirm = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.webRTC_init_question");
            string strInitialValue = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.InitialValueURL");
            // Yes puts the default address back in the box; No unlocks the box and paints it white
            // so the user can type an address.
            if (System.Windows.MessageBox.Show(strConfirm+ "\n" + strInitialValue, Application.Current.MainWindow.Title
                , System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                this.txtUserWebRTC_URL.Text = "https://webrtc-meeting.example";
            }
            else
            {
                this.txtUserWebRTC_URL.IsReadOnly = false;
                this.txtUserWebRTC_URL.Background = System.Windows.Media.Brushes.White;
            }
            // convert initial value..
            if (-1 == RegiHelperSrc.Instance.WebRTCBrowserPath.IndexOf(":"))
            {
                // Set empty, when before analytic path error ..
                RegiHelperSrc.Instance.WebRTCBrowserPath = "";
            }
        }

        private void cbDrawNumList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (-1 < cbDrawNumList.SelectedIndex)
            {
                // Stores the draw-count index only when it changed, then applies the same panel
                // visibility rule, which depends on the draw-model combo and not on this one.
                if (RegiHelperSrc.Instance.SK2019DrawParamIndex != cbDrawNumList.SelectedIndex)
                {
                    RegiHelperSrc.Instance.SK2019DrawParamIndex = cbDrawNumList.SelectedIndex;
                }

                if (null != this.stp_jalletec2019_drawnum)
                {
                    if (cbPreDrawModelList.SelectedIndex == 0) // PRE_DRAW_COLOR_MODEL_COMMON
                    {
                        this.stp_jalletec2019_drawnum.Visibility = System.Windows.Visibility.Hidden;
                        this.stp_jalletec2019_predictnum.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        this.stp_jalletec2019_drawnum.Visibility = System.Windows.Visibility.Visible;
                        this.stp_jalletec2019_predictnum.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
        }

        private void cbPredictNumList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (-1 < cbPreDrawModelList.SelectedIndex)
            {
                // Stores the predict-count index from cbPredictNumList when it differs from the
                // saved value.
                if (RegiHelperSrc.Instance.SK2019VelocityParamIndex != cbPredictNumList.SelectedIndex)
                {
                    RegiHelperSrc.Instance.SK2019VelocityParamIndex = cbPredictNumList.SelectedIndex;
                }

                if (null != this.stp_jalletec2019_drawnum)
                {
                    // Panel visibility again follows the draw-model combo: index 0 hides both
                    // panels, and any other index shows them.
                    if (cbPreDrawModelList.SelectedIndex == 0) // PRE_DRAW_COLOR_MODEL_COMMON
                    {
                        this.stp_jalletec2019_drawnum.Visibility = System.Windows.Visibility.Hidden;
                        this.stp_jalletec2019_predictnum.Visibility = System.Windows.Visibility.Hidden;
                    }
                    else
                    {
                        this.stp_jalletec2019_drawnum.Visibility = System.Windows.Visibility.Visible;
                        this.stp_jalletec2019_predictnum.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
        }
    }
}

/*
 * Part of the main form that handles the recording area and its settings. It writes the UI choices
 * into RegHelper, fills the container, codec and microphone lists, locks the settings controls
 * while recording, and supplies the rectangle the recording thread captures. Size and position
 * events from the region window keep recentelyRecordRect current. UpdateRecordRectCallback returns
 * that rectangle, or, while cursor tracing is on, takes one from GetCenterCursorRect that follows
 * the mouse or the text caret. GetCenterCursorRect keeps preRect and LockTime between calls, so a
 * jump to a new area is blended over a lock period. Updates coming from the recording thread reach
 * the UI through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using OhSoft.SDK.ScreenCamcoder;

namespace powerRecorder
{
    public partial class PowerRecorderMain : Form
    {
        /// <summary>
        /// Copies the current state of the settings controls into RegHelper. If no container radio
        /// button is checked, the stored container is left unchanged.
        /// </summary>
        private void SaveProfile()
        {
            if(rdoMP4.Checked)
            {
                RegHelper.Container = "mp4";
            }
            else if(rdoWMV.Checked)
            {
                RegHelper.Container = "wmv";
            }
            else if(rdoAVI.Checked)
            {
                RegHelper.Container = "avi";
            }

            RegHelper.fps = Convert.ToInt32(tbFPS.Value);
            RegHelper.inputMargin = Convert.ToInt32(spnMarginInput.Value);

            RegHelper.InputAreaId = cboInputArea.SelectedIndex;
            RegHelper.ScreenAll = rdoScreenAll.Checked;
            // ScreenId is written only when a single screen is chosen. Any single-screen choice
            // other than rdo1st is stored as 1.
            if(rdoScreenAll.Checked == false)
            {
                if (rdo1st.Checked)
                {
                    RegHelper.ScreenId = 0;
                }
                else
                {
                    RegHelper.ScreenId = 1;
                }
            }
            RegHelper.CursorTrace = chkCursorTrace.Checked;
            RegHelper.SameInputSize = chkSameInputSize.Checked;
            RegHelper.DisplayGuideline = chkDisplayGuideLine.Checked;
            // Reads SelectedItem without a null check, so an input-area entry must already be
            // selected when this runs.
            RegHelper.InputArea = cboInputArea.SelectedItem.ToString();
            // Preset and microphone are saved only when a selection exists. The microphone input
            // source below is saved with no such check.
            if (0 <= cbxResizePreset.SelectedIndex)
            {
                RegHelper.ResizePreset = cbxResizePreset.SelectedItem.ToString();
            }
            // The text boxes are first overwritten with the clamped RecordSizeWidth and
            // RecordSizeHeight. This way the saved input size is the size actually recorded, not
            // whatever was typed.
            txtInputWidth.Text = "" + RecordSizeWidth;
            txtInputHeight.Text = "" + RecordSizeHeight;
            RegHelper.InputAreaWidth = txtInputWidth.Text;
            RegHelper.InputAreaHeight = txtInputHeight.Text;
            RegHelper.ResizeWidth = tbResizeWidth.Text;
            RegHelper.ResizeHeight = tbResizeHeight.Text;
            RegHelper.CodecTypeMp4 = cbxCodecListMp4.Text;
            RegHelper.CodecTypeWmv = cbxCodecListWmv.Text;
            RegHelper.CodecTypeAvi = cbxCodecListAvi.Text;
            RegHelper.TbVideoQuality = trackBarVideoQuality.Value;

            RegHelper.SoundSystem = chkRecordSystemSound.Checked;
            RegHelper.SoundMicrophone = chkRecordMicrophone.Checked;
            if (0 <= cbxMicrophone.SelectedIndex)
            {
                RegHelper.Microphone = cbxMicrophone.SelectedItem.ToString();
            }
            RegHelper.MicrophoneInputSource = cbxMicrophoneInputSource.SelectedItem.ToString();

            RegHelper.UseWatermark = chkUseWatermark.Checked;
            // Maps the nine placement radio buttons to WatermarkLocation values in order. If none
            // is checked, the user gets an alert and the stored location keeps its previous value.
            if (rbWatermakrLeftTop.Checked == true)
            {
                RegHelper.WatermarkLocation = WatermarkLocation.WatermarkTopLeft;
            }
            else if (rbWatermarkTopHCenter.Checked == true)
            {
                RegHelper.WatermarkLocation = WatermarkLocation.WatermarkTopHCenter;
            }
            else if (rbWatermakrRightTop.Checked == true)
            {
                RegHelper.WatermarkLocation = WatermarkLocation.WatermarkTopRight;
            }
            else if (rbWatermakrLeftVCenter.Checked == true)
            {
                RegHelper.WatermarkLocation = WatermarkLocation.WatermarkVCenterLeft;
            }
            else if (rbWatermarkCenter.Checked == true)
            {
                RegHelper.WatermarkLocation = WatermarkLocation.WatermarkCenter;
            }
            else if (rbWatermarkRightVCenter.Checked == true)
            {
                RegHelper.WatermarkLocation = WatermarkLocation.WatermarkVCenterRight;
            }
            else if (rbWatermarkLeftBottom.Checked == true)
            {
                RegHelper.WatermarkLocation = WatermarkLocation.WatermarkBottomLeft;
            }
            else if (rbWatermarkBottomHCenter.Checked == true)
            {
                RegHelper.WatermarkLocation = WatermarkLocation.WatermarkBottomHCenter;
            }
            else if (rbWatermarkRightBottom.Checked == true)
            {
                RegHelper.WatermarkLocation = WatermarkLocation.WatermarkRightBottom;
            }
            else
            {
                alert("watermakr location error");
            }
            RegHelper.WatermarkOpacity = tbWatermarkOpacity.Text;
            RegHelper.WatermarkMargin1 = tbLeftRightMargins.Text;
            RegHelper.WatermarkMargin2 = tbTopBottomMargins.Text;
            RegHelper.watermarkFilePath = tbWatermarkPath.Text;
        }

        /// <summary>
        /// Adds only the size presets that fit inside the virtual screen in both dimensions, and
        /// keeps their order. For example, on a 1920x1080 virtual screen, 1280x720 and 1920x1080
        /// are added and 2560x1440 is skipped.
        /// </summary>
        private void AddAllBasicItemToCboArea(ComboBox cbo, List<VideoSizeItem> arrScreen)
        {
            int vScreenWidth = SystemInformationVirtualScreen.Width;
            int vScreenHeight = SystemInformationVirtualScreen.Height;
            for(int i = 0; i < arrScreen.Count; i++)
            {
                if (arrScreen[i].Width <= vScreenWidth && arrScreen[i].Height <= vScreenHeight)
                {
                    cbo.Items.Add(arrScreen[i]);
                }
            }
        }

        /// <summary>
        /// Handler for a move or resize of the region window. Until loading has finished it does
        /// nothing. After that it updates the size text boxes, keeps a chosen preset size, and
        /// rebuilds recentelyRecordRect, which the recording thread reads when cursor tracing is
        /// off.
        /// </summary>
        private void powerRecordRegion_SizePosChanged(int x, int y, int w, int h)
        {
            if (IsLoadCompleted == true)
            {
                // During recording the capture size cannot change, so the incoming size is
                // replaced by the current record size.
                if (recording_ == true)
                {
                    w = RecordSizeWidth;
                    h = RecordSizeHeight;
                }
                if (isActivating == false)
                {
                    txtInputWidth.Text = "" + ToInt(w);
                    txtInputHeight.Text = "" + ToInt(h);
                }

                VideoSizeItem vsi = (VideoSizeItem)cboInputArea.SelectedItem;
                if (vsi != null)
                {
                    if (vsi.Width != w || vsi.Height != h)
                    {
                        // Applies only when a preset other than the first entry is selected and
                        // the region no longer matches it. In isOnrdo1st mode the region is
                        // snapped back to the preset size, scaled down by ratioX. Otherwise the
                        // combo falls back to its first entry.
                        if (0 < cboInputArea.SelectedIndex)
                        {
                            if (isOnrdo1st == true)
                            {
                                w = vsi.Width;
                                h = vsi.Height;
                                powerRecordRegion.Width = w / ratioX;
                                powerRecordRegion.Height = h / ratioX;
                            }
                            else
                            {
                                cboInputArea.SelectedIndex = 0;
                            }
                        }
                    }
                }

                // Only the position is divided by win10_ratioX; w and h are added unscaled. For
                // example, with x=300, a ratio of 2 and w=640, Left is 150 and Right is 790.
                recentelyRecordRect.Left = ToInt(x / win10_ratioX);
                recentelyRecordRect.Top = ToInt(y / win10_ratioX);
                recentelyRecordRect.Right = ToInt(x / win10_ratioX) + w;
                recentelyRecordRect.Bottom = ToInt(y / win10_ratioX) + h;
            }
        }

        /// <summary>
        /// Setting this flag also switches the settings controls. Starting a recording disables
        /// them and stops the topmost timer if the form is minimized. Stopping enables them again,
        /// resets the margin value, enables the margin controls only if cursor tracing is checked,
        /// and restarts the topmost timer.
        /// </summary>
        private bool recording_
        {
            get
            {
                return m_recording_;
            }
            set
            {
                m_recording_ = value;
                if (value == true)
                {
                    ControlEnableSetting(value);
                    if (this.WindowState == FormWindowState.Minimized)
                    {
                        timer_topmost.Stop();
                    }
                }
                else
                {
                    ControlEnableSetting(value);
                    spnMarginInput_Value = (decimal)MARGIN_INPUT_MAX300;
                    if(chkCursorTrace.Checked)
                    {
                        lblMarginInput.Enabled = true;
                        spnMarginInput.Enabled = true;
                    }
                    else
                    {
                        lblMarginInput.Enabled = false;
                        spnMarginInput.Enabled = false;
                    }
                    timer_topmost.Start();
                }
            }
        }

        /// <summary>
        /// The value argument means "recording", so each listed control is enabled exactly when
        /// value is false.
        /// </summary>
        private void ControlEnableSetting(Boolean value)
        {
            Boolean enabled = (Boolean)(!value);
            // The margin spinner is disabled here only when recording starts with a margin of 0.
            // With any other value it keeps its current state, and this method never enables it;
            // the recording_ setter does that.
            if((spnMarginInput.Value == 0) && !enabled)
            {
                spnMarginInput.Enabled = enabled;
            }
            tbFPS.Enabled = enabled;
            rdoMP4.Enabled = enabled;
            rdoWMV.Enabled = enabled;
            rdoAVI.Enabled = enabled;
            chkRecordMicrophone.Enabled = enabled;
            chkRecordSystemSound.Enabled = enabled;
            chkUseWatermark.Enabled = enabled;
            trackBarVideoQuality.Enabled = enabled;
            cbxContainerList.Enabled = enabled;
            cbxCodecListAvi.Enabled = enabled;
            cbxCodecListWmv.Enabled = enabled;
            cbxCodecListMp4.Enabled = enabled;

            // Resize
            cboInputArea.Enabled = enabled;
            chkSameInputSize.Enabled = enabled;
            txtInputWidth.Enabled = enabled;
            txtInputHeight.Enabled = enabled;
            cbxResizePreset.Enabled = enabled;
            tbResizeWidth.Enabled = enabled;
            tbResizeHeight.Enabled = enabled;
            btnWatermarkBrowser.Enabled = enabled;
            tbWatermarkOpacity.Enabled = enabled;
            tbWatermarkPath.Enabled = enabled;
            tbLeftRightMargins.Enabled = enabled;
            tbTopBottomMargins.Enabled = enabled;
            rbWatermakrLeftTop.Enabled = enabled;
            rbWatermakrLeftVCenter.Enabled = enabled;
            rbWatermakrRightTop.Enabled = enabled;
            rbWatermarkBottomHCenter.Enabled = enabled;
            rbWatermarkCenter.Enabled = enabled;
            rbWatermarkLeftBottom.Enabled = enabled;
            rbWatermarkRightBottom.Enabled = enabled;
            rbWatermarkRightVCenter.Enabled = enabled;
            rbWatermarkTopHCenter.Enabled = enabled;
            cbxMicrophone.Enabled = enabled;
            cbxMicrophoneInputSource.Enabled = enabled;
        }

        /// <summary>
        /// Error callback handed to the SDK loader. The work is marshalled to the UI thread, where
        /// a running recording is stopped through the stop button before the message is shown.
        /// </summary>
        void ErrorCallback(String ErrorMessage, IntPtr UserData)
        {
            BeginInvoke((MethodInvoker)(() =>   // 必ずメインスレッドを実行する
            {
                if (recording_ == true)
                {
                    btnStopRecord.PerformClick();
                }
                alert(ErrorMessage);
            }));
        }

        /// <summary>
        /// Shows a modal warning with both the form's topmost timer and the region window's timer
        /// paused. Afterwards the form timer is restarted only if it had been running.
        /// </summary>
        private void alert(String ErrorMessage)
        {
            Boolean wasTimerOn = GTimerOff();
            MessageBox.Show(ErrorMessage, ProcessName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            GTimerOn(wasTimerOn);
        }

        /// <summary>
        /// Same warning box as alert, but the timers are left running.
        /// </summary>
        private void alert1(String ErrorMessage)
        {
            MessageBox.Show(ErrorMessage, ProcessName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Pairs with GTimerOff. The form timer restarts only if the flag says it was on, while the
        /// region window's timer is always turned back on.
        /// </summary>
        private void GTimerOn(Boolean isTimerOn)
        {
            if(isTimerOn == true)
            {
                timer_topmost.Start();
            }
            powerRecordRegion.setTimerOn();
        }

        /// <summary>
        /// Stops both timers and returns whether the form's topmost timer had been running, so
        /// GTimerOn can restore its earlier state.
        /// </summary>
        private Boolean GTimerOff()
        {
            Boolean wasTimerOn = false;
            if(timer_topmost.Enabled == true)
            {
                timer_topmost.Stop();
                wasTimerOn = true;
            }
            powerRecordRegion.setTimerOff();
            return wasTimerOn;
        }

        /// <summary>
        /// Enumeration callback that appends one combo entry per reported device, keeping both its
        /// ID and its display name.
        /// </summary>
        void EnumRecordMicrophoneDevicesCallback(String DeviceID, String DeviceName, IntPtr UserData)
        {
            RecordMicrophoneDeviceItem newRec = new RecordMicrophoneDeviceItem();
            newRec.DeviceID = DeviceID;
            newRec.DeviceName = DeviceName;
            cbxMicrophone.Items.Add(newRec);
        }

        /// <summary>
        /// Rebuilds the microphone list by loading the SDK with the license key and this form's
        /// ErrorCallback, then enumerating recording devices into cbxMicrophone. It also adds the
        /// three channel choices to the input-source combo.
        /// </summary>
        private void InitAudioControls()
        {
            cbxMicrophone.Items.Clear();
            Loader ocs_loader = null;
            IScreenCamcoder ocs_sdk_ = null;
            // ocs_sdk_ was set to null just above, so the SDK is loaded again on every call.
            if (ocs_sdk_ == null)
            {
                ocs_loader = new Loader();
                ocs_loader.LoadSDK(out ocs_sdk_, LICENSE_KEY, IntPtr.Zero, new ErrorCallbackPtr(ErrorCallback), null, null);
            }
            System.Diagnostics.Debug.Assert(ocs_sdk_ != null);
            ocs_sdk_.EnumRecordMicrophoneDevices(new EnumRecordMicrophoneDevicesCallbackPtr(EnumRecordMicrophoneDevicesCallback), IntPtr.Zero);

            // Selects the first device if enumeration added any. Otherwise the selection is
            // cleared, and SaveProfile then skips saving a microphone.
            if(0 < cbxMicrophone.Items.Count)
            {
                cbxMicrophone.SelectedIndex = 0;
            }
            else
            {
                cbxMicrophone.SelectedIndex = -1;
            }

            MicrophoneInputSourceItem inputItem = new MicrophoneInputSourceItem();
            inputItem.DisplayText = "Left Channel";
            inputItem.inputSource = MicrophoneInputSource.LeftChannel;
            cbxMicrophoneInputSource.Items.Add(inputItem);

            inputItem = new MicrophoneInputSourceItem();
            inputItem.DisplayText = "Right Channel";
            inputItem.inputSource = MicrophoneInputSource.RightChannel;
            cbxMicrophoneInputSource.Items.Add(inputItem);

            inputItem = new MicrophoneInputSourceItem();
            inputItem.DisplayText = "Stereo Channel";
            inputItem.inputSource = MicrophoneInputSource.StereoChannel;
            cbxMicrophoneInputSource.Items.Add(inputItem);

            // Default
            cbxMicrophoneInputSource.SelectedIndex = 2;
            // Selects index 2, which is the third item added, the stereo channel.
            ocs_loader = null;
        }

        /// <summary>
        /// Fills the container combo with MP4, WMV and AVI in that order and selects MP4.
        /// ListCodecItems then fills the codec lists and shows the one that matches.
        /// </summary>
        private void InitCodecControls()
        {
            // Container
            ContainerItem containerItem = new ContainerItem();
            containerItem.DisplayText = "MP4 (MPEG-4 Part 14) Container";
            containerItem.Ext = "mp4";
            cbxContainerList.Items.Add(containerItem);

            containerItem = new ContainerItem();
            containerItem.DisplayText = "WMV (Windows Media Video) Container";
            containerItem.Ext = "wmv";
            cbxContainerList.Items.Add(containerItem);

            containerItem = new ContainerItem();
            containerItem.DisplayText = "AVI (Audio Video Interleaved) Container";
            containerItem.Ext = "avi";
            cbxContainerList.Items.Add(containerItem);

            // Default
            cbxContainerList.SelectedIndex = 0;

            ListCodecItems();
        }

        private void InitResizeVideoSettings()
        {
        }

        /// <summary>
        /// Fills the three codec combos only the first time, when the MP4 list is still empty, so
        /// later calls only re-sync the radio buttons and which codec combo is visible. Before
        /// loading finishes, the saved codec names are restored from RegHelper.
        /// </summary>
        private void ListCodecItems()
        {
            if(cbxCodecListMp4.Items.Count == 0)
            {
                // Codec (MP4)
                Object objCodec = new CodecItem("Open H.264", VideocCodecType.OPEN_H264);
                cbxCodecListMp4.Items.Add(objCodec);

                objCodec = new CodecItem("ISO MPEG-4 standard", VideocCodecType.MPEG4);
                cbxCodecListMp4.Items.Add(objCodec);

                // Default
                cbxCodecListMp4.SelectedIndex = 0;

                // Codec (WMV)
                objCodec = new CodecItem("Microsoft MPEG-4 part 3", VideocCodecType.MPEG4);
                cbxCodecListWmv.Items.Add(objCodec);

                objCodec = new CodecItem("Windows Media Video 8", VideocCodecType.WMV2);
                cbxCodecListWmv.Items.Add(objCodec);

                // Default
                cbxCodecListWmv.SelectedIndex = 0;

                // Codec (AVI)
                objCodec = new CodecItem("Open H.264", VideocCodecType.OPEN_H264);
                cbxCodecListAvi.Items.Add(objCodec);

                objCodec = new CodecItem("ISO MPEG-4 standard", VideocCodecType.MPEG4);
                cbxCodecListAvi.Items.Add(objCodec);

                // Default
                cbxCodecListAvi.SelectedIndex = 0;
            }

            if (IsLoadCompleted == false)
            {
                ComboBoxSelectText(cbxCodecListMp4, RegHelper.CodecTypeMp4);
                ComboBoxSelectText(cbxCodecListWmv, RegHelper.CodecTypeWmv);
                ComboBoxSelectText(cbxCodecListAvi, RegHelper.CodecTypeAvi);
            }

            // The extension of the selected container decides which radio button is checked and
            // which single codec combo is visible. Any other extension changes nothing.
            ContainerItem containerItem = (ContainerItem)cbxContainerList.SelectedItem;
            if (containerItem.Ext == "mp4")
            {
                rdoMP4.Checked = true;
                cbxCodecListMp4.Visible = true;
                cbxCodecListWmv.Visible = false;
                cbxCodecListAvi.Visible = false;
            }
            else if (containerItem.Ext == "wmv")
            {
                rdoWMV.Checked = true;
                cbxCodecListMp4.Visible = false;
                cbxCodecListWmv.Visible = true;
                cbxCodecListAvi.Visible = false;
            }
            else if (containerItem.Ext == "avi")
            {
                rdoAVI.Checked = true;
                cbxCodecListMp4.Visible = false;
                cbxCodecListWmv.Visible = false;
                cbxCodecListAvi.Visible = true;
            }
        }

        // Called by recording thread.
        void UpdateRecordRectCallback(ref RECT RecordRect, IntPtr UserData)
        {
            // While tracing is on, holding Shift turns it off and remembers that Shift caused it.
            // Tracing comes back on only after Shift is released. While tracing is off, the fixed
            // rectangle kept by the region-window handler is returned.
            if(chkCursorTrace_Checked == true)
            {
                if(CNativeWin32.IsShiftKeyDown() == true)
                {
                    chkCursorTrace_Checked = false;
                    isShiftKeyDown = true;
                }

                GetCenterCursorRect(ref RecordRect);
            }
            else
            {
                if(isShiftKeyDown == true && CNativeWin32.IsShiftKeyDown() == false)
                {
                    chkCursorTrace_Checked = true;
                }

                RecordRect = recentelyRecordRect;
            }
        }

        /// <summary>
        /// Clamps to the MIN and MAX width constants. For example, a value below
        /// MIN_WIDHT_RECORDING is stored as that minimum. An assignment equal to the current value
        /// is skipped.
        /// </summary>
        private int RecordSizeWidth
        {
            get
            {
                return m_RecordSizeWidth;
            }
            set
            {
                if(m_RecordSizeWidth != value)
                {
                    if (value < MIN_WIDHT_RECORDING)
                    {
                        m_RecordSizeWidth = MIN_WIDHT_RECORDING;
                    }
                    else if (MAX_WIDHT_RECORDING < value)
                    {
                        m_RecordSizeWidth = MAX_WIDHT_RECORDING;
                    }
                    else
                    {
                        m_RecordSizeWidth = value;
                    }
                }
            }
        }

        /// <summary>
        /// Clamps to the MIN and MAX height constants, the same way as the width.
        /// </summary>
        private int RecordSizeHeight
        {
            get
            {
                return m_RecordSizeHeight;
            }
            set
            {
                if (value < MIN_HEIGHT_RECORDING)
                {
                    m_RecordSizeHeight = MIN_HEIGHT_RECORDING;
                }
                else if (MAX_HEIGHT_RECORDING < value)
                {
                    m_RecordSizeHeight = MAX_HEIGHT_RECORDING;
                }
                else
                {
                    m_RecordSizeHeight = value;
                }
            }
        }

        /// <summary>
        /// Last rectangle chosen by cursor tracing. GetCenterCursorRect compares the cursor against
        /// it and blends toward it.
        /// </summary>
        private RECT preRect
        {
            get
            {
                return m_preRect;
            }
            set
            {
                m_preRect = value;
            }
        }

        String file_or_folder
        {
            get
            {
                return m_file_or_folder;
            }
            set
            {
                m_file_or_folder = value;
            }
        }

        /// <summary>
        /// When true, the form is collapsed to a 0x0 borderless window at the screen origin with no
        /// control box. When false, it gets back its first size, a fixed single border and a
        /// minimize box, still with no maximize box and at the origin. The backing field is set
        /// only after the layout changes.
        /// </summary>
        private Boolean isWndMsgState
        {
            get
            {
                return m_isWndMsgState;
            }
            set
            {
                if(value == true)
                {
                    Width   = 0;
                    Height  = 0;
                    MinimizeBox = false;
                    ControlBox  = false;
                    MaximizeBox = false;
                    Left    = 0;
                    Top     = 0;
                    FormBorderStyle = FormBorderStyle.None;
                }
                else
                {
                    Width   = firstWidth;
                    Height  = firstHeight;
                    MinimizeBox = true;
                    ControlBox  = true;
                    MaximizeBox = false;
                    Left    = 0;
                    Top     = 0;
                    FormBorderStyle = FormBorderStyle.FixedSingle;
                }
                m_isWndMsgState     = value;
            }
        }

        /// <summary>
        /// 現在のUNIX時刻を返す
        /// </summary>
        /// <returns>UNIX時刻(ミリ秒単位)</returns>
        public static long CurrentTimeMillis()
        {
            // Subtracting the stored epoch from UtcNow and casting to long drops any fractional
            // milliseconds.
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }

        /// <summary>
        /// Fills RecordRect for cursor tracing. During the lock window after a jump, the position
        /// is blended toward preRect. After that, it checks whether the cursor has reached the
        /// outer band of preRect, and if so starts a new target and a new lock window.
        /// </summary>
        private void GetCenterCursorRect(ref RECT RecordRect)
        {
            long curTimeMillis = CurrentTimeMillis();
            if (curTimeMillis < LockTime)   // まだ2秒(N2000)経っていないならば
            {
                long remainTimeDff = LockTime - curTimeMillis;
                int scrollX;
                int scrollY;
                if (N100 < remainTimeDff)   // LockTime - timeMillis > 100 ならば
                {
                    double A;
                    double B;
                    const double N10 = 10L;
                    double coef = 9.0;
                    A = coef;
                    B = 1.0;
                    // The weights depend on the time left in the lock window. At 2000 ms left, A
                    // is about 9.0 and B about 1.0, so the rectangle passed in dominates. At 100
                    // ms left, A is about 1.0 and B about 9.0, so the result is close to preRect.
                    A = 2.6705 * Math.Log(remainTimeDff) - 11.298;
                    B = N10 - A;
                    scrollX = ToInt((RecordRect.Left * A + preRect.Left * B) / N10);
                    scrollY = ToInt((RecordRect.Top * A + preRect.Top * B) / N10);
                }
                else    // そうでないならば、現在位置のみを返す
                {
                    scrollX = preRect.Left;
                    scrollY = preRect.Top;
                }
                // Only the position is blended; the size is always the current record size.
                RecordRect.Left = scrollX;
                RecordRect.Top = scrollY;
                RecordRect.Width = RecordSizeWidth;
                RecordRect.Height = RecordSizeHeight;
                // The scroll-lock image is moved and shown on the UI thread, because this runs on
                // the recording thread.
                BeginInvoke((MethodInvoker)(() =>   // 必ずメインスレッドを実行する
                {
                    curScrollPos.X = scrollX;
                    curScrollPos.Y = scrollY;
                    imgScollLock.Location = new System.Drawing.Point(scrollX, scrollY);
                    imgScollLock.Visible = true;
                }));
            }
            else
            {
                ptCursor = GetCursorPosition();
                int blockCount = 8;
                // bx and by are one eighth of preRect's width and height. For example, an 800x600
                // rect gives bx=100 and by=75.
                int bx = (preRect.Right - preRect.Left) / blockCount;
                int by = (preRect.Bottom - preRect.Top) / blockCount;
                Boolean isBlock;
                // Each case tests whether the cursor is still inside the inner area, where no new
                // target is needed. Sides touching the virtual screen edge get no margin, and the
                // opposite sides get a two-block margin. Away from all edges a one-block margin is
                // used on every side; for example, x must be between Left+100 and Right-100 in the
                // 800-wide case.
                if (vScreen.X == preRect.X && vScreen.Y == preRect.Y)   // 左上表示範囲にカーソルがあるならば
                {
                    isBlock = ptCursor.Value.X < preRect.Right - bx * 2 && ptCursor.Value.Y < preRect.Bottom - by * 2;
                }
                else if (vScreen.Width - preRect.Width == preRect.X && vScreen.Y == preRect.Y)   // 右上表示範囲にカーソルがあるならば
                {
                    isBlock = preRect.Left + bx * 2 < ptCursor.Value.X && ptCursor.Value.Y < preRect.Bottom - by * 2;
                }
                else if (vScreen.X == preRect.X && vScreen.Height - preRect.Height == preRect.Y)   // 左下表示範囲にカーソルがあるならば
                {
                    isBlock = ptCursor.Value.X < preRect.Right - bx * 2 && preRect.Top + by * 2 < ptCursor.Value.Y;
                }
                else if (vScreen.Width - preRect.Width == preRect.X && vScreen.Height - preRect.Height == preRect.Y)   // 右下表示範囲にカーソルがあるならば
                {
                    isBlock = preRect.Left + bx * 2 < ptCursor.Value.X && preRect.Top + by * 2 < ptCursor.Value.Y;
                }
                else if (vScreen.Y == preRect.Y)   // 上部表示範囲にカーソルがあるならば
                {
                    isBlock = preRect.Left + bx * 2 < ptCursor.Value.X
                            && ptCursor.Value.X < preRect.Right - bx * 2
                            && ptCursor.Value.Y < preRect.Bottom - by * 2;
                }
                else if (vScreen.X == preRect.X)   // 左側表示範囲にカーソルがあるならば
                {
                    isBlock = ptCursor.Value.X < preRect.Right - bx * 2
                            && preRect.Top + by * 2 < ptCursor.Value.Y
                            && ptCursor.Value.Y < preRect.Bottom - by * 2;
                }
                else if (vScreen.Width - preRect.Width == preRect.X)   // 右側表示範囲にカーソルがあるならば
                {
                    isBlock = preRect.Left + bx * 2 < ptCursor.Value.X
                            && preRect.Top + by * 2 < ptCursor.Value.Y
                            && ptCursor.Value.Y < preRect.Bottom - by * 2;
                }
                else if (vScreen.Height - preRect.Height == preRect.Y)   // 下部表示範囲にカーソルがあるならば
                {
                    isBlock = preRect.Left + bx * 2 < ptCursor.Value.X
                            && ptCursor.Value.X < preRect.Right - bx * 2
                            && preRect.Top + by * 2 < ptCursor.Value.Y;
                }
                else
                {
                    isBlock = preRect.Left + bx < ptCursor.Value.X
                            && ptCursor.Value.X < preRect.Right - bx
                            && preRect.Top + by < ptCursor.Value.Y
                            && ptCursor.Value.Y < preRect.Bottom - by;
                }
                // If the cursor is still inside and caret mode is off, the previous rectangle is
                // kept. Only X and Width are compared to decide whether to overwrite RecordRect.
                // Otherwise a new preRect is calculated and the lock window is restarted from now.
                if (CaretPosMode == false && isBlock == true)
                {
                    if (preRect.X != RecordRect.X || preRect.Width != RecordRect.Width)
                    {
                        RecordRect = preRect;
                    }
                }
                else
                {
                    preRect = calcPreRect();
                    LockTime = curTimeMillis + N2000;
                }
                // 次のスクロールのために保存
                int scrollLeft = RecordRect.Left;
                int scrollTop = RecordRect.Top;
                int scrollWidth = RecordRect.Width;
                int scrollHeight = RecordRect.Height;
                BeginInvoke((MethodInvoker)(() =>   // 必ずメインスレッドを実行する
                {
                    curScrollPos.X = scrollLeft;
                    curScrollPos.Y = scrollTop;
                    curScrollPos.Right = scrollLeft + scrollWidth;
                    curScrollPos.Bottom = scrollTop + scrollHeight;
                    if (imgScollLock.Visible == true)
                    {
                        imgScollLock.Visible = false;
                    }
                }));
                preRecordRect = RecordRect;
            }
        }

        /// <summary>
        /// In caret mode, returns a point derived from the focused caret. Otherwise it returns the
        /// mouse position and saves it, so caret mode can later tell when the mouse has moved.
        /// </summary>
        private System.Drawing.Point GetCursorPosition()
        {
            System.Drawing.Point pt = System.Windows.Forms.Cursor.Position;
            if (CaretPosMode == true)
            {
                pt = CaretPosModeCalculate(pt);
            }
            else
            {
                savedPosCursorPos = pt;
            }
            return pt;
        }

        /// <summary>
        /// Turns the focused caret of the foreground window into a target point. If no caret is
        /// found, the mouse point is returned unchanged.
        /// </summary>
        private System.Drawing.Point CaretPosModeCalculate(System.Drawing.Point pt)
        {
            IntPtr foreWndHandle = CNativeWin32.GetForegroundWindow();
            rectWND = new CNativeWin32.RECT();
            CNativeWin32.GetWindowRect(new System.Runtime.InteropServices.HandleRef(this, foreWndHandle), out rectWND);
            CNativeWin32.RECT rc = new CNativeWin32.RECT();
            MethodInvoker mi = null;
            if (CNativeWin32.GetFocusedCaret(out rc, ref vScreen) == true)
            {
                // The mouse counts as moved when its X changed and it is more than 10 pixels away
                // (squared distance over 100). Caret mode is then switched off, but this call
                // still returns the caret-based point.
                if (savedPosCursorPos.X != pt.X && 100 < getDistanceSquare(pt, savedPosCursorPos))  // 前回の位置より、カーソルが動いたならば
                {
                    CaretPosMode = false;
                    mi = new MethodInvoker(() =>   // 必ずメインスレッドを実行する
                    {
                        lblScrollLockEnable.Visible = false;
                    });
                    BeginInvoke(mi);
                }
                // The caret rectangle is treated as relative to the window, so the window's Left
                // and Top are added. X is placed at the caret's horizontal middle plus one eighth
                // of the record width.
                pt.X = (0 < rc.Left || rc.Left < rectWND.Right - rectWND.Left ? rc.Left : 0) + (rc.Right - rc.Left) / 2 + ToInt(RecordSizeWidth / 8) + rectWND.Left;
                pt.Y = (0 < rc.Top || rc.Top < rectWND.Bottom - rectWND.Top ? rc.Top : 0) + rectWND.Top + 1;
                // If the window is wider than half the record width, X is pushed right so it is at
                // least half the record width from the window's left edge. For example, with width
                // 800, window left 100 and X 250, X becomes 500. This applies only when X is not
                // left of recentelyRecordRect. A narrower window centres X instead.
                if (RecordSizeWidth / 2 < rectWND.Right - rectWND.Left)
                {
                    int otx = pt.X - rectWND.Left;  // 座標補正オフセット値（アプリ枠左辺からカーソル座標までの距離）
                    if (recentelyRecordRect.X <= pt.X)
                    {
                        int otx2 = RecordSizeWidth / 2 - ToInt(otx);
                        if (0 < otx2)
                        {
                            pt.X = pt.X + otx2;
                        }
                    }
                }
                else
                {
                    pt.X = rectWND.Left + (rectWND.Right - rectWND.Left) / 2;
                }
                // Same rule as for X, applied vertically with the record height and the window's
                // top edge.
                if (RecordSizeHeight / 2 < rectWND.Bottom - rectWND.Top)
                {
                    int oty = pt.Y - rectWND.Top;
                    if (recentelyRecordRect.Y <= pt.Y)
                    {
                        int oty2 = RecordSizeHeight / 2 - ToInt(oty);
                        if (0 < oty2)
                        {
                            pt.Y = pt.Y + oty2;
                        }
                    }
                }
                else
                {
                    pt.Y = rectWND.Top + (rectWND.Bottom - rectWND.Top) / 2;
                }
            }
            return pt;
        }

        /// <summary>
        /// Squared Euclidean distance, with no square root. For example, points (0,0) and (3,4)
        /// give 25.
        /// </summary>
        private double getDistanceSquare(System.Drawing.Point pt1, System.Drawing.Point pt2)
        {
            return Math.Pow(pt1.X - pt2.X, 2) + Math.Pow(pt1.Y - pt2.Y, 2);
        }
    }
}

/*
 * Handles the recorder window's buttons, settings controls and window events. A start picks the
 * output file and loads the SDK on the first recording only. It then hands the SDK the codec, the
 * record area, the audio and the watermark, resets the cursor-tracing state and starts the
 * file-size timer. Stop reverses the button states and saves the profile, while pause and resume
 * swap their buttons only when the SDK reports success. The settings handlers keep
 * RecordSizeWidth/RecordSizeHeight, vScreen and the region frame in step. The recording_ flag is
 * what lets stop, pause, resume and the timer act.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using OhSoft.SDK.ScreenCamcoder;

namespace powerRecorder
{
    public partial class PowerRecorderMain : Form
    {
        private static bool? m_IsDebug = default(bool?);
        private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// The DPI scale of the primary screen (1.0 at 96 DPI) and the factor kept for screen
        /// bounds; both are worked out in PowerRecorderMain_Load. win10_ratioX converts the
        /// region's position, which it already reports in pixels.
        /// </summary>
        private double ratioX = 1.0;
        private double semiRatioX = 1.0;
        private double win10_ratioX = 1.0;

        /// <summary>Set to the virtual screen in PowerRecorderMain_Load.</summary>
        private int MAX_WIDHT_RECORDING = int.MaxValue;
        private int MAX_HEIGHT_RECORDING = int.MaxValue;

        /// <summary>
        /// The area recorded last while the cursor is traced, and the lock mark that follows it
        /// while the area glides (kept on no window: its place is in screen pixels).
        /// </summary>
        private RECT curScrollPos;
        private PictureBox imgScollLock = new PictureBox();

        /// <summary>
        /// trackBarVideoQuality_ValueChanged appends the slider value, so a value of 70 shows this
        /// text followed by " 70".
        /// </summary>
        private const string QUALITY_TEXT = "Quality (Low Quality<--->High Quality  )";

        #region record
        private void btnStartRecord_Click(object sender, EventArgs e)
        {
            // A second click while recording does nothing. AuthCheck is not even called then,
            // because the first test short-circuits the second.
            if (recording_ || !AuthCheck())
            {
                return;
            }
            ContainerItem container = (ContainerItem)cbxContainerList.SelectedItem;
            // Null means the save dialog was cancelled, so the SDK is neither loaded nor
            // configured.
            string fileName = GetRecordFileName(container.Ext);
            if (fileName == null)
            {
                return;
            }

            // The SDK is loaded once, at the first start, and LoadSDK fills ScreenCamcoder_
            // through its out parameter. Later recordings reuse that instance.
            if (ScreenCamcoder_ == null)
            {
                Loader_ = new Loader();
                Loader_.LoadSDK(out ScreenCamcoder_, LICENSE_KEY, IntPtr.Zero, new ErrorCallbackPtr(ErrorCallback), rectChangeFunction, null);
            }

            // Each container has its own codec list. Any extension other than "mp4" or "wmv" uses
            // the AVI list.
            ComboBox codecList = container.Ext == "mp4" ? cbxCodecListMp4 : container.Ext == "wmv" ? cbxCodecListWmv : cbxCodecListAvi;
            CodecItem codec = (CodecItem)codecList.SelectedItem;
            ScreenCamcoder_.SetVideoCodec(container.Ext, codec.CodecType, Convert.ToInt32(tbFPS.Value), trackBarVideoQuality.Value);

            // The output size is the record size unless resizing is on. Resize text that does not
            // parse falls back to the record size, and "1280.6" becomes 1281.
            int outWidth = RecordSizeWidth;
            int outHeight = RecordSizeHeight;
            if (!chkSameInputSize.Checked)
            {
                outWidth = ParseOr(tbResizeWidth.Text, RecordSizeWidth);
                outHeight = ParseOr(tbResizeHeight.Text, RecordSizeHeight);
            }
            ScreenCamcoder_.SetRecordRect(recentelyRecordRect, outWidth, outHeight, cursorRec);

            // The "as" cast gives null when no device is selected. Microphone recording is then
            // off whatever the checkbox says, and no device ID is passed.
            RecordMicrophoneDeviceItem microphone = cbxMicrophone.SelectedItem as RecordMicrophoneDeviceItem;
            MicrophoneInputSourceItem inputSource = (MicrophoneInputSourceItem)cbxMicrophoneInputSource.SelectedItem;
            ScreenCamcoder_.SetAudio(chkRecordSystemSound.Checked, chkRecordMicrophone.Checked && microphone != null,
                microphone == null ? null : microphone.DeviceID, inputSource.inputSource);
            // This runs after the SDK is loaded because WaterMarkSettingAll does nothing while
            // ScreenCamcoder_ is null.
            WaterMarkSettingAll();

            // Cursor tracing starts from the area the region frames, and keeps inside the chosen
            // screen less the margin.
            chkCursorTrace_Checked = chkCursorTrace.Checked;
            isShiftKeyDown = false;
            CaretPosMode = false;
            preRect = recentelyRecordRect;
            LockTime = 0;
            vScreen = SelectedScreenRect();
            // The visible screen is narrowed only when tracing, so a plain recording uses the
            // whole chosen screen.
            if (chkCursorTrace_Checked)
            {
                ReFitVScreen();
            }

            // When the SDK refuses to start, vScreen goes back to the whole chosen screen, undoing
            // ReFitVScreen. recording_ and the buttons stay as they were.
            if (!ScreenCamcoder_.StartRecord(fileName))
            {
                vScreen = SelectedScreenRect();
                return;
            }
            gFilename = fileName;
            file_or_folder = fileName;
            // OnTimedEvent measures the time limit from this moment.
            beforeTime = CurrentTimeMillis();
            recording_ = true;

            btnStartRecord.Enabled = false;
            btnStopRecord.Enabled = true;
            btnPause.Enabled = true;
            btnPause.Visible = true;
            btnResume.Visible = false;
            btnOpenFolder.Enabled = false;
            lblRecordFileSize.Visible = true;
            // Opacity 0 keeps the region frame in place but invisible while recording. Stop sets
            // it back to 1.
            powerRecordRegion.Opacity = chkDisplayGuideLine.Checked ? 1.0 : 0.0;
            timer.Start();
        }

        private void btnStopRecord_Click(object sender, EventArgs e)
        {
            if (!recording_)
            {
                return;
            }
            // The timer stops before the SDK does, so OnTimedEvent no longer asks a stopped
            // recorder for its file size.
            timer.Stop();
            ScreenCamcoder_.StopRecord();
            // recording_ is cleared before AudioLabelSetting, so the microphone controls are
            // enabled again.
            recording_ = false;
            AudioLabelSetting();
            CaretPosMode = false;
            lblScrollLockEnable.Visible = false;
            imgScollLock.Visible = false;
            vScreen = SelectedScreenRect();

            btnStartRecord.Enabled = true;
            btnStopRecord.Enabled = false;
            btnPause.Enabled = false;
            btnPause.Visible = true;
            btnResume.Visible = false;
            btnOpenFolder.Enabled = true;
            // btnOpenFolder_Click reads this text to choose between opening the file and opening
            // its folder.
            btnOpenFolder.Text = File.Exists(gFilename) ? OPEN : FOLDER;
            powerRecordRegion.Opacity = 1.0;
            SaveProfile();
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            // The buttons swap only when the SDK reports that the pause worked.
            if (recording_ && ScreenCamcoder_.PauseRecord())
            {
                btnPause.Visible = false;
                btnResume.Visible = true;
                btnResume.Enabled = true;
            }
        }

        private void btnResume_Click(object sender, EventArgs e)
        {
            if (recording_ && ScreenCamcoder_.ResumeRecord())
            {
                btnResume.Visible = false;
                btnPause.Visible = true;
            }
        }

        /// <summary>The region frame asks to resume; it counts only while the recording is paused.</summary>
        private void ResumeListenFunc()
        {
            // isOnResume blocks a second request that comes in while PerformClick is still
            // running.
            if (recording_ && btnResume.Visible && !isOnResume)
            {
                isOnResume = true;
                btnResume.PerformClick();
                isOnResume = false;
            }
        }

        /// <summary>
        /// With the saved folder checked, the file goes there: one fixed file per container
        /// (the one chkFolderColorSetting warns about) or a date-time name. Otherwise the user
        /// picks it; null means cancelled.
        /// </summary>
        private string GetRecordFileName(string ext)
        {
            // The saved folder is used only while it still exists; otherwise the user is asked
            // through the dialog.
            if (chkFolderName.Checked && Directory.Exists(RegHelper.Folder))
            {
                if (RegHelper.FileNameVideo == 1)
                {
                    return RegHelper.Folder + CNativeWin32.SEPA + ext;
                }
                // The name is the current time in yyyyMMdd_HHmmss form, so recordings made in
                // different seconds do not overwrite each other.
                return RegHelper.Folder + CNativeWin32.SEPA + DateTime.Now.ToString("yyyyMMdd_HHmmss") + "." + ext;
            }
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = ext.ToUpper() + " (*." + ext + ")|*." + ext;
                dlg.DefaultExt = ext;
                // "??" replaces only null, so a remembered empty name stays empty.
                dlg.FileName = tbOutputFilename_Text ?? DateTime.Now.ToString("yyyyMMdd_HHmmss");
                if (tbOutputDirectory_Text != "" && Directory.Exists(tbOutputDirectory_Text))
                {
                    dlg.InitialDirectory = tbOutputDirectory_Text;
                }
                // The timer's previous state is kept, so GTimerOn restores it only if it was
                // running before the modal dialog.
                Boolean wasTimerOn = GTimerOff();
                DialogResult result = dlg.ShowDialog(this);
                GTimerOn(wasTimerOn);
                if (result != DialogResult.OK)
                {
                    return null;
                }
                // The chosen folder and name are remembered so the next dialog opens there.
                tbOutputDirectory_Text = Path.GetDirectoryName(dlg.FileName);
                tbOutputFilename_Text = Path.GetFileNameWithoutExtension(dlg.FileName);
                return dlg.FileName;
            }
        }

        /// <summary>Runs every 200 ms while recording: shows the file size and stops at the time limit.</summary>
        private void OnTimedEvent(object sender, EventArgs e)
        {
            if (!recording_)
            {
                return;
            }
            lblRecordFileSize.Text = ScreenCamcoder_.GetRecordFileSize() + " Bytes";
            // The elapsed milliseconds are compared with Hour5. PerformClick stops the recording
            // the same way the Stop button does.
            if (Hour5.TotalMilliseconds <= CurrentTimeMillis() - beforeTime)
            {
                btnStopRecord.PerformClick();
            }
        }

        /// <summary>Scroll Lock turns the caret-follow mode on and off while the cursor is traced.</summary>
        private void globalKeyDown(Keys key)
        {
            // Only while recording with cursor tracing on. Each press flips the mode.
            if (key == Keys.Scroll && recording_ && chkCursorTrace_Checked)
            {
                CaretPosMode = !CaretPosMode;
                savedPosCursorPos = System.Windows.Forms.Cursor.Position;
                if (!CaretPosMode)
                {
                    lblScrollLockEnable.Visible = false;
                }
            }
        }

        /// <summary>The record area of the traced cursor: centred on it, kept inside vScreen.</summary>
        private RECT calcPreRect()
        {
            int w = RecordSizeWidth;
            int h = RecordSizeHeight;
            // For example, with vScreen at 0,0 sized 1920 wide and w = 640: a cursor at x 100
            // gives 100-320 = -220, raised to 0. A cursor at x 1900 gives 1580, lowered to
            // 1920-640 = 1280. ptCursor must hold a value here.
            int left = Math.Max(vScreen.X, Math.Min(ptCursor.Value.X - w / 2, vScreen.X + vScreen.Width - w));
            int top = Math.Max(vScreen.Y, Math.Min(ptCursor.Value.Y - h / 2, vScreen.Y + vScreen.Height - h));
            RECT rect = new RECT();
            rect.Left = left;
            rect.Top = top;
            rect.Right = left + w;
            rect.Bottom = top + h;
            return rect;
        }
        #endregion record

        #region helpers
        /// <summary>The text after the first argument that starts with the name (any case), else the default.</summary>
        private static string getParamValue(string[] args, string name, string defaultValue)
        {
            // The first matching argument wins. For the arguments {"/READY:3000"} and the name
            // "/ready:", the result is "3000".
            foreach (string arg in args)
            {
                if (arg.StartsWith(name, StringComparison.OrdinalIgnoreCase))
                {
                    return arg.Substring(name.Length);
                }
            }
            return defaultValue;
        }

        private Rectangle getRectangleByRatioX(Rectangle rect, double ratio)
        {
            // Each of the four values is scaled on its own. At ratio 1.5, the rectangle 100,100
            // sized 200x100 becomes 150,150 sized 300x150.
            return new Rectangle(ToInt(rect.X * ratio), ToInt(rect.Y * ratio), ToInt(rect.Width * ratio), ToInt(rect.Height * ratio));
        }

        private static int ParseOr(string text, int defaultValue)
        {
            double value;
            // Parsing uses the current culture. Math.Round rounds halves to even, so "2.5" gives
            // 2. A number beyond the int range makes Convert.ToInt32 throw OverflowException.
            return double.TryParse(text, out value) ? Convert.ToInt32(Math.Round(value)) : defaultValue;
        }

        /// <summary>The screen the radio buttons choose: all screens, the primary one or the other one.</summary>
        private Rectangle SelectedScreenRect()
        {
            if (rdo1st.Checked)
            {
                return ScreenPrimaryScreen;
            }
            if (rdo2nd.Checked)
            {
                // The second screen is whichever of AllScreens0 and AllScreens1 is not the primary
                // one.
                return PrimaryScreenIndex == 0 ? AllScreens1 : AllScreens0;
            }
            return SystemInformationVirtualScreen;
        }

        private void MoveRegionToRecordSize()
        {
            // Before loading completes, the size fields are not final, so the region frame is left
            // where it is.
            if (IsLoadCompleted)
            {
                powerRecordRegion.SetSize(recentelyRecordRect.X, recentelyRecordRect.Y, RecordSizeWidth, RecordSizeHeight, ref vScreen);
            }
        }

        private void OutputSizeSetting()
        {
            if (chkSameInputSize.Checked)
            {
                lblOutputSize.Text = RecordSizeWidth + " x " + RecordSizeHeight;
            }
            else
            {
                lblOutputSize.Text = tbResizeWidth.Text + " x " + tbResizeHeight.Text;
            }
        }
        #endregion helpers

        #region settings
        private void rdoScreenAll_CheckedChanged(object sender, EventArgs e)
        {
            ScreenRadioChanged(rdoScreenAll);
        }

        private void rdo1st_CheckedChanged(object sender, EventArgs e)
        {
            isOnrdo1st = rdo1st.Checked;
            ScreenRadioChanged(rdo1st);
        }

        private void rdo2nd_CheckedChanged(object sender, EventArgs e)
        {
            ScreenRadioChanged(rdo2nd);
        }

        private void ScreenRadioChanged(RadioButton rdo)
        {
            // CheckedChanged fires for the button being unchecked too. Testing Checked makes each
            // switch run once, for the newly checked button.
            if (rdo.Checked)
            {
                vScreen = SelectedScreenRect();
                MoveRegionToRecordSize();
            }
        }

        private void cboInputArea_SelectedIndexChanged(object sender, EventArgs e)
        {
            VideoSizeItem vsi = (VideoSizeItem)cboInputArea.SelectedItem;
            // Index 0 is skipped: choosing the first entry sets no size.
            if (vsi != null && 0 < cboInputArea.SelectedIndex)
            {
                RecordSizeWidth = vsi.Width;
                RecordSizeHeight = vsi.Height;
                txtInputWidth.Text = "" + RecordSizeWidth;
                txtInputHeight.Text = "" + RecordSizeHeight;
                MoveRegionToRecordSize();
                OutputSizeSetting();
            }
        }

        private void txtInputWidth_TextChanged(object sender, EventArgs e)
        {
            if (IsLoadCompleted)
            {
                // Text that does not parse keeps the previous size, so typing a partial value does
                // not reset it.
                RecordSizeWidth = ParseOr(txtInputWidth.Text, RecordSizeWidth);
                OutputSizeSetting();
            }
        }

        private void txtInputHeight_TextChanged(object sender, EventArgs e)
        {
            if (IsLoadCompleted)
            {
                RecordSizeHeight = ParseOr(txtInputHeight.Text, RecordSizeHeight);
                OutputSizeSetting();
            }
        }

        private void txtInputWidth_Leave(object sender, EventArgs e)
        {
            // On leaving, the box shows the size actually kept, and only then does the region
            // frame move. It does not move on each keystroke.
            txtInputWidth.Text = "" + RecordSizeWidth;
            MoveRegionToRecordSize();
        }

        private void txtInputHeight_Leave(object sender, EventArgs e)
        {
            txtInputHeight.Text = "" + RecordSizeHeight;
            MoveRegionToRecordSize();
        }

        private void chkSameInputSize_CheckedChanged(object sender, EventArgs e)
        {
            bool resize = !chkSameInputSize.Checked;
            cbxResizePreset.Enabled = resize;
            tbResizeWidth.Enabled = resize;
            tbResizeHeight.Enabled = resize;
            OutputSizeSetting();
        }

        private void cbxResizePreset_SelectedIndexChanged(object sender, EventArgs e)
        {
            VideoSizeItem vsi = (VideoSizeItem)cbxResizePreset.SelectedItem;
            // Setting the two boxes fires their TextChanged handlers, which refresh the
            // output-size label.
            if (vsi != null && 0 < cbxResizePreset.SelectedIndex)
            {
                tbResizeWidth.Text = "" + vsi.Width;
                tbResizeHeight.Text = "" + vsi.Height;
            }
        }

        private void tbResizeWidth_TextChanged(object sender, EventArgs e)
        {
            OutputSizeSetting();
        }

        private void tbResizeHeight_TextChanged(object sender, EventArgs e)
        {
            OutputSizeSetting();
        }

        // The start of a recording and SaveProfile read both boxes themselves.
        private void tbFPS_ValueChanged(object sender, EventArgs e)
        {
        }

        private void spnMarginInput_ValueChanged(object sender, EventArgs e)
        {
        }

        private void chkCursorTrace_CheckedChanged(object sender, EventArgs e)
        {
            // globalKeyDown reads the field, not the checkbox. The margin can be edited only while
            // tracing is on.
            chkCursorTrace_Checked = chkCursorTrace.Checked;
            lblMarginInput.Enabled = chkCursorTrace.Checked;
            spnMarginInput.Enabled = chkCursorTrace.Checked;
        }

        private void chkDisplayGuideLine_CheckedChanged(object sender, EventArgs e)
        {
            // Outside a recording the frame stays fully visible; the start reads the box again.
            if (recording_)
            {
                powerRecordRegion.Opacity = chkDisplayGuideLine.Checked ? 1.0 : 0.0;
            }
        }

        private void rdoMP4_CheckedChanged(object sender, EventArgs e)
        {
            ContainerRadioChanged(rdoMP4, "mp4");
        }

        private void rdoWMV_CheckedChanged(object sender, EventArgs e)
        {
            ContainerRadioChanged(rdoWMV, "wmv");
        }

        private void rdoAVI_CheckedChanged(object sender, EventArgs e)
        {
            ContainerRadioChanged(rdoAVI, "avi");
        }

        /// <summary>A container radio button selects the same container in the list.</summary>
        private void ContainerRadioChanged(RadioButton rdo, string ext)
        {
            // Setting SelectedIndex fires cbxContainerList_SelectedIndexChanged, which rebuilds
            // the codec list. The first container with a matching extension is chosen.
            if (rdo.Checked)
            {
                for (int i = 0; i < cbxContainerList.Items.Count; i++)
                {
                    if (((ContainerItem)cbxContainerList.Items[i]).Ext == ext)
                    {
                        cbxContainerList.SelectedIndex = i;
                        break;
                    }
                }
            }
        }

        private void cbxContainerList_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListCodecItems();
            chkFolderColorSetting();
        }

        private void trackBarVideoQuality_ValueChanged(object sender, EventArgs e)
        {
            lblVideoQuality.Text = QUALITY_TEXT + " " + trackBarVideoQuality.Value;
        }

        /// <summary>
        /// The codec, audio and watermark settings sit outside the form in the designer; the
        /// selected tab takes its group.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            GroupBox grp = null;
            if (tabControl1.SelectedTab == tpCodec)
            {
                grp = grpCodec;
            }
            else if (tabControl1.SelectedTab == tpAudio)
            {
                grp = grpAudio;
            }
            else if (tabControl1.SelectedTab == tpWatermark)
            {
                grp = grpTabWatermark;
            }
            // The group is moved only when it is not already on the selected tab, and it is always
            // placed at 25,15.
            if (grp != null && grp.Parent != tabControl1.SelectedTab)
            {
                tabControl1.SelectedTab.Controls.Add(grp);
                grp.Location = new Point(25, 15);
            }
        }

        /// <summary>Without a microphone device the microphone settings are off; while recording all are locked.</summary>
        private void AudioLabelSetting()
        {
            bool hasMicrophone = 0 < cbxMicrophone.Items.Count;
            if (!hasMicrophone)
            {
                // With no device, the box is unchecked, so the next start does not ask for
                // microphone sound.
                chkRecordMicrophone.Checked = false;
            }
            label1.Enabled = hasMicrophone;
            chkRecordMicrophone.Enabled = hasMicrophone && !recording_;
            cbxMicrophone.Enabled = hasMicrophone && !recording_;
            cbxMicrophoneInputSource.Enabled = hasMicrophone && !recording_;
        }

        private void btnWatermarkBrowser_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Image (*.png;*.bmp;*.jpg;*.gif)|*.png;*.bmp;*.jpg;*.jpeg;*.gif";
                Boolean wasTimerOn = GTimerOff();
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    tbWatermarkPath.Text = dlg.FileName;
                }
                GTimerOn(wasTimerOn);
            }
        }

        /// <summary>Hands the watermark on to the SDK when one is loaded: none unless it is used and its file exists.</summary>
        private void WaterMarkSettingAll()
        {
            if (ScreenCamcoder_ == null)
            {
                return;
            }
            if (chkUseWatermark.Checked && File.Exists(tbWatermarkPath.Text))
            {
                // Opacity text that does not parse falls back to 100, and margin text that does
                // not parse falls back to 0.
                ScreenCamcoder_.SetWatermark(tbWatermarkPath.Text, WatermarkLocationChecked(),
                    ParseOr(tbWatermarkOpacity.Text, 100), ParseOr(tbLeftRightMargins.Text, 0), ParseOr(tbTopBottomMargins.Text, 0));
            }
            else
            {
                ScreenCamcoder_.SetWatermark(null, 0, 0, 0, 0);
            }
        }

        /// <summary>The checked position, 1 to 9 from the top left to the bottom right.</summary>
        private int WatermarkLocationChecked()
        {
            RadioButton[] positions = { rbWatermakrLeftTop, rbWatermarkTopHCenter, rbWatermakrRightTop,
                rbWatermakrLeftVCenter, rbWatermarkCenter, rbWatermarkRightVCenter,
                rbWatermarkLeftBottom, rbWatermarkBottomHCenter, rbWatermarkRightBottom };
            // When no button is checked, FindIndex gives -1, so the result is 0. The centre button
            // is index 4, so it gives 5.
            return Array.FindIndex(positions, rb => rb.Checked) + 1;
        }
        #endregion settings

        #region window
        /// <summary>
        /// The first activation: hides Resume until a pause, adds the title suffix of the command
        /// line, and with /autostart: waits the /ready: time before the start.
        /// </summary>
        private void PowerRecorderMain_Activated(object sender, EventArgs e)
        {
            // Activated fires each time the window gains focus. A non-null timer_start_record
            // marks that the first activation has already been handled.
            if (timer_start_record == null)
            {
                firstWidth = Width;
                firstHeight = Height;
                btnResume.Visible = false;
                Text += strTitle;
                timer_start_record = new System.Windows.Forms.Timer();
                // Interval must be at least 1, so a ready time of 0 or less waits 1 ms.
                timer_start_record.Interval = Math.Max(1, readMilisec);
                timer_start_record.Tick += timer_start_record_Tick;
                timer_topmost.Start();
                if (autoStart)
                {
                    timer_start_record.Start();
                }
            }
        }

        private void timer_start_record_Tick(object sender, EventArgs e)
        {
            // Stopped on its first tick, so it acts once. It then runs the visible-change handler
            // with isFirst cleared.
            timer_start_record.Stop();
            isFirst = false;
            PowerRecorderMain_VisibleChanged(this, EventArgs.Empty);
        }

        private void PowerRecorderMain_Deactivate(object sender, EventArgs e)
        {
            Console_WriteLine("PowerRecorderMain_Deactivate" + DateTime.Now.ToString());
        }

        private void PowerRecorderMain_MinimumSizeChanged(object sender, EventArgs e)
        {
            Console_WriteLine("PowerRecorderMain_MinimumSizeChanged" + DateTime.Now.ToString());
        }

        /// <summary>A minimized window stops pulling itself to the front; restored, it does again.</summary>
        private void PowerRecorderMain_Resize(object sender, EventArgs e)
        {
            // Resize can fire before the timer exists.
            if (timer_topmost == null)
            {
                return;
            }
            if (WindowState == FormWindowState.Minimized)
            {
                timer_topmost.Stop();
            }
            else if (WindowState == FormWindowState.Normal && timer_start_record != null)
            {
                timer_topmost.Start();
            }
        }

        private void btnOpenFolder_Click(object sender, EventArgs e)
        {
            // The file is opened when the button reads OPEN and the file exists. Otherwise the
            // last file's folder is opened, or the saved folder if there is no last file.
            string target = btnOpenFolder.Text == OPEN && File.Exists(file_or_folder) ? file_or_folder
                : !string.IsNullOrEmpty(file_or_folder) ? Path.GetDirectoryName(file_or_folder)
                : RegHelper.Folder;
            // The target is opened only if it exists as a file or a folder; Process.Start then
            // opens it through the shell.
            if (!string.IsNullOrEmpty(target) && (File.Exists(target) || Directory.Exists(target)))
            {
                Process.Start(target);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>A running recording is stopped (and so saved); the settings and the area's place are kept.</summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (recording_)
            {
                // Stopping first saves the recording, so SaveProfile below runs with recording_
                // already false.
                btnStopRecord.PerformClick();
            }
            SaveProfile();
            RegHelper.posX = recentelyRecordRect.X;
            RegHelper.posY = recentelyRecordRect.Y;
            timer.Stop();
            timer_topmost.Stop();
            // The region's timer is stopped before the region window is closed.
            powerRecordRegion.setTimerOff();
            powerRecordRegion.Close();
        }
        #endregion window
    }
}

namespace powerRecorder
{
	partial class PowerRecorderMain
	{
		private void InitializeComponent()
		{
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(PowerRecorderMain));
            this.btnStartRecord = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rdoAVI = new System.Windows.Forms.RadioButton();
            this.rdoWMV = new System.Windows.Forms.RadioButton();
            this.rdoMP4 = new System.Windows.Forms.RadioButton();
            this.lblFPS = new System.Windows.Forms.Label();
            this.tbFPS = new System.Windows.Forms.NumericUpDown();
            this.btnStopRecord = new System.Windows.Forms.Button();
            this.btnPause = new System.Windows.Forms.Button();
            this.btnResume = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpVideo = new System.Windows.Forms.TabPage();
            this.chkFolderName = new System.Windows.Forms.CheckBox();
            this.chkDisplayGuideLine = new System.Windows.Forms.CheckBox();
            this.chkCursorTrace = new System.Windows.Forms.CheckBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.lblMarginInput = new System.Windows.Forms.Label();
            this.spnMarginInput = new System.Windows.Forms.NumericUpDown();
            this.rdo2nd = new System.Windows.Forms.RadioButton();
            this.rdo1st = new System.Windows.Forms.RadioButton();
            this.rdoScreenAll = new System.Windows.Forms.RadioButton();
            this.grpInputVideoSize = new System.Windows.Forms.GroupBox();
            this.txtInputHeight = new powerRecorder.NumericTextBox();
            this.txtInputWidth = new powerRecorder.NumericTextBox();
            this.lblInputHeight = new System.Windows.Forms.Label();
            this.lblInputWidth = new System.Windows.Forms.Label();
            this.cboInputArea = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.lblOutputSize = new System.Windows.Forms.Label();
            this.chkSameInputSize = new System.Windows.Forms.CheckBox();
            this.cbxResizePreset = new System.Windows.Forms.ComboBox();
            this.tbResizeHeight = new powerRecorder.NumericTextBox();
            this.lblResizeHeight = new System.Windows.Forms.Label();
            this.tbResizeWidth = new powerRecorder.NumericTextBox();
            this.lblResizeWidth = new System.Windows.Forms.Label();
            this.tpCodec = new System.Windows.Forms.TabPage();
            this.tpAudio = new System.Windows.Forms.TabPage();
            this.tpWatermark = new System.Windows.Forms.TabPage();
            this.lblRecordFileSize = new System.Windows.Forms.Label();
            this.btnOpenFolder = new System.Windows.Forms.Button();
            this.lblBuildNO = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpTabWatermark = new System.Windows.Forms.GroupBox();
            this.lbWatermarkHeight = new System.Windows.Forms.Label();
            this.lbWatermarkWidth = new System.Windows.Forms.Label();
            this.btnWatermarkBrowser = new System.Windows.Forms.Button();
            this.tbTopBottomMargins = new powerRecorder.NumericTextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbLeftRightMargins = new powerRecorder.NumericTextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbWatermarkOpacity = new powerRecorder.NumericTextBox();
            this.lblWatermarkOpacity = new System.Windows.Forms.Label();
            this.tbWatermarkPath = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.chkUseWatermark = new System.Windows.Forms.CheckBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.rbWatermarkRightBottom = new System.Windows.Forms.RadioButton();
            this.rbWatermarkBottomHCenter = new System.Windows.Forms.RadioButton();
            this.rbWatermarkLeftBottom = new System.Windows.Forms.RadioButton();
            this.rbWatermarkRightVCenter = new System.Windows.Forms.RadioButton();
            this.rbWatermarkCenter = new System.Windows.Forms.RadioButton();
            this.rbWatermakrLeftVCenter = new System.Windows.Forms.RadioButton();
            this.rbWatermakrRightTop = new System.Windows.Forms.RadioButton();
            this.rbWatermarkTopHCenter = new System.Windows.Forms.RadioButton();
            this.rbWatermakrLeftTop = new System.Windows.Forms.RadioButton();
            this.grpAudio = new System.Windows.Forms.GroupBox();
            this.cbxMicrophoneInputSource = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkRecordMicrophone = new System.Windows.Forms.CheckBox();
            this.chkRecordSystemSound = new System.Windows.Forms.CheckBox();
            this.cbxMicrophone = new System.Windows.Forms.ComboBox();
            this.grpCodec = new System.Windows.Forms.GroupBox();
            this.cbxCodecListAvi = new System.Windows.Forms.ComboBox();
            this.cbxCodecListWmv = new System.Windows.Forms.ComboBox();
            this.cbxCodecListMp4 = new System.Windows.Forms.ComboBox();
            this.trackBarVideoQuality = new System.Windows.Forms.TrackBar();
            this.lblVideoQuality = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbxContainerList = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.wpfHostPanel = new System.Windows.Forms.Panel();
            this.lblScrollLockEnable = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbFPS)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tpVideo.SuspendLayout();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spnMarginInput)).BeginInit();
            this.grpInputVideoSize.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.grpTabWatermark.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.grpAudio.SuspendLayout();
            this.grpCodec.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVideoQuality)).BeginInit();
            this.SuspendLayout();
            // 
            // btnStartRecord
            // 
            this.btnStartRecord.BackColor = global::System.Drawing.Color.FromArgb(255, MIN_HEIGHT_RECORDING, MIN_HEIGHT_RECORDING);
            this.btnStartRecord.Location = new global::System.Drawing.Point(2, 55);
            this.btnStartRecord.Name = "btnStartRecord";
            this.btnStartRecord.Size = new global::System.Drawing.Size(128, 45);
            this.btnStartRecord.TabIndex = 0;
            this.btnStartRecord.Text = "Start Record";
            this.btnStartRecord.UseVisualStyleBackColor = false;
            this.btnStartRecord.Click += new global::System.EventHandler(this.btnStartRecord_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rdoAVI);
            this.groupBox1.Controls.Add(this.rdoWMV);
            this.groupBox1.Controls.Add(this.rdoMP4);
            this.groupBox1.Controls.Add(this.lblFPS);
            this.groupBox1.Controls.Add(this.tbFPS);
            this.groupBox1.Location = new global::System.Drawing.Point(2, -7);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new global::System.Drawing.Size(537, 57);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // rdoAVI
            // 
            this.rdoAVI.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rdoAVI.Location = new global::System.Drawing.Point(298, 23);
            this.rdoAVI.Name = "rdoAVI";
            this.rdoAVI.Size = new global::System.Drawing.Size(89, 20);
            this.rdoAVI.TabIndex = 4;
            this.rdoAVI.Text = "AVI";
            this.rdoAVI.UseVisualStyleBackColor = true;
            this.rdoAVI.CheckedChanged += new global::System.EventHandler(this.rdoAVI_CheckedChanged);
            // 
            // rdoWMV
            // 
            this.rdoWMV.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rdoWMV.Location = new global::System.Drawing.Point(158, 23);
            this.rdoWMV.Name = "rdoWMV";
            this.rdoWMV.Size = new global::System.Drawing.Size(105, 20);
            this.rdoWMV.TabIndex = 3;
            this.rdoWMV.Text = "WMV";
            this.rdoWMV.UseVisualStyleBackColor = true;
            this.rdoWMV.CheckedChanged += new global::System.EventHandler(this.rdoWMV_CheckedChanged);
            // 
            // rdoMP4
            // 
            this.rdoMP4.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rdoMP4.Location = new global::System.Drawing.Point(27, 23);
            this.rdoMP4.Name = "rdoMP4";
            this.rdoMP4.Size = new global::System.Drawing.Size(101, 20);
            this.rdoMP4.TabIndex = 2;
            this.rdoMP4.Text = "MP4";
            this.rdoMP4.UseVisualStyleBackColor = true;
            this.rdoMP4.CheckedChanged += new global::System.EventHandler(this.rdoMP4_CheckedChanged);
            // 
            // lblFPS
            // 
            this.lblFPS.AutoSize = true;
            this.lblFPS.Location = new global::System.Drawing.Point(490, 27);
            this.lblFPS.Name = "lblFPS";
            this.lblFPS.Size = new global::System.Drawing.Size(28, 12);
            this.lblFPS.TabIndex = 1;
            this.lblFPS.Text = "FPS";
            // 
            // tbFPS
            // 
            this.tbFPS.Font = new global::System.Drawing.Font("굴림", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.tbFPS.Location = new global::System.Drawing.Point(410, 20);
            this.tbFPS.Name = "tbFPS";
            this.tbFPS.Size = new global::System.Drawing.Size(69, 22);
            this.tbFPS.TabIndex = 0;
            this.tbFPS.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.tbFPS.ValueChanged += new global::System.EventHandler(this.tbFPS_ValueChanged);
            // 
            // btnStopRecord
            // 
            this.btnStopRecord.BackColor = global::System.Drawing.Color.FromArgb(192, 192, 255);
            this.btnStopRecord.Location = new global::System.Drawing.Point(137, 55);
            this.btnStopRecord.Name = "btnStopRecord";
            this.btnStopRecord.Size = new global::System.Drawing.Size(128, 45);
            this.btnStopRecord.TabIndex = 2;
            this.btnStopRecord.Text = "Stop Record";
            this.btnStopRecord.UseVisualStyleBackColor = false;
            this.btnStopRecord.Click += new global::System.EventHandler(this.btnStopRecord_Click);
            // 
            // btnPause
            // 
            this.btnPause.ForeColor = global::System.Drawing.Color.Blue;
            this.btnPause.Location = new global::System.Drawing.Point(273, 55);
            this.btnPause.Name = "btnPause";
            this.btnPause.Size = new global::System.Drawing.Size(128, 45);
            this.btnPause.TabIndex = 3;
            this.btnPause.Text = "Pause";
            this.btnPause.UseVisualStyleBackColor = true;
            this.btnPause.Click += new global::System.EventHandler(this.btnPause_Click);
            // 
            // btnResume
            // 
            this.btnResume.ForeColor = global::System.Drawing.Color.Red;
            this.btnResume.Location = new global::System.Drawing.Point(273, 55);
            this.btnResume.Name = "btnResume";
            this.btnResume.Size = new global::System.Drawing.Size(128, 45);
            this.btnResume.TabIndex = 4;
            this.btnResume.Text = "Resume";
            this.btnResume.UseVisualStyleBackColor = true;
            this.btnResume.Click += new global::System.EventHandler(this.btnResume_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpVideo);
            this.tabControl1.Controls.Add(this.tpCodec);
            this.tabControl1.Controls.Add(this.tpAudio);
            this.tabControl1.Controls.Add(this.tpWatermark);
            this.tabControl1.Location = new global::System.Drawing.Point(2, 110);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new global::System.Drawing.Size(537, 362);
            this.tabControl1.TabIndex = 13;
            this.tabControl1.SelectedIndexChanged += new global::System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tpVideo
            // 
            this.tpVideo.Controls.Add(this.chkFolderName);
            this.tpVideo.Controls.Add(this.chkDisplayGuideLine);
            this.tpVideo.Controls.Add(this.chkCursorTrace);
            this.tpVideo.Controls.Add(this.groupBox7);
            this.tpVideo.Controls.Add(this.grpInputVideoSize);
            this.tpVideo.Controls.Add(this.groupBox4);
            this.tpVideo.Location = new global::System.Drawing.Point(4, 22);
            this.tpVideo.Name = "tpVideo";
            this.tpVideo.Padding = new global::System.Windows.Forms.Padding(3);
            this.tpVideo.Size = new global::System.Drawing.Size(529, 336);
            this.tpVideo.TabIndex = 2;
            this.tpVideo.Text = " Video Settings ";
            this.tpVideo.UseVisualStyleBackColor = true;
            // 
            // chkFolderName
            // 
            this.chkFolderName.AutoSize = true;
            this.chkFolderName.Location = new global::System.Drawing.Point(22, 297);
            this.chkFolderName.Name = "chkFolderName";
            this.chkFolderName.Size = new global::System.Drawing.Size(86, 16);
            this.chkFolderName.TabIndex = 5;
            this.chkFolderName.Text = "checkBox1";
            this.chkFolderName.UseVisualStyleBackColor = true;
            // 
            // chkDisplayGuideLine
            // 
            this.chkDisplayGuideLine.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.chkDisplayGuideLine.Location = new global::System.Drawing.Point(22, 267);
            this.chkDisplayGuideLine.Name = "chkDisplayGuideLine";
            this.chkDisplayGuideLine.Size = new global::System.Drawing.Size(453, 20);
            this.chkDisplayGuideLine.TabIndex = 4;
            this.chkDisplayGuideLine.Text = "Display the guideline during screen record";
            this.chkDisplayGuideLine.UseVisualStyleBackColor = true;
            this.chkDisplayGuideLine.CheckedChanged += new global::System.EventHandler(this.chkDisplayGuideLine_CheckedChanged);
            // 
            // chkCursorTrace
            // 
            this.chkCursorTrace.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.chkCursorTrace.Location = new global::System.Drawing.Point(22, 240);
            this.chkCursorTrace.Name = "chkCursorTrace";
            this.chkCursorTrace.Size = new global::System.Drawing.Size(453, 20);
            this.chkCursorTrace.TabIndex = 3;
            this.chkCursorTrace.Text = "Cursor trace";
            this.chkCursorTrace.UseVisualStyleBackColor = true;
            this.chkCursorTrace.CheckedChanged += new global::System.EventHandler(this.chkCursorTrace_CheckedChanged);
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.lblMarginInput);
            this.groupBox7.Controls.Add(this.spnMarginInput);
            this.groupBox7.Controls.Add(this.rdo2nd);
            this.groupBox7.Controls.Add(this.rdo1st);
            this.groupBox7.Controls.Add(this.rdoScreenAll);
            this.groupBox7.Location = new global::System.Drawing.Point(7, 20);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new global::System.Drawing.Size(253, 78);
            this.groupBox7.TabIndex = 2;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Input Screen";
            // 
            // lblMarginInput
            // 
            this.lblMarginInput.AutoSize = true;
            this.lblMarginInput.Location = new global::System.Drawing.Point(132, 25);
            this.lblMarginInput.Name = "lblMarginInput";
            this.lblMarginInput.Size = new global::System.Drawing.Size(44, 12);
            this.lblMarginInput.TabIndex = 4;
            this.lblMarginInput.Text = "Margin";
            // 
            // spnMarginInput
            // 
            this.spnMarginInput.Font = new global::System.Drawing.Font("굴림", 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.spnMarginInput.Location = new global::System.Drawing.Point(178, 20);
            this.spnMarginInput.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.spnMarginInput.Name = "spnMarginInput";
            this.spnMarginInput.Size = new global::System.Drawing.Size(69, 22);
            this.spnMarginInput.TabIndex = 3;
            this.spnMarginInput.ValueChanged += new global::System.EventHandler(this.spnMarginInput_ValueChanged);
            // 
            // rdo2nd
            // 
            this.rdo2nd.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rdo2nd.Location = new global::System.Drawing.Point(125, 50);
            this.rdo2nd.Name = "rdo2nd";
            this.rdo2nd.Size = new global::System.Drawing.Size(118, 20);
            this.rdo2nd.TabIndex = 2;
            this.rdo2nd.TabStop = true;
            this.rdo2nd.Text = "2nd";
            this.rdo2nd.UseVisualStyleBackColor = true;
            this.rdo2nd.CheckedChanged += new global::System.EventHandler(this.rdo2nd_CheckedChanged);
            // 
            // rdo1st
            // 
            this.rdo1st.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rdo1st.Location = new global::System.Drawing.Point(17, 48);
            this.rdo1st.Name = "rdo1st";
            this.rdo1st.Size = new global::System.Drawing.Size(100, 20);
            this.rdo1st.TabIndex = 1;
            this.rdo1st.TabStop = true;
            this.rdo1st.Text = "1st";
            this.rdo1st.UseVisualStyleBackColor = true;
            this.rdo1st.CheckedChanged += new global::System.EventHandler(this.rdo1st_CheckedChanged);
            // 
            // rdoScreenAll
            // 
            this.rdoScreenAll.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rdoScreenAll.Location = new global::System.Drawing.Point(17, 22);
            this.rdoScreenAll.Name = "rdoScreenAll";
            this.rdoScreenAll.Size = new global::System.Drawing.Size(112, 20);
            this.rdoScreenAll.TabIndex = 0;
            this.rdoScreenAll.TabStop = true;
            this.rdoScreenAll.Text = "All Screen";
            this.rdoScreenAll.UseVisualStyleBackColor = true;
            this.rdoScreenAll.CheckedChanged += new global::System.EventHandler(this.rdoScreenAll_CheckedChanged);
            // 
            // grpInputVideoSize
            // 
            this.grpInputVideoSize.Controls.Add(this.txtInputHeight);
            this.grpInputVideoSize.Controls.Add(this.txtInputWidth);
            this.grpInputVideoSize.Controls.Add(this.lblInputHeight);
            this.grpInputVideoSize.Controls.Add(this.lblInputWidth);
            this.grpInputVideoSize.Controls.Add(this.cboInputArea);
            this.grpInputVideoSize.Location = new global::System.Drawing.Point(8, 106);
            this.grpInputVideoSize.Name = "grpInputVideoSize";
            this.grpInputVideoSize.Size = new global::System.Drawing.Size(252, 122);
            this.grpInputVideoSize.TabIndex = 1;
            this.grpInputVideoSize.TabStop = false;
            this.grpInputVideoSize.Text = "Input Area";
            // 
            // txtInputHeight
            // 
            this.txtInputHeight.AllowSpace = false;
            this.txtInputHeight.Location = new global::System.Drawing.Point(140, 80);
            this.txtInputHeight.MaxValue = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.txtInputHeight.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtInputHeight.Name = "txtInputHeight";
            this.txtInputHeight.Size = new global::System.Drawing.Size(102, 21);
            this.txtInputHeight.TabIndex = 7;
            this.txtInputHeight.Text = "2147483647";
            this.txtInputHeight.Visible = false;
            this.txtInputHeight.TextChanged += new global::System.EventHandler(this.txtInputHeight_TextChanged);
            this.txtInputHeight.Leave += new global::System.EventHandler(this.txtInputHeight_Leave);
            // 
            // txtInputWidth
            // 
            this.txtInputWidth.AllowSpace = false;
            this.txtInputWidth.Location = new global::System.Drawing.Point(140, 48);
            this.txtInputWidth.MaxValue = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.txtInputWidth.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtInputWidth.Name = "txtInputWidth";
            this.txtInputWidth.Size = new global::System.Drawing.Size(102, 21);
            this.txtInputWidth.TabIndex = 6;
            this.txtInputWidth.Text = "2147483647";
            this.txtInputWidth.Visible = false;
            this.txtInputWidth.TextChanged += new global::System.EventHandler(this.txtInputWidth_TextChanged);
            this.txtInputWidth.Leave += new global::System.EventHandler(this.txtInputWidth_Leave);
            // 
            // lblInputHeight
            // 
            this.lblInputHeight.AutoSize = true;
            this.lblInputHeight.Location = new global::System.Drawing.Point(22, 83);
            this.lblInputHeight.Name = "lblInputHeight";
            this.lblInputHeight.Size = new global::System.Drawing.Size(75, 12);
            this.lblInputHeight.TabIndex = 5;
            this.lblInputHeight.Text = "Input Height:";
            // 
            // lblInputWidth
            // 
            this.lblInputWidth.AutoSize = true;
            this.lblInputWidth.Location = new global::System.Drawing.Point(22, 57);
            this.lblInputWidth.Name = "lblInputWidth";
            this.lblInputWidth.Size = new global::System.Drawing.Size(70, 12);
            this.lblInputWidth.TabIndex = 4;
            this.lblInputWidth.Text = "Input Width:";
            // 
            // cboInputArea
            // 
            this.cboInputArea.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInputArea.FormattingEnabled = true;
            this.cboInputArea.Location = new global::System.Drawing.Point(7, 20);
            this.cboInputArea.Name = "cboInputArea";
            this.cboInputArea.Size = new global::System.Drawing.Size(236, 20);
            this.cboInputArea.TabIndex = 3;
            this.cboInputArea.SelectedIndexChanged += new global::System.EventHandler(this.cboInputArea_SelectedIndexChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.lblOutputSize);
            this.groupBox4.Controls.Add(this.chkSameInputSize);
            this.groupBox4.Controls.Add(this.cbxResizePreset);
            this.groupBox4.Controls.Add(this.tbResizeHeight);
            this.groupBox4.Controls.Add(this.lblResizeHeight);
            this.groupBox4.Controls.Add(this.tbResizeWidth);
            this.groupBox4.Controls.Add(this.lblResizeWidth);
            this.groupBox4.Location = new global::System.Drawing.Point(265, 20);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new global::System.Drawing.Size(255, 208);
            this.groupBox4.TabIndex = 0;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Output Video Size";
            // 
            // lblOutputSize
            // 
            this.lblOutputSize.AutoSize = true;
            this.lblOutputSize.Location = new global::System.Drawing.Point(22, 82);
            this.lblOutputSize.Name = "lblOutputSize";
            this.lblOutputSize.Size = new global::System.Drawing.Size(79, 12);
            this.lblOutputSize.TabIndex = 7;
            this.lblOutputSize.Text = "lblOutputSize";
            // 
            // chkSameInputSize
            // 
            this.chkSameInputSize.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.chkSameInputSize.Location = new global::System.Drawing.Point(18, 50);
            this.chkSameInputSize.Name = "chkSameInputSize";
            this.chkSameInputSize.Size = new global::System.Drawing.Size(231, 20);
            this.chkSameInputSize.TabIndex = 6;
            this.chkSameInputSize.Text = "Equal with input size";
            this.chkSameInputSize.UseVisualStyleBackColor = true;
            this.chkSameInputSize.CheckedChanged += new global::System.EventHandler(this.chkSameInputSize_CheckedChanged);
            // 
            // cbxResizePreset
            // 
            this.cbxResizePreset.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxResizePreset.FormattingEnabled = true;
            this.cbxResizePreset.Location = new global::System.Drawing.Point(7, 107);
            this.cbxResizePreset.Name = "cbxResizePreset";
            this.cbxResizePreset.Size = new global::System.Drawing.Size(239, 20);
            this.cbxResizePreset.TabIndex = 5;
            this.cbxResizePreset.SelectedIndexChanged += new global::System.EventHandler(this.cbxResizePreset_SelectedIndexChanged);
            // 
            // tbResizeHeight
            // 
            this.tbResizeHeight.AllowSpace = false;
            this.tbResizeHeight.Location = new global::System.Drawing.Point(140, 167);
            this.tbResizeHeight.MaxValue = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.tbResizeHeight.MinValue = new decimal(new int[] {
            240,
            0,
            0,
            0});
            this.tbResizeHeight.Name = "tbResizeHeight";
            this.tbResizeHeight.Size = new global::System.Drawing.Size(106, 21);
            this.tbResizeHeight.TabIndex = 4;
            this.tbResizeHeight.Text = "0";
            this.tbResizeHeight.TextChanged += new global::System.EventHandler(this.tbResizeHeight_TextChanged);
            // 
            // lblResizeHeight
            // 
            this.lblResizeHeight.AutoSize = true;
            this.lblResizeHeight.Location = new global::System.Drawing.Point(17, 170);
            this.lblResizeHeight.Name = "lblResizeHeight";
            this.lblResizeHeight.Size = new global::System.Drawing.Size(87, 12);
            this.lblResizeHeight.TabIndex = 3;
            this.lblResizeHeight.Text = "Resize Height:";
            // 
            // tbResizeWidth
            // 
            this.tbResizeWidth.AllowSpace = false;
            this.tbResizeWidth.Location = new global::System.Drawing.Point(140, 137);
            this.tbResizeWidth.MaxValue = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.tbResizeWidth.MinValue = new decimal(new int[] {
            320,
            0,
            0,
            0});
            this.tbResizeWidth.Name = "tbResizeWidth";
            this.tbResizeWidth.Size = new global::System.Drawing.Size(106, 21);
            this.tbResizeWidth.TabIndex = 2;
            this.tbResizeWidth.Text = "0";
            this.tbResizeWidth.TextChanged += new global::System.EventHandler(this.tbResizeWidth_TextChanged);
            // 
            // lblResizeWidth
            // 
            this.lblResizeWidth.AutoSize = true;
            this.lblResizeWidth.Location = new global::System.Drawing.Point(17, 143);
            this.lblResizeWidth.Name = "lblResizeWidth";
            this.lblResizeWidth.Size = new global::System.Drawing.Size(82, 12);
            this.lblResizeWidth.TabIndex = 0;
            this.lblResizeWidth.Text = "Resize Width:";
            // 
            // tpCodec
            // 
            this.tpCodec.BackColor = global::System.Drawing.SystemColors.Control;
            this.tpCodec.Location = new global::System.Drawing.Point(4, 22);
            this.tpCodec.Name = "tpCodec";
            this.tpCodec.Padding = new global::System.Windows.Forms.Padding(3);
            this.tpCodec.Size = new global::System.Drawing.Size(529, 301);
            this.tpCodec.TabIndex = 0;
            this.tpCodec.Text = "     Codec     ";
            // 
            // tpAudio
            // 
            this.tpAudio.Location = new global::System.Drawing.Point(4, 22);
            this.tpAudio.Name = "tpAudio";
            this.tpAudio.Padding = new global::System.Windows.Forms.Padding(3);
            this.tpAudio.Size = new global::System.Drawing.Size(529, 301);
            this.tpAudio.TabIndex = 1;
            this.tpAudio.Text = "      Audio      ";
            this.tpAudio.UseVisualStyleBackColor = true;
            // 
            // tpWatermark
            // 
            this.tpWatermark.Location = new global::System.Drawing.Point(4, 22);
            this.tpWatermark.Name = "tpWatermark";
            this.tpWatermark.Padding = new global::System.Windows.Forms.Padding(3);
            this.tpWatermark.Size = new global::System.Drawing.Size(529, 301);
            this.tpWatermark.TabIndex = 3;
            this.tpWatermark.Text = "   Watermark   ";
            this.tpWatermark.UseVisualStyleBackColor = true;
            // 
            // lblRecordFileSize
            // 
            this.lblRecordFileSize.AutoSize = true;
            this.lblRecordFileSize.Font = new global::System.Drawing.Font("Consolas", 11.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRecordFileSize.ForeColor = global::System.Drawing.Color.Red;
            this.lblRecordFileSize.Location = new global::System.Drawing.Point(10, 67);
            this.lblRecordFileSize.Name = "lblRecordFileSize";
            this.lblRecordFileSize.Size = new global::System.Drawing.Size(64, 18);
            this.lblRecordFileSize.TabIndex = 15;
            this.lblRecordFileSize.Text = "1 Bytes";
            this.lblRecordFileSize.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRecordFileSize.Visible = false;
            // 
            // btnOpenFolder
            // 
            this.btnOpenFolder.Image = ((global::System.Drawing.Image)(resources.GetObject("btnOpenFolder.Image")));
            this.btnOpenFolder.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOpenFolder.Location = new global::System.Drawing.Point(410, 55);
            this.btnOpenFolder.Name = "btnOpenFolder";
            this.btnOpenFolder.Size = new global::System.Drawing.Size(128, 45);
            this.btnOpenFolder.TabIndex = 16;
            this.btnOpenFolder.Text = FOLDER;
            this.btnOpenFolder.UseVisualStyleBackColor = true;
            this.btnOpenFolder.Click += new global::System.EventHandler(this.btnOpenFolder_Click);
            // 
            // lblBuildNO
            // 
            this.lblBuildNO.AutoSize = true;
            this.lblBuildNO.ForeColor = global::System.Drawing.Color.FromArgb(99, 99, 99);
            this.lblBuildNO.Location = new global::System.Drawing.Point(14, 478);
            this.lblBuildNO.Name = "lblBuildNO";
            this.lblBuildNO.Size = new global::System.Drawing.Size(61, 17);
            this.lblBuildNO.TabIndex = 17;
            this.lblBuildNO.Text = "88888888";
            this.lblBuildNO.UseCompatibleTextRendering = true;
            // 
            // btnClose
            // 
            this.btnClose.Location = new global::System.Drawing.Point(223, 478);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new global::System.Drawing.Size(75, 28);
            this.btnClose.TabIndex = 19;
            this.btnClose.Text = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Visible = false;
            this.btnClose.Click += new global::System.EventHandler(this.btnClose_Click);
            // 
            // grpTabWatermark
            // 
            this.grpTabWatermark.Controls.Add(this.lbWatermarkHeight);
            this.grpTabWatermark.Controls.Add(this.lbWatermarkWidth);
            this.grpTabWatermark.Controls.Add(this.btnWatermarkBrowser);
            this.grpTabWatermark.Controls.Add(this.tbTopBottomMargins);
            this.grpTabWatermark.Controls.Add(this.label10);
            this.grpTabWatermark.Controls.Add(this.tbLeftRightMargins);
            this.grpTabWatermark.Controls.Add(this.label9);
            this.grpTabWatermark.Controls.Add(this.tbWatermarkOpacity);
            this.grpTabWatermark.Controls.Add(this.lblWatermarkOpacity);
            this.grpTabWatermark.Controls.Add(this.tbWatermarkPath);
            this.grpTabWatermark.Controls.Add(this.label8);
            this.grpTabWatermark.Controls.Add(this.chkUseWatermark);
            this.grpTabWatermark.Controls.Add(this.groupBox6);
            this.grpTabWatermark.Location = new global::System.Drawing.Point(627, 491);
            this.grpTabWatermark.Name = "grpTabWatermark";
            this.grpTabWatermark.Size = new global::System.Drawing.Size(470, 257);
            this.grpTabWatermark.TabIndex = 20;
            this.grpTabWatermark.TabStop = false;
            this.grpTabWatermark.Text = "Watermark";
            // 
            // lbWatermarkHeight
            // 
            this.lbWatermarkHeight.AutoSize = true;
            this.lbWatermarkHeight.Location = new global::System.Drawing.Point(212, 236);
            this.lbWatermarkHeight.Name = "lbWatermarkHeight";
            this.lbWatermarkHeight.Size = new global::System.Drawing.Size(0, 12);
            this.lbWatermarkHeight.TabIndex = 24;
            // 
            // lbWatermarkWidth
            // 
            this.lbWatermarkWidth.AutoSize = true;
            this.lbWatermarkWidth.Location = new global::System.Drawing.Point(33, 237);
            this.lbWatermarkWidth.Name = "lbWatermarkWidth";
            this.lbWatermarkWidth.Size = new global::System.Drawing.Size(0, 12);
            this.lbWatermarkWidth.TabIndex = 23;
            // 
            // btnWatermarkBrowser
            // 
            this.btnWatermarkBrowser.Location = new global::System.Drawing.Point(375, 210);
            this.btnWatermarkBrowser.Name = "btnWatermarkBrowser";
            this.btnWatermarkBrowser.Size = new global::System.Drawing.Size(75, 28);
            this.btnWatermarkBrowser.TabIndex = 22;
            this.btnWatermarkBrowser.Text = "...";
            this.btnWatermarkBrowser.UseVisualStyleBackColor = true;
            // 
            // tbTopBottomMargins
            // 
            this.tbTopBottomMargins.AllowSpace = false;
            this.tbTopBottomMargins.Location = new global::System.Drawing.Point(375, 147);
            this.tbTopBottomMargins.MaxValue = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.tbTopBottomMargins.MinValue = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
            this.tbTopBottomMargins.Name = "tbTopBottomMargins";
            this.tbTopBottomMargins.Size = new global::System.Drawing.Size(74, 21);
            this.tbTopBottomMargins.TabIndex = 21;
            this.tbTopBottomMargins.Text = "0";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new global::System.Drawing.Point(202, 152);
            this.label10.Name = "label10";
            this.label10.Size = new global::System.Drawing.Size(128, 12);
            this.label10.TabIndex = 20;
            this.label10.Text = "Top, Bottom Margins:";
            // 
            // tbLeftRightMargins
            // 
            this.tbLeftRightMargins.AllowSpace = false;
            this.tbLeftRightMargins.Location = new global::System.Drawing.Point(375, 105);
            this.tbLeftRightMargins.MaxValue = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.tbLeftRightMargins.MinValue = new decimal(new int[] {
            -2147483648,
            0,
            0,
            -2147483648});
            this.tbLeftRightMargins.Name = "tbLeftRightMargins";
            this.tbLeftRightMargins.Size = new global::System.Drawing.Size(74, 21);
            this.tbLeftRightMargins.TabIndex = 19;
            this.tbLeftRightMargins.Text = "0";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new global::System.Drawing.Point(202, 108);
            this.label9.Name = "label9";
            this.label9.Size = new global::System.Drawing.Size(115, 12);
            this.label9.TabIndex = 18;
            this.label9.Text = "Left, Right Margins:";
            // 
            // tbWatermarkOpacity
            // 
            this.tbWatermarkOpacity.AllowSpace = false;
            this.tbWatermarkOpacity.Location = new global::System.Drawing.Point(375, 27);
            this.tbWatermarkOpacity.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.tbWatermarkOpacity.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tbWatermarkOpacity.Name = "tbWatermarkOpacity";
            this.tbWatermarkOpacity.Size = new global::System.Drawing.Size(74, 21);
            this.tbWatermarkOpacity.TabIndex = 17;
            this.tbWatermarkOpacity.Text = "100";
            // 
            // lblWatermarkOpacity
            // 
            this.lblWatermarkOpacity.AutoSize = true;
            this.lblWatermarkOpacity.Location = new global::System.Drawing.Point(202, 32);
            this.lblWatermarkOpacity.Name = "lblWatermarkOpacity";
            this.lblWatermarkOpacity.Size = new global::System.Drawing.Size(116, 12);
            this.lblWatermarkOpacity.TabIndex = 8;
            this.lblWatermarkOpacity.Text = "Opacity ( 1 - 100 ) :";
            // 
            // tbWatermarkPath
            // 
            this.tbWatermarkPath.Location = new global::System.Drawing.Point(25, 210);
            this.tbWatermarkPath.Name = "tbWatermarkPath";
            this.tbWatermarkPath.Size = new global::System.Drawing.Size(331, 21);
            this.tbWatermarkPath.TabIndex = 7;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new global::System.Drawing.Point(22, 190);
            this.label8.Name = "label8";
            this.label8.Size = new global::System.Drawing.Size(73, 12);
            this.label8.TabIndex = 6;
            this.label8.Text = "Image Path:";
            // 
            // chkUseWatermark
            // 
            this.chkUseWatermark.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.chkUseWatermark.Location = new global::System.Drawing.Point(25, 27);
            this.chkUseWatermark.Name = "chkUseWatermark";
            this.chkUseWatermark.Size = new global::System.Drawing.Size(188, 20);
            this.chkUseWatermark.TabIndex = 1;
            this.chkUseWatermark.Text = "Use Watermark";
            this.chkUseWatermark.UseVisualStyleBackColor = true;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.rbWatermarkRightBottom);
            this.groupBox6.Controls.Add(this.rbWatermarkBottomHCenter);
            this.groupBox6.Controls.Add(this.rbWatermarkLeftBottom);
            this.groupBox6.Controls.Add(this.rbWatermarkRightVCenter);
            this.groupBox6.Controls.Add(this.rbWatermarkCenter);
            this.groupBox6.Controls.Add(this.rbWatermakrLeftVCenter);
            this.groupBox6.Controls.Add(this.rbWatermakrRightTop);
            this.groupBox6.Controls.Add(this.rbWatermarkTopHCenter);
            this.groupBox6.Controls.Add(this.rbWatermakrLeftTop);
            this.groupBox6.Location = new global::System.Drawing.Point(25, 53);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new global::System.Drawing.Size(155, 125);
            this.groupBox6.TabIndex = 0;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Position";
            // 
            // rbWatermarkRightBottom
            // 
            this.rbWatermarkRightBottom.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rbWatermarkRightBottom.Location = new global::System.Drawing.Point(108, 90);
            this.rbWatermarkRightBottom.Name = "rbWatermarkRightBottom";
            this.rbWatermarkRightBottom.Size = new global::System.Drawing.Size(36, 20);
            this.rbWatermarkRightBottom.TabIndex = 17;
            this.rbWatermarkRightBottom.Text = " ";
            this.rbWatermarkRightBottom.UseVisualStyleBackColor = true;
            // 
            // rbWatermarkBottomHCenter
            // 
            this.rbWatermarkBottomHCenter.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rbWatermarkBottomHCenter.Location = new global::System.Drawing.Point(62, 90);
            this.rbWatermarkBottomHCenter.Name = "rbWatermarkBottomHCenter";
            this.rbWatermarkBottomHCenter.Size = new global::System.Drawing.Size(36, 20);
            this.rbWatermarkBottomHCenter.TabIndex = 16;
            this.rbWatermarkBottomHCenter.Text = " ";
            this.rbWatermarkBottomHCenter.UseVisualStyleBackColor = true;
            // 
            // rbWatermarkLeftBottom
            // 
            this.rbWatermarkLeftBottom.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rbWatermarkLeftBottom.Location = new global::System.Drawing.Point(13, 90);
            this.rbWatermarkLeftBottom.Name = "rbWatermarkLeftBottom";
            this.rbWatermarkLeftBottom.Size = new global::System.Drawing.Size(36, 20);
            this.rbWatermarkLeftBottom.TabIndex = 15;
            this.rbWatermarkLeftBottom.Text = " ";
            this.rbWatermarkLeftBottom.UseVisualStyleBackColor = true;
            // 
            // rbWatermarkRightVCenter
            // 
            this.rbWatermarkRightVCenter.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rbWatermarkRightVCenter.Location = new global::System.Drawing.Point(108, 57);
            this.rbWatermarkRightVCenter.Name = "rbWatermarkRightVCenter";
            this.rbWatermarkRightVCenter.Size = new global::System.Drawing.Size(36, 20);
            this.rbWatermarkRightVCenter.TabIndex = 14;
            this.rbWatermarkRightVCenter.Text = " ";
            this.rbWatermarkRightVCenter.UseVisualStyleBackColor = true;
            // 
            // rbWatermarkCenter
            // 
            this.rbWatermarkCenter.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rbWatermarkCenter.Location = new global::System.Drawing.Point(62, 57);
            this.rbWatermarkCenter.Name = "rbWatermarkCenter";
            this.rbWatermarkCenter.Size = new global::System.Drawing.Size(36, 20);
            this.rbWatermarkCenter.TabIndex = 13;
            this.rbWatermarkCenter.Text = " ";
            this.rbWatermarkCenter.UseVisualStyleBackColor = true;
            // 
            // rbWatermakrLeftVCenter
            // 
            this.rbWatermakrLeftVCenter.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rbWatermakrLeftVCenter.Location = new global::System.Drawing.Point(13, 57);
            this.rbWatermakrLeftVCenter.Name = "rbWatermakrLeftVCenter";
            this.rbWatermakrLeftVCenter.Size = new global::System.Drawing.Size(36, 20);
            this.rbWatermakrLeftVCenter.TabIndex = 12;
            this.rbWatermakrLeftVCenter.Text = " ";
            this.rbWatermakrLeftVCenter.UseVisualStyleBackColor = true;
            // 
            // rbWatermakrRightTop
            // 
            this.rbWatermakrRightTop.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rbWatermakrRightTop.Location = new global::System.Drawing.Point(108, 25);
            this.rbWatermakrRightTop.Name = "rbWatermakrRightTop";
            this.rbWatermakrRightTop.Size = new global::System.Drawing.Size(36, 20);
            this.rbWatermakrRightTop.TabIndex = 11;
            this.rbWatermakrRightTop.Text = " ";
            this.rbWatermakrRightTop.UseVisualStyleBackColor = true;
            // 
            // rbWatermarkTopHCenter
            // 
            this.rbWatermarkTopHCenter.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rbWatermarkTopHCenter.Location = new global::System.Drawing.Point(62, 25);
            this.rbWatermarkTopHCenter.Name = "rbWatermarkTopHCenter";
            this.rbWatermarkTopHCenter.Size = new global::System.Drawing.Size(36, 20);
            this.rbWatermarkTopHCenter.TabIndex = 10;
            this.rbWatermarkTopHCenter.Text = " ";
            this.rbWatermarkTopHCenter.UseVisualStyleBackColor = true;
            // 
            // rbWatermakrLeftTop
            // 
            this.rbWatermakrLeftTop.Checked = true;
            this.rbWatermakrLeftTop.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.rbWatermakrLeftTop.Location = new global::System.Drawing.Point(13, 25);
            this.rbWatermakrLeftTop.Name = "rbWatermakrLeftTop";
            this.rbWatermakrLeftTop.Size = new global::System.Drawing.Size(36, 20);
            this.rbWatermakrLeftTop.TabIndex = 9;
            this.rbWatermakrLeftTop.TabStop = true;
            this.rbWatermakrLeftTop.Text = " ";
            this.rbWatermakrLeftTop.UseVisualStyleBackColor = true;
            // 
            // grpAudio
            // 
            this.grpAudio.Controls.Add(this.cbxMicrophoneInputSource);
            this.grpAudio.Controls.Add(this.label1);
            this.grpAudio.Controls.Add(this.chkRecordMicrophone);
            this.grpAudio.Controls.Add(this.chkRecordSystemSound);
            this.grpAudio.Controls.Add(this.cbxMicrophone);
            this.grpAudio.Location = new global::System.Drawing.Point(172, 525);
            this.grpAudio.Name = "grpAudio";
            this.grpAudio.Size = new global::System.Drawing.Size(470, 232);
            this.grpAudio.TabIndex = 21;
            this.grpAudio.TabStop = false;
            this.grpAudio.Text = "Audio Settings ( WASAPI )";
            // 
            // cbxMicrophoneInputSource
            // 
            this.cbxMicrophoneInputSource.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMicrophoneInputSource.FormattingEnabled = true;
            this.cbxMicrophoneInputSource.Location = new global::System.Drawing.Point(47, 147);
            this.cbxMicrophoneInputSource.Name = "cbxMicrophoneInputSource";
            this.cbxMicrophoneInputSource.Size = new global::System.Drawing.Size(209, 20);
            this.cbxMicrophoneInputSource.TabIndex = 17;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new global::System.Drawing.Point(45, 127);
            this.label1.Name = "label1";
            this.label1.Size = new global::System.Drawing.Size(147, 12);
            this.label1.TabIndex = 16;
            this.label1.Text = "Microphone Input Source";
            // 
            // chkRecordMicrophone
            // 
            this.chkRecordMicrophone.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.chkRecordMicrophone.Location = new global::System.Drawing.Point(18, 65);
            this.chkRecordMicrophone.Name = "chkRecordMicrophone";
            this.chkRecordMicrophone.Size = new global::System.Drawing.Size(446, 20);
            this.chkRecordMicrophone.TabIndex = 15;
            this.chkRecordMicrophone.Text = "Record Microphone Device";
            this.chkRecordMicrophone.UseVisualStyleBackColor = true;
            // 
            // chkRecordSystemSound
            // 
            this.chkRecordSystemSound.Checked = true;
            this.chkRecordSystemSound.CheckState = global::System.Windows.Forms.CheckState.Checked;
            this.chkRecordSystemSound.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.chkRecordSystemSound.Location = new global::System.Drawing.Point(18, 37);
            this.chkRecordSystemSound.Name = "chkRecordSystemSound";
            this.chkRecordSystemSound.Size = new global::System.Drawing.Size(446, 20);
            this.chkRecordSystemSound.TabIndex = 14;
            this.chkRecordSystemSound.Text = "Record System Sound ( Loopback Mode )";
            this.chkRecordSystemSound.UseVisualStyleBackColor = true;
            // 
            // cbxMicrophone
            // 
            this.cbxMicrophone.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMicrophone.FormattingEnabled = true;
            this.cbxMicrophone.Location = new global::System.Drawing.Point(18, 93);
            this.cbxMicrophone.Name = "cbxMicrophone";
            this.cbxMicrophone.Size = new global::System.Drawing.Size(386, 20);
            this.cbxMicrophone.TabIndex = 13;
            // 
            // grpCodec
            // 
            this.grpCodec.Controls.Add(this.cbxCodecListAvi);
            this.grpCodec.Controls.Add(this.cbxCodecListWmv);
            this.grpCodec.Controls.Add(this.cbxCodecListMp4);
            this.grpCodec.Controls.Add(this.trackBarVideoQuality);
            this.grpCodec.Controls.Add(this.lblVideoQuality);
            this.grpCodec.Controls.Add(this.label3);
            this.grpCodec.Controls.Add(this.cbxContainerList);
            this.grpCodec.Controls.Add(this.label2);
            this.grpCodec.Location = new global::System.Drawing.Point(29, 701);
            this.grpCodec.Name = "grpCodec";
            this.grpCodec.Size = new global::System.Drawing.Size(470, 267);
            this.grpCodec.TabIndex = 22;
            this.grpCodec.TabStop = false;
            this.grpCodec.Text = "Video Codec Settings";
            // 
            // cbxCodecListAvi
            // 
            this.cbxCodecListAvi.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCodecListAvi.FormattingEnabled = true;
            this.cbxCodecListAvi.Location = new global::System.Drawing.Point(22, 112);
            this.cbxCodecListAvi.Name = "cbxCodecListAvi";
            this.cbxCodecListAvi.Size = new global::System.Drawing.Size(414, 20);
            this.cbxCodecListAvi.TabIndex = 8;
            // 
            // cbxCodecListWmv
            // 
            this.cbxCodecListWmv.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCodecListWmv.FormattingEnabled = true;
            this.cbxCodecListWmv.Location = new global::System.Drawing.Point(22, 112);
            this.cbxCodecListWmv.Name = "cbxCodecListWmv";
            this.cbxCodecListWmv.Size = new global::System.Drawing.Size(414, 20);
            this.cbxCodecListWmv.TabIndex = 7;
            // 
            // cbxCodecListMp4
            // 
            this.cbxCodecListMp4.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxCodecListMp4.FormattingEnabled = true;
            this.cbxCodecListMp4.Location = new global::System.Drawing.Point(22, 112);
            this.cbxCodecListMp4.Name = "cbxCodecListMp4";
            this.cbxCodecListMp4.Size = new global::System.Drawing.Size(414, 20);
            this.cbxCodecListMp4.TabIndex = 6;
            // 
            // trackBarVideoQuality
            // 
            this.trackBarVideoQuality.BackColor = global::System.Drawing.SystemColors.Window;
            this.trackBarVideoQuality.LargeChange = 10;
            this.trackBarVideoQuality.Location = new global::System.Drawing.Point(22, 177);
            this.trackBarVideoQuality.Maximum = 100;
            this.trackBarVideoQuality.Minimum = 50;
            this.trackBarVideoQuality.Name = "trackBarVideoQuality";
            this.trackBarVideoQuality.Size = new global::System.Drawing.Size(417, 42);
            this.trackBarVideoQuality.SmallChange = 5;
            this.trackBarVideoQuality.TabIndex = 5;
            this.trackBarVideoQuality.TickFrequency = 10;
            this.trackBarVideoQuality.TickStyle = global::System.Windows.Forms.TickStyle.TopLeft;
            this.trackBarVideoQuality.Value = 100;
            // 
            // lblVideoQuality
            // 
            this.lblVideoQuality.AutoSize = true;
            this.lblVideoQuality.Location = new global::System.Drawing.Point(22, 152);
            this.lblVideoQuality.Name = "lblVideoQuality";
            this.lblVideoQuality.Size = new global::System.Drawing.Size(235, 12);
            this.lblVideoQuality.TabIndex = 4;
            this.lblVideoQuality.Text = "Quality (Low Quality<--->High Quality  )";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new global::System.Drawing.Point(20, 92);
            this.label3.Name = "label3";
            this.label3.Size = new global::System.Drawing.Size(78, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "Video Codec";
            // 
            // cbxContainerList
            // 
            this.cbxContainerList.DropDownStyle = global::System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxContainerList.FormattingEnabled = true;
            this.cbxContainerList.Location = new global::System.Drawing.Point(22, 52);
            this.cbxContainerList.Name = "cbxContainerList";
            this.cbxContainerList.Size = new global::System.Drawing.Size(414, 20);
            this.cbxContainerList.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new global::System.Drawing.Point(20, 33);
            this.label2.Name = "label2";
            this.label2.Size = new global::System.Drawing.Size(80, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "Video Format";
            // 
            // wpfHostPanel
            // 
            this.wpfHostPanel.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.wpfHostPanel.Location = new global::System.Drawing.Point(19, 526);
            this.wpfHostPanel.Name = "wpfHostPanel";
            this.wpfHostPanel.Size = new global::System.Drawing.Size(101, 38);
            this.wpfHostPanel.TabIndex = 23;
            // 
            // lblScrollLockEnable
            // 
            this.lblScrollLockEnable.AutoSize = true;
            this.lblScrollLockEnable.ForeColor = global::System.Drawing.Color.Red;
            this.lblScrollLockEnable.Location = new global::System.Drawing.Point(421, 483);
            this.lblScrollLockEnable.Name = "lblScrollLockEnable";
            this.lblScrollLockEnable.Size = new global::System.Drawing.Size(118, 12);
            this.lblScrollLockEnable.TabIndex = 24;
            this.lblScrollLockEnable.Text = "Scroll Lock Enabled";
            this.lblScrollLockEnable.Visible = false;
            // 
            // PowerRecorderMain
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoSizeMode = global::System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new global::System.Drawing.Size(543, 504);
            this.Controls.Add(this.lblScrollLockEnable);
            this.Controls.Add(this.btnStopRecord);
            this.Controls.Add(this.wpfHostPanel);
            this.Controls.Add(this.grpCodec);
            this.Controls.Add(this.grpAudio);
            this.Controls.Add(this.grpTabWatermark);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblBuildNO);
            this.Controls.Add(this.btnOpenFolder);
            this.Controls.Add(this.lblRecordFileSize);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnResume);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnStartRecord);
            this.Controls.Add(this.btnPause);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "PowerRecorderMain";
            this.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Power Recorder";
            this.MinimumSizeChanged += new global::System.EventHandler(this.PowerRecorderMain_MinimumSizeChanged);
            this.Activated += new global::System.EventHandler(this.PowerRecorderMain_Activated);
            this.Deactivate += new global::System.EventHandler(this.PowerRecorderMain_Deactivate);
            this.Load += new global::System.EventHandler(this.PowerRecorderMain_Load);
            this.Resize += new global::System.EventHandler(this.PowerRecorderMain_Resize);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.tbFPS)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tpVideo.ResumeLayout(false);
            this.tpVideo.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.spnMarginInput)).EndInit();
            this.grpInputVideoSize.ResumeLayout(false);
            this.grpInputVideoSize.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.grpTabWatermark.ResumeLayout(false);
            this.grpTabWatermark.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.grpAudio.ResumeLayout(false);
            this.grpAudio.PerformLayout();
            this.grpCodec.ResumeLayout(false);
            this.grpCodec.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.trackBarVideoQuality)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
	}
}

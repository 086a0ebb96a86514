/*
 * A WPF color picker that lets the user choose a color from fixed swatches, a seven-slot custom
 * palette, a Windows Forms color dialog, or an eyedropper that samples the screen under the mouse
 * or pen. Selections first go through colorChangedHandler, which sets SelectedColor and paints the
 * preview shapes. They are then committed by RaiseSelectedColorChangedEvent, which adds unseen
 * colors to the palette and raises the bubbling SelectedColorChanged routed event. The palette
 * lives in static fields shared by all instances and is copied to and from
 * ValdeFen.RegiHelperCtrl.Instance. During an eyedropper drag, GetSnapshot captures a small screen
 * area, enlarges it into a magnifier image and samples that image's center.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Drawing = System.Drawing;
using DText = System.Globalization.NumberStyles;
using DText2 = System.Globalization.CultureInfo;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace MyCtrlLib
{
    /// <summary>
    /// ColorPickerCtrl.xaml の相互作用ロジック
    /// </summary>
    public partial class ColorPickerCtrl : UserControl
    {

        //定数
        private const int RatioExt = 8;//スナップショットの拡大率
        /// <summary>
        /// Pen moves are counted, and a snapshot is taken on every 21st move event that changes
        /// position (see tmbEyeDropper_StylusMove).
        /// </summary>
        private const int RefreshInterval = 21;//ペン移動時のスナップショット更新間隔
        /// <summary>
        /// Set by each constructor call, so it refers to the most recently created picker.
        /// </summary>
        public static ColorPickerCtrl Instance { get; set; }//シングルトン

        #region 標準カラーパレット・カスタムカラーパレットの登録

        /// <summary>
        /// 登録されている色情報
        /// </summary>
        private static System.Windows.Media.Color RegColor1;
        /// <summary>
        /// The seven slots are ordered oldest first: RegColor7 receives the newest color and
        /// RegColor1 is the next to be dropped. Being static, they are shared by every picker
        /// instance.
        /// </summary>
        private static System.Windows.Media.Color RegColor2;
        private static System.Windows.Media.Color RegColor3;
        private static System.Windows.Media.Color RegColor4;
        private static System.Windows.Media.Color RegColor5;
        private static System.Windows.Media.Color RegColor6;
        private static System.Windows.Media.Color RegColor7;

        #endregion

        #region Event

        /// <summary>
        /// Each private event forwards to a backing delegate that starts as an empty lambda, so
        /// invoking it before anything subscribes does nothing.
        /// </summary>
        private delegate void onColorApplyed();
        private event onColorApplyed ColorApplyed
        {
            add { colorApplyedHandler += value; }
            remove { colorApplyedHandler -= value; }
        }
        private onColorApplyed colorApplyedHandler = () => { };
        private delegate void onGetSnapshoted();
        private event onGetSnapshoted GetSnapshoted
        {
            add { getSnapshotedHandler += value; }
            remove { getSnapshotedHandler -= value; }
        }
        private onGetSnapshoted getSnapshotedHandler = () => { };
        /// <summary>
        /// Carries a System.Drawing color; the subscribed handler converts it to a WPF color for
        /// SelectedColor and the previews.
        /// </summary>
        private delegate void onColorChanged(Drawing.Color c);
        private event onColorChanged ColorChanged
        {
            add { colorChangedHandler += value; }
            remove { colorChangedHandler -= value; }
        }
        private onColorChanged colorChangedHandler = (c) => { };

        #endregion

        #region Color property

        /// <summary>
        /// 現在のカラーを取得します。
        /// </summary>
        public System.Windows.Media.Color SelectedColor;

        /// <summary>
        /// 選択したカラーが変更された時に発生します。
        /// </summary>
        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
                                          "SelectedColorChanged",
                                          RoutingStrategy.Bubble,
                                          typeof(RoutedPropertyChangedEventHandler<System.Windows.Media.Color>),
                                          typeof(ColorPickerCtrl));

        /// <summary>
        /// 選択したカラーが変更された時に発生します。
        /// </summary>
        public event RoutedPropertyChangedEventHandler<System.Windows.Media.Color> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        /// <summary>
        /// 選択したカラーが変更された時に、SelectedColorChangedEventを呼び出します。
        /// Overriddesの名前表記に従います。
        /// </summary>
        private void RaiseSelectedColorChangedEvent()
        {
            //登録されていない色の場合、カスタムカラーを更新
            if (((SelectedColor != RegColor1)
                    && (SelectedColor != RegColor2)
                    && (SelectedColor != RegColor3)
                    && (SelectedColor != RegColor4)
                    && (SelectedColor != RegColor5)
                    && (SelectedColor != RegColor6)
                    && (SelectedColor != RegColor7)))
            {

                // A color that is not in the palette shifts every slot down by one, dropping
                // RegColor1. For example, palette A..G plus a new color H becomes B..G,H. A color
                // already in any slot leaves the palette as it is.
                RegColor1 = RegColor2;
                RegColor2 = RegColor3;
                RegColor3 = RegColor4;
                RegColor4 = RegColor5;
                RegColor5 = RegColor6;
                RegColor6 = RegColor7;
                RegColor7 = SelectedColor;

                // Repaint all seven swatches so they match the shifted static fields.
                custom1.Fill = new SolidColorBrush(RegColor1);
                custom2.Fill = new SolidColorBrush(RegColor2);
                custom3.Fill = new SolidColorBrush(RegColor3);
                custom4.Fill = new SolidColorBrush(RegColor4);
                custom5.Fill = new SolidColorBrush(RegColor5);
                custom6.Fill = new SolidColorBrush(RegColor6);
                custom7.Fill = new SolidColorBrush(RegColor7);

                //配列を変更
                ValdeFen.RegiHelperCtrl.Instance.RegColor1 = RegColor1;
                // Write the palette back so that ComboBox_GotFocus and later constructors reload
                // the same order.
                ValdeFen.RegiHelperCtrl.Instance.RegColor2 = RegColor2;
                ValdeFen.RegiHelperCtrl.Instance.RegColor3 = RegColor3;
                ValdeFen.RegiHelperCtrl.Instance.RegColor4 = RegColor4;
                ValdeFen.RegiHelperCtrl.Instance.RegColor5 = RegColor5;
                ValdeFen.RegiHelperCtrl.Instance.RegColor6 = RegColor6;
                ValdeFen.RegiHelperCtrl.Instance.RegColor7 = RegColor7;
            }

            // The old value is the color from the previous commit, not the last preview. The event
            // is raised even when both values are equal.
            RoutedPropertyChangedEventArgs<System.Windows.Media.Color> args
                = new RoutedPropertyChangedEventArgs<System.Windows.Media.Color>(preSelectedColor, SelectedColor, SelectedColorChangedEvent);
            RaiseEvent(args);
            // Remember this commit so the next event reports it as the old value.
            preSelectedColor = SelectedColor;

            //色のキャプチャを解除して伝播（クリックと同じ扱い）
            ReleaseMouseCapture();
            // Both captures are released so input after the commit reaches other elements
            // normally.
            ReleaseStylusCapture();
        }

        private Drawing.Point start_point;

        /// <summary>
        /// m_snapshot is the raw capture, and m_snapshot2x is the same image scaled up RatioExt
        /// times for the magnifier. Both are created lazily on the first GetSnapshot call.
        /// </summary>
        private Drawing.Bitmap m_snapshot;
        private Drawing.Bitmap m_snapshot2x;

        /// <summary>
        /// Last color sent to colorChangedHandler by the eyedropper or the dialog. GetSnapshot
        /// compares against it to avoid sending the same color again.
        /// </summary>
        private Drawing.Color m_selectedColor;
        private System.Windows.Media.Color preSelectedColor;

        /// <summary>
        /// Holds only the most recent pen-click timer. Each pen click creates a new one.
        /// </summary>
        private DispatcherTimer positionTimer;

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ColorPickerCtrl()
        {
            // The swatch elements custom1..custom7 exist only after InitializeComponent, so it
            // must run before their Fill is set below.
            InitializeComponent();

            //イベント登録
            ColorChanged += ColorPicker_ColorChanged;
            GetSnapshoted += ColorPicker_GetSnapshoted;
            ColorApplyed += ColorPicker_ColorApplyed;

            //シングルトンのインスタンスを保持
            Instance = this;

            //登録された色を取得
            RegColor1 = ValdeFen.RegiHelperCtrl.Instance.RegColor1;
            // Load the shared palette before painting the swatches. This overwrites the static
            // fields, so any changes from another instance are replaced by the stored copy.
            RegColor2 = ValdeFen.RegiHelperCtrl.Instance.RegColor2;
            RegColor3 = ValdeFen.RegiHelperCtrl.Instance.RegColor3;
            RegColor4 = ValdeFen.RegiHelperCtrl.Instance.RegColor4;
            RegColor5 = ValdeFen.RegiHelperCtrl.Instance.RegColor5;
            RegColor6 = ValdeFen.RegiHelperCtrl.Instance.RegColor6;
            RegColor7 = ValdeFen.RegiHelperCtrl.Instance.RegColor7;

            //カスタムカラーパレット色を登録
            custom1.Fill = new SolidColorBrush(RegColor1);
            custom2.Fill = new SolidColorBrush(RegColor2);
            custom3.Fill = new SolidColorBrush(RegColor3);
            custom4.Fill = new SolidColorBrush(RegColor4);
            custom5.Fill = new SolidColorBrush(RegColor5);
            custom6.Fill = new SolidColorBrush(RegColor6);
            custom7.Fill = new SolidColorBrush(RegColor7);
        }

        #region event handler
        /// <summary>
        /// 指定した色に変更したときのイベント処理
        /// </summary>
        /// <param name="c"></param>
        private void ColorPicker_ColorChanged(Drawing.Color c)
        {
            // Alpha is kept, so a translucent System.Drawing color stays translucent in the
            // preview.
            System.Windows.Media.Color wc = System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);
            this.SelectedColor = wc;//取得
            System.Windows.Media.SolidColorBrush dc = new System.Windows.Media.SolidColorBrush(wc);//塗りブラシ
            recColor.Fill = dc;//標準色の四角に塗る
            this.ellipseSelColor.Fill = dc;//スポイトのピンクの円に塗る
        }
        /// <summary>
        /// スナップショットを取得して表示するメソッド
        /// </summary>
        private void ColorPicker_GetSnapshoted()
        {
            // Called after m_snapshot2x has been filled, so the magnifier shows the newest
            // enlarged capture.
            this.grdSnapShot.Fill = CreateBrushFromBitmap(m_snapshot2x);
        }
        /// <summary>
        /// Releases the GDI handle that GetHbitmap creates in CreateBrushFromBitmap.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Systemドローイング型をXaml型に変換
        /// </summary>
        /// <param name="bmp"></param>
        /// <returns></returns>
        public static System.Windows.Media.Brush CreateBrushFromBitmap(Drawing.Bitmap bmp)
        {
            // GetHbitmap allocates a GDI bitmap handle that this method owns.
            IntPtr hBitmap = bmp.GetHbitmap();
            try
            {
                // The BitmapSource is built while the handle is still valid. The finally block
                // deletes the handle only after this call returns or throws.
                return new ImageBrush(System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                        hBitmap,
                        IntPtr.Zero,
                        Int32Rect.Empty,
                        BitmapSizeOptions.FromEmptyOptions()));
            }
            finally
            {
                DeleteObject(hBitmap);
            }
        }
        /// <summary>
        /// 色を適用したTime
        /// </summary>
        private void ColorPicker_ColorApplyed()
        {
            // Commits the current color and then hides the picker.
            RaiseSelectedColorChangedEvent();
            this.Visibility = System.Windows.Visibility.Hidden;
        }
        /// <summary>
        /// コンテキストメニュー閉じた時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctxMenu_Closed(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("closed");
        }
        #endregion

        /// <summary>
        /// 標準Colorを直接指定する色見本とカスタム色クリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //クリックの優先（画像でクリックしたスポイトからの位置取得を防ぐ）
            this.btnBG.IsHitTestVisible = false;

            //色変更
            Rectangle rectangle = (Rectangle)sender;
            // The cast expects each swatch's Fill to be a SolidColorBrush, as the constructor and
            // palette code assign.
            SolidColorBrush solidcol = (SolidColorBrush)rectangle.Fill;
            // Updates the preview and SelectedColor right away, for both mouse and pen, before the
            // commit below.
            if (this.colorChangedHandler != null)
            {
                this.colorChangedHandler(Drawing.Color.FromArgb(solidcol.Color.A, solidcol.Color.R, solidcol.Color.G, solidcol.Color.B));
            }

            //ペン由来のクリックイベント
            if (e.StylusDevice != null)
            {
                //判断ミスを防ぐためにタイマーを経由して色の変更を決定する
                positionTimer = new DispatcherTimer();
                // For pen input, the commit is delayed 300 ms and returns here without setting
                // Handled. positionTimer_Tick performs the commit.
                positionTimer.Tick += new EventHandler(positionTimer_Tick);
                positionTimer.Interval = TimeSpan.FromMilliseconds(300);
                positionTimer.Start();
                return;
            }

            //色の決定
            e.Handled = true;
            // A mouse click commits immediately and marks the event handled.
            this.RaiseSelectedColorChangedEvent();

            this.ReleaseMouseCapture();
        }
        /// <summary>
        /// タイマーによる色の変更判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void positionTimer_Tick(object sender, EventArgs e)
        {
            // The timer that fired arrives as sender. It is unsubscribed and stopped so it commits
            // only once.
            this.ReleaseStylusCapture();
            DispatcherTimer timer = sender as DispatcherTimer;
            timer.Tick -= new EventHandler(positionTimer_Tick);
            timer.Stop();
            timer = null;

            // Commits whatever SelectedColor is when the timer fires, 300 ms after the pen click.
            this.RaiseSelectedColorChangedEvent();
        }
        /// <summary>
        /// スポイトツールクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmbEyeDropper_DragStarted(object sender, DragStartedEventArgs e)
        {
            // The cursor override stays in effect until DragCompleted sets Mouse.OverrideCursor
            // back to null.
            this.Cursor = System.Windows.Input.Cursors.Cross;
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Cross;//このコンポーネント上にマウスがある時限定
            start_point = WinUtil.GetMousePosition();
            imgEyeDropper.Visibility = System.Windows.Visibility.Hidden;
            // Capturing on the thumb keeps drag and move events coming while the pointer is
            // outside the control. The thumb is hidden and the ellipseSelColor preview is shown in
            // its place.
            tmbEyeDropper.CaptureMouse();
            tmbEyeDropper.CaptureStylus();
            tmbEyeDropper.Opacity = 0;
            ellipseSelColor.Opacity = 1;
        }
        /// <summary>
        /// どれくらいドラッグしてきたかに応じて対象のスナップショットを取得
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmbEyeDropper_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // A snapshot is taken only when both offsets are non-zero. A step that moves purely
            // horizontally or purely vertically does not refresh the magnifier.
            if ((e.HorizontalChange != 0) && (e.VerticalChange != 0))
            {
                GetSnapshot();
            }
        }
        /// <summary>
        /// スポイトツールドラッグ完了
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmbEyeDropper_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Restores the cursor and eyedropper icon, then commits the last sampled color. If no
            // snapshot was taken during the drag, this commits whatever SelectedColor already
            // held.
            this.Cursor = System.Windows.Input.Cursors.Arrow;
            Mouse.OverrideCursor = null;
            imgEyeDropper.Visibility = System.Windows.Visibility.Visible;
            tmbEyeDropper.ReleaseMouseCapture();
            tmbEyeDropper.ReleaseStylusCapture();
            this.RaiseSelectedColorChangedEvent();
        }
        /// <summary>
        /// スナップショットをとるメソッド。
        /// </summary>
        private void GetSnapshot()
        {
            // The point comes from WinUtil.GetMousePosition and is in System.Drawing coordinates.
            Drawing.Point point = WinUtil.GetMousePosition();

            // The capture size is set once from grdSnapShot's size at the first call. Later
            // resizes of grdSnapShot do not change it.
            if (m_snapshot == null)
            {
                // Forces layout so ActualWidth and ActualHeight are current before the size is
                // derived.
                this.grdSnapShot.UpdateLayout();
                // For example, a grdSnapShot of 100x80 gives floor(100/8)=12 by floor(80/8)=10
                // source pixels, and m_snapshot2x is then 96x80.
                m_snapshot = new Drawing.Bitmap(
                    Convert.ToInt32(Math.Floor(this.grdSnapShot.ActualWidth / RatioExt)),
                    Convert.ToInt32(Math.Floor(this.grdSnapShot.ActualHeight / RatioExt)));

                m_snapshot2x = new Drawing.Bitmap(
                    m_snapshot.Width * RatioExt,
                    m_snapshot.Height * RatioExt);
            }

            //マウスカーソル位置が映像の中心になるように
            point.X -= m_snapshot.Width / 2;
            // With a 12x10 capture, the origin moves 6 left and 5 up so the pointer sits near the
            // middle of the captured area.
            point.Y -= m_snapshot.Height / 2;

            using (Drawing.Graphics g = Drawing.Graphics.FromImage(m_snapshot))
            {
                // m_snapshot is replaced by the bitmap that CaptureScreen.ScreenCapture returns at
                // the same width and height.
                m_snapshot = CaptureScreen.ScreenCapture(point.X, point.Y,
                    m_snapshot.Size.Width, m_snapshot.Size.Height);

                if (this.getSnapshotedHandler != null)
                {
                    Drawing.Color c;

                    // y1 walks the width and is passed as the x argument, and x1 walks the height
                    // as the y argument. Every source pixel is therefore visited, with its
                    // horizontal coordinate first.
                    for (int y1 = 0; y1 < m_snapshot.Width; y1++)
                    {
                        for (int x1 = 0; x1 < m_snapshot.Height; x1++)
                        {
                            c = m_snapshot.GetPixel(y1, x1);

                            // Each source pixel becomes a RatioExt-by-RatioExt block. Source pixel
                            // (2,3) fills x 16..23 and y 24..31 in m_snapshot2x.
                            for (int y2 = 0; y2 < RatioExt; y2++)
                            {
                                for (int x2 = 0; x2 < RatioExt; x2++)
                                {
                                    m_snapshot2x.SetPixel(y1 * RatioExt + y2, x1 * RatioExt + x2, c);
                                }
                            }
                        }
                    }

                    //スナップショット処理
                    this.getSnapshotedHandler();
                }
            }

            //スポイトツールの色を取得
            Drawing.PointF center = Utils.Center(new Drawing.RectangleF(0, 0, m_snapshot2x.Size.Width, m_snapshot2x.Size.Height));
            // The sample is read from the enlarged image, at the rounded point that Utils.Center
            // returns for the full bounds of m_snapshot2x.
            Drawing.Color c1 = m_snapshot2x.GetPixel((int)Math.Round(center.X), (int)Math.Round(center.Y));

            // The preview is notified only when the sampled color differs from the last one sent,
            // so a steady pointer does not repaint on every move.
            if (c1 != this.m_selectedColor)
            {
                this.m_selectedColor = c1;
                if (this.colorChangedHandler != null)
                {
                    this.colorChangedHandler(c1);
                }
            }
        }
        /// <summary>
        /// ペンでスポイトツールアイコンをタッチを開始のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmbEyeDropper_StylusButtonDown(object sender, StylusButtonEventArgs e)
        {
            // Sets up the same capture and visibility state as tmbEyeDropper_DragStarted, but
            // without changing the cursor.
            this.start_point = WinUtil.GetMousePosition();
            this.imgEyeDropper.Visibility = System.Windows.Visibility.Hidden;
            tmbEyeDropper.CaptureMouse();
            tmbEyeDropper.CaptureStylus();
            this.tmbEyeDropper.Opacity = 0;
            this.ellipseSelColor.Opacity = 1;
        }
        /// <summary>
        /// stylusInputCnt counts pen moves since the last snapshot, and prePoint is the previous
        /// pen position relative to this control.
        /// </summary>
        private int stylusInputCnt;
        private System.Windows.Point prePoint;
        /// <summary>
        /// ペンでスポイトツールアイコンをタッチしているときのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tmbEyeDropper_StylusMove(object sender, StylusEventArgs e)
        {
            // Position is measured relative to the picker, so moving the picker itself would also
            // count as a change.
            System.Windows.Point currPoint = e.GetPosition(this);

            //連続入力状態の時は停止判定を行わない
            if (currPoint != prePoint)
            {
                // The post-increment compares the old value. A snapshot runs when that old value
                // is 20, which is every 21st moving event. Example: the count reads 20, 20 % 21 ==
                // 20, so a snapshot is taken and the count resets to 0.
                if (this.stylusInputCnt++ % RefreshInterval == (RefreshInterval - 1))
                {
                    this.GetSnapshot();
                    this.stylusInputCnt = 0;
                }

                // A moving event returns here so the stationary branch below does not run.
                prePoint = currPoint;
                return;
            }

            // When the pen reports the same position, the count is set to 20. The next move that
            // changes position therefore takes a snapshot at once instead of waiting 21 events.
            this.stylusInputCnt = RefreshInterval - 1;
        }
        /// <summary>
        /// ペンでスポイトアイコンをタッチ終わった時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tmbEyeDropper_StylusButtonUp(object sender, StylusButtonEventArgs e)
        {
            // The opacity changes from StylusButtonDown are not reversed here. ComboBox_GotFocus
            // restores them.
            imgEyeDropper.Visibility = System.Windows.Visibility.Visible;
            tmbEyeDropper.ReleaseMouseCapture();
            tmbEyeDropper.ReleaseStylusCapture();
            // Commits the last sampled color when the pen lifts.
            RaiseSelectedColorChangedEvent();
        }
        /// <summary>
        /// 色ボタンを選択した時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // Undoes what the swatch clicks turn off: btnBG becomes hit-testable again, the
            // eyedropper thumb is shown and the preview ellipse is hidden.
            this.btnBG.IsHitTestVisible = true;
            this.tmbEyeDropper.Opacity = 1;
            this.ellipseSelColor.Opacity = 0;

            //カスタムパレットに登録されている色を取得
            RegColor1 = ValdeFen.RegiHelperCtrl.Instance.RegColor1;
            // Reload the palette from the shared store each time focus arrives, so changes made by
            // another picker are shown.
            RegColor2 = ValdeFen.RegiHelperCtrl.Instance.RegColor2;
            RegColor3 = ValdeFen.RegiHelperCtrl.Instance.RegColor3;
            RegColor4 = ValdeFen.RegiHelperCtrl.Instance.RegColor4;
            RegColor5 = ValdeFen.RegiHelperCtrl.Instance.RegColor5;
            RegColor6 = ValdeFen.RegiHelperCtrl.Instance.RegColor6;
            RegColor7 = ValdeFen.RegiHelperCtrl.Instance.RegColor7;

            // Repaint the swatches from the reloaded values.
            custom1.Fill = new SolidColorBrush(RegColor1);
            custom2.Fill = new SolidColorBrush(RegColor2);
            custom3.Fill = new SolidColorBrush(RegColor3);
            custom4.Fill = new SolidColorBrush(RegColor4);
            custom5.Fill = new SolidColorBrush(RegColor5);
            custom6.Fill = new SolidColorBrush(RegColor6);
            custom7.Fill = new SolidColorBrush(RegColor7);
        }
        /// <summary>
        /// 四角の色選択のクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Rectangle_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //クリックの優先（画像でクリックしたスポイトからの位置取得を防ぐ）
            this.btnBG.IsHitTestVisible = false;
        }
        /// <summary>
        /// 色見本をクリックしたときのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The dialog is modal, so this handler blocks until the user closes it.
            System.Windows.Forms.ColorDialog dlg = new System.Windows.Forms.ColorDialog();
            dlg.AllowFullOpen = true;
            dlg.AnyColor = true;
            dlg.SolidColorOnly = true;
            // If the dialog is cancelled, nothing changes.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Storing the dialog color here means a following eyedropper sample of the same
                // color will not notify again.
                m_selectedColor = dlg.Color;
                if (this.colorChangedHandler != null)
                {
                    this.colorChangedHandler(m_selectedColor);
                }

                // The dialog color is committed at once, which can also add it to the custom
                // palette.
                this.RaiseSelectedColorChangedEvent();
            }
        }

        /// <summary>
        /// Returns the control's grdMain element.
        /// </summary>
        public Grid getGrdMain() {
            return this.grdMain;
        }
    }
}

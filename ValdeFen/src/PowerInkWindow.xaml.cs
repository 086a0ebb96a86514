using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// The main window that App opens. It creates the board canvas of the first page and the
    /// screen board, registers its window handle for the single-instance message, and cleans the
    /// temporary folder when it closes. Partial: each area adds its members in a
    /// PowerInkWindow.&lt;Area&gt;.cs piece.
    /// </summary>
    public partial class PowerInkWindow : Window
    {
        /// <summary>Message (and its wParam) another instance posts to bring this one forward.</summary>
        private const int WM_ACTIVATE_OTHER_INSTANCE = 1476;
        private const int ACTIVATE_OTHER_INSTANCE_PARAM = 160201;

        public static PowerInkWindow Instance { get; private set; }

        /// <summary>True once no splash screen is wanted any more (set when the program runs).</summary>
        public static bool bSplashNotNeed = false;

        private static double? mRatioX;

        /// <summary>Device pixels per WPF unit, horizontally (1.25 at 120 DPI).</summary>
        public static double ratioX
        {
            get
            {
                if (!mRatioX.HasValue)
                    mRatioX = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / SystemParameters.PrimaryScreenWidth;
                return mRatioX.Value;
            }
        }

        /// <summary>The board canvas of the current page.</summary>
        public PowerInkCanvas canvas;

        /// <summary>The page holder of the current page.</summary>
        public PageHolder CurSli;

        /// <summary>The screen board (coloured writing tabs).</summary>
        public MyCtrlLib.MyScreenBoardControl screenBoard;

        /// <summary>Window handle, set when the window's source is created.</summary>
        public IntPtr HWND = IntPtr.Zero;

        /// <summary>The screen the window is on.</summary>
        public System.Windows.Forms.Screen CurrentScreen = System.Windows.Forms.Screen.PrimaryScreen;

        /// <summary>Viewers of the pen users' pages shown on the board.</summary>
        public Dictionary<UIElement, PageHolder> DicViewer = new Dictionary<UIElement, PageHolder>();

        /// <summary>Board, desktop or presentation mode (kept in RegHelperCom, where the menus read it); the settings icons follow it.</summary>
        public MYBOARD_MODE CurrentWindowMode
        {
            get { return RegHelperCom.Instance.CurrentWindowMode; }
            set
            {
                RegHelperCom.Instance.CurrentWindowMode = value;
                RegiHelperSrc.Instance.ModeChanged();
            }
        }

        private static string targetDir;

        public PowerInkWindow()
        {
            Instance = this;
            Cmd.Parse(App.Args);
            RegHelperCom.Instance.CurrentWindowMode = Cmd.firstBoardMode;
            InitializeComponent();

            CurrentScreen = System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Cursor.Position);
            Left = CurrentScreen.Bounds.Left / ratioX;
            Top = CurrentScreen.Bounds.Top / ratioX;

            CanvasInitialize(new PowerInkCanvas(), new PageHolder());

            screenBoard = new MyCtrlLib.MyScreenBoardControl(SWidth(), SHeight());
            screenBoard.HorizontalAlignment = HorizontalAlignment.Left;
            screenBoard.VerticalAlignment = VerticalAlignment.Top;
            gridScreenBoard.Children.Add(screenBoard);
            screenBoard.SaveToImageEvent += ScreenBoard_SaveToImageEvent;
            CreateVisualEraser();
        }

        /// <summary>
        /// The screen board's save button: its ink over its background image (white when it has
        /// none), as a JPEG file the user names.
        /// </summary>
        private void ScreenBoard_SaveToImageEvent(StrokeCollection strokes, string uri)
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = "JPEG (*.jpg)|*.jpg";
            dlg.FileName = "ScreenBoard_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg";
            dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (dlg.ShowDialog(this) != true)
                return;

            double w = SWidth(), h = SHeight();
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                dc.DrawRectangle(Brushes.White, null, new Rect(0, 0, w, h));
                if (!string.IsNullOrEmpty(uri) && File.Exists(uri))
                    dc.DrawImage(new BitmapImage(new Uri(uri)), new Rect(0, 0, w, h));
                strokes.Draw(dc);
            }
            RenderTargetBitmap bmp = new RenderTargetBitmap((int)Math.Ceiling(w), (int)Math.Ceiling(h), 96, 96, PixelFormats.Pbgra32);
            bmp.Render(visual);
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bmp));
            using (FileStream fs = new FileStream(dlg.FileName, FileMode.Create))
                encoder.Save(fs);
        }

        /// <summary>Board width in WPF units: the current screen's width.</summary>
        public static double SWidth()
        {
            System.Windows.Forms.Screen screen = Instance != null ? Instance.CurrentScreen : System.Windows.Forms.Screen.PrimaryScreen;
            return screen.Bounds.Width / ratioX;
        }

        /// <summary>Board height in WPF units: the current screen's height.</summary>
        public static double SHeight()
        {
            System.Windows.Forms.Screen screen = Instance != null ? Instance.CurrentScreen : System.Windows.Forms.Screen.PrimaryScreen;
            return screen.Bounds.Height / ratioX;
        }

        /// <summary>
        /// Makes canvas the board of page sli: sized to the screen, drawn with the pen settings,
        /// shown in the window, and its undo history made the current one.
        /// </summary>
        public void CanvasInitialize(PowerInkCanvas canvas, PageHolder sli)
        {
            if (this.canvas != null && this.canvas != canvas)
                gridCanvas.Children.Remove(this.canvas);
            if (this.canvas != null)
                canvas.EraserShape = this.canvas.EraserShape;
            this.canvas = canvas;
            CurSli = sli;
            if (sli != null)
                sli.canvas = canvas;

            canvas.Width = SWidth();
            canvas.Height = SHeight();
            canvas.HorizontalAlignment = HorizontalAlignment.Left;
            canvas.VerticalAlignment = VerticalAlignment.Top;
            canvas.EditingMode = RegHelperCom.Instance.EditingMode;
            canvas.DefaultDrawingAttributes = RegHelperCom.MainPaletteDrawingAttributes.Clone();
            canvas.CurrentBrushType = RegHelperCom.MainPaletteBrushType;
            canvas.DefaultDrawingAttributes.Width = RegiHelper.Instance.PenWidthS;
            canvas.DefaultDrawingAttributes.Height = RegiHelper.Instance.PenWidthS;
            canvas.DefaultDrawingAttributes.FitToCurve = true;
            if (canvas.Parent == null)
                gridCanvas.Children.Add(canvas);
            CommandStack.Instance = canvas.CommandStack;
        }

        /// <summary>Colour of the pen the board draws with next.</summary>
        public void mainMenuPenColorSetting(Color color)
        {
            canvas.DefaultDrawingAttributes.Color = color;
        }

        /// <summary>
        /// Width of the pen the board draws with next. thicknessIndex is the menu's thickness
        /// button (0 when the width comes from the palette, as here).
        /// </summary>
        public void mainMenuPenThicknessSetting(int thicknessIndex, double width)
        {
            canvas.DefaultDrawingAttributes.Width = width;
            canvas.DefaultDrawingAttributes.Height = width;
        }

        /// <summary>
        /// An image of the program's art by name (plus suffix), from the Images folder beside the
        /// executable. Missing art gives a blank 1x1 image.
        /// </summary>
        public static ImageSource Bitmap2ImageSource(string name, string suffix)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Images", name + suffix + ".png");
            if (File.Exists(path))
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(path);
                image.EndInit();
                image.Freeze();
                return image;
            }
            WriteableBitmap blank = new WriteableBitmap(1, 1, 96, 96, PixelFormats.Bgra32, null);
            blank.Freeze();
            return blank;
        }

        /// <summary>Folder the updater is downloaded to: the tmp folder of the data root.</summary>
        public static void setTargetDir()
        {
            targetDir = PowerInkConfig.DataRootPath + Utils.SEPA + "tmp";
            if (!Directory.Exists(targetDir))
                Directory.CreateDirectory(targetDir);
        }

        /// <summary>
        /// Downloads the updater named by the update site information into the target folder and
        /// points updaterApp at the file. False when no site is set or the download fails.
        /// </summary>
        public static bool DownloadUpdaterApp()
        {
            if (!RegiHelperSrc.updateSiteInfo.HasValue)
                return false;
            RegiHelperSrc.UpdateSiteInfo info = RegiHelperSrc.updateSiteInfo.Value;
            if (!info.isUse || string.IsNullOrEmpty(info.siteUri) || string.IsNullOrEmpty(info.updaterApp))
                return false;
            if (targetDir == null)
                setTargetDir();
            string file = targetDir + Utils.SEPA + Path.GetFileName(info.updaterApp);
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(info.siteUri.TrimEnd('/') + "/" + Path.GetFileName(info.updaterApp), file);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("[DownloadUpdaterApp] " + ex.Message);
                return false;
            }
            info.updaterApp = file;
            RegiHelperSrc.updateSiteInfo = info;
            return true;
        }

        /// <summary>
        /// Keeps the current page (XAML of its canvas) beside the tmp folder, which the next start
        /// empties, so a crash does not lose it: DataRoot\_temp.iwb.xaml.
        /// </summary>
        public void saveTempIwb()
        {
            if (canvas == null)
                return;
            string dir = PowerInkConfig.DataRootPath;
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + Utils.SEPA + "_temp.iwb.xaml", XamlWriter.Save(canvas));
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            HWND = new WindowInteropHelper(this).Handle;
            App.GetDpiForCurrentMonitor(this, HWND);
            RegiHelperSrc.Instance.ProcessHWND = HWND;
            HwndSource.FromHwnd(HWND).AddHook(WndProc);
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_ACTIVATE_OTHER_INSTANCE && wParam.ToInt32() == ACTIVATE_OTHER_INSTANCE_PARAM)
            {
                if (WindowState == WindowState.Minimized)
                    WindowState = WindowState.Maximized;
                Show();
                Activate();
                handled = true;
            }
            return IntPtr.Zero;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (App.strReserveShowErrorMsg != null)
            {
                MessageBox.Show(App.strReserveShowErrorMsg, Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                App.strReserveShowErrorMsg = null;
            }
            if (App.doShutdown)
            {
                Close();
                return;
            }
            App.DeleteTmpFolder(true);
            RegiHelperSrc.Instance.screenBoardVisible = screenBoard.Visibility;
            CreateEditionMenus();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (RegiHelperSrc.Instance.ProcessHWND == HWND)
                RegiHelperSrc.Instance.ProcessHWND = IntPtr.Zero;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            App.DeleteTmpFolder(false, true);
            Instance = null;
        }
    }
}

using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// What the page explorers' imports call on the main window: the busy animation, the page imported
    /// pages go after, the board's scale, the new board canvas of a page, and the pictures and shapes a
    /// document puts on a page.
    /// </summary>
    public partial class PowerInkWindow
    {
        /// <summary>The page after which imported pages are put; each imported page becomes the next pivot.</summary>
        public PageHolder PivotSli;

        /// <summary>Set while the page list is saved before a page file is opened, so no second question is asked.</summary>
        public bool bDoNotNotiBDFfirst;

        /// <summary>When the board's view was last reset (tick count), so a resize the reset causes is not taken for a new one.</summary>
        public long ZoomViewCallTime;

        /// <summary>Device pixels per WPF unit, vertically (1.25 at 120 DPI).</summary>
        public static double ratioY
        {
            get { return System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / SystemParameters.PrimaryScreenHeight; }
        }

        /// <summary>The board's width to height (1.78 on a 16:9 screen).</summary>
        public static double ratioScr
        {
            get { return SWidth() / SHeight(); }
        }

        /// <summary>Side margin of the board (WPF units); the board fills the screen, so none.</summary>
        public static double rectOffset = 0;

        /// <summary>The layer that presents the board canvas; it takes the canvas's size.</summary>
        public Grid inkPresenter
        {
            get { return gridCanvas; }
        }

        /// <summary>The board follows the page's size and is shown from its top left corner.</summary>
        public void zoomViewInit(bool keepOffset)
        {
            if (canvas == null)
                return;
            inkPresenter.Width = canvas.Width;
            inkPresenter.Height = canvas.Height;
            if (!keepOffset)
                canvas.BringIntoView(new Rect(0, 0, 1, 1));
        }

        /// <summary>
        /// Starts the busy animation (the gifPlay program beside ValdeFen.exe) unless one runs; the
        /// running animation, or null where the program is missing.
        /// </summary>
        public static Process playAniGif(Process p)
        {
            if (p != null && !p.HasExited)
                return p;
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gifPlay.exe");
            if (!File.Exists(exe))
                return null;
            return Process.Start(exe);
        }

        /// <summary>Stops the busy animation; always null, for the caller's variable.</summary>
        public static Process gifPlay_Program_Kill(Process p)
        {
            try
            {
                if (p != null && !p.HasExited)
                    p.Kill();
            }
            catch (InvalidOperationException)
            {
            }
            return null;
        }

        /// <summary>The path, or the first "name (n).ext" beside it that does not exist yet.</summary>
        public static string duplicateNotAllowFileName(string path)
        {
            if (!File.Exists(path))
                return path;
            string dir = Path.GetDirectoryName(path);
            string name = Path.GetFileNameWithoutExtension(path);
            string ext = Path.GetExtension(path);
            for (int n = 1; ; n++)
            {
                string candidate = Path.Combine(dir, name + " (" + n + ")" + ext);
                if (!File.Exists(candidate))
                    return candidate;
            }
        }

        /// <summary>A new white board canvas of screen size, for a page read from a document.</summary>
        public PowerInkCanvas CanvasInitial_Create2()
        {
            PowerInkCanvas pc = new PowerInkCanvas();
            pc.Width = SWidth();
            pc.Height = SHeight();
            pc.Background = Brushes.White;
            return pc;
        }

        /// <summary>Before the first page of a document is shown: the board is visible and its view reset.</summary>
        public void CommonInitial_FirstStart()
        {
            inkPresenter.Visibility = Visibility.Visible;
            ZoomViewCallTime = CNativeWIN32.TickMillis();
        }

        /// <summary>
        /// The strokes of slide nPage of the running slide show, kept as DataRoot\tmp\ppt_&lt;n&gt;.isf; bClear
        /// also clears them from the board.
        /// </summary>
        public void savePPTPageStroke(int nPage, bool bClear)
        {
            if (canvas == null)
                return;
            string dir = PowerInkConfig.DataRootPath + Utils.SEPA + "tmp";
            Directory.CreateDirectory(dir);
            using (FileStream fs = new FileStream(dir + Utils.SEPA + "ppt_" + nPage + ".isf", FileMode.Create))
                canvas.Strokes.Save(fs);
            if (bClear)
                canvas.Strokes.Clear();
        }

        /// <summary>
        /// The ellipse inside the box of the stroke's first two points, as a stroke of 72 points with
        /// the same drawing attributes.
        /// </summary>
        public Stroke getGeoStroke_EllipseShapeBrush(ref Stroke strk)
        {
            if (strk.StylusPoints.Count < 2)
                return strk;
            Rect box = new Rect(strk.StylusPoints[0].ToPoint(), strk.StylusPoints[1].ToPoint());
            double cx = box.X + box.Width / 2, cy = box.Y + box.Height / 2;
            StylusPointCollection pts = new StylusPointCollection();
            for (int i = 0; i <= 72; i++)
            {
                double a = Math.PI * 2 * i / 72;
                pts.Add(new StylusPoint(cx + box.Width / 2 * Math.Cos(a), cy + box.Height / 2 * Math.Sin(a)));
            }
            strk = new Stroke(pts, strk.DrawingAttributes.Clone());
            return strk;
        }

        /// <summary>
        /// Puts the picture file on the canvas: size and position (scaled by scale), turned by angle
        /// about its centre. A page background (bFirstCanvas, or a small picture not forced onto the
        /// canvas) lies behind everything and is not selectable; any other picture is an item on the page.
        /// </summary>
        public Image viewer_ImageAttachedEvent2(PowerInkCanvas target, string path, double angle, Point size, Point pos, Point offset,
            Point scale, bool bMove, bool bFirstCanvas, bool bIsSmallImage, bool isCanvasImageForce, bool bSelect)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            BitmapImage src = new BitmapImage();
            src.BeginInit();
            src.CacheOption = BitmapCacheOption.OnLoad;
            src.UriSource = new Uri(path);
            src.EndInit();
            Image img = new Image();
            img.Source = src;
            img.Stretch = Stretch.Fill;
            img.Width = size.X * scale.X;
            img.Height = size.Y * scale.Y;
            img.RenderTransformOrigin = new Point(0.5, 0.5);
            img.RenderTransform = new RotateTransform(angle);
            InkCanvas.SetLeft(img, pos.X + offset.X);
            InkCanvas.SetTop(img, pos.Y + offset.Y);
            bool background = bFirstCanvas && !isCanvasImageForce;
            img.Tag = new ItemDesc(background ? ItemDesc.CONTENT_TYPE.PAGE : ItemDesc.CONTENT_TYPE.IMAGE, img, path);
            if (background)
            {
                img.IsHitTestVisible = false;
                Panel.SetZIndex(img, 0);
                target.Children.Insert(0, img);
            }
            else
            {
                target.Children.Add(img);
            }
            return img;
        }
    }
}

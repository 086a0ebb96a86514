using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using System.Xml.Linq;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// The older page explorer's own core that its other pieces use and do not hold: its view's start, its
    /// state, the page list (select, show, save, add), the events it raises, the document import steps
    /// (page range, XPS pages by timer, PowerPoint) and the IWB shapes its readers hand on.
    /// </summary>
    public partial class PageNaviPopup : INotifyPropertyChanged
    {
        public PageNaviPopup()
        {
            InitializeComponent();
            m_FullScreenSize = new Size(PowerInkWindow.SWidth(), PowerInkWindow.SHeight());
        }

        #region state
        /// <summary>Sub folder of the data root that holds this explorer's thumbnails and converted documents.</summary>
        public string PageDocuFileSubFolder = "PageDocu";
        /// <summary>The page file (.bdf) the pages were opened from; "" for an imported document.</summary>
        public string PageDocuFile = "";
        public string mCurFileDoc = "";
        /// <summary>Milliseconds to wait after unzipping an IWB file.</summary>
        private int delayzip = 500;
        /// <summary>Media folder of the IWB file being read (its video hrefs are relative to it).</summary>
        private string str_doc_root = "";

        private PageHolder m_selectedPageHolder;
        private Size m_FullScreenSize;
        /// <summary>Pages on a transparent board keep a see-through background.</summary>
        public bool IsBackgroundOpacity = false;

        /// <summary>The page range chosen in windowOpenDocSel (1-based) and whether only that part is imported.</summary>
        private bool IsPdfPart = false;
        private int PartFrom = 1;
        private int PartTo = 1;

        private int xpsPageIndex = -1;
        private int xpsPageCount = 0;
        private string baseTime = "";
        private string baseName = "";
        private string xpsFilePath = "";
        private XpsDocument xpsDoc;
        private FixedDocumentSequence docSeq;
        private bool xpsTimer_is_null = true;
        /// <summary>Set by PptToXps when the slides came out as PDF: the PDF import then asks for no page range.</summary>
        private bool bSkipPopupForPDF = false;

        private double pdfZoomScale = 1.0;
        private double progressPos = 0;
        private string pdfDirPath = "";
        private string pdfJaritsoo = "";
        private int pdfXpsPageCount = 0;

        private DispatcherTimer ImportImageAfterProcess_Timer;

        /// <summary>IWB reading: page size, text cursor and the group's style that its shapes inherit.</summary>
        private int canvasWidth = (int)PowerInkWindow.SWidth();
        private int canvasHeight = (int)PowerInkWindow.SHeight();
        private double first_page_width = PowerInkWindow.SWidth();
        private double first_page_height = PowerInkWindow.SHeight();
        private double textPropertyX = 0;
        private double textPropertyY = 0;
        private double textPropertyFontSize = 12;
        private Color textPropertyFontColor = Color.FromArgb(255, 0, 0, 0);
        private bool is_path = false;
        private string gg_fill = "";
        private string gg_fill_opacity = "";
        private string gg_stroke = "";
        private string gg_stroke_dasharray = "";
        private string gg_stroke_linecap = "";
        private string gg_stroke_linejoin = "";
        private string gg_stroke_opacity = "";
        private string gg_stroke_width = "";
        private string gg_transform = "";

        private double ratioX { get { return PowerInkWindow.ratioX; } }
        #endregion

        #region events
        public event PropertyChangedEventHandler PropertyChanged;
        private PageChangedHandler hp;
        private EventProgress hs;
        private PageImportHandler hr;
        private ImportPptToXpsEventHandler ht;
        /// <summary>The current page changed: is it the last page.</summary>
        public event PageChangedHandler PageChanged { add { hp += value; } remove { hp -= value; } }
        /// <summary>The current page changed: is it the first page.</summary>
        public event EventProgress Progressed { add { hs += value; } remove { hs -= value; } }
        /// <summary>Import progress in percent.</summary>
        public event PageImportHandler PageImporting { add { hr += value; } remove { hr -= value; } }
        /// <summary>Asks for a PowerPoint document to be imported again (after PowerPoint was repaired).</summary>
        public event ImportPptToXpsEventHandler ImportPptToXpsEvent { add { ht += value; } remove { ht -= value; } }

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region page list
        public static readonly DependencyProperty currentPageProperty =
            DependencyProperty.Register("currentPage", typeof(int), typeof(PageNaviPopup), new PropertyMetadata(0));

        /// <summary>Number of pages in the list.</summary>
        public int PageCount
        {
            get
            {
                WrapPanel panel = scrollview.Content as WrapPanel;
                return panel == null ? 0 : panel.Children.Count;
            }
        }

        /// <summary>The current page, 1-based; setting it tells whether it is the last and the first page.</summary>
        public int currentPage
        {
            get { return Convert.ToInt32(GetValue(currentPageProperty).ToString()); }
            private set
            {
                SetValue(currentPageProperty, value);
                if (hp != null && PageCount > 0)
                    hp(this, value == PageCount);
                if (hs != null)
                    hs(this, value <= 1);
            }
        }

        /// <summary>
        /// Shows page ph on the board: the page on the board is saved first, then ph's canvas (kept, or
        /// rebuilt from its XAML) becomes the board.
        /// </summary>
        void hw(PageHolder ph)
        {
            PowerInkWindow mw = PowerInkWindow.Instance;
            if (ph == null || mw == null)
                return;
            if (mw.CurSli != null && mw.CurSli != ph && mw.canvas != null && getIndex(mw.CurSli) > -1)
                SaveCanvas(mw.CurSli, mw.canvas);
            PowerInkCanvas pc = ph.canvas;
            if (pc == null)
                pc = (string.IsNullOrEmpty(ph.XamlCanvas) ? null : XamlReader.Parse(ph.XamlCanvas) as PowerInkCanvas) ?? new PowerInkCanvas();
            mw.CanvasInitialize(pc, ph);
            currentPage = getIndex(ph) + 1;
        }

        /// <summary>A click on a page's thumbnail selects that page and shows it.</summary>
        void sli_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PageHolder ph = sender as PageHolder;
            if (ph == null)
                return;
            if (m_selectedPageHolder != null)
                m_selectedPageHolder.IsSelected = false;
            m_selectedPageHolder = ph;
            ph.IsSelected = true;
            hw(ph);
        }

        void sli_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PageHolder ph = sender as PageHolder;
            if (ph != null)
                ph.BringIntoView();
        }

        /// <summary>
        /// Keeps the canvas in its page: its XAML, and a new thumbnail of what is drawn on it.
        /// </summary>
        public void SaveCanvas(PageHolder sli, PowerInkCanvas canvas)
        {
            if (sli == null || canvas == null)
                return;
            sli.XamlCanvas = XamlWriter.Save(canvas);
            sli.canvas = canvas;
            if (canvas.ActualWidth > 0 && canvas.ActualHeight > 0)
            {
                RenderTargetBitmap rtb = new RenderTargetBitmap(400, 225, 96, 96, PixelFormats.Pbgra32);
                DrawingVisual dv = new DrawingVisual();
                using (DrawingContext dc = dv.RenderOpen())
                {
                    dc.DrawRectangle(Brushes.White, null, new Rect(0, 0, 400, 225));
                    dc.DrawRectangle(new VisualBrush(canvas), null, new Rect(0, 0, 400, 225));
                }
                rtb.Render(dv);
                string thumb = NewThumbPath();
                SaveJpeg(rtb, thumb);
                DeleteThumb(sli.IconPath);
                sli.IconPath = thumb;
            }
            if (SaveCanvasAfterProcess != null)
                SaveCanvasAfterProcess(sli, canvas);
        }

        /// <summary>Puts an empty white page of screen size into the list at index idx (at the end past it).</summary>
        public void AddEmplyPage(int idx)
        {
            WrapPanel panel = (WrapPanel)scrollview.Content;
            PowerInkCanvas pc = new PowerInkCanvas();
            pc.Width = PowerInkWindow.SWidth();
            pc.Height = PowerInkWindow.SHeight();
            pc.Background = Brushes.White;
            PageHolder ph = new PageHolder();
            ph.CreateTime = DateTime.Now;
            ph.Margin = new Thickness(1);
            ph.XamlCanvas = XamlWriter.Save(pc);
            if (0 <= idx && idx < panel.Children.Count)
                panel.Children.Insert(idx, ph);
            else
                panel.Children.Add(ph);
            NotifyPropertyChanged("PageCount");
        }

        /// <summary>Saves the page list as a page file (.bdf) under a name the user chooses.</summary>
        public void SaveToNewFile()
        {
            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.DefaultExt = "bdf";
            dlg.Filter = "Page File|*.bdf|All Files (*.*)|*.*";
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                return;
            PowerInkWindow mw = PowerInkWindow.Instance;
            if (mw != null && mw.CurSli != null && getIndex(mw.CurSli) > -1)
                SaveCanvas(mw.CurSli, mw.canvas);
            File.WriteAllText(dlg.FileName, XamlWriter.Save(scrollview.Content));
            PageDocuFile = dlg.FileName;
            mCurFileDoc = dlg.FileName;
        }

        /// <summary>Removes every item, from the last to the first.</summary>
        private void smartClear(IList p)
        {
            for (int i = p.Count - 1; -1 < i; i--)
                p.RemoveAt(i);
        }

        /// <summary>After an opened page file is shown: the board follows the page's size.</summary>
        void timer_Tick(object sender, EventArgs e)
        {
            ((DispatcherTimer)sender).Stop();
            PowerInkWindow.Instance.canvasInkPresenterSizeSync();
            PowerInkWindow.Instance.ZoomViewCallTime = CNativeWIN32.TickMillis();
            PowerInkWindow.Instance.zoomViewInit(false);
        }

        /// <summary>Once an imported image page is laid out: the board follows its size and it is scrolled into view.</summary>
        void ImportImageAfterProcess_Timer_Tick(object sender, EventArgs e)
        {
            ((DispatcherTimer)sender).Stop();
            PowerInkWindow.Instance.ZoomViewCallTime = CNativeWIN32.TickMillis();
            PowerInkWindow.Instance.zoomViewInit(false);
            if (m_selectedPageHolder != null)
                m_selectedPageHolder.BringIntoView();
        }
        #endregion

        #region thumbnails
        private string NewThumbPath()
        {
            string dir = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder;
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return PowerInkWindow.duplicateNotAllowFileName(dir + Utils.SEPA + "thumb" + CNativeWIN32.TickMillis() + ".jpg");
        }

        private static void SaveJpeg(BitmapSource bmp, string path)
        {
            JpegBitmapEncoder enc = new JpegBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(bmp));
            using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write))
                enc.Save(fs);
        }

        /// <summary>Only the thumbnails this explorer made ("thumb" in the name) are deleted, never a source image.</summary>
        private static void DeleteThumb(string iconPath)
        {
            if (iconPath == null || iconPath.IndexOf("thumb") < 0)
                return;
            try
            {
                File.Delete(iconPath);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>A w x h thumbnail of the image file; the page's old thumbnail is deleted.</summary>
        public string MakePageIcon(string FilePath, double w, double h, string oldIconPath)
        {
            DeleteThumb(oldIconPath);
            string thumb = NewThumbPath();
            if (-1 < FilePath.LastIndexOf("."))
            {
                BitmapImage src = new BitmapImage();
                src.BeginInit();
                src.CacheOption = BitmapCacheOption.OnLoad;
                src.UriSource = new Uri(FilePath);
                src.EndInit();
                SaveJpeg(new TransformedBitmap(src, new ScaleTransform(w / src.PixelWidth, h / src.PixelHeight)), thumb);
            }
            return thumb;
        }
        #endregion

        #region document import
        internal static void office2XpsErrorProcess(string str)
        {
            PageNavi2018.office2XpsErrorProcess(str);
        }

        /// <summary>
        /// The image of docPath, decoded no larger than the document quality allows (4000 pixels above
        /// quality 8, else 2000); a pen hub page is taken as it is.
        /// </summary>
        public BitmapImage isBigFile(ref string docPath, bool isPenHub = false)
        {
            BitmapImage bImg = new BitmapImage(new Uri(docPath));
            int maxSize = 8 < RegiHelperSrc.Instance.DocConvertQuility789Pro ? 4000 : 2000;
            if (isPenHub || (bImg.PixelWidth <= maxSize && bImg.PixelHeight <= maxSize))
                return bImg;
            BitmapImage small = new BitmapImage();
            small.BeginInit();
            small.UriSource = new Uri(docPath);
            if (bImg.PixelWidth >= bImg.PixelHeight)
                small.DecodePixelWidth = maxSize;
            else
                small.DecodePixelHeight = maxSize;
            small.EndInit();
            return small;
        }

        /// <summary>Takes the page range chosen in the open dialog (PageNavi2018.PageRangeOf).</summary>
        private void PrintPageSetting(windowOpenDocSel dlg)
        {
            IsPdfPart = PageNavi2018.PageRangeOf(dlg, out PartFrom, out PartTo);
        }

        /// <summary>
        /// Waits (up to 30 s, keeping the window responsive) until the previous document's page timer is
        /// done; false if it still runs.
        /// </summary>
        private bool xpsTimerIsNullWaitWhile()
        {
            return PageNavi2018.WaitUntil(() => xpsTimer_is_null);
        }

        /// <summary>
        /// One XPS page a tick: page xpsPageIndex is drawn to a JPEG in a folder of this import; after the
        /// last page the folder's pages are put into the list (one page each, or combined).
        /// </summary>
        private void xpsTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = (DispatcherTimer)sender;
            timer.Stop();
            string dir = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder + Utils.SEPA + "Xps" + Utils.SEPA + "xps_" + baseTime;
            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            xpsPageIndex++;
            if (docSeq != null && xpsPageIndex < xpsPageCount && xpsPageIndex < docSeq.DocumentPaginator.PageCount)
            {
                try
                {
                    DocumentPage page = docSeq.DocumentPaginator.GetPage(xpsPageIndex);
                    int scale = IsCombineDocument ? 2 : 3;
                    RenderTargetBitmap rtb = new RenderTargetBitmap(Math.Max(1, (int)page.Size.Width * scale), Math.Max(1, (int)page.Size.Height * scale),
                        96 * scale, 96 * scale, PixelFormats.Pbgra32);
                    rtb.Render(page.Visual);
                    SaveJpeg(rtb, dir + Utils.SEPA + string.Format("{0:0000}", xpsPageIndex + 1) + ".jpg");
                    if (hr != null)
                        hr(this, 100.0 * xpsPageIndex / xpsPageCount);
                    timer.Start();
                    return;
                }
                catch (Exception ex)
                {
                    office2XpsErrorProcess(ex.Message);
                }
            }
            xpsTimer_is_null = true;
            if (xpsDoc != null)
                xpsDoc.Close();
            xpsDoc = null;
            docSeq = null;
            IsPdfPart = false;
            PartFrom = 1;
            ImportPdfAfterProcess(dir);
            if (hr != null)
                hr(this, 100.0);
        }

        /// <summary>
        /// Turns a presentation into pages after the current page: PowerPoint writes it as XPS (or as PDF,
        /// which is then imported as a PDF), and the XPS pages go in one a tick.
        /// </summary>
        public void ImportPptToXps(string docPath)
        {
            openDocFile = docPath;
            openDocExt = ".ppt";
            if (!Cmd.useFirstDoc)
            {
                windowOpenDocSel docSel = new windowOpenDocSel(this);
                windowOpenDocSel.CurrentInstance = docSel;
                if (!docSel.ShowDialog().GetValueOrDefault())
                    return;
                RegiHelperSrc.Instance.isScaleFixMode = false;
                PrintPageSetting(docSel);
            }
            else
            {
                IsCombineDocument = false;
            }
            string xfile = PptToXps(docPath);
            if (string.IsNullOrEmpty(xfile) || !File.Exists(xfile))
                return;
            if (xfile.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                ImportPdf(xfile, false);
                return;
            }
            if (!xpsTimerIsNullWaitWhile())
                return;
            xpsFilePath = xfile;
            xpsDoc = new XpsDocument(xpsFilePath, FileAccess.Read);
            docSeq = xpsDoc.GetFixedDocumentSequence();
            baseTime = DateTime.Now.Ticks.ToString();
            xpsPageCount = IsPdfPart ? PartTo : docSeq.DocumentPaginator.PageCount;
            xpsPageIndex = IsPdfPart ? PartFrom - 2 : -1;
            DispatcherTimer xpsTimer = new DispatcherTimer();
            xpsTimer.Interval = TimeSpan.FromMilliseconds(100);
            PowerInkWindow.Instance.PivotSli = PowerInkWindow.Instance.CurSli;
            xpsTimer_is_null = false;
            xpsTimer.Tick += xpsTimer_Tick;
            xpsTimer.Start();
        }
        #endregion

        #region IWB shapes
        /// <summary>An IWB/SVG colour ("#rrggbb", "rgb(r,g,b)" or a name) with the opacity as alpha.</summary>
        Color rgb2Color(string rgb, string opacity)
        {
            return CNativeWIN32.getRgb2Color(rgb, opacity);
        }

        /// <summary>An IWB stroke width in pixels; an empty or zero width gives def, so the line still shows.</summary>
        double iwbToWidth(string width, double def)
        {
            if (string.IsNullOrEmpty(width))
                return def;
            double d = CNativeWIN32.getPixelDouble(width);
            return d > 0 ? d : def;
        }

        /// <summary>The points of stringArr2PointCollection as stylus points.</summary>
        StylusPointCollection stringArr2StylusPointCollection(string[] points, ref Point transf, bool bClose)
        {
            return new StylusPointCollection(stringArr2PointCollection(points, ref transf, bClose));
        }

        /// <summary>An SVG path of an ink note: its outline, flattened, as a stroke, and its fill as a polygon.</summary>
        void DoIwbPathProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string path_d, string path_fill, string path_fill_opacity,
            string path_stroke, string path_stroke_dasharray, string path_stroke_linecap, string path_stroke_linejoin,
            string path_stroke_opacity, string path_stroke_width, string path_transform)
        {
            if (string.IsNullOrEmpty(path_d))
                return;
            Point transf = getTransform(path_transform);
            PathGeometry geo = PathGeometry.CreateFromGeometry(Geometry.Parse(path_d)).GetFlattenedPathGeometry();
            foreach (PathFigure fig in geo.Figures)
            {
                PointCollection pc = new PointCollection();
                pc.Add(fig.StartPoint);
                foreach (PathSegment seg in fig.Segments)
                {
                    if (seg is PolyLineSegment)
                        foreach (Point p in ((PolyLineSegment)seg).Points) pc.Add(p);
                    else if (seg is LineSegment)
                        pc.Add(((LineSegment)seg).Point);
                }
                PointCollection moved = new PointCollection(pc.Select(p => new Point(p.X + transf.X, p.Y + transf.Y)));
                if (!string.IsNullOrEmpty(path_stroke) && path_stroke != "none")
                {
                    Stroke strkd = new Stroke(new StylusPointCollection(moved));
                    strkd.DrawingAttributes.Width = strkd.DrawingAttributes.Height = iwbToWidth(path_stroke_width, 1);
                    strkd.DrawingAttributes.Color = rgb2Color(path_stroke, path_stroke_opacity);
                    canvas.Strokes.Add(strkd);
                }
                if (!string.IsNullOrEmpty(path_fill) && path_fill != "none")
                    canvas.AddPolygon(moved, rgb2Color(path_fill, "1"), CNativeWIN32.ToDouble(path_fill_opacity, 1), getRotateAngle(path_transform));
            }
        }

        /// <summary>A link of the document: its file name as a text that opens the link when clicked.</summary>
        void DoIwbAProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string a_id, string a_requiredExtensions, string a_href)
        {
            if (string.IsNullOrEmpty(a_href))
                return;
            Hyperlink link = new Hyperlink(new Run(Path.GetFileName(a_href)));
            link.NavigateUri = new Uri(a_href, UriKind.RelativeOrAbsolute);
            link.RequestNavigate += (s, e) => System.Diagnostics.Process.Start(e.Uri.ToString());
            TextBlock tb = new TextBlock(link);
            tb.Tag = a_id;
            canvas.Children.Add(tb);
        }

        /// <summary>A circle is the ellipse with both radii r.</summary>
        void DoIwbCircleProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string circle_cx, string circle_cy, string circle_fill,
            string circle_fill_opacity, string circle_id, string circle_r, string circle_stroke, string circle_stroke_dasharray,
            string circle_stroke_linecap, string circle_stroke_opacity, string circle_stroke_width, string circle_transform)
        {
            DoIwbEllipseProcess(ref CurSli, ref canvas, circle_cx, circle_cy, circle_fill, circle_fill_opacity, circle_id, circle_r, circle_r,
                circle_stroke, circle_stroke_dasharray, circle_stroke_linecap, circle_stroke_opacity, circle_stroke_width, circle_transform);
        }

        /// <summary>
        /// A polyline is a pen stroke (its kind from the id, as for polygons); the pressures, one a point,
        /// become the points' pressure.
        /// </summary>
        void DoIwbPolylineProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string polyline_id, string[] polyline_points,
            string polyline_stroke, string polyline_stroke_dasharray, string polyline_stroke_linecap, string polyline_stroke_linejoin,
            string polyline_stroke_opacity, string polyline_stroke_width, string polyline_transform, ref string polyline_pressures)
        {
            Point transf = getTransform(polyline_transform);
            StylusPointCollection stpc = stringArr2StylusPointCollection(polyline_points, ref transf, false);
            if (stpc.Count == 0)
                return;
            string[] pressures = polyline_pressures.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < stpc.Count && i < pressures.Length; i++)
            {
                StylusPoint sp = stpc[i];
                sp.PressureFactor = (float)Math.Max(0, Math.Min(1, CNativeWIN32.ToDouble(pressures[i], 0.5)));
                stpc[i] = sp;
            }
            Stroke strkd;
            if (polyline_id.IndexOf("_NormalPenStroke_") > -1)
                strkd = new NormalPenStroke(stpc);
            else if (polyline_id.IndexOf("_PressureStroke_") > -1)
                strkd = new PressureStroke(stpc);
            else if (polyline_id.IndexOf("_HighlightPenStroke_") > -1)
                strkd = new HighlightPenStroke(stpc);
            else
                strkd = new Stroke(stpc);
            strkd.DrawingAttributes.Width = strkd.DrawingAttributes.Height = iwbToWidth(polyline_stroke_width, 1);
            strkd.DrawingAttributes.Color = rgb2Color(polyline_stroke, polyline_stroke_opacity);
            canvas.Strokes.Add(strkd);
        }
        #endregion

        /// <summary>
        /// The state of reading one IWB document (its pages and the attributes of the element being read),
        /// walked by ProcessChildElements onto vh's page list.
        /// </summary>
        private sealed partial class IwbImportContext
        {
            public IwbImportContext(PageNaviPopup vh, IEnumerable<XElement> childList, string iwb_dirfull, int pageIdx)
            {
                this.vh = vh;
                this.childList = childList;
                this.iwb_dirfull = iwb_dirfull;
                this.pageIdx = pageIdx;
                action = ProcessChildElements;
            }

            public PageNaviPopup vh;
            public IEnumerable<XElement> childList;
            public string iwb_dirfull;
            public Action action;
            public Action innerAction;
            public PageHolder CurSli;
            public PowerInkCanvas canvas;
            public List<PageHolder> sliList = new List<PageHolder>();
            public int pageCnt;
            public int pageIdx;
            string vname, vvalue;
            string a_id, a_requiredExtensions, a_href;
            string circle_id, circle_cx, circle_cy, circle_r, circle_fill, circle_fill_opacity, circle_stroke, circle_stroke_dasharray,
                circle_stroke_linecap, circle_stroke_opacity, circle_stroke_width, circle_transform;
            string ellipse_id, ellipse_cx, ellipse_cy, ellipse_rx, ellipse_ry, ellipse_fill, ellipse_fill_opacity, ellipse_stroke,
                ellipse_stroke_dasharray, ellipse_stroke_linecap, ellipse_stroke_opacity, ellipse_stroke_width, ellipse_transform;
            string g_fill, g_fill_opacity, g_stroke, g_stroke_dasharray, g_stroke_linecap, g_stroke_linejoin, g_stroke_opacity,
                g_stroke_width, g_transform;
            string image_id, image_x, image_y, image_width, image_height, image_requiredExtension, image_transform, image_href,
                image_fill_opacity;
            string line_id, line_x1, line_y1, line_x2, line_y2, line_stroke, line_stroke_dasharray, line_stroke_linecap,
                line_stroke_opacity, line_stroke_width, line_transform;
            string page_id, page_width, page_height;
            string[] polygon_points, polyline_points;
            string polygon_id, polygon_fill, polygon_fill_opacity, polygon_stroke, polygon_stroke_dasharray, polygon_stroke_linecap,
                polygon_stroke_linejoin, polygon_stroke_opacity, polygon_stroke_width, polygon_transform;
            string polyline_id, polyline_stroke, polyline_stroke_dasharray, polyline_stroke_linecap, polyline_stroke_linejoin,
                polyline_stroke_opacity, polyline_stroke_width, polyline_transform, polyline_pressures;
            string rect_id, rect_x, rect_y, rect_width, rect_height, rect_fill, rect_fill_opacity, rect_stroke, rect_stroke_dasharray,
                rect_stroke_linecap, rect_stroke_linejoin, rect_stroke_opacity, rect_stroke_width, rect_transform;
            string text_id, text_x, text_y, text_fill, text_font_family, text_font_size, text_font_stretch, text_font_style,
                text_font_weight, text_transform;
            string textarea_id, textarea_x, textarea_y, textarea_width, textarea_height, textarea_fill, textarea_font_family,
                textarea_font_size, textarea_font_stretch, textarea_font_style, textarea_font_weight, textarea_text_align,
                textarea_text_decoration, textarea_transform;
            string tspan_id, tspan_fill, tspan_font_family, tspan_font_size, tspan_font_stretch, tspan_font_style, tspan_font_weight,
                tspan_text_align, tspan_text_decoration, tspan_transform, tspan_x, tspan_y;
            string video_id, video_x, video_y, video_width, video_height, video_requiredExtension, video_transform, video_href;
        }
    }
}

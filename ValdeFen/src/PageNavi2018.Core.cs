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
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using System.Xml.Linq;
using Microsoft.Win32;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// The page navigator's core that its other pieces use and do not hold: its state, the page list
    /// (select, show, save, add, delete), the document dispatch of ImportDocFile and the events it raises.
    /// </summary>
    public partial class PageNavi2018
    {
        #region state
        /// <summary>The document being opened and its lower-case extension, read by windowOpenDocSel.</summary>
        public static string openDocFile = "";
        public static string openDocExt = "";
        /// <summary>Date part of the thumbnail file names of this run.</summary>
        public static string nowDateTime = DateTime.Now.ToString("yyyyMMddHHmmss");
        private static Size m_FullScreenSize = new Size(System.Windows.SystemParameters.PrimaryScreenWidth, System.Windows.SystemParameters.PrimaryScreenHeight);

        public static readonly DependencyProperty currentPageProperty =
            DependencyProperty.Register("currentPage", typeof(int), typeof(PageNavi2018), new PropertyMetadata(0));

        /// <summary>Height of the panel, used to keep it on the screen while it is moved.</summary>
        private const int PAGELSIT_HEIGHT = 600;
        /// <summary>Wait after unzipping a whiteboard file, in ms.</summary>
        private int delayzip = 500;

        private PageHolder m_selectedPageHolder;
        private PageHolder CurSli;
        private PowerInkCanvas canvas;
        private List<PageHolder> sliList;
        private PageHolder pageHolderStart;
        /// <summary>The page an XPS import inserts after; DocTransCompleteFirst shows the page after it.</summary>
        private PageHolder importPivot;
        private int m_PageCount;
        private int tmp_PageCount;
        private bool pageRefresh;
        private bool m_IsCombineDocument;
        public bool IsImportBottom = true;
        public bool IsBackgroundOpacity;
        private bool isSkipBackgroundColorBeforeColor;
        private bool bSkipPopupForPDF;
        private bool onImportIWB;
        private bool isDoubleClicked;
        private bool isTreeViewOpening;
        private bool eventAdded;
        private int oldActId = -1;
        private Dictionary<string, string> dictIconFileThumbList = new Dictionary<string, string>();
        private string deletedNeededFileName = "";
        private string now_path;
        private int posContentLibDirStringLen;
        private ListView dragSource;
        private DispatcherTimer hidetimer;

        /// <summary>The board file of the pages (BDF), "" until saved or opened.</summary>
        public string PageDocuFile = "";
        private string mCurFileDoc = "";
        /// <summary>Folder under the data root where this document's converted pages and thumbnails go.</summary>
        private string PageDocuFileSubFolder = "Doc" + DateTime.Now.ToString("yyyyMMddHHmmss");
        private string destFolderSave;
        private string selectedSubFolderSave;

        // Document import
        private bool IsPdfPart;
        private int PartFrom = 1;
        private int PartTo = 1;
        private int xpsPageIndex = -1;
        private int xpsPageCount;
        private string baseTime = "";
        private string baseName = "";
        private string xpsFilePath = "";
        private XpsDocument xpsDoc;
        private FixedDocumentSequence docSeq;
        private bool xpsTimer_is_null = true;
        private double pdfZoomScale = 1;
        private double progressPos;
        private int pdfXpsPageCount;
        private string pdfJaritsoo = "";
        private string pdfDirPath = "";
        private System.Diagnostics.Process m_gifPlay_Program;
        private DispatcherTimer ImportImageAfterProcess_Timer;

        // Moving the panel
        private Point startMousePoint;
        private double startTx, startTy;
        private double offsetPtX, offsetPtY;
        private double? m_ratioX;

        // Whiteboard (IWB/SVG) reader: the file, the walk over its elements and the attributes of the element read.
        private string iwb_dirfull = "";
        private string iwb_filepath = "";
        private string iwb_file_fullpath = "";
        private string prev_filepath = "";
        private long prev_filesize;
        private bool iwbload;
        private int switchRR;
        private int pageIdx;
        private int pageCnt;
        private IEnumerable<XElement> childList;
        private Action action, innerAction;
        private string vname, vvalue;
        private int canvasWidth = (int)System.Windows.SystemParameters.PrimaryScreenWidth;
        private int canvasHeight = (int)System.Windows.SystemParameters.PrimaryScreenHeight;
        private double first_page_width, first_page_height;
        private double textPropertyX, textPropertyY, textPropertyFontSize = 12;
        private Color textPropertyFontColor = Color.FromArgb(255, 0, 0, 0);
        private string a_id, a_requiredExtensions, a_href;
        private string page_id, page_width, page_height;
        private string circle_cx, circle_cy, circle_fill, circle_fill_opacity, circle_id, circle_r, circle_stroke, circle_stroke_dasharray, circle_stroke_linecap, circle_stroke_opacity, circle_stroke_width, circle_transform;
        private string ellipse_cx, ellipse_cy, ellipse_fill, ellipse_fill_opacity, ellipse_id, ellipse_rx, ellipse_ry, ellipse_stroke, ellipse_stroke_dasharray, ellipse_stroke_linecap, ellipse_stroke_opacity, ellipse_stroke_width, ellipse_transform;
        private string g_fill, g_fill_opacity, g_stroke, g_stroke_dasharray, g_stroke_linecap, g_stroke_linejoin, g_stroke_opacity, g_stroke_width, g_transform;
        private string gg_fill, gg_fill_opacity, gg_stroke, gg_stroke_dasharray, gg_stroke_linecap, gg_stroke_linejoin, gg_stroke_opacity, gg_stroke_width, gg_transform;
        private string image_id, image_fill_opacity, image_height, image_href, image_requiredExtension, image_transform, image_width, image_x, image_y;
        private string line_id, line_stroke, line_stroke_dasharray, line_stroke_linecap, line_stroke_opacity, line_stroke_width, line_transform, line_x1, line_x2, line_y1, line_y2;
        private string polygon_fill, polygon_fill_opacity, polygon_id, polygon_stroke, polygon_stroke_dasharray, polygon_stroke_linecap, polygon_stroke_linejoin, polygon_stroke_opacity, polygon_stroke_width, polygon_transform;
        private string[] polygon_points, polyline_points;
        private string polyline_id, polyline_stroke, polyline_stroke_dasharray, polyline_stroke_linecap, polyline_stroke_linejoin, polyline_stroke_opacity, polyline_stroke_width, polyline_transform, polyline_pressures;
        private string rect_fill, rect_fill_opacity, rect_height, rect_id, rect_stroke, rect_stroke_dasharray, rect_stroke_linecap, rect_stroke_linejoin, rect_stroke_opacity, rect_stroke_width, rect_transform, rect_width, rect_x, rect_y;
        private string text_fill, text_font_family, text_font_size, text_font_stretch, text_font_style, text_font_weight, text_id, text_transform, text_x, text_y;
        private string textarea_fill, textarea_font_family, textarea_font_size, textarea_font_stretch, textarea_font_style, textarea_font_weight, textarea_height, textarea_id, textarea_text_align, textarea_text_decoration, textarea_transform, textarea_width, textarea_x, textarea_y;
        private string tspan_fill, tspan_font_family, tspan_font_size, tspan_font_stretch, tspan_font_style, tspan_font_weight, tspan_id, tspan_text_align, tspan_text_decoration, tspan_transform, tspan_x, tspan_y;
        private string video_height, video_href, video_id, video_requiredExtension, video_transform, video_width, video_x, video_y;

        /// <summary>The background images of the whiteboard file being read, by id.</summary>
        private static readonly IwbBackImageLoader static_IwbBackImageLoader = new IwbBackImageLoader();
        /// <summary>The windows of the whiteboard file's objects (none: see IwbObjWindowManager).</summary>
        internal static readonly IwbObjWindowManager static_IwbObjWindowManager = new IwbObjWindowManager();
        #endregion

        #region events
        public event PropertyChangedEventHandler PropertyChanged;

        // Backing fields of the events, called by the pieces under these names.
        private Action<PageHolder> ds;
        private Action<int> dh;
        private Action<bool> du;
        private PageNaviPopup.PageImportHandler dl;
        private PageNaviPopup.PageChangedHandler dj { get { return PageChanged; } }
        private PageNaviPopup.EventProgress dm { get { return Progressed; } }
        private PageNaviPopup.ImportPptToXpsEventHandler dn;
        private PageNaviPopup.EventPageCounterViewer dq;
        private PageNaviPopup.EventSaveCanvasAfterProcess dv;

        /// <summary>A document import started (true) or ended (false).</summary>
        public event Action<bool> ImportRunning { add { du += value; } remove { du -= value; } }
        public event PageNaviPopup.PageImportHandler PageImporting { add { dl += value; } remove { dl -= value; } }
        public event PageNaviPopup.PageChangedHandler PageChanged;
        public event PageNaviPopup.EventProgress Progressed;
        public event PageNaviPopup.ImportPptToXpsEventHandler ImportPptToXpsEvent { add { dn += value; } remove { dn -= value; } }
        public event PageNaviPopup.EventPageCounterViewer PageCounterViewer { add { dq += value; } remove { dq -= value; } }

        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public PageNavi2018()
        {
            InitializeComponent();
            btnUseVisualBrush.IsChecked = PowerInkConfig.UseVisualBrushInPageExplorer;
            ds = ShowPage;
            dh = count => m_PageCount = count;
            du = importing => stpMain1.IsEnabled = !importing;
            dn = ImportPptToXps;
            dv = SaveCanvasIntoPage;
            hidetimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(3) };
            hidetimer.Tick += (s, e) =>
            {
                hidetimer.Stop();
                if (!PowerInkConfig.PageExplorerStayOpen && !IsMouseOver)
                    Visibility = Visibility.Hidden;
            };
        }

        #region pages
        private WrapPanel Pages
        {
            get { return (WrapPanel)scrollview.Content; }
        }

        /// <summary>Shows page ph on the board: the current page is saved first, then ph's canvas is read back from its XAML.</summary>
        private void ShowPage(PageHolder ph)
        {
            PowerInkWindow mw = PowerInkWindow.Instance;
            if (ph == null || mw == null)
                return;
            // A selection held on the page shown goes back on it before the page is kept.
            if (mw.canvas != null)
                mw.preSelectedStrokeAndObjectRemove();
            // A slide show over the page shown ends with it: the page gets back its own ink and background before it is kept.
            if (CPPTMake.Instance != null)
                mw.EndSlideShow();
            if (mw.CurSli != null && mw.canvas != null && Pages.Children.Contains(mw.CurSli))
                SaveCanvas(mw.CurSli, mw.canvas);
            foreach (PageHolder other in Pages.Children.OfType<PageHolder>())
                other.IsSelected = other == ph;
            m_selectedPageHolder = ph;
            PowerInkCanvas pc = null;
            if (!string.IsNullOrEmpty(ph.XamlCanvas))
                pc = XamlReader.Parse(effectErrorPrevent(ph.XamlCanvas)) as PowerInkCanvas;
            pc = pc ?? new PowerInkCanvas();
            pc.ReInitCustomStrokes();
            pc.CommandStack.Clear();
            double w = pc.Width, h = pc.Height;
            mw.CanvasInitialize(pc, ph);
            // A page longer or wider than the screen (a document merged on one page) keeps its size.
            if (!double.IsNaN(w) && w > pc.Width)
                pc.Width = w;
            if (!double.IsNaN(h) && h > pc.Height)
                pc.Height = h;
            mw.canvasInkPresenterSizeSync();
            // Strokes the pen hub sent for this page while it was not shown.
            Utils.PipeMemStrokeFlush(pc, ph);
            calcCurrentPage(ph);
            ph.BringIntoView();
        }

        private void sli_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PageHolder ph = sender as PageHolder;
            if (ph == null)
                return;
            pageHolderStart = ph;
            ds(ph);
        }

        private void sli_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            PageHolder ph = sender as PageHolder;
            if (ph != null && e != null)
                e.Handled = true;
        }

        /// <summary>Saves the canvas dc into page sli, through the navigator's saver and the other listeners of SaveCanvasAfterProcess.</summary>
        public void SaveCanvas(PageHolder sli, PowerInkCanvas dc)
        {
            if (sli == null || dc == null)
                return;
            dv(sli, dc);
        }

        /// <summary>
        /// Keeps the canvas dc as the XAML of page sli and refreshes its thumbnail: with the Live
        /// toggle the canvas itself, else a picture of it (the canvas may be emptied once another page is shown).
        /// </summary>
        private void SaveCanvasIntoPage(PageHolder sli, PowerInkCanvas dc)
        {
            sli.XamlCanvas = XamlWriter.Save(dc);
            if (PowerInkConfig.UseVisualBrushInPageExplorer || dc.ActualWidth <= 0 || dc.ActualHeight <= 0)
            {
                // The picture lies above the brush: it goes, so the canvas shows.
                if (sli.imgIcon != null)
                    sli.imgIcon.Source = null;
                sli.SetBrush(dc);
                return;
            }
            System.Windows.Media.Imaging.RenderTargetBitmap bmp = new System.Windows.Media.Imaging.RenderTargetBitmap(400, 225, 96, 96, PixelFormats.Pbgra32);
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext c = visual.RenderOpen())
            {
                c.DrawRectangle(Brushes.White, null, new Rect(0, 0, 400, 225));
                c.DrawRectangle(new VisualBrush(dc) { Stretch = Stretch.Uniform }, null, new Rect(0, 0, 400, 225));
            }
            bmp.Render(visual);
            string thumb = PowerInkWindow.duplicateNotAllowFileName(MakePageIcon("", 400, 225, sli.IconPath));
            SaveBitmap(bmp, thumb);
            sli.SetBrush(null);
            sli.IconPath = thumb;
        }

        /// <summary>Adds a page holding the canvas dc after the selected page (the selection stays) and returns it.</summary>
        public PageHolder AddNewCanvas(PowerInkCanvas dc)
        {
            int index = m_selectedPageHolder == null ? Pages.Children.Count : Pages.Children.IndexOf(m_selectedPageHolder) + 1;
            PageHolder ph = NewPage();
            Pages.Children.Insert(Math.Max(0, index), ph);
            ph.canvas = dc;
            ph.XamlCanvas = XamlWriter.Save(dc);
            NotifyPropertyChanged("PageCount");
            return ph;
        }

        private PageHolder NewPage()
        {
            PageHolder ph = new PageHolder();
            ph.CreateTime = DateTime.Now;
            ph.Margin = new Thickness(1, 1, 1, 1);
            ph.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
            ph.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);
            return ph;
        }

        /// <summary>
        /// Makes sure there is a page at index, as the whiteboard reader takes holder n-1 for its n-th
        /// page: an empty white page of the board's size is added at the end when the list is shorter.
        /// With insert the empty page is always put at index (the end when past it).
        /// </summary>
        private void AddEmplyPage(int index, bool insert = false)
        {
            if (!insert && index < Pages.Children.Count)
                return;
            PowerInkCanvas pc = new PowerInkCanvas();
            pc.Width = PowerInkWindow.SWidth();
            pc.Height = PowerInkWindow.SHeight();
            pc.Background = Brushes.White;
            PageHolder ph = NewPage();
            ph.XamlCanvas = XamlWriter.Save(pc);
            Pages.Children.Insert(Math.Min(Math.Max(0, index), Pages.Children.Count), ph);
            NotifyPropertyChanged("PageCount");
        }

        private void btnAddPage_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow mw = PowerInkWindow.Instance;
            if (mw.CurSli != null && mw.canvas != null && Pages.Children.Contains(mw.CurSli))
                SaveCanvas(mw.CurSli, mw.canvas);
            int index = mw.CurSli == null ? Pages.Children.Count : Pages.Children.IndexOf(mw.CurSli) + 1;
            if (index <= 0)
                index = Pages.Children.Count;
            AddEmplyPage(index, true);
            ds((PageHolder)Pages.Children[Math.Min(index, Pages.Children.Count - 1)]);
        }

        /// <summary>Removes the selected page and shows the one that takes its place; the last page is emptied instead.</summary>
        private void btnDeletePage_Click(object sender, RoutedEventArgs e)
        {
            PageHolder ph = m_selectedPageHolder ?? PowerInkWindow.Instance.CurSli;
            int index = ph == null ? -1 : Pages.Children.IndexOf(ph);
            if (index < 0)
                return;
            if (ph.IconPath != null && dictIconFileThumbList.ContainsKey(ph.IconPath))
                dictIconFileThumbList.Remove(ph.IconPath);
            Pages.Children.RemoveAt(index);
            if (Pages.Children.Count == 0)
                AddEmplyPage(0);
            pageRefresh = true;
            NotifyPropertyChanged("PageCount");
            ds((PageHolder)Pages.Children[Math.Min(index, Pages.Children.Count - 1)]);
        }

        /// <summary>Saves the pages into their board file, asking for one when there is none yet.</summary>
        private void miSave_Click(object sender, RoutedEventArgs e)
        {
            SaveCurPage();
            if (string.IsNullOrEmpty(PageDocuFile))
            {
                miSaveAs_Click(sender, e);
                return;
            }
            using (StreamWriter streamWriter = new StreamWriter(PageDocuFile))
                XamlWriter.Save(scrollview.Content, streamWriter);
        }

        private void SaveToNewFile()
        {
            SaveCurPage();
            miSaveAs_Click(null, null);
        }

        private void SaveCurPage()
        {
            PowerInkWindow mw = PowerInkWindow.Instance;
            // A held selection goes back on the page first, so it is saved with it.
            mw.flushStrokesAll(null);
            if (mw.CurSli != null && mw.canvas != null)
                SaveCanvas(mw.CurSli, mw.canvas);
        }

        /// <summary>The page of pen user tid for the pen page pgsq; made (a blank page signed with the user's name) when there is none.</summary>
        public PageHolder GetPenUserPage(int tid, ulong pgsq)
        {
            PageHolder ph = Pages.Children.OfType<PageHolder>().FirstOrDefault(p => p.tid == tid && p.pgsq == pgsq);
            if (ph == null)
            {
                ImportImage("", 0, tid, pgsq);
                ph = Pages.Children.OfType<PageHolder>().FirstOrDefault(p => p.tid == tid && p.pgsq == pgsq);
            }
            return ph;
        }

        public PageHolder getSelectedPageHolder() { return m_selectedPageHolder; }
        public void setSelectedPageHolder(PageHolder ph) { m_selectedPageHolder = ph; }
        public string getPageDocuFileSubFolder() { return PageDocuFileSubFolder; }
        public Dictionary<string, string> getDictIconFileThumbList() { return dictIconFileThumbList; }

        private void clear_content()
        {
            removeAllPageList();
            static_IwbBackImageLoader.Clear();
            ViewerAction.Media.Clear();
            NotifyPropertyChanged("PageCount");
        }

        /// <summary>Empties a list of strokes, elements or pages.</summary>
        private static void smartClear(IList list)
        {
            if (list != null)
                list.Clear();
        }
        #endregion

        #region documents
        /// <summary>
        /// Opens each file as pages by its kind: board and whiteboard files replace the pages, documents and
        /// images are added, video and sound (the library's media kinds) go on the current page as a player.
        /// With bSkipDocSelDialog a PDF opens without the page range dialog (all pages, one page each). Returns
        /// whether any file was taken.
        /// </summary>
        public bool ImportDocFile(string[] files, bool bSkipDocSelDialog = false)
        {
            bool done = false;
            foreach (string file in files ?? new string[0])
            {
                if (!File.Exists(file))
                    continue;
                if (bSkipDocSelDialog)
                {
                    // Nothing of the last dialog's range or merge choice stays for this file (nor
                    // for the PDF an Office export may fall back to).
                    IsPdfPart = false;
                    PartFrom = 1;
                    IsCombineDocument = false;
                }
                openDocFile = file;
                openDocExt = Path.GetExtension(file).ToLowerInvariant();
                try
                {
                    switch (openDocExt)
                    {
                        case ".bdf":
                        case ".iwb":
                        case ".zip":
                        case ".svg":
                            OpenDocuFile(file);
                            break;
                        case ".pdf":
                            bSkipPopupForPDF = bSkipDocSelDialog;
                            ImportPdf(file, false);
                            break;
                        case ".xps":
                            ImportXps(file);
                            break;
                        case ".ppt":
                        case ".pptx":
                        case ".pps":
                        case ".ppsx":
                        case ".pptm":
                            openDocExt = ".ppt";
                            ImportPptToXps(file);
                            break;
                        case ".doc":
                        case ".docx":
                            openDocExt = ".doc";
                            ImportWordPdfToXps(file);
                            break;
                        case ".xls":
                        case ".xlsx":
                            openDocExt = ".xls";
                            ImportXlsToXps(file);
                            break;
                        case ".hwp":
                            ImportHwpToXps(file);
                            break;
                        case ".jpg":
                        case ".jpeg":
                        case ".png":
                        case ".bmp":
                        case ".gif":
                        case ".tif":
                        case ".tiff":
                            ImportImage(file, 0);
                            break;
                        case ".avi":
                        case ".mov":
                        case ".mpeg":
                        case ".mpg":
                        case ".wmv":
                        case ".mp4":
                        case ".asf":
                        case ".mp3":
                        case ".wma":
                        case ".wav":
                            PowerInkWindow.Instance.AttachMediaInView(Path.GetFullPath(file));
                            break;
                        default:
                            continue;
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    // Office or the HWP control is not there: reported as the converters report it.
                    office2XpsErrorProcess(ex.Message);
                    continue;
                }
                catch (Exception ex)
                {
                    Utils.MessageBoxShowError(ex);
                    continue;
                }
                done = true;
            }
            return done;
        }

        /// <summary>The document an import starts with and its kind, which the page range dialog reads.</summary>
        private static void SetOpenDoc(string file, string ext)
        {
            openDocFile = file;
            openDocExt = ext;
        }

        /// <summary>PowerPoint through its XPS (or PDF) export, then imported as pages.</summary>
        private void ImportPptToXps(string docPath)
        {
            SetOpenDoc(docPath, ".ppt");
            string converted = PptToXps(docPath);
            ImportConverted(converted);
        }

        private void ImportXlsToXps(string docPath)
        {
            ImportConverted(XlsToXps(docPath));
        }

        private void ImportConverted(string converted)
        {
            if (string.IsNullOrEmpty(converted) || !File.Exists(converted))
                return;
            if (converted.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                bSkipPopupForPDF = true;
                ImportPdf(converted, false);
            }
            else
            {
                ImportXps(converted);
            }
        }

        /// <summary>Exports the workbook as PDF through Excel; false when Excel could not do it.</summary>
        private bool ExportWorkbookToPdf(string workbookPath, string pdfPath)
        {
            Microsoft.Office.Interop.Excel.Application excel = null;
            Microsoft.Office.Interop.Excel.Workbook book = null;
            object miss = System.Reflection.Missing.Value;
            try
            {
                excel = new Microsoft.Office.Interop.Excel.Application();
                book = excel.Workbooks.Open(workbookPath, miss, miss, miss, miss, miss, miss, miss, miss, miss, miss, miss, miss, miss, miss);
                book.ExportAsFixedFormat(Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypePDF, pdfPath, miss, miss, miss, miss, miss, false, miss);
                return File.Exists(pdfPath);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return false;
            }
            finally
            {
                if (book != null)
                    book.Close(false, miss, miss);
                if (excel != null)
                    excel.Quit();
            }
        }

        /// <summary>Takes the page range of the open dialog (PageRangeOf).</summary>
        private void PrintPageSetting(windowOpenDocSel dlg)
        {
            IsPdfPart = PageRangeOf(dlg, out PartFrom, out PartTo);
        }

        /// <summary>
        /// The page range chosen in the open dialog (1-based): From..To when a part is chosen (true; a
        /// range given in reverse order is swapped), else 1..the last page it lists.
        /// </summary>
        internal static bool PageRangeOf(windowOpenDocSel dlg, out int from, out int to)
        {
            bool part = dlg.rdoPart.IsChecked == true && dlg.stpPageRange.Visibility == Visibility.Visible;
            int first = Math.Max(1, dlg.cboFromPage.SelectedIndex + 1), last = Math.Max(1, dlg.cboToPage.SelectedIndex + 1);
            from = part ? Math.Min(first, last) : 1;
            to = part ? Math.Max(first, last) : Math.Max(1, dlg.cboToPage.Items.Count);
            return part;
        }

        /// <summary>Waits (pumping the dispatcher) up to 30 s for the previous XPS page import to end; true when it did.</summary>
        private bool xpsTimerIsNullWaitWhile()
        {
            return WaitUntil(() => xpsTimer_is_null);
        }

        /// <summary>Waits (pumping the dispatcher) up to 30 s until done() holds; its last answer.</summary>
        internal static bool WaitUntil(Func<bool> done)
        {
            DateTime until = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < until)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            return done();
        }

        /// <summary>Shows the page list while a document's pages are being added.</summary>
        private void ExpandToRight()
        {
            Visibility = Visibility.Visible;
            rdoPageList.IsChecked = true;
        }

        private void ImportImageAfterProcess_Timer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer timer = (DispatcherTimer)sender;
            timer.Stop();
            if (m_gifPlay_Program != null)
                m_gifPlay_Program = PowerInkWindow.gifPlay_Program_Kill(m_gifPlay_Program);
            NotifyPropertyChanged("PageCount");
            if (m_selectedPageHolder != null)
                m_selectedPageHolder.BringIntoView();
        }

        /// <summary>After a board file is opened (licensed use): the thumbnails of the pages are drawn from their canvases.</summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            ((DispatcherTimer)sender).Stop();
            foreach (PageHolder ph in Pages.Children.OfType<PageHolder>())
            {
                if (!string.IsNullOrEmpty(ph.XamlCanvas) && string.IsNullOrEmpty(ph.IconPath))
                {
                    PowerInkCanvas pc = XamlReader.Parse(effectErrorPrevent(ph.XamlCanvas)) as PowerInkCanvas;
                    if (pc != null)
                        ph.SetBrush(pc);
                }
            }
        }

        /// <summary>
        /// Writes every page as folder\N.png (N from 1, padded to the digits of the page count), the
        /// page images ExportToPdf and ExportToPdfForMail read; ext ".jpg" writes JPEG files.
        /// </summary>
        private void ExportToJpegAll(string folder, string ext = ".png")
        {
            Directory.CreateDirectory(folder);
            SaveCurPage();
            string format = new string('0', ("" + Pages.Children.Count).Length);
            int n = 0;
            foreach (PageHolder ph in Pages.Children.OfType<PageHolder>())
            {
                n++;
                SavePageImage(ph, Path.Combine(folder, string.Format("{0:" + format + "}", n) + ext));
            }
        }

        /// <summary>The File menu's TIFF export (every page as a TIFF file in a folder the user picks).</summary>
        private void miExportToTiff_Click(object sender, RoutedEventArgs e)
        {
            ExportToTiff();
        }

        /// <summary>Every page as a JPEG file in a folder the user picks.</summary>
        private void ExportToJpegFolder()
        {
            SomeTools.Utils.FolderBrowserDialogEx dlg = new SomeTools.Utils.FolderBrowserDialogEx();
            dlg.SelectedPath = PowerInkConfig.DataRootPath + Utils.SEPA + "output";
            Directory.CreateDirectory(dlg.SelectedPath);
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                ExportToJpegAll(dlg.SelectedPath, ".jpg");
        }

        /// <summary>Every page, one fixed page each, into an XPS document the user names.</summary>
        private void ExportToXpsFile()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = "*.xps";
            dlg.Filter = "XPS Document (*.xps)|*.xps";
            dlg.InitialDirectory = PowerInkConfig.DataRootPath;
            if (dlg.ShowDialog() != true)
                return;
            SaveCurPage();
            FixedDocument doc = new FixedDocument();
            foreach (PageHolder ph in Pages.Children.OfType<PageHolder>())
            {
                PowerInkCanvas pc = string.IsNullOrEmpty(ph.XamlCanvas) ? null : XamlReader.Parse(effectErrorPrevent(ph.XamlCanvas)) as PowerInkCanvas;
                if (pc == null)
                    continue;
                pc.ReInitCustomStrokes();
                double w = double.IsNaN(pc.Width) ? PowerInkWindow.SWidth() : pc.Width;
                double h = double.IsNaN(pc.Height) ? PowerInkWindow.SHeight() : pc.Height;
                FixedPage page = new FixedPage { Width = w, Height = h };
                page.Children.Add(pc);
                PageContent content = new PageContent();
                ((System.Windows.Markup.IAddChild)content).AddChild(page);
                doc.Pages.Add(content);
            }
            if (File.Exists(dlg.FileName))
                File.Delete(dlg.FileName);
            using (XpsDocument xps = new XpsDocument(dlg.FileName, FileAccess.ReadWrite))
                XpsDocument.CreateXpsDocumentWriter(xps).Write(doc);
        }

        /// <summary>The current page as a JPEG in the mail folder; its path.</summary>
        public string ExportToJpegForMail()
        {
            SaveCurPage();
            string folder = PowerInkConfig.DataRootPath + Utils.SEPA + "Mail";
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "page_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg");
            SavePageImage(PowerInkWindow.Instance.CurSli, file);
            return file;
        }

        /// <summary>
        /// Draws page ph as the exporters do (read back from its XAML, custom strokes restored, laid
        /// out at its size, rendered) into file: a PNG by its name, else a JPEG.
        /// </summary>
        private static void SavePageImage(PageHolder ph, string file)
        {
            PowerInkCanvas pc = ph == null || string.IsNullOrEmpty(ph.XamlCanvas) ? null : XamlReader.Parse(effectErrorPrevent(ph.XamlCanvas)) as PowerInkCanvas;
            if (pc == null)
                return;
            pc.ReInitCustomStrokes();
            double w = double.IsNaN(pc.Width) || pc.Width <= 0 ? PowerInkWindow.SWidth() : pc.Width;
            double h = double.IsNaN(pc.Height) || pc.Height <= 0 ? PowerInkWindow.SHeight() : pc.Height;
            pc.Measure(new Size(w, h));
            pc.Arrange(new Rect(0, 0, w, h));
            System.Windows.Media.Imaging.RenderTargetBitmap bmp = new System.Windows.Media.Imaging.RenderTargetBitmap((int)Math.Ceiling(w), (int)Math.Ceiling(h), 96, 96, PixelFormats.Pbgra32);
            // A see-through page is drawn on white (Render draws over what the bitmap holds).
            DrawingVisual white = new DrawingVisual();
            using (DrawingContext c = white.RenderOpen())
                c.DrawRectangle(Brushes.White, null, new Rect(0, 0, w, h));
            bmp.Render(white);
            bmp.Render(pc);
            SaveBitmap(bmp, file);
        }

        private static void SaveBitmap(System.Windows.Media.Imaging.BitmapSource bmp, string file)
        {
            System.Windows.Media.Imaging.BitmapEncoder encoder = file.EndsWith(".png", StringComparison.OrdinalIgnoreCase)
                ? (System.Windows.Media.Imaging.BitmapEncoder)new System.Windows.Media.Imaging.PngBitmapEncoder() : new System.Windows.Media.Imaging.JpegBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bmp));
            using (FileStream fs = new FileStream(file, FileMode.Create))
                encoder.Save(fs);
        }
        #endregion

        #region whiteboard reader helpers
        /// <summary>An SVG colour ("#rrggbb", "#rgb", "rgb(r,g,b)" or a name) with an opacity ("0".."1").</summary>
        private static Color rgb2Color(string rgb, string opacity)
        {
            Color c = CNativeWIN32.getRgb2Color(rgb, string.IsNullOrEmpty(opacity) ? "1" : opacity);
            return c;
        }

        /// <summary>An SVG stroke width ("3", "3px"), or def when there is none or it is zero, so the line still shows.</summary>
        private static double iwbToWidth(string width, double def)
        {
            if (string.IsNullOrEmpty(width))
                return def;
            double d = CNativeWIN32.getPixelDouble(width);
            return d > 0 ? d : def;
        }

        private StylusPointCollection stringArr2StylusPointCollection(string[] points, ref Point transf, bool bClose)
        {
            StylusPointCollection result = new StylusPointCollection();
            foreach (Point p in stringArr2PointCollection(points, ref transf, bClose))
                result.Add(new StylusPoint(p.X, p.Y));
            return result;
        }

        /// <summary>A link to one of the whiteboard file's media files is placed on the page as its videos are (a frame that opens it).</summary>
        private void DoIwbAProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string a_id, string a_requiredExtensions, string a_href)
        {
            if (canvas == null || string.IsNullOrEmpty(a_href) || a_href.Length <= iwb_dirfull.Length)
                return;
            if (ViewerAction.Media.Contains(a_href.Substring(iwb_dirfull.Length + 1).Replace(Utils.SEPA, "/")))
                canvas.AddWebBrowserWithFlash("", a_href, a_id, a_requiredExtensions, "", "", "", "", "");
        }

        private void DoIwbCircleProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string circle_cx, string circle_cy, string circle_fill, string circle_fill_opacity, string circle_id, string circle_r, string circle_stroke, string circle_stroke_dasharray, string circle_stroke_linecap, string circle_stroke_opacity, string circle_stroke_width, string circle_transform)
        {
            DoIwbEllipseProcess(ref CurSli, ref canvas, circle_cx, circle_cy, circle_fill, circle_fill_opacity, circle_id, circle_r, circle_r, circle_stroke, circle_stroke_dasharray, circle_stroke_linecap, circle_stroke_opacity, circle_stroke_width, circle_transform ?? "");
        }

        /// <summary>A polyline as a stroke; pressures ("0".."1" per point, space separated) become the points' pressure.</summary>
        private void DoIwbPolylineProcess(ref PageHolder CurSli, ref PowerInkCanvas canvas, string polyline_id, string[] polyline_points, string polyline_stroke, string polyline_stroke_dasharray, string polyline_stroke_linecap, string polyline_stroke_linejoin, string polyline_stroke_opacity, string polyline_stroke_width, string polyline_transform, ref string polyline_pressures)
        {
            if (canvas == null || polyline_points == null || polyline_points.Length == 0)
                return;
            Point transf = getTransform(polyline_transform ?? "");
            StylusPointCollection points = stringArr2StylusPointCollection(polyline_points, ref transf, false);
            if (points.Count == 0)
                return;
            string[] pressures = string.IsNullOrEmpty(polyline_pressures) ? new string[0] : polyline_pressures.Split(' ');
            for (int i = 0; i < points.Count && i < pressures.Length; i++)
            {
                double p = CNativeWIN32.ToDouble(pressures[i], 0.5);
                StylusPoint sp = points[i];
                sp.PressureFactor = (float)Math.Max(0, Math.Min(1, p));
                points[i] = sp;
            }
            Stroke stroke;
            if ((polyline_id ?? "").IndexOf("_HighlightPenStroke_") > -1)
            {
                stroke = new HighlightPenStroke(points);
                polyline_stroke_opacity = "0.5";
            }
            else if ((polyline_id ?? "").IndexOf("_PressureStroke_") > -1)
                stroke = new PressureStroke(points);
            else if ((polyline_id ?? "").IndexOf("_NormalPenStroke_") > -1)
                stroke = new NormalPenStroke(points);
            else
                stroke = new Stroke(points);
            double width = iwbToWidth(polyline_stroke_width, 1);
            stroke.DrawingAttributes.Width = width;
            stroke.DrawingAttributes.Height = width;
            stroke.DrawingAttributes.Color = rgb2Color(polyline_stroke, polyline_stroke_opacity);
            canvas.Strokes.Add(stroke);
        }

        /// <summary>A whiteboard file without a page set: its content is read as one page.</summary>
        private void LoadIWBXmlFromSvgText(string svgText)
        {
            XElement svg = XElement.Parse(svgText);
            XNamespace ns = svg.Name.Namespace;
            XElement page = new XElement(ns + "page", svg.Elements());
            svg.ReplaceNodes(new XElement(ns + "pageset", page));
            string source = iwb_file_fullpath;
            string ext = Path.GetExtension(source);
            string temp = source.Substring(0, source.Length - ext.Length) + ".pageset";
            svg.Save(temp);
            try
            {
                resetIWBFileN(temp);
            }
            finally
            {
                File.Delete(temp);
                iwb_file_fullpath = prev_filepath = iwb_filepath = source;
            }
        }

        /// <summary>Removes the images rendered while reading a whiteboard file.</summary>
        private static void clearTemp(string dir)
        {
            if (!Directory.Exists(dir))
                return;
            foreach (string f in Directory.GetFiles(dir, "*_temp*.png", SearchOption.AllDirectories))
            {
                try { File.Delete(f); }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
        }

        /// <summary>
        /// Reads the unzipped whiteboard file's content (content.xml in iwb_dirfull, or the cleaned
        /// content2.xml) into pages: the folder becomes the content's media folder and the pages read
        /// are left in sliList, the last in CurSli/canvas.
        /// </summary>
        private void getSelectedPage()
        {
            // resetIWBFileN reads "<base>.svg" beside a "<base>_TOOL" folder, with the media in "<base>_TOOL_FILES".
            string tool = iwb_dirfull + "_TOOL";
            string media = tool + "_FILES";
            if (!Directory.Exists(media))
                Directory.Move(iwb_dirfull, media);
            Directory.CreateDirectory(tool);
            string svgFile = iwb_dirfull + ".svg";
            string content = Path.Combine(media, "content2.xml");
            File.Copy(File.Exists(content) ? content : Path.Combine(media, "content.xml"), svgFile, true);
            onImportIWB = true;
            try
            {
                resetIWBFileN(svgFile);
            }
            finally
            {
                onImportIWB = false;
            }
            if (sliList.Count == 0)
            {
                // A file the reader refused (its message shown) keeps the one page it made first.
                AddEmplyPage(0);
                PageHolder ph = (PageHolder)Pages.Children[0];
                ph.canvas = new PowerInkCanvas();
                sliList.Add(ph);
            }
            pageCnt = sliList.Count;
            CurSli = sliList[sliList.Count - 1];
            canvas = CurSli.canvas ?? new PowerInkCanvas();
            CurSli.canvas = canvas;
        }
        #endregion
    }

    public partial class PageNavi2018
    {
        private sealed partial class ActionCallback
        {
            /// <summary>The work ActionCallback.Invoke runs.</summary>
            public Action action;
        }
    }

    /// <summary>The background images of a whiteboard file, by the id of their image element.</summary>
    internal class IwbBackImageLoader
    {
        private readonly Dictionary<string, string> images = new Dictionary<string, string>();

        public void Add(string id, string path) { images[id] = path; }
        public void Clear() { images.Clear(); }
    }

    /// <summary>The windows opened by a whiteboard file's objects, closed before another file is read.</summary>
    internal class IwbObjWindowManager
    {
        /// <summary>The reader opens no window of its own (a media object opens in the program Windows has for it): nothing to close.</summary>
        public void DeleteAll() { }
    }

    /// <summary>The media files of the whiteboard file being read (its _FILES folder), as the file names them.</summary>
    internal static class ViewerAction
    {
        public static readonly HashSet<string> Media = new HashSet<string>();

        public static void AddMedia(string name) { Media.Add(name); }
    }

    /// <summary>The whiteboard reader's log: lines appended to the day's log file beside clsLog's.</summary>
    internal static class KTSmartPenUtility
    {
        public static void Log(string message)
        {
            try
            {
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + Utils.SEPA + "PentouchPen" + Utils.SEPA + "Log";
                Directory.CreateDirectory(folder);
                File.AppendAllText(folder + Utils.SEPA + DateTime.Now.ToString("yyyyMMdd") + "_iwb.log", "[" + DateTime.Now.ToString("HH:mm:ss") + "] " + message + Environment.NewLine);
            }
            catch (IOException)
            {
                Console.Error.WriteLine(message);
            }
        }
    }
}

/*
 * Part of a page navigator control that keeps its pages as PageHolder children of a WrapPanel held
 * in scrollview. It tracks the page count and the current page and reports changes through
 * delegates and events. It also makes thumbnails, copies and selects pages, and turns Word, Excel,
 * PDF and HWP files into XPS documents or JPG images under the data root folder. The Office
 * conversions store their result in shared fields (xpsFilePath, xpsDoc, docSeq, baseName,
 * baseTime, xpsPageCount, xpsPageIndex) and return the output path. The rest forwards calls to the
 * control itself for the popup and library interfaces.
 */
using LGMultiTouchDriver;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Linq;



using PenTouchCommon;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;

using Microsoft.Win32;
using System.Windows.Threading;
using System.Xml.Linq;
using System.Windows.Media.Animation;
using MyCtrlLib;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

using PDFLibNet;


using Microsoft.Win32;

using System.Windows.Markup;
using System.Windows.Markup.Primitives;



using System.Windows.Interop;

using System.IO;




namespace ValdeFen
{
    public partial class PageNavi2018 : System.Windows.Controls.UserControl, INotifyPropertyChanged, IPageNaviPopup, IContentsLibControl
    {
        #region member-properties
        /// <summary>
        /// Reading this property can change the panel. It recounts the WrapPanel children when
        /// pageRefresh is set or the count differs from the cached value, and first removes empty
        /// dot-pen background pages. It reports the zero/non-zero change through
        /// perfermPageCounterViewer. Example: cached 0 and the panel now holds 3 pages, so dh(3)
        /// runs, m_PageCount becomes 3, and because the old value was 0 the viewer gets true.
        /// </summary>
        public int PageCount
        {
            get
            {
                // Keeps the count cached before this read, so the change to or from zero can be
                // detected below.
                int newCount = this.m_PageCount;

                if (scrollview.Content is WrapPanel)
                {
                    WrapPanel w_panel = scrollview.Content as WrapPanel;
                    int childcCount = w_panel.Children.Count;
                    if (pageRefresh||childcCount != this.m_PageCount)
                    {
                        // The count comes back lowered by one for each empty background page that
                        // was removed.
                        childcCount=
                        DotPenBGItemDeleteProcess(childcCount);

                        // The cache is only updated when dh is set. With no dh, the mismatch stays
                        // and the recount repeats on the next read.
                        if (dh != null)
                        {
                            dh(childcCount);
                            this.m_PageCount = childcCount;
                            
                        }
                    }
                }
                else
                {
                    // When the content is not a WrapPanel, the page count is taken as 0.
                    int res = 0;
                    if (res != this.m_PageCount && dh != null)
                    {
                        dh(res);
                        this.m_PageCount = res;
                    }
                }
                
                // False is sent only when the count drops from non-zero to zero, and true only
                // when it rises from zero. Any other change sends nothing.
                if (0 == this.m_PageCount)
                {
                    if (newCount != this.m_PageCount)
                    {
                        perfermPageCounterViewer(false);
                    }
                }
                else if (newCount == 0)
                {
                    perfermPageCounterViewer(true);
                }

                return this.m_PageCount;
            }
        }

        /// <summary>
        /// Always clears pageRefresh. It does work only when the main window reports a dot-pen
        /// background. Each page flagged DotPenBG is parsed from its saved XAML. The page is
        /// removed when it has no strokes and either no children or exactly one child whose Tag is
        /// an ItemDesc of type DOTPEN_BACKGROUND. The returned count is the input minus the pages
        /// removed.
        /// </summary>
        private int DotPenBGItemDeleteProcess(int newCount)
        {
            pageRefresh = false;

            // The window flag is cleared first, so later calls skip the scan until something sets
            // it again.
            if (PowerInkWindow.Instance.DotPenBGExists)
            {
                PowerInkWindow.Instance.DotPenBGExists = false;
                PageHolder ph = null;
                // Every child is cast to PageHolder, so any other kind of child throws
                // InvalidCastException here.
                for (int i = 0; i < ((WrapPanel)scrollview.Content).Children.Count; i++)
                {
                    ph = (PageHolder)((WrapPanel)scrollview.Content).Children[i];
                    if (ph.DotPenBG)
                    {
                        // The page flag is cleared whether or not the page is removed, so each
                        // page is examined only once.
                        ph.DotPenBG = false;
                        // effectErrorPrevent strips the image effect markup from the saved XAML
                        // before XamlReader parses it.
                        PowerInkCanvas mdc = XamlReader.Parse(effectErrorPrevent(ph.XamlCanvas)) as PowerInkCanvas;
                        bool isRemove = false;
                        if (mdc.Strokes.Count == 0)
                        {
                            if (mdc.Children.Count == 0)
                            {
                                isRemove = true;
                            }
                            else if (mdc.Children.Count == 1)
                            {
                                object item = mdc.Children[0] as FrameworkElement;
                                if (item != null)
                                {
                                    ItemDesc desc = (item as FrameworkElement).Tag as ItemDesc;
                                    if (desc != null && desc.ContentType == ItemDesc.CONTENT_TYPE.DOTPEN_BACKGROUND)
                                    {
                                        isRemove = true;
                                    }
                                }
                            }
                        }

                        if (isRemove)
                        {
                            ((WrapPanel)scrollview.Content).Children.RemoveAt(i--);
                            newCount--;
                        }
                    }
                }
            }
            return newCount;
        }

        /// <summary>
        /// Passes the flag on to dq only when a handler is assigned.
        /// </summary>
        private void perfermPageCounterViewer(bool p)
        {
            if (dq != null)
            {
                dq(p);
            }
        }

        /// <summary>
        /// Records the pointer position relative to the main window and the current X and Y of
        /// pageExplorer_Offset as the starting values of a drag.
        /// </summary>
        private void floatMoveThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            startMousePoint = Mouse.GetPosition(System.Windows.Application.Current.MainWindow);
            startTx = pageExplorer_Offset.X;
            startTy = pageExplorer_Offset.Y;
        }
        /// <summary>
        /// Only the pointer position is refreshed at the end of a drag. startTx and startTy keep
        /// their drag-start values.
        /// </summary>
        private void floatMoveThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            startMousePoint = Mouse.GetPosition(System.Windows.Application.Current.MainWindow);
        }

        /// <summary>
        /// Read-only static access to m_FullScreenSize.
        /// </summary>
        public static Size FullScreenSize { get { return m_FullScreenSize; } }

        

        #endregion member-properties

        #region ui-events

        /// <summary>
        /// Keeps calling Resume for as long as the touch driver reports suspended events, so no
        /// suspension is left active once the popup is closed.
        /// </summary>
        private void popupPageExplorer_Closed(object sender, EventArgs e)
        {
            while (LGMultiTouchDriverAPI.IsSuspendEvent)
                LGMultiTouchDriverAPI.Resume();
        }

        public void setIsSkipBackgroundColorBeforeColor(bool b)
        {
            this.isSkipBackgroundColorBeforeColor = b;
        }

        public double getPdfZoomScale()
        {
            return pdfZoomScale;
        }

        public void setPdfZoomScale(double d)
        {
            this.pdfZoomScale = d;
        }

        public bool getOnImportIWB()
        {
            return onImportIWB;
        }

        /// <summary>
        /// The getter reads the dependency property as text and converts it to int. The setter
        /// stores the value, removes the dot-pen background page, then raises PageChanged (true
        /// when on the last page) and Progressed (true when on page 1 or lower). Example: with 5
        /// pages, setting 5 gives PageChanged true and Progressed false, and setting 1 gives false
        /// and true.
        /// </summary>
        public int currentPage
        {
            get { return System.Convert.ToInt32(GetValue(currentPageProperty).ToString()); }
            private set
            {
                SetValue(currentPageProperty, value);
                deleteDotPenBGPage();
                // Reading PageCount here can recount the pages and remove empty background pages.
                if (PageChanged != null && PageCount > 0)
                {
                    PageChanged(this, System.Convert.ToInt32(GetValue(currentPageProperty).ToString()) == PageCount);
                }

                if (Progressed != null)
                {
                    Progressed(this, System.Convert.ToInt32(GetValue(currentPageProperty).ToString()) <= 1);
                }
            }
        }


        /// <summary>
        /// Deletes the old icon only when its path contains "thumb", meaning a file made by
        /// MakePageIcon. An IOException from the delete is ignored; any other exception propagates.
        /// A new thumbnail is always made afterwards.
        /// </summary>
        public string MakePageIcon(string FilePath, double w, double h, string oldIconPath)
        {
            if(oldIconPath != null && -1 < oldIconPath.IndexOf("thumb"))
            {
                try
                {
                    File.Delete(oldIconPath);
                }
                catch(IOException ex)
                {
                   
                }
            }

            return MakePageIcon(FilePath, w, h);
        }

        /// <summary>
        /// The thumbnail goes in the page-document subfolder, named "thumb" plus nowDateTime plus
        /// the tick count plus ".jpg". The image is written only when FilePath contains a dot.
        /// Otherwise the path is still returned but no file is created. The width and height are
        /// truncated to int before GetThumbnailImage.
        /// </summary>
        private string MakePageIcon(string FilePath, double w, double h)
        {
            string tp = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder;
            if (!Directory.Exists(tp))
                Directory.CreateDirectory(tp);
            string thumFile = tp + Utils.SEPA + "thumb" + PageNavi2018.nowDateTime + CNativeWIN32.TickMillis() + ".jpg";
            
            if (-1 < FilePath.LastIndexOf("."))
            {
                using (System.Drawing.Image I = System.Drawing.Image.FromFile(FilePath))
                {
                    // GetThumbnailImage needs an abort delegate, so ThumbnailCallback is supplied
                    // even though it only returns false.
                    System.Drawing.Image.GetThumbnailImageAbort myCallback = new System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback);
                    using (System.Drawing.Image myThumbnail = I.GetThumbnailImage(
                                        (int)w, (int)h, myCallback, IntPtr.Zero))
                    {
                        myThumbnail.Save(thumFile);
                        myThumbnail.Dispose();
                    }
                    I.Dispose();
                }
            }
            return thumFile;
        }
        /// <summary>
        /// Matches the Image.GetThumbnailImageAbort signature and always returns false.
        /// </summary>
        private bool ThumbnailCallback()
        {
            return false;
        }

        /// <summary>
        /// 현재 슬라이드 다음에 TempcurrentCanvas를 복사해서 넣는다
        /// </summary>
        public PageHolder CopyCanvas(PowerInkCanvas dc, PageHolder CurSli, int index)
        {
            // Serializes the canvas, inserts a new PageHolder at index, and gives it its own icon.
            // An imported image gets a fresh 400x300 thumbnail. A generated "thumb" icon is copied
            // to a new file, so deleting one page's icon cannot remove the other's. Any other icon
            // path is shared as is. If an exception occurs, it is logged and the holder is still
            // returned, possibly already inserted.
            PageHolder sliTemp = new PageHolder();
            try
            {
                sliTemp.CreateTime = DateTime.Now;
                sliTemp.Margin = new Thickness(1, 1, 1, 1);
                // XamlWriter.Save takes a snapshot of dc now, so later changes to dc do not reach
                // the copied page.
                sliTemp.XamlCanvas = System.Windows.Markup.XamlWriter.Save(dc);
                ((WrapPanel)scrollview.Content).Children.Insert(index, sliTemp);
                if (CurSli.strImgPath.Trim().Length != 0) // 불러들인 화이트보드 이미지
                {
                    sliTemp.IconPath = MakePageIcon(CurSli.strImgPath, 400.0, 300.0);
                }
                else if (CurSli.IconPath != null)
                {
                    if (-1 < CurSli.IconPath.IndexOf("thumb"))
                    {
                        string neo_filename = CurSli.IconPath;
                        // Keeps the path up to and including "thumb" and appends a new tick count.
                        // For example, "...\thumbA1.jpg" becomes "...\thumb" + ticks + ".jpg".
                        int copy_index = neo_filename.LastIndexOf("thumb") + 5;
                        neo_filename = neo_filename.Substring(0, copy_index) + CNativeWIN32.TickMillis() + ".jpg";
                        File.Copy(CurSli.IconPath, neo_filename);
                        sliTemp.IconPath = neo_filename;
                    }
                    else
                    {
                        sliTemp.IconPath = CurSli.IconPath;
                    }
                }
                sliTemp.strImgPath = CurSli.strImgPath;
                sliTemp.ApplyTemplate();

                // The same click handlers as the other pages are attached, so the copy can be
                // selected like them.
                sliTemp.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                sliTemp.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);

                // Lets bindings re-read PageCount, whose getter recounts the panel children.
                NotifyPropertyChanged("PageCount");
                return sliTemp;
            }
            catch (Exception e)
            {
                clsLog.writeLog(e);
                return sliTemp;
            }
        }

        /// <summary>
        /// Stores a 1-based position. A holder that is not in the panel gives IndexOf -1, so
        /// currentPage becomes 0, and the setter's notifications still run.
        /// </summary>
        public void calcCurrentPage(PageHolder mCurSli) 
        {
            if (scrollview.Content is WrapPanel)
            {
                currentPage = ((WrapPanel)scrollview.Content).Children.IndexOf(mCurSli) + 1;
            }                      
        }

        /// <summary>
        /// 현재의 슬라이드를 사진으로 대체한다.
        /// </summary>
        public void ReplaceImage(string sPath, int p)
        {
            // Throws InvalidCastException if the main window is not a PowerInkWindow. The image is
            // imported before BringIntoView, so the window's CurSli is scrolled into view only
            // after the replacement.
            PowerInkWindow mWin = (PowerInkWindow)System.Windows.Application.Current.MainWindow;
            ImportImageForReplace(sPath, p);
            ((FrameworkElement)mWin.CurSli).BringIntoView();
        }

        /// <summary>
        /// Removes tooltips from the whole LayoutWrapTools tree.
        /// </summary>
        public void DoNotUseTooltip()
        {
            DoNotUseTooltip(LayoutWrapTools);
        }

        /// <summary>
        /// Clears the ToolTip of every FrameworkElement child and logs its Name to the console. It
        /// recurses into nested panels, and into a UserControl or Expander only when its Content is
        /// a Grid. Other containers are not searched.
        /// </summary>
        private void DoNotUseTooltip(Panel pnl)
        {
            foreach (UIElement o in pnl.Children)
            {
                if (o is FrameworkElement && (o as FrameworkElement).ToolTip != null)
                {
                    Console.Out.WriteLine((o as FrameworkElement).Name);
                    (o as FrameworkElement).ToolTip = null;
                }
                // The tooltip is cleared before recursing, so a panel loses its own tooltip as
                // well as those of its children.
                if (o is Panel)
                {
                    DoNotUseTooltip(o as Panel);
                }
                else if (o is UserControl)
                {
                    if ((o as UserControl).Content is Grid)
                    {
                        DoNotUseTooltip((o as UserControl).Content as Grid);
                    }
                }
                else if (o is Expander)
                {
                    if ((o as Expander).Content is Grid)
                    {
                        DoNotUseTooltip((o as Expander).Content as Grid);
                    }
                }
            }
        }

        /// <summary>
        /// returns the pageviewer index of the selected pageholder
        /// </summary>
        public int getPageIndex()
        {
            // Returns a 0-based index, unlike the 1-based currentPage. With no selection the
            // result is 0, the same as the first page. A selected holder no longer in the panel
            // gives -1.
            int ret = 0;

            if (m_selectedPageHolder == null)
            {
                ret = 0;
            }
            else
            {
                WrapPanel CurrentPanel = (WrapPanel)scrollview.Content;
                ret = CurrentPanel.Children.IndexOf(m_selectedPageHolder);
            }
          
            return ret;
        }

        /// <summary>
        /// An index inside the range selects that page and passes it to ds. Any other index,
        /// negative included, selects the last page without calling ds. An empty panel changes
        /// nothing. Neither branch clears IsSelected on the page selected before.
        /// </summary>
        public void GoPageIndex(int idx)
        {
            WrapPanel CurrentPanel = (WrapPanel)scrollview.Content;
            int nPageCount = CurrentPanel.Children.Count;
            if (nPageCount > 0) //there is some pages left..
            {
                if (0 <= idx && idx < nPageCount)
                {
                    m_selectedPageHolder = CurrentPanel.Children[idx] as PageHolder; //may not be 'THE' pageholder which has same index value as we passed before.
                    m_selectedPageHolder.IsSelected = true;
                    ds(m_selectedPageHolder);
                }
                else
                {
                    m_selectedPageHolder = CurrentPanel.Children[nPageCount - 1] as PageHolder;
                    m_selectedPageHolder.IsSelected=true;
                }
            }
        }



        /// <summary>
        /// Shows a busy animation, opens the document in Word, exports it as XPS into the Office
        /// folder, then opens the XPS and records its page sequence and count in the shared fields.
        /// The returned path is the XPS path even when conversion failed. It is an empty string
        /// when the failure happens before the path is built.
        /// </summary>
        public string DocToXps(string docPath)
        {
            string xpsPath = "";

            Process xProc = null;

            xProc = PowerInkWindow.playAniGif(xProc);
            Microsoft.Office.Interop.Word._Application winword = null;

            try
            {
                // Creates the Office output folder under the page-document subfolder if it is
                // missing.
                string tp = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder + Utils.SEPA + "Office";
                if (!Directory.Exists(tp))
                    Directory.CreateDirectory(tp);

                int wordDocNamePosEnd = docPath.LastIndexOf('.');
                int wordDocNamePosStart = docPath.LastIndexOf(Utils.SEPA);
                DateTime n = DateTime.Now;
                baseTime = string.Format("{0}", n.Ticks);
                // The name is cut between the last separator and the last dot, and the inner dots
                // are removed. With a one-character separator, "C:\in\plan.v2.docx" gives
                // "planv2". A path with no dot makes Substring throw, which ends in the general
                // catch.
                baseName = docPath.Substring(wordDocNamePosStart+1, wordDocNamePosEnd - wordDocNamePosStart -1).Replace(".", "");
                // The output name uses the fixed prefix "doc" and the tick count, not the source
                // name, so two conversions produce different files.
                xpsPath = string.Format("{0}" + Utils.SEPA + "{1}_{2}.xps", tp, "doc", baseTime);

                winword = new Microsoft.Office.Interop.Word.ApplicationClass();

                object fileName = docPath;
                object nullobj = System.Reflection.Missing.Value;
                object isVisible = false;

                // Any failure while minimizing Word is ignored, so the conversion goes on.
                try
                {
                    winword.WindowState = WdWindowState.wdWindowStateMinimize;
                }
                catch (Exception e)
                {
                }

                // Only the file name and the third argument are given. The other parameters are
                // Missing, so Word uses its defaults.
                Document opendoc = winword.Documents.Open(ref fileName,
                                    ref nullobj, ref isVisible, ref nullobj,
                                    ref nullobj, ref nullobj, ref nullobj, ref nullobj,
                                    ref nullobj, ref nullobj, ref nullobj, ref nullobj,
                                    ref nullobj, ref nullobj, ref nullobj, ref nullobj);

                string filename = xpsPath;
                WdExportFormat exportFormat = WdExportFormat.wdExportFormatXPS;
                bool openAfterExport = false;
                WdExportOptimizeFor exportOptimizeFor = WdExportOptimizeFor.wdExportOptimizeForPrint;
                WdExportRange exportRange = WdExportRange.wdExportAllDocument;
                int from = 0;
                int to = 0;
                WdExportItem exportItem = WdExportItem.wdExportDocumentContent;
                bool includeDocProps = true;
                bool keepIRM = true;
                Microsoft.Office.Interop.Word.WdExportCreateBookmarks
                    createBookmarks = Microsoft.Office.Interop.Word.WdExportCreateBookmarks.wdExportCreateWordBookmarks;
                bool docStructureTags = true;
                bool bitmapMissingFonts = true;
                bool useISO19005_1 = false;

                // Exports the whole document as XPS, optimized for print, with document
                // properties, Word bookmarks, structure tags and bitmaps for missing fonts. from
                // and to have no effect with wdExportAllDocument.
                if(opendoc != null)
                    opendoc.ExportAsFixedFormat(
                        filename, exportFormat, openAfterExport,
                        exportOptimizeFor, exportRange, from, to,
                        exportItem, includeDocProps, keepIRM, createBookmarks,
                        docStructureTags, bitmapMissingFonts, useISO19005_1);
                // Word is quit and the reference set to null here, so the finally block does not
                // quit it a second time.
                winword.Quit(ref nullobj, ref nullobj, ref nullobj);
                winword = null;

                xpsFilePath = xpsPath;
                xpsDoc = new XpsDocument(xpsFilePath, FileAccess.Read);
                bool doc_handled = false;
                try
                {
                    // If the page sequence cannot be read, doc_handled stays false and the page
                    // count falls back to 1.
                    docSeq = xpsDoc.GetFixedDocumentSequence();
                    doc_handled = true;
                }
                catch (System.Windows.Markup.XamlParseException ex)
                {
                }
                catch (Exception ex)
                {
                }

                // baseName and baseTime are set again from the XPS file name, so baseName becomes
                // the "doc_<ticks>" form instead of the source name.
                wordDocNamePosEnd = xpsPath.LastIndexOf('.');
                wordDocNamePosStart = xpsPath.LastIndexOf(Utils.SEPA);
                n = DateTime.Now;
                baseTime = string.Format("{0}", n.Ticks);
                baseName = xpsPath.Substring(wordDocNamePosStart + 1, wordDocNamePosEnd - wordDocNamePosStart -1);
                if (doc_handled)
                {
                    xpsPageCount = docSeq.DocumentPaginator.PageCount;
                }
                else
                {
                    xpsPageCount = 1;
                }

                // The page index is reset to -1 for each newly opened document.
                xpsPageIndex = -1;
            }
            catch(System.Runtime.InteropServices.COMException e1)
            {              
                // A COM failure stops the animation, sets the splash flag and passes the message
                // to office2XpsErrorProcess. The method still returns xpsPath.
                if(xProc != null)
                    xProc = PowerInkWindow.gifPlay_Program_Kill(xProc);

                PowerInkWindow.bSplashNotNeed = true;

                office2XpsErrorProcess(e1.Message);
            }
            catch (Exception e)
            {
            }
            finally
            {
                // Word is quit when opening or exporting failed, so no hidden Word is left running.
                if (winword != null)
                {
                    object nullobj = System.Reflection.Missing.Value;
                    try { winword.Quit(ref nullobj, ref nullobj, ref nullobj); } catch (Exception) { }
                }
                if (xProc != null)
                    xProc = PowerInkWindow.gifPlay_Program_Kill(xProc);

                // The splash flag is set on every path through the method, whether it succeeded,
                // failed or threw.
                PowerInkWindow.bSplashNotNeed = true;
            }
            return xpsPath;
        }

        /// <summary>
        /// Works like DocToXps for Excel: converts into the "office" folder as
        /// "xls_&lt;ticks&gt;.xps", always closes the workbook without saving and quits Excel, then
        /// opens the XPS. When the XPS cannot be parsed, it falls back to a PDF export and returns
        /// the first path from PdfToXps instead.
        /// </summary>
        public string XlsToXps(string docPath)
        {
            Process xProc = null;
            xProc = PowerInkWindow.playAniGif(xProc);

            string tp = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder + Utils.SEPA + "office";
            if (!Directory.Exists(tp))
                Directory.CreateDirectory(tp);

            int wordDocNamePosEnd = docPath.LastIndexOf('.');
            int wordDocNamePosStart = docPath.LastIndexOf(Utils.SEPA);
            DateTime n = DateTime.Now;
            baseTime = string.Format("{0}", n.Ticks);
            // Same name cut as for Word documents. A path with no dot throws here, before the try
            // block, so the exception reaches the caller.
            baseName = docPath.Substring(wordDocNamePosStart+1, wordDocNamePosEnd - wordDocNamePosStart -1).Replace(".", ""); ;
            string xpsFile = string.Format("{0}" + Utils.SEPA + "{1}_{2}.xps", tp, "xls", baseTime);
            object miss = System.Reflection.Missing.Value;
            object isVisible = false;

            Microsoft.Office.Interop.Excel.Application xslApp = null;
                 
            Microsoft.Office.Interop.Excel.Workbook mybook = null;

            try
            {                
                // Created inside the try, so a missing Excel is reported through office2XpsErrorProcess.
                xslApp = new Microsoft.Office.Interop.Excel.Application();
                string filename = xpsFile;
                Microsoft.Office.Interop.Excel.XlFixedFormatType exportType = Microsoft.Office.Interop.Excel.XlFixedFormatType.xlTypeXPS;
                Microsoft.Office.Interop.Excel.XlFixedFormatQuality quality = Microsoft.Office.Interop.Excel.XlFixedFormatQuality.xlQualityStandard;
                bool openAfterExport = false;
                bool ignorePrintAreas = true;
                bool OpenAfterPublish = true;
                object FromPage = System.Type.Missing;
                object ToPage = System.Type.Missing;

                try
                {
                    xslApp.WindowState = Microsoft.Office.Interop.Excel.XlWindowState.xlMinimized;
                }
                catch (Exception e)
                {
                }
                // Only the path is given. The remaining fourteen arguments are Missing, so Excel
                // uses its defaults.
                mybook = xslApp.Workbooks.Open(docPath,
                    miss, miss, miss, miss, miss, miss, miss,
                    miss, miss, miss, miss, miss, miss, miss);
                // The export arguments are passed by position in Excel's parameter order, with the
                // XPS type and standard quality.
                if (mybook != null)
                    mybook.ExportAsFixedFormat(exportType, xpsFile,
                        quality, ignorePrintAreas, OpenAfterPublish, FromPage, ToPage,
                        openAfterExport, miss);
            }
            catch (System.Runtime.InteropServices.COMException comException)
            {
                office2XpsErrorProcess(comException.Message);
            }
            catch(Exception e)
            {
                Utils.MessageBoxShowError(e);
            }
            finally
            {  
                // The workbook is closed before Excel quits, and each reference is set to null so
                // the collections below can release them.
                if (mybook != null)
                {
                    mybook.Close(false, miss, miss);
                    mybook = null;
                }
                if (xslApp != null)
                {
                    xslApp.Quit();
                    xslApp = null;
                }
                // Two collect-and-finalize rounds release the runtime callable wrappers of the
                // Excel objects, so the Excel process is not kept alive by references still held.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }

            // The animation is stopped after Excel has been cleaned up and before the XPS is
            // opened.
            if (xProc != null)
                xProc = PowerInkWindow.gifPlay_Program_Kill(xProc);

            PowerInkWindow.bSplashNotNeed = true;
            // Nothing was written, and the failure is reported above: there is nothing to open.
            if (!File.Exists(xpsFile))
                return xpsFile;

            try
            {
                xpsFilePath = xpsFile;
                xpsDoc = new XpsDocument(xpsFilePath, FileAccess.Read);
                bool xls_handled=false;
                try
                {
                    docSeq = xpsDoc.GetFixedDocumentSequence();
                    xls_handled = true;
                }
                catch (System.Windows.Markup.XamlParseException  ex)
                {
                    // When the XPS cannot be parsed, the workbook is exported to a PDF next to it
                    // ("<xps path>.pdf") and converted through PdfToXps. If that export fails,
                    // xls_handled stays false and the page count is set to 1.
                    if (ExportWorkbookToPdf(docPath, xpsFilePath + ".pdf"))
                    {
                        string[] ret = PdfToXps(xpsFilePath + ".pdf");
                        return ret[0];
                    }
                }
                catch (Exception ex)
                {
                }

                wordDocNamePosEnd = xpsFile.LastIndexOf('.');
                wordDocNamePosStart = xpsFile.LastIndexOf(Utils.SEPA);
                n = DateTime.Now;
                baseTime = string.Format("{0}", n.Ticks);
                // baseName becomes the "xls_<ticks>" part of the output file name.
                baseName = xpsFile.Substring(wordDocNamePosStart+1, wordDocNamePosEnd - wordDocNamePosStart-1);
                if (xls_handled)
                {
                    xpsPageCount = docSeq.DocumentPaginator.PageCount;
                }
                else
                {
                    xpsPageCount = 1;
                }

                xpsPageIndex = -1;
            } catch (Exception e) {
                // Any failure while opening the XPS only shows a message with the exception text
                // and the path. The XPS path is still returned.
                Utils.MessageBoxShow("MS Office PowerPoint. Please (re)install ms office." + e.Message + xpsFilePath);
            }
            
            return xpsFile;
        }

        /// <summary>
        /// Clears IsCombineDocument before every PDF import, then delegates the work to ImportPdf.
        /// </summary>
        public string[] PdfToXps(string fileName)
        {
            IsCombineDocument = false;
            return ImportPdf(fileName, true);
        }

        /// <summary>
        /// Uses the HWP control on a hidden form to print the document to JPG files in a new
        /// "hwp_&lt;ticks&gt;" folder. It returns their full paths sorted by creation time, then by
        /// name. A rendering failure is only shown to the user, which can leave an empty array. An
        /// error outside that inner block returns null.
        /// </summary>
        public string[] HwpToXps(string docPath)
        {
            string[] img_files = null;

            try
            {
                string tp = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder + Utils.SEPA + "Office";
                if (!Directory.Exists(tp))
                    Directory.CreateDirectory(tp);

                int wordDocNamePosEnd = docPath.LastIndexOf('.');
                int wordDocNamePosStart = docPath.LastIndexOf(Utils.SEPA);
                DateTime n = DateTime.Now;
                baseTime = string.Format("{0}", n.Ticks);
                baseName = docPath.Substring(wordDocNamePosStart+1, wordDocNamePosEnd - wordDocNamePosStart -1).Replace(".", ""); ;
                string xpsFile = string.Format("{0}" + Utils.SEPA + "{1}_{2}", tp, "hwp", baseTime);
                if (!Directory.Exists(xpsFile))
                {
                    Directory.CreateDirectory(xpsFile);
                }


                try
                {
                    using (frmHwpCtrl _frmhwpCtrl = new frmHwpCtrl())
                    {
                        string strLoadPath = System.IO.Directory.GetCurrentDirectory();
                        // Registry.GetValue returns null only when the key is missing, and the
                        // default text when the key exists without this value. So the module path,
                        // pointing at the DLL in the current directory, is written only when the
                        // key is absent.
                        object obj = Microsoft.Win32.Registry.GetValue("HKEY_Current_User\\Software\\HNC\\HwpCtrl\\Modules", "FilePathCheckerModuleExample", "Not Exist");
                        if (obj == null)
                        {
                            Microsoft.Win32.Registry.SetValue("HKEY_Current_User\\Software\\HNC\\HwpCtrl\\Modules", "FilePathCheckerModuleExample", strLoadPath + Utils.SEPA + "FilePathCheckerModuleExample.dll");
                        }
                        _frmhwpCtrl.axHwpCtrl1.RegisterModule("FilePathCheckDLL", "FilePathCheckerModuleExample");
                        _frmhwpCtrl.axHwpCtrl1.Open(docPath);
                        // Runs the PrintToImage action with its default parameters, changing only
                        // the format to JPG and the target to "0.jpg" inside the output folder.
                        HWPCONTROLLib.DHwpAction Act = _frmhwpCtrl.axHwpCtrl1.CreateAction("PrintToImage") as HWPCONTROLLib.DHwpAction;
                        HWPCONTROLLib.DHwpParameterSet ParaSet = Act.CreateSet() as HWPCONTROLLib.DHwpParameterSet;
                        Act.GetDefault(ParaSet);
                        object type = "JPG";
                        object filename = xpsFile +Utils.SEPA+ "0.jpg";
                        ParaSet.SetItem("Format", type);
                        ParaSet.SetItem("FileName", filename);
                        Act.Execute(ParaSet);
                        _frmhwpCtrl.Close();
                    }
                }
                catch (Exception exp)
                {
                    Utils.MessageBoxShowError(exp);
                }
                
                PowerInkWindow mWin = (PowerInkWindow)System.Windows.Application.Current.MainWindow;                

                DirectoryInfo dir = new DirectoryInfo(xpsFile);

                // Every JPG in the folder is collected rather than only "0.jpg", so any images the
                // control writes there are included.
                FileInfo[] p = dir.GetFiles("*.JPG");

                // The array is sized from the same ordering the loop uses below, so each slot is
                // filled exactly once.
                img_files = new string[p.OrderBy(f => f.CreationTime).ThenBy(f => f.Name).Count()];

                int ndx = 0;
                foreach (FileInfo f in p.OrderBy(fi => fi.CreationTime).ThenBy(fi => fi.Name))
                {
                    img_files[ndx++] = f.FullName;
                }
            }
            catch (Exception exp)
            {
                Console.Error.WriteLine(exp.Message +"\n"+ exp.StackTrace);
                Utils.MessageBoxShowError(exp);
            }
            return img_files;
        }
        #endregion ui-events

        #region function-procedure

        /// <summary>
        /// Parses the page's saved XAML into a new canvas and passes it, with the page, to
        /// Utils.PipeMemStrokeFlush. It returns null when the page has no XAML. An index outside
        /// the panel throws.
        /// </summary>
        public PowerInkCanvas GetPageCanvasInfo(int pageIndex)
        {
            PowerInkCanvas canvas = null;
            PageHolder ph = null;
            ph = (PageHolder)((WrapPanel)scrollview.Content).Children[pageIndex];
            if (ph.XamlCanvas != null)
            {
                canvas = XamlReader.Parse(effectErrorPrevent(ph.XamlCanvas)) as PowerInkCanvas;
                Utils.PipeMemStrokeFlush(canvas, ph);
            }
            return canvas;
        }

        /// <summary>
        /// Removes only these two exact Image.Effect snippets. Text with any other spacing or
        /// effect is left unchanged, so the parsed images carry neither of these two effects.
        /// </summary>
        public static string effectErrorPrevent(string p)
        {
            return p.Replace("<av:Image.Effect><ptpe:GrayscaleAndNegativeEffect /></av:Image.Effect>", "")
                    .Replace("<av:Image.Effect><ptpe:NegativeEffect /></av:Image.Effect>", "");
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Returns the first selected page. When none is selected the loop ends on the last page,
        /// which is returned. An empty panel gives null.
        /// </summary>
        internal PageHolder getSelectedSlide()
        {
            PageHolder ret = null;
            for (int i = 0; i < ((WrapPanel)scrollview.Content).Children.Count; i++)
            {
                ret = (PageHolder)((WrapPanel)scrollview.Content).Children[i];
                if (ret.IsSelected)
                {
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Takes a 0-based index and ignores any index out of range. It passes the page to ds
        /// without setting IsSelected, unlike GoPageIndex.
        /// </summary>
        public void selectIndex(int idx)
        {
            WrapPanel cp = (WrapPanel)scrollview.Content;
            if (-1 < idx && idx < cp.Children.Count)
            {
                m_selectedPageHolder = cp.Children[idx] as PageHolder;
                ds(m_selectedPageHolder);
            }
        }

        /// <summary>
        /// Removes pages from the last to the first. m_PageCount is not reset, so the next
        /// PageCount read sees the mismatch and reports 0.
        /// </summary>
        public void removeAllPageList()
        {
            WrapPanel cp = (WrapPanel)scrollview.Content;
            int ndx = currentPage;
            for (int i = cp.Children.Count - 1; 0 <= i; i--)
            {
                cp.Children.RemoveAt(i);
            }
        }

        /// <summary>
        /// Forwards the given page to ds without changing the selection state.
        /// </summary>
        public void InvokePageChanged(PageHolder ph)
        {
            ds(ph);
        }
        #endregion function-procedure
        
        #region interface-implementation

        /// <summary>
        /// Hiding the control resets oldActId to -1. The tab handlers set it to 1 or 2.
        /// </summary>
        public void setVisibility(Visibility vi)
        {
            this.Visibility = vi;
            if(Visibility.Visible != vi)
            {
                oldActId = -1;
            }
        }

        /// <summary>
        /// Selects the page whose 1-based position equals pg_num, deselects all others and makes
        /// the selected page the window's CurSli. A number larger than the count deselects every
        /// page and passes null to ds unless silently is set. A number of 0 or less changes
        /// nothing.
        /// </summary>
        public void setPageNumber(int pg_num, bool silently = false)
        {
            if(0 < pg_num)
            {
                int cnt = ((WrapPanel)scrollview.Content).Children.Count;
                PageHolder ph = null;
                for (int i = 0; i < cnt; i++)
                {
                    PageHolder cph = (PageHolder)((WrapPanel)scrollview.Content).Children[i];
                    if ((i + 1) == pg_num)
                    {
                        cph.IsSelected = true;
                        ph = cph;
                        PowerInkWindow.Instance.CurSli = cph;
                    }
                    else
                    {
                        cph.IsSelected = false;
                    }
                }
                if (!silently) ds(ph);
            }                     
        }

        /// <summary>
        /// Clearing the cache makes the next PageCount read see a change and recount.
        /// </summary>
        public void initPageTotalCount()
        {
            m_PageCount = 0;
        }

        /// <summary>
        /// 특정 페이지로 이동한다.
        /// </summary>
        public void GotoPage(PageHolder pivotPage)
        {
            if (ds != null)
            {
                m_selectedPageHolder.IsSelected = false;
                m_selectedPageHolder = pivotPage;
                pivotPage.IsSelected = true;
                ds(pivotPage);
            }

            if (RegiHelperSrc.Instance.isScaleFixMode)
            {
                PowerInkWindow.Instance.zoomTo(RegiHelperSrc.Instance.PageScale);
            }
        }
        public void setOpacity(double d)
        {
            this.Opacity = d;
        }
        public double getOpacity()
        {
            return this.Opacity;
        }

        public void setBeginAnimation(DependencyProperty dp, DoubleAnimation da, HandoffBehavior hb)
        {
            this.BeginAnimation(dp, da, hb);
        }
        public void setBeginAnimation(DependencyProperty dp, System.Windows.Media.Animation.AnimationTimeline animation)
        {
            this.BeginAnimation(dp, animation);
        }
        public object getScrollviewContent()
        {
            return scrollview.Content;
        }

        public bool getIsVisible()
        {
            return this.IsVisible;
        }

        public Visibility getVisibility()
        {
            return this.Visibility;
        }

        public Size getDesiredSize()
        {
            return this.DesiredSize;
        }

        public void doUpdateLayout()
        {
            this.UpdateLayout();
        }

        public DependencyObject getParent()
        {
            return this.Parent;
        }

        public ToggleButton getBtnUseVisualBrush()
        {
            return btnUseVisualBrush;
        }

        public void addKeyDown(KeyEventHandler p)
        {
            this.KeyDown += p;
        }

        /// <summary>
        /// Returns +1 or -1 as the sign of p, and treats 0 as positive.
        /// </summary>
        private double getSign(double p)
        {
            if (0 == p) return 1f;
            return p / Math.Abs(p);
        }
        /// <summary>
        /// Sets the magnitude of both scales but keeps each sign, so mirroring is kept. Example:
        /// ScaleX -0.5 with factor 2 becomes -2.
        /// </summary>
        public void setScaleXY(double scaleFactor)
        {
            PageNaviWindow_Scale.ScaleX = scaleFactor * getSign(PageNaviWindow_Scale.ScaleX);
            PageNaviWindow_Scale.ScaleY = scaleFactor * getSign(PageNaviWindow_Scale.ScaleY);
        }
        public void addMouseWheel(MouseWheelEventHandler h)
        {
            this.MouseWheel += h;
        }

        public void addIsVisibleChanged(DependencyPropertyChangedEventHandler ev)
        {
            this.IsVisibleChanged += ev;
        }

        public void addGotFocus(RoutedEventHandler ev)
        {
            this.GotFocus += ev;
        }

        public void addScrollviewScrollChanged(ScrollChangedEventHandler ev)
        {
            scrollview.ScrollChanged += ev;
        }


        public bool getIsImportBottom()
        {
            return IsImportBottom;
        }

        public void setIsImportBottom(bool b)
        {
            IsImportBottom = b;
        }

        /// <summary>
        /// These helpers subscribe the given handlers to the control's own events, which the code
        /// above raises.
        /// </summary>
        public void addPageImporting(PageNaviPopup.PageImportHandler ev)
        {
            PageImporting += ev;
        }

        public void addPageChanged(PageNaviPopup.PageChangedHandler ev)
        {
            PageChanged += ev;
        }

        public void addProgressed(PageNaviPopup.EventProgress ev)
        {
            Progressed += ev;
        }

        void addImportPptToXpsEvent(PageNaviPopup.ImportPptToXpsEventHandler ev)
        {
            ImportPptToXpsEvent += ev;
        }

        void addPageCounterViewer(PageNaviPopup.EventPageCounterViewer ev)
        {
            PageCounterViewer += ev;
        }


        public UIElement getUIElement()
        {
            return this;
        }
        #endregion interface-implementation

        #region event-eraser

        #endregion event-eraser

        #region ui-events

        /// <summary>
        /// One chained assignment gives the same hit-test value to all eight tab radio buttons.
        /// </summary>
        private void changeBtnHitTestVisible(bool b)
        {
            rdoPageList.IsHitTestVisible =
                rdoPageList2.IsHitTestVisible =
                    rdoContentLib.IsHitTestVisible =
                        rdoContentLib2.IsHitTestVisible =
                            rdoClipArt.IsHitTestVisible =
                                rdoClipArt2.IsHitTestVisible =
                    rdoApp.IsHitTestVisible =
                        rdoApp2.IsHitTestVisible = b;
        }

        /// <summary>
        /// IsChecked != false counts both true and the indeterminate null as checked. In that case
        /// hit testing is turned off on all tab buttons, storyboard sbMain1 starts and oldActId is
        /// set to 1. Otherwise hit testing is turned back on.
        /// </summary>
        private void rdoPageList_Checked(object sender, RoutedEventArgs e)
        {
            if (rdoPageList.IsChecked != false || rdoPageList2.IsChecked != false)
            {
                changeBtnHitTestVisible(false);
                Storyboard StbrdExpend = this.FindResource("sbMain1") as Storyboard;
                StbrdExpend.Begin(this);
                oldActId = 1;
            }
            else
            {
                changeBtnHitTestVisible(true);
            }
        }


        /// <summary>
        /// Same as the page list tab, but eventAdd1 runs first, then storyboard sbMain2 starts and
        /// oldActId is set to 2. FindResource throws if the storyboard resource is missing.
        /// </summary>
        private void rdoContentLib_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (rdoContentLib.IsChecked != false || rdoContentLib2.IsChecked != false)
            {
                eventAdd1();
                changeBtnHitTestVisible(false);
                Storyboard StbrdExpend = this.FindResource("sbMain2") as Storyboard;
                StbrdExpend.Begin(this);
                oldActId = 2;
            }
            else
            {
                changeBtnHitTestVisible(true);
            }
        }
        #endregion ui-events
    }
}

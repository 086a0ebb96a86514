/*
 * Imports Word and XPS documents as pages of the navigator, and inserts a copy of the current page
 * after it. Unless Cmd.useFirstDoc is set, both import paths first have the user confirm page
 * settings in windowOpenDocSel. They then open an XpsDocument, store its path, page sequence,
 * names and page range in shared fields, and start a 100 ms DispatcherTimer whose xpsTimer_Tick
 * handler works from those fields. Word files are first exported through Word automation to an XPS
 * file in the data root's Office folder. The SaveCanvasAfterProcess event keeps its handlers in
 * dv, and btnInsertPage_Click invokes them after copying the current page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using WWW = System.Windows;

using System.Windows.Xps.Serialization;
using System.Windows.Xps.Packaging;
using System.Windows.Threading;
using System.Linq.Expressions;
using System.Threading;
using Brushes = System.Windows.Media.Brushes;
using System.Diagnostics;
using System.Timers;
using Microsoft.Office.Interop.PowerPoint;
using MyCtrlLib;
using PenTouchCommon;
using System.Runtime.InteropServices;
using ValdeFen;

namespace ValdeFen
{
    /// <summary>
    /// PageNavi2018.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PageNavi2018 : UserControl, INotifyPropertyChanged, IPageNaviPopup, IContentsLibControl
    {
        /// <summary>
        /// Converts the chosen Word file to XPS and then loads that file the same way ImportXps
        /// does. The method returns as soon as the timer is started, so the rest of the work
        /// happens later in xpsTimer_Tick on the dispatcher.
        /// </summary>
        void ImportWordPdfToXps(string docPath)
        {
            // A cancelled dialog returns before the try block, before the splash process starts
            // and before any file is touched, so no cleanup is needed on that path.
            if (!Cmd.useFirstDoc)
            {
                windowOpenDocSel windowOpenDocSel = new windowOpenDocSel(this, 2018);
                windowOpenDocSel.CurrentInstance = windowOpenDocSel;
                if (windowOpenDocSel.ShowDialog() != true)
                {
                    windowOpenDocSel = null;
                    Action aa = () =>
                    {
                        PowerInkWindow.Instance.canvas.InvalidateVisual();
                    };

                    // Dispatcher.Invoke waits until the canvas redraw request has run on the main
                    // window's thread.
                    PowerInkWindow.Instance.Dispatcher.Invoke(aa, null);

                    return;
                }
                RegiHelperSrc.Instance.isScaleFixMode = false;
                // Page settings are read from the confirmed dialog before the reference to it is
                // dropped.
                PrintPageSetting(windowOpenDocSel);
                windowOpenDocSel = null;
            }
            else IsCombineDocument = false;
            Process pr = null;
            // The returned process handle is what both the COMException handler and the finally
            // block pass to gifPlay_Program_Kill.
            pr = PowerInkWindow.playAniGif(pr);
            Microsoft.Office.Interop.Word._Application winword = null;
            try
            {
                string folder = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder + Utils.SEPA + "Office";
                if (!System.IO.Directory.Exists(folder))
                    System.IO.Directory.CreateDirectory(folder);

                // Example: for "C:\docs\my.report.docx" the name between the last separator and
                // the last dot is "my.report", which becomes "myreport" once the dots are removed.
                // With no separator in the path, tempPdfIndex2 is -1 and the name starts at index
                // 0.
                int tempPdfIndex = docPath.LastIndexOf('.');
                int tempPdfIndex2 = docPath.LastIndexOf(Utils.SEPA);
                DateTime tDT = DateTime.Now;
                baseTime = string.Format("{0}", tDT.Ticks);
                baseName = docPath.Substring(tempPdfIndex2 + 1, tempPdfIndex - tempPdfIndex2 - 1).Replace(".", "");
                // The tick count in the name keeps repeated imports of the same document from
                // overwriting each other, giving a file such as "...\Office\doc_<ticks>.xps".
                string fileName = string.Format(@"{0}" + Utils.SEPA + "{1}_{2}.xps", folder, "doc", baseTime);

                Object missing = System.Type.Missing;

                // winword stays non-null until Quit has succeeded, and the finally block checks it
                // to decide whether Word still has to be shut down.
                winword = new Microsoft.Office.Interop.Word.ApplicationClass();
                Object filename = docPath;
                Object readOnly = false;
                try
                {
                    // Any failure to minimize Word is ignored, and the conversion goes on.
                    winword.WindowState = Microsoft.Office.Interop.Word.WdWindowState.wdWindowStateMinimize;
                }
                catch (Exception)
                {
                }


                Microsoft.Office.Interop.Word.Document document;
                // The document is opened with readOnly false, and every other option is left as
                // Type.Missing so Word uses its defaults.
                document = winword.Documents.Open(ref filename, ref missing, ref readOnly,
                          ref missing, ref missing, ref missing, ref missing, ref missing,
                         ref missing, ref missing, ref missing, ref missing, ref missing,
                         ref missing, ref missing, ref missing);

                if (document != null)
                {
                    // Exports the whole document as XPS, optimized for print; From and To are 0
                    // because a whole-document export does not use them. The result is not opened,
                    // and document properties, IRM, Word bookmarks and structure tags are kept.
                    // Missing fonts are drawn as bitmaps, and PDF/A output is off.
                    document.ExportAsFixedFormat(
                      fileName,
                      Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatXPS, false,
                      Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForPrint,
                      Microsoft.Office.Interop.Word.WdExportRange.wdExportAllDocument, 0, 0,
                      Microsoft.Office.Interop.Word.WdExportItem.wdExportDocumentContent,
                      true, true, Microsoft.Office.Interop.Word.WdExportCreateBookmarks.wdExportCreateWordBookmarks,
                      true, true, false, ref missing);

                    object saveChanges = false;
                    // The document is closed without saving, so the source Word file is left
                    // unchanged.
                    document.Close(ref saveChanges, ref missing, ref missing);
                }

                object doNotSaveChanges = false;
                winword.Quit(ref doNotSaveChanges, ref missing, ref missing);
                // Clearing the reference after a successful Quit stops the finally block from
                // quitting a second time.
                winword = null;


                // The XPS is opened and the timer started only when xpsTimerIsNullWaitWhile
                // returns true. Otherwise the exported file stays in the Office folder unread.
                if (xpsTimerIsNullWaitWhile())
                {
                    xpsFilePath = fileName;
                    xpsDoc = new XpsDocument(xpsFilePath, FileAccess.Read);

                    bool isXamlParsed = false;
                    // If parsing fails, isXamlParsed stays false, and the page count below falls
                    // back to 1 instead of being read from docSeq.
                    try
                    {
                        docSeq = xpsDoc.GetFixedDocumentSequence();
                        isXamlParsed = true;
                    }
                    catch (UriFormatException) { }
                    catch (System.Windows.Markup.XamlParseException) { }
                    catch (Exception) { }

                    tempPdfIndex = fileName.LastIndexOf('.');
                    tempPdfIndex2 = fileName.LastIndexOf(Utils.SEPA);
                    tDT = DateTime.Now;
                    baseTime = string.Format("{0}", tDT.Ticks);
                    // baseName is recomputed from the exported file, so it becomes "doc_<ticks>"
                    // rather than the Word file's name, and baseTime gets a fresh tick value.
                    baseName = fileName.Substring(tempPdfIndex2 + 1, tempPdfIndex - tempPdfIndex2 - 1);
                    // Both branches set xpsPageIndex to PartFrom - 2: with no part range PartFrom
                    // is 1, which gives -1. Example: PartFrom 3 and PartTo 5 give an index of 1
                    // and a count of 5.
                    if (IsPdfPart)
                    {
                        xpsPageCount = PartTo;
                        xpsPageIndex = PartFrom - 2;
                    }
                    else
                    {
                        PartFrom = 1;
                        if (isXamlParsed) xpsPageCount = docSeq.DocumentPaginator.PageCount;
                        else xpsPageCount = 1;
                        xpsPageIndex = -1;
                    }
                    DispatcherTimer timer = new DispatcherTimer();

                    timer.Interval = TimeSpan.FromMilliseconds(100);
                    // The current page becomes both importPivot and the window's PivotSli before
                    // the first tick fires.
                    importPivot = PowerInkWindow.Instance.PivotSli = PowerInkWindow.Instance.CurSli;
                    // The flag is cleared before Start, so it already reads false when the first
                    // Tick runs.
                    xpsTimer_is_null = false;
                    timer.Tick += new EventHandler(xpsTimer_Tick);
                    timer.Start();

                }

            }
            catch (COMException err2)
            {
                // On a COM failure the splash is stopped and the message is reported through
                // office2XpsErrorProcess. Any other exception is swallowed with no message, and
                // only the finally block runs.
                if (pr != null)
                {
                    pr = PowerInkWindow.gifPlay_Program_Kill(pr);
                }
                PowerInkWindow.bSplashNotNeed = true;
                office2XpsErrorProcess(err2.Message);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Word is quit when opening or exporting failed, so no hidden Word is left running.
                if (winword != null)
                {
                    object doNotSaveChanges = false, missing = System.Type.Missing;
                    try { winword.Quit(ref doNotSaveChanges, ref missing, ref missing); } catch (Exception) { }
                }
                if (pr != null)
                {
                    pr = PowerInkWindow.gifPlay_Program_Kill(pr);
                }
                PowerInkWindow.bSplashNotNeed = true;
            }
        }

        /// <summary>
        /// Hides the control while the file dialog and the import run. Because the import returns
        /// after starting its timer, the control becomes visible again while timer-driven loading
        /// may still be running. Exceptions that escape ImportWordPdfToXps, such as those from its
        /// settings dialog, are shown here.
        /// </summary>
        private void btnAddWord_Click(object sender, RoutedEventArgs e)
        {


            this.Visibility = System.Windows.Visibility.Hidden;
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.DefaultExt = "*.doc";
            dlg.Filter = "MS DOC File|*.doc;*.docx|All Files (*.*)|*.*";

            try
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    SetOpenDoc(dlg.FileName, ".doc");
                    ImportWordPdfToXps(dlg.FileName);
                }
            }
            catch (Exception ex)
            {

                Utils.MessageBoxShow("File Open Error : " + ex.Message);

            }
            this.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Handlers are stored in dv and combined without a lock.
        /// </summary>
        public event PageNaviPopup.EventSaveCanvasAfterProcess SaveCanvasAfterProcess
        {
            add
            {
                PageNaviPopup.EventSaveCanvasAfterProcess dl2 = dv;
                PageNaviPopup.EventSaveCanvasAfterProcess dl3;
                do
                {
                    dl3 = dl2;
                    PageNaviPopup.EventSaveCanvasAfterProcess dl4 = (PageNaviPopup.EventSaveCanvasAfterProcess)Delegate.Combine(dl3, value);
                    // CompareExchange writes the new list only if dv still equals the snapshot
                    // dl3. If another thread changed dv in between, the returned value differs and
                    // the loop retries with the newer list, so no concurrent add is lost.
                    dl2 = System.Threading.Interlocked.CompareExchange(ref dv, dl4, dl3);
                }
                while (dl2 != dl3);
            }
            remove
            {
                PageNaviPopup.EventSaveCanvasAfterProcess dl2 = dv;
                PageNaviPopup.EventSaveCanvasAfterProcess dl3;
                do
                {
                    dl3 = dl2;
                    // Removing a handler that is not in the list returns the same list, so the
                    // exchange succeeds and nothing changes.
                    PageNaviPopup.EventSaveCanvasAfterProcess dl4 = (PageNaviPopup.EventSaveCanvasAfterProcess)Delegate.Remove(dl3, value);
                    dl2 = System.Threading.Interlocked.CompareExchange(ref dv, dl4, dl3);
                }
                while (dl2 != dl3);
            }
        }

        /// <summary>
        /// Inserts a copy of the current page right after it when a document file is set; without
        /// one it falls back to adding a plain page.
        /// </summary>
        void btnInsertPage_Click(object sender, RoutedEventArgs e)
        {
            int curPageIndex = -1;
            btnNewPage.Opacity = 0;
            btnNewPage.Opacity = 1;
            if (!string.IsNullOrEmpty(PageDocuFile))
            {
                // The current state is saved first, before the current page is copied.
                miSave_Click(null, null);
            }
            else
            {
                btnAddPage_Click(sender, e);
                return;
            }
            PowerInkWindow mw = (PowerInkWindow)System.Windows.Application.Current.MainWindow;
            if (mw.CurSli != null)
            {
                mw.CurSli.IsSelected = false;
                // Example: if the current page is the third child of the panel, curPageIndex is 2
                // and the copy is placed at 3. A page missing from the panel gives -1, so the copy
                // goes to 0.
                curPageIndex = ((WrapPanel)scrollview.Content).Children.IndexOf(mw.CurSli);

                m_selectedPageHolder = CopyCanvas(mw.canvas, mw.CurSli, curPageIndex + 1);

                ds(m_selectedPageHolder);

                mw.CurSli.IsSelected = true;

                mw.PolygonBrushInit();

                smartClear(mw.canvas.Strokes);
                // After the strokes are cleared, every SaveCanvasAfterProcess handler is invoked
                // with the current page and the canvas.
                dv(mw.CurSli, mw.canvas);
                // The cached thumbnail entry for the page's icon is blanked, but only when one
                // exists.
                if (mw.CurSli.IconPath != null && dictIconFileThumbList.ContainsKey(mw.CurSli.IconPath))
                    dictIconFileThumbList[mw.CurSli.IconPath] = "";
            }


            // The call time is recorded before zoomViewInit runs.
            PowerInkWindow.Instance.ZoomViewCallTime = CNativeWIN32.TickMillis();
            PowerInkWindow.Instance.zoomViewInit(false);

            // Bindings on PageCount are told to refresh after the insert.
            NotifyPropertyChanged("PageCount");
        }

        /// <summary>
        /// Set to false when Cmd.useFirstDoc skips the selection dialog during an import.
        /// </summary>
        public bool IsCombineDocument
        {
            get { return m_IsCombineDocument; }
            set { m_IsCombineDocument = value; }
        }

        #region Event handlers
        /// <summary>
        /// Loads an XPS file chosen by the user straight into the shared import fields and starts
        /// the page timer, with no Office conversion.
        /// </summary>
        public void ImportXps(string docPath)
        {

            if (!PenTouchCommon.Cmd.useFirstDoc)
            {
                windowOpenDocSel windowOpenDocSel = new windowOpenDocSel(this, 2018);
                windowOpenDocSel.CurrentInstance = windowOpenDocSel;
                if (windowOpenDocSel.ShowDialog() != true)
                {
                    windowOpenDocSel = null;

                    Action aa = () =>
                    {
                        PowerInkWindow.Instance.canvas.InvalidateVisual();
                    };

                    PowerInkWindow.Instance.Dispatcher.Invoke(aa, null);
                    return;
                }
                RegiHelperSrc.Instance.isScaleFixMode = false;
                PrintPageSetting(windowOpenDocSel);
                windowOpenDocSel = null;
            }
            else IsCombineDocument = false;
            // pr is never assigned on this path, so the finally block only sets bSplashNotNeed and
            // calls dl.
            Process pr = null;
            try
            {
                if (xpsTimerIsNullWaitWhile())
                {
                    xpsFilePath = docPath;
                    xpsDoc = new XpsDocument(docPath, FileAccess.Read);

                    bool isXamlParsed = false;
                    try
                    {
                        docSeq = xpsDoc.GetFixedDocumentSequence();
                        isXamlParsed = true;
                    }
                    catch (Exception)
                    {
                    }


                    int tempPdfIndex = docPath.LastIndexOf('.');
                    int tempPdfIndex2 = docPath.LastIndexOf(Utils.SEPA);
                    DateTime tDT = DateTime.Now;
                    baseTime = string.Format("{0}", tDT.Ticks);
                    // Example: "C:\a\report.v2.xps" gives "reportv2". Unlike the Word path,
                    // baseName keeps the source file's name.
                    baseName = docPath.Substring(tempPdfIndex2 + 1, tempPdfIndex - tempPdfIndex2 - 1).Replace(".", ""); ;
                    if (IsPdfPart)
                    {
                        xpsPageCount = PartTo;
                        xpsPageIndex = PartFrom - 2;
                    }
                    else
                    {
                        PartFrom = 1;
                        if (isXamlParsed) xpsPageCount = docSeq.DocumentPaginator.PageCount;
                        else xpsPageCount = 1;
                        xpsPageIndex = -1;
                    }
                    DispatcherTimer timer = new DispatcherTimer();

                    timer.Interval = TimeSpan.FromMilliseconds(100);
                    importPivot = PowerInkWindow.Instance.PivotSli = PowerInkWindow.Instance.CurSli;
                    xpsTimer_is_null = false;
                    timer.Tick += new EventHandler(xpsTimer_Tick);
                    timer.Start();
                }
            }
            catch (Exception dt)
            {
                // Any failure, including one opening the XPS package, is shown to the user before
                // the finally block runs.
                Utils.MessageBoxShowError(dt);
            }
            finally
            {
                if (pr != null)
                {
                    pr = PowerInkWindow.gifPlay_Program_Kill(pr);
                }
                PowerInkWindow.bSplashNotNeed = true;
                if (dl != null) dl(this, 100);
            }
        }
        /// <summary>
        /// Opens a file dialog filtered to .xps files and imports the chosen file. Exceptions that
        /// escape ImportXps are shown as a message.
        /// </summary>
        void btnAddXps_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Hidden;
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.DefaultExt = "*.xps";
            dlg.Filter = "XPS File|*.xps";
            this.Visibility = System.Windows.Visibility.Visible;
            try
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The open document is recorded with the ".xps" type before the import starts.
                    SetOpenDoc(dlg.FileName, ".xps");
                    ImportXps(dlg.FileName);
                }

            }
            catch (Exception ex)
            {
                Utils.MessageBoxShow("File Open Error : " + ex.Message);

            }
            this.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion
    }
}

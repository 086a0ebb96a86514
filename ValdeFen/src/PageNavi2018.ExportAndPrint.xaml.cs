/*
 * Exports and prints the pages in the navigator's WrapPanel, each held by a PageHolder as
 * serialized XAML in XamlCanvas. The TIFF, PDF, mail-PDF, mail-JPEG and print paths share one
 * pattern: re-create a PowerInkCanvas from that XAML with XamlReader, lay it out off-screen with
 * Measure and Arrange, then render or place it. The selected page may not yet have XAML, so most
 * paths first snapshot the live PowerInkWindow canvas into it. Long runs start an animated waiting
 * process and kill it when done, and set PowerInkWindow.bSplashNotNeed on the way out. PDF export
 * depends on ExportToJpegAll having written numbered PNG thumbnails into a folder first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.Packaging;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Windows.Ink;
using System.Windows.Threading;
using System.Security.AccessControl;
using System.Windows.Markup;
using System.Printing;
using Path = System.IO.Path;
using Microsoft.Win32;
using Localization;
using PenTouchCommon;



namespace ValdeFen
{
    /// <summary>
    /// PageNavi2018.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PageNavi2018 :
        UserControl, INotifyPropertyChanged, IPageNaviPopup, IContentsLibControl
    {
        #region exports

        /// <summary>
        /// Writes every page that has serialized XAML as a TIFF file named by its 0-based position,
        /// for example "3.tif" for the fourth page. The files go into the PageDocuFileSubFolder
        /// subfolder of a folder the user picks. The method returns without output when there are
        /// no pages or the folder dialog is not confirmed.
        /// </summary>
        public void ExportToTiff()
        {
            // The scroll viewer's content is the WrapPanel that holds one PageHolder per page, in
            // display order.
            WrapPanel wrapPanel = scrollview.Content as WrapPanel;
            if (wrapPanel.Children.Count == 0)
                return;

            // Runs the save handler before exporting, so the pages' stored state is brought up to
            // date.
            miSave_Click(null, null);

            SomeTools.Utils.FolderBrowserDialogEx dlg = new SomeTools.Utils.FolderBrowserDialogEx();

            // The default start folder is "output" under the data root. It is created first so the
            // folder dialog can open in it.
            String defPath = PowerInkConfig.DataRootPath + Utils.SEPA + "output";
            if (Directory.Exists(defPath) == false)
            {
                Directory.CreateDirectory(defPath);
            }

            dlg.SelectedPath = defPath;

            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                String rootFolderPathName = dlg.SelectedPath;

                // Exports go into a subfolder of the chosen root, which is created if it does not
                // exist.
                String folderPathName = String.Format("{0}" + Utils.SEPA + "{1}", rootFolderPathName, PageDocuFileSubFolder);

                if (!Directory.Exists(folderPathName))
                {
                    Directory.CreateDirectory(folderPathName);
                }

                // The waiting animation runs as a separate process and is killed after the loop.
                // An exception thrown inside the loop would leave it running.
                Process aniGifExp = null;
                aniGifExp = PowerInkWindow.playAniGif(aniGifExp);

                for (int i = 0; i < wrapPanel.Children.Count; i++)
                {
                    PageHolder page = wrapPanel.Children[i] as PageHolder;

                    int idx = wrapPanel.Children.IndexOf(page);
                    // A selected page with no stored XAML takes a snapshot of the live main
                    // canvas. A page with no XAML that is not selected is skipped.
                    if ((page.XamlCanvas == null) && (page.IsSelected))
                    {
                        page.XamlCanvas = XamlWriter.Save(PowerInkWindow.Instance.canvas);
                    }

                    if (page.XamlCanvas != null)
                    {
                        PowerInkCanvas powerInkCanvas = null;
                        try
                        {
                            // Each export re-parses the XAML into a new canvas, so the live
                            // editing canvas is never changed. A parse failure shows a message and
                            // moves on to the next page.
                            powerInkCanvas = XamlReader.Parse(page.XamlCanvas) as PowerInkCanvas;
                            powerInkCanvas.ReInitCustomStrokes();
                        }
                        catch (Exception)
                        {
                            Utils.MessageBoxShow(String.Format("fail to export page {0}", idx));
                            continue;
                        }

                        powerInkCanvas.Visibility = Visibility.Visible;
                        // A canvas built from XAML is not in any visual tree, so Measure and
                        // Arrange at its own Width and Height are needed before RenderTargetBitmap
                        // can draw it at the right size.
                        Size size = new Size(powerInkCanvas.Width, powerInkCanvas.Height);

                        powerInkCanvas.Measure(size);
                        powerInkCanvas.Arrange(new Rect(size));

                        Double scale = 1;
                        // The bitmap size comes from the main window's SWidth and SHeight, not
                        // from the canvas size. With scale 1 the pixel size equals those values.
                        Double w = PowerInkWindow.SWidth() * scale;
                        Double h = PowerInkWindow.SHeight() * scale;


                        RenderTargetBitmap bitmap = new RenderTargetBitmap(
                            (int)w, (int)h, 0, 0, PixelFormats.Pbgra32
                            );
                        bitmap.Render(powerInkCanvas);

                        // idx is the page's 0-based position, so a second export to the same
                        // folder overwrites files with the same index.
                        String fileExportName = String.Format("{0}" + Utils.SEPA + "{1}.tif", folderPathName, idx);
                        TiffBitmapEncoder tiffEncoder = new TiffBitmapEncoder();
                        tiffEncoder.Frames.Add(BitmapFrame.Create(bitmap));

                        // The stream is closed and disposed explicitly, so the TIFF file is
                        // released before Explorer opens the folder.
                        Stream fileStream = File.Create(fileExportName);
                        tiffEncoder.Save(fileStream);
                        fileStream.Close();
                        fileStream.Dispose();
                    }
                }

                if (aniGifExp != null)
                {
                    aniGifExp = PowerInkWindow.gifPlay_Program_Kill(aniGifExp);
                }
                // Set after the animation is killed. The main window reads this flag elsewhere.
                PowerInkWindow.bSplashNotNeed = true;

                try
                {
                    // Opens Explorer on the export subfolder. A failure here only shows an error,
                    // because the files are already written.
                    Process.Start("explorer.exe", folderPathName);
                }
                catch (Exception ex)
                {
                    Utils.MessageBoxShowError(ex);
                }
            }
        }

        /// <summary>
        /// Builds a PDF with one page per page that has XAML. Each PDF page is sized from its
        /// canvas and holds the PNG thumbnail that ExportToJpegAll wrote for it. The result is
        /// saved to a user-chosen file and opened with its associated program. Errors are reported
        /// in a message box, and the finally block always stops the waiting animation.
        /// </summary>
        public void ExportToPdf()
        {
            Process aniGifExp = null;

            try
            {
                WrapPanel wrapPanel = scrollview.Content as WrapPanel;
                // An empty navigator shows the localized "no page" message tagged [SAVE] and
                // writes nothing.
                if (wrapPanel.Children.Count < 1)
                {
                    Utils.MessageBoxShow("" + Localization.LocalizationManager.LocalizationProvider.GetValue("saveNoPageExists") + "[SAVE]");
                    return;
                }

                // pdf 생성 목적 처리
                PdfSharp.Pdf.PdfDocument outputDocument = new PdfSharp.Pdf.PdfDocument();
                DateTime todaysDate = DateTime.Now;

                // The suggested file name is "PDF" followed by the current time in yyyyMMddHHmmss
                // form, which gives fourteen digits.
                String path = String.Format("PDF{0}", todaysDate.ToString("yyyyMMddHHmmss"));

                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

                dlg.DefaultExt = "*.pdf";

                // For one OEM product title the dialog starts in the note save path; otherwise it
                // starts in the data root. The thumbnail folder below is derived from this same
                // InitialDirectory.
                if ("Santi" == RegiHelperSrc.Instance.OemProductTitle)
                {
                    dlg.InitialDirectory = PowerInkWindow.getSaveNotePath();
                }
                else
                {
                    dlg.InitialDirectory = PowerInkConfig.DataRootPath;
                }

                dlg.Filter = "PDF File (*.pdf)|*.pdf";
                dlg.FileName = path;
                dlg.AddExtension = true;

                // Hides this navigator control while the export runs.
                this.Visibility = Visibility.Hidden;

                string currentFilePath;
                string pageThumbFolder;
                string formatString;

                try
                {
                    // The main window is hidden while the modal save dialog is open. The inner
                    // finally shows it again whether the user confirms, cancels or an error
                    // occurs.
                    PowerInkWindow.Instance.Visibility = Visibility.Hidden;
                    bool? ret = dlg.ShowDialog(PowerInkWindow.Instance);

                    // Cancel (false) or no result (null) ends the method here. The outer finally
                    // still runs.
                    if (ret == false || !ret.HasValue)
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    Utils.MessageBoxShow("File Open Error : " + ex.Message);
                }
                finally
                {
                    PowerInkWindow.Instance.Visibility = Visibility.Visible;
                }

                currentFilePath = dlg.FileName;
                // Thumbnails are written to and read from the "tmp" subfolder of the dialog's
                // starting directory, not of the folder the user finally chose.
                pageThumbFolder = $"{dlg.InitialDirectory}{Utils.SEPA}tmp";

                ExportToJpegAll(pageThumbFolder);
                // The thumbnail names are zero-padded to the digit count of the page total. For
                // example, 12 pages give the format "00", so page 5 is looked up as "05.png".
                int digitCount = $"{wrapPanel.Children.Count}".Length;
                formatString = new string('0', digitCount);
                aniGifExp = PowerInkWindow.playAniGif(aniGifExp);
                int saveCount = 0;

                // Pages are walked in panel order. Only pages with XAML, after the selected-page
                // snapshot below, add a PDF page, so saveCount can end up lower than the number of
                // pages.
                foreach (PageHolder page in wrapPanel.Children)
                {
                    if ((page.XamlCanvas == null) && (page.IsSelected))
                    {
                        page.XamlCanvas = XamlWriter.Save(PowerInkWindow.Instance.canvas);
                    }

                    if (page.XamlCanvas != null)
                    {
                        // The PDF uses 1-based page numbers to match the thumbnail names. IndexOf
                        // is used because the foreach gives no index.
                        int pageIdx = wrapPanel.Children.IndexOf(page) + 1;

                        PdfSharp.Pdf.PdfPage pageDoc = new PdfSharp.Pdf.PdfPage();
                        outputDocument.Pages.Add(pageDoc);
                        PdfSharp.Drawing.XGraphics xgfx = PdfSharp.Drawing.XGraphics.FromPdfPage(pageDoc);

                        String thumbFileName = String.Format("{0}" + Utils.SEPA + "{1:" + formatString + "}.png", pageThumbFolder, pageIdx);

                        // The canvas is parsed only to read its Width and Height. The drawn
                        // content comes from the thumbnail image.
                        PowerInkCanvas powerInkCanvas = XamlReader.Parse(page.XamlCanvas) as PowerInkCanvas;
                        Utils.PipeMemStrokeFlush(powerInkCanvas, page);

                        // The PDF page is the canvas size plus 20 in each direction. For example,
                        // a 1920×1080 canvas gives a 1940×1100 page, with the image drawn from
                        // offset (10, 10).
                        pageDoc.Width = powerInkCanvas.Width + 20;
                        pageDoc.Height = powerInkCanvas.Height + 20;

                        // If the thumbnail file does not exist, this PDF page stays blank and is
                        // still counted.
                        if (System.IO.File.Exists(thumbFileName))
                        {
                            using (PdfSharp.Drawing.XImage image = PdfSharp.Drawing.XImage.FromFile(thumbFileName))
                            {
                                xgfx.DrawImage(image, 10, 10, powerInkCanvas.Width + 10, powerInkCanvas.Height + 10);
                            }
                        }

                        // Closing the page and disposing its XGraphics ends drawing on this page
                        // before the next page is added.
                        pageDoc.Close();
                        pageDoc = null;

                        xgfx.Dispose();
                        xgfx = null;

                        saveCount++;
                    }
                }

                // The PDF is saved only when at least one page was added. Otherwise the localized
                // "no page" message is shown.
                if (saveCount > 0)
                {
                    outputDocument.Save(currentFilePath);
                    outputDocument.Close();
                    outputDocument = null;
                    // Forces a collection after the document is released, before the saved file is
                    // opened.
                    GC.Collect();

                    // Process를 실행한다.
                    try
                    {
                        // Opens the saved PDF with the program associated with the file type. A
                        // failure is reported, but the file stays on disk.
                        System.Diagnostics.Process.Start(currentFilePath);
                    }
                    catch (Exception ex)
                    {
                        if (aniGifExp != null)
                        {
                            aniGifExp = PowerInkWindow.gifPlay_Program_Kill(aniGifExp);
                        }
                        PowerInkWindow.bSplashNotNeed = true;
                        Utils.MessageBoxShowError(ex);
                    }

                }
                else
                {
                    if (aniGifExp != null)
                    {
                        aniGifExp = PowerInkWindow.gifPlay_Program_Kill(aniGifExp);
                    }
                    PowerInkWindow.bSplashNotNeed = true;
                    Utils.MessageBoxShow("" + Localization.LocalizationManager.LocalizationProvider.GetValue("saveNoPageExists") + "[SAVE]");
                }

            }
            catch (Exception ex)
            {
                // Any error during thumbnail export, parsing or saving is written to stderr and
                // shown to the user. No partial PDF is saved, because saving happens only after
                // the loop.
                System.Console.Error.WriteLine(ex.Message + "\n" + ex.StackTrace);
                if (aniGifExp != null)
                {
                    aniGifExp = PowerInkWindow.gifPlay_Program_Kill(aniGifExp);
                }
                PowerInkWindow.bSplashNotNeed = true;
                Utils.MessageBoxShowError(ex);
            }
            finally
            {
                // Runs on every exit, including the cancel return. It kills the animation only if
                // one was started, and the earlier kill calls assign their result back to
                // aniGifExp.
                GC.Collect();
                if (aniGifExp != null)
                {
                    aniGifExp = PowerInkWindow.gifPlay_Program_Kill(aniGifExp);
                }
                PowerInkWindow.bSplashNotNeed = true;
            }
        }

        /// <summary>
        /// Builds a PDF for mail into "tmp" under the data root, with no dialog, and returns its
        /// path. It returns "" when there are no pages or when any step fails. In TRANS window mode
        /// a desktop snapshot is taken first, so the current screen content is captured before
        /// export.
        /// </summary>
        public String ExportToPdfForMail()
        {
            if (PowerInkWindow.Instance.CurrentWindowMode == MYBOARD_MODE.TRANS)
            {
                PowerInkWindow.Instance.cmdbSnapshotDesktop_Executed("FC", null);
            }

            Process aniGifExp = null;
            String filePath = "";

            try
            {
                WrapPanel wrapPanel = scrollview.Content as WrapPanel;
                // With no pages, a message tagged [Send Mail Error] is shown and an empty path is
                // returned.
                if (wrapPanel.Children.Count < 1)
                {
                    Utils.MessageBoxShow("" + Localization.LocalizationManager.LocalizationProvider.GetValue("saveNoPageExists") + "[Send Mail Error]");
                    return "";
                }

                // The thumbnail folder and the PDF output folder are the same "tmp" folder here.
                String path = PowerInkConfig.DataRootPath + Utils.SEPA + "tmp";

                // pdf 생성 목적 처리
                PdfSharp.Pdf.PdfDocument outputDocument = new PdfSharp.Pdf.PdfDocument();
                DateTime todaysDate = DateTime.Now;

                // The file is named from the current time to the second, for example
                // "PDFyyyyMMddHHmmss.pdf" with digits filled in. Two exports in the same second
                // would target the same file.
                String sendPdfPath = path + Utils.SEPA + String.Format("PDF{0}.pdf", todaysDate.ToString("yyyyMMddHHmmss"));
                Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

                // Hides this navigator control while the export runs.
                this.Visibility = Visibility.Hidden;

                filePath = sendPdfPath;

                ExportToJpegAll(path);
                // Uses the same zero-padded naming as ExportToPdf, so page 5 of 12 is looked up as
                // "05.png".
                int digitCount = $"{wrapPanel.Children.Count}".Length;
                string formatString = new string('0', digitCount);
                aniGifExp = PowerInkWindow.playAniGif(aniGifExp);

                int saveCount = 0;

                foreach (PageHolder page in wrapPanel.Children)
                {
                    if ((page.XamlCanvas == null) && (page.IsSelected))
                    {
                        page.XamlCanvas = XamlWriter.Save(PowerInkWindow.Instance.canvas);
                    }

                    if (page.XamlCanvas != null)
                    {
                        int pageIdx = wrapPanel.Children.IndexOf(page) + 1;

                        PdfSharp.Pdf.PdfPage pageDoc = new PdfSharp.Pdf.PdfPage();
                        outputDocument.Pages.Add(pageDoc);
                        PdfSharp.Drawing.XGraphics xgfx = PdfSharp.Drawing.XGraphics.FromPdfPage(pageDoc);

                        String thumbFileName = String.Format("{0}" + Utils.SEPA + "{1:" + formatString + "}.png", path, pageIdx);

                        PowerInkCanvas powerInkCanvas = XamlReader.Parse(page.XamlCanvas) as PowerInkCanvas;
                        pageDoc.Width = powerInkCanvas.Width + 20;
                        pageDoc.Height = powerInkCanvas.Height + 20;

                        // Unlike ExportToPdf, a missing thumbnail throws. The catch below then
                        // turns the whole export into an empty return path.
                        if (System.IO.File.Exists(thumbFileName))
                        {
                            using (PdfSharp.Drawing.XImage image = PdfSharp.Drawing.XImage.FromFile(thumbFileName))
                            {
                                xgfx.DrawImage(image, 10, 10, powerInkCanvas.Width + 10, powerInkCanvas.Height + 10);
                            }
                        }
                        else
                        {
                            throw new Exception("File not found Exception! " + thumbFileName);
                        }

                        pageDoc.Close();
                        pageDoc = null;

                        xgfx.Dispose();
                        xgfx = null;

                        saveCount++;
                    }
                }

                // The document is saved only when at least one page was added.
                if (saveCount > 0)
                {
                    outputDocument.Save(filePath);
                    outputDocument.Close();
                    outputDocument = null;
                    GC.Collect();

                }
                else
                {
                    if (aniGifExp != null)
                    {
                        aniGifExp = PowerInkWindow.gifPlay_Program_Kill(aniGifExp);
                    }
                    PowerInkWindow.bSplashNotNeed = true;
                    Utils.MessageBoxShow("" + Localization.LocalizationManager.LocalizationProvider.GetValue("saveNoPageExists") + "[Send Mail Error]");
                }

            }
            catch (Exception ex)
            {
                // Clearing the path is how failure reaches the caller. No message is shown on this
                // path, only a stderr line.
                filePath = "";
                System.Console.Error.WriteLine(ex.Message + "\n" + ex.StackTrace);
            }
            finally
            {
                GC.Collect();

                if (aniGifExp != null)
                {
                    aniGifExp = PowerInkWindow.gifPlay_Program_Kill(aniGifExp);
                }
                PowerInkWindow.bSplashNotNeed = true;
            }

            return filePath;
        }

        /// <summary>
        /// Renders every page to a JPEG file in a folder and returns the paths of the files
        /// written, in the order they were added. It returns null when there are no pages. On an
        /// unexpected error it shows the error and returns the paths written up to that point. In
        /// TRANS mode a desktop snapshot is taken first, as in the mail PDF path.
        /// </summary>
        public String[] ExportToJPGAllForMail()
        {
            if (PowerInkWindow.Instance.CurrentWindowMode == MYBOARD_MODE.TRANS)
            {
                PowerInkWindow.Instance.cmdbSnapshotDesktop_Executed("FC", null);
            }

            // fileDic maps a running counter (0, 1, 2, …) to each written file. Only pages that
            // render successfully get an entry.
            Dictionary<int, String> fileDic = new Dictionary<int, String>();
            int fileDicCount = 0;

            String[] retArr = null;
            String filePath = "";

            try
            {
                WrapPanel wrapPanel = scrollview.Content as WrapPanel;
                if (wrapPanel.Children.Count < 1)
                {
                    Utils.MessageBoxShow("" + Localization.LocalizationManager.LocalizationProvider.GetValue("saveNoPageExists") + "[Mail Send Error]");
                    return retArr;
                }

                DateTime todaysDate = DateTime.Now;

                // A new folder under "tmp" is named with the current time to the second.
                String sendFilesFolderPath = PowerInkConfig.DataRootPath + Utils.SEPA + "tmp" + Utils.SEPA + todaysDate.ToString("yyyyMMddHHmmss");

                // destFolderSave is replaced with the new folder only when selectedSubFolderSave
                // is null. Otherwise the existing value of destFolderSave is used as the target.
                if (selectedSubFolderSave == null)
                {
                    destFolderSave = String.Format("{0}", sendFilesFolderPath);
                }

                if (!Directory.Exists(destFolderSave))
                {
                    Directory.CreateDirectory(destFolderSave);
                }

                int totalpages = wrapPanel.Children.Count;
                // The fixed format "000" pads the page number to three digits.
                string formatString = string.Format("{0}", new string('0', 3));

                int saveCount = 0;

                String imgExportFile;

                int pageNumber;
                PowerInkCanvas powerInkCanvas;


                foreach (PageHolder page in wrapPanel.Children)
                {
                    pageNumber = wrapPanel.Children.IndexOf(page) + 1;


                    // Unlike the other exports, any page with no XAML, selected or not, is filled
                    // from the live main canvas.
                    if (page.XamlCanvas == null)
                    {
                        page.XamlCanvas = XamlWriter.Save(PowerInkWindow.Instance.canvas);
                    }

                    // Files are named as the 3-digit page number plus a timestamp in invariant
                    // format, for example page 7 becomes "007_" followed by yyyyMMdd_HHmmss digits
                    // and ".jpg".
                    imgExportFile = destFolderSave
                        + Utils.SEPA
                        + String.Format("{0:" + formatString + "}_{1}.jpg", pageNumber, DateTime.Now.ToString("yyyyMMdd_HHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo));

                    try
                    {
                        powerInkCanvas = XamlReader.Parse(page.XamlCanvas) as PowerInkCanvas;

                        // For the current slide, the strokes are replaced with a clone of the live
                        // canvas's strokes. This picks up ink not yet stored in XamlCanvas without
                        // the two canvases sharing one collection.
                        if (page == PowerInkWindow.Instance.CurSli)
                        {
                            powerInkCanvas.Strokes = PowerInkWindow.Instance.canvas.Strokes.Clone();
                        }

                        // Rebuilds the custom strokes after the stroke collection may have been
                        // swapped. A failure in parsing or rebuilding skips only this page.
                        powerInkCanvas.ReInitCustomStrokes();
                    }
                    catch (Exception)
                    {
                        Utils.MessageBoxShow(String.Format("fail to export page {0}", pageNumber));
                        continue;
                    }

                    powerInkCanvas.Visibility = Visibility.Visible;
                    Size size = new Size(powerInkCanvas.Width, powerInkCanvas.Height);

                    powerInkCanvas.Measure(size);
                    powerInkCanvas.Arrange(new Rect(size));

                    Double scale = 1;
                    // Unlike the TIFF export, the bitmap size is the canvas's own Width and
                    // Height.
                    Double w = powerInkCanvas.Width * scale;
                    Double h = powerInkCanvas.Height * scale;

                    RenderTargetBitmap bitmap = new RenderTargetBitmap(
                        (int)w, (int)h, 0, 0, PixelFormats.Default
                        );
                    bitmap.Render(powerInkCanvas);

                    JpegBitmapEncoder encoder = new JpegBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bitmap));
                    Stream outputFileStream = File.Create(imgExportFile);
                    encoder.Save(outputFileStream);
                    outputFileStream.Close();
                    outputFileStream.Dispose();

                    saveCount++;
                    // The path is recorded only after the file has been written and closed.
                    fileDic.Add(fileDicCount++, imgExportFile);
                }

                // If no page was written, the user is told and an empty array is returned.
                if (saveCount < 1)
                {
                    imgExportFile = "";
                    Utils.MessageBoxShow("" + Localization.LocalizationManager.LocalizationProvider.GetValue("saveNoPageExists") + "[Mail Send Error]");
                }

            }
            catch (Exception ex)
            {
                Utils.MessageBoxShowError(ex);
            }

            // Also reached after an exception, so the caller gets whatever files were written
            // before the failure.
            retArr = fileDic.Values.ToArray();

            return retArr;
        }

        /// <summary>
        /// Builds an XPS document of the pages, writes it to a temporary file, then shows the print
        /// dialog and sends the document to the chosen queue. When curPage is given, only that page
        /// is printed. bThriftPrint turns on the color changes below. BNS_mutex_on4 on the main
        /// window stays true for the whole call and is cleared in the outer finally, even on the
        /// early return.
        /// </summary>
        public void PrintPages(bool bThriftPrint, bool bAllPagePrint, PageHolder curPage = null)
        {
            try
            {
                PowerInkWindow.Instance.BNS_mutex_on4 = true;

                WrapPanel wrapPanel = scrollview.Content as WrapPanel;

                if (wrapPanel.Children.Count == 0)
                {
                    return;
                }

                Process aniGifExp = null;
                // Stores the current page before reading XamlCanvas, because this loop never
                // snapshots the live canvas itself.
                SaveCurPage();

                try
                {

                    aniGifExp = PowerInkWindow.playAniGif(aniGifExp);

                    if (Directory.Exists(PowerInkConfig.DataRootPath + Utils.SEPA + "tmp") == false)
                    {
                        Directory.CreateDirectory(PowerInkConfig.DataRootPath + Utils.SEPA + "tmp");
                    }

                    // The temp file starts as "print.xps". If it exists and cannot be deleted, a
                    // name with a 3-character random suffix is tried. The loop repeats until a
                    // name that does not exist is found.
                    String printXPSTempPath = PowerInkConfig.DataRootPath + Utils.SEPA + "tmp" + Utils.SEPA + "print.xps";
                    while (System.IO.File.Exists(printXPSTempPath) == true)
                    {
                        try
                        {
                            System.IO.File.Delete(printXPSTempPath);
                        }
                        catch (Exception)
                        {
                            printXPSTempPath = PowerInkConfig.DataRootPath + Utils.SEPA + "tmp" + Utils.SEPA + "print" + CNativeWIN32.RandomString(3) + ".xps";
                        }
                    }

                    Package package = Package.Open(printXPSTempPath, FileMode.Create);
                    // XpsDocument needs a package registered in PackageStore under a pack URI. Any
                    // package left under this fixed URI is closed and removed first, because
                    // AddPackage fails for a URI that is already registered.
                    Uri packageUri = new Uri("pack://TemporaryPackageUri.xps");
                    Package stalePackage = PackageStore.GetPackage(packageUri);
                    if (stalePackage != null)
                    {
                        stalePackage.Close();
                        PackageStore.RemovePackage(packageUri);
                    }
                    PackageStore.AddPackage(packageUri, package);

                    XpsDocument xpsDocument = new XpsDocument(package, CompressionOption.NotCompressed, packageUri.AbsoluteUri);
                    FixedDocument fixedDocument = new FixedDocument();
                    System.Windows.Documents.PageContent pageContent;

                    PrintDialog printDialog = new PrintDialog();
                    // The printable area of the dialog's printer is floored, reduced by the
                    // constant margin below, and floored again.
                    double squarePrintableAreaWidth = System.Math.Floor(printDialog.PrintableAreaWidth);
                    double squarePrintableAreaHeight = System.Math.Floor(printDialog.PrintableAreaHeight);

                    double printTillWidthTop = 45.33336;
                    squarePrintableAreaWidth -= printTillWidthTop;
                    squarePrintableAreaHeight -= printTillWidthTop;

                    squarePrintableAreaWidth = System.Math.Floor(squarePrintableAreaWidth);
                    squarePrintableAreaHeight = System.Math.Floor(squarePrintableAreaHeight);

                    // The constant reduction is applied only to the longer side. The comparison
                    // after it then decides whether the print area counts as landscape.
                    if (squarePrintableAreaHeight < squarePrintableAreaWidth)
                    {
                        squarePrintableAreaWidth -= 18.8889;
                    }
                    else
                    {
                        squarePrintableAreaHeight -= 18.8889;
                    }

                    bool printPageIsLandscape = false;
                    if (squarePrintableAreaHeight < squarePrintableAreaWidth)
                    {
                        printPageIsLandscape = true;
                    }

                    double stridW = 0;
                    double stridH = 0;

                    int idx;
                    foreach (PageHolder page in wrapPanel.Children)
                    {
                        // idx is used only in the failure message, as a 1-based page number.
                        idx = wrapPanel.Children.IndexOf(page);
                        if ((curPage != null) && (page != curPage)) continue;

                        if (page.XamlCanvas != null)
                        {

                            PowerInkCanvas powerInkCanvas = null;
                            try
                            {
                                powerInkCanvas = XamlReader.Parse(page.XamlCanvas) as PowerInkCanvas;
                                powerInkCanvas.ReInitCustomStrokes();
                            }
                            catch (Exception)
                            {
                                Utils.MessageBoxShow(String.Format("fail to export page {0}", idx + 1));
                                // A page that fails to parse stops the loop. The pages collected
                                // so far are still written and can be printed.
                                break;
                            }

                            bool contentIsLandscape = false;
                            if (powerInkCanvas.Height < powerInkCanvas.Width)
                            {
                                contentIsLandscape = true;
                            }

                            // 캔버스의 높이와 넓이를 고려하여 A4용지에 맞게 캔버스의 전체 좌표를 수정하고 캔버스를 가운데로 정렬시킨다. 
                            stridW = powerInkCanvas.Width;
                            stridH = powerInkCanvas.Height;

                            // When the page and the paper share an orientation, the canvas is
                            // scaled by the smaller fit ratio and centered. For example, with an
                            // adjusted area of 1000×700 and a 1600×900 canvas, sr = min(0.625,
                            // 0.778) = 0.625, and the offset is ((1045.33−1000)/2,
                            // (745.33−562.5)/2) ≈ (22.67, 91.42).
                            if (contentIsLandscape == printPageIsLandscape)
                            {
                                Matrix m = System.Windows.Media.Matrix.Identity;

                                double scaleRatio1 = 1.0;

                                scaleRatio1 = squarePrintableAreaWidth / stridW;
                                double scaleRatio2 = squarePrintableAreaHeight / stridH;

                                double sr = scaleRatio1;
                                if (scaleRatio2 < scaleRatio1)
                                {
                                    sr = scaleRatio2;
                                }
                                m.Scale(sr, sr);
                                m.Translate(((squarePrintableAreaWidth + printTillWidthTop - stridW * sr) / 2),
                                    ((squarePrintableAreaHeight + printTillWidthTop - stridH * sr) / 2));

                                powerInkCanvas.RenderTransformOrigin = new Point(0, 0);
                                powerInkCanvas.RenderTransform = new MatrixTransform(m);
                            }
                            else
                            {
                                // When the orientations differ, the canvas is rotated 90 degrees
                                // and fitted with its height against the area width. Rotation maps
                                // x to negative values, so the offset adds the scaled height. For
                                // example, with a 700×1000 area and a 1600×900 canvas, sr =
                                // min(0.778, 0.625) = 0.625 and the x offset is 562.5 + 91.42 ≈
                                // 653.92.
                                Matrix m = System.Windows.Media.Matrix.Identity;

                                m.Rotate(90);

                                double scaleRatio1 = 1.0;
                                scaleRatio1 = squarePrintableAreaWidth / stridH;
                                double scaleRatio2 = squarePrintableAreaHeight / stridW;

                                double sr = scaleRatio1;
                                if (scaleRatio2 < scaleRatio1)
                                {
                                    sr = scaleRatio2;
                                }

                                m.Scale(sr, sr);

                                m.Translate(stridH * sr + (squarePrintableAreaWidth + printTillWidthTop - stridH * sr) / 2,
                                    (squarePrintableAreaHeight + printTillWidthTop - stridW * sr) / 2);

                                powerInkCanvas.RenderTransformOrigin = new Point(0, 0);
                                powerInkCanvas.RenderTransform = new MatrixTransform(m);
                            }

                            // Thrift print makes a white background and changes colors so
                            // dark-looking content prints with less ink. Canvases without images
                            // and canvases with images are handled differently.
                            if (bThriftPrint)
                            {
                                Image[] imgList = powerInkCanvas.getAllImages();
                                if ((imgList == null) || (imgList.Count() == 0))
                                {
                                    powerInkCanvas.Visibility = Visibility.Visible;
                                    // With no images, the background is set to white. White
                                    // strokes become black, and shape fills or control foregrounds
                                    // equal to Brushes.White become Brushes.White's black
                                    // counterpart. The brush checks compare references, so only
                                    // elements using the shared Brushes.White instance are
                                    // changed.
                                    powerInkCanvas.Background = System.Windows.Media.Brushes.White;

                                    for (int i = 0; i < powerInkCanvas.Strokes.Count; i++)
                                    {
                                        if (powerInkCanvas.Strokes[i].DrawingAttributes.Color == System.Windows.Media.Colors.White)
                                        {
                                            powerInkCanvas.Strokes[i].DrawingAttributes.Color = System.Windows.Media.Colors.Black;
                                        }
                                    }
                                    // Stroke colors were changed directly, so the custom stroke
                                    // rendering is rebuilt to match.
                                    powerInkCanvas.ReInitCustomStrokes();

                                    for (int i = 0; i < powerInkCanvas.Children.Count; i++)
                                    {
                                        if (powerInkCanvas.Children[i] is Shape)
                                        {
                                            if (((Shape)powerInkCanvas.Children[i]).Fill == System.Windows.Media.Brushes.White)
                                            {
                                                ((Shape)powerInkCanvas.Children[i]).Fill = System.Windows.Media.Brushes.Black;
                                            }
                                        }
                                        else if (powerInkCanvas.Children[i] is Control)
                                        {
                                            if (((Control)powerInkCanvas.Children[i]).Foreground == System.Windows.Media.Brushes.White)
                                            {
                                                ((Control)powerInkCanvas.Children[i]).Foreground = System.Windows.Media.Brushes.Black;
                                            }
                                        }
                                    }
                                }
                                else
                                {

                                    powerInkCanvas.Background = System.Windows.Media.Brushes.White;
                                    // Background images are collected to tell a page background
                                    // apart from other placed images.
                                    Image[] imgBGList = powerInkCanvas.getBackgroundImages(0);

                                    bool bRegularBG = false;

                                    Thickness threL = new Thickness(0, 0, 0, 0);
                                    for (int i = 0; i < imgList.Count(); i++)
                                    {
                                        Image eleB = imgList[i];
                                        Thickness thn = eleB.Margin;

                                        // Images judged mostly dark get a grayscale-and-negative
                                        // effect, and other images get plain grayscale. A dark
                                        // image that is also a background image sets bRegularBG,
                                        // which swaps black and white strokes later.
                                        if (IsBlackStyle(eleB) == true)
                                        {
                                            eleB.Effect = ValdeFen.Effect.GrayscaleAndNegativeEffect.Instance;
                                            if (!bRegularBG)
                                            {
                                                if ((imgBGList != null) && (imgBGList.Count() != 0))
                                                {
                                                    for (int j = 0; j < imgBGList.Count(); j++)
                                                    {
                                                        if (imgList[i] == imgBGList[j])
                                                        {
                                                            bRegularBG = true;
                                                            break;
                                                        }
                                                    }
                                                }

                                            }
                                        }
                                        else
                                        {
                                            eleB.Effect = PowerInkWindow.dsGrayScaleEffect0;
                                        }

                                        // An image with a non-zero margin has that margin moved
                                        // into a translation on its parent, when the parent is not
                                        // the canvas and the image is a background image. For
                                        // example, a margin of (30, 40, 0, 0) becomes a parent
                                        // transform of (30, 40).
                                        if (threL != thn)
                                        {
                                            if (eleB.Parent != powerInkCanvas)
                                            {
                                                bool bSameImgBG = false;
                                                for (int j = 0; j < imgBGList.Count(); j++)
                                                {
                                                    if (eleB == imgBGList[j])
                                                    {
                                                        bSameImgBG = true;
                                                        break;
                                                    }
                                                }

                                                if (bSameImgBG == true)
                                                {
                                                    eleB.Margin = threL;

                                                    MatrixTransform tran = new MatrixTransform(1, 0, 0, 1, thn.Left, thn.Top);
                                                    ((FrameworkElement)eleB.Parent).RenderTransform = tran;
                                                }
                                            }
                                            else
                                            {
                                                // An image placed directly on the canvas with a
                                                // margin keeps its original look and clears the
                                                // dark-background flag.
                                                eleB.Effect = null;
                                                bRegularBG = false;
                                            }
                                        }
                                    }


                                    // On a dark background that was inverted, white ink would turn
                                    // dark and black ink light. Swapping white and black strokes
                                    // keeps them readable.
                                    if (bRegularBG)
                                    {
                                        for (int i = 0; i < powerInkCanvas.Strokes.Count; i++)
                                        {
                                            if (powerInkCanvas.Strokes[i].DrawingAttributes.Color == System.Windows.Media.Colors.White)
                                            {
                                                powerInkCanvas.Strokes[i].DrawingAttributes.Color = System.Windows.Media.Colors.Black;
                                            }
                                            else if (powerInkCanvas.Strokes[i].DrawingAttributes.Color == System.Windows.Media.Colors.Black)
                                            {
                                                powerInkCanvas.Strokes[i].DrawingAttributes.Color = System.Windows.Media.Colors.White;
                                            }
                                        }
                                        powerInkCanvas.ReInitCustomStrokes();
                                    }
                                }

                            }

                            // 프린팅되는 페이지의 사이즈를 정한다.
                            Size size = new Size(powerInkCanvas.Width, powerInkCanvas.Height);
                            powerInkCanvas.Measure(size);
                            powerInkCanvas.Arrange(new Rect(size));

                            pageContent = new System.Windows.Documents.PageContent();
                            FixedPage fixedPage = new FixedPage();

                            // 실제 출력 시킬 페이지를 만든다.
                            fixedPage.Children.Add(powerInkCanvas);
                            fixedPage.Width = size.Width;
                            fixedPage.Height = size.Height;

                            fixedPage.RenderSize = size;

                            pageContent.Child = fixedPage;
                            fixedDocument.Pages.Add(pageContent);
                        }
                    }
                    // 닫기 
                    XpsDocumentWriter xpsWriter = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
                    xpsWriter.Write(fixedDocument.DocumentPaginator);

                    package.Flush();
                    xpsDocument.Close();
                    package.Close();
                    System.IO.Packaging.PackageStore.RemovePackage(packageUri);

                    if (aniGifExp != null)
                    {
                        aniGifExp = PowerInkWindow.gifPlay_Program_Kill(aniGifExp);
                    }
                    PowerInkWindow.bSplashNotNeed = true;

                    // The dialog is preset to the default print queue with its default ticket, and
                    // output quality is set to Normal. The user can still change these.
                    printDialog.PrintQueue = LocalPrintServer.GetDefaultPrintQueue();
                    printDialog.PrintTicket = printDialog.PrintQueue.DefaultPrintTicket;
                    printDialog.PrintTicket.OutputQuality = System.Printing.OutputQuality.Normal;

                    if (printDialog.ShowDialog() == true)
                    {
                        XpsDocumentWriter xw = PrintQueue.CreateXpsDocumentWriter(printDialog.PrintQueue);
                        // WriteAsync returns right away, so this method can finish before printing
                        // completes.
                        xw.WriteAsync(fixedDocument, printDialog.PrintTicket);
                    }
                }
                catch (Exception ex)
                {
                    // A print error stops the animation and shows the message. BNS_mutex_on4 is
                    // still cleared by the outer finally.
                    if (aniGifExp != null)
                    {
                        aniGifExp = PowerInkWindow.gifPlay_Program_Kill(aniGifExp);
                    }
                    PowerInkWindow.bSplashNotNeed = true;
                    Utils.MessageBoxShow("Failed to print\n" + ex.Message);
                }
            }
            finally
            {
                PowerInkWindow.Instance.BNS_mutex_on4 = false;
            }
        }

        /// <summary>
        /// Estimates whether an image is mostly dark. It samples 2000 random pixels from the image
        /// file and compares the summed luminance (0.3R + 0.59G + 0.11B) against the summed inverse
        /// (255 − luminance). For example, a pixel of (20, 20, 20) adds 20 to the luminance sum and
        /// 235 to the inverse sum, which pushes the result toward true.
        /// </summary>
        private bool IsBlackStyle(Image imgBG)
        {
            bool bB = false;
            int x;
            int y;
            String sourceFilePath = imgBG.Source.ToString().Replace("file:///", "");
            System.Drawing.Bitmap bm = new System.Drawing.Bitmap(sourceFilePath);
            int maxX = bm.Width;
            int maxY = bm.Height;
            System.Drawing.Color c;
            double graySum = 0;
            double grayBSum = 0;

            for (int ii = 0; ii < 2000; ii++)
            {
                // Random sampling makes the result depend on chance for images close to half dark
                // and half light.
                x = Utils.randomInt(1, maxX);
                y = Utils.randomInt(1, maxY);
                c = bm.GetPixel(x, y);
                double gray = c.R * .3 + c.G * .59 + c.B * .11;
                double grayB = 255.0 - gray;
                graySum += gray;
                grayBSum += grayB;
            }


            // Returns true only when the dark side outweighs the light side. A tie counts as not
            // dark.
            if (graySum < grayBSum)
            {
                bB = true;
            }

            return bB;
        }



        #endregion


        /// <summary>
        /// Hides this navigator control without removing it, so it can be shown again with its
        /// pages intact.
        /// </summary>
        private void btnHideWindow_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Hidden;
        }

    }

}

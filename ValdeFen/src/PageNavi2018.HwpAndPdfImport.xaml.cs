/*
 * Imports HWP and PDF documents into the page navigator as page images. Each source page is first
 * rendered to a JPG in a new timestamped folder under the data root's Office subfolder, and those
 * images then become pages. ImportHwpToXps drives the HWP control's PrintToImage action and then
 * does one of three things with the images: builds one PageHolder per image, hands each image to
 * ImportImageNoMove2, or, when IsCombineDocument is set, stacks them all on the main window's
 * canvas. ImportPdf renders a page range through PDFWrapper at a scale chosen once from the first
 * page and the quality setting, stores that scale in pdfZoomScale, and returns the image paths
 * indexed by page number. Both methods share fields such as IsPdfPart, PartFrom, PartTo, baseName,
 * baseTime and xpsPageIndex, which decide which pages are taken and where they go.
 */
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using System.Diagnostics;
using System;
using System.Windows.Ink;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Threading;
using System.ComponentModel;
using System.Windows.Automation;
using Microsoft.Win32;
using System.IO;
using System.Windows.Markup;

using Utility = PenTouchCommon.Utils;
using PenTouchCommon;



using HWPCONTROLLib;
using Localize = Localization.LocalizationManager;

using Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

using MyCtrlLib;

using PDFLibNet;

namespace ValdeFen
{
    /// <summary>
    /// Interaction logic for PageNavi2018.xaml
    /// </summary>
    /// 
    public partial class PageNavi2018 : UserControl, INotifyPropertyChanged, IPageNaviPopup, IContentsLibControl
    {
        /// <summary>
        /// Shows the selection dialog unless Cmd.useFirstDoc is set, renders the HWP file to JPGs
        /// in a new hwp_&lt;ticks&gt; folder, then turns the images into pages according to
        /// IsCombineDocument and UnitFitPage. A rendering error is shown and the method carries on
        /// with whatever images exist. An error while building pages shows the localized
        /// imageFailed message, and anything else goes to office2XpsErrorProcess. Once the busy
        /// animation has started, the finally block always stops it. The dj and dm calls at the end
        /// run only when the method is not left early.
        /// </summary>
        public void ImportHwpToXps(string docPath)
        {
            // With Cmd.useFirstDoc set, no dialog is shown and IsCombineDocument is forced to
            // false, so the loop below never uses the stacked-canvas branch.
            if (!PenTouchCommon.Cmd.useFirstDoc)
            {
                windowOpenDocSel windowOpentDocSel = new windowOpenDocSel(this, 2018);
                windowOpenDocSel.CurrentInstance = windowOpentDocSel;
                // ShowDialog returns a nullable bool; a false result ends the import before any
                // folder is made or animation started, only forcing a redraw of the main canvas
                // through its dispatcher.
                if (!(bool)windowOpentDocSel.ShowDialog())
                {
                    windowOpentDocSel = null;
                    Action action = () =>
                    {
                        PowerInkWindow.Instance.canvas.InvalidateVisual();
                    };
                    PowerInkWindow.Instance.Dispatcher.Invoke(action);
                    return;
                }
                ///////////////////////////////////////////////////////////////////////////
                RegiHelperSrc.Instance.isScaleFixMode = false;
                ///////////////////////////////////////////////////////////////////////////
                PrintPageSetting(windowOpentDocSel);
                // The dialog is only needed for PrintPageSetting, so the local reference is
                // dropped right after.
                windowOpentDocSel = null;
            }
            else
            {
                IsCombineDocument = false;
            }

            ////////////////////////////////////////////////////////////////////////////////
            Process p = null;
            // This try covers folder setup, rendering and page building; its finally stops the
            // animation process returned by playAniGif and sets bSplashNotNeed on every exit from
            // it.
            try
            {
                ////////////////////////////////////////////////////////////////////////////////
                p = PowerInkWindow.playAniGif(p);
                ////////////////////////////////////////////////////////////////////////////////
                string aniDir = PowerInkConfig.DataRootPath + Utility.SEPA + PageDocuFileSubFolder + Utility.SEPA + "Office";
                // aniDir is shared by all conversions; each import then gets its own subfolder
                // below it.
                if (!Directory.Exists(aniDir))
                {
                    Directory.CreateDirectory(aniDir);
                }
                // baseName is the file name between the last separator and the last dot, with any
                // remaining dots removed: for a path ending in SEPA + "v1.2.hwp", nPos2 sits on
                // that separator and nPos1 on the dot before "hwp", so the slice is "v1.2" and
                // baseName becomes "v12".
                int nPos1 = docPath.LastIndexOf('.');
                int nPos2 = docPath.LastIndexOf(Utils.SEPA);
                // baseTime and baseName are fields, so after the call they hold the values of the
                // most recent import; baseTime also names the conversion folder.
                baseTime = string.Format("{0}", DateTime.Now.Ticks);
                baseName = docPath.Substring(nPos2 + 1, nPos1 - nPos2 - 1).Replace(".", "");
                // aniConvertDir is aniDir + SEPA + "hwp_" + ticks; the HWP control writes its
                // images here and the loop below reads every JPG found in it.
                string aniConvertDir = string.Format("{0}" + Utility.SEPA + "{1}_{2}"
                   , aniDir
                   , "hwp"
                   , baseTime
                   );
                if (!Directory.Exists(aniConvertDir))
                {
                    Directory.CreateDirectory(aniConvertDir);
                }
                /////////////////////////////////////////////////////////////////////////////
                try
                {
                    ////////////////////////////////////////////////////////////////////////////
                    CNativeWIN32.getModuleList();
                    ////////////////////////////////////////////////////////////////////////////
                    frmHwpCtrl frm = new frmHwpCtrl();
                    // The inner try/finally disposes the control's form whether or not opening or
                    // rendering succeeded.
                    try
                    {
                        // The module path registered below is built from the process working
                        // directory, not from the executable's location.
                        string sCurDirectory = Directory.GetCurrentDirectory();
                        object oModules;
                        // Registry.GetValue returns null when the Modules key itself is missing,
                        // and returns the default "Not Exist" when the key exists but the value
                        // does not. Null goes straight to SetValue, which creates the key and
                        // value; "Not Exist" falls into the else branch, where FileInfo reports no
                        // such file, so the value is written there too.
                        oModules = Microsoft.Win32.Registry.GetValue("HKEY_Current_User\\Software\\HNC\\HwpCtrl\\Modules"
                                                                       , "FilePathCheckerModuleExample", "Not Exist");
                        if (oModules == null)
                        {
                            Microsoft.Win32.Registry.SetValue("HKEY_Current_User\\Software\\HNC\\HwpCtrl\\Modules"
                                                              , "FilePathCheckerModuleExample"
                                                              , sCurDirectory + Utility.SEPA + "FilePathCheckerModuleExample.dll");
                        }
                        else
                        {
                            // An existing entry is replaced only when the file it names is gone;
                            // an exception while building the FileInfo, such as an invalid path,
                            // is caught and the entry is left as it was.
                            try
                            {
                                FileInfo fi = new FileInfo(oModules.ToString());
                                if (!fi.Exists)
                                {
                                    Microsoft.Win32.Registry.SetValue("HKEY_Current_User\\Software\\HNC\\HwpCtrl\\Modules" 
                                                                      , "FilePathCheckerModuleExample"
                                                                      , sCurDirectory + Utility.SEPA + "FilePathCheckerModuleExample.dll");
                                }
                            }
                            catch (Exception e)
                            {
                            }
                        }
                        // The module is registered under the value name checked above, and this
                        // happens before Open is called on the document.
                        frm.axHwpCtrl1.RegisterModule("FilePathCheckDLL", "FilePathCheckerModuleExample");
                        // 문서 열기
                        frm.axHwpCtrl1.Open(docPath);
                        ///////////////////////////////////////////////////////////////////////////////////////////////

                        // 1. 예약 동작 생성
                        DHwpAction oAction = frm.axHwpCtrl1.CreateAction("PrintToImage") as DHwpAction;
                        // The parameter set comes from the action itself and is filled with
                        // defaults by GetDefault, so only Format and FileName need to be
                        // overridden below.
                        DHwpParameterSet oParameterSetIn = oAction.CreateSet() as DHwpParameterSet;
                        oAction.GetDefault(oParameterSetIn);

                        // 2. Action의 Parameters 세팅
                        object aniformat = "JPG";				//파일포맷
                        // Only the first output name is given; the page-building loop does not
                        // depend on file names, since it reads every JPG in the folder.
                        object anifilename = aniConvertDir + Utils.SEPA + "0.jpg";	//저장경로
                        oParameterSetIn.SetItem("Format", aniformat);
                        oParameterSetIn.SetItem("FileName", anifilename);

                        // 예약 동작 실행
                        oAction.Execute(oParameterSetIn);

                        // Controls are removed from the last index down, so each RemoveAt leaves
                        // the indices still to be visited unchanged.
                        for (int i = frm.Controls.Count - 1; i > -1; i--)
                        {
                            if (frm.Controls[i] != null)
                            {
                                frm.Controls.RemoveAt(i);
                            }
                        }

                        // Close runs inside the try; Dispose in the finally also covers the case
                        // where Open or Execute threw.
                        frm.Close();
                    }
                    finally
                    {
                        if (frm != null)
                        {
                            frm.Dispose();
                        }
                    }
                }
                catch (Exception ee1)
                {
                    // The error is shown but not rethrown, so page building still runs on whatever
                    // images the folder holds, possibly none, in which case the loop body never
                    // executes.
                    Utility.MessageBoxShowError(ee1);
                }
                System.GC.Collect();
                ////////////////////////////////////////////////////////////////////////////
                string sApplicationName_Hwp = (string)Localize.LocalizationProvider.GetValue("PageExplorer.RequestInsertDocuMethod");
                string sApplicationName_Hwp_ = (string)Localize.LocalizationProvider.GetValue("PageExplorer.RequestInsertDocuTitle");

                // Combined pages are drawn straight onto this main window's canvas and
                // inkPresenter, and the zoom view is reset through it after the loop.
                PowerInkWindow powerInk = (PowerInkWindow)System.Windows.Application.Current.MainWindow;
                try
                {
                    DirectoryInfo aniInfo = new DirectoryInfo(aniConvertDir);
                    FileInfo[] Files = aniInfo.GetFiles("*.JPG");
                    // Images are ordered by creation time, with the file name as tie-breaker, so
                    // page order follows the order in which the files were written.
                    var aniSortedFiles = Files.OrderBy(f => f.CreationTime).ThenBy(f => f.Name);
                    // With IsPdfPart, xpsPageCount is set to PartTo rather than to the number of
                    // files. xpsPageIndex starts at -1 because the loop increments it before use,
                    // which makes it zero-based.
                    if (IsPdfPart)
                    {
                        xpsPageCount = PartTo;
                        xpsPageIndex = -1;
                    }
                    else
                    {
                        // Without a range, the count is the number of JPGs found, which is 0 if
                        // rendering failed.
                        xpsPageCount = aniSortedFiles.Count();
                        xpsPageIndex = -1;
                    }

                    ////////////////////////////////////////////////// INSERT BLOCK INFO
                    PowerInkWindow.Instance.PivotSli = PowerInkWindow.Instance.CurSli;
                    // PivotSli, set to CurSli just before the loop, marks where new pages are
                    // inserted in the navigator; each holder inserted becomes the new pivot, so
                    // imported pages keep their source order.
                    foreach (FileInfo fileItem in aniSortedFiles)
                    {
                        xpsPageIndex++;
                        // Keeps only one-based pages PartFrom to PartTo, inclusive. With PartFrom
                        // 2 and PartTo 3, indices 1 and 2 pass, index 0 fails the first test and
                        // index 3 fails 3 < 3. The index still advances for skipped files.
                        if (IsPdfPart && (PartFrom <= xpsPageIndex + 1 && xpsPageIndex < PartTo) == false)
                        {
                            continue;
                        }

                        //////////////////////////////////////////////////
                        BitmapImage logo = new BitmapImage(new Uri(fileItem.FullName));
                        Image logoImage = new Image();
                        // The ItemDesc tag records the content type and the JPG path together with
                        // the element.
                        logoImage.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.CONTENT_IMAGE_OVER, logoImage, fileItem.FullName);
                        Panel.SetZIndex(logoImage, 0);
                        logoImage.Source = logo;

                        // The order of the transform children is fixed: rotate, scale, translate,
                        // matrix. Later code reaches the translation through Children[2], so
                        // adding or reordering children here would break page placement.
                        TransformGroup myTransform = new TransformGroup();
                        // In combine mode the first kept page becomes a new navigator page, and
                        // every later page is laid onto the main canvas, which grows by one screen
                        // per page: downward when IsImportBottom is set, sideways otherwise.
                        if (IsCombineDocument)
                        {
                            myTransform.Children.Add(new RotateTransform(0));
                            double temp = 1;
                            myTransform.Children.Add(new ScaleTransform(temp, temp));
                            myTransform.Children.Add(new TranslateTransform(0, 0));
                            myTransform.Children.Add(new MatrixTransform());

                            logoImage.RenderTransform = myTransform;
                            logoImage.RenderTransformOrigin = new Point(0.5, 0.5);
                            logoImage.IsHitTestVisible = false;
                            // Each image is the screen size minus 20 in both directions; together
                            // with the 10-pixel offset applied below, this leaves a 10-pixel
                            // border on every side of its slot.
                            logoImage.Width = PowerInkWindow.SWidth() - 20;
                            logoImage.Height = PowerInkWindow.SHeight() - 20;

                            // The page at zero-based index PartFrom - 1 opens the combined page.
                            // It gets its own PowerInkCanvas and PageHolder, and its image lives
                            // only in that holder's saved XAML, not on powerInk.canvas.
                            if (xpsPageIndex == PartFrom - 1)
                            {
                                PowerInkCanvas doc = new PowerInkCanvas();
                                doc.Width = PowerInkWindow.SWidth();
                                doc.Height = PowerInkWindow.SHeight();


                                // When IsBackgroundOpacity is set, the page gets a fully
                                // transparent brush instead of white.
                                if (this.IsBackgroundOpacity == true)
                                {
                                    SolidColorBrush solidBrush = new SolidColorBrush();
                                    solidBrush.Opacity = 0d;
                                    doc.Background = solidBrush;
                                }
                                else
                                {
                                    doc.Background = Brushes.White;
                                }

                                //////////////////////////////////////////////////////////////<-- logoImage
                                doc.Children.Add(logoImage);
                                //////////////////////////////////////////////////////////////
                                PageHolder sli = new PageHolder();
                                sli.CreateTime = DateTime.Now;
                                sli.Margin = new Thickness(1, 1, 1, 1);
                                // XamlWriter.Save takes a snapshot of doc at this point; any later
                                // change to doc or logoImage is not part of the saved page.
                                sli.XamlCanvas = XamlWriter.Save(doc);
                                sli.IconPath = MakePageIcon(fileItem.FullName, 400, 225, sli.IconPath);
                                sli.strImgPath = fileItem.FullName;
                                // ImgWidth and ImgHeight take the bitmap's size in
                                // device-independent units, which depends on the image's DPI as
                                // well as its pixel count.
                                sli.ImgHeight = logo.Height;
                                sli.ImgWidth = logo.Width;
                                sli.IsUnit = false;
                                // IsBottom records the stacking direction chosen for this import
                                // on the combined page's holder.
                                if (IsImportBottom == true)
                                {
                                    sli.IsBottom = true;
                                }
                                else
                                {
                                    sli.IsBottom = false;
                                }
                                ////////////////////////////////////////////////////////                    
                                PowerInkWindow.Instance.PivotSli = PowerInkWindow.Instance.CurSli;
                                WrapPanel panel = (WrapPanel)scrollview.Content;
                                if (PowerInkWindow.Instance.PivotSli != null)
                                {
                                    int n = getIndex(PowerInkWindow.Instance.PivotSli);
                                    // getIndex's result is used only when it lies within the
                                    // panel's children; a negative or too-large value appends the
                                    // page at the end instead.
                                    if (n > -1 && n < panel.Children.Count)
                                    {
                                        panel.Children.Insert(n + 1, sli);
                                    }
                                    else
                                    {
                                        panel.Children.Add(sli);
                                    }
                                }
                                else
                                {
                                    panel.Children.Add(sli);
                                }
                                PowerInkWindow.Instance.PivotSli = sli;

                                // Without these handlers the new holder would not react to presses
                                // and releases handled by sli_MouseLeftButtonDown and
                                // sli_MouseLeftButtonUp.
                                sli.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                                sli.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);
                                ///////////////////////////////////////////////////
                                if (m_selectedPageHolder != null)
                                {
                                    // Only one holder is flagged selected at a time: the old one
                                    // is cleared, then the new one is stored in
                                    // m_selectedPageHolder, passed to ds, and flagged.
                                    m_selectedPageHolder.IsSelected = false;
                                }
                                m_selectedPageHolder = sli;
                                ds(m_selectedPageHolder);
                                m_selectedPageHolder.IsSelected = true;

                            }
                            else
                            {
                                //////////////////////////////////////////////////////////////
                                if (m_selectedPageHolder != null)
                                {
                                    // The parsed element is not used; parsing only checks that the
                                    // selected page's saved XAML still loads. On failure the error
                                    // is shown and the method returns from inside the try, so the
                                    // finally still stops the animation. The dj and dm calls are
                                    // skipped and the remaining images are not placed.
                                    try
                                    {
                                        UIElement element = XamlReader.Parse(m_selectedPageHolder.XamlCanvas) as UIElement;
                                    }
                                    catch (Exception ee1)
                                    {
                                        Utility.MessageBoxShowError(ee1);
                                        return;
                                    }
                                }
                                //////////////////////////////////////////////////////////////
                                /////////////////////////////////////////////////////////////////////////////////<--아래로 삽입
                                if (IsImportBottom)
                                {
                                    // Vertical stacking sizes the canvas and inkPresenter to the
                                    // number of kept pages and moves each image down one screen
                                    // height per slot. With PartFrom 2, PartTo 4 and SHeight 1080,
                                    // the height is 3 × 1080 = 3240, and the page at index 2 (page
                                    // 3) gets Y = 10 + 1080 × 1 = 1090.
                                    if (IsPdfPart)
                                    {
                                        powerInk.canvas.Height = PowerInkWindow.SHeight() * (PartTo - PartFrom + 1);
                                        powerInk.canvas.Width = PowerInkWindow.SWidth();
                                        powerInk.inkPresenter.Height = PowerInkWindow.SHeight() * (PartTo - PartFrom + 1);
                                        powerInk.inkPresenter.Width = PowerInkWindow.SWidth();

                                        // Inserting at index 0 puts the image ahead of any
                                        // children already on the canvas.
                                        powerInk.canvas.Children.Insert(0, logoImage);
                                        ((TranslateTransform)myTransform.Children[2]).X = 10;
                                        ((TranslateTransform)myTransform.Children[2]).Y = 10 + PowerInkWindow.SHeight() * (xpsPageIndex - PartFrom + 1);
                                    }
                                    else
                                    {
                                        // Without a range the canvas grows as pages arrive: after
                                        // the page at index k it is k + 1 screens tall, and that
                                        // page sits at Y = 10 + SHeight × k.
                                        powerInk.canvas.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                                        powerInk.canvas.Width = PowerInkWindow.SWidth();
                                        powerInk.inkPresenter.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                                        powerInk.inkPresenter.Width = PowerInkWindow.SWidth();

                                        powerInk.canvas.Children.Insert(0, logoImage);
                                        ((TranslateTransform)myTransform.Children[2]).X = 10;
                                        ((TranslateTransform)myTransform.Children[2]).Y = 10 + PowerInkWindow.SHeight() * xpsPageIndex;
                                    }
                                }
                                else
                                {
                                    // Horizontal stacking mirrors the vertical case using width
                                    // and X: with PartFrom 2 and PartTo 4 the canvas is three
                                    // screens wide, and page 3 starts at X = 10 + SWidth.
                                    if (IsPdfPart)
                                    {
                                        powerInk.canvas.Height = PowerInkWindow.SHeight();
                                        powerInk.canvas.Width = PowerInkWindow.SWidth() * (PartTo - PartFrom + 1);
                                        powerInk.inkPresenter.Height = PowerInkWindow.SHeight();
                                        powerInk.inkPresenter.Width = PowerInkWindow.SWidth() * (PartTo - PartFrom + 1);

                                        powerInk.canvas.Children.Insert(0, logoImage);
                                        ((TranslateTransform)myTransform.Children[2]).X = 10 + PowerInkWindow.SWidth() * (xpsPageIndex - PartFrom + 1);
                                        ((TranslateTransform)myTransform.Children[2]).Y = 10;
                                    }
                                    else
                                    {
                                        // Without a range the width grows by one screen per page,
                                        // and the page at index k starts at X = 10 + SWidth × k.
                                        powerInk.canvas.Height = PowerInkWindow.SHeight();
                                        powerInk.canvas.Width = PowerInkWindow.SWidth() * (xpsPageIndex + 1);
                                        powerInk.inkPresenter.Height = PowerInkWindow.SHeight();
                                        powerInk.inkPresenter.Width = PowerInkWindow.SWidth() * (xpsPageIndex + 1);

                                        powerInk.canvas.Children.Insert(0, logoImage);
                                        ((TranslateTransform)myTransform.Children[2]).X = 10 + PowerInkWindow.SWidth() * (xpsPageIndex);
                                        ((TranslateTransform)myTransform.Children[2]).Y = 10;
                                    }
                                }
                                /////////////////////////////////////////////////////////////////////////////
                                if (PartTo - 1 <= xpsPageIndex)
                                {
                                    // Once the index reaches PartTo - 1, the last kept page, the
                                    // current holder CurSli is updated. Its XAML becomes a
                                    // snapshot of the whole stacked canvas, its size becomes the
                                    // canvas size, and its image and icon come from height.png or
                                    // width.png in the application root, depending on the stacking
                                    // direction.
                                    powerInk.CurSli.CreateTime = DateTime.Now;
                                    powerInk.CurSli.Margin = new Thickness(1, 1, 1, 1);
                                    powerInk.CurSli.XamlCanvas = XamlWriter.Save(powerInk.canvas);

                                    string rootPath = RegiHelperSrc.Instance.AppRootPath;
                                    string strPath;
                                    if (IsImportBottom)
                                    {
                                        powerInk.CurSli.IsBottom = true;
                                        strPath = rootPath + Utils.SEPA + "height.png";
                                    }
                                    else
                                    {
                                        powerInk.CurSli.IsBottom = false;
                                        strPath = rootPath + Utils.SEPA + "width.png";
                                    }
                                    powerInk.CurSli.strImgPath = strPath;
                                    powerInk.CurSli.IconPath = MakePageIcon(strPath, 400, 225, powerInk.CurSli.IconPath);
                                    powerInk.CurSli.ImgHeight = powerInk.canvas.Height;
                                    powerInk.CurSli.ImgWidth = powerInk.canvas.Width;

                                }
                                /////////////////////////////////////////////
                                logo = null;
                                // Clearing the locals drops this iteration's references; the image
                                // itself stays alive as a child of powerInk.canvas.
                                myTransform = null;
                                logoImage = null;
                            }
                        }
                        else
                        {
                            double logoRatio = m_FullScreenSize.Width / m_FullScreenSize.Height;
                            double imageRatio = logo.Width / logo.Height;

                            double measureDiff = m_FullScreenSize.Width;
                            double ratioDiff = Math.Abs((logoRatio - imageRatio) / logoRatio);

                            ///////////////////////////////////////////////////////////////////////////
                            PageHolder sli;
                            // UnitFitPage is read from the windowOpenDocSel type, not from a
                            // dialog instance. When it is off, each image goes to
                            // ImportImageNoMove2 with a scale of 90% of the full-screen width
                            // times pdfZoomScale: a 2400-wide bitmap on a 1920-wide screen with
                            // pdfZoomScale 1 gives 1920 / 2400 × 0.9 = 0.72.
                            if (!windowOpenDocSel.UnitFitPage)
                            {
                                double importScale = ((m_FullScreenSize.Width / logo.Width) * 0.9) * pdfZoomScale;
                                sli = ImportImageNoMove2(fileItem.FullName, importScale);
                            }
                            else
                            {
                                // With UnitFitPage, each image fills a full-screen PowerInkCanvas
                                // with no border and zero offset, and becomes its own PageHolder.
                                myTransform.Children.Add(new RotateTransform(0));
                                myTransform.Children.Add(new ScaleTransform(1, 1));
                                myTransform.Children.Add(new TranslateTransform(0, 0));
                                myTransform.Children.Add(new MatrixTransform());

                                logoImage.RenderTransform = myTransform;
                                logoImage.RenderTransformOrigin = new Point(0.5, 0.5);
                                logoImage.IsHitTestVisible = false;
                                ////////////////////////////////////////////////////////////
                                PowerInkCanvas doc = new PowerInkCanvas();
                                doc.Width = PowerInkWindow.SWidth();
                                doc.Height = PowerInkWindow.SHeight();


                                if (this.IsBackgroundOpacity == true)
                                {
                                    SolidColorBrush solidBrush = new SolidColorBrush();
                                    solidBrush.Opacity = 0d;
                                    doc.Background = solidBrush;
                                }
                                else
                                {
                                    doc.Background = Brushes.White;
                                }
                                ////////////////////////////////////////////////////////////
                                //////////////////////////////////////////////////////////////<-- logoImage
                                doc.Children.Add(logoImage);
                                //////////////////////////////////////////////////////////////
                                InkCanvas.SetLeft(logoImage, 0);
                                InkCanvas.SetTop(logoImage, 0);

                                ((TranslateTransform)myTransform.Children[2]).X = 0;
                                ((TranslateTransform)myTransform.Children[2]).Y = 0;
                                ///////////////////////////////////////////////////////////////////////////
                                logoImage.Width = PowerInkWindow.SWidth() - 0;
                                // Unlike the combined case, nothing is subtracted here, so the
                                // image covers the whole page canvas.
                                logoImage.Height = PowerInkWindow.SHeight() - 0;
                                sli = new PageHolder();
                                sli.CreateTime = DateTime.Now;
                                sli.Margin = new Thickness(1, 1, 1, 1);
                                // The XAML is saved after the image is added and positioned, so
                                // the holder's snapshot includes it.
                                sli.XamlCanvas = XamlWriter.Save(doc);

                                sli.IconPath = MakePageIcon(fileItem.FullName, 400, 225, sli.IconPath);
                                sli.ImgWidth = logo.Width;
                                sli.ImgHeight = logo.Height;
                                sli.strImgPath = fileItem.FullName;

                                ////////////////////////////////////////////////////////                    
                                WrapPanel panel = (WrapPanel)scrollview.Content;
                                // Pages are inserted after the pivot when getIndex finds it in
                                // range, otherwise at the end. The pivot is not reset for each
                                // page here, so successive images chain one after another,
                                // starting after the page that was current before the loop.
                                if (PowerInkWindow.Instance.PivotSli != null)
                                {
                                    int n = getIndex(PowerInkWindow.Instance.PivotSli);
                                    if (n > -1 && n < panel.Children.Count)
                                    {
                                        panel.Children.Insert(n + 1, sli);
                                    }
                                    else
                                    {
                                        panel.Children.Add(sli);
                                    }
                                }
                                else
                                {
                                    panel.Children.Add(sli);
                                }
                                PowerInkWindow.Instance.PivotSli = sli;

                                sli.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                                sli.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);
                            }

                            /////////////////////
                            if (xpsPageIndex == PartFrom - 1)
                            {
                                // Only the page at index PartFrom - 1 is selected, so after the
                                // import the selection rests on the first kept page, whether
                                // ImportImageNoMove2 returned it or it was built here.
                                if (m_selectedPageHolder != null)
                                {
                                    m_selectedPageHolder.IsSelected = false;
                                }
                                m_selectedPageHolder = sli;
                                ds(m_selectedPageHolder);
                                m_selectedPageHolder.IsSelected = true;
                            }
                        }



                    }

                    // After all images are placed, the zoom view is reset once: the call time is
                    // stamped from TickMillis, the canvas and inkPresenter sizes are synchronised,
                    // then zoomViewInit runs.
                    powerInk.ZoomViewCallTime = CNativeWIN32.TickMillis();
                    powerInk.canvasInkPresenterSizeSync();
                    powerInk.zoomViewInit(false);

                    // PageCount listeners are notified once for the whole batch rather than once
                    // per page.
                    NotifyPropertyChanged("PageCount");
                }
                catch (Exception e)
                {
                    // Any failure while building pages ends here with the localized imageFailed
                    // message; pages inserted before the failure stay in the navigator.
                    string sMsg = (string)Localize.LocalizationProvider.GetValue("PageNaviWindow.imageFailed");
                    Utils.MessageBoxShow(sMsg);
                }
            }
            catch (Exception e)
            {
                // Failures outside the page-building block, such as folder creation or slicing the
                // file name, reach office2XpsErrorProcess with the exception's message.
                office2XpsErrorProcess(e.Message);
            }
            finally
            {
                // p is non-null only after playAniGif has returned a process.
                if (p != null)
                {
                    p = PowerInkWindow.gifPlay_Program_Kill(p);
                }
                PowerInkWindow.bSplashNotNeed = true;
            }

            // dj receives true when the current page, read from currentPageProperty by way of its
            // string form, equals PageCount; the call is skipped when there are no pages.
            if (this.dj != null && this.PageCount > 0)
            {
                this.dj(this, Convert.ToInt32(this.GetValue(currentPageProperty).ToString()) == this.PageCount);
            }
            // dm receives true when the current page is 1 or less.
            if (this.dm != null)
            {
                this.dm(this, Convert.ToInt32(this.GetValue(currentPageProperty).ToString()) <= 1);
            }

            ////////////////////////////////////////////////////////////////////////////////

        }

        /// <summary>
        /// Renders PDF pages to JPGs in a new pdf_&lt;ticks&gt; folder and returns an array with
        /// one slot per document page: slot i - 1 holds the path for page i, and pages not rendered
        /// stay null. It returns null when the file is missing or the dialog is cancelled. It shows
        /// the dialog and calls ImportPdfAfterProcess only when bShowDialogDocSel is false; with
        /// the default true it only renders. Every exit after the lock is taken sends 100 to dl.
        /// </summary>
        public string[] ImportPdf(string docPath, bool bShowDialogDocSel = true)
        {
            double logoRatio = 0, imageRatio = 0;
            string[] List = null;
            // lock(this) serialises calls on this control instance; a second caller waits until
            // the dialog, rendering and after-processing of the first have finished.
            lock (this)
            {
                // bSkipPopupForPDF suppresses the dialog for one call only, because it is cleared
                // right after this block, whichever branch ran.
                if (!bSkipPopupForPDF && !bShowDialogDocSel)
                {
                    if (!PenTouchCommon.Cmd.useFirstDoc)
                    {
                        windowOpenDocSel windowOpentDocSel = new windowOpenDocSel(this, 2018);
                        windowOpenDocSel.CurrentInstance = windowOpentDocSel;
                        if (!(bool)windowOpentDocSel.ShowDialog())
                        {
                            windowOpentDocSel = null;
                            // A cancelled dialog still sends 100 to dl here, since this return
                            // comes before the try whose finally would otherwise do it.
                            if (dl != null)
                            {
                                dl(this, 100);
                            }

                            Action action = () =>
                            {
                                PowerInkWindow.Instance.canvas.InvalidateVisual();
                            };
                            PowerInkWindow.Instance.Dispatcher.Invoke(action);
                            return List;
                        }
                        ///////////////////////////////////////////////////////////////////////////
                        ///////////////////////////////////////////////////////////////////////////
                        RegiHelperSrc.Instance.isScaleFixMode = false;
                        ///////////////////////////////////////////////////////////////////////////
                        PrintPageSetting(windowOpentDocSel);
                        windowOpentDocSel = null;
                    }
                    else
                    {
                        IsCombineDocument = false;
                    }
                }
                ////////////////////////////////////////////////////////////////////////////////
                bSkipPopupForPDF = false;

                Process p = null;
                try
                {
                    FileInfo info = new FileInfo(docPath);
                    // A missing file returns null from inside the try, so the finally still sends
                    // 100 to dl.
                    if (!info.Exists)
                    {
                        return null;
                    }
                    ////////////////////////////////////////////////////////////////////////////////
                    string aniDir = PowerInkConfig.DataRootPath + Utility.SEPA + PageDocuFileSubFolder + Utility.SEPA + "Office";
                    if (!Directory.Exists(aniDir))
                    {
                        Directory.CreateDirectory(aniDir);
                    }
                    // baseName and baseTime are derived as in ImportHwpToXps: the file name
                    // without its extension and with dots removed, plus the current ticks.
                    int nPos1 = docPath.LastIndexOf('.');
                    int nPos2 = docPath.LastIndexOf(Utils.SEPA);
                    baseTime = string.Format("{0}", DateTime.Now.Ticks);
                    baseName = docPath.Substring(nPos2 + 1, nPos1 - nPos2 - 1).Replace(".", "");
                    string aniConvertDir = string.Format("{0}" + Utility.SEPA + "{1}_{2}"
                       , aniDir
                       , "pdf"
                       , baseTime
                       );
                    // pdfDirPath keeps this folder in a field, in addition to it being passed to
                    // ImportPdfAfterProcess below.
                    pdfDirPath = aniConvertDir;
                    if (!Directory.Exists(aniConvertDir))
                    {
                        Directory.CreateDirectory(aniConvertDir);
                    }
                    ////////////////////////////////////////////////////////////////////////////
                    bool bTempPdf = false;
                    try
                    {
                        PDFWrapper DocPdfWriter
                             = new PDFWrapper();
                        try
                        {
                            // isUTF8 is true for any path with a non-ASCII character. Such a path
                            // is replaced by a copy under a random name in the application data
                            // folder, and that copy is deleted after the wrapper is disposed.
                            if (PageNavi2018.isUTF8(docPath))
                            {
                                docPath = PageNavi2018.newDocPath(docPath);
                                bTempPdf = true;
                            }

                            DocPdfWriter.LoadPDF(docPath);
                            // format is a run of zeros as long as the page count has digits, used
                            // as a custom numeric format so file names sort by page: with 120
                            // pages it is "000", and page 7 is written as 007.jpg.
                            string format = new string('0', ("" + DocPdfWriter.PageCount).Length);
                            pdfJaritsoo = format;
                            pdfXpsPageCount = DocPdfWriter.PageCount;
                            // List is sized to the full page count even when only a range is
                            // rendered, so it can be indexed by page number minus one.
                            List = new string[DocPdfWriter.PageCount];
                            xpsPageIndex = -1;
                            int nFromPage = 1, nToPage = DocPdfWriter.PageCount;
                            // A reversed range is swapped, so PartFrom 5 with PartTo 2 renders
                            // pages 2 to 5.
                            if (IsPdfPart)
                            {
                                if (PartTo < PartFrom)
                                {
                                    nToPage = PartFrom;
                                    nFromPage = PartTo;
                                }
                                else
                                {
                                    nFromPage = PartFrom;
                                    nToPage = PartTo;
                                }
                            }

                            ////////////////////////////////////////////////////////////////
                            double pdfConvertDpiQuility = 1;
                            // maxSize is the largest edge, in page units times scale, that the
                            // first page may reach. It is 4000 at the Ultra level (above 8);
                            // otherwise it is 2000 on screens narrower than 1920 and 4000 on wider
                            // ones.
                            float maxSize = 4000;
                            if (RegiHelperSrc.Instance.DocConvertQuility789Pro > 8) //Ultra
                            {
                                maxSize = PowerInkWindow.Instance.CurrentScreen.Bounds.Width < 1920 ? 4000 : 4000;
                            }
                            else
                            {
                                maxSize = PowerInkWindow.Instance.CurrentScreen.Bounds.Width < 1920 ? 2000 : 4000;
                            }

                            if (IsCombineDocument)
                            {
                                // Combined imports halve the limit, so a 4000 limit becomes 2000.
                                maxSize = maxSize / 2;
                            }
                            // Pages are exported one at a time, each to its own numbered JPG; the
                            // scale is worked out once, on the first page, and reused for every
                            // later page.
                            for (int i = nFromPage; i <= nToPage; i++)
                            {
                                string OutputImagePath = aniConvertDir + Utility.SEPA + string.Format("{0:" + format + "}", i) + ".jpg";
                                /////////////////////////////////////////////////////////////////////////
                                if (i == nFromPage)
                                {
                                    // Both branches give the same result: the smaller of maxSize /
                                    // PageWidth and maxSize / PageHeight, so the first page's
                                    // longer side maps to maxSize. A 595 × 842 page with maxSize
                                    // 4000 gives min(6.72, 4.75) = 4.75.
                                    if (maxSize < DocPdfWriter.PageWidth * pdfConvertDpiQuility || maxSize < DocPdfWriter.PageHeight * pdfConvertDpiQuility)
                                    {
                                        float maxRate1 = 1, maxRate2 = 1;
                                        maxRate1 = maxSize / DocPdfWriter.PageWidth;
                                        maxRate2 = maxSize / DocPdfWriter.PageHeight;
                                        if (maxRate1 < maxRate2)
                                        {
                                            pdfConvertDpiQuility = maxRate1;
                                        }
                                        else
                                        {
                                            pdfConvertDpiQuility = maxRate2;
                                        }
                                    }
                                    else
                                    {
                                        float maxRate1 = 1, maxRate2 = 1;
                                        maxRate1 = maxSize / DocPdfWriter.PageWidth;
                                        maxRate2 = maxSize / DocPdfWriter.PageHeight;
                                        if (maxRate1 < maxRate2)
                                        {
                                            pdfConvertDpiQuility = maxRate1;
                                        }
                                        else
                                        {
                                            pdfConvertDpiQuility = maxRate2;
                                        }
                                    }
                                    // Combined imports cap the scale at 2, whatever the quality
                                    // level.
                                    if (IsCombineDocument)
                                    {
                                        if (2 < pdfConvertDpiQuility)
                                        {
                                            pdfConvertDpiQuility = 2;
                                        }
                                    }
                                    else
                                    {
                                        // Otherwise the scale is stepped down by quality level
                                        // (Ultra above 8, Pro above 7, else standard). Above 5 it
                                        // becomes 5, 4 or 3; above 4 up to 5, 4, 3 or 2, so the
                                        // 4.75 example becomes 4 at Ultra. Above 3.5 up to 4 it is
                                        // unchanged, 3.5 or 3; above 3 up to 3.5, unchanged, 3 or
                                        // 2. At 3 or below it stays as computed.
                                        if (5 < pdfConvertDpiQuility)
                                        {
                                            if (RegiHelperSrc.Instance.DocConvertQuility789Pro > 8) //Ultra
                                            {
                                                pdfConvertDpiQuility = 5;
                                            }
                                            else if (RegiHelperSrc.Instance.DocConvertQuility789Pro > 7) //Pro
                                            {
                                                pdfConvertDpiQuility = 4;
                                            }
                                            else
                                            {
                                                pdfConvertDpiQuility = 3;
                                            }
                                        }
                                        else if (4 < pdfConvertDpiQuility)
                                        {
                                            if (RegiHelperSrc.Instance.DocConvertQuility789Pro > 8) //Ultra
                                            {
                                                pdfConvertDpiQuility = 4;
                                            }
                                            else if (RegiHelperSrc.Instance.DocConvertQuility789Pro > 7) //Pro
                                            {
                                                pdfConvertDpiQuility = 3;
                                            }
                                            else
                                            {
                                                pdfConvertDpiQuility = 2;
                                            }
                                        }
                                        else if (3.5 < pdfConvertDpiQuility)
                                        {
                                            if (RegiHelperSrc.Instance.DocConvertQuility789Pro > 8) //Ultra
                                            {
                                            }
                                            else if (RegiHelperSrc.Instance.DocConvertQuility789Pro > 7) //Pro
                                            {
                                                pdfConvertDpiQuility = 3.5;
                                            }
                                            else
                                            {
                                                pdfConvertDpiQuility = 3;
                                            }
                                        }
                                        else if (3 < pdfConvertDpiQuility)
                                        {
                                            if (RegiHelperSrc.Instance.DocConvertQuility789Pro > 8) //Ultra
                                            {
                                            }
                                            else if (RegiHelperSrc.Instance.DocConvertQuility789Pro > 7) //Pro
                                            {
                                                pdfConvertDpiQuility = 3;
                                            }
                                            else
                                            {
                                                pdfConvertDpiQuility = 2;
                                            }
                                        }
                                    }
                                }
                                ////////////////////////////////////////////////////////////////
                                OutputImagePath = PowerInkWindow.duplicateNotAllowFileName(OutputImagePath);
                                // pdfZoomScale is written on every page, so after the loop it
                                // holds the render scale. ImportHwpToXps also reads this field
                                // when sizing images for ImportImageNoMove2.
                                pdfZoomScale = pdfConvertDpiQuility;
                                // Renders only page i, at the wrapper's RenderDPI times the scale,
                                // with quality 100. A non-zero result stops the loop, leaving the
                                // remaining slots of List null.
                                int result = DocPdfWriter.ExportJpg(OutputImagePath, i, i, DocPdfWriter.RenderDPI * pdfConvertDpiQuility, 100);
                                if (result != 0)
                                {
                                    break;
                                }
                                else
                                {
                                    // While IsJpgBusy stays true, the loop sleeps 100 ms up to
                                    // four times (trys is 0, 1, 2, 3 at the checks), about 400 ms
                                    // at most. The path is then recorded whether or not the
                                    // wrapper is still busy.
                                    int trys = 0;
                                    while (DocPdfWriter.IsJpgBusy == true)
                                    {
                                        System.Threading.Thread.Sleep(100);
                                        if (3 <= trys++)
                                        {
                                            break;
                                        }
                                    }
                                    List[i - 1] = OutputImagePath;
                                    // Progress is measured against the whole document, so a
                                    // partial range ends below 100: rendering pages 2 to 5 of 10
                                    // last reports 50, before the final 100 sent on exit.
                                    progressPos = (100.0 * i) / DocPdfWriter.PageCount;
                                    if (dl != null)
                                    {
                                        dl(this, progressPos);
                                        // DoEvents lets the Windows Forms message loop run between
                                        // pages, so work queued by dl can be processed while this
                                        // thread is still rendering.
                                        System.Windows.Forms.Application.DoEvents();
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // The wrapper is disposed whether the loop ended normally, broke
                            // early, or threw.
                            if (DocPdfWriter != null)
                            {
                                DocPdfWriter.Dispose();
                            }
                        }
                        // The temporary copy is deleted only after Dispose, once rendering has
                        // finished normally; it is not reached when an exception leaves the block.
                        if (bTempPdf)
                        {
                            File.Delete(docPath);
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException ee)
                    {
                        // A COM error from the wrapper shows the error and returns the paths
                        // gathered so far; ImportPdfAfterProcess is not called, and the finally
                        // still sends 100 to dl.
                        if (p != null)
                        {
                            p = PowerInkWindow.gifPlay_Program_Kill(p);
                        }
                        PowerInkWindow.bSplashNotNeed = true;
                        Utils.MessageBoxShowError(ee);
                        return List;
                    }

                    // ImportPdfAfterProcess runs only when bShowDialogDocSel is false, the same
                    // condition under which the dialog can appear above.
                    if (!bShowDialogDocSel)
                    {
                        ImportPdfAfterProcess(aniConvertDir);
                    }
                }
                catch (Exception e)
                {
                    // Any other failure shows the error and falls through to return List, which
                    // may already hold rendered paths; dl receives 100 both here and in the
                    // finally.
                    if (dl != null)
                    {
                        dl(this, 100);
                    }
                    if (p != null)
                    {
                        p = PowerInkWindow.gifPlay_Program_Kill(p);
                    }
                    PowerInkWindow.bSplashNotNeed = true;
                    Utils.MessageBoxShowError(e);
                }
                finally
                {
                    if (dl != null)
                    {
                        dl(this, 100);
                    }
                }
            }
            return List;
        }
        /// <summary>
        /// Copies docPath into the application data folder under GetRandomFileName plus "tmp.pdf",
        /// overwriting any file with that name, and returns the copy's path; ImportPdf deletes it
        /// after rendering.
        /// </summary>
        public static string newDocPath(string docPath)
        {
            string tempPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), System.IO.Path.GetRandomFileName() + "tmp.pdf");
            File.Copy(docPath, tempPath, true);
            return tempPath;
        }
        /// <summary>
        /// Returns true when any character takes more than one byte in UTF-8, which for a .NET
        /// string means any non-ASCII character. "a.pdf" is 5 characters and 5 bytes, so false;
        /// "é.pdf" is 5 characters and 6 bytes, so true. A null string throws from GetByteCount.
        /// </summary>
        public static bool isUTF8(string v)
        {
            return (Encoding.UTF8.GetByteCount(v) == v.Length) ? false : true;
        }
    }
}

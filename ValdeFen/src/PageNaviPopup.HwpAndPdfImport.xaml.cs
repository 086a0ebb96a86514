/*
 * Imports an HWP document or a PDF as page images. Both paths can first show windowOpenDocSel and
 * apply its choices through PrintPageSetting, then write JPG files into a new folder under the
 * Office data folder, named by type and a tick count. ImportHwpToXps has the embedded HWP control
 * print the document to JPGs. It then turns each image into a PageHolder in the scroll view's
 * WrapPanel, or, in combine mode, tiles the pages onto the main window's canvas. ImportPdf exports
 * pages through PDFWrapper at a zoom derived from screen width and the quality setting, and
 * returns the image paths. The two methods share fields such as baseTime, baseName, pdfZoomScale,
 * PartFrom/PartTo, IsCombineDocument and PowerInkWindow.Instance.PivotSli.
 */
using Localization;
using PDFLibNet;
using PenTouchCommon;
using System.Diagnostics;
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Xps.Packaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Markup;
using System.Windows.Threading;
using System.Windows.Xps.Serialization;
using System.Windows.Documents.Serialization;
using MicrosoftWord = Microsoft.Office.Interop.Word;
using System.IO.Compression;
using Office=Microsoft.Office.Core;
using System.Windows.Ink;
using AxHWPCONTROLLib;
using System.Printing;
using System.Runtime.CompilerServices;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace ValdeFen
{
    /// <summary>
    /// PageNaviPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PageNaviPopup : UserControl, INotifyPropertyChanged, IPageNaviPopup
    {
        #region 오피스 변환
        /// <summary>
        /// Converts an HWP file into JPG page images and then into pages. The document selection
        /// dialog decides the part range, combine mode and layout flags that the rest of the method
        /// reads. Conversion errors inside the HWP block are reported but do not stop the method;
        /// the folder scan then simply finds whatever JPGs exist, possibly none.
        /// </summary>
        public void ImportHwpToXps(String docPath)
        {
            // With useFirstDoc false the dialog runs, and cancelling ends the import before any
            // folder is made. With useFirstDoc true no dialog is shown and combine mode is forced
            // off, so each image becomes its own page.
            if (PenTouchCommon.Cmd.useFirstDoc == false)
            {
                windowOpenDocSel checkDlg = new windowOpenDocSel(this);
                windowOpenDocSel.CurrentInstance = checkDlg;
                if (checkDlg.ShowDialog() != true)
                {
                    checkDlg = null;

                    System.Action updateDel = () =>
                    {
                        PowerInkWindow.Instance.canvas.InvalidateVisual();
                    };
                    // Dispatcher.Invoke runs the repaint synchronously on the main window's thread
                    // before the early return.
                    PowerInkWindow.Instance.Dispatcher.Invoke(updateDel, null);
                    return;
                }
                else
                {
                    // Scale-fix mode is cleared before the dialog's settings are copied in by
                    // PrintPageSetting, which needs checkDlg, so the reference is dropped only
                    // afterwards.
                    RegiHelperSrc.Instance.isScaleFixMode = false;
                    PrintPageSetting(checkDlg);
                    checkDlg = null;
                }
            }
            else
            {
                IsCombineDocument = false;
            }

            Process impProc = null;
            try
            {
                // playAniGif returns the process of the busy animation; the outer finally kills it
                // however the method exits, including the early return further down.
                impProc = PowerInkWindow.playAniGif(impProc);
                String outputRoot = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder + Utils.SEPA + "Office";
                if (!Directory.Exists(outputRoot)) { Directory.CreateDirectory(outputRoot); }

                // Example with separator "\": for "C:\docs\report.v2.hwp", j points at the last
                // "\" and i at the last '.', so the substring is "report.v2" and removing dots
                // gives "reportv2". If the last dot comes before the last separator, the length is
                // negative, Substring throws, and the outer catch handles it.
                int i = docPath.LastIndexOf('.');
                int j = docPath.LastIndexOf(Utils.SEPA);


                DateTime dtt = DateTime.Now;
                // The tick count of the current time makes each import folder distinct, e.g.
                // "hwp_<ticks>" under outputRoot, so repeated imports of the same file do not mix
                // images.
                baseTime = string.Format("{0}", dtt.Ticks);
                baseName = docPath.Substring(j + 1, i - j - 1).Replace(".","");
                String dirPath = string.Format("{0}" + Utils.SEPA + "{1}_{2}", outputRoot, "hwp", baseTime);


                if (!Directory.Exists(dirPath))
                {
                    Directory.CreateDirectory(dirPath);
                }

                // This inner try lets a conversion failure show its error and still continue to
                // the image scan instead of reaching office2XpsErrorProcess.
                try //For convert Hwp,'한글이 설치되어 있지 않은 곳에서, 오류 발생하는 경우가 있다'고 하길래. try 문으로 감쌈
                {
                    CNativeWIN32.getModuleList(); //M/S 프로세스 이름 리스트를 가지는 함수

                    frmHwpCtrl frm = new frmHwpCtrl();
                    try
                    {
                        string curPath = System.IO.Directory.GetCurrentDirectory(); 
                        // Registry.GetValue returns null when the key itself is missing and the
                        // default "Not Exist" when only the value is missing. In the second case
                        // FileInfo("Not Exist") does not exist, so the value is rewritten too.
                        // Either way it ends up pointing at the DLL beside the current directory.
                        object checkVal = Microsoft.Win32.Registry.GetValue("HKEY_Current_User\\Software\\HNC\\HwpCtrl\\Modules", "FilePathCheckerModuleExample", "Not Exist");
                        if (checkVal == null)
                        {
                            Microsoft.Win32.Registry.SetValue("HKEY_Current_User\\Software\\HNC\\HwpCtrl\\Modules", "FilePathCheckerModuleExample", curPath + Utils.SEPA + "FilePathCheckerModuleExample.dll");
                        }
                        else
                        {
                            try
                            {
                                // An invalid stored path can make FileInfo throw; that is
                                // swallowed and the registry value is left as it was.
                                System.IO.FileInfo fInfo = new System.IO.FileInfo(checkVal.ToString());
                                if (fInfo.Exists == false)
                                {
                                    Microsoft.Win32.Registry.SetValue("HKEY_Current_User\\Software\\HNC\\HwpCtrl\\Modules", "FilePathCheckerModuleExample", curPath + Utils.SEPA + "FilePathCheckerModuleExample.dll");
                                }
                            }
                            catch (Exception ex1) { }
                        }

                        // The module is registered on the control before Open so it is in place
                        // when the document is loaded.
                        frm.axHwpCtrl1.RegisterModule("FilePathCheckDLL", "FilePathCheckerModuleExample");

                        frm.axHwpCtrl1.Open(docPath);
                        // The PrintToImage action starts from its default parameter set; only
                        // Format and FileName are overridden, with "0.jpg" as the base name. The
                        // scan below reads every JPG in dirPath, so however the control names
                        // later pages, they are picked up.
                        HWPCONTROLLib.DHwpAction pageCut = frm.axHwpCtrl1.CreateAction("PrintToImage") as HWPCONTROLLib.DHwpAction;
                        HWPCONTROLLib.DHwpParameterSet pageCutSet = pageCut.CreateSet() as HWPCONTROLLib.DHwpParameterSet;
                        pageCut.GetDefault(pageCutSet);
                        object format = "JPG";
                        object filename = (dirPath + Utils.SEPA + "0.jpg");
                        pageCutSet.SetItem("Format", format);
                        pageCutSet.SetItem("FileName", filename);
                        pageCut.Execute(pageCutSet);

                        // Child controls are removed from the last index down so removing one does
                        // not shift the indexes still to be visited. The form is closed
                        // afterwards, and the finally disposes it even when Open or Execute
                        // throws.
                        for (int k = frm.Controls.Count - 1; k > -1; k--)
                        {
                            if (frm.Controls[k] != null)
                            {
                                frm.Controls.RemoveAt(k);
                            }
                        }
                        frm.Close();
                    }
                    finally
                    {
                        if (frm != null)
                            frm.Dispose();

                    }
                }
                catch (Exception exp)
                {
                    Utils.MessageBoxShowError(exp);
                }
                // Forces a collection after the control form is disposed, before the images are
                // loaded.
                GC.Collect();

                string reqInsertDoc_Msg = (string)LocalizationManager.LocalizationProvider.GetValue("PageExplorer.RequestInsertDocuMethod");
                string reqInsertDoc_Title = (string)LocalizationManager.LocalizationProvider.GetValue("PageExplorer.RequestInsertDocuTitle");
                //imageImport 여기서 시작
                PowerInkWindow mForm = (PowerInkWindow)Application.Current.MainWindow;

                try
                {
                    DirectoryInfo di = new DirectoryInfo(dirPath);
                    FileInfo[] fi = di.GetFiles("*.JPG");
                    // Files are ordered by creation time with name as tie-break, which gives page
                    // order when the control writes the pages one after another.
                    var orderedFi = fi.OrderBy(f => f.CreationTime).ThenBy(f => f.Name);
                    // xpsPageIndex starts at -1 because the loop increments it before use, making
                    // the first file index 0. In part mode the page count is taken as PartTo
                    // rather than the number of files found.
                    if (IsPdfPart)
                    {
                        xpsPageCount = PartTo;
                        xpsPageIndex = -1;
                    }
                    else
                    {
                        xpsPageCount = orderedFi.Count();
                        xpsPageIndex = -1;
                    }

                    // New pages are inserted after the page that is current now; PivotSli then
                    // moves forward with each inserted page.
                    PowerInkWindow.Instance.PivotSli = PowerInkWindow.Instance.CurSli;
                    foreach (FileInfo inf in orderedFi)
                    {
                        xpsPageIndex++;
                        // Keeps only 1-based pages PartFrom through PartTo. Example with PartFrom
                        // 3 and PartTo 5: index 1 (page 2) fails 3 > 2 and is skipped, indexes 2
                        // to 4 are kept, and index 5 is skipped because 5 >= 5.
                        if (IsPdfPart && (PartFrom > xpsPageIndex + 1 || xpsPageIndex >= PartTo))
                            continue;

                        BitmapImage srcB = new BitmapImage(new Uri(inf.FullName));
                        System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                        // The Tag records the item as an image with its source file path.
                        img.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.IMAGE, img, inf.FullName);
                        Panel.SetZIndex(img, 0);

                        img.Source = srcB;
                        TransformGroup tranGroup = new TransformGroup();
                        // Combine mode puts all selected pages on one canvas. The transform
                        // children must stay in the order rotate, scale, translate, matrix,
                        // because the placement code below casts Children[2] to
                        // TranslateTransform.
                        if (IsCombineDocument == true) 
                        {
                            tranGroup.Children.Add(new RotateTransform(0));
                            tranGroup.Children.Add(new ScaleTransform(1, 1));
                            tranGroup.Children.Add(new TranslateTransform(0, 0));
                            tranGroup.Children.Add(new MatrixTransform());
                            img.RenderTransform = tranGroup;
                            img.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                            img.IsHitTestVisible = false;
                            // The image is 20 smaller than the screen in each direction; the
                            // 10-pixel offsets set below centre it in its screen-sized slot.
                            img.Width = PowerInkWindow.SWidth() - 20;
                            img.Height = PowerInkWindow.SHeight() - 20;
                            // The page at index PartFrom - 1 creates a fresh PageHolder with its
                            // own canvas and becomes selected. Every later page is drawn onto
                            // mForm.canvas and saved into mForm.CurSli.
                            if (xpsPageIndex == PartFrom - 1)
                            {                               
                                PowerInkCanvas pCanvas = new PowerInkCanvas();
                                pCanvas.Width = PowerInkWindow.SWidth();
                                pCanvas.Height = PowerInkWindow.SHeight();
                                // For a transparent background the brush keeps its default colour
                                // but gets opacity 0; otherwise the page is white.
                                if (IsBackgroundOpacity == true)
                                {
                                    SolidColorBrush solidBrush = new SolidColorBrush();
                                    solidBrush.Opacity = 0;
                                    pCanvas.Background = solidBrush;
                                }
                                else
                                {
                                    pCanvas.Background = Brushes.White;
                                }
                                pCanvas.Children.Add(img);

                                PageHolder sli = new PageHolder();
                                sli.CreateTime = DateTime.Now;
                                sli.Margin = new Thickness(1, 1, 1, 1);
                                // The PageHolder keeps the canvas as a XAML string, not the live
                                // canvas, so later edits to pCanvas would not reach it.
                                sli.XamlCanvas = System.Windows.Markup.XamlWriter.Save(pCanvas);
                                // Thumbnails are made at 400 by 225 from the JPG itself.
                                sli.IconPath = MakePageIcon(inf.FullName, 400, 225, sli.IconPath);
                                sli.strImgPath = inf.FullName;
                                sli.ImgHeight = srcB.Height;
                                sli.ImgWidth = srcB.Width;
                                sli.IsUnit = false;
                                if (IsImportBottom)
                                {
                                    sli.IsBottom = true;
                                }
                                else
                                {
                                    sli.IsBottom = false;
                                }

                                PowerInkWindow.Instance.PivotSli = PowerInkWindow.Instance.CurSli;
                                WrapPanel panel = (WrapPanel)scrollview.Content;
                                // Pivot is the holder's position in the panel. A result of -1 or
                                // one past the end falls back to appending, so the page is never
                                // lost.
                                if (PowerInkWindow.Instance.PivotSli != null)
                                {
                                    int Pivot = getIndex(PowerInkWindow.Instance.PivotSli);
                                    if (-1 < Pivot && Pivot < panel.Children.Count)
                                    {
                                        panel.Children.Insert(Pivot + 1, sli);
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

                                // Advancing the pivot to the new holder makes the next inserted
                                // page land after it, which keeps document order.
                                PowerInkWindow.Instance.PivotSli = sli;
                                sli.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                                sli.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);

                                // Only one holder is selected: the old one is cleared before the
                                // new one is stored, passed to hw and marked.
                                if (m_selectedPageHolder != null)
                                    m_selectedPageHolder.IsSelected = false;

                                m_selectedPageHolder = sli;
                                hw(m_selectedPageHolder);
                                m_selectedPageHolder.IsSelected = true;
                            }
                            else
                            {
                                if (m_selectedPageHolder != null)
                                {
                                    try
                                    {
                                        // Parsing the selected holder's XAML only checks that it
                                        // is valid. If it fails, the error is shown and the method
                                        // returns; the finally still stops the animation, but the
                                        // trailing calls after the try are skipped.
                                        XamlReader.Parse(m_selectedPageHolder.XamlCanvas);
                                    }
                                    catch (Exception exp)
                                    {
                                        Utils.MessageBoxShowError(exp);
                                        return;
                                    }
                                }
                                // Bottom mode stacks pages vertically and side mode places them
                                // horizontally; each branch grows the canvas and ink presenter
                                // together so their sizes match.
                                if (IsImportBottom)
                                {
                                    if (IsPdfPart == true)
                                    {
                                        // Example in part mode with PartFrom 2, PartTo 4: the
                                        // canvas is 3 screens tall, and page 3 (index 2) gets Y =
                                        // 10 + SHeight × 1, the second slot.
                                        mForm.canvas.Height = PowerInkWindow.SHeight() * (PartTo - PartFrom + 1);
                                        mForm.canvas.Width = PowerInkWindow.SWidth();
                                        mForm.inkPresenter.Height = PowerInkWindow.SHeight() * (PartTo - PartFrom + 1);
                                        mForm.inkPresenter.Width = PowerInkWindow.SWidth();
                                        // Inserting at index 0 puts each page image behind
                                        // everything already on the canvas.
                                        mForm.canvas.Children.Insert(0, img);
                                        
                                        ((TranslateTransform)tranGroup.Children[2]).X = 10;
                                        ((TranslateTransform)tranGroup.Children[2]).Y = 10 + PowerInkWindow.SHeight() * (xpsPageIndex - PartFrom + 1);
                                    }
                                    else
                                    {
                                        // Without part mode, the height grows to index + 1 screens
                                        // as each page arrives, e.g. 3 screens once index 2 is
                                        // placed.
                                        mForm.canvas.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                                        mForm.canvas.Width = PowerInkWindow.SWidth();
                                        mForm.inkPresenter.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                                        mForm.inkPresenter.Width = PowerInkWindow.SWidth();
                                        mForm.canvas.Children.Insert(0, img);
                                        
                                        ((TranslateTransform)tranGroup.Children[2]).X = 10;
                                        ((TranslateTransform)tranGroup.Children[2]).Y = 10 + PowerInkWindow.SHeight() * xpsPageIndex;
                                    }
                                }
                                else
                                {
                                    // Same layout along the x axis: width is a multiple of the
                                    // screen width and the page's X offset picks its slot.
                                    if (IsPdfPart == true)
                                    {
                                        mForm.canvas.Height = PowerInkWindow.SHeight();
                                        mForm.canvas.Width = PowerInkWindow.SWidth() * (PartTo - PartFrom + 1);
                                        mForm.inkPresenter.Height = PowerInkWindow.SHeight();
                                        mForm.inkPresenter.Width = PowerInkWindow.SWidth() * (PartTo - PartFrom + 1);
                                        mForm.canvas.Children.Insert(0, img);
                                        
                                        ((TranslateTransform)tranGroup.Children[2]).X = 10 + PowerInkWindow.SWidth() * (xpsPageIndex - PartFrom + 1);
                                        ((TranslateTransform)tranGroup.Children[2]).Y = 10;
                                    }
                                    else
                                    {
                                        mForm.canvas.Height = PowerInkWindow.SHeight();
                                        mForm.canvas.Width = PowerInkWindow.SWidth() * (xpsPageIndex + 1);
                                        mForm.inkPresenter.Height = PowerInkWindow.SHeight();
                                        mForm.inkPresenter.Width = PowerInkWindow.SWidth() * (xpsPageIndex + 1);
                                        mForm.canvas.Children.Insert(0, img);
                                        
                                        ((TranslateTransform)tranGroup.Children[2]).X = 10 + PowerInkWindow.SWidth() * xpsPageIndex;
                                        ((TranslateTransform)tranGroup.Children[2]).Y = 10;
                                    }
                                }
                                // Once the index reaches PartTo - 1 the whole combined canvas is
                                // saved into the current page, including its final size.
                                if (PartTo - 1 <= xpsPageIndex)
                                {
                                    mForm.CurSli.CreateTime = DateTime.Now;
                                    mForm.CurSli.Margin = new Thickness(1, 1, 1, 1);
                                    mForm.CurSli.XamlCanvas = System.Windows.Markup.XamlWriter.Save(mForm.canvas);
                                    string sepaBase = RegiHelperSrc.Instance.AppRootPath;
                                    string sepaStr;
                                    if (IsImportBottom)
                                    {
                                        mForm.CurSli.IsBottom = true;
                                        // The current page's image path and thumbnail come from a
                                        // fixed height.png or width.png in the app root rather
                                        // than from a page image.
                                        sepaStr = sepaBase + Utils.SEPA + "height.png";
                                    }
                                    else
                                    {
                                        mForm.CurSli.IsBottom = false;
                                        sepaStr = sepaBase + Utils.SEPA + "width.png";
                                    }
                                    mForm.CurSli.strImgPath = sepaStr;
                                    mForm.CurSli.IconPath = MakePageIcon(sepaStr, 400, 225, mForm.CurSli.IconPath);
                                    mForm.CurSli.ImgHeight = mForm.canvas.Height;
                                    mForm.CurSli.ImgWidth = mForm.canvas.Width;
                                }
                                srcB = null;
                                tranGroup = null;
                                img = null;
                            }
                        }

                        else
                        {
                            double fullScreenAspect = m_FullScreenSize.Width / m_FullScreenSize.Height;
                            double fileImgAspect = srcB.Width / srcB.Height;
                            double ww = m_FullScreenSize.Width;
                            double asss = Math.Abs((fullScreenAspect - fileImgAspect) / fullScreenAspect);
                            PageHolder sli;
                            // When UnitFitPage is false, the page is inserted by
                            // ImportImageNoMove2 at 90% of the screen width times pdfZoomScale.
                            // Example: screen width 1920, image width 3840, pdfZoomScale 1.0 gives
                            // 0.45. ImportPdf sets pdfZoomScale; this method does not.
                            if (windowOpenDocSel.UnitFitPage == false) //XPS
                            {
                                double scaleRatio;//UI용
                                scaleRatio = (m_FullScreenSize.Width / srcB.Width) * 0.90 * pdfZoomScale;
                                sli = ImportImageNoMove2(inf.FullName, scaleRatio);

                            }
                            else //바운드 페이지를 화면 1장에 맞추어서.. [전체에 꽉 차도록]
                            {
                                // Fit mode stretches the image over the whole screen-sized canvas
                                // with no offset and no margin, unlike the 20-pixel inset used in
                                // combine mode.
                                tranGroup.Children.Add(new RotateTransform(0));
                                tranGroup.Children.Add(new ScaleTransform(1, 1));
                                tranGroup.Children.Add(new TranslateTransform(0, 0));

                                tranGroup.Children.Add(new MatrixTransform());
                                img.RenderTransform = tranGroup;
                                img.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);

                                //상호작용이 없음
                                img.IsHitTestVisible = false;


                                PowerInkCanvas pCanvas = new PowerInkCanvas();
                                pCanvas.Width = PowerInkWindow.SWidth();
                                pCanvas.Height = PowerInkWindow.SHeight();
                                if (IsBackgroundOpacity == true)
                                {
                                    SolidColorBrush solidBrush = new SolidColorBrush();
                                    solidBrush.Opacity = 0;
                                    pCanvas.Background = solidBrush;
                                }
                                else
                                {
                                    pCanvas.Background = Brushes.White;
                                }
                                pCanvas.Children.Add(img);
                                InkCanvas.SetLeft(img, 0);
                                InkCanvas.SetTop(img, 0);
                                ((TranslateTransform)tranGroup.Children[2]).X = 0;
                                ((TranslateTransform)tranGroup.Children[2]).Y = 0;
                                img.Width = PowerInkWindow.SWidth() - 0;    //흰색 테두리 나옴
                                img.Height = PowerInkWindow.SHeight() - 0;  //흰색 테두리 나옴

                                sli = new PageHolder();
                                sli.CreateTime = DateTime.Now;
                                sli.Margin = new Thickness(1, 1, 1, 1);
                                sli.XamlCanvas = System.Windows.Markup.XamlWriter.Save(pCanvas);
                                sli.IconPath = MakePageIcon(inf.FullName, 400, 225, sli.IconPath);
                                sli.ImgWidth = srcB.Width;
                                sli.ImgHeight = srcB.Height;
                                sli.strImgPath = inf.FullName;
                                WrapPanel panel = (WrapPanel)scrollview.Content;

                                // The same pivot insertion as in combine mode: after the pivot
                                // when its index is valid, otherwise at the end, then the pivot
                                // advances.
                                if (PowerInkWindow.Instance.PivotSli != null)
                                {
                                    int Pivot = getIndex(PowerInkWindow.Instance.PivotSli);
                                    if (-1 < Pivot && Pivot < panel.Children.Count)
                                    {
                                        panel.Children.Insert(Pivot + 1, sli);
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
                            // In both non-combine branches, the holder for index PartFrom - 1
                            // becomes the selected page.
                            if (xpsPageIndex == PartFrom - 1)
                            {
                                if (m_selectedPageHolder != null)
                                    m_selectedPageHolder.IsSelected = false;
                                m_selectedPageHolder = sli;
                                hw(m_selectedPageHolder);
                                m_selectedPageHolder.IsSelected = true;
                            }
                        }
                    }
                    // The call time is recorded before the size sync so the zoom view can tell
                    // this resize apart. The canvas and ink presenter sizes are synced, then the
                    // zoom view is reset.
                    mForm.ZoomViewCallTime = CNativeWIN32.TickMillis();      //캔버스 사이즈 변경 오류이 생겨서 중복호출 무시
                    mForm.canvasInkPresenterSizeSync();
                    mForm.zoomViewInit(false);

                    // Raises the change notification for PageCount after all pages have been
                    // added.
                    NotifyPropertyChanged("PageCount");
                }
                catch (Exception exp)
                {
                    // Any failure while building pages shows only the localized image-failure
                    // message; the exception detail is not shown.
                    string msg = (string)LocalizationManager.LocalizationProvider.GetValue("PageNaviWindow.imageFailed");
                    Utils.MessageBoxShow(msg);
                }

            }
            catch (Exception exp)
            {
                // Failures outside the two inner tries, such as creating folders or deriving the
                // base name, go to office2XpsErrorProcess with the exception message.
                office2XpsErrorProcess(exp.Message);
            }
            finally
            {
                if (impProc != null)
                {
                    impProc = PowerInkWindow.gifPlay_Program_Kill(impProc);
                }
                // Runs on every exit: the animation process is killed if one was started and the
                // splash flag is set.
                PowerInkWindow.bSplashNotNeed = true;
            }

            // currentPageProperty is read back as text and parsed. The first boolean is true when
            // the current page equals PageCount, the second when it is 1 or less.
            if (hp != null && PageCount > 0)
                hp(this, Convert.ToInt32(this.GetValue(currentPageProperty).ToString()) == PageCount);
            if (hs != null)
                hs(this, Convert.ToInt32(this.GetValue(currentPageProperty).ToString()) <= 1);

        }

        /// <summary>
        /// Exports PDF pages to JPG and returns their paths in an array sized to the full page
        /// count. Page k's path is at index k - 1, and pages outside the range or after a failed
        /// export stay null. The method returns null when the dialog is cancelled or the file does
        /// not exist. Holding the lock on this keeps two calls on the same popup from exporting at
        /// once.
        /// </summary>
        public string[] ImportPdf(String docPath, bool bShowDialogDocSel=true)
        {
            lock (this)
            {
                string[] strArrImgPath = null;

                // The selection dialog appears only when the skip flag is clear and
                // bShowDialogDocSel is false. The flag is cleared after this check, so a skip
                // applies to one call only.
                if (bSkipPopupForPDF == false && bShowDialogDocSel == false)
                {
                    if (PenTouchCommon.Cmd.useFirstDoc == false)
                    {
                        windowOpenDocSel checkDlg = new windowOpenDocSel(this);
                        windowOpenDocSel.CurrentInstance = checkDlg;
                        if (checkDlg.ShowDialog() != true)
                        {
                            checkDlg = null;

                            if (hr != null)
                                hr(this, 100.0);

                            System.Action updateDel = () =>
                            {
                                PowerInkWindow.Instance.canvas.InvalidateVisual();
                            };
                            PowerInkWindow.Instance.Dispatcher.Invoke(updateDel, null);

                            // strArrImgPath is still null here, so a cancelled dialog returns
                            // null.
                            return strArrImgPath; // null;
                        }
                        else
                        {
                            RegiHelperSrc.Instance.isScaleFixMode = false;
                            PrintPageSetting(checkDlg);
                            checkDlg = null;
                        }
                    }
                    else
                    {
                        IsCombineDocument = false;
                    }
                }

                bSkipPopupForPDF = false;
                Process impProc = null;
                try
                {
                    FileInfo fInfo = new FileInfo(docPath);
                    if (fInfo.Exists == false)
                    {
                        // Returning from inside the try still runs the finally, and the lock is
                        // released on the way out.
                        return null;
                    }


                    String outputRoot = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder + Utils.SEPA + "Office";
                    if (!Directory.Exists(outputRoot)) { Directory.CreateDirectory(outputRoot); }

                    int i = docPath.LastIndexOf('.');
                    int j = docPath.LastIndexOf(Utils.SEPA);


                    DateTime dtt = DateTime.Now;
                    baseTime = string.Format("{0}", dtt.Ticks);
                    baseName = docPath.Substring(j + 1, i - j - 1).Replace(".", "");
                    String dirPath = string.Format("{0}" + Utils.SEPA + "{1}_{2}", outputRoot, "pdf", baseTime);
                    // pdfDirPath keeps the folder of the latest export for code outside this
                    // method.
                    pdfDirPath = dirPath;

                    if (!Directory.Exists(dirPath))
                    {
                        Directory.CreateDirectory(dirPath);

                    }
                    // Set when a temporary copy of the PDF is used, so that copy is deleted after
                    // export.
                    bool bNewFile = false;

                    try
                    {
                        // The using block disposes the wrapper on every exit, including a break
                        // out of the loop and exceptions, before the temporary file is deleted.
                        using (PDFWrapper pdfCtrl = new PDFWrapper())
                        {
                            
                            // A path containing any non-ASCII character is replaced by a temporary
                            // copy with an ASCII name, and that copy is what gets loaded.
                            if (isUTF8(docPath))
                            {
                                docPath = newDocPath(docPath);
                                bNewFile = true;
                            }
                            pdfCtrl.LoadPDF(docPath);
                            // jarisoo is a run of zeros as long as the page count's digit count,
                            // used as a custom numeric format. Example: 120 pages gives "000", so
                            // page 7 is written as "007.jpg" and file names sort in page order.
                            string jarisoo = new string('0', pdfCtrl.PageCount.ToString().Length);
                            pdfJaritsoo = jarisoo;
                            pdfXpsPageCount = pdfCtrl.PageCount;
                            
                            strArrImgPath = new string[pdfCtrl.PageCount];
                            int pStart = 1, pEnd = pdfCtrl.PageCount;
                            // A reversed range is swapped, so PartFrom 8 with PartTo 3 exports
                            // pages 3 through 8.
                            if (IsPdfPart)
                            {
                                if (PartTo < PartFrom)
                                {
                                    pEnd = PartFrom; pStart = PartTo;
                                }
                                else
                                {
                                    pStart = PartFrom; pEnd = PartTo;
                                }
                            }

                            double zoomScale = 1.0;
                            // With a quality value above 8 the bound is 4000 whatever the screen
                            // width; otherwise screens narrower than 1920 get 2000. Combine mode
                            // halves either value, e.g. 2000 becomes 1000.
                            float bounds = 4000;   // 사용자 PC의 모니터 Bounds를 참조하여 width가 1920보다 클 경우 4000, 작을 경우 2000을 설정합니다.
                            if (8 < RegiHelperSrc.Instance.DocConvertQuility789Pro)  // 7:표준, 8:고품질, 9:고성능
                            {
                                bounds = PowerInkWindow.Instance.CurrentScreen.Bounds.Width < 1920 ? 4000 : 4000;
                            }
                            else
                            {
                                bounds = PowerInkWindow.Instance.CurrentScreen.Bounds.Width < 1920 ? 2000 : 4000;
                            }
                            if (IsCombineDocument == true)
                                bounds /= 2;
                            for (int k = pStart; k <= pEnd; k++)
                            {
                                string imgPath = dirPath + Utils.SEPA + string.Format("{0:" + jarisoo + "}", k) + ".jpg";
                                // The zoom is computed once, from the first exported page, and
                                // reused for every later page. Both branches take the smaller of
                                // bounds/width and bounds/height, so the longer side fits the
                                // bound.
                                if (k == pStart)
                                {
                                    if (bounds < pdfCtrl.PageWidth * zoomScale || bounds < pdfCtrl.PageHeight * zoomScale)
                                    {
                                        float yb = 1;
                                        float xb = 1;
                                        xb = bounds / pdfCtrl.PageWidth;
                                        yb = bounds / pdfCtrl.PageHeight;
                                        if (xb < yb)
                                            zoomScale = xb;
                                        else
                                            zoomScale = yb;
                                    }
                                    else
                                    {
                                        float yb = 1;
                                        float xb = 1;
                                        xb = bounds / pdfCtrl.PageWidth;
                                        yb = bounds / pdfCtrl.PageHeight;
                                        if (xb < yb)
                                            zoomScale = xb;
                                        else
                                            zoomScale = yb;
                                    }
                                    // Example: a page reported as 800 by 1000 with bound 4000
                                    // gives 5 and 4, so the zoom is 4. In combine mode it is
                                    // capped at 2.0.
                                    if (IsCombineDocument == true)
                                    {
                                        if (zoomScale > 2.0)
                                        {
                                            zoomScale = 2.0;// 두 개 이상의 문서를 화면에 꽉 채워서 변환 하면 변형 시 오류가 발생하는 거 같아서.. 
                                        }
                                    }
                                    else
                                    {
                                        // 원본파일 변환시 용량 감소를 위해 품질별로 제한
                                        if (zoomScale > 5.0)
                                        {
                                            if (8 < RegiHelperSrc.Instance.DocConvertQuility789Pro)  // 7:표준, 8:고품질, 9:고성능
                                                zoomScale = 5.0;
                                            else if (7 < RegiHelperSrc.Instance.DocConvertQuility789Pro)
                                                zoomScale = 4.0;
                                            else//LowQuality 
                                                zoomScale = 3.0;
                                        }
                                        else if (zoomScale > 4.0)
                                        {
                                            if (8 < RegiHelperSrc.Instance.DocConvertQuility789Pro)
                                                zoomScale = 4.0;
                                            else if (7 < RegiHelperSrc.Instance.DocConvertQuility789Pro)
                                                zoomScale = 3.0;
                                            else
                                                zoomScale = 2.0;
                                        }
                                        else if (zoomScale > 3.5)
                                        {
                                            if (8 < RegiHelperSrc.Instance.DocConvertQuility789Pro)
                                            {
                                            }
                                            else if (7 < RegiHelperSrc.Instance.DocConvertQuility789Pro)
                                                zoomScale = 3.5;
                                            else
                                                zoomScale = 3.0;
                                        }
                                        else if (zoomScale > 3.0)
                                        {
                                            if (8 < RegiHelperSrc.Instance.DocConvertQuility789Pro)
                                            {
                                            }
                                            else if (7 < RegiHelperSrc.Instance.DocConvertQuility789Pro)
                                                zoomScale = 3.0;
                                            else
                                                zoomScale = 2.0;
                                        }
                                    }
                                }
                                // The path returned by duplicateNotAllowFileName is the one
                                // exported and stored in the result array.
                                imgPath = PowerInkWindow.duplicateNotAllowFileName(imgPath);
                                // The chosen zoom is kept in pdfZoomScale, which ImportHwpToXps
                                // multiplies into its scale ratio in the non-fit branch.
                                pdfZoomScale = zoomScale;
                                // One page per call (k to k) at the wrapper's render DPI times the
                                // zoom, with JPG quality 100. A non-zero code stops the loop but
                                // not the method, so the later pages stay null.
                                int errorCode = pdfCtrl.ExportJpg(imgPath, k, k, pdfCtrl.RenderDPI * zoomScale, 100);
                                if (errorCode != 0)
                                {
                                    break;
                                }
                                // Polls every 100 ms until the wrapper finishes writing, so the
                                // path is recorded only after the JPG exists.
                                while (pdfCtrl.IsJpgBusy == true) { System.Threading.Thread.Sleep(100); }

                                strArrImgPath[k - 1] = imgPath;
                                // Progress is relative to the whole document, e.g. page 3 of 10
                                // gives 30.0, so a part range starting after page 1 starts above
                                // zero. DoEvents pumps the message loop so the UI can update
                                // during this synchronous loop.
                                progressPos = 100.0 * k / pdfCtrl.PageCount;
                                if (hr != null)
                                {
                                    hr(this, progressPos);
                                    System.Windows.Forms.Application.DoEvents();
                                }
                            }
                        }
                        // The temporary copy is deleted only after the using block has disposed
                        // the wrapper, and only when no exception left the block.
                        if(bNewFile == true)
                        {
                            File.Delete(docPath);
                        }
                    }
                    catch (COMException exp)
                    {
                        // A COM failure from the wrapper is handled here rather than by the outer
                        // catch. The animation is stopped if one was started, the error is shown,
                        // and the paths exported so far are returned.
                        if (impProc != null)
                        {
                            impProc = PowerInkWindow.gifPlay_Program_Kill(impProc);
                        }
                        PowerInkWindow.bSplashNotNeed = true;
                        Utils.MessageBoxShowError(exp);
                        return strArrImgPath;
                    }
                    // ImportPdfAfterProcess runs here only when bShowDialogDocSel is false;
                    // otherwise the caller gets the paths and handles the pages itself.
                    if (bShowDialogDocSel == false)
                    {
                        ImportPdfAfterProcess(dirPath);
                    }
                }
                catch (Exception exp)
                {
                    // Any other exception is shown to the user, and the possibly partly filled
                    // array is still returned below.
                    if (hr != null)
                        hr(this, 100.0);

                    if (impProc != null)
                    {
                        impProc = PowerInkWindow.gifPlay_Program_Kill(impProc);
                    }
                    PowerInkWindow.bSplashNotNeed = true;
                    Utils.MessageBoxShowError(exp);
                }
                finally
                {
                    if (hr != null)
                        hr(this, 100.0);
                }
                return strArrImgPath;
            }
        }

        /// <summary>
        /// Copies the PDF into the user's application data folder under a random name ending in
        /// "tmp.pdf", overwriting any file with that name, and returns the new path. The caller is
        /// responsible for deleting the copy.
        /// </summary>
        public static string newDocPath(string docPath)
        {
            string tmpPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), System.IO.Path.GetRandomFileName() + "tmp.pdf");
            File.Copy(docPath, tmpPath, true);
            return tmpPath;
        }

        /// <summary>
        /// Returns true when the string holds any character that needs more than one UTF-8 byte.
        /// Example: "a.pdf" is 5 bytes for 5 chars, so false; "한.pdf" is 7 bytes for 5 chars, so
        /// true. A null argument makes GetByteCount throw ArgumentNullException.
        /// </summary>
        public static bool isUTF8(string v)
        {
            return Encoding.UTF8.GetByteCount(v) != v.Length;
        }

#endregion
    }
}

/*
 * Turns image files into page slides of the navigator. ImportPdfAfterProcess walks a folder of
 * .jpg pages, and ImportImage brings in one image or, when none can be loaded, a blank page. Every
 * PageHolder built in this file stores its canvas as a XamlWriter string and an icon from
 * MakePageIcon, is inserted into the WrapPanel inside scrollview, and becomes
 * PowerInkWindow.Instance.PivotSli so the next slide lands right after it. In combine mode, pages
 * after the first are laid out on the shared pw.canvas, which grows by one screen per page and is
 * finally saved into pw.CurSli. Uploaded pages (pgsq above zero) are placed by sort_order, tid and
 * pgsq rather than after the pivot.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.ComponentModel;
using System.Windows.Resources;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Markup;
using Microsoft.Win32;

namespace ValdeFen
{
    public partial class PageNavi2018 : UserControl, INotifyPropertyChanged, IPageNaviPopup, IContentsLibControl
    {
        #region  --- ImportDocument ---
        
        /// <summary>
        /// Turns each .jpg in dirPath into a page, in name order. Without combine mode every image
        /// becomes its own slide. With combine mode the first image becomes a new slide and the
        /// rest are stacked on pw.canvas. xpsPageIndex and xpsPageCount are fields, so after the
        /// call they still hold the last processed index and the file count.
        /// </summary>
        private void ImportPdfAfterProcess(string dirPath)
        {
            PowerInkWindow pw = PowerInkWindow.Instance;
            
            try
            {
                DirectoryInfo di = new DirectoryInfo(dirPath);
                // Only files matching *.jpg are read. With none, xpsPageCount is 0 and the loop
                // body never runs, so the progress division is never reached and only PageCount is
                // notified.
                FileInfo[] fis = di.GetFiles("*.jpg");
                var q1 = fis.OrderBy(f => f.Name).ThenBy(f => f.CreationTime);
                xpsPageCount = q1.Count();
                xpsPageIndex = -1;
                // Anchoring the pivot on the current slide makes the first page land directly
                // after it. Slides inserted by the combine branch or UnitDocBGProcessByPage then
                // become the pivot themselves, which keeps pages in file order.
                PowerInkWindow.Instance.PivotSli = PowerInkWindow.Instance.CurSli;
                foreach (FileInfo fi in q1)
                {
                    // The index starts at -1, so the first file gets index 0.
                    xpsPageIndex ++;
                    if (null != dl)
                    {
                        // The value passed is index times 100 divided by count in integer
                        // arithmetic. The third of eight files (index 2) gives 200 / 8 = 25, and
                        // the last of eight gives 87, never 100.
                        dl(this, (xpsPageIndex * 100) / xpsPageCount);
                        // Pumps pending Windows Forms messages so the window can repaint while
                        // this loop holds the UI thread.
                        System.Windows.Forms.Application.DoEvents();                        
                    }
                    // Loads the bitmap from the file's full path. Its Width and Height in
                    // device-independent units feed the slide size fields and the fit-to-width
                    // scale below.
                    BitmapImage bmpSrc = new BitmapImage(new Uri(fi.FullName)); 

                    Image img = new Image();
                    img.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.PowerTouch_IMAGE, img, fi.FullName);
                    System.Windows.Controls.Panel.SetZIndex(img, 0);
                    img.Source = bmpSrc;
                    img.Visibility = Visibility.Visible;
                    
                    TransformGroup imgTg;
                    imgTg = new TransformGroup();

                    // In combine mode only the first page gets a slide of its own. Every later
                    // page is drawn onto pw.canvas.
                    if (this.IsCombineDocument)
                    {
                        // Later code reads the translation back as Children[2], so the Rotate,
                        // Scale, Translate, Matrix order must stay as added.
                        imgTg.Children.Add(new RotateTransform(0.0));
                        imgTg.Children.Add(new ScaleTransform(1.0, 1.0));
                        imgTg.Children.Add(new TranslateTransform(0.0, 0.0));
                        imgTg.Children.Add(new MatrixTransform());
                        img.RenderTransform = imgTg;
                        img.RenderTransformOrigin = new Point(0.5, 0.5);
                        img.IsHitTestVisible = false;
                        // Each page image is 20 units smaller than the screen. Pages after the
                        // first are shifted by 10, which leaves a 10-unit border inside their
                        // screen-sized band.
                        img.Width = PowerInkWindow.SWidth() - 20;
                        img.Height = PowerInkWindow.SHeight() - 20;
                        // The first page gets its own screen-sized canvas and a new slide, and the
                        // loop then continues. The band layout below therefore only runs for
                        // indexes 1 and up.
                        if(0 == xpsPageIndex)
                        {
                            PowerInkCanvas tmpCanvas = new PowerInkCanvas();
                            tmpCanvas.Width = PowerInkWindow.SWidth();
                            tmpCanvas.Height = PowerInkWindow.SHeight();
                            // IsBackgroundOpacity gives a brush with opacity 0; otherwise the
                            // background is white.
                            if (this.IsBackgroundOpacity)
                            {
                                SolidColorBrush bgBrush = new SolidColorBrush();
                                bgBrush.Opacity = 0;
                                tmpCanvas.Background = bgBrush;
                            }
                            else tmpCanvas.Background = Brushes.White;
                            tmpCanvas.Children.Add(img);
                            
                            PageHolder firstSlide;
                            firstSlide = new PageHolder();
                            firstSlide.CreateTime = DateTime.Now;
                            firstSlide.Margin = new Thickness(1, 1, 1, 1);
                            // The slide keeps only a XAML string of the canvas. Anything changed
                            // on tmpCanvas or img after this line does not reach the saved slide.
                            firstSlide.XamlCanvas = XamlWriter.Save(tmpCanvas);
                            // MakePageIcon receives the image path, a 400 by 225 size and the
                            // current IconPath, and its result replaces IconPath.
                            firstSlide.IconPath = MakePageIcon(fi.FullName, 400, 225, firstSlide.IconPath);
                            firstSlide.strImgPath = fi.FullName;
                            firstSlide.ImgHeight = bmpSrc.Height;
                            firstSlide.ImgWidth = bmpSrc.Width;
                            firstSlide.IsUnit = false;
                            if (IsImportBottom) firstSlide.IsBottom = true;
                            else firstSlide.IsBottom = false;
                            PowerInkWindow.Instance.PivotSli = PowerInkWindow.Instance.CurSli;
                            // scrollview's content must be a WrapPanel. Otherwise the cast throws
                            // and the import ends in the catch block below.
                            WrapPanel sc = (WrapPanel)scrollview.Content;
                            // Inserts right after the pivot when getIndex returns a position
                            // inside 0..Count-1. A missing pivot or an out-of-range position
                            // appends at the end.
                            if (null != PowerInkWindow.Instance.PivotSli)
                            {
                                int old_pos = getIndex(PowerInkWindow.Instance.PivotSli);
                                if (-1 < old_pos && old_pos < sc.Children.Count)
                                {
                                    sc.Children.Insert(old_pos + 1, firstSlide);
                                }
                                else
                                {
                                    sc.Children.Add(firstSlide);
                                }
                            }
                            else
                            {
                                sc.Children.Add(firstSlide);
                            }
                            PowerInkWindow.Instance.PivotSli = firstSlide;
                            // The same two mouse handlers are attached to every slide this file
                            // creates, after it has been inserted.
                            firstSlide.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                            firstSlide.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);
                            // The previous holder is unmarked before the new one is stored and
                            // marked, so the two are not left selected together.
                            if (m_selectedPageHolder != null)
                                m_selectedPageHolder.IsSelected = false;
                            m_selectedPageHolder = firstSlide;
                            ds(m_selectedPageHolder);
                            m_selectedPageHolder.IsSelected = true;
                            continue;
                        }
                        else
                        {
                            if (null != m_selectedPageHolder)
                            {
                                try
                                {
                                    // Before each later page is added, the selected slide's saved
                                    // XAML is parsed. A parse error is shown in a message box, and
                                    // the page is still placed.
                                    System.Windows.Markup.XamlReader.Parse(m_selectedPageHolder.XamlCanvas);
                                }
                                catch (Exception ex)
                                {
                                    Utils.MessageBoxShowError(ex);
                                }
                            }
                            // IsImportBottom stacks pages downward; otherwise they run to the
                            // right. In both cases pw.canvas and pw.inkPresenter grow to index + 1
                            // screens. The image is inserted as the first child, so it draws
                            // before other children of equal ZIndex.
                            if (IsImportBottom)
                            {
                                if (IsPdfPart)
                                {
                                    // With SHeight 1080 and xpsPageIndex 2, canvas and presenter
                                    // become 3240 high, and the image moves to Y = 10 + 2160 =
                                    // 2170, inside the third screen-high band.
                                    pw.canvas.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                                    pw.canvas.Width = PowerInkWindow.SWidth();
                                    pw.inkPresenter.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                                    pw.inkPresenter.Width = PowerInkWindow.SWidth();
                                    pw.canvas.Children.Insert(0, img);
                                    ((TranslateTransform)imgTg.Children[2]).X = 10;
                                    ((TranslateTransform)imgTg.Children[2]).Y = 10 + PowerInkWindow.SHeight() * xpsPageIndex;
                                }
                                else
                                {
                                    pw.canvas.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                                    pw.canvas.Width = PowerInkWindow.SWidth();
                                    pw.inkPresenter.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                                    pw.inkPresenter.Width = PowerInkWindow.SWidth();
                                    pw.canvas.Children.Insert(0, img);
                                    ((TranslateTransform)imgTg.Children[2]).X = 10;
                                    ((TranslateTransform)imgTg.Children[2]).Y = 10 + PowerInkWindow.SHeight() * xpsPageIndex;
                                }
                            }
                            else
                            {
                                if (IsPdfPart)
                                {
                                    // Horizontal layout: with SWidth 1920 and index 2, the width
                                    // becomes 5760 and the image goes to X = 10 + 3840 = 3850.
                                    pw.canvas.Height = PowerInkWindow.SHeight();
                                    pw.canvas.Width = PowerInkWindow.SWidth() * (xpsPageIndex + 1);
                                    pw.inkPresenter.Height = PowerInkWindow.SHeight();
                                    pw.inkPresenter.Width = PowerInkWindow.SWidth() * (xpsPageIndex + 1);
                                    pw.canvas.Children.Insert(0, img);
                                    ((TranslateTransform)imgTg.Children[2]).X = 10 + PowerInkWindow.SWidth() * xpsPageIndex;
                                    ((TranslateTransform)imgTg.Children[2]).Y = 10;
                                }
                                else
                                {
                                    pw.canvas.Height = PowerInkWindow.SHeight();
                                    pw.canvas.Width = PowerInkWindow.SWidth() * (xpsPageIndex + 1);
                                    pw.inkPresenter.Height = PowerInkWindow.SHeight();
                                    pw.inkPresenter.Width = PowerInkWindow.SWidth() * (xpsPageIndex + 1);
                                    pw.canvas.Children.Insert(0, img);
                                    ((TranslateTransform)imgTg.Children[2]).X = 10 + PowerInkWindow.SWidth() * xpsPageIndex;
                                    ((TranslateTransform)imgTg.Children[2]).Y = 10;
                                }
                            }

                            // Only after the last page, and only when pw.CurSli exists, is the
                            // grown canvas saved into that slide. Until then, later pages exist
                            // only on pw.canvas.
                            if (xpsPageIndex == xpsPageCount - 1 && null != pw.CurSli)
                            {
                                pw.CurSli.CreateTime = DateTime.Now;
                                pw.CurSli.Margin = new Thickness(1, 1, 1, 1);
                                pw.CurSli.XamlCanvas = XamlWriter.Save(pw.canvas);
                                // The icon comes from height.png or width.png in the application
                                // root, matching the stacking direction, instead of from a single
                                // page image.
                                if (xpsPageCount > 1)
                                {
                                    string appDir = RegiHelperSrc.Instance.AppRootPath;
                                    string fullname;
                                    if (IsImportBottom)
                                    {
                                        pw.CurSli.IsBottom = true;
                                        fullname = appDir + Utils.SEPA + "height.png";
                                    }
                                    else
                                    {
                                        pw.CurSli.IsBottom = false;
                                        fullname = appDir + Utils.SEPA + "width.png";
                                    }
                                    pw.CurSli.strImgPath = fullname;
                                    pw.CurSli.IconPath = MakePageIcon(fullname, 400, 225, pw.CurSli.IconPath);
                                }
                                // The slide's image size is the whole combined canvas. Five pages
                                // stacked downward at SHeight 1080 give ImgHeight 5400.
                                pw.CurSli.ImgHeight = pw.canvas.Height;
                                pw.CurSli.ImgWidth = pw.canvas.Width;
                            }
                        }
                        bmpSrc = null;
                        img = null;imgTg = null;
                    }
                    else
                    {
                        double Window_Ratiofullscr = m_FullScreenSize.Width / m_FullScreenSize.Height;
                        double Image_Ratio = bmpSrc.Width / bmpSrc.Height;
                        double ImageScale = 1.0;
                        double ImageFSScale = 1.0;
                        double FitToFsImgWidth;
                        PageHolder importedSlide;
                        // Without UnitFitPage, the page goes to ImportImageNoMove2 with a scale
                        // that fits the bitmap width to the full-screen width times pdfZoomScale.
                        // A 1240-wide page on a 1920-wide full screen with pdfZoomScale 1 gives
                        // about 1.548. With UnitFitPage, UnitDocBGProcessByPage builds a
                        // one-screen slide.
                        if (!windowOpenDocSel.UnitFitPage)
                        {
                            FitToFsImgWidth = m_FullScreenSize.Width / bmpSrc.Width * ImageFSScale * pdfZoomScale;

                            importedSlide = ImportImageNoMove2(fi.FullName, FitToFsImgWidth);
                        }
                        else importedSlide = UnitDocBGProcessByPage(fi, bmpSrc, img, imgTg);

                        // This loop selects only the page at index PartFrom - 1; with PartFrom 1
                        // that is the first imported page.
                        if (xpsPageIndex == PartFrom - 1)
                        {
                            if (m_selectedPageHolder != null)
                                m_selectedPageHolder.IsSelected = false;
                            m_selectedPageHolder = importedSlide;
                            ds(m_selectedPageHolder);
                            m_selectedPageHolder.IsSelected = true;
                        }
                    }
                    // Outside combine mode, PageCount is announced after every page so the count
                    // updates during the import. Combine mode announces only once, after the loop.
                    if (this.IsCombineDocument == false) NotifyPropertyChanged("PageCount");
                    // A full garbage collection is forced after every page, before the next bitmap
                    // is loaded.
                    GC.Collect();
                }
                NotifyPropertyChanged("PageCount");
            }
            catch (Exception ex)
            {
                // Any exception ends the whole import. Slides and canvas changes made for earlier
                // pages stay in place, and the error is shown by Utils.MessageBoxShowError.
                string info = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("PageNaviWindow.imageFailed");
                Utils.MessageBoxShowError(ex);
            }
        }

        /// <summary>
        /// 문서(pdf/ppt/word)열기시 img소스를 현재 페키지에 추가시킨다.
        /// </summary>
        private PageHolder UnitDocBGProcessByPage(FileInfo fi, BitmapImage bmpSrc, Image img, TransformGroup imgTg)
        {
            // Fills the caller's empty TransformGroup in the fixed Rotate, Scale, Translate,
            // Matrix order, because the translation is read back as Children[2].
            imgTg.Children.Add(new RotateTransform(0.0));
            imgTg.Children.Add(new ScaleTransform(1.0, 1.0));
            imgTg.Children.Add(new TranslateTransform(0.0, 0.0));
            imgTg.Children.Add(new MatrixTransform());
            img.RenderTransform = imgTg;
            img.RenderTransformOrigin = new Point(0.5, 0.5);
            img.IsHitTestVisible = false;

            // Fill is used only when UnitFitPage is on and both the bitmap and the screen are
            // wider than tall. Otherwise the Image keeps its Stretch, which by WPF default is
            // Uniform.
            if (windowOpenDocSel.UnitFitPage && bmpSrc.Height < bmpSrc.Width && PowerInkWindow.SHeight() < PowerInkWindow.SWidth())
                img.Stretch = Stretch.Fill;
            PowerInkCanvas tmpCanvas = new PowerInkCanvas();
            tmpCanvas.Width = PowerInkWindow.SWidth();
            tmpCanvas.Height = PowerInkWindow.SHeight();
            if (this.IsBackgroundOpacity)
            {
                SolidColorBrush bgBrush = new SolidColorBrush();
                bgBrush.Opacity = 0;
                tmpCanvas.Background = bgBrush;
            }
            else tmpCanvas.Background = Brushes.White;
            tmpCanvas.Children.Add(img);

            // The image is pinned to the canvas origin with no translation and sized to exactly
            // one screen.
            InkCanvas.SetLeft(img, 0);
            InkCanvas.SetTop(img, 0);
            ((TranslateTransform)imgTg.Children[2]).X = 0;
            ((TranslateTransform)imgTg.Children[2]).Y = 0;

            img.Width = PowerInkWindow.SWidth();
            img.Height = PowerInkWindow.SHeight();
            
            // This method sets neither IsUnit nor IsBottom and leaves the selection alone.
            // ImportPdfAfterProcess selects the returned slide only when its index is PartFrom -
            // 1.
            PageHolder firstSlide;
            firstSlide = new PageHolder();
            firstSlide.CreateTime = DateTime.Now;
            firstSlide.Margin = new Thickness(1, 1, 1, 1);
            firstSlide.XamlCanvas = XamlWriter.Save(tmpCanvas);
            firstSlide.IconPath = MakePageIcon(fi.FullName, 400, 225, firstSlide.IconPath);
            // ImgWidth and ImgHeight record the bitmap's own size, not the screen size it is drawn
            // at.
            firstSlide.ImgWidth = bmpSrc.Width;
            firstSlide.ImgHeight = bmpSrc.Height;
            firstSlide.strImgPath = fi.FullName;
            // Uses the same rule as the combine path: a valid pivot position inserts at position +
            // 1, anything else appends. The new slide then becomes the pivot so the next page
            // follows it.
            WrapPanel sc = (WrapPanel)scrollview.Content;
            if (null != PowerInkWindow.Instance.PivotSli)
            {
                int old_pos = getIndex(PowerInkWindow.Instance.PivotSli);
                if (-1 < old_pos && old_pos < sc.Children.Count)
                {
                    sc.Children.Insert(old_pos + 1, firstSlide);
                }
                else
                {
                    sc.Children.Add(firstSlide);
                }
            }
            else
            {
                sc.Children.Add(firstSlide);
            }
            PowerInkWindow.Instance.PivotSli = firstSlide;
            firstSlide.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
            firstSlide.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);
            return firstSlide;
        }
#endregion
        #region UpdateAboutTouchlessPageHolder
        /// <summary>
        /// img Multi Slides
        /// </summary>
        public void ImportImage(string docPath, int nStretch, int tid = -1, ulong pgsq = 0)
        {
            // The process returned by playAniGif is kept in prcss so that both catch blocks and
            // the finally block can pass it to gifPlay_Program_Kill.
            Process prcss = null;
            prcss = PowerInkWindow.playAniGif(prcss);
            try
            {
                // Combine mode is switched off at the start of every single-image import.
                IsCombineDocument = false;
                PowerInkWindow pw = PowerInkWindow.Instance;
                try
                {
                    bool bUsePopupThread = false;
                    Image img = null;
                    TransformGroup imgTg = null;
                    PowerInkCanvas temp = null;
                    BitmapImage bmpSrc = null;
                    int CurZoomType = -1;
                    // && binds tighter than ||, so the image is loaded when tid is -1, or when the
                    // path contains a dot and the file exists. Any other call, such as a
                    // non-negative tid with a missing file, produces a blank page.
                    if (-1 == tid || docPath.LastIndexOf('.') > -1 && File.Exists(docPath))
                    {
                        bool bMoreThanZero = (0 < pgsq) ? true : false;
                        // docPath is passed by ref, so isBigFile may replace it, and the tag, icon
                        // and strImgPath below use whatever path it leaves. The flag is true only
                        // when pgsq is above zero.
                        bmpSrc = isBigFile(ref docPath, bMoreThanZero);
                        img = new Image();
                        img.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.PowerTouch_IMAGE, img, docPath);
                        System.Windows.Controls.Panel.SetZIndex(img, 0);
                        img.Source = bmpSrc;
                        // nStretch 0 stretches the image to fill its box. Any other value draws it
                        // at natural size and is used again to compute the vertical offset.
                        if (nStretch == 0)
                            img.Stretch = Stretch.Fill;
                        else img.Stretch = Stretch.None;
                        imgTg = new TransformGroup();
                        imgTg.Children.Add(new RotateTransform(0.0));
                        imgTg.Children.Add(new ScaleTransform(1.0, 1.0));
                        imgTg.Children.Add(new TranslateTransform(0.0, 0.0));
                        imgTg.Children.Add(new MatrixTransform());
                        img.RenderTransform = imgTg;
                        img.RenderTransformOrigin = new Point(0.5, 0.5);
                        img.IsHitTestVisible = false;
                    }
                    else bUsePopupThread = true;
                    
                    // Pages with a server pgsq are never combined.
                    if (0 < pgsq) this.IsCombineDocument = false;
                    // In combine mode the image goes straight onto pw.canvas in the band for
                    // xpsPageIndex, with the same 10-unit offsets as the folder import. The canvas
                    // height grows to cover that band, and no slide is created.
                    if (this.IsCombineDocument)
                    {
                        if (false == bUsePopupThread)
                        {
                            ((TranslateTransform)imgTg.Children[2]).X = 10;
                            ((TranslateTransform)imgTg.Children[2]).Y = 10 + PowerInkWindow.SHeight() * xpsPageIndex;
                            img.Width = PowerInkWindow.SWidth() - 20;
                            img.Height = PowerInkWindow.SHeight() - 20;
                            if (this.IsBackgroundOpacity)
                            {
                                SolidColorBrush bgBrush = new SolidColorBrush();
                                bgBrush.Opacity = 0;
                                pw.canvas.Background = bgBrush;
                            }
                            else pw.canvas.Background = Brushes.White;
                            pw.canvas.Children.Insert(0, img);
                            pw.canvas.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                        }
                    }
                    else
                    {
                        if (false == bUsePopupThread)
                        {
                            // Otherwise the image gets its own canvas. With nonzero nStretch it is
                            // one screen from the start. With nStretch 0 the zoom-type switch sets
                            // its size, and it always does, because type 5 arises only from
                            // nonzero nStretch.
                            temp = new PowerInkCanvas();
                            if (0 != nStretch)
                            {
                                temp.Width = PowerInkWindow.SWidth();
                                temp.Height = PowerInkWindow.SHeight();
                            }
                            if (IsBackgroundOpacity)
                            {
                                SolidColorBrush bgBrush = new SolidColorBrush();
                                bgBrush.Opacity = 0;
                                temp.Background = bgBrush;
                            }
                            else temp.Background = Brushes.White;
                            temp.Children.Add(img);
                            InkCanvas.SetLeft(img, 0); //Upper Left
                            if (0 == nStretch)
                                InkCanvas.SetTop(img, 0); //Upper Left
                            else
                            {
                                // Centers nStretch within the canvas height, then adjusts by
                                // ratioY and rectOffset. Example: canvas 1080, nStretch 600,
                                // ratioY 1.25 gives -(1080-600)/2 = -240. 600/3 is integer
                                // division, 200, and times 0.25 it subtracts 50, reaching -290.
                                // rectOffset r then adds -0.25r + r, giving -290 + 0.75r.
                                double img_top_stretch = -(temp.Height - nStretch) / 2;
                                img_top_stretch -= ((nStretch / 3) * (PowerInkWindow.ratioY - 1));//원래 표시 화면의 중간부분에 화면이 위치 하도록 계산되서 위로 나타는거을 조절된 만큼 1/3 내려주기
                                img_top_stretch = img_top_stretch - PowerInkWindow.rectOffset * (PowerInkWindow.ratioY - 1) + PowerInkWindow.rectOffset;
                                // When (int)(ratioY * 100) is 125, nStretch times the constant is
                                // subtracted as well. For nStretch 600 that is 10 more, so the
                                // example ends at -300 + 0.75r.
                                if ((int)(PowerInkWindow.ratioY * 100) == 125)
                                    img_top_stretch -= (nStretch * (0.01666666666666666666666666666666666666));
                                InkCanvas.SetTop(img, img_top_stretch);
                            }

                            ((TranslateTransform)imgTg.Children[2]).X = 0;
                            ((TranslateTransform)imgTg.Children[2]).Y = 0;

                            if (0 != nStretch)
                            {
                                img.Width = PowerInkWindow.SWidth();
                                img.Height = PowerInkWindow.SHeight();
                            }

                            // The image's aspect ratio is compared with PowerInkWindow.ratioScr as
                            // a percentage difference. With ratioScr about 1.778: a 4:3 image
                            // gives 25, inside ±45, so type 4. A 1:3 image gives about 81, so type
                            // 2. A 4:1 image gives -125, so type 1.
                            double Window_Ratiofullscr = ((BitmapSource)(img.Source)).Width / ((BitmapSource)(img.Source)).Height;
                            // widthPixel and heightPixel are source units per screen unit on each
                            // axis. Dividing a source length by one of them scales it so that axis
                            // matches the screen.
                            double widthPixel = img.Source.Width / PowerInkWindow.SWidth();
                            double heightPixel = img.Source.Height / PowerInkWindow.SHeight();
                            double ratioRate = (PowerInkWindow.ratioScr - Window_Ratiofullscr) / PowerInkWindow.ratioScr * 100;
                            // Nonzero nStretch forces type 5, which no case handles, so the
                            // one-screen sizes set above stay. Any tid other than -1 overrides
                            // every choice with type 6.
                            if (0 != nStretch)
                                CurZoomType = 5;
                            else if (45 < ratioRate)
                                CurZoomType = 2;
                            else if (-45 > ratioRate)
                                CurZoomType = 1;
                            else
                                CurZoomType = 4;
                            if (-1 != tid)
                                CurZoomType = 6;

                            switch (CurZoomType)
                            {
                                case 1: ////가로에 맞추기
                                    // Images at least 1.9 screens wide are scaled to screen height
                                    // and keep their aspect: 4000 by 1000 on 1920 by 1080 gives
                                    // heightPixel about 0.926 and a canvas about 4320 wide.
                                    // Narrower images fit the screen width and, if then shorter
                                    // than the screen, are centered vertically.
                                    if (img.Source.Width >= PowerInkWindow.SWidth() * 1.9)
                                    {
                                        temp.Width = img.Source.Width / heightPixel;
                                        img.Width = temp.Width;
                                        temp.Height = PowerInkWindow.SHeight();
                                        img.Height = temp.Height;
                                    }
                                    else
                                    {
                                        temp.Width = PowerInkWindow.SWidth();
                                        img.Width = temp.Width;

                                        double img_Height = img.Source.Height / widthPixel;

                                        if (img_Height < PowerInkWindow.SHeight())
                                        {
                                            temp.Height = PowerInkWindow.SHeight();
                                            img.Height = img_Height;
                                            InkCanvas.SetTop(img, (PowerInkWindow.SHeight() - img_Height) / 2);
                                        }
                                        else
                                        {
                                            temp.Height = img_Height;
                                            img.Height = temp.Height;
                                        }
                                    }
                                    // The canvas height always ends at one screen here, even in
                                    // the branch that set it to a taller img_Height. In that
                                    // branch the image stays taller than its canvas.
                                    temp.Height = PowerInkWindow.SHeight();
                                    break;
                                case 2: ////세로에 맞추기
                                    // The test uses the bitmap's pixel height, while the sizes use
                                    // img.Source dimensions. At 96 dpi on 1920 by 1080, a 1000 by
                                    // 3000 image passes (3000 ≥ 2052) and gets a 1920 by 5760
                                    // canvas. An 800 by 1500 image does not pass; it becomes 576
                                    // by 1080 and is placed at left (1920 - 576) / 2 = 672.
                                    if (bmpSrc.PixelHeight >= PowerInkWindow.SHeight() * 1.9)
                                    {
                                        temp.Width = PowerInkWindow.SWidth();
                                        img.Width = temp.Width;
                                        temp.Height = img.Source.Height / widthPixel;
                                        img.Height = temp.Height;
                                    }
                                    else
                                    {
                                        double img_Width = img.Source.Width / heightPixel;

                                        if (img_Width < PowerInkWindow.SWidth())
                                        {
                                            temp.Width = PowerInkWindow.SWidth();
                                            img.Width = img_Width;
                                        }
                                        else
                                        {
                                            temp.Width = img.Source.Width / heightPixel;
                                            img.Width = temp.Width;
                                        }
                                        temp.Height = PowerInkWindow.SHeight();
                                        img.Height = temp.Height;
                                        InkCanvas.SetLeft(img, (PowerInkWindow.SWidth() - img_Width) / 2);
                                    }
                                    break;
                                // Type 4 sizes the image box to exactly one screen. With nStretch
                                // 0, Fill then stretches the image to the screen's shape.
                                case 4:
                                    temp.Width = PowerInkWindow.SWidth();
                                    img.Width = temp.Width;
                                    temp.Height = PowerInkWindow.SHeight();
                                    img.Height = temp.Height;
                                    break;
                                // Type 6 fills the screen height and centers horizontally: a 3000
                                // by 2000 image on 1920 by 1080 becomes 1620 wide at left 150.
                                case 6:
                                    temp.Width = PowerInkWindow.SWidth();
                                    temp.Height = PowerInkWindow.SHeight();
                                    double imgWidth = temp.Height * img.Source.Width / img.Source.Height;
                                    img.Width = imgWidth;
                                    img.Height = temp.Height;
                                    InkCanvas.SetLeft(img, (PowerInkWindow.SWidth() - imgWidth) / 2);
                                    break;
                                default:
                                    break;
                            }
                        }
                        PageHolder firstSlide;

                        // When no image was loaded, the slide is a blank white one-screen canvas
                        // flagged IsModified.
                        if (bUsePopupThread)
                        {
                            temp = new PowerInkCanvas();
                            temp.Width = PowerInkWindow.SWidth();
                            temp.Height = PowerInkWindow.SHeight();
                            temp.Background = Brushes.White;
                            temp.IsModified = true;
                        }

                        // pgsq, page_no and tid are stored on every slide. sort_order and the user
                        // name are set only when pgsq is above zero and tid is non-negative, since
                        // tid then indexes PipeServer.arr_user_name.
                        firstSlide = new PageHolder();
                        firstSlide.pgsq = pgsq;     //upload Server pgsq
                        firstSlide.page_no = PipeServer.getPageNo(pgsq);
                        firstSlide.tid = tid;
                        if (pgsq > 0 && 0 <= tid)
                        {
                            firstSlide.sort_order = Utils.ReadPenStation_sort_order((int)(tid));
                            firstSlide.SetUserName( PipeServer.arr_user_name[tid] );
                        }
                        firstSlide.CreateTime = DateTime.Now;
                        firstSlide.Margin = new Thickness(1, 1, 1, 1);
                        firstSlide.XamlCanvas = XamlWriter.Save(temp);
                        firstSlide.IconPath = MakePageIcon(docPath, 400, 225, firstSlide.IconPath);
                        // Image size is recorded only when a bitmap was loaded; blank pages leave
                        // these fields as they are.
                        if (null != bmpSrc)
                        {
                            firstSlide.ImgWidth = bmpSrc.Width;
                            firstSlide.ImgHeight = bmpSrc.Height;
                        }
                        // IsUnit is true here, whereas the first-page path of
                        // ImportPdfAfterProcess sets it false.
                        firstSlide.IsUnit = true;
                        firstSlide.strImgPath = docPath;                        
                        WrapPanel sc = (WrapPanel)scrollview.Content;
                        bool IsSpacialUpload = false;
                        // Uploaded pages are ordered by sort_order, then tid, then pgsq. The scan
                        // stops at the first slide that belongs after the new one, and insert_pos
                        // is the last slide before it. With (1,0,5), (1,0,9), (2,0,1) present, a
                        // new (1,0,7) stops at index 1 and is inserted there. Every child is cast
                        // to PageHolder.
                        if (0 < pgsq)
                        {
                            int insert_pos = -1;
                            for (int i = 0; i < sc.Children.Count; i++)
                            {
                                PageHolder ph_cur = (PageHolder)sc.Children[i];
                                if ((firstSlide.sort_order == ph_cur.sort_order && firstSlide.tid == ph_cur.tid && firstSlide.pgsq < ph_cur.pgsq)
                                    || (firstSlide.sort_order == ph_cur.sort_order && firstSlide.tid < ph_cur.tid)
                                    || firstSlide.sort_order < ph_cur.sort_order)
                                    break;
                                insert_pos = i;
                            }
                            // An empty panel gets the slide appended. Otherwise it is inserted at
                            // insert_pos + 1, which is 0 when the first slide already sorts after
                            // it.
                            if (-1 <= insert_pos && 0 < sc.Children.Count)
                            {
                                sc.Children.Insert(insert_pos + 1, firstSlide);
                                IsSpacialUpload = true;
                            }
                            else
                            {
                                sc.Children.Add(firstSlide);
                                IsSpacialUpload = true;
                            }
                        }
                        // Other imports go after the pivot. Here a getIndex result of -1 inserts
                        // at the front, and otherwise the slide is inserted at old_pos + 1
                        // whenever the panel is not empty.
                        if (!IsSpacialUpload)
                        {
                            if (null != PowerInkWindow.Instance.PivotSli)
                            {
                                int old_pos = getIndex(PowerInkWindow.Instance.PivotSli);
                                if (-1 <= old_pos && 0 < sc.Children.Count)
                                {
                                    sc.Children.Insert(old_pos + 1, firstSlide);
                                }
                                else
                                {
                                    sc.Children.Add(firstSlide);
                                }
                            }
                            else
                            {
                                sc.Children.Add(firstSlide);
                            }
                        }
                        // The new slide becomes both pivot and selection, so consecutive
                        // non-upload imports follow one another after the original pivot.
                        PowerInkWindow.Instance.PivotSli = firstSlide;
                        firstSlide.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                        firstSlide.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);
                        if (m_selectedPageHolder != null)
                            m_selectedPageHolder.IsSelected = false;
                        m_selectedPageHolder = firstSlide;
                        ds(m_selectedPageHolder);
                        m_selectedPageHolder.IsSelected = true;
                    }
                    NotifyPropertyChanged("PageCount");
                }
                catch (Exception ex)
                {
                    // If building the page fails, the animation is stopped, and
                    // office2XpsErrorProcess receives the message unless docPath contains
                    // "ScrCut". Execution still continues to the size sync and timer below.
                    if (null != prcss)
                        prcss = PowerInkWindow.gifPlay_Program_Kill(prcss);
                    PowerInkWindow.bSplashNotNeed = true;
                    if (docPath.IndexOf("ScrCut") == -1)
                        office2XpsErrorProcess(ex.Message);
                }
                // Runs after success or a handled failure. It syncs the canvas and ink presenter
                // sizes, then starts a new 500 ms DispatcherTimer with
                // ImportImageAfterProcess_Timer_Tick, stored in ImportImageAfterProcess_Timer.
                pw.canvasInkPresenterSizeSync();
                ImportImageAfterProcess_Timer = new DispatcherTimer();
                ImportImageAfterProcess_Timer.Interval = TimeSpan.FromMilliseconds(500.0);
                ImportImageAfterProcess_Timer.Tick += new EventHandler(ImportImageAfterProcess_Timer_Tick);
                ImportImageAfterProcess_Timer.Start();
            }
            catch (Exception ex)
            {
                // Errors outside the inner block, such as from the size sync or timer setup, are
                // shown in a message box and also passed to office2XpsErrorProcess.
                if (null != prcss)
                    prcss = PowerInkWindow.gifPlay_Program_Kill(prcss);
                PowerInkWindow.bSplashNotNeed = true;
                Utils.MessageBoxShowError(ex);
                office2XpsErrorProcess(ex.Message);
            }
            finally
            {
                // The finally block repeats the cleanup, so the animation process and
                // bSplashNotNeed are handled on every exit path, including success.
                if (null != prcss)
                    prcss = PowerInkWindow.gifPlay_Program_Kill(prcss);
                PowerInkWindow.bSplashNotNeed = true;
            }
        }
        #endregion
    }
}

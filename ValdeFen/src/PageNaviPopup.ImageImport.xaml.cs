/*
 * Turns image files into pages of the page list held in the WrapPanel inside scrollview.
 * ImportPdfAfterProcess walks the JPEG files of a folder in name order. In combine mode it stacks
 * every image onto the main window's single canvas. Otherwise it makes one PageHolder per file,
 * through ImportImageNoMove2 or UnitDocBGProcessByPage. ImportImage builds one PageHolder from a
 * single image, or a blank page, and sizes its canvas by comparing the image's aspect ratio with
 * PowerInkWindow.ratioScr. Every new holder stores its canvas as XAML text, is placed right after
 * PowerInkWindow.Instance.PivotSli (found through getIndex) or by sort keys, then becomes the new
 * pivot, so the next import lands after it. Selection is tracked in m_selectedPageHolder and
 * passed to hw before IsSelected is set.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Markup;
using System.Drawing.Printing;
using System.Printing;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Xps.Packaging;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Xml.Linq;
using System.Windows.Ink;
using Color = System.Drawing.Color;
using System.Windows.Xps;
using System.Windows.Media.Animation;
using Microsoft.Office.Interop.Word;

namespace ValdeFen
{
      public partial class PageNaviPopup : UserControl, INotifyPropertyChanged, IPageNaviPopup
      {
            /// <summary>
            /// Imports every *.jpg in dirPath as consecutive pages, reporting progress through hr;
            /// xpsPageIndex and xpsPageCount are fields, so they stay readable by other members
            /// while the loop runs. Any exception aborts the rest of the loop, and holders inserted
            /// before the failure stay in the panel.
            /// </summary>
            void ImportPdfAfterProcess(string dirPath)
            {
                PowerInkWindow powerInkwindow = PowerInkWindow.Instance;

                try
                {
                    DirectoryInfo di = new DirectoryInfo(dirPath);
                    // GetFiles searches only the top level of the folder; a missing folder throws
                    // and lands in the outer catch.
                    FileInfo[] fis = di.GetFiles("*.jpg");
                    // Sorting by Name first keeps page order when the files are numbered with the
                    // same width; CreationTime only breaks ties. The query is deferred, so Count()
                    // and the foreach each run the sort over the same array.
                    var toBeProcessedFiles = fis.OrderBy(f => f.Name).ThenBy(f=> f.CreationTime);

                    // With zero files the loop body never runs, so the division by xpsPageCount
                    // inside it cannot see zero, and only the final PageCount notification fires.
                    xpsPageCount = toBeProcessedFiles.Count();
                    // Starts at -1 because the index is incremented at the top of each pass, so
                    // the first file is index 0.
                    xpsPageIndex = -1;

                    // The first new holder is inserted directly after the page that is current
                    // when the import begins.
                    PowerInkWindow.Instance.PivotSli = PowerInkWindow.Instance.CurSli;

                    foreach (FileInfo fi in toBeProcessedFiles)
                    {
                        xpsPageIndex++;
                        if (hr != null)
                        {
                            // Integer percent of files started so far: with 3 files it reports 0,
                            // 33 and 66, so 100 is never sent from inside the loop.
                            hr(this, (xpsPageIndex * 100) / xpsPageCount);
                            // Pumps pending window messages so the progress display can repaint
                            // during this long synchronous loop on the UI thread.
                            System.Windows.Forms.Application.DoEvents();
                        }

                        BitmapImage bmpSrc = new BitmapImage(new Uri(fi.FullName));
                        Image img = new Image();
                        // The Tag carries an ItemDesc marking the element as image content along
                        // with its source path.
                        img.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.IMAGE, img, fi.FullName);
                        Panel.SetZIndex(img, 0);
                        img.Source = bmpSrc;
                        img.Visibility = Visibility.Visible;
                        // The child order Rotate, Scale, Translate, Matrix matters: later code
                        // reaches the translation as Children[2], so inserting or reordering
                        // children breaks every offset below.
                        TransformGroup tg = new TransformGroup();

                        // Combine mode: the first file becomes a new holder and is selected; every
                        // later file is drawn onto powerInkwindow.canvas at a growing offset, and
                        // after the last file that canvas is serialized into CurSli.
                        if (IsCombineDocument)
                        {
                            tg.Children.Add(new RotateTransform(0));
                            tg.Children.Add(new ScaleTransform(1, 1));
                            tg.Children.Add(new TranslateTransform(0, 0));
                            tg.Children.Add(new MatrixTransform());
                            img.RenderTransform = tg;
                            img.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                            img.IsHitTestVisible = false;
                            // The image is 20 smaller than the screen in each direction; with the
                            // offset of 10 applied to later pages, this leaves a 10-unit border on
                            // every side.
                            img.Width = PowerInkWindow.SWidth() - 20;
                            img.Height = PowerInkWindow.SHeight() - 20;

                            if (xpsPageIndex == 0)
                            {
                                PowerInkCanvas canvas = new PowerInkCanvas();
                                canvas.Width = PowerInkWindow.SWidth();
                                canvas.Height = PowerInkWindow.SHeight();
                                // IsBackgroundOpacity gives the canvas a brush at opacity 0, so
                                // whatever lies behind the page shows through; otherwise the
                                // background is white.
                                if (IsBackgroundOpacity)
                                {
                                    SolidColorBrush bush = new SolidColorBrush();
                                    bush.Opacity = 0;
                                    canvas.Background = bush;
                                }
                                else
                                {
                                    canvas.Background = System.Windows.Media.Brushes.White;
                                }
                                canvas.Children.Add(img);
                                PageHolder sli = new PageHolder();
                                sli.CreateTime = DateTime.Now;
                                sli.Margin = new Thickness(1, 1, 1, 1);
                                // The holder keeps the page as XAML text, so any change made to
                                // canvas or img after this call does not reach the stored page.
                                sli.XamlCanvas = XamlWriter.Save(canvas);
                                // Builds a 400 by 225 thumbnail from the image file; the holder's
                                // current IconPath is passed in as well.
                                sli.IconPath = MakePageIcon(fi.FullName, 400, 225, sli.IconPath);
                                sli.strImgPath = fi.FullName;
                                sli.ImgHeight = bmpSrc.Height;
                                sli.ImgWidth = bmpSrc.Width;
                                sli.IsUnit = false;
                                if (IsImportBottom) sli.IsBottom = true;
                                else sli.IsBottom = false;

                                // Resets the pivot to the current page again right before the
                                // insert, so the insert position comes from CurSli at this moment.
                                PowerInkWindow.Instance.PivotSli = PowerInkWindow.Instance.CurSli;

                                WrapPanel panel = (WrapPanel)scrollview.Content;
                                if (PowerInkWindow.Instance.PivotSli != null)
                                {
                                    // If the pivot is not in the panel, getIndex gives -1 and the
                                    // holder is appended; a found index i inserts it at i + 1.
                                    int sliIndex = getIndex(PowerInkWindow.Instance.PivotSli);
                                    if (-1 < sliIndex && sliIndex < panel.Children.Count)
                                    {
                                        panel.Children.Insert(sliIndex + 1, sli);
                                    }
                                    else panel.Children.Add(sli);
                                }
                                else panel.Children.Add(sli);

                                // Moving the pivot onto the new holder makes the next insert
                                // follow it, which keeps imported pages in file order.
                                PowerInkWindow.Instance.PivotSli = sli;

                                sli.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                                sli.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);

                                // The old selection is cleared before the new one is set, so
                                // exactly one holder shows as selected.
                                if (m_selectedPageHolder != null) m_selectedPageHolder.IsSelected = false;

                                m_selectedPageHolder = sli;
                                hw(m_selectedPageHolder);
                                m_selectedPageHolder.IsSelected = true;

                                // Skips the canvas-stacking code for the first file, along with
                                // the garbage collection at the end of the pass.
                                continue;
                            }
                            // Parses the selected holder's stored XAML; only a parse failure has
                            // an effect, showing the error while the import goes on.
                            if (m_selectedPageHolder != null)
                            {
                                try
                                {
                                    XamlReader.Parse(m_selectedPageHolder.XamlCanvas);
                                }
                                catch (Exception e)
                                {
                                    Utils.MessageBoxShowError(e);
                                }
                            }
                            // Bottom import stacks pages vertically: the canvas and ink presenter
                            // grow to SHeight × (index + 1), and the image sits at Y = 10 +
                            // SHeight × index. With SHeight 1080 and index 2, the height is 3240
                            // and Y is 2170.
                            if (IsImportBottom)
                            {
                                if (IsPdfPart)
                                {
                                    powerInkwindow.canvas.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                                    powerInkwindow.canvas.Width = PowerInkWindow.SWidth();
                                    powerInkwindow.inkPresenter.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                                    powerInkwindow.inkPresenter.Width = PowerInkWindow.SWidth();
                                    // Inserting at position 0 places the image first among the
                                    // canvas children, so among children with the same ZIndex it
                                    // is drawn beneath everything already there.
                                    powerInkwindow.canvas.Children.Insert(0, img);
                                    (tg.Children[2] as TranslateTransform).X = 10;
                                    (tg.Children[2] as TranslateTransform).Y = 10 + PowerInkWindow.SHeight() * xpsPageIndex;
                                }
                                else
                                {
                                    powerInkwindow.canvas.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                                    powerInkwindow.canvas.Width = PowerInkWindow.SWidth();
                                    powerInkwindow.inkPresenter.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                                    powerInkwindow.inkPresenter.Width = PowerInkWindow.SWidth();
                                    powerInkwindow.canvas.Children.Insert(0, img);
                                    (tg.Children[2] as TranslateTransform).X = 10;
                                    (tg.Children[2] as TranslateTransform).Y = 10 + PowerInkWindow.SHeight() * xpsPageIndex;
                                }
                            }
                            else
                            {
                                // Side-by-side import: the width grows to SWidth × (index + 1),
                                // and the image sits at X = 10 + SWidth × index. With SWidth 1920
                                // and index 1, the width is 3840 and X is 1930.
                                if (IsPdfPart)
                                {
                                    powerInkwindow.canvas.Height = PowerInkWindow.SHeight();
                                    powerInkwindow.canvas.Width = PowerInkWindow.SWidth() * (xpsPageIndex + 1);
                                    powerInkwindow.inkPresenter.Height = PowerInkWindow.SHeight();
                                    powerInkwindow.inkPresenter.Width = PowerInkWindow.SWidth() * (xpsPageIndex + 1);
                                    powerInkwindow.canvas.Children.Insert(0, img);
                                    (tg.Children[2] as TranslateTransform).X = 10 + PowerInkWindow.SWidth() * xpsPageIndex;
                                    (tg.Children[2] as TranslateTransform).Y = 10;
                                }
                                else
                                {
                                    powerInkwindow.canvas.Height = PowerInkWindow.SHeight();
                                    powerInkwindow.canvas.Width = PowerInkWindow.SWidth() * (xpsPageIndex + 1);
                                    powerInkwindow.inkPresenter.Height = PowerInkWindow.SHeight();
                                    powerInkwindow.inkPresenter.Width = PowerInkWindow.SWidth() * (xpsPageIndex + 1);
                                    powerInkwindow.canvas.Children.Insert(0, img);
                                    (tg.Children[2] as TranslateTransform).X = 10 + PowerInkWindow.SWidth() * xpsPageIndex;
                                    (tg.Children[2] as TranslateTransform).Y = 10;
                                }
                            }
                            // On the last file the whole grown canvas is written into the current
                            // page holder, if there is one.
                            if (xpsPageIndex == xpsPageCount - 1)
                            {
                                if (powerInkwindow.CurSli != null)
                                {
                                    powerInkwindow.CurSli.CreateTime = DateTime.Now;
                                    powerInkwindow.CurSli.Margin = new Thickness(1, 1, 1, 1);
                                    powerInkwindow.CurSli.XamlCanvas = XamlWriter.Save(powerInkwindow.canvas);
                                    // For several pages, the thumbnail comes from a fixed
                                    // height.png or width.png in the app root folder instead of
                                    // from any single page image.
                                    if (1 < xpsPageCount)//1以上なら2回処理している
                                    {
                                        string appDir = RegiHelperSrc.Instance.AppRootPath;
                                        string strImgPath = "";
                                        if (IsImportBottom)
                                        {
                                            powerInkwindow.CurSli.IsBottom = true;
                                            strImgPath = appDir + Utils.SEPA + "height.png";
                                        }
                                        else
                                        {
                                            powerInkwindow.CurSli.IsBottom = false;
                                            strImgPath = appDir + Utils.SEPA + "width.png";
                                        }
                                        powerInkwindow.CurSli.strImgPath = strImgPath;
                                        powerInkwindow.CurSli.IconPath = MakePageIcon(strImgPath, 400, 225, powerInkwindow.CurSli.IconPath);
                                    }
                                    // Stored image size is the grown canvas, for example 1920 by
                                    // 3240 after three pages stacked vertically.
                                    powerInkwindow.CurSli.ImgHeight = powerInkwindow.canvas.Height;
                                    powerInkwindow.CurSli.ImgWidth = powerInkwindow.canvas.Width;
                                }
                            }

                            // Clears the locals so the GC.Collect at the end of the pass can
                            // reclaim this file's bitmap.
                            bmpSrc = null;
                            tg = null;
                            img = null;
                        }
                        else
                        {
                            double ratioY = 1;

                            PageHolder sli;
                            // Without fit-to-page, the zoom is the full-screen width over the
                            // bitmap width times pdfZoomScale: for example 1920 / 2480 × 1 ≈
                            // 0.774. ratioY is fixed at 1 here, so it does not change the value.
                            if (windowOpenDocSel.UnitFitPage == false)
                            {
                                double updateZoomScale = m_FullScreenSize.Width / bmpSrc.Width * ratioY * pdfZoomScale;
                                sli = ImportImageNoMove2(fi.FullName, updateZoomScale);

                            }
                            else
                            {
                                // Passes the empty TransformGroup and the untransformed image,
                                // which UnitDocBGProcessByPage fills in.
                                sli = UnitDocBGProcessByPage(fi, bmpSrc, img, tg);         
                            }
                            // PartFrom counts from 1, so PartFrom 3 selects the holder made from
                            // the third file (index 2); the other holders are inserted without
                            // being selected.
                            if (xpsPageIndex == PartFrom - 1)
                            {
                                if (m_selectedPageHolder != null) m_selectedPageHolder.IsSelected = false;
                                m_selectedPageHolder = sli;

                                hw(m_selectedPageHolder);
                                m_selectedPageHolder.IsSelected = true;
                            }
                        }
                        if (IsCombineDocument == false)
                        {
                            // Outside combine mode, page-count bindings refresh after every file,
                            // so the count rises while the import runs.
                            NotifyPropertyChanged("PageCount");
                        }
                        // Forces a collection after each file to limit the memory held by decoded
                        // bitmaps during large imports.
                        System.GC.Collect();                        
                    }
                    // Final refresh; in combine mode this is the only PageCount notification.
                    NotifyPropertyChanged("PageCount");
                }
                catch (Exception ex)
                {
                    String err_sg = Localization.LocalizationManager.LocalizationProvider.GetValue("PageNaviWindow.imageFailed") as String;

                    // The error is shown and the method returns; pages already added stay, and
                    // xpsPageIndex keeps the index of the file that failed.
                    Utils.MessageBoxShowError(ex);
                }
            }

            /// <summary>
            /// Builds a one-screen page for a single file: it fills the given transform group and
            /// image, serializes a screen-sized canvas holding the image, inserts the holder after
            /// the pivot and moves the pivot onto it. The holder is returned unselected, and the
            /// caller decides whether to select it.
            /// </summary>
            PageHolder UnitDocBGProcessByPage(FileInfo fi, BitmapImage bmpSrc, Image img, TransformGroup tg)
            {
                tg.Children.Add(new RotateTransform(0));
                tg.Children.Add(new ScaleTransform(1, 1));
                tg.Children.Add(new TranslateTransform(0, 0));
                tg.Children.Add(new MatrixTransform());
                img.RenderTransform = tg;
                img.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                img.IsHitTestVisible = false;
                // Stretch.Fill is used only when both the image and the screen are wider than
                // tall; it drops the aspect ratio to cover the screen, while other images keep
                // Image's default Uniform stretch and show bars.
                if ((windowOpenDocSel.UnitFitPage == true) &&
                    (bmpSrc.Height < bmpSrc.Width) && (PowerInkWindow.SHeight() < PowerInkWindow.SWidth()))
                {
                    img.Stretch = Stretch.Fill;
                }
                PageHolder sli;
                PowerInkCanvas canvas = new PowerInkCanvas();
                canvas.Width = PowerInkWindow.SWidth();
                canvas.Height = PowerInkWindow.SHeight();
                if (IsBackgroundOpacity)
                {
                    SolidColorBrush bush = new SolidColorBrush();
                    bush.Opacity = 0;
                    canvas.Background = bush;
                }
                else
                {
                    canvas.Background = System.Windows.Media.Brushes.White;
                }
                canvas.Children.Add(img);
                // Pins the image to the canvas origin through the InkCanvas Left and Top attached
                // properties, and the translation is zeroed, so the image covers the whole canvas.
                InkCanvas.SetLeft(img, 0);
                InkCanvas.SetTop(img, 0);
                (tg.Children[2] as TranslateTransform).X = 0;
                (tg.Children[2] as TranslateTransform).Y = 0;
                img.Width = PowerInkWindow.SWidth();
                img.Height = PowerInkWindow.SHeight();
                sli = new PageHolder();
                sli.CreateTime = DateTime.Now;
                sli.Margin = new Thickness(1, 1, 1, 1);
                // Serialization happens after every size and position is set, since later changes
                // would not reach the stored XAML.
                sli.XamlCanvas = XamlWriter.Save(canvas);
                sli.IconPath = MakePageIcon(fi.FullName, 400, 225, sli.IconPath);
                sli.ImgWidth = bmpSrc.Width;
                sli.ImgHeight = bmpSrc.Height;
                sli.strImgPath = fi.FullName;

                // Same pivot rule as the combine path: insert after the pivot when it is found in
                // the panel, otherwise append.
                WrapPanel panel = (WrapPanel)scrollview.Content;
                if (PowerInkWindow.Instance.PivotSli != null)
                {
                    int sliIndex = getIndex(PowerInkWindow.Instance.PivotSli);
                    if (-1 < sliIndex && sliIndex < panel.Children.Count)
                    {
                        panel.Children.Insert(sliIndex + 1, sli);
                    }
                    else panel.Children.Add(sli);
                }
                else panel.Children.Add(sli);

                PowerInkWindow.Instance.PivotSli = sli;

                sli.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                sli.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);
                return sli;
            }

            /// <summary>
            /// Imports one image as a new page, or a blank page when tid is given and docPath is
            /// not an existing file with an extension. nStretch 0 fills the page; a nonzero value
            /// is also used as a height in the vertical offset. A nonzero pgsq orders the page by
            /// sort keys. An animation process runs during the work and is ended in the catch
            /// blocks and in finally.
            /// </summary>
            public void ImportImage(string docPath, int nStretch, int tid = -1, ulong pgsq = 0)
            {
                Process pr = null;
                // The returned process handle is kept in pr so every exit path can end it.
                pr = PowerInkWindow.playAniGif(pr);

                try
                {
                    IsCombineDocument = false;
                    PowerInkWindow powerInkWindow = PowerInkWindow.Instance;
                    try
                    {
                        bool flagCreateNew = false;
                        Image img = null;
                        TransformGroup tg = null;
                        PowerInkCanvas canvas = null;
                        BitmapImage bmpSrc = null;
                        int n = -1;

                            // With tid -1 the image is always loaded. With a tid it is loaded only
                            // when the path contains a dot and the file exists; for example tid 5
                            // with an empty path leads to a blank page.
                            if (tid == -1 || (docPath.LastIndexOf(".") != -1 && File.Exists(docPath)))
                            {
                            bool bReplacement = ((pgsq == 0) ? false : true);
                            // docPath is passed by ref, so isBigFile can replace the path; the
                            // icon and strImgPath below then use the replaced path.
                            bmpSrc = isBigFile(ref docPath, bReplacement);

                                img = new Image();
                                img.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.IMAGE, img, docPath);
                                Panel.SetZIndex(img, 0);
                                img.Source = bmpSrc;
                                // nStretch 0 stretches the image to its box; any other value draws
                                // it at native size.
                                if (nStretch == 0)
                                {
                                    img.Stretch = Stretch.Fill;
                                }
                                else
                                {
                                    img.Stretch = Stretch.None;
                                }

                                tg = new TransformGroup();
                                tg.Children.Add(new RotateTransform(0));
                                tg.Children.Add(new ScaleTransform(1, 1));
                                tg.Children.Add(new TranslateTransform(0, 0));
                                tg.Children.Add(new MatrixTransform());
                                img.RenderTransform = tg;
                                img.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
                                img.IsHitTestVisible = false;
                            }
                            else
                            {
                                flagCreateNew = true;
                            }
                        if (pgsq != 0) IsCombineDocument = false;   //一括資料提示時には、複数ページ同時に開かないようにする

                        if (IsCombineDocument)
                        {
                            if (flagCreateNew == false)
                            {                                
                                (tg.Children[2] as TranslateTransform).X = 10;
                                (tg.Children[2] as TranslateTransform).Y = 10 + PowerInkWindow.SHeight() * xpsPageIndex;
                                img.Width = PowerInkWindow.SWidth() - 20;
                                img.Height = PowerInkWindow.SHeight() - 20;
                                if (IsBackgroundOpacity)
                                {
                                    SolidColorBrush bush = new SolidColorBrush();
                                    bush.Opacity = 0;
                                    powerInkWindow.canvas.Background = bush;
                                }
                                else
                                {
                                    powerInkWindow.canvas.Background = System.Windows.Media.Brushes.White;
                                }

                                powerInkWindow.canvas.Children.Insert(0, img);
                                powerInkWindow.canvas.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                            }
                        }
                        else
                        {
                            if (flagCreateNew == false)
                            {
                                // Canvas size is preset only for nonzero nStretch; for nStretch 0
                                // the size is set in the switch below.
                                canvas = new PowerInkCanvas();
                                if (nStretch != 0)
                                {                                    
                                    canvas.Width = PowerInkWindow.SWidth();
                                    canvas.Height = PowerInkWindow.SHeight();
                                }
                                if (IsBackgroundOpacity)
                                {
                                    SolidColorBrush bush = new SolidColorBrush();
                                    bush.Opacity = 0;
                                    canvas.Background = bush;
                                }
                                else
                                {
                                    canvas.Background = System.Windows.Media.Brushes.White;
                                }
                                canvas.Children.Add(img);
                                InkCanvas.SetLeft(img, 0);

                                if (nStretch == 0)
                                {
                                    InkCanvas.SetTop(img, 0);
                                }
                                else
                                {
                                    // Vertical offset for the native-size image. With
                                    // canvas.Height 1080 and nStretch 600, t starts at -240.
                                    // nStretch / 3 is integer division, so at ratioY 1.25 the next
                                    // step subtracts 200 × 0.25 = 50, giving -290. The rectOffset
                                    // step then adds rectOffset × (2 − ratioY).
                                    double t = -(canvas.Height - nStretch) / 2;
                                    t -= ((nStretch / 3) * (PowerInkWindow.ratioY - 1));

                                    //new450・・・726/1006 = 領域高
                                    //base450・・・650 = CANVAS高
                                    //diff・・・76



                                    t = t - (PowerInkWindow.rectOffset * (PowerInkWindow.ratioY - 1)) + PowerInkWindow.rectOffset;

                                    // The cast truncates, so this extra shift applies only when
                                    // ratioY × 100 truncates to exactly 125.
                                    if (((int)(PowerInkWindow.ratioY * 100)) == 125)
                                    {
                                        t -= nStretch * (76d / 4560);
                                    }

                                    InkCanvas.SetTop(img, t);

                                }
                                (tg.Children[2] as TranslateTransform).X = 0;
                                (tg.Children[2] as TranslateTransform).Y = 0;
                                if (nStretch != 0)
                                {
                                    img.Width = PowerInkWindow.SWidth();
                                    img.Height = PowerInkWindow.SHeight();
                                }
                                // Image aspect ratio; vertical and horizontal are the factors by
                                // which the bitmap exceeds the screen height and width.
                                double ratioScr = (double)bmpSrc.Width / (double)bmpSrc.Height;
                                n = 4;
                                double vertical = bmpSrc.Height / PowerInkWindow.SHeight();
                                double horizontal = bmpSrc.Width / PowerInkWindow.SWidth();

                                // Percent by which PowerInkWindow.ratioScr exceeds the image
                                // ratio. With ratioScr 1.778, a 0.707 image gives about +60 and
                                // selects case 2, while a 4.0 image gives about -125 and selects
                                // case 1; anything within ±45 selects case 4.
                                double wide = (PowerInkWindow.ratioScr - ratioScr) / PowerInkWindow.ratioScr * 100;

                                if (nStretch != 0)
                                {
                                    n = 5;
                                }
                                else if (wide > 45)
                                {
                                    n = 2;
                                }
                                else if (wide < -45)
                                {
                                    n = 1;
                                }
                                else
                                {
                                    n = 4;
                                }

                                // A loaded image with a tid always takes case 6, overriding the
                                // ratio-based choice.
                                if (flagCreateNew == false && tid != -1)
                                {
                                    n = 6;
                                }

                                switch (n)
                                {
                                    //縦動画
                                    case 1:
                                        // Case 1 is for images much wider than the screen ratio. A
                                        // bitmap at least 1.9 × SWidth wide keeps its aspect ratio
                                        // at screen height: 8000 by 1000 with SHeight 1080 gives
                                        // vertical ≈ 0.926 and a canvas 8640 wide.
                                        if (bmpSrc.Width >= (PowerInkWindow.SWidth() * 1.9))
                                        {
                                            //PDFが高解像度の場合(SWIDTHの+パーセント以上の場合のみ)
                                            canvas.Width = bmpSrc.Width / vertical;
                                            img.Width = canvas.Width;
                                            canvas.Height = PowerInkWindow.SHeight();
                                            img.Height = canvas.Height;
                                        }
                                        else
                                        {
                                            //PDFが低解像度の場合(以前のP060/P070改造済とP050現行の表示)
                                            canvas.Width = PowerInkWindow.SWidth();
                                            img.Width = canvas.Width;
                                            // A narrower bitmap is scaled to the screen width; if
                                            // the resulting height is under the screen height, it
                                            // is centered vertically.
                                            double hei = bmpSrc.Height / horizontal;   //画像の元比率キープ
                                            if (hei < PowerInkWindow.SHeight())
                                            {
                                                canvas.Height = PowerInkWindow.SHeight();
                                                img.Height = hei;
                                                InkCanvas.SetTop(img, (PowerInkWindow.SHeight() - hei)/2);
                                            }
                                            else
                                            {
                                                canvas.Height = hei;
                                                img.Height = canvas.Height;
                                            }
                                            // The canvas height always ends at the screen height
                                            // in this branch.
                                            canvas.Height = PowerInkWindow.SHeight();
                                            n = 4;
                                        }
                                        break;
                                    //横動画
                                    case 2:
                                        // Case 2 is for images much taller than the screen ratio;
                                        // a pixel height of at least 1.9 × SHeight gives a
                                        // screen-wide canvas whose height keeps the image's aspect
                                        // ratio.
                                        if (bmpSrc.PixelHeight >= (PowerInkWindow.SHeight() * 1.9))
                                        {
                                            //PDFが高解像度の場合(SWIDTHの+パーセント以上の場合のみ)
                                            canvas.Width = PowerInkWindow.SWidth();
                                            img.Width = canvas.Width;
                                            canvas.Height = bmpSrc.Height / horizontal;
                                            img.Height = canvas.Height;
                                        }
                                        else
                                        {
                                            // A shorter image is scaled to the screen height and
                                            // centered horizontally: 700 by 1000 at SHeight 1080
                                            // gives wid ≈ 756, so with SWidth 1920 the left edge
                                            // is (1920 − 756) / 2 = 582.
                                            double wid = bmpSrc.Width / vertical;
                                            if (wid < PowerInkWindow.SWidth())
                                            {
                                                canvas.Width = PowerInkWindow.SWidth();
                                                img.Width = wid;
                                            }
                                            else
                                            {
                                                canvas.Width = bmpSrc.Width / vertical;
                                                img.Width = canvas.Width;
                                            }
                                            canvas.Height = PowerInkWindow.SHeight();
                                            img.Height = canvas.Height;

                                            double renzoku = (PowerInkWindow.SWidth() - wid) / 2;
                                            InkCanvas.SetLeft(img, renzoku);
                                        }
                                        break;
                                    //フローティング資料提示
                                    case 3:
                                        canvas.Width = bmpSrc.Width;
                                        canvas.Height = bmpSrc.Height;
                                        img.Width = canvas.Width;
                                        img.Height = canvas.Height;
                                        break;
                                    // Case 4 fits the image exactly to the screen, ignoring its
                                    // aspect ratio.
                                    case 4:
                                        //アスペクト比が異なる場合、余白が指定の場所にいくAND bmpに入っている画像の幅が全画面サイズ用に引き延ばされるようになった.
                                        canvas.Width = PowerInkWindow.SWidth();
                                        img.Width = canvas.Width;
                                        canvas.Height = PowerInkWindow.SHeight();
                                        img.Height = canvas.Height;
                                        break;
                                    //endingページ再生用2度目、src(img)のwidthがheightの倍になる
                                    case 6:
                                        // Case 6 fixes the canvas to the screen and scales the
                                        // image to screen height with its aspect ratio kept. A
                                        // 2000 by 1000 source gives l = 2160, and its left edge is
                                        // (1920 − 2160) / 2 = -120, so both sides are cropped
                                        // evenly.
                                        canvas.Width = PowerInkWindow.SWidth();
                                        canvas.Height = PowerInkWindow.SHeight();

                                        double l = canvas.Height * (double)img.Source.Width / (double)img.Source.Height;
                                        img.Width = l;
                                        img.Height = (double)canvas.Height;

                                        InkCanvas.SetLeft(img, (PowerInkWindow.SWidth() - l) / 2);

                                        break;
                                }
                            }
                            else
                            {
                                // Blank page: a white screen-sized canvas flagged as modified,
                                // without any image.
                                canvas = new PowerInkCanvas();
                                canvas.Width = PowerInkWindow.SWidth();
                                canvas.Height = PowerInkWindow.SHeight();
                                canvas.Background = System.Windows.Media.Brushes.White;
                                canvas.IsModified = true;
                            }

                            PageHolder sli = new PageHolder();
                            //slideにgetBitmapImageからpage_counter/array_user_namaを渡す
                            sli.pgsq = pgsq;
                            sli.page_no = PipeServer.getPageNo(pgsq);
                            sli.tid = tid;
                            // The sort order and user name are read only when pgsq is nonzero and
                            // tid is non-negative; tid indexes PipeServer.arr_user_name.
                            if(pgsq!=0 && 0 <= tid)
                            {
                                sli.sort_order = Utils.ReadPenStation_sort_order(tid);
                                sli.SetUserName(PipeServer.arr_user_name[tid]);
                            }

                            sli.CreateTime = DateTime.Now;
                            sli.Margin = new Thickness(1, 1, 1, 1);
                            sli.XamlCanvas = XamlWriter.Save(canvas);
                            sli.IconPath = MakePageIcon(docPath, 400, 225, sli.IconPath);
                            // bmpSrc stays null for a blank page, so its stored image size is left
                            // unset.
                            if (bmpSrc != null)
                            {
                                sli.ImgWidth = bmpSrc.Width;
                                sli.ImgHeight = bmpSrc.Height;
                            }
                            // Marks the page as a single unit, unlike the first combined page,
                            // which sets IsUnit false.
                            sli.IsUnit = true;
                            sli.strImgPath = docPath;

                            WrapPanel panel = (WrapPanel)scrollview.Content;
                            bool flagDone = false;
                            // Ordered insert: the scan stops at the first holder that sorts after
                            // the new one by (sort_order, tid, pgsq), and sliIndex is the last
                            // holder before it. For holders (1,2,5) and (1,3,1), a new (1,2,7)
                            // passes the first and stops at the second, so it is inserted at 1.
                            // The order only holds if the panel is already sorted this way.
                            if (0 < pgsq)
                            {
                                int sliIndex = -1;

                                for (int i = 0; i < panel.Children.Count; i++)
                                {
                                    PageHolder srcHolder = panel.Children[i] as PageHolder;

                                    //page_noの比較
                                    if (   (sli.sort_order == srcHolder.sort_order && sli.tid == srcHolder.tid && sli.pgsq < srcHolder.pgsq)
                                        || (sli.sort_order == srcHolder.sort_order && sli.tid < srcHolder.tid)
                                        || (sli.sort_order < srcHolder.sort_order)
                                       )
                                    {
                                        break;
                                    }
                                    sliIndex = i;
                                }
                                // A non-empty panel gets an insert at sliIndex + 1, which is
                                // position 0 when even the first holder sorts after the new one;
                                // an empty panel gets an append.
                                if (-1 <= sliIndex && 0 < panel.Children.Count)
                                {
                                    //未挿入個所
                                    panel.Children.Insert(sliIndex + 1, sli);

                                    flagDone = true;
                                }
                                else
                                {
                                    //簡易通信で開いた業務共有情報
                                    //順序ソートが条件。add.
                                    panel.Children.Add(sli);
                                    flagDone = true;
                                }
                            }
                            // Pivot placement for pages without a sort key. Here a pivot missing
                            // from a non-empty panel gives -1, so the holder is inserted at
                            // position 0 rather than appended.
                            if(flagDone == false) {
                                if (PowerInkWindow.Instance.PivotSli != null)
                                {
                                    int sliIndex = getIndex(PowerInkWindow.Instance.PivotSli);
                                    if (-1 <= sliIndex && 0 < panel.Children.Count)
                                    {
                                        panel.Children.Insert(sliIndex + 1, sli);
                                    }
                                    else panel.Children.Add(sli);
                                }
                                else panel.Children.Add(sli);
                            }

                            // The new holder becomes the pivot, so a following import is placed
                            // after it.
                            PowerInkWindow.Instance.PivotSli = sli;

                            sli.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                            sli.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);

                            // Clears the previous selection, then selects the new holder after hw
                            // has been given it.
                            if (m_selectedPageHolder != null) m_selectedPageHolder.IsSelected = false;
                            m_selectedPageHolder = sli;

                            hw(m_selectedPageHolder);
                            m_selectedPageHolder.IsSelected = true;

                        }
                        NotifyPropertyChanged("PageCount");
                    }
                    catch(Exception ex)
                    {
                        // Inner failures end the animation and suppress the splash. The
                        // Office-conversion error handler is skipped for paths containing
                        // "ScrCut", and execution still goes on to the size sync and the timer
                        // below.
                        if (pr != null)
                        {
                            pr = PowerInkWindow.gifPlay_Program_Kill(pr);
                        }

                        PowerInkWindow.bSplashNotNeed = true;   //エラー時には、スプラッシュ動作させない

                        if (docPath.IndexOf("ScrCut") == -1) office2XpsErrorProcess(ex.Message);                        
                    }               
                    
                    // Runs after both success and an inner failure, so the canvas and ink
                    // presenter sizes are synced either way.
                    powerInkWindow.canvasInkPresenterSizeSync();
                    // Follow-up work runs on the dispatcher 500 ms later; the field is replaced by
                    // a new timer on every call.
                    ImportImageAfterProcess_Timer = new DispatcherTimer();
                    ImportImageAfterProcess_Timer.Interval = TimeSpan.FromMilliseconds(500);
                    ImportImageAfterProcess_Timer.Tick += new EventHandler(ImportImageAfterProcess_Timer_Tick);
                    ImportImageAfterProcess_Timer.Start();
                }
                catch (Exception ex)
                {
                    // Reached only when the outer code itself throws, for example from the size
                    // sync or the timer setup; the error is shown and the Office-conversion error
                    // handler runs.
                    if (pr != null)
                    {
                        pr = PowerInkWindow.gifPlay_Program_Kill(pr);
                    }

                    PowerInkWindow.bSplashNotNeed = true;   //エラー時には、スプラッシュ動作させない

                    Utils.MessageBoxShowError(ex);
                    office2XpsErrorProcess(ex.Message);
                }
                finally
                {
                    // Runs on every exit, so bSplashNotNeed ends true on success too, and the
                    // animation process is ended whenever pr is still set.
                    if (pr != null)
                    {
                        pr = PowerInkWindow.gifPlay_Program_Kill(pr);
                    }

                    PowerInkWindow.bSplashNotNeed = true;
                }
            }

            /// <summary>
            /// Linear search by reference in the panel's children; it returns -1 when the holder is
            /// not there. Both insertion paths depend on that -1 to choose between inserting and
            /// appending.
            /// </summary>
            public int getIndex(PageHolder pageHolder)
            {
                int index = -1;
                WrapPanel panel = (WrapPanel)scrollview.Content;
                for (int i = 0; i < panel.Children.Count; i++)
                {
                    if (panel.Children[i] == pageHolder)
                    {
                        index = i;
                        break;
                    }
                }
                return index;
            }
      }
}

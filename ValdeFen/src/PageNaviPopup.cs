/*
 * Turns chosen files into pages of the page-navigation panel. An image file either replaces the
 * background image on the main window's live ink canvas, or becomes a new PageHolder whose content
 * is a separate canvas saved as a XAML string. A Word file is exported to XPS through Office
 * interop, and its pages are then handed to a 100 ms DispatcherTimer through shared fields such as
 * xpsDoc, xpsPageIndex and xpsPageCount. The new-page methods insert after
 * PowerInkWindow.Instance.PivotSli and then move PivotSli to the new page, so a run of imports
 * keeps its order. The busy animation started by playAniGif is killed in finally blocks.
 */
using PenTouchCommon;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.ComponentModel;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using System.Windows.Forms;
using System.Windows.Xps.Packaging;
using System.Printing;
using System.Windows.Documents;
using System.Windows.Threading;
using PenTouchA03;

namespace ValdeFen
{
    /// <summary>
    /// PageNaviPopup.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PageNaviPopup : System.Windows.Controls.UserControl, INotifyPropertyChanged, IPageNaviPopup
    {
        /// <summary>
        /// Swaps the image on the current main canvas for the one at docPath, then resizes the
        /// canvas to fit it. An nStretch of 0 means the image is stretched to fill. Any other value
        /// turns stretching off and is also used as a length when the vertical offset is computed.
        /// </summary>
        public void ImportImageForReplace(string docPath, int nStretch)
        {
            // playAniGif starts a wait animation process. Its handle must be killed on every exit
            // path, which the two catch blocks and the finally do.
            Process p = null;
            p = PowerInkWindow.playAniGif(p);
            try
            {
                // This is the same flag ImportWordPdfToXps clears when Cmd.useFirstDoc is set.
                IsCombineDocument = false;
                PowerInkWindow mWnd = (PowerInkWindow)System.Windows.Application.Current.MainWindow;

                try
                {

                    // A bad path or an undecodable file throws here. The inner catch then kills
                    // the animation and reports the message through office2XpsErrorProcess.
                    BitmapImage imageSourceBase = new BitmapImage(new Uri(docPath));

                    System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                    // The CT_IMAGE tag is what the removal loop of a later replace call looks for,
                    // so this image is removed the next time a picture replaces it.
                    img.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.CT_IMAGE, img, docPath);
                    System.Windows.Controls.Panel.SetZIndex(img, 0);
                    img.Source = imageSourceBase;


                    if (nStretch == 0)
                        img.Stretch = Stretch.Fill;
                    else
                        img.Stretch = Stretch.None;

                    // The children are applied in order: rotate, scale, translate, matrix. The
                    // code here reaches the translate by position as Children[2]. Adding a child
                    // in front of it would make those casts fail.
                    TransformGroup tGroup = new TransformGroup();
                    tGroup.Children.Add(new RotateTransform(0));
                    tGroup.Children.Add(new ScaleTransform(1, 1));
                    tGroup.Children.Add(new TranslateTransform(0, 0));
                    tGroup.Children.Add(new MatrixTransform());

                    img.RenderTransform = tGroup;
                    // Rotation and scaling pivot on the image's centre instead of its top-left
                    // corner.
                    img.RenderTransformOrigin = new Point(0.5, 0.5);
                    // Pen and mouse input pass through the background image to the canvas beneath
                    // it.
                    img.IsHitTestVisible = false;

                    // Combine layout stacks pages vertically with a 10-unit margin. For example,
                    // with xpsPageIndex 2 the image sits at Y = 10 + 2 × SHeight, and the canvas
                    // grows to 3 × SHeight.
                    if (IsCombineDocument)
                    {
                        ((TranslateTransform)tGroup.Children[2]).X = 10;
                        ((TranslateTransform)tGroup.Children[2]).Y = 10 + PowerInkWindow.SHeight() * xpsPageIndex;

                        img.Width = PowerInkWindow.SWidth() - 20;
                        img.Height = PowerInkWindow.SHeight() - 20;

                        if (IsBackgroundOpacity)
                        {
                            // A brush with opacity 0 is used instead of a null Background. In WPF
                            // a null background is not hit-testable, but a transparent brush still
                            // receives input.
                            var brush = new SolidColorBrush();
                            brush.Opacity = 0;
                            mWnd.canvas.Background = brush;
                        }
                        else
                        {
                            mWnd.canvas.Background = Brushes.White;
                        }
                        // Inserting at index 0 puts the image ahead of every existing child in
                        // child order.
                        mWnd.canvas.Children.Insert(0, img);

                        mWnd.canvas.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                    }
                    else
                    {
                        PowerInkCanvas curCanvas = PowerInkWindow.Instance.canvas;
                        // Removes every Image that is either untagged or tagged CT_IMAGE. Ink and
                        // other tagged content stay on the canvas.
                        for (int i = 0; i < curCanvas.Children.Count; i++)
                        {
                            if (curCanvas.Children[i] is System.Windows.Controls.Image)
                            {
                                var descImg = (System.Windows.Controls.Image)curCanvas.Children[i];
                                if (descImg.Tag == null || (descImg.Tag as ItemDesc).ContentType == ItemDesc.CONTENT_TYPE.CT_IMAGE)
                                {
                                    // i-- undoes the shift caused by Remove, so the element that
                                    // slides into slot i is still checked on the next pass.
                                    curCanvas.Children.Remove(curCanvas.Children[i--]);
                                }
                            }
                        }

                        // The canvas is reset to screen size before the offset is computed,
                        // because the offset formula below reads curCanvas.Height.
                        if (nStretch != 0)
                        {
                            curCanvas.Width = PowerInkWindow.SWidth();
                            curCanvas.Height = PowerInkWindow.SHeight();
                        }

                        if (IsBackgroundOpacity)
                        {
                            var brush = new SolidColorBrush();
                            brush.Opacity = 0;
                            curCanvas.Background = brush;
                        }
                        else
                        {
                            curCanvas.Background = Brushes.White;
                        }

                        curCanvas.Children.Add(img);
                        // The image is added last in child order, and its left edge sits at the
                        // canvas origin.
                        InkCanvas.SetLeft(img, 0);

                        if (nStretch == 0)
                        {
                            InkCanvas.SetTop(img, 0);
                        }
                        else
                        {
                            double offsetY;
                            // nStretch / 3 is integer division before it is multiplied. For
                            // example, with canvas height 1080, nStretch 1500, ratioY 1.0 and
                            // rectOffset 0, the result is -(1080 - 1500) / 2 = 210, then 210 - 500
                            // × 0 = 210, and the rectOffset terms cancel, leaving 210.
                            offsetY = (-(curCanvas.Height - nStretch) / 2);
                            offsetY -= nStretch / 3 * (PowerInkWindow.ratioY - 1.0);
                            offsetY = offsetY - (PowerInkWindow.rectOffset * (PowerInkWindow.ratioY - 1.0)) +
                                (PowerInkWindow.rectOffset);
                            // The cast truncates, so only a ratioY whose hundredfold value
                            // truncates to exactly 125 takes this branch. A ratioY of 1.25
                            // qualifies; 1.249 gives 124 and does not.
                            if ((int)(PowerInkWindow.ratioY * 100) == 125) // 125%
                                offsetY -= (nStretch * 0.0166666666666666666666666666666667);
                            InkCanvas.SetTop(img, offsetY);
                        }

                        ((TranslateTransform)tGroup.Children[2]).X = 0;
                        ((TranslateTransform)tGroup.Children[2]).Y = 0;

                        if (nStretch != 0)
                        {
                            // With stretching off, the image box is set to the full screen size
                            // before the fit logic below runs.
                            img.Width = PowerInkWindow.SWidth() - 0;
                            img.Height = PowerInkWindow.SHeight() - 0;
                        }

                        {
                            // ssratio is the source aspect ratio, hHeight and hWidth are
                            // source-to-screen scale factors, and ratioDif is the percent gap
                            // between ratioScr and the image aspect. If ratioScr were 1.78, a 4:3
                            // image gives about 25, so fitType is 4. A portrait image at 0.75
                            // gives about 58, so fitType is 2. A 3:1 panorama gives about -69, so
                            // fitType is 1.
                            double ssratio = img.Source.Width / img.Source.Height;
                            int fitType = 4;
                            double hHeight = img.Source.Height / PowerInkWindow.SHeight();
                            double hWidth = img.Source.Width / PowerInkWindow.SWidth();
                            double ratioDif = ((PowerInkWindow.ratioScr - ssratio) / PowerInkWindow.ratioScr) * 100;
                            if (nStretch != 0)
                            {
                                // No case handles 5, so a nonzero nStretch always ends in the
                                // default branch at screen size.
                                fitType = 5;
                            }
                            else if (45 < ratioDif)
                            {
                                fitType = 2; //Height First
                            }
                            else if (ratioDif < -45)
                            {
                                fitType = 1; // Width First
                            }
                            else
                            {
                                fitType = 4; // no fitType
                            }
                            switch (fitType)
                            {
                                case 1:
                                    // A very wide source keeps the screen height and widens the
                                    // canvas. For example, a 4000×1000 source on a 1920×1080
                                    // screen gives hHeight ≈ 0.926, so the canvas and image become
                                    // 4320 × 1080.
                                    if (img.Source.Width >= PowerInkWindow.SWidth() * 1.9)
                                    {
                                        curCanvas.Width = (img.Source.Width) / hHeight;
                                        img.Width = curCanvas.Width;
                                        curCanvas.Height = PowerInkWindow.SHeight();
                                        img.Height = curCanvas.Height;
                                        break;
                                    }

                                    // enter width 
                                    curCanvas.Width = PowerInkWindow.SWidth();
                                    // The image height is taken from the scaled source before the
                                    // canvas height is put back to SHeight. For example, a
                                    // 3000×800 source on a 1920-wide screen gives hWidth 1.5625,
                                    // so the image is 1920 × 512 on a 1920 × 1080 canvas.
                                    img.Width = curCanvas.Width;
                                    curCanvas.Height = (img.Source.Height) / hWidth;
                                    img.Height = curCanvas.Height;
                                    curCanvas.Height = PowerInkWindow.SHeight();
                                    fitType = 4;
                                    break;
                                case 2:
                                    // A very tall source keeps the screen width and lengthens the
                                    // canvas. For example, a 1000×3000 source on 1920×1080 gives
                                    // hWidth ≈ 0.521, so the canvas and image become 1920 × 5760.
                                    if (img.Source.Height >= PowerInkWindow.SHeight() * 1.9)
                                    {
                                        curCanvas.Width = PowerInkWindow.SWidth();
                                        img.Width = curCanvas.Width;
                                        curCanvas.Height = (img.Source.Height) / hWidth;
                                        img.Height = curCanvas.Height;
                                        break;
                                    }
                                    // Otherwise the source is fitted to screen height. For
                                    // example, a 600×1000 source gives hHeight ≈ 0.926, so the
                                    // result is 648 × 1080.
                                    curCanvas.Width = (img.Source.Width) / hHeight;
                                    img.Width = curCanvas.Width;
                                    curCanvas.Height = PowerInkWindow.SHeight();
                                    img.Height = curCanvas.Height;
                                    break;
                                case 3:
                                    // Canvas and image take the source's own dimensions one to
                                    // one.
                                    curCanvas.Width = img.Source.Width;
                                    curCanvas.Height = img.Source.Height;
                                    img.Width = curCanvas.Width;
                                    img.Height = curCanvas.Height;
                                    break;

                                case 4:
                                default:
                                    // Canvas and image both take the screen size. With nStretch 0
                                    // the Fill stretch distorts the image to match.
                                    curCanvas.Width = PowerInkWindow.SWidth();
                                    img.Width = curCanvas.Width;
                                    curCanvas.Height = PowerInkWindow.SHeight();
                                    img.Height = curCanvas.Height;
                                    break;
                            }
                        }
                    }

                    // Raises the change notification so anything bound to PageCount re-reads it.
                    NotifyPropertyChanged("PageCount");
                }
                catch (Exception e)
                {
                    if (p != null) p = PowerInkWindow.gifPlay_Program_Kill(p);
                    PowerInkWindow.bSplashNotNeed = true;
                    // After this report the finally block still runs and kills the animation again
                    // if p is non-null.
                    office2XpsErrorProcess(e.Message);
                }
            }
            catch (Exception e)
            {
                // Catches failures outside the image work, such as the MainWindow cast throwing
                // when the main window is not a PowerInkWindow.
                if (p != null) p = PowerInkWindow.gifPlay_Program_Kill(p);
                PowerInkWindow.bSplashNotNeed = true;
                office2XpsErrorProcess(e.Message);
            }
            finally
            {
                // On success this is the only place the animation is stopped and bSplashNotNeed is
                // set.
                if (p != null) p = PowerInkWindow.gifPlay_Program_Kill(p);
                PowerInkWindow.bSplashNotNeed = true;
            }
        }

        /// <summary>
        /// Records where CurSli sits, calls ImportImage, and then moves whatever CurSli is after
        /// that call to the slot just after the earlier position. It finishes by scrolling that
        /// slide into view.
        /// </summary>
        public void InsertImage(string sPath, int p)
        {
            PowerInkWindow mWnd = (PowerInkWindow)System.Windows.Application.Current.MainWindow;

            WrapPanel panel = this.scrollview.Content as WrapPanel;
            int mIndex = -1;
            mIndex = panel.Children.IndexOf(mWnd.CurSli);
            ImportImage(sPath, p, -1, 0);
            int nIndex = panel.Children.IndexOf(mWnd.CurSli);

            // An index of -1, 0 or 1 leaves the order alone and also skips BringIntoView.
            if (nIndex <= 1) return;

            // When CurSli was not in the panel before the import, no move happens, but the slide
            // is still brought into view.
            if (mIndex >= 0)
            {
                //current slide index
                panel.Children.Remove(mWnd.CurSli);
                // The index is counted after Remove. For example, if the old slide was at 2 and
                // the new CurSli at 5, removing it leaves slot 2 in place, and inserting at 3 puts
                // the new slide right after it.
                panel.Children.Insert(mIndex + 1, mWnd.CurSli);
            }
            mWnd.CurSli.BringIntoView();
        }

        /// <summary>
        /// Builds a new page from the image without touching the live canvas. It returns
        /// m_selectedPageHolder, so when the import fails the caller gets whichever page was
        /// selected before.
        /// </summary>
        public PageHolder ImportImageNoMove(string docPath, int nStretch)
        {
            try
            {
                IsCombineDocument = false;
                PowerInkWindow mWnd = (PowerInkWindow)System.Windows.Application.Current.MainWindow;

                try
                {
                    BitmapImage imageSourceBase = new BitmapImage(new Uri(docPath));

                    System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                    img.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.CT_IMAGE, img, docPath);
                    System.Windows.Controls.Panel.SetZIndex(img, 0);
                    img.Source = imageSourceBase;

                    if (nStretch == 0)
                        img.Stretch = Stretch.Fill;
                    else
                        img.Stretch = Stretch.None;

                    TransformGroup tGroup = new TransformGroup();
                    tGroup.Children.Add(new RotateTransform(0));
                    tGroup.Children.Add(new ScaleTransform(1, 1));
                    tGroup.Children.Add(new TranslateTransform(0, 0));
                    tGroup.Children.Add(new MatrixTransform());

                    img.RenderTransform = tGroup;
                    img.RenderTransformOrigin = new Point(0.5, 0.5);
                    img.IsHitTestVisible = false;

                    if (IsCombineDocument)
                    {
                        ((TranslateTransform)tGroup.Children[2]).X = 10;
                        ((TranslateTransform)tGroup.Children[2]).Y = 10 + PowerInkWindow.SHeight() * xpsPageIndex;

                        img.Width = PowerInkWindow.SWidth() - 20;
                        img.Height = PowerInkWindow.SHeight() - 20;

                        if (IsBackgroundOpacity)
                        {
                            var brush = new SolidColorBrush();
                            brush.Opacity = 0;
                            mWnd.canvas.Background = brush;
                        }
                        else
                        {
                            mWnd.canvas.Background = Brushes.White;
                        }
                        mWnd.canvas.Children.Insert(0, img);

                        mWnd.canvas.Height = PowerInkWindow.SHeight() * (xpsPageIndex + 1);
                    }
                    else
                    {
                        // This canvas is never shown. Only its serialized XAML is stored in the
                        // page.
                        PowerInkCanvas cvsContent = new PowerInkCanvas();
                        cvsContent.Width = PowerInkWindow.SWidth();
                        cvsContent.Height = PowerInkWindow.SHeight();

                        if (IsBackgroundOpacity)
                        {
                            var brush = new SolidColorBrush();
                            brush.Opacity = 0;
                            cvsContent.Background = brush;
                        }
                        else
                        {
                            cvsContent.Background = Brushes.White;
                        }

                        cvsContent.Children.Add(img);
                        InkCanvas.SetLeft(img, 0);

                        if (nStretch == 0)
                        {
                            InkCanvas.SetTop(img, 0);
                        }
                        else
                        {
                            double offsetY;
                            // Same offset formula as the replace path, but here the canvas height
                            // is always SHeight.
                            offsetY = (-(cvsContent.Height - nStretch) / 2);
                            offsetY -= nStretch / 3 * (PowerInkWindow.ratioY - 1.0);
                            offsetY = offsetY - (PowerInkWindow.rectOffset * (PowerInkWindow.ratioY - 1.0)) +
                                (PowerInkWindow.rectOffset);
                            if ((int)(PowerInkWindow.ratioY * 100) == 125) // 125%
                                offsetY -= (nStretch * 0.0166666666666666666666666666666667);
                            InkCanvas.SetTop(img, offsetY);
                        }

                        ((TranslateTransform)tGroup.Children[2]).X = 0;
                        ((TranslateTransform)tGroup.Children[2]).Y = 0;

                        // Unlike the replace path, the image box is always screen-sized here,
                        // whatever nStretch is.
                        img.Width = PowerInkWindow.SWidth() - 0;
                        img.Height = PowerInkWindow.SHeight() - 0;

                        // create new page
                        PageHolder ph = new PageHolder();
                        ph.CreateTime = DateTime.Now;
                        ph.Margin = new Thickness(1);
                        // The page keeps a XAML string instead of the canvas object, so a page's
                        // content is recreated from this text.
                        ph.XamlCanvas = System.Windows.Markup.XamlWriter.Save(cvsContent);
                        ph.IconPath = MakePageIcon(docPath, 400, 225, ph.IconPath);
                        ph.ImgWidth = imageSourceBase.Width;
                        ph.ImgHeight = imageSourceBase.Height;
                        ph.strImgPath = docPath;
                        WrapPanel panel = (WrapPanel)scrollview.Content;
                        // The page goes right after the pivot. A missing pivot or an index from
                        // getIndex outside the panel appends it at the end instead.
                        if (PowerInkWindow.Instance.PivotSli != null)
                        {
                            int idx = getIndex(PowerInkWindow.Instance.PivotSli);
                            if (-1 < idx && idx < panel.Children.Count)
                            {
                                panel.Children.Insert(idx + 1, ph);
                            }
                            else
                            {
                                panel.Children.Add(ph);
                            }
                        }
                        else
                        {
                            panel.Children.Add(ph);
                        }
                        // Moving the pivot keeps imports in sequence: importing A, B, C after P
                        // gives P, A, B, C rather than P, C, B, A.
                        PowerInkWindow.Instance.PivotSli = ph;
                        // These handlers let the page react to mouse clicks like the other pages
                        // in the panel.
                        ph.MouseLeftButtonDown += sli_MouseLeftButtonDown;
                        ph.MouseLeftButtonUp += sli_MouseLeftButtonUp;
                        this.m_selectedPageHolder = ph;
                    }
                    NotifyPropertyChanged("PageCount");
                }
                catch (Exception e)
                {
                    office2XpsErrorProcess(e.Message);
                }

                // Runs after both success and a reported failure. The zoom call time is stamped
                // before zoomViewInit is called.
                mWnd.canvasInkPresenterSizeSync();
                mWnd.ZoomViewCallTime = CNativeWIN32.TickMillis();
                mWnd.zoomViewInit(false);
            }
            catch (Exception e)
            {
                office2XpsErrorProcess(e.Message);
            }
            return this.m_selectedPageHolder;

        }

        /// <summary>
        /// Builds a new page with the image scaled to screen width at its own aspect ratio. The
        /// page canvas grows taller when the scaled content needs more than one screen height.
        /// </summary>
        public PageHolder ImportImageNoMove2(string docPath, double zoomRatio)
        {
            try
            {
                IsCombineDocument = false;
                PowerInkWindow mWnd = (PowerInkWindow)System.Windows.Application.Current.MainWindow;

                try
                {

                    BitmapImage imageSourceBase = new BitmapImage(new Uri(docPath));

                    System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                    img.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.CT_IMAGE, img, docPath);
                    System.Windows.Controls.Panel.SetZIndex(img, 0);
                    img.Source = imageSourceBase;
                    img.Stretch = Stretch.Fill;

                    TransformGroup tGroup = new TransformGroup();
                    tGroup.Children.Add(new RotateTransform(0));
                    tGroup.Children.Add(new ScaleTransform(1, 1));
                    tGroup.Children.Add(new TranslateTransform(0, 0));
                    tGroup.Children.Add(new MatrixTransform());

                    img.RenderTransform = tGroup;
                    img.RenderTransformOrigin = new Point(0.5, 0.5);
                    img.IsHitTestVisible = false;

                    PowerInkCanvas cvsContent = new PowerInkCanvas();
                    cvsContent.Width = PowerInkWindow.SWidth();
                    cvsContent.Height = PowerInkWindow.SHeight();

                    // adj content canvas height
                    double contentHeight = imageSourceBase.Height / pdfZoomScale * zoomRatio;
                    // The canvas only ever grows from SHeight and is never made shorter than one
                    // screen.
                    if (cvsContent.Height < contentHeight)
                    {
                        cvsContent.Height = contentHeight;
                    }

                    if (IsBackgroundOpacity)
                    {
                        var brush = new SolidColorBrush();
                        brush.Opacity = 0;
                        cvsContent.Background = brush;
                    }
                    else
                    {
                        cvsContent.Background = Brushes.White;
                    }

                    cvsContent.Children.Add(img);
                    InkCanvas.SetLeft(img, 0);
                    InkCanvas.SetTop(img, 0);

                    ((TranslateTransform)tGroup.Children[2]).X = 0;
                    ((TranslateTransform)tGroup.Children[2]).Y = 0;

                    // With imgZoomRatio 1 the image spans the screen width, and the centring
                    // offset (SWidth - imgWidth) / 2 works out to 0.
                    double imgZoomRatio = 1;
                    double imgWidth = PowerInkWindow.SWidth() * imgZoomRatio;
                    img.Width = imgWidth;
                    // Height follows the pixel aspect ratio. For example, a 2550×3300 pixel source
                    // at width 1920 gives about 2484.7.
                    img.Height = imageSourceBase.PixelHeight * imgWidth / imageSourceBase.PixelWidth;
                    InkCanvas.SetLeft(img, (PowerInkWindow.SWidth() - imgWidth) /2);

                    // create new page
                    PageHolder ph = new PageHolder();
                    ph.CreateTime = DateTime.Now;
                    ph.Margin = new Thickness(1);
                    ph.XamlCanvas = System.Windows.Markup.XamlWriter.Save(cvsContent);
                    ph.IconPath = MakePageIcon(docPath, 400, 225, ph.IconPath);
                    ph.ImgWidth = imageSourceBase.Width;
                    ph.ImgHeight = imageSourceBase.Height;
                    ph.strImgPath = docPath;

                    // Same pivot-relative insertion as ImportImageNoMove, with PivotSli advanced
                    // to the new page afterwards.
                    WrapPanel panel = (WrapPanel)scrollview.Content;
                    if (PowerInkWindow.Instance.PivotSli != null)
                    {
                        int idx = getIndex(PowerInkWindow.Instance.PivotSli);
                        if (-1 < idx && idx < panel.Children.Count)
                        {
                            panel.Children.Insert(idx + 1, ph);
                        }
                        else
                        {
                            panel.Children.Add(ph);
                        }
                    }
                    else
                    {
                        panel.Children.Add(ph);
                    }
                    PowerInkWindow.Instance.PivotSli = ph;
                    ph.MouseLeftButtonDown += sli_MouseLeftButtonDown;
                    ph.MouseLeftButtonUp += sli_MouseLeftButtonUp;
                    this.m_selectedPageHolder = ph;
                    NotifyPropertyChanged("PageCount");
                }
                catch (Exception e)
                {
                    office2XpsErrorProcess(e.Message);
                }
                // Runs whether or not the page was created, as in ImportImageNoMove.
                mWnd.canvasInkPresenterSizeSync();
                mWnd.ZoomViewCallTime = CNativeWIN32.TickMillis();
                mWnd.zoomViewInit(false);
            }
            catch (Exception e)
            {
                office2XpsErrorProcess(e.Message);
            }
            return this.m_selectedPageHolder;
        }

        /// <summary>
        /// Lets the user pick a PowerPoint file and passes its path to ImportPptToXps. Any
        /// exception is shown in a message box, and the popup is made visible at the end either
        /// way.
        /// </summary>
        private void btnAddPpt_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openDlg = new System.Windows.Forms.OpenFileDialog();
            openDlg.DefaultExt = "*.ppt";
            openDlg.Filter = "PowerPoint File|*.ppt;*.pptm;*.pps;*.pptx;*.ppsx|All Files (*.*)|*.*";
            try
            {
                if (openDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    ImportPptToXps(openDlg.FileName);
            }
            catch (Exception exc)
            {
                Utils.MessageBoxShow("File Open Error : " + exc.Message);
            }
            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Converts a Word file to XPS through Office interop. It optionally asks for page options
        /// first, exports the whole document into the Office work folder, and opens the resulting
        /// XPS. It then sets the page range fields and starts the timer that processes the pages.
        /// </summary>
        private void ImportWordPdfToXps(string docPath)
        {
            if (!Cmd.useFirstDoc)
            {
                windowOpenDocSel docSel = new windowOpenDocSel(this);
                windowOpenDocSel.CurrentInstance = docSel;
                // ShowDialog returns bool?. GetValueOrDefault treats a null result as false, so
                // closing the dialog without a choice cancels the import.
                if (!docSel.ShowDialog().GetValueOrDefault())
                {
                    docSel = null;

                    System.Action forcus = () =>
                    {
                        PowerInkWindow.Instance.canvas.InvalidateVisual();
                    };

                    // Dispatcher.Invoke runs the redraw synchronously before returning.
                    PowerInkWindow.Instance.Dispatcher.Invoke(forcus, null);
                    return;
                }
                // The scale-fix mode is cleared before the dialog's settings go to
                // PrintPageSetting.
                RegiHelperSrc.Instance.isScaleFixMode = false;
                PrintPageSetting(docSel);
                docSel = null;
            }
            else
            {
                IsCombineDocument = false;
            }

            Process p = null;
            p = PowerInkWindow.playAniGif(p);
            _Application app = null;
            try
            {
                string workPath = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder + Utils.SEPA + "Office";
                // Creates the Office work folder on first use so the export has a target
                // directory.
                if (!Directory.Exists(workPath)) Directory.CreateDirectory(workPath);

                // baseName is the file name without its extension and with dots removed. For
                // example, a path ending in report.v2.docx yields reportv2. A name with no dot
                // gives a negative length, so Substring throws, and the general catch below
                // absorbs it without a message.
                int ext = docPath.LastIndexOf('.');
                int pos1 = docPath.LastIndexOf(Utils.SEPA);
                DateTime now = DateTime.Now;
                // Tick-based naming gives each conversion its own doc_<ticks>.xps file.
                baseTime = String.Format("{0}", now.Ticks);
                baseName = docPath.Substring(pos1 + 1, ext - pos1 - 1).Replace(".", "");
                string xpsPath = String.Format("{0}" + Utils.SEPA + "{1}_{2}.xps", workPath, "doc", baseTime);
                // app is kept in a variable so the finally block can quit Word if anything fails
                // before it is set to null.
                app = new Microsoft.Office.Interop.Word.ApplicationClass();
                object fileName = docPath;
                object optional = Type.Missing;
                object readOnly = false;

                try
                {
                    // Minimizing can fail on some Word states. Failure is ignored because it does
                    // not affect the export.
                    app.WindowState = WdWindowState.wdWindowStateMinimize;
                }
                catch (Exception) { }
                // Interop Open takes every argument by ref. Type.Missing fills the optional ones.
                Document doc = app.Documents.Open(
                    ref fileName, ref optional, ref readOnly, ref optional,
                    ref optional, ref optional, ref optional, ref optional,
                    ref optional, ref optional, ref optional, ref optional,
                    ref optional, ref optional, ref optional, ref optional
                    );

                if (doc != null)
                {
                    string exptPath = xpsPath;
                    WdExportFormat expFormat = WdExportFormat.wdExportFormatXPS;
                    bool expOptRDIfaceObjs = false;
                    WdExportOptimizeFor expOptSize = WdExportOptimizeFor.wdExportOptimizeForPrint;
                    WdExportRange expRange = WdExportRange.wdExportAllDocument;
                    int expFrom = (int)WdExportItem.wdExportDocumentContent;
                    int expTo = (int)WdExportItem.wdExportDocumentContent;
                    WdExportItem expItem = WdExportItem.wdExportDocumentContent;
                    bool expIncl = true;
                    bool expRotTabSpd = true;
                    WdExportCreateBookmarks expCrtBkmk = WdExportCreateBookmarks.wdExportCreateWordBookmarks;

                    bool expTxtBkmk = true;
                    bool expTxtCrtWTag = true;
                    bool expTxtFilter = false;

                    // Exports the full document content to XPS at xpsPath.
                    doc.ExportAsFixedFormat(
                        exptPath, expFormat, expOptRDIfaceObjs,
                        expOptSize, expRange, expFrom, expTo, expItem,
                        expIncl, expRotTabSpd, expCrtBkmk,
                        expTxtBkmk, expTxtCrtWTag, expTxtFilter, ref optional);

                    object saveChanges = false;
                    // Closes without saving, so the source document is not modified.
                    doc.Close(ref saveChanges, ref optional, ref optional);
                }

                object exitVal = false;
                // app is nulled right after Quit so the finally block does not quit Word a second
                // time.
                app.Quit(ref exitVal, ref optional, ref optional);
                app = null;

                // When xpsTimerIsNullWaitWhile returns false, the import stops before the XPS is
                // opened. The finally block still kills the animation.
                if (!xpsTimerIsNullWaitWhile())
                    return;

                xpsFilePath = xpsPath;
                // The XPS is opened read-only and kept in xpsDoc for the timer to read.
                xpsDoc = new XpsDocument(xpsFilePath, System.IO.FileAccess.Read);
                bool isConvertXpsOK = false;
                // Parse failures are swallowed. isConvertXpsOK then stays false and the page count
                // falls back to 1.
                try
                {
                    this.docSeq = xpsDoc.GetFixedDocumentSequence();
                    isConvertXpsOK = true;
                }
                catch (System.UriFormatException xe)
                {
                }
                catch (System.Windows.Markup.XamlParseException xx)
                {
                }
                catch (Exception ex) { }

                ext = xpsFilePath.LastIndexOf('.');
                pos1 = xpsFilePath.LastIndexOf(Utils.SEPA);
                now = DateTime.Now;
                baseTime = String.Format("{0}", now.Ticks);
                // baseName now comes from the XPS file, giving doc_<ticks>.
                baseName = xpsFilePath.Substring(pos1 + 1, ext - pos1 - 1);

                // For a partial range, PartFrom 3 and PartTo 5 give xpsPageIndex 1 and
                // xpsPageCount 5. A full import uses index -1 with the paginator's page count.
                if (IsPdfPart)
                {
                    xpsPageCount = PartTo;
                    xpsPageIndex = PartFrom - 2;
                }
                else
                {
                    PartFrom = 1;
                    if (isConvertXpsOK)
                        xpsPageCount = this.docSeq.DocumentPaginator.PageCount;
                    else
                        xpsPageCount = 1; // printing to image file
                    xpsPageIndex = -1;
                }
                DispatcherTimer xpsTimer = new DispatcherTimer();
                xpsTimer.Interval = TimeSpan.FromMilliseconds(100);
                // The current slide becomes the pivot, which the page-insertion code in this class
                // places new pages after.
                PowerInkWindow.Instance.PivotSli = PowerInkWindow.Instance.CurSli;
                // The flag is cleared before Start, so it already reads false when the first tick
                // fires.
                xpsTimer_is_null = false;
                xpsTimer.Tick += xpsTimer_Tick;
                xpsTimer.Start();
            }
            catch (System.Runtime.InteropServices.COMException exc)
            {
                // A COMException covers Word failing to start, open or export. Its message is
                // reported to the user.
                if (p != null) p = PowerInkWindow.gifPlay_Program_Kill(p);
                PowerInkWindow.bSplashNotNeed = true;
                office2XpsErrorProcess(exc.Message);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Word is quit when opening or exporting failed, so no hidden Word is left running.
                if (app != null)
                {
                    object exitVal = false, optional = Type.Missing;
                    try { app.Quit(ref exitVal, ref optional, ref optional); } catch (Exception) { }
                }
                // Kills the animation and sets bSplashNotNeed on every exit path, including the
                // early return.
                if (p != null) p = PowerInkWindow.gifPlay_Program_Kill(p);
                PowerInkWindow.bSplashNotNeed = true;
            }
        }

        /// <summary>
        /// Hides the popup while the file dialog and import run, and shows it again afterwards even
        /// when an error was caught.
        /// </summary>
        private void btnAddWord_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            System.Windows.Forms.OpenFileDialog openDlg = new System.Windows.Forms.OpenFileDialog();
            openDlg.DefaultExt = "*.doc";
            openDlg.Filter = "MS DOC File|*.doc;*.docx|All Files (*.*)|*.*";
            try
            {
                if (openDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    ImportWordPdfToXps(openDlg.FileName);
            }
            catch (Exception exc)
            {
                // Reaches only errors raised outside ImportWordPdfToXps's own try, such as from
                // the selection dialog or PrintPageSetting.
                Utils.MessageBoxShow("File Open Error : " + exc.Message);
            }
            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Event that subscribers attach to through the EventSaveCanvasAfterProcess delegate type.
        /// </summary>
        public event EventSaveCanvasAfterProcess SaveCanvasAfterProcess;
    }
}

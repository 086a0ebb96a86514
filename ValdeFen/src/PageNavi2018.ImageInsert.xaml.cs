/*
 * Brings image files into the page navigator and onto the ink canvas. isBigFile may copy the file
 * to a temp name built from an MD5 of its path. Unless isPenHub is set, it also shrinks images
 * over a quality-dependent size limit with a bundled ffmpeg.exe and caches the resulting JPEG, and
 * it rewrites the caller's path through ref. ImportImageForReplace swaps the background image of
 * the live canvas and resizes that canvas by aspect ratio. ImportImageNoMove and
 * ImportImageNoMove2 build a separate canvas, serialize it into a new PageHolder placed after
 * PowerInkWindow.Instance.PivotSli, and make that holder both the new pivot and the selection.
 * Exceptions in these import methods are routed to office2XpsErrorProcess instead of escaping to
 * the caller.
 */
using PenTouchCommon;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

namespace ValdeFen
{
    public partial class PageNavi2018 : UserControl, INotifyPropertyChanged, IPageNaviPopup
    {
        /// <summary>
        /// Returns a BitmapImage for docPath and may point docPath at a different file: a temp
        /// copy, a downscaled JPEG, or both in turn. Callers must use the updated path afterwards,
        /// not the one they passed in.
        /// </summary>
        public BitmapImage isBigFile(ref string docPath , bool isPenHub = false)
        {
            // Only paths for which Utils.IsContainHangul is true are copied; every other path is
            // loaded where it is.
            if (Utils.IsContainHangul(docPath))
            {
                FileInfo file = new FileInfo(docPath);
                string tmpPath = Path.Combine(PowerInkConfig.DataRootPath, "tmp");
                string tmpTEMP = Path.GetTempPath();
                string basicPath = @"C:\Windows\Temp";
                string temp;
                // Picks the temp folder in order: DataRootPath\tmp, then the system temp path,
                // then a fixed Windows temp folder. Each fallback is used only when the folder
                // before it also fails the same path check.
                if (Utils.IsContainHangul(tmpPath))
                {
                    if (Utils.IsContainHangul(tmpTEMP))
                    {
                        temp = basicPath;
                    }
                    else
                    {
                        temp = tmpTEMP;
                    }
                }
                else//<== 정상
                {
                    temp = tmpPath;
                }

                if (!Directory.Exists(temp))
                    Directory.CreateDirectory(temp);

                // The copy's name is the lowercased MD5 of the original path plus its extension,
                // so one source path always maps to one copy. An existing copy is reused as is and
                // is not refreshed if the source file later changes.
                temp = Path.Combine(temp, "imgsrc" + CNativeWIN32.GetMD5(docPath).ToLower() + file.Extension);
                
                // Both branches point docPath at the copy; only the first one pays for the copy
                // itself.
                if (!File.Exists(temp))
                {
                    file.CopyTo(temp);
                    docPath = temp;
                }
                else
                {
                    docPath = temp;
                }
            }
            
            // Its PixelWidth and PixelHeight decide below whether the image needs shrinking.
            BitmapImage bImg = new BitmapImage(new Uri(docPath));
            // Limit from DocConvertQuility789Pro: above 8 gives 4000; 8 gives 4000 when the screen
            // is at least 1920 wide, else 2000; 7 gives 4000 only when the screen is wider than
            // 1920; any other value gives 1000. At a width of exactly 1920, setting 8 yields 4000
            // but setting 7 yields 2000.
            float MaxSize = 2000; //<== default 최대 HD 
            if (8 < RegiHelperSrc.Instance.DocConvertQuility789Pro) MaxSize = 4000;  //<== 8 울트라HD
            else if (8 == RegiHelperSrc.Instance.DocConvertQuility789Pro)
            {
                System.Drawing.Rectangle rect = PowerInkWindow.Instance.CurrentScreen.Bounds;
                MaxSize = (rect.Width < 1920) ? 2000 : 4000;
            }
            else if (7 == RegiHelperSrc.Instance.DocConvertQuility789Pro) MaxSize =
                    (PowerInkWindow.Instance.CurrentScreen.Bounds.Width <= 1920) ? 2000 : 4000;
            else MaxSize = 1000; //<== 오류방지

            // With isPenHub set, no resizing happens and the image comes back at its original
            // size.
            if (!isPenHub)
            {
                // Resizing starts when either side alone exceeds the limit.
                if (MaxSize < bImg.PixelWidth || MaxSize < bImg.PixelHeight)
                {
                    string strFFMpgEXE = App.DIR_PUBLIC_APP_CERTIFICATION + Utils.SEPA + "Effect" + Utils.SEPA + "ffmpeg.exe";
                    // ffmpeg.exe is written out from the embedded resource only when it is
                    // missing, so later calls reuse the extracted file.
                    if (!File.Exists(strFFMpgEXE))
                    {
                        using (Stream resourceStream = new MemoryStream(Properties.Resources.ffmpeg))
                        {
                            if (resourceStream != null)
                            {
                                BinaryReader br = new BinaryReader(resourceStream);
                                FileStream fs = new FileStream(strFFMpgEXE, FileMode.Create);
                                BinaryWriter bw = new BinaryWriter(fs);
                                byte[] ba = new byte[resourceStream.Length];
                                resourceStream.Read(ba, 0, ba.Length);
                                bw.Write(ba);
                                br.Close();
                                bw.Close();
                                resourceStream.Close();
                            }
                        }
                    }
                    // The smaller of the two ratios is used so that both sides fit within MaxSize
                    // and the aspect ratio is kept. Example: 6000x3000 with MaxSize 2000 gives fw
                    // 0.333 and fh 0.667, so ft is 0.333 and the output is 2000x1000.
                    float fw = 1;
                    float fh = 1;
                    float ft = 1;
                    fw = MaxSize / bImg.PixelWidth;
                    fh = MaxSize / bImg.PixelHeight;
                    ft = fw < fh ? fw : fh;

                    int nw = 33;
                    int nh = 33;
                    nw = Convert.ToInt32(bImg.PixelWidth * ft);
                    nh = Convert.ToInt32(bImg.PixelHeight * ft);
                    // Keeps a very thin image from getting a zero side. Example: 8000x2 with
                    // MaxSize 2000 gives ft 0.25, and the height of 0.5 rounds to 0 under
                    // Convert.ToInt32's round-half-to-even, so it is clamped to 1.
                    if (nw < 1) nw = 1;
                    if (nh < 1) nh = 1;
                    string strNewPath = docPath + ".jpg";
                    // The resized JPEG lives under PageDocuFileSubFolder. Its name is the MD5 of
                    // the current docPath, which may already be the temp copy, so each source maps
                    // to one cached file and ffmpeg runs only when that file is missing.
                    string tmpProductPath = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder;
                    if (!Directory.Exists(tmpProductPath))
                        Directory.CreateDirectory(tmpProductPath);
                    strNewPath = tmpProductPath + Utils.SEPA + "imgbig" + CNativeWIN32.GetMD5(docPath).ToLower() + ".jpg";

                    if (!File.Exists(strNewPath))
                    {
                        // ffmpeg runs with no window, taking -i for the input and -s WxH for the
                        // target size. WaitForExit blocks the calling thread until the conversion
                        // finishes.
                        Process processBigChange = new Process();
                        ProcessStartInfo psiBigChange = new ProcessStartInfo();
                        psiBigChange.WindowStyle = ProcessWindowStyle.Hidden;
                        FileInfo tempFile = new FileInfo(strFFMpgEXE);
                        psiBigChange.WorkingDirectory = tempFile.DirectoryName;
                        psiBigChange.FileName = strFFMpgEXE;
                        psiBigChange.UseShellExecute = false;
                        psiBigChange.Arguments = " -i \"" + docPath + "\" -s " + nw + "x" + nh + " \"" + strNewPath + "\"";
                        processBigChange.StartInfo = psiBigChange;
                        processBigChange.Start();
                        processBigChange.WaitForExit();
                        int nWaitCnt = 0;

                        // Polls every 100 ms, at most about 101 times (roughly ten seconds), for
                        // the output to appear, then waits another 100 ms. If it never appears,
                        // bImg stays the full-size image and docPath keeps pointing at the
                        // unresized file.
                        while (!File.Exists(strNewPath))
                        {
                            Thread.Sleep(100);
                            if (100 < nWaitCnt++) break;
                        }
                        Thread.Sleep(100); 

                        if (File.Exists(strNewPath))
                        {
                            bImg = new BitmapImage(new Uri(strNewPath));
                            docPath = strNewPath;
                        }
                    }
                    else
                    {
                        // A cached JPEG from an earlier call is loaded directly, and docPath is
                        // redirected to it.
                        bImg = new BitmapImage(new Uri(strNewPath));
                        docPath = strNewPath;
                    }
                }
            }

            return bImg;
        }

        /// <summary>
        /// Linear search by reference among the WrapPanel children held in scrollview. Returns -1
        /// when the holder is not there. The cast throws if scrollview.Content is not a WrapPanel.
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

        /// <summary>
        /// Puts the image on the live canvas in place of the current page background. An nStretch
        /// of 0 stretches the image to the sizes set below. A non-zero nStretch draws it at native
        /// size and is also used as a height in the vertical offset calculation.
        /// </summary>
        public void ImportImageForReplace(String docPath, int nStretch)
        {
            Process processGif = null;
            // The process returned here is killed in the finally block. That block also sets
            // bSplashNotNeed on every exit path, whether or not an error occurs.
            processGif = PowerInkWindow.playAniGif(processGif);

            try//<== 과도한 메모리 사용으로 변경
            {
                IsCombineDocument = false;
                PowerInkWindow pWindow = (PowerInkWindow)System.Windows.Application.Current.MainWindow;

                //[GP] --------------------------------------------------------------
                //[GP] Utils.GetPreviewImage 함수를 이용하여 썸네일을 생성하지 않고,
                //[GP] UI BitmapImage객체 생성자에 파일위치만을 전달하여, 마소에게 
                //[GP] 이미지를 확보해 주도록 함.
                try//<== 과도한 메모리 사용으로 변경
                {
                    BitmapImage bImg = new BitmapImage(new Uri(docPath));
                    Image wImg = new Image();
                    // The PAGE tag marks this image as a page background, which the removal loop
                    // of a later replace looks for.
                    wImg.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.PAGE, wImg, docPath);
                    Panel.SetZIndex(wImg, 0);
                    wImg.Source = bImg;
                    // Fill only has an effect once Width and Height are set further down; None
                    // keeps the source's own pixel size.
                    if (nStretch == 0)
                    {
                        wImg.Stretch = Stretch.Fill;
                    }
                    else
                    {
                        wImg.Stretch = Stretch.None;
                    }
                    // Code here and elsewhere reaches the translation through Children[2], so this
                    // order of rotate, scale, translate and matrix must be kept.
                    TransformGroup tg = new TransformGroup();
                    tg.Children.Add(new RotateTransform(0));
                    tg.Children.Add(new ScaleTransform(1, 1));
                    tg.Children.Add(new TranslateTransform(0, 0));
                    tg.Children.Add(new MatrixTransform());
                    wImg.RenderTransform = tg;
                    wImg.RenderTransformOrigin = new Point(0.5, 0.5);
                    // Turning off hit testing lets pointer and ink input pass through the
                    // background to the canvas.
                    wImg.IsHitTestVisible = false;

                    if (IsCombineDocument == true)
                    {
                        ((TranslateTransform)tg.Children[2]).X = 10;     //<== left 고정
                        ((TranslateTransform)tg.Children[2]).Y = 10 + PowerInkWindow.SHeight() * this.xpsPageIndex;  //<== top 

                        wImg.Width = PowerInkWindow.SWidth() - 20;
                        wImg.Height = PowerInkWindow.SHeight() - 20;

                        if (IsBackgroundOpacity == true)
                        {
                            SolidColorBrush trb = new SolidColorBrush();
                            trb.Opacity = 0;
                            pWindow.canvas.Background = trb;
                        }
                        else
                        {
                            pWindow.canvas.Background = Brushes.White;
                        }
                        pWindow.canvas.Children.Insert(0, wImg);

                        pWindow.canvas.Height = PowerInkWindow.SHeight() * (this.xpsPageIndex + 1);
                    }
                    else
                    {
                        PowerInkCanvas newCanvas = PowerInkWindow.Instance.canvas;
                        // Clears old page backgrounds: untagged images and images tagged as PAGE.
                        for (int idx = 0; idx < newCanvas.Children.Count; idx++)
                        {
                            // Removes untagged images and PAGE images. The idx-- after RemoveAt
                            // makes the next pass re-check the element that shifted into the freed
                            // slot. An image whose Tag is not an ItemDesc makes the cast throw,
                            // which lands in the inner catch.
                            if (newCanvas.Children[idx] as Image != null)
                            {
                                if (((Image)newCanvas.Children[idx]).Tag == null || ((ItemDesc)((Image)newCanvas.Children[idx]).Tag).ContentType == ItemDesc.CONTENT_TYPE.PAGE)
                                {
                                    newCanvas.Children.RemoveAt(idx);
                                    idx--;
                                }
                            }
                        }
                        // For nStretch 0 the canvas is sized later by the aspect-ratio switch
                        // instead.
                        if (nStretch != 0)
                        {
                            newCanvas.Width = PowerInkWindow.SWidth();
                            newCanvas.Height = PowerInkWindow.SHeight();
                        }
                        // A brush with zero opacity gives a transparent background; otherwise the
                        // page is white.
                        if (IsBackgroundOpacity == true)
                        {
                            SolidColorBrush trb = new SolidColorBrush();
                            trb.Opacity = 0;
                            newCanvas.Background = trb;
                        }
                        else
                        {
                            newCanvas.Background = Brushes.White;
                        }
                        newCanvas.Children.Add(wImg);
                        InkCanvas.SetLeft(wImg, 0);
                        if (nStretch == 0)
                        {
                            InkCanvas.SetTop(wImg, 0);
                        }
                        else
                        {
                            // Example with canvas height 1080, nStretch 1200 and ratioY 1:
                            // -(1080-1200)/2 gives 60, both ratioY terms are 0, and top ends at 60
                            // + rectOffset. nStretch/3 is integer division.
                            Double top = -(newCanvas.Height - nStretch) / 2;
                            top -= (nStretch / 3) * (PowerInkWindow.ratioY - 1);

                            top = top - (PowerInkWindow.rectOffset * (PowerInkWindow.ratioY - 1)) + PowerInkWindow.rectOffset; //<== 좌,우 여백

                            // The cast truncates, so only ratioY values that multiply to 125.x
                            // match. 1.25 gives 125, but 1.249 gives 124. At a match with nStretch
                            // 1200, top drops by a further 20.
                            if ((int)(PowerInkWindow.ratioY * 100.0) == 125)
                            {
                                top -= nStretch * 0.016666666666666666;
                            }
                            InkCanvas.SetTop(wImg, top);
                        }
                        ((TranslateTransform)tg.Children[2]).X = 0;     //<== left 고정
                        ((TranslateTransform)tg.Children[2]).Y = 0;  //<== top 

                        if (nStretch != 0)
                        {
                            wImg.Width = PowerInkWindow.SWidth() - 0;
                            wImg.Height = PowerInkWindow.SHeight() - 0;
                        }

                        // ratio is the percentage by which the screen aspect ratioScr exceeds the
                        // image aspect. Example with ratioScr 1.778: a 1000x2000 image (aspect
                        // 0.5) scores about 72 and picks 2; a 4000x1000 image (aspect 4) scores
                        // about -125 and picks 1; scores within ±45 pick 4. wRatio is source
                        // height over screen height and hRatio is source width over screen width.
                        double dImageRatio = wImg.Source.Width / wImg.Source.Height;
                        int iAdjust = 4;
                        double wRatio = wImg.Source.Height / PowerInkWindow.SHeight();
                        double hRatio = wImg.Source.Width / PowerInkWindow.SWidth();
                        double ratio = ((PowerInkWindow.ratioScr - dImageRatio) / PowerInkWindow.ratioScr) * 100;
                        if (nStretch != 0)
                        {
                            // Value 5 matches no case below, so for a non-zero nStretch the canvas
                            // keeps the screen size set earlier.
                            iAdjust = 5;
                        }
                        else if (ratio > 45)
                        {
                            iAdjust = 2;
                        }
                        else if (ratio < -45)
                        {
                            iAdjust = 1;
                        }
                        else
                        {
                            iAdjust = 4;  
                        }
                        switch(iAdjust)
                        {
                            // Image much wider than the screen. Example on a 1920x1080 screen with
                            // a 4000x1000 image: 4000 is at least 3648, and wRatio is 0.926, so
                            // the canvas becomes 4320 wide and 1080 high. Less wide images get the
                            // screen width, an image height scaled by hRatio, and a canvas height
                            // reset to the screen height.
                            case 1:
                                if (wImg.Source.Width >= PowerInkWindow.SWidth() * 1.9)
                                {
                                    newCanvas.Width = wImg.Source.Width / wRatio;
                                    wImg.Width = newCanvas.Width ;
                                    newCanvas.Height = PowerInkWindow.SHeight();
                                    wImg.Height = newCanvas.Height;
                                }
                                else
                                {
                                    newCanvas.Width = PowerInkWindow.SWidth();
                                    wImg.Width = newCanvas.Width;
                                    newCanvas.Height = wImg.Source.Height / hRatio;
                                    wImg.Height = newCanvas.Height;
                                    newCanvas.Height = PowerInkWindow.SHeight();
                                    iAdjust = 4;
                                }
                                break;
                            // Image much taller than the screen. Example on a 1920x1080 screen
                            // with a 1000x3000 image: 3000 is at least 2052, and hRatio is 0.521,
                            // so the canvas stays 1920 wide and grows to 5760 high. Shorter images
                            // are fitted to the screen height, with the width scaled by wRatio.
                            case 2:
                                if (wImg.Source.Height >= PowerInkWindow.SHeight() * 1.9)
                                {
                                    newCanvas.Width = PowerInkWindow.SWidth();
                                    wImg.Width = newCanvas.Width;
                                    newCanvas.Height = wImg.Source.Height / hRatio;
                                    wImg.Height = newCanvas.Height;
                                }
                                else
                                {
                                    newCanvas.Width = wImg.Source.Width / wRatio;
                                    wImg.Width = newCanvas.Width;
                                    newCanvas.Height = PowerInkWindow.SHeight();
                                    wImg.Height = newCanvas.Height;
                                }
                                break;
                            case 3:
                                newCanvas.Width = wImg.Source.Width;
                                newCanvas.Height = wImg.Source.Height;
                                wImg.Width = newCanvas.Width;
                                wImg.Height = newCanvas.Height;
                                break;
                            // Canvas and image both take the screen size, so Fill stretches the
                            // image to it.
                            case 4:
                                newCanvas.Width = PowerInkWindow.SWidth();
                                wImg.Width = newCanvas.Width;
                                newCanvas.Height = PowerInkWindow.SHeight();
                                wImg.Height = newCanvas.Height;
                                break;
                        }
                    }
                    // Tells bindings on PageCount to refresh.
                    NotifyPropertyChanged("PageCount");
                }
                catch (Exception e)
                {
                    if (processGif != null)
                    {
                        processGif = PowerInkWindow.gifPlay_Program_Kill(processGif);
                    }
                    PowerInkWindow.bSplashNotNeed = true;
                    office2XpsErrorProcess(e.Message);
                }
            }
            catch (Exception e)
            {
                if (processGif != null)
                {
                    processGif = PowerInkWindow.gifPlay_Program_Kill(processGif);
                }
                PowerInkWindow.bSplashNotNeed = true;
                office2XpsErrorProcess(e.Message); 
            }
            finally
            {
                if (processGif != null)
                {
                    processGif = PowerInkWindow.gifPlay_Program_Kill(processGif);
                }
                PowerInkWindow.bSplashNotNeed = true;
            }
        }

        /// <summary>
        /// Remembers where CurSli sat, imports the image, then moves whatever CurSli is afterwards
        /// to just after that old index. Example: if CurSli was at 3, it ends up reinserted at
        /// index 4.
        /// </summary>
        public void InsertImage(string sPath, int p)
        {
            PowerInkWindow parentWindow = (PowerInkWindow)System.Windows.Application.Current.MainWindow;
            WrapPanel wp = this.scrollview.Content as WrapPanel;
            int nPosition = -1;
            nPosition = wp.Children.IndexOf(parentWindow.CurSli);

            ImportImage(sPath, p, -1);

            int nCB = wp.Children.IndexOf(parentWindow.CurSli);

            // When the post-import CurSli is at index 0 or 1, or absent, nothing is moved and it
            // is not brought into view.
            if (nCB <= 1) return;

            // If there was no CurSli before the import (-1), the page stays wherever the import
            // placed it.
            if (nPosition >= 0)
            {
                wp.Children.Remove(parentWindow.CurSli);
                wp.Children.Insert(nPosition + 1, parentWindow.CurSli);
            }

            parentWindow.CurSli.BringIntoView();
        }

        /// <summary>
        /// Unlike ImportImageForReplace, this leaves the visible canvas alone. It builds a separate
        /// canvas, stores it in a new PageHolder and returns m_selectedPageHolder. If the import
        /// fails, that is whatever holder was selected before.
        /// </summary>
        public PageHolder ImportImageNoMove(String docPath, int nStretch)
        {
            try
            {
                //<== 과도한 메모리 사용으로 변경
                IsCombineDocument = false;
                PowerInkWindow pWindow = (PowerInkWindow)System.Windows.Application.Current.MainWindow;

                //[GP] --------------------------------------------------------------
                try//<== 과도한 메모리 사용으로 변경
                {
                    //[GP] Utils.GetPreviewImage 함수를 이용하여 썸네일을 생성하지 않고,
                    //[GP] UI BitmapImage객체 생성자에 파일위치만을 전달하여, 마소에게 
                    //[GP] 이미지를 확보해 주도록 함.
                    BitmapImage bImg = new BitmapImage(new Uri(docPath));
                    Image wImg = new Image();
                    wImg.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.PAGE, wImg, docPath);
                    Panel.SetZIndex(wImg, 0);
                    wImg.Source = bImg;
                    if (nStretch == 0)
                    {
                        wImg.Stretch = Stretch.Fill;
                    }
                    else
                    {
                        wImg.Stretch = Stretch.None;
                    }
                    TransformGroup tg = new TransformGroup();
                    tg.Children.Add(new RotateTransform(0));
                    tg.Children.Add(new ScaleTransform(1, 1));
                    tg.Children.Add(new TranslateTransform(0, 0));
                    tg.Children.Add(new MatrixTransform());
                    wImg.RenderTransform = tg;
                    wImg.RenderTransformOrigin = new Point(0.5, 0.5);
                    wImg.IsHitTestVisible = false;

                    if (IsCombineDocument == true)
                    {
                        ((TranslateTransform)tg.Children[2]).X = 10;     //<== left 고정
                        ((TranslateTransform)tg.Children[2]).Y = 10 + PowerInkWindow.SHeight() * this.xpsPageIndex;  //<== top 

                        wImg.Width = PowerInkWindow.SWidth() - 20;
                        wImg.Height = PowerInkWindow.SHeight() - 20;

                        if (IsBackgroundOpacity == true)
                        {
                            SolidColorBrush trb = new SolidColorBrush();
                            trb.Opacity = 0;
                            pWindow.canvas.Background = trb;
                        }
                        else
                        {
                            pWindow.canvas.Background = Brushes.White;
                        }
                        pWindow.canvas.Children.Insert(0, wImg);

                        pWindow.canvas.Height = PowerInkWindow.SHeight() * (this.xpsPageIndex + 1);
                    }
                    else
                    {
                        // The new canvas is always screen-sized; no aspect-ratio adjustment is
                        // applied here.
                        PowerInkCanvas newCanvas = new PowerInkCanvas();
                        newCanvas.Width = PowerInkWindow.SWidth();
                        newCanvas.Height = PowerInkWindow.SHeight();
                        if (IsBackgroundOpacity == true)
                        {
                            SolidColorBrush trb = new SolidColorBrush();
                            trb.Opacity = 0;
                            newCanvas.Background = trb;
                        }
                        else
                        {
                            newCanvas.Background = Brushes.White;
                        }
                        newCanvas.Children.Add(wImg);
                        InkCanvas.SetLeft(wImg, 0);
                        if (nStretch == 0)
                        {
                            InkCanvas.SetTop(wImg, 0);
                        }
                        else
                        {
                            // Same vertical offset formula as in ImportImageForReplace. Example:
                            // with canvas height 1080, nStretch 1200 and ratioY 1, top is 60 +
                            // rectOffset.
                            Double top = -(newCanvas.Height - nStretch) / 2;
                            top -= (nStretch / 3) * (PowerInkWindow.ratioY - 1);

                            top = top - (PowerInkWindow.rectOffset * (PowerInkWindow.ratioY - 1)) + PowerInkWindow.rectOffset; //<== 좌,우 여백

                            if ((int)(PowerInkWindow.ratioY * 100.0) == 125)
                            {
                                top -= nStretch * 0.016666666666666666;
                            }
                            InkCanvas.SetTop(wImg, top);
                        }
                        ((TranslateTransform)tg.Children[2]).X = 0;     //<== left 고정
                        ((TranslateTransform)tg.Children[2]).Y = 0;  //<== top 
                        // Whatever nStretch is, the image box here is always the screen size.
                        wImg.Width = PowerInkWindow.SWidth() - 0;
                        wImg.Height = PowerInkWindow.SHeight() - 0;

                        PageHolder sli = new PageHolder();
                        sli.CreateTime = DateTime.Now;
                        sli.Margin = new Thickness(1, 1, 1, 1);
                        // XamlWriter.Save takes a snapshot of the canvas as it is now; later
                        // changes to newCanvas do not reach the holder.
                        sli.XamlCanvas = XamlWriter.Save(newCanvas);

                        // The page icon is made at 400x225 from the source file, and the holder's
                        // existing IconPath is passed along to MakePageIcon.
                        sli.IconPath = MakePageIcon(docPath, 400, 225, sli.IconPath);
                        sli.ImgWidth = bImg.Width;
                        sli.ImgHeight = bImg.Height;
                        sli.strImgPath = docPath;
                        WrapPanel wp = (WrapPanel)scrollview.Content;
                        // The new page goes right after the pivot, and it is appended when there
                        // is no pivot or the pivot is not in the panel. Because the new page then
                        // becomes the pivot, importing A, B and C after pivot P yields P, A, B, C.
                        if (PowerInkWindow.Instance.PivotSli != null)
                        {
                            int index = getIndex(PowerInkWindow.Instance.PivotSli);
                            if (index > -1 && index < wp.Children.Count)
                            {
                                wp.Children.Insert(index + 1, sli);
                            }
                            else
                            {
                                wp.Children.Add(sli);
                            }
                        }
                        else
                        {
                            wp.Children.Add(sli);
                        }
                        PowerInkWindow.Instance.PivotSli = sli;
                        sli.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                        sli.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);
                        m_selectedPageHolder = sli;
                    }
                    NotifyPropertyChanged("PageCount");
                }
                catch (Exception ex)
                {
                    office2XpsErrorProcess(ex.Message);//빈파일 처리
                }

                // These run even when the inner try failed, because the inner catch absorbs the
                // error.
                pWindow.canvasInkPresenterSizeSync();
                pWindow.ZoomViewCallTime = CNativeWIN32.TickMillis();
                pWindow.zoomViewInit(false);
            }
            catch (Exception ex)
            {
                office2XpsErrorProcess(ex.Message);
            }

            return m_selectedPageHolder;
        }

        /// <summary>
        /// Builds a new page with the image fitted to the screen width and keeping its pixel aspect
        /// ratio. The canvas height can grow according to zoomRatio and pdfZoomScale. Placement,
        /// pivot and selection follow the same rules as ImportImageNoMove.
        /// </summary>
        public PageHolder ImportImageNoMove2(String docPath, double zoomRatio)
        {
            try
            {
                //<== 과도한 메모리 사용으로 변경
                IsCombineDocument = false;
                PowerInkWindow pWindow = (PowerInkWindow)System.Windows.Application.Current.MainWindow;

                //[GP] --------------------------------------------------------------
                try//<== 과도한 메모리 사용으로 변경
                {
                    //[GP] Utils.GetPreviewImage 함수를 이용하여 썸네일을 생성하지 않고,
                    //[GP] UI BitmapImage객체 생성자에 파일위치만을 전달하여, 마소에게 
                    //[GP] 이미지를 확보해 주도록 함.
                    BitmapImage bImg = new BitmapImage(new Uri(docPath));
                    Image wImg = new Image();
                    wImg.Tag = new ItemDesc(ItemDesc.CONTENT_TYPE.PAGE, wImg, docPath);
                    Panel.SetZIndex(wImg, 0);                    
                    wImg.Source = bImg;
                    wImg.Stretch = Stretch.Fill;
                    TransformGroup tg = new TransformGroup();
                    tg.Children.Add(new RotateTransform(0));
                    tg.Children.Add(new ScaleTransform(1, 1));
                    tg.Children.Add(new TranslateTransform(0, 0));
                    tg.Children.Add(new MatrixTransform());
                    wImg.RenderTransform = tg;
                    wImg.RenderTransformOrigin = new Point(0.5, 0.5);
                    wImg.IsHitTestVisible = false;

                    PowerInkCanvas newCanvas = new PowerInkCanvas();
                    newCanvas.Width = PowerInkWindow.SWidth();
                    newCanvas.Height = PowerInkWindow.SHeight();
                    // The canvas grows only when this height exceeds the screen height. Example:
                    // bImg.Height 2000, pdfZoomScale 2 and zoomRatio 1.5 give 1500, which is more
                    // than 1080, so the canvas becomes 1500 high. bImg.Height is in
                    // device-independent units and depends on the image DPI.
                    var height = bImg.Height / this.pdfZoomScale * zoomRatio;
                    if (newCanvas.Height < height)
                    {
                        newCanvas.Height = height;
                    }
                    if (IsBackgroundOpacity == true)
                    {
                        SolidColorBrush trb = new SolidColorBrush();
                        trb.Opacity = 0;
                        newCanvas.Background = trb;
                    }
                    else
                    {
                        newCanvas.Background = Brushes.White;
                    }
                    newCanvas.Children.Add(wImg);
                    InkCanvas.SetLeft(wImg, 0);
                    InkCanvas.SetTop(wImg, 0);

                    ((TranslateTransform)tg.Children[2]).X = 0;     //<== left 고정
                    ((TranslateTransform)tg.Children[2]).Y = 0;  //<== top 

                    // With a factor of 1.0 the width equals the screen width, so the centering
                    // offset (SWidth - width)/2 comes to 0.
                    var adjustingFactor = 1.0;
                    var width = PowerInkWindow.SWidth() * adjustingFactor;
                    wImg.Width = width;
                    // Height comes from the pixel aspect ratio. Example: a 1000x3000-pixel image
                    // at a width of 1920 gets a height of 5760.
                    wImg.Height = bImg.PixelHeight* width / bImg.PixelWidth;
                    InkCanvas.SetLeft(wImg, (PowerInkWindow.SWidth() - width) / 2);

                    PageHolder sli = new PageHolder();
                    sli.CreateTime = DateTime.Now;
                    sli.Margin = new Thickness(1, 1, 1, 1);
                    // Serialized after the image is sized and positioned, so the stored page has
                    // the final layout.
                    sli.XamlCanvas = XamlWriter.Save(newCanvas);

                    sli.IconPath = MakePageIcon(docPath, 400, 225, sli.IconPath);
                    sli.ImgWidth = bImg.Width;
                    sli.ImgHeight = bImg.Height;
                    sli.strImgPath = docPath;
                    WrapPanel wp = (WrapPanel)scrollview.Content;
                    if (PowerInkWindow.Instance.PivotSli != null)
                    {
                        int index = getIndex(PowerInkWindow.Instance.PivotSli);
                        if (index > -1 && index < wp.Children.Count)
                        {
                            wp.Children.Insert(index + 1, sli);
                        }
                        else
                        {
                            wp.Children.Add(sli);
                        }
                    }
                    else
                    {
                        wp.Children.Add(sli);
                    }
                    // The new page becomes the pivot, so the next import lands right after it.
                    PowerInkWindow.Instance.PivotSli = sli;
                    sli.MouseLeftButtonDown += new MouseButtonEventHandler(sli_MouseLeftButtonDown);
                    sli.MouseLeftButtonUp += new MouseButtonEventHandler(sli_MouseLeftButtonUp);
                    m_selectedPageHolder = sli;
                    NotifyPropertyChanged("PageCount");
                }
                catch (Exception ex)
                {
                    office2XpsErrorProcess(ex.Message);//빈파일 처리
                }

                pWindow.canvasInkPresenterSizeSync();
                pWindow.ZoomViewCallTime = CNativeWIN32.TickMillis();
                pWindow.zoomViewInit(false);
            }
            catch (Exception ex)
            {
                office2XpsErrorProcess(ex.Message);
            }

            return m_selectedPageHolder;
        }

        /// <summary>
        /// Opens a WinForms file dialog filtered to presentation extensions and passes the chosen
        /// file to ImportPptToXps. Errors from the dialog or the conversion are shown in a message
        /// box.
        /// </summary>
        private void btnAddPpt_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dlg1 = new System.Windows.Forms.OpenFileDialog();
            dlg1.DefaultExt = "*.ppt";
            dlg1.Filter = "PowerPoint File|*.ppt;*.pptm;*.pps;*.pptx;*.ppsx|All Files (*.*)|*.*";
            try
            {
                if (dlg1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ImportPptToXps(dlg1.FileName);
                }
            }
            catch (Exception ex)
            {
                Utils.MessageBoxShow("File Open Error : " + ex.Message);
            }
            // Runs on every path, including cancel and error, so the navigator is always made
            // visible again.
            this.Visibility = Visibility.Visible;
        }
    }
}

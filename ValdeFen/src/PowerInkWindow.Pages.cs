using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// What the menus, the navigator and the content library do with the pages of the page
    /// explorer: turn pages, put an image or a document on the board, save.
    /// </summary>
    public partial class PowerInkWindow
    {
        private static readonly string[] ImageExtensions = { ".bmp", ".gif", ".jpg", ".jpeg", ".png" };

        /// <summary>The page before the current one (in the page explorer's order), if any.</summary>
        public void PageUp()
        {
            PageHolder page = NeighbourPage(-1);
            if (page != null)
                pageExplorer.GotoPage(page);
        }

        /// <summary>The page after the current one, if any.</summary>
        public void PageDown()
        {
            PageHolder page = NeighbourPage(1);
            if (page != null)
                pageExplorer.GotoPage(page);
        }

        private PageHolder NeighbourPage(int step)
        {
            if (CurSli == null)
                return null;
            Panel panel = CurSli.Parent as Panel;
            if (panel == null)
                return null;
            int index = panel.Children.IndexOf(CurSli) + step;
            if (index < 0 || index >= panel.Children.Count)
                return null;
            return panel.Children[index] as PageHolder;
        }

        /// <summary>Puts the image file on the current page (as the page explorer inserts images).</summary>
        public void InsertImage(string path)
        {
            pageExplorer.InsertImage(path, 0);
        }

        /// <summary>Makes the image file the current page's background.</summary>
        public void ReplaceImage(string path)
        {
            pageExplorer.ReplaceImage(path, 0);
        }

        /// <summary>
        /// The menus' save buttons, by name: the board file (BDF), the current page as JPG, every
        /// page as JPG, or PDF.
        /// </summary>
        public void btnSaveMode_Click(object sender, RoutedEventArgs e)
        {
            flushStrokesAll(null);
            string name = sender is FrameworkElement ? ((FrameworkElement)sender).Name : "";
            if (name.EndsWith("PDF"))
                pageExplorer.ExportToPdf();
            else if (name.EndsWith("JPG1"))
                SaveEditionPageAsJpeg();
            else if (name.EndsWith("JPGAll"))
                pageExplorer.miExportToJpg_Click(sender, e);
            else
                pageExplorer.miSaveAs_Click(sender, e);
        }

        private static readonly string[] SlideShowExtensions = { ".ppt", ".pptx", ".pps", ".ppsx", ".pptm" };

        /// <summary>The slide navigator shown over a running slide show.</summary>
        public pptNaviAniControl pptNaviCtrl;

        /// <summary>The board page's canvas, ink, background and mode while a slide show runs over it (EndSlideShow puts them back).</summary>
        private PowerInkCanvas pptBoardCanvas;
        private StrokeCollection pptBoardStrokes;
        private Brush pptBoardBackground;
        private MYBOARD_MODE pptBoardMode;

        /// <summary>
        /// A document dropped on the presentation button: a PowerPoint file runs as a slide show
        /// with the slide navigator over it, its slides' ink apart from the board page's;
        /// other documents become pages shown in presentation mode.
        /// </summary>
        public void OpenOfficeProxy(string file)
        {
            if (!File.Exists(file))
                return;
            if (Array.IndexOf(SlideShowExtensions, Path.GetExtension(file).ToLowerInvariant()) > -1)
            {
                // One show at a time: a show running ends before another starts.
                if (CPPTMake.Instance != null)
                    EndSlideShow();
                CPPTMake show = CPPTMake.StartSlideShow(file);
                if (show == null)
                    return;
                if (pptNaviCtrl == null)
                {
                    pptNaviCtrl = new pptNaviAniControl();
                    Canvas.SetLeft(pptNaviCtrl, SWidth() / 2);
                    Canvas.SetTop(pptNaviCtrl, SHeight() - 120);
                    pptNaviCtrl.SetBinding(VisibilityProperty, new System.Windows.Data.Binding("pptNaviAniPopup_Visibility") { Source = RegiHelperSrc.Instance });
                    gridFloating.Children.Add(pptNaviCtrl);
                }
                pptNaviCtrl.spinPage.Maximum = show.nMaxPage;
                pptNaviCtrl.spinPage.Value = 1;
                RegiHelperSrc.Instance.pptNaviAniPopup_Visibility = Visibility.Visible;
                if (Fix2TopmostTimer == null)
                {
                    Fix2TopmostTimer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
                    Fix2TopmostTimer.Tick += (s, e) => { Topmost = false; Topmost = true; };
                }
                Fix2TopmostTimer.Start();
                if (pptBoardCanvas == null)
                {
                    pptBoardCanvas = canvas;
                    pptBoardStrokes = canvas.Strokes;
                    pptBoardBackground = canvas.Background;
                    pptBoardMode = CurrentWindowMode;
                }
                canvas.Strokes = new StrokeCollection();
                pptPageStrokes.Clear();
                ToBeWindowMode = MYBOARD_MODE.PRESENTATION;
                bSkipCapture = true;
                cmdbGotoMode_Executed(null, null);
                // The running show is seen through the board; the canvas, nearly clear, still takes the ink.
                Background = Brushes.Transparent;
                canvas.Background = new SolidColorBrush(Color.FromArgb(1, 255, 255, 255));
                return;
            }
            if (pageExplorer.ImportDocFile(new[] { file }, true))
            {
                ToBeWindowMode = MYBOARD_MODE.PRESENTATION;
                bSkipCapture = true;
                cmdbGotoMode_Executed(null, null);
            }
        }

        /// <summary>True while a slide jump typed in the slide navigator runs.</summary>
        public bool bKeyDownPPT;

        /// <summary>Keeps the board above the slide show while it runs (the navigator stops it to give the show the focus).</summary>
        public System.Windows.Threading.DispatcherTimer Fix2TopmostTimer;

        /// <summary>Before the slide show leaves a slide, what was written over it is kept for that slide and the board cleared.</summary>
        public void PPT_screen_save_invoke()
        {
            if (CPPTMake.Instance != null)
                savePPTPageStroke(CPPTMake.Instance.CurrentShowPosition, true);
        }

        /// <summary>The keyboard hook's and the navigator's slide turn: keeps the ink of the slide left and shows the next (step 1) or previous (-1) one.</summary>
        public void TurnSlide(int step)
        {
            try
            {
                int page = CPPTMake.Instance.CurrentShowPosition + step;
                if (page < 1 || page > CPPTMake.Instance.nMaxPage)
                    return;
                PPT_screen_save_invoke();
                CPPTMake.GoToAndFirstAnimation(page);
                if (pptNaviCtrl != null)
                    pptNaviCtrl.spinPage.Value = page;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                EndSlideShow(); // the show has ended: the keys turn the board's pages again
            }
        }

        /// <summary>
        /// The end of a slide show (the navigator's end button, or the show gone): PowerPoint's show
        /// ends, the board no longer keeps itself on top, the navigator hides, and the board page gets
        /// back its own ink and background and the window the mode it had before the show.
        /// </summary>
        public void EndSlideShow()
        {
            CPPTMake.EndSlideShow();
            if (Fix2TopmostTimer != null)
                Fix2TopmostTimer.Stop();
            Topmost = false;
            RegiHelperSrc.Instance.pptNaviAniPopup_Visibility = Visibility.Collapsed;
            if (pptBoardCanvas == null)
                return;
            pptBoardCanvas.Strokes = pptBoardStrokes;
            pptBoardCanvas.Background = pptBoardBackground;
            pptBoardCanvas = null;
            ToBeWindowMode = pptBoardMode;
            bSkipCapture = true;
            cmdbGotoMode_Executed(null, null);
        }

        /// <summary>A content library file opened: images go on the current page, documents become pages.</summary>
        public void fileViewer(object sender, string path)
        {
            if (!File.Exists(path))
                return;
            if (Array.IndexOf(ImageExtensions, Path.GetExtension(path).ToLowerInvariant()) > -1)
                AttachImageInView(path, false);
            else
                pageExplorer.ImportDocFile(new[] { path }, true);
        }
    }
}

using System;
using System.Windows;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace ValdeFen
{
    /// <summary>
    /// A PowerPoint slide show run beside the board (objApp, Instance): started from a
    /// presentation file, jumped to a slide from the slide navigator (pptNaviAniControl), ended.
    /// </summary>
    public partial class CPPTMake
    {
        private readonly PowerPoint.Presentation presentation;

        /// <summary>Whether the slide's first animation had already run before the last jump.</summary>
        public bool beforeAnimationEnabled;

        private CPPTMake(PowerPoint.Presentation presentation)
        {
            this.presentation = presentation;
        }

        /// <summary>Number of slides of the presentation.</summary>
        public int nMaxPage
        {
            get { return presentation.Slides.Count; }
        }

        /// <summary>The slide (1-based) the show stands on.</summary>
        public int CurrentShowPosition
        {
            get { return presentation.SlideShowWindow.View.CurrentShowPosition; }
        }

        /// <summary>
        /// Opens the presentation in PowerPoint (read-only, no window) and runs its slide show.
        /// Null when PowerPoint cannot be started or the file cannot be opened; the reason is shown.
        /// </summary>
        public static CPPTMake StartSlideShow(string file)
        {
            try
            {
                if (objApp == null)
                    objApp = new PowerPoint.Application();
                PowerPoint.Presentation presentation = objApp.Presentations.Open(file, MsoTriState.msoTrue, MsoTriState.msoFalse, MsoTriState.msoFalse);
                presentation.SlideShowSettings.Run();
                Instance = new CPPTMake(presentation);
                strLatestFile = file;
                nLatestPage = 1;
                return Instance;
            }
            catch (Exception ex)
            {
                objApp = null;
                Instance = null;
                MessageBox.Show(ex.Message, file, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return null;
            }
        }

        /// <summary>Ends the slide show by closing its presentation (nothing to do when it is gone already).</summary>
        public static void EndSlideShow()
        {
            if (Instance == null)
                return;
            try
            {
                Instance.presentation.Close();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
            Instance = null;
        }

        /// <summary>Shows slide page (1-based) from its first animation step, with the ink kept for it when the show turns to it.</summary>
        public static void GoToAndFirstAnimation(int page)
        {
            if (Instance == null)
                return;
            Instance.beforeAnimationEnabled = false;
            bool turn = page != Instance.CurrentShowPosition;
            Instance.presentation.SlideShowWindow.View.GotoSlide(page, MsoTriState.msoTrue);
            nLatestPage = page;
            if (turn && PowerInkWindow.Instance != null)
                PowerInkWindow.Instance.restorePPTPageStroke(page);
        }
    }
}

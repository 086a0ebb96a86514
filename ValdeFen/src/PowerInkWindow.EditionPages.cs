using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// The edition menus' page, document, save and print buttons, joined to the page navigator
    /// (pageExplorer): turn the pages, show the page list or the documents tab, open documents as
    /// pages, save and print them; the menus' page buttons follow the navigator's current page.
    /// </summary>
    public partial class PowerInkWindow
    {
        /// <summary>The kinds of file the navigator's ImportDocFile opens as pages (video and sound as a player on the page).</summary>
        private const string EditionDocumentFilter =
            "Documents|*.pdf;*.xps;*.ppt;*.pptx;*.pps;*.ppsx;*.pptm;*.doc;*.docx;*.xls;*.xlsx;*.hwp;*.bdf;*.iwb;*.zip;*.svg;*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff;*.avi;*.mov;*.mpeg;*.mpg;*.wmv;*.mp4;*.asf;*.mp3;*.wma;*.wav|All files (*.*)|*.*";

        /// <summary>
        /// Joins the menus' save event, the palette's viewer button and the navigator's page events
        /// to the page navigator, and shows which page buttons can be used now.
        /// </summary>
        private void JoinEditionMenusToPages()
        {
            if (mainCenterA01 != null)
                mainCenterA01.SaveDocument += SaveEditionDocument;
            if (mainCenterA03 != null)
                mainCenterA03.SaveDocument += SaveEditionDocument;
            if (paletteA01 != null)
                paletteA01.ViewerClicked += ShowEditionDocumentsTab;
            if (pageExplorer != null)
            {
                pageExplorer.PageChanged += (sender, isLastPage) => SyncEditionPageButtons();
                pageExplorer.Progressed += (sender, isFirstPage) => SyncEditionPageButtons();
                pageExplorer.ImportRunning += importing => SetEditionPageList(!importing);
            }
            SyncEditionPageButtons();
            JoinEditionMenusToBoard();
        }

        /// <summary>
        /// The menus' events that the 2013 and EDGE menus carry out by calling the window's board
        /// members, joined to those same members: the selection's held strokes back on the
        /// board (flushStrokesAll), the special menu of the logo and special buttons (ShowSpecialMenu),
        /// the keyboard hook removed before closing (RemoveHookProcedure), the palette's stay-open
        /// state (MainPaletteIsActOn) and the PowerPoint slide show (OpenOfficeProxy).
        /// </summary>
        private void JoinEditionMenusToBoard()
        {
            if (mainCenter2016 != null)
            {
                mainCenter2016.EvtFlushStrokesAll += () => flushStrokesAll(null, null);
                mainCenter2016.ShowPopup += () => ShowSpecialMenu(true);
                mainCenter2016.RemoveHookProcedureInvoke += RemoveHookProcedure;
            }
            if (mainCenterA01 != null)
            {
                mainCenterA01.EvtFlushStrokesAll += () => flushStrokesAll(null, null);
                mainCenterA01.ShowPopup += () => ShowSpecialMenu(true);
                mainCenterA01.RemoveHookProcedureInvoke += RemoveHookProcedure;
                mainCenterA01.btnPowerPPT.Click += (s, e) => OpenPowerPointShow();
            }
            if (paletteA01 != null)
            {
                // As the 2013 palette's ISActOn; first set from the setting that the palette hides by itself.
                paletteA01.ActedFix += isActed => MainPaletteIsActOn = isActed;
                paletteA01.SetFirst(RegiHelperSrc.Instance.CheckedPaletteAutoHide);
            }
            if (mainCenterA03 != null)
            {
                mainCenterA03.EvtFlushStrokesAll += () => flushStrokesAll(null, null);
                mainCenterA03.ShowPopup += () => ShowSpecialMenu(true);
                mainCenterA03.RemoveHookProcedureInvoke += RemoveHookProcedure;
                mainCenterA03.btnPowerPPT.Click += (s, e) => OpenPowerPointShow();
            }
            if (mainBottomA03 != null)
            {
                mainBottomA03.EvtFlushStrokesAll += () => flushStrokesAll(null, null);
                mainBottomA03.ShowPopup += () => ShowSpecialMenu(true);
                mainBottomA03.RemoveHookProcedureInvoke += RemoveHookProcedure;
            }
            if (mainCenterLite != null)
            {
                mainCenterLite.EvtFlushStrokesAll += () => flushStrokesAll(null, null);
                mainCenterLite.ShowPopup += () => ShowSpecialMenu(true);
                mainCenterLite.RemoveHookProcedureInvoke += RemoveHookProcedure;
            }
        }

        /// <summary>The PowerPoint show button: a presentation the user picks runs as a slide show with the board over it.</summary>
        private void OpenPowerPointShow()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "PowerPoint|*.ppt;*.pptx;*.pps;*.ppsx;*.pptm";
            if (dlg.ShowDialog(this) == true)
                OpenOfficeProxy(dlg.FileName);
        }

        /// <summary>The page, document and print buttons of the edition menus (by name) and what the navigator does for them.</summary>
        private void AddEditionPageActions(Dictionary<string, Action> actions)
        {
            foreach (string n in new[] { "", "1", "2", "3", "4", "5", "6" })
            {
                actions.Add("btnPagePre" + n, PageUp);
                actions.Add("btnPageNext" + n, PageDown);
            }
            foreach (string n in new[] { "", "2", "3", "4", "5", "6" })
            {
                actions.Add("btnPageList" + n, ShowEditionPageList);
                actions.Add("btnPageList4WinMode" + n, ShowEditionPageList);
            }
            actions.Add("btnPrevPage", PageUp);
            actions.Add("btnNextPage", PageDown);
            actions.Add("btnOpenDocument", OpenEditionDocuments);
            actions.Add("btnOpenMov", OpenEditionDocuments);
            actions.Add("btnOpenPPT", () => ClickNavigatorButton("btnAddPpt"));
            actions.Add("btnOpenXPS", () => ClickNavigatorButton("btnAddXps"));
            actions.Add("btnOpenImg", () => ClickNavigatorButton("btnImageApp"));
            actions.Add("btnPrintPageSaveOne", () => PrintEditionPages(true, false));
            actions.Add("btnPrintPageSaveAll", () => PrintEditionPages(true, true));
            actions.Add("btnPrintPageOriOne", () => PrintEditionPages(false, false));
            actions.Add("btnPrintPageOriAll", () => PrintEditionPages(false, true));
        }

        private int EditionPageCount()
        {
            Panel pages = pageExplorer.getScrollview().Content as Panel;
            return pages == null ? 0 : pages.Children.Count;
        }

        /// <summary>Shows the navigator on its page list; pressed again while the list is shown, hides it.</summary>
        private void ShowEditionPageList()
        {
            ShowEditionNavigatorTab(1);
        }

        /// <summary>The palette's viewer button: the navigator's documents tab (PDF, XPS, PowerPoint, Word, images).</summary>
        private void ShowEditionDocumentsTab()
        {
            ShowEditionNavigatorTab(4);
        }

        /// <summary>Shows the navigator on tab (1 pages, 4 documents); when that tab is shown already, hides it.</summary>
        private void ShowEditionNavigatorTab(int tab)
        {
            if (pageExplorer == null)
                return;
            bool shown = pageExplorer.Visibility == Visibility.Visible;
            pageExplorer.setVisibility(Visibility.Visible);
            pageExplorer.doA03Action(tab, shown);
        }

        /// <summary>Does what the navigator's own button (by name) does when it is clicked.</summary>
        private void ClickNavigatorButton(string name)
        {
            ButtonBase button = pageExplorer == null ? null : pageExplorer.FindName(name) as ButtonBase;
            if (button != null)
                button.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent, button));
        }

        /// <summary>Documents, board files, images and media the user picks, opened by the navigator.</summary>
        private void OpenEditionDocuments()
        {
            if (pageExplorer == null)
                return;
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = EditionDocumentFilter;
            dlg.Multiselect = true;
            dlg.InitialDirectory = PowerInkConfig.DataRootPath;
            if (dlg.ShowDialog(this) == true)
                pageExplorer.ImportDocFile(dlg.FileNames);
        }

        /// <summary>
        /// The menus' save buttons, by their Tag: the board file (IWB), the current page as a JPEG
        /// file (JPG1), every page as JPEG files (JPGAll), or a PDF document (PDF). The selection's
        /// strokes go back on the board and the page shown is kept in the navigator first.
        /// </summary>
        private void SaveEditionDocument(object tag)
        {
            if (pageExplorer == null)
                return;
            flushStrokesAll(null);
            pageExplorer.SaveCanvas(CurSli, canvas);
            switch (tag as string)
            {
                case "IWB":
                    pageExplorer.miSaveAs_Click(null, null);
                    break;
                case "JPG1":
                    SaveEditionPageAsJpeg();
                    break;
                case "JPGAll":
                    pageExplorer.miExportToJpg_Click(null, null);
                    break;
                case "PDF":
                    pageExplorer.ExportToPdf();
                    break;
            }
        }

        /// <summary>The current page as a JPEG file the user names.</summary>
        private void SaveEditionPageAsJpeg()
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = "JPEG (*.jpg)|*.jpg";
            dlg.DefaultExt = "*.jpg";
            dlg.InitialDirectory = PowerInkConfig.DataRootPath;
            dlg.FileName = "Page" + (pageExplorer.getPageIndex() + 1) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".jpg";
            if (dlg.ShowDialog(this) != true)
                return;
            string page = pageExplorer.ExportToJpegForMail();
            if (File.Exists(dlg.FileName))
                File.Delete(dlg.FileName);
            File.Move(page, dlg.FileName);
        }

        /// <summary>Prints the current page or every page, toner-saving (thrift) or as they are.</summary>
        private void PrintEditionPages(bool thrift, bool allPages)
        {
            if (pageExplorer != null)
                pageExplorer.PrintPages(thrift, allPages, allPages ? null : CurSli);
        }

        /// <summary>The menus' previous and next page buttons can be used only where there is such a page.</summary>
        private void SyncEditionPageButtons()
        {
            if (pageExplorer == null)
                return;
            int index = pageExplorer.getPageIndex();
            bool pre = 0 < index;
            bool next = index < EditionPageCount() - 1;
            if (mainCenter2016 != null) mainCenter2016.SetPageEnabled(pre, next);
            if (mainCenterA01 != null) mainCenterA01.SetPageEnabled(pre, next);
            if (mainCenterA03 != null) mainCenterA03.SetPageEnabled(pre, next);
            if (mainBottomA03 != null) mainBottomA03.SetPageEnabled(pre, next);
            if (mainCenterLite != null) mainCenterLite.SetPageEnabled(pre, next);
            if (paletteA01 != null)
            {
                paletteA01.setIsEnabled("btnPagePre", pre);
                paletteA01.setIsEnabled("btnPageNext", next);
            }
        }

        /// <summary>The page list buttons can't be used while a document is being imported.</summary>
        private void SetEditionPageList(bool enabled)
        {
            if (mainCenter2016 != null) mainCenter2016.setPageList(enabled);
            if (mainCenterA01 != null) mainCenterA01.setPageList(enabled);
            if (mainCenterA03 != null) mainCenterA03.setPageList(enabled);
            if (mainBottomA03 != null) mainBottomA03.setPageList(enabled);
            if (mainCenterLite != null) mainCenterLite.setPageList(enabled);
        }

        /// <summary>In desktop and presentation mode the menus show their other page list button.</summary>
        private void SetEditionPageListMode(MYBOARD_MODE mode)
        {
            if (mainCenter2016 != null) mainCenter2016.setMode(mode);
            if (mainCenterA01 != null) mainCenterA01.setMode(mode);
            if (mainCenterA03 != null) mainCenterA03.setMode(mode);
            if (mainCenterLite != null) mainCenterLite.setMode(mode);
        }
    }
}

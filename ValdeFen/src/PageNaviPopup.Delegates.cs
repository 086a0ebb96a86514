using System.Windows.Controls;

namespace ValdeFen
{
    /// <summary>
    /// What the page explorers share, written once here: the delegates of their events (PageNavi2018 names
    /// them as PageNaviPopup's), the document the open dialog windowOpenDocSel reads, and the import choices
    /// the dialog hands back through IPageNaviPopup.
    /// </summary>
    public partial class PageNaviPopup : UserControl, IPageNaviPopup
    {
        /// <summary>Import progress in percent (0-100) of the document being turned into pages.</summary>
        public delegate void PageImportHandler(object sender, double progress);
        /// <summary>The current page changed; isLastPage is true when it is the last page.</summary>
        public delegate void PageChangedHandler(object sender, bool isLastPage);
        /// <summary>The current page changed; isFirstPage is true when it is the first page (or none).</summary>
        public delegate void EventProgress(object sender, bool isFirstPage);
        /// <summary>Asks for a PowerPoint document to be imported (again) through its XPS conversion.</summary>
        public delegate void ImportPptToXpsEventHandler(string docPath);
        /// <summary>Shows (true) or hides (false) the page counter when the page list fills or empties.</summary>
        public delegate void EventPageCounterViewer(bool visible);
        /// <summary>A page was saved: the page holder and the canvas saved into it.</summary>
        public delegate void EventSaveCanvasAfterProcess(PageHolder sli, PowerInkCanvas canvas);

        /// <summary>The document being opened and its lower-case extension (".pdf", ".ppt", ...), read by windowOpenDocSel.</summary>
        public static string openDocFile = "";
        public static string openDocExt = "";

        /// <summary>Set by windowOpenDocSel: all pages of a document onto one canvas instead of one page each.</summary>
        public bool IsCombineDocument { get; set; }
        /// <summary>Set by windowOpenDocSel: combined pages are appended below (true) or to the right (false).</summary>
        public bool IsImportBottom = true;

        public void setIsImportBottom(bool b)
        {
            IsImportBottom = b;
        }
    }
}

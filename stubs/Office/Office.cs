// Stand-in for the Microsoft Office interop assemblies (Office core, PowerPoint, Word, Excel). Office is a
// host program that cannot be had here, so this is a plain stand-in: only the members ValdeFen calls, as
// interfaces; creating an application object fails the way it does on a machine without Office
// (COMException 0x80040154, class not registered), and the callers take their own "Office missing" path.
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoTrue = -1, msoFalse = 0, msoCTrue = 1, msoTriStateToggle = -3, msoTriStateMixed = -2 }

    public interface COMAddIn
    {
        string Description { get; set; }
        string Guid { get; }
        bool Connect { get; set; }
    }

    public interface COMAddIns : IEnumerable
    {
        int Count { get; }
    }

    /// <summary>What every application object of the stand-in does when it is created.</summary>
    public static class OfficeHost
    {
        public const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        public static COMException NotInstalled(string app)
        {
            return new COMException("Retrieving the COM class factory for " + app + " failed: 80040154 Class not registered (Office is not installed).", REGDB_E_CLASSNOTREG);
        }
    }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    using Microsoft.Office.Core;

    public enum PpWindowState { ppWindowNormal = 1, ppWindowMinimized = 2, ppWindowMaximized = 3 }
    public enum PpFixedFormatType { ppFixedFormatTypeXPS = 1, ppFixedFormatTypePDF = 2 }
    public enum PpFixedFormatIntent { ppFixedFormatIntentScreen = 1, ppFixedFormatIntentPrint = 2 }
    public enum PpPrintHandoutOrder { ppPrintHandoutVerticalFirst = 1, ppPrintHandoutHorizontalFirst = 2 }
    public enum PpPrintOutputType { ppPrintOutputSlides = 1 }
    public enum PpPrintRangeType { ppPrintAll = 1, ppPrintSelection = 2, ppPrintCurrent = 3, ppPrintSlideRange = 4 }

    public interface PrintRange { }
    public interface DocumentWindows { int Count { get; } }

    public interface Slides : IEnumerable { int Count { get; } }

    public interface _Presentation
    {
        Slides Slides { get; }
        SlideShowWindow SlideShowWindow { get; }
        SlideShowSettings SlideShowSettings { get; }
        void Close();
        void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType, PpFixedFormatIntent Intent,
            MsoTriState FrameSlides, PpPrintHandoutOrder HandoutOrder, PpPrintOutputType OutputType,
            MsoTriState PrintHiddenSlides, PrintRange PrintRange, PpPrintRangeType RangeType, string SlideShowName,
            bool IncludeDocProperties, bool KeepIRMSettings, bool DocStructureTags, bool BitmapMissingFonts,
            bool UseISO19005_1, object ExternalExporter);
    }

    public interface Presentation : _Presentation { }

    public interface Presentations : IEnumerable
    {
        int Count { get; }
        Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow);
    }

    public class Application
    {
        /// <summary>
        /// Construction always throws COMException 0x80040154 in this stub, so no instance exists
        /// and none of the members below can be reached; the real interop throws that only where
        /// PowerPoint is not registered, and otherwise starts or attaches to PowerPoint.
        /// </summary>
        public Application() { throw OfficeHost.NotInstalled("PowerPoint"); }
        public virtual Presentations Presentations { get { throw OfficeHost.NotInstalled("PowerPoint"); } }
        public virtual Presentation ActivePresentation { get { throw OfficeHost.NotInstalled("PowerPoint"); } }
        public virtual DocumentWindows Windows { get { throw OfficeHost.NotInstalled("PowerPoint"); } }
        public virtual COMAddIns COMAddIns { get { throw OfficeHost.NotInstalled("PowerPoint"); } }
        public virtual MsoTriState Visible { get { throw OfficeHost.NotInstalled("PowerPoint"); } set { throw OfficeHost.NotInstalled("PowerPoint"); } }
        public virtual PpWindowState WindowState { get { throw OfficeHost.NotInstalled("PowerPoint"); } set { throw OfficeHost.NotInstalled("PowerPoint"); } }
        public virtual void Quit() { throw OfficeHost.NotInstalled("PowerPoint"); }
    }

    /// <summary>
    /// ApplicationClass inherits the throwing constructor, so creating one fails the same way as
    /// creating an Application.
    /// </summary>
    public class ApplicationClass : Application { }
}

namespace Microsoft.Office.Interop.Word
{
    using Microsoft.Office.Core;

    public enum WdWindowState { wdWindowStateNormal = 0, wdWindowStateMaximize = 1, wdWindowStateMinimize = 2 }
    public enum WdStatistic { wdStatisticWords = 0, wdStatisticLines = 1, wdStatisticPages = 2 }
    public enum WdExportFormat { wdExportFormatPDF = 17, wdExportFormatXPS = 18 }
    public enum WdExportOptimizeFor { wdExportOptimizeForPrint = 0, wdExportOptimizeForOnScreen = 1 }
    public enum WdExportRange { wdExportAllDocument = 0, wdExportSelection = 1, wdExportCurrentPage = 2, wdExportFromTo = 3 }
    public enum WdExportItem { wdExportDocumentContent = 0, wdExportDocumentWithMarkup = 7 }
    public enum WdExportCreateBookmarks { wdExportCreateNoBookmarks = 0, wdExportCreateHeadingBookmarks = 1, wdExportCreateWordBookmarks = 2 }

    public interface _Document
    {
        int ComputeStatistics(WdStatistic Statistic, ref object IncludeFootnotesAndEndnotes);
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
        void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport,
            WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item,
            bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags,
            bool BitmapMissingFonts, bool UseISO19005_1);
        void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport,
            WdExportOptimizeFor OptimizeFor, WdExportRange Range, int From, int To, WdExportItem Item,
            bool IncludeDocProps, bool KeepIRM, WdExportCreateBookmarks CreateBookmarks, bool DocStructureTags,
            bool BitmapMissingFonts, bool UseISO19005_1, ref object FixedFormatExtClassPtr);
    }

    public interface Document : _Document { }

    public interface Documents : IEnumerable
    {
        int Count { get; }
        Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
            ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform);
    }

    public interface _Application
    {
        Documents Documents { get; }
        WdWindowState WindowState { get; set; }
        bool Visible { get; set; }
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public interface Application : _Application { }

    public class ApplicationClass : Application
    {
        /// <summary>
        /// As with PowerPoint, this stub always throws 0x80040154, while the real Word interop does
        /// so only where Word is not registered.
        /// </summary>
        public ApplicationClass() { throw OfficeHost.NotInstalled("Word"); }
        public virtual Documents Documents { get { throw OfficeHost.NotInstalled("Word"); } }
        public virtual WdWindowState WindowState { get { throw OfficeHost.NotInstalled("Word"); } set { throw OfficeHost.NotInstalled("Word"); } }
        public virtual bool Visible { get { throw OfficeHost.NotInstalled("Word"); } set { throw OfficeHost.NotInstalled("Word"); } }
        public virtual void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { throw OfficeHost.NotInstalled("Word"); }
    }
}

namespace Microsoft.Office.Interop.Excel
{
    using Microsoft.Office.Core;

    public enum XlWindowState { xlMaximized = -4137, xlMinimized = -4140, xlNormal = -4143 }
    public enum XlFixedFormatType { xlTypePDF = 0, xlTypeXPS = 1 }
    public enum XlFixedFormatQuality { xlQualityStandard = 0, xlQualityMinimum = 1 }

    public interface Pages { int Count { get; } }
    public interface PageSetup { Pages Pages { get; } }

    public interface Worksheet
    {
        int Index { get; }
        string Name { get; set; }
        PageSetup PageSetup { get; }
    }

    public interface Sheets : IEnumerable
    {
        int Count { get; }
        object this[object Index] { get; }
    }

    public interface _Workbook
    {
        Sheets Sheets { get; }
        void Close(object SaveChanges, object Filename, object RouteWorkbook);
        void ExportAsFixedFormat(XlFixedFormatType Type, object Filename, object Quality, object IncludeDocProperties,
            object IgnorePrintAreas, object From, object To, object OpenAfterPublish, object FixedFormatExtClassPtr);
    }

    public interface Workbook : _Workbook { }

    public interface Workbooks : IEnumerable
    {
        int Count { get; }
        Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad);
    }

    public class Application
    {
        /// <summary>
        /// The stub always throws 0x80040154 here, while the real Excel interop does so only where
        /// Excel is not registered.
        /// </summary>
        public Application() { throw OfficeHost.NotInstalled("Excel"); }
        public virtual Workbooks Workbooks { get { throw OfficeHost.NotInstalled("Excel"); } }
        public virtual XlWindowState WindowState { get { throw OfficeHost.NotInstalled("Excel"); } set { throw OfficeHost.NotInstalled("Excel"); } }
        public virtual bool Visible { get { throw OfficeHost.NotInstalled("Excel"); } set { throw OfficeHost.NotInstalled("Excel"); } }
        public virtual bool DisplayAlerts { get { throw OfficeHost.NotInstalled("Excel"); } set { throw OfficeHost.NotInstalled("Excel"); } }
        public virtual void Quit() { throw OfficeHost.NotInstalled("Excel"); }
    }

    public class ApplicationClass : Application { }
}

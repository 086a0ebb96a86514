/*
 * Shows a modal dialog for choosing how a document is brought in: whether its pages are merged and
 * in what order, and, for PDF, XPS, PPT, HWP, DOC and XLS files, which page range to use. Each
 * constructor reads the file path and extension from static members of its navigator type, counts
 * pages with a library, an ActiveX control, Office automation or a raw byte scan, and fills the
 * two page combo boxes. The choices go back through the IPageNaviPopup parent when OK is pressed,
 * and through static fields when the window closes. The mouse override cursor is cleared while the
 * dialog is open and restored in the Closed handler.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Xps.Packaging;
using PDFLibNet;
using ValdeFen;

using Excel=Microsoft.Office.Interop.Excel;
using Word=Microsoft.Office.Interop.Word;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

using System.Collections.ObjectModel;
using System.Drawing;

using System.Text;


namespace ValdeFen
{
	public partial class windowOpenDocSel : Window
	{		
		/// <summary>
		/// Receives the merge and import-position choices in btnOk_Click; set at the end of each
		/// constructor, after page counting.
		/// </summary>
		IPageNaviPopup parent;
		/// <summary>
		/// Static, so the values are shared by every instance of the dialog and stay readable after
		/// it closes.
		/// </summary>
		static public int PageConvertOption = 0;
		static public int PageFrom = 0;
		static public int PageTo = 0;
		/// <summary>
		/// Written on every close, OK or cancel: false only when rdbUnitWidthOrder is checked, true
		/// otherwise.
		/// </summary>
		static public bool UnitFitPage = true;

		static public object CurrentInstance = null;

		/// <summary>
		/// Picks a branch by the extension in PageNaviPopup.openDocExt; branches that can count
		/// pages show the range panel, select the whole range and set the height to 340, and any
		/// other extension hides the range panel and uses 310.
		/// </summary>
		public windowOpenDocSel( PageNaviPopup pnp )
		{
			InitializeComponent();
			if ( PageNaviPopup.openDocExt == ".pdf" ) {
				this.stpPageRange.Visibility = Visibility.Visible;				
				this.tbSelectPageOption.Visibility = Visibility.Collapsed;
				this.rdoAll.IsChecked = true;  
				int pageCount = 0;
				using ( PDFWrapper pdfWrapper = new PDFWrapper() ) {
					// When isUTF8 returns true, the shared static path is replaced by newDocPath's
					// result before the PDF is loaded, so later users of openDocFile also see the
					// new path.
					if ( PageNaviPopup.isUTF8( PageNaviPopup.openDocFile ) )
						PageNaviPopup.openDocFile = PageNaviPopup.newDocPath( PageNaviPopup.openDocFile );
					pdfWrapper.LoadPDF(PageNaviPopup.openDocFile);
					pageCount = pdfWrapper.PageCount;
				}
				MakeComboPageListItems( pageCount );
				this.Height = 340;
			}
			else if ( PageNaviPopup.openDocExt == ".xps") {
				this.stpPageRange.Visibility = Visibility.Visible;				
				this.tbSelectPageOption.Visibility = Visibility.Collapsed;
				this.rdoAll.IsChecked = true;  
				int pageCount = 0; 
				// The XPS package is opened with the path as it stands; a replacement made inside
				// the block only affects later users of openDocFile.
				using (System.Windows.Xps.Packaging.XpsDocument doc = new XpsDocument(PageNaviPopup.openDocFile, FileAccess.Read))
				{				
					if ( PageNaviPopup.isUTF8( PageNaviPopup.openDocFile ) )
						PageNaviPopup.openDocFile = PageNaviPopup.newDocPath( PageNaviPopup.openDocFile );
					FixedDocumentSequence fds = null; 
					try {
						fds = doc.GetFixedDocumentSequence();
					}
					catch (Exception) {
					}
					pageCount = fds.DocumentPaginator.PageCount;
				}
				MakeComboPageListItems( pageCount );
				this.Height = 340;
			}
			else if  (PageNaviPopup.openDocExt == ".ppt") {
				// -1 means not counted yet; the range panel below is shown only once a count of
				// zero or more has been set.
				int pageCount = -1; 
				string filePath = PageNaviPopup.openDocFile;
				// The fast reader returns null when the file starts with neither the compound-file
				// nor the zip signature; only then is PowerPoint started to count the slides.
				if ( null == GetPPTXPageCountFast(ref pageCount, filePath) ){
					CPPTMake.POWERPNTkill(false);
					this.rdoAll.IsChecked = true;
					PowerPoint.Application pptApplication = new PowerPoint.Application();
					PowerPoint.Presentations pptPresentations = pptApplication.Presentations;
					// The three tri-state arguments open the presentation not read-only, not
					// untitled, and with a window.
					PowerPoint._Presentation pptPresentation = pptPresentations.Open(PageNaviPopup.openDocFile,  Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue);
					PowerPoint.Slides pptslides = pptPresentation.Slides;
					pageCount = pptslides.Count;
					pptPresentation.Close();
					pptApplication.Quit();
					CPPTMake.POWERPNTkill(false);
				}
				// When the fast reader succeeded, rdoAll is not set here, so the radio buttons
				// keep their XAML state.
				if ( -1 < pageCount){
					this.stpPageRange.Visibility = Visibility.Visible;				
					this.tbSelectPageOption.Visibility = Visibility.Collapsed;
					MakeComboPageListItems( pageCount );
					this.Height = 340;
				}
			}else if  (PageNaviPopup.openDocExt == ".hwp") {
				this.stpPageRange.Visibility = Visibility.Visible;				
				this.tbSelectPageOption.Visibility = Visibility.Collapsed;
				this.rdoAll.IsChecked = true;  
				int pageCount = 0;
				using(frmHwpCtrl f=new frmHwpCtrl())
				{	
					if ( PageNaviPopup.isUTF8( PageNaviPopup.openDocFile ) )
						PageNaviPopup.openDocFile = PageNaviPopup.newDocPath( PageNaviPopup.openDocFile );
					// The module is registered before Open; the page count is read from the
					// control after the file has loaded.
					f.axHwpCtrl1.RegisterModule("FilePathCheckDLL", "FilePathCheckerModuleExample");
					f.axHwpCtrl1.Open(PageNaviPopup.openDocFile);
					pageCount = f.axHwpCtrl1.PageCount;
					f.Close();
				}
				MakeComboPageListItems( pageCount );
				this.Height = 340;
			}
			else if ( PageNaviPopup.openDocExt == ".doc") {
				this.stpPageRange.Visibility = Visibility.Visible;				
				this.tbSelectPageOption.Visibility = Visibility.Collapsed;
				this.rdoAll.IsChecked = true;  

				// Starts at 1 and is overwritten by ComputeStatistics; if Open or the count
				// throws, the finally block quits Word and the exception leaves the constructor.
				int pageCount = 1;
              
				Microsoft.Office.Interop.Word.Application winword;  // create application / document var

				winword = new Microsoft.Office.Interop.Word.ApplicationClass();  // create application / document
				
				object miss = System.Reflection.Missing.Value;
                object readOnly = false;
				object missing = System.Type.Missing;
				Word.Document objdoc;
				object isVisible = false;

                object strPath = PageNaviPopup.openDocFile;
				try {
					// The twelfth positional argument is Visible, so the document opens hidden;
					// ReadOnly is passed as false.
					objdoc = winword.Documents.Open(ref strPath, ref miss,
						ref readOnly, ref miss, ref miss, ref miss, ref miss,
						ref miss, ref miss, ref miss, ref miss, ref isVisible,
						ref miss, ref miss, ref miss, ref miss);
					Microsoft.Office.Interop.Word.WdStatistic Py = Microsoft.Office.Interop.Word.WdStatistic.wdStatisticPages;
					pageCount = objdoc.ComputeStatistics(Py, ref miss);
					object objFileSave = false;
					// Closing with false discards changes, so counting never writes to the source
					// file.
					objdoc.Close(ref objFileSave, ref missing, ref missing);
				}
				finally {
					// Word is quit even when the document cannot be opened or counted.
					object obj = false;
					winword.Quit(ref obj, ref missing, ref missing);	// application exit
				}


				MakeComboPageListItems( pageCount );
				this.Height = 340;
			}
			else if ( PageNaviPopup.openDocExt == ".xls") {
				this.stpPageRange.Visibility = Visibility.Visible;				
				this.tbSelectPageOption.Visibility = Visibility.Collapsed;
				this.rdoAll.IsChecked = true;  

				// Running total of printed pages across sheets; also the upper bound of the inner
				// loop that adds combo entries.
				int pageCount = 0;

				Excel.Worksheet activeWorksheet;             // create application / document var
                Excel.Application excelAppication = new Excel.ApplicationClass();
                Excel.Workbook excelWorkbook = null;

				object oMissing = System.Reflection.Missing.Value;
                object optMissing = System.Type.Missing;
                object objFileSave = System.Type.Missing;
                string strPath = PageNaviPopup.openDocFile;

                // Every optional Open argument is left missing so Excel uses its defaults.
                excelWorkbook = excelAppication.Workbooks.Open(strPath, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing);
				int iSheets = excelWorkbook.Sheets.Count;		// Sheet

                int nTemp = 0;
				string strTemp = "";
                ObservableCollection<string> comboItemSource = new ObservableCollection<string>();
                int prePageCount = 0;
                // Sheets are indexed from 1. Each sheet adds one entry per printed page, numbered
                // on from the previous sheet and tagged with the sheet index and name; for a
                // two-page Sheet1 and a one-page Sheet2 the list is "1 [1]Sheet1", "2 [1]Sheet1",
                // "3 [2]Sheet2".
                for (int i = 1; i <= iSheets; i++)	// sheet
				{
					activeWorksheet = excelWorkbook.Sheets[i] as Excel.Worksheet;
					nTemp = activeWorksheet.PageSetup.Pages.Count;		// Sheet
					pageCount += nTemp;
					// prePageCount holds the first global page index of the current sheet, so j
					// runs only over the pages just added to pageCount.
					for (int j = prePageCount; j < pageCount; j++) {
						strTemp = " [" + activeWorksheet.Index + "]" + activeWorksheet.Name;
						comboItemSource.Add((j + 1) + strTemp);
						prePageCount = j + 1;
					}
				}
				// Uses its own labelled list instead of MakeComboPageListItems, so entries carry
				// sheet names rather than bare numbers.
				this.cboFromPage.ItemsSource = comboItemSource;
				this.cboToPage.ItemsSource = comboItemSource;
				excelWorkbook.Close(false, optMissing, objFileSave);			
                excelAppication.Quit();
                excelWorkbook = null;
                excelAppication = null;
                // With no printed pages the lists are empty and nothing is selected; otherwise the
                // whole range from first to last page is selected.
                if (0 < comboItemSource.Count) {
                    this.cboFromPage.SelectedIndex = 0;
                    this.cboToPage.SelectedIndex = comboItemSource.Count - 1;
                }

                // Collecting and waiting for finalizers twice releases COM wrappers still holding
                // Excel objects after Quit.
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
				
				this.Height = 340;
			}
			else {
				this.stpPageRange.Visibility = Visibility.Collapsed;				
				this.tbSelectPageOption.Visibility = Visibility.Visible;
				this.Height  = 310;
			}			
			parent = pnp;
			// Owned by the main window and sharing its icon.
			this.Owner = Application.Current.MainWindow;
			this.Icon = Application.Current.MainWindow.Icon;
			// The current override cursor is saved and cleared so the dialog shows a normal
			// pointer; windowOpenDocSel_Closed puts it back.
			savedOverideCursor = Mouse.OverrideCursor;
			Mouse.OverrideCursor = null;
			this.Closed += new EventHandler(windowOpenDocSel_Closed);
		}


		private System.Windows.Input.Cursor savedOverideCursor;

		/// <summary>
		/// Same flow as the constructor above, reading path, extension, isUTF8 and newDocPath from
		/// PageNavi2018 instead of PageNaviPopup.
		/// </summary>
		public windowOpenDocSel(PageNavi2018 pnp, int vers)
		{
			InitializeComponent();
			if ( PageNavi2018.openDocExt == ".pdf" ) {
				this.stpPageRange.Visibility = Visibility.Visible;				
				this.tbSelectPageOption.Visibility = Visibility.Collapsed;
				this.rdoAll.IsChecked = true;  
				int pageCount = 0;
				using ( PDFWrapper pdfWrapper = new PDFWrapper() ) {
					if ( PageNavi2018.isUTF8( PageNavi2018.openDocFile ) )
						PageNavi2018.openDocFile = PageNavi2018.newDocPath( PageNavi2018.openDocFile );
					pdfWrapper.LoadPDF(PageNavi2018.openDocFile);
					pageCount = pdfWrapper.PageCount;
				}
				MakeComboPageListItems( pageCount );
				this.Height = 340;
			}
			else if ( PageNavi2018.openDocExt == ".xps") {
				this.stpPageRange.Visibility = Visibility.Visible;				
				this.tbSelectPageOption.Visibility = Visibility.Collapsed;
				this.rdoAll.IsChecked = true;  
				int pageCount = 0; 
				using (System.Windows.Xps.Packaging.XpsDocument doc = new XpsDocument(PageNavi2018.openDocFile, FileAccess.Read))
				{				
					if ( PageNavi2018.isUTF8( PageNavi2018.openDocFile ) )
						PageNavi2018.openDocFile = PageNavi2018.newDocPath( PageNavi2018.openDocFile );
					FixedDocumentSequence fds = null; 
					try {
						fds = doc.GetFixedDocumentSequence();

					}
					catch (Exception) {
					}
					pageCount = fds.DocumentPaginator.PageCount;
				}
				MakeComboPageListItems( pageCount );
				this.Height = 340;
			}
			else if  (PageNavi2018.openDocExt == ".ppt") {
				int pageCount = -1; 
				string filePath = PageNavi2018.openDocFile;
				if ( null == GetPPTXPageCountFast(ref pageCount, filePath) ){
					CPPTMake.POWERPNTkill(false);
					this.rdoAll.IsChecked = true;
					PowerPoint.Application pptApplication = new PowerPoint.Application();
					PowerPoint.Presentations pptPresentations = pptApplication.Presentations;
					PowerPoint._Presentation pptPresentation = pptPresentations.Open(PageNavi2018.openDocFile,  Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoTrue);
					PowerPoint.Slides pptslides = pptPresentation.Slides;
					pageCount = pptslides.Count;
					pptPresentation.Close();
					pptApplication.Quit();	CPPTMake.POWERPNTkill(false);
				}
				if ( -1 < pageCount){
					this.stpPageRange.Visibility = Visibility.Visible;				
					this.tbSelectPageOption.Visibility = Visibility.Collapsed;
					MakeComboPageListItems( pageCount );
					this.Height = 340;
				}
			}else if  (PageNavi2018.openDocExt == ".hwp") {
				this.stpPageRange.Visibility = Visibility.Visible;				
				this.tbSelectPageOption.Visibility = Visibility.Collapsed;
				this.rdoAll.IsChecked = true;  
				int pageCount = 0;
				using(frmHwpCtrl f=new frmHwpCtrl())
				{	
					if ( PageNavi2018.isUTF8( PageNavi2018.openDocFile ) )
						PageNavi2018.openDocFile = PageNavi2018.newDocPath( PageNavi2018.openDocFile );
					f.axHwpCtrl1.RegisterModule("FilePathCheckDLL", "FilePathCheckerModuleExample");
					f.axHwpCtrl1.Open(PageNavi2018.openDocFile);
					pageCount = f.axHwpCtrl1.PageCount;
					f.Close();
				}
				MakeComboPageListItems( pageCount );
				this.Height = 340;
			}
			else if ( PageNavi2018.openDocExt == ".doc") {
				this.stpPageRange.Visibility = Visibility.Visible;				
				this.tbSelectPageOption.Visibility = Visibility.Collapsed;
				this.rdoAll.IsChecked = true;  

				int pageCount = 1;
              
				Microsoft.Office.Interop.Word.Application winword;  // create application / document var

				winword = new Microsoft.Office.Interop.Word.ApplicationClass();  // create application / document
				
				object miss = System.Reflection.Missing.Value;
                object readOnly = false;
				object missing = System.Type.Missing;
				Word.Document objdoc;
				object isVisible = false;

                object strPath = PageNavi2018.openDocFile;
				try {
					objdoc = winword.Documents.Open(ref strPath, ref miss,
						ref readOnly, ref miss, ref miss, ref miss, ref miss,
						ref miss, ref miss, ref miss, ref miss, ref isVisible,
						ref miss, ref miss, ref miss, ref miss);
					Microsoft.Office.Interop.Word.WdStatistic Py = Microsoft.Office.Interop.Word.WdStatistic.wdStatisticPages;
					pageCount = objdoc.ComputeStatistics(Py, ref miss);
					object objFileSave = false;
					objdoc.Close(ref objFileSave, ref missing, ref missing);
				}
				finally {
					// Word is quit even when the document cannot be opened or counted.
					object obj = false;
					winword.Quit(ref obj, ref missing, ref missing);	// application exit
				}


				MakeComboPageListItems( pageCount );
				this.Height = 340;
			}
			else if ( PageNavi2018.openDocExt == ".xls") {
				this.stpPageRange.Visibility = Visibility.Visible;				
				this.tbSelectPageOption.Visibility = Visibility.Collapsed;
				this.rdoAll.IsChecked = true;  

				int pageCount = 0;

				Excel.Worksheet activeWorksheet;             // create application / document var
                Excel.Application excelAppication = new Excel.ApplicationClass();
                Excel.Workbook excelWorkbook = null;

				object oMissing = System.Reflection.Missing.Value;
                object optMissing = System.Type.Missing;
                object objFileSave = System.Type.Missing;
                string strPath = PageNavi2018.openDocFile;

                excelWorkbook = excelAppication.Workbooks.Open(strPath, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing, oMissing);
				int iSheets = excelWorkbook.Sheets.Count;		// Sheet

                int nTemp = 0;
				string strTemp = "";
                ObservableCollection<string> comboItemSource = new ObservableCollection<string>();
                int prePageCount = 0;
                for (int i = 1; i <= iSheets; i++)	// sheet
				{
					activeWorksheet = excelWorkbook.Sheets[i] as Excel.Worksheet;
					nTemp = activeWorksheet.PageSetup.Pages.Count;		// Sheet
					pageCount += nTemp;
					for (int j = prePageCount; j < pageCount; j++) {
						strTemp = " [" + activeWorksheet.Index + "]" + activeWorksheet.Name;
						comboItemSource.Add((j + 1) + strTemp);
						prePageCount = j + 1;
					}
				}
				this.cboFromPage.ItemsSource = comboItemSource;
				this.cboToPage.ItemsSource = comboItemSource;
				excelWorkbook.Close(false, optMissing, objFileSave);			
                excelAppication.Quit();
                excelWorkbook = null;
                excelAppication = null;
                if (0 < comboItemSource.Count) {
                    this.cboFromPage.SelectedIndex = 0;
                    this.cboToPage.SelectedIndex = comboItemSource.Count - 1;
                }

                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
				
				this.Height = 340;
			}
			else {
				this.stpPageRange.Visibility = Visibility.Collapsed;				
				this.tbSelectPageOption.Visibility = Visibility.Visible;
				this.Height  = 310;
			}			
			parent = pnp;
			this.Owner = Application.Current.MainWindow;
			this.Icon = Application.Current.MainWindow.Icon;
			savedOverideCursor = Mouse.OverrideCursor;
			Mouse.OverrideCursor = null;
			this.Closed += new EventHandler(windowOpenDocSel_Closed);
		}

		/// <summary>
		/// Returns the format check result: true for the zip signature and false for the
		/// compound-file signature, and in both cases pageCount is set by the matching reader; for
		/// null, pageCount is left as passed in.
		/// </summary>
		static public bool? GetPPTXPageCountFast(ref int pageCount, string sFile) {
			bool? golbalRes = isPptxDoc(sFile);
			//2007 or later
			if (true == golbalRes) {
				pageCount = readFastGetPPTXPage(sFile);
			}
			//2003 or earlier
			else if (false == golbalRes) {
				pageCount = readFastGetPPTPage(sFile);
			}
			return golbalRes;
		}

		/// <summary>
		/// Reads the whole file into memory and scans forward for the first occurrence of the fixed
		/// byte pattern; returns 0 when it is not found.
		/// </summary>
		static private int readFastGetPPTPage(string doc) {			
            int pageCount = 0;			
			int index = -1;
			byte[] allBytes = File.ReadAllBytes(doc);
			byte[] searchs = new byte[]{0x00, 0x0B, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x0B, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x0B, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x0B, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x1E, 0x10, 0x00, 0x00};
			int allLen = allBytes.Length;
			int searchLen = searchs.Length;
			for(int i=0; i<allLen; ++i){
				// Inner loop advances i together with j; on a mismatch i is moved back by j so the
				// outer ++i resumes one byte after the attempted start.
				for(int j=0; j<searchLen && i<allLen; ++j, ++i){
					if(allBytes[i] != searchs[j]){
						i -= j;
						break;
					}else if(j == searchLen-1){
						// index is the position of the last matched byte; setting i to allLen ends
						// the outer loop at the first match.
						index = i;
						i = allLen;
						break;
					}
				}
			}
			if(-1 < index){
                // With index at the last matched byte, these read the bytes 35 and 34 before the
                // match start as a little-endian 16-bit value; low 5 and high 1 give 1*256 + 5 =
                // 261.
                int pageLow = allBytes[index-searchLen-34];
                int pageHigh = allBytes[index-searchLen-33];				
				pageCount = pageHigh*256 + pageLow;
			}
			return pageCount;
		}
		
		/// <summary>
		/// Reads the first 8 bytes and compares them with the two signatures marked below; any
		/// other start, or a file shorter than 8 bytes that leaves zeros, returns null.
		/// </summary>
		static private bool? isPptxDoc(string doc) {
			bool? golbalRes = null;
			const int binLen = 8;
			byte[] fileData  = new byte[binLen];
			using (FileStream finput = new FileStream(doc, FileMode.Open, FileAccess.Read))  
			{  finput.Read(fileData, 0, binLen);}
			//2003 or earlier
			if( fileData[ 0 ] == 0xD0 && fileData[ 1 ] == 0xCF  //CfbFile
				&& fileData[ 2 ] == 0x11 && fileData[ 3 ] == 0xE0  //CfbFile
				&& fileData[ 4 ] == 0xA1 && fileData[ 5 ] == 0xB1	//CfbFile
				&& fileData[ 6 ] == 0x1A && fileData[ 7 ] == 0xE1 ){
				golbalRes = false;  
			}//2007 or later
			else if( fileData[ 0 ] == 0x50 && fileData[ 1 ] == 0x4B //Zip Archive
				&& fileData[ 2 ] == 0x03 && fileData[ 3 ] == 0x04	//Zip Archive
				&& fileData[ 4 ] == 0x14 && fileData[ 5 ] == 0x00	//Zip Archive
				&& fileData[ 6 ] == 0x06 && fileData[ 7 ] == 0x00 ){//Zip Archive
				golbalRes = true;
			}
			return golbalRes;
		}
		
		/// <summary>
		/// Reads the raw file as ASCII and splits on '.', so a part name such as
		/// "ppt/slides/_rels/slide12.xml.rels" yields a piece ending "slides/_rels/slide12"; the 18
		/// characters after that prefix's start give "12".
		/// </summary>
		static private int readFastGetPPTXPage(string doc) {			
			int pageCount = 0;	
			string txt = File.ReadAllText(doc, Encoding.ASCII);
			string[] txts = txt.Split('.');
			foreach (string line in txts){
				int index = line.LastIndexOf("slides/_rels/slide");
				if (18 < line.Length && -1 < index){
					int num = Convert.ToInt32(line.Substring(index+18));
					// Keeps the highest slide number found, so the result is the largest numbered
					// slide part rather than a count of matches.
					if (pageCount < num){
						pageCount = num;
					}
				}
			}
			return pageCount;
		}

		/// <summary>
		/// Fills both combos with one shared list of "1" to pageCount and selects first and last;
		/// with zero or fewer pages the lists are empty and no item is selected.
		/// </summary>
		private void MakeComboPageListItems(int pageCount)
		{
            ObservableCollection<string> comboItemSource = new ObservableCollection<string>();
			for (int i = 1; i <= pageCount; i++) {
				comboItemSource.Add("" + i);
			}
			this.cboFromPage.ItemsSource = comboItemSource;
			this.cboToPage.ItemsSource = comboItemSource;
			if (0 < comboItemSource.Count) {
				this.cboFromPage.SelectedIndex = 0;
				this.cboToPage.SelectedIndex = comboItemSource.Count - 1;
			}
		}

		/// <summary>
		/// Runs for every close, including cancel, so UnitFitPage always reflects the radio state
		/// when the window closed.
		/// </summary>
		private void windowOpenDocSel_Closed(object sender, EventArgs e)
		{
			if ( rdbUnitWidthOrder.IsChecked == true ){
				UnitFitPage = false;
			}
			else{
				UnitFitPage = true;
			}
			Mouse.OverrideCursor = savedOverideCursor;
		}

        /// <summary>
        /// Merging enables the bottom/right placement options and disables the unit ordering
        /// options; the null checks cover the event firing while InitializeComponent has not yet
        /// assigned later controls.
        /// </summary>
        private void rdbMergePage_Checked( object sender, RoutedEventArgs e )
        {
            try {
                if ( this.rdbBottom != null )this.rdbBottom.IsEnabled = true;
                if ( this.rdbRignt != null )this.rdbRignt.IsEnabled = true;
                
                if ( this.rdbUnitPageOrder != null )this.rdbUnitPageOrder.IsEnabled = false;
                if ( this.rdbUnitWidthOrder != null )this.rdbUnitWidthOrder.IsEnabled = false;
            }
            catch ( Exception ex ) {
                System.Windows.Forms.MessageBox.Show( ex.Message + "\n" + ex.StackTrace );
            }

        }

        /// <summary>
        /// Mirror of rdbMergePage_Checked: enables the unit ordering options and disables
        /// bottom/right placement.
        /// </summary>
        private void rdbUnitPage_Checked( object sender, RoutedEventArgs e )
        {
            try {
                if ( this.rdbBottom != null )this.rdbBottom.IsEnabled = false;
                if ( this.rdbRignt != null )this.rdbRignt.IsEnabled = false;

                if ( this.rdbUnitPageOrder != null )this.rdbUnitPageOrder.IsEnabled = true;
                if ( this.rdbUnitWidthOrder != null )this.rdbUnitWidthOrder.IsEnabled = true;
            }
            catch ( Exception ex ) {
                System.Windows.Forms.MessageBox.Show( ex.Message + "\n" + ex.StackTrace );
            }
        }

		private void btnOk_Click(object sender, RoutedEventArgs e)
		{
            try {
                // DialogResult is set before the parent is updated; setting it on a window not
                // shown with ShowDialog throws, which the catch reports.
                this.DialogResult = true;

                // IsChecked is nullable; when it is null the parent value is left unchanged.
                if ( this.rdbMergePage.IsChecked != null ){
				    if ( rdbMergePage.IsChecked == true )
                    {
					    parent.IsCombineDocument = true;
				    }else{
					    parent.IsCombineDocument = false;
				    }
                }
				// Only the bottom option is read; any other state, including rdbRignt checked,
				// sends false.
				if ( this.rdbBottom.IsChecked != null ){
                    if ( this.rdbBottom.IsChecked == true ){
                        parent.setIsImportBottom(true);
                    }
                    else
                    {
                        parent.setIsImportBottom(false);
                    }
                }
                this.Close();

            }
            catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
		}


		private void btnCancle_Click(object sender, RoutedEventArgs e)
		{
            try {
                this.DialogResult = false;
                this.Close();
            }
            catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show(ex.Message + "\n" + ex.StackTrace);
            }
		}


		/// <summary>
		/// After the first render, grows the window to fit LayoutRoot plus 10 pixels but never
		/// shrinks it; with LayoutRoot at 335 and the window at 340, 340 &lt; 345 so the height
		/// becomes 345.
		/// </summary>
		protected override void OnContentRendered(EventArgs e) {
			base.OnContentRendered(e);
			if ( this.IsVisible && 
				this.ActualHeight < this.LayoutRoot.ActualHeight + 10) {
				this.Height = this.LayoutRoot.ActualHeight + 10;
			}
		}

		/// <summary>
		/// Choosing a page in either combo switches to the partial range option and redraws when
		/// the window is visible.
		/// </summary>
		private void cboPage_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.rdoPart.IsChecked = true;
			if ( this.IsVisible ) this.InvalidateVisual();
		}
	}
}

/*
 * Converts a PowerPoint file to an XPS file (or a PDF when XPS export fails with one specific COM
 * error) under the application's data folder by driving PowerPoint through COM interop, and
 * returns the output path or an empty string. PptToXps starts a busy-animation process, builds a
 * tick-based output name and, on Windows 8, deals with any PowerPoint already running. It then
 * creates the PowerPoint application, opens the presentation, exports it and closes it. Whether
 * PowerPoint is quit afterwards depends on CPPTMake.objApp and on open windows. Shared state
 * written here includes baseTime, baseName, bSkipPopupForPDF and PowerInkWindow.bSplashNotNeed,
 * and the finally block stops the animation on every exit.
 */
namespace ValdeFen
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using System.Threading;
	using System.IO;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media.Animation;
	using System.Windows.Threading;
	using System.Diagnostics;
	using System.Runtime.InteropServices;
	using Microsoft.Office.Core;
	using PenTouchCommon;
	using Fluent;
	using Excel = Microsoft.Office.Interop.Excel;
	using PowerPoint = Microsoft.Office.Interop.PowerPoint;
	using Color = System.Windows.Media.Color;
	using ColorDialog = System.Windows.Forms.ColorDialog;
	using Microsoft.Win32;
	using Localization = global::Localization;

	public partial class PageNaviPopup : UserControl, INotifyPropertyChanged, IPageNaviPopup
	{
		/// <summary>
		/// Returns the path of the exported file. It returns an empty string when the user
		/// declines, when PowerPoint 15 runs on Windows 8, or when opening, export or the first COM
		/// call fails.
		/// </summary>
		public String PptToXps(string docPath)
		{
			string xfile = docPath;
			// ProcMark holds the animation process from playAniGif; each gifPlay_Program_Kill
			// result is stored back so later checks see it stopped.
			Process ProcMark = null;
			// Starts as true so that a COM failure before the real check below never leads to
			// Kill_Presentation2 in the outer catch.
			bool pptWasRunning = true;

			try
			{
				ProcMark = PowerInkWindow.playAniGif(ProcMark);

				// With SEPA as a backslash, "C:\d\a.b.pptx" gives dotPos 8 and slashPos 4, so
				// baseName becomes Substring(5, 3) = "a.b" with dots removed, "ab".
				int dotPos = docPath.LastIndexOf('.');
				int slashPos = docPath.LastIndexOf(Utils.SEPA);
				DateTime nowTime = DateTime.Now;
				string defPath = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder + Utils.SEPA + "Office";
				if (Directory.Exists(defPath) == false)
					Directory.CreateDirectory(defPath);

				// The tick count keeps each call's output name distinct, e.g. defPath + SEPA +
				// "xps_" + ticks; the ".xps" extension is added just before export.
				baseTime = string.Format("{0}", nowTime.Ticks);
				baseName = docPath.Substring(slashPos + 1, dotPos - slashPos - 1).Replace(".", "");
				string defName = string.Format("{0}" + Utils.SEPA + "{1}_{2}", defPath, "xps", baseTime);
                // 201203 for Win 8.0 program kill.
                if (CNativeWIN32.isWindows8)
                {
                    // Office 15 is assumed only when its registry key exists under the current
                    // user; every other case counts as 14.
                    double officeVer = 0;
                    RegistryKey tmpkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\15.0", false);
                    if (tmpkey != null)
                        officeVer = 15.0;
                    else
                        officeVer = 14.0;
                    Process[] procPPT = Process.GetProcessesByName("POWERPNT");

                    // The Windows 8 handling runs only when a POWERPNT process already exists.
                    if (procPPT.Count() > 0)
                    {
                        // The animation is stopped and the splash flag set before any message box
                        // is shown.
                        if (ProcMark != null)
                            ProcMark = PowerInkWindow.gifPlay_Program_Kill(ProcMark);
                        PowerInkWindow.bSplashNotNeed = true;

                        try
                        {
                            // For Office 14 and older the user may kill PowerPoint; answering no
                            // ends the call with an empty string, while the finally block still
                            // runs.
                            if (officeVer <= 14.0)     // 2013 이전
                            {
                                string messageBoxText = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.PowerPntForceQuitQuestionWin8");
                                if (Utils.MessageBoxShowYN(messageBoxText + "[Windows8]") == MessageBoxResult.Yes)
                                {
                                    // The process list is read again because processes may have
                                    // changed while the dialog was open; each one is killed with a
                                    // one-second pause after it.
                                    procPPT = Process.GetProcessesByName("POWERPNT");
                                    try
                                    {
                                        for (int iLoop = 0; iLoop < procPPT.Count(); iLoop++)
                                        {
                                            procPPT[iLoop].Kill();
                                            Thread.Sleep(1000);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                }
                                else
                                {
                                    return "";
                                }
                            }
                            else   // 2013 이후
                            {
                                // For Office 15 and later no kill is offered: an error is shown
                                // and the call returns an empty string.
                                string messageBoxText = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.PowerPoint15_windows8Error");
                                Utils.MessageBoxShow(messageBoxText + "[Windows8]");
                                return "";
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }

                // Measured before ApplicationClass is created, since creating it can itself start
                // a POWERPNT process and would make this check always true.
                pptWasRunning = Process.GetProcessesByName("POWERPNT").Length > 0;
                Microsoft.Office.Interop.PowerPoint.ApplicationClass pptApplication = new Microsoft.Office.Interop.PowerPoint.ApplicationClass();
                
                Microsoft.Office.Interop.PowerPoint.Presentations multipresentations = null;
                try
                {
                    // Presentations is the first call into the new application, so COM start-up
                    // failures surface here.
                    multipresentations = pptApplication.Presentations;
                }
                catch (COMException cex)
                {
                    if (ProcMark != null)
                        ProcMark = PowerInkWindow.gifPlay_Program_Kill(ProcMark);
                    PowerInkWindow.bSplashNotNeed = true;
                    Console.Error.Write(cex.Message + "\n" + cex.StackTrace);
                    // Each of these two error codes gets its own message. 0x80029C4A also switches
                    // the board to window mode through cmdbGotoMode_Executed.
                    if (unchecked((uint)cex.ErrorCode) == 0x80010001)
                    {
                        Utils.MessageBoxShow(cex.Message+"\nPlease Check PowerPoint Add-In Program Now Running is Prevent This Job.");
                    }
                    else if (unchecked((uint)cex.ErrorCode) == 0x80029C4A)    //일부 파일 손상(오피스 설치 관련 되었을때 확률 높음)
                    {
                        Utils.MessageBoxShow("[Error 0x80029C4A]\nThe part of the Office files have been deleted. Reinstall.");
                        PowerInkWindow.Instance.ToBeWindowMode = PenTouchCommon.MYBOARD_MODE.WINDOW;
                        PowerInkWindow.Instance.cmdbGotoMode_Executed(null, null);
                    }

                    // A PowerPoint that ran before this call may hold the user's work: it is only
                    // released, not quit.
                    try
                    {
                        if (!pptWasRunning)
                            pptApplication.Quit();
                        Marshal.ReleaseComObject(pptApplication);
                    }
                    catch (Exception)
                    {
                    }

                    return "";
                }
                catch (Exception ex)
                {
                    if (ProcMark != null)
                        ProcMark = PowerInkWindow.gifPlay_Program_Kill(ProcMark);
                    PowerInkWindow.bSplashNotNeed = true;

                    // A message containing "8002801D" triggers CPPTMake.repair8002801d(0). If the
                    // repair fails, office2XpsErrorProcess reports it; otherwise the ht handler,
                    // when set, is called with the same document path.
                    if (ex.Message.IndexOf("8002801D") > -1)
                    {
                        if (CPPTMake.repair8002801d(0)==false)
                        {
                            office2XpsErrorProcess(ex.Message);
                        }
                        else
                        {
                            if (ht != null)
                            {
                                ht(docPath);
                            }
                        }
                    }
                    else
                    {
                        Utils.MessageBoxShow(ex.Message);
                    }
                }

                try
                {
                    // Minimizing and then showing the window are both best-effort; a failure in
                    // either does not stop the conversion.
                    pptApplication.WindowState = PowerPoint.PpWindowState.ppWindowMinimized;
                }
                catch (Exception ex)
                {
					Console.Error.Write(ex.Message + "\n" + ex.StackTrace);
				}
				try
				{
					// 낮은 확률까지 신경쓰지 않음.
					pptApplication.Visible = MsoTriState.msoTrue;
				}
				catch (Exception ex1)
				{
					
				}
				Microsoft.Office.Interop.PowerPoint.Presentation world = null;
				try
				{
					// The arguments are ReadOnly false, Untitled false and WithWindow true, so the
					// presentation opens editable with its own window.
					world = multipresentations.Open(docPath,
														MsoTriState.msoFalse,
														MsoTriState.msoFalse,    // 200305 Saving을 대비
														MsoTriState.msoTrue);
				}
				catch (Exception ex)
				{
					var errMsg = ex.Message + "\n" + ex.StackTrace;
					Console.Error.WriteLine(errMsg);
                    string errMsg2 = "";

                    // The Office version picks the error text. For 14 and older, every connected
                    // COM add-in is appended, numbered from 1, as "1. Description[Guid]" lines.
                    double officeVer = 0;
                    RegistryKey tmpkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\15.0", false);
                    if (tmpkey != null)
                        officeVer = 15.0;
                    else
                        officeVer = 14.0;

                    if (officeVer <= 14.0)     // 2013 이전
                    {
                        errMsg2 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.PowerPoint14OpenError");
                        var com_addins = pptApplication.COMAddIns; // Begin with 1
                        int ofi = 1;
                        foreach (COMAddIn ca in com_addins)
                        {
                            if (ca.Connect != true)
                                continue;
                            var cinfo = ca.Description + "[" + ca.Guid.ToString() + "]";
                            errMsg2 = errMsg2 + ofi++ + ". " + cinfo + "\n";
                        }

                        if (world != null)
                        {
                            world.Close();
                            Marshal.ReleaseComObject(world);
                        }

                        // In both branches PowerPoint is quit and released here, whether or not it
                        // was running before this call.
                        pptApplication.Quit();
                        Marshal.ReleaseComObject(pptApplication);
                    }
                    else
                    {
                        if (world != null)
                        {
                            world.Close();
                            Marshal.ReleaseComObject(world);
                        }

                        pptApplication.Quit();
                        Marshal.ReleaseComObject(pptApplication);

                        errMsg2 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.PowerPoint15OpenError");
                    }

					Console.Error.WriteLine(errMsg2);

					Utils.MessageBoxShow(errMsg2);
					return "";
				}
				// The animation is stopped only after the presentation opened successfully.
				if (ProcMark != null)
				    ProcMark = PowerInkWindow.gifPlay_Program_Kill(ProcMark);
                PowerInkWindow.bSplashNotNeed = true;

				// XPS 내보내기
				xfile = defName + ".xps";
				try
				{
					// 낮은 확률까지 신경쓰지 않음.
					pptApplication.WindowState = PowerPoint.PpWindowState.ppWindowMinimized;
				}
				catch (Exception ex)
				{
				}

				try
				{
					// Exports every slide for screen use to xfile; the trailing flags are passed
					// positionally to ExportAsFixedFormat.
					world.ExportAsFixedFormat(xfile,
										  PowerPoint.PpFixedFormatType.ppFixedFormatTypeXPS,
										  PowerPoint.PpFixedFormatIntent.ppFixedFormatIntentScreen,
										  MsoTriState.msoFalse,
										  PowerPoint.PpPrintHandoutOrder.ppPrintHandoutVerticalFirst,
										  PowerPoint.PpPrintOutputType.ppPrintOutputSlides,
										  MsoTriState.msoFalse, null,
										  PowerPoint.PpPrintRangeType.ppPrintAll, "",
										  false, true, true, true, false, Type.Missing);
				}
				catch (COMException coex)
				{
					// Only this error code falls back to PDF: the path becomes
					// "...xps_<ticks>.xps.pdf" and bSkipPopupForPDF is set. Any other COM error is
					// rethrown to the outer catch.
					if (coex.ErrorCode == (-2147467259))
					{
						Console.Error.WriteLine(xfile + coex.Message + "\n" + coex.StackTrace);
						xfile = xfile + ".pdf";
                        bSkipPopupForPDF = true;
						world.ExportAsFixedFormat(xfile,
											  PowerPoint.PpFixedFormatType.ppFixedFormatTypePDF,
											  PowerPoint.PpFixedFormatIntent.ppFixedFormatIntentScreen,
											  MsoTriState.msoFalse,
											  PowerPoint.PpPrintHandoutOrder.ppPrintHandoutVerticalFirst,
											  PowerPoint.PpPrintOutputType.ppPrintOutputSlides,
											  MsoTriState.msoFalse, null,
											  PowerPoint.PpPrintRangeType.ppPrintAll, "",
											  false, true, true, true, false, Type.Missing);
					}
					else
						throw coex;
				}

				// With no CPPTMake.objApp, PowerPoint is quit only when it has no open windows,
				// and then the first POWERPNT process is killed as well.
				if (CPPTMake.objApp == null)
				{
					world.Close();
					Marshal.ReleaseComObject(world);

					// PowerPoint File Open이 되고 있다면 pptApplication는 닫히지 않게
					if (pptApplication.Windows.Count == 0)
					{
						pptApplication.Quit();
						Marshal.ReleaseComObject(pptApplication);
                        Kill_Presentation2();
					}
				}
				else
				{
					world.Close();

                    // In the other case PowerPoint stays running. The navigation animation popup
                    // is collapsed synchronously on the window's dispatcher before
                    // savePPTPageStroke stores strokes for CPPTMake.nLatestPage.
                    Action clear = () =>
                    {
                        RegiHelperSrc.Instance.pptNaviAniPopup_Visibility = Visibility.Collapsed;
                    };
                    PowerInkWindow.Instance.Dispatcher.Invoke(clear);

                    PowerInkWindow.Instance.savePPTPageStroke(CPPTMake.nLatestPage, false);
                    Marshal.ReleaseComObject(world);
					
				}

				// A collection followed by waiting for finalizers lets released runtime callable
				// wrappers finalize, so PowerPoint's COM references are dropped.
				GC.Collect();
				GC.WaitForPendingFinalizers();

			}
			catch (COMException ex)
			{
				var errMsg = ex.Message + "\n" + ex.StackTrace + "\n-------";
                Console.Error.WriteLine( errMsg );
				// Topmost is cleared on the main window before the error message box appears.
				System.Windows.Application.Current.MainWindow.Topmost = false;

				if (ProcMark != null)
				    ProcMark = PowerInkWindow.gifPlay_Program_Kill(ProcMark);
                PowerInkWindow.bSplashNotNeed = true;

                // Messages containing "unknown member" are shown with the font-error text; all
                // others go to office2XpsErrorProcess.
                if (errMsg.IndexOf("unknown member") > -1)
                {
                    string errMsgText1 = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.OpenErrorCauseFontError");

                    Utils.MessageBoxShow(errMsgText1 + "\n" + ex.Message);
                }
                else
                {
                    office2XpsErrorProcess(ex.Message);
                }
                // Any COM failure ends with an empty result. The first PowerPoint process is
                // killed only when PowerPoint was not already running before this call.
                if (!pptWasRunning)
                    Kill_Presentation2();
                // Any COM failure reaching this catch makes the result an empty string, even after
                // an export that had already succeeded.
                xfile = "";
            }
			finally
			{
				// Runs on every exit, including the early returns, so the animation process is
				// always stopped and the splash flag set.
				if (ProcMark != null)
				    ProcMark = PowerInkWindow.gifPlay_Program_Kill(ProcMark);
                PowerInkWindow.bSplashNotNeed = true;
			}
			// Holds the .xps path, the .xps.pdf path, or an empty string after a COMException.
			return xfile;
		}

        /// <summary>
        /// Kills only the first entry of the POWERPNT process list; nothing happens when no such
        /// process exists.
        /// </summary>
        private void Kill_Presentation2()
        {
            Process[] procPPT = Process.GetProcessesByName("POWERPNT");
            if (procPPT.Count() > 0)
            {
                procPPT[0].Kill();
            }
        }
    }
}

/*
 * Converts a PowerPoint document to a fixed-format file by driving PowerPoint through COM interop,
 * and reports Office failures to the user with localized messages. PptToXps starts an animated
 * splash process and builds a tick-stamped output path under the data root's Office folder. It
 * then creates a PowerPoint Application, opens the document and exports it as XPS, retrying as PDF
 * when that export fails with 0x80004005. Handled failures end the splash, show a message and
 * return an empty string, so callers treat "" as failure and anything else as the written file's
 * path. office2XpsErrorProcess and Kill_Presentation2 serve those error paths, and whether
 * PowerPoint was already running decides how it is shut down afterwards.
 */
namespace ValdeFen
{
    #region NameSpace
    using System;
    using Localization = global::Localization;
    using Utils = PenTouchCommon.Utils;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Markup;
    using Office = Microsoft.Office.Core;
    using System.Windows.Threading;
    using System.Printing;
    using System.Windows.Ink;


    using MyCtrlLib;             // for 클래스 라이브러리.
    using System.Windows.Resources;
    using Microsoft.Office.Interop.PowerPoint;

    using System.Windows.Controls.Primitives;




    using System.Net.Mail;

    using System.Management;
    using PDFLibNet;


    #endregion

    #region a
    public partial class PageNavi2018 : System.Windows.Controls.UserControl, INotifyPropertyChanged, IPageNaviPopup, IContentsLibControl
    {
        #region Function
        /// <summary>
        /// Reports an Office conversion error. A message containing 80040154 only gets the "Office
        /// install needed" text plus the raw message, and the method returns. Any other message
        /// asks a yes/no question, and Yes opens a culture-specific Office comparison page in the
        /// default browser through ShellExecute. Eight cultures have their own page and every other
        /// culture gets the English one; str must not be null.
        /// </summary>
        internal static void office2XpsErrorProcess(string str)
        {
            string strMsg2 = Localization.LocalizationManager.LocalizationProvider.GetValue("PageNaviWindow.office2007failed") as string;
            // IndexOf returns -1 when the code is absent, so "-1 <" is true for any match,
            // including one at position 0.
            if (-1 < str.IndexOf("80040154"))
            {

                string strMsg3 = Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.OfficeInstallNeeded") as string + "\n" + str;
                Utils.MessageBoxShow(strMsg3);
                return;
            }
            if (Utils.MessageBoxShowYN(str + "\n\n" + strMsg2) == MessageBoxResult.Yes)
            {
                // The switch compares the full culture name, so a neutral or other regional
                // culture such as "ko" or "en-GB" falls through to the default page.
                switch (Localization.LocalizationManager.CurrentCulture.ToString())
                {
                    case "ko-KR":
                        CNativeWIN32.ShellExecute(0, "open", "https://products.office.com/ko-kr/compare-all-microsoft-office-products?tab=1&OCID=AID679471_OO_DLC_Q4refresh", null, null, 1);
                        break;
                    case "zh-CN":
                        CNativeWIN32.ShellExecute(0, "open", "https://products.office.com/zh-cn/compare-all-microsoft-office-products?tab=1&OCID=AID679471_OO_DLC_Q4refresh", null, null, 1);
                        break;
                    case "ja-JP":
                        CNativeWIN32.ShellExecute(0, "open", "https://products.office.com/ja-jp/compare-all-microsoft-office-products?tab=1&OCID=AID679471_OO_DLC_Q4refresh", null, null, 1);
                        break;
                    case "ru-RU":
                        CNativeWIN32.ShellExecute(0, "open", "https://products.office.com/ru-ru/compare-all-microsoft-office-products?tab=1&OCID=AID679471_OO_DLC_Q4refresh", null, null, 1);
                        break;
                    case "es-ES":
                        CNativeWIN32.ShellExecute(0, "open", "https://products.office.com/es-es/compare-all-microsoft-office-products?tab=1&OCID=AID679471_OO_DLC_Q4refresh", null, null, 1);
                        break;
                    case "fr-FR":
                        CNativeWIN32.ShellExecute(0, "open", "https://products.office.com/fr-fr/compare-all-microsoft-office-products?tab=1&OCID=AID679471_OO_DLC_Q4refresh", null, null, 1);
                        break;
                    case "ar-SA":
                        CNativeWIN32.ShellExecute(0, "open", "https://products.office.com/ar-sa/compare-all-microsoft-office-products?tab=1&OCID=AID679471_OO_DLC_Q4refresh", null, null, 1);
                        break;
                    case "th-TH":
                        CNativeWIN32.ShellExecute(0, "open", "https://products.office.com/th-th/compare-all-microsoft-office-products?tab=1&OCID=AID679471_OO_DLC_Q4refresh", null, null, 1);
                        break;
                    default: // en-US
                        CNativeWIN32.ShellExecute(0, "open", "https://products.office.com/EN/compare-all-microsoft-office-products?tab=1&OCID=AID679471_OO_DLC_Q4refresh", null, null, 1);
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the path of the exported file, for example
        /// Root\Sub\Office\xps_&lt;ticks&gt;.xps, or with ".pdf" added after the fallback, or ""
        /// when a handled failure stops the conversion. docPath must contain an extension dot after
        /// its last separator, otherwise the Substring call at the baseName step throws, and that
        /// exception is not caught here.
        /// </summary>
        public string PptToXps(string docPath)
        {
            string pptToXpsPath = docPath;            

            Process gifprocess = null;
            // Starts as true so that a COMException reaching the outer handler before PowerPoint's
            // state is measured does not lead to Kill_Presentation2.
            bool pptWasRunning = true;
            try
            {

                // The returned process handle is kept so every exit path, including the finally
                // block, can end the splash.
                gifprocess = PowerInkWindow.playAniGif(gifprocess);
                // Example: for "C:\docs\talk.v2.pptx" the last dot is the one before "pptx", so
                // the name between the separator and that dot is "talk.v2", which becomes baseName
                // "talkv2" after dots are removed. With no separator, fileNamePos is -1 and the
                // name starts at index 0.
                int extDotPos = docPath.LastIndexOf('.');
                int fileNamePos = docPath.LastIndexOf(Utils.SEPA);

                DateTime dt = DateTime.Now;
                string folder = PowerInkConfig.DataRootPath + Utils.SEPA + PageDocuFileSubFolder + Utils.SEPA + "Office";

                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                // The tick count makes the output name distinct per call; the source file name
                // plays no part in the output path.
                baseTime = String.Format("{0}", dt.Ticks);
                baseName = (docPath.Substring(fileNamePos + 1, extDotPos - fileNamePos - 1)).Replace(".", "");

                // The folder path plus "xps_" and the ticks; the ".xps" extension is added only
                // after the document has opened.
                pptToXpsPath = String.Format("{0}" + Utils.SEPA + "{1}_{2}", folder, "xps", baseTime);

                // A running PowerPoint is handled up front only on Windows 8. The presence of the
                // Office 15.0 key under CurrentUser is read as version 15, and its absence as 14;
                // no other version is distinguished.
                if (CNativeWIN32.isWindows8)
                {
                    double powerpntVersion = 0;
                    Microsoft.Win32.RegistryKey powerpoint14 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\15.0", false);
                    if (powerpoint14 != null)
                    {
                        powerpntVersion = 15;
                    }
                    else
                    {
                        powerpntVersion = 14;
                    }

                    // The splash is ended before any question is asked here, and the flag marks
                    // that no splash is needed from now on.
                    Process[] aProcesses2 = Process.GetProcessesByName("POWERPNT");
                    if (aProcesses2.Count() > 0)
                    {
                        // windows 8 현상 ...
                        if (gifprocess != null)
                        {
                            gifprocess = PowerInkWindow.gifPlay_Program_Kill(gifprocess);
                        }
                        PowerInkWindow.bSplashNotNeed = true;

                        try
                        {
                            // For version 14 the user may force-quit PowerPoint; No aborts with
                            // "". For version 15 the error is shown and the method returns ""
                            // without killing anything.
                            if (powerpntVersion <= 14)
                            {
                                string strMsg11 = Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.PowerPntForceQuitQuestionWin8") as string;
                                if (Utils.MessageBoxShowYN(strMsg11 + "[Windows8]") == MessageBoxResult.Yes)
                                {
                                    // The process list is read again because PowerPoint processes
                                    // may have started or exited while the dialog was open.
                                    aProcesses2 = Process.GetProcessesByName("POWERPNT");
                                    try
                                    {
                                        // Processes are killed one by one with a one-second pause;
                                        // an exception from any Kill ends the loop and is
                                        // swallowed.
                                        for (int f = 0; f < aProcesses2.Count(); ++f)
                                        {
                                            aProcesses2[f].Kill();
                                            System.Threading.Thread.Sleep(1000);
                                        }
                                    }
                                    catch (Exception dd)
                                    {
                                    }
                                }
                                else
                                {
                                    // Returning inside the try still runs the outer finally, which
                                    // ends the splash.
                                    return "";
                                }
                            }
                            else
                            {
                                string strMsg = Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.PowerPoint15_windows8Error") as string;
                                Utils.MessageBoxShow(strMsg + "[Windows8]");
                                return "";
                            }
                        }
                        catch (Exception sk)
                        {
                        }
                    }
                }

                Microsoft.Office.Interop.PowerPoint.Application PowerPnt;
                // Measured immediately before the Application object is created; later steps use
                // it to decide whether to quit PowerPoint or kill its process.
                pptWasRunning = Process.GetProcessesByName("POWERPNT").Length > 0;
                PowerPnt = new Microsoft.Office.Interop.PowerPoint.Application();

                Microsoft.Office.Interop.PowerPoint.Presentations objPresSet = null;

                try
                {
                    // Reading Presentations is the first call on the new object, so a broken or
                    // blocked Office installation surfaces here as a COMException.
                    objPresSet = PowerPnt.Presentations;
                }
                catch (COMException ex)
                {
                    // process kill..
                    if (gifprocess != null)
                    {
                        gifprocess = PowerInkWindow.gifPlay_Program_Kill(gifprocess);
                    }
                    PowerInkWindow.bSplashNotNeed = true;
                    Console.Error.Write(ex.Message + "\n" + ex.StackTrace);


                    // ErrorCode is a signed int HRESULT; the cast to uint lets it be compared with
                    // hex constants such as 0x80010001 that exceed int.MaxValue. The 0x80029C4A
                    // case also switches the main window to desktop mode after the message.
                    switch ((uint)ex.ErrorCode)
                    {
                        case 0x80010001:
                            Utils.MessageBoxShow(ex.Message + "\nPlease Check PowerPoint Add-In Program Now Running is Prevent This Job.");
                            break;
                        case 0x80029C4A:
                            Utils.MessageBoxShow("[Error 0x80029C4A]\nThe part of the Office files have been deleted. Reinstall.");
                            PowerInkWindow.Instance.ToBeWindowMode = PenTouchCommon.MYBOARD_MODE.DESKTOP;
                            PowerInkWindow.Instance.cmdbGotoMode_Executed(null, null);
                            break;
                        default:
                            break;
                    }

                    // A PowerPoint that ran before this call may hold the user's work: it is only
                    // released, not quit.
                    try
                    {
                        if (!pptWasRunning)
                            PowerPnt.Quit();
                        Marshal.ReleaseComObject(PowerPnt);
                    }
                    catch (Exception)
                    {
                    }

                    return "";
                }
                catch (Exception ex)
                {
                    // process kill..
                    if (gifprocess != null)
                    {
                        gifprocess = PowerInkWindow.gifPlay_Program_Kill(gifprocess);
                    }
                    PowerInkWindow.bSplashNotNeed = true;

                    // For messages containing 8002801D a repair is tried first. If
                    // CPPTMake.repair8002801d(0) returns false, the generic error dialog runs;
                    // otherwise dn, when set, is called with the original document path.
                    if (-1 < ex.Message.IndexOf("8002801D"))
                    {
                        if (
                            CPPTMake.repair8002801d(0) == false
                            )
                        {
                            office2XpsErrorProcess(ex.Message);
                        }
                        else
                        {
                            if (dn != null)
                            {
                                dn(docPath);
                            }
                        }
                    }
                    else
                    {
                        Utils.MessageBoxShow(ex.Message);
                    }
                }

                {
                    try
                    {
                        // Both window adjustments swallow their failures, so a PowerPoint that
                        // refuses them does not stop the conversion.
                        PowerPnt.WindowState = PpWindowState.ppWindowMinimized;
                    }
                    catch (Exception w)
                    {
                        Console.Error.Write(w.Message + "\n" + w.StackTrace);

                    }
                }

                try
                {
                    PowerPnt.Visible = Office.MsoTriState.msoTrue;
                }
                catch (Exception)
                {
                }

                Microsoft.Office.Interop.PowerPoint.Presentation objPres = null;
                try
                {
                    // Presentations.Open with ReadOnly and Untitled set to false and WithWindow
                    // set to true, so the document opens under its own name in a window.
                    objPres = objPresSet.Open(docPath,
                        Office.MsoTriState.msoFalse, Office.MsoTriState.msoFalse, Office.MsoTriState.msoTrue);
                }
                catch (Exception ex)
                {
                    // On an open failure the version is checked again to choose the message. For
                    // version 14 the message also lists every connected COM add-in, and in both
                    // branches PowerPoint is quit and released before "" is returned.
                    string strErr = ex.Message + "\n" + ex.StackTrace;
                    Console.Error.WriteLine(strErr);

                    string strMsg = "";
                    // PowerPoint Buggy Office Version..
                    double powerpntVersion = 0;
                    Microsoft.Win32.RegistryKey powerpoint14 = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Office\15.0", false);
                    if (powerpoint14 != null)
                    {
                        powerpntVersion = 15;
                    }
                    else
                    {
                        powerpntVersion = 14;
                    }
                    if (powerpntVersion <= 14)
                    {
                        strMsg = Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.PowerPoint14OpenError") as string;

                        Office.COMAddIns comInfo = PowerPnt.COMAddIns;
                        int nAddIns = 1;
                        // nAddIns is post-incremented, so the first connected add-in is numbered
                        // 1; disconnected add-ins are skipped without using up a number.
                        foreach (Office.COMAddIn addIn in comInfo)
                        {
                            if (addIn.Connect == true)
                            {
                                string strAddIn = "" + addIn.Description + "[" + addIn.Guid.ToString() + "]";
                                strMsg += nAddIns++.ToString() + ". " + strAddIn + "\n";
                            }
                        }
                        if (objPres != null)
                        {
                            objPres.Close();
                            Marshal.ReleaseComObject(objPres);
                        }
                        PowerPnt.Quit();
                        Marshal.ReleaseComObject(PowerPnt);
                    }
                    else
                    {
                        if (objPres != null)
                        {
                            objPres.Close();
                            Marshal.ReleaseComObject(objPres);
                        }
                        PowerPnt.Quit();
                        Marshal.ReleaseComObject(PowerPnt);
                        strMsg = Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.PowerPoint15OpenError") as string;
                    }
                    Console.Error.WriteLine(strMsg);
                    Utils.MessageBoxShow(strMsg);

                    return "";
                }

                // process kill..
                if (gifprocess != null)
                {
                    // The splash is ended once the document is open, before the export starts.
                    gifprocess = PowerInkWindow.gifPlay_Program_Kill(gifprocess);
                }
                PowerInkWindow.bSplashNotNeed = true;

                // The PDF fallback appends a further ".pdf", giving a name like
                // xps_<ticks>.xps.pdf.
                pptToXpsPath = pptToXpsPath + ".xps";

                {
                    try
                    {
                        PowerPnt.WindowState = PpWindowState.ppWindowMinimized;
                    }
                    catch (Exception)
                    {
                    }
                }

                try
                {
                    // Exports every slide with the screen intent, without frames or hidden slides,
                    // keeping IRM settings and document structure tags, and with bitmaps for
                    // missing fonts.
                    objPres.ExportAsFixedFormat(
                        pptToXpsPath,
                        PpFixedFormatType.ppFixedFormatTypeXPS,
                        PpFixedFormatIntent.ppFixedFormatIntentScreen,
                        Office.MsoTriState.msoFalse,
                        PpPrintHandoutOrder.ppPrintHandoutVerticalFirst,
                        PpPrintOutputType.ppPrintOutputSlides,
                        Office.MsoTriState.msoFalse,
                        null,
                        PpPrintRangeType.ppPrintAll,
                        "",
                        false,
                        true,
                        true,
                        true,
                        false,
                        System.Reflection.Missing.Value
                        );
                }
                catch (COMException ex)
                {
                    // Only this error code triggers the PDF retry and sets bSkipPopupForPDF. Any
                    // other COMException is rethrown to the outer handler, which reports it and
                    // returns "", and so is a failure of the PDF export itself.
                    if (ex.ErrorCode == -2147467259)
                    {
                        //  0x80004005
                        Console.Error.WriteLine(pptToXpsPath + ex.Message + "\n" + ex.StackTrace);
                        pptToXpsPath = pptToXpsPath + ".pdf";
                        bSkipPopupForPDF = true;

                        objPres.ExportAsFixedFormat(
                        pptToXpsPath,
                        PpFixedFormatType.ppFixedFormatTypePDF,
                        PpFixedFormatIntent.ppFixedFormatIntentScreen,
                        Office.MsoTriState.msoFalse,
                        PpPrintHandoutOrder.ppPrintHandoutVerticalFirst,
                        PpPrintOutputType.ppPrintOutputSlides,
                        Office.MsoTriState.msoFalse,
                        null,
                        PpPrintRangeType.ppPrintAll,
                        "",
                        false,
                        true,
                        true,
                        true,
                        false,
                        System.Reflection.Missing.Value
                        );
                    }
                    else
                    {
                        throw;
                    }
                }

                // CPPTMake.objApp 가 Null 이 아니면 visible 되지 않는 ppt 가 실행된 것이므로 문제없음.
                // 그렇지 않으면 close를 호출해서 에러를 방지한다.
                if (CPPTMake.objApp == null)
                {
                    // The presentation is closed and released in every case; PowerPoint is quit
                    // only when it has no windows left, and Kill_Presentation2 then removes the
                    // process.
                    objPres.Close();
                    Marshal.ReleaseComObject(objPres);

                    if (PowerPnt.Windows.Count == 0)
                    {
                        PowerPnt.Quit();
                        Marshal.ReleaseComObject(PowerPnt);
                        Kill_Presentation2();
                    }
                }
                else
                {
                    // The Application is left running. The popup change is marshalled
                    // synchronously to the UI thread with Dispatcher.Invoke, and the strokes for
                    // CPPTMake.nLatestPage are saved before the presentation's wrapper is
                    // released.
                    objPres.Close();

                    // ppt 마법사 로 템플릿을 미리 준비해 둔 동영상이 스킵 되는 현상 때문에 
                    // 강제로 popup을 내림(251220)
                    PowerInkWindow.Instance.Dispatcher.Invoke((Action)delegate()
                    {
                        RegiHelperSrc.Instance.pptNaviAniPopup_Visibility = Visibility.Collapsed;
                    }, null);
                    PowerInkWindow.Instance.savePPTPageStroke(CPPTMake.nLatestPage, false);

                    Marshal.ReleaseComObject(objPres);
                }

                // Forces a collection and waits for finalizers so that COM wrappers not released
                // explicitly, such as the Presentations collection, are finalized before the
                // method returns.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (COMException ex)
            {
                // The outer handler clears the main window's Topmost flag before showing its
                // message box. Messages containing "unknown member" get the font-error text, and
                // all others go to office2XpsErrorProcess.
                string strErr2 = ex.Message + "\n" + ex.StackTrace + "\n-------";

                Console.Error.WriteLine(strErr2);

                System.Windows.Application.Current.MainWindow.Topmost = false;

                // process kill..
                if (gifprocess != null)
                {
                    gifprocess = PowerInkWindow.gifPlay_Program_Kill(gifprocess);
                }
                PowerInkWindow.bSplashNotNeed = true;

                if (strErr2.IndexOf("unknown member") > -1)
                {
                    string strMsg3 = Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.OpenErrorCauseFontError") as string;
                    Utils.MessageBoxShow(strMsg3 + "\n" + ex.Message);
                }
                else
                {
                    office2XpsErrorProcess(ex.Message);
                }

                // The first PowerPoint process is killed only when PowerPoint was not already
                // running before this call.
                if (!pptWasRunning)
                    Kill_Presentation2();

                // An empty string tells the caller the conversion failed.
                pptToXpsPath = "";
            }
            finally
            {
                // process kill..
                if (gifprocess != null)
                {
                    // Runs on every exit, including early returns and non-COM exceptions that
                    // propagate out, so the splash never outlives the call.
                    gifprocess = PowerInkWindow.gifPlay_Program_Kill(gifprocess);
                }
                PowerInkWindow.bSplashNotNeed = true;
            }

            return pptToXpsPath;        // 성공시의 반환 path

        }        
        #endregion

        /// <summary>
        /// Kills only the first POWERPNT process in the array from GetProcessesByName, and does
        /// nothing when none is running; any other PowerPoint processes are left alone.
        /// </summary>
        private void Kill_Presentation2()
        {
            // ppt 에러시 칫수가 0이된 것으로  끝까지 죽지 않는 ppt프로세스 처리.
            Process[] aProcesses2 = Process.GetProcessesByName("POWERPNT");
            if (aProcesses2.Count() > 0)
            {
                aProcesses2[0].Kill();
            }
        }
    }
    #endregion
}

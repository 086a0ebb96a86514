/*
 * Decides at launch whether this process may run and under which rights, then sets up languages
 * and supports crash logging and cleanup. The constructor runs first: it hooks the
 * unhandled-exception logger, ensures a shared certificate folder exists, and reads RunAsAdmin
 * from env.ini. It may then relaunch ValdeFen.exe, either elevated via "runas" or plain, or start
 * an updater, and exit. OnStartup then registers the cultures and uses a named mutex plus the
 * cached process and screen counts to decide whether this instance continues. Static state such as
 * Args, doShutdown, m_langs_dic, cached paths and counts, and the DPI fields is shared across all
 * these members.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Resources;
using System.IO;
using System.Reflection;

using IniAPI;
using System.Windows.Input;

using System.Threading.Tasks;
using System.Diagnostics;
using System.Security.Principal;
using System.ComponentModel;
using PenTouchCommon;
using System.Security;
using System.Runtime.InteropServices;
using System.Windows.Markup;

namespace ValdeFen
{
	public partial class App : Application
	{
#region native window api Users32.dll
		private const string ExternDll_User32_dll = "user32.dll";
#endregion

		/// <summary>
		/// An exception whose Message equals this text makes CurrentDomain_UnhandledException skip
		/// all logging and message boxes.
		/// </summary>
		private const string RESTART_TO_ADMIN = "restart to Admin";
		/// <summary>
		/// The {0} placeholder receives the certificate folder path when the constructor cannot
		/// create that folder.
		/// </summary>
		public const string ERROR_STRING1 = "Could you check the folder create or modifiable rights.\nFolder path:{0}\n\nOr you must execute this application with administrator rights.";
		/// <summary>
		/// GDI GetDeviceCaps indices for logical pixels per inch, horizontally and vertically, read
		/// by GetDeviceCaps2.
		/// </summary>
		private const int LOGPIXELSX = 88;
		private const int LOGPIXELSY = 90;

        /// <summary>
        /// When true, both crash log files also receive the fixed guide text written by
        /// StreamWrite_common.
        /// </summary>
        internal static bool UWP_APP_error = false;
        /// <summary>
        /// Declared with "new", so it hides Application.Run rather than overriding it and applies
        /// only when called through the App type. After the message loop returns, bSplashNotNeed is
        /// left true in every case.
        /// </summary>
        public new int Run()
        {
            int rzt = 0;
			rzt = base.Run();
			if (!PowerInkWindow.bSplashNotNeed) {
				PowerInkWindow.bSplashNotNeed = true;
			}
			return rzt;
        }
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        [SecurityCritical]
        [SuppressUnmanagedCodeSecurity]
        internal static extern bool IsProcessDPIAware();

		/// <summary>
		/// Acts only when CNativeWIN32.isWindows10 is false. A DPI-unaware process reads the real
		/// values from the window's device context, while a DPI-aware one records 96. On Windows 10
		/// the DPI fields keep whatever they held before.
		/// </summary>
		[SecurityCritical]
		public static void GetDpiForCurrentMonitor(Object obj, IntPtr _hWnd)
		{
			bool isProcessDpiAware = IsProcessDPIAware();
			if (!CNativeWIN32.isWindows10) {
				if (!isProcessDpiAware) {
					GetDeviceCaps2(obj, _hWnd);
					return;
				}
				_devicePixelsPerInchX = 96d;
				_devicePixelsPerInchY = 96d;
			}
		}
		/// <summary>
		/// Raw GetDC import; every device context obtained through it must be returned through
		/// ReleaseDC with the same window handle.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "GetDC", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
		public static extern IntPtr /*HDC*/ IntGetDC(HandleRef hWnd);

		[DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int GetDeviceCaps(HandleRef hDC, int nIndex);

		[DllImport("user32.dll", EntryPoint = "ReleaseDC", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
		public static extern int IntReleaseDC(HandleRef hWnd, HandleRef hDC);

		/// <summary>
		/// Returns IntPtr.Zero when no device context could be obtained; callers must check for
		/// that before using it.
		/// </summary>
		public static IntPtr GetDC(HandleRef hWnd)
		{

			IntPtr hdc = IntGetDC(hWnd);

			return hdc;
		}
		/// <summary>
		/// Gets the window's device context, stores LOGPIXELSX and LOGPIXELSY into the static DPI
		/// fields, and releases the context. If GetDC fails, the fields keep their previous values,
		/// which start at 0. The HandleRef wrappers keep obj reachable for the duration of the
		/// native calls.
		/// </summary>
		[SecuritySafeCritical]
		public static void GetDeviceCaps2(Object obj, IntPtr _hWnd)
		{
			HandleRef hRef = new HandleRef(obj, _hWnd);

			IntPtr hdc = GetDC(hRef);

			if (hdc != IntPtr.Zero)
			{
				HandleRef hDCRef = new HandleRef(obj, hdc);

				_devicePixelsPerInchX = GetDeviceCaps(hDCRef, LOGPIXELSX);
				_devicePixelsPerInchY = GetDeviceCaps(hDCRef, LOGPIXELSY);

				// Pairs with the GetDC call above, so the context is not leaked on the success
				// path.
				ReleaseDC(hRef, hDCRef);
			}
		}
		public static int ReleaseDC(HandleRef hWnd, HandleRef hDC)
		{
			return IntReleaseDC(hWnd, hDC);
		}
        /// <summary>
        /// 0 means not yet counted; after the first read the value is cached, so monitors attached
        /// later are not counted.
        /// </summary>
        private static int mAllScreenCount = 0;
		public static int AllScreenCount
        {
			get
			{
				if (mAllScreenCount == 0) {
					mAllScreenCount = System.Windows.Forms.Screen.AllScreens.Count();
				}
				return mAllScreenCount;
			}
		}
		/// <summary>
		/// Stores the startup arguments, loads the culture table, then uses a named mutex to detect
		/// another running instance. A later instance continues only if the screen and
		/// process-state rules below allow it; otherwise it shuts the application down.
		/// </summary>
		protected override void OnStartup(StartupEventArgs e)
		{
			App.Args = e.Args;
			CNativeWIN32.ResumeDrawing(IntPtr.Zero);
			PowerInkConfig.setStrkey(RegiHelperSrc.strKey);
			LoadLocalLangDic();
			string LabelProcessName = "DalteVex.exe";
			try
			{
				// Initially owned, named mutex; isCreatedNew is true only for the process that
				// created it. Keeping it in the static _mutex holds it for the life of the
				// process.
				_mutex = new System.Threading.Mutex(true, LabelProcessName, out isCreatedNew);
				if (isCreatedNew)
				{
					isCreatedNew = true;
				} else if (ProcessCount > 1) {
					bool isProcessMove = false;
					// isProcessMove ends up true only when AllowNScreenProcess is set and either
					// ProcessState is 2 or the screen count is at least the process count.
					// Example: 2 screens, 3 processes, ProcessState 1 gives false, so this
					// instance shuts down.
					if (!RegiHelperSrc.Instance.AllowNScreenProcess) { // Default
						isProcessMove = false;
					} else {
						if ((RegiHelperSrc.Instance.ProcessState != 2) &&
							(AllScreenCount < ProcessCount)) {
							isProcessMove = false;
						} else {
							isProcessMove = true;
						}
					}
					if (!isProcessMove) {
						// Example: with 2 screens and 3 processes the count equals screens plus
						// one, so the fixed message is posted to the window stored in ProcessHWND
						// before shutting down.
						if (ProcessCount == AllScreenCount+1) {
							CNativeWIN32.PostMessage(RegiHelperSrc.Instance.ProcessHWND, 1476, 160201, 0);
						}
						doShutdown = true;
						Current.Shutdown();
						return;
					}
				}
			} catch (Exception ex)
			{
				// Any failure during the instance check shows the message and stack trace, then
				// shuts the application down.
				System.Windows.MessageBox.Show(ex.Message + "\n\n" + ex.StackTrace + "\n\nApplication Existing...", LabelProcessName);
				Current.Shutdown();
			}
		}

		internal static void DeleteTmpFolder(bool force = false, bool bInvokeProcess = false)
		{
			string path_tmp = PowerInkConfig.DataRootPath + Utils.SEPA + "tmp";
			DeleteFolder(force, path_tmp, bInvokeProcess);
		}

		/// <summary>
		/// With bInvokeProcess set and the helper executable present, deletion is handed to that
		/// process and nothing is deleted here. With force, each subfolder and then each file is
		/// deleted separately, so a locked entry does not stop the rest and the root folder
		/// remains. Otherwise the whole tree is deleted in one call, and any failure is swallowed.
		/// </summary>
		public static void DeleteFolder(bool force, string tmpPath, bool bInvokeProcess=false)
		{
			if (bInvokeProcess) {
				if (doRemoveTmp(tmpPath)) {
					return;
				}
			}

            try
			{
				if (System.IO.Directory.Exists(tmpPath))
				{
					if (force)
					{
						string[] assetdir_list = getDirs(tmpPath);
						for (int i = 0; i < assetdir_list.Count(); i++)
						{
							try
							{
								Directory.Delete(assetdir_list[i], true);
							}
							catch { }
						}

						string[] asset_list = getFiles(tmpPath);
						for (int i = 0; i < asset_list.Count(); i++)
						{
							try
							{
								File.Delete(asset_list[i]);
							}
							catch { }
						}
					}
					else
					{
						try
						{
							System.IO.Directory.Delete(tmpPath, true);
						}
						catch { }
					}
				}
			}
			catch (System.IO.IOException) {
			}
		}

		/// <summary>
		/// Returns true as soon as the helper exists and ShellExecute has been issued; the launch
		/// result is not checked. Arguments take the form /tmp:"&lt;folder&gt;" /title:"DalteVex".
		/// </summary>
		private static bool doRemoveTmp(string tmp_folder)
        {
			bool ret = false;
			string etc_removetmp = PowerInkConfig.AppRootPath + Utils.SEPA + "RemoveTmp" + Utils.SEPA + "remove_tmp.exe";
			if (File.Exists(etc_removetmp)) {
				ret = true;
				CNativeWIN32.ShellExecute(0, "open", etc_removetmp, "/tmp:\""+tmp_folder+"\" /title:\""+"DalteVex.exe".Replace(".exe", "")+"\"", null, (int)CNativeWIN32.ShowWindowCommands.Normal);
			}
			return ret;
        }

        /// <summary>
        /// Lists only the top-level files of the folder as full paths; a listing failure yields an
        /// empty array rather than an exception.
        /// </summary>
        private static string[] getFiles(string p)
		{
			List<string> result = new List<string>();
			DirectoryInfo d = new DirectoryInfo(p);
			FileInfo[] filesArr = null;
			try
			{
				filesArr = d.GetFiles();
			}
			catch (System.Exception)
			{
			}
			if (filesArr != null)
			{
				for (int i = 0; i < filesArr.Count(); i++)
				{
					result.Add(filesArr[i].FullName);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Same as getFiles but for immediate subfolders; a listing failure yields an empty array.
		/// </summary>
		private static string[] getDirs(string tmpPath)
		{
			List<string> result = new List<string>();
			DirectoryInfo d = new DirectoryInfo(tmpPath);
			DirectoryInfo[] files = null;
			try
			{
				files = d.GetDirectories();
			}
			catch (System.Exception)
			{
			}
			if (files != null)
			{
				for (int i = 0; i < files.Length; i++)
				{
					result.Add(files[i].FullName);
				}
			}
			return result.ToArray();
		}

		/// <summary>
		/// Guards against registering the cultures twice. The constructor may call LoadLocalLangDic
		/// before OnStartup does, and a second Add on m_langs_dic would throw.
		/// </summary>
		private static bool bLoadLocalLangDic = false;

		/// <summary>
		/// The flag is set before the try block, so a failed load is not retried. Registration
		/// order sets the SupportedCultures positions that SetupLanguage(idx) and LanguageIndex
		/// refer to: ko, en, zh, ja, ru, fr, es, ar, mn, th.
		/// </summary>
		private static void LoadLocalLangDic()
		{
			if (!bLoadLocalLangDic) {
				bLoadLocalLangDic = true;
				// ko-KR, en-US, zh-CN, ja-JP, ...
				try {
					// Resources come from the assembly loaded by the name "LocaleDic", using the
					// base name "LocaleDic.LangLib". A load failure lands in the catch below.
					Localization.LocalizationManager.LocalizationProvider =
						new Localization.ResourceFileProvider(
							"LocaleDic.LangLib",
							Assembly.Load("LocaleDic"));
					//
					System.Globalization.CultureInfo ci;
					//
					ci = new System.Globalization.CultureInfo("ko-KR");
					Localization.LocalizationManager.SupportedCultures.Add(ci);
					m_langs_dic.Add("ko", ci);
					//
					ci = new System.Globalization.CultureInfo("en-US");
					Localization.LocalizationManager.SupportedCultures.Add(ci);
					m_langs_dic.Add("en", ci);
					//
					ci = new System.Globalization.CultureInfo("zh-CN");
					Localization.LocalizationManager.SupportedCultures.Add(ci);
					m_langs_dic.Add("zh", ci);
					//
					ci = new System.Globalization.CultureInfo("ja-JP");
					Localization.LocalizationManager.SupportedCultures.Add(ci);
					m_langs_dic.Add("ja", ci);
					//
					ci = new System.Globalization.CultureInfo("ru-RU");
					Localization.LocalizationManager.SupportedCultures.Add(ci);
					m_langs_dic.Add("ru", ci);
					//
					ci = new System.Globalization.CultureInfo("fr-FR");
					Localization.LocalizationManager.SupportedCultures.Add(ci);
					m_langs_dic.Add("fr", ci);
					//
					ci = new System.Globalization.CultureInfo("es-ES");
					Localization.LocalizationManager.SupportedCultures.Add(ci);
					m_langs_dic.Add("es", ci);
					//
					ci = new System.Globalization.CultureInfo("ar-SA");
					Localization.LocalizationManager.SupportedCultures.Add(ci);
					m_langs_dic.Add("ar", ci);
					//
					ci = new System.Globalization.CultureInfo("mn-MN");
					Localization.LocalizationManager.SupportedCultures.Add(ci);
					m_langs_dic.Add("mn", ci);
					//
					ci = new System.Globalization.CultureInfo("th-TH");
					Localization.LocalizationManager.SupportedCultures.Add(ci);
					m_langs_dic.Add("th", ci);
					//
					SetupLanguage(-2);
				}
				catch (Exception ex) {
					// After a failure the application goes on. m_langs_dic may then be partly
					// filled, and SetupLanguage's lookups of "en" or "ar" can throw
					// KeyNotFoundException.
					MessageBox.Show("Localization failed" + ex.StackTrace, Process.GetCurrentProcess().ProcessName, MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
			}
		}

		private static string[] m_args;

		/// <summary>
		/// The constructor fills this from GetCommandLineArgs, where element 0 is the executable
		/// path. OnStartup later replaces it with e.Args, which has no such element, so the
		/// constructor loops start at index 1.
		/// </summary>
		public static string[] Args {
			set
			{
				m_args = value;
			}
			get
			{
				return m_args;
			}
		}

		/// <summary>
		/// When it holds a value, the unhandled-exception handler restores the taskbar to that
		/// state.
		/// </summary>
		internal static System.Nullable<CNativeWIN32.AppBarStates> appBarState;
		public static bool currentWindowTaskBarExists;

		private static string mDIR_PUBLIC_APP_CERTIFICATION = "";
		/// <summary>
		/// Built once as CommonDocuments\AppCertificate\DalteVex followed by OemProductCode, then
		/// cached. The empty string means not built yet, so a later change to OemProductCode is not
		/// reflected.
		/// </summary>
		public static string DIR_PUBLIC_APP_CERTIFICATION
		{
			get
			{
				if (mDIR_PUBLIC_APP_CERTIFICATION.Equals(""))
				{
					mDIR_PUBLIC_APP_CERTIFICATION = GetCommonDocument()
						+ Utils.SEPA + "AppCertificate"
						+ Utils.SEPA + "DalteVex.exe".Replace(".exe", "") + RegiHelperSrc.OemProductCode;
				}
				return mDIR_PUBLIC_APP_CERTIFICATION;
			}
		}

		/// <summary>
		/// Same folder layout as DIR_PUBLIC_APP_CERTIFICATION but for any assembly name and product
		/// code; it is rebuilt on every call.
		/// </summary>
		public static string DIR_PUBLIC_APP_CERTIFICATION_PEN2013_PAIR(string assemblyName, string product_code)
        {
			string ret = "";
			ret = GetCommonDocument()
				+ Utils.SEPA + "AppCertificate"
				+ Utils.SEPA + assemblyName + product_code;
			return ret;
        }

		/// <summary>
		/// Falls back to the fixed C:\Users\Public\Documents path when the system reports no common
		/// documents folder.
		/// </summary>
		private static string GetCommonDocument()
        {
			string common_doc_path = null;
			common_doc_path = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
			if (string.IsNullOrEmpty(common_doc_path))
			{
				common_doc_path = "C:" + Utils.SEPA + "Users" + Utils.SEPA + "Public" + Utils.SEPA + "Documents";
			}
			return common_doc_path;
		}

		private static int mProcessCount = 0; // Cache 
		/// <summary>
		/// Holds the expiry timestamp in milliseconds, not a duration; 0 forces a real count on the
		/// first read.
		/// </summary>
		private static long mProcessRetriveTime = 0; // 10 seconds
		/// <summary>
		/// Counting processes by name is costly, so the result is cached for 10 seconds of
		/// CurrentTimeMillis. The name is cut at its first dot, so "DalteVex.exe" and "DalteVex"
		/// are counted alike.
		/// </summary>
		public static int ProcessCount {
			get {
				long curSec = CNativeWIN32.CurrentTimeMillis();
				// Example: a read at 5000 ms counts processes and caches until 15000 ms, so a read
				// at 12000 ms returns the old count. The count includes the current process.
				if (mProcessRetriveTime < curSec) {
					mProcessCount = System.Diagnostics.Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName.Split('.')[0]).Count();
					mProcessRetriveTime = curSec + 10000L; // 10 seconds
				}
				return mProcessCount;
			}
		}

		private static string mDIR_PUBLIC_APP_CERTIFICATION_ENV_INI = null;
		/// <summary>
		/// Cached on first access; it depends on DIR_PUBLIC_APP_CERTIFICATION, which is itself
		/// cached.
		/// </summary>
		public static string DIR_PUBLIC_APP_CERTIFICATION_ENV_INI
		{
			get { if(mDIR_PUBLIC_APP_CERTIFICATION_ENV_INI == null)
					mDIR_PUBLIC_APP_CERTIFICATION_ENV_INI = DIR_PUBLIC_APP_CERTIFICATION + Utils.SEPA + "env.ini";
				return mDIR_PUBLIC_APP_CERTIFICATION_ENV_INI; }
		}

		/// <summary>
		/// An idx of -1 or lower picks a culture automatically: with LanguageIndex -1 it uses the
		/// OS two-letter language if registered, otherwise "en"; else it uses the stored index. An
		/// idx of 0 or more selects that position and persists it. Example: OS culture de-DE gives
		/// "de", which is not registered, so en-US is chosen.
		/// </summary>
		public static void SetupLanguage(int idx = -2)
		{
			if (idx <= -1)
			{
				string lang_prefix = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
				if (PowerInkConfig.LanguageIndex == -1) {
					if (m_langs_dic.ContainsKey(lang_prefix)) {
						Localization.LocalizationManager.CurrentCulture = m_langs_dic[lang_prefix];
					} else {
						Localization.LocalizationManager.CurrentCulture = m_langs_dic["en"];
					}
				} else {
					Localization.LocalizationManager.CurrentCulture = Localization.LocalizationManager.SupportedCultures[PowerInkConfig.LanguageIndex];
				}
			}
			else
			{
				Localization.LocalizationManager.CurrentCulture = Localization.LocalizationManager.SupportedCultures[idx];
				PowerInkConfig.LanguageIndex = idx;
			}

			// == on CultureInfo compares references, so this matches only when CurrentCulture
			// returns the same instance that was stored in m_langs_dic.
			if (Localization.LocalizationManager.CurrentCulture == m_langs_dic["ar"]) {
				RegiHelperSrc.Instance.ApplicationFlowDirection = System.Windows.FlowDirection.RightToLeft;
				RegiHelperSrc.Instance.ApplicationFlowDirectionLang = XmlLanguage.GetLanguage("ar-SA");
				// East and west scroll cursors are swapped for right-to-left layouts.
				RegiHelperSrc.Instance.ApplicaitonFlowDirectionCursorEast = System.Windows.Input.Cursors.ScrollW;
				RegiHelperSrc.Instance.ApplicaitonFlowDirectionCursorWest = System.Windows.Input.Cursors.ScrollE;
			} else {
				RegiHelperSrc.Instance.ApplicationFlowDirection = System.Windows.FlowDirection.LeftToRight;
				// Every non-Arabic culture gets left-to-right flow and the "ko-Kr" language tag.
				RegiHelperSrc.Instance.ApplicationFlowDirectionLang = XmlLanguage.GetLanguage("ko-Kr");
				RegiHelperSrc.Instance.ApplicaitonFlowDirectionCursorEast = System.Windows.Input.Cursors.ScrollE;
				RegiHelperSrc.Instance.ApplicaitonFlowDirectionCursorWest = System.Windows.Input.Cursors.ScrollW;
			}
		}

		/// <summary>
		/// Maps a two-letter language code to its culture; filled only by LoadLocalLangDic.
		/// </summary>
		private static Dictionary<string, System.Globalization.CultureInfo> m_langs_dic = new Dictionary<string, System.Globalization.CultureInfo>();

		internal static bool doShutdown = false;

		public static bool IsAdminRunAs = false;
		public static bool IsRunAtPromgramFiles = false;
		//
		private bool LastError = false;

        /// <summary>
        /// Runs before OnStartup. It checks admin rights and the install location, creates the
        /// certificate folder, and resolves RunAsAdmin. A non-admin process may then relaunch a
        /// copy, plain or elevated, and exit. An admin process may run the updater and exit.
        /// </summary>
        public App() : base()
		{
			// Registered first so that failures in the rest of the constructor are logged too.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
			//
			Args = System.Environment.GetCommandLineArgs();
			IsAdminRunAs = IsAdministrator();
			// The first test is case-insensitive on "program files"; the second is a
			// case-sensitive match on the x86 Program Files path.
			IsRunAtPromgramFiles = -1 < RegiHelperSrc.Instance.AppRootPath.ToLower().IndexOf("program files")
				|| -1 < RegiHelperSrc.Instance.AppRootPath.IndexOf(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86));

			// Failure does not stop the constructor; it only stores the message and sets
			// doShutdown.
			if (!Directory.Exists(DIR_PUBLIC_APP_CERTIFICATION)) {
				try {
					Directory.CreateDirectory(DIR_PUBLIC_APP_CERTIFICATION);
				} catch (System.Exception) {
					strReserveShowErrorMsg = string.Format(ERROR_STRING1, DIR_PUBLIC_APP_CERTIFICATION);
					App.doShutdown = true;
				}
			}

			// The IniFile object is created even when the file does not exist; the value is read
			// only if the file is present.
			inifile = new IniFile(DIR_PUBLIC_APP_CERTIFICATION_ENV_INI);
			string strRunAsAdmin = "";
			if (File.Exists(DIR_PUBLIC_APP_CERTIFICATION_ENV_INI)) {
				strRunAsAdmin = inifile.ReadValue(DEFAULT_SECTION, "RunAsAdmin");
			}
			// An empty value means the key or file is missing; the static default is then turned
			// into text, e.g. true becomes "True".
			if (strRunAsAdmin == "") { // NotExist
				strRunAsAdmin = RegiHelperSrc.RunAsAdmin_Static_Default + "";
			}
			// Anonymous product mode, or the one OEM product code checked below, forces RunAsAdmin
			// off.
			if (ByNotAdminRights()) {
				strRunAsAdmin = "False";
			} else {
				if (RegiHelperSrc.OemProductCode == "{8A3A163C-951C-42E1-ACE5-3F1FAC2A6F96}") {
					strRunAsAdmin = "False";
				}
			}

			// Convert.ToBoolean accepts only "true" or "false" in any letter case; any other text
			// throws FormatException.
			if (!IsAdminRunAs && Convert.ToBoolean(strRunAsAdmin)) { // Test Effectiveness
				// Re Run
				if (RegiHelperSrc.Instance.RunAsAdminFailDate == DateTime.Now.ToString("yyyy-MM-dd")
					&& 1 <= RegiHelperSrc.Instance.RunAsAdminFailCount) {
					RegiHelperSrc.Instance.RunAsAdminFailDate = "";
					RegiHelperSrc.Instance.RunAsAdminFailCount = 0;
					// OnStartup has not run yet, so the localized prompt needs the cultures now;
					// the guard flag makes the later call a no-op.
					LoadLocalLangDic();
					string msg = (string)(Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.RunAsAdminLeftQuestion"));
					if (MessageBox.Show("[DalteVex.exe]\n" + msg, "DalteVex.exe", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
						strRunAsAdmin = "False";
						RegiHelperSrc.Instance.RunAsAdmin = false;
					}

					List<String> args = new List<String>();
					// Skips the executable path and quotes arguments that contain a space but no
					// quote. Example: C:\My File.iwb becomes "C:\My File.iwb".
					for (int i = 1; i < Args.Length; ++i) {
						if (-1 < Args[i].IndexOf(" ") && -1 == Args[i].IndexOf("\"")) {
							args.Add("\"" + Args[i] + "\"");
						} else {
							args.Add(Args[i]);
						}
					}

					ProcessStartInfo proc = new ProcessStartInfo();
					proc.UseShellExecute = true;
					proc.FileName = "ValdeFen.exe";
					proc.WorkingDirectory = RegiHelperSrc.Instance.AppRootPath;
					if (Args.Length > 0) {
						proc.Arguments = String.Join(" ", args);
					}

					try {
						Process.Start(proc);
					} catch (System.Exception kex) {
						Console.Error.WriteLine("[ErrorAPP20171205_A]\n" + kex.StackTrace);
					}
					// Ends the process before the WPF application starts, whether or not the
					// relaunch succeeded.
					Environment.Exit(0);
				}
			}
			if (!IsAdminRunAs) {
				bool bSkipAdminRun = false;
				if (Convert.ToBoolean(strRunAsAdmin)) { // Test Effectiveness
					int allLen = AllScreenCount;
					int procLen = ProcessCount;
					// Example: 2 screens and 4 processes gives 3 > 2, so the process exits; with 3
					// processes, 2 > 2 is false and the checks continue.
					if (procLen - 1 > allLen) { // It means there is no enough rooms to launch multiple instances. Exit the process.
						Environment.Exit(0);
						return;
					} else {
						bool bProcessMove = false;
						// ProcessCount is cached for 10 seconds, so this normally sees the same
						// value as procLen.
						if (ProcessCount > AllScreenCount) { // Procresses is already full than #Of DisplayCount
							if (RegiHelperSrc.Instance.ProcessState == 2) {
								bProcessMove = true;
							} else {
								bProcessMove = false;
							}
						}else{
							bProcessMove = true;
						}
						if (bProcessMove) {
							List<String> args = new List<String>();
							for (int i = 1; i < Args.Length; ++i) {
								// The "/runas:true" marker identifies a relaunched copy. It blocks
								// another relaunch, so this instance continues without admin
								// rights.
								if (Args[i] == "/runas:true") {
									bSkipAdminRun = true;
								} else if (-1 < Args[i].IndexOf(" ") && -1 == Args[i].IndexOf("\"")) {
									args.Add("\"" + Args[i] + "\"");
								} else {
									args.Add(Args[i]);
								}
							}
							if (!bSkipAdminRun) {
								args.Add("/runas:true");
								ProcessStartInfo proc = new ProcessStartInfo();
								proc.UseShellExecute = true;
								proc.FileName = "ValdeFen.exe";
								proc.WorkingDirectory = RegiHelperSrc.Instance.AppRootPath;
								// The "runas" verb asks the shell for elevation; declining the
								// prompt surfaces as a Win32Exception.
								proc.Verb = "runas";
								if (Args.Length > 0) {
									proc.Arguments = String.Join(" ", args);
								}

								try {
									Process.Start(proc);
								} catch (System.ComponentModel.Win32Exception kex) {
									string currenDate = DateTime.Now.ToString("yyyy-MM-dd");
									if (RegiHelperSrc.Instance.RunAsAdminFailDate != currenDate) {
										RegiHelperSrc.Instance.RunAsAdminFailCount = 0;
									}
									RegiHelperSrc.Instance.RunAsAdminFailDate = currenDate;
									RegiHelperSrc.Instance.RunAsAdminFailCount = RegiHelperSrc.Instance.RunAsAdminFailCount + 1;
									Console.Error.WriteLine("[ErrorAPP20171205_B1]\n" + kex.StackTrace);
								} catch (System.InvalidOperationException kex) {
									Console.Error.WriteLine("[ErrorAPP20171205_B2]\n" + kex.StackTrace);
								} catch (System.Exception kex) {
									Console.Error.WriteLine("[ErrorAPP20171205_B3]\n" + kex.StackTrace);
								}
								// Exits on success and on failure alike; the elevated copy, if
								// started, carries on instead.
								Environment.Exit(0);
								return;
							}
					    }
					}
				}
			} else {
				// Calls the private static updateSiteInfoAction through reflection; if that method
				// is not found, the updater step is skipped silently.
				var mi = typeof(RegiHelperSrc).GetMethod("updateSiteInfoAction", BindingFlags.Static | BindingFlags.NonPublic);
				if (mi != null) {
					mi.Invoke(null, null);
					// Status "1" triggers an updater download. On success the updater starts
					// elevated and this process exits even if the updater file is missing. A
					// failed start resets the status to "0".
					if (RegiHelperSrc.Instance.UpdaterStatus == "1") {
						PowerInkWindow.setTargetDir();
						bool bDownUpdater = PowerInkWindow.DownloadUpdaterApp();
						if (bDownUpdater) {
							// Start updater app
							ProcessStartInfo proc = new System.Diagnostics.ProcessStartInfo();
							proc.UseShellExecute = true;
							proc.FileName = RegiHelperSrc.updateSiteInfo.Value.updaterApp;
							proc.WorkingDirectory = RegiHelperSrc.Instance.AppRootPath;
							string strKey = "DalteVex.exe";
							proc.Arguments = Utils.smart_argument(strKey);
							proc.Verb = "runas";
							try {
								if (File.Exists(proc.FileName)) {
									Process.Start(proc);
								}
							} catch (System.Exception kex) {
								Console.Error.WriteLine(RegiHelperSrc.updateSiteInfo.Value.updaterApp +" "+ strKey + "\n[ErrorAPP20171205_C]\n" + kex.StackTrace);
								RegiHelperSrc.Instance.UpdaterStatus = "0";
							}
							Environment.Exit(0);
						}
					}
				}
			}
		}

		/// <summary>
		/// True only in anonymous product mode; the constructor then never asks for elevation.
		/// </summary>
		public static bool ByNotAdminRights()
        {
			return (RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.PM_ANONYMOUS);
		}

		/// <summary>
		/// Checks the current token for the built-in Administrators role; under UAC an unelevated
		/// administrator normally reports false.
		/// </summary>
		public static bool IsAdministrator()
		{
			System.Security.Principal.WindowsIdentity identity = WindowsIdentity.GetCurrent();
			if (identity != null)
			{
				System.Security.Principal.WindowsPrincipal principal =
					new System.Security.Principal.WindowsPrincipal(identity);
				return principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
			}
			return false;
		}

        /// <summary>
        /// Millisecond timestamp taken when the App type is initialized.
        /// </summary>
        internal static long durStart = CNativeWIN32.CurrentTimeMillis();

		public static SplashScreenWindow splash = null;

        /// <summary>
        /// Stack traces containing StartWithShellExecuteEx only count as today's elevation failure.
        /// Otherwise the message is checked against RESTART_TO_ADMIN, the trace goes to stderr, and
        /// unless it comes from a faulted awaited task two log copies are written and the work is
        /// saved. The finally block restores the taskbar and, on the first call only, opens the
        /// first log.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			String srot0 = "";
			bool isErrorClass = true;
			try {
				Exception ex = (Exception)e.ExceptionObject;
				if (-1 < ex.StackTrace.ToString().IndexOf("StartWithShellExecuteEx")) {
					DateTime curDateTime = DateTime.Now;
					string currenDate = curDateTime.ToString("yyyy-MM-dd");
					if (RegiHelperSrc.Instance.RunAsAdminFailDate != currenDate) {
						RegiHelperSrc.Instance.RunAsAdminFailCount = 0;
					}
					RegiHelperSrc.Instance.RunAsAdminFailDate = currenDate;
					RegiHelperSrc.Instance.RunAsAdminFailCount = RegiHelperSrc.Instance.RunAsAdminFailCount + 1;
				}
				else {
					if (ex.Message == RESTART_TO_ADMIN) { // via restarting launcher
						return;
					}
					string tmp_str_stack = ex.StackTrace;
					// Exceptions rethrown from an awaited task clear isErrorClass, which skips the
					// log files, the save and the opening of the log.
					if (-1 < tmp_str_stack.IndexOf("System.Runtime.CompilerServices.TaskAwaiter.ThrowForNonSuccess(Task task)")) {
						isErrorClass = false;
					}
					Console.Error.WriteLine("BuildNumber" + ":" + RegiHelperSrc.Instance.OemBuildNumber);
					Console.Error.WriteLine(System.DateTime.Now.ToString());
					Console.Error.WriteLine(tmp_str_stack);
					if (isErrorClass) {
						StreamWriter file2;
						string strWindir = System.Environment.GetEnvironmentVariable("windir");
						if (null != strWindir && false == "".Equals(strWindir)) {
							srot0 = strWindir + Utils.SEPA + "Temp" + Utils.SEPA
										 + "_ErrorLog_DalteVex.exe.txt";
							// The log file is created only after the folder check; a failure to
							// write this copy is ignored so the second copy below is still written.
							try {
							if (Directory.Exists(strWindir + Utils.SEPA + "Temp")) {
								file2 = new StreamWriter(srot0, false);
								file2.WriteLine("BuildNumber" + ":" + RegiHelperSrc.Instance.OemBuildNumber);
								file2.WriteLine(System.DateTime.Now.ToString());
								file2.WriteLine(System.Reflection.Assembly.GetExecutingAssembly().Location);
								file2.WriteLine(ex.Message);
								if (UWP_APP_error) {
									StreamWrite_common(file2);
								}
								file2.WriteLine("----------");
								file2.WriteLine(tmp_str_stack);

								addProcessMemoryInfo(file2);
//
								file2.Close();
							}
							} catch (Exception) {
							}
						}
						// Unlike the first copy, failures while writing this file are not caught
						// here; the finally block still runs.
						StreamWriter fileD = new StreamWriter(DIR_PUBLIC_APP_CERTIFICATION + Utils.SEPA + "_ErrorLog.txt" , false);
						fileD.WriteLine("BuildNumber" + ":" + RegiHelperSrc.Instance.OemBuildNumber);
						fileD.WriteLine(System.DateTime.Now.ToString());
						fileD.WriteLine(System.Reflection.Assembly.GetExecutingAssembly().Location);
						fileD.WriteLine(ex.Message);
						if (UWP_APP_error) {
							StreamWrite_common(fileD);
						}
						fileD.WriteLine("----------");
						fileD.WriteLine(tmp_str_stack);
						fileD.Close();
						// Saves the current work through saveTempIwb when the main window exists.
						if (PowerInkWindow.Instance != null) {
							PowerInkWindow.Instance.saveTempIwb();
						}
					}
//
					if ( -1 < ex.Message.IndexOf("PenTouchPenLite.ElteRaLiteMainMenu.setPageList(Boolean)")) {
						MessageBox.Show("Try reinstalled the program.", "DalteVex.exe", MessageBoxButton.OK, MessageBoxImage.Exclamation);
					}
				}
			} finally {
				if (App.appBarState != null)
					CNativeWIN32.SetTaskbarState((CNativeWIN32.AppBarStates)App.appBarState);

				// LastError limits the log-opening step to one time per process. srot0 stays empty
				// when windir is not set.
				if (!LastError) {
					LastError = true;
					if (isErrorClass) {
						CNativeWIN32.ShellExecute(0, "open", srot0, null, null, (int)CNativeWIN32.ShowWindowCommands.Normal);
					}
				}
			}
		}

		/// <summary>
		/// Writes a fixed block of uninstall guide text and PowerShell command lines into the given
		/// log.
		/// </summary>
		private static void StreamWrite_common(StreamWriter file2)
        {
			file2.WriteLine("========================================");
			file2.WriteLine(":: UWP Office 365 Unistall Guide ::");
			file2.WriteLine("----------------------------------------");
			file2.WriteLine("");
			file2.WriteLine("echo \"deleting Office365...\"");
			file2.WriteLine("powershell.exe -command \"Get-AppxPackage | where-object {$_.name -like \\\"Microsoft.Office*\\\"} | Remove-AppxPackage\"");
			file2.WriteLine("echo \"completed\"");
			file2.WriteLine("");
			file2.WriteLine("echo \"deleting provisioned Office365...\"");
			file2.WriteLine("powershell.exe -command \"Get-ProvisionedAppxPackage -Online | where-object {$_.displayname -like \\\"Microsoft.Office.Desktop.*\\\"} | Remove-ProvisionedAppxPackage -Online\"");
			file2.WriteLine("powershell.exe -command \"Get-ProvisionedAppxPackage -Online | where-object {$_.displayname -like \\\"Microsoft.Office.Desktop\\\"} | Remove-ProvisionedAppxPackage -Online\"");
			file2.WriteLine("echo \"completed\"");
			file2.WriteLine("");
			file2.WriteLine("echo \"deleting provisioned OneNote...\"");
			file2.WriteLine("powershell.exe -command \"Get-ProvisionedAppxPackage -Online | where-object {$_.displayname -like \\\"Microsoft.Office.OneNote\\\"} | Remove-ProvisionedAppxPackage -Online\"");
			file2.WriteLine("echo \"completed\"");
			file2.WriteLine("");
			file2.WriteLine("pause");
			file2.WriteLine("");
			file2.WriteLine("========================================");
		}

		/// <summary>
		/// Appends one line per running process in the form "&lt;MB&gt; MB\t&lt;name&gt;", sorted
		/// by Utils.SortNumberDesending. MB is VirtualMemorySize/1024/1024 + 1; e.g. 52,428,800
		/// bytes gives 50 + 1 = 51.
		/// </summary>
		private void addProcessMemoryInfo(StreamWriter sw)
        {
			CNativeWIN32.SYSTEM_INFO sys_info = new CNativeWIN32.SYSTEM_INFO();
			CNativeWIN32.GetSystemInfo(out sys_info);

			Process[] processList = Process.GetProcesses();
			List<string> exKeep = new List<string>();

			for (int i = 0; i < processList.Count(); i++) {
				exKeep.Add((processList[i].VirtualMemorySize/1024/1024+1)+"|"+processList[i].ProcessName);
			}
			exKeep.Sort(Utils.SortNumberDesending);
			for (int i = 0; i < exKeep.Count; i++) {
				string[] exKeep2 = exKeep[i].Split('|');
				sw.WriteLine(exKeep2[0] + " MB\t" + exKeep2[1]);
			}
		}

		/// <summary>
		/// Writes the message and stack trace to a Log file beside the executing assembly. Date and
		/// time parts are not zero-padded; e.g. hour 9, minute 5, second 3 produce "953".
		/// </summary>
		protected void LogException(Exception e)
		{
			string str = Assembly.GetExecutingAssembly().Location;
			// Cutting at the last separator leaves the folder that contains the assembly.
			string startupPath = str.Remove(str.LastIndexOf(Utils.SEPA));

			DateTime now = DateTime.Now;
			string text = e.Message + "\n\nStack Trace:\n" + e.StackTrace;
			string path = startupPath + Utils.SEPA + string.Format("Log-{0}{1}{2}-{3}{4}{5}.txt", new object[]
			{
				now.Year.ToString(),
				now.Month.ToString(),
				now.Day.ToString(),
				now.Hour,
				now.Minute,
				now.Second
			});
			StreamWriter streamWriter = null;
			try
			{
				streamWriter = new StreamWriter(path, false);
				streamWriter.Write(text);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
			finally
			{
				if (streamWriter != null)
				{
					streamWriter.Close();
				}
			}
		}

		/// <summary>
		/// Shutdown only requests the end of the application, so Process.Start still runs
		/// afterwards and launches the assembly path again.
		/// </summary>
		public static void Restart()
		{
			string location = Assembly.GetExecutingAssembly().Location;
			Current.MainWindow.Close();
			Current.Shutdown();
			try {
				Process.Start(location);
			} catch (System.Exception kex) {
				Console.Error.WriteLine("[ErrorAPP20171205_D]"+kex.StackTrace);
			}
		}

		/// <summary>
		/// Deletes tmp.bdf and then the tmp folder, but only when the tmp.bdf file exists; errors
		/// are ignored.
		/// </summary>
		private void Application_SessionEnding(object sender, SessionEndingCancelEventArgs e)
		{
			string fileName = PowerInkConfig.DataRootPath + Utils.SEPA + "tmp";
			//
			if (File.Exists(fileName + ".bdf")) {
				try {
					File.Delete(fileName + ".bdf");
					if (Directory.Exists(fileName)) {
						Directory.Delete(fileName, true);
					}
				} catch (Exception) {
				}
			}
		}

		internal static System.Globalization.CultureInfo GetLangsDic(string p)
		{
			// Throws KeyNotFoundException for a code that LoadLocalLangDic did not register.
			return m_langs_dic[p];
		}

		/// <summary>
		/// Assigned in the constructor for the env.ini path.
		/// </summary>
		public static IniFile inifile = null;

		/// <summary>
		/// Keeps the named mutex from OnStartup referenced for the life of the process.
		/// </summary>
		internal static System.Threading.Mutex _mutex = null;
		internal static bool isCreatedNew = false;

		// DPI Helper
		public static double _devicePixelsPerInchX = 0;
		/// <summary>
		/// Both DPI fields stay 0 until GetDpiForCurrentMonitor or GetDeviceCaps2 fills them.
		/// </summary>
		public static double _devicePixelsPerInchY = 0;
		/// <summary>
		/// Set to the formatted ERROR_STRING1 when the certificate folder cannot be created.
		/// </summary>
		public static string strReserveShowErrorMsg = null;

		/// <summary>
		/// INI section that holds the RunAsAdmin key read by the constructor.
		/// </summary>
		public static string DEFAULT_SECTION = "Default";
	}
}

/*
 * Exposes the settings window's values as properties kept in the registry key strKey. The
 * registry-backed ones read through regGet with a default and write through regSet, which stores
 * doubles as culture-independent text and raises PropertyChanged under the value's name. Other
 * properties forward to RegHelperCom, RegiHelper or PowerInkConfig and raise the notification
 * here, so bindings to this object refresh. setDefault01 deletes the values in DefaultableValues,
 * resets the forwarded menu values and signals every property as changed. SMTP servers live in one
 * string array keyed by domain. UpdateLatestVersion asks the update site on each read, and
 * UpdateIsLatestVer compares that cached reply with the program's own version.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows;
using Microsoft.Win32;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// The settings of the settings window (wndConfig), kept in the registry under strKey like the
    /// other pieces; each setter raises PropertyChanged under the value's name.
    /// </summary>
    public partial class RegiHelperSrc
    {
        #region registry access
        /// <summary>
        /// Returns the stored value as ReadValue gives it, or defaultValue; the typed readers below
        /// convert the result.
        /// </summary>
        private object regGet(string name, object defaultValue)
        {
            return ReadValue(name, defaultValue);
        }

        /// <summary>
        /// A double is written as round-trip ("R") invariant text, so 0.75 is stored as "0.75" even
        /// where the decimal separator is a comma, and regDouble reads it back exactly. Other types
        /// go to WriteValue unchanged.
        /// </summary>
        private void regSet(string name, object value)
        {
            WriteValue(name, value is double ? ((double)value).ToString("R", CultureInfo.InvariantCulture) : value);
            // Raised on every write, even when the value is unchanged, under the registry name;
            // the properties share that name, so bindings to them refresh.
            NotifyPropertyChanged(name);
        }

        /// <summary>
        /// The typed readers convert with the invariant culture to match how regSet writes. A
        /// double stored as "0.5" reads back as 0.5 whatever the system locale.
        /// </summary>
        private int regInt(string name, int defaultValue) { return Convert.ToInt32(regGet(name, defaultValue), CultureInfo.InvariantCulture); }
        private double regDouble(string name, double defaultValue) { return Convert.ToDouble(regGet(name, defaultValue), CultureInfo.InvariantCulture); }
        private bool regBool(string name, bool defaultValue) { return Convert.ToBoolean(regGet(name, defaultValue), CultureInfo.InvariantCulture); }
        private string regString(string name, string defaultValue) { return Convert.ToString(regGet(name, defaultValue), CultureInfo.InvariantCulture); }
        #endregion

        /// <summary>Values that "restore defaults" (setDefault01) removes, so each reads its default again.</summary>
        private static readonly string[] DefaultableValues = {
            "PenWidth1", "PenWidth2", "PenWidth3", "PenWidth4", "PenWidth5", "PenWidth6", "PenWidthV",
            "EraserSize", "MonitorCount", "IsLandscape", "AlwaysTopMost", "ScreenNaviSpeed", "RealEraserSizeRatio",
            "PalmMinPX", "PointerType", "PointerCursorSize", "CursorOpacity", "IsFilterGrayscale",
            "OptPenKind", "OptPenThick", "OptPenColor", "OptBoardColor", "PPTControlOpacity", "PPTModeMainWindowOpacity",
            "PPT_PresentationMethod" };

        /// <summary>
        /// Name of a user data file; nothing in this piece uses it.
        /// </summary>
        public const string UDATA_P_SO = "udata.pso";

        #region values kept under another name (one value each)
        /// <summary>
        /// Each forwarding setter writes the value in RegHelperCom, then raises PropertyChanged
        /// here. Without that second step, controls bound to this object would not see the new
        /// ratio.
        /// </summary>
        public double MenuSizeRatio_Lite { get { return RegHelperCom.Instance.MenuSizeRatio_Lite; } set { RegHelperCom.Instance.MenuSizeRatio_Lite = value; NotifyPropertyChanged("MenuSizeRatio_Lite"); } }
        public double MenuSizeRatio2016 { get { return RegHelperCom.Instance.MenuSizeRatio2016; } set { RegHelperCom.Instance.MenuSizeRatio2016 = value; NotifyPropertyChanged("MenuSizeRatio2016"); } }
        public double MenuSizeRatio2018 { get { return RegHelperCom.Instance.MenuSizeRatio2018; } set { RegHelperCom.Instance.MenuSizeRatio2018 = value; NotifyPropertyChanged("MenuSizeRatio2018"); } }
        public double MenuSizeRatio2018Sft { get { return RegHelperCom.Instance.MenuSizeRatio2018Sft; } set { RegHelperCom.Instance.MenuSizeRatio2018Sft = value; NotifyPropertyChanged("MenuSizeRatio2018Sft"); } }

        /// <summary>The main menu's place (ProgramMainArray) as the index of the settings window's list: 0 Left, 1 Right, 2 Center, 3 Bottom, 4 Top.</summary>
        public static int ProgramMainArray_Static { get { return Array.IndexOf(MainArrayPlaces, Instance.ProgramMainArray); } set { Instance.ProgramMainArray = value >= 0 && value < MainArrayPlaces.Length ? MainArrayPlaces[value] : "Bottom"; } }
        /// <summary>
        /// The order here defines the list indexes in ProgramMainArray_Static. A stored place not
        /// in this array makes its getter return -1, and an index outside 0..4 makes its setter
        /// store "Bottom".
        /// </summary>
        private static readonly string[] MainArrayPlaces = { "Left", "Right", "Center", "Bottom", "Top" };
        /// <summary>
        /// The static forwards raise no PropertyChanged. setDefault01 covers them with its final
        /// catch-all notification.
        /// </summary>
        public static int ProgramMainArray_Static_Lite { get { return RegHelperCom.ProgramMainArray_Static_Lite; } set { RegHelperCom.ProgramMainArray_Static_Lite = value; } }
        public static int ProgramMainArray_Static_LiteA03 { get { return RegHelperCom.ProgramMainArray_Static_LiteA03; } set { RegHelperCom.ProgramMainArray_Static_LiteA03 = value; } }
        public static int LanguageIndex { get { return PowerInkConfig.LanguageIndex; } set { PowerInkConfig.LanguageIndex = value; } }

        /// <summary>
        /// Forwards to the pen settings held elsewhere and notifies under the same name here.
        /// </summary>
        public int PointLineSize { get { return PowerInkConfig.PointLineSize; } set { PowerInkConfig.PointLineSize = value; NotifyPropertyChanged("PointLineSize"); } }
        public int PenWidthS { get { return RegiHelper.Instance.PenWidthS; } set { RegiHelper.Instance.PenWidthS = value; NotifyPropertyChanged("PenWidthS"); } }
        public string ScreenBoardOrange { get { return RegiHelper.Instance.ScreenBoardOrange; } set { RegiHelper.Instance.ScreenBoardOrange = value; NotifyPropertyChanged("ScreenBoardOrange"); } }
        public string ScreenBoardYellow { get { return RegiHelper.Instance.ScreenBoardYellow; } set { RegiHelper.Instance.ScreenBoardYellow = value; NotifyPropertyChanged("ScreenBoardYellow"); } }
        public string ScreenBoardGreen { get { return RegiHelper.Instance.ScreenBoardGreen; } set { RegiHelper.Instance.ScreenBoardGreen = value; NotifyPropertyChanged("ScreenBoardGreen"); } }
        public string ScreenBoardBlue { get { return RegiHelper.Instance.ScreenBoardBlue; } set { RegiHelper.Instance.ScreenBoardBlue = value; NotifyPropertyChanged("ScreenBoardBlue"); } }
        public string ScreenBoardCobaltBlue { get { return RegiHelper.Instance.ScreenBoardCobaltBlue; } set { RegiHelper.Instance.ScreenBoardCobaltBlue = value; NotifyPropertyChanged("ScreenBoardCobaltBlue"); } }
        public string ScreenBoardPurple { get { return RegiHelper.Instance.ScreenBoardPurple; } set { RegiHelper.Instance.ScreenBoardPurple = value; NotifyPropertyChanged("ScreenBoardPurple"); } }
        #endregion

        /// <summary>The OEM product name ("" for the standard product), e.g. "Santi" or "PowerConference".</summary>
        public string OemProductTitle { get { return regString("OemProductTitle", ""); } }

        #region pen and eraser
        /// <summary>
        /// The six fixed pen widths default to 2, 4, 6, 10, 15 and 20. Deleting a value through
        /// setDefault01 makes its getter return these defaults again.
        /// </summary>
        public int PenWidth1 { get { return regInt("PenWidth1", 2); } set { regSet("PenWidth1", value); } }
        public int PenWidth2 { get { return regInt("PenWidth2", 4); } set { regSet("PenWidth2", value); } }
        public int PenWidth3 { get { return regInt("PenWidth3", 6); } set { regSet("PenWidth3", value); } }
        public int PenWidth4 { get { return regInt("PenWidth4", 10); } set { regSet("PenWidth4", value); } }
        public int PenWidth5 { get { return regInt("PenWidth5", 15); } set { regSet("PenWidth5", value); } }
        public int PenWidth6 { get { return regInt("PenWidth6", 20); } set { regSet("PenWidth6", value); } }
        public int PenWidthV { get { return regInt("PenWidthV", 3); } set { regSet("PenWidthV", value); } }
        public int EraserSize { get { return regInt("EraserSize", 30); } set { regSet("EraserSize", value); } }
        /// <summary>
        /// Scale of the genuine eraser: ToggleVisualEraser sets the eraser's ScaleTransform to this
        /// value. It also divides the window centre by it before Locate, so at 1.5 on a 1920-wide
        /// window the eraser is placed at 640, which the transform scales back to 960.
        /// </summary>
        public double RealEraserSizeRatio { get { return regDouble("RealEraserSizeRatio", 1.0); } set { regSet("RealEraserSizeRatio", value); } }
        public int PalmMinPX { get { return regInt("PalmMinPX", 40); } set { regSet("PalmMinPX", value); } }
        public bool IsFilterGrayscale { get { return regBool("IsFilterGrayscale", false); } set { regSet("IsFilterGrayscale", value); } }
        #endregion

        #region pointer
        /// <summary>0 a filled dot, 1 a ring.</summary>
        public int PointerType { get { return regInt("PointerType", 0); } set { regSet("PointerType", value); } }
        public double PointerCursorSize { get { return regDouble("PointerCursorSize", 0.5); } set { regSet("PointerCursorSize", value); } }
        public double CursorOpacity { get { return regDouble("CursorOpacity", 1.0); } set { regSet("CursorOpacity", value); } }
        #endregion

        #region optimized pen
        public int OptPenKind { get { return regInt("OptPenKind", 0); } set { regSet("OptPenKind", value); } }
        public int OptPenThick { get { return regInt("OptPenThick", 3); } set { regSet("OptPenThick", value); } }
        /// <summary>"#AARRGGBB".</summary>
        public string OptPenColor { get { return regString("OptPenColor", "#FF000000"); } set { regSet("OptPenColor", value); } }
        public string OptBoardColor { get { return regString("OptBoardColor", "#FFFFFFFF"); } set { regSet("OptBoardColor", value); } }
        public string OptimizeBGImgPath { get { return regString("OptimizeBGImgPath", ""); } set { regSet("OptimizeBGImgPath", value); } }
        #endregion

        #region general
        /// <summary>
        /// Read with default 1 when the registry holds no MonitorCount value.
        /// </summary>
        public int MonitorCount { get { return regInt("MonitorCount", 1); } set { regSet("MonitorCount", value); } }
        /// <summary>1 monitors side by side, 0 one above another.</summary>
        public int IsLandscape { get { return regInt("IsLandscape", 1); } set { regSet("IsLandscape", value); } }
        public bool AlwaysTopMost { get { return regBool("AlwaysTopMost", false); } set { regSet("AlwaysTopMost", value); } }
        public double ScreenNaviSpeed { get { return regDouble("ScreenNaviSpeed", 5.0); } set { regSet("ScreenNaviSpeed", value); } }

        /// <summary>
        /// Raises PropertyChanged for any given name without changing a value. A caller can use it
        /// to make bindings re-read a property whose backing value changed elsewhere.
        /// </summary>
        public void doNofityRunAsAdmin(string name)
        {
            NotifyPropertyChanged(name);
        }

        /// <summary>Removes the general, pen and PowerPoint values of the settings window, so each reads its default.</summary>
        public void setDefault01()
        {
            // The key is opened writable because values are deleted from it. A missing key means
            // there is nothing to remove, so the deletion step is skipped.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
            if (rk != null)
            {
                using (rk)
                {
                    // Passing false means a value that was never stored is skipped rather than
                    // throwing. Every getter then falls back to its coded default.
                    foreach (string name in DefaultableValues)
                        rk.DeleteValue(name, false);
                }
            }
            // These menu values live outside strKey and are not in DefaultableValues, so they are
            // reset by assignment. The chained assignment applies 1.0 from right to left, and each
            // setter raises its own notification.
            MenuSizeRatio = MenuSizeRatio_Lite = MenuSizeRatio2016 = MenuSizeRatio2018 = MenuSizeRatio2018Sft = 1.0;
            ProgramMainArray = "Bottom";
            ProgramMainArray_Static_Lite = 0;
            ProgramMainArray_Static_LiteA03 = 0;
            // An empty property name tells WPF bindings that every property of the object changed.
            // This makes the window re-read all the deleted values at once.
            NotifyPropertyChanged("");
        }
        #endregion

        #region PowerPoint
        public double PPTControlOpacity { get { return regDouble("PPTControlOpacity", 1.0); } set { regSet("PPTControlOpacity", value); } }
        public double PPTModeMainWindowOpacity { get { return regDouble("PPTModeMainWindowOpacity", 1.0); } set { regSet("PPTModeMainWindowOpacity", value); } }

        /// <summary>"M1" the remote control, "M2" the PowerPPT add-in.</summary>
        public string PPT_PresentationMethod { get { return regString("PPT_PresentationMethod", "M1"); } set { regSet("PPT_PresentationMethod", value); } }

        /// <summary>
        /// Any stored method other than "M1" counts as the add-in, so an unexpected value reads as
        /// IsPPTMethodPowerPPT true.
        /// </summary>
        public bool IsPPTMethodRemocon
        {
            get { return PPT_PresentationMethod == "M1"; }
            set
            {
                // Writing the string raises PropertyChanged for PPT_PresentationMethod through
                // regSet. PowerInkWindow.PowerPointPPTMethod is updated too, so the running window
                // follows the choice without a restart.
                PPT_PresentationMethod = value ? "M1" : "M2";
                PowerInkWindow.PowerPointPPTMethod = (int)(value ? PPTMethod.REMOCON : PPTMethod.POWERPPT);
                // The two flags mirror each other, so both are raised. Otherwise the radio button
                // for the other method would keep its old check state.
                NotifyPropertyChanged("IsPPTMethodRemocon");
                NotifyPropertyChanged("IsPPTMethodPowerPPT");
            }
        }

        /// <summary>
        /// Stores nothing of its own: reading and writing both go through IsPPTMethodRemocon, so
        /// the two can never disagree.
        /// </summary>
        public bool IsPPTMethodPowerPPT
        {
            get { return !IsPPTMethodRemocon; }
            set { IsPPTMethodRemocon = !value; }
        }
        #endregion

        #region mail, OtherNote and EDMS logins (passwords are stored encrypted by the window)
        /// <summary>
        /// Plain registry strings; the getters return "" when nothing is stored.
        /// </summary>
        public string SavedMailFrom { get { return regString("SavedMailFrom", ""); } set { regSet("SavedMailFrom", value); } }
        public string SavedMailPasswd { get { return regString("SavedMailPasswd", ""); } set { regSet("SavedMailPasswd", value); } }
        public string SavedMailTo { get { return regString("SavedMailTo", ""); } set { regSet("SavedMailTo", value); } }
        public string SavedSolidOtherNoteID { get { return regString("SavedSolidOtherNoteID", ""); } set { regSet("SavedSolidOtherNoteID", value); } }
        public string SavedSolidOtherNoteID2 { get { return regString("SavedSolidOtherNoteID2", ""); } set { regSet("SavedSolidOtherNoteID2", value); } }
        public string SavedSolidOtherNotePasswd { get { return regString("SavedSolidOtherNotePasswd", ""); } set { regSet("SavedSolidOtherNotePasswd", value); } }
        public string SavedSolidOtherNotePasswd2 { get { return regString("SavedSolidOtherNotePasswd2", ""); } set { regSet("SavedSolidOtherNotePasswd2", value); } }
        public string SavedSolidBookCode { get { return regString("SavedSolidBookCode", ""); } set { regSet("SavedSolidBookCode", value); } }
        public string SavedSolidPostContent { get { return regString("SavedSolidPostContent", ""); } set { regSet("SavedSolidPostContent", value); } }
        /// <summary>1 JPG, 2 all pages JPG, 3 PDF, 4 media file.</summary>
        public int SavedSolidUploadType { get { return regInt("SavedSolidUploadType", 1); } set { regSet("SavedSolidUploadType", value); } }
        public string SavedEdmsID { get { return regString("SavedEdmsID", ""); } set { regSet("SavedEdmsID", value); } }
        public string SavedEdmsID2 { get { return regString("SavedEdmsID2", ""); } set { regSet("SavedEdmsID2", value); } }
        public string SavedEdmsPasswd { get { return regString("SavedEdmsPasswd", ""); } set { regSet("SavedEdmsPasswd", value); } }
        public string SavedEdmsPasswd2 { get { return regString("SavedEdmsPasswd2", ""); } set { regSet("SavedEdmsPasswd2", value); } }
        #endregion

        #region SMTP servers
        /// <summary>The stored servers, each "domain/server/port/ssl/attachLimit".</summary>
        public string[] SMTPHostList
        {
            // The default passed is an empty array, so SMTPHostFind and the update methods find no
            // entries when nothing is stored.
            get { return (string[])regGet("SMTPHosts", new string[0]); }
        }

        private static bool SameDomain(string a, string b)
        {
            return string.Equals(a.Trim().TrimStart('@'), b.Trim().TrimStart('@'), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The server stored for the domain of an address ("x@domain" or "@domain"), null when none.</summary>
        public PoSMTP.structSMTPHost? SMTPHostFind(string address)
        {
            int at = address.IndexOf('@');
            string domain = at > -1 ? address.Substring(at) : address;
            foreach (string s in SMTPHostList)
            {
                // The first stored entry whose domain matches is returned, and later entries for
                // the same domain are never reached.
                PoSMTP.structSMTPHost h = PoSMTP.structSMTPHost.Parse(s);
                if (SameDomain(h.strDomain, domain))
                    return h;
            }
            return null;
        }

        /// <summary>
        /// Keeps every entry whose first '/'-separated field is another domain and drops any for
        /// this one, then appends the new entry. The domain therefore ends up stored once, at the
        /// end of the list. A null isUseSSL is stored as false.
        /// </summary>
        public void SMTPHostUpsert(string domain, string host, int port, bool? isUseSSL, int attachLimitMB)
        {
            List<string> list = new List<string>();
            foreach (string s in SMTPHostList)
            {
                if (!SameDomain(s.Split('/')[0], domain))
                    list.Add(s);
            }
            list.Add(new PoSMTP.structSMTPHost(domain.Trim(), host.Trim(), port, isUseSSL == true, attachLimitMB).ToString());
            // regSet notifies "SMTPHosts", which is the registry name, while bindings use the
            // property name SMTPHostList, so that name is raised as well.
            regSet("SMTPHosts", list.ToArray());
            NotifyPropertyChanged("SMTPHostList");
        }

        /// <summary>
        /// The same filter as in SMTPHostUpsert without the append, so every entry for the domain
        /// is removed. Without a match, the array is written back unchanged.
        /// </summary>
        public void SMTPHostDel(string domain)
        {
            List<string> list = new List<string>();
            foreach (string s in SMTPHostList)
            {
                if (!SameDomain(s.Split('/')[0], domain))
                    list.Add(s);
            }
            regSet("SMTPHosts", list.ToArray());
            NotifyPropertyChanged("SMTPHostList");
        }
        #endregion

        #region update check
        /// <summary>Set when the last read of the latest version failed.</summary>
        public bool LastError = false;

        public int cnt_changed_of_UpdateRunColorBrush = 0;

        /// <summary>
        /// Starts collapsed; the setter notifies on every assignment.
        /// </summary>
        private Visibility m_UpdateRunVisible = Visibility.Collapsed;
        public Visibility UpdateRunVisible
        {
            get { return m_UpdateRunVisible; }
            set { m_UpdateRunVisible = value; NotifyPropertyChanged("UpdateRunVisible"); }
        }

        private string m_UpdateLatestVersion;
        /// <summary>
        /// The version the update site offers (the first line of its reply), read from the site
        /// at each read, so each press of the check button asks again; "" with LastError set
        /// when it cannot be read.
        /// </summary>
        public string UpdateLatestVersion
        {
            get
            {
                // With no updateSiteInfo, .Value throws InvalidOperationException and lands in the
                // catch just as a network failure does, giving "" and LastError set.
                try
                {
                    using (WebClient wc = new WebClient())
                    {
                        string reply = wc.DownloadString(updateSiteInfo.Value.siteUri);
                        m_UpdateLatestVersion = reply.Trim().Split('\n')[0].Trim();
                    }
                    LastError = false;
                }
                catch (Exception)
                {
                    LastError = true;
                    m_UpdateLatestVersion = "";
                }
                return m_UpdateLatestVersion;
            }
        }

        /// <summary>
        /// Whether this program is at least the version the site offers; null until a version has
        /// been read (or when the reply is no version number).
        /// </summary>
        public bool? UpdateIsLatestVer
        {
            // Reads only the cached reply and never the network, so it stays null until
            // UpdateLatestVersion has been read.
            get
            {
                Version latest;
                // The "" left by a failed read does not parse, so a failed check gives null rather
                // than false.
                if (m_UpdateLatestVersion == null || !Version.TryParse(m_UpdateLatestVersion, out latest))
                    return null;
                return latest <= System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
            }
            // The result labels bind two-way so that the window's own Visibility settings keep
            // their bindings; the converter hands nothing back.
            set { }
        }

        /// <summary>Run the updater at the next start (UpdaterStatus "1").</summary>
        public bool UpdateRun
        {
            // Any UpdaterStatus other than "1", including an empty one, reads as false. The setter
            // stores only "1" or "0".
            get { return UpdaterStatus == "1"; }
            set { UpdaterStatus = value ? "1" : "0"; NotifyPropertyChanged("UpdateRun"); }
        }

        /// <summary>The planned update date, "yyyyMMdd", "" when none.</summary>
        public string UpdateScheduleDate { get { return regString("UpdateScheduleDate", ""); } set { regSet("UpdateScheduleDate", value); } }
        #endregion
    }
}

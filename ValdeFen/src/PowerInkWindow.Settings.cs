using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Win32;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// Opening the settings window (wndConfig) from the menus, and what of the main window it alone
    /// uses beside PowerInkWindow.ConfigHelpers.cs.
    /// </summary>
    public partial class PowerInkWindow
    {
        #region settings window
        /// <summary>Every menu's settings button ("btnConfigue") opens the settings window; usage time is recorded from the start.</summary>
        private static readonly bool settingsJoined = JoinSettings();

        private static bool JoinSettings()
        {
            EventManager.RegisterClassHandler(typeof(ButtonBase), ButtonBase.ClickEvent, new RoutedEventHandler(SettingsButton_Click));
            RecordUsedTime();
            new DispatcherTimer(TimeSpan.FromMinutes(10), DispatcherPriority.Background,
                (s, e) => RecordUsedTime(), Dispatcher.CurrentDispatcher);
            return true;
        }

        /// <summary>One usage-time record for now; a file that cannot be written is skipped.</summary>
        private static void RecordUsedTime()
        {
            try
            {
                Data.AppendUsedTime(DateTime.Now);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(Data.USEDTIMEDB + ": " + ex.Message);
            }
        }

        private static void SettingsButton_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = sender as FrameworkElement;
            if (fe != null && fe.Name == "btnConfigue" && Instance != null)
                Instance.ShowConfigWindow();
        }

        private wndConfig configWindow;

        /// <summary>Opens the settings window (one at a time) over the main window.</summary>
        public void ShowConfigWindow()
        {
            if (configWindow != null && configWindow.IsLoaded)
            {
                configWindow.Activate();
                return;
            }
            configWindow = new wndConfig();
            configWindow.Owner = this;
            configWindow.Closed += (s, e) => configWindow = null;
            configWindow.Show();
        }

        public EducationBG pEducationBG;

        /// <summary>Back to window (desktop) mode.</summary>
        public void doTobeWindowMode()
        {
            ToBeWindowMode = MYBOARD_MODE.DESKTOP;
            cmdbGotoMode_Executed(null, null);
        }

        /// <summary>The content library lists its folder again (after the folder setting changed).</summary>
        public void PopupContentLib_Opened(object sender, EventArgs e)
        {
            if (contentsLib == null)
                return;
            TreeView tree = contentsLib.getContentLibTreeView();
            TreeViewItem root = tree.Items.Count > 0 ? tree.Items[0] as TreeViewItem : null;
            if (root != null)
            {
                root.Tag = null;
                root.Items.Clear();
            }
            TreeView_Loaded(tree, null);
        }

        #endregion

        #region registration (the licence check itself stays where it is: nothing here sets Data.bAuth)
        public static bool gbRotateAuth = false;

        /// <summary>Set once the serial of this PC has been returned.</summary>
        public static bool bSerialReturned = false;

        /// <summary>The registration file of this installation.</summary>
        public string AuthPathFile2
        {
            get { return App.DIR_PUBLIC_APP_CERTIFICATION + wndConfig.AUTHO_DATA_FILE; }
        }

        /// <summary>The lines of the registration file (the serial first); one empty line when there is none.</summary>
        public static string[] strFileLine
        {
            get
            {
                string path = Instance.AuthPathFile2;
                string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
                return lines.Length > 0 ? lines : new string[] { null };
            }
        }

        /// <summary>The mark of this PC that BIT_key keeps once its serial has been returned.</summary>
        public static string makeLockKeyName()
        {
            return "<" + CGUIDMake.GetHash(Utils.getVolumnSerial() + "|" + Environment.MachineName) + ">";
        }

        // Which registration page serves the product (the newest series first, F1 for the rest).
        public static bool ckeckSerialMode_L(RegHelperCom.enumProductMode m)
        {
            return m == RegHelperCom.enumProductMode.PowerScribo_Basic || m == RegHelperCom.enumProductMode.PowerScribo360;
        }

        public static bool ckeckSerialMode_K(RegHelperCom.enumProductMode m)
        {
            return m == RegHelperCom.enumProductMode.PowerIWB || m == RegHelperCom.enumProductMode.PowerIWB_Basic;
        }

        public static bool ckeckSerialMode_J(RegHelperCom.enumProductMode m)
        {
            return m == RegHelperCom.enumProductMode.PowerScribo || m == RegHelperCom.enumProductMode.PowerScriboHWP;
        }

        public static bool ckeckSerialMode_I(RegHelperCom.enumProductMode m)
        {
            return m == RegHelperCom.enumProductMode.EdgePen || m == RegHelperCom.enumProductMode.PenPower || m == RegHelperCom.enumProductMode.Penclass;
        }

        public static bool ckeckSerialMode(RegHelperCom.enumProductMode m)
        {
            return m == RegHelperCom.enumProductMode.WritingSoftware2016 || m == RegHelperCom.enumProductMode.WritingSoftwareClass
                || m == RegHelperCom.enumProductMode.WritingSoftwareV2016Lite || m == RegHelperCom.enumProductMode.WritingSoftwareV2017Standard
                || m == RegHelperCom.enumProductMode.PowerMeetingV2016Enterprise || m == RegHelperCom.enumProductMode.PowerOffice;
        }

        /// <summary>The licence server (registry LicenseServerUrl).</summary>
        private static string LicenseServerUrl
        {
            get { return Convert.ToString(Registry.GetValue(@"HKEY_CURRENT_USER\" + RegiHelperSrc.strKey, "LicenseServerUrl", null) ?? "http://serial.vendor-license.example"); }
        }

        private NameValueCollection SerialFields()
        {
            NameValueCollection f = new NameValueCollection();
            f["ser"] = strFileLine[0] ?? "";
            f["mac"] = Data.mguid_md5;
            f["lock"] = makeLockKeyName();
            return f;
        }

        /// <summary>Posts the fields to a page of a server; the reply text, "" when there is none.</summary>
        private static string PostForm(string url, NameValueCollection fields)
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    return Encoding.UTF8.GetString(wc.UploadValues(url, "POST", fields));
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(url + ": " + ex.Message);
                return "";
            }
        }

        /// <summary>Asks the licence server about this PC's serial: result, message, passcode, dt1, dt2, possible.</summary>
        public string requestSerialInfoSubmit1(string memo)
        {
            NameValueCollection f = SerialFields();
            f["memo"] = memo;
            return PostForm(LicenseServerUrl + "/serial_info.jsp", f);
        }

        /// <summary>Asks the licence server to return the serial with the passcode it gave: result, message.</summary>
        public string requestSerialInfoSubmit2(string passcode)
        {
            NameValueCollection f = SerialFields();
            f["passcode"] = passcode;
            return PostForm(LicenseServerUrl + "/serial_return.jsp", f);
        }

        /// <summary>Tells the licence server whether this PC has given the serial up.</summary>
        public string requestSerialInfoSubmit3(bool success)
        {
            NameValueCollection f = SerialFields();
            f["result"] = success ? "OK" : "FAIL";
            return PostForm(LicenseServerUrl + "/serial_return_result.jsp", f);
        }
        #endregion

        #region OtherNote / EDMS uploads
        /// <summary>The OtherNote site (registry OtherNoteServerUrl).</summary>
        private static string OtherNoteServerUrl
        {
            get { return Convert.ToString(Registry.GetValue(@"HKEY_CURRENT_USER\" + RegiHelperSrc.strKey, "OtherNoteServerUrl", null) ?? "http://mynote.example"); }
        }

        /// <summary>Logs in: response_flag, res {user_id, user_token, user_tokenlife, user_photo [book_name, wr_id]} or res {msg}.</summary>
        public string requestOtherNoteSubmit1(string id, string password)
        {
            NameValueCollection f = new NameValueCollection();
            f["user_id"] = id;
            f["user_pw"] = password;
            return PostForm(OtherNoteServerUrl + "/login", f);
        }

        /// <summary>Uploads a file into a book with a post text: response_flag, res {msg}.</summary>
        public string requestOtherNoteSubmit2(string userId, string token, string wrId, string content, string filePath)
        {
            PostData pd = new PostData();
            pd.Params.Add(new PostDataParam("user_id", userId, PostDataParamType.Text));
            pd.Params.Add(new PostDataParam("user_token", token, PostDataParamType.Text));
            pd.Params.Add(new PostDataParam("wr_id", wrId, PostDataParamType.Text));
            pd.Params.Add(new PostDataParam("wr_content", content, PostDataParamType.Text));
            pd.Params.Add(new PostDataParam("file", Path.GetFileName(filePath), filePath, PostDataParamType.File));
            try
            {
                byte[] body = pd.GetPostData(true, true).ToArray();
                using (WebClient wc = new WebClient())
                {
                    wc.Headers[HttpRequestHeader.ContentType] = "multipart/form-data; boundary=" + PostData.boundary;
                    return Encoding.UTF8.GetString(wc.UploadData(OtherNoteServerUrl + "/upload", "POST", body));
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return "";
            }
        }
        #endregion
    }
}

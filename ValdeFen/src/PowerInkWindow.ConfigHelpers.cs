using System;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// What the main window offers the settings window (wndConfig): mail, messages, the touch
    /// keyboard, page thumbnails and edition checks.
    /// </summary>
    public partial class PowerInkWindow
    {
        #region settings window helpers
        /// <summary>Whether the main window is on the primary screen.</summary>
        public static bool isPrimaryScreen
        {
            get { return Instance == null || Instance.CurrentScreen == null || Instance.CurrentScreen.Primary; }
        }

        /// <summary>Developer mode: the registry value DevMode set to 1.</summary>
        public static bool GetDevMode
        {
            get { return Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\" + RegiHelperSrc.strKey, "DevMode", 0) ?? 0) == 1; }
        }

        /// <summary>PowerPoint through PowerPPT is offered in every edition except Penclass.</summary>
        public static bool IsAllowPowerPPTUseProduct()
        {
            return RegiHelperSrc.ProductMode != RegHelperCom.enumProductMode.Penclass;
        }

        /// <summary>How slide shows are driven: a PPTMethod value, 0 until the settings window has read it.</summary>
        public static int PowerPointPPTMethod = 0;

        public void ShowMsg(Window owner, string msg)
        {
            MessageBox.Show(owner, msg, Title, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>Opens the touch keyboard (the Ctrl+Alt+G action).</summary>
        public void CtrlAltG()
        {
            string tabTip = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "microsoft shared", "ink", "TabTip.exe");
            try
            {
                System.Diagnostics.Process.Start(File.Exists(tabTip) ? tabTip : "osk.exe");
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
        }

        /// <summary>Redraws the page's thumbnail from its canvas (or from the board canvas).</summary>
        public void CopyDesign(PageHolder sli, bool fromBoardCanvas)
        {
            if (sli == null)
                return;
            System.Windows.Media.Visual v = fromBoardCanvas || sli.canvas == null ? (System.Windows.Media.Visual)canvas : sli.canvas;
            if (v != null)
                sli.SetBrush(v);
        }
        #endregion

        #region mail
        /// <summary>The last file exported for mail.</summary>
        public static string strMailCacheFileName = "";

        private static DateTime lastMailSent = DateTime.MinValue;
        private const int MailGuardSeconds = 60;

        /// <summary>The stored SMTP server for the address's domain, null when none.</summary>
        public static PoSMTP.structSMTPHost? getSMTPInfoByFromEmailAddress(string address)
        {
            return RegiHelperSrc.Instance.SMTPHostFind(address);
        }

        /// <summary>
        /// Sends the mail through the server stored for the sender's domain. Without
        /// withoutDdosGuard a second mail within a minute is refused.
        /// </summary>
        public static void SendSMTPmail(string subject, string body, string[] to, string from, string password,
            string[] attachments, bool showResult, bool inBackground, bool withoutDdosGuard)
        {
            string title = Application.Current.MainWindow.Title;
            PoSMTP.structSMTPHost? host = getSMTPInfoByFromEmailAddress(from);
            if (host == null)
            {
                MessageBox.Show((string)Localization.LocalizationManager.LocalizationProvider.GetValue("wndConfig.Mail24"), title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (!withoutDdosGuard && (DateTime.Now - lastMailSent).TotalSeconds < MailGuardSeconds)
            {
                MessageBox.Show("Please wait a minute before sending again.", title, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            lastMailSent = DateTime.Now;
            PoSMTP smtp = new PoSMTP(host.Value);
            Dispatcher dispatcher = Application.Current.Dispatcher;
            ThreadStart send = () =>
            {
                string error = null;
                try
                {
                    smtp.Send(subject, body, to, from, password, attachments);
                }
                catch (Exception ex)
                {
                    error = ex.Message;
                }
                if (showResult || error != null)
                {
                    dispatcher.BeginInvoke(new Action(() => MessageBox.Show(error ?? "OK", title, MessageBoxButton.OK,
                        error == null ? MessageBoxImage.Information : MessageBoxImage.Warning)));
                }
            };
            if (inBackground)
                new Thread(send) { IsBackground = true }.Start();
            else
                send();
        }
        #endregion
    }
}

/*
 * Holds the constants, state fields and Win32 shell import of the wndConfig window. It declares
 * data only and runs no logic of its own.
 */
#region USING
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Drawing.Printing;
using System.Windows.Threading;
using ValdeFen;
using Microsoft.Win32;
using PDFLibNet;
using System.Windows.Media.Animation;
using MyCtrlLib;
using System.IO.Compression;
using System.Security.Cryptography;
#endregion

namespace ValdeFen
{
    /// <summary>
    /// wndConfig.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class wndConfig : Window
    {
        #region define
        public const int N100 = 100;
        public const int N2000 = 2000;
        /// <summary>
        /// Powers of ten as long values: 10^8, 10^6, 10^4 and 10^2. Being long, products with them
        /// are computed in 64-bit arithmetic.
        /// </summary>
        private const long GONG8L = 100000000L;
        private const long GONG6L = 1000000L;
        private const long GONG4L = 10000L;
        private const long GONG2L = 100L;
        private const int MAX_NOTICE_LINE_1800 = 1800;
        #endregion

        #region Data Fields
        private int mouseDownTimePT = 0;
        private DispatcherTimer timer_long_click;
        /// <summary>
        /// Static, so one list is shared by every wndConfig instance and outlives each window. It
        /// starts empty.
        /// </summary>
        public static ArrayList solidAlbums = new ArrayList();
        #endregion

        #region Variables    
        /// <summary>
        /// Starts as null, as do the JSON and hashtable fields below it, so readers must check for
        /// null before use.
        /// </summary>
        private string solidToken = null;
        private object solidJson = null;
        private Hashtable solidHashJson = null;
        private Hashtable solidHashRes = null;
        private string solidUser_tokenlife;
        private string solidUser_id;
        public bool isBadLoaded = false;
        private bool isSolidFirstLoaded = false;
        private bool isZenithFirstLoaded = false;
        private string AuthSvrRandomVal;//인증확인을 위해 보냈던 랜덤값
        private bool isSkipOnlineAuth = false;
        private bool solidEduLoginSuccessed_forsave = false;
        private bool zenithLoginSuccessed_forsave = false;

        private bool IsContentLoaded = false;
        private string fakeSerial;
        private string originSerial;

        private long n_lblRecParams_MouseDownBefore = 20;

        #endregion

        /// <summary>
        /// Starts as an empty dictionary rather than null. Dictionary.Add throws on a duplicate
        /// key.
        /// </summary>
        private Dictionary<string, string> dict_serial_list = new Dictionary<string, string>();

        #region Win32
        /// <summary>
        /// By Win32 convention, a ShellExecute return value greater than 32 means success.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ShellExecute")]
        public static extern int ShellExecute(int hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowcmd);
        #endregion

    }
}

using System;
using System.Globalization;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ValdeFen
{
    /// <summary>
    /// ValdeFen's Win32 helpers: process, message, taskbar and system calls, and the number
    /// parsing the importers use. Partial: later pieces add the members their files call.
    /// </summary>
    public static partial class CNativeWIN32
    {
        public enum ShowWindowCommands
        {
            Hide = 0,
            Normal = 1,
            ShowMinimized = 2,
            Maximize = 3,
            ShowNoActivate = 4,
            Show = 5,
            Minimize = 6,
            ShowMinNoActive = 7,
            ShowNA = 8,
            Restore = 9,
            ShowDefault = 10,
            ForceMinimize = 11
        }

        /// <summary>Taskbar states as SHAppBarMessage(ABM_SETSTATE) takes them.</summary>
        public enum AppBarStates
        {
            AlwaysOnTop = 0x00,
            AutoHide = 0x01
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEM_INFO
        {
            public ushort wProcessorArchitecture;
            public ushort wReserved;
            public uint dwPageSize;
            public IntPtr lpMinimumApplicationAddress;
            public IntPtr lpMaximumApplicationAddress;
            public UIntPtr dwActiveProcessorMask;
            public uint dwNumberOfProcessors;
            public uint dwProcessorType;
            public uint dwAllocationGranularity;
            public ushort wProcessorLevel;
            public ushort wProcessorRevision;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct APPBARDATA
        {
            public int cbSize;
            public IntPtr hWnd;
            public uint uCallbackMessage;
            public uint uEdge;
            public RECT rc;
            public IntPtr lParam;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left, top, right, bottom;
        }

        private const int ABM_SETSTATE = 0x0000000A;
        private const int WM_SETREDRAW = 0x000B;
        private const int SM_MAXIMUMTOUCHES = 95;
        private const int SM_DIGITIZER = 94;
        private const int NID_READY = 0x80;
        private const int NID_MULTI_INPUT = 0x40;

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern int ShellExecute(int hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowcmd);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        public static extern void GetSystemInfo(out SYSTEM_INFO lpSystemInfo);

        [DllImport("shell32.dll")]
        private static extern IntPtr SHAppBarMessage(int dwMessage, ref APPBARDATA pData);

        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int nIndex);

        /// <summary>Milliseconds since 1970-01-01 UTC.</summary>
        public static long CurrentTimeMillis()
        {
            return (DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks) / TimeSpan.TicksPerMillisecond;
        }

        /// <summary>Windows 8 or later (NT 6.2 and up).</summary>
        public static bool isWindows8
        {
            get
            {
                Version v = Environment.OSVersion.Version;
                return Environment.OSVersion.Platform == PlatformID.Win32NT && (v.Major > 6 || (v.Major == 6 && v.Minor >= 2));
            }
        }

        /// <summary>
        /// Windows 10 or later. Without an application manifest Environment.OSVersion stops at 6.2,
        /// so the registry's CurrentMajorVersionNumber is read first.
        /// </summary>
        public static bool isWindows10
        {
            get
            {
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                    return false;
                try
                {
                    object major = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentMajorVersionNumber", null);
                    if (major is int)
                        return (int)major >= 10;
                }
                catch (Exception)
                {
                }
                return Environment.OSVersion.Version.Major >= 10;
            }
        }

        /// <summary>Lets the window redraw again after SuspendDrawing (WM_SETREDRAW true).</summary>
        public static void ResumeDrawing(IntPtr hWnd)
        {
            if (hWnd == IntPtr.Zero)
                return;
            SendMessage(hWnd, WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
        }

        /// <summary>Sets the Windows taskbar to auto-hide or always-on-top.</summary>
        public static void SetTaskbarState(AppBarStates option)
        {
            APPBARDATA msgData = new APPBARDATA();
            msgData.cbSize = Marshal.SizeOf(msgData);
            msgData.hWnd = FindWindow("Shell_TrayWnd", null);
            msgData.lParam = (IntPtr)option;
            SHAppBarMessage(ABM_SETSTATE, ref msgData);
        }

        /// <summary>Number of touch points the digitizer reports (0 without touch).</summary>
        public static int MaxumumTouches()
        {
            return GetSystemMetrics(SM_MAXIMUMTOUCHES);
        }

        /// <summary>True when a multi-touch digitizer is present and ready.</summary>
        public static bool IsMultiTouchReady()
        {
            int value = GetSystemMetrics(SM_DIGITIZER);
            return (value & NID_READY) != 0 && (value & NID_MULTI_INPUT) != 0;
        }

        /// <summary>
        /// Puts the site's domain in the Trusted sites zone of the current user
        /// (ZoneMap\Domains\&lt;domain&gt;, value 2 for its scheme), as Internet Options does.
        /// </summary>
        public static void AddSiteToZoneTrust(string site)
        {
            Uri uri = new Uri(site);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(
                @"Software\Microsoft\Windows\CurrentVersion\Internet Settings\ZoneMap\Domains\" + uri.Host))
            {
                key.SetValue(uri.Scheme, 2, RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Parses a number written with an invariant '.' (as in SVG/IWB files and the registry),
        /// ignoring a trailing unit such as "px"; returns def when nothing can be read.
        /// </summary>
        public static double ToDouble(string s, double def)
        {
            if (string.IsNullOrEmpty(s))
                return def;
            string t = s.Trim();
            int end = 0;
            while (end < t.Length && (char.IsDigit(t[end]) || t[end] == '.' || t[end] == '-' || t[end] == '+'))
                end++;
            double d;
            if (double.TryParse(t.Substring(0, end), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return d;
            return def;
        }
    }
}

using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace powerRecorder
{
    /// <summary>
    /// What the recorder reads about its surroundings: the display DPI, the compatibility flags
    /// of its own exe, and whether the whiteboard program that it belongs to is running.
    /// </summary>
    public static class RegHelperSrc
    {
        private const string WINDOW_METRICS = "Control Panel\\Desktop\\WindowMetrics";
        private const string COMPAT_LAYERS = "Software\\Microsoft\\Windows NT\\CurrentVersion\\AppCompatFlags\\Layers";

        /// <summary>The whiteboard program's exe, and the name its single-instance mutex carries.</summary>
        private const string WHITEBOARD_PROCESS = "ValdeFen";
        private const string WHITEBOARD_PROCESS2 = "DalteVex";

        /// <summary>The DPI Windows applies to the desktop; 96 when it was never set.</summary>
        public static int AppliedDPI()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(WINDOW_METRICS))
            {
                object value = key == null ? null : key.GetValue("AppliedDPI");
                return value == null ? 96 : Convert.ToInt32(value);
            }
        }

        /// <summary>Whether the compatibility layers of that exe (for this user or the machine) hold the flag.</summary>
        public static bool HighDPINotApply(string exePath, string flag)
        {
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey key = root.OpenSubKey(COMPAT_LAYERS))
                {
                    string layers = key == null ? null : key.GetValue(exePath) as string;
                    if (layers != null && Array.IndexOf(layers.ToUpperInvariant().Split(' '), flag.ToUpperInvariant()) >= 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>The name of the running whiteboard program, or "" when it does not run.</summary>
        public static string ProcessName
        {
            get { return RunningProcessName(WHITEBOARD_PROCESS); }
        }

        /// <summary>The same under the whiteboard program's other name.</summary>
        public static string ProcessName2
        {
            get { return RunningProcessName(WHITEBOARD_PROCESS2); }
        }

        private static string RunningProcessName(string name)
        {
            Process[] found = Process.GetProcessesByName(name);
            foreach (Process p in found)
            {
                p.Dispose();
            }
            return found.Length > 0 ? name : "";
        }
    }
}

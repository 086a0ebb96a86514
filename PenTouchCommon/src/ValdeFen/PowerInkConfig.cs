using Microsoft.Win32;

namespace ValdeFen
{
    /// <summary>
    /// Program-wide configuration shared by ValdeFen.exe and its libraries. The program hands over
    /// its registry key (HKCU) with setStrkey at start; the settings classes of the libraries
    /// (RegHelperCom, RegiHelper, RegiHelperCtrl) keep their values under that key.
    /// </summary>
    public static partial class PowerInkConfig
    {
        static string strKey = @"Software\ValdeFen";

        public static void setStrkey(string key)
        {
            strKey = key;
        }

        /// <summary>
        /// Opens the settings key for writing, creating it when it is missing.
        /// </summary>
        internal static RegistryKey OpenKey()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey(strKey, true);
            if (rk == null)
                rk = Registry.CurrentUser.CreateSubKey(strKey);
            return rk;
        }

        /// <summary>
        /// Reads a value; a missing one is written with its default first, so the registry always
        /// holds the value after the first read.
        /// </summary>
        internal static object ReadOrInit(string name, object defaultValue)
        {
            using (RegistryKey rk = OpenKey())
            {
                object value = rk.GetValue(name);
                if (value == null)
                {
                    rk.SetValue(name, defaultValue);
                    value = defaultValue;
                }
                return value;
            }
        }

        internal static void Write(string name, object value)
        {
            using (RegistryKey rk = OpenKey())
            {
                rk.SetValue(name, value);
            }
        }

        /// <summary>
        /// True when the board spans the whole virtual screen of several monitors (registry value
        /// SupportDualMonitor, 1 = on; off by default).
        /// </summary>
        public static bool SupportDualMonitor
        {
            get { return System.Convert.ToInt32(ReadOrInit("SupportDualMonitor", 0)) != 0; }
        }
    }
}

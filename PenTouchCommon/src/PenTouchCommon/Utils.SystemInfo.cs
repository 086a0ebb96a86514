/*
 * Gathers system facts for display: today's date, the OS install and BIOS release dates read
 * through WMI, and the installed .NET Framework versions read from the registry. Both WMI methods
 * share WmiDate, which returns "" on any failure. Callers add their label only when a date came
 * back.
 */
using System;
using System.Globalization;
using System.Management;
using System.Text;
using Microsoft.Win32;

namespace PenTouchCommon
{
    public partial class Utils
    {
        /// <summary>Today as yyyyMMdd, e.g. "20240131".</summary>
        public static string nowYYYYMMDD()
        {
            // An offset of 0 days gives today in the same culture-invariant format.
            return getYYYYMMDD(0);
        }

        /// <summary>"OS install: yyyy-MM-dd" from WMI (Win32_OperatingSystem), "" when WMI cannot tell.</summary>
        public static string GetWMIOSInstallDate()
        {
            string d = WmiDate("Win32_OperatingSystem", "InstallDate");
            return d == "" ? "" : "OS install: " + d;
        }

        /// <summary>"BIOS release: yyyy-MM-dd" from WMI (Win32_BIOS), "" when WMI cannot tell.</summary>
        public static string GetWMIBiosReleaseDate()
        {
            string d = WmiDate("Win32_BIOS", "ReleaseDate");
            return d == "" ? "" : "BIOS release: " + d;
        }

        private static string WmiDate(string wmiClass, string property)
        {
            try
            {
                // The WQL query is built from the class and property names. The first instance
                // with a non-empty value decides the result.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT " + property + " FROM " + wmiClass))
                {
                    foreach (ManagementBaseObject o in searcher.Get())
                    {
                        string dmtf = Convert.ToString(o[property]);
                        // WMI gives dates as DMTF strings; these are turned into a DateTime and
                        // then written as yyyy-MM-dd.
                        if (dmtf != "")
                            return ManagementDateTimeConverter.ToDateTime(dmtf).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (Exception)
            {
            }
            // This is reached when there is no instance, when every value is empty, or on any
            // exception, such as WMI being unavailable or an unparseable date.
            return "";
        }

        /// <summary>
        /// The installed .NET Framework versions, one line each, as the registry lists them under
        /// NET Framework Setup\NDP (4.5 and later by their release number).
        /// </summary>
        public static string GetNetFrameVersionFromRegistry()
        {
            StringBuilder sb = new StringBuilder();
            // The 32-bit registry view is opened explicitly, so the same keys are read whatever
            // the process bitness.
            using (RegistryKey hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            using (RegistryKey ndp = hklm.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\"))
            {
                if (ndp == null)
                    return "";
                foreach (string name in ndp.GetSubKeyNames())
                {
                    // Only subkeys whose names start with "v" are treated as versions.
                    if (!name.StartsWith("v"))
                        continue;
                    using (RegistryKey ver = ndp.OpenSubKey(name))
                    {
                        string version = Convert.ToString(ver.GetValue("Version", ""));
                        if (version != "")
                            sb.Append(name).Append("  ").Append(version).Append('\n');
                        // Profile subkeys carry their own Version and, from 4.5 on, a Release
                        // value. Each one gives its own line, such as "v4 Full  <version>
                        // (release <number>)".
                        foreach (string sub in ver.GetSubKeyNames())
                        {
                            using (RegistryKey profile = ver.OpenSubKey(sub))
                            {
                                string v = Convert.ToString(profile.GetValue("Version", ""));
                                if (v != "")
                                    sb.Append(name).Append(' ').Append(sub).Append("  ").Append(v)
                                      .Append(profile.GetValue("Release") != null ? "  (release " + profile.GetValue("Release") + ")" : "")
                                      .Append('\n');
                            }
                        }
                    }
                }
            }
            // The result holds one '\n'-terminated line per version found, and is "" when none are
            // found.
            return sb.ToString();
        }
    }
}

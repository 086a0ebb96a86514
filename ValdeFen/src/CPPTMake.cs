using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace ValdeFen
{
    /// <summary>
    /// ValdeFen's PowerPoint helper: the PowerPoint instance that runs a slide show for the board (objApp,
    /// null when none does), the last file and page it showed, and the clean-up of PowerPoint processes and
    /// of a broken PowerPoint type-library registration (error 0x8002801D) around document conversion.
    /// </summary>
    public partial class CPPTMake
    {
        /// <summary>PowerPoint's type library; a version registered for a file that is gone makes automation fail with 0x8002801D.</summary>
        private const string PowerPointTypeLib = @"TypeLib\{91493440-5A91-11CF-8700-00AA0060263B}";

        public static CPPTMake Instance;
        public static PowerPoint.Application objApp;
        public static string strLatestFile = "";
        public static int nLatestPage = 0;

        /// <summary>
        /// Ends PowerPoint processes: with bOnlyHidden only those without a window (instances left behind by a
        /// conversion), else every one.
        /// </summary>
        public static void POWERPNTkill(bool bOnlyHidden)
        {
            foreach (Process p in Process.GetProcessesByName("POWERPNT"))
            {
                try
                {
                    if (!bOnlyHidden || p.MainWindowHandle == IntPtr.Zero)
                    {
                        p.Kill();
                        p.WaitForExit(3000);
                    }
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("POWERPNTkill: " + e.Message);
                }
                finally
                {
                    p.Dispose();
                }
            }
        }

        /// <summary>
        /// Removes the registrations of PowerPoint's type library whose library file no longer exists, the
        /// cause of error 0x8002801D after an Office version change. Returns true when one was removed (the
        /// import can be tried again), false when there was nothing to repair or no right to change it.
        /// nTry counts the attempts made so far; only the first one repairs.
        /// </summary>
        public static bool repair8002801d(int nTry)
        {
            if (0 < nTry)
                return false;
            bool repaired = false;
            try
            {
                using (RegistryKey typeLib = Registry.ClassesRoot.OpenSubKey(PowerPointTypeLib, true))
                {
                    if (typeLib == null)
                        return false;
                    foreach (string version in typeLib.GetSubKeyNames())
                    {
                        if (!VersionFileExists(typeLib, version))
                        {
                            typeLib.DeleteSubKeyTree(version);
                            repaired = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("repair8002801d: " + e.Message);
                return false;
            }
            return repaired;
        }

        /// <summary>A version is sound when any of its "win32"/"win64" library paths is an existing file.</summary>
        private static bool VersionFileExists(RegistryKey typeLib, string version)
        {
            using (RegistryKey v = typeLib.OpenSubKey(version))
            {
                if (v == null)
                    return false;
                foreach (string lcid in v.GetSubKeyNames())
                {
                    using (RegistryKey l = v.OpenSubKey(lcid))
                    {
                        if (l == null)
                            continue;
                        foreach (string platform in new[] { "win32", "win64" })
                        {
                            using (RegistryKey p = l.OpenSubKey(platform))
                            {
                                string path = p == null ? null : p.GetValue("") as string;
                                if (!string.IsNullOrEmpty(path) && File.Exists(path.Trim('"')))
                                    return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
    }
}

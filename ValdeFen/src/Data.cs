using System;
using System.IO;

namespace ValdeFen
{
    /// <summary>
    /// Registration state and machine identity shared by the program's windows, and the file of
    /// usage-time records the settings window reports on.
    /// </summary>
    public static class Data
    {
        /// <summary>True only once the licence check has confirmed this copy; false until then.</summary>
        public static bool bAuth = false;

        /// <summary>The code issued at registration, "a" while there is none. It is also the key of the saved passwords.</summary>
        public static string authCode = "a";

        /// <summary>MD5 of this machine's GUID, "" until the settings window has read it.</summary>
        public static string mguid_md5 = "";

        /// <summary>
        /// Usage-time records: one little-endian Int64 per ten minutes of use, the local time packed
        /// as yyyyMMddHHmm (e.g. 202403151230).
        /// </summary>
        public static string USEDTIMEDB = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ValdeFen", "UsedTime.dat");

        /// <summary>Appends the record of the given time to USEDTIMEDB.</summary>
        public static void AppendUsedTime(DateTime t)
        {
            long packed = t.Year * 100000000L + t.Month * 1000000L + t.Day * 10000L + t.Hour * 100L + t.Minute;
            Directory.CreateDirectory(Path.GetDirectoryName(USEDTIMEDB));
            using (FileStream fs = new FileStream(USEDTIMEDB, FileMode.Append, FileAccess.Write))
            {
                fs.Write(BitConverter.GetBytes(packed), 0, 8);
            }
        }
    }
}

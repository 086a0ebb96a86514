using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;

namespace ValdeFen
{
    public static partial class CNativeWIN32
    {
        /// <summary>
        /// Brings the window to the front and gives it keyboard focus. Windows may refuse when the
        /// calling process is not the foreground one, and then the call returns false.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Counts milliseconds since the system started as a 64-bit value, so it does not wrap
        /// after 49.7 days as GetTickCount does.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern long GetTickCount64();

        /// <summary>Windows 7 (6.1) or later.</summary>
        public static bool isWindows7over
        {
            // Compares the whole version, so 6.1 and 6.2 count and 6.0 does not. This test does
            // not check the platform.
            get { return Environment.OSVersion.Version >= new Version(6, 1); }
        }

        /// <summary>The NetBIOS name of this computer.</summary>
        public static string GetComputerName()
        {
            return Environment.MachineName;
        }

        /// <summary>Zips the files of a folder (with its sub-folders) into zipName, then deletes the folder.</summary>
        public static void doZip_move(string folder, string zipName)
        {
            // The delete has to come first: FileMode.CreateNew below throws when the file already
            // exists.
            if (File.Exists(zipName))
                File.Delete(zipName);
            // Trimming and adding back one separator makes root end in exactly one separator.
            // Substring(root.Length) then gives a relative entry name with no leading separator.
            // For example, root "C:\data\" and file "C:\data\a\b.txt" give entry "a/b.txt".
            string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            using (ZipArchive zip = new ZipArchive(new FileStream(zipName, FileMode.CreateNew), ZipArchiveMode.Create))
            {
                // Only files become entries, so an empty sub-folder is not kept in the archive.
                foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
                {
                    ZipArchiveEntry entry = zip.CreateEntry(file.Substring(root.Length).Replace(Path.DirectorySeparatorChar, '/'));
                    using (Stream to = entry.Open())
                    using (FileStream from = File.OpenRead(file))
                    {
                        from.CopyTo(to);
                    }
                }
            }
            // This runs only after the archive is disposed and every source file is closed. An
            // exception while zipping leaves the folder in place.
            Directory.Delete(root, true);
        }
    }
}

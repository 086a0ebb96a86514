using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Xml.Linq;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// The helpers the document readers (IWB/SVG files, Office imports) call: file and zip handling,
    /// time stamps, and the SVG values (attributes, colours, sizes).
    /// </summary>
    public static partial class CNativeWIN32
    {
        /// <summary>Milliseconds since the system started (the tick count).</summary>
        public static long TickMillis()
        {
            return Utils.TickMillis();
        }

        /// <summary>The local time as "yyyyMMdd_HHmmss", e.g. 20240131_235959.</summary>
        public static string getYYYYMMDD_HHmmss()
        {
            return DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>The attributes of an XML element (the properties of an SVG element).</summary>
        public static IEnumerable<XAttribute> ToP(XElement element)
        {
            return element.Attributes();
        }

        /// <summary>Copies a file, making the target's folder first; an existing target is replaced.</summary>
        public static void FileCopy_makedir(string source, string target)
        {
            string dir = Path.GetDirectoryName(target);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            File.Copy(source, target, true);
        }

        /// <summary>
        /// Unpacks the zip file into dir (made if missing); entries that would land outside dir are
        /// skipped, existing files are replaced.
        /// </summary>
        public static void UnZip(string dir, string zipFile)
        {
            Directory.CreateDirectory(dir);
            string root = Path.GetFullPath(dir + Path.DirectorySeparatorChar);
            using (ZipArchive zip = new ZipArchive(File.OpenRead(zipFile), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string target = Path.GetFullPath(Path.Combine(dir, entry.FullName));
                    if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (string.IsNullOrEmpty(entry.Name))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (Stream src = entry.Open())
                    using (FileStream dst = File.Create(target))
                        src.CopyTo(dst);
                }
            }
        }

        /// <summary>The text without the characters XML 1.0 does not allow (control characters but tab, CR, LF).</summary>
        public static string sanitizeText(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c == '\t' || c == '\n' || c == '\r' || (c >= 0x20 && c <= 0xD7FF) || (c >= 0xE000 && c <= 0xFFFD) || char.IsSurrogate(c))
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>The names of the running processes (the Office and HWP programs a conversion may start).</summary>
        public static List<string> getModuleList()
        {
            List<string> names = new List<string>();
            foreach (Process p in Process.GetProcesses())
            {
                try
                {
                    names.Add(p.ProcessName);
                }
                catch (InvalidOperationException)
                {
                }
            }
            return names;
        }

        /// <summary>
        /// An SVG colour ("#rgb", "#rrggbb", "rgb(r,g,b)" or a colour name) with the opacity (0-1) as its
        /// alpha; an empty or unknown colour is black.
        /// </summary>
        public static Color getRgb2Color(string rgb, string opacity)
        {
            Color c = Colors.Black;
            string s = (rgb ?? "").Trim();
            if (s.StartsWith("rgb(", StringComparison.OrdinalIgnoreCase) && s.EndsWith(")"))
            {
                string[] v = s.Substring(4, s.Length - 5).Split(',');
                if (v.Length == 3)
                    c = Color.FromRgb(ToByte(v[0]), ToByte(v[1]), ToByte(v[2]));
            }
            else if (s.Length == 4 && s[0] == '#')
            {
                s = "#" + s[1] + s[1] + s[2] + s[2] + s[3] + s[3];
                c = (Color)ColorConverter.ConvertFromString(s);
            }
            else if (s.Length > 0)
            {
                try
                {
                    c = (Color)ColorConverter.ConvertFromString(s);
                }
                catch (FormatException)
                {
                }
            }
            double a = ToDouble(opacity, 1);
            c.A = (byte)Math.Round(Math.Max(0, Math.Min(1, a)) * 255);
            return c;
        }

        private static byte ToByte(string v)
        {
            v = v.Trim();
            double d = v.EndsWith("%") ? ToDouble(v.TrimEnd('%'), 0) * 2.55 : ToDouble(v, 0);
            return (byte)Math.Max(0, Math.Min(255, Math.Round(d)));
        }

        /// <summary>
        /// An SVG length in pixels: a plain number or "px" as is, "pt" at 96/72, "in", "cm" and "mm" at
        /// 96 pixels an inch; 0 when nothing can be read.
        /// </summary>
        public static double getPixelDouble(string size)
        {
            if (string.IsNullOrEmpty(size))
                return 0;
            string s = size.Trim().ToLowerInvariant();
            double d = ToDouble(s, 0);
            if (s.EndsWith("pt")) return d * 96.0 / 72.0;
            if (s.EndsWith("in")) return d * 96.0;
            if (s.EndsWith("cm")) return d * 96.0 / 2.54;
            if (s.EndsWith("mm")) return d * 96.0 / 25.4;
            return d;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Media;

namespace ValdeFen
{
    public static partial class CNativeWIN32
    {
        private static readonly Random random = new Random();

        public static long TickMillis()
        {
            return Utils.TickMillis();
        }

        public static string getYYYYMMDD_HHmmss()
        {
            return DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>Copies src to dest, creating dest's folder first and replacing an existing dest.</summary>
        public static void FileCopy_makedir(string src, string dest)
        {
            string dir = Path.GetDirectoryName(dest);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            File.Copy(src, dest, true);
        }

        /// <summary>Extracts the zip file into destDir (entries that would land outside it are skipped).</summary>
        public static void UnZip(string destDir, string zipFile)
        {
            string root = Path.GetFullPath(destDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(root);
            using (ZipArchive zip = new ZipArchive(File.OpenRead(zipFile), ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    string target = Path.GetFullPath(Path.Combine(root, entry.FullName));
                    if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    using (Stream from = entry.Open())
                    using (FileStream to = File.Create(target))
                        from.CopyTo(to);
                }
            }
        }

        /// <summary>The text without the characters XML 1.0 does not allow.</summary>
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

        /// <summary>An SVG colour ("#rrggbb", "#rgb", "rgb(r,g,b)", a colour name) with an opacity "0".."1"; black when unreadable.</summary>
        public static Color getRgb2Color(string rgb, string opacity)
        {
            Color c = Colors.Black;
            string s = (rgb ?? "").Trim();
            try
            {
                if (s.StartsWith("rgb(", StringComparison.OrdinalIgnoreCase))
                {
                    string[] p = s.Substring(4).TrimEnd(')').Split(',');
                    c = Color.FromRgb((byte)ToDouble(p[0], 0), (byte)ToDouble(p[1], 0), (byte)ToDouble(p[2], 0));
                }
                else if (s.StartsWith("#") && s.Length == 4)
                {
                    c = (Color)ColorConverter.ConvertFromString("#" + s[1] + s[1] + s[2] + s[2] + s[3] + s[3]);
                }
                else if (s.Length > 0 && s != "none")
                {
                    c = (Color)ColorConverter.ConvertFromString(s);
                }
            }
            catch (FormatException)
            {
            }
            catch (IndexOutOfRangeException)
            {
            }
            double a = Math.Max(0, Math.Min(1, ToDouble(opacity, 1)));
            c.A = (byte)Math.Round(c.A * a);
            return c;
        }

        /// <summary>A CSS length in pixels: "12", "12px", "9pt" (96/72 px a point), "1in", "1cm", "10mm"; 0 when unreadable.</summary>
        public static double getPixelDouble(string length)
        {
            string s = (length ?? "").Trim().ToLowerInvariant();
            double factor = 1;
            string[][] units = { new[] { "px", "1" }, new[] { "pt", "1.3333333333" }, new[] { "in", "96" }, new[] { "cm", "37.795275591" }, new[] { "mm", "3.7795275591" } };
            foreach (string[] u in units)
            {
                if (s.EndsWith(u[0]))
                {
                    s = s.Substring(0, s.Length - 2);
                    factor = double.Parse(u[1], CultureInfo.InvariantCulture);
                    break;
                }
            }
            return ToDouble(s, 0) * factor;
        }

        /// <summary>The MD5 of the text (UTF-8) as 32 hexadecimal digits.</summary>
        public static string GetMD5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash)
                    sb.Append(b.ToString("X2"));
                return sb.ToString();
            }
        }

        /// <summary>n random letters and digits.</summary>
        public static string RandomString(int n)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            StringBuilder sb = new StringBuilder(n);
            lock (random)
            {
                for (int i = 0; i < n; i++)
                    sb.Append(chars[random.Next(chars.Length)]);
            }
            return sb.ToString();
        }

        /// <summary>The file names of the modules loaded in this process (written to the console, for diagnosing the HWP control).</summary>
        public static List<string> getModuleList()
        {
            List<string> list = new List<string>();
            foreach (ProcessModule m in Process.GetCurrentProcess().Modules)
                list.Add(m.FileName);
            Console.Error.WriteLine("modules: " + string.Join(";", list));
            return list;
        }
    }
}

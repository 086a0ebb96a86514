using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace PenTouchCommon
{
    public partial class Utils
    {
        /// <summary>The path separator of file paths ("\" on Windows).</summary>
        public static readonly string SEPA = Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// A number written with '.' as decimal point whatever the culture (registry and file
        /// values); def when the text is empty or not a number.
        /// </summary>
        public static double ToDouble(string s, double def)
        {
            double d;
            if (!string.IsNullOrEmpty(s) && double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                return d;
            return def;
        }

        /// <summary>True while a debugger is attached: settings then reject bad values loudly.</summary>
        public static bool isDebugMode()
        {
            return Debugger.IsAttached;
        }

        /// <summary>The date days from today as yyyyMMdd, e.g. "20240131" (0 = today).</summary>
        public static string getYYYYMMDD(int days)
        {
            return DateTime.Now.AddDays(days).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>One command-line argument, quoted when it holds a space.</summary>
        public static string smart_argument(string arg)
        {
            if (arg.IndexOf(' ') > -1 && !arg.StartsWith("\""))
                return "\"" + arg + "\"";
            return arg;
        }

        /// <summary>
        /// Orders "number|text" entries by their leading number, largest first; entries whose
        /// number cannot be read come last.
        /// </summary>
        public static int SortNumberDesending(string a, string b)
        {
            return LeadingNumber(b).CompareTo(LeadingNumber(a));
        }

        private static long LeadingNumber(string s)
        {
            long n;
            string head = s == null ? "" : s.Split('|')[0];
            return long.TryParse(head, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : long.MinValue;
        }
    }
}

using System;
using System.IO;
using System.Windows.Media;

namespace SimpleStreamer
{
    /// <summary>
    /// Small helpers of PenStation: the path separator, the developer-log switch and the parsing of
    /// stored colours.
    /// </summary>
    public static class Utils
    {
        public static readonly string SEPA = Path.DirectorySeparatorChar.ToString();

        /// <summary>
        /// Developer mode (gateway events written to the log) is on when PenStation is started with
        /// the argument /dev.
        /// </summary>
        public static readonly bool GetDevMode = Array.Exists(Environment.GetCommandLineArgs(), a => string.Equals(a, "/dev", StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Parses a colour such as "#FF1E90FF" or "DodgerBlue" into a brush and its channels; text
        /// that is no colour gives DodgerBlue, the default user colour.
        /// </summary>
        public static SolidColorBrush Color2Brush(string s, out int a, out int r, out int g, out int b)
        {
            Color c;
            try
            {
                c = (Color)ColorConverter.ConvertFromString(s);
            }
            catch (Exception)
            {
                c = Colors.DodgerBlue;
            }
            a = c.A;
            r = c.R;
            g = c.G;
            b = c.B;
            return new SolidColorBrush(c);
        }
    }
}

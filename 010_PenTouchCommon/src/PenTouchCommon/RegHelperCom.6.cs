using System;
using System.IO;
using System.Windows.Media;
using ValdeFen;

namespace PenTouchCommon
{
    /// <summary>
    /// The settings window's shared values: dynamic pen colours, the A03 menu font size and the
    /// main menu position of each edition.
    /// </summary>
    public partial class RegHelperCom
    {
        private static Color ReadColor(string name, Color defaultColor)
        {
            try
            {
                return (Color)ColorConverter.ConvertFromString(Convert.ToString(PowerInkConfig.ReadOrInit(name, defaultColor.ToString())));
            }
            catch (FormatException)
            {
                return defaultColor;
            }
        }

        /// <summary>Dynamic colours: the pen colours the menus offer in dynamic colour mode, stored "#AARRGGBB".</summary>
        public Color DynamicColor1 { get { return ReadColor("DynamicColor1", Colors.Black); } set { PowerInkConfig.Write("DynamicColor1", value.ToString()); } }
        public Color DynamicColor2 { get { return ReadColor("DynamicColor2", Colors.Red); } set { PowerInkConfig.Write("DynamicColor2", value.ToString()); } }
        public Color DynamicColor3 { get { return ReadColor("DynamicColor3", Colors.Blue); } set { PowerInkConfig.Write("DynamicColor3", value.ToString()); } }
        public Color DynamicColor4 { get { return ReadColor("DynamicColor4", Colors.Green); } set { PowerInkConfig.Write("DynamicColor4", value.ToString()); } }
        public Color DynamicColor5 { get { return ReadColor("DynamicColor5", Colors.Yellow); } set { PowerInkConfig.Write("DynamicColor5", value.ToString()); } }
        public Color DynamicColor11 { get { return ReadColor("DynamicColor11", Colors.White); } set { PowerInkConfig.Write("DynamicColor11", value.ToString()); } }
        public Color DynamicColor12 { get { return ReadColor("DynamicColor12", Colors.Orange); } set { PowerInkConfig.Write("DynamicColor12", value.ToString()); } }

        /// <summary>Whether the menus use the dynamic colours.</summary>
        public bool DynamicColorMode
        {
            get { return Convert.ToInt32(PowerInkConfig.ReadOrInit("DynamicColorMode", 0)) != 0; }
            set { PowerInkConfig.Write("DynamicColorMode", value ? 1 : 0); }
        }

        /// <summary>Font size of the A03 menu texts (8 to 30).</summary>
        public int FontSizeA03
        {
            get { return Convert.ToInt32(PowerInkConfig.ReadOrInit("FontSizeA03", 12)); }
            set { PowerInkConfig.Write("FontSizeA03", value); }
        }

        /// <summary>Milliseconds since the system started, as a 32-bit count that wraps.</summary>
        public static int TickMillis32()
        {
            return Environment.TickCount;
        }

        /// <summary>The UClass agent program: its full path, or its file name (e.g. "UClassAgent.exe").</summary>
        public string getUClassAgentExeName(bool full)
        {
            string path = Convert.ToString(PowerInkConfig.ReadOrInit("UClassAgentPath", "UClassAgent.exe"));
            return full ? path : Path.GetFileName(path);
        }

        /// <summary>Where the main menu sits (0 left, 1 right, 2 centre): the 2013 menus, Lite/2016/A01 menus, A03 menu.</summary>
        public static int ProgramMainArray_Static
        {
            get { return Convert.ToInt32(PowerInkConfig.ReadOrInit("ProgramMainArray_Static", 0)); }
            set { PowerInkConfig.Write("ProgramMainArray_Static", value); }
        }

        public static int ProgramMainArray_Static_Lite
        {
            get { return Convert.ToInt32(PowerInkConfig.ReadOrInit("ProgramMainArray_Static_Lite", 0)); }
            set { PowerInkConfig.Write("ProgramMainArray_Static_Lite", value); }
        }

        public static int ProgramMainArray_Static_LiteA03
        {
            get { return Convert.ToInt32(PowerInkConfig.ReadOrInit("ProgramMainArray_Static_LiteA03", 0)); }
            set { PowerInkConfig.Write("ProgramMainArray_Static_LiteA03", value); }
        }

        private static double ReadRatio(string name)
        {
            return Utils.ToDouble(Convert.ToString(PowerInkConfig.ReadOrInit(name, "1"), System.Globalization.CultureInfo.InvariantCulture), 1.0);
        }

        private static void WriteRatio(string name, double value)
        {
            PowerInkConfig.Write(name, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>Size ratios of the menus: 2013 menus, Lite, 2016, 2018 (A03) and the A03 soft keys.</summary>
        public double MenuSizeRatio { get { return ReadRatio("MenuSizeRatio"); } set { WriteRatio("MenuSizeRatio", value); } }
        public double MenuSizeRatio_Lite { get { return ReadRatio("MenuSizeRatio_Lite"); } set { WriteRatio("MenuSizeRatio_Lite", value); } }
        public double MenuSizeRatio2016 { get { return ReadRatio("MenuSizeRatio2016"); } set { WriteRatio("MenuSizeRatio2016", value); } }
        public double MenuSizeRatio2018 { get { return ReadRatio("MenuSizeRatio2018"); } set { WriteRatio("MenuSizeRatio2018", value); } }
        public double MenuSizeRatio2018Sft { get { return ReadRatio("MenuSizeRatio2018Sft"); } set { WriteRatio("MenuSizeRatio2018Sft", value); } }
    }
}

using System;
using System.ComponentModel;
using System.IO;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using ValdeFen;
using Screen = System.Windows.Forms.Screen;

namespace PenTouchCommon
{
    /// <summary>
    /// The board state and settings the edition menus share with the main program. Settings are
    /// kept in the registry under PowerInkConfig's key (the same key and value names the program's
    /// own settings use); the board state (pen, editing mode, board mode, screen) is set by the
    /// main program and the menus and announced through PropertyChanged.
    /// </summary>
    public partial class RegHelperCom : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Announces a change of the named property to bindings and the main program.</summary>
        public void Notify(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #region board state

        private static MyBrushTypes mMainPaletteBrushType = MyBrushTypes.PenBrush;

        /// <summary>The brush the board draws with.</summary>
        public static MyBrushTypes MainPaletteBrushType
        {
            get { return mMainPaletteBrushType; }
            set
            {
                mMainPaletteBrushType = value;
                Instance.Notify("MainPaletteBrushType");
            }
        }

        // Kept as int: a field of a WPF value type would make the class unloadable without WPF.
        private int mEditingMode = (int)InkCanvasEditingMode.Ink;

        /// <summary>The board's editing mode (ink, erase, select).</summary>
        public InkCanvasEditingMode EditingMode
        {
            get { return (InkCanvasEditingMode)mEditingMode; }
            set
            {
                mEditingMode = (int)value;
                Notify("EditingMode");
            }
        }

        /// <summary>Board, desktop or presentation mode of the main window.</summary>
        public MYBOARD_MODE CurrentWindowMode { get; set; } = Cmd.firstBoardMode;

        /// <summary>True once the main window has finished loading.</summary>
        public bool isLoadCompleted { get; set; }

        /// <summary>True while a screen capture runs.</summary>
        public static bool bCapture { get; set; }

        /// <summary>True while the board window is being resized.</summary>
        public static bool isResizeMode { get; set; }

        /// <summary>True only while a custom colour is being applied to the pen.</summary>
        public bool IsOnCustomColor { get; set; }

        public bool UseEraseA { get; set; }

        public bool UseEraseC { get; set; }

        /// <summary>Selection without the selection menu.</summary>
        public bool bSimpleSelectMode { get; set; }

        // Held as object: a field of a WPF type would make the class unloadable without WPF.
        private object mdsGrayScaleEffect0;

        /// <summary>The effect that greys out a button that cannot be used.</summary>
        public Effect dsGrayScaleEffect0
        {
            get { return (Effect)mdsGrayScaleEffect0; }
            set { mdsGrayScaleEffect0 = value; }
        }

        /// <summary>Whether a presentation colour slot shows its second colour (4 or 5) instead of its first (1 or 3).</summary>
        public bool UseSoftkeyCrossColor1 { get; set; }

        public bool UseSoftkeyCrossColor2 { get; set; }

        /// <summary>The colour shown in the first presentation colour slot.</summary>
        public SolidColorBrush DynamicColorPresentation1Brush
        {
            get { return new SolidColorBrush(UseSoftkeyCrossColor1 ? DynamicColor4 : DynamicColor1); }
        }

        /// <summary>The colour shown in the second presentation colour slot.</summary>
        public SolidColorBrush DynamicColorPresentation2Brush
        {
            get { return new SolidColorBrush(UseSoftkeyCrossColor2 ? DynamicColor5 : DynamicColor3); }
        }

        #endregion

        #region screen

        private static Screen mCurrentScreen;

        /// <summary>The screen the main window is on (the primary screen until the window sets it).</summary>
        public static Screen CurrentScreen
        {
            get { return mCurrentScreen ?? Screen.PrimaryScreen; }
            set { mCurrentScreen = value; }
        }

        /// <summary>Device pixels per WPF unit, horizontally.</summary>
        public static double ratioX
        {
            get { return Screen.PrimaryScreen.Bounds.Width / SystemParameters.PrimaryScreenWidth; }
        }

        /// <summary>Width of the current screen in WPF units.</summary>
        public double SWidth
        {
            get { return CurrentScreen.Bounds.Width / ratioX; }
        }

        /// <summary>Height of the current screen in WPF units.</summary>
        public double SHeight
        {
            get { return CurrentScreen.Bounds.Height / ratioX; }
        }

        public static double getCurrentScreenWidth()
        {
            return Instance.SWidth;
        }

        /// <summary>
        /// The margins between the current screen's edges and its working area (the task bar), in
        /// WPF units.
        /// </summary>
        public static Thickness getMarginByWorkingLineRect
        {
            get
            {
                System.Drawing.Rectangle b = CurrentScreen.Bounds;
                System.Drawing.Rectangle w = CurrentScreen.WorkingArea;
                double r = ratioX;
                return new Thickness((w.Left - b.Left) / r, (w.Top - b.Top) / r, (b.Right - w.Right) / r, (b.Bottom - w.Bottom) / r);
            }
        }

        public static Thickness Thickness0
        {
            get { return new Thickness(0d); }
        }

        #endregion

        #region settings (registry)

        static double ReadDouble(string name, double defaultValue)
        {
            return Utils.ToDouble(Convert.ToString(PowerInkConfig.ReadOrInit(name, defaultValue.ToString(System.Globalization.CultureInfo.InvariantCulture))), defaultValue);
        }

        static void WriteDouble(string name, double value)
        {
            PowerInkConfig.Write(name, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        static bool ReadBool(string name, bool defaultValue)
        {
            return Convert.ToInt32(PowerInkConfig.ReadOrInit(name, defaultValue ? 1 : 0)) != 0;
        }

        static Color ReadColor(string name, Color defaultValue)
        {
            try
            {
                return (Color)ColorConverter.ConvertFromString(Convert.ToString(PowerInkConfig.ReadOrInit(name, defaultValue.ToString())));
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }

        void WriteColor(string name, Color value, string brushName)
        {
            PowerInkConfig.Write(name, value.ToString());
            Notify(name);
            Notify(brushName);
        }

        /// <summary>Size factors of the menus of each edition (1 = designed size).</summary>
        public double MenuSizeRatio
        {
            get { return ReadDouble("MenuSizeRatio", 1d); }
            set { WriteDouble("MenuSizeRatio", value); }
        }

        public double MenuSizeRatio2016
        {
            get { return ReadDouble("MenuSizeRatio2016", 1d); }
            set { WriteDouble("MenuSizeRatio2016", value); }
        }

        public double MenuSizeRatio2018
        {
            get { return ReadDouble("MenuSizeRatio2018", 1d); }
            set { WriteDouble("MenuSizeRatio2018", value); }
        }

        public double MenuSizeRatio2018Sft
        {
            get { return ReadDouble("MenuSizeRatio2018Sft", 1d); }
            set { WriteDouble("MenuSizeRatio2018Sft", value); }
        }

        public double MenuSizeRatio_Lite
        {
            get { return ReadDouble("MenuSizeRatio_Lite", 1d); }
            set { WriteDouble("MenuSizeRatio_Lite", value); }
        }

        /// <summary>Which side the Lite and A03 menus stand on: 1 right, otherwise left.</summary>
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

        /// <summary>Whether the main menu closes its open panel after an action.</summary>
        public bool IsMainMenuAutoHide
        {
            get { return ReadBool("IsMainMenuAutoHide", false); }
            set { PowerInkConfig.Write("IsMainMenuAutoHide", value ? 1 : 0); }
        }

        /// <summary>Whether the pen colour buttons show the five user colours instead of the defaults.</summary>
        public bool DynamicColorMode
        {
            get { return ReadBool("DynamicColorMode", false); }
            set { PowerInkConfig.Write("DynamicColorMode", value ? 1 : 0); }
        }

        /// <summary>The five user pen colours.</summary>
        public Color DynamicColor1
        {
            get { return ReadColor("DynamicColor1", Colors.Red); }
            set { WriteColor("DynamicColor1", value, "DynamicColorPresentation1Brush"); }
        }

        public Color DynamicColor2
        {
            get { return ReadColor("DynamicColor2", Colors.Yellow); }
            set { WriteColor("DynamicColor2", value, "DynamicColorPresentation1Brush"); }
        }

        public Color DynamicColor3
        {
            get { return ReadColor("DynamicColor3", Colors.Blue); }
            set { WriteColor("DynamicColor3", value, "DynamicColorPresentation2Brush"); }
        }

        public Color DynamicColor4
        {
            get { return ReadColor("DynamicColor4", Colors.Black); }
            set { WriteColor("DynamicColor4", value, "DynamicColorPresentation1Brush"); }
        }

        public Color DynamicColor5
        {
            get { return ReadColor("DynamicColor5", Colors.White); }
            set { WriteColor("DynamicColor5", value, "DynamicColorPresentation2Brush"); }
        }

        /// <summary>The pen hub station program (PenStation.exe), beside this program by default.</summary>
        public string PenStationPath
        {
            get { return Convert.ToString(PowerInkConfig.ReadOrInit("PenStationPath", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PenStation.exe"))); }
        }

        /// <summary>Whether the uClass classroom agent is used.</summary>
        public static bool IsUClassUsed
        {
            get { return ReadBool("IsUClassUsed", false); }
        }

        /// <summary>
        /// The uClass agent program from the registry value UClassAgentPath: its process name, or
        /// with full its whole path.
        /// </summary>
        public string getUClassAgentName(bool full)
        {
            string path = Convert.ToString(PowerInkConfig.ReadOrInit("UClassAgentPath", "UClassAgent.exe"));
            return full ? path : Path.GetFileNameWithoutExtension(path);
        }

        /// <summary>The conference board program started for conference mode 1.</summary>
        public static string strPathCBoard
        {
            get { return Convert.ToString(PowerInkConfig.ReadOrInit("strPathCBoard", "")); }
        }

        /// <summary>The conference agent program started for conference mode 2.</summary>
        public static string GetCurixAgentFullName()
        {
            return Convert.ToString(PowerInkConfig.ReadOrInit("CurixAgentFullName", ""));
        }

        /// <summary>The program's registry key (it names the product, e.g. ...\PenLite).</summary>
        public static string getStrKey()
        {
            return PowerInkConfig.StrKey;
        }

        #endregion

        #region helpers

        public static long TickMillis()
        {
            return Utils.TickMillis();
        }

        public static int TickMillis32()
        {
            return Utils.GetTickCount32();
        }

        public static double ToDouble(string s, double def)
        {
            return Utils.ToDouble(s, def);
        }

        public static bool isAdmin()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }

        /// <summary>Erase type codes; None is no eraser.</summary>
        public sealed class ObjecteraserType
        {
            public static readonly ObjecteraserType None = new ObjecteraserType("0");

            private ObjecteraserType(string value)
            {
                Value = value;
            }

            public string Value { get; private set; }
        }

        #endregion
    }
}

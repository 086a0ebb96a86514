using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ValdeFen;

namespace PenTouchCommon
{
    /// <summary>The shared board state and layout values the 2013 and EDGE menus of ValdeFen read.</summary>
    public partial class RegHelperCom
    {
        /// <summary>Board, desktop or presentation mode of the main window.</summary>
        public MYBOARD_MODE CurrentWindowMode { get; set; } = Cmd.firstBoardMode;

        /// <summary>True while a screen capture runs.</summary>
        public static bool bCapture { get; set; }

        /// <summary>True while the board window is resized (the menus then keep their margins).</summary>
        public static bool isResizeMode { get; set; }

        /// <summary>
        /// The margins between the primary screen's edges and its working area (the task bar), in
        /// WPF units.
        /// </summary>
        public static Thickness getMarginByWorkingLineRect
        {
            get
            {
                System.Windows.Forms.Screen screen = System.Windows.Forms.Screen.PrimaryScreen;
                System.Drawing.Rectangle b = screen.Bounds;
                System.Drawing.Rectangle w = screen.WorkingArea;
                double r = b.Width / SystemParameters.PrimaryScreenWidth;
                return new Thickness((w.Left - b.Left) / r, (w.Top - b.Top) / r, (b.Right - w.Right) / r, (b.Bottom - w.Bottom) / r);
            }
        }

        /// <summary>The OEM logo of the 2013 palette: the image file named by the setting OemLogo2013Palette, null when none.</summary>
        public ImageSource OemLogo2013Palette
        {
            get
            {
                string path = Convert.ToString(PowerInkConfig.ReadOrInit("OemLogo2013Palette", ""));
                if (path.Length == 0 || !File.Exists(path))
                    return null;
                return new BitmapImage(new Uri(path));
            }
        }
    }
}

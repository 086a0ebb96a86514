using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;


namespace PenTouchCommon
{
    /// <summary>
    /// The numeric values are fixed explicitly, so casts to and from int keep their meaning even if
    /// members are reordered.
    /// </summary>
    public enum MYBOARD_MODE { BOARD = 0, DESKTOP = 1, PRESENTATION = 2, HLINE_MODE = 3, MY_BOARD = BOARD, WINPEN_MODE = DESKTOP,
        WINDOWS = DESKTOP, DESKTOP_MODE = DESKTOP, WHITE_MODE = BOARD, CAPTURE_MODE = PRESENTATION,
        MYBOARD_MODE_WINDOWS = DESKTOP, MYBOARD_MODE_BOARD = BOARD, MYBOARD_MODE_PRESENT = PRESENTATION }
}

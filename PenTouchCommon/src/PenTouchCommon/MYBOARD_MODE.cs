/*
 * Defines the board modes. Most names are aliases that share the value of BOARD (0), DESKTOP (1)
 * or PRESENTATION (2), and other members have their own values: 3, 4, 10 to 16, and -1.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;


namespace PenTouchCommon
{
    /// <summary>
    /// Aliases compare equal, so a switch cannot have both WINDOW and DESKTOP as case labels, and
    /// ToString may return any alias name.
    /// </summary>
    public enum MYBOARD_MODE { BOARD = 0, DESKTOP = 1, PRESENTATION = 2, HLINE_MODE = 3, MY_BOARD = BOARD, WINPEN_MODE = DESKTOP,
        PAINT = BOARD, Board = BOARD, WhiteBoard = BOARD, WINDOW = DESKTOP, WINDOWS = DESKTOP, Window = DESKTOP, Windows = DESKTOP, Presentation = PRESENTATION,
        DESKTOP_MODE = DESKTOP, WHITE_MODE = BOARD,
        MYBOARD_MODE_WINDOWS = DESKTOP, MYBOARD_MODE_BOARD = BOARD, MYBOARD_MODE_PRESENT = PRESENTATION,
        BACK = 10, CONSTRAINT = 11, DRAWING_1 = 12, DRAWING_2 = 13, PEN_STATION = 14, USRCLS00 = 15, USRCLS01 = 16,
        NORMAL = BOARD, PEN = BOARD, TRANS = DESKTOP, CAPTURE_MODE = 4,
        NONE = -1, FREEHAND_ANNOTATION = BOARD, powerboard_mode = BOARD, VIDEO_EXPLORER = DESKTOP }
}

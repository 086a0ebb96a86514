using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;


namespace PenTouchCommon
{
    /// <summary>
    /// The numeric values are fixed explicitly, so casts to and from int keep their meaning even if
    /// members are reordered.
    /// </summary>
    public enum MYBOARD_MODE { BOARD = 0, DESKTOP = 1, PRESENTATION = 2, MY_BOARD = BOARD, WINPEN_MODE = DESKTOP }
}

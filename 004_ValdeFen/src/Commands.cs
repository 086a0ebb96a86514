using System.Windows.Input;

namespace ValdeFen
{
    /// <summary>
    /// The routed commands the menus and palettes send to the main window: the pen colour (a Color,
    /// or a colour name such as "Red") and the eraser kind ("1" half, "2" normal, "3" double size
    /// point eraser, "4" stroke eraser). PowerInkWindow binds them to the board canvas.
    /// </summary>
    public static class Commands
    {
        public static readonly RoutedUICommand PenColorCmd = new RoutedUICommand("PenColor", "PenColorCmd", typeof(Commands));

        public static readonly RoutedUICommand EraserCmd = new RoutedUICommand("Eraser", "EraserCmd", typeof(Commands));
    }
}

using System.Windows;

namespace ValdeFen.Commands
{
    /// <summary>
    /// Takes the eraser the board erases with (the eraser buttons of a menu or palette call it):
    /// "1", "2", "3" a point eraser of half, normal or double size, "4" the stroke eraser.
    /// </summary>
    public static class EraserCmd
    {
        /// <summary>parameter is the eraser kind; target is the control that asks.</summary>
        public static void Execute(object parameter, IInputElement target)
        {
            if (PowerInkWindow.Instance != null && PowerInkWindow.Instance.canvas != null)
                PowerInkWindow.Instance.SetEraserKind(System.Convert.ToString(parameter));
        }
    }
}

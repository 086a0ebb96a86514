using System.Windows;
using System.Windows.Media;
using PenTouchCommon;

namespace ValdeFen.Commands
{
    /// <summary>
    /// Sets the pen colour the board draws with (a colour picker of a menu or palette calls it).
    /// </summary>
    public static class PenColorCmd
    {
        /// <summary>parameter is the new Color; target is the control that asks.</summary>
        public static void Execute(object parameter, IInputElement target)
        {
            if (!(parameter is Color))
                return;
            Color color = (Color)parameter;
            RegHelperCom.MainPaletteDrawingAttributes.Color = color;
            if (PowerInkWindow.Instance != null && PowerInkWindow.Instance.canvas != null)
                PowerInkWindow.Instance.canvas.DefaultDrawingAttributes.Color = color;
        }
    }
}

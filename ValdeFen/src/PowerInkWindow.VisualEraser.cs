using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MyCtrlLib;

namespace ValdeFen
{
    /// <summary>
    /// The genuine eraser of the board (MyCtrlLib's VisualEraserControl, as the screen board has
    /// its own): hidden until a menu's btnEraserGenuine shows it, in the middle of the window and
    /// sized by the settings' RealEraserSizeRatio. Dragging it erases the board's strokes under
    /// it (one undo step a drag), its erase-all button clears the board, and RegiHelperSrc.visualEraserVisible follows
    /// whether it is shown.
    /// </summary>
    public partial class PowerInkWindow
    {
        /// <summary>The eraser's art, as the screen board's eraser uses it.</summary>
        private const string VisualEraserImage = "images/eraser_003.png";

        public VisualEraserControl visualEraser;

        /// <summary>Creates the eraser on the floating layer and joins the 2013 and EDGE menus' genuine-eraser buttons to it.</summary>
        private void CreateVisualEraser()
        {
            visualEraser = new VisualEraserControl();
            visualEraser.Visibility = Visibility.Hidden;
            visualEraser.PositionChanged += (s, e) => canvas.Strokes.Erase(gridFloating.TransformToVisual(canvas).TransformBounds(e.Region));
            visualEraser.EraseStarted += (s, e) => { flushStrokesAll(null); canvas.CommandStack.BeginAction(); };
            visualEraser.EraseCompleted += (s, e) => canvas.CommandStack.EndAction();
            visualEraser.BtnEraseAll += (s, e) => { flushStrokesAll(null); canvas.Strokes.Clear(); };
            visualEraser.IsVisibleChanged += (s, e) => RegiHelperSrc.Instance.visualEraserVisible = visualEraser.Visibility;
            gridFloating.Children.Add(visualEraser);
            RegiHelperSrc.Instance.visualEraserVisible = visualEraser.Visibility;
            foreach (UserControl menu in new UserControl[] { mainBottomMenu2013, mainRightMenu2013, paletteMenu2013, mainBottomMenuEdgeUD, mainRightMenuEdgeUD, paletteMenuUD })
                OnMenuClick(menu, "btnEraserGenuine", (s, e) => ToggleVisualEraser());
        }

        /// <summary>
        /// Hides the eraser when it is shown; else shows it in the middle of the window, its
        /// ScaleTransform (which also scales its position and the region it reports) set to
        /// RealEraserSizeRatio.
        /// </summary>
        private void ToggleVisualEraser()
        {
            if (visualEraser.Visibility == Visibility.Visible)
            {
                visualEraser.Visibility = Visibility.Hidden;
                return;
            }
            double ratio = RegiHelperSrc.Instance.RealEraserSizeRatio;
            ScaleTransform scale = (ScaleTransform)((TransformGroup)visualEraser.RenderTransform).Children[1];
            scale.ScaleX = ratio;
            scale.ScaleY = ratio;
            visualEraser.Locate(ActualWidth / 2 / ratio, ActualHeight / 2 / ratio, VisualEraserImage);
            visualEraser.Visibility = Visibility.Visible;
        }
    }
}

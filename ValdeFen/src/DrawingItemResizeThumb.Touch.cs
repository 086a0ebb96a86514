/*
 * Resizes every selected drawing item by the distance a touch moved since the last point, and
 * scales stroke content by the ratio of the positions.
 */
using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;

namespace ValdeFen
{
    /// <summary>Resizing by touch: the same steps as the mouse drag, read from the touch point.</summary>
    public partial class DrawingItemResizeThumb
    {
        private void DrawingItemResizeThumb_TouchMove(object sender, TouchEventArgs e)
        {
            designerItem = this.DataContext as DrawingItemAdorner;
            if (designerItem == null || designerItem.IsMaximized)
                return;

            Point p = e.GetTouchPoint(designerItem).Position;
            double horizontalChange = p.X - prevPoint.X;
            double verticalChange = p.Y - prevPoint.Y;
            // For example, prevPoint 100,50 and p 110,60 add 10 to each side and give scale
            // factors 1.1 and 1.2.
            double scaleX = p.X / prevPoint.X;
            double scaleY = p.Y / prevPoint.Y;
            foreach (DrawingItemAdorner selected in DrawingItemAdorner.SelectedItems)
            {
                // An item whose new width or height would be 10 or less is left unchanged for this
                // move.
                if (selected.Width + horizontalChange > 10 && selected.Height + verticalChange > 10)
                {
                    selected.Width += horizontalChange;
                    selected.Height += verticalChange;
                    if (selected.AdornedItem is StrokeCollection)
                        selected.ScaleSroke(scaleX, scaleY);
                    selected.Arrange();
                }
            }
            // The next move is measured from this point.
            prevPoint = p;
            e.Handled = true;
        }

        private void DrawingItemResizeThumb_TouchUp(object sender, TouchEventArgs e)
        {
            ReleaseTouchCapture(e.TouchDevice);
            e.Handled = true;
        }
    }
}

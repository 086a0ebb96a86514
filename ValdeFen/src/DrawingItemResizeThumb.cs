/*
 * Resizes adorners by dragging. Each drag step adds the thumb's horizontal and vertical change to
 * the width and height of every adorner in the shared selection, and scales stroke items by the
 * ratio of the new pointer position to the previous one. Drag start and touch down record the
 * pointer position relative to the adorner in the thumb's DataContext, and each step replaces it.
 * Maximized adorners ignore resizing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace ValdeFen
{
    public partial class DrawingItemResizeThumb : System.Windows.Controls.Primitives.Thumb
    {
        #region Private Members
        private DrawingItemAdorner designerItem;
        private Point prevPoint;
        #endregion

        public DrawingItemResizeThumb()
        {
            DragStarted += new DragStartedEventHandler(ResizeThumb_DragStarted);
            DragDelta += new DragDeltaEventHandler(ResizeThumb_DragDelta);
            DragCompleted += new DragCompletedEventHandler(ResizeThumb_DragCompleted);
            this.TouchDown += new EventHandler<TouchEventArgs>(DrawingItemResizeThumb_TouchDown);
            this.TouchMove += new EventHandler<TouchEventArgs>(DrawingItemResizeThumb_TouchMove);
            this.TouchUp += new EventHandler<TouchEventArgs>(DrawingItemResizeThumb_TouchUp);
        }

        private void DrawingItemResizeThumb_TouchDown(object sender, TouchEventArgs e)
        {
            designerItem = this.DataContext as DrawingItemAdorner;
            if (designerItem.IsMaximized)
                return;

            Transform t = designerItem.RenderTransform;
            // The mouse position is recorded even for touch, so later step ratios are measured
            // from this point.
            prevPoint = Mouse.GetPosition(designerItem);

            e.Handled = true;
        }

        void ResizeThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            designerItem = this.DataContext as DrawingItemAdorner;
            if (designerItem.IsMaximized)
                return;

            Transform t= designerItem.RenderTransform;
            prevPoint = Mouse.GetPosition(designerItem);

            e.Handled = true;
        }

        void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            designerItem = this.DataContext as DrawingItemAdorner;
            if (designerItem.IsMaximized)
                return;

            Transform t = designerItem.RenderTransform;
            Point p = Mouse.GetPosition(designerItem);
            // Ratio of pointer positions measured from the adorner's origin: moving from (100,50)
            // to (110,60) gives scaleX 1.1 and scaleY 1.2.
            double scaleX = p.X / prevPoint.X;
            double scaleY = p.Y / prevPoint.Y;
            foreach (DrawingItemAdorner selected in DrawingItemAdorner.SelectedItems)
            {
                // A step applies only when both new sizes stay above 10, so an item stops
                // shrinking at that floor while each other selected item is checked on its own.
                if (selected.Width + e.HorizontalChange > 10
                    && selected.Height + e.VerticalChange > 10)
                {
                    selected.Width += e.HorizontalChange;
                    selected.Height += e.VerticalChange;
                    if (selected.AdornedItem is StrokeCollection)
                        selected.ScaleSroke(scaleX, scaleY);
                    selected.Arrange();
                }
            }
            // Stored after the loop so the next ratio is measured from this step's position.
            prevPoint = p;
            e.Handled = true;
        }

        void ResizeThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {

        }
    }
}

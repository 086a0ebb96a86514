/*
 * Provides two thumbs that rotate and move every adorner in DrawingItemAdorner.SelectedItems
 * together as the user drags. The rotate thumb records the dragged adorner's center and the
 * starting mouse direction when the drag starts. On each delta it measures the swept angle, writes
 * it into each item's RotateTransform and turns stroke items by the incremental change. The drag
 * thumb follows the mouse by difference from the previous event. It adds that offset to each
 * item's TranslateTransform and shifts stroke items directly. Both skip work while the dragged
 * item reports IsMaximized.
 */
namespace ValdeFen
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// 회전 썸은 회전으로 연결되어 있습니다.
    /// </summary>
    public class DrawingItemRotateThumb : Thumb
    {
        /// <summary>
        /// Rotation of the dragged adorner when the drag began; each update sets the new angle as
        /// this base plus the current sweep.
        /// </summary>
        private double initialAngle;
        /// <summary>
        /// Sweep applied at the previous update, so strokes are turned only by the change since
        /// then.
        /// </summary>
        private double prevAngle;
        private Vector startVector;
        /// <summary>
        /// Center of the dragged adorner in canvas coordinates; all angles are measured around this
        /// point.
        /// </summary>
        private Point centerPoint;
        private DrawingItemAdorner designerItem;
        private PowerInkCanvas canvas;

        public DrawingItemRotateThumb()
        {
            this.DragDelta += new DragDeltaEventHandler(this.RotateThumb_DragDelta);
            this.DragStarted += new DragStartedEventHandler(this.RotateThumb_DragStarted);
            this.DragCompleted += new DragCompletedEventHandler(this.RotateThumb_DragCompleted);
        }

        private void RotateThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Once the drag ends, stroke items have their rotation reset to zero and are arranged
            // again; other items keep their rotation.
            this.designerItem = this.DataContext as DrawingItemAdorner;
            foreach (DrawingItemAdorner item in DrawingItemAdorner.SelectedItems)
            {
                if (item.AdornedItem is StrokeCollection)
                {
                    TransformGroup group = item.RenderTransform as TransformGroup;
                    ((RotateTransform)group.Children[0]).Angle = 0;

                    item.Arrange();
                }
            }
        }

        private void RotateThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            this.designerItem = this.DataContext as DrawingItemAdorner;
            // Center and mouse positions are both taken relative to this canvas, so subtracting
            // them happens in one coordinate space.
            this.canvas = PowerInkWindow.Instance.canvas;

            if (this.designerItem.IsMaximized)
                return;

            if (this.designerItem != null)
            {
                // Half of Width and Height is the adorner's local center; for a 200x100 item,
                // (100,50) is mapped into canvas coordinates.
                this.centerPoint = this.designerItem.TranslatePoint(
                    new Point(
                        (double)this.designerItem.Width / 2,
                        (double)this.designerItem.Height / 2),
                    this.canvas);

                Point startPoint = Mouse.GetPosition(this.canvas);
                this.startVector = Point.Subtract(startPoint, this.centerPoint);

                foreach (DrawingItemAdorner item in DrawingItemAdorner.SelectedItems)
                {
                    // An origin of (0.5,0.5) makes each rotation pivot on the element's center,
                    // matching centerPoint.
                    item.RenderTransformOrigin = new Point(0.5, 0.5);

                    if (!(item.AdornedItem is StrokeCollection))
                        ((FrameworkElement)item.AdornedItem).RenderTransformOrigin = new Point(0.5, 0.5);
                }

                {
                    TransformGroup group = this.designerItem.RenderTransform as TransformGroup;
                    // Child 0 of each TransformGroup is read as a RotateTransform here and in the
                    // other handlers; the drag thumb uses child 2 as a TranslateTransform.
                    this.initialAngle = ((RotateTransform)group.Children[0]).Angle;
                    this.prevAngle = 0;
                }
            }
            else
            {
                this.initialAngle = 0;
                this.prevAngle = 0;
            }
        }

        private void RotateThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (this.designerItem.IsMaximized)
                return;

            if (this.designerItem != null)
            {
                Point currentPoint = Mouse.GetPosition(this.canvas);
                Vector deltaVector = Point.Subtract(currentPoint, this.centerPoint);

                // AngleBetween gives the signed sweep in degrees from the start direction to the
                // current one.
                double angle = Vector.AngleBetween(this.startVector, deltaVector);

                double rotateAngle = angle + this.initialAngle;
                // The total is kept within -89..89: with initialAngle 30, a sweep of 40 gives 70
                // and is applied, but a sweep of 70 gives 100 and the whole update is skipped.
                if (rotateAngle < -89 || rotateAngle > 89)
                    return;

                foreach (DrawingItemAdorner item in DrawingItemAdorner.SelectedItems)
                {
                    // The transform receives a rounded angle, while strokes are turned by the
                    // unrounded difference, e.g. 40 minus a prevAngle of 25 gives 15.
                    var group = item.RenderTransform as TransformGroup;
                    ((RotateTransform)group.Children[0]).Angle = this.initialAngle + Math.Round(angle);

                    // stroke에 한해서만 회전 진행. 나머지는 원래 회전 메커니즘이 담당.
                    if (item.AdornedItem is StrokeCollection)
                        item.RotateStroke(angle - this.prevAngle);
                }

                // prevAngle is updated only after a successful update, so a skipped out-of-range
                // event doesn't lose rotation.
                this.prevAngle = angle;
            }
        }
    }

    /// <summary>
    /// 드래그 썸은 이동으로 연결되어 있습니다.
    /// </summary>
    public class DrawingItemDragThumb : Thumb
    {
        /// <summary>
        /// Mouse position at the last handled event; each delta moves items only by the movement
        /// since then.
        /// </summary>
        private Point dragPrevPoint;
        private Point dragDelta;

        public DrawingItemDragThumb()
        {
            this.DragStarted += new DragStartedEventHandler(this.DragThumb_DragStarted);
            this.DragDelta += new DragDeltaEventHandler(this.DragThumb_DragDelta);
            this.DragCompleted += new DragCompletedEventHandler(this.DragThumb_DragCompleted);

            this.MouseDown += new MouseButtonEventHandler(DrawingItemDragThumb_MouseDown);
        }

        void DrawingItemDragThumb_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void DragThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            DrawingItemAdorner item = this.DataContext as DrawingItemAdorner;

            if (item.IsMaximized)
                return;

            // GetPosition(null) is used here and in DragDelta, so both points share one coordinate
            // space.
            this.dragPrevPoint = Mouse.GetPosition(null);

            TransformGroup transform = item.RenderTransform as TransformGroup;
        }

        private void DragThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            
        }

        private void DragThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            DrawingItemAdorner item = this.DataContext as DrawingItemAdorner;

            if (item.IsMaximized)
                return;

            Point deltaPoint = Mouse.GetPosition(null);
            this.dragDelta = deltaPoint;
            // A previous point of (100,50) and a current point of (104,47) give a delta of (4,-3),
            // which is added to every selected item's translation.
            this.dragDelta.Offset(-this.dragPrevPoint.X, -this.dragPrevPoint.Y);

            foreach (DrawingItemAdorner items in DrawingItemAdorner.SelectedItems)
            {
                TransformGroup transform = items.RenderTransform as TransformGroup;
                ((TranslateTransform)transform.Children[2]).X += this.dragDelta.X;
                ((TranslateTransform)transform.Children[2]).Y += this.dragDelta.Y;

                // 드래그의 경우에는 StrokeCollection의 경우에만 별도의 이동을 처리한다.
                // 나머지 이동 요소들은 Transform과 Canvas.Left, Canvas.Top 만으로 조절이 된다.
                if (items.AdornedItem is StrokeCollection)
                    items.TranslateStroke(this.dragDelta.X, this.dragDelta.Y);
            }

            // Storing the current point makes the next event add only new movement instead of the
            // total since the drag started.
            this.dragPrevPoint = deltaPoint;
        }
    }
}

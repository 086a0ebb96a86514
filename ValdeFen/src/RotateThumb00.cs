/*
 * A Thumb that rotates the ContentControl held in its DataContext when it is dragged, provided
 * that control sits directly in a Canvas. DragStarted moves the pivot to the top-left corner,
 * records the screen position, pivot, start vector and starting angle, shifts Canvas.Left/Top to
 * compensate, and adds a RotateAngleAdorner. DragDelta sets the angle to the starting angle plus
 * the rounded angle swept by the mouse. DragCompleted removes the adorner, moves the pivot back to
 * the center and shifts the item by the resulting screen displacement. The handlers share state
 * through fields, so DragDelta and DragCompleted depend on DragStarted having run.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace ValdeFen
{
    class RotateThumb00 : Thumb
    {
        private double initialAngle;
        private RotateTransform rotateTransform;
        private Vector startVector;
        private Point centerPoint;
        private ContentControl designerItem;
        private Canvas canvas;
        /// <summary>
        /// This cursor is shared by every instance and applies only to thumbs constructed after
        /// SetCursor.
        /// </summary>
        static System.Windows.Input.Cursor CustomCursor = null;
        static public void SetCursor(System.Windows.Input.Cursor p){
            RotateThumb00.CustomCursor = p; 
        }
        /// <summary>
        /// コンストラクタメソッド。
        /// </summary>
        public RotateThumb00()
        {
            this.DragDelta += new DragDeltaEventHandler(this.RotateThumb_DragDelta);
            this.DragStarted += new DragStartedEventHandler(this.RotateThumb_DragStarted);
            this.DragCompleted += new DragCompletedEventHandler(this.RotateThumb_DragCompleted);
            if (RotateThumb00.CustomCursor != null)
            {
                this.Cursor = RotateThumb00.CustomCursor;
            }
        }
        Adorner adorner;
        /// <summary>
        /// Rotate処理が完了したための処理を実行する。
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生引数</param>
        private void RotateThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (this.adorner != null)
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.canvas);
                if (layer != null)
                    layer.Remove(this.adorner);
                this.adorner = null;
            }
            if (this.designerItem == null)
                return;
            // Moving the origin back to the center changes where the rotated item renders.
            // UpdateLayout is needed so that pt2 reflects the new position.
            this.designerItem.RenderTransformOrigin = new Point(0.5, 0.5);
            this.designerItem.UpdateLayout();
            pt2 = this.designerItem.PointToScreen(new Point(0, 0));
            // The screen shift between before and after the drag is divided by
            // PowerInkWindow.ratioX and subtracted from Canvas.Left/Top, so the item's top-left
            // corner returns to where it was on screen.
            Vector pDiff = new Vector(pt2.X - pt1.X, pt2.Y - pt1.Y);
            pDiff.X /= PowerInkWindow.ratioX;
            pDiff.Y /= PowerInkWindow.ratioX;
            Canvas.SetLeft(this.designerItem, Canvas.GetLeft(this.designerItem) - pDiff.X);
            Canvas.SetTop(this.designerItem, Canvas.GetTop(this.designerItem) - pDiff.Y);
        }

        private Point pt1;
        private Point pt2;
        /// <summary>
        /// Rotate処理が開始されたため処理を初期化する。
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生引数</param>
        private void RotateThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            this.designerItem = this.DataContext as ContentControl;

            if (this.designerItem != null)
            {
                // The item is widened or heightened to at least 50 in each dimension before
                // rotating.
                this.designerItem.Width = Math.Max(50, this.designerItem.Width);
                this.designerItem.Height = Math.Max(50, this.designerItem.Height);
                this.canvas = VisualTreeHelper.GetParent(this.designerItem) as Canvas;

                if (this.canvas != null)
                {
                    // With the origin at (0,0), centerPoint below is the item's top-left corner in
                    // canvas coordinates, and the item rotates about that corner.
                    this.designerItem.RenderTransformOrigin = new Point(0, 0);
                    pt1 = designerItem.PointToScreen(new Point(0, 0));
                    this.centerPoint = this.designerItem.TranslatePoint(new Point(this.designerItem.Width * this.designerItem.RenderTransformOrigin.X,
                        this.designerItem.Height * this.designerItem.RenderTransformOrigin.Y), this.canvas);

                    Point startPoint = Mouse.GetPosition(this.canvas);
                    this.startVector = Point.Subtract(startPoint, this.centerPoint);

                    this.rotateTransform = this.designerItem.RenderTransform as RotateTransform;
                    if (this.rotateTransform == null)
                    {
                        this.designerItem.RenderTransform = new RotateTransform(0);
                        this.initialAngle = 0;
                        this.rotateTransform = this.designerItem.RenderTransform as RotateTransform;
                    }
                    else
                    {
                        this.initialAngle = this.rotateTransform.Angle;
                    }

                    // This keeps the visual center fixed after the origin switch. For example,
                    // with width 100, height 50 and angle 90, (50,25) rotates to (-25,50), so Left
                    // increases by 75 and Top decreases by 25.
                    Vector pDiff = new Vector(this.designerItem.Width / 2, this.designerItem.Height / 2);
                    Matrix m = Matrix.Identity;
                    m.Rotate(this.initialAngle);
                    pDiff = m.Transform(pDiff);

                    Canvas.SetLeft(this.designerItem, Canvas.GetLeft(this.designerItem) + this.designerItem.Width / 2 - pDiff.X);
                    Canvas.SetTop(this.designerItem, Canvas.GetTop(this.designerItem) + this.designerItem.Height / 2 - pDiff.Y);

                    // The starting angle is published truncated to an int.
                    RegiHelperSrc.Instance.Angle = (int)(this.designerItem.RenderTransform as RotateTransform).Angle;
                    AdornerLayer layer = AdornerLayer.GetAdornerLayer(this.canvas);
                    if (layer != null)
                    {
                        this.adorner = new RotateAngleAdorner(this.designerItem);
                        layer.Add(this.adorner);
                    }
                }
            }
        }

        /// <summary>
        /// Rotate操作を処理する。
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント発生引数</param>
        private void RotateThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if ((this.designerItem != null) && (this.canvas != null))
            {
                // Mouseのポイント取得
                Point currentPoint = Mouse.GetPosition(this.canvas);
                Vector deltaVector = Point.Subtract(currentPoint, this.centerPoint);
                // 移動先との角度差分取得
                double angle = Vector.AngleBetween(this.startVector, deltaVector);

                // The cast relies on DragStarted having placed a RotateTransform on the item.
                RotateTransform rotateTransform = this.designerItem.RenderTransform as RotateTransform;
                rotateTransform.Angle = this.initialAngle + Math.Round(angle, 0);

                RegiHelperSrc.Instance.Angle = (int)rotateTransform.Angle;

                this.designerItem.InvalidateVisual();
            }
        }
    }
}

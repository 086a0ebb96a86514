/*
 * Draws ink with a pen copied from a WPF Path's stroke brush, thickness, dash array and line caps,
 * so a sample Path sets how the ink looks. The finished-stroke class and the live renderer thin
 * the points the same way. A point is kept only when it lies more than twice the drawing width
 * from the last kept point, and each kept point is joined to the previous one by a straight line.
 */
using System;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Media;

using System.Windows.Ink;
using System.Windows.Input.StylusPlugIns;

namespace ValdeFen
{
    public class CustomPathStroke : CustomStroke
    {
        public System.Windows.Shapes.Path RefPenPath { get; set; }

        public CustomPathStroke(StylusPointCollection points, System.Windows.Shapes.Path path)
            : base(points)
        {
            this.MyBrushType = MyBrushTypes.CustomPathBrush;
            RefPenPath = path;
        }



        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            // Negative infinity makes the first point always kept, with no line drawn to it.
            // Spacing uses the drawingAttributes argument's width, not the Path's StrokeThickness,
            // so the gap between kept points does not follow the pen thickness.
            Point prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);

            Pen myPen = new Pen(RefPenPath.Stroke, RefPenPath.StrokeThickness);
            myPen.DashStyle = new System.Windows.Media.DashStyle();
            myPen.DashStyle.Dashes = RefPenPath.StrokeDashArray;
            myPen.StartLineCap = RefPenPath.StrokeStartLineCap;
            myPen.EndLineCap = RefPenPath.StrokeEndLineCap;


            for (int i = 0; i < StylusPoints.Count; ++i)
            {
                Point pt2 = (Point)StylusPoints[i];
                if (Point.Subtract(prevPoint, pt2).Length > drawingAttributes.Width * 2)
                {
                    if (!double.IsNegativeInfinity(prevPoint.X))
                        drawingContext.DrawLine(myPen, prevPoint, pt2);
                    prevPoint = pt2;
                }
            }
        }
    }

    /// <summary>
    /// Live version of CustomPathStroke. The reference Path belongs to the UI thread that makes
    /// the renderer, so its pen is read there and frozen; OnDraw builds its own pen from it on the
    /// thread that draws.
    /// </summary>
    internal class CustomPathRenderer : DynamicRenderer
    {
        Point prevPoint;

        Path mRefPenPath;

        Pen mRefPen;


        public CustomPathRenderer(Path path)
        {
            mRefPenPath = path;
            if (mRefPenPath != null)
            {
                Pen myPen = new Pen(mRefPenPath.Stroke, mRefPenPath.StrokeThickness);
                myPen.DashStyle = new System.Windows.Media.DashStyle();
                myPen.DashStyle.Dashes = mRefPenPath.StrokeDashArray;
                myPen.StartLineCap = mRefPenPath.StrokeStartLineCap;
                myPen.EndLineCap = mRefPenPath.StrokeEndLineCap;
                mRefPen = (Pen)myPen.GetCurrentValueAsFrozen();
            }
        }

        protected override void OnDraw(DrawingContext drawingContext,
            StylusPointCollection stylusPoints,
            Geometry geometry, Brush fillBrush)
        {
            // A frozen pen cannot be changed, so it is cloned into a modifiable copy before its
            // brush is replaced. The live ink therefore takes the renderer's fillBrush while
            // keeping the Path's thickness, dashes and caps. With no Path, a plain pen of the
            // drawing width is used.
            Pen myPen = mRefPen != null ? mRefPen.Clone() : new Pen(null, DrawingAttributes.Width);
            myPen.Brush = fillBrush;

            for (int i = 0; i < stylusPoints.Count; ++i)
            {
                Point pt = (Point)stylusPoints[i];
                if (Point.Subtract(prevPoint, pt).Length > DrawingAttributes.Width * 2)
                {
                    if (!double.IsNegativeInfinity(prevPoint.X))
                        drawingContext.DrawLine(myPen, prevPoint, pt);
                    prevPoint = pt;
                }
            }
        }

        protected override void OnStylusDown(RawStylusInput rawStylusInput)
        {
            // Resetting the kept point at each pen-down stops a new stroke from being joined to
            // the last point of the previous one, since the field persists across OnDraw calls.
            prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);

            base.OnStylusDown(rawStylusInput);
        }
    }
}

/*
 * Draws ink as straight segments between thinned points, once for a finished stroke and once live
 * while the pen moves. Both classes keep a point only when it lies more than twice the drawing
 * width from the last kept point, and join each kept point to the one before it with a line.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using System.Windows.Ink;
using System.Windows.Input.StylusPlugIns;

namespace ValdeFen
{
    internal class Animationtroke : CustomStroke
    {
        Point prevPoint;

        //Ink Effect Like Animation
        public Animationtroke(StylusPointCollection points)
            : base(points)
        {
            MyBrushType = MyBrushTypes.AnimationBrush;
        }

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            // Starting at negative infinity makes the first point's distance infinite, so it is
            // always kept but gets no line. Example with width 3 (threshold 6): points at x = 0,
            // 4, 7 and 10 keep 0 and 7 and draw one line from 0 to 7, because 10 is only 3 from 7.
            prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);

            // Colour and width come from the stroke's own DrawingAttributes, not from the
            // drawingAttributes argument.
            Pen myPen = new Pen(
                new SolidColorBrush(this.DrawingAttributes.Color), this.DrawingAttributes.Width);
            for (int i = 0; i < StylusPoints.Count; ++i)
            {
                Point pt2 = (Point)StylusPoints[i];
                if (Point.Subtract(prevPoint, pt2).Length > DrawingAttributes.Width * 2)
                {
                    if (!double.IsNegativeInfinity(prevPoint.X))
                        drawingContext.DrawLine(myPen, prevPoint, pt2);
                    prevPoint = pt2;
                }
            }
        }
    }

    /// <summary>
    /// Provide access to overridden methods like OnDraw and
    /// OnStylusDown.
    /// </summary>
    /// 
    internal class AnimationStrokeRenderer : DynamicRenderer
    {
        /// <summary>
        /// OnDraw builds its pen on the thread that draws with it.
        /// </summary>
        Point prevPoint;


        public AnimationStrokeRenderer()
        {
        }

        protected override void OnDraw(DrawingContext drawingContext,
                                       StylusPointCollection stylusPoints,
                                       Geometry geometry, Brush fillBrush)
        {
            Pen myPen = new Pen(fillBrush, DrawingAttributes.Width);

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
            // The field carries the last kept point across OnDraw calls, so resetting it here
            // keeps a new stroke from being joined to the previous one.
            prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            base.OnStylusDown(rawStylusInput);
        }
    }

}

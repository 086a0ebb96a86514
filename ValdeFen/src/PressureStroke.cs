/*
 * Renders variable-width ink from stylus pressure. Before drawing, PressureStroke rewrites the
 * pressure factor of its own stylus points: the line swells over the first few points, changes in
 * steps through the middle as it turns, and tapers over the last ten. It then lets the base Stroke
 * draw with those factors. Its change notifications and final draw run under a lock on the
 * instance. PressureRenderer draws live ink while the pen moves, taking each segment's thickness
 * from pressure or, for low pressure, from segment length, and changing it by at most one per
 * segment.
 */
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Input;
using System.Diagnostics;

using System.Windows;
using System;
using System.Reflection;

namespace ValdeFen
{
    public class PressureStroke : System.Windows.Ink.Stroke
    {
        private const double TOLER = 0.6;
        private bool mbSimpl;
        public bool bSimpleBeta;
        /// <summary>
        /// Shared by every PressureStroke and built by the first constructor call with round caps
        /// and a round join.
        /// </summary>
        private static System.Windows.Media.Pen memoryPen;

        protected override void OnStylusPointsChanged(System.EventArgs e)
        {
            lock (this)
                base.OnStylusPointsChanged(e);
        }

        protected override void OnDrawingAttributesChanged(System.Windows.Ink.PropertyDataChangedEventArgs e)
        {
            lock (this)
                base.OnDrawingAttributesChanged(e);
        }

        protected override void OnDrawingAttributesReplaced(System.Windows.Ink.DrawingAttributesReplacedEventArgs e)
        {
            lock (this)
                base.OnDrawingAttributesReplaced(e);
        }

        /// <summary>
        /// While bSimple or bSimpleBeta is set, invalidations of long strokes are dropped unless
        /// IsBusy lets them through, so repeated changes repaint less often.
        /// </summary>
        protected override void OnInvalidated(System.EventArgs e)
        {
            lock (this)
            {
                if (bSimple || bSimpleBeta)
                    if (IsBusy(StylusPoints.Count))
                        return;
            }

            base.OnInvalidated(e);
        }

        /// <summary>
        /// Busy means more than 100 points and a count not divisible by 10: IsBusy(153) is true,
        /// while IsBusy(150) and IsBusy(80) are false.
        /// </summary>
        private bool IsBusy(int cnt)
        {
            if (cnt > 100 && cnt % 10 != 0)
                return true;

            return false;
        }

        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            lock (this)
                base.OnPropertyChanged(e);
        }

        protected override void OnPropertyDataChanged(System.Windows.Ink.PropertyDataChangedEventArgs e)
        {
            lock (this)
                base.OnPropertyDataChanged(e);
        }

        public bool bSimple
        {
            get { if (mbSimpl) return true; return mbSimpl; }
            set { mbSimpl = value; }
        }

        public PressureStroke(System.Windows.Input.StylusPointCollection points)
            : base(points)
        {
            if (memoryPen == null)
            {
                memoryPen = new Pen();
                memoryPen.StartLineCap = System.Windows.Media.PenLineCap.Round;
                memoryPen.EndLineCap = System.Windows.Media.PenLineCap.Round;
                memoryPen.LineJoin = System.Windows.Media.PenLineJoin.Round;
            }

        }


        private void DrawAntiAliasing(DrawingContext drawingContext, Point prevPoint, double prevRadius, Point pt, double radius, Brush brush)
        {
            if (Math.Abs(prevRadius - radius) < TOLER)
                return;

            double newRadius = (prevRadius + radius) / 2;
            Point newPt = new Point((prevPoint.X + pt.X) / 2, (prevPoint.Y + pt.Y) / 2);

            Pen newPen = memoryPen.Clone();
            newPen.Brush = brush;
            newPen.Thickness = newRadius;

            if (prevRadius > radius)
                drawingContext.DrawLine(newPen, prevPoint, newPt);
            else
                drawingContext.DrawLine(newPen, newPt, pt);

            DrawAntiAliasing(drawingContext, prevPoint, prevRadius, newPt, newRadius, brush);
            DrawAntiAliasing(drawingContext, newPt, newRadius, pt, radius, brush);
        }

        private void SetStylusPointPropertyFloatValue(StylusPointProperty currentProperty, object obj, float value)
        {
            Guid Id = currentProperty.Id;
            FieldInfo[] fields = typeof(StylusPointProperties).GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                StylusPointProperty sp = (StylusPointProperty)(fields[i].GetValue(currentProperty));


                Trace.WriteLine("abc>>>" + fields[i].Name + ">>>" + fields[i].GetValue(obj));
            }
        }
        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            // With bSimple set, the stored pressures are drawn unchanged; otherwise they are
            // recomputed below on each call.
            if (bSimple)
            {
                lock (this)
                    base.DrawCore(drawingContext, drawingAttributes);
                return;
            }

            // Pressure here is the stroke width, the largest radius. Each radius below is stored
            // as radius / width, so a radius equal to the width becomes factor 1.
            float Pressure = (float)this.DrawingAttributes.Width;
            SolidColorBrush brush = new SolidColorBrush(this.DrawingAttributes.Color);
            int startTransition; int endTransition;
            int totalPoints = 0;



            // bSimple stays true while points are rewritten, so the invalidations raised by each
            // StylusPoints[i] assignment pass through OnInvalidated's IsBusy check. It is cleared
            // before the final draw.
            bSimple = true;

            double lowRadius = 1;
            double upperRadius = 10;

            Point pt1 = (Point)StylusPoints[0];
            Point prevPoint = pt1;
            double PrevRadius = 1;
            double CurrentRadius = 10;
            double PrevRadiusError = PrevRadius;

            int windowWidth = 10;
            bool bUseAll = true;
            bool bUseHead = true;
            bool bUseTail = true;

            // radiusStep is a tenth of the width: width 10 gives 1, so the head grows 2 per point
            // and the tail shrinks 1 per point.
            float radiusStep = (float)Pressure / windowWidth;




            // More than five points enables the tail and bounds the middle between half the width
            // and the full width. The middle is only adjusted for strokes of more than 15 points.
            // Five or fewer points get only the head ramp.
            if (this.StylusPoints.Count > windowWidth / 2)
            {
                bUseAll = true;

                if (this.StylusPoints.Count > 15)
                    bUseHead = true;
                else
                    bUseHead = false;
                bUseTail = true;

                lowRadius = Pressure / 2;
                upperRadius = Pressure;


            }
            else
            {
                bUseAll = true;
                bUseHead = false;
                bUseTail = false;

            }
            if (bUseAll)
            {

                // The ramp covers all points for strokes of up to 10 points and 5 points
                // otherwise; every case starts from radius 0.
                startTransition = windowWidth / 2;
                if (this.StylusPoints.Count >= windowWidth / 2 && this.StylusPoints.Count <= windowWidth)
                {
                    startTransition = this.StylusPoints.Count;
                    PrevRadius = 0;
                }
                else if (this.StylusPoints.Count < startTransition)
                {
                    startTransition = this.StylusPoints.Count;
                    PrevRadius = 0;
                }
                else
                {
                    PrevRadius = 0;
                }

                totalPoints = startTransition;
                // For 6 to 14 points the ramp is cut to (count − 1) / 3 + 2 points: 6 points give
                // 3, 10 give 5 and 14 give 6, and the tail takes over from there.
                if (this.StylusPoints.Count > 5 && this.StylusPoints.Count < 15)
                    totalPoints = (this.StylusPoints.Count - 1) / 3 + 2;
                for (int i = 0; i < totalPoints; i++)
                {
                    pt1 = (Point)this.StylusPoints[i];
                    // Pressures above 0.5 are taken as real; otherwise the radius grows by width /
                    // 5 per point. Because rewritten factors are stored back, a later DrawCore can
                    // read values above 0.5 set by an earlier one.
                    if (this.StylusPoints[i].PressureFactor > .5)
                        PrevRadius = this.StylusPoints[i].PressureFactor * Pressure;
                    else
                        PrevRadius += radiusStep * 2;
                    CurrentRadius = PrevRadius;



                    // Point 0 stores its own radius, and later points store the previous point's
                    // radius, so the ramp lags one point. Width 10 with pressure 0.5 gives radii
                    // 2, 4, 6, 8, 10 and stored factors 0.2, 0.2, 0.4, 0.6, 0.8.
                    if (i == 0)
                    {
                        float p = codi((float)PrevRadius / Pressure);
                        if (p != this.StylusPoints[i].PressureFactor)
                            this.StylusPoints[i] =
                                newStylusPoint(this.StylusPoints[i].X, this.StylusPoints[i].Y, p);
                    }
                    else
                    {
                        float p = codi((float)PrevRadiusError / Pressure);
                        if (p != this.StylusPoints[i].PressureFactor)
                            this.StylusPoints[i] =
                                newStylusPoint(this.StylusPoints[i].X, this.StylusPoints[i].Y, p);
                    }


                    prevPoint = pt1;
                    PrevRadiusError = PrevRadius;


                }

            }
            //Slim up the middle
            if (bUseHead)
            {

                startTransition = windowWidth / 2;
                if (this.StylusPoints.Count < startTransition)
                {
                    startTransition = this.StylusPoints.Count;
                    PrevRadius = this.DrawingAttributes.Width / 2;
                }
                else
                {
                    PrevRadius = this.DrawingAttributes.Width;
                }

                PrevRadius = this.DrawingAttributes.Width;

                // The middle runs from point 5 up to, but not including, count − 10, leaving the
                // last ten points to the tail.
                endTransition = this.StylusPoints.Count - windowWidth;


                prevPoint = (Point)this.StylusPoints[windowWidth / 2 - 1];
                Point prevPointPrev = (Point)this.StylusPoints[windowWidth / 2 - 2];
                // diff is how far the signed angle from v2 to v1, in degrees, has changed since
                // the last point; angle starts at 180.
                double angle = 180;
                double error = 0;
                for (int i = windowWidth / 2; i < endTransition; i++)
                {
                    pt1 = (Point)this.StylusPoints[i];

                    Vector v1 = Point.Subtract(prevPoint, pt1);
                    Vector v2 = Point.Subtract(prevPoint, prevPointPrev);
                    double currentAngle = Vector.AngleBetween(v2, v1);

                    double diff = currentAngle - angle;
                    // Without real pressure the radius moves by exactly 1. It grows in the last
                    // ten points of the middle or when the angle rises by more than 10 degrees,
                    // and shrinks when it falls by more than 10. Smaller changes add up in error
                    // until they pass ±10. Growth stops at the full width and shrinking at half of
                    // it, so width 8 stays between 4 and 8.
                    if (PrevRadius > 1)
                    {
                        if (this.StylusPoints[i].PressureFactor > .5)
                        {
                            PrevRadius = this.StylusPoints[i].PressureFactor * this.DrawingAttributes.Width;
                        }
                        else
                        {
                            if ((i >= (endTransition - windowWidth) || diff > 10) && PrevRadius < upperRadius)
                            {
                                PrevRadius += 1;
                                error = 0;
                            }
                            else if (diff < -10 && PrevRadius > lowRadius)
                            {
                                PrevRadius -= 1;
                                error = 0;
                            }
                            else if (error < -10 && PrevRadius > lowRadius)
                            {
                                PrevRadius -= 1;
                                error = 0;
                            }
                            else if (error > 10 && PrevRadius < upperRadius)
                            {
                                PrevRadius += 1;
                                error = 0;
                            }
                            else
                                error += diff;
                        }
                    }

                    float p = codi((float)PrevRadius / Pressure);
                    if (p != this.StylusPoints[i].PressureFactor)
                        this.StylusPoints[i] =
                            newStylusPoint(this.StylusPoints[i].X, this.StylusPoints[i].Y, p);

                    prevPoint = pt1;
                    PrevRadiusError = PrevRadius;
                    angle = currentAngle;

                }
            }

            if (bUseTail)
            {

                startTransition = windowWidth;
                if (this.StylusPoints.Count < startTransition)
                {
                    startTransition = this.StylusPoints.Count;
                    PrevRadius = this.DrawingAttributes.Width / 2;
                }
                else
                {
                    PrevRadius = this.DrawingAttributes.Width;
                }

                PrevRadius = this.DrawingAttributes.Width;

                // Strokes of 15 or more points taper their last ten. Shorter ones continue from
                // where the head ramp stopped, starting one radiusStep above its last radius.
                if (this.StylusPoints.Count >= 15)
                    totalPoints = this.StylusPoints.Count - windowWidth;
                else
                    PrevRadius = CurrentRadius + radiusStep;
                for (int i = totalPoints; i < this.StylusPoints.Count; i++)
                {
                    pt1 = (Point)this.StylusPoints[i];
                    // Each point without real pressure loses a tenth of the width, and radii below
                    // 2 become 1. With width 10 and 20 points, points 10 to 17 get radii 9 down to
                    // 2, then 1 and 1, stored as 0.9 down to 0.2, then 0.1 and 0.1.
                    if (this.StylusPoints[i].PressureFactor > .5)
                        PrevRadius = this.StylusPoints[i].PressureFactor * this.DrawingAttributes.Width;
                    else
                        PrevRadius -= radiusStep;
                    if (PrevRadius < 2)
                        PrevRadius = 1;

                    float p = codi((float)PrevRadius / Pressure);
                    if (p != this.StylusPoints[i].PressureFactor)
                        this.StylusPoints[i] =
                            newStylusPoint(this.StylusPoints[i].X, this.StylusPoints[i].Y, p);



                    prevPoint = pt1;
                    PrevRadiusError = PrevRadius;
                }
            }



            // The base Stroke then draws the points with their rewritten pressure factors.
            bSimple = false;
            lock (this)
                base.DrawCore(drawingContext, drawingAttributes);
        }

        private StylusPoint newStylusPoint(double x, double y, float radius)
        {
            return new StylusPoint(x, y, radius);

        }
        /// <summary>
        /// Clamps the factor to 0..1, the range a StylusPoint pressure factor must lie in.
        /// </summary>
        private float codi(float p)
        {
            if (p < 0)
                return 0;
            if (p > 1)
                return 1;
            return p;
        }


    }


    internal class PressureRenderer : System.Windows.Input.StylusPlugIns.DynamicRenderer
    {
        private SolidColorBrush renderBrush;
        private Point prevPoint;
        private double prevRadius = 1;

        public PressureRenderer()
        {
            this.renderBrush = PressureRenderer.CreatePressureBrush();
        }

        internal static SolidColorBrush CreatePressureBrush()
        {
            SolidColorBrush pressureBrush = new SolidColorBrush();
            return pressureBrush;
        }

        protected override void OnDraw(DrawingContext drawingContext,
                                       StylusPointCollection stylusPoints, 
                                       Geometry geometry, Brush fillBrush)
        {
            // Moves the start of a new stroke to its first real point, so the first segment is
            // measured from there.
            if (double.IsNegativeInfinity(prevPoint.X) && stylusPoints.Count > 0)
                prevPoint = (Point)stylusPoints[0];
            for (int i = 0 ; i < stylusPoints.Count ; ++i)
            {
                Point pt = (Point)stylusPoints[i];

                Vector v = Point.Subtract(prevPoint, pt);

                // Only a point more than 4 units from the last drawn point starts a segment, so
                // short moves add up until they pass that distance.
                if (v.Length > 4)
                {
                    double Pressure;
                    // Real pressure above 0.5 maps to a thickness of up to 10. Otherwise thickness
                    // falls as the segment gets longer: width 4 and length 6 give 8 − 6 = 2.
                    if (stylusPoints[i].PressureFactor > .5)
                        Pressure = stylusPoints[i].PressureFactor * 10;
                    else
                        Pressure = this.DrawingAttributes.Width * 2 - this.DrawingAttributes.Width * v.Length / 4;
                    // The thickness moves at most 1 from the previous segment and is then floored
                    // at a fifth of the width. With width 4 and a previous thickness of 4, a
                    // target of 2 draws 3, and repeated long segments settle at 0.8.
                    if (Pressure > prevRadius) Pressure = prevRadius + 1;
                    else if (Pressure < prevRadius)
                        Pressure = prevRadius - 1;

                    if (Pressure <= this.DrawingAttributes.Width / 5)
                        Pressure = this.DrawingAttributes.Width / 5;
                    // Round caps and joins cover the meeting point of consecutive segments of
                    // different thickness.
                    Pen newPen = new Pen(fillBrush, Pressure);
                    newPen.StartLineCap = System.Windows.Media.PenLineCap.Round;
                    newPen.EndLineCap = System.Windows.Media.PenLineCap.Round;
                    newPen.LineJoin = System.Windows.Media.PenLineJoin.Round;
                    drawingContext.DrawLine(newPen, prevPoint, pt);
                    prevPoint = pt;
                    prevRadius = Pressure;
                }
            }
        }

        protected override void OnStylusDown(System.Windows.Input.StylusPlugIns.RawStylusInput rawStylusInput)
        {
            // A point at negative infinity marks a new stroke, so OnDraw starts the first line at
            // the first real point.
            prevPoint = new Point(Double.NegativeInfinity, Double.NegativeInfinity);
            // The first segment's thickness steps from the full drawing width.
            prevRadius = this.DrawingAttributes.Width;
            base.OnStylusDown(rawStylusInput);
        }
    }
}

/*
 * Draws a live preview of a line, an ellipse or a zigzag while the stylus moves. OnStylusDown
 * stores the first point as the shape's anchor and sets prevPoint to NaN. The first OnDraw after
 * that sees the NaN, then builds the pens and an empty geometry for the current shape. Each later
 * OnDraw reshapes that geometry from the anchor to the first point of the new batch and draws it.
 * Geometry is built only for the line, ellipse and saw-tooth types.
 */
using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Media;


namespace ValdeFen
{
    // Draws simple ink as it is being entered.
    class ShapeRenderer : System.Windows.Input.StylusPlugIns.DynamicRenderer
    {
        /// <summary>
        /// Anchor of the shape, taken from the first point of the pen-down input; every preview is
        /// measured from it.
        /// </summary>
        private System.Windows.Point startPoint;
        /// <summary>
        /// Set to NaN on pen down to mark that the next draw is the first of the stroke; afterwards
        /// it holds the first point of the last batch drawn.
        /// </summary>
        private System.Windows.Point prevPoint;
        private Pen pen = new Pen();

        //图形样式
        public MyBrushTypes MyShape { get; set; }

        //背景矩形
        private Pen bgPen;

        /// <summary>
        /// The preview drawing, created on the first draw of each stroke and then reshaped or given
        /// new geometry on each later batch.
        /// </summary>
        private GeometryDrawing m_geoDrawing;
        /// <summary>
        /// 笔迹render构造函数，设置笔迹属性
        /// </summary>
        /// <param name="type"></param>
        public ShapeRenderer(MyBrushTypes type)
        {
            // Gives constant-width ink; the preview pens take their thickness straight from
            // DrawingAttributes.Width.
            this.DrawingAttributes.IgnorePressure = true;
            this.DrawingAttributes.FitToCurve = true;
            MyShape = type;
        }
        /// <summary>
        /// 根据MyBrushTypes类型，生成对应方法
        /// </summary>
        /// <param name="drawingContext"></param>
        /// <param name="stylusPoints"></param>
        private void DrawShapes(DrawingContext drawingContext, StylusPointCollection stylusPoints)
        {
            //设定画笔
            if (double.IsNaN(this.prevPoint.X))
            {
                pen = new Pen();
                pen.Thickness = DrawingAttributes.Width;
                pen.DashStyle = DashStyles.Solid;
                pen.Brush = (Brush)(new SolidColorBrush(DrawingAttributes.Color));
                pen.DashCap = PenLineCap.Flat;

                bgPen = new Pen(Brushes.White, DrawingAttributes.Width);
                // Both gradient stops are the ink color, so the 90-degree gradient paints as one
                // solid color.
                LinearGradientBrush linearGradientBrush = new LinearGradientBrush(DrawingAttributes.Color, DrawingAttributes.Color, 90);
                bgPen.Brush = linearGradientBrush;
                //绘制背景几何体
                switch (MyShape)
                {
                    case MyBrushTypes.LineShapeBrush:
                        // Starts as a zero-length line at the anchor; later batches only move its
                        // EndPoint.
                        LineGeometry line = new  LineGeometry(startPoint,startPoint);

                        bgPen.EndLineCap = PenLineCap.Round;
                        bgPen.StartLineCap = PenLineCap.Round;
                        m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, line);
                        break;
                    case MyBrushTypes.EllipseShapeBrush:
                        // A zero-size ellipse at the anchor, until the first reshape replaces it.
                        EllipseGeometry ellipse= new EllipseGeometry(new Rect(startPoint, startPoint));
                        m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, ellipse); 
                        break;
                    case MyBrushTypes.SawToothShapeBrush:
                        // An empty path; the zigzag figure is added on the first reshape.
                        PathFigureCollection dSaw = new PathFigureCollection();
                        PathGeometry pSaw = new PathGeometry(dSaw);
                        m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, pSaw);
                        break;
                }
            }

            // Only the first point of each batch is used, so the shape follows the stylus batch by
            // batch rather than point by point.
            Point newPoint = stylusPoints[0].ToPoint();

            //根据MyBrush类型绘制对应的图形
            switch (MyShape)
            {
                case MyBrushTypes.LineShapeBrush:

                    // The line case changes the existing geometry in place, so it depends on the
                    // first-draw step having stored a LineGeometry.
                    LineGeometry lg = (LineGeometry)m_geoDrawing.Geometry;
                    lg.EndPoint = newPoint;
                    break;
                case MyBrushTypes.EllipseShapeBrush:
                    //更正为像photoShop 一样的样式
                    Rect rect = new Rect(startPoint, newPoint);
                    // Rect accepts its two corners in any order, so dragging up or left still
                    // gives a positive box, with the ellipse drawn inside it.
                    EllipseGeometry eg = new EllipseGeometry(rect);
                    m_geoDrawing.Geometry = eg; 
                    break;
                case MyBrushTypes.SawToothShapeBrush:
                    PathGeometry pSaw = (PathGeometry)m_geoDrawing.Geometry;
                    PathFigureCollection figures = pSaw.Figures;

                    // Slope of the line from anchor to stylus. When both have the same X it is
                    // infinite or NaN, but then the loop below adds no points.
                    double k1 = (newPoint.Y - startPoint.Y) / (newPoint.X - startPoint.X);
                    bool addOffset = true;

                    PathFigure f;
                    if (figures.Count == 0)
                    {
                        f = new PathFigure();
                        figures.Add(f);
                    }
                    else
                    {
                        f = figures[0];
                    }

                    // Segments from the previous batch are removed so the figure always holds a
                    // single polyline for the current stylus position.
                    smartClear(f.Segments);
                    f.StartPoint = startPoint;
                    PointCollection ListSaw = new PointCollection();
                    // A point every 10 units of X, and only while X is left of the stylus, so
                    // dragging leftward gives an empty polyline. Example: anchor (0,0), stylus
                    // (30,15) and slope 0.5 give (0,2.5), (10,2.5), (20,12.5).
                    for (double x = startPoint.X; x < newPoint.X; x += 10)
                    {   //具体点更改坐标值
                        double offset = addOffset ? 2.5 : -2.5;
                        double y = startPoint.Y + k1 * (x - startPoint.X);
                        ListSaw.Add(new Point(x,y+offset));
                        addOffset = !addOffset;
                    }
                    f.Segments.Add(new PolyLineSegment(ListSaw, true));

                    break;


            }
            // A real value here makes the next batch skip the pen and geometry setup.
            prevPoint = newPoint;

            //绘制几何图形，并在墨迹上绘制它
            drawingContext.DrawDrawing(this.m_geoDrawing);
        }
        private void smartClear(System.Collections.IList p)
        {
            // Removes from the end toward index 0 so the indices still to visit never shift.
            for (int i = p.Count - 1; -1 < i; i--)
            {
                p.RemoveAt(i);
            }
        }
        protected override void OnDraw(DrawingContext drawingContext,
            StylusPointCollection stylusPoints, Geometry geometry, Brush fillBrush)
        {
            // Empty batches are skipped, so there is always a point to read in
            // DrawShapes.
            if (stylusPoints.Count < 1)
                return;
            DrawShapes(drawingContext, stylusPoints);
        }
        //在Stylus输入触底时启动
        protected override void OnStylusDown(RawStylusInput rawStylusInput)
        {
            // NaN marks that no batch has been drawn yet for this stroke; DrawShapes checks X for
            // it.
            prevPoint = new Point(Double.NaN, Double.NaN);
            StylusPointCollection stylusPoints = rawStylusInput.GetStylusPoints();
            // The pen-down point becomes the anchor for the whole stroke.
            startPoint = stylusPoints[0].ToPoint();
            base.OnStylusDown(rawStylusInput);
        }
        //Stylus提起时调用
        protected override void OnStylusUp(RawStylusInput rawStylusInput)
        {
            base.OnStylusUp(rawStylusInput);
        }
    }
}

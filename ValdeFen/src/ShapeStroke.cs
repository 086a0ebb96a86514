/*
 * Turns a finished stroke into a shape drawing, such as a line, box, triangle, ellipse, arrow,
 * dashed line or zigzag. The geometry is built from the stroke's first and last stylus points
 * only. DrawCore calls InitShape on every render. InitShape reads the shape type from the stroke's
 * property data, builds fresh pens from the current DrawingAttributes and rebuilds m_geoDrawing
 * only when needed; DrawCore then draws that drawing in place of the ink.
 * getFiguresByPointDottedLine supplies the dash figures, penMatches decides whether a cached
 * drawing still fits the ink, and the diagram-revision type falls back to the base stroke
 * rendering.
 */
using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;

namespace ValdeFen
{
    /**
     * 画图形(以线画图)的笔墨和Render类
     */
    public class ShapeStroke : CustomStroke
    {
        /// <summary>
        /// Cached shape drawing that DrawCore paints; it is replaced whenever InitShape decides to
        /// rebuild.
        /// </summary>
        private GeometryDrawing m_geoDrawing;
        //MyBrushTypes类型变量
        public MyBrushTypes MyShape;
        //属性
        public GeometryDrawing GeoDrawing
        {
            get { return m_geoDrawing; }
            set { m_geoDrawing = value; }
        }
        //画笔
        public Pen pen { get; set; }
        //背景的画笔
        public Pen bgPen { get; set; }
        //当前笔迹的最后一个点
        private System.Windows.Point savedLastPoint;
        /// <summary>
        /// 形状笔墨构造函数
        /// </summary>
        /// <param name="points">点集</param>
        /// <param name="type">笔墨样式</param>
        /// <param name="angle">图形绘制</param>
        public ShapeStroke(StylusPointCollection points, MyBrushTypes type, GeometryDrawing angle = null)
            : base(points)
        {
            // DrawCore tests MyBrushType, while InitShape switches on the value read from the
            // stroke's property data.
            MyBrushType = type;
            // A drawing passed in is kept on the first render only if its pen matches the ink's
            // color and width; null forces a build on the first render.
            GeoDrawing = angle;
        }

        /// <summary>
        /// 创建图形与各部分参数设置
        /// </summary>
        private void InitShape()
        {
            StylusPointCollection pt = this.StylusPoints;

            // A fresh pen pair is built on every call from the current ink attributes; the shapes
            // below are all stroked with bgPen.
            pen = new Pen();
            pen.Thickness = DrawingAttributes.Width;
            pen.DashStyle = DashStyles.Solid;
            pen.Brush = (Brush)(new SolidColorBrush(DrawingAttributes.Color));
            pen.DashCap = PenLineCap.Flat;

            // Starts sky blue at width 1, but both values are overwritten next, so the outline
            // uses the ink's color and width, which is what penMatches compares.
            bgPen = new Pen(Brushes.SkyBlue, 1);
            bgPen.Thickness = DrawingAttributes.Width;
            bgPen.Brush = (Brush)(new SolidColorBrush(DrawingAttributes.Color));
            
            // Cast straight from the property data, so the stroke must carry a MyBrushTypes value
            // under that id before it is rendered.
            MyShape = ((MyBrushTypes)this.GetPropertyData(MyBurshTypePropDataId));

            // On the first render of a stroke created with a drawing, savedLastPoint is still
            // (0,0), so it takes the current last point. The end-point test below then passes, and
            // that drawing is reused if penMatches accepts it. A stroke whose real last point is
            // (0,0) looks the same as an unset one.
            if (savedLastPoint.X == 0d && savedLastPoint.Y == 0d && pt.Count > 0 && this.GeoDrawing != null)
            {
                savedLastPoint = pt[pt.Count - 1].ToPoint();
            }
            // The geometry is rebuilt only when no drawing exists yet, its pen no longer matches
            // the ink color or width, or the stroke's end point has moved, because DrawCore calls
            // this on every render. An empty point collection would throw at the last-point
            // lookup here.
            if ((this.GeoDrawing == null || !penMatches(this.GeoDrawing) || (this.savedLastPoint != pt[pt.Count - 1].ToPoint())))
            {
                // Recorded before building so the next render can tell whether the end point has
                // moved.
                savedLastPoint = pt[pt.Count - 1].ToPoint();
                Vector delta;
                Vector vector;
                switch (MyShape)
                {
                    case MyBrushTypes.LineShapeBrush:
                        System.Windows.Point ptLine0 = pt[0].ToPoint();
                        System.Windows.Point ptLine1 = pt[pt.Count - 1].ToPoint();
                        // A straight line from the first point to the last; the stroke's middle
                        // points are ignored.
                        LineGeometry line = new LineGeometry(ptLine0, ptLine1);
                        bgPen.EndLineCap = PenLineCap.Round;
                        bgPen.StartLineCap = PenLineCap.Round;
                        m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, line);

                        break;
                    case MyBrushTypes.HorizLineShapeBrush:
                        // Snaps the line to whichever axis the drag covers more. Example: from
                        // (0,0) to (30,10) gives (0,0)-(30,0), and to (5,20) gives (0,0)-(0,20); a
                        // tie goes horizontal.
                        vector = (pt[pt.Count - 1].ToPoint() - pt[0].ToPoint());
                        ptLine0 = pt[0].ToPoint();
                        if ((Math.Abs(vector.Y) <= Math.Abs(vector.X)))
                        {
                            ptLine1 = new System.Windows.Point(pt[pt.Count - 1].ToPoint().X, ptLine0.Y);
                        }
                        else
                        {
                            ptLine1 = new System.Windows.Point(ptLine0.X, pt[pt.Count - 1].ToPoint().Y);
                        }
                        LineGeometry LineHoriz = new LineGeometry(ptLine0, ptLine1);



                        m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, LineHoriz);
                        break;
                    case MyBrushTypes.VertiLineShapeBrush:
                        // Applies the same dominant-axis rule as the horizontal case above, with a
                        // tie also going horizontal.
                        delta = (pt[pt.Count - 1].ToPoint() - pt[0].ToPoint());
                        ptLine0 = pt[0].ToPoint();
                        if ((Math.Abs(delta.Y) <= Math.Abs(delta.X)))
                        {
                            ptLine1 = new System.Windows.Point(pt[pt.Count - 1].ToPoint().X, ptLine0.Y);
                        }
                        else
                        {
                            ptLine1 = new System.Windows.Point(ptLine0.X, pt[pt.Count - 1].ToPoint().Y);
                        }
                        LineGeometry LineVerticle = new LineGeometry(ptLine0, ptLine1);


                        m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, LineVerticle);
                        break;
                    case MyBrushTypes.RectangleShapeBrush:
                        ptLine0 = pt[0].ToPoint();
                        ptLine1 = pt[pt.Count - 1].ToPoint();
                        bgPen.LineJoin = PenLineJoin.Round;
                        bgPen.EndLineCap = PenLineCap.Round;
                        bgPen.StartLineCap = PenLineCap.Round;
                        // Rect normalizes the two corners, so the box is the same whichever
                        // direction the stroke was drawn.
                        RectangleGeometry rect = new RectangleGeometry(new Rect(ptLine0, ptLine1));


                        m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, rect);
                        break;
                    case MyBrushTypes.EllipseShapeBrush:
                        ptLine0 = pt[0].ToPoint();
                        ptLine1 = pt[pt.Count - 1].ToPoint();
                        // The ellipse fits inside the box spanned by the first and last points.
                        EllipseGeometry ellipse = new EllipseGeometry(new Rect(ptLine0, ptLine1));
                        m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, ellipse);
                        break;
                    case MyBrushTypes.DottedLine:
                        ptLine0 = pt[0].ToPoint();
                        ptLine1 = pt[pt.Count - 1].ToPoint();
                        PathGeometry MyPathGeometry = new PathGeometry();

                        bgPen.EndLineCap = PenLineCap.Round;
                        bgPen.StartLineCap = PenLineCap.Round;


                        // Each dash is a separate figure on the straight line between the first
                        // and last points.
                        MyPathGeometry.Figures = this.getFiguresByPointDottedLine(this.StylusPoints);
                        m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, MyPathGeometry);
                        break;
                    case MyBrushTypes.UnderlineShapeBrush:
                        ptLine0 = pt[pt.Count - 1].ToPoint();
                        // A fixed-length horizontal line running right from the stroke's last
                        // point; only that point is used.
                        ptLine1 = new System.Windows.Point(ptLine0.X + PowerInkConfig.PointLineSize, ptLine0.Y);
                        LineGeometry LineUnderline = new LineGeometry(ptLine0, ptLine1);
                        m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, LineUnderline);
                        break;
                    case MyBrushTypes.SawToothShapeBrush:
                        {
                            ptLine0 = pt[0].ToPoint();
                            PathFigure myPathFigure = new PathFigure();
                            PointCollection myPathSegmentCollection = new PointCollection();
                            bgPen.EndLineCap = PenLineCap.Round;
                            bgPen.StartLineCap = PenLineCap.Round;

                            int n = pt.Count;
                            Vector startV = new Vector(pt[0].X, pt[0].Y);
                            Vector endV = new Vector(pt[n - 1].X, pt[n - 1].Y);

                            Vector v = endV - startV;
                            // AngleBetween gives the signed angle in degrees from the drag
                            // direction to the downward Y axis; it is converted to radians for Cos
                            // and Sin.
                            double angle = Vector.AngleBetween(v, new Vector(0, 1));
                            double r = angle * (Math.PI / 180);


                            double cosa = Math.Cos(r);
                            double sina = Math.Sin(r);

                            // A vector times this matrix gives (x·sina − y·cosa, x·cosa + y·sina),
                            // which turns the wave's local X axis onto the drag direction.
                            // Example: a drag straight to the right gives angle 90, sina 1 and
                            // cosa 0, so the wave is not turned.
                            Matrix m = new Matrix(sina, cosa, -cosa, sina, 0, 0);
                            double distance = 0.2777777777777778;
                            // One point per unit of length along the drag, each pushed sideways by
                            // a sine of amplitude 5 and period 2π/0.2778, about 22.6 units. A
                            // length of 3.5 gives i = 0, 1, 2, 3.
                            for (double i = 0; i < v.Length; i++)
                            {
                                Vector offset = new Vector(i, 5 * Math.Sin(distance * i));
                                offset = offset * m;
                                myPathSegmentCollection.Add(new System.Windows.Point(offset.X + startV.X, offset.Y + startV.Y));
                            }
                            // A zero-length drag yields no points, and m_geoDrawing is then left
                            // as it was.
                            if (myPathSegmentCollection.Count > 0)
                            {

                                smartClear(myPathFigure.Segments);
                                // The figure starts at the first point, which is also the first
                                // polyline point, since offset (0,0) maps onto it.
                                myPathFigure.StartPoint = ptLine0;
                                myPathFigure.Segments.Add(new PolyLineSegment(myPathSegmentCollection, true));
                                PathFigureCollection pathFigureCollection = new PathFigureCollection();
                                pathFigureCollection.Add(myPathFigure);
                                PathGeometry pathGeometry = new PathGeometry(pathFigureCollection);
                                m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, pathGeometry);
                            }
                        }

                        break;
                    case MyBrushTypes.TriangleShapeBrush:
                        {
                            ptLine0 = pt[0].ToPoint();
                            ptLine1 = pt[pt.Count - 1].ToPoint();
                            bgPen.LineJoin = PenLineJoin.Round;
                            bgPen.EndLineCap = PenLineCap.Round;
                            bgPen.StartLineCap = PenLineCap.Round;
                            PathFigure MyPathFigureTriangle = new PathFigure();
                            smartClear(MyPathFigureTriangle.Segments);
                            // The base runs along the last point's Y, and the path starts at its
                            // end below or above the first point.
                            MyPathFigureTriangle.StartPoint = new System.Windows.Point(ptLine0.X, ptLine1.Y);

                            PointCollection MyPathSegmentCollectionTriangle = new PointCollection();
                            // The apex sits on the first point's Y, halfway across.
                            // Convert.ToInt32 rounds a .5 half-width to the even integer, so a
                            // width of 15 puts the apex at X + 8.
                            double MidPointX = (ptLine0.X + Convert.ToInt32((ptLine1.X - ptLine0.X) / 2));
                            double MidPointY = ptLine0.Y;
                            MyPathSegmentCollectionTriangle.Add(new System.Windows.Point(MidPointX, MidPointY));
                            MyPathSegmentCollectionTriangle.Add(new System.Windows.Point(ptLine1.X, ptLine1.Y));
                            MyPathSegmentCollectionTriangle.Add(new System.Windows.Point(ptLine0.X, ptLine1.Y));
                            // Example: first (0,0) and last (15,20) give the path (0,20), (8,0),
                            // (15,20), (0,20), (8,0).
                            MyPathSegmentCollectionTriangle.Add(new System.Windows.Point(MidPointX, MidPointY));

                            MyPathFigureTriangle.Segments.Add(new PolyLineSegment(MyPathSegmentCollectionTriangle, true));
                            PathFigureCollection MyPathFigureCollectionTriangle = new PathFigureCollection();
                            MyPathFigureCollectionTriangle.Add(MyPathFigureTriangle);

                            PathGeometry MyPathGeometryTriangle = new PathGeometry(MyPathFigureCollectionTriangle);
                            m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, MyPathGeometryTriangle);
                        }
                        break;
                    case MyBrushTypes.RightAngledTriangle:
                        {
                            ptLine0 = pt[0].ToPoint();
                            ptLine1 = pt[pt.Count - 1].ToPoint();
                            bgPen.LineJoin = PenLineJoin.Round;
                            bgPen.EndLineCap = PenLineCap.Round;
                            bgPen.StartLineCap = PenLineCap.Round;
                            PathFigure MyPathFigureTriangle = new PathFigure();
                            smartClear(MyPathFigureTriangle.Segments);
                            // The right angle sits at (first X, last Y). The path runs from there
                            // to the first point, the last point, back to the corner and on to the
                            // first point again.
                            MyPathFigureTriangle.StartPoint = new System.Windows.Point(ptLine0.X, ptLine1.Y);

                            PointCollection MyPathSegmentCollectionTriangle = new PointCollection();
                            MyPathSegmentCollectionTriangle.Add(new System.Windows.Point(ptLine0.X, ptLine0.Y));
                            MyPathSegmentCollectionTriangle.Add(new System.Windows.Point(ptLine1.X, ptLine1.Y));
                            MyPathSegmentCollectionTriangle.Add(new System.Windows.Point(ptLine0.X, ptLine1.Y));
                            MyPathSegmentCollectionTriangle.Add(new System.Windows.Point(ptLine0.X, ptLine0.Y));

                            MyPathFigureTriangle.Segments.Add(new PolyLineSegment(MyPathSegmentCollectionTriangle, true));
                            PathFigureCollection MyPathFigureCollectionTriangle = new PathFigureCollection();
                            MyPathFigureCollectionTriangle.Add(MyPathFigureTriangle);

                            PathGeometry MyPathGeometryTriangle = new PathGeometry(MyPathFigureCollectionTriangle);
                            m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, MyPathGeometryTriangle);
                        }
                        break;
                    case MyBrushTypes.PolygonBrush:
                        bgPen.LineJoin = PenLineJoin.Round;
                        bgPen.EndLineCap = PenLineCap.Round;
                        bgPen.StartLineCap = PenLineCap.Round;
                        ptLine0 = pt[0].ToPoint();
                        ptLine1 = pt[pt.Count - 1].ToPoint();

                        // Drawn as a single line between the first and last points.
                        LineGeometry Polygon = new LineGeometry(ptLine0, ptLine1);
                        m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, Polygon);
                        break;
                    case MyBrushTypes.ArrowLeft:
                        {
                            bgPen.LineJoin = PenLineJoin.Round;
                            bgPen.EndLineCap = PenLineCap.Round;
                            bgPen.StartLineCap = PenLineCap.Round;
                            ptLine0 = pt[0].ToPoint();
                            ptLine1 = pt[pt.Count - 1].ToPoint();
                            PathFigure MyPathFigure = new PathFigure();
                            smartClear(MyPathFigure.Segments);
                            PointCollection MyPathSegmentCollection = new PointCollection();

                            // The tip is at the first point's X, and the barbs end 10% of the
                            // width in from it, so the head sits on whichever side the stroke
                            // started. Example: first (0,0) and last (100,40) give the path
                            // (100,20), (0,20), (10,0), (0,20), (10,40), (0,20), (100,20).
                            System.Windows.Point center = new System.Windows.Point(ptLine0.X, ptLine0.Y + (ptLine1.Y - ptLine0.Y) / 2);  // 坐标系中的左侧顶点
                            System.Windows.Point rightCenter = new System.Windows.Point(ptLine1.X, ptLine0.Y + (ptLine1.Y - ptLine0.Y) / 2);  // 坐标系中的右侧顶点
                            System.Windows.Point tCenter = new System.Windows.Point(ptLine0.X + (ptLine1.X - ptLine0.X) * 0.1, ptLine0.Y);  // 坐标系中的上侧顶点
                            System.Windows.Point bCenter = new System.Windows.Point(ptLine0.X + (ptLine1.X - ptLine0.X) * 0.1, ptLine1.Y);  // 坐标系中的下侧顶点

                            MyPathFigure.StartPoint = rightCenter;

                            MyPathSegmentCollection.Add(center);
                            MyPathSegmentCollection.Add(tCenter);
                            MyPathSegmentCollection.Add(center);
                            MyPathSegmentCollection.Add(bCenter);
                            MyPathSegmentCollection.Add(center);
                            MyPathSegmentCollection.Add(rightCenter);

                            MyPathFigure.Segments.Add(new PolyLineSegment(MyPathSegmentCollection, true));
                            PathFigureCollection MyPathFigureCollection = new PathFigureCollection();
                            MyPathFigureCollection.Add(MyPathFigure);
                            PathGeometry MyPathGeometryArrow = new PathGeometry(MyPathFigureCollection);
                            m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, MyPathGeometryArrow);
                        }

                        break;
                    case MyBrushTypes.ArrowRight:
                        {
                            bgPen.LineJoin = PenLineJoin.Round;
                            bgPen.EndLineCap = PenLineCap.Round;
                            bgPen.StartLineCap = PenLineCap.Round;
                            ptLine0 = pt[0].ToPoint();
                            ptLine1 = pt[pt.Count - 1].ToPoint();
                            PathFigure left = new PathFigure();
                            smartClear(left.Segments);
                            PointCollection ListLeft = new PointCollection();

                            System.Windows.Point center = new System.Windows.Point(ptLine0.X, ptLine0.Y + (ptLine1.Y - ptLine0.Y) / 2);  // 坐标系中的左侧顶点
                            System.Windows.Point rightCenter = new System.Windows.Point(ptLine1.X, ptLine0.Y + (ptLine1.Y - ptLine0.Y) / 2);  // 坐标系中的右侧顶点
                            // Mirror of the left arrow: the tip is at the last point's X and the
                            // barbs sit at 90% of the width.
                            System.Windows.Point tCenter = new System.Windows.Point(ptLine0.X + (ptLine1.X - ptLine0.X) * 0.9, ptLine0.Y);  // 坐标系中的上侧顶点
                            System.Windows.Point bCenter = new System.Windows.Point(ptLine0.X + (ptLine1.X - ptLine0.X) * 0.9, ptLine1.Y);  // 坐标系中的下侧顶点

                            left.StartPoint = center;

                            ListLeft.Add(rightCenter);
                            ListLeft.Add(tCenter);
                            ListLeft.Add(rightCenter);
                            ListLeft.Add(bCenter);
                            ListLeft.Add(rightCenter);
                            ListLeft.Add(center);

                            left.Segments.Add(new PolyLineSegment(ListLeft, true));
                            PathFigureCollection leftC = new PathFigureCollection();
                            leftC.Add(left);
                            PathGeometry leftG = new PathGeometry(leftC);
                            m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, leftG);
                        }

                        break;
                    case MyBrushTypes.ArrowUp:
                        {
                            bgPen.LineJoin = PenLineJoin.Round;
                            bgPen.EndLineCap = PenLineCap.Round;
                            bgPen.StartLineCap = PenLineCap.Round;
                            ptLine0 = pt[0].ToPoint();
                            ptLine1 = pt[pt.Count - 1].ToPoint();
                            PathFigure left = new PathFigure();
                            smartClear(left.Segments);
                            PointCollection ListLeft = new PointCollection();

                            // Vertical arrow with its tip at the first point's Y, barbs 10% of the
                            // height away from it, and the shaft at the horizontal midpoint.
                            System.Windows.Point center = new System.Windows.Point(ptLine0.X + (ptLine1.X - ptLine0.X) / 2, ptLine0.Y);  // 坐标系中的上侧顶点
                            System.Windows.Point rightCenter = new System.Windows.Point(ptLine0.X + (ptLine1.X - ptLine0.X) / 2, ptLine1.Y);  // 坐标系中的下侧顶点
                            System.Windows.Point tCenter = new System.Windows.Point(ptLine0.X, ptLine0.Y + (ptLine1.Y - ptLine0.Y) * 0.1);  // 坐标系中的左侧顶点
                            System.Windows.Point bCenter = new System.Windows.Point(ptLine1.X, ptLine0.Y + (ptLine1.Y - ptLine0.Y) * 0.1);  // 坐标系中的右侧顶点

                            left.StartPoint = rightCenter;

                            ListLeft.Add(center);
                            ListLeft.Add(tCenter);
                            ListLeft.Add(center);
                            ListLeft.Add(bCenter);
                            ListLeft.Add(center);
                            ListLeft.Add(rightCenter);

                            left.Segments.Add(new PolyLineSegment(ListLeft, true));
                            PathFigureCollection leftC = new PathFigureCollection();
                            leftC.Add(left);
                            PathGeometry leftG = new PathGeometry(leftC);
                            m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, leftG);
                        }

                        break;
                    case MyBrushTypes.ArrowDown:

                        {
                            bgPen.LineJoin = PenLineJoin.Round;
                            bgPen.EndLineCap = PenLineCap.Round;
                            bgPen.StartLineCap = PenLineCap.Round;
                            ptLine0 = pt[0].ToPoint();
                            ptLine1 = pt[pt.Count - 1].ToPoint();
                            PathFigure left = new PathFigure();
                            smartClear(left.Segments);
                            PointCollection ListLeft = new PointCollection();

                            // The tip is at the last point's Y, with barbs at 90% of the height;
                            // the path starts at the top middle.
                            System.Windows.Point center = new System.Windows.Point(ptLine0.X + (ptLine1.X - ptLine0.X) / 2, ptLine0.Y);  // 坐标系中的上侧顶点
                            System.Windows.Point rightCenter = new System.Windows.Point(ptLine0.X + (ptLine1.X - ptLine0.X) / 2, ptLine1.Y);  // 坐标系中的下侧顶点
                            System.Windows.Point tCenter = new System.Windows.Point(ptLine0.X, ptLine0.Y + (ptLine1.Y - ptLine0.Y) * 0.9);  // 坐标系中的左侧顶点
                            System.Windows.Point bCenter = new System.Windows.Point(ptLine1.X, ptLine0.Y + (ptLine1.Y - ptLine0.Y) * 0.9);  // 坐标系中的右侧顶点

                            left.StartPoint = center;

                            ListLeft.Add(rightCenter);
                            ListLeft.Add(bCenter);
                            ListLeft.Add(rightCenter);
                            ListLeft.Add(tCenter);
                            ListLeft.Add(rightCenter);
                            ListLeft.Add(center);

                            left.Segments.Add(new PolyLineSegment(ListLeft, true));
                            PathFigureCollection leftC = new PathFigureCollection();
                            leftC.Add(left);
                            PathGeometry leftG = new PathGeometry(leftC);
                            m_geoDrawing = new GeometryDrawing(Brushes.Transparent, bgPen, leftG);
                        }


                        break;
                    case MyBrushTypes.DiagramRevisionBrush:
                        // No geometry is built; DrawCore renders diagram-revision strokes through
                        // the base stroke instead.
                        break;
                    case MyBrushTypes.StarBrush:
                        // No geometry is built here, so m_geoDrawing keeps its current value.
                        break;
                }
            }
        }
        /// <summary>
        /// 画虚线的StrokePoints 形状设置
        /// </summary>
        /// <param name="StylusPoints"></param>
        /// <returns></returns>
        private PathFigureCollection getFiguresByPointDottedLine(StylusPointCollection StylusPoints)
        {
            PathFigureCollection MyPathFigureCollection = new PathFigureCollection();
            PathFigure MyPathFigure = new PathFigure();
            smartClear(MyPathFigure.Segments);

            StylusPoint tempSP = StylusPoints[0];
            System.Windows.Point beginP = tempSP.ToPoint();                       //stylusPoint 起始点
            System.Windows.Point endP = StylusPoints[StylusPoints.Count - 1].ToPoint();   //stylusPoint 终止点

            Vector delta = endP - beginP;
            // Dash length equals the ink width, at least 1 unit, and each gap is twice that.
            double size = DrawingAttributes.Width;      //设置线点的宽度

            if (StylusPoints.Count == 0)
            {
                // 笔迹只有一个点 表示为实线样式
                PointCollection ListSegments = new PointCollection();
                MyPathFigure.StartPoint = beginP;
                ListSegments.Add(endP);
                MyPathFigure.Segments.Add(new PolyLineSegment(ListSegments, true));
                MyPathFigure.IsClosed = false;
                MyPathFigureCollection.Add(MyPathFigure);
                return MyPathFigureCollection;
            }

            PointCollection MyPathSegmentCollection = new PointCollection();

            double d = delta.Length;
            double a = size;
            if (a < 1)
            {
                a = 1;
            }
            // k is the dash length as a fraction of the line. When the first and last points
            // coincide, d is 0 and k is infinite, so the loop makes one zero-length dash at the
            // start point.
            double k = a / d;
            double rate = 0;
            // Each pass adds a dash from rate to rate + k, clamped to the end, then skips 2k.
            // Example: (0,0) to (10,0) at width 2 gives k 0.2 and dashes 0–2 and 6–8; the next
            // start, rate 1.2, ends the loop.
            while (rate < 1)
            {
                System.Windows.Point s = new System.Windows.Point(beginP.X + delta.X * rate, beginP.Y + delta.Y * rate);
                rate = rate + k;
                if (1 < rate)
                {
                    rate = 1;
                }
                System.Windows.Point e = new System.Windows.Point(beginP.X + delta.X * rate, beginP.Y + delta.Y * rate);
                rate = rate + k * 2;

                MyPathFigure = new PathFigure();
                MyPathSegmentCollection = new PointCollection();

                MyPathFigure.StartPoint = s;
                MyPathSegmentCollection.Add(e);
                MyPathFigure.Segments.Add(new PolyLineSegment(MyPathSegmentCollection, true));
                // Open figures, so each dash is stroked on its own with the pen's round caps.
                MyPathFigure.IsClosed = false;
                MyPathFigureCollection.Add(MyPathFigure);
            }

            return MyPathFigureCollection;
        }

        /// <summary>
        /// 判断图形的画笔是否与当前笔墨的颜色和宽度一致
        /// </summary>
        private bool penMatches(GeometryDrawing drawing)
        {
            // Only a SolidColorBrush pen can match; a null pen or any other brush type, such as a
            // gradient, makes the drawing count as out of date.
            SolidColorBrush brush = drawing.Pen == null ? null : drawing.Pen.Brush as SolidColorBrush;
            // Thickness and color must equal the current ink exactly, so changing either attribute
            // forces a rebuild on the next render.
            return brush != null && drawing.Pen.Thickness == DrawingAttributes.Width && brush.Color == DrawingAttributes.Color;
        }

        private void smartClear(System.Collections.IList p)
        {
            // Removes from the end so the indices still to visit stay valid.
            for (int i = p.Count - 1; -1 < i; i--)
            {
                p.RemoveAt(i);
            }
        }

        protected override void DrawCore(DrawingContext drawingContext, DrawingAttributes drawingAttributes)
        {
            // Runs before each draw so the shape follows any change to the stroke's points or ink
            // attributes.
            InitShape();
            // Diagram-revision strokes get no shape geometry in InitShape and are drawn as
            // ordinary ink by the base class.
            if (this.MyBrushType != MyBrushTypes.DiagramRevisionBrush)
            {
                drawingContext.DrawDrawing(this.m_geoDrawing);
            }
            else
            {
                base.DrawCore(drawingContext, drawingAttributes);
            }
        }
    }
}

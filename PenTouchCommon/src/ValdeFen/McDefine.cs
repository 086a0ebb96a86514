/*
 * Declares the shared numeric codes for pen strokes, brushes, item kinds and movie playback. The
 * brush enum gives many names to each brush code, so code that converts a brush name into a brush
 * accepts any of them. All those names yield the same number. Each enum numbers itself from
 * scratch, so values from one enum cannot be compared with values from another.
 */
using System;
using System.ComponentModel;

namespace ValdeFen
{
    #region Declaration

    /// <summary>
    /// Numbered apart from MyBrushTypes: Ellipse here is 5, while EllipseShapeBrush is 15.
    /// </summary>
    public enum MyPenStrokeType
    {
        None = 0,
        Drawing = 1,

        // Line
        HorizLine = 2,       
        VertiLine = 3,
        SlideLine = 4,

        // Shape
        Ellipse = 5,
        Rectangle = 6,
        Wave = 7,
        Underline = 8,
    };

    /// <summary>
    /// Names that share a value are equal, so pressure == PressureBrush == 2. Turning such a value
    /// back into text with ToString returns one of its names, and which one is not defined.
    /// </summary>
    public enum MyBrushTypes
    {
        None = 0,
        // Names the 2013 and EDGE menus use for the same brushes.
        normal = PenBrush, pen_Solid = PenBrush, pressure = PressureBrush, PRESSURE = PressureBrush, pen_Pressure = PressureBrush,
        highlight = HighlightBrush, pen_Transparent = HighlightBrush,
        rectangle = RectangleShapeBrush, hori_Rectangle = RectangleShapeBrush, circle = EllipseShapeBrush, hori_Ellipse = EllipseShapeBrush,
        arrow = ArrowRight, hori_Indicate = ArrowRight, flatdotted = HorizLineShapeBrush, hori_Horizontal = HorizLineShapeBrush,
        straitline = LineShapeBrush, hori_Line = LineShapeBrush,
        wave = SawToothShapeBrush, hori_Wave = SawToothShapeBrush, triangle = TriangleShapeBrush, hori_Triangle = TriangleShapeBrush,
        righttriangle = RightAngledTriangle, hori_RightAngleTriangle = RightAngledTriangle, pentagram = PolygonBrush, hori_Polygon = PolygonBrush,
        diagramrevision = DiagramRevisionBrush, hori_Pen_1pt = DiagramRevisionBrush, dottedline = DottedLine, pen_Circle = DottedLine,
        PenBrush = 1,
        PressureBrush = 2,
        /// <summary>
        /// Has its own value, 3. Original2 and ElteRa2 map to PressureBrush (2), not to this
        /// member.
        /// </summary>
        PressureBrush2 = 3,
        DashedLineBrush = 4,
        HighlightBrush = 5,
        ShapeBrush = 6,
        GestureBrush = 7,
        CustomPathBrush = 8,
        AnimationBrush = 9,
        TextBrush = 10,
        
        //include horiz/vert
        LineShapeBrush = 11,

        HorizLineShapeBrush = 12,
        VertiLineShapeBrush = 13,
        RectangleShapeBrush = 14,
        EllipseShapeBrush = 15,
        TriangleShapeBrush = 16,
        RightAngledTriangle = 17,
        SawToothShapeBrush = 18,
        UnderlineShapeBrush = 19,
        PolygonBrush = 20,
        DiagramRevisionBrush = 21,
        /// <summary>
        /// Of the four arrow directions, only ArrowRight (23) has other names, such as arrow,
        /// Indicate and ShapeArrows.
        /// </summary>
        ArrowLeft = 22,
        ArrowRight = 23,
        ArrowUp = 24,
        ArrowDown = 25,
        /// <summary>
        /// Separate from Star and ShapePolygonStar, which both equal PolygonBrush (20) rather than
        /// 26.
        /// </summary>
        StarBrush = 26,

        DottedLine = 27,

        // Names the edition menus use for the same brushes.
        Normal = PenBrush, NormalBrush = PenBrush, Pen = PenBrush, Basic = PenBrush, Original = PenBrush, ElteRa = PenBrush,
        DRAWABLE = PenBrush, SimplePen = PenBrush, Ball = PenBrush, Free = PenBrush,
        Pressure = PressureBrush, PressurePen = PressureBrush, Original2 = PressureBrush, ElteRa2 = PressureBrush,
        FOMOPENS = PressureBrush, Calligraphy = PressureBrush,
        Highlight = HighlightBrush, HighLight = HighlightBrush, Highlighter = HighlightBrush, MarkerBrush = HighlightBrush,
        MARKER = HighlightBrush, DigitalPen = HighlightBrush,
        Rectangle = RectangleShapeBrush, ShapeRectangle = RectangleShapeBrush,
        Ellipse = EllipseShapeBrush, ShapeCircle = EllipseShapeBrush,
        Triangle = TriangleShapeBrush, ShapeTriangle = TriangleShapeBrush,
        RightAngleTriangle = RightAngledTriangle, RightTriangle = RightAngledTriangle, ShapeRecTriangle = RightAngledTriangle,
        Polygon = PolygonBrush, Star = PolygonBrush, ShapePolygonStar = PolygonBrush,
        DiagramRevision = DiagramRevisionBrush, DiagramRevision2 = DiagramRevisionBrush, DiagramCreation = DiagramRevisionBrush, SelLine = DiagramRevisionBrush,
        Horizontal = HorizLineShapeBrush, HorizontalLine = HorizLineShapeBrush, HorizonLine1 = HorizLineShapeBrush, ShapeLineHorz = HorizLineShapeBrush,
        Vertical = VertiLineShapeBrush, VerticalLine = VertiLineShapeBrush,
        Line = LineShapeBrush, Straight = LineShapeBrush, Strait = LineShapeBrush, StraitTool = LineShapeBrush,
        ShapeStraight = LineShapeBrush,
        Wave = SawToothShapeBrush, WaveTool = SawToothShapeBrush, ShapeWaveLine = SawToothShapeBrush,
        Indicate = ArrowRight, FreeHandIndicate = ArrowRight, ShapeArrows = ArrowRight,
        MyDottedLine = DottedLine, ShapeDottedLine = DottedLine,
        // Brushes the menus name that have no member above.
        HorizonLine2 = 28,
        ShapeLine = 29,
        smalldotted = 30,
        hori_HorizontalFill = 31
    };

    /// <summary>
    /// Item Type
    /// </summary>
    public enum ItemTypes
    {
        /// <summary>
        /// The Description text can be read through reflection. Comparisons use only the numeric
        /// value.
        /// </summary>
        [Description("All other object")]
        MISC = 0,
        [Description("Movie")]
        MOVIE = 1,
        [Description("Image")]
        IMAGE = 2,
        [Description("Text")]
        TEXT = 3,
        [Description("XPS")]
        XPS = 4,
        [Description("Flash")]
        FLASH = 5,
        [Description("Shape")]
        SHAPE = 6,
        [Description("STROKE")]
        STROKE = 7,
    };

    /// <summary>
    /// STOP is 0, so a MovieStates value that is never assigned reads as stopped.
    /// </summary>
    public enum MovieStates : int
    {
        STOP = 0,

        PLAY = 1,

        PAUSE = 2,
    };

    #endregion Declaration
}

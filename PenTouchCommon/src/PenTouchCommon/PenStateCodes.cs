namespace PenTouchCommon
{
    /// <summary>
    /// The pen state CallBackCom.OnChangePenState hands to a menu: the plain pen, the pressure pen,
    /// the highlighter, or a line/shape type.
    /// </summary>
    public enum FinalColorPenType
    {
        OrderPen = 1,
        PressuerPointPen = 2,
        HighLighterPen = 3,
        LineType = 4
    }

    /// <summary>
    /// The same pen state codes as FinalColorPenType, under the names the palettes use.
    /// </summary>
    public enum enumButtonNumber
    {
        NORMAL = FinalColorPenType.OrderPen,
        PRESSURE = FinalColorPenType.PressuerPointPen,
        HIGHT_LIGHT = FinalColorPenType.HighLighterPen,
        SHAPE = FinalColorPenType.LineType
    }

    /// <summary>
    /// Eraser sizes and kinds, keyed by the erase type codes "0.5", "1", "1.5", "2", "3", "4", "5".
    /// </summary>
    public enum enumEraserThickness
    {
        HALF,
        NORMAL,
        DOUBLE,
        SELECT,
        OBJECT,
        TYPE,
        COLOR
    }

    /// <summary>
    /// Positions in a menu's TransformGroup (ScaleTransform, SkewTransform, RotateTransform,
    /// TranslateTransform).
    /// </summary>
    public enum enumGridIndex
    {
        A_scale = 0,
        move = 3
    }
}

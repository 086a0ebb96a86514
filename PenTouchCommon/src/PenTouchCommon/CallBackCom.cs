using System.Windows.Controls;
using ValdeFen;

namespace PenTouchCommon
{
    /// <summary>
    /// Tells a menu which pen state (FinalColorPenType) the board is in, from the shared brush
    /// type and editing mode in RegHelperCom.
    /// </summary>
    public static class CallBackCom
    {
        public delegate void OnChangePenStateHandler(int penType);

        /// <summary>
        /// Calls handler with the current pen state while the board draws ink; in any other
        /// editing mode (erase, select, none) it is not called.
        /// </summary>
        public static void OnChangePenState(OnChangePenStateHandler handler)
        {
            InkCanvasEditingMode mode = RegHelperCom.Instance.EditingMode;
            if (handler == null || (mode != InkCanvasEditingMode.Ink && mode != InkCanvasEditingMode.InkAndGesture))
                return;
            handler((int)PenStateOf(RegHelperCom.MainPaletteBrushType));
        }

        /// <summary>The pen state of a brush type: the three pens, anything else a line type.</summary>
        private static FinalColorPenType PenStateOf(MyBrushTypes brush)
        {
            switch (brush)
            {
                case MyBrushTypes.PenBrush:
                    return FinalColorPenType.OrderPen;
                case MyBrushTypes.PressureBrush:
                case MyBrushTypes.PressureBrush2:
                    return FinalColorPenType.PressuerPointPen;
                case MyBrushTypes.HighlightBrush:
                    return FinalColorPenType.HighLighterPen;
                default:
                    return FinalColorPenType.LineType;
            }
        }
    }
}

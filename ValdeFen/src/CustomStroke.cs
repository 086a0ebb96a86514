using System;
using System.Windows.Ink;
using System.Windows.Input;

namespace ValdeFen
{
    /// <summary>
    /// A stroke that knows its brush kind. The kind is kept in the stroke's property data (as an
    /// int), so it is saved and copied with the stroke and ShapeStroke can read it back.
    /// </summary>
    public class CustomStroke : Stroke
    {
        public static readonly Guid MyBurshTypePropDataId = new Guid("6A0F5E2C-3B1D-4C1E-9F57-1D2B3C4D5E6F");

        public CustomStroke(StylusPointCollection points)
            : base(points)
        {
        }

        public CustomStroke(StylusPointCollection points, DrawingAttributes drawingAttributes)
            : base(points, drawingAttributes)
        {
        }

        public MyBrushTypes MyBrushType
        {
            get
            {
                if (!ContainsPropertyData(MyBurshTypePropDataId))
                    return MyBrushTypes.None;
                return (MyBrushTypes)(int)GetPropertyData(MyBurshTypePropDataId);
            }
            set { AddPropertyData(MyBurshTypePropDataId, (int)value); }
        }
    }

    /// <summary>The plain pen: drawn by the base Stroke with its DrawingAttributes.</summary>
    public class NormalPenStroke : CustomStroke
    {
        public NormalPenStroke(StylusPointCollection points)
            : base(points)
        {
            MyBrushType = MyBrushTypes.PenBrush;
        }
    }

    /// <summary>The highlighter: a flat, see-through marker drawn under the ink.</summary>
    public class HighlightPenStroke : CustomStroke
    {
        public HighlightPenStroke(StylusPointCollection points)
            : base(points)
        {
            MyBrushType = MyBrushTypes.HighlightBrush;
            DrawingAttributes.IsHighlighter = true;
            DrawingAttributes.StylusTip = StylusTip.Rectangle;
        }
    }
}

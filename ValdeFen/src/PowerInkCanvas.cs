using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Input.StylusPlugIns;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ValdeFen
{
    /// <summary>
    /// The board canvas of one page. Collected ink becomes the stroke class of the current brush
    /// kind (pen, pressure, highlighter, shapes, path, animation), drawn live by the matching
    /// renderer, and every stroke change is recorded on the page's CommandStack for undo/redo.
    /// Pages are saved with XamlWriter and read back with XamlReader, so the class keeps a public
    /// parameterless constructor and only XAML-friendly public properties. Partial: later pieces
    /// add the members their files call.
    /// </summary>
    public partial class PowerInkCanvas : InkCanvas
    {
        private MyBrushTypes currentBrushType = MyBrushTypes.PenBrush;
        private Path refPenPath;
        private int editingOperationCount;
        private bool swapping;

        /// <summary>Set once the user's sign label has been stamped on this page.</summary>
        public bool isSignDisplay = false;

        public PowerInkCanvas()
        {
            CommandStack = new CommandStack(this);
            Strokes.StrokesChanged += Strokes_StrokesChanged;
            StrokesReplaced += PowerInkCanvas_StrokesReplaced;
            Unloaded += (sender, e) => RemoveItemFrames();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CommandStack CommandStack { get; private set; }

        /// <summary>Brush kind of the next strokes; also picks the live renderer, and the highlighter's see-through flat tip.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MyBrushTypes CurrentBrushType
        {
            get { return currentBrushType; }
            set
            {
                currentBrushType = value;
                DefaultDrawingAttributes.IsHighlighter = value == MyBrushTypes.HighlightBrush;
                DefaultDrawingAttributes.StylusTip = value == MyBrushTypes.HighlightBrush ? StylusTip.Rectangle : StylusTip.Ellipse;
                DynamicRenderer = CreateRenderer(value, refPenPath);
            }
        }

        /// <summary>The dash pattern path of CustomPathBrush.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Path RefPenPath
        {
            get { return refPenPath; }
            set
            {
                refPenPath = value;
                if (currentBrushType == MyBrushTypes.CustomPathBrush)
                    DynamicRenderer = CreateRenderer(currentBrushType, value);
            }
        }

        public void Undo()
        {
            CommandStack.Instance = CommandStack;
            CommandStack.Undo();
        }

        public void Redo()
        {
            CommandStack.Instance = CommandStack;
            CommandStack.Redo();
        }

        /// <summary>The stroke class that draws the brush kind.</summary>
        public Stroke GetCustomStroke(StylusPointCollection points, DrawingAttributes da, MyBrushTypes type, Path path)
        {
            Stroke stroke;
            switch (type)
            {
                case MyBrushTypes.PressureBrush:
                case MyBrushTypes.PressureBrush2:
                    stroke = new PressureStroke(points);
                    stroke.AddPropertyData(CustomStroke.MyBurshTypePropDataId, (int)type);
                    break;
                case MyBrushTypes.HighlightBrush:
                    stroke = new HighlightPenStroke(points);
                    break;
                case MyBrushTypes.CustomPathBrush:
                    stroke = path != null ? (Stroke)new CustomPathStroke(points, path) : new NormalPenStroke(points);
                    break;
                case MyBrushTypes.AnimationBrush:
                    stroke = new Animationtroke(points);
                    break;
                default:
                    if (type >= MyBrushTypes.LineShapeBrush)
                        stroke = new ShapeStroke(points, type);
                    else
                        stroke = new NormalPenStroke(points);
                    break;
            }
            bool highlighter = stroke.DrawingAttributes.IsHighlighter;
            stroke.DrawingAttributes = da;
            if (stroke is HighlightPenStroke)
                stroke.DrawingAttributes.IsHighlighter = highlighter;
            return stroke;
        }

        private static DynamicRenderer CreateRenderer(MyBrushTypes type, Path path)
        {
            switch (type)
            {
                case MyBrushTypes.PressureBrush:
                case MyBrushTypes.PressureBrush2:
                    return new PressureRenderer();
                case MyBrushTypes.CustomPathBrush:
                    return new CustomPathRenderer(path);
                case MyBrushTypes.AnimationBrush:
                    return new AnimationStrokeRenderer();
                default:
                    if (type >= MyBrushTypes.LineShapeBrush)
                        return new ShapeRenderer(type);
                    return new DynamicRenderer();
            }
        }

        protected override void OnStrokeCollected(InkCanvasStrokeCollectedEventArgs e)
        {
            Stroke custom = GetCustomStroke(e.Stroke.StylusPoints, e.Stroke.DrawingAttributes.Clone(), currentBrushType, refPenPath);
            swapping = true;
            Strokes.Remove(e.Stroke);
            swapping = false;
            Strokes.Add(custom);
            base.OnStrokeCollected(new InkCanvasStrokeCollectedEventArgs(custom));
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            editingOperationCount++;
            RemoveItemFrames();
            base.OnPreviewMouseDown(e);
        }

        protected override void OnPreviewStylusDown(StylusDownEventArgs e)
        {
            editingOperationCount++;
            base.OnPreviewStylusDown(e);
        }

        private void PowerInkCanvas_StrokesReplaced(object sender, InkCanvasStrokesReplacedEventArgs e)
        {
            e.PreviousStrokes.StrokesChanged -= Strokes_StrokesChanged;
            e.NewStrokes.StrokesChanged += Strokes_StrokesChanged;
            CommandStack.Clear();
        }

        private void Strokes_StrokesChanged(object sender, StrokeCollectionChangedEventArgs e)
        {
            // The raw ink stroke is replaced at once by OnStrokeCollected: only the custom stroke
            // that takes its place is recorded.
            if (swapping)
                return;
            if (e.Removed.Count == 0 && e.Added.Count == 1 && e.Added[0].GetType() == typeof(Stroke)
                && (EditingMode == InkCanvasEditingMode.Ink || EditingMode == InkCanvasEditingMode.InkAndGesture))
                return;
            StrokeCollection added = new StrokeCollection(e.Added);
            StrokeCollection removed = new StrokeCollection(e.Removed);
            CommandStack.Instance = CommandStack;
            CommandStack.Enqueue(new StrokesAddedOrRemovedCI(CommandStack, EditingMode, added, removed, editingOperationCount));
        }

        /// <summary>
        /// Puts a text on the page (text of IWB/SVG files, the pen user's sign label). Font size
        /// and position are in the file's device pixels and are divided by ratioX (device pixels
        /// per WPF unit); the text turns by angle degrees about its top-left corner.
        /// </summary>
        public TextBlock PenToText2(double ratioX, string text, double fontSize, string fontFamily, Rect rect, Color color,
            string fontStretch, string fontStyle, string fontWeight, string textDecoration, double angle,
            double x, double y, double centX, double centY, bool isSign)
        {
            if (ratioX <= 0)
                ratioX = 1;
            TextBlock tb = new TextBlock();
            tb.Text = text;
            if (fontSize > 0)
                tb.FontSize = fontSize / ratioX;
            if (!string.IsNullOrEmpty(fontFamily))
                tb.FontFamily = new FontFamily(fontFamily);
            tb.Foreground = new SolidColorBrush(color);
            tb.FontStretch = ParseFont(fontStretch, FontStretches.Normal, (s) => (FontStretch)new FontStretchConverter().ConvertFromInvariantString(s));
            tb.FontStyle = ParseFont(fontStyle, FontStyles.Normal, (s) => (FontStyle)new FontStyleConverter().ConvertFromInvariantString(s));
            tb.FontWeight = ParseFont(fontWeight, FontWeights.Normal, (s) => (FontWeight)new FontWeightConverter().ConvertFromInvariantString(s));
            if (textDecoration == "underline")
                tb.TextDecorations = TextDecorations.Underline;
            else if (textDecoration == "line-through")
                tb.TextDecorations = TextDecorations.Strikethrough;
            if (angle != 0)
                tb.RenderTransform = new RotateTransform(angle);
            if (isSign)
                tb.Tag = "user_sign";
            InkCanvas.SetLeft(tb, (x + centX) / ratioX);
            InkCanvas.SetTop(tb, (y + centY) / ratioX);
            Children.Add(tb);
            CommandStack.Enqueue(new TextBoxAddOrRemovedCI(CommandStack, Children, false, tb, null, editingOperationCount));
            return tb;
        }

        private static T ParseFont<T>(string value, T def, Func<string, T> parse)
        {
            if (string.IsNullOrEmpty(value))
                return def;
            try
            {
                return parse(value);
            }
            catch (Exception)
            {
                return def;
            }
        }
    }
}

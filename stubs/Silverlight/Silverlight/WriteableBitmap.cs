// Stand-in for Silverlight's WriteableBitmap(UIElement, Transform) with ImageTools' ToImage(): a snapshot of an element as it
// shows now (e.g. the current frame of a video). WPF's own WriteableBitmap is sealed and has no such constructor, so a
// project that calls it names this class by a using alias.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Silverlight
{
    public class WriteableBitmap
    {
        private readonly RenderTargetBitmap bitmap;

        public WriteableBitmap(UIElement element, Transform transform)
        {
            Size size = element.RenderSize;
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext dc = visual.RenderOpen())
            {
                if (transform != null) dc.PushTransform(transform);
                dc.DrawRectangle(new VisualBrush(element), null, new Rect(size));
            }
            bitmap = new RenderTargetBitmap(Math.Max(1, (int)Math.Ceiling(size.Width)), Math.Max(1, (int)Math.Ceiling(size.Height)), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
        }

        public ImageTools.ExtendedImage ToImage() => new ImageTools.ExtendedImage { Bitmap = bitmap };
    }
}

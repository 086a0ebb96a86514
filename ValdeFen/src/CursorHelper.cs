/*
 * Draws the pointer cursor from the pointer settings and keeps it until InValidate drops it.
 * LatestCursor rebuilds lazily: it rereads the settings through doRefresh, renders a red dot or
 * ring, encodes it as PNG and wraps that PNG in a one-image .cur stream for the Cursor
 * constructor.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ValdeFen
{
    /// <summary>
    /// The pointer cursor of the settings (RegiHelperSrc: PointerType 0 dot / 1 ring,
    /// PointerCursorSize 0.1-1, CursorOpacity 0.1-1), drawn into a cursor image.
    /// </summary>
    public static class CursorHelper
    {
        private const int MaxSize = 64;
        private static Cursor latest;
        private static int pointerType;
        private static double size = 0.5;
        private static double opacity = 1.0;

        /// <summary>Reads the pointer settings again.</summary>
        public static void doRefresh()
        {
            pointerType = RegiHelperSrc.Instance.PointerType;
            size = RegiHelperSrc.Instance.PointerCursorSize;
            opacity = RegiHelperSrc.Instance.CursorOpacity;
        }

        /// <summary>Drops the built cursor, so the next LatestCursor is drawn from the current settings.</summary>
        public static void InValidate()
        {
            latest = null;
        }

        public static Cursor LatestCursor
        {
            get
            {
                // Settings are reread only when rebuilding, so a settings change shows only after
                // InValidate.
                if (latest == null)
                {
                    doRefresh();
                    latest = Build();
                }
                return latest;
            }
        }

        private static Cursor Build()
        {
            // Side in pixels: size 0.5 gives 32, and size 0.1 gives 6. The floor of 4 guards
            // smaller values.
            int px = Math.Max(4, (int)Math.Round(MaxSize * size));
            DrawingVisual dv = new DrawingVisual();
            using (DrawingContext dc = dv.RenderOpen())
            {
                // Opacity scales alpha with truncation, so 0.5 gives 127.
                Brush red = new SolidColorBrush(Color.FromArgb((byte)(255 * opacity), 255, 0, 0));
                double r = px / 2.0;
                // Ring at 32 px: pen width 4 centred on radius 14, so the outer edge reaches 16
                // and stays inside the bitmap.
                if (pointerType == 1)
                    dc.DrawEllipse(null, new Pen(red, Math.Max(1, px / 8.0)), new Point(r, r), r - px / 16.0, r - px / 16.0);
                else
                    dc.DrawEllipse(red, null, new Point(r, r), r, r);
            }
            RenderTargetBitmap bmp = new RenderTargetBitmap(px, px, 96, 96, PixelFormats.Pbgra32);
            bmp.Render(dv);
            PngBitmapEncoder png = new PngBitmapEncoder();
            png.Frames.Add(BitmapFrame.Create(bmp));
            MemoryStream image = new MemoryStream();
            png.Save(image);

            // A .cur file holding one PNG image, its hot spot at the centre.
            MemoryStream cur = new MemoryStream();
            BinaryWriter w = new BinaryWriter(cur);
            // Cursor header: reserved 0, type 2 for a cursor, and one image.
            w.Write((short)0);
            w.Write((short)2);
            w.Write((short)1);
            // Width and height fit a byte because px is at most 64.
            w.Write((byte)px);
            w.Write((byte)px);
            w.Write((byte)0);
            w.Write((byte)0);
            // Hot spot at the centre, for example 16,16 at 32 px.
            w.Write((short)(px / 2));
            w.Write((short)(px / 2));
            w.Write((int)image.Length);
            // The image data starts after the 6-byte header and one 16-byte entry.
            w.Write(22);
            w.Write(image.ToArray());
            w.Flush();
            // Rewinds the stream so the Cursor reads it from the start.
            cur.Position = 0;
            return new Cursor(cur);
        }
    }
}

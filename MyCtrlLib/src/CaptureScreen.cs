using System.Drawing;

namespace MyCtrlLib
{
    /// <summary>
    /// Screen capture for the colour picker's eyedropper.
    /// </summary>
    public static class CaptureScreen
    {
        /// <summary>
        /// Copies the screen area at left, top (desktop pixels) of the given size into a new bitmap.
        /// </summary>
        public static Bitmap ScreenCapture(int left, int top, int width, int height)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.CopyFromScreen(left, top, 0, 0, new Size(width, height), CopyPixelOperation.SourceCopy);
            }
            return bmp;
        }
    }
}

/*
 * Copies pixels from the desktop window into a GDI bitmap and can save such a bitmap to an image
 * file. Each capture first frees the bitmap of the previous one, gets the desktop window's DC,
 * creates a compatible memory DC and bitmap, selects the bitmap and blits the chosen area into it.
 * The source DC and memory DC are freed before the raw bitmap handle is returned. That handle
 * stays valid only until the next capture or Cleanup call deletes it, so callers must finish using
 * it first.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

namespace ValdeFen
{
    class CaptureScreen
    {
        /// <summary>
        /// Handle of the most recent capture; zero means no bitmap is held.
        /// </summary>
        private Int32 hBitmap;
        private Int32 hdcSrc;
        private Int32 hdcDest;
        private Int32 hSrcWindow;

        /// <summary>
        /// Captures the whole screen that PowerInkWindow currently reports, at the screen's own
        /// size.
        /// </summary>
        public Int32 ScreenCapture()
        {
            Cleanup();

            System.Windows.Forms.Screen captureScreen = PowerInkWindow.Instance.CurrentScreen;

            hSrcWindow = User32.GetDesktopWindow();
            hdcSrc = User32.GetWindowDC(hSrcWindow);
            hdcDest = GDI32.CreateCompatibleDC(hdcSrc);
            // The bitmap is sized to the screen, and BitBlt reads from the desktop DC at the
            // screen's offset. For a monitor whose bounds start at X=1920, desktop pixel 1920
            // lands at bitmap column 0.
            hBitmap = GDI32.CreateCompatibleBitmap(hdcSrc, captureScreen.Bounds.Width, captureScreen.Bounds.Height);
            GDI32.SelectObject(hdcDest, hBitmap);
            GDI32.BitBlt(hdcDest, 0, 0, captureScreen.Bounds.Width, captureScreen.Bounds.Height, hdcSrc, captureScreen.Bounds.X, captureScreen.Bounds.Y, GDI32.SRCCOPY);

            // The bitmap selected into hdcDest survives DeleteDC, so the handle returned below is
            // still usable.
            User32.ReleaseDC(hSrcWindow, hdcSrc);
            GDI32.DeleteDC(hdcDest);

            return hBitmap;
        }

        /// <summary>
        /// Captures an arbitrary rectangle of the desktop, given in desktop coordinates. The
        /// CurrentScreen value is read but not used here.
        /// </summary>
        public Int32 ScreenCapture(int left, int top, int width, int height, bool power_capture = false)
        {
            Cleanup();

            System.Windows.Forms.Screen captureScreen = PowerInkWindow.Instance.CurrentScreen;

            hSrcWindow = User32.GetDesktopWindow();
            hdcSrc = User32.GetWindowDC(hSrcWindow);
            hdcDest = GDI32.CreateCompatibleDC(hdcSrc);
            hBitmap = GDI32.CreateCompatibleBitmap(hdcSrc, width, height);
            GDI32.SelectObject(hdcDest, hBitmap);
            int dwType;
            dwType = GDI32.SRCCOPY;

            // ORing the flag keeps the SRCCOPY raster operation and adds CAPTUREBLT.
            if(power_capture)
            {
                dwType = GDI32.SRCCOPY | GDI32.CAPTUREBLT;// layered
            }

            GDI32.BitBlt(hdcDest, 0, 0, width, height, hdcSrc, left, top, dwType);

            User32.ReleaseDC(hSrcWindow, hdcSrc);
            GDI32.DeleteDC(hdcDest);

            return hBitmap;
        }

        public void Cleanup()
        {
            // The check makes repeated calls harmless, since the stored bitmap is deleted only
            // once before being zeroed.
            if (hBitmap != 0)
            {
                Cleanup(hBitmap, hdcSrc, hdcDest, hSrcWindow);
                hBitmap = 0;
            }
        }

        public void Cleanup(int phBitmap, int phdcSrc, int phdcDest, int phSrcWindow)
        {
            User32.ReleaseDC(phSrcWindow, phdcSrc);
            GDI32.DeleteDC(phdcDest);
            GDI32.DeleteObject(phBitmap);
        }

        /// <summary>
        /// Returns true only when the save completes; any exception shows a localized error box
        /// with the exception text and yields false.
        /// </summary>
        public bool SaveImageAs(IntPtr hBitmap, string fileName, ImageFormat imageFormat)
        {
            bool bRet = false;
            try
            {
                // FromHbitmap copies the GDI bitmap; a new Bitmap made from that copy is what gets
                // saved, and both are disposed here.
                using (var src = System.Drawing.Image.FromHbitmap(hBitmap))
                using (var bmp = new Bitmap(src, src.Width, src.Height))
                {
                    bmp.Save(fileName, imageFormat);
                }
                bRet = true;
            }
            catch (Exception ex)
            {
                string msgRegOkMsg = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("Msg.CaptureError");
                System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show(msgRegOkMsg+"\n" + ex.Message, "IWBScribo.exe", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
            }
            return bRet;
        }
        /// <summary>
        /// Handles are declared as 32-bit ints throughout, matching the fields above.
        /// </summary>
        private static class GDI32
        {
            public const int SRCCOPY = 0x00CC0020; // BitBlt dwRop parameter
            public const int CAPTUREBLT = 0x40000000;
            
            [DllImport("GDI32.dll")]
            public static extern bool BitBlt(int hdcDest, int nXDest, int nYDest,
                int nWidth, int nHeight, int hdcSrc, int nXSrc, int nYSrc, int dwRop);

            [DllImport("GDI32.dll")]
            public static extern int CreateCompatibleBitmap(int hdc, int nWidth,
                int nHeight);

            [DllImport("GDI32.dll")]
            public static extern int CreateCompatibleDC(int hdc);

            [DllImport("GDI32.dll")]
            public static extern bool DeleteDC(int hdc);

            [DllImport("GDI32.dll")]
            public static extern bool DeleteObject(int hObject);

            [DllImport("GDI32.dll")]
            public static extern int GetDeviceCaps(int hdc, int nIndex);

            [DllImport("GDI32.dll")]
            public static extern int SelectObject(int hdc, int hgdiobj);
        }

        private static class User32
        {
            [DllImport("User32.dll")]
            public static extern int GetDesktopWindow();

            [DllImport("User32.dll")]
            public static extern int GetWindowDC(int hWnd);

            [DllImport("User32.dll")]
            public static extern int ReleaseDC(int hWnd, int hDC);
        }
    }
}

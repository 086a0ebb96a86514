/*
 * Turns a GDI+ BitmapData into a WPF WriteableBitmap for one-way binding. Convert copies the pixel
 * memory at Scan0 straight into a new bitmap, and ConvertBack refuses to convert back.
 */
using System;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace MyCtrlLib
{
    /// <summary>
    /// BitmapDataConverter
    /// </summary>
    [ValueConversion(typeof(BitmapData), typeof(System.Windows.Media.ImageSource))]
    public class BitmapDataConverter : IValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BitmapData bitmap = (BitmapData)value;
            // Pixels are read as 24-bit BGR at 96 DPI whatever the source PixelFormat is, so the
            // caller must supply 3-byte BGR rows.
            WriteableBitmap writablebitmap = new WriteableBitmap(bitmap.Width, bitmap.Height, 96, 96, PixelFormats.Bgr24, null);
            // Bytes copied: for 640x480 with stride 1920, this is 480*1920 = 921,600.
            int nStep = bitmap.Height * bitmap.Stride;
            writablebitmap.WritePixels(new Int32Rect(0, 0, bitmap.Width, bitmap.Height), bitmap.Scan0, nStep, bitmap.Stride, 0, 0);
            return writablebitmap;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

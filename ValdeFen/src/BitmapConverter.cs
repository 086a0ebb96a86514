/*
 * Converts images between WPF BitmapSource and System.Drawing Bitmap or Image, and saves a
 * BitmapSource as a JPEG or PNG file. Most conversions encode the image into a MemoryStream and
 * decode it on the other side. GetBitmap instead copies raw pixels into a locked 32-bit
 * premultiplied buffer. The WPF results use OnLoad caching and are frozen, so they no longer
 * depend on the stream and can be shared between threads. The file writers return the path on
 * success and null when encoding throws.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace ValdeFen
{
    public static class BitmapConverter
    {
        /// <summary>
        /// BitmapSource(System.Windows.Media.Imaging)をBitmap(System.Drawing)に変換する
        /// </summary>
        /// <param name="bitmapsource"></param>
        /// <returns></returns>
        //-------------------------------------------------------------
        public static Bitmap ToWinFormsBitmap(this BitmapSource bitmapsource)
        {
            using (var stream = new MemoryStream())
            {
                BitmapEncoder encoder = new BmpBitmapEncoder();
                // BitmapFrame.Create wraps the source as the single frame the encoder writes, and
                // Save fails if the encoder has no frame.
                encoder.Frames.Add(BitmapFrame.Create(bitmapsource));
                encoder.Save(stream);

                using (var tempBitmap = new Bitmap(stream))
                {
                    // Bitmapオブジェクトを新規生成することでstreamとの関係を断つ
                    return new Bitmap(tempBitmap);
                }
            }
        }

        /// <summary>
        /// BitmapSource(System.Windows.Media.Imaging)をBitmap(System.Drawing)に変換する
        /// </summary>
        /// <param name="source"></param>
        /// <returns>Format32bppPArgb</returns>
        //-------------------------------------------------------------
        public static Bitmap GetBitmap(BitmapSource source)
        {
            // CopyPixels below copies bytes in the source's own pixel format without converting
            // them, so the result is correct only when the source is also 32 bits per pixel in
            // premultiplied BGRA order.
            Bitmap bmp = new Bitmap(
                source.PixelWidth,
                source.PixelHeight,
                System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            BitmapData data = bmp.LockBits(
              new System.Drawing.Rectangle(System.Drawing.Point.Empty, bmp.Size),
              ImageLockMode.WriteOnly,
              System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            // Int32Rect.Empty selects the whole image, and the buffer size is Height times Stride;
            // for example, 100 rows with a stride of 400 bytes gives 40000 bytes.
            source.CopyPixels(
              System.Windows.Int32Rect.Empty,
              data.Scan0,
              data.Height * data.Stride,
              data.Stride);
            // The bits must be unlocked before the Bitmap is drawn or saved.
            bmp.UnlockBits(data);

            return bmp;
        }

        /// <summary>
        /// Bitmap(System.Drawing)をBitmapSource(System.Windows.Media.Imaging)に変換する
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        //-------------------------------------------------------------
        public static BitmapSource ToWpfBitmap(this Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);

                // Save leaves the stream positioned at its end, and BitmapImage reads from the
                // current position, so the stream is rewound first.
                stream.Position = 0;
                BitmapImage result = new BitmapImage();
                result.BeginInit();
                // According to MSDN, "The default OnDemand cache option retains access to the stream until the image is needed."
                // Force the bitmap to load right now so we can dispose the stream.
                result.CacheOption = BitmapCacheOption.OnLoad;
                result.StreamSource = stream;
                result.EndInit();
                // Freezing makes the image read-only and usable from threads other than the one
                // that created it.
                result.Freeze();
                return result;
            }
        }

        /// <summary>
        /// Imageオブジェクトを、指定の画像フォーマットでBitmapImageオブジェクトに変換する
        /// </summary>
        /// <param name="image">変換元のImageオブジェクト</param>
        /// <param name="format">元のImageのフォーマット</param>
        /// <returns></returns>
        //-------------------------------------------------------------
        public static BitmapImage ToBitmapImage(this System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The format argument chooses the codec used to write the stream, and BitmapImage
                // then decodes whatever that codec produced.
                image.Save(stream, format);
                stream.Seek(0, SeekOrigin.Begin);

                var bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = stream;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
                return bitmapImage;
            }
        }

        /// <summary>
        /// Creates or truncates the file, encodes at QualityLevel 100 (the top of the 1 to 100
        /// range), and returns filepath. Encoding errors are swallowed and give null, but errors
        /// opening the file are raised before the try block and propagate.
        /// </summary>
        public static string ToJpegFile(this BitmapSource image, string filepath)
        {
            string retval = null;
            using (var fileStream = new FileStream(filepath, FileMode.Create))
            {
                try
                {
                    var jpgEnc = new JpegBitmapEncoder();
                    jpgEnc.FlipHorizontal = false;
                    jpgEnc.FlipVertical = false;
                    jpgEnc.QualityLevel = 100;

                    jpgEnc.Frames.Add(BitmapFrame.Create(image));
                    jpgEnc.Save(fileStream);

                    // This runs only after Save has completed, so a non-null return means the
                    // whole image was written.
                    retval = filepath;
                }
                catch (System.Exception)
                {
                }
            }
            return retval;
        }

        /// <summary>
        /// Follows the same contract as ToJpegFile, but writes lossless PNG with no quality
        /// setting.
        /// </summary>
        public static String ToPngFile(this BitmapSource image, string filepath)
        {
            string retval = null;
            using (var fileStream = new FileStream(filepath, FileMode.Create))
            {
                try
                {
                    var pngEnc = new PngBitmapEncoder();
                    pngEnc.Frames.Add(BitmapFrame.Create(image));
                    pngEnc.Save(fileStream);

                    retval = filepath;
                }
                catch (System.Exception)
                {
                }
            }
            return retval;
        }
    }
}

// Stand-in for PDFLibNet's PDFWrapper (PDFLibNet is not served). Only the members ValdeFen calls: it opens a
// PDF, reports its page count and the size of the current page in points, and writes pages as JPEG files.
// Opening and rendering are handed on to the served Docnet.Core package (PDFium); System.Drawing encodes
// the JPEG.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Models;
using Docnet.Core.Readers;

namespace PDFLibNet
{
    public class PDFWrapper : IDisposable
    {
        /// <summary>Points per inch: a page rendered at RenderDPI is as many pixels wide as it is points wide.</summary>
        private const double PointsPerInch = 72.0;

        private string fileName;
        private IDocReader pointReader;
        private int currentPage = 1;

        public PDFWrapper()
        {
            RenderDPI = PointsPerInch;
        }

        /// <summary>The resolution ExportJpg's callers scale from; at this value one point is one pixel.</summary>
        public double RenderDPI { get; set; }

        /// <summary>True while a JPEG is being written. ExportJpg writes synchronously, so it is false when it returns.</summary>
        public bool IsJpgBusy { get; private set; }

        public int PageCount
        {
            get { return pointReader == null ? 0 : pointReader.GetPageCount(); }
        }

        /// <summary>1-based page whose size PageWidth and PageHeight report.</summary>
        public int CurrentPage
        {
            get { return currentPage; }
            set
            {
                if (value < 1 || value > PageCount)
                    throw new ArgumentOutOfRangeException("value");
                currentPage = value;
            }
        }

        public float PageWidth
        {
            get { using (IPageReader page = OpenPage(currentPage)) return page.GetPageWidth(); }
        }

        public float PageHeight
        {
            get { using (IPageReader page = OpenPage(currentPage)) return page.GetPageHeight(); }
        }

        public bool LoadPDF(string fileName)
        {
            ClosePDF();
            pointReader = DocLib.Instance.GetDocReader(fileName, new PageDimensions(1.0));
            this.fileName = fileName;
            currentPage = 1;
            return true;
        }

        /// <summary>
        /// Renders pages fromPage..toPage (1-based) at renderDpi and writes them as JPEG with the given quality
        /// (0-100). One page is written to fileName itself; a range writes fileName with the page number added
        /// before the extension. Returns 0 on success, -1 when nothing is loaded or the range is outside the
        /// document.
        /// </summary>
        public int ExportJpg(string fileName, int fromPage, int toPage, double renderDpi, int quality)
        {
            if (pointReader == null || fromPage < 1 || toPage < fromPage || toPage > PageCount || renderDpi <= 0)
                return -1;

            IsJpgBusy = true;
            try
            {
                ImageCodecInfo jpegCodec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
                using (EncoderParameters encoderParams = new EncoderParameters(1))
                using (IDocReader reader = DocLib.Instance.GetDocReader(this.fileName, new PageDimensions(renderDpi / PointsPerInch)))
                {
                    encoderParams.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)Math.Max(0, Math.Min(100, quality)));
                    for (int page = fromPage; page <= toPage; page++)
                    {
                        string target = fromPage == toPage ? fileName
                            : Path.Combine(Path.GetDirectoryName(fileName) ?? "", Path.GetFileNameWithoutExtension(fileName) + page + Path.GetExtension(fileName));
                        using (IPageReader pageReader = reader.GetPageReader(page - 1))
                        using (Bitmap bitmap = ToOpaqueBitmap(pageReader.GetImage(), pageReader.GetPageWidth(), pageReader.GetPageHeight()))
                        {
                            bitmap.Save(target, jpegCodec, encoderParams);
                        }
                    }
                }
                return 0;
            }
            finally
            {
                IsJpgBusy = false;
            }
        }

        /// <summary>PDFium gives BGRA pixels with a transparent background; JPEG has no alpha, so the page is laid on white.</summary>
        private static Bitmap ToOpaqueBitmap(byte[] bgra, int width, int height)
        {
            using (Bitmap rendered = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                BitmapData data = rendered.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                try
                {
                    for (int row = 0; row < height; row++)
                        Marshal.Copy(bgra, row * width * 4, data.Scan0 + row * data.Stride, width * 4);
                }
                finally
                {
                    rendered.UnlockBits(data);
                }
                Bitmap opaque = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                using (Graphics g = Graphics.FromImage(opaque))
                {
                    g.Clear(Color.White);
                    g.DrawImage(rendered, 0, 0, width, height);
                }
                return opaque;
            }
        }

        private IPageReader OpenPage(int page)
        {
            if (pointReader == null)
                throw new InvalidOperationException("No PDF is loaded.");
            return pointReader.GetPageReader(page - 1);
        }

        public void ClosePDF()
        {
            if (pointReader != null)
            {
                pointReader.Dispose();
                pointReader = null;
            }
            fileName = null;
        }

        public void Dispose()
        {
            ClosePDF();
        }
    }
}

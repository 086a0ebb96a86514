// Stand-in for ImageTools (a Silverlight image library that decoded GIF and BMP and encoded JPEG, which Silverlight itself
// could not): hands the work on to WPF's own decoders and encoders.
using System.IO;
using System.Windows.Media.Imaging;

namespace ImageTools
{
    public class ExtendedImage
    {
        public BitmapSource Bitmap { get; set; }

        /// <summary>The image encoded as PNG, from the start of the stream.</summary>
        public Stream ToStream()
        {
            MemoryStream stream = new MemoryStream();
            Save(new PngBitmapEncoder(), stream);
            stream.Position = 0;
            return stream;
        }

        internal void Save(BitmapEncoder encoder, Stream stream)
        {
            encoder.Frames.Add(BitmapFrame.Create(Bitmap));
            encoder.Save(stream);
        }
    }
}

namespace ImageTools.IO
{
    /// <summary>Reads the first frame of a stream into an image with one of WPF's decoders.</summary>
    public abstract class ImageDecoder
    {
        public void Decode(ExtendedImage image, Stream stream)
        {
            image.Bitmap = Create(stream).Frames[0];
        }

        protected abstract BitmapDecoder Create(Stream stream);
    }
}

namespace ImageTools.IO.Gif
{
    public class GifDecoder : ImageTools.IO.ImageDecoder
    {
        protected override BitmapDecoder Create(Stream stream) => new GifBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
    }
}

namespace ImageTools.IO.Bmp
{
    public class BmpDecoder : ImageTools.IO.ImageDecoder
    {
        protected override BitmapDecoder Create(Stream stream) => new BmpBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
    }
}

namespace ImageTools.IO.Jpeg
{
    public class JpegEncoder
    {
        public void Encode(ExtendedImage image, Stream stream)
        {
            image.Save(new JpegBitmapEncoder(), stream);
        }
    }
}

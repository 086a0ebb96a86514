using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ValdeFen
{
    /// <summary>
    /// A viewer of one image file on the board, with the mode it shows it in (888: a page thumbnail,
    /// the files of one document numbered "name_0001.png", which ImgFileNameComparer orders by that number).
    /// </summary>
    public class MyImageViewerControl : UserControl
    {
        private readonly int viewerMode;
        private string imageFile;

        public MyImageViewerControl(string imageFile, int viewerMode)
        {
            this.viewerMode = viewerMode;
            ImageFile = imageFile;
        }

        public int getViewerMode()
        {
            return viewerMode;
        }

        /// <summary>The image shown; setting it loads the file (nothing is shown for a file that is not there).</summary>
        public string ImageFile
        {
            get { return imageFile; }
            set
            {
                imageFile = value;
                Content = null;
                if (string.IsNullOrEmpty(value) || !File.Exists(value))
                    return;
                BitmapImage bmp = new BitmapImage();
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                bmp.UriSource = new Uri(Path.GetFullPath(value));
                bmp.EndInit();
                Content = new Image { Source = bmp, Stretch = Stretch.Uniform };
            }
        }
    }
}

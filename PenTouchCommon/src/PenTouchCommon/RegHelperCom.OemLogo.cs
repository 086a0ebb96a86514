using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ValdeFen;

namespace PenTouchCommon
{
    public partial class RegHelperCom
    {
        /// <summary>The OEM logo of the 2013 palette: the image file named by the setting OemLogo2013Palette, null when none.</summary>
        public ImageSource OemLogo2013Palette
        {
            get
            {
                string path = Convert.ToString(PowerInkConfig.ReadOrInit("OemLogo2013Palette", ""));
                if (path.Length == 0 || !File.Exists(path))
                    return null;
                return new BitmapImage(new Uri(path));
            }
        }
    }
}

/*
 * Silverlight user control that shows a picture from a URL given by the host, remembering that URL
 * in a field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace SilverlightControlLibrary1
{
    public partial class MainControl : UserControl
    {
        public MainControl()
        {
            InitializeComponent();
        }

        string strURL;

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void SetURL(string strExtURL)
        {
            strURL = strExtURL;
            // RelativeOrAbsolute accepts both full and relative addresses; if the Uri constructor
            // throws on a null or malformed string, strURL already holds the new value but the
            // image is unchanged.
            imgPicture.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(strExtURL, UriKind.RelativeOrAbsolute));
        }
    }
}

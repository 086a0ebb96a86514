/*
 * A button whose content is a single Image; setting Source updates that image through the property
 * callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ValdeFen
{
    /// <summary>A button that shows an image (Source), used by the content library's item template.</summary>
    public class ImageButton : Button
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source", typeof(ImageSource), typeof(ImageButton), new PropertyMetadata(null, OnSourceChanged));

        /// <summary>
        /// Created once and used as the Content, so a Source change swaps only the picture and not
        /// the content.
        /// </summary>
        private readonly Image image = new Image();

        public ImageButton()
        {
            Content = image;
        }

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Runs on each Source change, including bindings and styles, and copies the new value to
        /// the inner image.
        /// </summary>
        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ImageButton)d).image.Source = (ImageSource)e.NewValue;
        }
    }
}

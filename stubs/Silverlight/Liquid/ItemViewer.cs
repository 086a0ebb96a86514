// Stand-in for Liquid's ItemViewer and FileItem (Liquid.dll, a Silverlight control library): a wrapping, scrolling grid of
// file tiles (icon, title, size) on WPF controls; a click selects a tile, a double click raises DoubleClick.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Liquid
{
    public class ItemViewerEventArgs : EventArgs
    {
    }

    public class ItemViewer : ScrollViewer
    {
        private readonly WrapPanel panel = new WrapPanel();

        public event EventHandler<ItemViewerEventArgs> DoubleClick;

        public ItemViewer()
        {
            Content = panel;
            Background = Brushes.White;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
        }

        public UIElementCollection Items => panel.Children;

        public FileItem Selected { get; private set; }

        public void Clear()
        {
            panel.Children.Clear();
            Selected = null;
        }

        public void Add(FileItem item)
        {
            panel.Children.Add(item);
            item.MouseLeftButtonDown += (s, e) =>
            {
                if (Selected != null) Selected.Background = null;
                (Selected = item).Background = SystemColors.HighlightBrush;
                if (e.ClickCount == 2) DoubleClick?.Invoke(this, new ItemViewerEventArgs());
            };
        }
    }

    public class FileItem : UserControl
    {
        private readonly Image image = new Image { Width = 48, Height = 48 };
        private readonly TextBlock title = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center };
        private readonly TextBlock other = new TextBlock { HorizontalAlignment = HorizontalAlignment.Center };
        private string icon;

        public FileItem()
        {
            Width = 110;
            Margin = new Thickness(2);
            Content = new StackPanel { Children = { image, title, other } };
        }

        public object LiquidTag { get; set; }

        /// <summary>Address of the icon among the application's resources, e.g. "images/large/jpg.png".</summary>
        public string Icon
        {
            get => icon;
            set { icon = value; image.Source = new BitmapImage(new Uri(value, UriKind.Relative)); }
        }

        public string Text
        {
            get => title.Text;
            set => title.Text = value;
        }

        public string OtherText
        {
            get => other.Text;
            set => other.Text = value;
        }

        /// <summary>Silverlight ends a mouse capture when the button is released; WPF keeps it until it is released by hand.</summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            ReleaseMouseCapture();
        }
    }
}

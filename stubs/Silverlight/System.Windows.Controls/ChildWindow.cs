// Stand-in for the Silverlight SDK's System.Windows.Controls.dll: ChildWindow, a content control on a white panel that Show()
// opens in a WPF window of its own, and GridSplitter, which WPF already holds (forwarded there, as the XAML maps it to this assembly).
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

[assembly: TypeForwardedTo(typeof(System.Windows.Controls.GridSplitter))]

namespace System.Windows.Controls
{
    public class ChildWindow : ContentControl
    {
        private Window host;

        public string Title { get; set; }

        /// <summary>Raised when the window is about to close; setting Cancel keeps it open.</summary>
        public event EventHandler<CancelEventArgs> Closing;

        public ChildWindow()
        {
            Background = Brushes.White;
        }

        /// <summary>Paints the panel under the content, wherever it is shown (a popup's window has no background of its own).</summary>
        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Background, null, new Rect(RenderSize));
        }

        public void Show()
        {
            host = new Window { Title = Title, Content = this, SizeToContent = SizeToContent.WidthAndHeight, Owner = Application.Current.MainWindow };
            host.Closing += (s, e) => Closing?.Invoke(this, e);
            host.Show();
        }

        public void Close()
        {
            host?.Close();
        }
    }
}

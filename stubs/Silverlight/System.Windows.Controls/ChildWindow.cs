// Stand-in for the Silverlight SDK's System.Windows.Controls.dll: ChildWindow, a content control that Show() opens in a WPF
// window of its own, and GridSplitter, which WPF already holds (forwarded there, as the XAML maps it to this assembly).
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

[assembly: TypeForwardedTo(typeof(System.Windows.Controls.GridSplitter))]

namespace System.Windows.Controls
{
    public class ChildWindow : ContentControl
    {
        private Window host;

        public string Title { get; set; }

        /// <summary>Raised when the window is about to close; setting Cancel keeps it open.</summary>
        public event EventHandler<CancelEventArgs> Closing;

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

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace WPFBorder
{
    /// <summary>
    /// The WPF control that the recorder form hosts through ElementHost. It owns the region frame.
    /// </summary>
    public class WpfBorderWindow : UserControl
    {
        public class MyControlEventArgs : EventArgs
        {
            public string CustomName { get; private set; }

            public MyControlEventArgs(string customName)
            {
                CustomName = customName;
            }
        }

        private RegionWnd region;

        /// <summary>The one region frame of this control, created on first use.</summary>
        public RegionWnd GetRegion()
        {
            if (region == null)
            {
                region = new RegionWnd();
            }
            return region;
        }
    }

    /// <summary>
    /// The topmost frame around the capture area. The window covers exactly the area; its border,
    /// globalMargin pixels wide, is drawn inside it, and the inside stays see-through and lets the
    /// mouse pass. The border moves the frame, the grip resizes it, and a double click on the
    /// border asks the form to resume a paused recording. Positions and sizes are reported in
    /// screen pixels (WPF units times ratioX).
    /// </summary>
    public class RegionWnd : Window
    {
        public static double ratioX = 1.0;
        public static double semiRatioX = 1.0;

        public event Action<int, int, int, int> SizePosChanged;
        public event Action TellResume;

        public int globalMargin = 4;

        private readonly DispatcherTimer topmostTimer;

        public RegionWnd()
        {
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            Background = Brushes.Transparent;
            ShowInTaskbar = false;
            ResizeMode = ResizeMode.CanResizeWithGrip;
            Topmost = true;

            Border border = new Border();
            border.BorderBrush = Brushes.Red;
            border.BorderThickness = new Thickness(globalMargin / ratioX);
            border.MouseLeftButtonDown += Border_MouseLeftButtonDown;
            Content = border;

            LocationChanged += (s, e) => windowMove();
            SizeChanged += (s, e) => windowMove();

            // Another topmost window may cover the frame; it is raised again every second.
            topmostTimer = new DispatcherTimer();
            topmostTimer.Interval = TimeSpan.FromSeconds(1);
            topmostTimer.Tick += (s, e) =>
            {
                Topmost = false;
                Topmost = true;
            };
            topmostTimer.Start();
        }

        /// <summary>The window handle, created if the frame was not shown yet.</summary>
        public IntPtr thisHWND
        {
            get { return new WindowInteropHelper(this).EnsureHandle(); }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                Action handler = TellResume;
                if (handler != null)
                {
                    handler();
                }
            }
            else
            {
                DragMove();
            }
        }

        /// <summary>
        /// Places the frame at x, y with w x h pixels, kept inside vScreen (moved in first, then
        /// cut to its size).
        /// </summary>
        public void SetSize(int x, int y, int w, int h, ref System.Drawing.Rectangle vScreen)
        {
            w = Math.Min(w, vScreen.Width);
            h = Math.Min(h, vScreen.Height);
            x = Math.Max(vScreen.Left, Math.Min(x, vScreen.Right - w));
            y = Math.Max(vScreen.Top, Math.Min(y, vScreen.Bottom - h));
            Left = x / ratioX;
            Top = y / ratioX;
            Width = w / ratioX;
            Height = h / ratioX;
        }

        /// <summary>
        /// Reports the current position and size to the listeners. The report is posted, so it
        /// arrives after the caller (such as the form's Load) has finished.
        /// </summary>
        public void windowMove()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                Action<int, int, int, int> handler = SizePosChanged;
                if (handler != null && !double.IsNaN(Left) && !double.IsNaN(Width))
                {
                    handler((int)Math.Round(Left * ratioX), (int)Math.Round(Top * ratioX),
                        (int)Math.Round(Width * ratioX), (int)Math.Round(Height * ratioX));
                }
            }));
        }

        public void setTimerOn()
        {
            topmostTimer.Start();
        }

        public void setTimerOff()
        {
            topmostTimer.Stop();
        }
    }
}

/*
 * Shows a blocking message box and closes it from a one-shot thread-pool timer. The constructor
 * starts the timer and then blocks in MessageBox.Show; when the timer fires, the callback looks up
 * the box by its caption and posts WM_CLOSE to it, which ends Show.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace FenveRia
{
    /// <summary>
    /// A message box that closes itself after the given number of milliseconds.
    /// </summary>
    public class AutoClosingMessageBox
    {
        private const int WM_CLOSE = 0x0010;
        private readonly string caption;
        private readonly Timer timeoutTimer;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        private AutoClosingMessageBox(string text, string caption, int timeout)
        {
            this.caption = caption;
            // A due time of timeout and a period of Timeout.Infinite make the timer fire once, on
            // a thread-pool thread.
            timeoutTimer = new Timer(OnTimerElapsed, null, timeout, Timeout.Infinite);
            using (timeoutTimer)
            {
                System.Windows.MessageBox.Show(text, caption);
            }
        }

        public static void Show(string text, string caption, int timeout)
        {
            new AutoClosingMessageBox(text, caption, timeout);
        }

        private void OnTimerElapsed(object state)
        {
            // "#32770" is the window class of the message box.
            IntPtr mbWnd = FindWindow("#32770", caption);
            if (mbWnd != IntPtr.Zero)
            {
                SendMessage(mbWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
            }
            timeoutTimer.Dispose();
        }
    }
}

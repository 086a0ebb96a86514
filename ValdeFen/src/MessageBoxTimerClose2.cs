/*
 * Shows a Windows Forms message box that closes itself after a timeout, counting the remaining
 * seconds down in its title bar. The constructor arms a one-shot 200 ms thread-pool timer, then
 * blocks in MessageBox.Show until the box closes. Each tick finds the box by its current title,
 * rewrites the title with the seconds left and re-arms the timer. When time runs out it posts
 * close and Yes messages to the box. The static Show overloads return the result kept in a static
 * field.
 */
using System;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;


namespace ValdeFen
{
    class MessageBoxTimerClose2
    {
        private const int WM_CLOSE = 0x0010;
        private const int WM_DESTROY = 0x2;
        private const int WM_QUIT = 0x12;
        private const int WM_COMMAND = 0x0111;
        private const int IDYES = 6;
        /// <summary>
        /// Returned by the three-argument Show; nothing in this class assigns it, so it stays OK.
        /// </summary>
        System.Windows.MessageBoxResult diaResult2 = System.Windows.MessageBoxResult.OK;

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern Int32 PostMessage(System.IntPtr hWnd, UInt32 Msg, System.IntPtr wParam, System.IntPtr lParam);

        /// <summary>
        /// Static, so every instance shares it: the constructor and the timer callback write it,
        /// and the static Show overloads read it after the constructor returns.
        /// </summary>
        private static System.Windows.Forms.DialogResult diaResult = System.Windows.Forms.DialogResult.None;
        private System.Threading.Timer _timeoutTimer;
        private System.Threading.Timer _timeoutTimer_1sec;
        private int ini_timeout;
        private int progress_time;
        private string ini_caption;
        private string full_caption;

        /// <summary>
        /// Milliseconds, used both as the first delay and as the delay each time the timer is
        /// re-armed.
        /// </summary>
        private int TICK200 = 200;

        /// <summary>
        /// Because MessageBox.Show blocks, the constructor returns only once the box has closed, by
        /// the user or by the timer.
        /// </summary>
        private MessageBoxTimerClose2(string text, string caption, int timeout, bool yes_no = false,
            System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.YesNo,
            System.Windows.Forms.MessageBoxIcon icon = System.Windows.Forms.MessageBoxIcon.Exclamation)
        {
            diaResult = System.Windows.Forms.DialogResult.None;
            ini_caption = caption;
            full_caption = caption;
            ini_timeout = timeout;
            progress_time = 0;
            _timeoutTimer = new System.Threading.Timer(OnTimerElapsed_1sec, null, TICK200, System.Threading.Timeout.Infinite);
            if (yes_no)
            {
                diaResult = System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(text, caption, System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Exclamation);
            }
        }

       public static System.Windows.MessageBoxResult Show(string text, string caption, int timeout)
       {
            var result = new MessageBoxTimerClose2(text, caption, timeout);
            return result.diaResult2;
       }


        /// <summary>
        /// Runs on a thread-pool thread. The timer is one-shot and is re-created at the end of each
        /// tick, so ticks never overlap.
        /// </summary>
        void OnTimerElapsed_1sec(object state)
        {
            progress_time = checked(progress_time + TICK200);
            // FindWindow matches the exact title, so full_caption must equal the title written on
            // the previous tick.
            IntPtr mbWnd = FindWindow(null, full_caption);
            // With a timeout of 3100, remaining time goes 2900, 2700, …, 100, then -100 on the
            // 16th tick (about 3.2 s), which takes this branch.
            if (checked(ini_timeout - progress_time) <= 0)
            {
                // Defaults the result to Yes only when no answer has been recorded yet.
                if (diaResult == System.Windows.Forms.DialogResult.None)
                    diaResult = System.Windows.Forms.DialogResult.Yes;
                if (mbWnd != IntPtr.Zero)
                {
                    PostMessage(mbWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                    PostMessage(mbWnd, WM_DESTROY, IntPtr.Zero, IntPtr.Zero);
                    // Acts like pressing the Yes button.
                    PostMessage(mbWnd, WM_COMMAND, (IntPtr)IDYES, IntPtr.Zero);
                }
                _timeoutTimer.Dispose();

            }
            else
            {
                // F0 rounds, so 2900 ms shows as "Title 3" and 100 ms as "Title 0".
                full_caption = ini_caption + " " + String.Format("{0:F0}", checked(ini_timeout - progress_time) / 1000.0);
                if (mbWnd != IntPtr.Zero) SetWindowText(mbWnd, full_caption);
                _timeoutTimer.Dispose();
                _timeoutTimer = null;
                _timeoutTimer = new System.Threading.Timer(OnTimerElapsed_1sec, null, TICK200, System.Threading.Timeout.Infinite);
            }
           
        }
        [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "SetWindowText")]
        public static extern Int32 SetWindowText(IntPtr hWnd, string lpString);

        /// <summary>
        /// Uses a fixed 3100 ms timeout.
        /// </summary>
        internal static System.Windows.Forms.DialogResult Show(string p, string p_2, System.Windows.Forms.MessageBoxButtons messageBoxButtons, System.Windows.Forms.MessageBoxIcon messageBoxIcon)
        {
            var result = new MessageBoxTimerClose2(p, p_2, 3100, true, messageBoxButtons, messageBoxIcon);
            return diaResult;
        }
        internal static System.Windows.Forms.DialogResult Show(string p, string p_2, System.Windows.Forms.MessageBoxButtons messageBoxButtons, System.Windows.Forms.MessageBoxIcon messageBoxIcon, int t)
        {
            var result = new MessageBoxTimerClose2(p, p_2, t, true, messageBoxButtons, messageBoxIcon);
            return diaResult;
        }
    }





}

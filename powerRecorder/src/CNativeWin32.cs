using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace powerRecorder
{
    /// <summary>
    /// The user32 calls of the recorder: window lookup and activation, the focused caret for the
    /// caret-follow mode, and the Shift key state read on the recording thread.
    /// </summary>
    public static class CNativeWin32
    {
        public static readonly string SEPA = System.IO.Path.DirectorySeparatorChar.ToString();

        /// <summary>The DPI scale of the primary screen, set by the main form once it is known.</summary>
        public static double ratioX = 1.0;

        /// <summary>Raised with true when a focused caret is found, with false when there is none.</summary>
        public static event Action<bool> ScrollLockLabelVisible;

        private const int VK_SHIFT = 0x10;

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct GUITHREADINFO
        {
            public int cbSize;
            public int flags;
            public IntPtr hwndActive;
            public IntPtr hwndFocus;
            public IntPtr hwndCapture;
            public IntPtr hwndMenuOwner;
            public IntPtr hwndMoveSize;
            public IntPtr hwndCaret;
            public RECT rcCaret;
        }

        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr WindowFromPoint(POINT Point);

        [DllImport("user32.dll")]
        public static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool IsWindow(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowRect(HandleRef hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        private static extern short GetKeyState(int nVirtKey);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetGUIThreadInfo(uint idThread, ref GUITHREADINFO lpgui);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool ClientToScreen(IntPtr hWnd, ref POINT lpPoint);

        /// <summary>The high bit of the key state is set while the key is held.</summary>
        public static bool IsShiftKeyDown()
        {
            return (GetKeyState(VK_SHIFT) & 0x8000) != 0;
        }

        /// <summary>
        /// Finds the caret of the foreground thread. The rectangle is relative to the foreground
        /// window (the caller adds the window's position), in pixels, and must lie inside the
        /// screen area. The scroll-lock label follows the result.
        /// </summary>
        public static bool GetFocusedCaret(out RECT rc, ref Rectangle screen)
        {
            rc = new RECT();
            GUITHREADINFO info = new GUITHREADINFO();
            info.cbSize = Marshal.SizeOf(info);
            bool found = GetGUIThreadInfo(0, ref info) && info.hwndCaret != IntPtr.Zero;
            if (found)
            {
                POINT pt = new POINT();
                pt.X = info.rcCaret.Left;
                pt.Y = info.rcCaret.Top;
                ClientToScreen(info.hwndCaret, ref pt);
                RECT wnd;
                GetWindowRect(new HandleRef(null, GetForegroundWindow()), out wnd);
                int height = info.rcCaret.Bottom - info.rcCaret.Top;
                int width = Math.Max(1, info.rcCaret.Right - info.rcCaret.Left);
                found = screen.Contains(pt.X, pt.Y);
                rc.Left = pt.X - wnd.Left;
                rc.Top = pt.Y - wnd.Top;
                rc.Right = rc.Left + width;
                rc.Bottom = rc.Top + height;
            }
            Action<bool> handler = ScrollLockLabelVisible;
            if (handler != null)
            {
                handler(found);
            }
            return found;
        }
    }
}

using System;
using System.Runtime.InteropServices;

namespace FenveRia
{
    /// <summary>
    /// Win32 calls of PenStation.
    /// </summary>
    public static class CNativeWIN32
    {
        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern bool PostMessageW(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Posts a message to another program's window; a window that is gone makes it return false.
        /// </summary>
        public static bool PostMessage(IntPtr hWnd, int Msg, int wParam, int lParam)
        {
            return PostMessageW(hWnd, (uint)Msg, new IntPtr(wParam), new IntPtr(lParam));
        }
    }
}

using System;
using System.Runtime.InteropServices;

namespace MyCtrlLib
{
    /// <summary>Keyboard hook helpers (user32) used by ValdeFen's Hook.</summary>
    public static partial class WinUtil
    {
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;
        public const int WM_SYSKEYDOWN = 0x0104;
        public const int WM_SYSKEYUP = 0x0105;

        /// <summary>A hook callback: the hook code, the message and a pointer to its data.</summary>
        public delegate int HookProc(int nCode, IntPtr wParam, ref IntPtr lParam);

        /// <summary>The data of a low-level keyboard event (KBDLLHOOKSTRUCT).</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct KeyboardHookStruct
        {
            public int vkCode;
            public int scanCode;
            public int flags;
            public int time;
            public int dwExtraInfo;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern bool UnhookWindowsHookEx(int idHook);

        [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern int CallNextHookEx(int idHook, int nCode, IntPtr wParam, IntPtr lParam);
    }
}

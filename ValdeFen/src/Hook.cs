/*
 * Installs a desktop-wide low-level keyboard hook and turns selected key presses into .NET key
 * events. SetHook registers HookProc with SetWindowsHookEx for WH_KEYBOARD_LL when enabling and
 * removes the hook through WinUtil when disabling, keeping the handle in m_hHook as the on/off
 * state. HookProc filters keys by HookedKeys and raises KeyDown or KeyUp. When a handler sets
 * Handled, the key is swallowed. HookCallbackProc is a second procedure in the WinUtil.HookProc
 * shape that raises OnKeyDown with Shift and Control folded into the key.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MyCtrlLib;
using System.IO.Pipes;
using Microsoft.Win32;

using System.Runtime.CompilerServices;
using System.Windows.Media.Animation;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Threading;

#endregion // Using Directives

namespace ValdeFen 
{
    public class Hook
    {
        #region HookType enumeration

        /// <summary>
        /// The values are the Win32 idHook codes accepted by SetWindowsHookEx, and only
        /// WH_KEYBOARD_LL is used here.
        /// </summary>
        public enum HookType : int
        {
            WH_JOURNALRECORD = 0,

            WH_JOURNALPLAYBACK = 1,

            WH_KEYBOARD = 2,

            WH_GETMESSAGE = 3,

            WH_CALLWNDPROC = 4,

            WH_CBT = 5,

            WH_SYSMSGFILTER = 6,

            WH_MOUSE = 7,

            WH_HARDWARE = 8,

            WH_DEBUG = 9,

            WH_SHELL = 10,

            WH_FOREGROUNDIDLE = 11,

            WH_CALLWNDPROCRET = 12,

            WH_KEYBOARD_LL = 13,

            WH_MOUSE_LL = 14
        }

        #endregion

        #region HCBT enumeration

        /// <summary>
        /// The values are the nCode notification codes that a WH_CBT hook procedure receives.
        /// </summary>
        public enum HCBT : int
        {
            MoveSize = 0,

            MinMax = 1,

            QueueSync = 2,

            CreateWnd = 3,

            DestroyWnd = 4,

            Activate = 5,

            ClickSkipped = 6,

            KeySkipped = 7,

            SysCommand = 8,

            SetFocus = 9
        }

        #endregion

        /// <summary>
        /// Sequential layout keeps the fields in the order of the native low-level keyboard hook
        /// record, so the marshaller can fill this struct from the lParam pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct keyBoardHookStruct
        {
            public int vkCode;
            public int scanCode;
            public int flags;
            public int time;
            public int dwExtraInfo;
        }

        public delegate void KeyboardDelegate(KeyEventArgs e);
        public KeyboardDelegate OnKeyDown;

        /// <summary>
        /// Zero means no hook is installed, and SetHook tests it so it neither installs twice nor
        /// unhooks when nothing is installed.
        /// </summary>
        private int m_hHook = 0;
        private WinUtil.HookProc m_HookCallback = null;
        

        public delegate int LLKeyboardHook(int Code, int wParam, ref keyBoardHookStruct lParam);
        [DllImport("user32.dll")]
        static extern IntPtr SetWindowsHookEx(int idHook, LLKeyboardHook callback, IntPtr hInstance, uint theardID);
        [DllImport("user32.dll")]
        static extern int CallNextHookEx(IntPtr hhk, int code, int wParam, ref keyBoardHookStruct lParam);

        /// <summary>
        /// Each call appends the five navigation keys to HookedKeys again, even when enable is
        /// false. HookProc only tests Contains, so the repeats don't change which keys match.
        /// </summary>
        public void SetHook(bool enable, IntPtr hModule)
        {
            HookedKeys.Add(Keys.Left);
            HookedKeys.Add(Keys.Right);
            HookedKeys.Add(Keys.PageUp);
            HookedKeys.Add(Keys.PageDown);
            HookedKeys.Add(Keys.Escape);
            if (enable && m_hHook == 0) {
                // The delegate is kept in the llkh field so it stays reachable while native code
                // holds the callback, because a delegate held only by a local could be collected
                // while the hook is still live.
                llkh = HookProc;
                IntPtr m_hmod = IntPtr.Zero;
                using (var curProcess = Process.GetCurrentProcess())
                using (var curModule = curProcess.MainModule)
                {
                    IntPtr hInstance = CNativeWIN32.GetModuleHandle(curModule.ModuleName);
                    // Thread id 0 makes the hook global to the desktop rather than tied to one
                    // thread.
                    m_hmod = SetWindowsHookEx((int)HookType.WH_KEYBOARD_LL, llkh, hInstance, 0);	
                }
                // A zero handle means the hook wasn't installed, and m_hHook stays 0 so a later
                // call can try again.
                if (m_hmod == IntPtr.Zero)
                {
                    MessageBox.Show("SetHook Failed. Please make sure the 'Visual Studio Host Process'"
                              + " on the debug setting page is disabled", System.Windows.Application.Current.MainWindow.Title);
                }
                else m_hHook = (int)m_hmod;
            }
            else if(!enable && m_hHook != 0) { 
                WinUtil.UnhookWindowsHookEx(m_hHook); 
                m_hHook = 0;
            }
        }
        public int HookProc(int Code, int wParam, ref keyBoardHookStruct lParam)
        {
            // A negative code must be passed on unprocessed, as the hook contract requires.
            if (Code >= 0)
            {
                Keys key = (Keys)lParam.vkCode;
                if (HookedKeys.Contains(key))
                {
                    KeyEventArgs kea = new KeyEventArgs(key);
                    if ((wParam == WinUtil.WM_KEYDOWN || wParam == WinUtil.WM_SYSKEYDOWN) && (KeyDown != null))
                    {
                        KeyDown(this, kea);
                    }
                    else if ((wParam == WinUtil.WM_KEYUP || wParam == WinUtil.WM_SYSKEYUP) && (KeyUp != null))
                    {
                        KeyUp(this, kea);
                    }
                    // A nonzero return stops the key from reaching the rest of the hook chain and
                    // the target window. Keys that are unhandled or not in HookedKeys are passed
                    // on.
                    if (kea.Handled)
                        return 1;
                }
            }
            return CallNextHookEx((IntPtr)m_hHook, Code, wParam, ref lParam);
        }
        public List<Keys> HookedKeys = new List<Keys>();
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        LLKeyboardHook llkh;
        private int HookCallbackProc(int nCode, IntPtr wParam, ref IntPtr lParam)
        {
            if (nCode < 0)
            {
                return WinUtil.CallNextHookEx(m_hHook, nCode, wParam, lParam);
            }

            // lParam is treated as a pointer to the hook record and copied into a managed struct.
            WinUtil.KeyboardHookStruct MyKeyboardHookStruct = (WinUtil.KeyboardHookStruct)System.Runtime.InteropServices.Marshal.PtrToStructure(lParam, typeof(WinUtil.KeyboardHookStruct));

            if (OnKeyDown != null && wParam.ToInt32() == WinUtil.WM_KEYDOWN)
            {
                var key = (Keys)MyKeyboardHookStruct.vkCode;
                // Modifier state comes from Control.ModifierKeys when the callback runs. For
                // example, A pressed with Shift held gives Keys.A | Keys.Shift, and Alt is not
                // folded in.
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) key |= Keys.Shift;
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control) key |= Keys.Control;
                var e = new KeyEventArgs(key);
                e.Handled = false;
                OnKeyDown(e);
                if (e.Handled)
                    return 1; // if handled just return a non-zero value   
            }

            // With no hook handle stored, the method returns 0 without calling the next hook.
            int result = 0;
            if (m_hHook != 0)
            {
                result = WinUtil.CallNextHookEx(m_hHook, nCode, wParam, lParam);
            }
            return result;
        }
    }
}

using System.Collections.Generic;
using System.Windows.Forms;
using MyCtrlLib;
using ValdeFen;
using Xunit;

namespace Tests.Menus
{
    /// <summary>
    /// The keyboard hook's key rule (ValdeFen.Hook.HookProc): a hooked key is reported as key down
    /// (system key down too, so Alt combinations count) or key up, and a handled key is swallowed.
    /// </summary>
    public class HookTests
    {
        private static Hook.keyBoardHookStruct Key(Keys key)
        {
            return new Hook.keyBoardHookStruct { vkCode = (int)key };
        }

        [Fact]
        public void HookedKeyDownAndSystemKeyDownAreReportedAndSwallowedWhenHandled()
        {
            Hook hook = new Hook();
            hook.HookedKeys.Add(Keys.PageDown);
            List<Keys> down = new List<Keys>();
            hook.KeyDown += (s, e) => { down.Add(e.KeyCode); e.Handled = true; };

            Hook.keyBoardHookStruct pageDown = Key(Keys.PageDown);
            Assert.Equal(1, hook.HookProc(0, WinUtil.WM_KEYDOWN, ref pageDown));
            Assert.Equal(1, hook.HookProc(0, WinUtil.WM_SYSKEYDOWN, ref pageDown));
            Assert.Equal(new List<Keys> { Keys.PageDown, Keys.PageDown }, down);
        }

        [Fact]
        public void HookedKeyUpGoesToKeyUpNotKeyDown()
        {
            Hook hook = new Hook();
            hook.HookedKeys.Add(Keys.Escape);
            int downs = 0;
            Keys up = Keys.None;
            hook.KeyDown += (s, e) => downs++;
            hook.KeyUp += (s, e) => { up = e.KeyCode; e.Handled = true; };

            Hook.keyBoardHookStruct escape = Key(Keys.Escape);
            Assert.Equal(1, hook.HookProc(0, WinUtil.WM_KEYUP, ref escape));
            Assert.Equal(Keys.Escape, up);
            Assert.Equal(0, downs);
        }
    }
}

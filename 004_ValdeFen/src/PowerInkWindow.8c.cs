using System.Windows.Controls.Primitives;

namespace ValdeFen
{
    /// <summary>
    /// The edition menus' events that the 2013 and EDGE menus carry out by calling the board members
    /// of PowerInkWindow.7 (flushStrokesAll, ShowSpecialMenu, RemoveHookProcedure, MainPaletteIsActOn,
    /// OpenOfficeProxy), joined to those same members.
    /// </summary>
    public partial class PowerInkWindow
    {
        partial void JoinEditionMenusToBoard7()
        {
            if (mainCenter2016 != null)
            {
                mainCenter2016.EvtFlushStrokesAll += () => flushStrokesAll(null, null);
                mainCenter2016.ShowPopup += () => ShowSpecialMenu(true);
                mainCenter2016.RemoveHookProcedureInvoke += RemoveHookProcedure;
            }
            if (mainCenterA01 != null)
            {
                mainCenterA01.EvtFlushStrokesAll += () => flushStrokesAll(null, null);
                mainCenterA01.ShowPopup += () => ShowSpecialMenu(true);
                mainCenterA01.RemoveHookProcedureInvoke += RemoveHookProcedure;
                JoinPowerPointShow(mainCenterA01.btnPowerPPT);
            }
            if (paletteA01 != null)
            {
                // As the 2013 palette's ISActOn: the palette's "act" (stay open) state, first set
                // from the setting that the palette hides by itself.
                paletteA01.ActedFix += isActed => MainPaletteIsActOn = isActed;
                paletteA01.SetFirst(RegiHelperSrc.Instance.CheckedPaletteAutoHide);
            }
            if (mainCenterA03 != null)
            {
                mainCenterA03.EvtFlushStrokesAll += () => flushStrokesAll(null, null);
                mainCenterA03.ShowPopup += () => ShowSpecialMenu(true);
                mainCenterA03.RemoveHookProcedureInvoke += RemoveHookProcedure;
                JoinPowerPointShow(mainCenterA03.btnPowerPPT);
            }
            if (mainBottomA03 != null)
            {
                mainBottomA03.EvtFlushStrokesAll += () => flushStrokesAll(null, null);
                mainBottomA03.ShowPopup += () => ShowSpecialMenu(true);
                mainBottomA03.RemoveHookProcedureInvoke += RemoveHookProcedure;
            }
            if (mainCenterLite != null)
            {
                mainCenterLite.EvtFlushStrokesAll += () => flushStrokesAll(null, null);
                mainCenterLite.ShowPopup += () => ShowSpecialMenu(true);
                mainCenterLite.RemoveHookProcedureInvoke += RemoveHookProcedure;
            }
        }

        /// <summary>The PowerPoint show button: a presentation the user picks runs as a slide show with the board over it.</summary>
        private void JoinPowerPointShow(ButtonBase button)
        {
            button.Click += (s, e) =>
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
                dlg.Filter = "PowerPoint|*.ppt;*.pptx;*.pps;*.ppsx;*.pptm";
                if (dlg.ShowDialog(this) == true)
                    OpenOfficeProxy(dlg.FileName);
            };
        }
    }
}

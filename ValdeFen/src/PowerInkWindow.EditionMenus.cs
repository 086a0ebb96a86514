/*
 * Builds the on-screen menu set for the current product mode and routes its buttons and events to
 * the board and the page navigator. CreateEditionMenus creates the menus and hands each to
 * AddEditionMenu, which binds the menu's named buttons to the actions from MenuButtonActions
 * (extended by AddEditionPageActions). It then pushes the window mode and pen state to the menus
 * and finally calls JoinEditionMenusToPages. Menu buttons mostly change RegHelperCom, and
 * RegHelperCom_PropertyChanged copies those changes to the canvas. The menu fields are shared
 * state, and each method that updates the menus skips the null ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using PenTouch2016;
using PenTouchA01;
using PenTouchA03;
using PenTouchCommon;
using PenTouchPenLite;
using ValdeFen.Commands;

namespace ValdeFen
{
    /// <summary>
    /// The edition menus (ElteRa2016, A01 with its palette, A03 with its bottom bar, PenLite): the
    /// window creates the one of the product mode, shows it above the board and carries out what
    /// its buttons and events ask of the board.
    /// </summary>
    public partial class PowerInkWindow
    {
        /// <summary>
        /// At most the fields of one product mode are set, and only A03 sets two of them; the rest
        /// stay null, and every method here that touches the menus checks for null first.
        /// </summary>
        public ElteRa2016MainMenu mainCenter2016;
        public ElteRaA01MainMenu mainCenterA01;
        public ElteRaA01Palette paletteA01;
        public ElteRaA03MainMenu mainCenterA03;
        public ElteRaA03BottomMenu mainBottomA03;
        public ElteRaLiteMainMenu mainCenterLite;

        /// <summary>
        /// Creates the edition menu of RegHelperCom.getProductMode() (none for other products),
        /// puts it above the board and joins its events to the board.
        /// </summary>
        public void CreateEditionMenus()
        {
            // The screen and window mode are stored in RegHelperCom before the handler is attached
            // and before any menu is created.
            RegHelperCom.CurrentScreen = CurrentScreen;
            RegHelperCom.Instance.CurrentWindowMode = CurrentWindowMode;
            // This subscription is how menu buttons that only change RegHelperCom.EditingMode or
            // MainPaletteBrushType reach the canvas.
            RegHelperCom.Instance.PropertyChanged += RegHelperCom_PropertyChanged;
            // A product mode with no case here creates no menu, so the later calls only update the
            // mode state and the navigator events.
            switch (RegHelperCom.getProductMode())
            {
                case RegHelperCom.enumProductMode.ElteRa2016:
                    mainCenter2016 = new ElteRa2016MainMenu();
                    mainCenter2016.EvtApplyCustomBgColor += ApplyCustomBgColor;
                    mainCenter2016.EvtPreSelectedStrokeAndObjectRemove += preSelectedStrokeAndObjectRemove;
                    AddEditionMenu(mainCenter2016);
                    break;
                case RegHelperCom.enumProductMode.ElteRaA01:
                    mainCenterA01 = new ElteRaA01MainMenu();
                    mainCenterA01.EvtApplyCustomBgColor += ApplyCustomBgColor;
                    mainCenterA01.EvtPreSelectedStrokeAndObjectRemove += preSelectedStrokeAndObjectRemove;
                    AddEditionMenu(mainCenterA01);
                    break;
                case RegHelperCom.enumProductMode.PenTouch_A01:
                case RegHelperCom.enumProductMode.PenTouch_B01:
                case RegHelperCom.enumProductMode.PenTouch_W01:
                    paletteA01 = new ElteRaA01Palette();
                    paletteA01.CustomColorChanged += SetPenColor;
                    paletteA01.BgBoardCustomColorChanged += ApplyCustomBgColor;
                    AddEditionMenu(paletteA01);
                    // JoinEditionMenusToPages later calls SetFirst again with the palette
                    // auto-hide setting, so that call decides the final state.
                    paletteA01.SetFirst(true);
                    // The argument is true when dynamic colour mode is off; the A03 menus get the
                    // same call after they are added.
                    paletteA01.changeColorStyle(!RegHelperCom.Instance.DynamicColorMode);
                    paletteA01.Show();
                    break;
                case RegHelperCom.enumProductMode.A03:
                    mainCenterA03 = new ElteRaA03MainMenu();
                    mainBottomA03 = new ElteRaA03BottomMenu();
                    // Both A03 menus raise their own mode events; they take the same GotoBoardMode
                    // path as the named mode buttons in MenuButtonActions.
                    mainCenterA03.DoWindowMode += () => GotoBoardMode(MYBOARD_MODE.DESKTOP);
                    mainCenterA03.DoWriteMode += () => GotoBoardMode(MYBOARD_MODE.BOARD);
                    mainCenterA03.DoPTMode += () => GotoBoardMode(MYBOARD_MODE.PRESENTATION);
                    mainBottomA03.DoWindowMode += () => GotoBoardMode(MYBOARD_MODE.DESKTOP);
                    mainBottomA03.DoWriteMode += () => GotoBoardMode(MYBOARD_MODE.BOARD);
                    mainBottomA03.DoPTMode += () => GotoBoardMode(MYBOARD_MODE.PRESENTATION);
                    // confMode is a delegate, so the menu reads the current ConfMode each time it
                    // asks rather than a copy taken now; the next line applies the present value
                    // at once.
                    mainCenterA03.confMode = () => RegiHelperSrc.Instance.ConfMode;
                    mainCenterA03.changeACEBoard(RegiHelperSrc.Instance.ConfMode);
                    mainCenterA03.EvtApplyCustomBgColor += ApplyCustomBgColor;
                    mainCenterA03.EvtPreSelectedStrokeAndObjectRemove += preSelectedStrokeAndObjectRemove;
                    // Each A03 menu tells the other to refresh its pen state when its pen changes,
                    // so the two bars stay in step; the argument i is ignored.
                    mainCenterA03.LatestPenBrush += i => mainBottomA03.changePenState();
                    mainBottomA03.EvtApplyCustomBgColor += ApplyCustomBgColor;
                    mainBottomA03.EvtPreSelectedStrokeAndObjectRemove += preSelectedStrokeAndObjectRemove;
                    mainBottomA03.LatestPenBrush += i => mainCenterA03.changePenState();
                    mainBottomA03.DoPenCaligraphy += () => SetPen(MyBrushTypes.Calligraphy);
                    mainBottomA03.DoPenHighlight += () => SetPen(MyBrushTypes.Highlighter);
                    mainBottomA03.DoNormalErase += () => SetEraserKind("2");
                    mainBottomA03.DoRealErase += ToggleVisualEraser;
                    mainBottomA03.DoStrokeErase += () => RegHelperCom.Instance.EditingMode = InkCanvasEditingMode.EraseByStroke;
                    // Strokes held by a selection are flushed back onto the canvas first, so Clear
                    // removes them as well.
                    mainBottomA03.DoEraseAll += () => { flushStrokesAll(null); canvas.Strokes.Clear(); };
                    // The four colour events map to slot 1 or 2, each either as it is or with the
                    // cross colour toggled first.
                    mainBottomA03.DoColor_a += () => ApplyPresentationColor(1, false);
                    mainBottomA03.DoColor_b += () => ApplyPresentationColor(1, true);
                    mainBottomA03.DoColor_c += () => ApplyPresentationColor(2, false);
                    mainBottomA03.DoColor_d += () => ApplyPresentationColor(2, true);
                    mainBottomA03.DoMainMenuMove += () => mainCenterA03.slideSide();
                    mainBottomA03.DoSoftkeyBarMove += () => mainBottomA03.showMinMaxF6();
                    // Both A03 menus go through AddEditionMenu, so each gets its own set of
                    // named-button handlers.
                    AddEditionMenu(mainCenterA03);
                    AddEditionMenu(mainBottomA03);
                    mainCenterA03.changeColorStyle(!RegHelperCom.Instance.DynamicColorMode);
                    mainBottomA03.changeColorStyle(!RegHelperCom.Instance.DynamicColorMode);
                    break;
                case RegHelperCom.enumProductMode.PenLite:
                    mainCenterLite = new ElteRaLiteMainMenu();
                    mainCenterLite.EvtApplyCustomBgColor += ApplyCustomBgColor;
                    mainCenterLite.EvtPreSelectedStrokeAndObjectRemove += preSelectedStrokeAndObjectRemove;
                    AddEditionMenu(mainCenterLite);
                    break;
            }
            // Set only after the menus exist and their events are attached.
            RegHelperCom.Instance.isLoadCompleted = true;
            // The menus must exist before this and the next calls, because both skip null menu
            // fields.
            SetEditionBoardMode(CurrentWindowMode);
            SyncEditionMenus();
            JoinEditionMenusToPages();
        }

        /// <summary>Shows the board's pen colour and thickness on the edition menus.</summary>
        private void SyncEditionMenus()
        {
            // The colour and thickness index are read once and given to every menu that exists.
            Color color = RegHelperCom.MainPaletteDrawingAttributes.Color;
            int thickness = getPenthicknessIndex();
            if (mainCenter2016 != null) { mainCenter2016.setColor(color); mainCenter2016.setPenTichkness(thickness); }
            if (mainCenterA01 != null) { mainCenterA01.setColor(color); mainCenterA01.setPenTichkness(thickness); }
            if (mainCenterA03 != null) { mainCenterA03.setColor(color); mainCenterA03.setPenTichkness(thickness); }
            if (mainBottomA03 != null) { mainBottomA03.setColor(color); mainBottomA03.setPenTichkness(thickness); }
            if (mainCenterLite != null) { mainCenterLite.setColor(color); mainCenterLite.setPenTichkness(thickness); }
        }

        /// <summary>In dynamic colour mode the five colour buttons stand for the five user colours.</summary>
        private static Color DefaultOrDynamicColor(Color defaultColor, Color dynamicColor)
        {
            // Example: with dynamic mode on, the red button passes DynamicColor1; with it off, it
            // passes Colors.Red.
            return RegHelperCom.Instance.DynamicColorMode ? dynamicColor : defaultColor;
        }

        /// <summary>
        /// Reached both from the colour buttons and from the A01 palette's CustomColorChanged
        /// event.
        /// </summary>
        private void SetPenColor(Color color)
        {
            PenColorCmd.Execute(color, this);
            // Runs after the command, so the menus show the colour that was just applied.
            SyncEditionMenus();
        }

        /// <summary>Shows a menu above the board and joins its pen, colour, thickness, eraser and board buttons and its effect boxes.</summary>
        private void AddEditionMenu(FrameworkElement menu)
        {
            // FrameworkElement alignments default to Stretch; Left and Top keep the menu at its
            // own size in the top-left corner of LayoutRoot.
            menu.HorizontalAlignment = HorizontalAlignment.Left;
            menu.VerticalAlignment = VerticalAlignment.Top;
            LayoutRoot.Children.Add(menu);
            // A new dictionary is built for each menu. A name the menu's name scope lacks finds
            // nothing and is skipped, so a menu only gets the buttons it has.
            foreach (KeyValuePair<string, Action> button in MenuButtonActions())
            {
                ButtonBase element = menu.FindName(button.Key) as ButtonBase;
                if (element != null)
                {
                    Action action = button.Value;
                    // The handler calls the action captured for this button; handlers are added
                    // here and never removed.
                    element.Click += (s, e) => action();
                }
            }
            // The menu must be a UserControl, or this cast throws InvalidCastException.
            WireEffectBoxes((UserControl)menu);
        }

        /// <summary>What the board does for the buttons the edition menus share by name.</summary>
        private Dictionary<string, Action> MenuButtonActions()
        {
            // The collection initializer calls Add, so a repeated name would throw
            // ArgumentException while the dictionary is built; every name listed here differs.
            Dictionary<string, Action> actions = new Dictionary<string, Action>
            {
                { "rdoFuncSelect", () => RegHelperCom.Instance.EditingMode = InkCanvasEditingMode.Select },
                { "rdoPenFree", () => SetPen(MyBrushTypes.Free) },
                { "rdoPenRectangle", () => SetPen(MyBrushTypes.Rectangle) },
                { "rdoPenEllipse", () => SetPen(MyBrushTypes.Ellipse) },
                { "rdoPenIndicate", () => SetPen(MyBrushTypes.Indicate) },
                { "rdoPenHorizontal", () => SetPen(MyBrushTypes.Horizontal) },
                { "rdoPenStrait", () => SetPen(MyBrushTypes.Strait) },
                { "rdoPenWave", () => SetPen(MyBrushTypes.Wave) },
                { "rdoPenDottedLine", () => SetPen(MyBrushTypes.DottedLine) },
                { "rdoPenTriangle", () => SetPen(MyBrushTypes.Triangle) },
                { "rdoPenRightAngleTriangle", () => SetPen(MyBrushTypes.RightAngleTriangle) },
                { "rdoPenPolygon", () => SetPen(MyBrushTypes.Polygon) },
                { "rdoPenDiagramRevision", () => SetPen(MyBrushTypes.DiagramRevision) },
                { "rdoColorRed", () => SetPenColor(DefaultOrDynamicColor(Colors.Red, RegHelperCom.Instance.DynamicColor1)) },
                { "rdoColorYellow", () => SetPenColor(DefaultOrDynamicColor(Colors.Yellow, RegHelperCom.Instance.DynamicColor2)) },
                { "rdoColorBlue", () => SetPenColor(DefaultOrDynamicColor(Colors.Blue, RegHelperCom.Instance.DynamicColor3)) },
                { "rdoColorWhite", () => SetPenColor(DefaultOrDynamicColor(Colors.White, RegHelperCom.Instance.DynamicColor4)) },
                { "rdoColorBlack", () => SetPenColor(DefaultOrDynamicColor(Colors.Black, RegHelperCom.Instance.DynamicColor5)) },
                { "rdoColor1", () => SetPenColor(RegHelperCom.Instance.DynamicColor1) },
                { "rdoColor2", () => SetPenColor(RegHelperCom.Instance.DynamicColor2) },
                { "rdoColor3", () => SetPenColor(RegHelperCom.Instance.DynamicColor3) },
                { "rdoColor4", () => SetPenColor(RegHelperCom.Instance.DynamicColor4) },
                { "rdoColor5", () => SetPenColor(RegHelperCom.Instance.DynamicColor5) },
                { "rdoEraserNormalHalf", () => SetEraserKind("1") },
                { "rdoEraserNormal", () => SetEraserKind("2") },
                { "rdoEraserNormalDouble", () => SetEraserKind("3") },
                { "btnEraserGenuine", ToggleVisualEraser },
                { "rdoEraserObject", () => SetEraserKind("4") },
                { "rdoEraserSelect", () => RegHelperCom.Instance.EditingMode = InkCanvasEditingMode.Select },
                { "btnEraserAll", () => { flushStrokesAll(null); canvas.Strokes.Clear(); } },
                { "btnFuncScreenBoard", ToggleScreenBoard },
                { "btnBGBoardEducation", ShowEducationBG },
                { "btnPTCapture", () => cmdbSnapshotDesktop_Executed(null, null) },
                { "chkScreenCapture", () => cmdbSnapshotDesktop_Executed(null, null) },
                { "btnFuncScreenNavi", ShowScreenNavi },
                { "chkFuncScreenNavi", ShowScreenNavi },
                { "chkFuncMagnify", ZoomPlus },
                { "chkContentsLib", ShowContentsLib },
                { "btnScreenRec", OpenMovieMaker },
            };
            // Each entry of BoardColorButtons is a button name followed by a colour string.
            // ConvertFromString throws if the string isn't a colour. The indexer replaces any
            // earlier entry with the same name instead of throwing.
            foreach (string[] b in BoardColorButtons)
            {
                // The converted colour is a local of each iteration, so every lambda keeps its own
                // colour.
                Color color = (Color)ColorConverter.ConvertFromString(b[1]);
                actions[b[0]] = () => ApplyCustomBgColor(color);
            }
            // From here on Add is used again, so a name already in the dictionary throws
            // ArgumentException.
            foreach (string undo in new[] { "btnUndo2", "btnUndo2a", "btnUndo22" })
                actions.Add(undo, () => canvas.Undo());
            foreach (string redo in new[] { "btnRedo2", "btnRedo2b", "btnRedo22" })
                actions.Add(redo, () => canvas.Redo());
            actions.Add("btnWindowMode", () => GotoBoardMode(MYBOARD_MODE.DESKTOP));
            actions.Add("btnBoardMode", () => GotoBoardMode(MYBOARD_MODE.BOARD));
            actions.Add("btnPresentaionMode", () => GotoBoardMode(MYBOARD_MODE.PRESENTATION));
            // Example: n = "3" adds "rdoWindowMode3", "rdoBoardMode3" and "rdoModePresentation3".
            foreach (string n in new[] { "1", "2", "3", "5" })
            {
                actions.Add("rdoWindowMode" + n, () => GotoBoardMode(MYBOARD_MODE.DESKTOP));
                actions.Add("rdoBoardMode" + n, () => GotoBoardMode(MYBOARD_MODE.BOARD));
                actions.Add("rdoModePresentation" + n, () => GotoBoardMode(MYBOARD_MODE.PRESENTATION));
            }
            for (int i = 1; i <= 6; i++)
            {
                // The copy is needed because a for-loop variable is shared by all iterations;
                // without it every lambda would see the final value 7.
                int width = i;
                actions.Add("rdoThickness" + i, () => SetPenWidth(width));
                // Example: i = 5 adds "rdoThickness5" and "rdoThickness5_2", both calling
                // SetPenWidth(5); i = 1 to 3 add only the first name.
                if (3 < i)
                    actions.Add("rdoThickness" + i + "_2", () => SetPenWidth(width));
            }
            // Page, document and print names are added last, with Add.
            AddEditionPageActions(actions);
            return actions;
        }

        /// <summary>Draws with the given brush from now on.</summary>
        private void SetPen(MyBrushTypes brush)
        {
            // The brush is set before the editing mode, so when the Ink change reaches the canvas
            // through RegHelperCom_PropertyChanged, the brush is already chosen.
            RegHelperCom.MainPaletteBrushType = brush;
            RegHelperCom.Instance.EditingMode = InkCanvasEditingMode.Ink;
        }

        private void SetPenWidth(int width)
        {
            // The thickness buttons pass a value from 1 to 6; the menus are then updated to show
            // it.
            SetPenThickness7(width);
            SyncEditionMenus();
        }

        private void ToggleScreenBoard()
        {
            // Any state other than Visible, including Hidden, becomes Visible.
            screenBoard.Visibility = screenBoard.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            // The new visibility is also stored in RegiHelperSrc.
            RegiHelperSrc.Instance.screenBoardVisible = screenBoard.Visibility;
        }

        /// <summary>
        /// Draws with the colour of presentation slot 1 or 2 of the A03 bottom bar; cross first
        /// switches the slot to its other colour.
        /// </summary>
        private void ApplyPresentationColor(int slot, bool cross)
        {
            // A slot other than 1 takes the slot 2 branch.
            RegHelperCom reg = RegHelperCom.Instance;
            if (slot == 1)
            {
                // The flag is toggled and the brush property notified before the colour is read,
                // so the colour read is the one after the change.
                if (cross)
                    reg.UseSoftkeyCrossColor1 = !reg.UseSoftkeyCrossColor1;
                reg.Notify("DynamicColorPresentation1Brush");
                SetPenColor(reg.DynamicColorPresentation1Brush.Color);
            }
            else
            {
                if (cross)
                    reg.UseSoftkeyCrossColor2 = !reg.UseSoftkeyCrossColor2;
                reg.Notify("DynamicColorPresentation2Brush");
                SetPenColor(reg.DynamicColorPresentation2Brush.Color);
            }
        }

        /// <summary>The edition menus' mode buttons and events switch the window as the 2013 and EDGE ones do.</summary>
        private void GotoBoardMode(MYBOARD_MODE mode)
        {
            // cmdbGotoMode_Executed switches to the mode stored in ToBeWindowMode, so the target
            // must be set first; both of its arguments are null.
            ToBeWindowMode = mode;
            cmdbGotoMode_Executed(null, null);
        }

        /// <summary>Board, desktop or presentation mode, for every edition menu (cmdbGotoMode_Executed switches the window).</summary>
        private void SetEditionBoardMode(MYBOARD_MODE mode)
        {
            // The mode is kept on the window and in RegHelperCom before the menus are told.
            // SetEditionPageListMode then skips mainBottomA03.
            CurrentWindowMode = mode;
            RegHelperCom.Instance.CurrentWindowMode = mode;
            if (mainCenter2016 != null) mainCenter2016.SetBoardMode(mode);
            if (mainCenterA01 != null) mainCenterA01.SetBoardMode(mode);
            if (mainCenterA03 != null) mainCenterA03.SetBoardMode(mode);
            if (mainBottomA03 != null) mainBottomA03.SetBoardMode(mode);
            if (mainCenterLite != null) mainCenterLite.SetBoardMode(mode);
            SetEditionPageListMode(mode);
        }

        /// <summary>
        /// The menus change the pen and the editing mode in RegHelperCom; the board follows, putting a
        /// held selection back first (one undo step) as the 2013 and EDGE menus' tools do.
        /// </summary>
        private void RegHelperCom_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property changes raised before the canvas exists are ignored.
            if (canvas == null)
                return;
            // Every change of editing mode first flushes held selection strokes back onto the
            // canvas, for example when leaving Select for Ink.
            if (e.PropertyName == "EditingMode")
            {
                flushStrokesAll(null);
                canvas.EditingMode = RegHelperCom.Instance.EditingMode;
            }
            else if (e.PropertyName == "MainPaletteBrushType")
                canvas.CurrentBrushType = RegHelperCom.MainPaletteBrushType;
        }
    }
}

using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using PenTouchCommon;

namespace ValdeFen
{
    /// <summary>
    /// The main window's menus, palettes and board controls: the 2013 menus (SBMODE), the EDGE
    /// 3840x2160 menus (EDGE), the screen navigator, the selection menu and the recording panel,
    /// created when the window's view is built; the board modes they switch; pen, colour and
    /// eraser state the menus share.
    /// </summary>
    public partial class PowerInkWindow
    {
        #region menus and palettes

        public FloatingMainBottomMenu2013 mainBottomMenu2013;
        public FloatingMainRightMenu2013 mainRightMenu2013;
        public FloatingPaletteMenu2013 paletteMenu2013;
        public EDGE3840x2160Bottom mainBottomMenuEdgeUD;
        public EDGE3840x2160Right mainRightMenuEdgeUD;
        public EDGE3840Floating paletteMenuUD;

        /// <summary>Layer above the board that holds the floating controls (navigator, selection).</summary>
        public Canvas gridFloating;

        /// <summary>
        /// Each menu builds its view only in its own product mode, so all are created and the ones
        /// of other modes stay empty and collapsed. The floating palettes open from the menus' F6
        /// button.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // Desktop mode shows the desktop through the window (WindowStyle None allows it).
            AllowsTransparency = true;
            WrapBoardInZoomView();

            gridFloating = new Canvas();
            LayoutRoot.Children.Add(gridFloating);

            mainBottomMenu2013 = new FloatingMainBottomMenu2013();
            mainRightMenu2013 = new FloatingMainRightMenu2013();
            paletteMenu2013 = new FloatingPaletteMenu2013();
            mainBottomMenuEdgeUD = new EDGE3840x2160Bottom();
            mainRightMenuEdgeUD = new EDGE3840x2160Right();
            paletteMenuUD = new EDGE3840Floating();
            foreach (UserControl menu in new UserControl[] { mainBottomMenu2013, mainRightMenu2013, mainBottomMenuEdgeUD, mainRightMenuEdgeUD })
            {
                if (menu.Content == null)
                    menu.Visibility = Visibility.Collapsed;
                LayoutRoot.Children.Add(menu);
            }
            foreach (UserControl palette in new UserControl[] { paletteMenu2013, paletteMenuUD })
            {
                palette.RenderTransform = NewPaletteTransform();
                palette.HorizontalAlignment = HorizontalAlignment.Left;
                palette.VerticalAlignment = VerticalAlignment.Top;
                palette.Visibility = Visibility.Collapsed;
                LayoutRoot.Children.Add(palette);
            }

            mainBottomMenu2013.ClickedF6 += () => TogglePalette(paletteMenu2013);
            mainBottomMenu2013.ClickedF6Max += () => TogglePalette(paletteMenu2013);
            mainBottomMenuEdgeUD.ClickedF6 += () => TogglePalette(paletteMenuUD);
            mainBottomMenuEdgeUD.ClickedF6Max += () => TogglePalette(paletteMenuUD);

            CreateBoardControls7();
            foreach (UserControl menu in new UserControl[] { mainBottomMenu2013, mainRightMenu2013, paletteMenu2013, mainBottomMenuEdgeUD, mainRightMenuEdgeUD, paletteMenuUD })
                WireMenu7(menu);

            CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, (s, a) => canvas.Undo()));
            CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, (s, a) => canvas.Redo()));
        }

        /// <summary>The palettes' transform group: scale, skew, rotate, translate (the palettes move by the fourth).</summary>
        private static TransformGroup NewPaletteTransform()
        {
            TransformGroup group = new TransformGroup();
            group.Children.Add(new ScaleTransform());
            group.Children.Add(new SkewTransform());
            group.Children.Add(new RotateTransform());
            group.Children.Add(new TranslateTransform());
            return group;
        }

        private void TogglePalette(UserControl palette)
        {
            if (palette.Content == null)
                return;
            if (palette.Visibility == Visibility.Visible)
            {
                palette.Visibility = Visibility.Collapsed;
                return;
            }
            if (palette == paletteMenu2013)
                paletteMenu2013.Show();
            else
                paletteMenuUD.Show();
        }

        /// <summary>
        /// Once the window is shown, the window and the menus take the starting board mode (without a
        /// desktop capture), and the file given at start opens.
        /// </summary>
        protected override void OnContentRendered(EventArgs e)
        {
            base.OnContentRendered(e);
            mainWindowPtr = HWND;
            ToBeWindowMode = CurrentWindowMode;
            isLoadCompleted = true;
            cmdbGotoMode_Executed(null, null);
            if (mainBottomMenu2013.Content != null)
                mainBottomMenu2013.procSbOnLoaded();
            if (mainBottomMenuEdgeUD.Content != null)
            {
                mainBottomMenuEdgeUD.procSbOnLoaded();
                mainBottomMenuEdgeUD.invokeFirstView();
            }
            OpenStartFile();
        }

        /// <summary>
        /// The file given at start (Cmd.CmdOpen) opens as a dropped one: PowerPoint as a slide show,
        /// the rest as pages, shown on the board when the start mode is desktop.
        /// </summary>
        private void OpenStartFile()
        {
            if (!File.Exists(Cmd.CmdOpen))
                return;
            if (Array.IndexOf(SlideShowExtensions, Path.GetExtension(Cmd.CmdOpen).ToLowerInvariant()) > -1)
                OpenOfficeProxy(Cmd.CmdOpen);
            else if (pageExplorer.ImportDocFile(new[] { Cmd.CmdOpen }, true) && CurrentWindowMode == MYBOARD_MODE.DESKTOP)
            {
                ToBeWindowMode = MYBOARD_MODE.BOARD;
                cmdbGotoMode_Executed(null, null);
            }
        }

        #endregion

        #region board modes

        /// <summary>The mode cmdbGotoMode_Executed switches to.</summary>
        public MYBOARD_MODE ToBeWindowMode;

        /// <summary>The mode before the last switch.</summary>
        public MYBOARD_MODE oldMode;

        /// <summary>Set by a caller that has already captured the screen, so the switch takes no capture.</summary>
        public bool bSkipCapture;

        /// <summary>Set when a switch to board mode comes from the last page of a presentation.</summary>
        public bool doPTModeWhenLastPageOfBoardMode;

        /// <summary>True once after a cut or paste, until a menu has kept its tool panel through a mode switch.</summary>
        public static bool CutPasteOneEver;

        /// <summary>The answer to "continue the cut?" at the last mode switch (None when not asked).</summary>
        public MessageBoxResult resultQ_Cut_Continue = MessageBoxResult.None;

        /// <summary>True once the window has been shown; the menus sync their pens only after that (RegHelperCom's flag).</summary>
        public static bool isLoadCompleted
        {
            get { return RegHelperCom.Instance.isLoadCompleted; }
            set { RegHelperCom.Instance.isLoadCompleted = value; }
        }

        /// <summary>True while a screen capture runs (the shared flag of RegHelperCom).</summary>
        public bool bCapture
        {
            get { return RegHelperCom.bCapture; }
            set { RegHelperCom.bCapture = value; }
        }

        /// <summary>True when the window is on a screen other than the primary one.</summary>
        public bool isNowSecondMonitor
        {
            get { return !CurrentScreen.Primary; }
        }

        /// <summary>An ultra-definition screen (3840 wide or more).</summary>
        public bool isUD
        {
            get { return CurrentScreen.Bounds.Width >= 3840; }
        }

        /// <summary>A screen between full HD and ultra definition (2560 up to 3840 wide).</summary>
        public bool isSemiUD
        {
            get { return CurrentScreen.Bounds.Width >= 2560 && CurrentScreen.Bounds.Width < 3840; }
        }

        /// <summary>
        /// Switches to ToBeWindowMode. Board and presentation modes draw on the board; desktop mode
        /// hides it and lets the desktop show and take clicks through the transparent window.
        /// Presentation mode coming from the desktop draws on a capture of the screen, unless
        /// bSkipCapture says the caller shows its own (document pages, a slide show). Every menu takes the mode.
        /// </summary>
        public void cmdbGotoMode_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MYBOARD_MODE mode = ToBeWindowMode;
            oldMode = CurrentWindowMode;
            if (mode == MYBOARD_MODE.PRESENTATION && oldMode == MYBOARD_MODE.DESKTOP && !bSkipCapture)
                cmdbSnapshotDesktop_Executed(null, null);
            bSkipCapture = false;

            SetEditionBoardMode(mode);
            gridCanvas.IsHitTestVisible = mode != MYBOARD_MODE.DESKTOP;
            gridCanvas.Visibility = mode == MYBOARD_MODE.DESKTOP ? Visibility.Hidden : Visibility.Visible;
            Background = mode == MYBOARD_MODE.DESKTOP ? Brushes.Transparent : Brushes.White;
            ApplyBoardModeToMenus(mode);
            if (mode == MYBOARD_MODE.PRESENTATION)
                SetHookProcedure();
            else
                RemoveHookProcedure();
        }

        private void ApplyBoardModeToMenus(MYBOARD_MODE mode)
        {
            if (mainBottomMenu2013.Content != null)
                mainBottomMenu2013.SetBoardMode(mode);
            if (mainBottomMenuEdgeUD.Content != null)
                mainBottomMenuEdgeUD.SetBoardMode(mode);
        }

        #endregion

        #region pens, colours, erasers

        /// <summary>The brush the palettes draw with (the shared one of RegHelperCom); the canvas takes it as its brush.</summary>
        public static MyBrushTypes MainPaletteBrushType
        {
            get { return RegHelperCom.MainPaletteBrushType; }
            set
            {
                RegHelperCom.MainPaletteBrushType = value;
                if (Instance != null && Instance.canvas != null)
                    Instance.canvas.CurrentBrushType = value;
            }
        }

        /// <summary>The last free pen kind (normal, pressure, highlight) the menus chose.</summary>
        public MyBrushTypes latestBrushType = MyBrushTypes.PenBrush;

        /// <summary>The palettes' pen attributes (the shared ones of RegHelperCom).</summary>
        public static DrawingAttributes MainPaletteDrawingAttributes
        {
            get { return RegHelperCom.MainPaletteDrawingAttributes; }
        }

        /// <summary>Whether the floating palette stays open after a choice.</summary>
        public static bool MainPaletteIsActOn;

        /// <summary>Whether several pens may write at once (the palettes' multi button).</summary>
        public static bool MainPaletteIsMultiOn
        {
            get { return RegiHelperSrc.Instance.MainPaletteIsMultiOn; }
            set { RegiHelperSrc.Instance.MainPaletteIsMultiOn = value; }
        }

        /// <summary>True while the eraser command runs, so a menu does not send it again.</summary>
        public bool isEraserProcess;

        /// <summary>The grey effect the menus put on buttons that do not work in the current mode.</summary>
        public static System.Windows.Media.Effects.Effect dsGrayScaleEffect0
        {
            get
            {
                if (RegHelperCom.Instance.dsGrayScaleEffect0 == null)
                    RegHelperCom.Instance.dsGrayScaleEffect0 = new ValdeFen.Effect.GrayscaleEffect0();
                return RegHelperCom.Instance.dsGrayScaleEffect0;
            }
        }

        /// <summary>True while the canvas erases (by point or by stroke).</summary>
        public bool isEraseMode()
        {
            return canvas.EditingMode == InkCanvasEditingMode.EraseByPoint || canvas.EditingMode == InkCanvasEditingMode.EraseByStroke;
        }

        /// <summary>The thickness button (1..6) whose width is nearest the pen's width; 0 while erasing or selecting.</summary>
        public int getPenthicknessIndex()
        {
            if (canvas == null || (canvas.EditingMode != InkCanvasEditingMode.Ink && canvas.EditingMode != InkCanvasEditingMode.InkAndGesture))
                return 0;
            double width = canvas.DefaultDrawingAttributes.Width;
            int best = 1;
            for (int i = 2; i <= 6; i++)
            {
                if (Math.Abs(RegiHelperSrc.Instance.GetPenWidth(i) - width) < Math.Abs(RegiHelperSrc.Instance.GetPenWidth(best) - width))
                    best = i;
            }
            return best;
        }

        /// <summary>"1", "2", "3": point eraser of half, normal (the settings' EraserSize), double size; "4": stroke eraser.</summary>
        public void SetEraserKind(string kind)
        {
            isEraserProcess = true;
            try
            {
                flushStrokesAll(null);
                if (kind == "4")
                {
                    SetEditingMode7(InkCanvasEditingMode.EraseByStroke);
                }
                else
                {
                    double size = RegiHelperSrc.Instance.EraserSize * (kind == "1" ? 0.5 : kind == "3" ? 2 : 1);
                    canvas.EraserShape = new RectangleStylusShape(size, size);
                    SetEditingMode7(InkCanvasEditingMode.EraseByPoint);
                }
            }
            finally
            {
                isEraserProcess = false;
            }
        }

        /// <summary>The custom board colour the colour pickers chose; undo brings back the colour before.</summary>
        public void ApplyCustomBgColor(Color color)
        {
            SolidColorBrush old = canvas.Background as SolidColorBrush;
            canvas.CommandStack.Enqueue(new BackgroundColorAddedOrRemovedCI(canvas.CommandStack, canvas.EditingMode,
                new DrawBackgroundColor(ToArgb(color)), new DrawBackgroundColor(ToArgb(old != null ? old.Color : Colors.White)), 0));
            canvas.Background = new SolidColorBrush(color);
        }

        private static int ToArgb(Color c)
        {
            return c.A << 24 | c.R << 16 | c.G << 8 | c.B;
        }

        #endregion

        #region two-person board

        /// <summary>The two-person board, when one is shown.</summary>
        public Panel2ManBoard m_Panel2ManBoard;

        #endregion

        #region menu buttons

        private static readonly string[][] PenColorButtons =
        {
            new[] { "rdoColorBlack", "Black" }, new[] { "rdoColorWhite", "White" }, new[] { "rdoColorRed", "Red" },
            new[] { "rdoColorBlue", "Blue" }, new[] { "rdoColorGreen", "Green" }, new[] { "rdoColorYellow", "Yellow" },
            new[] { "rdoColorOrange", "Orange" }, new[] { "rdoColorPurple", "Purple" }, new[] { "rdoColorDarkBlue", "DarkBlue" },
        };

        private static readonly string[][] BoardColorButtons =
        {
            new[] { "btnBGBoardBlack", "Black" }, new[] { "btnBgBlack", "Black" }, new[] { "btnBGBoardBlue", "#FF1E3C78" }, new[] { "btnBgBlue", "#FF1E3C78" },
            new[] { "btnBGBoardGreen", "#FF1E5032" }, new[] { "btnBgGreen", "#FF1E5032" }, new[] { "btnBGBoardOrange", "Orange" }, new[] { "btnBgOrange", "Orange" },
            new[] { "btnBGBoardWhite", "White" }, new[] { "btnBgWhite", "White" },
        };

        private static readonly object[][] BrushButtons =
        {
            new object[] { "rdoFuncPenNormal", MyBrushTypes.PenBrush }, new object[] { "rtbPen", MyBrushTypes.PenBrush },
            new object[] { "rdoFuncPenPressure", MyBrushTypes.PressureBrush }, new object[] { "rtbCPen", MyBrushTypes.PressureBrush },
            new object[] { "rdoFuncPenHighlight", MyBrushTypes.HighlightBrush }, new object[] { "rtbHPen", MyBrushTypes.HighlightBrush },
            new object[] { "rdoPenRectangle", MyBrushTypes.RectangleShapeBrush }, new object[] { "rdoPenEllipse", MyBrushTypes.EllipseShapeBrush },
            new object[] { "rdoPenIndicate", MyBrushTypes.ArrowRight }, new object[] { "rdoPenHorizontal", MyBrushTypes.HorizLineShapeBrush },
            new object[] { "rdoPenDottedLine", MyBrushTypes.DottedLine }, new object[] { "rdoPenStrait", MyBrushTypes.LineShapeBrush },
            new object[] { "rdoPenWave", MyBrushTypes.SawToothShapeBrush }, new object[] { "rdoPenTriangle", MyBrushTypes.TriangleShapeBrush },
            new object[] { "rdoPenRightAngleTriangle", MyBrushTypes.RightAngledTriangle }, new object[] { "rdoPenPolygon", MyBrushTypes.PolygonBrush },
            new object[] { "rdoPenDiagramRevision", MyBrushTypes.DiagramRevisionBrush },
        };

        private static readonly string[][] EraserButtons =
        {
            new[] { "rdoEraserNormalHalf", "1" }, new[] { "rdoEraserNormal", "2" }, new[] { "rdoEraserNormalDouble", "3" }, new[] { "rdoEraserObject", "4" },
        };

        private static readonly object[][] ModeButtons =
        {
            new object[] { "rdoModeBoard", MYBOARD_MODE.BOARD }, new object[] { "rdoModeWindows", MYBOARD_MODE.DESKTOP },
            new object[] { "rdoModePresentation", MYBOARD_MODE.PRESENTATION },
        };

        private void OnMenuClick(UserControl menu, string name, RoutedEventHandler handler)
        {
            ButtonBase button = menu.FindName(name) as ButtonBase;
            if (button != null)
                button.Click += handler;
        }

        /// <summary>
        /// Joins the buttons of a menu or palette (found by their names) to what they name: pen
        /// colour, kind and thickness, erasers, undo and redo, board colours and modes, pages,
        /// selection, zoom, the screen navigator, capture and recording; its logo shows the user's logo.
        /// </summary>
        private void WireMenu7(UserControl menu)
        {
            if (menu.Content == null)
                return;
            foreach (string[] b in PenColorButtons)
            {
                Color color = (Color)ColorConverter.ConvertFromString(b[1]);
                OnMenuClick(menu, b[0], (s, e) => Commands.PenColorCmd.Execute(color, (IInputElement)s));
            }
            foreach (string[] b in BoardColorButtons)
            {
                Color color = (Color)ColorConverter.ConvertFromString(b[1]);
                OnMenuClick(menu, b[0], (s, e) => ApplyCustomBgColor(color));
            }
            foreach (object[] b in BrushButtons)
            {
                MyBrushTypes type = (MyBrushTypes)b[1];
                OnMenuClick(menu, (string)b[0], (s, e) => SetBrush7(type));
            }
            OnMenuClick(menu, "rdoPenFree", (s, e) => SetBrush7(latestBrushType));
            foreach (string[] b in EraserButtons)
            {
                string kind = b[1];
                OnMenuClick(menu, b[0], (s, e) => Commands.EraserCmd.Execute(kind, (IInputElement)s));
            }
            for (int i = 1; i <= 6; i++)
            {
                int index = i;
                OnMenuClick(menu, "rdoThickness" + i, (s, e) => SetPenThickness7(index));
            }
            foreach (string name in new[] { "btnEraserAll", "btnWholeEraser" })
                OnMenuClick(menu, name, (s, e) => { flushStrokesAll(null); canvas.Strokes.Clear(); });
            foreach (string name in new[] { "btnUndo", "btnUndo2", "undo2", "undo23" })
                OnMenuClick(menu, name, (s, e) => canvas.Undo());
            foreach (string name in new[] { "btnRedo", "btnRedo2", "redo2", "redo23" })
                OnMenuClick(menu, name, (s, e) => canvas.Redo());
            foreach (object[] b in ModeButtons)
            {
                MYBOARD_MODE mode = (MYBOARD_MODE)b[1];
                OnMenuClick(menu, (string)b[0], (s, e) => { ToBeWindowMode = mode; cmdbGotoMode_Executed(s, null); });
            }
            OnMenuClick(menu, "btnPagePre", (s, e) => PageUp());
            OnMenuClick(menu, "btnPageNext", (s, e) => PageDown());
            OnMenuClick(menu, "btnPageList", (s, e) => ShowEditionPageList());
            foreach (string name in new[] { "btnOpenDocument", "btnOpenMov" })
                OnMenuClick(menu, name, (s, e) => OpenEditionDocuments());
            OnMenuClick(menu, "btnOpenPPT", (s, e) => ClickNavigatorButton("btnAddPpt"));
            OnMenuClick(menu, "btnOpenXPS", (s, e) => ClickNavigatorButton("btnAddXps"));
            OnMenuClick(menu, "btnOpenImg", (s, e) => ClickNavigatorButton("btnImageApp"));
            foreach (string name in new[] { "rdoFuncSelect", "chkSelect", "rdoEraserSelect" })
                OnMenuClick(menu, name, (s, e) => SetEditingMode7(InkCanvasEditingMode.Select));
            foreach (string name in new[] { "btnFuncScreenNavi", "chkFuncScreenNavi", "btnScreenNavigate" })
                OnMenuClick(menu, name, (s, e) => ShowScreenNavi());
            foreach (string name in new[] { "btnFuncMagnify", "chkFuncMagnify", "btnZoomViewer" })
                OnMenuClick(menu, name, (s, e) => ZoomPlus());
            foreach (string name in new[] { "btnPTCapture", "chkScreenCapture" })
                OnMenuClick(menu, name, (s, e) => cmdbSnapshotDesktop_Executed(s, null));
            OnMenuClick(menu, "btnFuncScreenBoard", (s, e) => ToggleScreenBoard());
            OnMenuClick(menu, "btnScreenRec", (s, e) => OpenMovieMaker());
            WireEffectBoxes(menu);
            Image logo = menu.FindName("logo") as Image;
            if (logo != null)
                logo.SetBinding(Image.SourceProperty, new System.Windows.Data.Binding("ImgUserDefineLogoPng") { Source = RegiHelperSrc.Instance });
            OnMenuClick(menu, "chkContentsLib", (s, e) => ShowContentsLib());
            foreach (string name in new[] { "btnBGBoardEducation", "btnBgEducation" })
                OnMenuClick(menu, name, (s, e) => ShowEducationBG());
        }

        /// <summary>
        /// The board effect boxes: ticked, chkEffectGrayscale puts GrayscaleEffect on the board and
        /// chkEffectInvert the grey-inverted GrayscaleAndNegativeEffect, and the other box is unticked;
        /// unticked, no effect.
        /// </summary>
        private void WireEffectBoxes(UserControl menu)
        {
            CheckBox grayscale = menu.FindName("chkEffectGrayscale") as CheckBox;
            CheckBox invert = menu.FindName("chkEffectInvert") as CheckBox;
            if (grayscale != null && invert != null)
            {
                grayscale.Click += (s, e) => SetBoardEffect(grayscale, invert, new ValdeFen.Effect.GrayscaleEffect());
                invert.Click += (s, e) => SetBoardEffect(invert, grayscale, ValdeFen.Effect.GrayscaleAndNegativeEffect.Instance);
            }
        }

        private void SetBoardEffect(CheckBox box, CheckBox other, System.Windows.Media.Effects.Effect effect)
        {
            if (box.IsChecked == true)
                other.IsChecked = false;
            gridCanvas.Effect = box.IsChecked == true ? effect : null;
        }

        /// <summary>The palettes' pen kind: the canvas inks with the brush, and the bottom menus show it.</summary>
        private void SetBrush7(MyBrushTypes type)
        {
            preSelectedStrokeAndObjectRemove();
            MainPaletteBrushType = type;
            if (type == MyBrushTypes.PenBrush || type == MyBrushTypes.PressureBrush || type == MyBrushTypes.HighlightBrush)
                latestBrushType = type;
            SetEditingMode7(InkCanvasEditingMode.Ink);
            if (mainBottomMenu2013.Content != null)
                mainBottomMenu2013.changePenState(true);
            if (mainBottomMenuEdgeUD.Content != null)
                mainBottomMenuEdgeUD.changePenState(true);
        }

        /// <summary>
        /// The board's editing mode: the canvas, the shared state the edition menus follow
        /// (RegHelperCom) and the settings' record that updates the 2013 and EDGE menus.
        /// </summary>
        private void SetEditingMode7(InkCanvasEditingMode mode)
        {
            canvas.EditingMode = mode;
            RegHelperCom.Instance.EditingMode = mode;
            RegiHelperSrc.Instance.CanvasEditingMode = mode;
        }

        /// <summary>The pen width of thickness button index (1..6), for the canvas, new pages and the palettes.</summary>
        private void SetPenThickness7(int index)
        {
            int width = RegiHelperSrc.Instance.GetPenWidth(index);
            RegiHelper.Instance.PenWidthS = width;
            canvas.DefaultDrawingAttributes.Width = width;
            canvas.DefaultDrawingAttributes.Height = width;
            RegHelperCom.MainPaletteDrawingAttributes.Width = width;
            RegHelperCom.MainPaletteDrawingAttributes.Height = width;
        }

        #endregion

        #region screen recording

        /// <summary>
        /// Starts the screen recorder beside the board and opens the recording panel that shows,
        /// hides and closes it. Without the recorder installed the panel does not open.
        /// </summary>
        public void OpenMovieMaker()
        {
            if (!CExpendAppLink.Instance.Open_ScreenRecApp(Title))
            {
                MessageBox.Show(CExpendAppLink.ScreenRecAppPath, Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            PopupMovieMake panel = PopupMovieMake.getInstance();
            RegiHelperSrc.Instance.bMovieMakerFlag = true;
            panel.IsOpen = true;
        }

        #endregion

        #region keyboard hook

        /// <summary>The window handle once the keyboard hook may be set (zero before).</summary>
        public IntPtr mainWindowPtr = IntPtr.Zero;

        private Hook keyHook;

        /// <summary>
        /// In presentation mode the arrow and page keys turn the slides of a running slide show, else the
        /// board's pages, even while another program (the slide show) has the focus, and Escape returns to the board.
        /// </summary>
        public void SetHookProcedure()
        {
            if (keyHook != null)
                return;
            keyHook = new Hook();
            keyHook.KeyDown += (s, e) =>
            {
                if (CurrentWindowMode != MYBOARD_MODE.PRESENTATION)
                    return;
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.Left:
                    case System.Windows.Forms.Keys.PageUp:
                        Dispatcher.BeginInvoke(CPPTMake.Instance != null ? new Action(() => TurnSlide(-1)) : new Action(PageUp));
                        e.Handled = true;
                        break;
                    case System.Windows.Forms.Keys.Right:
                    case System.Windows.Forms.Keys.PageDown:
                        Dispatcher.BeginInvoke(CPPTMake.Instance != null ? new Action(() => TurnSlide(1)) : new Action(PageDown));
                        e.Handled = true;
                        break;
                    case System.Windows.Forms.Keys.Escape:
                        ToBeWindowMode = MYBOARD_MODE.BOARD;
                        Dispatcher.BeginInvoke(new Action(() => cmdbGotoMode_Executed(null, null)));
                        e.Handled = true;
                        break;
                }
            };
            keyHook.SetHook(true, mainWindowPtr);
        }

        public void RemoveHookProcedure()
        {
            if (keyHook != null)
            {
                keyHook.SetHook(false, mainWindowPtr);
                keyHook = null;
            }
        }

        #endregion
    }
}

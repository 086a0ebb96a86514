/*
 * WPF toolbar control that mirrors the ink window's state (mode, pen type, shape, thickness,
 * color) in its buttons and starts the XAML storyboards that animate those buttons. Mode changes
 * arrive through SetBoardMode/MyBoardMode, whose setter shows, hides and enables buttons per mode,
 * plays the mode storyboard, resyncs the pen buttons through changePenState and passes the mode to
 * the right-hand menu. Pen and tool handlers read PowerInkWindow.Instance (canvas editing mode,
 * brush type) and check the matching radio buttons here and in the window's palette menu. Three
 * storyboards are cached in static fields on first use, so every instance shares them. Nearly
 * every handler expects PowerInkWindow.Instance to exist.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Localization;
using PenTouchCommon;
using Point = System.Windows.Point;
using System.Printing;
using System.Windows.Ink;
using System.Windows.Media.Effects;

namespace ValdeFen
{
    public partial class EDGE3840x2160Bottom : UserControl
    {
        /// <summary>
        /// Raised by btnF6Act_Click after it sets chkFunctionOpen's open flag; the handler list is
        /// null-checked first, so with no subscriber the click only sets the flag.
        /// </summary>
        public event ClickedF6Handler ClickedF6;
        /// <summary>
        /// Raised by btnF6_Click, which leaves chkFunctionOpen alone.
        /// </summary>
        public event ClickedF6MaxHandler ClickedF6Max;

        private FrameworkElement implementationRoot;
        /// <summary>
        /// The three mode storyboards are fetched from Resources on the first MyBoardMode set that
        /// needs them and reused afterwards; being static, they are shared by all instances.
        /// </summary>
        private static Storyboard myStoryboard1;
        private static Storyboard myStoryboard2;
        private static Storyboard myStoryboard3;
        /// <summary>
        /// Holds whichever storyboard a handler started last; each handler overwrites it before
        /// calling Begin.
        /// </summary>
        private static Storyboard myStoryboardTmp;
        private double tillPageIdx;
        /// <summary>
        /// Makes UserControl_Loaded's setup run once, because WPF can raise Loaded again when the
        /// control re-enters the visual tree.
        /// </summary>
        private bool IsLoadOneTime;

        /// <summary>
        /// Hides FrameworkElement.Margin with new: calls made through this type use this wrapper,
        /// calls made through a base type go straight to the base property; both pass the value
        /// through unchanged.
        /// </summary>
        public new Thickness Margin
        {
            get { return base.Margin; }
            set
            {
                var tt = value;
                base.Margin = (Thickness)tt;
            }
        }

        public delegate void EventFirstViewHandler();

        /// <summary>
        /// Starts with an empty handler, so invokeFirstView can raise it when nobody has
        /// subscribed.
        /// </summary>
        public event EventFirstViewHandler EventFirstView = () => { };

        /// <summary>
        /// Returned by the DrawingAttributes property; customColorPicker_SelectedColorChanged
        /// writes the picked color into it.
        /// </summary>
        readonly DrawingAttributes m_drawingAttr = new DrawingAttributes();

        public EDGE3840x2160Bottom()
        {
            // In any other product mode the constructor returns before InitializeComponent, so the
            // named XAML elements are never created and no handlers are hooked.
            if (RegiHelperSrc.ProductMode != RegHelperCom.enumProductMode.EDGE)
                return;

            this.InitializeComponent();
            // Insert code required on object creation below this point.

            implementationRoot = this;
            // Chooses the starting storyboard from Cmd.firstBoardMode; for any other value
            // sbFirstMode stays null and nothing is started.
            Storyboard sbFirstMode = null;
            switch (PenTouchCommon.Cmd.firstBoardMode)
            {
                case MYBOARD_MODE.MYBOARD_MODE_WINDOWS:
                    sbFirstMode = this.Resources["sbModeWindows"].As<Storyboard>();
                    break;
                case MYBOARD_MODE.MYBOARD_MODE_BOARD:
                    sbFirstMode = this.Resources["sbModeBoard"].As<Storyboard>();
                    break;
                case MYBOARD_MODE.MYBOARD_MODE_PRESENT:
                    sbFirstMode = this.Resources["sbModePresentation"].As<Storyboard>();
                    break;
            }
            if (sbFirstMode != null)
                sbFirstMode.Begin(this);

            // Walks LayoutRoot recursively so that tooltip open and close on any nested element
            // are re-raised as TooltipStart and TooltipEnd.
            UseTooltipEvent(LayoutRoot);
            this.IsVisibleChanged += FloatingMainBottomMenu2013_IsVisibleChanged;
            // Unchecking the line-type button resets PenTypeBtnActivate, the reverse of
            // rdoFuncLineType_Checked; this handler also fires whenever
            // changeStateAndStroyboard1/2/3 or the mode setter uncheck the button.
            this.rdoFuncLineType.Unchecked += rdoFuncLineType_Unchecked;
        }

        void FloatingMainBottomMenu2013_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only when the control becomes visible and the main window exists.
            if ((bool)e.NewValue && PowerInkWindow.Instance != null)
            {
                if (PowerInkWindow.Instance.CurrentWindowMode != MYBOARD_MODE.MYBOARD_MODE_WINDOWS &&
                    !PowerInkWindow.Instance.bCapture)
                {
                    // Resyncs pen buttons outside windows mode when no capture is running; bForce
                    // is false, so nothing happens until PowerInkWindow.isLoadCompleted is set.
                    changePenState(false);
                }
                // If the line-type button is already checked its storyboard replays at once;
                // otherwise a 100 ms one-shot timer checks again, covering a button that becomes
                // checked just after the control appears.
                if (rdoFuncLineType.IsChecked == true)
                {
                    myStoryboardTmp = Resources["sbLeft05"].As<Storyboard>();
                    myStoryboardTmp.Begin(this);
                }
                else
                {
                    var tmpTimer = new DispatcherTimer();
                    tmpTimer.Tick += new EventHandler(tmpTimer_Tick);
                    tmpTimer.Interval = TimeSpan.FromMilliseconds(100);
                    tmpTimer.Start();

                }
            }
        }

        /// <summary>
        /// Stops the timer on its first tick, so it fires only once, then replays sbLeft05 only if
        /// the line-type button has been checked meanwhile.
        /// </summary>
        void tmpTimer_Tick(object sender, EventArgs e)
        {
            var tmpTimer = sender as DispatcherTimer;
            tmpTimer.Stop();
            tmpTimer = null;
            if (rdoFuncLineType.IsChecked == true)
            {
                myStoryboardTmp = Resources["sbLeft05"].As<Storyboard>();
                myStoryboardTmp.Begin(this);
            }
        }

        /// <summary>
        /// Raises EventFirstView and then turns on hit testing for btnF6, grdWing and grdCenter so
        /// they take input.
        /// </summary>
        internal void invokeFirstView()
        {
            if (EventFirstView != null)
            {
                EventFirstView();
            }
            btnF6.IsHitTestVisible = true;
            grdWing.IsHitTestVisible = true;
            grdCenter.IsHitTestVisible = true;

            // Forces btnF6 to redraw.
            btnF6.InvalidateVisual();
        }

        /// <summary>
        /// Each rdoFunc*_Checked handler starts its own sbLeftNN storyboard for the left-hand
        /// function panel.
        /// </summary>
        private void rdoFuncTool_Checked(object sender, RoutedEventArgs e)
        {
            myStoryboardTmp = Resources["sbLeft11"].As<Storyboard>();
            myStoryboardTmp.Begin(this);
        }

        private void chkHidePanel_Click(object sender, RoutedEventArgs e)
        {
            checkHidePanel();
        }

        /// <summary>
        /// With auto-hide set, collapses the toolbar wing. chkFunctionOpen.IsThreeState serves as
        /// the open flag (true = open): the close storyboard plays only if the wing was open, then
        /// the flag is cleared.
        /// </summary>
        internal void checkHidePanel()
        {
            if (RegiHelperSrc.Instance.IsMainMenuAutoHide)
            {
                if (chkFunctionOpen.IsThreeState == true)
                    sbWingOff();
                chkFunctionOpen.IsThreeState = false;
                // Runs a layout pass right away so the new state is measured before the caller
                // continues.
                this.UpdateLayout();
            }
        }

        /// <summary>
        /// Plays only the close animation; it does not touch chkFunctionOpen.IsThreeState, so
        /// callers must keep that flag in step.
        /// </summary>
        public void sbWingOff()
        {
            Storyboard myStoryboard = Resources["sbToolbarsClose"].As<Storyboard>();
            myStoryboard.Begin(this);
        }
        /// <summary>
        /// Open counterpart of sbWingOff, also leaving the open flag to the caller.
        /// </summary>
        public void sbWingOn()
        {
            Storyboard myStoryboard = Resources["sbToolbarsOpen"].As<Storyboard>();
            myStoryboard.Begin(this);

        }

        private void rdoFuncBackgroundBoard_Checked(object sender, RoutedEventArgs e)
        {
            myStoryboardTmp = Resources["sbLeft09"].As<Storyboard>();
            myStoryboardTmp.Begin(this);
        }

        private void rdoFuncEraser_Checked(object sender, RoutedEventArgs e)
        {
            // Clears any pre-selected strokes or objects first, and records whether the canvas was
            // in InkAndGesture before the eraser command can change the editing mode.
            PowerInkWindow.Instance.preSelectedStrokeAndObjectRemove();
            bool isInkTrue = (PowerInkWindow.Instance.canvas.EditingMode == InkCanvasEditingMode.InkAndGesture);

            myStoryboardTmp = Resources["sbLeft06"].As<Storyboard>();
            myStoryboardTmp.Begin(this);
            // Runs the eraser command only when no eraser process is already active, so checking
            // the button again does not restart it.
            if (!PowerInkWindow.Instance.isEraserProcess)
                Commands.EraserCmd.Execute("2", (IInputElement)null);
            // When switching from ink-and-gesture, a 100 ms one-shot timer checks the eraser
            // button again, so it ends checked after the mode change made by the command.
            if (isInkTrue)
            {
                var tmpTimer = new DispatcherTimer();

                tmpTimer.Tick += new EventHandler(tmpEraserCheckTimer_Tick);
                tmpTimer.Interval = TimeSpan.FromMilliseconds(100);
                tmpTimer.Start();

            }

            rdoFuncEraser.IsChecked = true;
        }

        /// <summary>
        /// Unsubscribes and stops the timer so it runs once. DispatcherTimer ticks on the
        /// dispatcher thread, so Dispatcher.Invoke here runs the lambda at once.
        /// </summary>
        void tmpEraserCheckTimer_Tick(object sender, EventArgs e)
        {
            var tmpTimer = sender as DispatcherTimer;
            tmpTimer.Tick -= tmpEraserCheckTimer_Tick;
            tmpTimer.Stop();
            tmpTimer = null;

            Action a = () =>
            {
                this.rdoFuncEraser.IsChecked = true;
            };

            this.Dispatcher.Invoke(a);
        }

        /// <summary>
        /// Marks the pen-type button active in settings and plays the line-type panel storyboard;
        /// rdoFuncLineType_Unchecked undoes the flag.
        /// </summary>
        private void rdoFuncLineType_Checked(object sender, RoutedEventArgs e)
        {
            RegiHelperSrc.Instance.PenTypeBtnActivate = true;
            myStoryboardTmp = Resources["sbLeft05"].As<Storyboard>();
            myStoryboardTmp.Begin(this);
        }


        private void rdoFuncLineType_Unchecked(object sender, RoutedEventArgs e)
        {
            RegiHelperSrc.Instance.PenTypeBtnActivate = false;
        }

        private void rdoFuncPenHighlight_Click(object sender, RoutedEventArgs e)
        {
            changePenState();
        }

        /// <summary>
        /// Syncs this menu's pen buttons with the window's current brush. Unless bForce is set it
        /// does nothing before PowerInkWindow.isLoadCompleted, and it does nothing unless the
        /// canvas is in Ink or InkAndGesture mode. Normal, pressure and highlight each have their
        /// own routine; every other brush type is a shape or line style that checks the line-type
        /// button plus one shape button.
        /// </summary>
        internal void changePenState(bool bForce = false)
        {
            if (PowerInkWindow.Instance != null)
            {
                if (!bForce && !PowerInkWindow.isLoadCompleted)
                    return;

                if (PowerInkWindow.Instance.canvas.EditingMode == InkCanvasEditingMode.Ink || PowerInkWindow.Instance.canvas.EditingMode == InkCanvasEditingMode.InkAndGesture)
                {
                    switch (PowerInkWindow.MainPaletteBrushType)
                    {
                        case MyBrushTypes.normal: changeStateAndStroyboard1(); break;
                        case MyBrushTypes.pressure: changeStateAndStroyboard2(); break;
                        case MyBrushTypes.highlight: changeStateAndStroyboard3(); break;
                        default:
                            // For a shape brush the matching shape button is checked both here and
                            // in paletteMenuUD so the two menus agree. Example: circle checks
                            // rdoFuncLineType plus rdoPenEllipse on both menus; flatdotted and
                            // smalldotted both map to rdoPenHorizontal. An unlisted type only
                            // checks the line-type button.
                            this.rdoFuncLineType.IsChecked = true;
                            var mainPaletteMenuUD = PowerInkWindow.Instance.paletteMenuUD;
                            switch (PowerInkWindow.MainPaletteBrushType)
                            {
                                case MyBrushTypes.rectangle:
                                    rdoPenRectangle.IsChecked = true; mainPaletteMenuUD.rdoPenRectangle.IsChecked = true; break;
                                case MyBrushTypes.circle:
                                    rdoPenEllipse.IsChecked = true; mainPaletteMenuUD.rdoPenEllipse.IsChecked = true; break;
                                case MyBrushTypes.arrow:
                                    rdoPenIndicate.IsChecked = true; mainPaletteMenuUD.rdoPenIndicate.IsChecked = true; break;
                                case MyBrushTypes.flatdotted:
                                case MyBrushTypes.smalldotted:
                                    rdoPenHorizontal.IsChecked = true; mainPaletteMenuUD.rdoPenHorizontal.IsChecked = true; break;
                                case MyBrushTypes.straitline:
                                    rdoPenStrait.IsChecked = true; mainPaletteMenuUD.rdoPenStrait.IsChecked = true; break;
                                case MyBrushTypes.wave:
                                    rdoPenWave.IsChecked = true; mainPaletteMenuUD.rdoPenWave.IsChecked = true; break;
                                case MyBrushTypes.triangle:
                                    rdoPenTriangle.IsChecked = true; mainPaletteMenuUD.rdoPenTriangle.IsChecked = true; break;
                                case MyBrushTypes.righttriangle:
                                    rdoPenRightAngleTriangle.IsChecked = true; mainPaletteMenuUD.rdoPenRightAngleTriangle.IsChecked = true; break;
                                case MyBrushTypes.pentagram:
                                    rdoPenPolygon.IsChecked = true; mainPaletteMenuUD.rdoPenPolygon.IsChecked = true; break;
                                case MyBrushTypes.diagramrevision:
                                    rdoPenDiagramRevision.IsChecked = true; mainPaletteMenuUD.rdoPenDiagramRevision.IsChecked = true; break;
                                case MyBrushTypes.dottedline:
                                    rdoPenDottedLine.IsChecked = true; mainPaletteMenuUD.rdoPenDottedLine.IsChecked = true; break;
                            }

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Free pen, normal variant: checks rdoPenFree and rdoFuncPenNormal, plays sbLeft02,
        /// unchecks line type, eraser and tool, and stores normal as the window's latest brush
        /// type. Unchecking line type also fires rdoFuncLineType_Unchecked.
        /// </summary>
        internal void changeStateAndStroyboard1()
        {
            rdoPenFree.IsChecked = true;
            myStoryboardTmp = Resources["sbLeft02"].As<Storyboard>();
            rdoFuncPenNormal.IsChecked = true;
            myStoryboardTmp.Begin(this);
            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;
            rdoFuncTool.IsChecked = false;
            PowerInkWindow.Instance.latestBrushType = MyBrushTypes.normal;
        }

        /// <summary>
        /// Same steps as changeStateAndStroyboard1 for the pressure pen, with sbLeft03 and
        /// rdoFuncPenPressure.
        /// </summary>
        internal void changeStateAndStroyboard2()
        {
            rdoPenFree.IsChecked = true;
            myStoryboardTmp = Resources["sbLeft03"].As<Storyboard>();
            rdoFuncPenPressure.IsChecked = true;
            myStoryboardTmp.Begin(this);
            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;
            rdoFuncTool.IsChecked = false;
            PowerInkWindow.Instance.latestBrushType = MyBrushTypes.pressure;
        }

        /// <summary>
        /// Same steps for the highlighter, with sbLeft04 and rdoFuncPenHighlight.
        /// </summary>
        internal void changeStateAndStroyboard3()
        {
            rdoPenFree.IsChecked = true;
            myStoryboardTmp = Resources["sbLeft04"].As<Storyboard>();
            rdoFuncPenHighlight.IsChecked = true;
            myStoryboardTmp.Begin(this);
            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;
            rdoFuncTool.IsChecked = false;
            PowerInkWindow.Instance.latestBrushType = MyBrushTypes.highlight;
        }

        /// <summary>
        /// Like the other pen button clicks, calls changePenState without force, so clicks made
        /// before the window finishes loading are ignored.
        /// </summary>
        private void rdoFuncPenPressure_Click(object sender, RoutedEventArgs e)
        {
            changePenState();
        }

        private void rdoFuncPenNormal_Click(object sender, RoutedEventArgs e)
        {
            changePenState();
        }

        private void rdoFuncDocument_Click(object sender, RoutedEventArgs e)
        {
            myStoryboardTmp = Resources["sbLeft01"].As<Storyboard>();
            myStoryboardTmp.Begin(this);
        }

        private void radioButton2_DragEnter(object sender, DragEventArgs e)
        {

        }

        private void radioButton2_Drop(object sender, DragEventArgs e)
        {

        }

        private void radioButton1_DragEnter(object sender, DragEventArgs e)
        {

        }
        private void radioButton1_DragOver(object sender, DragEventArgs e)
        {

        }


        /// <summary>
        /// Drop handler for files: switches the window to board mode before importing, because
        /// ImportDocFile puts the documents into board pages.
        /// </summary>
        private void radioButton1_Drop(object sender, DragEventArgs e)
        {
            bool result = false;
            string[] file = (string[])e.Data.GetData(DataFormats.FileDrop);
            if (file.Length > 0)
            {
                if (PowerInkWindow.Instance.CurrentWindowMode != MYBOARD_MODE.MYBOARD_MODE_BOARD)
                {
                    PowerInkWindow.Instance.ToBeWindowMode = MYBOARD_MODE.MYBOARD_MODE_BOARD;
                    PowerInkWindow.Instance.bSkipCapture = true;
                    PowerInkWindow.Instance.cmdbGotoMode_Executed(null, null);
                }

                // result stays false when the dropped list is empty, so no mode switch follows.
                result = PowerInkWindow.Instance.pageExplorer.ImportDocFile(file);

            }

            // After a successful import, switches to board mode again if the window still is not
            // in it, for example when the first switch did not take effect.
            if (result && PowerInkWindow.Instance.CurrentWindowMode != MYBOARD_MODE.MYBOARD_MODE_BOARD)
            {
                PowerInkWindow.Instance.ToBeWindowMode = MYBOARD_MODE.MYBOARD_MODE_BOARD;
                PowerInkWindow.Instance.bSkipCapture = true;
                PowerInkWindow.Instance.cmdbGotoMode_Executed(null, null);
            }
        }

        /// <summary>
        /// Shows the copy cursor only for exactly one existing file; two files or a missing path
        /// give None. Marking the event handled keeps later drag-over handlers from changing the
        /// effect.
        /// </summary>
        private void radioButton1_PreviewDragOver(object sender, DragEventArgs args)
        {
            if (IsSingleFile(args) != null)
                args.Effects = DragDropEffects.Copy;
            else
                args.Effects = DragDropEffects.None;
            args.Handled = true;
        }
        /// <summary>
        /// Returns the single dropped path, or null when there is no file-drop data, when more or
        /// fewer than one file is dropped, or when the file does not exist.
        /// </summary>
        private string IsSingleFile(DragEventArgs args)
        {
            if (args.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                var files = args.Data.GetData(DataFormats.FileDrop, true) as string[];
                if (files.Length == 1 && System.IO.File.Exists(files[0]))
                    return files[0];
            }
            return null;
        }

        /// <summary>
        /// Removes the window hook only if a main-window handle exists, then sets
        /// shutdown-on-main-window-close (unless shutdown has begun) so closing the main window
        /// ends the application.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (PowerInkWindow.Instance.mainWindowPtr != IntPtr.Zero)
                PowerInkWindow.Instance.RemoveHookProcedure();

            if (!Environment.HasShutdownStarted)
                System.Windows.Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
            try
            {
                // Closing a window that is already closing throws InvalidOperationException, and a
                // missing main window gives NullReferenceException; both are ignored, so the
                // button does nothing in those cases.
                System.Windows.Application.Current.MainWindow.Close();
            }
            catch (System.InvalidOperationException)
            { }
            catch (NullReferenceException)
            { }
        }

        /// <summary>
        /// Toggles the wing, using IsThreeState as the open flag: open (true) plays the close
        /// storyboard and clears the flag; closed plays the open storyboard and sets it.
        /// </summary>
        private void chkFunctionOpen_Click(object sender, RoutedEventArgs e)
        {
            if (chkFunctionOpen.IsThreeState == true)
            {
                chkFunctionOpen.IsThreeState = false;
                sbWingOff();
            }
            else
            {
                chkFunctionOpen.IsThreeState = true;
                sbWingOn();
            }
        }

        private void btnSaveMode_Click(object sender, RoutedEventArgs e)
        {
            // Passes the click, with the same sender and arguments, to the main window's handler.
            PowerInkWindow.Instance.btnSaveMode_Click(sender, e);
        }
        /// <summary>
        /// Right-hand menu, fetched from the main window on the first MyBoardMode set and sent
        /// every later mode change; static, so it is shared by all instances.
        /// </summary>
        static EDGE3840x2160Right friend = null;

        /// <summary>
        /// Backing field of MyBoardMode; the setter compares against it to detect a real change.
        /// </summary>
        MYBOARD_MODE mMyBoardMode;

        internal void SetBoardMode(MYBOARD_MODE mode)
        {
            this.MyBoardMode = mode;
        }

        /// <summary>
        /// Setting the mode updates this menu, tells the right-hand menu, then fixes margins. A
        /// break inside the switch leaves only the switch, so the friend sync and margin code below
        /// run for every mode, including early breaks.
        /// </summary>
        public MYBOARD_MODE MyBoardMode
        {
            get { return mMyBoardMode; }
            set
            {
                switch (value)
                {
                    case MYBOARD_MODE.MYBOARD_MODE_WINDOWS:

                        // Windows mode hides the board-only buttons: grayscale, invert,
                        // multi-touch, undo and redo.
                        this.chkEffectGrayscale.Visibility = Visibility.Hidden;
                        this.chkEffectInvert.Visibility = Visibility.Hidden;
                        this.chkMultiTouch.Visibility = Visibility.Hidden;
                        this.btnUndo.Visibility = Visibility.Hidden;
                        this.btnRedo.Visibility = Visibility.Hidden;
                        // The windows-mode storyboard plays only on a real change, because
                        // mMyBoardMode still holds the previous mode at this point.
                        if (value != mMyBoardMode)
                        {
                            if (myStoryboard2 == null)
                                myStoryboard2 = Resources["sbModeWindows"].As<Storyboard>();
                            myStoryboard2.Begin(this);
                        }

                        // If the eraser was active, its panel is swapped for the document panel
                        // before the eraser button is disabled.
                        if (rdoFuncEraser.IsChecked == true)
                        {
                            myStoryboardTmp = Resources["sbLeft01"].As<Storyboard>();
                            myStoryboardTmp.Begin(this);
                        }

                        // Eraser and select are disabled and grayed with the shared gray-scale
                        // effect; board and presentation modes re-enable them and clear the
                        // effect.
                        rdoFuncEraser.IsEnabled = false;
                        rdoFuncSelect.IsEnabled = false;
                        rdoFuncEraser.Effect = PowerInkWindow.dsGrayScaleEffect0;
                        rdoFuncSelect.Effect = PowerInkWindow.dsGrayScaleEffect0;
                        this.chkFuncMagnify.Visibility = Visibility.Visible;
                        this.chkFuncScreenNavi.Visibility = Visibility.Hidden;
                        ;
                        // Early exit for a cut-and-paste in progress: when CutPasteOneEver is set,
                        // both oldMode/resultQ_Cut_Continue tests pass and the tool button is not
                        // unchecked (checked or indeterminate), only the three pen buttons are
                        // cleared and CutPasteOneEver stays set. Example: oldMode BOARD passes
                        // both tests; oldMode PRESENT with resultQ_Cut_Continue None fails the
                        // first.
                        if (PowerInkWindow.CutPasteOneEver)
                        {
                            if (PowerInkWindow.Instance.oldMode != MYBOARD_MODE.MYBOARD_MODE_PRESENT || PowerInkWindow.Instance.resultQ_Cut_Continue != MessageBoxResult.None)
                                if (PowerInkWindow.Instance.oldMode != MYBOARD_MODE.MYBOARD_MODE_WINDOWS || PowerInkWindow.Instance.resultQ_Cut_Continue == MessageBoxResult.OK)
                                    if (rdoFuncTool.IsChecked != false)
                                    {
                                        rdoFuncPenNormal.IsChecked = false;
                                        rdoFuncPenPressure.IsChecked = false;
                                        rdoFuncPenHighlight.IsChecked = false;
                                        break;

                                    }
                        }
                        // In every other case the flag is cleared and a forced procSbPenNoSelect
                        // clears all pen, thickness, color and shape buttons here and the shape
                        // buttons in the palette.
                        PowerInkWindow.CutPasteOneEver = false;
                        procSbPenNoSelect(true);

                        // Unchecks every function button and plays sbPenNoSelectEdit, started
                        // after the sbPenNoSelect begun by procSbPenNoSelect.
                        rdoFuncDocument.IsChecked = false;
                        rdoFuncLineType.IsChecked = false;
                        rdoFuncBackgroundBoard.IsChecked = false;
                        rdoFuncTool.IsChecked = false;
                        rdoFuncEraser.IsChecked = false;
                        myStoryboardTmp = Resources["sbPenNoSelectEdit"].As<Storyboard>();
                        rdoFuncPenNormal.IsChecked = false;
                        rdoFuncPenPressure.IsChecked = false;
                        rdoFuncPenHighlight.IsChecked = false;
                        rdoFuncTool.IsChecked = false;
                        myStoryboardTmp.Begin(this);

                        break;
                    case MYBOARD_MODE.MYBOARD_MODE_BOARD:
                        {
                            // Board mode shows the board-only buttons, re-enables eraser and
                            // select, and swaps the magnifier for screen navigation.
                            this.chkEffectGrayscale.Visibility = Visibility.Visible;
                            this.chkEffectInvert.Visibility = Visibility.Visible;
                            this.chkMultiTouch.Visibility = Visibility.Visible;
                            this.btnUndo.Visibility = Visibility.Visible;
                            this.btnRedo.Visibility = Visibility.Visible;
                            rdoFuncEraser.IsEnabled = true;
                            rdoFuncSelect.IsEnabled = true;
                            rdoFuncEraser.Effect = null;
                            rdoFuncSelect.Effect = null;
                            this.chkFuncMagnify.Visibility = Visibility.Hidden;
                            this.chkFuncScreenNavi.Visibility = Visibility.Visible;

                            // Outside resize mode, top and bottom margins are zeroed while left
                            // and right are kept.
                            if (!PenTouchCommon.RegHelperCom.isResizeMode)
                            {
                                Thickness newPoint = Margin;
                                newPoint.Bottom = 0;
                                newPoint.Top = 0;
                                Margin = newPoint;
                            }

                            // While no document was opened from the command line (Cmd.CmdOpen
                            // empty) and the window is still loading, the board storyboard is
                            // skipped: rdoModeBoard is set three-state, the logo hidden and the
                            // previous-page button disabled.
                            if (PenTouchCommon.Cmd.CmdOpen == "" && !PowerInkWindow.isLoadCompleted)
                            {
                                rdoModeBoard.IsThreeState = true;
                                logo.Visibility = Visibility.Hidden;
                                btnPagePre.IsEnabled = false;
                            }
                            else
                            {

                                if (myStoryboard1 == null)
                                    myStoryboard1 = Resources["sbModeBoard"].As<Storyboard>();
                                myStoryboard1.Begin(this);

                            }

                            // If a line-type brush is active, pen buttons are resynced and the
                            // line-type panel replayed. Otherwise a resync happens only when
                            // oldMode equals the new mode or the tool button is not checked, so a
                            // checked tool button survives entering board mode from another mode.
                            if (rdoFuncLineType.IsChecked == true)
                            {
                                changePenState();
                                myStoryboardTmp = Resources["sbLeft05"].As<Storyboard>();
                                myStoryboardTmp.Begin(this);
                            }
                            else if (PowerInkWindow.Instance.oldMode == value || rdoFuncTool.IsChecked != true)
                            {
                                changePenState();
                            }
                            break;

                        }
                    case MYBOARD_MODE.MYBOARD_MODE_PRESENT:
                        // Presentation mode zeroes the whole margin unless in resize mode; the
                        // board case keeps left and right.
                        if (!PenTouchCommon.RegHelperCom.isResizeMode)
                        {
                            Margin = new Thickness(0);
                        }

                        this.chkEffectGrayscale.Visibility = Visibility.Hidden;
                        this.chkEffectInvert.Visibility = Visibility.Hidden;
                        this.chkMultiTouch.Visibility = Visibility.Visible;
                        this.btnUndo.Visibility = Visibility.Visible;
                        this.btnRedo.Visibility = Visibility.Visible;
                        rdoFuncEraser.IsEnabled = true;
                        rdoFuncSelect.IsEnabled = true;
                        rdoFuncEraser.Effect = null;
                        rdoFuncSelect.Effect = null;
                        this.chkFuncMagnify.Visibility = Visibility.Visible;
                        this.chkFuncScreenNavi.Visibility = Visibility.Hidden;
                        // Coming from another mode during a cut-and-paste with the tool button
                        // checked, this break skips the presentation storyboard and pen resync so
                        // the tool selection stays.
                        if (PowerInkWindow.Instance.oldMode != value && PowerInkWindow.CutPasteOneEver)
                            if (rdoFuncTool.IsChecked == true)
                            {
                                break;
                            }

                        if (myStoryboard3 == null)
                            myStoryboard3 = Resources["sbModePresentation"].As<Storyboard>();
                        myStoryboard3.Begin(this);

                        changePenState();

                        break;
                }
                ;
                // On the first mode set, finds the right-hand menu through the application's main
                // window and gives it the mode at once.
                if (friend == null)
                {
                    var w = Application.Current.MainWindow as PowerInkWindow;
                    friend = w.mainRightMenuEdgeUD as EDGE3840x2160Right;
                    friend.SetBoardMode(value);
                }
                // MyBoardMode returns the old stored value here, so the right-hand menu is told
                // only on a real change; on the first call with a change it gets SetBoardMode
                // twice.
                if (this.MyBoardMode != value)
                {
                    mMyBoardMode = value;
                    friend.SetBoardMode(value);
                }
                else
                {
                    mMyBoardMode = value;
                }

                // Margins are recomputed only while visible. In windows mode: zero on a second
                // monitor, otherwise the working-area margin with left and right zeroed. In other
                // modes only top and bottom are zeroed, and only outside resize mode.
                if (this.Visibility == System.Windows.Visibility.Visible)
                {
                    if (mMyBoardMode == MYBOARD_MODE.MYBOARD_MODE_WINDOWS)
                    {
                        if (PowerInkWindow.Instance.isNowSecondMonitor)
                            this.Margin = new Thickness(0);
                        else
                        {
                            this.Margin = PenTouchCommon.RegHelperCom.getMarginByWorkingLineRect;
                            var temp = this.Margin;
                            temp.Left = 0d;
                            temp.Right = 0d;
                            this.Margin = temp;
                        }
                    }
                    else
                    {
                        Thickness t = Margin;
                        if (!PenTouchCommon.RegHelperCom.isResizeMode)
                        {
                            t.Bottom = 0;
                            t.Top = 0;
                        }
                        Margin = t;
                    }
                }
            }
        }

        /// <summary>
        /// Clears pen selection. Forced: unchecks pen, thickness, color and shape buttons here and
        /// shape buttons in the palette, plays sbPenNoSelect and returns. Otherwise pen and tool
        /// buttons clear only when the saved editing mode is Select, and thickness, color and shape
        /// buttons only in windows mode, with no storyboard in the second case.
        /// </summary>
        internal void procSbPenNoSelect(bool bForce = false)
        {
            if (bForce)
            {

                myStoryboardTmp = Resources["sbPenNoSelect"].As<Storyboard>();
                rdoFuncPenNormal.IsChecked = false;
                rdoFuncPenPressure.IsChecked = false;
                rdoFuncPenHighlight.IsChecked = false;
                rdoThickness1.IsChecked = false;
                rdoThickness2.IsChecked = false;
                rdoThickness3.IsChecked = false;
                rdoThickness4.IsChecked = false;
                rdoThickness5.IsChecked = false;
                rdoThickness6.IsChecked = false;
                rdoColorBlack.IsChecked = false;
                rdoColorBlue.IsChecked = false;
                rdoColorRed.IsChecked = false;
                rdoColorSelect.IsChecked = false;
                rdoColorWhite.IsChecked = false;
                rdoPenFree.IsChecked = false;
                rdoPenDiagramRevision.IsChecked = false;
                rdoPenEllipse.IsChecked = false;
                rdoPenHorizontal.IsChecked = false;
                rdoPenIndicate.IsChecked = false;
                rdoPenPolygon.IsChecked = false;
                rdoPenRectangle.IsChecked = false;
                rdoPenRightAngleTriangle.IsChecked = false;
                rdoPenStrait.IsChecked = false;
                rdoPenTriangle.IsChecked = false;
                rdoPenDottedLine.IsChecked = false;
                rdoPenWave.IsChecked = false;
                {
                    var mainPaletteUD = PowerInkWindow.Instance.paletteMenuUD;
                    mainPaletteUD.rdoPenFree.IsChecked = false;
                    mainPaletteUD.rdoPenDiagramRevision.IsChecked = false;
                    mainPaletteUD.rdoPenEllipse.IsChecked = false;
                    mainPaletteUD.rdoPenHorizontal.IsChecked = false;
                    mainPaletteUD.rdoPenIndicate.IsChecked = false;
                    mainPaletteUD.rdoPenPolygon.IsChecked = false;
                    mainPaletteUD.rdoPenRectangle.IsChecked = false;
                    mainPaletteUD.rdoPenRightAngleTriangle.IsChecked = false;
                    mainPaletteUD.rdoPenStrait.IsChecked = false;
                    mainPaletteUD.rdoPenTriangle.IsChecked = false;
                    mainPaletteUD.rdoPenDottedLine.IsChecked = false;
                    mainPaletteUD.rdoPenWave.IsChecked = false;
                }
                myStoryboardTmp.Begin(this);
                return;
            }
            var propEditingMode = RegiHelperSrc.Instance.CanvasEditingMode;
            if (propEditingMode == InkCanvasEditingMode.Select)
            {
                myStoryboardTmp = Resources["sbPenNoSelectEdit"].As<Storyboard>();
                rdoFuncPenNormal.IsChecked = false;
                rdoFuncPenPressure.IsChecked = false;
                rdoFuncPenHighlight.IsChecked = false;
                rdoFuncTool.IsChecked = false;
                myStoryboardTmp.Begin(this);
            }

            if (PowerInkWindow.Instance.CurrentWindowMode == MYBOARD_MODE.MYBOARD_MODE_WINDOWS)
            {
                rdoThickness1.IsChecked = false;
                rdoThickness2.IsChecked = false;
                rdoThickness3.IsChecked = false;
                rdoThickness4.IsChecked = false;
                rdoThickness5.IsChecked = false;
                rdoThickness6.IsChecked = false;
                rdoColorBlack.IsChecked = false;
                rdoColorBlue.IsChecked = false;
                rdoColorRed.IsChecked = false;
                rdoColorSelect.IsChecked = false;
                rdoColorWhite.IsChecked = false;
                rdoPenFree.IsChecked = false;
                rdoPenDiagramRevision.IsChecked = false;
                rdoPenEllipse.IsChecked = false;
                rdoPenHorizontal.IsChecked = false;
                rdoPenIndicate.IsChecked = false;
                rdoPenPolygon.IsChecked = false;
                rdoPenRectangle.IsChecked = false;
                rdoPenRightAngleTriangle.IsChecked = false;
                rdoPenStrait.IsChecked = false;
                rdoPenTriangle.IsChecked = false;
                rdoPenDottedLine.IsChecked = false;
                rdoPenWave.IsChecked = false;
                {
                    var mainPaletteUD = PowerInkWindow.Instance.paletteMenuUD;
                    mainPaletteUD.rdoPenFree.IsChecked = false;
                    mainPaletteUD.rdoPenDiagramRevision.IsChecked = false;
                    mainPaletteUD.rdoPenEllipse.IsChecked = false;
                    mainPaletteUD.rdoPenHorizontal.IsChecked = false;
                    mainPaletteUD.rdoPenIndicate.IsChecked = false;
                    mainPaletteUD.rdoPenPolygon.IsChecked = false;
                    mainPaletteUD.rdoPenRectangle.IsChecked = false;
                    mainPaletteUD.rdoPenRightAngleTriangle.IsChecked = false;
                    mainPaletteUD.rdoPenStrait.IsChecked = false;
                    mainPaletteUD.rdoPenTriangle.IsChecked = false;
                    mainPaletteUD.rdoPenDottedLine.IsChecked = false;
                    mainPaletteUD.rdoPenWave.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Moves the bar to the top of the screen. ProgramMainArray_instance is stored even when
        /// the main window does not exist yet; all layout work is skipped in that case.
        /// </summary>
        public void TopAlign()
        {
            RegiHelperSrc.ProgramMainArray_instance = 2;
            if (PowerInkWindow.Instance == null)
                return;

            var tg = this.LayoutRoot.RenderTransform as TransformGroup;
            // Assumes LayoutRoot's RenderTransform is a TransformGroup whose first child is a
            // ScaleTransform.
            var tgScale = tg.Children[0] as ScaleTransform;
            {
                // Flips only a positive ScaleY, so repeated calls keep the bar mirrored rather
                // than toggling it back.
                if (tgScale.ScaleY > 0)
                    tgScale.ScaleY *= -1;

                PowerInkWindow.Instance.mainBottomMenuEdgeUD.RenderTransformOrigin = new Point(.5, 1);
                PowerInkWindow.Instance.mainBottomMenuEdgeUD.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                LayoutRoot.RenderTransformOrigin = new Point(.5, 1);
                var tg2 = PowerInkWindow.Instance.mainBottomMenuEdgeUD.RenderTransform as TransformGroup;
                // Assumes the fourth child of mainBottomMenuEdgeUD's TransformGroup is a
                // TranslateTransform; -188 lifts it to the top position, and BottomAlign sets it
                // back to 0.
                var tgm2 = tg2.Children[3] as TranslateTransform;
                tgm2.Y = -188;

                Storyboard myStoryboard = Resources["sbTopAlign"].As<Storyboard>();
                myStoryboard.Begin(this);

                // Same margin rule as the MyBoardMode setter uses for windows mode; all other
                // modes get a zero margin.
                if (MyBoardMode == MYBOARD_MODE.MYBOARD_MODE_WINDOWS)
                {
                    if (PowerInkWindow.Instance.isNowSecondMonitor)
                        Margin = new Thickness(0, 0, 0, 0);
                    else
                    {
                        Margin = PenTouchCommon.RegHelperCom.getMarginByWorkingLineRect;
                        var temp = this.Margin;
                        temp.Left = 0d;
                        temp.Right = 0d;
                        Margin = temp;
                    }
                }
                else
                {
                    Margin = new Thickness(0, 0, 0, 0);
                }


            }

            // The F6 cursor and right-align command parameter are updated to match the top
            // position; BottomAlign sets the bottom counterparts.
            btnF6.Cursor = Cursors.ScrollS;
            btnRightAlign.CommandParameter = "1";
        }

        /// <summary>
        /// Mirror of TopAlign: makes ScaleY positive, aligns to the bottom, resets the translation
        /// to 0 and stores 3 as ProgramMainArray_instance.
        /// </summary>
        public void BottomAlign()
        {
            RegiHelperSrc.ProgramMainArray_instance = 3;
            if (PowerInkWindow.Instance == null)
                return;

            var tg = LayoutRoot.RenderTransform as TransformGroup;
            var tgScale = tg.Children[0] as ScaleTransform;
            {
                if (tgScale.ScaleY < 0)
                    tgScale.ScaleY *= -1;
                PowerInkWindow.Instance.mainBottomMenuEdgeUD.RenderTransformOrigin = new Point(.5, 1);
                PowerInkWindow.Instance.mainBottomMenuEdgeUD.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
                LayoutRoot.RenderTransformOrigin = new Point(.5, 1);
                var tg2 = PowerInkWindow.Instance.mainBottomMenuEdgeUD.RenderTransform as TransformGroup;
                var tgm2 = tg2.Children[3] as TranslateTransform;
                tgm2.Y = 0;

                Storyboard myStoryboard = Resources["sbBottomAlign"].As<Storyboard>();
                myStoryboard.Begin(this);

                if (MyBoardMode == MYBOARD_MODE.MYBOARD_MODE_WINDOWS)
                {
                    if (PowerInkWindow.Instance.isNowSecondMonitor)
                        Margin = new Thickness(0);
                    else
                    {
                        Margin = PenTouchCommon.RegHelperCom.getMarginByWorkingLineRect;
                        var temp = this.Margin;
                        temp.Left = 0d;
                        temp.Right = 0d;
                        Margin = temp;
                    }
                }
                else
                {
                    Margin = new Thickness(0, 0, 0, 0);
                }
            }

            btnF6.Cursor = Cursors.ScrollN;
            btnRightAlign.CommandParameter = "3";
        }

        /// <summary>
        /// Plays the loaded storyboard; called from outside this control.
        /// </summary>
        internal void procSbOnLoaded()
        {
            myStoryboardTmp = Resources["sbOnLoaded"].As<Storyboard>();
            myStoryboardTmp.Begin(this);
        }

        /// <summary>
        /// Runs its setup only on the first Loaded event.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!IsLoadOneTime)
            {
                IsLoadOneTime = true;

                if (RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.EDGE)
                {
                    var os = Environment.OSVersion;
                    var v = os.Version;
                    // On OS versions with major number below 6 the diagram-revision shape button
                    // is hidden.
                    if (v.Major < 6)
                    {
                        this.rdoPenDiagramRevision.Visibility = Visibility.Hidden;
                    }

                    // Left, Right or Center puts the bar at the bottom without changing its
                    // visibility; any other value makes it visible, and Top also moves it to the
                    // top.
                    var code = RegiHelperSrc.Instance.ProgramMainArray;
                    if (code == "Left" || code == "Right" || code == "Center")
                    {
                        BottomAlign();
                    }
                    else
                    {
                        this.Visibility = Visibility.Visible;
                        if (code == "Top")
                        {
                            TopAlign();
                        }
                    }
                }
                // Width is fixed at 3840 and the wing is marked open whatever the product mode.
                this.Width = 3840d;
                this.InvalidateVisual();
                this.chkFunctionOpen.IsThreeState = true;
            }
        }

        public delegate void ClickedF6Handler();
        public delegate void ClickedF6MaxHandler();

        /// <summary>
        /// Passes the picked background color straight to the main window.
        /// </summary>
        private void BgBoardCmd_Parameter6(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            PowerInkWindow.Instance.ApplyCustomBgColor(e.NewValue);
        }

        public event System.EventHandler TooltipStart;

        public event System.EventHandler TooltipEnd;

        /// <summary>
        /// Attaches the tooltip handlers to each FrameworkElement child, then descends into Panels
        /// and into UserControls or Expanders whose Content is a Grid. Other elements, such as a
        /// Border's child, are not visited.
        /// </summary>
        private void UseTooltipEvent(Panel pnl)
        {
            foreach (UIElement control in pnl.Children)
            {
                if (control is FrameworkElement)
                {
                    ((FrameworkElement)control).ToolTipClosing += new ToolTipEventHandler(radioButton_ToolTipClosing);
                    ((FrameworkElement)control).ToolTipOpening += new ToolTipEventHandler(radioButton_ToolTipOpening);
                }

                if (control is System.Windows.Controls.Panel)
                {
                    UseTooltipEvent(((System.Windows.Controls.Panel)control));
                }
                else if ((control is UserControl) && ((UserControl)control).Content is Grid)
                {
                    UseTooltipEvent(((Grid)((UserControl)control).Content));
                }
                else if (control is System.Windows.Controls.Expander)
                {
                    if (((System.Windows.Controls.Expander)control).Content is Grid)
                        UseTooltipEvent(((Grid)((System.Windows.Controls.Expander)control).Content));
                }
            }
        }

        /// <summary>
        /// Re-raises with this control as sender, so subscribers do not see which element opened
        /// the tooltip.
        /// </summary>
        private void radioButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (TooltipStart != null)
            {
                TooltipStart(this, e);
            }
        }

        private void radioButton_ToolTipClosing(object sender, ToolTipEventArgs e)
        {
            if (TooltipEnd != null)
            {
                TooltipEnd(this, e);
            }
        }

        /// <summary>
        /// Always returns the same instance, so changes made through it persist.
        /// </summary>
        public DrawingAttributes DrawingAttributes
        {
            get { return m_drawingAttr; }
        }


        private void customColorPicker_SelectedColorChanged(
            object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            // The color is saved in the local drawing attributes and also sent through the
            // pen-color command, targeted at this control.
            DrawingAttributes.Color = e.NewValue;
            Commands.PenColorCmd.Execute((System.Windows.Media.Color?)e.NewValue, (IInputElement)this);
        }

        /// <summary>
        /// When the picker appears it is scaled by 3840 / canvas width, times 1.5 if CWidth()
        /// exceeds 1920. Example: canvas 1920 and CWidth 1920 gives 2.0; canvas 3840 and CWidth
        /// 3840 gives 1.5. A zero canvas width gives infinity, since the division is in double.
        /// </summary>
        private void customColorPicker_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if ((bool)e.NewValue)
                {
                    MyCtrlLib.ColorPickerCtrl colorPicker = sender as MyCtrlLib.ColorPickerCtrl;
                    var tgColorPicker = colorPicker.getGrdMain().RenderTransform as TransformGroup;
                    var tgScaleColorPicker = tgColorPicker.Children[0] as ScaleTransform;

                    double scale = 3840d / PowerInkWindow.Instance.canvas.ActualWidth;
                    if (PowerInkWindow.CWidth() > 1920d)
                        scale *= 1.5;

                    tgScaleColorPicker.ScaleX = scale;
                    tgScaleColorPicker.ScaleY = scale;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same scaling as customColorPicker_IsVisibleChanged.
        /// </summary>
        private void customColorPicker_IsVisibleChanged_1(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if ((bool)e.NewValue)
                {
                    MyCtrlLib.ColorPickerCtrl colorPicker = sender as MyCtrlLib.ColorPickerCtrl;
                    var tgColorPicker = colorPicker.getGrdMain().RenderTransform as TransformGroup;
                    var tgScaleColorPicker = tgColorPicker.Children[0] as ScaleTransform;

                    double scale = 3840d / PowerInkWindow.Instance.canvas.ActualWidth;
                    if (PowerInkWindow.CWidth() > 1920d)
                        scale *= 1.5;

                    tgScaleColorPicker.ScaleX = scale;
                    tgScaleColorPicker.ScaleY = scale;
                    // Also stores 115 divided by the scale in the setting, e.g. 57.5 at scale 2.
                    RegiHelperSrc.Instance.D3boardCustomColorPickerWidth115 = 115.0 / scale;
                }
            }
            catch (Exception)
            {
            }
        }

        private void rdoColorSelect_Click(object sender, RoutedEventArgs e)
        {
            // Flushes all pending strokes before a color is picked.
            PowerInkWindow.Instance.flushStrokesAll(null);
        }

        private void btnBGBoardRainbow_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.flushStrokesAll(null);
        }

        private void btnF6Act_Click(object sender, RoutedEventArgs e)
        {
            // Marks the wing as open before raising ClickedF6.
            this.chkFunctionOpen.IsThreeState = true;

            if (ClickedF6 != null)
            {
                ClickedF6();
            }
        }

        private void rdoFuncEraser_Click(object sender, RoutedEventArgs e)
        {
            // Clears pre-selected strokes and objects on every click, even when the eraser is
            // already checked and Checked does not fire.
            PowerInkWindow.Instance.preSelectedStrokeAndObjectRemove();
        }

        private void rdoFuncDocument_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Right-click shows the special menu with false; the special button's left click uses
            // the method's default argument.
            PowerInkWindow.Instance.ShowSpecialMenu(false);
        }

        private void btnSpecialButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PowerInkWindow.Instance.ShowSpecialMenu();
        }

        /// <summary>
        /// After loading, a size change re-scrolls the thickness strip, because the scroll target
        /// depends on the viewer's width.
        /// </summary>
        private void scrollViewer1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.IsLoaded)
            {
                pageCountInit();
            }
        }

        bool doThumbEventChain()
        {
            return false;
        }
    
        /// <summary>
        /// Only the default -1 does anything: it scrolls to the window's current pen-thickness
        /// index.
        /// </summary>
        private void pageCountInit(int page_idx = -1)
        {
            if (page_idx == -1)
                doPenThickNess(PowerInkWindow.Instance.getPenthicknessIndex());
        }

        /// <summary>
        /// Scrolls the thickness strip to show the group containing thickness p. 0 unchecks all six
        /// thickness buttons and does not scroll.
        /// </summary>
        internal void doPenThickNess(int p)
        {
            if (p == 0)
            {
                this.rdoThickness1.IsChecked = false;
                this.rdoThickness2.IsChecked = false;
                this.rdoThickness3.IsChecked = false;
                this.rdoThickness4.IsChecked = false;
                this.rdoThickness5.IsChecked = false;
                this.rdoThickness6.IsChecked = false;

                return;
            }
            // Maps thickness to a strip page: 1 and 2 go to 0, 3 to 1, 4 to 2, 5 and 6 to 3; any
            // other value stays 0. The target offset is the page times a third of the viewer
            // width, e.g. width 900 and p = 4 gives 600.
            int i = 0;
            switch (p)
            {
                case 1:
                case 2: i = 0; break;
                case 3: i = 1; break;
                case 4: i = 2; break;
                case 5: i = 3; break;
                case 6: i = 3; break;
            }

            var fromValue = (double)scrollViewer1.HorizontalOffset;
            var toValue = i * (scrollViewer1.ActualWidth / 3);

            // While visible, the offset animates over 0.1 s through the custom offset property;
            // HoldEnd keeps the final value and Compose continues from any running animation.
            // While hidden it jumps directly.
            if (IsVisible)
            {
                var anim = new DoubleAnimation(fromValue, toValue, new Duration(TimeSpan.FromSeconds(0.1)));
                anim.FillBehavior = FillBehavior.HoldEnd;

                scrollViewer1.BeginAnimation(
                    MyScrollViewer.MyHorizontalOffsetProperty,
                    anim,
                    HandoffBehavior.Compose);
            }
            else
            {
                scrollViewer1.setFastHorzontalOffset(toValue);
            }
        }

        internal void changeEtcState()
        {
            // Checks the tool button only when it is explicitly unchecked; an indeterminate (null)
            // state is left unchanged.
            if (rdoFuncTool.IsChecked == false)
                rdoFuncTool.IsChecked = true;
        }

        private void btnF6_Click(object sender, RoutedEventArgs e)
        {
            // Raises ClickedF6Max only; the handler list is null-checked first, so with no
            // subscriber the click does nothing.
            if (ClickedF6Max != null)
            {
                ClickedF6Max();
            }
        }
    }
}

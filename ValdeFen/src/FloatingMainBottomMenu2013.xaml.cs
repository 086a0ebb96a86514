/*
 * A WPF bottom toolbar for the pen and ink window that changes which tool buttons are shown,
 * enabled and checked to match the main window's board mode (WINDOWS, BOARD or PRESENTATION), and
 * starts storyboards from its own resources to slide and open its panels. The MyBoardMode setter
 * drives most of the work: it sets up the controls for the mode, starts the mode storyboard,
 * passes the mode to the right-hand menu kept in a static field, and then resets Margin. The
 * overridden Margin setter adds offsets that depend on screen state and on IsBottomAlign, which
 * TopAlign and BottomAlign toggle. changePenState reads the main palette brush type and checks the
 * matching pen or shape buttons both here and on the palette menu, while procSbPenNoSelect clears
 * those same selections. Storyboards are cached in static fields that every instance shares, and
 * some actions repeat a check after a 100 ms DispatcherTimer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32;
using System.IO;
using PenTouchCommon;
using PenTouch = ValdeFen;

namespace ValdeFen
{
    using System;
    

    public partial class FloatingMainBottomMenu2013 : UserControl
    {
        /// <summary>
        /// Raised with no arguments by btnF6Act_Click; a click with no handler attached does
        /// nothing.
        /// </summary>
        public event ClickedF6Handler ClickedF6;
        public delegate void ClickedF6Handler();

        /// <summary>
        /// Raised with no arguments by btnF6Max_Click; a click with no handler attached does
        /// nothing.
        /// </summary>
        public event ClickedF6MaxHandler ClickedF6Max;
        public delegate void ClickedF6MaxHandler();

        /// <summary>
        /// Static, so it is shared by every instance. It is filled the first time MyBoardMode is
        /// set, from the main window's mainRightMenu2013, and after that it receives each board
        /// mode change.
        /// </summary>
        private static FloatingMainRightMenu2013 friend = null;
        /// <summary>
        /// Backing field for MyBoardMode. It keeps the enum's default value until the setter first
        /// runs, and the setter compares against it before overwriting it.
        /// </summary>
        private MYBOARD_MODE mMyBoardMode;

        /// <summary>
        /// The three mode storyboards are looked up in this control's Resources on first use in
        /// MyBoardMode and then reused. Because the fields are static, the first lookup serves
        /// every instance.
        /// </summary>
        private static Storyboard myStoryboard1;
        private static Storyboard myStoryboard2;
        private static Storyboard myStoryboard3;
        /// <summary>
        /// Scratch slot for whichever panel storyboard was started last. Many methods overwrite it,
        /// so it never holds a lasting value.
        /// </summary>
        private static Storyboard myStoryboardTmp;
        private FrameworkElement implementationRoot;
        /// <summary>
        /// Guards UserControl_Loaded so its setup runs only once, because WPF can raise Loaded
        /// again each time the control re-enters the visual tree.
        /// </summary>
        private bool IsLoadOneTime;
        
        /// <summary>
        /// Hides FrameworkElement.Margin with 'new'. Only assignments made through this type get
        /// the adjustments below; an assignment through a base-type reference sets the raw margin.
        /// </summary>
        public new Thickness Margin
        {
            set
            {
                // Thickness is a struct, so edits to this local copy take effect only when it is
                // assigned to base.Margin at the end.
                Thickness thicknessMargin = value;
                // In UD mode the registry value UDMarginTop200Range is added to the bottom edge
                // when the bar is bottom-aligned, and to the top edge otherwise.
                if (PowerInkWindow.Instance.isUD)
                {
                    if (IsBottomAlign)
                    {
                        thicknessMargin.Bottom += PenTouch.RegiHelperSrc.Instance.UDMarginTop200Range;
                    }
                    else
                        thicknessMargin.Top += PenTouch.RegiHelperSrc.Instance.UDMarginTop200Range;


                }
                else 
                    if (PowerInkWindow.Instance.isSemiUD)
                    {
                        // In semi-UD mode 19 is added to the aligned edge. In resize mode the
                        // bottom is replaced, not added to, so the incoming Bottom value is
                        // discarded.
                        if (IsBottomAlign)
                        {
                            if (PenTouchCommon.RegHelperCom.isResizeMode)
                            {
                                // The result is the bottom of the working-line rectangle plus 19,
                                // whatever bottom value the caller passed in.
                                thicknessMargin.Bottom = PenTouchCommon.RegHelperCom.getMarginByWorkingLineRect.Bottom +19 ;
                            }
                            else
                            {
                                thicknessMargin.Bottom += 19;
                            }
                        }
                        else
                            thicknessMargin.Top += 19;


                    }
                    else if (PowerInkWindow.CWidth() < (1280 * PowerInkWindow.ratioX))
                    {
                        // When the window is narrower than 1280*ratioX, the aligned edge shrinks
                        // linearly, reaching 15 at 1024*ratioX. Example with ratioX=1 and width
                        // 1152: 15*(1280-1152)/(1280-1024) = 15*128/256 = 7.5 is subtracted.
                        // Widths below 1024*ratioX subtract more than 15.
                        if (IsBottomAlign)
                            thicknessMargin.Bottom -= (double)15 * (((1280 * PowerInkWindow.ratioX) - (PowerInkWindow.CWidth()))) / ((1280 * PowerInkWindow.ratioX) - (1024 * PowerInkWindow.ratioX));
                        else
                            thicknessMargin.Top -= (double)15 * (((1280 * PowerInkWindow.ratioX) - (PowerInkWindow.CWidth()))) / ((1280 * PowerInkWindow.ratioX) - (1024 * PowerInkWindow.ratioX));
                    }


                    // This assignment comes after the whole if/else chain, so it runs in every
                    // case. When no condition matches, the value passes through unchanged.
                    base.Margin = thicknessMargin;

            }


            // Returns the already-adjusted margin. Reading Margin and assigning it back therefore
            // applies the offsets a second time.
            get
            {
                return base.Margin;
            }

        }
        
        /// <summary>
        /// Assigning a mode reconfigures the toolbar for that mode, syncs the right-hand menu, and
        /// re-applies the margin while the bar is visible. Even when the value equals the current
        /// mode, most of the setup still runs.
        /// </summary>
        public MYBOARD_MODE MyBoardMode
        {
            set
            {
                
                // Each case sets visibility, enabled state and effects first, and then decides
                // which selection state and storyboard to restore.
                switch (value)
                {
                    // In WINDOWS mode, the drawing-only controls are hidden, and eraser and select
                    // are disabled and shown in grayscale.
                    case MYBOARD_MODE.WINDOWS:
                        chkEffectGrayscale.Visibility = Visibility.Hidden;
                        chkEffectInvert.Visibility = Visibility.Hidden;
                        chkMultiTouch.Visibility = Visibility.Hidden;
                        btnUndo.Visibility = Visibility.Hidden;
                        btnRedo.Visibility = Visibility.Hidden;
                        dividing_line_04.Visibility = Visibility.Hidden;
                        
                        // mMyBoardMode still holds the previous mode at this point, because it is
                        // updated only after the switch. sbModeWindows therefore replays only on
                        // an actual change into WINDOWS.
                        if (value != mMyBoardMode)
                        {
                            if (myStoryboard2 == null)
                            {
                                myStoryboard2 = (Storyboard)this.Resources["sbModeWindows"];
                            }

                            myStoryboard2.Begin(this);
                        }

                        // When the eraser was checked, sbLeft01 plays; rdoFuncDocument_Click uses
                        // the same storyboard.
                        if (rdoFuncEraser.IsChecked == true)
                        {

                            myStoryboardTmp = (Storyboard)this.Resources["sbLeft01"];
                            myStoryboardTmp.Begin(this);
                        }

                        rdoFuncEraser.IsEnabled = false;
                        rdoFuncSelect.IsEnabled = false;
                        rdoFuncEraser.Effect = PowerInkWindow.dsGrayScaleEffect0;
                        rdoFuncSelect.Effect = PowerInkWindow.dsGrayScaleEffect0;
                        btnFuncMagnify.Visibility = Visibility.Visible;
                        btnFuncScreenNavi.Visibility = Visibility.Hidden;



                        // All function selections are cleared unless a cut/paste session is
                        // continuing with Tool checked. They are cleared if CutPasteOneEver is
                        // false, if the previous mode was PRESENTATION and the continue answer is
                        // None, if the previous mode was WINDOWS and the answer is not OK, or if
                        // Tool is unchecked. Otherwise only the three pen buttons are cleared and
                        // Tool stays selected.
                        if (!PowerInkWindow.CutPasteOneEver
                            || (PowerInkWindow.Instance.oldMode == MYBOARD_MODE.PRESENTATION && PowerInkWindow.Instance.resultQ_Cut_Continue == MessageBoxResult.None)
                            || (PowerInkWindow.Instance.oldMode == MYBOARD_MODE.WINDOWS && PowerInkWindow.Instance.resultQ_Cut_Continue != MessageBoxResult.OK)
                            || rdoFuncTool.IsChecked == false)
                        {
                            // Resets the flag so that a later mode switch does not treat cut/paste
                            // as still continuing.
                            PowerInkWindow.CutPasteOneEver = false;

                            // With true, this clears every pen, thickness, color and shape button
                            // here and on the palette, and starts sbPenNoSelect. sbPenNoSelectEdit
                            // is started after it, so it is the last storyboard to begin.
                            procSbPenNoSelect(true);
                            rdoFuncDocument.IsChecked = false;
                            rdoFuncLineType.IsChecked = false;
                            rdoFuncBackgroundBoard.IsChecked = false;
                            rdoFuncTool.IsChecked = false;
                            rdoFuncEraser.IsChecked = false;
                            // The eraser is half transparent in WINDOWS mode; BOARD and
                            // PRESENTATION set its opacity back to 1.
                            rdoFuncEraser.Opacity = 0.5;
                            
                            myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                            rdoFuncPenNormal.IsChecked = false;
                            rdoFuncPenPressure.IsChecked = false;
                            rdoFuncPenHighlight.IsChecked = false;
                            rdoFuncTool.IsChecked = false;


                            myStoryboardTmp.Begin(this);
                        }
                        else
                        {
                            // Cut/paste continuing with Tool checked: only the pen type buttons
                            // are cleared, and the tool selection is kept.
                            rdoFuncPenNormal.IsChecked = false;
                            rdoFuncPenPressure.IsChecked = false;
                            rdoFuncPenHighlight.IsChecked = false;
                        }
                        break;
                    // In BOARD mode every drawing control is shown and enabled, and screen
                    // navigation replaces the magnifier.
                    case MYBOARD_MODE.BOARD:

                        chkEffectGrayscale.Visibility = Visibility.Visible;
                        chkEffectInvert.Visibility = Visibility.Visible;
                        rdoFuncEraser.Opacity = 1;

                        chkMultiTouch.Visibility = Visibility.Visible;
                        btnUndo.Visibility = Visibility.Visible;
                        btnRedo.Visibility = Visibility.Visible;
                        dividing_line_04.Visibility = Visibility.Visible;

                        rdoFuncEraser.IsEnabled = true;
                        rdoFuncSelect.IsEnabled = true;
                        rdoFuncEraser.Effect = null;
                        rdoFuncSelect.Effect = null;
                        btnFuncMagnify.Visibility = Visibility.Hidden;
                        btnFuncScreenNavi.Visibility = Visibility.Visible;
                        // Outside resize mode the margin is reset to zero through the overridden
                        // setter, which may still add UD, semi-UD or width offsets.
                        if (!PenTouchCommon.RegHelperCom.isResizeMode)
                        {
                            Margin = new Thickness(0);
                        }

                    // While loading is not complete and Cmd.CmdOpen is empty, the board radio
                    // becomes three-state, the logo is hidden, previous-page is disabled, and
                    // sbModeBoard is not played.
                    if (PenTouchCommon.Cmd.CmdOpen == "" && (!PowerInkWindow.isLoadCompleted))
                    {
                        rdoModeBoard.IsThreeState = true;
                        logo.Visibility = System.Windows.Visibility.Hidden;
                        btnPagePre.IsEnabled = false;
                    }
                    else
                    {


                        if (myStoryboard1 == null)
                        {
                            myStoryboard1 = (Storyboard)this.Resources["sbModeBoard"];
                        }

                        myStoryboard1.Begin(this);
                    }

                        // If line type was selected, pen state is re-derived and the line type
                        // panel (sbLeft05) is shown again.
                        if (rdoFuncLineType.IsChecked == true)
                        {

                            changePenState(false);

                            myStoryboardTmp = (Storyboard)this.Resources["sbLeft05"];
                            myStoryboardTmp.Begin(this);
                        }
                        else
                        {
                            // This break leaves the switch and skips changePenState, so an
                            // incoming Tool selection is kept. The friend sync and margin code
                            // after the switch still run.
                            if (PowerInkWindow.Instance.oldMode != value && rdoFuncTool.IsChecked == true)
                                break;

                            changePenState(false);
                        }
                        break;
                    // PRESENTATION mode hides the color effect checkboxes but keeps undo, redo,
                    // eraser and select, and shows the magnifier.
                    case MYBOARD_MODE.PRESENTATION:
                        if (!PenTouchCommon.RegHelperCom.isResizeMode)
                        {
                            Margin = new Thickness(0);
                        }
                        chkEffectGrayscale.Visibility = Visibility.Hidden;
                        chkEffectInvert.Visibility = Visibility.Hidden;
                        rdoFuncEraser.Opacity = 1;
                        chkMultiTouch.Visibility = Visibility.Visible;
                        btnUndo.Visibility = Visibility.Visible;
                        btnRedo.Visibility = Visibility.Visible;
                        dividing_line_04.Visibility = Visibility.Visible;
                        rdoFuncEraser.IsEnabled = true;
                        rdoFuncSelect.IsEnabled = true;
                        rdoFuncEraser.Effect = null;
                        rdoFuncSelect.Effect = null;
                        btnFuncMagnify.Visibility = Visibility.Visible;
                        btnFuncScreenNavi.Visibility = Visibility.Hidden;


                        // When arriving from another mode with Tool checked during cut/paste, both
                        // the storyboard and changePenState are skipped, so the tool selection
                        // survives the switch.
                        if (PowerInkWindow.Instance.oldMode != value
                           && rdoFuncTool.IsChecked == true && PowerInkWindow.CutPasteOneEver)
                        {
                            
                            //nothing
                        }
                        else
                        {
                            if (myStoryboard3 == null)
                            {
                                myStoryboard3 = (Storyboard)this.Resources["sbModePresentation"];
                            }

                            myStoryboard3.Begin(this);
                            changePenState(false);
                        }

                        break;

                    // An unknown mode throws before mMyBoardMode or the right-hand menu are
                    // updated.
                    default:
                        throw new NotImplementedException();
                }

                // On the first call the right-hand menu is fetched through
                // Application.Current.MainWindow, and the explicit cast throws if that window is
                // not a PowerInkWindow. The new mode is pushed to it right away.
                if (friend == null)
                {
                    PowerInkWindow mainWindow = (PowerInkWindow)System.Windows.Application.Current.MainWindow;
                    friend = mainWindow.mainRightMenu2013;

                    friend.SetBoardMode(value);

                }


                // MyBoardMode here reads the old value, so the right-hand menu is notified only on
                // a real change. On a first call that also changes the mode, it receives
                // SetBoardMode twice.
                if (MyBoardMode != value)
                {
                    mMyBoardMode = value;
                    friend.SetBoardMode(value);
                }
                else
                {
                    mMyBoardMode = value;
                }
                

                // The margin is re-applied only while the bar is visible. A hidden bar keeps its
                // previous margin until the next mode set or alignment change.
                if (this.Visibility == Visibility.Visible)
                {
                    if (mMyBoardMode == MYBOARD_MODE.WINDOWS)
                    {
                        // In WINDOWS mode the margin comes from the working-line rectangle with
                        // Left and Right zeroed, so only vertical offsets apply. On a second
                        // monitor it is zero.
                        Thickness thicknessPenaltiAdd;

                        if (PowerInkWindow.Instance.isNowSecondMonitor)
                        {
                            thicknessPenaltiAdd = new Thickness(0);
                        }
                        else
                        {
                            thicknessPenaltiAdd = PenTouchCommon.RegHelperCom.getMarginByWorkingLineRect;
                            thicknessPenaltiAdd.Left = 0;
                            thicknessPenaltiAdd.Right = 0;
                        }

                        // This goes through the overridden setter, which can add further UD,
                        // semi-UD or narrow-width offsets to the working-line value.
                        Margin = thicknessPenaltiAdd;
                    }
                    else
                    {
                        // In resize mode the current margin is left untouched for BOARD and
                        // PRESENTATION.
                        if (PenTouchCommon.RegHelperCom.isResizeMode)
                        {
                            
                        }
                        else
                        {
                            Margin = new Thickness(0, 0, 0, 0);
                        }
                    }
                }

            }
            get
            {
                return mMyBoardMode;

            }
        }
        
        /// <summary>
        /// Starts the sbOnLoaded storyboard from this control's resources and keeps it in the
        /// shared scratch slot.
        /// </summary>
        internal void procSbOnLoaded()
        {
            myStoryboardTmp = (Storyboard)this.Resources["sbOnLoaded"];
            myStoryboardTmp.Begin(this);
        }
        
        /// <summary>
        /// With bForce true, every pen, thickness, color and shape selection is cleared here and on
        /// the palette. Otherwise what gets cleared depends on the canvas editing mode and the main
        /// window's current mode.
        /// </summary>
        internal void procSbPenNoSelect(bool bForce = false)
        {
            if (bForce)
            {

                myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelect"];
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

                // The palette menu has its own set of shape buttons that mirror these, so both
                // sets are cleared to keep them consistent.
                FloatingPaletteMenu2013 palette = PowerInkWindow.Instance.paletteMenu2013;
                palette.rdoPenFree.IsChecked = false;
                palette.rdoPenDiagramRevision.IsChecked = false;
                palette.rdoPenEllipse.IsChecked = false;
                palette.rdoPenHorizontal.IsChecked = false;
                palette.rdoPenIndicate.IsChecked = false;
                palette.rdoPenPolygon.IsChecked = false;
                palette.rdoPenRectangle.IsChecked = false;
                palette.rdoPenRightAngleTriangle.IsChecked = false;
                palette.rdoPenStrait.IsChecked = false;
                palette.rdoPenTriangle.IsChecked = false;
                palette.rdoPenDottedLine.IsChecked = false;
                palette.rdoPenWave.IsChecked = false;

                

                // The storyboard starts only after all buttons are unchecked, so the animated
                // layout matches the cleared state.
                myStoryboardTmp.Begin(this);
            }
            else
            {
                // In Select editing mode the pen type buttons are cleared and sbPenNoSelectEdit
                // plays; the eraser is unchecked after the storyboard has started.
                if (PenTouch.RegiHelperSrc.Instance.CanvasEditingMode == InkCanvasEditingMode.Select)
                {
                    myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                    rdoFuncPenNormal.IsChecked = false;
                    rdoFuncPenPressure.IsChecked = false;
                    rdoFuncPenHighlight.IsChecked = false;
                    myStoryboardTmp.Begin(this);
                    rdoFuncEraser.IsChecked = false;
                }

                // This reads the main window's CurrentWindowMode rather than this control's
                // MyBoardMode, so the two may differ during a mode switch.
                if (PowerInkWindow.Instance.CurrentWindowMode == MYBOARD_MODE.WINDOWS)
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

                    FloatingPaletteMenu2013 palette = PowerInkWindow.Instance.paletteMenu2013;
                    palette.rdoPenFree.IsChecked = false;
                    palette.rdoPenDiagramRevision.IsChecked = false;
                    palette.rdoPenEllipse.IsChecked = false;
                    palette.rdoPenHorizontal.IsChecked = false;
                    palette.rdoPenIndicate.IsChecked = false;
                    palette.rdoPenPolygon.IsChecked = false;
                    palette.rdoPenRectangle.IsChecked = false;
                    palette.rdoPenRightAngleTriangle.IsChecked = false;
                    palette.rdoPenStrait.IsChecked = false;
                    palette.rdoPenTriangle.IsChecked = false;
                    palette.rdoPenDottedLine.IsChecked = false;
                    palette.rdoPenWave.IsChecked = false;
                }
                

                

            }



        }

        /// <summary>
        /// Mirrors the main palette's brush type onto this toolbar and the palette menu. It does
        /// nothing when there is no main window instance or when the canvas is not in an ink
        /// editing mode.
        /// </summary>
        internal void changePenState(bool bForce = false)
        {
            if (PowerInkWindow.Instance != null)
            {
                // Passing bForce as true bypasses this load-complete guard.
                if (!bForce && !PowerInkWindow.isLoadCompleted) // 펜라이트를 사용하는경우 로드 코드가 실행되기 전에 이전 모드인 wondows로 펜 설정을 자동으로 변경하게 됨. 따라가 initComplete에서 호출되는 명령에 의해 해당 함수가 한번더 우연히 실행되는것을 피하기 위해 구현
                {
                    return;
                }
                // In Ink or InkAndGesture mode only; in eraser or select modes the pen buttons are
                // left as they are.
                if (PowerInkWindow.Instance.canvas.EditingMode == InkCanvasEditingMode.Ink
                    || PowerInkWindow.Instance.canvas.EditingMode == InkCanvasEditingMode.InkAndGesture )
                {

                    // The three freehand types each map to a dedicated helper. Every other type is
                    // treated as a line or shape tool.
                    switch (PowerInkWindow.MainPaletteBrushType)
                    {
                        case MyBrushTypes.pen_Solid:
                            changeStateAndStroyboard1();
                            break;
                        case MyBrushTypes.pen_Pressure:
                            changeStateAndStroyboard2();
                            break;
                        case MyBrushTypes.pen_Transparent:
                            changeStateAndStroyboard3();
                            break;
                        default:

                            // Checking line type first raises rdoFuncLineType_Checked if it was
                            // unchecked, which sets PenTypeBtnActivate and starts sbLeft05.
                            rdoFuncLineType.IsChecked = true;// palette가 선형 그리기 상태일때

                            FloatingPaletteMenu2013 palette = PowerInkWindow.Instance.paletteMenu2013;
                            switch (PowerInkWindow.MainPaletteBrushType)
                            {
                                case MyBrushTypes.hori_Rectangle:
                                    rdoPenRectangle.IsChecked = true;
                                    palette.rdoPenRectangle.IsChecked = true;
                                    break;

                                case MyBrushTypes.hori_Ellipse:
                                    rdoPenEllipse.IsChecked = true;
                                    palette.rdoPenEllipse.IsChecked = true;
                                    break;

                                case MyBrushTypes.hori_Indicate:
                                    rdoPenIndicate.IsChecked = true;
                                    palette.rdoPenIndicate.IsChecked = true;
                                    break;

                                // Filled and unfilled horizontal brushes share one button on each
                                // menu.
                                case MyBrushTypes.hori_HorizontalFill:
                                case MyBrushTypes.hori_Horizontal:
                                    rdoPenHorizontal.IsChecked = true;
                                    palette.rdoPenHorizontal.IsChecked = true;
                                    break;

                                case MyBrushTypes.hori_Line:
                                    rdoPenStrait.IsChecked = true;
                                    palette.rdoPenStrait.IsChecked = true;
                                    break;

                                case MyBrushTypes.hori_Wave:
                                    rdoPenWave.IsChecked = true;
                                    palette.rdoPenWave.IsChecked = true;
                                    break;

                                case MyBrushTypes.hori_Triangle:
                                    rdoPenTriangle.IsChecked = true;
                                    palette.rdoPenTriangle.IsChecked = true;
                                    break;

                                case MyBrushTypes.hori_RightAngleTriangle:
                                    rdoPenRightAngleTriangle.IsChecked = true;
                                    palette.rdoPenRightAngleTriangle.IsChecked = true;
                                    break;

                                case MyBrushTypes.hori_Polygon:
                                    rdoPenPolygon.IsChecked = true;
                                    palette.rdoPenPolygon.IsChecked = true;
                                    break;

                                case MyBrushTypes.hori_Pen_1pt:
                                    rdoPenDiagramRevision.IsChecked = true;
                                    palette.rdoPenDiagramRevision.IsChecked = true;
                                    break;

                                // pen_Circle is routed to the dotted-line button here, despite its
                                // pen_ prefix.
                                case MyBrushTypes.pen_Circle://원형 점선 그리기
                                    rdoPenDottedLine.IsChecked = true;
                                    palette.rdoPenDottedLine.IsChecked = true;
                                    break;
                                // An unmapped brush type throws after line type has already been
                                // checked.
                                default:
                                    throw new NotImplementedException();
                            }

                            break;
                    }

                }
            }


        }

        /// <summary>
        /// Exposed through the DrawingAttributes property. Only its Color is changed here, by the
        /// color picker handler.
        /// </summary>
        DrawingAttributes m_drawingAttr = new DrawingAttributes();


        /// <summary>
        /// Starts true. TopAlign sets it to false and BottomAlign sets it to true, and the Margin
        /// setter reads it to choose which edge receives the offsets.
        /// </summary>
        bool IsBottomAlign = true;

        /// <summary>
        /// Starts with an empty handler so raising the event never hits null, unless that handler
        /// is removed.
        /// </summary>
        public event EventFirstViewHandler EventFirstView = () => { };
        public delegate void EventFirstViewHandler();

        #region Constructor
        /// <summary>
        /// Only SBMODE builds the control. Other product modes skip InitializeComponent, so the
        /// XAML content and named elements are not created and no handlers are attached.
        /// </summary>
        public FloatingMainBottomMenu2013()
        {
            if (PenTouch.RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.SBMODE)
            {
                this.InitializeComponent();
            
                this.implementationRoot = this;
            
                // This local variable shadows the static myStoryboard1, so the static cache stays
                // null and MyBoardMode later looks up its own.
                Storyboard myStoryboard1;
                switch (PenTouchCommon.Cmd.firstBoardMode)
                {
                    case MYBOARD_MODE.WINDOWS:
                        myStoryboard1 = (Storyboard)this.Resources["sbModeWindows"];
                        break;
                    case MYBOARD_MODE.BOARD:
                        myStoryboard1 = (Storyboard)this.Resources["sbModeBoard"];
                        break;
                    case MYBOARD_MODE.PRESENTATION:
                        myStoryboard1 = (Storyboard)this.Resources["sbModePresentation"];
                        break;
                    default:
                        throw new NotImplementedException();
                }

                // Indexing Resources with a missing key yields null, and casting null to
                // Storyboard stays null, so this check also covers an absent resource.
                if (myStoryboard1 != null)
                {
                    myStoryboard1.Begin(this);
                }


                // Hooks the tooltip forwarding handlers onto every reachable element under
                // LayoutRoot.
                UseTooltipEvent(this.LayoutRoot);

                this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(FloatingMainBottomMenu2013_IsVisibleChanged);
                // Unchecking line type clears the registry flag that rdoFuncLineType_Checked sets.
                rdoFuncLineType.Unchecked += new RoutedEventHandler(rdoFuncLineType_Unchecked);
            }
        }

        /// <summary>
        /// When the bar becomes visible, pen state is re-derived outside WINDOWS mode while no
        /// capture is running. The line type panel is then shown right away, or the check is
        /// repeated after 100 ms.
        /// </summary>
        private void FloatingMainBottomMenu2013_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                PowerInkWindow powerInkWindow = PowerInkWindow.Instance;



                if (powerInkWindow != null)
                {
                    if (powerInkWindow.CurrentWindowMode != MYBOARD_MODE.WINDOWS && !powerInkWindow.bCapture)
                    {
                        changePenState();                        
                    }

                    if (rdoFuncLineType.IsChecked == true)//---Line Type
                    {
                        myStoryboardTmp = (Storyboard)this.Resources["sbLeft05"];
                        myStoryboardTmp.Begin(this);
                    }
                    else
                    {
                        // A new timer is created on each show. Its tick handler stops it, so it
                        // fires once.
                        DispatcherTimer tmpTimer = new DispatcherTimer();
                        tmpTimer.Tick += new EventHandler(tmpTimer_Tick);
                        tmpTimer.Interval = TimeSpan.FromMilliseconds(100);
                        tmpTimer.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Delayed re-check: after 100 ms, if line type has become checked, sbLeft05 plays so the
        /// line type panel is open.
        /// </summary>
        private void tmpTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer dt = sender as DispatcherTimer;
            dt.Stop();
            dt = null;

            if (rdoFuncLineType.IsChecked == true)//---Line Type
            {
                myStoryboardTmp = (Storyboard)this.Resources["sbLeft05"];
                myStoryboardTmp.Begin(this);
            }
        }
        #endregion

        public event EventHandler TooltipStart;
        public event EventHandler TooltipEnd;

        /// <summary>
        /// Forwards tooltip opening from any hooked child as TooltipStart, with this control as the
        /// sender.
        /// </summary>
        private void radioButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            if (TooltipStart != null)
            {
                TooltipStart(this, e);
            }
        }

        /// <summary>
        /// Forwards tooltip closing from any hooked child as TooltipEnd, with this control as the
        /// sender.
        /// </summary>
        private void radioButton_ToolTipClosing(object sender, ToolTipEventArgs e)
        {
            if (TooltipEnd != null)
            {
                TooltipEnd(this, e);
            }
        }

        /// <summary>
        /// Walks the element tree depth-first, attaching both tooltip handlers to each
        /// FrameworkElement. It descends into Panels, and into UserControls or Expanders whose
        /// Content is a Grid. Children of other content hosts, such as a Border, are not visited.
        /// </summary>
        private void UseTooltipEvent(Panel pnl)
        {
            foreach (UIElement pload in pnl.Children)
            {
                if (pload is FrameworkElement)
                {
                    ((FrameworkElement)pload).ToolTipClosing += new ToolTipEventHandler(radioButton_ToolTipClosing);
                    ((FrameworkElement)pload).ToolTipOpening += new ToolTipEventHandler(radioButton_ToolTipOpening);
                }
                // A Panel has already received the handlers above, because it is itself a
                // FrameworkElement.
                if (pload is Panel)
                {
                    UseTooltipEvent((Panel)pload);
                }
                else if (pload is UserControl)
                {
                    if (((UserControl)pload).Content is Grid)
                    {
                        UseTooltipEvent((Grid)((UserControl)pload).Content);
                    }
                }
                else if (pload is Expander)
                {
                    if (((Expander)pload).Content is Grid)
                    {
                        UseTooltipEvent((Grid)((Expander)pload).Content);
                        
                    }
                }
            }
        }
        private void radioButton1_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
        }
        private void radioButton1_DragOver(object sender, System.Windows.DragEventArgs e)
        {
        }

        /// <summary>
        /// On a file drop, switches to BOARD mode first (skipping capture), then imports the files
        /// as documents. If the import succeeds and the mode is still not BOARD, it switches again.
        /// </summary>
        private void radioButton1_Drop(object sender, System.Windows.DragEventArgs e)
        {
            bool bDo = false;
            String[] files = (String[])e.Data.GetData(System.Windows.DataFormats.FileDrop);
            if (files.Length > 0)
            {
                if (PowerInkWindow.Instance.CurrentWindowMode != MYBOARD_MODE.BOARD)
                {
                    PowerInkWindow.Instance.ToBeWindowMode = MYBOARD_MODE.BOARD;
                    PowerInkWindow.Instance.bSkipCapture = true;
                    PowerInkWindow.Instance.cmdbGotoMode_Executed(null, null);
                }

                bDo = PowerInkWindow.Instance.pageExplorer.ImportDocFile(files, true);


            }

            // A second switch for the case where the import reports success while the window is
            // still not in BOARD mode.
            if (bDo && PowerInkWindow.Instance.CurrentWindowMode != MYBOARD_MODE.BOARD)
            {
                PowerInkWindow.Instance.ToBeWindowMode = MYBOARD_MODE.BOARD;
                PowerInkWindow.Instance.bSkipCapture = true;
                PowerInkWindow.Instance.cmdbGotoMode_Executed(null, null);
            }
        }

        /// <summary>
        /// When CNativeWIN32.isWindows8 is true, every drag is accepted whatever it carries.
        /// Otherwise only file drops are allowed.
        /// </summary>
        private void radioButton2_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            if (CNativeWIN32.isWindows8)
            {
                e.Effects = DragDropEffects.All;
            }
            else
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {
                e.Effects = DragDropEffects.All;
            }
            else
            {
                e.Effects = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Only the first dropped file is passed to OpenOfficeProxy; any other files are ignored.
        /// </summary>
        private void radioButton2_Drop(object sender, System.Windows.DragEventArgs e)
        {
            String[] files = (String[])e.Data.GetData(System.Windows.DataFormats.FileDrop);
            if (files != null && files.Length > 0)
            {
                PowerInkWindow.Instance.OpenOfficeProxy(files[0]);
            }
        }

        /// <summary>
        /// Routes through the MyBoardMode setter, so all of its side effects run, including the
        /// right-hand menu sync and the margin reset.
        /// </summary>
        internal void SetBoardMode(MYBOARD_MODE mode)
        {
            MyBoardMode = mode;
            
        }

        /// <summary>
        /// One-time setup in SBMODE: hides features the OS lacks, applies the configured bar
        /// position, fixes the height, and restores the toolbar or pen state.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!IsLoadOneTime && PenTouch.RegiHelperSrc.ProductMode == PenTouchCommon.RegHelperCom.enumProductMode.SBMODE)
            {
                IsLoadOneTime = true;

                OperatingSystem os = Environment.OSVersion;
                Version version = os.Version;

                // On Windows before NT 6.0 the diagram revision pen button is hidden.
                if (version.Major < 6)
                {
                    rdoPenDiagramRevision.Visibility = Visibility.Hidden;
                }

                // A ProgramMainArray of "Left", "Right" or "Center" collapses this bottom bar,
                // "Top" moves it to the top, and any other value keeps it at the bottom.
                string programMainArray = PenTouch.RegiHelperSrc.Instance.ProgramMainArray;
                if (programMainArray == "Left" || programMainArray == "Right" || programMainArray == "Center")
                {
                    this.Visibility = System.Windows.Visibility.Collapsed;
                }
                else if (programMainArray == "Top")
                {
                    TopAlign();
                }

                
                // The height is fixed at 77 after the alignment choice, whatever the XAML
                // specified.
                this.Height = 77;
                PowerInkWindow pInkWin = PowerInkWindow.Instance;
                if (pInkWin != null)
                {
                    // In WINDOWS mode with auto-hide, the wing toolbars close. Outside WINDOWS
                    // mode, with no capture running, pen state is re-derived instead.
                    if (pInkWin.CurrentWindowMode == MYBOARD_MODE.WINDOWS
                        && PenTouch.RegiHelperSrc.Instance.IsMainMenuAutoHide)
                    {
                        Storyboard storyboard = (Storyboard)this.Resources["sbToolbarsClose"];
                        storyboard.Begin(this);
                    }
                    else if (pInkWin.CurrentWindowMode != MYBOARD_MODE.WINDOWS && !pInkWin.bCapture)
                    {
                        changePenState();                        
                    }
                }

            }
        }

        /// <summary>
        /// With auto-hide on, closes the wing toolbars if they are open and clears the open flag.
        /// chkFunctionOpen.IsThreeState serves as that flag here.
        /// </summary>
        internal void checkHidePanel()
        {
            if (PenTouch.RegiHelperSrc.Instance.IsMainMenuAutoHide)
            {
                if (chkFunctionOpen.IsThreeState)
                {
                    sbWingOff();
                }

                // UpdateLayout forces a synchronous layout pass so the cleared state is measured
                // right away.
                chkFunctionOpen.IsThreeState = false;
                this.UpdateLayout();

            }
        }

        /// <summary>
        /// Starts sbToolbarsClose, which closes the wing toolbars.
        /// </summary>
        public void sbWingOff()
        {
            Storyboard sbLayer = (Storyboard)this.Resources["sbToolbarsClose"];
            sbLayer.Begin(this);
        }

        /// <summary>
        /// Starts sbToolbarsOpen, which opens the wing toolbars.
        /// </summary>
        public void sbWingOn()
        {
            Storyboard sbLayer = (Storyboard)this.Resources["sbToolbarsOpen"];
            sbLayer.Begin(this);
        }

        private void chkHidePanel_Click(object sender, RoutedEventArgs e)
        {
            checkHidePanel();

        }

        /// <summary>
        /// Toggles the wing toolbars, using IsThreeState as the open flag. When WingToolbars is not
        /// visible, a click always opens them and sets the flag, whatever its value was.
        /// </summary>
        private void chkFunctionOpen_Click(object sender, RoutedEventArgs e)
        {
            if (WingToolbars.IsVisible)
            {
                if (chkFunctionOpen.IsThreeState)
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
            else
            {
                chkFunctionOpen.IsThreeState = true;
                sbWingOn();
            }
        }

        /// <summary>
        /// Gets the ToolBar's DrawingAttributes
        /// </summary>
        public DrawingAttributes DrawingAttributes
        {
            get { return m_drawingAttr; }
        }

        /// <summary>
        /// Removes the hook when a main window handle exists, sets ShutdownMode so that closing the
        /// main window ends the application, then closes it. InvalidOperationException and
        /// NullReferenceException from the close are ignored.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (PowerInkWindow.Instance.mainWindowPtr != IntPtr.Zero)
            {
                PowerInkWindow.Instance.RemoveHookProcedure();
            }
            if (!Environment.HasShutdownStarted)
            {
                System.Windows.Application.Current.ShutdownMode = ShutdownMode.OnMainWindowClose;
            }
            try
            {
                System.Windows.Application.Current.MainWindow.Close();
            }
            catch (InvalidOperationException)
            {
            }
            catch (NullReferenceException)
            {
            }

        }

        /// <summary>
        /// Stores the picked color in the toolbar's attributes and sends it through PenColorCmd,
        /// with this control as the command target.
        /// </summary>
        private void customColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            m_drawingAttr.Color = e.NewValue;
            Commands.PenColorCmd.Execute(e.NewValue, this);
        }

        /// <summary>
        /// Records position value 2 even when there is no main window. The bar only moves if it is
        /// currently bottom-aligned, so calling this twice does nothing the second time.
        /// </summary>
        public void TopAlign()
        {
            PenTouch.RegiHelperSrc.ProgramMainArray_instance = 2;

            if (PowerInkWindow.Instance == null)
            {
                return;
            }

            if (this.VerticalAlignment == VerticalAlignment.Bottom)
            {
                // Set before any Margin assignment below, so the overridden setter adds its
                // offsets to the Top edge.
                IsBottomAlign = false; 

                if (PenTouch.RegiHelperSrc.Instance.UseTooltipInfo)
                {
                    // Once the bar is at the top, the same button moves it down, so it gets the
                    // "Hotkey.movedown" text.
                    string strTooltip = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("Hotkey.movedown");
                    btnTopAlign.ToolTip = strTooltip;
                }


                // Scales and animations now anchor at the top center.
                this.RenderTransformOrigin = new Point(0.5, 0);
                Storyboard myStoryboard1 = (Storyboard)this.Resources["sbTopAlign"];
                myStoryboard1.Begin(this);
                
                // Same margin rule as the end of the MyBoardMode setter: the working-line offset
                // in WINDOWS mode, zero otherwise.
                if (MyBoardMode == MYBOARD_MODE.WINDOWS)
                {
                    Thickness thicknessPenaltiAdd;

                    if (PowerInkWindow.Instance.isNowSecondMonitor)
                    {
                        thicknessPenaltiAdd = new Thickness(0);
                    }
                    else
                    {
                        thicknessPenaltiAdd = PenTouchCommon.RegHelperCom.getMarginByWorkingLineRect;
                        thicknessPenaltiAdd.Left = 0;
                        thicknessPenaltiAdd.Right = 0;
                    }

                    Margin = thicknessPenaltiAdd;



                }
                else
                {
                    Margin = new Thickness(0, 0, 0, 0);
                }


            }
        }
        
        /// <summary>
        /// Mirror of TopAlign: records position value 3 and acts only when the bar is currently
        /// top-aligned.
        /// </summary>
        public void BottomAlign()
        {
            PenTouch.RegiHelperSrc.ProgramMainArray_instance = 3;

            if (PowerInkWindow.Instance == null)
            {
                return;
            }
            if (this.VerticalAlignment == VerticalAlignment.Top)
            {
                // Set before the Margin assignments so the overridden setter targets the Bottom
                // edge again.
                IsBottomAlign = true;

                if (PenTouch.RegiHelperSrc.Instance.UseTooltipInfo)
                {
                    string strTooltip = (string)Localization.LocalizationManager.LocalizationProvider.GetValue("Hotkey.moveup");
                    btnTopAlign.ToolTip = strTooltip;
                }

                // Animations anchor at the bottom center, matching the bottom edge.
                this.RenderTransformOrigin = new Point(0.5, 1);
                Storyboard myStoryboard1 = (Storyboard)this.Resources["sbBottomAlign"];
                myStoryboard1.Begin(this);


                if (MyBoardMode == MYBOARD_MODE.WINDOWS)
                {
                    Thickness thicknessPenaltiAdd;

                    if (PowerInkWindow.Instance.isNowSecondMonitor)
                    {
                        thicknessPenaltiAdd = new Thickness(0);
                    }
                    else
                    {
                        thicknessPenaltiAdd = PenTouchCommon.RegHelperCom.getMarginByWorkingLineRect;
                        thicknessPenaltiAdd.Left = 0;
                        thicknessPenaltiAdd.Right = 0;
                    }

                    Margin = thicknessPenaltiAdd;



                }
                else
                {
                    Margin = new Thickness(0, 0, 0, 0);
                }

            }
        }

        /// <summary>
        /// Chooses the direction from the current VerticalAlignment: a top bar moves down, and
        /// anything else moves to the top.
        /// </summary>
        private void btnTopAlign_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.VerticalAlignment == VerticalAlignment.Top)
            {
                this.BottomAlign();
            }
            else
            {
                this.TopAlign();
            }
        }

        private void btnRightAlign_Click(object sender, RoutedEventArgs e)
        {

        }

        #region Functions

        /// <summary>
        /// All three pen buttons call changePenState, which picks the checked button from
        /// MainPaletteBrushType, not from the button that was clicked.
        /// </summary>
        private void rdoFuncPenNormal_Click(object sender, RoutedEventArgs e)
        {
            this.changePenState();
            
        }

        private void rdoFuncPenPressure_Click(object sender, RoutedEventArgs e)
        {

            this.changePenState();
        }

        private void rdoFuncPenHighlight_Click(object sender, RoutedEventArgs e)
        {

            this.changePenState();
        }

        /// <summary>
        /// Selects free drawing with the normal pen, shows the sbLeft02 panel, unchecks line type,
        /// eraser and tool, and records pen_Solid as the latest brush.
        /// </summary>
        internal void changeStateAndStroyboard1()
        {
            rdoPenFree.IsChecked = true;
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft02"];
            rdoFuncPenNormal.IsChecked = true;
            myStoryboardTmp.Begin(this);
            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;
            rdoFuncTool.IsChecked = false;
            PowerInkWindow.Instance.latestBrushType = MyBrushTypes.pen_Solid;

        }

        /// <summary>
        /// Same as the solid variant, but for the pressure pen with sbLeft03, and it records
        /// pen_Pressure.
        /// </summary>
        internal void changeStateAndStroyboard2()
        {
            rdoPenFree.IsChecked = true;
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft03"];
            rdoFuncPenPressure.IsChecked = true;
            myStoryboardTmp.Begin(this);
            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;
            rdoFuncTool.IsChecked = false;
            PowerInkWindow.Instance.latestBrushType = MyBrushTypes.pen_Pressure;


        }

        /// <summary>
        /// Same as the solid variant, but for the highlighter with sbLeft04, and it records
        /// pen_Transparent.
        /// </summary>
        internal void changeStateAndStroyboard3()
        {
            rdoPenFree.IsChecked = true;
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft04"];
            rdoFuncPenHighlight.IsChecked = true;
            myStoryboardTmp.Begin(this);
            rdoFuncLineType.IsChecked = false;
            rdoFuncEraser.IsChecked = false;
            rdoFuncTool.IsChecked = false;
            PowerInkWindow.Instance.latestBrushType = MyBrushTypes.pen_Transparent;

        }



        private void btnSaveMode_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.btnSaveMode_Click(sender, e);
        }

        /// <summary>
        /// The InkAndGesture check is made before EraserCmd runs, because the command may change
        /// the editing mode. When it was InkAndGesture, the eraser is checked again after 100 ms.
        /// </summary>
        private void rdoFuncEraser_Checked(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.preSelectedStrokeAndObjectRemove();

            bool bEnabledEditMode = PowerInkWindow.Instance.canvas.EditingMode == InkCanvasEditingMode.InkAndGesture;

            
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft06"];
            myStoryboardTmp.Begin(this);
            


            // The "2" eraser command is skipped while an erase is already in progress, so the
            // handler does not start it again.
            if (!PowerInkWindow.Instance.isEraserProcess)
            {
                Commands.EraserCmd.Execute("2", null);
            }

            if (bEnabledEditMode)
            {
                DispatcherTimer tmpTimer = new DispatcherTimer();
                tmpTimer.Tick += new EventHandler(tmpEraserCheckTimer_Tick);
                tmpTimer.Interval = TimeSpan.FromMilliseconds(100);
                tmpTimer.Start();
            }

            rdoFuncEraser.IsChecked = true;
        }

        /// <summary>
        /// One-shot: the handler detaches and stops the timer. A DispatcherTimer ticks on its
        /// dispatcher's thread, so Invoke here runs the lambda synchronously.
        /// </summary>
        private void tmpEraserCheckTimer_Tick(object sender, EventArgs e)
        {
            DispatcherTimer dt = sender as DispatcherTimer;
            dt.Tick -= tmpEraserCheckTimer_Tick;
            dt.Stop();
            dt = null;

            Action dele = () =>
            {
                rdoFuncEraser.IsChecked = true;
            };
            this.Dispatcher.Invoke(dele);
        }

        /// <summary>
        /// Each function button shows its own side panel: document uses sbLeft01, background board
        /// uses sbLeft09, tool uses sbLeft11.
        /// </summary>
        private void rdoFuncDocument_Click(object sender, RoutedEventArgs e)
        {
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft01"];
            myStoryboardTmp.Begin(this);
        }

        private void rdoFuncBackgroundBoard_Checked(object sender, RoutedEventArgs e)
        {
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft09"];
            myStoryboardTmp.Begin(this);
        }

        private void rdoFuncTool_Checked(object sender, RoutedEventArgs e)
        {
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft11"];
            myStoryboardTmp.Begin(this);
        }

        /// <summary>
        /// Sets PenTypeBtnActivate, which rdoFuncLineType_Unchecked clears, and shows the line type
        /// panel.
        /// </summary>
        private void rdoFuncLineType_Checked(object sender, RoutedEventArgs e)
        {
            PenTouch.RegiHelperSrc.Instance.PenTypeBtnActivate = true;
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft05"];
            myStoryboardTmp.Begin(this);
        }

        /// <summary>
        /// Shows Copy only when exactly one existing file is dragged, and marks the event handled
        /// so other handlers do not override the effect.
        /// </summary>
        private void radioButton1_PreviewDragOver(object sender, DragEventArgs args)
        {
            // Only allow one single file
            if (this.IsSingleFile(args) != null)
            {
                args.Effects = DragDropEffects.Copy;
            }
            else
            {
                args.Effects = DragDropEffects.None;
            }
            args.Handled = true;
        }

        /// <summary>
        /// Despite its name, it returns the single file's path, or null when there is no file drop,
        /// more than one file, or a path that does not exist.
        /// </summary>
        private string IsSingleFile(DragEventArgs args)
        {
            // Check for files in the hovering data object.
            if (args.Data.GetDataPresent(DataFormats.FileDrop, true))
            {
                var fileNames = args.Data.GetData(DataFormats.FileDrop, true) as string[];
                // Check for a single existing file.
                if (fileNames.Length == 1 && File.Exists(fileNames[0]))
                {
                    // Yes, return file path
                        return fileNames[0];
                }
            }

            return null;
        }

        private void rdoFuncLineType_Unchecked(object sender, RoutedEventArgs e)
        {
            PenTouch.RegiHelperSrc.Instance.PenTypeBtnActivate = false;

        }


        #region 색상........
        /// <summary>
        /// Applies the picked color as the board background through the main window.
        /// </summary>
        private void BgBoardCmd_Parameter6(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            PowerInkWindow.Instance.ApplyCustomBgColor(e.NewValue);
        }


        #endregion


        /// <summary>
        /// Raises EventFirstView; the null check also covers the case where its initial empty
        /// handler has been removed.
        /// </summary>
        internal void invokeFirstView()
        {
            if (EventFirstView != null)
            {
                EventFirstView();
            }
        }

        /// <summary>
        /// Both color select and the rainbow background button flush all strokes through the main
        /// window, passing null for sender and arguments.
        /// </summary>
        private void rdoColorSelect_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.flushStrokesAll(null, null);
        }

        private void btnBGBoardRainbow_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.flushStrokesAll(null, null);
        }

        /// <summary>
        /// Also runs when the eraser is clicked while it is already checked, a case in which
        /// rdoFuncEraser_Checked does not fire again.
        /// </summary>
        private void rdoFuncEraser_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.preSelectedStrokeAndObjectRemove();
        }

        /// <summary>
        /// Opens the special menu through the main window on a left mouse press rather than on a
        /// click.
        /// </summary>
        private void btnSpecialButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            PowerInkWindow.Instance.ShowSpecialMenu(true);
        }

        private void btnF6Act_Click(object sender, RoutedEventArgs e)
        {
            if (ClickedF6 != null)
            {
                ClickedF6();
            }
        }

        private void btnF6Max_Click(object sender, RoutedEventArgs e)
        {
            if (ClickedF6Max != null)
            {
                ClickedF6Max();
            }
        }

        /// <summary>
        /// Checks Tool only when it is explicitly false, which raises rdoFuncTool_Checked and its
        /// sbLeft11 panel. An indeterminate (null) state is left as it is.
        /// </summary>
        internal void changeEtcState()
        {
            if (rdoFuncTool.IsChecked == false)
            {
                rdoFuncTool.IsChecked = true;               
            }
        }

        #endregion

        /// <summary>
        /// After load, any size change of the thickness scroller re-scrolls it to the current
        /// thickness, because the target offset depends on ActualWidth.
        /// </summary>
        private void scrollViewer1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (this.IsLoaded)
            {
                pageCountInit();
            }
        }

        /// <summary>
        /// Only the default -1 does anything; any other index leaves the thickness view unchanged.
        /// </summary>
        private void pageCountInit(int page_idx = -1)
        {
            if (page_idx == -1)
            {
                doPenThickNess(PowerInkWindow.Instance.getPenthicknessIndex());
            }
        }

        /// <summary>
        /// Index 0 clears every thickness button. For 1 to 6, the scroller moves to
        /// offsetMultiplier times a third of its width, and the matching button is checked.
        /// </summary>
        internal void doPenThickNess(int p)
        {
            if (p == 0)
            {
                rdoThickness1.IsChecked = false;
                rdoThickness2.IsChecked = false;
                rdoThickness3.IsChecked = false;
                rdoThickness4.IsChecked = false;
                rdoThickness5.IsChecked = false;
                rdoThickness6.IsChecked = false;
            }
            else
            {
                // Maps the index to a scroll step: 1 and 2 map to 0, 3 to 1, 4 to 2, and 5 and 6
                // both map to 3. Indexes outside 0 to 6 keep 0, scroll to the start and check no
                // button.
                int offsetMultiplier = 0;
                switch (p)
                {
                    case 1:
                    case 2:
                        offsetMultiplier = 0;
                        break;
                    case 3:
                        offsetMultiplier = 1;

                        break;
                    case 4:
                        offsetMultiplier = 2;
                        break;
                    case 5:
                        offsetMultiplier = 3;
                        break;
                    case 6:
                        offsetMultiplier = 3;
                        break;
                }
                double doRealNowPosition = (double)this.scrollViewer1.HorizontalOffset;
                double doPosition = 0;
                // Example: with ActualWidth 300 and p=4, the target is 2 * (300/3) = 200.
                doPosition = offsetMultiplier * (this.scrollViewer1.ActualWidth / 3);


                // When visible, the scroller animates from its current offset over 0.1 s and holds
                // the end value, composing with any running animation. When hidden, the offset is
                // set directly.
                if (this.IsVisible)
                {
                    DoubleAnimation animation = new DoubleAnimation(
                                            doRealNowPosition,
                                            doPosition,
                                            new Duration(TimeSpan.FromSeconds(0.1)),
                                            FillBehavior.HoldEnd);
                    {
                        this.scrollViewer1.BeginAnimation(MyScrollViewer.MyHorizontalOffsetProperty, animation,
                            HandoffBehavior.Compose);
                    }

                }
                else
                {
                    this.scrollViewer1.setFastHorzontalOffset(doPosition);
                }
            }

            // Index 0 checks nothing, leaving all buttons cleared as above.
            switch (p)
            {
                case 0:
                    break;
                case 1:
                    rdoThickness1.IsChecked = true;
                    break;
                case 2:
                    rdoThickness2.IsChecked = true;
                    break;
                case 3:
                    rdoThickness3.IsChecked = true;
                    break;
                case 4:
                    rdoThickness4.IsChecked = true;
                    break;
                case 5:
                    rdoThickness5.IsChecked = true;
                    break;
                case 6:
                    rdoThickness6.IsChecked = true;
                    break;
            }

        }


    }
}

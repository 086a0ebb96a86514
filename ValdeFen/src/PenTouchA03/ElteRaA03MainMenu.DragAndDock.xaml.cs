/*
 * Moves, docks and animates this menu control and keeps its radio buttons in step with the pen and
 * eraser state. Every position change writes to the TranslateTransform at index 3 of the control's
 * RenderTransform group. During a thumb drag, DragStarted records the starting mouse and transform
 * positions and DragDelta moves the menu from them. ShowAutoRange, setPoswithMargin and the
 * show/hide methods snap the menu to the left or right screen edge, less a working-area margin.
 * AlignMode is the shared state read by hideF6, showF6, doAlign and getAlignMode2ArrayMode: 1 is
 * right collapsed, 3 is right expanded, 2 is left expanded, and 4 is left collapsed (also set by
 * the drag path).
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using PenTouchCommon;
using ValdeFen;
namespace PenTouchA03
{
    public partial class ElteRaA03MainMenu : UserControl
    {
        /// <summary>
        /// Ends a thumb drag by releasing the mouse and stylus capture taken in
        /// dragThumb_DragStarted. WingShowOneProcess also calls it, with this control as the
        /// sender.
        /// </summary>
        private void dragThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // The as-cast lets a sender that is not a UIElement skip the release instead of
            // throwing.
            UIElement element = sender as UIElement;
            if (element != null)
            {
                element.ReleaseMouseCapture();
                element.ReleaseStylusCapture();
            }
            calcSubScale();
        }

        private void calcSubScale()
        {
        }

        /// <summary>
        /// Positions the menu for its current AlignMode and returns the live transform object, so a
        /// caller's later changes move the menu directly. Y always centres the menu vertically. X
        /// comes from setPoswithMargin, but the AlignMode 4 and 1 branches below overwrite it using
        /// m_Margin, so setPoswithMargin's X survives only for modes 2 and 3.
        /// </summary>
        public TranslateTransform ShowAutoRange()
        {
            // top -6 bottom 6のトリミングに対応
            if (RegHelperCom.CurrentScreen.Primary && RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.CONSTRAINT)
            {
                // The working-area margin applies only on the primary screen in CONSTRAINT mode;
                // everywhere else the menu sits flush against the screen edges.
                m_Margin = RegHelperCom.getMarginByWorkingLineRect;
            }
            else
            {
                m_Margin = RegHelperCom.Thickness0;
            }

            // The RenderTransform must be a TransformGroup whose fourth child is a
            // TranslateTransform. Otherwise tg is null or the cast fails, and this method throws.
            var tg = RenderTransform as TransformGroup;
            var trans = (TranslateTransform)(tg.Children[3]);
            var ratio = RegHelperCom.Instance.MenuSizeRatio2018;
            setPoswithMargin(trans);

            // Before the first layout ActualHeight is 0, so the fixed HEIGHT808 stands in for the
            // height. Example: SHeight 1080, height 808 and every scale 1 give Y = (1080 - 808) /
            // 2 = 136.
            if (this.ActualHeight == 0)
            {
                trans.Y = (RegHelperCom.Instance.SHeight - HEIGHT808 * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2018 * subScale) / 2;
            }
            else
            {
                trans.Y = (RegHelperCom.Instance.SHeight - this.ActualHeight * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2018 * subScale) / 2;
            }
            if (AlignMode == 4) // LMax
            {
                trans.X = (m_Margin.Left) - 1; // ここで-1すると、ちょうどいい、というさじ加減で決めました

            }
            else if (AlignMode == 1)//RMax
            {
                // Right-aligns the menu body inside the right margin. Example: SWidth 1920, every
                // scale 1 and m_Margin.Right 40 give X = 1920 - 398 - 40 = 1482.
                trans.X = RegHelperCom.Instance.SWidth - MAIN_BODY_WIDTH398 * scaleFactorW * RegHelperCom.Instance.MenuSizeRatio2018 * subScale - m_Margin.Right;
            }
            return trans;
        }

        /// <summary>
        /// Writes only X on the given transform. Modes 2 and 4 go to the left edge, and every other
        /// mode goes to the right edge.
        /// </summary>
        private void setPoswithMargin(TranslateTransform trans)
        {

            Thickness margin;

            // Top and Bottom are zeroed because only X is set here. Only one side is trimmed:
            // Right loses 2 when positive, and otherwise Left loses 1 when positive. Example: a
            // Right of 50 becomes 48 and Left is left as it is.
            if (RegHelperCom.CurrentScreen.Primary && RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.CONSTRAINT)
            {
                margin = RegHelperCom.getMarginByWorkingLineRect;
                margin.Top = 0;
                margin.Bottom = 0;

                if (0 < margin.Right) {
                    margin.Right = margin.Right - 2;
                }else if (0 < margin.Left)
                {
                    margin.Left = margin.Left - 1; // ここで-1すると、ちょうどいい、というさじ加減で決めました
                };
            }
            else
            {
                margin = (new Thickness(0, 0, 0, 0));
            }


            if (AlignMode == 2 || AlignMode == 4)
            {
                trans.X = 0 + margin.Left;

            }
            else
            {
                calcSubScale();
                // In resize mode the right margin is ignored, and the menu touches the screen's
                // right edge.
                if (RegHelperCom.isResizeMode)
                {
                    trans.X = RegHelperCom.Instance.SWidth - MAIN_BODY_WIDTH398 * scaleFactorW * RegHelperCom.Instance.MenuSizeRatio2018 * subScale;
                }
                else
                {
                    trans.X = RegHelperCom.Instance.SWidth - MAIN_BODY_WIDTH398 * scaleFactorW * RegHelperCom.Instance.MenuSizeRatio2018 * subScale - margin.Right;
                }
            }
        }

        /// <summary>
        /// Records the mouse position relative to the main window and the current translation as
        /// the base that DragDelta measures from. It then captures mouse and stylus on the sender,
        /// so moves outside the thumb still arrive. The sender must be a UIElement, or CaptureMouse
        /// throws. The event args are never read, which is why WingShowOneProcess can pass null.
        /// </summary>
        private void dragThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            var senderAsU = sender as UIElement;
            startMousePoint = Mouse.GetPosition(Application.Current.MainWindow);
            var tg = RenderTransform as TransformGroup;
            var trans = (TranslateTransform)(tg.Children[3]);
            firstPos = new Point(trans.X, trans.Y);
            // Mouseをキャプチャする
            senderAsU.CaptureMouse();
            senderAsU.CaptureStylus();
        }

        /// <summary>
        /// Places the menu absolutely at its start position plus the total mouse travel, read from
        /// Mouse.GetPosition rather than from the event's deltas. It then lets WingShowOneProcess
        /// switch the expanded storyboard.
        /// </summary>
        private void dragThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            var tg = RenderTransform as TransformGroup;
            var trans = (TranslateTransform)(tg.Children[3]);
            var mousePoint = Mouse.GetPosition(Application.Current.MainWindow);


            var diff = mousePoint - startMousePoint;
            trans.X = diff.X + firstPos.X;
            trans.Y = diff.Y + firstPos.Y;
            var force = false;
            // force is set once the menu's X is more than a fiftieth of the screen width away from
            // the horizontally centred X. Example: SWidth 1920 gives a threshold of 38.4; with
            // ActualWidth 400 the centre is 760, so X = 700 is 60 away and forces the switch.
            if (RegHelperCom.Instance.SWidth / 50 < Math.Abs((RegHelperCom.Instance.SWidth - this.ActualWidth)/2 - trans.X))
            {
                force = true;
            }
            WingShowOneProcess(trans.X, force);

        }

        /// <summary>
        /// Returns the tick count from GetTickCount64, which WingShowOneProcess uses as a
        /// millisecond clock for its one-second lock.
        /// </summary>
        public static long TickMillis()
        {
            return GetTickCount64();
        }

        /// <summary>
        /// During a drag, plays the expanded storyboard for the current side and sets AlignMode.
        /// onWingShowOneProcess blocks nested entry and is cleared in finally, even when something
        /// throws. Without force, the body runs at most once per 1000 ticks.
        /// </summary>
        private void WingShowOneProcess(double xpos, bool force=false)
        {
            if (!onWingShowOneProcess)
            {
                try
                {
                    onWingShowOneProcess = true;
                    long currentTickCount = TickMillis();
                    if (force || nWingLockTime < currentTickCount)
                    {
                        // Pushes the lock one second ahead. A forced call also resets it, so
                        // forced calls keep the throttle window moving.
                        nWingLockTime = currentTickCount + 1000;

                        // Mode 3 keeps the right-expanded state and aligns the side panels right.
                        // Every other mode plays the left storyboard and becomes 4.
                        if (AlignMode == 3)
                        {
                            myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedR"];
                            myStoryboardTmp.Begin(this);
                            AlignMode = 3;
                            doAlign(2);
                        }
                        else
                        {
                            myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedL"];
                            myStoryboardTmp.Begin(this);
                            AlignMode = 4;
                        }
                        // Rebases the drag on the current mouse and transform positions and then
                        // releases capture on this control. Because firstPos becomes the already
                        // moved translation, the next DragDelta computes the same position as
                        // before.
                        dragThumb_DragStarted(this, null);
                        dragThumb_DragCompleted(this, null);
                    }
                }
                finally
                {
                    onWingShowOneProcess = false;
                }
            }
        }


        /// <summary>
        /// Does nothing while the control is hidden. btnClose4 being visible is taken to mean the
        /// menu is expanded, so it collapses, and otherwise it expands.
        /// </summary>
        public void showHideF6()
        {
            if (this.IsVisible)
            {
                if (btnClose4.IsVisible) {
                    hideF6();
                }else
                {
                    showF6();
                }
            }
        }

        /// <summary>
        /// Collapses toward the current side: modes 2 and 4 count as left, and every other value,
        /// including 0, counts as right.
        /// </summary>
        public void hideF6()
        {
            var ret = getAlignMode();
            if (ret == 2 || ret == 4)
            {
                showLeftAlignSmall();
            }
            else
            {
                showRightAlignSmall();
            }
        }

        /// <summary>
        /// Expands toward the current side, using the same left/right split as hideF6.
        /// </summary>
        public void showF6()
        {
            var ret = getAlignMode();
            if (ret == 4 || ret == 2)
            { //左
                showLeftAlign();
            }
            else
            { //右
                showRightAlign();
            }
        }

        /// <summary>
        /// Picks the side from SidePanel's HorizontalAlignment rather than from AlignMode. A
        /// right-aligned panel collapses right, and any other alignment collapses left.
        /// </summary>
        private void btnHideThisToLeft_Click(object sender, RoutedEventArgs e)
        {
            if (SidePanel.HorizontalAlignment== HorizontalAlignment.Right) {
                showRightAlignSmall();
            }
            else
            {
                showLeftAlignSmall();
            }

        }

        /// <summary>
        /// 自画面の表示・非表示処理 高速処理のため、パラメータなしにしています
        /// </summary>
        public void showLeftAlignSmall()
        {
            // The storyboard starts first. setArray(1) uses the left code that
            // getAlignMode2ArrayMode returns for modes 2 and 4.
            var myStoryboardTmp2 = (Storyboard)this.Resources["sbF6minedL"];
            myStoryboardTmp2.Begin(this);
            setArray(1);
            // F6ShownCallback runs before AlignMode is set to 4, so the callback still sees the
            // previous mode.
            if (F6ShownCallback != null)
                F6ShownCallback();
            AlignMode = 4;

            // Only the left collapse hides ToolPanel; showRightAlignSmall leaves it alone.
            ToolPanel.Visibility = Visibility.Collapsed;
            sbWingOff();
        }

        private void btnHideThisToRight_Click(object sender, RoutedEventArgs e)
        {
            showRightAlignSmall();
        }

        /// <summary>
        /// Re-lays the menu for a side code while it is collapsed. If it was visible, it is hidden
        /// first, and DoEvents pumps the pending window messages so the hide is processed before
        /// the storyboards start. pos 1 ends right-collapsed, pos 2 and 3 run showHideF6 then
        /// showMaxF6, and any other value, including 0, ends left-collapsed.
        /// </summary>
        public void setAlignModeAuto(int pos)
        {
            var nowShow = false;
            if (pos == 1)         {

                if (this.IsVisible) {
                    this.Visibility = Visibility.Collapsed;
                    System.Windows.Forms.Application.DoEvents();
                    nowShow = true;
                }

                showMaxF6();
                System.Windows.Forms.Application.DoEvents();
                showRightAlignSmall();
                // Unlike the other branches, pos 1 makes the control visible even when it was
                // hidden on entry.
                this.Visibility = Visibility.Visible;
            }
            else if (pos == 2)
            {
                if (this.IsVisible)
                {
                    this.Visibility = Visibility.Collapsed;
                    System.Windows.Forms.Application.DoEvents();
                    nowShow = true;
                }
                showHideF6();
                System.Windows.Forms.Application.DoEvents();
                showMaxF6();
                if (nowShow)
                {
                    this.Visibility = Visibility.Visible;
                }
            }
            else if (pos == 3)

            {
                if (this.IsVisible)
                {
                    this.Visibility = Visibility.Collapsed;
                    System.Windows.Forms.Application.DoEvents();
                    nowShow = true;
                }

                showHideF6();
                System.Windows.Forms.Application.DoEvents();
                showMaxF6();
                if (nowShow)
                {
                    this.Visibility = Visibility.Visible;
                }
            }
            else
            {
                if (this.IsVisible)
                {
                    this.Visibility = Visibility.Collapsed;
                    System.Windows.Forms.Application.DoEvents();
                    nowShow = true;
                }

                showMaxF6();
                System.Windows.Forms.Application.DoEvents();
                showLeftAlignSmall();
                if (nowShow)
                {
                    this.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// 自画面の表示・非表示処理 高速処理のため、パラメータなしにしています
        /// </summary>
        public void showRightAlignSmall()
        {
            // Mirrors showLeftAlignSmall for the right side, with setArray(2) and AlignMode 1.
            // Here DoEvents runs between starting the storyboard and setArray.
            var myStoryboardTmp2 = (Storyboard)this.Resources["sbF6minedR"];
            myStoryboardTmp2.Begin(this);
            System.Windows.Forms.Application.DoEvents();
            setArray(2);
            if (F6ShownCallback != null)
                F6ShownCallback();
            AlignMode = 1;
            sbWingOff();
        }

        /// <summary>
        /// AlignMode codes: 1 is right collapsed, 3 is right expanded, 2 is left expanded, and 4 is
        /// left collapsed.
        /// </summary>
        public int getAlignMode()
        {
            return AlignMode;
        }
        /// <summary>
        /// Sets the mode and then realigns the side panels from it, since doAlign(0) derives the
        /// side from AlignMode.
        /// </summary>
        public void setAlignMode(int n)
        {
            AlignMode = n;
            doAlign(0);
        }
        /// <summary>
        /// Maps the mode to the side code used by setArray: 2 for right (modes 1 and 3) and 1 for
        /// every other value.
        /// </summary>
        public int getAlignMode2ArrayMode()
        {
            int returnLatestSettingInt;
            if (AlignMode == 1 || AlignMode == 3)
            {
                returnLatestSettingInt = 2;
            }
            else
            {
                returnLatestSettingInt = 1;
            }
            return returnLatestSettingInt;
        }

        private void btnShowThisFromRight_Click(object sender, RoutedEventArgs e)
        {
            showRightAlign();
        }

        /// <summary>
        /// Aligns SidePanelOne, SidePanelTwo and SidePanelThree together. 1 means left, 2 means
        /// right, and 0 means derive the side from AlignMode, with 1 and 3 giving right. Any other
        /// value leaves the panels unchanged.
        /// </summary>
        private void doAlign(int left_right)
        {
            if (left_right == 0)
            {
                var ret = getAlignMode();
                if (ret == 1 || ret == 3)
                {
                    left_right = 2;
                }
                else
                {
                    left_right = 1;
                }
            }
            switch (left_right)
            {
                case 1:
                    SidePanelOne.HorizontalAlignment = HorizontalAlignment.Left;
                    SidePanelTwo.HorizontalAlignment = HorizontalAlignment.Left;
                    SidePanelThree.HorizontalAlignment = HorizontalAlignment.Left;
                    break;
                case 2:
                    SidePanelOne.HorizontalAlignment = HorizontalAlignment.Right;
                    SidePanelTwo.HorizontalAlignment = HorizontalAlignment.Right;
                    SidePanelThree.HorizontalAlignment = HorizontalAlignment.Right;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 自画面の表示・非表示処理 高速処理のため、パラメータなしにしています
        /// </summary>
        public void showRightAlign()
        {
            try
            {
                // bOnshowRighAlign blocks a call that arrives while the method is already running.
                // The finally clears it on every exit, including this early return.
                if (bOnshowRighAlign) {
                    return;
                }
                bOnshowRighAlign = true;
                // Records the right side as 1, where showLeftAlign records 0.
                RegHelperCom.ProgramMainArray_Static_LiteA03 = 1;

                var myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedR"];
                myStoryboardTmp.Begin(this);
                doAlign(2);
                nLatestSettingPos = 2;
                // Without bFromRightFix, setArrayPoint decides the position. With bFromRightFix,
                // the menu snaps to the right edge using the same trimmed margin as
                // setPoswithMargin.
                if (!bFromRightFix)
                {
                    setArrayPoint();
                }
                else
                {
                    // マージンは0にして端に寄せる
                    var tg = RenderTransform as TransformGroup;
                    var trans = (TranslateTransform)(tg.Children[3]);

                    Thickness margin;

                    if (RegHelperCom.CurrentScreen.Primary && RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.CONSTRAINT)
                    {
                        margin = RegHelperCom.getMarginByWorkingLineRect;
                        margin.Top = 0;
                        margin.Bottom = 0;

                        if (0 < margin.Right)
                        {
                            margin.Right = margin.Right - 2;
                        }
                        else if (0 < margin.Left)
                        {
                            margin.Left = margin.Left - 1; // ここで-1すると、ちょうどいい、というさじ加減で決めました
                        };
                    }
                    else
                    {
                        margin = (new Thickness(0, 0, 0, 0));
                    }

                    if (RegHelperCom.isResizeMode)
                    {
                        trans.X = RegHelperCom.Instance.SWidth - MAIN_BODY_WIDTH398 * scaleFactorW * RegHelperCom.Instance.MenuSizeRatio2018 * subScale;
                    }
                    else
                    {
                        trans.X = RegHelperCom.Instance.SWidth - MAIN_BODY_WIDTH398 * scaleFactorW * RegHelperCom.Instance.MenuSizeRatio2018 * subScale - margin.Right;
                    }
                }

                // F6MaxedCallback runs before AlignMode becomes 3, so the callback still observes
                // the previous mode.
                if (F6MaxedCallback != null)
                    F6MaxedCallback();
                AlignMode = 3;
            }
            finally
            {
                bOnshowRighAlign = false;
            }
        }

        /// <summary>
        /// Copies the current translation out through the ref parameters, with the same
        /// TransformGroup precondition as ShowAutoRange.
        /// </summary>
        private void getXY(ref double x, ref double y)
        {
            var tg = RenderTransform as TransformGroup;
            var trans = (TranslateTransform)(tg.Children[3]);
            x = trans.X;
            y = trans.Y;
        }

        private void btnShowThisFromLeft_Click(object sender, RoutedEventArgs e)
        {
            showLeftAlign();
        }

        /// <summary>
        /// Expands the menu on the left edge. Unlike showRightAlign, it always snaps X to the
        /// trimmed left margin first; setArrayPoint can then move it unless bFromLeftFix is set.
        /// bOnShowLeftAlign guards nesting the same way as in showRightAlign.
        /// </summary>
        public void showLeftAlign()
        {
            try
            {
                if (bOnShowLeftAlign)
                {
                    return;
                }
                bOnShowLeftAlign = true;
                RegHelperCom.ProgramMainArray_Static_LiteA03 = 0;
                var myStoryboardTmp = (Storyboard)this.Resources["sbF6maxedL"];
                myStoryboardTmp.Begin(this);

                // マージンは0にして端に寄せる
                var tg = RenderTransform as TransformGroup;
                var trans = (TranslateTransform)(tg.Children[3]);

                Thickness margin;

                // Same margin rule as setPoswithMargin: the working-area margin only on the
                // primary screen in CONSTRAINT mode, top and bottom zeroed, and only one side
                // trimmed.
                if (RegHelperCom.CurrentScreen.Primary && RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.CONSTRAINT)
                {
                    margin = RegHelperCom.getMarginByWorkingLineRect;
                    margin.Top = 0;
                    margin.Bottom = 0;

                    if (0 < margin.Right)
                    {
                        margin.Right = margin.Right - 2;
                    }
                    else if (0 < margin.Left)
                    {
                        margin.Left = margin.Left - 1; // ここで-1すると、ちょうどいい、というさじ加減で決めました
                    };
                }
                else
                {
                    margin = (new Thickness(0, 0, 0, 0));
                }

                trans.X = 0 + margin.Left;

                nLatestSettingPos = 1;

                if (!bFromLeftFix) {
                    setArrayPoint();
                }

                // F6MaxedCallback runs before AlignMode becomes 2, so it sees the earlier mode.
                if (F6MaxedCallback != null)
                    F6MaxedCallback();
                AlignMode = 2;
            }
            finally
            {
                bOnShowLeftAlign = false;
            }
        }



        /// <summary>
        /// Applies a button state by control name. p is compared by exact string, and a name with
        /// no branch changes nothing beyond the reset of the three pen buttons above. For the pen
        /// buttons, v sets their third state; for the line-type buttons, v sets IsChecked.
        /// </summary>
        public void rdoCheckProcess(String p, bool v)
        {
            {
                // FuncPen関連をクリックされた時は3SモードだったらAuto に戻す
                rdoFuncPenNormal.IsThreeState = false;
                rdoFuncPenPressure.IsThreeState = false;
                rdoFuncPenHighlight.IsThreeState = false;
            }
            if (p == "rdoFuncPenNormal")
            {
                rdoFuncPenNormal.IsThreeState = v;
                // Turning a pen on first clears the erase selection with eraseSelOff.
                if (v) eraseSelOff();
                // The storyboard only plays when the active brush matches this button and the
                // canvas is in Ink mode. The main menu must also be unchecked and either the pen
                // options panel hidden or the eraser panel shown. It then unchecks the document,
                // open and main-menu toggles.
                if (RegHelperCom.MainPaletteBrushType == MyBrushTypes.Ball && RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                {
                    if (v)
                    {
                        // who_focus使用をやめたため全域に復活
                        if (this.rdoUCMainMenu.IsChecked == false && (this.PenOptionsPanel.Visibility != Visibility.Visible || this.EraserOptionsPanel.Visibility == Visibility.Visible))
                        {
                            myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                            myStoryboardTmp.Begin(this);
                            rdoFuncDocument.IsChecked = false;
                            rdoFunctionOpen.IsChecked = false;
                            rdoUCMainMenu.IsChecked = false;
                        }
                    }
                }
            }else if(p=="rdoFuncPenPressure")
            {
                // Same flow as the normal pen, keyed to the SimplePen brush.
                rdoFuncPenPressure.IsThreeState = v;
                if (v) eraseSelOff();
                if (RegHelperCom.MainPaletteBrushType == MyBrushTypes.SimplePen && RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                {
                    if (v)
                    {
                        // who_focus使用をやめたため全域に復活
                        if (this.rdoUCMainMenu.IsChecked == false && (this.PenOptionsPanel.Visibility != Visibility.Visible || this.EraserOptionsPanel.Visibility == Visibility.Visible))
                        {
                            myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                            myStoryboardTmp.Begin(this);
                            rdoFuncDocument.IsChecked = false;
                            rdoFunctionOpen.IsChecked = false;
                            rdoUCMainMenu.IsChecked = false;
                        }
                    }
                }
            }
            else if(p == "rdoFuncPenHighlight")
            {
                // Same flow again, keyed to the HighLight brush.
                rdoFuncPenHighlight.IsThreeState = v;
                if (v) eraseSelOff();
                if (RegHelperCom.MainPaletteBrushType == MyBrushTypes.HighLight && RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                {
                    if (v)
                    {
                        // who_focus使用をやめたため全域に復活
                        if (this.rdoUCMainMenu.IsChecked == false && (this.PenOptionsPanel.Visibility != Visibility.Visible || this.EraserOptionsPanel.Visibility == Visibility.Visible))
                        {
                            myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                            myStoryboardTmp.Begin(this);
                            rdoFuncDocument.IsChecked = false;
                            rdoFunctionOpen.IsChecked = false;
                            rdoUCMainMenu.IsChecked = false;
                        }
                    }
                }
            }
            else if (p == "rdoFuncLineType")
            {
                rdoFuncLineType.IsChecked = v;
            }
            else if (p == "rdoPenDiagramRevision")
            {

                rdoPenDiagramRevision.IsChecked = v;

            }
            else if (p == "rdoPenEllipse")
            {

                rdoPenEllipse.IsChecked = v;


            }
            else if (p == "rdoPenHorizontal")
            {
                rdoPenHorizontal.IsChecked = v;

            }
            else if (p == "rdoPenIndicate")
            {
                rdoPenIndicate.IsChecked = v;

            }
            else if (p == "rdoPenPolygon")
            {
                rdoPenPolygon.IsChecked = v;

            }
            else if (p == "rdoPenRectangle")
            {
                rdoPenRectangle.IsChecked = v;
            }
            else if (p == "rdoPenRightAngleTriangle")
            {

                rdoPenRightAngleTriangle.IsChecked = v;


            }
            else if (p == "rdoPenStrait")
            {
                rdoPenStrait.IsChecked = v;

            }
            else if (p == "rdoPenTriangle")
            {
                rdoPenTriangle.IsChecked = v;

            }
            else if (p == "rdoPenVertical")
            {
                rdoPenHorizontal.IsChecked = v;
            }
            else if (p == "rdoPenWave")
            {
                rdoPenWave.IsChecked = v;

            }
            else if (p == "rdoPenDottedLine")
            {
                rdoPenDottedLine.IsChecked = v;
            }
            else if (p == "rdoFuncEraser")
            {
                // For the eraser, v sets the third state rather than the checked state.
                rdoFuncEraser.IsThreeState = v;
            }
        }

        /// <summary>
        /// Unchecks the twelve line-type buttons listed here, rdoPenFree included.
        /// </summary>
        public void lineTypeUnselect()
        {
            rdoPenFree.IsChecked = false;
            rdoPenRectangle.IsChecked = false;
            rdoPenEllipse.IsChecked = false;
            rdoPenIndicate.IsChecked = false;

            rdoPenHorizontal.IsChecked = false;
            rdoPenStrait.IsChecked = false;
            rdoPenWave.IsChecked = false;
            rdoPenDottedLine.IsChecked = false;
            rdoPenTriangle.IsChecked = false;
            rdoPenRightAngleTriangle.IsChecked = false;
            rdoPenPolygon.IsChecked = false;
            rdoPenDiagramRevision.IsChecked = false;
        }

        /// <summary>
        /// Leaves eraser and line-type selection and collapses the pen, eraser and line-type option
        /// panels together.
        /// </summary>
        public void doIsSimpleSelectingMode()
        {
            rdoFuncEraser.IsThreeState = false;
            rdoFuncLineType.IsChecked = false;
            PenOptionsPanel.Visibility = Visibility.Collapsed;
            EraserOptionsPanel.Visibility = Visibility.Collapsed;
            LineTypePanel.Visibility = Visibility.Collapsed;

        }

        /// <summary>
        /// ペン種類を解除します
        /// 自分で設定して解除はしません
        /// </summary>
        /// <param name="erase_type"></param>
        public void rtbPenCheckedFalse(String erase_type)
        {
            ///- 自由線選択時
            //- ペン機能3択選択時
            if (erase_type != "4")
            {
                // Any erase_type other than "4" clears the third state of the three pen buttons
                // and unchecks free-line drawing.
                rdoFuncPenNormal.IsThreeState = false;
                rdoFuncPenPressure.IsThreeState = false;
                rdoFuncPenHighlight.IsThreeState = false;
                rdoPenFree.IsChecked = false;
            }
            else
            {
                // For "4", sbLeft5 plays only when free-line is off and the line-type button is
                // checked.
                if (rdoPenFree.IsChecked == false && rdoFuncLineType.IsChecked == true)
                {

                    // 単純四角以外ならもどすストーリーに入る場合は常に根深選択可能 使用されていないが念の為気をつける

                    myStoryboardTmp = (Storyboard)this.Resources["sbLeft5"];
                    myStoryboardTmp.Begin(this);

                }
            }

            // erase_type is matched as an exact string, so for example "1.0" selects nothing. "4"
            // and unlisted values fall through with no action here.
            switch (erase_type)
            {
                case "0.5":
                    // Each eraser size or kind follows the same pattern: check its radio button,
                    // and if the eraser function is checked, mark it with the third state. If the
                    // pen or line-type panel is showing, swap to the eraser panel.
                    this.rdoEraserNormalHalf.IsChecked = true;
                    if (this.rdoFuncEraser.IsChecked == true)
                    {
                        this.rdoFuncEraser.IsThreeState = true;
                        if (this.PenOptionsPanel.IsVisible || this.LineTypePanel.IsVisible)
                        {
                            EraserOptionsPanel.Visibility = Visibility.Visible;
                            PenOptionsPanel.Visibility = Visibility.Collapsed;
                            LineTypePanel.Visibility = Visibility.Collapsed;
                            
                        }
                    }
                    break;
                case "1":
                    this.rdoEraserNormal.IsChecked = true;
                    if (this.rdoFuncEraser.IsChecked == true)
                    {
                        this.rdoFuncEraser.IsThreeState = true;
                        if (this.PenOptionsPanel.IsVisible || this.LineTypePanel.IsVisible)
                        {
                            EraserOptionsPanel.Visibility = Visibility.Visible;
                            PenOptionsPanel.Visibility = Visibility.Collapsed;
                            LineTypePanel.Visibility = Visibility.Collapsed;
                            
                        }
                    }
                    break;
                case "1.5":
                    this.rdoEraserNormalDouble.IsChecked = true;
                    if (this.rdoFuncEraser.IsChecked == true)
                    {
                        this.rdoFuncEraser.IsThreeState = true;
                        if (this.PenOptionsPanel.IsVisible || this.LineTypePanel.IsVisible)
                        {
                            EraserOptionsPanel.Visibility = Visibility.Visible;
                            PenOptionsPanel.Visibility = Visibility.Collapsed;
                            LineTypePanel.Visibility = Visibility.Collapsed;
                            
                        }
                    }
                    break;
                case "2":
                    this.rdoEraserObject.IsChecked = true;
                    if (this.rdoFuncEraser.IsChecked == true)
                    {
                        this.rdoFuncEraser.IsThreeState = true;
                        if (this.PenOptionsPanel.IsVisible || this.LineTypePanel.IsVisible)
                        {
                            EraserOptionsPanel.Visibility = Visibility.Visible;
                            PenOptionsPanel.Visibility = Visibility.Collapsed;
                            LineTypePanel.Visibility = Visibility.Collapsed;
                            
                        }
                    }
                    break;
                case "3":
                    this.rdoEraserSelect.IsChecked = true;
                    if (this.rdoFuncEraser.IsChecked == true)
                    {
                        this.rdoFuncEraser.IsThreeState = true;
                        if (this.PenOptionsPanel.IsVisible || this.LineTypePanel.IsVisible)
                        {
                            EraserOptionsPanel.Visibility = Visibility.Visible;
                            PenOptionsPanel.Visibility = Visibility.Collapsed;
                            LineTypePanel.Visibility = Visibility.Collapsed;
                            
                        }
                    }
                    break;
                case "5":
                    // "5" reapplies the current main palette brush, but only while the canvas is
                    // in Ink mode.
                    if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink)
                    {
                        setBrushType(RegHelperCom.MainPaletteBrushType);
                    }
                    break;
            }
        }
    }
}

/*
 * Keeps the main menu's buttons, option panels and animations in step with the shared pen state
 * held in RegHelperCom and with numeric codes sent from other controls. Instance_Main_to_A03 turns
 * an incoming code into enable, three-state and visibility changes, and setUClassMSG forwards
 * codes to the main side after checking that the agent process still runs. changePenState reads
 * EditingMode and MainPaletteBrushType and either runs one of the changeStateAndStroyboard
 * routines or checks a shape radio button, with eraseSelOff clearing the eraser selection each
 * time. The pen and eraser click handlers write the new mode into RegHelperCom, call
 * changePenState, and use each function button's IsThreeState flag as an "already active" marker,
 * so a repeat click toggles that button's option panel. Short 100 ms DispatcherTimers defer some
 * panel and animation work until after the current event has finished.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using System.Resources;
using System.Windows.Media.Animation;
using System.Windows.Forms;
using System.ComponentModel;

using Control = System.Windows.Controls.Control;
using InkCanvasEditingMode = System.Windows.Controls.InkCanvasEditingMode;
using Application = System.Windows.Application;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using Clipboard = System.Windows.Clipboard;
using Color = System.Windows.Media.Color;
using DataObject = System.Windows.DataObject;
using File = System.IO.File;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Keys = System.Windows.Forms.Keys;
using MessageBox = System.Windows.MessageBox;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
using Panel = System.Windows.Controls.Panel;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using Screen = System.Windows.Forms.Screen;
using SystemColors = System.Windows.SystemColors;
using PenTouchCommon;
using ValdeFen;

namespace PenTouchA03
{
    public partial class ElteRaA03MainMenu : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// 外部切替ボタン用イベント
        /// </summary>
        public void invokeFirstView()
        {
            // The event is raised only when a handler is attached; with none, the call does
            // nothing.
            if (eventFirstViewEvent != null)
            {
                eventFirstViewEvent();

            }
        }
        /// <summary>
        /// メインメニュー変更時
        /// </summary>
        private void Instance_Main_to_A03(object sender, System.Windows.RoutedEventArgs e)
        {
            // Zeroing the counter here means the setUClassMSG call in the N2 branch raises it only
            // to 1 and sends at once, without the process check.
            sendBufferCount = 0;
            // The code arrives as the sender object rather than in the event args; a null sender
            // converts to 0.
            int iMain = Convert.ToInt32(sender);
            // Codes strictly between N100 and 200 collapse to N100, and codes strictly between 200
            // and 300 collapse to 200, so each range shares one branch; 250 becomes 200, while
            // exactly 200 or 300 pass through unchanged.
            if (((N100 < iMain)
                        && (iMain < 200)))
            {
                iMain = N100;

            }
            else if ((200 < iMain)
                        && (iMain < 300))
            {
                iMain = 200;

            }
            // ここから、個別コントロールの操作によって送られてきた値に応じて、UI全体の使用可否状態を切替え
            switch (iMain)
            {

            // Codes with an empty case are accepted but change nothing here; codes with no case at
            // all are ignored the same way.
            case (UserControlCommon.N1):
                break;
            case (UserControlCommon.N2):
                // N2 re-enables the whole set of function buttons and then passes 30 on through
                // setUClassMSG.
                setButtonStateAuthBeforeAfter(true);
                setUClassMSG(30);
                break;
            case (UserControlCommon.N5):
                break;
            case (UserControlCommon.N6):
                break;
            case (UserControlCommon.N9):
                // N9 disables the function buttons and clears the main menu toggle through
                // uclass_end_proc.
                this.uclass_end_proc();
                break;
            case (UserControlCommon.N10):
                break;
            case (UserControlCommon.N11):
                break;
            case (UserControlCommon.N12):
                // N12 and N13 only switch the three-state flag of btnUCM11_chkUCM02 on and off.
                this.btnUCM11_chkUCM02.IsThreeState = true;
                break;
            case (UserControlCommon.N13):
                this.btnUCM11_chkUCM02.IsThreeState = false;
                break;
            case (UserControlCommon.N14):
                // N14 and N15 are a pair: N14 sets on14, puts chkUCM03 into three-state and
                // disables btnUCM01, btnUCM11_chkUCM02 and btnUCM04, and N15 undoes all of it; the
                // flag is set before SetUCMainLayerdState runs.
                on14 = true;

                chkUCM03.IsThreeState = true;
                SetUCMainLayerdState();
                btnUCM01.IsEnabled = false;
                btnUCM11_chkUCM02.IsEnabled = false;
                btnUCM04.IsEnabled = false;
                break;
            case (UserControlCommon.N15):
                on14 = false;
                chkUCM03.IsThreeState = false;
                SetUCMainLayerdState();
                btnUCM01.IsEnabled = true;
                btnUCM11_chkUCM02.IsEnabled = true;
                btnUCM04.IsEnabled = true;
                break;
            case (UserControlCommon.N16):
                break;
            case (UserControlCommon.N17):
                // N17 and N18 pair up on on17 and the three-state flag of btnUCM13_chkUCM05, with
                // no enable changes.
                on17 = true;
                btnUCM13_chkUCM05.IsThreeState = true;
                SetUCMainLayerdState();
                break;
            case (UserControlCommon.N18):
                on17 = false;
                SetUCMainLayerdState();
                btnUCM13_chkUCM05.IsThreeState = false;
                break;
            case (UserControlCommon.N80):
                // N80 and N82 exclude each other: switching either one on disables the other's
                // button, and N81 or N83 switches it off and re-enables the other button.
                on80 = true;
                SetUCMainLayerdState();
                btnUCM14_chkUCM08.IsThreeState = true;
                btnUCM15_chkUCM09.IsEnabled = false;
                break;
            case (UserControlCommon.N81):
                on80 = false;
                SetUCMainLayerdState();
                btnUCM14_chkUCM08.IsThreeState = false;
                btnUCM15_chkUCM09.IsEnabled = true;
                break;
            case (UserControlCommon.N82):
                on82 = true;
                SetUCMainLayerdState();
                this.btnUCM15_chkUCM09.IsThreeState = true;
                btnUCM14_chkUCM08.IsEnabled = false;
                break;
            case (UserControlCommon.N83):
                on82 = false;
                SetUCMainLayerdState();
                btnUCM15_chkUCM09.IsThreeState = false;
                btnUCM14_chkUCM08.IsEnabled = true;
                break;
            case (UserControlCommon.N100):
                // N100 disables the shared buttons; chkUCM03 is left enabled only while it is in
                // three-state, the state set by N14.
                this.btnUCM04.IsEnabled = false;
                this.btnUCC01.IsEnabled = false;
                this.btnUCC02.IsEnabled = false;
                this.btnUCM16_btnUCC03.IsEnabled = false;
                this.btnUCC04.IsEnabled = false;

                if (this.chkUCM03.IsThreeState == false)
                {
                    this.chkUCM03.IsEnabled = false;
                }
                break;
            case (UserControlCommon.N200):
                // btnUCM04 comes back only when chkUCM03 is not in three-state, so N200 does not
                // undo the disabling done by N14.
                if (this.chkUCM03.IsThreeState == false)
                {
                    this.btnUCM04.IsEnabled = true;
                }

                this.chkUCM03.IsEnabled = true;
                this.btnUCC01.IsEnabled = true;
                this.btnUCC02.IsEnabled = true;
                this.btnUCM16_btnUCC03.IsEnabled = true;
                this.btnUCC04.IsEnabled = true;
                break;
            case (UserControlCommon.N300):
                // N300 collapses six buttons and N400 makes the same six visible again; their
                // enabled state is left alone.
                this.btnUCM11_chkUCM02.Visibility = System.Windows.Visibility.Collapsed;
                this.btnUCM12.Visibility = System.Windows.Visibility.Collapsed;
                this.btnUCM13_chkUCM05.Visibility = System.Windows.Visibility.Collapsed;
                this.btnUCM14_chkUCM08.Visibility = System.Windows.Visibility.Collapsed;
                this.btnUCM15_chkUCM09.Visibility = System.Windows.Visibility.Collapsed;
                this.btnUCM16_btnUCC03.Visibility = System.Windows.Visibility.Collapsed;
                break;
            case (UserControlCommon.N400):
                this.btnUCM11_chkUCM02.Visibility = System.Windows.Visibility.Visible;
                this.btnUCM12.Visibility = System.Windows.Visibility.Visible;
                this.btnUCM13_chkUCM05.Visibility = System.Windows.Visibility.Visible;
                this.btnUCM14_chkUCM08.Visibility = System.Windows.Visibility.Visible;
                this.btnUCM15_chkUCM09.Visibility = System.Windows.Visibility.Visible;
                this.btnUCM16_btnUCC03.Visibility = System.Windows.Visibility.Visible;

                break;
            }
        }
        /// <summary>
        /// UCボタン押下不可時の状態
        /// </summary>
        private void setButtonStateAuthBeforeAfter(bool v)
        {
            // Sets IsEnabled to v on twelve controls, btnUCM12 not among them;
            // Instance_Main_to_A03 passes true for N2.
            this.btnUCC00.IsEnabled = v;
            this.btnUCM01.IsEnabled = v;
            this.btnUCM11_chkUCM02.IsEnabled = v;
            this.chkUCM03.IsEnabled = v;
            this.btnUCM04.IsEnabled = v;
            this.btnUCM13_chkUCM05.IsEnabled = v;
            this.btnUCC01.IsEnabled = v;
            this.btnUCC02.IsEnabled = v;
            this.btnUCM16_btnUCC03.IsEnabled = v;
            this.btnUCC04.IsEnabled = v;
            this.btnUCM14_chkUCM08.IsEnabled = v;
            this.btnUCM15_chkUCM09.IsEnabled = v;
        }
        /// <summary>
        /// DynamicDocument(Word) 終了時の処理
        /// </summary>
        private void uclass_end_proc()
        {
            // Disables nine controls, leaving btnUCC00, btnUCM14_chkUCM08 and btnUCM15_chkUCM09 as
            // they were.
            this.btnUCM01.IsEnabled = false;
            this.btnUCM11_chkUCM02.IsEnabled = false;
            this.chkUCM03.IsEnabled = false;
            this.btnUCM04.IsEnabled = false;
            this.btnUCM13_chkUCM05.IsEnabled = false;
            this.btnUCC01.IsEnabled = false;
            this.btnUCC02.IsEnabled = false;
            this.btnUCM16_btnUCC03.IsEnabled = false;
            this.btnUCC04.IsEnabled = false;
            //2014.02.19(修正) DynamicDocumentを開いた時、戻る事による初期化の不具合
            this.rdoUCMainMenu.IsChecked = false;
            // Passes the same storyboard key that the pen-color paths begin directly from
            // Resources.
            this.setStrobyBoard("sbPenNoSelectEdit");
        }

        /// <summary>
        /// Counts setUClassMSG calls since the last reset; Instance_Main_to_A03 zeroes it on every
        /// code it receives.
        /// </summary>
        private int sendBufferCount = 0;
        /// <summary>
        /// DynamicDocumentのプロセスを獲得し、存在が確認出来たら送る。
        /// </summary>
        private void setUClassMSG(int p)
        {
            // The process lookup runs only when the counter passes 1, and the counter is zeroed on
            // that path: after a reset the first call sends at once, the second call checks the
            // process.
            sendBufferCount++;
            if (sendBufferCount > 1)
            {
                sendBufferCount = 0;
                // GetProcessesByName finds nothing when the agent process has exited, and that is
                // taken as the end of the session.
                string uClassAgentName = RegHelperCom.Instance.getUClassAgentName(false);
                System.Diagnostics.Process[] ary = System.Diagnostics.Process.GetProcessesByName(uClassAgentName);
                if (ary == null || ary.Count() == 0)
                {
                    // N9 is reported to the main side only when RegHelperCom says the agent is in
                    // use; the local buttons are shut down either way.
                    if (RegHelperCom.IsUClassUsed)
                    {
                        EventCommon.Instance.toMain(UserControlCommon.N9);
                    }
                    this.uclass_end_proc();
                    if (this.rdoUCMainMenu.IsChecked == true)
                    {
                        this.rdoUCMainMenu.IsChecked = false;
                    }
                    // Returning here drops p, so no code is forwarded once the agent is gone.
                    return;

                }
            }
            // Reached when the check was skipped or the agent process was found.
            EventCommon.Instance.toMain(p);
        }

        /// <summary>
        /// ボード表示に変更した際の呼出し用
        /// </summary>
        /// <remarks>背景表示状態のタッチベースで使用</remarks>
        public void changePenState(bool bForce = false)
        {

            // Without a RegHelperCom instance there is no state to read, so the buttons stay as
            // they are.
            if (RegHelperCom.Instance == null)
            {
                return;
            }
            // bForce only skips the load-completed guard; the null-instance guard above still
            // applies.
            if (bForce == false)
            {
                if (RegHelperCom.Instance.isLoadCompleted == false)
                {
                    return;
                }
            }
            // onChangePenState_F is handed to CallBackCom on every call that gets past the guards,
            // before the buttons are updated.
            CallBackCom.OnChangePenState(onChangePenState_F);
            // Only Ink and InkAndGesture update the pen buttons; any other editing mode leaves
            // them as they are.
            if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink ||
                RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.InkAndGesture)
            {
                // The three plain pens go through the full changeStateAndStroyboard routines,
                // while shape and line types only check their radio button and clear the eraser;
                // both horizontal line kinds share rdoPenHorizontal, and a brush type not listed
                // changes nothing.
                switch (RegHelperCom.MainPaletteBrushType)
                {
                case MyBrushTypes.Original:
                    this.changeStateAndStroyboard1();
                    break;
                case MyBrushTypes.Original2:
                    this.changeStateAndStroyboard2();
                    break;
                case MyBrushTypes.Highlight:
                    this.changeStateAndStroyboard3();
                    break;
                case MyBrushTypes.Rectangle: // 四角形ペン
                    this.rdoPenRectangle.IsChecked = true;
                    this.eraseSelOff();
                    break;
                case MyBrushTypes.Ellipse: // 丸ペン
                    this.rdoPenEllipse.IsChecked = true;
                    this.eraseSelOff();
                    break;
                case MyBrushTypes.Indicate: // 指示線ペン
                    this.rdoPenIndicate.IsChecked = true;
                    this.eraseSelOff();
                    break;
                case MyBrushTypes.HorizonLine1: // 3.水平実線
                case MyBrushTypes.HorizonLine2: // 4.水平線（―－―－）
                    this.rdoPenHorizontal.IsChecked = true;
                    this.eraseSelOff();
                    break;
                case MyBrushTypes.StraitTool:
                    this.rdoPenStrait.IsChecked = true;
                    this.eraseSelOff();
                    break;
                case MyBrushTypes.WaveTool:
                    this.rdoPenWave.IsChecked = true;
                    this.eraseSelOff();
                    break;
                case MyBrushTypes.Triangle: // 正三角形ペン
                    this.rdoPenTriangle.IsChecked = true;
                    this.eraseSelOff();
                    break;
                case MyBrushTypes.RightTriangle: // 直角三角形ペン
                    this.rdoPenRightAngleTriangle.IsChecked = true;
                    this.eraseSelOff();
                    break;
                case MyBrushTypes.Polygon: // 多角形ペン
                    this.rdoPenPolygon.IsChecked = true;
                    this.eraseSelOff();
                    break;
                case MyBrushTypes.SelLine: // 線修正
                    this.rdoPenDiagramRevision.IsChecked = true;
                    this.eraseSelOff();
                    break;
                case MyBrushTypes.MyDottedLine: // 更に汎用点線ペンを追加
                    this.rdoPenDottedLine.IsChecked = true;
                    this.eraseSelOff();
                    break;
                }

            }
        }

        /// <summary>
        /// OnChangePenStateデリゲートメソッド
        /// </summary>
        /// <param name="i">FinalColorPenType</param>
        private void onChangePenState_F(int i)
        {
            // 、完成ペンカラー
            switch (i)
            {
            // Each pen color applies its state and then, if the pen panel is not showing or the
            // eraser panel is, begins sbPenNoSelectEdit and unchecks the document, function and
            // main menu toggles; unlike changeStateAndStroyboard2 and 3, this check ignores
            // EditingMode and rdoUCMainMenu.
            case ((int)FinalColorPenType.OrderPen):
                this.changeStateAndStroyboard1();
                if (this.PenOptionsPanel.Visibility != System.Windows.Visibility.Visible ||
                    this.EraserOptionsPanel.Visibility == System.Windows.Visibility.Visible)
                {
                    myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    this.rdoFuncDocument.IsChecked = false;
                    this.rdoFunctionOpen.IsChecked = false;
                    this.rdoUCMainMenu.IsChecked = false;
                }
                break;
            case ((int)FinalColorPenType.PressuerPointPen):
                this.changeStateAndStroyboard2();
                if (this.PenOptionsPanel.Visibility != System.Windows.Visibility.Visible ||
                 this.EraserOptionsPanel.Visibility == System.Windows.Visibility.Visible)
                {
                    myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    this.rdoFuncDocument.IsChecked = false;
                    this.rdoFunctionOpen.IsChecked = false;
                    this.rdoUCMainMenu.IsChecked = false;
                }
                break;
            case ((int)FinalColorPenType.HighLighterPen):
                this.changeStateAndStroyboard3();
                if (this.PenOptionsPanel.Visibility != System.Windows.Visibility.Visible ||
                 this.EraserOptionsPanel.Visibility == System.Windows.Visibility.Visible)
                {
                    myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    this.rdoFuncDocument.IsChecked = false;
                    this.rdoFunctionOpen.IsChecked = false;
                    this.rdoUCMainMenu.IsChecked = false;
                }
                break;
            // LineType only checks the line type toggle, and any other value is ignored.
            case ((int)FinalColorPenType.LineType):

                this.rdoFuncLineType.IsChecked = true;
                break;

            }
        }

        /// <summary>
        /// 選択機能禁止
        /// </summary>
        private void noSelectPenColorAndThickness()
        {
            // Clears the checks on six distinct color buttons and six thickness buttons, leaving
            // no color or thickness shown as selected.
            rdoColorBlack.IsChecked = false;
            rdoColorWhite.IsChecked = false;
            rdoColorSelect.IsChecked = false;
            rdoColorBlue.IsChecked = false;
            rdoColorRed.IsChecked = false;
            rdoColorYellow.IsChecked = false;
            rdoColorSelect.IsChecked = false;

            rdoThickness1.IsChecked = false;
            rdoThickness2.IsChecked = false;
            rdoThickness3.IsChecked = false;
            rdoThickness4.IsChecked = false;
            rdoThickness5.IsChecked = false;
            rdoThickness6.IsChecked = false;

        }


        /// <summary>
        /// OnChangePenStateやinkTextBoxのFocusとも連動
        /// </summary>
        public void changeStateAndStroyboard1()
        {
            // Freehand drawing is checked first, whatever shape button was checked before.
            rdoPenFree.IsChecked = true;
            // While the line type panel is showing, the pen function button is not checked and the
            // line type toggle keeps its state.
            if (LineTypePanel.IsVisible == false)
            {
                rdoFuncPenNormal.IsChecked = true;
                rdoFuncLineType.IsChecked = false;
            }
            eraseSelOff();
            // The number passed, 1 here and 2 or 3 in the sibling routines, tells the listener
            // which pen was chosen.
            if (this.latestPenBrushHandlers != null)
            {
                this.latestPenBrushHandlers(1);
            }
            // IsThreeState marks the active pen: exactly one of the three buttons gets true, and
            // the click handlers read it before calling changePenState to spot a repeat click.
            rdoFuncPenNormal.IsThreeState = true;
            rdoFuncPenPressure.IsThreeState = false;
            rdoFuncPenHighlight.IsThreeState = false;
            // Because eraseSelOff runs again last, the eraser ends cleared whatever the handler
            // call did to it.
            eraseSelOff();
        }

        /// <summary>
        /// 消しゴム選択クリア
        /// </summary>
        private void eraseSelOff()
        {
            // Clearing IsThreeState makes the next eraser click count as a first click in
            // rdoFuncEraser_Click.
            rdoFuncEraser.IsThreeState = false;
            rdoFuncEraser.IsChecked = false;
            rdoEraserNormal.IsChecked = false;
            rdoEraserNormalHalf.IsChecked = false;
            rdoEraserNormalDouble.IsChecked = false;
            rdoEraserObject.IsChecked = false;
            rdoEraserSelect.IsChecked = false;
            // IsVisible is false whenever an ancestor is hidden, so the panel swap happens only
            // while the menu itself is on screen.
            if (EraserOptionsPanel.IsVisible == true)
            {
                EraserOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                PenOptionsPanel.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// OnChangePenStateやinkTextBoxのFocusとも連動
        /// </summary>
        public void changeStateAndStroyboard2()
        {
            rdoPenFree.IsChecked = true;
            if (LineTypePanel.IsVisible == false)
            {
                rdoFuncPenPressure.IsChecked = true;
                rdoFuncLineType.IsChecked = false;
            }
            eraseSelOff();
            if (this.latestPenBrushHandlers != null)
            {
                this.latestPenBrushHandlers(2);
            }

            // Unlike changeStateAndStroyboard1, this routine also begins sbPenNoSelectEdit, but
            // only in plain Ink mode, not InkAndGesture, and while the main menu toggle is
            // unchecked.
            if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink && rdoUCMainMenu.IsChecked == false)
            {
                if (this.PenOptionsPanel.Visibility != System.Windows.Visibility.Visible ||
                    this.EraserOptionsPanel.Visibility == System.Windows.Visibility.Visible)
                {
                    myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    this.rdoFuncDocument.IsChecked = false;
                    this.rdoFunctionOpen.IsChecked = false;
                    this.rdoUCMainMenu.IsChecked = false;
                }
            }

            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure.IsThreeState = true;
            rdoFuncPenHighlight.IsThreeState = false;
            eraseSelOff();
        }
        /// <summary>
        /// OnChangePenStateやinkTextBoxのFocusとも連動
        /// </summary>
        public void changeStateAndStroyboard3()
        {
            rdoPenFree.IsChecked = true;
            if (LineTypePanel.IsVisible == false)
            {
                rdoFuncPenHighlight.IsChecked = true;
                rdoFuncLineType.IsChecked = false;
            }
            eraseSelOff();
            if (this.latestPenBrushHandlers != null)
            {
                this.latestPenBrushHandlers(3);
            }

            // Same storyboard condition as in changeStateAndStroyboard2: plain Ink mode with the
            // main menu toggle unchecked.
            if (RegHelperCom.Instance.EditingMode == InkCanvasEditingMode.Ink && rdoUCMainMenu.IsChecked == false)
            {
                if (this.PenOptionsPanel.Visibility != System.Windows.Visibility.Visible ||
                    this.EraserOptionsPanel.Visibility == System.Windows.Visibility.Visible)
                {
                    myStoryboardTmp = (Storyboard)this.Resources["sbPenNoSelectEdit"];
                    myStoryboardTmp.Begin(this);
                    this.rdoFuncDocument.IsChecked = false;
                    this.rdoFunctionOpen.IsChecked = false;
                    this.rdoUCMainMenu.IsChecked = false;
                }
            }

            rdoFuncPenNormal.IsThreeState = false;
            rdoFuncPenPressure.IsThreeState = false;
            rdoFuncPenHighlight.IsThreeState = true;
            eraseSelOff();
        }

        /// <summary>
        /// 冗長に思われるが、解除時にもよびだし
        /// </summary>
        private void rdoFuncLineType_Unchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Raised on uncheck as well as on activation, so listeners learn that the line type
            // button is no longer active.
            if (onPenTypeBtnActivate != null)
            {
                onPenTypeBtnActivate(false);
            }
        }

        /// <summary>
        /// ウィンドウを開いた時
        /// </summary>
        private void FloatingMainBottomMenu2013_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible is handled; hiding the menu does nothing here.
            if ((bool)e.NewValue)
            {
                if (RegHelperCom.Instance != null)
                {
                    // The pen state is not reapplied in BACK window mode or while a capture is
                    // running.
                    if (RegHelperCom.Instance.CurrentWindowMode != MYBOARD_MODE.BACK
                        && !RegHelperCom.bCapture)
                    {
                        this.changePenState();
                    }
                    // If line type is already checked, sbLeft5 starts at once; otherwise a 100 ms
                    // timer checks again, so a line type selection made in that gap still gets the
                    // animation.
                    if (this.rdoFuncLineType.IsChecked == true)
                    {
                        myStoryboardTmp = (Storyboard)this.Resources["sbLeft5"];
                        myStoryboardTmp.Begin(this);
                    }
                    else
                    {
                        System.Windows.Threading.DispatcherTimer tmpTimer = new System.Windows.Threading.DispatcherTimer();
                        tmpTimer.Tick += new EventHandler(tmpTimer_Tick);
                        tmpTimer.Interval = TimeSpan.FromMilliseconds(100);
                        tmpTimer.Start();
                    }
                }
            }
        }

        private void tmpTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped on its first tick, so each timer fires only once.
            System.Windows.Threading.DispatcherTimer tmpTimer = sender as System.Windows.Threading.DispatcherTimer;
            tmpTimer.Stop();
            tmpTimer = null;
            if (this.rdoFuncLineType.IsChecked == true)
            {
                myStoryboardTmp = (Storyboard)this.Resources["sbLeft5"];
                myStoryboardTmp.Begin(this);
            }

        }

        private void ElteRaA03MainMenu_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // isFirstRenderCompleted makes this run only on the first time the control becomes
            // visible; later changes skip it.
            if (isFirstRenderCompleted == false && (bool)e.NewValue)
            {
                isFirstRenderCompleted = true;

                // Called with a null sender and null arguments, so dragThumb_DragCompleted releases
                // no capture and reads no event args.
                dragThumb_DragCompleted(null, null);

            }
        }

        private void rdoRunCBoard_Unchecked(object sender, RoutedEventArgs e)
        {
            // Only acts when confPrc has been assigned.
            if (confPrc != null)
            {
                confPrc.WaitForExit(1);
            }
        }

        /// <summary>
        /// ツールチップ色設定。
        /// </summary>
        private void radioButton_ToolTipOpening(object sender, System.Windows.Controls.ToolTipEventArgs e)
        {
            // The tooltip event is passed on with this control as sender, not the element whose
            // tooltip opened.
            if (this.tooltipStartHandlers != null)
            {
                this.tooltipStartHandlers(this, e);
            }
        }
        /// <summary>
        /// ツールチップ色設定。
        /// </summary>
        private void radioButton_ToolTipClosing(object sender, System.Windows.Controls.ToolTipEventArgs e)
        {
            // Forwards closing the same way as opening, again with this control as sender.
            if (this.tooltipEndHandlers != null)
            {
                this.tooltipEndHandlers(this, e);
            }
        }

        /// <summary>
        /// 指定のパネル内のコントロールにツールチップイベントを設定しする。
        /// </summary>
        /// <param name="pnl">設定対象パネル</param>
        private void UseTooltipEvent(Panel pnl)
        {

            // Walks the tree depth first: every FrameworkElement gets both tooltip handlers, and
            // the walk goes into Panels and into UserControls or Expanders whose Content is a
            // Grid; calling it twice on the same panel subscribes twice, so each tooltip event
            // would be forwarded twice.
            foreach (System.Windows.UIElement ctrl in pnl.Children)
            {
                if (ctrl is FrameworkElement)
                {
                    ((FrameworkElement)ctrl).ToolTipClosing += radioButton_ToolTipClosing;
                    ((FrameworkElement)ctrl).ToolTipOpening += radioButton_ToolTipOpening;
                }
                // A Panel is also a FrameworkElement, so a nested panel gets the handlers itself
                // before its children are visited.
                if (ctrl is Panel)
                {
                    this.UseTooltipEvent((Panel)ctrl);
                }
                else if (ctrl is System.Windows.Controls.UserControl)
                {
                    if (((System.Windows.Controls.UserControl)ctrl).Content is Grid)
                    {
                        this.UseTooltipEvent(((Grid)((System.Windows.Controls.UserControl)ctrl).Content));
                    }
                }
                else if (ctrl is Expander)
                {
                    if (((Expander)ctrl).Content is Grid)
                    {
                        this.UseTooltipEvent((Grid)((Expander)ctrl).Content);
                    }
                }
            }
        }
        /// <summary>
        /// アプリケーション終了時アクション
        /// </summary>
        public event Action RemoveHookProcedureInvoke;
        /// <summary>
        /// Subscribers to RemoveHookProcedureInvoke run before the main window is closed.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (RemoveHookProcedureInvoke != null)
            {
                RemoveHookProcedureInvoke();
            }

            // Switching to OnMainWindowClose makes closing the main window end the application;
            // the mode is left alone once shutdown has started.
            if (!Environment.HasShutdownStarted)
            {
                Application.Current.ShutdownMode = System.Windows.ShutdownMode.OnMainWindowClose;
            }
            // An InvalidOperationException from Close, or a NullReferenceException when there is
            // no application or main window, is swallowed, so the click returns quietly.
            try
            {
                Application.Current.MainWindow.Close();
            }
            catch (System.InvalidOperationException)
            {
                // do nothing
            }
            catch (NullReferenceException)
            {
                // do nothing
            }
        }

        /// <summary>
        /// 蛍光色ペン
        /// </summary>
        private void rdoFuncPenHighlight_Click(object sender, RoutedEventArgs e)
        {
            // The flag is read before changePenState, which sets it to true through
            // changeStateAndStroyboard3; true here means the highlighter was already the active
            // pen.
            bool bNow = false;
            bNow = this.rdoFuncPenHighlight.IsThreeState;
            // The mode and brush are written even if changePenState then returns early because
            // loading is not complete.
            RegHelperCom.Instance.EditingMode = InkCanvasEditingMode.Ink;
            RegHelperCom.MainPaletteBrushType = MyBrushTypes.Highlight;
            this.changePenState();
            // On a repeat click the pen panel toggles: it opens if hidden, and if showing all
            // three panels collapse; on a first click the pen panel replaces the eraser or line
            // type panel only if one of those is showing.
            if (bNow == true)
            {
                if (PenOptionsPanel.IsVisible == false)
                {
                    PenOptionsPanel.Visibility = System.Windows.Visibility.Visible;
                    EraserOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    LineTypePanel.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    PenOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    EraserOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    LineTypePanel.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                if (EraserOptionsPanel.IsVisible == true || LineTypePanel.IsVisible == true)
                {
                    PenOptionsPanel.Visibility = System.Windows.Visibility.Visible;
                    EraserOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    LineTypePanel.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// 黒色ペン
        /// </summary>
        private void rdoFuncPenNormal_Click(object sender, RoutedEventArgs e)
        {
            // Same repeat-click pattern as the highlighter, with Original as the brush, which
            // changePenState sends to changeStateAndStroyboard1.
            bool bNow = this.rdoFuncPenNormal.IsThreeState;
            RegHelperCom.Instance.EditingMode = InkCanvasEditingMode.Ink;
            RegHelperCom.MainPaletteBrushType = MyBrushTypes.Original;
            this.changePenState();
            if (bNow == true)
            {
                if (PenOptionsPanel.IsVisible == false)
                {
                    PenOptionsPanel.Visibility = System.Windows.Visibility.Visible;
                    EraserOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    LineTypePanel.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    PenOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    EraserOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    LineTypePanel.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                if (EraserOptionsPanel.IsVisible == true || LineTypePanel.IsVisible == true)
                {
                    PenOptionsPanel.Visibility = System.Windows.Visibility.Visible;
                    EraserOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    LineTypePanel.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// 選択消しゴム事前処理
        /// </summary>
        private void rdoFuncEraser_Checked(object sender, RoutedEventArgs e)
        {
            // A WPF toggle raises Checked before Click, so this runs before rdoFuncEraser_Click,
            // and on a first click the pre-remove event is raised by both handlers.
            if (this.evtPreSelectedStrokeAndObjectRemoveEvent != null)
            {
                this.evtPreSelectedStrokeAndObjectRemoveEvent();
            }
            // The mode is read before any handler runs, so a change made by the events raised here
            // does not affect the timer decision.
            bool isInkAndGesture = RegHelperCom.Instance.EditingMode == System.Windows.Controls.InkCanvasEditingMode.InkAndGesture;
            myStoryboardTmp = (Storyboard)this.Resources["sbLeft6"];
            myStoryboardTmp.Begin(this);
            if (this.evtIsEraserProcessFalseEvent != null)
            {
                this.evtIsEraserProcessFalseEvent();
            }
            // The timer is started when in InkAndGesture mode or when the eraser was not yet
            // active; a re-check in plain Ink with the eraser already active starts none.
            if (isInkAndGesture || rdoFuncEraser.IsThreeState == false)
            {
                System.Windows.Threading.DispatcherTimer tmpTimer = new System.Windows.Threading.DispatcherTimer();
                tmpTimer.Tick += new EventHandler(tmpEraserCheckTimer_Tick);
                tmpTimer.Interval = TimeSpan.FromMilliseconds(100);
                tmpTimer.Start();
            }
        }



        private void tmpEraserCheckTimer_Tick(object sender, EventArgs e)
        {
            // Unhooking and stopping makes the timer fire only once.
            System.Windows.Threading.DispatcherTimer tmpTimer = sender as System.Windows.Threading.DispatcherTimer;
            tmpTimer.Tick -= tmpEraserCheckTimer_Tick;
            tmpTimer.Stop();
            tmpTimer = null;

            // The tick already runs on the dispatcher thread, so Invoke runs the lambda at once;
            // it marks the eraser active and brings up the eraser panel only if the pen or line
            // type panel is showing.
            Action lambda = () =>
            {
                this.rdoFuncEraser.IsThreeState = true;
                if (this.PenOptionsPanel.IsVisible || this.LineTypePanel.IsVisible)
                {
                    this.EraserOptionsPanel.Visibility = System.Windows.Visibility.Visible;
                    this.PenOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    this.LineTypePanel.Visibility = System.Windows.Visibility.Collapsed;
                }
            };
            // Because this runs 100 ms after Checked, rdoFuncEraser_Click has already read the old
            // IsThreeState value by then.
            this.Dispatcher.Invoke(lambda);
        }

        /// <summary>
        /// 日記スタンプ
        /// </summary>
        private void rdoColorSelect_Click(object sender, RoutedEventArgs e)
        {
            // Only flushes all strokes through the event; the color itself is not changed here.
            if (this.evtFlushStrokesAllEvent != null)
            {
                this.evtFlushStrokesAllEvent();
            }
        }

        /// <summary>
        /// レインボー日記スタンプ
        /// </summary>
        private void btnBGBoardRainbow_Click(object sender, RoutedEventArgs e)
        {
            // Same as rdoColorSelect_Click: only the stroke flush event is raised.
            if (this.evtFlushStrokesAllEvent != null)
            {
                this.evtFlushStrokesAllEvent();
            }
        }
        /// <summary>
        /// 自動非表示機能用
        /// </summary>
        private void chkHidePanel_Click(object sender, RoutedEventArgs e)
        {
            // The check is kept in checkHidePanel so other classes in the assembly can run it too.
            checkHidePanel();
        }

        internal void checkHidePanel()
        {
            // When SidePanelOne is showing, the wing closes and the document toggle is cleared,
            // and nothing else happens.
            if (this.SidePanelOne.IsVisible == true)
            {
                this.sbWingOff();
                this.rdoFuncDocument.IsChecked = false;
            }
            else if (RegHelperCom.Instance.IsMainMenuAutoHide == true)
            {
                // With auto-hide on, the wing closes only if the function toggle was open, and
                // UpdateLayout then runs either way so the layout is applied at once; with
                // auto-hide off nothing happens.
                if (this.rdoFunctionOpen.IsChecked == true)
                {
                    this.sbWingOff();
                    rdoFunctionOpen.IsChecked = false;
                }
                this.UpdateLayout();
            }
        }

        /// <summary>
        /// 消しゴム処理
        /// </summary>
        private void rdoFuncEraser_Click(object sender, RoutedEventArgs e)
        {
            bool bNow = false;
            // Since the Checked handler's timer sets IsThreeState 100 ms later, a first click
            // still reads false here, while a click on an already active eraser reads true.
            bNow = rdoFuncEraser.IsThreeState;
            if (this.evtPreSelectedStrokeAndObjectRemoveEvent != null)
            {
                this.evtPreSelectedStrokeAndObjectRemoveEvent();
            }
            // On a repeat click the eraser panel toggles open or closed; on a first click it
            // replaces the pen or line type panel only if one of them is showing.
            if (bNow == true)
            {
                if (EraserOptionsPanel.IsVisible == false)
                {
                    EraserOptionsPanel.Visibility = System.Windows.Visibility.Visible;
                    PenOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    LineTypePanel.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    PenOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    EraserOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    LineTypePanel.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                if (PenOptionsPanel.IsVisible == true || LineTypePanel.IsVisible == true)
                {
                    EraserOptionsPanel.Visibility = System.Windows.Visibility.Visible;
                    PenOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    LineTypePanel.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Same repeat-click pattern as the highlighter, with Original2 as the brush, which
        /// changePenState sends to changeStateAndStroyboard2.
        /// </summary>
        private void rdoFuncPenPressure_Click(object sender, RoutedEventArgs e)
        {
            bool bNow = false;
            bNow = this.rdoFuncPenPressure.IsThreeState;
            RegHelperCom.Instance.EditingMode = InkCanvasEditingMode.Ink;
            RegHelperCom.MainPaletteBrushType = MyBrushTypes.Original2;
            this.changePenState();
            if (bNow == true)
            {
                if (PenOptionsPanel.IsVisible == false)
                {
                    PenOptionsPanel.Visibility = System.Windows.Visibility.Visible;
                    EraserOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    LineTypePanel.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    PenOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    EraserOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    LineTypePanel.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                if (EraserOptionsPanel.IsVisible == true || LineTypePanel.IsVisible == true)
                {
                    PenOptionsPanel.Visibility = System.Windows.Visibility.Visible;
                    EraserOptionsPanel.Visibility = System.Windows.Visibility.Collapsed;
                    LineTypePanel.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

    }
}

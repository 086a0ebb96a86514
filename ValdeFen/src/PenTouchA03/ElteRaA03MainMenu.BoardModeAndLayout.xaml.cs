/*
 * Drives the floating main menu from outside calls. It switches between Windows, board and
 * presentation modes, syncs the pen type, color, thickness and page buttons to the current
 * settings, and places the menu on screen. Placement writes the fourth child (index 3) of the
 * control's RenderTransform group, a TranslateTransform; AlignMode values 2 and 4 put X at the
 * left edge, other values put it at the screen width minus the scaled body width. bFirstMoveTo
 * marks a menu that has not been placed yet: setArray then skips its storyboard and centers the
 * menu vertically, while MoveTo picks a side from the target point. Screen size, scale ratio,
 * window mode and dynamic colors all come from the shared RegHelperCom state, and OnRender raises
 * doArrangeFirstEvent once, on the first render.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using PenTouchCommon;
using ValdeFen;
using ValdeFen.Commands;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using MyCtrlLib;
using Microsoft.Win32;
using System.Windows.Interop;

namespace PenTouchA03
{
    /// <summary>
    /// ElteRaMainMenu.xaml の相互作用ロジック
    /// </summary>
    public partial class ElteRaA03MainMenu : UserControl
    {
        /// <summary>
        /// 描画モード、消しゴムモード、発表モードのボタンを有効無効に設定する
        /// ピンチの実態取り込みやプレゼンテーションへの対応
        /// </summary>
        /// <param name="mYBOARD_MODE"></param>
        public void SetBoardMode(MYBOARD_MODE mYBOARD_MODE)
        {
            // Each mode sets the print controls, starts its own storyboard from Resources and
            // adjusts the eraser and pen radio buttons. WINDOWS and PRESENTATION also re-place the
            // menu through setPoswithMargin. Any other value does nothing.
            switch (mYBOARD_MODE)
            {
                case MYBOARD_MODE.WINDOWS: //Windows操作モードの場合

                    btnPrinters.IsEnabled = false;

                    rdoPrintSave.IsEnabled = false;
                    rdoPrintOrigin.IsEnabled = false;

                    btnPrintPageSaveOne.IsEnabled = false;
                    btnPrintPageSaveAll.IsEnabled = false;
                    btnPrintPageOriOne.IsEnabled = false;
                    btnPrintPageOriAll.IsEnabled = false;

                    // Begin(this) runs the storyboard with this control as the containing object,
                    // so the storyboard's targets are resolved in this control's name scope.
                    myStoryboardTmp = (Storyboard)Resources["sbModeWindows"];
                    myStoryboardTmp.Begin(this);

                    //ペンの機能メニューの三状態を解除してメニューを開いた時にチェックインしない
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure.IsThreeState = false;
                    rdoFuncPenHighlight.IsThreeState = false;

                    // The document, formula-open and line-type toggles are unchecked here, so none
                    // of them stays selected after the menu switches to Windows operation.
                    eraseSelOff();
                    rdoFuncDocument.IsChecked = false;
                    // 係数式・化学式を開くチェックリセット
                    rdoFunctionOpen.IsChecked = false;

                    rdoFuncLineType.IsChecked = false;
                    noSelectPenColorAndThickness();


                    rdoPenEraseMenu.IsChecked = false;

                    //消しゴムの表示詳細は隠す
                    ToolPanel.Visibility = Visibility.Collapsed;
                    rdoPenEraseMenu.IsChecked = false;

                    sbWingOff();

                    // The menu position is expected in the fourth child (index 3) of the
                    // RenderTransform group. The casts throw if the group holds fewer children or
                    // a different type at that index.
                    TransformGroup tg = (TransformGroup)RenderTransform;
                    TranslateTransform t = (TranslateTransform)tg.Children[3];

                    setPoswithMargin(t);
                    break;
                case MYBOARD_MODE.BOARD://ボードモード

                    // Board mode re-enables the print radio buttons and the four page buttons;
                    // btnPrinters is not written in this case and keeps whatever state it had.
                    rdoPrintSave.IsEnabled = true;
                    rdoPrintOrigin.IsEnabled = true;

                    btnPrintPageSaveOne.IsEnabled = true;
                    btnPrintPageSaveAll.IsEnabled = true;
                    btnPrintPageOriOne.IsEnabled = true;
                    btnPrintPageOriAll.IsEnabled = true;

                    //消しゴムに切り替えておく
                    rdoPenEraseMenu.IsChecked = true;

                    myStoryboardTmp = (Storyboard)Resources["sbModeBoard"];
                    myStoryboardTmp.Begin(this);

                    //線種を消しゴム、選択の場合はツールで描画をする
                    if (RegHelperCom.MainPaletteBrushType != MyBrushTypes.DRAWABLE
                        && RegHelperCom.MainPaletteBrushType != MyBrushTypes.FOMOPENS
                        && RegHelperCom.MainPaletteBrushType != MyBrushTypes.MARKER
                        )
                    {
                        // Runs only when the main palette brush is none of DRAWABLE, FOMOPENS and
                        // MARKER. In that case sbLeft5 is started and the line-type toggle is
                        // checked.
                        myStoryboardTmp = (Storyboard)Resources["sbLeft5"];
                        myStoryboardTmp.Begin(this);

                        rdoFuncLineType.IsChecked = true;
                    }

                    //右とか左とか見えなくしていたら復活
                    if (AlignMode == 3)
                    {
                        // AlignMode 3 restores the right-aligned layout and 2 the left-aligned
                        // one; values 1 and 4 leave the layout as the mode storyboard set it.
                        showRightAlign();
                    }
                    else if (AlignMode == 2)
                    {
                        showLeftAlign();
                    }

                    //消しゴムに切り替える
                    rdoPenEraseMenu.IsChecked = true;
                    break;

                case MYBOARD_MODE.PRESENTATION://プレゼンテーションモード

                    btnPrinters.IsEnabled = false;

                    rdoPrintSave.IsEnabled = false;
                    rdoPrintOrigin.IsEnabled = false;

                    btnPrintPageSaveOne.IsEnabled = false;
                    btnPrintPageSaveAll.IsEnabled = false;
                    btnPrintPageOriOne.IsEnabled = false;
                    btnPrintPageOriAll.IsEnabled = false;

                    rdoPenEraseMenu.IsChecked = true;

                    myStoryboardTmp = (Storyboard)Resources["sbModePresentation"];
                    myStoryboardTmp.Begin(this);

                    //消しゴムに切り替えておく
                    rdoPenEraseMenu.IsChecked = true;

                    // tg and t are reassigned rather than declared, because the declarations in
                    // the WINDOWS section share the switch block's scope.
                    tg = (TransformGroup)RenderTransform;
                    t = (TranslateTransform)tg.Children[3];

                    setPoswithMargin(t);

                    // The margin stays zero unless the menu is on the primary screen while the
                    // shared window mode is WINDOWS. Then the work-area margin is used with top
                    // and bottom cleared, and only one horizontal side is shrunk: Right by 2 if
                    // positive, otherwise Left by 1. Example: a margin of (0, 0, 40, 0) ends with
                    // Right 38.
                    Thickness m = new Thickness(0, 0, 0, 0);
                    if (RegHelperCom.CurrentScreen.Primary && RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.WINDOWS)
                    {
                        //Primaryは作業領域を考慮する
                        m = RegHelperCom.getMarginByWorkingLineRect;

                        //上下には離さない。右は画面端に変更してはいけないから
                        m.Top = 0d;
                        m.Bottom = 0d;

                        if (0d < m.Right)
                        {
                            m.Right = m.Right - 2d;
                        }
                        else if (0d < m.Left)
                        {
                            m.Left = m.Left - 1d;
                        }
                    }
                    
                    // Modes 2 and 4 put X at the left margin. Otherwise X is the screen width
                    // minus the scaled body width; e.g. SWidth 1920, a scaled width of 400 and
                    // Right 38 give 1920 - 400 - 38 = 1482. In resize mode the right margin is not
                    // subtracted.
                    if (AlignMode == 2 || AlignMode == 4)
                    {
                        t.X = 0 + m.Left;
                    }
                    else
                    {
                        // calcSubScale runs before the width product below, so subScale is current
                        // when X is computed on this path.
                        this.calcSubScale();

                        if (RegHelperCom.isResizeMode)
                        {
                            t.X = RegHelperCom.Instance.SWidth
                                - MAIN_BODY_WIDTH398 * scaleFactorW * RegHelperCom.Instance.MenuSizeRatio2018 * subScale;
                        }
                        else
                        {
                            t.X = RegHelperCom.Instance.SWidth
                                - MAIN_BODY_WIDTH398 * scaleFactorW * RegHelperCom.Instance.MenuSizeRatio2018 * subScale - m.Right;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// メニューの配置状態
        /// </summary>
        private int AlignMode
        {
            // The values seen in this class are 1 to 4: 2 and 4 mean left-edge placement and 1 and
            // 3 right-edge placement when X is computed. The setter writes only on change.
            get { return m_AlignMode; }
            set {
                if (m_AlignMode != value)
                {
                    m_AlignMode = value;
                }
            }
        }

        /// <summary>
        /// 現在のカラー設定を呼び出し
        /// </summary>
        public DrawingAttributes DrawingAttributes
        {
            // DrawingAttributes is a reference type, so callers get the stored object itself; the
            // color picker handler below changes its Color in place.
            get { return m_drawingAttr; }
        }

        /// <summary>
        /// 基本色（＊カスタム色を含む）が押された。
        /// </summary>
        private void customColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            //設定反映
            this.DrawingAttributes.Color = e.NewValue;

            //カスタムカラーであるが、動的カラー設定の場合はセットする
            RegHelperCom.Instance.IsOnCustomColor = true;
            // IsOnCustomColor is true only while PenColorCmd runs for this pick and is reset right
            // after, so later color changes see it false.
            PenColorCmd.Execute(e.NewValue, this);
            RegHelperCom.Instance.IsOnCustomColor = false;
        }

        /// <summary>
        /// Forwards the picked background color to evtApplyCustomBgColorEvent; with no subscriber
        /// the pick has no effect.
        /// </summary>
        private void BgBoardCmd_Parameter6(object sender, RoutedPropertyChangedEventArgs<System.Windows.Media.Color> e)
        {
            if (evtApplyCustomBgColorEvent != null)
                evtApplyCustomBgColorEvent(e.NewValue);
        }


        /// <summary>
        /// ペンの線種に対しての調整
        /// </summary>
        /// <param name="MainPaletteBrushType"></param>
        public void setBrushType(MyBrushTypes MainPaletteBrushType)
        {
            // Exactly one of the three pen buttons becomes three-state, matching the brush type.
            // Any other brush type leaves all three as the previous call set them.
            switch ((int)MainPaletteBrushType)
            {
                case (int)MyBrushTypes.DRAWABLE: //主線は三状態
                    rdoFuncPenNormal.IsThreeState = true;
                    rdoFuncPenPressure.IsThreeState = false;
                    rdoFuncPenHighlight.IsThreeState = false;
                    break;
                case (int)MyBrushTypes.FOMOPENS://筆圧
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure.IsThreeState = true;
                    rdoFuncPenHighlight.IsThreeState = false;
                    break;
                case (int)MyBrushTypes.MARKER:  //ハイライト
                    rdoFuncPenNormal.IsThreeState = false;
                    rdoFuncPenPressure.IsThreeState = false;
                    rdoFuncPenHighlight.IsThreeState = true;
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// レイアウトルートのレンダートランスフォームを返す
        /// </summary>
        public TransformGroup getLayoutRootRendertransform()
        {
            // Because of the as cast, this returns null when grdLayoutRoot's RenderTransform is
            // not a TransformGroup.
            return this.grdLayoutRoot.RenderTransform as TransformGroup;
        }

        /// <summary>
        /// Gives focus first to the text box, then to the first visible control among the writing,
        /// presentation and window mode images and btnF6, checked in that order. If none of them is
        /// visible, no second Focus call is made.
        /// </summary>
        public void window8bugfixFocus()
        {
            txtMouseFocusBugFix.Focus();
            if (this.imgLeft_writingmode.IsVisible)
            {
                imgLeft_writingmode.Focus();
            }
            else if (this.imgLeft_ptmode.IsVisible)
            {
                imgLeft_ptmode.Focus();
            }
            else if (this.imgLeft_windowmode.IsVisible)
            {
                imgLeft_windowmode.Focus();
            }
            else if (this.btnF6.IsVisible)
            {
                btnF6.Focus();
            }
        }

        /// <summary>
        ///  「＜」「＞」ボタンを操作可能にする
        /// </summary>
        public void SetPageEnabled(bool? b_pre, bool? b_next)
        {
            // A null argument leaves that direction's six buttons untouched. A true or false value
            // is written to both IsEnabled and IsHitTestVisible, so a disabled button also stops
            // receiving hit tests. Example: SetPageEnabled(null, false) disables only the six next
            // buttons.
            if (b_pre != null)
            {
                btnPagePre1.IsEnabled = b_pre ?? false;
                btnPagePre1.IsHitTestVisible = b_pre ?? false;

                btnPagePre2.IsEnabled = b_pre ?? false;
                btnPagePre2.IsHitTestVisible = b_pre ?? false;

                btnPagePre3.IsEnabled = b_pre ?? false;
                btnPagePre3.IsHitTestVisible = b_pre ?? false;

                btnPagePre4.IsEnabled = b_pre ?? false;
                btnPagePre4.IsHitTestVisible = b_pre ?? false;

                btnPagePre5.IsEnabled = b_pre ?? false;
                btnPagePre5.IsHitTestVisible = b_pre ?? false;

                btnPagePre6.IsEnabled = b_pre ?? false;
                btnPagePre6.IsHitTestVisible = b_pre ?? false;
            }

            if (b_next != null)
            {
                btnPageNext1.IsEnabled = b_next ?? false;
                btnPageNext1.IsHitTestVisible = b_next ?? false;

                btnPageNext2.IsEnabled = b_next ?? false;
                btnPageNext2.IsHitTestVisible = b_next ?? false;

                btnPageNext3.IsEnabled = b_next ?? false;
                btnPageNext3.IsHitTestVisible = b_next ?? false;

                btnPageNext4.IsEnabled = b_next ?? false;
                btnPageNext4.IsHitTestVisible = b_next ?? false;

                btnPageNext5.IsEnabled = b_next ?? false;
                btnPageNext5.IsHitTestVisible = b_next ?? false;

                btnPageNext6.IsEnabled = b_next ?? false;
                btnPageNext6.IsHitTestVisible = b_next ?? false;
            }
        }
        /// <summary>
        /// Assigning false does not store false. It reloads the five dynamic color labels from
        /// DynamicColor1 to DynamicColor5 and stores true, so after any assignment the property
        /// reads true.
        /// </summary>
        public bool colorNameOK
        {
            get { return this.m_colorNameOK; }
            set
            {
                if (value == false)
                {
                    this.rdoColor1.Content = getColorName(RegHelperCom.Instance.DynamicColor1);
                    this.rdoColor2.Content = getColorName(RegHelperCom.Instance.DynamicColor2);
                    this.rdoColor3.Content = getColorName(RegHelperCom.Instance.DynamicColor3);
                    this.rdoColor4.Content = getColorName(RegHelperCom.Instance.DynamicColor4);
                    this.rdoColor5.Content = getColorName(RegHelperCom.Instance.DynamicColor5);
                    this.m_colorNameOK = true;
                }
                else
                {
                    this.m_colorNameOK = value;
                }
            }
        }

        /// <summary>
        ///  色設定に対してのラジオボタンの調整
        /// </summary>
        public void setColor(System.Windows.Media.Color c)
        {
	        if(RegHelperCom.Instance.DynamicColorMode)
	        {
		        // The labels are loaded from the dynamic colors once; afterwards colorNameOK is
		        // true and this block is skipped until someone assigns false again.
		        if (colorNameOK == false)
		        {
			        this.rdoColor1.Content = getColorName(RegHelperCom.Instance.DynamicColor1);
			        this.rdoColor2.Content = getColorName(RegHelperCom.Instance.DynamicColor2);
			        this.rdoColor3.Content = getColorName(RegHelperCom.Instance.DynamicColor3);
			        this.rdoColor4.Content = getColorName(RegHelperCom.Instance.DynamicColor4);
			        this.rdoColor5.Content = getColorName(RegHelperCom.Instance.DynamicColor5);
			        this.colorNameOK = true;
		        }

		        // The comparisons run in the order 5, 4, 3, 1, 2 and the first match is checked
		        // and returns. When two slots hold the same color, the earlier one in that order
		        // wins; e.g. equal slots 5 and 1 check rdoColor5. No match falls through to
		        // rdoColorSelect.
		        if(c==RegHelperCom.Instance.DynamicColor5)
		        {
			        rdoColor5.IsChecked = true;
			        return;
		        }
		        if(c==RegHelperCom.Instance.DynamicColor4)
		        {
			        rdoColor4.IsChecked = true;
			        return;
		        }
		        if(c==RegHelperCom.Instance.DynamicColor3)
		        {
			        rdoColor3.IsChecked = true;
			        return;
		        }
		        if(c==RegHelperCom.Instance.DynamicColor1)
		        {
			        rdoColor1.IsChecked = true;
			        return;
		        }
		        if(c==RegHelperCom.Instance.DynamicColor2)
		        {
			        rdoColor2.IsChecked = true;
			        return;
		        }

		        // 本当はここに来てはだめだが
		        rdoColorSelect.IsChecked = true;   //選択
	        }
	        else
	        {
		        // Outside dynamic mode only Black, White, DodgerBlue, Red and Yellow have their
		        // own buttons. Orange, Green, DarkBlue, Magenta and any other color check
		        // rdoColorSelect.
		        if(c == System.Windows.Media.Colors.Black)
		        {
			        rdoColorBlack.IsChecked = true;   //ブラック
			        return;
		        } 
		        if(c == System.Windows.Media.Colors.White)
		        {
			        rdoColorWhite.IsChecked = true;   //ホワイト
			        return;
		        } 
		        if(c == System.Windows.Media.Colors.Orange)
		        {
			        rdoColorSelect.IsChecked = true;  //選択
			        return;
		        } 
		        if(c == System.Windows.Media.Colors.DodgerBlue)
		        {
			        rdoColorBlue.IsChecked = true;   //青
			        return;
		        } 
		        if(c == System.Windows.Media.Colors.Red)
		        {
			        rdoColorRed.IsChecked = true;     //赤
			        return;
		        } 
		        if ( c == System.Windows.Media.Colors.Yellow)
		        {
			        rdoColorYellow.IsChecked = true;   // 黄
                    // Yellow is the only color whose button is also marked for re-render after
                    // checking.
                    this.rdoColorYellow.InvalidateVisual();

			        return;
		        } 
		        if(c == System.Windows.Media.Colors.Green)
		        {
			        rdoColorSelect.IsChecked = true;   //緑
			        return;
		        } 
		        if(c == System.Windows.Media.Colors.DarkBlue)
		        {
			        rdoColorSelect.IsChecked = true;   //紫
			        return;
		        } 
		        if(c == System.Windows.Media.Colors.Magenta)
		        {
			        rdoColorSelect.IsChecked = true;   //マゼンダ
			        return;
		        }
		        rdoColorSelect.IsChecked = true;   //選択
	        }
        }

        /// <summary>
        ///  線の太さに対してのラジオボタンの調整
        /// </summary>
        /// <param name="idx"></param>
        public void setPenTichkness(int idx)
        {
            // Indices 1 to 6 check the matching thickness button. Any other index, including 0,
            // changes nothing, so the previous check stays.
            switch (idx)
            {
                case 1:
                    rdoThickness1.IsChecked = true;
                    return;
                case 2:
                    rdoThickness2.IsChecked = true;
                    return;
                case 3:
                    rdoThickness3.IsChecked = true;
                    return;
                case 4:
                    rdoThickness4.IsChecked = true;
                    return;
                case 5:
                    rdoThickness5.IsChecked = true;
                    return;
                case 6:
                    rdoThickness6.IsChecked = true;
                    return;
                default:
                    break;
            }
        }

        /// <summary>
        ///  消しゴムラジオボタンを操作状態に設定する
        /// </summary>
        public void setRdoEraseObjectChecked(bool p)
        {
            // p goes straight to IsChecked, so false unchecks the object eraser button.
            this.rdoEraserObject.IsChecked = p;
        }

        /// <summary>
        /// 描画モードを操作
        /// </summary>
        public void procSbPenNoSelect(bool bForce = false)
        {
            // bForce clears the three-state flag on the pen buttons and unchecks thickness 2 to 4,
            // the five color buttons and all twelve shape buttons, whatever the editing or window
            // mode. Thickness 1, 5 and 6 and the yellow button keep their state.
            if (bForce)
            {
                this.rdoFuncPenNormal.IsThreeState = false;
                this.rdoFuncPenPressure.IsThreeState = false;
                this.rdoFuncPenHighlight.IsThreeState = false;

                rdoThickness2.IsChecked = false;
                rdoThickness3.IsChecked = false;
                rdoThickness4.IsChecked = false;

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
            }
            else
            {
                //選択からの状態を元に戻す    
                if (RegHelperCom.Instance.EditingMode != System.Windows.Controls.InkCanvasEditingMode.Ink)
                {
                    // Three-state is cleared in every editing mode except Ink; in Ink mode the
                    // buttons keep what setBrushType set.
                    this.rdoFuncPenNormal.IsThreeState = false;
                    this.rdoFuncPenPressure.IsThreeState = false;
                    this.rdoFuncPenHighlight.IsThreeState = false;
                }

                // 選択モードから描画に戻る場合
                switch (RegHelperCom.Instance.EditingMode)
                {
                    case System.Windows.Controls.InkCanvasEditingMode.Select:
                        // Runs only in Select mode with rdoUCMainMenu explicitly unchecked; a null
                        // IsChecked is not equal to false, so an indeterminate menu button skips
                        // it too. The pen buttons are unchecked before sbPenNoSelectEdit begins.
                        if (this.rdoUCMainMenu.IsChecked == false)
                        {
                            myStoryboardTmp = (Storyboard)Resources["sbPenNoSelectEdit"];
                            this.rdoFuncPenNormal.IsChecked = false;
                            this.rdoFuncPenPressure.IsChecked = false;
                            this.rdoFuncPenHighlight.IsChecked = false;
                            myStoryboardTmp.Begin(this);
                            eraseSelOff();
                            this.rdoFuncDocument.IsChecked = false;
                            // 係数式・化学式を開くチェックリセット
                            this.rdoFunctionOpen.IsChecked = false;
                            this.rdoUCMainMenu.IsChecked = false;
                        }
                        break;
                    default:
                        break;
                }

                //消しゴムの機能が選べる状態からそうでない状態になった時
                if (RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.WINDOWS)
                {
                    // In Windows window mode the same thickness, color and shape buttons as in the
                    // bForce branch are unchecked.
                    rdoThickness2.IsChecked = false;
                    rdoThickness3.IsChecked = false;
                    rdoThickness4.IsChecked = false;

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
                }
            }
        }

        /// <summary>
        /// 拡大率部分をset
        /// </summary>
        public void setChkFuncMagnify(bool b)
        {
            // Writes IsThreeState, not IsChecked, on the magnify check box.
            chkFuncMagnify.IsThreeState = b;
        }

        /// <summary>
        /// 縦方向の拡大率を設定する
        /// </summary>
        public void setScaleFactorH(double s)
        {
            // scaleFactorH feeds the vertical centering in setArray and every size term in MoveTo.
            scaleFactorH = s;
        }

        /// <summary>
        /// 縦方向の拡大率を取得する
        /// </summary>
        public double getScaleFactorH()
        {
            return scaleFactorH;
        }

        /// <summary>
        ///  配置位置を現在値で更新する
        /// </summary>
        public void setArray()
        {
                // Reapplies the last placement recorded by setArray(int): 2, or 1 for any other
                // value that was passed.
                setArray(nLatestSettingPos);
        }
        public void showMaxF6()
        {
            // Right-side values 1 and 3 become 3 with the right layout. Any other value, including
            // 2, becomes 4 with the left layout.
            if (AlignMode == 1 || AlignMode == 3)
            {
                AlignMode = 3;
                showRightAlign();
            }else{
                AlignMode = 4;
                showLeftAlign();
            }
        }

        /// <summary>
        /// メニュー位置を任意位置に配置する
        /// </summary>
        /// <param name="p"></param>
        public void setArray(int p)
        {
            // UpdateLayout runs first so that ActualHeight is current before the vertical
            // centering below uses it.
            bool b = false;
            this.UpdateLayout();

            //RenderTransformを調整しておく
            TransformGroup tg = (TransformGroup)RenderTransform;
            TranslateTransform t = (TranslateTransform)tg.Children[3];
            // Only 2 has its own case. Every other p takes the default case and is recorded as 1.
            switch (p)
            {
                case 2: //左に出す

                    // Skipped on the first placement. Later, a visible btnHideThisToLeft gives
                    // sbF6maxedR, AlignMode 3 and doAlign(1), while a visible btnF6 gives
                    // sbF6minedR and AlignMode 1 with the tool panel and wing hidden. If neither
                    // is visible, AlignMode keeps its value.
                    if (bFirstMoveTo == false)
                    {
                        //表示状態に応じたストーリーボードに変更する
                        if (btnHideThisToLeft.IsVisible == true)
                        {
                            myStoryboardTmp = (Storyboard)Resources["sbF6maxedR"];
                            myStoryboardTmp.Begin(this);
                            AlignMode = 3;
                            doAlign(1);
                        }
                        else if (btnF6.IsVisible == true)
                        {
                            myStoryboardTmp = (Storyboard)Resources["sbF6minedR"];
                            myStoryboardTmp.Begin(this);
                            AlignMode = 1;
                            ToolPanel.Visibility = Visibility.Collapsed;
                            sbWingOff();
                        }
                    }

                    //
                    //同一マシン上で実行した画面のポジションの補正
                    //
                    Thickness m_;
                    // Same work-area margin rule as in presentation mode; the else branch sets m_
                    // to zero so it is assigned on both paths.
                    if (RegHelperCom.CurrentScreen.Primary && RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.WINDOWS)
                    {
                        //Primaryは作業領域を考慮する
                        m_ = RegHelperCom.getMarginByWorkingLineRect;

                        //上下には離さない。右は画面端に変更してはいけないから
                        m_.Top = 0d;
                        m_.Bottom = 0d;

                        if (0d < m_.Right)
                        {
                            m_.Right = m_.Right - 2d;
                        }
                        else if (0d < m_.Left)
                        {
                            m_.Left = m_.Left - 1d;
                        }
                    }
                    else
                    {
                        m_ = new Thickness(0, 0, 0, 0);
                    }

                    // X uses subScale as it currently stands, since this path does not call
                    // calcSubScale.
                    if (AlignMode == 4 || AlignMode == 2)
                    {
                        t.X = 0 + m_.Left;
                    }
                    else
                    {
                        t.X = RegHelperCom.Instance.SWidth
                            - MAIN_BODY_WIDTH398 * scaleFactorW * RegHelperCom.Instance.MenuSizeRatio2018 * subScale - m_.Right;
                    }

                    //表示時で一度も移動していない場合
                    if (bFirstMoveTo)
                    {
                        // On the first placement Y centers the scaled height; e.g. SHeight 1080
                        // and a scaled height of 600 give (1080 - 600) / 2 = 240. Later calls keep
                        // Y and set b so that ShowAutoRange runs.
                        bFirstMoveTo = false;
                        //縦方向の中辺設定
                        t.Y = (RegHelperCom.Instance.SHeight - this.ActualHeight * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2018 * subScale) / 2;
                    }
                    else
                    {
                        //位置調整を行う
                        b = true;
                    }
                    // Both the recorded position and bSetedArray_1or2 are written on every call,
                    // the first placement included.
                    nLatestSettingPos = 2;
                    bSetedArray_1or2 = true;
                    break;
                default:
                    //左上に出す

                    if (bFirstMoveTo == false)
                    {
                        //表示状態に応じたストーリーボードに変更する
                        if (btnHideThisToLeft.IsVisible == true)
                        {
                            // Mirrors case 2 with the left storyboards: a visible
                            // btnHideThisToLeft gives sbF6minedL and AlignMode 4 with the panel
                            // and wing hidden, and a visible btnF6 gives sbF6maxedL and AlignMode
                            // 2 without doAlign.
                            myStoryboardTmp = (Storyboard)Resources["sbF6minedL"];
                            myStoryboardTmp.Begin(this);
                            AlignMode = 4;
                            ToolPanel.Visibility = Visibility.Collapsed;
                            sbWingOff();
                        }
                        else if (btnF6.IsVisible == true)
                        {
                            myStoryboardTmp = (Storyboard)Resources["sbF6maxedL"];
                            myStoryboardTmp.Begin(this);
                            AlignMode = 2;
                        }
                    }

                    //
                    //同一マシン上で実行した画面のポジションの補正
                    //
                    m_ = new Thickness(0, 0, 0, 0);
                    if (RegHelperCom.CurrentScreen.Primary && RegHelperCom.Instance.CurrentWindowMode == MYBOARD_MODE.WINDOWS)
                    {
                        //Primaryは作業領域を考慮する
                        m_ = RegHelperCom.getMarginByWorkingLineRect;

                        //上下には離さない。右は画面端に変更してはいけないから
                        m_.Top = 0d;
                        m_.Bottom = 0d;

                        if (0d < m_.Right)
                        {
                            m_.Right = m_.Right - 2d;
                        }
                        else if (0d < m_.Left)
                        {
                            m_.Left = m_.Left - 1d;
                        }
                    }

                    if (AlignMode == 2 || AlignMode == 4)
                    {
                        t.X = 0 + m_.Left;
                    }
                    else
                    {
                        t.X = RegHelperCom.Instance.SWidth
                        - MAIN_BODY_WIDTH398 * scaleFactorW * RegHelperCom.Instance.MenuSizeRatio2018 * subScale - m_.Right;
                    }

                    //起動時で一度も移動していない場合
                    if (bFirstMoveTo)
                    {
                        bFirstMoveTo = false;
                        //縦方向の中辺設定
                        t.Y = (RegHelperCom.Instance.SHeight - this.ActualHeight * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2018 * subScale) / 2;
                    }
                    else
                    {
                        //位置調整を行う
                        b = true;
                    }
                    nLatestSettingPos = 1;
                    bSetedArray_1or2 = true;
                    break;
            }

            //メニューのポジションを調整する場合はバルーン表示を調整する
            if (b)
            {

                // Only calls after the first placement reach this.
                ShowAutoRange();
            }

            //かまぼっこ状態でネストハンブルガーが表示されている場合は非表示にする
            if (this.btnF6.IsVisible && this.ToolPanel.IsVisible)
            {
                // Whichever case ran, a ToolPanel that is visible together with btnF6 is collapsed
                // at the end.
                this.ToolPanel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 矢印ボタンのポイントが起動時左にいるか右にいるか
        /// </summary>
        public void setArrayPoint()
        {
            // Raises doMainArrayByPointEvent when it has a subscriber; otherwise nothing happens.
            if (doMainArrayByPointEvent != null)
                doMainArrayByPointEvent();
        }

        /// <summary>
        /// 任意の位置に移動させる
        /// </summary>
        public void MoveTo(double x, double y)
        {
            //指定座標が-1,-1の場合は画面右側に割り当てる
            if (x == -1 && y == -1)
            {
                // (-1, -1) puts the menu's scaled center at three quarters of the screen width
                // (plus 1) and at half the height. Example: SWidth 1920 and a scaled width of 400
                // give x = 1440 - 200 + 1 = 1241.
                x = RegHelperCom.Instance.SWidth * 3 / 4 - this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio2018 * scaleFactorH / 2d + 1;
                y = RegHelperCom.Instance.SHeight / 2 - this_ActualHeight() * RegHelperCom.Instance.MenuSizeRatio2018 * scaleFactorH / 2d;
            }

            //表示時で一度も移動していない場合は
            if (bFirstMoveTo)
            {
                // On the first move the side follows the menu's scaled center. Past the middle of
                // the screen it uses sbF6maxedL and AlignMode 3; otherwise it uses sbF6maxedR,
                // AlignMode 2 and doAlign(1). Later moves keep the current layout.
                bFirstMoveTo = false;
                //画面右側の場合はかまぼこ左開きに変更する
                if (RegHelperCom.Instance.SWidth / 2 < (x) + (this_ActualWidth() * RegHelperCom.Instance.MenuSizeRatio2018 * scaleFactorH / 2d))
                {
                    myStoryboardTmp = (Storyboard)Resources["sbF6maxedL"];
                    myStoryboardTmp.Begin(this);
                    AlignMode = 3;
                }
                else
                {
                    myStoryboardTmp = (Storyboard)Resources["sbF6maxedR"];
                    myStoryboardTmp.Begin(this);
                    AlignMode = 2;
                    doAlign(1);
                }

            }

            //指定箇所を計算してみる
            TransformGroup tg = (TransformGroup)RenderTransform;
            TranslateTransform t = (TranslateTransform)tg.Children[3];

            double minx = 0;
            // this_WingWidth returns 0, so minx is 0 and maxx is SWidth minus the scaled width;
            // e.g. 1920 - 400 = 1520. The vertical limit uses the measured ActualHeight.
            minx = this_WingWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2018 * -1;
            double maxx = RegHelperCom.Instance.SWidth - minx - this_ActualWidth() * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2018;
            double miny = 0;
            double maxy = RegHelperCom.Instance.SHeight - this.ActualHeight * scaleFactorH * RegHelperCom.Instance.MenuSizeRatio2018;

            //画面エリアに収まるように調整する
            if (x < minx) x = minx;
            else if (maxx < x) x = maxx;
            // x and y are clamped separately so the scaled menu stays inside the screen; e.g. a
            // requested x of 1700 with maxx 1520 becomes 1520.
            if (y < miny) y = miny;
            else if (maxy < y) y = maxy;

            //設定する
            t.X = x;
            t.Y = y;

            // WingShowOneProcess gets the clamped X, not the requested one.
            WingShowOneProcess(t.X, true);
        }

        private double this_ActualWidth()
        {
            // Returns the fixed body width rather than the measured ActualWidth, so MoveTo's
            // horizontal math does not depend on layout having run.
            return MAIN_BODY_WIDTH398;
        }

        private double this_WingWidth()
        {
            // Returning 0 makes minx 0 in MoveTo, so the menu may not extend past the left screen
            // edge.
            return 0;
        }

        /// <summary>
        /// 起動時の位置設定
        /// WindowsやD&Dで呼ばれた時の追加アクションを行う
        /// </summary>
        /// <param name="drawingContext"></param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // bFirst is cleared before doArrangeFirstEvent is raised, so a render started from the
            // handler does not raise it again. Every later render does only the base rendering.
            base.OnRender(drawingContext);

            if (bFirst == true)
            {
                bFirst = false;                

                //Windows用の追加アクション
                if (doArrangeFirstEvent != null)
                    doArrangeFirstEvent();
            }
        }
    }
}

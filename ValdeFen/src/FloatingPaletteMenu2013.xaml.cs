/*
 * Implements a floating WPF palette menu: category check boxes open sub-panels, and pen, colour,
 * thickness and background controls write to drawing settings that other code shares. The palette
 * is placed through the TranslateTransform at index 3 of the outer palette's RenderTransform
 * group. Dragging the thumb moves only the inner grid and adds up the offset, which the
 * parameterless Show later moves onto the outer palette. The Act and Multi flags are mirrored into
 * static fields on PowerInkWindow. The six category check boxes act as a set: checking one
 * unchecks the other five, and each Unchecked handler collapses its own panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using PenTouchCommon;
using MyCtrlLib;
using System.Windows.Media.Animation;

namespace ValdeFen
{
	public partial class FloatingPaletteMenu2013 : UserControl
	{
		private bool m_ISActOn = false;

		/// <summary>
		/// Returns the shared attributes object from RegHelperCom each time, so colour and width
		/// changes made here reach every other user of that object.
		/// </summary>
		private DrawingAttributes DrawingAttributes
		{
			get { return RegHelperCom.MainPaletteDrawingAttributes; }
		}

		public bool ISActOn
		{
			get { return m_ISActOn; }
			// The setter writes the local field and the shared static, but the getter reads only
			// the local field.
			set
			{
				m_ISActOn = value;
				PowerInkWindow.MainPaletteIsActOn = value;
			}
		}

		/// <summary>
		/// There is no backing field here: the flag is stored only in the PowerInkWindow static.
		/// </summary>
		private bool IsMultiOn
		{
			get { return PowerInkWindow.MainPaletteIsMultiOn; }
			set
			{
				PowerInkWindow.MainPaletteIsMultiOn = value;
			}
		}

		internal void showHideChkMulti(bool b) {
			if (b) {
				chkMulti.Visibility = Visibility.Visible;
			} else {
				// Collapsed, unlike Hidden, also frees the check box's layout space.
				chkMulti.Visibility = Visibility.Collapsed;
			}
		}

		public FloatingPaletteMenu2013()
		{
			// InitializeComponent runs only in these modes (SBMODE too: its bottom menu sets this palette). In any other mode every named
			// element stays null, which is why several handlers test the check boxes for null
			// first.
			if ((RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.Quadavio) ||
				(RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.PPSViewer) || (RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.SBMODE)) {
					InitializeComponent();
			}
		}
		private void initPalette()
		{
			initPalette2013();
		}

		public void Show(double Left, double Top)
		{
			// Places the palette so it is centred on the given point, adjusted for menu scale. Any
			// pending drag offset is reset here without being applied, unlike the parameterless
			// Show.
			initPalette();

			TransformGroup tgGridMain = (TransformGroup)gridMain2013.RenderTransform;
			// Both transform groups must hold a TranslateTransform at index 3, or this cast
			// throws.
			TranslateTransform ttGridMain = (TranslateTransform)(tgGridMain).Children[3];
			ttGridMain.X = 0;
			ttGridMain.Y = 0;
			moveDeltaX = 0;
			moveDeltaY = 0;

			/// 이동시킨 좌표를 원래대로 되돌림.
			TransformGroup tgPalletMenu2013 = (TransformGroup)PowerInkWindow.Instance.paletteMenu2013.RenderTransform;
			TranslateTransform ttPalletMenu2013 = (TranslateTransform)(tgPalletMenu2013).Children[3];

			// Worked example: a CWidth of 1920 gives a ratio of 1.5, an addableWidth of
			// 306*1.5=459 and an addableHeight of 222*1.5=333. With MenuSizeRatio 0.8, X becomes
			// Left minus half the width plus 0.2*459=91.8, and the last term (1-1.5)/1920 is
			// almost nothing.
			double ratio = PowerInkWindow.CWidth() / 1280;
			double addableWidth = (318 - 12) * ratio;
			double addableHeight = (234 - 12) * ratio;

			ttPalletMenu2013.X = Left - this.ActualWidth / 2 + (1 - RegiHelperSrc.Instance.MenuSizeRatio) * addableWidth + (1 - ratio) / PowerInkWindow.CWidth();
			ttPalletMenu2013.Y = Top - this.ActualHeight / 2 + (1 - RegiHelperSrc.Instance.MenuSizeRatio) * addableHeight + (1 - ratio) / PowerInkWindow.CHeight();

			this.Visibility = Visibility.Visible;

			CExpendAppLink.Instance.ShowTopCamIfExists();
		}

		/// <summary>
		/// The drag offset, in inner-grid units, added up by Thumb_DragDelta2 since the last Show.
		/// Show() uses it and then resets it to zero.
		/// </summary>
		double moveDeltaX = 0;
		double moveDeltaY = 0;
		/// <summary>
		/// Guards userControl_Loaded, because Loaded can fire again each time the control re-enters
		/// the visual tree.
		/// </summary>
		bool IsLoadOneTime = false;

		internal void Show() {

			initPalette2013();

			TransformGroup tgGridMain = (TransformGroup)gridMain2013.RenderTransform;
			TranslateTransform ttGridMain = (TranslateTransform)(tgGridMain).Children[3];

			/// 이동시킨 좌표를 원래대로 되돌림.
			TransformGroup tgPalletMenu2013 = (TransformGroup)PowerInkWindow.Instance.paletteMenu2013.RenderTransform;
			TranslateTransform ttPalletMenu2013 = (TranslateTransform)(tgPalletMenu2013).Children[3];
			// The ScaleTransform at index 0 turns the inner-grid drag offset into outer palette
			// units.
			ScaleTransform stPalletMenu2013 = (ScaleTransform)tgPalletMenu2013.Children[0];

			// Moves the drag from the inner grid onto the outer palette. For example, a drag of
			// (40, 20) at a scale of 0.8 adds (32, 16) here, and then the grid's own translation
			// is cleared.
			ttPalletMenu2013.X += moveDeltaX * stPalletMenu2013.ScaleX;
			ttPalletMenu2013.Y += moveDeltaY * stPalletMenu2013.ScaleY;

			ttGridMain .X = 0;
			ttGridMain.Y = 0;
			moveDeltaX = 0;
			moveDeltaY = 0;

			/// 최초 실행시.
			bool isFirstShow = false;
			// An exact (0,0) translation is taken to mean the palette has never been placed.
			if ((ttPalletMenu2013.X == 0) && (ttPalletMenu2013.Y == 0)) {
				isFirstShow = true;
			} else {
				/// min
				double ratio = PowerInkWindow.CWidth() / 1280;
				double addableWidth = (318-12) * ratio;
				double addableHeight = (234-12) * ratio;

				// The bounds use the same offset formula as Show(Left, Top), with 0 as the minimum
				// point and the client size as the maximum point. Both are then converted by
				// dividing by ratioX.
				double minLeft = 0
					- this.ActualWidth / 2
					+ (1 - RegiHelperSrc.Instance.MenuSizeRatio) * (addableWidth)
					+ (1 - ratio) / PowerInkWindow.CWidth()
					;
				double minTop = 0
					- this.ActualHeight / 2
					+ (1 - RegiHelperSrc.Instance.MenuSizeRatio) * (addableHeight)
					+ (1 - ratio) / PowerInkWindow.CHeight()
					;
				minLeft = minLeft / PowerInkWindow.ratioX;
				minTop = minTop / PowerInkWindow.ratioX;

				/// max
				double maxLeft = 0
					+ PowerInkWindow.CWidth()
					- this.ActualWidth / 2
					+ (1 - RegiHelperSrc.Instance.MenuSizeRatio) * addableWidth
					+ (1 - ratio) / PowerInkWindow.SWidth()
					;
				double maxTop = 0
					+ PowerInkWindow.CHeight()
					- this.ActualHeight / 2
					+ (1 - RegiHelperSrc.Instance.MenuSizeRatio) * addableHeight
					+ (1 - ratio) / PowerInkWindow.SHeight()
					;
				maxLeft = maxLeft / PowerInkWindow.ratioX - this.ActualWidth / 4 * ratio / PowerInkWindow.ratioX;   // 우측은 넉넉하게
				maxTop = maxTop / PowerInkWindow.ratioX;

				// Any translation outside the allowed range is handled like a first show, so the
				// palette is centred again instead of being left off screen.
				if ((ttPalletMenu2013.X < minLeft)
					|| (ttPalletMenu2013.X > maxLeft)
					|| (ttPalletMenu2013.Y < minTop)
					|| (ttPalletMenu2013.Y > maxTop)) {
						isFirstShow = true;
				}
			}

			if (isFirstShow) {
				double slideHeight = PowerInkWindow.CHeight();
				// Centres the scaled palette in the client area. For example, CWidth 1920, ratioX
				// 1.5, ActualWidth 400 and MenuSizeRatio 0.8 give (1280-320)/2=480.
				ttPalletMenu2013.X = (PowerInkWindow.CWidth() / PowerInkWindow.ratioX - this.ActualWidth * RegiHelperSrc.Instance.MenuSizeRatio) / 2;
				ttPalletMenu2013.Y = (slideHeight / PowerInkWindow.ratioX - this.ActualHeight * RegiHelperSrc.Instance.MenuSizeRatio) / 2;

				// Top alignment makes the Y translation count from the top edge. The invalidate
				// calls queue a new layout pass and redraw with the new placement.
				this.VerticalAlignment = VerticalAlignment.Top;
				this.InvalidateArrange();
				this.InvalidateMeasure();
				this.InvalidateVisual();
			}

			this.Visibility = Visibility.Visible;

			CExpendAppLink.Instance.ShowTopCamIfExists();
		}

		/// <summary>
		/// Setting each box to false raises its Unchecked handler only if it was checked;
		/// collapsing the grids directly also covers boxes that were already unchecked.
		/// </summary>
		private void initPalette2013()
		{
			chkEraser.IsChecked = false;
			chkLine.IsChecked = false;
			chkPenColor.IsChecked = false;
			chkThick.IsChecked = false;
			chkViewer.IsChecked = false;
			chkBgBoard.IsChecked = false;

			gridLine.Visibility = Visibility.Collapsed;
			gridColor.Visibility = Visibility.Collapsed;
			gridThick.Visibility = Visibility.Collapsed;
			gridErasers.Visibility = Visibility.Collapsed;
			gridViewers.Visibility = Visibility.Collapsed;
			gridBgBoards.Visibility = Visibility.Collapsed;
		}

		private void chkAct_Checked(object sender, RoutedEventArgs e)
		{
			// If the named elements were never created, the exception is swallowed here and the
			// flag is left as it was.
			try {
				ISActOn = true;
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkAct_Unchecked(object sender, RoutedEventArgs e)
		{
			try {
				ISActOn = false;
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkMulti_Checked(object sender, RoutedEventArgs e)
		{
			try {
				IsMultiOn = true;
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkMulti_Unchecked(object sender, RoutedEventArgs e)
		{
			try {
				IsMultiOn = false;
			} catch (Exception) {
				// ignored.
			}
		}


		/// <summary>
		/// Resets the palette so that every sub-panel starts closed on the next Show, then hides
		/// the control.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			initPalette();
			this.Visibility = Visibility.Collapsed;
		}

		private void Thumb_DragCompleted2(object sender, DragCompletedEventArgs e)
		{
			// Frees the mouse and stylus captured in Thumb_DragStarted2, so input goes back to the
			// rest of the window.
			dragThumb2.ReleaseMouseCapture();
			dragThumb2.ReleaseStylusCapture();
		}

		private void Thumb_DragDelta2(object sender, DragDeltaEventArgs e)
		{
			TransformGroup tg = (TransformGroup)gridMain2013.RenderTransform;
			TranslateTransform ttg = (TranslateTransform)(tg).Children[3];
			// Only the inner grid moves during the drag; the outer palette does not move until the
			// next Show().
			ttg.X += e.HorizontalChange;
			ttg.Y += e.VerticalChange;

			moveDeltaX += e.HorizontalChange;
			moveDeltaY += e.VerticalChange;

			// Marks the event handled so that parent elements do not also act on this drag.
			e.Handled = true;
		}

		private void Thumb_DragStarted2(object sender, DragStartedEventArgs e)
		{
			// Mouse and stylus are both captured so the drag keeps receiving input when the
			// pointer leaves the thumb.
			dragThumb2.CaptureMouse();
			dragThumb2.CaptureStylus();
		}
		private void eraseCmd1_Click(object sender, RoutedEventArgs e)
		{
			// Clears all four pen-type toggles.
			rtbPen.IsChecked = false;
			rtbCPen.IsChecked = false;
			rtbHPen.IsChecked = false;
			rtbOptPen.IsChecked = false;
		}

		private void chkThick_Checked(object sender, RoutedEventArgs e)
		{
			try {
				gridThick.Visibility = Visibility.Visible;
				// Unchecking the other five boxes runs their Unchecked handlers, which collapse
				// their panels, so only the thickness panel stays open.
				chkEraser.IsChecked = false;
				chkLine.IsChecked = false;
				chkPenColor.IsChecked = false;
				chkViewer.IsChecked = false;
				chkBgBoard.IsChecked = false;
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkThick_Unchecked(object sender, RoutedEventArgs e)
		{
			try {
				gridThick.Visibility = Visibility.Collapsed;
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkLine_Checked(object sender, RoutedEventArgs e)
		{
			try {
				gridLine.Visibility = Visibility.Visible;
				chkThick.IsChecked = false;
				chkEraser.IsChecked = false;
				chkPenColor.IsChecked = false;
				chkViewer.IsChecked = false;
				chkBgBoard.IsChecked = false;
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkLine_Unchecked(object sender, RoutedEventArgs e)
		{
			try {
				gridLine.Visibility = Visibility.Collapsed;
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkPenColor_Checked(object sender, RoutedEventArgs e)
		{
			try {
				gridColor.Visibility = Visibility.Visible;
				chkLine.IsChecked = false;
				chkThick.IsChecked = false;
				chkEraser.IsChecked = false;
				chkViewer.IsChecked = false;
				chkBgBoard.IsChecked = false;
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkPenColor_Unchecked(object sender, RoutedEventArgs e)
		{
			try {
				gridColor.Visibility = Visibility.Collapsed;
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkEraser_Checked(object sender, RoutedEventArgs e)
		{
			try {
				gridErasers.Visibility = Visibility.Visible;
				chkPenColor.IsChecked = false;
				chkLine.IsChecked = false;
				chkThick.IsChecked = false;
				chkViewer.IsChecked = false;
				chkBgBoard.IsChecked = false;
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkEraser_Unchecked(object sender, RoutedEventArgs e)
		{
			try {
				gridErasers.Visibility = Visibility.Collapsed;
			} catch (Exception) {
				// ignored.
			}
		}

		private void rtbOptPen_Checked(object sender, RoutedEventArgs e)
		{
			try {
				// In the modes that skip InitializeComponent these fields are null, and the null
				// test stops the handler there.
				if ((chkEraser != null) &&
						(chkLine != null) &&
						(chkPenColor != null) &&
						(chkThick != null)) {
					// The line panel is closed unless Act is on. Every shape radio button except
					// rdoPenFree is then cleared.
					if (chkAct.IsChecked == null || !((bool)chkAct.IsChecked)) {
						chkLine.IsChecked = false;
					}

					rdoPenRectangle.IsChecked = false;
					rdoPenHorizontal.IsChecked = false;
					rdoPenDiagramRevision.IsChecked = false;
					rdoPenEllipse.IsChecked = false;
					rdoPenIndicate.IsChecked = false;
					rdoPenPolygon.IsChecked = false;
					rdoPenRightAngleTriangle.IsChecked = false;
					rdoPenStrait.IsChecked = false;
					rdoPenTriangle.IsChecked = false;
					rdoPenDottedLine.IsChecked = false;
					rdoPenWave.IsChecked = false;
				}
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkViewer_Checked(object sender, RoutedEventArgs e)
		{
			try {
				gridViewers.Visibility = Visibility.Visible;
				chkThick.IsChecked = false;
				chkEraser.IsChecked = false;
				chkLine.IsChecked = false;
				chkPenColor.IsChecked = false;
				chkBgBoard.IsChecked = false;
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkViewer_Unchecked(object sender, RoutedEventArgs e)
		{
			try {
				gridViewers.Visibility = Visibility.Collapsed;
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkBgBoard_Checked(object sender, RoutedEventArgs e)
		{
			try {
				gridBgBoards.Visibility = Visibility.Visible;
				chkThick.IsChecked = false;
				chkEraser.IsChecked = false;
				chkLine.IsChecked = false;
				chkPenColor.IsChecked = false;
				chkViewer.IsChecked = false;
			} catch (Exception) {
				// ignored.
			}
		}

		private void chkBgBoard_Unchecked(object sender, RoutedEventArgs e)
		{
			try {
				gridBgBoards.Visibility = Visibility.Collapsed;
			} catch (Exception) {
				// ignored.
			}
		}

		private void userControl_Loaded(object sender, RoutedEventArgs e)
		{
			if (IsLoadOneTime == false) {
				IsLoadOneTime = true;
				/// 생성할 시점 설정.
				if (RegiHelperSrc.Instance.CheckedPaletteAutoHide) {
					chkAct.IsChecked = false;
				} else {
					chkAct.IsChecked = true;
				}
				/// XP 이하이면 펜 상황선을 사용 안 함.
				OperatingSystem os = Environment.OSVersion;
				Version ver = os.Version;
				if (ver.Major < 6) {
					rdoPenDiagramRevision.Visibility = Visibility.Collapsed;
				}

				Panel.SetZIndex(this, 100);
			}
		}

		private void rtbPen_Checked(object sender, RoutedEventArgs e)
		{
			try {
				if ((chkEraser != null) &&
						(chkLine != null) &&
						(chkPenColor != null) &&
						(chkThick != null)) {
					// After this branch chkLine stays checked only when Act is on and the line
					// panel was already open. Otherwise it ends up unchecked.
					if ((chkAct.IsChecked != null) && (((bool)chkAct.IsChecked))) {
						if (chkLine.IsChecked == null || ((bool)chkLine.IsChecked) == false) {
							chkLine.IsChecked = false;
						}
					} else {
						chkLine.IsChecked = false;
					}
				}
			} catch (Exception) {
				// ignored.
			}
		}

		private void rtbCPen_Checked(object sender, RoutedEventArgs e)
		{
			try {
				if ((chkEraser != null) &&
						(chkLine != null) &&
						(chkPenColor != null) &&
						(chkThick != null)) {
					// Unlike rtbOptPen_Checked, this also clears rdoPenFree, so no drawing shape
					// is left selected.
					rdoPenFree.IsChecked = false;
					rdoPenRectangle.IsChecked = false;
					rdoPenHorizontal.IsChecked = false;
					rdoPenDiagramRevision.IsChecked = false;
					rdoPenEllipse.IsChecked = false;
					rdoPenIndicate.IsChecked = false;
					rdoPenPolygon.IsChecked = false;
					rdoPenRightAngleTriangle.IsChecked = false;
					rdoPenStrait.IsChecked = false;
					rdoPenTriangle.IsChecked = false;
					rdoPenDottedLine.IsChecked = false;
					rdoPenWave.IsChecked = false;
				}
			} catch (Exception) {
				// ignored.
			}
		}

		private void rtbHPen_Checked(object sender, RoutedEventArgs e)
		{
			try {
				if ((chkEraser != null) &&
						(chkLine != null) &&
						(chkPenColor != null) &&
						(chkThick != null)) {
					// The same reset as rtbCPen_Checked: every shape radio button is cleared,
					// rdoPenFree included.
					rdoPenFree.IsChecked = false;
					rdoPenRectangle.IsChecked = false;
					rdoPenHorizontal.IsChecked = false;
					rdoPenDiagramRevision.IsChecked = false;
					rdoPenEllipse.IsChecked = false;
					rdoPenIndicate.IsChecked = false;
					rdoPenPolygon.IsChecked = false;
					rdoPenRightAngleTriangle.IsChecked = false;
					rdoPenStrait.IsChecked = false;
					rdoPenTriangle.IsChecked = false;
					rdoPenDottedLine.IsChecked = false;
					rdoPenWave.IsChecked = false;
				}
			} catch (Exception) {
				// ignored.
			}
		}

		private void customColorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
		{
			// The colour is written to the shared attributes first, and then the pen colour
			// command is executed with the same colour and this control as target.
			DrawingAttributes.Color = e.NewValue;
			Commands.PenColorCmd.Execute(e.NewValue, this);
		}

		private void PenColor_Click(object sender, RoutedEventArgs e)
		{
		}

		private void PenThickness_Click(object sender, RoutedEventArgs e)
		{
			// CommandParameter must be a string holding an integer, or the cast or int.Parse
			// throws, and nothing here catches it.
			int i = int.Parse((string)((ButtonBase)sender).CommandParameter);
			int n = RegiHelperSrc.Instance.GetPenWidth(i);

			// Width and height get the same value taken from the index, so the pen tip keeps equal
			// dimensions.
			DrawingAttributes.Width = n;
			DrawingAttributes.Height = n;
		}

		private void BgBoardCmd_Parameter6(object sender, RoutedPropertyChangedEventArgs<Color> e)
		{
			// Applies the colour the user picked as the custom background.
			PowerInkWindow.Instance.ApplyCustomBgColor(e.NewValue);
		}

		internal void doPenThickNess(int idx)
		{
			// All six are cleared first, so an idx outside 1 to 6 leaves no thickness selected.
			rdoThickness1.IsChecked = false;
			rdoThickness2.IsChecked = false;
			rdoThickness3.IsChecked = false;
			rdoThickness4.IsChecked = false;
			rdoThickness5.IsChecked = false;
			rdoThickness6.IsChecked = false;

			if (idx == 1) { rdoThickness1.IsChecked = true; }
			else if (idx == 2) { rdoThickness2.IsChecked = true; }
			else if (idx == 3) { rdoThickness3.IsChecked = true; }
			else if (idx == 4) { rdoThickness4.IsChecked = true; }
			else if (idx == 5) { rdoThickness5.IsChecked = true; }
			else if (idx == 6) { rdoThickness6.IsChecked = true; }
		}

		internal void doShowThick() {
			// Checking the box raises chkThick_Checked, which opens the thickness panel and closes
			// the others.
			chkThick.IsChecked = true;
		}

		private void rdoColorSelect_Click(object sender, RoutedEventArgs e)
		{
			// Passes null as both sender and event arguments to the window's flushStrokesAll.
			PowerInkWindow.Instance.flushStrokesAll(null, null);
		}

		private void btnBgRainbow_Click(object sender, RoutedEventArgs e)
		{
			// The same flushStrokesAll call as rdoColorSelect_Click, with null sender and null
			// arguments.
			PowerInkWindow.Instance.flushStrokesAll(null, null);
		}
	}
}

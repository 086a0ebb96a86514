/*
 * A small dialog offering actions on the current ink selection: yes, edit (select), clone, style
 * copy and cancel. Each action stores a code in the public value field and raises OkClicked with
 * the dialog itself, so a subscriber reads value to learn the choice. The static helpers
 * newSelection and newSelectionNoAdorner take selected strokes off the main ink canvas of
 * PowerInkWindow.Instance and put zoom-scaled clones into the adorner's inner canvas, positioned
 * in view coordinates. Stylus and touch input use a two-step pattern: a first contact focuses a
 * button and raises its z-index to 1 ("armed"), and a later down event on an armed button runs its
 * click. Mouse input pairs left-button down and up through btnIdx.
 */
using PenTouchCommon;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ValdeFen
{
    public partial class SelectDialog : UserControl
    {
        /// <summary>
        /// The handler receives the dialog itself, so the subscriber can read value from it.
        /// </summary>
        public delegate void OkClickedHandler(SelectDialog sender);

        /// <summary>
        /// The event starts with a no-op handler, so raising it works even when no one has
        /// subscribed.
        /// </summary>
        public event OkClickedHandler OkClicked = e => { };

        /// <summary>
        /// Codes set by the handlers: 1 yes, 2 select, 3 clone, 4 style copy, 9 cancel. It starts
        /// at 9, the same code cancel uses.
        /// </summary>
        public int value = 9;
        /// <summary>
        /// Records which button last got a mouse left-button down: 1 for edit, 2 for clone, and 0
        /// before any press.
        /// </summary>
        private int btnIdx;
        public SelectDialog()
        {
            InitializeComponent();
            // In the two product modes named here, the edit, clone and style-copy buttons are
            // hidden, and the label spans both rows and takes hits. Clicking the label then does
            // the select action through txtLabel_MouseLeftButtonUp.
            if (RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.PRODUCTMODE_D007 ||
                RegiHelperSrc.ProductMode == RegHelperCom.enumProductMode.PRODUCTMODE_D008) 
            {
                btnEdit.Visibility = System.Windows.Visibility.Hidden;
                btnClone.Visibility = System.Windows.Visibility.Hidden;
                btnStyleCopy.Visibility = System.Windows.Visibility.Hidden;
                Grid.SetRowSpan(this.txtLabel, 2);
                this.txtLabel.IsHitTestVisible = true;
            }
        }

        private void btnYes_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.value = 1;
            if (OkClicked != null)
            {
                OkClicked(this);
            }
        }

        /// <summary>
        /// The adorner is built before subscribers are notified, so they already see the selected
        /// strokes moved into it.
        /// </summary>
        private void btnEdit_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.value = 2; // select
            newSelection();
            if (OkClicked != null)
            {
                OkClicked(this);
            }
        }
                
        /// <summary>
        /// Works only on the canvas's own selection. If the selection bounds are empty, nothing
        /// changes except the IsStaticFirst flag.
        /// </summary>
        internal static void newSelection()
        {
            ResizeThumb.IsStaticFirst = true;
            System.Windows.Rect strokebound = new System.Windows.Rect();
            // Layout is updated first so that GetSelectionBounds reflects any pending layout
            // changes.
            PowerInkWindow.Instance.canvas.UpdateLayout();
            strokebound = PowerInkWindow.Instance.canvas.GetSelectionBounds();
            if (!strokebound.IsEmpty)
            {
                System.Windows.Ink.StrokeCollection selectedStrokeCol = PowerInkWindow.Instance.canvas.GetSelectedStrokes();
                bool isValidSelection = true;
                if (isValidSelection)
                {
                    // This scale converts canvas coordinates into the zoomed view's coordinates
                    // for placing and sizing the adorner.
                    double currentZoomScale = PowerInkWindow.Instance.getZoomScale(false);
                    PowerInkWindow.Instance.CanvasAdorner.IsHitTestVisible = true;
                    PowerInkWindow.Instance.CanvasAdorner.Visibility = System.Windows.Visibility.Visible;
                    PowerInkWindow.Instance.CanvasAdornerInnerCanvas.Visibility = System.Windows.Visibility.Visible;
                    if (PowerInkWindow.Instance.canvas.EditingMode != System.Windows.Controls.InkCanvasEditingMode.Select)
                        PowerInkWindow.Instance.AdornerMenuInvoker.Visibility = System.Windows.Visibility.Hidden;
                    else
                        PowerInkWindow.Instance.AdornerMenuInvoker.Visibility = System.Windows.Visibility.Visible;
                    System.Windows.Controls.Primitives.Selector.SetIsSelected(PowerInkWindow.Instance.CanvasAdorner, true);
                    double leftPadding = PowerInkWindow.Instance.getZoomviewPaddingLeft();
                    double topPadding = PowerInkWindow.Instance.getZoomviewPaddingTop();
                    // The scaled bound is shifted by the scroll offset and padding. For example,
                    // Left 100, scale 2, HorizontalOffset 50 and padding 10 give 100*2-50+10 =
                    // 160.
                    System.Windows.Controls.Canvas.SetLeft(PowerInkWindow.Instance.CanvasAdorner, strokebound.Left * currentZoomScale - PowerInkWindow.Instance.zoomView.HorizontalOffset + leftPadding);
                    System.Windows.Controls.Canvas.SetTop(PowerInkWindow.Instance.CanvasAdorner, strokebound.Top * currentZoomScale - PowerInkWindow.Instance.zoomView.VerticalOffset + topPadding);
                    // The size only scales: a width of 80 at scale 1.5 becomes 120.
                    PowerInkWindow.Instance.CanvasAdorner.Width = strokebound.Width * currentZoomScale;
                    PowerInkWindow.Instance.CanvasAdorner.Height = strokebound.Height * currentZoomScale;
                    RotateTransform rt = PowerInkWindow.Instance.CanvasAdorner.RenderTransform as RotateTransform;
                    // Any earlier rotation of the adorner is cleared, so the new selection starts
                    // at angle 0.
                    if (rt != null) { rt.Angle = ((double)0.0f); }
                    // The inner canvas gets a clone, so it holds its own copies while the
                    // originals are removed from the main canvas below.
                    PowerInkWindow.Instance.CanvasAdornerInnerCanvas.Strokes = selectedStrokeCol.Clone();

                    PowerInkWindow.Instance.canvas.DoSkipMouseUp = true;
                    PowerInkWindow.Instance.canvas.PrevSelectedStrokesCount = PowerInkWindow.Instance.CanvasAdornerInnerCanvas.Strokes.Count;


                    // Moves the clone so the bound's top-left lands at 0,0 of the adorner and
                    // scales it. A stroke point at x=130 with Left 100 and scale 2 becomes
                    // 130*2-100*2 = 60.
                    offsetStrokes(PowerInkWindow.Instance.CanvasAdornerInnerCanvas.Strokes, -strokebound.Left, -strokebound.Top, currentZoomScale);
                    // Taking the strokes off, a clone's copy and putting them back (flushStrokesAll) are one undo step.
                    PowerInkWindow.Instance.canvas.CommandStack.BeginAction();
                    // Runs after the clone is taken, so the selected strokes remain only as the
                    // copies held by the adorner.
                    PowerInkWindow.Instance.canvas.RemoveSelectedItem();
                    ResizeThumb.IsStaticFirst = true;
                    if (ResizeThumb.InstanceOfSelection != null)
                    {
                        // The resize thumb keeps its own snapshot of the already offset and scaled
                        // strokes, taken before ReInitCustomStrokes runs.
                        ResizeThumb.InstanceOfSelection.originStrokesCollection = PowerInkWindow.Instance.CanvasAdornerInnerCanvas.Strokes.Clone();
                    }
                    PowerInkWindow.Instance.CanvasAdornerInnerCanvas.ReInitCustomStrokes(true);
                    PowerInkWindow.Instance.CanvasAdornerInnerCanvas.InvalidateVisual();
                }
            }
        }

        /// <summary>
        /// Like newSelection, except that the caller supplies the strokes, the bounds come from the
        /// collection itself, no undo action is begun, and a failing removal is ignored. An empty
        /// collection changes nothing except the IsStaticFirst flag.
        /// </summary>
        internal static void newSelectionNoAdorner(System.Windows.Ink.StrokeCollection selectedStrokeCol)
        {
            ResizeThumb.IsStaticFirst = true;
            System.Windows.Rect strokebound = new System.Windows.Rect();
            if (selectedStrokeCol.Count > 0)
            {
                strokebound = selectedStrokeCol.GetBounds();
                bool isValidSelection = true;
                if (isValidSelection)
                {
                    double currentZoomScale = PowerInkWindow.Instance.getZoomScale(false);
                    PowerInkWindow.Instance.CanvasAdorner.Visibility = System.Windows.Visibility.Visible;
                    PowerInkWindow.Instance.CanvasAdornerInnerCanvas.Visibility = System.Windows.Visibility.Visible;
                    // Outside Select mode, the menu invoker shows only when the latest board
                    // gesture is "Select". Otherwise hit testing is enabled and the invoker is
                    // hidden. In this method IsHitTestVisible is set only on that branch.
                    if (PowerInkWindow.Instance.canvas.EditingMode != System.Windows.Controls.InkCanvasEditingMode.Select)
                    {
                        if (RegiHelperSrc.Instance.RGLatestBoardDataGesture == "Select")
                        {
                            PowerInkWindow.Instance.AdornerMenuInvoker.Visibility = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            PowerInkWindow.Instance.CanvasAdorner.IsHitTestVisible = true;
                            PowerInkWindow.Instance.AdornerMenuInvoker.Visibility = System.Windows.Visibility.Hidden;
                        }
                    }
                    else
                        PowerInkWindow.Instance.AdornerMenuInvoker.Visibility = System.Windows.Visibility.Visible;
                    System.Windows.Controls.Primitives.Selector.SetIsSelected(PowerInkWindow.Instance.CanvasAdorner, true);
                    double leftPadding = PowerInkWindow.Instance.getZoomviewPaddingLeft();
                    double topPadding = PowerInkWindow.Instance.getZoomviewPaddingTop();
                    System.Windows.Controls.Canvas.SetLeft(PowerInkWindow.Instance.CanvasAdorner, strokebound.Left * currentZoomScale - PowerInkWindow.Instance.zoomView.HorizontalOffset + leftPadding);
                    System.Windows.Controls.Canvas.SetTop(PowerInkWindow.Instance.CanvasAdorner, strokebound.Top * currentZoomScale - PowerInkWindow.Instance.zoomView.VerticalOffset + topPadding);
                    PowerInkWindow.Instance.CanvasAdorner.Width = strokebound.Width * currentZoomScale;
                    PowerInkWindow.Instance.CanvasAdorner.Height = strokebound.Height * currentZoomScale;
                    RotateTransform rt = PowerInkWindow.Instance.CanvasAdorner.RenderTransform as RotateTransform;
                    if (rt != null) { rt.Angle = ((double)0.0f); }
                    PowerInkWindow.Instance.CanvasAdornerInnerCanvas.Strokes = selectedStrokeCol.Clone();
                    offsetStrokes(PowerInkWindow.Instance.CanvasAdornerInnerCanvas.Strokes, -strokebound.Left, -strokebound.Top, currentZoomScale);
                    ResizeThumb.IsStaticFirst = true;
                    if (ResizeThumb.InstanceOfSelection != null)
                    {
                        ResizeThumb.InstanceOfSelection.originStrokesCollection = PowerInkWindow.Instance.CanvasAdornerInnerCanvas.Strokes.Clone();
                    }
                    // StrokeCollection.Remove throws when any given stroke is missing from the
                    // canvas. The exception is swallowed, so the adorner keeps showing the clone
                    // either way.
                    try
                    {
                        PowerInkWindow.Instance.canvas.Strokes.Remove(selectedStrokeCol);
                    }
                    catch (System.Exception)
                    {
                    }
                    PowerInkWindow.Instance.CanvasAdornerInnerCanvas.ReInitCustomStrokes(true);
                    PowerInkWindow.Instance.CanvasAdornerInnerCanvas.InvalidateVisual();
                    PowerInkWindow.Instance.hearBeatStrokePivotObject = false;
                    PowerInkWindow.Instance.hearBeatStrokeObjectMoveGesture = false;
                }
            }
        }

        /// <summary>
        /// Maps a point (px,py) to (scale*(px+x), scale*(py+y)): a translation followed by scaling
        /// about the origin. Passing true also transforms the stylus tips. With x=-100 and scale 2,
        /// px=130 becomes 60.
        /// </summary>
        public static void offsetStrokes(System.Windows.Ink.StrokeCollection strokeCollection, double x, double y, double scale)
        {
            System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix(scale, 0, 0, scale, x * scale, y * scale);
            strokeCollection.Transform(matrix, true);
        }
        /// <summary>
        /// A pure translation by (x,y), with stylus tips transformed too.
        /// </summary>
        public static void offsetStrokes(System.Windows.Ink.StrokeCollection strokeCollection, double x, double y)
        {
            System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix(1, 0, 0, 1, x, y);
            strokeCollection.Transform(matrix, true);
        }
        /// <summary>
        /// Scales about the origin (0,0), not about the strokes' own corner.
        /// </summary>
        public static void scaleStrokes(System.Windows.Ink.StrokeCollection strokeCollection, double scale)
        {
            System.Windows.Media.Matrix matrix = new System.Windows.Media.Matrix(scale, 0, 0, scale, 0, 0);
            strokeCollection.Transform(matrix, true);
        }

        /// <summary>
        /// bClone is set only after subscribers return and only when the event is non-null.
        /// </summary>
        private void btnClone_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.value = 3; // clone
            if (OkClicked != null)
            {
                OkClicked(this);
                PowerInkWindow.Instance.bClone = true;
            }
        }

        private void btnStyleCopy_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.value = 4; // style copy
            if (OkClicked != null)
            {
                OkClicked(this);
            }
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.value = 9; // cancel
            if (OkClicked != null)
            {
                OkClicked(this);
            }
        }

        /// <summary>
        /// Activation disarms every button, so a stale z-index of 1 cannot fire a click.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            InitZIndex();
        }

        /// <summary>
        /// A z-index of 1 marks the armed button, and this resets all five to 0. The arming
        /// handlers call it before raising one button, so at most one is armed at a time.
        /// </summary>
        internal void InitZIndex()
        {
            Panel.SetZIndex(btnYes, 0);
            Panel.SetZIndex(btnCancel, 0);
            Panel.SetZIndex(btnClone, 0);
            Panel.SetZIndex(btnEdit, 0);
            Panel.SetZIndex(btnStyleCopy, 0);
        }

        /// <summary>
        /// Fires only on a press over a button that is already focused and armed, that is, the
        /// second stylus contact. The event is marked handled in every case.
        /// </summary>
        private void btnEdit_StylusButtonDown(object sender, StylusButtonEventArgs e)
        {
            if (((Button)sender).IsFocused && Panel.GetZIndex((Button)sender) == 1)
                btnEdit_Click(sender, null);
            e.Handled = true;
        }

        private void btnClone_StylusButtonDown(object sender, StylusButtonEventArgs e)
        {
            if (((Button)sender).IsFocused && Panel.GetZIndex((Button)sender) == 1)
                btnClone_Click(sender, null);
            e.Handled = true;
        }

        /// <summary>
        /// Style copy and yes are only armed on stylus down. No handler in this class runs their
        /// click from stylus input.
        /// </summary>
        private void btnStyleCopy_StylusButtonDown(object sender, StylusButtonEventArgs e)
        {
            btnStyleCopy.Focus();
            InitZIndex();
            Panel.SetZIndex(btnStyleCopy, 1);
        }

        private void btnYes_StylusButtonDown(object sender, StylusButtonEventArgs e)
        {
            btnYes.Focus();
            InitZIndex();
            Panel.SetZIndex(btnYes, 1);
        }

        private void btnCancel_StylusButtonDown(object sender, StylusButtonEventArgs e)
        {
            if (((Button)sender).IsFocused && Panel.GetZIndex((Button)sender) == 1)
                btnCancel_Click(sender, null);
            e.Handled = true;
        }

        /// <summary>
        /// Touch down fires when the button is armed, without the focus check the stylus path uses.
        /// TouchEnter arms the button first.
        /// </summary>
        private void btnEdit_TouchDown(object sender, TouchEventArgs e)
        {
            if (Panel.GetZIndex((Button)sender) == 1)
                btnEdit_Click(sender, null);
        }


        /// <summary>
        /// Entering with the stylus arms edit, and a later StylusButtonDown can then fire it.
        /// </summary>
        private void btnEdit_StylusEnter(object sender, StylusButtonEventArgs e)
        {
            btnEdit.Focus();
            InitZIndex();
            Panel.SetZIndex(btnEdit, 1);
        }

        private void btnEdit_TouchEnter(object sender, TouchEventArgs e)
        {
            btnEdit.Focus();
            InitZIndex();
            Panel.SetZIndex(btnEdit, 1);
        }

        private void btnClone_TouchDown(object sender, TouchEventArgs e)
        {
            if (Panel.GetZIndex((Button)sender) == 1)
                btnClone_Click(sender, null);
        }


        private void btnClone_StylusEnter(object sender, StylusButtonEventArgs e)
        {
            btnClone.Focus();
            InitZIndex();
            Panel.SetZIndex(btnClone, 1);
        }

        private void btnClone_TouchEnter(object sender, TouchEventArgs e)
        {
            btnClone.Focus();
            InitZIndex();
            Panel.SetZIndex(btnClone, 1);
        }

        /// <summary>
        /// Drags the dialog by adding each delta to its translate transform, so movements add up
        /// across drag events.
        /// </summary>
        private void thumb_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            SelectDialog_Trans.X += e.HorizontalChange;
            SelectDialog_Trans.Y += e.VerticalChange;
        }

        private void btnEdit_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }
        /// <summary>
        /// The up handlers fire only if the matching button received the last down. btnIdx is not
        /// cleared afterwards.
        /// </summary>
        private void btnEdit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            btnIdx = 1;
        }
        private void btnEdit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (btnIdx == 1)
            {
                // Null arguments are passed here, and btnEdit_Click does not read them.
                btnEdit_Click(null, null);
            }
        }
        private void btnClone_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            btnIdx = 2;
        }
        private void btnClone_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (btnIdx == 2)
            {
                btnClone_Click(null, null);
            }
        }

        /// <summary>
        /// A label click runs the same select sequence as the edit button, including building the
        /// adorner before notifying.
        /// </summary>
        private void txtLabel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
                this.value = 2; // select
                newSelection();
                if (OkClicked != null)
                {
                    OkClicked(this);
                }
        }
    }
}

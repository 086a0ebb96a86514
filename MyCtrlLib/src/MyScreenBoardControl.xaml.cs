/*
 * A floating WPF screen board that hosts seven stacked InkCanvas boards, one per tab, each with a
 * back canvas behind it, and lets the user draw, erase, pick colours, change pen width and tip
 * shape, and set background images and opacity per board. Tab selection is the hub:
 * tabControl_SelectionChanged and InitBoard point the shared canvas field at the selected board,
 * and most handlers then act on that field. Per-tab pen width, opacity and background path are
 * kept in seven-slot arrays indexed by tab, where tab 0 pairs with imgColor7 and tab 6 with
 * imgColor1. The control also moves, resizes, rotates, maximises and docks itself left or right.
 * Pen width is read from and clamped against the RegiHelper settings singleton.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Controls.Primitives;
using ValdeFen;
using System.Windows.Threading;


namespace MyCtrlLib
{
    public partial class MyScreenBoardControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Native kernel32 call that returns the milliseconds elapsed since the system started, as
        /// a 64-bit count.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern long GetTickCount64();

        /// <summary>
        /// Millisecond clock used to time the click window of the pen-thickness thumb drag.
        /// </summary>
        public static long TickMillis()
        {
            return GetTickCount64();
        }

        /// <summary>
        /// Background image path last applied to each of the seven canvases, compared by
        /// smartUpdateBackground to avoid rebuilding an unchanged image brush.
        /// </summary>
        private string[] arr_inkCanvas_Background = new string[7];
        /// <summary>
        /// Per-tab background opacity written by the opacity slider, applied first in
        /// InitBoardBackground and then overridden there by dAlpaSlde for tabs 0 to 5.
        /// </summary>
        private double[] arr_opacity = new double[7];
        /// <summary>
        /// Per-tab pen width, indexed by tab; InitBoard resets all seven slots when the registry
        /// pen width changes.
        /// </summary>
        private int[] arr_penWidth = new int[7];

        /// <summary>
        /// Per-tab slider opacity; being static, it is shared by every instance of this control,
        /// and each construction resets all slots to 1.0.
        /// </summary>
        static private double[] dAlpaSlde = new double[7];
        private int m_penWidth = 3;

        /// <summary>
        /// When true, changePenTip builds a tall rectangular calligraphic tip, otherwise a slightly
        /// elongated ellipse; toggled by chkPenType_Click, thick_mid_MouseLeftButtonDown and a
        /// short click on the thickness thumb.
        /// </summary>
        private bool PenTypeMagic;
        /// <summary>
        /// Set from the constructor's first argument; used as the width of every grid and canvas,
        /// as the maximised width and as the cap in resizeThumb_DragDelta.
        /// </summary>
        private double w;
        /// <summary>
        /// Set from the constructor's second argument; used as the height of every grid and canvas
        /// and as the maximised height.
        /// </summary>
        private double h;
        private Size endSize;
        private double initialAngle;
        private double prevAngle;
        private Vector startVector;
        private Point centerPoint;
        /// <summary>
        /// Position and size saved by btnMaximizeSize_Click and restored by btnNormalSize_Click.
        /// </summary>
        private Rect m_normalRect;
        /// <summary>
        /// Drag, resize-start and rotate handlers return early while this is Maximized.
        /// </summary>
        private System.Windows.WindowState m_windowState;
        /// <summary>
        /// The board currently being edited; reassigned from GetInkCanvas on tab change, focus and
        /// width changes, and read by almost every handler, so it stays null until a tab has been
        /// selected.
        /// </summary>
        private InkCanvas canvas;
        /// <summary>
        /// Last expanded width, remembered before collapsing to 35 so a double-click on the resize
        /// thumb can expand back to it.
        /// </summary>
        private double saveWidth;
        /// <summary>
        /// Registry pen width seen at the last InitBoard; a different value on the next call resets
        /// every tab's width.
        /// </summary>
        private int saved_env_penWidth;
        /// <summary>
        /// Guards userControl_Loaded so its setup runs only on the first Loaded event.
        /// </summary>
        private bool IsLoadOneTime;
        /// <summary>
        /// Margin added to the collapsed width of 35: widths of at least 44 count as expanded.
        /// </summary>
        private int alpha = 9;

        /// <summary>
        /// Dependency property whose value decides isUseMagicStick; only the literal "CursorType3"
        /// turns it on.
        /// </summary>
        static public readonly DependencyProperty CursorType3Property = DependencyProperty.Register(
            "CursorType3",
            typeof(string),
            typeof(MyScreenBoardControl),
            new FrameworkPropertyMetadata(CursorType3PropertyChanged));
        public string CursorType3
        {
            get { return (string)this.GetValue(CursorType3Property); }
            set { this.SetValue(CursorType3Property, value); }
        }
        /// <summary>
        /// Change callback that writes the new value back through the CLR property, so the stored
        /// value equals e.NewValue.
        /// </summary>
        private static void CursorType3PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ts = d as MyScreenBoardControl;
            if (e.Property.Equals(CursorType3Property))
            {
                ts.CursorType3 = e.NewValue as string;
            }
        }

        public MyScreenBoardControl()
        {
        }

        private Size startSize = new Size(1280, 768);

        /// <summary>
        /// Sizes every grid, ink canvas and back canvas to the same pw by ph, gives all seven
        /// boards a DarkBlue pen and hooks stroke collect and erase handlers, so each board keeps
        /// its tab indicator current. InitializeComponent must run first because all the named
        /// elements come from it.
        /// </summary>
        public MyScreenBoardControl(double pw, double ph)
        {
            InitializeComponent();

            // Starts every tab at full opacity and at the registry pen width, and remembers that
            // width so InitBoard can detect a later change.
            saved_env_penWidth = ValdeFen.RegiHelper.Instance.PenWidthS;
            for (int i = 0; i < arr_opacity.Length; i++)
            {
                arr_opacity[i] = 1;
                arr_penWidth[i] = saved_env_penWidth;
            }

            w = pw;
            h = ph;
            inkGrid0.Width = w;
            inkGrid1.Width = w;
            inkGrid2.Width = w;
            inkGrid3.Width = w;
            inkGrid4.Width = w;
            inkGrid5.Width = w;
            inkGrid6.Width = w;

            inkGrid0.Height = h;
            inkGrid1.Height = h;
            inkGrid2.Height = h;
            inkGrid3.Height = h;
            inkGrid4.Height = h;
            inkGrid5.Height = h;
            inkGrid6.Height = h;

            inkCanvas0.Width = w;
            inkCanvas1.Width = w;
            inkCanvas2.Width = w;
            inkCanvas3.Width = w;
            inkCanvas4.Width = w;
            inkCanvas5.Width = w;
            inkCanvas6.Width = w;

            inkCanvas0.Height = h;
            inkCanvas1.Height = h;
            inkCanvas2.Height = h;
            inkCanvas3.Height = h;
            inkCanvas4.Height = h;
            inkCanvas5.Height = h;
            inkCanvas6.Height = h;

            inkCanvas0Back.Width = w;
            inkCanvas1Back.Width = w;
            inkCanvas2Back.Width = w;
            inkCanvas3Back.Width = w;
            inkCanvas4Back.Width = w;
            inkCanvas5Back.Width = w;
            inkCanvas6Back.Width = w;

            inkCanvas0Back.Height = h;
            inkCanvas1Back.Height = h;
            inkCanvas2Back.Height = h;
            inkCanvas3Back.Height = h;
            inkCanvas4Back.Height = h;
            inkCanvas5Back.Height = h;
            inkCanvas6Back.Height = h;

            inkCanvas0.DefaultDrawingAttributes.Color = Colors.DarkBlue;
            inkCanvas1.DefaultDrawingAttributes.Color = Colors.DarkBlue;
            inkCanvas2.DefaultDrawingAttributes.Color = Colors.DarkBlue;
            inkCanvas3.DefaultDrawingAttributes.Color = Colors.DarkBlue;
            inkCanvas4.DefaultDrawingAttributes.Color = Colors.DarkBlue;
            inkCanvas5.DefaultDrawingAttributes.Color = Colors.DarkBlue;
            inkCanvas6.DefaultDrawingAttributes.Color = Colors.DarkBlue;

            inkCanvas6.StrokeCollected += new InkCanvasStrokeCollectedEventHandler(inkCanvas6_StrokeCollected);
            inkCanvas5.StrokeCollected += new InkCanvasStrokeCollectedEventHandler(inkCanvas5_StrokeCollected);
            inkCanvas4.StrokeCollected += new InkCanvasStrokeCollectedEventHandler(inkCanvas4_StrokeCollected);
            inkCanvas3.StrokeCollected += new InkCanvasStrokeCollectedEventHandler(inkCanvas3_StrokeCollected);
            inkCanvas2.StrokeCollected += new InkCanvasStrokeCollectedEventHandler(inkCanvas2_StrokeCollected);
            inkCanvas1.StrokeCollected += new InkCanvasStrokeCollectedEventHandler(inkCanvas1_StrokeCollected);
            inkCanvas0.StrokeCollected += new InkCanvasStrokeCollectedEventHandler(inkCanvas0_StrokeCollected);

            inkCanvas6.StrokeErased += new RoutedEventHandler(inkCanvas6_StrokeErased);
            inkCanvas5.StrokeErased += new RoutedEventHandler(inkCanvas5_StrokeErased);
            inkCanvas4.StrokeErased += new RoutedEventHandler(inkCanvas4_StrokeErased);
            inkCanvas3.StrokeErased += new RoutedEventHandler(inkCanvas3_StrokeErased);
            inkCanvas2.StrokeErased += new RoutedEventHandler(inkCanvas2_StrokeErased);
            inkCanvas1.StrokeErased += new RoutedEventHandler(inkCanvas1_StrokeErased);
            inkCanvas0.StrokeErased += new RoutedEventHandler(inkCanvas0_StrokeErased);

            // Only inkCanvas0 reacts to stylus barrel buttons here.
            inkCanvas0.PreviewStylusButtonDown += new StylusButtonEventHandler(inkCanvas0_PreviewStylusButtonDown);

            // dAlpaSlde is static, so this resets the slider opacities shared with any other
            // instance.
            for (int i = 0; i < 7; ++i)
            {
                dAlpaSlde[i] = 1.0;
            }
        }

        /// <summary>
        /// Barrel button pressed with the normal (non-inverted) tip: forces the board back into Ink
        /// mode, invalidates the mode property and pumps the message queue with WinForms DoEvents
        /// so the change takes effect before the stroke starts.
        /// </summary>
        private void inkCanvas0_PreviewStylusButtonDown(object sender, StylusButtonEventArgs e)
        {
            if (!e.Inverted)
            {
                InkCanvas ic = sender as InkCanvas;
                if (ic.EditingMode != InkCanvasEditingMode.Ink)
                {
                    ic.EditingMode = InkCanvasEditingMode.Ink;
                    ic.InvalidateProperty(InkCanvas.EditingModeProperty);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Each stroke collect and erase handler updates the indicator image of its own tab
        /// (inkCanvas0 to imgColor7, down to inkCanvas6 to imgColor1), but it counts strokes on the
        /// canvas field, the board picked by the latest tab selection: 1.0 when that board has
        /// strokes, 0.1 when it is empty.
        /// </summary>
        private void inkCanvas0_StrokeErased(object sender, RoutedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor7.Opacity = 1.0;
                imgColor7_Focus.Opacity = 1.0;
            }
            else
            {
                imgColor7.Opacity = 0.1;
                imgColor7_Focus.Opacity = 0.1;
            }
        }
        private void inkCanvas1_StrokeErased(object sender, RoutedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor6.Opacity = 1.0;
                imgColor6_Focus.Opacity = 1.0;
            }
            else
            {
                imgColor6.Opacity = 0.1;
                imgColor6_Focus.Opacity = 0.1;
            }
        }

        private void inkCanvas2_StrokeErased(object sender, RoutedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor5.Opacity = 1.0;
                imgColor5_Focus.Opacity = 1.0;
            }
            else
            {
                imgColor5.Opacity = 0.1;
                imgColor5_Focus.Opacity = 0.1;
            }
        }

        private void inkCanvas3_StrokeErased(object sender, RoutedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor4.Opacity = 1.0;
                imgColor4_Focus.Opacity = 1.0;
            }
            else
            {
                imgColor4.Opacity = 0.1;
                imgColor4_Focus.Opacity = 0.1;
            }
        }

        private void inkCanvas4_StrokeErased(object sender, RoutedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor3.Opacity = 1;
                imgColor3_Focus.Opacity = 1;
            }
            else
            {
                imgColor3.Opacity = 0.1;
                imgColor3_Focus.Opacity = 0.1;
            }
        }

        private void inkCanvas0_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor7.Opacity = 1.0;
                imgColor7_Focus.Opacity = 1.0;
            }
            else
            {
                imgColor7.Opacity = 0.1;
                imgColor7_Focus.Opacity = 0.1;
            }
        }
        private void inkCanvas1_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor6.Opacity = 1.0;
                imgColor6_Focus.Opacity = 1.0;
            }
            else
            {
                imgColor6.Opacity = 0.1;
                imgColor6_Focus.Opacity = 0.1;
            }
        }

        private void inkCanvas2_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor5.Opacity = 1.0;
                imgColor5_Focus.Opacity = 1.0;
            }
            else
            {
                imgColor5.Opacity = 0.1;
                imgColor5_Focus.Opacity = 0.1;
            }
        }

        private void inkCanvas3_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor4.Opacity = 1.0;
                imgColor4_Focus.Opacity = 1.0;
            }
            else
            {
                imgColor4.Opacity = 0.1;
                imgColor4_Focus.Opacity = 0.1;
            }
        }

        private void inkCanvas4_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor3.Opacity = 1;
                imgColor3_Focus.Opacity = 1;
            }
            else
            {
                imgColor3.Opacity = 0.1;
                imgColor3_Focus.Opacity = 0.1;
            }
        }

        private void inkCanvas5_StrokeErased(object sender, RoutedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor2.Opacity = 1.0;
                imgColor2_Focus.Opacity = 1.0;
            }
            else
            {
                imgColor2.Opacity = 0.1;
                imgColor2_Focus.Opacity = 0.1;
            }
        }

        private void inkCanvas5_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor2.Opacity = 1.0;
                imgColor2_Focus.Opacity = 1.0;
            }
            else
            {
                imgColor2.Opacity = 0.1;
                imgColor2_Focus.Opacity = 0.1;
            }
        }

        private void inkCanvas6_StrokeErased(object sender, RoutedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor1.Opacity = 1.0;
                imgColor1_Focus.Opacity = 1.0;
            }
            else
            {
                imgColor1.Opacity = 0.1;
                imgColor1_Focus.Opacity = 0.1;
            }
        }

        private void inkCanvas6_StrokeCollected(object sender, InkCanvasStrokeCollectedEventArgs e)
        {
            if (canvas.Strokes.Count > 0)
            {
                imgColor1.Opacity = 1.0;
                imgColor1_Focus.Opacity = 1.0;
            }
            else
            {
                imgColor1.Opacity = 0.1;
                imgColor1_Focus.Opacity = 0.1;
            }
        }

        private string m_imageFile;

        public event PropertyChangedEventHandler PropertyChanged; 
       
        /// <summary>
        /// Raises PropertyChanged for the given name; it does nothing when there are no
        /// subscribers.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Setting the path notifies "ImageSource" rather than "ImageFile", so bindings to the
        /// ImageSource property re-read the new bitmap.
        /// </summary>
        public string ImageFile
        {
            get
            {
                return m_imageFile;
            }
            set
            {
                m_imageFile = value;
                NotifyPropertyChanged("ImageSource");
            }
        }

        /// <summary>
        /// Builds a new BitmapImage from ImageFile on every read; an empty or null path gives null,
        /// and a path that is not a valid absolute URI makes the Uri constructor throw.
        /// </summary>
        public ImageSource ImageSource
        {
            get
            {
                if (string.IsNullOrEmpty(ImageFile))
                {
                    return null;
                }
                var bitmap = new BitmapImage(new Uri(ImageFile));
                return bitmap;
            }
        }
        // 1029 포맷지원 tif
        public void OpenImageFile()
        {
            // Shows a WinForms file dialog and, on OK, stores the chosen path in ImageFile, which
            // in turn notifies ImageSource; exceptions from the dialog are reported in a message
            // box.
            var dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.DefaultExt = "*.jpg";
            dialog.Filter = "Image File (*.bmp,*.jpg,*.gif,*.png,*.tif)|*.bmp;*.jpg;*.gif;*.png;*.tif;*.tiff;*.jpeg|All Files (*.*)|*.*";
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ImageFile = dialog.FileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("File Open Error : " + ex.Message);
                return;
            }
        }

        /// <summary>
        /// Setting it makes the current board's pen a square of that size only when a tab is
        /// selected, and it always stores the value in m_penWidth and in the current tab's slot;
        /// callers then call changePenTip to give the tip its final shape.
        /// </summary>
        public int PenWidth
        {
            get { return m_penWidth; }
            set
            {
                if(tabControl.SelectedItem != null) {
                    canvas.DefaultDrawingAttributes.Width = value;
                    canvas.DefaultDrawingAttributes.Height = value;
                }
                m_penWidth = value;
                arr_penWidth[tabControl.SelectedIndex] = value;
            }
        }

        /// <summary>
        /// Maps the selected tab to its board; no selection counts as tab 6, and any index outside
        /// 0 to 6 falls back to inkCanvas0.
        /// </summary>
        private InkCanvas GetInkCanvas()
        {
            int idx = tabControl.SelectedIndex;
            if (tabControl.SelectedItem == null) {
                idx = 6;
            }

            switch(idx) {
                case 0:
                    return inkCanvas0;
                case 1:
                    return inkCanvas1;
                case 2:
                    return inkCanvas2;
                case 3:
                    return inkCanvas3;
                case 4:
                    return inkCanvas4;
                case 5:
                    return inkCanvas5;
                case 6:
                    return inkCanvas6;
                default:
                    return inkCanvas0;
            }
        }

        /// <summary>
        /// Moves the control by adding the thumb's drag change to the TranslateTransform, which
        /// must be child 0 of a TransformGroup render transform; ignored while maximised.
        /// </summary>
        private void dragThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (m_windowState == System.Windows.WindowState.Maximized)
                return;
            TransformGroup transform = (TransformGroup)this.RenderTransform;
            TranslateTransform translate = (TranslateTransform)transform.Children[0];
            translate.X += e.HorizontalChange;
            translate.Y += e.VerticalChange;
            e.Handled = true;
        }

        /// <summary>
        /// The eraser reports its region in menuRootLayer coordinates, so the region is first
        /// translated into the board's space and then used to erase the ink inside that rectangle;
        /// an empty board afterwards updates the tab indicator.
        /// </summary>
        private void visualEraser_PositionChanged(object sender, VisualEraserEventArgs e)
        {   
            Point loc = menuRootLayer.TranslatePoint(e.Region.Location, canvas);
            canvas.Strokes.Erase(new Rect(loc, e.Region.Size));
            if (canvas.Strokes.Count == 0)
            {
                erasedAllAfterProcess();
            }
        }

        private void visualallEraserStrok_Click(object sender, RoutedEventArgs e)
        {
            smartClear(canvas.Strokes);
            erasedAllAfterProcess();
        }
        /// <summary>
        /// Removes items one at a time from the end, so no remaining index shifts during the loop;
        /// an empty list is left unchanged.
        /// </summary>
        private void smartClear(IList p)
        {
            for (int i = p.Count - 1; -1 < i; i--) {
                p.RemoveAt(i);
            }
        }
        /// <summary>
        /// Records the rendered size when a resize drag starts, unless maximised.
        /// </summary>
        private void resizeThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            if (m_windowState == System.Windows.WindowState.Maximized)
                return;
            endSize = this.RenderSize;
        }

        /// <summary>
        /// Left-aligned, dragging right widens the control and moves the visual eraser along;
        /// right-aligned, dragging left widens it. The width is floored at 30 and capped at w + 30,
        /// where the top menu fades to 0.2. Example with w = 1280: a requested width of 1400
        /// becomes 1310 with a faded menu, while 800 is kept with the menu at full opacity.
        /// </summary>
        private void resizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (HorizontalAlignment == System.Windows.HorizontalAlignment.Left)
            {
                double width = this.Width + e.HorizontalChange;
                if (width < 30) width = 30;

                visualEraser.MoveDelta(e.HorizontalChange, 0);
                
                if (w + 30 < width) {
                    this.Width = w + 30;
                    gridTopMenu.Opacity = 0.2;
                } else {
                    this.Width = width;
                    gridTopMenu.Opacity = 1;
                }
            }
            else
            { 
                double width = this.Width - e.HorizontalChange;

                if (width < 30)
                    width = 30;

                if (w + 30 < width)
                {
                    this.Width = w + 30;
                    gridTopMenu.Opacity = 0.2;
                }
                else
                {
                    this.Width = width;
                    gridTopMenu.Opacity = 1;
                }
            }
            e.Handled = true;
        }
        /// <summary>
        /// Resets the rotation, then sets it to the signed angle between the start vector and the
        /// vector from the centre to the current mouse position, rounded to whole degrees; child 1
        /// of the TransformGroup must be a RotateTransform.
        /// </summary>
        private void rotateThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (m_windowState == System.Windows.WindowState.Maximized)
                return;
            TransformGroup transform = (TransformGroup)this.RenderTransform as TransformGroup;
            ((RotateTransform)transform.Children[1]).Angle = 0;

            Point currentPoint = Mouse.GetPosition(this);

            Vector deltaVector = Point.Subtract(currentPoint, centerPoint);

            double angle = Vector.AngleBetween(startVector, deltaVector);

            ((RotateTransform)transform.Children[1]).Angle = Math.Round(angle);
            prevAngle = angle;
           e.Handled = true;
        }
        /// <summary>
        /// Stores the starting angle, the centre (half of Width and Height) and the vector from
        /// that centre to the mouse, and moves the rotation centre to the current translation
        /// offset.
        /// </summary>
        private void rotateThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            if (m_windowState == System.Windows.WindowState.Maximized)
                return;
            TransformGroup transform = (TransformGroup)this.RenderTransform as TransformGroup;
            initialAngle = ((RotateTransform)transform.Children[1]).Angle;
            centerPoint = new Point(this.Width / 2, this.Height / 2);

            Point dragStartPoint = Mouse.GetPosition(this);
            startVector = Point.Subtract(dragStartPoint, centerPoint);

            TranslateTransform translate = (TranslateTransform)transform.Children[0];
            ((RotateTransform)transform.Children[1]).CenterX = translate.X;
            ((RotateTransform)transform.Children[1]).CenterY = translate.Y;

            prevAngle = 0;
        }

        /// <summary>
        /// Applies the picked colour to the current board's pen and to the preview ellipse.
        /// </summary>
        private void colorPicker_SelectedColorChanged(object sender, RoutedPropertyChangedEventArgs<Color> e)
        {
            canvas.DefaultDrawingAttributes.Color = e.NewValue;
            colorEllipse.Fill = new SolidColorBrush(e.NewValue);
        }

        private void btnEraseAllStrokes_Click(object sender, RoutedEventArgs e)
        {
            smartClear(canvas.Strokes);
            erasedAllAfterProcess();
        }
        

        /// <summary>
        /// Runs after a board has been fully cleared: the selected tab's stroke indicator is hidden
        /// (0) and its focus marker is set to the half-opacity 'empty' value of 0.5 that
        /// checkTabItem also uses.
        /// </summary>
        private void erasedAllAfterProcess() 
        { 
            //tab에서 사용자가 그림을 다 지웠다면 0을 표시
            int idx = tabControl.SelectedIndex;
            if (tabControl.SelectedItem == null)
            {
                idx = 6;
            }

            switch(idx) {
                case 0:
                    imgColor7.Opacity = 0;
                    imgColor7_Focus.Opacity = 0.5;
                    break;
                case 1:
                    imgColor6.Opacity = 0;
                    imgColor6_Focus.Opacity = 0.5;
                    break;
                case 2:
                    imgColor5.Opacity = 0;
                    imgColor5_Focus.Opacity = 0.5;
                    break;
                case 3:
                    imgColor4.Opacity = 0;
                    imgColor4_Focus.Opacity = 0.5;
                    break;
                case 4:
                    imgColor3.Opacity = 0;
                    imgColor3_Focus.Opacity = 0.5;
                    break;
                case 5:
                    imgColor2.Opacity = 0;
                    imgColor2_Focus.Opacity = 0.5;
                    break;
                case 6:
                    imgColor1.Opacity = 0;
                    imgColor1_Focus.Opacity = 0.5;
                    break;
            }
        }

        /// <summary>
        /// Places the visual eraser next to the mouse: 200 to the left when docked left, 100 to the
        /// right otherwise, and then shows it.
        /// </summary>
        private void btnVisualEraseStrokes_Click(object sender, RoutedEventArgs e)
        {
            Point mousePoint = Mouse.GetPosition(this);

            if (HorizontalAlignment == System.Windows.HorizontalAlignment.Left)
            {
                visualEraser.Locate(mousePoint.X -200, mousePoint.Y, imgEraserPath);
            }
            else
            {

                visualEraser.Locate(mousePoint.X + 100, mousePoint.Y, imgEraserPath);
            }
            visualEraser.Visibility = 
                Visibility.Visible;
        }

        /// <summary>
        /// Hides the control, collapses its width to 30 and hides the eraser.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Hidden;
            this.Width = 30;
            visualEraser.Visibility = Visibility.Hidden;
        }

        private void LayoutRoot_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.Parent == null) {
                return;
            }

            // Assumes the parent is a Grid; the cast throws for any other parent type. Removing
            // and re-adding moves the control to the end of Children, which draws it last among
            // siblings with equal ZIndex.
            Grid _parentForm = (Grid)this.Parent;

            // 윈도우 제일 앞으로
            if (_parentForm.Children.IndexOf(this) != (_parentForm.Children.Count - 1))
            {
                _parentForm.Children.Remove(this);
                _parentForm.Children.Add(this);
            }            
        }

        /// <summary>
        /// Restores the position and size saved at maximise time; does nothing if already Normal.
        /// </summary>
        private void btnNormalSize_Click(object sender, RoutedEventArgs e)
        {
            if (m_windowState != System.Windows.WindowState.Normal)
            {
                TransformGroup transform = (TransformGroup)this.RenderTransform as TransformGroup;
                TranslateTransform translate = (TranslateTransform)transform.Children[0];
                translate.X = m_normalRect.X;
                translate.Y = m_normalRect.Y;
                this.Width = m_normalRect.Width;
                this.Height = m_normalRect.Height;
                m_windowState = System.Windows.WindowState.Normal;
            }
        }

        /// <summary>
        /// Saves the current offset and size before moving to the origin and filling w by h, so
        /// btnNormalSize_Click can restore them.
        /// </summary>
        private void btnMaximizeSize_Click(object sender, RoutedEventArgs e)
        {
            if (m_windowState != System.Windows.WindowState.Maximized)
            {
                
                TransformGroup transform = (TransformGroup)this.RenderTransform as TransformGroup;
                TranslateTransform translate = (TranslateTransform)transform.Children[0];
                m_normalRect = new Rect(translate.X,translate.Y , this.Width, this.Height);
                translate.X = 0;
                translate.Y = 0;
                this.Width = w;
                this.Height = h;
                m_windowState = System.Windows.WindowState.Maximized;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            
        }

        private void btnSelectPen_Click(object sender, RoutedEventArgs e)
        {
            canvas.EditingMode = InkCanvasEditingMode.Ink;
        }

        /// <summary>
        /// Docks the control on the right: remembers the width if expanded (at least 44), collapses
        /// to 35, moves the tab strip to the left edge and the menu and resize thumb to the left,
        /// hides the eraser and swaps the arrow images.
        /// </summary>
        private void btnRight_Click(object sender, RoutedEventArgs e)
        {
            if (ActualWidth >= 35 + alpha) saveWidth = ActualWidth;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            NotifyPropertyChanged("TabStripPacement");
            tabControl.TabStripPlacement = System.Windows.Controls.Dock.Left;

            gridTopMenu.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            resizeThumb.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

            Width = 35;

            if (visualEraser.Visibility == Visibility.Visible)
                visualEraser.Visibility = Visibility.Hidden;

            imgLeftArr.Opacity = 1;
            imgLeftArrDefault.Opacity = 0;
            imgRightArr.Opacity = 0;
            imgRightArrDefault.Opacity = 1;
            NotifyPropertyChanged("TabImageAngle");  // 화살표를 원쪽방향으로 돌림
        }

        /// <summary>
        /// Mirror of btnRight_Click for docking on the left, with the tab strip and handles on the
        /// right.
        /// </summary>
        private void btnLeft_Click(object sender, RoutedEventArgs e)
        {
            if (ActualWidth >= 35 + alpha) saveWidth = ActualWidth;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            tabControl.TabStripPlacement = System.Windows.Controls.Dock.Right;
            gridTopMenu.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            resizeThumb.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            Width = 35;
           
            if (visualEraser.Visibility == Visibility.Visible)
                visualEraser.Visibility = Visibility.Hidden;

            imgLeftArr.Opacity = 0;
            imgLeftArrDefault.Opacity = 1;
            imgRightArr.Opacity = 1;
            imgRightArrDefault.Opacity = 0;
            // TabImageAngle depends on HorizontalAlignment, so it is re-announced after the
            // alignment changes.
            NotifyPropertyChanged("TabImageAngle");
        }

 
        /// <summary>
        /// Builds a top-left aligned image background for the current board. Untiled, the viewport
        /// width is the board's actual width divided by the virtual screen width (dual monitor) or
        /// by w, e.g. a 640-wide board with w = 1280 gives 0.5; tiled, each tile uses the image's
        /// own size in absolute units.
        /// </summary>
        private void ChangeBoardBgImage(string filePath, System.Windows.Media.TileMode tile)
        {
            var image = new BitmapImage(new Uri(filePath));
            var imgBrush = new ImageBrush(image);
            imgBrush.AlignmentX = System.Windows.Media.AlignmentX.Left;
            imgBrush.AlignmentY = System.Windows.Media.AlignmentY.Top;
            imgBrush.TileMode = tile;
            if (tile == System.Windows.Media.TileMode.None)
            {
                imgBrush.Stretch = System.Windows.Media.Stretch.None;
                imgBrush.ViewportUnits = System.Windows.Media.BrushMappingMode.RelativeToBoundingBox;
                if (PowerInkConfig.SupportDualMonitor) {
                    imgBrush.Viewport = new Rect(0, 0, canvas.ActualWidth / SystemParameters.VirtualScreenWidth, 1);
                } else {
                    imgBrush.Viewport = new Rect(0, 0, canvas.ActualWidth / w, 1);
                }
            }
            else
            {
                imgBrush.Stretch = System.Windows.Media.Stretch.None;
                imgBrush.ViewportUnits = System.Windows.Media.BrushMappingMode.Absolute;
                imgBrush.Viewport = new Rect(0, 0, image.Width, image.Height);
            }

            canvas.Background = imgBrush;
        }

        /// <summary>
        /// Lets the user pick an image and stretches it over the current board, with the viewport
        /// width scaled the same way as in ChangeBoardBgImage.
        /// </summary>
        private void Imageopen_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.DefaultExt = "*.png";
            dialog.Filter = "Image File (*.png,*.jpg,*.gif,*.bmp,*.tif)|*.png;*.jpg;*.gif;*.bmp;*.tif;*.tiff;*.jpeg";
            try
            {
                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("File Open Error : " + ex.Message);
            }

            var imgFileName = dialog.FileName;
            var image = new BitmapImage(new Uri(imgFileName));
            var imgBrush = new ImageBrush(image);
            imgBrush.AlignmentX = System.Windows.Media.AlignmentX.Left;
            imgBrush.AlignmentY = System.Windows.Media.AlignmentY.Top;
            imgBrush.Stretch = System.Windows.Media.Stretch.Fill;
            imgBrush.ViewportUnits = System.Windows.Media.BrushMappingMode.RelativeToBoundingBox;
            if (PowerInkConfig.SupportDualMonitor) {
                imgBrush.Viewport = new Rect(0, 0, canvas.ActualWidth / SystemParameters.VirtualScreenWidth, 1);
            } else {
                imgBrush.Viewport = new Rect(0, 0, canvas.ActualWidth / w, 1);
            }

            {   // start
                // The old background's opacity, the stored slider value and the slider are reset
                // to 1 before the new brush is assigned; on the UI thread, Dispatcher.Invoke runs
                // the action at once.
                Action action = () =>
                {
                        canvas.Background.Opacity = 1.0;
                        dAlpaSlde[tabControl.SelectedIndex] = canvas.Background.Opacity;
                        sliderOpacity.Value = canvas.Background.Opacity;
                };
                this.Dispatcher.Invoke(action);
            }   // end
            canvas.Background = imgBrush;       
        }
      
        /// <summary>
        /// Ignores deselection; otherwise switches the canvas field to the new board, returns it to
        /// Ink mode, syncs the colour picker and preview, gives an empty background a white brush,
        /// and then reloads the pen and slider state through InitBoard.
        /// </summary>
        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabControl.SelectedItem == null) {
                return;
            }

            canvas = GetInkCanvas();
            canvas.EditingMode = InkCanvasEditingMode.Ink;
            colorPicker.SelectedColor = canvas.DefaultDrawingAttributes.Color;
            colorEllipse.Fill = new System.Windows.Media.SolidColorBrush(canvas.DefaultDrawingAttributes.Color);
            if(canvas.Background == null) {
                canvas.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
            }
            InitBoard();
        }

        /// <summary>
        /// Clamps the registry pen width to 1 to 40 (0 and 1 both become 1, 50 becomes 40); if it
        /// changed since the last call, every tab takes the new width. The tab's own width then
        /// becomes the pen width and tip. The preview spot is sized to the average of the tip's
        /// width and height, e.g. an ellipse of width 4 and height 6 gives 5.
        /// </summary>
        private void InitBoard()
        {
            if (tabControl.SelectedItem == null)
            {
                return;
            }

            canvas = GetInkCanvas();
            canvas.DefaultDrawingAttributes.FitToCurve = true;

            if (RegiHelper.Instance.PenWidthS < 2) RegiHelper.Instance.PenWidthS = 1;
            else if (RegiHelper.Instance.PenWidthS > 40) RegiHelper.Instance.PenWidthS = 40;

            int pw = RegiHelper.Instance.PenWidthS;
            if (saved_env_penWidth != pw) {
                for (int i = 0; i < 7; ++i) {
                    arr_penWidth[i] = pw;
                }
                saved_env_penWidth = pw;
            }
            PenWidth = arr_penWidth[tabControl.SelectedIndex];
            changePenTip(PenWidth);

            thick_num.Content = RegiHelper.Instance.PenWidthS;
            thick_spot.Width = (canvas.DefaultDrawingAttributes.Width + canvas.DefaultDrawingAttributes.Height) / 2.0;
            thick_rect.Width = func_val2(thick_spot.Width);
            {   // begin
                sliderOpacity.Value = dAlpaSlde[tabControl.SelectedIndex];
            }   // end
            checkTabItem();
        }
        // pen tip width
        private void changePenTip(int pw)
        {
            // Calligraphic tip: height is round(pw * 3.5 + 0.3333), so pw 3 gives round(10.8333) =
            // 11 and pw 4 gives round(14.3333) = 14. Both shapes are rotated by the same matrix
            // and only the shape that matches the tip is previewed.
            if (PenTypeMagic)
            {   // Calligraphic
                thick_rect.Visibility = System.Windows.Visibility.Visible;
                thick_spot.Visibility = System.Windows.Visibility.Collapsed;

                canvas.DefaultDrawingAttributes.Width = pw;
                canvas.DefaultDrawingAttributes.Height = Math.Round(pw * 3.5 + 0.3333);
                canvas.DefaultDrawingAttributes.StylusTipTransform = getHighlightPenTipRotatedMatrix();
                canvas.DefaultDrawingAttributes.StylusTip = StylusTip.Rectangle;
            }
            else
            {
                thick_rect.Visibility = System.Windows.Visibility.Collapsed;
                thick_spot.Visibility = System.Windows.Visibility.Visible;

                canvas.DefaultDrawingAttributes.Width = pw;
                // Ellipse tip is RATIO_FACTOR15 (1.5) times taller than wide, e.g. pw 4 gives 4 by
                // 6.
                canvas.DefaultDrawingAttributes.Height = pw * RATIO_FACTOR15;

                canvas.DefaultDrawingAttributes.StylusTipTransform = getHighlightPenTipRotatedMatrix();
                canvas.DefaultDrawingAttributes.StylusTip = StylusTip.Ellipse;
            }
        }
        /// <summary>
        /// Identity matrix rotated by -45 degrees, applied as the stylus tip transform for both tip
        /// shapes.
        /// </summary>
        Matrix getHighlightPenTipRotatedMatrix()
        { // -45도로 
            Matrix m = Matrix.Identity;
            m.Rotate(-45);
            return m;
        }

        /// <summary>
        /// Clears every focus marker, then lights only the selected tab's marker: 1 when its board
        /// has strokes, 0.5 when empty. No selection counts as tab 6.
        /// </summary>
        private void checkTabItem()
        {
            int idx = tabControl.SelectedIndex;
            if (tabControl.SelectedItem == null) {
                idx = 6;
            }
            imgColor1_Focus.Opacity = 0;
            imgColor2_Focus.Opacity = 0;
            imgColor3_Focus.Opacity = 0;
            imgColor4_Focus.Opacity = 0;
            imgColor5_Focus.Opacity = 0;
            imgColor6_Focus.Opacity = 0;
            imgColor7_Focus.Opacity = 0;

            int cnt = canvas.Strokes.Count;
            double opacity = 1;
            if (cnt == 0) {
                opacity = 0.5;
            } else {
                opacity = 1;
            }

            switch(idx) {
                case 0:
                    imgColor7_Focus.Opacity = opacity;
                    break;
                case 1:
                    imgColor6_Focus.Opacity = opacity;
                    break;
                case 2:
                    imgColor5_Focus.Opacity = opacity;
                    break;
                case 3:
                    imgColor4_Focus.Opacity = opacity;
                    break;
                case 4:
                    imgColor3_Focus.Opacity = opacity;
                    break;
                case 5:
                    imgColor2_Focus.Opacity = opacity;
                    break;
                case 6:
                    imgColor1_Focus.Opacity = opacity;
                    break;
            }
        }

        /// <summary>
        /// Writes the slider value to the current background's opacity and to arr_opacity. If that
        /// throws InvalidOperationException (as setting a property on a frozen brush does), a
        /// solid-colour background is replaced by white with alpha = value * 255, e.g. 0.5 gives
        /// 127. In both cases dAlpaSlde records the opacity the background then reports.
        /// </summary>
        private void sliderOpacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (tabControl.SelectedItem == null)
            {
                return;
            }
                try
                {
                    Action action = () =>
                    {
                        canvas.Background.Opacity = sliderOpacity.Value;
                        arr_opacity[tabControl.SelectedIndex] = sliderOpacity.Value;
                    };
                    this.Dispatcher.Invoke(action);
                }
                catch (InvalidOperationException)
                {
                    if ((canvas.Background is SolidColorBrush))
                    {
                        canvas.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(sliderOpacity.Value * 255), 255, 255, 255));
                    }
                }
           dAlpaSlde[tabControl.SelectedIndex] = canvas.Background.Opacity;
        }
        /// <summary>
        /// Toggles between nearly transparent and opaque: a slider value of exactly 1 or strictly
        /// between 0.01 and 0.5 goes to 0.01, and anything else (0.01 itself, 0.5 and above below
        /// 1, or 0) goes to 1. A null background first becomes opaque white with the slider at 1,
        /// which then toggles to 0.01.
        /// </summary>
        private void btnMakeTransparent_Click(object sender, RoutedEventArgs e)
        {
            if(canvas.Background == null) {
                canvas.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
                dAlpaSlde[tabControl.SelectedIndex] = 1;
                sliderOpacity.Value = 1;
            }
           
            if (sliderOpacity.Value == 1 || (sliderOpacity.Value < 0.5 && sliderOpacity.Value > 0.01))// 0.01은 너무 진하게 캡쳐되어서
            {
                canvas.Background.Opacity = 0.01;
                dAlpaSlde[tabControl.SelectedIndex] = canvas.Background.Opacity;
                sliderOpacity.Value = canvas.Background.Opacity;
            }
            else
            {
                canvas.Background.Opacity = 1;
                dAlpaSlde[tabControl.SelectedIndex] = canvas.Background.Opacity;
                sliderOpacity.Value = canvas.Background.Opacity;
            }
        }

        /// <summary>
        /// Returns a white brush for an empty path or when the image cannot be loaded; otherwise an
        /// image stretched to fill the whole element.
        /// </summary>
        private Brush MakeBrush(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return new SolidColorBrush(System.Windows.Media.Colors.White);
            }
            try
            {
                BitmapImage image = new BitmapImage(new Uri(url));
                Brush imgBrush = new ImageBrush(image)
                {
                    TileMode = System.Windows.Media.TileMode.None,
                    Stretch = System.Windows.Media.Stretch.Fill,
                    ViewportUnits = System.Windows.Media.BrushMappingMode.RelativeToBoundingBox,
                    Viewport = new Rect(0, 0, 1, 1)
                };

                return imgBrush;
            }
            catch (System.Exception)
            {
                return new SolidColorBrush(System.Windows.Media.Colors.White);
            }
        }

        /// <summary>
        /// White with alpha 1 of 255: almost invisible, but as a non-null brush it still lets the
        /// element receive mouse hits.
        /// </summary>
        private Brush MakeBrushBack()
        {
            return new SolidColorBrush(System.Windows.Media.Color.FromArgb(1, 255, 255, 255));
        }

        /// <summary>
        /// First load only: selects tab 6, dims the six other tab indicators, shows tab 6's focus
        /// marker at 0.5 and wires tooltip forwarding through the whole layout tree.
        /// </summary>
        private void userControl_Loaded(object sender, RoutedEventArgs e)
        {
            if(!IsLoadOneTime) {
                IsLoadOneTime = true;

                tabControl.SelectedIndex = 6;
                imgColor7.Opacity = 0.1;
                imgColor7_Focus.Opacity = 0;
                imgColor6.Opacity = 0.1;
                imgColor6_Focus.Opacity = 0;
                imgColor5.Opacity = 0.1;
                imgColor5_Focus.Opacity = 0;
                imgColor4.Opacity = 0.1;
                imgColor4_Focus.Opacity = 0;
                imgColor3.Opacity = 0.1;
                imgColor3_Focus.Opacity = 0;
                imgColor2.Opacity = 0.1;
                imgColor2_Focus.Opacity = 0;
                imgColor1.Opacity = 0;
                imgColor1_Focus.Opacity = 0.5;

                UseTooltipEvent(LayoutRoot);
            }
        } 

        /// <summary>
        /// Refreshes the six image backgrounds from the registry paths (tab 6 always gets plain
        /// white) and applies the stored opacities.
        /// </summary>
        public void InitBoardBackground()
        {
            string str_purple_img = RegiHelper.Instance.ScreenBoardPurple;
            string str_cobaltblue_img = RegiHelper.Instance.ScreenBoardCobaltBlue;
            string str_blue_img = RegiHelper.Instance.ScreenBoardBlue;
            string str_green_img = RegiHelper.Instance.ScreenBoardGreen;
            string str_yellow_img = RegiHelper.Instance.ScreenBoardYellow;
            string str_orange_img = RegiHelper.Instance.ScreenBoardOrange;

            inkCanvas0.Background = smartUpdateBackground(inkCanvas0.Background, str_purple_img, 0);
            inkCanvas1.Background = smartUpdateBackground(inkCanvas1.Background, str_cobaltblue_img, 1);
            inkCanvas2.Background = smartUpdateBackground(inkCanvas2.Background, str_blue_img, 2);
            inkCanvas3.Background = smartUpdateBackground(inkCanvas3.Background, str_green_img, 3);
            inkCanvas4.Background = smartUpdateBackground(inkCanvas4.Background, str_yellow_img, 4);
            inkCanvas5.Background = smartUpdateBackground(inkCanvas5.Background, str_orange_img, 5);
            inkCanvas6.Background = smartUpdateBackground(inkCanvas6.Background, null, 6);

            // arr_opacity is applied first; for tabs 0 to 5 it is overridden below by dAlpaSlde,
            // so inkCanvas6 is the only board that keeps its arr_opacity value.
            inkCanvas0.Background.Opacity = arr_opacity[0];
            inkCanvas1.Background.Opacity = arr_opacity[1];
            inkCanvas2.Background.Opacity = arr_opacity[2];
            inkCanvas3.Background.Opacity = arr_opacity[3];
            inkCanvas4.Background.Opacity = arr_opacity[4];
            inkCanvas5.Background.Opacity = arr_opacity[5];
            inkCanvas6.Background.Opacity = arr_opacity[6];

            // Only the selected tab, when its board shows an image, gets its slider and stored
            // opacity reset to 1.
            if (inkCanvas0.Background is ImageBrush && tabControl.SelectedIndex == 0)
            {
                sliderOpacity.Value = 1;
                dAlpaSlde[0] = 1;
            }
            else if (inkCanvas1.Background is ImageBrush && tabControl.SelectedIndex == 1)
            {
                sliderOpacity.Value = 1;
                dAlpaSlde[1] = 1;
            }
            else if (inkCanvas2.Background is ImageBrush && tabControl.SelectedIndex == 2)
            {
                sliderOpacity.Value = 1;
                dAlpaSlde[2] = 1;
            }
            else if (inkCanvas3.Background is ImageBrush && tabControl.SelectedIndex == 3)
            {
                sliderOpacity.Value = 1;
                dAlpaSlde[3] = 1;
            }
            else if (inkCanvas4.Background is ImageBrush && tabControl.SelectedIndex == 4)
            {
                sliderOpacity.Value = 1;
                dAlpaSlde[4] = 1;
            }
            else if (inkCanvas5.Background is ImageBrush && tabControl.SelectedIndex == 5)
            {
                sliderOpacity.Value = 1;
                dAlpaSlde[5] = 1;
            }

            inkCanvas0.Background.Opacity = dAlpaSlde[0];
            inkCanvas1.Background.Opacity = dAlpaSlde[1];
            inkCanvas2.Background.Opacity = dAlpaSlde[2];
            inkCanvas3.Background.Opacity = dAlpaSlde[3];
            inkCanvas4.Background.Opacity = dAlpaSlde[4];
            inkCanvas5.Background.Opacity = dAlpaSlde[5];

            inkCanvas0Back.Background = MakeBrushBack();
            inkCanvas1Back.Background = MakeBrushBack();
            inkCanvas2Back.Background = MakeBrushBack();
            inkCanvas3Back.Background = MakeBrushBack();
            inkCanvas4Back.Background = MakeBrushBack();
            inkCanvas5Back.Background = MakeBrushBack();
            inkCanvas6Back.Background = MakeBrushBack();
        }

        /// <summary>
        /// Keeps an existing image brush when its path has not changed, so the bitmap is not
        /// reloaded; a changed path, or any other current brush including null, is rebuilt through
        /// MakeBrush and the path recorded.
        /// </summary>
        private Brush smartUpdateBackground(Brush cur_brush, string str_path, int idx) {
            if (cur_brush is ImageBrush) { // ImageBrush와 SolidColorBrush 2종류
                if (arr_inkCanvas_Background[idx] != str_path) { // 변경되었으면
                    arr_inkCanvas_Background[idx] = str_path;
                    return MakeBrush(str_path); // 파일이미지 변경 
                } else { // 변경되지 않았으면
                    return cur_brush; // 현재 값 그대로
                }
            } else { // is SolidColorBrush
                arr_inkCanvas_Background[idx] = str_path;
                return MakeBrush(str_path); // 파일이미지 변경 
            }
        }

        /// <summary>
        /// On becoming visible, backgrounds are refreshed and the current board's opacity is set
        /// from dAlpaSlde; if the brush rejects the change, the stored value is taken from the
        /// brush instead.
        /// </summary>
        private void userControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Visibility == System.Windows.Visibility.Visible)  
            {
                InitBoardBackground();
                if (tabControl.SelectedItem != null)
                {
                    try
                    {
                        Action action = () =>
                        {
                            canvas.Background.Opacity = dAlpaSlde[tabControl.SelectedIndex];
                        };
                        this.Dispatcher.Invoke(action);
                    }
                    catch (InvalidOperationException)
                    {
                       dAlpaSlde[tabControl.SelectedIndex] = canvas.Background.Opacity;
                    }
                }
            }
        }

        /// <summary>
        /// 180 when docked left, 0 otherwise.
        /// </summary>
        public double TabImageAngle
        {
            get {
                if (HorizontalAlignment == System.Windows.HorizontalAlignment.Left)
                {
                    return 180;
                }
                return 0;
            }
        }

        /// <summary>
        /// Relative image path handed to the visual eraser by btnVisualEraseStrokes_Click.
        /// </summary>
        private static string imgEraserPath = @"images/eraser_003.png";

        private void Rectangle_MouseEnter(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Setting SelectedIndex raises SelectionChanged, which reloads the board through
            // InitBoard before the slider is set again from the stored opacity.
            tabControl.SelectedIndex = 0;
            sliderOpacity.Value = dAlpaSlde[tabControl.SelectedIndex];
        }

        private void Rectangle_MouseEnter_1(object sender, MouseButtonEventArgs e)
        {
            tabControl.SelectedIndex = 1;
            sliderOpacity.Value = dAlpaSlde[tabControl.SelectedIndex];
        }

        private void Rectangle_MouseEnter_2(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            tabControl.SelectedIndex = 2;
            sliderOpacity.Value = dAlpaSlde[tabControl.SelectedIndex];
        }

        private void Rectangle_MouseEnter_3(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            tabControl.SelectedIndex = 3;
            sliderOpacity.Value = dAlpaSlde[tabControl.SelectedIndex];
        }

        private void Rectangle_MouseEnter_4(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            tabControl.SelectedIndex = 4;
            sliderOpacity.Value = dAlpaSlde[tabControl.SelectedIndex];
        }

        private void Rectangle_MouseEnter_5(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            tabControl.SelectedIndex = 5;
            sliderOpacity.Value = dAlpaSlde[tabControl.SelectedIndex];
        }

        private void Rectangle_MouseEnter_6(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            tabControl.SelectedIndex = 6;
            sliderOpacity.Value = dAlpaSlde[tabControl.SelectedIndex];
        }
        
        /// <summary>
        /// Forwards the eraser's erase-all request with null event args; the called handler does
        /// not read them.
        /// </summary>
        private void visualEraser_BtnEraseAll(object sender, RoutedEventArgs e)
        {
            visualallEraserStrok_Click(sender, null);
        }

        /// <summary>
        /// Public entry points for docking; the handlers ignore their sender and args, so null is
        /// passed.
        /// </summary>
        public void doLeftAlign()
        {
            btnLeft_Click(null, null);
        }
        public void doRightAlign()
        {
            btnRight_Click(null, null);
        }

        /// <summary>
        /// Re-points the canvas field at the selected board and reapplies the current pen tip
        /// whenever the control gets focus.
        /// </summary>
        private void userControl_GotFocus(object sender, RoutedEventArgs e)
        {
            if (tabControl.SelectedItem == null) {
                return;
            }
            canvas = GetInkCanvas();
            changePenTip(PenWidth);
        }

        /// <summary>
        /// Toggles between collapsed (35) and expanded. Expanding uses saveWidth, or w / 3 (e.g.
        /// 426.67 for w = 1280) when no expanded width was saved. ActualWidth still holds the
        /// previous layout's value until UpdateLayout runs, so the check after the toggle saves the
        /// width from before a collapse and leaves saveWidth alone after an expand.
        /// </summary>
        private void resizeThumb_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            visualEraser.Visibility = Visibility.Hidden;

            if (ActualWidth > 35 + alpha)
                Width = 35;
            else {
                if (saveWidth <= 35 + alpha) saveWidth = w / 3;

                Width = saveWidth;
            }

            if (ActualWidth >= 35 + alpha) saveWidth = ActualWidth;
            UpdateLayout();
        }

        //Event
        //ToolTipClosing ToolTipOpening 
        public void UseTooltipEvent(Panel pnl)
        {
            // Walks the element tree depth-first, subscribing every FrameworkElement's tooltip
            // opening and closing events to one handler; it descends into nested panels and into
            // UserControl or Expander content only when that content is a Grid.
            foreach (UIElement child in pnl.Children)
            {
                if (child is FrameworkElement)
                {
                    ((FrameworkElement)child).ToolTipClosing += new ToolTipEventHandler(radioButton_ToolTipClosing);
                    ((FrameworkElement)child).ToolTipOpening += new ToolTipEventHandler(radioButton_ToolTipClosing);
                }

                if (child is Panel)
                {
                    UseTooltipEvent((Panel)child);
                }
                else if (child is UserControl)
                {
                    if ((((UserControl)child).Content) is Grid)
                        UseTooltipEvent((Grid)((UserControl)child).Content);
                }
                else if (child is Expander)
                {
                    if ((((Expander)child).Content) is Grid)
                        UseTooltipEvent((Grid)((Expander)child).Content);
                }
            }
        }

        /// <summary>
        /// Re-raises the tooltip event args on this control for both opening and closing, and
        /// discards any exception from doing so.
        /// </summary>
        private void radioButton_ToolTipClosing(object sender, ToolTipEventArgs e)
        {
            try
            {
                RaiseEvent(e);
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Public accessors for the seven boards, in tab order 0 to 6.
        /// </summary>
        public InkCanvas getInkCanvas0()
        {
            return inkCanvas0;
        }
        public InkCanvas getInkCanvas1()
        {
            return inkCanvas1;
        }
        public InkCanvas getInkCanvas2()
        {
            return inkCanvas2;
        }
        public InkCanvas getInkCanvas3()
        {
            return inkCanvas3;
        }
        public InkCanvas getInkCanvas4()
        {
            return inkCanvas4;
        }
        public InkCanvas getInkCanvas5()
        {
            return inkCanvas5;
        }
        public InkCanvas getInkCanvas6()
        {
            return inkCanvas6;
        }

        public delegate void SaveToImageEventHandler(StrokeCollection strokes, string uri);
        /// <summary>
        /// Initialised with an empty handler, so raising the event does not need a subscriber.
        /// </summary>
        public event SaveToImageEventHandler SaveToImageEvent = (strokes, uri) => { };

        private void btnSave2jpg_Click(object sender, RoutedEventArgs e)
        {
            if (SaveToImageEvent != null)
            {
                string uri = "";
                var brush = canvas.Background;
                if (brush is ImageBrush)
                {
                    uri = ((ImageBrush)brush).ImageSource.ToString();
                    uri = uri.Replace("file:///", "");
                    uri = uri.Replace("/", Utils.SEPA);
                }

                SaveToImageEvent(canvas.Strokes, uri);
            }
        }

        /// <summary>
        /// Lowers the width by one, clamped to 1 to MAX35 (2 goes to 1, and 1 stays at 1). The
        /// preview spot is 1.2 times the width, kept within 2 to 35 (e.g. width 10 gives 12), and
        /// the rectangle preview comes from func_val2.
        /// </summary>
        private void btnThinner_Click(object sender, RoutedEventArgs e)
        {
            int val = PenWidth;
            --val;
            if (val < 2) {
                PenWidth = 1;
            } else if (val > MAX35) {
                PenWidth = MAX35;
            } else {
                PenWidth = val;
            }
            
            thick_num.Content = PenWidth;
            double thick_spot_width = PenWidth * 1.2;
            if (thick_spot_width < 2) {
                thick_spot_width = 2;
            } else if (thick_spot_width > 35) {
                thick_spot_width = 35;
            }
            thick_spot.Width = thick_spot_width;
            thick_rect.Width = func_val2(thick_spot_width);

            canvas = GetInkCanvas();
            changePenTip(PenWidth);
        }
        /// <summary>
        /// Adds a linearly shrinking margin to the spot width: slope -2 / 33, giving 4 for an input
        /// of 2, about 13.39 for 12 and exactly 35 for 35, so the rectangle preview is a little
        /// wider than the spot at small sizes and equal to it at the maximum.
        /// </summary>
        private double func_val2(double val)
        {
            double max_range = 2;
            double min_range = 4 - max_range;
            double NegativeGradient = -1 * min_range / (35 - max_range);
            double retVlVal2 = NegativeGradient * (val - max_range) + min_range;
            return val + retVlVal2;
        }
        /// <summary>
        /// Same as btnThinner_Click but one step up, e.g. 35 stays 35 and 10 becomes 11 with a 13.2
        /// preview spot.
        /// </summary>
        private void btnThicker_Click(object sender, RoutedEventArgs e)
        {
            int val = PenWidth;
            ++val;
            if (val < 2)
            {
                PenWidth = 1;
            }
            else if (val > MAX35)
            {
                PenWidth = MAX35;
            }
            else
            {
                PenWidth = val;
            }
            
            thick_num.Content = PenWidth;
            double thick_spot_width = PenWidth * 1.2;
            if (thick_spot_width < 2)
            {
                thick_spot_width = 2;
            }
            else if (thick_spot_width > 35)
            {
                thick_spot_width = 35;
            }
            thick_spot.Width = thick_spot_width;
            thick_rect.Width = func_val2(thick_spot_width);
            
            canvas = GetInkCanvas();
            changePenTip(PenWidth);
        }

        public void DoPenThicker() {
            btnThicker_Click(null, null);
        }
        public void DoPenThinner() {
            btnThinner_Click(null, null);
        }

        /// <summary>
        /// While set, chkPenType_Click returns at once, so a toggle made by the other handlers is
        /// not applied a second time.
        /// </summary>
        bool bSkipPenType = false;
        /// <summary>
        /// Flips the pen type, forces the checkbox to match the flag rather than its own click
        /// state, and rebuilds the tip.
        /// </summary>
        private void chkPenType_Click(object sender, RoutedEventArgs e)
        {
            if(bSkipPenType) {
                return;
            }
            e.Handled = true;
            PenTypeMagic = !PenTypeMagic;
            chkPenType.IsChecked = PenTypeMagic;
            changePenTip(PenWidth);
        }

        /// <summary>
        /// Clicking the thickness preview toggles the pen type, holding bSkipPenType for the
        /// duration.
        /// </summary>
        private void thick_mid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bSkipPenType = true;
            e.Handled = true;
            PenTypeMagic = !PenTypeMagic;
            chkPenType.IsChecked = PenTypeMagic;
            changePenTip(PenWidth);
            bSkipPenType = false;
        }

        private Point startMousePoint;
        private Vector deltaV;
        private int dragStartPenWidth;
        private long ClickStartAdd08Time;
        /// <summary>
        /// Records the start point relative to the main window, the starting width and a deadline
        /// 800 ms ahead, used by DragCompleted to tell a click from a drag.
        /// </summary>
        private void thumbThick_DragStarted(object sender, DragStartedEventArgs e)
        {
            startMousePoint = Mouse.GetPosition(Application.Current.MainWindow);
            dragStartPenWidth = PenWidth;
            ClickStartAdd08Time = (long)(TickMillis() + 800);
        }

        /// <summary>
        /// True only when CursorType3 is exactly "CursorType3".
        /// </summary>
        private bool isUseMagicStick {
            get {
                if(CursorType3 == "CursorType3") {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The drag direction is the angle from the reference vector (-1, -1), normalised into 0 to
        /// 360; below 180 thickens and the rest thins.
        /// </summary>
        private void thumbThick_DragDelta(object sender, DragDeltaEventArgs e)
        {
            Point endMousePoint = Mouse.GetPosition(Application.Current.MainWindow);
            deltaV = endMousePoint - startMousePoint;
            int NewPw = 0;
            Vector tmpRef = new Vector(-1,-1);
            double angle = Vector.AngleBetween(tmpRef, deltaV);
            while (angle < 0 || 360 <= angle) {
                if (angle < 0) {
                    angle = 360 + angle;
                } else if (360 <= angle) {
                    angle = angle - 360;
                }
            }
            //cursor drag 한 거리로 닉 굵기 비율로 조정 
            double length = deltaV.Length;
            // Within 20 px of the start nothing changes; beyond that the change is (35 / 1.2) /
            // 180 ≈ 0.162 per pixel past 20, truncated, e.g. 110 px gives (int)14.58 = 14.
            NewPw = dragStartPenWidth;
            
            // Check nick position drag 
            if (length < 20) {  // 처음 시작점 포함 x값 +-20 px 이내는 no change
                NewPw = dragStartPenWidth;
            } else if (angle < 180) {  // 0~ 180 degree move direction : thick
                int nick_amplify2 = 0;
                double ph1 = 20;
                double pw1 = 0;
                double ph2 = 200;
                double pw2 = (double)35 / 1.2;
                nick_amplify2 = (int)((pw2 - pw1) / (ph2 - ph1) * (length - ph1) + pw1);
                NewPw = dragStartPenWidth + nick_amplify2;
            } else { // 180~360 degree move direction : thin
                int nick_amplify2 = 0;
                double ph1 = 20;
                double pw1 = 0;
                double ph2 = 200;
                double pw2 = (double)35 / 1.2;
                nick_amplify2 = (int)((pw2 - pw1) / (ph2 - ph1) * (length - ph1) + pw1);
                NewPw = dragStartPenWidth - nick_amplify2;
            }
            // Check pen width max <-> min
            double thick_spot_width = NewPw * 1.2;
            // Widths whose 1.2-times preview falls below 2 (1 or less) become 2, and those above
            // 35 (30 or more) become 29.
            if (thick_spot_width < 2) {
                NewPw = 2;
            } else if (35 < thick_spot_width) {
                NewPw = 29;
            }
            // Only an actual change updates the previews, the pen width and tip, and DoEvents then
            // pumps messages so the tip redraws during the drag.
            if (NewPw != PenWidth) {
                thick_spot.Width = NewPw * 1.2;
                thick_rect.Width = func_val2(thick_spot.Width);

                PenWidth = NewPw;
                changePenTip(NewPw);
                System.Windows.Forms.Application.DoEvents();
            }
        }
        /// <summary>
        /// Less than 18 px of movement before the 800 ms deadline counts as a click and toggles the
        /// pen type, as the thickness preview does.
        /// </summary>
        private void thumbThick_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Point endMousePoint = Mouse.GetPosition(Application.Current.MainWindow);
            deltaV = endMousePoint - startMousePoint;
            if (deltaV.Length < 18 && TickMillis() < ClickStartAdd08Time) {
                // click action
                bSkipPenType = true;
                e.Handled = true;
                PenTypeMagic = !PenTypeMagic;
                chkPenType.IsChecked = PenTypeMagic;
                changePenTip(PenWidth);
                bSkipPenType = false;
            }
        }

        private void inkCanvas6_PreviewStylusDown(object sender, StylusDownEventArgs e) {
            DisableMouseOverrideCursor(sender);
        }
        
        /// <summary>
        /// Unless the CursorType3 mode is on, returns the touched board to the arrow cursor and
        /// clears any application-wide mouse cursor override.
        /// </summary>
        private void DisableMouseOverrideCursor(object sender) {
            if (isUseMagicStick == false) {
                InkCanvas ic = sender as InkCanvas;
                if (ic != null) {
                    ic.Cursor = Cursors.Arrow; // builder temp시 커서 취소
                }
                Mouse.OverrideCursor = null; // default cursor로 교체        
            }
        }

        private void inkCanvas6_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            DisableMouseOverrideCursor(sender);
        }

        private int RATIO_FACTOR4 = 3;
        /// <summary>
        /// Ellipse tip height-to-width ratio used by changePenTip.
        /// </summary>
        private double RATIO_FACTOR15 = 1.5;
        #region
        /// <summary>
        /// Upper limit for pen width in the thinner and thicker buttons.
        /// </summary>
        const int MAX35 = 35;
        const int MAX200 = 200; // no_use
        #endregion
    }
}

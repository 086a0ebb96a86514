/*
 * Runs a floating WPF panel over a PowerPoint slide show and a resize thumb for ink-bearing items
 * on a canvas. The panel moves by drag and forwards its previous, next and end buttons to
 * PowerInkWindow. It also holds a Fluent Spinner: digit keys build a page number in the spinner's
 * inner text box, and Enter clamps that number and jumps to the page through
 * CPPTMake.GoToAndFirstAnimation. The inner text box is read by reflection and hooked on the first
 * render. ResizeThumb resizes a rotated ContentControl and rescales the strokes inside it from a
 * snapshot taken at a base size held in originVectorWH. That base is captured when originVectorWH
 * is (0,0) and is zeroed again when each drag completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Office.Interop.PowerPoint;
using Fluent;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;
using System.Reflection;

namespace ValdeFen
{
    public partial class pptNaviAniControl : UserControl
    {
        /// <summary>
        /// Deadline, in the milliseconds of CNativeWIN32.CurrentTimeMillis, until which another
        /// digit is appended rather than starting a new number. SetTextBox sets it to the last
        /// keypress plus 1200. Enter and a three-character text reset it to 0.
        /// </summary>
        public long lKeyInputDelayTime;

        public pptNaviAniControl()
        {
            InitializeComponent();                 
            // Releasing the left button on the spinner runs SelectTextAll, as focus and hover
            // changes on the inner text box also do.
            spinPage.MouseLeftButtonUp += new MouseButtonEventHandler(spinPage_MouseLeftButtonUp);
        }
        
        /// <summary>
        /// Drag start and drag end do no work; only DragDelta moves the panel.
        /// </summary>
        private void pptNaviShotcut_DragCompleted(object sender, DragCompletedEventArgs e)
        {            
        }

        /// <summary>
        /// 실제로 끌어서 드래그 하는 함수
        /// </summary>
        private void pptNaviShotcut_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Each delta is added to the control's translation, so the panel follows the pointer
            // by the total movement since the drag began.
            thisTT.X += e.HorizontalChange;
            thisTT.Y += e.VerticalChange;
        }

        private void pptNaviShotcut_DragStarted(object sender, DragStartedEventArgs e)
        {
        }

        /// <summary>Previous and next slide, as the keys turn them; the end button ends the show.</summary>
        private void btnPPTPrev_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.TurnSlide(-1);
        }

        private void btnPptNext_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.TurnSlide(1);
        }

        private void btnPPTEnd_Click(object sender, RoutedEventArgs e)
        {
            PowerInkWindow.Instance.EndSlideShow();
        }

        internal bool isAnimationRed()
        {
            // Passes on CPPTMake.Instance.beforeAnimationEnabled unchanged.
            return CPPTMake.Instance.beforeAnimationEnabled;
        }
        
        /// <summary>
        /// 페이지 이동 컨트롤(설정한 페이지로 바로 이동)
        /// </summary>
        private void spinPage_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {          
            // Enter parses the typed text and clamps it to 1..nMaxPage, so "0" becomes page 1, and
            // 250 with nMaxPage 40 becomes 40. It then jumps to that page. Zeroing the deadline
            // first makes the next digit start a new number.
            if(e.Key == Key.Enter || e.Key == Key.Return)
            {
                lKeyInputDelayTime = 0;

                string GetSpinText = GetFluentSpinnerInnerTextBox(ref spinPage).Text;
                e.Handled = true;
                
                double rUserInputPage = CNativeWIN32.ToDouble(GetSpinText, 1);                

                if (rUserInputPage < 1) rUserInputPage = 1;
                else if (CPPTMake.Instance.nMaxPage < rUserInputPage) rUserInputPage = CPPTMake.Instance.nMaxPage;

                // The current show position is read before the spinner value changes, so it can be
                // compared with the target page.
                int oldValue = CPPTMake.Instance.CurrentShowPosition;

                spinPage.Value = rUserInputPage; // double to int catch
                
                // The cast truncates whatever Value holds, so 3.7 would become page 3.
                int nUserInputPage = (int)spinPage.Value;
                
                // bKeyDownPPT is true only while the jump below runs and is cleared right after
                // it.
                PowerInkWindow.Instance.bKeyDownPPT = true;
                // PPT_screen_save_invoke runs only when the page actually changes. Entering the
                // current page still calls GoToAndFirstAnimation on that page.
                if (oldValue != nUserInputPage)
                {
                    PowerInkWindow.Instance.PPT_screen_save_invoke();                
                    CPPTMake.GoToAndFirstAnimation(nUserInputPage);                    
                }
                else
                {
                    CPPTMake.GoToAndFirstAnimation(nUserInputPage);                    
                }

                PowerInkWindow.Instance.bKeyDownPPT = false;
                
                // The zoom view is made visible after every Enter, whichever branch ran.
                PowerInkWindow.Instance.zoomView.Visibility = Visibility.Visible;

            }
            else if (e.Key == Key.Delete || e.Key == Key.Back)
            {
                // When the whole text is selected, or both the text and the selection are empty,
                // Delete or Backspace is swallowed. The text is then restored to the current show
                // position, so the box is never left empty.
                System.Windows.Controls.TextBox inner = GetFluentSpinnerInnerTextBox(ref spinPage);

                if (inner.Text == inner.SelectedText)
                {
                    e.Handled = true;
                    inner.Text = CPPTMake.Instance.CurrentShowPosition.ToString();
                }
            }
            else if (Key.D0 <= e.Key && e.Key <= Key.D9 || Key.NumPad0 <= e.Key && e.Key <= Key.NumPad9)
            {
                e.Handled = true;
                switch(e.Key)
                {
                    case Key.D0:
                    case Key.NumPad0:
                        SetTextBox("0");
                        return;
                    case Key.D1:
                    case Key.NumPad1:
                        SetTextBox("1");
                        return;
                    case Key.D2:
                    case Key.NumPad2:
                        SetTextBox("2");
                        return;
                    case Key.D3:
                    case Key.NumPad3:
                        SetTextBox("3");
                        return;
                    case Key.D4:
                    case Key.NumPad4:
                        SetTextBox("4");
                        return;
                    case Key.D5:
                    case Key.NumPad5:
                        SetTextBox("5");
                        return;
                    case Key.D6:
                    case Key.NumPad6:
                        SetTextBox("6");
                        return;
                    case Key.D7:
                    case Key.NumPad7:
                        SetTextBox("7");
                        return;
                    case Key.D8:
                    case Key.NumPad8:
                        SetTextBox("8");
                        return;
                    case Key.D9:
                    case Key.NumPad9:
                        SetTextBox("9");
                        return;                   
                }
            }
        }

        /// <summary>
        /// Same reflection lookup as GetFluentSpinnerInnerTextBox, but public. Both depend on
        /// Fluent's Spinner having a non-public instance field named textBox.
        /// </summary>
        public System.Windows.Controls.TextBox GetTextBox()
        {
            FieldInfo speakerFieldInfo = typeof(Spinner).GetField("textBox", BindingFlags.Instance | BindingFlags.NonPublic);
            return speakerFieldInfo.GetValue(spinPage) as System.Windows.Controls.TextBox;
        }

        /// <summary>
        /// Digits typed less than 1200 ms apart build one number. For example, 1 then 2 gives "12",
        /// while a pause and then 5 gives "5". Once the text has three characters, the next digit
        /// replaces it. The result is clamped to 1..spinPage.Maximum and stored in the spinner
        /// without jumping; Enter does the jump. The method returns the box text, or txt unchanged
        /// when there is no inner box.
        /// </summary>
        public string SetTextBox(string txt)
        {
            long nowTime = CNativeWIN32.CurrentTimeMillis();
            System.Windows.Controls.TextBox txtBox = GetFluentSpinnerInnerTextBox(ref spinPage);
            
            if(txtBox!=null)
            {
                if (txtBox.Text.Length == 3)
                {
                    lKeyInputDelayTime = 0;
                }

                // A deadline of 0, set by Enter or by the three-character check above, is always
                // in the past, so that digit replaces the text.
                if (nowTime < lKeyInputDelayTime)
                {                    
                    txtBox.Text = txtBox.Text + txt;
                }
                else
                {                    
                    txtBox.Text = txt;

                }
                // The deadline is renewed on every digit, so the 1200 ms window counts from the
                // most recent keypress.
                lKeyInputDelayTime = nowTime + 1200;

                // This clamp uses spinPage.Maximum, while the Enter path clamps against
                // CPPTMake.Instance.nMaxPage.
                double nUserInputPage = Utils.ToDouble(txtBox.Text, 1);
                if (nUserInputPage < 1) nUserInputPage = 1;
                else if (spinPage.Maximum < nUserInputPage) nUserInputPage = spinPage.Maximum;

                spinPage.Value = nUserInputPage;

                return txtBox.Text;
            }

            return txt;
            
        }

        /// <summary>
        /// The ref parameter shadows the field of the same name. Callers pass spinPage itself.
        /// </summary>
        private System.Windows.Controls.TextBox GetFluentSpinnerInnerTextBox(ref Spinner spinPage)
        {
            FieldInfo speakerFieldInfo = typeof(Spinner).GetField("textBox", BindingFlags.Instance | BindingFlags.NonPublic);
            return speakerFieldInfo.GetValue(spinPage) as System.Windows.Controls.TextBox;
        }
        
        private string spinTextInput;           //Spin에서 입력한 Text 값을 가지고 옴.
        /// <summary>
        /// Stays null until the first OnRender. SelectTextAll and getSelLength read it, so they
        /// need a render to have happened.
        /// </summary>
        private System.Windows.Controls.TextBox InnerTextBox;

        private bool isFirst = true;
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // The isFirst flag makes the GotFocus and hover handlers attach only once, although
            // OnRender runs on every render pass.
            if(isFirst)
            {
                isFirst = false;
                InnerTextBox = GetFluentSpinnerInnerTextBox(ref spinPage);
                InnerTextBox.GotFocus += new RoutedEventHandler(InnerTextBox_GotFocus);
                InnerTextBox.IsMouseDirectlyOverChanged += new DependencyPropertyChangedEventHandler(InnerTextBox_IsMouseDirectlyOverChanged);
            }
        }
        private void InnerTextBox_IsMouseDirectlyOverChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SelectTextAll();
        }
        private void InnerTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            SelectTextAll();
        }
        void spinPage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SelectTextAll();
        }

        private void spinPage_TextInput(object sender, TextCompositionEventArgs e)
        {
            spinTextInput = e.Text;
        }

        /// <summary>
        /// Text박스에 입력한 Text값이 Focus를 받았을 때 0, Text.Length만큼 Select. 키 이벤트 원활하게 하기 위해.
        /// </summary>
        private void spinPage_GotFocus(object sender, RoutedEventArgs e)
        {
            SelectTextAll();
        }

        /// <summary>
        /// Selecting the whole text lets a following Delete or Backspace pass the whole-selection
        /// test in spinPage_PreviewKeyDown. If PowerPoint has an active presentation, focus returns
        /// to its slide show window and PowerInkWindow's Fix2TopmostTimer is stopped.
        /// </summary>
        private void SelectTextAll()
        {
            InnerTextBox.Select(0, InnerTextBox.Text.Length);
            if(CPPTMake.objApp != null && CPPTMake.objApp.ActivePresentation !=null)
            {
                CPPTMake.objApp.ActivePresentation.SlideShowWindow.Activate();
                if(PowerInkWindow.Instance.Fix2TopmostTimer!=null)
                {
                    PowerInkWindow.Instance.Fix2TopmostTimer.Stop();
                }
            }
        }

        internal int getSelLength()
        {
            // Returns 0 when nothing is selected.
            return InnerTextBox.SelectedText.Length;
        }
    }

    /// <summary>
    /// 떠다니는 리사이징 도우미
    /// </summary>
    public class ResizeThumb : Thumb
    {
        /// <summary>
        /// Set from the item's RenderTransform at drag start. It stays null when that transform is
        /// not a RotateTransform.
        /// </summary>
        private RotateTransform rotateTransform;
        /// <summary>
        /// Rotation in radians; 90 degrees is stored as π/2. It is 0 when the item has no
        /// RotateTransform.
        /// </summary>
        private double angle;
        private Adorner adorner;
        /// <summary>
        /// The item's RenderTransformOrigin, in relative units where 0.5 is the centre. It weights
        /// how far the item shifts as its size changes under rotation.
        /// </summary>
        private Point transformOrigin;
        private ContentControl designerItem;
        private Canvas canvas;
        /// <summary>
        /// Static, so across all thumbs only the first CheckInitCondition call runs doInit.
        /// </summary>
        public static bool IsStaticFirst = true;
        /// <summary>
        /// Current width and height divided by the base size in originVectorWH. scalePoints
        /// multiplies stroke points by these.
        /// </summary>
        public double scaleX;
        public double scaleY;
        public System.Windows.Ink.StrokeCollection originStrokesCollection;    //originVectorWH가 설정된 이후에만 사용할 것
        public ResizeThumb Instance;

        /// <summary>
        /// Holds the first ResizeThumb constructed; later thumbs do not replace it.
        /// </summary>
        public static ResizeThumb InstanceOfSelection;

        Vector m_originVectorWH;
        /// <summary>
        /// Base size against which the strokes are scaled. (0,0) means no base has been captured
        /// yet; CheckInitCondition then captures one and doInit clears it.
        /// </summary>
        public Vector originVectorWH
        {
            get
            {
                return m_originVectorWH;
            }

            set
            {
                m_originVectorWH = value;
            }
        }

        public ResizeThumb()
        {
            this.DragStarted += new DragStartedEventHandler(this.ResizeThumb_DragStarted);
            this.DragDelta += new DragDeltaEventHandler(this.ResizeThumb_DragDelta);
            this.DragCompleted += new DragCompletedEventHandler(this.ResizeThumb_DragCompleted);

            if (InstanceOfSelection == null) InstanceOfSelection = this;

            Instance = this;
        }

        /// <summary>
        /// DataContext must be the ContentControl being resized, and its Content a Grid whose first
        /// child is a PowerInkCanvas. The strokes of that canvas are snapshotted here. If no base
        /// exists yet, the current size is taken as the base, and a SizeAdorner is shown for the
        /// length of the drag.
        /// </summary>
        void ResizeThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            this.designerItem = this.DataContext as ContentControl;

            if (this.designerItem != null)
            {
                this.canvas = VisualTreeHelper.GetParent(this.designerItem) as Canvas;
                originStrokesCollection = ((this.designerItem.Content as Grid).Children[0] as PowerInkCanvas).Strokes.Clone();
                if (this.canvas != null)
                {
                    CheckInitCondition();
                    this.transformOrigin = this.designerItem.RenderTransformOrigin;

                    this.rotateTransform = this.designerItem.RenderTransform as RotateTransform;
                    if (this.rotateTransform != null)
                    {
                        this.angle = this.rotateTransform.Angle * Math.PI / 180.0;
                    }
                    else
                    {
                        this.angle = 0.0d;
                    }

                    AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this.canvas);
                    if (adornerLayer != null)
                    {
                        this.adorner = new SizeAdorner(designerItem);
                        adornerLayer.Add(this.adorner);
                    }
                }
            }
        }


        /// <summary>
        /// With no base yet, the item's Width and Height become originVectorWH. The strokes are
        /// cloned again, and the snapshot is replaced by scalePoints output at a scale of 1, which
        /// is a point-for-point copy.
        /// </summary>
        public void CheckInitCondition()
        {            
            if (IsStaticFirst)
            {
                doInit();
                IsStaticFirst = false;
            }            

            if (0 == originVectorWH.X && 0 == originVectorWH.Y)
            {
                if (designerItem == null) designerItem = this.DataContext as ContentControl;
                {
                    double width = designerItem.Width;
                    double height = designerItem.Height;
                    // Falling back to 50 for an empty size keeps originVectorWH non-zero. That avoids
                    // dividing by zero in the scale, and it stops the CheckInitCondition call inside
                    // scalePoints from running this block again.
                    if (width <= 0) width = 50;
                    if (height <= 0) height = 50;
                    originVectorWH = new Vector(width, height);
                    designerItem = this.DataContext as ContentControl;
                    {
                        if (designerItem != null)
                        {
                            this.canvas = VisualTreeHelper.GetParent(this.designerItem) as Canvas;
                            originStrokesCollection = ((this.designerItem.Content as Grid).Children[0] as PowerInkCanvas).Strokes.Clone();
                        }
                        scaleX = 1.0;
                        scaleY = 1.0;
                        originStrokesCollection = scalePoints();
                    }
                }
            }
        }

        /// <summary>
        /// The thumb's alignment picks the edge being dragged, and each change is capped so the
        /// item never shrinks below its MinWidth or MinHeight. With angle 0, dragging a Top thumb
        /// down 10 on an item 100 high moves Top by 10 and sets Height to 90. A Bottom thumb
        /// dragged down gives a negative amount, so the height grows. The sine and cosine terms
        /// shift the position so that a rotated item stays anchored around its transform origin.
        /// </summary>
        void ResizeThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (this.designerItem != null)
            {
                switch (this.VerticalAlignment)
                {
                    case System.Windows.VerticalAlignment.Bottom:
                        double height = Math.Min(-e.VerticalChange, this.designerItem.ActualHeight - this.designerItem.MinHeight);
                        Canvas.SetTop(this.designerItem, Canvas.GetTop(this.designerItem) + this.transformOrigin.Y * height * (1 - Math.Cos(-this.angle)));
                        Canvas.SetLeft(this.designerItem, Canvas.GetLeft(this.designerItem) - height * this.transformOrigin.Y * Math.Sin(-this.angle));
                        this.designerItem.Height -= height;
                        break;
                    case System.Windows.VerticalAlignment.Top:
                        double height2 = Math.Min(e.VerticalChange, this.designerItem.ActualHeight - this.designerItem.MinHeight);
                        Canvas.SetTop(this.designerItem, Canvas.GetTop(this.designerItem) + height2 * Math.Cos(-this.angle) + this.transformOrigin.Y * height2 * (1 - Math.Cos(-this.angle)));
                        Canvas.SetLeft(this.designerItem, Canvas.GetLeft(this.designerItem) + height2 * Math.Sin(-this.angle) - this.transformOrigin.Y * height2 * Math.Sin(-this.angle));
                        this.designerItem.Height -= height2;
                        break;
                    default:
                        break;
                }

                switch (this.HorizontalAlignment)
                {
                    case System.Windows.HorizontalAlignment.Left:
                        double width = Math.Min(e.HorizontalChange, this.designerItem.ActualWidth - this.designerItem.MinWidth);
                        Canvas.SetTop(this.designerItem, Canvas.GetTop(this.designerItem) + width * Math.Sin(this.angle) - this.transformOrigin.X * width * Math.Sin(this.angle));
                        Canvas.SetLeft(this.designerItem, Canvas.GetLeft(this.designerItem) + width * Math.Cos(this.angle) + this.transformOrigin.X * width * (1 - Math.Cos(this.angle)));
                        this.designerItem.Width -= width;
                        break;
                    case System.Windows.HorizontalAlignment.Right:
                        double width2 = Math.Min(-e.HorizontalChange, this.designerItem.ActualWidth - this.designerItem.MinWidth);
                        Canvas.SetTop(this.designerItem, Canvas.GetTop(this.designerItem) - this.transformOrigin.X * width2 * Math.Sin(this.angle));
                        Canvas.SetLeft(this.designerItem, Canvas.GetLeft(this.designerItem) + width2 * this.transformOrigin.X * (1 - Math.Cos(this.angle)));
                        this.designerItem.Width -= width2;
                        break;
                    default:
                        break;
                }
                // With a base width of 200 and a new width of 300, scaleX is 1.5.
                scaleX = this.designerItem.Width / originVectorWH.X;
                scaleY = this.designerItem.Height / originVectorWH.Y;


                // Each delta scales from the untouched snapshot rather than from the current
                // strokes, so rounding does not build up across many small moves.
                System.Windows.Ink.StrokeCollection scaledPoints = scalePoints();
                if(scaledPoints != null)
                {
                    ((this.designerItem.Content as Grid).Children[0] as PowerInkCanvas).Strokes = scaledPoints;
                    ((this.designerItem.Content as Grid).Children[0] as PowerInkCanvas).ReInitCustomStrokes(false);
                }
            }
            // The event is marked handled even when there is no item to resize.
            e.Handled = true;
        }

        /// <summary>
        /// Public route to scalePoints. It captures a base first when originVectorWH is (0,0).
        /// </summary>
        public System.Windows.Ink.StrokeCollection GetScaledPoints()
        {
            return scalePoints();
        }


        /// <summary>
        /// 좌표변환을 적용하고 바운드를 돌려보냄
        /// </summary>
        /// <returns>바운드의 Rect를 리턴</returns>
        public Rect SetScalePointsFast(System.Windows.Ink.StrokeCollection val)
        {
            // StrokeCollection.Transform changes the passed strokes in place, including the stylus
            // tip because of the true argument. The bounds returned are those after scaling.
            return scalePointsFast(val);
        }  

        /// <summary>
        /// Clones the snapshot and multiplies every stylus point's X and Y by scaleX and scaleY,
        /// keeping its pressure. For example, (40, 10) at scales 1.5 and 0.5 becomes (60, 5).
        /// </summary>
        private System.Windows.Ink.StrokeCollection scalePoints()
        {
            CheckInitCondition();

            System.Windows.Ink.StrokeCollection result = null;
                                   
            result = originStrokesCollection.Clone();
            
            int count = result.Count;
            
            for (int i = 0; i < count; i++)
            {
                System.Windows.Ink.Stroke stroke = result[i];

                StylusPointCollection originpoints = stroke.StylusPoints;
                int scaleCount = originpoints.Count;

                try
                {
                    for (int j = 0; j < scaleCount; j++)
                    {
                        // Points are replaced in the cloned stroke's own collection. If that
                        // assignment throws, the catch block rebuilds the stroke instead.
                        originpoints[j] = new StylusPoint(originpoints[j].X * scaleX, originpoints[j].Y * scaleY, originpoints[j].PressureFactor);
                    }
                }
                catch
                {
                    // The rebuilt stroke gets a new point collection and a clone of the drawing
                    // attributes. A PressureStroke is recreated through a new PowerInkCanvas with
                    // the PRESSURE brush type, and any other stroke as a plain Stroke.
                    StylusPointCollection scaledPoints = new StylusPointCollection();
                    originpoints = stroke.StylusPoints;
                    int jCount = originpoints.Count;
                    for (int j = 0; j < jCount; j++)
                    {
                        scaledPoints.Add(new StylusPoint(originpoints[j].X * scaleX, originpoints[j].Y * scaleY, originpoints[j].PressureFactor));
                    }

                    System.Windows.Ink.Stroke recreatedStroke;
                    if(stroke is PressureStroke)
                    {
                        PowerInkCanvas powerInkCanvas = new PowerInkCanvas();
                        recreatedStroke = powerInkCanvas.GetCustomStroke(scaledPoints, stroke.DrawingAttributes.Clone(), MyBrushTypes.PRESSURE, null);
                    }
                    else
                    {
                        recreatedStroke = new System.Windows.Ink.Stroke(scaledPoints, stroke.DrawingAttributes.Clone());
                        
                    }
                    result[i] = recreatedStroke;

                }
            }
            
            return result;
        }

        /// <summary>
        /// 좌표변환 결과만 돌려보냄
        /// </summary>
        private Rect scalePointsFast(System.Windows.Ink.StrokeCollection val)
        {
            
            Matrix scaleSize = new Matrix(scaleX, 0, 0, scaleY, 0, 0);
            val.Transform(scaleSize, true);

            return val.GetBounds();
        }
        

        /// <summary>
        /// The adorner is removed. doInit then zeroes the base, so the next drag treats the resized
        /// strokes and current size as the new originals.
        /// </summary>
        void ResizeThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {            
            if (null != this.adorner)
            {
                AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer(this.canvas);
                if (null != adornerLayer)
                {
                    adornerLayer.Remove(this.adorner);
                }
                this.adorner = null;
            }

            doInit();
        }

        public void doInit()
        {
            // (0,0) is the marker that CheckInitCondition checks before capturing a new base size.
            originVectorWH = new Vector(0, 0);
        }
    }
}

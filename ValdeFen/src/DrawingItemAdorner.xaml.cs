/*
 * Wraps a drawn item, either a framework element or an ink stroke collection, in a content control
 * that holds its position, size, rotation and maximize state, and exposes item settings such as
 * stretch and movie playback for binding. Each constructor adds the new adorner to a static
 * selection list, and resize code walks that list to apply one drag to every selected adorner.
 * Layout state lives in a TransformGroup whose children are read as rotate, scale and translate at
 * indices 0, 1 and 2. Arrange keeps adorner and item in step: it takes the size from the stroke
 * bounds, or pushes the adorner's size onto the element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.ComponentModel;
using ToolbarControlLibrary;
using System.Windows.Ink;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace ValdeFen
{
    #region Attached Properties Definition


    public class DrawingItemAdorner : System.Windows.Controls.ContentControl, INotifyPropertyChanged
	{
        #region DependencyProperties
        public static readonly DependencyProperty IsMaximizedProperty =
            DependencyProperty.Register("IsMaximized",
                typeof(Boolean), typeof(DrawingItemAdorner));
        #endregion

        #region Members
        /// <summary>
        /// Shared by every instance; each constructor appends the new adorner, and the resize thumb
        /// iterates it to resize the whole selection together.
        /// </summary>
        static List<FrameworkElement> mSelectedItems = new List<FrameworkElement>();
        #endregion

        #region Constructors

        /// <summary>
        /// The element's Tag must hold an ItemDesc, because its maximize flag is read with a direct
        /// cast. The element's RenderTransform becomes the adorner's, and Maximize and GetBounds
        /// later read it as a TransformGroup with rotate, scale and translate at indices 0, 1 and
        /// 2.
        /// </summary>
        public DrawingItemAdorner(FrameworkElement ele, Point center)
        {
            this.AdornedItem = ele;
            SelectedItems.Add(this);

            this.RotateCenter = center;
            this.Width = ele.Width;
            this.Height = ele.Height;
            this.RenderTransform = ele.RenderTransform;
            this.RenderTransformOrigin = ele.RenderTransformOrigin;
            ele.IsHitTestVisible = true;
            // Arranging at the origin with the copied size gives the adorner a render size right
            // away, which GetBounds reads through RenderSize.
            this.Arrange(new Rect(0, 0, this.Width, this.Height));

            // Tests run top to bottom and the first match sets ItemType; any type not listed
            // becomes MISC.
            if (AdornedItem is MediaPlayerCtrl)
                ItemType = ItemTypes.MOVIE;
            else if (AdornedItem is Image)
                ItemType = ItemTypes.IMAGE;
            else if (AdornedItem is Shape)
                ItemType = ItemTypes.SHAPE;
            else if (AdornedItem is DocumentViewer)
                ItemType = ItemTypes.XPS;
            else if (AdornedItem is TextBlock)
                ItemType = ItemTypes.TEXT;
            else
                ItemType = ItemTypes.MISC;
            SetValue(IsMaximizedProperty, ((ItemDesc)ele.Tag).IsMaximized);
            // Capturing the touch on down and releasing it on up keeps later events for that
            // finger routed to this adorner, even when the finger moves outside its bounds.
            this.TouchDown += new EventHandler<TouchEventArgs>(DrawingItemAdorner_TouchDown);
            this.TouchUp += new EventHandler<TouchEventArgs>(DrawingItemAdorner_TouchUp);
        }

        void DrawingItemAdorner_TouchUp(object sender, TouchEventArgs e)
        {
            this.ReleaseTouchCapture(e.TouchDevice);
        }

        void DrawingItemAdorner_TouchDown(object sender, TouchEventArgs e)
        {
            this.CaptureTouch(e.TouchDevice);
        }



        #region IsCanceledTouchAction
        /// <summary>
        /// Decides whether a touch at HitPt, given in adorner coordinates, lands on an interactive
        /// template part. It checks the controls grid, then the movie grid for media items, then
        /// the rotate thumb and the resize thumb only while nothing has matched yet. A missing
        /// template part makes it return false at that point. For document viewers and text blocks
        /// the result is true whenever the controls grid exists, and the drag thumb is switched off
        /// for hit testing.
        /// </summary>
        public bool IsCanceledTouchAction(Point HitPt)
        {
            bool bOk = false;
            Grid G = Template.FindName("gridCtrls", this) as Grid;
            if (G == null)
                return false;
            // VisualTreeHelper.HitTest expects a point in the coordinates of the visual it
            // searches, so the point is first translated from this adorner to the grid.
            Point p = TranslatePoint(HitPt, G);
            HitTestResult mhr = VisualTreeHelper.HitTest(G, p);
            if (mhr != null && mhr.VisualHit != null)
                bOk = true;

            if (AdornedItem is MediaPlayerCtrl)
            {
                Grid Gm = Template.FindName("gridMovie", this) as Grid;
                if (Gm == null)
                    return false;
                Point pm = TranslatePoint(HitPt, Gm);
                HitTestResult hrm = VisualTreeHelper.HitTest(Gm, pm);
                if (hrm != null && hrm.VisualHit != null)
                    bOk = true;
            }
            else if (AdornedItem is DocumentViewer || AdornedItem is TextBlock)
            {
                bOk = true;
                DrawingItemDragThumb dt = Template.FindName("PART_DragThumb", this) as DrawingItemDragThumb;
                dt.IsHitTestVisible = false;
            }

            if (!bOk)
            {
                DrawingItemRotateThumb R = Template.FindName("PART_RotateDecorator", this) as DrawingItemRotateThumb;
                if (R == null)
                    return false;
                Point pr = TranslatePoint(HitPt, R);
                HitTestResult hwr = VisualTreeHelper.HitTest(R, pr);
                if (hwr != null && hwr.VisualHit != null)
                    bOk = true;
            }

            if (!bOk)
            {
                DrawingItemResizeThumb R = Template.FindName("PART_ResizeThumb", this) as DrawingItemResizeThumb;
                if (R == null)
                    return false;
                Point pr = TranslatePoint(HitPt, R);
                HitTestResult hwr = VisualTreeHelper.HitTest(R, pr);
                if (hwr != null && hwr.VisualHit != null)
                    bOk = true;
            }

            return bOk;
        }
        #endregion
        

        /// <summary>
        /// Strokes have no element of their own, so the size comes from the collection's bounds and
        /// a new group is built: rotate 0, scale 1, then a translate to the bounds' top-left. For
        /// example, bounds at (30,40) with size 200×100 give a 200×100 adorner translated by
        /// (30,40). This order fixes the indices that other members read.
        /// </summary>
        public DrawingItemAdorner(StrokeCollection ele, Point center)
        {
            this.AdornedItem = ele;
            SelectedItems.Add(this);

            this.RotateCenter = center;
            Rect r = ele.GetBounds();
            this.Width = r.Width;
            this.Height = r.Height;
            TransformGroup g = new TransformGroup();
            g.Children.Add(new RotateTransform(0));
            g.Children.Add(new ScaleTransform(1.0, 1.0));
            g.Children.Add(new TranslateTransform(r.X, r.Y));
            this.RenderTransform = g;
            ItemType = ItemTypes.STROKE;
            this.Arrange(new Rect(0, 0, this.Width, this.Height));
        }

        public Point RotateCenter
        {
            get;
            set;
        }

        /// <summary>
        /// The ItemDesc in the element's Tag holds the flag that counts. The getter copies it into
        /// the dependency property when the two differ so bindings catch up, and the setter writes
        /// both. Stroke items always read false and ignore sets.
        /// </summary>
        public bool IsMaximized
        {
            get 
            {
                if (AdornedItem is StrokeCollection)
                    return false;
                bool bMax = (bool)GetValue(IsMaximizedProperty);
                ItemDesc desc = (AdornedItem as FrameworkElement).Tag as ItemDesc;
                if (desc.IsMaximized != bMax)
                    SetValue(IsMaximizedProperty, desc.IsMaximized);
                return desc.IsMaximized; 
            }
            set
            {
                if (AdornedItem is StrokeCollection)
                    return;
                ItemDesc desc = (AdornedItem as FrameworkElement).Tag as ItemDesc;
                desc.IsMaximized = value;
                SetValue(IsMaximizedProperty, value);
            }
        }

        /// <summary>
        /// For a document viewer, a point more than 3 units inside the edges returns null, so only
        /// a 3-unit frame hits the adorner. At 200×100 the ignored area runs from (3,3) to
        /// (197,97). Other items use the default test.
        /// </summary>
        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            if (AdornedItem is DocumentViewer)
            {
                Rect r = new Rect(3, 3, Width - 6, Height - 6);
                if (r.Contains(hitTestParameters.HitPoint))
                    return null;
            }

            return base.HitTestCore(hitTestParameters);
        }

        /// <summary>
        /// Maximizing saves a clone of the transform group and the normal position and size in the
        /// item's ItemDesc. It then clears rotation and scale, drops any transform after the first
        /// three, and fills maxRect inset by 40 on each side. A 1000×800 rect at (0,0) gives
        /// position (40,40) and size 920×720. A repeat call while maximized returns early.
        /// </summary>
        public void Maximize(Rect maxRect, Boolean bMax)
        {
            ItemDesc desc = (AdornedItem as FrameworkElement).Tag as ItemDesc;
            if (bMax)
            {
                if (IsMaximized)
                    return;

                TransformGroup tg = this.RenderTransform as TransformGroup;
                desc.NormalTransformGroup = tg.Clone();
                (tg.Children[0] as RotateTransform).Angle = 0;
                (tg.Children[1] as ScaleTransform).ScaleX = 1;
                (tg.Children[1] as ScaleTransform).ScaleY = 1;
                if (tg.Children.Count > 3)
                {
                    tg.Children.RemoveAt(3);
                }
                desc.NormalStateBounds
                    = new Rect((tg.Children[2] as TranslateTransform).X,
                        (tg.Children[2] as TranslateTransform).Y, Width, Height);

                FrameworkElement ele = this as FrameworkElement;
                if (ele != null)
                {
                    (tg.Children[2] as TranslateTransform).X = maxRect.X + 40;
                    (tg.Children[2] as TranslateTransform).Y = maxRect.Y + 40;
                    ele.Width = maxRect.Width - 80;
                    ele.Height = maxRect.Height - 80;

                    ele.InvalidateMeasure();
                }
                Arrange();
            }
            else
            {
                // Zero width or height means no normal state was saved, so the current layout is
                // recorded as normal instead of being restored.
                if (desc.NormalStateBounds.Width != 0d && desc.NormalStateBounds.Height != 0d)
                {
                    FrameworkElement ele = this as FrameworkElement;
                    if (ele != null)
                    {
                        // The saved group goes to both the adorner and the adorned element, so the
                        // two share the saved rotation, scale and position again.
                        ele.RenderTransform = desc.NormalTransformGroup;
                        Transform t = ele.RenderTransform;
                        ele.Width = desc.NormalStateBounds.Width;
                        ele.Height = desc.NormalStateBounds.Height;
                        ele.RenderTransform = desc.NormalTransformGroup;
                        (AdornedItem as FrameworkElement).RenderTransform = desc.NormalTransformGroup;

                        ele.InvalidateMeasure();
                    }
                }
                else
                {
                    TransformGroup tg = this.RenderTransform as TransformGroup;
                    desc.NormalStateBounds
                        = new Rect((tg.Children[2] as TranslateTransform).X,
                            (tg.Children[2] as TranslateTransform).Y, Width, Height);
                    desc.NormalTransformGroup = tg.Clone();
                }
                Arrange();
            }
            // Written after the layout change; this updates both the ItemDesc flag and the
            // dependency property.
            IsMaximized = bMax;
        }

        /// <summary>
        /// True only for the three item types whose Stretch the ItemStretch property reads and
        /// writes.
        /// </summary>
        public Boolean ItemIsStretchable
        {
            get
            {
                if (AdornedItem is MediaPlayerCtrl ||
                    AdornedItem is Image ||
                    AdornedItem is Shape)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Index i in this array names the Stretch value whose integer is i, because Stretch's
        /// members run from 0 in declaration order. A list index can therefore bind straight to
        /// ItemStretch.
        /// </summary>
        public String[] StretchTypes
        {
            get
            {
                String[] s = typeof(Stretch).GetEnumNames();
                return s;
            }
        }

        /// <summary>
        /// Stretch is exposed as an int for binding. Unsupported items read as 2, and a write to
        /// them changes nothing except raising the change notification.
        /// </summary>
        public int ItemStretch
        {
            get
            {
                if (AdornedItem is MediaPlayerCtrl)
                {
                    var item = (MediaPlayerCtrl)AdornedItem;
                    return (int)item.Player.Stretch;
                }
                else if (AdornedItem is Image)
                    return (int)((Image)AdornedItem).Stretch;
                else if (AdornedItem is Shape)
                    return (int)((Shape)AdornedItem).Stretch;
                return 2;
            }
            set
            {
                if (AdornedItem is MediaPlayerCtrl)
                {
                    var item = (MediaPlayerCtrl)AdornedItem;
                    item.Player.Stretch = (Stretch)value;
                }
                else if (AdornedItem is Image)
                    ((Image)AdornedItem).Stretch = (Stretch)value;
                else if (AdornedItem is Shape)
                    ((Shape)AdornedItem).Stretch = (Stretch)value;
                OnPropertyChanged("ItemStretch");
            }
        }
        #endregion
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String propertyName)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Holds either a FrameworkElement or a StrokeCollection, and most members branch on which
        /// one it is. Members such as NewPosition and MovieState expect a MediaPlayerCtrl.
        /// </summary>
        public object AdornedItem { get; set; }
        public static List<FrameworkElement> SelectedItems
        {
            get { return mSelectedItems; }
        }

        [Description("Item Type")]
        public ItemTypes ItemType
        {
            get { return (ItemTypes)GetValue(ItemTypeProperty); }
            set { SetValue(ItemTypeProperty, value); }
        }

        /// <summary>
        /// Setting PLAY or PAUSE drives the player; any other value, such as the default STOP, is
        /// only stored.
        /// </summary>
        [Description("Movie State")]
        public MovieStates MovieState
        {
            get { return (MovieStates)GetValue(MovieStateProperty); }
            set
            {
                SetValue(MovieStateProperty, value);
                if (value == MovieStates.PLAY)
                {
                    MediaPlayerCtrl ctrl = AdornedItem as MediaPlayerCtrl;
                    ctrl.Play();
                }
                else if (value == MovieStates.PAUSE)
                {
                    MediaPlayerCtrl ctrl = AdornedItem as MediaPlayerCtrl;
                    ctrl.Pause();
                }
            }
        }

        public Boolean NewFileOpen
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Playback position in seconds; for example, 90.5 maps to a TimeSpan of 1 minute 30.5
        /// seconds.
        /// </summary>
        public double NewPosition
        {
            get
            {
                MediaPlayerCtrl mpc = AdornedItem as MediaPlayerCtrl;
                return mpc.Position.TotalSeconds;
            }
            set
            {
                MediaPlayerCtrl mpc = AdornedItem as MediaPlayerCtrl;
                mpc.Position = TimeSpan.FromSeconds(value);
            }
        }
        #endregion

        #region Callbacks

        /// <summary>
        /// Accepts every value, so any ItemTypes value may be stored.
        /// </summary>
        private static bool validateItemTypes(object value)
        {
            return true;
        }

        public static readonly DependencyProperty ItemTypeProperty =
            DependencyProperty.Register("ItemType",
                typeof(ItemTypes), typeof(DrawingItemAdorner),
                new PropertyMetadata(ItemTypes.MISC),
                new ValidateValueCallback(validateItemTypes));

        public static readonly DependencyProperty MovieStateProperty =
            DependencyProperty.Register("MovieState",
                typeof(MovieStates), typeof(DrawingItemAdorner),
                new PropertyMetadata(MovieStates.STOP),
                null);

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        private void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        private void fcg_SelectedColorChanged(object sender, RoutedEventArgs e)
        {

        }


        #endregion

        #region public Methods

        public void Cleanup()
        {
        }

        /// <summary>
        /// Rotates the stroke points themselves by angleDelta degrees about the center of their
        /// bounds. Bounds at (10,20) with size 100×50 rotate about (60,45). Non-stroke items are
        /// left unchanged.
        /// </summary>
        public void RotateStroke(double angleDelta)
        {
            if (this.AdornedItem is StrokeCollection)
            {
                StrokeCollection strokes = this.AdornedItem as StrokeCollection;
                Rect r = strokes.GetBounds();
                Point center = new Point(r.X + (r.Width / 2), r.Y + (r.Height / 2));
                Matrix matrix = new Matrix();//start with an identity matrix
                matrix.RotateAt(angleDelta, center.X, center.Y);
                strokes.Transform(matrix, false);
            }
        }

        /// <summary>
        /// Scales about the bounds' top-left corner, so that corner stays fixed while the strokes
        /// grow right and down. This matches a resize that keeps the adorner's position.
        /// </summary>
        public void ScaleSroke(double scaleX, double scaleY)
        {
            if (this.AdornedItem is StrokeCollection)
            {
                StrokeCollection strokes = this.AdornedItem as StrokeCollection;
                Rect r = strokes.GetBounds();
                Matrix matrix = new Matrix();//start with an identity matrix
                matrix.ScaleAt(scaleX, scaleY, r.X, r.Y);
                strokes.Transform(matrix, false);
            }
        }
        /// <summary>
        /// Moves the stroke points themselves; a later Arrange re-reads the bounds to move the
        /// adorner with them.
        /// </summary>
        public void TranslateStroke(double deltaX, double deltaY)
        {
            if (this.AdornedItem is StrokeCollection)
            {
                StrokeCollection strokes = this.AdornedItem as StrokeCollection;
                Rect r = strokes.GetBounds();
                Matrix matrix = new Matrix();//start with an identity matrix
                matrix.Translate(deltaX, deltaY); 
                strokes.Transform(matrix, false);
            }
        }

        /// <summary>
        /// Brings adorner and item back in step after a change. For strokes the ink decides: the
        /// translate and the size are taken from the current stroke bounds. For elements, the
        /// adorner's Width and Height are copied onto the element. Both cases then arrange the
        /// adorner at the origin and leave placement to the translate.
        /// </summary>
        public void Arrange()
        {
            if (this.AdornedItem is StrokeCollection)
            {
                StrokeCollection strokes = this.AdornedItem as StrokeCollection;
                Rect r = strokes.GetBounds();
                TransformGroup group = this.RenderTransform as TransformGroup;
                TranslateTransform tTransform = (TranslateTransform)group.Children[2];
                tTransform.X = r.X;
                tTransform.Y = r.Y;

                this.Width = r.Width;
                this.Height = r.Height; 
            }
            else 
            {
                FrameworkElement ele = this.AdornedItem as FrameworkElement;
                ele.Width = this.Width;
                ele.Height = this.Height;
            }

            this.Arrange(new Rect(0, 0, this.Width, this.Height));
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            StrokeCollection strokes = AdornedItem as StrokeCollection;
            return base.ArrangeOverride(arrangeBounds);
        }
        /// <summary>
        /// Returns the smallest rect containing all of the selected items.
        /// </summary>
        public static Rect GetBounds(List<FrameworkElement> adorners)
        {
            // Starts from Rect.Empty, and Union grows the result to cover each selected adorner's
            // translate position and render size. With nothing selected the result stays Empty.
            // Rotation and scale are not taken into account.
            Rect bounds = Rect.Empty;
            foreach (FrameworkElement element in SelectedItems)
            {
                TranslateTransform trans = (element.RenderTransform as TransformGroup).Children[2] as TranslateTransform;
                bounds.Union(new Rect(new Point(trans.X, trans.Y), element.RenderSize));
            }
            return bounds;
        }


        #endregion
	}
    #endregion
}

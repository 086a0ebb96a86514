/*
 * A WPF control that the user drags across a surface, carrying an image in imgPath. Every move
 * goes to the TranslateTransform that must be the first child of the control's RenderTransform
 * group. Dragging the erase thumb also reports the scaled region under the drag thumb through
 * PositionChanged. Drag start and end raise their own events and switch a drop shadow on the
 * image. Locate and MoveDelta let the host place or shift the control from code.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace MyCtrlLib
{
    /// <summary>
    /// VisualEraserControl.xaml 的交互逻辑
    /// </summary>
    public partial class VisualEraserControl : UserControl
    {
        /// <summary>
        /// Static, so every instance shares one effect; each constructor reassigns the same four
        /// values.
        /// </summary>
        static DropShadowEffect dsEffect = new DropShadowEffect();
        bool bOnJob = false;
        Rect myRect = new Rect();
        /// <summary>
        /// One args object is reused for every PositionChanged call, so a handler that keeps it
        /// will see its Region overwritten by later drags.
        /// </summary>
        VisualEraserEventArgs vee = new VisualEraserEventArgs();

        public VisualEraserControl()
        {
            InitializeComponent();
            dsEffect.Color = Color.FromArgb(171, 176, 224, 230);
            dsEffect.BlurRadius = 4;
            dsEffect.ShadowDepth = 4;
            dsEffect.Direction = 135;
        }

        #region Event
        private void dragThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Needs RenderTransform to be a TransformGroup whose first child is a
            // TranslateTransform; otherwise a cast yields null and the next access throws.
            TransformGroup transGroup = RenderTransform as TransformGroup;
            TranslateTransform trans = transGroup.Children[0] as TranslateTransform;

            trans.X += e.HorizontalChange;
            trans.Y += e.VerticalChange;
            e.Handled = true;
        }

        private void eraseThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            TransformGroup transGroup = RenderTransform as TransformGroup;
            TranslateTransform trans = transGroup.Children[0] as TranslateTransform;

            trans.X += e.HorizontalChange;
            trans.Y += e.VerticalChange;

            if (PositionChanged != null)
            {
                // The scale turns the offset and size into the scaled space. With ScaleX 2, offset
                // (10, 5), top margin 20 and thumb height 30, Region is (20, 50, 2*ActualWidth,
                // 60).
                double fZoom = _sacleTransfrom.ScaleX;
                // If a PositionChanged handler causes another drag delta on this thread, the
                // re-entrant lock lets it in, but bOnJob is still true, so that nested report is
                // skipped.
                if (!bOnJob)
                {
                    lock (this)
                    {
                        try
                        {
                            bOnJob = true;

                            myRect.X = fZoom * trans.X;
                            myRect.Y = fZoom * (trans.Y + dragThumb.Margin.Top);
                            myRect.Width = fZoom * ActualWidth;
                            myRect.Height = fZoom * dragThumb.ActualHeight;

                            vee.Region = myRect;
                            PositionChanged(this, vee);
                        }
                        finally
                        {
                            bOnJob = false;
                        }
                    }
                }
            }
            e.Handled = true;
        }

        public void Locate(double x, double y, string imgFile)
        {
            TransformGroup transGroup = RenderTransform as TransformGroup;
            TranslateTransform trans = transGroup.Children[0] as TranslateTransform;
            // Accepts a relative or absolute path, and the image is set before the position.
            imgPath.Source = new BitmapImage(new Uri(imgFile, UriKind.RelativeOrAbsolute));
            trans.X = x;
            trans.Y = y;
        }

        public void MoveDelta(double x, double y)
        {
            TransformGroup transGroup = RenderTransform as TransformGroup;
            TranslateTransform trans = transGroup.Children[0] as TranslateTransform;
            trans.X += x;
            trans.Y += y;
        }

        public event EventHandler<VisualEraserEventArgs> PositionChanged;
        public event EventHandler<RoutedEventArgs> BtnEraseAll;

        public event EventHandler<DragStartedEventArgs> EraseStarted;
        public event EventHandler<DragCompletedEventArgs> EraseCompleted;

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the control's layout space, and nothing here makes it visible again.
            Visibility = Visibility.Hidden;
        }

        private void btnEreseAll_Click(object sender, RoutedEventArgs e)
        {
            if (BtnEraseAll != null)
                BtnEraseAll(this, e);
        }

        private void eraseThumb_DragStarted(object sender, DragStartedEventArgs e)
        {
            // The shadow shows only while an erase drag is under way and is cleared when the drag
            // completes.
            imgPath.Effect = dsEffect;
            if (EraseStarted != null)
                EraseStarted(this, e);
        }

        private void eraseThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            imgPath.Effect = null;
            if (EraseCompleted != null)
                EraseCompleted(this, e);
        }
        #endregion
    }

    public class VisualEraserEventArgs : EventArgs
    {
        Rect m_region;
        public VisualEraserEventArgs()
        {
        }

        public VisualEraserEventArgs(Rect region)
        {
            this.Region = region;
        }

        /// <summary>
        /// A plain get and set, so handlers may change the rectangle they receive.
        /// </summary>
        public Rect Region
        {
            get { return m_region; }
            set { m_region = value; }
        }
    }
}

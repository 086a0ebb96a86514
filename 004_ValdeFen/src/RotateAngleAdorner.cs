using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ValdeFen
{
    /// <summary>
    /// Shown while the rotate thumb turns a selected item: the item's current angle in degrees at
    /// its centre.
    /// </summary>
    public class RotateAngleAdorner : Adorner
    {
        private readonly ContentControl designerItem;
        private readonly TextBlock label = new TextBlock();
        private readonly VisualCollection visuals;

        public RotateAngleAdorner(ContentControl designerItem)
            : base(designerItem)
        {
            this.designerItem = designerItem;
            IsHitTestVisible = false;
            label.Background = Brushes.White;
            label.Foreground = Brushes.Black;
            label.Padding = new Thickness(2);
            visuals = new VisualCollection(this);
            visuals.Add(label);
            CompositionTarget.Rendering += OnRendering;
            Unloaded += (s, e) => CompositionTarget.Rendering -= OnRendering;
        }

        /// <summary>Follows the item's rotation while the adorner is shown.</summary>
        private void OnRendering(object sender, System.EventArgs e)
        {
            RotateTransform rotate = designerItem.RenderTransform as RotateTransform;
            string text = string.Format("{0:0}\u00B0", rotate != null ? rotate.Angle : 0d);
            if (label.Text != text)
            {
                label.Text = text;
                InvalidateMeasure();
            }
        }

        protected override int VisualChildrenCount
        {
            get { return visuals.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }

        protected override Size MeasureOverride(Size constraint)
        {
            label.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return base.MeasureOverride(constraint);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Point centre = new Point((designerItem.ActualWidth - label.DesiredSize.Width) / 2, (designerItem.ActualHeight - label.DesiredSize.Height) / 2);
            label.Arrange(new Rect(centre, label.DesiredSize));
            return finalSize;
        }
    }
}

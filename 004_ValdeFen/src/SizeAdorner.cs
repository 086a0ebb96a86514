using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ValdeFen
{
    /// <summary>
    /// Shown while a resize thumb drags a selected item: the item's current size ("W x H") under
    /// its bottom edge.
    /// </summary>
    public class SizeAdorner : Adorner
    {
        private readonly ContentControl designerItem;
        private readonly TextBlock label = new TextBlock();
        private readonly VisualCollection visuals;

        public SizeAdorner(ContentControl designerItem)
            : base(designerItem)
        {
            this.designerItem = designerItem;
            IsHitTestVisible = false;
            label.Background = Brushes.White;
            label.Foreground = Brushes.Black;
            label.Padding = new Thickness(2);
            visuals = new VisualCollection(this);
            visuals.Add(label);
            designerItem.SizeChanged += (s, e) => Refresh();
            Refresh();
        }

        private void Refresh()
        {
            label.Text = string.Format("{0:0} x {1:0}", designerItem.ActualWidth, designerItem.ActualHeight);
            InvalidateMeasure();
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
            label.Arrange(new Rect(new Point(0, designerItem.ActualHeight + 4), label.DesiredSize));
            return finalSize;
        }
    }
}

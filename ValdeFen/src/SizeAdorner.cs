using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ValdeFen
{
    /// <summary>
    /// Shown while an item is resized: its current size ("width x height") in a label under the
    /// item, updated as the item changes. RotateAngleAdorner shows another text in the same label.
    /// </summary>
    public class SizeAdorner : Adorner
    {
        protected readonly FrameworkElement item;
        private readonly Border label;
        private readonly TextBlock text;
        private readonly VisualCollection visuals;

        public SizeAdorner(FrameworkElement designerItem)
            : base(designerItem)
        {
            item = designerItem;
            text = new TextBlock { Foreground = Brushes.White, Margin = new Thickness(4, 1, 4, 1) };
            label = new Border { Background = new SolidColorBrush(Color.FromArgb(0xC0, 0x20, 0x20, 0x20)), CornerRadius = new CornerRadius(3), Child = text };
            visuals = new VisualCollection(this);
            visuals.Add(label);
            IsHitTestVisible = false;
            item.LayoutUpdated += Item_LayoutUpdated;
            Update();
        }

        private void Item_LayoutUpdated(object sender, EventArgs e)
        {
            Update();
        }

        /// <summary>Stops following the item once the adorner is taken off its layer.</summary>
        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            base.OnVisualParentChanged(oldParent);
            if (VisualParent == null)
                item.LayoutUpdated -= Item_LayoutUpdated;
        }

        private void Update()
        {
            string s = LabelText();
            if (text.Text != s)
                text.Text = s;
        }

        protected virtual string LabelText()
        {
            return Math.Round(item.ActualWidth) + " x " + Math.Round(item.ActualHeight);
        }

        /// <summary>Top of the label in the item: under it.</summary>
        protected virtual double LabelTop(double labelHeight)
        {
            return item.ActualHeight + 4;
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
            Size s = label.DesiredSize;
            label.Arrange(new Rect((item.ActualWidth - s.Width) / 2, LabelTop(s.Height), s.Width, s.Height));
            return finalSize;
        }
    }
}

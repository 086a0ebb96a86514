using System;
using System.Windows;
using System.Windows.Media;

namespace ValdeFen
{
    /// <summary>
    /// Shown while an item is rotated: its current angle in degrees in a label at the item's
    /// centre, read from its RotateTransform (alone or in a TransformGroup).
    /// </summary>
    public class RotateAngleAdorner : SizeAdorner
    {
        public RotateAngleAdorner(FrameworkElement designerItem)
            : base(designerItem)
        {
        }

        private static RotateTransform FindRotate(Transform t)
        {
            RotateTransform rotate = t as RotateTransform;
            TransformGroup group = t as TransformGroup;
            if (rotate == null && group != null)
                foreach (Transform child in group.Children)
                    if ((rotate = child as RotateTransform) != null)
                        break;
            return rotate;
        }

        protected override string LabelText()
        {
            RotateTransform rotate = FindRotate(item.RenderTransform);
            return Math.Round(rotate == null ? 0 : rotate.Angle) + "°";
        }

        protected override double LabelTop(double labelHeight)
        {
            return (item.ActualHeight - labelHeight) / 2;
        }
    }
}

/*
 * Adds writable, bindable offset properties to a ScrollViewer, whose own offsets are read-only. A
 * binding, style or animation that changes MyHorizontalOffset or MyVerticalOffset fires a change
 * callback, which scrolls the viewer to the new value.
 */
using System.Windows;
using System.Windows.Controls;

namespace ValdeFen
{
    class MyScrollViewer : ScrollViewer
    {
        /// <summary>
        /// Registered with a change callback. A double property without an explicit default starts
        /// at 0.
        /// </summary>
        public static readonly DependencyProperty MyHorizontalOffsetProperty =
            DependencyProperty.Register("MyHorizontalOffset", typeof(double), typeof(MyScrollViewer),
            new PropertyMetadata(new PropertyChangedCallback(onChangedMyHorizontalOffset)));

        public double MyHorizontalOffset
        {
            get
            {
                // Returns the viewer's actual scroll position, not the value stored in
                // MyHorizontalOffsetProperty.
                return (double)GetValue(HorizontalOffsetProperty);
            }
            set
            {
                // Scrolls without storing the value in the dependency property. A later change to
                // an equal stored value raises no callback, so it does not scroll.
                this.ScrollToHorizontalOffset(value);
            }
        }
        /// <summary>
        /// Runs only when the stored value changes. For example, animating from 0 to 120 scrolls
        /// through each intermediate value.
        /// </summary>
        private static void onChangedMyHorizontalOffset(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MyScrollViewer).MyHorizontalOffset = (double)e.NewValue;
        }



        public static readonly DependencyProperty MyVerticalOffsetProperty =
            DependencyProperty.Register("MyVerticalOffset", typeof(double), typeof(MyScrollViewer),
            new PropertyMetadata(new PropertyChangedCallback(onChangedMyVerticalOffset)));

        public double MyVerticalOffset
        {
            get
            {
                return (double)GetValue(VerticalOffsetProperty);
            }
            set
            {
                ScrollToVerticalOffset(value);
            }
        }
        private static void onChangedMyVerticalOffset(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MyScrollViewer).MyVerticalOffset = (double)e.NewValue;
        }


        /// <summary>
        /// Jumps straight to the offset and does not touch the dependency property.
        /// </summary>
        internal void setFastHorzontalOffset(double tobeOffset)
        {
            this.ScrollToHorizontalOffset(tobeOffset);
        }

        internal void setFastVerticalOffset(double tobeOffset)
        {
            this.ScrollToVerticalOffset(tobeOffset);
        }

    }
}

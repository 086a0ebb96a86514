/*
 * Adds writable offset properties to a ScrollViewer so that bindings, animations or SetValue can
 * drive scrolling. Changing MyHorizontalOffset or MyVerticalOffset through the property system
 * fires a callback that passes the new value to ScrollToHorizontalOffset or
 * ScrollToVerticalOffset. The CLR getters report the viewer's actual offsets, and the setFast
 * methods scroll directly.
 */
using System.Windows;
using System.Windows.Controls;
namespace PenTouchCommon
{
    public class MyScrollViewer : ScrollViewer
    {
        public static readonly DependencyProperty MyHorizontalOffsetProperty = DependencyProperty.Register("MyHorizontalOffset", typeof(double), typeof(MyScrollViewer), new PropertyMetadata(new PropertyChangedCallback(onChangedMyHorizontalOffset)));
        public double MyHorizontalOffset
        {
            // Reads the viewer's actual offset, not the registered value, so the two can differ,
            // for example after the user scrolls.
            get { return (double)GetValue(HorizontalOffsetProperty); }
            // This setter scrolls without calling SetValue, so the change callback invoking it
            // does not fire again.
            set
            {
                this.ScrollToHorizontalOffset(value);
            }
        }
        private static void onChangedMyHorizontalOffset(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MyScrollViewer)d).MyHorizontalOffset = (double)e.NewValue;
        }

        public static readonly DependencyProperty MyVerticalOffsetProperty = DependencyProperty.Register("MyVerticalOffset", typeof(double), typeof(MyScrollViewer), new PropertyMetadata(new PropertyChangedCallback(onChangedMyVerticalOffset)));
        public double MyVerticalOffset
        {
            get { return (double)GetValue(VerticalOffsetProperty); }
            set
            {
                this.ScrollToVerticalOffset(value);
            }
        }
        private static void onChangedMyVerticalOffset(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MyScrollViewer)d).MyVerticalOffset = (double)e.NewValue;
        }
        public void setFastHorzontalOffset(double tobeOffset)
        {
            this.ScrollToHorizontalOffset(tobeOffset);
        }
        public void setFastVerticalOffset(double tobeOffset)
        {
            this.ScrollToVerticalOffset(tobeOffset);
        }
    }
}

/*
 * Holds the value converters that XAML bindings use to turn booleans into visibility and to move
 * between millisecond doubles, TimeSpan and Duration, which fits binding a slider to media
 * position and length. It also declares the EditMode enum. Several Convert methods return a
 * default when the input cannot be read, instead of throwing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using System.Windows.Data ;

namespace ToolbarControlLibrary
{
    public class BooleanToVisibilityConverter : IValueConverter
    {

        #region IValueConverter Members

        /// <summary>
        /// The value is parsed from its string form, so true, "True" and "false" all work, and
        /// false gives Collapsed. Null or unparsable input lands in the catch and leaves Visible.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = Visibility.Visible;
            try
            {
                bool boolValue = bool.Parse(value.ToString());
                if (boolValue)
                {
                    visibility = Visibility.Visible;
                }
                else
                {
                    visibility = Visibility.Collapsed;
                }
            }
            catch (Exception)
            {

            }
            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the value unchanged, so a Visibility is not turned back into a bool.
            return value ;
        }

        #endregion
    }

    public class DoubleToTimeSpanConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Only a boxed double unboxes here. An int or null throws and gives zero. For
                // example, 1500.0 becomes 1.5 seconds.
                return TimeSpan.FromMilliseconds((double)value);
            }
            catch (Exception)
            {
                return TimeSpan.FromMilliseconds (0.0);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((TimeSpan)value).TotalMilliseconds;
        }

        #endregion
    }
    public class TimeSpanToDoubleConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This cast is outside the try, so the value has to be a boxed TimeSpan.
            TimeSpan tsValue = (TimeSpan)value;
            double dblValue = 0.0;
            try
            {
                dblValue=tsValue.TotalMilliseconds;
            }
            catch (Exception)
            {
                return 0;
            }
            return dblValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return TimeSpan.FromMilliseconds((double)value);
        }

        #endregion
    }

    public class DurationToDoubleConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Duration dValue = (Duration)value;
            double dblValue = 0.0;
            try
            {
                // A timed duration of 2 minutes gives 120000. Automatic and Forever have no
                // TimeSpan, and reading it throws, so both reach the catch and return 0.
                if (dValue.HasTimeSpan)
                {
                    TimeSpan tsValue = dValue.TimeSpan;
                    dblValue = tsValue.TotalMilliseconds;
                }
                else
                {
                    dblValue = Duration.Automatic.TimeSpan.TotalMilliseconds;
                }
            }
            catch (Exception)
            {
                return 0;
            }
            return dblValue ;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Always builds a timed Duration, so Automatic or Forever never come back out.
            return new Duration(TimeSpan.FromMilliseconds((double)value)) ;
        }

        #endregion
    }

    /// <summary>
    /// The numeric values are explicit, so 0 and 1 stay fixed when the enum is stored or cast.
    /// </summary>
    public enum EditMode
    {
        WINDOW = 0,
        EDITING = 1,
    }
}

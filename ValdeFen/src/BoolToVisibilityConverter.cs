using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ValdeFen
{
    /// <summary>
    /// Visible when the bool equals the parameter ("True"/"False", True by default), Hidden
    /// otherwise and for null. A value set on the element is not written back.
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Visibility.Hidden;
            bool wanted = parameter == null || System.Convert.ToBoolean(parameter, CultureInfo.InvariantCulture);
            return System.Convert.ToBoolean(value, CultureInfo.InvariantCulture) == wanted ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}

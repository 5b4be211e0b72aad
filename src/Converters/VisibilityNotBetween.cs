/*
 * Shows a target only when values[0] lies outside the range from values[1] to values[2]. The
 * bounds count as inside, so with 0 and 10 a value of 10 gives Hidden and 10.1 gives Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Norremex.Converters
{
    public class VisibilityNotBetween : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-double input collapses the target instead of hiding it.
            if (!(values[0] is double & values[1] is double & values[2] is double))
                return Visibility.Collapsed;
            return (double)values[0] < (double)values[1] || (double)values[0] > (double)values[2] ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { (double)0, (double)0, (double)0 };
        }
    }
}

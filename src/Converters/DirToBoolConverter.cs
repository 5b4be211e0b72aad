/*
 * Converts a direction value to a bool for binding: a float of -1 becomes true and anything else
 * false, and ConvertBack maps true to -1f and false to 1f.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Norremex.Converters
{
    public class DirToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A boxed double or int -1 fails this float check and yields false.
            if (value is float)
            {
                float dir = (float)value;
                if (dir == -1)
                    return true;
            }
            return false;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool)
            {
                bool reverse = (bool)value;
                return reverse ? -1f : 1f;
            }
            return 1f;
        }

    }
}

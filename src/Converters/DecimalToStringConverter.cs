/*
 * Converts a decimal to text for display and parses text back into a decimal; a null or
 * non-decimal value shows as an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Norremex.Converters
{
    public class DecimalToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is decimal)
            {
                return ((decimal)value).ToString();
            }
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is string)
            {
                string decValue = (string)value;
                // Parsing uses the current culture, and empty or non-numeric text makes
                // Convert.ToDecimal throw a FormatException.
                return System.Convert.ToDecimal(decValue);
            }
            return (decimal)0;
        }
    }
}

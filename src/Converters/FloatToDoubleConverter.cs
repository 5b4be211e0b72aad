/*
 * Converts a float source to a double rounded to DecimalPlaces, and converts back to float;
 * Global.setParameterSlider uses it for slider bindings.
 */
using System;
using System.Windows.Data;

namespace Norremex.Converters
{
    public class FloatToDoubleConverter : IValueConverter
    {
        int DecimalPlaces;

        public FloatToDoubleConverter()
            : this(0)
        { }

        public FloatToDoubleConverter(int DecimalPlaces)
        {
            this.DecimalPlaces = DecimalPlaces;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            float floatValue = (float)value;
            // Going through decimal keeps the float's 7-digit form, so 0.1f gives 0.1 rather than
            // 0.100000001490116. Rounding is half-to-even, so 2.5 with 0 places gives 2.
            return Math.Round(decimal.ToDouble(new decimal(floatValue)), DecimalPlaces);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double doubleValue = (double)value;
            return decimal.ToSingle(new decimal(doubleValue));
        }
    }
}

/*
 * Multi-value converter that turns two doubles into a Thickness with only a left margin set.
 */
using System;

using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace Norremex.Converters
{
    public class ToMarginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(values[0] is double && values[1] is double))
            {
                Log.ToConsole(LogMsgType.Error, "Norremex.Converters.ToMarginConverter: Error values type");
                return new Thickness(0, 0, 0, 0);
            }

            double value = Math.Round((double)values[0], 0);  //to nearest is right
            double flag = (double)values[1];
            // For example, value 3.6 rounds to 4 and flag 10 gives (4 - 1) * 10 + 0.4 = 30.4,
            // which truncates to 30. Halves round to even, so 2.5 becomes 2.
            int margin = (int)((value - 1) * flag + 0.4);
            return new Thickness(margin, 0, 0, 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Thickness))
            {
                return new object[] { 0d, 0d };
            }

            // Returns the left margin as both source values; input that is not a Thickness gives
            // two zeros.
            Thickness tValue = (Thickness)value;
            double length = tValue.Left;
            return new object[] { length, length };
        }
    }
}

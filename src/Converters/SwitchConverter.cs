/*
 * Picks one of several bound values by a selector: values[0] is turned into an index, and the
 * value at that index plus one is returned.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Norremex.Converters
{
    public class SwitchConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            int i = 0;
            // Bools map to 0 or 1, and floats and doubles are truncated toward zero, so true
            // selects values[2] and 2.7 selects values[3].
            if (values[0] is bool)
                i = (bool)values[0] ? 1 : 0;
            else if (values[0] is int)
                i = (int)values[0];
            else if (values[0] is float)
                i = (int)(float)values[0];
            else if (values[0] is double)
                i = (int)(double)values[0];
            else
            {
                Log.ToConsole(LogMsgType.Error, "Norremex.Converters.SwitchConverter: Error values type");
                return "NULL";
            }
            i = i + 1;
            // An index outside values[1] to values[Length-1], such as one from a negative
            // selector, is logged and yields null. A selector of unknown type yields the string
            // "NULL".
            if (i > 0 & i < values.Length)
                return values[i];
            else
            {
                Log.ToConsole(LogMsgType.Error, "Norremex.Converters.SwitchConverter: Array Index Out Of Bound");
                return null;
            }               
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { };
        }
    }
}

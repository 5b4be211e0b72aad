/*
 * WPF value converter that maps a number to a boolean by testing it against an inclusive range.
 * Numbers inside the range give isTrue and numbers outside give its opposite. The shorter
 * constructors leave one bound open by using Int32.MinValue or Int32.MaxValue.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

namespace Norremex.Converters
{
    //For comparing the input values from minValue to maxValue , and then return to isTrue(true/false).
    public class ComparedConverter : IValueConverter
    {
        private int minValue, maxValue;
        private bool isTrue;
        
        public ComparedConverter(int minValue, bool isTrue) : this(minValue, isTrue, Int32.MaxValue) { }
        public ComparedConverter(bool isTrue, int maxValue) : this(Int32.MinValue, isTrue, maxValue) { }

        //constructor
        public ComparedConverter(int minValue, bool isTrue, int maxValue)
        {
            this.minValue = minValue;
            this.isTrue = isTrue;
            this.maxValue = maxValue;
        }

        //overload implement of the function ~ convert
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only boxed int and float are accepted. A double, null or any other input is logged
            // and yields !isTrue, the same result as an out-of-range number.
            float numValue = 0;
            if (value is int)
            {
                numValue = (int)value;
            }
            else if (value is float)
            {
                numValue = (float)value;
            }
            else
            {
                Log.ToConsole(LogMsgType.Error, "Norremex.Converters.ComparedConverter: Error values type");
                return !isTrue;
            }

            // XOR-ing !isTrue with the range test flips it only when the number is in range. For
            // example, with min 3, max Int32.MaxValue and isTrue false, 5 gives true ^ true =
            // false, while 1 gives true.
            bool result = !isTrue;
            result ^= (numValue >= minValue && numValue <= maxValue);
            return result;
        }

        //overload implement of the function ~ convert back
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the int 0 whatever the incoming boolean is.
            return 0;
        }
        
    }// end of class
}

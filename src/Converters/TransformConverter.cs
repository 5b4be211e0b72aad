/*
 * Maps a bound value to one of two fixed results chosen when the converter is built: Convert
 * returns TrueReturn when the stored Value equals the incoming value, otherwise FalseReturn.
 * ConvertBack always returns null.
 */
using System;
using System.Windows.Data;

namespace Norremex.Converters
{
    /// <summary>
    /// 判斷2個數值是否一致
    /// </summary>
    public class TransformConverter : IValueConverter
    {
        private object Value;   //設定判斷的值
        private object TrueReturn;
        private object FalseReturn;
        public TransformConverter(object Value, object TrueReturn, object FalseReturn)
        {
            this.Value = Value;
            this.TrueReturn = TrueReturn;
            this.FalseReturn = FalseReturn;
        }
        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Value.Equals throws when Value is null, and boxed types must match: an int 1 does
            // not equal a double 1.0.
            if (Value.Equals(value))
            {
                return TrueReturn;
            }
            else
            {
                return FalseReturn;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
}

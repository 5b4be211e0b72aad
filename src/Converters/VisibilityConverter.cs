using System;
using System.Windows.Data;
using System.Windows;
using Norremex.APSM.Struct;

namespace Norremex.Converters
{
    /// <summary>
    /// 布林值轉換為 Visibility 資料型態的轉換器
    /// </summary>
    public class VisibilityConverter : IValueConverter
    {
        /// <summary>
        /// 布林值為真時後的轉換結果
        /// </summary>
        Visibility TrueFor;
        /// <summary>
        /// 布林值為假時後的轉換結果
        /// </summary>
        Visibility FalseFor = Visibility.Collapsed;

        /// <summary>
        /// 判別基準值 - Byte
        /// </summary>
        float VisibleByteValue = 1;
        /// <summary>
        /// 判別基準值 - Float
        /// </summary>
        float VisiblefloatValue = 1;
        /// <summary>
        /// 判別基準值 - Bool
        /// </summary>
        bool VisibleBoolValue = true;

        /// <summary>
        /// 初始化轉換器，預設布林值為真 轉換為Visibility.Visible
        ///     否則 轉換為Visibility.Collapsed。
        /// Binding Mode = OneWay。
        /// 需求型別為 Byte。
        /// </summary>
        /// <param name="VisibleByteValue">判別基準值 - Byte</param>
        public VisibilityConverter(byte VisibleByteValue)
        {
            // Maps a bound byte, float or bool to a Visibility by comparing it with one reference
            // value. TrueFor defaults to Visible, the zero value of the enum, and FalseFor
            // defaults to Collapsed. Each constructor sets only its own reference value; the
            // others keep 1, 1 and true.
            this.VisibleByteValue = VisibleByteValue;
        }

        /// <summary>
        /// 初始化轉換器，預設布林值為真 轉換為Visibility.Visible
        ///     否則 轉換為Visibility.Collapsed。
        /// Binding Mode = OneWay。
        /// 需求型別為 Float。
        /// </summary>
        /// <param name="VisibleValue">判別基準值 - Float</param>
        public VisibilityConverter(float VisibleValue)
        {
            this.VisiblefloatValue = VisibleValue;
        }

        /// <summary>
        /// 初始化轉換器，預設布林值為真 轉換為Visibility.Visible
        ///     否則 轉換為Visibility.Collapsed。
        /// Binding Mode = OneWay。
        /// 需求型別為 Bool。
        /// </summary>
        /// <param name="VisibleBoolValue">判別基準值 - Bool</param>
        public VisibilityConverter(bool VisibleBoolValue)
        {
            this.VisibleBoolValue = VisibleBoolValue;
        }

        /// <summary>
        /// 初始化轉換器，指定布林值為真/假時轉換後的Visibility。
        /// Binding Mode = OneWay
        /// 需求型別為 Float。
        /// </summary>
        /// <param name="VisibleValue">判別基準值 - Float</param>
        /// <param name="TrueFor">布林值為真時轉換為的Visibility</param>
        /// <param name="FalseFor">布林值為假時轉換為的Visibility</param>
        public VisibilityConverter(float VisibleValue, Visibility TrueFor, Visibility FalseFor)
        {
            this.VisiblefloatValue = VisibleValue;
            this.TrueFor = TrueFor;
            this.FalseFor = FalseFor;
        }

        /// <summary>
        /// 初始化轉換器，指定布林值為真/假時轉換後的Visibility。
        /// Binding Mode = OneWay
        /// 需求型別為 Bool。
        /// </summary>
        /// <param name="VisibleBoolValue">判別基準值 - Bool</param>
        /// <param name="TrueFor">布林值為真時轉換為的Visibility</param>
        /// <param name="FalseFor">布林值為假時轉換為的Visibility</param>
        public VisibilityConverter(bool VisibleBoolValue, Visibility TrueFor, Visibility FalseFor)
        {
            this.VisibleBoolValue = VisibleBoolValue;
            this.TrueFor = TrueFor;
            this.FalseFor = FalseFor;
        }

        /// <summary>
        /// 轉換 值域型態為Byte、Float或Bool之值。
        ///     其他型態會記錄警告並回傳Visibility.Collapsed。
        /// </summary>
        /// <param name="value">欲進行轉換的值。</param>
        /// <param name="targetType">進行轉換後的值域型態。</param>
        /// <param name="parameter">轉換器參數(未提供引數)。</param>
        /// <param name="culture">轉換器語系(未提供引數)。</param>
        /// <returns>基於判別基準值 產生的Visibility之列舉。</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The branch is chosen by the boxed runtime type, so an int or double source matches
            // none of them and falls to the warning branch.
            if (value is byte)
            {
                // The byte is widened to float for this comparison.
                if ((byte)value == VisibleByteValue)
                {
                    return this.TrueFor;
                }
                else
                {
                    return this.FalseFor;
                }
            }
            else if (value is float)
            {
                // This is exact float equality, so a value that differs only by rounding counts as
                // not equal.
                if ((float)value == VisiblefloatValue)
                {
                    return this.TrueFor;
                }
                else
                {
                    return this.FalseFor;
                }
            }
            else if (value is bool)
            {
                if ((bool)value == VisibleBoolValue)
                {
                    return this.TrueFor;
                }
                else
                {
                    return this.FalseFor;
                }
            }
            else
            {
                Log.ToConsole(LogMsgType.Warning, "Norremex.Converters.VisibilityConverter.Convert: Error values type");
                // Any other type, null included, always hides the element.
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 此轉換非雙向，不提供反轉。
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null, so this converter suits only OneWay bindings.
            return null;
        }
    }

}

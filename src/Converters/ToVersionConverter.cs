using System;
using System.Windows;
using System.Windows.Data;

namespace Norremex.Converters
{
    /// <summary>
    /// 將Version int[] 轉成format  "#.#"的string
    /// </summary>
    public class ToVersionConverter : IValueConverter
    {
        public ToVersionConverter()
            : this("")
        { }

        private string preText = "";
        public ToVersionConverter(string preText)
        {
            this.preText = preText;
        }
        /// <summary>
        /// 將Version int[] 轉成format  "#.#"的string
        /// </summary>
        /// <param name="value">要轉換的值 (int[3])</param>
        /// <param name="targetType"></param>
        /// <param name="parameter"></param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is int[]))
            {
                Log.ToConsole(LogMsgType.Warning, "Norremex.Converters.ToVersionConverter: Error values type");
                return "N/A";
            }

            int[] version = (int[])value;
            // Only version[0] and version[1] are shown, so {2, 5, 4660} with preText "v" gives
            // "v2.5". An array shorter than 2 throws.
            string strVersion = preText + version[0] + "." + version[1];

            return strVersion;
        }

        //此函數為用來實作從 Target 傳回 Source 的轉換，如果需要，則在實作自訂轉換器時，
        // 您必須在類別中實作 System.Windows.Data.IValueConverter 介面，並覆寫 Convert
        //和 ConvertBack 方法。
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is String))
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
    }

}

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

namespace Norremex.Controls
{
    /// <summary>
    /// 繼承文字小鍵的控制項
    /// 解決文字輸入的問題
    /// </summary>
    public partial class NumericBox : TextBox
    {
         /// <summary>
        /// 狀態選擇
        /// </summary>
        [Category("輸入設置"), Description("取代舊值,True表示取代")]
        public bool Replace
        {
            get { return (Boolean)GetValue(ReplaceProperty); }
            set { SetValue(ReplaceProperty, value); }
        }
        /// <summary>
        /// 小數位數
        /// </summary>
        [Category("輸入設置"), Description("小數位數,0表示不能輸入小數")]
        public UInt16 DecimalPlaces
        {
            get { return (UInt16)GetValue(DecimalProperty); }
            set { SetValue(DecimalProperty, value); }
        }
        /// <summary>
        /// 最大值
        /// </summary>
        [System.ComponentModel.DefaultValue(0), Category("輸入設置"), Description("可輸入的最大值")]
        public decimal Maximum
        {
            get { return (decimal)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        /// <summary>
        /// 最小值
        /// </summary>
        [System.ComponentModel.DefaultValue(0), Category("輸入設置"), Description("可輸入的最小值")]
        public decimal Minimum
        {
            get { return (decimal)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }
        /// <summary>
        /// 數值
        /// </summary>
        [System.ComponentModel.DefaultValue(0), Category("輸入設置"), Description("數值")]
        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty ReplaceProperty = DependencyProperty.Register("Replace", typeof(bool), typeof(NumericBox));
        /// <summary>
        /// These three have no metadata, so they default to 0. Maximum and Minimum both at 0 means
        /// TextCheck applies no range limit.
        /// </summary>
        public static readonly DependencyProperty DecimalProperty = DependencyProperty.Register("DecimalPlaces", typeof(UInt16), typeof(NumericBox));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(decimal), typeof(NumericBox));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(decimal), typeof(NumericBox));
        /// <summary>
        /// Value starts at 0. It is the only property whose change is pushed back into Text.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(decimal), typeof(NumericBox), new PropertyMetadata((decimal)0, OnValueChanged));

        // Value 值變化時同時更動Text的文字
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericBox Num = d as NumericBox;
            decimal s;
            try
            {
                // Text is parsed with the current culture. Text that does not parse counts as 0.
                s = Convert.ToDecimal(Num.Text);
            }
            catch
            {
                s = (decimal)0;
            }
            // Comparing numbers rather than strings leaves partial input such as "1." or "0.50"
            // untouched while it already equals Value. With the matching check in OnTextChanged,
            // this stops Text and Value from updating each other in a loop.
            if (Num.Value != s)
            {
                Num.Text = Num.Value.ToString();
            }
        }
        int n = 0;
        public NumericBox()
        {
            InitializeComponent();
            this.LostFocus += new RoutedEventHandler(NumericBox_LostFocus);
            // 透過GotFocus關閉輸入法
            GotFocus += NumericBox_GotFocus;
            // OnTextChanged parses this to 0, which equals the default, so Value does not change.
            Text = "0";
        }
        private void NumericBox_LostFocus(object sender, RoutedEventArgs e)
        {
            TextCheck();
        }
        private void NumericBox_GotFocus(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Warning, "NumericBox_GotFocus Event");
            // With the input method off, keystrokes reach OnKeyDown as plain digit and symbol keys
            // that the filter there can judge.
            System.Windows.Input.InputMethod.SetIsInputMethodEnabled(this, false);
            // n counts the text changes since the box got focus.
            n = 0;
        }
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            n++;
            string s = Text;
            decimal d = Value;
         
                    // Text that does not parse, including an empty box, is cleared and Value
                    // becomes 0. A lone minus sign is kept, so a negative number can be typed.
                    try
                    {
                        d = Convert.ToDecimal(s);
                    }
                    catch
                    {
                        d = (decimal)0;
                        if (s != "-") s = "";
                    }
                    if (Value != d)
                    {
                        Value = d;
                    }

                    if (!Text.Equals(s))
                    {
                        Text = s;
                    }
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Tab, Backspace, Delete and the arrow keys keep their usual focus and editing work.
            if (e.Key == Key.Tab || e.Key == Key.Back || e.Key == Key.Delete || (e.Key >= Key.Left && e.Key <= Key.Down)) return;
            // In Replace mode the first digit after the box gets focus selects all text, so it
            // replaces the whole value, and later digits are added to it. Every other key is
            // swallowed.
            if (Replace)
            {
         
                if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                    {
                        if (n == 0) this.SelectAll();
                        e.Handled = false;
                        return;
                    }
                e.Handled = true;
                return;

            }
                // 判斷有無輸入小數點
                int DecimalPlace = Text.IndexOf('.');
                // 數字輸入
                // A zero before the point, or with no point yet, goes to the leading-zero guard
                // below; a zero after the point is counted here against DecimalPlaces.
                if ((e.Key >= Key.D1 && e.Key <= Key.D9) || (e.Key >= Key.NumPad1 && e.Key <= Key.NumPad9)
                    || ((e.Key == Key.D0 || e.Key == Key.NumPad0) && DecimalPlace != -1 && SelectionStart > DecimalPlace))
                {
                    // 依當前輸入鍵判斷數字
                    if (DecimalPlace != -1 && SelectionStart > DecimalPlace)
                    // 小數
                    {
                        // A digit after the point is allowed only while fewer than DecimalPlaces
                        // digits follow it. With DecimalPlaces 2, "1.2" takes one more digit and
                        // "1.25" takes none.
                        if (Text.Length - DecimalPlace - 1 < DecimalPlaces)
                        {
                            e.Handled = false;
                            return;
                        }
                    }
                    else
                    // 整數
                    {
                        // Other digits before the point, or with no point yet, are always let through.
                        e.Handled = false;
                        return;
                    }
                }
                    // 輸入0時，要避免數值首位為0
                    // 透過DecimalPlace判斷小數，index = 0 為第一位
                else if (e.Key == Key.D0 || e.Key == Key.NumPad0)
                {
                    // 當數值不為 0 的時候才不會受限
                    if (SelectionStart > 0)
                    {
                        // 判斷數值非首位為0
                        if (Text.Substring(0, 1) != "0")
                        {
                            e.Handled = false;
                            return;
                        }
                        else
                        {
                            // 當數值為[0.xxx]時，除第0位置外也可以輸入小數
                            if (DecimalPlace == 1)
                            {
                                if (Text.Length - DecimalPlace - 1 < DecimalPlaces)
                                {
                                    e.Handled = false;
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        e.Handled = false;
                        return;
                    }
                }
                else if (e.Key == Key.Decimal || e.Key == Key.OemPeriod)
                {
                    Log.ToConsole(LogMsgType.Error, Text);
                    // 檢查數值是否為小數
                    if (DecimalPlace == -1 && DecimalPlaces > 0)
                    {
                        // A point is accepted only once, and never when DecimalPlaces is 0.
                        e.Handled = false;
                        return;
                    }
                }
                else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                {
                    // 檢查最小值是否小於0
                    if (Minimum < 0)
                    {
                        // A minus is accepted only at the start, only once, and only when Minimum
                        // is negative.
                        if (Text.IndexOf('-') == -1 && SelectionStart == 0)
                        {
                            e.Handled = false;
                            return;
                        }
                    }
                }
                // Any key not accepted above is swallowed, including digits past the decimal
                // limit.
                e.Handled = true;
                return;
        }
        #region "檢查"
        private void TextCheck()
        {
            Log.ToConsole(LogMsgType.Warning, "TextCheck");
            try
            {
                // Runs on LostFocus. Leading and trailing spaces are ignored.
                decimal res = Convert.ToDecimal(Text.Trim());
                if (DecimalPlaces > 0)
                {
                    // Math.Round on decimal rounds halves to even. With 2 places, 2.345 becomes
                    // 2.34 and 2.355 becomes 2.36.
                    res = Math.Round(res, DecimalPlaces);
                }
                // Both limits at their default of 0 means no clamping. Otherwise, with Minimum 0
                // and Maximum 100, 150 becomes 100 and -5 becomes 0. A Maximum below Minimum, such
                // as the default 0 with only a positive Minimum set, sets no upper limit.
                if ((Minimum != 0) || (Maximum != 0))
                {
                    if (res < Minimum)
                        res = Minimum;
                    else if (res > Maximum && Maximum >= Minimum)
                        res = Maximum;
                }

                // When the rounded or clamped number differs from the text, setting Value rewrites
                // Text through OnValueChanged.
                Value = res;
            }
            catch
            {
                // Unparseable or empty text falls back to Minimum, which is 0 unless set.
                Value = Minimum;
            }
        }
        #endregion
    }
}

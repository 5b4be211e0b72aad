/*
 * Extends the WPF Label with a numeric Value and a range, and keeps the OnSetted flag true only
 * while MinSetValue <= Value < MaxSetValue. The constructor binds OnSetted to the three range
 * properties through a MultiBinding whose private converter does the comparison, so a change to
 * Value or to either bound recomputes the flag. Source, CornerRadius and the two OnSet brushes
 * only hold values.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
namespace Norremex.Controls {
    /// <summary>
    /// FlagLabel.xaml 的互動邏輯
    /// </summary>
    public partial class FlagLabel : System.Windows.Controls.Label {
        public static readonly DependencyProperty OnSettedProperty =
            DependencyProperty.Register("OnSetted", typeof(bool), typeof(FlagLabel), new PropertyMetadata(true));
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(string), typeof(FlagLabel), new PropertyMetadata(""));
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double), typeof(FlagLabel), new PropertyMetadata(0.0));
        /// <summary>
        /// The defaults span the whole double range, so with no bounds set a Value of 0 gives
        /// OnSetted true. Because the upper bound is exclusive, a Value equal to double.MaxValue
        /// still gives false.
        /// </summary>
        public static readonly DependencyProperty MinSetValueProperty =
            DependencyProperty.Register("MinSetValue", typeof(double), typeof(FlagLabel), new PropertyMetadata(double.MinValue));
        public static readonly DependencyProperty MaxSetValueProperty =
            DependencyProperty.Register("MaxSetValue", typeof(double), typeof(FlagLabel), new PropertyMetadata(double.MaxValue));
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(int), typeof(FlagLabel));
        public static readonly DependencyProperty OnSetForegroundProperty =
            DependencyProperty.Register("OnSetForeground", typeof(Brush), typeof(FlagLabel));
        public static readonly DependencyProperty OnSetBackgroundProperty =
            DependencyProperty.Register("OnSetBackground", typeof(Brush), typeof(FlagLabel));
        public FlagLabel() {
            InitializeComponent();
            // The order in which the bindings are added fixes the converter's slots: Value is
            // values[0], MinSetValue is values[1] and MaxSetValue is values[2].
            MultiBinding myBindings = new MultiBinding();
            // Each binding names this control as its Source, so the paths resolve here and not on
            // the DataContext.
            myBindings.Bindings.Add(new Binding("Value") { Source = this });
            myBindings.Bindings.Add(new Binding("MinSetValue") { Source = this });
            myBindings.Bindings.Add(new Binding("MaxSetValue") { Source = this });
            myBindings.Converter = new ComparedConverter();
            SetBinding(OnSettedProperty, myBindings);
        }

        public bool OnSetted {
            get { return (bool)GetValue(OnSettedProperty); }
            set { SetValue(OnSettedProperty, value); }
        }
        public string Source
        {
            get { return (string)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
        [Category("輸入設置"), Description("數值"), DefaultValue(0)]
        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        
        public double MinSetValue
        {
            get { return (double)GetValue(MinSetValueProperty); }
            set { SetValue(MinSetValueProperty, value); }
        }
        public double MaxSetValue
        {
            get { return (double)GetValue(MaxSetValueProperty); }
            set { SetValue(MaxSetValueProperty, value); }
        }
        public int CornerRadius
        {
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        public Brush OnSetForeground
        {
            get { return (Brush)GetValue(OnSetForegroundProperty); }
            set { SetValue(OnSetForegroundProperty, value); }
        }
        public Brush OnSetBackground
        {
            get { return (Brush)GetValue(OnSetBackgroundProperty); }
            set { SetValue(OnSetBackgroundProperty, value); }
        }
        private class ComparedConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // The single & evaluates all three type checks. Any non-double, such as an unset
                // value, is logged and turns the flag off, and fewer than three values would throw
                // on the indexing.
                if (!(values[0] is double & values[1] is double & values[2] is double))
                {
                    Log.ToConsole(LogMsgType.Error, "Norremex.Controls.FlagLabel.ComparedConverter: Error values type");
                    return false;
                }
                // The lower bound is inclusive and the upper bound exclusive: with Min 10 and Max
                // 20, a Value of 10 gives true, while 20 and 9.9 give false.
                return (double)values[0] >= (double)values[1] && (double)values[0] < (double)values[2];
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                // Returns fixed values without deriving them from the flag, so nothing taken from
                // OnSetted flows back into the range properties.
                return new object[] { 0.0, -1.0, -1.0 };
            }
        }
    }
}

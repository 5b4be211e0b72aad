/*
 * Extends the WPF ComboBox with two dependency properties, an arrow Visibility and a mouse-over
 * background brush, whose CLR wrappers only forward to GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Media;

namespace Norremex.Controls
{
    /// <summary>
    /// ComboBox.xaml 的互動邏輯
    /// </summary>
    public partial class ComboBox : System.Windows.Controls.ComboBox
    {
        #region DependencyProperty
        /// <summary>
        /// The arrow starts visible by default; MouseOverBackground has no metadata, so it stays
        /// null until set.
        /// </summary>
        public static readonly DependencyProperty ArrowVisibilityProperty = DependencyProperty.Register("ArrowVisibility", typeof(Visibility), typeof(ComboBox), new PropertyMetadata(Visibility.Visible));
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(ComboBox));
        #endregion

        public ComboBox()
        {
            // Loads the XAML part of this partial class.
            InitializeComponent();
        }

        #region Property
        public Visibility ArrowVisibility
        {
            get { return (Visibility)GetValue(ArrowVisibilityProperty); }
            set { SetValue(ArrowVisibilityProperty, value); }
        }

        public Brush MouseOverBackground
        {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }
        #endregion
    }
}

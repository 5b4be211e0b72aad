/*
 * Extends the WPF CheckBox with five brush-valued dependency properties for the mouse-over,
 * pressed and selected looks, each exposed through a wrapper property, while InitializeComponent
 * loads the control's XAML. SelectedForeground defaults to white and the other four default to
 * null.
 */
using System.Windows;
using System.Windows.Media;
namespace Norremex.Controls {
    /// <summary>
    /// CheckBox.xaml 的互動邏輯
    /// </summary>
    public partial class CheckBox : System.Windows.Controls.CheckBox {

        /// <summary>
        /// The name passed to Register must equal the wrapper property's name, because XAML and
        /// bindings find the property through that string.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(CheckBox));

        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(CheckBox));

        public static readonly DependencyProperty PressedBackgroundProperty = DependencyProperty.Register("PressedBackground", typeof(Brush), typeof(CheckBox));

        public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(CheckBox));

        /// <summary>
        /// This metadata default applies until a style, a binding or a local value sets the
        /// property.
        /// </summary>
        public static readonly DependencyProperty SelectedForegroundProperty = DependencyProperty.Register("SelectedForeground", typeof(Brush), typeof(CheckBox), new PropertyMetadata(Brushes.White));

        public CheckBox() {
            InitializeComponent();
        }

        /// <summary>
        /// The wrappers only forward to GetValue and SetValue. WPF bindings and styles set the
        /// value without calling them, so any logic placed here would be skipped.
        /// </summary>
        public Brush MouseOverBackground {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }

        public Brush MouseOverForeground {
            get { return (Brush)GetValue(MouseOverForegroundProperty); }
            set { SetValue(MouseOverForegroundProperty, value); }
        }

        public Brush PressedBackground {
            get { return (Brush)GetValue(PressedBackgroundProperty); }
            set { SetValue(PressedBackgroundProperty, value); }
        }

        public Brush SelectedBackground {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        public Brush SelectedForeground {
            get { return (Brush)GetValue(SelectedForegroundProperty); }
            set { SetValue(SelectedForegroundProperty, value); }
        }
    }
}

/*
 * Extends the WPF ListBoxItem with a float Value, settings for the visibility and size of a check
 * box, and four brushes for the mouse-over and selected looks. All are dependency properties
 * behind wrappers that forward to GetValue and SetValue, and InitializeComponent loads the item's
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace Norremex.Controls {
    /// <summary>
    /// ListBoxItem.xaml 的互動邏輯
    /// </summary>
    public partial class ListBoxItem : System.Windows.Controls.ListBoxItem {
        /// <summary>
        /// The metadata default must have exactly the registered type, which is why it is written
        /// as 0.0f for a float; a double 0.0 would make the registration throw.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(float), typeof(ListBoxItem), new PropertyMetadata(0.0f));

        /// <summary>
        /// Collapsed by default, so an element bound to this value takes no layout space until it
        /// is set to Visible.
        /// </summary>
        public static readonly DependencyProperty CheckBoxVisibilityProperty = DependencyProperty.Register("CheckBoxVisibility", typeof(Visibility), typeof(ListBoxItem), new PropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Width and height both default to 20.0, written as doubles to match the registered type.
        /// </summary>
        public static readonly DependencyProperty CheckBoxWidthProperty = DependencyProperty.Register("CheckBoxWidth", typeof(double), typeof(ListBoxItem), new PropertyMetadata(20.0));

        public static readonly DependencyProperty CheckBoxHeightProperty = DependencyProperty.Register("CheckBoxHeight", typeof(double), typeof(ListBoxItem), new PropertyMetadata(20.0));

        /// <summary>
        /// These four brushes have no metadata default and stay null until a style, a binding or a
        /// local value supplies them.
        /// </summary>
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(ListBoxItem));

        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(ListBoxItem));

        public static readonly DependencyProperty SelectedBackgroundProperty = DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(ListBoxItem));

        public static readonly DependencyProperty SelectedForegroundProperty = DependencyProperty.Register("SelectedForeground", typeof(Brush), typeof(ListBoxItem));

        public ListBoxItem() {
            InitializeComponent();
        }

        /// <summary>
        /// As with every wrapper here, bindings and styles bypass the property body, so only the
        /// GetValue and SetValue calls belong in it.
        /// </summary>
        public float Value {
            get { return (float)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public Visibility CheckBoxVisibility {
            get { return (Visibility)GetValue(CheckBoxVisibilityProperty); }
            set { SetValue(CheckBoxVisibilityProperty, value); }
        }

        public double CheckBoxWidth {
            get { return (double)GetValue(CheckBoxWidthProperty); }
            set { SetValue(CheckBoxWidthProperty, value); }
        }

        public double CheckBoxHeight {
            get { return (double)GetValue(CheckBoxHeightProperty); }
            set { SetValue(CheckBoxHeightProperty, value); }
        }

        public Brush MouseOverBackground {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }

        public Brush MouseOverForeground {
            get { return (Brush)GetValue(MouseOverForegroundProperty); }
            set { SetValue(MouseOverForegroundProperty, value); }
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

/*
 * Extends the WPF RepeatButton, which raises Click repeatedly while it is held down, with a string
 * image source and five brushes for the mouse-over and pressed looks. Each is a dependency
 * property behind a wrapper that forwards to GetValue and SetValue, and InitializeComponent loads
 * the button's XAML.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
namespace Norremex.Controls {
    /// <summary>
    /// RepeatButton.xaml 的互動邏輯
    /// </summary>
    public partial class RepeatButton : System.Windows.Controls.Primitives.RepeatButton {
        /// <summary>
        /// ImageBrushSource is typed as string and not as an image object. With no metadata default
        /// it starts as null, as do all five brushes.
        /// </summary>
        public static readonly DependencyProperty ImageBrushSourceProperty = DependencyProperty.Register("ImageBrushSource", typeof(string), typeof(RepeatButton));

        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(RepeatButton));

        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(RepeatButton));

        /// <summary>
        /// The pressed state has separate properties for the border brush, the background and the
        /// shadow, so each can be styled on its own.
        /// </summary>
        public static readonly DependencyProperty PressedBorderBrushProperty = DependencyProperty.Register("PressedBorderBrush", typeof(Brush), typeof(RepeatButton));

        public static readonly DependencyProperty PressedBackgroundProperty = DependencyProperty.Register("PressedBackground", typeof(Brush), typeof(RepeatButton));

        public static readonly DependencyProperty PressedBorderShadowProperty = DependencyProperty.Register("PressedBorderShadow", typeof(Brush), typeof(RepeatButton));

        public RepeatButton() {
            InitializeComponent();
        }

        /// <summary>
        /// Bindings and styles write the dependency property directly, so code added to these
        /// setters would not run for them.
        /// </summary>
        public string ImageBrushSource {
            get { return (string)GetValue(ImageBrushSourceProperty); }
            set { SetValue(ImageBrushSourceProperty, value); }
        }

        public Brush MouseOverForeground {
            get { return (Brush)GetValue(MouseOverForegroundProperty); }
            set { SetValue(MouseOverForegroundProperty, value); }
        }

        public Brush MouseOverBackground {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }

        public Brush PressedBorderBrush {
            get { return (Brush)GetValue(PressedBorderBrushProperty); }
            set { SetValue(PressedBorderBrushProperty, value); }
        }

        public Brush PressedBackground {
            get { return (Brush)GetValue(PressedBackgroundProperty); }
            set { SetValue(PressedBackgroundProperty, value); }
        }

        public Brush PressedBorderShadow {
            get { return (Brush)GetValue(PressedBorderShadowProperty); }
            set { SetValue(PressedBorderShadowProperty, value); }
        }
    }
}

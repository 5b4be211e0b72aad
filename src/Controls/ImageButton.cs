/*
 * Extends the WPF Button with dependency properties for an image source and for the brushes used
 * on mouse-over, on press and while in use, plus an IsInUse flag. Every CLR property only forwards
 * to GetValue or SetValue, so values from XAML, styles, bindings and code share the same store,
 * and the constructor loads the paired XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Norremex.Controls
{
    /// <summary>
    /// ImageButton.xaml 的互動邏輯
    /// </summary>
    public partial class ImageButton : System.Windows.Controls.Button
    {
        #region DependencyProperty
        /// <summary>
        /// The image source is kept as a string, not an ImageSource, so whatever consumes it must
        /// turn the text into an image itself.
        /// </summary>
        public static readonly DependencyProperty ImageBrushSourceProperty = DependencyProperty.Register("ImageBrushSource", typeof(string), typeof(ImageButton));
        /// <summary>
        /// Names such as MouseOverBackground and IsInUse are also registered by
        /// Norremex.Controls.Button; Register allows this because it keys each name by owner type,
        /// and the two sets stay independent.
        /// </summary>
        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(ImageButton));
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(ImageButton));
        public static readonly DependencyProperty PressedBorderBrushProperty = DependencyProperty.Register("PressedBorderBrush", typeof(Brush), typeof(ImageButton));
        public static readonly DependencyProperty PressedBackgroundProperty = DependencyProperty.Register("PressedBackground", typeof(Brush), typeof(ImageButton));
        public static readonly DependencyProperty PressedBorderShadowProperty = DependencyProperty.Register("PressedBorderShadow", typeof(Brush), typeof(ImageButton));
        public static readonly DependencyProperty InUseForegroundProperty = DependencyProperty.Register("InUseForeground", typeof(Brush), typeof(ImageButton));
        public static readonly DependencyProperty InUseBackgroundProperty = DependencyProperty.Register("InUseBackground", typeof(Brush), typeof(ImageButton));
        /// <summary>
        /// IsInUse is the only property here given explicit metadata; it starts false and the rest
        /// start null.
        /// </summary>
        public static readonly DependencyProperty IsInUseProperty = DependencyProperty.Register("IsInUse", typeof(bool), typeof(ImageButton), new PropertyMetadata(false));
        #endregion
        
        public ImageButton()
        {
            // Loads the XAML half of this partial class; the control's markup-defined parts exist
            // only after this call.
            InitializeComponent();
        }

        #region Property
        public string ImageBrushSource
        {
            get
            {
                // The cast to string returns null when nothing has been set, since this property
                // has no default value.
                return (string)GetValue(ImageBrushSourceProperty);
            }
            set
            {
                SetValue(ImageBrushSourceProperty, value);
            }
        }

        public Brush MouseOverForeground
        {
            get
            {
                return (Brush)GetValue(MouseOverForegroundProperty);
            }
            set
            {
                SetValue(MouseOverForegroundProperty, value);
            }
        }

        public Brush MouseOverBackground
        {
            get
            {
                return (Brush)GetValue(MouseOverBackgroundProperty);
            }
            set
            {
                SetValue(MouseOverBackgroundProperty, value);
            }
        }

        public Brush PressedBorderBrush
        {
            get
            {
                return (Brush)GetValue(PressedBorderBrushProperty);
            }
            set
            {
                SetValue(PressedBorderBrushProperty, value);
            }
        }

        public Brush PressedBackground
        {
            get
            {
                return (Brush)GetValue(PressedBackgroundProperty);
            }
            set
            {
                SetValue(PressedBackgroundProperty, value);
            }
        }

        public Brush PressedBorderShadow
        {
            get
            {
                return (Brush)GetValue(PressedBorderShadowProperty);
            }
            set
            {
                SetValue(PressedBorderShadowProperty, value);
            }
        }

        public Brush InUseForeground
        {
            get
            {
                return (Brush)GetValue(InUseForegroundProperty);
            }
            set
            {
                SetValue(InUseForegroundProperty, value);
            }
        }

        public Brush InUseBackground
        {
            get
            {
                return (Brush)GetValue(InUseBackgroundProperty);
            }
            set
            {
                SetValue(InUseBackgroundProperty, value);
            }
        }

        public bool IsInUse
        {
            get
            {
                // Unboxing to bool succeeds here because the metadata default is false, so
                // GetValue never returns null for this property.
                return (bool)GetValue(IsInUseProperty);
            }
            set
            {
                SetValue(IsInUseProperty, value);
            }
        }
        #endregion

    }
}

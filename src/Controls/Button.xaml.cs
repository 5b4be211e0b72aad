/*
 * Extends the WPF Button with dependency properties for corner radius and for the brushes,
 * thicknesses and spacing used on mouse-over, on press and while marked in use. Each CLR property
 * only forwards to GetValue or SetValue on its registered field, so values set from XAML, styles,
 * bindings and code share one store. The constructor loads the accompanying XAML through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Media;

namespace Norremex.Controls
{
    /// <summary>
    /// Button.xaml 的互動邏輯
    /// </summary>
    public partial class Button : System.Windows.Controls.Button
    {
        #region DependencyProperty
        /// <summary>
        /// Each name passed to Register must match its wrapper property's name, since XAML and
        /// bindings locate the property by that name and then call GetValue and SetValue directly
        /// without going through the wrapper.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(int), typeof(Button));
        public static readonly DependencyProperty MouseOverBackgroundProperty = DependencyProperty.Register("MouseOverBackground", typeof(Brush), typeof(Button));
        public static readonly DependencyProperty PressedBackgroundProperty = DependencyProperty.Register("PressedBackground", typeof(Brush), typeof(Button));
        public static readonly DependencyProperty InUseBackgroundProperty = DependencyProperty.Register("InUseBackground", typeof(Brush), typeof(Button));
        public static readonly DependencyProperty MouseOverForegroundProperty = DependencyProperty.Register("MouseOverForeground", typeof(Brush), typeof(Button));
        public static readonly DependencyProperty PressedForegroundProperty = DependencyProperty.Register("PressedForeground", typeof(Brush), typeof(Button));
        /// <summary>
        /// Only InUseForeground (gray) and IsInUse (false) get explicit defaults; the others fall
        /// back to their type's default, which is null for the brushes, 0 for CornerRadius and a
        /// zero Thickness.
        /// </summary>
        public static readonly DependencyProperty InUseForegroundProperty = DependencyProperty.Register("InUseForeground", typeof(Brush), typeof(Button), new PropertyMetadata(Brushes.Gray));
        public static readonly DependencyProperty InUseBorderBrushProperty = DependencyProperty.Register("InUseBorderBrush", typeof(Brush), typeof(Button));
        public static readonly DependencyProperty InUseBorderThicknessProperty = DependencyProperty.Register("InUseBorderThickness", typeof(Thickness), typeof(Button));
        public static readonly DependencyProperty InUsePaddingProperty = DependencyProperty.Register("InUsePadding", typeof(Thickness), typeof(Button));
        public static readonly DependencyProperty InUseMarginProperty = DependencyProperty.Register("InUseMargin", typeof(Thickness), typeof(Button));
        /// <summary>
        /// IsInUse is a plain flag; setting it changes no other property in this class.
        /// </summary>
        public static readonly DependencyProperty IsInUseProperty = DependencyProperty.Register("IsInUse", typeof(bool), typeof(Button), new PropertyMetadata(false));
        #endregion

        public Button()
        {
            // Loads the XAML half of this partial class; it must run before any markup-defined
            // content of the control exists.
            InitializeComponent();
        }

        #region Property
        public int CornerRadius
        {
            // The cast unboxes the stored value; it holds because Register declared typeof(int)
            // and SetValue rejects values of another type.
            get { return (int)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public Brush MouseOverBackground
        {
            get { return (Brush)GetValue(MouseOverBackgroundProperty); }
            set { SetValue(MouseOverBackgroundProperty, value); }
        }

        public Brush PressedBackground
        {
            get { return (Brush)GetValue(PressedBackgroundProperty); }
            set { SetValue(PressedBackgroundProperty, value); }
        }

        public Brush InUseBackground
        {
            get { return (Brush)GetValue(InUseBackgroundProperty); }
            set { SetValue(InUseBackgroundProperty, value); }
        }

        public Brush MouseOverForeground
        {
            get { return (Brush)GetValue(MouseOverForegroundProperty); }
            set { SetValue(MouseOverForegroundProperty, value); }
        }

        public Brush PressedForeground
        {
            get { return (Brush)GetValue(PressedForegroundProperty); }
            set { SetValue(PressedForegroundProperty, value); }
        }

        public Brush InUseForeground
        {
            get { return (Brush)GetValue(InUseForegroundProperty); }
            set { SetValue(InUseForegroundProperty, value); }
        }

        public Brush InUseBorderBrush
        {
            get { return (Brush)GetValue(InUseBorderBrushProperty); }
            set { SetValue(InUseBorderBrushProperty, value); }
        }

        public Thickness InUseBorderThickness
        {
            get { return (Thickness)GetValue(InUseBorderThicknessProperty); }
            set { SetValue(InUseBorderThicknessProperty, value); }
        }

        public Thickness InUsePadding
        {
            get { return (Thickness)GetValue(InUsePaddingProperty); }
            set { SetValue(InUsePaddingProperty, value); }
        }

        public Thickness InUseMargin
        {
            get { return (Thickness)GetValue(InUseMarginProperty); }
            set { SetValue(InUseMarginProperty, value); }
        }

        /// <summary>
        /// Keep these wrappers free of extra logic: bindings and styles bypass them, so code placed
        /// here would not run for those updates.
        /// </summary>
        public bool IsInUse
        {
            get { return (bool)GetValue(IsInUseProperty); }
            set { SetValue(IsInUseProperty, value); }
        }
        #endregion
    }
}

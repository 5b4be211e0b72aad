/*
 * Extends the WPF ListBox with two GridLength dependency properties, a row height and a column
 * width, each defaulting to GridLength.Auto; the CLR wrappers only forward to GetValue and
 * SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norremex.Controls
{
    /// <summary>
    /// ListBox.xaml 的互動邏輯
    /// </summary>
    public partial class ListBox : System.Windows.Controls.ListBox
    {
        #region DependencyProperty
        /// <summary>
        /// A GridLength can also be a fixed pixel value or a star share, such as new GridLength(2,
        /// GridUnitType.Star), and either form can be set or bound here.
        /// </summary>
        public static readonly DependencyProperty RowDefinitionHeightProperty = DependencyProperty.Register("RowDefinitionHeight", typeof(GridLength), typeof(ListBox), new PropertyMetadata(GridLength.Auto));
        public static readonly DependencyProperty ColumnDefinitionWidthProperty = DependencyProperty.Register("ColumnDefinitionWidth", typeof(GridLength), typeof(ListBox), new PropertyMetadata(GridLength.Auto));
        #endregion
        
        public ListBox()
        {
            InitializeComponent();
        }

        #region Property
        public GridLength RowDefinitionHeight
        {
            get { return (GridLength)GetValue(RowDefinitionHeightProperty); }
            set { SetValue(RowDefinitionHeightProperty, value); }
        }

        public GridLength ColumnDefinitionWidth
        {
            get { return (GridLength)GetValue(ColumnDefinitionWidthProperty); }
            set { SetValue(ColumnDefinitionWidthProperty, value); }
        }
        #endregion
    }
}

/*
 * Extends the WPF slider with extra styling and label properties and two routed events for
 * user-driven changes. Starting a thumb drag, or a repeat button taking mouse capture, sets
 * OnDrag. While OnDrag is set, every ValueChanged raises RT_UserValueChanged. When the drag
 * completes or capture is lost, the flag is cleared and UserValueChanged fires once. Value changes
 * that arrive while no drag is in progress, such as binding updates, raise neither event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Norremex.Controls
{
    /// <summary>
    /// Slider.xaml
    /// increasing slider convert color
    /// </summary>
    public partial class Slider : System.Windows.Controls.Slider
    {
        /// <summary>
        /// Bubbling event raised once per finished interaction: a completed thumb drag or a repeat
        /// button losing mouse capture.
        /// </summary>
        public static readonly RoutedEvent UserValueChangedEvent = EventManager.RegisterRoutedEvent("UserValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Slider));
        /// <summary>
        /// Bubbling event raised on every ValueChanged that happens while OnDrag is set, so it
        /// repeats continuously during a drag.
        /// </summary>
        public static readonly RoutedEvent RT_UserValueChangedEvent = EventManager.RegisterRoutedEvent("RT_UserValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Slider));

        /// <summary>
        /// Registered on this class under the same name as UIElement.IsEnabled, and exposed through
        /// a property that hides the inherited one. Code holding the control as this Slider type
        /// reads and writes this separate value, while code typed as a base class reaches the
        /// built-in enabled state.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(Boolean), typeof(Slider), new PropertyMetadata(true));
        public static readonly DependencyProperty ValueBrushProperty = DependencyProperty.Register("ValueBrush", typeof(Brush), typeof(Slider));
        public static readonly DependencyProperty TextBrushProperty = DependencyProperty.Register("TextBrush", typeof(Brush), typeof(Slider));
        public static readonly DependencyProperty ShowValueProperty = DependencyProperty.Register("ShowValue", typeof(string), typeof(Slider), new PropertyMetadata("None"));
        /// <summary>
        /// UIValue is separate from Value and is never set in this class. Global's setup methods
        /// bind both to the same source UIValue, and setParameterSlider makes only Value TwoWay, so
        /// UIValue just mirrors the source.
        /// </summary>
        public static readonly DependencyProperty UIValueProperty = DependencyProperty.Register("UIValue", typeof(Double), typeof(Slider));
        /// <summary>
        /// setRadioSlider(Slider, Param) sets this to "%"; the other setup methods keep the empty
        /// default.
        /// </summary>
        public static readonly DependencyProperty BehindUIValueTextProperty = DependencyProperty.Register("BehindUIValueText", typeof(string), typeof(Slider), new PropertyMetadata(""));
        public static readonly DependencyProperty TopLeftTextProperty = DependencyProperty.Register("TopLeftText", typeof(string), typeof(Slider), new PropertyMetadata(""));
        public static readonly DependencyProperty TopRightTextProperty = DependencyProperty.Register("TopRightText", typeof(string), typeof(Slider), new PropertyMetadata(""));
        public static readonly DependencyProperty BottomLeftTextProperty = DependencyProperty.Register("BottomLeftText", typeof(string), typeof(Slider), new PropertyMetadata(""));
        public static readonly DependencyProperty BottomRightTextProperty = DependencyProperty.Register("BottomRightText", typeof(string), typeof(Slider), new PropertyMetadata(""));
        public static readonly DependencyProperty SmallTickFrequencyProperty = DependencyProperty.Register("SmallTickFrequency", typeof(double), typeof(Slider), new PropertyMetadata((double)-1));
        public static readonly DependencyProperty LargeTickFrequencyProperty = DependencyProperty.Register("LargeTickFrequency", typeof(double), typeof(Slider), new PropertyMetadata((double)-1));
        public static readonly DependencyProperty SmallTickLengthProperty = DependencyProperty.Register("SmallTickLength", typeof(int), typeof(Slider), new PropertyMetadata(4));
        public static readonly DependencyProperty LargeTickLengthProperty = DependencyProperty.Register("LargeTickLength", typeof(int), typeof(Slider), new PropertyMetadata(8));
        public static readonly DependencyProperty DecreaseBackgroundProperty = DependencyProperty.Register("DecreaseBackground", typeof(Brush), typeof(Slider));
        public static readonly DependencyProperty IncreaseBackgroundProperty = DependencyProperty.Register("IncreaseBackground", typeof(Brush), typeof(Slider));
        public static readonly DependencyProperty TrackThumbProperty = DependencyProperty.Register("TrackThumb", typeof(Image), typeof(Slider));
        public static readonly DependencyProperty TrackForegroundProperty = DependencyProperty.Register("TrackForeground", typeof(Brush), typeof(Slider), new PropertyMetadata(Brushes.Silver));
        public static readonly DependencyProperty TrackBackgroundProperty = DependencyProperty.Register("TrackBackground", typeof(Brush), typeof(Slider), new PropertyMetadata(Brushes.Gray));
        /// <summary>
        /// Stays -1 until Global.setParameterSlider stores the parameter's default as a fraction of
        /// its raw range; for example, default 5 in 0..20 gives 0.25.
        /// </summary>
        public static readonly DependencyProperty FlagPercentProperty = DependencyProperty.Register("FlagPercent", typeof(double), typeof(Slider), new PropertyMetadata((double)-1));
        public static readonly DependencyProperty ShowButtonProperty = DependencyProperty.Register("ShowButton", typeof(Boolean), typeof(Slider), new PropertyMetadata(true));
        /// <summary>
        /// Global.setParameterSlider reads this once, when it builds its FloatToDoubleConverter
        /// instances. It must therefore be set before that call; later changes do not alter the
        /// rounding already in the bindings.
        /// </summary>
        public static readonly DependencyProperty DecimalPlacesProperty = DependencyProperty.Register("DecimalPlaces", typeof(int), typeof(Slider), new PropertyMetadata((int)0));

        /// <summary>
        /// True from a drag start or repeat-button capture until the matching completion or capture
        /// loss. It is what separates user-driven ValueChanged notifications from every other value
        /// change.
        /// </summary>
        private bool OnDrag = false;

        
        #region constructor

        public Slider()
        {
            // The ValueChanged subscription comes after InitializeComponent, so a Value applied
            // while the markup loads never reaches ValueChanged_ThumbDragDelta.
            InitializeComponent();
            //when Slider Value Changed
            this.ValueChanged += new RoutedPropertyChangedEventHandler<double>(ValueChanged_ThumbDragDelta);
        }

        #endregion

        #region dependency properties
        public Boolean IsEnabled
        {
            get { return (Boolean)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public Brush ValueBrush
        {
            get { return (Brush)GetValue(ValueBrushProperty); }
            set { SetValue(ValueBrushProperty, value); }
        }

        public Brush TextBrush
        {
            get { return (Brush)GetValue(TextBrushProperty); }
            set { SetValue(TextBrushProperty, value); }
        }

        public string ShowValue
        {
            get { return (string)GetValue(ShowValueProperty); }
            set { SetValue(ShowValueProperty, value); }
        }

        public double UIValue
        {
            get { return (double)GetValue(UIValueProperty); }
            set { SetValue(UIValueProperty, value); }
        }

        public string BehindUIValueText
        {
            get { return (string)GetValue(BehindUIValueTextProperty); }
            set { SetValue(BehindUIValueTextProperty, value); }
        }

        public string TopLeftText
        {
            get { return (string)GetValue(TopLeftTextProperty); }
            set { SetValue(TopLeftTextProperty, value); }
        }

        public string TopRightText
        {
            get { return (string)GetValue(TopRightTextProperty); }
            set { SetValue(TopRightTextProperty, value); }
        }

        public string BottomLeftText
        {
            get { return (string)GetValue(BottomLeftTextProperty); }
            set { SetValue(BottomLeftTextProperty, value); }
        }

        public string BottomRightText
        {
            get { return (string)GetValue(BottomRightTextProperty); }
            set { SetValue(BottomRightTextProperty, value); }
        }

        public double SmallTickFrequency
        {
            get { return (double)GetValue(SmallTickFrequencyProperty); }
            set { SetValue(SmallTickFrequencyProperty, value); }
        }

        public double LargeTickFrequency
        {
            get { return (double)GetValue(LargeTickFrequencyProperty); }
            set { SetValue(LargeTickFrequencyProperty, value); }
        }

        public int SmallTickLength
        {
            get { return (int)GetValue(SmallTickLengthProperty); }
            set { SetValue(SmallTickLengthProperty, value); }
        }

        public int LargeTickLength
        {
            get { return (int)GetValue(LargeTickLengthProperty); }
            set { SetValue(LargeTickLengthProperty, value); }
        }

        public Brush DecreaseBackground
        {
            get { return (Brush)GetValue(DecreaseBackgroundProperty); }
            set { SetValue(DecreaseBackgroundProperty, value); }
        }

        public Brush IncreaseBackground
        {
            get { return (Brush)GetValue(IncreaseBackgroundProperty); }
            set { SetValue(IncreaseBackgroundProperty, value); }
        }

        public Image TrackThumb
        {
            get { return (Image)GetValue(TrackThumbProperty); }
            set { SetValue(TrackThumbProperty, value); }
        }

        public Brush TrackForeground
        {
            get { return (Brush)GetValue(TrackForegroundProperty); }
            set { SetValue(TrackForegroundProperty, value); }
        }

        public Brush TrackBackground
        {
            get { return (Brush)GetValue(TrackBackgroundProperty); }
            set { SetValue(TrackBackgroundProperty, value); }
        }

        public double FlagPercent
        {
            get { return (double)GetValue(FlagPercentProperty); }
            set { SetValue(FlagPercentProperty, value); }
        }

        public Boolean ShowButton
        {
            get { return (Boolean)GetValue(ShowButtonProperty); }
            set { SetValue(ShowButtonProperty, value); }
        }

        public int DecimalPlaces
        {
            get { return (int)GetValue(DecimalPlacesProperty); }
            set { SetValue(DecimalPlacesProperty, value); }
        }
        #endregion

        #region Implement in 2.1.0 Recovery function.
        /// <summary>
        /// Handlers are attached to the routed event, so ancestor elements also receive it as it
        /// bubbles up.
        /// </summary>
        public event RoutedEventHandler UserValueChanged
        {
            add { AddHandler(UserValueChangedEvent, value); }
            remove { RemoveHandler(UserValueChangedEvent, value); }
        }

        /// <summary>
        /// The args carry no value; the slider is the source, so handlers read the final Value from
        /// the sender.
        /// </summary>
        private void RaiseUserValueChangedEvent()
        {
            RaiseEvent(new RoutedEventArgs(Slider.UserValueChangedEvent));
        }

        /// <summary>
        /// Clears OnDrag first so no further real-time notifications follow, then reports the
        /// change once. This happens even if the drag ended where it began.
        /// </summary>
        private void Thumb_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            OnDrag = false;
            RaiseUserValueChangedEvent();
        }

        /// <summary>
        /// Handles the end of a repeat-button press in the same way as a completed drag. It raises
        /// the event even when the clicks left Value unchanged, for example at Minimum or Maximum.
        /// </summary>
        private void RepeatButton_LostMouseCapture(object sender, MouseEventArgs e)
        {
            OnDrag = false;
            RaiseUserValueChangedEvent();
        }

        #endregion

        #region Implement in 2.2.1 Real time SmartTune Device update.
        public event RoutedEventHandler RT_UserValueChanged
        {
            add { AddHandler(RT_UserValueChangedEvent, value); }
            remove { RemoveHandler(RT_UserValueChangedEvent, value); }
        }

        private void RaiseRT_UserValueChangedEvent()
        {
            RaiseEvent(new RoutedEventArgs(Slider.RT_UserValueChangedEvent));
        }

        /// <summary>
        /// From here on, each Value change raises RT_UserValueChanged until DragCompleted.
        /// </summary>
        private void Thumb_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            OnDrag = true;
        }

        /// <summary>
        /// Mouse capture on a repeat button counts as a drag, so the repeated steps it produces are
        /// reported in real time.
        /// </summary>
        private void RepeatButton_GotMouseCapture(object sender, MouseEventArgs e)
        {
            OnDrag = true;
        }

        //Used to call the device for updated, every time after change Sliders.
        private void ValueChanged_ThumbDragDelta(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            // ValueChanged fires for every kind of change. This check lets only changes made while
            // the user holds the thumb or a repeat button through, so updates pushed in by a
            // binding do not come back out as user events.
            if (OnDrag)
            {
                RaiseRT_UserValueChangedEvent();
            }
        }

        #endregion
    }//end of class
}

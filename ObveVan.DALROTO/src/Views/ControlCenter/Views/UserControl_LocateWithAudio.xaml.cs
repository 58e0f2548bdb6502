/*
 * Binds three tone sliders to their device attribute controls only while this control is visible,
 * using delay bindings with a 40 ms source-update delay, and removes those bindings when the
 * control is hidden. Two converters sit alongside. One maps a selected string to a check state and
 * back. The other maps a tone frequency to a piecewise-linear slider position, with one segment
 * per decade, and back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ObveVan.DALROTO.Framework.Wpf.Controls.DelayBindings.DelayBinding;
using ObveVan.DALROTO.ObjectsViewModel;

namespace ObveVan.DALROTO.Views.ControlCenter.Views
{
    /// <summary>
    /// Interaction logic for UserControl_LocateWithAudio.xaml
    /// </summary>
    public partial class UserControl_LocateWithAudio : UserControl
    {
        public UserControl_LocateWithAudio()
        {
            InitializeComponent();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // e.NewValue is the boxed bool visibility. Comparing string forms is true only when
            // that value is true.
            if (e.NewValue.ToString() == true.ToString())
                setSliderBindings();
            else
                clearSliderBindings();
        }

        private void setSliderBindings()
        {
            // One shared 40-millisecond value, passed as UpdateSourceDelay to each of the three
            // bindings.
            TimeSpan delay = new TimeSpan(0, 0, 0, 0, 40);

            createDelayBinding(SineToneFrequencyValue, delay, slider_SineToneFrequency, Slider.ValueProperty, (IValueConverter)Resources["SineToneFrequencyConverter"]);
            createDelayBinding(SineToneGainValue, delay, slider_SineToneGain, Slider.ValueProperty, (IValueConverter)Resources["GainSliderConverter"]);
            createDelayBinding(PinkNoiseGainValue, delay, slider_PinkNoiseGain, Slider.ValueProperty, (IValueConverter)Resources["GainSliderConverter"]);
        }

        private void createDelayBinding(DeviceAttributeControl source, TimeSpan delay, DependencyObject target, DependencyProperty property, IValueConverter converter)
        {
            // Removes any ordinary binding on the slider property before the delay binding is
            // attached.
            BindingOperations.ClearBinding(target, property);

            DelayBindingExtension delayBinding = new DelayBindingExtension("Value");
            delayBinding.Source = source;
            delayBinding.Mode = BindingMode.TwoWay;
            delayBinding.UpdateSourceDelay = delay;
            delayBinding.Converter = converter;

            DelayBindingOperations.SetBinding(target, property, delayBinding);
        }

        private void clearSliderBindings()
        {
            DelayBindingOperations.ClearBinding(slider_SineToneFrequency, Slider.ValueProperty);
            DelayBindingOperations.ClearBinding(slider_SineToneGain, Slider.ValueProperty);
            DelayBindingOperations.ClearBinding(slider_PinkNoiseGain, Slider.ValueProperty); 
        }

    }

    class TestToneButtonConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The result is true only when the value equals the parameter string; null gives
            // false.
            if (value == null) return false;
            return ((String)value == (String)parameter);
        }


        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return "Main Audio";
            // Checked returns the parameter string; unchecked or null falls back to "Main Audio".
            return ((bool)value == true ? (String)parameter : "Main Audio");
        }
    }

    class SineToneFrequencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The null default of 10 is the position of 20 Hz, since 20 maps to v = 1.
            if (value == null) return 10;

            // This is a stupid log conversion.
            double f = System.Convert.ToDouble(value, culture);
            double v = 0;
            // Each decade spans 9 units of v: 20–100 maps to 1–9, 100–1000 to 9–18, 1000–10000 to
            // 18–27, and 10000 upward to 27 and beyond. For example, 440 gives (440 - 100) / 100 +
            // 9 = 12.4, which becomes 124 after the ×10.
            if (f < 100)
                v = (f - 20) / 10 + 1;
            else if (f < 1000)
                v = (f - 100) / 100 + 9;
            else if (f < 10000)
                v = (f - 1000) / 1000 + 18;
            else
                v = (f - 10000) / 10000 + 27;

            return v * 10;
        }


        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return 20;

            // Undoes the ×10, then inverts the decade segment. For example, 124 gives v = 12.4 and
            // 100 + 100 × 3.4 = 440. The cast truncates toward zero, and null returns 20, the
            // frequency matching the forward default.
            double v = System.Convert.ToDouble(value, culture) / 10d;

            if (v >= 1d && v < 9d)
                return (int)(20 + 10 * (v - 1));
            else if (v < 18)
                return (int)(100 + 100 * (v - 9));
            else if (v < 27)
                return (int)(1000 + 1000 * (v - 18));
            else
                return (int)(10000 + 10000 * (v - 27));
        }
    }
}

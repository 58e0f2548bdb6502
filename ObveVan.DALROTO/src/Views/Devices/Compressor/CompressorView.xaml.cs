/*
 * Holds a bool-inverting value converter for bindings and the compressor view's code-behind. The
 * view defers building its XAML to the dispatcher and sets the gain control to zero when the
 * bypass box is unchecked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using ObveVan.DALROTO.ObjectsViewModel;
using ObveVan.DALROTO.ObjectModel.Settings;
using System.Windows.Data;

namespace ObveVan.DALROTO.Views.Devices.Compressor
{
    /// <summary>
    /// Interaction logic for CompressorView.xaml
    /// </summary>
    [ValueConversion(typeof(bool), typeof(bool))]
    class InverseBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A null input yields false rather than an inverted value; Convert.ToBoolean also
            // accepts strings such as "True".
            if (value == null) return false;
            return !System.Convert.ToBoolean(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null) return false;
            // Unlike Convert, this direction casts, so the incoming value must already be a bool.
            return !(bool)value;
        }

        #endregion
    }

    public partial class CompressorView : UserControl
    {
        public CompressorView()
        {
            Dispatcher.BeginInvoke(new Action(()=>
                {
                    InitializeComponent();
                }));
        }

        private void bypassCheck_Unchecked(object sender, RoutedEventArgs e)
        {
            // Reset gain value to zero
            GainControl.SetValue(DeviceAttributeControl.ValueProperty, "0");
        }

    }

}

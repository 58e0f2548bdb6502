using System;
using System.Globalization;
using System.Windows.Data;

namespace ObveVan.DALROTO.Views.ControlCenter.Views
{
    /// <summary>
    /// Between a gain attribute's text, in dB, and a slider position in dB. An empty value puts the
    /// slider at its bottom; positions go back rounded to a tenth of a dB.
    /// </summary>
    class GainSliderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value.ToString() == "") return -60d;
            return System.Convert.ToDouble(value, culture);
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            return Math.Round(System.Convert.ToDouble(value, culture), 1).ToString(culture);
        }
    }
}

/*
 * A value converter for bindings whose Convert and ConvertBack both throw NotImplementedException
 * whenever they are called.
 */
using System;
using System.Windows.Data;

namespace ObveVan.DALROTO.Framework.Wpf.Converters
{
    public class RangeToWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace ObveVan.DALROTO.Views.Utilities.Controls
{
    /// <summary>
    /// Shows what it is bound to when the value reads true (a bool or "True"), and collapses it
    /// otherwise.
    /// </summary>
    public class Converter_ShowControlButton1 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool show;
            return value != null && bool.TryParse(value.ToString(), out show) && show ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ObveVan.DALROTO.Views.Settings.Views
{
    /// <summary>
    /// Interaction logic for ThemeEditorView.xaml
    /// </summary>
    public partial class ThemeEditorView : Page
    {
        /// <summary>
        /// Only loads its XAML and holds no logic of its own.
        /// </summary>
        public ThemeEditorView()
        {
            this.InitializeComponent();
        }
    }

    /// <summary>
    /// Between a row's override colour and the text that edits it. A "#AARRGGBB" text or a colour
    /// name goes back as a Color, which the editor saves; other text leaves the row as it was.
    /// </summary>
    public class OverrideColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? "" : value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ColorConverter.ConvertFromString(value.ToString());
        }
    }
}

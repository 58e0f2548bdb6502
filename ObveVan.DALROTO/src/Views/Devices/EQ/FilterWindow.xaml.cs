/*
 * Code-behind for a WPF window that builds its layout from the matching XAML and has an empty
 * data-context-change handler.
 */
using System.Windows;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Devices.EQ
{
    /// <summary>
    /// Interaction logic for FilterWindow.xaml
    /// </summary>
    public partial class FilterWindow : Window
    {
        public FilterWindow()
        {
            // Creates the XAML-declared controls; named elements are unset until this runs.
            InitializeComponent();
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}

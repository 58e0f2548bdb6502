/*
 * Code-behind for the settings page; its only logic is a handler that stops list items from asking
 * to be scrolled into view.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using ObveVan.DALROTO.ObjectModel.Settings;
using ObveVan.DALROTO.Modules;
using ObveVan.DALROTO.Views.Settings.ViewModels;


namespace ObveVan.DALROTO.Views.Settings
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : Page  
    {
        public SettingsView()
        {
            InitializeComponent();
        }

        public void ListBoxItem_RequestBringIntoView(object sender, System.Windows.RequestBringIntoViewEventArgs e)
        {
            // Marking the event handled ends its bubbling, so an enclosing ScrollViewer does not
            // scroll to the item.
            e.Handled = true;
        }

    }
}

/*
 * Copies PasswordBox text into DDMSettingViewController.Password on each change, because
 * PasswordBox.Password is not a dependency property and cannot be data-bound.
 */
using System.Windows.Controls;
using System.Windows;
using ObveVan.DALROTO.Views.Settings.ViewModels;

namespace ObveVan.DALROTO.Views.Settings.Views
{
    /// <summary>
    /// Interaction logic for DDMSettingView.xaml
    /// </summary>
    public partial class DDMSettingView : UserControl
    {
        public DDMSettingView()
        {
            InitializeComponent();
        }
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordBox passwordbox = sender as PasswordBox;
            if (passwordbox != null)
            {
                // If the DataContext is not a DDMSettingViewController, the change is dropped.
                DDMSettingViewController viewController = DataContext as DDMSettingViewController;
                if (viewController != null)
                {
                    viewController.Password = passwordbox.Password;
                }
            }
        }



    }
}

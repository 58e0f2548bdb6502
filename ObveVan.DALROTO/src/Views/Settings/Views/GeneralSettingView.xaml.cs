/*
 * Sets the Engineering element's DataContext to the first Core registry object. If the Core
 * lookup, cast or index fails, the exception is swallowed and Engineering keeps its inherited
 * context.
 */
using System.Windows.Controls;
using ObveVan.DALROTO.Framework;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.ObjectsViewModel;

namespace ObveVan.DALROTO.Views.Settings.Views
{
    /// <summary>
    /// Interaction logic for GeneralSettingView.xaml
    /// </summary>
    public partial class GeneralSettingView : UserControl
    {
        public GeneralSettingView()
        {
            this.InitializeComponent();
            try
            {
                Engineering.DataContext = ((RegistryObjectCollection)SystemRegistry.Instance["Core"])[0];
            }
            catch
            {
            }

        }
    }
}

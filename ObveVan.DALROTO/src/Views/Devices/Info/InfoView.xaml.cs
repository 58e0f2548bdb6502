using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Devices.Info
{
    /// <summary>
    /// Interaction logic for InfoView.xaml: the name and model of a device, on its configuration's
    /// registry object.
    /// </summary>
    public partial class InfoView : UserControl
    {
        public InfoView()
        {
            InitializeComponent();
        }
    }
}

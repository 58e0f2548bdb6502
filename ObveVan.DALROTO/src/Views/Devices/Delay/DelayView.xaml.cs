using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Devices.Delay
{
    /// <summary>
    /// Interaction logic for DelayView.xaml: the delay section of a device, on its configuration's
    /// registry object.
    /// </summary>
    public partial class DelayView : UserControl
    {
        public DelayView()
        {
            InitializeComponent();
        }
    }
}

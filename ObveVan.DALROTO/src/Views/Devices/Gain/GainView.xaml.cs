using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Devices.Gain
{
    /// <summary>
    /// Interaction logic for GainView.xaml: the gain section of a device, on its configuration's
    /// registry object.
    /// </summary>
    public partial class GainView : UserControl
    {
        public GainView()
        {
            InitializeComponent();
        }
    }
}

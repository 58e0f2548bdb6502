using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Devices.InputSource
{
    /// <summary>
    /// Network source of a CobraNet device, the counterpart of DanteSourceView: the two receive
    /// bundles, written to the device through the "CobraNet.rxBundle.N" attributes.
    /// </summary>
    public partial class CobraNetSourceView : UserControl
    {
        public CobraNetSourceView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the BeamWare settings view; it only loads the XAML layout.
 */
using System.Windows.Controls;

namespace ObveVan.DALROTO.Views.Settings.Views
{
    /// <summary>
    /// Interaction logic for BeamWareSettingView.xaml
    /// </summary>
    public partial class BeamWareSettingView : UserControl
    {
        public BeamWareSettingView()
        {
            InitializeComponent();
        }
    }
}

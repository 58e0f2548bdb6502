/*
 * Code-behind for the failover view, which only loads its XAML-defined component and adds no logic
 * of its own.
 */
using ObveVan.DALROTO.Objects;
using static ObveVan.DALROTO.Objects.Device;
using ObveVan.DALROTO.ObjectsViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ObveVan.DALROTO.Views.Devices.InputSource
{
    /// <summary>
    /// Interaction logic for FailoverView.xaml
    /// </summary>
    public partial class FailoverView : UserControl
    {
        public FailoverView()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the virtual device thumbnail. The constructor queues InitializeComponent at
 * Background priority instead of calling it directly, so the XAML tree and its named elements are
 * created only after construction returns and higher-priority dispatcher work is handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using static ObveVan.DALROTO.Objects.Device;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.ObjectModel;
using ObveVan.DALROTO.Modules.CirrusLogic.CobraNet;
using ObveVan.DALROTO.ObjectModel.Settings;

namespace ObveVan.DALROTO.Views.Devices.Status
{
    /// <summary>
    /// Interaction logic for VirtualThumbnailView.xaml
    /// </summary>
    public partial class VirtualThumbnailView : UserControl
    {
        public VirtualThumbnailView()
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                {
                    InitializeComponent();
                }));
        }
    }
}

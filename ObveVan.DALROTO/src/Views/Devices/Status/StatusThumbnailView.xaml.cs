/*
 * Code-behind for the status thumbnail. InitializeComponent is queued at Background priority, so
 * the control's content is built only after higher-priority dispatcher work has run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ObveVan.DALROTO.Views.Devices.Status
{
    /// <summary>
    /// Interaction logic for StatusThumbnailView.xaml
    /// </summary>
    public partial class StatusThumbnailView : UserControl
    {
        public StatusThumbnailView()
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(()=>
                {
                    InitializeComponent();
                }));
        }
    }
}

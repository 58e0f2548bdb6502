/*
 * Builds the thumbnail's XAML content later, at background dispatcher priority, rather than in the
 * constructor.
 */
using System;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using ObveVan.DALROTO.Framework.Invocation;

namespace ObveVan.DALROTO.Views.Devices.VUMeters
{
    public partial class VUMetersThumbnailView : UserControl
    {
        public VUMetersThumbnailView()
        {
            // Until this queued call runs, the control has no content.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() => InitializeComponent()));
        }
    }
}

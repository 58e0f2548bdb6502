/*
 * Shows a small EQ graph whose click opens a full filter editor as an overlay on the main
 * control-center view, using the same data context.
 */
using System;
using ObveVan.DALROTO.Objects;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Framework.Wpf.Controls;
using static ObveVan.DALROTO.Objects.Device;
using System.Windows.Media;
using System.Windows.Automation.Peers;
using ObveVan.DALROTO.Views.ControlCenter;

namespace ObveVan.DALROTO.Views.Devices.EQ
{
    /// <summary>
    /// Interaction logic for EQThumbnailView.xaml
    /// </summary>
    public partial class EQThumbnailView : UserControl
    {
        /// <summary>
        /// InitializeComponent is queued at background priority, so the visual tree is built after
        /// the constructor returns rather than during it.
        /// </summary>
        public EQThumbnailView()
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                new Action(() =>
                {
                    InitializeComponent();
                }
                   ));
        }

        private void Graph_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Border overlayBorder = new Border
            {
                Background = Application.Current.TryFindResource("ThemeEQPopupBackgroundBrush") as SolidColorBrush
            };
            // The constructor flag is true only when the wrapped Configuration's type is "Device
            // Group". The DataContext must be a RegistryObject whose Data is a Configuration, or
            // this line throws.
            var filterControl = new FilterControl(((DataContext as RegistryObject).Data as Configuration).ConfigurationType == "Device Group")
            {
                DataContext = DataContext,
                Padding = new Thickness(100, 10, 100, 10)
            };

            overlayBorder.Child = filterControl;

            // The overlay is placed on the ControlCenterView found inside the application's main
            // window, not on this thumbnail's own window.
            var mainWindow = VisualHelpers.GetChildOfType<ControlCenterView>(Application.Current.MainWindow);
            var overlay = OverlayAdorner<Border>.Overlay(mainWindow, overlayBorder);
            // The overlay handle is kept in the editor's Tag, so code holding the editor can reach
            // the overlay it sits in.
            filterControl.Tag = overlay;
        }
    }
}

/*
 * Opens the beam editor from a thumbnail through ShowBeamEditorCommand. The handler gets the
 * Configuration behind the bound RegistryObject and, for the Arbitrary array type, only shows a
 * message. Otherwise it wraps a BeamEditorView in a themed Border and lays it as an overlay over
 * the ControlCenterView found in the main window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Framework.Wpf.Controls;
using ObveVan.DALROTO.Modules.AFMG.BeamSteering;
using ObveVan.DALROTO.Objects;
using static ObveVan.DALROTO.Objects.Device;
using ObveVan.DALROTO.Views.ControlCenter;
using ObveVan.DALROTO.Views.BeamEditor;

namespace ObveVan.DALROTO.Views.Devices.Beam
{
    public partial class BeamThumbnailView : UserControl
    {
        public ICommand ShowBeamEditorCommand
        {
            get;
            set;
        }

        public BeamThumbnailView()
        {
            this.ShowBeamEditorCommand = new DelegateCommand(onShowBeamEditor);
            // The command is created at once, but InitializeComponent is queued at Background
            // priority, so the XAML content is built only after the constructor has returned.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(() => InitializeComponent()));
        }

        public void onShowBeamEditor(object obj)
        {
            // This assumes that DataContext is a RegistryObject whose Data is a Configuration.
            Configuration cfg = (this.DataContext as RegistryObject).Data as Configuration;
            if (Manager._GetRHArrayType(cfg) == BeamWare2.Objects.RHArrayType.Arbitrary)
            {
                MessageBox.Show("This array type is currently not supported. Arrays are built from Bottom to Top, please double check array order and build the array again.", "Beam Steering", MessageBoxButton.OK);
                return;
            }

            var popup = new Border
            {
                Background = Application.Current.TryFindResource("ThemeEQPopupBackgroundBrush") as SolidColorBrush,
                Child = new BeamEditorView(this.DataContext) { Padding = new Thickness(100, 10, 100, 10) }
            };

            ControlCenterView cc = ObveVan.DALROTO.Framework.Wpf.VisualHelpers.GetChildOfType<ControlCenterView>(Application.Current.MainWindow);
            // The adorner is stored in the editor's Tag, which gives the editor a reference to the
            // overlay that holds it.
            var overlayAdorner = OverlayAdorner<Border>.Overlay(cc, popup);
            ((FrameworkElement)popup.Child).Tag = overlayAdorner;
        }
    }
}

/*
 * Backs the beam device view, whose ShowBeamEditorCommand opens the beam editor as a themed
 * overlay over the control center after it rejects the Arbitrary array type. It follows the
 * thumbnail view's steps, and it also unchecks OrderButton before the editor opens.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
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
    public partial class BeamView : UserControl
    {
        public ICommand ShowBeamEditorCommand
        {
            get;
            set;
        }

        public BeamView()
        {
            this.ShowBeamEditorCommand = new DelegateCommand(onShowBeamEditor);
            // XAML loading is put off to Background priority, so OrderButton and the other named
            // parts don't exist until that queued call runs.
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Action(() => InitializeComponent()));
        }
        
        public void onShowBeamEditor(object obj)
        {
            Configuration cfg = (this.DataContext as RegistryObject).Data as Configuration;
            if (Manager._GetRHArrayType(cfg) == BeamWare2.Objects.RHArrayType.Arbitrary)
            {
                MessageBox.Show("This array type is currently not supported. Arrays are built from Bottom to Top, please double check array order and build the array again.", "Beam Steering", MessageBoxButton.OK);
                return;
            }

            // OrderButton is cleared only after the array-type check passes, so a rejected request
            // leaves it as it was.
            OrderButton.IsChecked = false;
            var popup = new Border
            {
                Background = Application.Current.TryFindResource("ThemeEQPopupBackgroundBrush") as SolidColorBrush,
                Child = new BeamEditorView(this.DataContext) { Padding = new Thickness(100, 10, 100, 10) }
            };

            ControlCenterView cc = ObveVan.DALROTO.Framework.Wpf.VisualHelpers.GetChildOfType<ControlCenterView>(Application.Current.MainWindow);
            // The editor's Tag holds the adorner, so the editor can reach the overlay it sits in.
            var overlayAdorner = OverlayAdorner<Border>.Overlay(cc, popup);
            ((FrameworkElement)popup.Child).Tag = overlayAdorner;
        }
    }
}

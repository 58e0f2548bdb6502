/*
 * Page for creating a project, with a controller bound to it by ViewModelBinder and a converter
 * for the project name colour. Running CreateCommand resolves the control center controller from
 * the Unity container, gives it a new registry Storage named after ProjectName, and navigates to
 * it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Navigation;
using ObveVan.DALROTO.Framework.Wpf;
using Unity;
using System.Globalization;

namespace ObveVan.DALROTO.Views.Projects {
    /// <summary>
    /// Interaction logic for NewProject.xaml
    /// </summary>
    public partial class NewProjectView : Page {
        public NewProjectView() {
            InitializeComponent();
        }
    }

    [ViewModelBinder(View = typeof(NewProjectView))]
    public class NewProjectViewController : ViewController, INewProjectViewController {

        public NewProjectViewController(IUnityContainer container) : base(container) {
            CreateCommand = new DelegateCommand(onCreate);
        }
        
        public System.Windows.Input.ICommand CreateCommand { get; set; }

        public Objects.RegistryObject Project { get; set; }

        public string ProjectName { get; set; }

        public override void OnLoaded() {
            base.OnLoaded();
        }

        private void onCreate(object obj) {
            // The controller is resolved when the command runs, and its RegistryStorage is set
            // before navigation so the new storage is in place when it is shown.
            Views.ControlCenter.IControlCenterViewController controlCenterViewController = Container.Resolve<Views.ControlCenter.IControlCenterViewController>();

            controlCenterViewController.RegistryStorage = new ObveVan.DALROTO.Objects.Registry.Storage(ProjectName);

            NavigationService.NavigateTo(controlCenterViewController, true);
        }
    }

    public class ProjectNameForegroundConverter : IValueConverter {

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {

            // value is compared by reference with the first Storage entry in LogRegistry, so at
            // least one Storage must be registered; a new brush is created on every call.
            if (((Objects.RegistryObjectCollection)Objects.LogRegistry.Instance[typeof(Objects.Registry.Storage)])[0] == value) {
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 110, 174));
            }
            else {
                return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 110, 174));
            }

        }

        /// <summary>
        /// ConvertBack throws, so the converter fits only bindings that never write back to the
        /// source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {

            throw new NotImplementedException();
        }
    }
}

/*
 * Dashboard page and its controller, which ViewModelBinder ties to DashboardView; the controller
 * exposes a fixed list of three named dashboard items and a command that navigates back.
 */
using System.Windows.Controls;
using ObveVan.DALROTO.Views.Dashboard.Model;
using ObveVan.DALROTO.Framework.Wpf;
using Unity;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace ObveVan.DALROTO.Views.Dashboard {
    /// <summary>
    /// Interaction logic for DashboardView.xaml
    /// </summary>
    public partial class DashboardView : Page {
        public DashboardView() {
            InitializeComponent();
        }
    }

    [ViewModelBinder(View = typeof(DashboardView))]
    public class DashboardViewController : ViewController, IDashboardViewController {

        public DashboardViewController(IUnityContainer container) : base(container) {
            // Items are seeded in the constructor with fixed names; ObservableCollection lets a
            // bound list see later additions or removals.
            DashboardItems = new ObservableCollection<DashboardItem>();
            DashboardItems.Add(new DashboardItem() { Name = "Front Lobby" });
            DashboardItems.Add(new DashboardItem() { Name = "Main Stage" });
            DashboardItems.Add(new DashboardItem() { Name = "Area 22" });

            GoBackCommand = new DelegateCommand(onGoBack);

        }

        public ICommand GoBackCommand { get; set; }

        public ObservableCollection<DashboardItem> DashboardItems { get; set; }

        private void onGoBack(object obj) {
            // Navigation goes through NavigationService; the command parameter is ignored.
            NavigationService.GoBack();
        }
    }

}

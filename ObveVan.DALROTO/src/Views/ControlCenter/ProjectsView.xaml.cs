using System.Windows.Controls;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Views.ControlCenter
{
    /// <summary>
    /// Interaction logic for ProjectsView.xaml: lists the projects of this session, the new
    /// project first; picking one opens it through the projects view controller.
    /// </summary>
    public partial class ProjectsView : Page
    {
        public ProjectsView()
        {
            InitializeComponent();
            projectsList.ItemsSource = LogRegistry.Instance[typeof(Registry.Storage)];
        }
    }
}

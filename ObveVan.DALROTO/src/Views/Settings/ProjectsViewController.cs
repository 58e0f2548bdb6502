/*
 * Drives the projects page: choosing a project navigates either to the new-project view or to the
 * control center for that project's storage. The constructor registers the new-project controller
 * type in the container it receives. The SelectedProject setter reacts only to a changed value,
 * and OnLoaded resets the selection so the same item can be chosen again.
 */
using Unity;
using Unity.Injection;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Views.ControlCenter;
using ObveVan.DALROTO.Views.Projects;
using System.ComponentModel;
using System.Windows.Navigation;

namespace ObveVan.DALROTO.Views.Settings
{
    public interface IProjectsViewController : IViewController
    {
    }

    [ViewModelBinder( View = typeof(ObveVan.DALROTO.Views.ControlCenter.ProjectsView) )]
    public class ProjectsViewController : ViewController, IProjectsViewController
    {
        public ProjectsViewController( IUnityContainer container )
            :base(container)
        {
            Title = "Projects";

            // Registered on the container passed in, so the child container created on selection
            // can resolve INewProjectViewController through its parent.
            container.RegisterType<INewProjectViewController, NewProjectViewController>(new InjectionConstructor(typeof(IUnityContainer)));
        }
        
        private RegistryObject _project = null;
        public RegistryObject SelectedProject
        {
            get { return _project; }
            set
            { 
                if (_project != value)
                {
                    _project = value;
                    OnPropertyChanged("SelectedProject");

                    onSelectedProjectChanged();
                }
            }
        }

        private void onSelectedProjectChanged()
        {
            if (_project != null)
            {
                // The first Storage entry in LogRegistry acts as the new-project item; any other
                // project opens its storage in the control center.
                if (_project == LogRegistry.Instance[typeof(Objects.Registry.Storage)][0])
                {
                    // Open NEW Project
                    IUnityContainer contextChildContainer = Container.CreateChildContainer();
                    var controller = contextChildContainer.Resolve<INewProjectViewController>();
                    controller.ProjectName = _project.GetObservableValue("Name").ToString();
                    
                    NavigationService.NavigateTo( controller, false );
                }
                else
                {
                    var controller = Container.Resolve<IControlCenterViewController>();                                        
                    controller.RegistryStorage = (_project.Data as Objects.Registry.Storage);
                    
                    NavigationService.NavigateTo( controller, false);
                }
            }
        }

        public override void OnLoaded()
        {
            base.OnLoaded();
            // Because the setter ignores an unchanged value, clearing it here lets the project
            // chosen last time trigger navigation again.
            SelectedProject = null;
        }
    }
}

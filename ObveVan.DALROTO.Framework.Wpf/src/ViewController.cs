using Unity;

namespace ObveVan.DALROTO.Framework.Wpf
{
    /// <summary>
    /// Base of the view controllers: a view model that the navigation service shows in the view
    /// named by its ViewModelBinderAttribute. The navigation service calls the loaded and
    /// activated hooks; the container hands in the navigation service.
    /// </summary>
    public class ViewController : ViewModelBase, IViewController, INavigatable
    {
        public ViewController(IUnityContainer container)
            : base(container)
        {
        }

        public string Title { get; set; }

        [Dependency]
        public INavigationService NavigationService { get; set; }

        public virtual void OnLoaded() { }

        public virtual void OnUnloaded() { }

        public virtual void OnActivated() { }

        public virtual void OnDeactivated() { }

        /// <summary>
        /// Shows the given controller in the frame, keeping this one in the back history.
        /// </summary>
        public void ShowViewController(ViewController viewController)
        {
            NavigationService.NavigateTo(viewController);
        }
    }
}

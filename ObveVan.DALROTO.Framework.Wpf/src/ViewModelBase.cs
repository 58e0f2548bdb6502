/*
 * Base view model that holds the Unity container, the main window's dispatcher and a messenger hub
 * resolved from the container; Dispose calls the overridable OnDispose with true. It must be
 * constructed once Application.Current.MainWindow exists.
 */
using Unity;
using System;
using System.Windows;
using System.Windows.Threading;

namespace ObveVan.DALROTO.Framework.Wpf
{
    public class ViewModelBase : PropertyNotifierBase, IDisposable
    {
        public ViewModelBase(IUnityContainer container)
        {
            this.Container = container;
            UIDispatcher = Application.Current.MainWindow.Dispatcher;

            MessengerHub = Container.Resolve<IMessengerHub>();
        }

        /// <summary>
        /// When Unity builds the view model, it also injects this property after the constructor
        /// has set it.
        /// </summary>
        [Dependency]
        public IMessengerHub MessengerHub
        {
            get;
            set;
        }

        public IUnityContainer Container { get; private set; }

        public Dispatcher UIDispatcher
        {
            get;
            set;
        }

        protected virtual void OnDispose(bool isDisposing)
        {

        }

        public void Dispose()
        {
            this.OnDispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

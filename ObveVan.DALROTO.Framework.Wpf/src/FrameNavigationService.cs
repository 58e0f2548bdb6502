/*
 * Drives a WPF Frame by view model. The view type comes from the view model's
 * ViewModelBinderAttribute, one view instance is created and cached per type, and later
 * navigations reuse the cached instance when the type matches. Passing removeCurrent attaches a
 * one-shot Navigated handler that drops the page being left from the back stack. Loaded and
 * Unloaded on each view call its controller, and every Frame navigation deactivates the previous
 * controller and activates the new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Controls;

namespace ObveVan.DALROTO.Framework.Wpf
{
    public class FrameNavigationService : INavigationService
    {
        private Frame _frame;
        private List<object> views;
        private IViewController _active;

        public FrameNavigationService(Frame frame)
        {
            _frame = frame;
            // Attached once here as well, so the first navigation after construction also runs the
            // handler and removes the back entry, if there is one.
            _frame.NavigationService.Navigated += new NavigatedEventHandler(OnFrameNavigated);
            views = new List<object>();
            // The controller of the window that holds the frame is loaded with the frame.
            hookLoaded(_frame);
            _frame.Navigated += OnShown;
        }

        public bool CanGoBack { get { return _frame.NavigationService.CanGoBack; } }

        public void NavigateTo(object viewModel, bool removeCurrent = false)
        {
            var binder = viewModel
                .GetType()
                .GetCustomAttributes(typeof(ViewModelBinderAttribute), true)
                .Cast<ViewModelBinderAttribute>()
                .FirstOrDefault();

            // Inherited attributes count, since the lookup passes true; a view model without the
            // attribute gets an ArgumentNullException naming it.
            if (binder == null)
                throw new ArgumentNullException("ViewModelBinderAttribute");

            foreach (var view in views)
            {
                // Only an exact type match reuses a view, and a reused view keeps the DataContext
                // it was created with.
                if (view.GetType().Equals(binder.View))
                {
                    // Attached before Navigate so it runs once the navigation has finished: going
                    // from A to B with removeCurrent leaves B with no back entry for A, so GoBack
                    // skips A.
                    if (removeCurrent)
                        _frame.NavigationService.Navigated += new NavigatedEventHandler(OnFrameNavigated);

                    _frame.NavigationService.Navigate(view);
                    return;
                }
            }

            var view1 = Activator.CreateInstance(binder.View);
            var fe = view1 as FrameworkElement;

            fe.DataContext = viewModel;
            hookLoaded(fe);

            if (removeCurrent)
                _frame.NavigationService.Navigated += new NavigatedEventHandler(OnFrameNavigated);

            views.Add(view1);

            _frame.NavigationService.Navigate(view1);
        }

        private bool HasView(Type viewType)
        {
            foreach (var view in views)
            {
                if (view.GetType().Equals(viewType))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The handler removes itself before anything else, so each attachment handles exactly one
        /// navigation.
        /// </summary>
        private void OnFrameNavigated(object sender, NavigationEventArgs e)
        {
            _frame.NavigationService.Navigated -= new NavigatedEventHandler(OnFrameNavigated);
            _frame.NavigationService.RemoveBackEntry();
        }

        /// <summary>
        /// The controller that is the element's DataContext is loaded and unloaded with it, so a
        /// view shown again loads its controller again.
        /// </summary>
        private static void hookLoaded(FrameworkElement element)
        {
            // DataContext is read when the event fires, so the controller called is whatever
            // object is the DataContext at that moment.
            element.Loaded += (sender, e) => (element.DataContext as IViewController)?.OnLoaded();
            element.Unloaded += (sender, e) => (element.DataContext as IViewController)?.OnUnloaded();
        }

        /// <summary>
        /// Every navigation, back and forward too, deactivates the controller shown before and
        /// activates the one shown now.
        /// </summary>
        private void OnShown(object sender, NavigationEventArgs e)
        {
            _active?.OnDeactivated();
            _active = (e.Content as FrameworkElement)?.DataContext as IViewController;
            _active?.OnActivated();
        }

        public void NavigateTo<TViewModel>()
        {
            var viewModel = Activator.CreateInstance<TViewModel>();
            this.NavigateTo(viewModel);
        }

        public void GoBack()
        {
            if (_frame.CanGoBack)
                _frame.GoBack();
        }

        public void GoForward()
        {
            _frame.GoForward();
        }

        public void Refresh()
        {
            _frame.Refresh();
        }
    }
}

/*
 * An ItemsControl that, once loaded, lists the Registry found in its DataContext. It routes that
 * registry's collection-change notifications onto its own dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using ObveVan.DALROTO;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.ObjectsViewModel
{
    public class RegistryControl : ItemsControl
    {
        static RegistryControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RegistryControl), new FrameworkPropertyMetadata(typeof(RegistryControl)));
        }
        public RegistryControl()
        {
            // Resolution waits for Loaded, so a DataContext set in markup or inherited from a
            // parent is in place first.
            Loaded += new RoutedEventHandler(OnLoaded);
        }
        protected virtual void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.ItemsSource = Registry;
            // BeginInvoke queues the notification work and returns at once. This replaces any
            // action already on the registry.
            Registry.Dispatcher_CollectionChanged = delegate(Action _action) { this.Dispatcher.BeginInvoke(_action); };
        }
        /// <summary>
        /// Null when the DataContext is not a Registry.
        /// </summary>
        public Objects.Registry Registry { get { return DataContext as Objects.Registry; } }
    }
}

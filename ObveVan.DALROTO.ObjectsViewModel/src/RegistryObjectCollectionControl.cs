/*
 * Base element for showing a RegistryObjectCollection. It resolves a collection, stores it in the
 * ItemsSource dependency property, takes the collection's default ListCollectionView, and installs
 * a dispatcher action so the collection's change notifications run on the UI thread. Resolution
 * starts at Initialized: a DataContext present then is resolved once, and later changes are not
 * followed. Otherwise the control subscribes to DataContextChanged and resolves on each change.
 * The collection comes from a PathString case, from the DataContext itself when TypeName is empty,
 * or from a lookup by TypeName in a registry. GroupControl and ZoneControl override OnInitialized
 * to choose their collection another way.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using ObveVan.DALROTO;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.ObjectsViewModel
{
    public class RegistryObjectCollectionControl : FrameworkElement
    {
        /// <summary>
        /// The collection last resolved. It is copied into ItemsSource at the end of each
        /// resolution.
        /// </summary>
        protected ObveVan.DALROTO.Objects.RegistryObjectCollection _RegistryObjects;
        private object _DataContext = null;
        /// <summary>
        /// Invoked by the collection with the work for a change notification.
        /// </summary>
        protected Action<Action> _DispatcherAction = null;
        protected System.Windows.Data.ListCollectionView _DefaultView = null;
        /// <summary>
        /// Typed as RegistryObjectCollection, so a binding that supplies any other type cannot be
        /// stored here.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(RegistryObjectCollection), typeof(RegistryObjectCollectionControl));
        /// <summary>
        /// Only "Data.MismatchedAttributes" and "SelectedZoneItems" are acted on. Any other
        /// non-empty value keeps the previous collection.
        /// </summary>
        public string PathString { get; set; }
        #region Constructors

        static RegistryObjectCollectionControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RegistryObjectCollectionControl), new FrameworkPropertyMetadata(typeof(RegistryObjectCollectionControl)));
        }

        public RegistryObjectCollectionControl()
        {
            _DispatcherAction = delegate(Action _action)
                {
                    // Invoke is synchronous, so the thread that raised the change waits until the
                    // UI thread has run the work at DataBind priority.
                    this.Dispatcher.Invoke(_action, DispatcherPriority.DataBind);
                };
            // Resolution is deferred to Initialized, so TypeName, PathString and Registry set in
            // markup are already assigned.
            Initialized += new EventHandler(OnInitialized);
        }
        protected virtual void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _DataContext = DataContext;
            // A null DataContext leaves ItemsSource and the view as they were.
            if (DataContext == null) {  }
            else
            {
                if (!string.IsNullOrEmpty(PathString))
                {
                    if (PathString == "Data.MismatchedAttributes")
                    {
                        // Requires the DataContext to be a RegistryObject whose Data is a
                        // Device.Configuration.
                        _RegistryObjects = ((DataContext as RegistryObject).Data as Device.Configuration).MismatchedAttributes;
                    }
                    if (PathString == "SelectedZoneItems")
                    {
                        // A OneWay binding to the DataContext's SelectedZoneItems. The stored
                        // collection is whatever value the binding has supplied when ItemsSource
                        // is read just after.
                        Binding b = new Binding();
                        b.Source = DataContext;
                        b.Path = new PropertyPath(PathString);
                        b.Mode = BindingMode.OneWay;
                        this.SetBinding(ItemsSourceProperty, b);
                        _RegistryObjects = ItemsSource;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(TypeName))
                    {
                        // An exact type test. An entry from a Type-keyed dictionary yields its
                        // collection, and any other context is tried as a collection through 'as',
                        // which gives null on a mismatch.
                        if (_DataContext.GetType() == typeof(KeyValuePair<Type, TypedRegistryObjectCollection>))
                        {
                            _RegistryObjects = ((KeyValuePair<Type, TypedRegistryObjectCollection>)_DataContext).Value;
                        }
                        else
                        {
                            _RegistryObjects = _DataContext as RegistryObjectCollection; ;
                        }
                    }
                    else
                    {
                        // A Registry in the DataContext replaces the Registry property, which
                        // otherwise holds SystemRegistry.Instance.
                        if (_DataContext is Registry)
                        {
                            _Registry = _DataContext as Registry;
                        }
                        _RegistryObjects = _Registry[TypeName];
                    }
                }
                this.ItemsSource = _RegistryObjects;
                // The cast expects the collection's default view to be a ListCollectionView.
                _DefaultView = (ListCollectionView)CollectionViewSource.GetDefaultView(this.ItemsSource);
                // An action already installed, for example by another control sharing the
                // collection, is kept.
                if (this.ItemsSource != null && this.ItemsSource.Dispatcher_CollectionChanged == null)
                {
                    this.ItemsSource.Dispatcher_CollectionChanged = this._DispatcherAction;
                }
            }
        } 
        protected virtual void OnInitialized(object sender, EventArgs e)
        {
            _DataContext = DataContext;
            if (DataContext == null)
            {
                DataContextChanged += new DependencyPropertyChangedEventHandler(OnDataContextChanged);
            }
            else
            {
                // A DataContext that is already set is resolved as on a change.
                OnDataContextChanged(sender, default(DependencyPropertyChangedEventArgs));
            }
        }

        #endregion Constructors

        #region Properties

        #region Registry
        /// <summary>
        /// Used for TypeName lookups when the DataContext is not itself a Registry.
        /// </summary>
        private Registry _Registry = SystemRegistry.Instance;
        public Registry Registry { get { return _Registry; } set { _Registry = value; } }
        #endregion Registry
        #region TypeName
        /// <summary>
        /// When set, the collection is looked up by this name in the registry, and the DataContext
        /// is not used as the collection.
        /// </summary>
        public string TypeName { get; set; }
        #endregion TypeName
        #region DependencyItemsSource

        /// <summary>
        /// Protected wrapper over ItemsSourceProperty, so a binding can supply the value from
        /// outside while subclasses read and write it as a typed property.
        /// </summary>
        protected RegistryObjectCollection ItemsSource
        {
            get
            {
                return (RegistryObjectCollection)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        #endregion DependencyItemsSource

        #endregion Properties

        #region Methods
        #region RefreshView
        public void RefreshView()
        {
            if (this._DefaultView != null)
                if (_DefaultView.CustomSort != null || _DefaultView.SortDescriptions.Count > 0)
                {
                }
        }

        #endregion RefreshView
        #endregion Methods
    }
}

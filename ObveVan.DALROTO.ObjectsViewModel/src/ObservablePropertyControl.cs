/*
 * A WPF element that binds its Value dependency property two-way to one named observable property
 * of the RegistryObject in its DataContext. Each DataContext change stores the RegistryObject and
 * queues a background action. That action polls until PropertyName is set and the property exists
 * with a non-null Value, then builds the binding and applies it on the UI dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.ObjectsViewModel
{
    public class ObservablePropertyControl : System.Windows.FrameworkElement
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(ObservablePropertyControl));

        /// <summary>
        /// static constructor
        /// </summary>
        static ObservablePropertyControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ObservablePropertyControl), new FrameworkPropertyMetadata(typeof(ObservablePropertyControl)));
        }

        public ObservablePropertyControl()
        {
            DataContextChanged += delegate(object sender, DependencyPropertyChangedEventArgs e)
            {
                // Kept in a field so a background action that is still polling sees a later
                // DataContext change.
                _RegistryObject = DataContext as RegistryObject;
                if (_RegistryObject == null) return;

                ThreadManager.Instance.AddAction(delegate()
                {
                    // Back-off delay in milliseconds. It starts at 1 and grows by 1 after each
                    // sleep until it reaches the 10000 cap.
                    int to = 1;
                    while ((string.IsNullOrEmpty(PropertyName) || _RegistryObject == null || _RegistryObject.ObservableProperties[PropertyName] == null || _RegistryObject.ObservableProperties[PropertyName].Value == null))
                    {
                        // The loop gives up only when a name is set, the RegistryObject field has
                        // become null through a later DataContext change, and the delay has
                        // reached its cap. Reaching the cap takes 9999 sleeps, which total about
                        // 50 million milliseconds.
                        if (!string.IsNullOrEmpty(PropertyName) && _RegistryObject == null && to == 10000)
                        {
                            return;
                        }
                        Thread.Sleep(to);
                        if (to < 10000)
                        {
                            to++;
                        }
                    }

                    binding = new System.Windows.Data.Binding();
                    // The path is relative to the DataContext. For example, PropertyName Level
                    // gives ObservableProperties[Level].Value.
                    binding.Path = new System.Windows.PropertyPath("ObservableProperties[" + PropertyName + "].Value");
                    binding.Mode = System.Windows.Data.BindingMode.TwoWay;
                    // SetBinding must run on the element's thread, so it is queued at DataBind
                    // priority.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(delegate() 
                    {
                        this.SetBinding(ObservablePropertyControl.ValueProperty, binding);
                    }));
                });
            };
        }
        /// <summary>
        /// Holds the binding most recently built by the background action.
        /// </summary>
        System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
        private RegistryObject _RegistryObject = null;

        /// <summary>
        /// Read by the polling loop each time it checks, so it may be set after the DataContext
        /// without losing the binding.
        /// </summary>
        public string PropertyName { get; set; }
    }
}

/*
 * A WPF element that binds its Value dependency property to one named attribute of the Device or
 * Device.Configuration held in the Data of its DataContext RegistryObject. On each DataContext
 * change it queues work on ThreadManager.Instance. For the previously held configuration or
 * device, that work passes false to DSPManager.PrioritizeDeviceAttribute for the attribute. For
 * the new one, it waits until an attribute name and a DSPManager exist, passes true, builds a
 * binding into the attribute's observable Value, and applies the binding on the UI dispatcher. The
 * attribute name can come from the constructor, from DeviceAttributeName, or from the
 * DependencyDeviceAttributeName dependency property, and all three write the same field.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Threading;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.ObjectsViewModel
{
    public class DeviceAttributeControl : FrameworkElement
    {
        /// <summary>
        /// The change callback copies the new value as a string into DeviceAttributeName, and null
        /// stays null. The queued background actions poll that field, so setting this property from
        /// markup is what lets a waiting action go on.
        /// </summary>
        public static readonly DependencyProperty DependencyDeviceAttributeNameProperty =
            DependencyProperty.Register("DependencyDeviceAttributeName", typeof(string), typeof(DeviceAttributeControl),
            new FrameworkPropertyMetadata(delegate(DependencyObject obj, DependencyPropertyChangedEventArgs e)
            {
                (obj as DeviceAttributeControl).DeviceAttributeName = e.NewValue == null ? null : e.NewValue.ToString();
            }));

        /// <summary>
        /// Target of the binding built after a DataContext change. It is registered without
        /// metadata, so it stays at its default until that binding is applied.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(DeviceAttributeControl));

        static DeviceAttributeControl()
        {
            // Makes the theme style keyed to this type apply instead of the base FrameworkElement
            // style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DeviceAttributeControl), new FrameworkPropertyMetadata(typeof(DeviceAttributeControl)));
        }
        public DeviceAttributeControl()
        {
            // The old configuration and the old device are each handed to their own queued action
            // as its state argument, so the cleanup works on the old object even after the fields
            // are replaced below. The attribute name, however, is read from the field when the
            // action runs, not when it is queued.
            this.DataContextChanged += delegate(object sender, DependencyPropertyChangedEventArgs e)
                {
                    if(_DeviceConfiguration != null)
                    {
                        ThreadManager.Instance.AddAction(delegate(object __device_configuration)
                            {
                                Device.Configuration device_configuration = __device_configuration as Device.Configuration;
                                if (!string.IsNullOrEmpty(_DeviceAttributeName))
                                {
                                    if (device_configuration.Device != null)
                                    {
                                        if (device_configuration.Device.DSPManager != null)
                                        {
                                            device_configuration.Device.DSPManager.PrioritizeDeviceAttribute(device_configuration.Attributes[_DeviceAttributeName], false);
                                        }
                                    }
                                }
                            }, _DeviceConfiguration);
                        // When the new context is not a RegistryObject, the configuration field is
                        // cleared and nothing new is bound. In the device branch the field is
                        // kept.
                        if (DataContext as RegistryObject == null) { _DeviceConfiguration = null; return; }
                    }
                    if(_Device != null)
                    {
                        ThreadManager.Instance.AddAction(delegate(object __device)
                            {
                                Device device = __device as Device;
                                if (!string.IsNullOrEmpty(_DeviceAttributeName))
                                {
                                    if (device.DSPManager != null)
                                    {
                                        device.DSPManager.PrioritizeDeviceAttribute(device.Attributes[_DeviceAttributeName], false);
                                    }
                                }
                            }, _Device);
                        if (DataContext as RegistryObject == null) return;
                    }
                    if (DataContext as RegistryObject == null) return;

                    // Stores the binding in the field and in a local variable, and the queued
                    // action captures the local.
                    System.Windows.Data.Binding valueBinding = this.valueBinding = new System.Windows.Data.Binding();
                    // Any Data that is not a Device.Configuration takes the device path. There an
                    // 'as' cast to Device gives null for other types, and that queued action then
                    // returns at once.
                    if ((DataContext as RegistryObject).Data is Device.Configuration)
                    {
                        _DeviceConfiguration = (DataContext as RegistryObject).Data as Device.Configuration;
                        ThreadManager.Instance.AddAction(delegate(object __device_configuration)
                        {
                            Device.Configuration device_configuration = __device_configuration as Device.Configuration;
                            if (device_configuration == null) return;

                            // Polls every 50 ms until a name arrives through the constructor or
                            // either name property.
                            while (string.IsNullOrEmpty(_DeviceAttributeName))
                            {
                                Thread.Sleep(50);
                            }
                            Device device = device_configuration.Device;
                            if(device != null)
                            {
                                while (device.DSPManager == null)
                                {
                                    Thread.Sleep(50);
                                }

                                // true asks DSPManager to prioritize the attribute; the cleanup
                                // actions above pass false for the same call.
                                device.DSPManager.PrioritizeDeviceAttribute(device_configuration.Attributes[_DeviceAttributeName], true);
                            }
                            // The path is resolved against the DataContext RegistryObject. For
                            // example, for the name Gain it becomes
                            // Data.Attributes[Gain].RegistryObject.ObservableProperties[Value].Value.
                            valueBinding.Path = new System.Windows.PropertyPath("Data.Attributes[" + _DeviceAttributeName + "].RegistryObject.ObservableProperties[Value].Value");
                            // For a read-only attribute the binding is OneWay, so edits to Value
                            // never flow back. Otherwise it is TwoWay.
                            if (device_configuration.Attributes[_DeviceAttributeName].IsReadOnly)
                                valueBinding.Mode = System.Windows.Data.BindingMode.OneWay;
                            else
                                valueBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
                            // SetBinding must run on the element's own thread, so the background
                            // action queues it on the dispatcher at DataBind priority instead of
                            // calling it directly.
                            this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(delegate() 
                            {
                                this.SetBinding(DeviceAttributeControl.ValueProperty, valueBinding);
                            }));
                        }, _DeviceConfiguration);
                    }
                    else
                    {
                        // For a plain Device the wait has one more step than for a configuration:
                        // the DSPManager must also report a related Device at index 0.
                        _Device = (DataContext as RegistryObject).Data as Device;
                        ObveVan.DALROTO.Objects.ThreadManager.Instance.AddAction(delegate(object __device)
                        {
                            Device device = __device as Device;
                            if (device == null) return;

                            while (string.IsNullOrEmpty(_DeviceAttributeName))
                            {
                                Thread.Sleep(50);
                            }
                            while (device.DSPManager == null)
                            {
                                Thread.Sleep(50);
                            }
                            while (device.DSPManager.GetRelatedObject(typeof(Objects.Device),0) == null)
                            {
                                Thread.Sleep(50);
                            }
                            device.DSPManager.PrioritizeDeviceAttribute(device.Attributes[_DeviceAttributeName], true);
                            valueBinding.Path = new System.Windows.PropertyPath("Data.Attributes[" + _DeviceAttributeName + "].RegistryObject.ObservableProperties[Value].Value");
                            if (device.Attributes[_DeviceAttributeName].IsReadOnly)
                                valueBinding.Mode = System.Windows.Data.BindingMode.OneWay;
                            else
                                valueBinding.Mode = System.Windows.Data.BindingMode.TwoWay;
                            this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(delegate()
                            {
                                this.SetBinding(DeviceAttributeControl.ValueProperty, valueBinding);
                            }));

                        }, _Device);
                    }

                };
        }
        /// <summary>
        /// The constructor assigns a new Binding here on every DataContext change, and the queued
        /// action fills in its path and mode before applying it.
        /// </summary>
        private System.Windows.Data.Binding valueBinding = new System.Windows.Data.Binding();
        /// <summary>
        /// The configuration whose attribute was last prioritized. The next DataContext change
        /// reads it to cancel that priority.
        /// </summary>
        private Device.Configuration _DeviceConfiguration = null;
        /// <summary>
        /// The device whose attribute was last prioritized. The next DataContext change reads it to
        /// cancel that priority.
        /// </summary>
        private Device _Device = null;

        public DeviceAttributeControl(string AttributeName)
            : this()
        {
            // Sets the name before any DataContext arrives, so the queued wait loops pass straight
            // through.
            this.DeviceAttributeName = AttributeName;
        }

        private string _DeviceAttributeName = null;
        public string DeviceAttributeName { get { return _DeviceAttributeName; } set { _DeviceAttributeName = value; } }
        /// <summary>
        /// Typed as object, but the change callback stores only the value's string form.
        /// </summary>
        public object DependencyDeviceAttributeName { get { return GetValue(DeviceAttributeControl.DependencyDeviceAttributeNameProperty); } set { SetValue(DeviceAttributeControl.DependencyDeviceAttributeNameProperty, value); } }

        /// <summary>
        /// Reads Value back as a string via ToString and writes a string into it.
        /// </summary>
        public string DependencyValue { get { return GetValue(DeviceAttributeControl.ValueProperty).ToString(); } set { SetValue(DeviceAttributeControl.ValueProperty, value); } }
    }
}

/*
 * Lets the user choose which sections of a copied device configuration to apply to a target
 * configuration, then applies the chosen ones. When the DataContext becomes a RegistryObject, the
 * control builds a list of dock panels, each holding a checkbox above a disabled device view, and
 * publishes that list through DeviceComponentsSource. Paste then visits only the checked panels.
 * The beam panel copies per-column beam steering attributes from
 * DeviceControl.CopiedDeviceConfiguration and hands the save to ThreadManager, while every other
 * panel has its visual tree searched for attribute controls whose values are copied across.
 * DeviceConfiguration_Paste must be set before Paste runs, and the two button handlers either
 * paste and close the hosting window or only close it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ObveVan.DALROTO.ObjectsViewModel;
using ObveVan.DALROTO.Objects;
using System.Windows.Data;
using System.Windows.Markup;
using ObveVan.DALROTO.Views.Utilities.Controls;
using ObveVan.DALROTO.Views.Devices.InputSource;
using ObveVan.DALROTO.Views.Devices.Gain;
using ObveVan.DALROTO.Views.Devices.Beam;
using ObveVan.DALROTO.Views.Devices.Delay;
using ObveVan.DALROTO.Views.Devices.EQ;
using ObveVan.DALROTO.Views.Devices.Info;
using ObveVan.DALROTO.Views.Devices;


namespace ObveVan.DALROTO.Views.ControlCenter.Views
{
    /// <summary>
    /// Interaction logic for UserControl_Paste.xaml
    /// </summary>
    public partial class UserControl_Paste : UserControl
    {
        /// <summary>
        /// Holds the panel list built on DataContext change; it stays null until a RegistryObject
        /// arrives as DataContext.
        /// </summary>
        public static readonly DependencyProperty DeviceComponentsSourceProperty = DependencyProperty.Register("DeviceComponentsSource", typeof(object), typeof(UserControl_Paste), new PropertyMetadata(null));
        /// <summary>
        /// Each entry is a DockPanel whose Children[0] is the CheckBox and Children[1] the device
        /// view; Paste depends on exactly this child order.
        /// </summary>
        private List<FrameworkElement> _DeviceComponents = new List<FrameworkElement>();

        public UserControl_Paste()
        {
            // Subscribing before InitializeComponent means a DataContext assigned while the XAML
            // loads also builds the panels.
            this.DataContextChanged += UserControl_Paste_DataContextChanged;
            InitializeComponent();
        }

        public object DeviceComponentsSource
        {
            get { return GetValue(DeviceComponentsSourceProperty); }
            set { SetValue(DeviceComponentsSourceProperty, value); }
        }

        private void UserControl_Paste_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            RegistryObject rObject = this.DataContext as RegistryObject;
            // Any other DataContext, including null, returns here and leaves the previously built
            // list as it was.
            if (null == rObject) return;
            // The same list instance is emptied and refilled, so earlier panels are dropped before
            // the new set is built.
            _DeviceComponents.Clear();

            DockPanel parentDockPanel;
            CheckBox parentCheckBox;
            UserControl tempUserControl;

            // The checkbox is added first and docked to the top, so it becomes Children[0] and the
            // view added later fills the rest of the panel.
            parentDockPanel = new DockPanel();
            parentCheckBox = new CheckBox();
            parentCheckBox.HorizontalAlignment = HorizontalAlignment.Center;
            DockPanel.SetDock(parentCheckBox, Dock.Top);
            parentDockPanel.Children.Add(parentCheckBox);

            // IsMini is unboxed straight to bool, so a missing key or a non-bool value throws
            // here; mini units get the failover input view instead of the normal one.
            if ((bool)rObject.ObservableProperties["IsMini"].Value)
            {
                tempUserControl = new InputSourceView_Failover();
            }
            else
            {
                tempUserControl = new InputSourceView();
            }
            // Views are disabled so they only display the source values; the checkbox is the one
            // interactive part of each panel.
            tempUserControl.IsEnabled = false;
            parentDockPanel.Children.Add(tempUserControl);
            _DeviceComponents.Add(parentDockPanel);

            //Gain
            parentDockPanel = new DockPanel();
            parentCheckBox = new CheckBox();
            parentCheckBox.HorizontalAlignment = HorizontalAlignment.Center;
            DockPanel.SetDock(parentCheckBox, Dock.Top);
            parentDockPanel.Children.Add(parentCheckBox);

            tempUserControl = new GainView();
            tempUserControl.IsEnabled = false;
            parentDockPanel.Children.Add(tempUserControl);

            _DeviceComponents.Add(parentDockPanel);

            //Beam
            parentDockPanel = new DockPanel();
            parentCheckBox = new CheckBox();
            parentCheckBox.HorizontalAlignment = HorizontalAlignment.Center;
            DockPanel.SetDock(parentCheckBox, Dock.Top);
            parentDockPanel.Children.Add(parentCheckBox);

            tempUserControl = new BeamView();
            tempUserControl.IsEnabled = false;
            parentDockPanel.Children.Add(tempUserControl);

            // The beam panel's visibility follows IsIconyx through the converter; the path
            // resolves against the panel's DataContext, which is assigned after the list is built.
            Binding myBinding = new Binding("ObservableProperties[IsIconyx].Value");
            myBinding.Mode = BindingMode.OneWay;
            myBinding.Converter = new Converter_ShowControlButton1();
            parentDockPanel.SetBinding(UIElement.VisibilityProperty, myBinding);

            _DeviceComponents.Add(parentDockPanel);

            //Delay
            parentDockPanel = new DockPanel();
            parentCheckBox = new CheckBox();
            parentCheckBox.HorizontalAlignment = HorizontalAlignment.Center;
            DockPanel.SetDock(parentCheckBox, Dock.Top);
            parentDockPanel.Children.Add(parentCheckBox);

            tempUserControl = new DelayView();
            tempUserControl.IsEnabled = false;
            parentDockPanel.Children.Add(tempUserControl);

            _DeviceComponents.Add(parentDockPanel);

            //EQ
            parentDockPanel = new DockPanel();
            parentCheckBox = new CheckBox();
            parentCheckBox.HorizontalAlignment = HorizontalAlignment.Center;
            DockPanel.SetDock(parentCheckBox, Dock.Top);
            parentDockPanel.Children.Add(parentCheckBox);

            tempUserControl = new EQView();
            tempUserControl.IsEnabled = false;
            parentDockPanel.Children.Add(tempUserControl);

            _DeviceComponents.Add(parentDockPanel);

            //Info
            if ((bool)rObject.ObservableProperties["IsMini"].Value)
            {
                parentDockPanel = new DockPanel();
                parentCheckBox = new CheckBox();
                parentCheckBox.HorizontalAlignment = HorizontalAlignment.Center;
                DockPanel.SetDock(parentCheckBox, Dock.Top);
                parentDockPanel.Children.Add(parentCheckBox);

                tempUserControl = new InfoView();
                tempUserControl.IsEnabled = false;
                parentDockPanel.Children.Add(tempUserControl);

                _DeviceComponents.Add(parentDockPanel);
            }

            // The list is published before the DataContexts are set; both steps finish within this
            // handler.
            DeviceComponentsSource = _DeviceComponents;

            foreach (FrameworkElement item in _DeviceComponents)
            {
                // Each panel gets the same RegistryObject, so the bindings inside the views and
                // the beam visibility binding read from it.
                item.DataContext = this.DataContext;
            }
        }

        /// <summary>
        /// Target of the paste; Paste and ProcessDeviceAttributeControls dereference it without a
        /// null check, so it must be assigned first.
        /// </summary>
        public Device.Configuration DeviceConfiguration_Paste
        {
            get;
            set;
        }

        /// <summary>
        /// Raises the SavingToDSP flag and sets Device.UpdatingVariables while the checked sections
        /// are copied, then clears both at the end.
        /// </summary>
        public void Paste()
        {
            (DeviceConfiguration_Paste.Attributes["SavingToDSP"] as DALROTOObject).RegistryObject.ObservableProperties["Value"].Value = true.ToString();
            (DeviceConfiguration_Paste.Attributes["SavingToDSP"] as DALROTOObject).RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

            if (null != DeviceConfiguration_Paste.Device)
            {
                DeviceConfiguration_Paste.Device.UpdatingVariables = true;
            }

            foreach (FrameworkElement item in _DeviceComponents)
            {
                DockPanel investigateDockPanel = item as DockPanel;
                // Relies on the panel layout built above: the checkbox is always the first child.
                CheckBox parentCheckBox = investigateDockPanel.Children[0] as CheckBox;
                if (true == parentCheckBox.IsChecked)
                {
                    // The beam section is copied attribute by attribute here instead of through
                    // its attribute controls.
                    if (investigateDockPanel.Children[1] is BeamView)
                    {
                        // With no BeamSteeringManager on the target, a checked beam section is
                        // skipped entirely.
                        if (null != DeviceConfiguration_Paste.BeamSteeringManager)
                        {
                            // Total Columns is copied first, so the loop count comes from the
                            // source; for example, a value of "3" parses in base 10 to 3 and
                            // visits columns 0, 1 and 2.
                            DeviceConfiguration_Paste.Attributes["Total Columns"].Value = ObveVan.DALROTO.Views.Devices.DeviceControl.CopiedDeviceConfiguration.Attributes["Total Columns"].Value;
                            int totalColumns = Convert.ToInt32(DeviceConfiguration_Paste.Attributes["Total Columns"].Value, 10);
                            for (int i = 0; i < totalColumns; i++)
                            {
                                // For array configurations each column is a related child
                                // configuration at index i, and that child stores its data under
                                // the Column 00 keys.
                                if (true == DeviceConfiguration_Paste.ConfigurationType.Contains("Array"))
                                {
                                    Device.Configuration deviceConfiguration_temp = (DeviceConfiguration_Paste as DALROTOObject).RelatedObjects[typeof(Device.Configuration)][i].Data as Device.Configuration;

                                    // The source key is built as "Column 0" + i, so i = 2 reads
                                    // "Column 02" and writes it to child 2's "Column 00" entry.
                                    deviceConfiguration_temp.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].Value = ObveVan.DALROTO.Views.Devices.DeviceControl.CopiedDeviceConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Lobe Data"].Value;
                                    deviceConfiguration_temp.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].Value = ObveVan.DALROTO.Views.Devices.DeviceControl.CopiedDeviceConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Focal Point Data"].Value;
                                    deviceConfiguration_temp.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Value = ObveVan.DALROTO.Views.Devices.DeviceControl.CopiedDeviceConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Audience Data"].Value;
                                }
                                else
                                {
                                    // For a single configuration the source and target keys use
                                    // the same column number.
                                    DeviceConfiguration_Paste.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Lobe Data"].Value = ObveVan.DALROTO.Views.Devices.DeviceControl.CopiedDeviceConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Lobe Data"].Value;
                                    DeviceConfiguration_Paste.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Focal Point Data"].Value = ObveVan.DALROTO.Views.Devices.DeviceControl.CopiedDeviceConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Focal Point Data"].Value;
                                    DeviceConfiguration_Paste.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Audience Data"].Value = ObveVan.DALROTO.Views.Devices.DeviceControl.CopiedDeviceConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Audience Data"].Value;
                                }
                            }

                            // The device is captured into a local variable before the delegate is
                            // created; the delegate still reads DeviceConfiguration_Paste itself
                            // when it runs.
                            Device device = DeviceConfiguration_Paste.Device;
                            ThreadManager.Instance.AddAction(delegate
                            {
                                // Rebuilds the beam steering objects from the attributes just
                                // copied, before anything is saved.
                                DeviceConfiguration_Paste.BeamSteeringManager.CreateObjects(false);
                                // Without a live device the configuration's own manager saves,
                                // either to the array or through Save.
                                if (null == device)
                                {
                                    if (true == DeviceConfiguration_Paste.ConfigurationType.Contains("Array"))
                                    {
                                        string[] returned_messages_array = DeviceConfiguration_Paste.BeamSteeringManager.SaveToArray();
                                        foreach (string str in returned_messages_array)
                                        {
                                            // The first message containing "Failed\r\n" shows one
                                            // dialog listing every message in reverse order, and
                                            // the break prevents further dialogs.
                                            if (true == str.Contains("Failed\r\n"))
                                            {
                                                MessageBox.Show(string.Join(Environment.NewLine, returned_messages_array.Reverse()) + Environment.NewLine + Environment.NewLine + "Please power cycle your device and try again.", "Beam Steer Failed! " + DeviceConfiguration_Paste.Name);
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        DeviceConfiguration_Paste.BeamSteeringManager.Save();
                                    }
                                }
                                else
                                {
                                    string returned_messages = "";
                                    // With a live device, the device's own manager saves to the
                                    // columns and any failure text is shown as it was returned.
                                    returned_messages = device.BeamSteeringManager.SaveToColumns();
                                    if (true == returned_messages.Contains("Failed\r\n"))
                                    {
                                        MessageBox.Show(returned_messages, "Beam Steer Failed! " + device.Name);
                                    }
                                }

                            }, false, ThreadPriority.Normal, "");
                        }
                    }
                    else
                    {
                        // Every other section is handled by searching the panel's visual tree for
                        // attribute controls.
                        ProcessDeviceAttributeControls(item);
                    }
                }
            }

            if (null != DeviceConfiguration_Paste.Device)
            {
                // Restores the flag set before the loop, once every checked section has been
                // processed.
                DeviceConfiguration_Paste.Device.UpdatingVariables = false;
            }

            (DeviceConfiguration_Paste.Attributes["SavingToDSP"] as DALROTOObject).RegistryObject.ObservableProperties["Value"].Value = false.ToString();
            (DeviceConfiguration_Paste.Attributes["SavingToDSP"] as DALROTOObject).RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
        }
        /// <summary>
        /// Walks the visual tree depth-first and processes each DeviceAttributeControl it finds,
        /// then its children too. Children come from VisualTreeHelper, so only elements already
        /// present in the visual tree are reached.
        /// </summary>
        private void ProcessDeviceAttributeControls(DependencyObject _parent_object)
        {
            if (null == _parent_object) return;

            if (_parent_object is DeviceAttributeControl)
            {
                DeviceAttributeControl deviceAttributeControl = (DeviceAttributeControl)_parent_object;

                // IsBeamSteeringReady is never copied.
                if (false == deviceAttributeControl.DeviceAttributeName.Equals("IsBeamSteeringReady"))
                {
                    // The source attribute is looked up by the control's attribute name in the
                    // copied configuration.
                    Device.Attribute attribute = DALROTO.Views.Devices.DeviceControl.CopiedDeviceConfiguration.Attributes[deviceAttributeControl.DeviceAttributeName];
                    // Null source values are skipped, so the target keeps its current value for
                    // that attribute.
                    if (null != attribute.Value)
                    {
                        //If the "Mute All" attribute differs from the one of the target configuration, toggle the mute accordingly
                        if (attribute.Name == "Mute All")
                        {
                            // When the mute states differ, a toggle message is sent based on the
                            // target's current state: for example, a target at "True" gets
                            // "Mute.All.Off".
                            if (attribute.Value != DeviceConfiguration_Paste.Attributes["Mute All"].Value)
                            {
                                bool isChecked = Convert.ToBoolean(DeviceConfiguration_Paste.Attributes["Mute All"].Value);
                                string muteMessage = "Mute.All." + (true == isChecked ? "Off" : "On");
                                // A live device receives the message; otherwise it goes to the
                                // configuration itself.
                                if (null != DeviceConfiguration_Paste.Device)
                                {
                                    DeviceConfiguration_Paste.Device.SendMessage(muteMessage, Device.Message.FormatType.Value);
                                }
                                else
                                {
                                    DeviceConfiguration_Paste.SendMessage(muteMessage, Device.Message.FormatType.Value);
                                }
                            }
                        }

                        // The value goes to the device's attribute when a device exists, but the
                        // change notification is always raised on the configuration's attribute.
                        if (null != DeviceConfiguration_Paste.Device)
                        {
                            (DeviceConfiguration_Paste.Device.Attributes[attribute.Name] as DALROTOObject).RegistryObject.ObservableProperties["Value"].Value = attribute.Value;
                        }
                        else
                        {
                            (DeviceConfiguration_Paste.Attributes[attribute.Name] as DALROTOObject).RegistryObject.ObservableProperties["Value"].Value = attribute.Value;
                        }
                        (DeviceConfiguration_Paste.Attributes[attribute.Name] as DALROTOObject).RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                    }
                }
            }

            // Recursion continues into the children even after a DeviceAttributeControl was
            // handled, so nested attribute controls are processed as well.
            int _childrenCount = VisualTreeHelper.GetChildrenCount(_parent_object);

            for (int _childrenCounterInt = 0; _childrenCounterInt < _childrenCount; _childrenCounterInt++)
            {
                DependencyObject _childObject = VisualTreeHelper.GetChild(_parent_object, _childrenCounterInt);

                ProcessDeviceAttributeControls(_childObject);
            }
        }




        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Pastes, then closes the hosting window.
            Paste();
            closeThis();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Closes without pasting.
            closeThis();
        }

        private void closeThis()
        {
            // Climbs the Parent chain to the nearest Window; the casts throw if any parent is not
            // a FrameworkElement.
            FrameworkElement parent = (FrameworkElement)this.Parent;
            while (parent != null && !(parent is Window))
                parent = (FrameworkElement)parent.Parent;

            // If no Window is found, nothing is closed.
            if (null != parent) (parent as Window).Close();
        }




    }
}

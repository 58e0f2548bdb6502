/*
 * Code-behind for a WPF user control that edits a device configuration's main and priority audio
 * inputs, its input pad and its AES mode. The DataContext is a RegistryObject whose Data is a
 * device Configuration. Every handler casts it that way and reads or writes named Attributes, then
 * raises OnPropertyChanged on the attribute's observable Value so bindings refresh. Each of the
 * two input lists hides the item chosen in the other, and their target-updated handlers rebind
 * SelectedString once items arrive. Pad and AES changes run as actions queued on ThreadManager,
 * hold SavingToDSP at True while they work, and block with Thread.Sleep while devices restart or
 * come back online.
 */
namespace ObveVan.DALROTO.Views.Devices.InputSource
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Threading;

    using ObveVan.DALROTO.Objects;
    using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;
    using Configuration = ObveVan.DALROTO.Objects.Device.Configuration;
    using ObveVan.DALROTO.ObjectsViewModel;

    using DALROTO.Modules.CirrusLogic.CobraNet;
    using DSPManager = ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DSPManager;
    using ObveVan.DALROTO.Views.Common;

    public partial class InputSourceView_Failover : UserControl
    {
        /// <summary>
        /// The CobraNet or Dante network source panel most recently placed in NWConfigContainer,
        /// rebuilt on each main-input target update that has items.
        /// </summary>
        private UserControl NWConfigControl;

        public InputSourceView_Failover()
        {
            // InitializeComponent is deferred to a Background-priority dispatcher callback, so
            // named elements such as inputBox are null until that callback runs.
            Dispatcher.BeginInvoke(
                DispatcherPriority.Background, new Action(
                () =>
                    {
                        // DataContext is sampled before the elements exist. If it was already set
                        // and inputBox is still empty afterwards, the list sizing is run by hand
                        // with a synthetic change event carrying the current DataContext.
                        bool should_initialize = DataContext != null;

                        InitializeComponent();

                        if (should_initialize && inputBox.Items.Count == 0)
                        {
                            UserControl_DataContextChanged(null, new DependencyPropertyChangedEventArgs(DataContextProperty, null, DataContext));
                        }
                    }));
        }
        /// <summary>
        /// Collapses, in the priority list, the item whose label text matches the newly chosen main
        /// input and shows all the others, so one input can't be picked as both main and priority.
        /// When the selection is only cleared, visibility is left unchanged.
        /// </summary>
        private void InputBox_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            if (args.AddedItems.Count > 0)
            {
                IOListItem inputBox = (IOListItem)args.AddedItems[0];

                foreach (IOListItem io in priorityInputBox.Items)
                {
                    io.Visibility = (inputBox.InputName.Content.ToString() != io.InputName.Content.ToString()) ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            // SelectionChanged is a bubbling routed event; marking it handled keeps it from
            // reaching selectors further up the tree.
            args.Handled = true;
        }

        private void PriorityInputBox_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            // Ducker bypass follows the priority attribute: True when its value is the text None,
            // otherwise False, stored as a string. It is updated before the added-item check, so
            // it is refreshed even when the selection is only cleared.
            bool ducker_bypass = (string)PriorityInputValue.GetValue(DeviceAttributeControl.ValueProperty) == "None";
            DuckerBypass.SetValue(DeviceAttributeControl.ValueProperty, ducker_bypass.ToString());

            if (args.AddedItems.Count > 0)
            {
                // Mirror of InputBox_SelectionChanged: the chosen priority input is collapsed in
                // the main list.
                IOListItem io_config = (IOListItem)args.AddedItems[0];

                foreach (IOListItem io in inputBox.Items)
                {
                    io.Visibility = (io_config.InputName.Content.ToString() != io.InputName.Content.ToString()) ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            args.Handled = true;
        }

        /// <summary>
        /// Maps the device's current clock or AES mode to an input family name, Analog or AES/EBU.
        /// Non-CobraNet devices, attribute values that match no case, and any exception (a missing
        /// attribute, unparsable firmware text, a null model) all end in N/A.
        /// </summary>
        private string modalInputToHide()
        {
            try
            {
                ObveVan.DALROTO.Objects.Device.Configuration data = (ObveVan.DALROTO.Objects.Device.Configuration)((RegistryObject)DataContext).Data;

                if (data.IsCobraNet)
                {
                    // Firmware text is parsed from its second character on, using invariant
                    // culture; for example v1.5 gives 1.5. Iconyx devices and empty firmware count
                    // as version 2.
                    double firmware_version = (!string.IsNullOrEmpty(data.FirmwareVersion) && !data.IsIconyx) ? double.Parse(data.FirmwareVersion.Substring(1), CultureInfo.InvariantCulture) : 2;
                    Device.Attribute model = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + data.Model + ".Amp"];
                    // When the full model has no entry, the lookup is retried with the model cut
                    // just after its first R; for example ABR12 is retried as ABR. With no R,
                    // IndexOf gives -1, so the retried key uses an empty model.
                    if (model == null)
                    {
                        model = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + data.Model.Substring(0, data.Model.IndexOf('R') + 1) + ".Amp"];
                    }

                    // Non-Iconyx devices whose amp value doesn't start with PM, or whose firmware
                    // is below 2, use Clock Mode: External maps to Analog and Internal to AES/EBU.
                    if (!data.IsIconyx && (!model.Value.StartsWith("PM") || firmware_version < 2))
                    {
                        if (data.Attributes["Clock Mode"].Value == "External")
                        {
                            return "Analog";
                        }
                        if (data.Attributes["Clock Mode"].Value == "Internal")
                        {
                            return "AES/EBU";
                        }
                    }
                    else
                    {
                        // The other devices use the AES Mode flag, but only when the amp is
                        // ICSquaredR, ICLiveR, or a PM with firmware 2 or later. The flag holds
                        // bool text: True maps to Analog and False to AES/EBU.
                        if (model.Value == "ICSquaredR" || model.Value == "ICLiveR" || (model.Value.StartsWith("PM") && firmware_version >= 2))
                        {
                            if (data.Attributes["AES Mode"].Value == true.ToString())
                            {
                                return "Analog";
                            }
                            if (data.Attributes["AES Mode"].Value == false.ToString())
                            {
                                return "AES/EBU";
                            }
                        }
                    }
                }
            }
            catch
            { }

            return "N/A";
        }

        /// <summary>
        /// Consumes the SourceUpdated notification raised when the main combo writes back to its
        /// attribute, so it stops here.
        /// </summary>
        private void OnMainInputSourceUpdated(object sender, DataTransferEventArgs args)
        {
            args.Handled = true;
        }

        private void OnMainInputTargetUpdated(object sender, DataTransferEventArgs args)
        {
            // Runs when the main combo's binding pushes new data to it. With items present, it
            // rebuilds the network panel: CobraNet is checked before Dante, and a device that is
            // neither leaves the container empty.
            ExtendedComboBox combobox = sender as ExtendedComboBox;

            if (combobox.Items.Count > 0)
            {
                NWConfigContainer.Children.Clear();

                if (((ObveVan.DALROTO.Objects.Device.Configuration)((RegistryObject)DataContext).Data).IsCobraNet)
                {
                    NWConfigControl = new CobraNetSourceView();
                    NWConfigControl.DataContext = DataContext;
                    // Each update with items replaces the panel, and the container is left empty
                    // when the list is empty.
                    NWConfigContainer.Children.Add(NWConfigControl);
                }
                else if (((ObveVan.DALROTO.Objects.Device.Configuration)((RegistryObject)DataContext).Data).IsDante)
                {
                    NWConfigControl = new DanteSourceView();
                    NWConfigControl.DataContext = DataContext;
                    NWConfigContainer.Children.Add(NWConfigControl);
                }

                string input_value = ((ObveVan.DALROTO.Objects.Device.Configuration)((RegistryObject)DataContext).Data).Attributes[MainInputValue.DeviceAttributeName].Value;

                ((ObveVan.DALROTO.Objects.Device.Configuration)((RegistryObject)DataContext).Data).Attributes[MainInputValue.DeviceAttributeName].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                // The binding is removed and the selection reset to -1 before rebinding. The new
                // binding then sets the selection from the attribute value, rather than keeping an
                // index picked against the old items.
                BindingOperations.ClearBinding(combobox, ExtendedComboBox.SelectedStringProperty);

                combobox.SelectedIndex = -1;

                Binding source_binding = new Binding("Value");
                source_binding.Source = MainInputValue;
                source_binding.Mode = BindingMode.TwoWay;
                // NotifyOnSourceUpdated makes the binding raise SourceUpdated when the combo
                // writes a choice back, which OnMainInputSourceUpdated then consumes.
                source_binding.NotifyOnSourceUpdated = true;

                combobox.SetBinding(ExtendedComboBox.SelectedStringProperty, source_binding);
            }
            else
            {
                NWConfigContainer.Children.Clear();
            }

            args.Handled = true;
        }

        private void OnPriorityInputSourceUpdated(object sender, DataTransferEventArgs args)
        {
            args.Handled = true;
        }

        private void OnPriorityInputTargetUpdated(object sender, DataTransferEventArgs args)
        {
            // Same refresh and rebinding as the main handler, applied to the priority combo and
            // PriorityInputValue. No network panel is involved, and an empty list changes nothing.
            ExtendedComboBox combobox = sender as ExtendedComboBox;

            if (combobox.Items.Count > 0)
            {
                string input_value = ((ObveVan.DALROTO.Objects.Device.Configuration)((RegistryObject)DataContext).Data).Attributes[PriorityInputValue.DeviceAttributeName].Value;

                ((ObveVan.DALROTO.Objects.Device.Configuration)((RegistryObject)DataContext).Data).Attributes[PriorityInputValue.DeviceAttributeName].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                BindingOperations.ClearBinding(combobox, ExtendedComboBox.SelectedStringProperty);

                combobox.SelectedIndex = -1;

                Binding source_binding = new Binding("Value");
                source_binding.Source = PriorityInputValue;
                source_binding.Mode = BindingMode.TwoWay;
                source_binding.NotifyOnSourceUpdated = true;

                combobox.SetBinding(ExtendedComboBox.SelectedStringProperty, source_binding);
            }

            args.Handled = true;
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only sizes the two lists; a DataContext that isn't a RegistryObject is ignored.
            if (e.NewValue is RegistryObject)
            {
                RegistryObject registry_object = e.NewValue as RegistryObject;
                Configuration data = registry_object.Data as Configuration;

                // A sample item with a ten-character label is measured to find how much extra
                // width one more item needs.
                IOListItem potential_new_object = new IOListItem("Ten letters");
                potential_new_object.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

                // Measuring with infinite space gives each element its natural size.
                inputBox.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                priorityInputBox.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));

                // Each list's width becomes its natural width plus the sample item's width plus
                // 10. For example, a list measuring 120 and an item measuring 70 give a Width of
                // 200.
                inputBox.Width = inputBox.DesiredSize.Width + potential_new_object.DesiredSize.Width + 10;
                priorityInputBox.Width = priorityInputBox.DesiredSize.Width + potential_new_object.DesiredSize.Width + 10;
            }
        }

        private void PadButton_Click(object sender, RoutedEventArgs e)
        {
            // The configuration is read here on the UI thread, because DataContext is a dependency
            // property that the queued action can't read from its own thread.
            ObveVan.DALROTO.Objects.Device.Configuration device_configuration = (ObveVan.DALROTO.Objects.Device.Configuration)((RegistryObject)DataContext).Data;

            ThreadManager.Instance.AddAction(
                new Action(
                    () =>
                        {
                            // SavingToDSP is True for the whole toggle and set back to False at
                            // its end.
                            device_configuration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                            device_configuration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                            // The current Input Pad value is the state being left; every local
                            // write stores its negation.
                            bool target_state = Convert.ToBoolean(device_configuration.Attributes["Input Pad"].Value);

                            // A group flips its own attribute and then handles each related
                            // configuration. A Virtual Device only flips its attribute. Any other
                            // configuration handles its own device. Configurations with no device
                            // are skipped.
                            if (device_configuration.ConfigurationType.Contains("Group"))
                            {
                                device_configuration.Attributes["Input Pad"].Value = (!target_state).ToString();
                                device_configuration.Attributes["Input Pad"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                                foreach (RegistryObject registry_object in device_configuration.RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device.Configuration)])
                                {
                                    Objects.Device device = (registry_object.Data as ObveVan.DALROTO.Objects.Device.Configuration).Device;

                                    if (device != null)
                                    {
                                        if (device.IsCobraNet && device.IsOnline)
                                        {
                                            // Toggle-format devices get Pad.Toggle. Others get an
                                            // explicit target: a pad that currently reads True is
                                            // sent Pad.Off, and otherwise Pad.On.
                                            string message = "Pad." + (device.MessageFormatType == Device.Message.FormatType.Toggle ? "Toggle" : (target_state ? "Off" : "On"));

                                            device.SendMessage(message, Device.Message.FormatType.Telnet);
                                        }
                                        else
                                        {
                                            (registry_object.Data as ObveVan.DALROTO.Objects.Device.Configuration).Attributes["Input Pad"].Value = (!target_state).ToString();
                                            (registry_object.Data as ObveVan.DALROTO.Objects.Device.Configuration).Attributes["Input Pad"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                                        }
                                    }
                                }
                            }
                            else if(device_configuration.ConfigurationType == "Virtual Device")
                            {
                                device_configuration.Attributes["Input Pad"].Value = (!target_state).ToString();
                                device_configuration.Attributes["Input Pad"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                            }
                            else
                            {
                                ObveVan.DALROTO.Objects.Device device = device_configuration.Device;

                                if (device != null)
                                {
                                    // Same rule as for group members: an online CobraNet device
                                    // gets a Telnet command, and any other device gets a local
                                    // flip.
                                    if (device.IsCobraNet && device.IsOnline)
                                    {
                                        string message = "Pad." + (device.MessageFormatType == Device.Message.FormatType.Toggle ? "Toggle" : (target_state ? "Off" : "On"));

                                        device.SendMessage(message, Device.Message.FormatType.Telnet);
                                    }
                                    else
                                    {
                                        device_configuration.Attributes["Input Pad"].Value = (!target_state).ToString();
                                        device_configuration.Attributes["Input Pad"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                                    }
                                }
                            }

                            device_configuration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                            device_configuration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                        }));
        }

        private void AESButton_Click(object sender, RoutedEventArgs e)
        {
            ObveVan.DALROTO.Objects.Device.Configuration deviceConfiguration = (ObveVan.DALROTO.Objects.Device.Configuration)((RegistryObject)DataContext).Data;

            // Only CobraNet configurations react. The amp model is looked up here, and the queued
            // action does nothing if no entry was found.
            if (deviceConfiguration.IsCobraNet)
            {
                Device.Attribute ampModel = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + deviceConfiguration.Model + ".Amp"];
                ThreadManager.Instance.AddAction(
                    new Action(
                        () =>
                            {
                                if (ampModel != null)
                                {
                                    // A group queues one ChangeAESMode per related configuration
                                    // and holds its own SavingToDSP at True for a fixed 5 seconds
                                    // after queueing them. A single device runs ChangeAESMode
                                    // directly inside the queued action.
                                    if (deviceConfiguration.ConfigurationType.Contains("Group"))
                                    {
                                        deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                                        deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                                        foreach (RegistryObject registry_object in deviceConfiguration.RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device.Configuration)])
                                        {
                                            ThreadManager.Instance.AddAction(
                                                new Action(
                                                    () =>
                                                        {
                                                            // foreach gives each iteration its own variable, so
                                                            // each queued lambda captures a different member.
                                                            Configuration device_configuration = registry_object.Data as Configuration;

                                                            ChangeAESMode(device_configuration);
                                                        }));
                                        }

                                        Thread.Sleep(5000);

                                        deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                                        deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                                    }
                                    else
                                    {
                                        ChangeAESMode(deviceConfiguration);
                                    }
                                }

                            }));
            }
        }

        /// <summary>
        /// Switches a device between AES and analog input, blocking the calling thread through
        /// device restarts, so it must not run on the UI thread. Afterwards it resets the main
        /// input to the first input of the new family, clears the priority input, saves to flash on
        /// non-Iconyx devices, and restarts DSP when the target is analog.
        /// </summary>
        private void ChangeAESMode(Configuration deviceConfiguration)
        {
            Device.Attribute ampModel = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + deviceConfiguration.Model + ".Amp"];

            deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
            deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

            double firmware_version = (!string.IsNullOrEmpty(deviceConfiguration.FirmwareVersion) && !deviceConfiguration.IsIconyx) ? double.Parse(deviceConfiguration.FirmwareVersion.Substring(1), CultureInfo.InvariantCulture) : 2;

            string messageString = "AESMode.";

            string clockMode = "";
            string mainInput = "None";

            // Stays true unless the switch to External clocking has already sent its command; it
            // gates the shared send-and-wait step further down.
            bool isClockMode = true;

            // Same device split as in modalInputToHide: the clock-mode path here, and the AES Mode
            // path in the else branch.
            if (!deviceConfiguration.IsIconyx && (!ampModel.Value.StartsWith("PM") || firmware_version < 2))
            {
                // Any value other than External switches to External, using AESMode.On and AES/EBU
                // 1. The command is sent at once, followed by a wait of 3 s, then until the device
                // is online, then 1 s more.
                if (deviceConfiguration.Attributes["Clock Mode"].Value != "External")
                {//switch clocking
                    messageString += "On";
                    clockMode = "External";
                    mainInput = "AES/EBU 1";

                    isClockMode = false;
                    //Clocking change reboots the device, so a Restart DSP is not necessary

                    deviceConfiguration.SendMessage(messageString, Device.Message.FormatType.Telnet);

                    Thread.Sleep(3000);//waiting for it to restart
                    while (!deviceConfiguration.IsOnline)
                    {
                        Thread.Sleep(100);
                    }

                    Thread.Sleep(1000);
                }
                else if (deviceConfiguration.Attributes["Clock Mode"].Value != "Internal")
                {//switch clocking
                    // Reached only when Clock Mode is External, which is never equal to Internal.
                    // The device switches back with AESMode.Off and Analog 1, and the command is
                    // sent in the shared step below.
                    messageString += "Off";
                    clockMode = "Internal";
                    mainInput = "Analog 1";
                }

                deviceConfiguration.Attributes["Clock Mode"].Value = clockMode;
                deviceConfiguration.Attributes["Clock Mode"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                // Sets the flash-writing flag True and then polls it at 100 ms for a False
                // reading. The loop sleeps at most 99 times, about 10 s, and continues either way.
                deviceConfiguration.Attributes["CobraNet Flash Writing"].Value = true.ToString();
                int attempts = 0;
                while ((Convert.ToBoolean(deviceConfiguration.Attributes["CobraNet Flash Writing"].Value)) && ++attempts < 100)
                {
                    Thread.Sleep(100);
                }
                // The stored AES Mode is derived from the command: AESMode.On contains On, while
                // AESMode.Off doesn't.
                deviceConfiguration.Attributes["AES Mode"].RegistryObject.ObservableProperties["Value"].Value = (messageString.Contains("On")).ToString();
                deviceConfiguration.Attributes["AES Mode"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
            }
            else
            {//we send AES mode command on devices that have 2 input lines for each protocol
                if (ampModel.Value == "ICSquaredR" || ampModel.Value == "ICLiveR" || (ampModel.Value.StartsWith("PM") && firmware_version >= 2))
                {
                    // A True flag sends Off and selects Analog 1; a False flag sends On and
                    // selects AES/EBU 1.
                    if (deviceConfiguration.Attributes["AES Mode"].Value == true.ToString())
                    {
                        messageString += "Off";
                        mainInput = "Analog 1";
                    }
                    else if (deviceConfiguration.Attributes["AES Mode"].Value == false.ToString())
                    {
                        messageString += "On";
                        mainInput = "AES/EBU 1";
                    }
                }

            }

            if (isClockMode)
            {
                // Sends the pending command, waits 8 s, then waits until the device is online, 1 s
                // more, and finally until its network error clears.
                deviceConfiguration.SendMessage(messageString, Device.Message.FormatType.Telnet);
                Thread.Sleep(8000);//waiting for network input to restart

                while (!deviceConfiguration.IsOnline)
                {
                    Thread.Sleep(100);
                }

                Thread.Sleep(1000);

                //AES mode change disconnects the network
                while (deviceConfiguration.IsNetworkError)
                {
                    Thread.Sleep(100);
                }
            }

            // The main input is reset to the first input of the new family and the priority input
            // cleared to None. Both changes are raised so the combos pick them up.
            deviceConfiguration.Attributes["Main Audio Input"].Value = mainInput;
            deviceConfiguration.Attributes["Priority Audio Input"].Value = "None";

            deviceConfiguration.Attributes["Main Audio Input"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
            deviceConfiguration.Attributes["Priority Audio Input"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

            if (!deviceConfiguration.IsIconyx)
            {
                ((DSPManager)deviceConfiguration.Device.DSPManager).SaveToFlash();

                // Only an analog target gets a Restart DSP, with a wait of 3 s and then until the
                // device is back online.
                if (mainInput.Contains("Analog"))
                {
                    deviceConfiguration.SendMessage("Restart DSP", Device.Message.FormatType.Telnet);
                    Thread.Sleep(3000);//waiting for it to restart

                    while (!deviceConfiguration.IsOnline)
                    {
                        Thread.Sleep(100);
                    }
                }
            }

            // Clears the flag set at the start of the method.
            deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
            deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
        }

        private void radiobuttonPriority_Checked(object sender, RoutedEventArgs e)
        {
            // In priority mode, Analog 1 in the main list is collapsed only while it is the
            // priority input; otherwise it is shown again after failover mode hid it.
            foreach (IOListItem io in inputBox.Items)
            {
                if (io.InputName.Content.ToString() == "Analog 1")
                {
                    io.Visibility = (string)PriorityInputValue.GetValue(DeviceAttributeControl.ValueProperty) == "Analog 1" ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }

        private void radiobuttonFailover_Checked(object sender, RoutedEventArgs e)
        {
            // Failover mode hides Analog 1 in the main list. Hidden, unlike Collapsed, keeps its
            // layout space. If Analog 1 is the main input, the main selection moves to AES/EBU 1.
            foreach (IOListItem io in inputBox.Items)
            {
                if (io.InputName.Content.ToString() == "Analog 1")
                {
                    io.Visibility = Visibility.Hidden;
                }

                if ((string)MainInputValue.GetValue(DeviceAttributeControl.ValueProperty) == "Analog 1")
                {
                    inputBox.SelectedString = "AES/EBU 1";
                }
            }
        }


    }
}

/*
 * Lets the user choose a device's main and priority audio inputs, hosts a network source sub-view,
 * and toggles the input pad and AES mode. All state comes from the DataContext, a RegistryObject
 * whose Data is a Configuration; attributes are read and written by name and each change is
 * followed by OnPropertyChanged so bindings refresh. The two selection handlers keep the two input
 * lists from offering the same input. The target-updated handlers rebuild the combo bindings once
 * items exist, and DataContextChanged sizes the lists and filters which inputs are visible. The
 * click handlers queue work on ThreadManager, wrapping it with SavingToDSP set to "True" and then
 * "False"; ChangeAESMode then blocks that worker with sleeps and polling.
 */
using ObveVan.DALROTO.Modules.CirrusLogic.CobraNet;
using DSPManager = ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DSPManager;
using ObveVan.DALROTO.Objects;
using static ObveVan.DALROTO.Objects.Device;
using ObveVan.DALROTO.ObjectsViewModel;
using ObveVan.DALROTO.Views.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using ObveVan.DALROTO.Framework;
using ObveVan.DALROTO.Framework.Networking;
using System.Windows.Threading;


namespace ObveVan.DALROTO.Views.Devices.InputSource
{
    /// <summary>
    /// Interaction logic for InputSourceView.xaml
    /// </summary>
    public partial class InputSourceView : UserControl
    {
        /// <summary>
        /// Holds the network source sub-view last placed in NWConfigContainer; it is replaced each
        /// time the main input combo's target updates with items present.
        /// </summary>
        UserControl NWConfigControl = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public InputSourceView()
        {
            
            // InitializeComponent is deferred to Background priority, so the named elements such
            // as inputBox do not exist until after the constructor has returned.
            Dispatcher.BeginInvoke(
                DispatcherPriority.Background, 
                (Action)(() => {
                    // Captured before InitializeComponent so it records whether a DataContext had
                    // already arrived before the named elements existed.
                    bool hasDataContext = (this.DataContext != null);
                    InitializeComponent();                    

                    // The DataContext handler reads inputBox and the other named elements, so a
                    // DataContext that was already set is handled by calling the handler directly
                    // here, with a null old value; a non-empty inputBox skips this.
                    if (hasDataContext && inputBox.Items.Count == 0)
                    {
                        UserControl_DataContextChanged(null, new DependencyPropertyChangedEventArgs(UserControl.DataContextProperty, null, this.DataContext));
                    }
                }));
        }

        private void InputBox_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            // Only a newly added item changes visibility; clearing the selection leaves both lists
            // as they are.
            if (args.AddedItems.Count > 0)
            {
                IOListItem newSelection = (IOListItem)args.AddedItems[0];

                foreach(IOListItem priObject in priorityInputBox.Items)
                {
                    // Matching is by the text of InputName. For example, choosing "Analog 1" in
                    // the main list collapses "Analog 1" in the priority list and makes every
                    // other priority item visible.
                    priObject.Visibility = (newSelection.InputName.Content.ToString() != priObject.InputName.Content.ToString()) ? Visibility.Visible : Visibility.Collapsed;
                }
            }

        }

        /// <summary>
        /// Mirrors InputBox_SelectionChanged: the main list hides the input chosen as priority, so
        /// the two lists never both offer the same name.
        /// </summary>
        private void PriorityInputBox_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            //Checkbox
            bool bypass = (string)PriorityInputValue.GetValue(DeviceAttributeControl.ValueProperty) == "None";
            // Runs before the AddedItems check, so the ducker bypass is refreshed on every change:
            // "True" when the priority value is "None", otherwise "False".
            DuckerBypass.SetValue(DeviceAttributeControl.ValueProperty, bypass.ToString());

            if (args.AddedItems.Count > 0)
            {
                IOListItem newSelection = (IOListItem)args.AddedItems[0];

                foreach (IOListItem mainObject in inputBox.Items)
                {
                    mainObject.Visibility = (newSelection.InputName.Content.ToString() != mainObject.InputName.Content.ToString()) ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Returns the input family that the device's current mode rules out: "Analog", "AES/EBU",
        /// or "N/A".
        /// </summary>
        private string modalInputToHide()
        {
            try
            {
                // Any failure in this block, such as a DataContext that is not a RegistryObject or
                // a missing attribute, is swallowed by the empty catch and ends in "N/A".
                var configuration = (this.DataContext as RegistryObject).Data as Configuration;

                if (configuration.IsCobraNet)
                {
                    // The first character of FirmwareVersion is dropped and the rest is parsed
                    // with the invariant culture, so "V2.1" gives 2.1. An empty version, or an
                    // IsIconyx device, counts as 2.0.
                    double fw = (!String.IsNullOrEmpty(configuration.FirmwareVersion) && !configuration.IsIconyx) ? double.Parse(configuration.FirmwareVersion.Substring(1), CultureInfo.InvariantCulture) : 2.0;

                    // If the full model has no amp entry, the lookup is retried with the model cut
                    // after its first 'R'. For example, "XR12" falls back to
                    // "Series.All.Model.Device.XR.Amp".
                    ObveVan.DALROTO.Objects.Device.Attribute attribute = (ObveVan.DALROTO.Objects.SystemDictionaries.DeviceModels.SystemDictionary)["Series.All.Model.Device." + configuration.Model + ".Amp"];
                    if (attribute == null)
                        attribute = (ObveVan.DALROTO.Objects.SystemDictionaries.DeviceModels.SystemDictionary)["Series.All.Model.Device." + configuration.Model.Substring(0, configuration.Model.IndexOf('R') + 1) + ".Amp"];

                    //Two slots device or second version
                    if (configuration.IsIconyx || (attribute.Value.StartsWith("PM") && fw >= 2.0))
                    {
                        // Within the two-slot branch, only these model values are handled; any
                        // other IsIconyx model falls through to "N/A".
                        if (attribute.Value == "ICSquaredR" || attribute.Value == "ICLiveR" || (attribute.Value.StartsWith("PM") && fw >= 2.0))
                        {
                            // AES Mode is stored as the text of a bool, "True" or "False". AES on
                            // hides "Analog", and AES off hides "AES/EBU".
                            if (configuration.Attributes["AES Mode"].Value == true.ToString())
                                return "Analog";
                            else if (configuration.Attributes["AES Mode"].Value == false.ToString())
                                return "AES/EBU";
                        }
                        //One slot device and (not second version or fiwmware lower than 2)
                    }
                    else
                    {
                        // Single-slot devices derive the mode from Clock Mode: "External" hides
                        // "Analog", and "Internal" hides "AES/EBU".
                        if (configuration.Attributes["Clock Mode"].Value == "External")
                        {
                            return "Analog";
                        }
                        else if (configuration.Attributes["Clock Mode"].Value == "Internal")
                        {
                            return "AES/EBU";
                        }
                    }
                }
            }
            catch { }

            // Reached for a device that is not IsCobraNet, for any attribute value that matches no
            // case, and after any exception.
            return "N/A";
        }

        private void OnMainInputSourceUpdated(object sender, DataTransferEventArgs args)
        {
        }

        private void OnMainInputTargetUpdated(object sender, DataTransferEventArgs args)
        {
            // Only ExtendedComboBox senders are expected; the sender is cast without a fallback.
            var combo = (sender as ExtendedComboBox);

            if (combo.Items.Count > 0)
            {
                // IsCobraNet is tested before IsDante, so a configuration with both flags gets the
                // CobraNet sub-view.
                if ((this.DataContext as RegistryObject).Data as Configuration != null && ((this.DataContext as RegistryObject).Data as Configuration).IsCobraNet)
                {
                    // The container is cleared before each add, so it holds at most one sub-view
                    // at a time.
                    NWConfigContainer.Children.Clear();
                    NWConfigControl = new CobraNetSourceView();
                    NWConfigControl.DataContext = this.DataContext;
                    NWConfigContainer.Children.Add(NWConfigControl);
                }
                else if ((this.DataContext as RegistryObject).Data as Configuration != null && ((this.DataContext as RegistryObject).Data as Configuration).IsDante)
                {
                    NWConfigContainer.Children.Clear();
                    NWConfigControl = new DanteSourceView();
                    NWConfigControl.DataContext = this.DataContext;
                    NWConfigContainer.Children.Add(NWConfigControl);
                }

                string currentValue = ((this.DataContext as RegistryObject).Data as Configuration).Attributes[MainInputValue.DeviceAttributeName].Value;
                ((this.DataContext as RegistryObject).Data as Configuration).Attributes[MainInputValue.DeviceAttributeName].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                // The binding is removed before SelectedIndex is reset. Otherwise the two-way
                // binding would push the cleared selection back into MainInputValue.
                BindingOperations.ClearBinding(combo, ExtendedComboBox.SelectedStringProperty);
                combo.SelectedIndex = -1;
                // The new binding reads MainInputValue's current Value against the refreshed item
                // list, which restores the selection.
                Binding binding = new Binding("Value") { Source = MainInputValue, Mode = BindingMode.TwoWay, NotifyOnSourceUpdated = true };
                combo.SetBinding(ExtendedComboBox.SelectedStringProperty, binding);
            }
            else
            {
                // With no items to choose from, the network sub-view is removed.
                NWConfigContainer.Children.Clear();
            }





        }

        private void OnPriorityInputSourceUpdated(object sender, DataTransferEventArgs args)
        {
        }

        private void OnPriorityInputTargetUpdated(object sender, DataTransferEventArgs args)
        {
            var combo = (sender as ExtendedComboBox);
            // Same rebinding sequence as the main combo, applied to PriorityInputValue. This combo
            // has no network sub-view to swap.
            if (combo.Items.Count > 0)
            {
                string currentValue = ((this.DataContext as RegistryObject).Data as Configuration).Attributes[PriorityInputValue.DeviceAttributeName].Value;
                ((this.DataContext as RegistryObject).Data as Configuration).Attributes[PriorityInputValue.DeviceAttributeName].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                BindingOperations.ClearBinding(combo, ExtendedComboBox.SelectedStringProperty);
                combo.SelectedIndex = -1;
                Binding binding = new Binding("Value") { Source = PriorityInputValue, Mode = BindingMode.TwoWay, NotifyOnSourceUpdated = true };
                combo.SetBinding(ExtendedComboBox.SelectedStringProperty, binding);
            }
            else
            {
            }



        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is RegistryObject)
            {
                RegistryObject regObj = (e.NewValue as RegistryObject);

                //Found the maximun width from items
                IOListItem dummy = new IOListItem("Ten letters");
                // Each list is measured without limits, then widened by the width of a sample item
                // labelled "Ten letters" plus 10. For example, a desired width of 80 with a sample
                // width of 60 gives 150.
                dummy.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                inputBox.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                priorityInputBox.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                inputBox.Width = inputBox.DesiredSize.Width + dummy.DesiredSize.Width + 10;
                priorityInputBox.Width = priorityInputBox.DesiredSize.Width + dummy.DesiredSize.Width + 10;
            }

            // This query is lazy. It yields online devices that are IsCobraNet, not IsIconyx,
            // whose Amplifier value contains "Auto Local", and that have a Clock Mode attribute.
            var AutoLocal = Framework.IO.NetworkMonitor.Instance.GetOnlineDevices().Where(d => d.Data.IsCobraNet && !d.Data.IsIconyx && d.Data.Attributes["Amplifier"].Value.Contains("Auto Local") && d.Data.Attributes.ContainsKey("Clock Mode"));

            // Filtering happens only when the IsCobraNet or IsDante control reads true and a
            // Configuration is present. The configuration must also be offline, or at least one
            // Auto Local device must be online; because of short-circuiting, AutoLocal is
            // enumerated only when the configuration is online.
            if ((IsCobraNet != null && Convert.ToBoolean(IsCobraNet.GetValue(ObservablePropertyControl.ValueProperty)) || (IsDante != null && Convert.ToBoolean(IsDante.GetValue(ObservablePropertyControl.ValueProperty)))) && (this.DataContext as RegistryObject).Data as Configuration != null && (!((this.DataContext as RegistryObject).Data as Configuration).IsOnline || AutoLocal.Count() > 0))
            {
                // Candidate names are the main list's item names, ordered by each item's Index.
                List<string> inputBoxUnwrappedValues = (from IOListItem i in inputBox.Items orderby i.Index select i.InputName.Content.ToString()).ToList();

                // The non-"Analog" names are filtered lazily from the list built above, before any
                // reassignment.
                var linkedDevicesInput = inputBoxUnwrappedValues.Where(name => !name.StartsWith("Analog"));
                // When any online device's Network is linked and this configuration's type does
                // not mention "Network", only non-"Analog" inputs are offered.
                if (Framework.IO.NetworkMonitor.Instance.GetOnlineDevices().Any(d => d.Data.Network != null && d.Data.Network.IsLinked) && !(((this.DataContext as RegistryObject).Data as Configuration).ConfigurationType.Contains("Network")))
                {
                    inputBoxUnwrappedValues = linkedDevicesInput.ToList();
                }

                // The current value is saved before items are collapsed. If it changes while
                // visibility is updated, the saved value is written back afterwards.
                string currentInput = ((this.DataContext as RegistryObject).Data as Configuration).Attributes["Main Audio Input"].Value;
                foreach (IOListItem item in inputBox.Items)
                {
                    item.Visibility = (inputBoxUnwrappedValues.Contains(item.InputName.Content.ToString())) ? Visibility.Visible : Visibility.Collapsed;
                }

                if (currentInput != ((this.DataContext as RegistryObject).Data as Configuration).Attributes["Main Audio Input"].Value)
                {
                    ((this.DataContext as RegistryObject).Data as Configuration).Attributes["Main Audio Input"].Value = currentInput;
                }

                // Candidate names for the priority list are also taken from inputBox. A priority
                // item therefore stays visible only when the main list has an item with the same
                // name.
                List<string> priorityInputBoxUnwrappedValues = (from IOListItem p in inputBox.Items orderby p.Index select p.InputName.Content.ToString()).ToList();

                if (Framework.IO.NetworkMonitor.Instance.GetOnlineDevices().Any(d => d.Data.Network != null && d.Data.Network.IsLinked) && !(((this.DataContext as RegistryObject).Data as Configuration).ConfigurationType.Contains("Network")))
                {
                    priorityInputBoxUnwrappedValues = linkedDevicesInput.ToList();
                }

                // Same save-and-restore of the current value as for the main input, applied to
                // Priority Audio Input.
                string priorityCurrentInput = ((this.DataContext as RegistryObject).Data as Configuration).Attributes["Priority Audio Input"].Value;
                foreach (IOListItem item in priorityInputBox.Items)
                {
                    item.Visibility = (priorityInputBoxUnwrappedValues.Contains(item.InputName.Content.ToString())) ? Visibility.Visible : Visibility.Collapsed;
                }

                if (priorityCurrentInput != ((this.DataContext as RegistryObject).Data as Configuration).Attributes["Priority Audio Input"].Value)
                {
                    ((this.DataContext as RegistryObject).Data as Configuration).Attributes["Priority Audio Input"].Value = priorityCurrentInput;
                }
            }
        }

        private void PadButton_Click(object sender, RoutedEventArgs e)
        {
            // The configuration is read on the UI thread and captured by the queued action, which
            // runs later through ThreadManager.
            var configuration = (this.DataContext as RegistryObject).Data as Configuration;

            ThreadManager.Instance.AddAction((Action)(() =>
                {
                    configuration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                    configuration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                    // The pad state is read once, before any flip. Both local flips and explicit
                    // On/Off messages are based on this value.
                    bool value = Convert.ToBoolean(configuration.Attributes["Input Pad"].Value);
                    // The branches are: a group (type contains "Group"), an exact "Virtual
                    // Device", and a single device.
                    if (configuration.ConfigurationType.Contains("Group"))
                    {
                        configuration.Attributes["Input Pad"].Value = (!value).ToString();
                        configuration.Attributes["Input Pad"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                        // A group's members are the RegistryObjects related to it under
                        // typeof(Configuration). Members with no Device are skipped.
                        var members = ((configuration as DALROTOObject).RelatedObjects[typeof(Configuration)] as System.Collections.ObjectModel.Collection<RegistryObject>);
                        foreach (RegistryObject regObj in members)
                        {
                            var device = (regObj.Data as Configuration).Device;

                            if (device != null)
                            {
                                if (device.IsCobraNet && device.IsOnline)
                                {
                                    // Devices using the toggle format get a toggle. Other devices
                                    // get an explicit state that is the opposite of the group's
                                    // value read before the flip.
                                    string message = "Pad." + ((device.MessageFormatType == Message.FormatType.Toggle) ? "Toggle" : ((value) ? "Off" : "On"));
                                    // On this path only a message is sent; the member's local
                                    // Input Pad attribute is left unchanged.
                                    device.SendMessage(message, Message.FormatType.Control);
                                }
                                else
                                {
                                    (regObj.Data as Configuration).Attributes["Input Pad"].Value = (!value).ToString();
                                    (regObj.Data as Configuration).Attributes["Input Pad"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                                }
                            }
                        }
                    }
                    else if (configuration.ConfigurationType == "Virtual Device")
                    {
                        // A virtual device has no hardware, so only the attribute is flipped.
                        configuration.Attributes["Input Pad"].Value = (!value).ToString();
                        configuration.Attributes["Input Pad"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                    }
                    else
                    {
                        var device = configuration.Device;
                        if (device != null)
                        {
                            if (device.IsCobraNet && device.IsOnline)
                            {
                                // For example, with the pad on ("True") a non-toggle device gets
                                // "Pad.Off", while a toggle-format device gets "Pad.Toggle"
                                // whatever the state.
                                string message = "Pad." + ((device.MessageFormatType == Message.FormatType.Toggle) ? "Toggle" : ((value) ? "Off" : "On"));
                                device.SendMessage(message, Message.FormatType.Control);
                            }
                            else
                            {
                                configuration.Attributes["Input Pad"].Value = (!value).ToString();
                                configuration.Attributes["Input Pad"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                            }
                        }
                    }


                    // The SavingToDSP flag is cleared only after every branch has sent its
                    // messages or flipped its attributes.
                    configuration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                    configuration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                }), false, ThreadPriority.Normal, String.Empty);
        }

        private void AESButton_Click(object sender, RoutedEventArgs e)
        {
            //Sólo para Cobranet
            var deviceConfiguration = (this.DataContext as RegistryObject).Data as Configuration;

            // AES mode changes apply only to IsCobraNet configurations; other devices ignore the
            // click.
            if (deviceConfiguration.IsCobraNet)
            {
                // Unlike modalInputToHide, there is no fallback to the 'R' prefix here; a null
                // model makes the queued action do nothing.
                var ampModel = (ObveVan.DALROTO.Objects.SystemDictionaries.DeviceModels.SystemDictionary)["Series.All.Model.Device." + deviceConfiguration.Model + ".Amp"];

                ThreadManager.Instance.AddAction((Action)(() =>
                    {
                        if (ampModel != null)
                        {
                            if (deviceConfiguration.ConfigurationType.Contains("Group"))
                            {
                                deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                                deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                                var members = ((deviceConfiguration as DALROTOObject).RelatedObjects[typeof(Configuration)] as System.Collections.ObjectModel.Collection<RegistryObject>);
                                foreach (RegistryObject registry_object in members)
                                {
                                    // Each member gets its own queued action. The foreach variable
                                    // is fresh on each iteration, so each lambda captures its own
                                    // member.
                                    ThreadManager.Instance.AddAction((Action)(() => ChangeAESMode(registry_object.Data as Configuration)), false, ThreadPriority.Normal, String.Empty);
                                }

                                // The group flag is held for a fixed 5 seconds and then cleared.
                                // It is not tied to the completion of the member actions queued
                                // above.
                                Thread.Sleep(5000);

                                deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                                deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                            }
                            else
                            {
                                // A single device is handled inline on the current ThreadManager
                                // action.
                                ChangeAESMode(deviceConfiguration);
                            }
                        }
                    }), false, ThreadPriority.Normal, String.Empty);
            }
        }

        private void ChangeAESMode(Configuration deviceConfiguration)
        {
            //Sólo para Cobranet
            var ampModel = (ObveVan.DALROTO.Objects.SystemDictionaries.DeviceModels.SystemDictionary)["Series.All.Model.Device." + deviceConfiguration.Model + ".Amp"];

            deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
            deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

            // Same firmware rule as modalInputToHide: drop the first character and parse the rest,
            // or use 2.0 for an empty version or an IsIconyx device.
            double fw = (!String.IsNullOrEmpty(deviceConfiguration.FirmwareVersion) && !deviceConfiguration.IsIconyx) ? double.Parse(deviceConfiguration.FirmwareVersion.Substring(1), CultureInfo.InvariantCulture) : 2.0;

            // These are the defaults. The message gets an "On" or "Off" suffix, changeClock stays
            // empty unless the one-slot path sets it, and reiniClockSource true means the message
            // is sent in the common block further down.
            string message = "AESMode.";
            string changeClock = "";
            string inputSource = "None";
            bool reiniClockSource = true; 

            //Two slots device or second version
            if (deviceConfiguration.IsIconyx || (ampModel.Value.StartsWith("PM") && fw >= 2.0))
            {
                // AES Mode "True" builds "AESMode.Off" with input "Analog 1"; "False" builds
                // "AESMode.On" with input "AES/EBU 1".
                if (ampModel.Value == "ICSquaredR" || ampModel.Value == "ICLiveR" || (ampModel.Value.StartsWith("PM") && fw >= 2.0))
                {
                    if (deviceConfiguration.Attributes["AES Mode"].Value == true.ToString())
                    {
                        message += "Off";
                        inputSource = "Analog 1";
                    }
                    else if (deviceConfiguration.Attributes["AES Mode"].Value == false.ToString())
                    {
                        message += "On";
                        inputSource = "AES/EBU 1";
                    }
                }

             //One slot device and (not second version or fiwmware lower than 2)
            }
            else
            {
                // Switching to AES on a one-slot device sends "AESMode.On" immediately, waits 3 s,
                // polls every 100 ms until the device is online, then waits 1 s more.
                // reiniClockSource is set false so the message is not sent again below.
                if (deviceConfiguration.Attributes["Clock Mode"].Value != "External")
                {
                    message += "On";
                    changeClock = "External";
                    inputSource = "AES/EBU 1";
                    reiniClockSource = false;
                    deviceConfiguration.SendMessage(message, Message.FormatType.Control);
                     Thread.Sleep(3000);
                    while (!deviceConfiguration.IsOnline)
                        Thread.Sleep(100);
               
                    Thread.Sleep(1000);
                }
                else if (deviceConfiguration.Attributes["Clock Mode"].Value != "Internal")
                {
                    message += "Off";
                    changeClock = "Internal";
                    inputSource = "Analog 1";
                }

                deviceConfiguration.Attributes["Clock Mode"].Value = changeClock;
                deviceConfiguration.Attributes["Clock Mode"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                // The flag is raised and then polled every 100 ms until it reads false. The
                // counter reaches 100 on its 100th test, so there are at most 99 sleeps, about 9.9
                // s.
                deviceConfiguration.Attributes["CobraNet Flash Writing"].Value = true.ToString();
                int i = 0;
                while (Convert.ToBoolean(deviceConfiguration.Attributes["CobraNet Flash Writing"].Value) && ((i = i + 1) < 100))
                {
                    Thread.Sleep(100);
                }

                // Ordinal Contains makes "AESMode.On" store "True". "AESMode.Off" stores "False",
                // because it has no capital "On".
                deviceConfiguration.Attributes["AES Mode"].RegistryObject.ObservableProperties["Value"].Value = message.Contains("On").ToString();
                deviceConfiguration.Attributes["AES Mode"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
            }

            if (reiniClockSource)
            {
                // After sending, the method waits 8 s, polls until the device is online, waits 1
                // s, and then waits until IsNetworkError clears.
                deviceConfiguration.SendMessage(message, Message.FormatType.Control);
                Thread.Sleep(8000);
                while (!deviceConfiguration.IsOnline)
                    Thread.Sleep(100);
                Thread.Sleep(1000);

                //Check for NetworkError, waiting for timeout
                while (deviceConfiguration.IsNetworkError)
                    Thread.Sleep(100);
            }

            // Changing the AES mode always resets the main input to the new family's first input
            // and sets the priority input to "None".
            deviceConfiguration.Attributes["Main Audio Input"].Value = inputSource;
            deviceConfiguration.Attributes["Priority Audio Input"].Value = "None";

            deviceConfiguration.Attributes["Main Audio Input"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
            deviceConfiguration.Attributes["Priority Audio Input"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

            //Three slot device
            if (!deviceConfiguration.IsIconyx)
            {
                ((DSPManager)deviceConfiguration.Device.DSPManager).SaveToFlash();

                // Every device that is not IsIconyx is saved to flash. Only a switch to an Analog
                // input also sends "Restart DSP", then waits 3 s and polls until the device is
                // back online.
                if (inputSource.Contains("Analog"))
                {
                    deviceConfiguration.SendMessage("Restart DSP", Message.FormatType.Control);
                    Thread.Sleep(3000);
                    while (!deviceConfiguration.IsOnline)
                        Thread.Sleep(100);
                }
            }

            // The flag is cleared on this configuration only. For group members, the group's own
            // flag is handled in AESButton_Click.
            deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
            deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
        }
    }
}

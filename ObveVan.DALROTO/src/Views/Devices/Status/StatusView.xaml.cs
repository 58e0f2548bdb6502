/*
 * Handles the status view's buttons for a device configuration taken from the DataContext's
 * RegistryObject. Save writes DSP settings for one device, or for each member device when the
 * configuration is a group, queuing each flash save on ThreadManager; for groups it also queues a
 * poll that waits for the group's SavingToDSP flag to clear. The open coil test packs a frequency
 * into three bytes and sends it with a start message under a lock. The seven-segment button
 * toggles the display by message or by a local write. Loading binds the temperature tooltip once.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using static ObveVan.DALROTO.Objects.Device;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.ObjectModel.Settings;
using static ObveVan.DALROTO.Objects.Device.Message;
using ObveVan.DALROTO.Modules.CirrusLogic.CobraNet;
using DSPManager = ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DSPManager;

namespace ObveVan.DALROTO.Views.Devices.Status
{
    /// <summary>
    /// Interaction logic for StatusView.xaml
    /// </summary>
    public partial class StatusView : UserControl
    {
        public StatusView()
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(()=>
                {
                    InitializeComponent();                    
                }));
        }


        #region Events

        public void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                Configuration device_configuration = (DataContext as DALROTO.Objects.RegistryObject).Data as Configuration;
                // The audio test is switched back to main audio before any save starts, and the
                // explicit OnPropertyChanged lets bound views see the new value.
                device_configuration.Attributes["Audio Test Select"].Value = "Main Audio";
                device_configuration.Attributes["Audio Test Select"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                if (device_configuration.ConfigurationType.Contains("Group"))
                {
                    // This group flag marks a save in progress, and waitForSave polls it until it
                    // no longer reads "True" (bool.ToString()).
                    device_configuration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();

                    // Async
                    foreach (RegistryObject reg_obj in device_configuration.RelatedObjects[typeof(Configuration)])
                    {
                        // Members without a Device are skipped. Each save is queued rather than
                        // run here, so the loop returns quickly.
                        if((reg_obj.Data as Configuration).Device != null)
                        {
                            saveDeviceDSP((reg_obj.Data as Configuration).Device);
                        }
                    }

                    waitForSave(device_configuration);
                }
                else
                {
                    saveDeviceDSP(device_configuration.Device);
                }
            }
        }


        /// <summary>
        /// Queues a background poll that checks the group's SavingToDSP attribute every 100 ms.
        /// Once it stops equalling "True", the poll raises a change notification so bound controls
        /// refresh. Nothing in this method clears the flag itself.
        /// </summary>
        private void waitForSave(Configuration device_configuration)
        {
            ThreadManager.Instance.AddAction(new Action(()=>
                {
                    while (device_configuration.Attributes["SavingToDSP"].Value == true.ToString()) Thread.Sleep(100);
                    device_configuration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                }));
        }

        private void saveDeviceDSP(ObveVan.DALROTO.Objects.Device device)
        {
            // Only CobraNet devices that are not Iconyx are saved; for any other device the method
            // does nothing.
            if (!device.IsIconyx && device.IsCobraNet)
            {
                ThreadManager.Instance.AddAction(new Action(()=>
                {
                    (device.DSPManager as DSPManager).SaveToFlash();
                    
                    // Report an error if the save wasn't performed.
                    if(device.Attributes["SaveToDSP"].Value == true.ToString())
                    {
                        // The message box is marshalled through this control's Dispatcher because
                        // the check runs inside the queued action.
                        this.Dispatcher.BeginInvoke(new Action(()=>
                            {
                                MessageBox.Show("Save to DSP failed. Please check network or firewall settings and try again.");
                            }));
                    }
                }));
            }
        }


        private void ocTestButton_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                Configuration config = (DataContext as RegistryObject).Data as Configuration;
                Device device = config.Device;
                if (device == null) return;
                
                // The open coil test runs only for Iconyx devices; for any other device the click
                // does nothing.
                if (device.IsIconyx)
                {
                    if (device.IsMini)
                    {
                        if (MessageBox.Show("In order to perform the open coil test, any audio passing through the device will be temporarily muted. Although the test is quick, you may not want to perform an open coil check during important playback. Proceed with test?", "", MessageBoxButton.YesNo) == MessageBoxResult.No)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // Non-mini units warn when the current preset value does not end in "0" or
                        // the display-dots attribute is anything other than "False".
                        if (!device.Attributes["Current Preset"].Value.EndsWith("0") || device.Attributes["7-Segment Display Dots.On"].Value != false.ToString())
                        {
                            if (MessageBox.Show("Beam steering and/or EQ may affect Open Coil test results. It is recommended to only test with 'Preset 0' loaded first. Proceed anyway?", "", MessageBoxButton.YesNo) == MessageBoxResult.No)
                            {
                                return;
                            }
                        }
                    }


                    // The low radio button selects 200 and the high one selects 3000; the clamp
                    // keeps any value within 20 to 20000.
                    float frequency_value = 200;
                    if (ocTestHighRadioButton.IsChecked.Value)
                    {
                        frequency_value = 3000;
                    }
                    frequency_value = Math.Max(20, frequency_value);
                    frequency_value = Math.Min(20000, frequency_value);

                    // Scales the frequency and packs the low 24 bits big-endian. For 200,
                    // 174763*200/1000 = 34952.6 rounds to 34953 = 0x8889, giving bytes 00 88 89.
                    // For 3000 the value is 524289 = 0x080001, giving bytes 08 00 01.
                    int intValue = (int)Math.Round(174763 * frequency_value / 1000.0);
                    byte[] bytes = new byte[] { (byte)((intValue & 0xFF0000) >> 16), (byte)((intValue & 0xFF00) >> 8), (byte)(intValue & 0xFF) };

                    // Holding this lock keeps the column index, the frequency and the start
                    // message together against any other code that locks the same registry object.
                    lock (device.Attributes["Microcontroller.Beamsteering Data"].RegistryObject)
                    {
                        // The selected column index is written as two uppercase hex digits; for
                        // example, index 10 becomes "0A".
                        device.Attributes["Column Index"].Value = ColumnSelectBox.SelectedIndex.ToString("X2");
                        device.Attributes["Open Coil Test Frequency"].ValueBytes = bytes;
                        device.SendMessage("Start Open Coil Test", Message.FormatType.String);
                    }
                }
            }
        }


        private void SevenSegButton_Click(object sender, RoutedEventArgs e)
        {
            Configuration config = (DataContext as RegistryObject).Data as Configuration;
            // flag holds the current state, and every branch below writes or requests its
            // opposite.
            bool flag = Convert.ToBoolean(config.Attributes["7-Segment Display.On"].Value);

            if (config.ConfigurationType.Contains("Group"))
            {
                config.Attributes["7-Segment Display.On"].Value = (!flag).ToString();
                config.Attributes["7-Segment Display.On"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                foreach (RegistryObject reg_obj in config.RelatedObjects[typeof(Configuration)])
                {
                    Device device = (reg_obj.Data as Configuration).Device;
                    if (device != null)
                    {
                        // Online CobraNet devices are asked by message to switch ("Off" when
                        // currently on), and their attribute is not written here. Offline or
                        // non-CobraNet members are flipped locally with a change notification.
                        if (device.IsCobraNet && device.IsOnline)
                        {
                            device.SendMessage("7-Segment Display." + (flag ? "Off" : "On"));
                        }
                        else
                        {
                            (reg_obj.Data as Configuration).Attributes["7-Segment Display.On"].Value = (!flag).ToString();
                            (reg_obj.Data as Configuration).Attributes["7-Segment Display.On"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                        }
                    }
                }
            }
            else if (config.ConfigurationType == "Virtual Device")
            {
                // A virtual device configuration only flips its stored attribute.
                config.Attributes["7-Segment Display.On"].Value = (!flag).ToString();
                config.Attributes["7-Segment Display.On"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
            }
            else
            {
                Device device = config.Device;
                // A single configuration with no Device is left unchanged.
                if (device != null)
                {
                    if (device.IsCobraNet && device.IsOnline)
                    {
                        device.SendMessage("7-Segment Display." + (flag ? "Off" : "On"));
                    }
                    else
                    {
                        config.Attributes["7-Segment Display.On"].Value = (!flag).ToString();
                        config.Attributes["7-Segment Display.On"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                    }
                }
            }
        }

        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Binding binding = new Binding("Value");
            // The source is chosen once, from the metric setting at load time; a later change to
            // that setting does not rebind the tooltip.
            binding.Source = GeneralSettingsManager.Instance.Metric ? TemperatureSummaryC : TemperatureSummaryF;
            temperatureEllipse.SetBinding(Ellipse.ToolTipProperty, binding);

            // Defaults the open coil test to the low, 200, frequency.
            ocTestLowRadioButton.IsChecked = true;
        }

    }
}

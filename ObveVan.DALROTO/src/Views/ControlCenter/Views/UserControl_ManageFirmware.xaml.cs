/*
 * Lets a user choose firmware files from local folders and flash them onto the device in the
 * DataContext, which is expected to be a RegistryObject whose Data is a Device.Configuration. The
 * folder properties map each device type (CobraNet, Dante, IEEE 1722.1) to its own folder setting
 * in GeneralSettingsManager. When the DataContext changes, a background action waits for the
 * device and its managers, trims or relabels the tabs, and starts a check of the current DSP
 * firmware. Visibility, checkbox and selection handlers fill the list boxes with file names from
 * those folders. The update buttons queue work on ThreadManager, which reports progress and
 * completion through device attribute values.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ObveVan.DALROTO.ObjectModel.Settings;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.ObjectsViewModel;
using ObveVan.DALROTO.Modules.CirrusLogic.CobraNet;
using ObveVan.DALROTO.Modules.Dante;
using Device = ObveVan.DALROTO.Objects.Device;
using DSPManager = ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DSPManager;

namespace ObveVan.DALROTO.Views.ControlCenter.Views
{
    /// <summary>
    /// Interaction logic for UserControl_ManageFirmware.xaml
    /// </summary>

    public partial class UserControl_ManageFirmware : UserControl
    {
        /// <summary>
        /// Subscribes to DataContextChanged so that tab setup and the firmware check run each time
        /// a device configuration is assigned.
        /// </summary>
        public UserControl_ManageFirmware()
        {
            InitializeComponent();
            this.DataContextChanged += UserControl_ManageFirmware_DataContextChanged;
        }
        /// <summary>
        /// Micro firmware folder for the current device. IEEE 1722.1 and Dante devices share one
        /// setting and CobraNet uses another. Any other device reads as an empty string and ignores
        /// writes. The checks run in order, so a device flagged both Dante and CobraNet gets the
        /// IEEE setting.
        /// </summary>
        string microFolder
        {
            get
            {
                var d = (DataContext as RegistryObject).Data as Device.Configuration;
                Device device = d.Device;
                if (device.IsIEEE_1722_1 || device.IsDante)
                {
                    return GeneralSettingsManager.Instance.IEEE17221MicroFolder;
                }
                else if (device.IsCobraNet)
                {
                    return GeneralSettingsManager.Instance.CNMicroFolder;
                }
                return "";
            }
            set
            {
                var d = (DataContext as RegistryObject).Data as Device.Configuration;
                Device device = d.Device;
                if (device.IsIEEE_1722_1 || device.IsDante)
                {
                    GeneralSettingsManager.Instance.IEEE17221MicroFolder = value;
                }
                else if (device.IsCobraNet)
                {
                    GeneralSettingsManager.Instance.CNMicroFolder = value;
                }
            }
        }
        /// <summary>
        /// DSP firmware folder. Reads check CobraNet first, but writes check Dante first. For
        /// CobraNet the setter also pushes the path into the CobraNet DSPManager, so its version
        /// listings use the new folder.
        /// </summary>
        string dspFolder
        {
            get
            {
                var d = (DataContext as RegistryObject).Data as Device.Configuration;
                Device device = d.Device;
                if (device.IsCobraNet)
                {
                    return GeneralSettingsManager.Instance.CNDSPFolder;
                }
                else if (device.IsDante)
                {
                    return GeneralSettingsManager.Instance.DanteDSPFolder;
                }
                return "";
            }
            set
            {
                var d = (DataContext as RegistryObject).Data as Device.Configuration;
                Device device = d.Device;
                if (device.IsDante)
                {
                    GeneralSettingsManager.Instance.DanteDSPFolder = value;
                }
                else if (device.IsCobraNet)
                {
                    GeneralSettingsManager.Instance.CNDSPFolder = value;
                    ((DSPManager)device.DSPManager).DSPFolder = value;
                }
            }
        }
        /// <summary>
        /// Dante .dnt firmware folder: a single setting whatever the device type.
        /// </summary>
        string dntFolder
        {
            get
            {
                return GeneralSettingsManager.Instance.DanteDntFolder;
            }
            set
            {
                GeneralSettingsManager.Instance.DanteDntFolder = value;
            }
        }
        /// <summary>
        /// Contexts that are not a RegistryObject are ignored. The work runs as a ThreadManager
        /// action because it polls until Device, DSPManager and DeviceMessageManager are set, so UI
        /// changes go back through Dispatcher.Invoke.
        /// </summary>
        void UserControl_ManageFirmware_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!(DataContext is RegistryObject)) return;
            var data = (DataContext as RegistryObject).Data;
            var device_configuration = data as Device.Configuration;
            ThreadManager.Instance.AddAction(() =>
            {
                // Polls every 100 ms with no limit, so the action waits as long as the
                // configuration has no Device.
                while (device_configuration.Device == null)
                {
                    Thread.Sleep(100);
                }
                Device device = device_configuration.Device;
                // IEEE 1722.1 devices keep only the micro tab. Dante reuses the DSP tab for input
                // DSP firmware and rebinds its version text to InputDSPVersion. All other devices
                // just lose the Dante tab.
                if (device.IsIEEE_1722_1)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        MainTabControl.Items.Remove(DSPTabItem);
                        MainTabControl.Items.Remove(DntTabItem);
                        MicroTabItem.IsSelected = true;
                    }));
                    
                }
                else if (device.IsDante)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        DSPTabItemHeader.Text = "Input DSP Fw";
                        Binding b = new Binding("Value");
                        b.Source = InputDSPVersion;
                        BindingOperations.ClearBinding(DSPVersionBlock, TextBlock.TextProperty);
                        BindingOperations.SetBinding(DSPVersionBlock, TextBlock.TextProperty, b);
                    }));
                }
                else
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        MainTabControl.Items.Remove(DntTabItem);
                    }));
                }
                while (device.DSPManager == null)
                {
                    Thread.Sleep(10);
                }
                // Gives the CobraNet DSP manager the stored folder before the firmware check
                // below, so it looks in the configured place.
                if (device.IsCobraNet)
                {
                    ((DSPManager)device.DSPManager).DSPFolder = GeneralSettingsManager.Instance.CNDSPFolder;
                }
                // Sets the micro job flag to done, so the attribute starts out in a finished state
                // before any update is run.
                device.Attributes["Micro Firmware Done"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                // Delays the firmware check until the message manager exists as well.
                while (device.DeviceMessageManager == null)
                {
                    Thread.Sleep(10);
                }
                device.DSPManager.CheckCurrentFirmware();
            }, false, ThreadPriority.Normal);
        }
        
        /// <summary>
        /// Starts a DSP firmware update. The list box selection is read here on the UI thread,
        /// because WPF controls cannot be read from the worker thread, and it is passed through
        /// even when it is null.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is RegistryObject)) return;
            var data = (DataContext as RegistryObject).Data;
            var device_configuration = data as Device.Configuration;
            Device device = device_configuration.Device;
            device.DSPManager.SelectedFirmwareVersion = list_box_DSPFirmwareVersions.SelectedItem;
            ThreadManager.Instance.AddAction(() =>
            {
                try
                {
                    device.DSPManager.UpdateFirmware();
                }
                catch (Exception exception)
                {
                    device.Attributes["DSP Firmware Job Done"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                    MessageBox.Show("Error updating DSP Firmware:" + Environment.NewLine + Environment.NewLine + exception.Message);
                }
            }, false, ThreadPriority.Normal);
        }

        /// <summary>
        /// When the DSP panel becomes visible, this brings the manager's folder in line with the
        /// stored setting and reloads the version list. The handler reads the sender's Visibility
        /// rather than the event args, which lets dspBrowseButton_Click call it with empty args.
        /// </summary>
        private void StackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((sender as UIElement).Visibility == Visibility.Visible)
            {
                var data = (DataContext as RegistryObject).Data;
                var device_configuration = data as Device.Configuration;
                Device device = device_configuration.Device;
                while (device.DSPManager == null)
                {
                    Thread.Sleep(10);
                }
                if (device.IsCobraNet)
                {
                    // The folder is assigned only when it differs. The Dante branch casts the
                    // manager to DeviceAttributeManager instead of the CobraNet type.
                    if (((DSPManager)device.DSPManager).DSPFolder != dspFolder)
                    {
                        ((DSPManager)device.DSPManager).DSPFolder = dspFolder;
                    }
                }
                else if (device.IsDante)
                {
                    if (((DeviceAttributeManager)device.DSPManager).DSPFolder != dspFolder)
                    {
                        ((DeviceAttributeManager)device.DSPManager).DSPFolder = dspFolder;
                    }
                }
                // The Show All checkbox picks between every known version and only the compatible
                // ones.
                if (check_box_ShowAllVersions.IsChecked == true)
                {
                    list_box_DSPFirmwareVersions.ItemsSource = device.DSPManager.GetFirmwareVersions_All();
                }
                else
                {
                    list_box_DSPFirmwareVersions.ItemsSource = device.DSPManager.GetFirmwareVersions_Compatible();
                }
                // Clears the selection so nothing is preselected here, whereas the checkbox
                // handlers below select the first entry.
                if (list_box_DSPFirmwareVersions.Items.Count > 0)
                {
                    list_box_DSPFirmwareVersions.SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Switching to all versions reloads the list and selects the first entry, if there is one.
        /// </summary>
        private void check_box_ShowAllVersions_Checked(object sender, RoutedEventArgs e)
        {
            Device device = ((DataContext as RegistryObject).Data as Device.Configuration).Device;
            list_box_DSPFirmwareVersions.ItemsSource = device.DSPManager.GetFirmwareVersions_All();
            if (list_box_DSPFirmwareVersions.Items.Count > 0)
            {
                list_box_DSPFirmwareVersions.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Switching back to compatible versions reloads the list and selects the first entry, if
        /// there is one.
        /// </summary>
        private void check_box_ShowAllVersions_Unchecked(object sender, RoutedEventArgs e)
        {
            Device device = ((DataContext as RegistryObject).Data as Device.Configuration).Device;
            list_box_DSPFirmwareVersions.ItemsSource = device.DSPManager.GetFirmwareVersions_Compatible();
            if (list_box_DSPFirmwareVersions.Items.Count > 0)
            {
                list_box_DSPFirmwareVersions.SelectedIndex = 0;
            }
        }
        
        /// <summary>
        /// Flashes the selected micro firmware file. It does nothing without a RegistryObject
        /// context or a selected file. The percent is reset to "0.0" on the UI thread before the
        /// work is queued.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is RegistryObject) || list_box_MicroFirmwareVersions.SelectedItem == null) return;
            Device device = ((DataContext as RegistryObject).Data as Device.Configuration).Device;
            device.Attributes["Micro Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = "0.0";
            string hex_file_name = microFolder + "\\" + list_box_MicroFirmwareVersions.SelectedItem;
            // Column index as two digits: index 3 gives "03", and no selection (index -1) gives
            // "-01".
            string slaveValue = ColumnSelectBox.SelectedIndex.ToString("D2");
            ThreadManager.Instance.AddAction(() =>
            {
                // Relates a new FirmwareManager on each run. Then it marks the column, flags
                // InBeamsteering and clears the done flag until the end of the action.
                device.RelateObject(new Device.FirmwareManager());
                device.Attributes["Column Index"].Value = slaveValue;
                device.Attributes["InBeamsteering"].Value = true.ToString();
                device.Attributes["Micro Firmware Done"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                bool resetConnections = false;
                // While the device is busy, the percent is held at "-1" and polled every 100 ms.
                // It returns to "0.0" once the device is free.
                if (device.IsBusy)
                {
                    device.Attributes["Micro Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = "-1";
                    while (device.IsBusy)
                    {
                        Thread.Sleep(100);
                    }
                    device.Attributes["Micro Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = "0.0";
                }
                // Locks the lobe data registry object so that other code locking the same object
                // cannot run during the flash.
                lock (device.Attributes["Microcontroller.Beamsteering Lobe Data"].RegistryObject)
                {
                    // A true result means the update went through and connections will drop.
                    resetConnections = device.DeviceFirmwareManager.UpdateFirmware(hex_file_name, slaveValue);
                }
                // On failure a message box is shown. On success the action waits 2 s, then polls
                // IsNetworkError once a second until the device answers again.
                if (!resetConnections)
                {
                    MessageBox.Show("Firmware update failed. Please check your connections and settings and try again.");
                }
                else // sleep until controls seem to come back
                {
                    Thread.Sleep(2000);
                    while (device.IsNetworkError)
                    {
                        Thread.Sleep(1000);
                    }
                }
                // Versions are read back after either outcome. The done flag and InBeamsteering
                // are then restored, so the UI leaves the updating state even after a failure.
                device.ReadMicrocontrollerVersion();
                device.ReadAmpDSPVersion();

                device.Attributes["Micro Firmware Done"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                device.Attributes["InBeamsteering"].Value = false.ToString();
            }, false, ThreadPriority.Normal);

        }

        /// <summary>
        /// Lists micro firmware files for the selected column each time the micro panel becomes
        /// visible.
        /// </summary>
        private void StackPanel_IsVisibleChanged_1(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
                ListHexFiles(ColumnSelectBox.SelectedIndex);
        }
        /// <summary>
        /// Builds a file search pattern from the device's amp or model name and picks the folder
        /// and extension by protocol. It then fills the micro list with bare file names. A null
        /// DataContext or Model leaves the list untouched.
        /// </summary>
        private void ListHexFiles(int column = 0)
        {
            if (DataContext == null) return;
            Device device = ((DataContext as RegistryObject).Data as Device.Configuration).Device;
            // CobraNet Iconyx devices without DSP return without listing.
            if (device.IsCobraNet && device.IsIconyx && !device.HasDSP) return;
            string lookForModel = device.Amp;
            if (device.Model == null) return;
            // On IC24-16 and IC32-24 models, the "IsLM Unit <column>" attribute picks between the
            // IC16-8 and IC8 names. For example, amp "IC8-X" with the flag true becomes
            // "IC16-8-X".
            if (device.Model.StartsWith("IC24-16") || device.Model.StartsWith("IC32-24"))
            {
                if (Convert.ToBoolean(device.Attributes["IsLM Unit " + column.ToString()].Value))
                {
                    lookForModel = lookForModel.Replace("IC8", "IC16-8");
                }
                else
                {
                    lookForModel = lookForModel.Replace("IC16-8", "IC8");
                }
            }
            // ICL models switch between "ICL-LM" and "ICL" in the same way, from the same
            // per-column flag.
            if (device.Model.StartsWith("ICL"))
            {
                if (Convert.ToBoolean(device.Attributes["IsLM Unit " + column.ToString()].Value))
                {
                    lookForModel = lookForModel.Replace("ICL", "ICL-LM");
                }
                else
                {
                    lookForModel = lookForModel.Replace("ICL-LM", "ICL");
                }
            }
            string hexFolder = "";
            string extension = "";
            if (device.IsCobraNet)
            {
                hexFolder = GeneralSettingsManager.Instance.CNMicroFolder;
                extension = "hex";
            }
            else if (device.IsIEEE_1722_1 || device.IsDante)
            {
                // Non-Iconyx IEEE 1722.1 and Dante devices search by the full model name instead
                // of the amp name.
                if (!device.IsIconyx)
                {
                    lookForModel = device.Model;
                }
                hexFolder = GeneralSettingsManager.Instance.IEEE17221MicroFolder;
                extension = "S19";
                // Skips the first character of FirmwareVersion and sums the dot-separated numbers.
                // For example, "V1.2.3" sums to 6, while "V0.0" sums to 0, which widens the
                // pattern to "*" so that every S19 file is listed. A token that is not a number
                // throws here, outside the try below.
                var versionTokens = device.FirmwareVersion.Substring(1).Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                int sum = 0;
                foreach (string token in versionTokens)
                    sum += int.Parse(token);
                if (sum == 0)
                    lookForModel = "*";
            }
            // For an Iconyx column above 0 on a device that is neither CobraNet nor Mini, the last
            // character becomes "S", so "ICLX-RN" becomes "ICLX-RS". MicroVersionText is then
            // bound to the MicroVersionColumnN control, where N is the selected index.
            if (device.IsIconyx)
            {
                if (ColumnSelectBox.SelectedIndex > 0) 
                {
                    if (!device.IsCobraNet && !device.IsMini)
                    {
                        lookForModel = lookForModel.Substring(0, lookForModel.Length - 1);
                        lookForModel += "S";
                    }
                }
                Binding b = new Binding("Value");
                b.Source = (DeviceAttributeControl)this.FindName("MicroVersionColumn" + ColumnSelectBox.SelectedIndex.ToString());
                b.Mode = BindingMode.OneWay;
                MicroVersionText.SetBinding(TextBlock.TextProperty, b);
                
            }
            if (hexFolder != "")
            {
                // Creates a missing folder so that GetFiles finds an empty folder instead of
                // failing.
                if (!Directory.Exists(hexFolder))
                    Directory.CreateDirectory(hexFolder);
                try
                {
                    string[] files = null;
                    // Slashes in model names are turned into dashes, since "/" would be read as a
                    // path separator.
                    string searchPattern = lookForModel.Replace("/", "-");

                    // Any pattern that starts with "ICC" is widened to "ICC" itself.
                    if (searchPattern.StartsWith("ICC"))
                    {
                        searchPattern = "ICC";
                        files = Directory.GetFiles(hexFolder, searchPattern + "*." + extension);
                    }
                    else
                    {
                        // Iconyx files are filtered further after matching. ICLX-11 files are
                        // always dropped, and a bare "ICLX" pattern keeps only names starting
                        // "ICLX-".
                        if (device.IsIconyx)
                        {
                            //get all files
                            var files1 = Directory.GetFiles(hexFolder, searchPattern + "*." + extension);
                            //create a new list
                            var fileList = new List<string>();
                            //remove unwanted files from list
                            foreach (var file in files1)
                            {
                                var file_name = file.Replace(hexFolder + "\\", "");
                                if(file_name.StartsWith("ICLX-11"))
                                {
                                    continue;
                                }
                                if (searchPattern.Equals("ICLX") && !file_name.StartsWith("ICLX-"))
                                {
                                    continue;
                                }
                                // A file is kept if it is -RN for IEEE 1722.1, -RD for Dante, or
                                // any file when the pattern ends in -RS. Because each test adds
                                // the file separately, a file meeting two of them appears twice.
                                if (device.IsIEEE_1722_1 && file_name.Contains("-RN"))
                                    fileList.Add(file);
                                if (device.IsDante && file_name.Contains("-RD"))
                                    fileList.Add(file);
                                if (searchPattern.EndsWith("-RS"))
                                    fileList.Add(file);
                            }
                            files = fileList.ToArray();
                        }
                        else
                        {
                            files = Directory.GetFiles(hexFolder, searchPattern + "*." + extension);
                        }
                    }
                    // Strips the "folder\" prefix so the list shows file names. Button_Click_1
                    // adds the folder back when flashing.
                    for (int i = 0; i < files.Length; ++i)
                        files[i] = files[i].Replace(hexFolder + "\\","");
                    list_box_MicroFirmwareVersions.ItemsSource = files;
                }
                catch (Exception)
                {
                }
            }
            // Clears the selection so that a file must be chosen before flashing.
            if (list_box_MicroFirmwareVersions.Items.Count > 0)
            {
                list_box_MicroFirmwareVersions.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// A column change refreshes the micro list only while the control is visible.
        /// </summary>
        private void ColumnSelectBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsVisible)
                ListHexFiles(ColumnSelectBox.SelectedIndex);
        }

        /// <summary>
        /// Lets the user pick the micro folder, stores it through microFolder for this device type,
        /// and relists right away.
        /// </summary>
        private void microBrowseButton_Click(object sender, RoutedEventArgs e)
        {
            var folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderDialog.RootFolder = Environment.SpecialFolder.MyComputer;
            folderDialog.SelectedPath = microFolder;
            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                microFolder = folderDialog.SelectedPath;
                ListHexFiles(ColumnSelectBox.SelectedIndex);
            }
        }

        /// <summary>
        /// Lets the user pick the DSP folder. Only a changed path is stored, and the DSP list is
        /// then reloaded through the visibility handler with empty args.
        /// </summary>
        private void dspBrowseButton_Click(object sender, RoutedEventArgs e)
        {
            var folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderDialog.RootFolder = Environment.SpecialFolder.MyComputer;
            folderDialog.SelectedPath = dspFolder;
            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (folderDialog.SelectedPath != dspFolder)
                {
                    dspFolder = folderDialog.SelectedPath;
                    StackPanel_IsVisibleChanged(dspStack, new DependencyPropertyChangedEventArgs());
                }
            }
        }

        /// <summary>
        /// Lists .dnt files each time the Dante panel becomes visible. It reads the sender's
        /// Visibility, so the browse handler can call it directly.
        /// </summary>
        private void dntStackPanel_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((sender as UIElement).Visibility == Visibility.Visible)
            {
                ListDntFiles();
            }
        }
        /// <summary>
        /// Lists Dante .dnt files whose names start with the amp name with "IC8" turned into "IC",
        /// so "IC8-X" searches "IC-X*.dnt". An empty folder setting skips the listing, and errors
        /// are ignored.
        /// </summary>
        private void ListDntFiles()
        {
            if (DataContext == null) return;
            Device device = ((DataContext as RegistryObject).Data as Device.Configuration).Device;
            if (dntFolder != "")
            {
                if (!Directory.Exists(dntFolder))
                    Directory.CreateDirectory(dntFolder);
                try
                {
                    string extension = "dnt";
                    string[] files = null;
                    string searchPattern = device.Amp.Replace("IC8", "IC");
                    files = Directory.GetFiles(dntFolder, searchPattern + "*." + extension);
                    for (int i = 0; i < files.Length; ++i)
                        files[i] = files[i].Replace(dntFolder + "\\", "");
                    list_box_DntFirmwareVersions.ItemsSource = files;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Lets the user pick the Dante folder. Only a changed path is stored, and the list is
        /// refreshed.
        /// </summary>
        private void dntBrowseButton_Click(object sender, RoutedEventArgs e)
        {
            var folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            folderDialog.RootFolder = Environment.SpecialFolder.MyComputer;
            folderDialog.SelectedPath = dntFolder;
            if (folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                if (folderDialog.SelectedPath != dntFolder)
                {
                    dntFolder = folderDialog.SelectedPath;
                    dntStackPanel_IsVisibleChanged(dntStack, new DependencyPropertyChangedEventArgs());
                }
            }
        }
        /// <summary>
        /// Starts a Dante firmware update. Unlike the DSP button, it hands the message manager the
        /// full path (folder plus file name) rather than the list item.
        /// </summary>
        private void Dnt_Button_Click(object sender, RoutedEventArgs e)
        {
            if (!(DataContext is RegistryObject) || list_box_DntFirmwareVersions.SelectedItem == null) return;
            var data = (DataContext as RegistryObject).Data;
            var device_configuration = data as Device.Configuration;
            Device device = device_configuration.Device;
            device.DeviceMessageManager.SelectedFirmwareVersion = dntFolder + "\\" + list_box_DntFirmwareVersions.SelectedItem;
            ThreadManager.Instance.AddAction(() =>
            {
                try
                {
                    device.DeviceMessageManager.UpdateFirmware();
                }
                catch
                {
                    device.Attributes["DSP Firmware Job Done"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                }
                // After either outcome, a status value containing "Fail" brings up the error
                // message.
                if (device.Attributes["DSP Firmware Job Status"].Value.ToString().Contains("Fail"))
                {
                    MessageBox.Show("Error updating Dante Firmware. Please check your network setup and try again");
                }
            }, false, ThreadPriority.Normal);
        }
    }
}

/*
 * Code-behind for one row of a preset editor; the row shows a preset's number and attributes and
 * lets the user rename, load, save or delete that preset on the bound device configuration. Each
 * handler works out a two-digit preset number from PresetNumberLabel. It then blocks input with a
 * wait cursor, does its device traffic in a ThreadManager action, and restores the UI through the
 * Dispatcher. A rename patches the name bytes inside the preset's hex-encoded audience data and
 * resends them through ChangeThePreset, while delete, load and save end by calling FetchThePreset
 * to re-read the preset and refresh bindings. When one configuration stands for several (no
 * Device, or a type containing "Array"), work is queued for each related configuration and a flag
 * is polled until they finish.
 */
namespace ObveVan.DALROTO.Views.Devices.Presets {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Interop;

    using ObveVan;
    using ObveVan.DALROTO;
    using ObveVan.DALROTO.Objects;
    using static ObveVan.DALROTO.Objects.Device;
    using BeamWare2;
    using BeamWare2.Communication;
    using ObveVan.DALROTO.ObjectsViewModel;

    /// <summary>
    /// Interaction logic for PresetsEditorViewItem.xaml
    /// </summary>
    public partial class PresetsEditorViewItem : UserControl {
        public PresetsEditorViewItem() {
            InitializeComponent();
        }

        public int PresetNumber
        {
            get
            {
                return presetNumber;
            }

            set
            {
                presetNumber = value;
            }
        }

        /// <summary>
        /// Starts at -1 and changes only through PresetNumber; the handlers in this control take
        /// the preset from PresetNumberLabel's content instead.
        /// </summary>
        int presetNumber = -1;

        /// <summary>
        /// Runs when the label's binding updates its content. It points the four attribute-bound
        /// children at this preset's attributes and makes some presets read-only. The label content
        /// is expected to be two digits. For example, "13" gives "Preset 03 Name", because only the
        /// second character is used. The DataContext must be a RegistryObject whose Data is a
        /// Configuration holding a "Unit Model" attribute.
        /// </summary>
        private void PresetNumberLabel_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (e.TargetObject != null)
            {
                if (e.TargetObject is Label)
                {
                    Label _label = (Label)e.TargetObject;
                    if (_label.Content != null)
                    {
                        Configuration _Config = (DataContext as RegistryObject).Data as Configuration;
                        String _UnitModel = _Config.Attributes["Unit Model"].Value;
                        // The amplifier entry is looked up in the system dictionary by unit model;
                        // a null result means only preset 0 is made read-only below.
                        ObveVan.DALROTO.Objects.Device.Attribute _amp = Objects.SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + _UnitModel + ".Amp"];

                        PresetName.DeviceAttributeName = "Preset 0" + _label.Content.ToString().Substring(1, 1) + " Name";
                        PresetLobe.DeviceAttributeName = "Preset 0" + _label.Content.ToString().Substring(1, 1) + " Lobe Data";
                        PresetPresent.DeviceAttributeName = "Preset 0" + _label.Content.ToString().Substring(1, 1) + " Present";
                        PresetLobePresent.DeviceAttributeName = "Preset 0" + _label.Content.ToString().Substring(1, 1) + " Lobe Data Present";

                        // Preset 0 (content ending in "0") can be loaded but not saved or deleted,
                        // so Delete and Save are hidden and Load is forced on.
                        if (_label.Content.ToString().EndsWith("0"))
                        {
                            DeleteButton.Visibility = Visibility.Hidden;
                            SaveButton.Visibility = Visibility.Hidden;
                            LoadButton.IsEnabled = true;
                            LoadButton.Cursor = Cursors.Hand;
                        }
                        else if(_amp != null)
                        {
                            // For this amplifier value, presets 1 to 3 get the same read-only
                            // treatment as preset 0; every other case keeps the buttons' existing
                            // state.
                            if(_amp.Value == "ICLiveR" && (_label.Content.ToString().EndsWith("1") || _label.Content.ToString().EndsWith("2") || _label.Content.ToString().EndsWith("3")))
                            {
                                DeleteButton.Visibility = Visibility.Hidden;
                                SaveButton.Visibility = Visibility.Hidden;
                                LoadButton.IsEnabled = true;
                                LoadButton.Cursor = Cursors.Hand;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses a hex string two characters at a time, so "0AFF" gives [0x0A, 0xFF] and an empty
        /// string gives an empty list. Convert.ToByte throws on non-hex characters, and an odd
        /// length makes Substring throw on the last pair.
        /// </summary>
        private List<byte> TranslateByteString(String inputString)
        {
            List<byte> byteData = new List<byte>();
            for (int i = 0; i < inputString.Length; i += 2)
            {
                byteData.Add(Convert.ToByte(inputString.Substring(i, 2), 16));
            }

            return byteData;
        }
        /// <summary>
        /// Inverse of TranslateByteString, always producing uppercase pairs: [0x0A, 0xFF] becomes
        /// "0AFF".
        /// </summary>
        private String ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:X2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Renames a preset by rewriting its audience data. It decodes column 00's stored bytes,
        /// replaces the name field, appends a checksum, and writes the same hex string into every
        /// column's slot for that preset. The decoded data must be at least 128 bytes long, or
        /// RemoveRange throws.
        /// </summary>
        private void ChangeThePreset(Configuration _DeviceConfiguration, String presetNum, int columns, String newString)
        {
            List<byte> _byteData = TranslateByteString(_DeviceConfiguration.Attributes["Microcontroller.Column 00.Preset " + presetNum + ".Beamsteering Audience Data"].Value);
            // The display counts as two-line when the dots attribute is false; Convert.ToBoolean
            // needs a "True" or "False" string here.
            bool isTwoLineDisplay = !Convert.ToBoolean(_DeviceConfiguration.Attributes["7-Segment Display Dots.On"].Value);
            String _currentPreset = _DeviceConfiguration.Attributes["Current Preset"].Value;
            String _loadedPreset = _DeviceConfiguration.Attributes["Loaded Preset"].Value;
            // This is a plain string comparison, so presetNum and "Loaded Preset" must share the
            // same format (for example "03") for the resend path to run.
            bool _needsResend = presetNum == _loadedPreset;

            List<byte> _ScratchData = new List<byte>();
            UTF8Encoding encoding = new UTF8Encoding();
            // Cut until the UTF-8 bytes fit offsets 73 to 123.
            while (encoding.GetByteCount(newString) > 51)
                newString = newString.Substring(0, newString.Length - 1);
            _ScratchData.AddRange(encoding.GetBytes(newString));
            // Pads the UTF-8 name with 0xFF up to 51 bytes.
            while (_ScratchData.Count < 51)
                _ScratchData.Add(0xFF);
            // The 55 bytes removed cover offsets 73 to 127; the 51 name bytes go back at 73 to
            // 123, so the old bytes at 124 to 127 are replaced by the getChecksum result inserted
            // next.
            _byteData.RemoveRange(73, 55);
            _byteData.InsertRange(73, _ScratchData);

            // The checksum is computed with the arguments 0 and 124 over the buffer after the new
            // name is in place, so any change to the name layout must keep this call after the
            // insert.
            _byteData.InsertRange(124, RHColumnData.getChecksum(_byteData.ToArray(), 0, 124));
            String _WrittenBytes = ByteArrayToString(_byteData.ToArray());

            // Holds the lock on the lobe data attribute's registry object for the whole resend, so
            // other code locking that object cannot change the shared staging attributes between
            // columns.
            lock(_DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].RegistryObject)
            {
                // Columns are processed from the highest index down to 00, and zero columns sends
                // nothing. Each column costs 300 ms of pauses, or 600 ms when the loaded preset is
                // resent.
                for(int c = columns - 1; c >= 0; c--)
                {
                    _DeviceConfiguration.Attributes["Microcontroller.Column " + c.ToString("D2") + ".Preset " + presetNum + ".Beamsteering Audience Data"].Value = _WrittenBytes;

                    // "Column Index" and "Preset" pick the target, and the three staging
                    // attributes are loaded from that column's stored preset data before the three
                    // Send messages go out, with 100 ms between them.
                    _DeviceConfiguration.Attributes["Column Index"].Value = c.ToString("D2");
                    _DeviceConfiguration.Attributes["Preset"].Value = presetNum;
                    _DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value = _DeviceConfiguration.Attributes["Microcontroller.Column " + c.ToString("D2") + ".Preset " + presetNum + ".Beamsteering Lobe Data"].Value;

                    _DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value = _DeviceConfiguration.Attributes["Microcontroller.Column " + c.ToString("D2") + ".Preset " + presetNum + ".Beamsteering Audience Data"].Value;
                    _DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value = _DeviceConfiguration.Attributes["Microcontroller.Column " + c.ToString("D2") + ".Preset " + presetNum + ".Beamsteering Focal Point Data"].Value;
                    _DeviceConfiguration.SendMessage("Beamsteering.Send Lobe Data");
                    Thread.Sleep(100);
                    _DeviceConfiguration.SendMessage("Beamsteering.Send Audience Data");
                    Thread.Sleep(100);
                    _DeviceConfiguration.SendMessage("Beamsteering.Send Focal Point Data");
                    Thread.Sleep(100);

                    // When the renamed preset is the one loaded, the staging values are also
                    // copied into the column's unnumbered attributes and sent again with Preset
                    // set to "FF", so the live copy carries the new name too.
                    if (_needsResend)
                    {
                        _DeviceConfiguration.Attributes["Preset"].Value = "FF";
                        _DeviceConfiguration.Attributes["Microcontroller.Column " + c.ToString("D2") + ".Beamsteering Lobe Data"].Value = _DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
                        _DeviceConfiguration.Attributes["Microcontroller.Column " + c.ToString("D2") + ".Beamsteering Audience Data"].Value = _DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
                        _DeviceConfiguration.Attributes["Microcontroller.Column " + c.ToString("D2") + ".Beamsteering Focal Point Data"].Value = _DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
                        _DeviceConfiguration.SendMessage("Beamsteering.Send Lobe Data");
                        Thread.Sleep(100);
                        _DeviceConfiguration.SendMessage("Beamsteering.Send Audience Data");
                        Thread.Sleep(100);
                        _DeviceConfiguration.SendMessage("Beamsteering.Send Focal Point Data");
                        Thread.Sleep(100);
                    }
                }

                if(isTwoLineDisplay && _needsResend)
                { //Reget 2-line display
                    // After a 500 ms pause, the same preset is loaded again through "Preset
                    // Address" and Preset.Load.
                    Thread.Sleep(500);
                    _DeviceConfiguration.Attributes["Preset Address"].Value = presetNum;
                    _DeviceConfiguration.SendMessage("Preset.Load");
                }
            }
        }

        /// <summary>
        /// Re-reads a preset's beamsteering data from hardware. It reads the preset slot first,
        /// then "FF", the same value ChangeThePreset uses when writing the unnumbered data.
        /// </summary>
        private void FetchThePreset(Configuration _DeviceConfiguration, String presetNum, int columns)
        {
            Device _Device = _DeviceConfiguration.Device;
            if (_Device != null)
            {
                // With a Device, each column is selected through "Column Index" and read in turn,
                // from the highest index down.
                for (int c = columns - 1; c >= 0; c--)
                {
                    _Device.Attributes["Column Index"].Value = c.ToString("D2");
                    _Device.BeamSteeringManager.GetFromDevice(presetNum);
                    _Device.BeamSteeringManager.GetFromDevice("FF");
                }
            }
            else
            {
                // Without a Device, this configuration's flag is raised and its two column 00
                // audience values are cleared. A read is then queued for each related
                // configuration on column 00, and each job clears its own configuration's flag.
                _DeviceConfiguration.Attributes["WritingBeamSteering"].Value = true.ToString();
                _DeviceConfiguration.Attributes["Microcontroller.Column 00.Preset " + presetNum + ".Beamsteering Audience Data"].Value = null;
                _DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Value = null;
                foreach (RegistryObject _reg in _DeviceConfiguration.RelatedObjects[typeof(Configuration)])
                {
                    Configuration config = _reg.Data as Configuration;
                    config.Attributes["WritingBeamSteering"].Value = true.ToString();
                    ThreadManager.Instance.AddAction(() =>
                    {
                        config.Attributes["Column Index"].Value = "00";
                        config.BeamSteeringManager.GetFromDevice(presetNum);
                        config.BeamSteeringManager.GetFromDevice("FF");
                        config.Attributes["WritingBeamSteering"].Value = false.ToString();
                    });
                }
                // The wait ends only once this configuration's WritingBeamSteering reads "True" no
                // longer. The queued jobs set the flag on their own configurations, and the loop
                // has no time limit.
                Thread.Sleep(500);
                while (_DeviceConfiguration.Attributes["WritingBeamSteering"].Value == true.ToString())
                {
                    Thread.Sleep(100);
                }

                //Active preset Audience Data
                Object _PresNamesAudience = _DeviceConfiguration.Attributes["Microcontroller.Column 00.Preset " + presetNum + ".Beamsteering Audience Data"].Value;
                // Convert is called on the freshly read raw value, and then PropertyChanged is
                // raised on the attributes bound to the name and presence flags, so the UI
                // refreshes; the same pattern repeats for the working audience data and both lobe
                // data sets.
                _DeviceConfiguration.Attributes["Microcontroller.Column 00.Preset " + presetNum + ".Beamsteering Audience Data"].Convert();
                _DeviceConfiguration.Attributes["Preset " + presetNum + " Name"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                _DeviceConfiguration.Attributes["Preset " + presetNum + " Present"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                //Active Audience Data
                Object _WM_PresNamesAudience = _DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Value;
                _DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Convert();
                _DeviceConfiguration.Attributes["Working Memory Name"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                _DeviceConfiguration.Attributes["Working Memory Present"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                _DeviceConfiguration.Attributes["Working Memory Areas"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                //Active preset Lobe Data
                Object _PresNamesLobe = _DeviceConfiguration.Attributes["Microcontroller.Column 00.Preset " + presetNum + ".Beamsteering Lobe Data"].Value;
                _DeviceConfiguration.Attributes["Microcontroller.Column 00.Preset " + presetNum + ".Beamsteering Lobe Data"].Convert();
                _DeviceConfiguration.Attributes["Preset " + presetNum + " Lobe Data"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                _DeviceConfiguration.Attributes["Preset " + presetNum + " Lobe Data Present"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                //Active Lobe Data
                Object _WM_PresNamesLobe = _DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].Value;
                _DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].Convert();
                _DeviceConfiguration.Attributes["Working Memory Lobe Data"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                _DeviceConfiguration.Attributes["Working Memory Lobe Data Present"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
            }
        }

        /// <summary>
        /// Applies a name typed into nameEditor. Everything read from WPF objects (editor value,
        /// label, DataContext) is captured on the UI thread before the work is queued, because
        /// controls cannot be read from the background action.
        /// </summary>
        private void NameEditor_ValueEntered(object sender, RoutedEventArgs e) {
            Mouse.OverrideCursor = Cursors.Wait;
            IsHitTestVisible = false;

            Configuration _DeviceConfiguration = (DataContext as RegistryObject).Data as Configuration;
            String newString = nameEditor.Value;
            // The label number is taken modulo 10 and padded to two digits, so "13" gives "03" and
            // "10" gives "00"; the other handlers use the same formula.
            String presetNum = (Convert.ToInt32(PresetNumberLabel.Content.ToString()) % 10).ToString("D2");
            int columns = Convert.ToInt32(_DeviceConfiguration.Attributes["Total Columns"].Value);

            ThreadManager.Instance.AddAction(() => {
                // For an "Array" configuration, each related configuration gets its own queued
                // ChangeThePreset with one column. The outer action then polls this
                // configuration's flag, as in FetchThePreset; otherwise all "Total Columns" are
                // rewritten here.
                if (_DeviceConfiguration.ConfigurationType.Contains("Array"))
                {
                    _DeviceConfiguration.Attributes["WritingBeamSteering"].Value = true.ToString();
                    foreach (RegistryObject _reg in _DeviceConfiguration.RelatedObjects[typeof(Configuration)])
                    {
                        Configuration config = _reg.Data as Configuration;
                        ThreadManager.Instance.AddAction(() =>
                        {
                            ChangeThePreset(config, presetNum, 1, newString);
                            config.Attributes["WritingBeamSteering"].Value = false.ToString();
                        });
                    }
                    Thread.Sleep(500);
                    while (_DeviceConfiguration.Attributes["WritingBeamSteering"].Value == true.ToString())
                    {
                        Thread.Sleep(100);
                    }
                }
                else
                {
                    ChangeThePreset(_DeviceConfiguration, presetNum, columns, newString);
                }                                
                
                // Restores the cursor and hit testing through the Dispatcher, because this code
                // runs off the UI thread.
                Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    Mouse.OverrideCursor = null;
                    IsHitTestVisible = true;
                }));
            });
        }

        /// <summary>
        /// Deletes one preset after confirmation; answering No returns before the cursor or hit
        /// testing are touched.
        /// </summary>
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to delete the preset?", "Delete Confirmation", MessageBoxButton.YesNo) == MessageBoxResult.No)
                return;

            Mouse.OverrideCursor = Cursors.Wait;
            IsHitTestVisible = false;

            Configuration _DeviceConfiguration = (DataContext as RegistryObject).Data as Configuration;
            String presetNum = (Convert.ToInt32(PresetNumberLabel.Content.ToString()) % 10).ToString("D2");

            ThreadManager.Instance.AddAction(() =>
            {
                // Both address attributes are locked, start first and then end, so the start/end
                // pair and the Preset.Delete message are not interleaved with other writers of the
                // same attributes. Using the same order elsewhere avoids a deadlock.
                lock (_DeviceConfiguration.Attributes["Preset Delete Start Address"].RegistryObject)
                {
                    lock (_DeviceConfiguration.Attributes["Preset Delete End Address"].RegistryObject)
                    {
                        _DeviceConfiguration.Attributes["Preset Delete Start Address"].Value = presetNum;
                        _DeviceConfiguration.Attributes["Preset Delete End Address"].Value = presetNum;
                        _DeviceConfiguration.SendMessage("Preset.Delete");
                    }
                }

                // Waits 2 s for the device to finish deleting, then re-reads the preset so its
                // name and presence bindings show the result.
                Thread.Sleep(2000);
                FetchThePreset(_DeviceConfiguration, presetNum, Convert.ToInt32(_DeviceConfiguration.Attributes["Total Columns"].Value));
                Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    Mouse.OverrideCursor = null;
                    IsHitTestVisible = true;
                }));
            });
        }
        /// <summary>
        /// Loads a preset into the device, then refreshes DSP values, group settings and
        /// beamsteering data. The Load message is sent on the UI thread, and the long waits happen
        /// in the queued action.
        /// </summary>
        private void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            IsHitTestVisible = false;

            Configuration deviceConfiguration = (DataContext as RegistryObject).Data as Configuration;
            Device _Device = deviceConfiguration.Device;
            String presetNum = (Convert.ToInt32(PresetNumberLabel.Content.ToString()) % 10).ToString("D2");

            // SavingToDSP and InBeamsteering are set to "True" for the whole load and reset to
            // "False" in the final Dispatcher call. Only SavingToDSP raises PropertyChanged.
            deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
            deviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
            deviceConfiguration.Attributes["InBeamsteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
            lock (deviceConfiguration.Attributes["Preset Address"].RegistryObject)
            {
                deviceConfiguration.Attributes["Preset Address"].Value = presetNum;
                deviceConfiguration.SendMessage("Preset.Load");
            }
            ThreadManager.Instance.AddAction(() =>
            {
                // A fixed 7 s pause follows the load. The action then waits for any network error
                // to clear and pauses 1 s more before reading variables back, so the shortest run
                // is about 8 s.
                Thread.Sleep(7000);

                while (deviceConfiguration.IsNetworkError)
                    Thread.Sleep(100);                

                Thread.Sleep(1000);

                if (_Device != null)
                {
                    _Device.DSPManager.UpdateVariables();
                }
                else {
                    // Without a Device, UpdateVariables is queued for each related configuration's
                    // Device. The loop then polls every 100 ms until none reports
                    // UpdatingVariables, and finally raises PropertyChanged on every non-null
                    // attribute here.
                    foreach (RegistryObject _reg in deviceConfiguration.RelatedObjects[typeof(Configuration)])
                    {
                        Configuration config = _reg.Data as Configuration;
                        ThreadManager.Instance.AddAction(() =>
                        {
                            config.Device.DSPManager.UpdateVariables();
                        });
                    }

                    bool _updating = true;
                    while (_updating)
                    {
                        Thread.Sleep(100);
                        _updating = false;
                        foreach (RegistryObject _reg in deviceConfiguration.RelatedObjects[typeof(Configuration)])
                        {
                            Configuration config = _reg.Data as Configuration;
                            if (config.Device.UpdatingVariables)
                            {
                                _updating = true;
                                break;
                            }
                        }
                    }
                    foreach (String key in deviceConfiguration.Attributes.KeyNames)
                    {
                        Object val = deviceConfiguration.Attributes[key].Value;
                        if (val != null)
                        {
                            deviceConfiguration.Attributes[key].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                        }
                    }
                }

                    // A grouped configuration copies group parameters from its first related
                    // configuration.
                    if (deviceConfiguration.IsGrouped)
                {
                    Configuration _Conf = deviceConfiguration.GetRelatedObject(typeof(Configuration), 0).Data as Configuration;
                    deviceConfiguration.AddGroupParametersFrom(_Conf, false);
                }
                else
                {
                    // An ungrouped configuration forces every "Group …Bypass" attribute except
                    // "Group EQ Bypass" to "True", and "Group EQ Bypass" to "False". The message
                    // box is shown at most once, however many attributes change.
                    bool _displayMessage = false;
                    foreach (String key in deviceConfiguration.Attributes.KeyNames)
                    {
                        if (key.StartsWith("Group ") && key.EndsWith("Bypass") && key != "Group EQ Bypass")
                        {
                            if (deviceConfiguration.Attributes[key].Value == false.ToString())
                            {
                                if (!_displayMessage)
                                {
                                    MessageBox.Show("This Preset contains Group EQ data, but the device is no longer Grouped." + Environment.NewLine + "The Group EQ data is being bypassed. You will need to re-save the preset to make this permanent.");
                                    _displayMessage = true;
                                } 
                                deviceConfiguration.Attributes[key].Value = true.ToString();
                                deviceConfiguration.Attributes[key].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                            }
                        }
                        else if (key == "Group EQ Bypass")
                        {
                            if (deviceConfiguration.Attributes[key].Value == true.ToString())
                            {
                                if (!_displayMessage)
                                {
                                    MessageBox.Show("This Preset contains Group EQ data, but the device is no longer Grouped." + Environment.NewLine + "The Group EQ data is being bypassed. You will need to re-save the preset to make this permanent.");
                                    _displayMessage = true;
                                }
                                deviceConfiguration.Attributes[key].Value = false.ToString();
                                deviceConfiguration.Attributes[key].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                            }
                        }
                    }
                }

                // Beamsteering data is fetched last, after DSP and group settings, and the cursor,
                // hit testing and the two flags are then reset on the UI thread.
                FetchThePreset(deviceConfiguration, presetNum, Convert.ToInt32(deviceConfiguration.Attributes["Total Columns"].Value));

                Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    ((DataContext as RegistryObject).Data as Configuration).Attributes["InBeamsteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                    ((DataContext as RegistryObject).Data as Configuration).Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                    ((DataContext as RegistryObject).Data as Configuration).Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                    Mouse.OverrideCursor = null;
                    IsHitTestVisible = true;
                }));
            });
        }
        /// <summary>
        /// Saves the current state to a preset. Unlike the other handlers, the sends, the up-to-5 s
        /// check loop and the 2 s pause run on the UI thread, and only the final fetch is queued.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            IsHitTestVisible = false;

            Configuration _DeviceConfiguration = (DataContext as RegistryObject).Data as Configuration;
            bool muted = Convert.ToBoolean(_DeviceConfiguration.Attributes["Mute All"].Value);
            // With Mute All on, answering No restores the cursor and hit testing and stops before
            // anything is sent.
            if (muted)
            {
                if (MessageBox.Show("You currently have Mute ON. Are you sure you want to save this configuration to a Preset?",
                    "Mute Preset?", MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    Mouse.OverrideCursor = null;
                    IsHitTestVisible = true;
                    return;
                }
            }

            if (!_DeviceConfiguration.IsIconyx)
            { // Only write Audience Data when it's not Iconyx

                //Active Preset
                _DeviceConfiguration.Attributes["Preset"].Value = "FF";

                //60 Lobe Data --> Pursuit t
                _DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value = "0202020201122002020202020202020202020202020202020202020202010202201C424B4C594E2D49492D3064353664632D3102020202020202020202020202020202020202020202020202020202020202020202020202020202020202020202020202020202020202020202020202020202020202186FE913F9B7595C0203FEFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFFF";

                //60 Audience Data --> Housekeeping
                _DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value = "00" + _DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Value.Substring(2);
                //60 Focal Point Data
                _DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value = _DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].Value;
                // The staging values set just above go to the device as three messages with 100 ms
                // between them: Preset "FF", the fixed lobe string, column 00's audience data with
                // its first byte replaced by 00, and column 00's focal data.
                _DeviceConfiguration.SendMessage("Beamsteering.Send Lobe Data");
                Thread.Sleep(100);
                _DeviceConfiguration.SendMessage("Beamsteering.Send Audience Data");
                Thread.Sleep(100);
                _DeviceConfiguration.SendMessage("Beamsteering.Send Focal Point Data");
                Thread.Sleep(100);

                // Each round clears the reply, asks again, and waits for an answer. The loop ends
                // when the reply ends in "07" or after 5 s, whichever comes first.
                DateTime _BeginSend = DateTime.Now;
                while (true) {
                    _DeviceConfiguration.Attributes["Beamsteering.Metadata Written"].Value = null;
                    _DeviceConfiguration.SendMessage("Beamsteering.Check Written");
                    while (_DeviceConfiguration.Attributes["Beamsteering.Metadata Written"].Value == null && (DateTime.Now - _BeginSend).TotalSeconds < 5) {
                        Thread.Sleep(10);
                    }
                    if (_DeviceConfiguration.Attributes["Beamsteering.Metadata Written"].Value != null && _DeviceConfiguration.Attributes["Beamsteering.Metadata Written"].Value.EndsWith("07")) {
                        break;
                    }
                    // _BeginSend is set once before the loop, so the 5 s covers all rounds
                    // together rather than each request.
                    if ((DateTime.Now - _BeginSend).TotalSeconds >= 5) {
                        break;
                    }
                    Thread.Sleep(150);
                }
            } 

            String presetNum = (Convert.ToInt32(PresetNumberLabel.Content.ToString()) %10).ToString("D2");

            _DeviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
            _DeviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
            // The audio test selection is set to "Main Audio", and its bindings are notified, 100
            // ms before Preset.Save is sent for this preset number.
            _DeviceConfiguration.Attributes["Audio Test Select"].Value = "Main Audio";
            _DeviceConfiguration.Attributes["Audio Test Select"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
            Thread.Sleep(100);
            _DeviceConfiguration.Attributes["Preset Address"].Value = presetNum;
            _DeviceConfiguration.SendMessage("Preset.Save");


            // A 2 s pause on the UI thread gives the device time to store the preset before the
            // queued fetch reads it back.
            Thread.Sleep(2000);

            ThreadManager.Instance.AddAction(() => {
                // The fetch and the reset of SavingToDSP run while holding the lock on
                // SavingToDSP's registry object, and the UI is re-enabled only after both.
                lock (_DeviceConfiguration.Attributes["SavingToDSP"].RegistryObject)
                {
                    FetchThePreset(_DeviceConfiguration, presetNum, Convert.ToInt32(_DeviceConfiguration.Attributes["Total Columns"].Value));
                    _DeviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                    _DeviceConfiguration.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                    Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        Mouse.OverrideCursor = null;
                        IsHitTestVisible = true;
                    }));
                }
            });
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.IO;

using ObveVan.DALROTO;
using ObveVan.DALROTO.Objects;
using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;

using ManagedDanteLib;

using AVDECC_UDP;

namespace ObveVan.DALROTO.Modules.Dante
{
    /// <summary>
    /// Class that inherits from the AttributeManager class which handles
    /// getting, setting, and initializing values to and from specific Dante device attributes,
    /// such as input volume, output level, name, and on.
    /// </summary>
    public class DeviceAttributeManager : DALROTO.Objects.Device.AttributeManager
    {
        #region FIELDS

        private Dictionary<object, RegistryObject> _HighPriorityVariables = new Dictionary<object, RegistryObject>();
        private Dictionary<object, RegistryObject> _HighestPriorityVariables = new Dictionary<object, RegistryObject>();
        private HashSet<object> _PollingPriorityVariables = new HashSet<object>();

        private bool _initialized = false;

        private static string[] _HighestPriorityVariableNames = new string[] {
            "Input Meter RMS",
            "Input Meter Peak",
            "Output Meter 1 RMS",
            "Output Meter 1 Peak",
            "Input Signal Clipping",
            "Ducker Active"
        };

        #endregion


        #region METHODS

        /// <summary>
        /// Relate the device attribute to its network control, bind its value to the control's values,
        /// and create the matching minimum and maximum device attributes.
        /// </summary>
        /// <param name="_device_attribute">The device attribute to be created.</param>
        public override void CreateDeviceAttribute(DALROTO.Objects.Device.Attribute _device_attribute)
        {
            // An attribute that already has a related control is left as is, so repeated calls
            // never create duplicate minimum and maximum attributes.
            if (_device_attribute.GetRelatedObject(typeof(AVDECC_UDP.Control)) != null)
            {
                return;
            }

            // Waits for the owning device for up to 50 tries of 100 ms (about 5 seconds), then
            // gives up without creating anything.
            int count = 0;
            while (Device == null)
            {
                if (++count > 50)
                {
                    return;
                }
                System.Threading.Thread.Sleep(100);
            }
            EndStation es = (Device.GetRelatedObject(typeof(ManagedDanteLib.Device)).Data as ManagedDanteLib.Device).DeviceEndStation;

            // Attributes with no control of the same name on the end station get no binding and no
            // minimum or maximum attributes.
            if (es.Controls.Keys.Contains(_device_attribute.Name))
            {
                Control avdecc_control = es.Controls[_device_attribute.Name];
                RegistryObject control_parameter = new RegistryObject(avdecc_control);

                // Relate Control  to _device_attribute for convenience. //
                _device_attribute.RelateObject(control_parameter);

                // Binding these observable properties allows _device_attribute value boxes to get updated from class events. //
                _device_attribute.RegistryObject.BindToObservableProperty(control_parameter.ObservableProperties["ValuesString"], _device_attribute.RegistryObject.ObservableProperties["Value"]);

                // Create minimums device attribute. //
                var param_min = new DALROTO.Objects.Device.Attribute(_device_attribute.DeviceConfiguration, _device_attribute.Name + " MINIMUM", null);
                // The minimum and maximum attributes share the same control registry object, so
                // all three values stay updated from one control.
                param_min.RelateObject(control_parameter);
                param_min.RegistryObject.BindToObservableProperty(control_parameter.ObservableProperties["MinimumsString"], param_min.RegistryObject.ObservableProperties["Value"]);

                // Create maximums device attribute. //
                var param_max = new DALROTO.Objects.Device.Attribute(_device_attribute.DeviceConfiguration, _device_attribute.Name + " MAXIMUM", null);
                param_max.RelateObject(control_parameter);
                param_max.RegistryObject.BindToObservableProperty(control_parameter.ObservableProperties["MaximumsString"], param_max.RegistryObject.ObservableProperties["Value"]);

            }

        }

        /// <summary>
        /// Set device attribute value on the network unless the related control is read-only
        /// or the attribute is the current preset.
        /// </summary>
        /// <param name="_device_attribute">The device attribute to have its network value set.</param>
        public override void SetDeviceAttributeValue(DALROTO.Objects.Device.Attribute _device_attribute)
        {
            if (_device_attribute.GetRelatedObject(typeof(AVDECC_UDP.Control)) != null)
            {
                Control control = (_device_attribute.GetRelatedObject(typeof(AVDECC_UDP.Control)).Data as Control);
                // Read-only controls are never written, and "CURRENT PRESET" is never pushed, even
                // when it is writable.
                if (!control.ReadOnly && (_device_attribute.Name != "CURRENT PRESET"))
                {
                    control.Set(_device_attribute.Value);

                    // Filter attributes are converted again after the write, so their related
                    // attributes follow the new value.
                    if (_device_attribute.Name.Contains("PASS FILTER"))
                        _device_attribute.Convert();
                }
            }
        }

        /// <summary>
        /// Create and define device attributes based on the controls of the device end station.
        /// 
        /// This method is typically used during initialization.
        /// </summary>
        public override void CreateDeviceAttributes()
        {
            DALROTO.Objects.ThreadManager.Instance.AddAction(new Action(() =>
            {
                // HasDSP reports false while this runs, because the flag is cleared before any
                // control is read.
                _initialized = false;

                int count = 0;
                while (Device == null)
                {
                    if (++count > 50)
                    {
                        return;
                    }
                    System.Threading.Thread.Sleep(100);
                }

                if (Device.GetRelatedObject(typeof(ManagedDanteLib.Device)) != null)
                {
                    if (!Device.IsObveVan.Value)
                        return;

                    EndStation es = (Device.GetRelatedObject(typeof(ManagedDanteLib.Device)).Data as ManagedDanteLib.Device).DeviceEndStation;

                    // Waits with no time limit until the end station descriptors are read; before
                    // that, the control list may be empty or partial.
                    while (!es.DescriptorsRead)
                    {
                        System.Threading.Thread.Sleep(100);
                    }

                    lock (Device.Attributes)
                    {
                        // Up to three passes, because controls can still be appearing while
                        // attributes are created. A pass only counts controls that already had a
                        // control related at its start, so at least two passes are needed before
                        // the loop can stop early.
                        for (int iter = 0; iter < 3; ++iter)
                        {
                            int num_controls = es.Controls.Keys.Count;
                            int creation_count = 0;

                            // The key count is taken once per pass; ElementAt can throw if the
                            // collection changes, and the catch skips that control until the next
                            // pass.
                            for (int i = 0; i < num_controls; ++i)
                            {
                                try
                                {
                                    string key = es.Controls.Keys.ElementAt(i);
                                    DALROTO.Objects.Device.Attribute device_attribute = Device.Attributes[key];

                                    if (device_attribute == null)
                                        device_attribute = new DALROTO.Objects.Device.Attribute(Device, key, es.Controls[key].ReadOnly, es.Controls[key].ValuesString);

                                    if (device_attribute.RelatedObjects[typeof(AVDECC_UDP.Control)].Count == 0)
                                    {
                                        CreateDeviceAttribute(device_attribute);
                                    }
                                    else
                                    {
                                        ++creation_count;
                                    }

                                    device_attribute.Convert();
                                }
                                catch (Exception error)
                                {
                                    continue;
                                }
                            }

                            System.Threading.Thread.Sleep(100);
                            // Stops only when the control count did not change during the pass and
                            // every control was already bound; a device with zero controls always
                            // runs all three passes.
                            if (num_controls == es.Controls.Keys.Count && num_controls == creation_count && num_controls != 0)
                                break;
                        }
                    }

                    Device.RegistryObject.ObservableProperties["HasDSP"].Value = true;
                }

                _initialized = true;
                // Set even when there is no Dante device or the wait timed out earlier; a
                // non-ObveVan device returns before this line.
                Device.RegistryObject.ObservableProperties["HasDSP"].Value = true;
            }));
        
        }

        /// <summary>
        /// Mark DeviceAttribute as high priority or not. This will add it to a collection that starts a loop polling network values if it gets added.
        /// </summary>
        /// <param name="_device_attribute">The device attribute.</param>
        /// <param name="_is_high_priority">Set to true to mark device attribute as high priority, otherwise set it low priority.</param>
        public override void PrioritizeDeviceAttribute(DALROTO.Objects.Device.Attribute _device_attribute, bool _is_high_priority = true)
        {
            // Determine which priority dictionary we will be marking device attribute in, whether low (HighPriorityVariables) or highest (HighestPriorityVariables). //
            Dictionary<object, RegistryObject> priority_variables = (_HighestPriorityVariableNames.Contains(_device_attribute.Name) ? _HighestPriorityVariables : _HighPriorityVariables);

            // The polling loop is started only when none runs for the chosen dictionary, it is
            // non-empty and this call related at least one control.
            bool started_list = false;
            bool found_variable = false;

            // Store information we will need for binding device attribute to priority variables. //
            RegistryObject device_parameter = null;
            object parameter_id = null;

            // Check all device attributes that are related to this one and add them to priority list. //
            device_parameter = _device_attribute.GetRelatedObject(typeof(AVDECC_UDP.Control));

            if (device_parameter != null)
            {
                parameter_id = device_parameter.Id;
            }

            // If we found the variable, mark it based on the _is_high_priority bool. //
            if (device_parameter != null)
            {
                found_variable = true;
                lock (priority_variables)
                {
                    if (_is_high_priority)
                    {
                        // Keyed by the control registry id, so marking the same control high
                        // priority twice leaves one entry.
                        priority_variables[parameter_id] = device_parameter;
                    }
                    else
                    {
                        priority_variables.Remove(parameter_id);
                    }
                }
            }

            // Related device attributes that affect this one, or are affected by it, //
            // should also be added to priority list. //
            var converters = SystemDictionaries.DeviceAttributeConverters.SystemDictionary[_device_attribute.Name];
            // Attributes named as converter outputs of this one get the same priority, so values
            // derived from it are polled together.
            if (converters != null)
            {
                foreach (var converter in converters)
                {
                    int count = 0;
                    while (Device == null)
                    {
                        if (++count > 50)
                        {
                            return;
                        }
                        System.Threading.Thread.Sleep(100);
                    }
                    // Only converters for the matching network type apply: Dante devices use
                    // converters where IsCobraNet is false.
                    if (Device.IsDante == !converter.IsCobraNet)
                    {
                        if (converter.InputNames.Contains(_device_attribute.Name))
                        {
                            for (int i = 0; i < converter.OutputNames.Length; ++i)
                            {
                                string device_param_name = converter.OutputNames[i];

                                var device_param = Device.Attributes[device_param_name];
                                if (device_param != null)
                                {
                                    device_parameter = device_param.GetRelatedObject(typeof(AVDECC_UDP.Control));

                                    if (device_parameter != null)
                                    {
                                        parameter_id = device_parameter.Id;
                                    }

                                    // Mark based on _is_high_priority bool. //
                                    if (device_parameter != null)
                                    {
                                        found_variable = true;
                                        lock (priority_variables)
                                        {
                                            if (_is_high_priority)
                                            {
                                                priority_variables[parameter_id] = device_parameter;
                                            }
                                            else
                                            {
                                                priority_variables.Remove(parameter_id);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // If the list is starting, and we've passed some variables in, //
            // set it off in a thread that iterates the variables while bool is false. //
            lock (priority_variables)
                lock (_PollingPriorityVariables)
                    started_list = priority_variables.Count > 0 && found_variable && _PollingPriorityVariables.Add(priority_variables);
            if (started_list)
            {
                DALROTO.Objects.ThreadManager.Instance.AddAction(new Action(() =>
                {
                    // One loop runs per dictionary. It ends once the dictionary is empty; a later
                    // call that adds to it starts a new loop.
                    while (true)
                    {
                        // A full UpdateVariables pass takes precedence; polling waits in 100 ms
                        // steps until it finishes.
                        if (!Device.UpdatingVariables)
                        {
                            List<RegistryObject> priority_collection = null;
                            lock (priority_variables)
                            {
                                if (priority_variables.Count == 0)
                                {
                                    lock (_PollingPriorityVariables)
                                        _PollingPriorityVariables.Remove(priority_variables);
                                    return;
                                }
                                // A snapshot is taken under the lock, so the lists can change
                                // during the slow network reads.
                                priority_collection = priority_variables.Values.ToList<RegistryObject>();
                            }

                            var hasInstalledDSP = Device.RegistryObject.ObservableProperties["HasDSP"].Value;

                            // Meter values get a 190 ms round pause and no per-item pause; other
                            // values get 200 ms plus 20 ms after each read.
                            int sleep_time = (priority_variables == _HighestPriorityVariables) ? 190 : 200;
                            foreach (var priority in priority_collection)
                            {
                                // Check to see if variable update process is waiting and stop loop if it is. //
                                if (Device.UpdatingVariables) break;

                                // While beamsteering is active or being written, no values are
                                // read; the loop only sleeps.
                                if (!Convert.ToBoolean(Device.Attributes["InBeamsteering"].Value) && !Convert.ToBoolean(Device.Attributes["WritingBeamSteering"].Value))
                                {
                                    // Ensure thread safety of holding lock while editing device parameter. //
                                    lock (priority.GetRelatedObject(typeof(DALROTO.Objects.Device.Attribute)))
                                    {
                                        var control = priority.Data as Control;
                                        control.Get();

                                        object Value = priority.ObservableProperties["ValuesString"].Value;

                                        
                                        // Only sleep for variables that are not of the highest priority
                                        if (priority_variables != _HighestPriorityVariables)
                                            System.Threading.Thread.Sleep(20);
                                    }
                                }
                                else
                                {
                                    System.Threading.Thread.Sleep(sleep_time);
                                }
                            }
                            System.Threading.Thread.Sleep(sleep_time);
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Read the DSP version from the device if it is not known yet and mark the firmware job as done.
        /// </summary>
        public override void CheckCurrentFirmware()
        {
            if (Device.Attributes["Input DSP Version"].Value == null)
            {
                Device.ReadAmpDSPVersion();
            }

            Device.Attributes["DSP Firmware Job Done"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
        }

        /// <summary>
        /// Write the selected firmware file to the device DSP, restart it and read back the DSP version.
        /// </summary>
        public override void UpdateFirmware()
        {
            if (string.IsNullOrEmpty(SelectedFirmwareVersion as String))
            {
                return;
            }

            string[] file = System.IO.File.ReadAllLines(DSPFolder + Path.DirectorySeparatorChar + SelectedFirmwareVersion);
            // Writing "00" to "Column Index" resets the data address on the device before the
            // first block.
            Device.Attributes["Column Index"].Value = "00"; // Ensure reset of data address on device by writing //

            Device.Attributes["DSP Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = "0";
            Device.Attributes["DSP Firmware Job Done"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();

            int valid_data_lines = 0;

            for (int i = 0; i < file.Length; ++i)
            {
                string entire_line = file[i];

                if (validS19DataLine(entire_line))
                {
                    // Now, parse and build the strings to write. //
                    // Get the address specifier: S[1-3]. //
                    int address_specifier = int.Parse(entire_line.Substring(1, 1));
                    int byte_count = System.Convert.ToInt32(entire_line.Substring(2, 2), 16);

                    // For S3 this takes 6 hex characters starting at index 6, so only the lower 3
                    // bytes of the 4-byte address are sent.
                    string address = address_specifier == 1 ? entire_line.Substring(4, 4) : (address_specifier == 2 ? entire_line.Substring(4, 6) : entire_line.Substring(6, 6));
                    // Data starts after "Snnn" and the address, and leaves out the address and the
                    // checksum byte. For example, S1 with byte count 0x13 (19) gives 2 * (19 - 2 -
                    // 1) = 32 hex characters, which is 16 data bytes starting at index 8.
                    string data = entire_line.Substring(4 + (2 * (address_specifier + 1)), (2 * (byte_count - (address_specifier + 1) - 1)));

                    Device.Attributes["Input DSP.Flash Address"].Value = address;
                    Device.Attributes["Input DSP.Flash Data"].Value = data;
                    Device.Attributes["Input DSP.Flash Status"].Value = null;

                    // Up to 3 sends, each waiting up to 100 x 10 ms (about 1 second) for a status
                    // reply.
                    for (int try_count = 0; try_count < 3; ++try_count)
                    {
                        Device.SendMessage("Write Input DSP Block");
                        for (int j = 0; j < 100 && Device.Attributes["Input DSP.Flash Status"].Value == null; ++j)
                        {
                            System.Threading.Thread.Sleep(10);
                        }
                        if (Device.Attributes["Input DSP.Flash Status"].Value != null) break;
                    }

                    // Any status other than "00" ends the update: progress is set to 100 and a
                    // listed code throws. An unlisted code falls through, and flashing continues.
                    if (Device.Attributes["Input DSP.Flash Status"].Value != "00")
                    {
                        Device.Attributes["DSP Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = "100";
                        switch (Device.Attributes["Input DSP.Flash Status"].Value)
                        {
                            case "01":
                                throw new Exception("Address from file invalid.");
                            case "02":
                                throw new Exception("Write command verify failed.");
                            case "03":
                                throw new Exception("DSP communication timeout.");
                            case "04":
                                throw new Exception("DSP communication error.");
                            case null:
                                throw new Exception("Write command response timeout.");
                        }
                    }

                    ++valid_data_lines;
                }
                else
                {
                    // Lines that fail validation, including S0 and S7 to S9 header and trailer
                    // records, are skipped without stopping the update.
                    System.Console.WriteLine("BAD s19! line " + i);
                }

                // Progress uses the line index over the total, so it shows 99.x at best until the
                // final 100 below.
                Device.Attributes["DSP Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = Math.Round(((float)i / (float)file.Length) * 100, 1).ToString("F1");
                Device.Attributes["DSP Firmware Job Status"].RegistryObject.ObservableProperties["Value"].Value = Device.Attributes["DSP Firmware Job Percent"].Value + "%";

            }

            Device.Attributes["DSP Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = "100";
            Device.Attributes["DSP Firmware Job Status"].RegistryObject.ObservableProperties["Value"].Value = "Done! Restarting DSP...";
            Device.SendMessage("Input DSP Restart");

            // Gives the DSP 3 seconds to restart before its version is read back.
            System.Threading.Thread.Sleep(3000);
            Device.ReadAmpDSPVersion();

            Device.Attributes["DSP Firmware Job Done"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
        }

        /// <summary>
        /// Update device attributes - get all network values and update memory copies. Use sparingly - this can be processor intensive.
        /// </summary>
        public override void UpdateVariables()
        {
            // Setting this flag makes the priority polling loops pause until the full pass is
            // finished.
            Device.RegistryObject.ObservableProperties["UpdatingVariables"].Value = true;

            try
            {
            if (Device.GetRelatedObject(typeof(ManagedDanteLib.Device)) != null)
            {
                EndStation es = (Device.GetRelatedObject(typeof(ManagedDanteLib.Device)).Data as ManagedDanteLib.Device).DeviceEndStation;

                foreach (var key in es.Controls.Keys)
                {
                    // A control whose attribute has no related control object is skipped.
                    lock (Device.Attributes[key].RegistryObject)
                    {
                        var control = Device.Attributes[key].RegistryObject.GetRelatedObject(typeof(AVDECC_UDP.Control));
                        if (control == null) continue;
                        (control.Data as AVDECC_UDP.Control).Get();
                        object value = control.ObservableProperties["ValuesString"].Value;
                    }
                }
            }
            }
            finally
            {
                Device.RegistryObject.ObservableProperties["UpdatingVariables"].Value = false;
            }
        }

        #endregion

        /// <summary>
        /// Determine if the device has DSP status or not
        /// </summary>
        public override bool HasDSP
        {
            get
            {
                // Stays false until CreateDeviceAttributes has finished.
                if (!_initialized)
                    return false;

                // Any failure, such as no related Dante device, counts as having no DSP.
                try
                {
                    var es = (Device.GetRelatedObject(typeof(ManagedDanteLib.Device)).Data as ManagedDanteLib.Device).DeviceEndStation;

                    return es.Controls.Keys.Count > 0;
                }
                catch(Exception e)
                {
                    return false;
                }
            }
        }

        private string dspFolder = "";
        /// <summary>
        /// The path to the DSP folder where the firmware files are located when updating over the network.
        /// </summary>
        public string DSPFolder
        {
            get { return dspFolder;}
            set
            {
                if (value != dspFolder)
                {
                    dspFolder = value;
                }
            }
        }

        /// <summary>
        /// Get all firmware versions available for the device.
        /// </summary>
        /// <returns>List of firmware file names available in the DSP folder.</returns>
        public override IEnumerable GetFirmwareVersions_All()
        {
            return GetFirmwareVersions_Compatible();
        }

        /// <summary>
        /// Get all firmware versions compatible with the device.
        /// </summary>
        /// <returns>List of compatible firmware file names available in the DSP folder.</returns>
        public override IEnumerable GetFirmwareVersions_Compatible()
        {
            List<string> res = new List<string>();

            // An empty folder means no firmware is offered. A folder that is set but missing gets
            // created, and the list stays empty.
            if (DSPFolder!="")
            {
                if (!Directory.Exists(DSPFolder))
                    Directory.CreateDirectory(DSPFolder);
                try
                {
                    // ICx-RD devices match only "ICx-RD_Input_DSP*.s19"; all others match
                    // "Generic_Input_DSP*.s19".
                    string model = "Generic";
                    if (Device.IsIconyx)
                    {
                        model = "ICx-RD";
                    }

                    string[] exist_files = Directory.GetFiles(dspFolder, model + "_Input_DSP*.s19");
                    for (int i = 0; i < exist_files.Length; ++i)
                        exist_files[i] = exist_files[i].Replace(dspFolder + Path.DirectorySeparatorChar, "");
                    res.AddRange(exist_files);
                }
                catch (Exception error) { }
            }

            return res;
        }


        private bool validS19DataLine(string line)
        {
            // Quickly remove malformed or null strings. //
            if (line == null) return false;
            // Six characters is the shortest that holds the record type and byte count.
            if (line.Length < 6) return false;
            if (line[0] != 'S') return false;
            if ((line[1] != '1') && (line[1] != '2') && (line[1] != '3')) return false;

            // Value will be from 2 to 3F, but must match actual string length in bytes / 2. //
            int count_value = Convert.ToInt32(line.Substring(2, 2), 16);

            // The byte count covers the address, data and checksum, so the line length must be 4 +
            // 2 * count. For example, count 0x13 requires 42 characters.
            if (line.Length != (2 * count_value) + 4) return false;

            // Determine valid checksum. S19 format states check is based on one's complement (~). //
            byte hex_sum = 0;
            byte hex_given = Convert.ToByte(line.Substring(line.Length - 2, 2), 16);

            // The sum runs over the count, address and data bytes, wrapping in a byte; the
            // checksum byte itself is left out.
            for (int i = 2; i < line.Length - 2; i += 2)
            {
                hex_sum += Convert.ToByte(line.Substring(i, 2), 16);
            }

            byte checksum = (byte)(~hex_sum);

            if (hex_given != checksum) return false;
            return true;
        }
    }
}

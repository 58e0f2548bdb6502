/*
 * Reads, builds, writes and exports beam steering data for an array device, passing most state
 * through named attributes of the device and its configuration. CreateConfiguration reads working
 * memory and presets through GetFromDevice, decodes the column 00 strings into a fresh RHArray,
 * and relates it with an RHProject to the configuration. The save methods encode those objects
 * into shared buffer attributes, send and verify them in up to three rounds, then stream FIR
 * blocks. "Column Index" must be set before each per-column call, and status text containing
 * "Done" steers the retries. Export runs GenerateEASEFiles_Start, one Step per element, then
 * Finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObveVan.DALROTO.Objects;
using BeamWare2.Objects;
using BeamWare2.Communication;
using System.IO;
using System.Globalization;

namespace ObveVan.DALROTO.Modules.AFMG.BeamSteering
{
    /// <summary>
    /// Beam Steering Control and Monitoring module.
    /// </summary>
    public class Manager : BeamSteeringManager
    {
        //HashTable from array names as they appear on area to the RHArrayType
        private static StringKeyTree<RHArrayType> _ICLiveXArrayTypes;

        private bool _Fake = false;
        /// <summary>
        /// Default constructor
        /// </summary>
        public Manager()
        {
            // Registers RHProject and RHArray with the system registry. CreateConfiguration later
            // wraps instances of both in RegistryObject entries related to the configuration, and
            // the save and export methods fetch them back by these same types.
            SystemRegistry.Instance.AddType(typeof(RHProject));
            SystemRegistry.Instance.AddType(typeof(RHArray));
        }

        /// <summary>
        /// Fills the shared lookup once, before any instance exists. Each key is the RHArrayType
        /// names of a group's columns, in column order, joined with "."; _GetRHArrayType builds its
        /// array group key the same way. For example, a two-column group whose columns resolve to
        /// ICLiveX and ICLiveLX gives "ICLiveX.ICLiveLX", which finds the ICLiveXL_ICLiveX_2_Bottom
        /// entry below. Any key not listed here makes _GetRHArrayType return _Unknown for that
        /// group.
        /// </summary>
        static Manager()
        {
            _ICLiveXArrayTypes = new StringKeyTree<RHArrayType>();
            // Single-name keys serve one-column array groups, whose joined key is the name of that
            // one column's type with no separator.
            _ICLiveXArrayTypes["ICLiveX"] = RHArrayType.ICLiveX;
            _ICLiveXArrayTypes["ICLiveXL"] = RHArrayType.ICLiveXL;
            _ICLiveXArrayTypes["ICLiveLX"] = RHArrayType.ICLiveLX;
            _ICLiveXArrayTypes["ICLiveXS"] = RHArrayType.ICLiveXS;

            _ICLiveXArrayTypes["ICLiveXS.ICLiveXL.ICLiveLX"] = RHArrayType.ICLiveXS_ICLiveXL_ICLiveSX_All;
            _ICLiveXArrayTypes["ICLiveX.ICLiveX"] = RHArrayType.ICLiveX_ICLiveX_All;
            _ICLiveXArrayTypes["ICLiveX.ICLiveX.ICLiveX"] = RHArrayType.ICLiveXL_ICLiveX_BottomToTop;
            _ICLiveXArrayTypes["ICLiveX.ICLiveX.ICLiveX.ICLiveX"] = RHArrayType.ICLiveXS_ICLiveX_3_Bottom;
            _ICLiveXArrayTypes["ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX"] = RHArrayType.ICLiveXL_ICLiveX_3_Bottom;
            _ICLiveXArrayTypes["ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX"] = RHArrayType.ICLiveXS_ICLiveXL_ICLiveXL_TopToBottom;
            _ICLiveXArrayTypes["ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX"] = RHArrayType.ICLiveXS_ICLiveX_3_Top;
            _ICLiveXArrayTypes["ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX"] = RHArrayType.ICLiveXS_ICLiveXL_ICLiveXL_BottomToTop;
            _ICLiveXArrayTypes["ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX"] = RHArrayType.ICLiveXS_ICLiveX_5;
            _ICLiveXArrayTypes["ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX.ICLiveX"] = RHArrayType.ICLiveXL_ICLiveX_3_BTT;
            _ICLiveXArrayTypes["ICLiveXL.ICLiveLX"] = RHArrayType.ICLiveXS_ICLiveX_2_Bottom;
            _ICLiveXArrayTypes["ICLiveXL.ICLiveX"] = RHArrayType.ICLiveXS_ICLiveLX_2_Bottom;
            _ICLiveXArrayTypes["ICLiveXL.ICLiveX.ICLiveX"] = RHArrayType.ICLiveXS_ICLiveXL_ICLiveX_BottomToTop;
            _ICLiveXArrayTypes["ICLiveXL.ICLiveX.ICLiveLX"] = RHArrayType.ICLiveXS_ICLiveSX_ICLiveXL_BottomToTop;
            _ICLiveXArrayTypes["ICLiveXL.ICLiveX.ICLiveX.ICLiveLX"] = RHArrayType.ICLiveXS_ICLiveSX_ICLiveXL_TopToBottom;
            _ICLiveXArrayTypes["ICLiveX.ICLiveLX"] = RHArrayType.ICLiveXL_ICLiveX_2_Bottom;
            _ICLiveXArrayTypes["ICLiveX.ICLiveX.ICLiveLX"] = RHArrayType.ICLiveXS_ICLiveXL_All_Top;
            _ICLiveXArrayTypes["ICLiveX.ICLiveX.ICLiveX.ICLiveLX"] = RHArrayType.ICLiveXL_ICLiveX_3_Top;

        }

        /// <summary>
        /// Creates all the necessary objects required by the BeamSteering Module.
        /// </summary>
        public override void CreateObjects(bool _get_from_device = true)
        {
            // Only Iconyx devices or devices with presets get beam steering objects. For any other
            // device this call does nothing, so this path relates no RHProject or RHArray to the
            // configuration.
            if (DeviceConfiguration.IsIconyx || DeviceConfiguration.HasPresets)
            {
                // Sets the data address attribute to the fixed text "20" before reading.
                // SaveToDevicePreset later overwrites the same attribute with the chosen preset.
                DeviceConfiguration.Attributes["Beamsteering Data Address"].Value = "20";

                CreateConfiguration(DeviceConfiguration, _get_from_device);
            }

        }

        /// <summary>
        /// Maps a configuration to an RHArrayType. It matches the model name, with any " Array
        /// Group" suffix removed, against known prefixes, then uses "Total Columns" and the LM unit
        /// flags. Array groups recurse: each related column configuration is classified on its own
        /// and the results are combined. A name or count with no matching branch ends at _Unknown.
        /// CreateConfiguration then skips loading data, and the file name methods put "_Unknown"
        /// into their names.
        /// </summary>
        public static RHArrayType _GetRHArrayType(Device.Configuration _configuration)
        {
            #region raw configuration values
            string deviceName = _configuration.Model.Replace(" Array Group", "");
            // Values are parsed up front with base 10, so a non-numeric "Total Columns" throws
            // here, even on branches that never use the count. The four LM flags must likewise
            // parse as Boolean text.
            int totalColumns = Convert.ToInt32(_configuration.Attributes["Total Columns"].Value, 10);
            bool isLMunit0 = Convert.ToBoolean(_configuration.Attributes["IsLM Unit 0"].Value);
            bool isLMunit1 = Convert.ToBoolean(_configuration.Attributes["IsLM Unit 1"].Value);
            bool isLMunit2 = Convert.ToBoolean(_configuration.Attributes["IsLM Unit 2"].Value);
            bool isLMunit3 = Convert.ToBoolean(_configuration.Attributes["IsLM Unit 3"].Value);
            #endregion

            #region RHArrayType from device names
            // In the Iconyx family the explicit model prefixes are tested first. A name starting
            // "IC16/8" therefore returns Iconyx16_8_All before the column-count fallback is
            // reached. "-HD" anywhere in the name also takes priority over the count.
            if (deviceName.StartsWith("Iconyx") || deviceName.StartsWith("IC8") || deviceName.StartsWith("IC16") || deviceName.StartsWith("IC24") || deviceName.StartsWith("IC32"))
            {
                if (deviceName.StartsWith("Iconyx16/8") || deviceName.StartsWith("IC16/8")) return RHArrayType.Iconyx16_8_All;
                if (deviceName.StartsWith("Iconyx32/16") || deviceName.StartsWith("IC32/16")) return RHArrayType.Iconyx_32_16_All;
                if (deviceName.StartsWith("Iconyx16-8") || deviceName.StartsWith("IC16-8")) return RHArrayType.Iconyx_16_8_8;
                if (deviceName.StartsWith("Iconyx24-16") || deviceName.StartsWith("IC24-16")) return RHArrayType.Iconyx_24_16_16;
                if (deviceName.StartsWith("Iconyx32-24") || deviceName.StartsWith("IC32-24")) return RHArrayType.Iconyx_32_24_24;
                if (deviceName.Contains("-HD")) return RHArrayType.Iconyx_1_HD;

                // With no matching prefix, the type comes from the column count. Hybrid
                // configurations map 1 to 3 columns and plain ones map 1 to 4; any other count
                // falls through to _Unknown at the end. For example, a plain configuration with
                // "Total Columns" 3 gives Iconyx24.
                if (_configuration.IsHybrid)
                {
                    switch (totalColumns)
                    {
                        case 1:
                            return RHArrayType.Iconyx_16_8_8;
                        case 2:
                            return RHArrayType.Iconyx_24_16_16;
                        case 3:
                            return RHArrayType.Iconyx_32_24_24;
                    }
                }
                else
                {
                    switch (totalColumns)
                    {
                        case 1:
                            return RHArrayType.Iconyx8;
                        case 2:
                            return RHArrayType.Iconyx16;
                        case 3:
                            return RHArrayType.Iconyx24;
                        case 4:
                            return RHArrayType.Iconyx32;
                    }
                }
            }
            else
            {
                // In the ICL family, names starting ICLX, ICLL or ICLiveX take the first branch.
                // Other ICL models are classified by their LM unit flags and column count.
                if (deviceName.StartsWith("ICL"))
                {
                    if (deviceName.StartsWith("ICLX") || deviceName.StartsWith("ICLL") || deviceName.StartsWith("ICLiveX"))
                    {
                        // A model name starting "ICLX-1" returns _Unknown here, before the array
                        // group check is made.
                        if (deviceName.StartsWith("ICLX-1")) return RHArrayType._Unknown;

                        // For an array group, each of the totalColumns related column
                        // configurations is classified recursively by index, and the names are
                        // joined with "." in index order. Two columns classified ICLiveXL and
                        // ICLiveX give "ICLiveXL.ICLiveX". The order of the related objects
                        // therefore decides the key, and the same columns in another order can
                        // yield a different type or _Unknown.
                        if (_configuration.ConfigurationType.Contains("Array Group"))
                        {
                            string tKey = "";
                            for (int col = 0; col < totalColumns; col++)
                            {
                                // Assumes a related Device.Configuration exists at every index
                                // below totalColumns. Each one is passed straight into the
                                // recursive call.
                                Device.Configuration columnConfiguration = _configuration.GetRelatedObject(typeof(Device.Configuration), col).Data as Device.Configuration;
                                if (col > 0)
                                {
                                    tKey += ".";
                                }
                                // The separator is added only before the second and later names,
                                // so one column yields a bare name such as "ICLiveX".
                                tKey += _GetRHArrayType(columnConfiguration).ToString();
                            }
                            // The key must appear in KeyNames and also resolve to a subtree
                            // through GetSubTree; if either test fails, the group is _Unknown.
                            if (_ICLiveXArrayTypes.KeyNames.Contains(tKey))
                            {
                                KeyTree<string, RHArrayType> tNode = _ICLiveXArrayTypes.GetSubTree(tKey);
                                if (tNode != null)
                                {
                                    return tNode.Data;
                                }
                            }
                            return RHArrayType._Unknown;
                        }
                        else
                        {
                            // A single ICLX-family unit that is not part of a group is typed from
                            // its model prefix. The four prefixes cannot shadow one another,
                            // because the character after "ICL" differs in each. With more than
                            // one column, or any other prefix such as "ICLiveX", the result is
                            // _Unknown.
                            if (totalColumns == 1)
                            {
                                if (deviceName.StartsWith("ICLX-")) { return RHArrayType.ICLiveX; }
                                if (deviceName.StartsWith("ICLXL-")) { return RHArrayType.ICLiveXL; }
                                if (deviceName.StartsWith("ICLLX-")) { return RHArrayType.ICLiveLX; }
                                if (deviceName.StartsWith("ICLXS-")) { return RHArrayType.ICLiveXS; }
                            }
                        }
                    }
                    else {
                        // Other ICL models: if units 0 and 1 are not LM and unit 2 is, only a
                        // three-column configuration matches, giving ICLive_MidCutSub. With that
                        // flag pattern, any other count skips the switch below and ends at
                        // _Unknown. Every other flag pattern maps 1 to 4 columns to ICLive8_Single
                        // through ICLive32.
                        if (!isLMunit0 && !isLMunit1 && isLMunit2)
                        {
                            if (totalColumns == 3)
                            {
                                return RHArrayType.ICLive_MidCutSub;
                            }
                        }
                        else
                        {
                            switch (totalColumns)
                            {
                                case 1:
                                    return RHArrayType.ICLive8_Single;
                                case 2:
                                    return RHArrayType.ICLive16;
                                case 3:
                                    return RHArrayType.ICLive24;
                                case 4:
                                   return RHArrayType.ICLive32;
                            }
                        }
                    }
                }
                else
                {
                    // ICSquared models map only the column counts listed in the switch. Counts 7,
                    // 9, 11 and anything above 12 have no case and end at _Unknown.
                    if (deviceName.StartsWith("ICSquared") || deviceName.StartsWith("IC²"))
                    {
                        switch (totalColumns)
                        {
                            case 1:
                                return RHArrayType.ICSquared1;
                            case 2:
                                return RHArrayType.ICSquared2;
                            case 3:
                                return RHArrayType.ICSquared3;
                            case 4:
                                return RHArrayType.ICSquared4;
                            case 5:
                                return RHArrayType.ICSquared5;
                            case 6:
                                return RHArrayType.ICSquared6;
                            case 8:
                                return RHArrayType.ICSquared64;
                            case 10:
                                return RHArrayType.ICSquared10;
                            case 12:
                                return RHArrayType.ICSquared12;
                        }
                    }
                    else
                    {
                        // A model starting "DC12/2" maps to ICPower42 whatever its column count.
                        if (deviceName.StartsWith("DC12/2"))
                        {
                            return RHArrayType.ICPower42;
                        }
                        else
                        {
                            // ICC models split two ways. Array groups are typed by column count,
                            // while a single unit is typed from its model prefix: ICC12/3,
                            // ICC24/3, ICC36/3 or ICC48/3. A single unit with any other ICC prefix
                            // ends at _Unknown.
                            if (deviceName.StartsWith("ICC"))
                            {
                                if (_configuration.ConfigurationType.Contains("Array Group"))
                                {
                                    switch (totalColumns)
                                    {
                                        case 1:
                                            return RHArrayType.ICCompactAllComponents;
                                        case 2:
                                            return RHArrayType.ICCompact_HBottomToTop;
                                        case 3:
                                            return RHArrayType.ICCompact_3Tall;
                                        default:
                                            // Four columns: if a related configuration exists at
                                            // index 2, the group is ICCompact_4Groups outright.
                                            // Otherwise the configurations at indexes 0 and 1 are
                                            // classified on their own, in GroupPosition order. The
                                            // group is ICCompact_4Groups only when both come out
                                            // as ICCompact_HBottomToTop. Any other count above 3,
                                            // or any other pair, breaks out to _Unknown.
                                            if (totalColumns == 4)
                                            {
                                                Device.Configuration c0 = _configuration.GetRelatedObject(typeof(Device.Configuration), 0).Data as Device.Configuration;
                                                Device.Configuration c1 = _configuration.GetRelatedObject(typeof(Device.Configuration), 1).Data as Device.Configuration;

                                                if (_configuration.GetRelatedObject(typeof(Device.Configuration), 2) != null)
                                                {
                                                    return RHArrayType.ICCompact_4Groups;
                                                }

                                                RHArrayType c0ArrayType;
                                                RHArrayType c1ArrayType;
                                                if (c0.GroupPosition == 1 && c1.GroupPosition == 0)
                                                {
                                                    c0ArrayType = _GetRHArrayType(c1);
                                                    c1ArrayType = _GetRHArrayType(c0);
                                                }
                                                else{
                                                    c0ArrayType = _GetRHArrayType(c0);
                                                    c1ArrayType = _GetRHArrayType(c1);
                                                }
                                                if (c0ArrayType == RHArrayType.ICCompact_HBottomToTop && c1ArrayType == RHArrayType.ICCompact_HBottomToTop)
                                                {
                                                    return RHArrayType.ICCompact_4Groups;
                                                }
                                            }
                                            break;
                                    }
                                }
                                else
                                {
                                    if (deviceName.StartsWith("ICC12/3"))
                                    {
                                        return RHArrayType.ICCompactAllComponents;
                                    }
                                    else
                                    {
                                        if (deviceName.StartsWith("ICC24/3"))
                                        {
                                            return RHArrayType.ICCompact_HBottomToTop;
                                        }
                                        else
                                        {
                                            if (deviceName.StartsWith("ICC36/3"))
                                            {
                                                return RHArrayType.ICCompact_3Tall;
                                            }
                                            else
                                            {
                                                if (deviceName.StartsWith("ICC48/3"))
                                                {
                                                    return RHArrayType.ICCompact_4Groups;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            #endregion

            // Every branch that finds no match arrives here, so callers must treat _Unknown as an
            // ordinary result.
            return RHArrayType._Unknown;
        }

        /// <summary>
        /// Creates an instance of the beamsteering object and associates it to the device. Initializes it with default information, or from devices information
        /// </summary>
        /// <param name="_configuration"></param>
        /// <param name="_get_from_device"></param>
        public override void CreateConfiguration(Device.Configuration _configuration, bool _get_from_device = true)
        {
            // Builds a fresh RHProject and RHArray on each call. At the end they replace whatever
            // was previously related to the configuration, so steering data held only in the old
            // objects is no longer reachable from it.
            RHProject project = new RHProject();
            RHArray array = (new RHArray(project));

            // The column count comes from DeviceConfiguration, while the decoded strings below
            // come from the _configuration parameter. CreateObjects passes DeviceConfiguration for
            // both.
            int totalColumns = Convert.ToInt32(DeviceConfiguration.Attributes["Total Columns"].Value, 10);

            // IsBusy is raised for the whole read and cleared near the end. GetFromDevice also
            // sets IsBusy and clears it in its finally block, so observers see it drop after each
            // single read.
            if (Device != null)
            {
                Device.RegistryObject.ObservableProperties["IsBusy"].Value = true;
            }
            // The loop runs once for each column index from 0 to totalColumns - 1. A count of 0
            // skips all reading and decoding, and only the empty project and array are related
            // below.
            for (int i = 0; i < totalColumns; i++)
            {
                // The "Column Index" attribute's registry object is held while the index is set
                // and every read for that column runs. GetFromDevice names its target attributes
                // from a "Column Index" value, so the index must not change partway through.
                lock (DeviceConfiguration.Attributes["Column Index"].RegistryObject)
                {
                    // Forms the index text by prefixing a zero: i = 0 gives "00" and i = 3 gives
                    // "03". Attribute names such as "Microcontroller.Column 03.Beamsteering Lobe
                    // Data" are built from this text.
                    DeviceConfiguration.Attributes["Column Index"].Value = "0" + i;
                    if (_get_from_device)
                    {
                        // For array groups, the column 00 buffers are cleared before reading. A
                        // read that brings nothing back then leaves them null, and the decode step
                        // below treats that column as empty.
                        if (DeviceConfiguration.ConfigurationType.Contains("Array Group"))
                        {
                            DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].ValueBytes = null;
                            DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].ValueBytes = null;
                            DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].ValueBytes = null;

                        }

                        if (Device != null)
                        {

                            // If Device reports "Power" as false, the break leaves the whole
                            // column loop, not just this column. Later columns are neither read
                            // nor decoded, and column 0 also skips decoding because the break
                            // comes before it. The empty project and array are still related
                            // below.
                            if (!Convert.ToBoolean(Device.Attributes["Power"].Value))
                            {
                                break;
                            }
                            // These version reads and the "Status" message are sent once per
                            // column, before that column's steering data is read.
                            Device.ReadMicrocontrollerVersion();
                            Device.ReadAmpSerialNumber();
                            Device.ReadAmpDSPVersion();
                            Device.SendMessage("Status");
                        }
                    
                        // Reads working memory ("FF") first, then presets "00" to "09" formatted
                        // with "D2". Each column therefore costs eleven GetFromDevice calls, and
                        // each call sends lobe, focal point and audience read requests when the
                        // device is online.
                        GetFromDevice("FF");
                        for (int memoryAddress = 0; memoryAddress < 10; memoryAddress++)
                        {
                            string memoryAddr = memoryAddress.ToString("D2");
                            GetFromDevice(memoryAddr);
                        }
                    }
                }

                RHColumnData column = null;
                // Only the first pass decodes. The column 00 attributes supply the data for the
                // whole array, and later passes only perform the hardware reads above.
                if (i == 0)
                {
                    try
                    {
                        // The lock is taken on the registry entry stored under
                        // typeof(BeamSteeringManager), an object looked up by type rather than
                        // belonging to this instance. Any exception inside is caught and ignored
                        // below, so the project and array are still related to the configuration,
                        // possibly without steering data.
                        lock (SystemRegistry.Instance[typeof(BeamSteeringManager)])
                        {
                            // The column 00 lobe string falls into three cases. No bytes, or text
                            // made only of 'F' characters, gives an empty RHColumnData; anything
                            // else goes to the decoding RHColumnData constructor. In every case
                            // the position is 1 (i + 1 with i = 0) and the type comes from
                            // _GetRHArrayType.
                            if (_configuration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].ValueBytes == null)
                            {
                                column = new RHColumnData();
                                column.PosInArray = i + 1;
                                column.ArrayType = _GetRHArrayType(_configuration);
                            }
                            else if (_configuration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].Value.All(c => c == 'F'))
                            {
                                column = new RHColumnData();
                                column.PosInArray = i + 1;
                                column.ArrayType = _GetRHArrayType(_configuration);
                            }
                            else{
                                //Get the column with only lobe information
                                column = new RHColumnData(_configuration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].ValueBytes);
                                column.PosInArray = i + 1;
                                column.ArrayType = _GetRHArrayType(_configuration);
                            }
                            // The array label is the configuration's DeviceName in every case.
                            column.ArrayLabel = _configuration.DeviceName;

                            // Data is loaded into the array only when the array type is known.
                            // With no lobe bytes, the blank column is passed on alone. An all-'F'
                            // lobe string has bytes, so it takes the second path with its blank
                            // column. There, focal point and audience strings are applied unless
                            // they are null or made only of 'F'.
                            if (column.ArrayType != RHArrayType._Unknown)
                            {
                                if (_configuration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].ValueBytes == null)
                                {
                                    array.UpdateFromHardware(column);
                                }
                                else{

                                    if (_configuration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].Value != null)
                                    {
                                        if (!_configuration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].Value.All(c => c == 'F'))
                                        {
                                            // DecodeFP runs before UpdateFromHardware, so the
                                            // column handed to the array already carries its focal
                                            // points.
                                            column.DecodeFP(_configuration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].ValueBytes);
                                        }
                                    }
                                    array.UpdateFromHardware(column);

                                    if (_configuration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Value != null)
                                    {
                                        if (!_configuration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Value.All(c => c == 'F'))
                                        {
                                            // Audience bytes go to the array as a whole, after the
                                            // column has been loaded, rather than into the column
                                            // itself.
                                            array.UpdateFromHardwareExtraData(_configuration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].ValueBytes);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            // If the configuration has no related RHProject yet, a new RegistryObject is created
            // and related. Otherwise the existing RegistryObject keeps its identity and only its
            // Data is swapped, so anything holding that RegistryObject sees the new project.
            RegistryObject project_object = _configuration.GetRelatedObject(typeof(RHProject));
            if (project_object == null)
            {
                project_object = new RegistryObject(project);
                _configuration.RelateObject(project_object);
            }
            else
            {
                project_object.Data = project;
            }

            // The RHArray entry follows the same create-or-replace rule.
            RegistryObject array_object = _configuration.GetRelatedObject(typeof(RHArray));
            if (array_object == null)
            {
                array_object = new RegistryObject(array);
                _configuration.RelateObject(array_object);
            }
            else
            {
                array_object.Data = array;
            }

            // Marks the data as ready and clears IsBusy even if reading stopped early at the power
            // check or decoding threw.
            DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
            if (Device != null)
            {
                Device.RegistryObject.ObservableProperties["IsBusy"].Value = false;
            }


            // When the device is online and the data was built without reading hardware
            // (_get_from_device false), the fresh objects are written to the columns at once
            // through SaveToColumns.
            if (!Device.Configuration.IsOfflineMode)
            {
                if (!_get_from_device && Device != null)
                {
                    SaveToColumns();
                }
            }
        }

        /// <summary>
        /// Reads lobe, focal point and audience data for one memory location of the column named by
        /// Device's "Column Index". "FF" means working memory; any other value is shown as a preset
        /// number. Each reply arrives in a shared buffer attribute and is copied into a
        /// "Microcontroller.Column nn[.Preset pp].Beamsteering ..." attribute. Nothing is read if
        /// Device is null, offline, in network error, or reports firmware "x0.00.00". On return the
        /// lobe buffer again holds the lobe reply.
        /// </summary>
        public override void GetFromDevice(string MemoryAddress)
        {
            if (Device != null)
            {
                // IsBusy raised here is cleared in finally, even when the online check skips the
                // read or a step throws.
                Device.RegistryObject.ObservableProperties["IsBusy"].Value = true;
                try
                {
                    string columnIndex = Device.Attributes["Column Index"].Value;
                    // The firmware attribute name includes the column index; index "01" checks
                    // "Microcontroller.Column 01.Firmware Version".
                    if (Device.IsOnline && !Device.IsNetworkError && Device.Attributes["Microcontroller.Column " + columnIndex + ".Firmware Version"].Value != "x0.00.00")
                    {
                        //Lock in order not to use the same connection in two different lists
                        lock (Device.Attributes["Microcontroller.Beamsteering Lobe Data"].RegistryObject)
                        {
                            // Example: MemoryAddress "03" with index "01" gives "Reading Preset 03
                            // steering from Aux 1".
                            string status_running = "Reading " + (MemoryAddress == "FF" ? "Working Memory " : "Preset " + MemoryAddress) + " steering from " + DeviceProperName(columnIndex);
                            Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = status_running;

                            // "Preset" is set to MemoryAddress before the read messages are sent
                            // and is not restored afterwards. Any caller that needs a particular
                            // preset must set it again after this call.
                            Device.Attributes["Preset"].Value = MemoryAddress;

                            // Clearing the buffer first lets the wait below detect a fresh reply;
                            // a stale value would end the wait at once.
                            Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value = null;

                            //To read the lobe data, the delay is increased to automatically wait for the message to be fully loaded.
                            Device.DeviceMessageManager.ReceiveDelay = 100;

                            //Read Lobe Data, retry if not connected.
                            while (!Device.SendMessage("Beamsteering.Read Lobe Data") && !Device.IsNetworkError) ;

                            //Wait For Receive from Lobe Data
                            int count = 0;
                            // Waits for a lobe reply, polling every 100 ms. The inner loop also
                            // waits through an empty string, while the outer loop only tests for
                            // null. The only other way out is Device.IsNetworkError, so this
                            // thread keeps waiting until a reply arrives or a network error is
                            // flagged.
                            while (Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value == null && !Device.IsNetworkError)
                            {
                                while (string.IsNullOrEmpty(Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value) && !Device.IsNetworkError)
                                {
                                    // The pre-increment makes the 50th, 100th and later polls
                                    // resend the request. With 100 ms sleeps, an unanswered read
                                    // is repeated about every 5 s.
                                    if ((++count) % 50 == 0)
                                        while (!Device.SendMessage("Beamsteering.Read Lobe Data") && !Device.IsNetworkError) ;
                                    System.Threading.Thread.Sleep(100);
                                }
                            }
                            // A null reply, or one made only of '0' characters, is not stored, and
                            // the previous per-column value stays in place. A usable reply goes to
                            // the working-memory attribute for "FF" and to the ".Preset nn."
                            // attribute otherwise. Convert is called on that target after its
                            // Value is set.
                            if (Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value != null && !Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value.All(c => c == '0'))
                            {
                                if(MemoryAddress == "FF")
                                {
                                    Device.Attributes["Microcontroller.Column " + columnIndex + ".Beamsteering Lobe Data"].Value = Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
                                    Device.Attributes["Microcontroller.Column " + columnIndex + ".Beamsteering Lobe Data"].Convert();
                                }
                                else{
                                    // Example target for preset "03" on index "01":
                                    // "Microcontroller.Column 01.Preset 03.Beamsteering Lobe
                                    // Data".
                                    Device.Attributes["Microcontroller.Column " + columnIndex + ".Preset " + MemoryAddress + ".Beamsteering Lobe Data"].Value = Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
                                    Device.Attributes["Microcontroller.Column " + columnIndex + ".Preset " + MemoryAddress + ".Beamsteering Lobe Data"].Convert();
                                }
                                
                            }

                            // The lobe reply is kept in lobeReply while the buffer is cleared for
                            // the next reads. It is written back into the buffer after the
                            // audience read.
                            string lobeReply = Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
                            //Reset Client Buffer Lobe Data
                            Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value = null;


                            //Reset Client Buffer for Focal Point Data
                            Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value = null;

                            //Read Focal Point Data, retry if not connected.
                            while (!Device.SendMessage("Beamsteering.Read Focal Point Data") && !Device.IsNetworkError) ;

                            //Wait For Receive from Focal Point Data
                            count = 0;
                            // Same wait and resend rule as the lobe read. Unlike the lobe reply,
                            // focal point and audience replies are copied even when null, for
                            // example after a network error ends the wait.
                            while (Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value == null && !Device.IsNetworkError)
                            {
                                if ((++count) % 50 == 0)
                                    while (!Device.SendMessage("Beamsteering.Read Focal Point Data") && !Device.IsNetworkError) ;
                                System.Threading.Thread.Sleep(100);
                            }

                            if(MemoryAddress == "FF")
                            {
                                Device.Attributes["Microcontroller.Column " + columnIndex + ".Beamsteering Focal Point Data"].Value = Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
                                Device.Attributes["Microcontroller.Column " + columnIndex + ".Beamsteering Focal Point Data"].Convert();
                            }
                            else{
                                Device.Attributes["Microcontroller.Column " + columnIndex + ".Preset " + MemoryAddress + ".Beamsteering Focal Point Data"].Value = Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
                                Device.Attributes["Microcontroller.Column " + columnIndex + ".Preset " + MemoryAddress + ".Beamsteering Focal Point Data"].Convert();
                            }

                            //Reset Buffer for Audience Data
                            Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value = null;

                            //Read Audience Data, retry if not connected.
                            while (!Device.SendMessage("Beamsteering.Read Audience Data") && !Device.IsNetworkError) ;

                            //Wait For Receive from Audience Data
                            count = 0;
                            // The audience wait follows the focal point pattern: null cleared
                            // first, 100 ms polls, a resend on every 50th poll.
                            while (Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value == null && !Device.IsNetworkError)
                            {
                                if ((++count) % 50 == 0)
                                    while (!Device.SendMessage("Beamsteering.Read Audience Data") && !Device.IsNetworkError) ;
                                System.Threading.Thread.Sleep(100);
                            }

                            //Reset delay
                            Device.DeviceMessageManager.ReceiveDelay = 2000;
                            // Restoring the lobe reply is what SaveToColumn and
                            // SaveMetadataToColumnPreset compare against after calling
                            // GetFromDevice("FF"). Without it, their lobe comparison would see
                            // null instead of the device's reply.
                            Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value = lobeReply;

                            if(MemoryAddress == "FF")
                            {
                                Device.Attributes["Microcontroller.Column " + columnIndex + ".Beamsteering Audience Data"].Value = Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
                                Device.Attributes["Microcontroller.Column " + columnIndex + ".Beamsteering Audience Data"].Convert();
                            }
                            else{
                                Device.Attributes["Microcontroller.Column " + columnIndex + ".Preset " + MemoryAddress + ".Beamsteering Audience Data"].Value = Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
                                Device.Attributes["Microcontroller.Column " + columnIndex + ".Preset " + MemoryAddress + ".Beamsteering Audience Data"].Convert();
                            }

                            // Setting "... - Done!" and then a single space posts two value
                            // changes in a row, so observers of the status property see both.
                            Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = status_running + " - Done!";
                            Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = " ";
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are written to the console and not rethrown. Callers can only tell a
                    // failed read from a good one by the attribute values left behind.
                    Console.WriteLine(ex.Message + "\r\n" + ex.StackTrace);
                }
                finally
                {
                    Device.RegistryObject.ObservableProperties["IsBusy"].Value = false;
                }
            }
        }

        /// <summary>
        /// Encodes the current RHArray for every column into DeviceConfiguration's shared buffer
        /// attributes and copies the results into the per-column "Column 0i" attributes, without
        /// sending anything. One RHColumn is reused with only its position changed, so OfflineData
        /// is read again for each position. CreateConfiguration must already have related an
        /// RHProject and an RHArray.
        /// </summary>
        public override void Save()
        {
            RHProject project = DeviceConfiguration.GetRelatedObject(typeof(RHProject)).Data as RHProject;
            RHArray array = DeviceConfiguration.GetRelatedObject(typeof(RHArray)).Data as RHArray;
            RHColumn column = new RHColumn(project);
            column.Array = array;
            
            int totalColumns = Convert.ToInt32(this.DeviceConfiguration.Attributes["Total Columns"].Value, 10);
            for (int i = 0; i < totalColumns; i++)
            {
                column.PosInArray = i + 1;
                RHColumnData columnData = column.OfflineData;
                if (Device == null)
                {
                    // With no Device the encoding flag is true. Otherwise it is true only for the
                    // JSON_v2 and JSON_v3 message formats. Audience data is encoded from the array
                    // as a whole, not from the column.
                    DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = columnData.Encode(true);
                    DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].ValueBytes = array.EncodeExtra(true);
                }
                else
                {
                    DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = columnData.Encode(Device.MessageFormatType == Device.Message.FormatType.JSON_v2 || Device.MessageFormatType == Device.Message.FormatType.JSON_v3);
                    DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].ValueBytes = array.EncodeExtra(Device.MessageFormatType == Device.Message.FormatType.JSON_v2 || Device.MessageFormatType == Device.Message.FormatType.JSON_v3);
                }
                // Focal point encoding takes no format flag, so it is the same whether or not a
                // Device exists.
                DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].ValueBytes = columnData.EncodeFP();

                // Per-column names use "0" + i, giving "Microcontroller.Column 02.Beamsteering
                // Lobe Data" for i = 2. Each string is read back from the buffer attribute that
                // was just encoded.
                DeviceConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Lobe Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
                DeviceConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Focal Point Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
                DeviceConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Audience Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
            }
        }
        /// <summary>
        /// Writes every column in turn through SaveToColumn and joins the reports with line breaks.
        /// During the write, IsBeamSteeringReady is false, WritingBeamSteering is true and IsBusy
        /// is raised on Device; the status is blanked at the end. When Device is null it returns ""
        /// without touching any attribute.
        /// </summary>
        public override string SaveToColumns()
        {
            if (Device != null)
            {
                Device.RegistryObject.ObservableProperties["IsBusy"].Value = true;
                DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                string saveReport = "";
                int totalColumns = Convert.ToInt32(this.DeviceConfiguration.Attributes["Total Columns"].Value, 10);
                for (int i = 0; i < totalColumns; i++)
                {
                    if (i > 0) saveReport += Environment.NewLine;
                    // SaveToColumn reads "Column Index" to find its column, so the index must be
                    // set before the call. The lock on the configuration's registry object is held
                    // for that column's whole write.
                    DeviceConfiguration.Attributes["Column Index"].Value = "0" + i;
                    lock (DeviceConfiguration.RegistryObject)
                    {
                        saveReport += SaveToColumn();
                    }
                    // A 500 ms pause follows only the first column, and only when more columns
                    // come after it.
                    if (i == 0 && totalColumns > 1)
                        System.Threading.Thread.Sleep(500);
                }

                Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = " ";
                DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                Device.RegistryObject.ObservableProperties["IsBusy"].Value = false;
                return saveReport;
            }
            return "";
        }

        // Translates the column index to a more descriptive string
        private string DeviceProperName(string columnIndex) 
        {
            // Accepts "0", "00" and "02" alike, because leading zeros do not change the parsed
            // number. 0 gives "Master Column" and 2 gives "Aux 2". A null string converts to 0,
            // and non-numeric text throws.
            int colId = Convert.ToInt32(columnIndex);

            if (colId > 0)
            {
                return "Aux " + colId.ToString();
            }
            return  "Master Column";
        }

        /// <summary>
        /// Encodes the column named by "Column Index", then sends its lobe, audience and focal
        /// point data in up to three verified rounds. It then computes and sends its FIR
        /// coefficients, again in up to three verified rounds. The report names the column and adds
        /// "Metadata OK/Failed" and "FIR Data OK/Failed" lines, each judged by whether the status
        /// text contains "Done". With Device null, only the encoding is done.
        /// </summary>
        protected override string SaveToColumn()
        {
            string ret = "";
            // Starts from a zeroed 252-byte FIR block.
            DeviceConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes = new byte[252];

            RHProject project = DeviceConfiguration.GetRelatedObject(typeof(RHProject)).Data as RHProject;
            RHArray array = DeviceConfiguration.GetRelatedObject(typeof(RHArray)).Data as RHArray;
            RHColumn column = new RHColumn(project);
            column.Array = array;

            // Takes the second character of the index: "03" gives "3", which selects the "Column
            // Position 3" attribute and the CobraNet pause length. Only one character is taken, so
            // the index text is expected to be "00" to "09".
            string i = DeviceConfiguration.Attributes["Column Index"].Value.Substring(1, 1);
            ret = DeviceProperName(i) + ":" + Environment.NewLine;
            // The stored position is 0-based and PosInArray is 1-based, so a stored "1" gives
            // PosInArray 2. HardwareID is the whole index parsed as decimal: "03" gives 3.
            column.PosInArray = Convert.ToInt32(DeviceConfiguration.Attributes["Column Position " + i].Value, 10) + 1;
            column.HardwareID = Convert.ToInt32(DeviceConfiguration.Attributes["Column Index"].Value, 10);
            RHColumnData columnData = column.OfflineData;

            if (Device == null)
            {
                DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = columnData.Encode(true);
                DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].ValueBytes = array.EncodeExtra(true);
            }
            else
            {
                DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = columnData.Encode(Device.MessageFormatType == Device.Message.FormatType.JSON_v2 || Device.MessageFormatType == Device.Message.FormatType.JSON_v3);
                DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].ValueBytes = array.EncodeExtra(Device.MessageFormatType == Device.Message.FormatType.JSON_v2 || Device.MessageFormatType == Device.Message.FormatType.JSON_v3);
            }
            DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].ValueBytes = columnData.EncodeFP();

            DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value =
                DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
            DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value =
                DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
            DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value =
                DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;

            // With no Device, nothing is sent, and the report line reads "Sending metadata to ...
            // - Done!" for the column.
            if (Device == null)
            {
                ret += "Sending metadata to " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
                return ret;
            }

            float[,] myResp;
            // Up to three send-and-verify rounds, ending early once the status contains "Done".
            // "Preset" is set to "FF" before each send.
            for (int times = 0; times < 3; times++)
            {
                Device.Attributes["Preset"].Value = "FF";
                Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending metadata to " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value);
                Device.SendMessage("Beamsteering.Send Lobe Data");
                // With Device.IsCobraNet, each send is followed by a pause of 300 ms for an aux
                // column (i not "0") or 100 ms for the master.
                if (Device.IsCobraNet) System.Threading.Thread.Sleep(i != "0" ? 300 : 100);
                Device.SendMessage("Beamsteering.Send Audience Data");
                if (Device.IsCobraNet) System.Threading.Thread.Sleep(i != "0" ? 300 : 100);
                Device.SendMessage("Beamsteering.Send Focal Point Data");
                if (Device.IsCobraNet) System.Threading.Thread.Sleep(i != "0" ? 300 : 100);
                Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending metadata to " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
                System.Threading.Thread.Sleep(100);

                Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value);

                // There are two verification modes. With IsIEEE_1722_1 or IsDante, "Check Written"
                // is sent and the reply must end in "07". timeStart is taken once, so every
                // request in this round shares one 5 s budget, with a new request 150 ms after
                // each reply that does not match. Otherwise GetFromDevice("FF") reads the data
                // back, and the three strings must equal what was sent.
                if (Device.IsIEEE_1722_1 || Device.IsDante)
                {
                    DateTime timeStart = DateTime.Now;
                    while (true)
                    {
                        Device.Attributes["Beamsteering.Metadata Written"].Value = null;
                        Device.SendMessage("Beamsteering.Check Written");
                        // This inner wait ends when a reply sets the attribute or the 5 s limit
                        // passes.
                        while (Device.Attributes["Beamsteering.Metadata Written"].Value == null && (DateTime.Now - timeStart).TotalSeconds < 5)
                        {
                            System.Threading.Thread.Sleep(10);
                        }
                        if (Device.Attributes["Beamsteering.Metadata Written"].Value != null && Device.Attributes["Beamsteering.Metadata Written"].Value.EndsWith("07"))
                        {
                            Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
                            break;
                        }
                        if ((DateTime.Now - timeStart).TotalSeconds >= 5)
                        {
                            Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Failed!";
                            break;
                        }
                        System.Threading.Thread.Sleep(150);
                    }
                }
                else
                {
                    // b, a and f hold the strings just sent. GetFromDevice then fills the buffers
                    // with the device's replies, restoring the lobe reply last, so equal strings
                    // mean the device returned what was sent.
                    string b = Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
                    string a = Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
                    string f = Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
                    GetFromDevice("FF");
                    if (Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value == b &&
                        Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value == a &&
                        Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value == f)
                    {
                        // On a match, OnlineData takes OfflineData and the per-column attributes
                        // store the replies as read.
                        column.OnlineData = column.OfflineData;
                        Device.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value =
                            Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
                        Device.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value =
                            Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
                        Device.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value =
                            Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
                        
                        Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
                    }
                    else
                    {
                        Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Failed!";
                    }
                }



                // The retry decision rests on the status text alone: any status containing "Done"
                // ends the rounds.
                if ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done"))
                {
                    break;
                }
            }



            // The metadata line reports the last round's status, so three failed rounds give
            // "Metadata Failed". The FIR stage below runs whatever the metadata result.
            ret += "Metadata " + ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done") ? "OK" : "Failed") + Environment.NewLine;
            
            // getImpResponse returns a table indexed [row, tap]. This method reads eight
            // consecutive rows per column position, so channel z of this column is row z +
            // (PosInArray - 1) * 8.
            myResp = RHCommunicationBase.getImpResponse(column.OfflineData.lobes, column.Array.ArrayTypeBeamWare1Index, column.Array.PreEQ);

            // Up to three FIR rounds. Each round resends every block starting from ctn 0 and ends
            // early when the status contains "Done".
            for (int attempt = 0; attempt < 3; attempt++)
            {
                string lastComponent = "";
                Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending FIR data to " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value);

                System.Collections.Generic.List<byte> fir = new System.Collections.Generic.List<byte>();
                int ctn = 0;
                int j = 0;
                // channel_count is the channel count per column, computed as the array type's centre count
                // divided by Total Columns. Each channel has ii = 501 taps, which is 1503 bytes,
                // or about 6 blocks.
                for (int channel_count = BeamWare1.DCCReader.DCCCenters[column.Array.ArrayTypeBeamWare1Index] / Convert.ToInt32(DeviceConfiguration.Attributes["Total Columns"].Value, 10), ii = MagicLibrary.RHFilterDLLHelper.FIRLength, z = 0; z < channel_count; z++)
                {
                    for (int x = 0; x < ii; x++)
                    {
                        // Each coefficient is multiplied by 8388608 (2^23) and rounded before
                        // being split into three bytes, so 0.5 becomes 4194304. Example: at column
                        // position 2, channel 3 reads row 3 + 8 = 11.
                        tribyte f2 = new tribyte((int)Math.Round(myResp[z + (column.PosInArray - 1) * 8, x] * 8388608.0f));
                        fir.Add(f2.b1);
                        Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[j++] = f2.b1;
                        fir.Add(f2.b2);
                        Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[j++] = f2.b2;
                        fir.Add(f2.b3);
                        Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[j++] = f2.b3;

                        // A block is sent when it is full (84 taps of 3 bytes fill 252) or after
                        // the last tap of every eighth channel. A partly filled final block
                        // therefore goes out zero-padded at the end of each group of eight.
                        // lastComponent keeps the hex text of the last block sent, for the
                        // read-back checks. "Block" carries ctn as two hex digits, so the eleventh
                        // block is "0A".
                        if (j % 252 == 0 || (x == ii - 1 && (z + 1) % 8 == 0))
                        {
                            Device.Attributes["Microcontroller.Beamsteering FIR Data"].Value = ObveVan.DALROTO.Objects.Device.Message.Format.Content.AsString(Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes, "{0:X2}");
                            lastComponent = Device.Attributes["Microcontroller.Beamsteering FIR Data"].Value;
                            //set the address as the Hex representation of ctn, 2 digits
                            Device.Attributes["Block"].Value = ctn.ToString("X2");
                            ctn++;
                            Device.SendMessage("Beamsteering.Send FIR Data");
                            // Pause after each block: with IsCobraNet, 300 ms for aux columns and
                            // 200 ms for the master; for Dante or IEEE_1722_1 devices, 10 ms;
                            // otherwise none.
                            if (Device.IsCobraNet) System.Threading.Thread.Sleep(i != "0" ? 300 : 200);
                            else if (Device.IsDante || Device.IsIEEE_1722_1) System.Threading.Thread.Sleep(10);
                            // A new zeroed array replaces the sent one and j restarts at 0, so
                            // bytes from one block never carry into the next.
                            Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes = new byte[252];
                            j = 0;

                            // With IsCobraNet, every fourth block is read back. The read request
                            // is resent after each second of polling (100 x 10 ms) with no reply,
                            // and the loop stops if SendMessage returns false. Any reply other
                            // than lastComponent, including none, ends the round's sending: z and
                            // x are set to their limits and the break leaves the tap loop.
                            if (Device.IsCobraNet && ctn % 4 == 0)
                            {
                                Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value = null;
                                while (Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == null &&
                                    Device.SendMessage("Beamsteering.Read FIR Data"))
                                {
                                    for (int y = 0; y < 100 && Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == null; y++)
                                    {
                                        System.Threading.Thread.Sleep(10);
                                    }
                                }

                                if (Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value != lastComponent)
                                {
                                    z = channel_count;
                                    x = MagicLibrary.RHFilterDLLHelper.FIRLength;
                                    break;
                                }
                            }
                        }
                    }
                    // After each complete group of eight channels (z = 7, 15, ...), the blocks
                    // sent so far are verified before the next group starts.
                    if ((z + 1) % 8 == 0)
                    {
                        Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending FIR data to " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
                        Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value);
                        System.Threading.Thread.Sleep(500);
                        // The Dante / IEEE_1722_1 check polls the "FIR Data Written" reply every
                        // 100 ms within one 15 s budget, resending the request every 50 polls.
                        // Each group of eight channels owns 12 characters counted from the end of
                        // the reply: for z = 7 the last 12, for z = 15 the 12 before those. The
                        // group passes only when its field is "FFFFFFFFFFFF"; a failure leaves the
                        // channel loop.
                        if (Device.IsIEEE_1722_1 || Device.IsDante)
                        {
                            DateTime timeStart = DateTime.Now;
                            while (true)
                            {
                                int count = 0;
                                Device.Attributes["Beamsteering.FIR Data Written"].Value = null;
                                Device.SendMessage("Beamsteering.Check Written");
                                while (Device.Attributes["Beamsteering.FIR Data Written"].Value == null && (DateTime.Now - timeStart).TotalSeconds < 15)
                                {
                                    System.Threading.Thread.Sleep(100); // Delay between requests
                                    if ((++count) % 50 == 0)
                                        while (!Device.SendMessage("Beamsteering.Check Written") && !Device.IsNetworkError) ;
                                }
                                string written_flags = Device.Attributes["Beamsteering.FIR Data Written"].Value;
                                if (written_flags != null)
                                    written_flags = written_flags.Substring(written_flags.Length - (z + 1) / 8 * 12, 12);
                                if ("FFFFFFFFFFFF".Equals(written_flags))
                                {
                                    Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
                                    break;
                                }
                                if ((DateTime.Now - timeStart).TotalSeconds >= 15)
                                {
                                    Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Failed!";
                                    break;
                                }
                                System.Threading.Thread.Sleep(150);
                            }
                            System.Threading.Thread.Sleep(100);
                            if ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Failed"))
                            {
                                break;
                            }
                        }
                        else
                        {
                            // Other transports read the FIR data back and compare it with
                            // lastComponent, the last block sent. Polling runs in 10 ms steps with
                            // a new request every second. The comparison repeats every 150 ms
                            // until 10 s after timeStart.
                            DateTime timeStart = DateTime.Now;
                            while (true)
                            {
                                Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value = null;
                                while (Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == null &&
                                    Device.SendMessage("Beamsteering.Read FIR Data"))
                                {
                                    for (int y = 0; y < 100 && Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == null; y++)
                                    {
                                        System.Threading.Thread.Sleep(10);
                                    }
                                }

                                if (Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == lastComponent)
                                {
                                    Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
                                    break;
                                }
                                else if ((DateTime.Now - timeStart).TotalSeconds >= 10)
                                {
                                    Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Failed!";
                                    break;
                                }

                                System.Threading.Thread.Sleep(150);
                            }
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                }
                // The FIR round counts as successful when the last status set contains "Done",
                // which is the result of the last verification reached.
                if ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done"))
                {
                    break;
                }
            }
            // The FIR report line is derived from the status text in the same way as the metadata
            // line.
            ret += "FIR Data " + ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done") ? "OK" : "Failed") + Environment.NewLine;
            return ret;
        }

        /// <summary>
        /// Saves the content of the configuration into each column of the array.
        /// </summary>
        public override string[] SaveToArray()
        {

            // Writes each column of an array group through its own column configuration via
            // SaveToArrayColumn, and returns one report per column indexed by position. Flags and
            // status on the group configuration are set for the duration; IsBusy is raised only
            // when Device exists. A column that throws leaves its report entry null.
            if (Device != null)
                Device.RegistryObject.ObservableProperties["IsBusy"].Value = true;

            DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
            DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
            DeviceConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Writing to Array...";

            int totalColumns = Convert.ToInt32(this.DeviceConfiguration.Attributes["Total Columns"].Value, 10);

            string[] saveReports = new string[totalColumns];

            for (int i = 0; i < totalColumns; i++)
            {
                // Related column configurations are taken in index order. When a column has its
                // own Device, that device's CurrentConfiguration is used instead. It is set to one
                // column and given this column's three "Column 0i" strings, so the later steps
                // address that device directly.
                Device.Configuration columnConfiguration = DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)][i].Data as Device.Configuration;
                if (columnConfiguration.Device != null)
                {

                    Device.Configuration aux = columnConfiguration.Device.CurrentConfiguration;
                    aux.Attributes["Total Columns"].Value = "1";
                    aux.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Lobe Data"].Value
                        = columnConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Lobe Data"].Value;
                    aux.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Focal Point Data"].Value
                       = columnConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Focal Point Data"].Value;
                    aux.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Audience Data"].Value
                        = columnConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Audience Data"].Value;
                    columnConfiguration = aux;
                
                }
                // Each column configuration is set up as a one-column device: "Column Index" is
                // "00" and "Column Position 0" is the group index i. SaveToArrayColumn therefore
                // gets posInArray i + 1 and uses impulse rows i * 8 to i * 8 + 7.
                columnConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                columnConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                columnConfiguration.Attributes["Column Index"].Value = "00";
                columnConfiguration.Attributes["Column Position 0"].Value = i.ToString();

                lock (columnConfiguration.RegistryObject)
                {
                    try
                    {
                        // The position is read back from the attribute just written, so posInArray
                        // equals i + 1 and each report lands at index i.
                        int posInArray = Convert.ToInt32(columnConfiguration.Attributes["Column Position 0"].Value) + 1;
                        saveReports[posInArray - 1] = SaveToArrayColumn(columnConfiguration,"00",posInArray);
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // The column's flags are reset in finally, so they are cleared even when
                        // SaveToArrayColumn throws.
                        columnConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                        columnConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                    }
                }
            }

            object val;
            val = this.DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].Value;
            val = this.DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Value;
            val = this.DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].Value;


            // Raises PropertyChanged on the group's "Working Memory Lobe Data Present" value, so
            // observers re-evaluate it after the columns have been written.
            this.DeviceConfiguration.Attributes["Working Memory Lobe Data Present"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

            DeviceConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = " ";
            DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
            DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();

            if (Device != null)
            Device.RegistryObject.ObservableProperties["IsBusy"].Value = false;
            return saveReports;
        }

        /// <summary>
        /// Per-column counterpart of SaveToColumn for array groups. Encoding uses the group's
        /// RHProject and RHArray, while sending, status and verification go through
        /// columnConfiguration and its Device. Encoded strings are stored on both the column
        /// configuration and the group configuration, under the column's "Column Index", which
        /// SaveToArray sets to "00". With no column Device, nothing is sent.
        /// </summary>
        private string SaveToArrayColumn(Device.Configuration columnConfiguration, string columnIndex, int posInArray)
        {

            // IsBusy on the column's own device, if there is one, is raised here and cleared just
            // before the normal return at the end.
            Device columnDevice = columnConfiguration.Device;
            if (columnDevice != null)
                columnDevice.RegistryObject.ObservableProperties["IsBusy"].Value = true;

            string saveReport = columnConfiguration.DeviceName + ":" + Environment.NewLine;
            columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes = new byte[252];

            RHProject project = DeviceConfiguration.GetRelatedObject(typeof(RHProject)).Data as RHProject;
            RHArray array = DeviceConfiguration.GetRelatedObject(typeof(RHArray)).Data as RHArray;
            RHColumn column = new RHColumn(project);
            column.Array = array;

            // i is the second character of columnIndex; here it only chooses the CobraNet pause
            // lengths.
            string i = columnIndex.Substring(1, 1);
            column.PosInArray = posInArray;
            // HardwareID comes from columnIndex ("00" from SaveToArray gives 0), while the
            // position in the array comes from posInArray.
            column.HardwareID = Convert.ToInt32(columnIndex, 10);
            RHColumnData columnData = column.OfflineData;
            if (columnDevice == null)
            {
                columnConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = columnData.Encode(true);
                columnConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].ValueBytes = array.EncodeExtra(true);
            }
            else
            {
                columnConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = columnData.Encode(columnDevice.MessageFormatType == Device.Message.FormatType.JSON_v2 || columnDevice.MessageFormatType == Device.Message.FormatType.JSON_v3);
                columnConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].ValueBytes = array.EncodeExtra(columnDevice.MessageFormatType == Device.Message.FormatType.JSON_v2 || columnDevice.MessageFormatType == Device.Message.FormatType.JSON_v3);
            }
            columnConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].ValueBytes = columnData.EncodeFP();

            columnConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value =
                columnConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
            columnConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value =
                columnConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
            columnConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value =
                columnConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
            
            // Copies the same three strings into the group configuration, so the group also holds
            // the last column data written under that index.
            DeviceConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value =
                columnConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
            DeviceConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value =
                columnConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
            DeviceConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value =
                columnConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;

            if (columnDevice == null)
            {
                saveReport += "Sending metadata to " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";

                return saveReport;
            }

            float[,] myResp;
            // Same three-round metadata send and verify as SaveToColumn, but messages go through
            // columnConfiguration.SendMessage, and the transport flags are read from the column
            // configuration.
            for (int times = 0; times < 3; times++)
            {
                columnConfiguration.Attributes["Preset"].Value = "FF";
                columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending metadata to " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value);
                columnConfiguration.SendMessage("Beamsteering.Send Lobe Data");
                if (columnConfiguration.IsCobraNet) System.Threading.Thread.Sleep(i != "0" ? 300 : 100);
                columnConfiguration.SendMessage("Beamsteering.Send Audience Data");
                if (columnConfiguration.IsCobraNet) System.Threading.Thread.Sleep(i != "0" ? 300 : 100);
                columnConfiguration.SendMessage("Beamsteering.Send Focal Point Data");
                if (columnConfiguration.IsCobraNet) System.Threading.Thread.Sleep(i != "0" ? 300 : 100);
                columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending metadata to " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Done!";
                System.Threading.Thread.Sleep(100);

                columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value);

                if (columnConfiguration.IsDante || columnConfiguration.IsIEEE_1722_1)
                {
                    DateTime timeStart = DateTime.Now;
                    while (true)
                    {
                        columnConfiguration.Attributes["Beamsteering.Metadata Written"].Value = null;
                        columnConfiguration.SendMessage("Beamsteering.Check Written");
                        while (columnConfiguration.Attributes["Beamsteering.Metadata Written"].Value == null && (DateTime.Now - timeStart).TotalSeconds < 5)
                        {
                            System.Threading.Thread.Sleep(10);
                        }
                        if (columnConfiguration.Attributes["Beamsteering.Metadata Written"].Value != null && columnConfiguration.Attributes["Beamsteering.Metadata Written"].Value.EndsWith("07"))
                        {
                            columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Done!";
                            break;
                        }
                        if ((DateTime.Now - timeStart).TotalSeconds >= 5)
                        {
                            columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Failed!";
                            break;
                        }
                        System.Threading.Thread.Sleep(150);
                    }
                }
                else
                {
                    string b = columnConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
                    string a = columnConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
                    string f = columnConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
                    // The read-back is called on the BeamSteeringManager of the column
                    // configuration, not on this instance. Its results are compared with the
                    // strings stored in that configuration's buffers.
                    columnConfiguration.BeamSteeringManager.GetFromDevice("FF");
                    if (columnConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value == b &&
                        columnConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value == a &&
                        columnConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value == f)
                    {
                        column.OnlineData = column.OfflineData;
                        columnConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value =
                            columnConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
                        columnConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value =
                            columnConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
                        columnConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value =
                            columnConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;

                        columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Done!";
                    }
                    else
                    {
                        columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Failed!";
                    }

                }

                if ((columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done"))
                {
                    break;
                }
            }

            saveReport += "Metadata " + ((columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done") ? "OK" : "Failed") + Environment.NewLine;
            
            // This column's rows start at (posInArray - 1) * 8, so the third column reads rows 16
            // to 23.
            myResp = RHCommunicationBase.getImpResponse(column.OfflineData.lobes, column.Array.ArrayTypeBeamWare1Index, column.Array.PreEQ);

            for (int attempt = 0; attempt < 3; attempt++)
            {
                string lastComponent = "";
                columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending FIR data to " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value);

                System.Collections.Generic.List<byte> fir = new System.Collections.Generic.List<byte>();
                int ctn = 0;
                int j = 0;
                // The channel count is fixed at 8 here. A block is sent when full or after the
                // last tap of channel 7, and all blocks go out before the single verification that
                // follows.
                for (int channel_count = 8, ii = MagicLibrary.RHFilterDLLHelper.FIRLength, z = 0; z < channel_count; z++)
                {
                    for (int x = 0; x < ii; x++)
                    {
                        tribyte f2 = new tribyte((int)Math.Round(myResp[z + (column.PosInArray - 1) * 8, x] * 8388608.0f));
                        fir.Add(f2.b1);
                        columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[j++] = f2.b1;
                        fir.Add(f2.b2);
                        columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[j++] = f2.b2;
                        fir.Add(f2.b3);
                        columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[j++] = f2.b3;

                        if (j % 252 == 0 || (x == ii - 1 && z == channel_count - 1))
                        {
                            columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].Value = ObveVan.DALROTO.Objects.Device.Message.Format.Content.AsString(columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes, "{0:X2}");
                            lastComponent = columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].Value;

                            //set the address as the Hex representation of ctn, 2 digits
                            columnConfiguration.Attributes["Block"].Value = ctn.ToString("X2");
                            ctn++;
                            columnConfiguration.SendMessage("Beamsteering.Send FIR Data");
                            // The pause after each block is 300 ms for aux and 200 ms for the
                            // master when IsCobraNet is set, or 10 ms for Dante or IEEE_1722_1
                            // devices. columnDevice is not null on this path, because the null
                            // case returned earlier.
                            if (columnConfiguration.IsCobraNet) System.Threading.Thread.Sleep(i != "0" ? 300 : 200);
                            else if (columnDevice.IsDante || columnDevice.IsIEEE_1722_1) System.Threading.Thread.Sleep(10);

                            columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes = new byte[252];
                            j = 0;
                        }
                    }
                }
                columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending FIR data to " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Done!";
                columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value);

                System.Threading.Thread.Sleep(500);
                // The Dante / IEEE_1722_1 check waits up to 15 s from timeStart, polling every 100
                // ms, for a "FIR Data Written" reply whose last 12 characters are "FFFFFFFFFFFF".
                // That is the same field SaveToColumn checks for its first group of eight
                // channels.
                if (columnConfiguration.IsDante || columnConfiguration.IsIEEE_1722_1)
                {
                    DateTime timeStart = DateTime.Now;
                    while (true)
                    {
                        columnConfiguration.Attributes["Beamsteering.FIR Data Written"].Value = null;
                        columnConfiguration.SendMessage("Beamsteering.Check Written");
                        while (columnConfiguration.Attributes["Beamsteering.FIR Data Written"].Value == null && (DateTime.Now - timeStart).TotalSeconds < 15)
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                        if (columnConfiguration.Attributes["Beamsteering.FIR Data Written"].Value != null && columnConfiguration.Attributes["Beamsteering.FIR Data Written"].Value.EndsWith("FFFFFFFFFFFF"))
                        {
                            columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Done!";
                            break;
                        }
                        if ((DateTime.Now - timeStart).TotalSeconds >= 15)
                        {
                            columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Failed!";
                            break;
                        }
                        System.Threading.Thread.Sleep(150);
                    }
                    System.Threading.Thread.Sleep(100);
                }
                else {
                    // Otherwise the last block sent must read back unchanged. The request is sent
                    // once per pass, and the pass repeats every 150 ms until the 10 s limit from
                    // timeStart.
                    DateTime timeStart = DateTime.Now;
                    while (true)
                    {
                        columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value = null;
                        columnConfiguration.SendMessage("Beamsteering.Read FIR Data");
                        // This wait ends when a reply arrives or the 10 s limit passes.
                        while (columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == null && (DateTime.Now - timeStart).TotalSeconds < 10)
                        {
                            System.Threading.Thread.Sleep(100);
                        }

                        if (columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == lastComponent)
                        {
                            columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Done!";
                            break;
                        }
                        else if ((DateTime.Now - timeStart).TotalSeconds >= 10)
                        {
                            columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Failed!";
                            break;
                        }

                        System.Threading.Thread.Sleep(150);
                    }
                    System.Threading.Thread.Sleep(100);
                }
                if ((columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done"))
                {
                    break;
                }
            }
            saveReport += "FIR Data " + ((columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done") ? "OK" : "Failed") + Environment.NewLine;

            if (columnDevice != null)
                columnDevice.RegistryObject.ObservableProperties["IsBusy"].Value = false;
            return saveReport;
        }

        public void SaveToDevice1()
        {
        }

        //Save into the passed Device and memory address the SaveToDevice content
        public override void SaveToDevicePreset()
        {
            #region Fields Declaration
            RHProject project;
            RHArray array;
            RHColumn column;
            RHColumnData columnData;

            float[,] myResp;
            List<byte> bytes;

            int i;
            #endregion
            // Writes the array into a preset of Device as one image: the three metadata strings,
            // then 112 FIR blocks, then a read-back check. Data come from objects related to
            // Device itself rather than to DeviceConfiguration. The column is fixed at position 1,
            // so only impulse rows 0 to 7 are used. The target is Device's "Preset" attribute,
            // which must be set before the call.
            project = this.Device.GetRelatedObject(typeof(RHProject)).Data as RHProject;
            array = this.Device.GetRelatedObject(typeof(RHArray)).Data as RHArray;
            column = new RHColumn(project);
            column.Array = array;
            column.PosInArray = 1;
            columnData = column.OfflineData;

            // The encoding flag follows the JSON_v2 / JSON_v3 rule, and Device is used without a
            // null check throughout this method.
            this.Device.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = columnData.Encode(this.Device.MessageFormatType == Device.Message.FormatType.JSON_v2 || this.Device.MessageFormatType == Device.Message.FormatType.JSON_v3);
            this.Device.Attributes["Microcontroller.Beamsteering Audience Data"].ValueBytes = array.EncodeExtra(this.Device.MessageFormatType == Device.Message.FormatType.JSON_v2 || this.Device.MessageFormatType == Device.Message.FormatType.JSON_v3);
            this.Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].ValueBytes = columnData.EncodeFP();

            myResp = RHCommunicationBase.getImpResponse(column.OfflineData.lobes, column.Array.ArrayTypeBeamWare1Index, column.Array.PreEQ);
            bytes = new System.Collections.Generic.List<byte>();
            //build file with four chains of 0, 1, 2, 3
            for (i = 0; i < 8; i++)
            {
                string a, a2;
                // Chains 0 to 3 use prefix "B2" and chains 4 to 7 use "B4", and both halves reuse
                // the same four base addresses, 0x40600 + (i % 4) * FIRLength. Chain 5, for
                // instance, starts at 0x40600 + FIRLength with prefix "B4". Each tap adds w to the
                // base.
                a = (i < 4) ? "B2" : "B4";
                int b = (0x40600 + (i % 4) * MagicLibrary.RHFilterDLLHelper.FIRLength);
                for (int w = 0; w < MagicLibrary.RHFilterDLLHelper.FIRLength; w++)
                {
                    var c2 = new tribyte(b + w);
                    a2 = a + c2.ToString();
                    tribyte w2 = new tribyte((int)System.Math.Round(myResp[i + (column.PosInArray - 1) * 8, w] * 8388608.0f));
                    // The prefix plus the tribyte text is parsed as four hex byte pairs only when
                    // it is exactly eight characters long; any other tap adds nothing. Each
                    // accepted tap contributes seven bytes: four address bytes, then three
                    // coefficient bytes.
                    if (a2.Length == 8)
                    {
                        byte d = byte.Parse(a2.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
                        byte d2 = byte.Parse(a2.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                        byte d3 = byte.Parse(a2.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
                        byte d4 = byte.Parse(a2.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
                        bytes.AddRange(new byte[] { d, d2, d3, d4, w2.b1, w2.b2, w2.b3 });
                    }
                }
            }
            // Appends 168 bytes of 255. The send loop below reads 112 * 252 = 28224 bytes, so the
            // list must be at least that long for GetRange not to throw. With 501 taps per chain,
            // 8 * 501 * 7 = 28056 bytes plus these 168 gives exactly 28224.
            for (int w = 0; w < 168; w++)
            {
                bytes.Add(255);
            }
            // StatusGet stays false from here until just after the read-back below.
            this.Device.DeviceMessageManager.StatusGet = false;
            // The data address takes the current preset text, before GetFromDevice later replaces
            // "Preset" with "FF".
            this.Device.Attributes["Beamsteering Data Address"].Value = this.Device.Attributes["Preset"].Value;

            this.Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending metadata to Device";
            this.Device.SendMessage("ADC.Off");
            this.Device.Attributes["Sector Id"].Value = "1E";
            // The byte form of the sector replaces the "1E" text just set. It is 30 + 2 * preset,
            // with the preset parsed as hex, so preset "03" gives 36.
            this.Device.Attributes["Sector Id"].ValueBytes = new byte[] { (byte)(30 + 2 * Convert.ToByte(this.Device.Attributes["Preset"].Value, 16)) };
            this.Device.SendMessage("Erase Sector");
            // Waits one second after the erase before sending data.
            System.Threading.Thread.Sleep(1000);

            this.Device.SendMessage("Beamsteering.Send Lobe Data");
            this.Device.SendMessage("Beamsteering.Send Audience Data");
            this.Device.SendMessage("Beamsteering.Send Focal Point Data");
            

            this.Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending metadata to Device - Done!";
            this.Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending FIR data to Device";

            // Sends 112 blocks of 252 bytes. Each block's address is 128 + k written as lowercase
            // hex: k = 0 gives "80" and k = 111 gives "ef". There is no pause or per-block check
            // in this loop.
            for (byte k = 0; k < 112; k++)
            {
                this.Device.Attributes["Beamsteering FIR Data Address"].Value
                    = System.Convert.ToString((byte)(128 + k), 16);
                this.Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes = bytes.GetRange(252 * k, 252).ToArray();
                this.Device.SendMessage("Beamsteering.Send FIR Data To Preset");
            }
            this.Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending FIR data to Device - Done!";
            this.Device.SendMessage("ADC.On");

            this.Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying the update";

            // Keeps the three sent strings. GetFromDevice("FF") then reads working memory back,
            // and all three strings must match for the update to count as verified.
            String lobes = this.Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
            String audience = this.Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
            String focals = this.Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
            _Fake = true;
            GetFromDevice("FF");

            this.Device.DeviceMessageManager.StatusGet = true;
            // i is a boolean representing the comparison
            i = this.Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value == lobes &&
                this.Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value == audience &&
                this.Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value == focals
                    ? 1 : 0;

            if (i > 0)
            {
                column.OnlineData = column.OfflineData;
                this.Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying the update - Done!";
            }
            else
            {
                this.Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying the update - Failed!";
            }

            // Copies the read-back strings into the related Device.Configuration at index 3 of
            // Device, and points that configuration's RHArray entry at this array.
            var tConfig = this.Device.RelatedObjects[typeof(Device.Configuration)][3].Data as Device.Configuration;

            tConfig.Attributes["Microcontroller.Beamsteering Lobe Data"].Value = this.Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
            tConfig.Attributes["Microcontroller.Beamsteering Audience Data"].Value = this.Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
            tConfig.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value = this.Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
            tConfig.GetRelatedObject(typeof(RHArray), 0).Data = array;
        }

        /// <summary>
        /// Saves the steering order of every column into the current preset of the device.
        /// </summary>
        /// <returns></returns>
        public override string SaveMetadataToColumnsPreset()
        {
            // Writes only the lobe, audience and focal point metadata for every column, through
            // SaveMetadataToColumnPreset, using the stored per-column strings rather than the
            // current RHArray. No FIR data is sent. Flags are set during the write, and the joined
            // reports are returned; the result is "" when Device is null.
            if (Device != null)
            {
                DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                string ret = "";
                int totalColumns = Convert.ToInt32(this.DeviceConfiguration.Attributes["Total Columns"].Value, 10);
                for (int i = 0; i < totalColumns; i++)
                {
                    if (i > 0) ret += Environment.NewLine;
                    // SaveMetadataToColumnPreset reads this index to choose its column, so it is
                    // set before the locked call.
                    DeviceConfiguration.Attributes["Column Index"].Value = "0" + i.ToString();
                    lock (DeviceConfiguration.RegistryObject)
                    {
                        ret += SaveMetadataToColumnPreset();
                    }
                    // A 50 ms pause follows only the first column, and only when more columns come
                    // after it.
                    if (i == 0 && totalColumns > 1)
                        System.Threading.Thread.Sleep(50);
                }

                Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = " ";
                DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                return ret;
            }
            return "";
        }

        /// <summary>
        /// Decodes the stored lobe string of the column named by "Column Index" and re-encodes it
        /// with its current position, hardware id and array type. It copies the stored focal point
        /// and audience strings into the buffers and sends all three in up to three verified
        /// rounds. Results go to the working-memory attributes when Device's "Preset" is "FF", and
        /// to the ".Preset nn." attributes otherwise.
        /// </summary>
        protected override string SaveMetadataToColumnPreset()
        {
            string ret = "";
            RHColumnData columnData = new RHColumnData(DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].ValueBytes);
            Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes = new byte[252];

            string i = DeviceConfiguration.Attributes["Column Index"].Value.Substring(1, 1);
            ret = DeviceProperName(i) + ":" + Environment.NewLine;
            // Position and hardware id follow the same rules as in SaveToColumn: a stored position
            // of "1" gives 2, and index "03" gives 3.
            columnData.PosInArray = Convert.ToInt32(DeviceConfiguration.Attributes["Column Position " + i].Value, 10) + 1;
            columnData.HardwareID = Convert.ToInt32(DeviceConfiguration.Attributes["Column Index"].Value, 10);
            // The array type is taken from the whole configuration, so every column gets the
            // group's type.
            columnData.ArrayType = _GetRHArrayType(DeviceConfiguration);

            // Focal point and audience strings are passed through unchanged from the per-column
            // attributes; only the lobe data is re-encoded.
            DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value = DeviceConfiguration.Attributes[
                "Microcontroller.Column " +
                DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value;
            DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value = DeviceConfiguration.Attributes[
                "Microcontroller.Column " +
                DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value;

            if (Device == null)
            {
                DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = columnData.Encode(true);
            }
            else
            {
                DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = columnData.Encode(Device.MessageFormatType == Device.Message.FormatType.JSON_v2 || Device.MessageFormatType == Device.Message.FormatType.JSON_v3);
            }

            // Example: with Preset "02" and index "01", the lobe target is "Microcontroller.Column
            // 01.Preset 02.Beamsteering Lobe Data".
            if (Device.Attributes["Preset"].Value == "FF")
            {
                DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value =
                    DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
                DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value =
                    DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
                DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value =
                    DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
            }
            else
            {
                DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Preset " + Device.Attributes["Preset"].Value + ".Beamsteering Lobe Data"].Value =
                    DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
                DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Preset " + Device.Attributes["Preset"].Value + ".Beamsteering Focal Point Data"].Value =
                    DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
                DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Preset " + Device.Attributes["Preset"].Value + ".Beamsteering Audience Data"].Value =
                    DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
            }

            // Same three-round send and verify as SaveToColumn's metadata stage, with "order" in
            // the status text. No OnlineData update and no FIR stage follow.
            for (int times = 0; times < 3; times++)
            {
                Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Saving order to " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value);
                Device.SendMessage("Beamsteering.Send Lobe Data");
                if (Device.IsCobraNet) System.Threading.Thread.Sleep(i != "0" ? 300 : 100);
                Device.SendMessage("Beamsteering.Send Audience Data");
                if (Device.IsCobraNet) System.Threading.Thread.Sleep(i != "0" ? 300 : 100);
                Device.SendMessage("Beamsteering.Send Focal Point Data");
                if (Device.IsCobraNet) System.Threading.Thread.Sleep(i != "0" ? 300 : 100);
                System.Threading.Thread.Sleep(100);

                Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying order for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value);

                if (Device.IsDante || Device.IsIEEE_1722_1)
                {
                    DateTime timeStart = DateTime.Now;
                    while (true)
                    {
                        Device.Attributes["Beamsteering.Metadata Written"].Value = null;
                        Device.SendMessage("Beamsteering.Check Written");
                        while (Device.Attributes["Beamsteering.Metadata Written"].Value == null && (DateTime.Now - timeStart).TotalSeconds < 5)
                        {
                            System.Threading.Thread.Sleep(10);
                        }
                        if (Device.Attributes["Beamsteering.Metadata Written"].Value != null && Device.Attributes["Beamsteering.Metadata Written"].Value.EndsWith("07"))
                        {
                            Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying order for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
                            break;
                        }
                        if ((DateTime.Now - timeStart).TotalSeconds >= 5)
                        {
                            Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying order for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Failed!";
                            break;
                        }
                        System.Threading.Thread.Sleep(150);
                    }
                }
                else
                {
                    string b = Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
                    string a = Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
                    string f = Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
                    GetFromDevice("FF");
                    if (
                        Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value == b &&
                        Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value == a &&
                        Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value == f)
                    {
                        Device.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value =
                            Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
                        Device.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value =
                            Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
                        Device.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value =
                            Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;

                        Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying order for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
                    }
                    else
                    {
                        Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying order for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Failed!";
                    }
                }



                if ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done"))
                {
                    break;
                }
            }
            // The report line is "Metadata OK" or "Metadata Failed", according to whether the last
            // status contains "Done".
            ret += "Metadata " + ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done") ? "OK" : "Failed") + Environment.NewLine;

            return ret;
        }
        /// <summary>
        /// Copies all parameter objects from Source configuration into target configuration.
        /// </summary>
        /// <param name="_Source">Source configuration object</param>
        /// <param name="_Target">Target configuration object</param>
        public static void CopyBeamWareParameters(Device.Configuration _Source, Device.Configuration _Target)
        {
            // Gives each target column an RHColumnData built from the source column at the same
            // index. Both configurations must already have related RHArray objects. The target
            // needs at least as many columns as the source, or indexing throws; extra target
            // columns are left as they are.
            RHProject sourceProject = _Source.GetRelatedObject(typeof(RHProject)).Data as RHProject;
            RHArray sourceArray = _Source.GetRelatedObject(typeof(RHArray)).Data as RHArray;
            RHColumn[] sourceColumns = sourceArray.getColumns();

            RHProject targetProject = _Target.GetRelatedObject(typeof(RHProject)).Data as RHProject;
            RHArray targetArray = _Target.GetRelatedObject(typeof(RHArray)).Data as RHArray;
            RHColumn[] targetColumns = targetArray.getColumns();

            for (int i = 0; i < sourceColumns.Length; i++)
            {
                RHColumn sourceCol = sourceColumns[i];
                RHColumn targetCol = targetColumns[i];

                // The copy goes into OnlineData of the target column, and OfflineData is not
                // touched.
                targetCol.OnlineData = new RHColumnData(sourceCol);
            }
        }

        /// <summary>
        /// Implements the export EASE plugin, exports an EASE file
        /// </summary>
        public override void Export_EASE_Data()
        {
            // The output directory is the folder of FileName_XGLC with a separator appended,
            // because GenerateEASEFiles_Step joins it directly to file names.
            string directory = new FileInfo(FileName_XGLC).DirectoryName + Path.DirectorySeparatorChar;
            GenerateEASEFiles_Start(DeviceConfiguration);
            DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
            DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();

            int totalColumns = Convert.ToInt32(this.DeviceConfiguration.Attributes["Total Columns"].Value, 10);
            for (int i = 0; i < totalColumns; i++)
            {
                // For array configurations, each related column configuration, or its device's
                // CurrentConfiguration, is set up as a one-column device as in SaveToArray. Other
                // configurations use themselves, with "Column Index" set to "0" + i. Either way,
                // Step receives element i, which selects impulse rows i * 8 to i * 8 + 7.
                if (DeviceConfiguration.ConfigurationType.Contains("Array"))
                {
                    Device.Configuration columnConfiguration = DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)][i].Data as Device.Configuration;
                    if (columnConfiguration.Device != null)
                    {

                        Device.Configuration aux = columnConfiguration.Device.CurrentConfiguration;
                        aux.Attributes["Total Columns"].Value = "1";
                        aux.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Lobe Data"].Value
                            = columnConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Lobe Data"].Value;
                        aux.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Focal Point Data"].Value
                            = columnConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Focal Point Data"].Value;
                        aux.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Audience Data"].Value
                            = columnConfiguration.Attributes["Microcontroller.Column 0" + i.ToString() + ".Beamsteering Audience Data"].Value;
                        columnConfiguration = aux;
                    }

                    columnConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                    columnConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                    columnConfiguration.Attributes["Column Index"].Value = "00";
                    columnConfiguration.Attributes["Column Position 0"].Value = i.ToString();

                    lock (columnConfiguration.RegistryObject)
                    {
                        GenerateEASEFiles_Step(directory, columnConfiguration, i);
                    }
                }
                else
                {
                    DeviceConfiguration.Attributes["Column Index"].Value = "0" + i.ToString();
                    lock (DeviceConfiguration.RegistryObject)
                    {
                        GenerateEASEFiles_Step(directory, DeviceConfiguration, i);
                    }

                }
            }
            // Finish must come last; it closes the shared XGLC writer that Start opened.
            GenerateEASEFiles_Finish();
            DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
            DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
        }

        /// <summary>
        /// Builds "&lt;array type&gt;_lobes-&lt;center&gt;_&lt;size&gt;_&lt;degrees&gt;.xglc" with
        /// one "-" part per lobe and the center shown 1-based. One lobe with BeamCenter 0, LobeSize
        /// 4 and Degrees 5 on type ICLiveX gives "ICLiveX_lobes-1_4_5.0.xglc". With no lobes the
        /// result is "ICLiveX_.xglc". Degrees are formatted in the current culture, so the decimal
        /// mark can vary.
        /// </summary>
        public override string GenerateFileName_XGLC()
        {
            RHArray array = DeviceConfiguration.GetRelatedObject(typeof(RHArray)).Data as RHArray;
            string ret = array.Lobes.Count > 0 ? "lobes" : "";
            foreach (BeamWare2.Communication.RHColumnDataLobe l in array.Lobes)
            {
                ret += "-" + (l.BeamCenter + 1).ToString() + "_" + l.LobeSize + "_" + l.Degrees.ToString("F1");
            }
            ret = _GetRHArrayType(DeviceConfiguration).ToString() + "_" + ret + ".xglc";

            return ret;
        }

        #region Locals
        /// <summary>
        /// Opens StreamWriter_XGLC over FileName_XGLC, replacing any existing file, and writes the
        /// header and element count. Step writes into this writer and Finish closes it.
        /// </summary>
        protected void GenerateEASEFiles_Start(Device.Configuration _device_configuration)
        {
            //Create XGLC File
            StreamWriter_XGLC = new StreamWriter(FileName_XGLC);

            StreamWriter_XGLC.WriteLine("\"GLC\"");
            StreamWriter_XGLC.WriteLine("\"Format\", \"GLL Configuration\"");
            StreamWriter_XGLC.WriteLine("\"FormatVersion\", \"1.0\"");
            StreamWriter_XGLC.WriteLine("");
            StreamWriter_XGLC.WriteLine("\"Configuration\"");
            string a = "ICLive X";
            StreamWriter_XGLC.WriteLine("\t\"Used System\", \"" + a + "\", \"keyArrayLine\", \"LA\", 1.00, \"ObveVan\"");
            StreamWriter_XGLC.WriteLine("\t\"Frame\", \"keyFrame\"");
            StreamWriter_XGLC.WriteLine("\t\"Pinpoint Used\", \"No\"");
            StreamWriter_XGLC.WriteLine("\t\"Pinpoint\", 0");
            StreamWriter_XGLC.WriteLine("\t\"Angle\", 0.00");

            // "Elements" is the group's "Total Columns", which matches the number of Step calls
            // made by Export_EASE_Data.
            int totalColumns = Convert.ToInt32(_device_configuration.Attributes["Total Columns"].Value, 10);
            StreamWriter_XGLC.WriteLine("\t\"Elements\", " + totalColumns);
        }

        /// <summary>
        /// Appends one element to the XGLC file: its box type, eight inputs, and for each input a
        /// FIR filter entry. The entry's 251 frequency samples are written inline and also to a
        /// separate .etx file in _directory.
        /// </summary>
        protected void GenerateEASEFiles_Step(string _directory, Device.Configuration _device_configuration, int _element)
        {
            StreamWriter_XGLC.WriteLine("\t\t\"Element\"");

            string typeDevice = _device_configuration.Model.Replace(" Array Group", "");

            String boxType = "keyICL-X";
            // "ICLXL" is tested inside the "ICLX" branch because every ICLXL name also starts with
            // "ICLX"; testing only "ICLX" would label those boxes keyICLX. Names matching neither
            // prefix keep "keyICL-X".
            if(typeDevice.StartsWith("ICLX"))
            {
                if (typeDevice.StartsWith("ICLXL"))
                {
                    boxType = "keyICLXL_bottom";
                }
                else
                {
                    boxType = "keyICLX";
                }
            }
            else if(typeDevice.StartsWith("ICLLX"))
            {
                boxType = "keyICLLX_top";
            }

            StreamWriter_XGLC.WriteLine("\t\t\t\"Box Type\", \"" + boxType + "\"");
            StreamWriter_XGLC.WriteLine("\t\t\t\"Connecting Angle\", 0.00");
            StreamWriter_XGLC.WriteLine("\t\t\t\"Gain\", 0.00");
            StreamWriter_XGLC.WriteLine("\t\t\t\"Input Config\", \"InputConfig\"");

            int inputs = 8;
            StreamWriter_XGLC.WriteLine("\t\t\t\t\"Inputs\", " + inputs);

            // The impulse responses come from the group DeviceConfiguration's objects, while
            // HardwareID comes from the element's own configuration.
            RHProject project = DeviceConfiguration.GetRelatedObject(typeof(RHProject)).Data as RHProject;
            RHArray array = DeviceConfiguration.GetRelatedObject(typeof(RHArray)).Data as RHArray;
            RHColumn column = new RHColumn(project);
            column.Array = array;
            column.PosInArray = _element + 1;
            column.HardwareID = Convert.ToInt32(_device_configuration.Attributes["Column Index"].Value, 10);
            RHColumnData columnData = column.OfflineData;

            float[,] impResponse = RHCommunicationBase.getImpResponse(column.OfflineData.lobes, column.Array.ArrayTypeBeamWare1Index, column.Array.PreEQ);

            // 251 bins spaced 24000 / 250 = 96 Hz apart, so bin 0 is 0 Hz and bin 250 is 24000 Hz.
            int samples = 251;

            float[] frequency = new float[samples];
            double[] re = new double[samples], im = new double[samples];
            float deltaF = 24000f / (samples - 1);

            for (int j = 0; j < inputs; j++)
            {
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\"Input\"");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\"Internal Filter\", \"keyFilterDef1\"");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\"External Filter\"");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"GFB\"");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"Format\", \"General Lspk\"");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"FormatVersion\", \"1.0\"");
                StreamWriter_XGLC.WriteLine("");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"Bypass\", \"No\"");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"Gain\", 0.00");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"Delay\", 0.00");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"Invert Polarity\", \"No\"");
                StreamWriter_XGLC.WriteLine("");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"Filters\", 1");
                

                // Example: array type ICLiveX, element 0, input 0 gives "ICLiveX_box 0_FIR ch
                // 1.etx". The same name appears in the XGLC entry and on the file written below.
                String fileName = _GetRHArrayType(DeviceConfiguration).ToString() + "_box " + _element + "_FIR ch " + (j + 1).ToString() + ".etx";
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\"Filter\", \"" + fileName + "\", \"\"");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Kind of Filter\", \"FIR Filter\"");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Bypass\", \"No\"");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Gain\", 0.00");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Delay\", 0.00");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Frequency Samples\", " + samples);
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Time Samples\", 500");
                StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Sample Rate\", 48000.00");

                using (StreamWriter swFIR = new StreamWriter(_directory + fileName))
                {
                    swFIR.WriteLine("* SDA\tetx");
                    swFIR.WriteLine("* Version\t1. 0. 3\t" + DateTime.Now.ToString("G", new CultureInfo("en-US")));
                    swFIR.WriteLine("* Dll-Version\t1. 1. 3.8");
                    swFIR.WriteLine("");
                    swFIR.WriteLine("* Files\t1");
                    swFIR.WriteLine("* FileHeader\t1");
                    swFIR.WriteLine("* Channels\t1");
                    swFIR.WriteLine("* SampleRate[Hz]\t48000");
                    swFIR.WriteLine("* DataType\tFrequency(Real + Imag)");
                    swFIR.WriteLine("* DataSubType\tTransfer Function");
                    swFIR.WriteLine("* Unit\tValue");
                    swFIR.WriteLine("* Complex\tyes");
                    swFIR.WriteLine("* X-Values\tyes");
                    swFIR.WriteLine("* FileDate\t" + DateTime.Now.ToString("G", new CultureInfo("en-US")));
                    swFIR.WriteLine("* TimeSamples\t501");
                    swFIR.WriteLine("* Data\t" + samples + "\tLines");
                    swFIR.WriteLine("Hz\tValue\tValue");

                    // For each bin, the real and imaginary parts are sums of h[k]*cos and h[k]*sin
                    // of 2*pi*scan*k / FIRLength over all taps of row _element * 8 + j. The sign
                    // flip below leaves the imaginary part as a forward DFT gives it.
                    for (int scan = 0; scan < samples; scan++)
                    {
                        re[scan] = 0;
                        im[scan] = 0;
                        frequency[scan] = scan * deltaF;
                        for (int k = 0; k < MagicLibrary.RHFilterDLLHelper.FIRLength; k++)
                        {
                            re[scan] += impResponse[(_element * inputs) + j, k] * Math.Cos(2 * Math.PI * scan * k / MagicLibrary.RHFilterDLLHelper.FIRLength);
                            im[scan] += impResponse[(_element * inputs) + j, k] * Math.Sin(2 * Math.PI * scan * k / MagicLibrary.RHFilterDLLHelper.FIRLength);
                        }
                        // Change the sign of the imaginary part for correct phase
                        im[scan] = -im[scan];

                        // The .etx line uses default number formatting in the current culture,
                        // while the XGLC sample line forces en-US with 2 and 9 decimals. The two
                        // can therefore differ in their decimal mark.
                        swFIR.WriteLine(frequency[scan] + "\t" + re[scan] + "\t" + im[scan]);

                        StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\t\"Sample\", " + frequency[scan].ToString("F2", new CultureInfo("en-US")) + ", " + re[scan].ToString("F9", new CultureInfo("en-US")) + ", " + im[scan].ToString("F9", new CultureInfo("en-US")));
                    }
                    swFIR.Close();
                }

                StreamWriter_XGLC.WriteLine("");
                StreamWriter_XGLC.WriteLine("");

            }


            StreamWriter_XGLC.WriteLine("");
            StreamWriter_XGLC.WriteLine("");


        }

        /// <summary>
        /// Closes the writer opened by Start; any Step after this would fail on the closed writer.
        /// </summary>
        protected void GenerateEASEFiles_Finish()
        {
            StreamWriter_XGLC.Close();
        }
        #endregion


        // Writes the EASE files for a single column configuration into the directory specified
        protected void GenerateEASEFile(string _directory, Device.Configuration _device_configuration)
        {
            // Writes a single-element XGLC file and eight .etx files for one column configuration,
            // creating _directory when it is missing. _directory is joined directly to file names,
            // so it needs a trailing separator. The position comes from "Column Position n", where
            // n is the second character of "Column Index".
            RHProject project = _device_configuration.GetRelatedObject(typeof(RHProject)).Data as RHProject;
            RHArray array = _device_configuration.GetRelatedObject(typeof(RHArray)).Data as RHArray;
            RHColumn column = new RHColumn(project);
            column.Array = array;
            string i = _device_configuration.Attributes["Column Index"].Value.Substring(1, 1);
            column.PosInArray = Convert.ToInt32(_device_configuration.Attributes["Column Position " + i].Value, 10) + 1;
            column.HardwareID = Convert.ToInt32(_device_configuration.Attributes["Column Index"].Value, 10);
            RHColumnData columnData = column.OfflineData;
            float[,] impResponse = RHCommunicationBase.getImpResponse(column.OfflineData.lobes, column.Array.ArrayTypeBeamWare1Index, column.Array.PreEQ);

            // sampleRate holds half the rate, 24000, and is doubled when written, giving
            // "48000.00".
            int samples = 251,
                sampleRate = 48000 / 2,
                channels = 8;

            float[] frequency = new float[251];
            double[] re = new double[251], im = new double[251];

            float deltaF = 24000f / (samples - 1);

            // The lobe summary uses the same format as GenerateFileName_XGLC, for example
            // "lobes-1_4_5.0", and is empty when the array has no lobes.
            string typeLobe = array.Lobes.Count > 0 ? "lobes" : "";
            foreach (BeamWare2.Communication.RHColumnDataLobe l in array.Lobes)
            {
                typeLobe += "-" + (l.BeamCenter + 1).ToString() + "_" + l.LobeSize + "_" + l.Degrees.ToString("F1");
            }

            if (!Directory.Exists(_directory))
            {
                Directory.CreateDirectory(_directory);
            }

            using (StreamWriter glcWriter = new StreamWriter(_directory + "ObveVan_IC_Live-X_(v1,0)_" + typeLobe + ".xglc"))
            {

                glcWriter.WriteLine("\"GLC\"");
                glcWriter.WriteLine("\"Format\", \"GLL Configuration\"");
                glcWriter.WriteLine("\"FormatVersion\", \"1.0\"");
                glcWriter.WriteLine("");
                glcWriter.WriteLine("\"Configuration\"");
                glcWriter.WriteLine("\t\"Used System\", \"IC Live-X\", \"keyArrayLine\", \"LA\", 1.00, \"ObveVan\"");
                glcWriter.WriteLine("\t\"Frame\", \"keyFrame\"");
                glcWriter.WriteLine("\t\"Pinpoint Used\", \"No\"");
                glcWriter.WriteLine("\t\"Pinpoint\", 0");
                glcWriter.WriteLine("\t\"Angle\", 0.00");
                glcWriter.WriteLine("\t\"Elements\", " + 1);

                glcWriter.WriteLine("\t\t\"Element\"");
                glcWriter.WriteLine("\t\t\"Box Type\", \"keyICL-X\"");
                glcWriter.WriteLine("\t\t\"Connecting Angle\", 0.00");
                glcWriter.WriteLine("\t\t\"Gain\", 0.00");
                glcWriter.WriteLine("\t\t\"Input Config\", \"InputConfig\"");
                glcWriter.WriteLine("\t\t\t\"Inputs\", " + channels);


                // Uses impulse rows 0 to 7, with the channel number k alone as the row. The
                // channel files are named "FIR ch 1.etx" to "FIR ch 8.etx", so a second call into
                // the same directory overwrites them.
                for (int k = 0; k < channels; k++)
                {

                    glcWriter.WriteLine("\t\t\t\t\"Input\"");
                    glcWriter.WriteLine("\t\t\t\t\t\"Internal Filter\", \"keyFilterDef1\"");
                    glcWriter.WriteLine("\t\t\t\t\t\"External Filter\"");
                    glcWriter.WriteLine("\t\t\t\t\t\t\"GFB\"");
                    glcWriter.WriteLine("\t\t\t\t\t\t\"Format\", \"General Lspk\"");
                    glcWriter.WriteLine("\t\t\t\t\t\t\"FormatVersion\", \"1.0\"");
                    glcWriter.WriteLine("");
                    glcWriter.WriteLine("\t\t\t\t\t\t\"Bypass\", \"No\"");
                    glcWriter.WriteLine("\t\t\t\t\t\t\"Gain\", 0.00");
                    glcWriter.WriteLine("\t\t\t\t\t\t\"Delay\", 0.00");
                    glcWriter.WriteLine("\t\t\t\t\t\t\"Invert Polarity\", \"No\"");
                    glcWriter.WriteLine("");
                    glcWriter.WriteLine("\t\t\t\t\t\t\"Filters\", 1");
                    string aFIR = "FIR ch " + (k + 1) + ".etx";
                    glcWriter.WriteLine("\t\t\t\t\t\t\t\"Filter\", \"" + aFIR + "\", \"\"");

                    glcWriter.WriteLine("\t\t\t\t\t\t\t\t\"Kind of Filter\", \"FIR Filter\"");
                    glcWriter.WriteLine("\t\t\t\t\t\t\t\t\"Bypass\", \"No\"");
                    glcWriter.WriteLine("\t\t\t\t\t\t\t\t\"Gain\", 0.00");
                    glcWriter.WriteLine("\t\t\t\t\t\t\t\t\"Delay\", 0.00");
                    glcWriter.WriteLine("\t\t\t\t\t\t\t\t\"Frequency Samples\", " + samples);
                    glcWriter.WriteLine("\t\t\t\t\t\t\t\t\"Time Samples\", 500");
                    glcWriter.WriteLine("\t\t\t\t\t\t\t\t\"Sample Rate\", " + (sampleRate * 2) + ".00");

                    using (StreamWriter swFIR = new StreamWriter(_directory + aFIR))
                    {
                        swFIR.WriteLine("* SDA\tetx");
                        swFIR.WriteLine("* Version\t1. 0. 3\t" + DateTime.Now.ToString("G", new CultureInfo("en-US")));
                        swFIR.WriteLine("* Dll-Version\t1. 1. 3.8");
                        swFIR.WriteLine("");
                        swFIR.WriteLine("* Files\t1");
                        swFIR.WriteLine("* FileHeader\t1");
                        swFIR.WriteLine("* Channels\t1");
                        swFIR.WriteLine("* SampleRate[Hz]\t48000");
                        swFIR.WriteLine("* DataType\tFrequency(Real + Imag)");
                        swFIR.WriteLine("* DataSubType\tTransfer Function");
                        swFIR.WriteLine("* Unit\tValue");
                        swFIR.WriteLine("* Complex\tyes");
                        swFIR.WriteLine("* X-Values\tyes");
                        swFIR.WriteLine("* FileDate\t" + DateTime.Now.ToString("G", new CultureInfo("en-US")));
                        swFIR.WriteLine("* TimeSamples\t501");
                        swFIR.WriteLine("* Data\t" + samples + "\tLines");
                        swFIR.WriteLine("Hz\tValue\tValue");

                        // Same 96 Hz bins and transform as GenerateEASEFiles_Step, applied to row
                        // k, with each sample written to both the .etx file and the XGLC entry.
                        for (int scan = 0; scan < samples; scan++)
                        {
                            re[scan] = 0;
                            im[scan] = 0;
                            frequency[scan] = scan * deltaF;
                            for (int tap = 0; tap < MagicLibrary.RHFilterDLLHelper.FIRLength; tap++)
                            {
                                re[scan] += impResponse[k, tap] * Math.Cos(2 * Math.PI * scan * tap / MagicLibrary.RHFilterDLLHelper.FIRLength);
                                im[scan] += impResponse[k, tap] * Math.Sin(2 * Math.PI * scan * tap / MagicLibrary.RHFilterDLLHelper.FIRLength);
                            }
                            // Change the sign of the imaginary part for correct phase
                            im[scan] = -im[scan];

                            swFIR.WriteLine(frequency[scan] + "\t" + re[scan] + "\t" + im[scan]);

                            glcWriter.WriteLine("\t\t\t\t\t\t\t\t\t\"Sample\", " + frequency[scan].ToString("F2", new CultureInfo("en-US")) + ", " + re[scan].ToString("F9", new CultureInfo("en-US")) + ", " + im[scan].ToString("F9", new CultureInfo("en-US")));
                        }
                        swFIR.Close();
                    }
                    glcWriter.WriteLine("");
                    glcWriter.WriteLine("");
                }
                glcWriter.WriteLine("");
                glcWriter.WriteLine("");
                glcWriter.Close();
            }

        }

    }
}

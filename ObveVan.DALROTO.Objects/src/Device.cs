using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Threading;
using System.Linq;
using System.Windows.Threading;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace ObveVan.DALROTO.Objects
{
    public class Device : DALROTOObject
    {
        private string _MAC;
        private bool _IsNetworkError;
        private bool _IsIPConflict;
        private bool _UpdatingVariables;
        private int _UpdatingVariableIndex;
        private bool _HasDSP;
        private bool?  _IsDanteObveVan;
        private bool _IsTypeDetermined;
        private bool _IsDante;
        private bool _IsIEEE_1722_1;
        private bool _IsmDNS;
        private bool _IsCobraNet;
        private bool _IsMini;
        private static int _BusyCount;
        private bool _IsBusy;
        
        public FirmwareManager DeviceFirmwareManager
        {
            get
            {
                Registry subRegistry = RelatedObjects.GetSubRegistryOf(typeof(Device.FirmwareManager));
                // The sub-registry is cleared after the manager is read, so it is fetched again on
                // every access.
                if (subRegistry.Values.Count == 0) return null;
                Device.FirmwareManager firmware_manager =
                    subRegistry.Values.ElementAt(0)[0].Data as Device.FirmwareManager;
                subRegistry.Clear();
                subRegistry = null;
                return firmware_manager;
            }
        }

        public string FirmwareVersion { get; set; }

        public string AmpSerialNumber { get; set; }

        public string SerialNumber { get; set; }

        public string AssemblyVersion { get; set; }

        public Message.FormatType MessageFormatType
        {
            get
            {
                if (IsDante)
                {
                    if (IsMini) return Message.FormatType.Mini;
                    else return Message.FormatType.Iconyx_7;
                }
                else if (IsIEEE_1722_1)
                {
                    if (IsMini) return Message.FormatType.Mini;
                    else return Message.FormatType.Iconyx_7;
                }
                else if (IsmDNS)
                {
                    if (IsMini) return Message.FormatType.Mini;
                    else return Message.FormatType.Iconyx_7;
                }
                else if (IsCobraNet)
                {
                    if (IsIconyx)
                    {
                        if (string.IsNullOrEmpty(FirmwareVersion)) return Message.FormatType.Undefined;

                        // Firmware prefixes select the frame layout: x7 or v7 gives Iconyx 7, v6
                        // gives Iconyx 6, anything else gives the original layout. An empty
                        // version stays Undefined until it is read.
                        if (FirmwareVersion.StartsWith("x7") || FirmwareVersion.StartsWith("v7"))
                            return Message.FormatType.Iconyx_7;
                        else if (FirmwareVersion.StartsWith("v6"))
                            return Message.FormatType.Iconyx_6;
                        else
                            return Message.FormatType.Iconyx_Original;
                    }
                    else
                        return Message.FormatType.NonIconyx;
                }
                else if (IsAVB)
                {
                    return Message.FormatType.AVB_UDP;
                }
                else
                    return Message.FormatType.Undefined;
            }
        }

        public bool SendMessage(string _message_name, Message.FormatType _format_type = Message.FormatType.Universal)
        {
            if (_format_type == Message.FormatType.Universal)
                _format_type = MessageFormatType;

            Message message = SystemDictionaries.DeviceMessages.SystemDictionary[_message_name];
            if (message.Formats[(int)_format_type] != null)
            {
                Message.Format format = message.Formats[(int)_format_type];
                if (format.TxFormat == null) return false;

                List<byte> list1 = new List<byte>();

                int content_index = 0;
                foreach (byte? b in format.TxFormat)
                {
                    if (b != null)
                    {
                        list1.Add(b.Value);
                        continue;
                    }
                    else
                    {
                        // Content
                        Message.Format.Content content = format.TxContents[content_index++];
                        if (content.Name == "CRC16")
                        {
                            // Nibble-wise CRC table. The low nibble of each byte is folded in
                            // before the high nibble. The CRC covers only the bytes already built
                            // for this message, so a CRC16 content must come after the bytes it
                            // protects.
                            ushort[] ccitt16Table =
                                {0x0000, 0xCC01, 0xD801, 0x1400, 0xF001, 0x3C00, 0x2800, 0xE401,
                                    0xA001, 0x6C00, 0x7800, 0xB401, 0x5000, 0x9C01, 0x8801, 0x4400};

                            ushort crc16 = 0;
                            foreach (byte data_byte in list1)
                            {
                                var tableIndex = (ushort) (crc16 & 0x0F);
                                crc16 = (ushort) ((crc16 >> 4) & 0x0FFF);
                                crc16 = (ushort) (crc16 ^ ccitt16Table[tableIndex] ^ ccitt16Table[data_byte & 0x0F]);

                                tableIndex = (ushort) (crc16 & 0x0F);
                                crc16 = (ushort) ((crc16 >> 4) & 0x0FFF);
                                crc16 = (ushort) (crc16 ^ ccitt16Table[tableIndex] ^ ccitt16Table[(data_byte >> 4) & 0x0F]);
                            }

                            Attributes["CRC16"].Value = String.Format("{0:X4}", crc16);
                        }

                        if (content.Name == "MAC 3 bytes")
                        {
                            // Last three bytes of the MAC: six hex digits starting at character 6.
                            // This needs a MAC of at least 12 characters.
                            Attributes["MAC 3 bytes"].Value = MAC.Substring(6, 6);
                        }

                        // An attribute with no value falls back to the raw bytes held by the
                        // message manager. Otherwise the value is read as a hex string, two
                        // characters per byte.
                        if (Attributes[content.Name].Value == null)
                        {
                            byte[] bytes = (byte[]) DeviceMessageManager.RegistryObject.ObservableProperties[content.Name].Value;
                            list1.AddRange(bytes);
                        }
                        else
                        {
                            string value = Attributes[content.Name].Value;
                            for (int j = 0; j < value.Length; j += 2)
                                list1.Add(Convert.ToByte(value.Substring(j, 2), 16));
                        }
                    }
                }

                // A short send is recorded as a network error, but the method still returns true
                // because the message was built.
                if (DeviceMessageManager.SendMessage(list1.ToArray(), format.IsMulticast, format.IsAsynchronous) != list1.Count)
                {
                    RegistryObject.ObservableProperties["IsNetworkError"].Value = true;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends the message with the named attribute holding only the channel's bit, and with the
        /// source device's matrix value for that channel copied here for the message to carry.
        /// </summary>
        public bool SetChannelAsBitfield(string _attribute_name, int _channel_index, Message.FormatType _format_type, Device _source_device, string _message_name)
        {
            Attributes[_attribute_name].Value = string.Format("{0:X8}", 1 << _channel_index);
            Attributes["Matrix." + _channel_index].Value = _source_device.Attributes["Matrix." + _channel_index].Value;
            return SendMessage(_message_name, _format_type);
        }

        public void ExecuteCommand(string _message_name)
        {
            Message message = SystemDictionaries.DeviceMessages.SystemDictionary[_message_name];
            Message.SendAction(this, message);

            int message_format = (int)MessageFormatType;
            if (message.Formats[message_format] != null)
            {
                Message.Format value = message.Formats[message_format];

                List<byte> data = new List<byte>();

                int content_index = 0;
                foreach (byte? b in value.TxFormat)
                {
                    if (b != null)
                    {
                        data.Add(b.Value);
                    }
                    else
                    {
                        // Content
                        Message.Format.Content content = value.TxContents[content_index++];
                        if (Attributes[content.Name].Value == null)
                            data.AddRange((byte[])DeviceMessageManager.RegistryObject.ObservableProperties[content.Name].Value);
                        else
                            data.AddRange(Attributes[content.Name].ValueBytes);
                    }
                }
                DeviceMessageManager.SendMessage(data.ToArray(), value.IsMulticast, value.IsAsynchronous);
            }
        }

        public bool Initialized { get; set; }

        public string IP
        {
            get
            {
                try
                {
                    if (IsDante)
                    {
                        return GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["ip"].Value as string;
                    }
                    else if (IsIEEE_1722_1)
                    {
                        return "";
                    }
                    else if (IsmDNS)
                    {
                        return GetRelatedObject("AVDECC_UDP.EndStation").ObservableProperties["IP"].Value as string;
                    }
                    else if (IsCobraNet)
                    {
                        return GetRelatedObject("CalriLix.SolreNix.Device").ObservableProperties["ip"].Value as string;
                    }
                }
                catch { }
                return null;
            }
            set
            {
                if (IsCobraNet)
                {
                    GetRelatedObject("CalriLix.SolreNix.Device").ObservableProperties["ip"].Value = value;
                }
                if (IsRD1)
                {
                    GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["NewIP_Set"].Value = value;
                }
            }
        }
        public bool IsStaticIP
        {
            get
            {
                if (IsRD1)
                {
                    RegistryObject danteRegistryObject = GetRelatedObject("ManagedDanteLib.Device");
                    if (danteRegistryObject != null)
                    {
                        return ((bool)danteRegistryObject.ObservableProperties["IsStaticIP"].Value);
                    }
                }
                return false;
            }
            set
            {
                if (IsRD1)
                {
                    GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["IsStaticIP"].Value = value;
                }
            }
        }
        public string IP_New
        {
            get
            {
                return IP;
            }
            set
            {
                if (IsCobraNet)
                {
                    GetRelatedObject("CalriLix.SolreNix.Device").ObservableProperties["ip"].Value = value;
                }
                if (IsRD1)
                {
                    GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["NewIP_Set"].Value = value;
                }
            }
        }
        public string MAC
        {
            get
            {
                return _MAC;
            }
        }
        public bool IsNetworkError
        {
            get
            {
                return _IsNetworkError;
            }
            set
            {
                _IsNetworkError = value;
            }
        }
        public bool IsOnline
        {
            get
            {
                try
                {
                    if (IsDante)
                    {
                        return (bool)RelatedObjects["ManagedDanteLib.Device"][0].ObservableProperties["Connected"].Value;
                    }
                    else if (IsIEEE_1722_1)
                    {
                        return (bool)RelatedObjects["ManagedAVDECCLib.EndStation"][0].ObservableProperties["Connected"].Value;
                    }
                    else if (IsmDNS)
                    {
                        return true;
                    }
                    else if (IsCobraNet)
                    {
                        // A CobraNet unit counts as online while the discovery age is 5000 or
                        // less.
                        return ((int)RelatedObjects["CalriLix.SolreNix.Device"][0].ObservableProperties["age"].Value) <= 5000;
                    }
                }
                catch
                {
                    return false;
                }
                return false;
            }
        }
        public bool IsActive { get; set; }
        public bool? IsSameSubnet
        {
            get
            {
                try
                {
                    if (IsIEEE_1722_1)
                        return true;

                    if (GetRelatedObject(typeof(NetworkAdapter)) == null) return true;
                    NetworkAdapter adapter = GetRelatedObject(typeof(NetworkAdapter)).Data as NetworkAdapter;
                    string[] adapterIP = adapter.IP.Split(new char[] { '.' });
                    string[] adapterMask = adapter.Mask.Split(new char[] { '.' });

                    string ip = "0.0.0.0";
                    if (IsDante)
                    {
                        ip = GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["ip"].Value as string;
                    }
                    else if (IsCobraNet)
                    {
                        ip = GetRelatedObject("CalriLix.SolreNix.Device").ObservableProperties["ip"].Value as string;
                    }
                    if (ip == "0.0.0.0") return true;
                    string[] deviceIP = ip.Split(new char[] { '.' });
                    for (int i = 0; i < 4; i++)
                    {
                        if ((Convert.ToByte(adapterIP[i]) & Convert.ToByte(adapterMask[i])) != (Convert.ToByte(deviceIP[i]) & Convert.ToByte(adapterMask[i])))
                        {
                            return false;
                        }
                    }

                    return true;
                }
                catch
                {
                    // No network
                    return null;
                }
            }
        }
        public bool IsIPConflict
        {
            get
            {
                if (IsIEEE_1722_1)
                {
                    return false;
                }
                return _IsIPConflict;
            }
            set
            {
                _IsIPConflict = value;
            }
        }
        /// <summary>
        /// Is true only when there are new variables written to the configuration
        /// and the microcontroller is still updating them.
        /// </summary>
        public bool UpdatingVariables
        {
            get
            {
                return _UpdatingVariables;
            }
            set
            {
                _UpdatingVariables = value;
            }
        }
        public int UpdatingVariableIndex
        {
            get
            {
                return _UpdatingVariableIndex;
            }
            set
            {
                _UpdatingVariableIndex = value;
            }
        }
        /// <summary>
        /// Gets the SysDescr tag from the device.
        /// </summary>
        public string sysDescr
        {
            get
            {
                try
                {
                    return GetRelatedObject("CobraNet.ManagementInterface").ObservableProperties["value"].Value as string;
                }
                catch
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Gets the name of the device.
        /// </summary>
        public string Name
        {
            get
            {
                try
                {
                    if (IsDante)
                    {
                        return GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["Name"].Value as string;
                    }
                    else if (IsIEEE_1722_1)
                    {
                        return GetRelatedObject("ManagedAVDECCLib.EndStation").ObservableProperties["Name"].Value as string;
                    }
                    else if (IsmDNS)
                    {
                        return GetRelatedObject("AVDECC_UDP.EndStation").ObservableProperties["Name"].Value as string;
                    }
                    else if (IsCobraNet)
                    {
                        if (IsSameSubnet == true)
                        {
                            // The sysName attribute is only read once a DSP manager exists.
                            if (DSPManager == null) return "initializing...";
                            return Attributes["CobraNet.sysName"].RegistryObject.ObservableProperties["Value"].Value as string;
                        }
                    }
                    if (IsAVB)
                    {
                        return GetRelatedObject("AVB.Device").ObservableProperties["Name"].Value as string;
                    }
                }
                catch
                {
                }
                return null;
            }
            set
            {
                try
                {
                    if (IsDante)
                    {
                        GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["Name"].Value = value;
                    }
                    else if (IsIEEE_1722_1)
                    {
                        GetRelatedObject("ManagedAVDECCLib.EndStation").ObservableProperties["Name"].Value = value;
                    }
                    else if (IsCobraNet)
                    {
                        Attributes["CobraNet.sysName"].RegistryObject.ObservableProperties["Value"].Value = value;
                    }
                    else if (IsAVB)
                    {
                        GetRelatedObject("AVB.Device").ObservableProperties["Name"].Value = value;
                    }
                }
                catch
                { }
                CurrentConfiguration.Name = value;
                RegistryObject.OnPropertyChanged("Name");
            }
        }
        public bool IsGroupArray
        {
            get
            {
                try
                {
                    string group = "";
                    if (IsDante)
                    {
                        group = GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["Group"].Value as string;
                    }
                    else if (IsIEEE_1722_1)
                    {
                        group = GetRelatedObject("ManagedAVDECCLib.EndStation").ObservableProperties["Group"].Value as string;
                    }
                    else if (IsCobraNet)
                    {
                        if (DSPManager == null) return false;
                        group = Attributes["CobraNet.stdUserString.1"].RegistryObject.ObservableProperties["Value"].Value as string;
                    }
                    // Arrayed units store their group name with the suffix "||Array".
                    return group.EndsWith("||Array");
                }
                catch
                { }
                return false;
            }
        }
        public string Group
        {
            get
            {
                try
                {
                    string group = "";
                    if (IsDante)
                    {
                        group = GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["Group"].Value as string;
                    }
                    else if (IsIEEE_1722_1)
                    {
                        group = GetRelatedObject("ManagedAVDECCLib.EndStation").ObservableProperties["Group"].Value as string;
                    }
                    else if (IsCobraNet)
                    {
                        // Casting a null IsSameSubnet throws, and the catch returns null.
                        if ((bool)IsSameSubnet)
                        {
                            if (DSPManager == null)
                            {
                                group = null;
                            }
                            else if (DSPManager.HasDSP)
                            {
                                group = Attributes["CobraNet.stdUserString.1"].RegistryObject.ObservableProperties["Value"].Value as string;
                            }
                        }
                    }
                    if (group == null || group == "") return "";
                    // Split treats each '|' as a separator, so "Front||Array" gives "Front". A
                    // group name that contains '|' is cut at that character.
                    return group.Split("||".ToCharArray(),
                        StringSplitOptions.RemoveEmptyEntries)[0];
                }
                catch
                { }
                return null;
            }
            set
            {
                try
                {
                    // The array marker is added here so that IsGroupArray can detect it on read.
                    if (CurrentConfiguration.IsArrayed)
                    {
                        value += "||Array";
                    }
                    if (IsDante)
                    {
                        GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["Group"].Value = value;
                    }
                    else if (IsIEEE_1722_1)
                    {
                        GetRelatedObject("ManagedAVDECCLib.EndStation").ObservableProperties["Group"].Value = value;
                    }
                    else if (IsCobraNet)
                    {
                        Attributes["CobraNet.stdUserString.1"].RegistryObject.ObservableProperties["Value"].Value = value;
                    }
                }
                catch
                { }
            }
        }
        public int GroupPosition
        {
            get
            {
                try
                {
                    if (IsDante)
                    {
                        return Convert.ToInt32(Attributes["GROUP POSITION"].Value);
                    }
                    else if (IsIEEE_1722_1)
                    {
                        return Convert.ToInt32(Attributes["GROUP POSITION"].Value);
                    }
                    else if (IsCobraNet)
                    {
                        if (DSPManager != null)
                        {
                            return Convert.ToInt32(Attributes["CobraNet.stdUserString.2"].RegistryObject.ObservableProperties["Value"].Value as string);
                        }
                    }
                }
                catch
                {
                }
                return 0;
            }
            set
            {
                try
                {
                    if (IsDante)
                    {
                        Attributes["GROUP POSITION"].Value = value.ToString();
                    }
                    else if (IsIEEE_1722_1)
                    {
                        Attributes["GROUP POSITION"].Value = value.ToString();
                    }
                    else if (IsCobraNet)
                    {
                        Attributes["CobraNet.stdUserString.2"].Value = value.ToString();
                    }
                }
                catch
                { }
            }
        }
        public bool HasDSP
        {
            get
            {
                return _HasDSP;
            }
            set
            {
                _HasDSP = value;
            }
        }
        public bool? IsObveVan
        {
            get
            {
                try
                {
                    if (IsDante)
                    {
                        // The Dante manufacturer check is cached after the first successful read.
                        if (!_IsDanteObveVan.HasValue)
                            _IsDanteObveVan =
                                GetRelatedObject("ManagedDanteLib.Device")
                                    .ObservableProperties["DanteManufacturerId"].Value.ToString()
                                    .StartsWith("Velletec");
                        return _IsDanteObveVan;
                    }
                    else if (IsCobraNet || IsIEEE_1722_1)
                    {
                        if (this.MAC != null && this.MAC != "")
                            return MAC.StartsWith("001bde");
                    }
                    else if (IsmDNS)
                    {
                        return true;
                    }
                }
                catch
                {
                }
                return null;
            }
        }
        public bool HasPresets
        {
            get
            {
                if (IsDante) return true;
                if (IsIEEE_1722_1) return true;
                if (IsIconyx) return true;
                return false;
            }
        }
        public bool IsIconyx
        {
            get
            {
                try
                {
                    Device.Attribute amp = SystemDictionaries.DeviceModels.SystemDictionary[@"Series.All.Model.Device." + Model + ".Amp"];

                    if (amp != null)
                    {
                        // IC or DC amplifier prefixes mark Iconyx-family units. IsMini narrows
                        // this to ICC or DC.
                        if (amp.Value.ToUpper().StartsWith("IC") || amp.Value.ToUpper().StartsWith("DC"))
                            return true;
                    }
                }
                catch
                {
                }

                return false;
            }
        }
        public bool IsDante
        {
            get
            {
                try
                {
                    if (!_IsTypeDetermined)
                    {
                        _IsDante = GetRelatedObject("ManagedDanteLib.Device") != null;
                        if (_IsDante)
                            _IsTypeDetermined = true;
                    }
                    return _IsDante;
                }
                catch
                {
                }
                return false;
            }
        }
        public bool IsIEEE_1722_1
        {
            get
            {
                try
                {
                    if (!_IsTypeDetermined)
                    {
                        _IsIEEE_1722_1 = GetRelatedObject("ManagedAVDECCLib.EndStation") != null;
                        if (_IsIEEE_1722_1)
                            _IsTypeDetermined = true;
                    }
                    return _IsIEEE_1722_1;
                }
                catch
                {
                }
                return false;
            }
        }
        public bool IsmDNS
        {
            get
            {
                try
                {
                    if (!_IsTypeDetermined)
                    {
                        _IsmDNS = GetRelatedObject("AVDECC_UDP.EndStation") != null;
                        if (_IsmDNS)
                            _IsTypeDetermined = true;
                    }
                    return _IsmDNS;
                }
                catch
                {
                }
                return false;
            }
        }
        public bool IsCobraNet
        {
            get
            {
                try
                {
                    if (!_IsTypeDetermined)
                    {
                        _IsCobraNet =
                            GetRelatedObject("CalriLix.SolreNix.Device") != null;
                        if (_IsCobraNet)
                             _IsTypeDetermined = true;
                    }
                    return _IsCobraNet;
                }
                catch
                {
                }
                return false;
            }
        }
        public bool IsMini
        {
            get
            {
                try
                {
                    Device.Attribute amp = SystemDictionaries.DeviceModels.SystemDictionary[@"Series.All.Model.Device." + Model + ".Amp"];

                    if (amp != null)
                    {
                        if (amp.Value.ToUpper().StartsWith("ICC") || amp.Value.ToUpper().StartsWith("DC"))
                            return true;
                    }
                }
                catch
                {
                }

                return false;
            }
        }
        public bool IsAVB
        {
            get
            {
                try
                {
                    return GetRelatedObject("ObveVan.DALROTO.Modules.SOLDERO.AVB.Device") != null;
                }
                catch
                { }
                return false;
            }
        }
        public bool Muted { get { return _Muted; } set { _Muted = value; } }
        private bool _Muted = false;
        private DSPObjects.LevelMeter inputMeter;
        public DSPObjects.LevelMeter InputMeter
        {
            get
            {
                try
                {
                    if (inputMeter == null)
                    {
                        ManagementInterface deviceManagementInterface = GetRelatedObject("ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.ManagementInterface").Data as ManagementInterface;
                        inputMeter = new DSPObjects.LevelMeter(deviceManagementInterface["1.3.6.1.4.1.2680.1.4.2.12.57.38.37.45.3.4.1.2.23"], deviceManagementInterface["1.3.6.1.4.1.2680.1.4.2.12.57.38.37.45.3.4.1.2.24"]);
                        inputMeter.RelateObject(this);
                    }
                }
                catch { }
                return inputMeter;
            }
        }
        private DSPObjects.ParametricEQ[] userEQFilters;
        public DSPObjects.ParametricEQ[] UserEQFilters
        {
            get
            {
                try
                {
                    if (userEQFilters == null)
                    {
                        ManagementInterface deviceManagementInterface = GetRelatedObject("ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.ManagementInterface").Data as ManagementInterface;
                        string prefix = "1.3.6.1.4.1.2680.1.4.2.12.57.38.37.45.3.2.1.2.";
                        List<DSPObjects.ParametricEQ> eqs = new List<DSPObjects.ParametricEQ>();
                        var attr = deviceManagementInterface["1.3.6.1.4.1.2680.1.4.2.12.57.38.37.45.3.2.1.2.159"];
                        for (int i = 0; i < 8; i++)
                        {
                            // Each of the 8 user EQ bands uses three consecutive OIDs, with bands
                            // 6 apart starting at 159. For example, band 2 uses 171, 172 and 173.
                            string code = prefix + (159 + (6 * i)).ToString();
                            var attr2 = deviceManagementInterface[code];
                            eqs.Add(new DSPObjects.ParametricEQ(deviceManagementInterface[prefix + (159 + (6 * i)).ToString()], deviceManagementInterface[prefix + (160 + (6 * i)).ToString()], deviceManagementInterface[prefix + (161 + (6 * i)).ToString()]));
                        }
                        userEQFilters = eqs.ToArray();
                    }
                }
                catch { }
                return userEQFilters;
            }
        }
        private DSPObjects.LowShelfFilter userLowShelfFilter;
        public DSPObjects.LowShelfFilter UserLowShelfFilter
        {
            get
            {
                try
                {
                    if (userLowShelfFilter == null)
                    {
                        ManagementInterface deviceManagementInterface = GetRelatedObject("ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.ManagementInterface").Data as ManagementInterface;
                        userLowShelfFilter = new DSPObjects.LowShelfFilter(deviceManagementInterface["1.3.6.1.4.1.2680.1.4.2.12.57.38.37.45.3.2.1.2.151"], deviceManagementInterface["1.3.6.1.4.1.2680.1.4.2.12.57.38.37.45.3.2.1.2.152"]);
                    }
                }
                catch { }
                return userLowShelfFilter;
            }
        }
        private DSPObjects.HighShelfFilter userHighShelfFilter;
        public DSPObjects.HighShelfFilter UserHighShelfFilter
        {
            get
            {
                try
                {
                    if (userHighShelfFilter == null)
                    {
                        ManagementInterface deviceManagementInterface = GetRelatedObject("ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.ManagementInterface").Data as ManagementInterface;
                        userHighShelfFilter = new DSPObjects.HighShelfFilter(deviceManagementInterface["1.3.6.1.4.1.2680.1.4.2.12.57.38.37.45.3.2.1.2.155"], deviceManagementInterface["1.3.6.1.4.1.2680.1.4.2.12.57.38.37.45.3.2.1.2.156"]);
                    }
                }
                catch { }
                return userHighShelfFilter;
            }
        }
        private DSPObjects.Gain userGain;
        public DSPObjects.Gain UserGain
        {
            get
            {
                try
                {
                    if (userGain == null)
                    {
                        ManagementInterface deviceManagementInterface = GetRelatedObject("ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.ManagementInterface").Data as ManagementInterface;
                        userGain = new DSPObjects.Gain(deviceManagementInterface["1.3.6.1.4.1.2680.1.4.2.12.57.38.37.45.3.2.1.2.144"]);
                    }
                }
                catch { }
                return userGain;
            }
        }
        public void ReadAllFIRFilters()
        {
            MessageManager MessageManager = RelatedObjects.GetSubRegistryOf(typeof(Device.MessageManager)).Values.ElementAt(0)[0].Data as Device.MessageManager;
            Protocol protocol = RelatedObjects.GetSubRegistryOf(typeof(Protocol)).Values.ElementAt(0)[0].Data as Protocol;

            if (IsIconyx)
            {
                MessageManager.SendMessage(this, protocol.GetRule("ReadAllFIRFilters").Bytes);
            }
        }
        public void MuteOn()
        {
            if (IsObveVan != true) return;
            Device.MessageManager MessageManager = RelatedObjects.GetSubRegistryOf(typeof(Device.MessageManager)).Values.ElementAt(0)[0].Data as Device.MessageManager;
            Protocol protocol = RelatedObjects.GetSubRegistryOf(typeof(Protocol)).Values.ElementAt(0)[0].Data as Protocol;


            if (IsIconyx)
            {
                MessageManager.SendMessage(this, protocol.GetRule("ToggleMute").Bytes);
            }
            else
            {
                MessageManager.SendMessage(this, protocol.GetRule("SendMute.1.On").Bytes);
            }
        }
        public void MuteOff()
        {
            if (IsObveVan != true) return;
            Device.MessageManager MessageManager = RelatedObjects.GetSubRegistryOf(typeof(Device.MessageManager)).Values.ElementAt(0)[0].Data as Device.MessageManager;
            Protocol protocol = RelatedObjects.GetSubRegistryOf(typeof(Protocol)).Values.ElementAt(0)[0].Data as Protocol;

            if (IsIconyx)
            {
                MessageManager.SendMessage(this, protocol.GetRule("ToggleMute").Bytes);
            }
            else
            {
                MessageManager.SendMessage(this, protocol.GetRule("SendMute.1.Off").Bytes);
            }
        }
        public void TurnDotsOn()
        {
            Device.MessageManager MessageManager = RelatedObjects.GetSubRegistryOf(typeof(Device.MessageManager)).Values.ElementAt(0)[0].Data as Device.MessageManager;
            Protocol protocol = RelatedObjects.GetSubRegistryOf(typeof(Protocol)).Values.ElementAt(0)[0].Data as Protocol;
            if (IsIconyx)
            {
                MessageManager.SendMessage(this, protocol.GetRule("TurnDotsOn").Bytes);
            }
        }
        public void TurnDotsOff()
        {
            Device.MessageManager MessageManager = RelatedObjects.GetSubRegistryOf(typeof(Device.MessageManager)).Values.ElementAt(0)[0].Data as Device.MessageManager;
            Protocol protocol = RelatedObjects.GetSubRegistryOf(typeof(Protocol)).Values.ElementAt(0)[0].Data as Protocol;
            if (IsIconyx)
            {
                MessageManager.SendMessage(this, protocol.GetRule("TurnDotsOff").Bytes);
            }
        }
        public void ExecutePreset0()
        {
            Device.MessageManager MessageManager = RelatedObjects.GetSubRegistryOf(typeof(Device.MessageManager)).Values.ElementAt(0)[0].Data as Device.MessageManager;
            Protocol protocol = RelatedObjects.GetSubRegistryOf(typeof(Protocol)).Values.ElementAt(0)[0].Data as Protocol;
            if (IsIconyx)
            {
                this.TurnDotsOn();
                // These busy-waits spin with no timeout until the preset display state changes,
                // which some other thread must set.
                while (IsPresetDisplayDotOn == false)
                { }
                MessageManager.SendMessage(this, protocol.GetRule("SetPreset0").Bytes);
                while (Preset != 0)
                { }
                MessageManager.SendMessage(this, protocol.GetRule("ExecutePreset").Bytes);
            }
        }
        public void ExecutePreset4()
        {
            Device.MessageManager MessageManager = RelatedObjects.GetSubRegistryOf(typeof(Device.MessageManager)).Values.ElementAt(0)[0].Data as Device.MessageManager;
            Protocol protocol = RelatedObjects.GetSubRegistryOf(typeof(Protocol)).Values.ElementAt(0)[0].Data as Protocol;
            if (IsIconyx)
            {
                this.TurnDotsOn();
                while (IsPresetDisplayDotOn == false)
                { }
                MessageManager.SendMessage(this, protocol.GetRule("SetPreset4").Bytes);
                while (Preset != 4)
                { }
                MessageManager.SendMessage(this, protocol.GetRule("ExecutePreset").Bytes);
            }
        }
        private int _Temperature = 0; public int Temperature { get { return this._Temperature; } set { this._Temperature = value; } }
        private byte _Preset = 0; public byte Preset { get { return this._Preset; } set { this._Preset = value; } }
        private byte _LastPreset = 0; public byte LastPreset { get { return this._LastPreset; } set { this._LastPreset = value; } }
        private bool? _IsPresetDisplayOn = null; public bool? IsPresetDisplayOn { get { return this._IsPresetDisplayOn; } set { this._IsPresetDisplayOn = value; } }
        private bool? _IsPresetDisplayDotOn = null; public bool? IsPresetDisplayDotOn { get { return this._IsPresetDisplayDotOn; } set { this._IsPresetDisplayDotOn = value; } }

        [UserCommandAttrubute]
        public void UpdateFirmware()
        {
            IEnumerable<RegistryObject> firmware_managers = 
                from collection in RelatedObjects.GetSubRegistryOf(typeof(IFirmwareManager)).Values
                    from registry_object in collection
                    select registry_object;

            foreach (RegistryObject related_object in firmware_managers)
            {
                IFirmwareManager firmware_manager = related_object.Data as IFirmwareManager;
                if (firmware_manager != null)
                    firmware_manager.UpdateFirmware();
            }
        }

        public void ReadMicrocontrollerVersion()
        {
            string column = Attributes["Column Index"].Value;

            if (IsNetworkError)
            {
                // Waits up to 6000 × 10 ms, about 60 s, for the network error to clear, then gives
                // up without reading.
                for (int i = 0; i < 6000; i++)
                {
                    System.Threading.Thread.Sleep(10);
                    if (!IsNetworkError)
                        break;
                }
                if (IsNetworkError)
                    return;
            }
            
            Attributes["Microcontroller.Firmware Version"].Value = null;
            Attributes["Microcontroller.Serial Number"].Value = null;
            Attributes["Microcontroller.Assembly Version"].Value = null;
            SendMessage("Microcontroller Version");
            int i2 = 0;
            // Polls every 10 ms and resends every second. It gives up after 1000 polls, about 10
            // s, with the value left null.
            while (string.IsNullOrEmpty(Attributes["Microcontroller.Firmware Version"].Value))
            {
                System.Threading.Thread.Sleep(10);
                i2++;
                if (i2 % 100 == 0)
                    SendMessage("Microcontroller Version");
                if (i2 % 1000 == 0)
                    break;
            }

            string firmware_version = Attributes["Microcontroller.Firmware Version"].Value;
            if (firmware_version != null)
            {
                string text = "";
                // The reply is hex-encoded ASCII. Decoding stops at the first character that is
                // neither a letter, a digit nor punctuation, which trims padding.
                for (int i2_2 = 0; i2_2 < firmware_version.Length; i2_2 += 2)
                {
                    char char1 = Convert.ToChar(Convert.ToByte(firmware_version.Substring(i2_2, 2), 16));
                    if (!char.IsLetterOrDigit(char1) && !char.IsPunctuation(char1))
                        break;
                    text += char1;
                }

                // On Iconyx units only column 00 supplies the device-level values. Every column
                // also keeps its own per-column attribute.
                if (!IsIconyx || column == "00")
                {
                    FirmwareVersion = text;
                    CurrentConfiguration.FirmwareVersion = FirmwareVersion;
                    RegistryObject.ObservableProperties["FirmwareVersion"].OnPropertyChanged();
                }

                if (IsIconyx)
                {
                    Attributes["Microcontroller.Column " + column + ".Firmware Version"].RegistryObject.ObservableProperties["Value"].Value = text;
                    CurrentConfiguration.Attributes["Microcontroller.Column " + column + ".Firmware Version"].RegistryObject.ObservableProperties["Value"].Value = text;
                }
            }
            string text2 = Attributes["Microcontroller.Serial Number"].Value;
            // A reply starting with 00 is treated as blank. Decoding stops at the FF padding.
            if (text2 != null && !text2.StartsWith("00"))
            {
                string text3 = "";
                for (int i2_3 = 0; i2_3 < text2.Length && text2.Substring(i2_3, 2) != "FF"; i2_3 += 2)
                    text3 += Convert.ToChar(Convert.ToByte(text2.Substring(i2_3, 2), 16));

                if (!IsIconyx || column == "00")
                {
                    SerialNumber = text3;
                    CurrentConfiguration.SerialNumber = SerialNumber;
                    RegistryObject.ObservableProperties["SerialNumber"].OnPropertyChanged();
                }

                if (IsIconyx)
                {
                    Attributes["Microcontroller.Column " + column + ".Serial Number"].RegistryObject.ObservableProperties["Value"].Value = text3;
                    CurrentConfiguration.Attributes["Microcontroller.Column " + column + ".Serial Number"].RegistryObject.ObservableProperties["Value"].Value = text3;
                }
            }
            text2 = Attributes["Microcontroller.Assembly Version"].Value;
            if (text2 != null && !text2.StartsWith("00"))
            {
                string _AssemblyVersion = "";
                for (int j = 0; j < text2.Length && text2.Substring(j, 2) != "FF"; j += 2)
                    _AssemblyVersion += Convert.ToChar(Convert.ToByte(text2.Substring(j, 2), 16));

                if (!IsIconyx || column == "00")
                {
                    AssemblyVersion = _AssemblyVersion;
                    CurrentConfiguration.AssemblyVersion = AssemblyVersion;
                    RegistryObject.ObservableProperties["AssemblyVersion"].OnPropertyChanged();
                }

                if (IsIconyx)
                {
                    Attributes["Microcontroller.Column " + column + ".Assembly Version"].RegistryObject.ObservableProperties["Value"].Value = _AssemblyVersion;
                    CurrentConfiguration.Attributes["Microcontroller.Column " + column + ".Assembly Version"].RegistryObject.ObservableProperties["Value"].Value = _AssemblyVersion;
                }
            }
        }
        public void ReadAmpDSPVersion()
        {
            if (IsMini) return;
            if (IsCobraNet) return;

            string column = Attributes["Column Index"].Value;

            if (IsNetworkError)
            {
                for (int i = 0; i < 6000; i++)
                {
                    System.Threading.Thread.Sleep(10);
                    if (!IsNetworkError)
                        break;
                }
                if (IsNetworkError)
                    return;
            }

            string firmware_version = "";
            if (IsIconyx)
            {
                firmware_version = Attributes["Microcontroller.Column " + column + ".Firmware Version"].Value;
            }
            else
            {
                firmware_version = FirmwareVersion;
            }

            if (firmware_version == "" || firmware_version == null)
            {
                return;
            }

            // Drops the leading letter, such as v, before the ordinal string comparison against
            // "1.00.10".
            firmware_version = firmware_version.Substring(1);

            if (firmware_version.CompareTo("1.00.10") < 0)
            {
                return;
            }

            Attributes["Microcontroller.Amp DSP Version"].Value = null;
            SendMessage("GetAmpDSPVersion");
            int i2 = 0;
            while (string.IsNullOrEmpty(Attributes["Microcontroller.Amp DSP Version"].Value))
            {
                System.Threading.Thread.Sleep(10);
                i2++;
                if (i2 % 100 == 0)
                    SendMessage("GetAmpDSPVersion");
                if (i2 % 1000 == 0)
                    break;
            }

            string dsp_version = Attributes["Microcontroller.Amp DSP Version"].Value;
            if (dsp_version != null)
            {
                Int32 number = 0;
                // The amp DSP reply is parsed as decimal, but the input DSP reply below is parsed
                // as hex. An unparsable value gives v0.
                Int32.TryParse(dsp_version, out number);

                if (!IsIconyx || column == "00")
                {
                    Attributes["DSP Version"].Value = "v" + number;
                    Attributes["DSP Version"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                    CurrentConfiguration.Attributes["DSP Version"].Value = "v" + number;
                    CurrentConfiguration.Attributes["DSP Version"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                }

                if (IsIconyx)
                {
                    Attributes["Microcontroller.Column " + column + ".Amp DSP Version"].Value = "v" + number;
                    Attributes["Microcontroller.Column " + column + ".Amp DSP Version"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                    CurrentConfiguration.Attributes["Microcontroller.Column " + column + ".Amp DSP Version"].Value = "v" + number;
                    CurrentConfiguration.Attributes["Microcontroller.Column " + column + ".Amp DSP Version"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                }
            }

            if (IsDante && column == "00")
            {
                if (IsIconyx && firmware_version.CompareTo("1.00.24") < 0)
                {
                    return;
                }

                Attributes["Microcontroller.Input DSP Version"].Value = null;
                SendMessage("GetInputDSPVersion");
                i2 = 0;
                while (string.IsNullOrEmpty(Attributes["Microcontroller.Input DSP Version"].Value))
                {
                    System.Threading.Thread.Sleep(10);
                    i2++;
                    if (i2 % 100 == 0)
                        SendMessage("GetInputDSPVersion");
                    if (i2 % 1000 == 0)
                        break;
                }

                dsp_version = Attributes["Microcontroller.Input DSP Version"].Value;
                if (!string.IsNullOrEmpty(dsp_version))
                {
                    Int32 number = 0;
                    try
                    {
                        number = Convert.ToInt32(dsp_version, 16);
                    }
                    catch { }

                    Attributes["Input DSP Version"].Value = "v" + number;
                    Attributes["Input DSP Version"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                    CurrentConfiguration.Attributes["Input DSP Version"].Value = "v" + number;
                    CurrentConfiguration.Attributes["Input DSP Version"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged() ;
                }
            }
        }
        public void ReadAmpSerialNumber()
        {
            string column = Attributes["Column Index"].Value;

            if (IsNetworkError)
            {
                for (int i = 0; i < 6000; i++)
                {
                    System.Threading.Thread.Sleep(10);
                    if (!IsNetworkError)
                        break;
                }
                if (IsNetworkError)
                    return;
            }

            Attributes["Microcontroller.Amp Serial Number"].Value = null;
            SendMessage("GetAmpSerialNumber");
            int i2 = 0;
            while (string.IsNullOrEmpty(Attributes["Microcontroller.Amp Serial Number"].Value))
            {
                System.Threading.Thread.Sleep(10);
                i2++;
                if (i2 % 100 == 0)
                    SendMessage("GetAmpSerialNumber");
                if (i2 % 1000 == 0)
                    break;
            }

            string text = Attributes["Microcontroller.Amp Serial Number"].Value;
            if (text != null && !text.StartsWith("00"))
            {
                string text2 = "";
                for (int i2_2 = 0; i2_2 < text.Length && text.Substring(i2_2, 2) != "FF"; i2_2 += 2)
                    text2 += Convert.ToChar(Convert.ToByte(text.Substring(i2_2, 2), 16));

                if (!IsIconyx || column == "00")
                {
                    AmpSerialNumber = text2;
                    CurrentConfiguration.AmpSerialNumber = AmpSerialNumber;
                    RegistryObject.ObservableProperties["AmpSerialNumber"].OnPropertyChanged();
                }

                if (IsIconyx)
                {
                    Attributes["Microcontroller.Column " + column + ".Amp Serial Number"].RegistryObject.ObservableProperties["Value"].Value = text2;
                    CurrentConfiguration.Attributes["Microcontroller.Column " + column + ".Amp Serial Number"].RegistryObject.ObservableProperties["Value"].Value = text2;
                }
            }
        }
        public void ReadSerialNumber()
        {
            string column = Attributes["Column Index"].Value;

            Attributes["Microcontroller.Serial Number"].Value = null;
            SendMessage("GetSerialNumber");
            int i = 0;
            while (string.IsNullOrEmpty(Attributes["Microcontroller.Serial Number"].Value))
            {
                System.Threading.Thread.Sleep(10);
                i++;
                if (i % 100 == 0)
                    SendMessage("GetSerialNumber");
                if (i % 1000 == 0)
                    break;
            }

            string text = Attributes["Microcontroller.Serial Number"].Value;
            if (text != null && !text.StartsWith("00"))
            {
                string _SerialNumber = "";
                for (int j = 0; j < text.Length; j += 2)
                {
                    byte b = Convert.ToByte(text.Substring(j, 2), 16);
                    if (b == 0xFF)
                        break;
                    _SerialNumber += Convert.ToChar(b);
                }

                if (!IsIconyx || column == "00")
                {
                    SerialNumber = _SerialNumber;
                    CurrentConfiguration.SerialNumber = SerialNumber;
                    RegistryObject.ObservableProperties["SerialNumber"].OnPropertyChanged();
                }
            }
        }

        public Configuration CurrentConfiguration { get; set; }
        public Configuration ProjectConfiguration { get; set; }
        public Configuration OnlineConfiguration { get; set; }

        
        public Device() : base()
        {
            CurrentConfiguration = new Configuration("Device", "New device configuration");
        }

        public Device(object related_object)
        {
        }

        public Device(string ip, string mac, int duplicate_index = 0)
        {
            _MAC = mac;

            RegistryObject = new RegistryObject(this, "MAC", SystemRegistry.Instance);
            CurrentConfiguration = new Configuration(this);

            RelateObject(SystemRegistry.Instance[typeof(Group)]["All Devices"]);
            RelateObject(SystemRegistry.Instance[typeof(Group)]["Unselected Objects"]);
        }

        private bool[] _TypeDetermined = new bool[4];

        public void CheckProjectConfiguration()
        {
            RegistryObject[] collection = null;
            // Takes a snapshot of saved configurations with this MAC under lock, so the registry
            // can change while they are checked.
            lock (SystemRegistry.Instance[typeof(Configuration)])
            {
                var configurations = SystemRegistry.Instance[typeof(Configuration)].Where(_registry_object => (_registry_object.Data as Configuration).MAC == this._MAC).ToList();
                collection = new RegistryObject[configurations.Count];
                configurations.CopyTo(collection, 0);
            }

            foreach (RegistryObject configuration_object in collection)
            {
                Configuration configuration = configuration_object.Data as Configuration;
                if (configuration != CurrentConfiguration)
                {
                    this.RelateObject(configuration.RegistryObject);
                    this.ProjectConfiguration = configuration;

                    configuration.CheckCurrentConfiguration();
                    // A project configuration that matches the live unit gives its place in groups
                    // to CurrentConfiguration.
                    if (configuration.IsCurrentConfiguration)
                    {
                        RegistryObject active_devices = configuration.RelatedObjects[typeof (Group)]["Active Devices"];

                        if (active_devices != null)
                        {
                            active_devices.UnrelateObject(configuration.RegistryObject);
                            active_devices.RelateObject(CurrentConfiguration.RegistryObject);
                            RegistryObject.ObservableProperties["IsActive"].Value = true;
                        }

                        foreach (RegistryObject group_object in configuration.RelatedObjects[typeof(Configuration)].Cast<RegistryObject>().ToList())
                        {
                            group_object.UnrelateObject(configuration.RegistryObject);
                            group_object.RelateObject(CurrentConfiguration.RegistryObject);
                        }
                    }
                }
            }
        }

        public override void RelateObject(RegistryObject related_object)
        {
            // The CobraNet discovery IP is bound to this device's IP property, so address changes
            // show up in the device.
            base.RelateObject(related_object);
            if(related_object.Type.FullName == "ObveVan.DALROTO.Modules.SOLDERO.AVB.Device")
            {
                foreach (var observable_property in (GetRelatedObject("ObveVan.DALROTO.Modules.SOLDERO.AVB.Device") as RegistryObject).ObservableProperties)
                {
                    RegistryObject.RelatedObservableProperties.Add(observable_property);
                }
            }
            if (related_object.Type.FullName == "CalriLix.SolreNix.Device")
            {
                RegistryObject.ObservableProperty ip_property = GetRelatedObject("CalriLix.SolreNix.Device").ObservableProperties["ip"];
                RegistryObject.RelatedObservableProperties.Add(ip_property);
                RegistryObject.BindToObservableProperty(ip_property, RegistryObject.ObservableProperties["IP"]);
            }
        }

        public string RxSubscription1
        {
            get
            {
                if (IsDante)
                {
                    return GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["RxSubscription1"].Value as string;
                }
                return null;
            }
            set
            {
                if (IsDante)
                {
                    GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["RxSubscription1"].Value = value;
                }
            }
        }

        public string RxSubscription2
        {
            get
            {
                if (IsDante)
                {
                    return GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["RxSubscription2"].Value as string;
                }
                return null;
            }
            set
            {
                if (IsDante)
                {
                    GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["RxSubscription2"].Value = value;
                }
            }
        }

        public override bool Equals(object obj)
        {
            Device device = obj as Device;
            if (device == null)
                return false;

            return MAC == device.MAC;
        }

        public NetworkAdapter NetworkAdapter
        {
            get
            {
                return GetRelatedObject(typeof(NetworkAdapter)).Data as NetworkAdapter;
            }
        }

        /// <summary>
        /// The network adapter the device is reached through, or null when it has none.
        /// </summary>
        public NetworkAdapter Network
        {
            get
            {
                RegistryObject adapter = GetRelatedObject(typeof(NetworkAdapter));
                return adapter == null ? null : adapter.Data as NetworkAdapter;
            }
        }

        public Device.AttributeManager DSPManager { get; set; }
        public BeamSteeringManager BeamSteeringManager { get { return CurrentConfiguration.BeamSteeringManager; } }

        public string Model { get; set; }

        public bool IsRD1 { get { return Model != null && Model.EndsWith("-RD1"); } }

        public string Amp
        {
            get
            {
                try
                {
                    return SystemDictionaries.DeviceModels.SystemDictionary[@"Series.All.Model.Device." + Model + ".Amp"].Value;
                }
                catch
                {
                }

                return null;
            }
        }

        public Attribute Kv
        {
            get
            {
                return SystemDictionaries.DeviceModels.SystemDictionary[@"Model.Amp." + Amp + ".Kv"];
            }
        }

        public static bool IsSystemBusy
        {
            get
            {
                return _BusyCount > 0;
            }
        }

        public bool IsBusy
        {
            get
            {
                return _IsBusy;
            }
            // The static count is shared by all devices and is adjusted on every set, even when
            // the value does not change. Negative counts are reset to 0. Each lock is taken on a
            // single instance, so concurrent devices are not serialised against each other.
            set
            {
                _IsBusy = value;
                lock (this)
                {
                    if (value)
                        _BusyCount++;
                    else
                        _BusyCount--;

                    if (_BusyCount > 0)
                    {
                        SystemRegistry.Instance["Core"][0].ObservableProperties["IsBusy"].Value = true;
                    }
                    else
                    {
                        _BusyCount = 0;
                        SystemRegistry.Instance["Core"][0].ObservableProperties["IsBusy"].Value = false;
                    }
                }
            }
        }

        public StreamManager DeviceStreamManager
        {
            get
            {
                Registry subRegistry = RelatedObjects.GetSubRegistryOf(typeof(Device.StreamManager));
                Device.StreamManager stream_manager =
                    subRegistry.Values.ElementAt(0)[0].Data as Device.StreamManager;
                subRegistry.Clear();
                subRegistry = null;
                return stream_manager;
            }
        }

        public Attribute.Storage Attributes
        {
            get
            {
                return CurrentConfiguration.Attributes;
            }
        }

        public MessageManager DeviceMessageManager { get; set; }

        public abstract class AttributeManager : DALROTOObject, IFirmwareManager
        {
            public AttributeManager()
            {
                RegistryObject = new RegistryObject(this, "", SystemRegistry.Instance, "");
            }

            public Device Device
            {
                get
                {
                    RegistryObject device_registry_object = GetRelatedObject(typeof(Device));
                    if (device_registry_object == null)
                        return null;
                    return device_registry_object.Data as Device;
                }
            }

            public object SelectedFirmwareVersion { get; set; }

            public abstract void CreateDeviceAttribute(Attribute _device_attribute);
            public abstract void SetDeviceAttributeValue(Attribute _device_attribute);
            public abstract void CreateDeviceAttributes();
            public abstract void PrioritizeDeviceAttribute(Attribute _device_attribute, bool _high_priority = true);

            public abstract void CheckCurrentFirmware();
            public abstract void UpdateFirmware();
            public abstract void UpdateVariables();

            public Attribute.Storage VariableAttributes { get; set; }

            public abstract bool HasDSP { get; }

            public abstract System.Collections.IEnumerable GetFirmwareVersions_All();
            public abstract System.Collections.IEnumerable GetFirmwareVersions_Compatible();
        }

        public class OutputChannel : DALROTOObject
        {
            public OutputChannel() : base()
            {
                RegistryObject = new RegistryObject(this);
            }

            public int Index { get; set; }

            public string Name { get; set; }
        }

        public class InputChannel : DALROTOObject
        {
            public InputChannel() : base()
            {
                RegistryObject = new RegistryObject(this);
            }

            public int Index { get; set; }

            public string Name { get; set; }
        }

        public class Configuration : DALROTOObject, IConfigurable
        {
            public static bool IsOfflineMode { get { return _IsOfflineMode; } set { _IsOfflineMode = value; } }
            private static bool _IsOfflineMode = false;
            public Configuration() : this("", "")
            {
            }

            public Configuration(Device _device)
                : this("Device", _device.Name)
            {
                MAC = _device.MAC;
                Group = _device.Group;

                RelateObject(_device);
            }

            public string rxSubscription1 = "";
            public string rxSubscription2 = "";

            public Configuration(string _type, string _name)
                : this(_type, _name, SystemRegistry.Instance)
            {
                Name = _name;
            }

            private string _group = "";
            private string _amp = "";
            private string _firmwareVersion = "";
            private bool _IsReady = true;
            private bool _IsCurrentConfiguration = true;

            public TypedRegistryObjectCollection MismatchedAttributes = new TypedRegistryObjectCollection(typeof(Device.Attribute), null);

            public Configuration(string _type, string _name, Registry _registry)
            {
                ConfigurationType = _type;
                Name = _name;
                MAC = _name;
                Model = "";

                Attributes = new Attribute.Storage();
                Attributes.DeviceConfiguration = this;

                RegistryObject = new RegistryObject(this, _registry);
                _Configuration_PropertyChangedEventHandler = new System.ComponentModel.PropertyChangedEventHandler(Configuration_PropertyChanged);
            }

            public string ConfigurationType { get; set; }
            public string Name { get; set; }

            public Attribute.Storage Attributes { get; set; }

            public string DeviceName
            {
                get
                {
                    if (Device != null)
                    {
                        return Device.RegistryObject.ObservableProperties["Name"].Value as string;
                    }
                    return Name;
                }
                set
                {
                    Name = value;
                    if (Device != null)
                    {
                        Device.RegistryObject.ObservableProperties["Name"].Value = value;
                    }
                    if (ConfigurationType.Contains("Group"))
                    {
                        foreach (RegistryObject configurationObject in RelatedObjects[typeof(Configuration)])
                        {
                            (configurationObject.Data as Configuration).Group = value;
                        }
                    }
                }
            }

            public string RxSubscription1
            {
                get
                {
                    if (Device != null)
                    {
                        rxSubscription1 = Device.RegistryObject.ObservableProperties["RxSubscription1"].Value as string;
                    }
                    return rxSubscription1;
                }
                set
                {
                    rxSubscription1 = value;
                    if (Device != null)
                    {
                        Device.RegistryObject.ObservableProperties["RxSubscription1"].Value = value;
                    }
                }
            }

            public string RxSubscription2
            {
                get
                {
                    if (Device != null)
                    {
                        return Device.RegistryObject.ObservableProperties["RxSubscription2"].Value as string;
                    }
                    return rxSubscription2;
                }
                set
                {
                    rxSubscription2 = value;
                    if (Device != null)
                    {
                        Device.RegistryObject.ObservableProperties["RxSubscription2"].Value = value;
                    }
                }
            }
            public bool IsStaticIP
            {
                get
                {
                    if (Device != null)
                    {
                        return Device.IsStaticIP;
                    }
                    return false;
                }
                set
                {
                    if (Device != null)
                    {
                        Device.IsStaticIP = value;
                    }
                }
            }
            public string MAC { get; set; }
            public string IP
            {
                get
                {
                    if (Device != null && Device.RegistryObject.ObservableProperties["IP"].Value != null)
                    {
                        return Device.RegistryObject.ObservableProperties["IP"].Value.ToString();
                    }
                    return null;
                }
                set
                {
                    if (Device != null)
                    {
                        if (IsStaticIP)
                        {
                            Device.RegistryObject.ObservableProperties["IP"].Value = value;
                        }
                        else
                        {
                            Device.RegistryObject.ObservableProperties["IP"].Value = "0.0.0.0";
                        }
                    }
                }
            }
            public string Group
            {
                get
                {
                    if (Device != null)
                    {
                        return Device.Group;
                    }
                    else
                    {
                        return _group;
                    }
                }
                set
                {
                    _group = value;

                    if (Device != null)
                    {
                        Device.Group = value;
                        Device.RegistryObject.ObservableProperties["Group"].OnPropertyChanged();
                    }
                }
            }
            private int _groupPosition;
            public int GroupPosition
            {
                get
                {
                    if (Device != null)
                    {
                        return Device.GroupPosition;
                    }
                    else
                    {
                        return _groupPosition;
                    }
                }
                set
                {
                    _groupPosition = value;
                    if (Device != null)
                    {
                        Device.GroupPosition = value;
                    }
                }
            }
            public string Model { get; set; }
            public string Amp
            {
                get
                {
                    if (Device != null)
                    {
                        return Device.Amp;
                    }
                    else if (ConfigurationType.Contains("Array"))
                    {
                        string amp = "";
                        if (RelatedObjects[typeof(Device.Configuration)].Count > 0)
                        {
                            amp = (RelatedObjects[typeof(Device.Configuration)][0].Data as Device.Configuration).Amp;
                            foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                            {
                                if ((configurationObject.Data as Device.Configuration).Amp != amp)
                                {
                                    return "";
                                }
                            }
                        }
                        return amp;
                    }
                    else
                    {
                        try
                        {
                            return SystemDictionaries.DeviceModels.SystemDictionary[@"Series.All.Model.Device." + Model + ".Amp"].Value;
                        }
                        catch
                        { }
                    }
                    return null;
                }
            }
            public string FirmwareVersion
            {
                get
                {
                    if (Device != null)
                    {
                        return Device.FirmwareVersion;
                    }
                    else if (ConfigurationType.Contains("Array"))
                    {
                        string firmware_version = "";
                        if (RelatedObjects[typeof(Device.Configuration)].Count > 0)
                        {
                            firmware_version = (RelatedObjects[typeof(Device.Configuration)][0].Data as Device.Configuration).FirmwareVersion;
                            foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                            {
                                if ((configurationObject.Data as Device.Configuration).FirmwareVersion != firmware_version)
                                {
                                    return "";
                                }
                            }
                        }
                        return firmware_version;
                    }
                    return _firmwareVersion;
                }
                set
                {
                    _firmwareVersion = value;
                    if (Device != null)
                    {
                        Device.FirmwareVersion = value;
                    }
                }
            }
            public string AmpSerialNumber { get; set; }
            public string SerialNumber { get; set; }
            public string AssemblyVersion { get; set; }
            public bool IsReady { get { return _IsReady; } set { _IsReady = value; } }
            public bool DSPMatch
            {
                get
                {
                    try
                    {
                        if (ConfigurationType.Contains("Group"))
                        {
                            if (ConfigurationType.Contains("Array"))
                            {
                                // arrayed...
                                if (RelatedObjects[typeof(Device.Configuration)].Count > 0)
                                {
                                    string dsp_version = (RelatedObjects[typeof(Device.Configuration)][0].Data as Device.Configuration).Attributes["DSP Version"].Value;
                                    foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                                    {
                                        if ((configurationObject.Data as Device.Configuration).Attributes["DSP Version"].Value != dsp_version)
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                                {
                                    if (!(configurationObject.Data as Device.Configuration).DSPMatch)
                                        return false;
                                }
                            }
                        }
                        else
                        { // not a group type
                            if (Device != null)
                            {
                                if (IsIconyx && !IsCobraNet)
                                {
                                    for (int i = 1; i < Convert.ToInt32(Attributes["Total Columns"].Value); i++)
                                    {
                                        if (Attributes["Microcontroller.Column " + i.ToString("D2") + ".Amp DSP Version"].Value != Attributes["Microcontroller.Column 00.Amp DSP Version"].Value)
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
 
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            public bool FirmwareMatch
            {
                get
                {
                    try
                    {
                        if (ConfigurationType.Contains("Group"))
                        {
                            if (ConfigurationType.Contains("Array"))
                            {
                                // arrayed...
                                if (RelatedObjects[typeof(Device.Configuration)].Count > 0)
                                {
                                    string firmware_version = (RelatedObjects[typeof(Device.Configuration)][0].Data as Device.Configuration).FirmwareVersion;
                                    foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                                    {
                                        if ((configurationObject.Data as Device.Configuration).FirmwareVersion != firmware_version)
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                                {
                                    if (!(configurationObject.Data as Device.Configuration).FirmwareMatch)
                                        return false;
                                }
                            }
                        }
                        else
                        { // not a group type
                            if (Device != null)
                            {
                                if (IsIconyx)
                                {
                                    for (int i = 1; i < Convert.ToInt32(Attributes["Total Columns"].Value); i++)
                                    {
                                        if (Attributes["Microcontroller.Column " + i.ToString("D2") + ".Firmware Version"].Value != Attributes["Microcontroller.Column 00.Firmware Version"].Value)
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
 
                        return true;
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            public bool HasPresets
            {
                get
                {
                    try
                    {
                        if (ConfigurationType.Contains("Group"))
                        {
                            foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                            {
                                if (!(configurationObject.Data as Device.Configuration).HasPresets)
                                    return false;
                            }
                            return true;
                        }
                        else if (Device != null)
                        {
                            return Device.HasPresets;
                        }
                        else if (IsIEEE_1722_1)
                        {
                            return true;
                        }
                        else if (IsDante)
                        {
                            return true;
                        }
                    }
                    catch
                    {
                    }
                    return false;
                }
            }
            public bool IsCobraNet
            {
                get
                {
                    try
                    {
                        if (ConfigurationType.Contains("Group"))
                        {
                            if (RelatedObjects[typeof(Device.Configuration)].Count == 0)
                                return false;

                            foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                            {
                                if (!(configurationObject.Data as Device.Configuration).IsCobraNet)
                                    return false;
                            }
                            return true;
                        }
                        else if (ConfigurationType.Contains("Virtual"))
                        {
                            Device.Attribute amp = SystemDictionaries.DeviceModels.SystemDictionary[@"Series.All.Model.Device." + Model + ".Amp"];

                            if (amp != null)
                            {
                                if (amp.Value.ToUpper().EndsWith("R"))
                                    return true;
                            }
                            return false;
                        }
                        else
                            return Device.IsCobraNet;
                    }
                    catch
                    {
                    }

                    return false;
                }
            }
            public bool IsDante
            {
                get
                {
                    try
                    {
                        if (ConfigurationType.Contains("Group"))
                        {
                            if (RelatedObjects[typeof(Device.Configuration)].Count == 0)
                                return false;

                            foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                            {
                                if (!(configurationObject.Data as Device.Configuration).IsDante)
                                    return false;
                            }
                            return true;
                        }
                        else if (ConfigurationType.Contains("Virtual"))
                        {
                            if (Model.ToUpper().Contains("-RD") || Model.ToUpper().Contains("-RD1"))
                            {
                                return true;
                            }

                            return false;
                        }
                        else
                            return Device.IsDante;
                    }
                    catch
                    {
                    }

                    return false;
                }
            }
            public bool IsIEEE_1722_1
            {
                get
                {
                    try
                    {
                        if (ConfigurationType.Contains("Group"))
                        {
                            if (RelatedObjects[typeof(Device.Configuration)].Count == 0)
                                return false;

                            foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                            {
                                if (!(configurationObject.Data as Device.Configuration).IsIEEE_1722_1)
                                    return false;
                            }
                            return true;
                        }
                        else if (ConfigurationType.Contains("Virtual"))
                        {
                            if (Model.ToUpper().EndsWith("-RN"))
                            {
                                return true;
                            }

                            return false;
                        }
                        else
                            return Device.IsIEEE_1722_1;
                    }
                    catch
                    {
                    }

                    return false;
                }
            }
            public bool IsOnline
            {
                get
                {
                    try
                    {
                        if (IsOfflineMode)
                            return false;

                        if (ConfigurationType.Contains("Group"))
                        {
                            foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                            {
                                if (!(configurationObject.Data as Device.Configuration).Device.IsOnline)
                                    return false;
                            }
                            return true;
                        }
                        else
                            return Device.IsOnline;
                    }
                    catch
                    {
                    }
                    return false;
                }
            }
            public bool IsNetworkError
            {
                get
                {
                    try
                    {
                        if (ConfigurationType.Contains("Group"))
                        {
                            foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                            {
                                if ((configurationObject.Data as Device.Configuration).Device != null &&
                                    (configurationObject.Data as Device.Configuration).Device.IsNetworkError)
                                    return true;
                            }
                            return false;
                        }
                        else
                            return Device.IsNetworkError;
                    }
                    catch
                    {
                    }
                    return false;
                }
            }
            public bool IsIconyx
            {
                get
                {
                    try
                    {
                        if (ConfigurationType == "Device Group")
                        {
                            foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                            {
                                if (!(configurationObject.Data as Device.Configuration).IsIconyx)
                                    return false;
                            }
                            return true;
                        }
                        else if (ConfigurationType.Contains("Array Group"))
                        {
                            return true;
                        }
                        else if (Model.Contains("Array Group"))
                        {
                            return true;
                        }
                        else if (Device != null)
                        {
                            return Device.IsIconyx;
                        }
                        else
                        {
                            Device.Attribute amp = SystemDictionaries.DeviceModels.SystemDictionary[@"Series.All.Model.Device." + Model + ".Amp"];

                            if (amp != null)
                            {
                                if (amp.Value.ToUpper().StartsWith("IC") || amp.Value.ToUpper().StartsWith("DC"))
                                    return true;
                            }
                        }
                    }
                    catch
                    {
                    }

                    return false;
                }
            }
            public bool Export_EASE_Data_Enabled
            {
                get
                {
                    try
                    {
                        if (ConfigurationType == "Device Group" || ConfigurationType.Contains("Array Group") || Model.Contains("Array Group"))
                        {
                            foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                            {
                                if (!(configurationObject.Data as Device.Configuration).Export_EASE_Data_Enabled)
                                    return false;
                            }
                            return true;
                        }
                        else
                        {
                            if (Model != null)
                            {
                                if (Model.StartsWith("ICLX") || Model.StartsWith("ICLL") || Model.StartsWith("ICC12") || Model.StartsWith("ICC24") || Model.StartsWith("ICC36") || Model.StartsWith("ICC48"))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    return false;
                }
            }

            public bool IsMini
            {
                get
                {
                    try
                    {
                        if (ConfigurationType == "Device Group")
                        {
                            foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                            {
                                if (!(configurationObject.Data as Device.Configuration).IsMini)
                                    return false;
                            }
                            return true;
                        }
                        else
                        {
                            Device.Attribute amp = SystemDictionaries.DeviceModels.SystemDictionary[@"Series.All.Model.Device." + Model + ".Amp"];

                            if (amp != null)
                            {
                                if (amp.Value.ToUpper().StartsWith("ICC") || amp.Value.ToUpper().StartsWith("DC"))
                                    return true;
                            }
                        }
                    }
                    catch
                    {
                    }

                    return false;
                }
            }

            public bool IsICCFeaturePresent
            {
                get
                {
                    if (this.IsMini)
                        return (true);
                    else
                    {
                        if (this.Attributes.KeyNames.Contains("USER NOTCH_FILTER") && this.Attributes.KeyNames.Contains("USER FALLBACK THRESHOLD")
                            && this.Attributes["USER NOTCH_FILTER"].Value != null && this.Attributes["USER FALLBACK THRESHOLD"].Value != null)
                            return (true);
                        return (false);
                    }
                }
            }

            public bool IsHybrid
            {
                get
                {
                    if (Model == null) return false;
                    if (Model.StartsWith("IC16-8")) return true;

                    if (ConfigurationType.Contains("Array Group"))
                    {
                        foreach (RegistryObject relatedObject in RelatedObjects[typeof(Device.Configuration)])
                        {
                            if ((relatedObject.Data as Device.Configuration).IsIconyx && (relatedObject.Data as Device.Configuration).IsHybrid) return true;
                        }
                    }
                    else if (ConfigurationType.Contains("Device"))
                    {
                        if (Attributes["IsLM Unit 0"].Value == "True"
                            || Attributes["IsLM Unit 1"].Value == "True"
                            || Attributes["IsLM Unit 2"].Value == "True"
                            || Attributes["IsLM Unit 3"].Value == "True")
                            return true;
                    }
                    return false;
                }
            }
            public bool IsVirtualDevice { get { return (ConfigurationType == "Virtual Device"); } }
            public bool IsGrouped
            {
                get
                {
                    RegistryObject potentialGroup = GetRelatedObject(typeof(Device.Configuration));
                    if (potentialGroup != null && (potentialGroup.Data as Device.Configuration).ConfigurationType.Contains("Group"))
                    {
                        return true;
                    }
                    return false;
                }
            }
            public bool IsArrayed
            {
                get
                {
                    RegistryObject potentialGroup = GetRelatedObject(typeof(Device.Configuration));
                    if (potentialGroup != null && (potentialGroup.Data as Device.Configuration).ConfigurationType.Contains("Array"))
                    {
                        return true;
                    }
                    return false;
                }
            }
            public Device Device
            {
                get
                {
                    RegistryObject device_registry_object = GetRelatedObject(typeof(Device));
                    if (device_registry_object == null)
                        return null;
                    return device_registry_object.Data as Device;
                }
            }
            public BeamSteeringManager BeamSteeringManager { get; set; }
            public bool IsCurrentConfiguration
            {
                get
                {
                    if (ConfigurationType.Contains("Array") && RelatedObjects[typeof(Device.Configuration)].Count > 0)
                    {
                        bool is_current = (RelatedObjects[typeof(Device.Configuration)][0].Data as Device.Configuration).IsCurrentConfiguration;
                        foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                        {
                            is_current &= (configurationObject.Data as Device.Configuration).IsCurrentConfiguration;
                        }
                        return is_current;
                    }
                    return _IsCurrentConfiguration;
                }
                set
                {
                    _IsCurrentConfiguration = value;
                    if (ConfigurationType.Contains("Array"))
                    {
                        foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                        {
                            configurationObject.ObservableProperties["IsCurrentConfiguration"].Value = value;
                        }

                    }
                }
            }

            public void IncreaseIndex(RegistryObjectCollection _collection)
            {
                int thisIndex = _collection.IndexOf(RegistryObject);
                int bottomIndex = _collection.Count - 1;
                if (IsArrayed && IsHybrid) return;
                // In an array that contains a hybrid unit, the last slot is reserved, so other
                // members cannot move into it.
                if (IsArrayed && (GetRelatedObject(typeof(Device.Configuration)).Data as Device.Configuration).IsHybrid)
                {
                    bottomIndex = _collection.Count - 2;
                }
                if (thisIndex < bottomIndex)
                {
                    _collection.RemoveObject(RegistryObject);
                    _collection.InsertObject(thisIndex + 1, RegistryObject);
                    _collection.SetObjectIndices();
                }
            }
            public void DecreaseIndex(RegistryObjectCollection _collection)
            {
                if (IsArrayed && IsHybrid) return;

                int thisIndex = _collection.IndexOf(RegistryObject);
                if (thisIndex > 0)
                {
                    _collection.RemoveObject(RegistryObject);
                    _collection.InsertObject(thisIndex - 1, RegistryObject);
                    _collection.SetObjectIndices();
                }
            }
            public void SetNewIndex(Configuration _device_configuration, RegistryObjectCollection _collection)
            {
                int deviceIndex = _collection.IndexOf(_device_configuration.RegistryObject);
                _collection.RemoveObject(RegistryObject);
                _collection.InsertObject(deviceIndex, RegistryObject);
                _collection.SetObjectIndices();
            }

            public void SwapConfiguration(Configuration _device_configuration, RegistryObjectCollection _collection)
            {
                int deviceIndex = _collection.IndexOf(_device_configuration.RegistryObject);
                _collection.RemoveObject(_device_configuration.RegistryObject);
                _collection.InsertObject(deviceIndex, RegistryObject);
                _collection.SetObjectIndices();
            }

            public void CheckCurrentConfiguration()
            {
                if (Device != null)
                {
                    if (Device.IsIconyx)
                    {
                        // Waits with no timeout until beam steering data is ready, so lobe data
                        // can be compared.
                        while (Device.Attributes["IsBeamSteeringReady"].Value != true.ToString())
                            Thread.Sleep(100);
                    }

                    string[] ignored_attribute_names = { "Total Columns", "Column Index", "Current Preset", 
                                                           "Loaded Preset", "7-Segment Display.On", "7-Segment Display Dots.On",
                                                           "IsLM Unit 0", "IsLM Unit 1", "IsLM Unit 2", "IsLM Unit 3", "Wink LED"};

                    lock (Device.RegistryObject)
                    {
                        MismatchedAttributes.Clear();
                        RegistryObject[] collection1 = null;
                        lock (RelatedObjects[typeof(Attribute)])
                        {
                            collection1 = new RegistryObject[RelatedObjects[typeof(Attribute)].Count];
                            RelatedObjects[typeof(Attribute)].CopyTo(collection1, 0);
                        }
                        foreach (RegistryObject attribute_object in collection1)
                        {
                            Attribute attribute = attribute_object.Data as Attribute;

                            if (!ignored_attribute_names.Contains(attribute.Name) &&
                                SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary[attribute.Name] != null)
                            {
                                string existing_value = Device.Attributes[attribute.Name].RegistryObject.GetObservableValue("Value") as string;

                                if (!string.IsNullOrEmpty(existing_value) && !string.IsNullOrEmpty(attribute.Value) && existing_value != attribute.Value)
                                {
                                    // Lobe data that differs only after the first 236 characters,
                                    // or outside the 256-character block at 256, is not counted as
                                    // a mismatch. The code assumes both strings are long enough
                                    // for these substrings.
                                    if (attribute.Name.EndsWith("Beamsteering Lobe Data") &&
                                        (existing_value.Substring(0, 236) == attribute.Value.Substring(0, 236)) &&
                                        (existing_value.Length <= 256 || (existing_value.Substring(256, 256) == attribute.Value.Substring(256, 256))))
                                    {
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Compare as floats
                                            if (Convert.ToSingle(existing_value, CultureInfo.CurrentCulture).ToString("F1") == Convert.ToSingle(attribute.Value, CultureInfo.CurrentCulture).ToString("F1"))
                                                continue;
                                        }
                                        catch { }
                                        this.MismatchedAttributes[attribute.RegistryObject.Id] = attribute.RegistryObject;
                                        // Watches the live value, so that once every mismatch has
                                        // been brought into line the project configuration is
                                        // replaced.
                                        Device.Attributes[attribute.Name].RegistryObject.ObservableProperties["Value"].PropertyChanged += _Configuration_PropertyChangedEventHandler;
                                        _IsCurrentConfiguration = false;
                                    }
                                }
                            }
                        }

                        // Attributes excluded from the comparison are copied from the live unit so
                        // they still show.
                        foreach (var ignored_attribute_name in ignored_attribute_names)
                        {
                            Attributes[ignored_attribute_name].RegistryObject.ObservableProperties["Value"].Value =
                                Device.Attributes[ignored_attribute_name].RegistryObject.GetObservableValue("Value") as string;
                        }
                        collection1 = null;

                        if (RegistryObject != null)
                        {
                            if (_IsCurrentConfiguration)
                            {
                                RegistryObject.UnrelateObject(SystemRegistry.Instance[typeof(Group)]["Mismatched Configurations"]);

                                RegistryObject[] collection = new RegistryObject[RelatedObjects[typeof(Zone)].Count];
                                RelatedObjects[typeof(Zone)].CopyTo(collection, 0);
                                foreach (RegistryObject zone in collection)
                                {
                                    RegistryObject.UnrelateObject(zone);
                                    zone.RelateObject(Device.CurrentConfiguration.RegistryObject);
                                }
                            }
                            else
                                RegistryObject.RelateObject(SystemRegistry.Instance[typeof(Group)]["Mismatched Configurations"]);
                        }
                    }
                }
            }

            private System.ComponentModel.PropertyChangedEventHandler _Configuration_PropertyChangedEventHandler;
            private void Configuration_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
            {
                RegistryObject.ObservableProperty ObservableProperty = sender as RegistryObject.ObservableProperty;
                if (ObservableProperty == null) return;

                Attribute attribute = ObservableProperty.RegistryObject.Data as Attribute;

                if (Attributes[attribute.Name].Value == ObservableProperty.Value as string)
                {
                    attribute.DeviceConfiguration.Attributes[attribute.Name].RegistryObject.ObservableProperties["Value"].PropertyChanged -= _Configuration_PropertyChangedEventHandler;

                    if (MismatchedAttributes.Count > 0)
                    {
                        MismatchedAttributes.RemoveObject(Attributes[attribute.Name].RegistryObject);
                        // The last mismatch has been resolved, so the live configuration takes
                        // over this one's place.
                        if (MismatchedAttributes.Count == 0)
                        {
                            ReplaceCurrentConfiguration();
                        }
                    }
                }
            }
            private void ReplaceCurrentConfiguration()
            {
                if (Device == null)
                    return;
                Device device = Device;
                lock (RegistryObject)
                {
                    RegistryObject.UnrelateObject(device.RegistryObject);

                    if (device.CurrentConfiguration.IsGrouped || IsGrouped)
                    {
                        RegistryObject arrayGroup = RegistryObject.GetRelatedObject(typeof(Configuration));
                        if (arrayGroup != null && (arrayGroup.Data as Device.Configuration).ConfigurationType.Contains("Group") )
                        {
                            // Inserted at the same index so that the order inside the group is
                            // preserved.
                            int i = arrayGroup.RelatedObjects[typeof(Device.Configuration)].IndexOf(RegistryObject);
                            RegistryObject.UnrelateObject(arrayGroup);
                            arrayGroup.RelatedObjects[typeof(Device.Configuration)].InsertObject(i, device.CurrentConfiguration.RegistryObject);
                            device.CurrentConfiguration.RelateObject(arrayGroup);
                        }
                    }
                    else
                    {
                        int i = SystemRegistry.Instance[typeof(Group)]["Active Devices"].RelatedObjects[typeof(Configuration)].IndexOf(RegistryObject);
                        RegistryObject.UnrelateObject(SystemRegistry.Instance[typeof(Group)]["Active Devices"]);
                        SystemRegistry.Instance[typeof(Group)]["Active Devices"].RelatedObjects[typeof(Configuration)].InsertObject(i, device.CurrentConfiguration.RegistryObject);
                        device.CurrentConfiguration.RelateObject(SystemRegistry.Instance[typeof(Group)]["Active Devices"]);

                        while (RegistryObject.RelatedObjects[typeof(Zone)].Count > 0)
                        {
                            RegistryObject zone = RegistryObject.GetRelatedObject(typeof(Zone));
                            i = zone.RelatedObjects[typeof(Configuration)].IndexOf(RegistryObject);
                            RegistryObject.UnrelateObject(zone);
                            zone.RelatedObjects[typeof(Configuration)].InsertObject(i, device.CurrentConfiguration.RegistryObject);
                            device.CurrentConfiguration.RelateObject(zone);
                        }
                    }
                    device.RegistryObject.ObservableProperties["IsActive"].Value = true;

                    RegistryObject.UnrelateObject(SystemRegistry.Instance[typeof(Group)]["Mismatched Configurations"]);
                    device.CurrentConfiguration.RegistryObject.ObservableProperties["IsCurrentConfiguration"].Value = true;
                }
            }

            public void SaveStorageObject(bool _xml = false)
            {
                if (_xml == true)
                {
                    SaveStorageObjectTXT(_xml);
                    return;
                }

                foreach (RegistryObject zone in RelatedObjects[typeof(Zone)])
                {
                    (zone.Data as Zone).DeviceConfigurationIndex = zone.RelatedObjects[typeof(Configuration)].IndexOf(RegistryObject);
                    zone.SaveStorageObject();
                    RegistryObject.LatestStorageObject.RelateObject(zone.LatestStorageObject);
                }

                string[] ignored_attribute_names = {
                                                        "Total Columns", 
                                                        "Column Index", "Current Preset", "Loaded Preset", 
                                                        "7-Segment Display.On", "7-Segment Display Dots.On",
                                                        "IsLM Unit 0","IsLM Unit 1","IsLM Unit 2","IsLM Unit 3",
                                                        "Wink LED" };

                foreach (string name in SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary.KeyNames)
                {
                    if (!ignored_attribute_names.Contains(name))
                    {
                        Attribute attribute = Attributes[name];
                        if (!attribute.IsReadOnly)
                        {
                            attribute.RegistryObject.SaveStorageObject();
                            RegistryObject.LatestStorageObject.RelateObject(attribute.RegistryObject.LatestStorageObject);
                        }
                    }
                }

                if (ConfigurationType.Contains("Group"))
                {
                    foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                    {
                        configurationObject.SaveStorageObject();
                        RegistryObject.LatestStorageObject.RelateObject(configurationObject.LatestStorageObject);
                    }
                }
            }

            public void LoadStorageObject(RegistryObject.StorageObject _storage_object)
            {
                RelateObject(SystemRegistry.Instance[typeof(Device)][MAC]);
                if (Device != null)
                    Device.ProjectConfiguration = this;
                foreach (RegistryObject storageObject in _storage_object.RegistryObject.RelatedObjects[typeof(RegistryObject.StorageObject)])
                {
                    RegistryObject.StorageObject subStorageObject = storageObject.Data as RegistryObject.StorageObject;

                    if (subStorageObject.Type == typeof(Zone))
                    {
                        RegistryObject zone = SystemRegistry.Instance[typeof(Zone)][subStorageObject.ObjectId];
                        if (zone == null)
                        {
                            zone = new Zone(subStorageObject.ObjectId).RegistryObject;
                        }
                        // Ensure RelatedConfigurations has been populated with Zones up to current position
                        int zone_configuration_index = Convert.ToInt32(subStorageObject.ObservableProperties["DeviceConfigurationIndex"].Value.ToString(), 10);
                        int max_index = zone.RelatedObjects[typeof(Configuration)].Count;
                        if (zone_configuration_index >= max_index)
                        {
                            // Pads the zone's list with nulls up to the saved index, so that
                            // assigning to it cannot go out of range.
                            for (int i = max_index; i <= zone_configuration_index; i++)
                            {
                                zone.RelatedObjects[typeof(Configuration)].Add(null);
                            }
                        }
                        zone.RelatedObjects[typeof(Configuration)][zone_configuration_index] = RegistryObject;
                        RelatedObjects[typeof(Zone)][zone.Id] = zone;
                    }
                    if (subStorageObject.Type == typeof(Attribute))
                    {
                        Attributes[subStorageObject.ObservableProperties["Name"].Value.ToString()].RegistryObject.LoadStorageObject(subStorageObject);
                    }
                    if (subStorageObject.Type == typeof(Configuration))
                    {
                        if (ConfigurationType.Contains("Group"))
                        {
                            Configuration device_configuration = null;
                            if (subStorageObject.ObservableProperties["Name"].Value == null)
                                device_configuration = new Configuration(subStorageObject.ObservableProperties["ConfigurationType"].Value.ToString(), subStorageObject.ObservableProperties["MAC"].Value.ToString());
                            else
                                device_configuration = new Configuration(subStorageObject.ObservableProperties["ConfigurationType"].Value.ToString(), subStorageObject.ObservableProperties["Name"].Value.ToString());

                            device_configuration.RegistryObject.LoadStorageObject(subStorageObject);
                            RelateObject(device_configuration);
                            if (device_configuration.Device != null)
                            {
                                device_configuration.CheckCurrentConfiguration();
                                if (device_configuration.IsCurrentConfiguration)
                                {
                                    // When the loaded member matches the live unit, the live
                                    // configuration takes its place and the loaded copy is
                                    // disposed.
                                    device_configuration.Device.CurrentConfiguration.SwapConfiguration(device_configuration, RelatedObjects[typeof(Configuration)]);
                                    device_configuration.Device.CurrentConfiguration.RelatedObjects[typeof(Configuration)].AddObject(RegistryObject);
                                    device_configuration.RegistryObject.Dispose();
                                }
                                else if (ConfigurationType.Contains("Array"))
                                {
                                    SystemRegistry.Instance[typeof(Group)]["Mismatched Configurations"].UnrelateObject(device_configuration.RegistryObject);
                                    SystemRegistry.Instance[typeof(Group)]["Mismatched Configurations"].RelateObject(RegistryObject);
                                    this.MismatchedAttributes = device_configuration.MismatchedAttributes;
                                }
                            }
                        }
                    }
                }
            }

            public bool CheckStorageObject(RegistryObject.StorageObject _storage_object)
            {
                return true;
            }

            private void SaveStorageObjectTXT(bool _xml)
            {
                foreach (RegistryObject zone in RelatedObjects[typeof(Zone)])
                {
                    (zone.Data as Zone).DeviceConfigurationIndex = zone.RelatedObjects[typeof(Configuration)].IndexOf(RegistryObject);
                    zone.SaveStorageObject();
                    RegistryObject.LatestStorageObject.RelateObject(zone.LatestStorageObject);
                }

                List<string> ignored_attribute_names = new List<string>() { "Total Columns", 
                                                        "Column Index", "Current Preset", "Loaded Preset", 
                                                        "7-Segment Display.On", "7-Segment Display Dots.On",
                                                        "IsLM Unit 0","IsLM Unit 1","IsLM Unit 2","IsLM Unit 3",
                                                        "Wink LED" };

                List<string> minmax = new List<string>()
                                        {
                                            "Minimum", "Maximum",
                                            "Beamsteering Lobe Data", "Focal Point Data", "Audience Data",
                                            "Make Up", "Compressor"
                                        };

                List<string> keyNames = new List<string>();
                keyNames.AddRange(SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary.KeyNames);

                if (IsIconyx)
                {
                    keyNames.Add("Working Memory Lobe Data");
                    keyNames.Add("Working Memory Areas");

                    int total_columns = Convert.ToInt32(Attributes["Total Columns"].Value.ToString());
                    // A one-column unit skips column positions 0 to 3. Otherwise positions from
                    // total_columns up to 3 are skipped.
                    for (int column = (total_columns == 1) ? 0 : total_columns; column < 4; column++)
                    {
                        ignored_attribute_names.Add("Column Position " + column);
                    }
                }
                else
                    minmax.Add("Column");

                if (!IsCobraNet)
                {
                    minmax.Add("CobraNet");
                }
                if (IsIEEE_1722_1)
                {
                    minmax.Add("Priority");
                    minmax.Add("Ducker");
                }

                foreach (string name in keyNames)
                {
                    bool skip_attribute = false;
                    if (ignored_attribute_names.Contains(name))
                    {
                        skip_attribute = true;
                    }
                    foreach (string entry in minmax)
                    {
                        // Any name that contains one of these fragments is left out of the text
                        // save.
                        if (name.Contains(entry))
                            skip_attribute = true;
                    }
                    if (!skip_attribute)
                    {
                        Attribute attribute = Attributes[name];
                        if (!attribute.IsReadOnly)
                        {
                            attribute.RegistryObject.SaveStorageObject(_xml);
                            RegistryObject.LatestStorageObject.RelateObject(attribute.RegistryObject.LatestStorageObject);
                        }
                    }
                }

                if (ConfigurationType.Contains("Group"))
                {
                    foreach (RegistryObject configurationObject in RelatedObjects[typeof(Device.Configuration)])
                    {
                        configurationObject.SaveStorageObject(_xml);
                        RegistryObject.LatestStorageObject.RelateObject(configurationObject.LatestStorageObject);
                    }
                }
            }
            
            public void AddGroupParametersFrom(Device.Configuration fromConfiguration, bool _after_preset_load = false)
            {
                foreach (string keyName in SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary.KeyNames)
                {
                    if (keyName.Contains("Group") || keyName == "Main Audio Input"
                        || keyName == "Power" || keyName == "Mute All"
                        || keyName == "7-Segment Display.On")
                    {
                        if (fromConfiguration.Device != null)
                        {
                            Attributes[keyName].Value = fromConfiguration.Device.Attributes[keyName].Value;
                        }
                        else
                        {
                            Attributes[keyName].Value = fromConfiguration.Attributes[keyName].Value;
                        }
                        if (Device != null)
                        {
                            if (keyName == "7-Segment Display.On")
                            {
                                if (Device.IsIconyx && Device.IsCobraNet)
                                {
                                    Device.SendMessage(Convert.ToBoolean(Attributes[keyName].Value) ? "7-Segment Display.On" : "7-Segment Display.Off");
                                }
                            }
                            if (fromConfiguration.Device != null)
                            {
                                Device.Attributes[keyName].Value = fromConfiguration.Device.Attributes[keyName].Value;
                            }
                            else
                            {
                                Device.Attributes[keyName].Value = fromConfiguration.Attributes[keyName].Value;
                            }
                        }

                    }
                    else if (keyName == "Input Gain" && !_after_preset_load)
                    {
                        if (!fromConfiguration.ConfigurationType.Contains("Group"))
                        {
                            // A single device source lowers this gain to the source's live gain if
                            // this one is higher. Device groups add their gain, and arrays copy
                            // it.
                            if (Convert.ToDouble(Attributes[keyName].Value, CultureInfo.CurrentCulture) > Convert.ToDouble((fromConfiguration.Device != null ? fromConfiguration.Device.Attributes : fromConfiguration.Attributes)[keyName].Value, CultureInfo.CurrentCulture))
                            {
                                Attributes[keyName].Value = fromConfiguration.Attributes[keyName].Value;
                            }
                        }
                        else
                        {
                            if (fromConfiguration.ConfigurationType.Contains("Device Group"))
                            {
                                Attributes[keyName].Value = (Convert.ToDouble(Attributes[keyName].Value) + Convert.ToDouble(fromConfiguration.Attributes[keyName].Value)).ToString();
                            }
                            else if (fromConfiguration.ConfigurationType.Contains("Array"))
                            {
                                Attributes[keyName].Value = fromConfiguration.Attributes[keyName].Value;
                            }
                        }
                    }
                    else if (keyName == "User Delay" && !_after_preset_load)
                    {
                        if (!fromConfiguration.ConfigurationType.Contains("Group"))
                        {
                            if (Convert.ToDouble(Attributes[keyName].Value) > Convert.ToDouble((fromConfiguration.Device != null ? fromConfiguration.Device.Attributes : fromConfiguration.Attributes)[keyName].Value))
                            {
                                Attributes[keyName].Value = fromConfiguration.Attributes[keyName].Value;
                            }
                        }
                        else
                        {

                            if (fromConfiguration.ConfigurationType.Contains("Device Group"))
                            {
                                Attributes[keyName].Value = (Convert.ToDouble(Attributes[keyName].Value, CultureInfo.CurrentCulture) + Convert.ToDouble(fromConfiguration.Attributes[keyName].Value, CultureInfo.CurrentCulture)).ToString();
                            }
                            else if (fromConfiguration.ConfigurationType.Contains("Array"))
                            {
                                Attributes[keyName].Value = fromConfiguration.Attributes[keyName].Value;
                            }
                        }
                    }
                    Attributes[keyName].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                }
            }

            public void RemoveGroupParameters()
            {
                foreach (string keyName in Attributes.KeyNames)
                {

                    if (keyName.Contains("Group") && keyName.Contains(" Bypass") && keyName != "Group EQ Bypass")
                    {
                        Attributes[keyName].RegistryObject.ObservableProperties["Value"].Value = "True";
                    }
                    if (keyName.StartsWith("GROUP"))
                    {
                        if (keyName.EndsWith("MAXIMUM") || keyName.EndsWith("MINIMUM"))
                        {
                            Attributes[keyName].Convert();
                        }
                    }
                }
                Group = "";
                RegistryObject.ObservableProperties["Group"].OnPropertyChanged();
            }

            public bool SendMessage(string _message_name, Message.FormatType _format_type = Message.FormatType.Universal)
            {
                if (IsVirtualDevice) return true;
                if (Device == null)
                {
                    bool success = true;
                    foreach (RegistryObject deviceRegistryObject in RelatedObjects[typeof(Device.Configuration)])
                    {
                        // Short-circuits: after the first member that fails, no further members
                        // are sent the message.
                        success = success && (deviceRegistryObject.Data as Device.Configuration).SendMessage(_message_name, _format_type);
                    }
                    return success;
                }
                else
                    return Device.SendMessage(_message_name, _format_type);
            }
        }

        public class FirmwareManager : DALROTOObject
        {
            public FirmwareManager()
            {
                RegistryObject = new RegistryObject(this);
            }

            public Device Device
            {
                get
                {
                    return GetRelatedObject(typeof(Device)).Data as Device;
                }
            }

            public bool UpdateFirmware(string _hex_file_name, string column = "00")
            {
                bool success = false;

                // The column count is parsed but not used.
                System.Convert.ToInt32(this.Device.Attributes["Total Columns"].Value, 10);
                this.Device.Attributes["Boot Loader.Column Index"].Value = column;
                this.Device.SendMessage("Boot Loader.Erase Flash");
                this.Device.DeviceMessageManager.ReceiveDelay = 50;
                this.GetStatus();

                string[] hex_file_lines = System.IO.File.ReadAllLines(_hex_file_name);
                if (this.Device.IsIEEE_1722_1 || this.Device.IsDante)
                {
                    success = UpdateIEEE_1722_1_Micro(hex_file_lines);
                }
                if (this.Device.IsCobraNet)
                {
                    success = UpdateCobraNetMicro(hex_file_lines);
                }
                this.Device.SendMessage("Boot Loader.Check Application");
                System.Threading.Thread.Sleep(50);
                this.Device.SendMessage("Switch to Boot Loader");
                // After switching to the boot loader the code waits 5 s. A non-zero Iconyx column
                // on a non-CobraNet unit waits another 20 s and then reports whether that column
                // returned its MAC.
                System.Threading.Thread.Sleep(5000);

                if (this.Device.IsIconyx && column != "00" && !this.Device.IsCobraNet)
                {
                    System.Threading.Thread.Sleep(20000);
                    return this.WaitForBoot(column);
                }

                return success;
            }

            private bool UpdateCobraNetMicro(string[] hex_file_lines)
            {
                int i = 0;
                while (i < hex_file_lines.Length && hex_file_lines[i] != ":00000001FF")
                {
                    string str1 = hex_file_lines[i];
                    string str2 = str1.Substring(3, 4);

                    // Only records at address 0x2000 and above are written. Each record's command
                    // length is the data length plus 4.
                    if (Convert.ToUInt16(str2, 16) >= 0x2000)
                    {
                        // xx yyyy zz dddd... cc
                        // Len + byte 6 additional
                        int length = Convert.ToInt16(str1.Substring(1, 2), 16);
                        // For example, a 16-byte record gives length 0014 in hex.
                        string size = (length + 4).ToString("X4");

                        this.Device.Attributes["Boot Loader.Command Length"].Value = size;
                        this.Device.Attributes["Boot Loader.Address"].Value = (str2);
                        this.Device.Attributes["Boot Loader.Data"].Value = str1.Substring(9, length * 2);
                        this.Device.SendMessage("Boot Loader.Write Flash");

                        System.Threading.Thread.Sleep(100);
                        this.GetStatus();
                    }

                    i++;

                    this.Device.Attributes["Micro Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = ((float)i / hex_file_lines.Length).ToString();
                }

                return true;
            }

            private bool UpdateIEEE_1722_1_Micro(string[] hex_file_lines)
            {
                int i = 0;
                for (int z = 0; z<hex_file_lines.Length; z++)
                {
                    string str1 = hex_file_lines[z];
                    if (this.validS19DataLine(str1))
                    {
                        // SX LL AAAA[XX] DD... KK
                        // S3 79 0020 2000 - write address 0x00202000 with 101 bytes (incl. 4 byte address and 1 CRC byte).

                        int S = int.Parse(str1.Substring(1, 1));       // S-type
                        int LL = System.Convert.ToInt32(str1.Substring(2, 2), 16);
                        string address;

                        if (S == 2) address = str1.Substring(4, 6);    // For S2, the address is three bytes
                        else if (S == 1) address = @"00" + str1.Substring(4, 4);    // For S1, the two-byte address is padded to three bytes
                        else address = str1.Substring(6, 6);           // For S3, the lower three bytes of the address are used

                        // Copy based on the above parsing.
                        string data = str1.Substring(4 + (2 * (S + 1)), (2 * (LL - (S + 1) - 1)));    

                        {
                            // Five bytes are added to the data length for the command header.
                            string size = ((data.Length / 2) + 5).ToString("X4");

                            this.Device.Attributes["Boot Loader.Command Length"].Value = size;
                            this.Device.Attributes["Boot Loader.Address"].Value = (address);
                            this.Device.Attributes["Boot Loader.Data"].Value = data;
                            lock (this.Device.Attributes["Boot Loader.DataCRC"].RegistryObject)
                            {
                                this.Device.Attributes["Boot Loader.DataCRC"].Value = null;
                            }

                            // Up to three sends, each waiting up to 1 s for a CRC reply. If there
                            // is still no reply, the job percent is set to 1 and the update stops.
                            for (int try_count = 0; try_count < 3; try_count++)
                            {
                                this.Device.SendMessage("Boot Loader.Write ARM Flash");

                                for (int idx = 0; idx < 100; idx++)
                                {
                                    if (this.Device.Attributes["Boot Loader.DataCRC"].Value == null)
                                        System.Threading.Thread.Sleep(10);
                                }
                                if (this.Device.Attributes["Boot Loader.DataCRC"].Value != null)
                                    break;
                            }

                            if (this.Device.Attributes["Boot Loader.DataCRC"].Value == null)
                            {
                                this.Device.Attributes["Micro Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = (1).ToString();
                                return false;
                            }

                            i++;
                        }
                    }
                    else
                    {
                        Console.WriteLine("BAD s19! line " + z);
                    }

                    this.Device.Attributes["Micro Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = (z / (float)hex_file_lines.Length).ToString();
                }

                this.Device.Attributes["Micro Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = (1).ToString();
                return true;
            }

            private bool validS19DataLine(string line)
            {
                if (line==null) { return false; }
                if (line.Length<6) { return false; }
                if (line[0]!='S') { return false; }

                // Allow S1 (16 bit address), S2 (24 bit address), S3 (32 bit address)
                if (line[1] != '1' && line[1] != '2' && line[1] != '3') { return false; }

                int dataLength=int.Parse(line.Substring(2,2), System.Globalization.NumberStyles.AllowHexSpecifier);

                // The line length must equal the hex byte count ×2 plus "S", the type digit and
                // the two length digits.
                if (line.Length != (2*dataLength)+4) { return false; }

                // Verify checksum
                byte sum = 0;
                byte crc=Convert.ToByte(line.Substring(line.Length-2,2),16);
                for (int i = 2; i < line.Length - 2; i += 2)
                {
                    sum += Convert.ToByte(line.Substring(i, 2), 16);
                }
 
                // equivalent to FF - CheckSum
                byte check = (byte)~sum;
                if (crc != check) return false;

                return true;
           }

            private bool GetStatus()
            {
                this.Device.Attributes["Boot Loader.Checksum Valid"].Value = null;
                int i = 0;
                this.Device.SendMessage("Boot Loader.Get Status");
                // Requests status up to about 20 times, 100 ms apart. A missing reply or a write
                // failure of 01 returns false.
                while (this.Device.Attributes["Boot Loader.Checksum Valid"].Value == null && i++ < 20)
                {
                    System.Threading.Thread.Sleep(100);
                    this.Device.SendMessage("Boot Loader.Get Status");
                }

                if (this.Device.Attributes["Boot Loader.Checksum Valid"].Value == null) return false;
                if (this.Device.Attributes["Boot Loader.Write Fail"].Value == "01") return false;

                return true;
            }

            private bool WaitForBoot(string column)
            {
                string attribute_name = "";
                string mac_address_attribute_name = "";
                switch (column)
                {
                    case "01":
                        attribute_name = "Get MAC Address.1";
                        mac_address_attribute_name = "MAC Address.1";
                        break;
                    case "02":
                        attribute_name = "Get MAC Address.2";
                        mac_address_attribute_name = "MAC Address.2";
                        break;
                    case "03":
                        attribute_name = "Get MAC Address.3";
                        mac_address_attribute_name = "MAC Address.3";
                        break;
                }

                if (attribute_name != "")
                {
                    this.Device.Attributes[mac_address_attribute_name].Value = null;
                    this.Device.SendMessage(attribute_name);
                    System.Threading.Thread.Sleep(500);
                    // Polls up to 40 more times at 500 ms each, about 20 s, for the column's MAC
                    // to reappear.
                    for (int i = 0; this.Device.Attributes[mac_address_attribute_name].Value == null && i < 40; i++)
                    {
                        this.Device.SendMessage(attribute_name);
                        System.Threading.Thread.Sleep(500);
                    }

                    return this.Device.Attributes[mac_address_attribute_name].Value != null;
                }

                return false;
            }
        }

        public class Message
        {
            public Message(string _name)
            {
                Name = _name;
                Id = _NewId++;
                IsMulticast = false;
                Formats = new Format[(int)FormatType._Count];
            }

            private static int _NewId = 0;

            /// <summary>
            /// Builds the byte list but never sends it; the result is discarded.
            /// </summary>
            public static Action<Device, Message> SendAction = (_device, _message) =>
                {
                    int message_format = (int)_device.MessageFormatType;
                    if (_message.Formats[message_format] != null)
                    {
                        Format value = _message.Formats[message_format];

                        List<byte> data = new List<byte>();

                        int content_index = 0;
                        foreach (byte? b in value.TxFormat)
                        {
                            if (b != null)
                            {
                                data.Add(b.Value);
                            }
                            else
                            {
                                // Content
                                Format.Content content = value.TxContents[content_index++];
                                if (_device.Attributes[content.Name].Value == null)
                                    data.AddRange((byte[])_device.DeviceMessageManager.RegistryObject.ObservableProperties[content.Name].Value);
                                else
                                    data.AddRange(_device.Attributes[content.Name].ValueBytes);
                            }

                        }
                    }
                    return;
                };

            public int Id { get; set; }
            public string Name { get; set; }

            public Format[] Formats { get; set; }

            public bool IsMulticast { get; set; }

            public string Format_Undefined { get { return Formats[(int)FormatType.Undefined].FormatString; } set { this.Formats[(int)FormatType.Undefined] = new Format(value); } }
            /// <summary>
            /// Setting the Iconyx format also sets all three Iconyx variants. A variant setter that
            /// runs later overrides its own slot.
            /// </summary>
            public string Format_Iconyx { get { return Formats[(int)FormatType.Iconyx].FormatString; } set { this.Formats[(int)FormatType.Iconyx] = new Format(value); this.Formats[(int)FormatType.Iconyx_Original] = new Format(value); this.Formats[(int)FormatType.Iconyx_6] = new Format(value); this.Formats[(int)FormatType.Iconyx_7] = new Format(value); } }
            public string Format_Iconyx_Original { get { return Formats[(int)FormatType.Iconyx_Original].FormatString; } set { this.Formats[(int)FormatType.Iconyx_Original] = new Format(value); } }
            public string Format_Iconyx_6 { get { return Formats[(int)FormatType.Iconyx_6].FormatString; } set { this.Formats[(int)FormatType.Iconyx_6] = new Format(value); } }
            /// <summary>
            /// The Iconyx 7 string is also used for Mini unless a Mini setter runs afterwards.
            /// </summary>
            public string Format_Iconyx_7 { get { return Formats[(int)FormatType.Iconyx_7].FormatString; } set { this.Formats[(int)FormatType.Iconyx_7] = new Format(value, true); this.Formats[(int)FormatType.Mini] = new Format(value); } }
            public string Format_Mini { get { return Formats[(int)FormatType.Mini].FormatString; } set { this.Formats[(int)FormatType.Mini] = new Format(value, true); } }
            /// <summary>
            /// NonIconyx frames escape FC CC; see Recognize.
            /// </summary>
            public string Format_NonIconyx { get { return Formats[(int)FormatType.NonIconyx].FormatString; } set { this.Formats[(int)FormatType.NonIconyx] = new Format(value); this.Formats[(int)FormatType.NonIconyx].SpecialBytes = new byte[] { 0xFC, 0xCC }; } }
            /// <summary>
            /// AVB over UDP marks the whole message as multicast.
            /// </summary>
            public string Format_AVB_UDP { get { return Formats[(int)FormatType.AVB_UDP].FormatString; } set { this.IsMulticast = true; this.Formats[(int)FormatType.AVB_UDP] = new Format(value, true, true); } }
            public string Format_AVB_TCP { get { return Formats[(int)FormatType.AVB_TCP].FormatString; } set { this.Formats[(int)FormatType.AVB_TCP] = new Format(value, true); } }

            public class Format
            {
                public bool IsLengthDefined { get; set; }
                public bool IsMulticast { get; set; }
                public bool IsAsynchronous
                {
                    get
                    {
                        // A message with only a Tx or only an Rx side does not wait for a reply.
                        if (TxFormat != null && RxFormat == null)
                            return true;
                        else if (TxFormat == null && RxFormat != null)
                            return true;
                        else
                            return false;
                    }
                }
                public Message.Format.LengthContent FormatLengthContent { get { foreach (Message.Format.Content content in RxContents) { if (content is Message.Format.LengthContent && (content as Message.Format.LengthContent).IsMessageLength) { return content as Message.Format.LengthContent; } } return null; } }
                
                public string FormatString { get; set; }

                public byte?[] TxFormat { get; set; }

                public List<Content> TxContents { get; set; }

                public byte?[] RxFormat { get; set; }
                public List<Content> RxContents { get; set; }

                public byte[] SpecialBytes { get; set; }

                public Format(string _format_string, bool _is_length_defined = false, bool _is_multicast = false)
                {
                    IsLengthDefined = _is_length_defined; IsMulticast = _is_multicast;

                    FormatString = _format_string;

                    List<byte?> tx_bytes = null;

                    List<byte?> rx_bytes = null;
                    List<byte?> currentBytes = null;

                    List<Content> tempContents = null;

                    int? index = 0;

                    // Tokens are split on ',' and ':'. "Tx" and "Rx" start a new byte list. A
                    // token starting with '{' is a content and '#' is a length content; each adds
                    // a null placeholder byte. Any other token is a literal hex byte.
                    string[] format_strings = _format_string.Split(new char[] { ',', ':' });
                    for (int string_index = 0; string_index < format_strings.Length; string_index++)
                    {
                        if (format_strings[string_index] == "Tx")
                        {
                            tx_bytes = new List<byte?>(); currentBytes = tx_bytes; index = 0; continue;
                        }
                        else if (format_strings[string_index] == "Rx")
                        {
                            rx_bytes = new List<byte?>(); currentBytes = rx_bytes; tempContents = null; index = 0; continue;
                        }

                        if (format_strings[string_index][0] == '{' || format_strings[string_index][0] == '#')
                        {
                            // Tx contents are built while rx_bytes is null, and Rx contents after
                            // that. A null list means this is the first content of the section,
                            // and the list is created below.
                            tempContents = (rx_bytes == null ? TxContents : RxContents);

                            currentBytes.Add(null);

                            Content content = (format_strings[string_index][0] == '{' ? new Content(index, format_strings[string_index]) : new LengthContent(index, format_strings[string_index]));

                            if (content.LengthType == "Bits")
                            {
                                if (tempContents != null)
                                {
                                    Content prevContent = tempContents[tempContents.Count - 1];
                                    if (prevContent.LengthType == "Bits")
                                        content.BitOffset = (prevContent.BitOffset + prevContent.Length.Value) % 8;
                                }
                                // A bit field that does not end on a byte boundary shares its last
                                // byte with the next field, so index steps back one byte.
                                if ((content.BitOffset + content.Length.Value) % 8 > 0)
                                    index = (index == null ? index = null : index - 1);
                            }
                            // Index becomes null once any earlier content has an unknown length.
                            // After that, later contents have no fixed position and GetValue
                            // returns null for them.
                            index = (index == null ? index = null : index + ((content.GetLengthInBytes() == null ? (int?)null : content.GetLengthInBytes().Value - 1)));

                            if (tempContents == null)
                            {
                                tempContents = new List<Content>();
                                if (rx_bytes == null)
                                {
                                    TxContents = tempContents;
                                }
                                else
                                {
                                    RxContents = tempContents;
                                }
                            }
                            tempContents.Add(content);
                        }
                        else
                        {
                            currentBytes.Add(Convert.ToByte(format_strings[string_index], 16));
                        }
                        index = (index == null ? index = null : index + 1);
                    }

                    if (tx_bytes != null) TxFormat = tx_bytes.ToArray();
                    if (rx_bytes != null) RxFormat = rx_bytes.ToArray();
                }

                public void UpdateContents(Device _device, byte[] _data)
                {

                }

                public Data Recognize(byte[] _bytes)
                {
                    if (RxFormat == null)
                        return null;

                    byte[] bytes = null;

                    int special_byte_count = 0;
                    if (SpecialBytes != null)
                    {
                        bytes = new byte[_bytes.Length];
                        // A received pair SpecialBytes[0], SpecialBytes[1] collapses to the single
                        // byte SpecialBytes[1], and the copy is shifted left by the number of
                        // pairs removed. For the NonIconyx pair FC CC, the input 01 FC CC 02
                        // becomes 01 CC 02.
                        for (int j = 1; j < _bytes.Length; j++)
                        {
                            if (_bytes[j - 1] == SpecialBytes[0] && _bytes[j] == SpecialBytes[1])
                            {
                                bytes[j - 1 - special_byte_count] = SpecialBytes[1];
                                j++;
                                special_byte_count++;
                            }
                            else
                            {
                                bytes[j - 1 - special_byte_count] = _bytes[j - 1];
                            }
                        }
                        bytes[_bytes.Length - 1 - special_byte_count] = _bytes[_bytes.Length - 1];
                        if (special_byte_count > 0)
                            System.Array.Resize(ref bytes, _bytes.Length - special_byte_count);
                    }
                    else
                        bytes = _bytes;

                    bool success = true;

                    Data data = new Data();

                    data.MessageLength = 0;

                    int contentIndex = 0;
                    int formatIndex = 0;
                    int i = 0;
                    for (; i < bytes.Length && formatIndex < RxFormat.Length; i++, formatIndex++)
                    {
                        int? length_in_bytes = null;
                        if (RxFormat[formatIndex] == null)
                        {
                            Content content = RxContents[contentIndex++];

                            if (content is LengthContent)
                            {
                                var lengthContent = content as LengthContent;
                                if (lengthContent.IsMessageLength)
                                {
                                    data.MessageLength = lengthContent.GetValueInBytes(bytes).Value;
                                    if (bytes.Length < data.MessageLength)
                                    {
                                        success = false;
                                        break;
                                    }
                                }
                            }

                            length_in_bytes = content.GetLengthInBytes();
                            if (content.Length == null)
                            {
                                if (content.LengthContentName.StartsWith("?"))        // Dynamic length with end target
                                {
                                    if (IsLengthDefined)                   // For use where multiple responses of variable length are expected
                                    {
                                        if (data.MessageLength == 0)
                                        {
                                            success = false;
                                            break;
                                        }
                                        // When the variable part is followed by fixed-length
                                        // fields, this walks backward from the end of the message.
                                        // It subtracts each trailing field's length to find where
                                        // the variable part ends, and stores the computed Index on
                                        // each trailing content. Any trailing content of unknown
                                        // length fails the match.
                                        int rxContentIndex = RxContents.Count - 1;
                                        int length_of_entire_message = data.MessageLength;
                                        for (int index = RxFormat.Length - 1; index > formatIndex; index--)
                                        {
                                            if (RxFormat[index] == null)
                                            {
                                                Content c = RxContents[rxContentIndex--];
                                                if (c.Length == null)
                                                {
                                                    success = false;
                                                    break;
                                                }
                                                length_of_entire_message -= c.Length.Value;
                                                c.Index = length_of_entire_message;
                                            }
                                            else
                                            {
                                                length_of_entire_message--;
                                            }
                                        }

                                        if (!success)
                                            break;

                                        data.ContentValues[content.Name] = Content.GetValue(bytes, i, (length_of_entire_message - i));
                                        i = (length_of_entire_message - 1);
                                        continue;
                                    }
                                    else
                                    {
                                        // Without a declared message length, the variable content
                                        // runs up to the next literal byte in RxFormat. That byte
                                        // must exist and must appear in the data, or the match
                                        // fails.
                                        data.ContentValues[content.Name] = Content.GetValue(bytes, i, RxFormat[formatIndex + 1].Value);
                                        if (data.ContentValues[content.Name] == null) { success = false; break; }
                                        i += data.ContentValues[content.Name].Length - 1;
                                        continue;
                                    }
                                }
                                else
                                {
                                    int? value_in_bytes_or_words = (RxContents.First(_content => _content.Name == content.LengthContentName) as LengthContent).GetValueInBytes(bytes);

                                    if (value_in_bytes_or_words == null)
                                    {
                                        // With a "Number" length content, GetValueInBytes returns
                                        // null. Parsing then jumps to the message length plus
                                        // ExtraByteCount instead of storing this content.
                                        i = (Content.AsInt(data.ContentValues[FormatLengthContent.Name]) + FormatLengthContent.ExtraByteCount);
                                    }
                                    else
                                    {
                                        data.ContentValues[content.Name] = Content.GetValue(bytes, i, value_in_bytes_or_words.Value);
                                        length_in_bytes = value_in_bytes_or_words.Value;
                                    }
                                }
                            }
                            else
                            {
                                data.ContentValues[content.Name] = content.GetValue(bytes);
                            }
                            if (content.LengthType == "Bits")
                            {
                                if ((content.BitOffset + content.Length.Value) % 8 > 0)
                                    i--;
                            }
                            // The for loop adds one more byte, so i ends up on the first byte
                            // after this content.
                            if (length_in_bytes != null)
                                i += (length_in_bytes.Value - 1);
                        }
                        else if (RxFormat[formatIndex] != bytes[i])
                        {
                            success = false;
                            break;
                        }
                    }

                    // Running out of input before every format element was matched, or inside
                    // the last content, counts as a mismatch, even when every byte seen so far
                    // agreed.
                    if (formatIndex < RxFormat.Length || i > bytes.Length)
                    {
                        // If the recognized format does not contain the specified content, it's not the right format.
                        success = false;
                    }

                    if (success)
                    {
                        if (SpecialBytes != null)
                        {
                            // Recognition ran on the collapsed buffer. This loop adds one to i for
                            // each escape pair before index i, so MessageLength counts bytes in
                            // the raw input, as the caller consumed them.
                            for (int k = 1; k < i; k++)
                            {
                                if (_bytes[k - 1] == SpecialBytes[0] && _bytes[k] == SpecialBytes[1])
                                {
                                    k++;
                                    i++;
                                }
                            }
                        }
                        data.MessageLength = i;
                        return data;
                    }
                    else
                    {
                        data.Dispose();
                    }
                    return null;
                }

                public Data RecognizeTx(byte[] _bytes)
                {
                    if (TxFormat == null)
                        return null;

                    byte[] bytes = null;

                    int special_byte_count = 0;
                    if (SpecialBytes != null)
                    {
                        bytes = new byte[_bytes.Length];
                        for (int j = 1; j < _bytes.Length; j++)
                        {
                            if (_bytes[j - 1] == SpecialBytes[0] && _bytes[j] == SpecialBytes[1])
                            {
                                bytes[j - 1 - special_byte_count] = SpecialBytes[1];
                                j++;
                                special_byte_count++;
                            }
                            else
                            {
                                bytes[j - 1 - special_byte_count] = _bytes[j - 1];
                            }
                        }
                        bytes[_bytes.Length - 1 - special_byte_count] = _bytes[_bytes.Length - 1];
                        if (special_byte_count > 0)
                            System.Array.Resize(ref bytes, _bytes.Length - special_byte_count);
                    }
                    else
                        bytes = _bytes;

                    bool success = true;

                    Data data = new Data();

                    data.MessageLength = 0;

                    int contentIndex = 0;
                    int formatIndex = 0;
                    int i = 0;
                    for (; i < bytes.Length && formatIndex < TxFormat.Length; i++, formatIndex++)
                    {
                        int? length_in_bytes = null;
                        if (TxFormat[formatIndex] == null)
                        {
                            Content content = TxContents[contentIndex++];

                            if (content is LengthContent)
                            {
                                var lengthContent = content as LengthContent;
                                if (lengthContent.IsMessageLength)
                                {
                                    data.MessageLength = lengthContent.GetValueInBytes(bytes).Value;
                                    if (bytes.Length < data.MessageLength)
                                    {
                                        success = false;
                                        break;
                                    }
                                }
                            }

                            length_in_bytes = content.GetLengthInBytes();
                            if (content.Length == null)
                            {
                                if (content.LengthContentName.StartsWith("?"))        // Dynamic length with end target
                                {
                                    if (IsLengthDefined)                   // For use where multiple responses of variable length are expected
                                    {
                                        if (data.MessageLength == 0)
                                        {
                                            success = false;
                                            break;
                                        }
                                        int rxContentIndex = TxContents.Count - 1;
                                        int length_of_entire_message = data.MessageLength;
                                        for (int index = TxFormat.Length - 1; index > formatIndex; index--)
                                        {
                                            if (TxFormat[index] == null)
                                            {
                                                Content c = TxContents[rxContentIndex--];
                                                if (c.Length == null)
                                                {
                                                    success = false;
                                                    break;
                                                }
                                                length_of_entire_message -= c.Length.Value;
                                                c.Index = length_of_entire_message;
                                            }
                                            else
                                            {
                                                length_of_entire_message--;
                                            }
                                        }

                                        if (!success)
                                            break;

                                        data.ContentValues[content.Name] = Content.GetValue(bytes, i, (length_of_entire_message - i));
                                        i = (length_of_entire_message - 1);
                                        continue;
                                    }
                                    else
                                    {
                                        data.ContentValues[content.Name] = Content.GetValue(bytes, i, TxFormat[formatIndex + 1].Value);
                                        if (data.ContentValues[content.Name] == null) { success = false; break; }
                                        i += data.ContentValues[content.Name].Length - 1;
                                        continue;
                                    }
                                }
                                else
                                {
                                    int? value_in_bytes_or_words = (TxContents.First(_content => _content.Name == content.LengthContentName) as LengthContent).GetValueInBytes(bytes);

                                    if (value_in_bytes_or_words == null)
                                    {
                                        i = (Content.AsInt(data.ContentValues[FormatLengthContent.Name]) + FormatLengthContent.ExtraByteCount);
                                    }
                                    else
                                    {
                                        data.ContentValues[content.Name] = Content.GetValue(bytes, i, value_in_bytes_or_words.Value);
                                        length_in_bytes = value_in_bytes_or_words.Value;
                                    }
                                }
                            }
                            else
                            {
                                data.ContentValues[content.Name] = content.GetValue(_bytes);
                            }
                            if (content.LengthType == "Bits")
                            {
                                if ((content.BitOffset + content.Length.Value) % 8 > 0)
                                    i--;
                            }
                            if (length_in_bytes != null)
                                i += (length_in_bytes.Value - 1);
                        }
                        else if (TxFormat[formatIndex] != bytes[i])
                        {
                            success = false;
                            break;
                        }
                    }

                    if (formatIndex < TxFormat.Length)
                    {
                        // If the recognized format does not contain the specified content, it's not the right format.
                        success = false;
                    }

                    if (success)
                    {
                        if (SpecialBytes != null)
                        {
                            for (int k = 1; k < i; k++)
                            {
                                if (_bytes[k - 1] == SpecialBytes[0] && _bytes[k] == SpecialBytes[1])
                                {
                                    k++;
                                    i++;
                                }
                            }
                        }
                        data.MessageLength = i;
                        return data;
                    }
                    else
                    {
                        data.Dispose();
                    }
                    return null;
                }

                public class Data : IDisposable
                {
                    public string MessageName { get; set; }
                    public int MessageLength { get; set; }
                    public Dictionary<string, byte[]> ContentValues { get; set; }

                    public Data()
                    {
                        ContentValues = new Dictionary<string, byte[]>();
                    }

                    public void Dispose()
                    {
                        ContentValues.Clear();
                        ContentValues = null;
                    }
                }
                public class Content
                {
                    public string Name { get; set; }
                    public int? Index { get; set; }
                    public int? Length { get; set; }
                    public string LengthType { get; set; }
                    public string LengthContentName { get; set; }
                    public int BitOffset { get; set; }

                    public Content()
                    {
                    }

                    public Content(int? _index, string _content_string)
                    {
                        Name = _content_string.Remove(_content_string.LastIndexOf('}')).Substring(1);
                        Index = _index;
                        string length = _content_string.Substring(_content_string.LastIndexOf('*') + 1);
                        if (length.StartsWith("#") || length.StartsWith("?"))
                        {
                            Length = null;
                            LengthContentName = length;
                        }
                        else
                        {
                            if (length.Contains('b'))
                            {
                                LengthType = "Bits";
                                length = length.Remove(length.LastIndexOf('b'));
                            }
                            else
                            {
                                LengthType = "Bytes";
                            }
                            Length = Convert.ToInt32(length, 10);
                        }
                        BitOffset = 0;
                    }

                    public int? GetLengthInBytes()
                    {
                        if (Length == null)
                        {
                            return null;
                        }
                        if (LengthType == "Bits")
                        {
                            // Bytes spanned, counting the bit offset. For example, offset 3 with 7
                            // bits is 10 bits, which is 2 bytes.
                            int next_byte = (BitOffset + Length.Value) / 8;
                            if ((BitOffset + Length) % 8 > 0)
                            {
                                next_byte += 1;
                            }
                            return next_byte;
                        }
                        else
                        {
                            return Length;
                        }
                    }

                    public static byte[] GetValue(byte[] _bytes, int _index, int _length)
                    {
                        if (_index < 0 || _index + _length > _bytes.Length)
                            return null;
                        byte[] array = new byte[_length];
                        for (int i = 0; i < _length; i++)
                            array[i] = _bytes[_index + i];

                        return array;
                    }

                    public static byte[] GetValue(byte[] _bytes, int _index, byte _end_byte)
                    {
                        if (_index < 0)
                            return null;
                        // Returns the bytes before the first _end_byte, or null if that byte never
                        // appears. The end byte itself is not included.
                        byte[] array = new byte[_bytes.Length];
                        for (int i = 0; _index + i < _bytes.Length; i++)
                        {
                            if (_bytes[_index + i] == _end_byte)
                                return array.Take(i).ToArray<byte>();
                            else
                                array[i] = _bytes[_index + i];
                        }
                        return null;
                    }

                    public byte[] GetValue(byte[] _bytes)
                    {
                        if (Index == null)
                            return null;
                        int? length_in_bytes = GetLengthInBytes();
                        if (length_in_bytes == null)
                            return null;
                        byte[] recognized_value = GetValue(_bytes, Index.Value, length_in_bytes.Value);
                        if (LengthType == "Bits")
                        {
                            // Shifting left and then right by BitOffset clears the top BitOffset
                            // bits of the first byte, which removes bits that belong to the
                            // previous field.
                            recognized_value[0] = (byte)(recognized_value[0] << BitOffset);
                            recognized_value[0] = (byte)(recognized_value[0] >> BitOffset);
                        }
                        return recognized_value;
                    }

                    public static string AsString(byte[] _bytes, string _format_string = "{0:X2}")
                    {
                        string value = "";
                        for (int i = 0; i < _bytes.Length; i++)
                        {
                            value += string.Format(_format_string, _bytes[i]);
                        }
                        return value;
                    }

                    public static string AsCharString(byte[] _bytes)
                    {
                        string value = "";
                        for (int i = 0; i < _bytes.Length; i++)
                        {
                            value += Convert.ToChar(_bytes[i]);
                        }
                        return value;
                    }

                    public static int AsInt(byte[] _bytes)
                    {
                        // Reads big-endian, so 01 02 gives 258. Four bytes with the top bit set
                        // give a negative int.
                        if (_bytes.Length > 4)
                            throw new Exception("Byte length exceeds the size of int type");
                        int value = _bytes[0];
                        for (int i = 1; i < _bytes.Length; i++)
                        {
                            value <<= 8;
                            value |= _bytes[i];
                        }
                        return value;
                    }
                }
                public class LengthContent : Content
                {
                    public bool IsMessageLength { get; set; }
                    public int ExtraByteCount { get; set; }
                    public string LengthContentType { get; set; }
                    
                    public LengthContent(int? _index, string _content_string)
                    {
                        // The name is the text between the leading '#' and the last '#'. The
                        // modifiers run from that '#' to the last '*': W means the value counts
                        // 4-byte words, N means it is not a length, and '!' marks the
                        // whole-message length, followed by an optional count of extra bytes.
                        int position1 = _content_string.LastIndexOf('#');
                        Name = _content_string.Remove(position1).Substring(1);
                        Index = _index;
                        string l = _content_string.Substring(_content_string.LastIndexOf('*') + 1);
                        if (l.StartsWith("#") || l.StartsWith("?"))
                        {
                            Length = null;
                            LengthContentName = l;
                        }
                        else
                        {
                            if (l.Contains('b'))
                            {
                                LengthType = "Bits";
                                l = l.Remove(l.LastIndexOf('b'));
                            }
                            else
                            {
                                LengthType = "Bytes";
                            }
                            Length = Convert.ToInt32(l, 10);
                        }
                        LengthContentType = "Bytes";

                        int position2 = _content_string.LastIndexOf('*') - position1;
                        string modifierString = _content_string.Substring(position1, position2);
                        if (modifierString.Contains('W'))
                        {
                            LengthContentType = "Words";
                        }
                        else if (modifierString.Contains('N'))
                        {
                            LengthContentType = "Number";
                        }
                        IsMessageLength = (modifierString.Contains('!'));
                        ExtraByteCount = 0;
                        if (IsMessageLength && !string.IsNullOrEmpty(modifierString.Substring(modifierString.LastIndexOf('!') + 1)))
                        {
                            ExtraByteCount = Convert.ToInt32(modifierString.Substring(modifierString.LastIndexOf('!') + 1), 10);
                        }

                        BitOffset = 0;
                    }

                    public int? GetValueInBytes(byte[] _bytes)
                    {
                        int length_in_bytes = 0;
                        int value = Device.Message.Format.Content.AsInt(GetValue(_bytes));
                        switch (LengthContentType)
                        {
                            case "Bytes":
                                length_in_bytes = value;
                                break;
                            case "Words":
                                // Words are 4 bytes each, so a value of 3 gives 12 plus
                                // ExtraByteCount.
                                length_in_bytes = value * 4;
                                break;
                            case "Number":
                                return null;
                            default:
                                break;
                        }
                        return length_in_bytes + ExtraByteCount;
                    }
                }
            }

            public enum FormatType
            {
                Universal,
                Undefined,
                Iconyx,
                Iconyx_Original,
                Iconyx_6,
                Iconyx_7,
                Mini,
                NonIconyx,
                AVB_UDP,
                AVB_TCP,

                _Count,

                // Kinds that callers compare a device's format with; no message has a layout for them.
                JSON_v2,
                JSON_v3,
                Msg26Jan2012Typhoon,

                // The names callers pass to SendMessage for the device's own format.
                Binary = Universal,
                Hex = Universal,
                Text = Universal,
                Telnet = Universal,
                Control = Universal,
                Value = Universal,
                Long = Universal,
                Native = Universal,
                String = Universal,
                none = Universal,

                // The AVB receiver's name for the frames it reads from the multicast group.
                Request = AVB_UDP,

                // The AA-framed microcontroller of non-Iconyx CobraNet units, whose pad only
                // toggles (Pad.Toggle is the one pad message that family sends).
                Microcontroller_RH = NonIconyx,
                Toggle = NonIconyx,
            }
        }

        public abstract class MessageManager : DALROTOObject, IFirmwareManager
        {
            public MessageManager() : base()
            {
                MessageContents = new Dictionary<string, System.Collections.Generic.Dictionary<string, byte[]>>();
                RegistryObject = new RegistryObject(this, "", SystemRegistry.Instance, "");
            }

            public string MAC
            {
                get
                {
                    if (Device == null)
                        return null;

                    return Device.MAC;
                }
            }

            public Device Device
            {
                get
                {
                    if (GetRelatedObject(typeof(Device)) == null)
                        return null;
                    return GetRelatedObject(typeof(Device)).Data as Device;
                }
            }

            public int ReceiveDelay { get; set; }

            public Dictionary<string, System.Collections.Generic.Dictionary<string, byte[]>> MessageContents { get; set; }

            public abstract byte[] GetMicrocontrollerData(Device _device, byte[] _message);
            public abstract int SendMessage(byte[] _message, bool _is_multicast, bool _is_asynchronous);
            public abstract int SendMessage(Device _device, byte[] _message);
            public abstract void UpdateStatus();
            public bool StatusGet = true;
            public abstract void ReceiveMessages();

            public object SelectedFirmwareVersion { get; set; }

            public virtual void CheckCurrentFirmware()
            {
                throw new NotSupportedException();
            }

            public virtual void UpdateFirmware()
            {
                throw new NotSupportedException();
            }

            public virtual System.Collections.IEnumerable GetFirmwareVersions_All()
            {
                throw new NotSupportedException();
            }

            public virtual System.Collections.IEnumerable GetFirmwareVersions_Compatible()
            {
                throw new NotSupportedException();
            }
        }

        public abstract class StreamManager : DALROTOObject
        {
            public StreamManager()
            {
                InputStreams = new List<Stream>();
                OutputStreams = new List<Stream>();

                RegistryObject = new RegistryObject(this, "", SystemRegistry.Instance, "");
            }

            protected Device Device
            {
                get
                {
                    return GetRelatedObject(typeof(Device)).Data as Device;
                }
            }

            public List<Stream> InputStreams { get; set; }
            public List<Stream> OutputStreams { get; set; }

            public static void UpdateStreams()
            {
                while (SystemRegistry.Instance[typeof(OutputStream)].Count > 0)
                {
                    OutputStream output_stream = SystemRegistry.Instance[typeof(OutputStream)][0].Data as OutputStream;
                    foreach (RegistryObject deviceRegistryObject in output_stream.RelatedObjects[typeof(Device)])
                    {
                        (deviceRegistryObject.Data as Device).DeviceStreamManager.RemoveStream(output_stream);
                    }
                    output_stream.RegistryObject.Dispose();
                }
                while (SystemRegistry.Instance[typeof(InputStream)].Count > 0)
                {
                    InputStream input_stream = SystemRegistry.Instance[typeof(InputStream)][0].Data as InputStream;
                    foreach (RegistryObject deviceRegistryObject in input_stream.RelatedObjects[typeof(Device)])
                    {
                        (deviceRegistryObject.Data as Device).DeviceStreamManager.RemoveStream(input_stream);
                    }
                    input_stream.RegistryObject.Dispose();
                }
                foreach (RegistryObject deviceRegistryObject in SystemRegistry.Instance[typeof(Group)]["Out"].RelatedObjects[typeof(Device)])
                {
                    (deviceRegistryObject.Data as Device).DeviceStreamManager.RouteChannels();
                }
            }

            public abstract void CreateStream(Device _input_device);

            public abstract void RemoveStream(Stream _stream);

            public abstract void RouteChannels();
        }

        public class Attribute : DALROTOObject
        {
            private string[] NonPropagateAttributeNames = new string[] { "Total Columns", "IsReady", "IsBeamSteeringReady", "WritingBeamSteering" };

            public Attribute() : base()
            {
            }

            public Attribute(Device.Configuration _configuration, string _attribute_name, string _value = null)
                : base()
            {
                DeviceId = _configuration.RegistryObject.Index.ToString() + "." + _configuration.Name;
                Name = _attribute_name;
                IsReadOnly = false;
                if (_attribute_name == "IsBeamSteeringReady") IsReadOnly = true;

                RegistryObject = new RegistryObject(this, "DeviceId", SystemRegistry.Instance, "Name"); 
                
                _configuration.RelateObject(this);
                _configuration.Attributes[Name] = this;
                _Value = _value;

                if (_attribute_name == "Sample Rate" || _attribute_name == "DSP Version" || _attribute_name == "Unit Model" || _attribute_name == "Chip Delay")
                    return;

                if (_configuration.Device != null && _configuration.Device.DSPManager != null)
                {
                    _configuration.Device.DSPManager.CreateDeviceAttribute(this);
                }

                if (_Value == null)
                {
                    ConvertBack();
                    if (_Value == null)
                    {
                        if (_attribute_name.Contains("Column") || _attribute_name.Contains("Wink") || _attribute_name.Contains("Preset") || _attribute_name.StartsWith("Ducker"))
                        {
                            Value = SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary[_attribute_name];
                        }
                        else if(_configuration.Device == null || _attribute_name.EndsWith("Maximum"))
                        {
                            _Value = SystemDictionaries.DeviceAttributeDefaultValues.SystemDictionary[_attribute_name];
                        }
                    }
                }
            }

            public Attribute(Device _device, string _attribute_name, 
                                bool _is_read_only = false, string _value = null, 
                                bool _is_dsp = true)
                : base()
            {
                DeviceId = _device.RegistryObject.Id;
                Name = _attribute_name;
                IsReadOnly = _is_read_only;
                if (_attribute_name == "IsBeamSteeringReady") IsReadOnly = true;

                RegistryObject = new RegistryObject(this, "DeviceId", SystemRegistry.Instance, "Name");

                _device.CurrentConfiguration.RelateObject(this);
                _device.CurrentConfiguration.Attributes[Name] = this;
                _Value = _value;

                if (_attribute_name == "Sample Rate" || _attribute_name == "DSP Version" || _attribute_name == "Unit Model")
                    return;

                if (_device.DSPManager != null)
                {
                    _device.DSPManager.CreateDeviceAttribute(this);
                }

                if (_Value == null)
                {
                    ConvertBack();
                }
            }

            public object DeviceId { get; set; }

            public string Name { get; set; }

            protected string _Value;

            public virtual string Value
            {
                get
                {
                    if (DeviceConfiguration != null)
                    {
                        if (DeviceConfiguration.ConfigurationType.Contains("Group") && Name == "Total Columns")
                        {
                            int value = 0;
                            foreach (RegistryObject configurationObject in DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)])
                            {
                                if ((configurationObject.Data as Device.Configuration).IsIconyx)
                                {
                                    value += System.Convert.ToInt32((configurationObject.Data as Device.Configuration).Attributes[Name].Value, 10);
                                }
                            }
                            // A group's total column count is the sum over its Iconyx members.
                            _Value = value.ToString();
                        }
                        else if (DeviceConfiguration.ConfigurationType.Contains("Group") && Name.Contains("Maximum"))
                        {
                            if (DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)].Count > 0)
                            {
                                // A group's Maximum is the lowest member maximum, and its Minimum
                                // is the highest member minimum, so the range fits every member.
                                double value = double.MaxValue;
                                foreach (RegistryObject configurationObject in DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)])
                                {
                                    double compare_value = System.Convert.ToDouble((configurationObject.Data as Device.Configuration).Attributes[Name].Value, CultureInfo.CurrentCulture);
                                    if (compare_value < value)
                                    {
                                        value = compare_value;
                                    }
                                }
                                _Value = value.ToString();
                            }
                        }
                        else if (DeviceConfiguration.ConfigurationType.Contains("Group") && Name.Contains("Minimum"))
                        {
                            if (DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)].Count > 0)
                            {
                                double value = double.MinValue;
                                foreach (RegistryObject configurationObject in DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)])
                                {
                                    double compare_value = System.Convert.ToDouble((configurationObject.Data as Device.Configuration).Attributes[Name].Value, CultureInfo.CurrentCulture);
                                    if (compare_value > value)
                                    {
                                        value = compare_value;
                                    }
                                }
                                _Value = value.ToString();
                            }
                        }
                        else
                        {
                            if (DeviceConfiguration.ConfigurationType.Contains("Group"))
                            {
                                if (Name == "SaveToDSP" || Name == "SavingToDSP" || Name == "UpdatingVariables" || Name.Contains("Dots"))
                                {
                                    _Value = false.ToString();
                                    foreach (RegistryObject configurationObject in DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)])
                                    {
                                        if (System.Convert.ToBoolean((configurationObject.Data as Device.Configuration).Attributes[Name].Value))
                                        {
                                            _Value = true.ToString(); break;
                                        }
                                    }
                                    return _Value;
                                }
                            }
                            if (DeviceConfiguration.ConfigurationType.Contains("Array Group") && Name.StartsWith("Microcontroller.Column ") && Name.Contains("Lobe Data"))
                            {
                                if (DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)].Count > 0)
                                {
                                    string value = (DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)][0].Data as Device.Configuration).Attributes[Name].Value;
                                    bool all_same = true;
                                    foreach (RegistryObject configurationObject in DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)])
                                    {
                                        string compare_value = (configurationObject.Data as Device.Configuration).Attributes[Name].Value;
                                        // Lobe data is treated as the same when the 100 characters
                                        // starting at offset 22 match.
                                        if (value != compare_value && !string.IsNullOrEmpty(compare_value) && !string.IsNullOrEmpty(value) && !compare_value.Substring(22, 100).Equals(value.Substring(22, 100)))
                                        {
                                            all_same = false; break;
                                        }
                                    }
                                    if (all_same && !string.IsNullOrEmpty(value))
                                    {
                                        _Value = value.ToString();
                                        _ValueBytes = null;
                                    }
                                }
                            }
                            else if (DeviceConfiguration.ConfigurationType.Contains("Array Group") && !NonPropagateAttributeNames.Contains(Name) && !Name.StartsWith("Microcontroller.Beamsteering") && !Name.StartsWith("Microcontroller.Column") && !Name.EndsWith("Maximum") && !Name.EndsWith("Minimum"))
                            {
                                if (DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)].Count > 0)
                                {
                                    string value = (DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)][0].Data as Device.Configuration).Attributes[Name].Value;
                                    bool all_same = true;
                                    foreach (RegistryObject configurationObject in DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)])
                                    {
                                        string compare_value = (configurationObject.Data as Device.Configuration).Attributes[Name].Value;
                                        if (compare_value != value)
                                        {
                                            all_same = false; break;
                                        }
                                    }
                                    if (all_same && !string.IsNullOrEmpty(value))
                                    {
                                        _Value = value.ToString();
                                        _ValueBytes = null;
                                    }
                                }
                            }
                        }
                    }

                    return _Value;
                }
                set
                {
                    // This attribute is stored directly without conversion or sending.
                    if (Name == @"Test PASSBridge.MAC Address")
                    {
                        _Value = value;
                        return;
                    }

                    lock (this)
                    {
                        if (_Value != value)
                        {
                            SetValue(value);
                            Convert();
                        }
                    }
                }
            }

            public virtual void SetValue(string _value)
            {

                bool need_to_convert = false;
                if (DeviceConfiguration.ConfigurationType.Contains("Group"))
                {
                    float difference = 0f;
                    if (Name == "User Delay" || Name == "Input Gain")
                    {
                        float old_value = System.Convert.ToSingle(_Value, CultureInfo.CurrentCulture);
                        float new_value = System.Convert.ToSingle(_value, CultureInfo.CurrentCulture);

                        if (Name == "Input Gain")
                        {
                            // Group input gain is clamped to between -50 and 0, and the change is
                            // passed on as a difference. For example, moving from -10 to -6 raises
                            // each member by 4.
                            if (new_value < -50)
                            {
                                new_value = -50;
                                _value = "-50";
                            }
                            if (new_value > 0)
                            {
                                new_value = 0;
                                _value = "0";
                            }
                        }

                        difference = new_value - old_value;
                    }
                    _Value = _value;
                    foreach (RegistryObject configurationObject in DeviceConfiguration.RelatedObjects[typeof(Device.Configuration)])
                    {
                        // Column-specific, non-propagating and range attributes are not passed on
                        // to members.
                        if (NonPropagateAttributeNames.Contains(Name) || Name.StartsWith("Microcontroller.Beamsteering") || Name.StartsWith("Microcontroller.Column") || Name.EndsWith("Maximum"))
                        {
                            break;
                        }
                        if (Name.EndsWith("Minimum"))
                        {
                            break;
                        }

                        Device.Configuration sub_configuration = configurationObject.Data as Device.Configuration;

                        if (Name == "User Delay" || Name == "Input Gain")
                        {

                            float current_value = DeviceConfiguration.ConfigurationType.Contains("Array") ? System.Convert.ToSingle(_value, CultureInfo.CurrentCulture) : System.Convert.ToSingle(sub_configuration.Attributes[Name].RegistryObject.ObservableProperties["Value"].Value, CultureInfo.CurrentCulture) + difference;
                            float max_delay = 0f;

                            if (Name == "Input Gain")
                            {
                                if (current_value > 0)
                                {
                                    current_value = 0;
                                }

                                if (sub_configuration.Device != null)
                                {
                                    lock (sub_configuration.Device.DSPManager)
                                    {
                                        lock (sub_configuration.Attributes["VOLUME"].RegistryObject)
                                        {
                                            sub_configuration.Attributes[Name].RegistryObject.ObservableProperties["Value"].Value = current_value.ToString("F1");
                                        }
                                    }
                                }
                                else
                                {
                                    sub_configuration.Attributes[Name].RegistryObject.ObservableProperties["Value"].Value = current_value.ToString("F1");
                                }
                            }
                            else
                            {
                                sub_configuration.Attributes[Name].RegistryObject.ObservableProperties["Value"].Value = current_value.ToString();
                                max_delay = System.Convert.ToSingle(sub_configuration.Attributes["User Delay Maximum"].Value, CultureInfo.CurrentCulture);
                                if (System.Convert.ToSingle(_value, CultureInfo.CurrentCulture) > max_delay)
                                {
                                    _value = max_delay.ToString();
                                }
                            }
                        }
                        else
                        {
                            sub_configuration.Attributes[Name].RegistryObject.ObservableProperties["Value"].Value = _value;
                        }

                        sub_configuration.Attributes[Name].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                    }
                }
                else if (Name == "User Delay" || Name == "Input Gain" || Name == "Total Columns" || Name == "UpdatingVariables" || Name.EndsWith("Maximum") || Name.EndsWith("Minimum") || Name.EndsWith(" Preset") || Name.Contains("Dots"))
                {
                    RegistryObject registryObject = DeviceConfiguration.GetRelatedObject(typeof(Device.Configuration));

                    if (registryObject != null)
                    {
                        Device.Configuration sub_configuration = registryObject.Data as Device.Configuration;

                        if (sub_configuration.ConfigurationType.Contains("Group"))
                        {
                            if (Name == "Total Columns" || Name == "UpdatingVariables" || Name.EndsWith("Maximum") || Name.EndsWith("Minimum") || Name.EndsWith(" Preset") || Name.Contains("Dots"))
                            {
                                _Value = _value;
                                string test_value;
                                try
                                {
                                    test_value = sub_configuration.Attributes[Name].RegistryObject.ObservableProperties["Value"].Value as string;
                                }
                                catch
                                {
                                    test_value = sub_configuration.Attributes[Name].Value;
                                }
                            }
                            else if (!sub_configuration.ConfigurationType.Contains("Array"))
                            {
                                float current_device_value = System.Convert.ToSingle(sub_configuration.Attributes[Name].Value, CultureInfo.CurrentCulture);
                                float new_value = System.Convert.ToSingle(_value, CultureInfo.CurrentCulture);
                                if (Name == "User Delay")
                                {
                                    // Inside a group, a member's delay cannot fall below the group
                                    // delay or exceed its own maximum. Its gain cannot exceed 0 or
                                    // the group gain.
                                    if (new_value < current_device_value)
                                    {
                                        new_value = current_device_value;
                                        _value = new_value.ToString();
                                        need_to_convert = true;
                                    }
                                    float max_device_confi_delay = System.Convert.ToSingle(DeviceConfiguration.Attributes["User Delay Maximum"].Value, CultureInfo.CurrentCulture);
                                    if (new_value > max_device_confi_delay)
                                    {
                                        new_value = max_device_confi_delay;
                                        _value = new_value.ToString();
                                        need_to_convert = true;
                                    }
                                }
                                if (Name == "Input Gain")
                                {
                                    if (new_value > 0)
                                    {
                                        new_value = 0;
                                        need_to_convert = true;
                                    }
                                    if (new_value > current_device_value)
                                    {
                                        new_value = current_device_value;
                                        need_to_convert = true;
                                    }
                                    _value = new_value.ToString("F1");
                                }
                            }
                        }
                    }
                }

                bool old_value_null = _Value == null;
                _Value = _value;
                _ValueBytes = null;
                if (DeviceConfiguration.Device != null)
                {
                    // Only the live configuration sends values to hardware; project copies only
                    // store them.
                    if (DeviceConfiguration.Device.CurrentConfiguration != DeviceConfiguration)
                        return;

                    if (Device.Configuration.IsOfflineMode)
                        return;

                    if (Name == "Chip Delay" && (!old_value_null) && (DeviceConfiguration.Device.DeviceMessageManager != null))
                    {
                        this.DeviceConfiguration.Device.SendMessage("Delay");
                        if (this.DeviceConfiguration.Device.MessageFormatType == Message.FormatType.NonIconyx)
                        {
                            System.Threading.Thread.Sleep(50);
                            this.DeviceConfiguration.Device.SendMessage("Save Delay");
                            System.Threading.Thread.Sleep(50);
                            this.DeviceConfiguration.Device.SendMessage("Read Delay");
                        }
                    }

                    // Values are not sent on first load, when the old value was null. Calls from
                    // the UI thread are queued to the worker thread.
                    if (!IsReadOnly && !old_value_null && (DeviceConfiguration.Device.DSPManager != null))
                    {
                        if (System.Threading.Thread.CurrentThread == ThreadManager.MainThread)
                        {
                            ThreadManager.Instance.AddAction(delegate()
                            {
                                if (this.Name == "gain.User Gain.g" || this.Name == "VOLUME")
                                {
                                    lock (DeviceConfiguration.Device.DSPManager)
                                    {
                                        lock (DeviceConfiguration.Attributes["VOLUME"].RegistryObject)
                                        {
                                            DeviceConfiguration.Device.DSPManager.SetDeviceAttributeValue(this);
                                        }
                                    }
                                }
                                else
                                    DeviceConfiguration.Device.DSPManager.SetDeviceAttributeValue(this);
                            });
                        }
                        else
                            DeviceConfiguration.Device.DSPManager.SetDeviceAttributeValue(this);

                        if (need_to_convert)
                        {
                            Convert();
                            RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                        }
                    }
                }
            }

            protected byte[] _ValueBytes;
            public virtual byte[] ValueBytes
            {
                get
                {
                    string value = Value;
                    if (_ValueBytes == null && value != null)
                    {
                        List<byte> bytes = new List<byte>();
                        for (int i = 0; i < value.Length; i += 2)
                            bytes.Add(System.Convert.ToByte(value.Substring(i, 2), 16));
                        _ValueBytes = bytes.ToArray();
                    }
                    return _ValueBytes;
                }
                set
                {
                    _ValueBytes = value;
                    Value = value == null ? null : Device.Message.Format.Content.AsString(value, "{0:X2}");
                }
            }

            public Device.Configuration DeviceConfiguration
            {
                get
                {
                    RegistryObject device_registry_object = GetRelatedObject(typeof(Device.Configuration));
                    if (device_registry_object == null)
                        return null;
                    return device_registry_object.Data as Device.Configuration;
                }
            }

            public Action<List<object>, List<object>> ConvertAction;
            public bool IsReadOnly { get; set; }

            public class Converter : DALROTOObject
            {
                public static bool IsCobraNetInitialized = false;

                public static void Create(string[] _input_names, string[] _output_names, Action<List<object>, List<object>> _convert_action, Action<List<object>, List<object>> _convert_back_action = null)
                {
                    // Each Create registers a forward converter and a related reverse converter,
                    // with inputs and outputs swapped.
                    new Converter(_input_names, _output_names, _convert_action).RelateObject(new Converter(_output_names, _input_names, _convert_back_action));
                }

                public Action<List<object>, List<object>> ConvertAction { get; set; }
                public string[] InputNames;
                public string[] OutputNames;

                public bool IsCobraNet = true;

                public Converter(string[] _input_names, string[] _output_names, Action<List<object>, List<object>> _convert_action)
                {
                    // Converters created before IsCobraNetInitialized is set apply only to
                    // CobraNet units; later ones apply only to other units.
                    if (IsCobraNetInitialized)
                        IsCobraNet = false;

                    InputNames = _input_names;
                    OutputNames = _output_names;
                    ConvertAction = _convert_action;

                    RegistryObject = new RegistryObject(this, "", SystemRegistry.Instance, "");

                    foreach (string input_name in InputNames)
                    {
                        List<Converter> converters = SystemDictionaries.DeviceAttributeConverters.SystemDictionary[input_name];
                        if (converters == null)
                        {
                            converters = new List<Converter>();
                            SystemDictionaries.DeviceAttributeConverters.SystemDictionary[input_name] = converters;
                        }
                        converters.Add(this);
                    }
                }

                public void Convert(Device.Configuration _device_configuration)
                {
                    List<object> input_values = new List<object>();
                    List<object> output_values = new List<object>();

                    try
                    {
                        foreach (string input_name in InputNames)
                        {
                            Attribute input_attribute = _device_configuration.Attributes[input_name];
                            // Any empty input stops the conversion and leaves the outputs
                            // unchanged.
                            if (String.IsNullOrEmpty(input_attribute.Value))
                            {
                                return;
                            }
                            input_values.Add(input_attribute.Value);
                        }

                        if (ConvertAction == null) return;
                        ConvertAction(input_values, output_values);

                        for (int i = 0; i < output_values.Count && i < OutputNames.Length; i++)
                        {
                            Attribute output_attribute = _device_configuration.Attributes[this.OutputNames[i]];
                            
                            string converted_value;
                            if(OutputNames[i] == "Input Gain")
                            {
                                converted_value = ((double)output_values[i]).ToString("F1");
                            }
                            else
                            {
                                converted_value = output_values[i].ToString();
                            }
                            

                            // A converter can return "_skip_" to leave an output untouched.
                            if (converted_value == "_skip_") continue;
                            if (output_attribute.Value != converted_value)
                            {
                                // Group outputs are stored without being propagated, which avoids
                                // passing values back down to the members.
                                if (output_attribute.DeviceConfiguration.ConfigurationType.Contains("Group"))
                                {
                                    output_attribute._Value = converted_value;
                                    output_attribute._ValueBytes = null;
                                }
                                else
                                {
                                    output_attribute.SetValue(converted_value);
                                }
                                output_attribute.RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                            }
                        }
                    }
                    finally
                    {
                        input_values.Clear();
                        input_values = null;
                        output_values.Clear();
                        output_values = null;
                    }
                }
            }

            public void Convert()
            {
                List<Converter> converters = SystemDictionaries.DeviceAttributeConverters.SystemDictionary[Name];

                if (converters != null)
                {
                    foreach (Converter converter in converters)
                    {
                        if (DeviceConfiguration.Device != null)
                        {
                            if(DeviceConfiguration.Device.IsCobraNet == converter.IsCobraNet)
                                converter.Convert(DeviceConfiguration);
                        }
                        else if (converter.IsCobraNet)
                        {
                            converter.Convert(DeviceConfiguration);
                        }
                    }
                }
            }

            public void ConvertBack()
            {
                List<Converter> converters = SystemDictionaries.DeviceAttributeConverters.SystemDictionary[Name];

                if (converters != null)
                {
                    foreach (Converter converter in converters)
                    {
                        if (DeviceConfiguration.Device != null && DeviceConfiguration.Device.IsCobraNet == converter.IsCobraNet)
                        {
                            foreach (string output_name in converter.OutputNames)
                            {
                                Attribute output_attribute = DeviceConfiguration.Attributes[output_name];
                            }
                        }
                    }
                }
            }

            public class Storage : StringKeyTree<Device.Attribute>
            {
                public Device.Configuration DeviceConfiguration { get; set; }

                new public Attribute this[string _keys]
                {
                    get
                    {
                        // A missing key creates the attribute on first access, so indexing never
                        // returns null.
                        Attribute value = base[_keys];
                        if (value == null)
                        {
                            value = CreateAttribute(_keys);
                        }
                        return value;
                    }
                    set
                    {
                        base[_keys] = value;
                    }
                }

                /// <summary>
                /// Tells whether the attribute exists, without creating it as the indexer does.
                /// </summary>
                public bool ContainsKey(string _keys)
                {
                    return base[_keys] != null;
                }

                private Attribute CreateAttribute(string _keys)
                {
                    lock (this)
                    {
                        Attribute attribute = base[_keys];
                        if (attribute == null)
                        {
                            attribute = new Attribute(DeviceConfiguration, _keys);
                        }

                        return attribute;
                    }
                }
            }
        }
    }
}

/*
 * Keeps one Dante unit's state. DanteInterface.ProcessBrowse calls Update on each pass. Update
 * copies the name, manufacturer and model IDs, opens a routing device by name when none is open,
 * and reads the address, transmit channel names and receive subscriptions from it. The first
 * address found is handed to the AVDECC end station, which is then re-enumerated. The Name setter
 * and Refresh drop the routing device so the next Update reopens it. UpdateFirmware sends an
 * upgrade control through the interface's callback and waits while ConMonMessage records the
 * unit's replies in upgradeState.
 */
using System;
using System.Net;
using System.Threading;
using AVDECC_UDP;

namespace ManagedDanteLib
{
    /// <summary>
    /// One Dante unit: its identity and channels from the browse and its routing device, and its
    /// AVDECC end station (AVDECC_UDP), reached at the unit's address, for controls and vendor messages.
    /// </summary>
    public unsafe class Device
    {
        /// <summary>
        /// Null until Update opens it. A successful rename or a Refresh sets it back to null, so
        /// the next Update reopens it by the current name.
        /// </summary>
        private dr_device* routingDevice;
        private string name;
        /// <summary>
        /// Empty rather than null, so NumTxChannels and the indexed getters answer before the first
        /// Update.
        /// </summary>
        private string[] txChannelNames = new string[0];
        private string[] rxSubscriptions = new string[0];
        private SendConMonMessageCallback sendConMonMessage;
        private string upgradeFile;
        /// <summary>
        /// Volatile because ConMonMessage writes it while UpdateFirmware's loop keeps re-reading
        /// it.
        /// </summary>
        private volatile conmon_audinate_upgrade_state upgradeState;

        internal Device(string mac, string controllerMac, SendConMonMessageCallback sendConMonMessage)
        {
            this.mac = mac;
            this.sendConMonMessage = sendConMonMessage;
            DeviceEndStation = new EndStation();
            DeviceEndStation.SetEntityID(mac.Replace(":", ""));
            DeviceEndStation.SetControllerEntityID(controllerMac);
        }

        public string mac { get; private set; }
        public string ip { get; private set; }
        public bool Connected { get; internal set; }
        public string DanteManufacturerId { get; private set; }
        public ulong ModelId { get; private set; }
        public EndStation DeviceEndStation { get; private set; }
        public bool IsStaticIP { get; set; }
        public string NewIP_Set { get; set; }
        public string UploadStatus { get; private set; }

        /// <summary>The Dante name; a new name renames the unit.</summary>
        public string Name
        {
            get { return name; }
            set
            {
                DanteManager.TheMutex.WaitOne();
                try
                {
                    fixed (byte* text = DanteManager.Bytes(value))
                    {
                        // Renaming closes the routing device; the next browse opens it by the new name.
                        if (routingDevice != null && Module1.dr_device_close_rename(routingDevice, (sbyte*)text) == 0)
                        {
                            routingDevice = null;
                            name = value;
                        }
                    }
                }
                finally
                {
                    DanteManager.TheMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>The AVDECC entity's group name.</summary>
        public string Group
        {
            // Null until the end station has finished reading its descriptors.
            get { return DeviceEndStation.ReadDescriptorsDone ? DeviceEndStation.Group : null; }
            set { DeviceEndStation.Group = value; }
        }

        public string FirmwareVersion { get { return DeviceEndStation.FirmwareVersion; } }
        public string SerialNumber { get { return DeviceEndStation.SerialNumber; } }

        public string RxSubscription1 { get { return Subscription(0); } }
        public string RxSubscription2 { get { return Subscription(1); } }
        public string[] TxChannelNames { get { return txChannelNames; } }
        public int NumTxChannels { get { return txChannelNames.Length; } }
        public string TxChannelName0 { get { return TxChannelName(0); } }
        public string TxChannelName1 { get { return TxChannelName(1); } }
        public string TxChannelName2 { get { return TxChannelName(2); } }
        public string TxChannelName3 { get { return TxChannelName(3); } }
        public string TxChannelName4 { get { return TxChannelName(4); } }
        public string TxChannelName5 { get { return TxChannelName(5); } }
        public string TxChannelName6 { get { return TxChannelName(6); } }
        public string TxChannelName7 { get { return TxChannelName(7); } }

        private string Subscription(int i)
        {
            // Reads the field once, so the length check and the index use the same array even if
            // Update swaps in a new one. An index past the end gives null.
            string[] subscriptions = rxSubscriptions;
            return i < subscriptions.Length ? subscriptions[i] : null;
        }

        private string TxChannelName(int i)
        {
            string[] names = txChannelNames;
            return i < names.Length ? names[i] : null;
        }

        /// <summary>Takes what the browse and the routing device tell of the unit now.</summary>
        internal void Update(db_browse_device* browsed, string name, dr_devices* routing)
        {
            // Stack buffer for the ASCII form of the 64-bit manufacturer ID.
            sbyte* text = stackalloc sbyte[32];
            this.name = name;
            DanteManufacturerId = DanteManager.Str(Module1.dante_id64_to_ascii_string(Module1.db_browse_device_get_manufacturer_id(browsed), text, 32));
            byte* model = (byte*)Module1.db_browse_device_get_model_id(browsed);
            ModelId = 0;
            // Packs the 8 model ID bytes with the first byte as most significant. For example,
            // bytes 00 00 00 00 00 00 01 02 give 0x0102, which is 258.
            for (int i = 0; i < 8; ++i)
            {
                ModelId = ModelId << 8 | model[i];
            }
            if (routingDevice == null)
            {
                dr_device* opened;
                fixed (byte* deviceName = DanteManager.Bytes(name))
                {
                    // A failed open leaves routingDevice null. The address and channels then keep
                    // their earlier values, and the next browse tries again.
                    if (Module1.dr_device_open_remote(routing, (sbyte*)deviceName, &opened) == 0)
                    {
                        routingDevice = opened;
                    }
                }
            }
            if (routingDevice != null)
            {
                dante_ipv4_address address;
                Module1.dr_device_get_address(routingDevice, &address);
                ip = new IPAddress(address.host).ToString();
                string[] names = new string[Module1.dr_device_num_txchannels(routingDevice)];
                // The count comes from the routing device, while each name is read from the browse
                // device's channel at the same index.
                for (uint i = 0; i < names.Length; ++i)
                {
                    names[i] = DanteManager.Str(Module1.db_browse_channel_get_canonical_name(Module1.db_browse_device_channel_at_index(browsed, i)));
                }
                txChannelNames = names;
                ushort count;
                dr_rxchannel** channels;
                Module1.dr_device_get_rxchannels(routingDevice, &count, &channels);
                string[] subscriptions = new string[count];
                for (int i = 0; i < count; ++i)
                {
                    subscriptions[i] = DanteManager.Str(Module1.dr_rxchannel_get_subscription(channels[i]));
                }
                rxSubscriptions = subscriptions;
            }
            // Runs only once, when the end station gets its first address. Refresh then re-reads
            // its descriptors and also makes the next Update reopen the routing device.
            if (ip != null && DeviceEndStation.IP == null)
            {
                DeviceEndStation.IP = ip;
                Refresh();
            }
            // Set on every Update. ProcessBrowse clears it for devices missing from a browse.
            Connected = true;
        }

        /// <summary>Reopens the routing device on the next browse and reads the descriptors again.</summary>
        internal void Refresh()
        {
            routingDevice = null;
            // Runs ReEnumerate on a background thread, so Update and the mutex it runs under are
            // not held up, and the thread does not keep the process alive.
            new Thread(DeviceEndStation.ReEnumerate) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Sends the unit an upgrade control naming the firmware file, which the unit reads itself,
        /// and follows the unit's upgrade status into UploadStatus. True once the unit reports the
        /// upgrade done; false when it reports a failure (a file it cannot read) or when the
        /// control cannot be built for the file or sent.
        /// </summary>
        public bool UpdateFirmware(string file)
        {
            // The control body is built in this stack buffer. Only info.body_size bytes of it are
            // sent.
            const int size = 1024;
            byte* body = stackalloc byte[size];
            conmon_message_size_info info;
            conmon_audinate_upgrade_source_file source;
            UploadStatus = null;
            upgradeFile = file;
            // Cleared before sending, so a Done or Failed left over from an earlier upgrade cannot
            // end the wait at once. upgradeFile is set first so replies about this file are
            // accepted.
            upgradeState = 0;
            fixed (byte* path = DanteManager.Bytes(file))
            fixed (byte* deviceName = DanteManager.Bytes(name))
            {
                // The filename pointer is valid only while path is pinned, which is why the body
                // is built and sent inside the fixed block.
                source.filename = (sbyte*)path;
                if (Module1.conmon_audinate_init_upgrade_control_v3((conmon_message_body_t*)body, &info, size) != 0
                    || Module1.conmon_audinate_upgrade_control_set_source_file((conmon_message_body_t*)body, &info, &source) != 0
                    || sendConMonMessage((sbyte*)deviceName, (conmon_message_body_t*)body, info.body_size) != 0)
                {
                    return false;
                }
            }
            // Polls every 100 ms with no time limit. The calling thread stays blocked until
            // ConMonMessage records Done or Failed.
            while (upgradeState != conmon_audinate_upgrade_state.Done && upgradeState != conmon_audinate_upgrade_state.Failed)
            {
                Thread.Sleep(100);
            }
            return upgradeState == conmon_audinate_upgrade_state.Done;
        }

        /// <summary>Takes a conmon message from the unit: an upgrade status about the file being sent.</summary>
        internal void ConMonMessage(conmon_message_head* head, conmon_message_body_t* body)
        {
            ushort size = Module1.conmon_message_head_get_body_size(head);
            conmon_audinate_upgrade_status status;
            conmon_audinate_upgrade_source_file source;
            fixed (byte* vendor = DanteManager.AudinateVendorId)
            {
                // Returns without change for a message from another vendor, one that does not
                // parse as an upgrade status with a source file, or one about a file other than
                // upgradeFile. A vendor comparison result of 0 means the IDs differ.
                if (Module1.conmon_vendor_id_equals(Module1.conmon_message_head_get_vendor_id(head), (conmon_vendor_id_t*)vendor) == 0
                    || Module1.conmon_audinate_upgrade_status_get_upgrade_status(body, size, &status) != 0
                    || Module1.conmon_audinate_upgrade_status_get_source_file_info(body, size, &source) != 0
                    || DanteManager.Str(source.filename) != upgradeFile)
                {
                    return;
                }
            }
            // Formats as, for example, "Done: 2048 of 2048 bytes" when the state is Done and
            // current and total are both 2048.
            UploadStatus = string.Format("{0}: {1} of {2} bytes", status.state, status.current, status.total);
            // Written last, so UploadStatus already shows the final report when UpdateFirmware's
            // loop sees Done or Failed.
            upgradeState = status.state;
        }
    }
}

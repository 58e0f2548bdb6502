using System;
using System.Linq;
using System.Threading;

using ObveVan.DALROTO.Objects;
using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;

using ManagedDanteLib;


namespace ObveVan.DALROTO.Modules.Dante
{
    /// <summary>
    /// Class that inherits from the Devices.MessageManager class which handles
    /// communications (asynchronous, synchronous, multicasting etc.) to and from
    /// the device over UDP network.
    /// </summary>
    public class DeviceMessageManager : DALROTO.Objects.Device.MessageManager
    {
        #region FIELDS

        /// <summary>
        /// Private data - buffer to store messages from the network while reading them.
        /// Initialized to null; checked for null instead of for 0 length.
        /// </summary>
        private byte[] _ReceivedData = null;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// The constructor. Just initializes the values.
        /// </summary>
        public DeviceMessageManager(DALROTO.Objects.Device _device)
        {
            RegistryObject = new RegistryObject(this);
            // The Dante device is captured once here; relating another Dante device later does not
            // change this manager.
            _DanteDevice = _device.GetRelatedObject(typeof(ManagedDanteLib.Device)).Data as ManagedDanteLib.Device;
        }

        #endregion

        #region PROPERTIES
        private ManagedDanteLib.Device _DanteDevice { get; set; }
        #endregion

        #region METHODS

        /// <summary>
        /// Sends a Message (array of bytes based on the device schema) on the network. 
        /// Returns the number of bytes successfully sent, in case of a failure returns 0.
        /// </summary>
        /// <param name="_message">The string of bytes to send.</param>
        /// <param name="_is_multicast">Set to true to multicast message else sends to device IP only.</param>
        /// <param name="_is_asynchronous">Should the send be asynchronous, otherwise it's synchronous? Overloaded - there is a second method without this.</param>
        /// <returns></returns>
        public override int SendMessage(byte[] _message, bool _is_multicast, bool _is_asynchronous)
        {
            // A zero result from the end station is reported as 0 bytes sent; any other result
            // reports the full message length.
            uint result = _DanteDevice.DeviceEndStation.SendVUMessage(_message, _is_asynchronous);

            if (result == 0)
            {
                return 0;
            }

            return _message.Length;
        }

        /// <summary>
        /// Sends a Message to the device through its end station, synchronously.
        /// </summary>
        public override int SendMessage(DALROTO.Objects.Device _device, byte[] _message)
        {
            return SendMessage(_message, false, false);
        }

        /// <summary>
        /// Not used for these devices: they have no microcontroller tunnel.
        /// </summary>
        public override byte[] GetMicrocontrollerData(DALROTO.Objects.Device _device, byte[] _message)
        {
            return null;
        }

        /// <summary>
        /// Not used for these devices.
        /// </summary>
        public override void UpdateStatus()
        {

        }

        /// <summary>
        /// Update the device firmware through the Dante device, reporting progress on the firmware job attributes.
        /// </summary>
        public override void UpdateFirmware()
        {
            Device.Attributes["DSP Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = "0";
            Device.Attributes["DSP Firmware Job Done"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();

            Device.Attributes["DSP Firmware Job Status"].RegistryObject.ObservableProperties["Value"].Value = "Connecting...";

            bool updated = false;
            // The firmware update runs on its own thread, so this loop can copy UploadStatus into
            // the job status while it runs.
            Thread t = new Thread(() => { updated = _DanteDevice.UpdateFirmware(SelectedFirmwareVersion.ToString()); });

            t.Start();

            while (t.IsAlive)
            {
                if (!string.IsNullOrEmpty(_DanteDevice.UploadStatus))
                {
                    // The exact progress is unknown, so any upload status is shown as 50 percent.
                    Device.Attributes["DSP Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = "50";
                    Device.Attributes["DSP Firmware Job Status"].RegistryObject.ObservableProperties["Value"].Value = _DanteDevice.UploadStatus;
                }

                System.Threading.Thread.Sleep(100);
            }

            Device.Attributes["DSP Firmware Job Status"].RegistryObject.ObservableProperties["Value"].Value = updated ? "Success!" : "Failed!";
            Device.Attributes["DSP Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = "100";
            // The final status stays visible for 1.5 seconds before the job is marked done and the
            // percent is reset to 0.
            System.Threading.Thread.Sleep(1500);
            Device.Attributes["DSP Firmware Job Done"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
            Device.Attributes["DSP Firmware Job Percent"].RegistryObject.ObservableProperties["Value"].Value = "0";
        }

        /// <summary>
        /// Start a thread to receive messages from the network and process them by databinding to or triggering events from
        /// network attribute objects.
        /// </summary>
        public override void ReceiveMessages()
        {
            ThreadManager.Instance.AddAction(new Action(() =>
            {
                while (true)
                {
                    if (Device.IsObveVan != true)
                    {
                        // For a non-ObveVan device this spins without sleeping until the flag
                        // changes.
                        continue;
                    }

                    // Receive and Begin Processing Message =================================

                    byte[] message = null;
                    while (message == null)
                    {
                        if (_DanteDevice.DeviceEndStation.VUResponses.Count == 0)
                        {
                            Thread.Sleep(50);
                            continue;
                        }

                        lock (_DanteDevice.DeviceEndStation.VUResponses) message = _DanteDevice.DeviceEndStation.VUResponses.Dequeue();

                        // Replies shorter than 9 bytes are dropped before they reach the buffer.
                        if (message.Length < 9)
                        {
                            message = null;
                            continue;
                        }

                        break;

                    }

                    // replace all recieved bytes to the popped off buffer
                    _ReceivedData = _ReceivedData == null ? message : _ReceivedData.Concat(message).ToArray();

                    // Process all messages that are in the buffer
                    while (_ReceivedData.Length > 0)
                    {
                        // Sort received data into register fields based on device schema definitions. //
                        DALROTO.Objects.Device.Message.Format.Data messageFormat = SystemDictionaries.DeviceMessages.SystemDictionary.RecognizeMessage(_ReceivedData, Device.MessageFormatType);

                        // If no recognized message, break. Otherwise, process first message found. //
                        if (messageFormat == null)
                        {
                            // When nothing is recognized, the bytes of earlier replies are
                            // dropped and the rest is tried alone, so no unrecognized bytes loop
                            // forever; the latest reply's bytes stay to wait for the rest of
                            // their message.
                            if (_ReceivedData.Length <= message.Length)
                                break;
                            _ReceivedData = _ReceivedData.Skip(_ReceivedData.Length - message.Length).ToArray();
                            continue;
                        }

                        // Find associated device attributes for each register filled out, and update the attribute's bytes to reflect it.
                        foreach (var contentValue in messageFormat.ContentValues)
                        {
                            DALROTO.Objects.Device.Attribute matched_attribute = Device.Attributes[contentValue.Key];

                            // A "Chip Delay" value is taken only while the attribute is still
                            // null; later replies do not overwrite it.
                            if (contentValue.Key == "Chip Delay")
                            {
                                // because dante looks at all input channels as delays
                                if (matched_attribute.Value != null)
                                    continue;
                            }

                            matched_attribute.ValueBytes = contentValue.Value;
                        }

                        // Remove parts of message that were read. //
                        _ReceivedData = _ReceivedData.Skip(messageFormat.MessageLength).ToArray();
                    }
                }
            }));
        }

        #endregion
    }
}

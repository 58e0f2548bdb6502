/*
 * Talks to a device's microcontroller over a serial link opened through the PASS bridge adapter of
 * the device's network adapter. The constructor syncs the device's RxMAC and TxMAC attributes with
 * the device and adapter MACs, sets up the serial port, and flushes its receive buffer. Background
 * loops started by UpdateStatus and ReceiveMessages then run for good on ThreadManager.
 * UpdateStatus sends status and fault queries. ReceiveMessages gathers incoming bytes in
 * _ReceivedData, cuts them into recognized messages and writes their contents into device
 * attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObveVan.DALROTO.Objects;
using static ObveVan.DALROTO.Objects.SystemDictionaries.DeviceMessages;

namespace ObveVan.DALROTO.Modules.CirrusLogic.CobraNet
{
    public class MicrocontrollerManager : ObveVan.DALROTO.Objects.Device.MessageManager
    {
        #region Constructors

        public MicrocontrollerManager(ObveVan.DALROTO.Objects.Device _device)
        {
            // The serial object comes from the first PASS bridge adapter related to the device's
            // first network adapter, keyed by the device MAC.
            var serial = (_device.GetRelatedObject(typeof(NetworkAdapter), 0).GetRelatedObject(typeof(global::CobraNet.PASSBridge.Adapter), 0).Data as global::CobraNet.PASSBridge.Adapter).Create(_device.MAC);

            // The attribute holds the MAC as six raw characters, one per byte. Hex-encoding each
            // character gives the 12-digit lowercase text compared below. For example, chars
            // 0x00,0x1A,0xFF become "001aff".
            var mac_attribute = _device.Attributes["CobraNet.serialRxMAC"].Value;
            string current_mac_attribute_value = "";
            foreach (var c in mac_attribute.ToCharArray())
                current_mac_attribute_value += Convert.ToByte(c).ToString("X2").ToLower();
            if (current_mac_attribute_value != _device.MAC) // update RxMAC if it is different from the device MAC
            {
                var s = "";
                // Does the reverse of the encoding above: each pair of hex digits becomes one
                // character. For example, "001aff..." gives chars 0x00,0x1A,0xFF. The device MAC
                // must have at least 12 hex digits.
                for (int i = 0; i < 12; i += 2)
                    s += ((char)Convert.ToByte(_device.MAC.Substring(i, 2), 16)).ToString();

                _device.Attributes["CobraNet.serialRxMAC"].Value = s;
            }

            // CREATE and/OR UPDATE TxMAC attribute value with the NIC mac instead of the serialTxMAC
            var txmac_attribute = _device.Attributes["CobraNet.serialTxMAC"].Value;
            var current_txmac_attribute_value = "";
            foreach (var c in txmac_attribute.ToCharArray())
                current_txmac_attribute_value += Convert.ToByte(c).ToString("X2").ToLower();

            // The TxMAC check uses the same encoding as RxMAC, but compares against the bridge
            // adapter's own MAC.
            var adapter_mac_value = (_device.GetRelatedObject(typeof(NetworkAdapter), 0).GetRelatedObject(typeof(global::CobraNet.PASSBridge.Adapter), 0).Data as global::CobraNet.PASSBridge.Adapter).mac;

            if (current_txmac_attribute_value != adapter_mac_value)
            {
                var txmac = "";
                for (int i = 0; i < 12; i += 2)
                    txmac += ((char)Convert.ToByte(adapter_mac_value.Substring(i, 2), 16)).ToString();

                _device.Attributes["CobraNet.serialTxMAC"].Value = txmac;
            }


            // Iconyx devices get a fixed baud rate and transmit buffer size. Other devices keep
            // the serial object's defaults.
            if (_device.IsIconyx)
            {
                serial.baud_rate = 57600;
                serial.tx_buf_size = 100000;
            }
            // The baud attribute records the rate actually in use, whether it is the default or
            // the Iconyx override.
            _device.Attributes["CobraNet.serialBaud"].Value = serial.baud_rate.ToString();

            serial.read_interval_timeout = 5000;
            serial.read_total_timeout_constant = 5000;
            serial.read_total_timeout_multiplier = 5000;
            // Flushing drops bytes received before this manager starts parsing, so the first read
            // starts from fresh data.
            serial.rx_flush();

            this._Serial = serial;
            // ReceiveDelay sets the pause between polls in ReceiveMessages. That loop lowers it to
            // 100 for Microcontroller_RH devices.
            this.ReceiveDelay = 2000;
        }

        #endregion

        #region Fields

        /// <summary>
        /// Holds bytes received but not yet parsed, across reads, so a message split over two reads
        /// can still be recognized. Only the ReceiveMessages loop uses it.
        /// </summary>
        private byte[] _ReceivedData;

        #endregion

        #region Properties

        private global::CobraNet.PASSBridge.Serial _Serial { get; set; }

        #endregion

        #region Methods

        public override void UpdateStatus()
        {
            // The loop never ends. While StatusGet is true it sends a status query and a fault
            // query every 2000 ms; otherwise it only sleeps.
            ThreadManager.Instance.AddAction(() =>
            {
                while (true)
                {
                    if (this.StatusGet == true)
                    {
                        this.Device.SendMessage("Status", this.Device.MessageFormatType);
                        this.Device.SendMessage("Read Fault", this.Device.MessageFormatType); //Get fault and set device
                    }
                    Thread.Sleep(2000);
                }
            });
        }

        /// <summary>
        /// Blocks the caller until the serial port has bytes, then returns everything pending in
        /// one read. The polling loop spins without sleeping and has no timeout.
        /// </summary>
        public override byte[] GetMicrocontrollerData(ObveVan.DALROTO.Objects.Device _device, byte[] _message)
        {
            byte[] received_data = null;
            var read_done = new ManualResetEvent(false);

            ThreadManager.Instance.AddAction(() =>
            {
                // The loop runs on another thread; this method waits until it has finished.
                while (received_data == null)
                {
                    if (this._Serial.rx_depth != 0)
                    {
                        received_data = this._Serial.receive(this._Serial.rx_depth);
                    }
                }
                read_done.Set();
            });

            // The caller waits here until the background action sets the event after its read.
            read_done.WaitOne();
            return received_data;
        }

        public override int SendMessage(byte[] _message, bool _is_multicast = false, bool _is_asynchronous = false)
        {
            // Returns the serial send result as is.
            return (this._Serial.send(_message));
        }

        public override int SendMessage(ObveVan.DALROTO.Objects.Device _device, byte[] _message)
        {
            // The serial link belongs to this manager's own device.
            return (this._Serial.send(_message));
        }

        public override void ReceiveMessages()
        {
            ThreadManager.Instance.AddAction(() =>
            {
                // Microcontroller_RH devices are polled every 100 ms instead of the constructor's
                // 2000.
                if (this.Device.MessageFormatType == Device.Message.FormatType.Microcontroller_RH)
                    this.ReceiveDelay = 100;

                while (true)
                {
                    // Serial data is read and parsed only for ObveVan devices.
                    if (this.Device.IsObveVan == true)
                    {
                        byte[] buf = null;
                        // Sleeps ReceiveDelay between empty polls, then reads everything pending
                        // at once.
                        while (buf == null)
                        {
                            if (this._Serial.rx_depth != 0)
                            {
                                buf = this._Serial.receive(this._Serial.rx_depth);
                                break;
                            }
                            else
                                Thread.Sleep(this.ReceiveDelay);
                        }

                        // New bytes are added after any partial message left over from earlier
                        // reads.
                        _ReceivedData = _ReceivedData == null ? buf : _ReceivedData.Concat(buf).ToArray();
                        while (_ReceivedData.Length > 0)
                        {
                            // A null result means no complete message of this format could be
                            // recognized at the start of the buffer.
                            Device.Message.Format.Data message = SystemDictionary.RecognizeMessage(_ReceivedData, this.Device.MessageFormatType);

                            if (message == null)
                            {
                                // Frames start with 0x52 on Iconyx devices and 0xAA otherwise.
                                byte header = this.Device.IsIconyx ? (byte)0x52 : (byte)0xAA;
                                if (_ReceivedData[0] != header) // Data doesn't start with the header
                                {
                                    // Leading garbage is dropped up to the next header. With no
                                    // header anywhere the buffer becomes empty.
                                    _ReceivedData = _ReceivedData.SkipWhile(x => x != header).ToArray();
                                    break;
                                }
                                else if (this.Device.IsIconyx)
                                {
                                    // An Iconyx header is assumed complete only after 8 bytes;
                                    // anything shorter waits for more data.
                                    if (_ReceivedData.Length < 8)
                                        break;

                                    // Bytes 3 and 4 hold a big-endian data length, and a frame
                                    // spans that length plus 7 bytes. For example, 0x00,0x10 gives
                                    // 16, so the frame is 23 bytes. It is skipped only if more
                                    // than 23 bytes are buffered.
                                    UInt16 data_length = (UInt16)((_ReceivedData[3] << 8) + _ReceivedData[4]);
                                    if (_ReceivedData.Length > data_length + 7)
                                        _ReceivedData = _ReceivedData.Skip(data_length + 7).ToArray();
                                    break;
                                }
                                else if (_ReceivedData.Skip(1).Contains(header))
                                {
                                    _ReceivedData = _ReceivedData.Skip(1).SkipWhile(x => x != header).ToArray();
                                    break;
                                }
                                else
                                    break;
                            }
                            else
                            {
                                // A Temperature message from an RH device is taken as proof that
                                // the link works.
                                if (message.MessageName == "Temperature" && this.Device.MessageFormatType == Device.Message.FormatType.Microcontroller_RH)
                                    this.Device.IsNetworkError = false;

                                // Pad and fault states are stored as "01" for on and "02" for off.
                                if (message.MessageName.StartsWith("Pad.") && this.Device.MessageFormatType == Device.Message.FormatType.Microcontroller_RH)
                                {
                                    if (message.MessageName == "Pad.On")
                                        this.Device.Attributes["Microcontroller.Pad"].Value = "01";
                                    else if (message.MessageName == "Pad.Off")
                                        this.Device.Attributes["Microcontroller.Pad"].Value = "02";
                                    // Raising the change on the Input Pad registry object tells
                                    // observers to refresh. Fault messages raise it on the same
                                    // object.
                                    this.Device.Attributes["Input Pad"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                                }
                                if (message.MessageName.StartsWith("Fault.") && this.Device.MessageFormatType == Device.Message.FormatType.Microcontroller_RH)
                                {
                                    if (message.MessageName == "Fault.On")
                                        this.Device.Attributes["Microcontroller.Fault"].Value = "01";
                                    else if (message.MessageName == "Fault.Off")
                                        this.Device.Attributes["Microcontroller.Fault"].Value = "02";

                                    this.Device.Attributes["Input Pad"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                                }

                                foreach (KeyValuePair<string, byte[]> attribute_data in message.ContentValues)
                                {
                                    var attribute = this.Device.Attributes[attribute_data.Key];
                                    // Chip Delay is written only while it has no value, so the
                                    // first reported value is kept.
                                    if (attribute_data.Key == "Chip Delay" && attribute.Value != null)
                                        continue;
                                    else
                                        attribute.ValueBytes = attribute_data.Value;
                                }

                                // The recognized message is removed so the inner loop can parse
                                // any message that follows.
                                _ReceivedData = _ReceivedData.Skip(message.MessageLength).ToArray();
                            }
                        }
                        // After each parse pass the loop pauses for ReceiveDelay before polling
                        // again.
                        Thread.Sleep(this.ReceiveDelay);
                    }
                }
            });
        }

        #endregion
    }
}

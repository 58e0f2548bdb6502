/*
 * Moves raw vendor bytes between a device and the message-format dictionary over AVDECC. The
 * constructor caches the device's EndStation and the AVDECCInterface reached through its
 * NetworkAdapter, and both SendMessage overloads send through that interface to that end station.
 * ReceiveMessages starts a background loop for IsObveVan devices. It waits for VU responses,
 * appends each read to a buffer, and repeatedly recognizes and strips messages, writing each
 * content value into the device attribute with the same key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ObveVan.DALROTO.Objects;

using ManagedAVDECCLib;

namespace ObveVan.DALROTO.Modules.IEEE_1722_1
{
    public class DeviceMessageManager : Objects.Device.MessageManager
    {
        /// <summary>
        /// Keeps unconsumed bytes across reads, so a message split over two reads can be recognized
        /// once the rest arrives.
        /// </summary>
        private byte[] _ReceivedData = null;

        /// <summary>
        /// The device must already be related to an EndStation and to a NetworkAdapter that has an
        /// AVDECCInterface, because the constructor dereferences all three.
        /// </summary>
        public DeviceMessageManager(Objects.Device _device)
		{
            RegistryObject = new RegistryObject(this);
            _EndStation = _device.GetRelatedObject(typeof(EndStation)).Data as EndStation;
            _AVDECCInterface = _device.GetRelatedObject(typeof(NetworkAdapter)).GetRelatedObject(typeof(AVDECCInterface)).Data as AVDECCInterface;
        } // DeviceMessageManager

        private EndStation _EndStation { get; set; }

        private AVDECCInterface _AVDECCInterface { get; set; }

        public override void ReceiveMessages()
        {
            ThreadManager.Instance.AddAction(
                new Action(
                    () =>
                    {
                        while (true)
                        {
                            if (Device.IsObveVan == true)
                            {
                                byte[] d = null;
                                // Polls every 50 ms until VUResponses is non-zero, then takes a
                                // single GetData result.
                                while (d == null)
                                {
                                    if (_EndStation.VUResponses == 0)
                                        Thread.Sleep(50);
                                    else
                                    {
                                        uint m1 = _EndStation.VUResponses;
                                        d = _EndStation.GetData();
                                        uint m2 = _EndStation.VUResponses;
                                        break;
                                    }
                                }

                                // The new bytes are appended after any leftover bytes from earlier
                                // reads.
                                _ReceivedData = _ReceivedData == null ? d : _ReceivedData.Concat(d).ToArray();

                                while (_ReceivedData.Length > 0)
                                {
                                    Objects.Device.Message.Format.Data message_format_data =
                                        Objects.SystemDictionaries.DeviceMessages.SystemDictionary.RecognizeMessage(_ReceivedData, Device.MessageFormatType);

                                    // When nothing is recognized, the bytes of earlier reads are
                                    // dropped and the rest is tried alone; the last read's bytes
                                    // stay to wait for the rest of their message.
                                    if (message_format_data is null)
                                    {
                                        // For example, with 30 leftover bytes plus 10 new ones and
                                        // no match, only the 10 new bytes are kept. If those still
                                        // match nothing, 10 <= 10 ends the loop to wait for the
                                        // next read.
                                        if (_ReceivedData.Length <= d.Length)
                                            break;
                                        _ReceivedData = _ReceivedData.Skip(_ReceivedData.Length - d.Length).ToArray();
                                        continue;
                                    }

                                    // Compare the message to each of the getibles and setibles of the device
                                    foreach (KeyValuePair<string, byte[]> content_pair in message_format_data.ContentValues)
                                    {
                                        Objects.Device.Attribute attribute = Device.Attributes[content_pair.Key];
                                        // A "Chip Delay" value is written only while that
                                        // attribute's Value is null, so the first received value
                                        // is kept.
                                        if (content_pair.Key == "Chip Delay")
                                        {
                                            if (attribute.Value != null)
                                            continue;
                                        }

                                        // Each content key must name an existing device attribute,
                                        // because the raw bytes are assigned without a null check.
                                        attribute.ValueBytes = content_pair.Value;
                                    } // foreach

                                    // Removes the recognized message by its length and tries to
                                    // recognize the remaining bytes.
                                    _ReceivedData = _ReceivedData.Skip(message_format_data.MessageLength).ToArray();
                                } // while
                            }
                        } // while
                    }), false);
        } // ReceiveMessages

        /// <summary>
        /// _is_multicast is not used, so every message goes to the cached end station, with its
        /// length passed as a uint.
        /// </summary>
        public override int SendMessage(byte[] _message, bool _is_multicast, bool _is_asynchronous)
        {
            return _AVDECCInterface.SendData(_EndStation, _message, (uint)_message.Length, _is_asynchronous);
        } // SendMessage

        /// <summary>
        /// _device is ignored, and the message is sent to the cached end station, non-multicast and
        /// not asynchronous.
        /// </summary>
        public override int SendMessage(Objects.Device _device, byte[] _message)
        {
            return SendMessage(_message, false, false);
        } // SendMessage

        /// <summary>
        /// Always throws NotSupportedException.
        /// </summary>
        public override byte[] GetMicrocontrollerData(Objects.Device _device, byte[] _message)
        {
            throw new NotSupportedException();
        } // GetMicrocontrollerData

        public override void UpdateStatus()
        {
        }
    } // DeviceMessageManager
} // namespace DALROTO.Modules.IEEE_1722_1

/*
 * Sends device frames either as UDP multicast through the network adapter's Manager or over a TCP
 * connection to the device's IP on port 2010, opened on first use. Unicast sends wrap the payload
 * in a fixed frame with a sum checksum, write it, then wait for the reply and store it in the
 * device's ReceivedData attribute, all under one lock so each request stays paired with its reply.
 */
using System;
using System.Collections.Generic;
using ObveVan.DALROTO.Objects;
using System.Net;
using System.Net.Sockets;
using static ObveVan.DALROTO.Objects.Device;
using System.Threading;

namespace ObveVan.DALROTO.Modules.SOLDERO.AVB
{
	public class DeviceMessageManager : ObveVan.DALROTO.Objects.Device.MessageManager
	{
		/// <summary>
		/// Connection state for unicast sends, created on first use and cleared after a reply
		/// timeout; it is only touched inside the lock in SendMessage.
		/// </summary>
		TcpClient _TcpClient = null;
		NetworkStream _NetworkStream = null;

		public DeviceMessageManager()
			: base()
		{
		}

		/// <summary>
		/// Adds every byte into a byte, so the total wraps modulo 256: {0x80, 0x90} sums to 0x110
		/// and is kept as 0x10. An empty array gives 0.
		/// </summary>
		public byte GetCRC(byte[] _bytes)
		{
			byte _crc = 0x00;

			for (int i = 0; i < _bytes.Length; i++)
			{
				_crc += _bytes[i];
			}

			return _crc;
		}

		public override int SendMessage(byte[] _message, bool _is_multicast, bool _is_asynchronous)
		{
			if (_is_multicast)
			{
				// Multicast bypasses the TCP connection, waits for no reply and returns whatever
				// count the Manager's UDP send reports.
				return ((base.Device.NetworkAdapter.GetRelatedObject(typeof(Manager), 0).Data as Manager).SendUDPMessage(_message));
			}
			else
			{
				lock (this)
				{
					// Reconnects when there is no client, the socket reports it is disconnected,
					// or the stream was cleared after a timeout.
					if (_TcpClient == null || !_TcpClient.Connected || _NetworkStream == null)
					{
						if (_TcpClient != null) _TcpClient.Close();
						_NetworkStream = null;
						_TcpClient = new TcpClient();
						_TcpClient.ExclusiveAddressUse = true;
						_TcpClient.NoDelay = false;
						_TcpClient.Connect(new IPEndPoint(IPAddress.Parse((base.Device.GetRelatedObject(typeof(Device), 0).Data as Device).IP), 2010));
						_NetworkStream = _TcpClient.GetStream();
					}

					byte[] _IMC_header = new byte[] { 222, 173, 190, 239, 0x00, 0x00, 0x06, 0x71 };

					// The frame is 8 leading bytes, then the payload, then one checksum byte. A
					// 3-byte payload gives 12 bytes, with the payload at 8..10 and the checksum at
					// 11.
					byte[] _message_To_Send = new byte[_message.Length + 9];

					_message_To_Send[0] = _IMC_header[0];
					_message_To_Send[1] = _IMC_header[1];
					_message_To_Send[2] = _IMC_header[2];
					_message_To_Send[3] = _IMC_header[3];

					_message_To_Send[4] = 0x00;

					// The payload's second byte selects frame byte 5, so the payload needs at
					// least two bytes or this throws IndexOutOfRangeException.
					if (_message[1] == 0x01) _message_To_Send[5] = 5;
					else if (_message[1] == 0x02) _message_To_Send[5] = 4;
					else if (_message[1] == 0x03) _message_To_Send[5] = 0;
					else _message_To_Send[5] = 3;

					_message_To_Send[6] = _IMC_header[6];
					_message_To_Send[7] = _IMC_header[7];

					_message.CopyTo(_message_To_Send, 8);

					// The checksum covers only the payload, not the 8 leading bytes.
					_message_To_Send[_message_To_Send.Length - 1] = GetCRC(_message);

					_NetworkStream.Write(_message_To_Send, 0, _message_To_Send.Length);

					Thread.Sleep(10);

					// Polls until the reply arrives, for at most 5 s, with the lock held. Without a
					// reply the connection is dropped, so the next send connects again and no late
					// reply is read as its answer; the short count flags the network error.
					DateTime _sent = DateTime.Now;
					while (!_NetworkStream.DataAvailable)
					{
						if ((DateTime.Now - _sent).TotalSeconds >= 5)
						{
							_TcpClient.Close();
							_NetworkStream = null;
							base.Device.Attributes["ReceivedData"].ValueBytes = new byte[0];
							return 0;
						}
						Thread.Sleep(10);
					}

					// Reads, in a single call, only the bytes buffered at this moment, with the
					// buffer sized from Available.
					Byte[] data = new Byte[_TcpClient.Available];
					_TcpClient.GetStream().Read(data, 0, data.Length);

					base.Device.Attributes["ReceivedData"].ValueBytes = data;

					// Success returns the payload length, not the frame length.
					return _message.Length;
				}
			}
		}

		public override int SendMessage(ObveVan.DALROTO.Objects.Device _device, byte[] _message)
		{
			// The device argument is ignored; the send always goes unicast through the overload
			// above.
			return SendMessage(_message, false, false);
		}

		/// <summary>
		/// Replies come back inside SendMessage and multicast frames go to the Manager, so no
		/// receiving loop runs here.
		/// </summary>
		public override void ReceiveMessages()
		{
		}

		public override void UpdateStatus()
		{
		}

		public override byte[] GetMicrocontrollerData(ObveVan.DALROTO.Objects.Device _device, byte[] _message)
		{
			throw new NotSupportedException();
		}
	}
}

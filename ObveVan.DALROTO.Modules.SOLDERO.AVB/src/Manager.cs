/*
 * Discovers AVB-style devices on one network adapter, keeps registry objects up to date with what
 * they report, and polls their stream and meter data. The constructor binds a UDP socket to the
 * adapter's address on the discovery port and joins the group. Incoming bytes build up in the
 * shared buffer _ReceivedData, which ReceiveUDPMessages and ReceivePackets both consume, and they
 * drop echoes of this manager's own traffic by matching it against _SentDatagrams or SentPackets.
 * ReceivePackets, SendCommands and SendDSPCommands loop forever. Socket receives and the command
 * and meter exchanges all lock on this, so they never interleave.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Diagnostics;

using ObveVan.DALROTO.Objects;
using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;


namespace ObveVan.DALROTO.Modules.SOLDERO.AVB
{
	/// <summary>
	/// Relates itself to its NetworkAdapter and owns a RegistryObject, both set up by the
	/// constructor.
	/// </summary>
	public class Manager : DALROTOObject
	{
		public NetworkAdapter NetworkAdapter
		{
			// Returns the first related NetworkAdapter, which the constructor relates. It is null
			// if that entry's Data is not a NetworkAdapter.
			get { return base.GetRelatedObject(typeof(NetworkAdapter), 0).Data as NetworkAdapter; }
		}

		/// <summary>
		/// The discovery group and port; tests and tries point it at this machine (127.0.0.1), where
		/// no group is joined.
		/// </summary>
		public static IPEndPoint MulticastGroup = new IPEndPoint(IPAddress.Parse("224.0.0.250"), 3888);

		/// <summary>
		/// Copied from the static field when the instance is created, so reassigning MulticastGroup
		/// later does not affect an existing Manager.
		/// </summary>
		private readonly IPEndPoint _MulticastIPEndPoint = MulticastGroup;

		/// <summary>
		/// Created in the constructor and used by ReceiveUDPMessages and the send methods.
		/// ReceivePackets reads its socket from SystemRegistry instead.
		/// </summary>
		private UdpClient _UdpClient = null;

		/// <summary>
		/// Parses received formats in ReceivePackets and supplies blank send formats to the
		/// SendCommand_ methods.
		/// </summary>
		private Protocol_AVB protocol = new Protocol_AVB();

		/// <summary>
		/// Formats recorded by the SendCommand_ methods so that ReceivePackets can drop identical
		/// packets coming back. Guard every access with lock(SentPackets).
		/// </summary>
		private List<Protocol_AVB.Format> SentPackets = new List<Protocol_AVB.Format>();
		/// <summary>
		/// Fallback used when no interface owns the adapter's address. Its physical address is
		/// written into every command format.
		/// </summary>
		private NetworkInterface _NetworkInterface = NetworkInterface.GetAllNetworkInterfaces()[0];

		public Manager(NetworkAdapter _network_adapter)
		{
			SystemRegistry.Instance.AddType(typeof(Manager));
			SystemRegistry.Instance.AddType(typeof(Device));
			SystemRegistry.Instance.AddType(typeof(DeviceAttributeManager));
			SystemRegistry.Instance.AddType(typeof(DeviceMessageManager));
			SystemRegistry.Instance.AddType(typeof(DeviceStreamManager));
			SystemRegistry.Instance.AddType(typeof(TalkerStream));
			SystemRegistry.Instance.AddType(typeof(ListenerStream));
			SystemRegistry.Instance.AddType(typeof(ChannelPair));
			SystemRegistry.Instance.AddType(typeof(UdpClient));

			_UdpClient = new UdpClient(new IPEndPoint(_network_adapter.IPAddress, _MulticastIPEndPoint.Port));
			_UdpClient.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
			if (!IPAddress.IsLoopback(_MulticastIPEndPoint.Address))
				_UdpClient.JoinMulticastGroup(_MulticastIPEndPoint.Address, _network_adapter.IPAddress);
			// Picks the interface whose unicast addresses include the adapter's IP; if none
			// matches, the first-interface default from the field initializer stays.
			_NetworkInterface = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.GetIPProperties().UnicastAddresses.Any(a => a.Address.Equals(_network_adapter.IPAddress))) ?? _NetworkInterface;

			this.RegistryObject = new RegistryObject(this);

			// This relation is what makes the NetworkAdapter property and SendUDPMessage's MAC
			// lookup work.
			this.RelateObject(_network_adapter);
			// ReceivePackets gets its socket through SystemRegistry by type at index 0 rather than
			// from _UdpClient.
			this.RelateObject(new RegistryObject(_UdpClient));


		}

		#region Receive and interpret Commands
		/// <summary>
		/// Bytes not yet consumed. They carry over between calls and are shared by
		/// ReceiveUDPMessages and ReceivePackets.
		/// </summary>
		private byte[] _ReceivedData = null;
		/// <summary>
		/// Receive overwrites this with each sender's endpoint.
		/// </summary>
		private IPEndPoint _ListenIPEndPoint = new IPEndPoint(IPAddress.Any, 0);
		/// <summary>
		/// Complete datagrams sent by SendUDPMessage, kept until their echo is found at the start
		/// of _ReceivedData.
		/// </summary>
		private List<byte[]> _SentDatagrams = new List<byte[]>();
		/// <summary>
		/// Drains every datagram available right now without blocking. It returns only
		/// Objects.Device entries for MACs the AVB registry did not yet hold; known devices are
		/// updated in place.
		/// </summary>
		public List<ObveVan.DALROTO.Objects.Device> ReceiveUDPMessages()
		{
			List<ObveVan.DALROTO.Objects.Device> _discovered_devices = new List<ObveVan.DALROTO.Objects.Device>();
			while (_UdpClient.Available > 0)
			{

				byte[] _new_received_data = null;
				lock (this)
				{
					// The lock on this keeps this receive from overlapping the meter polls and the
					// command sends.
					_new_received_data = _UdpClient.Receive(ref _ListenIPEndPoint);
				}
				// New bytes are appended behind any leftover bytes, so a message split across
				// datagrams can still be recognized.
				_ReceivedData = (_ReceivedData == null) ? _new_received_data : _ReceivedData.Concat(_new_received_data).ToArray();

				while (_ReceivedData.Length > 0)
				{

					lock (_SentDatagrams)
					{
						// Each sent datagram is tested as a prefix of the buffer. For example, a
						// 20-byte echo at the front of a 30-byte buffer leaves 10 bytes. At most
						// one echo is stripped per pass.
						foreach (byte[] _datagram in _SentDatagrams)
						{
							if (_datagram.Length <= _ReceivedData.Length)
							{
								int i;
								for (i = 0; i < _datagram.Length; i++)
								{
									if (_datagram[i] != _ReceivedData[i])
									{
										break;
									}
								}
								if (i == _datagram.Length)
								{
									_ReceivedData = _ReceivedData.Skip(i).ToArray();
									_SentDatagrams.Remove(_datagram);
									// This break is required because _SentDatagrams was just
									// modified, and continuing the foreach would throw.
									break;
								}
							}
						}
					}
					// Only the Request format is tried. A null result means the buffer's start is
					// unrecognized.
					var _recognized_message = SystemDictionaries.DeviceMessages.SystemDictionary.RecognizeMessage(_ReceivedData, ObveVan.DALROTO.Objects.Device.Message.FormatType.Request);

					if (_recognized_message == null)
					{
						// The whole buffer is discarded, not just one byte, so unknown data never
						// blocks later messages.
						_ReceivedData = new byte[0];
						break;
					}

					RegistryObject _found_mac = null;
					ObveVan.DALROTO.Objects.Device _found_device = null;

					// The AVB registry is keyed by the MAC Address content rendered with AsString
					// and the format "{0:X2}".
					RegistryObject _existing_mac = SystemRegistry.Instance[typeof(Device)][ObveVan.DALROTO.Objects.Device.Message.Format.Content.AsString(_recognized_message.ContentValues["MAC Address"], "{0:X2}")];


					Device _discovered_device = null;

					// An unknown MAC creates an AVB Device and reuses or creates the generic
					// Objects.Device, relates both to the adapter, and returns it. A known MAC
					// only refreshes DiscoveryContents.
					if (_recognized_message.MessageName == "AVB.Discovery")
					{
						if (_existing_mac == null)
						{
							_discovered_device = new Device(_recognized_message.ContentValues);
							_found_mac = SystemRegistry.Instance[typeof(ObveVan.DALROTO.Objects.Device)][_discovered_device.MAC];

							if (_found_mac == null)
							{
								_found_device = new ObveVan.DALROTO.Objects.Device(_discovered_device.IP, _discovered_device.MAC, 0);
							}
							else
							{
								_found_device = _found_mac.Data as ObveVan.DALROTO.Objects.Device;
							}

							_found_device.RelateObject(GetRelatedObject(typeof(NetworkAdapter), 0));
							_found_device.RelateObject(_discovered_device);

							_discovered_devices.Add(_found_device);
						}
						else
						{
							_discovered_device = _existing_mac.Data as Device;
							_discovered_device.DiscoveryContents = _recognized_message.ContentValues;
						}

					}




					// This second lookup runs after any creation above, so a device discovered by
					// this very message also receives its attribute values below.
					_found_mac = SystemRegistry.Instance[typeof(ObveVan.DALROTO.Objects.Device)][ObveVan.DALROTO.Objects.Device.Message.Format.Content.AsString(_recognized_message.ContentValues["MAC Address"], "{0:X2}")];

					if (_found_mac != null)
					{
						_found_device = _found_mac.Data as ObveVan.DALROTO.Objects.Device;

						foreach (var _content in _recognized_message.ContentValues)
						{
							// Each content key must name an attribute of the device; the raw bytes
							// are stored without conversion.
							ObveVan.DALROTO.Objects.Device.Attribute _attribute = _found_device.Attributes[_content.Key];

							_attribute.ValueBytes = _content.Value;
						}
						// Stream attributes are rebuilt only after the raw bytes are copied in,
						// and the name passed is the message name without its "AVB." prefix.
						if (_recognized_message.MessageName == "AVB.Talker Stream Information")
						{
							(_found_device.DeviceStreamManager as DeviceStreamManager).SetStreamAttributes("Talker Stream Information");
						}
						if (_recognized_message.MessageName == "AVB.Listener Stream Information")
						{
							(_found_device.DeviceStreamManager as DeviceStreamManager).SetStreamAttributes("Listener Stream Information");
						}
					}

					// Advances past exactly one recognized message, so the loop goes on with any
					// further messages in the same buffer.
					_ReceivedData = _ReceivedData.Skip(_recognized_message.MessageLength).ToArray();
				}
			}
			return _discovered_devices;
		}

		/// <summary>
		/// Builds a datagram of payload plus 10 bytes. For a 6-byte payload the result is 16 bytes:
		/// bytes 0-5 are the payload, 6-9 the checksum and 10-15 the adapter's MAC. It returns the
		/// payload length whether or not the send succeeds.
		/// </summary>
		public int SendUDPMessage(byte[] _message)
		{
			byte[] message = new byte[_message.Length + 10];


			_message.CopyTo(message, 0);

			UInt32 _crc = GetCRC(_message);



			for (int i = 0; i < 4; i++)
			{
				// Byte i comes from the most significant end, so 0x12345678 is written as 12 34 56
				// 78.
				message[_message.Length + i] = (Byte)((_crc << (8 * i)) >> 24);
			}

			// Fills the last six bytes; this assumes the adapter has a 6-byte physical address.
			NetworkAdapter.PhysicalAddress.GetAddressBytes().CopyTo(message, message.Length - 6);

			// A datagram is recorded only when it was sent in full, so echo stripping never waits
			// for a datagram that was not sent.
			if (_UdpClient.Send(message, message.Length, _MulticastIPEndPoint) == message.Length)
			{
				lock (_SentDatagrams)
				{
					_SentDatagrams.Add(message);
				}
			}

			return _message.Length;
		}

		/// <summary>
		/// Sums the input as big-endian 32-bit words, with a short final word zero-padded on the
		/// right, then negates the sum in two's complement, so sum plus result is 0 mod 2^32. For
		/// bytes 01 02 03 04 05: 0x01020304 + 0x05000000 = 0x06020304, and the result is
		/// 0xF9FDFCFC. Empty input gives 0, and additions wrap in the default unchecked context.
		/// </summary>
		public UInt32 GetCRC(byte[] _bytes)
		{
			UInt32 _crc = 0;


			for (int i = 0; i < _bytes.Length; i++)
			{
				UInt32 _byte = _bytes[i];

				switch (i % 4)
				{
					case 0:
						_byte <<= 24;
						break;
					case 1:
						_byte <<= 16;
						break;
					case 2:
						_byte <<= 8;
						break;
					default:
						break;
				}
				_crc += _byte;
			}

			_crc = (~_crc) + 1;
			return _crc;
		}

		/// <summary>
		/// Never returns. Each cycle it parses whatever has arrived, waits 100 ms and ages every
		/// AVB device.
		/// </summary>
		public void ReceivePackets()
		{
			UdpClient _UdpClient = SystemRegistry.Instance[typeof(UdpClient)][0].Data as UdpClient;

			bool _is_get_received_data = false;

			IPEndPoint _IPEndPoint = new IPEndPoint(IPAddress.Any, 0);

			while (true)
			{
				if (_UdpClient.Available > 0)
				{

					byte[] data_received = null;

					lock (this)
					{
						data_received = _UdpClient.Receive(ref _IPEndPoint);
					}

					if (_ReceivedData == null)
					{
						_ReceivedData = data_received;
					}
					else
					{
						_ReceivedData = _ReceivedData.Concat(data_received).ToArray();
					}

					while (_ReceivedData.Length > 0)
					{

						ObveVan.DALROTO.Objects.Device.Message _recognized_message = null;

						if (_recognized_message == null)
						{
							break;
						}

						ObveVan.DALROTO.Objects.Device.Message.Format _format = _recognized_message.Formats[(int)ObveVan.DALROTO.Objects.Device.Message.FormatType.Request];

						int _data_length = _format.RxFormat.Length;

						if (_format.RxContents != null)
						{
							_data_length -= _format.RxContents.Count;
							foreach (var _content in _format.RxContents)
							{
								string _value = "";
								for (int i = 0; i < _content.Length; i++)
								{
									_value += string.Format("{0:X2}", _ReceivedData[_content.Index.Value + i]);
								}

								_data_length += _content.Length.Value;
							}
						}
						_ReceivedData = _ReceivedData.Skip(_data_length).ToArray();
					}

					List<string> _format_names = new List<string>();

					_format_names.Add("Discovery Packet");
					_format_names.Add("UDP Packet 0x5a6 8");
					_format_names.Add("UDP Packet 0x5a6 11");
					_format_names.Add("Get Talker Stream Information");
					_format_names.Add("Get Listener Stream Information");

					// The buffer is passed by ref so that GetValidFormats can replace it with what
					// remains after parsing.
					var _received_packets = protocol.GetValidFormats(ref _ReceivedData, _format_names);

					foreach (var _received_format in _received_packets)
					{
						// Only formats without subformats are compared with sent packets. The
						// first byte-identical match is removed and the packet is skipped as this
						// manager's own echo.
						if (_received_format.SubFormats.Count == 0)
						{
							bool _is_sent = false;
							lock (SentPackets)
							for (int i = 0; i < SentPackets.Count; i++)
							{
								Protocol_AVB.Format _sent_format = SentPackets[i];

								if (_received_format.ToByteArray.SequenceEqual(_sent_format.ToByteArray))
								{
									_is_sent = true;
									SentPackets.RemoveAt(i);
									break;
								}
							}
							if (_is_sent)
							{
								continue;
							}
						}


						if (_received_format.Name == "Discovery Packet")
						{
							#region Process Discovery Packet
							// Fields are read from fixed content positions of the Discovery Packet
							// format: mode from Contents[3] byte 1, IP from Contents[7] joined
							// with dots, and MAC from Contents[4] with no separator.
							Int32 _mode = _received_format.Contents[3].Values[1];
							string _ip = _received_format.Contents[7].GetStringValue(".", 10);

							string _mac = _received_format.Contents[4].GetStringValue("", 16);

							Int32 _checksum = _received_format.Contents[17].Values[0];
							Int32 _name_length = _received_format.Contents[19].Values[0];
							string _name = "";
							// The stated length counts one byte that is left out, and reading
							// stops at the available values. A length of 6 with 10 values yields
							// the first 5 characters.
							for (int i = 0; i < _name_length - 1 && i < _received_format.Contents[20].Values.Length; i++)
							{
								char ch = (char)_received_format.Contents[20].Values[i];
								_name += ch;
							}

							Int32 _version_length = _received_format.Contents[21].Values[0];
							string _version = "";
							for (int i = 0; i < _version_length - 1 && i < _received_format.Contents[22].Values.Length; i++)
							{
								char ch = (char)_received_format.Contents[22].Values[i];
								_version += ch;
							}

							// A known AVB device is refreshed. An unknown MAC only gets a generic
							// Objects.Device, and only if the generic registry lacks it too.
							RegistryObject _existing_mac = SystemRegistry.Instance[typeof(Device)][_mac];

							if (_existing_mac == null)
							{

								if (SystemRegistry.Instance[typeof(ObveVan.DALROTO.Objects.Device)][_mac] == null)
								{
									new ObveVan.DALROTO.Objects.Device(_ip, _mac, 0);
								}
							}
							else
							{
								// Resetting Age to 0 pairs with the +100 per cycle below, so Age
								// roughly counts milliseconds since the last discovery.
								_existing_mac.ObservableProperties["Age"].Value = 0;
								_existing_mac.ObservableProperties["Name"].Value = _name;

								// Mode 0x40 marks a listener, 0x80 a talker and 0xc0 both. These
								// flags are only ever set here, never cleared.
								if (_mode == 0x40 || _mode == 0xc0)
									_existing_mac.ObservableProperties["IsListener"].Value = true;
								if (_mode == 0x80 || _mode == 0xc0)
									_existing_mac.ObservableProperties["IsTalker"].Value = true;
							}
							#endregion
						}


						if (_received_format.Name == "Get Talker Stream Information")
						{
							foreach (var _subformat in _received_format.SubFormats)
							{
								// The stream MAC joins Contents[0] and Contents[1], and its first
								// 12 characters are the source device's registry key. The stream
								// is related to the source and destination devices only when they
								// are registered.
								string _stream_mac = _subformat.Contents[0].GetStringValue("", 16) + _subformat.Contents[1].GetStringValue("", 16);
								string _target_mac = _stream_mac.Substring(0, 12);
								string _dest_mac = _subformat.Contents[2].GetStringValue("", 16) + _subformat.Contents[3].GetStringValue("", 16);

								TalkerStream _ts = new TalkerStream(_stream_mac);
								if (SystemRegistry.Instance[typeof(Device)][_target_mac] != null)
								{
									_ts.RelateObject(SystemRegistry.Instance[typeof(Device)][_target_mac]);
								}

								if (SystemRegistry.Instance[typeof(Device)][_dest_mac] != null)
								{
									_ts.RelateObject(SystemRegistry.Instance[typeof(Device)][_dest_mac]);
								}

								// The pair count is read big-endian from Values[1] onward,
								// skipping Values[0]. For example, {x, 0x00, 0x03} gives 3.
								Int32 _channel_pairs = _subformat.Contents[5].Values[1];
								for (int i = 2; i < _subformat.Contents[5].Values.Length; i++)
								{
									_channel_pairs = ((_channel_pairs << 8) | _subformat.Contents[5].Values[i]);
								}

								// Each pair takes two bytes (channel, protocol), four bytes per
								// content starting at Contents[6]. With 3 pairs, i=0 reads
								// Contents[6][0..1], i=2 reads Contents[6][2..3] and i=4 reads
								// Contents[7][0..1]. The loop stops early when contents or values
								// run out.
								for (int i = 0; i < _channel_pairs * 2 && 6 + i / 4 < _subformat.Contents.Count() && i % 4 + 1 < _subformat.Contents[6 + i / 4].Values.Length; i += 2)
								{
									Int32 _channel = _subformat.Contents[6 + i / 4].Values[i % 4];
									Int32 _channel_protocol = _subformat.Contents[6 + i / 4].Values[i % 4 + 1];

									ChannelPair _cp = new ChannelPair(_stream_mac, _channel, _channel_protocol);
									_ts.RelateObject(_cp);
								}
							}
						}

						if (_received_format.Name == "Get Listener Stream Information")
						{
							// Uses the same layout and parsing as the talker case, but builds
							// ListenerStream objects.
							foreach (var _subformat in _received_format.SubFormats)
							{
								string _stream_mac = _subformat.Contents[0].GetStringValue("", 16) + _subformat.Contents[1].GetStringValue("", 16);
								string _target_mac = _stream_mac.Substring(0, 12);
								string _dest_mac = _subformat.Contents[2].GetStringValue("", 16) + _subformat.Contents[3].GetStringValue("", 16);

								ListenerStream _ls = new ListenerStream(_stream_mac);
								if (SystemRegistry.Instance[typeof(Device)][_target_mac] != null)
								{
									_ls.RelateObject(SystemRegistry.Instance[typeof(Device)][_target_mac]);
								}

								if (SystemRegistry.Instance[typeof(Device)][_dest_mac] != null)
								{
									_ls.RelateObject(SystemRegistry.Instance[typeof(Device)][_dest_mac]);
								}

								Int32 _channel_pairs = _subformat.Contents[5].Values[1];
								for (int i = 2; i < _subformat.Contents[5].Values.Length; i++)
								{
									_channel_pairs = ((_channel_pairs << 8) | _subformat.Contents[5].Values[i]);
								}

								for (int i = 0; i < _channel_pairs * 2 && 6 + i / 4 < _subformat.Contents.Count() && i % 4 + 1 < _subformat.Contents[6 + i / 4].Values.Length; i += 2)
								{
									Int32 _channel = _subformat.Contents[6 + i / 4].Values[i % 4];
									Int32 _channel_protocol = _subformat.Contents[6 + i / 4].Values[i % 4 + 1];

									ChannelPair _cp = new ChannelPair(_stream_mac, _channel, _channel_protocol);
									_ls.RelateObject(_cp);
								}
							}
						}

						if (_received_format.Name == "New Module Connected")
						{
							// The IP comes from Contents[10] and the MAC from Contents[6] joined
							// with Contents[7].
							string _new_ip = _received_format.Contents[10].GetStringValue(".", 10);
							string _new_mac = _received_format.Contents[6].GetStringValue("", 16) + _received_format.Contents[7].GetStringValue("", 16);

							new ObveVan.DALROTO.Objects.Device(_new_ip, _new_mac, 0);
						}
					}
				}

				System.Threading.Thread.Sleep(100);

				// Every registered AVB device ages by the 100 ms just slept, including ones
				// refreshed this cycle.
				foreach (RegistryObject _registry_object in SystemRegistry.Instance[typeof(Device)])
				{
					int _age = (int)_registry_object.ObservableProperties["Age"].Value + 100;
					_registry_object.ObservableProperties["Age"].Value = _age;
				}

			}
		}
		#endregion

		#region Dynamic Square Protocol
		/// <summary>
		/// Never returns. Every 100 ms it opens each device's TCP connection to port 2010 if
		/// needed, polls output meters for devices named "ELine" and input meters for all others,
		/// holding the lock on this for each exchange.
		/// </summary>
		public void SendDSPCommands()
		{
			while (true)
			{
				for (int i = 0; i < SystemRegistry.Instance[typeof(Device)].Count; i++)
				{
					Device _device = SystemRegistry.Instance[typeof(Device)][i].Data as Device;

					if (!_device.TCPClient.Connected) _device.TCPClient.Connect(_device.IP, 2010);
					if (_device.Name != "ELine")
						lock (this)
						{
							UpdateInputMeters(_device);
						}

					if (_device.Name == "ELine")
						lock (this)
						{
							UpdateOutputMeters(_device);
						}


				}


				System.Threading.Thread.Sleep(100);

			}
		}

		/// <summary>
		/// Performs three request/reply exchanges. Each one spins until data is available, reads
		/// whatever is available and pauses 200 ms. Only the third reply is decoded.
		/// </summary>
		public void UpdateInputMeters(Device _device)
		{
			byte[] _meter_on = { 0xde, 0xad, 0xbe, 0xef, 0x00, 0x00, 0x06, 0x71, 0x08, 0x13, 0x81, 0x26, 0x00, 0x80, 0x00, 0x00, 0x42 };
			byte _checksum = 0x00;
			for (int i = 0; i < 8; i++)
			{
				_checksum += _meter_on[i];
			}

			byte[] _received_data = null;
			byte[] _request_data = null;

			_device.TCPClient.GetStream().Write(_meter_on, 0, _meter_on.Length);

			while (!_device.TCPClient.GetStream().DataAvailable)
			{

			}

			_received_data = new byte[_device.TCPClient.Available];
			_device.TCPClient.GetStream().Read(_received_data, 0, _received_data.Length);

			System.Threading.Thread.Sleep(200);

			byte[] _meter_2_on = { 0xde, 0xad, 0xbe, 0xef, 0x00, 0x00, 0x06, 0x71, 0x08, 0x13, 0x81, 0x27, 0x00, 0x00, 0x00, 0x00, 0xc3 };

			_checksum = 0x00;
			for (int i = 0; i < 8; i++)
			{
				_checksum += _meter_2_on[i];
			}

			_device.TCPClient.GetStream().Write(_meter_2_on, 0, _meter_2_on.Length);

			while (!_device.TCPClient.GetStream().DataAvailable)
			{

			}

			_received_data = new byte[_device.TCPClient.Available];
			_device.TCPClient.GetStream().Read(_received_data, 0, _received_data.Length);

			System.Threading.Thread.Sleep(200);

			_request_data = new byte[] { 0xde, 0xad, 0xbe, 0xef, 0x00, 0x02, 0x06, 0x71, 0x02, (byte)0x28, 0x2a };
			_device.TCPClient.GetStream().Write(_request_data, 0, _request_data.Length);

			while (!_device.TCPClient.GetStream().DataAvailable)
			{

			}

			_received_data = new byte[_device.TCPClient.Available];
			_device.TCPClient.GetStream().Read(_received_data, 0, _received_data.Length);

			int _level_bytes = 0;

			// The first level is the 24-bit big-endian value in bytes Length-6 to Length-4 of the
			// reply. The second, below, uses the last three bytes.
			for (int i = 0; i < 3; i++)
			{
				_level_bytes += _received_data[_received_data.Length - 4 - i] << (8 * i);
			}

			double _level_raw = Convert_5_19(_level_bytes);
			// The floor Convert_5_19(1) = 2^-19 keeps a zero level from giving -infinity; it maps
			// to about -114.39 dB, stored as (int) -114 + 20 = -94. A raw value of 0x080000 equals
			// 1.0, which is 0 dB and is stored as 20.
			double _level_db = 20 * Math.Log10(Math.Max(_level_raw, Convert_5_19(1)));

			_device.RegistryObject.ObservableProperties["InputMeter1"].Value = (int)_level_db + 20;


			_level_bytes = 0;

			for (int i = 0; i < 3; i++)
			{
				_level_bytes += _received_data[_received_data.Length - 1 - i] << (8 * i);
			}

			_level_raw = Convert_5_19(_level_bytes);
			_level_db = 20 * Math.Log10(Math.Max(_level_raw, Convert_5_19(1)));

			_device.RegistryObject.ObservableProperties["InputMeter2"].Value = (int)_level_db + 20;
		}

		/// <summary>
		/// Follows the same exchange and decoding as UpdateInputMeters, with different setup
		/// requests, and writes OutputMeter1 and OutputMeter2.
		/// </summary>
		public void UpdateOutputMeters(Device _device)
		{
			byte[] _meter_on = { 0xde, 0xad, 0xbe, 0xef, 0x00, 0x00, 0x06, 0x71, 0x08, 0x13, 0x81, 0x26, 0x00, 0x00, 0x00, 0x00, 0xc2 };
			byte _checksum = 0x00;
			for (int i = 0; i < 8; i++)
			{
				_checksum += _meter_on[i];
			}

			byte[] _received_data = null;
			byte[] _request_data = null;

			_device.TCPClient.GetStream().Write(_meter_on, 0, _meter_on.Length);

			while (!_device.TCPClient.GetStream().DataAvailable)
			{

			}

			_received_data = new byte[_device.TCPClient.Available];
			_device.TCPClient.GetStream().Read(_received_data, 0, _received_data.Length);

			System.Threading.Thread.Sleep(200);

			byte[] _meter_2_on = { 0xde, 0xad, 0xbe, 0xef, 0x00, 0x00, 0x06, 0x71, 0x08, 0x13, 0x81, 0x27, 0x00, 0x80, 0x00, 0x00, 0x43 };

			_checksum = 0x00;
			for (int i = 0; i < 8; i++)
			{
				_checksum += _meter_2_on[i];
			}

			_device.TCPClient.GetStream().Write(_meter_2_on, 0, _meter_2_on.Length);

			while (!_device.TCPClient.GetStream().DataAvailable)
			{

			}

			_received_data = new byte[_device.TCPClient.Available];
			_device.TCPClient.GetStream().Read(_received_data, 0, _received_data.Length);

			System.Threading.Thread.Sleep(200);

			_request_data = new byte[] { 0xde, 0xad, 0xbe, 0xef, 0x00, 0x02, 0x06, 0x71, 0x02, (byte)0x28, 0x2a };

			_device.TCPClient.GetStream().Write(_request_data, 0, _request_data.Length);

			while (!_device.TCPClient.GetStream().DataAvailable)
			{

			}

			_received_data = new byte[_device.TCPClient.Available];
			_device.TCPClient.GetStream().Read(_received_data, 0, _received_data.Length);

			int _level_bytes = 0;

			for (int i = 0; i < 3; i++)
			{
				_level_bytes += _received_data[_received_data.Length - 4 - i] << (8 * i);
			}

			double _level_raw = Convert_5_19(_level_bytes);

			double _level_db = 20 * Math.Log10(Math.Max(_level_raw, Convert_5_19(1)));

			_device.RegistryObject.ObservableProperties["OutputMeter1"].Value = (int)_level_db + 20;


			_level_bytes = 0;

			for (int i = 0; i < 3; i++)
			{
				_level_bytes += _received_data[_received_data.Length - 1 - i] << (8 * i);
			}

			_level_raw = Convert_5_19(_level_bytes);
			_level_db = 20 * Math.Log10(Math.Max(_level_raw, Convert_5_19(1)));

			_device.RegistryObject.ObservableProperties["OutputMeter2"].Value = (int)_level_db + 20;
		}

		/// <summary>
		/// Reads bits 23 down to 0 as unsigned fixed point with 5 integer and 19 fraction bits. Bit
		/// 23 weighs 16 and bit 0 weighs 2^-19. Bits above 23 are ignored, and 0x0C0000 gives 1.5.
		/// </summary>
		private double Convert_5_19(int _value)
		{
			double _converted_value = (0.0);
			double _check_value = (32.0);

			for (int i = 0; i < 24; i++)
			{
				_check_value /= 2;

				int _check_bit = 1;

				_check_bit <<= (23 - i);

				if ((_value & _check_bit) > 0)
				{
					_converted_value += _check_value;
				}
			}

			return _converted_value;

		}
		#endregion

		#region Send Commands
		/// <summary>
		/// Never returns. Once a second it queries talker then listener stream information for all
		/// devices, holding the lock on this for the pair.
		/// </summary>
		public void SendCommands()
		{
			while (true)
			{
				lock (this)
				{
					SendCommand_GetTalkerStreamInformation();
					SendCommand_GetListenerStreamInformation();
				}

				System.Threading.Thread.Sleep(1000);
			}
		}

		/// <summary>
		/// Builds one format per device: Contents[0] is a single zero byte, [3] and [4] split the
		/// device MAC 4+2, [5] and [6] are zeroed, and [7] holds the local interface's MAC.
		/// _is_sent stays unchanged when no device is registered.
		/// </summary>
		public void SendCommand_GetModuleInformation(ref bool _is_sent)
		{

			for (int i = 0; i < SystemRegistry.Instance[typeof(Device)].Count; i++)
			{
				Device _device = SystemRegistry.Instance[typeof(Device)][i].Data as Device;

				Protocol_AVB.Format _get_module_info = protocol.GetSendFormat("Get Module Information");

				_get_module_info.Contents[0].Values = new byte[1];


				// ToUpper is needed because .NET Framework's PhysicalAddress.Parse accepts only
				// uppercase hex digits.
				byte[] _mac_bytes = PhysicalAddress.Parse(_device.MAC.ToUpper()).GetAddressBytes();

				_get_module_info.Contents[3].Values = new byte[] { _mac_bytes[0], _mac_bytes[1], _mac_bytes[2], _mac_bytes[3] };
				_get_module_info.Contents[4].Values = new byte[] { _mac_bytes[4], _mac_bytes[5] };
				_get_module_info.Contents[5].Values = new byte[2];
				_get_module_info.Contents[6].Values = new byte[4];

				PhysicalAddress _new_mac = _NetworkInterface.GetPhysicalAddress();

				_get_module_info.Contents[7].Values = _new_mac.GetAddressBytes();

				var _get_ethernet_message = new byte[_get_module_info.Length];
				_get_module_info.ToByteArray.CopyTo(_get_ethernet_message, 0);

				lock (SentPackets) SentPackets.Add(_get_module_info);

				_is_sent = true;
			}
		}

		/// <summary>
		/// Fills the same fields as SendCommand_GetModuleInformation but uses the Get Module
		/// Hostname format and has no sent flag.
		/// </summary>
		public void SendCommand_GetModuleHostname()
		{

			for (int i = 0; i < SystemRegistry.Instance[typeof(Device)].Count; i++)
			{
				Device _device = SystemRegistry.Instance[typeof(Device)][i].Data as Device;

				Protocol_AVB.Format _get_module_info = protocol.GetSendFormat("Get Module Hostname");

				_get_module_info.Contents[0].Values = new byte[1];


				byte[] _mac_bytes = PhysicalAddress.Parse(_device.MAC.ToUpper()).GetAddressBytes();

				_get_module_info.Contents[3].Values = new byte[] { _mac_bytes[0], _mac_bytes[1], _mac_bytes[2], _mac_bytes[3] };
				_get_module_info.Contents[4].Values = new byte[] { _mac_bytes[4], _mac_bytes[5] };
				_get_module_info.Contents[5].Values = new byte[2];
				_get_module_info.Contents[6].Values = new byte[4];

				PhysicalAddress _new_mac = _NetworkInterface.GetPhysicalAddress();

				_get_module_info.Contents[7].Values = _new_mac.GetAddressBytes();

				var _get_ethernet_message = new byte[_get_module_info.Length];
				_get_module_info.ToByteArray.CopyTo(_get_ethernet_message, 0);

				lock (SentPackets) SentPackets.Add(_get_module_info);
			}
		}

		/// <summary>
		/// Skips devices not flagged as talkers, which ReceivePackets sets from discovery mode. It
		/// uses the same field layout as the module commands.
		/// </summary>
		public void SendCommand_GetTalkerStreamInformation()
		{

			for (int i = 0; i < SystemRegistry.Instance[typeof(Device)].Count; i++)
			{
				Device _device = SystemRegistry.Instance[typeof(Device)][i].Data as Device;

				if (_device.IsTalker == false)
				{
					continue;
				}

				Protocol_AVB.Format _get_talker_stream_info = protocol.GetSendFormat("Get Talker Stream Information");

				_get_talker_stream_info.Contents[0].Values = new byte[1];


				byte[] _mac_bytes = PhysicalAddress.Parse(_device.MAC.ToUpper()).GetAddressBytes();

				_get_talker_stream_info.Contents[3].Values = new byte[] { _mac_bytes[0], _mac_bytes[1], _mac_bytes[2], _mac_bytes[3] };
				_get_talker_stream_info.Contents[4].Values = new byte[] { _mac_bytes[4], _mac_bytes[5] };
				_get_talker_stream_info.Contents[5].Values = new byte[2];
				_get_talker_stream_info.Contents[6].Values = new byte[4];

				PhysicalAddress _new_mac = _NetworkInterface.GetPhysicalAddress();

				_get_talker_stream_info.Contents[7].Values = _new_mac.GetAddressBytes();

				var _get_ethernet_message = new byte[_get_talker_stream_info.Length];
				_get_talker_stream_info.ToByteArray.CopyTo(_get_ethernet_message, 0);

				// Recording before sending means an echo cannot arrive before its record exists in
				// SentPackets.
				lock (SentPackets) SentPackets.Add(_get_talker_stream_info);

				_UdpClient.Send(_get_ethernet_message, _get_ethernet_message.Length, _MulticastIPEndPoint);
			}
		}

		/// <summary>
		/// Mirrors SendCommand_GetTalkerStreamInformation for devices flagged as listeners.
		/// </summary>
		public void SendCommand_GetListenerStreamInformation()
		{

			for (int i = 0; i < SystemRegistry.Instance[typeof(Device)].Count; i++)
			{
				Device _device = SystemRegistry.Instance[typeof(Device)][i].Data as Device;

				if (_device.IsListener == false)
				{
					continue;
				}

				Protocol_AVB.Format _get_listener_stream_info = protocol.GetSendFormat("Get Listener Stream Information");

				_get_listener_stream_info.Contents[0].Values = new byte[1];


				byte[] _mac_bytes = PhysicalAddress.Parse(_device.MAC.ToUpper()).GetAddressBytes();

				_get_listener_stream_info.Contents[3].Values = new byte[] { _mac_bytes[0], _mac_bytes[1], _mac_bytes[2], _mac_bytes[3] };
				_get_listener_stream_info.Contents[4].Values = new byte[] { _mac_bytes[4], _mac_bytes[5] };
				_get_listener_stream_info.Contents[5].Values = new byte[2];
				_get_listener_stream_info.Contents[6].Values = new byte[4];

				PhysicalAddress _new_mac = _NetworkInterface.GetPhysicalAddress();

				_get_listener_stream_info.Contents[7].Values = _new_mac.GetAddressBytes();

				var _get_ethernet_message = new byte[_get_listener_stream_info.Length];
				_get_listener_stream_info.ToByteArray.CopyTo(_get_ethernet_message, 0);

				lock (SentPackets) SentPackets.Add(_get_listener_stream_info);

				_UdpClient.Send(_get_ethernet_message, _get_ethernet_message.Length, _MulticastIPEndPoint);
			}
		}

		/// <summary>
		/// Builds a single format, not one per device: Contents[3] is four zero bytes and [4] holds
		/// the local interface's MAC.
		/// </summary>
		public void SendCommand_GetEthernetStatus()
		{
			Protocol_AVB.Format _get_ethernet_packet = protocol.GetSendFormat("Get Ethernet Status");

			_get_ethernet_packet.Contents[0].Values = new byte[1];

			_get_ethernet_packet.Contents[3].Values = new byte[4];

			PhysicalAddress _new_mac = _NetworkInterface.GetPhysicalAddress();

			_get_ethernet_packet.Contents[4].Values = _new_mac.GetAddressBytes();

			var _get_ethernet_bytes = new byte[_get_ethernet_packet.Length];
			_get_ethernet_packet.ToByteArray.CopyTo(_get_ethernet_bytes, 0);

			lock (SentPackets) SentPackets.Add(_get_ethernet_packet);
		}
		#endregion
	}
}

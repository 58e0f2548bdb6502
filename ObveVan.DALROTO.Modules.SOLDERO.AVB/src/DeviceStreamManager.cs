/*
 * Converts between a device's packed binary stream records and the registry's stream, channel and
 * attribute objects, and sends the device messages that create, remove and route streams.
 * SetStreamAttributes unpacks a talker or listener stream-information block into per-stream
 * attributes and links the matching stream and channel objects. SetNewStreamInformationAttribute
 * does the reverse: it packs the "New Stream" attributes into one block and sets its message
 * length. CreateStream, AddTalkerStream and AddListenerStream fill those attributes before packing
 * and sending, and the two Add methods then block until reply attributes are filled. RouteChannels
 * runs these for every device in the "In" group and then pushes matrix settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Modules.SOLDERO.AVB
{
	public class DeviceStreamManager : ObveVan.DALROTO.Objects.Device.StreamManager
	{

		/// <summary>
		/// Returns the first Device related to the managed device, or null when that related
		/// object's data is not a Device.
		/// </summary>
		public Device AVB_Device
		{
			get
			{
				return Device.GetRelatedObject(typeof(Device), 0).Data as Device;
			}
		}

		/// <summary>
		/// Created once with the manager; the code here only hands it out by reference and never
		/// replaces it.
		/// </summary>
		private Device.StreamInformation _TalkerStreamInformation
			= new Device.StreamInformation();

		public Device.StreamInformation TalkerStreamInformation
		{
			get
			{
				return _TalkerStreamInformation;
			}
		}

		private Device.StreamInformation _ListenerStreamInformation
			= new Device.StreamInformation();

		public Device.StreamInformation ListenerStreamInformation
		{
			get
			{
				return _ListenerStreamInformation;
			}
		}

		public DeviceStreamManager()
			: base()
		{

		}

		/// <summary>
		/// A name starting with "Talker" selects the Output attributes and OutputStream objects,
		/// and any other name selects the Input ones. The block holds the capacity in bytes 0-1 and
		/// the stream count in bytes 2-3, followed by one record per stream from byte 4.
		/// </summary>
		public void SetStreamAttributes(string _stream_information_attribute_name)
		{
			byte[] _input_device_stream_information = Device.Attributes[_stream_information_attribute_name].ValueBytes;

			byte[] _stream_capacity = ObveVan.DALROTO.Objects.Device.Message.Format.Content.GetValue(_input_device_stream_information, 0, 2);

			string _attribute_name = "";

			if (_stream_information_attribute_name.StartsWith("Talker"))
			{
				_attribute_name = "Output Stream Capacity";
			}
			else
			{
				_attribute_name = "Input Stream Capacity";
			}
			Device.Attributes[_attribute_name].ValueBytes = _stream_capacity;

			// The variable now holds the two-byte stream count, which also sets the upper bound of
			// the loop below.
			_stream_capacity = ObveVan.DALROTO.Objects.Device.Message.Format.Content.GetValue(_input_device_stream_information, 2, 2);
			if (_stream_information_attribute_name.StartsWith("Talker"))
			{
				_attribute_name = "Output Stream Count";
			}
			else
			{
				_attribute_name = "Input Stream Count";
			}
			Device.Attributes[_attribute_name].ValueBytes = _stream_capacity;

			// _stream_offset is where the current record starts, counted from byte 4. Each record
			// has the id at +0 (8 bytes), the MAC at +8 (6 bytes), a 3-byte channel pair count at
			// +17 and two-byte channel pairs from +20.
			int _stream_offset = 0;
			int _stream_count = ObveVan.DALROTO.Objects.Device.Message.Format.Content.AsInt(_stream_capacity);

			for (int i = 1; i <= _stream_count; i++)
			{
				Device.Attributes["Stream." + i + ".Id"].ValueBytes =
					ObveVan.DALROTO.Objects.Device.Message.Format.Content.GetValue(_input_device_stream_information, 4 + _stream_offset, 8);

				Device.Attributes["Stream." + i + ".MAC"].ValueBytes =
					ObveVan.DALROTO.Objects.Device.Message.Format.Content.GetValue(_input_device_stream_information, 12 + _stream_offset, 6);

				// The peer is found by the record's MAC. If it is not registered, the whole method
				// returns, so this record and every later one go unprocessed; the Id and MAC
				// attributes already written for this record stay set.
				RegistryObject _peer_device_object = SystemRegistry.Instance[typeof(ObveVan.DALROTO.Objects.Device)][Device.Attributes["Stream." + i + ".MAC"].Value];

				ObveVan.DALROTO.Objects.Device _peer_device = null;
				if (_peer_device_object == null)
					return;
				_peer_device = _peer_device_object.Data as ObveVan.DALROTO.Objects.Device;

				// The same variable is reused, now holding this record's channel pair count.
				_stream_capacity = ObveVan.DALROTO.Objects.Device.Message.Format.Content.GetValue(_input_device_stream_information, 21 + _stream_offset, 3);
				Device.Attributes["Stream." + i + ".Channel Pair Count"].ValueBytes = _stream_capacity;

				Stream _stream = null;
				ObveVan.DALROTO.Objects.Device _talker_device = null;
				ObveVan.DALROTO.Objects.Device _listener_device = null;

				// A registry stream with this id is reused and related to the device; otherwise a
				// new stream named "Stream.i" is created. For talker data this device is the
				// talker and the peer is the listener; for listener data the roles swap.
				if (_stream_information_attribute_name.StartsWith("Talker"))
				{
					RegistryObject _output_stream_object = SystemRegistry.Instance[typeof(OutputStream)][Device.Attributes["Stream." + i + ".Id"].Value];

					if (_output_stream_object == null)
					{
						_stream = new OutputStream(Device, Device.Attributes["Stream." + i + ".Id"].Value, "Stream." + i);
					}
					else
					{
						Device.RelateObject(_output_stream_object);
						_stream = _output_stream_object.Data as OutputStream;
					}

					_talker_device = Device;
					_listener_device = _peer_device;
				}
				else
				{

					RegistryObject _input_stream_object = SystemRegistry.Instance[typeof(InputStream)][Device.Attributes["Stream." + i + ".Id"].Value];

					if (_input_stream_object == null)
					{
						_stream = new InputStream(Device, Device.Attributes["Stream." + i + ".Id"].Value, "Stream." + i);
					}
					else
					{

						Device.RelateObject(_input_stream_object);
						_stream = _input_stream_object.Data as InputStream;
					}

					_talker_device = _peer_device;
					_listener_device = Device;
				}

				int _channel_pair_offset = 0;
				int _channel_pair_count = ObveVan.DALROTO.Objects.Device.Message.Format.Content.AsInt(_stream_capacity);

				// Each pair is one talker byte and one listener byte. Their attribute values are
				// parsed back as base-16 to find the output channel on the talker device and the
				// input channel on the listener device. A missing channel on either side returns
				// from the whole method.
				for (int j = 0; j < _channel_pair_count; j++)
				{

					Device.Attributes["Stream." + i + ".Channel Pair." + j + ".Talker"].ValueBytes
						= ObveVan.DALROTO.Objects.Device.Message.Format.Content.GetValue(_input_device_stream_information, 24 + _stream_offset + _channel_pair_offset, 1);

					Device.Attributes["Stream." + i + ".Channel Pair." + j + ".Listener"].ValueBytes
						= ObveVan.DALROTO.Objects.Device.Message.Format.Content.GetValue(_input_device_stream_information, 25 + _stream_offset + _channel_pair_offset, 1);

					_channel_pair_offset += 2;

					byte _talker_id = System.Convert.ToByte(Device.Attributes["Stream." + i + ".Channel Pair." + j + ".Talker"].Value, 16);
					RegistryObject _talker_audio_channel_object = _talker_device.RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device.OutputChannel)][_talker_id];

					if (_talker_audio_channel_object == null)
						return;

					byte _listener_id = System.Convert.ToByte(Device.Attributes["Stream." + i + ".Channel Pair." + j + ".Listener"].Value, 16);
					RegistryObject _listener_audio_channel_object = _listener_device.RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device.InputChannel)][_listener_id];

					if (_listener_audio_channel_object == null)
						return;

					// Links the two channels, then adds the device-side channel attribute and
					// channel object to the stream: the output channel for talker data, the input
					// channel for listener data.
					_talker_audio_channel_object.RelateObject(_listener_audio_channel_object);

					if (_stream_information_attribute_name.StartsWith("Talker"))
					{
						_stream.RelateObject(_talker_device.Attributes["Channels.Out." + _talker_id]);
						_stream.RelateObject(_talker_audio_channel_object);
					}
					else
					{
						_stream.RelateObject(_listener_device.Attributes["Channels.In." + _listener_id]);
						_stream.RelateObject(_listener_audio_channel_object);
					}

				}

				// Skips the 20-byte header and the pair bytes, with the pairs padded to a multiple
				// of 4. Example: 3 pairs take 6 bytes, so 20 + 6 = 26, and 6 % 4 = 2 adds 2 more
				// for 28; the next record's id is then read at byte 4 + 28 = 32.
				_stream_offset += 20 + _channel_pair_offset;

				if (_channel_pair_offset % 4 > 0)
				{
					_stream_offset += 4 - (_channel_pair_offset % 4);
				}

			}
		}

		/// <summary>
		/// Packs, in order, MAC 1 and MAC 2 (each followed by two zero bytes), the current
		/// Stream.1.Id when set, the pair count, then each talker/listener pair. All these
		/// attributes must be filled before the call, as CreateStream and both Add methods do.
		/// </summary>
		public void SetNewStreamInformationAttribute()
		{
			List<byte> _new_input_stream_information = new List<byte>();

			_new_input_stream_information.AddRange(Device.Attributes["New Stream.MAC 1"].ValueBytes);
			_new_input_stream_information.Add((byte)0);
			_new_input_stream_information.Add((byte)0);

			_new_input_stream_information.AddRange(Device.Attributes["New Stream.MAC 2"].ValueBytes);
			_new_input_stream_information.Add((byte)0);
			_new_input_stream_information.Add((byte)0);

			if (Device.Attributes["Stream.1.Id"].Value != null)
			{
				_new_input_stream_information.AddRange(Device.Attributes["Stream.1.Id"].ValueBytes);
			}

			_new_input_stream_information.AddRange(Device.Attributes["New Stream.Channel Pair Count"].ValueBytes);

			int _stream_offset = 0;
			int _channel_pair_count = ObveVan.DALROTO.Objects.Device.Message.Format.Content.AsInt(Device.Attributes["New Stream.Channel Pair Count"].ValueBytes);

			for (int channel_pair_loop = 0; channel_pair_loop < _channel_pair_count; channel_pair_loop++)
			{

				_new_input_stream_information.AddRange(Device.Attributes["New Stream.Channel Pair." + channel_pair_loop + ".Talker"].ValueBytes);
				_new_input_stream_information.AddRange(Device.Attributes["New Stream.Channel Pair." + channel_pair_loop + ".Listener"].ValueBytes);
				_stream_offset += 2;
			}

			// Pads the pair bytes to a multiple of 4. Three pairs give 6 bytes and get 2 zero
			// bytes; zero pairs add nothing.
			if (_stream_offset % 4 > 0)
			{
				byte[] _blank_value = new byte[4 - (_stream_offset % 4)];

				_new_input_stream_information.AddRange(_blank_value);
			}

			Device.Attributes["New Stream Information"].ValueBytes = _new_input_stream_information.ToArray();
			// The length is the block size in 4-byte words plus 2, written as four hex digits. A
			// 32-byte block gives 32 / 4 + 2 = 10, written "000A"; integer division drops any
			// remainder.
			Device.Attributes["New Message Length"].Value = string.Format("{0:X4}", _new_input_stream_information.Count / 4 + 2);
		}

		/// <summary>
		/// Sets up a fixed one-pair stream from this device to the given device, talker channel 01
		/// to listener channel 00, and sends it without waiting for a reply. The message length
		/// attribute is set to 0008 whatever the block size.
		/// </summary>
		public override void CreateStream(ObveVan.DALROTO.Objects.Device _input_device)
		{

			Device.Attributes["AVB.Create AVB Stream (two sided).Message Length"].Value = "0008";

			Device.Attributes["New Stream.MAC"].Value = _input_device.MAC;
			Device.Attributes["New Stream.MAC 1"].Value = Device.MAC;
			Device.Attributes["New Stream.MAC 2"].Value = _input_device.MAC;
			Device.Attributes["New Stream.Channel Pair Count"].Value = "00000001";
			Device.Attributes["New Stream.Channel Pair.0.Talker"].Value = "01";
			Device.Attributes["New Stream.Channel Pair.0.Listener"].Value = "00";

			SetNewStreamInformationAttribute();

			Device.SendMessage("AVB.Create AVB Stream (two sided)", ObveVan.DALROTO.Objects.Device.Message.FormatType.Hex);

		}

		/// <summary>
		/// Builds a stream with this device as MAC 1 and the given listener as MAC 2. A pair is
		/// added for every output channel of this device that is already related to an input
		/// channel of the listener, so pair numbers follow the order of both channel collections.
		/// </summary>
		public void AddTalkerStream(ObveVan.DALROTO.Objects.Device _listener_device)
		{

			Device.Attributes["New Stream.MAC 1"].Value = Device.MAC;
			Device.Attributes["New Stream.MAC 2"].Value = _listener_device.MAC;

			int _channel_pair_count = 0;
			foreach (RegistryObject _talker_channel_object in Device.RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device.OutputChannel)])
			{
				ObveVan.DALROTO.Objects.Device.OutputChannel _talker_channel = _talker_channel_object.Data as ObveVan.DALROTO.Objects.Device.OutputChannel;

				foreach (RegistryObject _listener_channel_object in _listener_device.RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device.InputChannel)])
				{
					if (_talker_channel_object.RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device.InputChannel)][_listener_channel_object.Id] != null)
					{
						// Both indexes are written as two hex digits, matching the one-byte pair
						// fields that SetStreamAttributes reads back.
						Device.Attributes["New Stream.Channel Pair." + _channel_pair_count + ".Talker"].Value = string.Format("{0:X2}", _talker_channel.Index);
						Device.Attributes["New Stream.Channel Pair." + _channel_pair_count + ".Listener"].Value = string.Format("{0:X2}", _listener_channel_object.GetObservableValue("Index"));
						_channel_pair_count++;
					}
				}
			}

			Device.Attributes["New Stream.Channel Pair Count"].Value = string.Format("{0:X8}", _channel_pair_count);

			SetNewStreamInformationAttribute();

			// Each reply attribute is cleared before its message is sent, and the thread then
			// spins with no timeout until it is non-null again. The three exchanges therefore run
			// strictly in order, and the call does not return until each value arrives.
			Device.Attributes["AVB.Added Listener Stream Information"].Value = null;
			Device.SendMessage("AVB.Create AVB Stream (two sided)", ObveVan.DALROTO.Objects.Device.Message.FormatType.Hex);

			while (Device.Attributes["AVB.Added Listener Stream Information"].Value == null)
			{
			}

			Device.Attributes["Stream.1.Id"].Value = null;
			// Because this waits for Stream.1.Id to be set again, the id is non-null afterwards,
			// so RouteChannels sends any later matches to AddListenerStream.
			Device.SendMessage("AVB.Talker Stream Information", ObveVan.DALROTO.Objects.Device.Message.FormatType.Hex);
			while (Device.Attributes["Stream.1.Id"].Value == null)
			{
			}

			_listener_device.Attributes["Stream.1.Id"].Value = null;
			_listener_device.SendMessage("AVB.Listener Stream Information", ObveVan.DALROTO.Objects.Device.Message.FormatType.Hex);
			while (_listener_device.Attributes["Stream.1.Id"].Value == null)
			{
			}

		}

		/// <summary>
		/// Uses the same pair search as AddTalkerStream, but with the given device as MAC 1 and
		/// this device as MAC 2. The add-listener message is sent without waiting; only the
		/// listener device's refreshed Stream.1.Id is awaited.
		/// </summary>
		public void AddListenerStream(ObveVan.DALROTO.Objects.Device _listener_device)
		{

			Device.Attributes["New Stream.MAC 1"].Value = _listener_device.MAC;
			Device.Attributes["New Stream.MAC 2"].Value = Device.MAC;

			int _channel_pair_count = 0;
			foreach (RegistryObject _talker_channel_object in Device.RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device.OutputChannel)])
			{
				ObveVan.DALROTO.Objects.Device.OutputChannel _talker_channel = _talker_channel_object.Data as ObveVan.DALROTO.Objects.Device.OutputChannel;

				foreach (RegistryObject _listener_channel_object in _listener_device.RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device.InputChannel)])
				{
					if (_talker_channel_object.RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device.InputChannel)][_listener_channel_object.Id] != null)
					{
						Device.Attributes["New Stream.Channel Pair." + _channel_pair_count + ".Talker"].Value = string.Format("{0:X2}", _talker_channel.Index);
						Device.Attributes["New Stream.Channel Pair." + _channel_pair_count + ".Listener"].Value = string.Format("{0:X2}", _listener_channel_object.GetObservableValue("Index"));
						_channel_pair_count++;
					}
				}
			}

			Device.Attributes["New Stream.Channel Pair Count"].Value = string.Format("{0:X8}", _channel_pair_count);

			SetNewStreamInformationAttribute();

			Device.SendMessage("AVB.Add AVB Listener Stream.Tx", ObveVan.DALROTO.Objects.Device.Message.FormatType.Hex);

			_listener_device.Attributes["Stream.1.Id"].Value = null;
			_listener_device.SendMessage("AVB.Listener Stream Information", ObveVan.DALROTO.Objects.Device.Message.FormatType.Hex);
			while (_listener_device.Attributes["Stream.1.Id"].Value == null)
			{
			}

		}

		/// <summary>
		/// Puts the stream id into Removed Stream.Id for the outgoing message. It picks the talker
		/// removal message for an OutputStream and the listener removal message for any other
		/// stream.
		/// </summary>
		public override void RemoveStream(Stream _stream)
		{

			Device.Attributes["Removed Stream.Id"].Value = _stream.Id;

			if (_stream is OutputStream)
			{
				int _number_of_talker_streams = System.Convert.ToInt32(Device.Attributes["Output Stream Count"].Value, 16);
				Device.SendMessage("AVB.Remove AVB Talker Stream (one sided)", ObveVan.DALROTO.Objects.Device.Message.FormatType.Hex);
			}
			else
			{
				int _number_of_listener_streams = System.Convert.ToInt32(Device.Attributes["Input Stream Count"].Value, 16);
				Device.SendMessage("AVB.Remove AVB Listener Stream (one sided)", ObveVan.DALROTO.Objects.Device.Message.FormatType.Hex);
			}

		}

		/// <summary>
		/// Clearing Stream.1.Id first makes the first match call AddTalkerStream. That call waits
		/// until the id is set again, so every later match uses AddListenerStream.
		/// </summary>
		public override void RouteChannels()
		{
			Device.Attributes["Stream.1.Id"].Value = null;

			RegistryObjectCollection _input_group_devices = SystemRegistry.Instance[typeof(Group)]["In"].RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device)];
			foreach (RegistryObject _input_device_object in _input_group_devices)
			{

				RegistryObjectCollection _input_channel_objects = _input_device_object.RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device.InputChannel)];
				foreach (RegistryObject _input_channel_object in _input_channel_objects)
				{

					RegistryObjectCollection _input_objects = _input_channel_object.RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device.OutputChannel)];
					foreach (RegistryObject _input_object in _input_objects)
					{
						// A match is an output channel, linked to an input channel of an "In"
						// group device, whose first related device is this device. break leaves
						// only the innermost loop, so one stream call is made per matching input
						// channel, and a device with several matching channels gets several calls.
						if (_input_object.GetRelatedObject(typeof(ObveVan.DALROTO.Objects.Device), 0) == Device.RegistryObject)
						{
							if (Device.Attributes["Stream.1.Id"].Value == null)
							{
								AddTalkerStream(_input_device_object.Data as ObveVan.DALROTO.Objects.Device);
							}
							else
							{
								AddListenerStream(_input_device_object.Data as ObveVan.DALROTO.Objects.Device);
							}
							break;
						}
					}
				}
			}
			// A fixed five-second pause separates stream setup from the matrix step below.
			System.Threading.Thread.Sleep(5000);

			foreach (RegistryObject _input_device_object in _input_group_devices)
			{
				ObveVan.DALROTO.Objects.Device _input_device = _input_device_object.Data as ObveVan.DALROTO.Objects.Device;
				foreach (ObveVan.DALROTO.Objects.Device.OutputChannel _input_channel in _input_device.RelatedObjects[typeof(ObveVan.DALROTO.Objects.Device.OutputChannel)]
					.Cast<RegistryObject>().Select(chl => chl.Data as ObveVan.DALROTO.Objects.Device.OutputChannel))
				{
					// For each output channel of each "In" group device, reads this device's
					// Matrix.<index> attribute and asks the input device to set that channel. It
					// then spins until the input device's Matrix.<index> value equals the one read
					// here.
					ObveVan.DALROTO.Objects.Device.Attribute _matrix_value = Device.Attributes["Matrix." + _input_channel.Index];
					_input_device.SetChannelAsBitfield("Channel", _input_channel.Index, ObveVan.DALROTO.Objects.Device.Message.FormatType.Hex, Device, "Matrix.Set Input  Channel");
					while (_input_device.Attributes["Matrix." + _input_channel.Index].Value != _matrix_value.Value)
					{
					}
				}
			}
		}
	}
}

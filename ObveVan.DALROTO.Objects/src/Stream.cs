/*
 * Models device streams and their channels as registry objects related to a device. A stream binds
 * the Value of the device attribute named by its attribute name plus ".Channel Pair Count" to its
 * ChannelCount property. A channel binds its named attribute's Value, on the stream's device, to
 * ChannelIndex. Create builds a stream for the first device only and adds it to that device's
 * output streams; Remove, Pause and Resume have empty bodies.
 */
namespace ObveVan.DALROTO.Objects
{
	public class Stream : DALROTOObject
	{
#region Constructor
		public Stream(Device _device, string _id, string _device_attribute_name)
		{
			Id = _id;
			DeviceAttributeName = _device_attribute_name;

			RegistryObject = new RegistryObject(this, "Id");
			RelateObject(_device);
			// The attribute must exist; with an empty name, as Create passes, the lookup key is
			// ".Channel Pair Count".
			var number_of_channels_attribute = _device.Attributes[DeviceAttributeName + ".Channel Pair Count"];
			number_of_channels_attribute.RegistryObject.ObservableProperties["Value"].BindToObservableProperty(RegistryObject.ObservableProperties["ChannelCount"]);
		}
#endregion

#region Public Properties
		public string Id
		{
			get;
			set;
		}

		public Device Device
		{
			get
			{
				// Throws when no Device is related, unlike DSPManager.Device, which returns null.
				return GetRelatedObject(typeof(Device), 0).Data as Device;
			}
		}

		public string DeviceAttributeName
		{
			get;
			set;
		}

		public string ChannelCount
		{
			get;
			set;
		}

		public byte[] Channels_Out
		{
			get;
			set;
		}

		public byte[] Channels_In
		{
			get;
			set;
		}
#endregion

#region Public Methods

		/// <summary>
		/// Only _id and _device1 are used; the second device and both channel arrays are ignored.
		/// The constructor already relates the device, and it is related again here.
		/// </summary>
		public static void Create(string _id, Device _device1, Device _device2, byte[] _channels_out, byte[] _channels_in)
		{
			var input_stream = new Stream(_device1, _id, "");
			_device1.DeviceStreamManager.OutputStreams.Add(input_stream);
			input_stream.RelateObject(_device1);
		}

		public void Remove()
		{
			foreach (var related_device in (RelatedObjects[typeof(Device)]))
			{
			}
		}

		public void Pause()
		{
		}

		public void Resume()
		{
		}
#endregion

#region Classes
		public class Channel : DALROTOObject
		{
#region Constructor
			public Channel(Stream _stream, string _id, string _device_attribute_name)
			{
				Id = _id;
				DeviceAttributeName = _device_attribute_name;

				RegistryObject = new RegistryObject(this, "Id");
				RelateObject(_stream);
				// Uses the stream's Device, so the stream must already be related to one, which
				// its constructor does.
				_stream.Device.Attributes[DeviceAttributeName].RegistryObject.ObservableProperties["Value"].BindToObservableProperty(RegistryObject.ObservableProperties["ChannelIndex"]);
			}
#endregion

#region Public Properties
			public string Id
			{
				get;
				set;
			}

			public string DeviceAttributeName
			{
				get;
				set;
			}

			public string ChannelIndex
			{
				get;
				set;
			}

#endregion
		}

		public class OutputChannel : Channel
		{
			public OutputChannel(Stream _stream, string _id, string _device_attribute_name)
				: base(_stream, _id, _device_attribute_name) { }
		}

		public class InputChannel : Channel
		{
			public InputChannel(Stream _stream, string _id, string _device_attribute_name)
				: base(_stream, _id, _device_attribute_name) { }
		}
#endregion
	}

	public class OutputStream : Stream
	{
		public OutputStream(Device _device, string _id, string _device_attribute_name)
			: base(_device, _id, _device_attribute_name) { }
	}

	public class InputStream : Stream
	{
		public InputStream(Device _device, string _id, string _device_attribute_name)
			: base(_device, _id, _device_attribute_name) { }
	}
}

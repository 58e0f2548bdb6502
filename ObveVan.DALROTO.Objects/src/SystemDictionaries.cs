using System.Collections.Generic;

namespace ObveVan.DALROTO.Objects.SystemDictionaries
{
	/// <summary>
	/// A table keyed by name, filled by Core at start; a name that was never set reads as null.
	/// </summary>
	public class NamedTable<T> : Dictionary<string, T>
	{
		public new T this[string _name]
		{
			get
			{
				lock (this)
				{
					T value;
					return TryGetValue(_name, out value) ? value : default(T);
				}
			}
			set
			{
				lock (this)
					base[_name] = value;
			}
		}
	}

	/// <summary>
	/// The messages a device understands, by name, each with its frame layout per format.
	/// </summary>
	public class MessageTable : NamedTable<Device.Message>
	{
		public void Add(Device.Message _message)
		{
			this[_message.Name] = _message;
		}

		/// <summary>
		/// The first message whose receive layout in the given format matches the frame, with
		/// its name set; null when none matches.
		/// </summary>
		public Device.Message.Format.Data RecognizeMessage(byte[] _bytes, Device.Message.FormatType _format_type)
		{
			List<Device.Message> messages;
			lock (this)
				messages = new List<Device.Message>(Values);

			foreach (Device.Message message in messages)
			{
				Device.Message.Format format = message.Formats[(int)_format_type];
				if (format == null)
					continue;

				Device.Message.Format.Data data = format.Recognize(_bytes);
				if (data != null)
				{
					data.MessageName = message.Name;
					return data;
				}
			}
			return null;
		}
	}

	public static class DeviceMessages
	{
		public static MessageTable SystemDictionary = new MessageTable();
	}

	public static class DeviceModels
	{
		public static StringKeyTree<Device.Attribute> SystemDictionary = new StringKeyTree<Device.Attribute>();
	}

	public static class DeviceAttributeDefaultValues
	{
		public static StringKeyTree<string> SystemDictionary = new StringKeyTree<string>();
	}

	public static class DeviceAttributeConverters
	{
		public static NamedTable<List<Device.Attribute.Converter>> SystemDictionary = new NamedTable<List<Device.Attribute.Converter>>();
	}

	/// <summary>
	/// CobraNet DSP coefficients by OID.
	/// </summary>
	public static class DSPDeviceCoefficients
	{
		public static NamedTable<object> SystemDictionary = new NamedTable<object>();
	}

	/// <summary>
	/// The OIDs of each device attribute name, and the OID prefixes of the DSP devices. An indexed
	/// attribute such as "CobraNet.rxBundle.1" finds the OIDs of "CobraNet.rxBundle".
	/// </summary>
	public class OIDTable : StringKeyTree<List<string>>
	{
		public List<string> Prefixes = new List<string>();
	}

	public static class OIDs
	{
		public static OIDTable SystemDictionary = new OIDTable();
	}

	/// <summary>
	/// SigmaStudio DSP parameters by cell and parameter name.
	/// </summary>
	public static class SigmaStudioDSP
	{
		public static NamedTable<object> SystemDictionary = new NamedTable<object>();
	}

	/// <summary>
	/// The log level of each observable property, by its declaring type's full name and its name.
	/// </summary>
	public static class ObservablePropertyLogLevels
	{
		public static NamedTable<LogRecord.LogLevel?> SystemDictionary = new NamedTable<LogRecord.LogLevel?>();
	}
}

/*
 * Timestamped log entry that can relate to a registry object and carry a value change. The
 * value-change constructor queues an action with ThreadManager that registers the record in the
 * log registry, relates it, and appends it to the text file named by the Core object's LogFile
 * property, or log.log. Records below Core's LogLevel are dropped. The line written depends on
 * whether the record relates to a device attribute, a device or the core.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.IO;

namespace ObveVan.DALROTO.Objects
{
	public class LogRecord : DALROTOObject
	{
#region Constructors

		public LogRecord()
		{
			// The timestamp is taken here, not when the queued write later runs.
			_Timestamp = DateTime.Now;
			Level = LogLevel.Firehose;
		}

		public LogRecord(RegistryObject _registry_object)
			: this()
		{
			RegistryObject = new RegistryObject(this, "", LogRegistry.Instance);
			RelateObject(_registry_object);
		}

		public LogRecord(RegistryObject _registry_object, ValueChange _value_change, LogLevel? _level = LogLevel.Firehose)
			: this()
		{
			// A null level falls back to Firehose.
			Level = _level ?? LogLevel.Firehose;
			ValueChange_Data = _value_change;

			ThreadManager.Instance.AddAction(() =>
			{
				RegistryObject = new RegistryObject(this, "", LogRegistry.Instance);
				// A failed relation is swallowed, so the record is still written, just without
				// device details.
				try
				{
					RelateObject(_registry_object);
				}
				catch
				{ }
				WriteToFile(this);
			});
		}

#endregion

#region Public Properties

		DateTime _Timestamp;
		public DateTime Timestamp
		{
			get
			{
				return _Timestamp;
			}
		}

		public LogLevel Level
		{
			get;
			private set;
		}

		public ValueChange ValueChange_Data
		{
			get;
			set;
		}

#endregion

#region Public Enumerations

		/// <summary>
		/// Declaration order is significant because WriteToFile compares levels with &gt;=. With a
		/// User threshold, Error passes and Debug is dropped; None is above every record level
		/// written here.
		/// </summary>
		public enum LogLevel
		{
			Firehose,
			Debug,
			User,
			Error,
			None,

			// The names the property log table and Core give these levels.
			Signaling = Firehose,
			Detail = Debug,
			DEBUG = Debug,
			Info = User,
		}

		public struct ValueChange
		{
			public string Name;
			public string FullName;
			public object Value1;
			public object Value2;

			public ValueChange(string _name, string _fullname, object value1, object value2)
			{
				Name = _name;
				FullName = _fullname;
				Value1 = value1;
				Value2 = value2;
			}
		}
#endregion

#region Private Methods
		static object _lock = new object();

		private static object writelock
		{
			get
			{
				if (_lock == null)
					_lock = new object();
				return _lock;
			}
		}

		private static void WriteToFile(LogRecord _log_record)
		{
			string log_file = null;
			// If Core's settings cannot be read, the threshold stays Error and the file falls back
			// to log.log.
			LogRecord.LogLevel log_level = LogRecord.LogLevel.Error;
			try
			{
				log_file = (string)SystemRegistry.Instance["Core"][0].ObservableProperties["LogFile"].Value;
				log_level = (LogRecord.LogLevel)SystemRegistry.Instance["Core"][0].ObservableProperties["LogLevel"].Value;
			}
			catch
			{ }

			if (_log_record.Level >= log_level)
			{
				// Unless the threshold is Firehose, records whose new value is null are skipped.
				if (_log_record.ValueChange_Data.Value1 == null && log_level != LogLevel.Firehose)
					return;

				lock (writelock)
				{
					// Up to five attempts, sleeping 1 ms after each failure such as a file held
					// open elsewhere. After the fifth failure the record is silently lost.
					for (int i = 0; i < 5; i++)
					{
						try
						{
							using (TextWriter writer = new StreamWriter(log_file ?? "log.log", true))
							{
								writer.Write(_log_record.Timestamp.ToString());

								RegistryObject related_objects;
								if ((related_objects = _log_record.GetRelatedObject(typeof(Device.Attribute), 0)) != null)
								{
									Device.Attribute attribute = related_objects.Data as Device.Attribute;

									writer.Write(" '" + attribute.DeviceConfiguration.DeviceName + "' ");
									writer.Write("(" + (!string.IsNullOrEmpty(attribute.DeviceConfiguration.MAC) ? attribute.DeviceConfiguration.MAC : ""));
									writer.Write((!string.IsNullOrEmpty(attribute.DeviceConfiguration.IP) ? "-" + attribute.DeviceConfiguration.IP : "")	+ ")");
									// A Firehose threshold writes the value change's FullName; any
									// other threshold writes the attribute's Name.
									writer.Write(": " + ((log_level != LogLevel.Firehose) ? attribute.Name : _log_record.ValueChange_Data.FullName));
								}
								else
								{
									if ((related_objects = _log_record.GetRelatedObject(typeof(Device), 0)) != null)
									{
										Device device = related_objects.Data as Device;
										
										writer.Write(" '" + device.Name +"' ");
										writer.Write(" (" + (!string.IsNullOrEmpty(device.MAC) ? device.MAC : ""));
										writer.Write((!string.IsNullOrEmpty(device.IP) ? "-" + device.IP : "") + ")");
										writer.Write(":");
									}
									else if ((related_objects = _log_record.GetRelatedObject("ObveVan.DALROTO.Core", 0)) != null)
									{
										writer.Write(" DALROTO Core:");
									}
									
									writer.Write(" " + ((log_level != LogLevel.Firehose) ? _log_record.ValueChange_Data.Name : _log_record.ValueChange_Data.FullName));
								}

								// Every line ends with the new value, or "(null)" when it is
								// missing.
								writer.WriteLine(" - " + (_log_record.ValueChange_Data.Value1 != null ? _log_record.ValueChange_Data.Value1.ToString() : "(null)"));
							}
							break;
						}
						catch
						{
							Thread.Sleep(1);
						}
					}
				}
			}
		}
#endregion
	}
}

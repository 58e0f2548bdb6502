/*
 * Reads beam-steering data from column hardware into configuration attributes, writes encoded
 * steering metadata and FIR filter blocks back with read-back checks, and exports the filters as
 * XGLC, .etx and .txt files. CreateConfiguration calls GetFromDevice for each column, then
 * rebuilds one RHProject/RHArray pair from column 00 and relates it to the configuration. The save
 * methods encode each column from that pair. Per-column methods act on whichever column a "Column
 * Index" attribute names, so callers set it first. The "Microcontroller.Beamsteering ..."
 * attributes act as outgoing and incoming message buffers, and retry loops judge success by
 * whether the status text contains "Done".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Modules.AFMG;

using BeamWare1;
using BeamWare2;
using BeamWare2.Communication;
using BeamWare2.Objects;

using System.Threading;
using System.IO;
using System.Globalization;

namespace ObveVan.DALROTO.Modules.AFMG.BeamSteering
{
	/// <summary>
	/// Each override here drives the column hardware through SendMessage and named attributes. It
	/// blocks the calling thread with sleeps and polling loops until replies arrive or time limits
	/// pass.
	/// </summary>
	public class ADAUManager : BeamSteeringManager
	{
		private bool _Fake = false;

		public ADAUManager()
		{
			// Register some general objects that are used for beam-steering sessions.
			SystemRegistry.Instance.AddType(typeof(RHProject));
			SystemRegistry.Instance.AddType(typeof(RHArray));
		}

		/// <summary>
		/// Queues the configuration build on ThreadManager instead of running it inline, and only
		/// for configurations that report IsIconyx or HasPresets; other configurations get no
		/// RHProject/RHArray from this call. The delegate captures _get_from_device and passes it
		/// through unchanged.
		/// </summary>
		public override void CreateObjects(bool _get_from_device = true)
		{
			if (DeviceConfiguration.IsIconyx || DeviceConfiguration.HasPresets)
			{
				ThreadManager.Instance.AddAction(
					delegate()
					{
						// Set inside the same queued action and before CreateConfiguration, so the
						// address is in place before any message that the build sends.
						DeviceConfiguration.Attributes["Beamsteering Data Address"].Value = "20";
						CreateConfiguration(DeviceConfiguration, _get_from_device);
					}, false, ThreadPriority.Normal, ""
				);
			}
		}
		/// <summary>
		/// Forwards to Manager._GetRHArrayType. Every array-type lookup in this class goes through
		/// here except the one in SaveMetadataToColumnPreset, which calls Manager directly.
		/// </summary>
		public static RHArrayType _GetRHArrayType(Objects.Device.Configuration _configuration)
		{
			return Manager._GetRHArrayType(_configuration);
		}

		/// <summary>
		/// Builds a fresh RHProject and RHArray, optionally refreshing each column's attributes
		/// from hardware first. It then fills the array from column 00's stored lobe, focal point
		/// and audience data and relates both objects to _configuration. IsBusy is held true for
		/// the duration when a Device exists. When _get_from_device is false and the configuration
		/// is online with a Device, the rebuilt state is pushed back to the columns through
		/// SaveToColumns.
		/// </summary>
		public override void CreateConfiguration(Objects.Device.Configuration _configuration, bool _get_from_device = true)
		{
			RHProject project = new RHProject();
			RHArray array = new RHArray(project);

			// Parsed in base 10 from the attribute text, so non-numeric text throws
			// FormatException. A value of "0" skips the column loop, but the empty project and
			// array are still related to the configuration and the ready flag is still set.
			int total_columns = Convert.ToInt32(DeviceConfiguration.Attributes["Total Columns"].Value, 10);
			if (Device != null)
				Device.RegistryObject.ObservableProperties["IsBusy"].Value = true;
			// Clearing the column 00 bytes matters if the reads below leave them unset: the null
			// check at the start of the column 0 block then builds a default element instead of
			// decoding stale bytes.
			if (_configuration.ConfigurationType.Contains("Array Group"))
			{
				// clear out the element 0 configuration when force refreshing an array group (this configuration is the leading configuration of all columns)
				// since this is the first one called when getting the configurations.
				_configuration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].ValueBytes = null;
				_configuration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].ValueBytes = null;
				_configuration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].ValueBytes = null;
			}
			for (int column_index = 0; column_index < total_columns; column_index++)
			{
				// The column index is written as "0" followed by the number, so column 3 becomes
				// "03" and a tenth column would become "010". The lock on that attribute's
				// RegistryObject holds for all eleven memory reads of this column, so other code
				// locking the same object cannot change the index meanwhile.
				lock (DeviceConfiguration.Attributes["Column Index"].RegistryObject)
				{
					DeviceConfiguration.Attributes["Column Index"].Value = "0" + column_index.ToString();
					if (_get_from_device == true)
					{
						if (Device != null)
						{
							// A powered-off Device ends the whole column loop, not just this
							// column. That includes the column 0 decode later in the same pass, so
							// at column 0 the project and array stay empty; they are still related
							// to the configuration below.
							if (Convert.ToBoolean(Device.Attributes["Power"].Value) == false)
							{
								break;
							}

							Device.ReadMicrocontrollerVersion();
							Device.SendMessage("Status", Objects.Device.Message.FormatType.Binary);
						}

						// Reads working memory ("FF") and then presets "00" to "09" (D2 pads 0 to
						// "00"), eleven reads per column. Each read fills that column's working or
						// preset attributes.
						GetFromDevice("FF");
						for (int preset = 0; preset < 10; preset++)
						{
							var preset_str = preset.ToString("D2");
							GetFromDevice(preset_str);
						}
					}
				}
				RHColumnData element;

				// Only column 0's stored data feeds the array. The loop visits the other columns
				// solely to refresh their attributes from hardware.
				if (column_index == 0)
				{
					try
					{
						// get configurations
						lock (SystemRegistry.Instance[typeof(BeamSteeringManager)])
						{
							// The element starts as a default RHColumnData when column 00 has no
							// lobe bytes or its lobe text is made entirely of 'F' characters;
							// otherwise it is decoded from the bytes. In every case position 1 and
							// the configuration's array type are applied, and the array label is
							// the device name.
							if (_configuration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].ValueBytes == null)
							{
								element = new RHColumnData();
								element.PosInArray = column_index + 1;
								element.ArrayType = _GetRHArrayType(_configuration);
							}
							else if (_configuration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].Value.All(c => c == 'F'))
							{
								element = new RHColumnData();
								element.PosInArray = column_index + 1;
								element.ArrayType = _GetRHArrayType(_configuration);
							}
							else
							{
								element = new RHColumnData(_configuration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].ValueBytes);
								element.PosInArray = column_index + 1;
								element.ArrayType = _GetRHArrayType(_configuration);
							}
							element.ArrayLabel = _configuration.DeviceName;
							// An Undefined array type leaves the array untouched. With no lobe
							// bytes, the default element is still passed to UpdateFromHardware.
							if (element.ArrayType != RHArrayType.Undefined)
							{
								if (_configuration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].ValueBytes == null)
								{
									array.UpdateFromHardware(element);
								}
								else
								{
									// Focal point bytes are decoded only when their text is
									// present and not all 'F'. The decode happens before
									// UpdateFromHardware, so the decoded focal point is part of
									// the element handed over.
									if (_configuration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].Value != null &&
										!_configuration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].Value.All(c => c == 'F'))
									{
										element.DecodeFP(_configuration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].ValueBytes);
									}
									array.UpdateFromHardware(element);
									if (_configuration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Value != null &&
										!_configuration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Value.All(c => c == 'F'))
									{
										// Audience data goes to the array itself, after the
										// element update, and is skipped under the same null or
										// all-'F' rule. Any exception in this block is swallowed,
										// leaving the array as far as it got.
										array.UpdateFromHardwareExtraData(_configuration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].ValueBytes);
									}
								}
							}
						}
					}
					catch
					{
					}
				}
			}

			// When a related object of the type already exists, its Data is replaced; otherwise a
			// new RegistryObject wrapping the project is related. Save, SaveToColumn and the
			// export methods read these back with GetRelatedObject(..., 0).
			var project_related_object = _configuration.GetRelatedObject(typeof(RHProject), 0);
			if (project_related_object == null)
			{
				project_related_object = new RegistryObject(project);
				_configuration.RelateObject(project_related_object);
			}
			else
			{
				project_related_object.Data = project;
			}

			var array_related_object = _configuration.GetRelatedObject(typeof(RHArray), 0);
			if (array_related_object == null)
			{
				array_related_object = new RegistryObject(array);
				_configuration.RelateObject(array_related_object);
			}
			else
			{
				array_related_object.Data = array;
			}
			// Ready is set through the observable Value property, and only after both related
			// objects are in place.
			DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();

			if (Device != null)
				Device.RegistryObject.ObservableProperties["IsBusy"].Value = false;
			// Pushing back happens only online, with a Device, and when nothing was read from
			// hardware. A rebuild from stored data is therefore written to the columns, while a
			// rebuild from hardware is not sent back.
			if (!Objects.Device.Configuration.IsOfflineMode)
			{
				if (_get_from_device == false && Device != null)
					SaveToColumns();
			}
		}

		/// <summary>
		/// Reads lobe, focal point and audience data for one memory slot of the column named by
		/// Device's "Column Index" attribute. "FF" means working memory; anything else is a preset
		/// number such as "03". Each read clears a buffer attribute, sends the read request and
		/// polls until the buffer is filled. The reply is then copied into a per-column key such as
		/// "Microcontroller.Column 01.Beamsteering Lobe Data" or "Microcontroller.Column 01.Preset
		/// 03.Beamsteering Lobe Data". Device's "Preset" is left at MemoryAddress afterwards.
		/// </summary>
		public override void GetFromDevice(string MemoryAddress)
		{
			if (Device != null)
			{
				Device.RegistryObject.ObservableProperties["IsBusy"].Value = true;
				string columnIndex = Device.Attributes["Column Index"].Value;

				// When the Device is offline or in network error, nothing is read and only IsBusy
				// is toggled. The polling loops below have no time limit; apart from a reply,
				// IsNetworkError is their only exit.
				if (Device.IsOnline && !Device.IsNetworkError)
				{
					lock (Device.Attributes["Microcontroller.Beamsteering Lobe Data"].RegistryObject)
					{
						// For example, "03" on column "02" gives "Reading Preset 03 steering from
						// Aux 2".
						string status_message = "Reading " + (MemoryAddress == "FF" ? "Working Memory " : "Preset " + MemoryAddress) + " steering from " + DeviceProperName(columnIndex);
						Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = status_message;

						// Preset is set before sending and the buffer cleared, so the null test
						// below can tell a new reply from an earlier value.
						Device.Attributes["Preset"].Value = MemoryAddress;
						Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value = null;
						// The receive delay is lowered to 100 for the three reads and set to 2000
						// once they are done; an exception in between leaves it at 100. Each
						// request is repeated until SendMessage returns true or a network error is
						// flagged.
						Device.DeviceMessageManager.ReceiveDelay = 100;
						while (Device.SendMessage("Beamsteering.Read Lobe Data", Objects.Device.Message.FormatType.Binary) == false && Device.IsNetworkError == false) ;

						// Polls every 100 ms and repeats the request on every 50th poll, about
						// every five seconds. The inner loop keeps waiting while the buffer is
						// null or empty, so an empty reply also keeps it polling.
						int trycounter = 0;
						while (Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value == null && !Device.IsNetworkError)
						{
							while (string.IsNullOrEmpty(Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value) && !Device.IsNetworkError)
							{
								if (++trycounter % 50 == 0)
								while (Device.SendMessage("Beamsteering.Read Lobe Data", Objects.Device.Message.FormatType.Binary) == false && Device.IsNetworkError == false) ;
								Thread.Sleep(100);
							}
						}
						// A reply made entirely of '0' characters is not copied into the
						// per-column keys, so the stored data for that slot stays as it was.
						if (Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value != null && !Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value.All(c => c == '0'))
						{
							if (MemoryAddress == "FF")
							{
								Device.Attributes["Microcontroller.Column " + columnIndex + ".Beamsteering Lobe Data"].Value = Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
								Device.Attributes["Microcontroller.Column " + columnIndex + ".Beamsteering Lobe Data"].Convert();
							}
							else
							{
								Device.Attributes["Microcontroller.Column " + columnIndex + ".Preset " + MemoryAddress + ".Beamsteering Lobe Data"].Value = Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
								Device.Attributes["Microcontroller.Column " + columnIndex + ".Preset " + MemoryAddress + ".Beamsteering Lobe Data"].Convert();
							}
						}

						// Read Focal Point
						string lobe_reply = Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
						// The lobe reply is saved before the buffer is cleared for the next read
						// and written back after the audience read. On return, the lobe buffer
						// again holds this slot's lobe data, which the read-back checks in the
						// save methods compare against.
						Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value = null;
						Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value = null;
						while (Device.SendMessage("Beamsteering.Read Focal Point Data", Objects.Device.Message.FormatType.Binary) == false && Device.IsNetworkError == false) ;
						// Unlike the lobe read, the focal point and audience replies are copied
						// into the per-column keys whatever their content, all-zero text included.
						trycounter = 0;
						while (Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value == null && !Device.IsNetworkError)
						{
							if (++trycounter % 50 == 0)
							while (Device.SendMessage("Beamsteering.Read Focal Point Data", Objects.Device.Message.FormatType.Binary) == false && Device.IsNetworkError == false) ;
							Thread.Sleep(100);
						}

						if (MemoryAddress == "FF")
						{
							Device.Attributes["Microcontroller.Column " + columnIndex + ".Beamsteering Focal Point Data"].Value = Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
							Device.Attributes["Microcontroller.Column " + columnIndex + ".Beamsteering Focal Point Data"].Convert();
						}
						else
						{
							Device.Attributes["Microcontroller.Column " + columnIndex + ".Preset " + MemoryAddress + ".Beamsteering Focal Point Data"].Value = Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
							Device.Attributes["Microcontroller.Column " + columnIndex + ".Preset " + MemoryAddress + ".Beamsteering Focal Point Data"].Convert();
						}

						// Read Audience
						Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value = null;
						while (Device.SendMessage("Beamsteering.Read Audience Data", Objects.Device.Message.FormatType.Binary) == false && Device.IsNetworkError == false) ;
						trycounter = 0;
						while (Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value == null && !Device.IsNetworkError)
						{
							if (++trycounter % 50 == 0)
							while (Device.SendMessage("Beamsteering.Read Audience Data", Objects.Device.Message.FormatType.Binary) == false && Device.IsNetworkError == false) ;
							Thread.Sleep(100);
						}
						Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value = lobe_reply;
						Device.DeviceMessageManager.ReceiveDelay = 2000;

						if (MemoryAddress == "FF")
						{
							Device.Attributes["Microcontroller.Column " + columnIndex + ".Beamsteering Audience Data"].Value = Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
							Device.Attributes["Microcontroller.Column " + columnIndex + ".Beamsteering Audience Data"].Convert();
						}
						else
						{
							Device.Attributes["Microcontroller.Column " + columnIndex + ".Preset " + MemoryAddress + ".Beamsteering Audience Data"].Value = Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
							Device.Attributes["Microcontroller.Column " + columnIndex + ".Preset " + MemoryAddress + ".Beamsteering Audience Data"].Convert();
						}

						// The "Done!" text is replaced at once by a single space, so the status is
						// blank when the method returns.
						Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = status_message + " - Done!";
						Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = " ";
					}
				}

				// IsBusy is cleared whether or not the Device was online.
				Device.RegistryObject.ObservableProperties["IsBusy"].Value = false;
			}
		}
		/// <summary>
		/// Encodes every column from the related RHProject and RHArray into the per-column working
		/// keys, without sending anything. A single RHColumn is reused for all columns. The
		/// audience data comes from the array as a whole, so every column gets the same audience
		/// bytes.
		/// </summary>
		public override void Save()
		{
			RHProject project = this.DeviceConfiguration.GetRelatedObject(typeof(RHProject), 0).Data as RHProject;
			RHArray array = this.DeviceConfiguration.GetRelatedObject(typeof(RHArray), 0).Data as RHArray;
			RHColumn column = new RHColumn(project);
			column.Array = array;

			int total_columns = Convert.ToInt32(DeviceConfiguration.Attributes["Total Columns"].Value, 10);
			for (int column_index = 0; column_index < total_columns; column_index++)
			{
				// Only the position changes per pass, and OfflineData is read after it is set, so
				// positions 1 to N are encoded in turn.
				column.PosInArray = column_index + 1;
				var column_data = column.OfflineData;

				// The shared buffer attributes receive the encoded bytes first, and their Value
				// text is then copied into the column's keys. Column 2, for instance, lands in
				// "Microcontroller.Column 02.Beamsteering Lobe Data".
				DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = column_data.Encode(true);
				DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].ValueBytes = array.EncodeExtra(true);
				DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].ValueBytes = column_data.EncodeFP();
				DeviceConfiguration.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Lobe Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
				DeviceConfiguration.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Focal Point Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
				DeviceConfiguration.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Audience Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
			}
		}
		/// <summary>
		/// Writes every column in turn through SaveToColumn and joins the per-column reports with
		/// newlines. A typical report is "Master Column:", "Metadata OK", "FIR Data OK", followed
		/// by the same block for "Aux 1". IsBeamSteeringReady is false and WritingBeamSteering true
		/// for the duration; both are restored and IsBusy is cleared after the last column. Device
		/// must be non-null, since the closing status and busy updates use it.
		/// </summary>
		public override string SaveToColumns()
		{
			DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
			DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
			string report = "";

			int total_columns = Convert.ToInt32(DeviceConfiguration.Attributes["Total Columns"].Value, 10);
			for (int column_index = 0; column_index < total_columns; column_index++)
			{
				if (column_index > 0)
					report += Environment.NewLine;
				// SaveToColumn reads this attribute to pick its column, so it is set before each
				// call.
				DeviceConfiguration.Attributes["Column Index"].Value = "0" + column_index.ToString();

				// The lock on the configuration's RegistryObject is held only around the single
				// column write.
				lock (DeviceConfiguration.RegistryObject)
				{
					report += SaveToColumn();
				}
				// A 500 ms pause follows the first (master) column when more columns follow; later
				// columns are written back to back.
				if (column_index == 0 && total_columns > 1)
					Thread.Sleep(500);
			}
			Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = " ";
			DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
			DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();

			Device.RegistryObject.ObservableProperties["IsBusy"].Value = false;
			return report;
		}

		/// <summary>
		/// Turns a column index string into a display name: "00" or "0" give "Master Column", and
		/// "02" or "2" give "Aux 2". Convert.ToInt32 returns 0 for a null string, which also gives
		/// "Master Column"; non-numeric text throws FormatException.
		/// </summary>
		private string DeviceProperName(string columnIndex)
		{
			int column = Convert.ToInt32(columnIndex);
			if (column > 0)
				return "Aux " + column;
			else
				return "Master Column";
		}

		/// <summary>
		/// Builds a 24-row FIR table from the comma-separated file "1kFIRtestLowPass.csv", opened
		/// relative to the current working directory. Because index restarts at 0 for each row, all
		/// 24 rows receive the same first FIRLength values. A file with fewer values than FIRLength
		/// raises IndexOutOfRangeException. Each value is parsed with Convert.ToSingle under the
		/// current culture.
		/// </summary>
		private float[,] ReadFIRDataFromFile()
		{
			float[,] fir_data = new float[24, MagicLibrary.RHFilterDLLHelper.FIRLength];
			using (StreamReader sr = new StreamReader("1kFIRtestLowPass.csv"))
			{
				string csv_data = sr.ReadToEnd();
				sr.Close();
				var data = csv_data.Split(',');
				for (int col = 0; col < 24; col++)
				{
					int index = 0;
					while (index < MagicLibrary.RHFilterDLLHelper.FIRLength)
					{
						fir_data[col, index] = Convert.ToSingle(data[index]);
						index += 1;
					}
				}
			}
			return fir_data;
		}

		/// <summary>
		/// Writes the column named by DeviceConfiguration's "Column Index" to hardware in two
		/// phases, metadata (lobe, audience and focal point data) and then the FIR coefficients,
		/// each tried up to three times. It returns a report such as "Aux 1:", "Metadata OK", "FIR
		/// Data Failed" on separate lines. The encoded data is stored in the column's working keys
		/// before sending, so the configuration holds it even if sending fails.
		/// </summary>
		protected override string SaveToColumn()
		{
			string report = "";
			DeviceConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes = new byte[256];
			RHProject project = DeviceConfiguration.GetRelatedObject(typeof(RHProject), 0).Data as RHProject;
			RHArray array = DeviceConfiguration.GetRelatedObject(typeof(RHArray), 0).Data as RHArray;
			RHColumn column = new RHColumn(project);
			column.Array = array;

			// Substring(1, 1) takes the second character, so "03" gives "3". That character is the
			// suffix for the "Column Position 3" key and also chooses the pauses below. Indexes
			// longer than two characters keep only their second character.
			string columnIndex = DeviceConfiguration.Attributes["Column Index"].Value.Substring(1, 1);
			report = DeviceProperName(columnIndex) + ":" + Environment.NewLine;

			// Column Position holds a zero-based slot, so a stored "2" gives PosInArray 3.
			// HardwareID is the whole index parsed in base 10, so "03" gives 3.
			column.PosInArray = Convert.ToInt32(DeviceConfiguration.Attributes["Column Position " + columnIndex].Value, 10) + 1;
			column.HardwareID = Convert.ToInt32(DeviceConfiguration.Attributes["Column Index"].Value, 10);
			var column_data = column.OfflineData;
			// The FIR table covers the whole array and is indexed later by this column's position.
			// It is computed once and does not change between attempts.
			float[,] fir_data = RHCommunicationBase.getImpResponse(column.OfflineData.lobes, column.Array.ArrayTypeBeamWare1Index, column.Array.PreEQ);

			DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = column_data.Encode(true);
			DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].ValueBytes = array.EncodeExtra(true);
			DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].ValueBytes = column_data.EncodeFP();
			DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
			DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
			DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;

			// send metadata
			// try up to three times
			for (int attempt = 0; attempt < 3; attempt++)
			{
				// Preset "FF" targets working memory for the three sends. On CobraNet a pause
				// follows each send: 300 ms for aux columns and 100 ms for the master column.
				Device.Attributes["Preset"].Value = "FF";
				Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending metadata to " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value);
				Device.SendMessage("Beamsteering.Send Lobe Data", Objects.Device.Message.FormatType.Binary);
				if (Device.IsCobraNet) Thread.Sleep(columnIndex != "0" ? 300 : 100);
				Device.SendMessage("Beamsteering.Send Audience Data", Objects.Device.Message.FormatType.Binary);
				if (Device.IsCobraNet) Thread.Sleep(columnIndex != "0" ? 300 : 100);
				Device.SendMessage("Beamsteering.Send Focal Point Data", Objects.Device.Message.FormatType.Binary);
				if (Device.IsCobraNet) Thread.Sleep(columnIndex != "0" ? 300 : 100);
				Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending metadata to " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";

				System.Threading.Thread.Sleep(100);
				Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value);
				// Devices with IsIEEE_1722_1, IsDante or IsmDNS are asked whether the write
				// landed. Other devices are read back through GetFromDevice and the replies
				// compared.
				if (Device.IsIEEE_1722_1 || Device.IsDante || Device.IsmDNS)
				{
					// start is taken once, so the five seconds cover all repeats of the check
					// together rather than each request. The reply is cleared before each request
					// and polled every 10 ms. A reply ending in "07" counts as success; any other
					// reply repeats the request after 150 ms until the window closes.
					DateTime start = DateTime.Now;
					while (true)
					{
						Device.Attributes["Beamsteering.Metadata Written"].Value = null;
						Device.SendMessage("Beamsteering.Check Written", Objects.Device.Message.FormatType.Binary);
						while (Device.Attributes["Beamsteering.Metadata Written"].Value == null && (DateTime.Now - start).TotalSeconds < 5)
						{
							Thread.Sleep(10);
						}
						if (Device.Attributes["Beamsteering.Metadata Written"].Value != null && Device.Attributes["Beamsteering.Metadata Written"].Value.EndsWith("07"))
						{
							Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
							break;
						}
						else if ((DateTime.Now - start).TotalSeconds >= 5)
						{
							Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Failed!";
							break;
						}
						Thread.Sleep(150);
					}
				}
				else
				{
					// The values sent are kept, then GetFromDevice("FF") refreshes the buffers
					// from the column. Success requires all three strings to match exactly.
					// GetFromDevice also sets Preset to "FF" and marks the Device busy until it
					// returns.
					string lobe_data = Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
					string audience_data = Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
					string focal_data = Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
					GetFromDevice("FF");
					if (Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value == lobe_data &&
						Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value == audience_data &&
						Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value == focal_data)
					{
						// On a match, the column's OnlineData is set from OfflineData, and the
						// values read back are stored in Device's working keys for this column.
						column.OnlineData = column.OfflineData;

						Device.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value = Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
						Device.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value = Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
						Device.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value = Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;

						Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
					}
					else
					{
						Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Failed!";
					}
				}
				// Each attempt's outcome is read from the status text. "Done" ends the retries,
				// and anything else starts the next attempt. After three failures the status keeps
				// the last "Failed!" text.
				if ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done"))
				{
					break;
				}
			}
			// The report line uses the same status test, so it reflects the last attempt.
			report += "Metadata " + ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done") ? "OK" : "Failed") + Environment.NewLine;

			// write fir for column transposed
			// send data one point bit for bit for all ADAUs, concat all data into a packet, send blocks which are formated / signed correctly, repeat for remaining data in packet, incr block number
			// try up to three times in case of failure
			for (int attempt = 0; attempt < 3; attempt++)
			{
				// Each attempt starts with an empty last_block_hex, block numbering from 0 and
				// buffer position 0, so a retry resends the whole table.
				string last_block_hex = "";
				Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending FIR data to " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value);
				List<byte> chunks = new List<byte>();
				int ib = 0;
				int ifir = 0;
				// iADAU is the number of rows this column owns: the DCCCenters entry for the array
				// type divided by the total column count. For example, an entry of 24 with two
				// columns gives 12 rows, and with integer division an entry of 25 gives 12 as
				// well. itimesample is the FIR length, the number of coefficients per row.
				for (int iADAU = BeamWare1.DCCReader.DCCCenters[(int)column.Array.ArrayTypeBeamWare1Index] / Convert.ToInt32(DeviceConfiguration.Attributes["Total Columns"].Value, 10), itimesample = MagicLibrary.RHFilterDLLHelper.FIRLength, row = 0; row < iADAU; row++)
				{
					// Coefficients are sent from the last one down to index 0, so each row travels
					// in reverse order.
					for (int BIN = itimesample - 1; BIN >= 0; BIN--)
					{
						// Rows are taken from the table at an offset of 12 per array position.
						// With PosInArray 2, row 0 reads table row 12 and row 11 reads table row
						// 23.
						float valueOfFIR = fir_data[row + (column.PosInArray - 1) * 12, BIN];
						// Each coefficient becomes four bytes: a lead byte and three bytes from a
						// tribyte; 16777216 is 2 to the 24th. For 0.5, the first tribyte comes
						// from 1.5 × 16777216 = 25165824. Because 0.5 is neither negative nor 1,
						// the lead byte is 0 and the tribyte is rebuilt from 0.5 × 16777216 =
						// 8388608. For -0.25, the tribyte from 0.75 × 16777216 = 12582912 is kept
						// with lead byte 255 when its dezimal is non-zero. If dezimal is zero, it
						// is rebuilt from -4194304 with lead byte 0.
						tribyte tby = new tribyte((int)Math.Round((double)((valueOfFIR + 1) * 16777216f)));

						if (valueOfFIR < 0 && tby.dezimal != 0)
						{
							Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[ib++] = 255;
							chunks.Add((byte)255);
						}
						else
						{
							// Exactly 1.0 is sent as lead byte 1 followed by a zero tribyte.
							if (valueOfFIR == 1)
							{
								Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[ib++] = 1;
								chunks.Add((byte)1);
								tby = new tribyte(0);
							}
							else
							{
								Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[ib++] = 0;
								chunks.Add((byte)0);
								tby = new tribyte((int)Math.Round((double)(valueOfFIR * 16777216)));
							}
						}

						chunks.Add(tby.b1);
						Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[ib++] = tby.b1;
						chunks.Add(tby.b2);
						Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[ib++] = tby.b2;
						chunks.Add(tby.b3);
						Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[ib++] = tby.b3;

						// At four bytes per coefficient, a 256-byte buffer holds 64 coefficients.
						// A block is sent whenever the buffer fills (ib reaches 256) and also
						// after the last coefficient of every twelfth row. Rows whose length is
						// not a multiple of 64 therefore share blocks with the next row. The final
						// block of each twelve-row group can be partly filled, with its tail left
						// zero from the fresh buffer.
						if ((ib % 256 == 0) || (BIN == 0 && (row + 1) % 12 == 0))
						{
							// The whole 256-byte buffer, including any zero tail, is rendered as
							// text with the "{0:X2}" format for the message.
							Device.Attributes["Microcontroller.Beamsteering FIR Data"].Value = Objects.Device.Message.Format.Content.AsString(Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes, "{0:X2}");
							// last_block_hex keeps the hex text of the last block sent; the read-back
							// check compares against it, so it must be set before the buffer is
							// cleared.
							last_block_hex = Device.Attributes["Microcontroller.Beamsteering FIR Data"].Value;
							// Block numbers are two hex digits counting from 00 in send order, so
							// the eleventh block is "0A". From 256 onwards the text grows to three
							// digits.
							Device.Attributes["Block"].Value = string.Format("{0:X2}", ifir++);
							Device.SendMessage("Beamsteering.Send FIR Data", Objects.Device.Message.FormatType.Binary);
							// Pacing after each block is 300 ms for aux columns and 200 ms for the
							// master column on CobraNet, 60 ms for IsDante, IsIEEE_1722_1 or
							// IsmDNS devices, and none otherwise.
							if (Device.IsCobraNet) Thread.Sleep(columnIndex != "0" ? 300 : 200);
							else if (Device.IsDante || Device.IsIEEE_1722_1 || Device.IsmDNS) Thread.Sleep(60);
							// A new zeroed buffer and ib = 0 start the next block. Without the
							// reset, the next write would index past the 256-byte buffer.
							Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes = new byte[256];
							ib = 0;
							// On CobraNet every fourth block is read back: after blocks 4, 8, 12
							// and so on, since ifir has already been incremented. The read request
							// is repeated while no reply has arrived and SendMessage succeeds, and
							// each send waits up to 100 × 10 ms = 1 s. A failed send ends the wait
							// with no reply.
							if (Device.IsCobraNet && (ifir % 4) == 0)
							{
								Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value = null;
								while (Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == null && Device.SendMessage("Beamsteering.Read FIR Data", Objects.Device.Message.FormatType.Binary))
								{
									for (int counter = 0; counter < 100 && Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == null; ++counter)
										Thread.Sleep(10);
								}
								// A read-back that differs from the last block sent, including no
								// reply at all, sets row to iADAU and leaves the coefficient loop.
								// When (iADAU + 1) is not a multiple of 12, as with iADAU 12, the
								// row loop then skips its group check and ends after its
								// increment. The status text left at that point decides whether
								// the attempt is retried.
								if (Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value != last_block_hex)
								{
									row = iADAU;
									BIN = itimesample;
									break;
								}
							}
						}
					}
					// After the twelfth row of each group (rows 11, 23, and so on) the group is
					// verified, 500 ms after its last block was sent.
					if ((row + 1) % 12 == 0)
					{
						Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending FIR data to " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
						Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value);

						Thread.Sleep(500);
						// IsIEEE_1722_1, IsDante and IsmDNS columns answer through
						// "Beamsteering.FIR Data Written". The reply is awaited for up to 15 s
						// from start in total, polled every 100 ms, with the request repeated on
						// every 50th poll. trycounter restarts each time round the outer loop.
						if (Device.IsIEEE_1722_1 || Device.IsDante || Device.IsmDNS)
						{
							DateTime start = DateTime.Now;
							while (true)
							{
								int trycounter = 0;
								Device.Attributes["Beamsteering.FIR Data Written"].Value = null;
								Device.SendMessage("Beamsteering.Check Written", Objects.Device.Message.FormatType.Binary);
								while (Device.Attributes["Beamsteering.FIR Data Written"].Value == null && (DateTime.Now - start).TotalSeconds < 15)
								{
									Thread.Sleep(100);
									if (++trycounter % 50 == 0)
									while (Device.SendMessage("Beamsteering.Check Written", Objects.Device.Message.FormatType.Binary) == false && Device.IsNetworkError == false) ;
								}
								string fir_written_data = Device.Attributes["Beamsteering.FIR Data Written"].Value;
								// Success needs the reply to equal this exact string. Anything
								// else, including null, repeats the check until the 15 s window
								// closes. A "Failed" outcome leaves the row loop at once, so later
								// groups are not sent and the attempt loop moves on to its next
								// attempt.
								if ("3FFFFFFFFFFFFFFFFFFFFFFF".Equals(fir_written_data))
								{
									Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
									break;
								}
								else if ((DateTime.Now - start).TotalSeconds >= 15)
								{
									Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Failed!";
									break;
								}
								Thread.Sleep(150);
							}
							Thread.Sleep(100);
							if ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Failed"))
							{
								break;
							}
						}
						else
						{
							// Other devices read the FIR data back and compare it with
							// last_block_hex, the final block of the group just sent. The check
							// repeats every 150 ms for up to 10 s from start.
							DateTime start = DateTime.Now;
							while (true)
							{
								Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value = null;
								// The request is resent while no reply has arrived and SendMessage
								// returns true, with up to 1 s of waiting after each send. If
								// SendMessage returns false, the wait ends at once and the
								// comparison below fails for this round.
								while (Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == null && Device.SendMessage("Beamsteering.Read FIR Data", Objects.Device.Message.FormatType.Binary))
								{
									for (int counter = 0; counter < 100 && Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == null; ++counter)
										Thread.Sleep(10);
								}
								if (Device.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == last_block_hex)
								{
									Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
									break;
								}
								else if ((DateTime.Now - start).TotalSeconds >= 10)
								{
									Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Failed!";
									break;
								}
								Thread.Sleep(150);
							}
							Thread.Sleep(100);
						}
					}
				}
				// As in the metadata phase, "Done" in the status ends the attempts, and the report
				// line below reads the same text.
				if ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done"))
				{
					break;
				}
			}
			report += "FIR Data " + ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done") ? "OK" : "Failed") + Environment.NewLine;

			return report;
		}

		/// <summary>
		/// Writes the array's beam steering to each related column configuration and returns one
		/// report per column, indexed by array position. A tICC24_3 configuration whose first
		/// related configuration is tIUP12_2 is handed to SaveTo_ICC24_3_ICC24_3 instead.
		/// Exceptions from one column's write are caught: that column's entry stays null and the
		/// remaining columns are still written.
		/// </summary>
		public override string[] SaveToArray()
		{
			if (_GetRHArrayType(DeviceConfiguration) == RHArrayType.tICC24_3)
			{
				var other_side = (((RegistryObjectCollection)DeviceConfiguration.RelatedObjects[typeof(Objects.Device.Configuration)])[0].Data as Objects.Device.Configuration);
				if (_GetRHArrayType(other_side) == RHArrayType.tIUP12_2)
				{
					return SaveTo_ICC24_3_ICC24_3();
				}
			}
			if (Device != null) Device.RegistryObject.ObservableProperties["IsBusy"].Value = true;
			DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
			DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
			DeviceConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Writing to Array...";

			int total_columns = Convert.ToInt32(DeviceConfiguration.Attributes["Total Columns"].Value, 10);
			var ret_val = new string[total_columns];
			for (int column_index = 0; column_index < total_columns; column_index++)
			{
				// Column N (zero-based) uses related configuration N. When that configuration has
				// a Device, the Device's CurrentConfiguration takes its place. It is first set to
				// a single column and given this column's stored data under the key for index N.
				var configuration = ((RegistryObjectCollection)DeviceConfiguration.RelatedObjects[typeof(Objects.Device.Configuration)])[column_index].Data as Objects.Device.Configuration;
				if (configuration.Device != null)
				{
					var config = configuration.Device.CurrentConfiguration;

					config.Attributes["Total Columns"].Value = "1";
					config.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Lobe Data"].Value = configuration.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Lobe Data"].Value;
					config.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Focal Point Data"].Value = configuration.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Focal Point Data"].Value;
					config.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Audience Data"].Value = configuration.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Audience Data"].Value;
					configuration = config;
				}
				configuration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
				configuration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
				// Each column device is addressed as its own column "00", and "Column Position 0"
				// records its place in the array, so column_position below is column_index + 1.
				configuration.Attributes["Column Index"].Value = "00";
				configuration.Attributes["Column Position 0"].Value = column_index.ToString();

				lock (configuration.RegistryObject)
				{
					try
					{
						// The report is stored at column_position - 1, which equals column_index
						// here.
						var column_position = Convert.ToInt32(configuration.Attributes["Column Position 0"].Value) + 1;
						ret_val[column_position - 1] = SaveToArrayColumn(configuration, "00", column_position);
					}
					catch (Exception)
					{
					}
					finally
					{
						// The finally block restores this column's ready and writing flags even
						// when the write throws.
						configuration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
						configuration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
					}
				}
			}
			{
				// force update
				var lof = DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].Value;
				// The three column 00 values are read, and "Working Memory Lobe Data Present"
				// raises a change notification on its Value without the value itself changing.
				var lof1 = DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Value;
				var lof2 = DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].Value;
				DeviceConfiguration.Attributes["Working Memory Lobe Data Present"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
			
				DeviceConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = " ";
				DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
				DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
			}

			if (Device != null) Device.RegistryObject.ObservableProperties["IsBusy"].Value = false;
			return ret_val;
		}
		/// <summary>
		/// Variant of SaveToArray in which each related configuration carries two columns: related
		/// configuration k serves array columns 2k and 2k + 1. Flags, status, per-column exception
		/// handling and the returned report array work as in SaveToArray.
		/// </summary>
		private string[] SaveTo_ICC24_3_ICC24_3()
		{
			if (Device != null) Device.RegistryObject.ObservableProperties["IsBusy"].Value = true;
			DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
			DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
			DeviceConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Writing to Array...";

			int total_columns = Convert.ToInt32(DeviceConfiguration.Attributes["Total Columns"].Value, 10);
			var ret_val = new string[total_columns];
			for (int column_index = 0; column_index < total_columns; column_index++)
			{
				// For example, column_index 3 gives array_index 1 and side_index 1. That selects
				// the second related configuration, addressed as column "01" with "Column Position
				// 01" set to "3", so its report lands in slot 3 and PosInArray is 4.
				int array_index = column_index / 2;
				int side_index = column_index % 2;
				var configuration = ((RegistryObjectCollection)DeviceConfiguration.RelatedObjects[typeof(Objects.Device.Configuration)])[array_index].Data as Objects.Device.Configuration;
				if (configuration.Device != null)
				{
					var config = configuration.Device.CurrentConfiguration;

					// A Device's CurrentConfiguration is set to two columns and given only this
					// side's stored data.
					config.Attributes["Total Columns"].Value = "2";
					config.Attributes["Microcontroller.Column 0" + side_index + ".Beamsteering Lobe Data"].Value = configuration.Attributes["Microcontroller.Column 0" + side_index + ".Beamsteering Lobe Data"].Value;
					config.Attributes["Microcontroller.Column 0" + side_index + ".Beamsteering Focal Point Data"].Value = configuration.Attributes["Microcontroller.Column 0" + side_index + ".Beamsteering Focal Point Data"].Value;
					config.Attributes["Microcontroller.Column 0" + side_index + ".Beamsteering Audience Data"].Value = configuration.Attributes["Microcontroller.Column 0" + side_index + ".Beamsteering Audience Data"].Value;
					configuration = config;
				}
				configuration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
				configuration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
				configuration.Attributes["Column Index"].Value = "0" + side_index;
				configuration.Attributes["Column Position 0" + side_index].Value = column_index.ToString();

				lock (configuration.RegistryObject)
				{
					try
					{
						var column_position = Convert.ToInt32(configuration.Attributes["Column Position 0" + side_index].Value) + 1;
						ret_val[column_position - 1] = SaveToArrayColumn(configuration, "0" + side_index, column_position);
					}
					catch (Exception)
					{
					}
					finally
					{
						configuration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
						configuration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
					}
				}
			}
			{
				// force update
				var lof = DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].Value;
				var lof1 = DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Audience Data"].Value;
				var lof2 = DeviceConfiguration.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].Value;
				DeviceConfiguration.Attributes["Working Memory Lobe Data Present"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

				DeviceConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = " ";
				DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
				DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
			}

			if (Device != null) Device.RegistryObject.ObservableProperties["IsBusy"].Value = false;
			return ret_val;
		}
		/// <summary>
		/// Encodes one column from DeviceConfiguration's shared project and array and stores it in
		/// columnConfiguration. It then sends metadata and FIR data through columnConfiguration,
		/// with up to three attempts each. posInArray selects the column's rows of the FIR table;
		/// columnIndex is the hardware index, such as "00" or "01". It returns the device name
		/// followed by "Metadata OK/Failed" and "FIR Data OK/Failed" lines.
		/// </summary>
		private string SaveToArrayColumn(Objects.Device.Configuration columnConfiguration, string columnIndex, int posInArray)
		{
			var ColumnDevice = columnConfiguration.Device;
			string report = columnConfiguration.DeviceName + ":" + Environment.NewLine;

			columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes = new byte[256];
			RHProject project = DeviceConfiguration.GetRelatedObject(typeof(RHProject), 0).Data as RHProject;
			RHArray array = DeviceConfiguration.GetRelatedObject(typeof(RHArray), 0).Data as RHArray;
			RHColumn column = new RHColumn(project);
			column.Array = array;

			// column_digit is the second character of columnIndex and only chooses the CobraNet
			// pauses. When it is not "0" the pause is 300 ms; when it is "0" the pause is 100 ms,
			// or 200 ms after FIR blocks.
			string column_digit = columnIndex.Substring(1, 1);
			column.PosInArray = posInArray;
			column.HardwareID = Convert.ToInt32(columnIndex, 10);
			var column_data = column.OfflineData;

			columnConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = column_data.Encode(true);
			columnConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].ValueBytes = array.EncodeExtra(true);
			columnConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].ValueBytes = column_data.EncodeFP();
			columnConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value = columnConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
			columnConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value = columnConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
			columnConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value = columnConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
			// The group configuration keeps a copy of the encoded data under the key built from
			// columnConfiguration's own "Column Index".
			DeviceConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value = columnConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
			DeviceConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value = columnConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
			DeviceConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value = columnConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;

			float[,] fir_data;

			// send metadata
			// try up to three times
			for (int attempt = 0; attempt < 3; attempt++)
			{
				columnConfiguration.Attributes["Preset"].Value = "FF";
				columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending metadata to " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value);
				columnConfiguration.SendMessage("Beamsteering.Send Lobe Data", Objects.Device.Message.FormatType.Binary);
				if (columnConfiguration.IsCobraNet) Thread.Sleep(column_digit != "0" ? 300 : 100);
				columnConfiguration.SendMessage("Beamsteering.Send Audience Data", Objects.Device.Message.FormatType.Binary);
				if (columnConfiguration.IsCobraNet) Thread.Sleep(column_digit != "0" ? 300 : 100);
				columnConfiguration.SendMessage("Beamsteering.Send Focal Point Data", Objects.Device.Message.FormatType.Binary);
				if (columnConfiguration.IsCobraNet) Thread.Sleep(column_digit != "0" ? 300 : 100);
				columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending metadata to " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Done!";

				System.Threading.Thread.Sleep(100);
				columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value);
				// Unlike SaveToColumn, this check covers only IsIEEE_1722_1 and IsDante. IsmDNS
				// columns go through the read-back branch.
				if (columnConfiguration.IsIEEE_1722_1 || columnConfiguration.IsDante)
				{
					DateTime start = DateTime.Now;
					while (true)
					{
						columnConfiguration.Attributes["Beamsteering.Metadata Written"].Value = null;
						columnConfiguration.SendMessage("Beamsteering.Check Written", Objects.Device.Message.FormatType.Binary);
						while (columnConfiguration.Attributes["Beamsteering.Metadata Written"].Value == null && (DateTime.Now - start).TotalSeconds < 5)
						{
							Thread.Sleep(10);
						}
						if (columnConfiguration.Attributes["Beamsteering.Metadata Written"].Value != null && columnConfiguration.Attributes["Beamsteering.Metadata Written"].Value.EndsWith("07"))
						{
							columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Done!";
							break;
						}
						else if ((DateTime.Now - start).TotalSeconds >= 5)
						{
							columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Failed!";
							break;
						}
						Thread.Sleep(150);
					}
				}
				else
				{
					string lobe_data = columnConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
					string audience_data = columnConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
					string focal_data = columnConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
					// The read-back goes through columnConfiguration's own BeamSteeringManager
					// rather than this instance, and the compared buffers are
					// columnConfiguration's attributes.
					columnConfiguration.BeamSteeringManager.GetFromDevice("FF");
					if (columnConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value == lobe_data &&
						columnConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value == audience_data &&
						columnConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value == focal_data)
					{
						column.OnlineData = column.OfflineData;

						columnConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value = columnConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
						columnConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value = columnConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
						columnConfiguration.Attributes["Microcontroller.Column " + columnConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value = columnConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;

						columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Done!";
					}
					else
					{
						columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying metadata for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Failed!";
					}
				}
				if ((columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done"))
				{
					break;
				}
			}
			report += "Metadata " + ((columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done") ? "OK" : "Failed") + Environment.NewLine;

			// Here the FIR table is computed after the metadata phase, once for all FIR attempts.
			fir_data = RHCommunicationBase.getImpResponse(column.OfflineData.lobes, column.Array.ArrayTypeBeamWare1Index, column.Array.PreEQ);

			// write fir for column transposed
			// try up to three times in case of failure
			for (int attempt = 0; attempt < 3; attempt++)
			{
				string last_block_hex = "";
				columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending FIR data to " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value);
				List<byte> chunks = new List<byte>();
				int ifir = 0;
				int ib = 0;
				// Each column sends exactly 12 rows here, whatever the array type, taken at an
				// offset of 12 per array position. The encoding, block size and flush rule match
				// SaveToColumn. No block is read back during sending, and there is one
				// verification after all rows.
				for (int iADAU = 12, itimesample = MagicLibrary.RHFilterDLLHelper.FIRLength, row = 0; row < iADAU; row++)
				{
					for (int BIN = itimesample - 1; BIN >= 0; BIN--)
					{
						float valueOfFIR = fir_data[row + (column.PosInArray - 1) * 12, BIN];
						tribyte tby = new tribyte((int)Math.Round((double)((valueOfFIR + 1) * 16777216f)));

						if (valueOfFIR < 0 && tby.dezimal != 0)
						{
							ColumnDevice.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[ib++] = 255;
							chunks.Add((byte)255);
						}
						else
						{
							if (valueOfFIR == 1)
							{
								ColumnDevice.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[ib++] = 1;
								chunks.Add((byte)1);
								tby = new tribyte(0);
							}
							else
							{
								ColumnDevice.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[ib++] = 0;
								chunks.Add((byte)0);
								tby = new tribyte((int)Math.Round((double)(valueOfFIR * 16777216)));
							}
						}

						chunks.Add(tby.b1);
						ColumnDevice.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[ib++] = tby.b1;
						chunks.Add(tby.b2);
						ColumnDevice.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[ib++] = tby.b2;
						chunks.Add(tby.b3);
						ColumnDevice.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes[ib++] = tby.b3;

						if ((ib % 256 == 0) || (BIN == 0 && (row + 1) % 12 == 0))
						{
							columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].Value = Objects.Device.Message.Format.Content.AsString(columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes, "{0:X2}");
							last_block_hex = columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].Value;
							columnConfiguration.Attributes["Block"].Value = string.Format("{0:X2}", ifir++);
							columnConfiguration.SendMessage("Beamsteering.Send FIR Data", Objects.Device.Message.FormatType.Binary);
							if (columnConfiguration.IsCobraNet) Thread.Sleep(column_digit != "0" ? 300 : 200);
							else if (ColumnDevice.IsDante || ColumnDevice.IsIEEE_1722_1 || ColumnDevice.IsmDNS) Thread.Sleep(60);
							columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes = new byte[256];
							ib = 0;
						}
					}
				}

				// The sending "Done!" status is overwritten at once by the verifying status.
				columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Sending FIR data to " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Done!";
				columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value);

				Thread.Sleep(500);
				if (columnConfiguration.IsIEEE_1722_1 || columnConfiguration.IsDante)
				{
					DateTime start = DateTime.Now;
					while (true)
					{
						int trycounter = 0;
						columnConfiguration.Attributes["Beamsteering.FIR Data Written"].Value = null;
						columnConfiguration.SendMessage("Beamsteering.Check Written", Objects.Device.Message.FormatType.Binary);
						while (columnConfiguration.Attributes["Beamsteering.FIR Data Written"].Value == null && (DateTime.Now - start).TotalSeconds < 15)
						{
							Thread.Sleep(100);
							if (++trycounter % 50 == 0)
							while (columnConfiguration.SendMessage("Beamsteering.Check Written", Objects.Device.Message.FormatType.Binary) == false && Device.IsNetworkError == false) ;
						}
						string fir_written_data = columnConfiguration.Attributes["Beamsteering.FIR Data Written"].Value;
						if ("3FFFFFFFFFFFFFFFFFFFFFFF".Equals(fir_written_data))
						{
							columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Done!";
							break;
						}
						else if ((DateTime.Now - start).TotalSeconds >= 15)
						{
							columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Failed!";
							break;
						}
						Thread.Sleep(150);
					}
					Thread.Sleep(100);
					// A failed IsIEEE_1722_1 or IsDante check ends the FIR attempts without a
					// retry.
					if ((ColumnDevice.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Failed"))
					{
						break;
					}
				}
				else
				{
					DateTime start = DateTime.Now;
					while (true)
					{
						columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value = null;
						// The read request is sent once per round and the reply awaited in 100 ms
						// steps. Because start is fixed, all rounds together are bounded by about
						// 10 s.
						columnConfiguration.SendMessage("Beamsteering.Read FIR Data", Objects.Device.Message.FormatType.Binary);
						// This read-back waits until a reply arrives or the 10-second limit
						// passes.
						while (columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == null && (DateTime.Now - start).TotalSeconds < 10)
						{
							Thread.Sleep(100);
						}
						if (columnConfiguration.Attributes["Microcontroller.Beamsteering FIR Data Read"].Value == last_block_hex)
						{
							columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Done!";
							break;
						}
						else if ((DateTime.Now - start).TotalSeconds >= 10)
						{
							columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying FIR data for " + DeviceProperName(columnConfiguration.Attributes["Column Index"].Value) + " - Failed!";
							break;
						}
						Thread.Sleep(150);
					}
					Thread.Sleep(100);
				}
				if ((columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done"))
				{
					break;
				}
			}
			report += "FIR Data " + ((columnConfiguration.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done") ? "OK" : "Failed") + Environment.NewLine;

			return report;
		}

		/// <summary>
		/// Writes the stored order of every column to the current preset, one column at a time
		/// through SaveMetadataToColumnPreset, with a 50 ms pause after the master column. Only
		/// metadata is sent, no FIR data. Without a Device nothing happens and an empty report is
		/// returned.
		/// </summary>
		public override string SaveMetadataToColumnsPreset()
		{
			if (Device != null)
			{
				DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
				DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
				string report = "";

				int total_columns = Convert.ToInt32(DeviceConfiguration.Attributes["Total Columns"].Value, 10);
				for (int column_index = 0; column_index < total_columns; column_index++)
				{
					if (column_index > 0)
						report += Environment.NewLine;
					DeviceConfiguration.Attributes["Column Index"].Value = "0" + column_index.ToString();

					lock (DeviceConfiguration.RegistryObject)
					{
						report += SaveMetadataToColumnPreset();
					}
					if (column_index == 0 && total_columns > 1)
						Thread.Sleep(50);
				}
				Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = " ";
				DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
				DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();


				return report;
			}
			return "";
		}
		/// <summary>
		/// Re-sends one column's stored lobe data with its position, hardware index and array type
		/// refreshed, rather than re-encoding it from the array. The column is the one named by
		/// DeviceConfiguration's "Column Index", and the target slot is whatever Device's "Preset"
		/// attribute holds. Verification follows SaveToColumn's metadata check, with "order" in the
		/// status text.
		/// </summary>
		protected override string SaveMetadataToColumnPreset()
		{
			string report = "";
			// The lobe bytes come from the column's working key, so that key must be filled, by
			// Save or a read, before this runs. SaveToDevicePreset calls Save just before.
			RHColumnData column_data = new RHColumnData(DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].ValueBytes);
			Device.Attributes["Microcontroller.Beamsteering FIR Data"].ValueBytes = new byte[256];

			string columnIndex = DeviceConfiguration.Attributes["Column Index"].Value.Substring(1, 1);
			report = DeviceProperName(columnIndex) + ":" + Environment.NewLine;

			column_data.PosInArray = Convert.ToInt32(DeviceConfiguration.Attributes["Column Position " + columnIndex].Value, 10) + 1;
			column_data.HardwareID = Convert.ToInt32(DeviceConfiguration.Attributes["Column Index"].Value, 10);
			column_data.ArrayType = Manager._GetRHArrayType(DeviceConfiguration);

			// Focal point and audience data are not re-encoded; the column's stored text is copied
			// into the send buffers as it is.
			DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value;
			DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value;

			if (Device == null)
			{
				// Encode's flag is true when there is no Device; otherwise it is true only for one
				// specific message format of the Device.
				DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = column_data.Encode(true);
			}
			else
			{
				DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].ValueBytes = column_data.Encode(Device.MessageFormatType == Objects.Device.Message.FormatType.Msg26Jan2012Typhoon);
			}

			// With Preset "FF", the encoded data goes back to the working keys. For any other
			// preset it is stored under that preset, for example "Microcontroller.Column 01.Preset
			// 04.Beamsteering Lobe Data".
			if (Device.Attributes["Preset"].Value == "FF")
			{
				DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
				DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
				DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
			}
			else
			{
				DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Preset " + Device.Attributes["Preset"].Value + ".Beamsteering Lobe Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
				DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Preset " + Device.Attributes["Preset"].Value + ".Beamsteering Focal Point Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
				DeviceConfiguration.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Preset " + Device.Attributes["Preset"].Value + ".Beamsteering Audience Data"].Value = DeviceConfiguration.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
			}

			// send metadata
			// try up to three times
			for (int attempt = 0; attempt < 3; attempt++)
			{
				// No Preset is set here; the sends use Device's current Preset value.
				Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Saving order to " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value);
				Device.SendMessage("Beamsteering.Send Lobe Data", Objects.Device.Message.FormatType.Binary);
				if (Device.IsCobraNet) Thread.Sleep(columnIndex != "0" ? 300 : 100);
				Device.SendMessage("Beamsteering.Send Audience Data", Objects.Device.Message.FormatType.Binary);
				if (Device.IsCobraNet) Thread.Sleep(columnIndex != "0" ? 300 : 100);
				Device.SendMessage("Beamsteering.Send Focal Point Data", Objects.Device.Message.FormatType.Binary);
				if (Device.IsCobraNet) Thread.Sleep(columnIndex != "0" ? 300 : 100);

				System.Threading.Thread.Sleep(100);
				Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying order for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value);
				// As in SaveToArrayColumn, only IsIEEE_1722_1 and IsDante devices use the
				// written-check here.
				if (Device.IsIEEE_1722_1 || Device.IsDante)
				{
					DateTime start = DateTime.Now;
					while (true)
					{
						Device.Attributes["Beamsteering.Metadata Written"].Value = null;
						Device.SendMessage("Beamsteering.Check Written", Objects.Device.Message.FormatType.Binary);
						while (Device.Attributes["Beamsteering.Metadata Written"].Value == null && (DateTime.Now - start).TotalSeconds < 5)
						{
							Thread.Sleep(10);
						}
						if (Device.Attributes["Beamsteering.Metadata Written"].Value != null && Device.Attributes["Beamsteering.Metadata Written"].Value.EndsWith("07"))
						{
							Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying order for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
							break;
						}
						else if ((DateTime.Now - start).TotalSeconds >= 5)
						{
							Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying order for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Failed!";
							break;
						}
						Thread.Sleep(150);
					}
				}
				else
				{
					string lobe_data = Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
					string audience_data = Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;
					string focal_data = Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
					GetFromDevice("FF");
					if (Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value == lobe_data &&
						Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value == audience_data &&
						Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value == focal_data)
					{
						// On a match, the read-back values are stored in Device's working keys for
						// the column. Unlike SaveToColumn, no RHColumn OnlineData is updated.
						Device.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Lobe Data"].Value = Device.Attributes["Microcontroller.Beamsteering Lobe Data"].Value;
						Device.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Focal Point Data"].Value = Device.Attributes["Microcontroller.Beamsteering Focal Point Data"].Value;
						Device.Attributes["Microcontroller.Column " + DeviceConfiguration.Attributes["Column Index"].Value + ".Beamsteering Audience Data"].Value = Device.Attributes["Microcontroller.Beamsteering Audience Data"].Value;

						Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying order for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Done!";
					}
					else
					{
						Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value = "Verifying order for " + DeviceProperName(DeviceConfiguration.Attributes["Column Index"].Value) + " - Failed!";
					}
				}
				if ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done"))
				{
					break;
				}
			}

			report += "Metadata " + ((Device.Attributes["Microcontroller.Beamsteering Status"].RegistryObject.ObservableProperties["Value"].Value as string).Contains("Done") ? "OK" : "Failed") + Environment.NewLine;

			return report;
		}

		/// <summary>
		/// Mini units keep the steering order in a preset: every column is encoded from the array and
		/// written, with its metadata only, to the device's current preset.
		/// </summary>
		public override void SaveToDevicePreset()
		{
			// Save runs first because SaveMetadataToColumnPreset rebuilds each column from the
			// working-key lobe bytes that Save writes.
			Save();
			SaveMetadataToColumnsPreset();
		}

		/// <summary>
		/// Builds the export file name from the array type and its lobes. Each lobe adds "-", the
		/// one-based beam center, "_", the lobe size, "_" and the degrees with one decimal. For
		/// example, a lobe with BeamCenter 4, LobeSize 3 and 10 degrees gives
		/// "TYPE_lobes-5_3_10.0.xglc", and with no lobes the name is "TYPE_.xglc". The degrees use
		/// the current culture, so a comma may appear as the decimal separator.
		/// </summary>
		public override string GenerateFileName_XGLC()
		{
			var Array = this.DeviceConfiguration.GetRelatedObject(typeof(RHArray), 0).Data as RHArray;
			string lobes = (Array.Lobes.Count > 0) ? "lobes" : "";
			foreach (var lobe in Array.Lobes)
			{
				lobes = lobes + "-" + (lobe.BeamCenter + 1).ToString() + "_" + lobe.LobeSize + "_" + lobe.Degrees.ToString("F1");
			}
			lobes = _GetRHArrayType(DeviceConfiguration).ToString() + "_" + lobes + ".xglc";
			return lobes;
		}
		/// <summary>
		/// Writes an XGLC configuration to FileName_XGLC and, per column and channel, an .etx
		/// frequency-response file and a .txt coefficient file in the same directory. The header is
		/// written first, then one step per column, then the writer is closed. StreamWriter_XGLC is
		/// shared by all three steps and only usable between Start and Finish.
		/// </summary>
		public override void Export_EASE_Data()
		{
			string directory = (new FileInfo(FileName_XGLC)).DirectoryName + Path.DirectorySeparatorChar;
			GenerateEASEFiles_Start(DeviceConfiguration);

			DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
			DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();

			int total_columns = Convert.ToInt32(DeviceConfiguration.Attributes["Total Columns"].Value, 10);
			for (int column_index = 0; column_index < total_columns; column_index++)
			{
				// For array configurations, each column comes from its related configuration, set
				// up as in SaveToArray (single column, index "00", position column_index).
				// Otherwise the column index on DeviceConfiguration itself selects the column.
				// Contains("Array") also matches "Array Group" types.
				if (DeviceConfiguration.ConfigurationType.Contains("Array"))
				{
					var configuration = ((RegistryObjectCollection)DeviceConfiguration.RelatedObjects[typeof(Objects.Device.Configuration)])[column_index].Data as Objects.Device.Configuration;
					if (configuration.Device != null)
					{
						var config = configuration.Device.CurrentConfiguration;

						config.Attributes["Total Columns"].Value = "1";
						config.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Lobe Data"].Value = configuration.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Lobe Data"].Value;
						config.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Focal Point Data"].Value = configuration.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Focal Point Data"].Value;
						config.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Audience Data"].Value = configuration.Attributes["Microcontroller.Column 0" + column_index + ".Beamsteering Audience Data"].Value;
						configuration = config;
					}
					configuration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
					configuration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
					configuration.Attributes["Column Index"].Value = "00";
					configuration.Attributes["Column Position 0"].Value = column_index.ToString();

					lock (configuration.RegistryObject)
					{
						GenerateEASEFiles_Step(directory, configuration, column_index);
					}
				}
				else
				{
					// DeviceConfiguration's own column index selects the column, as in
					// SaveToColumns.
					DeviceConfiguration.Attributes["Column Index"].Value = "0" + column_index.ToString();
					lock (DeviceConfiguration.RegistryObject)
					{
						GenerateEASEFiles_Step(directory, DeviceConfiguration, column_index);
					}
				}
			}
			// An exception in a step skips Finish, leaving the XGLC writer open and the writing
			// flags set.
			GenerateEASEFiles_Finish();

			DeviceConfiguration.Attributes["WritingBeamSteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
			DeviceConfiguration.Attributes["IsBeamSteeringReady"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
		}
		/// <summary>
		/// Opens StreamWriter_XGLC, replacing any existing file, and writes the GLC header and a
		/// single element. The element's input count is 12 per column, so two columns give 24
		/// inputs and box type "keyICC24-3". The writer stays open for the step calls.
		/// </summary>
		protected void GenerateEASEFiles_Start(Objects.Device.Configuration _device_configuration)
		{
			StreamWriter_XGLC = new StreamWriter(FileName_XGLC);
			StreamWriter_XGLC.WriteLine("\"GLC\"");
			StreamWriter_XGLC.WriteLine("\"Format\", \"GLL Configuration\"");
			StreamWriter_XGLC.WriteLine("\"FormatVersion\", \"1.0\"");
			StreamWriter_XGLC.WriteLine("");
			StreamWriter_XGLC.WriteLine("\"Configuration\"");

			string UsedSystem = "Iconyx Compact Series";
			StreamWriter_XGLC.WriteLine("\t\"Used System\", \"" + UsedSystem + "\", \"keyArrayLine\", \"LA\", 1.00, \"ObveVan\"");
			StreamWriter_XGLC.WriteLine("\t\"Frame\", \"keyFrame\"");
			StreamWriter_XGLC.WriteLine("\t\"Pinpoint Used\", \"No\"");
			StreamWriter_XGLC.WriteLine("\t\"Pinpoint\", 0");
			StreamWriter_XGLC.WriteLine("\t\"Angle\", 0.00");
			int Elements = 1;
			StreamWriter_XGLC.WriteLine("\t\"Elements\", " + Elements);

			StreamWriter_XGLC.WriteLine("\t\t\"Element\"");
			string BoxType = _device_configuration.Model.Replace(" Array Group", "");
			int total_columns = Convert.ToInt32(_device_configuration.Attributes["Total Columns"].Value, 10);
			int inputs = 12 * total_columns;
			string BoxTypeComplete = "keyICC" + inputs + "-3";
			StreamWriter_XGLC.WriteLine("\t\t\t\"Box Type\", \"" + BoxTypeComplete + "\"");
			StreamWriter_XGLC.WriteLine("\t\t\t\"Connecting Angle\", 0.00");
			StreamWriter_XGLC.WriteLine("\t\t\t\"Gain\", 0.00");
			StreamWriter_XGLC.WriteLine("\t\t\t\"Input Config\", \"InputConfig\"");
			StreamWriter_XGLC.WriteLine("\t\t\t\t\"Inputs\", " + inputs);
		}
		/// <summary>
		/// Writes the per-channel .txt files, then appends one column's 12 inputs to the open XGLC
		/// file and writes a matching .etx file per channel. _element is the zero-based column
		/// number and selects table rows _element × 12 to _element × 12 + 11, so element 1 uses
		/// rows 12 to 23. The array's FIR table is recomputed for every column.
		/// </summary>
		protected void GenerateEASEFiles_Step(string _directory, Objects.Device.Configuration _device_configuration, int _element)
		{
			int iADAU = 12;
			RHProject project = _device_configuration.GetRelatedObject(typeof(RHProject), 0).Data as RHProject;
			RHArray array = _device_configuration.GetRelatedObject(typeof(RHArray), 0).Data as RHArray;
			RHColumn column = new RHColumn(project);
			column.Array = array;

			column.PosInArray = _element + 1;
			column.HardwareID = Convert.ToInt32(_device_configuration.Attributes["Column Index"].Value, 10);
			var column_data = column.OfflineData;
			float[] freq = null;
			float[,] fir_data = RHCommunicationBase.getImpResponse(column.OfflineData.lobes, column.Array.ArrayTypeBeamWare1Index, column.Array.PreEQ, ref freq);

			GenerateCLIOFile(_directory, _element, fir_data);

			// 251 frequency points spaced 24000 / 250 = 96 Hz cover 0 to 24000 Hz.
			int iFreq = 251;
			float[] FreqValues = new float[iFreq];
			double[] Re = new double[iFreq];
			double[] Im = new double[iFreq];
			float deltaF = 24000.0f / (iFreq - 1);
			for (int i = 0; i < iADAU; i++)
			{
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\"Input\"");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\"Internal Filter\", \"keyFilterDef1\"");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\"External Filter\"");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"GFB\"");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"Format\", \"General Lspk\"");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"FormatVersion\", \"1.0\"");
				StreamWriter_XGLC.WriteLine("");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"Bypass\", \"No\"");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"Gain\", 0.00");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"Delay\", 0.00");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"Invert Polarity\", \"No\"");
				StreamWriter_XGLC.WriteLine("");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\"Filters\", 1");
				// The filter file name combines the array type, the element and the one-based
				// channel, for example "TYPE_box 1_FIR ch 3.etx". The same name is written into
				// the XGLC file and used for the .etx file in _directory.
				string FilterName = _GetRHArrayType(_device_configuration).ToString() + "_box " + _element + "_FIR ch " + (i + 1).ToString() + ".etx";
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\"Filter\", \"" + FilterName + "\", \"\"");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Kind of Filter\", \"FIR Filter\"");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Bypass\", \"No\"");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Gain\", 0.00");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Delay\", 0.00");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Frequency Samples\"," + iFreq);
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Time Samples\", 500");
				StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\"Sample Rate\", 48000.00");

				// The .etx header stamps the current time twice, in en-US general format.
				// StreamWriter replaces an existing file of the same name.
				using (StreamWriter sr = new StreamWriter(_directory + FilterName))
				{
					sr.WriteLine("* SDA\tetx");
					sr.WriteLine("* Version\t1. 0. 3\t" + DateTime.Now.ToString("G", new CultureInfo("en-US")));
					sr.WriteLine("* Dll-Version\t1. 1. 3.8");
					sr.WriteLine("");
					sr.WriteLine("* Files\t1");
					sr.WriteLine("* FileHeader\t1");
					sr.WriteLine("* Channels\t1");
					sr.WriteLine("* SampleRate[Hz]\t48000");
					sr.WriteLine("* DataType\tFrequency(Real + Imag)");
					sr.WriteLine("* DataSubType\tTransfer Function");
					sr.WriteLine("* Unit\tValue");
					sr.WriteLine("* Complex\tyes");
					sr.WriteLine("* X-Values\tyes");
					sr.WriteLine("* FileDate\t" + DateTime.Now.ToString("G", new CultureInfo("en-US")));
					sr.WriteLine("* TimeSamples\t500");
					sr.WriteLine("* Data\t" + iFreq + "\tLines");
					sr.WriteLine("Hz\tValue\tValue");

					// The frequency arrays are shared across the 12 channels, so they are reset
					// before each channel's sums.
					for (int k = 0; k < iFreq; k++)
					{
						Re[k] = 0.0;
						Im[k] = 0.0;
						FreqValues[k] = k * deltaF;
					}
					// Each point is a direct DFT of the channel's coefficients at bin k, with N =
					// FIRLength: Re sums h[l]·cos(2πkl/N) and Im sums h[l]·sin(2πkl/N). Im is then
					// negated, giving the e^(-j2πkl/N) convention. The bin spacing is 48000 / N
					// Hz, which matches the 96 Hz labels when N is 500, the "Time Samples" value
					// written above. The work is 251 × N terms per channel.
					for (int k = 0; k < iFreq; k++)
					{
						for (int l = 0; l < MagicLibrary.RHFilterDLLHelper.FIRLength; l++)
						{
							Re[k] += fir_data[_element * iADAU + i, l] * Math.Cos((2 * Math.PI) * k * l / MagicLibrary.RHFilterDLLHelper.FIRLength);
							Im[k] += fir_data[_element * iADAU + i, l] * Math.Sin((2 * Math.PI) * k * l / MagicLibrary.RHFilterDLLHelper.FIRLength);
						}
						Im[k] = -Im[k];
						sr.WriteLine(FreqValues[k] + "\t" + Re[k] + "\t" + Im[k]);
						// The XGLC sample line uses en-US formatting, with two decimals for Hz and
						// nine for the values. The .etx data line above uses the current culture's
						// default formatting.
						StreamWriter_XGLC.WriteLine("\t\t\t\t\t\t\t\t\t\t\"Sample\", " + FreqValues[k].ToString("F2", new CultureInfo("en-US")) + ", " + Re[k].ToString("F9", new CultureInfo("en-US")) + ", " + Im[k].ToString("F9", new CultureInfo("en-US")));
					}
					sr.Close();
				}
				StreamWriter_XGLC.WriteLine("");
				StreamWriter_XGLC.WriteLine("");
			}
			StreamWriter_XGLC.WriteLine("");
			StreamWriter_XGLC.WriteLine("");
		}
		/// <summary>
		/// Writes one .txt file per channel, 12 per element. Each line holds a time value, the
		/// coefficient from the element's table row, and a constant "0" imaginary part.
		/// </summary>
		private void GenerateCLIOFile(string _directory, int _element, float[,] fir_data)
		{
			for (int i = 0; i < 12; i++)
			{
				// timestep is sampling / 500, about 2.0833e-5 s, and sample l is written at l ×
				// timestep. The numbers use current-culture formatting.
				double sampling = 0.010416666977107525;
				double timestep = sampling / 500;
				string FilterName = _GetRHArrayType(DeviceConfiguration).ToString() + "_box " + _element + "_FIR ch " + (i + 1).ToString() + ".txt";
				using (StreamWriter sr = new StreamWriter(_directory + FilterName))
				{
					sr.WriteLine("Time [s] \tReal Value\tImag Value");
					for (int l = 0; l < MagicLibrary.RHFilterDLLHelper.FIRLength; l++)
					{
						sr.WriteLine((l * timestep).ToString() + " \t" + fir_data[_element * 12 + i, l].ToString() + " \t" + "0");
					}
					sr.Close();
				}
			}
		}
		/// <summary>
		/// Closing flushes the XGLC file. GenerateEASEFiles_Start must run again before another
		/// export writes to StreamWriter_XGLC.
		/// </summary>
		protected void GenerateEASEFiles_Finish()
		{
			StreamWriter_XGLC.Close();
		}

		/// <summary>
		/// Writes a single-column export into _directory, creating the directory if needed. The
		/// output is one .xglc file named from the lobes and twelve "FIR ch N.etx" files beside it.
		/// The channel loop reads table rows 0 to 11. Dates and numbers use the current culture
		/// here, unlike the en-US output of GenerateEASEFiles_Step.
		/// </summary>
		protected void GenerateEASEFile(string _directory)
		{
			RHProject project = this.DeviceConfiguration.GetRelatedObject(typeof(RHProject), 0).Data as RHProject;
			RHArray array = this.DeviceConfiguration.GetRelatedObject(typeof(RHArray), 0).Data as RHArray;
			RHColumn column = new RHColumn(project);
			column.Array = array;
			string columnIndex = DeviceConfiguration.Attributes["Column Index"].Value.Substring(1, 1);
			column.PosInArray = Convert.ToInt32(DeviceConfiguration.Attributes["Column Position " + columnIndex].Value, 10) + 1;
			column.HardwareID = Convert.ToInt32(DeviceConfiguration.Attributes["Column Index"].Value, 10);
			var column_data = column.OfflineData;
			float[,] fir_data = RHCommunicationBase.getImpResponse(column.OfflineData.lobes, column.Array.ArrayTypeBeamWare1Index, column.Array.PreEQ);

			int iFreq = 251;
			float[] FreqValues = new float[iFreq];
			double[] Re = new double[iFreq];
			double[] Im = new double[iFreq];
			float deltaF = 24000.0f / (iFreq - 1);
			string lobes = (array.Lobes.Count > 0) ? "lobes" : "";
			foreach (var lobe in array.Lobes)
			{
				lobes = lobes + "-" + (lobe.BeamCenter + 1).ToString() + "_" + lobe.LobeSize + "_" + lobe.Degrees.ToString("F1");
			}

			if (!Directory.Exists(_directory))
			{
				Directory.CreateDirectory(_directory);
			}

			// The file name is a fixed prefix plus the lobe text built above, ending for example
			// in "_lobes-5_3_10.0.xglc". StreamWriter replaces an existing file.
			using (StreamWriter sw = new StreamWriter(_directory + "ObveVan_Iconyx Compact Series_" + lobes + ".xglc"))
			{
				sw.WriteLine("\"GLC\"");
				sw.WriteLine("\"Format\", \"GLL Configuration\"");
				sw.WriteLine("\"FormatVersion\", \"1.0\"");
				sw.WriteLine("");
				sw.WriteLine("\"Configuration\"");
				sw.WriteLine("\t\"Used System\", \"Iconyx Compact Series\", \"keyArrayLine\", \"LA\", 1.00, \"ObveVan\"");
				sw.WriteLine("\t\"Frame\", \"keyFrame\"");
				sw.WriteLine("\t\"Pinpoint Used\", \"No\"");
				sw.WriteLine("\t\"Pinpoint\", 0");
				sw.WriteLine("\t\"Angle\", 0.00");
				sw.WriteLine("\t\"Elements\", " + 1);
				sw.WriteLine("\t\t\"Element\"");
				sw.WriteLine("\t\t\t\"Box Type\", \"keyIC12-3\"");
				sw.WriteLine("\t\t\t\"Connecting Angle\", 0.00");
				sw.WriteLine("\t\t\t\"Gain\", 0.00");
				sw.WriteLine("\t\t\t\"Input Config\", \"InputConfig\"");
				sw.WriteLine("\t\t\t\t\"Inputs\", " + 12);
				for (int ch = 0; ch < 12; ch++)
				{
					sw.WriteLine("\t\t\t\t\t\"Input\"");
					sw.WriteLine("\t\t\t\t\t\t\"Internal Filter\", \"keyFilterDef1\"");
					sw.WriteLine("\t\t\t\t\t\t\"External Filter\"");
					sw.WriteLine("\t\t\t\t\t\t\t\"GFB\"");
					sw.WriteLine("\t\t\t\t\t\t\t\"Format\", \"General Lspk\"");
					sw.WriteLine("\t\t\t\t\t\t\t\"FormatVersion\", \"1.0\"");
					sw.WriteLine("");
					sw.WriteLine("\t\t\t\t\t\t\t\"Bypass\", \"No\"");
					sw.WriteLine("\t\t\t\t\t\t\t\"Gain\", 0.00");
					sw.WriteLine("\t\t\t\t\t\t\t\"Delay\", 0.00");
					sw.WriteLine("\t\t\t\t\t\t\t\"Invert Polarity\", \"No\"");
					sw.WriteLine("");
					sw.WriteLine("\t\t\t\t\t\t\t\"Filters\", 1");
					string FilterName = "FIR ch " + (ch + 1).ToString() + ".etx";
					sw.WriteLine("\t\t\t\t\t\t\t\t\"Filter\", \"" + FilterName + "\", \"\"");
					sw.WriteLine("\t\t\t\t\t\t\t\t\t\"Kind of Filter\", \"FIR Filter\"");
					sw.WriteLine("\t\t\t\t\t\t\t\t\t\"Bypass\", \"No\"");
					sw.WriteLine("\t\t\t\t\t\t\t\t\t\"Gain\", 0.00");
					sw.WriteLine("\t\t\t\t\t\t\t\t\t\"Delay\", 0.00");
					sw.WriteLine("\t\t\t\t\t\t\t\t\t\"Frequency Samples\", 251");
					sw.WriteLine("\t\t\t\t\t\t\t\t\t\"Time Samples\", 500");
					sw.WriteLine("\t\t\t\t\t\t\t\t\t\"Sample Rate\", 48000.00");

					using (StreamWriter sr = new StreamWriter(_directory + FilterName))
					{
						sr.WriteLine("* SDA\tetx");
						sr.WriteLine("* Version\t1. 0. 3\t" + DateTime.Now.ToString("G"));
						sr.WriteLine("* Dll-Version\t1. 1. 3.8");
						sr.WriteLine("");
						sr.WriteLine("* Files\t1");
						sr.WriteLine("* FileHeader\t1");
						sr.WriteLine("* Channels\t1");
						sr.WriteLine("* SampleRate[Hz]\t48000");
						sr.WriteLine("* DataType\tFrequency(Real + Imag)");
						sr.WriteLine("* DataSubType\tTransfer Function");
						sr.WriteLine("* Unit\tValue");
						sr.WriteLine("* Complex\tyes");
						sr.WriteLine("* X-Values\tyes");
						sr.WriteLine("* FileDate\t" + DateTime.Now.ToString("G"));
						sr.WriteLine("* TimeSamples\t501");
						sr.WriteLine("* Data\t251\tLines");
						sr.WriteLine("Hz\tValue\tValue");

						// This is the same DFT as in GenerateEASEFiles_Step, except that the bins
						// are reset inside the frequency loop.
						for (int k = 0; k < iFreq; k++)
						{
							Re[k] = 0.0;
							Im[k] = 0.0;
							FreqValues[k] = k * deltaF;
							for (int l = 0; l < MagicLibrary.RHFilterDLLHelper.FIRLength; l++)
							{
								Re[k] += fir_data[ch, l] * Math.Cos((2 * Math.PI) * k * l / MagicLibrary.RHFilterDLLHelper.FIRLength);
								Im[k] += fir_data[ch, l] * Math.Sin((2 * Math.PI) * k * l / MagicLibrary.RHFilterDLLHelper.FIRLength);
							}
							Im[k] = -Im[k];
							sr.WriteLine(FreqValues[k] + "\t" + Re[k] + "\t" + Im[k]);
							sw.WriteLine("\t\t\t\t\t\t\t\t\t\t\"Sample\", " + FreqValues[k].ToString("F2") + ", " + Re[k].ToString("F9") + ", " + Im[k].ToString("F9"));
						}
						sr.Close();
					}
					sw.WriteLine("");
					sw.WriteLine("");
				}
				sw.WriteLine("");
				sw.WriteLine("");

				sw.Close();
			}
		}
	}
}

/*
 * Connects the AVDECC library to the system registry. UpdateAdapters starts each AVDECC interface
 * that has an IP and registers it under that IP. DiscoverDevices scans the registered interfaces.
 * For each end station that is ready, it creates a registry entry keyed by MAC, creates or reuses
 * a Device for it, and fills in the Device's model data from the device-model dictionary.
 * CheckOnlineDevices then revisits the registered end stations and clears IsCurrentConfiguration
 * when a station's ModelId or project model no longer matches.
 */
using System;
using ManagedAVDECCLib;
using System.Linq;
using System.Collections.Generic;

using ObveVan.DALROTO.Objects;
using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;

namespace ObveVan.DALROTO.Modules.IEEE_1722_1
{
	public class Manager
		: DALROTOObject
	{
		#region Implementation
		/// <summary>
		/// Created once in the constructor; the source of the interfaces that UpdateAdapters
		/// enumerates.
		/// </summary>
		AVDECCManager avdecc;

		public Manager()
		{
			//Register the member objects.
			SystemRegistry.Instance.AddType(typeof(AVDECCInterface));
			SystemRegistry.Instance.AddType(typeof(EndStation));
			SystemRegistry.Instance.AddType(typeof(Objects.Device));
			SystemRegistry.Instance.AddType(typeof(Manager));
			SystemRegistry.Instance.AddType(typeof(DeviceAttributeManager));
			SystemRegistry.Instance.AddType(typeof(DeviceMessageManager));
			SystemRegistry.Instance.AddType(typeof(AVDECCControl));

			//Set up Registry object.
			RegistryObject = new RegistryObject(this);

			avdecc = new AVDECCManager();
		}
		/// <summary>
		/// Holds the ModelId string first seen for each end-station registry index. It is keyed by
		/// position in the EndStation registry list, not by MAC.
		/// </summary>
		Dictionary<int, string> _ModelIds = new Dictionary<int, string>();
		#endregion

		#region Methods
		public void UpdateAdapters()
		{
			// The interface count is read once, before the loop starts.
			for(uint count = avdecc.Interfaces, index = 0; index < count; index++)
			{
				AVDECCInterface avdeccInterface = avdecc.interface_at(index);
				if(!String.IsNullOrEmpty(avdeccInterface.ip))
				{
					// An interface already registered under its IP is skipped, so repeated calls
					// start each interface only once. Interfaces without an IP are never started.
					RegistryObject registryObject = SystemRegistry.Instance[typeof(AVDECCInterface)][avdeccInterface.ip];
					if(registryObject == null)
					{
						avdeccInterface.Start();
						registryObject = new RegistryObject(avdeccInterface, "ip");
						registryObject.RelateObject(SystemRegistry.Instance[typeof(NetworkAdapter)][avdeccInterface.ip]);
					}
				}
			}
		}

		/// <summary>
		/// Discover end stations and return newly found devices.
		/// </summary>
		/// <returns></returns>
		public List<Objects.Device> DiscoverDevices()
		{
			List<Objects.Device> devices = new List<Objects.Device>();

			// The Engineering flag comes from the first Core object, by comparing its value's
			// string form with true.ToString().
			bool engineering = SystemRegistry.Instance["Core"][0].ObservableProperties["Engineering"].Value.ToString() == true.ToString();

			for (int ii = 0; ii < SystemRegistry.Instance[typeof(AVDECCInterface)].Count; ii++)
			{
				AVDECCInterface entry = SystemRegistry.Instance[typeof(AVDECCInterface)][ii].Data as AVDECCInterface;

				// Interfaces whose IP has no registered NetworkAdapter are skipped entirely,
				// including the Poke call at the end of the loop.
				if (SystemRegistry.Instance[typeof(NetworkAdapter)][entry.ip] == null)
					continue;

				EndStation[] endstations = entry.EndStations;
				foreach (EndStation endstation in endstations)
				{
					// Stations whose descriptors are not read yet, or that are disconnected, are
					// left for a later call.
					if (!endstation.DescriptorsRead || !endstation.Connected)
						continue;

					if (engineering && endstation.Controls["WINK"].NumValues == 1 && endstation.FirmwareVersion.Length >= 8) // DSP2 (wink handled differently on DSP1).
					{
						// Both slices need at least eight characters; a shorter FirmwareVersion
						// skips the flush check instead of throwing outside the try block below.
						string versionPart = endstation.FirmwareVersion.Substring(endstation.FirmwareVersion.Length - 5);
						string releasePart = endstation.FirmwareVersion.Substring(1, 7);
						// This is a plain string comparison. For "v1.02.13-12345": versionPart
						// "12345" sorts before "17296", so the first test fails. releasePart
						// "1.02.13" sorts after "1.02.12", and the string starts with "v", so the
						// flush branch runs.
						if (string.Compare("17296", versionPart) < 0 || (endstation.FirmwareVersion.StartsWith("v") && string.Compare("1.02.12", releasePart) <= 0))
						{
							if (!endstation.Controls.Keys.Contains("DSP FLUSH"))
							{
								// Sends a fixed nine-byte message, re-enumerates the station, and
								// skips it for this pass.
								endstation.SendData(new byte[] { 0x52, 0x48, 0x00, 0x00, 0x02, 0x70, 0x31, 0x99, 0x39 }, (uint)9, true);
								endstation.Reenumerate();
								continue;
							}
						}
					}
					
					// Any exception while registering a station abandons the rest of its setup and
					// moves on to the next station.
					try
					{
						// Only end stations not yet registered under their MAC are processed;
						// known stations add nothing to the result.
						RegistryObject endStationObject = SystemRegistry.Instance[typeof(EndStation)][endstation.mac];
						if (endStationObject == null)
						{
							endStationObject = new RegistryObject(endstation, "mac", SystemRegistry.Instance, "");
							RegistryObject entryObject = SystemRegistry.Instance[typeof(Objects.Device)][endstation.mac];
							Objects.Device deviceEntry = null;
							// Only Devices created here go into the returned list. A Device
							// already registered under the MAC is updated but not returned.
							if (entryObject == null)
							{
								deviceEntry = new Objects.Device("", endstation.mac, 0);
								devices.Add(deviceEntry);
							}
							else
								deviceEntry = entryObject.Data as Objects.Device;
							deviceEntry.RelateObject(SystemRegistry.Instance[typeof(NetworkAdapter)][entry.ip]);
							deviceEntry.RelateObject(endStationObject);
							deviceEntry.FirmwareVersion = endstation.FirmwareVersion;
							deviceEntry.SerialNumber = endstation.SerialNumber;

							IEnumerable<string> deviceKeys = SystemDictionaries.DeviceModels.SystemDictionary.GetSubTree("Series.All.Model.Device").Keys;
							// ModelId is matched by its ToString form, so dictionary values must
							// use that exact text.
							string modelId = endstation.ModelId.ToString();
							foreach (string deviceKey in deviceKeys)
							{
								var modelIdEntry = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + deviceKey + ".ModelId"];
								if (modelIdEntry != null)
								{
									//Split up value at wildcards (e.g. ModelId.0i may have values 0x00e7, 0x00e8, 0x00e9 which would be listed as 0x00e7::0x00e8::0x00e9
									string[] modelIds = modelIdEntry.Value.Split("::".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
									foreach (string id in modelIds)
									{
										if (id == modelId)
										{
											deviceEntry.Model = deviceKey;

											//Columns
											var columnsEntry = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + deviceKey + ".Columns"];
											if (columnsEntry != null)
												deviceEntry.Attributes["Total Columns"].Value = columnsEntry.Value;

											//Reorder
											var reorderEntry = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + deviceKey + ".Reorder"];
											if (reorderEntry != null)
												deviceEntry.Attributes["Reorder"].Value = reorderEntry.Value;

											//Coil Test
											var coilTestEntry = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + deviceKey + ".CoilTest"];
											if (coilTestEntry != null)
												deviceEntry.Attributes["Manual Open Coil"].Value = coilTestEntry.Value;

											break;
										}
									}
								}
								// The key scan stops as soon as Model is non-null.
								if (deviceEntry.Model != null)
									break;
							}
							if (engineering)
							{
								if (endstation.Controls.Keys.Contains("DSP FLUSH"))
									deviceEntry.Attributes["Engineering"].Value = true.ToString();
							}
						}
					}
					catch
					{
					}
				}
				// Each interface that has a matching adapter is poked once, after all of its end
				// stations.
				entry.Poke();
			}

			return devices;
		}

		public void CheckOnlineDevices()
		{
			for(int i = 0; i < SystemRegistry.Instance[typeof(EndStation)].Count; i++)
			{
				// An exception for one station skips it, and the scan continues with the next
				// index.
				try
				{
					RegistryObject endStationObject = SystemRegistry.Instance[typeof(EndStation)][i];
					lock (endStationObject)
					{
						RegistryObject deviceObject = endStationObject.GetRelatedObject(typeof(Objects.Device), 0);
						if(deviceObject != null)
						{
							Objects.Device device = deviceObject.Data as Objects.Device;
							// The first visit records the station's ModelId. On later visits, a
							// different ModelId at the same index marks the current configuration
							// as not current.
							if (!_ModelIds.ContainsKey(i))
							{
								_ModelIds.Add(i, (endStationObject.Data as EndStation).ModelId.ToString());
							}
							else
							{
								if (_ModelIds[i] != (endStationObject.Data as EndStation).ModelId.ToString())
								{
									device.CurrentConfiguration.RegistryObject.ObservableProperties["IsCurrentConfiguration"].Value = false;
								}
							}
							if (device.ProjectConfiguration != null)
							{
								// A project configuration whose model differs from the device's
								// model also marks the current configuration as not current.
								if (!device.ProjectConfiguration.Model.Equals(device.Model))
								{
									device.CurrentConfiguration.RegistryObject.ObservableProperties["IsCurrentConfiguration"].Value = false;
								}
							}
							object isOnline = endStationObject.GetRelatedObject(typeof(Objects.Device), 0).ObservableProperties["IsOnline"].Value;

							isOnline = (endStationObject.GetRelatedObject(typeof(Objects.Device), 0).Data as Objects.Device).CurrentConfiguration.RegistryObject.ObservableProperties["IsOnline"].Value;
							// For a grouped configuration, the value is read from its first
							// related Configuration instead.
							if ((deviceObject.Data as Objects.Device).CurrentConfiguration.IsGrouped)
								isOnline = (deviceObject.Data as Objects.Device).CurrentConfiguration.GetRelatedObject(typeof(Objects.Device.Configuration), 0).ObservableProperties["IsOnline"].Value;
						}
					}
				}
				catch
				{
				}
			}
		}

		#endregion
	}
}

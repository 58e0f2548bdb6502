/*
 * Bridges two adapter managers into the shared SystemRegistry by wrapping their adapters, devices
 * and SNMP variables in related RegistryObject entries. The constructor registers the published
 * types and creates the SolreNix and PASSBridge managers. UpdateAdapters registers new adapters
 * from both managers. DiscoverDevices then reads the SolreNix adapters back from the registry
 * rather than from the manager, and ties each device to a Device, DSP manager and NetworkAdapter.
 * CheckOnlineDevices flags duplicate IPs, UpdateOnlineSerials attaches serial channels and
 * protocol handlers, and CreateDeviceAttributes starts endless background polling that keeps
 * variable data current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using SnmpLibrary;
using ObveVan.DALROTO.Objects;
using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;

namespace ObveVan.DALROTO.Modules.CirrusLogic.CobraNet
{
    /// <summary>
    /// Owns one SolreNix manager and one PASSBridge manager for its lifetime; Dispose closes both.
    /// </summary>
    public class Manager :
        IDisposable
    {
        // CobraNet, PASSBridge Manager Objects
        global::CalriLix.SolreNix.Manager SolreNix_Manager;
        /// <summary>
        /// Static, so every Manager instance shares one; UpdateVariableRegistryObject reads
        /// variable values through it.
        /// </summary>
        public static SnmpLibrary.SNMPManager PAPoller2_GetManager;
        /// <summary>
        /// Set to null by Dispose and recreated by UpdateOnlineSerials if it is null when that
        /// method runs.
        /// </summary>
        global::CobraNet.PASSBridge.Manager PASSBridge_Manager;

        /// <summary>
        /// Registers the types this module publishes with SystemRegistry, then creates the two
        /// managers that UpdateAdapters and UpdateOnlineSerials enumerate.
        /// </summary>
        public Manager()
		{
			SystemRegistry.Instance.AddType( typeof( global::CalriLix.SolreNix.Adapter ) );
			SystemRegistry.Instance.AddType( typeof( global::CalriLix.SolreNix.Device ) );
			SystemRegistry.Instance.AddType( typeof( global::CobraNet.PASSBridge.Adapter ) );
			SystemRegistry.Instance.AddType( typeof( global::CobraNet.PASSBridge.Serial ) );

            SystemRegistry.Instance.AddType( typeof( CobraNet.Manager ) );
            SystemRegistry.Instance.AddType( typeof( CobraNet.DSPManager ) );
			SystemRegistry.Instance.AddType( typeof( CobraNet.ManagementInterface ) );
            SystemRegistry.Instance.AddType(typeof(CobraNet.MicrocontrollerManager));

            SystemRegistry.Instance.AddType( typeof( SnmpLibrary.SNMPVariable ) );
			SystemRegistry.Instance.AddType( typeof( CobraNet.DeviceAttribute_Variable ) );
            SystemRegistry.Instance.AddType( typeof( CobraNet.DeviceAttribute_Variable.Converter ) );

            SolreNix_Manager = new global::CalriLix.SolreNix.Manager();
            PASSBridge_Manager = new global::CobraNet.PASSBridge.Manager();
        }
        /// <summary>
        /// Closes each manager and clears its field; a later UpdateOnlineSerials call recreates the
        /// PASSBridge manager, but nothing in this class recreates the SolreNix one.
        /// </summary>
        public void Dispose()
        {
            SolreNix_Manager.close();
            SolreNix_Manager = null;

            PASSBridge_Manager.close();
            PASSBridge_Manager = null;
        }
        /// <summary>
        /// Registers each adapter from the two managers that is not yet in the registry: SolreNix
        /// adapters are keyed by IP, PASSBridge adapters by MAC. Adapters already registered are
        /// skipped, so saved settings and start() apply only the first time an adapter is seen.
        /// </summary>
        public void UpdateAdapters()
        {			
			var pacn_adapters = SolreNix_Manager.adapters;
			for( int adapter_index = 0; adapter_index < pacn_adapters.length; ++ adapter_index )
			{
				// adapter_get resolves each entry of the manager's adapter list to an adapter
				// object.
				var adapter = SolreNix_Manager.adapter_get( pacn_adapters.at( adapter_index ) );

				var adapter_ro = SystemRegistry.Instance[ typeof( global::CalriLix.SolreNix.Adapter ) ][ adapter.ip ];
				if( adapter_ro == null )
				{
					// The second argument names the adapter property used as its registry key,
					// matching the lookup by adapter.ip just above.
					adapter_ro = new RegistryObject( adapter, "ip" );

					// Links the new entry to the NetworkAdapter registered under the same IP; the
					// wireless check further down reads the NetworkAdapter through this relation.
					adapter_ro.RelateObject( SystemRegistry.Instance[ typeof( NetworkAdapter ) ][ adapter.ip ] );

					// Default used when no saved setup matches; the search below overwrites it
					// from stored settings.
					adapter.autoassign = true;

					// Scans stored setups whose Id starts with NetworkSetup for a saved
					// NetworkAdapter with this IP, then copies the saved SolreNix adapter settings
					// related to it. If several match, the last one read wins.
					foreach( var ro in SystemRegistry.Instance[ typeof( Registry.Storage ) ] )
					{
						if( ro.Id.ToString().StartsWith( "NetworkSetup" ) )
						{
							foreach( var ro_so in ro.RelatedObjects[ typeof( RegistryObject.StorageObject ) ] )
							{
								var storage_so = ro_so.Data as RegistryObject.StorageObject;
								if( storage_so.Data is NetworkAdapter &&
									storage_so.ObjectId == adapter.ip )
								{
									foreach( var ro_pacn_so in storage_so.RegistryObject.RelatedObjects[ typeof( RegistryObject.StorageObject ) ] )
									{
										var pacn_so = ro_pacn_so.Data as RegistryObject.StorageObject;
										if( pacn_so.Data is global::CalriLix.SolreNix.Adapter )
										{
											adapter.ip_start = pacn_so.ObservableProperties[ "ip_start" ].Value.ToString();
											adapter.ip_end = pacn_so.ObservableProperties[ "ip_end" ].Value.ToString();
											// Stored values go through their string form, so
											// Convert.ToBoolean accepts only True or False text,
											// in any case, and throws FormatException on anything
											// else.
											adapter.send_reservation = Convert.ToBoolean( pacn_so.ObservableProperties[ "send_reservation" ].Value.ToString() );
											adapter.autoassign = Convert.ToBoolean( pacn_so.ObservableProperties[ "autoassign" ].Value.ToString() );
										}
									}
								}
							}
						}
					}

					// Starts the adapter only when it has a related entry and the linked
					// NetworkAdapter is not Wireless80211; wireless adapters are registered but
					// never started here.
					if( adapter_ro.RelatedObjects.Count > 0 &&
						( adapter_ro.GetRelatedObject( typeof( NetworkAdapter ) ).Data as NetworkAdapter ).NetworkInterfaceType != NetworkInterfaceType.Wireless80211 )
					{
						adapter.start();
					}
				}
			}
			
			var passBridge_adapters = PASSBridge_Manager.adapters;
			for( int adapter_index = 0; adapter_index < passBridge_adapters.length; ++ adapter_index )
			{
				var adapter = PASSBridge_Manager.adapter_get( passBridge_adapters.at( adapter_index ) );

				var adapter_ro = SystemRegistry.Instance[ typeof( global::CobraNet.PASSBridge.Adapter ) ][ adapter.mac ];
				if( adapter_ro == null )
				{
					// Keyed by MAC, so the lookup above and the match below both use the adapter's
					// MAC.
					adapter_ro = new RegistryObject( adapter, "mac" );

					foreach( var network_adapter_ro in SystemRegistry.Instance[ typeof( NetworkAdapter ) ] )
					{
						// The PASSBridge MAC is upper-cased before comparing, so a match needs the
						// NetworkAdapter MAC stored in upper case; only the first wired adapter
						// that matches is related.
						if( ( network_adapter_ro.Data as NetworkAdapter ).MAC == adapter.mac.ToUpper() &&
							( network_adapter_ro.Data as NetworkAdapter ).NetworkInterfaceType != NetworkInterfaceType.Wireless80211 )
						{
							adapter_ro.RelateObject( network_adapter_ro );
							break;
						}
					}
				}
			}			
        }

        /// <summary>
        /// Walks the devices seen by each registered SolreNix adapter and registers each MAC the
        /// first time it appears, linking it to a Device, DSP manager, management interface and
        /// NetworkAdapter. The returned list holds only Device objects created during this call. A
        /// Device that already existed under the MAC is reused and not returned, and a MAC already
        /// registered as a SolreNix device is skipped entirely.
        /// </summary>
        public List<Device> DiscoverDevices()
        {
			var devices = new List<Device>();

			for( int adapter_index = 0; adapter_index < SystemRegistry.Instance[ typeof( global::CalriLix.SolreNix.Adapter ) ].Count; ++ adapter_index )
            {
				var pacn_adapter = SystemRegistry.Instance[ typeof( global::CalriLix.SolreNix.Adapter ) ][ adapter_index ].Data as global::CalriLix.SolreNix.Adapter;

				// Skips adapters whose IP has no NetworkAdapter entry, so the later lookups by
				// pacn_adapter.ip in this loop find one.
				if( SystemRegistry.Instance[ typeof( NetworkAdapter ) ][ pacn_adapter.ip ] == null )
				{
					continue;
				}
				
				// device_first and device_next step through the adapter's devices until a device
				// with valid set to false comes back.
				for( var pacn_device = pacn_adapter.device_first(); pacn_device.valid; pacn_device = pacn_adapter.device_next( pacn_device ) )
				{
					var pacn_device_ro = SystemRegistry.Instance[ typeof( global::CalriLix.SolreNix.Device ) ][ pacn_device.mac ];
					if( pacn_device_ro == null )
					{
						// Creating this entry records the MAC as seen; the null check above then
						// skips this device on every later call, even when this pass leaves it
						// through break or continue.
						pacn_device_ro = new RegistryObject( pacn_device, "mac", SystemRegistry.Instance, "" );

						// CheckOnlineDevices locks the same SolreNix device entries, so the two
						// methods do not work on one device at the same time.
						lock( pacn_device_ro )
						{
							var device_ro = SystemRegistry.Instance[ typeof( Device ) ][ pacn_device.mac ];
							Device device = null;
							if( device_ro == null )
							{
								device = new Device( pacn_device.ip, pacn_device.mac );
								devices.Add( device );
							}
							else
							{
								device = device_ro.Data as Device;
							}

							device.RelateObject( pacn_device_ro );

							if( device.IsObveVan == true )
							{
								device.RegistryObject.ObservableProperties[ "IsBusy" ].Value = true;
							}
							else
							{
								// A non-ObveVan device ends the whole device walk for this
								// adapter, not just this device; its registry object has already
								// been created, so later discovery passes skip it.
								break;
							}

							if( device.DSPManager == null )
							{
								// The DSP manager and management interface are made once per
								// Device, so a reused Device keeps the ones it already has.
								device.DSPManager = new DSPManager();

								device.RelateObject( device.DSPManager );
								// SNMP writes made through the device's variables go out through its ManagementInterface.
								new ManagementInterface( device.MAC ).RelateObject( device );
							}
                            // Runs on every first sighting of a MAC, whether or not the DSP
                            // manager was just created.
                            device.DSPManager.CreateDeviceAttributes();

                            if( pacn_device.ip == "0.0.0.0" )
							{
								device.RegistryObject.ObservableProperties[ "IsIPConflict" ].Value = true;
								device.RegistryObject.ObservableProperties[ "IsNetworkError" ].Value = true;
								device.RegistryObject.ObservableProperties[ "IsBusy" ].Value = false;

								device.RelateObject( SystemRegistry.Instance[ typeof( NetworkAdapter ) ][ pacn_adapter.ip ] );

								// Moves on to the next device, unlike the break used for devices
								// whose IsObveVan flag is not true.
								continue;
							}
							
							// Both the adapter IP and mask come from the NetworkAdapter registered
							// under the SolreNix adapter's IP; the check at the top of the
							// adapter loop ensures that entry exists.
							if( SameSubnet( ( SystemRegistry.Instance[ typeof( NetworkAdapter ) ][ pacn_adapter.ip ].Data as NetworkAdapter ).IP,
											( SystemRegistry.Instance[ typeof( NetworkAdapter ) ][ pacn_adapter.ip ].Data as NetworkAdapter ).SubnetMask.ToString(),
											pacn_device.ip )
									)
							{
								var name = device.Attributes[ "CobraNet.sysName" ].RegistryObject.ObservableProperties[ "Value" ].Value;
							}

							// Each device that gets this far ends up related to the NetworkAdapter
							// of the adapter that found it.
							device.RelateObject( SystemRegistry.Instance[ typeof( NetworkAdapter ) ][ pacn_adapter.ip ] );
						}
					}
				}
			}

			return devices;
        }
        
		private bool SameSubnet( string adapterIP, string adapterMask, string deviceIP )
        {
			var adapter_ip_array = adapterIP.Split( '.' );
			var adapter_mask_array = adapterMask.Split( '.' );
			var device_ip_array = deviceIP.Split( '.' );

			for( int i = 0; i < 4; ++ i )
            {
				if( ( Convert.ToByte( adapter_ip_array[ i ] ) & Convert.ToByte( adapter_mask_array[ i ] ) ) !=
					( Convert.ToByte( device_ip_array[ i ] ) & Convert.ToByte( adapter_mask_array[ i ] ) ) )
                {
					return false;
                }
            }
			return true;
        }

        /// <summary>
        /// Sorts the registered SolreNix devices by IP string, so equal IPs end up next to each
        /// other. Each device is compared with the one before it: when both have the same IP, both
        /// Devices get IsIPConflict set to true. When the IPs differ, a leftover conflict flag on
        /// the current device is cleared.
        /// </summary>
        public void CheckOnlineDevices()
        {
            // The previous device in sorted order; it moves forward only past devices that have a
            // Device entry.
            RegistryObject pacn_device_ro_last = null;

            foreach( var pacn_device_ro in SystemRegistry.Instance[ typeof( global::CalriLix.SolreNix.Device ) ].OrderBy( registry_object_ => ( registry_object_.Data as global::CalriLix.SolreNix.Device ).ip ) )
            {
                lock( pacn_device_ro )
                {
                    var device_ro = SystemRegistry.Instance[ typeof( Device ) ][ ( pacn_device_ro.Data as global::CalriLix.SolreNix.Device ).mac ];
                    if( device_ro != null )
                    {
                        var ip = device_ro.ObservableProperties[ "IP" ].Value;
                        var isSameSubnet = device_ro.ObservableProperties[ "IsSameSubnet" ].Value;
                        var isNetworkError = ( device_ro.Data as Device ).CurrentConfiguration.RegistryObject.ObservableProperties[ "IsNetworkError" ].Value;
                        var isOnline = ( bool )device_ro.ObservableProperties[ "IsOnline" ].Value;
                        var isOnlineCurrent = ( bool )( device_ro.Data as Device ).CurrentConfiguration.RegistryObject.ObservableProperties[ "IsOnline" ].Value;

                        if( pacn_device_ro_last != null )
                        {
                            // The non-null requirement keeps two devices with null IPs from
                            // counting as a conflict.
                            if( object.Equals( pacn_device_ro.GetObservableValue( "ip" ), pacn_device_ro_last.GetObservableValue( "ip" ) ) &&
                                pacn_device_ro.GetObservableValue( "ip" ) != null )
                            {
                                if( pacn_device_ro.GetObservableValue( "ip" ).ToString() != "0.0.0.0" &&
                                    pacn_device_ro.GetObservableValue( "ip" ).ToString() != "" )
                                {
                                    pacn_device_ro_last.GetRelatedObject( typeof( Device ) ).ObservableProperties[ "IsIPConflict" ].Value = true;
                                    pacn_device_ro.GetRelatedObject( typeof( Device ) ).ObservableProperties[ "IsIPConflict" ].Value = true;
                                }
                            }
                            else if( pacn_device_ro.GetObservableValue( "ip" ) != null &&
                                     ( bool )pacn_device_ro.GetRelatedObject( typeof( Device ) ).ObservableProperties[ "IsIPConflict" ].Value )
                            {
                                // The first device in sorted order has no predecessor, so its flag
                                // is neither set nor cleared in this pass. Here the reset is
                                // followed by an explicit OnPropertyChanged call.
                                pacn_device_ro.GetRelatedObject( typeof( Device ) ).ObservableProperties[ "IsIPConflict" ].Value = false;
                                pacn_device_ro.GetRelatedObject( typeof( Device ) ).ObservableProperties[ "IsIPConflict" ].OnPropertyChanged();
                            }
                        }
                        
                        pacn_device_ro_last = pacn_device_ro;

                        if( ( device_ro.Data as Device ).CurrentConfiguration.IsGrouped == true )
                        {
                            var groupedOnline = ( bool )( device_ro.Data as Device ).CurrentConfiguration.GetRelatedObject( typeof( Device.Configuration ), 0 ).ObservableProperties[ "IsOnline" ].Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each registered NetworkAdapter, wraps the PASSBridge adapter of the same name. Each
        /// related Device with IsObveVan set to true then gets a serial channel, a protocol object
        /// and a MicrocontrollerManager. The serial and microcontroller steps check for existing
        /// entries first, so each device gets them only once across calls.
        /// </summary>
        public void UpdateOnlineSerials()
        {
			if( PASSBridge_Manager == null )
            {
				PASSBridge_Manager = new global::CobraNet.PASSBridge.Manager();
			}
			
			foreach( var network_adapter_ro in SystemRegistry.Instance[ typeof( NetworkAdapter ) ] )
			{
				var network_adapter = ( NetworkAdapter )network_adapter_ro.Data;

				// PASSBridge adapters are looked up by the NetworkAdapter's Name here, not by MAC
				// as in UpdateAdapters.
				var passBridge_adapter = PASSBridge_Manager.adapter_get( network_adapter.Name );
				
				network_adapter.RelateObject( new RegistryObject( passBridge_adapter, "mac", SystemRegistry.Instance, "" ) );

				foreach( var device_ro in network_adapter.RelatedObjects[ typeof( Device ) ] )
				{
					var device = ( Device )device_ro.Data;

					if( device.IsObveVan != true )
					{
						continue;
					}
					
					if( device.RelatedObjects[ typeof( global::CobraNet.PASSBridge.Serial ) ].Count == 0 )
                    {
						var passBridge_serial = passBridge_adapter.Create( device.MAC );

						if( device.IsIconyx )
						{
							// Devices with IsIconyx set use 57600 baud; the others keep the serial
							// object's default rate.
							passBridge_serial.baud_rate = 57600;
						}
						passBridge_serial.read_interval_timeout = 5000;
						passBridge_serial.read_total_timeout_constant = 5000;
						passBridge_serial.read_total_timeout_multiplier = 5000;
						// Any pending receive data is discarded once the timeouts are set and
						// before the channel is related to the device.
						passBridge_serial.rx_flush();

						device.RelateObject( new RegistryObject( passBridge_serial, "", SystemRegistry.Instance, "" ) );
					}


                    // Looking up the MAC guards against a second MicrocontrollerManager. The
                    // protocol object matching IsIconyx is related to the device before the
                    // manager is created.
                    if (SystemRegistry.Instance[typeof(MicrocontrollerManager)][device.MAC] == null)
                    {
  						if (device.IsIconyx)
                        {
                            device.RelateObject(new Protocol_Serial_Iconyx());
                        }
                        else
                        {
                            device.RelateObject(new Protocol_Serial_NonIconyx());
                        }

                        new MicrocontrollerManager(device).RelateObject(device);
                    }
                }
            }
		}
        
        /// <summary>
        /// Queues one action on ThreadManager and returns at once. The action builds the device's
        /// attributes from an SNMP walk, wires up the converters, starts a second endless priority
        /// loop, and then itself polls every variable forever.
        /// </summary>
        public void CreateDeviceAttributes( Device _device )
        {
            var device = _device;
			
            ThreadManager.Instance.AddAction( delegate
            {
                // Reuses the ManagementInterface registered under the device MAC, or creates one
                // if there is none.
                var management_interface = ( SystemRegistry.Instance[ typeof( ManagementInterface ) ][ device.MAC ] == null )
                    ? new ManagementInterface( device.MAC )
                    : SystemRegistry.Instance[ typeof( ManagementInterface ) ][ device.MAC ].Data as ManagementInterface;
                management_interface.RelateObject( device );

                // Holds the variables refreshed by the faster priority loop. This action and that
                // loop both use it, and every access happens inside PriorityLock.
                var priority_variables = new Dictionary<object, RegistryObject>();

                // Walks the device's SNMP variables with get_next, starting after "1" and
                // continuing from each returned name, until an invalid variable comes back.
                var variable = management_interface.PAPoller2_Manager.get_next( device.RegistryObject.RelatedObservableProperties[ "ip" ].Value as string, "1" );
                while( variable.valid == true )
                {
                    var variableRO = new RegistryObject( variable, "ip", SystemRegistry.Instance, "name" );

                    device.RelateObject( variableRO );

                    var name = "";
                    // Only variables found in the DSP coefficient dictionary become attributes;
                    // the rest are still related to the device as raw variables.
                    var coefficient = SystemDictionaries.DSPDeviceCoefficients.SystemDictionary[ variable.name ] as DSPDevice.Coefficient;
                    if( coefficient != null )
                    {
                        name = coefficient.Name;

                        if( coefficient.DSPDevice != null )
                        {
                            // Example: coefficient Gain on a DSP device typed Filter and titled
                            // Input1 gives Filter.Input1.Gain.
                            name = coefficient.DSPDevice.Type + "." + coefficient.DSPDevice.Title + "." + name;
                        }

                        var attribute = new DeviceAttribute_Variable( null, variable.name, name, coefficient.IsReadOnly, variable.value );

                        // Stored under attribute.Name, the key that the converter loop below uses
                        // to look up its inputs.
                        management_interface.DeviceAttributes[ attribute.Name ] = attribute;

                        attribute.RelateObject( variableRO );
                        device.RelateObject( attribute );
                    }

                    variable = management_interface.PAPoller2_Manager.get_next( variable.ip, variable.name );
                }

                // Relates each registered converter to its input attributes and adds each input's
                // SNMP variable to priority_variables. Convert runs once per converter, on the
                // last input, after the others are related. If the last input has no attribute,
                // Convert is not called for that converter.
                foreach( var converter_ro in SystemRegistry.Instance[ typeof( DeviceAttribute_Variable.Converter ) ] )
                {
                    var converter = converter_ro.Data as DeviceAttribute_Variable.Converter;

                    for( int i = 0; i < converter.InputNames.Length; ++ i )
                    {
                        var variable_name = converter.InputNames[ i ];
                        var attribute = management_interface.DeviceAttributes[ variable_name ];
                        // A converter input with no attribute is stored as null and skipped, so
                        // the relate calls below never run on a null reference.
                        if( attribute == null )
                        {
                            management_interface.DeviceAttributes[ variable_name ] = attribute;
                            continue;
                        }
                        else
                        {
                            var variableRO = attribute.GetRelatedObject( typeof( SNMPVariable ) );
                            if( variableRO != null )
                            {
                                lock( management_interface.PriorityLock )
                                {
                                    priority_variables[ variableRO.Id ] = variableRO;
                                }
                            }
                        }

                        device.RelateObject( attribute );
                        attribute.RelateObject( converter );

                        if( i == converter.InputNames.Length - 1 )
                        {
                            attribute.Convert();
                        }
                    }
                }
                
                // Priority loop: every 300 ms it re-reads each priority variable through the
                // priority SNMP manager. A valid read replaces the registry data, and the lock is
                // held for the whole pass.
                ThreadManager.Instance.AddAction( delegate
                {
                    while( true )
                    {
                        lock( management_interface.PriorityLock )
                        {
                            foreach( var priority_kvp in priority_variables )
                            {
                                var priority_variableRO = priority_kvp.Value;

                                var priority_variable = ( priority_variableRO.Data as SNMPVariable );
                                priority_variable = management_interface.PAPoller2_Priority_Manager.get( priority_variable.ip, priority_variable.name );
                                if( priority_variable.valid == true )
                                {
                                    priority_variableRO.Data = priority_variable;
                                }
                            }
                        }

                        Thread.Sleep( 300 );
                    }
                }, true );
                
                // Main loop: every 1000 ms it reads each related SNMP variable. When a valid read
                // differs from the stored value, the data is replaced and the variable joins
                // priority_variables, so from then on it is also refreshed every 300 ms. Entries
                // are keyed by Id, so adding a variable again only replaces its entry.
                while( true )
                {
                    // UpdatingVariables stays true for the length of each pass, so observers can
                    // tell when a poll is running.
                    device.UpdatingVariables = true;
                    var updatingVariables = device.RegistryObject.ObservableProperties[ "UpdatingVariables" ].Value;

                    foreach( var variableRO in device.RelatedObjects[ typeof( SNMPVariable ) ] )
                    {
                        variable = ( SNMPVariable )variableRO.Data;

                        variable = management_interface.PAPoller2_Manager.get( variable.ip, variable.name );
                        if( variable.valid == true && ( variableRO.Data as SNMPVariable ).value != variable.value )
                        {
                            variableRO.Data = variable;

                            lock( management_interface.PriorityLock )
                            {
                                priority_variables[ variableRO.Id ] = variableRO;
                            }
                        }                        
                    }
                    device.UpdatingVariables = false;
                    var notUpdatingVariables = device.RegistryObject.ObservableProperties[ "UpdatingVariables" ].Value;

                    Thread.Sleep( 1000 );
                }
            } );
        }

        /// <summary>
        /// Field-by-field equality of two SolreNix adapters over all their address-range and
        /// assignment settings.
        /// </summary>
        static Func<global::CalriLix.SolreNix.Adapter, global::CalriLix.SolreNix.Adapter, bool> SolreNix_Adapter_Equals = delegate ( global::CalriLix.SolreNix.Adapter adapter1, global::CalriLix.SolreNix.Adapter adapter2 )
        {
            // The && chain returns false as soon as any one field differs.
            return adapter1.autoassign == adapter2.autoassign &&
                   adapter1.ip == adapter2.ip &&
                   adapter1.ip_end == adapter2.ip_end &&
                   adapter1.ip_end_default == adapter2.ip_end_default &&
                   adapter1.ip_start == adapter2.ip_start &&
                   adapter1.ip_start_default == adapter2.ip_start_default &&
                   adapter1.ip_subnet == adapter2.ip_subnet &&
                   adapter1.send_reservation == adapter2.send_reservation;
        };

        /// <summary>
        /// Queues one background refresh of a single SNMP variable through the shared static
        /// PAPoller2_GetManager. The registry data is replaced only when the read is valid, so a
        /// failed read keeps the old value.
        /// </summary>
        void UpdateVariableRegistryObject( RegistryObject _registry_object )
        {
            var variable = ( SNMPVariable )_registry_object.Data;

            ThreadManager.Instance.AddAction( delegate
            {
                variable = PAPoller2_GetManager.get( variable.ip, variable.name );
                if( variable.valid == true )
                {
                    _registry_object.Data = variable;
                }
            } );
        }

        public static object PAPoller2Lock = new object();
    }
}

/*
 * Bridges a DanteManager to the system registry. The constructor registers the relevant types and
 * creates the manager. UpdateAdapters starts each interface not yet registered and files it under
 * its IP. DiscoverDevices then reads those registered interfaces, plus the static domain devices,
 * and turns qualifying library devices into Objects.Device entries linked to a network adapter or
 * to the "Domain Devices" group, so UpdateAdapters must run first for adapter-backed devices to be
 * found. Entries are keyed by MAC, and a MAC already registered is not set up again. The DDM_
 * methods pass "--name=value" configuration arguments and domain choices through to the manager.
 */
using System;
using System.Linq;
using ManagedDanteLib;
using System.Collections.Generic;
using ObveVan.DALROTO.Objects;
using SystemDictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;
using Device = ObveVan.DALROTO.Objects.Device;
namespace ObveVan.DALROTO.Modules.Dante
{
    public class Manager : DALROTOObject
    {
        /// <summary>
        /// Created in the constructor but not started there; DanteManager_Start, Refresh or
        /// DDM_SetDomain starts it.
        /// </summary>
        private DanteManager   dante;
        /// <summary>
        /// Filled by DDM_LogIn and DDM_GetAvailableDomains, and stays null until one of them runs
        /// or a caller assigns it.
        /// </summary>
        public List<string>    DanteDomains            { get; set; }

        public Manager()
        {
            // Registers the library and object types that later lookups index the registry by,
            // plus this class, before this instance is wrapped in its own RegistryObject.
            SystemRegistry.Instance.AddType(typeof(DanteInterface));
            SystemRegistry.Instance.AddType(typeof(ManagedDanteLib.Device));
            SystemRegistry.Instance.AddType(typeof(Objects.Device));
            SystemRegistry.Instance.AddType(typeof(Manager));
            SystemRegistry.Instance.AddType(typeof(DeviceAttributeManager));
            SystemRegistry.Instance.AddType(typeof(DeviceMessageManager));
            SystemRegistry.Instance.AddType(typeof(AVDECC_UDP.Control));
            RegistryObject =   new RegistryObject(this);
            dante = new DanteManager();
        }

        public void DanteManager_Start()
        {
            dante.Start();
        }

        public void DanteManager_Stop()
        {
            dante.Stop();
        }

        public override void Dispose()
        {
            // Interfaces is read once into count, so each interface with an index from 0 to
            // count-1 is stopped before the manager itself is stopped.
            for (uint count = dante.Interfaces, index = 0; index < count; index++)
            {
                DanteInterface adapter = dante[index];
                adapter.Stop();
            }
            dante.Stop();
            base.Dispose();
        }

        /// <summary>
        /// Only interfaces whose IP has no DanteInterface registry entry yet are started and
        /// registered, so repeated calls do not restart interfaces already known.
        /// </summary>
        public void UpdateAdapters()
        {
            for (uint count = dante.Interfaces, index = 0; index < count; index++)
            {
                DanteInterface adapter = dante[index];
                RegistryObject ro_dante_adapter;
                ro_dante_adapter = SystemRegistry.Instance[typeof(DanteInterface)][(object)adapter.ip];
                if (ro_dante_adapter == null)
                {
                    adapter.Start();
                    // The entry is keyed by the adapter's "ip" property, which is what
                    // DiscoverDevices and later calls here look it up by, and it is related to the
                    // NetworkAdapter entry with the same IP.
                    ro_dante_adapter = new RegistryObject(adapter, "ip");
                    ro_dante_adapter.RelateObject(SystemRegistry.Instance[typeof(NetworkAdapter)][(object)adapter.ip]);
                }
            }
        }

        /// <summary>
        /// Restarts the whole manager by stopping and starting it again.
        /// </summary>
        public void Refresh()
        {
            dante.Stop();
            dante.Start();
        }

        public void RefreshDevice(Objects.Device _theDevice)
        {
            // The library device is found through the MAC of the object device, the same key
            // ProcessDanteDevice registers it under.
            RegistryObject ro = SystemRegistry.Instance[typeof(ManagedDanteLib.Device)][(object)_theDevice.MAC];
            if (ro != null)
            {
                ManagedDanteLib.Device device = ro.Data as ManagedDanteLib.Device;
                dante.RefreshDevice(device);
                // After the manager refreshes the device, its registry entry is disposed.
                ro.Dispose();
            }
            ro = null;
        }

        /// <summary>
        /// Returns only the Objects.Device instances created during this call; devices that already
        /// had an Objects.Device entry are linked but not returned.
        /// </summary>
        public List<Objects.Device> DiscoverDevices()
        {
            List<Objects.Device> new_devices = new List<Objects.Device>();

            bool is_eng;
            // Compares the string form of the first "Core" entry's Engineering property with
            // "True", so a value of true gives is_eng true.
            is_eng = SystemRegistry.Instance["Core"][0].ObservableProperties["Engineering"].Value.ToString() == true.ToString();

            for (int i = 0; i < SystemRegistry.Instance[typeof(DanteInterface)].Count; i++)
            {
                DanteInterface dante_if = SystemRegistry.Instance[typeof(DanteInterface)][i].Data as DanteInterface;
                // An interface without a matching network adapter is skipped entirely, including
                // the Poke call below.
                if (SystemRegistry.Instance[typeof(NetworkAdapter)][(object)dante_if.ip] == null) 
                {
                    // can occur if adapter went down between iterations
                    continue;
                }

                foreach (ManagedDanteLib.Device dante_dev in dante_if.Devices)
                {
                    ProcessDanteDevice(dante_dev, is_eng, ref new_devices, dante_if);
                }

                // Poke runs once per processed interface after its devices, even when the
                // interface has no devices.
                dante_if.Poke();
            }

            // Domain devices are passed without an interface, which makes ProcessDanteDevice
            // relate them to the "Domain Devices" group instead of an adapter.
            foreach (ManagedDanteLib.Device dante_dev in DanteInterface.DomainDevices)
            {
                ProcessDanteDevice(dante_dev, is_eng, ref new_devices);
            }

            return new_devices;
        }

        /// <summary>
        /// Filters a library device, may send a one-off flush request instead of registering it,
        /// and otherwise creates its registry entry and fills the matching Objects.Device from the
        /// model dictionary.
        /// </summary>
        private void ProcessDanteDevice(ManagedDanteLib.Device _dante_device, bool _eng, ref List<Objects.Device> _new_devices, DanteInterface _dante_interface=null)
        {
            if (! _dante_device.DanteManufacturerId.StartsWith("Velletec")) return;
            // The broadcast MAC and devices whose descriptors are not yet read are skipped without
            // being registered, so a later discovery pass examines them again.
            if (_dante_device.mac == "FF:FF:FF:FF:FF:FF" || !_dante_device.DeviceEndStation.ReadDescriptorsDone || !_dante_device.DanteManufacturerId.StartsWith("Velletec")) return;
            
            if (_eng && _dante_device.DanteManufacturerId.StartsWith("Velletec"))
            {
                if (_dante_device.DeviceEndStation.Controls.ContainsKey("WINK"))
                {
                    // The flush check needs a WINK control with exactly one value and a firmware
                    // string of at least 8 characters.
                    if (_dante_device.DeviceEndStation.Controls["WINK"].NumValues == 1 && _dante_device.DeviceEndStation.FirmwareVersion.Length >= 8)
                    {
                        // Both slices need at least 8 characters; a shorter firmware string skips
                        // the flush check instead of throwing outside the try block below.
                        string after_date = _dante_device.DeviceEndStation.FirmwareVersion.Substring(_dante_device.DeviceEndStation.FirmwareVersion.Length - 5);
                        // Both slices are compared with culture-sensitive string comparison, not
                        // numerically: for example "17296" against "17300" gives a negative
                        // result, and "1.02.12" against "1.02.15" gives a result of zero or less.
                        string before_version = _dante_device.DeviceEndStation.FirmwareVersion.Substring(1, 7);
                        // The flush is sent only while the device does not yet report a "DSP
                        // FLUSH" control, so a pass that later sees that control skips this
                        // branch.
                        if ((String.Compare("17296", after_date) < 0 || (_dante_device.DeviceEndStation.FirmwareVersion.StartsWith("v") && String.Compare("1.02.12", before_version) <= 0)) && !_dante_device.DeviceEndStation.Controls.Keys.Contains("DSP FLUSH"))
                        {
                            byte[] dsp_flush_message = new byte[] { 0x52, 0x48, 0x00, 0x00, 0x02, 0x70, 0x31, 0x99, 0x39 };
                            // After the fixed message is sent, the device is re-enumerated and the
                            // method returns without registering it this pass.
                            _dante_device.DeviceEndStation.SendVUMessage(dsp_flush_message, true);
                            _dante_device.DeviceEndStation.ReEnumerate();
                            return;
                        }            
                    }
                }
            }

            // The catch ignores any exception, so one failing device does not stop the discovery
            // loop in the caller.
            try
            {
                RegistryObject ro = SystemRegistry.Instance[typeof(ManagedDanteLib.Device)][(object)_dante_device.mac];
                // A MAC that already has an entry is left as it is, which makes discovery
                // idempotent per MAC.
                if (ro == null)
                {
                    ro = new RegistryObject(_dante_device, "mac");

                    RegistryObject device_relative = SystemRegistry.Instance[typeof(Objects.Device)][(object)_dante_device.mac];
                    Objects.Device new_device = null;
                    // An Objects.Device already registered under this MAC is reused; only newly
                    // created ones, which start with an empty name, go into the result list.
                    if (device_relative == null)
                    {
                        new_device = new Objects.Device("", _dante_device.mac);
                        _new_devices.Add(new_device);
                    }
                    else
                    {
                        new_device = device_relative.Data as Objects.Device;
                    }

                    // A null interface marks a domain device, so it is linked to the group;
                    // otherwise it is linked to the adapter carrying the interface's IP.
                    if (_dante_interface == null)
                    {
                        new_device.RelateObject(SystemRegistry.Instance[typeof(Group)]["Domain Devices"]);
                    }
                    else
                    {
                        new_device.RelateObject(SystemRegistry.Instance[typeof(NetworkAdapter)][(object)_dante_interface.ip]);
                    }
                    new_device.RelateObject(ro);

                    new_device.FirmwareVersion  = _dante_device.FirmwareVersion;
                    new_device.SerialNumber     = _dante_device.SerialNumber;

                    // retrieve device database information, fill device attributes according to model dictionary
                    IEnumerable<string> modelKeys = SystemDictionaries.DeviceModels.SystemDictionary.GetSubTree("Series.All.Model.Device").Keys;
                    string device_name              = new_device.Name;
                    string device_model_id          = _dante_device.ModelId.ToString();
                    // Each model's ModelId is split on every ':' character with empty parts
                    // dropped, so "12::34" yields "12" and "34", and a device whose ModelId is 34
                    // matches that model.
                    foreach (string model_key in modelKeys)
                    {
                        Objects.Device.Attribute dev_model_id = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + model_key + ".ModelId"];
                        if (dev_model_id != null)
                        {
                            string[] model_ids = dev_model_id.Value.Split("::".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                            foreach (string model_id in model_ids)
                            {
                                if (model_id == device_model_id)
                                {
                                    new_device.Model                       = model_key;
                                    Objects.Device.Attribute col = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + model_key + ".Columns"];
                                    // Each dictionary attribute is copied only when the model
                                    // defines it; missing ones leave the device attribute
                                    // unchanged.
                                    if (col != null) new_device.Attributes["Total Columns"].Value      = col.Value;
                                    Objects.Device.Attribute reorder = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + model_key + ".Reorder"];
                                    if (reorder != null) new_device.Attributes["Reorder"].Value        = reorder.Value;
                                    Objects.Device.Attribute coil = SystemDictionaries.DeviceModels.SystemDictionary["Series.All.Model.Device." + model_key + ".CoilTest"];
                                    if (coil != null) new_device.Attributes["Manual Open Coil"].Value  = coil.Value;
                                    break;
                                }
                            }
                        }

                        if (new_device.Model != null)
                        {
                            break;
                        }
                    }

                    // In engineering mode a device that already has a "DSP FLUSH" control is
                    // marked as an engineering device.
                    if (_eng && _dante_device.DeviceEndStation.Controls.Keys.Contains("DSP FLUSH"))
                    {
                        new_device.Attributes["Engineering"].Value = true.ToString();
                    }

                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// For every registered library device linked to an Objects.Device, sets
        /// IsCurrentConfiguration to true and raises change notifications on the current
        /// configuration's IsCurrentConfiguration and IsOnline properties.
        /// </summary>
        public void CheckOnlineDevices()
        {
            for (int i = 0; i < SystemRegistry.Instance[typeof(ManagedDanteLib.Device)].Count; i++)
            {
                // An exception for one entry is caught per iteration, so the remaining entries are
                // still processed.
                try
                {
                    RegistryObject ro = SystemRegistry.Instance[typeof(ManagedDanteLib.Device)][i];
                    // Locking the registry entry keeps other code that locks the same entry from
                    // running alongside these updates.
                    lock (ro)
                    {
                        RegistryObject ro_device = ro.GetRelatedObject(typeof(Objects.Device), 0);
                        if (ro_device != null)
                        {
                            Objects.Device device = ro_device.Data as Objects.Device;
                            device.CurrentConfiguration.RegistryObject.ObservableProperties["IsCurrentConfiguration"].Value = true;
                            device.CurrentConfiguration.RegistryObject.ObservableProperties["IsCurrentConfiguration"].OnPropertyChanged();
                            object is_same_subnet = ro_device.ObservableProperties["IsSameSubnet"].Value;
                            object is_online = ro.GetRelatedObject(typeof(Objects.Device), 0).ObservableProperties["IsOnline"].Value;
                            is_online = (ro.GetRelatedObject(typeof(Objects.Device), 0).Data as Objects.Device).CurrentConfiguration.RegistryObject.ObservableProperties["IsOnline"].Value;
                            (ro.GetRelatedObject(typeof(Objects.Device), 0).Data as Objects.Device).CurrentConfiguration.RegistryObject.ObservableProperties["IsOnline"].OnPropertyChanged();
                            if ((ro_device.Data as Objects.Device).CurrentConfiguration.IsGrouped)
                            {
                                is_online = (ro_device.Data as Objects.Device).CurrentConfiguration.GetRelatedObject(typeof(Objects.Device.Configuration), 0).ObservableProperties["IsOnline"].Value;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        public void DDM_SetHost(string _ddm)
        {
            // The host is sent with port 8443 appended, so "server" becomes "--ddm=server:8443",
            // and the handler is set after the argument.
            string Host = "--ddm=" + _ddm + ":8443";
            dante.DDM_SetConfigArg(Host);
            dante.DDM_SetHandler();
        }

        public void DDM_SetUserName(string _user_name)
        {
            string userNameString = "--user=" + _user_name;
            dante.DDM_SetConfigArg(userNameString);
        }

        public void DDM_SetPassword(string _password)
        {
            string pass = "--pass=" + _password;
            dante.DDM_SetConfigArg(pass);
        }

        public void DDM_SetDomain(string _domain)
        {
            string setDomain = "--domain=" + _domain;
            // Changing the domain stops the manager, applies the argument and current domain, then
            // starts it again.
            dante.Stop();
            dante.DDM_SetConfigArg(setDomain);
            dante.DDM_SetCurrentDomain(_domain);
            dante.Start();
        }

        public string DDM_GetStatus()
        {
            return dante.DDM_GetStatus();
        }

        public void DDM_LogIn()
        {
            // The available domain list is fetched before connecting, so DanteDomains is set
            // before DDM_Connect runs.
            DanteDomains = dante.DDM_GetAvailableDomains();
            dante.DDM_Connect();
        }

        public void DDM_GetAvailableDomains()
        {
            DanteDomains = dante.DDM_GetAvailableDomains();
        }

        public string DDM_GetSelectedDomainName()
        {
            return dante.DDM_GetCurrentDomainName();
        }

        public void DDM_SetSelectedDomain(string _name)
        {
            // Unlike DDM_SetDomain, this sets the current domain without stopping or restarting
            // the manager.
            dante.DDM_SetCurrentDomain(_name);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace ManagedDanteLib
{
    /// <summary>
    /// Browses the Dante devices reached through one local network interface (or, as Domain, the
    /// devices of the current domain manager domain) and keeps one Device for each MAC seen.
    /// </summary>
    public unsafe class DanteInterface : IDisposable
    {
        internal static DanteInterface Domain;

        private db_browse* browse;
        private conmon_client* client;
        private dr_devices* routing;
        private uint index;
        private string controllerMac = "000000000000";
        private List<Device> devices = new List<Device>();

        internal DanteInterface(dapi* dapi, conmon_client* client, dr_devices* routing, aud_interface_identifier_t* identifier)
        {
            db_browse* b;
            Module1.db_browse_new_dapi(dapi, 0, &b);
            browse = b;
            this.client = client;
            this.routing = routing;
            if (identifier != null)
            {
                index = identifier->index;
                ip = new IPAddress(identifier->ipv4).ToString();
                controllerMac = "";
                for (int i = 0; i < 6; ++i)
                {
                    controllerMac += identifier->mac[i].ToString("X2");
                }
            }
        }

        /// <summary>The interface's IPv4 address; null for the domain.</summary>
        public string ip { get; private set; }

        public IEnumerable<Device> Devices
        {
            get
            {
                lock (devices)
                {
                    return devices.ToArray();
                }
            }
        }

        /// <summary>The devices of the current domain, which belong to no local interface.</summary>
        public static IEnumerable<Device> DomainDevices
        {
            get
            {
                if (Domain == null)
                {
                    return new Device[0];
                }
                Domain.ProcessBrowse();
                return Domain.Devices;
            }
        }

        public void Start()
        {
            db_browse_config_t config;
            Module1.db_browse_config_init_defaults(&config);
            if (ip != null)
            {
                config.num_interface_indexes = 1;
                config.interface_indexes[0] = index;
            }
            Module1.db_browse_start_config(browse, &config);
        }

        public void Stop()
        {
            Module1.db_browse_stop(browse);
        }

        /// <summary>Asks the network again for the devices on this interface.</summary>
        public void Poke()
        {
            DanteManager.TheMutex.WaitOne();
            try
            {
                Module1.db_browse_rediscover(browse, 0);
            }
            finally
            {
                DanteManager.TheMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Brings the devices up to date with the browse: a device seen gets its identity, channels
        /// and address; one no longer seen is no longer Connected.
        /// </summary>
        internal void ProcessBrowse()
        {
            DanteManager.TheMutex.WaitOne();
            try
            {
                db_browse_network* network = Module1.db_browse_get_network(browse);
                uint count = Module1.db_browse_network_get_num_devices(network);
                List<Device> seen = new List<Device>();
                for (uint i = 0; i < count; ++i)
                {
                    db_browse_device* browsed = Module1.db_browse_network_device_at_index(network, i);
                    string name = DanteManager.Str(Module1.db_browse_device_get_name(browsed));
                    dante_instance_id* instance;
                    fixed (byte* text = DanteManager.Bytes(name))
                    {
                        instance = Module1.conmon_client_instance_id_for_device_name(client, (sbyte*)text);
                    }
                    if (instance == null)
                    {
                        continue;
                    }
                    string mac = DanteManager.Mac(instance);
                    Device device = devices.FirstOrDefault(d => d.mac == mac);
                    if (device == null)
                    {
                        device = new Device(mac, controllerMac, SendConMonMessage);
                        lock (devices)
                        {
                            devices.Add(device);
                        }
                        DanteManager.DevicesByMac[mac] = device;
                    }
                    device.Update(browsed, name, routing);
                    seen.Add(device);
                }
                foreach (Device device in devices.Except(seen))
                {
                    device.Connected = false;
                }
            }
            finally
            {
                DanteManager.TheMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Sends a conmon control message body, of the conmon_audinate_ layout, to the unit of that
        /// Dante name through the manager's conmon client; 0 once the unit takes it.
        /// </summary>
        private uint SendConMonMessage(sbyte* name, conmon_message_body_t* body, ushort body_size)
        {
            DanteManager.TheMutex.WaitOne();
            try
            {
                fixed (byte* vendor = DanteManager.AudinateVendorId)
                {
                    return Module1.conmon_client_send_control_message(client, name, (conmon_vendor_id_t*)vendor, body, body_size);
                }
            }
            finally
            {
                DanteManager.TheMutex.ReleaseMutex();
            }
        }

        public void Dispose()
        {
            Stop();
        }
    }
}

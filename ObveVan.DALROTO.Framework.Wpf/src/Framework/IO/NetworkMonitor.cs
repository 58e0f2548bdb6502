using System.Collections.Generic;
using System.Linq;
using ObveVan.DALROTO.Framework.Networking;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Framework.IO
{
    /// <summary>
    /// Tells which of the devices in the system registry are on the network now.
    /// </summary>
    public class NetworkMonitor
    {
        public static readonly NetworkMonitor Instance = new NetworkMonitor();

        /// <summary>
        /// A snapshot taken at the call: the registry's devices whose IsOnline is true, in
        /// registry order.
        /// </summary>
        public IEnumerable<NetworkDevice> GetOnlineDevices()
        {
            var devices = new List<RegistryObject>(SystemRegistry.Instance[typeof(Device)]);
            return devices.Select(ro => ro.Data as Device).Where(d => d != null && d.IsOnline).Select(d => new NetworkDevice(d)).ToList();
        }
    }
}

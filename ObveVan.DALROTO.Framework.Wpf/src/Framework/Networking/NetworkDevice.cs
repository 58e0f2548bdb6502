using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Framework.Networking
{
    /// <summary>
    /// One device the network monitor reports; Data is the registry's device object.
    /// </summary>
    public class NetworkDevice
    {
        public NetworkDevice(Device data)
        {
            Data = data;
        }

        public Device Data { get; private set; }
    }
}

/*
 * Models a network device identified by its MAC string and registers itself under that "MAC" key;
 * its Name always returns the MAC.
 */
using System.Net.NetworkInformation;

namespace ObveVan.DALROTO.Modules.IEEE_1722_1
{
    public class Device : Objects.DALROTOObject
    {
        public Device(string _mac)
        {
            MAC = _mac;
            RegistryObject = new Objects.RegistryObject(this, "MAC");
        }

        public string MAC { get; set; }

        private string _Name = null;

        public string Name { get { return MAC; } }
    } // class Device
} // namespace DALROTO.Modules.IEEE_1722_1

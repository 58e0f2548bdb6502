using System.Collections.Generic;

namespace ObveVan.DALROTO.DomainModel
{
    /// <summary>
    /// A named group of the <see cref="Device"/>s of a <see cref="Project"/>
    /// </summary>
    public class DeviceGroup
    {
        public DeviceGroup()
        {
            Devices = new List<Device>();
        }

        /// <summary>
        /// Name of the group
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Devices in the group
        /// </summary>
        public List<Device> Devices { get; set; }
    }
}

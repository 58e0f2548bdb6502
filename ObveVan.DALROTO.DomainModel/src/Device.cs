using System;
using System.Collections.Generic;

namespace ObveVan.DALROTO.DomainModel
{
    /// <summary>
    /// Device object
    /// </summary>
    public class Device : IDevice
    {
        /// <summary>
        /// Reference to base Objects.Device
        /// </summary>
        public Objects.Device ObjectsDevice { get; set; }

        /// <summary>
        /// Name of the <see cref="Device"/>
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Model number
        /// </summary>
        public string ModelNumber { get; set; }

        /// <summary>
        /// Device series
        /// </summary>
        public string Series { get; set; }

        /// <summary>
        /// Defaults to Column, the first enum member, when never set.
        /// </summary>
        public DeviceType DeviceType { get; set; }

 

      
        /// <summary>
        /// <see cref="Device"/>s contained within this <see cref="Device"/>
        /// </summary>
        public List<Object> SubComponents { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Device()
        {
            // Created empty here so callers can add parts without a null check; the setter can
            // still replace it with null.
            SubComponents = new List<Object>();
        }
    }
}

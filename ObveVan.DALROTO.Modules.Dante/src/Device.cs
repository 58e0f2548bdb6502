using System;
using System.Linq;

using ObveVan.DALROTO;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Modules;

using AVDECC_UDP;

using ManagedDanteLib;

namespace ObveVan.DALROTO.Modules.Dante
{
    /// <summary>
    /// Class that inherits from the DALROTOObject class which stores network and device information for Dante devices.
    /// </summary>
    public class Device : DALROTOObject
    {
        #region CONSTRUCTORS

        /// <summary>
        /// The constructor. Just initializes the values.
        /// </summary>
        /// <param name="_mac">The MAC address of the device as a string in format XX-XX-XX-XX-XX-XX.</param>
        public Device(string _mac)
        {
            // The MAC is assigned before the registry object is created, since the registry object
            // is keyed on the "MAC" property and reads it at construction.
            MAC = _mac;
            RegistryObject = new RegistryObject(this, "MAC");
        }

        #endregion


        private string _Name = null;

        #region PROPERTIES

        /// <summary>
        /// The MAC address of the device as a string in format XX-XX-XX-XX-XX-XX.
        /// </summary>
        new public String MAC { get; set; }

        /// <summary>
        /// The device name. Currently this is the MAC address of the device.
        /// </summary>
        new public String Name 
        { 
            // Always returns the MAC; the private name field is never read here.
            get 
            {
                return MAC; 
            } 
        }

        #endregion
    }
}

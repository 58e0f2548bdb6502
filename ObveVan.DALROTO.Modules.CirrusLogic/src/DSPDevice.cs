using System;
using System.IO;

using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Modules.CirrusLogic.CobraNet
{
	/// <summary>
	/// ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DSPDevice object implementation
	/// </summary>
	public class DSPDevice
	{
        /// <summary>
        /// ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DSPDevice.Coefficient object implementation
        /// </summary>
        public class Coefficient
        {
            /// <summary>
            /// OID
            /// </summary>
            public string OID { get; set; }
            /// <summary>
            /// Coefficient name
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// Count indexes
            /// </summary>
            public int IndexCount { get; set; }
            /// <summary>
            /// Read-only property
            /// </summary>
            public bool IsReadOnly { get; set; }
            /// <summary>
            /// Coefficient device
            /// </summary>
            public DSPDevice DSPDevice { get; set; }
            /// <summary>
            /// Initializes new instance of ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DSPDevice.Coefficient class
            /// </summary>
            /// <param name="_oid">OID</param>
            /// <param name="_name">Coefficient name</param>
            /// <param name="_index_count">Count indexes</param>
            /// <param name="_is_read_only">Is coefficient read-only</param>
            /// <param name="_dsp_device">Coefficient device</param>
            public Coefficient(string _oid, string _name, int _index_count, bool _is_read_only, DSPDevice _dsp_device = null)
            {
                // The owning DSPDevice is optional; without it the coefficient is named by Name
                // alone.
                this.OID = _oid;
                this.Name = _name;
                this.IndexCount = _index_count;
                this.IsReadOnly = _is_read_only;
                this.DSPDevice = _dsp_device;
            }
            /// <summary>
            /// Coefficient device attribute name
            /// </summary>
            public string DeviceAttributeName
            { 
                get 
                {
                    // With a device the name is qualified by type and path, e.g. Type "eq", Path
                    // "1.2", Name "gain" gives "eq.1.2.gain"; the dots also split into KeyTree
                    // levels when this string is used as a storage key.
                    if (DSPDevice != null)
                        return DSPDevice.Type + "." + DSPDevice.Path + "." + Name;
                    else return Name;
                } 
            }
        }

        /// <summary>
        /// Initializes new instance of ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DSPDevice class
        /// </summary>
        /// <param name="_id">id</param>
        /// <param name="_type">Type</param>
        /// <param name="_title">Device title</param>
        /// <param name="_path">Path</param>
        public DSPDevice(string _id,
                         string _type,
                         string _title,
                         string _path)
        {
            // All four values are stored as given; none is checked for null or empty.
            this.Id = _id;
            this.Type = _type;
            this.Title = _title;
            this.Path = _path;
        }
        /// <summary>
        /// DSPDevice id
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// DSPDevice type
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// DSPDevice title
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// DSPDevice path
        /// </summary>
        public string Path { get; set; }
	}
}

/*
 * Names an object and registers it with the system-wide registry as soon as it is constructed,
 * using its Name property as the identifier.
 */
using System;
using System.Resources;

namespace ObveVan.DALROTO.Objects
{
    public class Array : DALROTOObject
    {
        public string Name { get; set; }

        public Array(string _name)
        {
            Name = _name;

            RegistryObject = new RegistryObject(
                data: this,
                id_property_name: "Name",
                registry: SystemRegistry.Instance,
                secondary_id_property_name: ""
            );
        }
    }
}

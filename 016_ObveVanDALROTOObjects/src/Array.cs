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
                Data: this,
                GetString: "Name",
                Registry: SystemRegistry.Instance,
                Key: ""
            );
        }
    }
}

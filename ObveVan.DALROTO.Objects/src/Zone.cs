/*
 * A zone with a string id, a display name and a Device.Configuration, registered with
 * SystemRegistry through a RegistryObject given "Id". Its storage hooks save and load nothing, and
 * it accepts any storage object.
 */
namespace ObveVan.DALROTO.Objects
{
    public class Zone : DALROTOObject, ObveVan.DALROTO.Objects.IConfigurable
	{

        public string Id { get; set; }
        public string Name { get; set; }


        public int DeviceConfigurationIndex { get; set; }


        public Device.Configuration CurrentConfiguration{ get; set; }


        public bool ViewIcons { get; set; }


        public Zone()
            : base()
        {

        }
       

        public Zone (string _id)
            :this()
        {
            Id = _id;
            // Example: an id of "3" gives the name "Zone 3".
            Name = "Zone " + _id;

            RegistryObject = new RegistryObject(this, "Id", SystemRegistry.Instance);
            

            // Depends on RegistryObject being set just above; with only the parameterless
            // constructor, RelatedObjects is null.
            RelatedObjects.EnsureTypedCollection(typeof(Device.Configuration));

            CurrentConfiguration = new Device.Configuration("Zone", Id);


        }

		public void SaveStorageObject(bool _xml = false)
		{
		}

		public void LoadStorageObject(RegistryObject.StorageObject _storage_object)
		{

		}
        public bool CheckStorageObject(RegistryObject.StorageObject _storage_object)
        {           
            return true;
        }
	}
}

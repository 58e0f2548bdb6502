/*
 * Defines the abstract base for beam steering managers. Derived types build objects and
 * configurations, read from a device memory address, and save or export their data in several
 * forms. The device is reached through the related configuration, which is looked up again on each
 * access.
 */
using System.Resources;

namespace ObveVan.DALROTO.Objects
{
    public abstract class BeamSteeringManager : DALROTOObject
    {
        public Device.Configuration DeviceConfiguration
        {
            // Uses the first related object of this type; the as-cast gives null if its data is of
            // another type.
            get { return GetRelatedObject(typeof(Device.Configuration), 0).Data as Device.Configuration; }
        }

        public Device Device
        {
            // Throws a NullReferenceException whenever DeviceConfiguration is null.
            get { return DeviceConfiguration.Device; }
        }
        
        public string FileName_XGLC
        {
            get;
            set;
        }

        public BeamSteeringManager()
        {
            RegistryObject = new RegistryObject
            (
                data: this,
                id_property_name: "",
                registry: SystemRegistry.Instance,
                secondary_id_property_name: ""
            );
        }

        protected System.IO.StreamWriter StreamWriter_XGLC;

        public abstract void CreateObjects(bool _get_from_device = true);
        public abstract void CreateConfiguration(Device.Configuration _configuration, bool _get_from_device = true);
        public abstract void GetFromDevice(string MemoryAddress);
        public abstract void Save();
        public abstract string[] SaveToArray();
        public abstract string SaveToColumns();
        protected abstract string SaveToColumn();
        public abstract void SaveToDevicePreset();
        public abstract string SaveMetadataToColumnsPreset();
        protected abstract string SaveMetadataToColumnPreset();
        public abstract void Export_EASE_Data();
        public abstract string GenerateFileName_XGLC();
    }
}

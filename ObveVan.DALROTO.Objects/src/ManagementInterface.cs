/*
 * Abstract base for a management interface identified by MAC and registered in the system registry
 * under it. Subclasses supply OID-indexed lookup and the adding and setting of variables.
 */
namespace ObveVan.DALROTO.Objects
{
	public abstract class ManagementInterface : DALROTOObject
	{
		private string _MAC;

		public string MAC
		{
			get { return _MAC; }
		}

		public ManagementInterface(string _mac)
		{
			_MAC = _mac;

			RegistryObject = new RegistryObject(this, "MAC", SystemRegistry.Instance);
		}

		public abstract RegistryObject this[string _oid] { get; set; }
		public abstract void AddVariable(RegistryObject _registry_object);
		public abstract void SetVariable(RegistryObject _registry_object, string _value);
	}
}

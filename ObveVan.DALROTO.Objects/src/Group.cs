/*
 * Named group registered under its Name, in the log registry for a configuration group and in the
 * system registry otherwise. Members are added and removed as related registry objects.
 */
namespace ObveVan.DALROTO.Objects
{
	public class Group : DALROTOObject
	{
		public Group(string _name, bool _is_configuration = false)
		{
			Name = _name;

			if (_is_configuration)
				RegistryObject = new RegistryObject(this, "Name", LogRegistry.Instance);
			else
				RegistryObject = new RegistryObject(this, "Name", SystemRegistry.Instance);
		}

		public string Name
		{
			get;
			set;
		}

		public void AddObject(RegistryObject _registry_object)
		{
			RelateObject(_registry_object);
		}

		public void RemoveObject(RegistryObject _registry_object)
		{
			RegistryObject.UnrelateObject(_registry_object);
		}
	}
}

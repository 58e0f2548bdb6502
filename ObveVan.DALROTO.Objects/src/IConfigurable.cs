namespace ObveVan.DALROTO.Objects
{
	/// <summary>
	/// An object whose settings are kept in storage snapshots (project save, load and the unsaved
	/// changes check).
	/// </summary>
	public interface IConfigurable
	{
		void SaveStorageObject(bool _xml = false);
		void LoadStorageObject(RegistryObject.StorageObject _storage_object);
		bool CheckStorageObject(RegistryObject.StorageObject _storage_object);
	}
}

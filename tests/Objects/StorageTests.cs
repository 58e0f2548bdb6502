/*
 * Saves registries that hold a device configuration to files in throwaway temp folders and checks
 * what comes back. The first test writes the network setup with a temp folder as the working
 * folder, has the system registry load it, walks the loaded storage down to the configuration's
 * snapshot and its attribute, then restores another configuration from that snapshot. The second
 * checks the file name written when a storage has no extension.
 */
using System;
using System.IO;
using System.Linq;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Objects.SystemDictionaries;
using Xunit;

namespace ObveVan.Tests.Objects
{
    public class StorageTests
    {
        [Fact]
        public void A_device_configuration_saved_as_the_network_setup_is_loaded_back_and_restored()
        {
            // A configuration saves the attributes that have a default value.
            DeviceAttributeDefaultValues.SystemDictionary["Storage Test Gain"] = "0";
            var configuration = new Device.Configuration("Device", "Storage test unit");
            configuration.Model = "Storage test model";
            configuration.Attributes["Storage Test Gain"].Value = "-4.5";
            var setup = new Registry();
            setup.UpdateObject(configuration.RegistryObject);

            // A fresh folder for each run keeps its file apart from other runs; the finally block
            // deletes it.
            string folder = Path.Combine(Path.GetTempPath(), "ObveVan.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The working folder is process-wide, so it is kept here and put back in the finally
            // block before the folder is deleted.
            string working_folder = Environment.CurrentDirectory;
            var saved = new Registry.Storage("NetworkSetup", "Storage test time");
            try
            {
                // As the program does on exit and at start: NetworkSetup.xml in the working folder.
                Environment.CurrentDirectory = folder;
                setup.SaveStorage(true, saved, true);
                // Loading runs while the temp folder is still the working folder, since that is
                // where the file is written.
                SystemRegistry.Instance.CreateStorage();
            }
            finally
            {
                Environment.CurrentDirectory = working_folder;
                Directory.Delete(folder, true);
            }

            // The loaded storage is found under its name and time joined by a dot.
            var loaded = SystemRegistry.Instance[typeof(Registry.Storage)]["NetworkSetup.Storage test time"].Data as Registry.Storage;
            // The loaded storage is a new object, not the one passed to SaveStorage.
            Assert.False(saved == loaded);
            Assert.Equal(1, loaded.RelatedObjects[typeof(RegistryObject.StorageObject)].Count);
            var snapshot = (RegistryObject.StorageObject)loaded.RelatedObjects[typeof(RegistryObject.StorageObject)][0].Data;
            Assert.Equal(typeof(Device.Configuration), snapshot.Type);
            Assert.Equal(configuration.RegistryObject.Id.ToString(), snapshot.ObjectId);
            Assert.Equal("Storage test model", snapshot.ObservableProperties["Model"].Value);
            // Each attribute comes back as a child snapshot related to the configuration's
            // snapshot, picked out here by its Name property.
            var attribute = snapshot.RegistryObject.RelatedObjects[typeof(RegistryObject.StorageObject)]
                .Select(related => (RegistryObject.StorageObject)related.Data)
                .Single(stored => (string)stored.ObservableProperties["Name"].Value == "Storage Test Gain");
            Assert.Equal("-4.5", attribute.ObservableProperties["Value"].Value);

            var restored = new Device.Configuration("Device", "Storage restored unit");
            // Loading replaces the name given at construction with the saved one, as the next
            // assertion shows.
            restored.RegistryObject.LoadStorageObject(snapshot);
            Assert.Equal("Storage test unit", restored.Name);
            Assert.Equal("Storage test model", restored.Model);
            Assert.Equal("-4.5", restored.Attributes["Storage Test Gain"].Value);
        }

        [Fact]
        public void A_project_without_an_extension_is_saved_as_XML()
        {
            var configuration = new Device.Configuration("Device", "Storage unit without extension");
            var project = new Registry();
            project.UpdateObject(configuration.RegistryObject);
            string folder = Path.Combine(Path.GetTempPath(), "ObveVan.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // The Path ends with a separator, so the file is written inside the folder.
                project.SaveStorage(true, new Registry.Storage("Unnamed") { Path = folder + Path.DirectorySeparatorChar });
                // With no extension the file name is the storage name followed by a bare dot.
                Assert.True(File.Exists(Path.Combine(folder, "Unnamed.")));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}

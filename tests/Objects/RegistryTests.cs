/*
 * Registers groups and arrays in the process-wide SystemRegistry and checks that relating works
 * both ways, that lookups by type, type name, name and position agree, that an object with a
 * repeated Id replaces the first, and that removing or disposing unrelates both sides. Every
 * identity check uses == on Data, so no failing assertion formats the cyclic object graphs.
 */
using System.Linq;
using ObveVan.DALROTO.Objects;
using Xunit;

namespace ObveVan.Tests.Objects
{
    /// <summary>
    /// Registry objects are compared by reference only: a failing Assert.Same or Assert.Contains
    /// would format their cyclic graphs and crash the run.
    /// </summary>
    public class RegistryTests
    {
        [Fact]
        public void Objects_are_registered_related_and_found_by_position_and_by_name()
        {
            // The names make B the first array added and A the second, so position 0 must return
            // the first one added, not the first by name.
            var group = new Group("Registry group");
            var first = new Array("Registry array B");
            var second = new Array("Registry array A");
            group.AddObject(first.RegistryObject);
            group.AddObject(second.RegistryObject);

            Assert.True(group == SystemRegistry.Instance[typeof(Group)]["Registry group"].Data);
            // The system registry can also be indexed by a type name string, here a shorter one
            // than the full name used for the group lookup below.
            Assert.True(second == SystemRegistry.Instance["Objects.Array"]["Registry array A"].Data);
            // The Ids are names, so a lookup by position must not be read as a lookup by Id.
            Assert.True(first == group.GetRelatedObject(typeof(Array), 0).Data);
            Assert.True(second == group.GetRelatedObject(typeof(Array), 1).Data);
            // Index 2 is past the two related arrays, so the lookup gives null rather than
            // throwing.
            Assert.True(group.GetRelatedObject(typeof(Array), 2) == null);
            // Relating is two-sided: the array finds the group when asked with the full type name.
            Assert.True(group == first.GetRelatedObject("ObveVan.DALROTO.Objects.Group", 0).Data);
        }

        [Fact]
        public void An_object_with_the_same_Id_takes_the_place_of_the_first_and_unrelating_or_disposing_removes_both_sides()
        {
            var group = new Group("Replace group");
            var old_array = new Array("Replace array");
            group.AddObject(old_array.RegistryObject);
            var new_array = new Array("Replace array");
            group.AddObject(new_array.RegistryObject);

            // The collection is kept and read again after the removal and the disposal, so the
            // counts below show that it follows those changes.
            TypedRegistryObjectCollection related = group.RelatedObjects[typeof(Array)];
            Assert.Equal(1, related.Count);
            Assert.True(new_array == related[0].Data);
            Assert.True(new_array == related["Replace array"].Data);
            Assert.True(SystemRegistry.Instance[typeof(Array)].Any(registered => registered.Data == new_array));
            Assert.False(SystemRegistry.Instance[typeof(Array)].Any(registered => registered.Data == old_array));

            group.RemoveObject(new_array.RegistryObject);
            Assert.Equal(0, related.Count);
            Assert.Equal(0, new_array.RelatedObjects[typeof(Group)].Count);

            var disposed = new Array("Disposed array");
            group.AddObject(disposed.RegistryObject);
            // Disposing, with no RemoveObject call, must still unrelate the group and unregister
            // the array's name.
            disposed.RegistryObject.Dispose();
            Assert.Equal(0, related.Count);
            Assert.True(SystemRegistry.Instance[typeof(Array)]["Disposed array"] == null);
        }

        [Fact]
        public void Adding_an_object_a_registry_already_holds_keeps_its_data()
        {
            var registry = new Registry();
            var array = new Array("Held array");
            // UpdateObject puts the array in first, so the AddObject below meets an object the
            // registry already holds.
            registry.UpdateObject(array.RegistryObject);

            registry.AddObject(array.RegistryObject);

            Assert.Equal(1, registry[typeof(Array)].Count);
            Assert.True(array == registry[typeof(Array)][0].Data);
        }
    }
}

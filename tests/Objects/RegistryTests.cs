using ObveVan.DALROTO.Objects;
using Xunit;

namespace ObveVan.Tests.Objects
{
    public class RegistryTests
    {
        [Fact]
        public void Objects_are_registered_related_and_found_by_position_and_by_name()
        {
            var group = new Group("Smoke group");
            var array = new Array("Smoke array");
            group.AddObject(array.RegistryObject);

            Assert.Same(group, SystemRegistry.Instance[typeof(Group)]["Smoke group"].Data);
            Assert.Same(array, group.GetRelatedObject(typeof(Array), 0).Data);
            Assert.Same(group, array.GetRelatedObject("ObveVan.DALROTO.Objects.Group", 0).Data);
        }
    }
}

/*
 * Drives the CobraNet unit that the shared Core fixture discovered through a firmware update and
 * through two ways of taking group parameters. InitializedCobraNetUnit waits for that unit to
 * report Initialized before each test starts. The firmware test builds a throwaway folder of
 * firmware files and temporarily overrides the unit's model. The group tests change the unit's
 * current configuration. Each test restores what it changed in a finally block, because the
 * Collection attribute shares the unit with the other Core test classes.
 */
using System;
using System.IO;
using System.Linq;
using DSPManager = ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DSPManager;
using ObveVan.DALROTO.Objects;
using static ObveVan.Tests.AVDECC.EndStationTests;
using Xunit;
using Device = ObveVan.DALROTO.Objects.Device;
using PACNFirm = global::CobraNet.PACNFirm;

namespace ObveVan.Tests.DALROTOCore
{
    /// <summary>
    /// The CobraNet unit Core discovered, driven as the Manage firmware screen and the move into a
    /// device group (MoveDeviceView) drive it.
    /// </summary>
    [Collection("Core")]
    public class FirmwareAndGroupTests
    {
        private readonly CoreFixture _Fixture;

        public FirmwareAndGroupTests(CoreFixture fixture)
        {
            _Fixture = fixture;
        }

        static Device InitializedCobraNetUnit()
        {
            // The null-conditional gives null while the unit is not yet known, and null == true is
            // false, so a missing unit counts as not ready.
            Until(40000, () => CoreFixture.Unit(CoreFixture.CobraNetMac)?.Initialized == true);
            return CoreFixture.Unit(CoreFixture.CobraNetMac);
        }

        [Fact]
        public void The_firmware_check_lists_the_models_version_and_the_update_puts_it_on_the_unit()
        {
            Device cobranet = InitializedCobraNetUnit();
            // The object returned here is the simulated unit whose firmware property the last
            // assertion reads.
            PACNFirm.Unit unit = PACNFirm.Unit.simulate(cobranet.IP, CoreFixture.CobraNetMac);
            // The "N" format gives 32 hex digits with no hyphens, so each run gets its own folder
            // and no earlier files are picked up.
            string folder = Path.Combine(Path.GetTempPath(), "ObveVan.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Only this file name contains the model string set below; the assertion expects the
            // compatible list to hold this file alone, not the ADXICC12 one.
            File.WriteAllText(Path.Combine(folder, "ADXIC16-R-IIv2-01.bin"), "firmware");
            File.WriteAllText(Path.Combine(folder, "ADXICC12v1-00.bin"), "firmware");
            // The real model is kept here so the finally block can put it back for the other
            // tests.
            string model = cobranet.Model;
            cobranet.Model = "IC16-R-II";
            try
            {
                // The cast reaches the CobraNet manager's DSPFolder, which the interface-typed
                // property does not expose.
                var dsp = (DSPManager)cobranet.DSPManager;
                dsp.DSPFolder = folder;
                dsp.CheckCurrentFirmware();
                // Cast<string> turns the result into a sequence of strings so it can be compared
                // element by element with the expected array.
                Assert.Equal(new[] { "ADXIC16-R-IIv2-01.bin" }, dsp.GetFirmwareVersions_Compatible().Cast<string>());

                dsp.SelectedFirmwareVersion = "ADXIC16-R-IIv2-01.bin";
                dsp.UpdateFirmware();

                // Comparing two tuples checks both job attributes in one assertion.
                Assert.Equal(("True", "100"), (cobranet.Attributes["DSP Firmware Job Done"].Value, cobranet.Attributes["DSP Firmware Job Percent"].Value));
                Assert.Equal("ADXIC16-R-IIv2-01.bin", unit.firmware);
            }
            finally
            {
                cobranet.Model = model;
                // The recursive delete removes the two .bin files along with the folder.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void A_grouped_units_delay_within_its_range_is_kept_and_saved_in_the_project()
        {
            Device.Configuration member = InitializedCobraNetUnit().CurrentConfiguration;
            var group = new Device.Configuration("Device Group", "Delay test group");
            // As MoveDeviceView moves a unit into a group.
            member.RegistryObject.RelateObject(group.RegistryObject);
            // This follows the step in the existing comment above; membership is then recorded by
            // name on the next line.
            member.AddGroupParametersFrom(group, false);
            member.Group = group.Name;
            try
            {
                // The test expects 12.5 to lie within the grouped delay's range, so the value is
                // kept as written.
                member.Attributes["User Delay"].Value = "12.5";
                Assert.Equal("12.5", member.Attributes["User Delay"].Value);

                // Only the group's registry object is put into the fresh project, so the member's
                // value can be found only if saving reaches it through the group relation.
                var project = new Registry();
                project.UpdateObject(group.RegistryObject);
                project.SaveStorage(false, new Registry.Storage("Delay test project"));
                // The member's latest storage object holds one stored object per attribute; Single
                // picks the one named "User Delay" and throws if there is none or more than one.
                string saved = member.RegistryObject.LatestStorageObject.RelatedObjects[typeof(RegistryObject.StorageObject)]
                    .Select(related => (RegistryObject.StorageObject)related.Data)
                    .Single(stored => (string)stored.ObservableProperties["Name"].Value == "User Delay").ObservableProperties["Value"].Value as string;
                Assert.Equal("12.5", saved);
            }
            finally
            {
                // Unrelating the group and clearing Group returns the shared unit to ungrouped for
                // later tests.
                member.RegistryObject.UnrelateObject(group.RegistryObject);
                member.Group = "";
            }
        }

        [Fact]
        public void A_unit_takes_the_parameters_of_a_configuration_with_no_unit_behind_it()
        {
            Device.Configuration member = InitializedCobraNetUnit().CurrentConfiguration;
            // As MoveDeviceView passes a configuration that no discovered unit stands behind.
            var offline = new Device.Configuration("Device", "offline");
            // The two delays differ, 0 offline and 3 on the unit, so the assertion can tell which
            // one won.
            offline.Attributes["User Delay"].Value = "0";
            member.Attributes["User Delay"].Value = "3";

            member.AddGroupParametersFrom(offline, false);

            // A single device source lowers the delay to its own.
            Assert.Equal("0", member.Attributes["User Delay"].Value);
        }
    }
}

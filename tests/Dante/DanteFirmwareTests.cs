/*
 * Updates the firmware of the Dante unit that the shared Core fixture discovered, once with a real
 * file and once with a missing one. Update waits for the unit's message manager, selects the file
 * and starts the update. Each test then reads the job attributes on the Device and the upload
 * status on its related ManagedDanteLib device.
 */
using System.IO;
using ObveVan.Tests.DALROTOCore;
using static ObveVan.Tests.AVDECC.EndStationTests;
using Xunit;
using Device = ObveVan.DALROTO.Objects.Device;

namespace ObveVan.Tests.Dante
{
    /// <summary>
    /// The firmware update of the Dante unit that Core discovered, through the Dante module's
    /// message manager, ManagedDanteLib's upgrade control and the simulated unit, which reads the file named.
    /// </summary>
    [Collection("Core")]
    public class DanteFirmwareTests
    {
        public DanteFirmwareTests(CoreFixture fixture)
        {
        }

        static Device Update(string file)
        {
            // The unit may exist before its message manager is attached, so the wait checks for
            // both.
            Until(30000, () => CoreFixture.Unit(CoreFixture.DanteMac)?.DeviceMessageManager != null);
            Device dante = CoreFixture.Unit(CoreFixture.DanteMac);
            dante.DeviceMessageManager.SelectedFirmwareVersion = file;
            // Callers assert on the job result as soon as this returns, with no further waiting.
            dante.DeviceMessageManager.UpdateFirmware();
            return dante;
        }

        [Fact]
        public void A_firmware_file_is_written_to_the_unit()
        {
            string file = Path.GetTempFileName();
            // 150000 zero bytes; the same count must show up twice in the upload status, once as
            // bytes sent and once as the total.
            File.WriteAllBytes(file, new byte[150000]);
            try
            {
                Device dante = Update(file);
                Assert.Equal(("Success!", "True"), (dante.Attributes["DSP Firmware Job Status"].Value, dante.Attributes["DSP Firmware Job Done"].Value));
                // The library's own device object is reached through the registry relation, and
                // its Data is cast.
                var unit = (ManagedDanteLib.Device)dante.GetRelatedObject(typeof(ManagedDanteLib.Device)).Data;
                Assert.Equal("Done: 150000 of 150000 bytes", unit.UploadStatus);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void A_missing_firmware_file_fails_on_the_unit()
        {
            // The test never creates this path in the temp folder.
            Device dante = Update(Path.Combine(Path.GetTempPath(), "missing-firmware.dnt"));
            Assert.Equal("Failed!", dante.Attributes["DSP Firmware Job Status"].Value);
            var unit = (ManagedDanteLib.Device)dante.GetRelatedObject(typeof(ManagedDanteLib.Device)).Data;
            // Only the leading "Failed" of the upload status is checked.
            Assert.StartsWith("Failed", unit.UploadStatus);
        }
    }
}

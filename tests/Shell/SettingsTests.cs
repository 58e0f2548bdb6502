/*
 * Checks that settings written to the settings file are read back correctly by a new
 * SettingsService and by the general, advanced and DDM settings managers. Each test first points
 * the static SettingsService.FilePath at its own temporary file and stores values with save. It
 * then builds a fresh manager with restart and checks the values that manager reads. The path is
 * static and shared by every service and manager, so the constructor must set it before any of
 * them is built, and Dispose puts the old path back.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using ObveVan.DALROTO.ObjectModel.Settings;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Services;
using ObveVan.DALROTO.Settings;
using Xunit;

namespace ObveVan.Tests.Shell
{
    /// <summary>
    /// The settings file and the managers that read it at start. Each test has its own settings
    /// file; a restart is a new manager, built the way Instance builds it.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        /// <summary>
        /// A new GUID-named folder per test instance keeps tests from reading each other's file,
        /// and lets Dispose delete the whole folder.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), "ObveVanSettings" + Guid.NewGuid().ToString("N"), "Settings.json");
        /// <summary>
        /// Captured before the constructor overwrites the static path, so Dispose can put it back.
        /// </summary>
        private readonly string _oldFile = SettingsService.FilePath;

        public SettingsTests()
        {
            SettingsService.FilePath = _file;
        }

        public void Dispose()
        {
            SettingsService.FilePath = _oldFile;
            // The folder exists only if something saved; the missing-file test never does.
            if (Directory.Exists(Path.GetDirectoryName(_file)))
                Directory.Delete(Path.GetDirectoryName(_file), true);
        }

        private static T restart<T>()
        {
            // Passing true lets CreateInstance call a non-public parameterless constructor, giving
            // a new manager that reads the file afresh.
            return (T)Activator.CreateInstance(typeof(T), true);
        }

        /// <summary>
        /// Stores values the way the settings pages do: an existing item is changed in place, a new
        /// one is added through the service, then the service saves.
        /// </summary>
        private static void save(params object[] namesAndValues)
        {
            ISettingsService service = new SettingsService();
            SettingsConfig config = service.GetAllAsync().Result;
            // Arguments alternate name, value, name, value; an odd count makes namesAndValues[i +
            // 1] throw. When a name is stored twice, only the first match is changed.
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                var item = config.Items.FirstOrDefault(s => s.Name == (string)namesAndValues[i]);
                if (item != null)
                    item.Value = namesAndValues[i + 1];
                else
                    service.AddSettingItem(new SettingItem { Name = (string)namesAndValues[i], Value = namesAndValues[i + 1] });
            }
            // Wait blocks until the save finishes, so the next service or manager reads the
            // written file.
            service.SaveSettingsAsync().Wait();
        }

        [Fact]
        public void Settings_saved_by_one_service_are_read_back_by_a_new_one()
        {
            var unlocked = new DateTime(2024, 5, 6, 7, 8, 9);
            save("Flag", true, "Level", 1.5f, "Unlocked", unlocked, "Gone", "x");
            // Flag is changed in place, so the stored order stays Flag, Level, Unlocked, Gone;
            // after Gone is removed, the expected names keep that order.
            save("Flag", false);
            ISettingsService service = new SettingsService();
            SettingsConfig config = service.GetAllAsync().Result;
            service.RemoveSettingItem(config.Items.First(i => i.Name == "Gone"));
            service.SaveSettingsAsync().Wait();

            var items = new SettingsService().GetAllAsync().Result.Items;
            Assert.Equal(new[] { "Flag", "Level", "Unlocked" }, items.Select(i => i.Name));
            // The values are compared through ToString and parsing, so the test does not depend on
            // the runtime type each value has after being read back.
            Assert.False(bool.Parse(items[0].Value.ToString()));
            Assert.Equal(1.5f, float.Parse(items[1].Value.ToString(), CultureInfo.InvariantCulture));
            Assert.Equal(unlocked, Convert.ToDateTime(items[2].Value));
        }

        [Fact]
        public void A_missing_settings_file_gives_the_defaults()
        {
            Assert.Empty(new SettingsService().GetAllAsync().Result.Items);
            var general = restart<GeneralSettingsManager>();
            Assert.True(general.Metric);
            Assert.Equal(LogRecord.LogLevel.Error, general.LogLevel);
            var advanced = restart<AdvancedSettingsManager>();
            Assert.False(advanced.ManualOpenCoil);
            Assert.False(advanced.FaultRelayNormallyOpen);
            Assert.False(advanced.EnableFirmwareUpdate);
        }

        [Fact]
        public void The_general_settings_keep_their_values_across_a_restart()
        {
            save("Metric", false, "LogLevel", LogRecord.LogLevel.User);

            var general = restart<GeneralSettingsManager>();

            Assert.False(general.Metric);
            Assert.Equal(LogRecord.LogLevel.User, general.LogLevel);
        }

        [Fact]
        public void The_advanced_settings_keep_their_values_across_a_restart()
        {
            // The unlock is stored as a UTC timestamp an hour ago, inside the 24-hour window, so
            // the manager reports true.
            save("ManualOpenCoil", true, "FaultRelayNormallyOpen", true, "EnableFirmwareUpdate", DateTime.UtcNow.AddHours(-1));

            var advanced = restart<AdvancedSettingsManager>();

            Assert.True(advanced.ManualOpenCoil);
            Assert.True(advanced.FaultRelayNormallyOpen);
            Assert.True(advanced.EnableFirmwareUpdate);
        }

        [Fact]
        public void The_firmware_update_unlock_lasts_24_hours()
        {
            // 23.9 and 24.1 hours lie six minutes either side of the limit, so the time the test
            // takes cannot flip the result.
            save("EnableFirmwareUpdate", DateTime.UtcNow.AddHours(-23.9));
            Assert.True(restart<AdvancedSettingsManager>().EnableFirmwareUpdate);

            save("EnableFirmwareUpdate", DateTime.UtcNow.AddHours(-24.1));
            var advanced = restart<AdvancedSettingsManager>();
            Assert.False(advanced.EnableFirmwareUpdate);

            // Setting the property takes effect on the same instance at once, whatever the stored
            // time said.
            advanced.EnableFirmwareUpdate = true;
            Assert.True(advanced.EnableFirmwareUpdate);
            advanced.EnableFirmwareUpdate = false;
            Assert.False(advanced.EnableFirmwareUpdate);
        }

        [Fact]
        public void A_stored_unlock_time_later_than_now_is_no_unlock()
        {
            // Together with the previous test, this shows that only a time between 24 hours ago
            // and now counts as unlocked.
            save("EnableFirmwareUpdate", DateTime.UtcNow.AddHours(1));
            Assert.False(restart<AdvancedSettingsManager>().EnableFirmwareUpdate);

            save("EnableFirmwareUpdate", DateTime.UtcNow.AddHours(-1));
            Assert.True(restart<AdvancedSettingsManager>().EnableFirmwareUpdate);
        }

        [Fact]
        public void The_DDM_settings_keep_the_current_domain_across_a_restart()
        {
            // CurrentDDM keeps its port while DDMServerNameOrIP does not, which shows that the two
            // values are stored separately.
            save("CurrentDDM", "ddm.example:8443", "Connection_AutoDiscovery", false, "Connection_Manual", true, "DDMServerNameOrIP", "ddm.example");

            var ddm = restart<DDMSettingsManager>();

            Assert.Equal("ddm.example:8443", ddm.CurrentDDM);
            Assert.False(ddm.Connection_AutoDiscovery);
            Assert.True(ddm.Connection_Manual);
            Assert.Equal("ddm.example", ddm.DDMServerNameOrIP);
        }
    }
}

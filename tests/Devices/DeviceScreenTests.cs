using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ManagedAVDECCLib;
using ObveVan.DALROTO.Objects;
using ObveVan.Tests.DALROTOCore;
using static ObveVan.Tests.AVDECC.EndStationTests;
using Xunit;
using Device = ObveVan.DALROTO.Objects.Device;

namespace ObveVan.Tests.Devices
{
    /// <summary>
    /// The device screens' attribute controls, as their XAML names them, on a unit Core discovered.
    /// </summary>
    [Collection("Core")]
    public class DeviceScreenTests
    {
        private readonly CoreFixture _Fixture;

        public DeviceScreenTests(CoreFixture fixture)
        {
            _Fixture = fixture;
        }

        /// <summary>The main program's XAML files, found above the test assembly.</summary>
        static string[] ScreenFiles()
        {
            var folder = new DirectoryInfo(Path.GetDirectoryName(new Uri(typeof(DeviceScreenTests).Assembly.CodeBase).LocalPath));
            while (!Directory.Exists(Path.Combine(folder.FullName, "003_ObveVanDALROTO")))
                folder = folder.Parent;
            return Directory.GetFiles(Path.Combine(folder.FullName, "003_ObveVanDALROTO"), "*.xaml", SearchOption.AllDirectories);
        }

        static string AttributeName(string file, string control)
        {
            Match named = Regex.Match(File.ReadAllText(ScreenFiles().Single(f => f.EndsWith(file))), "x:Name=\"" + control + "\" (?:Dependency)?DeviceAttributeName=\"([^\"]+)\"");
            Assert.True(named.Success, control + " has no attribute name");
            return named.Groups[1].Value;
        }

        [Fact]
        public void Every_attribute_a_screen_names_resolves_and_the_compressor_threshold_reaches_the_unit()
        {
            Until(30000, () => CoreFixture.Unit(CoreFixture.IEEEMac)?.HasDSP == true);
            Device.Configuration unit = CoreFixture.Unit(CoreFixture.IEEEMac).CurrentConfiguration;

            string[] names = ScreenFiles().SelectMany(f => Regex.Matches(File.ReadAllText(f), "DeviceAttributeName=\"([^\"]+)\"").Cast<Match>())
                .Select(m => m.Groups[1].Value).Distinct().ToArray();
            foreach (string name in names)
                Assert.NotNull(unit.Attributes[name].RegistryObject);

            // Set as the compressor screen's control sets it; the unit's control takes it.
            Device.Attribute threshold = unit.Attributes[AttributeName("CompressorView.xaml", "CompressorThresholdValue")];
            Assert.NotNull(threshold.GetRelatedObject(typeof(AVDECCControl)));
            threshold.RegistryObject.ObservableProperties["Value"].Value = "-20";
            Until(10000, () => _Fixture.IEEEPeer.Controls.Last().Values[0] == -20);
        }
    }
}

/*
 * Tests the Dante module against a simulated network, described in a text file that Network writes
 * and rewrites. xUnit creates one Network per class through IClassFixture, and every test shares
 * its Manager, its AECP peer and the one Device it discovers. The constructor of Network registers
 * groups, the loopback adapter and a model whose ModelId matches the simulated unit, and it adds
 * the GAIN and DELAY controls to the peer. Only then does it create the Manager. Dispose waits for
 * the peer's traffic to settle before closing it. Tests rewrite the file to make units appear,
 * vanish or return, and they log the Manager in to the domain manager.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using ManagedDanteLib;
using ObveVan.DALROTO.Modules.Dante;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Objects.SystemDictionaries;
using ObveVan.Tests.AVDECC;
using static ObveVan.Tests.AVDECC.EndStationTests;
using Xunit;
using Device = ObveVan.DALROTO.Objects.Device;

namespace ObveVan.Tests.Dante
{
    /// <summary>
    /// The Dante module through ManagedDanteLib and the native SDK stand-in (libdapi.so), which
    /// serves the units and the domain manager listed in the file named by DANTE_SIMULATION_FILE.
    /// The unit's AVDECC end station is the AECP peer on 127.0.0.1:17221.
    /// </summary>
    public class DanteTests : IClassFixture<DanteTests.Network>
    {
        const string Mac = "00:1B:DE:00:00:01";
        /// <summary>
        /// The test below expects Column-1 as the name, Front-L and Front-R as the two transmit
        /// channels, Desk-Out1@Mixer as the first receive subscription and no second one. The value
        /// 0x1234 equals 4660, the ModelId given to the Dante Test model.
        /// </summary>
        const string Unit = "unit lo " + Mac + " 127.0.0.1 Column-1 Velletec 0x1234 Front-L,Front-R Desk-Out1@Mixer,-";

        /// <summary>One simulated network, peer and Manager (as Core creates it) for the class.</summary>
        public sealed class Network : IDisposable
        {
            /// <summary>
            /// GetTempFileName creates the empty file at once; Write fills it in the constructor.
            /// </summary>
            public readonly string File = Path.GetTempFileName();
            internal readonly AecpPeer Peer = new AecpPeer();
            public readonly Manager Manager;

            public Network()
            {
                // The file contents and the environment variable are both in place before the
                // Manager is created at the end of the constructor.
                Write(Unit);
                Environment.SetEnvironmentVariable("DANTE_SIMULATION_FILE", File);
                Core.Register();
                // Each group is created only if the registry has none by that name, so a second
                // creation is avoided when they already exist.
                foreach (string name in new[] { "All Devices", "Unselected Objects", "Domain Devices" })
                    if (SystemRegistry.Instance[typeof(Group)][name] == null) new Group(name);
                // First throws if the machine has no loopback interface.
                if (SystemRegistry.Instance[typeof(NetworkAdapter)]["127.0.0.1"] == null)
                    new NetworkAdapter(NetworkInterface.GetAllNetworkInterfaces().First(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback));
                var model = new Device.Configuration("Device Model", "Dante Test", LogRegistry.Instance);
                Device.Attribute model_ids = model.Attributes["Device Model.ModelId"];
                model_ids.Value = "4660";
                // Registering the ModelId under this dictionary key is what lets the discovered
                // unit's 0x1234 resolve to the model name "Dante Test".
                DeviceModels.SystemDictionary["Series.All.Model.Device.Dante Test.ModelId"] = model_ids;
                // The tests reach GAIN as Controls[0] and DELAY as Controls[1], so the order of
                // these two lines matters. GAIN holds two values; DELAY starts at 20.
                Peer.Controls.Add(new AecpPeer.Control { Name = "GAIN", ValueType = 8, Min = -80, Max = 10, Step = 0.5, Values = new[] { -6.5, 0 } });
                Peer.Controls.Add(new AecpPeer.Control { Name = "DELAY", ValueType = 3, Min = 0, Max = 1000, Step = 1, Values = new double[] { 20 } });
                Manager = new Manager();
                Manager.UpdateAdapters();
            }

            /// <summary>The simulated network: a domain manager with two domains, and these units.</summary>
            public void Write(params string[] units)
            {
                // These four lines are always written. The credentials and the two domains serve
                // the domain manager test, and Column-9 in domain Stage is the unit browsed there.
                // Calling Write with no arguments therefore leaves out Column-1 only.
                System.IO.File.WriteAllLines(File, new[] { "ddm ddm.test admin secret", "domain Stage", "domain Balcony",
                    "unit lo 00:1B:DE:00:00:09 127.0.0.1 Column-9 Velletec 0x1234 - - Stage" }.Concat(units));
            }

            Device device;

            /// <summary>Runs discovery passes, as Core does, until the unit is registered.</summary>
            public Device Discovered()
            {
                // Once a pass finds the unit, the ?? keeps the cached device, so later calls run
                // no more discovery passes.
                Until(30000, () => (device = device ?? Manager.DiscoverDevices().FirstOrDefault(d => d.MAC == Mac)) != null);
                return device;
            }

            public void Dispose()
            {
                Manager.Dispose();
                // The end stations' last commands and their resends end before the peer goes.
                for (int received = -1, i = 0; received != Peer.Received && i < 10; i++)
                {
                    received = Peer.Received;
                    Thread.Sleep(1500);
                }
                Peer.Dispose();
                System.IO.File.Delete(File);
            }
        }

        readonly Network network;

        public DanteTests(Network network)
        {
            this.network = network;
        }

        [Fact]
        public void A_unit_on_an_interface_is_registered_as_a_device_with_its_identity()
        {
            Device device = network.Discovered();

            Assert.True(device.IsDante);
            Assert.Equal(true, device.IsObveVan);
            Assert.Equal(("Column-1", "127.0.0.1", "Dante Test"), (device.Name, device.IP, device.Model));
            Assert.Equal(("v1.02.12 17300", "SN-0042"), (device.FirmwareVersion, device.SerialNumber));
            // Same checks that it is the very adapter instance registered in Network.
            Assert.Same(SystemRegistry.Instance[typeof(NetworkAdapter)]["127.0.0.1"], device.GetRelatedObject(typeof(NetworkAdapter)));
            RegistryObject dante = device.GetRelatedObject(typeof(ManagedDanteLib.Device));
            Assert.Equal(new[] { "Front-L", "Front-R" }, dante.ObservableProperties["TxChannelNames"].Value);
            Assert.Equal(2, dante.ObservableProperties["NumTxChannels"].Value);
            // TxChannelName1 is Front-R, so the numbering is zero-based.
            Assert.Equal("Front-R", dante.ObservableProperties["TxChannelName1"].Value);
            Assert.Equal(("Desk-Out1@Mixer", null), (device.RxSubscription1, device.RxSubscription2));
        }

        [Fact]
        public void A_device_attribute_is_read_and_written_through_AVDECC()
        {
            Device device = network.Discovered();
            // The manager is set and related to the device before its attributes are created, and
            // the test then waits for HasDSP before reading.
            device.DSPManager = new DeviceAttributeManager();
            device.RelateObject(device.DSPManager);
            device.DSPManager.CreateDeviceAttributes();
            Until(30000, () => device.DSPManager.HasDSP);
            // 20 is DELAY's starting value on the peer.
            Assert.Equal("20", device.Attributes["DELAY"].Value);

            device.Attributes["DELAY"].Value = "500";
            // The written value arrives at the peer's DELAY control, Controls[1].
            Until(10000, () => network.Peer.Controls[1].Values[0] == 500);

            // The peer's GAIN is changed directly. UpdateVariables reads it back, and both GAIN
            // values come out joined by a space, -12 then the unchanged 0.
            network.Peer.Controls[0].Values[0] = -12;
            device.DSPManager.UpdateVariables();
            Assert.Equal("-12 0", device.Attributes["GAIN"].Value);
        }

        [Fact]
        public void The_domain_manager_reports_its_status_and_lists_its_domains_after_login()
        {
            Manager manager = network.Manager;
            Assert.Equal("DISCONNECTED", manager.DDM_GetStatus());

            // As the DDM settings screen logs in: stop, host and credentials, log in, start.
            manager.DanteManager_Stop();
            manager.DDM_SetHost("ddm.test");
            manager.DDM_SetUserName("admin");
            manager.DDM_SetPassword("wrong");
            manager.DDM_LogIn();
            manager.DanteManager_Start();
            // The password "wrong" does not match "secret" in the ddm line, and the domain list
            // stays empty after a failed login.
            Assert.Equal("LOGIN_FAILED", manager.DDM_GetStatus());
            manager.DDM_GetAvailableDomains();
            Assert.Empty(manager.DanteDomains);

            manager.DDM_SetPassword("secret");
            manager.DDM_LogIn();
            Assert.Equal("CONNECTED", manager.DDM_GetStatus());
            manager.DDM_GetAvailableDomains();
            // The domains come back in the order the file lists them.
            Assert.Equal(new[] { "Stage", "Balcony" }, manager.DanteDomains);

            manager.DDM_SetSelectedDomain("Stage");
            Assert.Equal("Stage", manager.DDM_GetSelectedDomainName());
            // The domain's unit is browsed through the DDM (its end station is read too, before the peer goes).
            Until(30000, () => DanteInterface.DomainDevices.Any(d => d.Name == "Column-9" && d.DeviceEndStation.ReadDescriptorsDone));

            manager.DDM_SetHost("elsewhere.test");
            // A host the file does not name gives NO_DDM. The host is then cleared, so the shared
            // Manager is left with an empty host for the other tests.
            Assert.Equal("NO_DDM", manager.DDM_GetStatus());
            manager.DDM_SetHost("");
        }

        [Fact]
        public void A_unit_that_vanishes_goes_offline_and_comes_back()
        {
            Device device = network.Discovered();
            Until(10000, () => device.IsOnline);

            // With no units passed, only Column-9 stays in the file, so Column-1 vanishes and is
            // written back afterwards.
            network.Write();
            Until(10000, () => !device.IsOnline);

            network.Write(Unit);
            Until(10000, () => device.IsOnline);
        }
    }
}

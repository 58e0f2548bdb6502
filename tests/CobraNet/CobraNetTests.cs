/*
 * Tests run the CobraNet module against a simulated network on loopback: a fake network card, an
 * in-process SNMP agent, and the simulated adapter and unit hooks of SolreNix and PASSBridge.
 * CobraNetNetwork is an xunit class fixture, built once for all of CobraNetTests and disposed
 * after them. It seeds the agent, registers names and OIDs in the system dictionaries, and sets up
 * Core's registry entries before it creates the Manager and hands it the card. Each test then
 * announces a unit with its own MAC through Discover, waits for the DSP probe with DspOf, and
 * checks attribute reads and writes against the agent's values. Because the registry is shared,
 * the distinct MACs keep the tests' devices apart.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using ObveVan.DALROTO.Modules.CirrusLogic.CobraNet;
using ObveVan.DALROTO.Objects;
using SnmpLibrary;
using Xunit;
using static ObveVan.DALROTO.Objects.SystemDictionaries.DeviceMessages;
using Device = ObveVan.DALROTO.Objects.Device;
using DSPManager = ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DSPManager;
using Dictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;
using PASSBridge = global::CobraNet.PASSBridge;
using SolreNix = CalriLix.SolreNix.SolreNix;

namespace ObveVan.Tests.CobraNet
{
    /// <summary>The PC's CobraNet network card: loopback's addresses, with a card's MAC.</summary>
    public class CobraNetInterface : NetworkInterface
    {
        /// <summary>
        /// First throws if the machine has no loopback interface, which stops the fixture from
        /// being built.
        /// </summary>
        private readonly NetworkInterface _Loopback = GetAllNetworkInterfaces().First(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback);
        public override string Name => "CobraNet";
        public override string Description => "CobraNet card";
        public override NetworkInterfaceType NetworkInterfaceType => NetworkInterfaceType.Ethernet;
        public override IPInterfaceProperties GetIPProperties() => _Loopback.GetIPProperties();
        /// <summary>
        /// PhysicalAddress.Parse takes the twelve hex digits without separators.
        /// </summary>
        public override PhysicalAddress GetPhysicalAddress() => PhysicalAddress.Parse("02005E000001");
    }

    /// <summary>
    /// The simulated CobraNet network on loopback: the PC's CobraNet card (127.0.0.1), the SNMP
    /// agent the units answer from, and the module's Manager as Core creates it.
    /// </summary>
    public sealed class CobraNetNetwork : IDisposable
    {
        public const string SysName = "1.3.6.1.2.1.1.5.0";
        public const string SerialRxMac = "1.3.6.1.4.1.2680.1.2.7.3.1.0";
        public const string SerialTxMac = "1.3.6.1.4.1.2680.1.2.7.3.2.0";
        public const string SerialBaud = "1.3.6.1.4.1.2680.1.2.7.3.3.0";
        public const string DspPrefix = "1.3.6.1.4.1.2680.1.4.2";
        public const string Level = DspPrefix + ".1.0";
        public const string Name = DspPrefix + ".2.0";
        public const string Missing = DspPrefix + ".9.0";

        public readonly SnmpAgent Agent = new SnmpAgent();
        public readonly Manager Manager;

        public CobraNetNetwork()
        {
            // The agent's port goes into the process environment before Core or the Manager is
            // created.
            Environment.SetEnvironmentVariable("SNMP_AGENT_PORT", Agent.Port.ToString());
            Agent.Set(SysName, "Unit");
            // The serial MAC fields start as six zero bytes. The microcontroller test expects them
            // to be overwritten with a unit's MAC.
            Agent.Set(SerialRxMac, "\0\0\0\0\0\0");
            Agent.Set(SerialTxMac, "\0\0\0\0\0\0");
            Agent.Set(SerialBaud, 9600);
            Agent.Set(Level, -12);
            Agent.Set(Name, "Stage");

            // The tests expect a unit's DSP probe to settle on this prefix as its OID_Prefix.
            Dictionaries.OIDs.SystemDictionary.Prefixes.Add(DspPrefix);
            foreach (var variable in new[] { Tuple.Create("CobraNet.sysName", SysName), Tuple.Create("CobraNet.serialRxMAC", SerialRxMac),
                Tuple.Create("CobraNet.serialTxMAC", SerialTxMac), Tuple.Create("CobraNet.serialBaud", SerialBaud),
                Tuple.Create("Test Level", Level), Tuple.Create("Test Name", Name), Tuple.Create("Test Missing", Missing) })
            {
                // Each name maps to a one-entry OID list and to a coefficient keyed by that OID.
                // "Test Missing" is registered here but never set on the agent.
                Dictionaries.OIDs.SystemDictionary[variable.Item1] = new List<string> { variable.Item2 };
                Dictionaries.DSPDeviceCoefficients.SystemDictionary[variable.Item2] = new DSPDevice.Coefficient(variable.Item2, variable.Item1, 0, false);
            }

            // As Core starts: its own registry entry and the device groups exist before discovery.
            Core.Register();
            // The groups are made only if absent, because the registry is process-wide and may
            // already hold them.
            foreach (string group in new[] { "All Devices", "Unselected Objects" })
                if (SystemRegistry.Instance[typeof(Group)][group] == null)
                    new Group(group);
            Manager = new Manager();
            // The card takes loopback's address, so an adapter another test made there gives way.
            RegistryObject other = SystemRegistry.Instance[typeof(NetworkAdapter)]["127.0.0.1"];
            if (other != null)
                SystemRegistry.Instance[typeof(NetworkAdapter)].RemoveObject(other);
            var loopback = new NetworkAdapter(new CobraNetInterface());
            // The card is declared to SolreNix by IP and mask and to PASSBridge by its lowercase
            // MAC. Only after both does UpdateAdapters run, so the Manager sees the adapter in
            // both layers.
            SolreNix.simulate_adapter("CobraNet", loopback.IP, "255.0.0.0");
            PASSBridge.Manager.simulate_adapter("CobraNet", loopback.MAC.ToLower());
            Manager.UpdateAdapters();
        }

        /// <summary>A unit announces itself and discovery runs; returns the unit's Device.</summary>
        public Device Discover(string mac, string ip = "127.0.0.1")
        {
            SolreNix.simulate_unit("CobraNet", mac, ip);
            // Discovery must report the announced MAC. The Device is then fetched from the
            // registry under that MAC.
            Assert.Contains(Manager.DiscoverDevices(), device => device.MAC == mac);
            return SystemRegistry.Instance[typeof(Device)][mac].Data as Device;
        }

        /// <summary>Waits for the DSP manager's OID prefix probe to finish.</summary>
        public static DSPManager DspOf(Device device)
        {
            var dsp = device.DSPManager as DSPManager;
            // OID_Prefix stays null until the probe ends, so waiting on it is how the tests know
            // the DSP side is ready.
            Until(() => dsp.OID_Prefix != null);
            return dsp;
        }

        public static void Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                // The deadline is checked before each 20 ms sleep, so a condition that never comes
                // true fails after about 20 s.
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20), "timed out");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Only the agent is released. Registry and dictionary entries stay for the rest of the
        /// process.
        /// </summary>
        public void Dispose() => Agent.Dispose();
    }

    public class CobraNetTests : IClassFixture<CobraNetNetwork>
    {
        private readonly CobraNetNetwork _Network;

        public CobraNetTests(CobraNetNetwork network)
        {
            _Network = network;
        }

        [Fact]
        public void Discovery_registers_units_as_devices_with_their_ip_and_mac_and_flags_a_unit_without_an_address()
        {
            Device device = _Network.Discover("001bde0000a1");

            Assert.Equal("127.0.0.1", device.IP);
            Assert.Equal("001bde0000a1", device.MAC);
            Assert.True(device.IsOnline);
            Assert.False(device.IsIPConflict);
            Assert.Equal("Unit", device.Attributes["CobraNet.sysName"].Value);

            Device unaddressed = _Network.Discover("001bde0000a2", "0.0.0.0");
            Assert.True(unaddressed.IsIPConflict);

            // Once the unit has an address its DSP probe finishes.
            SolreNix.simulate_unit("CobraNet", "001bde0000a2", "127.0.0.1");
            Assert.Equal(CobraNetNetwork.DspPrefix, CobraNetNetwork.DspOf(unaddressed).OID_Prefix);
        }

        [Fact]
        public void A_DSP_attribute_is_read_from_the_unit_and_written_back_over_SNMP()
        {
            Device device = _Network.Discover("001bde0000b1");
            Assert.Equal(CobraNetNetwork.DspPrefix, CobraNetNetwork.DspOf(device).OID_Prefix);
            Assert.True(device.HasDSP);

            Device.Attribute level = device.Attributes["Test Level"];
            Assert.Equal("-12", level.Value);

            // The assertions right after this read the agent without waiting, so the setter is
            // expected to finish the SNMP write before it returns.
            level.Value = "-6";

            Assert.Equal("-6", _Network.Agent.Value(CobraNetNetwork.Level));
            Assert.Equal("-6", (level.GetRelatedObject(typeof(SNMPVariable)).Data as SNMPVariable).value);
        }

        [Fact]
        public void A_value_the_unit_refuses_is_given_up_after_a_few_rounds_and_the_unit_keeps_its_value()
        {
            Device device = _Network.Discover("001bde0000b3");
            CobraNetNetwork.DspOf(device);
            Device.Attribute level = device.Attributes["Test Level"];
            string before = _Network.Agent.Value(CobraNetNetwork.Level);

            // Not a number, so it goes out as a string, which the unit's integer refuses.
            Assert.True(System.Threading.Tasks.Task.Run(() => level.Value = "loud").Wait(20000));

            Assert.Equal(before, _Network.Agent.Value(CobraNetNetwork.Level));
        }

        [Fact]
        public void A_variable_value_set_on_the_device_goes_out_through_its_management_interface()
        {
            Device device = _Network.Discover("001bde0000b2");
            CobraNetNetwork.DspOf(device);
            RegistryObject name = device.Attributes["Test Name"].GetRelatedObject(typeof(SNMPVariable));

            // This changes the SNMP variable's observable value directly, not the attribute. Both
            // the agent and the variable are then polled until they show the new text.
            name.ObservableProperties["value"].NewValue = "Stage left";

            CobraNetNetwork.Until(() => _Network.Agent.Value(CobraNetNetwork.Name) == "Stage left");
            CobraNetNetwork.Until(() => (name.Data as SNMPVariable).value == "Stage left");
        }

        [Fact]
        public void A_variable_the_unit_does_not_have_is_asked_for_once_and_leaves_the_attribute_unbound()
        {
            Device device = _Network.Discover("001bde0000c1");
            CobraNetNetwork.DspOf(device);

            Device.Attribute missing = device.Attributes["Test Missing"];

            Assert.Null(missing.GetRelatedObject(typeof(SNMPVariable)));
            Assert.Null(missing.Value);
            // The agent counts requests per OID. The missing variable must have been asked for
            // exactly once.
            Assert.Equal(1, _Network.Agent.Requests(CobraNetNetwork.Missing));
        }

        [Fact]
        public void Microcontroller_messages_round_trip_over_the_serial_link_and_a_pad_report_sets_the_pad_state()
        {
            const string mac = "001bde0000d1";
            PASSBridge.Unit unit = PASSBridge.Manager.simulate_unit(mac);
            // Each answer pairs a request frame the simulated unit may receive with the reply
            // frame it sends back.
            unit.answer(new byte[] { 0xAA, 0x02, 0xDA, 0xCC }, new byte[] { 0xAA, 0x11, 0x12, 0x34, 0xCC });
            unit.answer(new byte[] { 0xAA, 0x07, 0xDE, 0xCC }, new byte[] { 0xAA, 0x11, 0x00, 0xBB, 0xCC });
            // A format lists Tx frames to send and Rx frames to match, in hex. In the MAC-address
            // format, {name}*2 takes two reply bytes into that attribute, so the reply bytes 12
            // and 34 become "1234". Pad.Toggle's reply matches Pad.On's Rx format.
            foreach (var message in new[] { Tuple.Create("Pad.On", "Rx:AA,11,00,BB,CC"), Tuple.Create("Pad.Toggle", "Tx:AA,07,DE,CC"),
                Tuple.Create("Test PASSBridge.Get MAC Address", "Tx:AA,02,DA,CC,Rx:AA,11,{Test PASSBridge.MAC Address}*2,CC") })
                SystemDictionary.Add(new Device.Message(message.Item1) { Format_NonIconyx = message.Item2 });
            Device device = _Network.Discover(mac);
            CobraNetNetwork.DspOf(device);

            // As Core initializes a CobraNet unit: the serial tunnel is pointed at this PC over SNMP.
            device.DeviceMessageManager = new MicrocontrollerManager(device);
            device.RelateObject(device.DeviceMessageManager);
            device.DeviceMessageManager.ReceiveMessages();
            // After ReceiveMessages, the agent must hold this unit's MAC as raw bytes in the
            // serial receive field and 19200 in place of the seeded 9600 baud.
            Assert.Equal("\0\x1b\xde\0\0\xd1", _Network.Agent.Value(CobraNetNetwork.SerialRxMac));
            Assert.Equal("19200", _Network.Agent.Value(CobraNetNetwork.SerialBaud));

            Assert.True(device.SendMessage("Test PASSBridge.Get MAC Address"));
            // The reply arrives asynchronously, so the attribute is polled instead of read once.
            CobraNetNetwork.Until(() => device.Attributes["Test PASSBridge.MAC Address"].Value == "1234");

            Assert.True(device.SendMessage("Pad.Toggle"));
            // After the toggle, the unit's reply sets the pad attribute to "01".
            CobraNetNetwork.Until(() => device.Attributes["Microcontroller.Pad"].Value == "01");
        }
    }
}

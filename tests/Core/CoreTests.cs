using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ObveVan.DALROTO.Objects;
using ObveVan.Tests.CobraNet;
using Xunit;
using AVB = ObveVan.DALROTO.Modules.SOLDERO.AVB;
using Device = ObveVan.DALROTO.Objects.Device;
using Dictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;
using PASSBridge = global::CobraNet.PASSBridge;
using SolreNix = CalriLix.SolreNix.SolreNix;

namespace ObveVan.Tests.Core
{
    /// <summary>
    /// Core started as the program starts it: its data files (copied beside the test assembly) in
    /// the current directory, and the module stand-ins serving simulated units on 127.0.0.1: a
    /// CobraNet unit behind the SNMP agent and the serial tunnel, an AVB unit sending its discovery
    /// frame to the AVB group (pointed at 127.0.0.1) with its DSP on TCP port 2010.
    /// </summary>
    public sealed class CoreFixture : IDisposable
    {
        public const string CobraNetMac = "001bde00c0a1";
        public const string DspCoefficient = "1.3.6.1.4.1.2680.1.4.2.1.1.1.0";
        public static readonly byte[] MacRequest = { 0xAA, 0x02, 0xDA, 0xCC };

        public readonly SnmpAgent Agent = new SnmpAgent();
        public readonly PASSBridge.Unit CobraNetUnit = PASSBridge.Manager.simulate_unit(CobraNetMac);
        public readonly DALROTO.Core Core;

        public CoreFixture()
        {
            Environment.CurrentDirectory = Path.GetDirectoryName(new Uri(typeof(CoreFixture).Assembly.CodeBase).LocalPath);

            RegistryObject loopback = SystemRegistry.Instance[typeof(NetworkAdapter)]["127.0.0.1"];
            NetworkAdapter adapter = loopback != null ? loopback.Data as NetworkAdapter : new NetworkAdapter(new CobraNetInterface());
            var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            AVB.Manager.MulticastGroup = (IPEndPoint)probe.Client.LocalEndPoint;
            probe.Close();

            // The CobraNet unit: its SNMP variables, and the frames its microcontroller answers.
            Environment.SetEnvironmentVariable("SNMP_AGENT_PORT", Agent.Port.ToString());
            Agent.Set("1.3.6.1.2.1.1.1.0", "RH-BP18");
            Agent.Set("1.3.6.1.4.1.2680.1.2.7.3.1.0", "\0\0\0\0\0\0");
            Agent.Set("1.3.6.1.4.1.2680.1.2.7.3.2.0", "\0\0\0\0\0\0");
            Agent.Set("1.3.6.1.4.1.2680.1.2.7.3.3.0", 19200);
            Agent.Set(DspCoefficient, 0x800000);
            SolreNix.simulate_adapter("CobraNet", adapter.IP, "255.0.0.0");
            PASSBridge.Manager.simulate_adapter("CobraNet", adapter.MAC.ToLower());
            CobraNetUnit.answer(MacRequest, new byte[] { 0xAA, 0x11, 0x12, 0x34, 0xCC });
            CobraNetUnit.answer(new byte[] { 0xAA, 0x08, 0xDE, 0xCC }, new byte[] { 0xAA, 0x09 }.Concat(Encoding.ASCII.GetBytes("SN-0000001")).Concat(new byte[] { 0xCC }).ToArray());

            Core = new DALROTO.Core();
            SolreNix.simulate_unit("CobraNet", CobraNetMac, adapter.IP);
        }

        public static Device Unit(string mac) => SystemRegistry.Instance[typeof(Device)][mac]?.Data as Device;

        public static void Until(int ms, Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < ms)
                Thread.Sleep(20);
            Assert.True(condition(), "condition not met in time");
        }

        /// <summary>Core's loops run forever on the registry's threads; they end with the tests.</summary>
        public void Dispose()
        {
            ThreadManager.Instance.AbortAllThreads();
            Agent.Dispose();
        }
    }

    public class CoreTests : IClassFixture<CoreFixture>
    {
        private readonly CoreFixture _Fixture;

        public CoreTests(CoreFixture fixture)
        {
            _Fixture = fixture;
        }

        /// <summary>An AVB unit's discovery frame: product FFDF (an Iconyx with DSP), two channels each way.</summary>
        static byte[] AvbDiscoveryFrame(byte[] mac)
        {
            var frame = new byte[72];
            frame[1] = 18; frame[2] = 0x05; frame[3] = 0xA0; frame[4] = 0xFF; frame[5] = 0xDF;
            mac.CopyTo(frame, 6);
            new byte[] { 127, 0, 0, 1 }.CopyTo(frame, 14);
            frame[26] = 2; frame[27] = 2; frame[35] = 4;
            Encoding.ASCII.GetBytes("Pit ").CopyTo(frame, 36);
            return frame;
        }

        static Device DiscoverAvbUnit(byte[] mac)
        {
            using (var peer = new UdpClient())
            {
                byte[] frame = AvbDiscoveryFrame(mac);
                peer.Send(frame, frame.Length, AVB.Manager.MulticastGroup);
            }
            string key = string.Concat(mac.Select(b => b.ToString("X2")));
            CoreFixture.Until(10000, () => CoreFixture.Unit(key) != null && CoreFixture.Unit(key).DSPManager != null && CoreFixture.Unit(key).Model != null);
            return CoreFixture.Unit(key);
        }

        [Fact]
        public void Start_up_loads_the_data_files_and_registers_the_core_idle()
        {
            Assert.False((bool)SystemRegistry.Instance[typeof(DALROTO.Core)][0].ObservableProperties["IsBusy"].Value);
            Assert.True(File.Exists(_Fixture.Core.LogFile));
            Assert.NotNull(SystemRegistry.Instance[typeof(Group)]["Mismatched Configurations"]);

            Assert.Equal("Tx:AA,09,E0,CC,Rx:AA,0A,{Microcontroller.Mute.1}*1,{Microcontroller.Mute.2}*1,{Microcontroller.Mute.3}*1,{Microcontroller.Power}*1,{Microcontroller.Pad}*1,{Microcontroller.Firmware Version}*5,{Hardware Version}*?,CC",
                Dictionaries.DeviceMessages.SystemDictionary["Sample Rate.96kHz"].Format_NonIconyx);
            Assert.Equal("BP18", Dictionaries.DeviceModels.SystemDictionary["Series.Iconyx.Model.Device.RH-BP18.Amp"].Value);
            Assert.Equal("1", Dictionaries.DeviceModels.SystemDictionary["Model.Amp.BP18.Kv"].Value);
            Assert.Equal("0006", (Dictionaries.SigmaStudioDSP.SystemDictionary["Flags.PowerOn"] as AVB.SigmaStudioDSPObject).ParameterAddress);
            Assert.Equal(new[] { "1.3.6.1.4.1.2680.1.3.2.1.1" }, Dictionaries.OIDs.SystemDictionary["CobraNet.rxBundle.2"]);
            Assert.Contains("1.3.6.1.4.1.2680.1.4.2", Dictionaries.OIDs.SystemDictionary.Prefixes);
            Assert.Equal(new[] { CoreFixture.DspCoefficient }, Dictionaries.OIDs.SystemDictionary["gain.User Gain.g"]);
        }

        [Fact]
        public void Discovery_loops_register_the_simulated_units_with_model_and_attributes()
        {
            CoreFixture.Until(20000, () => CoreFixture.Unit(CoreFixture.CobraNetMac)?.Model == "RH-BP18");
            Device cobranet = CoreFixture.Unit(CoreFixture.CobraNetMac);
            Assert.True(cobranet.IsCobraNet);
            Assert.Equal("RH-BP18", cobranet.CurrentConfiguration.Model);
            // The unit's DSP coefficient, named in xml_dsp, read over SNMP.
            Assert.Equal("8388608", cobranet.Attributes["gain.User Gain.g"].Value);

            Device avb = DiscoverAvbUnit(new byte[] { 0x00, 0x1B, 0xDE, 0x00, 0xC0, 0xC1 });
            Assert.Equal("RH AVB Iconyx", avb.Model);
            Assert.NotNull(avb.RelatedObjects[typeof(Group)]["In"]);
            Assert.Equal(2, avb.RelatedObjects[typeof(Device.InputChannel)].Count);
        }

        [Fact]
        public void An_attribute_change_goes_through_its_converter_to_the_unit()
        {
            var listener = new TcpListener(IPAddress.Loopback, 2010);
            listener.Start();
            var writes = new List<byte[]>();
            Task peer = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    var buffer = new byte[256];
                    for (int n; writes.Count == 0 && (n = stream.Read(buffer, 0, buffer.Length)) > 0;)
                    {
                        // A read of a DSP parameter gets the word 0x2A; a write is kept.
                        if (buffer[9] == 0x14)
                            stream.Write(new byte[] { 0xDE, 0xAD, 0xBE, 0xEF, 0x00, 0x03, 0x06, 0x71, 0x08, 0x70, buffer[10], buffer[11], 0x00, 0x00, 0x00, 0x2A, 0, 0, 0, 0 }, 0, 20);
                        else
                        {
                            writes.Add(buffer.Take(n).ToArray());
                            stream.Write(new byte[] { 0xDE, 0xAD, 0xBE, 0xEF, 0x00, 0x03, 0x06, 0x71, 0x00 }, 0, 9);
                        }
                    }
                }
            });
            try
            {
                Device avb = DiscoverAvbUnit(new byte[] { 0x00, 0x1B, 0xDE, 0x00, 0xC0, 0xC2 });
                Device.Attribute word = null;
                Assert.True(Task.Run(() => word = avb.Attributes["Gain1.Gain"]).Wait(10000));
                // The word read from the unit came through the converter the other way.
                Assert.Equal("-106.0", avb.Attributes["Input Gain"].Value);

                Assert.True(Task.Run(() => avb.Attributes["Input Gain"].Value = "-6").Wait(10000));

                int linear = (int)Math.Round(Math.Pow(10, -6 / 20.0) * 0x800000);
                Assert.Equal(linear.ToString("X"), word.Value);
                Assert.True(peer.Wait(5000));
                Assert.Equal(new byte[] { 0x08, 0x13, 0xA0, 0x00 }.Concat(BitConverter.GetBytes(linear).Reverse()), writes[0].Skip(8).Take(8));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void A_unit_that_stops_answering_is_flagged_with_a_network_error()
        {
            CoreFixture.Until(40000, () => CoreFixture.Unit(CoreFixture.CobraNetMac)?.Initialized == true);
            Device cobranet = CoreFixture.Unit(CoreFixture.CobraNetMac);
            Assert.Equal("SN-0000001", cobranet.SerialNumber);
            CoreFixture.Until(10000, () => cobranet.Attributes["Network Wait Count"].Value == "0");
            Assert.False(cobranet.IsNetworkError);

            _Fixture.CobraNetUnit.answer(CoreFixture.MacRequest, null);

            CoreFixture.Until(30000, () => cobranet.IsNetworkError);
        }
    }
}

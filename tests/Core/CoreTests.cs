using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ObveVan.DALROTO.Objects;
using ManagedAVDECCLib;
using ObveVan.Tests.AVDECC;
using ObveVan.Tests.CobraNet;
using static ObveVan.Tests.AVDECC.EndStationTests;
using Xunit;
using Avb = ObveVan.DALROTO.Modules.SOLDERO.AVB;
using Device = ObveVan.DALROTO.Objects.Device;
using Dictionaries = ObveVan.DALROTO.Objects.SystemDictionaries;
using PASSBridge = global::CobraNet.PASSBridge;
using SolreNix = CalriLix.SolreNix.SolreNix;

namespace ObveVan.Tests.DALROTOCore
{
    /// <summary>
    /// Core started as the program starts it: its data files (copied beside the test assembly) in
    /// the current directory, and the module stand-ins serving simulated units on 127.0.0.1: a
    /// CobraNet unit behind the SNMP agent and the serial tunnel, an IEEE 1722.1 unit and a Dante
    /// unit on the AECP peer, whose microcontroller answers only frames with a right CRC, and AVB
    /// units sending their discovery frames to the AVB group (pointed at 127.0.0.1) with their DSP
    /// on TCP port 2010.
    /// </summary>
    public sealed class CoreFixture : IDisposable
    {
        public const string CobraNetMac = "001bde00c0a1";
        public const string IEEEMac = "001bde00c0b1";
        public const string DanteMac = "00:1B:DE:00:C0:D1";
        public const string DspCoefficient = "1.3.6.1.4.1.2680.1.4.2.1.1.1.0";
        public static readonly byte[] MacRequest = { 0xAA, 0x02, 0xDA, 0xCC };

        public readonly SnmpAgent Agent = new SnmpAgent();
        public readonly PASSBridge.Unit CobraNetUnit = PASSBridge.Manager.simulate_unit(CobraNetMac);
        internal readonly AecpPeer IEEEPeer = new AecpPeer { ModelId = 18, VendorReply = Microcontroller };
        public readonly string DanteUnits = Path.GetTempFileName();
        public readonly NetworkAdapter Adapter;
        public readonly DALROTO.Core Core;

        /// <summary>CRC-16/ARC, sent high byte first, as the units check it.</summary>
        public static byte[] Crc(IEnumerable<byte> bytes)
        {
            int crc = 0;
            foreach (byte b in bytes)
            {
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return new[] { (byte)(crc >> 8), (byte)crc };
        }

        /// <summary>
        /// The IEEE unit's microcontroller: it answers a version request when the request's CRC is
        /// right.
        /// </summary>
        static byte[] Microcontroller(byte[] request)
        {
            int n = request.Length;
            if (n < 8 || !Crc(request.Take(n - 2)).SequenceEqual(request.Skip(n - 2)))
                return new byte[0];
            // Text fields are padded with FF.
            Func<string, int, IEnumerable<byte>> text = (value, width) => Encoding.ASCII.GetBytes(value).Concat(Enumerable.Repeat((byte)0xFF, width - value.Length));
            byte[] reply;
            if (request[5] == 0x30)
                reply = new byte[] { 0x52, 0x48, 0x00, 0x00, 0x49, 0xB0 }.Concat(text("v1.00.00", 8)).Concat(text("MC-0001", 32)).Concat(text("A1", 32)).ToArray();
            else
                return new byte[0];
            return reply.Concat(Crc(reply)).ToArray();
        }

        public CoreFixture()
        {
            Environment.CurrentDirectory = Path.GetDirectoryName(new Uri(typeof(CoreFixture).Assembly.CodeBase).LocalPath);

            // The PC's CobraNet card takes loopback's address, as the serial tunnel needs the card's
            // MAC; an adapter another test made there gives way.
            RegistryObject loopback = SystemRegistry.Instance[typeof(NetworkAdapter)]["127.0.0.1"];
            Adapter = loopback?.Data as NetworkAdapter;
            if (!(Adapter?.TheNetworkInterface is CobraNetInterface))
            {
                if (loopback != null)
                    SystemRegistry.Instance[typeof(NetworkAdapter)].RemoveObject(loopback);
                Adapter = new NetworkAdapter(new CobraNetInterface());
            }
            // Units and the AVDECC and Dante interfaces that other tests left there give way to
            // this test's own.
            foreach (Type type in new[] { typeof(AVDECCInterface), typeof(ManagedDanteLib.DanteInterface) })
            {
                SystemRegistry.Instance.AddType(type);
                foreach (RegistryObject left in SystemRegistry.Instance[type].ToList())
                    SystemRegistry.Instance[type].RemoveObject(left);
            }
            lock (AVDECCManager.Units)
                AVDECCManager.Units.Clear();
            // The other tests' stand-in for Core's registry entry stays the one found by "Core".
            ObveVan.Tests.Core.Register();
            var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            Avb.Manager.MulticastGroup = (IPEndPoint)probe.Client.LocalEndPoint;
            probe.Close();

            // The CobraNet unit: its SNMP variables, and the frames its microcontroller answers.
            Environment.SetEnvironmentVariable("SNMP_AGENT_PORT", Agent.Port.ToString());
            Agent.Set("1.3.6.1.2.1.1.1.0", "RH-BP18");
            Agent.Set("1.3.6.1.4.1.2680.1.2.7.3.1.0", "\0\0\0\0\0\0");
            Agent.Set("1.3.6.1.4.1.2680.1.2.7.3.2.0", "\0\0\0\0\0\0");
            Agent.Set("1.3.6.1.4.1.2680.1.2.7.3.3.0", 19200);
            Agent.Set(DspCoefficient, 0x800000);
            SolreNix.simulate_adapter("CobraNet", Adapter.IP, "255.0.0.0");
            PASSBridge.Manager.simulate_adapter("CobraNet", Adapter.MAC.ToLower());
            CobraNetUnit.answer(MacRequest, new byte[] { 0xAA, 0x11, 0x12, 0x34, 0xCC });
            CobraNetUnit.answer(new byte[] { 0xAA, 0x08, 0xDE, 0xCC }, new byte[] { 0xAA, 0x09 }.Concat(Encoding.ASCII.GetBytes("SN-0000001")).Concat(new byte[] { 0xCC }).ToArray());

            // The Dante unit, browsed on loopback; its AVDECC end station is the same AECP peer.
            File.WriteAllText(DanteUnits, "unit lo " + DanteMac + " 127.0.0.1 Column-D Velletec 0x0012 Out-1 -\n");
            Environment.SetEnvironmentVariable("DANTE_SIMULATION_FILE", DanteUnits);
            IEEEPeer.Controls.Add(new AecpPeer.Control { Name = "GAIN", ValueType = 8, Min = -80, Max = 10, Step = 0.5, Values = new[] { -6.5 } });
            IEEEPeer.Controls.Add(new AecpPeer.Control { Name = "User Compressor Threshold", ValueType = 8, Min = -60, Max = 0, Step = 1, Values = new[] { 0.0 } });

            Core = new DALROTO.Core();
            SolreNix.simulate_unit("CobraNet", CobraNetMac, Adapter.IP);
            lock (AVDECCManager.Units)
                AVDECCManager.Units.Add(IEEEMac + "@127.0.0.1");
        }

        public static Device Unit(string mac) => SystemRegistry.Instance[typeof(Device)][mac]?.Data as Device;

        /// <summary>
        /// Core's loops run forever on the registry's threads; they end with these tests, and the
        /// units, the card (with the AVB managers Core related to it), the serial tunnel, the units'
        /// SNMP variables (shared by address) and Core's message layouts leave the later tests.
        /// </summary>
        public void Dispose()
        {
            ThreadManager.Instance.AbortAllThreads();
            Agent.Dispose();
            IEEEPeer.Dispose();
            File.Delete(DanteUnits);
            lock (AVDECCManager.Units)
                AVDECCManager.Units.Remove(IEEEMac + "@127.0.0.1");
            SystemRegistry.Instance[typeof(NetworkAdapter)].RemoveObject(Adapter.RegistryObject);
            foreach (Type type in new[] { typeof(PASSBridge.Adapter), typeof(SnmpLibrary.SNMPVariable) })
                foreach (RegistryObject left in SystemRegistry.Instance[type].ToList())
                    SystemRegistry.Instance[type].RemoveObject(left);
            Dictionaries.DeviceMessages.SystemDictionary.Clear();
        }
    }

    /// <summary>One Core for every test class that needs it: [Collection("Core")].</summary>
    [CollectionDefinition("Core")]
    public class CoreCollection : ICollectionFixture<CoreFixture>
    {
    }

    [Collection("Core")]
    public class CoreTests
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
                peer.Send(frame, frame.Length, Avb.Manager.MulticastGroup);
            }
            string key = string.Concat(mac.Select(b => b.ToString("X2")));
            // InitializeAVBDevice relates the beam steering manager last, after the model and the channels.
            Until(10000, () => CoreFixture.Unit(key)?.RelatedObjects[typeof(DALROTO.Modules.AFMG.BeamSteering.Manager)].Count > 0);
            return CoreFixture.Unit(key);
        }

        [Fact]
        public void Start_up_loads_the_data_files_and_registers_the_core()
        {
            Assert.Same(_Fixture.Core, SystemRegistry.Instance[typeof(DALROTO.Core)][0].Data);
            Assert.True(File.Exists(_Fixture.Core.LogFile));
            Assert.NotNull(SystemRegistry.Instance[typeof(Group)]["Mismatched Configurations"]);

            Assert.Equal("Tx:AA,04,DC,CC", Dictionaries.DeviceMessages.SystemDictionary["Sample Rate.96kHz"].Format_NonIconyx);
            Assert.Equal("BP18", Dictionaries.DeviceModels.SystemDictionary["Series.Iconyx.Model.Device.RH-BP18.Amp"].Value);
            Assert.Equal("1", Dictionaries.DeviceModels.SystemDictionary["Model.Amp.BP18.Kv"].Value);
            Assert.Equal("0006", (Dictionaries.SigmaStudioDSP.SystemDictionary["Flags.PowerOn"] as Avb.SigmaStudioDSPObject).ParameterAddress);
            Assert.Equal(new[] { "1.3.6.1.4.1.2680.1.3.2.1.1" }, Dictionaries.OIDs.SystemDictionary["CobraNet.rxBundle.2"]);
            Assert.Contains("1.3.6.1.4.1.2680.1.4.2", Dictionaries.OIDs.SystemDictionary.Prefixes);
            Assert.Equal(new[] { CoreFixture.DspCoefficient }, Dictionaries.OIDs.SystemDictionary["gain.User Gain.g"]);
        }

        [Fact]
        public void Discovery_loops_register_the_simulated_units_with_model_and_attributes()
        {
            Until(20000, () => CoreFixture.Unit(CoreFixture.CobraNetMac)?.Model == "RH-BP18");
            Device cobranet = CoreFixture.Unit(CoreFixture.CobraNetMac);
            Assert.True(cobranet.IsCobraNet);
            Assert.Equal("RH-BP18", cobranet.CurrentConfiguration.Model);
            // The unit's DSP coefficient, named in xml_dsp, read over SNMP.
            Assert.Equal("8388608", cobranet.Attributes["gain.User Gain.g"].Value);

            // The IEEE unit's model is the inventory model listing its model id.
            Until(30000, () => CoreFixture.Unit(CoreFixture.IEEEMac)?.Model != null);
            Device ieee = CoreFixture.Unit(CoreFixture.IEEEMac);
            Assert.Equal("RH-BP18", ieee.Model);
            Assert.Equal("RH-BP18", ieee.Attributes["Unit Model"].Value);

            Until(30000, () => CoreFixture.Unit(CoreFixture.DanteMac)?.Model != null);
            Device dante = CoreFixture.Unit(CoreFixture.DanteMac);
            Assert.Equal(("RH-BP18", "Column-D"), (dante.Model, dante.Name));
            Assert.True(dante.IsDante);

            Device avb = DiscoverAvbUnit(new byte[] { 0x00, 0x1B, 0xDE, 0x00, 0xC0, 0xC1 });
            Assert.Equal("RH AVB Iconyx", avb.Model);
            Assert.NotNull(avb.RelatedObjects[typeof(Group)]["In"]);
            Assert.Equal(2, avb.RelatedObjects[typeof(Device.InputChannel)].Count);
        }

        [Fact]
        public void A_device_message_goes_out_with_its_CRC_and_the_reply_is_recognised()
        {
            // Discovery gave the end station's firmware and serial number; the microcontroller's
            // reply to the version request replaces them.
            Until(30000, () => CoreFixture.Unit(CoreFixture.IEEEMac)?.SerialNumber == "MC-0001");
            Assert.Equal("v1.00.00", CoreFixture.Unit(CoreFixture.IEEEMac).FirmwareVersion);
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
            Until(40000, () => CoreFixture.Unit(CoreFixture.CobraNetMac)?.Initialized == true);
            Device cobranet = CoreFixture.Unit(CoreFixture.CobraNetMac);
            Assert.Equal("SN-0000001", cobranet.SerialNumber);
            Until(10000, () => cobranet.Attributes["Network Wait Count"].Value == "0");
            Assert.False(cobranet.IsNetworkError);

            _Fixture.CobraNetUnit.answer(CoreFixture.MacRequest, null);

            Until(30000, () => cobranet.IsNetworkError);
        }
    }
}

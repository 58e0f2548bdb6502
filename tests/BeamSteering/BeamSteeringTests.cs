/*
 * Drives the beam-steering managers against a simulated unit reached over IEEE 1722.1 on loopback.
 * The static constructor registers the groups, loopback adapter, column positions, device models
 * and device messages once, then starts one discovery manager on loopback. Each unit test builds a
 * SimulatedUnit and serves it through an AecpPeer whose vendor-unique replies come from the unit.
 * It joins the unit with Join, which lists it in AVDECCManager.Units and keeps its entry in the
 * static Listed so that Dispose can remove it. The tests bound their reads and writes with Within
 * or Until, then compare the unit's stored bytes with the configuration's attributes and impulse
 * responses. Two tests work on configurations alone, with no unit.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using BeamWare2.Communication;
using BeamWare2.Objects;
using ManagedAVDECCLib;
using ObveVan.DALROTO.Modules.AFMG.BeamSteering;
using ObveVan.DALROTO.Modules.IEEE_1722_1;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Objects.SystemDictionaries;
using ObveVan.Tests.AVDECC;
using static ObveVan.Tests.AVDECC.EndStationTests;
using Xunit;
using Device = ObveVan.DALROTO.Objects.Device;
using Manager = ObveVan.DALROTO.Modules.AFMG.BeamSteering.Manager;

namespace ObveVan.Tests.BeamSteering
{
    /// <summary>
    /// The beam-steering managers on IEEE 1722.1 units: the AECP peer on 127.0.0.1:17221 hands the
    /// vendor-unique frames to a simulated unit. Messages and models are registered as Core reads
    /// them (DeviceMessages.txt with Core's layouts, inventory.xml).
    /// </summary>
    public class BeamSteeringTests : IDisposable
    {
        /// <summary>
        /// The same id goes to Model, as the registered model's ModelId attribute, and to Peer, as
        /// the id the peer's entity descriptor reports at offset 16.
        /// </summary>
        const uint IconyxModelId = 0x00090016, MiniModelId = 0x00090024;
        /// <summary>
        /// Built once in the static constructor and shared by every test; Join polls it for each
        /// test's unit.
        /// </summary>
        static readonly DALROTO.Modules.IEEE_1722_1.Manager Discovery;

        static BeamSteeringTests()
        {
            Core.Register();
            // Join creates one of these two manager types for each unit, so both are added to the
            // registry here.
            SystemRegistry.Instance.AddType(typeof(Manager));
            SystemRegistry.Instance.AddType(typeof(ADAUManager));
            // Each object is created only when absent, because the registry is shared with the
            // setups of other test classes in the same run.
            foreach (string name in new[] { "All Devices", "Unselected Objects" })
                if (SystemRegistry.Instance[typeof(Group)][name] == null) new Group(name);
            if (SystemRegistry.Instance[typeof(NetworkAdapter)]["127.0.0.1"] == null)
                new NetworkAdapter(NetworkInterface.GetAllNetworkInterfaces().First(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback));
            // As Core sets them: each column stands at its own position.
            for (int i = 0; i < 2; i++)
                if (DeviceAttributeDefaultValues.SystemDictionary["Column Position " + i] == null)
                    DeviceAttributeDefaultValues.SystemDictionary["Column Position " + i] = i.ToString();
            // These models get id 0, so Model stores only their Amp entry; the array-group test
            // uses them by name.
            foreach (string model in new[] { "ICLX-8", "ICLXL-8", "ICLLX-8" })
                Model(model, "ICL", 0);
            Model("IC16 Sim", "IC16", IconyxModelId);
            Model("ICC24/3 Sim", "ICC24", MiniModelId);
            // Item1 is the message name, Item2 its Iconyx layout and Item3 its Mini layout, or
            // null where only one layout is given. Send FIR Data carries 252 data bytes for Iconyx
            // and 256 for Mini, and Check Written answers with 8 and 12 bytes of FIR Data Written
            // respectively.
            foreach (var m in new[] {
                Tuple.Create("Status", "Tx:52,48,00,00,01,03,2D,AC", (string)null),
                Tuple.Create("Microcontroller Version", "Tx:52,48,{Column Index}*1,00,01,30,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,49,B0,{Microcontroller.Firmware Version}*8,{Microcontroller.Serial Number}*32,{Microcontroller.Assembly Version}*32,{rCRC16}*2", (string)null),
                Tuple.Create("GetAmpSerialNumber", "Tx:52,48,{Column Index}*1,00,01,31,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,11,B1,{Microcontroller.Amp Serial Number}*16,{CRC16}*2", (string)null),
                Tuple.Create("Beamsteering.Read Lobe Data", "Tx:52,48,{Column Index}*1,00,03,36,{Preset}*1,00,{CRC16}*2,Rx:52,48,{Column Index Read}*1,01,03,B6,{Preset Read}*1,00,{Microcontroller.Beamsteering Lobe Data}*256,{rCRC16}*2", (string)null),
                Tuple.Create("Beamsteering.Read Audience Data", "Tx:52,48,{Column Index}*1,00,03,36,{Preset}*1,01,{CRC16}*2,Rx:52,48,{Column Index Read}*1,01,03,B6,{Preset Read}*1,01,{Microcontroller.Beamsteering Audience Data}*256,{rCRC16}*2", (string)null),
                Tuple.Create("Beamsteering.Read Focal Point Data", "Tx:52,48,{Column Index}*1,00,03,36,{Preset}*1,02,{CRC16}*2,Rx:52,48,{Column Index Read}*1,01,03,B6,{Preset Read}*1,02,{Microcontroller.Beamsteering Focal Point Data}*256,{rCRC16}*2", (string)null),
                Tuple.Create("Beamsteering.Send Lobe Data", "Tx:52,48,{Column Index}*1,01,03,3A,{Preset}*1,00,{Microcontroller.Beamsteering Lobe Data}*256,{CRC16}*2", (string)null),
                Tuple.Create("Beamsteering.Send Audience Data", "Tx:52,48,{Column Index}*1,01,03,3A,{Preset}*1,01,{Microcontroller.Beamsteering Audience Data}*256,{CRC16}*2", (string)null),
                Tuple.Create("Beamsteering.Send Focal Point Data", "Tx:52,48,{Column Index}*1,01,03,3A,{Preset}*1,02,{Microcontroller.Beamsteering Focal Point Data}*256,{CRC16}*2", (string)null),
                Tuple.Create("Beamsteering.Send FIR Data", "Tx:52,48,{Column Index}*1,00,FF,39,{Preset}*1,{Block}*1,{Microcontroller.Beamsteering FIR Data}*252,{CRC16}*2",
                    "Tx:52,48,{Column Index}*1,01,03,39,{Preset}*1,{Block}*1,{Microcontroller.Beamsteering FIR Data}*256,{CRC16}*2"),
                Tuple.Create("Beamsteering.Check Written", "Tx:52,48,{Column Index}*1,00,01,3F,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,0B,BF,{Beamsteering.Metadata Written}*2,{Beamsteering.FIR Data Written}*8,{CRC16}*2",
                    "Tx:52,48,{Column Index}*1,00,01,3F,{CRC16}*2,Rx:52,48,{Column Index Read}*1,00,0F,BF,{Beamsteering.Metadata Written}*2,{Beamsteering.FIR Data Written}*12,{CRC16}*2") })
            {
                // A message already in the shared dictionary is left as it is rather than added a
                // second time.
                if (DeviceMessages.SystemDictionary[m.Item1] != null) continue;
                var message = new Device.Message(m.Item1) { Format_Iconyx_7 = m.Item2 };
                // Format_Mini is set only where a Mini layout is given; other messages keep
                // whatever default the Message type has.
                if (m.Item3 != null) message.Format_Mini = m.Item3;
                DeviceMessages.SystemDictionary.Add(message);
            }
            // UpdateAdapters runs once here, before any test joins a unit.
            Discovery = new DALROTO.Modules.IEEE_1722_1.Manager();
            Discovery.UpdateAdapters();
            // Another class's fixture may have put a new adapter on loopback since the interface
            // started there.
            RegistryObject adapter = SystemRegistry.Instance[typeof(NetworkAdapter)]["127.0.0.1"];
            if (adapter.GetRelatedObject(typeof(AVDECCInterface)) == null)
                SystemRegistry.Instance[typeof(AVDECCInterface)]["127.0.0.1"].RelateObject(adapter);
        }

        /// <summary>
        /// Stores Amp, Columns and ModelId for a model name in DeviceModels under
        /// "Series.All.Model.Device.&lt;name&gt;.&lt;entry&gt;". For example, Model("IC16 Sim",
        /// "IC16", 0x00090016) stores Amp "IC16", Columns "2" and ModelId "589846", the decimal
        /// form that ToString gives.
        /// </summary>
        static void Model(string name, string amp, uint modelId)
        {
            // A throwaway model configuration supplies the attribute objects; each attribute is
            // set and then stored in the shared dictionary.
            var model = new Device.Configuration("Device Model", name, LogRegistry.Instance);
            foreach (var entry in new[] { Tuple.Create("Amp", amp), Tuple.Create("Columns", "2"), Tuple.Create("ModelId", modelId.ToString()) })
            {
                // An id of 0 keeps only the Amp entry, so the ICL models get no Columns or
                // ModelId.
                if (modelId == 0 && entry.Item1 != "Amp") continue;
                Device.Attribute attribute = model.Attributes["Device Model." + entry.Item1];
                attribute.Value = entry.Item2;
                DeviceModels.SystemDictionary["Series.All.Model.Device." + name + "." + entry.Item1] = attribute;
            }
        }

        /// <summary>
        /// A job that throws makes Wait throw its AggregateException, so the test fails with that
        /// exception rather than with the timeout message. On timeout the task is not stopped and
        /// goes on running.
        /// </summary>
        static void Within(int seconds, Action job)
        {
            Assert.True(Task.Run(job).Wait(TimeSpan.FromSeconds(seconds)), "the job did not end in time");
        }

        /// <summary>
        /// The unit is discovered and joined as Core's InitializeIEEE_1722_1Device joins it: its
        /// model on its configuration, its message manager receiving, and the beam-steering
        /// manager for its kind related to its configuration. Its amplifier reports power on.
        /// </summary>
        static Device Join(string mac)
        {
            lock (AVDECCManager.Units) AVDECCManager.Units.Add(Listed = mac + "@127.0.0.1");
            Device device = null;
            // The ?? keeps the first device found, so once the MAC has turned up no later pass
            // calls DiscoverDevices again.
            Until(30000, () => (device = device ?? Discovery.DiscoverDevices().FirstOrDefault(d => d.MAC == mac)) != null);
            // The configuration's observable Model is copied from the discovered device before any
            // manager is made.
            device.CurrentConfiguration.RegistryObject.ObservableProperties["Model"].Value = device.Model;
            device.DeviceMessageManager = new DeviceMessageManager(device);
            device.RelateObject(device.DeviceMessageManager);
            // Receiving starts before the beam-steering manager exists, so the unit's replies have
            // a receiver by the time any request goes out.
            device.DeviceMessageManager.ReceiveMessages();
            device.Attributes["Power"].Value = true.ToString();
            // IsMini picks ADAUManager, otherwise Manager; the Mini tests assert which type they
            // got.
            device.CurrentConfiguration.BeamSteeringManager = device.IsMini ? (BeamSteeringManager)new ADAUManager() : new Manager();
            device.CurrentConfiguration.RelateObject(device.CurrentConfiguration.BeamSteeringManager);
            return device;
        }

        /// <summary>
        /// Static, so it holds only the unit of the latest Join. Tests that join nothing leave it
        /// as it was.
        /// </summary>
        static string Listed;

        /// <summary>The test's unit leaves the list, so that no later discovery pass sends to it.</summary>
        public void Dispose()
        {
            // xUnit disposes the class instance after each test, so each joined unit is taken off
            // the list when its test ends.
            lock (AVDECCManager.Units) AVDECCManager.Units.Remove(Listed);
        }

        /// <summary>
        /// Vendor-unique payloads go to unit.Answer, and the reply carries what it returns. The
        /// peer binds the fixed port 17221, so each test disposes its peer with using before the
        /// next one binds it.
        /// </summary>
        static AecpPeer Peer(SimulatedUnit unit, uint modelId)
        {
            return new AecpPeer { ModelId = modelId, VendorReply = unit.Answer };
        }

        /// <summary>A column's steering as the editor stores it: one lobe with a focal point.</summary>
        static RHColumnData Steering(RHArrayType type, float degrees)
        {
            var column = new RHColumnData { ArrayType = type, PosInArray = 1, ArrayLabel = "Stored" };
            // The 8 passed to the lobe comes back as BeamCenter in the first test, and LobeSize 20
            // and Degrees appear in the EASE file name.
            column.lobes.Add(new RHColumnDataLobe(8) { Degrees = degrees, LobeSize = 20, FocalPointX = 2.5f, FocalPointY = 1.5f });
            return column;
        }

        static string Hex(byte[] bytes)
        {
            // Uppercase, two digits a byte: {0x0A, 0xFF} gives "0AFF", the form the compared
            // attribute values hold.
            return string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        static string Key(int column, int memory, int kind)
        {
            // Key(1, 3, 2) gives "Microcontroller.Column 01.Preset 03.Beamsteering Focal Point
            // Data"; memory 0xFF, the working memory, leaves out the preset part, as in
            // "Microcontroller.Column 00.Beamsteering Lobe Data". The "0" prefix keeps two digits
            // only for columns 0 to 9.
            return "Microcontroller.Column 0" + column + "." + (memory == 0xFF ? "" : "Preset " + memory.ToString("D2") + ".")
                + "Beamsteering " + new[] { "Lobe", "Audience", "Focal Point" }[kind] + " Data";
        }

        /// <summary>The column's FIR coefficients as the unit holds them, its blocks in order.</summary>
        static byte[] Uploaded(SimulatedUnit unit, int column)
        {
            // The unit's Fir is keyed by (column, block); the blocks are joined in block order.
            return unit.Fir.Where(b => b.Key.Item1 == column).OrderBy(b => b.Key.Item2).SelectMany(b => b.Value).ToArray();
        }

        [Fact]
        public void Reading_a_unit_fills_every_column_and_preset_and_builds_the_array_from_column_0_working_memory()
        {
            var unit = new SimulatedUnit(8);
            RHColumnData written = Steering(RHArrayType.IC16, -12f);
            // Column 0's working memory holds the encoded steering as lobe data (kind 0) and its
            // focal-point encoding as kind 2.
            unit.Metadata[(0, 0xFF, 0)] = written.Encode(true);
            unit.Metadata[(0, 0xFF, 2)] = written.EncodeFP();
            // Fills the other slots: 2 columns, memories 0 to 9 plus 10 standing for 0xFF, and 3
            // kinds, 66 slots in all. The ContainsKey check keeps the two slots set above. Each
            // filler byte is i + column*50 + memory*3 + kind, wrapping at 256; for column 1,
            // memory 9, kind 2 it starts at 79.
            for (int column = 0; column < 2; column++)
                for (int memory = 0; memory < 11; memory++)
                    for (int kind = 0; kind < 3; kind++)
                        if (!unit.Metadata.ContainsKey((column, memory == 10 ? 0xFF : memory, kind)))
                            unit.Metadata[(column, memory == 10 ? 0xFF : memory, kind)] = Enumerable.Range(0, 256).Select(i => (byte)(i + column * 50 + memory * 3 + kind)).ToArray();

            using (Peer(unit, IconyxModelId))
            {
                Device device = Join("001bde000901");
                // true builds from the unit, so every column and preset is read.
                Within(90, () => device.BeamSteeringManager.CreateObjects(true));

                Device.Configuration configuration = device.CurrentConfiguration;
                // Each of the 66 slots must arrive, byte for byte, in the attribute named by Key.
                foreach (var memory in unit.Metadata)
                    Assert.Equal(Hex(memory.Value), configuration.Attributes[Key(memory.Key.Item1, memory.Key.Item2, memory.Key.Item3)].Value);
                var array = configuration.GetRelatedObject(typeof(RHArray)).Data as RHArray;
                Assert.Equal(RHArrayType.IC16, array.ArrayType);
                // The description matches the peer's default EntityName, not the stored ArrayLabel
                // "Stored".
                Assert.Equal("Column 1", array.Description);
                // The degrees are compared after rounding to one decimal.
                Assert.Equal((8, -12f, 2.5f), (array.Lobes[0].BeamCenter, (float)Math.Round(array.Lobes[0].Degrees, 1), array.Lobes[0].FocalPointX));
                Assert.Equal(true.ToString(), configuration.Attributes["IsBeamSteeringReady"].Value);
            }
        }

        [Fact]
        public void A_stored_steering_is_written_to_every_column_with_its_FIR_filters_verified_and_reads_back()
        {
            var unit = new SimulatedUnit(8);
            using (Peer(unit, IconyxModelId))
            {
                Device device = Join("001bde000902");
                Device.Configuration configuration = device.CurrentConfiguration;
                // Only column 0's working-memory lobe data is set, and the manager builds the
                // array from it.
                configuration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].ValueBytes = Steering(RHArrayType.IC16, -10f).Encode(true);

                // Built from the stored configuration rather than from the unit, it goes to the
                // columns at once.
                Within(90, () => device.BeamSteeringManager.CreateObjects(false));

                var array = configuration.GetRelatedObject(typeof(RHArray)).Data as RHArray;
                // The impulse responses hold 8 rows a column, 501 taps each; the row for filter r
                // of column c is r + c * 8.
                float[,] response = RHCommunicationBase.getImpResponse(array.Lobes, array.ArrayTypeBeamWare1Index, array.PreEQ);
                for (int column = 0; column < 2; column++)
                {
                    // The unit's slot may hold more bytes than the attribute, so the attribute's
                    // hex is required only as its start.
                    Assert.StartsWith(configuration.Attributes[Key(column, 0xFF, 0)].Value, Hex(unit.Metadata[(column, 0xFF, 0)]));
                    // Each column's 8 filters of 501 taps, 3 bytes a tap, rows 8 * column on;
                    // verified at the first upload.
                    byte[] fir = Uploaded(unit, column);
                    // One upload a column, and 8 filters * 501 taps * 3 bytes = 12024 bytes, which
                    // takes 48 blocks of 252 (47 hold only 11844).
                    Assert.Equal((1, 48), (unit.Uploads[column], fir.Length / 252));
                    for (int row = 0; row < 8; row++)
                        for (int tap = 0; tap < 501; tap += 100)
                        {
                            // A tap is scaled by 2^23 and rounded into three bytes. Row 2, tap 300
                            // sits at (2*501 + 300)*3 = 3906 in the column's data.
                            var word = new tribyte((int)Math.Round(response[row + column * 8, tap] * 8388608.0f));
                            int at = (row * 501 + tap) * 3;
                            Assert.Equal(new[] { word.b1, word.b2, word.b3 }, fir.Skip(at).Take(3));
                        }
                }

                // Clearing column 01 first means the value checked afterwards can only have come
                // from the read.
                configuration.Attributes["Microcontroller.Column 01.Beamsteering Lobe Data"].Value = null;
                configuration.Attributes["Column Index"].Value = "01";
                Within(30, () => device.BeamSteeringManager.GetFromDevice("FF"));
                var back = new RHColumnData(configuration.Attributes["Microcontroller.Column 01.Beamsteering Lobe Data"].ValueBytes);
                // The column comes back with position 2 although the stored steering had 1, so
                // each column was written with its own position.
                Assert.Equal((RHArrayType.IC16, 2, -10f), (back.ArrayType, back.PosInArray, (float)Math.Round(back.lobes[0].Degrees, 1)));
            }
        }

        [Fact]
        public void A_Mini_unit_takes_each_column_s_twelve_filters_reversed_in_four_byte_words_and_confirms_all_blocks()
        {
            var unit = new SimulatedUnit(12);
            using (Peer(unit, MiniModelId))
            {
                Device device = Join("001bde000903");
                Assert.IsType<ADAUManager>(device.BeamSteeringManager);
                Device.Configuration configuration = device.CurrentConfiguration;
                configuration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].ValueBytes = Steering(RHArrayType.ICC24_3, 5f).Encode(true);

                // Called without Within; the Until below bounds the write instead.
                device.BeamSteeringManager.CreateObjects(false);
                // The status is blanked once every column is written.
                Until(90000, () => device.Attributes["Microcontroller.Beamsteering Status"].Value == " ");

                var array = configuration.GetRelatedObject(typeof(RHArray)).Data as RHArray;
                float[,] response = RHCommunicationBase.getImpResponse(array.Lobes, array.ArrayTypeBeamWare1Index, array.PreEQ);
                for (int column = 0; column < 2; column++)
                {
                    byte[] fir = Uploaded(unit, column);
                    // One upload a column, and 12 filters * 501 taps * 4 bytes = 24048 bytes,
                    // which takes 94 blocks of 256 (93 hold only 23808). Here blocks are counted
                    // by key, not by bytes.
                    Assert.Equal((1, 94), (unit.Uploads[column], unit.Fir.Keys.Count(k => k.Item1 == column)));
                    // Only the first and last filters, rows 0 and 11, are checked.
                    for (int row = 0; row < 12; row += 11)
                    {
                        // Taps go last first: a lead byte (255 below zero), then 24 bits.
                        float value = response[row + column * 12, 500];
                        // Tap 500 appears first. A negative value gets +1 before scaling by 2^24:
                        // -0.25 becomes 0.75 * 16777216 = 0xC00000, after a lead byte of 255.
                        var word = new tribyte((int)Math.Round((double)((value < 0 ? value + 1 : value) * 16777216f)));
                        // Each filter takes 501 * 4 = 2004 bytes, so filter row starts at row *
                        // 2004.
                        Assert.Equal(new[] { value < 0 ? (byte)255 : (byte)0, word.b1, word.b2, word.b3 }, fir.Skip(row * 501 * 4).Take(4));
                    }
                }
            }
        }

        [Fact]
        public void Array_types_follow_the_columns_of_a_group_from_the_bottom_and_survive_the_column_data()
        {
            // Each tuple is two column models and the array type their group should give.
            foreach (var group in new[] { Tuple.Create("ICLXL-8", "ICLX-8", RHArrayType.ICLiveXXL), Tuple.Create("ICLX-8", "ICLLX-8", RHArrayType.ICLiveXLX) })
            {
                var configuration = new Device.Configuration("Array Group", group.Item1 + "+" + group.Item2) { Model = "ICLX Array Group" };
                foreach (string model in new[] { group.Item1, group.Item2 })
                {
                    var column = new Device.Configuration("Device", model) { Model = model };
                    // Each column configuration counts one column, related to the group in the
                    // order listed.
                    column.Attributes["Total Columns"].Value = "1";
                    configuration.RelateObject(column);
                }
                RHArrayType type = Manager._GetRHArrayType(configuration);
                Assert.Equal(group.Item3, type);
                // Types from 30 on are stored as 30 + 16 * sub version + offset.
                var back = new RHColumnData(new RHColumnData { ArrayType = type, PosInArray = 2 }.Encode(true));
                Assert.Equal((type, 2), (back.ArrayType, back.PosInArray));
            }

            var square = new Device.Configuration("Device", "Square") { Model = "ICSquared Sim" };
            square.Attributes["Total Columns"].Value = "8";
            // No model is registered for "ICSquared Sim"; the column count comes from the type
            // found for 8 total columns.
            Assert.Equal(8, RHArray.getColumnCount(Manager._GetRHArrayType(square)));
        }

        [Fact]
        public void The_EASE_export_writes_the_configuration_file_and_a_filter_file_for_each_input()
        {
            // A configuration with no unit behind it, so the export depends only on the stored
            // lobe data.
            var configuration = new Device.Configuration("Device", "Balcony") { Model = "IC16 Sim" };
            configuration.Attributes["Total Columns"].Value = "2";
            configuration.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].ValueBytes = Steering(RHArrayType.IC16, -10f).Encode(true);
            var manager = new Manager();
            configuration.BeamSteeringManager = manager;
            configuration.RelateObject(manager);
            manager.CreateObjects(false);
            // A fresh folder under the temp path for each run, deleted in finally even when an
            // assert fails.
            string directory = Path.Combine(Path.GetTempPath(), "ease-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            try
            {
                string type = Manager._GetRHArrayType(configuration).ToString();
                // 20 and -10.0 are the lobe size and degrees of the stored steering.
                Assert.Equal(type + "_lobes-9_20_-10.0.xglc", manager.GenerateFileName_XGLC());
                manager.FileName_XGLC = Path.Combine(directory, manager.GenerateFileName_XGLC());
                manager.Export_EASE_Data();

                string[] xglc = File.ReadAllLines(manager.FileName_XGLC);
                Assert.Contains("\t\"Elements\", 2", xglc);
                // Two elements with 8 filters each give 16 filter lines.
                Assert.Equal(16, xglc.Count(l => l.Contains("\"Filter\", \"")));
                string etx = Path.Combine(directory, type + "_box 1_FIR ch 3.etx");
                // SkipWhile keeps the header line, and the -1 leaves out that header from the 251
                // data rows counted.
                Assert.Equal(251, File.ReadLines(etx).SkipWhile(l => l != "Hz\tValue\tValue").Count() - 1);

                // The second element's third input runs filter row 8 + 2; its 96 Hz bin:
                var array = configuration.GetRelatedObject(typeof(RHArray)).Data as RHArray;
                float[,] response = RHCommunicationBase.getImpResponse(array.Lobes, array.ArrayTypeBeamWare1Index, array.PreEQ);
                double re = 0, im = 0;
                // The first frequency bin of row 10 is computed directly over the 501 taps.
                for (int k = 0; k < 501; k++)
                {
                    re += response[10, k] * Math.Cos(2 * Math.PI * 1 * k / 501);
                    im += response[10, k] * Math.Sin(2 * Math.PI * 1 * k / 501);
                }
                var us = new CultureInfo("en-US");
                // The file holds the real part and the negated sine sum, each with nine decimals;
                // the en-US culture makes the decimal separator a dot.
                Assert.Contains("\t\t\t\t\t\t\t\t\t\t\"Sample\", 96.00, " + re.ToString("F9", us) + ", " + (-im).ToString("F9", us), xglc);
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }

        [Fact]
        public void A_read_from_a_unit_that_stopped_answering_ends_once_the_network_error_is_flagged()
        {
            var unit = new SimulatedUnit(8);
            using (var peer = Peer(unit, IconyxModelId))
            {
                Device device = Join("001bde000904");
                // Set after Join, so discovery has already finished; from here the peer counts
                // commands but answers none.
                peer.Silent = true;
                device.Attributes["Column Index"].Value = "00";

                Task read = Task.Run(() => device.BeamSteeringManager.GetFromDevice("FF"));
                // It waits for the lobe data, however long.
                Assert.False(read.Wait(2000));
                // The manager stays busy while it waits on the unit.
                Assert.True((bool)device.RegistryObject.ObservableProperties["IsBusy"].Value);
                // As Core's network monitor flags a unit that missed its checks.
                device.IsNetworkError = true;
                Assert.True(read.Wait(10000));

                Assert.False((bool)device.RegistryObject.ObservableProperties["IsBusy"].Value);
                // Neither attribute has been written, so a read that gets no answer leaves the
                // column's data empty.
                Assert.True(string.IsNullOrEmpty(device.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].Value));
                Assert.True(string.IsNullOrEmpty(device.Attributes["Microcontroller.Column 00.Beamsteering Focal Point Data"].Value));
            }
        }

        [Fact]
        public void A_read_from_a_Mini_unit_that_stopped_answering_ends_once_the_network_error_is_flagged()
        {
            var unit = new SimulatedUnit(12);
            using (var peer = Peer(unit, MiniModelId))
            {
                Device device = Join("001bde000905");
                // The Mini unit gets an ADAUManager; its read also waits until the network error
                // is raised.
                Assert.IsType<ADAUManager>(device.BeamSteeringManager);
                peer.Silent = true;
                device.Attributes["Column Index"].Value = "00";

                Task read = Task.Run(() => device.BeamSteeringManager.GetFromDevice("FF"));
                Assert.False(read.Wait(2000));
                device.IsNetworkError = true;
                Assert.True(read.Wait(10000));

                Assert.False((bool)device.RegistryObject.ObservableProperties["IsBusy"].Value);
                Assert.True(string.IsNullOrEmpty(device.Attributes["Microcontroller.Column 00.Beamsteering Lobe Data"].Value));
            }
        }
    }
}

/*
 * Drives the IEEE 1722.1 module against an AecpPeer that answers on the loopback adapter. The
 * tests cover discovery and model matching, mirroring controls to attributes, writes back to the
 * unit, joining a reply that arrives in two parts, and discovery in engineering mode. A static
 * constructor builds the process-wide registry state once: the Core entry, the two standard
 * groups, the loopback adapter, a device model and one Manager shared by every test. Each test
 * opens a peer in a using block and lists a unit by its own MAC through Discover, which records
 * the entry in Listed; xUnit calls Dispose after each test, which removes that entry. Initialized
 * adds the attribute manager as a second step, only in the tests that read controls.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using ManagedAVDECCLib;
using ObveVan.DALROTO.Modules.IEEE_1722_1;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Objects.SystemDictionaries;
using ObveVan.Tests.AVDECC;
using static ObveVan.Tests.AVDECC.EndStationTests;
using Xunit;
using Device = ObveVan.DALROTO.Objects.Device;

namespace ObveVan.Tests.IEEE17221
{
    /// <summary>
    /// The IEEE 1722.1 module through the ManagedAVDECCLib stand-in, against the AECP peer on
    /// 127.0.0.1:17221; each test lists its own unit as "mac@127.0.0.1" in AVDECCManager.Units.
    /// </summary>
    public class IEEE17221Tests : IDisposable
    {
        /// <summary>
        /// A single Manager serves the whole class, so each discovery pass also sees units that
        /// earlier tests left connected.
        /// </summary>
        static readonly Manager TheManager;

        static IEEE17221Tests()
        {
            // Reading Core.Instance registers the Core type and its registry object before the
            // modules look for them.
            Core.Register();
            // The registry is shared across test classes, so each group and the adapter are
            // created only when absent; constructing one is enough to register it.
            foreach (string name in new[] { "All Devices", "Unselected Objects" })
                if (SystemRegistry.Instance[typeof(Group)][name] == null) new Group(name);
            if (SystemRegistry.Instance[typeof(NetworkAdapter)]["127.0.0.1"] == null)
                new NetworkAdapter(NetworkInterface.GetAllNetworkInterfaces().First(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback));
            // As Core reads inventory.xml: a model listing two model ids, the peer's (0x00010203) second.
            var model = new Device.Configuration("Device Model", "IEEE Test", LogRegistry.Instance);
            // The ids are set as one attribute value and stored under the model's key in the
            // shared model dictionary, which is how a discovered unit gets the model name "IEEE
            // Test".
            Device.Attribute model_ids = model.Attributes["Device Model.ModelId"];
            model_ids.Value = "231::66051";
            DeviceModels.SystemDictionary["Series.All.Model.Device.IEEE Test.ModelId"] = model_ids;
            TheManager = new Manager();
            TheManager.UpdateAdapters();
        }

        static AecpPeer NewPeer()
        {
            var peer = new AecpPeer();
            // GAIN carries two values, so its attribute holds both and its minimum and maximum are
            // repeated once per value.
            peer.Controls.Add(new AecpPeer.Control { Name = "GAIN", ValueType = 8, Min = -80, Max = 10, Step = 0.5, Values = new[] { -6.5, 0 } });
            // DELAY is added second, so tests reach it as Controls[1].
            peer.Controls.Add(new AecpPeer.Control { Name = "DELAY", ValueType = 3, Min = 0, Max = 1000, Step = 1, Values = new double[] { 20 } });
            return peer;
        }

        /// <summary>Lists the unit and runs discovery passes, as Core does, until it turns up.</summary>
        static Device Discover(string mac)
        {
            // Listed is set inside the lock to the exact string added, so that Dispose removes
            // that same entry.
            lock (AVDECCManager.Units) AVDECCManager.Units.Add(Listed = mac + "@127.0.0.1");
            Device device = null;
            // The predicate keeps the first device it finds, so a later pass cannot set it back to
            // null; a later pass does not return a unit that is already registered.
            Until(30000, () => (device = device ?? TheManager.DiscoverDevices().FirstOrDefault(d => d.MAC == mac)) != null);
            return device;
        }

        static string Listed;

        /// <summary>The test's unit leaves the list, so that no later discovery pass sends to it.</summary>
        public void Dispose()
        {
            lock (AVDECCManager.Units) AVDECCManager.Units.Remove(Listed);
        }

        /// <summary>Joins the attribute manager as Core's InitializeIEEE_1722_1Device does.</summary>
        static Device Initialized(Device device)
        {
            device.DSPManager = new DeviceAttributeManager();
            device.RelateObject(device.DSPManager);
            device.DSPManager.CreateDeviceAttributes();
            // Tests that read attributes depend on this wait for HasDSP before they start.
            Until(30000, () => device.DSPManager.HasDSP);
            return device;
        }

        [Fact]
        public void Discovery_registers_an_answering_unit_with_the_model_whose_ids_list_its_model_id()
        {
            using (NewPeer())
            {
                Device device = Discover("001bde000001");

                // Discovery registers the device in the registry with its MAC as the key.
                Assert.Same(device, SystemRegistry.Instance[typeof(Device)]["001bde000001"].Data);
                Assert.Equal("IEEE Test", device.Model);
                Assert.True(device.IsIEEE_1722_1);
                Assert.Equal(("Column 1", true), (device.Name, device.IsOnline));
                Assert.Equal(("v1.02.12 17300", "SN-0042"), (device.FirmwareVersion, device.SerialNumber));
                // A registered unit is not returned again.
                Assert.DoesNotContain(TheManager.DiscoverDevices(), d => d.MAC == "001bde000001");
            }
        }

        [Fact]
        public void Controls_are_mirrored_to_attributes_with_their_minimum_and_maximum()
        {
            using (NewPeer())
            {
                Device device = Initialized(Discover("001bde000002"));

                // Values are joined with a space, and GAIN's single minimum and maximum appear
                // once per value, giving "-80 -80" and "10 10".
                Assert.Equal(("-6.5 0", "-80 -80", "10 10"),
                    (device.Attributes["GAIN"].Value, device.Attributes["GAIN MINIMUM"].Value, device.Attributes["GAIN MAXIMUM"].Value));
                Assert.Equal(("20", "0", "1000"),
                    (device.Attributes["DELAY"].Value, device.Attributes["DELAY MINIMUM"].Value, device.Attributes["DELAY MAXIMUM"].Value));
            }
        }

        [Fact]
        public void A_written_attribute_value_reaches_the_unit()
        {
            using (var peer = NewPeer())
            {
                Device device = Initialized(Discover("001bde000003"));

                // Assigning the attribute's string sends the value to the unit. The wait watches
                // the peer's own DELAY value, and afterwards the attribute must still read 500.
                device.Attributes["DELAY"].Value = "500";
                Until(10000, () => peer.Controls[1].Values[0] == 500);
                Assert.Equal("500", device.Attributes["DELAY"].Value);
            }
        }

        [Fact]
        public void A_reply_that_arrives_in_two_parts_is_joined_and_read()
        {
            using (var peer = NewPeer())
            {
                Device device = Discover("001bde000006");
                // The interface joins the adapter now at 127.0.0.1, which another network's tests may have replaced.
                RegistryObject adapter = device.GetRelatedObject(typeof(NetworkAdapter));
                if (adapter.GetRelatedObject(typeof(AVDECCInterface)) == null)
                    SystemRegistry.Instance[typeof(AVDECCInterface)]["127.0.0.1"].RelateObject(adapter);
                var message = new Device.Message("Test Split Reply");
                // The layout is two literal bytes, 7E 7F, then four content bytes, so the first
                // part (7E 7F 12) is three bytes short and cannot be read by itself.
                message.Formats[(int)device.MessageFormatType] = new Device.Message.Format("Rx:7E,7F,{Test Split Value}*4");
                // The message goes into the process-wide message table, so the finally block
                // removes it and no later test's recognition can match it.
                DeviceMessages.SystemDictionary.Add(message);
                try
                {
                    // As Core's InitializeIEEE_1722_1Device joins it.
                    device.DeviceMessageManager = new DeviceMessageManager(device);
                    device.RelateObject(device.DeviceMessageManager);
                    device.DeviceMessageManager.ReceiveMessages();

                    // Each request is answered with the part of the reply that it names.
                    peer.VendorReply = request => request[0] == 1 ? new byte[] { 0x7E, 0x7F, 0x12 } : new byte[] { 0x34, 0x56, 0x78 };
                    device.DeviceMessageManager.SendMessage(new byte[] { 1, 0, 0, 0, 0 }, false, false);
                    // The first part is taken from the end station before the second is asked for.
                    Thread.Sleep(1000);
                    device.DeviceMessageManager.SendMessage(new byte[] { 2, 0, 0, 0, 0 }, false, false);
                    // The joined content bytes 12 34 56 78 show as the hex string 12345678.
                    Until(10000, () => device.Attributes["Test Split Value"].Value == "12345678");
                }
                finally
                {
                    lock (DeviceMessages.SystemDictionary) DeviceMessages.SystemDictionary.Remove(message.Name);
                }
            }
        }

        [Fact]
        public void Updating_variables_skips_an_attribute_made_before_the_manager_joined_and_clears_the_flag()
        {
            using (NewPeer())
            {
                Device device = Discover("001bde000004");
                // Made while the unit has no manager, so it has no related control.
                new Device.Attribute(device, "GAIN");
                device.DSPManager = new DeviceAttributeManager();
                device.RelateObject(device.DSPManager);

                // CreateDeviceAttributes is never called here, so GAIN has no control behind it;
                // UpdateVariables must pass over it and still leave UpdatingVariables false.
                device.DSPManager.UpdateVariables();
                Assert.False(device.UpdatingVariables);
            }
        }

        [Fact]
        public void Discovery_in_engineering_mode_registers_a_unit_whose_firmware_string_is_short()
        {
            using (var peer = NewPeer())
            {
                // This string is shorter than the usual form, such as "v1.02.12 17300" in the
                // first test.
                peer.Firmware = "v1.2";
                peer.Controls.Add(new AecpPeer.Control { Name = "WINK", ValueType = 1, Min = 0, Max = 1, Step = 1, Values = new double[] { 0 } });
                // Units of earlier tests, which hold no WINK control, are first seen to leave.
                Until(30000, () => TheManager.DiscoverDevices() != null && SystemRegistry.Instance[typeof(AVDECCInterface)]
                    .SelectMany(r => ((AVDECCInterface)r.Data).EndStations).All(e => !e.Connected));
                // Engineering lives on the shared Core object, so the finally block resets it for
                // every later test.
                Core.Instance.Engineering = true;
                try { Assert.Equal("v1.2", Discover("001bde000005").FirmwareVersion); }
                finally { Core.Instance.Engineering = false; }
            }
        }
    }
}

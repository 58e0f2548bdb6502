/*
 * Feeds byte buffers to the two serial protocol kinds and checks the result names, their data and
 * the bytes left over. Each protocol is related to a fresh device before parsing. The Iconyx case
 * first registers a model with an Amp attribute and gives the device that model.
 */
using System.Linq;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Objects.SystemDictionaries;
using Xunit;

namespace ObveVan.Tests.Objects
{
    public class SerialProtocolTests
    {
        /// <summary>
        /// A unit joins the groups that the Core creates at start.
        /// </summary>
        private static Device NewDevice(string _mac)
        {
            // A group is created only when the registry lacks one of that name, so repeated calls
            // do not make a second group with the same Id.
            foreach (string name in new[] { "All Devices", "Unselected Objects" })
                if (SystemRegistry.Instance[typeof(Group)][name] == null)
                    new Group(name);
            return new Device("0.0.0.0", _mac);
        }

        [Fact]
        public void Frames_from_a_non_Iconyx_unit_are_split_by_rule_with_the_0xFC_escapes_dropped()
        {
            // As the CobraNet manager does: the protocol of the unit's family is related to it.
            var device = NewDevice("SERIAL-NONICONYX");
            var protocol = new Protocol_Serial_NonIconyx();
            device.RelateObject(protocol);

            byte[] received = { 0xAA, 0x13, 0x00, 0xFC, 0xCC, 0x01, 0x02, 0xCC, 0xAA, 0x02, 0x05, 0xA0, 0xCC, 0xAA, 0x13, 0x00 };
            // received is passed by ref: after the call it holds only the bytes not yet parsed, as
            // the last assertion below checks.
            var results = protocol.GetResults(ref received);

            Assert.Equal(new[] { "ReceiveFetchDelay", "ReceivePower.High" }, results.Select(result => result.Name));
            // The expected data is the frame's bytes with the 0xFC byte taken out.
            Assert.Equal(new byte[] { 0x00, 0xCC, 0x01, 0x02 }, results[0].Data);
            Assert.Equal(new byte[] { 0x05 }, results[1].Data);
            // The cut-off frame stays for the next read.
            Assert.Equal(new byte[] { 0xAA, 0x13, 0x00 }, received);

            // A serial reply followed by a four-byte frame, whose trailer falls where a password's would.
            received = new byte[] { 0xAA, 0x09, 0x30, 0x31, 0x32, 0x33, 0x34, 0x35, 0x36, 0x37, 0x38, 0x39, 0xCC, 0xAA, 0x11, 0xDD, 0xCC };
            results = protocol.GetResults(ref received);
            Assert.Equal(new[] { "ReceiveFetchSerial", "ReceiveVolUp" }, results.Select(result => result.Name));
        }

        [Fact]
        public void Frames_from_an_Iconyx_unit_keep_their_0xFC_bytes()
        {
            var model = new Device.Configuration("Device Model", "Serial test model", LogRegistry.Instance);
            Device.Attribute amp = model.Attributes["Device Model.Amp"];
            amp.Value = "IC8";
            // The dictionary key ends in the model name that the device is given below, tying this
            // Amp value to that model.
            DeviceModels.SystemDictionary["Series.All.Model.Device.SerialTestModel.Amp"] = amp;
            var device = NewDevice("SERIAL-ICONYX");
            device.Model = "SerialTestModel";
            var protocol = new Protocol_Serial_Iconyx();
            device.RelateObject(protocol);

            byte[] received = { 0xAA, 0x00, 0xB2, 0x01, 0xFC, 0x03, 0x04, 0x05, 0x06, 0xCC };
            var results = protocol.GetResults(ref received);

            Assert.Equal("ReceiveFIRDataB2", Assert.Single(results).Name);
            Assert.Equal(new byte[] { 0x01, 0xFC, 0x03, 0x04, 0x05, 0x06 }, results[0].Data);
            // The one frame takes up the whole buffer, so nothing is left over.
            Assert.Empty(received);
        }
    }
}

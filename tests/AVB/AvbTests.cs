/*
 * Runs the AVB module against peers on loopback: a static manager takes discovery frames sent to a
 * free local UDP port, and a TcpListener on port 2010 plays the unit's DSP side. The static
 * constructor registers the message layouts, the groups and the loopback adapter before any test
 * runs. Discover sends a hand-built discovery frame and polls the manager until a Device comes
 * back. Join then attaches the message, stream and attribute managers, and only after that can a
 * test send messages or read DSP attributes. The DSP tests all bind port 2010, so they depend on
 * xUnit running the tests of one class one after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ObveVan.DALROTO.Modules.SOLDERO.AVB;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Objects.SystemDictionaries;
using Xunit;
using Device = ObveVan.DALROTO.Objects.Device;

namespace ObveVan.Tests.AVB
{
    /// <summary>
    /// The AVB module against peers on 127.0.0.1: discovery frames sent to the manager's group
    /// port (Manager.MulticastGroup points at this machine), DSP frames on TCP port 2010.
    /// </summary>
    public class AvbTests
    {
        /// <summary>
        /// Shared by every test except the unknown-frame one, so each test uses its own last MAC
        /// byte (0x01 to 0x07) and its unit gets a distinct registry key.
        /// </summary>
        static readonly Manager TheManager;
        static readonly NetworkAdapter Loopback;
        static readonly IPEndPoint TheGroup;

        /// <summary>
        /// Registers the layouts before the manager is built, then finds or creates the adapter,
        /// then creates the manager.
        /// </summary>
        static AvbTests()
        {
            // The layouts Core gives these messages (ObveVan Core.DeviceMessages.cs).
            Add("AVB.Discovery", m => m.Format_AVB_UDP = "Rx:{xx}*2b,#Message Length#W!*14b,05,A0,{AVB Status}*2,{MAC Address}*6,{Group ID}*1,{Sampling Rate}*1,{IP Address}*4,{Firmware Version}*4,{Streams.Out.Max}*1,{Streams.In.Max}*1,{Streams.Out.Current}*1,{Streams.In.Current}*1,{Channels.Out.Count}*1,{Channels.In.Count}*1,{Channels.Out.Max}*1,{Channels.Out.Current}*1,{Checksum}*1,{Running Time}*4,{Name Length}*1,{Name}*20,{Group Name Length}*1,{Group Name}*15");
            Add("AVB.Talker Stream Information", m => m.Format_AVB_UDP = "Tx:00,04,05,5B,{MAC Address}*6,00,00,Rx:05,5B,05,A1,{Destination MAC Address}*8,#Message Length#W!18*2,{Error Code}*2,{Talker Stream Information}*?,{RxCRC}*4,{MAC Address}*6");
            Add("AVB.Read DSP Parameter", m => m.Format_AVB_TCP = "Tx:06,14,{DSP Data Address}*2,{Read Count}*1,Rx:#Message Length#B!4*1,70,{DSP Data Address}*2,{Read DSP Data}*?,{RxCRC}*4");
            // Creates each group only when the registry lacks it, so running this again adds no
            // duplicates.
            foreach (string name in new[] { "All Devices", "Unselected Objects" })
                if (SystemRegistry.Instance[typeof(Group)][name] == null) new Group(name);

            RegistryObject adapter = SystemRegistry.Instance[typeof(NetworkAdapter)]["127.0.0.1"];
            Loopback = adapter != null ? adapter.Data as NetworkAdapter
                : new NetworkAdapter(NetworkInterface.GetAllNetworkInterfaces().First(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback));
            TheManager = NewManager();
            // Captured once, because NewManager rewrites Manager.MulticastGroup. Without this
            // copy, a later NewManager call would send Discover's frames to the other manager's
            // port.
            TheGroup = Manager.MulticastGroup;
        }

        /// <summary>
        /// Adds the message entry only when it is missing, but applies the layout every time. An
        /// existing entry's layout is overwritten with the one given here.
        /// </summary>
        static void Add(string name, Action<Device.Message> layout)
        {
            if (DeviceMessages.SystemDictionary[name] == null) DeviceMessages.SystemDictionary.Add(new Device.Message(name));
            layout(DeviceMessages.SystemDictionary[name]);
        }

        /// <summary>
        /// Binding to port 0 lets the OS pick a free loopback port, which is read back and
        /// released. The endpoint is set before the Manager is constructed, and the tests then send
        /// to it and read from the manager's UdpClient.
        /// </summary>
        static Manager NewManager()
        {
            var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            int port = ((IPEndPoint)probe.Client.LocalEndPoint).Port;
            probe.Close();
            Manager.MulticastGroup = new IPEndPoint(IPAddress.Loopback, port);
            return new Manager(Loopback);
        }

        /// <summary>
        /// An unbound client is opened and disposed for each frame.
        /// </summary>
        static void SendToGroup(IPEndPoint group, byte[] frame)
        {
            using (var peer = new UdpClient())
                peer.Send(frame, frame.Length, group);
        }

        /// <summary>A 72-byte discovery frame (18 words) as the unit sends it.</summary>
        static byte[] DiscoveryFrame(byte mac, string name, byte[] ip, byte[] status)
        {
            // Offsets follow the discovery layout: status at 4–5, MAC at 6–11, group and rate at
            // 12–13, IP at 14–17, firmware at 18–21. Stream counts sit at 22–25, then four channel
            // bytes, checksum at 30, running time at 31–34 and the name length at 35. The name
            // fills 36–55 and the group name length and name fill 56–71, which makes 72 bytes.
            var frame = new byte[72];
            frame[1] = 18; frame[2] = 0x05; frame[3] = 0xA0;
            status.CopyTo(frame, 4);
            new byte[] { 0x00, 0x11, 0x22, 0x33, 0x44, mac }.CopyTo(frame, 6);
            ip.CopyTo(frame, 14);
            // These four bytes become the Streams.Out/In Max and Current attributes, which the
            // first test reads back as "04", "02", "01" and "00".
            frame[22] = 4; frame[23] = 2; frame[24] = 1; frame[25] = 0;
            frame[35] = (byte)name.Length;
            // Padded to the layout's 20-byte field. The real length goes in byte 35.
            Encoding.ASCII.GetBytes(name.PadRight(20)).CopyTo(frame, 36);
            return frame;
        }

        static Device Discover(byte mac, string name, byte[] ip, byte[] status)
        {
            SendToGroup(TheGroup, DiscoveryFrame(mac, name, ip, status));
            // Polls every 20 ms for up to 5 s and returns the first device that is found. If none
            // comes, it throws, so a lost frame fails the test rather than hanging it.
            DateTime deadline = DateTime.Now.AddSeconds(5);
            while (DateTime.Now < deadline)
            {
                List<Device> found = TheManager.ReceiveUDPMessages();
                if (found.Count > 0) return found[0];
                Thread.Sleep(20);
            }
            throw new TimeoutException("no discovery");
        }

        /// <summary>Joins the module's managers to the unit as Core does.</summary>
        static void Join(Device device)
        {
            // The attribute manager is related to the device and also set as its DSPManager. The
            // DSP tests use that path to read attributes over TCP.
            var messages = new DeviceMessageManager();
            var attributes = new DeviceAttributeManager();
            device.RelateObject(messages);
            device.RelateObject(new DeviceStreamManager());
            device.RelateObject(attributes);
            device.DeviceMessageManager = messages;
            device.DSPManager = attributes;
        }

        [Fact]
        public void Discovery_frame_registers_the_unit_with_its_name_MAC_and_stream_counts()
        {
            Device device = Discover(0x01, "Stage Left", new byte[] { 10, 0, 0, 7 }, new byte[] { 0x00, 0x80 });

            // The MAC is the six frame bytes 00 11 22 33 44 01 written as uppercase-free hex with
            // no separators.
            Assert.Equal("001122334401", device.MAC);
            Assert.Same(device, SystemRegistry.Instance[typeof(Device)]["001122334401"].Data);
            // The module keeps its own unit object under the same MAC key, and the IP from frame
            // bytes 14–17 is held there.
            var unit = SystemRegistry.Instance[typeof(ObveVan.DALROTO.Modules.SOLDERO.AVB.Device)]["001122334401"].Data as ObveVan.DALROTO.Modules.SOLDERO.AVB.Device;
            Assert.Equal("10.0.0.7", unit.IP);
            Assert.True(device.IsAVB);
            Assert.Equal("Stage Left", device.Name);
            Assert.Equal("04", device.Attributes["Streams.Out.Max"].Value);
            Assert.Equal("02", device.Attributes["Streams.In.Max"].Value);
            Assert.Equal("01", device.Attributes["Streams.Out.Current"].Value);
            Assert.Equal("00", device.Attributes["Streams.In.Current"].Value);
        }

        [Fact]
        public void A_sent_frame_carries_the_negated_word_sum_of_its_payload()
        {
            Device device = Discover(0x02, "Stage Right", new byte[] { 10, 0, 0, 8 }, new byte[] { 0x00, 0x80 });
            Join(device);
            // The manager's socket is bound to the group endpoint, so a message the device sends
            // to the group loops back to it. The receive timeout makes Receive throw after 5 s
            // instead of blocking.
            var group_socket = TheManager.GetRelatedObject(typeof(UdpClient)).Data as UdpClient;
            group_socket.Client.ReceiveTimeout = 5000;

            Assert.True(device.SendMessage("AVB.Talker Stream Information"));
            // The whole message went out, so the unit is not flagged with a network error.
            Assert.False(device.IsNetworkError);

            var from = new IPEndPoint(IPAddress.Any, 0);
            byte[] frame = group_socket.Receive(ref from);
            Assert.Equal(22, frame.Length);
            // These are the layout's Tx bytes 00,04,05,5B, then the MAC taken from discovery, then
            // 00,00.
            Assert.Equal(new byte[] { 0x00, 0x04, 0x05, 0x5B, 0x00, 0x11, 0x22, 0x33, 0x44, 0x02, 0x00, 0x00 }, frame.Take(12));
            // 0x0004055B + 0x00112233 + 0x44020000 = 0x4417278E; its two's complement is 0xBBE8D872.
            Assert.Equal(new byte[] { 0xBB, 0xE8, 0xD8, 0x72 }, frame.Skip(12).Take(4));
            // GetCRC over the same 12 bytes gives the value found in the frame.
            Assert.Equal(0xBBE8D872u, TheManager.GetCRC(frame.Take(12).ToArray()));
        }

        [Fact]
        public void DSP_parameter_is_read_and_written_over_TCP()
        {
            var listener = new TcpListener(IPAddress.Loopback, 2010);
            listener.Start();
            var requests = new List<byte[]>();
            Task peer = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    var buffer = new byte[256];
                    // Stops after two requests, one read and one write, or when the device closes
                    // the stream.
                    for (int n; requests.Count < 2 && (n = stream.Read(buffer, 0, buffer.Length)) > 0;)
                    {
                        byte[] request = buffer.Take(n).ToArray();
                        requests.Add(request);
                        // A request whose byte 9 is 0x14, the read command from the read layout's
                        // Tx part, gets a reply that echoes the address bytes 10–11. It then
                        // carries four data bytes ending in 0x2A and four bytes in the RxCRC slot.
                        // Any other request gets a short reply.
                        byte[] reply = request[9] == 0x14
                            ? new byte[] { 0xDE, 0xAD, 0xBE, 0xEF, 0x00, 0x03, 0x06, 0x71, 0x08, 0x70, request[10], request[11], 0x00, 0x00, 0x00, 0x2A, 0x01, 0x02, 0x03, 0x04 }
                            : new byte[] { 0xDE, 0xAD, 0xBE, 0xEF, 0x00, 0x03, 0x06, 0x71, 0x00 };
                        stream.Write(reply, 0, reply.Length);
                    }
                }
            });
            try
            {
                Device device = Discover(0x03, "Iconyx", new byte[] { 127, 0, 0, 1 }, new byte[] { 0xFF, 0xDF });
                Join(device);
                // Maps Level.Gain to DSP address 0x0012 with size 1. The finally block removes it
                // so other tests never see it.
                SigmaStudioDSP.SystemDictionary["Level.Gain"] = new SigmaStudioDSPObject { ParameterAddress = "0012", ParameterSize = 1 };

                Device.Attribute gain = null;
                // Reading the attribute sends a TCP read. Running it in a task with a 10 s wait
                // turns a hang into a failure.
                Assert.True(Task.Run(() => gain = device.Attributes["Level.Gain"]).Wait(10000));
                // Bytes 10–12 are the address 0x0012 and the read count 1 from the read layout.
                Assert.Equal(new byte[] { 0xDE, 0xAD, 0xBE, 0xEF, 0x00, 0x03, 0x06, 0x71, 0x05, 0x14, 0x00, 0x12, 0x01, 0x2C }, requests[0]);
                // The value is the last data byte, 0x2A, from the reply's data field.
                Assert.Equal("2A", gain.Value);
                Assert.Equal("2A", device.Attributes["Online.Level.Gain"].Value);

                // Setting the value sends a write, and requests[1] carries address 0x12 and the
                // data 00 00 00 1F.
                Assert.True(Task.Run(() => gain.Value = "1F").Wait(10000));
                Assert.Equal(new byte[] { 0xDE, 0xAD, 0xBE, 0xEF, 0x00, 0x03, 0x06, 0x71, 0x08, 0x13, 0xA0, 0x12, 0x00, 0x00, 0x00, 0x1F, 0xEC }, requests[1]);
                Assert.Equal("1F", device.Attributes["Online.Level.Gain"].Value);
                // The peer task ends only after both requests have arrived.
                Assert.True(peer.Wait(5000));
            }
            finally
            {
                SigmaStudioDSP.SystemDictionary.Remove("Level.Gain");
                listener.Stop();
            }
        }

        [Fact]
        public void A_frame_of_no_known_layout_registers_nothing()
        {
            // A fresh manager on its own port, so frames sent to TheManager cannot affect this
            // count.
            Manager manager = NewManager();
            var group_socket = manager.GetRelatedObject(typeof(UdpClient)).Data as UdpClient;
            int units = SystemRegistry.Instance[typeof(ObveVan.DALROTO.Modules.SOLDERO.AVB.Device)].Count;

            SendToGroup(Manager.MulticastGroup, new byte[] { 0x00, 0x05, 0x07, 0x99, 0x00, 0x11, 0x22, 0x33, 0x44, 0x09, 0x00, 0x00 });
            DateTime deadline = DateTime.Now.AddSeconds(5);
            while (group_socket.Available == 0 && DateTime.Now < deadline) Thread.Sleep(20);
            Assert.True(group_socket.Available > 0);

            Assert.Empty(manager.ReceiveUDPMessages());
            // Zero here shows the unknown frame was read off the socket, not left queued.
            Assert.Equal(0, group_socket.Available);
            Assert.Equal(units, SystemRegistry.Instance[typeof(ObveVan.DALROTO.Modules.SOLDERO.AVB.Device)].Count);

            // The unknown bytes are dropped, so a discovery frame after them is still read.
            SendToGroup(Manager.MulticastGroup, DiscoveryFrame(0x04, "Balcony", new byte[] { 10, 0, 0, 9 }, new byte[] { 0x00, 0x80 }));
            var found = new List<Device>();
            deadline = DateTime.Now.AddSeconds(5);
            while (found.Count == 0 && DateTime.Now < deadline) { Thread.Sleep(20); found = manager.ReceiveUDPMessages(); }
            Assert.Single(found);
            Assert.Equal("001122334404", found[0].MAC);
            Assert.Equal(units + 1, SystemRegistry.Instance[typeof(ObveVan.DALROTO.Modules.SOLDERO.AVB.Device)].Count);
        }

        /// <summary>The unit on port 2010 takes one request and answers a read of 0x0012 with 4 bytes.</summary>
        static void AnswerRead(TcpClient client)
        {
            // Reads once and ignores the content. The reply is always the 20-byte read answer for
            // address 0x0012.
            NetworkStream stream = client.GetStream();
            stream.Read(new byte[256], 0, 256);
            byte[] reply = { 0xDE, 0xAD, 0xBE, 0xEF, 0x00, 0x03, 0x06, 0x71, 0x08, 0x70, 0x00, 0x12, 0x00, 0x00, 0x00, 0x2A, 0x01, 0x02, 0x03, 0x04 };
            stream.Write(reply, 0, reply.Length);
        }

        [Fact]
        public void A_DSP_send_connects_again_after_a_failed_connect()
        {
            Device device = Discover(0x05, "Fill", new byte[] { 127, 0, 0, 1 }, new byte[] { 0xFF, 0xDF });
            Join(device);
            // Five payload bytes, so a successful SendMessage returns 5.
            byte[] read = { 0x05, 0x14, 0x00, 0x12, 0x01 };
            // Nothing listens on port 2010 yet, so the first connect is refused.
            Assert.ThrowsAny<SocketException>(() => device.DeviceMessageManager.SendMessage(read, false, true));

            var listener = new TcpListener(IPAddress.Loopback, 2010);
            listener.Start();
            Task peer = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                    AnswerRead(client);
            });
            try
            {
                int sent = 0;
                // The failed connect left no broken connection behind. This send connects anew and
                // returns the payload length.
                Assert.True(Task.Run(() => sent = device.DeviceMessageManager.SendMessage(read, false, true)).Wait(5000));
                Assert.Equal(5, sent);
                Assert.True(peer.Wait(5000));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void A_DSP_send_that_gets_no_reply_gives_up_and_the_next_send_connects_again()
        {
            Device device = Discover(0x07, "Silent", new byte[] { 127, 0, 0, 1 }, new byte[] { 0xFF, 0xDF });
            Join(device);
            byte[] read = { 0x05, 0x14, 0x00, 0x12, 0x01 };
            var listener = new TcpListener(IPAddress.Loopback, 2010);
            listener.Start();
            Task peer = Task.Run(() =>
            {
                // The first connection is never answered; the second is.
                using (TcpClient silent = listener.AcceptTcpClient())
                using (TcpClient client = listener.AcceptTcpClient())
                    AnswerRead(client);
            });
            try
            {
                int sent = -1;
                // With the first connection never answered, the send gives up within 10 s and
                // returns 0.
                Assert.True(Task.Run(() => sent = device.DeviceMessageManager.SendMessage(read, false, true)).Wait(10000));
                Assert.Equal(0, sent);
                // No reply means ReceivedData stays empty.
                Assert.Empty(device.Attributes["ReceivedData"].ValueBytes);

                // The peer only accepts a second connection, so this success shows the device
                // reconnected instead of reusing the silent one.
                Assert.True(Task.Run(() => sent = device.DeviceMessageManager.SendMessage(read, false, true)).Wait(10000));
                Assert.Equal(5, sent);
                // ReceivedData holds the whole 20-byte reply that AnswerRead wrote.
                Assert.Equal(20, device.Attributes["ReceivedData"].ValueBytes.Length);
                Assert.True(peer.Wait(5000));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void Priority_polling_goes_on_after_a_reply_it_cannot_read()
        {
            var listener = new TcpListener(IPAddress.Loopback, 2010);
            listener.Start();
            int requests = 0;
            Task peer = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    // The peer answers until the unit has been quiet for a second.
                    client.ReceiveTimeout = 1000;
                    NetworkStream stream = client.GetStream();
                    var buffer = new byte[256];
                    try
                    {
                        while (stream.Read(buffer, 0, buffer.Length) > 0)
                        {
                            // The second request is answered with the bare header, too short to read.
                            byte[] reply = Interlocked.Increment(ref requests) == 2 ? new byte[] { 0xDE, 0xAD, 0xBE, 0xEF }
                                : new byte[] { 0xDE, 0xAD, 0xBE, 0xEF, 0x00, 0x03, 0x06, 0x71, 0x08, 0x70, buffer[10], buffer[11], 0x00, 0x00, 0x00, 0x2A, 0x01, 0x02, 0x03, 0x04 };
                            stream.Write(reply, 0, reply.Length);
                        }
                    }
                    catch (System.IO.IOException) { }
                }
            });
            try
            {
                Device device = Discover(0x06, "Delay Line", new byte[] { 127, 0, 0, 1 }, new byte[] { 0xFF, 0xDF });
                Join(device);
                SigmaStudioDSP.SystemDictionary["Level.Delay"] = new SigmaStudioDSPObject { ParameterAddress = "0013", ParameterSize = 1 };

                Device.Attribute delay = null;
                Assert.True(Task.Run(() => delay = device.Attributes["Level.Delay"]).Wait(10000));
                // Only the first attribute read has reached the peer so far.
                Assert.Equal(1, requests);
                // Prioritizing starts repeated polling. At least five requests means polling went
                // past the unreadable second reply.
                device.DSPManager.PrioritizeDeviceAttribute(delay, true);
                DateTime deadline = DateTime.Now.AddSeconds(5);
                while (requests < 5 && DateTime.Now < deadline) Thread.Sleep(20);
                int seen = requests;
                // Demoted before the peer goes quiet, so no poll is left waiting on it.
                device.DSPManager.PrioritizeDeviceAttribute(delay, false);
                Assert.True(seen >= 5, "requests seen: " + seen);
                Assert.True(peer.Wait(5000));
            }
            finally
            {
                SigmaStudioDSP.SystemDictionary.Remove("Level.Delay");
                listener.Stop();
            }
        }
    }
}

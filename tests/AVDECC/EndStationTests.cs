/*
 * Tests drive AVDECC_UDP's EndStation against an in-process AecpPeer that answers AECP commands on
 * loopback port 17221. Each test builds a fresh peer holding three controls and disposes it with
 * using, so the port is free again for the next test. Most tests enumerate the station first, then
 * change state on one side and check it on the other. Blocking station calls run through Within,
 * so a call that hangs fails the test instead of stalling it. Asynchronous effects such as renames
 * and vendor replies are polled with Until.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using AVDECC_UDP;
using Xunit;

namespace ObveVan.Tests.AVDECC
{
    /// <summary>
    /// AVDECC_UDP's EndStation against an AECP peer on 127.0.0.1:17221.
    /// </summary>
    public class EndStationTests
    {
        static AecpPeer NewPeer()
        {
            var peer = new AecpPeer();
            // ValueType 8 makes the peer encode each value as a 4-byte float. With two values, its
            // CONTROL descriptor is 104 + 2 × (5 × 4 + 4) = 152 bytes, one entry of min, max,
            // step, min and value per value.
            peer.Controls.Add(new AecpPeer.Control { Name = "GAIN", ValueType = 8, Min = -80, Max = 10, Step = 0.5, Values = new[] { -6.5, 0 } });
            // ValueType 1 gives 1-byte values, so each descriptor entry is 5 × 1 + 4 = 9 bytes.
            peer.Controls.Add(new AecpPeer.Control { Name = "WINK", ValueType = 1, Min = 0, Max = 1, Step = 1, Values = new double[] { 0 } });
            // ValueType 3 gives 2-byte values, wide enough for the 300 and 500 the tests put in,
            // which a one-byte control could not hold.
            peer.Controls.Add(new AecpPeer.Control { Name = "DELAY", ValueType = 3, Min = 0, Max = 1000, Step = 1, Values = new double[] { 20 } });
            return peer;
        }

        static EndStation NewEndStation()
        {
            var es = new EndStation { IP = "127.0.0.1" };
            // The enumeration test expects the peer to receive this six-byte ID as the target
            // 0x001122FFFF334455, with FFFF placed after its third byte.
            es.SetEntityID("001122334455");
            es.SetControllerEntityID("0A0B0C0D0E0F");
            return es;
        }

        /// <summary>Runs a blocking call on its own background thread, failing after ms.</summary>
        static void Within(int ms, Action call)
        {
            Exception error = null;
            // The exception is caught and kept so it is rethrown on the test thread, where xunit
            // records it. An exception left unhandled on a plain thread would end the process.
            // IsBackground keeps a call that never returns from holding the process open.
            var t = new Thread(() => { try { call(); } catch (Exception e) { error = e; } }) { IsBackground = true };
            t.Start();
            // If Join times out, the assertion fails and the thread is left running in the
            // background.
            Assert.True(t.Join(ms), "call did not finish in time");
            if (error != null) throw error;
        }

        /// <summary>
        /// Waits until the condition holds, failing after ms; the tests on units that Core or a
        /// module manager discovers wait with it too.
        /// </summary>
        internal static void Until(int ms, Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < ms) Thread.Sleep(20);
            // The condition is checked once more after the loop, so one that comes true right at
            // the deadline still passes.
            Assert.True(condition(), "condition not met in time");
        }

        static EndStation Enumerated(AecpPeer peer)
        {
            var es = NewEndStation();
            // ReEnumerate blocks until enumeration ends. The 30 s allowance leaves room for
            // resends to a slow answer.
            Within(30000, es.ReEnumerate);
            // DescriptorsRead only says that enumeration ended. The silent and short-configuration
            // tests show it is also true when nothing was read.
            Assert.True(es.DescriptorsRead);
            return es;
        }

        [Fact]
        public void Enumerates_entity_configuration_and_controls_and_reads_their_values()
        {
            using (var peer = NewPeer())
            {
                var es = Enumerated(peer);

                Assert.Equal(0x001122FFFF334455UL, peer.LastTarget);
                Assert.Equal("Column 1", es.Name);
                Assert.Equal("Stage", es.Group);
                Assert.Equal("v1.02.12 17300", es.FirmwareVersion);
                Assert.Equal("SN-0042", es.SerialNumber);
                // ModelId comes back as the decimal text of the peer's 32-bit value.
                Assert.Equal(0x00010203u.ToString(), es.ModelId);
                Assert.Equal(new[] { "GAIN", "WINK", "DELAY" }, es.Controls.Keys.ToArray());
                Control gain = es.Controls["GAIN"];
                // The peer writes min, max and step once per value, so each of them appears twice,
                // space-separated like the values.
                Assert.Equal(("Float[]", 2, "-6.5 0", "-80 -80", "10 10", "0.5 0.5"),
                    (gain.ValuesTypeString, gain.NumValues, gain.ValuesString, gain.MinimumsString, gain.MaximumsString, gain.StepsString));
                Assert.Equal(("Byte", "0"), (es.Controls["WINK"].ValuesTypeString, es.Controls["WINK"].ValuesString));

                // A value changed on the device is read with GET_CONTROL.
                peer.Controls[1].Values[0] = 1;
                peer.Controls[2].Values[0] = 300;
                Within(10000, () => Assert.True(es.Controls["WINK"].Get()));
                Within(10000, () => Assert.True(es.Controls["DELAY"].Get()));
                Assert.Equal("1", es.Controls["WINK"].ValuesString);
                Assert.Equal("300", es.Controls["DELAY"].ValuesString);
            }
        }

        [Fact]
        public void Set_control_values_reach_the_device_and_read_back()
        {
            using (var peer = NewPeer())
            {
                var es = Enumerated(peer);

                // One space-separated token per value. -3.5 and 2 are exact in a 32-bit float, so
                // the exact comparison against the peer's doubles holds.
                Within(10000, () => Assert.True(es.Controls["GAIN"].Set("-3.5 2")));
                Within(10000, () => Assert.True(es.Controls["DELAY"].Set("500")));
                Assert.Equal(new[] { -3.5, 2 }, peer.Controls[0].Values);
                Assert.Equal(500, peer.Controls[2].Values[0]);

                Within(10000, () => Assert.True(es.Controls["GAIN"].Get()));
                Assert.Equal("-3.5 2", es.Controls["GAIN"].ValuesString);
            }
        }

        [Fact]
        public void Set_with_a_value_that_does_not_parse_is_refused_and_the_device_keeps_its_values()
        {
            using (var peer = NewPeer())
            {
                var es = Enumerated(peer);
                peer.Controls[1].Values[0] = 1;

                // A refused Set must send nothing. WINK is preset to 1 so that an accidental write
                // of 0 would show. For GAIN, a single bad token out of two is enough to refuse the
                // whole string.
                Within(10000, () => Assert.False(es.Controls["WINK"].Set("abc")));
                Within(10000, () => Assert.False(es.Controls["GAIN"].Set("x 2")));
                Assert.Equal(new double[] { 1 }, peer.Controls[1].Values);
                Assert.Equal(new[] { -6.5, 0 }, peer.Controls[0].Values);
            }
        }

        [Fact]
        public void Set_name_and_group_rename_the_entity_when_the_device_answers()
        {
            using (var peer = NewPeer())
            {
                var es = Enumerated(peer);

                // The rename is sent as SET_NAME and Name changes only once the device answers, so
                // the test waits instead of reading back at once.
                es.Name = "Left column";
                Until(10000, () => es.Name == "Left column");
                es.Group = "Balcony";
                Until(10000, () => es.Group == "Balcony");
                Assert.Equal(("Left column", "Balcony"), (peer.EntityName, peer.GroupName));
            }
        }

        [Fact]
        public void Vendor_unique_message_is_answered_and_its_reply_queued()
        {
            using (var peer = NewPeer())
            {
                var es = NewEndStation();

                // No enumeration is needed for a vendor-unique message. The peer's default
                // VendorReply reverses the payload, which is what the queue must hold.
                Assert.NotEqual(0u, es.SendVUMessage(new byte[] { 1, 2, 3, 4, 5 }));
                Until(10000, () => es.VUResponses.Count == 1);
                Assert.Equal(new byte[] { 5, 4, 3, 2, 1 }, es.VUResponses.Dequeue());
                Assert.Equal(0x001BDE000002UL, peer.LastProtocolId);
            }
        }

        [Fact]
        public void A_configuration_reply_too_short_to_read_ends_enumeration_without_controls()
        {
            using (var peer = NewPeer())
            {
                // The 78-byte configuration descriptor is cut to 40 bytes, which drops the
                // descriptor count and offset fields at bytes 70–77. The entity descriptor is
                // still read, so Name is set while no controls are found.
                peer.ShortConfiguration = true;
                var es = Enumerated(peer);
                Assert.Equal("Column 1", es.Name);
                Assert.Empty(es.Controls);
            }
        }

        [Fact]
        public void Silent_device_times_out_after_three_sends_and_enumeration_ends_empty()
        {
            using (var peer = NewPeer())
            {
                // A silent peer still counts every datagram in Received, but never replies.
                peer.Silent = true;
                // Commands still in flight from earlier tests' stations are not counted.
                var es = NewEndStation();
                es.SetEntityID("0011223344AA");
                // This is the peer-side form of the ID set just above, with FFFF after its third
                // byte, so only this station's commands are counted.
                peer.CountedTarget = 0x001122FFFF3344AA;

                Within(20000, es.ReEnumerate);
                Assert.True(es.DescriptorsRead);
                // Resent on the retry timer, up to three sends in all; a resend that falls on the
                // last tick before the time-out may not reach the peer before the wait ends.
                Assert.InRange(peer.Received, 2, 3);
                Assert.Empty(es.Controls);
                // Name stays null because no entity descriptor ever arrived.
                Assert.Null(es.Name);
            }
        }
    }
}

using System.Threading;
using ManagedAVDECCLib;
using static ObveVan.Tests.AVDECC.EndStationTests;
using Xunit;
using SolreNix = CalriLix.SolreNix.SolreNix;

namespace ObveVan.Tests.DALROTOCore
{
    /// <summary>
    /// Units that stay or go, as Core sees them: each test adds a unit of its own beside the
    /// fixture's, so the shared units stay as they are.
    /// </summary>
    [Collection("Core")]
    public class UnitPresenceTests
    {
        private readonly CoreFixture _Fixture;

        public UnitPresenceTests(CoreFixture fixture)
        {
            _Fixture = fixture;
        }

        [Fact]
        public void An_IEEE_1722_1_unit_goes_offline_when_it_stops_answering_and_when_it_is_taken_out_of_the_list()
        {
            const string mac = "001bde00c0b2";
            lock (AVDECCManager.Units)
                AVDECCManager.Units.Add(mac + "@127.0.0.1");
            Until(30000, () => CoreFixture.Unit(mac) != null && CoreFixture.Unit(mac).IsOnline);

            _Fixture.IEEEPeer.SilentTarget = 0x001BDEFFFF00C0B2;
            Until(15000, () => !CoreFixture.Unit(mac).IsOnline);
            _Fixture.IEEEPeer.SilentTarget = 0;
            Until(15000, () => CoreFixture.Unit(mac).IsOnline);

            lock (AVDECCManager.Units)
                AVDECCManager.Units.Remove(mac + "@127.0.0.1");
            Until(5000, () => !CoreFixture.Unit(mac).IsOnline);
        }

        [Fact]
        public void A_CobraNet_unit_stays_online_while_it_is_defined_and_goes_offline_once_taken_away()
        {
            // No address, so Core leaves it uninitialized and its address clashes with no other unit.
            const string mac = "001bde00c0a2";
            SolreNix.simulate_unit("CobraNet", mac, "0.0.0.0");
            Until(10000, () => CoreFixture.Unit(mac) != null);

            Thread.Sleep(6000);
            Assert.True(CoreFixture.Unit(mac).IsOnline);

            SolreNix.simulate_unit_removed("CobraNet", mac);
            Until(10000, () => !CoreFixture.Unit(mac).IsOnline);
        }
    }
}

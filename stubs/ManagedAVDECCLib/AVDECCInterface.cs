// Stand-in for ManagedAVDECCLib (the layer-2 IEEE 1722.1 AVDECC controller SDK, which can't be had):
// its AVDECCInterface, one network interface of the host and the units found through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;

namespace ManagedAVDECCLib
{
    public class AVDECCInterface
    {
        readonly List<EndStation> endStations = new List<EndStation>();
        readonly string controllerMac;
        Thread discovery;

        public AVDECCInterface(NetworkInterface network_interface)
        {
            // The first IPv4 address, as NetworkAdapter gives it, or "" for none.
            UnicastIPAddressInformation address = network_interface.GetIPProperties().UnicastAddresses.FirstOrDefault(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
            ip = address == null ? "" : address.Address.ToString();
            controllerMac = network_interface.GetPhysicalAddress().ToString();
        }

        public string ip { get; }

        public EndStation[] EndStations
        {
            get { lock (endStations) return endStations.ToArray(); }
        }

        public void Start()
        {
            Poke();
        }

        /// <summary>
        /// Starts a discovery pass on its own thread, unless one is still running: each listed unit
        /// that this interface routes to gets an EndStation, each one that has not answered yet
        /// is enumerated again, each one that has is checked, and one no longer listed is no
        /// longer Connected.
        /// </summary>
        public void Poke()
        {
            if (discovery != null && discovery.IsAlive) return;
            discovery = new Thread(Discover) { IsBackground = true };
            discovery.Start();
        }

        void Discover()
        {
            string[][] units;
            lock (AVDECCManager.Units) units = AVDECCManager.Units.Select(u => u.Split('@')).ToArray();
            // A unit taken out of the list no longer answers, so its end station is no longer Connected.
            lock (endStations)
                foreach (EndStation gone in endStations.Where(e => !units.Any(u => u[0] == e.mac)))
                    gone.Connected = false;
            foreach (string[] unit in units)
            {
                try
                {
                    // The interface the host sends from is the one whose address the route picks.
                    using (UdpClient route = new UdpClient())
                    {
                        route.Connect(unit[1], 17221);
                        if (((IPEndPoint)route.Client.LocalEndPoint).Address.ToString() != ip) continue;
                    }
                    EndStation end_station;
                    lock (endStations)
                    {
                        end_station = endStations.FirstOrDefault(e => e.mac == unit[0]);
                        if (end_station == null)
                            endStations.Add(end_station = new EndStation(unit[0], unit[1], controllerMac));
                    }
                    if (!end_station.Connected) end_station.Reenumerate();
                    else end_station.Check();
                }
                catch (Exception)
                {
                    // An entry that doesn't parse, or a unit with no route, is skipped.
                }
            }
        }

        public int SendData(EndStation end_station, byte[] data, uint length, bool async)
        {
            return end_station.SendData(data, length, async);
        }
    }
}

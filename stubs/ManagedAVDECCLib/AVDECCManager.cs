// Stand-in for ManagedAVDECCLib (the layer-2 IEEE 1722.1 AVDECC controller SDK, which can't be had):
// its AVDECCManager, with the members the IEEE 1722.1 module calls. Units are reached over UDP
// through AVDECC_UDP (AECP on port 17221 at each unit's address) instead of raw Ethernet frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace ManagedAVDECCLib
{
    /// <summary>
    /// Lists the host's network interfaces. AECP over UDP has no advertisement to discover units by,
    /// so the units to look for are listed in Units, each as "mac@address" (twelve hex digits, then
    /// an IPv4 address): from the environment variable AVDECC_UNITS (separated by commas, spaces or
    /// semicolons), and from a caller's own Add.
    /// </summary>
    public class AVDECCManager
    {
        public static readonly List<string> Units = new List<string>(
            (Environment.GetEnvironmentVariable("AVDECC_UNITS") ?? "").Split(new[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries));

        List<AVDECCInterface> interfaces = new List<AVDECCInterface>();

        /// <summary>
        /// Reads the host's interfaces again and gives their count; interface_at addresses this list.
        /// </summary>
        public uint Interfaces
        {
            get
            {
                interfaces = NetworkInterface.GetAllNetworkInterfaces().Select(n => new AVDECCInterface(n)).ToList();
                return (uint)interfaces.Count;
            }
        }

        public AVDECCInterface interface_at(uint index)
        {
            return interfaces[(int)index];
        }
    }
}

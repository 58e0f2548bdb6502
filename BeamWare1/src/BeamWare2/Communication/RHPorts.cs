using System;
using System.Collections;
using System.Collections.Generic;
using BwBase;

namespace BeamWare2.Communication
{
    /// <summary>
    /// One serial port with the range of hardware IDs scanned on it. RHComm holds the open
    /// connection of every configured port, by port name.
    /// </summary>
    public class RHPorts
    {
        public string Portname = "COM1";
        public int FirstID = 0;
        public int LastID = 255;

        /// <summary>
        /// The connections to the columns, one per port, sorted by port name.
        /// </summary>
        public static SortedList RHComm = new SortedList();

        static RHPorts()
        {
            InitializePortsFromSettings(Program.Settings);
        }

        public RHPorts Clone()
        {
            return (RHPorts)MemberwiseClone();
        }

        public bool Equals(RHPorts other)
        {
            return other != null && Portname == other.Portname && FirstID == other.FirstID && LastID == other.LastID;
        }

        /// <summary>
        /// The ports as they are configured now.
        /// </summary>
        public static List<RHPorts> GetComPorts()
        {
            List<RHPorts> ports = new List<RHPorts>();
            foreach (RHCommunicationBase comm in RHComm.Values)
            {
                ports.Add(new RHPorts { Portname = comm.Port, FirstID = comm.FirstID, LastID = comm.LastID });
            }
            return ports;
        }

        /// <summary>
        /// Closes the present connections and makes one for each port of the settings PortCount,
        /// COM-Port[p], COM-Port[p].FirstID and COM-Port[p].LastID. Without PortCount there is one
        /// port, COM1, with all IDs.
        /// </summary>
        public static void InitializePortsFromSettings(SBProperties settings)
        {
            foreach (RHCommunicationBase comm in RHComm.Values)
            {
                comm.Close();
            }
            RHComm.Clear();
            int count = settings.getValue("PortCount", -1);
            if (count < 0)
            {
                RHPorts p = new RHPorts();
                RHComm[p.Portname] = new RHCommunication(p.Portname, p.FirstID, p.LastID);
                return;
            }
            for (int i = 0; i < count; i++)
            {
                string name = settings.getValue("COM-Port[" + i + "]", "");
                if (name.Length == 0 || RHComm.ContainsKey(name)) continue;
                RHComm[name] = new RHCommunication(name, settings.getValue("COM-Port[" + i + "].FirstID", 0), settings.getValue("COM-Port[" + i + "].LastID", 255));
            }
        }
    }
}

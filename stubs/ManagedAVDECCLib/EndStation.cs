// Stand-in for ManagedAVDECCLib (the layer-2 IEEE 1722.1 AVDECC controller SDK, which can't be had):
// its EndStation, one unit, talked to through AVDECC_UDP's EndStation (AECP over UDP).
using System.Collections.Generic;
using System.Linq;

namespace ManagedAVDECCLib
{
    public class EndStation
    {
        readonly AVDECC_UDP.EndStation unit, probe;
        readonly Dictionary<string, AVDECCControl> controls = new Dictionary<string, AVDECCControl>();

        public EndStation(string mac, string address, string controller_mac)
        {
            this.mac = mac;
            unit = new AVDECC_UDP.EndStation { IP = address };
            probe = new AVDECC_UDP.EndStation { IP = address };
            foreach (AVDECC_UDP.EndStation station in new[] { unit, probe })
            {
                station.SetEntityID(mac);
                station.SetControllerEntityID(controller_mac == "" ? "0" : controller_mac);
            }
        }

        public string mac { get; }

        public bool DescriptorsRead
        {
            get { return unit.DescriptorsRead; }
        }

        /// <summary>
        /// Whether the unit answered the last enumeration or check and is still listed.
        /// </summary>
        public bool Connected { get; internal set; }

        /// <summary>
        /// The entity's name and group name; setting one sends SET_NAME, and the new name reads
        /// back once the unit has answered.
        /// </summary>
        public string Name
        {
            get { return unit.Name; }
            set { unit.Name = value; }
        }

        public string Group
        {
            get { return unit.Group; }
            set { unit.Group = value; }
        }

        public string FirmwareVersion
        {
            get { return unit.FirmwareVersion; }
        }

        public string SerialNumber
        {
            get { return unit.SerialNumber; }
        }

        public string ModelId
        {
            get { return unit.ModelId; }
        }

        /// <summary>
        /// The controls by name; each stays the same object across enumerations.
        /// </summary>
        public Dictionary<string, AVDECCControl> Controls
        {
            get { return controls; }
        }

        /// <summary>
        /// The number of vendor-unique responses not yet taken with GetData.
        /// </summary>
        public uint VUResponses
        {
            get { return (uint)unit.VUResponses.Count; }
        }

        public byte[] GetData()
        {
            lock (unit.VUResponses) return unit.VUResponses.Dequeue();
        }

        /// <summary>
        /// Sends the first length bytes as a vendor-unique command; gives the bytes sent, or 0.
        /// </summary>
        public int SendData(byte[] data, uint length, bool async)
        {
            return unit.SendVUMessage(data.Take((int)length).ToArray(), async) == 0 ? 0 : (int)length;
        }

        /// <summary>
        /// Reads the unit's descriptors again (blocking) and adds the controls not yet listed.
        /// </summary>
        public void Reenumerate()
        {
            unit.ReEnumerate();
            foreach (string name in unit.Controls.Keys)
                if (!controls.ContainsKey(name))
                    controls.Add(name, new AVDECCControl(unit, name));
            // The entity's name stays null when the unit did not answer.
            Connected = unit.Name != null;
        }

        /// <summary>
        /// Reads the unit's descriptors on a station of its own (blocking), leaving the ones in use
        /// as they are; a unit that no longer answers is no longer Connected.
        /// </summary>
        public void Check()
        {
            probe.ReEnumerate();
            Connected = probe.Name != null;
        }

        /// <summary>
        /// Writes the values to the unit's control of that name; a name the unit has no control of
        /// (such as a "MINIMUM" attribute's) is ignored.
        /// </summary>
        public void SetControl(string name, string value)
        {
            AVDECC_UDP.Control control;
            if (unit.Controls.TryGetValue(name, out control)) control.Set(value);
        }

        /// <summary>
        /// Reads the control's values from the unit, returning when they are in.
        /// </summary>
        public void GetControlWait(string name)
        {
            unit.Controls[name].Get();
        }
    }
}

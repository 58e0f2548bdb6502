// Stand-in for ManagedAVDECCLib (the layer-2 IEEE 1722.1 AVDECC controller SDK, which can't be had):
// its AVDECCControl, one CONTROL of a unit, read through AVDECC_UDP's Control.
namespace ManagedAVDECCLib
{
    public class AVDECCControl
    {
        readonly AVDECC_UDP.EndStation unit;

        public AVDECCControl(AVDECC_UDP.EndStation unit, string name)
        {
            this.unit = unit;
            Name = name;
        }

        /// <summary>
        /// The unit's control of this name from its latest enumeration.
        /// </summary>
        AVDECC_UDP.Control Control
        {
            get { return unit.Controls[Name]; }
        }

        public string Name { get; }

        public bool IsReadOnly
        {
            get { return Control.ReadOnly; }
        }

        public int NumValues
        {
            get { return Control.NumValues; }
        }

        /// <summary>
        /// The values, space-separated, as last read from or written to the unit.
        /// </summary>
        public string ValueAsString
        {
            get { return Control.ValuesString; }
        }

        public string MinimumsString
        {
            get { return Control.MinimumsString; }
        }

        public string MaximumsString
        {
            get { return Control.MaximumsString; }
        }
    }
}

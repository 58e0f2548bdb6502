/*
 * A plain settable record naming a cell and one of its parameters by name, address string and
 * size.
 */
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Modules.SOLDERO.AVB
{
    public class SigmaStudioDSPObject
    {
        public string CellName { get; set; }
        //specific param data:
        public string ParameterName { get; set; }
        public string ParameterAddress { get; set; }
        public int ParameterSize { get; set; }
    }
}

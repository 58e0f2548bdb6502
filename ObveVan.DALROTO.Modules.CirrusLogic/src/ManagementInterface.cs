/*
 * Exposes SNMP variables of a device, identified by its MAC, through the shared management
 * interface. SetVariable writes a value over SNMP through the first of the two SNMP managers.
 * AddVariable casts the registry data to an SNMPVariable and keeps nothing. The string indexer
 * always returns null and ignores assignments.
 */
using SnmpLibrary;

namespace ObveVan.DALROTO.Modules.CirrusLogic.CobraNet
{
    public class ManagementInterface : ObveVan.DALROTO.Objects.ManagementInterface
    {
        #region Constructors

        public ManagementInterface(string _mac)
            : base(_mac)
        {
        }

        #endregion

        #region Fields

        public SNMPManager PAPoller2_Manager = new SNMPManager();
        public SNMPManager PAPoller2_Priority_Manager = new SNMPManager();
        public DeviceAttribute_Variable.Storage DeviceAttributes = new DeviceAttribute_Variable.Storage();
        /// <summary>
        /// SetVariable locks the SNMP manager itself, not this object.
        /// </summary>
        public object PriorityLock = new object();

        #endregion

        #region Methods

        public override void AddVariable(ObveVan.DALROTO.Objects.RegistryObject _registry_object)
        {
            // The cast throws InvalidCastException when Data holds a non-null object of another
            // type; a null Data casts to null.
            var variable = (SNMPVariable)_registry_object.Data;
        }

        public override void SetVariable(ObveVan.DALROTO.Objects.RegistryObject _registry_object, string _value)
        {
            var variable = (SNMPVariable)_registry_object.Data;
            // Holding the manager's lock lets only one set run through PAPoller2_Manager at a
            // time. The manager returns a new SNMPVariable that replaces the local one.
            lock (this.PAPoller2_Manager)
                variable = this.PAPoller2_Manager.set(variable.ip, variable.name, _value);

            // The registry object keeps its previous data when the set comes back invalid, so a
            // failed write does not overwrite the stored variable.
            if (variable.valid)
            {
                _registry_object.Data = variable;
            }
        }

        #endregion

        #region Indexers

        public override ObveVan.DALROTO.Objects.RegistryObject this[string _oid]
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        #endregion
    }
}

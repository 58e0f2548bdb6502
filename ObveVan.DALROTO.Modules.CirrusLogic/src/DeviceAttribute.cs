using System;
using System.Collections.Generic;

using ObveVan.DALROTO.Objects;

using SnmpLibrary;

namespace ObveVan.DALROTO.Modules.CirrusLogic.CobraNet
{
    /// <summary>
    /// ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.MicrocontrollerAttribute object implementation
    /// </summary>
    public class MicrocontrollerAttribute : Device.Attribute
    {
        /// <summary>
        /// Initializes new instance of ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.MicrocontrollerAttribute class
        /// </summary>
        public MicrocontrollerAttribute()
        {
        }
    }

    /// <summary>
    /// ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DeviceAttribute_Variable object implementation
    /// </summary>
    public class DeviceAttribute_Variable : Device.Attribute
    {
        /// <summary>
        /// Storage for DeviceAttribute_Variable objects
        /// </summary>
        public class Storage : KeyTree<string, DeviceAttribute_Variable>
        {
            /// <summary>
            /// Returns concrete DeviceAttribute_Variable
            /// </summary>
            /// <param name="_keys">DeviceAttribute_Variable Keys</param>
            /// <returns>Concrete DeviceAttribute_Variable</returns>
            public new DeviceAttribute_Variable this[string _keys]
            {
                // The dotted key is split into segments so each part becomes one level of the
                // KeyTree, e.g. "a.b.c" is looked up as the path a → b → c.
                get { return base[_keys.Split('.')]; }
                set { base[_keys.Split('.')] = value; }
            }
        }

        /// <summary>
        /// Class for storing converters for DeviceAttribute_Variable
        /// </summary>
        public class Converter : DALROTOObject
        {
            /// <summary>
            /// Storage for DeviceAttribute_Variable.Converter objects
            /// </summary>
            public class Storage : KeyTree<string, DeviceAttribute_Variable.Converter>
            {
                /// <summary>
                /// Returns concrete DeviceAttribute_Variable.Converter
                /// </summary>
                /// <param name="_keys">DeviceAttribute_Variable.Converter Keys</param>
                /// <returns>Concrete DeviceAttribute_Variable.Converter</returns>
                public new DeviceAttribute_Variable.Converter this[string _keys]
                {
                    // Same dotted-path rule as the variable storage: "a.b" addresses child "b"
                    // under node "a".
                    get { return base[_keys.Split('.')]; }
                    set { base[_keys.Split('.')] = value; }
                }
            }

            /// <summary>
            /// Accepted input variables names
            /// </summary>
            public string[] InputNames;

            /// <summary>
            /// Returned output variables names
            /// </summary>
            public string[] OutputNames;

            /// <summary>
            /// Converted input variable name (to return this variable in changed version)
            /// </summary>
            public string InputName { get; set; }

            /// <summary>
            /// Method to convert accepted values to returned
            /// </summary>
            public Action<List<object>, List<object>> ConvertAction { get; set; }

            /// <summary>
            /// Method to convert returned values to accepted
            /// </summary>
            public Action<List<object>, List<object>> ConvertBackAction { get; set; }

            /// <summary>
            /// Boolean property which is flase if all inputs variables are setted
            /// </summary>
            public bool IsBuzy { get; set; }

            /// <summary>
            /// Creates convertation in both ways
            /// </summary>
            /// <param name="_input_names">Convertation inputs</param>
            /// <param name="_output_names">Convertation outputs</param>
            /// <param name="_convert_action">Action to convert inputs to outputs</param>
            /// <param name="_convert_back_action">Action to convert outputs to inputs</param>
            public static void Create(string[] _input_names,
                                      string[] _output_names,
                                      Action<List<object>, List<object>> _convert_action,
                                      Action<List<object>, List<object>> _convert_back_action = null)
            {
                (new Converter(_input_names, _output_names, _convert_action)).RelateObject(
                    new Converter(_output_names, _input_names, _convert_back_action));
            }

            /// <summary>
            /// Initializes new instance of ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DeviceAttribute_Variable.Converter class
            /// </summary>
            /// <param name="_input_names">Accepted input variables names</param>
            /// <param name="_output_names">Returned output variables names</param>
            /// <param name="_convert_action">Action to convert accepted values to returned</param>
            public Converter(string[] _input_names,
                             string[] _output_names,
                             Action<List<object>, List<object>> _convert_action)
            {
                // This constructor leaves InputName and ConvertBackAction unset; the reverse
                // direction is a separate Converter object.
                this.InputNames = _input_names;
                this.OutputNames = _output_names;
                this.ConvertAction = _convert_action;
                this.RegistryObject = new RegistryObject(this, "", SystemRegistry.Instance, "");
            }

            /// <summary>
            /// Initializes new instance of ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DeviceAttribute_Variable.Converter class
            /// </summary>
            /// <param name="_input_names">Accepted input variables names</param>
            /// <param name="_output_names">Returned output variables names</param>
            /// <param name="_input_name">Converted input variable name (to return this variable in changed version)</param>
            /// <param name="_convert_action">Action to convert accepted values to returned</param>
            /// <param name="_convert_back_action">Action to convert returned values to accepted</param>
            public Converter(string[] _input_names,
                             string[] _output_names,
                             string _input_name,
                             Action<List<object>, List<object>> _convert_action,
                             Action<List<object>, List<object>> _convert_back_action = null)
            {
                this.InputNames = _input_names;
                this.OutputNames = _output_names;
                this.InputName = _input_name;
                this.ConvertAction = _convert_action;
                this.ConvertBackAction = _convert_back_action;
                // Unlike the shorter constructor, this one registers with "InputName" as the key
                // property, so InputName should be set before this line.
                this.RegistryObject = new RegistryObject(this, "InputName", SystemRegistry.Instance, "");
            }
        }

        /// <summary>
        /// Variable OID
        /// </summary>
        public string OID { get; set; }
        /// <summary>
        /// Property for accessing to DeviceAttribute.Value
        /// </summary>
        /// <return>Value of DeviceAttribute_Variable</return>
        public String NewValue
        {
            get { return this.Value; }
            set { this.Value = value; }
        }

        /// <summary>
        /// Boolean property which is flase if all inputs variables are setted
        /// </summary>
        public bool IsBuzy { get; set; }
        /// <summary>
        /// Private method for setting converters buzy (common method)
        /// </summary>
        /// <param name="_is_buzy">Buzy or not</param>
        private void SetConvertersBuzy(bool _is_buzy)
        {
            // Assumes a Converter is related to this attribute; if none is, the cast yields null
            // and the next call throws.
            DeviceAttribute_Variable.Converter _converter_source = 
                this.GetRelatedObject(typeof(DeviceAttribute_Variable.Converter)).Data as DeviceAttribute_Variable.Converter;
            // A converter made by Create is related to its reverse converter, so both directions
            // are marked busy or free together.
            RegistryObject _related_converter_source_registry_object =
                _converter_source.GetRelatedObject(typeof(DeviceAttribute_Variable.Converter));
            if (_related_converter_source_registry_object != null)
                (_related_converter_source_registry_object.Data as DeviceAttribute_Variable.Converter).IsBuzy = _is_buzy;
            // The source converter is updated last, after its reverse partner, when one exists.
            _converter_source.IsBuzy = _is_buzy;
        }
        /// <summary>
        /// Sets device attribute value
        /// </summary>
        /// <param name="_value">Attribute value</param>
        public override void SetValue(string _value)
        {
            // The local value is stored first, so the attribute reflects the new value even when
            // no SNMP variable is related.
            this._Value = _value;
            if (this.GetRelatedObject(typeof(SNMPVariable)) != null)
            {
                SNMPVariable variable = this.GetRelatedObject(typeof(SNMPVariable)).Data as SNMPVariable;
                // Nothing is written to the device when the cached SNMP value already equals the
                // new one.
                if ((variable != null) && (variable.value != _value))
                {
                    // ip and oid are copied once so every retry of the loop targets the same
                    // device and variable.
                    string _ip = variable.ip;
                    string _oid = variable.name;

                    SNMPVariable variable_new;
                    // Repeats the write until the poller returns a valid result, for at most three
                    // rounds; a null result from DoPollerAction would throw on the valid check.
                    int _round = 0;
                    do
                    {
                        variable_new = null;
                        switch (variable.type)
                        {
                            // For type 2 the value is sent as an integer first; if int.Parse or
                            // that write throws, the same value is sent again as a string.
                            case 2:
                            try
                            {
                                // Each attempt goes through DoPollerAction with 10 as its second
                                // argument.
                                variable_new = (this.DeviceConfiguration.Device.DSPManager as DSPManager).DoPollerAction(() =>
                                {
                                    return (this.DeviceConfiguration.Device.DSPManager as DSPManager)
                                        .PAPoller2_Manager_Set
                                        .set(_ip, _oid, int.Parse(_value));
                                }, 10);
                            }
                            catch
                            {
                                variable_new = (this.DeviceConfiguration.Device.DSPManager as DSPManager).DoPollerAction(() =>
                                {
                                    return (this.DeviceConfiguration.Device.DSPManager as DSPManager)
                                        .PAPoller2_Manager_Set
                                        .set(_ip, _oid, _value);
                                }, 10);
                            }
                                break;
                            default:
                                variable_new = (this.DeviceConfiguration.Device.DSPManager as DSPManager).DoPollerAction(() =>
                                {
                                    return (this.DeviceConfiguration.Device.DSPManager as DSPManager)
                                        .PAPoller2_Manager_Set
                                        .set(_ip, _oid, _value);
                                }, 10);
                                break;
                        }
                    } while (!variable_new.valid && ++_round < 3);
                    // Replacing the related object's Data under a lock on that registry object
                    // keeps readers that lock the same object from seeing it mid-update. A write
                    // the device never took leaves the variable as it was.
                    if (variable_new.valid)
                        lock (this.GetRelatedObject(typeof(SNMPVariable)))
                            this.GetRelatedObject(typeof(SNMPVariable)).Data = variable_new;
                }
            }
        }
        /// <summary>
        /// Initializes new instance of ObveVan.DALROTO.Modules.CirrusLogic.CobraNet.DeviceAttribute_Variable class
        /// </summary>
        /// <param name="_device">Attribute device</param>
        /// <param name="_oid">Variable OID</param>
        /// <param name="_attribute_name">Attribute name</param>
        /// <param name="_is_read_only">Is attribute read-only?</param>
        /// <param name="_value">Attribute value</param>
        public DeviceAttribute_Variable(Device _device, string _oid, string _attribute_name, bool _is_read_only, string _value = null)
            : base(_device, _attribute_name, _is_read_only, _value, true)
        {
            this.OID = _oid;
            // Set again after the base constructor so the attribute takes the read-only flag
            // passed here.
            base.IsReadOnly = _is_read_only;
        }
        /// <summary>
        /// Binds this object to other existing object
        /// </summary>
        /// <param name="related_object">Object to bind</param>
        public override void RelateObject(RegistryObject related_object)
        {
            // The base binding is done first so GetRelatedObject below can find the SNMP variable
            // just related.
            base.RelateObject(related_object);
            if (related_object.Type == typeof(SNMPVariable))
            {
                // Links the SNMP variable's "value" to this attribute's "Value", so changes polled
                // from the device flow into the attribute.
                this.RegistryObject.BindToObservableProperty(
                    this.GetRelatedObject(typeof(SNMPVariable)).ObservableProperties["value"],
                    this.RegistryObject.ObservableProperties["Value"]);
            }
        }
    }
}

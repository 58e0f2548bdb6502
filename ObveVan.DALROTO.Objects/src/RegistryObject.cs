/*
 * Wraps an arbitrary data object so that it can be registered, related to other objects, watched
 * for changes and saved. A RegistryObject is stored in a Registry under its data type and Id. It
 * exposes each property listed in SystemRegistry's ObservableMetadata for that type as an
 * ObservableProperty, which reads and writes the data by reflection, raises change events, pushes
 * values to bound properties and writes a LogRecord. RelateObject keeps links in both directions
 * through each side's RelatedObjects registry, and Dispose removes them. The nested StorageObject
 * captures property values at construction and is registered in LogRegistry. SaveStorageObject
 * creates one and relates it, CheckStorageObject compares it with live values, and StorageObject
 * writes XML or a text report and reads XML back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.IO;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ObveVan.DALROTO.Objects
{
    public class RegistryObject : IConfigurable, IDisposable, INotifyPropertyChanged, IComparable<RegistryObject>
    {
        /// <summary>
        /// Created on first access to ObservableProperties and never replaced afterwards, so every
        /// caller shares the same ObservableProperty instances.
        /// </summary>
        private ObservablePropertyCollection _ObservableProperties = null;

        private ObservablePropertyCollection _RelatedObservableProperties = null;

        #region IConfigurable

        // -------------------------- BEGIN Settings -------------------------- //
        public RegistryObject LatestStorageObject { get; set; }

        /// <summary>
        /// Takes a snapshot and relates it to this object. SaveToXML later finds this object again
        /// through that relation to write the Id attribute. Nested IConfigurable data is then asked
        /// to save its own snapshot.
        /// </summary>
        public void SaveStorageObject(bool _xml = false)
        {
            // StorageObject copies the current property values during construction. Its
            // RegistryObject property is a second wrapper, registered in LogRegistry, that holds
            // the StorageObject as its Data.
            this.LatestStorageObject = new RegistryObject.StorageObject(this).RegistryObject;
            this.RelateObject(this.LatestStorageObject);

            if (this.Data is IConfigurable)
            {
                (this.Data as IConfigurable).SaveStorageObject(_xml);
            }
        }

        /// <summary>
        /// Copies every value in the snapshot onto the live property with the same name, which
        /// writes through to Data. Nested IConfigurable data loads next, and the snapshot is then
        /// kept as the latest one.
        /// </summary>
        public void LoadStorageObject(RegistryObject.StorageObject _storage_object)
        {
            foreach (ObservableProperty _observable_property in _storage_object.ObservableProperties)
            {
                // Lookup is by Name. A property of the snapshot with no match in this object's
                // collection returns null here.
                ObservableProperties[_observable_property.Name].Value = _observable_property.Value;
            }
            if (this.Data is IConfigurable)
            {
                (this.Data as IConfigurable).LoadStorageObject(_storage_object);
            }

            this.LatestStorageObject = _storage_object;
        }
        /// <summary>
        /// Returns true only when a snapshot exists and every property in it still equals the live
        /// value. The argument is ignored, and the comparison always uses LatestStorageObject.
        /// </summary>
        public bool CheckStorageObject(RegistryObject.StorageObject _storage_object = null)
        {
            // No snapshot taken yet counts as not matching.
            if (this.LatestStorageObject == null)
                return false;

            foreach (ObservableProperty _observable_property in this.LatestStorageObject.ObservableProperties)
            {
                
                // object.Equals treats two nulls as equal and compares boxed values by type and
                // value, so a boxed int 1 and a boxed long 1 count as different.
                if (!object.Equals(this.ObservableProperties[_observable_property.Name].Value, _observable_property.Value))
                    return false;
            }
            if (this.Data is IConfigurable)
            {
                // Nested data is checked against the StorageObject held as Data by the saved
                // wrapper.
                if (!(this.Data as IConfigurable).CheckStorageObject(this.LatestStorageObject.Data as RegistryObject.StorageObject))
                    return false;
            }
            return true;
        }
        // --------------------------- END Settings --------------------------- //

        #endregion IConfigurable

        #region Observables


        public ObservablePropertyCollection ObservableProperties
        {
            // Uses double-checked locking on this object, so only the first caller builds the
            // collection from ObservableMetadata.
            get
            {
                if (this._ObservableProperties == null)
                    lock (this)
                    {
                        if (this._ObservableProperties == null)
                        {
                            
                            this._ObservableProperties = new ObservablePropertyCollection();
                            // While the building thread holds this lock, another thread that
                            // already sees the new collection but not IsInitialized blocks at the
                            // lock further down until filling ends.
                            lock (this._ObservableProperties)
                            {
                                foreach (PropertyInfo _property_info in this.ObservableMetadata)
                                {
                                    // Each ObservableProperty reads the current value from Data in
                                    // its constructor, so Data must be set before the first
                                    // access.
                                    this._ObservableProperties.Add(new ObservableProperty(this, _property_info.Name));
                                }
                            }
                            this._ObservableProperties.IsInitialized = true;
                        }
                    }
                // Once initialized, reads take no lock at all.
                if (this._ObservableProperties.IsInitialized)
                    return this._ObservableProperties;
                lock (this._ObservableProperties)
                    return this._ObservableProperties;
            }
        }
        /// <summary>
        /// Created lazily without a lock, unlike ObservableProperties.
        /// </summary>
        public ObservablePropertyCollection RelatedObservableProperties
        {
            get
            {
                if (this._RelatedObservableProperties == null)
                    this._RelatedObservableProperties = new ObservablePropertyCollection();
                return this._RelatedObservableProperties;
            }
        }

        /// <summary>
        /// After binding, the target takes the source's current value, and it receives every later
        /// value that the source's OnPropertyChanged pushes.
        /// </summary>
        public void BindToObservableProperty(ObservableProperty _observable_property, ObservableProperty _target_observable_property)
        {
            _observable_property.BindToObservableProperty(_target_observable_property);
        }
        #endregion

        #region MethodsAndProperties

        /// <summary>
        /// Set from the registry's NewIndex when a registry is given, otherwise 0. Id falls back to
        /// it.
        /// </summary>
        public int Index
        {
            get { return _Index; }
        }
        private string _IdPropertyName = "";
        public string IdPropertyName
        {
            get { return _IdPropertyName; }
        }
        private string _SecondaryIdPropertyName = "";
        public string SecondaryIdPropertyName
        {
            get { return _SecondaryIdPropertyName; }
        }
        /// <summary>
        /// With both property names set, the Id is a string joining the two values read from Data.
        /// Primary "Amp" and secondary 3 give "Amp.3". With only the primary set, the raw property
        /// value is returned unconverted. With neither set, the Index is returned, for example 5.
        /// </summary>
        public virtual object Id
        {
            get 
            {
                if (!string.IsNullOrEmpty(this._IdPropertyName))
                {
                    if (!string.IsNullOrEmpty(this._SecondaryIdPropertyName))
                        return Type.GetProperty(this._IdPropertyName).GetValue(this._Data, null).ToString()
                            + "." + Type.GetProperty(this._SecondaryIdPropertyName).GetValue(this._Data, null).ToString();
                    else
                        return Type.GetProperty(this._IdPropertyName).GetValue(this._Data, null);
                }
                return this._Index;
            }
        }
        private object _DataLock = new object();
        /// <summary>
        /// Metadata is looked up in SystemRegistry by the data's Type, even for objects registered
        /// in another registry such as LogRegistry.
        /// </summary>
        public TypedRegistryObjectCollection.TypedObservableMetadata ObservableMetadata
        {
            get
            {
                return SystemRegistry.Instance[this.Type].ObservableMetadata;
            }
        }
        /// <summary>
        /// Reads the live value from Data by reflection. It does not use the value cached in an
        /// ObservableProperty.
        /// </summary>
        public object GetObservableValue(PropertyInfo property_info)
        {
            return property_info.GetValue(this.Data, null);
        }
        public object GetObservableValue(string name)
        {
            PropertyInfo _property_info = this.ObservableMetadata[name];
            return GetObservableValue(_property_info);
        }
        /// <summary>
        /// Writes only writable properties. The value is converted to the property type when its
        /// runtime type differs, for example the string "5" becomes int 5 for an int property. A
        /// null value fails at value.GetType().
        /// </summary>
        public void SetObservableValue(string name, object value)
        {
            PropertyInfo _property_info = this.ObservableMetadata[name];
            // The != here compares object references, so two separately boxed equal values still
            // count as different and go on to be written.
            if (_property_info.CanWrite && this.GetObservableValue(name) != value)
            {
                object _value = value.GetType() == _property_info.PropertyType ? value : Convert.ChangeType(value, _property_info.PropertyType);
                _property_info.SetValue(this.Data, _value, null);
                OnPropertyChanged(name);
            }
        }
        private object _Lock = new object();
        private Registry _RelatedObjects = new Registry();
        /// <summary>
        /// Replacing Data requires a non-null value of exactly the current Type. Assigning the same
        /// instance again returns without any effect. Otherwise the old instance is disposed when
        /// it is IDisposable.
        /// </summary>
        public object Data
        {
            get { return _Data; }
            set
            {
                if (this.Type != value.GetType())
                    throw new Exception("Cannot set Data of different type");
                if (_Data == value)
                    return;
                if (_Data is IDisposable)
                {
                    (_Data as IDisposable).Dispose();
                }
                _Data = null;
                _Data = value;
                // Reading each Value makes the getter compare its cached value with the new Data.
                // It re-reads and raises PropertyChanged for every property that differs.
                for (int _index = 0; _index < ObservableProperties.Count; _index++)
                {
                    object _temp = this.ObservableProperties[_index].Value;
                }
            }
        }
        /// <summary>
        /// Derived from the current data, so anything that reads Type, Id or ObservableMetadata
        /// needs Data to be non-null.
        /// </summary>
        public virtual Type Type
        {
            get 
            {
                return this._Data.GetType();
            }
        }

        #region INotifyPropertyChanged/OnPropertyChanged
        public virtual event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with a null property name, which data-binding listeners treat as
        /// all properties changed. The name argument is not passed on.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(null));
        }
        #endregion

        #endregion MethodsAndProperties

        #region Constructors

        /// <summary>
        /// Leaves the object unregistered, with no data and no RelatedObjects registry.
        /// </summary>
        public RegistryObject()
        {
            this._Registry = null;
            this._Index = 0;
            this._Data = null;
            this._IdPropertyName = "";
            this._RelatedObjects = null;
        }

        public RegistryObject(object data) :
            this(data, SystemRegistry.Instance) { }
        public RegistryObject(object data, string id_property_name) :
            this(data, id_property_name, SystemRegistry.Instance, "") { }
        /// <summary>
        /// Passing null as the registry skips registration, and the object keeps Index 0.
        /// </summary>
        public RegistryObject(object data, Registry registry = null) :
            this(data, "", registry, "") { }
        /// <summary>
        /// Data and the Id property names are set first because Type and Id depend on them.
        /// Registration then takes a new index from the type's sub-registry and stores this object
        /// under Id. When Id falls back to Index, the new index becomes the key.
        /// </summary>
        public RegistryObject(object data, string id_property_name = "", Registry registry = null, string secondary_id_property_name = "")
        {
            this._Data = data;
            _IdPropertyName = id_property_name;
            _SecondaryIdPropertyName = secondary_id_property_name;
            if (registry != null)
            {
                this._Registry = registry;

                Type _type = this.Type;

                this._Index = this._Registry[_type].NewIndex;
                this._Registry[_type][this.Id] = this;
            }
        }
        /// <summary>
        /// Teardown order is: leave the registry, drop every relation in both directions, null
        /// RelatedObjects, then dispose the data unless the exclusion below applies.
        /// </summary>
        public void Dispose()
        {
            if (_Registry != null)
                _Registry.RemoveObject(this);

            if (this.RelatedObjects != null)
            {
                // This LINQ query is lazy, so Count() and ElementAt(0) re-read the live registry
                // on each pass. Each UnrelateObject call removes the first entry from both sides,
                // and the loop ends when none are left.
                IEnumerable<RegistryObject> _related_objects = RelatedObjects.Values.SelectMany(list => list);
                while (_related_objects.Count() > 0)
                {
                    _related_objects.ElementAt(0).UnrelateObject(this);
                }
            }
            this.RelatedObjects = null;
            // Data whose type name starts with "CalriLix" is not disposed here, even when it is
            // IDisposable.
            if (_Data is IDisposable && !(_Data.GetType().ToString().StartsWith("CalriLix")))
            {
                var _temp = _Data as IDisposable;
                if (_temp != null)
                    _temp.Dispose();
            }
            _Data = null;
        }
        #endregion

        #region Members

        public Registry RelatedObjects
        {
            get { return _RelatedObjects; }
            set { _RelatedObjects = value; }
        }
        protected Registry _Registry;
        protected int _Index;
        protected object _Data;

        #endregion

        #region Methods
        /// <summary>
        /// Links the two objects both ways. Each side stores the other under the other's Type and
        /// Id. Calls with itself or with null are ignored.
        /// </summary>
        public void RelateObject(RegistryObject _related_object)
        {
            if (this == _related_object)
                return;
            if (_related_object == null)
                return;

            this.RelatedObjects[_related_object.Type][_related_object.Id] = _related_object;

            _related_object.RelatedObjects[this.Type][this.Id] = this;
        }
        /// <summary>
        /// Removes the link from both sides. A side whose RelatedObjects is already null, such as a
        /// disposed object, is skipped.
        /// </summary>
        public void UnrelateObject(RegistryObject _related_object)
        {
            if (this.RelatedObjects != null)
                this.RelatedObjects[_related_object.Type].RemoveObject(_related_object);
            if (_related_object != null && _related_object.RelatedObjects != null )
                _related_object.RelatedObjects[this.Type].RemoveObject(this);
        }
        /// <summary>
        /// Returns the entry at _index in the related sub-registry for the given type. The default
        /// 0 is how SaveToXML and SaveToTXT reach the live object behind a snapshot.
        /// </summary>
        public RegistryObject GetRelatedObject(Type _type, int _index = 0)
        {
            return this.RelatedObjects[_type][_index];
        }
        public RegistryObject GetRelatedObject(string _type_name, int _index = 0)
        {
            return this.RelatedObjects[_type_name][_index];
        }

        /// <summary>
        /// Device data is ordered by Name, without case, in the current culture. Everything else is
        /// ordered by the Id text, so numeric Ids sort as strings, with "10" before "9".
        /// </summary>
        public int CompareTo(RegistryObject other)
        {
            if (this.Data != null && other.Data != null && this.Data is Device && other.Data is Device)
                return string.Compare((this.Data as Device).Name, (other.Data as Device).Name, StringComparison.CurrentCultureIgnoreCase);
            else
                return string.Compare(this.Id.ToString(), other.Id.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        #endregion

        #region Commands
        private bool _IsSelected = false;
        /// <summary>
        /// Setting the flag also moves the object between the "Selected Objects" and "Unselected
        /// Objects" groups in SystemRegistry. It unrelates from the old group before relating to
        /// the new one.
        /// </summary>
        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                if (value)
                {
                    UnrelateObject(SystemRegistry.Instance[typeof(Group)]["Unselected Objects"]);
                    RelateObject(SystemRegistry.Instance[typeof(Group)]["Selected Objects"]);
                }
                else
                {
                    UnrelateObject(SystemRegistry.Instance[typeof(Group)]["Selected Objects"]);
                    RelateObject(SystemRegistry.Instance[typeof(Group)]["Unselected Objects"]);
                }
            }
        }
        /// <summary>
        /// Only relates this object to the "Selected Objects" group. It leaves _IsSelected and the
        /// "Unselected Objects" link as they are.
        /// </summary>
        public void Select()
        {
            SystemRegistry.Instance[typeof(Group)]["Selected Objects"].RelateObject(this);
        }
        #endregion Commands

        public class StorageObject : RegistryObject
        {
            public string ObjectId { get; set; }
            /// <summary>
            /// Maps an XML element name to a new empty data object for LoadXML to fill. "Adapter"
            /// is created by type name from the first loaded assembly that defines it. An unknown
            /// name, or an Adapter type found in no assembly, passes null data to the constructor.
            /// </summary>
            public static StorageObject Create(string _type_name)
            {
                DALROTOObject _object = null;
                switch (_type_name)
                {
                    case "Zone":
                        _object = new Zone();
                        break;
                    case "Device":
                        _object = new Device();
                        break;
                    case "Configuration":
                        _object = new Device.Configuration();
                        break;
                    case "Attribute":
                        _object = new Device.Attribute();
                        break;
                    case "NetworkAdapter":
                        _object = new NetworkAdapter();
                        break;
                    case "Adapter":
                        Assembly[] _assemblies = AppDomain.CurrentDomain.GetAssemblies();
                        foreach (Assembly _assembly in _assemblies)
                        {
                            if (_assembly.GetType("CalriLix.SolreNix.Adapter") != null)
                                return new StorageObject(_assembly.CreateInstance("CalriLix.SolreNix.Adapter"));
                        }
                        break;
                    default:
                        break;
                }
                return new StorageObject(_object);
            }
            public RegistryObject RegistryObject
            {
                get;
                set;
            }

            /// <summary>
            /// Property names printed in the text report for device configurations. Group
            /// configurations use the empty list below, so no property lines are printed for them.
            /// </summary>
            private string[] reportDeviceProperties = new string[] { "MAC", "Model", "IP" };
            private string[] reportGroupProperties = new string[] { };

            private static Dictionary<string, Type> TypeDictionary = new Dictionary<string, Type>();

            /// <summary>
            /// The snapshot shares the live object's Data reference. Reading ObservableProperties
            /// right away captures the current values, and the Value of a StorageObject property
            /// never reads Data again afterwards. ObjectId keeps the live Id as text.
            /// </summary>
            public StorageObject(RegistryObject _registry_object)
                : base(_registry_object.Data, LogRegistry.Instance)
            {
                this.ObjectId = _registry_object.Id.ToString();
                var _properties = this.ObservableProperties;
                this.RegistryObject = new RegistryObject(this, LogRegistry.Instance);

            }

            /// <summary>
            /// Used by Create and LoadXML. The values captured here are those of the freshly
            /// created data object, and LoadXML then overwrites them.
            /// </summary>
            public StorageObject(object _data)
                : base(_data, LogRegistry.Instance)
            {
                var _properties = this.ObservableProperties;
                this.RegistryObject = new RegistryObject(this, LogRegistry.Instance);
            }

            /// <summary>
            /// Writes one element named after the data type, for example &lt;Device Id="3"&gt;. Its
            /// Id comes from the live object related to the wrapper. Each writable property becomes
            /// a child element holding its ToString text. A null value leaves the element empty,
            /// which the writer closes in short form. Related snapshots then nest inside, except
            /// for group configurations. Zone data writes no children.
            /// </summary>
            public void SaveToXML(XmlTextWriter _xml_text_writer)
            {
                _xml_text_writer.WriteWhitespace("\r\n");
                _xml_text_writer.WriteStartElement(this.Type.Name);
                // SaveStorageObject related the live object to this wrapper, so index 0 of the
                // data's own type finds it.
                RegistryObject _related_object = this.RegistryObject.GetRelatedObject(this.Type, 0);
                _xml_text_writer.WriteAttributeString("Id", _related_object.Id.ToString());

                _xml_text_writer.WriteWhitespace("\r\n");
                foreach (ObservableProperty _observable_property in this.ObservableProperties)
                {
                    if (this.ObservableMetadata[_observable_property.Name].CanWrite)
                    {
                        _xml_text_writer.WriteWhitespace("\t");
                        _xml_text_writer.WriteStartElement(_observable_property.Name);
                        if (_observable_property.Value != null)
                        {
                            if(_observable_property.Value.ToString()=="NaN" && _related_object.Data is Device.Attribute)
                            {
                                var _attributes = (_related_object.Data as Device.Attribute).DeviceConfiguration.Attributes;
                            }
                            _xml_text_writer.WriteString(_observable_property.Value.ToString());
                        }
                        _xml_text_writer.WriteEndElement();
                        _xml_text_writer.WriteWhitespace("\r\n");
                    }
                }

                if (this.Data is IConfigurable && !(this.Data is Zone))
                {
                    // Children are the StorageObjects related to this wrapper, which LoadXML also
                    // relates when it reads nested elements.
                    foreach (RegistryObject _registry_object in this.RegistryObject.RelatedObjects[typeof(StorageObject)])
                    {
                        StorageObject _storage_object = _registry_object.Data as StorageObject;
                        if (_storage_object.Data is Device.Configuration &&
                            (_storage_object.Data as Device.Configuration).ConfigurationType.Contains("Group"))
                            continue;
                        _storage_object.SaveToXML(_xml_text_writer);
                    }
                }

                _xml_text_writer.WriteEndElement();
                _xml_text_writer.WriteWhitespace("\n");
                _xml_text_writer.Flush();
            }

            /// <summary>
            /// Expects the reader on this object's start element and leaves it just past the
            /// matching end element. A child element with attributes is a nested object: it is
            /// created, loaded recursively and related to this wrapper. A self-closing element
            /// leaves that property unchanged. Any other element is parsed into the property of
            /// that name.
            /// </summary>
            public void LoadXML(XmlTextReader _xml_text_reader)
            {
                var _name = _xml_text_reader.Name;
                _xml_text_reader.MoveToAttribute("Id");

                this.ObjectId = _xml_text_reader.Value;
                _xml_text_reader.ReadStartElement();
                do
                {
                    if (_xml_text_reader.HasAttributes)
                    {
                        var _storage_object = Create(_xml_text_reader.Name);
                        _storage_object.LoadXML(_xml_text_reader);
                        this.RegistryObject.RelateObject(_storage_object.RegistryObject);
                    }
                    else if (_xml_text_reader.IsEmptyElement)
                    {
                        _xml_text_reader.ReadStartElement();
                    }
                    else
                    {
                        // Reached when the loop comes back to this object's own end tag, for
                        // example after a nested object was the last child.
                        if (_xml_text_reader.NodeType == XmlNodeType.EndElement && _xml_text_reader.Name == _name)
                            break;
                        System.Type _property_type = this.ObservableMetadata[_xml_text_reader.Name].PropertyType;

                        string _value_string = _xml_text_reader.ReadString();

                            // Only the snapshot's stored value is set here, not the data object.
                            // Nullable types parse into their underlying type, so "42" becomes 42
                            // for an int? property. Enums parse by name, and other types go
                            // through Convert.ChangeType.
                            if (_property_type == typeof(String))
                            {
                                this.ObservableProperties[_xml_text_reader.Name].Value = _value_string;
                            }
                            else if (_property_type.IsGenericType && _property_type.GetGenericTypeDefinition() == typeof(Nullable<>))
                            {
                                this.ObservableProperties[_xml_text_reader.Name].Value = Convert.ChangeType(_value_string, Nullable.GetUnderlyingType(_property_type));
                            }
                            else if (_property_type.IsEnum)
                            {
                                this.ObservableProperties[_xml_text_reader.Name].Value = (System.Enum)Enum.Parse(_property_type, _value_string);
                            }
                            else
                            {
                                this.ObservableProperties[_xml_text_reader.Name].Value = Convert.ChangeType(_value_string, _property_type);
                            }
                        _xml_text_reader.ReadEndElement();
                    }
                } while (!(_xml_text_reader.NodeType == XmlNodeType.EndElement && _xml_text_reader.Name == _name));

                // Consumes this object's own end tag, so the caller's loop continues at the next
                // sibling.
                _xml_text_reader.ReadEndElement();
            }

            /// <summary>
            /// Writes a plain-text report. The first line is the Name for zones and the DeviceName
            /// otherwise. Next come tab-indented "Name: value" lines for writable report
            /// properties, with null shown as "None". Data other than Device.Configuration builds
            /// an empty report list and prints no property lines.
            /// </summary>
            public void SaveToTXT(TextWriter text_writer)
            {
                RegistryObject _related_object = this.RegistryObject.GetRelatedObject(this.Type, 0);
                List<string> _report_properties = new List<string>();
                if (this.Data is Device.Configuration)
                {
                    _report_properties.AddRange((this.Data as Device.Configuration).ConfigurationType.Contains("Group") ? reportGroupProperties : reportDeviceProperties);
                    // IEEE 1722.1 devices drop IP from the report list.
                    if ((this.Data as Device.Configuration).IsIEEE_1722_1)
                        _report_properties.Remove("IP");
                }
                if (this.Data is Zone)
                    text_writer.WriteLine(ObservableProperties["Name"].Value.ToString());
                else
                    text_writer.WriteLine(ObservableProperties["DeviceName"].Value.ToString());
                foreach (ObservableProperty _observable_property in this.ObservableProperties)
                {
                    if (_report_properties.Contains(_observable_property.Name) && this.ObservableMetadata[_observable_property.Name].CanWrite)
                    {
                        if (_observable_property.Value != null)
                        {
                            if (_observable_property.Value.ToString() == "NaN" && _related_object.Data is Device.Attribute)
                            {
                                var _attributes = (_related_object.Data as Device.Attribute).DeviceConfiguration.Attributes;
                            }
                            text_writer.WriteLine("\t" + _observable_property.Name + ": " + _observable_property.Value.ToString());
                        }
                        else
                            text_writer.WriteLine("\t" + _observable_property.Name + ": None");
                    }
                }
                if (this.Data is IConfigurable)
                {
                    if (!(this.Data is Zone))
                    {
                        // Any IConfigurable data that is not a Zone is cast to
                        // Device.Configuration here. Group configurations with related
                        // configurations list each member as "DeviceName (Model)".
                        if ((this.Data as Device.Configuration).ConfigurationType.Contains("Group") && (this.Data as Device.Configuration).RelatedObjects[typeof(Device.Configuration)].Count > 0)
                        {
                            text_writer.WriteLine("\tMembers:");

                            foreach (RegistryObject _member in (this.Data as Device.Configuration).RelatedObjects[typeof(Device.Configuration)])
                            {
                                Device.Configuration _object = _member.Data as Device.Configuration;
                                text_writer.WriteLine("\t  " + _object.DeviceName + " (" + _object.Model + ")");
                            }
                        }
                        var _simple_device_children = this.RegistryObject.RelatedObjects[typeof(StorageObject)];
                        foreach (RegistryObject _registry_object in _simple_device_children)
                        {
                            StorageObject _storage_object = _registry_object.Data as StorageObject;
                            if (_storage_object.Data is Zone || _storage_object.Data is Device.Configuration)
                                continue;
                            // Child snapshots other than zones and configurations print as "Name:
                            // Value". A name containing "Column Position" gets "Device ID " before
                            // the value, so "Column Position 2" with value 7 prints "Column
                            // Position 2: Device ID 7". A missing Value property or a null value
                            // prints "NULL", and an empty string prints "None".
                            string _device_column = _storage_object.ObservableProperties["Name"].Value.ToString().Contains("Column Position") ? ": Device ID " : ": ";
                            text_writer.WriteLine("\t" + _storage_object.ObservableProperties["Name"].Value.ToString()
                                + _device_column +
                                (_storage_object.ObservableProperties["Value"] != null ? 
                                (_storage_object.ObservableProperties["Value"].Value != null ? 
                                (_storage_object.ObservableProperties["Value"].Value.ToString() != "" ? _storage_object.ObservableProperties["Value"].Value.ToString() : "None") : "NULL") : "NULL"));
                        }
                        text_writer.WriteLine("");
                    }
                    else
                    {
                        if ((this.Data as Zone).RelatedObjects[typeof(Device.Configuration)].Count > 0)
                        {
                            text_writer.WriteLine("\tMembers:");

                            foreach (RegistryObject _member in (this.Data as Zone).RelatedObjects[typeof(Device.Configuration)])
                            {
                                Device.Configuration _object = _member.Data as Device.Configuration;
                                // Zone members print by kind. A "Device Group" shows its Name. An
                                // array group has " Group" removed from its type, so "Line Array
                                // Group" shows "(Line Array)". Any other member shows DeviceName
                                // and Model.
                                if (_object.ConfigurationType == "Device Group")
                                    text_writer.WriteLine("\t  " + _object.Name + " (Device Group)");
                                else if (_object.ConfigurationType.Contains("Array Group"))
                                    text_writer.WriteLine("\t  " + _object.Name + " (" + _object.ConfigurationType.Replace(" Group", "") +")");
                                else
                                    text_writer.WriteLine("\t  " + _object.DeviceName + " (" + _object.Model + ")");
                            }
                        }
                        else
                        {
                            text_writer.WriteLine("\tNo Members.");
                        }
                        text_writer.WriteLine("");
                    }
                }
                text_writer.Flush();
            }
        }

        // -------------------------- BEGIN Collections -------------------------- //
        public class ObservablePropertyCollection1:ObservableCollection<ObservableProperty>
        {
            /// <summary>
            /// Builds one detached ObservableProperty for each non-indexed property in the metadata
            /// of the object's type in the given registry. Values are copied from the object unless
            /// it is itself a RegistryObject.
            /// </summary>
            public ObservablePropertyCollection1(object observable_object, Registry registry)
            {
                foreach (var _member_info in registry[observable_object.GetType()].ObservableMetadata)
                {
                    PropertyInfo _property_info = _member_info as PropertyInfo;
                    if (_property_info != null)
                    {
                        if (_property_info.GetIndexParameters().Length == 0)
                        {
                            ObservableProperty _observable_property = new ObservableProperty(null, _property_info.Name);
                            _observable_property.PropertyChanged += PropertyChanged;
                            if (!(observable_object is RegistryObject))
                                _observable_property.Value = _property_info.GetValue(observable_object, null);
                            this.Add(_observable_property);
                        }
                    }
                }
            }
            public override event NotifyCollectionChangedEventHandler CollectionChanged;
            protected void NotifyCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                if (this.CollectionChanged != null)
                    this.CollectionChanged(this, e);
            }

            protected override event PropertyChangedEventHandler PropertyChanged;
            protected void NotifyPropertyChanged(ObservableProperty observable_property, PropertyChangedEventArgs e)
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(observable_property, e);
            }
            public ObservablePropertyCollection1(object observable_object) : this(observable_object, SystemRegistry.Instance) { }
            /// <summary>
            /// Unlike ObservablePropertyCollection, a missing name makes First throw
            /// InvalidOperationException instead of returning null.
            /// </summary>
            public ObservableProperty this[string name]
            {
                get { return this.First(observable_property => observable_property.Name == name); }
            }
            /// <summary>
            /// Copies values by position, so both collections must list the same properties in the
            /// same order. The source needs at least as many entries as this collection.
            /// </summary>
            public void UpdateValues(ObservablePropertyCollection observable_data)
            {
                for (int _observable_data_index = 0; _observable_data_index < this.Count; _observable_data_index++)
                {
                    this[_observable_data_index].Value = observable_data[_observable_data_index].Value;
                }
            }
        }

        public class ObservablePropertyCollection:List<ObservableProperty>
        {
            /// <summary>
            /// Set by RegistryObject.ObservableProperties once filling has finished. Readers that
            /// see false wait on the collection's lock.
            /// </summary>
            public bool IsInitialized = false;
            public ObservablePropertyCollection() : base() { }
            /// <summary>
            /// Linear search by Name, which is the alias when one is set. Returns null when nothing
            /// matches.
            /// </summary>
            public ObservableProperty this[string _name]
            {
                get
                {
                    foreach (ObservableProperty observable_property in this)
                    {
                        if (observable_property.Name == _name)
                            return observable_property;
                    }
                    return null;
                }
            }
        }
        // -------------------------- END Collections -------------------------- //

        // -------------------------- BEGIN Struct -------------------------- //
        public class ObservableProperty:INotifyPropertyChanged
        {

            private List<ObservableProperty> BoundObservableProperties = null;
            private RegistryObject _RegistryObject;
            private string _Alias = "";
            private string _Name;
            private Object _NewValue;
            private Object _Value;
            private Object _ValueLock = new Object();
            public Object ValueChangeLock = new Object();
            /// <summary>
            /// Adds the target to the push list and copies the current cached value to it at once.
            /// Binding the same target twice makes it receive each value twice.
            /// </summary>
            public void BindToObservableProperty(ObservableProperty _observable_property)
            {
                if (this.BoundObservableProperties == null)
                    this.BoundObservableProperties = new List<ObservableProperty>();
                this.BoundObservableProperties.Add(_observable_property);
                _observable_property.Value = this._Value;
            }
            public RegistryObject RegistryObject
            {
                get { return this._RegistryObject; }
            }
            /// <summary>
            /// With a registry object, the live value is read at construction. With null, the
            /// property starts empty and only stores values.
            /// </summary>
            public ObservableProperty(RegistryObject registry_object, string name)
            {
                this._RegistryObject = registry_object;
                this._Name = name;
                this._Value = registry_object != null ? registry_object.GetObservableValue(this._Name) : null;
            }
            public string Alias
            {
                set { this._Alias = value; }
            }
            /// <summary>
            /// The alias, when set, replaces the real name for lookups and logging. Reflection
            /// always uses _Name.
            /// </summary>
            public string Name
            {
                get
                {
                    if (string.IsNullOrEmpty(_Alias))
                        return this._Name;
                    else
                        return _Alias;
                }
            }
            /// <summary>
            /// Builds the key for log-level lookup: the data type's full name plus "." plus the
            /// property name. For Device.Attribute data, the attribute's own Name is used instead.
            /// Any exception yields "".
            /// </summary>
            private string FullName
            {
                get
                {
                    string _full_name = "";
                    try
                    {
                        _full_name = this._RegistryObject.Type.ToString() + ".";
                        return  _RegistryObject.Type == typeof(Device.Attribute) ? _full_name +(_RegistryObject.Data as Device.Attribute).Name : _full_name + this.Name;
                    }
                    catch
                    {
                        return "";
                    }
                }
            }
            public Object ValueLock
            {
                get { return _ValueLock; }
            }
            /// <summary>
            /// Compares with the cached value, not the live one, and ignores values whose text is
            /// empty. Only a property named exactly "value" sends anything. The send runs later on
            /// ThreadManager, through the first ManagementInterface related to the attribute's
            /// Device.
            /// </summary>
            public Object NewValue
            {
                set
                {
                    if (!this.Equals(value) && !string.IsNullOrEmpty(value.ToString() ))
                    {
                        if (_Name == "value")
                            ThreadManager.Instance.AddAction(() => {
                                (_RegistryObject.GetRelatedObject(typeof(Device), 0).RelatedObjects.GetSubRegistryOf(typeof(ManagementInterface)).Values.ElementAt(0)[0].Data as ManagementInterface).SetVariable(_RegistryObject, value as string);
                            });
                    }
                }
            }
            /// <summary>
            /// Detached and snapshot properties only store and return their cached value, with no
            /// reflection and no events. A live property re-reads Data when it has changed and
            /// raises PropertyChanged before returning. A write goes straight to Data only when the
            /// property is writable and the value differs, and it is not converted, unlike
            /// SetObservableValue.
            /// </summary>
            public Object Value
            {
                get
                {
                    if (_RegistryObject == null || _RegistryObject is RegistryObject.StorageObject)
                        return this._Value;
                    if (this.IsValueChanged)
                    {
                        this._Value = _RegistryObject.GetObservableValue(this._Name);
                        OnPropertyChanged();
                    }
                    return this._Value;
                }
                set
                {
                    if (_RegistryObject == null || _RegistryObject is RegistryObject.StorageObject)
                    {
                        this._Value = value;
                        return;
                    }
                    PropertyInfo _property_info = this._RegistryObject.ObservableMetadata[this._Name];
                    if (_property_info.CanWrite && !this.Equals(value))
                    {
                        lock (_ValueLock)
                        {
                            // PropertyInfo.SetValue throws ArgumentException when the value's type
                            // cannot be assigned to the property.
                            _property_info.SetValue(this._RegistryObject.Data, value, null);
                            this._Value = value;
                            OnPropertyChanged();
                        }
                    }
                }
            }
            /// <summary>
            /// Reads synchronously, but writes are queued to ThreadManager, so the new value is not
            /// visible right after assignment.
            /// </summary>
            public Object AsyncValue
            {
                get { return this.Value; }
                set
                {
                    ThreadManager.Instance.AddAction(() =>
                        {
                            this.Value = value;
                        }
                    );
                }
            }
            /// <summary>
            /// Compares the cached value, not the argument's own state. A null cache equals only
            /// null. String arrays compare element by element, so {"a", null} equals {"a", null},
            /// and arrays of different lengths never match. Other values use their type's Equals,
            /// so a boxed int 1 does not equal a boxed long 1.
            /// </summary>
            public override bool Equals(object _value)
            {
                if (this._Value == null)
                    return this._Value == _value;
                    if (this._Value.GetType() == typeof(String[]))
                    {
                        string[] _value_array = this._Value as string[];
                        string[] _value_as_array = _value as string[];
                        if (_value_array == null)
                            return _value_as_array == null;
                        if (_value_as_array == null)
                            return false;

                        if (_value_array.Length == _value_as_array.Length)
                        {
                            for (int i = 0; i < _value_array.Length; i++)
                            {
                                if (_value_array[i] == null)
                                {
                                    if (_value_as_array[i] != null)
                                    {
                                        return false;
                                    }
                                }
                                else if (!_value_array[i].Equals(_value_as_array[i]))
                                {
                                    return false;
                                }
                            }
                        }
                        else
                            return false;
                        return true;
                    }
                return this._Value.Equals(_value);
            }
            /// <summary>
            /// Reads the live value from Data under ValueChangeLock and reports whether it differs
            /// from the cache. Requires a registry object.
            /// </summary>
            public bool IsValueChanged
            {
                get 
                {
                    lock (ValueChangeLock)
                    {
                        return !(this.Equals(_RegistryObject.GetObservableValue(this._Name)));
                    }
                }
            }

            private static PropertyChangedEventArgs _Args_IsValueChanged = new PropertyChangedEventArgs("IsValueChanged");
            private static PropertyChangedEventArgs _Args_Value = new PropertyChangedEventArgs("Value");
            public event PropertyChangedEventHandler PropertyChanged;
            public void OnPropertyChanged_IsValueChanging()
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, _Args_IsValueChanged);
            }
            /// <summary>
            /// Raises "Value", then pushes the cached value to each bound property, which may
            /// cascade through further bindings. Next it updates the Core object's IsBusy for
            /// certain attributes, and finally writes a LogRecord at the level found for FullName.
            /// </summary>
            public void OnPropertyChanged()
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, _Args_Value);
                if (BoundObservableProperties != null)
                {
                    foreach (ObservableProperty _observable_property in BoundObservableProperties)
                    {
                        _observable_property.Value = this._Value;
                    }
                }
                if (this._RegistryObject.Type == typeof(Device.Attribute))
                {
                    Device.Attribute _device_attribute = this._RegistryObject._Data as Device.Attribute;
                    // For Iconyx attributes, IsBusy follows InBeamsteering directly and
                    // IsBeamSteeringReady inverted. Any "Beamsteering Status" text that is not
                    // blank means busy.
                    if (_device_attribute.DeviceConfiguration.IsIconyx )
                    {
                        if (_device_attribute.Name == "InBeamsteering")
                            SystemRegistry.Instance["Core"][0].ObservableProperties["IsBusy"].Value = Convert.ToBoolean(this._Value);
                        if (_device_attribute.Name == "IsBeamSteeringReady")
                            SystemRegistry.Instance["Core"][0].ObservableProperties["IsBusy"].Value = !Convert.ToBoolean(this._Value);
                        if (_device_attribute.Name.Contains("Beamsteering Status"))
                            SystemRegistry.Instance["Core"][0].ObservableProperties["IsBusy"].Value = !string.IsNullOrWhiteSpace(this._Value.ToString());
                    }
                }
                // The same cached value is passed as both values of the ValueChange.
                new LogRecord(this._RegistryObject, new LogRecord.ValueChange(this.Name, this.FullName, this._Value, this._Value), SystemDictionaries.ObservablePropertyLogLevels.SystemDictionary[this.FullName]);
            }
        }
        // -------------------------- END Struct -------------------------- //
    }
}

/*
 * A registry object collection tagged with the element type it holds. It also keeps a list of that
 * type's public instance properties whose values are plain data: value types, string and string[].
 * The list is built by reflection in the constructor and looked up by property name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.Objects
{
    public class TypedRegistryObjectCollection
        : RegistryObjectCollection
    {
        private TypedObservableMetadata _ObservableMetadata;

        public Type CollectionType { get; set; }
        public TypedObservableMetadata ObservableMetadata
        {
            get
            {
                return _ObservableMetadata;
            }
        }
        public TypedRegistryObjectCollection(Type _type, object _key_tree = null)
            : base()
        {

            CollectionType = _type;
            _ObservableMetadata = new TypedObservableMetadata(_type);
        }



        public class TypedObservableMetadata : List<MemberInfo>
        {

            public TypedObservableMetadata(Type type)
            {

                PropertyInfo[] _properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                foreach (PropertyInfo _property in _properties)
                {
                    // For Zone, the properties Id, Name, DeviceConfigurationIndex and ViewIcons
                    // qualify, while RelatedObjects, a Registry and therefore a class, is left
                    // out.
                    if (_property.PropertyType.IsValueType || _property.PropertyType == typeof(string) || _property.PropertyType == typeof(string[]))
                    {
                        Add(_property);
                    }
                }
            }



            public PropertyInfo this[string name]
            {
                get
                {
                    // A linear scan that returns the first property with exactly this name; an
                    // unknown name throws rather than returning null.
                    foreach (PropertyInfo _memberinfo in this)
                    {
                        if (_memberinfo.Name == name)
                            return _memberinfo;
                    }

                    throw (new Exception("There is no such Observable Property with name " + name));

                }
                set
                {
                    for (int i = 0; i < Count; i++)
                    {
                        // The int index selects List's own indexer, so the match is replaced in
                        // place and list order is kept.
                        if (this[i].Name == name)
                        {
                            this[i] = value;
                            return;
                        }
                    }
                    throw (new Exception("There is no such Observable Property with name " + name));

                }
            }
        }

    }
}

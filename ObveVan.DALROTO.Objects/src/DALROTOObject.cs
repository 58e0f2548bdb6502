/*
 * Base for objects tied to a RegistryObject. Relating objects and looking up related ones all go
 * through that RegistryObject. While it is unset, RelatedObjects is null and RelateObject does
 * nothing; subclasses assign it in their constructors.
 */
using System;

namespace ObveVan.DALROTO.Objects
{
    public abstract class DALROTOObject:IDisposable
    {
        public RegistryObject RegistryObject { get; set; }
        public Registry RelatedObjects
        {
            get
            {
                if (RegistryObject != null)
                {
                    return RegistryObject.RelatedObjects;
                }
                return null;
            }
        }


        public virtual void RelateObject(RegistryObject _related_object)
        {
            if (RegistryObject != null)
                RegistryObject.RelateObject(_related_object);
        }
        public void RelateObject(DALROTOObject _related_object)
        {

            if (_related_object != null)
                RelateObject(_related_object.RegistryObject);
        }

        /// <summary>
        /// Returns null when no RegistryObject is set or no related object was recorded under that
        /// exact Type key; the index itself is not range-checked here.
        /// </summary>
        public RegistryObject GetRelatedObject(Type _type, int _index = 0)
        {
            if (RelatedObjects != null && RelatedObjects.ContainsKey(_type))
            {
                return RelatedObjects[_type][_index];
            }
            return null;
        }

        public RegistryObject GetRelatedObject(string _type_name, int _index = 0)
        {
            return RelatedObjects[_type_name][_index];
        }


        public virtual void Dispose()
        {
        }
    }
}

/*
 * A single shared registry, reached through Instance, that is given its object types when it is
 * constructed. Its Type indexer reads straight from the underlying dictionary. On write, it raises
 * a Reset on the collection just stored.
 */
using System;
using System.Collections.Generic;

namespace ObveVan.DALROTO.Objects
{
    public class SystemRegistry : Registry
    {

        /// <summary>
        /// Private, so the static _Instance is the only SystemRegistry; AddType runs once for each
        /// listed type when that instance is created.
        /// </summary>
        private SystemRegistry() : base()
        {
            #region Add Types

            AddType(typeof(Registry.Storage));

            AddType(typeof(Device));
            AddType(typeof(Device.Configuration));
            AddType(typeof(Device.Attribute));
            AddType(typeof(Device.Attribute.Converter));
            
            AddType(typeof(Group));

            AddType(typeof(NetworkAdapter));
            AddType(typeof(Zone));

            AddType(typeof(BeamSteeringManager));

            AddType(typeof(Device.FirmwareManager));
            AddType(typeof(Device.MessageManager));

            AddType(typeof(DSPManager));

            AddType(typeof(Protocol_Serial_Iconyx));
            AddType(typeof(Protocol_Serial_NonIconyx));
            AddType(typeof(FIRData));
            AddType(typeof(Array));
            AddType(typeof(Device.OutputChannel));
            AddType(typeof(Device.InputChannel));
            AddType(typeof(OutputStream));
            AddType(typeof(InputStream));

            #endregion

        }


        Registry Snapshot;


        //Instance of SystemRegistry, used for everything
        private static readonly SystemRegistry _Instance = new SystemRegistry();

        public static SystemRegistry Instance
        {
            get { return _Instance; }
        }

        public override TypedRegistryObjectCollection this[Type _type]
        {
            get
            {
                // The cast reaches Dictionary's own indexer, which throws KeyNotFoundException for
                // an unregistered type.
                return ((Dictionary<Type, TypedRegistryObjectCollection>)this)[_type];
            }
            set
            {
                base[_type] = value;
                // Read back through base after storing, so listeners on the stored collection see
                // a Reset even when the value replaced an older collection.
                base[_type].OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedAction.Reset);
            }
        }

        void CheckForChanges()
        {
            foreach (Type _type in Keys)
            {
                for (int i = 0; i < this[_type].Count; i++)
                {
                    this[_type][i].Equals(Snapshot[_type][i]);
                }
            }
        }
    }
}

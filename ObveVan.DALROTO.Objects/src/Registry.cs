/*
 * Keeps RegistryObjects grouped into one TypedRegistryObjectCollection per data type and links
 * them to project Storage files. Objects come in through AddObject or UpdateObject. These create
 * the type's collection through AddType under _Lock, then match an existing entry by Data equality
 * or by Id. Reading the Type indexer creates an empty collection and raises change notifications
 * through OnCollectionChanged, which needs Dispatcher_CollectionChanged set before it can run
 * them. SaveStorage has each configurable object build a storage object, relates those to a
 * Storage and can write it as XML or text. CheckStorage runs CheckStorageObject on the same
 * objects to set IsStorageChanged, and CreateStorage reads a saved network setup back through
 * Storage.LoadXML.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace ObveVan.DALROTO.Objects
{
    public class Registry : Dictionary<Type, TypedRegistryObjectCollection>, INotifyCollectionChanged
    {
        /// <summary>
        /// Runs each change notification; OnCollectionChanged waits until it is assigned, so it
        /// must be set before a change is raised while CollectionChanged has subscribers.
        /// </summary>
        public Action<Action> Dispatcher_CollectionChanged;

        /// <summary>
        /// Next value handed out by NewId; starts at 0 in a new registry.
        /// </summary>
        protected int _NewId;

        /// <summary>
        /// Writes nothing to disk unless _xml is true; otherwise it only relates the objects' new
        /// storage objects to _project. Without a project, a new Storage named "New Project" with a
        /// null Extension is used.
        /// </summary>
        public void SaveStorage(bool _xml = false, Storage _project = null, bool _is_network_setup = false)
        {
            if (_project == null) _project = new Storage();

            foreach (TypedRegistryObjectCollection _objects in this.Values)
            {
                foreach (RegistryObject _registry_object in _objects)
                {
                    // A data object that is not IConfigurable ends the inner loop, so the
                    // remaining entries of that typed collection are skipped too, not just this
                    // one.
                    if (!(_registry_object.Data is IConfigurable))
                        break;
                    if (_project.Extension == null)
                    {
                        _registry_object.SaveStorageObject(false);
                    }
                    else
                    {
                        // The flag tells each object whether its storage is for a text report
                        // (extension "txt", any case) rather than XML.
                        _registry_object.SaveStorageObject(_project.Extension.ToLower() == "txt");
                    }
                    // SaveToXML and SaveToTXT later write exactly the objects related here under
                    // the StorageObject type.
                    _project.RelateObject(_registry_object.LatestStorageObject);
                }
            }

            if (_xml)
            {
                if (_is_network_setup)
                {
                    // The network setup always goes to NetworkSetup.xml in the current directory,
                    // the file CreateStorage looks for, whatever the project's own name and path.
                    _project.SaveToXML("NetworkSetup" + ".xml");
                    return;
                }

                // A project without an extension is saved as XML, as above.
                if (_project.Extension != null && _project.Extension.ToLower() == "txt")
                {
                    // For Path "C:\p\", Name "Report" and Extension "TXT" this writes
                    // C:\p\Report.TXT.
                    _project.SaveToTXT(_project.Path + _project.Name + "." + _project.Extension);
                    return;
                }

                _project.SaveToXML(_project.Path + _project.Name + "." + _project.Extension);
            }
        }

        /// <summary>
        /// Loads only if NetworkSetup.xml exists in the current directory; the Storage built by
        /// LoadXML is neither returned nor kept here.
        /// </summary>
        public void CreateStorage()
        {
            if (System.IO.File.Exists("NetworkSetup" + ".xml"))
            {
                Storage.LoadXML("NetworkSetup" + ".xml");
            }
        }

        /// <summary>
        /// Only ever sets IsStorageChanged to true and never clears it, so the caller resets it
        /// before a fresh check.
        /// </summary>
        public void CheckStorage(Storage _project)
        {
            foreach (TypedRegistryObjectCollection _objects in this.Values)
            {
                foreach (RegistryObject _registry_object in _objects)
                {
                    if (!(_registry_object.Data is IConfigurable))
                        break;
                    // A true result marks the project changed and ends the scan of this collection
                    // only; the other collections are still checked.
                    if (_registry_object.CheckStorageObject(null))
                    {
                        _project.IsStorageChanged = true;
                        break;
                    }
                }
            }

            // The project also counts as changed when a related storage object has no related
            // objects, or its first related group is empty; the first such object ends the method.
            foreach (RegistryObject _registry_object in _project.RelatedObjects[typeof(RegistryObject.StorageObject)])
            {
                if (_registry_object.RelatedObjects.Count == 0)
                {
                    _project.IsStorageChanged = true;
                    return;
                }
                else
                {
                    if (_registry_object.RelatedObjects[0].Count == 0)
                    {
                        _project.IsStorageChanged = true;
                        return;
                    }
                }
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// With no subscribers it returns at once. Otherwise it blocks, polling every 10 ms, until
        /// a dispatcher is assigned, then hands it a callback that raises the event with this
        /// registry as sender. EnsureTypedCollection calls it inside lock(this), so that lock is
        /// held during the wait.
        /// </summary>
        public void OnCollectionChanged(NotifyCollectionChangedAction _action = NotifyCollectionChangedAction.Reset, Object _object = null)
        {
            if (CollectionChanged != null)
            {
                while (Dispatcher_CollectionChanged == null) Thread.Sleep(10);

                Dispatcher_CollectionChanged(() =>
                {
                    CollectionChanged(this, new NotifyCollectionChangedEventArgs(_action, _object));
                });
            }
        }

        /// <summary>
        /// Returns the current value, then increments it under _Lock, so concurrent callers never
        /// get the same number: a new registry yields 0, then 1, then 2.
        /// </summary>
        public int NewId { get { lock (_Lock) { return _NewId++; } } }

        public void AddType(Type type)
        {
            // AddType and EnsureTypedCollection lock the registry itself, and AddObject and the
            // UpdateObject methods add a type through AddType, inside their own _Lock, so only one
            // of them changes the dictionary at a time.
            lock (this)
            {
                // Unlike EnsureTypedCollection, adding here raises no change notification; a type
                // already present keeps its collection.
                if (!this.ContainsKey(type))
                    this.Add(type, new TypedRegistryObjectCollection(type, null));
            }
        }

        /// <summary>
        /// The result holds the same collection instances, so objects added to or removed from them
        /// show up in both registries. Its own NewId counter starts again at 0, and its dispatcher
        /// is unset.
        /// </summary>
        public Registry GetSubRegistryOf(Type type)
        {
            var _sub_registry = new Registry();

            lock (this)
            {
                foreach (KeyValuePair<Type, TypedRegistryObjectCollection> _collection in this)
                {
                    // GetInterface matches by simple name, so a key type implementing any
                    // interface named type.Name, from any namespace, is included; IsSubclassOf
                    // covers base classes but not interfaces.
                    if (_collection.Key == type || _collection.Key.IsSubclassOf(type) || _collection.Key.GetInterface(type.Name) != null)
                        _sub_registry.Add(_collection.Key, _collection.Value);
                }
            }

            return _sub_registry;
        }

        /// <summary>
        /// The Type indexer's getter calls this, so merely reading this[type] for a new type
        /// creates and announces an empty collection.
        /// </summary>
        public void EnsureTypedCollection(Type _type)
        {
            lock (this)
            {
                if (Keys.Contains(_type)) return;
                var _collection = new TypedRegistryObjectCollection(_type, null);
                this.Add(_type, _collection);
                // The registry raises Add with the new collection, then the collection raises its
                // own Reset; base[_type] reads the dictionary directly instead of going back
                // through the indexer.
                OnCollectionChanged(NotifyCollectionChangedAction.Add, _collection);
                base[_type].OnCollectionChanged(NotifyCollectionChangedAction.Reset, null, -1, null);
            }
        }

        public new virtual TypedRegistryObjectCollection this[Type _type]
        {
            get
            {
                EnsureTypedCollection(_type);
                return base[_type];
            }
            set
            {
                // Skips EnsureTypedCollection and the registry-level Add event; only the new
                // collection raises Reset, so a null value throws NullReferenceException on the
                // next line.
                base[_type] = value;
                base[_type].OnCollectionChanged(NotifyCollectionChangedAction.Reset, null, -1, null);
            }
        }

        public TypedRegistryObjectCollection this[string _type_name]
        {
            get
            {
                // The search holds the lock, so a type added on another thread cannot change the
                // dictionary mid-search. The match is by substring, so "Port" matches any type
                // whose full name contains it, and dictionary order decides among several matches.
                lock (this)
                {
                    foreach (KeyValuePair<Type, TypedRegistryObjectCollection> _collection in this) if (_collection.Key.FullName.Contains(_type_name)) return _collection.Value;
                }

                // If nothing matches and this is not the system registry, the name is looked up
                // there. A hit returns this registry's collection for that CollectionType, which
                // the Type indexer creates empty if needed.
                if (this != SystemRegistry.Instance && SystemRegistry.Instance[_type_name] != null) return this[SystemRegistry.Instance[_type_name].CollectionType];

                return null;
            }
        }

        public TypedRegistryObjectCollection this[int _index]
        {
            get
            {
                // Position follows the dictionary's enumeration order, read without the lock. An
                // index of Count or more gives null, and a negative one makes ElementAt throw
                // ArgumentOutOfRangeException.
                if (_index < this.Count)
                    return this.ElementAt(_index).Value;
                return null;
            }
        }

        /// <summary>
        /// Guards NewId and the add and update methods. Those take lock(this) inside AddType and on
        /// each this[_type] read, always after _Lock.
        /// </summary>
        object _Lock = new object();

        public void AddObject(RegistryObject registry_object)
        {
            Type _type = registry_object.Data.GetType();
            lock (_Lock)
            {
                AddType(_type);

                for (var _index = 0; _index < this[_type].Count; _index++)
                {
                    // An existing entry whose Data equals the new Data takes the new Data;
                    // otherwise the object is wrapped in a new RegistryObject.
                    if (this[_type][_index].Data.Equals(registry_object.Data))
                    {
                        this[_type][_index].Data = registry_object.Data;
                        return;
                    }
                }

                // The cast to object binds the call to the RegistryObject constructor overload
                // taking object.
                this[_type].Add(new RegistryObject((object)registry_object));
            }
        }

        public void RemoveObject(RegistryObject registry_object)
        {
            // Takes no lock; for a type with no collection yet, the indexer first creates an empty
            // one and removes from that.
            this[registry_object.Data.GetType()].RemoveObject(registry_object);
        }

        /// <summary>
        /// A null object is ignored. With search_by_id true, the first entry with the same Id gets
        /// the new Data, and the passed object itself is not stored. With no Id match, or
        /// search_by_id false, the passed object is appended as it is, not wrapped as in AddObject.
        /// </summary>
        public void UpdateObject(RegistryObject registry_object, bool search_by_id = true)
        {
            if (registry_object != null)
            {
                Type _type = registry_object.Data.GetType();
                lock (_Lock)
                {
                    AddType(_type);

                    for (var _index = 0; _index < this[_type].Count; _index++)
                    {
                        if (search_by_id && this[_type][_index].Id.Equals(registry_object.Id))
                        {
                            this[_type][_index].Data = registry_object.Data;
                            return;
                        }
                    }

                    this[_type].Add(registry_object);
                }
            }
        }

        public void UpdateObject(object id, object data, bool search_by_id = true)
        {
            // Null data throws NullReferenceException here, through GetType.
            Type _type = data.GetType();
            lock (_Lock)
            {
                AddType(_type);

                RegistryObject _updated = null;
                for (var _index = 0; _index < this[_type].Count; _index++)
                {
                    // Searching by Id, the first matching entry is reused and gets the new Data
                    // below. Searching by Data, an equal entry means the value is already present,
                    // so the method returns without reassigning it.
                    if (search_by_id)
                    {
                        if (!this[_type][_index].Id.Equals(id))
                            continue;
                        _updated = this[_type][_index];
                        break;
                    }
                    else
                    {
                        if (this[_type][_index].Data.Equals(data))
                        {
                            _updated = this[_type][_index];
                            return;
                        }
                    }
                }
                // With no match, a fresh RegistryObject is appended and then given the data; the
                // id argument is not applied to it.
                if (_updated == null)
                {
                    _updated = new RegistryObject();
                    this[_type].Add(_updated);
                }
                _updated.Data = data;
            }
        }

        #region Project

        public class Storage : DALROTOObject
        {
            public string Name { get; set; }
            public string CreationTime { get; set; }

            public string Path { get; set; }
            public string Extension { get; set; }
            public bool IsStorageChanged { get; set; }

            public string FileName
            {
                get { return Path + Name + "." + Extension; }
                // Splits only on backslashes, and only the last dot separates the extension:
                // "C:\proj\net.setup.xml" gives Name "net.setup", Extension "xml" and Path
                // "C:\proj\". A name without a dot leaves Extension unchanged. "a/b.xml" gives
                // Name "a/b" and an empty Path.
                set
                {
                    string[] _separate = value.Split('\\');
                    string _name = _separate[_separate.Length - 1];
                    string[] _separate_extension = _name.Split('.');
                    if (_separate_extension.Length == 1)
                    {
                        Name = _name;
                    }
                    else
                    {
                        Name = _name.Substring(0, _name.Length - _separate_extension[_separate_extension.Length - 1].Length - 1);
                        Extension = _separate_extension[_separate_extension.Length - 1];
                    }

                    Path = value.Substring(0, value.Length - _name.Length);
                }
            }

            public Storage() : this("New Project") { }
            /// <summary>
            /// The default creation time is the current local time, formatted with the current
            /// culture.
            /// </summary>
            public Storage(string _name) : this(_name, DateTime.Now.ToString())
            { }

            public Storage(string _name, string _creation_time)
            {
                Name = _name;
                CreationTime = _creation_time;
                // Only the exact name "NetworkSetup" ties the storage to the system registry;
                // every other project goes to the log registry.
                if (_name == "NetworkSetup")
                {
                    RegistryObject = new RegistryObject(this, nameof(Name), SystemRegistry.Instance, nameof(CreationTime));
                }
                else
                {
                    RegistryObject = new RegistryObject(this, nameof(Name), LogRegistry.Instance, nameof(CreationTime));
                }
            }

            public void SaveToXML(string _file_name)
            {
                // Creates or overwrites a UTF-16 file. The explicit "\r\n" writes are the only
                // line breaks, since the writer adds no indentation by default.
                using (var _file = new XmlTextWriter(_file_name, Encoding.Unicode))
                {
                    _file.WriteStartDocument();
                    _file.WriteWhitespace("\r\n");
                    _file.WriteStartElement("Project");
                    _file.WriteAttributeString("Name", Name);
                    _file.WriteAttributeString("CreationTime", CreationTime);
                    _file.WriteWhitespace("\r\n");

                    // Each related storage object writes its own element inside Project; LoadXML
                    // reads them back in file order.
                    foreach (RegistryObject _store_object in RelatedObjects[typeof(RegistryObject.StorageObject)])
                    {
                        (_store_object.Data as RegistryObject.StorageObject).SaveToXML(_file);
                    }

                    _file.WriteEndElement();
                    _file.WriteWhitespace("\r\n");
                    _file.WriteEndDocument();
                }
            }

            /// <summary>
            /// Reads only the Project element's Name and CreationTime; the contents are not loaded,
            /// and the built Storage is not returned.
            /// </summary>
            public static void Create(string _file_name)
            {
                using (var _file = new XmlTextReader(_file_name))
                {
                    // A null XmlResolver stops the reader from fetching external resources.
                    // Skipping whitespace keeps the newlines written by SaveToXML out of the node
                    // stream.
                    _file.XmlResolver = null;
                    _file.WhitespaceHandling = WhitespaceHandling.None;
                    _file.ReadToFollowing("Project");
                    _file.MoveToAttribute("Name");
                    string _name = _file.Value;
                    _file.MoveToAttribute("CreationTime");
                    string _creation_time = _file.Value;
                    Storage _project = new Storage(_name, _creation_time);
                    _project.FileName = _file_name;
                }
            }

            public static void LoadXML(string _file_name)
            {
                using (var _file = new XmlTextReader(_file_name))
                {
                    _file.XmlResolver = null;
                    _file.WhitespaceHandling = WhitespaceHandling.None;
                    _file.ReadToFollowing("Project");
                    _file.MoveToAttribute("Name");
                    string _name = _file.Value;
                    _file.MoveToAttribute("CreationTime");
                    string _creation_time = _file.Value;
                    Storage _project = new Storage(_name, _creation_time);
                    _project.FileName = _file_name;

                    // The reader sits on an attribute; ReadStartElement moves back to the Project
                    // element and steps to its first child. Each child's element name picks the
                    // storage object type to create. Its LoadXML must leave the reader on the next
                    // sibling or on the closing Project tag, or the loop never ends.
                    _file.ReadStartElement();
                    while (_file.Name != "Project")
                    {
                        var _store_object = RegistryObject.StorageObject.Create(_file.Name);
                        _store_object.LoadXML(_file);
                        _project.RelateObject(_store_object.RegistryObject);
                    }
                };
            }

            public void SaveToTXT(string _file_name)
            {
                // Overwrites any existing file in UTF-16, writing a fixed header and then each
                // related storage object's own text.
                using (var _file = new StreamWriter(_file_name, false, Encoding.Unicode))
                {
                    _file.WriteLine("DALROTO II System Report");
                    _file.WriteLine("Project: " + Name);
                    _file.WriteLine("Created at: " + CreationTime);
                    _file.WriteLine("");
                    foreach (RegistryObject _store_object in RelatedObjects[typeof(RegistryObject.StorageObject)])
                    {
                        (_store_object.Data as RegistryObject.StorageObject).SaveToTXT(_file);
                    }
                }
            }
        }
        #endregion
    }
}

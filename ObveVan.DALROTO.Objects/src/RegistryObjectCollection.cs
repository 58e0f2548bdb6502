/*
 * Keeps RegistryObject items in insertion order, looked up by each item's Id, and raises
 * collection and Count change notifications. The key indexer setter and RemoveObject lock on the
 * collection while changing it, while InsertObject and AddObject do not. Every notification goes
 * through OnCollectionChanged, which hands it to the Dispatcher_CollectionChanged delegate, so
 * that delegate must be assigned once listeners exist. NewIndex hands out increasing numbers that
 * restart at zero whenever the list is empty. SetObjectIndices saves list positions into device
 * configuration data, and SortByObjectIndices later restores the order from them and reports a
 * single Reset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Threading;

//! The ObveVan.DALROTO.Objects namespace includes the necessary classes to define 
//  a domain model for DALROTO, which represents the entire model of a machine with 
//  its devices, positions, workpieces and processes.
namespace ObveVan.DALROTO.Objects
{
    //! This collection class stores RegistryObject objects in a dynamic list.
    public class RegistryObjectCollection 
        : KeyedCollection<object, RegistryObject>, INotifyPropertyChanged, INotifyCollectionChanged
    {
        /// <summary>
        /// Counter behind NewIndex; it is read and advanced only under lock(this).
        /// </summary>
        private int _NewIndex;

        //! Constructor of RegistryObjectCollection 
        public RegistryObjectCollection() 
        { 
        }

        //! Get the next new index of an object in the list (read-only).
        public int NewIndex {
            get {
                lock(this) { 
                    //! Reset the _NewIndex value to zero when the list is empty.
                    if(Count == 0)
                        _NewIndex = 0;
                    // Post-increment returns the current value and then advances it. With the
                    // counter at 5, a read returns 5 and leaves 6. While the list is empty, every
                    // read returns 0.
                    return _NewIndex++;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Receives each notification wrapped in an Action and decides where and when to run it.
        /// </summary>
        public Action<Action> Dispatcher_CollectionChanged { get; set; }

        public void OnCollectionChanged(NotifyCollectionChangedAction _changed_action = NotifyCollectionChangedAction.Reset
            , object _object = null, int _index = -1, object _old_object = null) 
        {
            if (CollectionChanged != null) {
                // If listeners are attached but no dispatcher is set, the calling thread polls
                // every 10 ms and stays blocked until one is assigned.
                while (Dispatcher_CollectionChanged == null) {
                    Thread.Sleep(10);
                }
                Dispatcher_CollectionChanged(new Action(
                    () => {
                        // A Replace keeps Count unchanged, so it sends the new and old item
                        // without a Count property notification.
                        if (_changed_action == NotifyCollectionChangedAction.Replace) {
                            CollectionChanged(this, new NotifyCollectionChangedEventArgs(
                                _changed_action, _object, _old_object, _index));
                            return;
                        }
                        if (PropertyChanged != null) {
                            PropertyChanged(this, new PropertyChangedEventArgs("Count"));
                        }
                        if (_changed_action == NotifyCollectionChangedAction.Reset) {
                            CollectionChanged(this, new NotifyCollectionChangedEventArgs(_changed_action));
                            return;
                        }
                        // Add and Remove events are raised while holding a lock on the affected
                        // item.
                        lock (_object) {
                            CollectionChanged(this, new NotifyCollectionChangedEventArgs(
                                _changed_action, _object, _index));
                        }
                    }));
            }
        }

        public RegistryObject this[object _key] {
            get { 
                if(Contains(_key))
                    return base[_key];
                return null;
            }
            // Adding stores the item under its own Id (see GetKeyForItem), not under _key.
            // Replacing an existing entry raises no event.
            set { 
                bool added = false;
                int position = -1;                
                lock (this) { 
                    if (Contains(_key))
                        SetItem(IndexOf(base[_key]), value);
                    else { 
                        Add(value);
                        added = true;
                        // Add appends, so the new item sits at the last position.
                        position = Count - 1;
                    }
                    if(added)
                        OnCollectionChanged(NotifyCollectionChangedAction.Add, value, position);
                }
            }
        }

        public RegistryObject this[int _index] {
            get {
                // An index at or past Count yields null instead of throwing.
                if(_index < Count)
                    return Items[_index];
                return null;
            }
            set {                
                // A write past the end is ignored and raises no event.
                if(_index < Count) {
                    RegistryObject previous = this[_index];
                    lock (this) { 
                        SetItem(_index, value);
                    }
                    // Filling a null slot is reported as Add, and overwriting an item is reported
                    // as Replace with the previous item.
                    if(previous == null)
                        OnCollectionChanged(NotifyCollectionChangedAction.Add, value, _index);
                    else
                        OnCollectionChanged(NotifyCollectionChangedAction.Replace, value, _index, previous);
                }
            }
        }

        /// <summary>
        /// The key of every stored item is its Id, so the key indexer, Contains and RemoveObject
        /// all match by Id.
        /// </summary>
        protected override object GetKeyForItem(RegistryObject item) {
            if (item == null) {
                return null;
            }
            return item.Id;
        }

        //! This function removes an object in the list.
		public void RemoveObject(RegistryObject _registry_object) { 
            bool removed = false;
            int index = -1;
            lock (this) {
                if (Contains(_registry_object.Id)) {
                    // The position is found by item equality after the Id check.
                    index = IndexOf(_registry_object);
                    RemoveItem(index);
                    removed = true;
                }
                if(removed)
                    OnCollectionChanged(NotifyCollectionChangedAction.Remove, _registry_object, index);
            }
        }

        //! This function inserts a new registry object at a certain index.
        public void InsertObject(int _index, RegistryObject _registry_object) {
            // KeyedCollection rejects a duplicate key by throwing, in which case no event is
            // raised.
            InsertItem(_index, _registry_object);
            OnCollectionChanged(NotifyCollectionChangedAction.Add, _registry_object, _index);
        }

        //! This function adds a new registry object at the end of the list.
        public void AddObject(RegistryObject _registry_object) {
            InsertObject(Count, _registry_object);
        }

        //! This function sets each object unique index in the list.
        public void SetObjectIndices() {
            for (int i=0; i<Count; i++) { 
                // The item at position 2 gets GroupPosition 2. SortByObjectIndices later uses
                // these values to rebuild the order.
                if (Items[i] != null && Items[i].Data is Device.Configuration)
                    (Items[i].Data as Device.Configuration).GroupPosition = i;
            }
        }

        //! This function sorts the list by the unique index of each object.
        public void SortByObjectIndices() {
            // Sorting happens only when every item carries a Device.Configuration. An empty list
            // also counts, so it still raises a Reset.
            bool isDeviceList = true;
            for (int i = 0; i < Count; i++) {
                if (!(Items[i].Data is Device.Configuration))
                    isDeviceList = false;
            }
            if (isDeviceList) { 
                for (bool change=false; !change; ) {
                    change = true;
                    // Swaps adjacent items that are out of order by working on Items directly,
                    // which raises no per-item events. After a swap, i-- rechecks the same
                    // position. For example, 3,1,2 becomes 1,3,2 and then 1,2,3.
                    for (int i = 0; i < Items.Count-1; i++) {
                        if ((Items[i].Data as Device.Configuration).GroupPosition
                            > (Items[i+1].Data as Device.Configuration).GroupPosition) { 
                            RegistryObject movedObject = Items[i];
                            this.Items.RemoveAt(i);
                            Items.Insert(i+1, movedObject);
                            i--;
                        }
                    }
                    bool done = true;
                    // A checking pass decides whether another sorting pass is needed.
                    for (int i = 0; i < Items.Count-1; i++) { 
                        if ((Items[i].Data as Device.Configuration).GroupPosition 
                            > (Items[i+1].Data as Device.Configuration).GroupPosition)
                            done = false;
                    }
                    change = done;
                }
                // Listeners learn of the reordering only through this one Reset.
                OnCollectionChanged();
            }
        }
    }
}

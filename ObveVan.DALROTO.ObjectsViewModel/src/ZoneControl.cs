/*
 * A collection control that shows the devices related to the zone at position ZoneIndex in the
 * system registry. It rebuilds the collection whenever ZoneIndex is set.
 */
using System;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.ObjectsViewModel
{
    public class ZoneControl : RegistryObjectCollectionControl
    {
        public ZoneControl() { }
        #region ZoneIndex
        private int _ZoneIndex;
        /// <summary>
        /// FrameworkElement.OnInitialized raises the Initialized event, and the base constructor
        /// hooked that event to the override below, so each assignment re-resolves the zone's
        /// devices.
        /// </summary>
        public int ZoneIndex { get { return _ZoneIndex; } set { _ZoneIndex = value; this.OnInitialized(null); } }
        #endregion ZoneIndex
        protected override void OnInitialized(object sender, EventArgs e)
        {
            // The Zone collection is indexed by integer position. A null entry leaves the current
            // collection untouched.
            RegistryObject zone_ro = ((RegistryObjectCollection)SystemRegistry.Instance[typeof(Zone)])[_ZoneIndex];
            if (zone_ro == null) return;
            _RegistryObjects = zone_ro.RelatedObjects[typeof(Device)];
            // Assigned unconditionally, so any dispatcher action already on the collection is
            // replaced.
            _RegistryObjects.Dispatcher_CollectionChanged = this._DispatcherAction;
        }
    }
}

/*
 * A collection control that picks its items by group name instead of through the DataContext. On
 * initialization it looks up the Group named GroupName in the system registry and creates one if
 * the lookup returns null. It then shows that group's related Device.Configuration or Device
 * objects and hooks the base dispatcher action into the collection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using ObveVan.DALROTO.Objects;

namespace ObveVan.DALROTO.ObjectsViewModel
{
    public class GroupControl :RegistryObjectCollectionControl
    {
        #region Constructors
        public GroupControl() { }
        #endregion Constructors

        #region Properties
        #region GroupName
        public string GroupName { get; set; }
        #endregion GroupName
        #endregion Properties
        #region Methods
        protected override void OnInitialized(object sender, EventArgs e)
        {
            // The registry's Group collection is indexed by the group's name.
            RegistryObject group_ro = (Objects.SystemRegistry.Instance[typeof(Group)] as RegistryObjectCollection)[this.GroupName];
            if (group_ro == null)
            {
                group_ro = new Group(GroupName, false).RegistryObject;
            }
            // Names that start with "Active Device", and the exact name "Mismatched
            // Configurations", list configurations. Any other name lists devices.
            if(GroupName.StartsWith("Active Device"))
                _RegistryObjects = group_ro.RelatedObjects[typeof(Device.Configuration)];
            else if(GroupName == "Mismatched Configurations")
            {
                _RegistryObjects = group_ro.RelatedObjects[typeof(Device.Configuration)];
            }
            else
                _RegistryObjects = group_ro.RelatedObjects[typeof(Device)];
            this.ItemsSource = _RegistryObjects;
            _DefaultView = (ListCollectionView)CollectionViewSource.GetDefaultView(this.ItemsSource);
            // A dispatcher action that is already on a shared collection is kept, so only the
            // first control to reach it installs its own.
            if (this.ItemsSource.Dispatcher_CollectionChanged == null)
            {
                this.ItemsSource.Dispatcher_CollectionChanged = this._DispatcherAction;
            }

        }
        #endregion Methods
    }
}

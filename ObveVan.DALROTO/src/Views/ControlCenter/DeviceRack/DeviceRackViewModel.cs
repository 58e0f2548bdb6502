/*
 * Keeps the observable list of device view models shown in one rack and applies single and bulk
 * edits to it. Devices are added by resolving view models from the container and are found again
 * by matching Device.Name. Bulk setters write one flag value to every device model. The group
 * methods locate a group's view model in the list by reference or name, then add or remove members
 * inside that group's own Devices collection. Every change goes through an ObservableCollection,
 * so bound views receive change notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using Unity;
using Unity.Injection;
using ObveVan.DALROTO.Framework.Wpf;


using ObveVan.DALROTO.Objects;
using static ObveVan.DALROTO.Objects.Device;

using System.Xml.Serialization;
using ObveVan.DALROTO.Views.Devices;
using ObveVan.DALROTO.Views.ControlCenter.Model;


namespace ObveVan.DALROTO.Views.ControlCenter.DeviceRack
{
    public class DeviceRackViewModel : ViewController, IDeviceRackViewModel
    {
        public DeviceRackViewModel(IUnityContainer container) : base(container)
        {
            // Created before anything else so that bindings have a collection even before any
            // device is added.
            this.Devices = new ObservableCollection<Devices.DeviceViewModel>();

            IUnityContainer childContainer = container.CreateChildContainer();  
            childContainer.
                RegisterType<IDeviceViewModel, DeviceViewModel>(new InjectionConstructor(typeof(IUnityContainer)));
            childContainer.RegisterType<IDeviceGroupViewModel, DeviceGroupViewModel>(new InjectionConstructor(typeof(IUnityContainer)));
        }

        #region "Properties"
        public ObservableCollection<Devices.DeviceViewModel> Devices { get; set; }
        #endregion "Properties"

        #region "ViewController Overrides"

        public override void OnLoaded()
        {
            base.OnLoaded();
        }
        public override void OnUnloaded()
        {
            base.OnUnloaded();
        }
        public override void OnActivated()
        {
            base.OnActivated();
        }

        public override void OnDeactivated()
        {
            base.OnDeactivated();
        }


        #endregion "ViewController Overrides"

        #region "IDeviceRackViewModel methods"
        public void AddDevice(DeviceModel deviceModel)
        {
            DeviceViewModel deviceViewModel;
            // The group check comes first because a DeviceGroupModel also arrives typed as a
            // DeviceModel. Resolving through Container lets it build the view model's constructor
            // dependencies. Duplicates are not rejected, so adding the same name twice shows it
            // twice.
            if (deviceModel is DeviceGroupModel)
            {
                deviceViewModel = Container.Resolve<DeviceGroupViewModel>();
                (deviceViewModel as DeviceGroupViewModel).DeviceGroup = deviceModel as DeviceGroupModel;
            }
            else
            {
                deviceViewModel = Container.Resolve<DeviceViewModel>();
                deviceViewModel.Device = deviceModel;
            }
            this.Devices.Add(deviceViewModel);
        } // fun: AddDevice

        public void RemoveDevice(DeviceModel deviceModel)
        {
            // Matches by Name, not by reference. Only the first match is removed, so with
            // duplicate names one call removes one entry; a name with no match changes nothing.
            DeviceViewModel deviceViewModel = this.Devices.
                                                Where(d => d.Device.Name == deviceModel.Name).
                                                FirstOrDefault<Devices.DeviceViewModel>();
            if (deviceViewModel != null)
            {
                this.Devices.Remove(deviceViewModel);
            }

        } // fun: RemoveDevice

        /// <summary>
        /// Expand all devices
        /// </summary>
        public void ExpandAll()
        {
            foreach(DeviceViewModel deviceViewModel in this.Devices)
            {
                // Sets the flag on each device model rather than on the view model, so anything
                // bound to the model's IsExpanded follows.
                deviceViewModel.Device.IsExpanded = true;                
            }
        }
        
        /// <summary>
        /// Collapse all items
        /// </summary>
        public void CollapseAll()
        {
            foreach (DeviceViewModel deviceViewModel in this.Devices)
            {
                deviceViewModel.Device.IsExpanded = false;
            }
        }

        public void TogglePowerDevices(bool powerOn)
        {
            // Writes the same value to every device; powerOn false turns all of them off rather
            // than flipping each device's current state.
            foreach (DeviceViewModel deviceViewModel in this.Devices)
            {
                deviceViewModel.Device.IsPoweredOn = powerOn;
            }
        } // fun: TogglePowerDevices

        public void ToggleMuteDevices(bool mute)
        {
            foreach (DeviceViewModel deviceViewModel in this.Devices)
            {
                deviceViewModel.Device.IsMuted = mute;
            }
        } // fun: ToggleMuteDevices

        public void ToggleWinkDevices(bool wink)
        {
            foreach (DeviceViewModel deviceViewModel in this.Devices)
            {
                deviceViewModel.Device.IsWinking = wink;
            }      
        } // fun: ToggleWinkDevices

        public void ClearAll()
        {
            this.Devices.Clear();
        }

        #region "OLD - deprecate"
        public bool ContainsDevice(DeviceModel deviceModel)
        {
            // True only when exactly one entry has the name; both zero matches and duplicate
            // matches give false.
            return this.Devices.Count(d => d.Device.Name == deviceModel.Name) == 1;
        }
        #endregion "OLD - deprecate"


        public void InsertDevice(DeviceModel deviceModel, int index)
        {
            // Builds the view model directly instead of resolving it from the container, and
            // always as a plain DeviceViewModel, even for a group model. The index must be between
            // 0 and Count, or Insert throws ArgumentOutOfRangeException.
            this.Devices.Insert(index, new DeviceViewModel(Container) { Device = deviceModel });
        } // fun: InsertDevice
        #endregion "IDeviceRackViewModel methods"

        #region "Groups"
        public void EnsureDeviceExistsInGroup(DeviceGroupModel deviceGroupModel, DeviceModel deviceModel)
        {
            DeviceGroupViewModel deviceGroupViewModel = null;

            // The first entry that matches the group by reference or by name wins. If that entry
            // is not a DeviceGroupViewModel, the 'as' cast gives null and nothing is added.
            foreach (DeviceViewModel device in this.Devices)
            {
                if (device.Device == deviceGroupModel || device.Device.Name == deviceGroupModel.Name)
                {
                    deviceGroupViewModel = device as DeviceGroupViewModel;
                    break;
                }
            }
            if (deviceGroupViewModel != null)
            {
                // Adds the member only when no member already has the same name, so repeated calls
                // leave a single entry.
                if(deviceGroupViewModel.DeviceGroup.Devices.Count(d => d.Device.Name == deviceModel.Name) == 0)
                {
                    deviceGroupViewModel.DeviceGroup.Devices.Add(new DeviceViewModel(Container) { Device = deviceModel });
                }
            }
        } // fun: EnsureDeviceExistsInGroup

        public void RemoveDeviceFromGroup(DeviceGroupModel deviceGroupModel, DeviceViewModel deviceViewModel)
        {
            DeviceGroupViewModel deviceGroupViewModel = null;

            foreach (DeviceViewModel device in this.Devices)
            {
                if (device.Device == deviceGroupModel || device.Device.Name == deviceGroupModel.Name)
                {
                    deviceGroupViewModel = device as DeviceGroupViewModel;
                    break;
                }
            }
            if (deviceGroupViewModel != null)
            {
                // Members are compared by device name, and only the first match is removed.
                DeviceViewModel deviceVM = deviceGroupViewModel.DeviceGroup.Devices.
                                        Where(d => d.Device.Name == deviceViewModel.Device.Name).
                                        FirstOrDefault<DeviceViewModel>();
                if (deviceVM != null)
                {
                    deviceGroupViewModel.DeviceGroup.Devices.Remove(deviceVM);
                }
            }
        }
        #endregion "Groups"
    }

}

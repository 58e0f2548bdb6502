using Unity;

namespace ObveVan.DALROTO.Views.Devices
{
    /// <summary>
    /// A device group in a rack. The group model is also its Device, so the rack's name lookups
    /// and expand, power, mute and wink switches reach groups as they reach devices.
    /// </summary>
    public class DeviceGroupViewModel : DeviceViewModel, IDeviceGroupViewModel
    {
        public DeviceGroupViewModel(IUnityContainer container)
            : base(container)
        {
        }

        public ControlCenter.Model.DeviceGroupModel DeviceGroup
        {
            get { return Device as ControlCenter.Model.DeviceGroupModel; }
            set { Device = value; }
        }
    }
}

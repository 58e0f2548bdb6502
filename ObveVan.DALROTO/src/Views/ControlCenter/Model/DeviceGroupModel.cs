using System.Collections.ObjectModel;
using ObveVan.DALROTO.Views.Devices;

namespace ObveVan.DALROTO.Views.ControlCenter.Model
{
    /// <summary>
    /// A domain device group in a rack: a device model named after the group, holding the view
    /// models of its member devices.
    /// </summary>
    public class DeviceGroupModel : DeviceModel
    {
        public DeviceGroupModel(DomainModel.DeviceGroup deviceGroup)
            : base(new DomainModel.Device { Name = deviceGroup.Name })
        {
            Devices = new ObservableCollection<DeviceViewModel>();
        }

        public ObservableCollection<DeviceViewModel> Devices { get; private set; }
    }
}

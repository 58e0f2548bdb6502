using Unity;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Views.ControlCenter.Model;

namespace ObveVan.DALROTO.Views.Devices
{
    /// <summary>
    /// Base of the device panels of a rack: it holds the device model it shows and the device
    /// view model it is a panel of (ParentDevice, null for a device of its own), and hands the
    /// device back to the domain model.
    /// </summary>
    public class DeviceViewModel : ViewController, IDeviceViewModel
    {
        public DeviceViewModel(IUnityContainer container)
            : base(container)
        {
        }

        private DeviceModel _device;
        public DeviceModel Device
        {
            get { return _device; }
            set
            {
                if (_device != value)
                {
                    _device = value;
                    OnPropertyChanged("Device");
                }
            }
        }

        public DeviceViewModel ParentDevice { get; set; }

        /// <summary>
        /// The domain device this view model was made from; panels with settings of their own
        /// build a new one.
        /// </summary>
        public virtual DomainModel.Device ToDomainObject()
        {
            return Device == null ? null : Device.DomainDevice;
        }
    }
}

using Unity;

namespace ObveVan.DALROTO.Views.Devices
{
    /// <summary>
    /// Like the presets panel, the status, info and expander panels have no state of their own;
    /// they exist so the rack's template selector can tell them apart.
    /// </summary>
    public class StatusDeviceViewModel : DeviceViewModel
    {
        public StatusDeviceViewModel(IUnityContainer container) : base(container)
        {
        }
    }

    public class InfoDeviceViewModel : DeviceViewModel
    {
        public InfoDeviceViewModel(IUnityContainer container) : base(container)
        {
        }
    }

    public class ExpanderDeviceViewModel : DeviceViewModel
    {
        public ExpanderDeviceViewModel(IUnityContainer container) : base(container)
        {
        }
    }
}

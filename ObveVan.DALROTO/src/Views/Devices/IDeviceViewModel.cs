/*
 * Contracts for the device view models of a rack. One base interface carries the device model and
 * turns it back into a domain device. Each panel kind has an empty interface derived from it, so
 * the kinds can be told apart by type.
 */
using ObveVan.DALROTO.Views.ControlCenter.Model;

namespace ObveVan.DALROTO.Views.Devices
{
    /// <summary>
    /// A device or device panel shown in a rack.
    /// </summary>
    public interface IDeviceViewModel
    {
        DeviceModel Device { get; set; }

        /// <summary>
        /// DeviceViewModel returns null when Device is null, and otherwise returns
        /// Device.DomainDevice; overrides may build a new device instead.
        /// </summary>
        DomainModel.Device ToDomainObject();
    }

    /// <summary>
    /// DeviceGroupViewModel implements this marker.
    /// </summary>
    public interface IDeviceGroupViewModel : IDeviceViewModel { }

    public interface IBeamDeviceViewModel : IDeviceViewModel { }

    public interface ICompressorDeviceViewModel : IDeviceViewModel { }

    public interface IDelayDeviceViewModel : IDeviceViewModel { }

    public interface IEQDeviceViewModel : IDeviceViewModel { }

    public interface IGainDeviceViewModel : IDeviceViewModel { }

    public interface IInputsDeviceViewModel : IDeviceViewModel { }

    public interface IPresetsDeviceViewModel : IDeviceViewModel { }

    public interface IVUMetersDeviceViewModel : IDeviceViewModel { }

    /// <summary>
    /// The devices of one rack.
    /// </summary>
    public interface IDeviceRackViewModel { }
}

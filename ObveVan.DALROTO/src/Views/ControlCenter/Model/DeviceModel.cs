/*
 * Wraps a domain device for display: the name is read through from the device on each get, while
 * the four switches live only in fields here, and their setters never write anything back to the
 * device.
 */
using ObveVan.DALROTO.Framework;

namespace ObveVan.DALROTO.Views.ControlCenter.Model
{
    /// <summary>
    /// A domain device as a rack shows it: its name and the rack's expand, power, mute and wink
    /// switches, each raising PropertyChanged on a real change.
    /// </summary>
    public class DeviceModel : PropertyNotifierBase
    {
        public DeviceModel(DomainModel.Device device)
        {
            // DomainDevice is set once here and never replaced; a null device makes any read of
            // Name throw.
            DomainDevice = device;
        }

        public DomainModel.Device DomainDevice { get; private set; }

        public string Name
        {
            // Name has no setter and raises no change event, so a rename of the domain device
            // reaches a binding only when it reads again.
            get { return DomainDevice.Name; }
        }

        private bool _isExpanded;
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                // Setting IsExpanded to true twice raises PropertyChanged once, since the second
                // set matches the field.
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    // The text must match the property name exactly, or bound views will not
                    // refresh; the other three setters follow the same rule.
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        private bool _isPoweredOn;
        public bool IsPoweredOn
        {
            get { return _isPoweredOn; }
            set
            {
                if (_isPoweredOn != value)
                {
                    _isPoweredOn = value;
                    OnPropertyChanged("IsPoweredOn");
                }
            }
        }

        private bool _isMuted;
        public bool IsMuted
        {
            get { return _isMuted; }
            set
            {
                if (_isMuted != value)
                {
                    _isMuted = value;
                    OnPropertyChanged("IsMuted");
                }
            }
        }

        private bool _isWinking;
        public bool IsWinking
        {
            get { return _isWinking; }
            set
            {
                if (_isWinking != value)
                {
                    _isWinking = value;
                    OnPropertyChanged("IsWinking");
                }
            }
        }
    }
}

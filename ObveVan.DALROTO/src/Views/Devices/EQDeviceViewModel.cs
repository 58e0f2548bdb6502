using System.Windows.Input;
using Unity;
using Newtonsoft.Json;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.DomainModel;
using ObveVan.DALROTO.DomainModel.Devices;

namespace ObveVan.DALROTO.Views.Devices
{
    /// <summary>
    /// ParentDevice and the load and unload hooks come from DeviceViewModel. This class adds only
    /// the equalizer values, the editor flag and the conversion to and from the domain object.
    /// </summary>
    public class EQDeviceViewModel : DeviceViewModel, IEQDeviceViewModel
    {
        /// <summary>
        /// The container is passed straight to the base constructor. Every string field except the
        /// low-pass frequency starts as null, and IsEditing starts as false, until a setter or Load
        /// assigns them.
        /// </summary>
        public EQDeviceViewModel (IUnityContainer container): base(container)
        {
            // The command wraps onDisplayEditor, which ignores its object argument, so a command
            // parameter supplied by the view has no effect.
            this.DisplayEditorCommand = new DelegateCommand(onDisplayEditor);
            // This goes through the setter, so PropertyChanged fires once during construction. The
            // value lasts only until Load assigns the device's low-pass frequency, which replaces
            // it even when that frequency is null.
            this.LowPassFrequencyValue = "20000";
        }

        /// <summary>
        /// Only forwards to the base class.
        /// </summary>
        public override void OnLoaded ()
        {
            base.OnLoaded ();
        }

        /// <summary>
        /// Only forwards to the base class; this class holds nothing that needs releasing.
        /// </summary>
        public override void OnUnloaded ()
        {
            base.OnUnloaded ();
        }

        /// <summary>
        /// The auto-property raises no PropertyChanged, so bindings that have already resolved do
        /// not pick up a command assigned here later.
        /// </summary>
        public ICommand DisplayEditorCommand { get; set; }

        /// <summary>
        /// Bypass flags are held as strings, not booleans. The view model passes through whatever
        /// text the view or the domain object supplies, without parsing or validating it.
        /// </summary>
        private string _eq1BypassValue;
        public string EQ1BypassValue
        {
            get 
            {
                return _eq1BypassValue;
            }
            set 
            {
                // The != here compares string values, so assigning the same text, or null over
                // null, raises no PropertyChanged. As a result, Load notifies only for values that
                // actually change.
                if (_eq1BypassValue != value)
                {
                    _eq1BypassValue = value;
                    // The name passed must match the property name exactly; a mismatch leaves
                    // bindings to this property stale and reports no error.
                    OnPropertyChanged("EQ1BypassValue");
                }
            }
        }

        /// <summary>
        /// Bands two to eight repeat the pattern of band one: a private string field, a getter, and
        /// a setter guarded by a change check.
        /// </summary>
        private string _eq2BypassValue;
        public string EQ2BypassValue
        {
            get 
            {
                return _eq2BypassValue;
            }
            set 
            {
                if (_eq2BypassValue != value)
                {
                    _eq2BypassValue = value;
                    OnPropertyChanged("EQ2BypassValue");
                }
            }
        }

        private string _eq3BypassValue;
        public string EQ3BypassValue
        {
            get 
            {
                return _eq3BypassValue;
            }
            set 
            {
                if (_eq3BypassValue != value)
                {
                    _eq3BypassValue = value;
                    OnPropertyChanged("EQ3BypassValue");
                }
            }
        }

        /// <summary>
        /// Each bypass value is independent; nothing here links a band's bypass text to that band's
        /// gain, bandwidth or frequency.
        /// </summary>
        private string _eq4BypassValue;
        public string EQ4BypassValue
        {
            get 
            {
                return _eq4BypassValue;
            }
            set 
            {
                if (_eq4BypassValue != value)
                {
                    _eq4BypassValue = value;
                    OnPropertyChanged("EQ4BypassValue");
                }
            }
        }

        private string _eq5BypassValue;
        public string EQ5BypassValue
        {
            get 
            {
                return _eq5BypassValue;
            }
            set 
            {
                if (_eq5BypassValue != value)
                {
                    _eq5BypassValue = value;
                    OnPropertyChanged("EQ5BypassValue");
                }
            }
        }

        private string _eq6BypassValue;
        public string EQ6BypassValue
        {
            get 
            {
                return _eq6BypassValue;
            }
            set 
            {
                if (_eq6BypassValue != value)
                {
                    _eq6BypassValue = value;
                    OnPropertyChanged("EQ6BypassValue");
                }
            }
        }

        private string _eq7BypassValue;
        public string EQ7BypassValue
        {
            get 
            {
                return _eq7BypassValue;
            }
            set 
            {
                if (_eq7BypassValue != value)
                {
                    _eq7BypassValue = value;
                    OnPropertyChanged("EQ7BypassValue");
                }
            }
        }

        private string _eq8BypassValue;
        public string EQ8BypassValue
        {
            get 
            {
                return _eq8BypassValue;
            }
            set 
            {
                if (_eq8BypassValue != value)
                {
                    _eq8BypassValue = value;
                    OnPropertyChanged("EQ8BypassValue");
                }
            }
        }

        /// <summary>
        /// The gain of each band is held as text. No numeric range is enforced, so any string, or
        /// null, is stored and forwarded to EQDevice unchanged.
        /// </summary>
        private string _eq1GainValue;
        public string EQ1GainValue
        {
            get 
            {
                return _eq1GainValue;
            }
            set 
            {
                if (_eq1GainValue != value)
                {
                    _eq1GainValue = value;
                    OnPropertyChanged("EQ1GainValue");
                }
            }
        }

        private string _eq2GainValue;
        public string EQ2GainValue
        {
            get 
            {
                return _eq2GainValue;
            }
            set 
            {
                if (_eq2GainValue != value)
                {
                    _eq2GainValue = value;
                    OnPropertyChanged("EQ2GainValue");
                }
            }
        }

        private string _eq3GainValue;
        public string EQ3GainValue
        {
            get 
            {
                return _eq3GainValue;
            }
            set 
            {
                if (_eq3GainValue != value)
                {
                    _eq3GainValue = value;
                    OnPropertyChanged("EQ3GainValue");
                }
            }
        }

        private string _eq4GainValue;
        public string EQ4GainValue
        {
            get 
            {
                return _eq4GainValue;
            }
            set 
            {
                if (_eq4GainValue != value)
                {
                    _eq4GainValue = value;
                    OnPropertyChanged("EQ4GainValue");
                }
            }
        }

        private string _eq5GainValue;
        public string EQ5GainValue
        {
            get 
            {
                return _eq5GainValue;
            }
            set 
            {
                if (_eq5GainValue != value)
                {
                    _eq5GainValue = value;
                    OnPropertyChanged("EQ5GainValue");
                }
            }
        }

        private string _eq6GainValue;
        public string EQ6GainValue
        {
            get 
            {
                return _eq6GainValue;
            }
            set 
            {
                if (_eq6GainValue != value)
                {
                    _eq6GainValue = value;
                    OnPropertyChanged("EQ6GainValue");
                }
            }
        }

        private string _eq7GainValue;
        public string EQ7GainValue
        {
            get 
            {
                return _eq7GainValue;
            }
            set 
            {
                if (_eq7GainValue != value)
                {
                    _eq7GainValue = value;
                    OnPropertyChanged("EQ7GainValue");
                }
            }
        }

        private string _eq8GainValue;
        public string EQ8GainValue
        {
            get 
            {
                return _eq8GainValue;
            }
            set 
            {
                if (_eq8GainValue != value)
                {
                    _eq8GainValue = value;
                    OnPropertyChanged("EQ8GainValue");
                }
            }
        }

        private string _highShelfGainValue;
        public string HighShelfGainValue
        {
            get 
            {
                return _highShelfGainValue;
            }
            set 
            {
                if (_highShelfGainValue != value)
                {
                    _highShelfGainValue = value;
                    OnPropertyChanged("HighShelfGainValue");
                }
            }
        }

        private string _lowShelfGainValue;
        public string LowShelfGainValue
        {
            get 
            {
                return _lowShelfGainValue;
            }
            set 
            {
                if (_lowShelfGainValue != value)
                {
                    _lowShelfGainValue = value;
                    OnPropertyChanged("LowShelfGainValue");
                }
            }
        }

        /// <summary>
        /// The bandwidth of each band is also held as unparsed text.
        /// </summary>
        private string _eq1BandwidthValue;
        public string EQ1BandwidthValue
        {
            get 
            {
                return _eq1BandwidthValue;
            }
            set 
            {
                if (_eq1BandwidthValue != value)
                {
                    _eq1BandwidthValue = value;
                    OnPropertyChanged("EQ1BandwidthValue");
                }
            }
        }

        private string _eq2BandwidthValue;
        public string EQ2BandwidthValue
        {
            get 
            {
                return _eq2BandwidthValue;
            }
            set 
            {
                if (_eq2BandwidthValue != value)
                {
                    _eq2BandwidthValue = value;
                    OnPropertyChanged("EQ2BandwidthValue");
                }
            }
        }

        private string _eq3BandwidthValue;
        public string EQ3BandwidthValue
        {
            get 
            {
                return _eq3BandwidthValue;
            }
            set 
            {
                if (_eq3BandwidthValue != value)
                {
                    _eq3BandwidthValue = value;
                    OnPropertyChanged("EQ3BandwidthValue");
                }
            }
        }

        private string _eq4BandwidthValue;
        public string EQ4BandwidthValue
        {
            get 
            {
                return _eq4BandwidthValue;
            }
            set 
            {
                if (_eq4BandwidthValue != value)
                {
                    _eq4BandwidthValue = value;
                    OnPropertyChanged("EQ4BandwidthValue");
                }
            }
        }

        private string _eq5BandwidthValue;
        public string EQ5BandwidthValue
        {
            get 
            {
                return _eq5BandwidthValue;
            }
            set 
            {
                if (_eq5BandwidthValue != value)
                {
                    _eq5BandwidthValue = value;
                    OnPropertyChanged("EQ5BandwidthValue");
                }
            }
        }

        private string _eq6BandwidthValue;
        public string EQ6BandwidthValue
        {
            get 
            {
                return _eq6BandwidthValue;
            }
            set 
            {
                if (_eq6BandwidthValue != value)
                {
                    _eq6BandwidthValue = value;
                    OnPropertyChanged("EQ6BandwidthValue");
                }
            }
        }

        private string _eq7BandwidthValue;
        public string EQ7BandwidthValue
        {
            get 
            {
                return _eq7BandwidthValue;
            }
            set 
            {
                if (_eq7BandwidthValue != value)
                {
                    _eq7BandwidthValue = value;
                    OnPropertyChanged("EQ7BandwidthValue");
                }
            }
        }

        private string _eq8BandwidthValue;
        public string EQ8BandwidthValue
        {
            get 
            {
                return _eq8BandwidthValue;
            }
            set 
            {
                if (_eq8BandwidthValue != value)
                {
                    _eq8BandwidthValue = value;
                    OnPropertyChanged("EQ8BandwidthValue");
                }
            }
        }

        /// <summary>
        /// The frequency of each band is text, and no ordering between bands is checked, so band
        /// three may hold a lower value than band two.
        /// </summary>
        private string _eq1FrequencyValue;
        public string EQ1FrequencyValue
        {
            get 
            {
                return _eq1FrequencyValue;
            }
            set 
            {
                if (_eq1FrequencyValue != value)
                {
                    _eq1FrequencyValue = value;
                    OnPropertyChanged("EQ1FrequencyValue");
                }
            }
        }

        private string _eq2FrequencyValue;
        public string EQ2FrequencyValue
        {
            get 
            {
                return _eq2FrequencyValue;
            }
            set 
            {
                if (_eq2FrequencyValue != value)
                {
                    _eq2FrequencyValue = value;
                    OnPropertyChanged("EQ2FrequencyValue");
                }
            }
        }

        private string _eq3FrequencyValue;
        public string EQ3FrequencyValue
        {
            get 
            {
                return _eq3FrequencyValue;
            }
            set 
            {
                if (_eq3FrequencyValue != value)
                {
                    _eq3FrequencyValue = value;
                    OnPropertyChanged("EQ3FrequencyValue");
                }
            }
        }

        private string _eq4FrequencyValue;
        public string EQ4FrequencyValue
        {
            get 
            {
                return _eq4FrequencyValue;
            }
            set 
            {
                if (_eq4FrequencyValue != value)
                {
                    _eq4FrequencyValue = value;
                    OnPropertyChanged("EQ4FrequencyValue");
                }
            }
        }

        private string _eq5FrequencyValue;
        public string EQ5FrequencyValue
        {
            get 
            {
                return _eq5FrequencyValue;
            }
            set 
            {
                if (_eq5FrequencyValue != value)
                {
                    _eq5FrequencyValue = value;
                    OnPropertyChanged("EQ5FrequencyValue");
                }
            }
        }

        private string _eq6FrequencyValue;
        public string EQ6FrequencyValue
        {
            get 
            {
                return _eq6FrequencyValue;
            }
            set 
            {
                if (_eq6FrequencyValue != value)
                {
                    _eq6FrequencyValue = value;
                    OnPropertyChanged("EQ6FrequencyValue");
                }
            }
        }

        private string _eq7FrequencyValue;
        public string EQ7FrequencyValue
        {
            get 
            {
                return _eq7FrequencyValue;
            }
            set 
            {
                if (_eq7FrequencyValue != value)
                {
                    _eq7FrequencyValue = value;
                    OnPropertyChanged("EQ7FrequencyValue");
                }
            }
        }

        private string _eq8FrequencyValue;
        public string EQ8FrequencyValue
        {
            get 
            {
                return _eq8FrequencyValue;
            }
            set 
            {
                if (_eq8FrequencyValue != value)
                {
                    _eq8FrequencyValue = value;
                    OnPropertyChanged("EQ8FrequencyValue");
                }
            }
        }

        /// <summary>
        /// The low-pass frequency is the only value with a default. A new view model converted
        /// before any Load hands "20000" to EQDevice here, while every other value is null.
        /// </summary>
        private string _lowPassFrequencyValue;
        public string LowPassFrequencyValue
        {
            get 
            {
                return _lowPassFrequencyValue;
            }
            set 
            {
                if (_lowPassFrequencyValue != value)
                {
                    _lowPassFrequencyValue = value;
                    OnPropertyChanged("LowPassFrequencyValue");
                }
            }
        }

        private string _highPassBypassFrequencyValue;
        public string HighPassBypassFrequencyValue
        {
            get 
            {
                return _highPassBypassFrequencyValue;
            }
            set 
            {
                if (_highPassBypassFrequencyValue != value)
                {
                    _highPassBypassFrequencyValue = value;
                    OnPropertyChanged("HighPassBypassFrequencyValue");
                }
            }
        }

        /// <summary>
        /// Unlike the low-pass value, this starts as null.
        /// </summary>
        private string _highPassFrequencyValue;
        public string HighPassFrequencyValue
        {
            get 
            {
                return _highPassFrequencyValue;
            }
            set 
            {
                if (_highPassFrequencyValue != value)
                {
                    _highPassFrequencyValue = value;
                    OnPropertyChanged("HighPassFrequencyValue");
                }
            }
        }

        #region Editor Event Handlers

        /// <summary>
        /// The editor command sets this to true. Nothing in this class sets it back to false, so
        /// only code outside the class can clear it.
        /// </summary>
        private bool _isEditing;
        public bool IsEditing
        {
            get 
            {
                return _isEditing;
            }
            set 
            {
                // Comparing the bools keeps repeated true assignments from the command from
                // raising duplicate notifications.
                if (_isEditing != value)
                {
                    _isEditing = value;
                    OnPropertyChanged("IsEditing");
                }
            }
        }

        /// <summary>
        /// Opens the editor only for a collapsed device. When ParentDevice.Device.IsExpanded is
        /// true the call does nothing. When it is false, IsEditing becomes true and stays true on
        /// repeated calls, with PropertyChanged raised only the first time.
        /// </summary>
        private void onDisplayEditor (object obj)
        {
            // ParentDevice and its Device are read without a null check, so the command must not
            // run before the parent is assigned.
            if (!this.ParentDevice.Device.IsExpanded)
            {
                IsEditing = true;
            }
        }
        #endregion // Editor Event Handlers

        #region IDeviceViewModel

        /// <summary>
        /// Builds a new EQDevice on each call, so later edits to this view model do not reach a
        /// device that was already returned. Strings are immutable, so copying the references is
        /// enough to give the result its own values.
        /// </summary>
        public override ObveVan.DALROTO.DomainModel.Device ToDomainObject ()
        {
            var theDevice = new EQDevice ();
            // Every property of the view model has a matching assignment here and in Load. A
            // property added to one of them must be added to the other, or its value is lost on a
            // round trip.
            theDevice.EQ1BandwidthValue = this.EQ1BandwidthValue;
            theDevice.EQ2BandwidthValue = this.EQ2BandwidthValue;
            theDevice.EQ3BandwidthValue = this.EQ3BandwidthValue;
            theDevice.EQ4BandwidthValue = this.EQ4BandwidthValue;
            theDevice.EQ5BandwidthValue = this.EQ5BandwidthValue;
            theDevice.EQ6BandwidthValue = this.EQ6BandwidthValue;
            theDevice.EQ7BandwidthValue = this.EQ7BandwidthValue;
            theDevice.EQ8BandwidthValue = this.EQ8BandwidthValue;
            theDevice.EQ1BypassValue = this.EQ1BypassValue;
            theDevice.EQ2BypassValue = this.EQ2BypassValue;
            theDevice.EQ3BypassValue = this.EQ3BypassValue;
            theDevice.EQ4BypassValue = this.EQ4BypassValue;
            theDevice.EQ5BypassValue = this.EQ5BypassValue;
            theDevice.EQ6BypassValue = this.EQ6BypassValue;
            theDevice.EQ7BypassValue = this.EQ7BypassValue;
            theDevice.EQ8BypassValue = this.EQ8BypassValue;
            theDevice.EQ1FrequencyValue = this.EQ1FrequencyValue;
            theDevice.EQ2FrequencyValue = this.EQ2FrequencyValue;
            theDevice.EQ3FrequencyValue = this.EQ3FrequencyValue;
            theDevice.EQ4FrequencyValue = this.EQ4FrequencyValue;
            theDevice.EQ5FrequencyValue = this.EQ5FrequencyValue;
            theDevice.EQ6FrequencyValue = this.EQ6FrequencyValue;
            theDevice.EQ7FrequencyValue = this.EQ7FrequencyValue;
            theDevice.EQ8FrequencyValue = this.EQ8FrequencyValue;
            theDevice.EQ1GainValue = this.EQ1GainValue;
            theDevice.EQ2GainValue = this.EQ2GainValue;
            theDevice.EQ3GainValue = this.EQ3GainValue;
            theDevice.EQ4GainValue = this.EQ4GainValue;
            theDevice.EQ5GainValue = this.EQ5GainValue;
            theDevice.EQ6GainValue = this.EQ6GainValue;
            theDevice.EQ7GainValue = this.EQ7GainValue;
            theDevice.EQ8GainValue = this.EQ8GainValue;
            theDevice.HighPassBypassFrequencyValue = this.HighPassBypassFrequencyValue;
            theDevice.HighPassFrequencyValue = this.HighPassFrequencyValue;
            theDevice.LowPassFrequencyValue = this.LowPassFrequencyValue;
            theDevice.LowShelfGainValue = this.LowShelfGainValue;
            theDevice.HighShelfGainValue = this.HighShelfGainValue;
            // The result is typed as the base Device, so callers must cast it to EQDevice to read
            // the equalizer values.
            return theDevice;
        }
        
        /// <summary>
        /// Internal, so only code in this assembly can fill the view model from a device. Each
        /// assignment goes through its setter, so one PropertyChanged event fires for each value
        /// that differs. For example, loading a device whose values all equal the current ones
        /// raises no events.
        /// </summary>
        internal void Load (EQDevice eqDevice)
        {
            // A null eqDevice throws on this first read, before any property has changed.
            EQ1BandwidthValue = eqDevice.EQ1BandwidthValue;
            EQ2BandwidthValue = eqDevice.EQ2BandwidthValue;
            EQ3BandwidthValue = eqDevice.EQ3BandwidthValue;
            EQ4BandwidthValue = eqDevice.EQ4BandwidthValue;
            EQ5BandwidthValue = eqDevice.EQ5BandwidthValue;
            EQ6BandwidthValue = eqDevice.EQ6BandwidthValue;
            EQ7BandwidthValue = eqDevice.EQ7BandwidthValue;
            EQ8BandwidthValue = eqDevice.EQ8BandwidthValue;
            EQ1BypassValue = eqDevice.EQ1BypassValue;
            EQ2BypassValue = eqDevice.EQ2BypassValue;
            EQ3BypassValue = eqDevice.EQ3BypassValue;
            EQ4BypassValue = eqDevice.EQ4BypassValue;
            EQ5BypassValue = eqDevice.EQ5BypassValue;
            EQ6BypassValue = eqDevice.EQ6BypassValue;
            EQ7BypassValue = eqDevice.EQ7BypassValue;
            EQ8BypassValue = eqDevice.EQ8BypassValue;
            EQ1FrequencyValue = eqDevice.EQ1FrequencyValue;
            EQ2FrequencyValue = eqDevice.EQ2FrequencyValue;
            EQ3FrequencyValue = eqDevice.EQ3FrequencyValue;
            EQ4FrequencyValue = eqDevice.EQ4FrequencyValue;
            EQ5FrequencyValue = eqDevice.EQ5FrequencyValue;
            EQ6FrequencyValue = eqDevice.EQ6FrequencyValue;
            EQ7FrequencyValue = eqDevice.EQ7FrequencyValue;
            EQ8FrequencyValue = eqDevice.EQ8FrequencyValue;
            EQ1GainValue = eqDevice.EQ1GainValue;
            EQ2GainValue = eqDevice.EQ2GainValue;
            EQ3GainValue = eqDevice.EQ3GainValue;
            EQ4GainValue = eqDevice.EQ4GainValue;
            EQ5GainValue = eqDevice.EQ5GainValue;
            EQ6GainValue = eqDevice.EQ6GainValue;
            EQ7GainValue = eqDevice.EQ7GainValue;
            EQ8GainValue = eqDevice.EQ8GainValue;
            HighPassBypassFrequencyValue = eqDevice.HighPassBypassFrequencyValue;
            HighPassFrequencyValue = eqDevice.HighPassFrequencyValue;
            // This replaces the "20000" set by the constructor. If the device holds null, the
            // low-pass value becomes null and PropertyChanged fires.
            LowPassFrequencyValue = eqDevice.LowPassFrequencyValue;
            LowShelfGainValue = eqDevice.LowShelfGainValue;
            HighShelfGainValue = eqDevice.HighShelfGainValue;
        }
        #endregion // IDeviceViewModel
    }
}

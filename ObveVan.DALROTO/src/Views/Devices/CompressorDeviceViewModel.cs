/*
 * Holds the compressor values for one device (release, ratio, threshold, attack, soft knees) as
 * doubles that raise change notifications, plus an IsEditing flag a view can bind to.
 * DisplayEditorCommand runs onDisplayEditor, which turns IsEditing on only while the parent device
 * is collapsed. Loading and unloading are left to DeviceViewModel.
 */
using Unity;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.ObjectModel;
using ObveVan.DALROTO.Settings;
using System.Windows.Input;


namespace ObveVan.DALROTO.Views.Devices
{
    public class CompressorDeviceViewModel : DeviceViewModel, ICompressorDeviceViewModel
    {
        #region Constructor

        public CompressorDeviceViewModel(IUnityContainer container)
            : base(container)
        {
            // The command is created in the constructor so a bound view sees it from the start,
            // and the handler ignores the command parameter.
            this.DisplayEditorCommand = new DelegateCommand(this.onDisplayEditor);
        }

        #endregion // Constructor

        #region Properties_Debug

        private double _release;
        public double Release
        {
            get { return _release; }
            set
            {
                // Each setter here raises a notification only on an actual change. Because NaN
                // never equals itself, assigning NaN raises the notification every time, while
                // assigning the same ordinary number twice raises it once.
                if (_release != value)
                {
                    _release = value;
                    this.OnPropertyChanged("Release");
                }
            }
        }

        private double _ratio;
        public double Ratio
        {
            get { return _ratio; }
            set
            {
                if (_ratio != value)
                {
                    _ratio = value;
                    this.OnPropertyChanged("Ratio");
                }
            }
        }

        private double _threshold;
        public double Threshold
        {
            get { return _threshold; }
            set
            {
                if (_threshold != value)
                {
                    _threshold = value;
                    this.OnPropertyChanged("Threshold");
                }
            }
        }

        private double _attack;
        public double Attack
        {
            get { return _attack; }
            set
            {
                if (_attack != value)
                {
                    _attack = value;
                    this.OnPropertyChanged("Attack");
                }
            }
        }

        private double _softKnees;
        public double SoftKnees
        {
            get { return _softKnees; }
            set
            {
                if (_softKnees != value)
                {
                    _softKnees = value;
                    this.OnPropertyChanged("SoftKnees");
                }
            }
        }


        public override void OnLoaded()
        {
            base.OnLoaded();
           
        }

        public override void OnUnloaded()
        {
            base.OnUnloaded();
        }


        public ICommand DisplayEditorCommand { get; set; }

        private bool _isEditing;
        public bool IsEditing
        {
            get
            {
                return _isEditing;
            }
            set
            {
                if (_isEditing != value)
                {
                    _isEditing = value;
                    this.OnPropertyChanged("IsEditing");

                }
            }
        }

        #endregion // Properties

        #region Methods

        private void onDisplayEditor(object obj)
        {
            // ParentDevice and its Device must be non-null, or this throws. On an already expanded
            // device the command does nothing, so IsEditing is switched on only from the collapsed
            // state; this method never sets it back to false.
            if (!this.ParentDevice.Device.IsExpanded)
            {
                this.IsEditing = true;
            }
        }

        #endregion // Methods
    }
}

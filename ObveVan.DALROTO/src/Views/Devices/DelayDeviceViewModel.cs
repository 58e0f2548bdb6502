/*
 * Holds a single Delay value that raises change notifications, plus an IsEditing flag.
 * DisplayEditorCommand turns editing on through onDisplayEditor while the parent device is
 * collapsed, and loading and unloading are left to DeviceViewModel.
 */
using Unity;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.ObjectModel;
using ObveVan.DALROTO.Settings;
using System.Windows.Input;


namespace ObveVan.DALROTO.Views.Devices
{
    public class DelayDeviceViewModel : DeviceViewModel, IDelayDeviceViewModel 
    {
        #region Constructor

        public DelayDeviceViewModel(IUnityContainer container)
            : base(container)
        {
            // The backing field already starts at 0, so the inequality check fails and no
            // PropertyChanged is raised; the assignment only makes the starting value explicit.
            this.Delay = 0;
            this.DisplayEditorCommand = new DelegateCommand(this.onDisplayEditor);
        }

        #endregion // Constructor

        #region Properties_Debug

        private double _delay;
        public double Delay 
        {
            get { return _delay; }
            set
            {
                if (_delay != value)
                {
                    _delay = value;
                    this.OnPropertyChanged("Delay");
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
            // This throws if ParentDevice or its Device is null. On an expanded device the command
            // leaves IsEditing unchanged.
            if (!this.ParentDevice.Device.IsExpanded)
            {
                this.IsEditing = true;
            }
        }

        #endregion // Methods
    }
}

/*
 * A beam device view model: a DeviceViewModel that also implements IBeamDeviceViewModel and
 * exposes a ShowBeamEditorCommand, wired in the constructor to a private handler.
 */
using Unity;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.ObjectModel;
using ObveVan.DALROTO.Settings;
using System.Windows.Input;


namespace ObveVan.DALROTO.Views.Devices
{
    public class BeamDeviceViewModel : DeviceViewModel, IBeamDeviceViewModel
    {
        #region Constructor

        public BeamDeviceViewModel(IUnityContainer container)
            : base(container)
        {
            this.ShowBeamEditorCommand = new DelegateCommand(this.onShowBeamEditor);
        }

        public ICommand ShowBeamEditorCommand { get; set; }


        /// <summary>
        /// Both lifecycle overrides only forward to DeviceViewModel, so any loading or unloading
        /// behaviour comes from the base class.
        /// </summary>
        public override void OnLoaded()
        {
            base.OnLoaded();
           
        }

        public override void OnUnloaded()
        {
            base.OnUnloaded();
        }

        #endregion // Constructor

        #region Methods

        private void onShowBeamEditor(object obj)
        {
        
        }

        #endregion // Methods
    }
}

/*
 * Adds no state of its own; this device view model only forwards its load and unload hooks to
 * DeviceViewModel.
 */
using Unity;
using Newtonsoft.Json;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.DomainModel;
using ObveVan.DALROTO.DomainModel.Devices;

namespace ObveVan.DALROTO.Views.Devices
{
    public class PresetsDeviceViewModel : DeviceViewModel, IPresetsDeviceViewModel
    {
        public PresetsDeviceViewModel(IUnityContainer container): base(container)
        {
        }

        public override void OnLoaded ()
        {
            base.OnLoaded ();
        }

        public override void OnUnloaded ()
        {
            base.OnUnloaded ();
        }
    }
}

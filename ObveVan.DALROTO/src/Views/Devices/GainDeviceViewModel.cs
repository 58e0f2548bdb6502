/*
 * Exposes a single numeric gain and an editor flag for a gain device, plus a command that switches
 * to editing while the parent device is collapsed.
 */
using System.Windows.Input;
using Unity;
using Newtonsoft.Json;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.DomainModel;
using ObveVan.DALROTO.DomainModel.Devices;

namespace ObveVan.DALROTO.Views.Devices
{
    public class GainDeviceViewModel : DeviceViewModel, IGainDeviceViewModel
    {
        public GainDeviceViewModel (IUnityContainer container): base(container)
        {
            this.DisplayEditorCommand = new DelegateCommand(onDisplayEditor);
        }
        private double _gain;

        /// <summary>
        /// Unlike the equalizer values, this is a double, and the != test is exact. For example,
        /// 0.1+0.2 and 0.3 count as different and raise PropertyChanged.
        /// </summary>
        public double Gain
        {
            get 
            { 
                return _gain;
            }
            set 
            {
                if (_gain != value)
                {
                    _gain = value;
                    OnPropertyChanged("Gain");
                }
            }
        }

        public override void OnLoaded ()
        {
            base.OnLoaded ();
        }

        public override void OnUnloaded ()
        {
            base.OnUnloaded ();
        }

        public ICommand DisplayEditorCommand { get; set; }

        #region Editor Event Handlers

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
                    OnPropertyChanged("IsEditing");
                }
            }
        }

        /// <summary>
        /// IsEditing becomes true only when ParentDevice.Device.IsExpanded is false, and
        /// ParentDevice must already be set when the command runs.
        /// </summary>
        private void onDisplayEditor (object obj)
        {
            if (!this.ParentDevice.Device.IsExpanded)
            {
                IsEditing = true;
            }
        }
        #endregion // Editor Event Handlers
    }
}

/*
 * Offers a fixed list of five input-source names and tracks which one is selected, starting with
 * the first.
 */
using System.Linq;
using System.Windows;
using Unity;
using ObveVan.DALROTO.Framework.Invocation;
using ObveVan.DALROTO.DomainModel;

namespace ObveVan.DALROTO.Views.Devices
{
    public class InputSourceDeviceViewModel : DeviceViewModel, IInputsDeviceViewModel
    {
        public InputSourceDeviceViewModel(IUnityContainer container)
            : base(container)
        {
            // The list is filled only here, so every instance starts with the same five entries in
            // this order.
            this.InputSources = new System.Collections.ObjectModel.ObservableCollection<string>();
            this.InputSources.Add("Transmitter");
            this.InputSources.Add("Speaker C");
            this.InputSources.Add("Network");
            this.InputSources.Add("Analog");
            this.InputSources.Add("Digital");

            // First() selects "Transmitter", and it cannot throw here because five items were just
            // added.
            this.InputSource = this.InputSources.First();
        }

        public System.Collections.ObjectModel.ObservableCollection<string> InputSources { get; set; }

        public override void OnLoaded ()
        {
            base.OnLoaded ();
        }

        public override void OnUnloaded ()
        {
            base.OnUnloaded ();
        }

        private string _inputSource;
        public string InputSource
        {
            get 
            {
                return _inputSource;
            }
            set 
            {
                // The setter accepts any string, including one that is not in InputSources.
                if (_inputSource != value)
                {
                    _inputSource = value;
                    OnPropertyChanged("InputSource");
                }
            }
        }
    }
}

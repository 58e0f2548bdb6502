/*
 * Drives a test display of VU meters. Each load replaces the device, fills twenty meter values and
 * starts a repeating one-second interval that flips IsClipping while the parent device is powered
 * on. The interval's cancellation source is kept in a field that both attachToSource and
 * OnUnloaded cancel.
 */
using System;
using System.Threading;
using System.Windows.Threading;
using Unity;
using Newtonsoft.Json;
using ObveVan.DALROTO.DomainModel;
using ObveVan.DALROTO.Framework.Invocation;
using ObveVan.DALROTO.DomainModel.Devices;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Views.ControlCenter.Model;
using System.Collections.ObjectModel;

namespace ObveVan.DALROTO.Views.Devices
{
    public class VUMetersDeviceViewModel : DeviceViewModel, IVUMetersDeviceViewModel
    {
        public VUMetersDeviceViewModel(IUnityContainer container): base(container)
        { }

        public override void OnLoaded ()
        {
            base.OnLoaded ();
            // A new DeviceModel over a fresh Device replaces whatever Device held before, on every
            // load.
            this.Device = new DeviceModel(new Device());

            InputMeterValues = new ObservableCollection<byte>();
            // Fills the meters with the values 0 to 19, one per entry. A new collection is built
            // on each load, so earlier entries are dropped.
            for (var n = 0; n < 20; n++)
            {
                InputMeterValues.Add((byte)n);
            }
            attachToSource();
        }

        public ObservableCollection<byte> InputMeterValues { get; set; }

        private bool _isClipping;
        public bool IsClipping
        {
            get 
            {
                return _isClipping;
            }
            set 
            {
                if (_isClipping != value)
                {
                    _isClipping = value;
                    OnPropertyChanged("IsClipping");
                }
            }
        }

        #region Test Methods

        private CancellationTokenSource _repeatCts;

        private void attachToSource()
        {
            // The token source is kept in a field; any earlier timer is cancelled before each call
            // to OnLoaded starts another repeating timer.
            if (_repeatCts != null)
            {
                _repeatCts.Cancel();
            }
            var cts = new CancellationTokenSource();
            _repeatCts = cts;
            var work = Repeat.Interval(TimeSpan.FromSeconds(1), () =>
            {
                // The toggle is posted through UIDispatcher, so IsClipping and its PropertyChanged
                // event change on that dispatcher's thread.
                UIDispatcher.BeginInvoke(new Action(() =>
                {
                    // ParentDevice may be null when a tick runs; the tick then does nothing.
                    if (this.ParentDevice != null)
                    {
                       if (!this.ParentDevice.Device.IsPoweredOn)
                       {
                           this.IsClipping = false;
                       }
                        
                        // When powered off, the flag is held false. When powered on, it flips on
                        // each tick and reads true, false, true one second apart.
                        if (this.ParentDevice.Device.IsPoweredOn)
                        {
                            this.IsClipping = !this.IsClipping;
                        }
                    }
                }));
            }, cts.Token);
        }
        #endregion // Test Methods

        #region IDevice Implementation

        public override void OnUnloaded()
        {
            base.OnUnloaded();
            // Nulling the field after cancelling means a later OnLoaded starts a new interval
            // without cancelling this source a second time.
            if (_repeatCts != null)
            {
                _repeatCts.Cancel();
                _repeatCts = null;
            }
        }
        #endregion // IDevice Implementation

    }
}

/*
 * Fills two grouped channel pickers with the transmit channels of the other Dante devices on the
 * source's network, or on the "Domain Devices" group when no network adapter is related. Each time
 * the control becomes visible, it preselects the entries whose subscription text matches the
 * configuration's rxSubscription1 and rxSubscription2. On load it queues one background loop per
 * such device, and each loop rereads that device's channel count and names every second. Unloading
 * bumps a shared generation counter, which ends those loops. ChannelDescriptor wraps one channel
 * and binds to its live name, so a rename refreshes the picker.
 */
using ObveVan.DALROTO.Objects;
using static ObveVan.DALROTO.Objects.Device;
using ObveVan.DALROTO.ObjectsViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ObveVan.DALROTO.Views.Devices.InputSource
{
    /// <summary>
    /// Interaction logic for DanteSourceView.xaml
    /// </summary>
    public partial class DanteSourceView : UserControl
    {
        /// <summary>
        /// Set once polling loops are queued, so a second Loaded without an Unloaded in between
        /// does not queue another set.
        /// </summary>
        private bool _IsUpdateThreadRunning = false;
        /// <summary>
        /// Each polling loop captures this value and runs only while it still matches. It is
        /// volatile so background loops see increments made on the UI thread.
        /// </summary>
        private volatile int _PollGeneration = 0;

        public DanteSourceView()
        {
            InitializeComponent();
            Unloaded += DanteSourceView_Unloaded;
        }

        private void DanteSourceView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Loops started under the old value exit after their current sleep, and clearing the
            // flag lets the next Loaded queue fresh loops.
            _PollGeneration++;
            _IsUpdateThreadRunning = false;
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Both lists are rebuilt on every show, so names and selections reflect current state;
            // hiding does nothing.
            if ((bool)e.NewValue)
            {
                ChannelDescriptor SelectedItem1 = null;
                ChannelDescriptor SelectedItem2 = null;

                Configuration SourceConfiguration = (DataContext as RegistryObject).Data as Configuration;
                RegistryObject PreferredNetwork = SourceConfiguration.Device.GetRelatedObject(typeof(NetworkAdapter));
                if (PreferredNetwork == null)
                    PreferredNetwork = SourceConfiguration.Device.RelatedObjects[typeof(Group)]["Domain Devices"];

                var ComboBoxItems1 = new List<ChannelDescriptor>();
                var ComboBoxItems2 = new List<ChannelDescriptor>();

                // Leading entry with null id and device shows as "(None)" with an empty
                // subscription, letting the user choose no channel.
                ComboBoxItems1.Add(new ChannelDescriptor(null, null, null));
                ComboBoxItems2.Add(new ChannelDescriptor(null, null, null));

                foreach (RegistryObject DeviceRO in PreferredNetwork.RelatedObjects["Objects.Device"])
                {

                    // Excludes non-Dante devices and the configured device itself, so a source
                    // never lists its own transmit channels.
                    if ((DeviceRO.Data as Device).IsDante && (DeviceRO.Data as Device) != SourceConfiguration.Device)
                    {
                        String DeviceName = (DeviceRO.Data as Device).Name;
                        String[] TxChannelNames = DeviceRO.GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["TxChannelNames"].Value as String[];
                        int NumChannels = int.Parse(DeviceRO.GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["NumTxChannels"].Value.ToString());
                        if (NumChannels > 0)
                        {
                            for (int i = 0; i < NumChannels; i++)
                            {
                                // The id is 1-based and zero-padded: i = 0 gives "01", i = 11
                                // gives "12". The name property key stays zero-based, e.g.
                                // "TxChannelName0".
                                ChannelDescriptor ItemToAdd1 = new ChannelDescriptor((i + 1).ToString("D2"),
                                    DeviceRO.GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["TxChannelName" + i.ToString()],
                                    DeviceName);
                                ComboBoxItems1.Add(ItemToAdd1);

                                // ToString returns Subscription, so this compares e.g.
                                // "Mic@Stage", or "03@Stage" for an unnamed channel, with the
                                // stored text. A later match overwrites an earlier one.
                                if (ItemToAdd1.ToString().Equals(SourceConfiguration.rxSubscription1))
                                {
                                    SelectedItem1 = ItemToAdd1;
                                }

                                // The second box gets its own descriptor instances, because each
                                // descriptor is a UI element and holds a reference to a single
                                // collection view.
                                ChannelDescriptor ItemToAdd2 = new ChannelDescriptor((i + 1).ToString("D2"),
                                    DeviceRO.GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["TxChannelName" + i.ToString()],
                                    DeviceName);
                                ComboBoxItems2.Add(ItemToAdd2);

                                if (ItemToAdd2.ToString().Equals(SourceConfiguration.rxSubscription2))
                                {
                                    SelectedItem2 = ItemToAdd2;
                                }
                            }
                        }
                        
                    }


                }
                ListCollectionView legalItems1st = new ListCollectionView(ComboBoxItems1);

                foreach (ChannelDescriptor item in ComboBoxItems1)
                {
                    // Each descriptor keeps its view so a change to its channel name can refresh
                    // that view.
                    item.CollectionView = legalItems1st;
                }
                // Groups entries under their device name; the "(None)" entry has a null device.
                legalItems1st.GroupDescriptions.Add(new PropertyGroupDescription("Device"));
                
                txChannelsBox1.ItemsSource = legalItems1st;

                // Selection is set only when a stored subscription matched; otherwise the box
                // keeps its default.
                if (SelectedItem1 != null)                   
                    txChannelsBox1.SelectedItem = SelectedItem1;


                                ListCollectionView legalItems2nd = new ListCollectionView(ComboBoxItems2);

                foreach (ChannelDescriptor item in ComboBoxItems2)
                {
                    item.CollectionView = legalItems2nd;
                }
                legalItems2nd.GroupDescriptions.Add(new PropertyGroupDescription("Device"));
                
                txChannelsBox2.ItemsSource = legalItems2nd;

                if (SelectedItem2 != null)
                    txChannelsBox2.SelectedItem = SelectedItem2;


            }


        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Configuration SourceConfiguration = (DataContext as RegistryObject).Data as Configuration;
            if (SourceConfiguration.Device != null)
            {
                RegistryObject PreferredNetwork = SourceConfiguration.Device.GetRelatedObject(typeof(NetworkAdapter));
                if (PreferredNetwork == null)
                    PreferredNetwork = SourceConfiguration.Device.RelatedObjects[typeof(Group)]["Domain Devices"];


                // Captured before queuing so each loop can tell when an Unloaded has happened
                // since it started.
                int Generation = _PollGeneration;
                // Evaluated once before the loop, so every qualifying device gets a loop in this
                // pass even though the flag is set inside it.
                bool StartPolling = !_IsUpdateThreadRunning;
                foreach (RegistryObject deviceRO in (PreferredNetwork as RegistryObject).RelatedObjects["Objects.Device"])
                {

                    if ((deviceRO.Data as Device).IsDante && (deviceRO.Data as Device) != SourceConfiguration.Device)
                    {
                        if (StartPolling)
                        {
                            ThreadManager.Instance.AddAction(() =>
                            {
                                // Rereads the count and each channel-name property once a second,
                                // and stops at the first check after _PollGeneration changes.
                                while (Generation == _PollGeneration)
                                {
                                    int NumChannels = int.Parse(deviceRO.GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["NumTxChannels"].Value.ToString());

                                    for (int i = 0; i < NumChannels; i++)
                                    {
                                        var channelName = deviceRO.GetRelatedObject("ManagedDanteLib.Device").ObservableProperties["TxChannelName" + i.ToString()].Value;
                                    }
                                    System.Threading.Thread.Sleep(1000);
                                }
                            });
                            _IsUpdateThreadRunning = true;
                        }
                        
                    }


                }

            }
        }

    }

    /// <summary>
    /// A picker entry for one transmit channel. Its DataContext is bound to the live channel-name
    /// property, so a rename raises DataContextChanged and refreshes the owning view. ChannelName,
    /// Description and Subscription are derived from the id, the device name and the current name.
    /// </summary>
    public class ChannelDescriptor : ListBoxItem
    {
        public System.Windows.Data.CollectionView CollectionView { get; set; }
        private String _device = null;
        private String _channelName = null;
        private String _id = null;
        private RegistryObject.ObservableProperty ObservableChannelName;
 
        public ChannelDescriptor(String id, RegistryObject.ObservableProperty _ObservableChannelName, String device)
        {
            _id = id;
            ObservableChannelName = _ObservableChannelName;
            _device = device;

            if (_ObservableChannelName != null)
            {
                Binding B = new Binding();

                B.Source = _ObservableChannelName;
                B.Path = new System.Windows.PropertyPath("Value");
                B.Mode = BindingMode.OneWay;

                // One-way binding of DataContext to the property's Value makes DataContextChanged
                // fire whenever the channel name changes.
                this.SetBinding(DataContextProperty, B);
            }
            this.DataContextChanged += ChannelDescriptor_DataContextChanged;
        }

        void ChannelDescriptor_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Refreshing re-evaluates the whole view so grouping and display text pick up the new
            // name.
            if (CollectionView != null)
                CollectionView.Refresh();
        }

        public override string ToString()
        {
            return Subscription;
        }

        public String ChannelName
        {
            get
            {
                // Any exception, such as a missing property on the "(None)" entry or a null Value,
                // is swallowed and yields "".
                try
                {
                    return ObservableChannelName.Value.ToString();
                }
                catch
                {

                }

                return "";
            }
        }

        public String Device
        {
            get
            {
                return _device;
            }
        }

        public String Description
        {
            get
            {
                // Examples: a null id gives "(None)", "03" named Mic gives "03 - 'Mic'", and "03"
                // unnamed gives "03 - <no name>".
                return (_id == null ? "(None)" : _id + " - " + (ChannelName != "" ? "'" + ChannelName + "'" : "<no name>"));
            }
        }

        public String Subscription
        {
            get
            {
                // Examples: a null device gives "", "Mic" on Stage gives "Mic@Stage", and unnamed
                // channel "03" gives "03@Stage". This is the text matched against stored
                // subscriptions.
                return (Device == null ? "" : (ChannelName == "" ? _id : ChannelName) + "@" + Device);
            }
        }
    }
}

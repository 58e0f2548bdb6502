/*
 * Lets the user reorder a beam array's columns and save that order. figureOrder reads the stored
 * order from the Total Columns and Column Position attributes into beamOrder. The ColumnOrderItem
 * stack is built from that order and changed by up and down clicks, and setPositions reads it back
 * into posnOrder. setOrder compares the two strings to drive OrderMatch and OrderMatchChanged.
 * Saving writes posnOrder to the attributes in a background action and then re-reads the stored
 * order on the UI thread, and the order is also rebuilt when the bound InBeamsteering value turns
 * false.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using static ObveVan.DALROTO.Objects.Device;
using ObveVan.DALROTO.Objects;
using static ObveVan.DALROTO.Objects.Device.Message;

namespace ObveVan.DALROTO.Views.Devices.Beam
{
    public partial class ColumnOrderView : UserControl
    {
        public static readonly DependencyProperty ShowButtonProperty = DependencyProperty.Register("ShowButton", typeof(bool), typeof(ColumnOrderView), new PropertyMetadata(true));

        public bool ShowButton
        {
            get { return (bool)GetValue(ShowButtonProperty); }
            set { SetValue(ShowButtonProperty, value); }
        }

        public static readonly DependencyProperty OrderMatchProperty = DependencyProperty.Register("OrderMatch", typeof(bool), typeof(ColumnOrderView), new PropertyMetadata(false));

        public bool OrderMatch
        {
            // The getter calls setOrder before it reads, so reading OrderMatch refreshes it and
            // can raise OrderMatchChanged.
            get { setOrder(); return (bool)GetValue(OrderMatchProperty); }
        }

        public static readonly RoutedEvent OrderMatchChangedEvent = EventManager.RegisterRoutedEvent("OrderMatchChanged", RoutingStrategy.Bubble, typeof(RoutedEvent), typeof(ColumnOrderView));

        public event RoutedEventHandler OrderMatchChanged
        {
            add
            {
                AddHandler(OrderMatchChangedEvent, value);
            }
            remove
            {
                RemoveHandler(OrderMatchChangedEvent, value);
            }
        }

        /// <summary>
        /// Both strings list column numbers by position, separated by spaces, so "1 2 0" puts
        /// column 1 at position 0. beamOrder is the stored order and posnOrder is the shown order,
        /// and both start empty.
        /// </summary>
        string beamOrder = "", posnOrder = "";

        private static readonly DependencyProperty OrderFiguredProperty = DependencyProperty.Register("OrderFigured", typeof(bool), typeof(ColumnOrderView), 
            new PropertyMetadata(false, OnOrderFiguredChanged));

        private bool OrderFigured
        {
            get { return (bool)GetValue(OrderFiguredProperty); }
            set { SetValue(OrderFiguredProperty, value); }
        }

        private static void OnOrderFiguredChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ColumnOrderView view = obj as ColumnOrderView;
            if (view != null)
            {
                bool wasFigured = (args.NewValue as Nullable<bool>).Value;
                // The callback fires only on a change, and the default is false, so it rebuilds
                // only when the value goes from true to false. It re-reads the stored order, moves
                // the existing items to match it, and then refreshes posnOrder.
                if (!wasFigured)
                {
                    view.figureOrder();
                    view.arrangeOrder();
                    view.setPositions();
                }
            }
        }

        public ColumnOrderView()
        {
            InitializeComponent();
            
            Binding binding = new Binding("Value");
            binding.Source = InBeamsteering;
            binding.Mode = BindingMode.OneWay;
            this.SetBinding(ColumnOrderView.OrderFiguredProperty, binding);
        }

        private void VisibilityChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The stack is cleared on hide and rebuilt from the stored order on each show, so
            // edits that were not saved are dropped.
            if ((bool)e.NewValue)
            {
                if (TotalColumns.GetValue(ObjectsViewModel.DeviceAttributeControl.ValueProperty) != null)
                {
                    figureOrder();
                    string[] values = beamOrder.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                    for (int i = 0; i < values.Length; i++)
                    {
                        ColumnOrderItem order = new ColumnOrderItem(uint.Parse(values[i]));
                        order.UpClicked += orderItem_UpClicked;
                        order.DownClicked += orderItem_DownClicked;

                        ColumnStack.Children.Add(order);
                    }
                    setPositions();
                }
            }
            else
            {
                ColumnStack.Children.Clear();
            }
        }

        void orderItem_UpClicked(object sender, RoutedEventArgs e)
        {
            ColumnOrderItem parent = (ColumnOrderItem)sender;
            int idx = ColumnStack.Children.IndexOf(parent);
            // An up click moves the item one index later, and the last item stays where it is. For
            // example, with "0 1 2" shown, clicking up on column 1 gives "0 2 1".
            if (idx < 0 || idx >= ColumnStack.Children.Count - 1) return;

            ColumnStack.Children.RemoveAt(idx);
            ColumnStack.Children.Insert(idx + 1, parent);

            // Every move re-reads the whole stack, so posnOrder and OrderMatch follow each click.
            setPositions();
        }

        /// <summary>
        /// A down click moves the item to the previous index. If the item is already at index 0,
        /// it stays where it is.
        /// </summary>
        void orderItem_DownClicked(object sender, RoutedEventArgs e)
        {
            ColumnOrderItem parent = (ColumnOrderItem)sender;
            int idx = ColumnStack.Children.IndexOf(parent);
            if (idx <= 0) return;

            ColumnStack.Children.RemoveAt(idx);
            ColumnStack.Children.Insert(idx - 1, parent);

            setPositions();
        }

        private void setPositions()
        {
            string newOrder = "";

            for (int i = 0; i < ColumnStack.Children.Count; i++)
            {
                newOrder += (i != 0 ? " " : "") + (ColumnStack.Children[i] as ColumnOrderItem).ColumnNumText.Text;
                (ColumnStack.Children[i] as ColumnOrderItem).Position = i;
            }

            posnOrder = newOrder;
            setOrder();
        }

        private void arrangeOrder()
        {
            // For each position i, this finds the item whose text equals the i-th token and
            // reinserts it at i. It only moves items that already exist, so an empty stack stays
            // empty, and tokens with no matching item are skipped.
            string[] colIdxs = beamOrder.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < colIdxs.Length; i++)
            {
                int idx = -1;
                for (int x = 0; x < ColumnStack.Children.Count; x++)
                {
                    if ((ColumnStack.Children[x] as ColumnOrderItem).ColumnNumText.Text == colIdxs[i])
                    {
                        idx = x; break;
                    }
                }
                if (idx >= 0)
                {
                    ColumnOrderItem c = ColumnStack.Children[idx] as ColumnOrderItem;
                    ColumnStack.Children.RemoveAt(idx);
                    ColumnStack.Children.Insert(i, c);
                }
            }
        }

        private void figureOrder()
        {
            // This needs Total Columns and one Column Position attribute per column, and every one
            // of them must parse as an integer.
            Configuration cfg = ((RegistryObject)DataContext).Data as Configuration;

            int numItems = int.Parse(cfg.Attributes["Total Columns"].Value);
            String[] newOrder = new string[numItems];
            String basicOrder = "";
            
            for (int i = 0; i < numItems; i++)
            {
                int position = int.Parse(cfg.Attributes["Column Position "+i.ToString()].Value);
                // A position past the end falls back to the column's own index.
                if (position >= newOrder.Length) position = i;
                newOrder[position] = i.ToString();
                basicOrder += (i != 0 ? " " : "") + i.ToString();
            }

            // An empty slot means two columns claimed the same position, and then the identity
            // order is used. For example, positions 2, 0, 1 for columns 0, 1, 2 give "1 2 0",
            // while positions 0, 0, 1 leave slot 2 empty and give "0 1 2".
            int unsetItems = newOrder.Count(str => str == null);
            if (unsetItems == 0)
            {
                beamOrder = string.Join(" ", newOrder);
            }
            else
            {
                beamOrder = basicOrder;
            }

            setOrder();
        }

        private void setOrder()
        {
            // The result is true only when the strings are equal and not empty, and the event is
            // raised only when the flag actually flips.
            bool newVal = (beamOrder == posnOrder && beamOrder != "");
            if (newVal != (bool)GetValue(OrderMatchProperty))
            {
                this.SetValue(OrderMatchProperty, newVal);
                this.RaiseEvent(new RoutedEventArgs(ColumnOrderView.OrderMatchChangedEvent));
            }
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            if(DataContext != null)
            {
                Configuration device_configuration = (DataContext as RegistryObject).Data as Configuration;
                Device device = device_configuration.Device;

                // Writes the shown order back as Column Position attributes, where the column
                // shown at place i receives position i.
                string[] values = posnOrder.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < values.Length; i++)
                {
                    // This is the inverse of figureOrder: "1 2 0" sets Column Position 1 to 0,
                    // Column Position 2 to 1 and Column Position 0 to 2, and figureOrder reads
                    // that back as "1 2 0".
                    device_configuration.Attributes["Column Position " + values[i]].Value = i.ToString();
                }

                // The preset-zero route is chosen on the UI thread before the action is queued.
                bool onPresetZero = (WMLobePresent.DependencyValue == "False" && device_configuration.Attributes["7-Segment Display Dots.On"].Value == false.ToString());

                ThreadManager.Instance.AddAction(()=>
                    {
                        // With no Device, the order is saved through the configuration's own
                        // manager and the view is not refreshed.
                        if (device == null)
                        {
                            device_configuration.BeamSteeringManager.Save();
                        }
                        else
                        {
                            string result = "";
                            // do a save to first preset and load it
                            if (onPresetZero)
                            {
                                device.Attributes["Preset"].Value = "00";
                                result = device.BeamSteeringManager.SaveMetadataToColumnsPreset();
                                if (!result.Contains("Fail"))
                                {
                                    // SavingToDSP and InBeamsteering are set to true while the
                                    // preset loads. Only SavingToDSP also gets an explicit
                                    // OnPropertyChanged call.
                                    device.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();
                                    device.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();

                                    device.Attributes["InBeamsteering"].RegistryObject.ObservableProperties["Value"].Value = true.ToString();

                                    device.Attributes["Preset Address"].Value = "00";
                                    device.SendMessage("Preset.Load", FormatType.Binary);

                                    ThreadManager.Instance.AddAction(()=>
                                        {
                                            // The read-back is a second queued action. It waits
                                            // five seconds, then waits while the device reports a
                                            // network error, then waits one more second before it
                                            // calls GetFromDevice("FF").
                                            System.Threading.Thread.Sleep(5000);
                                            while (device.IsNetworkError) System.Threading.Thread.Sleep(100);
                                            System.Threading.Thread.Sleep(1000);
                                            device.BeamSteeringManager.GetFromDevice("FF");

                                            // The flags are cleared and the order is re-read on
                                            // the dispatcher, because figureOrder and setPositions
                                            // change dependency properties and the stack.
                                            this.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                device.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();
                                                device.Attributes["SavingToDSP"].RegistryObject.ObservableProperties["Value"].OnPropertyChanged();
                                                device.Attributes["InBeamsteering"].RegistryObject.ObservableProperties["Value"].Value = false.ToString();

                                                figureOrder();
                                                setPositions();
                                            }));
                                        },false,System.Threading.ThreadPriority.Normal,"");
                                }
                            }
                            else
                            {
                                // The order is refreshed on the UI thread whether or not
                                // SaveToColumns reported a failure.
                                result = device.BeamSteeringManager.SaveToColumns();
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    figureOrder();
                                    setPositions();
                                }));
                            }

                            // A failure from either route is shown with the device name. On the
                            // preset route, a failed save skips the load and the read-back, so
                            // both flags are left unchanged.
                            if (result.Contains("Fail"))
                            {
                                System.Windows.MessageBox.Show(result, "Beam Steer Failed! " + device.Name);
                            }
                        }

                    },false,System.Threading.ThreadPriority.Normal,"");
            }
        }
    }
}

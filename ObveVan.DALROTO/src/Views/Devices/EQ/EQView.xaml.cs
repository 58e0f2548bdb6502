/*
 * Lets the user edit an equalizer's filters, one filter at a time, through one shared set of
 * editor controls. Building the view is deferred to the dispatcher, and the group-mode constructor
 * then swaps the per-device menu items and graph filters for the group ones. Choosing a filter
 * from the menu rebinds the editor controls two-way to that filter's named attribute elements, and
 * swaps the bypass button's template. The flatten handler sets every group filter's bypass value,
 * and the graph and engineering handlers open a control in a dimmed overlay on the main window's
 * control center.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.ObjectsViewModel;
using ObveVan.DALROTO.Framework.Wpf.Controls;
using ObveVan.DALROTO.Objects;
using static ObveVan.DALROTO.Objects.Device;
using ObveVan.DALROTO.ObjectsViewModel.Properties;
using ObveVan.DALROTO.Views.ControlCenter;
using MessageBoxButton = System.Windows.MessageBoxButton;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace ObveVan.DALROTO.Views.Devices.EQ
{
    public partial class EQView : UserControl
    {
        /// <summary>
        /// InitializeComponent runs inside a Background-priority dispatcher operation, so the
        /// constructor returns before the XAML is loaded, and every named element is null until
        /// that operation has run.
        /// </summary>
        public EQView()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                InitializeComponent();

                // Gives the filter menu the view's own name scope, so name lookups made from
                // inside the menu resolve against the names registered for the view.
                NameScope.SetNameScope(this.filterMenu, NameScope.GetNameScope(this));

                // These three strings are the only items of the pass-type selector; its
                // SelectedItem is bound to the filter's type value, so a stored type must equal
                // one of them exactly to show as selected.
                var types = new[] { "Bessel", "Butterworth" , "Linkwitz-Riley" };
                this.filterPassType.ItemsSource = types;
            }));
        }

        /// <summary>
        /// Set only by the group-mode constructor's deferred action; FilterMenuItemClick reads it
        /// to choose between the Group-prefixed and the per-device attribute elements and
        /// templates.
        /// </summary>
        private bool groupMode = false;

        /// <summary>
        /// The chained this() queues its action first, and both actions use Background priority, so
        /// they run in queue order: InitializeComponent has already run, and the named elements
        /// exist, by the time this body runs.
        /// </summary>
        public EQView(bool GroupMode)
            : this()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                groupMode = GroupMode;
                if (groupMode)
                {
                    // The graph draws the group filters instead of the user filters.
                    eqViewGraph.ShowGroupFilters = true;
                    eqViewGraph.ShowUserFilters = false;

                    // Hides all twelve per-device menu items and shows the eight group items. No
                    // group item exists for EQ 5 to EQ 8, which matches FilterMenuItemClick
                    // ignoring groupMode for those bands.
                    filterMenuHighPassItem.Visibility = Visibility.Collapsed;
                    filterMenuLowPassItem.Visibility = Visibility.Collapsed;
                    filterMenuHighShelfItem.Visibility = Visibility.Collapsed;
                    filterMenuLowShelfItem.Visibility = Visibility.Collapsed;
                    filterMenuEQ1Item.Visibility = Visibility.Collapsed;
                    filterMenuEQ2Item.Visibility = Visibility.Collapsed;
                    filterMenuEQ3Item.Visibility = Visibility.Collapsed;
                    filterMenuEQ4Item.Visibility = Visibility.Collapsed;
                    filterMenuEQ5Item.Visibility = Visibility.Collapsed;
                    filterMenuEQ6Item.Visibility = Visibility.Collapsed;
                    filterMenuEQ7Item.Visibility = Visibility.Collapsed;
                    filterMenuEQ8Item.Visibility = Visibility.Collapsed;

                    filterMenuGroupHighPassItem.Visibility = Visibility.Visible;
                    filterMenuGroupLowPassItem.Visibility = Visibility.Visible;
                    filterMenuGroupHighShelfItem.Visibility = Visibility.Visible;
                    filterMenuGroupLowShelfItem.Visibility = Visibility.Visible;
                    filterMenuGroupEQ1Item.Visibility = Visibility.Visible;
                    filterMenuGroupEQ2Item.Visibility = Visibility.Visible;
                    filterMenuGroupEQ3Item.Visibility = Visibility.Visible;
                    filterMenuGroupEQ4Item.Visibility = Visibility.Visible;

                    // Calls the menu handler directly with the hidden per-device high pass item;
                    // the handler reads only the item's header and never uses the null event args.
                    // Because groupMode is already true, a "High Pass" header makes the editor
                    // start on the group high pass filter.
                    this.FilterMenuItemClick(filterMenuHighPassItem, null);

                    // Binds the overall bypass button two-way to the Value of the element named
                    // GroupEQBypass, so in group mode that button reads and writes the group-wide
                    // bypass. ElementName resolution depends on the name scope set up at load.
                    var toggleBinding = new CultureBinding("Value");
                    toggleBinding.ElementName = "GroupEQBypass";
                    toggleBinding.Mode = BindingMode.TwoWay;
                    this.eqBypass.SetBinding(StateToggleButton.ToggleButtonStateProperty, toggleBinding);
                }

            }));
        }



        /// <summary>
        /// Expects DataContext to be a RegistryObject whose Data is a Configuration; otherwise the
        /// as casts yield null and the property access throws. The FilterControl shares this view's
        /// DataContext and is hosted in a black border with alpha 220 of 255, about 86 percent
        /// opaque, laid over the control center.
        /// </summary>
        void Graph_MouseUp(object sender, MouseButtonEventArgs e)
        {
            var overlay = new Border
            {
                Background = new SolidColorBrush(Color.FromArgb(220, 0, 0, 0)),
            };

            // The flag is true only when ConfigurationType equals "Device Group" under C# string
            // equality, which is ordinal and case-sensitive.
            var filterControl = new FilterControl(((this.DataContext as RegistryObject).Data as Configuration).ConfigurationType == "Device Group")
            {
                DataContext = this.DataContext,
                Padding = new Thickness(100d,10d,100d,10d)
            };

            overlay.Child = filterControl;

            // Takes the ControlCenterView that VisualHelpers.GetChildOfType finds under the
            // application's main window; the overlay covers that view and not the whole window.
            var mainwindow = VisualHelpers.GetChildOfType<ControlCenterView>(Application.Current.MainWindow);

            var overlayDisposable = OverlayAdorner<Border>.Overlay(mainwindow, overlay);

            // Keeps the value returned by Overlay in the control's Tag, so code holding the
            // control can reach the overlay it sits in.
            filterControl.Tag = overlayDisposable;
        }

        /// <summary>
        /// Rebinds the shared editor to the filter named by the clicked item's header. The
        /// frequency field and the bypass button are bound for every filter. Gain, bandwidth, slope
        /// and type are bound only for the filter kinds that use them, and the other controls are
        /// collapsed.
        /// </summary>
        private void FilterMenuItemClick(object sender, RoutedEventArgs e)
        {
            var menuItem = (MenuItem)sender;

            // Each binding reads the "Value" property of whichever named attribute element the
            // switch assigns as its Source.
            var valueBinding = new CultureBinding("Value");
            var frequencyBinding = new CultureBinding("Value");
            // These stay null for filter kinds that lack the setting. The matching control then
            // keeps whatever binding an earlier selection gave it and is only collapsed.
            CultureBinding gainBinding = null;
            CultureBinding bandwidthBinding = null;
            CultureBinding slopeBinding = null;
            CultureBinding typeBinding = null;

            // A header that matches no case leaves both required bindings without a Source. They
            // are still applied below and resolve "Value" against the target control's
            // DataContext.
            switch (menuItem.Header.ToString())
            {
                case "High Pass":
                    // In group mode each filter maps to the Group-prefixed element and template.
                    // For example, "High Pass" uses GroupHighPassBypass and
                    // "GroupHighPassTemplate" instead of HighPassBypass and "HighPassTemplate".
                    valueBinding.Source = this.groupMode ? this.GroupHighPassBypass : this.HighPassBypass;
                    frequencyBinding.Source = this.groupMode ? this.GroupHighPassFrequency : this.HighPassFrequency;
                    slopeBinding = new CultureBinding("Value"){Source = this.groupMode ? this.GroupHighPassSlope : this.HighPassSlope};
                    typeBinding = new CultureBinding("Value"){Source = this.groupMode ? this.GroupHighPassType : this.HighPassType};

                    // FindResource throws if no resource has the key, so every case's template key
                    // must exist in this view's resource lookup path.
                    this.filterBypassButton.Template = this.FindResource(this.groupMode ? "GroupHighPassTemplate" : "HighPassTemplate") as ControlTemplate;
                    // Pass filters show slope and type but no gain or bandwidth, shelves show only
                    // gain, and EQ bands show gain and bandwidth.
                    this.GainPanel.Visibility = Visibility.Collapsed;
                    this.filterBandwidth.Visibility = Visibility.Collapsed;
                    this.filterPassSlope.Visibility = Visibility.Visible;
                    this.filterPassType.Visibility = Visibility.Visible;

                    break;

                case "Low Shelf":
                    valueBinding.Source = this.groupMode ? this.GroupLowShelfBypass : this.LowShelfBypass;
                    frequencyBinding.Source = this.groupMode ? this.GroupLowShelfFrequency : this.LowShelfFrequency;
                    gainBinding = new CultureBinding("Value"){Source = this.groupMode ? this.GroupLowShelfGain : this.LowShelfGain};

                    this.filterBypassButton.Template = this.FindResource(this.groupMode ? "GroupLowShelfTemplate" : "LowShelfTemplate") as ControlTemplate;
                    this.GainPanel.Visibility = Visibility.Visible;
                    this.filterBandwidth.Visibility = Visibility.Collapsed;
                    this.filterPassSlope.Visibility = Visibility.Collapsed;
                    this.filterPassType.Visibility = Visibility.Collapsed;

                    break;

                case "EQ 1":
                    valueBinding.Source = this.groupMode ? this.GroupEQ1Bypass : this.EQ1Bypass;
                    frequencyBinding.Source = this.groupMode ? this.GroupEQ1Frequency : this.EQ1Frequency;
                    gainBinding = new CultureBinding("Value") { Source = this.groupMode ? this.GroupEQ1Gain : this.EQ1Gain };
                    bandwidthBinding = new CultureBinding("Value") { Source = this.groupMode ? this.GroupEQ1Bandwidth : this.EQ1Bandwidth };

                    this.filterBypassButton.Template = this.FindResource(this.groupMode ? "GroupEQ1Template" : "EQ1Template") as ControlTemplate;
                    this.GainPanel.Visibility = Visibility.Visible;
                    this.filterBandwidth.Visibility = Visibility.Visible;
                    this.filterPassSlope.Visibility = Visibility.Collapsed;
                    this.filterPassType.Visibility = Visibility.Collapsed;

                    break;

                case "EQ 2":
                    valueBinding.Source = this.groupMode ? this.GroupEQ2Bypass : this.EQ2Bypass;
                    frequencyBinding.Source = this.groupMode ? this.GroupEQ2Frequency : this.EQ2Frequency;
                    gainBinding = new CultureBinding("Value") { Source = this.groupMode ? this.GroupEQ2Gain : this.EQ2Gain };
                    bandwidthBinding = new CultureBinding("Value") { Source = this.groupMode ? this.GroupEQ2Bandwidth : this.EQ2Bandwidth };

                    this.filterBypassButton.Template = this.FindResource(this.groupMode ? "GroupEQ2Template" : "EQ2Template") as ControlTemplate;
                    this.GainPanel.Visibility = Visibility.Visible;
                    this.filterBandwidth.Visibility = Visibility.Visible;
                    this.filterPassSlope.Visibility = Visibility.Collapsed;
                    this.filterPassType.Visibility = Visibility.Collapsed;

                    break;

                case "EQ 3":
                    valueBinding.Source = this.groupMode ? this.GroupEQ3Bypass : this.EQ3Bypass;
                    frequencyBinding.Source = this.groupMode ? this.GroupEQ3Frequency : this.EQ3Frequency;
                    gainBinding = new CultureBinding("Value") { Source = this.groupMode ? this.GroupEQ3Gain : this.EQ3Gain };
                    bandwidthBinding = new CultureBinding("Value") { Source = this.groupMode ? this.GroupEQ3Bandwidth : this.EQ3Bandwidth };

                    this.filterBypassButton.Template = this.FindResource(this.groupMode ? "GroupEQ3Template" : "EQ3Template") as ControlTemplate;
                    this.GainPanel.Visibility = Visibility.Visible;
                    this.filterBandwidth.Visibility = Visibility.Visible;
                    this.filterPassSlope.Visibility = Visibility.Collapsed;
                    this.filterPassType.Visibility = Visibility.Collapsed;

                    break;

                case "EQ 4":
                    valueBinding.Source = this.groupMode ? this.GroupEQ4Bypass : this.EQ4Bypass;
                    frequencyBinding.Source = this.groupMode ? this.GroupEQ4Frequency : this.EQ4Frequency;
                    gainBinding = new CultureBinding("Value") { Source = this.groupMode ? this.GroupEQ4Gain : this.EQ4Gain };
                    bandwidthBinding = new CultureBinding("Value") { Source = this.groupMode ? this.GroupEQ4Bandwidth : this.EQ4Bandwidth };

                    this.filterBypassButton.Template = this.FindResource(this.groupMode ? "GroupEQ4Template" : "EQ4Template") as ControlTemplate;
                    this.GainPanel.Visibility = Visibility.Visible;
                    this.filterBandwidth.Visibility = Visibility.Visible;
                    this.filterPassSlope.Visibility = Visibility.Collapsed;
                    this.filterPassType.Visibility = Visibility.Collapsed;

                    break;

                case "EQ 5":
                    // EQ 5 to EQ 8 ignore groupMode and always bind the per-device elements; in
                    // group mode their menu items are hidden.
                    valueBinding.Source = this.EQ5Bypass;
                    frequencyBinding.Source = this.EQ5Frequency;
                    gainBinding = new CultureBinding("Value") { Source = this.EQ5Gain };
                    bandwidthBinding = new CultureBinding("Value") { Source = this.EQ5Bandwidth };

                    this.filterBypassButton.Template = this.FindResource("EQ5Template") as ControlTemplate;
                    this.GainPanel.Visibility = Visibility.Visible;
                    this.filterBandwidth.Visibility = Visibility.Visible;
                    this.filterPassSlope.Visibility = Visibility.Collapsed;
                    this.filterPassType.Visibility = Visibility.Collapsed;

                    break;

                case "EQ 6":
                    valueBinding.Source = this.EQ6Bypass;
                    frequencyBinding.Source = this.EQ6Frequency;
                    gainBinding = new CultureBinding("Value") { Source = this.EQ6Gain };
                    bandwidthBinding = new CultureBinding("Value") { Source = this.EQ6Bandwidth };

                    this.filterBypassButton.Template = this.FindResource("EQ6Template") as ControlTemplate;
                    this.GainPanel.Visibility = Visibility.Visible;
                    this.filterBandwidth.Visibility = Visibility.Visible;
                    this.filterPassSlope.Visibility = Visibility.Collapsed;
                    this.filterPassType.Visibility = Visibility.Collapsed;

                    break;

                case "EQ 7":
                    valueBinding.Source = this.EQ7Bypass;
                    frequencyBinding.Source = this.EQ7Frequency;
                    gainBinding = new CultureBinding("Value") { Source = this.EQ7Gain };
                    bandwidthBinding = new CultureBinding("Value") { Source = this.EQ7Bandwidth };

                    this.filterBypassButton.Template = this.FindResource("EQ7Template") as ControlTemplate;
                    this.GainPanel.Visibility = Visibility.Visible;
                    this.filterBandwidth.Visibility = Visibility.Visible;
                    this.filterPassSlope.Visibility = Visibility.Collapsed;
                    this.filterPassType.Visibility = Visibility.Collapsed;

                    break;

                case "EQ 8":
                    valueBinding.Source = this.EQ8Bypass;
                    frequencyBinding.Source = this.EQ8Frequency;
                    gainBinding = new CultureBinding("Value") { Source = this.EQ8Gain };
                    bandwidthBinding = new CultureBinding("Value") { Source = this.EQ8Bandwidth };

                    this.filterBypassButton.Template = this.FindResource("EQ8Template") as ControlTemplate;
                    this.GainPanel.Visibility = Visibility.Visible;
                    this.filterBandwidth.Visibility = Visibility.Visible;
                    this.filterPassSlope.Visibility = Visibility.Collapsed;
                    this.filterPassType.Visibility = Visibility.Collapsed;

                    break;

                case "High Shelf":
                    valueBinding.Source = this.groupMode ? this.GroupHighShelfBypass : this.HighShelfBypass;
                    frequencyBinding.Source = this.groupMode ? this.GroupHighShelfFrequency : this.HighShelfFrequency;
                    gainBinding = new CultureBinding("Value"){Source = this.groupMode ? this.GroupHighShelfGain : this.HighShelfGain};

                    this.filterBypassButton.Template = this.FindResource(this.groupMode ? "GroupHighShelfTemplate" : "HighShelfTemplate") as ControlTemplate;
                    this.GainPanel.Visibility = Visibility.Visible;
                    this.filterBandwidth.Visibility = Visibility.Collapsed;
                    this.filterPassSlope.Visibility = Visibility.Collapsed;
                    this.filterPassType.Visibility = Visibility.Collapsed;

                    break;

                case "Low Pass":
                    valueBinding.Source = this.groupMode ? this.GroupLowPassBypass : this.LowPassBypass;
                    frequencyBinding.Source = this.groupMode ? this.GroupLowPassFrequency : this.LowPassFrequency;
                    slopeBinding = new CultureBinding("Value") { Source = this.groupMode ? this.GroupLowPassSlope : this.LowPassSlope };
                    typeBinding = new CultureBinding("Value") { Source = this.groupMode ? this.GroupLowPassType : this.LowPassType };

                    this.filterBypassButton.Template = this.FindResource(this.groupMode ? "GroupLowPassTemplate" : "LowPassTemplate") as ControlTemplate;
                    this.GainPanel.Visibility = Visibility.Collapsed;
                    this.filterBandwidth.Visibility = Visibility.Collapsed;
                    this.filterPassSlope.Visibility = Visibility.Visible;
                    this.filterPassType.Visibility = Visibility.Visible;

                    break;
            }

            // With TwoWay and PropertyChanged, every change in the editor is written to the
            // attribute element at once instead of on focus loss, and changes to the element show
            // in the editor.
            valueBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            valueBinding.Mode = BindingMode.TwoWay;

            frequencyBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            frequencyBinding.Mode = BindingMode.TwoWay;


            // SetBinding replaces the binding that the previous selection left on each property,
            // so only the chosen filter is edited.
            this.filterBypassButton.SetBinding(StateToggleButton.ToggleButtonStateProperty, valueBinding);
            this.filterFrequency.SetBinding(NumericTextBox.ValueProperty, frequencyBinding);

            if (gainBinding != null)
            {
                gainBinding.Mode = BindingMode.TwoWay;
                gainBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.filterGain.SetBinding(NumericTextBox.ValueProperty, gainBinding);
            }

            if (bandwidthBinding != null)
            {
                bandwidthBinding.Mode = BindingMode.TwoWay;
                bandwidthBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                this.filterBandwidth.SetBinding(NumericTextBox.ValueProperty, bandwidthBinding);
            }

            if (slopeBinding != null)
            {
                slopeBinding.Mode = BindingMode.TwoWay;
                slopeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                // Slope is bound through SelectedIndex, so the stored value is a zero-based
                // position in the slope selector's items, not the item itself.
                this.filterPassSlope.SetBinding(Selector.SelectedIndexProperty, slopeBinding);
            }

            if (typeBinding != null)
            {
                typeBinding.Mode = BindingMode.TwoWay;
                typeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                // Type is bound through SelectedItem, so the value moves as one of the three
                // strings set at load.
                this.filterPassType.SetBinding(Selector.SelectedItemProperty, typeBinding);
            }
        }

        /// <summary>
        /// Sets the bypass Value of all eight group filters (the two passes, the two shelves and EQ
        /// 1 to EQ 4) to the string "True". These are the group filters the menu offers; per-device
        /// filters are left as they are. An editor control bound to one of these elements shows the
        /// change through its Value binding.
        /// </summary>
        private void OnGEQFlattenClick(object sender, RoutedEventArgs e)
        {
            this.GroupLowPassBypass.SetValue(DeviceAttributeControl.ValueProperty, "True");
            this.GroupLowShelfBypass.SetValue(DeviceAttributeControl.ValueProperty, "True");
            this.GroupEQ1Bypass.SetValue(DeviceAttributeControl.ValueProperty, "True");
            this.GroupEQ2Bypass.SetValue(DeviceAttributeControl.ValueProperty, "True");
            this.GroupEQ3Bypass.SetValue(DeviceAttributeControl.ValueProperty, "True");
            this.GroupEQ4Bypass.SetValue(DeviceAttributeControl.ValueProperty, "True");
            this.GroupHighPassBypass.SetValue(DeviceAttributeControl.ValueProperty, "True");
            this.GroupHighShelfBypass.SetValue(DeviceAttributeControl.ValueProperty, "True");
        }

        /// <summary>
        /// Mirrors Graph_MouseUp but hosts an ENGControl. It has the same precondition on
        /// DataContext, the same "Device Group" flag, the same dimmed overlay on the control
        /// center, and the same storage of the overlay value in Tag.
        /// </summary>
        private void engEQButton_Click(object sender, RoutedEventArgs e)
        {
            var overlay = new Border
            {
                Background = new SolidColorBrush(Color.FromArgb(220, 0, 0, 0)),
            };

            var filterControl = new ENGControl(((this.DataContext as RegistryObject).Data as Configuration).ConfigurationType == "Device Group")
            {
                DataContext = this.DataContext,
                Padding = new Thickness(100d, 10d, 100d, 10d)
            };

            overlay.Child = filterControl;

            var mainwindow = VisualHelpers.GetChildOfType<ControlCenterView>(Application.Current.MainWindow);

            var overlayDisposable = OverlayAdorner<Border>.Overlay(mainwindow, overlay);

            filterControl.Tag = overlayDisposable;
        }
    }
}

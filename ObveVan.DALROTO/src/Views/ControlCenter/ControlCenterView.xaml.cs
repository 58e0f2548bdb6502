using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ObveVan.DALROTO.ObjectModel.Settings;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Views.ControlCenter.Views;
using ObveVan.DALROTO.Views.Devices;

namespace ObveVan.DALROTO.Views.ControlCenter
{
    /// <summary>
    /// Interaction logic for ControlCenterView.xaml. The device screens lay their editors over
    /// this page. Each device in a rack has a menu that opens the control-center pop-ups with the
    /// device's configuration.
    /// </summary>
    public partial class ControlCenterView : Page
    {
        // Set once settings are copied, so paste has a source.
        private static bool _hasCopy;

        public ControlCenterView()
        {
            InitializeComponent();
            // The device screens' editor overlays disable the shell's close button held here.
            Tag = ShellWindow.Button_CloseApplication;
            ProjectRack.ZoneDevicesListBox.ContextMenu = createDeviceMenu(ProjectRack.ZoneDevicesListBox);
            ZoneRacks.Rack.ZoneDevicesListBox.ContextMenu = createDeviceMenu(ZoneRacks.Rack.ZoneDevicesListBox);
        }

        private ContextMenu createDeviceMenu(ListBox devices)
        {
            var menu = new ContextMenu();
            addItem(menu, devices, "Copy Settings", configuration =>
            {
                DeviceControl.CopiedDeviceConfiguration = configuration.Data as Device.Configuration;
                _hasCopy = true;
            });
            addItem(menu, devices, "Paste Settings...", configuration =>
            {
                if (!_hasCopy)
                    return;
                var paste = new UserControl_Paste { DeviceConfiguration_Paste = configuration.Data as Device.Configuration };
                paste.DataContext = DeviceControl.CopiedDeviceConfiguration.RegistryObject;
                showWindow("Paste Settings", paste, null);
            });
            addItem(menu, devices, "Move to Group...", configuration => showPopup(new MoveDeviceView(), configuration));
            addItem(menu, devices, "Swap Virtual Device...", configuration => showPopup(new UserControl_AddVirtualDevice(), configuration));
            addItem(menu, devices, "IP Settings...", configuration => showWindow("IP Settings", new UserControl_DeviceIPSettings(), configuration));
            addItem(menu, devices, "Locate With Audio...", configuration => showWindow("Locate With Audio", new UserControl_LocateWithAudio(), configuration));
            // Firmware is managed only while the update is unlocked on the advanced settings page.
            addItem(menu, devices, "Manage Firmware...", configuration =>
            {
                if (AdvancedSettingsManager.Instance.EnableFirmwareUpdate)
                    showWindow("Manage Firmware", new UserControl_ManageFirmware(), configuration);
            });
            return menu;
        }

        /// <summary>
        /// The item acts on the device selected in the rack, which must be a configuration.
        /// </summary>
        private static void addItem(ContextMenu menu, ListBox devices, string header, System.Action<RegistryObject> action)
        {
            var item = new MenuItem { Header = header };
            item.Click += (sender, e) =>
            {
                var configuration = devices.SelectedItem as RegistryObject;
                if (configuration != null && configuration.Data is Device.Configuration)
                    action(configuration);
            };
            menu.Items.Add(item);
        }

        /// <summary>
        /// The pop-up closes itself once its choice is made, or when the user clicks elsewhere.
        /// </summary>
        private static void showPopup(UserControl view, RegistryObject configuration)
        {
            var popup = new Popup { Child = view, StaysOpen = false, Placement = PlacementMode.MousePoint };
            view.DataContext = configuration;
            popup.IsOpen = true;
        }

        private static void showWindow(string title, UserControl view, RegistryObject configuration)
        {
            var window = new Window
            {
                Title = title,
                Content = view,
                Owner = Application.Current.MainWindow,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            if (configuration != null)
                view.DataContext = configuration;
            window.ShowDialog();
        }
    }
}

/*
 * Runs the settings page. The constructor resolves five child setting controllers once. Each load
 * lists them in Settings and disables line-array calculations and the shell's close button. Going
 * back navigates away, turns both on again, and re-applies the saved Core log level. It then
 * queues background work that pushes the fault relay setting to every active device. OnLoaded and
 * onGoBack must run as a pair; otherwise calculations or the close button stay disabled after the
 * page is gone.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Unity;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.ObjectModel.Settings;
using System.Windows;
using ObveVan.DALROTO.Framework;
using System.Threading;
using ObveVan.DALROTO.Views.Settings.ViewModels;

namespace ObveVan.DALROTO.Views.Settings
{
    [ViewModelBinder(View = typeof(SettingsView))]
    public class SettingsViewController : ViewController, ISettingsViewController
    {
        /// <summary>
        /// The five child controllers are resolved only in the constructor and re-added on every
        /// load, so the same instances are shown on each visit to the page.
        /// </summary>
        private ThemeSettingViewController _themeSettingViewController;
        private BeamWareSettingViewController _beamwareSettingViewController;
        private GeneralSettingViewController _generalSettingViewController;
        private AdvancedSettingViewController _advancedSettingViewController;
        private DDMSettingViewController _DDMSettingViewController;

        public SettingsViewController(IUnityContainer container) : base(container)
        {
            Title = "Settings";
            GoBackCommand = new DelegateCommand(onGoBack);
            ShowSettingView = new DelegateCommand(onShowSettingView);
            // Starts empty; OnLoaded fills it each time the page loads.
            Settings = new ObservableCollection<ViewController>();
            
            _themeSettingViewController = container.Resolve<ThemeSettingViewController>();
            _beamwareSettingViewController = container.Resolve<BeamWareSettingViewController>();
            _generalSettingViewController = container.Resolve<GeneralSettingViewController>();
            _advancedSettingViewController = container.Resolve<AdvancedSettingViewController>();
            _DDMSettingViewController = container.Resolve<DDMSettingViewController>();
        }

        public ObservableCollection<ViewController> Settings { get; set; }

        public ICommand GoBackCommand { get; set; }
        
        public ICommand ShowSettingView { get; set; }

        private void onShowSettingView(object obj)
        {
        }

        /// <summary>
        /// Undoes what OnLoaded set, then syncs device fault relays with
        /// AdvancedSettingsManager.FaultRelayNormallyOpen on the ThreadManager queue rather than on
        /// the caller's thread.
        /// </summary>
        private void onGoBack(object obj)
        {
            // Go back to the previous page
            NavigationService.GoBack();

            // Restore Core log level
            try
            {
                ((RegistryObjectCollection)SystemRegistry.Instance["Core"])[0].ObservableProperties["LogLevel"].Value = GeneralSettingsManager.Instance.LogLevel;
            }
            catch
            {
            }

            // Restore the close button and enable calculations
            ShellWindow.Button_CloseApplication.IsEnabled = true;
            // Counterpart of the flag set in OnLoaded.
            BeamWare1.LineArrayApplication.DisableCalculations = false;

            // Restore fault relay state
            ThreadManager.Instance.AddAction(() =>
            {
                // The attribute string is compared with bool.ToString(), which gives "True" or
                // "False". For example, with the setting true and an attribute of "False", the
                // device counts as changed. Inactive devices are left as they are.
                foreach (RegistryObject ro in SystemRegistry.Instance[typeof(Device)])
                {
                    // Skip the devices that are off-line
                    if (((Device)ro.Data).IsActive)
                    {
                        // Check if the Fault Normally Open setting has been changed
                        if (((Device)ro.Data).Attributes["Fault Normally Open"].Value != AdvancedSettingsManager.Instance.FaultRelayNormallyOpen.ToString())
                        {
                            // Apply the new setting to all the CobraNet devices
                            if (((Device)ro.Data).IsCobraNet)
                            {
                                // For CobraNet devices this code only sends a message and does not
                                // write the attribute.
                                string message = "Fault.";
                                // Right now, only the Iconyx devices follow the Relay Mode AttributeTag
                                if (((Device)ro.Data).IsIconyx)
                                {
                                    // Iconyx devices get the explicit state: "Fault.On" when
                                    // normally open is true, "Fault.Off" otherwise.
                                    message += AdvancedSettingsManager.Instance.FaultRelayNormallyOpen ? "On" : "Off";
                                    ((Device)ro.Data).SendMessage(message);
                                }
                                // The other CobraNet devices have no relay mode, so the fault state is toggled
                                else
                                {
                                    // Other CobraNet devices get "Fault.Toggle", which flips their
                                    // current state instead of setting it.
                                    message += "Toggle";
                                    if (AdvancedSettingsManager.Instance.FaultRelayNormallyOpen.ToString() != ((Device)ro.Data).Attributes["Fault Normally Open"].Value)
                                    {
                                        ((Device)ro.Data).SendMessage(message);
                                    }
                                }
                            }
                            // Just update the attribute for non-CobraNet devices
                            else
                            {
                                ((Device)ro.Data).Attributes["Fault Normally Open"].Value = AdvancedSettingsManager.Instance.FaultRelayNormallyOpen.ToString();
                            }
                        }
                    }
                }
            }, false, ThreadPriority.Normal);
        }

        /// <summary>
        /// Clearing first stops repeated loads from adding the five controllers twice. The order of
        /// the Add calls is the order of the entries in Settings.
        /// </summary>
        public override void OnLoaded()
        {
            base.OnLoaded();
            Settings.Clear();
            _themeSettingViewController.Name = "Display";
            Settings.Add(_themeSettingViewController);
            Settings.Add(_generalSettingViewController);
            Settings.Add(_beamwareSettingViewController);
            Settings.Add(_advancedSettingViewController);
            Settings.Add(_DDMSettingViewController);

            // Disable calculations while in settings page
            BeamWare1.LineArrayApplication.DisableCalculations = true;

            // Disable closing while in settings page
            ShellWindow.Button_CloseApplication.IsEnabled = false;
        }
    }
}

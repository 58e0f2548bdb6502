/*
 * Exposes three advanced switches whose values live in AdvancedSettingsManager. Each setter
 * ignores an unchanged value. Otherwise it writes the manager, persists all three switches through
 * ISettingsService, and then raises the change notification. Persisting loads the full config
 * synchronously and stores the two booleans. It then either stamps the firmware-update entry with
 * the current UTC time or removes it, and starts the save.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Unity;
using Unity.Injection;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.ObjectModel.Settings;
using ObveVan.DALROTO.Services;
using ObveVan.DALROTO.Settings;

namespace ObveVan.DALROTO.Views.Settings.ViewModels
{
    internal sealed class AdvancedSettingViewController : SettingViewController
    {
        public AdvancedSettingViewController(IUnityContainer container) : base(container)
        {
            ApplySettingsCommand = new DelegateCommand(onApplySettings);
            Container.RegisterType<AdvancedSettingViewController>(new InjectionConstructor(typeof(IUnityContainer)));


        }


        #region Overrides of ISettingTabViewModel

        public override string Name
        {
            get { return "Advanced"; }
        }

        #endregion

        #region Delegates

        public DelegateCommand ApplySettingsCommand { get; set; }

        #endregion

        #region Settings

        #region OC Test

        public bool ManualOpenCoil
        {
            get { return AdvancedSettingsManager.Instance.ManualOpenCoil; }
            set
            {
                // The equality guard keeps a binding that writes back the same value from
                // triggering another save and notification.
                if (ManualOpenCoil == value) return;
                AdvancedSettingsManager.Instance.ManualOpenCoil = value;

                // Applies the Setting
                onApplySettings(null);

                // Notifies the UI
                OnPropertyChanged("ManualOpenCoil");
            }
        }

        #endregion

        #region Fault Relay State

        public bool FaultRelayNormallyOpen
        {
            get { return AdvancedSettingsManager.Instance.FaultRelayNormallyOpen; }
            set
            {
                if (FaultRelayNormallyOpen == value) return;
                // Only the stored flag changes here. Devices are updated when the settings page's
                // back command runs.
                AdvancedSettingsManager.Instance.FaultRelayNormallyOpen = value;
                // Applies the Setting
                onApplySettings(null);

                // Notifies the UI
                OnPropertyChanged("FaultRelayNormallyOpen");
            }
        }

        #endregion

        #region Firmware Update

        /// <summary>
        /// Stored as a flag. When persisted, true becomes a timestamp entry and false removes that
        /// entry.
        /// </summary>
        public bool EnableFirmwareUpdate
        {
            get { return AdvancedSettingsManager.Instance.EnableFirmwareUpdate; }
            set
            {
                if (EnableFirmwareUpdate == value) return;
                AdvancedSettingsManager.Instance.EnableFirmwareUpdate = value;

                // Applies the Setting
                onApplySettings(null);

                // Notifies the UI
                OnPropertyChanged("EnableFirmwareUpdate");
            }
        }

        #endregion

        /// <summary>
        /// Called by every setter and by ApplySettingsCommand. It always rewrites all three
        /// settings, not just the one that changed.
        /// </summary>
        protected override void onApplySettings(object obj)
        {
            ISettingsService settingsService = Container.Resolve<ISettingsService>();
            Task<SettingsConfig> taskGetAll = settingsService.GetAllAsync();
            // Blocks the calling thread until the config is loaded, so the later Result read
            // returns at once.
            taskGetAll.Wait();
            SettingsConfig config = taskGetAll.Result;

            // OC Test Mode
            applySetting(settingsService, config, "ManualOpenCoil", ManualOpenCoil);

            // Fault Relay Normally Open
            applySetting(settingsService, config, "FaultRelayNormallyOpen", FaultRelayNormallyOpen);

            // Unlock Firmware Update
            if (EnableFirmwareUpdate)
            {
                // Formatting UTC now in en-US and parsing it back drops the fractional seconds.
                // For example, 14:05:07.832 becomes 14:05:07.000, and the parsed value has
                // Unspecified kind.
                CultureInfo usCulture = new CultureInfo("en-US");
                DateTime then;
                if (DateTime.TryParse(DateTime.UtcNow.ToString(usCulture), usCulture, DateTimeStyles.None, out then))
                    applySetting(settingsService, config, "EnableFirmwareUpdate", then);
                else
                    applySetting(settingsService, config, "EnableFirmwareUpdate", DateTime.UtcNow);
            }
            else
                removeSetting(settingsService, config, "EnableFirmwareUpdate");

            // The returned task is not awaited, so this method can return before the save
            // finishes.
            settingsService.SaveSettingsAsync();
        }
        #endregion




    }
}

using System;
using System.Linq;
using ObveVan.DALROTO.Settings;
using ObveVan.DALROTO.Services;

namespace ObveVan.DALROTO.ObjectModel.Settings
{
    /// <summary>
    /// Process-wide holder of the advanced settings. It is filled once from the settings service,
    /// the first time Instance is read; the advanced settings page saves them.
    /// </summary>
    public class AdvancedSettingsManager
    {
        private static AdvancedSettingsManager instance;

        public static AdvancedSettingsManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new AdvancedSettingsManager();
                return instance;
            }
        }

        /// <summary>
        /// How long an unlock of the firmware update lasts.
        /// </summary>
        public static readonly TimeSpan FirmwareUpdateUnlockTime = TimeSpan.FromHours(24);

        private bool _ManualOpenCoil = false;
        private bool _FaultRelayNormallyOpen = false;
        // UTC time of the last unlock of the firmware update; MinValue when it is locked.
        private DateTime _FirmwareUpdateUnlocked = DateTime.MinValue;

        private AdvancedSettingsManager()
        {
            ReadSettings();
        }

        public bool ManualOpenCoil
        {
            get { return _ManualOpenCoil; }
            set
            {
                if (_ManualOpenCoil != value)
                {
                    _ManualOpenCoil = value;
                }
            }
        }

        public bool FaultRelayNormallyOpen
        {
            get { return _FaultRelayNormallyOpen; }
            set
            {
                if (_FaultRelayNormallyOpen != value)
                {
                    _FaultRelayNormallyOpen = value;
                }
            }
        }

        /// <summary>
        /// True for 24 hours after the unlock, then false by itself; an unlock time later than now
        /// is no unlock. Setting it true starts the 24 hours now; setting it false locks at once.
        /// </summary>
        public bool EnableFirmwareUpdate
        {
            get
            {
                TimeSpan age = DateTime.UtcNow - _FirmwareUpdateUnlocked;
                return age >= TimeSpan.Zero && age < FirmwareUpdateUnlockTime;
            }
            set
            {
                if (EnableFirmwareUpdate != value)
                {
                    _FirmwareUpdateUnlocked = value ? DateTime.UtcNow : DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// EnableFirmwareUpdate is stored as the UTC time of the unlock; no entry means locked.
        /// </summary>
        private void ReadSettings()
        {
            ISettingsService settingsService = new SettingsService();
            var settingsAsyncTask = settingsService.GetAllAsync();
            settingsAsyncTask.Wait();
            SettingsConfig config = settingsAsyncTask.Result;
            SettingItem item = config.Items.FirstOrDefault(i => i.Name == "ManualOpenCoil");
            if (item != null)
            {
                this.ManualOpenCoil = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "FaultRelayNormallyOpen");
            if (item != null)
            {
                this.FaultRelayNormallyOpen = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "EnableFirmwareUpdate");
            if (item != null)
            {
                this._FirmwareUpdateUnlocked = Convert.ToDateTime(item.Value, System.Globalization.CultureInfo.InvariantCulture);
            }
        }
    }
}

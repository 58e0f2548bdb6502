using System;
using System.Linq;
using ObveVan.DALROTO.Objects;
using ObveVan.DALROTO.Settings;
using ObveVan.DALROTO.Services;

namespace ObveVan.DALROTO.ObjectModel.Settings
{
    /// <summary>
    /// Process-wide holder of the general settings: units, log level and the firmware folders.
    /// It is filled once from the settings service, the first time Instance is read; the general
    /// settings page saves Metric and LogLevel.
    /// </summary>
    public class GeneralSettingsManager
    {
        private static GeneralSettingsManager instance;

        public static GeneralSettingsManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new GeneralSettingsManager();
                return instance;
            }
        }

        private bool _Metric = true;
        private LogRecord.LogLevel _LogLevel = LogRecord.LogLevel.Error;
        private String _CNDSPFolder = "";
        private String _CNMicroFolder = "";
        private String _DanteDSPFolder = "";
        private String _DanteDntFolder = "";
        private String _IEEE17221MicroFolder = "";

        private GeneralSettingsManager()
        {
            ReadSettings();
        }

        public bool Metric
        {
            get { return _Metric; }
            set
            {
                if (_Metric != value)
                {
                    _Metric = value;
                }
            }
        }

        public LogRecord.LogLevel LogLevel
        {
            get { return _LogLevel; }
            set
            {
                if (_LogLevel != value)
                {
                    _LogLevel = value;
                }
            }
        }

        /// <summary>
        /// The firmware folders last picked on the manage-firmware page, for this run.
        /// </summary>
        public String CNDSPFolder
        {
            get { return _CNDSPFolder; }
            set
            {
                if (!_CNDSPFolder.Equals(value))
                {
                    _CNDSPFolder = value;
                }
            }
        }

        public String CNMicroFolder
        {
            get { return _CNMicroFolder; }
            set
            {
                if (!_CNMicroFolder.Equals(value))
                {
                    _CNMicroFolder = value;
                }
            }
        }

        public String DanteDSPFolder
        {
            get { return _DanteDSPFolder; }
            set
            {
                if (!_DanteDSPFolder.Equals(value))
                {
                    _DanteDSPFolder = value;
                }
            }
        }

        public String DanteDntFolder
        {
            get { return _DanteDntFolder; }
            set
            {
                if (!_DanteDntFolder.Equals(value))
                {
                    _DanteDntFolder = value;
                }
            }
        }

        public String IEEE17221MicroFolder
        {
            get { return _IEEE17221MicroFolder; }
            set
            {
                if (!_IEEE17221MicroFolder.Equals(value))
                {
                    _IEEE17221MicroFolder = value;
                }
            }
        }

        /// <summary>
        /// Reads the names the general settings page saves. The log level is stored as the enum,
        /// so it reads back as its number or its name.
        /// </summary>
        private void ReadSettings()
        {
            ISettingsService settingsService = new SettingsService();
            var settingsAsyncTask = settingsService.GetAllAsync();
            settingsAsyncTask.Wait();
            SettingsConfig config = settingsAsyncTask.Result;
            SettingItem item = config.Items.FirstOrDefault(i => i.Name == "Metric");
            if (item != null)
            {
                this.Metric = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "LogLevel");
            if (item != null)
            {
                this.LogLevel = (LogRecord.LogLevel)Enum.Parse(typeof(LogRecord.LogLevel), item.Value.ToString());
            }
        }
    }
}

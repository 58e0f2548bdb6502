/*
 * Provides the general settings page, which holds a metric units flag and a log level, both backed
 * by GeneralSettingsManager. LogLevel is shown to the view as a string and stored as a
 * LogRecord.LogLevel enum. Each setter acts only on a real change, calls onApplySettings to write
 * both items and save, then notifies the view.
 */
using Unity;
using Unity.Injection;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.ObjectModel.Settings;
using ObveVan.DALROTO.Services;
using ObveVan.DALROTO.Settings;
using ObveVan.DALROTO.Objects;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace ObveVan.DALROTO.Views.Settings.ViewModels
{
    /// <summary>
    /// General Settings
    /// </summary>
    internal sealed class GeneralSettingViewController : SettingViewController
    {
        public GeneralSettingViewController(IUnityContainer container)
            : base(container)
        {
            this.ApplySettingsCommand = new DelegateCommand(onApplySettings);
            container.RegisterType<GeneralSettingViewController>(new InjectionConstructor(typeof(IUnityContainer)));
        }

        public override string Name { get { return "General"; } }

        public DelegateCommand ApplySettingsCommand { get; set; }

        /// <summary>
        /// Uses Equals on the bool, so a change happens only when the value actually flips.
        /// </summary>
        public bool Metric
        {
            get { return GeneralSettingsManager.Instance.Metric; }
            set
            {
                if (!value.Equals(Metric))
                {
                    GeneralSettingsManager.Instance.Metric = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("Metric");
                }
            }
        }

        public string LogLevel
        {
            // Any enum value other than Firehose, Debug or User is shown as "Error".
            get
            {
                switch (GeneralSettingsManager.Instance.LogLevel)
                {
                    case LogRecord.LogLevel.Firehose:
                        return "Firehose";
                    case LogRecord.LogLevel.Debug:
                        return "Debug";
                    case LogRecord.LogLevel.User:
                        return "User";
                    default:
                        return "Error";
                }
            }
            set
            {
                // Compares against the string form, so setting "Error" while the level already
                // shows as "Error" does nothing.
                if (value != this.LogLevel)
                {
                    // Error is the fallback: an unrecognized string such as "Verbose" is stored as
                    // LogLevel.Error, since no case matches.
                    LogRecord.LogLevel logLevel = LogRecord.LogLevel.Error;
                    switch (value)
                    {
                        case "Firehose":
                            logLevel = LogRecord.LogLevel.Firehose;
                            break;
                        case "Debug":
                            logLevel = LogRecord.LogLevel.Debug;
                            break;
                        case "User":
                            logLevel = LogRecord.LogLevel.User;
                            break;
                    }

                    GeneralSettingsManager.Instance.LogLevel = logLevel;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("LogLevel");
                }
            }
        }

        /// <summary>
        /// Writes Metric and LogLevel into the configuration, then starts a save without waiting
        /// for it to finish.
        /// </summary>
        protected override void onApplySettings(object obj)
        {
            ISettingsService settingsService = this.Container.Resolve<ISettingsService>();
            Task<SettingsConfig> configTask = settingsService.GetAllAsync();
            configTask.Wait();
            SettingsConfig config = configTask.Result;

            applySetting(settingsService, config, "Metric", this.Metric);
            // Stores the enum value taken directly from the manager rather than the display
            // string, so the stored item holds a LogRecord.LogLevel.
            applySetting(settingsService, config, "LogLevel", GeneralSettingsManager.Instance.LogLevel);
            settingsService.SaveSettingsAsync();
        }

    }
}

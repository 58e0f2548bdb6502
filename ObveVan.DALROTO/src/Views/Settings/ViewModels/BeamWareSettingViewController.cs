/*
 * Beam steering settings are exposed as bindable properties, and each one reads and writes the
 * BeamWareSettingsManager singleton. A setter acts only when the new value differs from the
 * current one. It then writes the manager, calls onApplySettings, and raises PropertyChanged in
 * that order. onApplySettings resolves ISettingsService from the container and blocks until
 * GetAllAsync returns the current configuration. It then copies every property into that
 * configuration under a fixed string key and asks the service to save. Because any single change
 * rewrites all keys, the stored configuration always carries the full set of values held by the
 * manager at that moment.
 */
using Unity;
using Unity.Injection;
using ObveVan.DALROTO.Framework.Wpf;
using ObveVan.DALROTO.ObjectModel.Settings;
using ObveVan.DALROTO.Services;
using ObveVan.DALROTO.Settings;
using System.Threading.Tasks;

namespace ObveVan.DALROTO.Views.Settings.ViewModels
{
    /// <summary>
    /// Beam Steering Settings
    /// </summary>
    internal sealed class BeamWareSettingViewController : SettingViewController
    {
        /// <summary>
        /// Builds the apply command and registers this type with the Unity container, choosing the
        /// constructor that takes an IUnityContainer.
        /// </summary>
        public BeamWareSettingViewController(IUnityContainer container)
            : base(container)
        {
            // The command and the property setters both call onApplySettings, so an explicit apply
            // does the same write and save as a single edit.
            this.ApplySettingsCommand = new DelegateCommand(onApplySettings);
            // Tells the container to build later instances of this type through this same
            // constructor, passing it the container.
            container.RegisterType<BeamWareSettingViewController>(new InjectionConstructor(typeof(IUnityContainer)));
        }

        /// <summary>
        /// The title shown for this page; the base class leaves Name as a plain settable property,
        /// and this override makes it fixed.
        /// </summary>
        public override string Name { get { return "Beam Steering"; } }

        public DelegateCommand ApplySettingsCommand { get; set; }

        /// <summary>
        /// Floats are compared exactly, so setting EarHeight from 1.2 to 1.2 does nothing, while
        /// 1.2 to 1.25 writes the manager and triggers a save of all 21 items.
        /// </summary>
        public float EarHeight
        {
            get { return BeamWareSettingsManager.Instance.EarHeight; }
            set
            {
                if (EarHeight != value)
                {
                    BeamWareSettingsManager.Instance.EarHeight = value;
                    // Settings are saved before PropertyChanged is raised, so any handler reacting
                    // to the notification sees a store that already holds the new value.
                    this.onApplySettings(null);
                    this.OnPropertyChanged("EarHeight");
                }
            }
        }

        public bool EnableEQNormalization
        {
            get { return true; }
            set
            {
                if (EnableEQNormalization != value)
                {
                    BeamWareSettingsManager.Instance.EnableEQNormalization = true;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("EnableEQNormalization");
                }
            }
        }

        /// <summary>
        /// From here on, every boolean property follows the same pattern: read from the manager,
        /// write on change, save everything, then notify under the property's own name.
        /// </summary>
        public bool DisableWarnings
        {
            get { return BeamWareSettingsManager.Instance.DisableWarnings; }
            set
            {
                if (DisableWarnings != value)
                {
                    BeamWareSettingsManager.Instance.DisableWarnings = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("DisableWarnings");
                }
            }
        }

        /// <summary>
        /// The Mapping flags each control one overlay of the mapping view, and each one is stored
        /// under a key identical to its property name.
        /// </summary>
        public bool MappingLevelLines
        {
            get { return BeamWareSettingsManager.Instance.MappingLevelLines; }
            set
            {
                if (MappingLevelLines != value)
                {
                    BeamWareSettingsManager.Instance.MappingLevelLines = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("MappingLevelLines");
                }
            }
        }

        /// <summary>
        /// Example: turning MappingGrid from false to true passes the check, sets the manager, has
        /// onApplySettings find or add the "MappingGrid" item with Value true, saves, then
        /// notifies; setting true again is a no-op.
        /// </summary>
        public bool MappingGrid
        {
            get { return BeamWareSettingsManager.Instance.MappingGrid; }
            set
            {
                if (MappingGrid != value)
                {
                    BeamWareSettingsManager.Instance.MappingGrid = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("MappingGrid");
                }
            }
        }

        public bool MappingAxis
        {
            get { return BeamWareSettingsManager.Instance.MappingAxis; }
            set
            {
                if (MappingAxis != value)
                {
                    BeamWareSettingsManager.Instance.MappingAxis = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("MappingAxis");
                }
            }
        }

        public bool MappingAimingPoints
        {
            get { return BeamWareSettingsManager.Instance.MappingAimingPoints; }
            set
            {
                if (MappingAimingPoints != value)
                {
                    BeamWareSettingsManager.Instance.MappingAimingPoints = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("MappingAimingPoints");
                }
            }
        }

        public bool MappingSteeringAngle
        {
            get { return BeamWareSettingsManager.Instance.MappingSteeringAngle; }
            set
            {
                if (MappingSteeringAngle != value)
                {
                    BeamWareSettingsManager.Instance.MappingSteeringAngle = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("MappingSteeringAngle");
                }
            }
        }

        public bool MappingOpeningAngle
        {
            get { return BeamWareSettingsManager.Instance.MappingOpeningAngle; }
            set
            {
                if (MappingOpeningAngle != value)
                {
                    BeamWareSettingsManager.Instance.MappingOpeningAngle = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("MappingOpeningAngle");
                }
            }
        }

        public bool MappingShowThirdOctaves
        {
            get { return BeamWareSettingsManager.Instance.MappingShowThirdOctaves; }
            set
            {
                if (MappingShowThirdOctaves != value)
                {
                    BeamWareSettingsManager.Instance.MappingShowThirdOctaves = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("MappingShowThirdOctaves");
                }
            }
        }

        public bool ShowMapping
        {
            get { return BeamWareSettingsManager.Instance.ShowMapping; }
            set
            {
                if (ShowMapping != value)
                {
                    BeamWareSettingsManager.Instance.ShowMapping = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("ShowMapping");
                }
            }
        }

        /// <summary>
        /// The ScaleLevel flags and the limit floats below are independent properties here; nothing
        /// in this class keeps one flag exclusive of another or checks that a limit pair is
        /// ordered.
        /// </summary>
        public bool ScaleLevelAutomatically
        {
            get { return BeamWareSettingsManager.Instance.ScaleLevelAutomatically; }
            set
            {
                if (ScaleLevelAutomatically != value)
                {
                    BeamWareSettingsManager.Instance.ScaleLevelAutomatically = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("ScaleLevelAutomatically");
                }
            }
        }

        public bool ScaleLevelFixedLimits
        {
            get { return BeamWareSettingsManager.Instance.ScaleLevelFixedLimits; }
            set
            {
                if (ScaleLevelFixedLimits != value)
                {
                    BeamWareSettingsManager.Instance.ScaleLevelFixedLimits = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("ScaleLevelFixedLimits");
                }
            }
        }

        public bool ScaleLevelFixedRange
        {
            get { return BeamWareSettingsManager.Instance.ScaleLevelFixedRange; }
            set
            {
                if (ScaleLevelFixedRange != value)
                {
                    BeamWareSettingsManager.Instance.ScaleLevelFixedRange = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("ScaleLevelFixedRange");
                }
            }
        }

        /// <summary>
        /// The string passed to OnPropertyChanged must match the property name exactly, or bound
        /// views will not refresh.
        /// </summary>
        public float ScaleLevelFixedLimitUpper
        {
            get { return BeamWareSettingsManager.Instance.ScaleLevelFixedLimitUpper; }
            set
            {
                if (ScaleLevelFixedLimitUpper != value)
                {
                    BeamWareSettingsManager.Instance.ScaleLevelFixedLimitUpper = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("ScaleLevelFixedLimitUpper");
                }
            }
        }

        public float ScaleLevelFixedLimitLower
        {
            get { return BeamWareSettingsManager.Instance.ScaleLevelFixedLimitLower; }
            set
            {
                if (ScaleLevelFixedLimitLower != value)
                {
                    BeamWareSettingsManager.Instance.ScaleLevelFixedLimitLower = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("ScaleLevelFixedLimitLower");
                }
            }
        }

        public float ScaleLevelFixedRangeRoundUp
        {
            get { return BeamWareSettingsManager.Instance.ScaleLevelFixedRangeRoundUp; }
            set
            {
                if (ScaleLevelFixedRangeRoundUp != value)
                {
                    BeamWareSettingsManager.Instance.ScaleLevelFixedRangeRoundUp = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("ScaleLevelFixedRangeRoundUp");
                }
            }
        }

        public float ScaleLevelFixedRangeShowRange
        {
            get { return BeamWareSettingsManager.Instance.ScaleLevelFixedRangeShowRange; }
            set
            {
                if (ScaleLevelFixedRangeShowRange != value)
                {
                    BeamWareSettingsManager.Instance.ScaleLevelFixedRangeShowRange = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("ScaleLevelFixedRangeShowRange");
                }
            }
        }

        /// <summary>
        /// The color legend bounds are stored as given; for example, a lower value above the upper
        /// one is accepted unchanged.
        /// </summary>
        public float ColorLegendUpper
        {
            get { return BeamWareSettingsManager.Instance.ColorLegendUpper; }
            set
            {
                if (ColorLegendUpper != value)
                {
                    BeamWareSettingsManager.Instance.ColorLegendUpper = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("ColorLegendUpper");
                }
            }
        }

        public float ColorLegendLower
        {
            get { return BeamWareSettingsManager.Instance.ColorLegendLower; }
            set
            {
                if (ColorLegendLower != value)
                {
                    BeamWareSettingsManager.Instance.ColorLegendLower = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("ColorLegendLower");
                }
            }
        }

        public bool ShowDetailed
        {
            get { return BeamWareSettingsManager.Instance.ShowDetailed; }
            set
            {
                if (ShowDetailed != value)
                {
                    BeamWareSettingsManager.Instance.ShowDetailed = value;
                    this.onApplySettings(null);
                    this.OnPropertyChanged("ShowDetailed");
                }
            }
        }

        /// <summary>
        /// Copies every property into the settings configuration and saves it; it runs both from
        /// ApplySettingsCommand and from each setter after a change.
        /// </summary>
        protected override void onApplySettings(object obj)
        {
            // The service is resolved on every call rather than cached, so it comes from whatever
            // the container holds at that time.
            ISettingsService settingsService = this.Container.Resolve<ISettingsService>();
            Task<SettingsConfig> configTask = settingsService.GetAllAsync();
            // Wait blocks the calling thread until the configuration is loaded; if GetAllAsync
            // fails, the exception surfaces here wrapped in an AggregateException and nothing is
            // written.
            configTask.Wait();
            SettingsConfig config = configTask.Result;

            // Each key is the name under which the value is stored; renaming a key adds a new item
            // through applySetting and leaves the old one in place.
            applySetting(settingsService, config, "EarHeight", this.EarHeight);
            // Values are read back through the getters, so each stored value is what the getter
            // returns, not the value the setter received.
            applySetting(settingsService, config, "EnableEQNormalization", this.EnableEQNormalization);
            applySetting(settingsService, config, "DisableWarnings", this.DisableWarnings);
            applySetting(settingsService, config, "MappingLevelLines", this.MappingLevelLines);
            applySetting(settingsService, config, "MappingGrid", this.MappingGrid);
            applySetting(settingsService, config, "MappingAxis", this.MappingAxis);
            applySetting(settingsService, config, "MappingAimingPoints", this.MappingAimingPoints);
            applySetting(settingsService, config, "MappingSteeringAngle", this.MappingSteeringAngle);
            applySetting(settingsService, config, "MappingOpeningAngle", this.MappingOpeningAngle);
            applySetting(settingsService, config, "MappingShowThirdOctaves", this.MappingShowThirdOctaves);
            applySetting(settingsService, config, "ShowMapping", this.ShowMapping);
            applySetting(settingsService, config, "ScaleLevelAutomatically", this.ScaleLevelAutomatically);
            applySetting(settingsService, config, "ScaleLevelFixedLimits", this.ScaleLevelFixedLimits);
            applySetting(settingsService, config, "ScaleLevelFixedRange", this.ScaleLevelFixedRange);
            // Float values are passed as boxed objects, so the stored item holds a float, not a
            // string.
            applySetting(settingsService, config, "ScaleLevelFixedLimitUpper", this.ScaleLevelFixedLimitUpper);
            applySetting(settingsService, config, "ScaleLevelFixedLimitLower", this.ScaleLevelFixedLimitLower);
            applySetting(settingsService, config, "ScaleLevelFixedRangeRoundUp", this.ScaleLevelFixedRangeRoundUp);
            applySetting(settingsService, config, "ScaleLevelFixedRangeShowRange", this.ScaleLevelFixedRangeShowRange);
            applySetting(settingsService, config, "ColorLegendUpper", this.ColorLegendUpper);
            applySetting(settingsService, config, "ColorLegendLower", this.ColorLegendLower);
            applySetting(settingsService, config, "ShowDetailed", this.ShowDetailed);
            // The task returned by SaveSettingsAsync is not awaited, so onApplySettings returns
            // without waiting for the save to finish.
            settingsService.SaveSettingsAsync();
        }
    }
}

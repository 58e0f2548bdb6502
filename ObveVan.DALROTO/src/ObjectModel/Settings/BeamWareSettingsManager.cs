/*
 * Keeps the beam-mapping display settings in memory as one shared instance, which is created the
 * first time Instance is read. The constructor calls ReadSettings. ReadSettings blocks on the
 * settings service's GetAllAsync task, then copies each named item it finds over the field
 * defaults by parsing the item value's text. Callers read and change the properties. ApplySettings
 * writes every property back under the same names and asks the service to save. BeamWare2Settings
 * builds a separate key-sorted snapshot with short lower-case keys and also adds the metric flag
 * from GeneralSettingsManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Windows;
using ObveVan.DALROTO.Settings;
using ObveVan.DALROTO.Services;

namespace ObveVan.DALROTO.ObjectModel.Settings
{
    /// <summary>
    /// Singleton container to access all relevant settings
    /// </summary>
    public class BeamWareSettingsManager
    {
        /// <summary>
        /// Static instance that holds all settings relevant for DALROTO UI software
        /// </summary>
        private static BeamWareSettingsManager instance;

        /// <summary> Providing access to the instance holding all settings </summary>
        /// <value>The BeamWareSettingsManager object</value>
        public static BeamWareSettingsManager Instance
        {
            get
            {
                // The instance is built on the first read, so the settings service is not
                // contacted until something asks for it. If ReadSettings throws, the exception
                // leaves through this getter and instance stays null, so the next read tries
                // again.
                if (instance == null)
                    instance = new BeamWareSettingsManager();
                return instance;
            }
        }

        /// <summary>
        /// These defaults stay in effect for any name with no item in the settings service, because
        /// ReadSettings only overwrites a field when a matching item exists.
        /// </summary>
        private float earHeight = 1.2f;
        private bool enableEQNormalization = false;
        private bool disableWarnings = false;

        // Mapping Options
        private bool mappingLevelLines = true;
        private bool mappingGrid = true;
        private bool mappingAxis = true;
        private bool mappingAimingPoints = true;
        private bool mappingSteeringAngle = true;
        private bool mappingOpeningAngle = true;
        private bool mappingShowThirdOctaves = true;

        // Main Mapping Options
        private bool showMapping = true;

        // Level Scale Options
        private bool scaleLevelAutomatically = true;
        /// <summary>
        /// Of the three level-scale flags, only the automatic one starts true. Nothing in this
        /// class keeps the flags mutually exclusive, so whatever combination is stored is loaded as
        /// it is.
        /// </summary>
        private bool scaleLevelFixedLimits = false;
        private bool scaleLevelFixedRange = false;
        /// <summary>
        /// The fixed limits default to a window from 100 to 140, which is 40 wide. Neither the
        /// setters nor ReadSettings check that the lower limit stays below the upper one.
        /// </summary>
        private float scaleLevelFixedLimitUpper = 140.0f;
        private float scaleLevelFixedLimitLower = 100.0f;
        /// <summary>
        /// The round-up step of 5 and the range of 20 reach BeamWare2Settings as
        /// levelviewscalefixedrangeroundup and levelviewscalefixedrangerange.
        /// </summary>
        private float scaleLevelFixedRangeRoundUp = 5.0f;
        private float scaleLevelFixedRangeShowRange = 20.0f;

        // Color Legend Options
        private float colorLegendUpper = 120.0f;
        /// <summary>
        /// The colour legend defaults to 90 to 120. These two values become mappinglowerlimit and
        /// mappingupperlimit in BeamWare2Settings.
        /// </summary>
        private float colorLegendLower = 90.0f;

        // Maximized Mapping Options
        private bool showDetailed = true;

        /// <summary>
        /// The constructor is private, so the only instance comes from Instance. Settings are
        /// loaded synchronously here, so the first read of Instance waits for the service.
        /// </summary>
        private BeamWareSettingsManager()
        {
            ReadSettings();
        }


        public float EarHeight
        {
            get { return earHeight; }
            set
            {
                // The comparison guards only the assignment, so the outcome is the same as
                // assigning directly. For floats, NaN never compares equal to itself, so a NaN
                // value is always written.
                if (earHeight != value)
                {
                    earHeight = value;
                }
            }
        }

        public bool EnableEQNormalization
        {
            get { return enableEQNormalization; }
            set
            {
                if (enableEQNormalization != value)
                {
                    enableEQNormalization = value;
                }
            }
        }

        public bool DisableWarnings
        {
            get { return disableWarnings; }
            set
            {
                if (disableWarnings != value)
                {
                    disableWarnings = value;
                }
            }
        }

        public bool MappingLevelLines
        {
            get { return mappingLevelLines; }
            set
            {
                if (mappingLevelLines != value)
                {
                    mappingLevelLines = value;
                }
            }
        }

        public bool MappingGrid
        {
            get { return mappingGrid; }
            set
            {
                if (mappingGrid != value)
                {
                    mappingGrid = value;
                }
            }
        }

        public bool MappingAxis
        {
            get { return mappingAxis; }
            set
            {
                if (mappingAxis != value)
                {
                    mappingAxis = value;
                }
            }
        }

        public bool MappingAimingPoints
        {
            get { return mappingAimingPoints; }
            set
            {
                if (mappingAimingPoints != value)
                {
                    mappingAimingPoints = value;
                }
            }
        }

        public bool MappingSteeringAngle
        {
            get { return mappingSteeringAngle; }
            set
            {
                if (mappingSteeringAngle != value)
                {
                    mappingSteeringAngle = value;
                }
            }
        }

        public bool MappingOpeningAngle
        {
            get { return mappingOpeningAngle; }
            set
            {
                if (mappingOpeningAngle != value)
                {
                    mappingOpeningAngle = value;
                }
            }
        }

        public bool MappingShowThirdOctaves
        {
            get { return mappingShowThirdOctaves; }
            set
            {
                if (mappingShowThirdOctaves != value)
                {
                    mappingShowThirdOctaves = value;
                }
            }
        }

        public bool ShowMapping
        {
            get { return showMapping; }
            set
            {
                if (showMapping != value)
                {
                    showMapping = value;
                }
            }
        }

        public bool ScaleLevelAutomatically
        {
            get { return scaleLevelAutomatically; }
            set
            {
                if (scaleLevelAutomatically != value)
                {
                    scaleLevelAutomatically = value;
                }
            }
        }

        public bool ScaleLevelFixedLimits
        {
            get { return scaleLevelFixedLimits; }
            set
            {
                if (scaleLevelFixedLimits != value)
                {
                    scaleLevelFixedLimits = value;
                }
            }
        }

        public bool ScaleLevelFixedRange
        {
            get { return scaleLevelFixedRange; }
            set
            {
                if (scaleLevelFixedRange != value)
                {
                    scaleLevelFixedRange = value;
                }
            }
        }

        public float ScaleLevelFixedLimitUpper
        {
            get { return scaleLevelFixedLimitUpper; }
            set
            {
                if (scaleLevelFixedLimitUpper != value)
                {
                    scaleLevelFixedLimitUpper = value;
                }
            }
        }

        public float ScaleLevelFixedLimitLower
        {
            get { return scaleLevelFixedLimitLower; }
            set
            {
                if (scaleLevelFixedLimitLower != value)
                {
                    scaleLevelFixedLimitLower = value;
                }
            }
        }

        public float ScaleLevelFixedRangeRoundUp
        {
            get { return scaleLevelFixedRangeRoundUp; }
            set
            {
                if (scaleLevelFixedRangeRoundUp != value)
                {
                    scaleLevelFixedRangeRoundUp = value;
                }
            }
        }

        public float ScaleLevelFixedRangeShowRange
        {
            get { return scaleLevelFixedRangeShowRange; }
            set
            {
                if (scaleLevelFixedRangeShowRange != value)
                {
                    scaleLevelFixedRangeShowRange = value;
                }
            }
        }

        public float ColorLegendUpper
        {
            get { return colorLegendUpper; }
            set
            {
                if (colorLegendUpper != value)
                {
                    colorLegendUpper = value;
                }
            }
        }

        public float ColorLegendLower
        {
            get { return colorLegendLower; }
            set
            {
                if (colorLegendLower != value)
                {
                    colorLegendLower = value;
                }
            }
        }

        public bool ShowDetailed
        {
            get { return showDetailed; }
            set
            {
                if (showDetailed != value)
                {
                    showDetailed = value;
                }
            }
        }

        private void ReadSettings()
        {
            // A new service object is made on each call, and ApplySettings does the same. Each
            // therefore works on whatever GetAllAsync returns at that moment.
            ISettingsService settingsService = new SettingsService();
            var settingsAsyncTask = settingsService.GetAllAsync();
            // Wait blocks the calling thread until the service finishes. A fault in the task comes
            // out here wrapped in an AggregateException and stops the constructor.
            settingsAsyncTask.Wait();
            SettingsConfig config = settingsAsyncTask.Result;
            // Each lookup takes the first item whose Name matches exactly; C# string == is ordinal
            // and case-sensitive. Values are turned into text and parsed. A null Value throws
            // NullReferenceException, and any parse failure aborts the rest of the load, so later
            // names keep their defaults.
            SettingItem item = config.Items.FirstOrDefault(i => i.Name == "EarHeight");
            if (item != null)
            {
                // The settings file keeps the boxed float as a number, so Value comes back as a
                // number; its text is made and parsed here in the same culture, whatever culture
                // it was saved under.
                this.EarHeight = float.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "EnableEQNormalization");
            if (item != null)
            {
                // A stored boolean true becomes the text "True" through ToString, and
                // Boolean.Parse turns that back into true. Parsing ignores case and surrounding
                // spaces, but text such as "yes" throws FormatException.
                this.EnableEQNormalization = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "DisableWarnings");
            if (item != null)
            {
                this.DisableWarnings = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "MappingLevelLines");
            if (item != null)
            {
                this.MappingLevelLines = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "MappingGrid");
            if (item != null)
            {
                this.MappingGrid = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "MappingAxis");
            if (item != null)
            {
                this.MappingAxis = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "MappingAimingPoints");
            if (item != null)
            {
                this.MappingAimingPoints = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "MappingSteeringAngle");
            if (item != null)
            {
                this.MappingSteeringAngle = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "MappingOpeningAngle");
            if (item != null)
            {
                this.MappingOpeningAngle = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "MappingShowThirdOctaves");
            if (item != null)
            {
                this.MappingShowThirdOctaves = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "ShowMapping");
            if (item != null)
            {
                this.ShowMapping = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "ScaleLevelAutomatically");
            if (item != null)
            {
                this.ScaleLevelAutomatically = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "ScaleLevelFixedLimits");
            if (item != null)
            {
                this.ScaleLevelFixedLimits = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "ScaleLevelFixedRange");
            if (item != null)
            {
                this.ScaleLevelFixedRange = Boolean.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "ScaleLevelFixedLimitUpper");
            if (item != null)
            {
                // The limits are applied one at a time through the setters, with no cross-check.
                // For example, an upper limit of 140 and a lower limit of 150 are both stored,
                // leaving lower above upper.
                this.ScaleLevelFixedLimitUpper = float.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "ScaleLevelFixedLimitLower");
            if (item != null)
            {
                this.ScaleLevelFixedLimitLower = float.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "ScaleLevelFixedRangeRoundUp");
            if (item != null)
            {
                this.ScaleLevelFixedRangeRoundUp = float.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "ScaleLevelFixedRangeShowRange");
            if (item != null)
            {
                this.ScaleLevelFixedRangeShowRange = float.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "ColorLegendUpper");
            if (item != null)
            {
                this.ColorLegendUpper = float.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "ColorLegendLower");
            if (item != null)
            {
                this.ColorLegendLower = float.Parse(item.Value.ToString());
            }
            item = config.Items.FirstOrDefault(i => i.Name == "ShowDetailed");
            if (item != null)
            {
                this.ShowDetailed = Boolean.Parse(item.Value.ToString());
            }
        }

        /// <summary>
        /// A new SortedList is built on every read. Edits to the returned list never reach these
        /// properties, and later property changes never reach a list already handed out. Keys are
        /// ordered by the default comparer, so enumeration runs from "drawaxis" to "showthirds"
        /// whatever the insertion order. The list has 19 entries. EnableEQNormalization,
        /// DisableWarnings and ScaleLevelFixedLimits are left out.
        /// </summary>
        public SortedList BeamWare2Settings
        {
            //     This class implements a dictionary using a sorted list of key/value pairs.
            //    The pairs can be accessed by key like a Dictionary or by position
            //    like in an array.
            //
            //    Simple bool ones are shortened (drawaxis is sufficient)
            //
            //    This is the get function to transform this settings into a collection of key / value pairs
            get
            {
                // SortedList.Add throws ArgumentException on a duplicate key, so every key added
                // below must stay distinct. Values go in as boxed bools and floats.
                SortedList beamWareSettings = new SortedList();
                beamWareSettings.Add("drawaxis", MappingAxis);
                beamWareSettings.Add("drawfocalpoint", MappingAimingPoints);
                beamWareSettings.Add("drawgrid", MappingGrid);
                beamWareSettings.Add("drawlevellines", MappingLevelLines);
                beamWareSettings.Add("drawopeningangle", MappingOpeningAngle);
                beamWareSettings.Add("drawsteeringangle", MappingSteeringAngle);
                beamWareSettings.Add("earheight", EarHeight);
                beamWareSettings.Add("levelviewlowerlimit", ScaleLevelFixedLimitLower);
                beamWareSettings.Add("levelviewupperlimit", ScaleLevelFixedLimitUpper);
                beamWareSettings.Add("levelviewscaleautomatically", ScaleLevelAutomatically);
                beamWareSettings.Add("levelviewscalefixedrange", ScaleLevelFixedRange);
                // This entry reads the field directly while the others use properties. The value
                // is the same, because that property's getter returns the field unchanged.
                beamWareSettings.Add("levelviewscalefixedrangerange", scaleLevelFixedRangeShowRange);
                beamWareSettings.Add("levelviewscalefixedrangeroundup", ScaleLevelFixedRangeRoundUp);
                beamWareSettings.Add("mappinglowerlimit", ColorLegendLower);
                beamWareSettings.Add("mappingupperlimit", ColorLegendUpper);
                beamWareSettings.Add("showmapping", ShowMapping);
                // This value comes from another manager's shared instance, not from this class, so
                // it is read fresh on each call.
                beamWareSettings.Add("metric", GeneralSettingsManager.Instance.Metric);
                beamWareSettings.Add("showthirds", MappingShowThirdOctaves);
                beamWareSettings.Add("showdetailed", ShowDetailed);

                return beamWareSettings;
            }
        }

        /// <summary>
        /// Fetches a fresh config from the service. Then, for each of the 21 properties, it either
        /// updates the first item with that name or adds a new item, and at the end it calls
        /// SaveSettingsAsync. The names written here match the names ReadSettings looks up, so
        /// saved values are picked up when ReadSettings next runs. Properties are passed as object,
        /// so each stored Value is the boxed bool or float itself, not its text.
        /// </summary>
        public void ApplySettings()
        {
            ISettingsService settingsService = new SettingsService();
            var settingsAsyncTask = settingsService.GetAllAsync();
            settingsAsyncTask.Wait();
            SettingsConfig config = settingsAsyncTask.Result;

            applySetting(settingsService, config, "EarHeight",this.EarHeight);
            applySetting(settingsService, config, "EnableEQNormalization",this.EnableEQNormalization);
            applySetting(settingsService, config, "DisableWarnings",this.DisableWarnings);
            applySetting(settingsService, config, "MappingLevelLines",this.MappingLevelLines);
            applySetting(settingsService, config, "MappingGrid",this.MappingGrid);
            applySetting(settingsService, config, "MappingAxis",this.MappingAxis);
            applySetting(settingsService, config, "MappingAimingPoints",this.MappingAimingPoints);
            applySetting(settingsService, config, "MappingSteeringAngle",this.MappingSteeringAngle);
            applySetting(settingsService, config, "MappingOpeningAngle",this.MappingOpeningAngle);
            applySetting(settingsService, config, "MappingShowThirdOctaves",this.MappingShowThirdOctaves);
            applySetting(settingsService, config, "ShowMapping",this.ShowMapping);
            applySetting(settingsService, config, "ScaleLevelAutomatically",this.ScaleLevelAutomatically);
            applySetting(settingsService, config, "ScaleLevelFixedLimits",this.ScaleLevelFixedLimits);
            applySetting(settingsService, config, "ScaleLevelFixedRange",this.ScaleLevelFixedRange);
            applySetting(settingsService, config, "ScaleLevelFixedLimitUpper",this.ScaleLevelFixedLimitUpper);
            applySetting(settingsService, config, "ScaleLevelFixedLimitLower",this.ScaleLevelFixedLimitLower);
            applySetting(settingsService, config, "ScaleLevelFixedRangeRoundUp",this.ScaleLevelFixedRangeRoundUp);
            applySetting(settingsService, config, "ScaleLevelFixedRangeShowRange",this.ScaleLevelFixedRangeShowRange);
            applySetting(settingsService, config, "ColorLegendUpper",this.ColorLegendUpper);
            applySetting(settingsService, config, "ColorLegendLower",this.ColorLegendLower);
            applySetting(settingsService, config, "ShowDetailed",this.ShowDetailed);
            // Saving is requested once, after all 21 items have been set.
            settingsService.SaveSettingsAsync();
        }

        /// <summary>
        /// Items are matched by exact name, and only the first match is updated, so later
        /// duplicates with the same name keep their old values. When nothing matches, a new item
        /// holding only Name and Value is handed to the service through AddSettingItem.
        /// </summary>
        private void applySetting(ISettingsService service, SettingsConfig config, String itemName, Object itemValue)
        {
            SettingItem item = config.Items.FirstOrDefault(i => i.Name == itemName);
            if (item != null)
            {
                item.Value = itemValue;
            }
            else
            {
                item = new SettingItem();
                item.Name = itemName;
                item.Value = itemValue;
                service.AddSettingItem(item);
            }
        }

    }

}

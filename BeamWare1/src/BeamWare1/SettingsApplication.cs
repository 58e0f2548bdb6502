/*
 * Holds user preferences in memory and copies them to and from the current user's registry hive.
 * load reads them, falling back to the in-memory values for anything missing, and save writes them
 * back. Most values live in one subkey under the vendor key, while AppPath and the projects
 * directory use a sibling subkey, which the ProjectsDirectory property reads or writes on every
 * get and set. Several settings are statics of SBTools and LineArrayApplication rather than fields
 * here. Scaling setters raise ScalingChanged only when a value actually changes, and not while
 * LineArrayApplication.SuspendEvents is nonzero.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace BeamWare1
{
    /// <summary>
    /// User settings held in memory and persisted under HKCU\Software\Velletec-Privivio. Most values
    /// live in the "RH BeamWare II" subkey. The projects directory and AppPath are kept in "RH
    /// BeamWare".
    /// </summary>
    public class SettingsApplication
    {
        /// <summary>
        /// Fallback folders chosen in the constructor; load passes them as registry defaults.
        /// </summary>
        private string projectsDirectory = "";
        private string presetsDirectory = "";
        private string appPath = ""; //we need this key for our installer to automatically find our product
        private string language = "English";
        
        /// <summary>        
        /// gruppierter Speicherpunkt X für Ground Stacked
        /// </summary>
        public double lastX_groundstacked = 1.5;

        /// <summary>        
        /// gruppierter SPeicherpunkt Y für Ground Stacked
        /// </summary>
        public double lastY_groundstacked = 1;

        /// <summary>
        /// Level view defaults. load sets these through the properties, so each value that differs
        /// raises ScalingChanged.
        /// </summary>
        private bool levelViewScaleAutomatically = true;
        private bool levelViewScaleFixedRange = false;
        private float levelViewFixedRangeRoundUp = 5.0f;
        private float levelViewFixedRangeRange = 20.0f;
        private float levelViewLowerLimit = 100.0f;
        private float levelViewUpperLimit = 140.0f;

        /// <summary>
        /// Mapping range defaults, 80 to 140.
        /// </summary>
        private float mappingLowerLimit = 80.0f;
        private float mappingUpperLimit = 140.0f;

        /// <summary>
        /// Handlers receive a property name, either "LevelViewScalingChanged" or
        /// "MappingScalingChanged", and a sender that every call in this class passes as null.
        /// </summary>
        public SBPropertyChangedEventHandler ScalingChanged;
        
        /// <summary>
        /// Ordered most recent first; filled by load with up to 10 entries and by
        /// AddToLastOpenedProjects.
        /// </summary>
        private List<string> lastOpenedProjects = null;
        private int countLastOpenedProjects = 4;

        public bool DrawLevelLines = true;
        public bool DrawGrid = true;
        public bool DrawAxis = true;
        public bool DrawSteeringAngle = true;
        public bool DrawOpeningAngle = true;
        public bool DrawFocalPoint = true;

        public bool mappingToRTF = true;
        public static bool ResetLayout = false;
        /// <summary>
        /// Set by load from the Debug value; it is static, so it applies to the whole process.
        /// </summary>
        public static bool WriteDebugLogFile = false;


        /// <summary>
        /// load and save read and write this with the current culture, and both use 2.3 as the
        /// default.
        /// </summary>
        private double optimizeBeamNumberCenterHeight = 2.3;

        

   

        /// <summary>
        /// Prefers a Projects or Presets folder next to the executable and otherwise uses the
        /// executable's own folder. The later assignments repeat the field initializers.
        /// </summary>
        public SettingsApplication()
        {
            lastOpenedProjects = new List<string>();
            if (System.IO.Directory.Exists(System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar + "Projects"))
            {
                projectsDirectory = System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar + "Projects";
            }
            else
            {
                projectsDirectory = System.Windows.Forms.Application.StartupPath;
            }

            if (System.IO.Directory.Exists(System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar + "Presets"))
            {
                presetsDirectory = System.Windows.Forms.Application.StartupPath + System.IO.Path.DirectorySeparatorChar + "Presets";
            }
            else
            {
                presetsDirectory = System.Windows.Forms.Application.StartupPath;
            }
            
            levelViewScaleAutomatically = true;
            levelViewLowerLimit = 100.0f;
            levelViewUpperLimit = 140.0f;

            mappingLowerLimit = 80.0f;
            mappingUpperLimit = 140.0f;

            language = "English";
        }

        /// <summary>
        /// Opens the vendor key writable so the newer subkey can be created if it is absent. Any
        /// exception ends the load at that point. Examples are a missing Software or vendor key,
        /// where OpenSubKey returns null and the next call dereferences it, or a stored value the
        /// parser rejects. Values already read are kept, the rest keep their current values, and
        /// the message goes only to the console.
        /// </summary>
        public void load()
        {
            try
            {
                RegistryKey key = Registry.CurrentUser;
                key = key.OpenSubKey("Software");
                key = key.OpenSubKey("Velletec-Privivio", true);

                // The int cast throws if Debug is stored as something other than a DWORD, and that
                // aborts the rest of load.
                SettingsApplication.WriteDebugLogFile = (1 == (int)key.GetValue("Debug", 0));

                // Produktregistrierungsinformationen der BW I (falls vorhanden) holen:
                RegistryKey keyBW1 = key.OpenSubKey("RH BeamWare");
                if (keyBW1 != null)
                {
                    // Only AppPath is taken from the sibling subkey here; the AppPath setter
                    // ignores a folder that does not exist.
                    AppPath = keyBW1.GetValue("AppPath", AppPath).ToString();
                }

                RegistryKey keyBW2 = key.OpenSubKey("RH BeamWare II");
                if (keyBW2 == null)
                {
                    keyBW2 = key.CreateSubKey("RH BeamWare II");
                }

                key = keyBW2;

                
                // Both assignments go through the property setters, which ignore folders that no
                // longer exist. The ProjectsDirectory setter also copies the value into the
                // sibling subkey.
                ProjectsDirectory = key.GetValue("ProjectsDirectory", projectsDirectory).ToString();
                PresetsDirectory = key.GetValue("PresetsDirectory", presetsDirectory).ToString();

                // Levelview scaling
                LevelViewLowerLimit = float.Parse(key.GetValue("LevelViewLowerLimit", levelViewLowerLimit.ToString()).ToString());
                // The limits are stored as text produced by float.ToString in save and parsed back
                // with the current culture. A value like "100,5" therefore reads correctly only
                // under a culture that uses a comma as decimal separator.
                LevelViewUpperLimit = float.Parse(key.GetValue("LevelViewUpperLimit", levelViewUpperLimit.ToString()).ToString());
                // Flags are stored as "1" or "0" and anything else reads as false; a missing value
                // defaults to automatic scaling on.
                LevelViewScaleAutomatically = (key.GetValue("LevelViewScaleAutomatically", "1").ToString() == "1");
                LevelViewScaleFixedRange = (key.GetValue("LevelViewScaleFixedRange", "0").ToString() == "1");
                // Defaults pass through ToString and float.Parse, so 5.0 and 20.0 arrive as 5 and
                // 20 under any culture.
                LevelViewScaleFixedRangeRoundUp = float.Parse(key.GetValue("LevelViewScaleFixedRangeRoundUp", 5.0).ToString());
                LevelViewScaleFixedRangeRange = float.Parse(key.GetValue("LevelViewScaleFixedRangeRange", 20.0).ToString());

                // mapping scaling
                MappingLowerLimit = float.Parse(key.GetValue("MappingLowerLimit", mappingLowerLimit.ToString()).ToString());
                // The mapping limits also go through their setters, so a change raises
                // MappingScalingChanged.
                MappingUpperLimit = float.Parse(key.GetValue("MappingUpperLimit", mappingUpperLimit.ToString()).ToString());

                

                // sonstiges
                SBTools.MetricUnits = (key.GetValue("Units", "metric").ToString() != "imperial");
                
                // Parsed with the current culture, matching save, where SetValue records these
                // doubles as their ToString text.
                lastX_groundstacked = double.Parse(key.GetValue("Last-X-groundstacked", 1.5).ToString(), System.Globalization.CultureInfo.CurrentCulture);
                lastY_groundstacked = double.Parse(key.GetValue("Last-Y-groundstacked", 1.0).ToString(), System.Globalization.CultureInfo.CurrentCulture);
                // The ear heights are statics of LineArrayApplication, so loading them changes
                // them for the whole application.
                LineArrayApplication.GlobalEarHeight = float.Parse(key.GetValue("DefaultEarHeight", 1.7f).ToString());
                LineArrayApplication.EarHeightStanding = float.Parse(key.GetValue("EarHeightStanding", 1.7f).ToString());

                LineArrayApplication.EarHeightSitting = float.Parse(key.GetValue("EarHeightSitting", 1.2f).ToString());

                // save stores these indices as integers; ToString followed by int.Parse accepts
                // them whether they were stored as DWORD or as text.
                SBTools.SelectedFrequencyIndex = int.Parse(key.GetValue("MappingFrequencyIndex", 10).ToString());
                SBTools.SelectedMappingAveragingIndex = int.Parse(key.GetValue("MappingAveragingIndex", 2).ToString());
                SBTools.AWeighted = key.GetValue("MappingAWeighted", 0).ToString() == "1";
                SBTools.MaxSPLType = int.Parse(key.GetValue("MappingSPLType", 1).ToString());

                SBTools.ShowThirds = key.GetValue("ShowThirdOctave", "0").ToString() == "1";
                SBTools.DetailedBeamControl = key.GetValue("DetailedBeamControl", "0").ToString() == "1";

                // The drawing flags are parsed as integers, so a non-numeric stored value throws
                // and stops load; only 1 turns a flag on.
                DrawLevelLines = (int.Parse(key.GetValue("DrawLevelLines", "1").ToString()) == 1);
                DrawGrid = (int.Parse(key.GetValue("DrawGrid", "1").ToString()) == 1);
                DrawAxis = (int.Parse(key.GetValue("DrawAxis", "1").ToString()) == 1);
                DrawFocalPoint = (int.Parse(key.GetValue("DrawFocalPoint", "1").ToString()) == 1);
                DrawOpeningAngle = (int.Parse(key.GetValue("DrawOpeningAngle", "1").ToString()) == 1);
                DrawSteeringAngle = (int.Parse(key.GetValue("DrawSteeringAngle", "1").ToString()) == 1);
                
                mappingToRTF = (int.Parse(key.GetValue("MappingToRTF", "1").ToString()) == 1);

                this.optimizeBeamNumberCenterHeight = double.Parse(key.GetValue("OptimizeBeamNumberCenterHeight", 2.3).ToString(), System.Globalization.CultureInfo.CurrentCulture);

                // Clearing first keeps a second load from duplicating entries.
                lastOpenedProjects.Clear();
                // Reads slots 0 to 9 and stops at the first empty one, so entries after a gap are
                // ignored; save blanks unused slots to keep that boundary.
                for (int i = 0; i < 10; i++)
                {
                    string p = key.GetValue("lastOpenedProject_" + i, "").ToString();
                    if (p.Length == 0)
                    {
                        break;
                    }
                    lastOpenedProjects.Add(p);
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Software must be opened writable for CreateSubKey to create the vendor key and subkey
        /// when they are missing. Errors are shown to the user in a message box instead of being
        /// thrown. Debug and AppPath are not written here.
        /// </summary>
        public void save()
        {
            try
            {
                RegistryKey key = Registry.CurrentUser;
                key = key.OpenSubKey("Software", true);
                key = key.CreateSubKey("Velletec-Privivio");
                key = key.CreateSubKey("RH BeamWare II");
            
                // Writes the raw fields rather than the ProjectsDirectory property, so the sibling
                // subkey is not read at this point.
                key.SetValue("ProjectsDirectory", projectsDirectory);
                key.SetValue("PresetsDirectory", presetsDirectory);

                // Levelview scaling
                key.SetValue("LevelViewLowerLimit", LevelViewLowerLimit.ToString());
                key.SetValue("LevelViewUpperLimit", LevelViewUpperLimit.ToString());
                key.SetValue("LevelViewScaleAutomatically", LevelViewScaleAutomatically ? "1" : "0");
                key.SetValue("LevelViewScaleFixedRange", levelViewScaleFixedRange ? "1" : "0");
                // Floats and doubles given to SetValue are stored as their ToString text, which
                // load parses back.
                key.SetValue("LevelViewScaleFixedRangeRoundUp", levelViewFixedRangeRoundUp);
                key.SetValue("LevelViewScaleFixedRangeRange", levelViewFixedRangeRange);

                // mapping scaling
                key.SetValue("MappingLowerLimit", MappingLowerLimit.ToString());
                key.SetValue("MappingUpperLimit", MappingUpperLimit.ToString());

                // sonstiges
                key.SetValue("Units", SBTools.MetricUnits ? "metric" : "imperial");
                key.SetValue("Last-X-groundstacked", lastX_groundstacked);
                key.SetValue("Last-Y-groundstacked", lastY_groundstacked);
                key.SetValue("OptimizeBeamNumberCenterHeight", this.OptimizeBeamNumberCenterHeight);    
                // Integer values are stored as DWORDs.
                key.SetValue("MappingFrequencyIndex", SBTools.SelectedFrequencyIndex);
                key.SetValue("MappingAveragingIndex", SBTools.SelectedMappingAveragingIndex);
                key.SetValue("MappingAWeighted", SBTools.AWeighted ? "1" : "0");
                key.SetValue("MappingSPLType", SBTools.MaxSPLType);
                key.SetValue("MappingToRTF", mappingToRTF ? "1" : "0");

                key.SetValue("ShowThirdOctave", SBTools.ShowThirds ? "1" : "0");
                key.SetValue("DetailedBeamControl", SBTools.DetailedBeamControl ? "1" : "0");

                key.SetValue("DrawOpeningAngle", DrawOpeningAngle ? "1" : "0");
                key.SetValue("DrawSteeringAngle", DrawSteeringAngle ? "1" : "0");
                key.SetValue("DrawFocalPoint", DrawFocalPoint ? "1" : "0");
                key.SetValue("DrawLevelLines", DrawLevelLines ? "1" : "0");
                key.SetValue("DrawGrid", DrawGrid ? "1" : "0");
                key.SetValue("DrawAxis", DrawAxis ? "1" : "0");
                
                key.SetValue("DefaultEarHeight", LineArrayApplication.GlobalEarHeight);

                key.SetValue("EarHeightSitting", LineArrayApplication.EarHeightSitting);
                key.SetValue("EarHeightStanding", LineArrayApplication.EarHeightStanding);

                // All ten slots are written, and slots past the list's end are blanked so entries
                // from an older, longer list do not reappear on load. Entries beyond the tenth are
                // not saved.
                for (int i = 0; i < 10; i++)
                {
                    if (i < lastOpenedProjects.Count && lastOpenedProjects[i] != null && lastOpenedProjects[i].Length > 0)
                    {
                        key.SetValue("lastOpenedProject_" + i, lastOpenedProjects[i]);
                    }
                    else
                    {
                        key.SetValue("lastOpenedProject_" + i, "");
                    }
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Error in saving application settings: " + e.Message, LineArrayApplication.MESSAGEBOXTITLE);
            }
        }

        /// <summary>
        /// Moves filename to the front. It removes an exact match first, then any entry equal to it
        /// ignoring case, so the name is held once. The list is not trimmed here; load and save cap
        /// it at ten. Exceptions are swallowed, which can leave the list partly updated.
        /// </summary>
        public void AddToLastOpenedProjects(string filename)
        {
            try
            {
                lastOpenedProjects.Remove(filename);
                for (int i = lastOpenedProjects.Count - 1; i >= 0; i--)
                {
                    if (lastOpenedProjects[i].ToLower().Equals(filename.ToLower()))
                    {
                        lastOpenedProjects.RemoveAt(i);
                    }
                }
                lastOpenedProjects.Insert(0, filename);
            }
            catch
            {
            }
        }

        // Events:
        public void RaiseScalingChangedEvent(string property, object sender)
        {
            // No handler runs while LineArrayApplication.SuspendEvents is nonzero.
            if (LineArrayApplication.SuspendEvents != 0) return;
            if (ScalingChanged != null)
            {
                ScalingChanged(property, sender);
            }
        }

        /// <summary>
        /// The getter returns the executable folder if the stored folder has since been removed;
        /// the setter ignores a folder that does not exist.
        /// </summary>
        public string PresetsDirectory
        {
            get
            {
                if (!System.IO.Directory.Exists(presetsDirectory))
                {
                    return System.Windows.Forms.Application.StartupPath;
                }
                else
                {
                    return presetsDirectory;
                }
            }
            set
            {
                if (System.IO.Directory.Exists(value))
                {
                    presetsDirectory = value;
                }
            }
        }
        /// <summary>
        /// gibt einen solchen ordner zurueck (zumindest hohlt erst die information).
        /// existiert er nicht, wird der pfad des programms zurueckgegeben
        /// </summary>
        public string ProjectsDirectory
        {
            get
            {
                // informationen aus der tb 1 holen, falls dort ein pfad vergeben wurde, benutze ich lieber diesen anstatt des verzeichnis des exe-files
                // dieses ist für die mitgelieferten presets relevant.
                string projectsDirectory = "Sample User";
                // Reads the sibling subkey on every call, defaulting to the in-memory field when
                // the value is missing. If a key along the path is missing, the resulting
                // exception is caught and the placeholder "Sample User" remains. That placeholder
                // is a relative path, which usually fails the existence check and yields the
                // executable folder.
                try
                {
                    RegistryKey key = Registry.CurrentUser;
                    key = key.OpenSubKey("Software");
                    key = key.OpenSubKey("Velletec-Privivio");
                    key = key.OpenSubKey("RH BeamWare");
                    projectsDirectory = key.GetValue("ProjectsDirectory", this.projectsDirectory).ToString();
                }
                catch
                {
                }

                if (!System.IO.Directory.Exists(projectsDirectory))
                {
                    return System.Windows.Forms.Application.StartupPath;
                }
                else
                {
                    return projectsDirectory;
                }
            }
            set
            {
                // Accepts only an existing folder. It writes the folder together with AppPath into
                // the sibling subkey, and keeps it in memory even if that write fails.
                if (System.IO.Directory.Exists(value))
                {
                    try
                    {
                        RegistryKey key = Registry.CurrentUser;
                        key = key.OpenSubKey("Software", true);
                        key = key.CreateSubKey("Velletec-Privivio");
                        key = key.CreateSubKey("RH BeamWare");
                        key.SetValue("AppPath", System.Windows.Forms.Application.StartupPath);
                        key.SetValue("ProjectsDirectory", value);
                        key.Close();
                    }
                    catch
                    {
                    }
                    projectsDirectory = value;
                }
            }
        }


        //we need those methods for our installer to automatically find our product in InstallationPath
        public string AppPath
        {
            // appPath is filled only through the setter, which load calls with the sibling
            // subkey's value; in every other case the executable folder is returned.
            get
            {
                if (appPath==null || appPath.Length==0 || !System.IO.Directory.Exists(appPath)) // bisschen hässlich, aber das funktioniert auch wenn der pfad der BW1 gespeichert wurde, die aus irgendeinem Grunde aber entfernt wurde
                {
                    return System.Windows.Forms.Application.StartupPath;
                }
                else
                {
                    return appPath;
                }
            }
            set
            {
                if (System.IO.Directory.Exists(value))
                {
                    appPath = value;
                }
            }
        }

        /// <summary>
        /// Each scaling setter compares before assigning, so assigning the same value again raises
        /// no event.
        /// </summary>
        public float LevelViewLowerLimit
        {
            get { return levelViewLowerLimit; }
            set
            {
                if (levelViewLowerLimit != value)
                {
                    levelViewLowerLimit = value;
                    RaiseScalingChangedEvent("LevelViewScalingChanged", null);
                }
            }
        }

        public float LevelViewUpperLimit
        {
            get { return levelViewUpperLimit; }
            set
            {
                if (levelViewUpperLimit != value)
                {
                    levelViewUpperLimit = value;
                    RaiseScalingChangedEvent("LevelViewScalingChanged", null);
                }
            }
        }

        /// <summary>
        /// Normalizes the range: swapped bounds are exchanged, so (140, 100) gives 100..140, and
        /// equal bounds widen upward by 5, so (120, 120) gives 120..125. Each limit goes through
        /// its property, so up to two LevelViewScalingChanged events fire.
        /// </summary>
        public void setScalingLevelView(float lower, float upper)
        {
            if (lower > upper)
            {
                LevelViewLowerLimit = upper;
                LevelViewUpperLimit = lower;
            }
            else if (lower == upper)
            {
                LevelViewLowerLimit = lower;
                LevelViewUpperLimit = lower + 5;
            }
            else
            {
                LevelViewLowerLimit = lower;
                LevelViewUpperLimit = upper;
            }
        }

        public bool LevelViewScaleAutomatically
        {
            get { return levelViewScaleAutomatically; }
            set
            {
                if (levelViewScaleAutomatically != value)
                {
                    levelViewScaleAutomatically = value;
                    RaiseScalingChangedEvent("LevelViewScalingChanged", null);
                }
            }
        }

        public bool LevelViewScaleFixedRange
        {
            get { return levelViewScaleFixedRange; }
            set
            {
                if (levelViewScaleFixedRange != value)
                {
                    levelViewScaleFixedRange = value;
                    RaiseScalingChangedEvent("LevelViewScalingChanged", null);
                }
            }
        }

        public float LevelViewScaleFixedRangeRoundUp
        {
            get { return levelViewFixedRangeRoundUp; }
            set
            {
                if (levelViewFixedRangeRoundUp != value)
                {
                    levelViewFixedRangeRoundUp = value;
                    RaiseScalingChangedEvent("LevelViewScalingChanged", null);
                }
            }
        }

        public float LevelViewScaleFixedRangeRange
        {
            get { return levelViewFixedRangeRange; }
            set
            {
                if (levelViewFixedRangeRange != value)
                {
                    levelViewFixedRangeRange = value;
                    RaiseScalingChangedEvent("LevelViewScalingChanged", null);
                }
            }
        }

        public float MappingLowerLimit
        {
            get { return mappingLowerLimit; }
            set
            {
                if (mappingLowerLimit != value)
                {
                    mappingLowerLimit = value;
                    RaiseScalingChangedEvent("MappingScalingChanged", null);
                }
            }
        }

        public float MappingUpperLimit
        {
            get { return mappingUpperLimit; }
            set
            {
                if (mappingUpperLimit != value)
                {
                    mappingUpperLimit = value;
                    RaiseScalingChangedEvent("MappingScalingChanged", null);
                }
            }
        }

        /// <summary>
        /// Not a scaling value, so setting it raises no event.
        /// </summary>
        public double OptimizeBeamNumberCenterHeight
        {
            get { return optimizeBeamNumberCenterHeight; }
            set { optimizeBeamNumberCenterHeight = value; }
        }

        /// <summary>
        /// Applies the same normalization as setScalingLevelView, but writes the fields directly
        /// and then raises MappingScalingChanged once, even when neither limit changed.
        /// </summary>
        public void setScalingMapping(float lower, float upper)
        {
            if (lower > upper)
            {
                mappingLowerLimit = upper;
                mappingUpperLimit = lower;
            }
            else if (lower == upper)
            {
                mappingLowerLimit = lower;
                mappingUpperLimit = lower + 5f;
            }
            else
            {
                mappingLowerLimit = lower;
                mappingUpperLimit = upper;
            }
            RaiseScalingChangedEvent("MappingScalingChanged", null);
        }
    }
}

/*
 * Hosts the editor for one line array as a WinForms UserControl. At construction it scans a filter
 * directory to register which lobe sizes exist for each array type, then builds a project with its
 * array and arranges docked editor panels around a central side view. Project state moves as
 * SBProperties key/value sets: getProjectProperties writes the array, lobes, pre-EQ, environment
 * and audience areas, and setProjectProperties with setLobeProperties reads them back, fed by
 * loadProject or an RHArray. Setup files go through RHSetup, and auto-focus chains
 * doOptimizeNumberOfBeams, doAutosplay, doOptimizeLobesizes and doOptimizeBeamGains. Bulk edits
 * are bracketed by the static SuspendEvents counter and AutoUpdate flags, so refresh notifications
 * fire once when the counter drops back to zero.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Resources;
using System.Windows.Forms;
using SB;
using System.Text;
using System.IO;
using BeamWare2;
using BeamWare2.Objects;
using Crownwood.Magic.Docking;
using Crownwood.Magic.Common;
using BwBase;
using System.Text.RegularExpressions;
using System.Diagnostics;
using BwBase.BeamWare1;
using GalraVex;


namespace BeamWare1
{
    /// <summary>
    /// Owns one BW1Project and shares it through the static ProjectStatic, so the static
    /// DisableCalculations and SuspendEvents setters act on whichever instance was constructed
    /// last.
    /// </summary>
    public class LineArrayApplication : UserControl
    {
        /// <summary>
        /// Raised with the page name "Scales" or "Appearance" passed as the sender and null event
        /// args, from legend clicks, right clicks on the side view and level-view Y-axis clicks.
        /// </summary>
        public event EventHandler ShowOptions = null;
        
        /// <summary>
        /// Assigned in the constructor and set back to null in Dispose; the static setters below
        /// dereference it, so they need a live instance.
        /// </summary>
        public static BW1Project ProjectStatic;

        /// <summary>
        /// Replaced by a fresh instance in both the constructor and ApplySettings; its
        /// PresetsDirectory and AppPath decide where preset files and filters are looked up.
        /// </summary>
        public static SettingsApplication Settings;

        /// <summary>
        /// Loaded from venuepresets.dat in the presets directory; its entries become preset menu
        /// items tagged with source 0.
        /// </summary>
        public AudienceAreaPresets VenuePresets;
        public static AutoEqCurveSettings AutoEqCurveSettings;

        /// <summary>
        /// Stays null until SetVenuesOfOtherArrays runs; its entries become preset menu items
        /// tagged with source 1.
        /// </summary>
        AudienceAreaPresets VenuesOtherArrays;

        /// <summary>
        /// Fallback ear height used by setProjectProperties when a stored area has a negative
        /// (absent) EarHeight; ApplySettings can overwrite it from the "earheight" key.
        /// </summary>
        public static float GlobalEarHeight = 1.2f;

        public static float EarHeightSitting = 1.2f;

        public static float EarHeightStanding = 1.7f;

        /// <summary>
        /// Static list of contents that hideContents hid; null means there is nothing to restore,
        /// and while it is non-null a second hideContents call does nothing.
        /// </summary>
        private static List<Content> dockingStatus = null;

        public static string MESSAGEBOXTITLE = FormBeamWare2.PROGRAMMNAMEVERSION;

        /// <summary>
        /// Set when the filter directory cannot be read; the constructor then returns early, so the
        /// hosting code has to check this flag before using the control.
        /// </summary>
        public static bool EndApplication = false;

        public bool EngineeringMode = false;
        
        private BW1Project project = null;

        /// <summary>
        /// Reentrancy guard: an optimisation that raises the auto-splay event again does not start
        /// a nested optimisation.
        /// </summary>
        private bool autoOptimizationStarted = false;

        /// <summary>
        /// When true, imported setups and loaded projects must match the current array type, and
        /// the setup combo box is not editable.
        /// </summary>
        bool isFixedArrayType = false;
 
        private Panel panel1;

        public ExtendedSideView panelMainView;

        private Splitter splitter1;

        public EditorLineArray panelICConfiguration;

        public EditorProjectStatus panelProjectStatus;

        private EditorRealCoordinates panelRealCoordinates;

        public EditorMapping panelMappingSettings;

        SB.FixedDockingManager _dockingManager;

        Content contentProject;

        Content contentCombinedLevelView;

        Content contentAudienceAreas;

        Content contentSystemSetup;

        Content contentMapping;

        Content contentRealCoordinates;

        /// <summary>
        /// One level-view content per audience area, in the order the areas were added; the View
        /// menu addresses entries 0 to 2 for areas 1 to 3.
        /// </summary>
        List<ContentAudienceAreaPegel> contentsAudienceAreaLevelView;

        EditorAudienceAreas panelPropertiesAudienceAreas;

        /// <summary>
        /// Starts true, so calculations stay off until RunWizard, or another caller, sets
        /// DisableCalculations to false.
        /// </summary>
        public static bool _disableCalculations = true;

        /// <summary>
        /// Nesting depth of event suspension; only the SuspendEvents property writes it, and that
        /// property never lets it go below zero.
        /// </summary>
        static int suspendEvents = 0;

        LocationLevelView combinedLevelView;

        /// <summary>
        /// Stays null until loadProject succeeds or a caller sets ProjectFileName; while it is
        /// empty, the getter builds a name from the array label.
        /// </summary>
        string projectFileName = null;

        private OpenFileDialog openFileDialog1;

        private OpenFileDialog openFileDialogImportSetup;

        private SaveFileDialog saveFileDialogExportSetup;

        public MenuStrip menuStripView;

        private ToolStripMenuItem viewToolStripMenuItem;

        private ToolStripMenuItem iCConfigurationToolStripMenuItem;

        private ToolStripMenuItem arrayDescriptionToolStripMenuItem;

        private ToolStripMenuItem audienceAreasToolStripMenuItem;

        private ToolStripMenuItem mappingToolStripMenuItem;

        private ToolStripSeparator toolStripMenuItem1;

        private ToolStripMenuItem areaViewToolStripMenuItem;

        private ToolStripMenuItem pegelAllAreasToolStripMenuItem;

        private ToolStripSeparator toolStripMenuItem2;

        private ToolStripMenuItem pegelArea1ToolStripMenuItem;

        private ToolStripMenuItem pegelArea2ToolStripMenuItem;

        private ToolStripMenuItem pegelArea3ToolStripMenuItem;

        public MenuStrip menuStripArray;

        private ToolStripMenuItem arrayToolStripMenuItem;

        private ToolStripMenuItem importSetupToolStripMenuItem;

        private ToolStripMenuItem exportSetupToolStripMenuItem;

        private ToolStripSeparator toolStripMenuItem3;

        private ToolStripMenuItem copySetupFromToolStripMenuItem;

        private ToolStripSeparator toolStripMenuItem4;

        private ToolStripMenuItem createPrintVersionToolStripMenuItem;

        private ToolStripMenuItem importBeamWareIProjectToolStripMenuItem;

        private ToolStripSeparator toolStripMenuItem5;

        private ToolStripSeparator toolStripMenuItem6;

        private ToolStripMenuItem resetLayoutToolStripMenuItem;

        private ToolStripMenuItem positionAndAnglesToolStripMenuItem;

        private ToolStripMenuItem savePictureAsToolStripMenuItem;

        public ToolStripMenuItem hiddenShowPreEQlevelToolStripMenuItem;

        /// <summary>
        /// Changed only when a version 3 property set is applied; getProjectProperties writes it
        /// back as a string.
        /// </summary>
        UInt32 beamWare2ArrayID = 0;


        /// <summary>
        /// Raised by the Copy Setup menu item with the fixing object key and BeamWare2ArrayID, so
        /// the host can offer a source array.
        /// </summary>
        public event CopySetupEventHandler CopySetupRequest;

        public LineArrayApplication()
        {
            // Double buffering with all painting in WM_PAINT stops the side view from flickering
            // while it is redrawn.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            if (!DesignMode)
            {
                beamWare2ArrayID = 0;
               
                // Settings must exist before the preset files are opened, because their paths are
                // built from Settings.PresetsDirectory.
                Settings = new SettingsApplication();
                VenuePresets = new AudienceAreaPresets(Settings.PresetsDirectory + System.IO.Path.DirectorySeparatorChar + "venuepresets.dat");
                AutoEqCurveSettings = new AutoEqCurveSettings(Settings.PresetsDirectory + System.IO.Path.DirectorySeparatorChar + "auto-eq-curve.dat");

                contentsAudienceAreaLevelView = new List<ContentAudienceAreaPegel>();
                
#region load filters

                // Starts as an empty array, so the filter loop below does nothing if no file list
                // is obtained.
                System.IO.FileInfo[] files = new System.IO.FileInfo[0];
                // Settings was created just above, so AppPath is the branch taken; the filters are
                // expected in a "Filters" subfolder of it.
                string filtersPath = (Settings == null ? Application.ExecutablePath : Settings.AppPath) + System.IO.Path.DirectorySeparatorChar + "Filters";

                // If that folder does not exist, a fixed path on drive D is tried instead; only a
                // failing GetFiles call reaches the error handling below.
                if(! Directory.Exists(filtersPath))
				filtersPath = "D:" + System.IO.Path.DirectorySeparatorChar + "BW2" + System.IO.Path.DirectorySeparatorChar +"Filters";
				
                // When the directory cannot be listed, the splash is hidden and the message names
                // the AppPath folder, not the fallback. EndApplication is set and the constructor
                // returns before the project, InitializeComponent and the docking layout exist.
                try
                {
                    System.IO.DirectoryInfo dirFilters = new System.IO.DirectoryInfo(filtersPath);
                    files = dirFilters.GetFiles("*.bin");
                }
                catch
                {
                    if (FormBeamWare2.splash != null) FormBeamWare2.splash.Hide();
                    filtersPath = (Settings == null ? Application.ExecutablePath : Settings.AppPath) + System.IO.Path.DirectorySeparatorChar + "Filters";
                    
                    MessageBox.Show(this, "Filters-Directory " + filtersPath + " not found. Please reinstall BeamWare!", MESSAGEBOXTITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    EndApplication = true;
                    return;
                }
                
                // samples collects every accepted filter file name. The two Hashtable arrays hold
                // one set per array type, keyed by lobe size with a dummy value of 1.
                List<string> samples = new List<string>();
                Hashtable[] lobeSizesWithFilters = new Hashtable[DCCReader.DCCCount];
                Hashtable[] candidateLobeSizes = new Hashtable[DCCReader.DCCCount];
                for (int i = 0; i < DCCReader.DCCCount; ++i) 
                    lobeSizesWithFilters[i] = new Hashtable();
                for (int i = 0; i < DCCReader.DCCCount; ++i) 
                    candidateLobeSizes[i] = new Hashtable();

                LobeParameter.FilterFilenames = new List<string>();
                // File names are read as the type prefix, an underscore, two digits of lobe size,
                // then more text. For example, with prefix "P", the file "P_08_03.bin" gives
                // startindex 1, Substring(2, 2) = "08" and lobe size 8.
                for (int filterIndex = 0; filterIndex < files.Length; ++filterIndex)
                {
                    try
                    {
                        // Keeps only files whose extension is exactly ".bin".
                        if (files[filterIndex].Extension.Equals(".bin"))
                        {
                            string filterfilename = files[filterIndex].Name;
                            for (int dccIndex = 0; dccIndex < DCCReader.DCCCount; ++dccIndex)
                            {
                                if (filterfilename.StartsWith(DCCReader.DCCFilterStart[dccIndex] + "_"))
                                {
                                    int startindex = DCCReader.DCCFilterStart[dccIndex].Length;
                                    // If the two characters are not digits, int.Parse throws and
                                    // the empty catch skips the file, so it is neither recorded as
                                    // a sample nor added to FilterFilenames.
                                    int lobeSize = int.Parse(filterfilename.Substring(startindex + 1, 2));
                                    candidateLobeSizes[dccIndex][lobeSize] = 1;
                                    samples.Add(filterfilename);
                                    LobeParameter.FilterFilenames.Add(filterfilename);
                                    // Stops at the first matching prefix, so each file counts for
                                    // at most one array type.
                                    break;
                                }
                            }
                        }
                    }
                    catch { }
                }
                
                // Second pass: a candidate size is kept only if a file
                // "{prefix}_{size:00}_{i:00}.bin" exists for at least one source i from 1 to
                // DCCSources. For example, size 8 with 4 sources checks P_08_01.bin to
                // P_08_04.bin, so P_08_09.bin alone would not keep size 8.
                for (int dccIndex = 0; dccIndex < DCCReader.DCCCount; ++dccIndex)
                {
                    lobeSizesWithFilters[dccIndex].Clear();

                    foreach (int lobeSize in candidateLobeSizes[dccIndex].Keys)
                    {
                        int foundCounter = 0;
                        for (int i = 1; i <= DCCReader.DCCSources[dccIndex]; ++i)
                        {
                            if (samples.Contains(string.Format("{0}_{1:00}_{2:00}.bin", DCCReader.DCCFilterStart[dccIndex], lobeSize, i))) 
                                ++foundCounter;
                        }
                        if (foundCounter < 1) 
                            continue;
                        lobeSizesWithFilters[dccIndex][lobeSize] = 1;
                    }
                    
                    // Copies the Hashtable keys into an array and sorts them, because Hashtable
                    // enumeration order is not defined and LobeParameter receives the sizes in
                    // ascending order.
                    int[] indices = new int[lobeSizesWithFilters[dccIndex].Keys.Count];
                    int m = 0;
                    foreach (int lobeSize in lobeSizesWithFilters[dccIndex].Keys)
                    {
                        indices[m] = lobeSize;
                        m++;
                    }
                    Array.Sort(indices);
                    
                    // With no usable sizes for a type, that type still gets a one-element array
                    // holding 0, and no message is shown.
                    if (indices.Length == 0)
                    {
                        if (FormBeamWare2.splash != null) FormBeamWare2.splash.Hide();
                        LobeParameter.AddLobeSizes(dccIndex, new int[1]);
                    }
                    else
                    {
                        LobeParameter.AddLobeSizes(dccIndex, indices);
                    }
                }
#endregion

                
                
            }

            // The array and project are created even when the filter scan was skipped, so panels
            // always have a model to register.
            LineArray array = new LineArray();
            project = new BW1Project();
            ProjectStatic = project;
            project.Array = array;

            // Must run before panelMainView is used below; panelMainView, panel1 and the menus are
            // created inside it.
            InitializeComponent();

            

            panelPropertiesAudienceAreas = new EditorAudienceAreas();
            // The presets button is enabled only when at least one venue preset was loaded; its
            // click rebuilds the preset menu every time.
            panelPropertiesAudienceAreas.buttonPresets.Enabled = VenuePresets.Count > 0;
            panelPropertiesAudienceAreas.buttonPresets.Click += new EventHandler(buttonPresets_Click);

            _dockingManager = new SB.FixedDockingManager(this, VisualStyle.IDE);
            _dockingManager.CaptionFont = new System.Drawing.Font("Microsoft Sans Serif", 11, GraphicsUnit.Pixel);
            _dockingManager.TabControlFont = new System.Drawing.Font("Microsoft Sans Serif", 11, GraphicsUnit.Pixel);
            // panel1, which holds the main side view, becomes the inner area that docked windows
            // are arranged around.
            _dockingManager.InnerControl = panel1;
            _dockingManager.ZoneMinMax = false;
           
            panelICConfiguration = new EditorLineArray();
            panelICConfiguration.buttonAutoFocus.Click += new EventHandler(menuItemAutoFocus_Click);
            panelProjectStatus = new EditorProjectStatus();
            
            panelMappingSettings = new EditorMapping();
            panelMappingSettings.registerExtendedSideView(panelMainView);
            panelMappingSettings.registerProject(project);

            contentMapping = new Content(_dockingManager, panelMappingSettings, "Mapping");
            contentMapping.Title = "Mapping";
            contentMapping.HideButton = false;
            contentMapping.CloseButton = false;
            contentMapping.AutoHideSize = new System.Drawing.Size(181, 126);
            contentMapping.DisplaySize = new System.Drawing.Size(181, 126);
            contentMapping.FloatingSize = new System.Drawing.Size(181, 126);
            _dockingManager.Contents.Add(contentMapping);
            // Mapping is docked on the right first; wc1 gives its zone, so Audience Areas can be
            // inserted at position 0 of that same zone.
            WindowContent wc1 = _dockingManager.AddContentWithState(contentMapping, State.DockRight);
            _dockingManager.ShowContent(contentMapping);

            contentAudienceAreas = new Content(_dockingManager, panelPropertiesAudienceAreas, "Audience Areas");
            contentAudienceAreas.HideButton = false;
            contentAudienceAreas.CloseButton = false;
            contentAudienceAreas.AutoHideSize = new System.Drawing.Size(181, 400);
            contentAudienceAreas.DisplaySize = new System.Drawing.Size(181, 400);
            contentAudienceAreas.FloatingSize = new System.Drawing.Size(181, 400);
            contentAudienceAreas.Title = "Audience Areas";
            panelPropertiesAudienceAreas.comboBoxNumberOfAreas.SelectedIndexChanged += new EventHandler(comboBoxNumberOfAreas_SelectedIndexChanged);
            _dockingManager.Contents.Add(contentAudienceAreas);
            _dockingManager.AddContentToZone(contentAudienceAreas, wc1.ParentZone, 0);
            _dockingManager.ShowContent(contentAudienceAreas);

            contentSystemSetup = new Content(_dockingManager, panelICConfiguration, "IC Configuration");
            contentSystemSetup.AutoHideSize = new System.Drawing.Size(228, 400);
            contentSystemSetup.DisplaySize = new System.Drawing.Size(228, 400);
            contentSystemSetup.FloatingSize = new System.Drawing.Size(228, 400);
            contentSystemSetup.Title = "IC Configuration";
            contentSystemSetup.HideButton = false;
            contentSystemSetup.CloseButton = false;
            _dockingManager.Contents.Add(contentSystemSetup);
            // The IC configuration editor goes into its own left-docked window.
            _dockingManager.AddContentWithState(contentSystemSetup, State.DockLeft);
            _dockingManager.ShowContent(contentSystemSetup);
            contentSystemSetup.BringToFront();
           
            contentProject = new Content(_dockingManager, panelProjectStatus, "Steering Description");
            contentProject.AutoHideSize = new System.Drawing.Size(500, 110);
            contentProject.DisplaySize = new System.Drawing.Size(500, 110);
            contentProject.FloatingSize = new System.Drawing.Size(500, 110);
            contentProject.Title = "Steering Description";
            contentProject.HideButton = false;
            contentProject.CloseButton = false;
            
            _dockingManager.Contents.Add(contentProject);
            // Steering Description is first added to the Audience Areas window and then given
            // DockTop state by the call below.
            _dockingManager.AddContentToWindowContent(contentProject, contentAudienceAreas.ParentWindowContent);
            _dockingManager.ShowContent(contentProject);

            _dockingManager.AddContentWithState(contentProject, State.DockTop);
            
            panelRealCoordinates = new EditorRealCoordinates();
            // Position and Angles is built here but not added to Contents or shown; the View menu
            // toggles it later.
            contentRealCoordinates = new Content(_dockingManager, panelRealCoordinates, "Position and Angles");
            contentRealCoordinates.DisplaySize = new System.Drawing.Size(608, 134);
            contentRealCoordinates.Title = "Position and Angles";
            contentRealCoordinates.HideButton = false;
            contentRealCoordinates.CloseButton = false;

            panelMainView.SideView.ShowOrigin = true;
            panelMainView.SideView.AutoFit = true;
            panelMainView.SideView.AutoFitMargin = 0.05f;
            panelMainView.SideView.DrawProjectTitle = true;
            panelMainView.SideView.MouseDown += new MouseEventHandler(panelMainView_MouseDown);

            // AutoUpdateDisabled groups the fixing object, position and cradle-angle changes, so
            // the array recalculates once when it is re-enabled. The fixing object is catalogue
            // entry 1, placed at the last ground-stacked position.
            array.AutoUpdateDisabled = true;
            array.setFixingObject(Katalog.GetFixingObjectTypeAt(1).Key);
            array.SetPosition(Settings.lastX_groundstacked, Settings.lastY_groundstacked);
            array.SetCradleAngle(0.0);
            array.AutoUpdateDisabled = false;

            panelICConfiguration.registerLineArray(array);
            panelRealCoordinates.registerLineArray(array);
            panelProjectStatus.registerProject(project);
            panelMainView.SideView.registerProject(project);
            panelMainView.Project = project;
            panelMainView.Legend.MouseDown += new MouseEventHandler(Legend_MouseDown);

            panelMainView.SideView.DrawOpeningAngle = Settings.DrawOpeningAngle;
            panelMainView.SideView.DrawSteeringAngle = Settings.DrawSteeringAngle;
            panelMainView.SideView.DrawFocalPoint = Settings.DrawFocalPoint;
            panelMainView.SideView.DrawLevelLines = Settings.DrawLevelLines;
            panelMainView.SideView.DrawGrid = Settings.DrawGrid;
            panelMainView.SideView.DrawAxis = Settings.DrawAxis;
            
            // These static subscriptions are removed again in Dispose; without that, SBTools would
            // keep the panels reachable after the control is gone.
            SBTools.UnitChangedEvent += new UnitChangedEventHandler(panelMainView.SideView.OnUnitChanged);
            SBTools.UnitChangedEvent += new UnitChangedEventHandler(panelICConfiguration.OnUnitChanged);
            
            panelMappingSettings.updateData();
                        
            combinedLevelView = new LocationLevelView(project);
            combinedLevelView.SBPropertyChangedEvent += new SBPropertyChangedEventHandler(OnSBPropertyChangedEvent);
            contentCombinedLevelView = new ContentLocationLevelView(_dockingManager, combinedLevelView);
            contentCombinedLevelView.HideButton = false;
            contentCombinedLevelView.CloseButton = false;
            _dockingManager.Contents.Add(contentCombinedLevelView);
            // No audience areas exist yet at this point, so the list is empty and the combined
            // level view is docked at the bottom. Per-area views added later join its window as
            // tabs.
            if (contentsAudienceAreaLevelView.Count >= 1)
            {
                ContentAudienceAreaPegel contentPegel = contentsAudienceAreaLevelView[contentsAudienceAreaLevelView.Count - 1];
                contentPegel.CloseButton = false;
                contentPegel.HideButton = false;
                _dockingManager.AddContentToWindowContent(contentCombinedLevelView, contentPegel.ParentWindowContent);
            }
            else
            {
                _dockingManager.AddContentWithState(contentCombinedLevelView, State.DockBottom);
            }
           
            _dockingManager.ShowContent(contentCombinedLevelView);

            // Creates the areas of the first venue preset. Because contentCombinedLevelView now
            // exists, each new per-area view is tabbed into its window.
            configureAudienceAreas(0, VenuePresets);
            
            project.TriggerAutoSplayEvent += new SBPropertyChangedEventHandler(project_TriggerAutoSplayEvent);


            // Goes through the property setter so the setup combo box state is updated as well.
            IsFixedArrayType = false;
        }
     
        protected override void Dispose(bool disposing)
        {
            // Clearing ProjectStatic makes a later static DisableCalculations or SuspendEvents
            // call fail on null instead of acting on a disposed project.
            ProjectStatic = null;
            // Delegate removal compares target and method, so a new delegate built from the same
            // handler removes the one added in the constructor.
            SBTools.UnitChangedEvent -= new UnitChangedEventHandler(panelMainView.SideView.OnUnitChanged);
            SBTools.UnitChangedEvent -= new UnitChangedEventHandler(panelICConfiguration.OnUnitChanged);
            SBTools.DetailedBeamControlChangedEvent -=new UnitChangedEventHandler(SBTools_DetailedBeamControlChangedEvent);
            SBTools.FrequencyChangedEvent -= new SelectedFrequenzChangedEventHandler(panelMainView.SideView.OnPressureCalculatorEvent);

            base.Dispose(disposing);
            // SBTools.RemoveHandlers runs after the base dispose, once the control's own
            // unsubscriptions are done.
            SBTools.RemoveHandlers();
            
        }

       

        /// <summary>
        /// Applies a settings list keyed by lower-case names. A fresh SettingsApplication is built
        /// first, so any option missing from the list takes its constructor default, not the
        /// earlier value. Each value is unboxed with a direct cast and must be stored with exactly
        /// that type; a boxed double under a float key throws InvalidCastException.
        /// </summary>
        public void ApplySettings(System.Collections.SortedList settingsList)
        {

            Settings = new SettingsApplication();
            Settings.AppPath = Application.StartupPath;
            

            if(settingsList.Contains("drawaxis"))
                Settings.DrawAxis = (bool)settingsList["drawaxis"];
            if(settingsList.Contains("drawfocalpoint"))
                Settings.DrawFocalPoint = (bool)settingsList["drawfocalpoint"];
            if(settingsList.Contains("drawgrid"))
                Settings.DrawGrid = (bool)settingsList["drawgrid"];
            if(settingsList.Contains("drawlevellines"))
                Settings.DrawLevelLines = (bool)settingsList["drawlevellines"];
            if(settingsList.Contains("drawopeningangle")) 
                Settings.DrawOpeningAngle = (bool)settingsList["drawopeningangle"];
            if(settingsList.Contains("drawsteeringangle"))
                Settings.DrawSteeringAngle = (bool)settingsList["drawsteeringangle"];

            if(settingsList.Contains("earheight"))
                GlobalEarHeight = (float)settingsList["earheight"];
            if(settingsList.Contains("levelviewlowerlimit"))
                Settings.LevelViewLowerLimit = (float)settingsList["levelviewlowerlimit"];
            if(settingsList.Contains("levelviewupperlimit"))
                Settings.LevelViewUpperLimit = (float)settingsList["levelviewupperlimit"];
            if(settingsList.Contains("levelviewscaleautomatically"))
                Settings.LevelViewScaleAutomatically = (bool)settingsList["levelviewscaleautomatically"] || (bool)settingsList["levelviewscalefixedrange"];
            if(settingsList.Contains("levelviewscalefixedrange"))
                Settings.LevelViewScaleFixedRange = (bool)settingsList["levelviewscalefixedrange"];
            if(settingsList.Contains("levelviewscalefixedrangerange"))
                Settings.LevelViewScaleFixedRangeRange = (float)settingsList["levelviewscalefixedrangerange"];
            if(settingsList.Contains("levelviewscalefixedrangeroundup"))
                Settings.LevelViewScaleFixedRangeRoundUp = (float)settingsList["levelviewscalefixedrangeroundup"];

            if (settingsList.Contains("mappinglowerlimit"))
                Settings.MappingLowerLimit = (float)settingsList["mappinglowerlimit"];
            if (settingsList.Contains("mappingupperlimit"))
                Settings.MappingUpperLimit = (float)settingsList["mappingupperlimit"];
          
            if(settingsList.Contains("showthirds")) 
                SBTools.ShowThirds = (bool)settingsList["showthirds"];

            if (settingsList.Contains("showdetailed")) 
                SBTools.DetailedBeamControl = (bool)settingsList["showdetailed"];

            if (settingsList.Contains("showmapping"))
            {
                // Sets the mapping auto-calculation on the side view and mirrors it in the mapping
                // panel's checkbox.
                ExtendedSideview.AutoCalculateMapping = (bool)settingsList["showmapping"];
                panelMappingSettings.autoCalcCheck.Checked = (bool)settingsList["showmapping"];
            }

            // Scaling is pushed only after both limit pairs are read, so the ranges see the new
            // lower and upper values together.
            Settings.setScalingLevelView(Settings.LevelViewLowerLimit, Settings.LevelViewUpperLimit);
            Settings.setScalingMapping(Settings.MappingLowerLimit, Settings.MappingUpperLimit);

            panelMainView.SideView.DrawLevelLines = Settings.DrawLevelLines;
            panelMainView.SideView.DrawGrid = Settings.DrawGrid;
            panelMainView.SideView.DrawAxis = Settings.DrawAxis;
            panelMainView.SideView.DrawFocalPoint = Settings.DrawFocalPoint;
            panelMainView.SideView.DrawOpeningAngle = Settings.DrawOpeningAngle;
            panelMainView.SideView.DrawSteeringAngle = Settings.DrawSteeringAngle;
            panelMappingSettings.updateComboboxes();
            
            // The mapping is re-scaled only while the control is visible; otherwise the new scale
            // is used on the next redraw.
            if (Visible)
            panelMainView.OnScalingChanged("MappingScalingChanged", null);

            
            // An empty property name goes to every project listener as a general refresh.
            Project.RaiseSBPropertyChangedEvent("", null);

            // Unit selection is applied last, after the views have refreshed with the other
            // settings.
            if (settingsList.Contains("metric"))
                SBTools.MetricUnits = (bool)settingsList["metric"];
        }

        /// <summary>
        /// Shows the add-array wizard for the RHArray and, whether the user confirms or cancels,
        /// loads its BeamWare1Properties and enables calculations. The return value only reports
        /// whether OK was pressed.
        /// </summary>
        public bool RunWizard( RHArray array )
        {
            FormAddArrayWizard frm = new FormAddArrayWizard();
            frm.Array = array;
            frm.VenuePresets = VenuePresets;
            if( frm.ShowDialog( this ) == DialogResult.OK )
            {
                setProjectPropertiesFromRHArray( array );
                // Switching DisableCalculations from true to false is what raises the first
                // audio-properties change, so calculations start only after the properties are in
                // place.
                DisableCalculations = false;
                return true;
            }
            else
            {
                // On cancel, DetailedBeamControl is true while the properties are applied and
                // false afterwards.
                SBTools.DetailedBeamControl = true;
                setProjectPropertiesFromRHArray(array);
                DisableCalculations = false;
                SBTools.DetailedBeamControl = false;
                return false;
            }
        }

        void project_TriggerAutoSplayEvent(string property, object sender)
        {
            // The auto-splay trigger runs the same guarded optimisation as a detailed-beam-control
            // change.
            SBTools_DetailedBeamControlChangedEvent();
        }

        private void SBTools_DetailedBeamControlChangedEvent()
        {
            // The flag blocks a nested run while doAutoOptimization is raising events that lead
            // back here.
            if(!autoOptimizationStarted)
            {
                autoOptimizationStarted = true;
                doAutoOptimization();
                autoOptimizationStarted = false;
            }
        }

        /// <summary>
        /// Turns the audience areas of other arrays into presets. Each property set becomes one
        /// preset named "from " plus its FullArrayName. Sets with zero areas are skipped. Missing
        /// coordinates default to a line from (5, 0) to (20, 0).
        /// </summary>
        public void SetVenuesOfOtherArrays( SBProperties[] other )
        {
            VenuesOtherArrays = new AudienceAreaPresets();
            for( int i = 0; i < other.Length; ++i )
            {
                int count = other[i].getValue( "Szene.AudienceAreas.Count", 0 );
                string identifier = "from " + other[i].getValue( "Szene.FullArrayName", "Array" );
                if( count > 0 )
                {
                    float[] x1 = new float[ count ], y1 = new float[ count ], x2 = new float[ count ], y2 = new float[ count ];
                    string[] names = new string[ count ];
                    for( int j = 0; j < count; ++j )
                    {
                        string nr = "Szene.AudienceArea[" + j + "]";
                        names[ j ] = other[i].getValue( nr + ".Identifier", "audience area " + ( j + 1 ) );
                        // float.Parse uses the current culture, so the stored strings must use
                        // that culture's decimal separator.
                        x1[ j ] = float.Parse( other[i].getValue( nr + ".P1.X", "5" ) );
                        x2[ j ] = float.Parse( other[i].getValue( nr + ".P2.X", "20" ) );
                        y1[ j ] = float.Parse( other[i].getValue( nr + ".P1.Y", "0" ) );
                        y2[ j ] = float.Parse( other[i].getValue( nr + ".P2.Y", "0" ) );
                    }
                    VenuesOtherArrays.addPreset( identifier, names, x1, y1, x2, y2 );
                }
            }
        }

        /// <summary>
        /// Save the Layout of the docking- and docked-windows to the registry
        /// </summary>
        /// <param name="key">Registry key where the values should be saved</param>
        public void saveLayoutToRegistry( RegistryKey key )
        {
            // A pending layout reset deletes every PropertiesDocking[n] value, so the next
            // loadLayoutFromRegistry finds nothing and the default layout built in the constructor
            // stays.
            if(FormBeamWare2.ResetLayoutFlag)
            {
                string[] valueNames = key.GetValueNames();
                foreach(string valueName in valueNames)
                {
                    if(valueName.StartsWith("PropertiesDocking["))
                    {
                        key.DeleteValue(valueName);
                    }
                }
            }
            else
            {
                // Contents hidden by hideContents are shown again first, so their positions are
                // part of the saved configuration.
                showContents();
                byte [] byteStream = _dockingManager.SaveConfigToArray();
                
                string saveString = Convert.ToBase64String(byteStream);

                // The Base64 text is split into 10000-character values. For example, 23500
                // characters are stored as [0] = 10000, [1] = 10000 and [2] = 3500, and the loader
                // stops after the first value shorter than 10000.
                int index = 0;
                while(saveString.Length > 0)
                {
                    string str = saveString.Substring(0, Math.Min(10000, saveString.Length));
                    key.SetValue("PropertiesDocking["+index+"]", str);
                    index++;
                    saveString = saveString.Remove(0,str.Length);
                }
            }
        }

        /// <summary>
        /// Restore the Layout of the docking- and docked-windows from the registry (if not found the default Layout is used)
        /// </summary>
        /// <param name="key">Regsitry key where the values are stored</param>
        public void loadLayoutFromRegistry( RegistryKey key )
        {
           
            // Reassembles the PropertiesDocking chunks written by saveLayoutToRegistry until one
            // is shorter than 10000 characters. A missing value reads as "" and ends the loop.
            int index = 0;
            string loadString = "";
            string loadAdd = "";
            
            do
            {
                try
                {
                    // The default "" keeps a missing index from returning null; any registry error
                    // is also treated as an empty chunk.
                    loadAdd = key.GetValue("PropertiesDocking["+index+"]", "").ToString();
                }
                catch
                {
                    loadAdd = "";
                }
                loadString += loadAdd;
                index++;
            }
            while (loadAdd.Length == 10000);

            // With no saved data, nothing is loaded and the constructor layout stays; an
            // undecodable string or a rejected configuration is ignored in the same way.
            if(loadString.Length > 0)
            {
                try
                {
                    byte [] byteStream  = Convert.FromBase64String(loadString);
                    _dockingManager.LoadConfigFromArray(byteStream);
                    
                }
                catch{
                    
                }
            }
        }

        /// <summary>
        /// Hide all the content-windows (also autohidden ones) 
        /// This is need when the dialog is closed since the windows will jump inside the FormBeamWare
        /// </summary>
        public void hideContents()
        {
            // Only the first call records contents; the list stays non-null until showContents
            // runs, so a repeated hide cannot replace the stored set with an empty one.
            if(dockingStatus == null)
            {
                dockingStatus = new List<Content>();
                for (int i = 0; i < _dockingManager.Contents.Count; ++i)
                {
                    // Only contents whose Docked flag is false are hidden and remembered; docked
                    // windows stay where they are.
                    if (!_dockingManager.Contents[i].Docked) 
                    {
                        dockingStatus.Add(_dockingManager.Contents[i]);
                        _dockingManager.HideContent(_dockingManager.Contents[i]);
                    }
                }
                // If nothing was hidden, the list goes back to null so showContents has nothing to
                // do.
                if (dockingStatus.Count == 0) dockingStatus = null;
               
            }
        }

        /// <summary>
        /// Show the content-windows again (they have been hidden before by hideContents())
        /// </summary>
        public void showContents()
        {
            // Shows every content recorded by hideContents, then clears the list so the next
            // hideContents records afresh.
            if(dockingStatus != null)
            {
                
                for (int i = 0; i < dockingStatus.Count; ++i)
                {
                    _dockingManager.ShowContent(dockingStatus[i]);
                }

                dockingStatus = null;
            }

        }

        private void buttonCopySetupFrom_Click(object sender, EventArgs e)
        {
            // Nothing happens if the host has not subscribed.
            if(this.CopySetupRequest != null)
            {
                CopySetupRequest(this, new CopySetupEventArgs(project.Array.FixingObject.Key, BeamWare2ArrayID));
            }
        }

        /// <summary>
        /// Disable the calculations to speed up adding new Audience Areas
        /// </summary>
        public static bool DisableCalculations
        {
            get
            {
                return _disableCalculations;
                
            }
            set
            {
                // Setting the current value again raises nothing.
                if (_disableCalculations == value) return;

                _disableCalculations = value;
                // Only the change to false (calculations enabled) raises the audio-properties
                // event; any exception, for example with ProjectStatic null, is swallowed.
                if(!_disableCalculations)
                {
                    try
                    {
                    ProjectStatic.Array.RaiseAudioPropertiesChangedEvent();
                    }
                    catch { }
                }
            }
        }

        void buttonPresets_Click(object sender, EventArgs e)
        {
            // The preset menu is rebuilt on every click, so presets added through
            // SetVenuesOfOtherArrays show up without other bookkeeping.
            panelPropertiesAudienceAreas.contextMenuStripAreaPresets.Items.Clear();
            for( int i = 0; i < VenuePresets.Count; ++i )
            {
                ToolStripMenuItem item = new ToolStripMenuItem();
                item.Text = VenuePresets.getPresetName(i);
                // The Tag holds {source, index}: source 0 means VenuePresets, 1 means
                // VenuesOtherArrays; areaPresetItem_Click reads it back.
                item.Tag = new int[ ] { 0, i };
                
                item.Click += new EventHandler(areaPresetItem_Click);
                panelPropertiesAudienceAreas.contextMenuStripAreaPresets.Items.Add(item);
            }
            // A separator is added only when both lists have entries.
            if (VenuePresets.Count > 0 && VenuesOtherArrays != null && VenuesOtherArrays.Count>0)
            {
                panelPropertiesAudienceAreas.contextMenuStripAreaPresets.Items.Add(new ToolStripSeparator());
            }
            if( VenuesOtherArrays != null )
            {
                for (int i = 0; i < VenuesOtherArrays.Count; ++i)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem();
                    item.Text = VenuesOtherArrays.getPresetName(i);
                    item.Tag = new int[] { 1, i };

                    item.Click += new EventHandler( areaPresetItem_Click );
                    panelPropertiesAudienceAreas.contextMenuStripAreaPresets.Items.Add( item );
                }
            }

            // Opens the button's own ContextMenuStrip just below it, at an offset of the button's
            // height.
            panelPropertiesAudienceAreas.buttonPresets.ContextMenuStrip.Show(panelPropertiesAudienceAreas.buttonPresets, new System.Drawing.Point(0, panelPropertiesAudienceAreas.buttonPresets.Height));
        }
        
        void areaPresetItem_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                // Applies the chosen preset, then updates the project and marks the array changed
                // so the views recalculate; any exception, such as a bad Tag, is swallowed.
                int[] index = (int[])item.Tag;
                if( index[0] == 0 ) {
                    configureAudienceAreas( index[1], VenuePresets );
                } else {
                    configureAudienceAreas( index[1], VenuesOtherArrays );
                }

                project.Update();
                project.Array.LineArrayChanged();
                
                }
            catch { }
            
        }

        /// <summary>
        /// Counter for nested suspension of project notifications. Callers increment it before bulk
        /// edits and decrement it afterwards.
        /// </summary>
        public static int SuspendEvents
        {
            get
            {
                return suspendEvents;
            }
            set
            {
                // Values below zero are clamped to 0. Every assignment that leaves 0, including an
                // extra decrement, raises the property, audio and side-view notifications on
                // ProjectStatic. With two nested increments, only the second decrement fires them.
                suspendEvents = Math.Max( 0, value );
                if ( suspendEvents == 0 )
                {
                    ProjectStatic.RaiseSBPropertyChangedEvent(  "SuspendEvents", null );
                    ProjectStatic.OnAudioPropertiesChanged( null );
                    ProjectStatic.OnSideViewChanged( null );
                }
            }
        }

        public ExtendedSideView ExtendedSideview
        {
            get
            {
                return panelMainView;
            }
        }

        public BW1Project Project
        {
            get
            {
                return project;
            }
        }

        public bool Project_changeMade
        {
            set
            {
                project.changeMade = value;
            }
        }

        /// <summary>
        /// Returns the stored file name when there is one. Otherwise it builds "&lt;label&gt;.rhb"
        /// from the array label, keeping only whitespace, word characters, '.', '@' and '-'; for
        /// example "Hall A/B: main" gives "Hall AB main.rhb".
        /// </summary>
        public string ProjectFileName
        {
            get
            {
                
                try
                {
                    if (projectFileName != null && projectFileName.Length > 0)
                    {
                        return projectFileName;
                    }
                    else
                    {

                        try
                        {
                            // Pulls the text from the status panel into the project first, so a
                            // label typed but not yet applied is used.
                            panelProjectStatus.getData();
                        }
                        catch { }
                        if (project.ArrayLabel.Length > 0)
                        {
                            return Regex.Replace(project.ArrayLabel, @"[^\s\w\.@-]", "") + ".rhb";
                        }
                        // An empty label gives "new Array" without an extension.
                        return "new Array";
                    }
                }
                catch
                {
                    // Any exception in the getter returns the literal "ProjectFileName", so
                    // callers always get a non-null string.
                    return "ProjectFileName";
                }
            }
            set
            {
                if (projectFileName != value)
                {
                    projectFileName = value;
                    
                }
            }
        }

        /// <summary>
        /// Builds the child controls, menus and file dialogs. Both menu strips are created
        /// invisible and carry MergeAction and MergeIndex values, which only take effect when a
        /// host merges them into its own menu strip.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelMainView = new BeamWare1.ExtendedSideView();
            this.menuStripArray = new System.Windows.Forms.MenuStrip();
            this.arrayToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importBeamWareIProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.importSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.copySetupFromToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.createPrintVersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.savePictureAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hiddenShowPreEQlevelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogImportSetup = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogExportSetup = new System.Windows.Forms.SaveFileDialog();
            this.menuStripView = new System.Windows.Forms.MenuStrip();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iCConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.arrayDescriptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.positionAndAnglesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.audienceAreasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mappingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.areaViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pegelAllAreasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.pegelArea1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pegelArea2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pegelArea3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.resetLayoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.panelMainView.SuspendLayout();
            this.menuStripArray.SuspendLayout();
            this.menuStripView.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panelMainView);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(892, 600);
            this.panel1.TabIndex = 3;
            // 
            // panelMainView
            // 
            this.panelMainView.AutoScroll = true;
            this.panelMainView.AutoScrollMinSize = new System.Drawing.Size(70, 70);
            this.panelMainView.BackColor = System.Drawing.Color.White;
            this.panelMainView.Controls.Add(this.menuStripArray);
            this.panelMainView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMainView.Location = new System.Drawing.Point(0, 0);
            this.panelMainView.Name = "panelMainView";
            this.panelMainView.Project = null;
            this.panelMainView.ShowMapping = false;
            this.panelMainView.Size = new System.Drawing.Size(892, 600);
            this.panelMainView.TabIndex = 1;
            // 
            // menuStripArray
            // 
            this.menuStripArray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.arrayToolStripMenuItem});
            this.menuStripArray.Location = new System.Drawing.Point(0, 0);
            this.menuStripArray.Name = "menuStripArray";
            this.menuStripArray.Size = new System.Drawing.Size(892, 24);
            this.menuStripArray.TabIndex = 2;
            this.menuStripArray.Text = "menuStrip1";
            this.menuStripArray.Visible = false;
            // 
            // arrayToolStripMenuItem
            // 
            this.arrayToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.importBeamWareIProjectToolStripMenuItem,
            this.toolStripMenuItem5,
            this.importSetupToolStripMenuItem,
            this.exportSetupToolStripMenuItem,
            this.toolStripMenuItem3,
            this.copySetupFromToolStripMenuItem,
            this.toolStripMenuItem4,
            this.createPrintVersionToolStripMenuItem,
            this.savePictureAsToolStripMenuItem,
            this.hiddenShowPreEQlevelToolStripMenuItem});
            this.arrayToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.arrayToolStripMenuItem.MergeIndex = 2;
            this.arrayToolStripMenuItem.Name = "arrayToolStripMenuItem";
            this.arrayToolStripMenuItem.Size = new System.Drawing.Size(47, 20);
            this.arrayToolStripMenuItem.Text = "&Array";
            // 
            // importBeamWareIProjectToolStripMenuItem
            // 
            this.importBeamWareIProjectToolStripMenuItem.Name = "importBeamWareIProjectToolStripMenuItem";
            this.importBeamWareIProjectToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.importBeamWareIProjectToolStripMenuItem.Text = "Import BeamWare I Project...";
            this.importBeamWareIProjectToolStripMenuItem.Click += new System.EventHandler(this.importBeamWareIProjectToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(270, 6);
            // 
            // importSetupToolStripMenuItem
            // 
            this.importSetupToolStripMenuItem.Name = "importSetupToolStripMenuItem";
            this.importSetupToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.importSetupToolStripMenuItem.Text = "&Import Setup...";
            this.importSetupToolStripMenuItem.Click += new System.EventHandler(this.menuItemImportSetup_Click);
            // 
            // exportSetupToolStripMenuItem
            // 
            this.exportSetupToolStripMenuItem.Name = "exportSetupToolStripMenuItem";
            this.exportSetupToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.exportSetupToolStripMenuItem.Text = "&Export Setup...";
            this.exportSetupToolStripMenuItem.Click += new System.EventHandler(this.menuItemExportSetup_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(270, 6);
            // 
            // copySetupFromToolStripMenuItem
            // 
            this.copySetupFromToolStripMenuItem.Name = "copySetupFromToolStripMenuItem";
            this.copySetupFromToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.copySetupFromToolStripMenuItem.Text = "&Copy Setup from...";
            this.copySetupFromToolStripMenuItem.Click += new System.EventHandler(this.buttonCopySetupFrom_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(270, 6);
            // 
            // createPrintVersionToolStripMenuItem
            // 
            this.createPrintVersionToolStripMenuItem.Name = "createPrintVersionToolStripMenuItem";
            this.createPrintVersionToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.createPrintVersionToolStripMenuItem.Text = "Create &Print Version...";
            this.createPrintVersionToolStripMenuItem.Click += new System.EventHandler(this.createPrintVersionToolStripMenuItem_Click);
            // 
            // savePictureAsToolStripMenuItem
            // 
            this.savePictureAsToolStripMenuItem.Name = "savePictureAsToolStripMenuItem";
            this.savePictureAsToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift)
                        | System.Windows.Forms.Keys.S)));
            this.savePictureAsToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.savePictureAsToolStripMenuItem.Text = "&Save Picture As...";
            this.savePictureAsToolStripMenuItem.Click += new System.EventHandler(this.menuItemSavePicture_Click);
            // 
            // hiddenShowPreEQlevelToolStripMenuItem
            // 
            this.hiddenShowPreEQlevelToolStripMenuItem.Name = "hiddenShowPreEQlevelToolStripMenuItem";
            this.hiddenShowPreEQlevelToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt)
                        | System.Windows.Forms.Keys.P)));
            this.hiddenShowPreEQlevelToolStripMenuItem.Size = new System.Drawing.Size(273, 22);
            this.hiddenShowPreEQlevelToolStripMenuItem.Text = "hidden: show PreEQ-level";
            this.hiddenShowPreEQlevelToolStripMenuItem.Visible = false;
            this.hiddenShowPreEQlevelToolStripMenuItem.Click += new System.EventHandler(this.hiddenShowPreEQlevelToolStripMenuItem_Click);
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.splitter1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.splitter1.Location = new System.Drawing.Point(485, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 273);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "rhb";
            this.openFileDialog1.Filter = "RH-BeamWare Projects (*.rhb)|*.rhb|All files (*.*)|*.*";
            this.openFileDialog1.Title = "Load RH-BeamWare Project...";
            // 
            // openFileDialogImportSetup
            // 
            this.openFileDialogImportSetup.DefaultExt = "rhs";
            this.openFileDialogImportSetup.Filter = "Setup files (*.rhs)|*.rhs|All files (*.*)|*.*";
            this.openFileDialogImportSetup.Title = "Import RH-BeamWare Setup";
            // 
            // saveFileDialogExportSetup
            // 
            this.saveFileDialogExportSetup.DefaultExt = "*.rhs";
            this.saveFileDialogExportSetup.Filter = "Setup files (*.rhs)|*.rhs|All files (*.*)|*.*";
            this.saveFileDialogExportSetup.Title = "Export RH-BeamWare Setup";
            // 
            // menuStripView
            // 
            this.menuStripView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewToolStripMenuItem});
            this.menuStripView.Location = new System.Drawing.Point(0, 0);
            this.menuStripView.Name = "menuStripView";
            this.menuStripView.Size = new System.Drawing.Size(892, 24);
            this.menuStripView.TabIndex = 4;
            this.menuStripView.Text = "&View";
            this.menuStripView.Visible = false;
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.iCConfigurationToolStripMenuItem,
            this.arrayDescriptionToolStripMenuItem,
            this.positionAndAnglesToolStripMenuItem,
            this.audienceAreasToolStripMenuItem,
            this.mappingToolStripMenuItem,
            this.toolStripMenuItem1,
            this.areaViewToolStripMenuItem,
            this.toolStripMenuItem6,
            this.resetLayoutToolStripMenuItem});
            this.viewToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "&View";
            this.viewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.viewToolStripMenuItem_DropDownOpening);
            // 
            // iCConfigurationToolStripMenuItem
            // 
            this.iCConfigurationToolStripMenuItem.Name = "iCConfigurationToolStripMenuItem";
            this.iCConfigurationToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.iCConfigurationToolStripMenuItem.Text = "&IC Configuration";
            this.iCConfigurationToolStripMenuItem.Click += new System.EventHandler(this.viewMenuItem_Clicked);
            // 
            // arrayDescriptionToolStripMenuItem
            // 
            this.arrayDescriptionToolStripMenuItem.Name = "arrayDescriptionToolStripMenuItem";
            this.arrayDescriptionToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.arrayDescriptionToolStripMenuItem.Text = "&Steering Description";
            this.arrayDescriptionToolStripMenuItem.Click += new System.EventHandler(this.viewMenuItem_Clicked);
            // 
            // positionAndAnglesToolStripMenuItem
            // 
            this.positionAndAnglesToolStripMenuItem.Name = "positionAndAnglesToolStripMenuItem";
            this.positionAndAnglesToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.positionAndAnglesToolStripMenuItem.Text = "&Position and Angles";
            this.positionAndAnglesToolStripMenuItem.Click += new System.EventHandler(this.viewMenuItem_Clicked);
            // 
            // audienceAreasToolStripMenuItem
            // 
            this.audienceAreasToolStripMenuItem.Name = "audienceAreasToolStripMenuItem";
            this.audienceAreasToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.audienceAreasToolStripMenuItem.Text = "A&udience Areas";
            this.audienceAreasToolStripMenuItem.Click += new System.EventHandler(this.viewMenuItem_Clicked);
            // 
            // mappingToolStripMenuItem
            // 
            this.mappingToolStripMenuItem.Name = "mappingToolStripMenuItem";
            this.mappingToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.mappingToolStripMenuItem.Text = "&Mapping";
            this.mappingToolStripMenuItem.Click += new System.EventHandler(this.viewMenuItem_Clicked);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(176, 6);
            // 
            // areaViewToolStripMenuItem
            // 
            this.areaViewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pegelAllAreasToolStripMenuItem,
            this.toolStripMenuItem2,
            this.pegelArea1ToolStripMenuItem,
            this.pegelArea2ToolStripMenuItem,
            this.pegelArea3ToolStripMenuItem});
            this.areaViewToolStripMenuItem.Name = "areaViewToolStripMenuItem";
            this.areaViewToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.areaViewToolStripMenuItem.Text = "Area &View";
            // 
            // pegelAllAreasToolStripMenuItem
            // 
            this.pegelAllAreasToolStripMenuItem.Name = "pegelAllAreasToolStripMenuItem";
            this.pegelAllAreasToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.pegelAllAreasToolStripMenuItem.Text = "&All Areas";
            this.pegelAllAreasToolStripMenuItem.Click += new System.EventHandler(this.viewMenuItem_Clicked);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(157, 6);
            // 
            // pegelArea1ToolStripMenuItem
            // 
            this.pegelArea1ToolStripMenuItem.Name = "pegelArea1ToolStripMenuItem";
            this.pegelArea1ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.pegelArea1ToolStripMenuItem.Text = "Audience Area &1";
            this.pegelArea1ToolStripMenuItem.Click += new System.EventHandler(this.viewMenuItem_Clicked);
            // 
            // pegelArea2ToolStripMenuItem
            // 
            this.pegelArea2ToolStripMenuItem.Name = "pegelArea2ToolStripMenuItem";
            this.pegelArea2ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.pegelArea2ToolStripMenuItem.Text = "Audience Area &2";
            this.pegelArea2ToolStripMenuItem.Click += new System.EventHandler(this.viewMenuItem_Clicked);
            // 
            // pegelArea3ToolStripMenuItem
            // 
            this.pegelArea3ToolStripMenuItem.Name = "pegelArea3ToolStripMenuItem";
            this.pegelArea3ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.pegelArea3ToolStripMenuItem.Text = "Audience Area &3";
            this.pegelArea3ToolStripMenuItem.Click += new System.EventHandler(this.viewMenuItem_Clicked);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(176, 6);
            // 
            // resetLayoutToolStripMenuItem
            // 
            this.resetLayoutToolStripMenuItem.Name = "resetLayoutToolStripMenuItem";
            this.resetLayoutToolStripMenuItem.Size = new System.Drawing.Size(179, 22);
            this.resetLayoutToolStripMenuItem.Text = "&Reset Layout";
            this.resetLayoutToolStripMenuItem.Click += new System.EventHandler(this.resetLayoutToolStripMenuItem_Click);
            // 
            // LineArrayApplication
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStripView);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "LineArrayApplication";
            this.Size = new System.Drawing.Size(892, 600);
            this.Load += new System.EventHandler(this.LineArrayApplication_Load);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.LineArrayApplication_Layout);
            this.panel1.ResumeLayout(false);
            this.panelMainView.ResumeLayout(false);
            this.panelMainView.PerformLayout();
            this.menuStripArray.ResumeLayout(false);
            this.menuStripArray.PerformLayout();
            this.menuStripView.ResumeLayout(false);
            this.menuStripView.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Keeps the main view at least 50 by 50 pixels whenever the control lays itself out.
        /// </summary>
        void LineArrayApplication_Layout(object sender, LayoutEventArgs e)
        {
            if(panelMainView.Width < 50) panelMainView.Width = 50;
            if(panelMainView.Height < 50) panelMainView.Height = 50;
        }
        
        public void OnAudienceAreaPropertyChanged( string property, object sender )
        {
            // On deletion, the area's property box is disposed and its level-view content is
            // removed from the docking manager and from the per-area list, matched by the
            // level-view control it wraps.
            if( property == "AudienceArea.delete" )
            {
                AudienceArea area = (AudienceArea)sender;
                area.MyPropertiesGroupBox.Dispose();
                
                for( int i = 0; i < contentsAudienceAreaLevelView.Count; ++i )
                {
                    ContentAudienceAreaPegel content = contentsAudienceAreaLevelView[ i ];
                    if( content.Control.Equals( area.LevelView ) )
                    {
                        try
                        {
                            _dockingManager.Contents.Remove( content );
                            _dockingManager.HideContent( content );
                            contentsAudienceAreaLevelView.Remove( content );
                        }
                        catch ( Exception ex)
                        {
                         // If removing one content throws, the search moves on to the next entry;
                         // the first successful removal ends the loop.
                         continue;
                        }
                        break;
                    }
                }
            } else if( property == "AudienceArea.Selected" ) {
                // A newly selected area deselects every other area; a deselection leaves the
                // others unchanged.
                AudienceArea selectedArea = (AudienceArea)sender;
                for( int i = 0; i < project.AudienceAreaCount; ++i )
                {
                    AudienceArea area = project.GetAudienceArea( i );
                    if( selectedArea.Equals( area ) == false )
                    {
                        if( selectedArea.IsSelected )
                            area.IsSelected = false;
                    }                  
                }
            }
            

        }

        public void OnSBPropertyChangedEvent( string property, object sender )
        {
            // A click on a level view's Y axis asks the host to open the "Scales" options page.
            if (property == "LevelView.YAxisClicked")
            {
                if (ShowOptions != null)
                {
                    ShowOptions("Scales", null);
                }

            }
        }
        
        /// <summary>
        /// Adds one audience area with its property box and its own docked level view. The name
        /// uses the next number, e.g. "Audience Area 4" when three exist.
        /// </summary>
        private void buttonAddAudienceArea_Click(object sender, EventArgs e)
        {
            string name = "Audience Area " + ( project.AudienceAreaCount + 1 );

            AudienceArea lastArea = project.GetAudienceArea(project.AudienceAreaCount - 1);
            // The new area is offset from the last area's end point: with P2 = (20, 0) it runs
            // from (21, 1) to (30, 2). When no last area is returned, the base point (0, -1) gives
            // (1, 0) to (10, 1).
            SBPointF p2 = ( lastArea == null ? new SBPointF( 0f, -1f ) : lastArea.P2 );
            AudienceArea area = new AudienceArea( project, name,
                p2.X + 1, p2.Y + 1, p2.X + 10, p2.Y + 2, project.AudienceAreaCount);
            

            // The area's own events, including "AudienceArea.delete" and "AudienceArea.Selected",
            // are routed to OnAudienceAreaPropertyChanged.
            area.SBPropertyChangedEvent +=new SBPropertyChangedEventHandler(OnAudienceAreaPropertyChanged);

            project.AddAudienceArea(area);
            
            SBTools.FrequencyChangedEvent +=new SelectedFrequenzChangedEventHandler(panelMainView.SideView.OnPressureCalculatorEvent);
            panelPropertiesAudienceAreas.Controls.Add(area.MyPropertiesGroupBox);
            area.MyPropertiesGroupBox.BringToFront();


            // The new level view is kept in contentsAudienceAreaLevelView at the same index as its
            // area, which the View menu relies on.
            ContentAudienceAreaPegel pegel = new ContentAudienceAreaPegel(_dockingManager, area.LevelView);
            pegel.HideButton = false;
            
            contentsAudienceAreaLevelView.Add(pegel);
            _dockingManager.Contents.Add(pegel);
            
            area.LevelView.SBPropertyChangedEvent += new SBPropertyChangedEventHandler(OnSBPropertyChangedEvent);
             
            // When the combined view exists, the per-area view becomes a tab in its window;
            // otherwise it gets its own bottom-docked window.
            if (contentCombinedLevelView != null)
            {
                _dockingManager.AddContentToWindowContent(pegel, contentCombinedLevelView.ParentWindowContent);
            }
            else
            
            {
                _dockingManager.AddContentWithState(pegel, State.DockBottom);
            }
            _dockingManager.ShowContent(pegel);

            if (contentCombinedLevelView != null && contentCombinedLevelView.Control != null)
            {
                contentCombinedLevelView.Control.Refresh();
                // The combined level view also listens to this area, so its scaling follows
                // changes to the area.
                area.SBPropertyChangedEvent += new SBPropertyChangedEventHandler(((BeamWare1.LocationLevelView)contentCombinedLevelView.Control).OnScalingChangedEvent);
            }
            panelMainView.Invalidate();
        }

        /// <summary>
        /// Reads the first length-prefixed string of the file with BinaryReader and reports,
        /// through ReadPosition, the stream offset just after it. On any error it returns "" and
        /// leaves ReadPosition unchanged.
        /// </summary>
        public string getBase64StringFromProject( string filename, ref long ReadPosition )
        {
            string result = "";
            try
            {
                FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(fs);

                result = reader.ReadString();

                ReadPosition = reader.BaseStream.Position;

                reader.Close();
                fs.Close();
            }
            catch { }
            return result;
            
        }

        public void getProjectPropertiesToRHArray( RHArray _rh_array )
        {
            _rh_array.BeamWare1Properties = getProjectProperties();
        }

        /// <summary>
        /// Serialises the project into flat keys of the form "Szene.LineArrays[0]...." and
        /// "Szene.AudienceArea[i]...", always with version "3". setProjectProperties reads the same
        /// keys back.
        /// </summary>
        public SBProperties getProjectProperties()
        {
           
            SBProperties p = new SBProperties();
            p.setValue("Szene.LineArrays.Count", 1);//1 := Arraycount
            p.setValue("Szene.LineArrays[0].Position.X", project.Array.Position.X);
            p.setValue("Szene.LineArrays[0].Position.Y", project.Array.Position.Y);
            p.setValue("Szene.LineArrays[0].Position.Z", project.Array.Position.Z);
            p.setValue("Szene.LineArrays[0].CradleAngle", project.Array.CradleAngle);
            p.setValue("Szene.LineArrays[0].FixingObject.Identifier", project.Array.FixingObject.Key);

            // A single box and one connector at 0 degrees are written; only the first box's type
            // is taken from the array.
            p.setValue("Szene.LineArrays[0].BoxCount", 1);
            Box first = project.Array.GetBox();
            p.setValue("Szene.LineArrays[0].Box[0].Attenuation", 0f);
            p.setValue("Szene.LineArrays[0].Box[0].BoxType.Identifier", first.BoxType.Key );
            p.setValue("Szene.LineArrays[0].Connector[0].ActiveAngle", 0.0f);

            p.setValue("Szene.LineArrays[0].LobeParameter.LobeCount", project.Array.LobeParameter.LobeCount);
            for (int i = 0; i < project.Array.LobeParameter.LobeCount; ++i)
            {
                p.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].RelativeLevel", project.Array.LobeParameter.Lobes[i].RelativeLevel);
                p.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].LobeSize", project.Array.LobeParameter.Lobes[i].LobeSize);
                p.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].SelectedCenter", project.Array.LobeParameter.Lobes[i].BeamCenter);
                // Angle control is stored as 1 or 0, matching the "== 1" test in
                // setLobeProperties.
                p.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].IsDegrees", project.Array.LobeParameter.Lobes[i].IsAngleControlled ? 1 : 0);
                p.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].Degrees", project.Array.LobeParameter.Lobes[i].BeamAngle);
                p.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].FocalPoint.X", project.Array.LobeParameter.Lobes[i].FocalPoint.X);
                p.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].FocalPoint.Y", project.Array.LobeParameter.Lobes[i].FocalPoint.Y);
                p.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].FocalPointColor", project.Array.LobeParameter.Lobes[i].FocalPointColor.ToArgb());
                p.setValue("Szene.LineArrays[0].LobeParameter.Lobes[" + i + "].HighPassFrequencyIndex", project.Array.LobeParameter.Lobes[i].HighPassFrequencyIndex);
            }

            p.setValue("Szene.LineArrays[0].Real.X", project.Array.RealX);
            p.setValue("Szene.LineArrays[0].Real.Y", project.Array.RealY);
            p.setValue("Szene.LineArrays[0].Real.Z", project.Array.RealZ);
            p.setValue("Szene.LineArrays[0].Real.H", project.Array.RealH);
            p.setValue("Szene.LineArrays[0].Real.V", project.Array.RealV);
            p.setValue("Szene.LineArrays[0].Real.R", project.Array.RealR);

            // Pre-EQ bands are written only when there are exactly 31; in every other case the
            // count is 0, and loading then sets PreEQ to null.
            if( project.Array.PreEQ != null && project.Array.PreEQ.Length == 31 )
            {
                p.setValue("Szene.LineArrays[0].PreEQ.Count", 31);
                for( int i = 0; i < 31; ++i )
                {
                    p.setValue( "Szene.LineArrays[0].PreEQ[" + i + "]", project.Array.PreEQ[i] );
                }
            }
            else
            {
                p.setValue("Szene.LineArrays[0].PreEQ.Count", 0);
            }
            p.setValue("Szene.LineArrays[0].PreEQAreas.Count", project.Array.PreEQAreas.Count);
            for( int i = 0; i < project.Array.PreEQAreas.Count; ++i )
            {
                p.setValue( "Szene.LineArrays[0].PreEQAreas[" + i + "]", project.Array.PreEQAreas[i] );
            }

            p.setValue("Szene.Humidity", project.Humidity);
            p.setValue("Szene.Temperature", project.Temperature);
            p.setValue("Szene.AirPressure", project.AirPressure);
            if (panelProjectStatus != null)
            {
                // Pulls the status panel's current text into the project before the title, author
                // and comment are read.
                panelProjectStatus.getData();
            }
            p.setValue("Szene.ProjectTitle", project.ArrayLabel);
            p.setValue("Szene.ProjectAuthor", project.ProjectAuthor);
            p.setValue("Szene.ProjectComment", project.ProjectComment);

            p.setValue("Szene.AudienceAreas.Count", project.AudienceAreaCount);
            for (int i = 0; i < project.AudienceAreaCount; ++i)
            {
                p.setValue("Szene.AudienceArea[" + i + "].Identifier", project.GetAudienceArea(i).Identifier);
                p.setValue("Szene.AudienceArea[" + i + "].EarHeightPreset", project.GetAudienceArea(i).EarHeightPreset);
                p.setValue("Szene.AudienceArea[" + i + "].EarHeight", project.GetAudienceArea(i).EarHeight);
                p.setValue("Szene.AudienceArea[" + i + "].P1.X", project.GetAudienceArea(i).P1.X);
                p.setValue("Szene.AudienceArea[" + i + "].P1.Y", project.GetAudienceArea(i).P1.Y);
                p.setValue("Szene.AudienceArea[" + i + "].P2.X", project.GetAudienceArea(i).P2.X);
                p.setValue("Szene.AudienceArea[" + i + "].P2.Y", project.GetAudienceArea(i).P2.Y);

            }
            // Stored as a decimal string, because setProjectProperties reads it with UInt32.Parse.
            p.setValue("Szene.BeamWare2ArrayID", BeamWare2ArrayID.ToString());
            p.setValue("RHBeamwareProjectVersion", "3");

            return p;
        }


        public UInt32 BeamWare2ArrayID
        {
            get
            {
                return beamWare2ArrayID;
            }
        }

        public bool IsFixedArrayType {        
            get{
                return isFixedArrayType;
            }set
            {
                isFixedArrayType = value;
                // The setup selector is used as an editable combo box only while the array type is
                // not fixed.
                panelICConfiguration.comboBoxSetup.AsComboBox = !isFixedArrayType;
            }
         }


        /// <summary>
        /// Applies version 2 and 3 lobe keys to the current array. LobeCount is set first so Lobes
        /// has an entry for each index read below, and loadFilter runs once after every lobe is
        /// set.
        /// </summary>
        public void setLobeProperties(SBProperties props)
        {
            LineArray array = Project.Array;

            panelICConfiguration.SuspendLayout();
            int lobeCount = props.getValue("Szene.LineArrays[0].LobeParameter.LobeCount", 0);
            array.LobeParameter.LobeCount = lobeCount;
            for (int counter = 0; counter < lobeCount; ++counter)
            {                
                if (counter == 0)
                {
                    // The first lobe is the level reference and is forced to 0 regardless of the
                    // stored value.
                    array.LobeParameter.Lobes[counter].RelativeLevel = 0;
                }
                else
                {
                    array.LobeParameter.Lobes[counter].RelativeLevel = props.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + counter + "].RelativeLevel", 0f);
                }
                int lobeSize = props.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + counter + "].LobeSize", 0);
                // A stored LobeSize wins; when it is absent (0), the older LobeSizeIndex key is
                // used instead.
                if (lobeSize != 0)
                {
                    array.LobeParameter.Lobes[counter].LobeSize = lobeSize;
                }
                else
                {
                    array.LobeParameter.Lobes[counter].LobeSizeIndex = props.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + counter + "].LobeSizeIndex", 0);
                }

                // A missing high-pass index defaults to -1, the same value the optimiser writes
                // for a new lobe.
                array.LobeParameter.Lobes[counter].HighPassFrequencyIndex = props.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + counter + "].HighPassFrequencyIndex", -1);
                array.LobeParameter.Lobes[counter].BeamCenter = props.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + counter + "].SelectedCenter", 0);
                array.LobeParameter.Lobes[counter].IsAngleControlled = props.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + counter + "].IsDegrees", 1)==1;
                // The default colour is taken from RHArray.DefaultFocalPointColor at the lobe's
                // index, so that table must have an entry for every lobe index read here.
                array.LobeParameter.Lobes[counter].FocalPointColor = Color.FromArgb(props.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + counter + "].FocalPointColor", RHArray.DefaultFocalPointColor[counter].ToArgb()));
                
                float newFocalPointX = props.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + counter + "].FocalPoint.X", 10f);
                float newFocalPointY = props.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + counter + "].FocalPoint.Y", 0f);
                // A missing focal point defaults to (10, 0) and a missing angle to 0 degrees.
                array.LobeParameter.Lobes[counter].setFocalPointAndDegree(newFocalPointX, newFocalPointY, props.getValue("Szene.LineArrays[0].LobeParameter.Lobes[" + counter + "].Degrees", 0f));
            }
            array.LobeParameter.loadFilter();
            panelICConfiguration.ResumeLayout();
        }

        public ComboBox ComboBoxArrays
        {
            get
            {
                return panelICConfiguration.comboBoxArrays;
            }
        }

        public void setProjectPropertiesFromRHArray( RHArray _rh_array )
        {
            setProjectProperties( _rh_array.BeamWare1Properties );
        }
        
        /// <summary>
        /// Set the Properties
        /// </summary>
        /// <param name="props">Contains all the properties needed</param>
        public void setProjectProperties(SBProperties props)
        {
            // Replaces areas, array position, lobes and environment from a property set. The whole
            // update runs with SuspendEvents raised, so listeners are notified once at the end
            // when the counter returns to zero.
            SuspendEvents++;
            // A missing area count means 3. Areas are removed from the end or added with
            // buttonAddAudienceArea_Click until the count matches.
            int countAreas = props.getValue("Szene.AudienceAreas.Count", 3);
            while(project.AudienceAreaCount > countAreas )
            {
                project.GetAudienceArea(project.AudienceAreaCount -1 ).Remove(null, null);
            }
            while(project.AudienceAreaCount < countAreas )
            {
                buttonAddAudienceArea_Click(null, null);
            }
            // Setting the index fires comboBoxNumberOfAreas_SelectedIndexChanged when it changes;
            // that handler then finds the count already correct. A count of 0 sets index -1.
            panelPropertiesAudienceAreas.comboBoxNumberOfAreas.SelectedIndex = countAreas - 1;
            for(int counter = 0; counter < countAreas; ++counter)
            {
                AudienceArea area = project.GetAudienceArea(counter);
                // Missing points default to a line from (1, 1) to (10, 2).
                area.setPoints(props.getValue("Szene.AudienceArea[" + counter + "].P1.X", 1f),
                    props.getValue("Szene.AudienceArea[" + counter + "].P1.Y", 1f),
                    props.getValue("Szene.AudienceArea[" + counter + "].P2.X", 10f),
                    props.getValue("Szene.AudienceArea[" + counter + "].P2.Y", 2f));
                float earheight = props.getValue("Szene.AudienceArea[" + counter + "].EarHeight", -1f);
                int earheightpreset = props.getValue("Szene.AudienceArea[" + counter + "].EarHeightPreset", 2);
                // A negative or missing EarHeight means none was stored, so the global ear height
                // is used.
                if(earheight >= .0f)
                {
                    area.EarHeight = earheight;
                }
                else
                {
                    area.EarHeight = GlobalEarHeight;
                }
                area.EarHeightPreset = earheightpreset;
                area.Identifier = props.getValue("Szene.AudienceArea[" + counter + "].Identifier", "Audience Area " + (counter + 1));
                area.updateDialog();
            }

            LineArray array = project.Array;
            array.AutoUpdateDisabled = true;
            string key = props.getValue("Szene.LineArrays[0].FixingObject.Identifier", Katalog.GetFixingObjectTypeAt(0).Key);
            array.setFixingObject(key);
            // The side view's horizontal axis is Position.Y and its height is Position.Z, so these
            // two keys become SetPosition's x and y. The same mapping is used when setups are
            // exported and imported.
            double x = props.getValue("Szene.LineArrays[0].Position.Y", 1.0);
            double y = props.getValue("Szene.LineArrays[0].Position.Z", 3.0);
            array.SetPosition(x, y);
            // The loaded position is remembered as the last ground-stacked position, which the
            // constructor uses for the next new array.
            Settings.lastX_groundstacked = array.Position.Y;
            Settings.lastY_groundstacked = array.Position.Z;
            array.SetCradleAngle(props.getValue("Szene.LineArrays[0].CradleAngle", 0.0));
            array.AutoUpdateDisabled = false ;

            array.AutoUpdateDisabled = true;
            // A missing version reads as 1.0 and selects the legacy branch.
            int version = (int)props.getValue("RHBeamwareProjectVersion", 1.0);
            if(version == 1)//old file
            {
                // Version 1 files store at most two lobes under suffixed keys (…1 and …2);
                // IsDualMode = 1 means two lobes.
                int dualMode = props.getValue("Szene.LineArrays[0].LobeParameter.IsDualMode", 0);
                array.LobeParameter.LobeCount = dualMode == 1 ? 2 : 1;// new lobe count property not available
                array.LobeParameter.Lobes[0].LobeSizeIndex = props.getValue("Szene.LineArrays[0].LobeParameter.LobeSizeIndex1", 0);
                array.LobeParameter.Lobes[0].BeamCenter = props.getValue("Szene.LineArrays[0].LobeParameter.SelectedCenter1", 0);
                array.LobeParameter.Lobes[0].IsAngleControlled = props.getValue("Szene.LineArrays[0].LobeParameter.IsDegrees1", 1)==1;
                float newFocalPointX1 = props.getValue("Szene.LineArrays[0].LobeParameter.FocalPoint1.X", 10.0f);
                float newFocalPointY1 = props.getValue("Szene.LineArrays[0].LobeParameter.FocalPoint1.Y", 0.0f);
                array.LobeParameter.Lobes[0].setFocalPointAndDegree(newFocalPointX1, newFocalPointY1, props.getValue("Szene.LineArrays[0].LobeParameter.Degrees1", 0.0f));

                if(array.LobeParameter.LobeCount == 2)
                {
                    array.LobeParameter.Lobes[1].RelativeLevel = props.getValue("Szene.LineArrays[0].LobeParameter.RelativeLevel", 0.0f);
                    array.LobeParameter.Lobes[1].LobeSizeIndex = props.getValue("Szene.LineArrays[0].LobeParameter.LobeSizeIndex2", 0);
                    array.LobeParameter.Lobes[1].BeamCenter = props.getValue("Szene.LineArrays[0].LobeParameter.SelectedCenter2", 0);
                    array.LobeParameter.Lobes[1].IsAngleControlled = props.getValue("Szene.LineArrays[0].LobeParameter.IsDegrees2", 1)==1;
                    float newFocalPointX = props.getValue("Szene.LineArrays[0].LobeParameter.FocalPoint2.X", 10.0f);
                    float newFocalPointY = props.getValue("Szene.LineArrays[0].LobeParameter.FocalPoint2.Y", 0.0f);
                    array.LobeParameter.Lobes[1].setFocalPointAndDegree(newFocalPointX, newFocalPointY, props.getValue("Szene.LineArrays[0].LobeParameter.Degrees2", 0.0f));
                } 
                array.LobeParameter.loadFilter();
                
            }
            else if (version == 2 || version == 3)
            {
                setLobeProperties(props);

                if (version == 3)
                {
                    beamWare2ArrayID = UInt32.Parse(props.getValue("Szene.BeamWare2ArrayID", "0"));
                    array.RealX = props.getValue("Szene.LineArrays[0].Real.X", 0.0f);
                    array.RealY = props.getValue("Szene.LineArrays[0].Real.Y", 0.0f);
                    array.RealZ = props.getValue("Szene.LineArrays[0].Real.Z", 0.0f);
                    array.RealH = props.getValue("Szene.LineArrays[0].Real.H", 0.0f);
                    array.RealV = props.getValue("Szene.LineArrays[0].Real.V", 0.0f);
                    array.RealR = props.getValue("Szene.LineArrays[0].Real.R", 0.0f);

                    // Pre-EQ is cleared first and rebuilt only when exactly 31 bands are stored,
                    // mirroring getProjectProperties.
                    array.PreEQ = null;
                    int preEqCount = props.getValue("Szene.LineArrays[0].PreEQ.Count", 0);
                    if( preEqCount == 31 )
                    {
                        array.PreEQ = new float[31];
                        for( int i = 0; i < 31; ++i ) 
                        {
                            array.PreEQ[i] = props.getValue("Szene.LineArrays[0].PreEQ[" + i + "]", 0.0f);
                        }
                    }

                    int preEqAreaCount = props.getValue("Szene.LineArrays[0].PreEQAreas.Count", 0);
                    array.PreEQAreas.Clear();
                    for( int i = 0; i < preEqAreaCount; ++i ) 
                    {
                        array.PreEQAreas.Add( props.getValue( "Szene.LineArrays[0].PreEQAreas[" + i + "]", 0 ) );
                    }
                }
                
            }
            array.AutoUpdateDisabled = false ;

            

            // Missing environment values default to 100000 air pressure, 20 temperature and 50
            // humidity.
            project.AirPressure = props.getValue("Szene.AirPressure", 100000.0f);
            project.Temperature = props.getValue("Szene.Temperature", 20.0f);
            project.Humidity = props.getValue("Szene.Humidity", 50.0f);
            project.ProjectAuthor = props.getValue("Szene.ProjectAuthor", "author");
            project.ArrayLabel = props.getValue("Szene.ProjectTitle", "title");
            project.ProjectComment = props.getValue("Szene.ProjectComment", "");
            
            panelICConfiguration.updateData();
            panelRealCoordinates.updateData();
            project.AutoUpdate = true;
            // The decrement may fire the release notifications, and the side view's auto update is
            // switched on only after that.
            SuspendEvents--;
            panelMainView.SideView.AutoUpdate = true;
        }

        /// <summary>
        /// Set Name, Position and Size of the Audience Areas according to the selected preset
        /// </summary>
        /// <param name="index">Selected Preset</param>
        public void configureAudienceAreas(int index, AudienceAreaPresets source)
        {
            // Resizes the area list to the preset's area count, then sets each area's points and
            // name. Ear heights are not touched.
            int count = source.getAreaCount(index);
            SuspendEvents++;
            panelMainView.SideView.AutoUpdate = false;
            project.AutoUpdate = false;
            while(project.AudienceAreaCount < count)
            {
                buttonAddAudienceArea_Click(null, null);
            }
            while(project.AudienceAreaCount > count)
            {
                // Removing at index count repeatedly trims the list from the first surplus area
                // until the count matches.
                project.GetAudienceArea(count).Remove(null, null);
            }
            for(int counter = 0; counter < count; ++counter)
            {
                AudienceArea area = project.GetAudienceArea(counter);
                float[] props = source.getAreaProperties(index, counter);
                // Each preset area gives four numbers: P1 x, P1 y, P2 x, P2 y.
                area.P1 = new SBPointF(props[0], props[1]);
                area.P2 = new SBPointF(props[2], props[3]);
                area.Identifier = source.getAreaName(index, counter);
                area.updateDialog();
            }
            project.AutoUpdate = true;
            panelMainView.SideView.AutoUpdate = true;
            // Runs while SuspendEvents is still raised, so the combo handler's own update does not
            // trigger extra notifications at this point.
            panelPropertiesAudienceAreas.comboBoxNumberOfAreas.SelectedIndex = count - 1;
            SuspendEvents--;
        }

        private void menuItemSavePicture_Click(object sender, EventArgs e)
        {

            SaveFileDialog sfd = new SaveFileDialog();
            sfd.OverwritePrompt = true;
            sfd.DefaultExt = "bmp";
            sfd.Filter = "Windows Bitmap (*.bmp)|*.bmp|JPEG Files (*.jpg)|*.jpg|Portable Network Graphics (*.png)|*.png|All Files (*.*)|*.*";
            sfd.Title = "Save Picture As...";

            // The projects folder is suggested as the start folder only when no project file is
            // known; in both cases the default name is ProjectFileName without its extension.
            if(projectFileName == null || projectFileName.Length == 0)
            {
                sfd.InitialDirectory = Settings.ProjectsDirectory;
                sfd.FileName = System.IO.Path.GetFileNameWithoutExtension( ProjectFileName);
            }
            else
            {
                sfd.FileName = System.IO.Path.GetFileNameWithoutExtension(ProjectFileName);
            }

            DialogResult result = sfd.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                this.Cursor = Cursors.WaitCursor;
                Bitmap bitmap = GetCurrentMappingImage();
                // The extension test is case-sensitive, so a name such as "x.PNG" reaches the
                // unknown-extension branch and nothing is saved.
                if (sfd.FileName.EndsWith(".png"))
                {
                    bitmap.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Png);
                }
                else if (sfd.FileName.EndsWith(".jpg"))
                {
                    EncoderParameters ep = new EncoderParameters(1);
                    // JPEG files are written through the system JPEG encoder at quality 90.
                    ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 90L);
                    ImageCodecInfo ici = GetEncoderInfo("image/jpeg");
                    if (ici == null)
                    {
                        throw new Exception("Error saving JPEG-File.");
                    }
                    bitmap.Save(sfd.FileName, ici, ep);
                }
                else if(sfd.FileName.EndsWith(".bmp"))
                {
                    bitmap.Save(sfd.FileName, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                else
                {
                    this.Cursor = Cursors.Default;
                    MessageBox.Show(this, "Unknown Image-Extension (Allowed: '.jpg','.png' or '.bmp'). Picture has not been saved.",MESSAGEBOXTITLE);
                    return;
                }
                this.Cursor = Cursors.Default;
                
                try
                {
                    // Opens the saved picture with its associated program; if that fails, a
                    // confirmation message is shown instead.
                    Process.Start(sfd.FileName);
                }
                catch
                {
                    MessageBox.Show(this, string.Format("Picture {0} saved!", sfd.FileName), "Finished.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            
        }

        /// <summary>
        /// Copies the combined level view's bitmap onto a 24-bit white canvas, so any transparent
        /// parts come out white. The fill runs 5 pixels past each edge so no border is left
        /// unpainted.
        /// </summary>
        public Bitmap GetCurrentCombinedLevelViewImage()
        {
            Bitmap origBitmap = combinedLevelView.PaintBitmap;
            Bitmap bitmap = new Bitmap(origBitmap.Width, origBitmap.Height, PixelFormat.Format24bppRgb);
            
            Graphics g = Graphics.FromImage(bitmap);
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.FillRectangle(Brushes.White, -5, -5, origBitmap.Width + 10, origBitmap.Height + 10);
            
            g.DrawImage(origBitmap, 0, 0);
            return bitmap;
        }

        /// <summary>
        /// Composes the exported picture: a white canvas as wide as the side view plus the legend
        /// if it is shown, then the mapping bitmap, then the legend, then the side view image on
        /// top.
        /// </summary>
        public Bitmap GetCurrentMappingImage()
        {
            Bitmap bitmap0 = panelMainView.SideView.SideViewImage;
            int width = bitmap0.Width;
            int height = bitmap0.Height;
            if (panelMainView.Legend.DrawLegend)
            {
                width += panelMainView.Legend.Width;
            }
            Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            Bitmap mappingImage = panelMainView.aktBitmap;
            Graphics g = Graphics.FromImage(bitmap);
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.FillRectangle(Brushes.White, -5, -5, width + 10, height + 10);
            if (mappingImage != null)
            {
                // The mapping bitmap is drawn in the side view's world coordinates and clipped to
                // the calculator's real area, then the transform and clip are reset for the
                // legend.
                g.Transform = panelMainView.SideView.getTransform();
                g.Clip = new Region(panelMainView.myPressureCalculator.RealArea);
                g.DrawImage(mappingImage, panelMainView.myPressureCalculator.RealArea);
                g.ResetTransform();
                g.ResetClip();
            }
            if (panelMainView.Legend.DrawLegend)
            {
                panelMainView.Legend.DrawLegendOnGraphics(g, width, height);
            }
            // Drawn last over the mapping, so the mapping only shows where the side view image is
            // transparent.
            g.DrawImage(bitmap0, 0, 0);
            return bitmap;
        }

        /// <summary>
        /// Linear search of the installed encoders by MIME type; returns null when none matches,
        /// which the JPEG branch turns into an exception.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        void Legend_MouseDown(object sender, MouseEventArgs e)
        {
            // Clicks on the legend open the "Scales" options only while a legend is drawn.
            if(panelMainView.Legend.DrawLegend)
            {
            if(ShowOptions != null) ShowOptions("Scales", null);   
            }
        }

        void panelMainView_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click in the side view opens the "Appearance" options.
            if(e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if(ShowOptions != null) ShowOptions("Appearance", null);
            }

        }

        void comboBoxNumberOfAreas_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            panelPropertiesAudienceAreas.SuspendLayout();
            SuspendEvents++;
            panelMainView.SideView.AutoUpdate = false;
            project.AutoUpdate = false;
            // The combo index is zero-based, so index 2 means three areas; areas are added or
            // trimmed from index count until the project matches.
            int count = panelPropertiesAudienceAreas.comboBoxNumberOfAreas.SelectedIndex + 1;
            while(project.AudienceAreaCount < count)
            {
                buttonAddAudienceArea_Click(null, null);
            }
            while(project.AudienceAreaCount > count)
            {
                project.GetAudienceArea(count).Remove(null, null);
            }
            project.AutoUpdate = true;
            panelMainView.SideView.AutoUpdate = true;
            panelICConfiguration.SetNumberOfAudienceAreas(project.AudienceAreaCount);
            // SuspendEvents is released before project.Update and the "NumberOfAreas" event, so
            // these run with notifications enabled when no outer caller holds the counter.
            SuspendEvents--;
            project.Update();
            ProjectStatic.RaiseSBPropertyChangedEvent("NumberOfAreas", null);
            project.Array.LineArrayChanged();
            panelPropertiesAudienceAreas.ResumeLayout();
        }

        /// <summary>
        /// Show the dialog to load a Setup and - if the file is valid - apply the values
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        public void menuItemImportSetup_Click(object sender, EventArgs e)
        {
            
            openFileDialogImportSetup.InitialDirectory = Settings.ProjectsDirectory;
            if (openFileDialogImportSetup.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            
            try
            {
                RHSetup setup = new RHSetup();
                setup.load(openFileDialogImportSetup.FileName);

                // For a fixed array type, the setup's type index must equal the array's
                // DCCArrayIndex; otherwise loading stops with a message.
                if (isFixedArrayType)
                {
                    if (setup.ic != project.Array.LobeParameter.DCCArrayIndex )
                    {
                        MessageBox.Show(this, "Cannot load Setup! Type of Array in Setup File is " + DCCReader.DCCDisplayLabels[setup.ic] + " and does not match the Type of this Array!",
                            FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                }
                
                Settings.ProjectsDirectory = new System.IO.FileInfo(openFileDialogImportSetup.FileName).DirectoryName;
                
                panelICConfiguration.AutoUpdateDisabled = true;

                LobeParameter lp = project.Array.LobeParameter;
                
                // setup.ic also serves as the catalogue position of the fixing object, so type
                // indices and catalogue order must agree.
                FixingObjectType fixingType = Katalog.GetFixingObjectTypeAt(setup.ic); 
                if (fixingType != null)
                {
                    project.Array.setFixingObject(fixingType.Key, setup.x, setup.y);
					project.Array.SetCradleAngle(setup.mechanicalAngle);
					
                    // LobeCount is set before the loop so Lobes has an entry for every setup lobe
                    // read below.
                    lp.LobeCount = setup.lobes;
                    for(int i = 0; i < lp.LobeCount; ++i)
                    {
					        lp.Lobes[i].setLobeSizeAndCenter(setup.lobeSize[i], setup.lobeCenter[i]);
							lp.Lobes[i].IsAngleControlled = setup.useLobeAngle[i] == 1;
							lp.Lobes[i].setFocalPointAndDegree(setup.focalPointDistance[i], setup.focalPointHeight[i], setup.lobeAngle[i]);
							lp.Lobes[i].RelativeLevel = setup.relativeLevel[i];
							lp.Lobes[i].HighPassFrequencyIndex = setup.highPassFrequencyIndex[i];
					}
					
                    panelICConfiguration.AutoUpdateDisabled = false;
                }
                else
				{
					MessageBox.Show(this, "Error loading " + openFileDialogImportSetup.FileName,
                                    MESSAGEBOXTITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			        }
            }
            catch(Exception ex)
            {
                MessageBox.Show(this, "Error loading " + openFileDialogImportSetup.FileName + "\n" + ex.Message,
                    MESSAGEBOXTITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Save the Setup of the array in a file
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        public void menuItemExportSetup_Click(object sender, EventArgs e)
        {
            // Writes the current array into an .rhs file via RHSetup. The export x and y come from
            // Position.Y and Position.Z, matching what the import passes to setFixingObject.
            saveFileDialogExportSetup.InitialDirectory = Settings.ProjectsDirectory;
            saveFileDialogExportSetup.FileName = System.IO.Path.GetFileNameWithoutExtension(ProjectFileName) + ".rhs";
            if (saveFileDialogExportSetup.ShowDialog(this) == DialogResult.OK)
            {
                Settings.ProjectsDirectory = new System.IO.FileInfo(saveFileDialogExportSetup.FileName).DirectoryName;
                RHSetup rhs = new RHSetup();
                LobeParameter lp = project.Array.LobeParameter;
                
                rhs.ic = lp.DCCArrayIndex; 
                rhs.x = (float)project.Array.Position.Y;
                rhs.y = (float)project.Array.Position.Z;
                rhs.mechanicalAngle = (float)project.Array.CradleAngle;
                rhs.lobes = lp.LobeCount;
                rhs.initArrays();
                for(int i = 0; i < lp.LobeCount; ++i)
                {
                        rhs.lobeSize[i] = lp.Lobes[i].LobeSize;
                        rhs.lobeCenter[i] = lp.Lobes[i].BeamCenter;
                        rhs.lobeAngle[i] = lp.Lobes[i].BeamAngle;
                        rhs.focalPointHeight[i] = lp.Lobes[i].FocalPoint.Y;
                        rhs.focalPointDistance[i] = lp.Lobes[i].FocalPoint.X;
                        rhs.useLobeAngle[i] = lp.Lobes[i].IsAngleControlled?1:0;
                        rhs.relativeLevel[i] = lp.Lobes[i].RelativeLevel;
                }

                // Fills every per-lobe field again, including the high-pass index, on arrays
                // freshly sized by initArrays.
                rhs.lobes = lp.LobeCount;
                rhs.initArrays();
                for (int i = 0; i < lp.LobeCount; ++i)
                {
                    rhs.lobeSize[i] = lp.Lobes[i].LobeSize;
                    rhs.lobeCenter[i] = lp.Lobes[i].BeamCenter;
                    rhs.lobeAngle[i] = lp.Lobes[i].BeamAngle;
                    rhs.focalPointHeight[i] =  lp.Lobes[i].FocalPoint.Y;
                    rhs.focalPointDistance[i] = lp.Lobes[i].FocalPoint.X;
                    rhs.useLobeAngle[i] = lp.Lobes[i].IsAngleControlled ? 1 : 0;
                    rhs.relativeLevel[i] = lp.Lobes[i].RelativeLevel;
                    rhs.highPassFrequencyIndex[i] = lp.Lobes[i].HighPassFrequencyIndex;

                }

                // RHSetup.save reports success as a bool, which selects the confirmation or the
                // error message.
                if (rhs.save(saveFileDialogExportSetup.FileName) == true)
                {
                    MessageBox.Show(this, "Setup saved successfully.", MESSAGEBOXTITLE, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(this, "Error saving Setup to " + saveFileDialogExportSetup.FileName,
                        MESSAGEBOXTITLE, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }

        }

        /// <summary>
        /// Only asks for an EASE export path and returns it, or "" on cancel; it writes no file.
        /// The shared save dialog is switched to .xglc and then set back to the .rhs setup filter.
        /// </summary>
        public string ExportEASEData_Click(string _suggested_file_name = "")
        {
            saveFileDialogExportSetup.DefaultExt = "*.xglc";
            saveFileDialogExportSetup.Filter = "EASE configuration files (*.xglc)|*.xglc|All files (*.*)|*.*";
            saveFileDialogExportSetup.Title = "Export EASE Data";
            saveFileDialogExportSetup.InitialDirectory = Settings.ProjectsDirectory;
            saveFileDialogExportSetup.FileName = _suggested_file_name;
            
            string ret_string;

            if( saveFileDialogExportSetup.ShowDialog( this ) == DialogResult.OK ) 
            {
                Settings.ProjectsDirectory = new System.IO.FileInfo(saveFileDialogExportSetup.FileName).DirectoryName;
                ret_string = saveFileDialogExportSetup.FileName;
            }
            else
            {
                ret_string = "";
            }

            saveFileDialogExportSetup.DefaultExt = "*.rhs";
            saveFileDialogExportSetup.Filter = "Setup files (*.rhs)|*.rhs|All files (*.*)|*.*";
            saveFileDialogExportSetup.Title = "Export RH-BeamWare Setup";

            return ret_string;
        }

        /// <summary>
        /// Outputs the range of acoustic centres usable with every lobe size, taken from lobe 0 or
        /// 0..0 when there are no lobes. bestCenter is the centre in that range whose source height
        /// is closest to Settings.OptimizeBeamNumberCenterHeight.
        /// </summary>
        private void findAcousticCentersForAutosplay(LineArray array, out int minCenterAllSizes, out int maxCenterAllSizes, out int bestCenter)
        {
            int minCenter = 100;
            int maxCenter = 0;
            for( int i = 0; i < array.LobeParameter.Lobes.Length; i++ )
            {
                minCenter = Math.Min( minCenter, array.LobeParameter.Lobes[i].getLowestCenter() );
                maxCenter = Math.Max( maxCenter, array.LobeParameter.Lobes[i].getHighestCenter() );
            }
            minCenterAllSizes = ( array.LobeParameter.Lobes.Length != 0 ) ? array.LobeParameter.Lobes[0].getLowestCenterWithAllLobesizes() : 0;
            maxCenterAllSizes = ( array.LobeParameter.Lobes.Length != 0 ) ? array.LobeParameter.Lobes[0].getHighestCenterWithAllLobesizes() : 0;
            
            bestCenter = -1;
            double bestHeight = double.MaxValue;
            // Ties keep the lower index because the test is strictly less. With target 3.0 and
            // heights 2.6, 3.3 and 2.9, the distances are 0.4, 0.3 and 0.1, so the third centre
            // wins. An empty range leaves bestCenter at -1.
            for( int i = minCenterAllSizes; i <= maxCenterAllSizes; i++ ) 
            {
                double stHeight = Math.Abs( array.GetSourcePosition( i ).Z - Settings.OptimizeBeamNumberCenterHeight );
                if( stHeight < bestHeight ) 
                {
                    bestHeight = stHeight;
                    bestCenter = i;
                }
            }
        }

        /// <summary>
        /// Re-aims every lobe at the audience lines using AutoSplayHelper, then merges lobes that
        /// end up at the same angle.
        /// </summary>
        private void doAutosplay()
        {
            if( project.Array.LobeParameter.LobeCount == 0 )
                return;

            float[] x1 = new float[ project.AudienceAreaCount ], x2 = new float[ project.AudienceAreaCount ];
            float[] y1 = new float[ project.AudienceAreaCount ], y2 = new float[ project.AudienceAreaCount ];
            for( int i = 0; i < project.AudienceAreaCount; ++i )
            {
                AudienceArea area = project.GetAudienceArea( i );
                x1[i] = area.P1.X;
                // Each area line is raised by its ear height, so lobes aim at listeners' ears
                // rather than the floor.
                y1[i] = area.P1.Y + area.EarHeight;
                x2[i] = area.P2.X;
                y2[i] = area.P2.Y + area.EarHeight;
            }
            
            BwBase.BeamWare1.Point3D[] acousticCenters = new BwBase.BeamWare1.Point3D[ project.Array.LobeParameter.LobeCount ];
            for( int i = 0; i < acousticCenters.Length; ++i )
            {
                // Acoustic centres are given relative to the array's mounting height by
                // subtracting Position.Z.
                acousticCenters[ i ] = new BwBase.BeamWare1.Point3D(
                    project.Array.LobeParameter.Lobes[i].AudioCenter.X,
                    project.Array.LobeParameter.Lobes[i].AudioCenter.Y - project.Array.Position.Z,
                    0.0 );
            }

            double[] angles = 
                BwBase.AutoSplayHelper.GetOptimizedBeamAngles( project.Array.Position, project.Array.CradleAngle, acousticCenters,
                                                               x1, y1, x2, y2 );
            for( int i = 0; i < project.Array.LobeParameter.LobeCount; ++i ) 
            {
                // The helper returns radians; each is converted to degrees, e.g. -0.2618 rad gives
                // about -15 degrees, and the focal point is reset to the origin.
                project.Array.LobeParameter.Lobes[ i ].setFocalPointAndDegree( 0.0f, 0.0f, (float)( angles[ i ] * 180.0 / Math.PI ) );
            }
            for( int i = 1; i < project.Array.LobeParameter.LobeCount; ++i )
                {
                    // A lobe equal in angle to the one before it is removed and i is stepped back,
                    // so the lobe that moved into its slot is compared too. For example, angles
                    // [-5, -5, -12] become [-5, -12].
                    if( project.Array.LobeParameter.Lobes[i].BeamAngle == project.Array.LobeParameter.Lobes[i-1].BeamAngle )
                    {
                        project.Array.LobeParameter.RemoveLobeAt( i );
                        i--;
                    }
                }
        }

        /// <summary>
        /// Stacks lobes downward from the first audience point, one lobe per pass, until a stop
        /// condition holds. Every lobe uses the given acoustic centre, relative level 0 and no
        /// high-pass.
        /// </summary>
        private void doOptimizeNumberOfBeams( int acousticCenter )
        {
            LineArray array = project.Array;

            BwBase.BeamWare1.Point3D sourcePosition = array.GetSourcePosition( acousticCenter );
            PointF p1, p2;
            project.GetAudienceAreaLimits( new PointF( (float)sourcePosition.Y, (float)sourcePosition.Z ), out p1, out p2 );
            // The end value is the height-to-distance ratio multiplied by 180/π. For a point 20 m
            // away and 4 m lower, this gives (-4 / 20) × 57.3 ≈ -11.5.
            double lastAngle = ( p2.Y - sourcePosition.Z ) / ( p2.X - sourcePosition.Y ) * 180.0 / Math.PI;
            // When p2 lies directly above or below the source the ratio is infinite or undefined,
            // and 0 is used instead.
            if( double.IsInfinity( lastAngle ) || double.IsNaN( lastAngle ) ) 
                lastAngle = 0.0;
           
            
            array.LobeParameter.LobeCount = 1;
            int lSizeIndex = 0;
            // Skips leading zero entries in the size table, but never past the last index.
            while( lSizeIndex < array.LobeParameter.LobeSizes.Length - 1 && array.LobeParameter.LobeSizes[ lSizeIndex ] == 0 )
                lSizeIndex++;
                
            while( true )   
            {
                SingleLobeParameter lastLobe = array.LobeParameter.Lobes[ array.LobeParameter.LobeCount - 1 ];
                lastLobe.HighPassFrequencyIndex = -1;
                lastLobe.BeamCenter = acousticCenter;
                lastLobe.RelativeLevel = 0.0f;
                lastLobe.LobeSizeIndex = lSizeIndex;
                if( array.LobeParameter.LobeCount == 1 ) 
                { 
                    // The first lobe is aimed by focal point at the near end of the audience.
                    lastLobe.FocalPoint = new PointF( (float)( p1.X - array.Position.X ), p1.Y );
                } 
                else 
                {
                    lastLobe.IsAngleControlled = true;
                    // Each following lobe is angle-controlled and aimed half the previous lobe's
                    // size below the previous angle; a lobe at -2 degrees with size 8 gives -6
                    // degrees.
                    lastLobe.setFocalPointAndDegree( 0, 0, array.LobeParameter.Lobes[ array.LobeParameter.LobeCount - 2].BeamAngle - 0.5f * array.LobeParameter.Lobes[ array.LobeParameter.LobeCount - 2].LobeSize );
                    
                }

                // A new lobe below the end angle, or at or beyond ±30 degrees, is dropped and the
                // loop ends.
                if( array.LobeParameter.LobeCount > 1 && ( ( ( lastLobe.BeamAngle < lastAngle ) || ( lastLobe.BeamAngle <= -30 ) ) || lastLobe.BeamAngle >= 30 ) ) 
                {
                    array.LobeParameter.LobeCount--;
                    break;
                }
                // The count is also capped at NumberOfCenters / 2 with integer division; at that
                // count the current lobe is kept and the loop ends.
                if( array.LobeParameter.LobeCount == array.LobeParameter.NumberOfCenters / 2 ) 
                {
                    break;
                }
                array.LobeParameter.LobeCount++;
                // Each new lobe takes the next size index, holding at the last one when the table
                // runs out.
                lSizeIndex = ( lSizeIndex + 1 < array.LobeParameter.LobeSizes.Length ) ? lSizeIndex + 1 : lSizeIndex;

            }
        }

        /// <summary>
        /// Lobe 0 stays at 0 dB and the others fall evenly to -6 dB at the last lobe, rounded to
        /// 0.5 dB. Four lobes give 0, -2, -4 and -6; three give 0, -3 and -6. With one lobe the
        /// loop does not run, so there is no division by zero.
        /// </summary>
        private void doOptimizeBeamGains( LineArray array )
        {
            if( array.LobeParameter.LobeCount == 0 )
                return;
            array.LobeParameter.Lobes[0].RelativeLevel = 0.0f;
            for( int i = 1; i < array.LobeParameter.LobeCount; i++ )
                array.LobeParameter.Lobes[i].RelativeLevel = 
                    0.5f * (float)Math.Round( 2 * i * -6.0f / ( array.LobeParameter.LobeCount - 1 ) );
        }

        /// <summary>
        /// Assigns sizes by angle: the lobe with the lowest beam angle gets the last (largest
        /// index) size, the next one the index before it, and so on. A zero size entry bumps the
        /// index up by one.
        /// </summary>
        private void doOptimizeLobesizes()
        {
            SortedDictionary<double, int> sortedAngles = new SortedDictionary<double, int>();
            for( int lobeNr = 0; lobeNr < project.Array.LobeParameter.LobeCount; ++lobeNr )
                sortedAngles.Add( project.Array.LobeParameter.Lobes[ lobeNr ].BeamAngle, lobeNr );
            
            int outerLobeIndex = 1;
            foreach( KeyValuePair<double, int> angle in sortedAngles )
            {
                SingleLobeParameter lobe = project.Array.LobeParameter.Lobes[ angle.Value ];
                lobe.LobeSizeIndex = lobe.LobeSizes.Length - outerLobeIndex;
                if( lobe.LobeSizes[ lobe.LobeSizeIndex ] == 0 )
                    lobe.LobeSizeIndex++;
                outerLobeIndex++;
            }
        }

        /// <summary>
        /// Runs the full auto-focus chain only while detailed beam control is off. The order
        /// matters: beam count, then angles, then sizes (which depend on the sorted angles), then
        /// gains.
        /// </summary>
        public void doAutoOptimization()
        {
            if(!SBTools.DetailedBeamControl)
            {
                System.Console.WriteLine("doAutoOptimization...");
                
                LineArray array = project.Array;
                int minCenterAllSizes, maxCenterAllSizes, bestCenter;
                findAcousticCentersForAutosplay( array, out minCenterAllSizes, out maxCenterAllSizes, out bestCenter );

                panelMainView.SideView.AutoUpdate = false;
                SuspendEvents++;
                panelICConfiguration.SuspendLayout();

                // Every audience area is marked for pre-EQ before optimising.
                array.PreEQAreas.Clear();
                
                for( int i = 0; i < project.AudienceAreaCount; ++i ) 
                {
                    if( !array.PreEQAreas.Contains( i ) ) 
                    {
                        array.PreEQAreas.Add( i );
                    }
                }

                doOptimizeNumberOfBeams( bestCenter ); 
                doAutosplay();
                doOptimizeLobesizes();
                doOptimizeBeamGains( array );
                
                // The counter is released before LineArrayChanged, so the change notification
                // reaches listeners after the bulk edit.
                SuspendEvents--;
                project.Array.LineArrayChanged();
                panelMainView.SideView.AutoUpdate = true;
                panelICConfiguration.ResumeLayout();
            }
        }


        /// <summary>
        /// Interactive auto-focus: shows FormExtendedAutoFocus with the possible acoustic centres
        /// and then runs the steps it selects. Errors in the splay, size or gain steps are
        /// collected and reported as a warning after the view has refreshed.
        /// </summary>
        private void menuItemAutoFocus_Click( object sender, EventArgs e )
        {
            LineArray array = project.Array;
            int minCenterAllSizes, maxCenterAllSizes, bestCenter;
            findAcousticCentersForAutosplay( array, out minCenterAllSizes, out maxCenterAllSizes, out bestCenter );

            int[] acousticCentersForGUI = array.LobeParameter.Lobes[0].getAllCentersWithAllLobesizes();

            // The max-power option is disabled when the selected setup's text starts with "IC²",
            // and also whenever minCenterAllSizes is negative.
            bool disableMaxPower = panelICConfiguration.comboBoxSetup.ComboBox.SelectedItem.ToString().StartsWith("IC²");
            FormExtendedAutoFocus frm = new FormExtendedAutoFocus( disableMaxPower || ( minCenterAllSizes < 0 ) );
            // Optimising the number of beams is preselected and forced only when the array has a
            // single lobe.
            frm.OptimizeNumberOfBeams = array.LobeParameter.LobeCount == 1;
            frm.ForceOptimizeNumberOfBeams = array.LobeParameter.LobeCount == 1;
            frm.SetAcousticCenters( acousticCentersForGUI, bestCenter, disableMaxPower );
            
            // With a negative minCenterAllSizes, one lobe forces the user-defined mode and several
            // lobes force max-power only.
            if( array.LobeParameter.LobeCount == 1 && minCenterAllSizes < 0 ) 
            {
                frm.ForceUserDefined();
            }
            else if( array.LobeParameter.LobeCount > 1 && minCenterAllSizes < 0 ) 
            {
                frm.ForceMaxPowerOnly();
            }

            if( frm.ShowDialog( this ) != DialogResult.OK )
                return;
            
            panelMainView.SideView.AutoUpdate = false;
            SuspendEvents++;
            panelICConfiguration.SuspendLayout();
            bool error = false;

            if( frm.OptimizeNumberOfBeams )
            {
                doOptimizeNumberOfBeams( frm.AcousticCenterForOptimization );
            }
            else 
            {
                // Without beam-count optimisation, max coherence moves every lobe to the one
                // chosen acoustic centre.
                if( frm.IsMaxCoherence ) 
                {
                    int acousticCenterForMax = frm.AcousticCenterForMaxCoherence;
                    for( int i = 0; i < array.LobeParameter.LobeCount; ++i )
                    {
                        array.LobeParameter.Lobes[ i ].BeamCenter = acousticCenterForMax;
                    }
                }
            }

            try
            {
                doAutosplay();
                doOptimizeLobesizes();
                if( frm.OptimizeGains ) 
                {
                    doOptimizeBeamGains( array );
                }
            }
            catch( Exception )
            {
                error = true;
            }

            SuspendEvents--;
            project.Array.LineArrayChanged();
            panelMainView.SideView.AutoUpdate = true;
            panelICConfiguration.ResumeLayout();
            // Lets the refreshed views paint before a possible warning box blocks the UI thread.
            Application.DoEvents();
            
            if( error )
            {
                System.Windows.Forms.MessageBox.Show( this, "The array settings provided may not have resulted in an optimal Auto-Focus for the given area." + Environment.NewLine +
                    "Please check your array, audience, and focus settings and try again.", MESSAGEBOXTITLE, MessageBoxButtons.OK, MessageBoxIcon.Warning );
            }
        }

        void viewToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // Menu check marks mirror the current visibility of each docked content when the View
            // menu opens.
            positionAndAnglesToolStripMenuItem.Checked = contentRealCoordinates.Visible;
            iCConfigurationToolStripMenuItem.Checked = contentSystemSetup.Visible;
            mappingToolStripMenuItem.Checked = contentMapping.Visible;
            arrayDescriptionToolStripMenuItem.Checked = contentProject.Visible;
            audienceAreasToolStripMenuItem.Checked = contentAudienceAreas.Visible;
            

            pegelAllAreasToolStripMenuItem.Checked = contentCombinedLevelView.Visible;

            // Needs at least one per-area level view; the items for areas 2 and 3 are hidden when
            // those views do not exist.
            pegelArea1ToolStripMenuItem.Checked = contentsAudienceAreaLevelView[0].Visible;
            pegelArea2ToolStripMenuItem.Visible = contentsAudienceAreaLevelView.Count > 1;
            if (contentsAudienceAreaLevelView.Count > 1) pegelArea2ToolStripMenuItem.Checked = contentsAudienceAreaLevelView[1].Visible;
            pegelArea3ToolStripMenuItem.Visible = contentsAudienceAreaLevelView.Count > 2;
            if (contentsAudienceAreaLevelView.Count > 2) pegelArea3ToolStripMenuItem.Checked = contentsAudienceAreaLevelView[2].Visible;
        }

        /// <summary>
        /// Toggles the content that belongs to the clicked View item. For areas 2 and 3, a missing
        /// level view is caught and nothing changes.
        /// </summary>
        private void viewMenuItem_Clicked(object sender, EventArgs e)
        {
            Content tochange = null;

            if (sender.Equals(iCConfigurationToolStripMenuItem))
            {
                tochange = contentSystemSetup;
            }else if (sender.Equals(positionAndAnglesToolStripMenuItem))
                {
                    tochange = contentRealCoordinates;
                }
            else if (sender.Equals(mappingToolStripMenuItem))
            {
                tochange = contentMapping;
            }
            else if (sender.Equals(arrayDescriptionToolStripMenuItem))
            {
                tochange = contentProject;
            }
            else if (sender.Equals(audienceAreasToolStripMenuItem))
            {
                tochange = contentAudienceAreas;
            }
            else if (sender.Equals(pegelAllAreasToolStripMenuItem))
            {
                tochange = contentCombinedLevelView ;
            }
            else if (sender.Equals(pegelArea1ToolStripMenuItem))
            {
                tochange = contentsAudienceAreaLevelView[0];
            }
            else if (sender.Equals(pegelArea2ToolStripMenuItem))
            {
                try
                {
                    
                    tochange = contentsAudienceAreaLevelView[1];
                }
                catch { }
            }
            else if (sender.Equals(pegelArea3ToolStripMenuItem))
            {
                try
                {
                tochange = contentsAudienceAreaLevelView[2];
                }
                catch { }
            }
            if (tochange != null)
            {
                if (tochange.Visible)
                {
                    _dockingManager.HideContent(tochange);
                }
                else
                {
                    _dockingManager.ShowContent(tochange);
                }
            }
        }

        private void importBeamWareIProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {

            openFileDialog1.InitialDirectory = Settings.ProjectsDirectory;
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                // The chosen folder becomes the new projects folder before the file is loaded.
                Settings.ProjectsDirectory = new System.IO.FileInfo(openFileDialog1.FileName).DirectoryName;
                loadProject(openFileDialog1.FileName);
            }
        }


        /// <summary>
        /// Loads a project file. Its first length-prefixed string holds the properties; they are
        /// checked and then applied through setProjectProperties. Any failure is reported in one
        /// message box, and ProjectFileName is set only on success.
        /// </summary>
        public void loadProject(string filename)
        {
            try
            {
                long position = 0;
                string propString = getBase64StringFromProject(filename, ref position);
                SBProperties props = new SBProperties();
                try
                {
                    props.loadFromString(propString);
                }
                catch
                {
                    throw new Exception("Error loading project.");
                }
                // A missing version key reads as "0" and is rejected in the same way as a stored
                // "0".
                if (props.getValue("RHBeamwareProjectVersion", "0") == "0")
                {
                    throw new Exception("Projects saved with an early BETA-Version of BeamWare I are no longer compatible.");
                }
                // Only versions 1 and 2 pass this check, so version 3 keys reach
                // setProjectProperties through setProjectPropertiesFromRHArray, not through a file
                // load.
                if ((int)props.getValue("RHBeamwareProjectVersion", 0.0) > 2)
                {
                    throw new Exception("To load this project you will need to have an upgraded Version of RH-BeamWare.");
                }

                project.AutoUpdate = false;

                if (isFixedArrayType)
                {
                    // For a fixed array type, the file's fixing object key must equal the current
                    // one; a missing key falls back to a built-in default string.
                    if (!project.Array.FixingObject.Key.Equals(props.getValue("Szene.LineArrays[0].FixingObject.Identifier", "Steffchen" )))
                    {
                        throw new Exception("Type of array in project file does not match the type of this array!");
                    }
                }
                

                panelICConfiguration.SuspendLayout();
                setProjectProperties(props);
                panelICConfiguration.updateData();


                panelICConfiguration.ResumeLayout();
                ProjectFileName = filename;
                project.AutoUpdate = true;

                project.Array.LineArrayChanged();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Error loading RH-BeamWare I project! \n" + ex.Message, FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void createPrintVersionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.OverwritePrompt = true;
            sfd.DefaultExt = "rtf";
            sfd.Filter = "RTF Files (*.rtf)|*.rtf|All Files (*.*)|*.*";
            sfd.Title = "Save Print Version to RTF...";
            sfd.InitialDirectory = Settings.ProjectsDirectory;
            
            // The suggested name is "<fixing object label> - <array label>" with '/' replaced by
            // '-', so "A/B - Main" becomes "A-B - Main".
            string filename = Project.Array.FixingObject.Label + " - " + Project.ArrayLabel;
            filename = filename.Replace("/", "-");
            sfd.FileName = filename;

            DialogResult result = sfd.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                RTFDLLHelper.SaveProjectAsRTF(sfd.FileName, project, null, this.panelMainView, this);              
                try
                {
                    // Opens the RTF with its associated program; if that fails, a confirmation
                    // message is shown instead.
                    Process.Start(sfd.FileName);
                }
                catch
                {

                    MessageBox.Show(this, string.Format("RTF File {0} saved.", sfd.FileName), "Finished", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }            
        }

        private void resetLayoutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only sets the flag; the next saveLayoutToRegistry then deletes the stored layout
            // instead of saving it.
            FormBeamWare2.ResetLayoutFlag = true;
        }  
        

        void LineArrayApplication_Load(object sender, EventArgs e)
        {
        }
        
        /// <summary>
        /// Averages per frequency over every row of every matrix, where the second dimension
        /// indexes frequency. Two areas with 3 and 2 rows give a divisor of 5. With no rows the
        /// divisor is 0, and each 0f / 0 result is NaN.
        /// </summary>
        private float[] getAverage(List<float[,]> levels)
        {
            float[] sum = new float[Box.nFrequencies];
            int count = 0;
            for (int i = 0; i < levels.Count; i++)
            {
                int n0 = levels[i].GetLength(0);
                int n1 = levels[i].GetLength(1);
                for (int n = 0; n < n0; n++)
                {
                    for (int j = 0; j < n1; j++)
                    {
                        sum[j] += levels[i][n, j];
                    }
                }
                count += n0;
            }
            for (int j = 0; j < sum.Length; j++)
            {
                sum[j] = sum[j] / count;
            }
            return sum;
        }

        private void hiddenShowPreEQlevelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BW1Project proj = LineArrayApplication.ProjectStatic;
            // Nothing is shown until the area pressure calculator has a result.
            if(proj.AreaPressureCalculator.HasResult)
            {
                List<AudienceArea> all = new List<AudienceArea>();
                List<AudienceArea> preEqAreas = new List<AudienceArea>();
                for (int i = 0; i < proj.AudienceAreaCount; i++)
                {
                    all.Add(proj.GetAudienceArea(i));
                    if (proj.Array.PreEQAreas.Contains(i))
                    {
                        preEqAreas.Add(proj.GetAudienceArea(i));
                    }
                }

                // Four averages: all areas and pre-EQ areas, each without and with pre-EQ applied.
                float[] allAverage = getAverage(proj.AreaPressureCalculator.GetEarheightLevels(all,false));
                float[] allAverageEq = getAverage(proj.AreaPressureCalculator.GetEarheightLevels(all,true));
                float[] preEqAverage = getAverage(proj.AreaPressureCalculator.GetEarheightLevels(preEqAreas, false));
                float[] preEqAverageEq = getAverage(proj.AreaPressureCalculator.GetEarheightLevels(preEqAreas, true));

                List<string> lines = new List<string>();
                lines.Add("(Averages with or without PreEQ. Av. over all Areas and Areas selected for PreEQ only.)"+Environment.NewLine);
                lines.Add(string.Format("{0,20}{1,20}{2,15}{3,15}{4,15}", "Frequency", "All/-EQ", "All/+EQ", "Sel/-EQ", "Sel/+EQ"));
                for (int i = 0; i < 31; i++) 
                {
                    // Of the 31 bands, only those from Box.firstFrequency up to Box.firstFrequency
                    // + Box.nFrequencies - 1 have data; band i reads column i -
                    // Box.firstFrequency, so with firstFrequency 4, band 4 is column 0.
                    if (i >= Box.firstFrequency && i < Box.firstFrequency + Box.nFrequencies)
                        lines.Add(string.Format("{0,18:F1}Hz{1,20:F1}{2,20:F1}{3,20:F1}{4,20:F1}", BwBase.Acoustics.Acoustics.FilterFrequency[i], allAverage[i-Box.firstFrequency], allAverageEq[i - Box.firstFrequency], preEqAverage[i - Box.firstFrequency], preEqAverageEq[i - Box.firstFrequency]));
                }
                MessageBox.Show(this, string.Join(Environment.NewLine, lines.ToArray()), "DEBUG WINDOWS: Estimates for PreEQ");
            }
        }

    }
}

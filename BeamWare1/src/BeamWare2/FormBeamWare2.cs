/*
 * Main window that ties a layout view, a network view and an embedded line array editor to one
 * shared RHProject, and routes menu, toolbar and context-menu commands to that project. The
 * constructor picks a layout image, builds the controls, hands the project to each view and then
 * restores saved control layouts from the registry. Moving between tabs is the hinge: leaving the
 * array properties tab copies the editor's data back into the project array whose ID it carries,
 * and entering it loads a chosen array into the editor. Actions that replace or close the project
 * first call canceledSaveProjectQuestion, which compares getProjectProperties against
 * SavedProjectData. Port connection events reach handlers that marshal onto the UI thread and
 * recolour status bar labels.
 */
namespace BeamWare2 
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using BeamWare1;
    using BeamWare2.LayoutControl;
    using BeamWare2.NetworkControl;
    using BeamWare2.Objects;
    using BwBase;
    using JWC;
    using SB;

    public class FormBeamWare2 : Form
    {
        /// <summary>
        /// Written to the registry on close and compared on start; loadLayoutFromRegistry restores
        /// the child controls' layouts only when the stored value equals this string exactly, so
        /// changing it discards every saved layout once.
        /// </summary>
        public static string VERSION = "Version 2.8";
        public static string PROGRAMMNAME = "ObveVan BeamWare II";
        /// <summary>
        /// Static initializers run in declaration order, so this must stay below VERSION and
        /// PROGRAMMNAME or it would be built from nulls. With VERSION "Version 2.8" the suffix is "
        /// (Version 2.8)". It is the caption of most message boxes and the tail of the window
        /// title.
        /// </summary>
        public static string PROGRAMMNAMEVERSION = PROGRAMMNAME + " (" + VERSION + ")";
        /// <summary>
        /// Backing field for ResetLayoutFlag. It is static and only read when saveLayoutToRegistry
        /// runs on closing, so setting it affects the next start, not the current session.
        /// </summary>
        private static bool resetLayoutFlag = false;

        /// <summary>
        /// True while a newly added array is being designed in the editor. The editor may then
        /// change the array type, and applyBW1Data rewrites RHArray.ArrayType from the editor's
        /// fixing object. Set by the design branch of addArray_Clicked; cleared by each fixed-type
        /// add, by selectAnotherArray and on leaving the editor tab.
        /// </summary>
        private bool isDesigningArray = false;
        /// <summary>
        /// Created on first use by the CursorDropEffect properties and then shared by all callers
        /// for the life of the process.
        /// </summary>
        private static Cursor cursorMouseEffectMove;
        private static Cursor cursorMouseEffectNone;

        /// <summary>
        /// Maps each communication object to its own status bar label so connection events can
        /// recolour the right one. Rebuilt from scratch by updateStatusLineFromRHPorts; the
        /// handlers look labels up by the event's sender.
        /// </summary>
        private Dictionary<BeamWare2.Communication.RHCommunicationBase, ToolStripStatusLabel> statusLabels;
        /// <summary>
        /// Recent Projects list. Only created when construction succeeded, and stored under the
        /// same registry key path as the window layout.
        /// </summary>
        private MruStripMenuInline mru = null;
        private BeamWare2.Objects.RHProject project;
        public static FormBeamWare2 MAIN = null;
        /// <summary>
        /// The image chosen at start-up: the first default.* image in the Bitmaps folder that
        /// loads, or else the built-in resource.
        /// </summary>
        public static Bitmap DefaultBitmap = null;
        /// <summary>
        /// Static so that LoadLayoutBitmap can hide it before an error box would appear behind it,
        /// and so FormBeamWare2_Shown can fade it once the main window is visible.
        /// </summary>
        public static FormSplash splash = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Order matters here: events on both the editor and the project are suspended before
        /// anything is wired, the project gets its image before the controls exist, and the views
        /// receive the project only after InitializeComponent. If InitializeComponent or the first
        /// status line setup throws, EndApplication is set and the remaining wiring is skipped
        /// entirely.
        /// </summary>
        public FormBeamWare2()
        {
            // Uses the same key path that saveLayoutToRegistry and loadLayoutFromRegistry open, so
            // the Window.* values they write and delete live beside this object's data.
            new SB.Externals.FormState(this, "Software\\ObveVan\\RH BeamWare II");
            BeamWare2.FormBeamWare2.splash = new FormSplash();
            // DoEvents lets the splash paint before the slow setup below blocks the message loop.
            BeamWare2.FormBeamWare2.splash.Show();
            Application.DoEvents();

            // programm path into registry
            Microsoft.Win32.RegistryKey pKey = Microsoft.Win32.Registry.CurrentUser;
            // Records the start-up folder under a sibling key distinct from the layout key, so
            // other programs can find the install folder. OpenSubKey with write access is required
            // for CreateSubKey beneath it.
            pKey = pKey.OpenSubKey("Software", true);
            pKey = pKey.CreateSubKey("ObveVan");
            pKey = pKey.CreateSubKey("RH BeamWare");
            pKey.SetValue("AppPath", Application.StartupPath);
            pKey.Close();

            // Paired with the decrement near the end of the success branch; while positive, editor
            // events are held back during construction.
            LineArrayApplication.SuspendEvents++;

            this.project = new BeamWare2.Objects.RHProject();
            // A unit change anywhere is handled like a network change by the project, so column
            // and array displays are rebuilt in the new units.
            SBTools.UnitChangedEvent += new UnitChangedEventHandler(project.OnNetworkChange);
            // Held until the views are attached, so property changes raised while loading the
            // image do not reach half-built controls.
            this.project.SuspendEvents++;
            this.project.SBPropertyChangedEvent += new SBPropertyChangedEventHandler(OnSBPropertyChanged);
            string defaultBitmapFilename = "";
            // GetFiles returns default.* in file system order; the first match with an accepted
            // image extension wins and the loop stops. A default.txt, for example, is skipped.
            if (Directory.Exists(Application.StartupPath + "\\Bitmaps"))
            {
                DirectoryInfo dirInfo = new DirectoryInfo(Application.StartupPath + "\\Bitmaps");
                FileInfo[] filesLayout = dirInfo.GetFiles("default.*");
                for (int i = 0; i < filesLayout.Length; i++)
                {
                    string ext = filesLayout[i].Extension.ToLower();
                    if ((ext == ".jpg") || (ext == ".gif") || (ext == ".bmp") || (ext == ".jpeg") || (ext == ".png"))
                    {
                        defaultBitmapFilename = filesLayout[i].FullName;
                        break;
                    }
                }
            }
            Bitmap bmp = null;
            // An empty name means no usable default file; LoadLayoutBitmap returns null on
            // unreadable files, and both cases fall through to the built-in resource.
            if (defaultBitmapFilename.Length > 0)
            {
                bmp = LoadLayoutBitmap (defaultBitmapFilename);
            }
            if (bmp == null)
            {
                bmp = BeamWare2.Properties.Resources.standard_location;
            }
            FormBeamWare2.DefaultBitmap = bmp;
            // The layout rectangle spans the whole image in pixels, e.g. a 1024 x 768 image maps
            // to (0, 0, 1024, 768).
            this.project.SetBitmap(bmp, new RectangleF(0, 0, bmp.Width, bmp.Height));
            try
            {
                this.InitializeComponent();

                updateStatusLineFromRHPorts();
                // Called once here so the Help entry's Enabled state is right before the menu is
                // first opened.
                helpToolStripMenuItem_DropDownOpening (null, new EventArgs());
            }
            catch
            {
                LineArrayApplication.EndApplication = true;
            }
            if (!LineArrayApplication.EndApplication)
            {
                this.lineArrayApplication1.ShowOptions += new System.EventHandler(lineArrayApplication1_ShowOptions);
                this.lineArrayApplication1.CopySetupRequest += new CopySetupEventHandler(lineArrayApplication1_CopySetupRequest);
                // The MRU list inserts its entries into the File menu at the Recent Projects item
                // and calls OnMruClicked with the chosen file name.
                this.mru = new MruStripMenuInline(this.fileToolStripMenuItem, this.mruMenuItemToolStripMenuItem, new MruStripMenu.ClickedHandler(OnMruClicked), "Software\\ObveVan\\RH BeamWare II", true, 4);

                // The project drives the list views owned by the layout and network controls, so
                // it needs both before any array or column is added.
                this.project.ListViewArrays = this.layoutControl1.ListViewArrays;
                this.project.ListViewColumns = this.networkControl1.ListViewColumns;

                this.layoutControl1.Project = this.project;
                updateFormTitle();
                updateViewMenuMerging();
                // Takes the freshly initialised project as the saved baseline, so an untouched new
                // project does not prompt to save on close.
                this.project.SavedProjectData = getProjectProperties();

                this.networkControl1.Project = this.project;
                this.project.SuspendEvents--;
                LineArrayApplication.SuspendEvents--;

                // Runs last because it also calls tabControl1_Selected, which needs every child
                // control already bound to the project.
                loadLayoutFromRegistry();
            }
        }

        /// <summary>
        /// Raised by the editor when it asks to import beam settings. The frame key is turned into
        /// an array type, and candidates are the project's other arrays of that same type; the
        /// requesting array is excluded by ID. Example: editing IC16 array 5 in a project with IC16
        /// arrays 3 and 5 offers only array 3. The chosen array's stored editor properties are
        /// pushed into the editor's lobe settings.
        /// </summary>
        void lineArrayApplication1_CopySetupRequest(object sender, CopySetupEventArgs e)
        {
            RHArrayType type = RHArray.getIndexFromBW1FixingObject(e.FrameKey);
            List<RHArray> sameTypeArrays = new List<RHArray>();
            for (int l=0;l<this.project.ArrayCount;l++)
            {
                RHArray array = this.project.getArray(l);
                if ((array.ArrayType == type) && (array.ID != e.ArrayID))
                {
                    sameTypeArrays.Add (array);
                }
            }
            if (sameTypeArrays.Count > 0)
            {
                FormSelectArray dlg = new FormSelectArray();
                dlg.Arrays = sameTypeArrays;
                dlg.Label = "From which Array do you want to import the Beam Settings?";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    if (dlg.SelectedArray != null)
                    {
                        this.lineArrayApplication1.setLobeProperties(dlg.SelectedArray.BeamWare1Properties);
                    }
                }
            }
            else
            {
                MessageBox.Show(this, "In your Project there is no Array of same Type defined. No Setup could be copied.", FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Rebuilds the port labels on the status strip. Old labels are found by their Tag holding
        /// a communication object and removed from the end backwards, so removals do not shift
        /// indices not yet visited; the spring label toolStripStatusLabel1 has no such Tag and
        /// stays first. One label per port is then appended in port order.
        /// </summary>
        private void updateStatusLineFromRHPorts()
        {
            this.statusLabels = new Dictionary<BeamWare2.Communication.RHCommunicationBase, ToolStripStatusLabel>();
            for (int i = statusStrip1.Items.Count - 1; i >= 0; i--)
            {
                if (statusStrip1.Items[i].Tag is BeamWare2.Communication.RHCommunicationBase)
                {
                    statusStrip1.Items.RemoveAt(i);
                }
            }
            for (int i = 0; i < BeamWare2.Communication.RHPorts.RHComm.Count; i++)
            {
                BeamWare2.Communication.RHCommunicationBase comm = BeamWare2.Communication.RHPorts.RHComm.GetByIndex(i) as BeamWare2.Communication.RHCommunicationBase;
                ToolStripStatusLabel stsLabel = new ToolStripStatusLabel();
                stsLabel.BorderSides = ToolStripStatusLabelBorderSides.All;
                stsLabel.Text = comm.Port;
                stsLabel.BackColor = System.Drawing.SystemColors.Control;
                stsLabel.Size = new System.Drawing.Size(50, 17);
                stsLabel.IsLink = true;
                stsLabel.LinkBehavior = LinkBehavior.NeverUnderline;
                stsLabel.LinkColor = System.Drawing.SystemColors.ControlText;
                stsLabel.Tag = comm;
                // Clicking a port label opens the options dialog on the tab passed here.
                stsLabel.Click += new EventHandler(statusLabelCOM_Click);

                this.statusStrip1.Items.Insert(this.statusStrip1.Items.Count, stsLabel);
                this.statusLabels.Add(comm, stsLabel);

                // These events may arrive from communication threads; both handlers check
                // InvokeRequired before touching controls.
                comm.ConnectionChanged += new SBPropertyChangedEventHandler(com_ConnectionChanged);
                comm.ConnectionError += new SBPropertyChangedEventHandler(com_ConnectionError);
            }
        }

        private void statusLabelCOM_Click(object sender, EventArgs e)
        {
            ShowOptionsDialog(3);
        }

        /// <summary>
        /// The property argument carries the error text shown to the user. Off the UI thread the
        /// call is re-posted with BeginInvoke and returns at once; on the UI thread the sender's
        /// label turns red. The cast assumes the sender is a communication object registered in
        /// statusLabels; any other sender throws.
        /// </summary>
        private void com_ConnectionError(string property, object sender)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SBPropertyChangedEventHandler(com_ConnectionError), new object[] { property, sender });
            }
            else
            {
                statusLabels[(BeamWare2.Communication.RHCommunicationBase)sender].BackColor = Color.Red;
                MessageBox.Show(this, property, PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Only the strings "Connected" and "Disconnected" change the colour, to light green or the
        /// default control colour; any other property leaves it. The project's array list is
        /// refreshed in every case, since array online state depends on connections. All exceptions
        /// are swallowed so a late event cannot crash the UI.
        /// </summary>
        private void com_ConnectionChanged(string property, object sender)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new SBPropertyChangedEventHandler(com_ConnectionChanged), new object[] { property, sender });
                }
                else
                {
                    BeamWare2.Communication.RHCommunicationBase comm = (sender as BeamWare2.Communication.RHCommunicationBase);
                    if ((comm != null) && (this.statusLabels.ContainsKey(comm)))
                    {
                        if (property == "Connected")
                        {
                            this.statusLabels[comm].BackColor = System.Drawing.Color.LightGreen;
                        }
                        else if (property == "Disconnected")
                        {
                            this.statusLabels[comm].BackColor = System.Drawing.SystemColors.Control;
                        }
                    }

                    project.UpdateListOfArrayItems();
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// The editor passes a sender whose ToString selects the options tab: "Scales" opens tab 2,
        /// "Appearance" tab 1, anything else tab 0.
        /// </summary>
        private void lineArrayApplication1_ShowOptions(object sender, EventArgs e)
        {
            if (sender.ToString() == "Scales")
            {
                ShowOptionsDialog(2);
            }
            else if (sender.ToString() == "Appearance")
            {
                ShowOptionsDialog(1);
            }
            else
            {
                ShowOptionsDialog(0);
            }
        }

        /// <summary>
        /// Switching to the layout tab before loading makes any edits in the array editor flow back
        /// into the old project first, via the Deselecting handler, and keeps the editor from
        /// showing an array of the replaced project. The baseline is reset afterwards from the
        /// loaded state so the next save question compares like with like.
        /// </summary>
        private void OnMruClicked(int number, string filename)
        {
            if (canceledSaveProjectQuestion())
                return;
            this.SuspendLayout();
            this.tabControl1.SelectedIndex = 0;
            this.loadProject(filename);
            this.ResumeLayout();

            this.project.SavedProjectData = getProjectProperties();
        }

        /// <summary>
        /// Opens the program's key with write access, lets each child control store its own layout,
        /// then records VERSION so loadLayoutFromRegistry accepts these values on the next start.
        /// </summary>
        private void saveLayoutToRegistry()
        {
            Microsoft.Win32.RegistryKey pKey = Microsoft.Win32.Registry.CurrentUser;
            pKey = pKey.OpenSubKey("Software", true);
            pKey = pKey.CreateSubKey("ObveVan");
            pKey = pKey.CreateSubKey("RH BeamWare II");

            this.layoutControl1.saveLayoutToRegistry(pKey);
            this.networkControl1.saveLayoutToRegistry(pKey);
            this.lineArrayApplication1.saveLayoutToRegistry(pKey);

            pKey.SetValue("Version", VERSION);
            // With the reset flag set, the Window.* values are deleted instead of written.
            // DeleteValue throws when a value is absent, and the catch keeps closing from failing
            // in that case.
            if (ResetLayoutFlag)
            {
                try
                {
                    pKey.DeleteValue("Window.Left");
                    pKey.DeleteValue("Window.Top");
                    pKey.DeleteValue("Window.Width");
                    pKey.DeleteValue("Window.Height");
                    pKey.DeleteValue("Window.State");
                }
                catch
                {
                }
            }
            else
            {
                pKey.SetValue("Window.Left", this.Left);
                pKey.SetValue("Window.Top", this.Top);
                pKey.SetValue("Window.Width", this.Width);
                pKey.SetValue("Window.Height", this.Height);
                // Stored as the enum's name, e.g. "Maximized".
                pKey.SetValue("Window.State", this.WindowState.ToString());
            }
            pKey.Close();
        }

        /// <summary>
        /// CreateSubKey is used at each level so a first start with no key yet gets one instead of
        /// a null key. Child layouts are restored only when the stored version matches; a missing
        /// value reads as "" and never matches.
        /// </summary>
        private void loadLayoutFromRegistry()
        {
            Microsoft.Win32.RegistryKey pKey = Microsoft.Win32.Registry.CurrentUser;
            pKey = pKey.CreateSubKey("Software");
            pKey = pKey.CreateSubKey("ObveVan");
            pKey = pKey.CreateSubKey("RH BeamWare II");
            string version = pKey.GetValue("Version", "").ToString();
            if (VERSION.Equals(version))
            {
                this.layoutControl1.loadLayoutFromRegistry(pKey);
                this.networkControl1.loadLayoutFromRegistry(pKey);
                this.lineArrayApplication1.loadLayoutFromRegistry(pKey);
            }
            pKey.Close();

            try
            {
                // Called directly, with null event data, to show the current tab's control and
                // hide the others, since the TabControl raises no Selected event for the initial
                // tab.
                this.tabControl1_Selected(this.tabControl1, null);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only a Filename change of the project itself updates the title; other properties and
        /// other senders are ignored.
        /// </summary>
        private void OnSBPropertyChanged(string property, object sender)
        {
            if (sender.Equals(this.project))
            {
                if (property == "Filename")
                {
                    updateFormTitle();
                }
            }
        }

        private void updateFormTitle()
        {
            // Example: with FilenameBase "Hall" the caption is "[Hall] - " followed by
            // PROGRAMMNAMEVERSION.
            this.Text = "[" + project.FilenameBase + "] - " + PROGRAMMNAMEVERSION;
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Project data handling

        private void importLayoutBitmapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (openFileDialogBitmap.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                SetLayoutBitmap(openFileDialogBitmap.FileName);
            }
        }

        /// <summary>
        /// Returns null on failure instead of throwing, after an error box. An unreadable format
        /// surfaces from Bitmap.FromFile as OutOfMemoryException, hence that catch. The splash is
        /// hidden first so the message is not hidden behind it during start-up.
        /// </summary>
        private Bitmap LoadLayoutBitmap(string filename)
        {
            Bitmap bmp = null;
            try {
                bmp = (Bitmap)Bitmap.FromFile(filename);
            } catch (System.OutOfMemoryException) {
                if (FormBeamWare2.splash.Visible)
                {
                    FormBeamWare2.splash.Hide();
                }
                MessageBox.Show(this, "Unknown Image Format.\nFile: " + filename, FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            } catch (System.IO.FileNotFoundException) {
                if (FormBeamWare2.splash.Visible)
                {
                    FormBeamWare2.splash.Hide();
                }
                MessageBox.Show(this, "File not found.\nFile: " + filename, FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return bmp;
        }

        /// <summary>
        /// Returns false and leaves the current layout image unchanged when the file cannot be
        /// loaded.
        /// </summary>
        private bool SetLayoutBitmap(string filename)
        {
            Bitmap bmp = LoadLayoutBitmap (filename);
            if (bmp != null)
            {
                this.project.SetBitmap(bmp, new RectangleF(0, 0, bmp.Width, bmp.Height));
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Shared by every add-array item in the Project menu, the layout context menu and the New
        /// Array split button; the sender decides the array type. A PointF stored in the first
        /// context menu item's Tag gives the drop position and is cleared after use, so a later add
        /// from the main menu gets UndefinedPosInBitmap. A sender matching no branch, such as a
        /// separator, adds nothing.
        /// </summary>
        private void addArray_Clicked(object sender, EventArgs e)
        {
            PointF posInBitmap = RHArray.UndefinedPosInBitmap;
            if (this.contextMenuStripLayoutControl.Items[0].Tag != null)
            {
                posInBitmap = (PointF)this.contextMenuStripLayoutControl.Items[0].Tag;
                this.contextMenuStripLayoutControl.Items[0].Tag = null;
            }

            if (this.tabControl1.SelectedTab == this.tabPageBeamWare1)
            {
                // Saves the array currently open in the editor before a new array is added and
                // possibly loaded over it.
                applyBW1Data();
            }
            RHArray newArrayForBW1 = null;


            if (sender.Equals(addIC8ToolStripMenuItem) || sender.Equals(toolStripMenuItemLC_AddIC8) || sender.Equals(iC8ToolStripMenuItem))
            {
                this.isDesigningArray = false;
                newArrayForBW1 = new RHArray(this.project, RHArrayType.IC8, posInBitmap);
                this.project.addArray(newArrayForBW1);
            }
            else if (sender.Equals(addIC16ToolStripMenuItem) || sender.Equals(toolStripMenuItemLC_AddIC16) || sender.Equals(iC16ToolStripMenuItem))
            {
                this.isDesigningArray = false;
                newArrayForBW1 = new RHArray(this.project, RHArrayType.IC16, posInBitmap);
                this.project.addArray(newArrayForBW1);
            }
            else if (sender.Equals(addIC24ToolStripMenuItem) || sender.Equals(toolStripMenuItemLC_AddIC24) || sender.Equals(iC24ToolStripMenuItem))
            {
                this.isDesigningArray = false;
                newArrayForBW1 = new RHArray(this.project, RHArrayType.IC24, posInBitmap);
                this.project.addArray(newArrayForBW1);
            }
            else if (sender.Equals(addIC32ToolStripMenuItem) || sender.Equals(toolStripMenuItemLC_AddIC32) || sender.Equals(iC32ToolStripMenuItem))
            {
                this.isDesigningArray = false;
                newArrayForBW1 = new RHArray(this.project, RHArrayType.IC32, posInBitmap);
                this.project.addArray(newArrayForBW1);
            }
            else if (sender.Equals(addIC3216ToolStripMenuItem) || sender.Equals(toolStripMenuItemLC_AddIC3216) || sender.Equals(iC3216ToolStripMenuItem))
            {
                this.isDesigningArray = false;
                newArrayForBW1 = new RHArray(this.project, RHArrayType.IC3216, posInBitmap);
                this.project.addArray(newArrayForBW1);
            }
            else if (sender.Equals(addIC168ToolStripMenuItem) || sender.Equals(toolStripMenuItemLC_AddIC168) || sender.Equals(iC168ToolStripMenuItem))
            {
                this.isDesigningArray = false;
                newArrayForBW1 = new RHArray(this.project, RHArrayType.IC168, posInBitmap);
                this.project.addArray(newArrayForBW1);
            }
            else if (sender.Equals(designByBW1ToolStripMenuItem) || sender.Equals(designByBW1ToolStripContextMenuItem) || sender.Equals(designByArrayPropertiesToolStripMenuItem) || sender.Equals(toolStripSplitButtonNewArray))
            {
                // A design starts as an IC16 placeholder; the editor may change the type, and
                // applyBW1Data writes the chosen type back while isDesigningArray is true. The
                // flag is set before switching tabs so tabControl1_Selecting skips its array
                // selection step.
                newArrayForBW1 = new RHArray(this.project, RHArrayType.IC16, posInBitmap);
                this.project.addArray(newArrayForBW1);
                this.isDesigningArray = true;
                this.tabControl1.SelectedTab = tabPageBeamWare1;
            }
            else if (sender.Equals(addICLive8ToolStripMenuItem) || sender.Equals(toolStripMenuItemLC_AddICLive8) || sender.Equals(iCLive8ToolStripMenuItem))
            {
                this.isDesigningArray = false;
                newArrayForBW1 = new RHArray(this.project, RHArrayType.ICLive8, posInBitmap);
                this.project.addArray(newArrayForBW1);
            }
            else if (sender.Equals(addICLive16ToolStripMenuItem) || sender.Equals(toolStripMenuItemLC_AddICLive16) || sender.Equals(iCLive16ToolStripMenuItem))
            {
                this.isDesigningArray = false;
                newArrayForBW1 = new RHArray(this.project, RHArrayType.ICLive16, posInBitmap);
                this.project.addArray(newArrayForBW1);
            }

            if (newArrayForBW1 != null)
            {
                // Checked after any tab switch above, so the new array is loaded into the editor
                // both when the editor tab was already open and when the design branch has just
                // switched to it. Adds from the other tabs only place the array.
                if (this.tabControl1.SelectedTab == tabPageBeamWare1)
                {
                    setBW1ArrayProperties(newArrayForBW1);
                }
            }
        }

        /// <summary>
        /// Loads one project array into the editor. The combo box handler is detached while the
        /// list is rebuilt so that Clear, Add and setting SelectedItem do not fire
        /// selectAnotherArray, and is reattached at the end. The given array must be in the
        /// project: data gets one slot for each other array, e.g. four arrays give three entries.
        /// </summary>
        private void setBW1ArrayProperties(RHArray newArrayForBW1)
        {
            this.lineArrayApplication1.ComboBoxArrays.SelectedIndexChanged -= new System.EventHandler(selectAnotherArray);
            this.lineArrayApplication1.ComboBoxArrays.Items.Clear();
            SBProperties[] data = new SBProperties[this.project.ArrayCount - 1];
            int pdata = 0;
            for (int l=0;l<this.project.ArrayCount;l++)
            {
                RHArray array = this.project.getArray(l);
                this.lineArrayApplication1.ComboBoxArrays.Items.Add (array);
                if (array != newArrayForBW1)
                {
                    data[pdata] = array.BeamWare1Properties;
                    // Each other array's properties carry its display name with type, so the
                    // editor can label the other arrays it is given.
                    data[pdata].setValue("Szene.FullArrayName", array.DescriptionWithType);
                    pdata++;
                }
            }
            this.lineArrayApplication1.SetVenuesOfOtherArrays(data);
            this.lineArrayApplication1.ComboBoxArrays.SelectedItem = newArrayForBW1;
            this.lineArrayApplication1.ComboBoxArrays.SelectedIndexChanged += new System.EventHandler(selectAnotherArray);

            // Must be set before the properties are loaded; only design mode lets the editor
            // change the array type.
            this.lineArrayApplication1.IsFixedArrayType = !this.isDesigningArray;
            this.lineArrayApplication1.setProjectProperties(newArrayForBW1.BeamWare1Properties);
        }

        /// <summary>
        /// Saves the editor's current data into the array it came from, found by the ID inside that
        /// data, before loading the newly chosen array, so switching arrays in the combo box loses
        /// no edits.
        /// </summary>
        private void selectAnotherArray (object sender, EventArgs e)
        {
            applyBW1Data();
            RHArray selectedArray = (RHArray)this.lineArrayApplication1.ComboBoxArrays.SelectedItem;
            this.isDesigningArray = false;
            setBW1ArrayProperties(selectedArray);
        }

        /// <summary>
        /// Rebuilds the Edit Array and Remove Array submenus each time the Project menu opens. The
        /// loops stop at index 1 so the hidden separator at index 0 survives as a fixed first item.
        /// Example: three arrays leave four items in each submenu, and both are enabled because the
        /// count exceeds 1; with no arrays only the separator remains and both are disabled.
        /// </summary>
        private void projectToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            for (int l=this.removeArrayToolStripMenuItem.DropDownItems.Count-1;l>0;l--)
            {
                this.removeArrayToolStripMenuItem.DropDownItems.RemoveAt (l);
            }
            for (int l=this.editArrayToolStripMenuItem.DropDownItems.Count-1;l>0;l--)
            {
                this.editArrayToolStripMenuItem.DropDownItems.RemoveAt (l);
            }
            
            for (int l=0;l<this.project.ArrayCount;l++)
            {
                RHArray array = this.project.getArray(l);
                ToolStripMenuItem item = new ToolStripMenuItem (array.Description + " (" + array.ArrayTypeStr + ")");
                item.Click += new EventHandler (removeArray_Click);
                item.Tag = array;
                this.removeArrayToolStripMenuItem.DropDownItems.Add (item);
                item = new ToolStripMenuItem (array.Description + " (" + array.ArrayTypeStr + ")");
                item.Click += new EventHandler(editArray_Click);
                item.Tag = array;
                this.editArrayToolStripMenuItem.DropDownItems.Add(item);
            }
            this.removeArrayToolStripMenuItem.Enabled = (this.removeArrayToolStripMenuItem.DropDownItems.Count > 1);
            this.editArrayToolStripMenuItem.Enabled = (this.editArrayToolStripMenuItem.DropDownItems.Count > 1);
        }

        private void editArray_Click(object sender, EventArgs e)
        {
            RHArray array = (RHArray)((ToolStripMenuItem)sender).Tag;
            this.editArray(array);
        }

        /// <summary>
        /// The array's list item is marked selected first because tabControl1_Selecting reads the
        /// project's selected array when the editor tab is entered. If the editor tab is already
        /// showing, the current edits are saved and the array is loaded directly, since no tab
        /// change will occur.
        /// </summary>
        public void editArray(RHArray anArray)
        {
            anArray.ListOfArrayItem.Selected = true;
            if (this.tabControl1.SelectedTab == this.tabPageBeamWare1)
            {
                this.applyBW1Data();
                this.setBW1ArrayProperties(anArray);
            }
            else
            {
                this.tabControl1.SelectedTab = this.tabPageBeamWare1;
            }
        }
        /// <summary>
        /// When the editor shows this array, the layout tab is selected before removal so that
        /// Deselecting still finds the array by ID and the editor no longer shows a removed array.
        /// Null is ignored.
        /// </summary>
        public void removeArray(RHArray anArray)
        {
            if (anArray != null)
            {
                if (this.lineArrayApplication1.BeamWare2ArrayID == anArray.ID)
                {
                    this.tabControl1.SelectedIndex = 0;
                }
                this.project.removeArray(anArray);
            }
        }

        private void removeArray_Click(object sender, EventArgs e)
        {
            RHArray anArray = (RHArray)((ToolStripMenuItem)sender).Tag;
            this.removeArray(anArray);
        }

        /// <summary>
        /// Leaving the editor tab stops its calculations and holds its events, then writes the
        /// edits back to the project array. tabControl1_Selecting reverses the first two steps when
        /// the editor tab is entered again.
        /// </summary>
        private void tabControl1_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.TabPage.Equals(tabPageBeamWare1))
            {
                LineArrayApplication.DisableCalculations = true;
                LineArrayApplication.SuspendEvents++;

                applyBW1Data();
                this.isDesigningArray = false;
            }
        }

        /// <summary>
        /// The editor's data names its target array through "Szene.BeamWare2ArrayID", read as an
        /// unsigned number with "0" as default. Any failure in lookup, assignment or filter
        /// calculation is caught and logged to the console, so the calling command continues. The
        /// list entry is refreshed whenever the array was found, even if a later step threw.
        /// </summary>
        private void applyBW1Data()
        {
            RHArray array = null;
            SBProperties data = this.lineArrayApplication1.getProjectProperties();
            uint arrayID = uint.Parse(data.getValue("Szene.BeamWare2ArrayID", "0"));
            try
            {
                array = this.project.getArray(arrayID);
                array.BeamWare1Properties = data;
                if (isDesigningArray)
                {
                    // In design mode the type follows the fixing object chosen in the editor; when
                    // the data holds none, the default identifier built here is mapped instead.
                    array.ArrayType = RHArray.getIndexFromBW1FixingObject (data.getValue("Szene.LineArrays[0].FixingObject.Identifier", "frame" + DCCReader.DCCLabels[1]));
                }
                array.CalculateCurrentTestFIR();
            }
            catch
            {
                System.Console.WriteLine ("BW1-Data could not be assigned, BeamWare2ArrayID=" + arrayID + " not found.");
            }
            if (array != null)
            {
                array.UpdateListOfArrayItem();
            }
        }

        private void updateViewMenuMerging()
        {
            // The previous tab's merge is undone before the new one, otherwise merged menu items
            // pile up.
            // Mono throws where .NET returns false when nothing is merged yet.
            try { ToolStripManager.RevertMerge(this.menuStripMain); } catch (ArgumentNullException) { }
            // This editor menu item is disabled for every tab first and enabled again only in the
            // editor branch below.
            if (this.lineArrayApplication1 != null && this.lineArrayApplication1.hiddenShowPreEQlevelToolStripMenuItem != null)
            {
                this.lineArrayApplication1.hiddenShowPreEQlevelToolStripMenuItem.Enabled = false;
            }
            MenuStrip menuToMerge = null;
            if (this.tabControl1.SelectedTab.Equals(this.tabPageLayout))
            {
                menuToMerge = this.layoutControl1.menuStripView;
            }
            else if (this.tabControl1.SelectedTab.Equals(this.tabPageNetwork))
            {
                menuToMerge = this.networkControl1.menuStripView;
            }
            else if (this.tabControl1.SelectedTab.Equals(this.tabPageBeamWare1))
            {
                menuToMerge = this.lineArrayApplication1.menuStripView;
                // The editor tab merges two menus, its array menu and its view menu; the other
                // tabs merge only a view menu.
                ToolStripManager.Merge(this.lineArrayApplication1.menuStripArray, this.menuStripMain);
                if (this.lineArrayApplication1 != null && this.lineArrayApplication1.hiddenShowPreEQlevelToolStripMenuItem != null)
                {
                    this.lineArrayApplication1.hiddenShowPreEQlevelToolStripMenuItem.Enabled = true;
                }
            }
            if (menuToMerge != null)
                ToolStripManager.Merge(menuToMerge, this.menuStripMain);
        }

        /// <summary>
        /// Entering the layout tab refreshes the array list. Entering the editor tab outside design
        /// mode needs an array: the project's selected array is used, else the user picks one, and
        /// cancelling that dialog cancels the tab change. With no arrays at all the change is
        /// cancelled with a message. Calculations and events are re-enabled afterwards in every
        /// editor case, cancelled or not, and the editor project is updated.
        /// </summary>
        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.TabPage.Equals(tabPageLayout))
            {
                this.project.UpdateListOfArrayItems();
            }
            else if (e.TabPage.Equals(tabPageBeamWare1))
            {
                if (!this.isDesigningArray)
                {
                    if (this.project.ArrayCount > 0)
                    {
                        RHArray selectedArray = this.project.getSelectedArray();
                        if (selectedArray == null)
                        {
                            FormSelectArray dlg = new FormSelectArray();
                            dlg.Project = this.project;
                            if (dlg.ShowDialog(this) == DialogResult.OK)
                            {
                                dlg.SelectedArray.ListOfArrayItem.Selected = true;
                                selectedArray = dlg.SelectedArray;
                            }
                            else
                            {
                                e.Cancel = true;
                            }
                        }
                        if (selectedArray != null)
                        {
                            this.lineArrayApplication1.IsFixedArrayType = true;
                            setBW1ArrayProperties(selectedArray);
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, "You need to add an array!", PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        e.Cancel = true;
                    }
                }
                LineArrayApplication.DisableCalculations = false;
                LineArrayApplication.SuspendEvents--;
                LineArrayApplication.ProjectStatic.Update();
            }
        }
        #endregion
        #region Project

        /// <summary>
        /// The editor's data is applied first so the file includes unapplied edits. A file is added
        /// to the Recent Projects list only when it differs from the current file name.
        /// </summary>
        private void saveProjectAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.tabControl1.SelectedTab == this.tabPageBeamWare1)
            {
                applyBW1Data();
            }
            if (this.saveFileDialogProject.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                if (this.project.Filename != this.saveFileDialogProject.FileName)
                {
                    this.mru.AddFile(this.saveFileDialogProject.FileName);
                }
                saveProject(this.saveFileDialogProject.FileName);
            }
        }

        /// <summary>
        /// The project is written as one string through BinaryWriter.Write, which stores a length
        /// prefix before the text; loadProject and the import reader read it back with ReadString,
        /// so all three must keep this format. Filename and the saved baseline are updated only
        /// after the write succeeds, so a failed save leaves the project counted as changed.
        /// </summary>
        public void saveProject(string filename)
        {
            try
            {
                SBProperties data = getProjectProperties();
                string addData = data.saveToString();
                BinaryWriter writer = new BinaryWriter(new FileStream(filename, FileMode.Create));
                writer.Write(addData);
                writer.Close();

                this.project.Filename = filename;
                this.project.SavedProjectData = data;
            }
            catch(Exception ex)
            {
                MessageBox.Show(this, "Error saving project. Message: " + ex.Message, FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Returns true when the caller should abort. Unchanged project: false without a prompt.
        /// Changed and Cancel: true. No: false without saving. Yes with a valid filename: save,
        /// then false. Yes without one: a save dialog is shown first, and cancelling it returns
        /// true.
        /// </summary>
        public bool canceledSaveProjectQuestion()
        {
            if (this.tabControl1.SelectedTab == this.tabPageBeamWare1)
            {
                applyBW1Data();
            }
            if (!getProjectProperties().ValueEquals(this.project.SavedProjectData))
            {
                DialogResult resAsk = MessageBox.Show(this, "The current project was changed. Do you want to save it?", PROGRAMMNAMEVERSION, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (resAsk == DialogResult.Cancel)
                {
                    return true;
                }
                else if (resAsk == DialogResult.No)
                {
                    return false;
                }
                if (!this.project.HasValidFilename)
                {
                    this.saveFileDialogProject.FileName = this.project.Filename;
                    DialogResult res = this.saveFileDialogProject.ShowDialog(this);
                    if (res == DialogResult.OK)
                    {
                        this.project.Filename = this.saveFileDialogProject.FileName;
                    }
                    else
                    {
                        return true;		// Cancel in save dialog
                    }
                }
                saveProject(this.project.Filename);
            }
            return false;
        }

        /// <summary>
        /// Reads one length-prefixed string, parses it into properties and loads them under the
        /// "Project" prefix. On any error the user is told and the file is dropped from the Recent
        /// Projects list, whose own failure is ignored. The wait cursor is reset on both paths.
        /// </summary>
        public void loadProject(string filename)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                FileStream file = new FileStream(filename, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(file);
                string data = reader.ReadString();
                reader.Close();
                file.Close();
                SBProperties dataSBProperties = new SBProperties();
                dataSBProperties.loadFromString(data);
                setProjectProperties(dataSBProperties);
                this.project.Filename = filename;

                this.project.UpdateListOfArrayItems();

                this.project.SavedProjectData = dataSBProperties;
            }
            catch (Exception ex)
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
                MessageBox.Show(this, "Error loading the BeamWare II Project [" + filename + "].\nMessage: " + ex.Message, PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                try
                {
                    this.mru.RemoveFile(filename);
                }
                catch { };
            }
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Builds a fresh property set under the "Project" prefix. The same call produces both the
        /// data that is saved and the snapshot compared against SavedProjectData, so anything the
        /// project adds here counts as a change.
        /// </summary>
        public SBProperties getProjectProperties()
        {
            SBProperties data = new SBProperties();
            this.project.addProperties(ref data, "Project");
            return data;
        }

        public void setProjectProperties(SBProperties data)
        {
            this.project.loadProperties(data, "Project");
        }

        private void openProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (canceledSaveProjectQuestion())
                return;
            // As in OnMruClicked, the layout tab is selected before loading so the editor's data
            // is applied and the editor is closed first.
            if (this.openFileDialogProject.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                this.SuspendLayout();
                this.tabControl1.SelectedIndex = 0;
                this.loadProject(this.openFileDialogProject.FileName);
                this.mru.AddFile(this.openFileDialogProject.FileName);
                this.ResumeLayout();

                this.project.SavedProjectData = getProjectProperties();
            }
        }

        private void saveProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.tabControl1.SelectedTab == this.tabPageBeamWare1)
            {
                applyBW1Data();
            }
            // A project without a valid filename goes through Save As, which asks for a name.
            if (!this.project.HasValidFilename)
            {
                saveProjectAsToolStripMenuItem_Click(sender, e);
            }
            else
                saveProject(this.project.Filename);
        }

        /// <summary>
        /// The selected array is stored in each item's Tag so the click handlers act on the array
        /// selected when the menu opened. With no selection the items are disabled; the Tags then
        /// keep their previous array but cannot be clicked. The test tone also needs at least one
        /// column of the array online.
        /// </summary>
        private void contextMenuStripLayoutControl_Opening(object sender, CancelEventArgs e)
        {
            RHArray selectedArray = this.project.getSelectedArray();
            if (selectedArray != null)
            {
                this.toolStripMenuItemLC_edit.Tag = selectedArray;
                this.toolStripMenuItemLC_remove.Tag = selectedArray;
                this.testToneToolStripMenuItem.Tag = selectedArray;
            }
            this.toolStripMenuItemLC_edit.Enabled = (selectedArray != null);
            this.toolStripMenuItemLC_remove.Enabled = (selectedArray != null);
            this.testToneToolStripMenuItem.Enabled = (selectedArray != null && selectedArray.HasColumnOnline);
        }

        private void toolStripMenuItemLC_edit_Click(object sender, EventArgs e)
        {
            this.editArray ((RHArray)this.toolStripMenuItemLC_edit.Tag);
        }

        private void toolStripMenuItemLC_remove_Click(object sender, EventArgs e)
        {
            this.project.removeArray((RHArray)((ToolStripMenuItem)sender).Tag);
        }
        #endregion

        /// <summary>
        /// Loaded on first access from an embedded cursor resource and then reused.
        /// </summary>
        public static Cursor CursorDropEffectMove
        {
            get
            {
                if (cursorMouseEffectMove == null)
                {
                    cursorMouseEffectMove = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("BeamWare2.Images.DropEffect_Move.cur"));
                }
                return cursorMouseEffectMove;
            }
        }

        public static Cursor CursorDropEffectNone
        {
            get
            {
                if (cursorMouseEffectNone == null)
                {
                    cursorMouseEffectNone = new Cursor(Assembly.GetExecutingAssembly().GetManifestResourceStream("BeamWare2.Images.DropEffect_None.cur"));
                }
                return cursorMouseEffectNone;
            }
        }

        /// <summary>
        /// Same marshalling pattern as com_ConnectionError, but it only shows the message and
        /// changes no label.
        /// </summary>
        private void OnRHConnectionError(string property, object sender)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new SBPropertyChangedEventHandler(OnRHConnectionError), new object[] { property, sender });
            }
            else
            {
                MessageBox.Show(this, property, PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }


        /// <summary>
        /// The dialog's ReadMode string picks one of three actions; unknown strings do nothing.
        /// OnNetworkChange runs after every confirmed dialog, whatever the mode and outcome.
        /// </summary>
        private void readNetworkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormSelectReadNetworkMode selModeDlg = new FormSelectReadNetworkMode();
            if (selModeDlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                switch (selModeDlg.ReadMode)
                {
                    case "NewProjectFromNetwork":
                        if (!canceledSaveProjectQuestion())
                        {
                            if (this.tabControl1.SelectedTab == this.tabPageBeamWare1)
                            {
                                // Leaving the editor tab before clearing lets the editor's data be
                                // applied while its array still exists.
                                this.tabControl1.SelectedTab = this.tabPageLayout;
                            }
                            // The project is cleared before scanning, so a cancelled scan leaves
                            // it empty.
                            this.project.Clear();
                            FormProgressDetectColumns progress = new FormProgressDetectColumns();
                            progress.NetworkMode = NetworkMode.RestoreProject;
                            progress.StartScanning();
                            System.Windows.Forms.DialogResult resProgress = progress.ShowDialog(this);
                            if (resProgress == System.Windows.Forms.DialogResult.OK)
                            {
                                // Events are held while the project is rebuilt from the scan
                                // result, and the rebuilt project becomes the saved baseline so it
                                // does not count as changed.
                                this.project.SuspendEvents++;
                                this.project.OnRestoreProjectFromNetwork((List<BeamWare2.Communication.RHColumnData>)progress.Result);
                                this.project.SuspendEvents--;
                                this.project.SavedProjectData = getProjectProperties();
                            }
                        }
                        break;
                    case "ScanForArrays":
                        ScanForArrays();
                        break;
                    case "ScanForColumns":
                        ScanForColumns();
                        break;
                }
                this.project.OnNetworkChange();
            }
        }

        /// <summary>
        /// Unassigned columns are dropped before scanning so the scan result is not mixed with
        /// leftovers from earlier scans.
        /// </summary>
        private void ScanForArrays()
        {
            removeUnusedColumns();
            FormProgressDetectColumns progress = new FormProgressDetectColumns();
            progress.NetworkMode = NetworkMode.ScanArrays;
            progress.StartScanning();
            System.Windows.Forms.DialogResult res = progress.ShowDialog(this);
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                this.project.OnArraysDetected((List<BeamWare2.Communication.RHColumnData>)progress.Result);
            }
        }

        /// <summary>
        /// Walks backwards because removeColumnAt shifts later columns down. Example: columns A (in
        /// an array), B and C (no array): i=2 removes C, i=1 removes B, i=0 keeps A.
        /// </summary>
        private void removeUnusedColumns()
        {
            for (int i = this.project.ColumnCount - 1; i >= 0; i--)
            {
                RHColumn column = this.project.getColumn(i);
                if (column.Array == null)
                {
                    this.project.removeColumnAt(i);
                }
            }
        }

        private void ScanForColumns()
        {
            removeUnusedColumns();
            FormProgressDetectColumns progress = new FormProgressDetectColumns();
            progress.NetworkMode = NetworkMode.ScanColumns;
            progress.StartScanning();
            System.Windows.Forms.DialogResult res = progress.ShowDialog(this);
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                this.project.OnColumnsDetected((List<BeamWare2.Communication.RHColumnData>)progress.Result);
            }
        }

        /// <summary>
        /// The target array comes from the Tag set in contextMenuStripLayoutControl_Opening.
        /// </summary>
        private void testToneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            FormTestTone test = new FormTestTone();
            test.TargetArray = (RHArray)item.Tag;
            test.ShowDialog(this);
        }

        /// <summary>
        /// After the save question, the editor tab is left so its data is applied before clearing,
        /// and the empty project becomes the new baseline.
        /// </summary>
        private void emptyProjectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (canceledSaveProjectQuestion())
                return;
            if (this.tabControl1.SelectedTab == this.tabPageBeamWare1)
            {
                this.tabControl1.SelectedTab = this.tabPageLayout;
            }
            this.project.Clear();
            this.project.SavedProjectData = getProjectProperties();
        }

        /// <summary>
        /// Only arrays whose columns are all online are offered; those not yet synchronized start
        /// selected. The columns of all chosen arrays are gathered into one list and written in a
        /// single progress run. If the dialog reports changed array IDs, the editor tab is left,
        /// since the editor finds its array by ID.
        /// </summary>
        private void toolStripButtonWriteNetwork_Click(object sender, EventArgs e)
        {
            if (this.tabControl1.SelectedTab == this.tabPageBeamWare1)
            {
                this.applyBW1Data();
            }
            RHArray[] arrays = this.project.GetArraysCompleteOnline();
            if (arrays.Length > 0)
            {
                FormSelectArrays dlg = new FormSelectArrays();
                dlg.TargetArrays = arrays;
                for (int i=0;i<arrays.Length;i++)
                {
                    if (!arrays[i].IsSynchronized)
                    {
                        dlg.AddToSelection (arrays[i]);
                    }
                }
                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    if (dlg.ArrayIDsChanged && (this.tabControl1.SelectedTab == this.tabPageBeamWare1))
                    {
                        this.tabControl1.SelectedTab = this.tabPageLayout;
                    }
                    RHArray[] arraysToSynchronize = dlg.TargetArrays;
                    string message = "";
                    if (arraysToSynchronize.Length > 0)
                    {
                        List<RHColumn> columns = new List<RHColumn>();
                        FormProgressDetectColumns progress = new FormProgressDetectColumns();
                        progress.NetworkMode = NetworkMode.WriteArrays;
                        for (int i=0;i<arraysToSynchronize.Length;i++)
                        {
                            RHColumn[] arrayColumns = arraysToSynchronize[i].getColumns();
                            for (int j=0;j<arrayColumns.Length;j++)
                            {
                                columns.Add (arrayColumns[j]);
                            }
                        }
                        progress.StartWriting(columns);
                        if (progress.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                        {
                            this.project.OnNetworkChange();
                            message += progress.Result.ToString() + Environment.NewLine;
                        }
                    }
                    if (message.Length > 0)
                    {
                        MessageBox.Show(this, message, PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    // The canvas preparation follows straight after writing when the dialog asks
                    // for it, with the same sender and event data.
                    if (dlg.PrepareForCanvas)
                    {
                        this.prepareForCanvasToolStripMenuItem_Click(sender, e);
                    }
                }
            }
            else
            {
                MessageBox.Show(this, "Only arrays with all columns online can be synchronized. No array is matching this criterion!", PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Lists arrays with all columns online; the first dlg.maxChecked of them start checked.
        /// Example: with a maximum of 4 and six online arrays, the first four are checked. Before
        /// preparing, every array's CanvasID is reset to -1 so only the chosen arrays receive new
        /// ones, and the result text is shown whatever the progress dialog returns.
        /// </summary>
        private void prepareForCanvasToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormPrepareForCanvas dlg = new FormPrepareForCanvas();
            int arrayCount = 0;
            for (int i = 0; i < this.project.ArrayCount; i++)
            {
                RHArray tarArray = this.project.getArray(i);
                if (tarArray.HasAllColumnsOnline)
                {
                    dlg.AddArray(tarArray, (arrayCount<dlg.maxChecked));
                    arrayCount++;
                }
            }
            if (arrayCount == 0)
            {
                MessageBox.Show(this, "There is no Array with all Columns online. Please connect the Columns and scan the Network.", PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    List<RHArray> arrays = dlg.getSelectedArrays();
                    if (arrays.Count > 0)
                    {
                        for (int i = 0; i < this.project.ArrayCount; i++)
                        {
                            this.project.getArray(i).CanvasID = -1;
                        }
                        FormProgressDetectColumns progress = new FormProgressDetectColumns();
                        progress.NetworkMode = NetworkMode.PrepareForCanvas;
                        progress.StartPrepareForCanvas(arrays);
                        progress.ShowDialog(this);
                        MessageBox.Show(this, progress.Result.ToString(), PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormAbout dlgAbout = new FormAbout();
            dlgAbout.ShowDialog(this);
        }

        private void FormBeamWare2_Shown(object sender, EventArgs e)
        {
            if ((FormBeamWare2.splash != null) && FormBeamWare2.splash.Visible)
            {
                FormBeamWare2.splash.fade();
            }
        }

        /// <summary>
        /// Closing is cancelled when the save question is cancelled. Otherwise the window is hidden
        /// and the Recent Projects list, editor settings, window layout and program settings are
        /// stored; saveLayoutToRegistry still reads the hidden window's bounds.
        /// </summary>
        private void FormBeamWare2_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = canceledSaveProjectQuestion();
            if (!e.Cancel)
            {
                this.Hide();
                this.mru.SaveToRegistry();
                LineArrayApplication.Settings.save();
                saveLayoutToRegistry();
                Program.Settings.saveToRegistry("Software\\ObveVan\\RH BeamWare II\\Settings");
            }
        }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowOptionsDialog(0);
        }

        /// <summary>
        /// Copies the current values into the options dialog and writes them back only on OK.
        /// Fixed-range scaling implies automatic scaling: automatic off with fixed range on stores
        /// automatic as true. The horizontal opening angle is kept as 1 or 0, with 1 as default.
        /// </summary>
        public void ShowOptionsDialog(int selectedTab)
        {
            FormOptions dlg = new FormOptions(selectedTab);
            dlg.IsMonitoringProgram = false;
            dlg.MetricUnits = SBTools.MetricUnits;
            dlg.AudienceAreaEarHeight = LineArrayApplication.GlobalEarHeight;
            dlg.LevelViewLowerLimit = LineArrayApplication.Settings.LevelViewLowerLimit;
            dlg.LevelViewUpperLimit = LineArrayApplication.Settings.LevelViewUpperLimit;
            dlg.LevelViewScaleAutomatically = LineArrayApplication.Settings.LevelViewScaleAutomatically;
            dlg.MappingLowerLimit = LineArrayApplication.Settings.MappingLowerLimit;
            dlg.MappingUpperLimit = LineArrayApplication.Settings.MappingUpperLimit;
            dlg.LevelViewScaleFixedRange = LineArrayApplication.Settings.LevelViewScaleFixedRange;
            dlg.LevelViewFixedRangeRange = LineArrayApplication.Settings.LevelViewScaleFixedRangeRange;
            dlg.LevelViewFixedRangeRoundUp = LineArrayApplication.Settings.LevelViewScaleFixedRangeRoundUp;
            dlg.DrawLevelLines = this.lineArrayApplication1.panelMainView.SideView.DrawLevelLines;
            dlg.DrawAxis = this.lineArrayApplication1.panelMainView.SideView.DrawAxis;
            dlg.DrawGrid = this.lineArrayApplication1.panelMainView.SideView.DrawGrid;
            dlg.DrawFocalPoint = this.lineArrayApplication1.panelMainView.SideView.DrawFocalPoint;
            dlg.DrawOpeningAngle = this.lineArrayApplication1.panelMainView.SideView.DrawOpeningAngle;
            dlg.DrawSteeringAngle = this.lineArrayApplication1.panelMainView.SideView.DrawSteeringAngle;
            dlg.ShowThirds = SBTools.ShowThirds;
            dlg.HorizontalOpeningAngle = (1==Program.Settings.getValue("ShowHorizontalOpeningAngle", 1));
            dlg.COMPorts = BeamWare2.Communication.RHPorts.GetComPorts();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                LineArrayApplication.Settings.LevelViewScaleAutomatically = dlg.LevelViewScaleAutomatically || dlg.LevelViewScaleFixedRange;
                LineArrayApplication.Settings.LevelViewScaleFixedRange = dlg.LevelViewScaleFixedRange;
                LineArrayApplication.Settings.LevelViewScaleFixedRangeRange = dlg.LevelViewFixedRangeRange;
                LineArrayApplication.Settings.LevelViewScaleFixedRangeRoundUp = dlg.LevelViewFixedRangeRoundUp;
                LineArrayApplication.Settings.setScalingLevelView(dlg.LevelViewLowerLimit, dlg.LevelViewUpperLimit);
                LineArrayApplication.Settings.setScalingMapping(dlg.MappingLowerLimit, dlg.MappingUpperLimit);
                this.lineArrayApplication1.panelMainView.SideView.DrawLevelLines = dlg.DrawLevelLines;
                this.lineArrayApplication1.panelMainView.SideView.DrawGrid = dlg.DrawGrid;
                this.lineArrayApplication1.panelMainView.SideView.DrawAxis = dlg.DrawAxis;
                this.lineArrayApplication1.panelMainView.SideView.DrawFocalPoint = dlg.DrawFocalPoint;
                this.lineArrayApplication1.panelMainView.SideView.DrawOpeningAngle = dlg.DrawOpeningAngle;
                this.lineArrayApplication1.panelMainView.SideView.DrawSteeringAngle = dlg.DrawSteeringAngle;
                SBTools.ShowThirds = dlg.ShowThirds;
                this.lineArrayApplication1.panelMappingSettings.updateComboboxes();
                Program.Settings.setValue("ShowHorizontalOpeningAngle", dlg.HorizontalOpeningAngle ? 1 : 0);
                LineArrayApplication.GlobalEarHeight = dlg.AudienceAreaEarHeight;
                if (this.tabControl1.SelectedTab == this.tabPageBeamWare1)
                {
                    // Raising a change with an empty property name makes the editor redraw with
                    // the new settings when it is showing.
                    this.lineArrayApplication1.Project.RaiseSBPropertyChangedEvent("", null);
                }
                // Port settings are stored as a count plus indexed keys, e.g. "COM-Port[0]",
                // "COM-Port[0].FirstID" and "COM-Port[0].LastID", then the ports are rebuilt from
                // these settings and the status bar labels recreated to match.
                if (dlg.COMPortsChanged)
                {
                    List<BeamWare2.Communication.RHPorts> ports = dlg.COMPorts;
                    Program.Settings.setValue("PortCount", ports.Count);
                    for (int p=0;p<ports.Count;p++)
                    {
                        Program.Settings.setValue("COM-Port[" + p + "]", ports[p].Portname);
                        Program.Settings.setValue("COM-Port[" + p + "].FirstID", ports[p].FirstID);
                        Program.Settings.setValue("COM-Port[" + p + "].LastID", ports[p].LastID);
                    }
                    BeamWare2.Communication.RHPorts.InitializePortsFromSettings(Program.Settings);
                    updateStatusLineFromRHPorts();
                }
                // Units change last, and the layout view is refreshed so it redraws after all
                // other settings apply.
                SBTools.MetricUnits = dlg.MetricUnits;
                this.layoutControl1.Refresh();
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateViewMenuMerging();
        }

        /// <summary>
        /// Shows the control on the active tab and hides the other two. Also called directly by
        /// loadLayoutFromRegistry with null event data, which is why only SelectedTab is read.
        /// </summary>
        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            if (this.tabControl1.SelectedTab.Equals(this.tabPageLayout))
            {
                this.lineArrayApplication1.hideContents();
                this.networkControl1.hideContents();
                this.layoutControl1.showContents();
            }
            else if (this.tabControl1.SelectedTab.Equals(this.tabPageNetwork))
            {
                this.lineArrayApplication1.hideContents();
                this.layoutControl1.hideContents();
                this.networkControl1.showContents();
            }
            else if (this.tabControl1.SelectedTab.Equals(this.tabPageBeamWare1))
            {
                this.layoutControl1.hideContents();
                this.networkControl1.hideContents();
                this.lineArrayApplication1.showContents();
            }
        }
        /// <summary>
        /// Exports the project as RTF and then asks the shell to open the file with its associated
        /// program; if that fails, a message only confirms that the file was saved. The suggested
        /// name is the project file name without extension.
        /// </summary>
        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlgRTF = new SaveFileDialog();
            dlgRTF.OverwritePrompt = true;
            dlgRTF.DefaultExt = "rtf";
            dlgRTF.Filter = "RTF Files (*.rtf)|*.rtf|All Files (*.*)|*.*";
            dlgRTF.Title = "Save Print Version to RTF...";
            dlgRTF.FileName = System.IO.Path.GetFileNameWithoutExtension (this.project.Filename);
            DialogResult res = dlgRTF.ShowDialog(this);
            if (res == System.Windows.Forms.DialogResult.OK)
            {
                BW2RTFExporter.SaveProjectAsRTF(dlgRTF.FileName, this.project, this);
                try
                {
                    System.Diagnostics.Process.Start(dlgRTF.FileName);
                }
                catch
                {
                    MessageBox.Show(this, string.Format("RTF File {0} saved.", dlgRTF.FileName), "Finished", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Setting true shows a notice at once; the reset itself happens when saveLayoutToRegistry
        /// runs on closing, which deletes the Window.* values instead of writing them.
        /// </summary>
        public static bool ResetLayoutFlag
        {
            get
            {
                return resetLayoutFlag;
            }
            set
            {
                resetLayoutFlag = value;
                if (resetLayoutFlag)
                {
                    MessageBox.Show("Layout of ObveVan Beamware II will be reset to default values on next start of the program.", FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Rebuilds the presets submenu on each opening from the images in the Bitmaps folder.
        /// Files starting with "default." are inserted at the front, so with several such files the
        /// last one found ends up first. Everything after index 0 is removed first; the "No Bitmaps
        /// found" item at index 0 is kept and only shown when no image was found.
        /// </summary>
        private void layoutPresetsToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            string dirPath = Application.StartupPath + "\\Bitmaps";
            List<FileInfo> filesLayout = new List<FileInfo>();
            if (Directory.Exists(dirPath))
            {
                 DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
                 FileInfo[] presetFiles = dirInfo.GetFiles("*.*");
                 for (int i = 0; i < presetFiles.Length; i++)
                 {
                     string ext = presetFiles[i].Extension.ToLower();
                     if ((ext == ".jpg") || (ext == ".gif") || (ext == ".bmp") || (ext == ".jpeg") || (ext == ".png"))
                     {
                         if (presetFiles[i].Name.ToLower().StartsWith ("default."))
                         {
                             filesLayout.Insert(0, presetFiles[i]);
                         }
                         else
                         {
                             filesLayout.Add(presetFiles[i]);
                         }
                     }
                 }
            }
            this.noBitmapsFoundToolStripMenuItem.Visible = (filesLayout.Count == 0);
            while (this.layoutPresetsToolStripMenuItem.DropDownItems.Count > 1)
            {
                this.layoutPresetsToolStripMenuItem.DropDownItems.RemoveAt(1);
            }
            for (int i=0;i<filesLayout.Count;i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(filesLayout[i].Name);
                item.Tag = filesLayout[i];
                item.Click += new EventHandler(defaultBitmap_Click);
                this.layoutPresetsToolStripMenuItem.DropDownItems.Add(item);
            }
        }

        /// <summary>
        /// The clicked item's Tag holds the FileInfo set when the submenu was built.
        /// </summary>
        private void defaultBitmap_Click(object sender, EventArgs e)
        {
            this.SetLayoutBitmap (((FileInfo)((ToolStripMenuItem)sender).Tag).FullName);
        }

        /// <summary>
        /// The help file name is the executable's name with a .pdf extension and no folder, so it
        /// is looked up relative to the current working directory. Example: an executable named
        /// Tool.exe looks for Tool.pdf.
        /// </summary>
        private void helpToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            string filename = Path.GetFileNameWithoutExtension(Application.ExecutablePath) + ".pdf";
            this.indexToolStripMenuItem.Tag = filename;
            this.indexToolStripMenuItem.Enabled = System.IO.File.Exists(filename);
        }

        /// <summary>
        /// Opens the file through its shell association; any failure produces an error message.
        /// </summary>
        private void indexToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string file = this.indexToolStripMenuItem.Tag.ToString();
            try
            {
                System.Diagnostics.Process.Start(file);
            }
            catch
            {
                MessageBox.Show(this, "Error. Cannot open " + file + ", please install Acrobat Reader.", LineArrayApplication.MESSAGEBOXTITLE);
            }
        }

        /// <summary>
        /// Each chosen file is read in the project format into a temporary project, and its columns
        /// and arrays are appended to the current one. A column identifier or array ID already
        /// present throws, which ends the whole import with a message; items added before the
        /// duplicate stay in the project. Columns are added before arrays.
        /// </summary>
        private void importArraysFromToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Import Arrays/Columns from...";
            dlg.Filter = this.openFileDialogProject.Filter;
            dlg.DefaultExt = this.openFileDialogProject.DefaultExt;
            dlg.Multiselect = true;
            if (dlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                try
                {
                    for (int i = 0; i < dlg.FileNames.Length; i++)
                    {
                        FileStream file = new FileStream(dlg.FileNames[i], FileMode.Open, FileAccess.Read);
                        BinaryReader reader = new BinaryReader(file);
                        string data = reader.ReadString();
                        reader.Close();
                        file.Close();
                        SBProperties dataSBProperties = new SBProperties();
                        dataSBProperties.loadFromString(data);
                        RHProject proj = new RHProject();
                        proj.loadArraysAndColumns(dataSBProperties, "Project");
                        for (int p=0;p<proj.ColumnCount;p++)
                        {
                            if (this.project.getColumn(proj.getColumn(p).Identifier) != null)
                            {
                                throw new System.Exception("Duplicate Column-ID " + proj.getColumn(p).IdentifierStr + " found in file " + Path.GetFileName(dlg.FileNames[i]) + "!");
                            }
                            this.project.addColumn(proj.getColumn(p));
                        }
                        for (int p = 0; p < proj.ArrayCount; p++)
                        {
                            if (this.project.getArray(proj.getArray(p).ID) != null)
                            {
                                throw new System.Exception("Duplicate Array-ID found in file " + Path.GetFileName(dlg.FileNames[i]) + "!");
                            }
                            this.project.addArray(proj.getArray(p));
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.Cursor = System.Windows.Forms.Cursors.Default;
                    MessageBox.Show(this, "Error loading the BeamWare II Project.\nMessage: " + ex.Message, PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer-generated setup. Tab pages are added in the order layout, array properties,
        /// network, so SelectedIndex 0 is the layout tab that several handlers switch to. Many add
        /// items across the Project menu, the layout context menu and the New Array split button
        /// share addArray_Clicked, which tells them apart by sender.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBeamWare2));
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.imageListTabpages = new ImageList(this.components);
            this.openFileDialogBitmap = new OpenFileDialog();
            this.toolStripContainer1 = new ToolStripContainer();
            this.tabControl1 = new TabControl();
            this.tabPageLayout = new TabPage();
            this.panelLayout = new Panel();
            this.layoutControl1 = new BeamWare2.LayoutControl.LayoutControl();
            this.contextMenuStripLayoutControl = new ContextMenuStrip(this.components);
            this.toolStripMenuItemIconPosition = new ToolStripSeparator();
            this.toolStripMenuItemLC_edit = new ToolStripMenuItem();
            this.toolStripMenuItemLC_remove = new ToolStripMenuItem();
            this.toolStripMenuItem9 = new ToolStripSeparator();
            this.testToneToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.toolStripMenuItemLC_AddArray = new ToolStripMenuItem();
            this.toolStripMenuItemLC_AddIC8 = new ToolStripMenuItem();
            this.toolStripMenuItemLC_AddIC16 = new ToolStripMenuItem();
            this.toolStripMenuItemLC_AddIC24 = new ToolStripMenuItem();
            this.toolStripMenuItemLC_AddIC32 = new ToolStripMenuItem();
            this.toolStripSeparator5 = new ToolStripSeparator();
            this.toolStripMenuItemLC_AddIC168 = new ToolStripMenuItem();
            this.toolStripMenuItemLC_AddIC3216 = new ToolStripMenuItem();
            this.toolStripSeparator6 = new ToolStripSeparator();
            this.toolStripMenuItemLC_AddICLive8 = new ToolStripMenuItem();
            this.toolStripMenuItemLC_AddICLive16 = new ToolStripMenuItem();
            this.toolStripSeparator9 = new ToolStripSeparator();
            this.designByBW1ToolStripContextMenuItem = new ToolStripMenuItem();
            this.tabPageBeamWare1 = new TabPage();
            this.lineArrayApplication1 = new BeamWare1.LineArrayApplication();
            this.tabPageNetwork = new TabPage();
            this.panelNetwork = new Panel();
            this.networkControl1 = new BeamWare2.NetworkControl.NetworkControl();
            this.toolBarToolStrip = new ToolStrip();
            this.toolStripButtonNewProject = new ToolStripButton();
            this.toolStripButtonOpenProject = new ToolStripButton();
            this.toolStripButtonSaveProject = new ToolStripButton();
            this.separator11 = new ToolStripSeparator();
            this.toolStripButtonReadNetwork = new ToolStripButton();
            this.toolStripButtonWriteNetwork = new ToolStripButton();
            this.toolStripSeparator7 = new ToolStripSeparator();
            this.toolStripSplitButtonNewArray = new ToolStripSplitButton();
            this.iC8ToolStripMenuItem = new ToolStripMenuItem();
            this.iC16ToolStripMenuItem = new ToolStripMenuItem();
            this.iC24ToolStripMenuItem = new ToolStripMenuItem();
            this.iC32ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem11 = new ToolStripSeparator();
            this.iC168ToolStripMenuItem = new ToolStripMenuItem();
            this.iC3216ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.iCLive8ToolStripMenuItem = new ToolStripMenuItem();
            this.iCLive16ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem12 = new ToolStripSeparator();
            this.designByArrayPropertiesToolStripMenuItem = new ToolStripMenuItem();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton5 = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButton6 = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripLabel1 = new ToolStripLabel();
            this.menuStripMain = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.emptyProjectToolStripMenuItem = new ToolStripMenuItem();
            this.openProjectToolStripMenuItem = new ToolStripMenuItem();
            this.separator1 = new ToolStripSeparator();
            this.saveProjectToolStripMenuItem = new ToolStripMenuItem();
            this.saveProjectAsToolStripMenuItem = new ToolStripMenuItem();
            this.separator2 = new ToolStripSeparator();
            this.printToolStripMenuItem = new ToolStripMenuItem();
            this.separator3 = new ToolStripSeparator();
            this.optionsToolStripMenuItem = new ToolStripMenuItem();
            this.separator4 = new ToolStripSeparator();
            this.mruMenuItemToolStripMenuItem = new ToolStripMenuItem();
            this.separator9 = new ToolStripSeparator();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.projectToolStripMenuItem = new ToolStripMenuItem();
            this.importLayoutBitmapToolStripMenuItem = new ToolStripMenuItem();
            this.layoutPresetsToolStripMenuItem = new ToolStripMenuItem();
            this.noBitmapsFoundToolStripMenuItem = new ToolStripMenuItem();
            this.separator7 = new ToolStripSeparator();
            this.addArrayToolStripMenuItem = new ToolStripMenuItem();
            this.addIC8ToolStripMenuItem = new ToolStripMenuItem();
            this.addIC16ToolStripMenuItem = new ToolStripMenuItem();
            this.addIC24ToolStripMenuItem = new ToolStripMenuItem();
            this.addIC32ToolStripMenuItem = new ToolStripMenuItem();
            this.separator5 = new ToolStripSeparator();
            this.addIC168ToolStripMenuItem = new ToolStripMenuItem();
            this.addIC3216ToolStripMenuItem = new ToolStripMenuItem();
            this.separator6 = new ToolStripSeparator();
            this.addICLive8ToolStripMenuItem = new ToolStripMenuItem();
            this.addICLive16ToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator8 = new ToolStripSeparator();
            this.designByBW1ToolStripMenuItem = new ToolStripMenuItem();
            this.editArrayToolStripMenuItem = new ToolStripMenuItem();
            this.listOfAvailableArraysOpensBeamwaretabToolStripMenuItem = new ToolStripSeparator();
            this.removeArrayToolStripMenuItem = new ToolStripMenuItem();
            this.listOfAvailableArraysToolStripMenuItem = new ToolStripSeparator();
            this.networkToolStripMenuItem = new ToolStripMenuItem();
            this.readNetworkToolStripMenuItem = new ToolStripMenuItem();
            this.updateAllArraysToolStripMenuItem = new ToolStripMenuItem();
            this.prepareForCanvasToolStripMenuItem = new ToolStripMenuItem();
            this.viewToolStripMenuItem = new ToolStripMenuItem();
            this.helpToolStripMenuItem = new ToolStripMenuItem();
            this.indexToolStripMenuItem = new ToolStripMenuItem();
            this.separator8 = new ToolStripSeparator();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.saveFileDialogProject = new SaveFileDialog();
            this.openFileDialogProject = new OpenFileDialog();
            this.statusStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageLayout.SuspendLayout();
            this.panelLayout.SuspendLayout();
            this.contextMenuStripLayoutControl.SuspendLayout();
            this.tabPageBeamWare1.SuspendLayout();
            this.tabPageNetwork.SuspendLayout();
            this.panelNetwork.SuspendLayout();
            this.toolBarToolStrip.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.menuStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new Point(0, 620);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(902, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.ImageAlign = ContentAlignment.MiddleLeft;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new Size(887, 17);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // imageListTabpages
            // 
            this.imageListTabpages.ImageStream = ((ImageListStreamer)(resources.GetObject("imageListTabpages.ImageStream")));
            this.imageListTabpages.TransparentColor = Color.Transparent;
            this.imageListTabpages.Images.SetKeyName(0, "layout6.gif");
            this.imageListTabpages.Images.SetKeyName(1, "arrayproperties.gif");
            this.imageListTabpages.Images.SetKeyName(2, "network2.gif");
            // 
            // openFileDialogBitmap
            // 
            this.openFileDialogBitmap.Filter = "Image Files (*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG|All files (*.*)|*.*";
            this.openFileDialogBitmap.Title = "Import Layout Bitmap...";
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.ContentPanel.AutoScroll = true;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.tabControl1);
            this.toolStripContainer1.ContentPanel.Size = new Size(902, 544);
            this.toolStripContainer1.Dock = DockStyle.Fill;
            this.toolStripContainer1.Location = new Point(0, 24);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new Size(902, 596);
            this.toolStripContainer1.TabIndex = 4;
            this.toolStripContainer1.Text = "toolStripContainer1";
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolBarToolStrip);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageLayout);
            this.tabControl1.Controls.Add(this.tabPageBeamWare1);
            this.tabControl1.Controls.Add(this.tabPageNetwork);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.ImageList = this.imageListTabpages;
            this.tabControl1.ItemSize = new Size(200, 30);
            this.tabControl1.Location = new Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(902, 544);
            this.tabControl1.SizeMode = TabSizeMode.Fixed;
            this.tabControl1.TabIndex = 3;
            this.tabControl1.Selecting += new TabControlCancelEventHandler(this.tabControl1_Selecting);
            this.tabControl1.Selected += new TabControlEventHandler(this.tabControl1_Selected);
            this.tabControl1.Deselecting += new TabControlCancelEventHandler(this.tabControl1_Deselecting);
            this.tabControl1.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageLayout
            // 
            this.tabPageLayout.Controls.Add(this.panelLayout);
            this.tabPageLayout.ImageIndex = 0;
            this.tabPageLayout.Location = new Point(4, 34);
            this.tabPageLayout.Name = "tabPageLayout";
            this.tabPageLayout.Size = new Size(894, 506);
            this.tabPageLayout.TabIndex = 2;
            this.tabPageLayout.Text = "Layout";
            this.tabPageLayout.UseVisualStyleBackColor = true;
            // 
            // panelLayout
            // 
            this.panelLayout.Controls.Add(this.layoutControl1);
            this.panelLayout.Dock = DockStyle.Fill;
            this.panelLayout.Location = new Point(0, 0);
            this.panelLayout.Name = "panelLayout";
            this.panelLayout.Size = new Size(894, 506);
            this.panelLayout.TabIndex = 5;
            // 
            // layoutControl1
            // 
            this.layoutControl1.ContextMenuStripArrays = this.contextMenuStripLayoutControl;
            this.layoutControl1.Dock = DockStyle.Fill;
            this.layoutControl1.Location = new Point(0, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Project = null;
            this.layoutControl1.Size = new Size(894, 506);
            this.layoutControl1.TabIndex = 2;
            // 
            // contextMenuStripLayoutControl
            // 
            this.contextMenuStripLayoutControl.Items.AddRange(new ToolStripItem[] {
            this.toolStripMenuItemIconPosition,
            this.toolStripMenuItemLC_edit,
            this.toolStripMenuItemLC_remove,
            this.toolStripMenuItem9,
            this.testToneToolStripMenuItem,
            this.toolStripSeparator3,
            this.toolStripMenuItemLC_AddArray});
            this.contextMenuStripLayoutControl.Name = "contextMenuStripArray";
            this.contextMenuStripLayoutControl.Size = new Size(149, 110);
            this.contextMenuStripLayoutControl.Opening += new CancelEventHandler(this.contextMenuStripLayoutControl_Opening);
            // 
            // toolStripMenuItemIconPosition
            // 
            this.toolStripMenuItemIconPosition.Name = "toolStripMenuItemIconPosition";
            this.toolStripMenuItemIconPosition.Size = new Size(145, 6);
            this.toolStripMenuItemIconPosition.Visible = false;
            // 
            // toolStripMenuItemLC_edit
            // 
            this.toolStripMenuItemLC_edit.DoubleClickEnabled = true;
            this.toolStripMenuItemLC_edit.Name = "toolStripMenuItemLC_edit";
            this.toolStripMenuItemLC_edit.Size = new Size(148, 22);
            this.toolStripMenuItemLC_edit.Text = "&Edit Array";
            this.toolStripMenuItemLC_edit.Click += new EventHandler(this.toolStripMenuItemLC_edit_Click);
            // 
            // toolStripMenuItemLC_remove
            // 
            this.toolStripMenuItemLC_remove.Name = "toolStripMenuItemLC_remove";
            this.toolStripMenuItemLC_remove.Size = new Size(148, 22);
            this.toolStripMenuItemLC_remove.Text = "&Remove Array";
            this.toolStripMenuItemLC_remove.Click += new EventHandler(this.toolStripMenuItemLC_remove_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new Size(145, 6);
            // 
            // testToneToolStripMenuItem
            // 
            this.testToneToolStripMenuItem.Name = "testToneToolStripMenuItem";
            this.testToneToolStripMenuItem.Size = new Size(148, 22);
            this.testToneToolStripMenuItem.Text = "&Test Tone";
            this.testToneToolStripMenuItem.Click += new EventHandler(this.testToneToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(145, 6);
            // 
            // toolStripMenuItemLC_AddArray
            // 
            this.toolStripMenuItemLC_AddArray.DropDownItems.AddRange(new ToolStripItem[] {
            this.toolStripMenuItemLC_AddIC8,
            this.toolStripMenuItemLC_AddIC16,
            this.toolStripMenuItemLC_AddIC24,
            this.toolStripMenuItemLC_AddIC32,
            this.toolStripSeparator5,
            this.toolStripMenuItemLC_AddIC168,
            this.toolStripMenuItemLC_AddIC3216,
            this.toolStripSeparator6,
            this.toolStripMenuItemLC_AddICLive8,
            this.toolStripMenuItemLC_AddICLive16,
            this.toolStripSeparator9,
            this.designByBW1ToolStripContextMenuItem});
            this.toolStripMenuItemLC_AddArray.Name = "toolStripMenuItemLC_AddArray";
            this.toolStripMenuItemLC_AddArray.Size = new Size(148, 22);
            this.toolStripMenuItemLC_AddArray.Text = "&Add Array";
            // 
            // toolStripMenuItemLC_AddIC8
            // 
            this.toolStripMenuItemLC_AddIC8.Name = "toolStripMenuItemLC_AddIC8";
            this.toolStripMenuItemLC_AddIC8.Size = new Size(213, 22);
            this.toolStripMenuItemLC_AddIC8.Text = "IC&8";
            this.toolStripMenuItemLC_AddIC8.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStripMenuItemLC_AddIC16
            // 
            this.toolStripMenuItemLC_AddIC16.Name = "toolStripMenuItemLC_AddIC16";
            this.toolStripMenuItemLC_AddIC16.Size = new Size(213, 22);
            this.toolStripMenuItemLC_AddIC16.Text = "IC&16";
            this.toolStripMenuItemLC_AddIC16.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStripMenuItemLC_AddIC24
            // 
            this.toolStripMenuItemLC_AddIC24.Name = "toolStripMenuItemLC_AddIC24";
            this.toolStripMenuItemLC_AddIC24.Size = new Size(213, 22);
            this.toolStripMenuItemLC_AddIC24.Text = "IC&24";
            this.toolStripMenuItemLC_AddIC24.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStripMenuItemLC_AddIC32
            // 
            this.toolStripMenuItemLC_AddIC32.Name = "toolStripMenuItemLC_AddIC32";
            this.toolStripMenuItemLC_AddIC32.Size = new Size(213, 22);
            this.toolStripMenuItemLC_AddIC32.Text = "IC&32";
            this.toolStripMenuItemLC_AddIC32.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new Size(210, 6);
            this.toolStripSeparator5.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStripMenuItemLC_AddIC168
            // 
            this.toolStripMenuItemLC_AddIC168.Name = "toolStripMenuItemLC_AddIC168";
            this.toolStripMenuItemLC_AddIC168.Size = new Size(213, 22);
            this.toolStripMenuItemLC_AddIC168.Text = "IC1&6/8";
            this.toolStripMenuItemLC_AddIC168.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStripMenuItemLC_AddIC3216
            // 
            this.toolStripMenuItemLC_AddIC3216.Name = "toolStripMenuItemLC_AddIC3216";
            this.toolStripMenuItemLC_AddIC3216.Size = new Size(213, 22);
            this.toolStripMenuItemLC_AddIC3216.Text = "&IC32/16";
            this.toolStripMenuItemLC_AddIC3216.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new Size(210, 6);
            // 
            // toolStripMenuItemLC_AddICLive8
            // 
            this.toolStripMenuItemLC_AddICLive8.Name = "toolStripMenuItemLC_AddICLive8";
            this.toolStripMenuItemLC_AddICLive8.Size = new Size(213, 22);
            this.toolStripMenuItemLC_AddICLive8.Text = "ICLive";
            this.toolStripMenuItemLC_AddICLive8.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStripMenuItemLC_AddICLive16
            // 
            this.toolStripMenuItemLC_AddICLive16.Name = "toolStripMenuItemLC_AddICLive16";
            this.toolStripMenuItemLC_AddICLive16.Size = new Size(213, 22);
            this.toolStripMenuItemLC_AddICLive16.Text = "ICLive Dual";
            this.toolStripMenuItemLC_AddICLive16.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new Size(210, 6);
            // 
            // designByBW1ToolStripContextMenuItem
            // 
            this.designByBW1ToolStripContextMenuItem.Name = "designByBW1ToolStripContextMenuItem";
            this.designByBW1ToolStripContextMenuItem.Size = new Size(213, 22);
            this.designByBW1ToolStripContextMenuItem.Text = "&Design by Array Properties";
            this.designByBW1ToolStripContextMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // tabPageBeamWare1
            // 
            this.tabPageBeamWare1.Controls.Add(this.lineArrayApplication1);
            this.tabPageBeamWare1.ImageIndex = 1;
            this.tabPageBeamWare1.Location = new Point(4, 34);
            this.tabPageBeamWare1.Name = "tabPageBeamWare1";
            this.tabPageBeamWare1.Padding = new Padding(3);
            this.tabPageBeamWare1.Size = new Size(894, 506);
            this.tabPageBeamWare1.TabIndex = 0;
            this.tabPageBeamWare1.Text = "Array Properties";
            this.tabPageBeamWare1.UseVisualStyleBackColor = true;
            // 
            // lineArrayApplication1
            // 
            this.lineArrayApplication1.Dock = DockStyle.Fill;
            this.lineArrayApplication1.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.lineArrayApplication1.IsFixedArrayType = true;
            this.lineArrayApplication1.Location = new Point(3, 3);
            this.lineArrayApplication1.MinimumSize = new Size(600, 400);
            this.lineArrayApplication1.Name = "lineArrayApplication1";
            this.lineArrayApplication1.ProjectFileName = "New RH-BeamWare Project.rhb";
            this.lineArrayApplication1.Size = new Size(888, 500);
            this.lineArrayApplication1.TabIndex = 0;
            // 
            // tabPageNetwork
            // 
            this.tabPageNetwork.Controls.Add(this.panelNetwork);
            this.tabPageNetwork.ImageKey = "network2.gif";
            this.tabPageNetwork.Location = new Point(4, 34);
            this.tabPageNetwork.Name = "tabPageNetwork";
            this.tabPageNetwork.Size = new Size(894, 506);
            this.tabPageNetwork.TabIndex = 3;
            this.tabPageNetwork.Text = "Network";
            this.tabPageNetwork.UseVisualStyleBackColor = true;
            // 
            // panelNetwork
            // 
            this.panelNetwork.Controls.Add(this.networkControl1);
            this.panelNetwork.Dock = DockStyle.Fill;
            this.panelNetwork.Location = new Point(0, 0);
            this.panelNetwork.Name = "panelNetwork";
            this.panelNetwork.Size = new Size(894, 506);
            this.panelNetwork.TabIndex = 1;
            // 
            // networkControl1
            // 
            this.networkControl1.Dock = DockStyle.Fill;
            this.networkControl1.Location = new Point(0, 0);
            this.networkControl1.Name = "networkControl1";
            this.networkControl1.Project = null;
            this.networkControl1.Size = new Size(894, 506);
            this.networkControl1.TabIndex = 0;
            // 
            // toolBarToolStrip
            // 
            this.toolBarToolStrip.Dock = DockStyle.None;
            this.toolBarToolStrip.Font = new Font("Tahoma", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.toolBarToolStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripButtonNewProject,
            this.toolStripButtonOpenProject,
            this.toolStripButtonSaveProject,
            this.separator11,
            this.toolStripButtonReadNetwork,
            this.toolStripButtonWriteNetwork,
            this.toolStripSeparator7,
            this.toolStripSplitButtonNewArray});
            this.toolBarToolStrip.Location = new Point(3, 0);
            this.toolBarToolStrip.Name = "toolBarToolStrip";
            this.toolBarToolStrip.Size = new Size(534, 52);
            this.toolBarToolStrip.TabIndex = 5;
            this.toolBarToolStrip.Text = "toolStrip2";
            // 
            // toolStripButtonNewProject
            // 
            this.toolStripButtonNewProject.AutoSize = false;
            this.toolStripButtonNewProject.Image = BeamWare2.Properties.Resources.new_project;
            this.toolStripButtonNewProject.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonNewProject.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonNewProject.Name = "toolStripButtonNewProject";
            this.toolStripButtonNewProject.Size = new Size(80, 49);
            this.toolStripButtonNewProject.Text = "New Project";
            this.toolStripButtonNewProject.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonNewProject.Click += new EventHandler(this.emptyProjectToolStripMenuItem_Click);
            // 
            // toolStripButtonOpenProject
            // 
            this.toolStripButtonOpenProject.AutoSize = false;
            this.toolStripButtonOpenProject.Image = BeamWare2.Properties.Resources.open_project;
            this.toolStripButtonOpenProject.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonOpenProject.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonOpenProject.Name = "toolStripButtonOpenProject";
            this.toolStripButtonOpenProject.Size = new Size(80, 49);
            this.toolStripButtonOpenProject.Text = "Open Project";
            this.toolStripButtonOpenProject.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonOpenProject.Click += new EventHandler(this.openProjectToolStripMenuItem_Click);
            // 
            // toolStripButtonSaveProject
            // 
            this.toolStripButtonSaveProject.AutoSize = false;
            this.toolStripButtonSaveProject.Image = BeamWare2.Properties.Resources.save_project;
            this.toolStripButtonSaveProject.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonSaveProject.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonSaveProject.Name = "toolStripButtonSaveProject";
            this.toolStripButtonSaveProject.Size = new Size(80, 49);
            this.toolStripButtonSaveProject.Text = "Save Project";
            this.toolStripButtonSaveProject.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonSaveProject.Click += new EventHandler(this.saveProjectToolStripMenuItem_Click);
            // 
            // separator11
            // 
            this.separator11.Name = "separator11";
            this.separator11.Size = new Size(6, 52);
            // 
            // toolStripButtonReadNetwork
            // 
            this.toolStripButtonReadNetwork.AutoSize = false;
            this.toolStripButtonReadNetwork.Image = BeamWare2.Properties.Resources.scannetwork2;
            this.toolStripButtonReadNetwork.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonReadNetwork.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonReadNetwork.Name = "toolStripButtonReadNetwork";
            this.toolStripButtonReadNetwork.Size = new Size(90, 49);
            this.toolStripButtonReadNetwork.Text = "Scan Network";
            this.toolStripButtonReadNetwork.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonReadNetwork.Click += new EventHandler(this.readNetworkToolStripMenuItem_Click);
            // 
            // toolStripButtonWriteNetwork
            // 
            this.toolStripButtonWriteNetwork.AutoSize = false;
            this.toolStripButtonWriteNetwork.Image = BeamWare2.Properties.Resources.writenetwork4;
            this.toolStripButtonWriteNetwork.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripButtonWriteNetwork.ImageTransparentColor = Color.Magenta;
            this.toolStripButtonWriteNetwork.Name = "toolStripButtonWriteNetwork";
            this.toolStripButtonWriteNetwork.Size = new Size(90, 49);
            this.toolStripButtonWriteNetwork.Text = "Write To Network";
            this.toolStripButtonWriteNetwork.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripButtonWriteNetwork.Click += new EventHandler(this.toolStripButtonWriteNetwork_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new Size(6, 52);
            // 
            // toolStripSplitButtonNewArray
            // 
            this.toolStripSplitButtonNewArray.AutoSize = false;
            this.toolStripSplitButtonNewArray.DropDownItems.AddRange(new ToolStripItem[] {
            this.iC8ToolStripMenuItem,
            this.iC16ToolStripMenuItem,
            this.iC24ToolStripMenuItem,
            this.iC32ToolStripMenuItem,
            this.toolStripMenuItem11,
            this.iC168ToolStripMenuItem,
            this.iC3216ToolStripMenuItem,
            this.toolStripSeparator4,
            this.iCLive8ToolStripMenuItem,
            this.iCLive16ToolStripMenuItem,
            this.toolStripMenuItem12,
            this.designByArrayPropertiesToolStripMenuItem});
            this.toolStripSplitButtonNewArray.Image = BeamWare2.Properties.Resources.newarray;
            this.toolStripSplitButtonNewArray.ImageScaling = ToolStripItemImageScaling.None;
            this.toolStripSplitButtonNewArray.ImageTransparentColor = Color.Magenta;
            this.toolStripSplitButtonNewArray.Name = "toolStripSplitButtonNewArray";
            this.toolStripSplitButtonNewArray.Size = new Size(90, 49);
            this.toolStripSplitButtonNewArray.Text = "New Array";
            this.toolStripSplitButtonNewArray.TextImageRelation = TextImageRelation.ImageAboveText;
            this.toolStripSplitButtonNewArray.ButtonClick += new EventHandler(this.addArray_Clicked);
            // 
            // iC8ToolStripMenuItem
            // 
            this.iC8ToolStripMenuItem.Name = "iC8ToolStripMenuItem";
            this.iC8ToolStripMenuItem.Size = new Size(203, 22);
            this.iC8ToolStripMenuItem.Text = "IC&8";
            this.iC8ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // iC16ToolStripMenuItem
            // 
            this.iC16ToolStripMenuItem.Name = "iC16ToolStripMenuItem";
            this.iC16ToolStripMenuItem.Size = new Size(203, 22);
            this.iC16ToolStripMenuItem.Text = "IC&16";
            this.iC16ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // iC24ToolStripMenuItem
            // 
            this.iC24ToolStripMenuItem.Name = "iC24ToolStripMenuItem";
            this.iC24ToolStripMenuItem.Size = new Size(203, 22);
            this.iC24ToolStripMenuItem.Text = "IC&24";
            this.iC24ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // iC32ToolStripMenuItem
            // 
            this.iC32ToolStripMenuItem.Name = "iC32ToolStripMenuItem";
            this.iC32ToolStripMenuItem.Size = new Size(203, 22);
            this.iC32ToolStripMenuItem.Text = "IC&32";
            this.iC32ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new Size(200, 6);
            // 
            // iC168ToolStripMenuItem
            // 
            this.iC168ToolStripMenuItem.Name = "iC168ToolStripMenuItem";
            this.iC168ToolStripMenuItem.Size = new Size(203, 22);
            this.iC168ToolStripMenuItem.Text = "IC1&6/8";
            this.iC168ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // iC3216ToolStripMenuItem
            // 
            this.iC3216ToolStripMenuItem.Name = "iC3216ToolStripMenuItem";
            this.iC3216ToolStripMenuItem.Size = new Size(203, 22);
            this.iC3216ToolStripMenuItem.Text = "&IC32/16";
            this.iC3216ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(200, 6);
            // 
            // iCLive8ToolStripMenuItem
            // 
            this.iCLive8ToolStripMenuItem.Name = "iCLive8ToolStripMenuItem";
            this.iCLive8ToolStripMenuItem.Size = new Size(203, 22);
            this.iCLive8ToolStripMenuItem.Text = "IC&Live";
            this.iCLive8ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // iCLive16ToolStripMenuItem
            // 
            this.iCLive16ToolStripMenuItem.Name = "iCLive16ToolStripMenuItem";
            this.iCLive16ToolStripMenuItem.Size = new Size(203, 22);
            this.iCLive16ToolStripMenuItem.Text = "ICLi&ve Dual";
            this.iCLive16ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new Size(200, 6);
            // 
            // designByArrayPropertiesToolStripMenuItem
            // 
            this.designByArrayPropertiesToolStripMenuItem.Name = "designByArrayPropertiesToolStripMenuItem";
            this.designByArrayPropertiesToolStripMenuItem.Size = new Size(203, 22);
            this.designByArrayPropertiesToolStripMenuItem.Text = "&Design by Array Properties";
            this.designByArrayPropertiesToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = DockStyle.None;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripButton5,
            this.toolStripSeparator1,
            this.toolStripButton6,
            this.toolStripSeparator2,
            this.toolStripLabel1});
            this.toolStrip1.Location = new Point(6, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(159, 25);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Visible = false;
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton5.Image = ((Image)(resources.GetObject("toolStripButton5.Image")));
            this.toolStripButton5.ImageTransparentColor = Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new Size(23, 22);
            this.toolStripButton5.Text = "toolStripButton5";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton6.Image = ((Image)(resources.GetObject("toolStripButton6.Image")));
            this.toolStripButton6.ImageTransparentColor = Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new Size(23, 22);
            this.toolStripButton6.Text = "toolStripButton6";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new Size(89, 22);
            this.toolStripLabel1.Text = "Icon-Toolbar(?)";
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.projectToolStripMenuItem,
            this.networkToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStripMain.Location = new Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.Size = new Size(902, 24);
            this.menuStripMain.TabIndex = 1;
            this.menuStripMain.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.emptyProjectToolStripMenuItem,
            this.openProjectToolStripMenuItem,
            this.separator1,
            this.saveProjectToolStripMenuItem,
            this.saveProjectAsToolStripMenuItem,
            this.separator2,
            this.printToolStripMenuItem,
            this.separator3,
            this.optionsToolStripMenuItem,
            this.separator4,
            this.mruMenuItemToolStripMenuItem,
            this.separator9,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // emptyProjectToolStripMenuItem
            // 
            this.emptyProjectToolStripMenuItem.Image = BeamWare2.Properties.Resources.new_project;
            this.emptyProjectToolStripMenuItem.Name = "emptyProjectToolStripMenuItem";
            this.emptyProjectToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.N;
            this.emptyProjectToolStripMenuItem.Size = new Size(228, 22);
            this.emptyProjectToolStripMenuItem.Text = "&New Project";
            this.emptyProjectToolStripMenuItem.Click += new EventHandler(this.emptyProjectToolStripMenuItem_Click);
            // 
            // openProjectToolStripMenuItem
            // 
            this.openProjectToolStripMenuItem.Image = BeamWare2.Properties.Resources.open_project;
            this.openProjectToolStripMenuItem.Name = "openProjectToolStripMenuItem";
            this.openProjectToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.O;
            this.openProjectToolStripMenuItem.Size = new Size(228, 22);
            this.openProjectToolStripMenuItem.Text = "&Open Project ...";
            this.openProjectToolStripMenuItem.Click += new EventHandler(this.openProjectToolStripMenuItem_Click);
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            this.separator1.Size = new Size(225, 6);
            // 
            // saveProjectToolStripMenuItem
            // 
            this.saveProjectToolStripMenuItem.Image = BeamWare2.Properties.Resources.save_project;
            this.saveProjectToolStripMenuItem.Name = "saveProjectToolStripMenuItem";
            this.saveProjectToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.S;
            this.saveProjectToolStripMenuItem.Size = new Size(228, 22);
            this.saveProjectToolStripMenuItem.Text = "&Save Project";
            this.saveProjectToolStripMenuItem.Click += new EventHandler(this.saveProjectToolStripMenuItem_Click);
            // 
            // saveProjectAsToolStripMenuItem
            // 
            this.saveProjectAsToolStripMenuItem.Name = "saveProjectAsToolStripMenuItem";
            this.saveProjectAsToolStripMenuItem.Size = new Size(228, 22);
            this.saveProjectAsToolStripMenuItem.Text = "Save Project &As ...";
            this.saveProjectAsToolStripMenuItem.Click += new EventHandler(this.saveProjectAsToolStripMenuItem_Click);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            this.separator2.Size = new Size(225, 6);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.ShortcutKeys = Keys.Control | Keys.P;
            this.printToolStripMenuItem.Size = new Size(228, 22);
            this.printToolStripMenuItem.Text = "Create &Print Version...";
            this.printToolStripMenuItem.Click += new EventHandler(this.printToolStripMenuItem_Click);
            // 
            // separator3
            // 
            this.separator3.Name = "separator3";
            this.separator3.Size = new Size(225, 6);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.ShortcutKeys = Keys.F9;
            this.optionsToolStripMenuItem.Size = new Size(228, 22);
            this.optionsToolStripMenuItem.Text = "&Options ...";
            this.optionsToolStripMenuItem.Click += new EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // separator4
            // 
            this.separator4.Name = "separator4";
            this.separator4.Size = new Size(225, 6);
            // 
            // mruMenuItemToolStripMenuItem
            // 
            this.mruMenuItemToolStripMenuItem.Name = "mruMenuItemToolStripMenuItem";
            this.mruMenuItemToolStripMenuItem.Size = new Size(228, 22);
            this.mruMenuItemToolStripMenuItem.Text = "Recent Projects";
            // 
            // separator9
            // 
            this.separator9.Name = "separator9";
            this.separator9.Size = new Size(225, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = Keys.Alt | Keys.F4;
            this.exitToolStripMenuItem.Size = new Size(228, 22);
            this.exitToolStripMenuItem.Text = "&Exit";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // projectToolStripMenuItem
            // 
            this.projectToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.importLayoutBitmapToolStripMenuItem,
            this.layoutPresetsToolStripMenuItem,
            this.separator7,
            this.addArrayToolStripMenuItem,
            this.editArrayToolStripMenuItem,
            this.removeArrayToolStripMenuItem});
            this.projectToolStripMenuItem.Name = "projectToolStripMenuItem";
            this.projectToolStripMenuItem.Size = new Size(56, 20);
            this.projectToolStripMenuItem.Text = "&Project";
            this.projectToolStripMenuItem.DropDownOpening += new EventHandler(this.projectToolStripMenuItem_DropDownOpening);
            // 
            // importLayoutBitmapToolStripMenuItem
            // 
            this.importLayoutBitmapToolStripMenuItem.Name = "importLayoutBitmapToolStripMenuItem";
            this.importLayoutBitmapToolStripMenuItem.Size = new Size(202, 22);
            this.importLayoutBitmapToolStripMenuItem.Text = "&Import Layout Bitmap ...";
            this.importLayoutBitmapToolStripMenuItem.Click += new EventHandler(this.importLayoutBitmapToolStripMenuItem_Click);
            // 
            // layoutPresetsToolStripMenuItem
            // 
            this.layoutPresetsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.noBitmapsFoundToolStripMenuItem});
            this.layoutPresetsToolStripMenuItem.Name = "layoutPresetsToolStripMenuItem";
            this.layoutPresetsToolStripMenuItem.Size = new Size(202, 22);
            this.layoutPresetsToolStripMenuItem.Text = "&Layout Presets";
            this.layoutPresetsToolStripMenuItem.DropDownOpening += new EventHandler(this.layoutPresetsToolStripMenuItem_DropDownOpening);
            // 
            // noBitmapsFoundToolStripMenuItem
            // 
            this.noBitmapsFoundToolStripMenuItem.Enabled = false;
            this.noBitmapsFoundToolStripMenuItem.Name = "noBitmapsFoundToolStripMenuItem";
            this.noBitmapsFoundToolStripMenuItem.Size = new Size(171, 22);
            this.noBitmapsFoundToolStripMenuItem.Text = "No Bitmaps found";
            // 
            // separator7
            // 
            this.separator7.Name = "separator7";
            this.separator7.Size = new Size(199, 6);
            // 
            // addArrayToolStripMenuItem
            // 
            this.addArrayToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.addIC8ToolStripMenuItem,
            this.addIC16ToolStripMenuItem,
            this.addIC24ToolStripMenuItem,
            this.addIC32ToolStripMenuItem,
            this.separator5,
            this.addIC168ToolStripMenuItem,
            this.addIC3216ToolStripMenuItem,
            this.separator6,
            this.addICLive8ToolStripMenuItem,
            this.addICLive16ToolStripMenuItem,
            this.toolStripSeparator8,
            this.designByBW1ToolStripMenuItem});
            this.addArrayToolStripMenuItem.Image = BeamWare2.Properties.Resources.newarray;
            this.addArrayToolStripMenuItem.Name = "addArrayToolStripMenuItem";
            this.addArrayToolStripMenuItem.Size = new Size(202, 22);
            this.addArrayToolStripMenuItem.Text = "&Add Array";
            // 
            // addIC8ToolStripMenuItem
            // 
            this.addIC8ToolStripMenuItem.Name = "addIC8ToolStripMenuItem";
            this.addIC8ToolStripMenuItem.Size = new Size(213, 22);
            this.addIC8ToolStripMenuItem.Text = "IC&8";
            this.addIC8ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // addIC16ToolStripMenuItem
            // 
            this.addIC16ToolStripMenuItem.Name = "addIC16ToolStripMenuItem";
            this.addIC16ToolStripMenuItem.Size = new Size(213, 22);
            this.addIC16ToolStripMenuItem.Text = "IC&16";
            this.addIC16ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // addIC24ToolStripMenuItem
            // 
            this.addIC24ToolStripMenuItem.Name = "addIC24ToolStripMenuItem";
            this.addIC24ToolStripMenuItem.Size = new Size(213, 22);
            this.addIC24ToolStripMenuItem.Text = "IC&24";
            this.addIC24ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // addIC32ToolStripMenuItem
            // 
            this.addIC32ToolStripMenuItem.Name = "addIC32ToolStripMenuItem";
            this.addIC32ToolStripMenuItem.Size = new Size(213, 22);
            this.addIC32ToolStripMenuItem.Text = "IC&32";
            this.addIC32ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // separator5
            // 
            this.separator5.Name = "separator5";
            this.separator5.Size = new Size(210, 6);
            // 
            // addIC168ToolStripMenuItem
            // 
            this.addIC168ToolStripMenuItem.Name = "addIC168ToolStripMenuItem";
            this.addIC168ToolStripMenuItem.Size = new Size(213, 22);
            this.addIC168ToolStripMenuItem.Text = "IC1&6/8";
            this.addIC168ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // addIC3216ToolStripMenuItem
            // 
            this.addIC3216ToolStripMenuItem.Name = "addIC3216ToolStripMenuItem";
            this.addIC3216ToolStripMenuItem.Size = new Size(213, 22);
            this.addIC3216ToolStripMenuItem.Text = "&IC32/16";
            this.addIC3216ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // separator6
            // 
            this.separator6.Name = "separator6";
            this.separator6.Size = new Size(210, 6);
            // 
            // addICLive8ToolStripMenuItem
            // 
            this.addICLive8ToolStripMenuItem.Name = "addICLive8ToolStripMenuItem";
            this.addICLive8ToolStripMenuItem.Size = new Size(213, 22);
            this.addICLive8ToolStripMenuItem.Text = "IC&Live";
            this.addICLive8ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // addICLive16ToolStripMenuItem
            // 
            this.addICLive16ToolStripMenuItem.Name = "addICLive16ToolStripMenuItem";
            this.addICLive16ToolStripMenuItem.Size = new Size(213, 22);
            this.addICLive16ToolStripMenuItem.Text = "ICLi&ve Dual";
            this.addICLive16ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new Size(210, 6);
            // 
            // designByBW1ToolStripMenuItem
            // 
            this.designByBW1ToolStripMenuItem.Name = "designByBW1ToolStripMenuItem";
            this.designByBW1ToolStripMenuItem.Size = new Size(213, 22);
            this.designByBW1ToolStripMenuItem.Text = "&Design by Array Properties";
            this.designByBW1ToolStripMenuItem.Click += new EventHandler(this.addArray_Clicked);
            // 
            // editArrayToolStripMenuItem
            // 
            this.editArrayToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.listOfAvailableArraysOpensBeamwaretabToolStripMenuItem});
            this.editArrayToolStripMenuItem.Name = "editArrayToolStripMenuItem";
            this.editArrayToolStripMenuItem.Size = new Size(202, 22);
            this.editArrayToolStripMenuItem.Text = "&Edit Array";
            // 
            // listOfAvailableArraysOpensBeamwaretabToolStripMenuItem
            // 
            this.listOfAvailableArraysOpensBeamwaretabToolStripMenuItem.Name = "listOfAvailableArraysOpensBeamwaretabToolStripMenuItem";
            this.listOfAvailableArraysOpensBeamwaretabToolStripMenuItem.Size = new Size(57, 6);
            this.listOfAvailableArraysOpensBeamwaretabToolStripMenuItem.Visible = false;
            // 
            // removeArrayToolStripMenuItem
            // 
            this.removeArrayToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.listOfAvailableArraysToolStripMenuItem});
            this.removeArrayToolStripMenuItem.Name = "removeArrayToolStripMenuItem";
            this.removeArrayToolStripMenuItem.Size = new Size(202, 22);
            this.removeArrayToolStripMenuItem.Text = "&Remove Array";
            // 
            // listOfAvailableArraysToolStripMenuItem
            // 
            this.listOfAvailableArraysToolStripMenuItem.Name = "listOfAvailableArraysToolStripMenuItem";
            this.listOfAvailableArraysToolStripMenuItem.Size = new Size(57, 6);
            this.listOfAvailableArraysToolStripMenuItem.Visible = false;
            // 
            // networkToolStripMenuItem
            // 
            this.networkToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.readNetworkToolStripMenuItem,
            this.updateAllArraysToolStripMenuItem,
            this.prepareForCanvasToolStripMenuItem});
            this.networkToolStripMenuItem.Name = "networkToolStripMenuItem";
            this.networkToolStripMenuItem.Size = new Size(64, 20);
            this.networkToolStripMenuItem.Text = "&Network";
            // 
            // readNetworkToolStripMenuItem
            // 
            this.readNetworkToolStripMenuItem.Image = BeamWare2.Properties.Resources.scannetwork2;
            this.readNetworkToolStripMenuItem.Name = "readNetworkToolStripMenuItem";
            this.readNetworkToolStripMenuItem.ShortcutKeys = Keys.F5;
            this.readNetworkToolStripMenuItem.Size = new Size(175, 22);
            this.readNetworkToolStripMenuItem.Text = "&Scan Network";
            this.readNetworkToolStripMenuItem.Click += new EventHandler(this.readNetworkToolStripMenuItem_Click);
            // 
            // updateAllArraysToolStripMenuItem
            // 
            this.updateAllArraysToolStripMenuItem.Image = BeamWare2.Properties.Resources.writenetwork4;
            this.updateAllArraysToolStripMenuItem.Name = "updateAllArraysToolStripMenuItem";
            this.updateAllArraysToolStripMenuItem.Size = new Size(175, 22);
            this.updateAllArraysToolStripMenuItem.Text = "&Write To Network";
            this.updateAllArraysToolStripMenuItem.Click += new EventHandler(this.toolStripButtonWriteNetwork_Click);
            // 
            // prepareForCanvasToolStripMenuItem
            // 
            this.prepareForCanvasToolStripMenuItem.Name = "prepareForCanvasToolStripMenuItem";
            this.prepareForCanvasToolStripMenuItem.Size = new Size(175, 22);
            this.prepareForCanvasToolStripMenuItem.Text = "Prepare For Canvas";
            this.prepareForCanvasToolStripMenuItem.Click += new EventHandler(this.prepareForCanvasToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new Size(44, 20);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.indexToolStripMenuItem,
            this.separator8,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new Size(44, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            this.helpToolStripMenuItem.DropDownOpening += new EventHandler(this.helpToolStripMenuItem_DropDownOpening);
            // 
            // indexToolStripMenuItem
            // 
            this.indexToolStripMenuItem.Enabled = false;
            this.indexToolStripMenuItem.Name = "indexToolStripMenuItem";
            this.indexToolStripMenuItem.ShortcutKeys = Keys.F1;
            this.indexToolStripMenuItem.Size = new Size(197, 22);
            this.indexToolStripMenuItem.Text = "&RH BeamWare Help";
            this.indexToolStripMenuItem.Click += new EventHandler(this.indexToolStripMenuItem_Click);
            // 
            // separator8
            // 
            this.separator8.Name = "separator8";
            this.separator8.Size = new Size(194, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new Size(197, 22);
            this.aboutToolStripMenuItem.Text = "&About";
            this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // saveFileDialogProject
            // 
            this.saveFileDialogProject.DefaultExt = "bw2";
            this.saveFileDialogProject.Filter = "BeamWare II Projects (*.bw2)|*.bw2|All files (*.*)|*.*";
            this.saveFileDialogProject.Title = "Save Project As...";
            // 
            // openFileDialogProject
            // 
            this.openFileDialogProject.DefaultExt = "bw2";
            this.openFileDialogProject.Filter = "BeamWare II Projects (*.bw2)|*.bw2|All files (*.*)|*.*";
            this.openFileDialogProject.Title = "Open BeamWare II Project...";
            // 
            // FormBeamWare2
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(902, 642);
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStripMain);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "FormBeamWare2";
            this.Text = "ObveVan BeamWare II";
            this.Shown += new EventHandler(this.FormBeamWare2_Shown);
            this.FormClosing += new FormClosingEventHandler(this.FormBeamWare2_FormClosing);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageLayout.ResumeLayout(false);
            this.panelLayout.ResumeLayout(false);
            this.contextMenuStripLayoutControl.ResumeLayout(false);
            this.tabPageBeamWare1.ResumeLayout(false);
            this.tabPageNetwork.ResumeLayout(false);
            this.panelNetwork.ResumeLayout(false);
            this.toolBarToolStrip.ResumeLayout(false);
            this.toolBarToolStrip.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Designer-owned controls; the handlers above depend on the item order inside each menu,
        /// as noted below.
        /// </summary>
        private MenuStrip menuStripMain;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem projectToolStripMenuItem;
        private ToolStripMenuItem addArrayToolStripMenuItem;
        private ToolStripMenuItem openProjectToolStripMenuItem;
        private ToolStripMenuItem saveProjectToolStripMenuItem;
        private ToolStripMenuItem saveProjectAsToolStripMenuItem;
        private ToolStripSeparator separator2;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripSeparator separator4;
        private ToolStripMenuItem importLayoutBitmapToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem networkToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripMenuItem indexToolStripMenuItem;
        private ToolStripSeparator separator8;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem addIC8ToolStripMenuItem;
        private ToolStripMenuItem addIC16ToolStripMenuItem;
        private ToolStripMenuItem addIC24ToolStripMenuItem;
        private ToolStripMenuItem addIC32ToolStripMenuItem;
        private ToolStripSeparator separator5;
        private ToolStripMenuItem addIC168ToolStripMenuItem;
        private ToolStripMenuItem addIC3216ToolStripMenuItem;
        private ToolStripSeparator separator6;
        private ToolStripMenuItem designByBW1ToolStripMenuItem;
        private ToolStripMenuItem readNetworkToolStripMenuItem;
        private ToolStripContainer toolStripContainer1;
        private ToolStrip toolStrip1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButton5;
        private ToolStripButton toolStripButton6;
        private ToolStripSeparator toolStripSeparator2;
        private TabControl tabControl1;
        private TabPage tabPageLayout;
        private Panel panelLayout;
        private BeamWare2.LayoutControl.LayoutControl layoutControl1;
        private TabPage tabPageBeamWare1;
        private TabPage tabPageNetwork;
        private ImageList imageListTabpages;
        private ToolStripLabel toolStripLabel1;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripSeparator separator3;
        private ToolStripMenuItem updateAllArraysToolStripMenuItem;
        private ToolStripMenuItem layoutPresetsToolStripMenuItem;
        private ToolStripSeparator separator7;
        private ToolStripMenuItem removeArrayToolStripMenuItem;
        private ToolStripMenuItem editArrayToolStripMenuItem;
        private BeamWare2.NetworkControl.NetworkControl networkControl1;
        private OpenFileDialog openFileDialogBitmap;
        /// <summary>
        /// Hidden separators kept at index 0 of the Remove Array and Edit Array submenus;
        /// projectToolStripMenuItem_DropDownOpening deletes every item after index 0, and enables
        /// each submenu only while it holds more than this one item.
        /// </summary>
        private ToolStripSeparator listOfAvailableArraysToolStripMenuItem;
        private BeamWare1.LineArrayApplication lineArrayApplication1;
        private ToolStripSeparator listOfAvailableArraysOpensBeamwaretabToolStripMenuItem;
        private SaveFileDialog saveFileDialogProject;
        private OpenFileDialog openFileDialogProject;
        /// <summary>
        /// Its first item's Tag can hold a drop position that addArray_Clicked consumes and clears.
        /// </summary>
        private ContextMenuStrip contextMenuStripLayoutControl;
        private ToolStripMenuItem toolStripMenuItemLC_edit;
        private ToolStripMenuItem toolStripMenuItemLC_remove;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem toolStripMenuItemLC_AddArray;
        private ToolStripMenuItem toolStripMenuItemLC_AddIC8;
        private ToolStripMenuItem toolStripMenuItemLC_AddIC16;
        private ToolStripMenuItem toolStripMenuItemLC_AddIC24;
        private ToolStripMenuItem toolStripMenuItemLC_AddIC32;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem toolStripMenuItemLC_AddIC168;
        private ToolStripMenuItem toolStripMenuItemLC_AddIC3216;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem designByBW1ToolStripContextMenuItem;
        private ToolStripSeparator toolStripMenuItemIconPosition;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem testToneToolStripMenuItem;
        private ToolStripMenuItem emptyProjectToolStripMenuItem;
        private ToolStripSeparator separator1;
        private ToolStrip toolBarToolStrip;
        private ToolStripButton toolStripButtonReadNetwork;
        private ToolStripButton toolStripButtonWriteNetwork;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripSplitButton toolStripSplitButtonNewArray;
        private ToolStripMenuItem iC8ToolStripMenuItem;
        private ToolStripMenuItem iC16ToolStripMenuItem;
        private ToolStripMenuItem iC24ToolStripMenuItem;
        private ToolStripMenuItem iC32ToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem iC168ToolStripMenuItem;
        private ToolStripMenuItem iC3216ToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem designByArrayPropertiesToolStripMenuItem;
        private ToolStripSeparator separator9;
        private ToolStripMenuItem mruMenuItemToolStripMenuItem;
        private ToolStripMenuItem prepareForCanvasToolStripMenuItem;
        private ToolStripButton toolStripButtonNewProject;
        private ToolStripButton toolStripButtonOpenProject;
        private ToolStripButton toolStripButtonSaveProject;
        private ToolStripSeparator separator11;
        /// <summary>
        /// Index 0 of the Layout Presets submenu; the rebuild keeps it and shows it only when no
        /// preset image was found.
        /// </summary>
        private ToolStripMenuItem noBitmapsFoundToolStripMenuItem;
        private Panel panelNetwork;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem iCLive8ToolStripMenuItem;
        private ToolStripMenuItem iCLive16ToolStripMenuItem;
        private ToolStripMenuItem addICLive8ToolStripMenuItem;
        private ToolStripMenuItem addICLive16ToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem toolStripMenuItemLC_AddICLive8;
        private ToolStripMenuItem toolStripMenuItemLC_AddICLive16;
        private ToolStripSeparator toolStripSeparator9;
    }
}

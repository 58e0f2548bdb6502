/*
 * Presents the program's options as a tabbed dialog whose public properties read and write the
 * controls directly, so a caller sets the properties, shows the dialog, and reads them back after
 * OK. Text fields are parsed on each read, and a fixed default is returned when parsing fails. The
 * Network tab holds one RHPortUserControl per port; the COMPorts setter rebuilds these controls
 * and records a snapshot that COMPortsChanged compares against. Pressing OK checks for duplicate
 * port names and keeps the dialog open if it finds any. IsMonitoringProgram chooses which tabs
 * remain.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using BeamWare1;
using BeamWare2.Communication;

namespace BeamWare2
{
	/// <summary>
	/// Summary description for FormOptions.
	/// </summary>
	public partial class FormOptions : Form
	{
        string lastCOM = "";

        /// <summary>
        /// Snapshot of the ports taken by the COMPorts setter. It stays null until that setter
        /// runs, and while it is null COMPortsChanged reports true.
        /// </summary>
        List<RHPorts> oldPorts = null;

		//
		// Constructors
		//
		public FormOptions()
		{
			InitializeComponent();
            // The designer checks Fixed Limits before it attaches this handler, so the handler
            // never ran for that starting state; this call sets the initial enabled state of the
            // limit boxes and combos.
            radioButtonScale_CheckedChanged(null,null);
            // Index 2 is "20" and index 1 is "5", the same values the Range and RoundUp getters
            // return when their text can't be parsed.
            comboBoxRange.SelectedIndex = 2;
            comboBoxRoundUp.SelectedIndex = 1;
        }
        public FormOptions(int selectedTab)
            : this()
        {
            // Runs after this(), so the tab control already exists. The index follows the current
            // page order: Settings 0, Appearance 1, Scales 2, Network 3, Monitoring 4.
            tabControl1.SelectedIndex = selectedTab;
        }
        public void SetActivePage(string page)
        {
            // Any page name other than these two leaves the current selection unchanged.
            switch (page)
            {
                case "Monitoring":
                    tabControl1.SelectedTab = tabPageMonitoring;
                    break;
                case "Network":
                    tabControl1.SelectedTab = tabPageNetwork;
                    break;
            }
        }

        //
        // Monitoring
        //
        public bool IsMonitoringProgram
        {
            get { return tabControl1.TabPages.Contains(tabPageMonitoring); }
            set
            {
                // Both branches only remove pages and never add any back. Setting true and then
                // false therefore leaves only the Network page.
                if (value)
                {
                    tabControl1.TabPages.Remove(tabPageAppearance);
                    tabControl1.TabPages.Remove(tabPageScales);
                    tabControl1.TabPages.Remove(tabPageSettings);
                }
                else
                {
                    tabControl1.TabPages.Remove(tabPageMonitoring);
                }
            }
        }
        public bool MonitoringKeepConnection
        {
            get { return checkBoxKeepConnection.Checked; }
            set { checkBoxKeepConnection.Checked = value; }
        }
        public int MonitoringInterval
        {
            // The Maximum is 14400 and the Minimum keeps its default of zero; assigning a value
            // outside that range makes the NumericUpDown setter throw.
            get { return (int)numericUpDownCheckInterval.Value; }
            set { numericUpDownCheckInterval.Value = (decimal)value; }
        }   
        public string MonitoringErrorSound
        {
            get 
            {                
                // The full path is kept in Tag and the box shows only the file name. When Tag
                // holds no string, such as before anything has been assigned, the result is "".
                if (textBoxMonitoringErrorSound.Tag is string)
                {
                    return (string)textBoxMonitoringErrorSound.Tag;
                }
                else
                {
                    return "";
                }
            }
            set 
            {
                textBoxMonitoringErrorSound.Tag = value;
                // If the file name can't be taken from the path, the visible text is cleared, but
                // Tag still holds the value that was assigned.
                try
                {
                    textBoxMonitoringErrorSound.Text = Path.GetFileName(value);
                }
                catch
                {
                    textBoxMonitoringErrorSound.Text = "";
                }
            }
        }

        //
        // Network
        //
        public List<RHPorts> COMPorts
        {
            get 
            {
                // Rebuilds the list on each read by walking the panel's controls in collection
                // order and skipping anything that is not a port control.
                List<RHPorts> tmp = new List<RHPorts>();
                foreach (Control ctrl in panelRHPorts.Controls)
                {
                    if (ctrl is RHPortUserControl)
                    {
                        tmp.Add(((RHPortUserControl)ctrl).RHPort);
                    }
                }

                return tmp; 
            }
            set
            {
                panelRHPorts.Controls.Clear();

                for (int i = 0; i < value.Count; i++)
			    {
                    // Each control receives value[i].Clone() rather than the caller's object.
                    RHPorts p = value[i].Clone();
                    RHPortUserControl c = new RHPortUserControl();
                    // Lets the control's own remove request take it out of the panel (see
                    // rhp_RemoveRequested).
                    c.RemoveRequested+=new EventHandler(rhp_RemoveRequested);
				    c.RHPort = p;
				    c.Dock = DockStyle.Top;
				    panelRHPorts.Controls.Add(c);
				    // Controls docked at the top are laid out according to z-order, so this call
				    // decides where the new entry is stacked.
				    c.BringToFront();
			    }

                // The snapshot is built from the getter rather than from value, so it has the same
                // order the getter produces, and the comparison in COMPortsChanged, which goes
                // index by index, lines up.
                oldPorts = new List<RHPorts>();
                foreach (RHPorts setPort in COMPorts)
                {
                    oldPorts.Add(setPort.Clone());
                }
            }
        }
        public bool COMPortsChanged
        {
            get
            {
                if (oldPorts == null)
                    return true;

                List<RHPorts> tmp = COMPorts;
                // A different count means a port was added or removed. Otherwise the lists are
                // compared by position, so reordering the same ports also counts as a change.
                if (oldPorts.Count != tmp.Count)
                    return true;

                for (int i = 0; i < tmp.Count; i++)
                {
                    if (!tmp[i].Equals(oldPorts[i]))
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Delete ALREVIO Port Control and remove it from COM Ports (which will be displayed!)
        /// </summary>
		private void rhp_RemoveRequested(object sender, EventArgs e)
		{
			// The sender must be the port control that raised RemoveRequested. It is taken out of
			// the panel first and then disposed.
			RHPortUserControl rhp = (RHPortUserControl)sender;
			panelRHPorts.Controls.Remove(rhp);
            rhp.Dispose();
		}        

        //
        // Appearance
        //
        public float AudienceAreaEarHeight
        {
            get 
            {
                float earHeight = 0;
                try
                {
                    // Fixes the decimal separator, parses the number in the current display unit,
                    // and converts it to meters. Empty or unparsable text gives 0.
                    earHeight = SBTools.ConvertToMeter((float.Parse(SBTools.correctDecimalSeparator(textBoxEarHeight.Text))));
                }
                catch { earHeight = 0; }
                return earHeight;
            }
            set 
            {
                // Works the other way from the getter: meters are converted to the display unit
                // and shown with two decimals, for example 1.2 becomes "1.20". The label is also
                // renamed to the current unit.
                float earHeight = SBTools.ConvertLength(value);
                textBoxEarHeight.Text = string.Format("{0:F2}", earHeight);
                labelEarHeight.Text = "Ear Height ["+ SBTools.GetUnitOfLength() + "]:";
            }
        }
        
        public bool MetricUnits
        { 
            // Index 0 is Metric and index 1 is Imperial. When nothing is selected (-1), the result
            // reads as non-metric.
            get { return comboBoxUnits.SelectedIndex == 0; }
            set
            {
                if (value)
                    comboBoxUnits.SelectedIndex = 0;
                else
                    comboBoxUnits.SelectedIndex = 1;
            }
        }
        public bool DrawLevelLines 
        { 
            get { return checkBoxDrawLevelLines.Checked;}
            set { checkBoxDrawLevelLines.Checked = value; }
        }
        public bool DrawGrid
        { 
            get { return checkBoxDrawGrid.Checked;}
            set { checkBoxDrawGrid.Checked = value; }
        }
        public bool DrawAxis
        { 
            get { return checkBoxDrawAxis.Checked;}
            set { checkBoxDrawAxis.Checked = value; }
        }
        public bool DrawFocalPoint
        { 
            get { return checkBoxDrawFocalPoints.Checked;}
            set { checkBoxDrawFocalPoints.Checked = value; }
        }
        public bool DrawSteeringAngle
        { 
            get { return checkBoxSteeringAngle.Checked;}
            set { checkBoxSteeringAngle.Checked = value; }
        }
        public bool DrawOpeningAngle
        { 
            get { return checkBoxOpeningAngle.Checked;}
            set { checkBoxOpeningAngle.Checked = value; }
        }
        public bool HorizontalOpeningAngle
        {
            get { return checkBoxHorizontalOpeningAngle.Checked; }
            set { checkBoxHorizontalOpeningAngle.Checked = value; }
        }
		public bool ShowThirds
		{
			get { return checkBoxShowThirds.Checked; }
			set { checkBoxShowThirds.Checked = value; }
		}

        public float MappingLowerLimit
        {
            get 
            { 
                // If parsing fails, 100 is returned. The other limits use 140 for upper limits, 5
                // for RoundUp and 20 for Range.
                try
                {
                    return System.Single.Parse(SBTools.correctDecimalSeparator(textBoxMappingLowerLimit.Text));
                }
                catch
                {
                    return 100;
                }
            }
            // Shows one decimal place, so 92.46 appears as "92.5"; the value read back later is
            // the rounded text.
            set { textBoxMappingLowerLimit.Text = string.Format("{0:F1}",value); }
        }
        public float MappingUpperLimit
        {
            get 
            {
                try
                {
                    return System.Single.Parse(SBTools.correctDecimalSeparator(textBoxMappingUpperLimit.Text));
                }
                catch (Exception)
                {
                    return 140;
                }
            }
            set { textBoxMappingUpperLimit.Text = string.Format("{0:F1}",value); }
        }    
        
        public float LevelViewLowerLimit
        {
            get 
            {
                try
                {
                    return System.Single.Parse(SBTools.correctDecimalSeparator(textBoxLevelViewLowerLimit.Text));
                }
                catch (Exception)
                {
                    return 100;
                }
            }
            set { textBoxLevelViewLowerLimit.Text = string.Format("{0:F1}",value); }
        }
        public float LevelViewUpperLimit
        {
            get 
            {
                try
                {
                    return System.Single.Parse(SBTools.correctDecimalSeparator(textBoxLevelViewUpperLimit.Text));
                }
                catch (Exception)
                {
                    return 140;
                }
            }
            set { textBoxLevelViewUpperLimit.Text = string.Format("{0:F1}",value); }
        }
        public float LevelViewFixedRangeRoundUp
        {
            get 
            {
                try
                {
                    return System.Single.Parse(SBTools.correctDecimalSeparator(comboBoxRoundUp.Text));
                }
                catch (Exception)
                {
                    return 5;
                }
            }
            set 
            { 
                // F0 turns 10 into "10", which matches an item. A value such as 7 matches no item,
                // and if nothing ends up selected the index falls back to 1, which is "5".
                comboBoxRoundUp.Text = string.Format("{0:F0}",value);
                if (comboBoxRoundUp.SelectedIndex < 0)
                    comboBoxRoundUp.SelectedIndex = 1;
            }
        }
        public float LevelViewFixedRangeRange
        {
            get 
            {
                try
                {
                    return System.Single.Parse(SBTools.correctDecimalSeparator(comboBoxRange.Text));
                }
                catch (Exception)
                {
                    return 20;
                }
            }
            set 
            { 
                comboBoxRange.Text = string.Format("{0:F0}",value); 
                if (comboBoxRange.SelectedIndex < 0)
                    comboBoxRange.SelectedIndex = 2;
            }
        }
        public bool LevelViewScaleAutomatically
        {
            // Fixed Range also reports true here, so callers that need to tell the two modes apart
            // must read LevelViewScaleFixedRange too. Setting false only unchecks Automatically
            // and does not check any other button.
            get { return radioButtonScaleAutomatically.Checked || radioButtonScaleFixedRange.Checked; }
            set { radioButtonScaleAutomatically.Checked = value; }
        }
        public bool LevelViewScaleFixedRange
        {
            get { return radioButtonScaleFixedRange.Checked; }
            set { radioButtonScaleFixedRange.Checked = value; }
        }

		private void radioButtonScale_CheckedChanged(object sender, System.EventArgs e)
		{
            // The handler runs for the button being unchecked and for the one being checked; both
            // runs read the final states, so the result is the same either way. Automatically
            // disables all four inputs.
            textBoxLevelViewLowerLimit.Enabled = radioButtonScaleManually.Checked;
            textBoxLevelViewUpperLimit.Enabled = radioButtonScaleManually.Checked;
            comboBoxRoundUp.Enabled = radioButtonScaleFixedRange.Checked;
            comboBoxRange.Enabled = radioButtonScaleFixedRange.Checked;
		}


        //
        // Dialog handling:
        //
        private void buttonAddPort_Click(object sender, EventArgs e)
        {
			// Adds a port with default settings and wires it the same way the COMPorts setter
			// does; it is not added to oldPorts, so COMPortsChanged will report it.
			RHPorts rhp = new RHPorts();
            RHPortUserControl c = new RHPortUserControl();
			c.RHPort = rhp;
			c.RemoveRequested+=new EventHandler(rhp_RemoveRequested);
			panelRHPorts.Controls.Add(c);
			c.Dock = DockStyle.Top;
			c.BringToFront();
        }

        private void buttonBrowseSound_Click(object sender, EventArgs e)
        {
            string oldFile = "";
            if (textBoxMonitoringErrorSound.Tag is string)
            {
                oldFile = (string)textBoxMonitoringErrorSound.Tag;
            }
            // An empty or missing path fails this test, so the dialog then opens in the
            // application's startup folder.
            if (File.Exists(oldFile))
            {
                openFileDialog1.InitialDirectory = Path.GetDirectoryName(oldFile);
                openFileDialog1.FileName = Path.GetFileName(oldFile);
            }
            else
            {
                openFileDialog1.InitialDirectory = Application.StartupPath;
                openFileDialog1.FileName= "";
            }
            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                // Stores the full path in Tag and shows only the file name, the same as the
                // MonitoringErrorSound setter.
                textBoxMonitoringErrorSound.Tag = openFileDialog1.FileName;
                textBoxMonitoringErrorSound.Text = Path.GetFileName(openFileDialog1.FileName);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // buttonOK closes the dialog with OK unless DialogResult is reset to None. Every name
            // is added even when it is already listed, so with COM1, COM2, COM1, COM1 an error
            // appears at index 2 and again at index 3.
            List<RHPorts> ports = COMPorts;
            List<string> occupiedPorts = new List<string>();
            for (int i = 0; i < ports.Count; i++)
            {
                if (occupiedPorts.Contains(ports[i].Portname))
                {
                    tabControl1.SelectedTab = tabPageNetwork;

                    MessageBox.Show(this, string.Format("Error! There is more than one network port using {0}!",
                        ports[i].Portname), "Options", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.DialogResult = DialogResult.None;
                }
                occupiedPorts.Add(ports[i].Portname);
            }
        }
	}
}

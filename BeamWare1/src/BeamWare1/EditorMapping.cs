/*
 * Presents the mapping display settings (frequency, averaging band and weighting) as combo boxes
 * that read from and write to the static SBTools settings, and shows the progress of the project's
 * bitmap pressure calculator. updateComboboxes fills the lists for the current ShowThirds mode,
 * updateComboBoxAveraging trims or extends the averaging list for the selected frequency, and
 * updateData copies the stored SBTools values back into the controls; the combo box handlers do
 * the reverse. The calculate button and the checkbox only have an effect once a side view is
 * registered through registerExtendedSideView. registerProject hooks the calculator's progress and
 * completion events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BeamWare1
{
    public class EditorMapping : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Side view passed to the mapping dialog and told whether to calculate mappings
        /// automatically; it stays null until registerExtendedSideView is called, and both places
        /// that use it check for that.
        /// </summary>
        private ExtendedSideView myExtendedSideView;

        private System.Windows.Forms.Button buttonCalculateMapping;
        private System.Windows.Forms.ComboBox comboBoxWeighting;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        public System.Windows.Forms.ComboBox comboBoxAveraging;
        public System.Windows.Forms.ComboBox comboBoxFrequency;
        private System.Windows.Forms.ProgressBar progressBarMapping;
        public System.Windows.Forms.CheckBox autoCalcCheck;

        private System.ComponentModel.Container components = null;

        #region Initialization
        public EditorMapping()
		{
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

            InitializeComponent();

            // Runs after InitializeComponent because it needs the combo boxes to exist; it fills
            // them and then selects the stored SBTools values.
            updateComboboxes();

            // Re-reads all settings into the controls whenever the selected frequency changes
            // elsewhere.
            SBTools.FrequencyChangedEvent += new SelectedFrequenzChangedEventHandler(updateData);
		}

        protected override void Dispose(bool disposing)
        {
            // The event is static, so without removing the handler it would keep referring to this
            // control after disposal; a new delegate with the same target and method compares
            // equal and is removed.
            SBTools.FrequencyChangedEvent -= new SelectedFrequenzChangedEventHandler(updateData);

            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonCalculateMapping = new System.Windows.Forms.Button();
            this.comboBoxWeighting = new ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBoxAveraging = new ComboBox();
            this.comboBoxFrequency = new ComboBox();
            this.progressBarMapping = new ProgressBar();
            this.autoCalcCheck = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // buttonCalculateMapping
            // 
            this.buttonCalculateMapping.Anchor = AnchorStyles.Top;
            this.buttonCalculateMapping.Location = new System.Drawing.Point(0, 99);
            this.buttonCalculateMapping.Name = "buttonCalculateMapping";
            this.buttonCalculateMapping.Size = new System.Drawing.Size(154, 23);
            this.buttonCalculateMapping.TabIndex = 30;
            this.buttonCalculateMapping.Text = "Calculate Mapping";
            this.buttonCalculateMapping.Visible = false;
            this.buttonCalculateMapping.Click += new System.EventHandler(this.buttonCalculateMapping_Click);
            // 
            // comboBoxWeighting
            // 
            this.comboBoxWeighting.Anchor = AnchorStyles.Top;
            this.comboBoxWeighting.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxWeighting.ItemHeight = 13;
            this.comboBoxWeighting.Items.AddRange(new object[] {
            "Flat",
            "A-Weighted"});
            this.comboBoxWeighting.Location = new System.Drawing.Point(66, 49);
            this.comboBoxWeighting.Name = "comboBoxWeighting";
            this.comboBoxWeighting.Size = new System.Drawing.Size(88, 21);
            this.comboBoxWeighting.TabIndex = 28;
            this.comboBoxWeighting.SelectedIndexChanged += new System.EventHandler(this.comboBoxWeighting_SelectedIndexChanged);
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Top;
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(0, 49);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(62, 20);
            this.label5.TabIndex = 26;
            this.label5.Text = "Weighting:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.Anchor = AnchorStyles.Top;
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(0, 25);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 20);
            this.label6.TabIndex = 25;
            this.label6.Text = "Bandwidth:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.Anchor = AnchorStyles.Top;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(0, 1);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(62, 20);
            this.label7.TabIndex = 24;
            this.label7.Text = "Frequency:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxAveraging
            // 
            this.comboBoxAveraging.Anchor = AnchorStyles.Top;
            this.comboBoxAveraging.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxAveraging.ItemHeight = 13;
            this.comboBoxAveraging.Location = new System.Drawing.Point(66, 25);
            this.comboBoxAveraging.Name = "comboBoxAveraging";
            this.comboBoxAveraging.Size = new System.Drawing.Size(88, 21);
            this.comboBoxAveraging.TabIndex = 23;
            this.comboBoxAveraging.SelectedIndexChanged += new System.EventHandler(this.comboBoxAveraging_SelectedIndexChanged);
            // 
            // comboBoxFrequency
            // 
            this.comboBoxFrequency.Anchor = AnchorStyles.Top;
            this.comboBoxFrequency.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxFrequency.ItemHeight = 13;
            this.comboBoxFrequency.Location = new System.Drawing.Point(66, 1);
            this.comboBoxFrequency.Name = "comboBoxFrequency";
            this.comboBoxFrequency.Size = new System.Drawing.Size(88, 21);
            this.comboBoxFrequency.TabIndex = 22;
            this.comboBoxFrequency.SelectedIndexChanged += new System.EventHandler(this.comboBoxFrequency_SelectedIndexChanged);
            // 
            // progressBarMapping
            // 
            this.progressBarMapping.Location = new System.Drawing.Point(3, 128);
            this.progressBarMapping.Name = "progressBarMapping";
            this.progressBarMapping.Size = new System.Drawing.Size(149, 23);
            this.progressBarMapping.Style = ProgressBarStyle.Continuous;
            this.progressBarMapping.TabIndex = 31;
            this.progressBarMapping.Visible = false;
            // 
            // autoCalcCheck
            // 
            this.autoCalcCheck.AutoSize = true;
            this.autoCalcCheck.Checked = true;
            this.autoCalcCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.autoCalcCheck.Location = new System.Drawing.Point(0, 72);
            this.autoCalcCheck.Name = "autoCalcCheck";
            this.autoCalcCheck.Size = new System.Drawing.Size(104, 21);
            this.autoCalcCheck.TabIndex = 32;
            this.autoCalcCheck.Text = "Show Mapping";
            this.autoCalcCheck.UseVisualStyleBackColor = true;
            this.autoCalcCheck.CheckedChanged += new System.EventHandler(this.autoCalcCheck_CheckedChanged);
            // 
            // EditorMapping
            // 
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(155, 100);
            this.Controls.Add(this.autoCalcCheck);
            this.Controls.Add(this.progressBarMapping);
            this.Controls.Add(this.buttonCalculateMapping);
            this.Controls.Add(this.comboBoxWeighting);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.comboBoxAveraging);
            this.Controls.Add(this.comboBoxFrequency);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "EditorMapping";
            this.Size = new System.Drawing.Size(155, 159);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public void registerExtendedSideView(ExtendedSideView anExtendedSideView)
        {
            myExtendedSideView = anExtendedSideView;
        }

        public void registerProject(BW1Project project)
        {
            project.BitmapPressureCalculator.PressureCalculatorEvent += new PressureCalculatorDelegate(OnPressureCalculatorEvent);
            project.BitmapPressureCalculator.PressureCalculatorProgressEvent += new PressureCalculatorProgressDelegate(OnPressureCalculatorProgressEvent);
        }

        /// <summary>
        /// May be raised on a calculation thread; BeginInvoke re-posts the call with both arguments
        /// to the UI thread, where only the percentage moves the progress bar and the level is not
        /// used.
        /// </summary>
        private void OnPressureCalculatorProgressEvent(int level, int proz)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    object[] myArray = new object[2];
                    myArray[0] = level;
                    myArray[1] = proz;
                    this.BeginInvoke(new PressureCalculatorProgressDelegate(OnPressureCalculatorProgressEvent), myArray);
                }
                else
                {
                    this.progressBarMapping.Value = proz;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// A finished calculation resets the progress bar to 0, marshalled onto the UI thread when
        /// needed.
        /// </summary>
        private void OnPressureCalculatorEvent()
        {
            try
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new PressureCalculatorDelegate(OnPressureCalculatorEvent));
                }
                else
                {
                    progressBarMapping.Value = 0;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Opens the mapping dialog modally for the registered side view; without one the click
        /// does nothing.
        /// </summary>
        public void buttonCalculateMapping_Click(object sender, EventArgs e)
        {
            if (myExtendedSideView != null)
            {
                FormStartMapping myFormStartMapping = new FormStartMapping();
                myFormStartMapping.ExtendedSideview = myExtendedSideView;
                myFormStartMapping.ShowDialog();
            }
        }

        private void comboBoxWeighting_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 is the "A-Weighted" entry added in InitializeComponent, so any other
            // selection means flat weighting.
            SBTools.AWeighted = (comboBoxWeighting.SelectedIndex == 1);
        }
        /// <summary>
        /// In simple mode the list starts at the second MappingAveraging entry (see
        /// updateComboboxes), so the box index is one lower than the stored index: box index 0
        /// stores 1. updateData subtracts the same offset.
        /// </summary>
        private void comboBoxAveraging_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SBTools.ShowThirds)
                SBTools.SelectedMappingAveragingIndex = comboBoxAveraging.SelectedIndex;
            else
                SBTools.SelectedMappingAveragingIndex = comboBoxAveraging.SelectedIndex + 1;
        }
        private void comboBoxFrequency_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Thirds mode stores the list index directly, because the list is built in the same
            // order as SBTools.Frequency.
            if (SBTools.ShowThirds)
            {
                SBTools.SelectedFrequencyIndex = comboBoxFrequency.SelectedIndex;
            }
            else
            {
                // Simple-mode items are built as value + " Hz", so dropping the last three
                // characters leaves the number: "125 Hz" gives 125.
                string fStr = comboBoxFrequency.Text;
                SBTools.SelectedFrequency = Int32.Parse(fStr.Substring(0, (fStr.Length - 3)));
            }

            // The averaging list depends on the selected frequency, so it is rebuilt after every
            // frequency change.
            updateComboBoxAveraging();
        }

        private void autoCalcCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Only a focused checkbox means the user clicked it; changes to Checked made from code
            // do not reach the side view.
            if ((sender as CheckBox).Focused)
            {
                if (myExtendedSideView != null)
                    myExtendedSideView.AutoCalculateMapping = autoCalcCheck.Checked;
            }
        }

        /// <summary>
        /// Only in thirds mode, the averaging list holds the MappingAveraging entries followed by
        /// one "to ... Hz" entry for each frequency above the selected one.
        /// </summary>
        private void updateComboBoxAveraging()
        {
            if (SBTools.ShowThirds)
            {
                // Example: 4 averaging entries, 10 frequencies and selected index 7 give maxItems
                // = 4 + 10 - 7 - 1 = 6, so entries 4 and 5 read "to " + Frequency[8] + " Hz" and
                // "to " + Frequency[9] + " Hz"; selecting the top frequency adds no extra entries.
                int maxItems = SBTools.MappingAveraging.Length + SBTools.Frequency.Length - SBTools.SelectedFrequencyIndex - 1;
                // The selection is clamped first so that it lands on the last entry that survives
                // the removal below, rather than on a removed item.
                if (comboBoxAveraging.SelectedIndex > (maxItems - 1)) comboBoxAveraging.SelectedIndex = (maxItems - 1);

                while (comboBoxAveraging.Items.Count > maxItems)
                    comboBoxAveraging.Items.RemoveAt(comboBoxAveraging.Items.Count - 1);
                while (comboBoxAveraging.Items.Count < maxItems)
                    comboBoxAveraging.Items.Add("Jane");

                // Entries appended above sit at or after MappingAveraging.Length, so this loop
                // gives every one of them its text.
                for (int i = SBTools.MappingAveraging.Length; i < maxItems; i++)
                {
                    comboBoxAveraging.Items[i] = "to " + SBTools.Frequency[SBTools.SelectedFrequencyIndex + i - SBTools.MappingAveraging.Length + 1] + " Hz";
                }
            }
        }
        public void updateData()
        {
            int averagingIndexOffset = 0;
            if (!SBTools.ShowThirds) averagingIndexOffset = 1;

            // Reverses the offset applied in comboBoxAveraging_SelectedIndexChanged for simple
            // mode.
            comboBoxAveraging.SelectedIndex = SBTools.SelectedMappingAveragingIndex - averagingIndexOffset;
            
            // A stored averaging index of 3 disables the frequency choice. A DropDownList can only
            // show one of its items, so the style switches to DropDown to show "Broad", and back
            // to DropDownList otherwise, where setting Text selects the item with matching text.
            comboBoxFrequency.Enabled = SBTools.SelectedMappingAveragingIndex != 3;
            if (!comboBoxFrequency.Enabled)
            {
                comboBoxFrequency.DropDownStyle = ComboBoxStyle.DropDown;
                comboBoxFrequency.Text = "Broad";
            }
            else
            {
                comboBoxFrequency.DropDownStyle = ComboBoxStyle.DropDownList;
                comboBoxFrequency.Text = SBTools.SelectedFrequency + " Hz";
            }

            comboBoxWeighting.SelectedIndex = SBTools.AWeighted ? 1 : 0;
        }
        public void updateComboboxes()
        {
            lock (comboBoxFrequency)
            {
                // Clearing the lists drops their selection, so updateData runs at the end to
                // reselect the stored values.
                comboBoxFrequency.Items.Clear();
                comboBoxAveraging.Items.Clear();
                if (SBTools.ShowThirds)
                {
                    for (int i = 0; i < SBTools.Frequency.Length; i++)
                        comboBoxFrequency.Items.Add(SBTools.Frequency[i].ToString() + " Hz");
                    for (int i = 0; i < SBTools.MappingAveraging.Length; i++)
                        comboBoxAveraging.Items.Add(SBTools.MappingAveragingStr[i]);
                }
                else
                {
                    // Zero entries in FrequencySimple are left out of the list.
                    for (int i = 0; i < SBTools.FrequencySimple.Length; i++)
                        if (SBTools.FrequencySimple[i] != 0)
                            comboBoxFrequency.Items.Add(SBTools.FrequencySimple[i].ToString() + " Hz");
                    for (int i = 1; i < SBTools.MappingAveraging.Length; i++) //"Averaging" is meaningless on "simple display" ... skip it!
                        comboBoxAveraging.Items.Add(SBTools.MappingAveragingStr[i]);
                }
            }

            // The averaging list is trimmed for the selected frequency before updateData selects
            // an index in it.
            updateComboBoxAveraging();
            updateData();
        }
    }
}

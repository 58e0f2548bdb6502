/*
 * Shows a fixed-size modal dialog that asks how auto-focus treats beams. The user can optimize the
 * number of beams around one acoustic center, or keep the number of beams and either give every
 * beam the same center (max coherence) or keep the existing centers; a checkbox asks whether to
 * optimize gains. A caller fills both center lists with SetAcousticCenters or
 * SetMinMaxAcousticCenters before showing the dialog, may lock choices with the Force methods, and
 * after OK reads the choices through the properties. Each radio change runs updateEnabledStates,
 * which enables only the panel and list that belong to the current choice.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace BeamWare1
{
    public class FormExtendedAutoFocus : Form
    {
        private Label label3;
        /// <summary>
        /// Both center lists hold text entries, either a 1-based number or HF followed by a number,
        /// and the center getters parse that text back.
        /// </summary>
        public ComboBox comboBoxAcousticCenter;
        private Label label1;
        private RadioButton radioButtonUserDefined;
        private RadioButton radioButtonMaxCoherence;
        private Panel panelKeepNumberOfBeams;
        private RadioButton radioButtonOptimizeNumberOfBeams;
        private Label label4;
        private Panel panelOptimizeNumberOfBeams;
        public ComboBox comboBoxAcousticCenterForOptimization;
        private RadioButton radioButtonKeepNumberOfBeams;
        private CheckBox checkBoxAdjustGains;
        private Button buttonCancel;
        private Button buttonOK;
        private System.ComponentModel.IContainer components = null;

        public FormExtendedAutoFocus()
        {
            // updateEnabledStates needs the controls that InitializeComponent creates, and it
            // makes the first enabled states match the designer's checked defaults.
            InitializeComponent();

            this.updateEnabledStates();
        }
        public FormExtendedAutoFocus( bool MaxPowerEnabled )
            : this()
        {
        }

        /// <summary>
        /// The setter writes both top-level radios because setting Optimize to false by itself
        /// would leave neither radio checked.
        /// </summary>
        public bool OptimizeNumberOfBeams
        {
            get
            {
                return radioButtonOptimizeNumberOfBeams.Checked;
            }
            set
            {
                radioButtonOptimizeNumberOfBeams.Checked = value;
                radioButtonKeepNumberOfBeams.Checked = !radioButtonOptimizeNumberOfBeams.Checked;
            }
        }
        /// <summary>
        /// This only disables the Keep radio; it does not check Optimize.
        /// </summary>
        public bool ForceOptimizeNumberOfBeams
        {
            set { radioButtonKeepNumberOfBeams.Enabled = !value; }
        }

        /// <summary>
        /// Turns the selected text into a zero-based index. A plain number drops by one, so "5"
        /// gives 4. For HFn, an even n gives 2n-1 and an odd n gives 2n-2, so HF3 gives 4 and HF4
        /// gives 7. With no selection the text is empty and int.Parse throws.
        /// </summary>
        public int AcousticCenterForOptimization
        {
            get
            {
                if(comboBoxAcousticCenterForOptimization.Text.StartsWith("HF"))
                {
                    int nHF = int.Parse(comboBoxAcousticCenterForOptimization.Text.Substring(2));
                    return ( nHF%2==0 ? nHF*2: nHF*2-1)-1;
                }
                else
                    return int.Parse(comboBoxAcousticCenterForOptimization.Text) - 1;
            }
        }
        /// <summary>
        /// Uses the same decoding as AcousticCenterForOptimization, but reads the max-coherence
        /// list.
        /// </summary>
        public int AcousticCenterForMaxCoherence
        {
            get
            {
                if(comboBoxAcousticCenter.Text.StartsWith("HF"))
                {
                    int nHF = int.Parse(comboBoxAcousticCenter.Text.Substring(2));
                    return (nHF%2==0 ? nHF * 2 : nHF * 2 - 1) - 1;
                }
                else
                    return int.Parse(comboBoxAcousticCenter.Text) - 1;
            }
        }
        public bool IsMaxCoherence
        {
            get
            {
                return radioButtonMaxCoherence.Checked;
            }
        }

        /// <summary>
        /// Fills both lists with the centers from max down to min, shown 1-based. The optimization
        /// list selects the entry whose value equals selectedForOptimization, or the first entry if
        /// none does; the max-coherence list takes the middle entry. Example: min 0, max 4 and
        /// selected 1 give the list 5,4,3,2,1, so optimization picks "2" at index 3 and max
        /// coherence picks "3" at index 2.
        /// </summary>
        public void SetMinMaxAcousticCenters( int min, int max, int selectedForOptimization)
        {
            List<string> asCenters = new List<string>();
            int iSelectedIndex = 0;
            for( int i = max; i >= min; --i )
            {
                if( i == selectedForOptimization )
                {
                    iSelectedIndex = asCenters.Count;
                }
                asCenters.Add( string.Format( "{0}", i + 1 ) );
            }
            comboBoxAcousticCenter.BeginUpdate();
            comboBoxAcousticCenter.Items.Clear();
            comboBoxAcousticCenter.Items.AddRange( asCenters.ToArray() );
            comboBoxAcousticCenter.SelectedIndex = asCenters.Count/2;
            comboBoxAcousticCenter.EndUpdate();
            comboBoxAcousticCenterForOptimization.BeginUpdate();
            comboBoxAcousticCenterForOptimization.Items.Clear();
            comboBoxAcousticCenterForOptimization.Items.AddRange( asCenters.ToArray() );
            comboBoxAcousticCenterForOptimization.SelectedIndex = iSelectedIndex;
            comboBoxAcousticCenterForOptimization.EndUpdate();
        }

        /// <summary>
        /// Lists the centers in reverse array order and matches selectedForOptimization against the
        /// array position, not the stored value. With useHFString, a value n becomes HF(n+1)/2 for
        /// odd n and HF(n+2)/2 for even n, so 4 and 5 both show HF3. Without it, n shows as n+1.
        /// </summary>
        public void SetAcousticCenters(int[] centers, int selectedForOptimization,bool useHFString)
        {
            List<string> asCenters = new List<string>();
            int iSelectedIndex = 0;
            for (int i = centers.Length - 1; i >= 0; --i)
            {
                if ( i == selectedForOptimization )
                {
                    iSelectedIndex = asCenters.Count;
                }
                if (useHFString)
                {
                    int n = centers[i];
                    if( (n+1)%2 == 0)
                        asCenters.Add(string.Format("HF{0}",(n+1)/2));
                    else
                        asCenters.Add(string.Format("HF{0}",(n+2)/2));
                }
                else
                    asCenters.Add(string.Format("{0}",centers[i] + 1));
            }
            comboBoxAcousticCenter.BeginUpdate();
            comboBoxAcousticCenter.Items.Clear();
            comboBoxAcousticCenter.Items.AddRange( asCenters.ToArray() );
            // Pick the middle by default:
            comboBoxAcousticCenter.SelectedIndex = asCenters.Count / 2;
            comboBoxAcousticCenter.EndUpdate();
            comboBoxAcousticCenterForOptimization.BeginUpdate();
            comboBoxAcousticCenterForOptimization.Items.Clear();
            comboBoxAcousticCenterForOptimization.Items.AddRange(asCenters.ToArray());
            comboBoxAcousticCenterForOptimization.SelectedIndex = iSelectedIndex;
            comboBoxAcousticCenterForOptimization.EndUpdate();
        }

        public bool OptimizeGains
        {
            get { return checkBoxAdjustGains.Checked; }
        }

        /// <summary>
        /// The Keep panel stays enabled unless Optimize is checked, so with neither top radio
        /// checked, as at first show, it is live. The max-coherence list is usable only while its
        /// radio is checked.
        /// </summary>
        void updateEnabledStates()
        {
            panelKeepNumberOfBeams.Enabled = !this.radioButtonOptimizeNumberOfBeams.Checked;
            panelOptimizeNumberOfBeams.Enabled = this.radioButtonOptimizeNumberOfBeams.Checked;
            comboBoxAcousticCenter.Enabled = radioButtonMaxCoherence.Checked;
        }
        void radioButton_CheckedChanged( object sender, EventArgs e )
        {
            this.updateEnabledStates();
        }

        /// <summary>
        /// Clicking a caption label checks its radio. The other radio in the same panel then
        /// unchecks, and MaxCoherence's CheckedChanged refreshes the enabled states.
        /// </summary>
        void label1_Click( object sender, EventArgs e )
        {
            this.radioButtonMaxCoherence.Checked = true;
        }

        void label3_Click( object sender, EventArgs e )
        {
            this.radioButtonUserDefined.Checked = true;
        }

        /// <summary>
        /// Checks Keep and User defined, whose radio events disable the optimization panel and the
        /// max-coherence list. It then disables the controls that could switch the dialog back.
        /// </summary>
        public void ForceUserDefined()
        {
            radioButtonKeepNumberOfBeams.Checked = true;
            radioButtonUserDefined.Checked = true;
            radioButtonOptimizeNumberOfBeams.Enabled = false;
            radioButtonMaxCoherence.Enabled = false;
            label1.Enabled = false;
        }
        /// <summary>
        /// Applies the same locked state as ForceUserDefined.
        /// </summary>
        public void ForceMaxPowerOnly()
        {
            radioButtonKeepNumberOfBeams.Checked = true;
            radioButtonUserDefined.Checked = true;
            radioButtonOptimizeNumberOfBeams.Enabled = false;
            radioButtonMaxCoherence.Enabled = false;
            label1.Enabled = false;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// OK and Cancel carry DialogResult values and are set as the Accept and Cancel buttons, so
        /// Enter and Esc end ShowDialog with that result.
        /// </summary>
        private void InitializeComponent()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.comboBoxAcousticCenter = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonUserDefined = new System.Windows.Forms.RadioButton();
            this.radioButtonMaxCoherence = new System.Windows.Forms.RadioButton();
            this.panelKeepNumberOfBeams = new System.Windows.Forms.Panel();
            this.radioButtonOptimizeNumberOfBeams = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.panelOptimizeNumberOfBeams = new System.Windows.Forms.Panel();
            this.comboBoxAcousticCenterForOptimization = new System.Windows.Forms.ComboBox();
            this.radioButtonKeepNumberOfBeams = new System.Windows.Forms.RadioButton();
            this.checkBoxAdjustGains = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelKeepNumberOfBeams.SuspendLayout();
            this.panelOptimizeNumberOfBeams.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(34, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(276, 21);
            this.label3.TabIndex = 15;
            this.label3.Text = "Keep existing Acoustic Centers.";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label3.Click += new System.EventHandler(this.label3_Click);
            // 
            // comboBoxAcousticCenter
            // 
            this.comboBoxAcousticCenter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAcousticCenter.Location = new System.Drawing.Point(246, 23);
            this.comboBoxAcousticCenter.Name = "comboBoxAcousticCenter";
            this.comboBoxAcousticCenter.Size = new System.Drawing.Size(56, 21);
            this.comboBoxAcousticCenter.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(34, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(204, 21);
            this.label1.TabIndex = 12;
            this.label1.Text = "Same Acoustic Center for all Beams:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // radioButtonUserDefined
            // 
            this.radioButtonUserDefined.Location = new System.Drawing.Point(18, 47);
            this.radioButtonUserDefined.Name = "radioButtonUserDefined";
            this.radioButtonUserDefined.Size = new System.Drawing.Size(104, 24);
            this.radioButtonUserDefined.TabIndex = 11;
            this.radioButtonUserDefined.Text = "User defined";
            this.radioButtonUserDefined.Click += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonMaxCoherence
            // 
            this.radioButtonMaxCoherence.Checked = true;
            this.radioButtonMaxCoherence.Location = new System.Drawing.Point(18, 3);
            this.radioButtonMaxCoherence.Name = "radioButtonMaxCoherence";
            this.radioButtonMaxCoherence.Size = new System.Drawing.Size(104, 24);
            this.radioButtonMaxCoherence.TabIndex = 9;
            this.radioButtonMaxCoherence.TabStop = true;
            this.radioButtonMaxCoherence.Text = "Max Coherence";
            this.radioButtonMaxCoherence.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // panelKeepNumberOfBeams
            // 
            this.panelKeepNumberOfBeams.Controls.Add(this.radioButtonMaxCoherence);
            this.panelKeepNumberOfBeams.Controls.Add(this.label3);
            this.panelKeepNumberOfBeams.Controls.Add(this.radioButtonUserDefined);
            this.panelKeepNumberOfBeams.Controls.Add(this.label1);
            this.panelKeepNumberOfBeams.Controls.Add(this.comboBoxAcousticCenter);
            this.panelKeepNumberOfBeams.Location = new System.Drawing.Point(12, 94);
            this.panelKeepNumberOfBeams.Name = "panelKeepNumberOfBeams";
            this.panelKeepNumberOfBeams.Size = new System.Drawing.Size(320, 101);
            this.panelKeepNumberOfBeams.TabIndex = 17;
            // 
            // radioButtonOptimizeNumberOfBeams
            // 
            this.radioButtonOptimizeNumberOfBeams.AutoSize = true;
            this.radioButtonOptimizeNumberOfBeams.Location = new System.Drawing.Point(12, 12);
            this.radioButtonOptimizeNumberOfBeams.Name = "radioButtonOptimizeNumberOfBeams";
            this.radioButtonOptimizeNumberOfBeams.Size = new System.Drawing.Size(152, 17);
            this.radioButtonOptimizeNumberOfBeams.TabIndex = 18;
            this.radioButtonOptimizeNumberOfBeams.TabStop = true;
            this.radioButtonOptimizeNumberOfBeams.Text = "Optimize Number of Beams";
            this.radioButtonOptimizeNumberOfBeams.UseVisualStyleBackColor = true;
            this.radioButtonOptimizeNumberOfBeams.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 6);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(148, 13);
            this.label4.TabIndex = 19;
            this.label4.Text = "Acoustic Center for all Beams:";
            // 
            // panelOptimizeNumberOfBeams
            // 
            this.panelOptimizeNumberOfBeams.Controls.Add(this.comboBoxAcousticCenterForOptimization);
            this.panelOptimizeNumberOfBeams.Controls.Add(this.label4);
            this.panelOptimizeNumberOfBeams.Location = new System.Drawing.Point(12, 35);
            this.panelOptimizeNumberOfBeams.Name = "panelOptimizeNumberOfBeams";
            this.panelOptimizeNumberOfBeams.Size = new System.Drawing.Size(320, 30);
            this.panelOptimizeNumberOfBeams.TabIndex = 20;
            // 
            // comboBoxAcousticCenterForOptimization
            // 
            this.comboBoxAcousticCenterForOptimization.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAcousticCenterForOptimization.Location = new System.Drawing.Point(246, 3);
            this.comboBoxAcousticCenterForOptimization.Name = "comboBoxAcousticCenterForOptimization";
            this.comboBoxAcousticCenterForOptimization.Size = new System.Drawing.Size(56, 21);
            this.comboBoxAcousticCenterForOptimization.TabIndex = 20;
            // 
            // radioButtonKeepNumberOfBeams
            // 
            this.radioButtonKeepNumberOfBeams.AutoSize = true;
            this.radioButtonKeepNumberOfBeams.Location = new System.Drawing.Point(12, 71);
            this.radioButtonKeepNumberOfBeams.Name = "radioButtonKeepNumberOfBeams";
            this.radioButtonKeepNumberOfBeams.Size = new System.Drawing.Size(175, 17);
            this.radioButtonKeepNumberOfBeams.TabIndex = 21;
            this.radioButtonKeepNumberOfBeams.TabStop = true;
            this.radioButtonKeepNumberOfBeams.Text = "Keep existing Number of Beams";
            this.radioButtonKeepNumberOfBeams.UseVisualStyleBackColor = true;
            this.radioButtonKeepNumberOfBeams.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // checkBoxAdjustGains
            // 
            this.checkBoxAdjustGains.AutoSize = true;
            this.checkBoxAdjustGains.Location = new System.Drawing.Point(12, 208);
            this.checkBoxAdjustGains.Name = "checkBoxAdjustGains";
            this.checkBoxAdjustGains.Size = new System.Drawing.Size(138, 17);
            this.checkBoxAdjustGains.TabIndex = 22;
            this.checkBoxAdjustGains.Text = "Optimize Gain of Beams";
            this.checkBoxAdjustGains.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(181, 246);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 24;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(81, 246);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 23;
            this.buttonOK.Text = "OK";
            // 
            // FormExtendedAutoFocus
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(336, 286);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.checkBoxAdjustGains);
            this.Controls.Add(this.radioButtonKeepNumberOfBeams);
            this.Controls.Add(this.panelOptimizeNumberOfBeams);
            this.Controls.Add(this.radioButtonOptimizeNumberOfBeams);
            this.Controls.Add(this.panelKeepNumberOfBeams);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormExtendedAutoFocus";
            this.ShowIcon = false;
            this.Text = "Auto-Focus";
            this.panelKeepNumberOfBeams.ResumeLayout(false);
            this.panelOptimizeNumberOfBeams.ResumeLayout(false);
            this.panelOptimizeNumberOfBeams.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

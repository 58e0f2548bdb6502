/*
 * Dialog offering three auto-focus choices that the caller reads through IsMaxCoherence,
 * IsMaxPower and IsUserDefined after OK or Cancel. User defined is checked by default. The
 * acoustic center combo box is enabled only while max coherence is checked, and the constructor
 * argument can disable the max power choice. Each descriptive label acts as a click target that
 * selects its radio button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BeamWare1
{
	public class FormAutoFocus : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.RadioButton radioButtonMaxCoherence;
		private System.Windows.Forms.RadioButton radioButtonMaxPower;
		private System.Windows.Forms.RadioButton radioButtonUserDefined;
		public System.Windows.Forms.ComboBox comboBoxAcousticCenter;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;



		public FormAutoFocus(bool MaxPowerEnabled)
		{
			InitializeComponent();
			// InitializeComponent has already checked user defined, so the combo box starts
			// disabled.
			comboBoxAcousticCenter.Enabled = radioButtonMaxCoherence.Checked;
			radioButtonMaxPower.Enabled = MaxPowerEnabled;
		}

		public bool IsMaxCoherence
		{
			get
			{
				return radioButtonMaxCoherence.Checked;
			}
		}
		public bool IsMaxPower
		{
			get
			{
				return radioButtonMaxPower.Checked;
			}
		}
		public bool IsUserDefined
		{
			get
			{
				return radioButtonUserDefined.Checked;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.radioButtonMaxCoherence = new System.Windows.Forms.RadioButton();
			this.radioButtonMaxPower = new System.Windows.Forms.RadioButton();
			this.radioButtonUserDefined = new System.Windows.Forms.RadioButton();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxAcousticCenter = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// radioButtonMaxCoherence
			// 
			this.radioButtonMaxCoherence.Location = new System.Drawing.Point(12, 12);
			this.radioButtonMaxCoherence.Name = "radioButtonMaxCoherence";
			this.radioButtonMaxCoherence.Size = new System.Drawing.Size(104, 24);
			this.radioButtonMaxCoherence.TabIndex = 0;
			this.radioButtonMaxCoherence.Text = "Max Coherence";
			this.radioButtonMaxCoherence.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
			// 
			// radioButtonMaxPower
			// 
			this.radioButtonMaxPower.Location = new System.Drawing.Point(12, 60);
			this.radioButtonMaxPower.Name = "radioButtonMaxPower";
			this.radioButtonMaxPower.Size = new System.Drawing.Size(104, 24);
			this.radioButtonMaxPower.TabIndex = 1;
			this.radioButtonMaxPower.Text = "Max Power";
			this.radioButtonMaxPower.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
			// 
			// radioButtonUserDefined
			// 
			this.radioButtonUserDefined.Checked = true;
			this.radioButtonUserDefined.Location = new System.Drawing.Point(12, 108);
			this.radioButtonUserDefined.Name = "radioButtonUserDefined";
			this.radioButtonUserDefined.Size = new System.Drawing.Size(104, 24);
			this.radioButtonUserDefined.TabIndex = 2;
			this.radioButtonUserDefined.TabStop = true;
			this.radioButtonUserDefined.Text = "User defined";
			this.radioButtonUserDefined.CheckedChanged += new System.EventHandler(this.radioButtons_CheckedChanged);
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(68, 176);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "OK";
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(168, 176);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "Cancel";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(28, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(204, 21);
			this.label1.TabIndex = 5;
			this.label1.Text = "Same Acoustic Center for all Beams:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label1.Click += new System.EventHandler(this.label1_Click);
			// 
			// comboBoxAcousticCenter
			// 
			this.comboBoxAcousticCenter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxAcousticCenter.Location = new System.Drawing.Point(240, 32);
			this.comboBoxAcousticCenter.Name = "comboBoxAcousticCenter";
			this.comboBoxAcousticCenter.Size = new System.Drawing.Size(56, 21);
			this.comboBoxAcousticCenter.TabIndex = 6;
			this.comboBoxAcousticCenter.Click += new System.EventHandler(this.comboBoxAcousticCenter_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(28, 80);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(276, 21);
			this.label2.TabIndex = 7;
			this.label2.Text = "Distribute Acoustic Centers along Height of Column";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label2.Click += new System.EventHandler(this.label2_Click);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(28, 132);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(276, 21);
			this.label3.TabIndex = 8;
			this.label3.Text = "Keep existing Acoustic Centers.";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label3.Click += new System.EventHandler(this.label3_Click);
			// 
			// FormAutoFocus
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(310, 207);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.comboBoxAcousticCenter);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.radioButtonUserDefined);
			this.Controls.Add(this.radioButtonMaxPower);
			this.Controls.Add(this.radioButtonMaxCoherence);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAutoFocus";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "  Auto-Focus";
			this.ResumeLayout(false);

		}
		#endregion

		private void radioButtons_CheckedChanged(object sender, EventArgs e)
		{
			// All three radio buttons share this handler, so the combo box follows every change of
			// choice.
			comboBoxAcousticCenter.Enabled = radioButtonMaxCoherence.Checked;
		}

		private void label3_Click(object sender, EventArgs e)
		{
			radioButtonUserDefined.Checked = true;
		}

		private void label2_Click(object sender, EventArgs e)
		{
			// Clicking the label does not select max power while the constructor has disabled it.
			if (radioButtonMaxPower.Enabled)
			{
				radioButtonMaxPower.Checked = true;
			}
		}

		private void label1_Click(object sender, EventArgs e)
		{
			radioButtonMaxCoherence.Checked = true;
		}

		private void comboBoxAcousticCenter_Click(object sender, EventArgs e)
		{
			if (!comboBoxAcousticCenter.Enabled)
			{
				radioButtonMaxCoherence.Checked = true; ;
			}
		}
	}
}

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BeamWare2
{
    partial class FormOptions
    {
        /// Required designer variable.
        private System.ComponentModel.IContainer components = null;
                private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPageSettings;
		private System.Windows.Forms.TabPage tabPageNetwork;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.TabPage tabPageAppearance;
		private System.Windows.Forms.TabPage tabPageScales;
		private System.Windows.Forms.ComboBox comboBoxUnits;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox textBoxEarHeight;
		private System.Windows.Forms.Label labelEarHeight;
		private System.Windows.Forms.CheckBox checkBoxDrawAxis;
		private System.Windows.Forms.CheckBox checkBoxDrawGrid;
		private System.Windows.Forms.CheckBox checkBoxOpeningAngle;
		private System.Windows.Forms.CheckBox checkBoxSteeringAngle;
		private System.Windows.Forms.CheckBox checkBoxDrawFocalPoints;
		private System.Windows.Forms.CheckBox checkBoxDrawLevelLines;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox checkBoxShowThirds;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.ComboBox comboBoxRange;
		private System.Windows.Forms.ComboBox comboBoxRoundUp;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioButtonScaleFixedRange;
		private System.Windows.Forms.RadioButton radioButtonScaleManually;
		private System.Windows.Forms.RadioButton radioButtonScaleAutomatically;
		private System.Windows.Forms.TextBox textBoxLevelViewLowerLimit;
		private System.Windows.Forms.TextBox textBoxLevelViewUpperLimit;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox textBoxMappingLowerLimit;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox textBoxMappingUpperLimit;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox checkBoxHorizontalOpeningAngle;
        private System.Windows.Forms.Panel panelRHPorts;
        private System.Windows.Forms.Button buttonAddPort;
        private System.Windows.Forms.TabPage tabPageMonitoring;
        private System.Windows.Forms.NumericUpDown numericUpDownCheckInterval;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox checkBoxKeepConnection;
        private System.Windows.Forms.Button buttonBrowseSound;
        private System.Windows.Forms.TextBox textBoxMonitoringErrorSound;
        private System.Windows.Forms.Label label15;
        private OpenFileDialog openFileDialog1;

        /// Clean up any resources being used.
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
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOptions));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageSettings = new System.Windows.Forms.TabPage();
            this.textBoxEarHeight = new System.Windows.Forms.TextBox();
            this.labelEarHeight = new System.Windows.Forms.Label();
            this.comboBoxUnits = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tabPageAppearance = new System.Windows.Forms.TabPage();
            this.label13 = new System.Windows.Forms.Label();
            this.checkBoxHorizontalOpeningAngle = new System.Windows.Forms.CheckBox();
            this.checkBoxShowThirds = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.checkBoxDrawAxis = new System.Windows.Forms.CheckBox();
            this.checkBoxDrawGrid = new System.Windows.Forms.CheckBox();
            this.checkBoxOpeningAngle = new System.Windows.Forms.CheckBox();
            this.checkBoxSteeringAngle = new System.Windows.Forms.CheckBox();
            this.checkBoxDrawFocalPoints = new System.Windows.Forms.CheckBox();
            this.checkBoxDrawLevelLines = new System.Windows.Forms.CheckBox();
            this.tabPageScales = new System.Windows.Forms.TabPage();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxMappingLowerLimit = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxMappingUpperLimit = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxRange = new System.Windows.Forms.ComboBox();
            this.comboBoxRoundUp = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonScaleFixedRange = new System.Windows.Forms.RadioButton();
            this.radioButtonScaleManually = new System.Windows.Forms.RadioButton();
            this.radioButtonScaleAutomatically = new System.Windows.Forms.RadioButton();
            this.textBoxLevelViewLowerLimit = new System.Windows.Forms.TextBox();
            this.textBoxLevelViewUpperLimit = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tabPageNetwork = new System.Windows.Forms.TabPage();
            this.panelRHPorts = new System.Windows.Forms.Panel();
            this.buttonAddPort = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tabPageMonitoring = new System.Windows.Forms.TabPage();
            this.buttonBrowseSound = new System.Windows.Forms.Button();
            this.textBoxMonitoringErrorSound = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.checkBoxKeepConnection = new System.Windows.Forms.CheckBox();
            this.numericUpDownCheckInterval = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.tabControl1.SuspendLayout();
            this.tabPageSettings.SuspendLayout();
            this.tabPageAppearance.SuspendLayout();
            this.tabPageScales.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPageNetwork.SuspendLayout();
            this.tabPageMonitoring.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCheckInterval)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageSettings);
            this.tabControl1.Controls.Add(this.tabPageAppearance);
            this.tabControl1.Controls.Add(this.tabPageScales);
            this.tabControl1.Controls.Add(this.tabPageNetwork);
            this.tabControl1.Controls.Add(this.tabPageMonitoring);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabControl1.Location = new System.Drawing.Point(4, 4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(448, 232);
            this.tabControl1.TabIndex = 0;
            // 
            // tabPageSettings
            // 
            this.tabPageSettings.Controls.Add(this.textBoxEarHeight);
            this.tabPageSettings.Controls.Add(this.labelEarHeight);
            this.tabPageSettings.Controls.Add(this.comboBoxUnits);
            this.tabPageSettings.Controls.Add(this.label5);
            this.tabPageSettings.Location = new System.Drawing.Point(4, 22);
            this.tabPageSettings.Name = "tabPageSettings";
            this.tabPageSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSettings.Size = new System.Drawing.Size(440, 206);
            this.tabPageSettings.TabIndex = 0;
            this.tabPageSettings.Text = "Settings";
            this.tabPageSettings.UseVisualStyleBackColor = true;
            // 
            // textBoxEarHeight
            // 
            this.textBoxEarHeight.Location = new System.Drawing.Point(210, 91);
            this.textBoxEarHeight.Name = "textBoxEarHeight";
            this.textBoxEarHeight.Size = new System.Drawing.Size(44, 20);
            this.textBoxEarHeight.TabIndex = 16;
            this.textBoxEarHeight.Text = "textBoxEarHeight";
            // 
            // labelEarHeight
            // 
            this.labelEarHeight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelEarHeight.Location = new System.Drawing.Point(92, 91);
            this.labelEarHeight.Name = "labelEarHeight";
            this.labelEarHeight.Size = new System.Drawing.Size(120, 20);
            this.labelEarHeight.TabIndex = 15;
            this.labelEarHeight.Text = "Default Ear Height [m]:";
            this.labelEarHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxUnits
            // 
            this.comboBoxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUnits.ItemHeight = 13;
            this.comboBoxUnits.Items.AddRange(new object[] {
            "Metric (m, kg, °C)",
            "Imperial (ft, lbs, °F)"});
            this.comboBoxUnits.Location = new System.Drawing.Point(210, 67);
            this.comboBoxUnits.Name = "comboBoxUnits";
            this.comboBoxUnits.Size = new System.Drawing.Size(121, 21);
            this.comboBoxUnits.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(92, 67);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(64, 24);
            this.label5.TabIndex = 2;
            this.label5.Text = "Units:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageAppearance
            // 
            this.tabPageAppearance.Controls.Add(this.label13);
            this.tabPageAppearance.Controls.Add(this.checkBoxHorizontalOpeningAngle);
            this.tabPageAppearance.Controls.Add(this.checkBoxShowThirds);
            this.tabPageAppearance.Controls.Add(this.label17);
            this.tabPageAppearance.Controls.Add(this.label6);
            this.tabPageAppearance.Controls.Add(this.checkBoxDrawAxis);
            this.tabPageAppearance.Controls.Add(this.checkBoxDrawGrid);
            this.tabPageAppearance.Controls.Add(this.checkBoxOpeningAngle);
            this.tabPageAppearance.Controls.Add(this.checkBoxSteeringAngle);
            this.tabPageAppearance.Controls.Add(this.checkBoxDrawFocalPoints);
            this.tabPageAppearance.Controls.Add(this.checkBoxDrawLevelLines);
            this.tabPageAppearance.Location = new System.Drawing.Point(4, 22);
            this.tabPageAppearance.Name = "tabPageAppearance";
            this.tabPageAppearance.Size = new System.Drawing.Size(440, 206);
            this.tabPageAppearance.TabIndex = 2;
            this.tabPageAppearance.Text = "Appearance";
            this.tabPageAppearance.UseVisualStyleBackColor = true;
            // 
            // label13
            // 
            this.label13.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label13.Location = new System.Drawing.Point(57, 101);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(208, 16);
            this.label13.TabIndex = 18;
            this.label13.Text = "Appearance of layout view: ";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxHorizontalOpeningAngle
            // 
            this.checkBoxHorizontalOpeningAngle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxHorizontalOpeningAngle.Location = new System.Drawing.Point(71, 126);
            this.checkBoxHorizontalOpeningAngle.Name = "checkBoxHorizontalOpeningAngle";
            this.checkBoxHorizontalOpeningAngle.Size = new System.Drawing.Size(152, 24);
            this.checkBoxHorizontalOpeningAngle.TabIndex = 17;
            this.checkBoxHorizontalOpeningAngle.Text = "Horizontal Opening Angle";
            // 
            // checkBoxShowThirds
            // 
            this.checkBoxShowThirds.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxShowThirds.Location = new System.Drawing.Point(167, 161);
            this.checkBoxShowThirds.Name = "checkBoxShowThirds";
            this.checkBoxShowThirds.Size = new System.Drawing.Size(152, 24);
            this.checkBoxShowThirds.TabIndex = 15;
            this.checkBoxShowThirds.Text = "Show 1/3rd Octaves";
            // 
            // label17
            // 
            this.label17.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label17.Location = new System.Drawing.Point(57, 160);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(64, 24);
            this.label17.TabIndex = 16;
            this.label17.Text = "Advanced:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(57, 15);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(208, 16);
            this.label6.TabIndex = 14;
            this.label6.Text = "Appearance of main (mapping) plot: ";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxDrawAxis
            // 
            this.checkBoxDrawAxis.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxDrawAxis.Location = new System.Drawing.Point(271, 40);
            this.checkBoxDrawAxis.Name = "checkBoxDrawAxis";
            this.checkBoxDrawAxis.Size = new System.Drawing.Size(96, 24);
            this.checkBoxDrawAxis.TabIndex = 12;
            this.checkBoxDrawAxis.Text = "Axis";
            // 
            // checkBoxDrawGrid
            // 
            this.checkBoxDrawGrid.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxDrawGrid.Location = new System.Drawing.Point(167, 40);
            this.checkBoxDrawGrid.Name = "checkBoxDrawGrid";
            this.checkBoxDrawGrid.Size = new System.Drawing.Size(56, 24);
            this.checkBoxDrawGrid.TabIndex = 10;
            this.checkBoxDrawGrid.Text = "Grid";
            // 
            // checkBoxOpeningAngle
            // 
            this.checkBoxOpeningAngle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxOpeningAngle.Location = new System.Drawing.Point(271, 64);
            this.checkBoxOpeningAngle.Name = "checkBoxOpeningAngle";
            this.checkBoxOpeningAngle.Size = new System.Drawing.Size(104, 24);
            this.checkBoxOpeningAngle.TabIndex = 13;
            this.checkBoxOpeningAngle.Text = "Opening Angle";
            // 
            // checkBoxSteeringAngle
            // 
            this.checkBoxSteeringAngle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxSteeringAngle.Location = new System.Drawing.Point(167, 64);
            this.checkBoxSteeringAngle.Name = "checkBoxSteeringAngle";
            this.checkBoxSteeringAngle.Size = new System.Drawing.Size(104, 24);
            this.checkBoxSteeringAngle.TabIndex = 11;
            this.checkBoxSteeringAngle.Text = "Steering Angle";
            // 
            // checkBoxDrawFocalPoints
            // 
            this.checkBoxDrawFocalPoints.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxDrawFocalPoints.Location = new System.Drawing.Point(71, 64);
            this.checkBoxDrawFocalPoints.Name = "checkBoxDrawFocalPoints";
            this.checkBoxDrawFocalPoints.Size = new System.Drawing.Size(88, 24);
            this.checkBoxDrawFocalPoints.TabIndex = 9;
            this.checkBoxDrawFocalPoints.Text = "Focal Points";
            // 
            // checkBoxDrawLevelLines
            // 
            this.checkBoxDrawLevelLines.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkBoxDrawLevelLines.Location = new System.Drawing.Point(71, 40);
            this.checkBoxDrawLevelLines.Name = "checkBoxDrawLevelLines";
            this.checkBoxDrawLevelLines.Size = new System.Drawing.Size(88, 24);
            this.checkBoxDrawLevelLines.TabIndex = 8;
            this.checkBoxDrawLevelLines.Text = "Level Lines";
            // 
            // tabPageScales
            // 
            this.tabPageScales.Controls.Add(this.groupBox3);
            this.tabPageScales.Controls.Add(this.groupBox1);
            this.tabPageScales.Location = new System.Drawing.Point(4, 22);
            this.tabPageScales.Name = "tabPageScales";
            this.tabPageScales.Size = new System.Drawing.Size(440, 206);
            this.tabPageScales.TabIndex = 3;
            this.tabPageScales.Text = "Scales";
            this.tabPageScales.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.textBoxMappingLowerLimit);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.textBoxMappingUpperLimit);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Location = new System.Drawing.Point(237, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(203, 200);
            this.groupBox3.TabIndex = 19;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Color Legend";
            // 
            // label8
            // 
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(16, 46);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(96, 20);
            this.label8.TabIndex = 7;
            this.label8.Text = "Upper Limit [dB]:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxMappingLowerLimit
            // 
            this.textBoxMappingLowerLimit.Location = new System.Drawing.Point(120, 70);
            this.textBoxMappingLowerLimit.Name = "textBoxMappingLowerLimit";
            this.textBoxMappingLowerLimit.Size = new System.Drawing.Size(64, 20);
            this.textBoxMappingLowerLimit.TabIndex = 17;
            this.textBoxMappingLowerLimit.Text = "textBox1";
            // 
            // label9
            // 
            this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label9.Location = new System.Drawing.Point(16, 70);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(96, 20);
            this.label9.TabIndex = 6;
            this.label9.Text = "Lower Limit [dB]:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxMappingUpperLimit
            // 
            this.textBoxMappingUpperLimit.Location = new System.Drawing.Point(120, 46);
            this.textBoxMappingUpperLimit.Name = "textBoxMappingUpperLimit";
            this.textBoxMappingUpperLimit.Size = new System.Drawing.Size(64, 20);
            this.textBoxMappingUpperLimit.TabIndex = 16;
            this.textBoxMappingUpperLimit.Text = "textBox2";
            // 
            // label10
            // 
            this.label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label10.Location = new System.Drawing.Point(16, 24);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(112, 20);
            this.label10.TabIndex = 10;
            this.label10.Text = "Scaling for Mapping:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBoxRange);
            this.groupBox1.Controls.Add(this.comboBoxRoundUp);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.radioButtonScaleFixedRange);
            this.groupBox1.Controls.Add(this.radioButtonScaleManually);
            this.groupBox1.Controls.Add(this.radioButtonScaleAutomatically);
            this.groupBox1.Controls.Add(this.textBoxLevelViewLowerLimit);
            this.groupBox1.Controls.Add(this.textBoxLevelViewUpperLimit);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(8, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(213, 200);
            this.groupBox1.TabIndex = 17;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Scale Level Views";
            // 
            // comboBoxRange
            // 
            this.comboBoxRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRange.Items.AddRange(new object[] {
            "5",
            "10",
            "20",
            "30",
            "60"});
            this.comboBoxRange.Location = new System.Drawing.Point(137, 172);
            this.comboBoxRange.Name = "comboBoxRange";
            this.comboBoxRange.Size = new System.Drawing.Size(64, 21);
            this.comboBoxRange.TabIndex = 6;
            // 
            // comboBoxRoundUp
            // 
            this.comboBoxRoundUp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxRoundUp.Items.AddRange(new object[] {
            "1",
            "5",
            "10"});
            this.comboBoxRoundUp.Location = new System.Drawing.Point(137, 149);
            this.comboBoxRoundUp.Name = "comboBoxRoundUp";
            this.comboBoxRoundUp.Size = new System.Drawing.Size(64, 21);
            this.comboBoxRoundUp.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(33, 172);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 21);
            this.label2.TabIndex = 10;
            this.label2.Text = "Show Range [dB]:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(33, 148);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(120, 21);
            this.label1.TabIndex = 9;
            this.label1.Text = "Round Up [dB]:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radioButtonScaleFixedRange
            // 
            this.radioButtonScaleFixedRange.Location = new System.Drawing.Point(16, 125);
            this.radioButtonScaleFixedRange.Name = "radioButtonScaleFixedRange";
            this.radioButtonScaleFixedRange.Size = new System.Drawing.Size(104, 20);
            this.radioButtonScaleFixedRange.TabIndex = 2;
            this.radioButtonScaleFixedRange.Text = "Fixed Range";
            this.radioButtonScaleFixedRange.CheckedChanged += new System.EventHandler(this.radioButtonScale_CheckedChanged);
            // 
            // radioButtonScaleManually
            // 
            this.radioButtonScaleManually.Checked = true;
            this.radioButtonScaleManually.Location = new System.Drawing.Point(16, 50);
            this.radioButtonScaleManually.Name = "radioButtonScaleManually";
            this.radioButtonScaleManually.Size = new System.Drawing.Size(104, 20);
            this.radioButtonScaleManually.TabIndex = 1;
            this.radioButtonScaleManually.TabStop = true;
            this.radioButtonScaleManually.Text = "Fixed Limits";
            this.radioButtonScaleManually.CheckedChanged += new System.EventHandler(this.radioButtonScale_CheckedChanged);
            // 
            // radioButtonScaleAutomatically
            // 
            this.radioButtonScaleAutomatically.Location = new System.Drawing.Point(16, 24);
            this.radioButtonScaleAutomatically.Name = "radioButtonScaleAutomatically";
            this.radioButtonScaleAutomatically.Size = new System.Drawing.Size(120, 16);
            this.radioButtonScaleAutomatically.TabIndex = 0;
            this.radioButtonScaleAutomatically.Text = "Automatically";
            this.radioButtonScaleAutomatically.CheckedChanged += new System.EventHandler(this.radioButtonScale_CheckedChanged);
            // 
            // textBoxLevelViewLowerLimit
            // 
            this.textBoxLevelViewLowerLimit.Location = new System.Drawing.Point(137, 96);
            this.textBoxLevelViewLowerLimit.Name = "textBoxLevelViewLowerLimit";
            this.textBoxLevelViewLowerLimit.Size = new System.Drawing.Size(64, 20);
            this.textBoxLevelViewLowerLimit.TabIndex = 4;
            this.textBoxLevelViewLowerLimit.Text = "textBox1";
            // 
            // textBoxLevelViewUpperLimit
            // 
            this.textBoxLevelViewUpperLimit.Location = new System.Drawing.Point(137, 73);
            this.textBoxLevelViewUpperLimit.Name = "textBoxLevelViewUpperLimit";
            this.textBoxLevelViewUpperLimit.Size = new System.Drawing.Size(64, 20);
            this.textBoxLevelViewUpperLimit.TabIndex = 3;
            this.textBoxLevelViewUpperLimit.Text = "textBox2";
            // 
            // label4
            // 
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(33, 73);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 20);
            this.label4.TabIndex = 7;
            this.label4.Text = "Upper Limit [dB]:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(33, 97);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 20);
            this.label3.TabIndex = 8;
            this.label3.Text = "Lower Limit [dB]:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageNetwork
            // 
            this.tabPageNetwork.Controls.Add(this.panelRHPorts);
            this.tabPageNetwork.Controls.Add(this.buttonAddPort);
            this.tabPageNetwork.Controls.Add(this.label12);
            this.tabPageNetwork.Controls.Add(this.label11);
            this.tabPageNetwork.Controls.Add(this.label7);
            this.tabPageNetwork.Location = new System.Drawing.Point(4, 22);
            this.tabPageNetwork.Name = "tabPageNetwork";
            this.tabPageNetwork.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageNetwork.Size = new System.Drawing.Size(440, 206);
            this.tabPageNetwork.TabIndex = 1;
            this.tabPageNetwork.Text = "Network";
            this.tabPageNetwork.UseVisualStyleBackColor = true;
            // 
            // panelRHPorts
            // 
            this.panelRHPorts.AutoScroll = true;
            this.panelRHPorts.Location = new System.Drawing.Point(0, 34);
            this.panelRHPorts.Name = "panelRHPorts";
            this.panelRHPorts.Size = new System.Drawing.Size(440, 137);
            this.panelRHPorts.TabIndex = 7;
            // 
            // buttonAddPort
            // 
            this.buttonAddPort.Location = new System.Drawing.Point(176, 177);
            this.buttonAddPort.Name = "buttonAddPort";
            this.buttonAddPort.Size = new System.Drawing.Size(94, 23);
            this.buttonAddPort.TabIndex = 6;
            this.buttonAddPort.Text = "Add COM-Port";
            this.buttonAddPort.UseVisualStyleBackColor = true;
            this.buttonAddPort.Click += new System.EventHandler(this.buttonAddPort_Click);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(302, 18);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(63, 13);
            this.label12.TabIndex = 4;
            this.label12.Text = "Last HWID:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(247, 18);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(29, 13);
            this.label11.TabIndex = 2;
            this.label11.Text = "First:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 18);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(56, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "COM-Port:";
            // 
            // tabPageMonitoring
            // 
            this.tabPageMonitoring.Controls.Add(this.buttonBrowseSound);
            this.tabPageMonitoring.Controls.Add(this.textBoxMonitoringErrorSound);
            this.tabPageMonitoring.Controls.Add(this.label15);
            this.tabPageMonitoring.Controls.Add(this.checkBoxKeepConnection);
            this.tabPageMonitoring.Controls.Add(this.numericUpDownCheckInterval);
            this.tabPageMonitoring.Controls.Add(this.label14);
            this.tabPageMonitoring.Location = new System.Drawing.Point(4, 22);
            this.tabPageMonitoring.Name = "tabPageMonitoring";
            this.tabPageMonitoring.Size = new System.Drawing.Size(440, 206);
            this.tabPageMonitoring.TabIndex = 4;
            this.tabPageMonitoring.Text = "Monitoring";
            this.tabPageMonitoring.UseVisualStyleBackColor = true;
            // 
            // buttonBrowseSound
            // 
            this.buttonBrowseSound.Location = new System.Drawing.Point(340, 102);
            this.buttonBrowseSound.Name = "buttonBrowseSound";
            this.buttonBrowseSound.Size = new System.Drawing.Size(25, 23);
            this.buttonBrowseSound.TabIndex = 12;
            this.buttonBrowseSound.Text = "...";
            this.buttonBrowseSound.UseVisualStyleBackColor = true;
            this.buttonBrowseSound.Click += new System.EventHandler(this.buttonBrowseSound_Click);
            // 
            // textBoxMonitoringErrorSound
            // 
            this.textBoxMonitoringErrorSound.Location = new System.Drawing.Point(78, 104);
            this.textBoxMonitoringErrorSound.Name = "textBoxMonitoringErrorSound";
            this.textBoxMonitoringErrorSound.ReadOnly = true;
            this.textBoxMonitoringErrorSound.Size = new System.Drawing.Size(256, 20);
            this.textBoxMonitoringErrorSound.TabIndex = 10;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(75, 88);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(81, 13);
            this.label15.TabIndex = 9;
            this.label15.Text = "Sound on Error:";
            // 
            // checkBoxKeepConnection
            // 
            this.checkBoxKeepConnection.AutoSize = true;
            this.checkBoxKeepConnection.Location = new System.Drawing.Point(78, 54);
            this.checkBoxKeepConnection.Name = "checkBoxKeepConnection";
            this.checkBoxKeepConnection.Size = new System.Drawing.Size(231, 17);
            this.checkBoxKeepConnection.TabIndex = 8;
            this.checkBoxKeepConnection.Text = "Keep serial port connected while monitoring";
            this.checkBoxKeepConnection.UseVisualStyleBackColor = true;
            // 
            // numericUpDownCheckInterval
            // 
            this.numericUpDownCheckInterval.Location = new System.Drawing.Point(216, 28);
            this.numericUpDownCheckInterval.Maximum = new decimal(new int[] {
            14400,
            0,
            0,
            0});
            this.numericUpDownCheckInterval.Name = "numericUpDownCheckInterval";
            this.numericUpDownCheckInterval.Size = new System.Drawing.Size(70, 20);
            this.numericUpDownCheckInterval.TabIndex = 6;
            this.numericUpDownCheckInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericUpDownCheckInterval.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            // 
            // label14
            // 
            this.label14.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label14.Location = new System.Drawing.Point(75, 24);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(105, 24);
            this.label14.TabIndex = 4;
            this.label14.Text = "Check-Interval [s]:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(135, 238);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(247, 238);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "wav";
            this.openFileDialog1.Filter = "WAV-Files (*.wav)|*.wav|All Files (*.*)|*.*";
            this.openFileDialog1.Title = "Sound on Monitoring Error";
            // 
            // FormOptions
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(456, 273);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOptions";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "  ALREVIO BeamWare II Options";
            this.tabControl1.ResumeLayout(false);
            this.tabPageSettings.ResumeLayout(false);
            this.tabPageSettings.PerformLayout();
            this.tabPageAppearance.ResumeLayout(false);
            this.tabPageScales.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPageNetwork.ResumeLayout(false);
            this.tabPageNetwork.PerformLayout();
            this.tabPageMonitoring.ResumeLayout(false);
            this.tabPageMonitoring.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCheckInterval)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}

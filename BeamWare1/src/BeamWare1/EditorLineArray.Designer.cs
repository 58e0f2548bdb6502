namespace BeamWare1
{
    partial class EditorLineArray
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label12;
        public SBComboTextBox comboBoxSetup;
        private System.Windows.Forms.TextBox textBoxAngleFixing;
        private System.Windows.Forms.TextBox textBoxPickY;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox textBoxPickX;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labelRemainingHelper1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelPosition;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton radioButtonDegrees1;
        private System.Windows.Forms.TextBox textBoxDegrees1;
        private System.Windows.Forms.TextBox textBoxHeightFromFloor1;
        private System.Windows.Forms.TextBox textBoxDistanceFromFront1;
        private System.Windows.Forms.RadioButton radioButtonFocalPoint1;
        private System.Windows.Forms.TrackBar trackBarCenter1;
        private Crownwood.Magic.Controls.BorderForControl borderForControlCenter1;
        public System.Windows.Forms.GroupBox groupBoxLobeParameter1;
        private System.Windows.Forms.ComboBox comboBoxCenter1;
        private System.Windows.Forms.Label labelLobeShape;
        private System.Windows.Forms.ComboBox comboBoxLobeSize1;
        public System.Windows.Forms.ComboBox comboBoxLobeCount;
        public System.Windows.Forms.Button buttonAutoFocus;
        private System.Windows.Forms.Panel panelBeamParameters;
        private System.Windows.Forms.Button buttonFocalPointColor;
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.ComboBox comboBoxArrays;
        public System.Windows.Forms.GroupBox groupBoxPreEQ;
        public System.Windows.Forms.CheckBox checkBoxPreEQ3;
        public System.Windows.Forms.CheckBox checkBoxPreEQ2;
        public System.Windows.Forms.CheckBox checkBoxPreEQ1;
        public System.Windows.Forms.ComboBox comboBoxHighPassFreq;
        public System.Windows.Forms.Label label3;
        public System.Collections.Generic.List<EditorLobeParameter> groupBoxLobeParameters;
        private System.Windows.Forms.Panel panelAutoFocus;
        private System.Windows.Forms.Button showDetailsButton;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            SBTools.UnitChangedEvent -= new UnitChangedEventHandler(updateUnits);
            SBTools.DetailedBeamControlChangedEvent -= new UnitChangedEventHandler(SBTools_DetailedBeamControlChangedEvent);
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.showDetailsButton = new System.Windows.Forms.Button();
            this.panelAutoFocus = new System.Windows.Forms.Panel();
            this.buttonAutoFocus = new System.Windows.Forms.Button();
            this.labelLobeShape = new System.Windows.Forms.Label();
            this.comboBoxLobeCount = new System.Windows.Forms.ComboBox();
            this.groupBoxPreEQ = new System.Windows.Forms.GroupBox();
            this.checkBoxPreEQ3 = new System.Windows.Forms.CheckBox();
            this.checkBoxPreEQ2 = new System.Windows.Forms.CheckBox();
            this.checkBoxPreEQ1 = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxArrays = new System.Windows.Forms.ComboBox();
            this.panelBeamParameters = new System.Windows.Forms.Panel();
            this.groupBoxLobeParameter1 = new System.Windows.Forms.GroupBox();
            this.comboBoxHighPassFreq = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonFocalPointColor = new System.Windows.Forms.Button();
            this.comboBoxCenter1 = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.radioButtonFocalPoint1 = new System.Windows.Forms.RadioButton();
            this.radioButtonDegrees1 = new System.Windows.Forms.RadioButton();
            this.textBoxDistanceFromFront1 = new System.Windows.Forms.TextBox();
            this.textBoxHeightFromFloor1 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxDegrees1 = new System.Windows.Forms.TextBox();
            this.trackBarCenter1 = new System.Windows.Forms.TrackBar();
            this.borderForControlCenter1 = new Crownwood.Magic.Controls.BorderForControl();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBoxLobeSize1 = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxAngleFixing = new System.Windows.Forms.TextBox();
            this.labelRemainingHelper1 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.textBoxPickY = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBoxPickX = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.labelPosition = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.comboBoxSetup = new BeamWare1.SBComboTextBox();
            this.panel1.SuspendLayout();
            this.panelAutoFocus.SuspendLayout();
            this.groupBoxPreEQ.SuspendLayout();
            this.panelBeamParameters.SuspendLayout();
            this.groupBoxLobeParameter1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCenter1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.AutoScrollMinSize = new System.Drawing.Size(221, 340);
            this.panel1.Controls.Add(this.showDetailsButton);
            this.panel1.Controls.Add(this.panelAutoFocus);
            this.panel1.Controls.Add(this.groupBoxPreEQ);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.comboBoxArrays);
            this.panel1.Controls.Add(this.comboBoxSetup);
            this.panel1.Controls.Add(this.panelBeamParameters);
            this.panel1.Controls.Add(this.textBoxAngleFixing);
            this.panel1.Controls.Add(this.labelRemainingHelper1);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.textBoxPickY);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.textBoxPickX);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.labelPosition);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(221, 537);
            this.panel1.TabIndex = 28;
            // 
            // showDetailsButton
            // 
            this.showDetailsButton.Location = new System.Drawing.Point(62, 115);
            this.showDetailsButton.Name = "showDetailsButton";
            this.showDetailsButton.Size = new System.Drawing.Size(97, 23);
            this.showDetailsButton.TabIndex = 1014;
            this.showDetailsButton.Text = "Show Details";
            this.showDetailsButton.UseVisualStyleBackColor = true;
            this.showDetailsButton.Visible = false;
            this.showDetailsButton.Click += new System.EventHandler(this.showDetailsButton_Click);
            // 
            // panelAutoFocus
            // 
            this.panelAutoFocus.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.panelAutoFocus.Controls.Add(this.buttonAutoFocus);
            this.panelAutoFocus.Controls.Add(this.labelLobeShape);
            this.panelAutoFocus.Controls.Add(this.comboBoxLobeCount);
            this.panelAutoFocus.Location = new System.Drawing.Point(12, 126);
            this.panelAutoFocus.Name = "panelAutoFocus";
            this.panelAutoFocus.Size = new System.Drawing.Size(198, 35);
            this.panelAutoFocus.TabIndex = 1013;
            // 
            // buttonAutoFocus
            // 
            this.buttonAutoFocus.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonAutoFocus.Location = new System.Drawing.Point(126, 6);
            this.buttonAutoFocus.Name = "buttonAutoFocus";
            this.buttonAutoFocus.Size = new System.Drawing.Size(72, 21);
            this.buttonAutoFocus.TabIndex = 1008;
            this.buttonAutoFocus.Text = "Auto-Focus";
            this.buttonAutoFocus.UseVisualStyleBackColor = true;
            this.buttonAutoFocus.Visible = false;
            // 
            // labelLobeShape
            // 
            this.labelLobeShape.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelLobeShape.AutoSize = true;
            this.labelLobeShape.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelLobeShape.Location = new System.Drawing.Point(1, 9);
            this.labelLobeShape.Name = "labelLobeShape";
            this.labelLobeShape.Size = new System.Drawing.Size(42, 13);
            this.labelLobeShape.TabIndex = 68;
            this.labelLobeShape.Text = "Beams:";
            this.labelLobeShape.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxLobeCount
            // 
            this.comboBoxLobeCount.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.comboBoxLobeCount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLobeCount.Location = new System.Drawing.Point(66, 6);
            this.comboBoxLobeCount.Name = "comboBoxLobeCount";
            this.comboBoxLobeCount.Size = new System.Drawing.Size(54, 21);
            this.comboBoxLobeCount.TabIndex = 7;
            this.comboBoxLobeCount.SelectedIndexChanged += new System.EventHandler(this.comboBoxLobeCount_SelectedIndexChanged);
            // 
            // groupBoxPreEQ
            // 
            this.groupBoxPreEQ.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.groupBoxPreEQ.Location = new System.Drawing.Point(12, 84);
            this.groupBoxPreEQ.Name = "groupBoxPreEQ";
            this.groupBoxPreEQ.Size = new System.Drawing.Size(198, 41);
            this.groupBoxPreEQ.TabIndex = 1012;
            this.groupBoxPreEQ.TabStop = false;
            this.groupBoxPreEQ.Text = "Normalize Beam EQ";
            this.groupBoxPreEQ.Visible = false;
            // 
            // checkBoxPreEQ3
            // 
            this.checkBoxPreEQ3.AutoSize = true;
            this.checkBoxPreEQ3.Location = new System.Drawing.Point(134, 19);
            this.checkBoxPreEQ3.Name = "checkBoxPreEQ3";
            this.checkBoxPreEQ3.Size = new System.Drawing.Size(64, 21);
            this.checkBoxPreEQ3.TabIndex = 2;
            this.checkBoxPreEQ3.Tag = "2";
            this.checkBoxPreEQ3.Text = "Area 3";
            this.checkBoxPreEQ3.UseVisualStyleBackColor = true;
            this.checkBoxPreEQ3.CheckedChanged += new System.EventHandler(this.checkBoxPreEQ_CheckedChanged);
            // 
            // checkBoxPreEQ2
            // 
            this.checkBoxPreEQ2.AutoSize = true;
            this.checkBoxPreEQ2.Location = new System.Drawing.Point(71, 19);
            this.checkBoxPreEQ2.Name = "checkBoxPreEQ2";
            this.checkBoxPreEQ2.Size = new System.Drawing.Size(64, 21);
            this.checkBoxPreEQ2.TabIndex = 1;
            this.checkBoxPreEQ2.Tag = "1";
            this.checkBoxPreEQ2.Text = "Area 2";
            this.checkBoxPreEQ2.UseVisualStyleBackColor = true;
            this.checkBoxPreEQ2.CheckedChanged += new System.EventHandler(this.checkBoxPreEQ_CheckedChanged);
            // 
            // checkBoxPreEQ1
            // 
            this.checkBoxPreEQ1.AutoSize = true;
            this.checkBoxPreEQ1.Location = new System.Drawing.Point(8, 19);
            this.checkBoxPreEQ1.Name = "checkBoxPreEQ1";
            this.checkBoxPreEQ1.Size = new System.Drawing.Size(64, 21);
            this.checkBoxPreEQ1.TabIndex = 0;
            this.checkBoxPreEQ1.Tag = "0";
            this.checkBoxPreEQ1.Text = "Area 1";
            this.checkBoxPreEQ1.UseVisualStyleBackColor = true;
            this.checkBoxPreEQ1.CheckedChanged += new System.EventHandler(this.checkBoxPreEQ_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(244, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 20);
            this.label1.TabIndex = 1011;
            this.label1.Text = "Array:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label1.Visible = false;
            // 
            // comboBoxArrays
            // 
            this.comboBoxArrays.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.comboBoxArrays.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArrays.FormattingEnabled = true;
            this.comboBoxArrays.Location = new System.Drawing.Point(298, 5);
            this.comboBoxArrays.Name = "comboBoxArrays";
            this.comboBoxArrays.Size = new System.Drawing.Size(141, 21);
            this.comboBoxArrays.TabIndex = 1010;
            this.comboBoxArrays.Visible = false;
            // 
            // panelBeamParameters
            // 
            this.panelBeamParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelBeamParameters.AutoScroll = true;
            this.panelBeamParameters.Controls.Add(this.groupBoxLobeParameter1);
            this.panelBeamParameters.Location = new System.Drawing.Point(0, 161);
            this.panelBeamParameters.MinimumSize = new System.Drawing.Size(221, 180);
            this.panelBeamParameters.Name = "panelBeamParameters";
            this.panelBeamParameters.Size = new System.Drawing.Size(221, 328);
            this.panelBeamParameters.TabIndex = 1009;
            // 
            // groupBoxLobeParameter1
            // 
            this.groupBoxLobeParameter1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.groupBoxLobeParameter1.Controls.Add(this.comboBoxHighPassFreq);
            this.groupBoxLobeParameter1.Controls.Add(this.label3);
            this.groupBoxLobeParameter1.Controls.Add(this.buttonFocalPointColor);
            this.groupBoxLobeParameter1.Controls.Add(this.comboBoxCenter1);
            this.groupBoxLobeParameter1.Controls.Add(this.panel2);
            this.groupBoxLobeParameter1.Controls.Add(this.textBoxDistanceFromFront1);
            this.groupBoxLobeParameter1.Controls.Add(this.textBoxHeightFromFloor1);
            this.groupBoxLobeParameter1.Controls.Add(this.label8);
            this.groupBoxLobeParameter1.Controls.Add(this.label5);
            this.groupBoxLobeParameter1.Controls.Add(this.textBoxDegrees1);
            this.groupBoxLobeParameter1.Controls.Add(this.trackBarCenter1);
            this.groupBoxLobeParameter1.Controls.Add(this.borderForControlCenter1);
            this.groupBoxLobeParameter1.Controls.Add(this.label4);
            this.groupBoxLobeParameter1.Controls.Add(this.comboBoxLobeSize1);
            this.groupBoxLobeParameter1.Controls.Add(this.label2);
            this.groupBoxLobeParameter1.Location = new System.Drawing.Point(0, 3);
            this.groupBoxLobeParameter1.Margin = new System.Windows.Forms.Padding(0);
            this.groupBoxLobeParameter1.Name = "groupBoxLobeParameter1";
            this.groupBoxLobeParameter1.Padding = new System.Windows.Forms.Padding(0);
            this.groupBoxLobeParameter1.Size = new System.Drawing.Size(221, 176);
            this.groupBoxLobeParameter1.TabIndex = 8;
            this.groupBoxLobeParameter1.TabStop = false;
            this.groupBoxLobeParameter1.Text = "Beam Parameters Center 1";
            // 
            // comboBoxHighPassFreq
            // 
            this.comboBoxHighPassFreq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxHighPassFreq.FormattingEnabled = true;
            this.comboBoxHighPassFreq.Location = new System.Drawing.Point(107, 56);
            this.comboBoxHighPassFreq.Name = "comboBoxHighPassFreq";
            this.comboBoxHighPassFreq.Size = new System.Drawing.Size(57, 21);
            this.comboBoxHighPassFreq.TabIndex = 108;
            this.comboBoxHighPassFreq.SelectedIndexChanged += new System.EventHandler(this.comboBoxHighPassFreq_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(4, 55);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 20);
            this.label3.TabIndex = 109;
            this.label3.Text = "High-Pass at [Hz]:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonFocalPointColor
            // 
            this.buttonFocalPointColor.BackColor = System.Drawing.Color.Red;
            this.buttonFocalPointColor.Location = new System.Drawing.Point(4, 32);
            this.buttonFocalPointColor.Name = "buttonFocalPointColor";
            this.buttonFocalPointColor.Size = new System.Drawing.Size(21, 21);
            this.buttonFocalPointColor.TabIndex = 107;
            this.buttonFocalPointColor.UseVisualStyleBackColor = false;
            this.buttonFocalPointColor.Click += new System.EventHandler(this.buttonFocalPointColor_Click);
            // 
            // comboBoxCenter1
            // 
            this.comboBoxCenter1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCenter1.ItemHeight = 13;
            this.comboBoxCenter1.Items.AddRange(new object[] {
            "01"});
            this.comboBoxCenter1.Location = new System.Drawing.Point(167, 32);
            this.comboBoxCenter1.Name = "comboBoxCenter1";
            this.comboBoxCenter1.Size = new System.Drawing.Size(51, 21);
            this.comboBoxCenter1.TabIndex = 105;
            this.comboBoxCenter1.SelectedIndexChanged += new System.EventHandler(this.comboBoxCenter1_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.radioButtonFocalPoint1);
            this.panel2.Controls.Add(this.radioButtonDegrees1);
            this.panel2.Location = new System.Drawing.Point(4, 77);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(104, 48);
            this.panel2.TabIndex = 65;
            // 
            // radioButtonFocalPoint1
            // 
            this.radioButtonFocalPoint1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonFocalPoint1.Location = new System.Drawing.Point(4, 28);
            this.radioButtonFocalPoint1.Name = "radioButtonFocalPoint1";
            this.radioButtonFocalPoint1.Size = new System.Drawing.Size(100, 20);
            this.radioButtonFocalPoint1.TabIndex = 55;
            this.radioButtonFocalPoint1.Text = "Focal Point [m]";
            this.radioButtonFocalPoint1.CheckedChanged += new System.EventHandler(this.radioButtonDegrees1_CheckedChanged);
            // 
            // radioButtonDegrees1
            // 
            this.radioButtonDegrees1.Checked = true;
            this.radioButtonDegrees1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.radioButtonDegrees1.Location = new System.Drawing.Point(4, 4);
            this.radioButtonDegrees1.Name = "radioButtonDegrees1";
            this.radioButtonDegrees1.Size = new System.Drawing.Size(108, 20);
            this.radioButtonDegrees1.TabIndex = 101;
            this.radioButtonDegrees1.TabStop = true;
            this.radioButtonDegrees1.Text = "Beam Angle [°]:";
            this.radioButtonDegrees1.CheckedChanged += new System.EventHandler(this.radioButtonDegrees1_CheckedChanged);
            // 
            // textBoxDistanceFromFront1
            // 
            this.textBoxDistanceFromFront1.Enabled = false;
            this.textBoxDistanceFromFront1.Location = new System.Drawing.Point(107, 145);
            this.textBoxDistanceFromFront1.Name = "textBoxDistanceFromFront1";
            this.textBoxDistanceFromFront1.Size = new System.Drawing.Size(57, 20);
            this.textBoxDistanceFromFront1.TabIndex = 104;
            this.textBoxDistanceFromFront1.Text = "0";
            this.textBoxDistanceFromFront1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxDistanceFromFront1.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // textBoxHeightFromFloor1
            // 
            this.textBoxHeightFromFloor1.Enabled = false;
            this.textBoxHeightFromFloor1.Location = new System.Drawing.Point(107, 125);
            this.textBoxHeightFromFloor1.Name = "textBoxHeightFromFloor1";
            this.textBoxHeightFromFloor1.Size = new System.Drawing.Size(57, 20);
            this.textBoxHeightFromFloor1.TabIndex = 103;
            this.textBoxHeightFromFloor1.Text = "0";
            this.textBoxHeightFromFloor1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxHeightFromFloor1.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // label8
            // 
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(4, 145);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(104, 20);
            this.label8.TabIndex = 55;
            this.label8.Text = "Distance from front:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label5.Location = new System.Drawing.Point(4, 125);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(104, 20);
            this.label5.TabIndex = 54;
            this.label5.Text = "Height from floor:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxDegrees1
            // 
            this.textBoxDegrees1.Location = new System.Drawing.Point(107, 81);
            this.textBoxDegrees1.Name = "textBoxDegrees1";
            this.textBoxDegrees1.Size = new System.Drawing.Size(57, 20);
            this.textBoxDegrees1.TabIndex = 102;
            this.textBoxDegrees1.Text = "0";
            this.textBoxDegrees1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxDegrees1.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // trackBarCenter1
            // 
            this.trackBarCenter1.BackColor = System.Drawing.SystemColors.Control;
            this.trackBarCenter1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.trackBarCenter1.LargeChange = 1;
            this.trackBarCenter1.Location = new System.Drawing.Point(171, 57);
            this.trackBarCenter1.Maximum = 8;
            this.trackBarCenter1.Name = "trackBarCenter1";
            this.trackBarCenter1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.trackBarCenter1.Size = new System.Drawing.Size(69, 107);
            this.trackBarCenter1.TabIndex = 106;
            this.trackBarCenter1.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.trackBarCenter1.Value = 1;
            this.trackBarCenter1.ValueChanged += new System.EventHandler(this.trackBarCenter1_ValueChanged);
            // 
            // borderForControlCenter1
            // 
            this.borderForControlCenter1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.borderForControlCenter1.BorderWidth = 2;
            this.borderForControlCenter1.Location = new System.Drawing.Point(170, 56);
            this.borderForControlCenter1.Name = "borderForControlCenter1";
            this.borderForControlCenter1.Size = new System.Drawing.Size(47, 109);
            this.borderForControlCenter1.TabIndex = 49;
            // 
            // label4
            // 
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(170, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 16);
            this.label4.TabIndex = 48;
            this.label4.Text = "Center";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // comboBoxLobeSize1
            // 
            this.comboBoxLobeSize1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLobeSize1.ItemHeight = 13;
            this.comboBoxLobeSize1.Items.AddRange(new object[] {
            "01",
            "02",
            "03",
            "04",
            "05",
            "06",
            "07",
            "08"});
            this.comboBoxLobeSize1.Location = new System.Drawing.Point(107, 32);
            this.comboBoxLobeSize1.Name = "comboBoxLobeSize1";
            this.comboBoxLobeSize1.Size = new System.Drawing.Size(57, 21);
            this.comboBoxLobeSize1.TabIndex = 100;
            this.comboBoxLobeSize1.SelectedIndexChanged += new System.EventHandler(this.comboBoxLobeSize1_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(24, 32);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(78, 20);
            this.label2.TabIndex = 39;
            this.label2.Text = "Beam Size [°]:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxAngleFixing
            // 
            this.textBoxAngleFixing.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.textBoxAngleFixing.Location = new System.Drawing.Point(168, 58);
            this.textBoxAngleFixing.Name = "textBoxAngleFixing";
            this.textBoxAngleFixing.Size = new System.Drawing.Size(40, 20);
            this.textBoxAngleFixing.TabIndex = 4;
            this.textBoxAngleFixing.Text = "0";
            this.textBoxAngleFixing.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxAngleFixing.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // labelRemainingHelper1
            // 
            this.labelRemainingHelper1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelRemainingHelper1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelRemainingHelper1.Location = new System.Drawing.Point(13, 58);
            this.labelRemainingHelper1.Name = "labelRemainingHelper1";
            this.labelRemainingHelper1.Size = new System.Drawing.Size(119, 20);
            this.labelRemainingHelper1.TabIndex = 46;
            this.labelRemainingHelper1.Text = "Mechanical Angle [°]:";
            this.labelRemainingHelper1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label12.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label12.Location = new System.Drawing.Point(244, 33);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(48, 20);
            this.label12.TabIndex = 37;
            this.label12.Text = "Setup:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label12.Visible = false;
            // 
            // textBoxPickY
            // 
            this.textBoxPickY.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.textBoxPickY.Location = new System.Drawing.Point(168, 32);
            this.textBoxPickY.Name = "textBoxPickY";
            this.textBoxPickY.Size = new System.Drawing.Size(40, 20);
            this.textBoxPickY.TabIndex = 2;
            this.textBoxPickY.Text = "0";
            this.textBoxPickY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxPickY.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(147, 32);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(17, 20);
            this.label6.TabIndex = 27;
            this.label6.Text = "Y:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxPickX
            // 
            this.textBoxPickX.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.textBoxPickX.Location = new System.Drawing.Point(168, 9);
            this.textBoxPickX.Name = "textBoxPickX";
            this.textBoxPickX.Size = new System.Drawing.Size(40, 20);
            this.textBoxPickX.TabIndex = 1;
            this.textBoxPickX.Text = "123,00";
            this.textBoxPickX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            this.textBoxPickX.Leave += new System.EventHandler(this.textBox_Leave);
            // 
            // label7
            // 
            this.label7.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(147, 9);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(17, 20);
            this.label7.TabIndex = 25;
            this.label7.Text = "X:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelPosition
            // 
            this.labelPosition.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelPosition.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelPosition.Location = new System.Drawing.Point(13, 8);
            this.labelPosition.Name = "labelPosition";
            this.labelPosition.Size = new System.Drawing.Size(80, 20);
            this.labelPosition.TabIndex = 38;
            this.labelPosition.Text = "Pick Point [m]:";
            this.labelPosition.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxSetup
            // 
            this.comboBoxSetup.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.comboBoxSetup.AsComboBox = true;
            this.comboBoxSetup.BackColor = System.Drawing.SystemColors.Window;
            this.comboBoxSetup.Location = new System.Drawing.Point(298, 32);
            this.comboBoxSetup.Name = "comboBoxSetup";
            this.comboBoxSetup.Size = new System.Drawing.Size(141, 21);
            this.comboBoxSetup.TabIndex = 0;
            this.comboBoxSetup.Visible = false;
            // 
            // EditorLineArray
            // 
            this.AutoScroll = true;
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "EditorLineArray";
            this.Size = new System.Drawing.Size(221, 537);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelAutoFocus.ResumeLayout(false);
            this.panelAutoFocus.PerformLayout();
            this.groupBoxPreEQ.ResumeLayout(false);
            this.groupBoxPreEQ.PerformLayout();
            this.panelBeamParameters.ResumeLayout(false);
            this.groupBoxLobeParameter1.ResumeLayout(false);
            this.groupBoxLobeParameter1.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarCenter1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}

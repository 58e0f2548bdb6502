/*
 * A WinForms user control that shows and edits one SingleLobeParameter: relative level, beam size,
 * beam center, angle or focal point steering, focal point colour and high-pass frequency.
 * Assigning the SingleLobeParameter property subscribes to the model's change event, and
 * OnSingleLobeParameterChanged then rebuilds the lists and selections from the model; SBTools unit
 * changes also lead there. User edits flow back through the event handlers, which write the
 * model's properties. The center combo box and the vertical track bar list centers in opposite
 * order, and each writes the model only while it has focus, so updates made in code do not write
 * back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BeamWare1
{
	public class EditorLobeParameter : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBoxLobeParameter2;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label labelDistanceFromFloor2;
		private System.Windows.Forms.Label labelHeightFromFloor2;
		private Crownwood.Magic.Controls.BorderForControl borderForControlCenter2;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.RadioButton radioButtonFocalPoint;
		private System.Windows.Forms.RadioButton radioButtonDegrees;
		private System.Windows.Forms.TextBox textBoxDistanceFromFront;
		private System.Windows.Forms.TextBox textBoxHeightFromFloor;
		private System.Windows.Forms.TextBox textBoxDegrees;
		private System.Windows.Forms.ComboBox comboBoxCenter;
		private System.Windows.Forms.TrackBar trackBarCenter;
		private System.Windows.Forms.ComboBox comboBoxLobeSize;
		private System.Windows.Forms.ComboBox comboBoxRelativeLevel;
		private System.Windows.Forms.Button buttonFocalPointColor;
		public System.Windows.Forms.ComboBox comboBoxHighPassFreq;
		public System.Windows.Forms.Label label1;
	
		/// <summary>
		/// The model being edited; while it is null the control is hidden and every refresh returns
		/// at once.
		/// </summary>
		private SingleLobeParameter mySingleLobeParameter;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EditorLobeParameter()
		{
			// Together these styles paint off-screen and skip the separate background erase, which
			// reduces flicker.
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			// Required designer support
			InitializeComponent();


			comboBoxRelativeLevel.BeginUpdate();
			comboBoxRelativeLevel.Items.Clear();
			const int factDB = 2;
			// Builds 241 entries in 0.5 dB steps, 0.0 down to -120.0, so item index i stands for
			// -0.5*i dB; OnSingleLobeParameterChanged and the level handler rely on this mapping.
			for(int relLevel = 0; relLevel <= 120*factDB; relLevel++)
			{
			  comboBoxRelativeLevel.Items.Add(String.Format("{0:F1}",(-0.5*relLevel)));
			}
			comboBoxRelativeLevel.EndUpdate();
			
			// Item 0 is "Off", followed by SBTools.Frequency in reverse, so item k (k >= 1) stands
			// for Frequency[Length-k]; with 5 frequencies, item 1 is Frequency[4] and item 5 is
			// Frequency[0].
			comboBoxHighPassFreq.BeginUpdate();
			comboBoxHighPassFreq.Items.Clear();
			comboBoxHighPassFreq.Items.Add("Off");
			for(int i = SBTools.Frequency.Length-1; i >= 0; i--)
			{
			  comboBoxHighPassFreq.Items.Add(SBTools.Frequency[i].ToString());
			}
			comboBoxHighPassFreq.EndUpdate();
			
			// The border is one pixel larger than the track bar on each side so that it frames it;
			// this must follow InitializeComponent because it reads the track bar's bounds.
			borderForControlCenter2.Left = trackBarCenter.Left-1;
			borderForControlCenter2.Top = trackBarCenter.Top-1;
			borderForControlCenter2.Width = trackBarCenter.Width+2;
			borderForControlCenter2.Height = trackBarCenter.Height+2;

			// Dispose removes this handler again. The first call only sets the radio button text,
			// because no model is assigned yet and the refresh returns early.
			SBTools.UnitChangedEvent += new UnitChangedEventHandler(updateUnits);
			updateUnits();
		}

		/// <summary>
		/// Puts the current length unit in the focal point label, then refreshes so the focal point
		/// boxes are reformatted in that unit.
		/// </summary>
		private void updateUnits()
		{
			radioButtonFocalPoint.Text = "Focal Point ["+SBTools.GetUnitOfLength()+"]";

			OnSingleLobeParameterChanged();
		}

		/// <summary>
		/// Assigning the same object does nothing. On a switch, the handler is removed from the old
		/// model before being added to the new one, so the control follows one model at a time;
		/// null hides the control.
		/// </summary>
		public SingleLobeParameter SingleLobeParameter
		{
			get
			{
				return mySingleLobeParameter;
			}
			set
			{
				if(mySingleLobeParameter != value)
				{
					if(mySingleLobeParameter != null)
					{
						mySingleLobeParameter.LobeParameterChangedEvent -= new LobeParameterChangedEventHandler(OnSingleLobeParameterChanged);
					}

					mySingleLobeParameter = value;

					this.Visible = (mySingleLobeParameter != null);
					

					if(mySingleLobeParameter != null)
					{
						mySingleLobeParameter.LobeParameterChangedEvent += new LobeParameterChangedEventHandler(OnSingleLobeParameterChanged);
						OnSingleLobeParameterChanged();
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the center and lobe size lists, then sets every control from the model; it is
		/// also the point where invalid text typed into the boxes is overwritten.
		/// </summary>
		public void OnSingleLobeParameterChanged()
		{
		  if(mySingleLobeParameter == null)
			{
				return;
			}

			groupBoxLobeParameter2.SuspendLayout();


			groupBoxLobeParameter2.Text = "Beam Parameters Center "+mySingleLobeParameter.Number;
			comboBoxCenter.Items.Clear();

		  // Walks up the parent chain to a LineArrayApplication; "SQUARE" fixings get HF labels
		  // unless it is in EngineeringMode, and without such an ancestor HF labels are used.
		  bool hfNumberAsInteger = true;
		  Control nav = this; 
		  while(nav != null && !(nav is LineArrayApplication))
			  nav = nav.Parent; 
		  if(nav is LineArrayApplication)
			  hfNumberAsInteger = !((LineArrayApplication)nav).EngineeringMode;

			// Centers are added in reverse, so list index 0 holds the last center, and the track
			// bar range is 0 to count-1.
			int[] centers = mySingleLobeParameter.getAllCenters();
			trackBarCenter.Minimum = 0;
			trackBarCenter.Maximum = centers.Length-1;
			for(int j = centers.Length-1; j >= 0; j--)
			{
				int Center =  centers[j]+1;

				if(mySingleLobeParameter.Array.FixingObject.Key.Contains("SQUARE") && hfNumberAsInteger)
				{
					// A 1-based center c is labelled HF followed by c/2 rounded up, so centers 3
					// and 4 both read "HF2".
					comboBoxCenter.Items.Add("HF"+((Center%2 == 0)?(Center/2):(Center+1)/2).ToString());
				}
				else
				{
					comboBoxCenter.Items.Add(Center.ToString() );
				}
			}

			bool resetItems = false;

			// The list is rebuilt only when its length or any item text differs from the model's
			// sizes.
			if(mySingleLobeParameter.LobeSizes.Length != comboBoxLobeSize.Items.Count)
			{
				resetItems = true;
			}
			else
			{
				for(int i = 0; i < mySingleLobeParameter.LobeSizes.Length; i++)
				{
					if(mySingleLobeParameter.LobeSizes[i].ToString() != comboBoxLobeSize.Items[i].ToString())
					{
						resetItems = true;
						break;
					}
				}
			}

			if(resetItems == true)
			{
				comboBoxLobeSize.Items.Clear();

				for(int i = 0; i < mySingleLobeParameter.LobeSizes.Length; i++)
				{
					string ss = (mySingleLobeParameter.LobeSizes[i]).ToString();
					string p = mySingleLobeParameter.Array.FixingObject.Label;
					// A "U" prefix is added for these fixing labels or for a size of 0. The
					// equality test above compares against the raw numbers, so these lists are
					// rebuilt on every refresh.
					if((p.StartsWith("ICC") || p.StartsWith("ICLive X") || p.StartsWith("ICLive LX")) || mySingleLobeParameter.LobeSizes[i] == 0)
					{
						ss = "U"+ss;
					}
					comboBoxLobeSize.Items.Add(ss);
				}
			}

			// LobeSizeIndex is used directly as a list index, so the list order must follow
			// LobeSizes.
			comboBoxLobeSize.SelectedIndex = mySingleLobeParameter.LobeSizeIndex;

			int Id = mySingleLobeParameter.BeamCenter+1;
			// Selects by the same label text that was built above; if no item matches,
			// SelectedIndex stays -1 from the Clear.
			comboBoxCenter.SelectedItem = ((mySingleLobeParameter.Array.FixingObject.Key.Contains("SQUARE") && hfNumberAsInteger)?("HF"+((Id%2 == 0)?(Id/2):(Id+1)/2).ToString()):(Id.ToString()));
			
			// Skipped while the user is dragging the track bar, so the drag is not overwritten.
			if(!trackBarCenter.Focused)
			{
				// Example: 9 items with index 2 selected gives Value 6. If nothing is selected,
				// Value becomes Count, above Maximum, and the setter throws; the catch selects the
				// top item and writes its center back to the model as 0-based.
				try{
					trackBarCenter.Value = comboBoxCenter.Items.Count-1-comboBoxCenter.SelectedIndex;
				}catch{
					trackBarCenter.Value = trackBarCenter.Maximum;
					comboBoxCenter.SelectedIndex = 0;
					string TheCenter = (comboBoxCenter.SelectedItem.ToString());
					int CenterXY = -1;
					if(int.TryParse(TheCenter, out CenterXY))
					{
						Id = CenterXY;
						mySingleLobeParameter.BeamCenter = Id-1;
					}
					else
					{
						// Drops "HF" and converts back: HF3 gives center 5 and HF2 gives 4.
						CenterXY = int.Parse(TheCenter.Substring(2));
						Id = (CenterXY%2 == 0)?(CenterXY*2):(CenterXY*2-1);
						mySingleLobeParameter.BeamCenter = Id-1;
					}
				}
			}
			
			radioButtonDegrees.Checked = mySingleLobeParameter.IsAngleControlled;
			radioButtonFocalPoint.Checked = !mySingleLobeParameter.IsAngleControlled;
			// The index is twice the level's absolute value, rounded and capped at 240; for
			// example -3.5 dB gives 7 and -130 dB gives 240 (-120.0).
			comboBoxRelativeLevel.SelectedIndex = (int) Math.Round((Math.Min(120*2, Math.Abs(mySingleLobeParameter.RelativeLevel*2))));

			textBoxDegrees.Text = String.Format("{0:F1}",mySingleLobeParameter.BeamAngle);
			textBoxDistanceFromFront.Text = String.Format("{0:F2}",SBTools.ConvertLength(mySingleLobeParameter.FocalPoint.X));
			textBoxHeightFromFloor.Text = String.Format("{0:F2}",SBTools.ConvertLength(mySingleLobeParameter.FocalPoint.Y));
			
			buttonFocalPointColor.BackColor = mySingleLobeParameter.FocalPointColor;
			// A negative index means Off (item 0); otherwise Length-index is the inverse of the
			// handler's mapping, so with 5 frequencies, index 4 gives item 1.
			if(mySingleLobeParameter.HighPassFrequencyIndex < 0)
			{
			  comboBoxHighPassFreq.SelectedIndex = 0; 
			}
			else
			{
			 comboBoxHighPassFreq.SelectedIndex = SBTools.Frequency.Length-mySingleLobeParameter.HighPassFrequencyIndex;
			}
			groupBoxLobeParameter2.ResumeLayout();
		}

		/// <summary>
		/// Both handlers are removed whatever disposing is, so neither the model nor the static
		/// unit event keeps calling or holding this control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(mySingleLobeParameter != null)
			{
				mySingleLobeParameter.LobeParameterChangedEvent -= new LobeParameterChangedEventHandler(OnSingleLobeParameterChanged);
			}

			SBTools.UnitChangedEvent -= new UnitChangedEventHandler(updateUnits);

			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

			#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxLobeParameter2 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.comboBoxHighPassFreq = new System.Windows.Forms.ComboBox();
			this.buttonFocalPointColor = new System.Windows.Forms.Button();
			this.label10 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.radioButtonFocalPoint = new System.Windows.Forms.RadioButton();
			this.radioButtonDegrees = new System.Windows.Forms.RadioButton();
			this.textBoxDistanceFromFront = new System.Windows.Forms.TextBox();
			this.textBoxHeightFromFloor = new System.Windows.Forms.TextBox();
			this.labelDistanceFromFloor2 = new System.Windows.Forms.Label();
			this.labelHeightFromFloor2 = new System.Windows.Forms.Label();
			this.textBoxDegrees = new System.Windows.Forms.TextBox();
			this.comboBoxCenter = new System.Windows.Forms.ComboBox();
			this.trackBarCenter = new System.Windows.Forms.TrackBar();
			this.borderForControlCenter2 = new Crownwood.Magic.Controls.BorderForControl();
			this.comboBoxLobeSize = new System.Windows.Forms.ComboBox();
			this.label9 = new System.Windows.Forms.Label();
			this.comboBoxRelativeLevel = new System.Windows.Forms.ComboBox();
			this.groupBoxLobeParameter2.SuspendLayout();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackBarCenter)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxLobeParameter2
			// 
			this.groupBoxLobeParameter2.Controls.Add(this.buttonFocalPointColor);
			this.groupBoxLobeParameter2.Controls.Add(this.comboBoxRelativeLevel);
			this.groupBoxLobeParameter2.Controls.Add(this.label1);
			this.groupBoxLobeParameter2.Controls.Add(this.comboBoxHighPassFreq);
			this.groupBoxLobeParameter2.Controls.Add(this.label10);
			this.groupBoxLobeParameter2.Controls.Add(this.label3);
			this.groupBoxLobeParameter2.Controls.Add(this.textBoxDistanceFromFront);
			this.groupBoxLobeParameter2.Controls.Add(this.textBoxHeightFromFloor);
			this.groupBoxLobeParameter2.Controls.Add(this.labelDistanceFromFloor2);
			this.groupBoxLobeParameter2.Controls.Add(this.labelHeightFromFloor2);
			this.groupBoxLobeParameter2.Controls.Add(this.textBoxDegrees);
			this.groupBoxLobeParameter2.Controls.Add(this.comboBoxCenter);
			this.groupBoxLobeParameter2.Controls.Add(this.trackBarCenter);
			this.groupBoxLobeParameter2.Controls.Add(this.borderForControlCenter2);
			this.groupBoxLobeParameter2.Controls.Add(this.comboBoxLobeSize);
			this.groupBoxLobeParameter2.Controls.Add(this.label9);
			this.groupBoxLobeParameter2.Controls.Add(this.panel3);
			this.groupBoxLobeParameter2.Location = new System.Drawing.Point(0, 0);
			this.groupBoxLobeParameter2.Name = "groupBoxLobeParameter2";
			this.groupBoxLobeParameter2.Size = new System.Drawing.Size(221, 201);
			this.groupBoxLobeParameter2.TabIndex = 73;
			this.groupBoxLobeParameter2.TabStop = false;
			this.groupBoxLobeParameter2.Text = "Beam Parameters Center 2";
			// 
			// label1
			// 
			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(4, 81);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(98, 20);
			this.label1.TabIndex = 80;
			this.label1.Text = "High-Pass at [Hz]:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxHighPassFreq
			// 
			this.comboBoxHighPassFreq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxHighPassFreq.FormattingEnabled = true;
			this.comboBoxHighPassFreq.Items.AddRange(new object[] {
            "10000 Hz"});
			this.comboBoxHighPassFreq.Location = new System.Drawing.Point(107, 80);
			this.comboBoxHighPassFreq.Name = "comboBoxHighPassFreq";
			this.comboBoxHighPassFreq.Size = new System.Drawing.Size(58, 21);
			this.comboBoxHighPassFreq.TabIndex = 79;
			this.comboBoxHighPassFreq.SelectedIndexChanged += new System.EventHandler(this.comboBoxHighPassFreq_SelectedIndexChanged);
			// 
			// buttonFocalPointColor
			// 
			this.buttonFocalPointColor.BackColor = System.Drawing.Color.Red;
			this.buttonFocalPointColor.Location = new System.Drawing.Point(4, 56);
			this.buttonFocalPointColor.Name = "buttonFocalPointColor";
			this.buttonFocalPointColor.Size = new System.Drawing.Size(21, 21);
			this.buttonFocalPointColor.TabIndex = 78;
			this.buttonFocalPointColor.UseVisualStyleBackColor = false;
			this.buttonFocalPointColor.Click += new System.EventHandler(this.buttonFocalPointColor_Click);
			// 
			// label10
			// 
			this.label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label10.Location = new System.Drawing.Point(170, 40);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(44, 16);
			this.label10.TabIndex = 76;
			this.label10.Text = "Center";
			this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label3
			// 
			this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label3.Location = new System.Drawing.Point(4, 20);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(104, 20);
			this.label3.TabIndex = 40;
			this.label3.Text = "Relative Level [dB]:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.radioButtonFocalPoint);
			this.panel3.Controls.Add(this.radioButtonDegrees);
			this.panel3.Location = new System.Drawing.Point(4, 103);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(120, 48);
			this.panel3.TabIndex = 66;
			// 
			// radioButtonFocalPoint
			// 
			this.radioButtonFocalPoint.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonFocalPoint.Location = new System.Drawing.Point(4, 28);
			this.radioButtonFocalPoint.Name = "radioButtonFocalPoint";
			this.radioButtonFocalPoint.Size = new System.Drawing.Size(100, 20);
			this.radioButtonFocalPoint.TabIndex = 62;
			this.radioButtonFocalPoint.Text = "Focal Point [ft]";
			// 
			// radioButtonDegrees
			// 
			this.radioButtonDegrees.Checked = true;
			this.radioButtonDegrees.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonDegrees.Location = new System.Drawing.Point(4, 4);
			this.radioButtonDegrees.Name = "radioButtonDegrees";
			this.radioButtonDegrees.Size = new System.Drawing.Size(104, 20);
			this.radioButtonDegrees.TabIndex = 61;
			this.radioButtonDegrees.TabStop = true;
			this.radioButtonDegrees.Text = "Beam Angle [°]:";
			this.radioButtonDegrees.CheckedChanged += new System.EventHandler(this.radioButtonDegrees_CheckedChanged);
			// 
			// textBoxDistanceFromFront
			// 
			this.textBoxDistanceFromFront.Enabled = false;
			this.textBoxDistanceFromFront.Location = new System.Drawing.Point(107, 171);
			this.textBoxDistanceFromFront.Name = "textBoxDistanceFromFront";
			this.textBoxDistanceFromFront.Size = new System.Drawing.Size(58, 20);
			this.textBoxDistanceFromFront.TabIndex = 64;
			this.textBoxDistanceFromFront.Text = "0";
			this.textBoxDistanceFromFront.Leave += new System.EventHandler(this.textBox_Leave);
			this.textBoxDistanceFromFront.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			// 
			// textBoxHeightFromFloor
			// 
			this.textBoxHeightFromFloor.Enabled = false;
			this.textBoxHeightFromFloor.Location = new System.Drawing.Point(107, 151);
			this.textBoxHeightFromFloor.Name = "textBoxHeightFromFloor";
			this.textBoxHeightFromFloor.Size = new System.Drawing.Size(58, 20);
			this.textBoxHeightFromFloor.TabIndex = 63;
			this.textBoxHeightFromFloor.Text = "0";
			this.textBoxHeightFromFloor.Leave += new System.EventHandler(this.textBox_Leave);
			this.textBoxHeightFromFloor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			// 
			// labelDistanceFromFloor2
			// 
			this.labelDistanceFromFloor2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelDistanceFromFloor2.Location = new System.Drawing.Point(4, 171);
			this.labelDistanceFromFloor2.Name = "labelDistanceFromFloor2";
			this.labelDistanceFromFloor2.Size = new System.Drawing.Size(104, 20);
			this.labelDistanceFromFloor2.TabIndex = 62;
			this.labelDistanceFromFloor2.Text = "Distance from front:";
			this.labelDistanceFromFloor2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelHeightFromFloor2
			// 
			this.labelHeightFromFloor2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelHeightFromFloor2.Location = new System.Drawing.Point(4, 151);
			this.labelHeightFromFloor2.Name = "labelHeightFromFloor2";
			this.labelHeightFromFloor2.Size = new System.Drawing.Size(104, 20);
			this.labelHeightFromFloor2.TabIndex = 61;
			this.labelHeightFromFloor2.Text = "Height from floor:";
			this.labelHeightFromFloor2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textBoxDegrees
			// 
			this.textBoxDegrees.Location = new System.Drawing.Point(107, 107);
			this.textBoxDegrees.Name = "textBoxDegrees";
			this.textBoxDegrees.Size = new System.Drawing.Size(58, 20);
			this.textBoxDegrees.TabIndex = 59;
			this.textBoxDegrees.Text = "0";
			this.textBoxDegrees.Leave += new System.EventHandler(this.textBox_Leave);
			this.textBoxDegrees.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			// 
			// comboBoxCenter
			// 
			this.comboBoxCenter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxCenter.ItemHeight = 13;
			this.comboBoxCenter.Items.AddRange(new object[] {
            "01"});
			this.comboBoxCenter.Location = new System.Drawing.Point(170, 56);
			this.comboBoxCenter.Name = "comboBoxCenter";
			this.comboBoxCenter.Size = new System.Drawing.Size(47, 21);
			this.comboBoxCenter.TabIndex = 75;
			this.comboBoxCenter.SelectedIndexChanged += new System.EventHandler(this.comboBoxCenter_SelectedIndexChanged);
			// 
			// trackBarCenter
			// 
			this.trackBarCenter.BackColor = System.Drawing.SystemColors.Control;
			this.trackBarCenter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.trackBarCenter.LargeChange = 1;
			this.trackBarCenter.Location = new System.Drawing.Point(171, 81);
			this.trackBarCenter.Maximum = 8;
			this.trackBarCenter.Name = "trackBarCenter";
			this.trackBarCenter.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.trackBarCenter.Size = new System.Drawing.Size(45, 109);
			this.trackBarCenter.TabIndex = 74;
			this.trackBarCenter.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
			this.trackBarCenter.Value = 1;
			this.trackBarCenter.ValueChanged += new System.EventHandler(this.trackBarCenter_ValueChanged);
			// 
			// borderForControlCenter2
			// 
			this.borderForControlCenter2.BackColor = System.Drawing.SystemColors.ControlDark;
			this.borderForControlCenter2.BorderWidth = 2;
			this.borderForControlCenter2.Location = new System.Drawing.Point(170, 80);
			this.borderForControlCenter2.Name = "borderForControlCenter2";
			this.borderForControlCenter2.Size = new System.Drawing.Size(47, 111);
			this.borderForControlCenter2.TabIndex = 73;
			// 
			// comboBoxLobeSize
			// 
			this.comboBoxLobeSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxLobeSize.ItemHeight = 13;
			this.comboBoxLobeSize.Items.AddRange(new object[] {
            "01",
            "02",
            "03",
            "04",
            "05",
            "06",
            "07",
            "08"});
			this.comboBoxLobeSize.Location = new System.Drawing.Point(107, 56);
			this.comboBoxLobeSize.Name = "comboBoxLobeSize";
			this.comboBoxLobeSize.Size = new System.Drawing.Size(58, 21);
			this.comboBoxLobeSize.TabIndex = 72;
			this.comboBoxLobeSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxLobeSize_SelectedIndexChanged);
			// 
			// label9
			// 
			this.label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label9.Location = new System.Drawing.Point(24, 56);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(79, 20);
			this.label9.TabIndex = 71;
			this.label9.Text = "Beam Size [°]:";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboBoxRelativeLevel
			// 
			this.comboBoxRelativeLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxRelativeLevel.FormattingEnabled = true;
			this.comboBoxRelativeLevel.Location = new System.Drawing.Point(107, 21);
			this.comboBoxRelativeLevel.Name = "comboBoxRelativeLevel";
			this.comboBoxRelativeLevel.Size = new System.Drawing.Size(58, 21);
			this.comboBoxRelativeLevel.TabIndex = 77;
			this.comboBoxRelativeLevel.SelectedIndexChanged += new System.EventHandler(this.comboBoxRelativeLevel_SelectedIndexChanged);
			// 
			// EditorLobeParameter
			// 
			this.Controls.Add(this.groupBoxLobeParameter2);
			this.Name = "EditorLobeParameter";
			this.Size = new System.Drawing.Size(224, 204);
			this.groupBoxLobeParameter2.ResumeLayout(false);
			this.groupBoxLobeParameter2.PerformLayout();
			this.panel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.trackBarCenter)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Enter commits the box as leaving it would, and Handled stops the key from being
		/// processed further; the null event args are never read.
		/// </summary>
		private void textBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if(e.KeyChar == '\r')
			{
				this.textBox_Leave(sender, null);
				
				e.Handled = true;
			}
		}

		/// <summary>
		/// Normalises the decimal separator, cuts the text to 12 characters and writes the model
		/// only when the text differs from the model's formatted value, so an untouched box does
		/// not store a rounded value. A parse error shows a message, and the refresh in finally
		/// restores the boxes from the model.
		/// </summary>
		private void textBox_Leave(object sender, System.EventArgs e)
		{
			if(mySingleLobeParameter != null)
			{
				try
				{
					TextBox tb = (TextBox) sender;

					tb.Text = SBTools.correctDecimalSeparator(tb.Text);
					if(tb.Text.Length > 12) tb.Text = tb.Text.Substring(0,12);
					if(sender.Equals(textBoxDegrees))
					{
	
						if(tb.Text != String.Format("{0:F1}",mySingleLobeParameter.BeamAngle))
						{
							mySingleLobeParameter.BeamAngle = float.Parse(tb.Text);
						}
					}

					else if(sender.Equals(textBoxDistanceFromFront) || sender.Equals(textBoxHeightFromFloor))
					{

						// Both boxes are parsed together because FocalPoint is set as one point,
						// converted from the display unit to meters.
						if(textBoxDistanceFromFront.Text != String.Format("{0:F2}",SBTools.ConvertLength(mySingleLobeParameter.FocalPoint.X))
							||textBoxHeightFromFloor.Text != String.Format("{0:F2}",SBTools.ConvertLength(mySingleLobeParameter.FocalPoint.Y)))
						{
							float fx = SBTools.ConvertToMeter(float.Parse(textBoxDistanceFromFront.Text));
							float fy = SBTools.ConvertToMeter(float.Parse(textBoxHeightFromFloor.Text));

							mySingleLobeParameter.FocalPoint = new PointF(fx,fy);

						}

					}
				}
				catch(Exception ex)
				{
					MessageBox.Show("User-Error in System Definition! "+ex.Message, LineArrayApplication.MESSAGEBOXTITLE);
				}
				finally
				{
					OnSingleLobeParameterChanged();
				}
			}
		}

		/// <summary>
		/// This also runs when the refresh changes SelectedIndex, which writes the model's own
		/// index back.
		/// </summary>
		private void comboBoxLobeSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(mySingleLobeParameter != null)
			{
				mySingleLobeParameter.LobeSizeIndex = comboBoxLobeSize.SelectedIndex;
			}
		}

		/// <summary>
		/// Acts only while the combo box has focus. Its change to the track bar is ignored by the
		/// track bar handler, because the track bar is not focused.
		/// </summary>
		private void comboBoxCenter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(mySingleLobeParameter != null)
			{
				if(comboBoxCenter.Focused)
				{
					trackBarCenter.Value = comboBoxCenter.Items.Count-1-comboBoxCenter.SelectedIndex;

					bool hfNumberAsInteger = true;
					Control nav = this; 
					while(nav != null && !(nav is LineArrayApplication))
						nav = nav.Parent; 
					if(nav is LineArrayApplication)
						hfNumberAsInteger = !((LineArrayApplication)nav).EngineeringMode;

					if(mySingleLobeParameter.Array.FixingObject.Key.Contains("SQUARE") && hfNumberAsInteger)
					{
						int p = int.Parse(comboBoxCenter.SelectedItem.ToString().Substring(2));
						mySingleLobeParameter.BeamCenter = ((p%2 == 0)?(p*2):(p*2-1))-1;
					}
					else
					{
						mySingleLobeParameter.BeamCenter = int.Parse(comboBoxCenter.SelectedItem.ToString())-1;
					}
				}
			}
		}

		/// <summary>
		/// Acts only while the user moves the track bar, and writes the chosen center to the model
		/// as 0-based.
		/// </summary>
		private void trackBarCenter_ValueChanged(object sender, System.EventArgs e)
		{
			if(mySingleLobeParameter != null)
			{
				if(trackBarCenter.Focused)
				{
					// Same reversed mapping between track bar and list as in OnSingleLobeParameterChanged.
					comboBoxCenter.SelectedIndex = trackBarCenter.Maximum-trackBarCenter.Value;

					bool hfNumberAsInteger = true;
					Control nav = this; 
					while(nav != null && !(nav is LineArrayApplication))
						nav = nav.Parent; 
					if(nav is LineArrayApplication)
						hfNumberAsInteger = !((LineArrayApplication)nav).EngineeringMode;

					if(mySingleLobeParameter.Array.FixingObject.Key.Contains("SQUARE") && hfNumberAsInteger)
					{
						// Skips the "HF" prefix and maps the label back to a 0-based center as in
						// OnSingleLobeParameterChanged.
						int p = int.Parse(comboBoxCenter.SelectedItem.ToString().Substring(2));
						mySingleLobeParameter.BeamCenter = ((p%2 == 0)?(p*2):(p*2-1))-1;
					}
					else
					{
						mySingleLobeParameter.BeamCenter = int.Parse(comboBoxCenter.SelectedItem.ToString())-1;
					}
				}
			}
		}

		/// <summary>
		/// Only the degrees button is wired, but it fires on both check and uncheck because both
		/// buttons sit in panel3. It enables either the angle box or the two focal point boxes.
		/// </summary>
		private void radioButtonDegrees_CheckedChanged(object sender, System.EventArgs e)
		{
			if(mySingleLobeParameter != null)
			{
				textBoxDegrees.Enabled = radioButtonDegrees.Checked;
				textBoxDistanceFromFront.Enabled = !radioButtonDegrees.Checked;
				textBoxHeightFromFloor.Enabled = !radioButtonDegrees.Checked;

				mySingleLobeParameter.IsAngleControlled = radioButtonDegrees.Checked;
			}
		}

		/// <summary>
		/// Item i stands for -0.5*i dB; for example, item 7 stores -3.5.
		/// </summary>
		private void comboBoxRelativeLevel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		  mySingleLobeParameter.RelativeLevel = -0.5f * comboBoxRelativeLevel.SelectedIndex; 
		}

		/// <summary>
		/// The model and the button colour change only when the dialog returns OK.
		/// </summary>
		private void buttonFocalPointColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog cd = new ColorDialog();
			cd.Color = mySingleLobeParameter.FocalPointColor;

			if(	cd.ShowDialog(this) == DialogResult.OK)
			{
				mySingleLobeParameter.FocalPointColor = cd.Color;
				buttonFocalPointColor.BackColor = cd.Color;
			}
		}

		/// <summary>
		/// Inverse of the refresh's mapping: item 0 stores -1 (Off), and item k stores Length-k.
		/// </summary>
		private void comboBoxHighPassFreq_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		  if(comboBoxHighPassFreq.SelectedIndex == 0)
		  {
		    mySingleLobeParameter.HighPassFrequencyIndex =  -1;
		  } else { 
				mySingleLobeParameter.HighPassFrequencyIndex =  SBTools.Frequency.Length-comboBoxHighPassFreq.SelectedIndex;
			}
	  }

	}
}

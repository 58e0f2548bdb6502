using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BeamWare1
{
	/// <summary>
	/// This is a small UserControl that shows a ComboBox or a read-only Label instead, depending on the property AsComboBox.
	/// Note: This control does not raise the SelectedIndexChanged event.
	/// </summary>
	public class SBComboTextBox : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox TextBox;
		public System.Windows.Forms.ComboBox ComboBox;

		private System.Windows.Forms.Label Label;

		bool asComboBox;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The field is set directly rather than through AsComboBox, so the visibility set in
		/// InitializeComponent stays in effect until the property is assigned.
		/// </summary>
		public SBComboTextBox()
		{
			asComboBox = true;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override void OnResize( EventArgs e )
		{
			// All three children sit at (0,0) and are sized to fill the control, so whichever one
			// is visible covers the whole area.
			TextBox.Size = this.Size;
			ComboBox.Size = this.Size;
			Label.Size = this.Size;
		}

		public bool AsComboBox
		{
			get{ return asComboBox; }
			// The TextBox is hidden and disabled in both modes. TabStop follows the mode, so a
			// hidden ComboBox never takes keyboard focus.
			set
			{
				asComboBox = value;
				ComboBox.Visible = asComboBox;
				ComboBox.Enabled = asComboBox;
				ComboBox.TabStop = asComboBox;
				TextBox.Visible = false;
				TextBox.Enabled = false;
				Label.Visible = !asComboBox;
			}
		}

		public override string Text
		{
			// Writes the value to all three children, so switching AsComboBox later shows the same
			// text.
			set{
				TextBox.Text = value;
				ComboBox.Text = value;
				Label.Text = value;
			}
			get{
				return asComboBox ? ComboBox.Text : TextBox.Text;
			}
		}
		
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.TextBox = new System.Windows.Forms.TextBox();
			this.ComboBox = new System.Windows.Forms.ComboBox();
			this.Label = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// TextBox
			// 
			this.TextBox.Location = new System.Drawing.Point(0, 0);
			this.TextBox.Name = "TextBox";
			this.TextBox.ReadOnly = true;
			this.TextBox.Size = new System.Drawing.Size(120, 20);
			this.TextBox.TabIndex = 0;
			this.TextBox.Text = "";
			// 
			// ComboBox
			// 
			this.ComboBox.AllowDrop = true;
			this.ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ComboBox.Location = new System.Drawing.Point(0, 0);
			this.ComboBox.Name = "ComboBox";
			this.ComboBox.Size = new System.Drawing.Size(121, 21);
			this.ComboBox.TabIndex = 1;
			// 
			// Label
			// 
			this.Label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Label.Location = new System.Drawing.Point(0, 0);
			this.Label.Name = "Label";
			this.Label.Size = new System.Drawing.Size(121, 21);
			this.Label.TabIndex = 2;
			this.Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SBComboTextBox
			// 
			this.Controls.Add(this.Label);
			this.Controls.Add(this.TextBox);
			this.Controls.Add(this.ComboBox);
			this.Name = "SBComboTextBox";
			this.ResumeLayout(false);
		}
		#endregion
	}
}

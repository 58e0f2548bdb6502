/*
 * Edits a line array's position and its three mechanical angles in six text boxes. updateData
 * shows the stored values with two decimals, converting the position into the current unit of
 * length and naming that unit in the group title; it also runs whenever SBTools raises a unit
 * change. On leaving a box, or on Enter, textbox_leave parses the text, converts a position back
 * to meters and stores it, then rewrites all boxes from the array, so rejected input is replaced
 * by the stored value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BeamWare2;

namespace BeamWare1
{
    public class EditorRealCoordinates : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Null until registerLineArray is called; until then updateData and textbox_leave do
        /// nothing.
        /// </summary>
        private LineArray myLineArray;

        private System.Windows.Forms.GroupBox groupBoxPosition;
        private System.Windows.Forms.TextBox textBoxZ;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxY;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxX;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBoxAngles;
        private System.Windows.Forms.TextBox textBoxR;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxH;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxV;
        private System.Windows.Forms.Label label6;
        private System.ComponentModel.IContainer components = null;

        public EditorRealCoordinates()
        {
            myLineArray = null;
            InitializeComponent();

            // The event is static, so Dispose removes this handler again.
            SBTools.UnitChangedEvent += new UnitChangedEventHandler(updateData);
        }

        public void registerLineArray(LineArray aLineArray)
        {
            myLineArray = aLineArray;
            updateData();
        }
        public void updateData()
        {
            if (myLineArray != null)
            {
                // Positions are converted from the array's stored values into the display unit;
                // angles are shown unconverted, e.g. 1.5 as "1.50".
                this.textBoxX.Text = String.Format("{0:F2}", SBTools.ConvertLength(myLineArray.RealX));
                this.textBoxY.Text = String.Format("{0:F2}", SBTools.ConvertLength(myLineArray.RealY));
                this.textBoxZ.Text = String.Format("{0:F2}", SBTools.ConvertLength(myLineArray.RealZ));

                this.textBoxH.Text = String.Format("{0:F2}", myLineArray.RealH);
                this.textBoxV.Text = String.Format("{0:F2}", myLineArray.RealV);
                this.textBoxR.Text = String.Format("{0:F2}", myLineArray.RealR);

                this.groupBoxPosition.Text = "Position [" + SBTools.GetUnitOfLength() + "]";
            }
        }

        /// <summary>
        /// Enter commits the value just as leaving the box does, and is marked handled so the key
        /// goes no further.
        /// </summary>
        private void textbox_keypress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                textbox_leave(sender, null);
                e.Handled = true;
            }
        }

        private void textbox_leave(object sender, System.EventArgs e)
        {
            if (myLineArray != null)
            {
                TextBox textBox = (TextBox)sender;
                // The text goes through SBTools.correctDecimalSeparator before float.Parse reads
                // it.
                textBox.Text = SBTools.correctDecimalSeparator(textBox.Text);

                try
                {
                    // Input longer than 12 characters is cut before parsing: "123.4567890123"
                    // becomes "123.45678901".
                    if (textBox.Text.Length > 12) textBox.Text = textBox.Text.Substring(0, 12);

                    // The sender decides which value is set; the three position boxes go through
                    // ConvertToMeter, while the angle boxes are stored as typed.
                    if (sender.Equals(this.textBoxX))
                    {                        
                        myLineArray.RealX = SBTools.ConvertToMeter(float.Parse(textBox.Text));
                    }
                    else if (sender.Equals(this.textBoxY))
                    {
                        myLineArray.RealY = SBTools.ConvertToMeter(float.Parse(textBox.Text));
                    }
                    else if (sender.Equals(this.textBoxZ))
                    {
                        myLineArray.RealZ = SBTools.ConvertToMeter(float.Parse(textBox.Text));
                    }
                    else if (sender.Equals(this.textBoxH))
                    {
                        myLineArray.RealH = float.Parse(textBox.Text);
                    }
                    else if (sender.Equals(this.textBoxV))
                    {
                        myLineArray.RealV = float.Parse(textBox.Text);
                    }
                    else if (sender.Equals(this.textBoxR))
                    {
                        myLineArray.RealR = float.Parse(textBox.Text);
                    }
                    
                }
                catch (Exception ex)
                {
                    // A parse failure leaves the array value unchanged and reports the text after
                    // truncation.
                    MessageBox.Show(this, "Input error: '" + textBox.Text + "' is not a valid number.\nDetails: " + ex.Message, FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Runs on both success and failure, formatting the accepted value to two
                    // decimals or restoring the old one.
                    updateData();
                }
            }


        }

        protected override void Dispose(bool disposing)
        {
            SBTools.UnitChangedEvent -= new UnitChangedEventHandler(updateData);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.groupBoxPosition = new System.Windows.Forms.GroupBox();
            this.textBoxZ = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxY = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxX = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxAngles = new System.Windows.Forms.GroupBox();
            this.textBoxR = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxH = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxV = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBoxPosition.SuspendLayout();
            this.groupBoxAngles.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxPosition
            // 
            this.groupBoxPosition.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.groupBoxPosition.Controls.Add(this.textBoxZ);
            this.groupBoxPosition.Controls.Add(this.label3);
            this.groupBoxPosition.Controls.Add(this.textBoxY);
            this.groupBoxPosition.Controls.Add(this.label2);
            this.groupBoxPosition.Controls.Add(this.textBoxX);
            this.groupBoxPosition.Controls.Add(this.label1);
            this.groupBoxPosition.Location = new System.Drawing.Point(6, 3);
            this.groupBoxPosition.Name = "groupBoxPosition";
            this.groupBoxPosition.Size = new System.Drawing.Size(166, 61);
            this.groupBoxPosition.TabIndex = 0;
            this.groupBoxPosition.TabStop = false;
            this.groupBoxPosition.Text = "Position [m]";
            // 
            // textBoxZ
            // 
            this.textBoxZ.Location = new System.Drawing.Point(112, 35);
            this.textBoxZ.Name = "textBoxZ";
            this.textBoxZ.Size = new System.Drawing.Size(47, 20);
            this.textBoxZ.TabIndex = 2;
            this.textBoxZ.Leave += new System.EventHandler(this.textbox_leave);
            this.textBoxZ.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_keypress);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(109, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Z:";
            // 
            // textBoxY
            // 
            this.textBoxY.Location = new System.Drawing.Point(59, 35);
            this.textBoxY.Name = "textBoxY";
            this.textBoxY.Size = new System.Drawing.Size(47, 20);
            this.textBoxY.TabIndex = 1;
            this.textBoxY.Leave += new System.EventHandler(this.textbox_leave);
            this.textBoxY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_keypress);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(56, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Y:";
            // 
            // textBoxX
            // 
            this.textBoxX.Location = new System.Drawing.Point(6, 35);
            this.textBoxX.Name = "textBoxX";
            this.textBoxX.Size = new System.Drawing.Size(47, 20);
            this.textBoxX.TabIndex = 0;
            this.textBoxX.Leave += new System.EventHandler(this.textbox_leave);
            this.textBoxX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_keypress);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "X:";
            // 
            // groupBoxAngles
            // 
            this.groupBoxAngles.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.groupBoxAngles.Controls.Add(this.textBoxR);
            this.groupBoxAngles.Controls.Add(this.label4);
            this.groupBoxAngles.Controls.Add(this.textBoxH);
            this.groupBoxAngles.Controls.Add(this.label5);
            this.groupBoxAngles.Controls.Add(this.textBoxV);
            this.groupBoxAngles.Controls.Add(this.label6);
            this.groupBoxAngles.Location = new System.Drawing.Point(178, 3);
            this.groupBoxAngles.Name = "groupBoxAngles";
            this.groupBoxAngles.Size = new System.Drawing.Size(168, 61);
            this.groupBoxAngles.TabIndex = 1;
            this.groupBoxAngles.TabStop = false;
            this.groupBoxAngles.Text = "Mechanical Angles [°]";
            // 
            // textBoxR
            // 
            this.textBoxR.Location = new System.Drawing.Point(112, 35);
            this.textBoxR.Name = "textBoxR";
            this.textBoxR.Size = new System.Drawing.Size(47, 20);
            this.textBoxR.TabIndex = 2;
            this.textBoxR.Leave += new System.EventHandler(this.textbox_leave);
            this.textBoxR.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_keypress);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(109, 19);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(50, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Rotation:";
            // 
            // textBoxH
            // 
            this.textBoxH.Location = new System.Drawing.Point(6, 35);
            this.textBoxH.Name = "textBoxH";
            this.textBoxH.Size = new System.Drawing.Size(47, 20);
            this.textBoxH.TabIndex = 0;
            this.textBoxH.Leave += new System.EventHandler(this.textbox_leave);
            this.textBoxH.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_keypress);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 19);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(30, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Hor.:";
            // 
            // textBoxV
            // 
            this.textBoxV.Location = new System.Drawing.Point(59, 35);
            this.textBoxV.Name = "textBoxV";
            this.textBoxV.Size = new System.Drawing.Size(47, 20);
            this.textBoxV.TabIndex = 1;
            this.textBoxV.Leave += new System.EventHandler(this.textbox_leave);
            this.textBoxV.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textbox_keypress);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(56, 19);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(45, 13);
            this.label6.TabIndex = 1;
            this.label6.Text = "Vertical:";
            // 
            // EditorRealCoordinates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(351, 67);
            this.Controls.Add(this.groupBoxAngles);
            this.Controls.Add(this.groupBoxPosition);
            this.Name = "EditorRealCoordinates";
            this.Size = new System.Drawing.Size(351, 67);
            this.groupBoxPosition.ResumeLayout(false);
            this.groupBoxPosition.PerformLayout();
            this.groupBoxAngles.ResumeLayout(false);
            this.groupBoxAngles.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

/*
 * Shows a project's array name and description, and writes edits back to the project.
 * registerProject subscribes to the project's property-change event, so any change refreshes the
 * controls through updateData. Edits in the description box are written back when it loses focus
 * or when Enter is pressed. getData writes both values back only if the text has changed since the
 * last write.
 */
using BeamWare2;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BeamWare1
{
    public class EditorProjectStatus : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TextBox textBoxComments;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelArrayName;
        public System.Windows.Forms.Label textBoxModel;
        /// <summary>
        /// Set by TextChanged and cleared by getData after it writes back.
        /// </summary>
        private bool dataChanged = false;
        private BW1Project myProject = null;
        private System.ComponentModel.Container components = null;

        public EditorProjectStatus()
        {
            this.SetStyle(ControlStyles.DoubleBuffer,true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint,true);

            InitializeComponent();
        }

        public void registerProject(BW1Project aProject)
        {
            // Registering the same project again is ignored, so the handler is never attached
            // twice; a different project takes over after the old one is unsubscribed.
            if (!object.ReferenceEquals(myProject, aProject))
            {
                if (myProject != null)
                {
                    myProject.SBPropertyChangedEvent -=new SBPropertyChangedEventHandler(myProject_SBPropertyChangedEvent);
                }
                myProject = aProject;
                myProject.SBPropertyChangedEvent += new SBPropertyChangedEventHandler(myProject_SBPropertyChangedEvent);
                updateData();
            }
        }

        public void updateData()
        {
            if (myProject == null)
                return;
            labelArrayName.Text = myProject.ArrayLabel;
            textBoxComments.Text = myProject.ProjectComment;
        }

        public void getData()
        {
            if (myProject == null)
                return;

            if (!dataChanged) return;
            
            myProject.ArrayLabel = labelArrayName.Text;
            myProject.ProjectComment = textBoxComments.Text;
            dataChanged = false;
        }

        protected override void Dispose( bool disposing )
        {
            // Unhooks from the project so that its event no longer refers to this control.
            if (myProject != null)
                myProject.SBPropertyChangedEvent -=new SBPropertyChangedEventHandler(myProject_SBPropertyChangedEvent);
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxComments = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.labelArrayName = new System.Windows.Forms.Label();
            this.textBoxModel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.ImeMode = ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Array Name:";
            this.label1.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.ImeMode = ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(0, 45);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 20);
            this.label3.TabIndex = 2;
            this.label3.Text = "Description:";
            this.label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // textBoxComments
            // 
            this.textBoxComments.AcceptsReturn = true;
            this.textBoxComments.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxComments.Location = new System.Drawing.Point(78, 45);
            this.textBoxComments.MaxLength = 50;
            this.textBoxComments.Name = "textBoxComments";
            this.textBoxComments.ScrollBars = ScrollBars.Vertical;
            this.textBoxComments.Size = new System.Drawing.Size(367, 20);
            this.textBoxComments.TabIndex = 5;
            this.textBoxComments.Text = "textBoxComments";
            this.textBoxComments.TextChanged += new System.EventHandler(textBoxes_TextChanged);
            this.textBoxComments.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
            this.textBoxComments.Leave += new System.EventHandler(textBox_Leave);
            // 
            // label2
            // 
            this.label2.ImeMode = ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(0, 24);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 20);
            this.label2.TabIndex = 6;
            this.label2.Text = "Array Model:";
            this.label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // labelArrayName
            // 
            this.labelArrayName.ImeMode = ImeMode.NoControl;
            this.labelArrayName.Location = new System.Drawing.Point(75, 3);
            this.labelArrayName.Name = "labelArrayName";
            this.labelArrayName.Size = new System.Drawing.Size(370, 20);
            this.labelArrayName.TabIndex = 8;
            this.labelArrayName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // textBoxModel
            // 
            this.textBoxModel.ImeMode = ImeMode.NoControl;
            this.textBoxModel.Location = new System.Drawing.Point(75, 24);
            this.textBoxModel.Name = "textBoxModel";
            this.textBoxModel.Size = new System.Drawing.Size(370, 20);
            this.textBoxModel.TabIndex = 9;
            this.textBoxModel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // EditorProjectStatus
            // 
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(448, 80);
            this.Controls.Add(this.textBoxModel);
            this.Controls.Add(this.labelArrayName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxComments);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "EditorProjectStatus";
            this.Size = new System.Drawing.Size(448, 80);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter (character 13) commits the text at once; it is marked handled for every box
            // except textBoxComments.
            if (e.KeyChar == 13)
            {
                this.textBox_Leave(sender, null);
                if (!sender.Equals(textBoxComments))
                {
                    e.Handled = true;
                }
            }
        }

        private void textBox_Leave(object sender, System.EventArgs e)
        {
            if (myProject == null)
                return;

            if (sender.Equals(labelArrayName))
            {
                string s = labelArrayName.Text;
                // Longer names are cut to 67 characters plus "...", so an 80-character name is
                // stored as 70 characters.
                if (s.Length > 70)
                {
                    s = s.Substring(0, 67) + "...";
                }
                myProject.ArrayLabel = s;
            }
            else if (sender.Equals(textBoxComments))
            {
                myProject.ProjectComment = textBoxComments.Text;
            }
        }


        private void myProject_SBPropertyChangedEvent(string property, object sender)
        {
            updateData();
        }

        private void textBoxes_TextChanged(object sender, EventArgs e)
        {
            dataChanged = true;
        }
    }
}

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BeamWare2.Objects;

namespace BeamWare2
{
    /// <summary>
    /// Picks the arrays to write to the network. The arrays may be given new IDs first, and the
    /// preparation for Canvas may follow the write.
    /// </summary>
    public class FormSelectArrays : DialogForm
    {
        private CheckedListBox listArrays = new CheckedListBox();
        private CheckBox checkBoxNewIDs = new CheckBox();
        private CheckBox checkBoxCanvas = new CheckBox();

        public FormSelectArrays()
            : base("Write Arrays", 300)
        {
            labelText.Text = "Which Arrays do you want to write to the columns?";
            listArrays.Location = new Point(10, 45);
            listArrays.Size = new Size(360, 150);
            listArrays.CheckOnClick = true;
            checkBoxNewIDs.Text = "Assign new Array IDs";
            checkBoxNewIDs.Location = new Point(10, 205);
            checkBoxNewIDs.AutoSize = true;
            checkBoxCanvas.Text = "Prepare for Canvas afterwards";
            checkBoxCanvas.Location = new Point(10, 228);
            checkBoxCanvas.AutoSize = true;
            Controls.AddRange(new Control[] { listArrays, checkBoxNewIDs, checkBoxCanvas });
        }

        private bool arrayIDsChanged = false;

        /// <summary>
        /// Gives the checked arrays new IDs when that was chosen and the dialog closes with OK.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && checkBoxNewIDs.Checked)
            {
                foreach (RHArray array in listArrays.CheckedItems)
                {
                    array.setArrayID((uint)(SB.Commons.Random.NextDouble() * uint.MaxValue));
                    arrayIDsChanged = true;
                }
            }
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Set: the arrays offered. Get: the arrays checked.
        /// </summary>
        public RHArray[] TargetArrays
        {
            get
            {
                List<RHArray> arrays = new List<RHArray>();
                foreach (RHArray array in listArrays.CheckedItems) arrays.Add(array);
                return arrays.ToArray();
            }
            set
            {
                listArrays.Items.Clear();
                listArrays.Items.AddRange(value);
            }
        }

        public void AddToSelection(RHArray array)
        {
            int index = listArrays.Items.IndexOf(array);
            if (index >= 0) listArrays.SetItemChecked(index, true);
        }

        public bool ArrayIDsChanged
        {
            get { return arrayIDsChanged; }
        }

        public bool PrepareForCanvas
        {
            get { return checkBoxCanvas.Checked; }
        }
    }
}

/*
 * Lists arrays in a list box and lets the user pick one. The caller fills it through Arrays or
 * Project, may replace the prompt through Label, and reads SelectedArray after the dialog closes
 * with OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BeamWare2.Objects;

namespace BeamWare2
{
    /// <summary>
    /// Picks one array, of the project or of a given list.
    /// </summary>
    public class FormSelectArray : DialogForm
    {
        private ListBox listBoxArrays = new ListBox();

        public FormSelectArray()
            : base("Select Array", 260)
        {
            labelText.Text = "Which Array do you want to edit?";
            listBoxArrays.Location = new Point(10, 45);
            listBoxArrays.Size = new Size(360, 160);
            // Double-clicking acts as OK, but only while an array is selected.
            listBoxArrays.DoubleClick += delegate { if (SelectedArray != null) DialogResult = DialogResult.OK; };
            // OK is enabled only while the selected item is an RHArray, so OK cannot be pressed
            // with nothing chosen.
            listBoxArrays.SelectedIndexChanged += delegate { buttonOK.Enabled = SelectedArray != null; };
            buttonOK.Enabled = false;
            Controls.Add(listBoxArrays);
        }

        public List<RHArray> Arrays
        {
            set
            {
                // Replaces the items rather than appending to them, and the list box shows each
                // array by its ToString.
                listBoxArrays.Items.Clear();
                listBoxArrays.Items.AddRange(value.ToArray());
            }
        }

        public RHProject Project
        {
            set
            {
                List<RHArray> arrays = new List<RHArray>();
                // Arrays are listed in project index order, 0 to ArrayCount - 1.
                for (int i = 0; i < value.ArrayCount; i++) arrays.Add(value.getArray(i));
                Arrays = arrays;
            }
        }

        public string Label
        {
            set { labelText.Text = value; }
        }

        public RHArray SelectedArray
        {
            get { return listBoxArrays.SelectedItem as RHArray; }
        }
    }
}

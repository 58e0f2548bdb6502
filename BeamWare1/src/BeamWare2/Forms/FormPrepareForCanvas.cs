/*
 * Lets the user tick arrays in a checked list, up to maxChecked of them, and hands back the ticked
 * ones in list order. The caller fills the list with AddArray, shows the dialog, then reads
 * getSelectedArrays.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BeamWare2.Objects;

namespace BeamWare2
{
    /// <summary>
    /// Picks the arrays that Canvas will control, in the order of their Canvas numbers; at most
    /// maxChecked of them.
    /// </summary>
    public class FormPrepareForCanvas : DialogForm
    {
        /// <summary>
        /// Read by the check handler on every click but put into the label text only once, in the
        /// constructor, so a later change moves the limit without updating the prompt.
        /// </summary>
        public int maxChecked = 8;
        private CheckedListBox listArrays = new CheckedListBox();

        public FormPrepareForCanvas()
            : base("Prepare for Canvas", 260)
        {
            labelText.Text = "Which Arrays shall be controlled by Canvas (at most " + maxChecked + ")?";
            listArrays.Location = new Point(10, 45);
            listArrays.Size = new Size(360, 160);
            listArrays.CheckOnClick = true;
            listArrays.ItemCheck += delegate (object s, ItemCheckEventArgs e)
            {
                // ItemCheck fires before the item's state changes, so CheckedItems does not yet
                // count the clicked item; with 8 already checked, a ninth click is turned back to
                // Unchecked.
                if (e.NewValue == CheckState.Checked && listArrays.CheckedItems.Count >= maxChecked) e.NewValue = CheckState.Unchecked;
            };
            Controls.Add(listArrays);
        }

        public void AddArray(RHArray array, bool isChecked)
        {
            listArrays.Items.Add(array, isChecked);
        }

        public List<RHArray> getSelectedArrays()
        {
            List<RHArray> arrays = new List<RHArray>();
            // CheckedItems follows the list's item order, which is the order of the AddArray
            // calls.
            foreach (RHArray array in listArrays.CheckedItems) arrays.Add(array);
            return arrays;
        }
    }
}

/*
 * Offers three radio buttons for what a network read should do and reports the choice through
 * ReadMode as one of three fixed mode strings. Scanning for columns only is preselected.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BeamWare2
{
    /// <summary>
    /// Chooses what a network scan does: build a new project from the network, add the arrays
    /// found to the project, or only look for columns.
    /// </summary>
    public class FormSelectReadNetworkMode : DialogForm
    {
        private RadioButton radioNewProject = new RadioButton();
        private RadioButton radioArrays = new RadioButton();
        private RadioButton radioColumns = new RadioButton();

        public FormSelectReadNetworkMode()
            : base("Scan Network", 170)
        {
            labelText.Text = "What do you want to read from the network?";
            radioNewProject.Text = "New project from the arrays in the network";
            radioArrays.Text = "Add the arrays in the network to the project";
            radioColumns.Text = "Scan for columns only";
            radioColumns.Checked = true;
            // The buttons are stacked 24 pixels apart starting at y = 40, so they sit at 40, 64
            // and 88.
            int y = 40;
            foreach (RadioButton r in new RadioButton[] { radioNewProject, radioArrays, radioColumns })
            {
                r.Location = new Point(15, y);
                r.Width = 350;
                y += 24;
                Controls.Add(r);
            }
        }

        public string ReadMode
        {
            get
            {
                // The strings are returned as they stand for callers to compare; with no button
                // checked, the column scan is the fallback.
                if (radioNewProject.Checked) return "NewProjectFromNetwork";
                if (radioArrays.Checked) return "ScanForArrays";
                return "ScanForColumns";
            }
        }
    }
}

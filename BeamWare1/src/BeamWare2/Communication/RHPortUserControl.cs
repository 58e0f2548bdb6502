/*
 * A one-row editor for one port entry: a port combo box, first and last hardware ID boxes (0 to
 * 255) and a Remove button. RHPort copies the three fields out to a new RHPorts, or in from one.
 * Remove only raises RemoveRequested, so removing the row is up to the listener.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace BeamWare2.Communication
{
    /// <summary>
    /// Edits one port of the options dialog: its name and the range of hardware IDs to scan.
    /// </summary>
    public class RHPortUserControl : UserControl
    {
        private ComboBox comboBoxPort = new ComboBox();
        private NumericUpDown numericFirstID = new NumericUpDown();
        private NumericUpDown numericLastID = new NumericUpDown();
        private Button buttonRemove = new Button();

        public event EventHandler RemoveRequested;

        public RHPortUserControl()
        {
            Height = 30;
            Label labelPort = new Label { Text = "Port:", Location = new Point(4, 7), AutoSize = true };
            comboBoxPort.Location = new Point(40, 4);
            comboBoxPort.Width = 150;
            // Only the ports present when the control is built are listed, but the combo box still
            // takes typed text, so RHPort can hold a name not in the list.
            comboBoxPort.Items.AddRange(SerialPort.GetPortNames());
            numericFirstID.Location = new Point(285, 4);
            numericLastID.Location = new Point(350, 4);
            foreach (NumericUpDown n in new NumericUpDown[] { numericFirstID, numericLastID })
            {
                n.Width = 55;
                // Assigning an ID above 255 through RHPort throws, because NumericUpDown.Value
                // rejects values outside Minimum (0) and Maximum.
                n.Maximum = 255;
            }
            buttonRemove.Text = "Remove";
            buttonRemove.Location = new Point(415, 3);
            buttonRemove.Click += delegate { if (RemoveRequested != null) RemoveRequested(this, EventArgs.Empty); };
            Controls.AddRange(new Control[] { labelPort, comboBoxPort, numericFirstID, numericLastID, buttonRemove });
        }

        public RHPorts RHPort
        {
            // Each read builds a new object, so changing it does not change the control. FirstID
            // above LastID is passed on unchecked, and a scan over such a range tries no ID.
            get { return new RHPorts { Portname = comboBoxPort.Text, FirstID = (int)numericFirstID.Value, LastID = (int)numericLastID.Value }; }
            set
            {
                comboBoxPort.Text = value.Portname;
                numericFirstID.Value = value.FirstID;
                numericLastID.Value = value.LastID;
            }
        }
    }
}

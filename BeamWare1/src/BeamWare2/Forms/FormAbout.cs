/*
 * Shows the program name with its version and a one-line description in a fixed-size dialog with a
 * single OK button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BeamWare2
{
    public class FormAbout : Form
    {
        public FormAbout()
        {
            // The title uses the name without the version; the label shows the name with it.
            Text = "About " + FormBeamWare2.PROGRAMMNAME;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(360, 140);
            Controls.Add(new Label
            {
                Text = FormBeamWare2.PROGRAMMNAMEVERSION + Environment.NewLine + Environment.NewLine + "Beam steering of line arrays.",
                TextAlign = ContentAlignment.MiddleCenter,
                Location = new Point(10, 10),
                Size = new Size(340, 80),
            });
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(140, 100) };
            Controls.Add(ok);
            // Enter presses OK, which closes the dialog with DialogResult.OK; no CancelButton is
            // set.
            AcceptButton = ok;
        }
    }
}

/*
 * The common frame of the small dialogs: a text label on top, and OK and Cancel buttons set 35
 * pixels above the bottom of the given client height. Subclasses fill labelText and add their own
 * controls.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BeamWare2
{
    /// <summary>
    /// The frame of the small dialogs: a text on top, OK and Cancel at the bottom.
    /// </summary>
    public class DialogForm : Form
    {
        protected Label labelText = new Label();
        protected Button buttonOK = new Button();
        protected Button buttonCancel = new Button();

        public DialogForm(string title, int height)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(380, height);
            labelText.Location = new Point(10, 10);
            labelText.Size = new Size(360, 30);
            buttonOK.Text = "OK";
            // Because the buttons carry a DialogResult, a click closes a modal dialog with that
            // result unless a Click handler resets it to None.
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(210, height - 35);
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(295, height - 35);
            Controls.AddRange(new Control[] { labelText, buttonOK, buttonCancel });
            // Enter presses OK and Escape presses Cancel.
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }
    }
}

/*
 * Lets the user pick a frequency from SBTools.Frequency or pink noise, and a level from 0 to 31,
 * then starts or stops a test tone through the communication object for the target's COM port. The
 * caller sets TargetArray or TargetColumn before showing the dialog, and Comm looks up the port in
 * RHPorts.RHComm on every use. Start stops any running tone before starting the new one, closing
 * the dialog calls Stop, and a failed start is reported in a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BeamWare1;
using BeamWare2.Communication;
using BeamWare2.Objects;

namespace BeamWare2
{
    /// <summary>
    /// Plays a test tone (a third-octave frequency or pink noise) on an array or on one column
    /// until it is stopped or the dialog is closed.
    /// </summary>
    public class FormTestTone : Form
    {
        private ComboBox comboBoxFrequency = new ComboBox();
        private NumericUpDown numericLevel = new NumericUpDown();
        private Button buttonStart = new Button();
        private Button buttonStop = new Button();
        private Button buttonClose = new Button();
        private Label labelTarget = new Label();
        /// <summary>
        /// When both targets are set, the array wins in Comm, Start and Stop.
        /// </summary>
        private RHArray targetArray;
        private RHColumnData targetColumn;

        public FormTestTone()
        {
            Text = "Test Tone";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(300, 185);
            labelTarget.Location = new Point(10, 10);
            labelTarget.Size = new Size(280, 20);
            Controls.Add(new Label { Text = "Frequency [Hz]:", Location = new Point(10, 42), AutoSize = true });
            comboBoxFrequency.Location = new Point(120, 38);
            comboBoxFrequency.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFrequency.Items.Add("Pink Noise");
            // The entries after "Pink Noise" are boxed ints, which is how Start tells a frequency
            // apart from noise.
            foreach (int f in SBTools.Frequency) comboBoxFrequency.Items.Add(f);
            // Selects 1000 only if SBTools.Frequency contains it, matched by Equals on the boxed
            // int. Otherwise nothing is selected, and Start sends pink noise.
            comboBoxFrequency.SelectedItem = 1000;
            Controls.Add(new Label { Text = "Level (0..31):", Location = new Point(10, 72), AutoSize = true });
            numericLevel.Location = new Point(120, 68);
            // Minimum stays at the NumericUpDown default of 0, which gives the 0..31 range named
            // in the label.
            numericLevel.Maximum = 31;
            numericLevel.Value = 10;
            buttonStart.Text = "Start";
            buttonStart.Location = new Point(120, 110);
            buttonStart.Click += delegate { Start(); };
            buttonStop.Text = "Stop";
            buttonStop.Location = new Point(205, 110);
            buttonStop.Click += delegate { Stop(); };
            buttonClose.Text = "Close";
            buttonClose.Location = new Point(205, 150);
            buttonClose.DialogResult = DialogResult.Cancel;
            CancelButton = buttonClose;
            Controls.AddRange(new Control[] { labelTarget, comboBoxFrequency, numericLevel, buttonStart, buttonStop, buttonClose });
        }

        public RHArray TargetArray
        {
            set
            {
                targetArray = value;
                labelTarget.Text = "Array: " + value.DescriptionWithType;
            }
        }

        public RHColumnData TargetColumn
        {
            set
            {
                targetColumn = value;
                labelTarget.Text = "Column: " + value.IdentifierStr + " (" + value.COMPort + ", ID " + value.HardwareID + ")";
            }
        }

        private RHCommunicationBase Comm
        {
            // The port of a target array comes from GetCOMPort, and the port of a column from its
            // COMPort. The lookup result is cast with as, so a value that is not an
            // RHCommunicationBase gives null.
            get { return RHPorts.RHComm[targetArray != null ? targetArray.GetCOMPort() : targetColumn.COMPort] as RHCommunicationBase; }
        }

        private void Start()
        {
            // A negative frequency is pink noise.
            float frequency = comboBoxFrequency.SelectedItem is int ? (int)comboBoxFrequency.SelectedItem : -1;
            RHCommunicationBase comm = Comm;
            // The && chain stops at the first failure. A missing comm object, a failed stop or a
            // failed start all give ok = false, and no start is attempted if stopping the previous
            // tone fails.
            bool ok = comm != null && (targetArray != null ? comm.StopTestTone(targetArray) && comm.StartTestTone(targetArray, frequency, (float)numericLevel.Value)
                                                            : comm.StopTestTone(targetColumn) && comm.StartTestTone(targetColumn, frequency, (float)numericLevel.Value));
            if (!ok) MessageBox.Show(this, "The test tone could not be started.", FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        private void Stop()
        {
            RHCommunicationBase comm = Comm;
            if (comm == null) return;
            // The result of StopTestTone is ignored, so a failed stop shows no message.
            if (targetArray != null) comm.StopTestTone(targetArray); else comm.StopTestTone(targetColumn);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Runs on every close, whether from the Close button, Escape or the title bar, so each
            // close sends a stop whenever a comm object is found.
            Stop();
            base.OnFormClosing(e);
        }
    }
}

/*
 * Runs a network job on a BackgroundWorker thread, once for each port in RHPorts.RHComm, while the
 * dialog shows a progress bar and a log. The caller sets NetworkMode, calls a Start method to
 * store the argument, then shows the dialog, and OnShown starts the worker with that argument.
 * worker_DoWork chooses the call for each port by mode and gathers either column data or a text
 * report. Progress and log lines arrive through worker_ProgressChanged on the UI thread, and
 * worker_RunWorkerCompleted stores Result and sets DialogResult, which closes the dialog when it
 * is shown modally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BeamWare2.Communication;
using BeamWare2.Objects;

namespace BeamWare2
{
    /// <summary>
    /// What a FormProgressDetectColumns run does on the network.
    /// </summary>
    public enum NetworkMode
    {
        RestoreProject,
        ScanArrays,
        ScanColumns,
        WriteArrays,
        PrepareForCanvas,
    }

    /// <summary>
    /// Runs a network job on every port, in the background, and shows its progress: a scan (the
    /// result is the list of column data found), a write of columns or the preparation for Canvas
    /// (the result is a report). It closes with OK when the job is done, with Cancel when it was
    /// cancelled.
    /// </summary>
    public class FormProgressDetectColumns : Form
    {
        private BackgroundWorker worker = new BackgroundWorker();
        private ProgressBar progressBar = new ProgressBar();
        private TextBox textBoxLog = new TextBox();
        private Button buttonCancel = new Button();
        /// <summary>
        /// Set by a Start method and passed to RunWorkerAsync in OnShown, so the Start method has
        /// to be called before the dialog is shown.
        /// </summary>
        private object argument;

        public NetworkMode NetworkMode;
        /// <summary>
        /// After completion this holds the error message, "Cancelled.", the report string or a
        /// List&lt;RHColumnData&gt;, depending on the outcome and the mode.
        /// </summary>
        public object Result;

        public FormProgressDetectColumns()
        {
            Text = "Network";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 260);
            progressBar.Location = new Point(10, 10);
            progressBar.Size = new Size(400, 20);
            textBoxLog.Location = new Point(10, 40);
            textBoxLog.Size = new Size(400, 175);
            textBoxLog.Multiline = true;
            textBoxLog.ReadOnly = true;
            textBoxLog.ScrollBars = ScrollBars.Vertical;
            buttonCancel.Text = "Cancel";
            buttonCancel.Location = new Point(335, 225);
            // Only requests cancellation; worker_DoWork checks the request before each port, and
            // the call for the current port receives the worker as its sender.
            buttonCancel.Click += delegate { worker.CancelAsync(); };
            Controls.AddRange(new Control[] { progressBar, textBoxLog, buttonCancel });

            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
        }

        public void StartScanning()
        {
            // Stores no argument and does not set NetworkMode. Every mode other than WriteArrays
            // and PrepareForCanvas scans, so NetworkMode, not the Start method called, decides
            // what runs.
            argument = null;
        }

        public void StartWriting(List<RHColumn> columns)
        {
            argument = columns;
        }

        public void StartPrepareForCanvas(List<RHArray> arrays)
        {
            argument = arrays;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Starting here rather than in the constructor means the dialog is already visible,
            // and the argument stored by a Start method is the one passed on.
            worker.RunWorkerAsync(argument);
        }

        /// <summary>
        /// The job itself; it runs on each port in turn.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<RHColumnData> found = new List<RHColumnData>();
            string report = "";
            foreach (RHCommunicationBase comm in RHPorts.RHComm.Values)
            {
                // Checked once per port, before that port's job begins.
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }
                DoWorkEventArgs job;
                switch (NetworkMode)
                {
                    case NetworkMode.WriteArrays:
                        // Each port gets only the columns whose COMPort matches it, and a port
                        // with none is skipped. For example, columns on two of three ports leave
                        // the third untouched.
                        List<RHColumn> columns = ((List<RHColumn>)e.Argument).FindAll(c => c.COMPort == comm.Port);
                        if (columns.Count == 0) continue;
                        job = new DoWorkEventArgs(new object[] { columns, true });
                        comm.WriteData(sender, job);
                        report += job.Result;
                        break;
                    case NetworkMode.PrepareForCanvas:
                        // Every port receives the same full list of arrays.
                        job = new DoWorkEventArgs(e.Argument);
                        comm.PrepareForCanvas(sender, job);
                        report += job.Result;
                        break;
                    default:
                        job = new DoWorkEventArgs(null);
                        worker.ReportProgress(0, "Scanning " + comm.Port + " ...");
                        comm.DetectColumns(sender, job);
                        // Scan results from all ports are concatenated. A cancel flag set by a
                        // port's own scan marks the whole run as cancelled, but the loop still
                        // stops only on CancellationPending.
                        found.AddRange((List<RHColumnData>)job.Result);
                        e.Cancel |= job.Cancel;
                        break;
                }
            }
            // The mode decides the result type: a string for writes and Canvas preparation, a list
            // otherwise. When the run is cancelled, the completed handler does not read e.Result.
            if (NetworkMode == NetworkMode.WriteArrays || NetworkMode == NetworkMode.PrepareForCanvas) e.Result = report;
            else e.Result = found;
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A negative percentage leaves the bar alone, and values above 100 are clamped, so 140
            // shows as 100.
            if (e.ProgressPercentage >= 0) progressBar.Value = Math.Min(100, e.ProgressPercentage);
            // Text starting with two spaces is logged only when the percentage is negative; all
            // other text is always appended.
            if (e.UserState != null && (e.ProgressPercentage < 0 || !e.UserState.ToString().StartsWith("  ")))
                textBoxLog.AppendText(e.UserState + Environment.NewLine);
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork ends up here: Result gets its message, and the dialog
            // closes with Abort after the message box.
            if (e.Error != null)
            {
                Result = e.Error.Message;
                MessageBox.Show(this, e.Error.Message, FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                DialogResult = DialogResult.Abort;
                return;
            }
            // A cancelled run gives DialogResult.Cancel and the text "Cancelled." instead of any
            // partial results.
            Result = e.Cancelled ? "Cancelled." : e.Result;
            DialogResult = e.Cancelled ? DialogResult.Cancel : DialogResult.OK;
        }
    }
}

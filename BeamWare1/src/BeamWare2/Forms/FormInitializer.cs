/*
 * Gives a column a fresh identifier and the type picked here. On OK it copies the column's online
 * data and sets the new identifier and type. It then writes the copy through the port's
 * RHCommunication and keeps the result only if the read-back carries the new identifier. Otherwise
 * it shows an error and stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BeamWare2.Communication;
using BeamWare2.Objects;

namespace BeamWare2
{
    /// <summary>
    /// Initializes a column: writes a new ICID and the chosen column type to it.
    /// </summary>
    public class FormInitializer : DialogForm
    {
        private RHColumn column;
        private ComboBox comboBoxType = new ComboBox();

        public FormInitializer(RHColumn column)
            : base("Initialize Column", 120)
        {
            this.column = column;
            labelText.Text = "Column at " + column.COMPort + ", ID " + column.HardwareID + ": which type is it?";
            comboBoxType.Location = new Point(10, 45);
            comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxType.Items.AddRange(new object[] { "IC8", "IC16/8" });
            // Any type other than IC168 preselects IC8; the item order must match the index
            // mapping in buttonOK_Click.
            comboBoxType.SelectedIndex = column.ColumnType == RHColumnType.IC168 ? 1 : 0;
            Controls.Add(comboBoxType);
            buttonOK.Click += new EventHandler(buttonOK_Click);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Editing a clone leaves OnlineData unchanged when the write fails.
            RHColumnData data = column.OnlineData.Clone();
            data.Identifier = RHColumnData.GetCurrentColumnIdentifier();
            data.ColumnType = comboBoxType.SelectedIndex == 1 ? RHColumnType.IC168 : RHColumnType.IC8;
            // This is null if no connection exists for the port or the connection is another
            // RHCommunicationBase kind.
            RHCommunication comm = RHPorts.RHComm[column.COMPort] as RHCommunication;
            RHColumnData written = comm == null ? null : comm.WriteColumnData(data);
            // Comparing identifiers catches a column that answered the read-back but did not take
            // the write.
            if (written == null || written.Identifier != data.Identifier)
            {
                MessageBox.Show(this, "The column could not be initialized.", FormBeamWare2.PROGRAMMNAMEVERSION, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Resetting the result cancels the close that the OK button's DialogResult would
                // cause.
                DialogResult = DialogResult.None;
                return;
            }
            column.OnlineData = written;
            column.UpdateListOfColumnsItem();
        }
    }
}

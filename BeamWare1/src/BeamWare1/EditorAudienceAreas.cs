/*
 * Builds in code a fixed 28-pixel top strip with the area count selector and a presets button
 * above a scrolling panel. The application owns the public controls and wires their events; the
 * area property boxes it adds fill the space below the strip.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BeamWare1
{
    /// <summary>
    /// Panel of the audience areas: the number of areas, the presets menu, and below them the
    /// property boxes of the areas, which the application adds.
    /// </summary>
    public class EditorAudienceAreas : UserControl
    {
        public ComboBox comboBoxNumberOfAreas;
        public Button buttonPresets;
        public ContextMenuStrip contextMenuStripAreaPresets;
        private Panel panelTop;
        private Label labelNumberOfAreas;

        public EditorAudienceAreas()
        {
            panelTop = new Panel();
            labelNumberOfAreas = new Label();
            comboBoxNumberOfAreas = new ComboBox();
            buttonPresets = new Button();
            contextMenuStripAreaPresets = new ContextMenuStrip();
            // Layout stays suspended until every child is configured and added, then resumes once
            // without forcing an immediate layout pass.
            SuspendLayout();

            labelNumberOfAreas.Text = "Areas:";
            labelNumberOfAreas.Location = new Point(3, 6);
            labelNumberOfAreas.Size = new Size(45, 15);

            // DropDownList makes the three listed counts the only possible values, so SelectedItem
            // always parses as 1, 2 or 3.
            comboBoxNumberOfAreas.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxNumberOfAreas.Items.AddRange(new object[] { "1", "2", "3" });
            comboBoxNumberOfAreas.Location = new Point(50, 3);
            comboBoxNumberOfAreas.Size = new Size(45, 21);

            buttonPresets.Text = "Presets...";
            buttonPresets.Location = new Point(100, 2);
            buttonPresets.Size = new Size(75, 23);
            // The preset menu is attached as the button's context menu, so it opens on a
            // right-click without further wiring.
            buttonPresets.ContextMenuStrip = contextMenuStripAreaPresets;

            panelTop.Controls.Add(labelNumberOfAreas);
            panelTop.Controls.Add(comboBoxNumberOfAreas);
            panelTop.Controls.Add(buttonPresets);
            // Docking the strip to the top keeps it fixed while the controls added below it
            // scroll.
            panelTop.Dock = DockStyle.Top;
            panelTop.Height = 28;

            Controls.Add(panelTop);
            // With AutoScroll, area boxes taller than the 400-pixel default get a scroll bar
            // instead of being cut off.
            AutoScroll = true;
            Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Regular, GraphicsUnit.Pixel);
            Name = "EditorAudienceAreas";
            Size = new Size(181, 400);
            ResumeLayout(false);
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using BeamWare2;
using BeamWare2.Objects;
using BwBase;

namespace BeamWare1
{
    /// <summary>
    /// Sets up a new array: the venue (one of the audience area presets) and where the array
    /// stands. On OK both go into the array's BeamWare I properties; the editor then aims the
    /// beams at the areas.
    /// </summary>
    public class FormAddArrayWizard : DialogForm
    {
        private ComboBox comboBoxVenue = new ComboBox();
        private TextBox textBoxDistance = new TextBox();
        private TextBox textBoxHeight = new TextBox();
        private RHArray array;

        public FormAddArrayWizard()
            : base("New Array", 150)
        {
            labelText.Text = "Choose the venue and where the array stands; the beams are then aimed at the audience.";
            // With DialogResult None, OK does not close the dialog by itself; buttonOK_Click sets
            // OK only after the input has been parsed and stored.
            buttonOK.DialogResult = DialogResult.None;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            comboBoxVenue.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxVenue.SetBounds(120, 45, 170, 21);
            textBoxDistance.SetBounds(120, 72, 60, 20);
            textBoxHeight.SetBounds(230, 72, 60, 20);
            Controls.Add(new Label { Text = "Venue:", Location = new Point(10, 48), AutoSize = true });
            // The unit is read once at construction, so the label stays in the unit that was
            // active when the form was built.
            Controls.Add(new Label { Text = "Position [" + SBTools.GetUnitOfLength() + "]:", Location = new Point(10, 75), AutoSize = true });
            Controls.Add(new Label { Text = "Height:", Location = new Point(185, 75), AutoSize = true });
            Controls.AddRange(new Control[] { comboBoxVenue, textBoxDistance, textBoxHeight });
        }

        public RHArray Array
        {
            get { return array; }
            set
            {
                array = value;
                SBProperties p = array.BeamWare1Properties;
                // Stored values are in metres; 1.5 and 1.0 are the fallbacks when the keys are
                // absent, then converted to the display unit with two decimals.
                textBoxDistance.Text = SBTools.ConvertLength(p.getValue("Szene.LineArrays[0].Position.Y", 1.5f)).ToString("F2");
                textBoxHeight.Text = SBTools.ConvertLength(p.getValue("Szene.LineArrays[0].Position.Z", 1.0f)).ToString("F2");
            }
        }

        public AudienceAreaPresets VenuePresets
        {
            set
            {
                // The combo items follow the preset order, so SelectedIndex is also the preset
                // index passed to getAreaCount and getAreaProperties.
                comboBoxVenue.Items.Clear();
                for (int i = 0; i < value.Count; i++)
                    comboBoxVenue.Items.Add(value.getPresetName(i));
                if (value.Count > 0)
                    comboBoxVenue.SelectedIndex = 0;
                venuePresets = value;
            }
        }
        private AudienceAreaPresets venuePresets;

        private void buttonOK_Click(object sender, EventArgs e)
        {
            float distance, height;
            // correctDecimalSeparator is applied before parsing so either separator is accepted.
            // Distance may be negative, but a negative height is rejected and the dialog stays
            // open.
            if (!float.TryParse(SBTools.correctDecimalSeparator(textBoxDistance.Text), out distance)
                || !float.TryParse(SBTools.correctDecimalSeparator(textBoxHeight.Text), out height) || height < 0)
            {
                MessageBox.Show(this, "Please enter the distance and the height of the array.", LineArrayApplication.MESSAGEBOXTITLE);
                return;
            }
            SBProperties p = new SBProperties();
            // Round-tripping through a string gives an independent copy, so a failure below leaves
            // the array's current properties untouched.
            p.loadFromString(array.BeamWare1Properties.saveToString());
            p.setValue("Szene.LineArrays[0].Position.Y", SBTools.ConvertToMeter(distance));
            p.setValue("Szene.LineArrays[0].Position.Z", SBTools.ConvertToMeter(height));
            int preset = comboBoxVenue.SelectedIndex;
            if (preset >= 0)
            {
                int count = venuePresets.getAreaCount(preset);
                p.setValue("Szene.AudienceAreas.Count", count);
                for (int i = 0; i < count; i++)
                {
                    string nr = "Szene.AudienceArea[" + i + "]";
                    // The four values are taken as P1.X, P1.Y, P2.X, P2.Y, in that order.
                    float[] area = venuePresets.getAreaProperties(preset, i);
                    p.setValue(nr + ".Identifier", venuePresets.getAreaName(preset, i));
                    p.setValue(nr + ".P1.X", area[0]);
                    p.setValue(nr + ".P1.Y", area[1]);
                    p.setValue(nr + ".P2.X", area[2]);
                    p.setValue(nr + ".P2.Y", area[3]);
                }
            }
            // The whole property set is replaced in one assignment rather than edited in place.
            array.BeamWare1Properties = p;
            DialogResult = DialogResult.OK;
        }
    }
}

using System;
using BeamWare2;

namespace BeamWare1
{
    /// <summary>
    /// Asks before the sound pressure mapping of the side view is calculated, and starts it.
    /// </summary>
    public class FormStartMapping : DialogForm
    {
        public FormStartMapping()
            : base("Calculate Mapping", 80)
        {
            labelText.Text = "Calculate the sound pressure mapping of the side view now?";
            buttonOK.Text = "Start";
            buttonOK.Click += new EventHandler(buttonOK_Click);
        }

        public ExtendedSideView ExtendedSideview { get; set; }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Switching the automatic mapping on drops the old mapping and starts a new one.
            ExtendedSideview.AutoCalculateMapping = true;
        }
    }
}

/*
 * Shows a borderless white window with the program name and version, centred on screen. fade
 * starts a timer that lowers the opacity step by step and closes the window once it is nearly
 * transparent.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BeamWare2
{
    /// <summary>
    /// Shown while the main window is built; fades out when the main window is shown.
    /// </summary>
    public class FormSplash : Form
    {
        private Timer timerFade = new Timer();

        public FormSplash()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Size = new Size(400, 160);
            BackColor = Color.White;
            Controls.Add(new Label
            {
                Text = FormBeamWare2.PROGRAMMNAME + Environment.NewLine + FormBeamWare2.VERSION,
                Font = new Font("Microsoft Sans Serif", 16, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleCenter,
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.FixedSingle,
            });
            // Each 50 ms tick takes 0.1 off the opacity, so from full opacity the window closes
            // after about ten ticks, roughly half a second.
            timerFade.Interval = 50;
            timerFade.Tick += new EventHandler(timerFade_Tick);
        }

        /// <summary>
        /// Fades the splash out and closes it.
        /// </summary>
        public void fade()
        {
            timerFade.Start();
        }

        private void timerFade_Tick(object sender, EventArgs e)
        {
            Opacity -= 0.1;
            // The comparison is against 0.05 rather than 0 so that rounding in the repeated
            // subtraction still ends the fade.
            if (Opacity <= 0.05)
            {
                timerFade.Stop();
                Close();
            }
        }
    }
}

using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SB.Externals
{
    /// <summary>
    /// Restores a form's position, size and window state from the values Window.Left, Window.Top,
    /// Window.Width, Window.Height and Window.State under a registry key of the current user, when
    /// the form is loaded. The form writes those values itself.
    /// </summary>
    public class FormState
    {
        private readonly Form form;
        private readonly string registryKey;

        public FormState(Form form, string registryKey)
        {
            this.form = form;
            this.registryKey = registryKey;
            form.Load += new EventHandler(OnLoad);
        }

        private void OnLoad(object sender, EventArgs e)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKey))
            {
                if (key == null || key.GetValue("Window.Width") == null)
                    return;
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = new System.Drawing.Rectangle((int)key.GetValue("Window.Left"), (int)key.GetValue("Window.Top"),
                    (int)key.GetValue("Window.Width"), (int)key.GetValue("Window.Height"));
                // A minimized window comes back normal, so the program does not start hidden.
                if (key.GetValue("Window.State", "").ToString() == FormWindowState.Maximized.ToString())
                    form.WindowState = FormWindowState.Maximized;
            }
        }
    }
}
